using System;
using System.Collections.Generic;

/// <summary>
/// The payout of every store product, by product id. ShopItem grants coins from here.
/// </summary>
[Serializable]
public class IAPPayoutConfig
{
    public List<IAPPayout> payouts = new List<IAPPayout>
    {
        new IAPPayout("600_coins", 600),
        new IAPPayout("1600_coins", 1600),
        new IAPPayout("3500_coins", 3500),
        new IAPPayout("9900_coins", 9900),
        new IAPPayout("20000_coins", 20000),
        new IAPPayout("2x_cash", 2),
        new IAPPayout("2x_idle", 2),
        new IAPPayout("welcome_offer", 2500)
    };

    /// <summary>
    /// The payout for this product id, or null when the id is unknown.
    /// </summary>
    public IAPPayout GetPayoutById(string id)
    {
        return payouts.Find(payout => payout.id == id);
    }
}
