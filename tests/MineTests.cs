/*
 * Drives the game through its scene in a headless run to check mining. Each test starts a fresh
 * game with NewGame or StartMineFiveTimer, taps scene objects by path and lets game time pass with
 * Play.Wait. It then compares the mine's Business fields, the cash and the label texts. Unlock,
 * PressUpgrade and OpenUpgradePopup wrap the tap-then-wait sequences, so a button's effect has had
 * frames to apply before it is read. Upgrade charges are compared as text through CostText, so a
 * check passes only when the cash taken formats to the same string the popup showed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Drill taps, mine upgrades and unlocks, managers and their boost, special mines.</summary>
public class MineTests
{
    /// <summary>
    /// The privacy popup of a first start is agreed to before cash is set. The one-second wait
    /// after setting totalCash runs frames, so the first tap sees a scene updated for that amount.
    /// </summary>
    static void NewGame(double cash)
    {
        Play.NewGame();
        Play.AgreePrivacy();
        Play.State.totalCash = cash;
        Play.Wait(1);
    }


    /// <summary>
    /// Turns the cash actually deducted into display text with GetNumberString and
    /// StripZeroDecimal. An upgrade's charge is then checked against the popup's string rather than
    /// a number, so any rounding in that format makes nearby amounts compare equal.
    /// </summary>
    static string CostText(double cost) => NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(cost, false, true, 1000d));

    /// <summary>Taps the next mine's unlock button; true when the mine got built.</summary>
    static bool Unlock(int mine)
    {
        // Mines are 0-based here but named from 1 in the scene, so Unlock(1) taps
        // "Mine2/locked/buyBtn2". The tap's result is not checked: a refused unlock just leaves
        // baseAmount at 0, and the half-second wait lets a successful one apply.
        Headless.Tap(Play.Find("Mine" + (mine + 1) + "/locked/buyBtn2"));
        Play.Wait(0.5f);
        // A freshly built mine is at level 1, so baseAmount == 1 marks the unlock; a mine already
        // above level 1 would also read false.
        return Play.Mine(mine).baseAmount == 1;
    }

    [Fact]
    public void TappingTheDrillRobotRaisesTheShaftProfit()
    {
        NewGame(0);
        // Seven seconds pass and the profit is still 0, because the first mine's drill does not
        // produce without a tap.
        Play.Wait(7);
        Assert.Equal(0, Play.Mine(0).shaftProfit);
        // The capacity for the current level is read before the tap, so the profit that arrives
        // can be compared with exactly one load.
        double load = Play.Game.GetMineCapacityForNext(0);
        Play.Tap("Mine1/drillButt");
        // RunUntil polls for up to 8 seconds of game time and returns false if no profit appears.
        Assert.True(Headless.RunUntil(() => Play.Mine(0).shaftProfit > 0, 8));
        Assert.Equal(load, Play.Mine(0).shaftProfit);
        // The profit label uses GetNumberString with its defaults, not the popup cost format in
        // CostText.
        Assert.Equal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(load)), Play.Text("Mine1/profitPerShaftLabel"));
        Play.NoErrors();
    }

    [Fact]
    public void UpgradingAtX1AndX10ChargesWhatThePopupShowed()
    {
        // 1e6 cash covers both the x1 and the x10 upgrade, so both passes of the loop really
        // charge.
        NewGame(1e6);
        Play.Tap("Mine1/buyBtn");
        Play.Wait(0.5f);
        string popup = Play.PopupPath<MineInfoPopup>();
        // The first pass reads the x1 label; the multiplier tap at the end of each pass moves it
        // to x10 for the second pass.
        foreach (int levels in new[] { 1, 10 })
        {
            Assert.Equal("x" + levels, Play.Text(popup + "/mineUpgradeAmountText"));
            string shown = Play.Text(popup + "/mineLevelUpgradeCostText");
            int level = Play.Mine(0).baseAmount;
            double cash = Play.State.totalCash;
            PressUpgrade(popup);
            Assert.Equal(level + levels, Play.Mine(0).baseAmount);
            // The charge is the drop in totalCash across the press, formatted like the popup, so a
            // shown price that differs from the debited amount fails here.
            Assert.Equal(shown, CostText(cash - Play.State.totalCash));
            Assert.Contains("Level " + (level + levels), Play.Text(popup + "/mineLeveText"));
            Play.Tap(popup + "/amountMultiplierButton");
        }
        Play.NoErrors();
    }

    [Fact]
    public void TheNextMineUnlocksOnlyWhenAffordable()
    {
        // 100 cash is short of mine 2's price. Later, 1000 drops to 200 once the mine is built, so
        // that price is 800.
        NewGame(100);
        Assert.False(Unlock(1));
        Assert.Equal(100, Play.State.totalCash);
        Play.State.totalCash = 1000;
        Play.Wait(1);
        Assert.True(Unlock(1));
        Assert.Equal(200, Play.State.totalCash);
        Assert.Equal(2, Play.Game.GetUnlockedShaftCount());
        Assert.True(Play.Find("Mine2/unlocked").activeInHierarchy);
        // Unlock(3) targets Mine4 while mine 3 (index 2) is still unbuilt, and the expected result
        // is no build.
        Assert.False(Unlock(3));
        Play.NoErrors();
    }

    [Fact]
    public void AHiredManagerDrillsByItselfAndItsBoostRunsOut()
    {
        // 2000 cash ends at exactly 0 after the 800 mine and its manager, so the manager cost
        // 1200.
        NewGame(2000);
        Assert.True(Unlock(1));
        Play.HireManager(1);
        Assert.Equal(0, Play.State.totalCash);
        Assert.Equal(Business.ManagerType.MovementSpeedBoost, Play.Mine(1).booster);
        // With the manager hired, the shaft produces without any tap on its drill.
        Assert.True(Headless.RunUntil(() => Play.Mine(1).shaftProfit > 0, 8));

        // Activating the boss sets boosterTime to an end time in Unix seconds more than 80 s
        // ahead, and the walk speed rises above 1 while it runs.
        Play.Tap("Mine2/activateBossButton");
        Assert.True(Play.Mine(1).boosterTime > GameController.UnixTimeNow() + 80);
        Assert.True(Play.Game.GetMinersWalkSpeedForNext(1, 1) > 1);
        // After 91 seconds the boost has ended: boosterTime is back to 0, the activate button
        // shows again and the walk speed returns to 1.
        Play.Wait(91);
        Assert.Equal(0, Play.Mine(1).boosterTime);
        Assert.True(Play.Find("Mine2/activateBossButton").activeInHierarchy);
        Assert.Equal(1, Play.Game.GetMinersWalkSpeedForNext(1, 1));
        Play.NoErrors();
    }

    [Fact]
    public void SwappingManagersExchangesThem()
    {
        // After these hires, mine 1 (index 1) has MovementSpeedBoost and mine 2 (index 2) has
        // UpgradeCostBoost, as the asserts after the swap show in reverse.
        NewGame(1e6);
        Assert.True(Unlock(1));
        Assert.True(Unlock(2));
        Play.HireManager(1);
        Play.HireManager(2);
        double cash = Play.State.totalCash;
        // Pressing the boss button of a mine that already has a manager opens SwitchManagerPopup.
        // The SwapBossItem2 row is the one whose manager ends up on mine 1.
        Play.Tap("Mine2/unlocked/getBossButton");
        Play.Wait(1);
        string popup = Play.PopupPath<SwitchManagerPopup>();
        Play.Tap(popup + "/container/SwapBossItem2/swapButton");
        Play.Wait(1);
        Assert.Equal(Business.ManagerType.UpgradeCostBoost, Play.Mine(1).booster);
        Assert.Equal(Business.ManagerType.MovementSpeedBoost, Play.Mine(2).booster);
        Assert.Equal(Business.ManagerType.UpgradeCostBoost, Play.Mine(1).manager.Type);
        // The swap charges nothing: cash is unchanged.
        Assert.Equal(cash, Play.State.totalCash);
        Play.NoErrors();
    }

    /// <summary>A new game with mines 1 to 4 built and mine 5's unlock timer started.</summary>
    static void StartMineFiveTimer()
    {
        // The loop builds mines 2 to 4 (indexes 1 to 3), which with the first mine makes four; 1e6
        // covers the three unlocks.
        NewGame(1e6);
        for (int i = 1; i < 4; i++)
        {
            Assert.True(Unlock(i));
        }
        // The offer hides the locked panel's buy button; an unbuilt mine has no boss button.
        BusinessUI mine5 = Play.Game.Businesses[4];
        Assert.False(Headless.Tap(mine5.buyBtn2.gameObject));
        Assert.False(Headless.Tap(((Button)Headless.Get(mine5, "getBossButton")).gameObject));
        Play.Tap("Mine5/specialMine/specialMineButton");
    }

    [Fact]
    public void ASpecialMinesTimerRunsAndCoinsSkipIt()
    {
        StartMineFiveTimer();
        Assert.True(Play.Find("Mine5/timerContainer").activeInHierarchy);
        // About 3590 seconds remain after 10 seconds, so the timer started near 3600; the range
        // leaves a few seconds of frame slack.
        Play.Wait(10);
        double left = Play.Mine(4).specialMineUnlockTimeLeft;
        Assert.InRange(left, 3585, 3595);

        // The watch-ad press is expected to take no time off the timer, only the second that
        // passes.
        Play.Tap("Mine5/timerContainer/watchAdButton");
        Assert.InRange(Play.Mine(4).specialMineUnlockTimeLeft, left - 1, left);

        // With 5 coins the skip is refused and the popup asks for 55 more, so skipping costs 60.
        // This matches 100 coins dropping to 40 below.
        Play.State.totalCoin = 5;
        Play.Tap("Mine5/timerContainer/buySpecialMineWithCoinButton");
        Play.Wait(1);
        string shortPopup = Play.PopupPath<uiDiggerJTramp.OKPopup>();
        Assert.StartsWith("55 ", Play.Text(shortPopup + "/coinsNeededText"));
        Assert.True(Play.Mine(4).specialMineUnlockTimeLeft > 0);
        Play.Tap(shortPopup + "/okButton");

        Play.State.totalCoin = 100;
        Play.Tap("Mine5/timerContainer/buySpecialMineWithCoinButton");
        Assert.Equal(40, Play.State.totalCoin);
        Play.Wait(2);
        Assert.False(Play.Find("Mine5/timerContainer").activeInHierarchy);
        // Once skipped, the timer panel hides and the ordinary locked panel builds mine 5 through
        // Unlock.
        Assert.True(Unlock(4));
        Play.NoErrors();
    }

    [Fact]
    public void ASpecialMinesTimerTakesOffTheTimeClosedOrAwayOnce()
    {
        // Restart with nothing closed keeps the time left within 2 seconds of where it stood, so
        // the countdown is saved with the game.
        StartMineFiveTimer();
        Play.Wait(40);
        double left = Play.Mine(4).specialMineUnlockTimeLeft;
        Play.Restart();
        Assert.InRange(Play.Mine(4).specialMineUnlockTimeLeft, left - 2, left);

        left = Play.Mine(4).specialMineUnlockTimeLeft;
        // Away backgrounds the app for 600 s, and the next frame handles the return. The time left
        // falls by 599 to 602 seconds, once and not twice.
        Headless.Away(600);
        Headless.Frame();
        Assert.InRange(Play.Mine(4).specialMineUnlockTimeLeft, left - 602, left - 599);
        Play.NoErrors();
    }

    static string OpenUpgradePopup()
    {
        Play.Tap("Mine1/buyBtn");
        Play.Wait(0.5f);
        return Play.PopupPath<MineInfoPopup>();
    }

    /// <summary>
    /// Play.PressUpgrade sends pointer down then up; the half-second wait lets the upgrade apply
    /// before levels or cash are read.
    /// </summary>
    static void PressUpgrade(string popup)
    {
        Play.PressUpgrade(popup);
        Play.Wait(0.5f);
    }

    [Fact]
    public void TenLevelsCostTenSingleLevelsAndNeedMoreThanTheirPrice()
    {
        NewGame(0);
        double ten = Play.Game.getCostForNext(0, 10);
        // Cash is set to exactly one level's price. The press leaves the mine at level 1, the
        // level a new game starts at, so a level needs more cash than its price.
        Play.State.totalCash = Play.Game.getCostForNext(0, 1);
        Play.Wait(0.5f);
        string popup = OpenUpgradePopup();
        PressUpgrade(popup);
        Assert.Equal(1, Play.Mine(0).baseAmount);

        Play.State.totalCash = 1e6;
        Play.Wait(0.5f);
        for (int i = 0; i < 10; i++)
        {
            PressUpgrade(popup);
        }
        Assert.Equal(11, Play.Mine(0).baseAmount);
        // Ten single presses from level 1 cost in total what getCostForNext(0, 10) quoted at that
        // same level, to 6 decimal places.
        Assert.Equal(ten, 1e6 - Play.State.totalCash, 6);
        // Prices grow with level: one level bought at level 11 costs more than the average of the
        // ten before it.
        Assert.True(Play.Game.getCostForNext(0, 1) > ten / 10);
        Play.NoErrors();
    }

    [Fact]
    public void MaxBuysEveryLevelTheCashAffords()
    {
        NewGame(5000);
        string popup = OpenUpgradePopup();
        for (int i = 0; i < 3; i++)
        {
            // From x1, three taps reach the max setting, which GetAmountMultiplier reports as 0;
            // the tap at the end wraps it back to 1.
            Play.Tap(popup + "/amountMultiplierButton");
        }
        Assert.Equal(0, Play.Game.GetAmountMultiplier());
        // numCanAfford is the number of levels 5000 cash buys at max, and the label shows it as
        // xN.
        int levels = Play.Mine(0).numCanAfford;
        Assert.True(levels > 10);
        Assert.Equal("x" + levels, Play.Text(popup + "/mineUpgradeAmountText"));
        string shown = Play.Text(popup + "/mineLevelUpgradeCostText");
        PressUpgrade(popup);
        Assert.Equal(1 + levels, Play.Mine(0).baseAmount);
        Assert.Equal(shown, CostText(5000 - Play.State.totalCash));
        // After a max buy, the cash left is below the price of one more level, so numCanAfford
        // drops to 0.
        Assert.True(Play.Game.getCostForNext(0, 1) > Play.State.totalCash);
        Assert.Equal(0, Play.Mine(0).numCanAfford);
        Play.Tap(popup + "/amountMultiplierButton");
        Assert.Equal(1, Play.Game.GetAmountMultiplier());
        Play.NoErrors();
    }
}
