/*
 * Shows one coin-for-cash exchange offer, with its coin price and the idle cash reward. The
 * exchange button runs checkNeedCoins. When the player's total coins are below the price, it opens
 * an OK popup showing the shortfall. Otherwise it passes the item id to the handler and refreshes
 * both multiplier texts on the store popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    public delegate void StoreItemHandler(int itemId);

    [SerializeField] private Text cashText;

    [SerializeField] private Text priceText;

    [SerializeField] private Button exchangeButton;

    private StoreItemHandler storeItemHandler;

    int price;

    int id;
    ShopStorePopup _shopStorePopup;

    public void Initialize(int id, int price, int idleCashSeconds, double idleCash)
    {
        this.id = id;
        this.price = price;
        priceText.text = price.ToString("n0");
        // The reward shown is idle cash per second multiplied by idleCashSeconds, so 10 per second
        // over 86400 shows 864000.
        DiggerJConstants.Utilities.SetLocalizedTextWithString(cashText, NumberUtils.GetNumberString(idleCash * idleCashSeconds, true, false, 1e6), NumberUtils.GetNumberString(idleCash * idleCashSeconds, false, true, 1e6) + " ", true);

        _shopStorePopup = FindObjectOfType<ShopStorePopup>();
    }

    public void SetHandler(StoreItemHandler storeItemHandler)
    {
        this.storeItemHandler = storeItemHandler;
    }

    private void SetResult(int result)
    {
        if (storeItemHandler != null)
        {
            storeItemHandler.Invoke(result);
        }
    }

    private void openOKPopup(string title)
    {
        Facade.I.Popups.ShowOKPopup( title);
    }

    public void OnExchangeButtonClicked()
    {
        SetResult(id);
    }
    void checkNeedCoins()
    {
        if (Singleton<GameController>.Instance.gameState.totalCoin < price)
        {
            // The popup receives the missing coin count as text; for example, a price of 500 with
            // 320 coins shows "180".
            openOKPopup(((price - Singleton<GameController>.Instance.gameState.totalCoin)).ToString());
        }
        else
        {
            OnExchangeButtonClicked();
            // The texts refresh right after the handler returns, so they show the multipliers that
            // the handler left in the game state.
            _shopStorePopup.SetMultiplierText(_shopStorePopup.IdleCashMultiplierText, Singleton<GameController>.Instance.gameState.idleCashMultiplier);
            _shopStorePopup.SetMultiplierText(_shopStorePopup.LiveCashMultiplierText, Singleton<GameController>.Instance.gameState.cashMultiplier);

        }
    }
    private void Awake()
    {
        // The listener is wired in Awake, but id and price are known only once Initialize has run.
        exchangeButton.onClick.AddListener(checkNeedCoins);
    }
}
