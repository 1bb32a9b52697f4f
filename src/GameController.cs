using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DiggerJConstants;

/// <summary>
/// The game itself: loads and saves the game state, wires the scene at start, runs the economy
/// (mine levels, launch pad, rocket, idle income, boosters, coins) and the step tutorial.
///
/// Economy rules (a mine's level L is Business.baseAmount, 0 = not built, 800 at most):
/// - Price of n levels from L: costPerCycle·c^L·(c^n − 1)/(c − 1), c = Business.coeffecient, so
///   the first level costs costPerCycle (the unlock price). An activated UpgradeCostBoost boss
///   takes its manager amount off in percent.
/// - One drill bot brings capacity·L·2^t cash per drill cycle, t = bonus tiers reached
///   (10, 25, 50, 100, 200, 400, 800), times the live multiplier (cashMultiplier, the planet
///   booster and the planet's blow-up income multiplier). The bot count is numMiners[L].
/// - A drill cycle is the drill bot's animation: down 1 s, drill 4 s, up 1 s; an activated boss
///   divides the drilling or the moving time by its amount. Walk speed is Business.walkSpeed over
///   the move time, so only a movement boss changes it.
/// - Idle income: the same bots at the idle multiplier (idleCashMultiplier instead of
///   cashMultiplier) without boss boosts, capped by what the launch pad ships per second.
/// - Launch pad level P: capacity and load per second grow by their LaunchPadUpgradeConfig
///   coefficient per level, the rocket speed by rocketSpeedStep up to maxRocketSpeed, and the
///   price is launchPadCost·k^(P−1)·(k^n − 1)/(k − 1). A rocket leaves every rocketWaitTime −
///   2·speed seconds (a sixth of that in quick-rocket mode) plus 3.6 s of light blinks and takes
///   min(pad profit, capacity, load per second · wait).
/// </summary>
public class GameController : Singleton<GameController>
{
    public static bool DEVELOPMENT = false;
    public const string VERSION = "1.0.0";

    /// <summary>
    /// In the order the tutorial runs; the code compares steps with &lt; and &gt;.
    /// </summary>
    public enum TutorialStep
    {
        Welcome,
        Digger_Bot,
        Digger_Bot2,
        Wait_For_Rocket,
        // Only a threshold (mine #2 stays hidden up to here); NextTutorial passes over it.
        Buy_First_Shaft,
        Upgrade_Mine,
        Activate_Boss,
        // Passed on the way from Activate_Boss to Next_Mine.
        FirstShaftUpgrade,
        Next_Mine,
        Upgrade_Launchpad,
        Done
    }

    public delegate void GameControllerDelegate();
    public static event GameControllerDelegate BoosterChangedEvent;
    public static event GameControllerDelegate ShowLoadingPanelEvent;
    public static event GameControllerDelegate StartOdeeMoveDelegate;

    public const int MaxMineLevel = 800;
    static readonly int[] BonusLevelThresholds = { 10, 25, 50, 100, 200, 400, 800 };
    public const float BotMoveSeconds = 1f;
    public const float BotDrillSeconds = 4f;
    const double RocketLightSeconds = 3.6;
    public const int LaunchPadBonusCoins = 20;
    const double WelcomeBackMinSeconds = 120;
    public const double BossHintCash = 100;
    const double BoostCashSeconds = 600;
    const double MinBoostCash = 1000;
    const float UiRefreshSeconds = 0.5f;

    /// <summary>
    /// The launch pad's level-1 figures.
    /// </summary>
    static readonly LaunchPadData launchPadBase = new LaunchPadData();

    /// <summary>
    /// Unix seconds at process start minus the engine's real time then. Adding the engine's real
    /// time gives the clock, so it advances with the engine, also while the app is in the
    /// background.
    /// </summary>
    static readonly double unixEpochAtStartup = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds - Time.realtimeSinceStartup;

    public HighGUI gui;
    public MenuItemController menuItemController;
    public HelicopterBoosterController helicopterController;
    public BottomUI BottomUi;
    public ParallaxScrolling ParallaxScrolling;
    public BusinessUI[] Businesses;
    public PlanetController planetController;
    public LaunchPadController launchPadController;
    public LaunchPadTimerController launchPadTimerController;
    public OdeeController odeeController;
    public BonusLevelController bonusLevelController;
    public FlyingRocket flyingRocket;
    public LaunchPad launchPad;
    /// <summary>
    /// The same button as HighGUI's specialDealButton; it opens the special deal.
    /// </summary>
    public Button specialDealButton;
    public Font font;

    public GameState gameState;
    public bool loaded;
    public PlatformUtils platformUtils;
    public int currentMine;
    public bool updateMainPopup;
    public bool boostTimeNext;
    public bool IsIapAdsActiveted;
    public bool purchaseMadeThiSession;

    bool loadedFromSave;
    List<PlanetInfo> planets;
    ApplicationService applicationService;
    double lastRefreshCash;
    float nextUiRefresh;
    bool appliedAudioOn;
    bool appliedSfxOn;
    bool bossHintShown;
    bool helicopterFlying;
    double boostedAwayCash;

    public static double UnixTimeNow()
    {
        return unixEpochAtStartup + Time.realtimeSinceStartup;
    }

    #region Properties

    public int PlanetIndex
    {
        get { return planetController.CurrentPlanet.planetMineAnimationIndex; }
    }

    public int CurrentPlanetId
    {
        get { return gameState.currentPlanetId; }
    }

    public int PlanetBoostMultiplier
    {
        get { return Math.Max(1, planetController.CurrentPlanet.planetBoostMultiplier); }
    }

    public int SwipeCount
    {
        get { return ParallaxScrolling.SwipeCount; }
    }

    /// <summary>
    /// A rewarded video pays ten minutes of idle income, and never less than 1000.
    /// </summary>
    public double boostCashAmount
    {
        get { return Math.Max(MinBoostCash, IdleRate() * BoostCashSeconds); }
    }

    #endregion Properties

    #region Start-up and save

