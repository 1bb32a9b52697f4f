/*
 * Walks the tutorial step by step with taps and waits. After each action it checks
 * Play.State.tutorialStep and which hint objects are shown. Shown and DrillTaps are the shared
 * helpers, and StartTests.LoadedGame gives a game already past the tutorial. Other tests cover
 * time away and a restart in the middle of the tutorial, and the bottom bar buttons that scroll
 * the view.
 */
using UnityEngine;
using Xunit;
using Step = GameController.TutorialStep;

public class TutorialTests
{
    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a hint under a hidden panel
    /// counts as not shown; the helicopter checks use activeSelf instead.
    /// </summary>
    static bool Shown(string path) => Play.Find(path).activeInHierarchy;

    /// <summary>
    /// Each tap is followed by Wait(7), so four taps take 28 units of game time.
    /// </summary>
    static void DrillTaps(string mine, int taps)
    {
        for (int i = 0; i < taps; i++)
        {
            Play.Tap(mine + "/drillButt");
            Play.Wait(7);
        }
    }

    [Fact]
    public void NewGameWalksTheTutorialFromWelcomeToDone()
    {
        GameController game = Play.NewGame();
        Play.AgreePrivacy();
        Assert.Equal(Step.Welcome, Play.State.tutorialStep);
        // The helicopter stays hidden for the whole tutorial and only shows once the boss lesson
        // ends.
        Assert.False(game.helicopterController.gameObject.activeSelf);
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Assert.Equal(Step.Digger_Bot, Play.State.tutorialStep);
        Assert.True(Shown("Mine1/drillerTutorial"));

        // Tap the robot: one cycle, then three more taps.
        DrillTaps("Mine1", 4);
        Assert.Equal(Step.Wait_For_Rocket, Play.State.tutorialStep);
        Assert.True(Shown("LaunchPad/waitForRocketTutorial"));
        // Sixteen units is long enough for the rocket to arrive and move the step on to
        // Upgrade_Mine.
        Play.Wait(16);
        Assert.Equal(Step.Upgrade_Mine, Play.State.tutorialStep);
        Assert.False(Shown("LaunchPad/waitForRocketTutorial"));

        Play.Tap("Mine1/buyBtn");
        Play.PressUpgrade(Play.PopupPath<MineInfoPopup>());
        Assert.Equal(Step.Activate_Boss, Play.State.tutorialStep);
        Play.Tap(Play.PopupPath<MineInfoPopup>() + "/okButton");

        // The boss button shows once cash reaches 100.
        DrillTaps("Mine1", 5);
        Play.Wait(30);
        Assert.True(Shown("Mine1/unlocked/getBossButton"));
        Play.Tap("Mine1/unlocked/getBossButton");
        Play.Tap(Play.PopupPath<HireManagerPopup>() + "/buyButton1");
        Play.Wait(1);
        Play.Tap("Mine1/activateBossButton");
        Play.Wait(1);
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Play.Wait(1);
        Assert.True(game.helicopterController.gameObject.activeSelf);
        Assert.Equal(Step.Next_Mine, Play.State.tutorialStep);
        // Cash is exactly 1000 once the boss lesson ends, the same value LoadedGame sets.
        Assert.Equal(1000, Play.State.totalCash);

        Play.Tap("Mine2/locked/buyBtn2");
        Assert.Equal(Step.Upgrade_Launchpad, Play.State.tutorialStep);
        DrillTaps("Mine2", 2);
        Play.Wait(10);
        Play.Tap("LaunchPad/upgradeButton");
        // The upgrade is triggered by sending the pointer-down message to the tab instead of a
        // tap, and it ends the tutorial at Done.
        Play.Send(Play.PopupPath<LaunchPadInfoPopup>() + "/launchPadTab", "UpgradeButtonPointerDown");
        Assert.Equal(Step.Done, Play.State.tutorialStep);
        Assert.Equal(2, Play.State.launchPadData.baseAmount);
        Play.NoErrors();
    }

    [Fact]
    public void TheTutorialGoesOnAfterTimeAwayAndARestart()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        // Back from the background during the Welcome alert: paid, with the alert kept.
        Headless.Away(200);
        Play.Wait(1);
        Assert.True(Play.State.totalCash > 0);
        Assert.Null(Play.Popup<WelcomeBackPopup>());
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Assert.Equal(Step.Digger_Bot, Play.State.tutorialStep);

        // Quit while the boss alert was up: the boss lesson again.
        Play.State.tutorialStep = Step.FirstShaftUpgrade;
        Play.Mine(0).booster = Business.ManagerType.DrillingSpeedBoost;
        Play.Mine(0).automatic = true;
        Play.Restart();
        Play.Tap("Mine1/activateBossButton");
        Play.Wait(1);
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Play.Wait(1);
        Assert.Equal(Step.Next_Mine, Play.State.tutorialStep);
        Assert.Equal(1000, Play.State.totalCash);
        Play.NoErrors();
    }

    [Fact]
    public void LoadedGamePastTheTutorialShowsNoneOfIt()
    {
        GameController game = StartTests.LoadedGame();
        Play.Wait(20);
        Assert.Null(Play.Popup<AbstractPopup>());
        // None of these four tutorial hint objects may be shown once the tutorial is Done.
        foreach (string path in new[] { "Tutorial/arrow", "Mines/Mine1/drillerTutorial", "LaunchPad/waitForRocketTutorial", "LaunchPad/launchUpgradeTutorial" })
        {
            Assert.False(Shown(path), path);
        }
        Assert.True(game.helicopterController.gameObject.activeSelf);
        Assert.Equal(Step.Done, Play.State.tutorialStep);
        Play.NoErrors();
    }

    [Fact]
    public void BottomBarButtonsMoveTheView()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        Play.State.tutorialStep = Step.Done;
        // Giving the second mine a level before the restart lets the shaft button appear on the
        // bottom bar.
        Play.Mine(1).baseAmount = 1;
        GameController game = Play.Restart();
        // content is a private field, read through Headless.Get so its scroll position can be
        // compared.
        Transform content = (Transform)Headless.Get(game.ParallaxScrolling, "content");
        float top = content.localPosition.y;
        Assert.True(Shown("BottomUI/shaftButton"));
        Assert.False(Shown("BottomUI/launchpadButton"));

        Play.Tap("BottomUI/shaftButton");
        Play.Wait(1);
        // SwipeCount goes from 0 to 1 on the shaft button and back to 0 on the launch pad button,
        // and the two buttons swap visibility.
        Assert.Equal(1, game.SwipeCount);
        Assert.True(content.localPosition.y > top);
        Assert.True(Shown("BottomUI/launchpadButton"));
        Assert.False(Shown("BottomUI/shaftButton"));

        Play.Tap("BottomUI/launchpadButton");
        Play.Wait(1);
        Assert.Equal(0, game.SwipeCount);
        // The comparison uses three decimal places, because the scroll back to the top can land a
        // tiny float distance away.
        Assert.Equal(top, content.localPosition.y, 3);
        Assert.True(Shown("BottomUI/shaftButton"));
        Assert.False(Shown("BottomUI/launchpadButton"));
        Play.NoErrors();
    }
}
