using System;

/// <summary>
/// What one store product grants: the coins of a coin pack, the factor of a multiplier.
/// </summary>
[Serializable]
public class IAPPayout
{
    public string id;
    public int quantity;

    public IAPPayout(string id, int quantity)
    {
        this.id = id;
        this.quantity = quantity;
    }
}
