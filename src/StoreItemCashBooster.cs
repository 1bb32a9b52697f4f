/*
 * A shop entry for a timed income booster. Initialize fills in the price, the multiplier title and
 * the duration text from localized words, and keeps a reference to the shop popup. Awake wires the
 * buy button to a coin check: if coins fall short, it shows an OK popup with the shortfall;
 * otherwise it buys. Buying reports the item id to the handler set through SetHandler. During the
 * arrow tutorial, buying also marks the tutorial booster as used, fires ItemClickedEvent and shows
 * an alert. After buying, the popup's multiplier texts are refreshed, so Initialize must run
 * before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DiggerJConstants;
public class StoreItemCashBooster : MonoBehaviour
{
    [SerializeField]
    private Text incomeMultiplierText;
    [SerializeField]
    private Text incomeDurationText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button buyButton;

    private StoreItemCashBoosterHandler handler;
    private int id;
    private int price;
    private string _title;
    private ShopStorePopup _shopStorePopup;

    public void Initialize(int id, int price, int timeInSeconds, int incomeDuration, int incomeMultiplier)
    {
        this.id = id;
        this.price = price;
        priceText.text = NumberUtils.StripZeroDecimal( NumberUtils.GetNumberString(price));
        Font usedFont = null;
        // GetWord writes the font for the looked-up word into usedFont, so each text gets the font
        // of the last lookup before it is assigned.
        _title = incomeMultiplier + "x " + Facade.I.Localization.GetWord("income-all-mines", ref usedFont);
        incomeMultiplierText.text = _title;
        incomeMultiplierText.font = usedFont;
        string durationUnit;
        if (timeInSeconds > Constants.dayInSeconds)
            durationUnit = Facade.I.Localization.GetWord("day", ref usedFont);
        else
            durationUnit = Facade.I.Localization.GetWord("hour", ref usedFont);

        if (incomeDuration> 1)
        {
            if (timeInSeconds > Constants.dayInSeconds)
                durationUnit = Facade.I.Localization.GetWord("days", ref usedFont);
            else
                durationUnit = Facade.I.Localization.GetWord("hours", ref usedFont);
        }

        if(timeInSeconds >= Constants.dayInSeconds)
        {
            durationUnit = Facade.I.Localization.GetWord("days", ref usedFont);
        }


        incomeDurationText.text = incomeDuration + durationUnit;
        incomeDurationText.font = usedFont;
        _shopStorePopup = FindObjectOfType<ShopStorePopup>();
    }

    void Start()
    {
        // The item is lifted above the tutorial overlay only when the tutorial is unfinished, the
        // booster is unused, the price is 70 and at least two mines are unlocked.
        if (Singleton<GameController>.Instance.gameState.arrowTutorial != TutorialController.Arrowtutorial.Done &&
    !Singleton<GameController>.Instance.gameState.tutorialBoosterItemUsed && price == 70 && Singleton<GameController>.Instance.UnlockedMinesCount() >= 2)
        {
            // GraphicRaycaster requires a Canvas on the same GameObject, so one is added if
            // missing. Overriding sorting puts it on the "Tutorial" layer, where it can still
            // receive clicks.
            GraphicRaycaster raycaster = gameObject.AddComponent<GraphicRaycaster>();
            raycaster.GetComponent<Canvas>().overrideSorting = true;
            raycaster.GetComponent<Canvas>().sortingLayerName = "Tutorial";
        }
    }

    public void SetHandler(StoreItemCashBoosterHandler handler)
    {
        this.handler = handler;
    }

    private void SetResult(int result)
    {
        if (this.handler != null)
        {
            this.handler(result);
        }
    }

    private void openOKPopup(string title)
    {
        Facade.I.Popups.ShowOKPopup(title);
    }
    
    public void OnBuyButtonClicked()
    {
        // The flag is set before the event fires, so this tutorial branch runs at most once.
        if (Singleton<GameController>.Instance.gameState.arrowTutorial != TutorialController.Arrowtutorial.Done &&
            !Singleton<GameController>.Instance.gameState.tutorialBoosterItemUsed)
        {
            Singleton<GameController>.Instance.gameState.tutorialBoosterItemUsed = true;
            
            if (ItemClickedEvent != null)
            {
                ItemClickedEvent();
            }
            Facade.I.Popups.ShowAlertPopup("bossted-income-pupup-tutorial", (AlertPopup.Result result) =>
            {

            }, "OK");
        }
        // The handler is called whether or not the tutorial branch ran.
        Debug.Log("Store Item Cash Id " + id);
        SetResult(id);
       
    }

    private void checkNeedCoins()
    {
        // The shortfall is shown as a bare number. For example, price 70 with totalCoin 50 shows
        // "20".
        if (Singleton<GameController>.Instance.gameState.totalCoin < price)
        {
            openOKPopup((price - Singleton<GameController>.Instance.gameState.totalCoin).ToString());
        }
        else
        {
            OnBuyButtonClicked();

            // The multipliers are read after the handler has been called from OnBuyButtonClicked.
            _shopStorePopup.SetMultiplierText(_shopStorePopup.IdleCashMultiplierText,Singleton<GameController>.Instance.gameState.idleCashMultiplier);
            _shopStorePopup.SetMultiplierText(_shopStorePopup.LiveCashMultiplierText, Singleton<GameController>.Instance.gameState.cashMultiplier);
        }
    }


    private void Awake()
    {
        buyButton.onClick.AddListener(checkNeedCoins);
    }

    public delegate void StoreItemCashBoosterHandler(int itemId);
    /// <summary>
    /// This event is static, so subscribers hear clicks from every booster item.
    /// </summary>
    public static event StoreItemCashBoosterDelegate ItemClickedEvent;
    public delegate void StoreItemCashBoosterDelegate();
    public static event StoreItemCashBoosterDelegate CloseStoreTutorialEvent;
}
