/*
 * Checks boosters, idle income and the shop by playing a saved game that is past its tutorials,
 * through the headless Play helpers. PastTutorial marks the tutorial flags done and restarts, so
 * the scene is rebuilt with them. Away and Restart(closedFor:) move the clock while the app is in
 * the background or closed. The tests compare the cash gained with the boosted idle rate times
 * those seconds. Purchases go through IAPController's IAPManager: a buy press alone grants
 * nothing, and RaisePurchaseResult with a product id credits it. The BoosterChangedEvent counter
 * is removed in a finally block, so a failing assertion still unsubscribes it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boosts, idle income and the shop: the helicopter's boost popup, the welcome back,
/// the real-money shop, the coin store, the special deal.
/// </summary>
public class ShopTests
{
    /// <summary>A saved game past both tutorials, started again.</summary>
    static void PastTutorial()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        // The flags are set on the live state, and Restart saves and reloads them, so the new
        // scene starts with the tutorials done.
        Play.State.tutorialStep = GameController.TutorialStep.Done;
        Play.State.arrowTutorial = TutorialController.Arrowtutorial.Done;
        Play.State.tutorialBoosterItemUsed = true;
        Play.Restart();
    }

    /// <summary>The app in the background that long, then back for a frame.</summary>
    static void Away(float seconds)
    {
        // Headless.Away backgrounds the app; the return is handled on the next frame, so results
        // are read only after Frame.
        Headless.Away(seconds);
        Headless.Frame();
    }

    static StoreTabController OpenStoreTab()
    {
        Play.Tap("GameController/shopButton");
        Play.Wait(1);
        // The shop opens on its product tab, and the store tab holds the coin items.
        Play.Tap(Play.PopupPath<ShopStorePopup>() + "/storeTabButton");
        return Play.Popup<ShopStorePopup>().GetComponentInChildren<StoreTabController>();
    }

    [Fact]
    public void HelicopterOpensBoostPopupAndItsAdGivesNothing()
    {
        PastTutorial();
        // Three seconds let the helicopter appear before it is tapped.
        Play.Wait(3);
        Play.Tap("Helicopter");
        // The popup offers 1,000.00 cash, so the checks below allow less than 1000 gained.
        Assert.Contains("BoostPopup(Clone)/cashText: 1,000.00", Play.Screen());
        // The pass ends behind the popup.
        Play.Wait(10);

        double cash = Play.State.totalCash;
        // The ad press closes the popup and grants neither cash nor a boost: boostTimeNext stays
        // false and GetBoostTime is 0.
        Play.Tap(Play.PopupPath<BoostPopup>() + "/watchAdButton");
        Play.Wait(1);
        Assert.Null(Play.Popup<AbstractPopup>());
        Assert.True(Play.State.totalCash < cash + 1000);
        Assert.False(Play.Game.boostTimeNext);
        Assert.Equal(0, Play.Game.GetBoostTime());

        // Tapped and hidden by the popup, it flies again 120 s after the popup closes.
        float x = Play.Game.helicopterController.transform.localPosition.x;
        // RunUntil allows up to 125 s, a little more than the 120 s the helicopter waits after the
        // popup closes.
        Assert.True(Headless.RunUntil(() => Play.Game.helicopterController.transform.localPosition.x != x, 125), "no flight");
        Play.NoErrors();
    }

    [Fact]
    public void ComingBackShowsWelcomeBackAndCreditsIdleEarnings()
    {
        PastTutorial();
        // The boosted idle rate before closing, times the seconds away, gives the expected pay.
        double rate = Play.Game.GetBoostedTotalIdleExtractionPerSec();
        double cash = Play.State.totalCash;
        Play.Restart(closedFor: 3600);

        string screen = Play.Screen();
        Assert.Contains("WelcomeBackPopup(Clone)/planetNameText: Terra", screen);
        Assert.Contains("WelcomeBackPopup(Clone)/timePassedText: 01:00:00", screen);
        Assert.Contains("WelcomeBackPopup(Clone)/earningsText: 6,000", screen);
        // The range accepts pay for anywhere from just under 3600 to 3602 seconds.
        Assert.InRange(Play.State.totalCash - cash, rate * 3599.99, rate * 3602);
        Play.Tap(Play.PopupPath<WelcomeBackPopup>() + "/okButton");
        Play.Wait(1);
        Assert.Null(Play.Popup<AbstractPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void IdleEarningsAreCappedByTheLaunchPadAndShortBreaksPaySilently()
    {
        PastTutorial();
        // At level 100 the mines out-produce the launch pad more than tenfold, so the pad's
        // transport sets the idle pay.
        Play.Mine(0).baseAmount = 100;
        double cap = Play.Game.GetLaunchIdlePadTotalTransport();
        Assert.True(Play.Game.GetBoostedTotalIdleExtractionPerSec() > 10 * cap);

        double cash = Play.State.totalCash;
        Play.Restart(closedFor: 1000);
        // 1000 s closed pays about the cap times 1000, not the higher extraction rate.
        Assert.InRange(Play.State.totalCash - cash, cap * 999.99, cap * 1002);
        Assert.NotNull(Play.Popup<WelcomeBackPopup>());
        Play.Tap(Play.PopupPath<WelcomeBackPopup>() + "/okButton");
        Play.Wait(1);

        // Under two minutes in the background: paid, without the popup.
        cash = Play.State.totalCash;
        Away(60);
        // 60 s away pays at the cap rate, with no popup.
        Assert.InRange(Play.State.totalCash - cash, cap * 59.99, cap * 61);
        Assert.Null(Play.Popup<AbstractPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void ShopListsProductsAndPurchasesComeBackUnpaid()
    {
        PastTutorial();
        Play.Tap("GameController/shopButton");
        string shop = Play.PopupPath<ShopStorePopup>();
        string screen = Play.Screen();
        // Each of the seven product rows must show a dollar price.
        foreach (string id in new[] { "600_coins", "1600_coins", "3500_coins", "9900_coins", "20000_coins", "2x_cash", "2x_idle" })
        {
            Assert.Contains(shop + "/shopTabContent/ShopItem_" + id + "/priceText: $", screen);
        }
        Assert.Contains("ShopItem_2x_cash/coinAmountText: 2x Cash", screen);
        // The special deal's product is not listed in the shop.
        Assert.DoesNotContain("welcome_offer", screen);

        Assert.False(Play.Find(shop + "/shopTabContent/ShopItem_600_coins/loadingImage").activeInHierarchy);
        int coins = Play.State.totalCoin;
        // Both presses end without a paid answer, so coins, cashMultiplier and
        // purchaseMadeThiSession are unchanged below.
        Play.Tap(shop + "/shopTabContent/ShopItem_600_coins/buyButton");
        Play.Tap(shop + "/shopTabContent/ShopItem_2x_cash/buyButton");
        Play.Wait(1);
        Assert.Equal(coins, Play.State.totalCoin);
        Assert.Equal(1, Play.State.cashMultiplier);
        Assert.False(Play.Game.purchaseMadeThiSession);
        // The store's dialog took the app to the background and back, which hides the spinner.
        Assert.False(Play.Find(shop + "/shopTabContent/ShopItem_600_coins/loadingImage").activeInHierarchy);

        // Only a paid answer from the store grants, and only the product it names.
        IAPManager billing = UnityEngine.Object.FindObjectOfType<IAPController>().IAPManager;
        billing.RaisePurchaseResult("2x_cash");
        billing.RaisePurchaseResult("600_coins");
        Headless.Frame();
        // 2x_cash raises cashMultiplier to 2 but leaves idleCashMultiplier at 1, and 600_coins
        // adds exactly 600.
        Assert.Equal(2, Play.State.cashMultiplier);
        Assert.Equal(1, Play.State.idleCashMultiplier);
        Assert.Equal(coins + 600, Play.State.totalCoin);
        Assert.Contains(shop + "/liveCashMultiplierText: 2x", Play.Screen());

        // Once the shop is closed, the time away is paid.
        Play.Tap(shop + "/closeButton");
        Play.Wait(1);
        double rate = Play.Game.GetBoostedTotalIdleExtractionPerSec();
        double cash = Play.State.totalCash;
        Away(3600);
        // The rate is read after the purchase, so the hour away pays whatever that rate includes.
        Assert.InRange(Play.State.totalCash - cash, rate * 3599, rate * 3601);
        Play.NoErrors();
    }

    [Fact]
    public void CoinStoreTurnsCoinsIntoCashAndABoosterAndRefusesWhenShort()
    {
        PastTutorial();
        Play.State.totalCoin = 550;
        double rate = Play.Game.GetBoostedTotalIdleExtractionPerSec();
        StoreTabController store = OpenStoreTab();
        // The store holds four coin-for-cash items and four cash boosters.
        Assert.Equal(4, store.GetComponentsInChildren<StoreItem>().Length);
        Assert.Equal(4, store.GetComponentsInChildren<StoreItemCashBooster>().Length);
        // The rows of a kind share one name: "#N" picks the N-th.
        string rows = Play.PopupPath<ShopStorePopup>() + "/storeTabController/ContentRoot/";

        // The third cash item: 450 coins for a day of idle income.
        double cash = Play.State.totalCash;
        Play.Tap(rows + "StoreItem(Clone)#3/exchangeButton");
        // 550 − 450 leaves 100 coins, and cash rises by one day, 86400 s, of the boosted idle
        // rate.
        Assert.Equal(100, Play.State.totalCoin);
        Assert.InRange(Play.State.totalCash - cash, rate * 86400 - 1, rate * 86400 + 1);

        // 70 coins for 4 hours of 2x income, shown in the HUD.
        Play.Tap(rows + "StoreItemCashBooster(Clone)#1/buyButton");
        Play.Wait(1);
        // 100 − 70 leaves 30 coins; after a second of the four hours the HUD timer reads 03:59:5x.
        Assert.Equal(30, Play.State.totalCoin);
        Assert.Equal(2, Play.Game.PlanetBoostMultiplier);
        Assert.Contains("GameController/totalCashMultiplier: Boost 2x 03:59:5", Play.Screen());

        // 30 coins are 70 short of the next cash item.
        cash = Play.State.totalCash;
        Play.Tap(rows + "StoreItem(Clone)#1/exchangeButton");
        Play.Wait(1);
        // The first cash item costs 100 coins and 30 are held, so 70 more are needed and nothing
        // is paid.
        Assert.Contains("OKPopupCoins(Clone)/coinsNeededText: 70 more coins needed!", Play.Screen());
        Assert.Equal(30, Play.State.totalCoin);
        Assert.True(Play.State.totalCash < cash + 1000);
        Play.NoErrors();
    }

    [Fact]
    public void BoosterTimesAddUpAndEndExactly()
    {
        PastTutorial();
        // The counter records each BoosterChangedEvent raised during the test.
        int changes = 0;
        GameController.GameControllerDelegate count = () => changes++;
        GameController.BoosterChangedEvent += count;
        try
        {
            double idle = Play.Game.GetBoostedTotalIdleExtractionPerSec();
            Play.State.totalCoin = 1000;
            Play.Game.BuyBooster(4);
            Assert.Equal(1, changes);
            Assert.Equal(2, Play.Game.PlanetBoostMultiplier);
            Assert.InRange(Play.Game.GetBoostTime(), 14399, 14400);

            // A second booster adds its time; the larger multiplier stays.
            Play.Game.BuyBooster(6);
            // Boosters 4 and 6 together cost 470 coins, taking 1000 down to 530.
            Assert.Equal(530, Play.State.totalCoin);
            Assert.Equal(10, Play.Game.PlanetBoostMultiplier);
            Assert.InRange(Play.Game.GetBoostTime(), 28799, 28800);
            // The idle rate follows the larger 10x multiplier.
            Assert.Equal(10 * idle, Play.Game.GetBoostedTotalIdleExtractionPerSec(), 6);

            // Passing 28795 s leaves about 5 s of boost. A second of frames shows 00:00:0x, and
            // the event fires a third time when the boost ends within the next 5 s.
            Headless.Pass(28795);
            Play.Wait(1);
            Assert.Contains("GameController/totalCashMultiplier: Boost 10x 00:00:0", Play.Screen());
            Assert.Equal(2, changes);
            Play.Wait(5);
            Assert.Equal(3, changes);
            Assert.Equal(0, Play.Game.GetBoostTime());
            // At the end the multiplier returns to 1 and the rate to its unboosted value.
            Assert.Equal(1, Play.Game.PlanetBoostMultiplier);
            Assert.Equal(idle, Play.Game.GetBoostedTotalIdleExtractionPerSec(), 6);
            Assert.Contains("GameController/totalCashMultiplier: No boosts", Play.Screen());
        }
        finally
        {
            GameController.BoosterChangedEvent -= count;
        }
        Play.NoErrors();
    }

    [Fact]
    public void TimeAwayPaysTheBoosterUpToItsEndAndCountsTheDealDown()
    {
        PastTutorial();
        double rate = Play.Game.GetBoostedTotalIdleExtractionPerSec();
        Play.State.totalCoin = 100;
        // Booster 4 is 2x for 14400 s, as BoosterTimesAddUpAndEndExactly shows.
        Play.Game.BuyBooster(4);

        // A declined deal purchase does not stop the pay for the time away.
        Play.Tap("GameController/specialDealButton");
        Play.Tap(Play.PopupPath<SpecialDealPopup>() + "/buyButton");
        Play.Wait(1);
        Play.Tap(Play.PopupPath<SpecialDealPopup>() + "/closeButton");
        Play.Wait(1);

        double cash = Play.State.totalCash;
        // welcomeTime is the deal's countdown in seconds left.
        double deal = Play.State.welcomeTime;
        // 18000 s away is 14400 s at 2x plus 3600 s at 1x, or 2 × 14400 + 3600 = 32400
        // rate-seconds; the range allows up to 10 less.
        Away(18000);
        // Four hours at 2x, then one at 1x.
        Assert.InRange(Play.State.totalCash - cash, rate * 32390, rate * 32401);
        // The deal timer counts the 18000 s away down once.
        Assert.InRange(Play.State.welcomeTime, deal - 18001, deal - 17999);
        Play.NoErrors();
    }

    [Fact]
    public void DealShowsWhenTheStoreBoosterEndsTheArrowTutorialAndNotOnceBought()
    {
        PastTutorial();
        // The state goes back to the arrow on the gold button with the tutorial booster unused and
        // a second mine built; the restart then applies it.
        Play.State.arrowTutorial = TutorialController.Arrowtutorial.ArrowOnGoldButton;
        Play.State.tutorialBoosterItemUsed = false;
        Play.Mine(1).baseAmount = 1;
        Play.Restart();
        // The deal button stays hidden until the tutorial booster is bought.
        Assert.False(Play.Find("GameController/specialDealButton").activeSelf);

        OpenStoreTab();
        // Buying the first store booster finishes the arrow tutorial and shows the deal button.
        Play.Tap(Play.PopupPath<ShopStorePopup>() + "/storeTabController/ContentRoot/StoreItemCashBooster(Clone)#1/buyButton");
        Assert.Equal(TutorialController.Arrowtutorial.Done, Play.State.arrowTutorial);
        Assert.True(Play.Find("GameController/specialDealButton").activeSelf);

        // The AlertPopup from the purchase is dismissed before the deal button can be tapped.
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Play.Wait(1);
        Play.Tap("GameController/specialDealButton");
        // A paid answer for welcome_offer marks the deal bought, so after the restart its button
        // stays hidden.
        UnityEngine.Object.FindObjectOfType<IAPController>().IAPManager.RaisePurchaseResult("welcome_offer");
        Play.Wait(1);
        Play.Restart();
        Assert.False(Play.Find("GameController/specialDealButton").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void SpecialDealPurchaseIsUnpaidAndItsTimerRunsOut()
    {
        PastTutorial();
        double cash = Play.State.totalCash;
        Play.Tap("GameController/specialDealButton");
        string deal = Play.PopupPath<SpecialDealPopup>();
        // The popup opens with no error message, and its price comes from the store.
        Assert.False(Play.Find(deal + "/errorMessagePopup").activeSelf);
        Assert.Contains(deal + "/buyButtonText: $2.99", Play.Screen());

        Play.Tap(deal + "/buyButton");
        Play.Wait(1);
        // The unpaid press leaves coins at 100 and no idle multiplier, and the pack is not marked
        // bought.
        Assert.Equal(100, Play.State.totalCoin);
        Assert.Equal(1, Play.State.idleCashMultiplier);
        Assert.True(Play.State.totalCash < cash + 1000);
        Assert.False(Play.State.isWelcomPackBought);
        Play.Tap(deal + "/closeButton");
        Play.Wait(1);

        // The last seconds of the three days.
        Assert.True(Play.Find("GameController/specialDealButton").activeSelf);
        // With 3 s left, after 4 s the button hides and isWelcomPackBought turns true, which is
        // how the run-out deal is marked.
        Play.State.welcomeTime = 3;
        Play.Wait(4);
        Assert.False(Play.Find("GameController/specialDealButton").activeSelf);
        Assert.True(Play.State.isWelcomPackBought);
        Play.NoErrors();
    }
}
