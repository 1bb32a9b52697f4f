using System;

/// <summary>
/// Everything about the player's progress that is not per planet. PersistancePays saves it with
/// BinaryFormatter, so every field is a plain serializable value; the planets travel inside
/// planetConfigJSON. The initial values are those of a new game.
/// </summary>
[Serializable]
public class GameState
{
    public double totalCash = 0;
    /// <summary>
    /// A new game starts with enough coins for the store booster the arrow tutorial points at.
    /// </summary>
    public int totalCoin = 100;
    /// <summary>
    /// Levels bought per upgrade: 1, 10 or 100; 0 means "as many as cash allows" (Max).
    /// </summary>
    public int amountMultiplier = 1;
    public GameController.TutorialStep tutorialStep = GameController.TutorialStep.Welcome;
    public TutorialController.Arrowtutorial arrowTutorial = TutorialController.Arrowtutorial.ShowMineInfoPopup;
    public bool audioOn = true;
    public bool sfxOn = true;
    public LocalizationService.Language language = LocalizationService.Language.EN;
    public int currentPlanetId = 0;
    public LaunchPadData launchPadData = new LaunchPadData();
    /// <summary>
    /// Rockets come six times as often until mine #12 is bought.
    /// </summary>
    public bool isQuickRocket = true;
    public bool pushNotifRegistered = false;
    /// <summary>
    /// Seconds left on the welcome deal (three days).
    /// </summary>
    public double welcomeTime = 3 * DiggerJConstants.Constants.dayInSeconds;
    /// <summary>
    /// Unix time the deal timer counts from. GameController moves it to the save time on every
    /// save, so the next start only takes off the time spent away.
    /// </summary>
    public double gameFirstLaunchTime = GameController.UnixTimeNow();
    public bool isWelcomPackBought = false;
    public int videoWatched = 0;
    public bool tutorialBoosterItemUsed = false;
    public bool trackFacebookOff = false;
    public int cashMultiplier = 1;
    public int idleCashMultiplier = 1;
    public string planetConfigJSON = string.Empty;

    /// <summary>
    /// The timed income booster that runs, or null; it ends at boosterEndTime (Unix seconds).
    /// </summary>
    public PlanetInfo.PlanetBooster activeBooster;
    public double boosterEndTime;
    /// <summary>
    /// Set once the player has opened "more games", which clears its badge for good.
    /// </summary>
    public bool moreGamesBadgeReset = false;
}
