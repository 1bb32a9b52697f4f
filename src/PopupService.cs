/*
 * Shows game popups one at a time inside a container on the RootView. Each public Show method
 * instantiates a popup prefab through Facade.I.Resources, initializes it with the caller's data
 * and handler, and passes it to ShowPopup; each Update method re-initializes the current popup in
 * place. ShowPopup either makes the popup current and starts its show animation, or parks it as
 * pending and starts hiding the current one. The hide coroutine destroys the old popup and then
 * shows the pending one. The static popupState, currentPopup and pendingPopup hold the shared
 * state, and every coroutine runs on the RootView.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PopupService : AbstractService
{
	/// <summary>
	/// Hiding also serves as the idle state. It is the initial value and is set again after a popup
	/// is destroyed, so Hiding with no current popup means nothing is on screen.
	/// </summary>
	public enum PopupState
	{
		Regular,
    	Showing,
    	Hiding,
	}

	/// <summary>
	/// Static, so every PopupService instance shares it, and PopupCurrentState can read it without
	/// an instance.
	/// </summary>
	private static PopupState popupState = PopupState.Hiding; 

    private RootView rootView;
    /// <summary>
    /// The popup on screen or animating. ShowPopup sets it, and only HideCurrentAsync clears it,
    /// once the hide animation has finished.
    /// </summary>
    private AbstractPopup currentPopup;
    /// <summary>
    /// Holds at most one queued popup. A newer request destroys and replaces it, and
    /// HideCurrentAsync shows it once the current popup is gone.
    /// </summary>
    private AbstractPopup pendingPopup;

    public delegate void PopupHideDelegate();
    public delegate void PopupShowDelegate();

    public static PopupState PopupCurrentState { get { return popupState; } }

    /// <summary>
    /// Both events are one-shot: listeners are invoked once and the event is then cleared, at the
    /// end of the next show animation or after the next popup is destroyed.
    /// </summary>
    public event PopupShowDelegate PopupShowEvent;
    public event PopupHideDelegate PopupHideEvent;

    private RectTransform PopupContainer { get { return View.PopupContainer; } }

    /// <summary>
    /// Found lazily with FindObjectOfType and then cached. Because of Unity's null comparison, a
    /// destroyed RootView reads as null and is searched for again. Coroutines are started on this
    /// view, so they stop if it is destroyed.
    /// </summary>
    private RootView View
    {
        get
        {
            if (rootView == null)
            {
                rootView = Object.FindObjectOfType<RootView>();
            }
            return rootView;
        }
    }

    public void ShowAlertPopup(string text, AlertPopup.AlertPopupHandler handler = null, string okayText = "OK", string okayText2 = null, int trumpLevel = 0, bool preLocalized = false)
    {
	    // Prefabs are loaded with caching and instantiated without a parent; ShowCurrentPopup
	    // moves them under the popup container afterwards.
	    var popup = Facade.I.Resources.InstantiatePrefab<AlertPopup>("Gui/Popups/AlertPopup", null, true);
	    
	    popup.Initialize(text,  handler , okayText, okayText2, trumpLevel, preLocalized);

        ShowPopup(popup);
    }

    /// <summary>
    /// Acts only when the current popup is an AlertPopup; a pending AlertPopup is not updated, and
    /// nothing happens with no current popup. Initialize receives null as the handler and the
    /// default for preLocalized.
    /// </summary>
    public void UpdateAlertPopup(string text, string okayText = "OK", string okayText2 = null, int trumpLevel = 0)
    {
	    if (currentPopup != null)
	    {
		    if (currentPopup is AlertPopup)
		    {
			    AlertPopup tempPopup = currentPopup as AlertPopup;
			    tempPopup.Initialize(text, null, okayText, okayText2, trumpLevel);
		    }
			    
	    }
    }

    public void ShowOKPopup(string text, AlertPopup.AlertPopupHandler handler = null, string okayText = "OK")
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<AlertPopup>("Gui/Popups/AlertPopup", null, true);
	    
	    popup.Initialize(text,  handler , okayText);

        ShowPopup(popup);
    }
    
    public void ShowMineInfoPopup( int shaftIndex ,
			float fillerBarAmount , string mineCurrentleveltext, int mineBonusCoin , double upgradeCost,string upgradeCostSuffixText  , int upgradeAmount,
			double extractionPerSec , double extractionPerSecUpgrade  ,int minersCount, int minersCountUpgrade , double minerWalkSpeed,double minerWalkSpeedUpgrade ,
			double drillBotCapacity,double drillBotCapacityUpgrade   ,double minerExtractionPerSec,double minerExtractionPerSecUpgrade , bool affordToupgrade   , bool isMaxLevel, MineInfoPopup.MineInfoHandler mineInfoHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<MineInfoPopup>("Gui/Popups/MineInfoPopup", null, true);
	    
	    popup.Initilize( shaftIndex , fillerBarAmount, mineCurrentleveltext , mineBonusCoin , upgradeCost,upgradeCostSuffixText,upgradeAmount,
		    extractionPerSec,extractionPerSecUpgrade ,minersCount,minersCountUpgrade , minerWalkSpeed,minerWalkSpeedUpgrade , drillBotCapacity,drillBotCapacityUpgrade,
		    minerExtractionPerSec, minerExtractionPerSecUpgrade, affordToupgrade  ,isMaxLevel, mineInfoHandler);

        ShowPopup(popup);
    }

    /// <summary>
    /// Same rule as the other Update methods: only a current MineInfoPopup is re-initialized, with
    /// null as its handler.
    /// </summary>
    public void UpdateMineInfoPopup(int shaftIndex ,
	    float fillerBarAmount , string mineCurrentleveltext, int mineBonusCoin , double upgradeCost,string upgradeCostSuffixText , int upgradeAmount,
	    double extractionPerSec , double extractionPerSecUpgrade  ,int minersCount, int minersCountUpgrade , double minerWalkSpeed,double minerWalkSpeedUpgrade ,
	    double drillBotCapacity,double drillBotCapacityUpgrade   ,double minerExtractionPerSec,double minerExtractionPerSecUpgrade , bool affordToupgrade   , bool isMaxLevel)
    {
	    if (currentPopup != null)
	    {
		    if (currentPopup is MineInfoPopup)
		    {
			    MineInfoPopup tempPopup = currentPopup as MineInfoPopup;
			    tempPopup.Initilize( shaftIndex , fillerBarAmount, mineCurrentleveltext , mineBonusCoin , upgradeCost,upgradeCostSuffixText,upgradeAmount,
				    extractionPerSec,extractionPerSecUpgrade ,minersCount,minersCountUpgrade , minerWalkSpeed,minerWalkSpeedUpgrade , drillBotCapacity,drillBotCapacityUpgrade,
				    minerExtractionPerSec, minerExtractionPerSecUpgrade, affordToupgrade  ,isMaxLevel, null);
		    }
	    }
    }

    
    
    public void ShowHireManagerPopup(Business.Manager manager , int shaftIndex, double managerCost,bool managerHired , bool affordToBuy, Business.ManagerType type , HireManagerPopup.Managerhandler managerhandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<HireManagerPopup>("Gui/Popups/HireManagerPopup", null, true);
	    
	    popup.Initialize( manager, shaftIndex ,  managerCost,  managerHired ,  affordToBuy,  type,  managerhandler);

        ShowPopup(popup);
    }
    /// <summary>
    /// updating the manager popup when Time changes 
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="shaftIndex"></param>
    /// <param name="managerCost"></param>
    /// <param name="managerHired"></param>
    /// <param name="affordToBuy"></param>
    /// <param name="type"></param>
    /// <param name="managerhandler"></param>
    //---------------------------------------------------------------------------------
    public void UpdateHireManagerPopup(Business.Manager manager, int shaftIndex, double managerCost,bool managerHired , bool affordToBuy, Business.ManagerType type , HireManagerPopup.Managerhandler managerhandler)
    {
	    // Acts only when the current popup is a HireManagerPopup; Initialize receives null in
	    // place of managerhandler.
	    if (currentPopup != null)
	    {
		    if (currentPopup is HireManagerPopup)
		    {
			    HireManagerPopup tempPopup = currentPopup as HireManagerPopup;
			    tempPopup.Initialize( manager, shaftIndex,  managerCost,  managerHired ,  affordToBuy,  type, null);
		    }
	    }
    }
    
    public void ShowSwitchManagerPopup(int mineId  ,Business[] businesses, SwitchManagerPopup.ManagerHandler managerHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<SwitchManagerPopup>("Gui/Popups/SwitchManagerPopup", null, true);
	    
	    popup.Initialize( mineId,  businesses,  managerHandler);

        ShowPopup(popup);
    }

    public void UpdateSwitchManagerPopup(int mineId  ,Business[] businesses, SwitchManagerPopup.ManagerHandler managerHandler)
    {
	    // Acts only when the current popup is a SwitchManagerPopup; Initialize receives null in
	    // place of managerHandler.
	    if (currentPopup != null)
	    {
		    if ( currentPopup is  SwitchManagerPopup)
		    {
			    SwitchManagerPopup tempPopup = currentPopup as SwitchManagerPopup;
			    tempPopup.Initialize( mineId,  businesses,  null);
		    }
	    }
    }
    
    public void ShowLaunchPadInfoPopup(double levelCost , float fillerBarAmount ,  int mineBonusCoin , int baseAmount , int upgradeAmount, double rocketCapacity, double rocketCapacityUpgrade,
	    double totalTransport , double totalTransportUpgrade , double rocketLoadPerSec,double rocketLoadPerSecUpgrade , double rocketSpeed,double rocketSpeedUpgrade ,
	     bool affordToupgrade   , bool isMaxLevel, LaunchPadInfoPopup.LaunchPadInfoHandler launchPadHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<LaunchPadInfoPopup>("Gui/Popups/LaunchPadInfoPopup", null, true);
	    
	    popup.InitilizeLaunchPad(  levelCost,  fillerBarAmount ,   mineBonusCoin ,  baseAmount ,  upgradeAmount,  rocketCapacity, rocketCapacityUpgrade,
	     totalTransport ,  totalTransportUpgrade ,  rocketLoadPerSec, rocketLoadPerSecUpgrade ,  rocketSpeed, rocketSpeedUpgrade ,
	      affordToupgrade    ,  isMaxLevel,  launchPadHandler);

        ShowPopup(popup);
    }
	public void UpdateLaunchPadInfoPopup(double levelCost , float fillerBarAmount ,  int mineBonusCoin , int baseAmount , int upgradeAmount, double rocketCapacity, double rocketCapacityUpgrade,
	    double totalTransport , double totalTransportUpgrade , double rocketLoadPerSec,double rocketLoadPerSecUpgrade , double rocketSpeed,double rocketSpeedUpgrade , bool affordToUpgrade   , bool isMaxLevel)
	{
		// Acts only when the current popup is a LaunchPadInfoPopup, and passes a null handler to
		// InitilizeLaunchPad.
		if (currentPopup != null)
		{
			if (currentPopup is LaunchPadInfoPopup)
			{
				LaunchPadInfoPopup tempPopup = currentPopup as LaunchPadInfoPopup;
				tempPopup.InitilizeLaunchPad(  levelCost,  fillerBarAmount ,   mineBonusCoin ,  baseAmount ,  upgradeAmount,  rocketCapacity, rocketCapacityUpgrade,
					totalTransport ,  totalTransportUpgrade ,  rocketLoadPerSec, rocketLoadPerSecUpgrade ,  rocketSpeed, rocketSpeedUpgrade ,
					affordToUpgrade    ,  isMaxLevel, null);
			}
		}
	}

    public void ShowWelcomeBackPopup( string planetName , double timePassed, double earningWhileOffline ,  WelcomeBackPopup.WelcomeBackHandler welcomeBackHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<WelcomeBackPopup>("Gui/Popups/WelcomeBackPopup", null, true);
	    
	    popup.Initialize(  planetName ,  timePassed,   earningWhileOffline ,   welcomeBackHandler);

        ShowPopup(popup);
    }

    public void ShowBoostPopup(double idleCash, double time)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<BoostPopup>("Gui/Popups/BoostPopup", null, true);
	    
	    popup.Initialize(idleCash , time);

        ShowPopup(popup);
    }

    #region POPUP MENU
    
    public void ShowToolboxMenuPopup(bool audioIsOn , bool sfxIsOn , bool setBlowUpGlint, ToolBoxMenuPopup.ToolBoxMenuHandler handler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<ToolBoxMenuPopup>("Gui/Popups/Menu/ToolBoxMenuPopup", null, true);
	    
	    popup.Initialize(audioIsOn , sfxIsOn ,  setBlowUpGlint, handler);

        ShowPopup(popup);
    }
    public void ShowHelpPopup( string version, string pfid , HelpPopup.HelpMenuHandler handler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<HelpPopup>("Gui/Popups/Menu/HelpPopup", null, true);
	    
	    popup.Initialize( version,  pfid, handler);

        ShowPopup(popup);
    }

    public void ShowLangPopup(LangPopup.LangMenuHandler handler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<LangPopup>("Gui/Popups/Menu/LangPopup", null, true);
	    
	    popup.Initialize(handler);

        ShowPopup(popup);
    }

    public void ShowTestPopup(double minesIdleCash , double launchPadIdleCash , TestPopup.TestPopupHandler testPopupHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<TestPopup>("Gui/Popups/Menu/TestPopup", null, true);
	    
	    popup.Initialize( minesIdleCash , launchPadIdleCash, testPopupHandler);

        ShowPopup(popup);
    }
    
    /// <summary>
    /// The boosts flag is not passed to the popup; it only decides whether the store tab is opened
    /// after the show animation.
    /// </summary>
    public void ShowShopStorePopup(int idleCashMultiplier , int liveCashMultiplier, bool boosts, ShopStorePopup.ShopStoreHandler shopStoreHandler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<ShopStorePopup>("Gui/Popups/Menu/ShopStorePopup", null, true);
	    
	    popup.InitilizeShop( idleCashMultiplier, liveCashMultiplier, shopStoreHandler);

        ShowPopup(popup);
        
        // ShowBoosters is added after ShowPopup returns, so it runs at the end of the first show
        // animation that completes after this point, and is then cleared with the other show
        // listeners.
        if (boosts)
        {
	        PopupShowEvent += ShowBoosters;
        }
    }
    
    void ShowBoosters()
    {
	    View.StartCoroutine(ShowBoostsAsync());
    }

    /// <summary>
    /// Waits half a second after the show event, then switches to the Store tab only if a
    /// ShopStorePopup is still current; otherwise it does nothing.
    /// </summary>
    IEnumerator ShowBoostsAsync()
    {
	    yield return new WaitForSeconds(0.5f);
	    Debug.Log("Show Boosts");
	    if (currentPopup != null)
	    {
		    if (currentPopup is ShopStorePopup)
		    {
			    ShopStorePopup tempPopup = currentPopup as ShopStorePopup;
			    tempPopup.SelectTab(ShopStorePopup.GameTab.Store);
		    }
	    }
    }

    public void ShowSpecialDealPopup( SpecialDealPopup.SpecialDealHandler handler)
    {
	    
	    // The analytics event is sent before the prefab is instantiated.
	    Singleton<GameController>.Instance.platformUtils.SendEvent("special_deals_popup_open");
	    var popup = Facade.I.Resources.InstantiatePrefab<SpecialDealPopup>("Gui/Popups/Menu/SpecialDealPopup", null, true);
	    
	    popup.Initilize(  handler);

	    
        ShowPopup(popup);
    }

    /// <summary>
    /// Fills the store tab of a ShopStorePopup that is already current, and creates no popup. The
    /// analytics event is sent first, even when no such popup is current.
    /// </summary>
    public void ShowStoreInShopStorePopup(int coinCount,double idleCash, StoreTabController.StoreTabHandler storeTabHandler)
    {
	    
	    Singleton<GameController>.Instance.platformUtils.SendEvent("iap_store_open");
	    if (currentPopup != null)
	    {
		    if (currentPopup is ShopStorePopup)
		    {
			    ShopStorePopup tempPopup = currentPopup as ShopStorePopup;
			    tempPopup.InitilizeStore(coinCount,idleCash ,  storeTabHandler);
		    }
	    }
    }
    
    
     public void ShowBlowUpPopup(  PlanetInfo.PlanetState[] planetStates ,Sprite[] planetSprites ,string[] planetNames ,double[] idleCashAmounts, double[] blowUpCosts, int[] incomeMultipliersBefore, int[] incomeMultipliersAfter, bool[] affordToBlowUps, bool[] blowedUpMax, BlowUpPopup.BlowUpHandler handler)
    {
	    var popup = Facade.I.Resources.InstantiatePrefab<BlowUpPopup>("Gui/Popups/Menu/BlowUpPopup", null, true);
	    
	    popup.Initialize(planetStates, planetSprites , planetNames  , idleCashAmounts, blowUpCosts, incomeMultipliersBefore, incomeMultipliersAfter, affordToBlowUps, blowedUpMax, handler);

        ShowPopup(popup);
    }
    
    
     public void ShowStatsPopup( Dictionary<int, double> unlockedMinesProfits , double totalExtraction, double totalShipping, string planetName , int blowUplevel , StatsPopup.StateHandler  stateHandler)
     {
	     var popup = Facade.I.Resources.InstantiatePrefab<StatsPopup>("Gui/Popups/Menu/StatsPopup", null, true);
	    
	     popup.Initialize( unlockedMinesProfits, totalExtraction , totalShipping ,planetName , blowUplevel,  stateHandler);
	    
        ShowPopup(popup);
    }
    public void UpdateStatsPopup( Dictionary<int, double> unlockedMinesProfits)
    {
	    // Refreshes only the mine list of a current StatsPopup, through UpdateMineStatItemList.
	    if (currentPopup != null)
	    {
		    if (currentPopup is StatsPopup)
		    {
			    StatsPopup tempPopup = currentPopup as StatsPopup;
			    tempPopup.UpdateMineStatItemList( unlockedMinesProfits);
		    }
	    }
    }
    
    
     public void ShowGalaxyMapPopup( int currentPlanetId,
	     PlanetInfo.PlanetState[] planetStates ,  double[] planetIncomesPerSecond,double[] planetStopTimes ,
	     double[] planetCosts, double[] earnedSoFar ,double[] needToEarn,  double[] planetReadyToCollect,
	      string[] planetNames, int planetAffordToUnlockId, GalaxyMapPopup.GalaxyMapHandler galaxyMapHandler)
     {
	     var popup = Facade.I.Resources.InstantiatePrefab<GalaxyMapPopup>("Gui/Popups/Menu/GalaxyMapPopup", null, true);
	    
	     popup.Initialize( currentPlanetId, planetStates,  planetIncomesPerSecond, planetStopTimes , planetCosts,earnedSoFar, needToEarn,planetReadyToCollect,  planetNames,  planetAffordToUnlockId, galaxyMapHandler);
	    
        ShowPopup(popup);
    }
     public void ShowMenuAlertPopup( string title, string context)
     {
	     var popup = Facade.I.Resources.InstantiatePrefab<MenuAlertPopup>("Gui/Popups/Menu/MenuAlertPopup", null, true);
	    
	     popup.Initialize( title, context);
	    
        ShowPopup(popup);
    }


     public void ShowConfirmPrivacyPopup(ConfirmPrivacyPopup.ConfirmPrivacyHandler confirmPrivacyHandler)
     {
	     var popup = Facade.I.Resources.InstantiatePrefab<ConfirmPrivacyPopup>("Gui/Popups/Menu/ConfirmPrivacyPopup", null, true);
	    
	     popup.Initialize( confirmPrivacyHandler);
	    
        ShowPopup(popup);
     }
     
     /// <summary>
     /// This overload loads a different prefab, OKPopupCoins, and takes only a title, with no
     /// handler.
     /// </summary>
     public void ShowOKPopup(string title)
     {
	     var popup = Facade.I.Resources.InstantiatePrefab<uiDiggerJTramp.OKPopup>("Gui/Popups/OKPopupCoins", null, true);
	    
	     popup.Init( title);
	    
        ShowPopup(popup);
     }

     //---------------------------------------------------------------------------------
    //INTERNAL --------------------
    //---------------------------------------------------------------------------------
    private void ShowPopup(AbstractPopup popup)
    {
        // Only one popup is current at a time. The pending slot holds a single popup, so a newer
        // request replaces an earlier pending one, which is destroyed.
        if (currentPopup != null)
        {
            // Example: A is showing and B is pending. A request for C destroys B's object and
            // queues C, so only C follows A.
            if (pendingPopup != null) Object.Destroy(pendingPopup.gameObject);
            pendingPopup = popup;  // if we are already showing popup let's queue it up
            // A hide already running will show the pending popup when it finishes, so no second
            // hide coroutine is started for the same popup.
            if(popupState != PopupState.Hiding) HidePopup(); // we need to hide it only if is not hiding
        }
        else
        {
	        Singleton<GameController>.Instance.helicopterController.ShowMe(false, true); //Hide Helicopter when we open the popup
            // ShowCurrentPopup reads currentPopup, so it must be assigned first.
            currentPopup = popup;
            ShowCurrentPopup();
        }
    }
    /// <summary>
    /// Resets the mask and helicopter even when no popup is current. The overload it calls resets
    /// them again before its own checks.
    /// </summary>
    public void HidePopup()
    {
        Singleton<GameController>.Instance.gui.mask.SetActive(false);
	    Singleton<GameController>.Instance.helicopterController.ShowMe(true, true); //Show Helicopter when we close the popup
	    if (currentPopup != null) HidePopup(currentPopup);
    }
    public void HidePopup(AbstractPopup popup)
    {
        Singleton<GameController>.Instance.gui.mask.SetActive(false);
	    Singleton<GameController>.Instance.helicopterController.ShowMe(true, true); //Show Helicopter when we close the popup
	    // A popup that is not current, such as a pending one, or one already hiding, is not
	    // hidden again. The mask and helicopter are still reset.
	    if (popup == currentPopup && popupState != PopupState.Hiding) HideCurrentPopup();
    }
    /// <summary>
    /// Reached from HideCurrentAsync after the hide animation. A null popup still resets the mask
    /// and helicopter.
    /// </summary>
    private void DestroyPopup(AbstractPopup popup)
    {
        Singleton<GameController>.Instance.gui.mask.SetActive(false);
	    Singleton<GameController>.Instance.helicopterController.ShowMe(true, true); //Show Helicopter when we close the popup
	    if (popup != null) Object.Destroy(popup.gameObject);
    }
    private void ShowCurrentPopup()
    {
        // The mask stays on while a popup is visible; each hide path turns it off.
        Singleton<GameController>.Instance.gui.mask.SetActive(true);
	    // HideCurrentAsync turns the container off when nothing is queued, so it is turned back on
	    // for each new show.
	    if (!PopupContainer.gameObject.activeSelf)
        {
            PopupContainer.gameObject.SetActive(true);
        }
        // With worldPositionStays set to false, the prefab keeps its local layout under the
        // container.
        currentPopup.transform.SetParent(PopupContainer, false);
        // Showing is set before the animation starts, so a HidePopup call during AnimateIn starts
        // the hide at once.
        popupState = PopupState.Showing;

        View.StartCoroutine(ShowCurrentPopupAsync());
    }
    private void HideCurrentPopup()
    {
        // Setting Hiding before the coroutine starts stops HidePopup from starting a second hide.
        // It also makes a still-running ShowCurrentPopupAsync skip the show event.
        popupState = PopupState.Hiding;
	    
        View.StartCoroutine(HideCurrentAsync());
    }
    private IEnumerator ShowCurrentPopupAsync()
    {
        // AnimateIn may return null; the method then runs to the end without waiting, inside the
        // StartCoroutine call.
        var coroutine = currentPopup.AnimateIn();
        if (coroutine != null) yield return coroutine;

        // A hide that started during the animation keeps its state, and the show listeners wait
        // for the next show.
        if (popupState == PopupState.Hiding) yield break;
        popupState = PopupState.Showing;
        // Clearing the event after invoking it makes each subscription run once, as for
        // ShowBoosters from ShowShopStorePopup.
        if (PopupShowEvent != null) {
		    PopupShowEvent();
		    PopupShowEvent = null;
	    }
    }
    private IEnumerator HideCurrentAsync()
    {
        // currentPopup is read again after the wait. It is still the same popup, because only this
        // method clears it, and ShowPopup queues rather than replaces while a popup is current.
        var coroutine = currentPopup.AnimateOut();
        if (coroutine != null) yield return coroutine;

        DestroyPopup(currentPopup);

        // Hiding with a null currentPopup marks the service idle, so the pending popup below takes
        // ShowPopup's direct-show branch.
        popupState = PopupState.Hiding;
        currentPopup = null;

        // Hide listeners run while currentPopup is null and before the pending popup is shown, so
        // a Show call made from a listener is displayed directly instead of queued.
        if (PopupHideEvent != null) { 
           PopupHideEvent();
		   PopupHideEvent = null;
	    }

        if (pendingPopup != null) {
		    var popup = pendingPopup;
		    // The slot is emptied before ShowPopup so that a later hide does not show the same
		    // popup again.
		    pendingPopup = null;
		    ShowPopup(popup);
	    }
        else {
		   // With nothing queued, the container is turned off until ShowCurrentPopup turns it back
		   // on.
		   PopupContainer.gameObject.SetActive(false);
	    }
    }
	#endregion
}