    /// <summary>
    /// Loads the save (or starts a new game) and points PlanetController at the current planet.
    /// PlanetController.Awake empties its planet list, so Start hands the list over.
    /// </summary>
    void Awake()
    {
        gameState = PersistancePays.Load();
        loadedFromSave = gameState != null;
        if (gameState == null)
        {
            gameState = new GameState();
        }
        // Saved while the boss alert was up: the boss lesson again, whose activate press shows it.
        if (gameState.tutorialStep == TutorialStep.FirstShaftUpgrade)
        {
            gameState.tutorialStep = TutorialStep.Activate_Boss;
        }
        platformUtils = PlatformUtils.Load();

        LoadPlanets();

        Facade.I.Localization.SetLanguage(gameState.language);

        applicationService = Facade.I.App;
        applicationService.PauseEvent += OnApplicationPaused;
    }

    void LoadPlanets()
    {
        List<PlanetConfigurator> configs = planetController.PlanetConfigs;
        planets = null;
        if (!string.IsNullOrEmpty(gameState.planetConfigJSON))
        {
            planets = PersistancePays.DecodePlanetConfigs(gameState.planetConfigJSON);
        }

        if (planets == null || planets.Count == 0)
        {
            planets = new List<PlanetInfo>();
            foreach (PlanetConfigurator config in configs)
            {
                planets.Add(config.PlanetInfo);
            }
        }
        else
        {
            // The saved planets take the place of the assets' own, so the code that reads a
            // planet through its config asset sees the same object.
            for (int i = 0; i < configs.Count; i++)
            {
                configs[i].PlanetInfo = planets[i];
            }
        }

        planetController.CurrentPlanet = planets[gameState.currentPlanetId];
        planetController.CurrentPlanetConfigs = configs[gameState.currentPlanetId];
    }

    void Start()
    {
        planetController.Planets = planets;
        planetController.ConfiguratePlanetButtons();
        // The booster may have run out while the game was closed.
        ExpireBoosterAway();
        ApplyLaunchPadLevel(Math.Max(1, gameState.launchPadData.baseAmount));
        // A saved game may be on another planet than the scene's.
        PlanetConfigurator planetConfig = planetController.CurrentPlanetConfigs;
        gui.ChangeUndergroundSprite(planetConfig.underGround, planetConfig.ground, planetConfig.sky);

        InitializeBusinesses(false);
        gui.Init();

        BusinessUI.businessXPositions.Clear();
        foreach (BusinessUI business in Businesses)
        {
            business.AddUnlockedBusinessXPositions();
        }
        odeeController.InitializeBusinessPositions(BusinessUI.businessXPositions, GetUnlockedShaftCount(), (float)gameState.launchPadData.rocketSpeed);
        UpdateLaunchPadUI();
        launchPadTimerController.SetTimerHandler(OnRocketTimer);
        launchPadTimerController.Initialize((float)gameState.launchPadData.rocketSpeed);
        BottomUi.SetHandler(OnBottomUi);

        LaunchPadController.ShowLaunchPadPopupEvent += ShowLaunchPadPopup;
        BoostPopup.WatchAdEvent += OnWatchAd;
        specialDealButton.onClick.AddListener(ShowSpecialDealPopup);

        gui.ShowMoregamesBadge(!gameState.moreGamesBadgeReset);
        gui.showedPrivacy = platformUtils.items.showedPrivacy;
        ApplyAudio();
        lastRefreshCash = gameState.totalCash;
        nextUiRefresh = Time.time + UiRefreshSeconds;

        loaded = true;

        if (StartOdeeMoveDelegate != null)
        {
            StartOdeeMoveDelegate();
        }
        StartCoroutine(OpenStartPopups());
    }

    /// <summary>
    /// A popup shown while another is on screen hides that one (PopupService), so the start
    /// popups take turns: the privacy consent, then the tutorial step, then the welcome back.
    /// </summary>
    IEnumerator OpenStartPopups()
    {
        if (!platformUtils.items.showedPrivacy)
        {
            gui.ShowPrivacyPopup();
            yield return new WaitUntil(NoPopupShowing);
        }
        OpenTutorialStep();
        yield return new WaitUntil(NoPopupShowing);
        if (loadedFromSave)
        {
            CreditTimeAway();
        }
    }

    static bool NoPopupShowing()
    {
        return PopupService.PopupCurrentState != PopupService.PopupState.Showing;
    }

    /// <summary>
    /// Puts every shaft on its mine of the current planet and gives it that mine's drill bots, on
    /// its boss or waiting for taps; for another planet the panels are chosen again.
    /// </summary>
    void InitializeBusinesses(bool otherPlanet)
    {
        for (int i = 0; i < Businesses.Length; i++)
        {
            BusinessUI business = Businesses[i];
            // The old bots go first, as Initialize starts a coroutine over the bot list.
            business.RemoveDrillBots();
            if (otherPlanet)
            {
                // As in the scene, every shaft starts shown; RefreshUI hides those not yet reached.
                business.gameObject.SetActive(true);
            }
            business.Initialize(i, Constants.mineXPositions[i]);
            if (otherPlanet)
            {
                business.Reset();
                business.ResetFillerAmount();
            }
            if (business.gameObject.activeInHierarchy)
            {
                // It starts a coroutine, which an inactive shaft cannot run.
                business.CheckShaftMinersCountAddDrillButts();
            }
        }
    }

    void OnDestroy()
    {
        LaunchPadController.ShowLaunchPadPopupEvent -= ShowLaunchPadPopup;
        BoostPopup.WatchAdEvent -= OnWatchAd;
        applicationService.PauseEvent -= OnApplicationPaused;
    }

    void OnApplicationQuit()
    {
        if (loaded)
        {
            Save();
        }
    }

    /// <summary>
    /// Saves when the app goes to the background. On return the time away is paid as idle
    /// income, unless the app left for an ad, a link or a store purchase.
    /// </summary>
    void OnApplicationPaused(bool paused)
    {
        if (!loaded)
        {
            return;
        }

        if (paused)
        {
            Save();
            return;
        }

        // The deal and the special mine timers count down the time away too.
        gameState.welcomeTime -= UnixTimeNow() - gameState.gameFirstLaunchTime;
        gameState.gameFirstLaunchTime = UnixTimeNow();
        RebaseSpecialMineTimers(true);

        if (platformUtils.goingToBackgroundForAd || IsIapAdsActiveted)
        {
            platformUtils.goingToBackgroundForAd = false;
            IsIapAdsActiveted = false;
            planetController.CurrentPlanet.stopTime = UnixTimeNow();
            return;
        }
        CreditTimeAway();
    }

