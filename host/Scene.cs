/*
 * Builds the whole main scene in code and returns its GameController. Each root is created
 * inactive and recorded, so nothing added to it wakes yet. Add records the main components,
 * references are assigned directly or by field name through Headless.Set, and one Headless.Fill
 * pass then gives the references still empty their placeholders. Wire adds the components and
 * parenting that the placeholders lack, and only then are the roots activated one by one in
 * creation order. Build resets the static lists on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene, built in code: the objects and the inspector wiring that Unity's scene file
/// holds, with the config assets from Resources/. Each root is built inactive and wired, the
/// serialized references still empty get blank placeholders, then the roots wake in the order the
/// start-up needs (the planets before the GameController, which loads the game into them).
/// </summary>
public static class Scene
{
    /// <summary>
    /// Thirty mines: the length of GameController.Businesses and the number of Mine objects, each
    /// carrying a BusinessUI.
    /// </summary>
    public const int Mines = 30;
    /// <summary>
    /// Sets the number of planet buttons and of configs, Config/Planet0 to Config/Planet4.
    /// </summary>
    public const int PlanetCount = 5;

    /// <summary>
    /// Sounds builds one Sound per name.
    /// </summary>
    static readonly string[] SoundNames = { "UI_TextBubble_Foe_01", "UI_Click_01", "Building_Place_01", "Droid_Collected_01", "Droid_Fizzle_01", "whistle", "Exp_Droid_01", "Building_Rotate_LP_01" };

    /// <summary>
    /// Roots in creation order, which is also the order in which they wake.
    /// </summary>
    static List<GameObject> roots;
    /// <summary>
    /// Components added through Add, which get their placeholders in one pass once all of them
    /// exist.
    /// </summary>
    static List<Component> toFill;

    public static GameController Build(bool development = false)
    {
        // Set before anything is created or wakes.
        GameController.DEVELOPMENT = development;
        roots = new List<GameObject>();
        toFill = new List<Component>();

        // The first root, so it wakes first, and AnimManager.instance and its sets exist before
        // any later root's components wake.
        Add<AnimManager>(Root("AnimManager"));

        AudioManager audioManager = Add<AudioManager>(Root("AudioManager"));
        // Assigns the field by name, as every Headless.Set here does.
        Headless.Set(audioManager, "_sounds", Sounds());

        GameObject planetRoot = Root("Planets");
        PlanetController planetController = Add<PlanetController>(planetRoot);
        var planetButtons = new Button[PlanetCount];
        var planetConfigs = new List<PlanetConfigurator>();
        // Example: i = 0 makes the button "Planet1" and loads "Config/Planet0", so names count
        // from 1 and config paths from 0.
        for (int i = 0; i < PlanetCount; i++)
        {
            GameObject button = Child("Planet" + (i + 1), planetRoot, true);
            button.AddComponent<Image>();
            planetButtons[i] = Add<Button>(button);
            Add<Planet>(button);
            // A config missing from Resources loads as null and still takes its slot in the list.
            planetConfigs.Add(Resources.Load<PlanetConfigurator>("Config/Planet" + i));
        }
        Headless.Set(planetController, "planetButtons", planetButtons);
        Headless.Set(planetController, "m_PlanetConfigs", planetConfigs);
        Headless.Set(planetController, "m_DefaultPlanet", Resources.Load<PlanetConfigurator>("Config/DefaultPlanet"));

        Add<RootView>(Root("Canvas", true));
        Add<IAPController>(Root("IAP"));

        GameObject gameRoot = Root("GameController", true);
        GameController gameController = Add<GameController>(gameRoot);
        HighGUI gui = Add<HighGUI>(gameRoot);
        MenuItemController menuItemController = Add<MenuItemController>(gameRoot);
        // Public references are assigned directly; Headless.Set is used for private serialized
        // ones, such as odeeController's gameController below.
        gui.gameController = gameController;
        gui.menuItemController = menuItemController;
        // The menu item controller gets the same list object built above.
        menuItemController.planetConfigs = planetConfigs;
        gameController.gui = gui;
        gameController.menuItemController = menuItemController;
        gameController.planetController = planetController;
        gameController.bonusLevelController = Add<BonusLevelController>(gameRoot);

        Add<TutorialController>(Root("Tutorial"));
        gameController.ParallaxScrolling = Add<ParallaxScrolling>(Root("Parallax"));

        GameObject padRoot = Root("LaunchPad");
        gameController.launchPad = Add<LaunchPad>(padRoot);
        gameController.launchPadController = Add<LaunchPadController>(padRoot);
        gameController.launchPadTimerController = Add<LaunchPadTimerController>(padRoot);

        GameObject rocket = Root("Rocket");
        gameController.flyingRocket = Add<FlyingRocket>(rocket);
        rocket.AddComponent<AudioSource>();
        GameObject rocketBase = Child("base", rocket);
        rocketBase.AddComponent<MeshRenderer>();
        rocketBase.AddComponent<MeshFilter>();

        // Only OdeeContainer is recorded as a root; the Odee child wakes with it.
        GameObject odee = Child("Odee", Root("OdeeContainer"));
        OdeeController odeeController = Add<OdeeController>(odee);
        Headless.Set(odeeController, "gameController", gameController);
        gameController.odeeController = odeeController;

        GameObject helicopter = Root("Helicopter");
        gameController.helicopterController = Add<HelicopterBoosterController>(helicopter);
        helicopter.AddComponent<MeshFilter>();
        helicopter.AddComponent<MeshRenderer>();
        helicopter.AddComponent<BoxCollider2D>();

        gameController.BottomUi = Add<BottomUI>(Root("BottomUI", true));

        GameObject minesRoot = Root("Mines", true);
        gameController.Businesses = new BusinessUI[Mines];
        // Example: i = 0 makes "Mine1" with myIndex 0 in Businesses[0]; i = 29 makes "Mine30" in
        // Businesses[29].
        for (int i = 0; i < Mines; i++)
        {
            BusinessUI business = Add<BusinessUI>(Child("Mine" + (i + 1), minesRoot, true));
            business.myIndex = i;
            gameController.Businesses[i] = business;
        }

        // Runs after every Add and explicit assignment, so only references that are still empty
        // get placeholders.
        foreach (Component component in toFill)
        {
            Headless.Fill(component);
        }
        // Has to follow the fill, because Wire reads the placeholders through Headless.Get and
        // then adds components to them, moves them or destroys them.
        Wire(gameController, gui, odeeController);

        // Wakes the roots in creation order: AnimManager, AudioManager, Planets, Canvas, IAP, then
        // GameController and the rest, so the planets wake before the GameController.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
        return gameController;
    }

    /// <summary>
    /// The scene's parts that the placeholders alone don't give: the components the code fetches
    /// with GetComponent from objects that it holds as plain GameObjects.
    /// </summary>
    static void Wire(GameController gameController, HighGUI gui, OdeeController odeeController)
    {
        // One deal button: the placeholder made for GameController's own field goes.
        Object.DestroyImmediate(gameController.specialDealButton.gameObject);
        // Without this, the field would still point at the destroyed object; it now refers to the
        // GUI's button.
        gameController.specialDealButton = (Button)Headless.Get(gui, "specialDealButton");
        // Hidden in the scene until a popup or a tutorial step shows them.
        gui.mask.SetActive(false);
        ((Image)Headless.Get(gui, "galaxyGlintImage")).enabled = false;
        ((Image)Headless.Get(gui, "menuGlintImage")).enabled = false;
        foreach (string name in new[] { "launchPadAlert", "launchUpgradeTutorial", "waitForRocketTutorial" })
        {
            ((GameObject)Headless.Get(gameController.launchPadController, name)).SetActive(false);
        }
        foreach (string name in new[] { "underground", "ground", "sky" })
        {
            ((GameObject)Headless.Get(gui, name)).AddComponent<SpriteRenderer>();
        }
        ((GameObject)Headless.Get(odeeController, "odeeObject")).AddComponent<MeshFilter>();
        ((Button)Headless.Get(gameController.BottomUi, "shaftButton")).gameObject.AddComponent<Canvas>();
        ((Button)Headless.Get(gameController.launchPadController, "upgradeButton")).gameObject.AddComponent<LongPress>();
        // A one-button list replaces whatever this field held after the fill; its button is a UI
        // child of the launch pad root.
        Headless.Set(gameController.launchPadController, "showPopupButtons", new List<Button> { Headless.Add<Button>(Child("padButton", gameController.launchPadController.gameObject, true)) });

        // The popup prefabs' upgrade buttons carry a Canvas, which the tutorial raises.
        var mineInfoPopup = Resources.Load<MineInfoPopup>("Prefabs/Gui/Popups/MineInfoPopup");
        ((Button)Headless.Get(mineInfoPopup, "upgradeButton")).gameObject.AddComponent<Canvas>();
        // As with MineInfoPopup, the change is made on the loaded prefab itself, so every popup
        // instantiated from it later carries the Canvas.
        var launchPadInfoPopup = Resources.Load<LaunchPadInfoPopup>("Prefabs/Gui/Popups/LaunchPadInfoPopup");
        var launchPadTab = (LaunchPadTabController)Headless.Get(launchPadInfoPopup, "launchPadTab");
        ((Button)Headless.Get(launchPadTab, "upgradeButton")).gameObject.AddComponent<Canvas>();
        // A shop row's purchase spinner and the deal popup's no-internet panel start hidden.
        var shopItem = (ShopItem)Headless.Get(Resources.Load<ShopStorePopup>("Prefabs/Gui/Popups/Menu/ShopStorePopup"), "shopItemTemplate");
        ((Image)Headless.Get(shopItem, "loadingImage")).gameObject.SetActive(false);
        ((GameObject)Headless.Get(Resources.Load<SpecialDealPopup>("Prefabs/Gui/Popups/Menu/SpecialDealPopup"), "errorMessagePopup")).SetActive(false);
        // The stats popup's ScrollRectObject gets the ScrollRect that the code looks up on it.
        var statsPopup = Resources.Load<StatsPopup>("Prefabs/Gui/Popups/Menu/StatsPopup");
        ((GameObject)Headless.Get(statsPopup, "ScrollRectObject")).AddComponent<ScrollRect>();

        // The HUD's fixed labels are LocalizedTexts, re-read when the language changes.
        GameObject shopLabel = Child("label", ((Button)Headless.Get(gui, "shopButton")).gameObject, true);
        // A UI child of the shop button carries the label's Text.
        shopLabel.AddComponent<Text>();
        // The key is set by field name on the component just added.
        Headless.Set(shopLabel.AddComponent<LocalizedText>(), "wordKey", "shop");
        // A blow-up row shows its labelled Blow Up button in the content that a planet tap opens.
        var blowUpItem = (PlanetBlowUpItem)Headless.Get(Resources.Load<BlowUpPopup>("Prefabs/Gui/Popups/Menu/BlowUpPopup"), "itemTemplate");
        // These moves are made on the prefab's template, so every item BlowUpPopup instantiates
        // from it has the button inside itemContent and the label inside the button.
        var blowUpButton = (Button)Headless.Get(blowUpItem, "blowUpButton");
        // Passing false keeps the local position, rotation and scale instead of the world ones.
        blowUpButton.transform.SetParent(((GameObject)Headless.Get(blowUpItem, "itemContent")).transform, false);
        ((Text)Headless.Get(blowUpItem, "blowUpbuttonText")).transform.SetParent(blowUpButton.transform, false);

        // Runs once for each of the 30 mines, so every BusinessUI gets its own objects.
        foreach (BusinessUI business in gameController.Businesses)
        {
            // Two blank sprites for the money bag.
            Headless.Set(business, "moneyBagSprites", new[] { new Sprite(), new Sprite() });
            // A new one-button list for each mine, whose button is a UI child of that mine.
            Headless.Set(business, "shaftButtons", new List<Button> { Headless.Add<Button>(Child("shaftButton", business.gameObject, true)) });
            // The locked panel holds the buy button, the unlocked one the boss button; a special
            // mine's offer panel and unlock-timer panel hold their own controls.
            business.buyBtn2.transform.SetParent(business.locked.transform, false);
            var getBossButton = (Button)Headless.Get(business, "getBossButton");
            getBossButton.transform.SetParent(business.unlocked.transform, false);
            var specialMine = (GameObject)Headless.Get(business, "specialMine");
            foreach (string name in new[] { "specialMineButton", "specialMineCostText", "specialMineMoneyBagImage" })
            {
                ((Component)Headless.Get(business, name)).transform.SetParent(specialMine.transform, false);
            }
            var timerContainer = (GameObject)Headless.Get(business, "timerContainer");
            foreach (string name in new[] { "timeLeftToUnlockText", "watchAdButton", "buySpecialMineWithCoinButton", "buySpecialMineWithCoinText" })
            {
                ((Component)Headless.Get(business, name)).transform.SetParent(timerContainer.transform, false);
            }

            var drillButt = (DrillButtController)Headless.Get(business, "drillButt");
            drillButt.gameObject.AddComponent<BoxCollider2D>();
            drillButt.gameObject.AddComponent<MeshFilter>();

            var animBuilding = (AnimBuilding)Headless.Get(business, "animBuilding");
            // A non-UI child named BuildingAnimation under the building carries the Harvester.
            GameObject harvester = Child("BuildingAnimation", animBuilding.gameObject);
            harvester.AddComponent<MeshFilter>();
            // Filled on the spot, because the toFill pass has already run and a component recorded
            // through Add now would never be filled.
            Headless.Fill(harvester.AddComponent<Harvester>());

            getBossButton.gameObject.AddComponent<Canvas>();
            ((GameObject)Headless.Get(business, "bossButtonImage")).AddComponent<Canvas>();
            business.locked.AddComponent<Canvas>();
            var drillerTutorial = (GameObject)Headless.Get(business, "drillerTutorial");
            // Starts hidden; its text sits at bubble/bg/Text beneath it.
            drillerTutorial.SetActive(false);
            Child("Text", Child("bg", Child("bubble", drillerTutorial))).AddComponent<Text>();

            // Three bosses per mine, so the 30 mines give 90 ShaftManagerControllers, each filled
            // on the spot like the Harvester.
            foreach (string boss in new[] { "boss1", "boss2", "boss3" })
            {
                GameObject bossObject = (GameObject)Headless.Get(business, boss);
                bossObject.AddComponent<MeshFilter>();
                bossObject.AddComponent<AudioSource>();
                Headless.Fill(bossObject.AddComponent<ShaftManagerController>());
            }
        }
    }

    static Sound[] Sounds()
    {
        var sounds = new Sound[SoundNames.Length];
        for (int i = 0; i < SoundNames.Length; i++)
        {
            // Each clip is a new AudioClip named after its sound; "whistle" is the only one routed
            // to the Music group, and every other sound, such as UI_Click_01, goes to SFX.
            sounds[i] = new Sound
            {
                Clip = new AudioClip { name = SoundNames[i] },
                MixerGroupName = SoundNames[i] == "whistle" ? "Music" : "SFX",
                Volume = 1f,
                Pitch = 1f
            };
        }
        return sounds;
    }

    /// <summary>
    /// Adds the component and records it for the fill pass; on an inactive root, its Awake waits
    /// until Build activates that root.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component
    {
        T component = go.AddComponent<T>();
        toFill.Add(component);
        return component;
    }

    static GameObject Root(string name, bool ui = false)
    {
        // A UI object gets its RectTransform at creation instead of a plain Transform.
        GameObject root = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Kept inactive so nothing added to the root wakes before Build activates the roots.
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    public static GameObject Child(string name, GameObject parent, bool ui = false)
    {
        GameObject child = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Children stay active themselves and wake with their root; passing false keeps the local
        // transform.
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
