/*
 * Checks two host behaviours. Play.Send throws ArgumentException for GameController methods the
 * scene does not wire, and changes neither popups nor coins. Program.WindClock moves a fresh clock
 * forward, so UnixTimeNow resumes where the quitting run left it.
 */
using System;
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void SendRefusesWhatTheSceneDoesNotWire()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        int coins = Play.State.totalCoin;
        foreach (string method in new[] { "ShowTestPopup", "UpdateCoinFromToolBoxMenu", "AddIdleCashMultiplier" })
        {
            Assert.Throws<ArgumentException>(() => Play.Send("GameController", method));
        }
        Assert.Null(Play.Popup<TestPopup>());
        Assert.Equal(coins, Play.State.totalCoin);
    }

    [Fact]
    public void TheNextRunOnTheSaveGoesOnFromTheClockThisOneLeft()
    {
        Play.NewGame();
        Play.Wait(1);
        Program.Quit();
        double left = GameController.UnixTimeNow();
        // A new process's engine clock starts at zero, behind the game time that this run passed.
        Headless.Pass(-600);
        Program.WindClock();
        Assert.InRange(GameController.UnixTimeNow(), left - 0.01, left + 0.01);
    }
}