    void CreditTimeAway()
    {
        ExpireBoosterAway();
        double secondsAway = UnixTimeNow() - planetController.CurrentPlanet.stopTime;
        if (planetController.CurrentPlanet.stopTime > 0 && secondsAway > 0)
        {
            // The welcome-back popup would take the place of a popup on screen, so none shows then.
            earnedWhileAway(secondsAway, secondsAway >= WelcomeBackMinSeconds && NoPopupShowing());
        }
    }

    /// <summary>
    /// The current planet keeps its launch pad and the time the game stopped. The deal timer's
    /// base moves to now, and so do the running special mine timers' bases, so the next start
    /// takes off only the time spent away.
    /// </summary>
    void Save()
    {
        StoreLaunchPad(planetController.CurrentPlanet);
        planetController.CurrentPlanet.stopTime = UnixTimeNow();
        gameState.gameFirstLaunchTime = UnixTimeNow();
        RebaseSpecialMineTimers(false);
        PersistancePays.Save(gameState, planetController.Planets);
    }

    /// <summary>
    /// Moves each running special mine timer's base to now; with takeTimeAwayOff, the time since
    /// the last base comes off its time left first.
    /// </summary>
    void RebaseSpecialMineTimers(bool takeTimeAwayOff)
    {
        foreach (Business mine in planetController.CurrentPlanet.businessConfig)
        {
            if (mine.specialMineUnlocked && mine.specialMineUnlockTimeLeft > 0)
            {
                if (takeTimeAwayOff)
                {
                    mine.specialMineUnlockTimeLeft -= UnixTimeNow() - mine.unlockStartTime;
                }
                mine.unlockStartTime = UnixTimeNow();
            }
        }
    }

    void ApplyAudio()
    {
        appliedAudioOn = gameState.audioOn;
        appliedSfxOn = gameState.sfxOn;
        AudioManager.instance.SetMuteMixerVolume("musicVolume", gameState.audioOn);
        AudioManager.instance.SetMuteMixerVolume("sfxVolume", gameState.sfxOn);
    }

    /// <summary>
    /// Everything that depends on cash is refreshed when cash changes, and twice a second anyway
    /// for the panels the shafts choose on their first frame.
    /// </summary>
    void Update()
    {
        if (!loaded)
        {
            return;
        }

        ExpireBooster();

        // The menu's toggles only store the flags.
        if (gameState.audioOn != appliedAudioOn || gameState.sfxOn != appliedSfxOn)
        {
            ApplyAudio();
        }

        // The boss lesson needs the hire button, which HighGUI also shows once cash reaches BossHintCash.
        if (gameState.tutorialStep == TutorialStep.Activate_Boss && !bossHintShown && gameState.totalCash >= BossHintCash &&
            Mine(0).booster == Business.ManagerType.None)
        {
            bossHintShown = true;
            Businesses[0].ShowBossTutorial(true);
        }

        if (gameState.totalCash != lastRefreshCash || Time.time >= nextUiRefresh)
        {
            lastRefreshCash = gameState.totalCash;
            nextUiRefresh = Time.time + UiRefreshSeconds;

            refreshBusinessUI();
            UpdateLaunchPadUI();
            if (updateMainPopup)
            {
                Businesses[currentMine].UpdateMineShaftPopup();
            }
            planetController.GetPlanetsAffordToBuy(gameState.totalCash);
            planetController.GetPlanetAffordToBlowUp(gameState.totalCash);
            UpdateLaunchPadPopup();
        }
    }

    #endregion Start-up and save

    #region Planets

    /// <summary>
    /// Makes the given planet the current one: its mines, launch pad, sprites and building
    /// animations; the carrier starts over and the game is saved.
    /// </summary>
    public void LaunchPlanet(PlanetInfo info, PlanetConfigurator config)
    {
        PlanetInfo previous = planetController.CurrentPlanet;
        int boostMultiplier = ActiveBoostMultiplier();
        StoreLaunchPad(previous);
        previous.stopTime = UnixTimeNow();
        previous.planetBoostMultiplier = 1;
        gui.UpdateTotalExtractionPerSec();

        planetController.CurrentPlanet = info;
        planetController.CurrentPlanetConfigs = config;
        gameState.currentPlanetId = info.planetId;
        info.planetBoostMultiplier = boostMultiplier;

        gameState.launchPadData.launchPadProfit = info.launchPadProfit;
        gameState.launchPadData.fetchBotCurrentLoad = 0;
        ApplyLaunchPadLevel(Math.Max(1, info.launchPadLevel));
        UpdateRocketComingTime();

        gui.ChangeUndergroundSprite(config.underGround, config.ground, config.sky);
        InitializeBusinesses(true);
        refreshBusinessUI();
        UpdateLaunchPadUI();

        if (ShowLoadingPanelEvent != null)
        {
            ShowLoadingPanelEvent();
        }
        if (StartOdeeMoveDelegate != null)
        {
            StartOdeeMoveDelegate();
        }
        Save();
    }

    /// <summary>
    /// After MenuItemController.ResetGame has put the config assets back to a new game and deleted
    /// the save: a new game state on the first planet, as at a first start.
    /// </summary>
    public void FullResetGame()
    {
        gameState = new GameState();
        planets = new List<PlanetInfo>();
        foreach (PlanetConfigurator config in planetController.PlanetConfigs)
        {
            // As PlanetConfigurator.Awake: the reset mines live in the assets.
            config.PlanetInfo.businessConfig = config.businessConfig.business;
            config.PlanetInfo.mineManagerConfig = config.mineManagerConfig.managers;
            config.PlanetInfo.planetBoostMultiplier = 1;
            planets.Add(config.PlanetInfo);
        }
        planetController.Planets = planets;
        planetController.ConfiguratePlanetButtons();
        planetController.ResetPlanets();

        Facade.I.Localization.SetLanguage(gameState.language);
        bossHintShown = false;
        LaunchPlanet(planets[0], planetController.PlanetConfigs[0]);
        ApplyAudio();
        OpenTutorialStep();
    }

