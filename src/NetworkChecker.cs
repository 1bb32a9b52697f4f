/// <summary>
/// Asked by ShopItem and SpecialDealPopup before a purchase starts. This build has no network,
/// but it answers true on purpose: the shop still lists its products and a purchase still goes to
/// IAPController, whose billing stand-in decides the outcome (it always comes back unpaid).
/// Answering false would only open the "no internet" panel and hide that path.
/// </summary>
public static class NetworkChecker
{
    public static bool InternetIsReachable()
    {
        return true;
    }
}
