using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopTests
{
    readonly ITestOutputHelper o;
    public ShopTests(ITestOutputHelper o) { this.o = o; }

    static void PastTutorial()
    {
        Play.NewGame();
        Play.AgreePrivacy();
        Play.State.tutorialStep = GameController.TutorialStep.Done;
        Play.State.arrowTutorial = TutorialController.Arrowtutorial.Done;
        Play.State.tutorialBoosterItemUsed = true;
        Play.Restart();
    }
    void Screen(string filter = "") { o.WriteLine(string.Join("\n", Headless.ScreenTexts().Where(t => t.Contains(filter)))); }

    [Fact]
    public void Explore2()
    {
        PastTutorial();
        double cash = Play.State.totalCash;
        o.WriteLine("rate " + Play.Game.GetBoostedTotalIdleExtractionPerSec() + " pad " + Play.Game.GetLaunchIdlePadTotalTransport());
        Headless.Quit();
        Headless.Reset();
        Headless.Pass(3600);
        Play.Restart();
        o.WriteLine("cash " + cash + " -> " + Play.State.totalCash + " popup " + Play.Popup<AbstractPopup>()?.name);
        Screen("Popup");
        Play.Tap(Play.PopupPath<WelcomeBackPopup>() + "/okButton");
        Play.Wait(1);
        var b1 = (UnityEngine.UI.Button)Headless.Get(Play.Game.gui, "specialDealButton");
        o.WriteLine("same " + (b1 == Play.Game.specialDealButton) + " " + Headless.PathOf(b1.gameObject) + " " + Headless.PathOf(Play.Game.specialDealButton.gameObject) + " active " + b1.gameObject.activeInHierarchy);
        var ls = (System.Collections.IList)Headless.Get(b1.onClick, "listeners");
        o.WriteLine("listeners " + ls.Count + " " + string.Join(",", ls.Cast<Delegate>().Select(d => d.Method.Name)));
        int n = Headless.Log.Count;
        o.WriteLine("btn enabled " + b1.enabled + " interact " + b1.interactable + " comps " + string.Join(",", b1.gameObject.GetComponents<Component>().Select(c => c.GetType().Name)));
        Play.Tap("GameController/specialDealButton");
        try { Facade.I.Popups.ShowSpecialDealPopup(null); } catch (Exception e) { o.WriteLine("EXC " + e); }
        o.WriteLine("direct popup " + Play.Popup<AbstractPopup>()?.name);
        o.WriteLine("cur " + Headless.Get(Facade.I.Popups, "currentPopup") + " pend " + Headless.Get(Facade.I.Popups, "pendingPopup"));
        o.WriteLine("after tap: " + string.Join(" | ", Headless.Log.Skip(n)) + " popup " + Play.Popup<AbstractPopup>()?.name);
        Play.Wait(1);
        Screen("Popup");
        o.WriteLine(string.Join("\n", Headless.Log.TakeLast(6)) + " state " + PopupService.PopupCurrentState + " " + Play.Popup<AbstractPopup>()?.name);
        o.WriteLine(string.Join("\n", Headless.Exceptions));
        string deal = Play.PopupPath<SpecialDealPopup>();
        Play.Tap(deal + "/buyButton");
        o.WriteLine(string.Join("\n", Headless.Log.TakeLast(3)));
        o.WriteLine("cash " + Play.State.totalCash + " coins " + Play.State.totalCoin + " idle " + Play.State.idleCashMultiplier + " bought " + Play.State.isWelcomPackBought);
        FindObjectOfTypeIAP().IAPManager.RaisePurchaseResult("welcome_offer");
        Play.Wait(1);
        o.WriteLine("cash " + Play.State.totalCash + " coins " + Play.State.totalCoin + " idle " + Play.State.idleCashMultiplier + " bought " + Play.State.isWelcomPackBought + " btn " + Play.Find("GameController/specialDealButton").activeSelf);
        o.WriteLine(string.Join("\n", Headless.Exceptions));
    }
    static IAPController FindObjectOfTypeIAP() => UnityEngine.Object.FindObjectOfType<IAPController>();

    [Fact]
    public void Explore()
    {
        PastTutorial();
        Play.Tap("GameController/shopButton");
        Play.Wait(1);
        string shop = Play.PopupPath<ShopStorePopup>();
        Play.Tap(shop + "/storeTabButton");
        Play.Wait(1);
        Screen("Popup");
        var pop = Play.Popup<ShopStorePopup>();
        var items = pop.GetComponentsInChildren<StoreItem>();
        var boosters = pop.GetComponentsInChildren<StoreItemCashBooster>();
        o.WriteLine("items " + items.Length + " boosters " + boosters.Length);
        double cash = Play.State.totalCash;
        Headless.Tap(Headless.Find(Headless.PathOf(items[0].gameObject) + "/exchangeButton")); Headless.Frame();
        o.WriteLine("cash " + cash + " -> " + Play.State.totalCash + " coins " + Play.State.totalCoin);
        Play.State.totalCoin = 100;
        Headless.Tap(((UnityEngine.UI.Button)Headless.Get(boosters[0], "buyButton")).gameObject); Headless.Frame();
        o.WriteLine("boost " + Play.Game.GetBoostTime() + " coins " + Play.State.totalCoin + " popup " + Play.Popup<AbstractPopup>()?.name);
        Play.Wait(1);
        Screen("Popup");
        Screen("GameController");
        Headless.Pass(14390);
        Play.Wait(1);
        o.WriteLine("boost " + Play.Game.GetBoostTime() + " mult " + Play.Game.PlanetBoostMultiplier);
        Screen("GameController/total");
        Play.Wait(12);
        o.WriteLine("boost " + Play.Game.GetBoostTime() + " mult " + Play.Game.PlanetBoostMultiplier);
        Screen("GameController/total");
        o.WriteLine(string.Join("\n", Headless.Exceptions));
    }
}
