/*
 * Drives the main game HUD. Once the game controller reports it has loaded, each frame refreshes
 * the cash, coin, idle-rate and boost texts from the controller's game state. The toolbox menu and
 * every popup reached from it open through the shared popup facade, and each popup's result is
 * handled in a callback. Init must run before Update or any popup, because it finds the planet
 * controller and falls back to a GameController on the same object. Coroutines run the stats
 * refresh, the tutorial steps, the special-deal countdown and the glint sweeps, and planet events
 * start glints while the component is enabled.
 */
using System;
using System.Collections;
using UnityEngine;
using DiggerJConstants;
using DG.Tweening;
using UnityEngine.UI;
using PlayFab.Internal;
using UnityEngine.Events;

/// <summary>
/// Fields marked SerializeField are assigned in the Unity Inspector. The game controller comes from
/// the Inspector or, failing that, from Init.
/// </summary>
public class HighGUI : MonoBehaviour
{
    string EVENT_NAME = "SUMMER OF LOVE";

    public GameController gameController;
    public MenuItemController menuItemController;

    AudioSource[] audioSource;
    public Text totalText;
    public Text totalTextSuffix;
    [SerializeField]
    Text totalExtractionPerSecText;
    [SerializeField]
    Text totalCashMultiplier;
    [SerializeField]
    Text idleCashMultiplier;

    public Text diamondText;
    [SerializeField]
    public GameObject boostPanel;
    public GameObject mask;
    GameObject popupOpen;

    public GameObject topUI;

    [SerializeField]
    GameObject menuButton;
    [SerializeField]
    GameObject menuButtonOpen;

    [SerializeField]
    Button moreGamesButton;

    [SerializeField]
    Button specialDealButton;

    [SerializeField]
    Image moreGamesBadge;

    [SerializeField]
    Text specialDealTimerText;

    [SerializeField]
    Button totalCashButton;

    [SerializeField]
    Button idleCashButton;

    [SerializeField]
    Button shopButton;
    [SerializeField]
    Button galaxyButton;

    [SerializeField]
    GameObject underground;
    [SerializeField]
    GameObject ground;
    [SerializeField]
    GameObject sky;

    PlanetController planetController;

    [SerializeField]
    GameObject toonSmoke;

    [SerializeField]
    Image specialDealGlintImage;
    [SerializeField]
    Image galaxyGlintImage;
    [SerializeField]
    Image menuGlintImage;

    /// <summary>
    /// Planet id from the latest affordable-planet event that started the galaxy glint. It is
    /// handed to the galaxy map popup and stays 0 until that event first fires.
    /// </summary>
    int planetAffordToUnlockId;

    Vector3 tutorialPos = new Vector3(0f, 0f, 0f);

    public bool showedPrivacy;
    public bool showingModalShop;
    /// <summary>
    /// While this is non-null, ShowConfirmSmall returns at once without changing anything.
    /// </summary>
    public GameObject showingModalConfirm;
    bool notificationClosedEarly;

    bool tutorialUp;

    /// <summary>
    /// Flag shared by the stats popup callback and the UpdateStatsPopup loop. It is false while the
    /// popup is open and set true by its OK result, which ends the loop.
    /// </summary>
    bool closeStatsPopup = true;

    GameController.TutorialStep openStepAfterClose = GameController.TutorialStep.Done;

    /// <summary>
    /// Cached from PlanetBoostMultiplier on each UpdateMultiplierTexts call. A value of 1 or less
    /// produces no "x" label.
    /// </summary>
    int boosterMultiplier = 1;

    IEnumerator tuteAnimation;

    public delegate void ConfirmDelegate();

    /// <summary>
    /// Guards DealTimer so that only one countdown body runs at a time, since both Init and
    /// ShowAllButtons can start it.
    /// </summary>
    bool dealHaveStarted = false;

    /// <summary>
    /// Cash value shown on screen. It is tweened up toward totalCash so that gains count up, while
    /// drops snap at once.
    /// </summary>
    double tempCash;

    /// <summary>
    /// The shown idle rate is the smaller of boosted idle extraction and launch-pad transport. For
    /// example, extraction 500/s with transport 300/s shows 300/s. The chosen value is also written
    /// back to the game controller for the current planet.
    /// </summary>
    public void UpdateTotalExtractionPerSec()
    {
        double totalExtractionPerSec = 0;

        if (gameController.GetBoostedTotalIdleExtractionPerSec() > gameController.GetLaunchIdlePadTotalTransport())
        {
            totalExtractionPerSec = gameController.GetLaunchIdlePadTotalTransport();
        }
        else
        {
            totalExtractionPerSec = gameController.GetBoostedTotalIdleExtractionPerSec();
        }

        // The two GetNumberString calls differ only in their flags. The first gives the number
        // part and the second the unit suffix, the same split UpdateText uses for the cash label.
        Utilities.SetLocalizedTextWithString(totalExtractionPerSecText, "sec-idle", NumberUtils.GetNumberString(totalExtractionPerSec, false, true, 1000) + " " + NumberUtils.GetNumberString(totalExtractionPerSec, true, false, 1000) + " / ", true);

        gameController.UpdateCurrentPlanetTotalExtracionPerSecond(totalExtractionPerSec);
    }

    /// <summary>
    /// Each of the three scene objects must carry a SpriteRenderer, or GetComponent returns null
    /// here.
    /// </summary>
    public void ChangeUndergroundSprite(Sprite undergroundSprite, Sprite groundSprite, Sprite skySprite)
    {
        underground.GetComponent<SpriteRenderer>().sprite = undergroundSprite;
        ground.GetComponent<SpriteRenderer>().sprite = groundSprite;
        sky.GetComponent<SpriteRenderer>().sprite = skySprite;
    }

