using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The scene's store wrapper. Controller lists the products the shop and the special deal ask for
/// (coin packs "n_coins", "2x_cash", "2x_idle", "welcome_offer"); it is the billing stand-in
/// (StandInStore), so every purchase comes back unpaid: BuyProduct never leads to
/// IAPManager.OnIAPHandleResult, and nothing is granted.
/// </summary>
public class IAPController : MonoBehaviour
{
    // Product id, localized price, localized title.
    static readonly string[][] catalogue =
    {
        new[] { "600_coins", "$0.99", "600 Coins" },
        new[] { "1600_coins", "$2.99", "1,600 Coins" },
        new[] { "3500_coins", "$4.99", "3,500 Coins" },
        new[] { "9900_coins", "$9.99", "9,900 Coins" },
        new[] { "20000_coins", "$19.99", "20,000 Coins" },
        new[] { "2x_cash", "$4.99", "2x Cash" },
        new[] { "2x_idle", "$4.99", "2x Idle Cash" },
        new[] { "welcome_offer", "$2.99", "Welcome Offer" }
    };

    StandInStore store;
    IAPManager iapManager;

    public IStoreController Controller
    {
        get { return store; }
    }

    public IAPManager IAPManager
    {
        get { return iapManager; }
    }

    public void BuyProduct(string productId)
    {
        Debug.Log("Purchase requested: " + productId);
        StartCoroutine(Purchase(productId));
    }

    /// <summary>
    /// A store answers once the buyer has chosen, after the buy button's handler has gone on.
    /// </summary>
    IEnumerator Purchase(string productId)
    {
        yield return null;
        store.InitiatePurchase(productId);
    }

    void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase not paid: " + product.definition.id + ", " + reason);
    }

    void Awake()
    {
        iapManager = new IAPManager();

        Product[] products = new Product[catalogue.Length];
        for (int i = 0; i < catalogue.Length; i++)
        {
            string id = catalogue[i][0];
            products[i] = new Product(id, catalogue[i][1], catalogue[i][2], iapManager.iapPayoutConfig.GetPayoutById(id).quantity);
        }

        store = new StandInStore(products);
        store.PurchaseFailed += OnPurchaseFailed;
    }
}