    /// <summary>
    /// Pays the idle income for the time away (the rate capped by the launch pad, plus what a
    /// booster that ran out while away added) and, when asked, shows the welcome-back popup. The
    /// planet's stop time moves to now.
    /// </summary>
    public void earnedWhileAway(double secondsAway, bool showPopup)
    {
        double earnings = IdleRate() * secondsAway + boostedAwayCash;
        boostedAwayCash = 0;
        planetController.CurrentPlanet.timePassed = secondsAway;
        planetController.CurrentPlanet.stopTime = UnixTimeNow();

        if (earnings > 0)
        {
            UpdateCash(earnings);
            if (showPopup)
            {
                Facade.I.Popups.ShowWelcomeBackPopup(planetController.GetCurrentPlanetName(CurrentPlanetId), secondsAway, earnings, null);
            }
        }
    }

    public void UpdateCurrentPlanetTotalExtracionPerSecond(double totalExtractionPerSec)
    {
        planetController.CurrentPlanet.totalExtractionPerSec = totalExtractionPerSec;
    }

    #endregion Planets

    #region Mines

    Business Mine(int mine)
    {
        return planetController.CurrentPlanet.businessConfig[mine];
    }

    /// <summary>
    /// Managers are shared by mines 12 apart, as in DrillButtController.
    /// </summary>
    public static int ManagerIndex(int mine)
    {
        return mine % 12;
    }

    bool BossBoostActive(Business business, Business.ManagerType type)
    {
        return business.booster == type && business.boosterTime > UnixTimeNow();
    }

    /// <summary>
    /// Price of the next level, with an activated upgrade-cost boss taking its percentage off.
    /// </summary>
    double MineLevelPrice(int mine)
    {
        Business business = Mine(mine);
        double price = business.costPerCycle * Math.Pow(business.coeffecient, business.baseAmount);
        if (BossBoostActive(business, Business.ManagerType.UpgradeCostBoost))
        {
            price *= 1 - business.manager.Amount / 100.0;
        }
        return price;
    }

    static double LevelsCost(double firstPrice, double coefficient, int count)
    {
        return firstPrice * (Math.Pow(coefficient, count) - 1) / (coefficient - 1);
    }

    static int LevelsAffordable(double firstPrice, double coefficient, double cash, int maxCount)
    {
        if (maxCount <= 0 || cash < firstPrice)
        {
            return 0;
        }
        double count = Math.Log(1 + cash * (coefficient - 1) / firstPrice, coefficient);
        int affordable = (int)Math.Min(maxCount, Math.Floor(count));
        while (affordable > 0 && LevelsCost(firstPrice, coefficient, affordable) > cash)
        {
            affordable--;
        }
        return affordable;
    }

    /// <summary>
    /// 1, 10 or 100 levels, or in Max mode as many as cash buys (at least 1). A mine not built yet
    /// is built with one level.
    /// </summary>
    int MineLevelsToBuy(int mine)
    {
        int level = Mine(mine).baseAmount;
        if (level == 0)
        {
            return 1;
        }
        int count = gameState.amountMultiplier;
        if (count == 0)
        {
            updateNumCanAfford(mine);
            count = Math.Max(1, Mine(mine).numCanAfford);
        }
        return Math.Min(count, MaxMineLevel - level);
    }

    public int GetMineBaseAmount(int mine)
    {
        return Mine(mine).baseAmount;
    }

    public double getCostForNext(int mine, int count)
    {
        Business business = Mine(mine);
        int levels = Math.Min(count, MaxMineLevel - business.baseAmount);
        if (levels <= 0)
        {
            return double.MaxValue;
        }
        return LevelsCost(MineLevelPrice(mine), business.coeffecient, levels);
    }

    public void updateNumCanAfford(int mine)
    {
        Business business = Mine(mine);
        int affordable = LevelsAffordable(MineLevelPrice(mine), business.coeffecient, gameState.totalCash, MaxMineLevel - business.baseAmount);
        business.numCanAfford = affordable;
        business.costForNext = affordable > 0 ? LevelsCost(MineLevelPrice(mine), business.coeffecient, affordable) : getCostForNext(mine, 1);
    }

    /// <summary>
    /// Charges and raises the mine's level. The coins for the bonus tiers this purchase reaches go
    /// to Business.coin, which BusinessUI pays out after a true answer.
    /// </summary>
    public bool buyAnother(int mine)
    {
        Business business = Mine(mine);
        int level = business.baseAmount;
        int count = MineLevelsToBuy(mine);
        if (count <= 0)
        {
            return false;
        }
        double cost = getCostForNext(mine, count);
        if (cost > gameState.totalCash)
        {
            return false;
        }

        business.coin = GetBonusCoinUpgrade(level, count);
        UpdateCash(-cost, false);
        business.baseAmount = level + count;
        business.bonusLevel = bonusLevelController.GetBonusLevel(business.baseAmount);
        business.miners = GetMinersCount(mine);
        updateNumCanAfford(mine);

        // Building mine #2 ends the next-mine lesson.
        if (level == 0 && mine == 1 && gameState.tutorialStep == TutorialStep.Next_Mine)
        {
            NextTutorial();
        }
        return true;
    }

    public int GetAmountMultiplier()
    {
        return gameState.amountMultiplier;
    }

    public void changeAmountMultiplier()
    {
        switch (gameState.amountMultiplier)
        {
            case 1:
                gameState.amountMultiplier = 10;
                break;
            case 10:
                gameState.amountMultiplier = 100;
                break;
            case 100:
                gameState.amountMultiplier = 0;
                break;
            default:
                gameState.amountMultiplier = 1;
                break;
        }
    }

    /// <summary>
    /// Coins for every bonus tier that buying count levels from level reaches: reaching 10 pays the
    /// Ten tier's 2, reaching 25 the next tier's 4, and so on.
    /// </summary>
    public int GetBonusCoinUpgrade(int level, int count)
    {
        int coins = 0;
        foreach (int threshold in BonusLevelThresholds)
        {
            if (level < threshold && level + count >= threshold)
            {
                coins += bonusLevelController.GetBonusCoins(bonusLevelController.GetBonusLevel(threshold - 1));
            }
        }
        return coins;
    }

    int MinersAtLevel(int level)
    {
        return planetController.CurrentPlanetConfigs.mineBaseAmontConfig.numMiners[level];
    }

