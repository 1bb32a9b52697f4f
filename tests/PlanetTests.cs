/*
 * Checks planet travel, the galaxy map, blowing up a planet and saving planets, through the
 * headless Play helpers. Tests put cash and planetEarnedSoFar straight into GameState and the
 * current PlanetInfo, open popups by sending GameController messages, and tap rows found by scene
 * path. Row and Item build paths under the open GalaxyMapPopup or BlowUpPopup, so they assert that
 * popup is on screen. Travel and OpenBlowUp leave a second of frames after each action so popups
 * can open or close before the next lookup. Most tests end with NoErrors, which fails on any
 * caught exception or logged error line.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests
{
    /// <summary>
    /// Returns the controller so a test can read CurrentPlanetId and PlanetIndex from it directly.
    /// </summary>
    static GameController NewGame()
    {
        GameController game = Play.NewGame();
        Play.AgreePrivacy();
        return game;
    }

    /// <summary>
    /// Rows are named by planet index, with GalaxyMapDetails0 being the planet the player starts
    /// on. The path is looked up on each call, so it follows a popup that OpenMap opened again.
    /// </summary>
    static string Row(int planet) => Play.PopupPath<GalaxyMapPopup>() + "/container/GalaxyMapDetails" + planet;

    /// <summary>The galaxy map button; the popup shows once the one on screen (the tutorial's) has gone.</summary>
    static void OpenMap()
    {
        Play.Send("GameController", "ShowGalaxyMapPopup");
        // The second of frames is what lets the popup appear; a lookup right after the send could
        // find no GalaxyMapPopup.
        Play.Wait(1);
    }

    /// <summary>Opens the galaxy map and presses a planet's conquer/travel button.</summary>
    static void Travel(int planet)
    {
        OpenMap();
        // With enough earnings and cash, the press charges the price and switches planet, and the
        // wait lets the map close.
        Play.Tap(Row(planet) + "/unlockButton");
        Play.Wait(1);
    }

    /// <summary>
    /// Planets is indexed by planet id, so PlanetAt(1) is the planet that Travel(1) goes to and
    /// that Play.Planet points at afterwards.
    /// </summary>
    static PlanetInfo PlanetAt(int planet) => Play.Game.planetController.Planets[planet];

    static void OpenBlowUp()
    {
        // Send runs one frame, enough for ToolBoxMenuPopup to be found before its blow-up button
        // is tapped.
        Play.Send("GameController", "OpenMenu");
        Play.Tap(Play.PopupPath<ToolBoxMenuPopup>() + "/blowupButton");
        Play.Wait(1);
    }

    static string Item(int planet) => Play.PopupPath<BlowUpPopup>() + "/container/PlanetBlowUpItem" + planet;

    [Fact]
    public void UnlockingThePlanetChargesAndSwitchesToIt()
    {
        GameController game = NewGame();
        // 60e6 cash and 150e6 earned on the first planet allow planet 1's unlock. About 10e6 is
        // left after it, so the price is 50e6.
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        Travel(1);

        Assert.Null(Play.Popup<GalaxyMapPopup>());
        Assert.False(PlanetAt(1).planetLocked);
        // The upper bound leaves room for income earned in the frames after the purchase.
        Assert.InRange(Play.State.totalCash, 10e6, 10e6 + 1000);
        Assert.Equal(1, game.CurrentPlanetId);
        Assert.Equal(1, Play.State.currentPlanetId);
        Assert.Equal(1, game.PlanetIndex);
        // Assert.Same shows that the current planet is the very PlanetInfo held in Planets.
        Assert.Same(PlanetAt(1), Play.Planet);
        Play.NoErrors();
    }

    [Fact]
    public void GalaxyGlintStaysOffUntilAPlanetIsAffordableThenMoves()
    {
        GameController game = NewGame();
        // The glint image is read by name from gui through Headless.Get; it stays off while no
        // planet can be bought.
        var glint = (Image)Headless.Get(game.gui, "galaxyGlintImage");
        Play.Wait(1);
        Assert.False(glint.enabled);
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        Play.Wait(1);
        Assert.True(glint.enabled);
        // Once on, the glint moves: its x differs 0.2 s later.
        float x = glint.transform.localPosition.x;
        Play.Wait(0.2f);
        Assert.NotEqual(x, glint.transform.localPosition.x);
    }

    [Fact]
    public void UnlockNeedsEarningsAndCash()
    {
        NewGame();
        Play.State.totalCash = 60e6;
        // Cash is enough here and only the earnings are short, since 90e6 fails where 150e6 passes
        // in the other tests.
        Play.Planet.planetEarnedSoFar = 90e6;
        OpenMap();
        // Not earned enough on the planet before: an error line, no unlock.
        Play.Tap(Row(1) + "/unlockButton");
        // ScreenTexts lists each active text as "path: text", so the error is matched by its row
        // path and the start of the message.
        Assert.Contains(Headless.ScreenTexts(), t => t.StartsWith(Row(1) + "/errorText: Keep mining on Terra! "));
        Assert.True(PlanetAt(1).planetLocked);
        Assert.Equal(0, Play.State.currentPlanetId);
        // The planet after it and the one the player is on cannot be pressed.
        Assert.False(Headless.Tap(Play.Find(Row(2) + "/unlockButton")));
        Assert.False(Headless.Tap(Play.Find(Row(0) + "/unlockButton")));
        Play.Tap(Play.PopupPath<GalaxyMapPopup>() + "/closeButton");

        // Earned enough, but the cash is short of the cost.
        Play.State.totalCash = 40e6;
        // 40e6 is below the 50e6 price traced in the unlock test. This button does not react at
        // all, unlike the earnings case, which reports an error.
        Play.Planet.planetEarnedSoFar = 150e6;
        OpenMap();
        Assert.False(Headless.Tap(Play.Find(Row(1) + "/unlockButton")));
        Assert.True(PlanetAt(1).planetLocked);
        Assert.InRange(Play.State.totalCash, 40e6, 40e6 + 1000);
        Play.NoErrors();
    }

    [Fact]
    public void TravellingBackKeepsEachPlanetsMines()
    {
        GameController game = NewGame();
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        Play.Wait(1);
        Play.Tap("Mines/Mine1/buyBtn");
        Play.Wait(1);
        // Holding the upgrade button for 2 seconds before letting go can buy more than one level,
        // so the level is only checked to be above 1.
        Play.Send(Play.PopupPath<MineInfoPopup>(), "UpgradeButtonPointerDown");
        Play.Wait(2);
        Play.Send(Play.PopupPath<MineInfoPopup>(), "UpgradeButtonPointerUp");
        int level = Play.Mine(0).baseAmount;
        Assert.True(level > 1);
        // Booster and automatic are set directly, as a hired manager would set them, so their
        // return after travel can be checked.
        Play.Mine(0).booster = Business.ManagerType.DrillingSpeedBoost;
        Play.Mine(0).automatic = true;
        Play.Tap(Play.PopupPath<MineInfoPopup>() + "/okButton");

        // The new planet's first mine is its own, at level 1 with no manager.
        Travel(1);
        Assert.Equal(1, Play.Mine(0).baseAmount);
        Assert.Equal(Business.ManagerType.None, Play.Mine(0).booster);
        Travel(0);

        Assert.Equal(0, game.CurrentPlanetId);
        Assert.Equal(level, Play.Mine(0).baseAmount);
        Assert.Equal(Business.ManagerType.DrillingSpeedBoost, Play.Mine(0).booster);
        // The mine label is rebuilt from the restored state on return, so the saved level shows in
        // its text.
        Assert.Contains("Mines/Mine1/currentMineLabel: Mine 1\nLevel " + level, Headless.ScreenTexts());
        Play.NoErrors();
    }

    /// <summary>
    /// Counts the DrillButtController components under a mine, one per drill bot.
    /// </summary>
    static int Bots(int mine) => Play.Find("Mines/Mine" + mine).GetComponentsInChildren<DrillButtController>().Length;

    [Fact]
    public void TravelLeavesTheOldBotsAndBossBehind()
    {
        NewGame();
        Play.State.tutorialStep = GameController.TutorialStep.Done;
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        // Level 20 gives the first mine two bots once the restart rebuilds the scene from these
        // values; mines 2 and 3 are built at level 1.
        Play.Mine(0).baseAmount = 20;
        Play.Mine(0).booster = Business.ManagerType.DrillingSpeedBoost;
        Play.Mine(0).automatic = true;
        Play.Mine(1).baseAmount = Play.Mine(2).baseAmount = 1;
        Play.Restart();
        Assert.Equal(2, Bots(1));

        // On the new planet the first mine is level 1 again and has no manager.
        Travel(1);
        double cash = Play.State.totalCash;
        Play.Wait(30);
        // One bot, waiting for a tap: nothing is mined.
        Assert.Equal(1, Bots(1));
        Assert.Equal(cash, Play.State.totalCash);
        Assert.Equal(0, Play.Mine(0).shaftProfit);

        // Back home from a mine with bots of its own, the mines built there show again.
        Play.Mine(0).baseAmount = 20;
        Play.Restart();
        Travel(0);
        // Mine 3 was built only on the home planet, so its panel showing means the home layout
        // came back; after a second, the home mine has its two bots again.
        Assert.True(Play.Find("Mines/Mine3").activeInHierarchy);
        Play.Wait(1);
        Assert.Equal(2, Bots(1));
        Play.NoErrors();
    }

    [Fact]
    public void LeavingWithABoosterKeepsThePlainRate()
    {
        NewGame();
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        Play.Wait(1);
        // The plain rate is read before any booster; BuyBooster(4) then doubles it.
        double plain = Play.Planet.totalExtractionPerSec;
        Play.State.totalCoin = 100;
        Play.Game.BuyBooster(4);
        Play.Wait(1);
        Assert.Equal(2 * plain, Play.Planet.totalExtractionPerSec, 6);
        Travel(1);
        // The rate stored on planet 0 after leaving is the unboosted one.
        Assert.Equal(plain, PlanetAt(0).totalExtractionPerSec, 6);
        Play.NoErrors();
    }

    [Fact]
    public void MenuGlintsOnceABlowUpIsAffordable()
    {
        GameController game = NewGame();
        Image glint = (Image)Headless.Get(game.gui, "menuGlintImage");
        Play.Send("GameController", "OpenMenu");
        // The menu is opened and closed once before the check, so the glint starts off.
        Play.Tap(Play.PopupPath<ToolBoxMenuPopup>() + "/closeButton");
        Play.Wait(1);
        Assert.False(glint.enabled);
        // 2.05e9 cash is above the 1 billion blow-up price that BlowUpIsRefused shows.
        Play.State.totalCash = 2.05e9;
        Play.Wait(1);
        Assert.True(glint.enabled);
        Play.NoErrors();
    }

    [Fact]
    public void CollectingPaysOtherPlanetsIdleCashTwice()
    {
        NewGame();
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        // Travelling to planet 1 and back leaves planet 1 with a stopTime, from which its idle
        // seconds are counted.
        Travel(1);
        Travel(0);
        PlanetInfo rubis = PlanetAt(1);
        // A fixed 10 per second makes the expected pay easy to work out.
        rubis.totalExtractionPerSec = 10;

        // Idle for up to 120 s pays nothing.
        Headless.Pass(100);
        OpenMap();
        string collect = Play.PopupPath<GalaxyMapPopup>() + "/collectButton";
        // The collect button does not react after only 100 s.
        Assert.False(Headless.Tap(Play.Find(collect)));
        Play.Tap(Play.PopupPath<GalaxyMapPopup>() + "/closeButton");

        Headless.Pass(100);
        OpenMap();
        // Idle seconds are read from stopTime just before collecting, and the pay is twice the
        // rate times those seconds. For example, 200 s at 10 per second pays 2 × 10 × 200 = 4000.
        double secondsIdle = GameController.UnixTimeNow() - rubis.stopTime;
        double cash = Play.State.totalCash;
        Play.Tap(collect);
        Play.Wait(1);
        // The upper slack of 50 covers income earned during the wait after the tap.
        Assert.InRange(Play.State.totalCash - cash, 2 * 10 * secondsIdle - 1, 2 * 10 * secondsIdle + 50);
        Assert.Null(Play.Popup<GalaxyMapPopup>());
        // The stop times start over, so the same time is not paid again.
        Assert.InRange(GameController.UnixTimeNow() - rubis.stopTime, 0, 2);
        Play.NoErrors();
    }

    [Fact]
    public void BlowUpResetsThePlanetWithAHigherMultiplier()
    {
        GameController game = NewGame();
        // 1.5e9 minus the 1 billion price leaves 0.5e9, the amount checked below.
        Play.State.totalCash = 1.5e9;
        Play.Mine(0).baseAmount = 20;
        Play.Mine(1).baseAmount = 5;
        OpenBlowUp();
        // Selecting the planet row shows its item content, whose blow-up button then resets the
        // planet.
        Play.Tap(Item(0) + "/planetButton");
        Play.Tap(Item(0) + "/itemContent/blowUpButton");
        Play.Wait(1);

        Assert.Null(Play.Popup<BlowUpPopup>());
        Assert.Equal(1, Play.Planet.multipliedCount);
        Assert.InRange(Play.State.totalCash, 0.5e9, 0.5e9 + 1000);
        // The reset puts the first mine back at level 1 and unbuilds mine 2, which reads as level
        // 0.
        Assert.Equal(1, Play.Mine(0).baseAmount);
        Assert.Equal(0, Play.Mine(1).baseAmount);
        Assert.Equal(0, game.CurrentPlanetId);
        // The first mine pays twice what it paid before any blow-up.
        Assert.Equal(20, Play.Game.GetMineCapacityForNext(0));
        Play.NoErrors();
    }

    [Fact]
    public void AfterABlowUpAMineWithoutABossMinesOnlyWhenTapped()
    {
        NewGame();
        // 2000 cash covers mine 2 and its boss, which the mine tests price at 800 and 1200.
        Play.State.totalCash = 2000;
        Play.Wait(1);
        Play.Tap("Mine2/locked/buyBtn2");
        Play.Wait(0.5f);
        Play.HireManager(1);
        // The blow-up below resets mine 2 as well, taking its boss with it.
        Play.State.totalCash = 1.5e9;
        Play.Mine(0).baseAmount = 20;
        OpenBlowUp();
        Play.Tap(Item(0) + "/planetButton");
        Play.Tap(Item(0) + "/itemContent/blowUpButton");
        Play.Wait(1);

        // Built again and upgraded x10, the mine gets more bots, which wait for a tap.
        Play.Tap("Mine2/locked/buyBtn2");
        Play.Wait(0.5f);
        Play.Tap("Mine2/buyBtn");
        Play.Wait(0.5f);
        // One tap moves the multiplier from x1 to x10, so the upgrade takes the rebuilt mine from
        // 1 to 11.
        Play.Tap(Play.PopupPath<MineInfoPopup>() + "/amountMultiplierButton");
        Play.PressUpgrade(Play.PopupPath<MineInfoPopup>());
        Play.Tap(Play.PopupPath<MineInfoPopup>() + "/okButton");
        Assert.Equal(11, Play.Mine(1).baseAmount);
        Play.Wait(30);
        Assert.True(Bots(2) > 1);
        // With no boss after the blow-up, the shaft and the launch pad stay at 0 through 30 s
        // without taps.
        Assert.Equal(0, Play.Mine(1).shaftProfit);
        Assert.Equal(0, Play.State.launchPadData.launchPadProfit);
        Play.NoErrors();
    }

    [Fact]
    public void BlowUpIsRefusedWhenUnaffordableOrMaxed()
    {
        NewGame();
        // 0.9e9 is short of the 1 billion price, so the blow-up press changes nothing and the
        // popup stays open.
        Play.State.totalCash = 0.9e9;
        Play.Mine(0).baseAmount = 20;
        OpenBlowUp();
        Play.Tap(Item(0) + "/planetButton");
        string popup = Play.PopupPath<BlowUpPopup>();
        Assert.Contains(popup + "/blowUpCostText: 1 billion", Headless.ScreenTexts());
        // The text shows the current and the next entry of incomeMultipliers: 1x now, 2x after the
        // first blow-up.
        Assert.Contains(popup + "/incomeMultiplierText: 1x → 2x", Headless.ScreenTexts());
        Play.Tap(Item(0) + "/itemContent/blowUpButton");
        Assert.NotNull(Play.Popup<BlowUpPopup>());
        Assert.Equal(0, Play.Planet.multipliedCount);
        Assert.Equal(20, Play.Mine(0).baseAmount);
        Play.Tap(Play.PopupPath<BlowUpPopup>() + "/closeButton");
        Play.Wait(1);

        // At the last multiplier there is nothing left to blow up, whatever the cash.
        Play.State.totalCash = 1e20;
        // multipliedCount at the last index of incomeMultipliers hides the blow-up button and the
        // cost text. Both sides of the text then show 16x, and the count reads 4, so the array has
        // five entries.
        Play.Planet.multipliedCount = Play.Planet.incomeMultipliers.Length - 1;
        OpenBlowUp();
        Play.Tap(Item(0) + "/planetButton");
        Assert.False(Play.Find(Item(0) + "/itemContent/blowUpButton").activeInHierarchy);
        Assert.DoesNotContain(Headless.ScreenTexts(), t => t.Contains("/blowUpCostText: "));
        Assert.Contains(Play.PopupPath<BlowUpPopup>() + "/incomeMultiplierText: 16x → 16x", Headless.ScreenTexts());
        Assert.Equal(4, Play.Planet.multipliedCount);

        // A locked planet leads to the galaxy map.
        Play.Tap(Item(1) + "/planetButton");
        Play.Wait(1);
        Assert.NotNull(Play.Popup<GalaxyMapPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void PlanetsAreSavedWithTheGame()
    {
        NewGame();
        Play.State.totalCash = 60e6;
        Play.Planet.planetEarnedSoFar = 150e6;
        // Level 7 on the first mine and multipliedCount 2 are set on planet 0 before travel, to be
        // checked after the restart.
        Play.Mine(0).baseAmount = 7;
        Play.Planet.multipliedCount = 2;
        Travel(1);

        // Restart quits, which saves, then starts again on the same save folder, and the game
        // comes back on planet 1.
        GameController game = Play.Restart();
        Assert.Equal(1, game.CurrentPlanetId);
        Assert.Same(PlanetAt(1), Play.Planet);
        Assert.False(PlanetAt(1).planetLocked);
        Assert.Equal(7, PlanetAt(0).businessConfig[0].baseAmount);
        Assert.Equal(2, PlanetAt(0).multipliedCount);
        // The current planet's first mine is its own, at level 1, kept apart from planet 0's
        // stored businessConfig.
        Assert.Equal(1, Play.Mine(0).baseAmount);
        Play.NoErrors();
    }
}
