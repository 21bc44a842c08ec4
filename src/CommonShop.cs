/*
 * Abstract base for shop back ends that also builds the weapon catalog shown in the store.
 * Subclasses answer balance, price, currency, ownership and purchase requests, and LoadShopItems
 * calls them to fill each StoreItem. On its first call it instantiates a display copy of each
 * weapon prefab found among the Weapons resources and parents the copies under a persistent root.
 * It caches the resulting items in a static list, and later calls only refresh ownership, equip
 * state and prices. The cache and its flag are static, so every subclass and instance shares them
 * and the catalog is built once per run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public abstract class CommonShop : MonoBehaviour, IShop
{
    public abstract bool Loaded { get; }
    public abstract Action Purchased { get; set; }
    public abstract Action OnShopLoaded { get; set; }
    public abstract bool CheckIAP(string SKU);
    public abstract long GetBalance();
    public abstract string GetCoinsPackValue(string SKU);
    public abstract string GetItemCurrecny(string SKU);
    public abstract long GetItemPrice(string SKU);
    public abstract void Init();
    public abstract void Purchase(string SKU, Action onSuccess, Action onFailed);


    #region commonshop

    /// <summary>
    /// Raised before the build starts, so the one-time setup in LoadShopItems runs at most once per
    /// run, even across different shop subclasses.
    /// </summary>
    static bool WeaponsLoaded = false;
    /// <summary>
    /// Static cache of built items. It stays empty until the first LoadShopItems call and is handed
    /// to callers by reference.
    /// </summary>
    static List<StoreItem> Items = new List<StoreItem>();
    public bool WeaponsLoadedNow { get { return WeaponsLoaded; } }
    /// <summary>
    /// Returns the cached catalog and builds it on first use. It calls the abstract CheckIAP,
    /// GetItemPrice and GetItemCurrecny, so the subclass must be able to answer them before this
    /// runs.
    /// </summary>
    public List<StoreItem> LoadShopItems()
    {


        // An equipped weapon that is not owned is replaced by the default, so the equip flags set
        // below don't point at an unowned item.
        if (!CheckIAP(PlayerBinaryDataManager.WeaponsData.LightWeapon))
        {
            PlayerBinaryDataManager.WeaponsData.LightWeapon = IAPid.defaultLightWeapon.ToString();
        }

        if (!CheckIAP(PlayerBinaryDataManager.WeaponsData.HeavyWeapon))
        {
            PlayerBinaryDataManager.WeaponsData.HeavyWeapon = IAPid.defaultHeavyWeapon.ToString();
        }


        // Refresh pass for items built by an earlier call. On the first call the list is still
        // empty and this loop does nothing. Ownership here comes from the shop held by Dispather,
        // not from this instance.
        foreach (var item in Items)
        {
            item.isBuyed = Dispather.GetInstance().Shop.CheckIAP(item.SKU);
            item.isEquiped = PlayerBinaryDataManager.WeaponsData.LightWeapon == item.SKU || PlayerBinaryDataManager.WeaponsData.HeavyWeapon == item.SKU;
            item.ItemPrice = GetItemPrice(item.SKU);
            item.ItemCurrency = GetItemCurrecny(item.SKU);
        }

        if (!WeaponsLoaded)
        {

            WeaponsLoaded = true;
            RuntimeUIManager.GetInstance().BuildLoader(this.gameObject.name, String.Empty);
            // Brings the Weapons resources into memory so that FindObjectsOfTypeAll on the next
            // lines can see their Weapon components. The array this call returns is not used.
            Resources.LoadAll("Weapons");

            List<Weapon> wList = new List<Weapon>();
            wList.AddRange(Resources.FindObjectsOfTypeAll<Weapon>());
            Debug.Log("Build Weapons");
            // Shared parent for every display copy. It is kept across scene loads, doubles the
            // size of everything under it and carries a Rotator with a Y value of 20.
            GameObject WeaponPivot = new GameObject("WeaponRoot");
            DontDestroyOnLoad(WeaponPivot);
            WeaponPivot.transform.localScale = Vector3.one * 2f;
            WeaponPivot.transform.localPosition = new Vector3(0, 0f, -2f);
            WeaponPivot.AddComponent<Rotator>().Rotate = new Vector3(0f, 20f, 0f);
            foreach (IAPid SKU in Enum.GetValues(typeof(IAPid)))
            {
                // Grenade, medkit and flashlight are not turned into catalog items and take the
                // else branch instead.
                if (SKU != IAPid.defaultGrenade && SKU != IAPid.defaultMedkit && SKU != IAPid.defaultFlashlight)
                {
                    // Prefabs are matched by the enum value in GoogleIAPKey. An SKU with no
                    // matching prefab gets no item.
                    var w = wList.Find(query => query.GoogleIAPKey == SKU);

                    if (w != null)
                    {
                        StoreItem Item = new StoreItem();
                        Item.SKUid = SKU;
                        Item.SKU = SKU.ToString();
                        Item.ItemPrice = GetItemPrice(Item.SKU);
                        Item.ItemCurrency = GetItemCurrecny(Item.SKU);

                        GameObject wObj = GameObject.Instantiate(w.gameObject);
                        Item.ItemObject = wObj.GetComponent<Weapon>();
                        // The copy is only for display, so its Weapon behaviour is switched off.
                        wObj.GetComponent<Weapon>().enabled = false;
                        wObj.transform.position = Vector3.zero;
                        GameObject wPivot = new GameObject(w.gameObject.name + "_pivot");
                        // The copy sits at the origin, so the pivot is placed at the BoxCollider's
                        // local center. Parenting keeps world positions, so the weapon ends up
                        // offset with its collider center on the pivot. Zeroing the pivot's local
                        // position afterwards moves that point onto the root's origin.
                        wPivot.transform.position = GetPivotAndHideHands(wObj);
                        wObj.transform.SetParent(wPivot.transform);
                        wPivot.transform.SetParent(WeaponPivot.transform);

                        wPivot.transform.localPosition = Vector3.zero;

                        float maxSize = 0;

                        Item.isBuyed = CheckIAP(Item.SKU);
                        Item.isEquiped = PlayerBinaryDataManager.WeaponsData.LightWeapon == Item.SKU || PlayerBinaryDataManager.WeaponsData.HeavyWeapon == Item.SKU;
                        Item.ItemObject.LoadCSVData();
                        Item.ItemObject.LoadExtra();
                        Item.ItemObject.CalculateWeaponParameters();
                        Item.ItemObject.SetSlot();
                        Items.Add(Item);

                        // Target length, in root-local units, for the longest collider side of
                        // each weapon class.
                        switch (Item.ItemObject.WeaponClass)
                        {
                            case Weapon.WeaponClassType.AssaultRifle: maxSize = 2.5f; break;
                            case Weapon.WeaponClassType.Shotgun: maxSize = 2.5f; break;
                            case Weapon.WeaponClassType.Mashinegun: maxSize = 2.5f; break;
                            case Weapon.WeaponClassType.SMG: maxSize = 1.5f; break;
                            case Weapon.WeaponClassType.Pistol: maxSize = 1f; break;
                            case Weapon.WeaponClassType.SniperRifle: maxSize = 2.5f; break;
                            case Weapon.WeaponClassType.Melee: maxSize = 1.5f; break;
                            case Weapon.WeaponClassType.Projectile: maxSize = 2.5f; break;
                            case Weapon.WeaponClassType.Attachment: maxSize = 1.5f; break;
                            default: maxSize = 2.5f; break;
                        }

                        // Scales the collider's longest side to the class target. Example: a
                        // pistol whose collider measures 0.25 × 0.15 × 0.05 gets 1 / 0.25 = 4, so
                        // its longest side becomes 1 unit before the root's factor of 2.
                        wPivot.transform.localScale = Vector3.one * (maxSize / GetMaxSize(wObj));
                        wPivot.transform.localRotation = Quaternion.Euler(new Vector3(-10f, 0f, 0f));
                        // Every display copy starts inactive.
                        wPivot.SetActive(false);
                    }
                }
                else
                {
                    // Grenade and medkit get an inactive display copy under the root but no
                    // StoreItem. Flashlight gets neither.
                    if (SKU != IAPid.defaultFlashlight)
                    {
                        var w = wList.Find(query => query.GoogleIAPKey == SKU);
                        GameObject wObj = GameObject.Instantiate(w.gameObject);
                        GameObject wPivot = new GameObject(w.gameObject.name + "_pivot");
                        wObj.transform.SetParent(wPivot.transform);
                        wPivot.transform.SetParent(WeaponPivot.transform);
                        wPivot.SetActive(false);
                    }
                }
            }

            RuntimeUIManager.GetInstance().DestroyLoader(this.gameObject.name);


        }


        return Items;
    }

    /// <summary>
    /// Switches off each skinned mesh whose first material name contains Gloves or Skin, leaving
    /// the weapon model visible. Returns the BoxCollider center in the object's local space. The
    /// weapon's own object must carry a BoxCollider, and each skinned mesh must have at least one
    /// material.
    /// </summary>
    public Vector3 GetPivotAndHideHands(GameObject WeaponObject)
    {
        SkinnedMeshRenderer[] s = WeaponObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in s)
        {
            if (item.materials[0].name.Contains("Gloves") || item.materials[0].name.Contains("Skin"))
            {
                item.gameObject.SetActive(false);
            }
        }
        return WeaponObject.GetComponent<BoxCollider>().center;
    }

    /// <summary>
    /// Longest side of the weapon's BoxCollider in its local, unscaled size. It is the divisor used
    /// when fitting a copy to its class target.
    /// </summary>
    public float GetMaxSize(GameObject WeaponObject)
    {
        Vector3 size = WeaponObject.GetComponent<BoxCollider>().size;
        return Mathf.Max(size.x, size.y, size.z);
    }


    #endregion
}
