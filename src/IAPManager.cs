using System;

/// <summary>
/// Purchase results and payouts of IAPController. OnIAPHandleResult is the paid answer: ShopItem
/// and SpecialDealPopup grant their reward only from it. The billing stand-in never pays, so
/// nothing in the game raises it.
/// </summary>
public class IAPManager
{
    public event Action<string> OnIAPHandleResult;

    public IAPPayoutConfig iapPayoutConfig = new IAPPayoutConfig();

    /// <summary>
    /// For tests only: reports a paid purchase of productId, as the store would after payment.
    /// No game code calls this.
    /// </summary>
    public void RaisePurchaseResult(string productId)
    {
        if (OnIAPHandleResult != null)
        {
            OnIAPHandleResult(productId);
        }
    }
}
