/*
 * Drives the game through the Play and Headless helpers to test startup, saving, popup queueing
 * and pause/resume. Each test taps scene paths, waits, then checks Play.State, popups and the
 * screen text that Play.Screen returns. LoadedGame builds a game past every tutorial flag and
 * restarts it, and TutorialTests reuses it. Every test ends with Play.NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{

    /// <summary>A saved game past the tutorial, started again (the helicopter flies, no lesson popups).</summary>
    internal static GameController LoadedGame()
    {
        // The privacy agreement comes first, then the tutorial flags and 1000 cash are set on the
        // live state. Play.Restart returns the GameController that callers use, with those values
        // applied.
        Play.NewGame();
        Play.AgreePrivacy();
        Play.State.tutorialStep = GameController.TutorialStep.Done;
        Play.State.arrowTutorial = TutorialController.Arrowtutorial.Done;
        Play.State.tutorialBoosterItemUsed = true;
        Play.State.totalCash = 1000;
        return Play.Restart();
    }

    [Fact]
    public void NewGameStartsWithTheHud()
    {
        GameController game = Play.NewGame();
        Assert.True(game.loaded);
        // A fresh game shows the privacy popup before anything else, so AgreePrivacy must run
        // before the HUD is read.
        Assert.NotNull(Play.Popup<ConfirmPrivacyPopup>());
        Play.AgreePrivacy();
        string screen = Play.Screen();
        // The diamond count is formatted with "n0" (no decimals), while the cash line at the later
        // check uses "N", which has two decimals, matching the "0.00" expected here.
        Assert.Contains("GameController/diamondText: " + game.gameState.totalCoin.ToString("n0"), screen);
        Assert.Contains("GameController/totalText: 0.00", screen);
        Assert.Contains("GameController/totalExtractionPerSecText: 1.67", screen);
        Assert.Contains("Mine 1", screen);

        // The HUD follows the cash the first drill cycle and rocket bring.
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        // The Welcome alert has to be dismissed before the drill button is tapped; the 40-unit
        // wait covers a drill cycle and a rocket.
        Play.Tap("Mine1/drillButt");
        Play.Wait(40);
        Assert.True(Play.State.totalCash > 0);
        Assert.Contains("GameController/totalText: " + Play.State.totalCash.ToString("N"), Play.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void QuitSavesAndTheNextStartLoadsIt()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        // Three taps seven units apart and a 30-unit wait earn enough cash for one mine upgrade,
        // which takes baseAmount to 2.
        for (int i = 0; i < 3; i++)
        {
            Play.Tap("Mine1/drillButt");
            Play.Wait(7);
        }
        Play.Wait(30);
        Play.Tap("Mine1/buyBtn");
        Play.PressUpgrade(Play.PopupPath<MineInfoPopup>());
        double cash = Play.State.totalCash;
        GameController.TutorialStep step = Play.State.tutorialStep;
        Assert.Equal(2, Play.Mine(0).baseAmount);

        Play.Restart();
        Assert.True(Play.Game.loaded);
        Assert.Equal(2, Play.Mine(0).baseAmount);
        Assert.Equal(step, Play.State.tutorialStep);
        // The range allows up to one unit of cash earned between the snapshot and the reload.
        Assert.InRange(Play.State.totalCash, cash, cash + 1);
        // No privacy popup on the second start shows that the agreement was kept across the
        // restart.
        Assert.Null(Play.Popup<ConfirmPrivacyPopup>());
        Assert.Contains("Mines/Mine1/currentMineLabel: Mine 1\nLevel 2", Play.Screen());
        Play.NoErrors();
    }

    [Fact]
    public void PopupsQueueBehindTheMaskAndHideTheHelicopter()
    {
        GameController game = LoadedGame();
        // Both objects are captured once, so the same instances are checked as popups open and
        // close.
        GameObject mask = game.gui.mask, helicopter = game.helicopterController.gameObject;
        Assert.True(helicopter.activeSelf);
        Assert.False(mask.activeSelf);

        Play.Tap("LaunchPad/padButton");
        Play.Wait(0.5f);
        Assert.NotNull(Play.Popup<LaunchPadInfoPopup>());
        Assert.True(mask.activeSelf);
        Assert.False(helicopter.activeSelf);

        // A second popup waits for the first to hide, then takes its place.
        Play.Tap("Mine1/buyBtn");
        Play.Wait(0.5f);
        Assert.Null(Play.Popup<LaunchPadInfoPopup>());
        Assert.NotNull(Play.Popup<MineInfoPopup>());
        Assert.True(mask.activeSelf);

        Play.Tap(Play.PopupPath<MineInfoPopup>() + "/okButton");
        Play.Wait(0.5f);
        Assert.Null(Play.Popup<MineInfoPopup>());
        Assert.False(mask.activeSelf);
        Assert.True(helicopter.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void PauseSavesAndResumePaysTheTimeAway()
    {
        LoadedGame();
        Play.State.totalCash = 1234;
        // Pausing writes the save, which PersistancePays.Load reads back with the cash set above.
        Headless.Pause(true);
        Assert.Equal(1234, PersistancePays.Load().totalCash);

        // Headless.Pass moves 600 units of time while paused; resuming should pay for that time
        // and open WelcomeBackPopup.
        Headless.Pass(600);
        Headless.Pause(false);
        Play.Wait(1);
        Assert.True(Play.State.totalCash > 1234);
        Assert.NotNull(Play.Popup<WelcomeBackPopup>());
        Play.NoErrors();
    }
}
