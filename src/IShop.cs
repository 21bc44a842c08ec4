/*
 * Store contract: a Loaded flag with an OnShopLoaded callback, the item list, per-SKU checks,
 * price, currency and pack value, the balance, and a purchase with success and failure callbacks.
 */
using System;
using System.Collections.Generic;

public interface IShop
{
    bool Loaded { get; }
    Action OnShopLoaded { get; set; }
    void Init();
    List<StoreItem> LoadShopItems();
    bool CheckIAP(string SKU);
    long GetBalance();
    string GetCoinsPackValue(string SKU);
    string GetItemCurrecny(string SKU);
    long GetItemPrice(string SKU);
    void Purchase(string SKU, Action onSuccess, Action onFailed);
}
