using System;

/// <summary>
/// A shop with no store behind it: only the default items are owned, the balance is 0 and every
/// purchase fails.
/// </summary>
public class DummyShop : SingletonShop<DummyShop>
{
    public override bool Loaded => true;

    public override Action OnShopLoaded { get; set; }
    public override Action Purchased { get; set; }

    public override bool CheckIAP(string SKU)
    {
        return SKU.Contains("default");
    }

    public override long GetBalance()
    {
        return 0;
    }

    public override string GetCoinsPackValue(string SKU)
    {
        return string.Empty;
    }

    public override string GetItemCurrecny(string SKU)
    {
        return string.Empty;
    }

    public override long GetItemPrice(string SKU)
    {
        return 0;
    }

    public override void Init()
    {
        LoadShopItems();
    }

    public override void Purchase(string SKU, Action onSuccess, Action onFailed)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Purchase ", SKU, " failed: no store");
        if (onFailed != null) onFailed();
    }
}