    public int GetMinersCount(int mine)
    {
        return MinersAtLevel(Mine(mine).baseAmount);
    }

    public int GetMinersCountUpgrade(int level, int count)
    {
        return MinersAtLevel(Math.Min(level + count, MaxMineLevel));
    }

    int LevelAfter(int mine, int count)
    {
        return Math.Min(Mine(mine).baseAmount + count, MaxMineLevel);
    }

    /// <summary>
    /// Doubles at every bonus tier reached.
    /// </summary>
    double TierMultiplier(int level)
    {
        return Math.Pow(2, bonusLevelController.GetBonusLevelIndex(bonusLevelController.GetBonusLevel(level)) - 1);
    }

    /// <summary>
    /// Cash one bot brings per drill cycle at a level, before multipliers.
    /// </summary>
    double BotCapacity(int mine, int level)
    {
        return Mine(mine).capacity * level * TierMultiplier(level);
    }

    float BotMoveTime(int mine, bool withBoss)
    {
        Business business = Mine(mine);
        if (withBoss && BossBoostActive(business, Business.ManagerType.MovementSpeedBoost))
        {
            return BotMoveSeconds / Constants.managerAmounts[ManagerIndex(mine)];
        }
        return BotMoveSeconds;
    }

    float DrillCycleSeconds(int mine, bool withBoss)
    {
        Business business = Mine(mine);
        float drill = BotDrillSeconds;
        if (withBoss && BossBoostActive(business, Business.ManagerType.DrillingSpeedBoost))
        {
            drill /= Constants.managerAmounts[ManagerIndex(mine)];
        }
        return 2 * BotMoveTime(mine, withBoss) + drill;
    }

    double PrestigeMultiplier()
    {
        PlanetInfo planet = planetController.CurrentPlanet;
        return planet.incomeMultipliers[planet.multipliedCount];
    }

    double LiveMultiplier()
    {
        return gameState.cashMultiplier * PlanetBoostMultiplier * PrestigeMultiplier();
    }

    double IdleMultiplier()
    {
        return gameState.idleCashMultiplier * PlanetBoostMultiplier * PrestigeMultiplier();
    }

    /// <summary>
    /// Cash one bot brings per drill cycle at the current level; count is not used (callers ask
    /// for the next cycle with 1).
    /// </summary>
    public double GetMineCapacityForNext(int mine, int count = 1)
    {
        return BotCapacity(mine, Mine(mine).baseAmount) * LiveMultiplier();
    }

    public double GetMineCapacityUpgrade(int mine, int count)
    {
        return BotCapacity(mine, LevelAfter(mine, count)) * LiveMultiplier();
    }

    double WalkSpeed(int mine, bool withBoss)
    {
        return Mine(mine).walkSpeed * BotMoveSeconds / BotMoveTime(mine, withBoss);
    }

    public double GetMinersWalkSpeedForNext(int mine, int count)
    {
        return WalkSpeed(mine, true);
    }

    /// <summary>
    /// Levels do not change the bots' speed; this is the speed without an activated boss.
    /// </summary>
    public double GetMinersWalkSpeedUpgrade(int mine, int count)
    {
        return WalkSpeed(mine, false);
    }

    public double GetExtractionPerSecOfMiner(int mine, int count)
    {
        return GetMineCapacityForNext(mine) / DrillCycleSeconds(mine, true);
    }

    public double GetExtractionPerSecOfMinerUpgrade(int mine, int count)
    {
        return GetMineCapacityUpgrade(mine, count) / DrillCycleSeconds(mine, false);
    }

    public double GetBoostedExtractionPerSec(int mine, int count)
    {
        return GetMinersCount(mine) * GetExtractionPerSecOfMiner(mine, count);
    }

    public double GetExtractionPerSecUpgrade(int mine, int count)
    {
        return MinersAtLevel(LevelAfter(mine, count)) * GetExtractionPerSecOfMinerUpgrade(mine, count);
    }

    /// <summary>
    /// Keys 0 to n-1, one for each built mine.
    /// </summary>
    public Dictionary<int, double> GetUnlockedMinesExtractions()
    {
        Dictionary<int, double> extractions = new Dictionary<int, double>();
        int count = GetUnlockedShaftCount();
        for (int i = 0; i < count; i++)
        {
            extractions.Add(i, GetBoostedExtractionPerSec(i, 1));
        }
        return extractions;
    }

    public double GetTotalExtractionPerSec()
    {
        return GetUnlockedMinesExtractions().Values.Sum();
    }

    public double GetBoostedTotalIdleExtractionPerSec()
    {
        double total = 0;
        int count = GetUnlockedShaftCount();
        for (int i = 0; i < count; i++)
        {
            int level = Mine(i).baseAmount;
            total += MinersAtLevel(level) * BotCapacity(i, level) * IdleMultiplier() / DrillCycleSeconds(i, false);
        }
        return total;
    }

    /// <summary>
    /// Idle income per second: mine extraction capped by what the launch pad ships.
    /// </summary>
    double IdleRate()
    {
        return Math.Min(GetBoostedTotalIdleExtractionPerSec(), GetLaunchIdlePadTotalTransport());
    }

