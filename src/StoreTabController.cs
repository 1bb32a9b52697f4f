/*
 * Fills a store list under ContentRoot with instant-cash items and timed cash-booster items built
 * from constant tables, and forwards the value any item reports to the tab's handler. Initialize
 * must create the lists and add the items before registering handlers, because registration loops
 * over the lists as they are at that moment. Awake hides the scroll view and shows it again
 * shortly after the tab becomes active in the hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class StoreTabController : MonoBehaviour
{
	
	public delegate void StoreTabHandler(int itemKey);

	[SerializeField]
	private Button closeButton;
	[SerializeField]
	private RectTransform ContentRoot;
	[SerializeField]
	private GameObject ScrollRect;
	

	private StoreTabHandler storeTabHandler;
	private List<StoreItem> storeItemList;
	
	private List<StoreItemCashBooster> cashBoostersItemList;
  

	public void Initialize(int coinCount, double idleCash, StoreTabHandler storeTabHandler)
	{
		storeItemList = new List<StoreItem>();
		cashBoostersItemList = new List<StoreItemCashBooster>();
		this.storeTabHandler = storeTabHandler;
		InitializeItemCashImmediately(coinCount, idleCash);
		InitializeItemCashWithTime(coinCount);
		StoreItemRegister();
		CashBoosterItemRegister();
	}
	
	/// <summary>
	/// Started from Awake; if the object never becomes active in the hierarchy, the scroll view
	/// stays hidden.
	/// </summary>
	IEnumerator ResetScrollRect()
	{
		ScrollRect.SetActive(false);
		yield return new WaitUntil(() => {return gameObject.activeInHierarchy;});
		yield return new WaitForSeconds(0.7f);
		ScrollRect.SetActive(true);
	}
	
	/// <summary>
	/// SetResult reads this field at call time, so a new handler also applies to items that were
	/// already created.
	/// </summary>
	public void SetHandler(StoreTabHandler storeTabHandler)
	{
		this.storeTabHandler = storeTabHandler;
	}	
	
	private void InitializeItemCashImmediately(int coinCount, double idleCash)
	{
		  
		// When idle cash is zero or the arrow tutorial is not finished, no cash items are added,
		// and the list then holds only boosters.
		if (idleCash == 0 || Singleton<GameController>.Instance.gameState.arrowTutorial != TutorialController.Arrowtutorial.Done)
			return;
                        
		foreach(KeyValuePair<int,  int[]> storeItemPrice in DiggerJConstants.Constants.storeItemPrices)
		{        
			// Value[0] is the price and Value[1] is passed as idleCashSeconds.
			AddItem(storeItemPrice.Key, storeItemPrice.Value[0], storeItemPrice.Value[1], idleCash);
		}
	}
	
	private void InitializeItemCashWithTime(int coinCount)
	{
		foreach (KeyValuePair<int,  int[]> storeItem in DiggerJConstants.Constants.storeItemWithTimes)
		{
		  // Key 8 ends the whole loop through return, so that entry and any entries enumerated
		  // after it get no booster item.
		  if(storeItem.Key == 8){
			  return;
		  }else{
			  AddBoostItem(storeItem.Key, storeItem.Value[0], storeItem.Value[1], storeItem.Value[2], storeItem.Value[3]);
		  }
		}
	}
			
	private void AddItem(int id, int price, int idleCashSeconds, double idleCash)
	{
		StoreItem storeItem = CreateItem(id, price, idleCashSeconds, idleCash);
		storeItemList.Add(storeItem);   
	}
	
	private void AddBoostItem(int id, int price, int timeInSeconds, int incomeDuration, int incomeMultiplier)
	{
		StoreItemCashBooster boosterItem = CreateBoosterItem(id, price, timeInSeconds, incomeDuration, incomeMultiplier);
		cashBoostersItemList.Add(boosterItem);   
	}
	
	/// <summary>
	/// The prefab is loaded by resource path and parented to ContentRoot, then given its id, price
	/// and cash figures.
	/// </summary>
	private StoreItem CreateItem(int id, int price, int idleCashSeconds, double idleCash)
	{
		StoreItem item = Facade.I.Resources.InstantiatePrefab<StoreItem>("Gui/Items/StoreItem", ContentRoot, true);
		item.Initialize(id, price, idleCashSeconds, idleCash);  
		return item;
	}
	
	private StoreItemCashBooster CreateBoosterItem(int id, int price, int timeInSeconds, int incomeDuration, int incomeMultiplier)
	{
		StoreItemCashBooster item = Facade.I.Resources.InstantiatePrefab<StoreItemCashBooster>("Gui/Items/StoreItemCashBooster", ContentRoot, true);
		item.Initialize(id, price, timeInSeconds, incomeDuration, incomeMultiplier);
		return item;
	}
    
	private void SetResult(int itemKey)
	{
		if (storeTabHandler != null)
			storeTabHandler(itemKey);
	}
    
    
	//Cash Item Controller Handle
    private void StoreItemListener(StoreItem.StoreItemHandler storeItemHandler)
	{   
		foreach (StoreItem item in storeItemList)
		{
			item.SetHandler(storeItemHandler);
		}        
	}
	private void CashBoosterItemListener(StoreItemCashBooster.StoreItemCashBoosterHandler cashBoosterHandler)
	{   
		foreach (StoreItemCashBooster item in cashBoostersItemList)
		{
			item.SetHandler(cashBoosterHandler);
		}        
	}
  
    /// <summary>
    /// Every item's choice is routed through SetResult, so the tab reports the value the same way
    /// for both item kinds.
    /// </summary>
    private void StoreItemRegister()
    {
        StoreItemListener((int result) => {
            SetResult(result);
        });
    }
	
  private void CashBoosterItemRegister()
  {
    CashBoosterItemListener((int result) => {
        SetResult(result);
    });
  }
	private void OnOkButtonClicked()
	{
	}
	
	private void Awake()
	{
		StartCoroutine(ResetScrollRect());
		closeButton.onClick.AddListener(OnOkButtonClicked);
	}
}
