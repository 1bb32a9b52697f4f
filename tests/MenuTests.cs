/*
 * Opens each toolbox menu choice in the running game and checks what follows. That covers the
 * popup each choice names, stats rows and totals, and mixer volumes and language that survive a
 * restart. It also covers help and coupon, logged links, the notification prompt, first-start
 * privacy, the tracking opt-out, menu alerts, the development test popup and exit. NewGame agrees
 * to privacy and dismisses the welcome alert that follows it. MenuTap reopens the menu through
 * Send before each tap, so it works whether or not the previous choice closed the menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The toolbox menu and what it opens, settings, links, privacy, test popup, exit.</summary>
public class MenuTests
{
    const string Menu = "ToolBoxMenuPopup(Clone)/";

    static void NewGame(bool development = false)
    {
        Play.NewGame(development);
        Play.AgreePrivacy();
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Play.Wait(1);
    }

    static void MenuTap(string button)
    {
        Play.Send("GameController", "OpenMenu");
        Play.Wait(1);
        Play.Tap(Menu + button);
        Play.Wait(1);
    }

    static void BuildMines(int count)
    {
        // With 1e6 cash this buys Mine2 up to Mine<count>; a count below 2 buys nothing, mine 1
        // being owned already.
        Play.State.totalCash = 1e6;
        Play.Wait(1);
        for (int i = 2; i <= count; i++)
        {
            Play.Tap("Mine" + i + "/locked/buyBtn2");
            Play.Wait(1);
        }
    }

    static void HireBoss(int mine)
    {
        // HireBoss takes the mine's number counted from 1, HireManager a zero-based index.
        Play.HireManager(mine - 1);
        Play.Wait(1);
    }


    static string Screen => string.Join("\n", Headless.ScreenTexts());

    static float Mixer(string name)
    {
        // GetFloat returns false for an unknown parameter, which fails with its name; in these
        // tests 0 is full volume and -80 is muted.
        Assert.True(AudioManager.instance.Audio.GetFloat(name, out float value), "mixer has no " + name);
        return value;
    }

    [Fact]
    public void EachToolboxChoiceOpensWhatItNames()
    {
        NewGame();
        MenuTap("yourStatesButton");
        Assert.NotNull(Play.Popup<StatsPopup>());
        MenuTap("blowupButton");
        Assert.NotNull(Play.Popup<BlowUpPopup>());
        MenuTap("galaxyMapButton");
        Assert.NotNull(Play.Popup<GalaxyMapPopup>());
        MenuTap("helpButton");
        Assert.NotNull(Play.Popup<HelpPopup>());
        MenuTap("langButton");
        Assert.NotNull(Play.Popup<LangPopup>());
        MenuTap("storeButton");
        Assert.NotNull(Play.Popup<ShopStorePopup>());
        MenuTap("closeButton");
        Assert.Null(Play.Popup<ToolBoxMenuPopup>());
        // Without a development build the test popup's button is hidden.
        Play.Send("GameController", "OpenMenu");
        Assert.False(Play.Find(Menu + "testPopupButton").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void StatsShowEachMinesRateAndTheTotalsUntilClosed()
    {
        NewGame();
        BuildMines(2);
        Play.Tap("GameController/totalCashButton");
        Play.Wait(2);
        string popup = Play.PopupPath<StatsPopup>();
        // One row per unlocked mine, in mine order. Each rate uses the short form with a 1000
        // threshold plus "/s"; the totals use a 1e6 threshold plus " /s".
        var rows = Play.Popup<StatsPopup>().GetComponentsInChildren<MineStatItem>();
        Assert.Equal(2, rows.Length);
        var rates = Play.Game.GetUnlockedMinesExtractions();
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal("Mine #" + (i + 1), rows[i].transform.Find("mineIndexText").GetComponent<Text>().text);
            Assert.Equal(NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(rates[i], false, true, 1000d)) + "/s", rows[i].transform.Find("mineEarnedAmounText").GetComponent<Text>().text);
        }
        Assert.Equal(NumberUtils.GetNumberString(rates[0] + rates[1], false, false, 1e6) + " /s", Play.Text(popup + "/m_TotalExtractionText"));
        Assert.Equal(NumberUtils.GetNumberString(Play.Game.GetLaunchPadTotalTransport(), false, false, 1e6) + " /s", Play.Text(popup + "/m_TotalSippingText"));
        Assert.Equal("Terra - Blow-up level 1", Play.Text(popup + "/planetNameText"));
        // closeStatsPopup, read by name from the gui object, is false while the popup is open and
        // turns true once OK closes it.
        Assert.False((bool)Headless.Get(Play.Game.gui, "closeStatsPopup"));
        Play.Tap(popup + "/okButton");
        Play.Wait(2);
        Assert.Null(Play.Popup<StatsPopup>());
        Assert.True((bool)Headless.Get(Play.Game.gui, "closeStatsPopup"));
        Play.NoErrors();
    }

    [Fact]
    public void MutingSetsTheMixerAndSurvivesARestart()
    {
        NewGame();
        Assert.Equal(0f, Mixer("musicVolume"));
        MenuTap("audioOnOffToggle/button");
        // The second tap goes straight to the SFX toggle, since the menu is still open after
        // MenuTap.
        Play.Tap(Menu + "m_SFXOnOffToggle/button");
        Play.Wait(0.5f);
        Assert.False(Play.State.audioOn);
        Assert.Equal(-80f, Mixer("musicVolume"));
        Assert.Equal(-80f, Mixer("sfxVolume"));
        Assert.Equal("Off", Play.Text(Menu + "audioOnOffToggle/label"));
        Play.Restart();
        Assert.Equal(-80f, Mixer("musicVolume"));
        Assert.Equal(-80f, Mixer("sfxVolume"));
        // Switching music back on keeps the effects muted.
        MenuTap("audioOnOffToggle/button");
        Assert.Equal(0f, Mixer("musicVolume"));
        Assert.Equal(-80f, Mixer("sfxVolume"));
        Play.NoErrors();
    }

    [Fact]
    public void FrenchChangesTheTextsAndStaysAfterARestart()
    {
        NewGame();
        Assert.Equal("Shop", Play.Text("GameController/shopButton/label"));
        MenuTap("langButton");
        // Choosing French closes the language popup and re-renders texts already on screen,
        // including the pad button's level label.
        Play.Tap(Play.PopupPath<LangPopup>() + "/frenchButton");
        Play.Wait(1);
        Assert.Null(Play.Popup<LangPopup>());
        Assert.Equal("Boutique", Play.Text("GameController/shopButton/label"));
        Assert.Contains("Débloquer la mine #2", Screen);
        Assert.Contains("Niveau 1", Play.Text("LaunchPad/launchPadButtonText"));
        Play.Restart();
        Assert.Equal(LocalizationService.Language.FR, Play.State.language);
        Assert.Equal("Boutique", Play.Text("GameController/shopButton/label"));
        Assert.Contains("Débloquer la mine #2", Screen);
        Play.NoErrors();
    }

    [Fact]
    public void HelpShowsNotConnectedAndACouponGrantsNothing()
    {
        NewGame();
        MenuTap("helpButton");
        string help = Play.PopupPath<HelpPopup>();
        Assert.Equal("Not Connected", Play.Text(help + "/playerIdText"));
        Assert.Equal(GameController.VERSION, Play.Text(help + "/versionText"));
        double cash = Play.State.totalCash, coins = Play.State.totalCoin;
        // The "type" command enters the coupon into the help popup's text field before the coupon
        // button is pressed.
        Program.Run(new[] { "type", help + "/couponText", "FREECOINS" });
        Play.Tap(help + "/couponButton");
        Play.Wait(1);
        Assert.Equal(coins, Play.State.totalCoin);
        Assert.Equal(cash, Play.State.totalCash);
        Play.Tap(help + "/supportButton");
        Assert.Contains("OpenURL: http://support.studio.example/", Headless.Log);
        Play.NoErrors();
    }

    [Fact]
    public void LinksOnlyLogTheirAddresses()
    {
        NewGame();
        MenuTap("moreGamesButton");
        Assert.True(Play.State.moreGamesBadgeReset);
        MenuTap("termsButton");
        MenuTap("privacyButton");
        MenuTap("rateUsButton");
        // The three social handlers are called directly through Send, not through menu buttons.
        Play.Send("GameController", "StatsFacebook");
        Play.Send("GameController", "StatsInstagram");
        Play.Send("GameController", "StatsTwitter");
        // Only OpenURL lines are kept; their positions follow the order the links were opened in,
        // so indexes 1 and 2 are the terms and privacy links.
        string[] urls = Headless.Log.Where(l => l.StartsWith("OpenURL: ")).ToArray();
        Assert.Equal(6, urls.Length);
        Assert.Contains("terms-of-service", urls[1]);
        Assert.Contains("privacy-policy", urls[2]);
        Assert.Empty(Play.Game.platformUtils.notificationRequests);
        Play.NoErrors();
    }

    [Fact]
    public void OnlyTheThirdMinesManagerAsksForNotifications()
    {
        NewGame();
        BuildMines(3);
        HireBoss(2);
        Assert.Null(Play.Popup<AlertPopup>());
        HireBoss(3);
        string alert = Play.PopupPath<AlertPopup>();
        Assert.Equal("Want a notification when your mines need you?", Play.Text(alert + "/alertText"));
        // Registration happens on OK, not when the prompt appears.
        Assert.False(Play.State.pushNotifRegistered);
        Play.Tap(alert + "/okayButton");
        Play.Wait(1);
        Assert.True(Play.State.pushNotifRegistered);
        Assert.Null(Play.Popup<AlertPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void PrivacyIsAskedOnFirstStartOnly()
    {
        Play.NewGame();
        string popup = Play.PopupPath<ConfirmPrivacyPopup>();
        // The terms link leaves the popup open; only agreeing closes it, and showedPrivacy keeps
        // it from coming back after a restart.
        Play.Tap(popup + "/termsButton");
        Assert.NotNull(Play.Popup<ConfirmPrivacyPopup>());
        Play.AgreePrivacy();
        Assert.Null(Play.Popup<ConfirmPrivacyPopup>());
        Play.Restart();
        Play.Wait(2);
        // The two seconds after Restart give the popup time to appear if it were going to.
        Assert.Null(Play.Popup<ConfirmPrivacyPopup>());
        Assert.True(Play.Game.platformUtils.items.showedPrivacy);
        Play.NoErrors();
    }

    [Fact]
    public void TrackingToggleFlipsTheOptOut()
    {
        NewGame();
        var sent = Play.Game.platformUtils.sentEvents;
        Play.Send("GameController", "TrackFacebookToggle");
        Assert.True(Play.State.trackFacebookOff);
        // Clearing after the first toggle leaves only events sent while opted out, so the empty
        // check sees just OpenMoreGames.
        sent.Clear();
        Play.Send("GameController", "OpenMoreGames");
        Assert.Empty(sent);
        Play.Send("GameController", "TrackFacebookToggle");
        Assert.False(Play.State.trackFacebookOff);
        Play.Send("GameController", "OpenMoreGames");
        Assert.Contains(sent, e => e.name == "more_games_open");
        Play.NoErrors();
    }

    [Fact]
    public void MenuAlertShowsItsTitleAndTextUntilOk()
    {
        NewGame();
        // Both arguments are text keys; the popup shows their localized title and body.
        Facade.I.Popups.ShowMenuAlertPopup("offline", "must-be-online");
        Play.Wait(1);
        string popup = Play.PopupPath<MenuAlertPopup>();
        Assert.Equal("Offline", Play.Text(popup + "/titleText"));
        Assert.Equal("You must be online to do this.", Play.Text(popup + "/contextText"));
        Play.Tap(popup + "/okButton");
        Play.Wait(1);
        Assert.Null(Play.Popup<MenuAlertPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void TestPopupAddsCashCoinsAnIdleHourAndResets()
    {
        NewGame(development: true);
        MenuTap("testPopupButton");
        string popup = Play.PopupPath<TestPopup>();
        double coins = Play.State.totalCoin;
        Play.Tap(popup + "/addTotalCashButton");
        Play.Tap(popup + "/addTotalCoinButton");
        // Cash started at 0, so the add button gives exactly 1e6; coins rise by 1000.
        Assert.Equal(1e6, Play.State.totalCash, 0);
        Assert.Equal(coins + 1000, Play.State.totalCoin);
        double rate = Play.Game.GetBoostedTotalIdleExtractionPerSec();
        // The idle hour pays the boosted extraction rate for 3600 s when that rate does not exceed
        // the pad's idle transport; the next test covers the other case.
        Assert.True(rate <= Play.Game.GetLaunchIdlePadTotalTransport());
        Play.Tap(popup + "/idleHourButton");
        Assert.Equal(1e6 + rate * 3600, Play.State.totalCash, 0);
        Play.Tap(popup + "/resetButton");
        Play.Wait(1);
        // Reset returns the save to a new game, with no cash and the tutorial back at Welcome.
        Assert.Equal(0, Play.State.totalCash);
        Assert.Equal(GameController.TutorialStep.Welcome, Play.State.tutorialStep);
        Play.NoErrors();
    }

    [Fact]
    public void IdleHourPaysATenthOfThePadWhenTheMinesOutrunIt()
    {
        NewGame(development: true);
        BuildMines(3);
        double pad = Play.Game.GetLaunchIdlePadTotalTransport();
        Assert.True(Play.Game.GetBoostedTotalIdleExtractionPerSec() > pad);
        MenuTap("testPopupButton");
        double cash = Play.State.totalCash;
        Play.Tap(Play.PopupPath<TestPopup>() + "/idleHourButton");
        // When the mines outrun the pad, the hour pays a tenth of the pad's idle transport per
        // second: a pad of 50/s would give 50 / 10 × 3600 = 18000.
        Assert.Equal(cash + pad / 10 * 3600, Play.State.totalCash, 0);
        Play.NoErrors();
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        NewGame();
        Assert.False(Headless.QuitRequested);
        Play.Send("GameController", "ExitGameBtn");
        Assert.True(Headless.QuitRequested);
        Play.NoErrors();
    }
}