    public void DisableMenuButtonOpen()
    {
        menuButtonOpen.SetActive(false);
    }

    /// <summary>
    /// Marks the open-menu button active, then opens the toolbox popup with the current music and
    /// sfx flags and whether any planet can be blown up. Navigation results close the menu. The
    /// audio and sfx toggles leave it open, so several switches can be made in one visit.
    /// </summary>
    void ShowToolboxMenu()
    {
        menuButtonOpen.SetActive(true);

        // The returned array is dropped. The call is made so that the planet controller is
        // consulted with current cash before CheckAffordToBlowUp reads its AffordToBlowUps count.
        planetController.GetPlanetAffordToBlowUp(gameController.gameState.totalCash);

        Facade.I.Popups.ShowToolboxMenuPopup(gameController.gameState.audioOn, gameController.gameState.sfxOn, CheckAffordToBlowUp(), delegate (ToolBoxMenuPopup.Result result)
        {
            bool closeMenu = false;

            switch (result)
            {
                case ToolBoxMenuPopup.Result.YourStates:
                    closeMenu = true;
                    OpenStats();
                    break;

                case ToolBoxMenuPopup.Result.BlowUp:
                    gameController.platformUtils.SendEvent("Blow Up Opened");
                    closeMenu = true;
                    ShowBlowUpPopup();
                    break;

                case ToolBoxMenuPopup.Result.Help:
                    closeMenu = true;
                    ShowHelp();
                    break;


                case ToolBoxMenuPopup.Result.GalaxyMap:
                    closeMenu = true;
                    ShowGalaxyMapPopup();
                    break;

                case ToolBoxMenuPopup.Result.TestPopup:
                    closeMenu = true;
                    ShowTestPopup();
                    break;

                case ToolBoxMenuPopup.Result.BuyCoins:
                    gameController.platformUtils.SendEvent("Buy Coins Opened");
                    closeMenu = true;
                    ShowShopPopup();
                    break;

                case ToolBoxMenuPopup.Result.Store:
                    gameController.platformUtils.SendEvent("Boost Opened");
                    closeMenu = true;
                    ShowShopPopup(true);
                    break;

                case ToolBoxMenuPopup.Result.Close:
                    closeMenu = true;
                    break;

                // The toggle cases only store flags in game state and keep closeMenu false.
                case ToolBoxMenuPopup.Result.AudioToggledOn:
                    ToggleAudio(true);
                    break;

                case ToolBoxMenuPopup.Result.AudioToggledOff:
                    ToggleAudio(false);
                    break;

                case ToolBoxMenuPopup.Result.sfxToggledOn:
                    ToggleSFX(true);
                    break;

                case ToolBoxMenuPopup.Result.sfxToggledOff:
                    ToggleSFX(false);
                    break;

                case ToolBoxMenuPopup.Result.MoreGames:
                    closeMenu = true;
                    OpenMoreGames(true);
                    break;

                case ToolBoxMenuPopup.Result.RateUs:
                    closeMenu = true;
                    gameController.platformUtils.AskForReviewNow();
                    break;

                case ToolBoxMenuPopup.Result.Lang:
                    closeMenu = true;
                    ShowLang();
                    break;
                    
                case ToolBoxMenuPopup.Result.Terms:
                    closeMenu = true;
                    OpenTerms();
                    break;

                case ToolBoxMenuPopup.Result.Privacy:
                    closeMenu = true;
                    OpenPrivacy();
                    break;

                // Unlisted results leave closeMenu false, so the menu stays open.
                default:
                    break;
            }

            // Deactivating menuButtonOpen is the only closing step taken here.
            if (closeMenu)
            {
                menuButtonOpen.SetActive(false);
            }
        });
    }

    /// <summary>
    /// A null player id is replaced with a fixed placeholder, so the help popup always receives a
    /// string to display.
    /// </summary>
    void ShowHelp()
    {
        string playFabId = gameController.platformUtils.PlayFabId;
        if (playFabId == null)
        {
            playFabId = "Not Connected";
        }

        // Rate asks the platform for a review, Support opens a support web page, and Coupon
        // forwards the typed text to the platform utilities to redeem.
        Facade.I.Popups.ShowHelpPopup(GameController.VERSION, playFabId, delegate (HelpPopup.Result result, string couponTxt)
        {
            switch (result)
            {
                case HelpPopup.Result.Rate:
                    gameController.platformUtils.AskForReviewNow();
                    break;
                case HelpPopup.Result.Support:
                    Application.OpenURL("http://support.studio.example/");
                    break;
                case HelpPopup.Result.Coupon:
                    Debug.Log("couponTxt" + couponTxt);
                    gameController.platformUtils.UseCoupon(couponTxt);
                    break;

                default:
                    break;
            }
        });
    }

