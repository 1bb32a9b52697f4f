/*
 * Drives the launch pad economy through the running game. Ore tapped from a mine reaches the pad,
 * and a rocket turns pad profit into cash up to its capacity. Upgrades charge a cost that grows by
 * 1.1 per level, raise capacity and change the time between rockets. Each test starts a game with
 * a chosen cash and reads results from State and from rendered texts via Screen. It waits for
 * launches with NextRocket, which returns the cash one rocket brought.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Carrier, launch pad and rocket.</summary>
public class LaunchPadTests
{
    const string Tab = "Canvas/popupContainer/LaunchPadInfoPopup(Clone)/launchPadTab";

    static LaunchPadData Pad => Play.State.launchPadData;

    static GameController NewGame(double cash)
    {
        GameController game = Play.NewGame();
        Play.AgreePrivacy();
        Play.State.totalCash = cash;
        return game;
    }

    static string Screen(string path)
    {
        // Rendered texts come as "path: text" lines; the first line for the path is taken and its
        // prefix cut, e.g. "LaunchPad/launchPadProfitLabel: 394" gives "394".
        string line = Headless.ScreenTexts().FirstOrDefault(t => t.StartsWith(path + ": "));
        Assert.True(line != null, "no text " + path);
        return line.Substring(path.Length + 2);
    }

    /// <summary>Lets time pass until the rocket ships; returns the cash it brought.</summary>
    static double NextRocket()
    {
        double cash = Play.State.totalCash;
        // Any change in total cash ends the wait, so nothing else may spend or earn meanwhile; 40
        // is the limit handed to RunUntil.
        Assert.True(Headless.RunUntil(() => Play.State.totalCash != cash, 40), "no rocket");
        return Play.State.totalCash - cash;
    }

    static void OpenPad()
    {
        Play.Tap("LaunchPad/padButton");
        Play.Wait(1);
    }

    [Fact]
    public void TappedOreIsCarriedToThePadAndShippedAsCash()
    {
        GameController game = NewGame(0);
        Play.Tap("Mines/Mine1/drillButt");
        Assert.True(Headless.RunUntil(() => Pad.launchPadProfit > 0, 30), "the pad never filled");
        // The mine keeps no profit: the carrier has moved all of it to the pad.
        Assert.Equal(0, Play.Mine(0).shaftProfit);
        double load = Pad.launchPadProfit;

        // By the time the rocket is visible the whole load is already cash and the pad is empty.
        Assert.True(Headless.RunUntil(() => game.flyingRocket.visible, 15), "the rocket never flew");
        Assert.Equal(load, Play.State.totalCash);
        Assert.Equal(0, Pad.launchPadProfit);
        Play.Wait(1);
        Assert.Equal(load.ToString("n2"), Screen("GameController/totalText"));
        Play.NoErrors();
    }

    [Fact]
    public void PadUpgradeChargesWhatThePopupShowedAndTheNextRocketCarriesMore()
    {
        NewGame(1000);
        Pad.launchPadProfit = 100000;
        double before = NextRocket();

        OpenPad();
        string shown = Screen(Tab + "/launchPadLevelUpgradeCostText");
        double cash = Play.State.totalCash;
        Play.PressUpgrade(Tab);

        double charged = cash - Play.State.totalCash;
        // The charge, put through the popup's own formatting (short form, threshold 1000, zero
        // decimals stripped), must equal the cost that was shown.
        Assert.Equal(shown, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(charged, false, true, 1000d)));
        Assert.Equal(2, Pad.baseAmount);
        Assert.Equal("Level 2", Screen(Tab + "/launchPadLeveText"));
        Assert.Equal("Level 2", Screen("LaunchPad/launchPadButtonText"));
        Assert.True(NextRocket() > before);
        Play.NoErrors();
    }

    [Fact]
    public void UpgradeWithTooLittleCashIsRefused()
    {
        NewGame(479);
        OpenPad();
        // Level 1 costs 480, one more than the cash, so the upgrade charges nothing and the pad
        // stays at level 1.
        Assert.Equal("480", Screen(Tab + "/launchPadLevelUpgradeCostText"));
        Play.PressUpgrade(Tab);
        Assert.Equal(479, Play.State.totalCash);
        Assert.Equal(1, Pad.baseAmount);
        Assert.Equal("Level 1", Screen("LaunchPad/launchPadButtonText"));
        Play.NoErrors();
    }

    [Fact]
    public void AmountMultiplierBuysTenLevelsAtOnce()
    {
        NewGame(10000);
        int coins = Play.State.totalCoin;
        OpenPad();
        Play.Tap(Tab + "/amountMultiplierButton");
        Assert.Equal(10, Play.State.amountMultiplier);
        Assert.Equal("10", Screen(Tab + "/launchPadUpgradeAmountText"));
        Play.PressUpgrade(Tab);
        Assert.Equal(11, Pad.baseAmount);
        // Ten levels from 480 growing by 1.1 sum to 480 × (1.1^10 − 1) / 0.1 ≈ 7649.96, leaving
        // about 2350.04.
        Assert.Equal(10000 - 480 * (Math.Pow(1.1, 10) - 1) / 0.1, Play.State.totalCash, 6);
        Assert.True(Play.State.totalCoin > coins, "no bonus coins for reaching level 10");
        Play.NoErrors();
    }

    [Fact]
    public void UpgradeCostGrowsByTheCoefficientAndMaxBuysWhatCashAffords()
    {
        NewGame(480);
        OpenPad();
        Play.PressUpgrade(Tab);
        Assert.Equal(0, Play.State.totalCash);

        // Level 2 costs 528; Max with 2000 buys 3 levels (528 + 580.8 + 638.88 = 1747.68).
        Play.State.totalCash = 2000;
        // An amountMultiplier of 0 is Max; the refresh recomputes what 2000 affords, and a fourth
        // level at 702.768 would bring the total to 2450.448.
        Play.State.amountMultiplier = 0;
        Play.Game.UpdateLaunchPadPopup();
        Assert.Equal("3", Screen(Tab + "/launchPadUpgradeAmountText"));
        Play.PressUpgrade(Tab);
        Assert.Equal(5, Pad.baseAmount);
        Assert.Equal(2000 - 1747.68, Play.State.totalCash, 6);

        // At the max level the pad offers no upgrade.
        Pad.baseAmount = DiggerJConstants.Constants.launchPadMaxLevel;
        // Restart rebuilds the pad view at the max level, which shows the max panel instead of the
        // upgrade panel.
        Play.Restart();
        Assert.False(Play.Find("LaunchPad/launchPadUpgradePanel").activeSelf);
        Assert.True(Play.Find("LaunchPad/launchPadMaxLevelPanel").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void RocketShipsNoMoreThanItsCapacity()
    {
        NewGame(0);
        Pad.launchPadProfit = 1000;
        // Level 1 capacity is 606: of 1000 on the pad one rocket takes 606 and leaves 394, which
        // the next rocket takes whole.
        Assert.Equal(606, NextRocket(), 6);
        Assert.Equal(394, Pad.launchPadProfit, 6);
        Play.Wait(0.1f);
        Assert.Equal("394", Screen("LaunchPad/launchPadProfitLabel"));
        Assert.Equal(394, NextRocket(), 6);
        Play.NoErrors();
    }

    /// <summary>Restarts at a pad level with a full pad; the seconds between two rockets.</summary>
    static float RocketIntervalAt(int level)
    {
        Pad.baseAmount = level;
        Play.Restart();
        Pad.launchPadProfit = 1e9;
        // The first launch only aligns the clock with a rocket; the interval is timed over the
        // next one.
        NextRocket();
        float start = Time.time;
        NextRocket();
        return Time.time - start;
    }

    [Fact]
    public void RestartedPadShipsWhatThePopupAssumes()
    {
        // A quick rocket carries its capacity, whatever its short wait.
        NewGame(0);
        Pad.baseAmount = 4;
        Play.Restart();
        Pad.launchPadProfit = 1e9;
        // Level 4 capacity is 606 × 1.1^3 ≈ 806.59.
        Assert.Equal(606 * Math.Pow(1.1, 3), NextRocket(), 6);
        // Its wait is at least 2 s, so a higher level never ships less per second.
        Assert.InRange(RocketIntervalAt(5), 5.6, 6);
        // The same when level 5 is reached by an upgrade.
        Pad.baseAmount = 4;
        Play.Restart();
        Pad.launchPadProfit = 1e9;
        Play.State.totalCash = 1e9;
        OpenPad();
        Play.PressUpgrade(Tab);
        // Two rockets pass after the upgrade before the interval is timed.
        NextRocket();
        NextRocket();
        float start = Time.time;
        NextRocket();
        Assert.InRange(Time.time - start, 5.6, 6);

        // Normal rockets at level 21 leave every 10 s and 3.6 s of lights.
        Play.State.isQuickRocket = false;
        Assert.InRange(RocketIntervalAt(21), 13.5, 14);
        Play.NoErrors();
    }

    [Fact]
    public void QuickRocketEndsWithMineTwelve()
    {
        NewGame(0);
        for (int i = 0; i < 11; i++)
        {
            // With mines 1 to 11 owned, the tutorial done and ample cash, the restarted game uses
            // quick rockets. Buying mine 12 clears isQuickRocket, and the interval then grows past
            // 30 s.
            Play.Mine(i).baseAmount = Math.Max(1, Play.Mine(i).baseAmount);
        }
        Play.State.tutorialStep = GameController.TutorialStep.Done;
        Play.State.totalCash = 1e15;
        Play.Restart();
        Pad.launchPadProfit = 1e9;
        NextRocket();
        float start = Time.time;
        NextRocket();
        Assert.True(Time.time - start < 10, "quick rockets come every 8.6 s");

        Play.Tap("Mines/Mine12/locked/buyBtn2");
        Assert.True(Play.Mine(11).baseAmount >= 1);
        Assert.False(Play.State.isQuickRocket);
        NextRocket();
        start = Time.time;
        NextRocket();
        Assert.True(Time.time - start > 30, "normal rockets come every 33.6 s");
        Play.NoErrors();
    }
}
