using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Shop and store in one popup with two tabs: the shop lists the real-money products (each
/// ShopItem buys itself), the store tab is a StoreTabController trading coins for cash and boosts.
/// </summary>
public class ShopStorePopup : SimpleAnimatedPopup
{
    public delegate void ShopStoreHandler(Result result);

    public enum Result
    {
        Close
    }

    public enum GameTab
    {
        Shop,
        Store
    }

    [SerializeField]
    private Button shopTabButton;
    [SerializeField]
    private Button storeTabButton;
    /// <summary>
    /// Shop tab content: the ShopItem rows are created here.
    /// </summary>
    [SerializeField]
    private Transform shopTabContent;
    [SerializeField]
    private ShopItem shopItemTemplate;
    [SerializeField]
    private StoreTabController storeTabController;
    [SerializeField]
    private Text idleCashMultiplierText;
    [SerializeField]
    private Text liveCashMultiplierText;
    [SerializeField]
    private GameObject errorMessagePanel;
    [SerializeField]
    private Button errorOkButton;
    [SerializeField]
    private Button closeButton;

    private ShopStoreHandler shopStoreHandler;

    public Text IdleCashMultiplierText
    {
        get { return idleCashMultiplierText; }
    }

    public Text LiveCashMultiplierText
    {
        get { return liveCashMultiplierText; }
    }

    public void InitilizeShop(int idleCashMultiplier, int liveCashMultiplier, ShopStoreHandler shopStoreHandler)
    {
        this.shopStoreHandler = shopStoreHandler;

        SetMultiplierText(idleCashMultiplierText, idleCashMultiplier);
        SetMultiplierText(liveCashMultiplierText, liveCashMultiplier);
        CreateShopItems();
        SelectTab(GameTab.Shop);
    }

    public void InitilizeStore(int coinCount, double idleCash, StoreTabController.StoreTabHandler storeTabHandler)
    {
        storeTabController.Initialize(coinCount, idleCash, storeTabHandler);
    }

    public void SelectTab(GameTab tab)
    {
        shopTabContent.gameObject.SetActive(tab == GameTab.Shop);
        storeTabController.gameObject.SetActive(tab == GameTab.Store);
    }

    public void ShowErrorMessagePanel(bool enable)
    {
        errorMessagePanel.SetActive(enable);
    }

    /// <summary>
    /// Shows a multiplier as e.g. "2x".
    /// </summary>
    public void SetMultiplierText(Text label, int multiplier)
    {
        label.text = multiplier + "x";
    }

    /// <summary>
    /// One row per product in the store catalogue, except the welcome offers, which belong to the
    /// special deal popup.
    /// </summary>
    private void CreateShopItems()
    {
        IAPController iapController = FindObjectOfType<IAPController>();
        foreach (Product product in iapController.Controller.products.all)
        {
            if (product.definition.id.StartsWith("welcome_offer"))
                continue;

            ShopItem item = Instantiate(shopItemTemplate, shopTabContent);
            item.gameObject.name = "ShopItem_" + product.definition.id;
            item.gameObject.SetActive(true);
            item.Initialize(product, iapController);
        }
    }

    private void OnCloseButtonClicked()
    {
        Hide();

        if (shopStoreHandler != null)
        {
            shopStoreHandler(Result.Close);
        }
    }

    private void OnErrorOkButtonClicked()
    {
        ShowErrorMessagePanel(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButtonClicked();
    }

    private void Awake()
    {
        shopItemTemplate.gameObject.SetActive(false);
        ShowErrorMessagePanel(false);
        shopTabButton.onClick.AddListener(() => SelectTab(GameTab.Shop));
        storeTabButton.onClick.AddListener(() => SelectTab(GameTab.Store));
        errorOkButton.onClick.AddListener(OnErrorOkButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
