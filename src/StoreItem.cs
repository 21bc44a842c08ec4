// Ignore Spelling: SKU

public class StoreItem
{
    /// <summary>
    /// Plain public fields with no checks; the price is a whole number and its currency is kept
    /// separately.
    /// </summary>
    public IAPid SKUid;
    public string SKU;
    public long ItemPrice;
    public string ItemCurrency;        
    public Weapon ItemObject;
    public bool isBuyed;
    public bool isEquiped;
}
