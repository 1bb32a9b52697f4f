/*
 * Shows a purchase offer that pairs a store product with a cash amount worth ten times the
 * player's current total cash. Initilize picks the product, fills the price and cash labels, and
 * subscribes to the purchase-result event. The buy button starts the store purchase, or shows an
 * error panel when the internet is not reachable. When the purchase event reports the offered
 * product, the popup grants cash, coins and an idle multiplier, marks the package bought, reports
 * GetDeal to the caller and hides. OnDisable removes the event subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SpecialDealPopup : SimpleAnimatedPopup
{
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private Text buyButtonText;
    [SerializeField]
    private Text cashText;
    [SerializeField]
    private GameObject errorMessagePopup;

    private SpecialDealHandler specialDealHandler;
    private IAPController _iap;
    private string _title;
    private Product _product;

    public delegate void SpecialDealHandler(Result result);

    public enum Result
    {
        GetDeal
    }

    private double cashOffer;

    /// <summary>
    /// Must run before any click or purchase event, because _iap, _product and cashOffer are set
    /// only here. If several of the three offer ids exist, the last match in the product list is
    /// kept, since the loop never stops early.
    /// </summary>
    public void Initilize(SpecialDealHandler handler){
        _iap = FindObjectOfType<IAPController>();
        for (int i = 0; i < _iap.Controller.products.all.Length;i++){
            if (_iap.Controller.products.all[i].definition.id == "welcome_offer" ||
                _iap.Controller.products.all[i].definition.id == "welcome_offer2" ||
                _iap.Controller.products.all[i].definition.id == "welcome_offer3")
            {
                _product = _iap.Controller.products.all[i];
            }
        }
        _title = _product.metadata.localizedTitle;
        buyButtonText.text = _product.metadata.localizedPriceString;
        _iap.IAPManager.OnIAPHandleResult += IAPHandler;
        
        // A null handler leaves any earlier handler in place.
        if (handler != null) {
            specialDealHandler = handler;
        }
        
        // The offer is fixed when the popup opens: with 5,000 total cash it is 50,000, and that
        // same amount is granted later even if the player's cash changes in the meantime.
        cashOffer = Singleton<GameController>.Instance.gameState.totalCash * 10;

        buyButton.onClick.AddListener(OnBuyButtonClicked);
        cashText.text = NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(cashOffer, false, false, 1000000d));
    }
    
    private void SetResult (Result result) {
        if (specialDealHandler != null) {
            specialDealHandler(result);
        }
    }

    void OnCloseButtonClicked() {
        Hide();
    }	

    void OnOkButtonClicked()
    {
        errorMessagePopup.SetActive(false);
    }

    void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnCloseButtonClicked();
        }
    }

    public void OnBuyButtonClicked()
    {
        if (NetworkChecker.InternetIsReachable())
        {
            _iap.BuyProduct(_product.definition.id);
            Singleton<GameController>.Instance.IsIapAdsActiveted = true;
        }
        else
        {
            ShowErrorMessagePanel(true);
        }
    }

    public void ShowErrorMessagePanel(bool enable)
    {
        errorMessagePopup.SetActive(enable);
    }

    void Start ()
    {
        okButton.onClick.AddListener(OnOkButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
    
    void IAPHandler(string productID)
    {
        // The event arrives for any product bought, so the click is reported and rewards are
        // granted only when the id matches the offered product.
        if (_product.definition.id == productID)
        {
            Singleton<GameController>.Instance.platformUtils.SendEvent("Click On Gold", "item", _product.definition.id);
            Debug.Log("you buy :" + productID);
            Singleton<GameController>.Instance.UpdateCash(cashOffer);
            Singleton<GameController>.Instance.UpdateCoin(2500, true);
            Singleton<GameController>.Instance.AddIdleCashMultiplier();
            Singleton<GameController>.Instance.platformUtils.SendEvent("Purchased Welcome Package");
            Singleton<GameController>.Instance.gameState.isWelcomPackBought = true;
            SetResult(Result.GetDeal);
            Hide();
        }
        // This flag is set after every purchase event, whether or not the event was for this
        // offer.
        Singleton<GameController>.Instance.IsIapAdsActiveted = true;
    }

    /// <summary>
    /// This pairs with the subscription in Initilize, so the popup stops reacting to purchases once
    /// it is disabled.
    /// </summary>
    void OnDisable()
    {
        _iap.IAPManager.OnIAPHandleResult -= IAPHandler;
    }
}
