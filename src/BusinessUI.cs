/*
 * Drives one mine shaft on screen: its locked, unlocked and special-mine panels, the upgrade
 * button and mine info popup, the hired manager ("boss") with its timed boost, and the drill bots
 * that work the shaft. Most state lives in _planetController.CurrentPlanet.businessConfig[myIndex]
 * and gameController.gameState, which these methods read and write directly. Awake finds the
 * controllers and wires the buttons; Initialize must then run so that myIndex is known; Start
 * registers the odee cash handler; Update waits for gameController.loaded, applies Reset, and
 * counts down any running boost. Profit moves from IncreaseShaftProfit into the mine's
 * shaftProfit, then to the odee when it stops at the shaft, and on to the launch pad. The static
 * events tell tutorial code when each mine reaches a tutorial step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PlayFab.Internal;
using System;
using System.Diagnostics;
using DG.Tweening;

/// <summary>
/// One component per mine; myIndex selects its entry in businessConfig and is the argument to
/// almost every GameController query made here.
/// </summary>
public class BusinessUI : MonoBehaviour
{
    /// <summary>
    /// Shared by every mine because it is static. Only AddUnlockedBusinessXPositions writes to it
    /// in this class, and only by appending; nothing here clears it.
    /// </summary>
    public static System.Collections.Generic.List<float> businessXPositions = new List<float>();

    /// <summary>
    /// Parameterless signature shared by all five static events below; subscribers are not told
    /// which mine raised them.
    /// </summary>
    public delegate void BusinessUIDelegate();
    /// <summary>
    /// Raised from ShowBossTutorial(false), which ShowBoss and OnGetBossClicked also call outside
    /// the tutorial.
    /// </summary>
    public static event BusinessUIDelegate BossHiredEvent;
    /// <summary>
    /// Raised only through SendActivateBossEvent, so subscribers hear it only during the
    /// Activate_Boss tutorial step.
    /// </summary>
    public static event BusinessUIDelegate ActivateBossEvent;
    /// <summary>
    /// Raised when the mine tutorial highlight is removed in ShowMineTutorial.
    /// </summary>
    public static event BusinessUIDelegate MineUpgradeEvent;
    /// <summary>
    /// Raised after an upgrade from the mine info popup, but only while arrowTutorial is
    /// ShowMineInfoPopup.
    /// </summary>
    public static event BusinessUIDelegate MineHasBeenUpgradedEvent;
    /// <summary>
    /// Raised from RefreshUI when the next mine to unlock has become affordable.
    /// </summary>
    public static event BusinessUIDelegate AffordToBuyBusinessEvent;

    [SerializeField]
    public UnityEngine.UI.Button buyBtn;
    [SerializeField]
    public UnityEngine.UI.Button buyBtn2;
    [SerializeField]
    private Button specialMineButton;
    [SerializeField]
    private Button watchAdButton;
    [SerializeField]
    private Button buySpecialMineWithCoinButton;
    [SerializeField]
    private Button getBossButton;
    [SerializeField]
    private GameObject bossShadow;
    [SerializeField]
    private Button activateBossButton;
    [SerializeField]
    private Text activateTimer;
    [SerializeField]
    private GameObject bossGlow;
    /// <summary>
    /// Holds the result of gameController.buyAnother; buyBusiness does its follow-up work only when
    /// this is true.
    /// </summary>
    private bool recentlyBought;
    private GameController gameController;
    private PlanetController _planetController;

    /// <summary>
    /// Whether the upgrade can be bought, as shown to the mine info popup; ShowMineTutorial also
    /// requires it before highlighting mine 0.
    /// </summary>
    private bool buyBtnInteractable = true;

    /// <summary>
    /// After CheckShaftMinersCountAddDrillButts, entry 0 is the scene drillButt and every later
    /// entry is a clone; ActivateBoosterOnAllDrillBots relies on that order.
    /// </summary>
    private List<DrillButtController> drillButtList = new List<DrillButtController>();
    [SerializeField ]
    private List<Button> shaftButtons;

    //Boss
    public double activateBossTime;
    /// <summary>
    /// The locked and unlocked panels double as state: unlocked.activeInHierarchy is read as "this
    /// mine is open" by CheckBusinessLocked, OnShaftClick, AddUnlockedBusinessXPositions and
    /// SetLockPanelEnable.
    /// </summary>
    public GameObject locked;
    public GameObject unlocked;
    [SerializeField]
    private GameObject drillerTutorial;
    [SerializeField]
    private GameObject specialMine;
    [SerializeField]
    private GameObject timerContainer;
    [SerializeField]
    private GameObject mineUpgradePanel;
    [SerializeField]
    private GameObject mineMaxLevelPanel;

    [SerializeField]
    private GameObject boss1;
    [SerializeField]
    private GameObject boss2;
    [SerializeField]
    private GameObject boss3;
    [SerializeField]
    private GameObject bossButtonImage;

    [SerializeField]
    private DOTweenAnimation buyButtonScaleAnim;
    [SerializeField]
    private DOTweenAnimation bossButtonScaleAnim;

    public GameObject glintContainer;
    public GameObject glint;

    /// <summary>
    /// Index of this mine in businessConfig; set by Initialize.
    /// </summary>
    public int myIndex;
    private float originalY;
    /// <summary>
    /// Update calls Reset until this is true. Only the first branch of Reset sets it, so while a
    /// special mine is on offer or counting down, Reset runs every frame.
    /// </summary>
    private bool wasReset;

    public Text currentMineLabel;
    public Text nameLabel;
    public Text profitLabel;
    /// <summary>
    /// Localized "level N" text passed to the mine info popup.
    /// </summary>
    private string currentAmt = "0";
    /// <summary>
    /// Localized cost suffix passed to the mine info popup; RefreshUI sets it to empty when the
    /// upgrade cost is double.MaxValue.
    /// </summary>
    private string buySuffixText;
    public Text buyTextLocked;
    public Text specialMineCostText;
    [SerializeField]
    private Text timeLeftToUnlockText;
    [SerializeField]
    private Text buySpecialMineWithCoinText;
    [SerializeField]
    private Image moneyBagImage;
    [SerializeField]
    private Image specialMineMoneyBagImage;
    [SerializeField]
    private Image disabledImage;
    [SerializeField]
    private Sprite[] moneyBagSprites;
    [SerializeField]
    private AnimBuilding animBuilding;
    [SerializeField]
    private DrillButtController drillButt;
    [SerializeField]
    private float m_WaitTimeForDrillBot = 0.3f;

    [SerializeField]
    private GameObject shaftProfitPanel;
    [SerializeField]
    private Text profitPerShaftLabel;
    [SerializeField]
    private GameObject toonBuzz;

    private OdeeController odeeController;
    private LaunchPad launchPad;
    private ShaftManagerController shaftManagerController;

    private bool shaftManagerIsSet;
    /// <summary>
    /// Remembers that the upgrade was last seen as unaffordable, so RefreshUI changes the button
    /// state and updates the popup only when affordability flips, not on every call.
    /// </summary>
    private bool buttonWasDisabled = false;
    /// <summary>
    /// True until RefreshUINewAmount sees a level above 0; Reset sets it back to true, except on
    /// mine 0.
    /// </summary>
    private bool wasLocked = true;
    /// <summary>
    /// Keeps a single MoveGlint loop running; clearing it lets the running loop end after its
    /// current sweep.
    /// </summary>
    private bool glintActive = false;
    /// <summary>
    /// Set when the mine first opens, so the next RefreshUI updates the button state even if
    /// affordability has not changed.
    /// </summary>
    private bool justUnlocked;
    private bool manuallyTapped;

    private bool affordToUpgrade;
    /// <summary>
    /// Percent of the progress bar gained per level inside the current bonus band; 10 means ten
    /// levels fill the bar. SetBonusLevel changes it.
    /// </summary>
    private float fillerBarMultiplyer = 10;
    /// <summary>
    /// Progress bar fill from 0 to 100, sent to the mine info popup.
    /// </summary>
    private float fillerBarAmount = 0;
    /// <summary>
    /// Level at which the current bonus band ends; set by SetBonusLevel.
    /// </summary>
    private int currentUnlockIndex = 10;
    /// <summary>
    /// True while the mine info popup opened by this mine is showing, so RefreshUI keeps that popup
    /// up to date.
    /// </summary>
    private bool showMinePopup;
    private bool isMaxLevel;
    /// <summary>
    /// Levels bought inside the current bonus band, that is the level minus previousIndex.
    /// </summary>
    private int counter = 0;
    /// <summary>
    /// Level at which the current bonus band began.
    /// </summary>
    private int previousIndex = 0;

    private bool rockingRight = true;

    private int minersCount;
    private double capacity;
    private double speed;
    private double diggingTime;
    /// <summary>
    /// Copied once in Start. BuyBot charges this copy, while ManagerIsAffordToBuy and the hire
    /// popup read the live config value.
    /// </summary>
    private double shaftManagerCost;
    /// <summary>
    /// The raycaster that SetLayer adds to the activate-boss button during the tutorial;
    /// ChangeActivateBossButtonLayer(false) removes it together with its Canvas.
    /// </summary>
    private GraphicRaycaster graphicRaycaster = null;

    private float baseSpeed = 100;
    private Stopwatch stopwatch = new Stopwatch();
    private int swipeCount = 0;

    public int SwipeCount
    {
        get { return swipeCount; }
        set { swipeCount = value; }
    }

    /// <summary>
    /// Lets the countdown branch of Reset subtract the time spent offline and start TimeLeftCounter
    /// only once per instance, since that branch runs every frame.
    /// </summary>
    public bool isFirstTime;
    private bool wasRunning;

    /// <summary>
    /// Places the mine at its x position and picks the building animation, then shows any boss.
    /// Needs gameController and _planetController, so it must run after Awake.
    /// </summary>
    public void Initialize(int id, float businessPosition)
    {
        myIndex = id; 

        transform.localPosition = new Vector3(businessPosition, transform.localPosition.y, transform.localPosition.z);

        // The animation index moves up one step for every five mines. Example: myIndex 7 gives
        // PlanetIndex + 1, and 20 or more gives PlanetIndex + 4. A negative myIndex also takes the
        // last branch.
        if (myIndex >= 0 && myIndex < 5)
        {
            animBuilding.SetAnim(gameController.PlanetIndex);
        }
        else if (myIndex >= 5 && myIndex < 10)
        {
            animBuilding.SetAnim(gameController.PlanetIndex + 1);
        }
        else if (myIndex >= 10 && myIndex < 15)
        {
            animBuilding.SetAnim(gameController.PlanetIndex + 2);
        }
        else if (myIndex >= 15 && myIndex < 20)
        {
            animBuilding.SetAnim(gameController.PlanetIndex + 3);
        }
        else
        {
            animBuilding.SetAnim(gameController.PlanetIndex + 4);
        }

        // ShowBoss indexes businessConfig with myIndex, so it has to run after myIndex is assigned
        // above.
        ShowBoss();
    }

    /// <summary>
    /// This returns wasLocked as stored, and wasLocked is true while the mine is still locked.
    /// </summary>
    public bool BusinessIsLocked()
    {
        return wasLocked;
    }

    /// <summary>
    /// Registers the scene drillButt as list entry 0 and applies the manager boost to it, then
    /// clones the remaining miners one by one. Calling it again without RemoveDrillBots adds
    /// drillButt to the list a second time.
    /// </summary>
    public void CheckShaftMinersCountAddDrillButts()
    {
        AddDrillButt(this.drillButt);
        CheckShaftManagerType(this.drillButt);
        // Cached so that buyBusiness can tell whether an upgrade raised the miner count.
        minersCount = gameController.GetMinersCount(myIndex);
        StartCoroutine(CreateDrillBots(minersCount, m_WaitTimeForDrillBot));
    }

    private void Init()
    {
        gameController = Singleton<GameController>.Instance;
        odeeController = GameObject.Find("OdeeContainer/Odee").GetComponent<OdeeController>();
        launchPad = GameObject.Find("LaunchPad").GetComponent<LaunchPad>();
    }

    /// <summary>
    /// The loop starts at 1 because the scene bot already counts as one miner. Example:
    /// drillBotsToAdd 4 makes at most three clones, each created waitTime seconds after the one
    /// before.
    /// </summary>
    IEnumerator CreateDrillBots(int drillBotsToAdd, float waitTime)
    {
        for (int i = 1; i < drillBotsToAdd; i++)
        {
            yield return new WaitForSeconds(waitTime);
            // The cap is checked on every pass, so the list never grows past numMiners for the
            // mine's current level, even if drillBotsToAdd is larger.
            if (drillButtList.Count < _planetController.CurrentPlanetConfigs.mineBaseAmontConfig.numMiners[gameController.GetMineBaseAmount(myIndex)])
            {
                // Clones share drillButt's parent, so they sit in the same shaft layout.
                var drill = Instantiate(drillButt, drillButt.transform.parent);
                drill.gameObject.SetActive(true);
                AddDrillButt(drill);
                CheckShaftManagerType(drill);
            }
        }
    }
    
    /// <summary>
    /// Gives the bot the mine's manager type, with the boost switched on only while a boost timer
    /// is running. A mine with no manager resets the bot instead.
    /// </summary>
    private void CheckShaftManagerType(DrillButtController driller)
    {
        bool activateBooster = activateBossTime > 0;
        if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.DrillingSpeedBoost)
        {
            driller.SetShaftManager(Business.ManagerType.DrillingSpeedBoost, myIndex, activateBooster);
        }
        else if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.MovementSpeedBoost)        {
            driller.SetShaftManager(Business.ManagerType.MovementSpeedBoost, myIndex, activateBooster);
        }
        else if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.UpgradeCostBoost)
        {
            driller.SetShaftManager(Business.ManagerType.UpgradeCostBoost, myIndex, activateBooster);
        }
        else
        {
            driller.ResetDrillBot();
        }
    }
    /// <summary>
    /// Entry 0 is assumed to be the scene drillButt, so it is set right away and the loop starts at
    /// 1, applying the rest waitTime apart.
    /// </summary>
    private IEnumerator ActivateBoosterOnAllDrillBots(Business.ManagerType managerType, bool activateBooster, float waitTime)
    {
        drillButt.SetShaftManager(managerType, myIndex, activateBooster);
        for (int i = 1; i < drillButtList.Count; i++)
        {
            yield return new WaitForSeconds(waitTime);
            drillButtList[i].SetShaftManager(managerType, myIndex, activateBooster);
        }
    }

    /// <summary>
    /// Two passes run side by side: a fast one that turns the boost off on every bot, and a slower
    /// one that turns it on. The slower pass reaches each index after the fast one, so each bot
    /// ends with the boost flag set to true.
    /// </summary>
    public void UpdateDrillBotsBoosters()
    {
        StartCoroutine(ActivateBoosterOnAllDrillBots(_planetController.CurrentPlanet.businessConfig[myIndex].booster, false, 0.01f));
        StartCoroutine(ActivateBoosterOnAllDrillBots(_planetController.CurrentPlanet.businessConfig[myIndex].booster, true, m_WaitTimeForDrillBot));
    }

    /// <summary>
    /// Showing lifts the get-boss button to the "Tutorial" sorting layer at order 5 and plays its
    /// pulse; hiding raises BossHiredEvent and puts the button back on "Front" at order 3. Both the
    /// button and bossButtonImage need a Canvas.
    /// </summary>
    public void ShowBossTutorial(bool show)
    {
        if (show)
        {
            getBossButton.gameObject.SetActive(true);
            bossShadow.SetActive(true);
            ChangeLayer(getBossButton.GetComponent<Canvas>(), 5, "Tutorial");
            bossButtonImage.GetComponent<Canvas>().sortingLayerName = "Tutorial";
            bossButtonScaleAnim.DOPlayById("bossButtonScaleAnim");
        }
        else
        {
            if (BossHiredEvent != null)
                BossHiredEvent();
            ChangeLayer(getBossButton.GetComponent<Canvas>(), 3, "Front");
            bossButtonImage.GetComponent<Canvas>().sortingLayerName = "Front";
            bossButtonScaleAnim.DOPause();
        }
    }

    /// <summary>
    /// The highlight is applied only to mine 0, and only while its upgrade is affordable; any other
    /// call, including show=true on another mine, takes the hide path. GraphicRaycaster requires a
    /// Canvas, so adding it also makes the Canvas that is configured next.
    /// </summary>
    public void ShowMineTutorial(bool show)
    {
        GraphicRaycaster raycaster = null;
        if (show && myIndex == 0 && buyBtnInteractable)
        {
            raycaster = buyBtn.gameObject.AddComponent<GraphicRaycaster>();
            Canvas canvas = raycaster.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            ChangeLayer(canvas, 5, "Tutorial");
            buyButtonScaleAnim.DOPlayById("buyButtonScaleAnim"); 
        }
        else
        {
            //This means that after the mine hase been upgraded next tutorial step is Show MineInfoPoup.
            gameController.gameState.arrowTutorial = TutorialController.Arrowtutorial.ShowMineInfoPopup;
             
            if (MineUpgradeEvent != null)
                MineUpgradeEvent();    
            // The raycaster is destroyed immediately so that its required Canvas can be removed in
            // the same call; the scale is reset because pausing the tween can leave the button at
            // any size.
            DestroyImmediate(buyBtn.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(buyBtn.gameObject.GetComponent<Canvas>());
            buyButtonScaleAnim.DOPause();
            buyBtn.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Closes the current popup and moves the locked panel's Canvas to the "Tutorial" sorting
    /// layer, so the next mine's lock panel draws above the other layers.
    /// </summary>
    public void ShowNextMineTutorial()
    {
        Facade.I.Popups.HidePopup();
        locked.GetComponent<Canvas>().sortingLayerName = "Tutorial";
    }

    private void ChangeLayer(Canvas canvas, int sortingOrder, string layerName)
    {
        canvas.sortingOrder = sortingOrder;
        canvas.sortingLayerName = layerName;
    }

    /// <summary>
    /// At lvl 1 the bubble text is swapped to the "keep tapping" line; the child path
    /// bubble/bg/Text must exist under drillerTutorial.
    /// </summary>
    public void ShowDrillerTutorial(bool show, int lvl = 0)
    {
        drillerTutorial.SetActive(show);
        if (lvl == 1)
        {
            Text drillerText = drillerTutorial.transform.Find("bubble/bg/Text").GetComponent<Text>();
            DiggerJConstants.Utilities.SetLocalizedText(drillerText, "tutorial-keep-tapping");
        }

    }

    /// <summary>
    /// Hides all three boss models and shows the one matching the mine's booster, keeping its
    /// ShaftManagerController for CheckBusinessLocked. Without a manager it clears that link,
    /// resets every bot and shows the hire-button image.
    /// </summary>
    public void ShowBoss()
    {
        boss1.SetActive(false);
        boss2.SetActive(false);
        boss3.SetActive(false);
        if (BusinessIsAutomaticOrBoosted())
        {
            if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.DrillingSpeedBoost)
            {
                boss1.SetActive(true);
                shaftManagerController = boss1.GetComponent<ShaftManagerController>();
            }
            else if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.MovementSpeedBoost)
            {
                boss2.SetActive(true);
                shaftManagerController = boss2.GetComponent<ShaftManagerController>();
            }
            else if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.UpgradeCostBoost)
            {
                boss3.SetActive(true);
                shaftManagerController = boss3.GetComponent<ShaftManagerController>();
            }
            // resetBossTimer zeroes any running boost, shows the activate button and calls
            // RefreshUI, so each call to ShowBoss for a mine that has a manager also ends its
            // current boost.
            resetBossTimer();

            if (gameController.gameState.tutorialStep == GameController.TutorialStep.Activate_Boss && myIndex == 0)
            {
                ShowBossTutorial(false);
            }
        }
        else
        {
            shaftManagerController = null;
            shaftManagerIsSet = false;
            drillButtList.ForEach(driller => driller.ResetDrillBot());
            bossButtonImage.SetActive(true); //Makes the bossButtonImage visible
            activateTimer.gameObject.SetActive(false);
            activateBossButton.gameObject.SetActive(false);
            bossGlow.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame from Update, even before the game is loaded; manager and bots work only
    /// while the unlocked panel is visible.
    /// </summary>
    private void CheckBusinessLocked()
    {
        if(unlocked.activeInHierarchy)
        {
            
            if (shaftManagerController != null)
                shaftManagerController.EnableShaftManager(true);
            drillButtList.ForEach((driller) =>
            {
                driller.EnableDrillButt(true);
            });
        }
        else
        {
            if (shaftManagerController != null)
                shaftManagerController.EnableShaftManager(false);
            drillButtList.ForEach((driller) =>
            {
                driller.EnableDrillButt(false);
            });
        }
    }
  
    /// <summary>
    /// Moves the mine's stored profit into the given odee and adds the same amount to the fetch
    /// bot's load. Example: shaftProfit 250 raises odee profit by 250 and fetchBotCurrentLoad by
    /// 250, then shaftProfit becomes 0 and the shaft panel is hidden.
    /// </summary>
    public void ProvideShaftProfit(OdeeController odeeController)
    {
        if (_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit > 0)
        {
            odeeController.IncreaseOdeeProfit(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit);
            profitPerShaftLabel.text = "0";
            gameController.gameState.launchPadData.fetchBotCurrentLoad += _planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit;
            _planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit = 0;
        }
        shaftProfitPanel.SetActive(ProfitHasAmount(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit));
        odeeController.EnableOdeeProfitPanel(ProfitHasAmount(odeeController.OdeeProfit));
        odeeController.UpdateOdeeProfitLabel();
    }

    /// <summary>
    /// Appends this mine's x position only if it is open, and returns the shared list, which may
    /// already hold entries from other mines or earlier calls.
    /// </summary>
    public List<float> AddUnlockedBusinessXPositions()
    {
        if(unlocked.activeInHierarchy)
        {
            businessXPositions.Add(transform.localPosition.x);
        }
        return businessXPositions;
    }

    /// <summary>
    /// True while the special-mine offer or its unlock countdown is on screen.
    /// </summary>
    public bool SpecialMineIsEnabled()
    {
        if (timerContainer.activeInHierarchy || specialMine.activeInHierarchy)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Takes the cloned bots away, so CheckShaftMinersCountAddDrillButts gives the mine its bots
    /// anew.
    /// </summary>
    public void RemoveDrillBots()
    {
        // The scene drillButt is kept alive and only clones are destroyed, but the list is cleared
        // fully, so CheckShaftMinersCountAddDrillButts can add drillButt again as entry 0.
        drillButtList.FindAll(driller => driller != drillButt).ForEach(driller => Destroy(driller.gameObject));
        drillButtList.Clear();
    }

    private void AddDrillButt(DrillButtController drill)
    {
        drillButtList.Add(drill);
    }


    /// <summary>
    /// Hands the callback to the odee controller, which invokes it with a result and a shaft index.
    /// </summary>
    private void OdeeCollectCash(OdeeController.Handler handler)
    {
        odeeController.SetHandler(handler);
    }

    /// <summary>
    /// Reacts to where the odee has stopped: at a shaft it takes this mine's profit, at the launch
    /// pad it unloads. The shaft index passed in is not checked here, and the callback always
    /// returns true.
    /// </summary>
    private void CollectCash()
    {
        OdeeCollectCash(delegate (OdeeController.Result result, int shaftIndex)
        {
            switch (result)
            {
                case OdeeController.Result.OdeeIsOnShaft:
                    IncreaseOdeeProfit();
                    break;
                case OdeeController.Result.OdeeIsOnLaunchPad:
                    IncreaseLaunchPadProfit();
                    break;
            }
            return true;
        });
    }

    /// <summary>
    /// Hires a manager if the player has enough cash: stores the booster type, marks the mine
    /// automatic, builds the manager from the constant tables, shows the boss, then applies the
    /// manager to each bot waitTime apart. Lacking cash shows an alert instead.
    /// </summary>
    IEnumerator BuyBot(int bossIndex, float waitTime)
    {
        if (ManagerIsAffordToBuy())
        {
         
            // Maps the mine into 12-entry constant tables. Example: myIndex 14 reads entry 2, and
            // myIndex 25 reads entry 1.
            int managerOffset = 0;
            if (myIndex >= 12)
            {
                managerOffset = 12;
            }
            if (myIndex >= 24)
            {
                managerOffset = 24;
            }

            AudioManager.instance.PlaySound("Building_Place_01");

            // A mine already marked automatic is not charged.
            if (!_planetController.CurrentPlanet.businessConfig[myIndex].automatic)
                gameController.UpdateCash(-shaftManagerCost, false);

            // bossIndex 1 picks the drilling boost, 2 picks the movement boost, and any other
            // value picks the upgrade-cost boost.
            if (bossIndex == 1)
            {
                _planetController.CurrentPlanet.businessConfig[myIndex].booster = Business.ManagerType.DrillingSpeedBoost;
                _planetController.CurrentPlanet.businessConfig[myIndex].automatic = true;
                _planetController.CurrentPlanet.businessConfig[myIndex].manager = new Business.Manager(DiggerJConstants.Constants.managerTypes[myIndex - managerOffset],
                                                                                                       DiggerJConstants.Constants.managerAmounts[myIndex - managerOffset]);

                AudioManager.instance.PlaySound("Droid_Collected_01");

                ShowBoss();

                // Unlike ActivateBoosterOnAllDrillBots this loop starts at 0, so the scene
                // drillButt also gets the manager, after the first wait.
                for (int i = 0; i < drillButtList.Count; i++)
                {
                    yield return new WaitForSeconds(waitTime);
                    drillButtList[i].SetShaftManager(Business.ManagerType.DrillingSpeedBoost, myIndex, false);
                }
            }
            else if (bossIndex == 2)
            {
                _planetController.CurrentPlanet.businessConfig[myIndex].booster = Business.ManagerType.MovementSpeedBoost;
                _planetController.CurrentPlanet.businessConfig[myIndex].automatic = true;
                _planetController.CurrentPlanet.businessConfig[myIndex].manager = new Business.Manager(DiggerJConstants.Constants.managerTypes[myIndex - managerOffset],
                                                                                                       DiggerJConstants.Constants.managerAmounts[myIndex - managerOffset]);
                AudioManager.instance.PlaySound("Droid_Collected_01");

                ShowBoss();
                for (int i = 0; i < drillButtList.Count; i++)
                {
                    yield return new WaitForSeconds(waitTime);
                    drillButtList[i].SetShaftManager(Business.ManagerType.MovementSpeedBoost, myIndex, false);
                }
            }
            else
            {
                _planetController.CurrentPlanet.businessConfig[myIndex].booster = Business.ManagerType.UpgradeCostBoost;
                _planetController.CurrentPlanet.businessConfig[myIndex].automatic = true;
                _planetController.CurrentPlanet.businessConfig[myIndex].manager = new Business.Manager(DiggerJConstants.Constants.managerTypes[myIndex - managerOffset],
                                                                                                       DiggerJConstants.Constants.managerAmounts[myIndex - managerOffset]);

                AudioManager.instance.PlaySound("Droid_Collected_01");

                ShowBoss();

                for (int i = 0; i < drillButtList.Count; i++)
                {
                    yield return new WaitForSeconds(waitTime);
                    drillButtList[i].SetShaftManager(Business.ManagerType.UpgradeCostBoost, myIndex, false);
                }
            }
            // Every branch above has just hired a manager.
            if (_planetController.CurrentPlanet.businessConfig[myIndex].automatic)
                shaftManagerIsSet = true;

            // The wait runs as its own coroutine and is not yielded on, so the lines after it run
            // at once.
            StartCoroutine(gameController.Wait(2f));

            SendActivateBossEvent();
            ChangeActivateBossButtonLayer(true);
            // The push-notification prompt appears only after a hire on the third mine (index 2),
            // until the player accepts; choosing the second button leaves pushNotifRegistered
            // false, so a later hire there asks again.
            if (myIndex == 2 && !gameController.gameState.pushNotifRegistered)
            {
                Font font = null;
                string message = Facade.I.Localization.GetWord("notification", ref font);
                Facade.I.Popups.ShowAlertPopup(message,
                    delegate (AlertPopup.Result result)
                    {
                        switch (result)
                        {
                            case AlertPopup.Result.OK:
                                gameController.platformUtils.SetupNotifications();
                                gameController.gameState.pushNotifRegistered = true;
                                break;
                            case AlertPopup.Result.OK2:
                                break;
                        }
                        Facade.I.Popups.HidePopup();
                    },
                    "OK", "No", 0, true);
            }
        }
        else
        {
            Facade.I.Popups.ShowAlertPopup("you-need-more-cash-to-hire-boss");
        }

    }

    /// <summary>
    /// Equal cash is enough; the check reads the live config cost.
    /// </summary>
    private bool ManagerIsAffordToBuy()
    {
        return gameController.gameState.totalCash >= _planetController.CurrentPlanet.businessConfig[myIndex].shaftManagerCost;
   
    }

    /// <summary>
    /// True for any of the three boost types and false for None; the automatic flag is not
    /// consulted.
    /// </summary>
    private bool BusinessIsAutomaticOrBoosted()
    {
        if ((_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.DrillingSpeedBoost) ||
            _planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.UpgradeCostBoost ||
            _planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.MovementSpeedBoost)
        {
            return true;
        }

        return false;

    }

    private void EnableProfitPanel(GameObject panel, bool enable)
    {
        panel.SetActive(enable);
    }

    //Increases the shaft profit(Mine Shaft).
    public void IncreaseShaftProfit()
    {
        //Increases shaftProfit on each drill cycle based on how many coins(current capacity/loadsize) the mine can extract per drill cycle.
        _planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit += gameController.GetMineCapacityForNext(myIndex);

        // The label shows the running total waiting in the shaft, not the amount just added.
        profitPerShaftLabel.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit));
        EnableProfitPanel(shaftProfitPanel, true);
    }
    
    /// <summary>
    /// Invoked by the odee handler when the odee is at the shaft. Unlike ProvideShaftProfit it does
    /// not add to fetchBotCurrentLoad. The shaft panel is then hidden, because profit is now 0.
    /// </summary>
    private void IncreaseOdeeProfit()
    {
        if (_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit > 0)
        {
            odeeController.IncreaseOdeeProfit(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit);
        }

        _planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit = 0;
        profitPerShaftLabel.text = "0";
        shaftProfitPanel.SetActive(ProfitHasAmount(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit));

     
        odeeController.EnableOdeeProfitPanel(ProfitHasAmount(odeeController.OdeeProfit));
       
        odeeController.UpdateOdeeProfitLabel();
      
    }

    /// <summary>
    /// Hands the whole odee load to the launch pad before the odee's profit is reset; reversing
    /// those steps would pass 0. The fetch bot's load is cleared with it.
    /// </summary>
    private void IncreaseLaunchPadProfit()
    {
        launchPad.IncreaseLaunchPadProfit(odeeController.OdeeProfit);
        launchPad.EnableLaunchPadProfitPanel(ProfitHasAmount(gameController.gameState.launchPadData.launchPadProfit));
        odeeController.EnableOdeeProfitPanel(false);
        odeeController.ResetOdeeProfitLabel();

        odeeController.ResetOdeeProfit();
        gameController.gameState.launchPadData.fetchBotCurrentLoad = 0;
  
        
    }

    /// <summary>
    /// Called from Start so that profit left from a saved game shows its panels right away.
    /// </summary>
    private void CheckProfits()
    {
        shaftProfitPanel.SetActive(ProfitHasAmount(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit));
        odeeController.EnableOdeeProfitPanel(ProfitHasAmount(odeeController.OdeeProfit));
    }
    private bool ProfitHasAmount(double profit)
    {
        return profit > 0;
    }

    #region MinePopup
    /// <summary>
    /// Tries to buy levels for this mine. On success it advances the tutorial, announces a newly
    /// opened mine, adds miners the new level grants, refreshes the UI and grants the mine's coin
    /// reward.
    /// </summary>
    private void buyBusiness()
    {
        RefreshUI();

        recentlyBought = gameController.buyAnother(myIndex);

        if (recentlyBought)
        {

            if (gameController.gameState.tutorialStep == GameController.TutorialStep.Upgrade_Mine && myIndex == 0)
            {
                gameController.NextTutorial();
            }

            // A base amount of exactly 1 means this purchase opened the mine, so the odee learns
            // about one more open shaft.
            if (gameController.GetMineBaseAmount(myIndex) == 1)
            {
                odeeController.AddUnlockedBusiness();
                ShowBuildBuzz();
            }

            // Example: GetMinersCount is 5 and the list holds 3 bots, so newMinersCount is 2;
            // CreateDrillBots gets 3 because its loop starts at 1, which makes two clones. Miners
            // are not added while the bonus level is Ten.
            if (_planetController.CurrentPlanet.businessConfig[myIndex].bonusLevel != Business.BonusLevel.Ten && minersCount < gameController.GetMinersCount(myIndex))
            {
                int newMinersCount = gameController.GetMinersCount(myIndex) - drillButtList.Count;
                StartCoroutine(CreateDrillBots(newMinersCount + 1, m_WaitTimeForDrillBot));
                if (shaftManagerIsSet)
                {
                    UpdateDrillBotsBoosters(); 
                }
            }
           
            RefreshUINewAmount();
            RefreshUI();
            // Grants the coin amount that was stored before this purchase; UpdateMineCoin then
            // computes the amount for the next upgrade.
            gameController.UpdateCoin(_planetController.CurrentPlanet.businessConfig[myIndex].coin, true);

            //Gets the new coin amount after the bonus.
            UpdateMineCoin();
        }
        // Runs whether or not the purchase went through.
        if (myIndex == 11 && gameController.gameState.isQuickRocket)
        {
            gameController.gameState.isQuickRocket = false;
            gameController.UpdateRocketComingTime();
        }

        // Ends the upgrade tutorial step once mine 0 reaches level 10.
        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Upgrade_Mine && myIndex == 0)
        {
            if (gameController.GetMineBaseAmount(0) >= 10)
            {
                gameController.NextTutorial();
            }
        }
    }

    /// <summary>
    /// Shows the toon buzz with its sound; HideBuildBuzz hides it 5 seconds later.
    /// </summary>
    public void ShowBuildBuzz()
    {
        toonBuzz.SetActive(true);
        AudioManager.instance.PlaySound("Droid_Fizzle_01");
        StartCoroutine(HideBuildBuzz());
    }

    IEnumerator HideBuildBuzz()
    {
        yield return new WaitForSeconds(5);
        toonBuzz.SetActive(false);
    }


    /// <summary>
    /// Sets the starting panels from the saved mine. A normal mine, or a special mine whose unlock
    /// is done, starts locked; a special mine not yet started shows its offer; any other special
    /// mine shows the countdown. Mine 0 always starts open.
    /// </summary>
    public void Reset()
    {
        Business mine = _planetController.CurrentPlanet.businessConfig[myIndex];
        if (!mine.specialMine ||
            (mine.specialMine && mine.specialMineUnlocked && mine.specialMine && mine.specialMineUnlockTimeLeft <= 0))
        {
            wasReset = true;
            buttonWasDisabled = false;
            glintActive = false;
            wasLocked = true;
            // Mine 1 hides its lock panel while the player cannot pay its unlock cost; RefreshUI
            // shows it again once they can.
            if (myIndex == 1 && gameController.gameState.totalCash < _planetController.CurrentPlanet.businessConfig[1].costPerCycle)
            {
                locked.SetActive(false);
            }
            else
            {
                locked.SetActive(true);
            }
            unlocked.SetActive(false);
            specialMine.SetActive(false);
            timerContainer.SetActive(false);   
            if (myIndex == 0)
            {
                wasLocked = false;
                locked.SetActive(false);
                unlocked.SetActive(true);
            }
        }
        else if (!mine.specialMineUnlocked && mine.specialMineUnlockTimeLeft > 0)
        {
            timerContainer.SetActive(false);
            specialMine.SetActive(true);
            locked.SetActive(false);
            unlocked.SetActive(false);
        }
        else
        {
            // The last branch is reached when the special mine was started and time remains, and
            // also when it was never started but no time is left.
            if (!isFirstTime)
            {
                isFirstTime = true;
                // Takes the time spent away off the countdown. Example: 3600 seconds were left and
                // the unlock started 600 seconds ago, so 3000 remain, and the notification is set
                // for 3000 seconds.
                _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft -= GameController.UnixTimeNow() - mine.unlockStartTime;
                gameController.platformUtils.SetUnlockNotif(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft, false);
                StartCoroutine(TimeLeftCounter());
            }
            timerContainer.SetActive(true);
            specialMine.SetActive(false);
            locked.SetActive(false);
            unlocked.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a two-line label. Example: myIndex 2 at level 12 shows the localized words for "mine
    /// 3" and "level 12".
    /// </summary>
    private void SetMineLevelText()
    {
        Font font = null;
        string mineText = Facade.I.Localization.GetWord("mine", ref font);
        mineText += " " + (myIndex + 1);
        string levelText = Facade.I.Localization.GetWord("level", ref font);
        levelText += " " + gameController.GetMineBaseAmount(myIndex);
        currentMineLabel.text = mineText + "\n" + levelText;
    }

    /// <summary>
    /// Resets filler bar and color when mine gets new bonus level.
    /// </summary>
    public void RefreshUINewAmount()
    {
        if (gameController == null)
        {
            gameController = Singleton<GameController>.Instance;
        }

        // Levels bought so far; 0 means the mine is still locked, and then nothing below changes.
        int BoughtAmount = gameController.GetMineBaseAmount(myIndex);
        // At the level cap the bar is full and the max-level panel replaces the upgrade panel.
        if (BoughtAmount >= GameController.MaxMineLevel)
        {
            fillerBarAmount = 100;
            SetMineLevelText();
            isMaxLevel = true;
            SetMineMaxLevelPanelEnable(true);
        }
        else if (BoughtAmount > 0)
        {
            Font font = null;
            currentAmt = Facade.I.Localization.GetWord("level", ref font) + " " + BoughtAmount;
            SetMineLevelText();

            // The first level bought opens the mine and sets justUnlocked, so the next RefreshUI
            // updates the button state.
            if (wasLocked)
            {
                wasLocked = false;
                locked.SetActive(false);
                unlocked.SetActive(true);
                justUnlocked = true;
            }

            // Example of the bar: at level 7 with multiplier 10 the fill is 70. At level 10 it
            // reaches 100, so it resets to 0, and since 10 is not above 10 the counter clears and
            // SetBonusLevel(10) moves to the 10–25 band.
            counter = BoughtAmount - previousIndex;
            if (currentUnlockIndex >= 0)
            {
                float FillerAmount;
                // workaround for when 10 is bought at Qty 100 for example
                if (BoughtAmount <= 10)
                {
                    // Up to level 10 the bar is measured from level 0, so a jump of several levels
                    // at once still shows the right fill.
                    FillerAmount = BoughtAmount * fillerBarMultiplyer;
                }
                else
                {
                    FillerAmount = counter * fillerBarMultiplyer;
                }

                fillerBarAmount = FillerAmount;
                if (FillerAmount >= 100)
                {
                    fillerBarAmount = 0;
                    // Crossing into a new band mid-purchase. Example: in the 10–25 band at 6.67
                    // per level, reaching level 27 gives counter 17 and fill 113; 27 is above 25,
                    // so the band becomes 25–50 at 4 per level and the fill becomes (27-25)*4 = 8.
                    if ((counter + previousIndex) > currentUnlockIndex)
                    {
                        SetBonusLevel(BoughtAmount);
                        counter = BoughtAmount - previousIndex;
                        FillerAmount = counter * fillerBarMultiplyer;
                        fillerBarAmount = FillerAmount;
                    }
                    else
                    {
                        counter = 0;
                        FillerAmount = 0f;
                    }

                    // With the same level, this second call leaves the band unchanged after the
                    // branch above; after the else branch it moves the band forward.
                    SetBonusLevel(BoughtAmount);
                }
            }

            // Keeps the shaft label in step with stored profit; at 0 the label keeps its last
            // text.
            if (_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit > 0)
                profitPerShaftLabel.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(_planetController.CurrentPlanet.businessConfig[myIndex].shaftProfit));
        }

    }

    /// <summary>
    /// Sets the amount of shafts needed to unlock next bonus level.
    /// </summary>
    /// <param name="currentLevel"></param>
    private void SetBonusLevel(int currentLevel)
    {
        // Below 10 neither previousIndex nor the multiplier is reset, so both keep any values set
        // earlier.
        if (currentLevel < 10)
        {
            currentUnlockIndex = 10;
        }
        if (currentLevel >= 10 && currentLevel < 25)
        {
            currentUnlockIndex = 25;
            previousIndex = 10;
            fillerBarMultiplyer = 10f / 1.5f;
        }
        if (currentLevel >= 25 && currentLevel < 50)
        {
            currentUnlockIndex = 50;
            previousIndex = 25;
            fillerBarMultiplyer = 10f / 2.5f;
        }
        if (currentLevel >= 50 && currentLevel < 100)
        {
            currentUnlockIndex = 100;
            fillerBarMultiplyer = 2;
            previousIndex = 50;
        }
        if (currentLevel >= 100 && currentLevel < 200)
        {
            currentUnlockIndex = 200;
            previousIndex = 100;
            fillerBarMultiplyer = 1;
        }
        if (currentLevel >= 200 && currentLevel < 400)
        {
            currentUnlockIndex = 400;
            previousIndex = 200;
            fillerBarMultiplyer = 0.5f;
        }
        if (currentLevel >= 400 && currentLevel <= 800)
        {
            currentUnlockIndex = 800;
            previousIndex = 400;
            fillerBarMultiplyer = 0.25f;
        }
    }

    /// <summary>
    /// Methode used to reset the filler bar to right value in the mine popup, 
    /// when user changes the mine to buy or uses change 1/10/100 buttons.
    /// </summary>
    public void ResetFillerAmount()
    {
        // Only the band fields change; fillerBarAmount keeps its value until RefreshUINewAmount
        // runs.
        SetBonusLevel(gameController.GetMineBaseAmount(myIndex));
    }

    /// <summary>
    /// Redraws this mine from cash and level. A locked mine shows its unlock price and, if it is
    /// next in line and affordable, the glint and AffordToBuyBusinessEvent; an open mine updates
    /// the upgrade button, cost labels and profit label. An unbuilt special mine always ends
    /// showing its offer panel.
    /// </summary>
    public void RefreshUI()
    {
        // Refreshes an open hire popup when the mine has no booster while shaftManagerIsSet is
        // still true; GameController.ManagerIndex maps myIndex to its manager entry.
        if (!BusinessIsAutomaticOrBoosted() && shaftManagerIsSet)
        {

            Business.Manager mineManager = _planetController.CurrentPlanet.mineManagerConfig[GameController.ManagerIndex(myIndex)];
            Facade.I.Popups.UpdateHireManagerPopup(mineManager, myIndex, _planetController.CurrentPlanet.businessConfig[myIndex].shaftManagerCost,
                        BusinessIsAutomaticOrBoosted(), ManagerIsAffordToBuy(), _planetController.CurrentPlanet.businessConfig[myIndex].booster, null);

        }


        if (gameController == null)
        {
            gameController = Singleton<GameController>.Instance;
        }

        // Indices outside businessConfig log an error and leave the UI as it was.
        if (myIndex < 0 || myIndex >= _planetController.CurrentPlanet.businessConfig.Length )
        {
            UnityEngine.Debug.LogError("RefreshUI Exception - No Index" + myIndex);
            return;
        }

        double cost = _planetController.CurrentPlanet.businessConfig[myIndex].costPerCycle;
        int BoughtAmount = gameController.GetMineBaseAmount(myIndex);
        double upgradeCost = GetMineUpgradeCost();

        if (BoughtAmount == 0)
        {
          
            DiggerJConstants.Utilities.SetLocalizedTextWithString(nameLabel, "unlock-mine", " #" + (myIndex + 1));

            DiggerJConstants.Utilities.SetLocalizedTextWithString(buyTextLocked, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(cost, true)),
                NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(cost, false, true)) + " ", true);

            DiggerJConstants.Utilities.SetLocalizedTextWithString(specialMineCostText, NumberUtils.StripZeroDecimal(
                NumberUtils.GetNumberString(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockCost, true)),
                NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockCost, false, true)) + " ", true);
            // Zero means this mine is the next one to unlock. Example: with 3 shafts unlocked,
            // only myIndex 3 passes.
            if (myIndex - gameController.GetUnlockedShaftCount() == 0)
            {
                if (cost <= gameController.gameState.totalCash)
                {
                    gameController.ParallaxScrolling.CheckLastShaftEnabled(true);
                    if (AffordToBuyBusinessEvent != null)
                    {
                        // On mine 1 the lock panel hidden by Reset is shown again once its cost is
                        // affordable, but only when the event has subscribers.
                        if (myIndex == 1)
                        {
                            locked.SetActive(true);
                        }
                        AffordToBuyBusinessEvent();
                    }
                }
                else
                {
                    gameController.ParallaxScrolling.CheckLastShaftEnabled(false);
                    gameController.BottomUi.ShowGlint(false);
                }
            }

            if (cost <= gameController.gameState.totalCash && myIndex - gameController.GetUnlockedShaftCount() == 0)
            {
                SetLockPanelEnable(true);
            }
            else
            {
                SetLockPanelEnable(false);
            }

            // Unity's implicit bool on an object is true while the reference is assigned and not
            // destroyed.
            if (specialMine)
            {
                // Strictly less than cash here, while the lock panel above accepts equal cash.
                if (_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockCost < gameController.gameState.totalCash
                    && myIndex - gameController.GetUnlockedShaftCount() == 0)
                {
                    specialMineButton.interactable = true;
                    specialMineMoneyBagImage.sprite = moneyBagSprites[0];
                    // Channels are 0–255 values divided by 255: the green tint marks an affordable
                    // price and the grey tint an unaffordable one.
                    Color textColor = new Color(193f / 255f, 1, 119f / 255f);
                    specialMineCostText.color = textColor;
                }
                else
                {
                    specialMineButton.interactable = false;
                    specialMineMoneyBagImage.sprite = moneyBagSprites[1];
                    Color textColor = new Color(183f / 255f, 183f / 255f, 183f / 255f);
                    specialMineCostText.color = textColor;
                }
            }
        }
        else
        {
            if (locked.activeSelf)
            {
                locked.SetActive(false); unlocked.SetActive(true);
            }
            if (upgradeCost > gameController.gameState.totalCash)
            {
                // Runs only when affordability flips to unaffordable, or on the first refresh
                // after opening.
                if (!buttonWasDisabled || justUnlocked)
                {
                    if (showMinePopup)
                        UpdateMineShaftPopup();

                    justUnlocked = false;
                    buttonWasDisabled = true;
                    buyBtnInteractable = false;
                    // The cost above may be for several levels. If a single level is still
                    // affordable, the button stays clickable, while buyBtnInteractable, the value
                    // the popup sees, is false.
                    if (gameController.getCostForNext(myIndex, 1) > gameController.gameState.totalCash)
                    {
                        buyBtn.interactable = false;
                        disabledImage.gameObject.SetActive(!buyBtn.interactable);
                    }
                }
            }

            else if (buttonWasDisabled || justUnlocked)
            {
                if (showMinePopup)
                    UpdateMineShaftPopup();

                justUnlocked = false;
                buttonWasDisabled = false;
                buyBtnInteractable = true;
                buyBtn.interactable = true;
                disabledImage.gameObject.SetActive(!buyBtn.interactable);

                if (gameController.gameState.tutorialStep == GameController.TutorialStep.Upgrade_Mine && myIndex == 0)
                {
                    gameController.NextTutorial();
                }
            }

            // An upgrade cost of double.MaxValue clears the suffix and leaves the cost labels
            // unchanged.
            if (upgradeCost >= double.MaxValue)
            {
                buySuffixText = string.Empty;
            }
            else
            {
                specialMineCostText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(upgradeCost, false, true, 1000));
                buyTextLocked.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(upgradeCost, false, true, 1000));
                Font font = null;
                SetMineLevelText();
                buySuffixText = Facade.I.Localization.GetWord(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(upgradeCost, true, false, 1000)), ref font);
                currentAmt = Facade.I.Localization.GetWord("level", ref font) + " " + BoughtAmount;
            }

            profitLabel.text = UpdateProfitLabel();

            // At the level cap the popup is told the upgrade cannot be bought, whatever the cash.
            if (gameController.GetMineBaseAmount(myIndex) >= GameController.MaxMineLevel)
            {
                buyBtnInteractable = false;
            }
        }

        if (_planetController.CurrentPlanet.businessConfig[myIndex].specialMine && !_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlocked)
        {
            //Needs to reset the panels to show in the case that the user has not built the mine yet
            locked.SetActive(false);
            unlocked.SetActive(false);
            specialMine.SetActive(true);
        }
    }

    /// <summary>
    /// Formats the amount one drill cycle adds, the same value IncreaseShaftProfit adds to
    /// shaftProfit.
    /// </summary>
    public string UpdateProfitLabel()
    {
        return NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(gameController.GetMineCapacityForNext(myIndex)));
    }

    /// <summary>
    /// Adding the raycaster also adds the Canvas it requires; the short wait comes before that
    /// Canvas is set to override sorting on the "Tutorial" layer.
    /// </summary>
    IEnumerator SetLayer()
    {
        graphicRaycaster = activateBossButton.gameObject.AddComponent<GraphicRaycaster>();

        yield return new WaitForSeconds(0.01f);
        graphicRaycaster.GetComponent<Canvas>().overrideSorting = true;
        graphicRaycaster.GetComponent<Canvas>().sortingLayerName = "Tutorial";
    }

    /// <summary>
    /// The glint loops by restarting itself while glintActive holds. glintActive prevents a second
    /// loop from starting.
    /// </summary>
    private IEnumerator MoveGlint()
    {
        // Each pass tweens the glint to x 250 over half a second, waits a second, then jumps it
        // back to x -250 for the next pass.
        Vector3 newPos = new Vector3(-250, glint.transform.localPosition.y, glint.transform.localPosition.z);
        glint.transform.DOLocalMoveX(250, 0.5f);
        yield return new WaitForSeconds(1);
        glint.transform.localPosition = newPos;
        if (glintActive) StartCoroutine(MoveGlint());
    }

    /// <summary>
    /// Turns the lock panel's buy button and glint on or off and sets the money bag and price
    /// colour to match.
    /// </summary>
    private void SetLockPanelEnable(bool enable)
    {   
        buyBtn2.interactable = enable;
        // Also shows this mine only while the previous mine's unlocked panel is active, so mine N
        // appears once mine N-1 is open. Deactivating the object stops its Update and its
        // coroutines.
        gameObject.SetActive(gameController.Businesses[myIndex - 1].unlocked.activeInHierarchy);
        glintContainer.SetActive(enable);
        if (enable)
        {
            if (!glintActive)
            {
                glintActive = true;
                StartCoroutine(MoveGlint());
            }
            moneyBagImage.sprite = moneyBagSprites[0];
            Color textColor = new Color(193f / 255f, 1, 119f / 255f);
            buyTextLocked.color = textColor;
        }
        else
        {
            glintActive = false;
            moneyBagImage.sprite = moneyBagSprites[1];
            Color textColor = new Color(183f / 255f, 183f / 255f, 183f / 255f);
            buyTextLocked.color = textColor;
        }
    }

    /// <summary>
    /// Marks the upgrade as unaffordable at the level cap; it sets nothing otherwise.
    /// </summary>
    private void UpdateUpgradeButton()
    {
        if (gameController.GetMineBaseAmount(myIndex) >= GameController.MaxMineLevel)
        {
            affordToUpgrade = false;
        }
    }

    /// <summary>
    /// Returns {cost, levels} for the next purchase. An amountMultiplier of 0 means buy as many as
    /// affordable: numCanAfford 3 gives {costForNext, 3}, and numCanAfford 0 falls back to the
    /// price of one level. Otherwise, multiplier 10 gives {getCostForNext(myIndex, 10), 10}.
    /// </summary>
    private double[] totalCost()
    {
        double[] result = new double[2];
        int levelCount = 1;
        double cost = 0;
        double costForNext = _planetController.CurrentPlanet.businessConfig[myIndex].costForNext;

        if (gameController.gameState.amountMultiplier == 0)
        {
            int affordableCount = _planetController.CurrentPlanet.businessConfig[myIndex].numCanAfford;
            if (affordableCount == 0)
            {
                affordableCount = 1;
                cost = gameController.getCostForNext(myIndex, 1);
                levelCount = affordableCount;
            }
            else
            {
                levelCount = affordableCount;
                cost = costForNext;
            }
        }
        else
        {
            levelCount = gameController.gameState.amountMultiplier;
            cost = gameController.getCostForNext(myIndex, levelCount);
        }

        // At the level cap the level count becomes 0 but the cost is kept.
        if (gameController.GetMineBaseAmount(myIndex) >= GameController.MaxMineLevel)
        {
            //Disables the upgrade button when max level is reached for the last mine.
            levelCount = 0;
        }
        result[0] = cost;
        result[1] = levelCount;

        return result;
    }

    /// <summary>
    /// Each call computes totalCost again; the two getters do not share a result.
    /// </summary>
    private double GetMineUpgradeCost()
    {
        return totalCost()[0];
    }

    private int GetMineUpgradeAmount()
    {
        return (int)totalCost()[1];
    }

    /// <summary>
    /// Opens the mine info popup for this mine with current and next-upgrade stats, and handles its
    /// buttons: OK closes it, Upgrade buys and refreshes, and the amount selector refreshes. After
    /// 0.1 seconds it updates the popup once more.
    /// </summary>
    private IEnumerator OnShaftButtonClicked()
    {
        showMinePopup = true;
        int amountMultiplyer = gameController.GetAmountMultiplier();
        double mineUpgradeCost;
        int mineUpgradeAmount;

        // A fixed multiplier is priced directly; 0 falls back to totalCost's
        // buy-as-many-as-affordable values.
        if (amountMultiplyer != 0)
        {
            mineUpgradeCost = gameController.getCostForNext(myIndex, amountMultiplyer);
            mineUpgradeAmount = amountMultiplyer;
        }
        else
        {
            mineUpgradeCost = GetMineUpgradeCost();
            mineUpgradeAmount = GetMineUpgradeAmount();
        }

        //Gets the new coin amount after the bonus.
        if (amountMultiplyer != 1)
        {
            UpdateMineCoin();
        }

        UpdateUpgradeButton();
       
        // Tells GameController which mine the open popup belongs to.
        gameController.currentMine = myIndex;
        gameController.updateMainPopup = true;

        Facade.I.Popups.ShowMineInfoPopup(myIndex, fillerBarAmount, currentAmt,
            gameController.GetBonusCoinUpgrade(gameController.GetMineBaseAmount(myIndex), mineUpgradeAmount), mineUpgradeCost, buySuffixText, mineUpgradeAmount,
            ExtractionPerSec(myIndex), ExtractionPerSecUpgrade(myIndex),
            gameController.GetMinersCount(myIndex), MinersCountUpgrade(myIndex),
            Math.Round(gameController.GetMinersWalkSpeedForNext(myIndex, 1), 2), Math.Round(gameController.GetMinersWalkSpeedUpgrade(myIndex, mineUpgradeAmount), 2),
            Math.Round(gameController.GetMineCapacityForNext(myIndex, 1),2), Math.Round(gameController.GetMineCapacityUpgrade(myIndex, mineUpgradeAmount),2),
            MinerExtractionPerSec(myIndex), MinerExtractionPerSecUpgrade(myIndex), buyBtnInteractable, isMaxLevel,
            delegate (MineInfoPopup.Result result)
            {
                switch (result)
                {
                    case MineInfoPopup.Result.OkButton:
                        showMinePopup = false;
                        gameController.updateMainPopup = false;
                        break;

                    case MineInfoPopup.Result.UpgradeButton:
                        
                        buyBusiness();
                        UpdateUpgradeButton();
                        UpdateMineShaftPopup();

                        /*
                         * This code is to make sure that the next upgrade mine tutorial loads at the right time in the tutorial by checking if 
                         * previous step (gameController.gameState.arrowTutorial) is ShowMineInfoPopup == true.
                         * ShowMineInfoPopup is set in the ShowMineTutorial() method in this file (BusinessUI.cs)
                        */
                        if (Singleton<GameController>.Instance.gameState.arrowTutorial == TutorialController.Arrowtutorial.ShowMineInfoPopup && MineHasBeenUpgradedEvent != null)
                        {
                            MineHasBeenUpgradedEvent();
                        }

                        break;

                    case MineInfoPopup.Result.AmountMultiplier:
                        RefreshUI();
                        UpdateMineShaftPopup();
                        break;
                }
            }
            );
        yield return new WaitForSeconds(0.1f);
        UpdateMineShaftPopup();
    }

    /// <summary>
    /// Sends the same values as OnShaftButtonClicked to the popup already open; the two argument
    /// lists must stay in the same order.
    /// </summary>
    public void UpdateMineShaftPopup()
    {
        double mineUpgradeCost;
        int mineUpgradeAmount;
        int amountMultiplyer = gameController.GetAmountMultiplier();
        if (amountMultiplyer != 0)
        {
            mineUpgradeCost = gameController.getCostForNext(myIndex, amountMultiplyer);
            mineUpgradeAmount = amountMultiplyer;
        }
        else
        {
            mineUpgradeCost = GetMineUpgradeCost();
            mineUpgradeAmount = GetMineUpgradeAmount();
        }
        
        Facade.I.Popups.UpdateMineInfoPopup(myIndex, fillerBarAmount, currentAmt,
            gameController.GetBonusCoinUpgrade(gameController.GetMineBaseAmount(myIndex), mineUpgradeAmount), mineUpgradeCost, buySuffixText, mineUpgradeAmount,
            ExtractionPerSec(myIndex), ExtractionPerSecUpgrade(myIndex),
            gameController.GetMinersCount(myIndex), MinersCountUpgrade(myIndex),
            Math.Round(gameController.GetMinersWalkSpeedForNext(myIndex, 1),2), Math.Round(gameController.GetMinersWalkSpeedUpgrade(myIndex, mineUpgradeAmount),2),
            Math.Round(gameController.GetMineCapacityForNext(myIndex, 1),2), Math.Round(gameController.GetMineCapacityUpgrade(myIndex, mineUpgradeAmount),2),
            MinerExtractionPerSec(myIndex), MinerExtractionPerSecUpgrade(myIndex), buyBtnInteractable, isMaxLevel);
    }

    /// <summary>
    /// Stores the bonus coin for the current level and the planned upgrade amount in the config;
    /// buyBusiness grants this stored value on purchase.
    /// </summary>
    private void UpdateMineCoin()
    {
        _planetController.CurrentPlanet.businessConfig[myIndex].coin = gameController.GetBonusCoinUpgrade(gameController.GetMineBaseAmount(myIndex), GetMineUpgradeAmount());
    }

    /// <summary>
    /// Reads myIndex rather than the id argument.
    /// </summary>
    private int MinersCountUpgrade(int id)
    {
        return gameController.GetMinersCountUpgrade(gameController.GetMineBaseAmount(myIndex), GetMineUpgradeAmount());
    }

    private double ExtractionPerSec(int id)
    {
        return Math.Round(gameController.GetBoostedExtractionPerSec(id, 1), 2);
        
    }

    /// <summary>
    /// Uses the same level count as totalCost: numCanAfford in buy-as-many-as-affordable mode, with
    /// 1 when nothing is affordable, or the fixed multiplier otherwise.
    /// </summary>
    private double ExtractionPerSecUpgrade(int id)
    {
        int levelCount = 1;
        if (gameController.gameState.amountMultiplier == 0)
        {
            int affordableCount = _planetController.CurrentPlanet.businessConfig[id].numCanAfford;
            if (affordableCount != 0)
            {
                levelCount = affordableCount;
            }
        }
        else
        {
            levelCount = gameController.gameState.amountMultiplier;
        }
        return Math.Round(gameController.GetExtractionPerSecUpgrade(id, levelCount), 2);
    }

    private string DrillBotCapacity(int id)
    {
        return _planetController.CurrentPlanet.businessConfig[id].capacity.ToString();
    }

    private double MinerExtractionPerSec(int id)
    {
        return Math.Round(gameController.GetExtractionPerSecOfMiner(id, 1), 2);
    }

    /// <summary>
    /// Same level count rule as ExtractionPerSecUpgrade, applied to a single miner's output.
    /// </summary>
    private double MinerExtractionPerSecUpgrade(int id)
    {
        int levelCount = 1;
        if (gameController.gameState.amountMultiplier == 0)
        {
            int affordableCount = _planetController.CurrentPlanet.businessConfig[id].numCanAfford;
            if (affordableCount != 0)
            {
                levelCount = affordableCount;
            }
        }
        else
        {
            levelCount = gameController.gameState.amountMultiplier;
        }
        return Math.Round(gameController.GetExtractionPerSecOfMinerUpgrade(id, levelCount), 2);
    }
    #endregion

    /// <summary>
    /// Only an open mine opens its popup. During the Upgrade_Mine step a tap removes mine 0's
    /// highlight first, which also sets arrowTutorial and raises MineUpgradeEvent.
    /// </summary>
    private void OnShaftClick()
    {
        if (unlocked.activeInHierarchy)
        {
            if (gameController.gameState.tutorialStep == GameController.TutorialStep.Upgrade_Mine)
            {
                gameController.Businesses[0].ShowMineTutorial(false);
            }
            StartCoroutine(OnShaftButtonClicked());
        }
    }
    /// <summary>
    /// Starts the boost. Its length depends on the booster: 120 seconds for drilling, 90 for
    /// movement and 60 otherwise. The end time is saved in the config as boosterTime, and the bots
    /// get the boost waitTime apart.
    /// </summary>
    private void OnActivateBossClicked()
    {
        activateTimer.gameObject.SetActive(true);
        activateBossButton.gameObject.SetActive(false);
        SendActivateBossEvent();
        activateBossTime = GameController.UnixTimeNow() + 60; //60 sec
        if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.DrillingSpeedBoost)
        {
            activateBossTime = GameController.UnixTimeNow() + 120; //120 sec
        }
        else if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.MovementSpeedBoost)
        {
            activateBossTime = GameController.UnixTimeNow() + 90; //90 sec
        }
        _planetController.CurrentPlanet.businessConfig[myIndex].boosterTime = activateBossTime;
        bossGlow.SetActive(true);
        RefreshUI(); //RefreshUI to update the possible super mining profit when boss is activated.
        // activateBossTime was just set to a future Unix time, so activateBossTime > 0 is always true here.
        StartCoroutine(ActivateBoosterOnAllDrillBots(_planetController.CurrentPlanet.businessConfig[myIndex].booster, activateBossTime > 0, m_WaitTimeForDrillBot));
        
        ChangeActivateBossButtonLayer(false);
   
        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Activate_Boss && myIndex == 0)
        {
            gameController.NextTutorial();
            Font font = null;
            string cash = Facade.I.Localization.GetWord("cash", ref font);
            string needToEarn = Facade.I.Localization.GetWord("you-need-to-earn", ref font);
            string message = Facade.I.Localization.GetWord("we-are-just-getting-started-notification7", ref font);
            Facade.I.Popups.ShowAlertPopup(message + "\n",
            delegate (AlertPopup.Result result)
            {
                // Tops cash up to 1000 for the tutorial. Example: cash 400 adds 600, and cash 1500
                // adds nothing.
                double amountMissing = 1000 - gameController.gameState.totalCash;
                if (amountMissing > 0)
                {
                    gameController.UpdateCash(amountMissing, false);
                }

                StartCoroutine(KickOffNextMineTutorial());

            },
            "OK", null, 0, true);
        }
       
    }

    /// <summary>
    /// Method is wating before kicking off next mine tutorial.
    /// </summary>
    IEnumerator KickOffNextMineTutorial()
    {      
        yield return new WaitForSeconds(0.2f); //Wait a while so the player will see that the shaft will start producing cash after backed is activated

        gameController.gameState.tutorialStep = GameController.TutorialStep.Next_Mine;
        gameController.ActivateNextMineTutorial();
    }


    //The user wants to see the boss or get a new one.
    public void OnGetBossClicked()
    {
        ShowBossTutorial(false);
        gameController.platformUtils.SendEvent("Show Boss Popup", "mine", "" + myIndex);
        if (_planetController.CurrentPlanet.businessConfig[myIndex].booster == Business.ManagerType.None)
        {
            int managerOffset = 0;
            if (myIndex >= 12)
            {
                managerOffset = 12;
            }
            if (myIndex >= 24)
            {
                managerOffset = 24;
            }
            // Uses the same 12-entry offset as BuyBot to pick this mine's manager entry.
            Business.Manager mineManager = _planetController.CurrentPlanet.mineManagerConfig[myIndex - managerOffset];
            Facade.I.Popups.ShowHireManagerPopup(mineManager, myIndex, _planetController.CurrentPlanet.businessConfig[myIndex].shaftManagerCost,
                BusinessIsAutomaticOrBoosted(), ManagerIsAffordToBuy(), _planetController.CurrentPlanet.businessConfig[myIndex].booster, delegate (HireManagerPopup.Result result)
                {
                    switch (result)
                    {
                        case HireManagerPopup.Result.Buy1:
                            gameController.platformUtils.SendEvent("Boss 1", "mine", "" + myIndex);
                            // StartCoroutine runs BuyBot up to its first yield, which comes after
                            // automatic is set when cash is enough, so the check below already
                            // sees the new manager.
                            StartCoroutine(BuyBot(1, m_WaitTimeForDrillBot));
                            break;

                        case HireManagerPopup.Result.Buy2:
                            gameController.platformUtils.SendEvent("Boss 2", "mine", "" + myIndex);
                            StartCoroutine(BuyBot(2, m_WaitTimeForDrillBot));
                            break;

                        case HireManagerPopup.Result.Buy3:
                            gameController.platformUtils.SendEvent("Boss 3", "mine", "" + myIndex);
                            StartCoroutine(BuyBot(3, m_WaitTimeForDrillBot));
                            RefreshUI();
                            break;

                        case HireManagerPopup.Result.Cancel:
                            // During the tutorial a cancel on mine 0 shows the hire highlight
                            // again.
                            if (gameController.gameState.tutorialStep > GameController.TutorialStep.Upgrade_Mine && myIndex == 0)
                            {
                                ShowBossTutorial(true);
                            }
               
                            break;
                    }
                    if (_planetController.CurrentPlanet.businessConfig[myIndex].automatic)
                        shaftManagerIsSet = true;
                }
            );
        }
        else
        {
            gameController.ShowSwapBossPopup(myIndex);
        }
    }

    /// <summary>
    /// A completed ad cuts 30 minutes from the special-mine countdown; a failed or skipped ad
    /// changes nothing.
    /// </summary>
    private void OnWatchVideoButtonClicked()
    {
        gameController.platformUtils.PlayVideoAd(delegate (bool result)
        {
            if (result)
            {
                DecreaseUnlockTimeWith30Min();
            }
        }, "Mine Speedup");

    }

    /// <summary>
    /// Too few coins shows how many are missing. Example: a price of 50 with 30 coins shows "20".
    /// Otherwise, if affordable, the coins are spent and the countdown ends; the store popup is the
    /// last fallback.
    /// </summary>
    private void OnBuySpecialMineWithCoinButtonClicked()
    {
        if (gameController.gameState.totalCoin < GetCoinCountToBuySpecialMine())
        {
            Facade.I.Popups.ShowOKPopup(((GetCoinCountToBuySpecialMine() - gameController.gameState.totalCoin).ToString()));
        }
        else if (CheckAffordToUnlockMineWithCoins())
        {
            gameController.platformUtils.SendEvent("Buy Special Mine", "mine", "" + myIndex);
            gameController.UpdateCoin(-GetCoinCountToBuySpecialMine(), true);
            // Setting the time to 0 lets TimeLeftCounter hide the timer on its next tick.
            _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft = 0;
            gameController.platformUtils.SetUnlockNotif(0, true);
        }
        else
        {
            gameController.ShowShopStorePopup(false);
        }
    }

    /// <summary>
    /// Share of the full unlock time still left. Example: 5400 of 21600 seconds gives 25.
    /// </summary>
    private double GetSpecialmineUnlockTimeLeftPercentage()
    {
        return 100 * _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft
            / DiggerJConstants.Constants.specialMinesUnlockTime[myIndex];
    }

    /// <summary>
    /// Coin price scales with time left. Example: a full price of 200 at 25% gives 50.
    /// Convert.ToInt32 rounds to the nearest integer, with halves going to even.
    /// </summary>
    private int GetCoinCountToBuySpecialMine()
    {
        int coinCount = Convert.ToInt32(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockCoinCount 
                                        * GetSpecialmineUnlockTimeLeftPercentage() / 100);
        // Prices up to 10 become 10 without changing the button's visibility; above 20000 the
        // button is hidden and 0 is returned.
        if (coinCount <= 10)
        {
            return 10;
        }
        else if (coinCount > 20000)
        {
            SetBuySpecialMineWithCoinButtonVisible(false);
            return 0;
        }
        else
        {
            SetBuySpecialMineWithCoinButtonVisible(true);
            return coinCount;
        }
    }

    private bool CheckAffordToUnlockMineWithCoins()
    {
        if (GetCoinCountToBuySpecialMine() <= gameController.gameState.totalCoin)
        {
            return true;
        }
        return false;
    }

    private void SetBuySpecialMineWithCoinButtonVisible(bool visible)
    {
        buySpecialMineWithCoinButton.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Shows exactly one of the upgrade and max-level panels.
    /// </summary>
    private void SetMineMaxLevelPanelEnable(bool enable)
    {
        mineUpgradePanel.SetActive(!enable);
        mineMaxLevelPanel.SetActive(enable);
    }

    private void DecreaseUnlockTimeWith30Min()
    {
        // 1800 seconds is 30 minutes. The time left can go below 0, which cancels the
        // notification; TimeLeftCounter then hides the timer on its next tick.
        _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft -= 1800; //30 MIN
        if (_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft <= 0)
        {
            gameController.platformUtils.SetUnlockNotif(0, true);
        }
        else
        {
            gameController.platformUtils.SetUnlockNotif(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft, false);
        }
    }

    /// <summary>
    /// Ticks once a second by starting a new copy of itself: it refreshes the coin price and button
    /// sprite, takes one second off the saved time and formats it, with the long format at a day or
    /// more. It stops and hides the timer once the time is 0 or less.
    /// </summary>
    IEnumerator TimeLeftCounter()
    {
        if (_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft <= 0)
        {
            timerContainer.SetActive(false);
            yield break;
        }

        buySpecialMineWithCoinText.text = GetCoinCountToBuySpecialMine().ToString();

        if (CheckAffordToUnlockMineWithCoins())
        {
            // The sprite state's pressed sprite marks an affordable coin price and its disabled
            // sprite an unaffordable one.
            buySpecialMineWithCoinButton.image.sprite = buySpecialMineWithCoinButton.spriteState.pressedSprite;
        }
        else
        {
            buySpecialMineWithCoinButton.image.sprite = buySpecialMineWithCoinButton.spriteState.disabledSprite;
        }
        _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft--;

        if (_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft >= DiggerJConstants.Constants.dayInSeconds)
        {
            timeLeftToUnlockText.text = NumberUtils.TimeFormat(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft, true);
        }
        else
        {
            timeLeftToUnlockText.text = NumberUtils.TimeFormat(_planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlockTimeLeft);
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(TimeLeftCounter());
    }

    /// <summary>
    /// Finds the planet controller if none was assigned, gets the other controllers by their scene
    /// paths, and wires every shaft button to OnShaftClick, plus the ad, hire, activate and
    /// coin-buy buttons.
    /// </summary>
    private void Awake()
    {
        if (_planetController == null)
            _planetController = FindObjectOfType<PlanetController>();

        Init();
        fillerBarMultiplyer = 10;

        shaftButtons.ForEach((button) =>
        {
            button.onClick.AddListener(OnShaftClick);
        });


        watchAdButton.onClick.AddListener(OnWatchVideoButtonClicked);
        getBossButton.onClick.AddListener(OnGetBossClicked);
        activateBossButton.onClick.AddListener(OnActivateBossClicked); 
        buySpecialMineWithCoinButton.onClick.AddListener(OnBuySpecialMineWithCoinButtonClicked);
    }

    /// <summary>
    /// Buys straight from the lock panel without the popup; with a multiplier other than 1, the
    /// coin reward is worked out first.
    /// </summary>
    private void OnBuyButtonClicked()
    {
        //Gets the coin amount without bonus.
        if (gameController.GetAmountMultiplier() != 1)
        {
            UpdateMineCoin();
        }

        buyBusiness();
    }

    /// <summary>
    /// Runs after Awake and, in the usual flow, after Initialize, since it reads
    /// businessConfig[myIndex]. It shows any saved profit, registers the odee handler and wires the
    /// remaining buttons.
    /// </summary>
    void Start()
    {
        CheckProfits();
        CollectCash();

        buyBtn.onClick.AddListener(() =>
        {
            OnShaftClick();
        });

        buyBtn2.onClick.AddListener(() =>
        {
             OnBuyButtonClicked();
        });

        // Starting a special mine records the start time and marks it unlocked; Reset's countdown
        // branch then measures elapsed time from here.
        specialMineButton.onClick.AddListener(() =>
        {
            specialMine.SetActive(false);
            locked.SetActive(false);
            timerContainer.SetActive(true);
            _planetController.CurrentPlanet.businessConfig[myIndex].unlockStartTime = GameController.UnixTimeNow();
            _planetController.CurrentPlanet.businessConfig[myIndex].specialMineUnlocked = true;
        });

        originalY = GetComponent<RectTransform>().anchoredPosition.y;

        shaftManagerCost = _planetController.CurrentPlanet.businessConfig[myIndex].shaftManagerCost;

        minersCount = gameController.GetMinersCount(myIndex);
        // Mine 1 stays hidden until the tutorial is past buying the first shaft.
        if (gameController.gameState.tutorialStep <= GameController.TutorialStep.Buy_First_Shaft && myIndex == 1)
        {
            gameObject.SetActive(false);
        }

        // Hides mine 0's hire button while no manager is set and the player cannot afford one.
        if (myIndex == 0 && !shaftManagerIsSet && (gameController.gameState.totalCash < shaftManagerCost))
        {
            getBossButton.gameObject.SetActive(false);
            bossShadow.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps bots matched to the lock state, applies Reset once the game has loaded, and shows the
    /// boost countdown until it runs out.
    /// </summary>
    void Update()
    {
        CheckBusinessLocked();
        if (gameController == null)
        {
            gameController = Singleton<GameController>.Instance;
        }
        if (!gameController.loaded)
        {
            return;
        }
        if (!wasReset)
        {
            Reset();
        }

        if (activateBossTime > 0)
        {
            double remainingTime = activateBossTime - GameController.UnixTimeNow();
            activateTimer.text = NumberUtils.TimeFormat(remainingTime, false, true);
            // resetBossTimer sets activateBossTime to 0, so this branch stops on the next frame.
            if (remainingTime <= 0)
            {
                resetBossTimer();
            }
        }       
    }

    /// <summary>
    /// Acts only for mine 0 and only up to the Next_Mine tutorial step: true starts SetLayer, false
    /// removes the tutorial raycaster and its Canvas.
    /// </summary>
    private void ChangeActivateBossButtonLayer(bool setlayer)
    {
        if (myIndex == 0 && gameController.gameState.tutorialStep <= GameController.TutorialStep.Next_Mine)
        {     
            if (setlayer)
            {
                StartCoroutine(SetLayer());   
            }
            else
            {
                // The Canvas is fetched before the raycaster goes, which must go at once, since
                // Unity will not destroy a Canvas that a GraphicRaycaster requires.
                if (graphicRaycaster != null)
                {
                    Canvas canvas = graphicRaycaster.GetComponent<Canvas>();
                    DestroyImmediate(graphicRaycaster);  
                    Destroy(canvas);        
                }   
            }
        }
    }

    /// <summary>
    /// Clears the boost in both the field and the config, shows the activate button in place of the
    /// timer and glow, and turns the boost off on every bot with no wait between them.
    /// </summary>
    private void resetBossTimer()
    {
        activateBossTime = 0;
        _planetController.CurrentPlanet.businessConfig[myIndex].boosterTime = 0;
        bossButtonImage.SetActive(false);
        activateTimer.gameObject.SetActive(false);
        bossGlow.SetActive(false);
        activateBossButton.gameObject.SetActive(true); //"Activate Button"

        StartCoroutine(ActivateBoosterOnAllDrillBots(_planetController.CurrentPlanet.businessConfig[myIndex].booster, false, 0)); 

        RefreshUI();
    }

    /// <summary>
    /// Raised only during the Activate_Boss tutorial step, and only when someone subscribes.
    /// </summary>
    private void SendActivateBossEvent()
    {
        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Activate_Boss && ActivateBossEvent != null)
            ActivateBossEvent();
    }
}