    /// <summary>
    /// Each language case sets the live localization language and the saved gameState.language
    /// together, then refreshes the business UI without its default argument.
    /// </summary>
    void ShowLang()
    {
        Facade.I.Popups.ShowLangPopup(delegate (LangPopup.Result result, string couponTxt)
        {
            switch (result)
            {
                case LangPopup.Result.English:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.EN);
                    gameController.gameState.language = LocalizationService.Language.EN;
                    gameController.refreshBusinessUI(false);
                    break;
                case LangPopup.Result.French:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.FR);
                    gameController.gameState.language = LocalizationService.Language.FR;
                    gameController.refreshBusinessUI(false);
                    break;
                case LangPopup.Result.Italian:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.IT);
                    gameController.gameState.language = LocalizationService.Language.IT;
                    gameController.refreshBusinessUI(false);
                    break;
                case LangPopup.Result.German:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.DE);
                    gameController.gameState.language = LocalizationService.Language.DE;
                    gameController.refreshBusinessUI(false);
                    break;
                case LangPopup.Result.Spanish:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.ES);
                    gameController.gameState.language = LocalizationService.Language.ES;
                    gameController.refreshBusinessUI(false);
                    break;
                case LangPopup.Result.Russian:
                    Facade.I.Localization.SetLanguage(LocalizationService.Language.RU);
                    gameController.gameState.language = LocalizationService.Language.RU;
                    gameController.refreshBusinessUI(false);
                    break;

                default:
                    break;
            }

            // This runs after every result, the default case included, so the launch pad text is
            // redrawn even when no language changed.
            gameController.UpdateLaunchPadUI();

        });
    }

    /// <summary>
    /// The stats popup is opened through a coroutine so that its once-per-second refresh loop can
    /// follow. Start wires both cash buttons to this method.
    /// </summary>
    public void OpenStats()
    {
        StartCoroutine(ShowStatsPopup());
    }

    public void OpenLaunchPadPopup()
    {
        gameController.ShowLaunchPadPopup();
    }

    /// <summary>
    /// Plays a rewarded video. A failed or skipped result does nothing. On success the reward
    /// alternates through boostTimeNext: when it is false the player gets boostCashAmount and the
    /// flag flips to true; when it is true BuyBooster(8) runs and the flag flips back. Successive
    /// views therefore alternate cash and booster.
    /// </summary>
    public void BoostMine()
    {
        gameController.platformUtils.PlayVideoAd((bool result) =>
        {
            if (result)
            {
                Debug.Log("Worked!");

                // localizedFont starts null and is passed by ref to both word lookups.
                Font localizedFont = null;
                string titleText = Facade.I.Localization.GetWord("double-earnings-past", ref localizedFont);
                string msgText = Facade.I.Localization.GetWord("easy-money-for-geniusis-like-us", ref localizedFont);
                string alertText;

                if (!gameController.boostTimeNext)
                {
                    gameController.UpdateCash(gameController.boostCashAmount);
                    gameController.boostTimeNext = true;
                    // The cash alert shows the message, a blank line, then the number and suffix
                    // of the granted amount.
                    alertText = msgText + "\n\n" + NumberUtils.GetNumberString(gameController.boostCashAmount, false, true, 1000000) + " " + NumberUtils.GetNumberString(gameController.boostCashAmount, true, false, 1000000);
                }
                else
                {
                    gameController.BuyBooster(8);
                    gameController.boostTimeNext = false;
                    alertText = titleText + "\n\n" + msgText;
                }

                AudioManager.instance.PlaySound("whistle");

                // The alert's callback is empty, so dismissing it has no further effect.
                Facade.I.Popups.ShowAlertPopup(alertText, delegate (AlertPopup.Result result2)
                {

                }, "way-to-go", null, 2, true);
            }
        }
        , "Boosted");
    }

    /// <summary>
    /// The smoke appears 5 s after a blow-up, plays an explosion sound, and HideBlowUpSmoke turns
    /// it off a further 5 s later.
    /// </summary>
    IEnumerator ShowBlowUpSmoke()
    {
        yield return new WaitForSeconds(5);

        toonSmoke.SetActive(true);

        AudioManager.instance.PlaySound("Exp_Droid_01");
        StartCoroutine(HideBlowUpSmoke());
    }

    IEnumerator HideBlowUpSmoke()
    {
        yield return new WaitForSeconds(5);

        toonSmoke.SetActive(false);
    }

    /// <summary>
    /// The flag is cleared before the popup opens so that the later refresh loop will run. Only the
    /// OkButton result sets it back, and other results leave the loop going.
    /// </summary>
    IEnumerator ShowStatsPopup()
    {
        closeStatsPopup = false;

        Facade.I.Popups.ShowStatsPopup(gameController.GetUnlockedMinesExtractions(), gameController.GetTotalExtractionPerSec(), gameController.GetLaunchPadTotalTransport(), planetController.GetCurrentPlanetName(gameController.CurrentPlanetId), planetController.GetCurrentPlanetBlowUpLevel(gameController.CurrentPlanetId), delegate (StatsPopup.Result result)
        {
            switch (result)
            {
                case StatsPopup.Result.OkButton:
                    closeStatsPopup = true;
                    break;
            }
        });

        // A 1 s delay before the first refresh gives the popup the values it was opened with for
        // its first second.
        yield return new WaitForSeconds(1f);

        StartCoroutine(UpdateStatsPopup());
    }

    /// <summary>
    /// The flag is tested before each 1 s wait. If OK arrives during a wait, one more update still
    /// runs before the loop ends.
    /// </summary>
    IEnumerator UpdateStatsPopup()
    {
        while (!closeStatsPopup)
        {
            yield return new WaitForSeconds(1);
            Facade.I.Popups.UpdateStatsPopup(gameController.GetUnlockedMinesExtractions());
        }
    }

    /// <summary>
    /// Builds parallel per-planet arrays from the planet controller and hands them to the blow-up
    /// popup. The callback returns a planet index, or a negative value for the galaxy map.
    /// </summary>
    void ShowBlowUpPopup()
    {
        PlanetInfo.PlanetState[] planetStates = planetController.GetPlanetStates();
        Sprite[] planetSprites = planetController.GetPlanetSprites();
        string[] planetNames = planetController.GetPlanetNames();
        double[] planetTotalExtractions = planetController.GetPlanetsTotalExtractions();
        double[] planetBlowUpCosts = planetController.GetPlanetBlowUpCosts();
        int[] planetIndexMultiplierBefore = planetController.GetPlanetIndexMultiplierBefore();
        int[] planetIndexMultiplierAfter = planetController.GetPlanetIndexMultiplierAfter();
        bool[] blownUpMax = planetController.GetIfPlanetBlowedUpMax();

        bool[] affordToBlowUps = planetController.GetPlanetAffordToBlowUp(gameController.gameState.totalCash);

        Facade.I.Popups.ShowBlowUpPopup(planetStates, planetSprites, planetNames, planetTotalExtractions, 
            planetBlowUpCosts, planetIndexMultiplierBefore, planetIndexMultiplierAfter, affordToBlowUps, blownUpMax, 
            delegate (int result)
        {
            // On a non-negative index the planet is blown up, the menu glint is switched off, the
            // delayed smoke is started and affordability is checked again with the new cash.
            if (result >= 0)
            {
                gameController.platformUtils.SendEvent("Blow Up Success", "planet", string.Empty + result);
                planetController.BlowUpPlanet(result);
                EnableGlint(menuGlintImage, false);
                StartCoroutine(ShowBlowUpSmoke());
                planetController.GetPlanetAffordToBlowUp(gameController.gameState.totalCash);
            }
            else
            {
                // A negative result opens the galaxy map popup instead.
                ShowGalaxyMapPopup();
            }
        });
    }

    /// <summary>
    /// Before opening, this stamps the current planet's stopTime with the current time, zeroes its
    /// readyToCollect and calls earnedWhileAway(0, false), so the current planet's idle clock
    /// restarts from this moment.
    /// </summary>
    public void ShowGalaxyMapPopup()
    {
        planetController.CurrentPlanet.stopTime = GameController.UnixTimeNow();
        planetController.CurrentPlanet.readyToCollect = 0;
        gameController.earnedWhileAway(0, false);

        PlanetInfo.PlanetState[] planetStates = planetController.GetPlanetStates();
        double[] planetTotalExtractions = planetController.GetPlanetsTotalExtractions();
        double[] planetStoptimes = planetController.GetPlanetStopTimes();
        double[] planetCosts = planetController.GetPlanetUnlockCosts();
        double[] planetEarnedSoFar = planetController.GetPlanetEarnedSoFar();
        double[] planetNeedToEarn = planetController.GetPlanetNeedToEarn();
        double[] planetReadyToCollectCashs = planetController.GetPlanetsReadyToCollectCash();
        string[] planetNames = planetController.GetPlanetNames();

        Facade.I.Popups.ShowGalaxyMapPopup(gameController.gameState.currentPlanetId, planetStates, planetTotalExtractions, 
            planetStoptimes, planetCosts, planetEarnedSoFar, planetNeedToEarn, planetReadyToCollectCashs, planetNames, 
            planetAffordToUnlockId, delegate (int result)
        {
            if (result >= 0)
            {
                // planetStates is the snapshot taken when the popup opened. A planet that was not
                // Unlocked then is unlocked now, its glint is stopped and its cost is charged
                // before launch.
                if (planetStates[result] != PlanetInfo.PlanetState.Unlocked)
                {
                    gameController.platformUtils.SendEvent("Unlock Success", "planet", string.Empty + result);
                    planetController.SetPlanetUnlocked(result);
                    EnableGlint(galaxyGlintImage, false);
                    // DOKill stops any tweens running on the galaxy button's transform.
                    galaxyButton.transform.DOKill();
                    // Cost is taken off as negative cash.
                    gameController.UpdateCash(-planetCosts[result]);
                }

                // Both locked and already-unlocked selections end by launching the chosen planet.
                planetController.LaunchPlanetFromGalaxyPopup(result);
            }
            else
            {
                // A negative result collects twice the total waiting across planets for the
                // current planet id, then resets stop times. For example, 1,500 waiting adds 3,000
                // cash.
                gameController.UpdateCash(2.0f * planetController.GetTotalCashToCollectFromAllPlanets(gameController.gameState.currentPlanetId));
                planetController.ResetPlanetStopTimes();
            }
        });
    }

    /// <summary>
    /// Debug popup actions. ResetGame resets the menu items before the full game reset. IdleHour
    /// grants one hour of idle income straight into game state, bypassing UpdateCash.
    /// </summary>
    void ShowTestPopup()
    {
        double totalIdle = gameController.GetBoostedTotalIdleExtractionPerSec();
        double totalTransport = gameController.GetLaunchIdlePadTotalTransport();

        Facade.I.Popups.ShowTestPopup(totalIdle, totalTransport, delegate (TestPopup.Result result)
        {
            switch (result)
            {
                case TestPopup.Result.AddCash:
                    gameController.UpdateCashFromToolBoxMenu();
                    break;

                case TestPopup.Result.AddCoin:
                    gameController.UpdateCoinFromToolBoxMenu();
                    break;

                case TestPopup.Result.ResetGame:
                    menuItemController.ResetGame();
                    gameController.FullResetGame();
                    break;

                case TestPopup.Result.IdleHour:
                    double cashToAdd = 0;
                    // With extraction above transport, the grant is transport / 10 × 3600.
                    // Extraction 200/s and transport 100/s gives 36,000. Otherwise it is
                    // extraction × 3600, so extraction 50/s and transport 100/s gives 180,000.
                    if (gameController.GetBoostedTotalIdleExtractionPerSec() > gameController.GetLaunchIdlePadTotalTransport())
                    {
                        cashToAdd = gameController.GetLaunchIdlePadTotalTransport() / 10 * 3600;
                    }
                    else
                    {
                        cashToAdd = gameController.GetBoostedTotalIdleExtractionPerSec() * 3600;
                    }

                    gameController.gameState.totalCash += cashToAdd;
                    // The same amount is added to the current planet's earned-so-far so that
                    // planet progress tracks the cash grant.
                    planetController.CurrentPlanet.planetEarnedSoFar += cashToAdd;

                    gameController.refreshBusinessUI();
                    break;

                default:
                    break;
            }
        });
    }

    /// <summary>
    /// boosts = true opens the shop on its boost section, which the toolbox Store result uses. The
    /// plain shop button uses the default.
    /// </summary>
    void ShowShopPopup(bool boosts = false)
    {
        gameController.ShowShopStorePopup(boosts);
    }

    /// <summary>
    /// Only the saved game-state flag is written here.
    /// </summary>
    void ToggleAudio(bool isOn)
    {
        gameController.gameState.audioOn = isOn;
    }

    /// <summary>
    /// Only the saved game-state flag is written here.
    /// </summary>
    void ToggleSFX(bool isOn)
    {
        gameController.gameState.sfxOn = isOn;
    }

    void Awake()
    {

    }

    /// <summary>
    /// Button listeners are added in Start, so they exist only after the component's first frame.
    /// The shop button opens the shop without the boosts flag.
    /// </summary>
    void Start()
    {
        shopButton.onClick.AddListener(() =>
        {
            ShowShopPopup();
        });

        totalCashButton.onClick.AddListener(OpenStats);
        idleCashButton.onClick.AddListener(OpenStats);
    }

    /// <summary>
    /// planetController is found by scene search on each call. The GetComponent fallback runs only
    /// when no GameController was assigned in the Inspector.
    /// </summary>
    public void Init()
    {
        planetController = FindObjectOfType<PlanetController>();

        if (gameController == null)
        {
            gameController = GetComponent<GameController>();
        }

        // The first idle-rate text is written here, which needs gameController already resolved.
        UpdateTotalExtractionPerSec();

        // The deal countdown starts only when some time has passed since first launch and the
        // tutorial has reached Activate_Boss or later.
        if (GameController.UnixTimeNow() - Singleton<GameController>.Instance.gameState.gameFirstLaunchTime > 0 && gameController.gameState.tutorialStep >= GameController.TutorialStep.Activate_Boss)
        {
            StartCoroutine(DealTimer());
        }

        audioSource = FindObjectsOfType<AudioSource>();
    }

    /// <summary>
    /// Terms and Privacy open their web pages and leave the choice pending. Only Agree records
    /// consent.
    /// </summary>
    public void ShowPrivacyPopup()
    {
        Facade.I.Popups.ShowConfirmPrivacyPopup(delegate (ConfirmPrivacyPopup.Result result)
        {
            switch (result)
            {
                case ConfirmPrivacyPopup.Result.Terms:
                    OpenTerms();
                    break;

                case ConfirmPrivacyPopup.Result.Privacy:
                    OpenPrivacy();
                    break;

                case ConfirmPrivacyPopup.Result.Agree:
                    AgreedPrivacy();
                    break;

                default:
                    break;
            }
        });
    }

    /// <summary>
    /// Returns at once while a confirm is already recorded. Otherwise it records popupOpen as the
    /// current confirm.
    /// </summary>
    public void ShowConfirmSmall(string title, string msg, ConfirmDelegate confirmYes, bool yesno)
    {
        if (showingModalConfirm != null)
        {
            return;
        }

        showingModalConfirm = popupOpen;
    }

    /// <summary>
    /// Marks the privacy notice as shown, then asks the platform utilities to save that state.
    /// </summary>
    public void AgreedPrivacy()
    {
        showedPrivacy = true;
        gameController.platformUtils.SavePPI();
    }

    /// <summary>
    /// Passing false hides the more-games button, the deal button and the helicopter regardless of
    /// the deal's state.
    /// </summary>
    public void ShowAllButtons(bool show)
    {
        moreGamesButton.gameObject.SetActive(show);

        // The deal timer starts only when buttons are shown, deal time remains, the deal is not
        // bought and the arrow tutorial is done; otherwise the deal button is hidden.
        if (show && gameController.gameState.welcomeTime > 0 && !gameController.gameState.isWelcomPackBought && gameController.gameState.arrowTutorial == TutorialController.Arrowtutorial.Done)
        {
            // A timer that Init started and the else branch hid runs on unseen.
            specialDealButton.gameObject.SetActive(true);
            StartCoroutine(DealTimer());
        }
        else
        {
            specialDealButton.gameObject.SetActive(false);
        }

        //helicopter!!!
        gameController.helicopterController.ShowMe(show);
    }

    public void ShowMoregamesBadge(bool show)
    {
        moreGamesBadge.gameObject.SetActive(show);
    }

    public void ShowGalaxyButton(bool show)
    {
        galaxyButton.gameObject.SetActive(show);
    }

    /// <summary>
    /// Returns true only when the tutorial step is Done.
    /// </summary>
    public bool CheckTutorial()
    {
        return gameController.gameState.tutorialStep == GameController.TutorialStep.Done;
    }

    /// <summary>
    /// Hides every tutorial hint at once. Indexing Businesses[0] needs at least one business to
    /// exist.
    /// </summary>
    public void ClearTutorials()
    {
        gameController.Businesses[0].ShowDrillerTutorial(false, 0);
        gameController.ShowWaitForRocketTutorial(false);
        gameController.Businesses[0].ShowBossTutorial(false);
        gameController.ShowLaunchPadUpgradeTutorial(false);
        gameController.ShowLaunchPadAlert(false);
    }

    /// <summary>
    /// Fire-and-forget popups: their empty callbacks ignore the result.
    /// </summary>
    public void ShowAlertPopup(string alert)
    {
        Facade.I.Popups.ShowAlertPopup(alert, delegate (AlertPopup.Result result)
        {
        });
    }

    public void ShowOKPopup(string alert)
    {
        Facade.I.Popups.ShowOKPopup(alert, delegate (AlertPopup.Result result)
        {
        });
    }

    /// <summary>
    /// Buttons are hidden for steps before Activate_Boss and shown from there on. Then each step
    /// sends its analytics event and shows its hint. Welcome advances only when its alert is
    /// dismissed.
    /// </summary>
    public void OpenTutorial()
    {
        Debug.Log("Open Tutorial " + gameController.gameState.tutorialStep);
        if (gameController.gameState.tutorialStep < GameController.TutorialStep.Activate_Boss)
        {
            //disable buttons
            ShowAllButtons(false);
        }
        else
        {
            //enable buttons
            ShowAllButtons(true);
        }

        switch (gameController.gameState.tutorialStep)
        {
            case GameController.TutorialStep.Welcome:
                gameController.platformUtils.SendEvent("tutorial_start");
                gameController.platformUtils.SendEvent("Tutorial 1 Welcome");

                Facade.I.Popups.ShowAlertPopup("let-get-digging-galaxy-great", delegate (AlertPopup.Result result)
                {
                    gameController.NextTutorial();
                }, "OK");

                break;

            case GameController.TutorialStep.Digger_Bot:
                gameController.platformUtils.SendEvent("Tutorial 2 Driller");
                // The second argument selects which driller hint: 0 for the first step, 1 for
                // Digger_Bot2.
                gameController.Businesses[0].ShowDrillerTutorial(true, 0);
                break;

            case GameController.TutorialStep.Digger_Bot2:
                gameController.platformUtils.SendEvent("Tutorial 3 Driller");
                gameController.Businesses[0].ShowDrillerTutorial(true, 1);
                break;

            case GameController.TutorialStep.Wait_For_Rocket:
                StartCoroutine(WaitForRocket());
                break;

            case GameController.TutorialStep.Upgrade_Mine:
                break;

            case GameController.TutorialStep.Activate_Boss:
                gameController.platformUtils.SendEvent("Tutorial 6 Boss");
                gameController.Businesses[0].ShowMineTutorial(false);
                // The boss hint appears only once cash reaches BossHintCash. Below that, this step
                // shows nothing beyond hiding the mine hint.
                if (gameController.gameState.totalCash >= GameController.BossHintCash)
                {
                    gameController.Businesses[0].ShowBossTutorial(true);
                }
                break;

            case GameController.TutorialStep.Next_Mine:
                gameController.platformUtils.SendEvent("Tutorial 7 Next Mine");
                gameController.UpdateMineLocation();
                StartCoroutine(PauseThenShowNextMine());
                break;

            case GameController.TutorialStep.Upgrade_Launchpad:
                gameController.platformUtils.SendEvent("Tutorial 8 Launchpad Upgrade");
                break;
            case GameController.TutorialStep.Done:
                gameController.platformUtils.SendEvent("tutorial_complete");

                gameController.ShowLaunchPadUpgradeTutorial(false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 s, then re-checks the step, so the arrow animation is not set if the tutorial
    /// moved on during the wait.
    /// </summary>
    IEnumerator PauseThenShowNextMine()
    {
        yield return new WaitForSeconds(0.1f);

        if (gameController.gameState.tutorialStep == GameController.TutorialStep.Next_Mine)
        {
            gameController.gameState.arrowTutorial = TutorialController.Arrowtutorial.AnimateNextButton;
        }
    }

    /// <summary>
    /// The rocket hint stays for a fixed 15 s regardless of what the rocket does. Then UpgradeMine
    /// advances the tutorial and shows the mine hint.
    /// </summary>
    IEnumerator WaitForRocket()
    {
        gameController.platformUtils.SendEvent("Tutorial 4 Rocket");
        gameController.ShowWaitForRocketTutorial(true);

        yield return new WaitForSeconds(15f);
        gameController.ShowWaitForRocketTutorial(false);
        StartCoroutine(UpgradeMine());
    }

    IEnumerator UpgradeMine()
    {
        gameController.NextTutorial();
        gameController.platformUtils.SendEvent("Tutorial 5 Upgrade");
        gameController.Businesses[0].ShowMineTutorial(true);
        yield return new WaitForSeconds(5f);
    }

    public void CloseTutorial()
    {
    }

    public void OpenMenu()
    {
        ShowToolboxMenu();
    }

    /// <summary>
    /// Only the first caller runs the body; calls made while a countdown is active end at once. On
    /// start, the seconds since first launch are taken off welcomeTime. For example, 86,400 s of
    /// deal time with first launch 3,600 s ago leaves 82,800, which then counts down by 1 each
    /// second.
    /// </summary>
    IEnumerator DealTimer()
    {
        if (!dealHaveStarted)
        {
            dealHaveStarted = true;

            specialDealButton.gameObject.SetActive(true);

            double secondsSinceFirstLaunch = GameController.UnixTimeNow() - Singleton<GameController>.Instance.gameState.gameFirstLaunchTime;
            Singleton<GameController>.Instance.gameState.welcomeTime -= secondsSinceFirstLaunch;
            specialDealTimerText.text = string.Empty;

            // GlintSpecialDealButton restarts itself, so the glint keeps sweeping on its own
            // schedule beside this countdown.
            StartCoroutine(GlintSpecialDealButton());

            while (Singleton<GameController>.Instance.gameState.welcomeTime > 0)
            {
                yield return new WaitForSeconds(1.0f);
                Singleton<GameController>.Instance.gameState.welcomeTime -= 1;

                // Day format is used while 86,400 or more seconds remain, taking
                // Constants.dayInSeconds as a day. From 86,399 down the plain time format is used.
                bool isDay = Singleton<GameController>.Instance.gameState.welcomeTime >= Constants.dayInSeconds;
                specialDealTimerText.text = NumberUtils.TimeFormat(Singleton<GameController>.Instance.gameState.welcomeTime, isDay);
            }

            dealHaveStarted = false;
            // On expiry the pack is marked bought, which is the flag ShowAllButtons checks, so the
            // deal button stays hidden afterwards.
            Singleton<GameController>.Instance.gameState.isWelcomPackBought = true;
            specialDealButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity Editor, so there only the log line is seen.
    /// </summary>
    public void ExitGameBtn()
    {
        Application.Quit();
        Debug.Log("Exit");
    }

    void DoNothing()
    {

    }

    /// <summary>
    /// Flips the saved opt-out flag on each call, then refreshes its checkbox.
    /// </summary>
    public void TrackFacebookToggle()
    {
        gameController.gameState.trackFacebookOff = !gameController.gameState.trackFacebookOff;
        UpdateTrackFacebookCheck();
    }

    public void UpdateTrackFacebookCheck()
    {
    }

    /// <summary>
    /// Each link opener sets the platform's goingToBackgroundForAd flag before Application.OpenURL
    /// hands the page to an outside app.
    /// </summary>
    public void StatsFacebook()
    {
        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://www.facebook.com/ExampleGamePage");
    }

    public void SyncFacebook()
    {
    }

    public void StatsInstagram()
    {
        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void StatsTwitter()
    {
        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://twitter.com/examplestudio/");
    }

    /// <summary>
    /// The analytics source depends on frommenu: true reports the settings menu, false the main
    /// menu. The badge is cleared in the controller and hidden on screen before the store page
    /// opens.
    /// </summary>
    public void OpenMoreGames(bool frommenu = false)
    {
        if (frommenu)
        {
            gameController.platformUtils.SendEvent("more_games_open", "navigation_source", "settings menu");
        }
        else
        {
            gameController.platformUtils.SendEvent("more_games_open", "navigation_source", "main menu");
        }

        gameController.ResetMoreGameBadge();
        ShowMoregamesBadge(false);

        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void OpenTerms()
    {
        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://publisher.example/terms-of-service/");
    }

    public void OpenPrivacy()
    {
        gameController.platformUtils.goingToBackgroundForAd = true;
        Application.OpenURL("https://publisher.example/privacy-policy/");
    }

    public void ShareFacebook()
    {
    }

    public void ShowOfflineMsg()
    {
        // Both texts are looked up at call time, with TryPFAgain as the confirm callback.
        ShowConfirmSmall(Facade.I.Localization.GetWord("offline"), Facade.I.Localization.GetWord("must-be-online"), TryPFAgain, false);
    }

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    void TryPFAgain()
    {
        Debug.Log("Try Playfab Login");
    }

    /// <summary>
    /// Skips all text refresh until the controller reports loaded, since UpdateText reads its state
    /// and planet data.
    /// </summary>
    void Update()
    {
        if (!gameController.loaded)
        {
            return;
        }

        UpdateText();
    }

    public void NotConnected()
    {
        // DoNothing is passed as the confirm action, so confirming changes nothing.
        ShowConfirmSmall(Facade.I.Localization.GetWord("problem-connecting"), Facade.I.Localization.GetWord("try-better-data-connection"), DoNothing, false);
    }

    public void Banned()
    {
        ShowConfirmSmall(Facade.I.Localization.GetWord("uh-oh"), Facade.I.Localization.GetWord("account-banned"), DoNothing, false);
    }

    public void ShowVideoBonus2()
    {
        Debug.Log("Show Video Bonus2");
    }

    public void ShowVideoBonus()
    {
        Debug.Log("Show Video Bonus");
        Singleton<GameController>.Instance.ShowBoostPopup();
    }

    /// <summary>
    /// The same flag is applied to both the music and sfx mixer parameters.
    /// </summary>
    public void SwitchSoundForAds(bool on)
    {
        AudioManager.instance.SetMuteMixerVolume("musicVolume", on);
        AudioManager.instance.SetMuteMixerVolume("sfxVolume", on);
    }

    /// <summary>
    /// Also runs on BoosterChangedEvent while enabled. A multiplier of 3 gives "3x", and 1 or less
    /// gives an empty label.
    /// </summary>
    void UpdateMultiplierTexts()
    {
        boosterMultiplier = gameController.PlanetBoostMultiplier;

        string multiplierText = boosterMultiplier > 1 ? boosterMultiplier + "x" : string.Empty;

        SetMultiplierTexts(multiplierText, gameController.GetBoostTime());
    }

    /// <summary>
    /// Only a time of exactly 0 counts as no boost: the panel is hidden, "no-boosts" is shown and
    /// the helicopter stops boosting. Any other value shows the multiplier and remaining time,
    /// using day format from Constants.dayInSeconds up.
    /// </summary>
    void SetMultiplierTexts(string multiplierText, double time)
    {
        if (time == 0)
        {
            boostPanel.SetActive(false);

            Utilities.SetLocalizedText(totalCashMultiplier, "no-boosts");
            gameController.helicopterController.SetBoosting(false);
        }
        else
        {
            boostPanel.SetActive(true);
            
            bool isDays = time >= Constants.dayInSeconds;
            string boostText = " " + multiplierText + " " + NumberUtils.TimeFormat(time, isDays);
            Utilities.SetLocalizedTextWithString(totalCashMultiplier, "boost", boostText);
            gameController.helicopterController.SetBoosting(true);
        }

        // The idle label gets the multiplier text in both branches, so it is empty whenever the
        // multiplier is 1 or less.
        idleCashMultiplier.text = multiplierText;
    }

    void UpdateText()
    {
        UpdateMultiplierTexts();

        UpdateTotalExtractionPerSec();

        // Called every frame, so while tempCash lags behind the total a new 0.5 s tween toward the
        // latest total is started each frame. OnComplete snaps to the total at that moment.
        if (tempCash < gameController.gameState.totalCash)
        {
            DOTween.To(() => tempCash, x => tempCash = x, gameController.gameState.totalCash, 0.5f).OnComplete(()=> { tempCash = gameController.gameState.totalCash; });
        }
        else
        {
            // Equal or lower cash, such as after a purchase, is shown at once without animation.
            tempCash = gameController.gameState.totalCash;
        }

        totalText.text = NumberUtils.GetNumberString(tempCash, false, true, 1000);
        string suffix = NumberUtils.GetNumberString(tempCash, true, false, 1000);
        // The "n0" format gives a whole number with culture-dependent group separators, for
        // example 12345 as "12,345".
        diamondText.text = gameController.gameState.totalCoin.ToString("n0");

        // The suffix is cut to its first 10 characters, so a 12-character suffix keeps only 10.
        if (suffix.Length > 10)
        {
            suffix = suffix.Substring(0, 10);
        }

        // The suffix is passed where other calls pass a localization key.
        Utilities.SetLocalizedText(totalTextSuffix, suffix);
    }

    /// <summary>
    /// Moves the glint to local x 150 over 1 s, waits 3 s, snaps it back to -150 and starts itself
    /// again, giving one sweep every 3 s indefinitely.
    /// </summary>
    IEnumerator GlintSpecialDealButton()
    {
        specialDealGlintImage.transform.DOLocalMoveX(150, 1);

        yield return new WaitForSeconds(3);

        specialDealGlintImage.transform.localPosition = new Vector3(-150, specialDealGlintImage.transform.localPosition.y, specialDealGlintImage.transform.localPosition.z);
        StartCoroutine(GlintSpecialDealButton());
    }

    /// <summary>
    /// Handler for the affordable-planet event. While the glint is already enabled it returns
    /// early, so planetAffordToUnlockId keeps the first reported id until the glint is switched
    /// off.
    /// </summary>
    void GlintGalaxyButton(int planetId)
    {
        if (galaxyGlintImage.gameObject.GetComponent<Image>().enabled)
        {
            return;
        }

        galaxyGlintImage.transform.DOKill();
        ResetGlintPosition(galaxyGlintImage, -230);

        // SetLoops(-1, Restart) repeats the sweep from -230 to 250 each second until DOKill or a
        // reset stops it.
        galaxyGlintImage.transform.DOLocalMoveX(250, 1).SetLoops(-1, LoopType.Restart);
        EnableGlint(galaxyGlintImage, true);
        planetAffordToUnlockId = planetId;
    }

    /// <summary>
    /// Handler for the affordable-blow-up event. The same enabled-glint guard keeps a second event
    /// from restarting the running sweep.
    /// </summary>
    void GlintMenuButton(bool[] affordToBlowUps)
    {
        if (menuGlintImage.gameObject.GetComponent<Image>().enabled)
        {
            return;
        }

        menuGlintImage.transform.DOKill();
        ResetGlintPosition(menuGlintImage, -270);

        menuGlintImage.transform.DOLocalMoveX(270, 1).SetLoops(-1, LoopType.Restart);
        EnableGlint(menuGlintImage, true);
    }


    void ResetGlintPosition(Image image, float position)
    {
        image.transform.localPosition = new Vector3(position, image.transform.localPosition.y, image.transform.localPosition.z);
    }

    void EnableGlint(Image image, bool enable)
    {
        image.gameObject.GetComponent<Image>().enabled = enable;
    }

    /// <summary>
    /// Returns true when at least one planet can be blown up. The false path also switches the menu
    /// glint off as a side effect.
    /// </summary>
    public bool CheckAffordToBlowUp()
    {
        if (planetController.AffordToBlowUps > 0)
        {
            return true;
        }
        else
        {
            EnableGlint(menuGlintImage, false);
            return false;
        }
    }

    /// <summary>
    /// Only switches the galaxy glint off; no affordability check is made here.
    /// </summary>
    public void CheckAffordToBuyPlanet()
    {
        EnableGlint(galaxyGlintImage, false);
    }

    /// <summary>
    /// The three events are reached through their type names, so they are static. Each subscription
    /// here is matched by a removal in OnDisable, so no handler is called on this component while
    /// it is disabled.
    /// </summary>
    void OnEnable()
    {
        GameController.BoosterChangedEvent += UpdateMultiplierTexts;
        PlanetController.AffordToBuyPlanetEvent += GlintGalaxyButton;
        PlanetController.AffordToBlowUpPlanetEvent += GlintMenuButton;
    }

    void OnDisable()
    {
        GameController.BoosterChangedEvent -= UpdateMultiplierTexts;
        PlanetController.AffordToBuyPlanetEvent -= GlintGalaxyButton;
        PlanetController.AffordToBlowUpPlanetEvent -= GlintMenuButton;
    }
}