    /// <summary>
    /// Built mines are always the first ones, since only the next mine can be built.
    /// </summary>
    public int GetUnlockedShaftCount()
    {
        Business[] mines = planetController.CurrentPlanet.businessConfig;
        int count = 0;
        for (int i = 0; i < mines.Length; i++)
        {
            if (mines[i].baseAmount > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int UnlockedMinesCount()
    {
        return GetUnlockedShaftCount();
    }

    /// <summary>
    /// updateAffordability also recomputes Max-mode affordability; a language change passes false.
    /// </summary>
    public void refreshBusinessUI(bool updateAffordability = true)
    {
        for (int i = 0; i < Businesses.Length; i++)
        {
            if (updateAffordability)
            {
                updateNumCanAfford(i);
            }
            Businesses[i].RefreshUINewAmount();
            Businesses[i].RefreshUI();
        }
    }

    public void ShowSwapBossPopup(int mine)
    {
        Facade.I.Popups.ShowSwitchManagerPopup(mine, planetController.CurrentPlanet.businessConfig, delegate (int otherMine)
        {
            if (otherMine == mine)
            {
                return;
            }
            Business business = Mine(mine);
            Business other = Mine(otherMine);

            Business.Manager manager = business.manager;
            business.manager = other.manager;
            other.manager = manager;

            Business.ManagerType booster = business.booster;
            business.booster = other.booster;
            other.booster = booster;

            bool automatic = business.automatic;
            business.automatic = other.automatic;
            other.automatic = automatic;

            // ShowBoss ends any running boss boost and puts the shaft's bots on their new boss.
            Businesses[mine].ShowBoss();
            Businesses[otherMine].ShowBoss();
        });
    }

    #endregion Mines

    #region Cash, coins, boosters

    /// <summary>
    /// Adds to cash (a negative amount spends). With earned, a gain also counts towards the
    /// planet's earnings for unlocking the next planet; the manager purchase and the tutorial gift
    /// pass false.
    /// </summary>
    public void UpdateCash(double amount, bool earned = true)
    {
        gameState.totalCash += amount;
        if (earned && amount > 0)
        {
            planetController.CurrentPlanet.planetEarnedSoFar += amount;
        }
    }

    /// <summary>
    /// Adds to the coins (a negative amount spends); the flag is kept for the callers.
    /// </summary>
    public void UpdateCoin(int amount, bool flag)
    {
        gameState.totalCoin += amount;
    }

    public void UpdateCashFromToolBoxMenu()
    {
        UpdateCash(Math.Max(1000000, gameState.totalCash));
    }

    public void UpdateCoinFromToolBoxMenu()
    {
        UpdateCoin(1000, true);
    }

    public void AddCashMultiplier()
    {
        gameState.cashMultiplier *= 2;
    }

    public void AddIdleCashMultiplier()
    {
        gameState.idleCashMultiplier *= 2;
    }

    int ActiveBoostMultiplier()
    {
        if (gameState.activeBooster == null)
        {
            return 1;
        }
        return gameState.activeBooster.GetMultiplierByType(gameState.activeBooster.type);
    }

    /// <summary>
    /// A timed income booster from Constants.storeItemWithTimes ({price, seconds, shown duration,
    /// multiplier}); key 8 is the free video booster. Bought while one runs, the time adds up and
    /// the larger multiplier stays.
    /// </summary>
    public void BuyBooster(int itemKey)
    {
        int[] item = Constants.storeItemWithTimes[itemKey];
        int price = item[0];
        if (gameState.totalCoin < price)
        {
            Facade.I.Popups.ShowOKPopup((price - gameState.totalCoin).ToString());
            return;
        }
        UpdateCoin(-price, true);

        PlanetInfo.PlanetBoosterType type = item[3] >= 50 ? PlanetInfo.PlanetBoosterType.Fifty :
            item[3] >= 10 ? PlanetInfo.PlanetBoosterType.Ten : PlanetInfo.PlanetBoosterType.Two;
        double now = UnixTimeNow();
        double start = now;
        if (gameState.activeBooster != null)
        {
            start = Math.Max(now, gameState.boosterEndTime);
            if (gameState.activeBooster.type > type)
            {
                type = gameState.activeBooster.type;
            }
        }
        gameState.boosterEndTime = start + item[1];

        gameState.activeBooster = new PlanetInfo.PlanetBooster(type, gameState.boosterEndTime - now);
        planetController.CurrentPlanet.planetBoostMultiplier = gameState.activeBooster.GetMultiplierByType(type);

        if (BoosterChangedEvent != null)
        {
            BoosterChangedEvent();
        }
    }

    /// <summary>
    /// Ends the booster when its time is up.
    /// </summary>
    void ExpireBooster()
    {
        if (gameState.activeBooster == null || gameState.boosterEndTime > UnixTimeNow())
        {
            return;
        }

        gameState.activeBooster = null;
        gameState.boosterEndTime = 0;
        foreach (PlanetInfo planet in planetController.Planets)
        {
            planet.planetBoostMultiplier = 1;
        }
        if (BoosterChangedEvent != null)
        {
            BoosterChangedEvent();
        }
    }

    /// <summary>
    /// Ends a booster that ran out while the game was away, keeping what it added over the plain
    /// rate up to its end for the pay of the time away.
    /// </summary>
    void ExpireBoosterAway()
    {
        double stopTime = planetController.CurrentPlanet.stopTime;
        double boostedSeconds = stopTime > 0 ? Math.Min(UnixTimeNow(), gameState.boosterEndTime) - stopTime : 0;
        double boostedRate = IdleRate();
        ExpireBooster();
        boostedAwayCash += Math.Max(0, boostedSeconds) * (boostedRate - IdleRate());
    }

    /// <summary>
    /// Seconds left on the booster; exactly 0 when none runs.
    /// </summary>
    public double GetBoostTime()
    {
        return Math.Max(0, gameState.boosterEndTime - UnixTimeNow());
    }

    public void ShowBoostPopup()
    {
        Facade.I.Popups.ShowBoostPopup(boostTimeNext ? 0 : boostCashAmount, GetBoostTime());
    }

    void OnWatchAd()
    {
        gui.BoostMine();
    }

    /// <summary>
    /// The shop tab, then the store tab (coins for cash or boosters) once the popup is on screen.
    /// </summary>
    public void ShowShopStorePopup(bool boosts)
    {
        // Subscribed first: without an intro animation the show event fires inside the call.
        Facade.I.Popups.PopupShowEvent += FillStore;
        Facade.I.Popups.ShowShopStorePopup(gameState.idleCashMultiplier, gameState.cashMultiplier, boosts, null);
    }

    void FillStore()
    {
        Facade.I.Popups.ShowStoreInShopStorePopup(gameState.totalCoin, IdleRate(), OnStoreItem);
    }

    /// <summary>
    /// storeItemPrices keys trade coins for seconds of idle income; storeItemWithTimes keys buy a
    /// booster. Short coins are refused with the coins popup.
    /// </summary>
    void OnStoreItem(int itemKey)
    {
        if (Constants.storeItemPrices.ContainsKey(itemKey))
        {
            int[] item = Constants.storeItemPrices[itemKey];
            if (gameState.totalCoin < item[0])
            {
                Facade.I.Popups.ShowOKPopup((item[0] - gameState.totalCoin).ToString());
                return;
            }
            UpdateCoin(-item[0], true);
            UpdateCash(IdleRate() * item[1]);
        }
        else if (Constants.storeItemWithTimes.ContainsKey(itemKey))
        {
            BuyBooster(itemKey);
        }
    }

    void ShowSpecialDealPopup()
    {
        Facade.I.Popups.ShowSpecialDealPopup(delegate (SpecialDealPopup.Result result)
        {
            if (result == SpecialDealPopup.Result.GetDeal)
            {
                specialDealButton.gameObject.SetActive(false);
            }
        });
    }

    #endregion Cash, coins, boosters

    #region Launch pad and rocket

    LaunchPadUpgradeConfig LaunchPadConfig
    {
        get { return planetController.CurrentPlanetConfigs.launchPadUpgradeConfig; }
    }

    double RocketCapacityAt(int level)
    {
        return launchPadBase.rocketCapacity * Math.Pow(LaunchPadConfig.capacityCoefficient, level - 1);
    }

    double RocketLoadPerSecAt(int level)
    {
        return launchPadBase.rocketLoadPerSec * Math.Pow(LaunchPadConfig.loadPerSecCoefficient, level - 1);
    }

    double RocketSpeedAt(int level)
    {
        return Math.Min(LaunchPadConfig.maxRocketSpeed, LaunchPadConfig.rocketSpeedStep * (level - 1));
    }

    /// <summary>
    /// The rocket timer's fill time, which LaunchPadTimerController takes from here: the wait minus
    /// twice the rocket speed. A quick rocket waits one sixth of it minus twice the speed, at least
    /// 2; with a wait of 60 and a speed of 4 this gives 10 - 8 = 2.
    /// </summary>
    public double RocketWaitSeconds(double rocketSpeed)
    {
        if (gameState.isQuickRocket)
        {
            double quick = Constants.rocketWaitTime / 6 - 2 * rocketSpeed;
            return Math.Max(2, quick);
        }
        return Constants.rocketWaitTime - 2 * rocketSpeed;
    }

    /// <summary>
    /// Loaded over the normal wait, so a quick rocket's shorter wait does not shrink its load.
    /// </summary>
    double RocketLoadAt(int level)
    {
        double wait = Constants.rocketWaitTime - 2 * RocketSpeedAt(level);
        return Math.Min(RocketCapacityAt(level) * gameState.launchPadData.rocketCount, RocketLoadPerSecAt(level) * wait);
    }

    double TransportAt(int level)
    {
        return RocketLoadAt(level) / (RocketWaitSeconds(RocketSpeedAt(level)) + RocketLightSeconds);
    }

    void ApplyLaunchPadLevel(int level)
    {
        LaunchPadData data = gameState.launchPadData;
        data.baseAmount = level;
        data.rocketCapacity = RocketCapacityAt(level);
        data.rocketLoadPerSec = RocketLoadPerSecAt(level);
        data.rocketSpeed = RocketSpeedAt(level);
        data.coefficient = LaunchPadConfig.costCoefficient;
        planetController.CurrentPlanet.launchPadLevel = level;
    }

    void StoreLaunchPad(PlanetInfo planet)
    {
        planet.launchPadLevel = gameState.launchPadData.baseAmount;
        planet.launchPadProfit = gameState.launchPadData.launchPadProfit;
    }

    double LaunchPadLevelPrice()
    {
        return launchPadBase.launchPadCost * Math.Pow(LaunchPadConfig.costCoefficient, gameState.launchPadData.baseAmount - 1);
    }

    int LaunchPadLevelsToBuy()
    {
        LaunchPadData data = gameState.launchPadData;
        int remaining = Constants.launchPadMaxLevel - data.baseAmount;
        data.numCanAfford = LevelsAffordable(LaunchPadLevelPrice(), LaunchPadConfig.costCoefficient, gameState.totalCash, remaining);
        if (remaining <= 0)
        {
            return 0;
        }
        int count = gameState.amountMultiplier == 0 ? Math.Max(1, data.numCanAfford) : gameState.amountMultiplier;
        return Math.Min(count, remaining);
    }

    double GetLaunchPadCost(int count)
    {
        return count > 0 ? LevelsCost(LaunchPadLevelPrice(), LaunchPadConfig.costCoefficient, count) : double.MaxValue;
    }

    /// <summary>
    /// 20 coins for every bonus band edge the purchase reaches.
    /// </summary>
    int GetLaunchPadBonusCoin(int level, int count)
    {
        HashSet<int> edges = new HashSet<int>();
        foreach (int[] band in Constants.launchPadBonusLevelAmounts.Values)
        {
            edges.Add(band[0]);
            edges.Add(band[1]);
        }
        int coins = 0;
        foreach (int edge in edges)
        {
            if (level < edge && level + count >= edge)
            {
                coins += LaunchPadBonusCoins;
            }
        }
        return coins;
    }

    public double GetLaunchPadTotalTransport()
    {
        return TransportAt(gameState.launchPadData.baseAmount);
    }

    public double GetLaunchIdlePadTotalTransport()
    {
        return TransportAt(gameState.launchPadData.baseAmount);
    }

    /// <summary>
    /// When the rocket timer fills, the rocket ships what the pad holds, up to its load, as cash.
    /// </summary>
    bool OnRocketTimer(LaunchPadTimerController.Result result)
    {
        if (result == LaunchPadTimerController.Result.ProgressRotationFinish)
        {
            LaunchPadData data = gameState.launchPadData;
            double shipped = Math.Min(data.launchPadProfit, RocketLoadAt(data.baseAmount));
            if (shipped > 0)
            {
                data.launchPadProfit -= shipped;
                data.rocketProfit = shipped;
                UpdateCash(shipped);
                flyingRocket.launch();
                launchPad.EnableLaunchPadProfitPanel(data.launchPadProfit > 0);
            }
        }
        return true;
    }

    /// <summary>
    /// The rocket and the carrier take the times of the pad's rocket speed: when quick rockets end
    /// with mine #12, and after a pad upgrade or a planet switch.
    /// </summary>
    public void UpdateRocketComingTime()
    {
        launchPadTimerController.UpdateRotationTime((float)gameState.launchPadData.rocketSpeed);
        odeeController.UpdateOdeeMoveTime((float)gameState.launchPadData.rocketSpeed);
    }

    public void ShowLaunchPadPopup()
    {
        ShowLaunchPadInfoPopup(true);
    }

    public void UpdateLaunchPadPopup()
    {
        ShowLaunchPadInfoPopup(false);
    }

    void ShowLaunchPadInfoPopup(bool show)
    {
        LaunchPadData data = gameState.launchPadData;
        int level = data.baseAmount;
        int count = LaunchPadLevelsToBuy();
        int target = level + count;
        bool isMax = level >= Constants.launchPadMaxLevel;
        double cost = isMax ? 0 : GetLaunchPadCost(count);
        bool afford = !isMax && count > 0 && cost <= gameState.totalCash;
        data.coin = GetLaunchPadBonusCoin(level, count);
        double transport = TransportAt(level);

        if (show)
        {
            Facade.I.Popups.ShowLaunchPadInfoPopup(cost, launchPadController.LaunchPadFillerBarAmount, data.coin, level, count,
                RocketCapacityAt(level), RocketCapacityAt(target), transport, TransportAt(target) - transport,
                RocketLoadPerSecAt(level), RocketLoadPerSecAt(target), RocketSpeedAt(level), RocketSpeedAt(target), afford, isMax,
                OnLaunchPadPopupResult);
        }
        else
        {
            Facade.I.Popups.UpdateLaunchPadInfoPopup(cost, launchPadController.LaunchPadFillerBarAmount, data.coin, level, count,
                RocketCapacityAt(level), RocketCapacityAt(target), transport, TransportAt(target) - transport,
                RocketLoadPerSecAt(level), RocketLoadPerSecAt(target), RocketSpeedAt(level), RocketSpeedAt(target), afford, isMax);
        }
    }

    void OnLaunchPadPopupResult(LaunchPadInfoPopup.Result result)
    {
        if (result == LaunchPadInfoPopup.Result.LaunchPadUpgradeButton)
        {
            BuyLaunchPadLevels();
        }
    }

    /// <summary>
    /// Charges and raises the pad's level; refused when cash is short or the pad is at its top.
    /// </summary>
    void BuyLaunchPadLevels()
    {
        LaunchPadData data = gameState.launchPadData;
        int level = data.baseAmount;
        int count = LaunchPadLevelsToBuy();
        double cost = GetLaunchPadCost(count);
        if (count <= 0 || cost > gameState.totalCash)
        {
            return;
        }

        int coins = GetLaunchPadBonusCoin(level, count);
        UpdateCash(-cost, false);
        ApplyLaunchPadLevel(level + count);
        UpdateCoin(coins, true);
        UpdateRocketComingTime();

        UpdateLaunchPadUI();
        UpdateLaunchPadPopup();

        if (gameState.tutorialStep == TutorialStep.Upgrade_Launchpad)
        {
            NextTutorial();
        }
    }

    public void UpdateLaunchPadUI()
    {
        LaunchPadData data = gameState.launchPadData;
        int count = LaunchPadLevelsToBuy();
        double cost = GetLaunchPadCost(count);
        launchPadController.SetLaunchPadButtonText(data.baseAmount, gameState.amountMultiplier, cost, count > 0 && cost <= gameState.totalCash);
    }

    #endregion Launch pad and rocket

    #region Tutorial and navigation

    /// <summary>
    /// Moves to the next step and opens it. A drill-bot tap passes false: the bot is on its way,
    /// so the step opens once a drill cycle has played out, if it is still current then.
    /// </summary>
    public void NextTutorial(bool open = true)
    {
        if (gameState.tutorialStep == TutorialStep.Done)
        {
            return;
        }
        gameState.tutorialStep++;
        if (gameState.tutorialStep == TutorialStep.Buy_First_Shaft)
        {
            gameState.tutorialStep++;
        }

        if (open)
        {
            OpenTutorialStep();
        }
        else
        {
            StartCoroutine(OpenTutorialLater(gameState.tutorialStep));
        }
    }

    IEnumerator OpenTutorialLater(TutorialStep step)
    {
        yield return new WaitForSeconds(2 * BotMoveSeconds + BotDrillSeconds);
        if (gameState.tutorialStep == step)
        {
            OpenTutorialStep();
        }
    }

    /// <summary>
    /// HighGUI.OpenTutorial, plus the launch pad highlight for its lesson and the helicopter's first
    /// flight once the buttons show.
    /// </summary>
    void OpenTutorialStep()
    {
        gui.OpenTutorial();

        TutorialStep step = gameState.tutorialStep;
        if (step == TutorialStep.Activate_Boss && gameState.totalCash >= BossHintCash)
        {
            bossHintShown = true;
        }
        if (step == TutorialStep.Upgrade_Launchpad)
        {
            ParallaxScrolling.ScrollToLaunchPad();
            launchPadController.ShowLaunchPadUpgradeTutorial(true);
        }
        if (step >= TutorialStep.Activate_Boss && !helicopterFlying)
        {
            helicopterFlying = true;
            helicopterController.MoveRight();
        }
    }

    public void ActivateNextMineTutorial()
    {
        OpenTutorialStep();
    }

    public void UpdateMineLocation()
    {
        ParallaxScrolling.ScrollToShaft(NextShaftIndex());
    }

    int NextShaftIndex()
    {
        return Math.Min(GetUnlockedShaftCount(), Businesses.Length - 1);
    }

    void OnBottomUi(BottomUI.Result result)
    {
        if (result == BottomUI.Result.LaunchpadButton)
        {
            ParallaxScrolling.ScrollToLaunchPad();
        }
        else
        {
            ParallaxScrolling.ScrollToShaft(NextShaftIndex());
        }
    }

    public void ShowWaitForRocketTutorial(bool show)
    {
        launchPadController.ShowWaitForRocketTutorial(show);
    }

    public void ShowLaunchPadUpgradeTutorial(bool show)
    {
        launchPadController.ShowLaunchPadUpgradeTutorial(show);
    }

    public void ShowLaunchPadAlert(bool show)
    {
        launchPadController.ShowLaunchPadAlert(show);
    }

    #endregion Tutorial and navigation

    #region Misc

    public void ResetMoreGameBadge()
    {
        gameState.moreGamesBadgeReset = true;
    }

    public Font GetFont()
    {
        return font;
    }

    public IEnumerator Wait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }

    #endregion Misc
}
