/*
 * Displays one store product and runs its purchase. Each of the two data Initialize overloads
 * stores the id, price, title and payout amount, subscribes IAPHandler to the IAP manager's result
 * event, and calls the visual Initialize, which picks coin piles or a bag. Buy starts a purchase
 * through IAPController when the network is reachable and shows a spinning loading image. Every
 * item receives every purchase result, so IAPHandler compares product ids before granting coins or
 * a multiplier. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopItem : MonoBehaviour
{
    [SerializeField] private Image loadingImage;

    [SerializeField] private Text coinAmountText;

    [SerializeField] private Text priceText;

    [SerializeField] private GameObject dealBanner;

    [SerializeField] private Button buyButton;

    string _productID;
    string _price;
    string _title;
    /// <summary>
    /// Payout quantity, taken from the product definition or from the payout config.
    /// </summary>
    float _amount;

    IAPController _iap;
    Product _product;

    [SerializeField] GameObject coin1;
    [SerializeField] GameObject coin2;
    [SerializeField] GameObject coin3;
    [SerializeField] GameObject coin4;

    [SerializeField] GameObject coin5;
    [SerializeField] GameObject bag;
    /// <summary>
    /// Set to true for ids starting with "2x_cash" or "2x_idle". It selects the bag image and the
    /// multiplier branch of IAPHandler.
    /// </summary>
    bool _isMultiplier;

    ShopStorePopup _shopStorePopup;

    public string ProductId
    {
        get { return _productID; }
    }
    public string Price
    {
        get { return _price; }
    }
    public string Title
    {
        get { return _title; }
    }
    public float Amount
    {
        get { return _amount; }
    }


    private void Start()
    {
        buyButton.onClick.AddListener(Buy);
    }

    private void Update()
    {
        if (loadingImage.IsActive())
        {
            // Turns 32 degrees every frame, so the spin speed follows the frame rate.
            loadingImage.transform.Rotate(0, 0, 32, Space.Self);
        }
    }

    public void Initialize(int coinAmount, float price, bool multiplier = false)
    {
        Debug.Log("INIT AMOUNT " + multiplier + " " + coinAmount);
        // The thresholds are strict. For example, 2000 coins shows coin1 and coin2, 9500 shows
        // coin1 to coin3 because coin4 needs more than 9500, and the deal banner shows only from
        // 9001 to 9999.
        coin1.SetActive(!multiplier && coinAmount > 500);
        coin2.SetActive(!multiplier && coinAmount > 1500);
        coin3.SetActive(!multiplier && coinAmount > 3000);
        coin4.SetActive(!multiplier && coinAmount > 9500);
        coin5.SetActive(!multiplier && coinAmount > 15000);
        bag.SetActive(multiplier);
        dealBanner.SetActive(!multiplier && coinAmount > 9000 && coinAmount < 10000);
    }

    public void Initialize(string productID, string price, string title, float payoutQuantity, IAPController iap)
    {
        _productID = productID;
        _price = price;
        _title = title;
        _amount = payoutQuantity;

        _iap = iap;

        _iap.IAPManager.OnIAPHandleResult += IAPHandler;

        // This overload always passes multiplier false, so the item shows coin piles, and it
        // leaves coinAmountText unchanged.
        Initialize((int)_amount, 0, false);

        priceText.text = _price;
    }

    public void Initialize(Product product, IAPController iap)
    {
        _productID = product.definition.id;
        _price = product.metadata.localizedPriceString;
        Debug.Log("META "+product.metadata);
        if (_productID.StartsWith("2x_cash"))
        {
            _title = "2x " + Facade.I.Localization.GetWord("cash");
            _isMultiplier = true;
        }
        else if (_productID.StartsWith("2x_idle"))
        {
            _title = "2x " + Facade.I.Localization.GetWord("idle-cash");
            _isMultiplier = true;
        }
        else
        {
            int titleNumber;
            // The title is the part before the first '_'. "1000_pack" gives "1000", which "n0"
            // formats with group separators, such as "1,000" in en-US. A non-numeric prefix is
            // kept as it is.
            _title = _productID.Split('_')[0];
            if (int.TryParse(_title, out titleNumber))
            {
                _title = titleNumber.ToString("n0");
            }
        }

       


        // The payout comes from the product definition when that has one; otherwise it is looked
        // up in the payout config by id.
        if (product.definition.payout != null)
        {
            _amount = (float)product.definition.payout.quantity;
            Debug.Log("Amount " + _amount);
        }
        else
        {
            Debug.Log("Payout is null");
            _amount = iap.IAPManager.iapPayoutConfig.GetPayoutById( _productID).quantity;
        }

        Debug.Log("TITLE " + _title + " and amount " + _amount);


        _iap = iap;

        _iap.IAPManager.OnIAPHandleResult += IAPHandler;

        priceText.text = _price;

        coinAmountText.text = _title;

        Initialize((int)_amount, 0, _isMultiplier);
        // Stored for later use by Buy's offline error panel and by IAPHandler's multiplier text
        // refresh.
        _shopStorePopup = FindObjectOfType<ShopStorePopup>();
    }

    void Buy()
    {
        if (NetworkChecker.InternetIsReachable() == true)
        {
            // The spinner shows until OnApplicationPause or OnApplicationFocus hides it.
            loadingImage.gameObject.SetActive(true);
            Singleton<GameController>.Instance.IsIapAdsActiveted = true;
            _iap.BuyProduct(_productID);

            Singleton<GameController>.Instance.platformUtils.SendEvent("click_on-gold", "item", _productID, false);
        }
        else
        {
            _shopStorePopup.ShowErrorMessagePanel(true);
        }
    }

    void IAPHandler(string productID)
    {
        // All items share the same result event, so this comparison picks out the one item the
        // purchase belongs to.
        if (_productID == productID)
        {
            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
            Debug.Log("you buy :" + productID + ", With " + _amount + " amount,  " + _isMultiplier + " :is Multipier.");
            Singleton<GameController>.Instance.purchaseMadeThiSession = true;
            if (!_isMultiplier)
            {
                // The coins granted are read again from the payout config by id rather than taken
                // from _amount.
                int amount = _iap.IAPManager.iapPayoutConfig.GetPayoutById(_productID).quantity;

                Singleton<GameController>.Instance.UpdateCoin(amount, true);

                Singleton<GameController>.Instance.platformUtils.SendEvent("purchased_gold", "gold", "" + amount, false);
            }
            else
            {
                // A multiplier id outside these six cases adds nothing, but the texts below are
                // still refreshed.
                switch (productID)
                {
                    case "2x_cash":
                    case "2x_cash2":
                    case "2x_cash3":
                        Singleton<GameController>.Instance.AddCashMultiplier();
                        Singleton<GameController>.Instance.platformUtils.SendEvent("purchased_cash_multiplier", "pack", productID, false);
                        break;
                    case "2x_idle":
                    case "2x_idle2":
                    case "2x_idle3":
                        Singleton<GameController>.Instance.AddIdleCashMultiplier();
                        Singleton<GameController>.Instance.platformUtils.SendEvent("purchased_idle_cash_multiplier", "pack", productID, false);
                        break;
                }
                _shopStorePopup.SetMultiplierText(_shopStorePopup.IdleCashMultiplierText, Singleton<GameController>.Instance.gameState.idleCashMultiplier);
                _shopStorePopup.SetMultiplierText(_shopStorePopup.LiveCashMultiplierText, Singleton<GameController>.Instance.gameState.cashMultiplier);
            }
        }
        // This runs whether or not the product id matched.
        Singleton<GameController>.Instance.IsIapAdsActiveted = true;
    }

    void OnDestroy()
    {
        // This removes the one subscription made by Initialize.
        _iap.IAPManager.OnIAPHandleResult -= IAPHandler;
        // The null check covers the singleton being absent during teardown.
        if (Singleton<GameController>.Instance != null)
            Singleton<GameController>.Instance.IsIapAdsActiveted = false;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Both pause and focus changes set the flag and hide the spinner.
        Singleton<GameController>.Instance.IsIapAdsActiveted = true;
        loadingImage.gameObject.SetActive(false);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        Singleton<GameController>.Instance.IsIapAdsActiveted = true;
        loadingImage.gameObject.SetActive(false);
    }
}
