/*
 * Builds and runs an in-game weapon shop screen on its own canvas. Construct loads the store items
 * and selects the saved heavy weapon. It then builds every widget once: slot tabs, item info
 * frame, stats, attachment toggles, try/buy buttons, price and category tabs. FillData is the
 * single refresh path: it re-applies CurrentSlot, CurrentCategory and SelectedWeapon to those
 * widgets and rewires every button listener. Each click handler therefore only changes those
 * fields or saved player data and calls FillData again. Destruct sends exit signals, destroys the
 * canvas and this object, and hides the selected weapon's 3D model.
 */
using System;
using System.Collections.Generic;
using RalvoVel;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the shop's navigation state (slot, category, selection) and the widget references that
/// FillData updates on every refresh.
/// </summary>
public class RuntimeMonoUIShop : RuntimeUIMonoShopCommon
{
    /// <summary>
    /// Category whose items were last put in the scroll list; FillData rebuilds the list only when
    /// CurrentCategory differs from it. It starts at the enum's default value.
    /// </summary>
    Weapon.WeaponClassType LastCategory;

    /// <summary>
    /// Scroll view returned by BuildScroollView, passed back into the next BuildScroollView call
    /// when the list is rebuilt.
    /// </summary>
    Transform ItemList;
    
    /// <summary>
    /// Tab that switches CurrentSlot to the light weapon slot.
    /// </summary>
    Tab LightSlot;
    /// <summary>
    /// Tab that switches CurrentSlot to the heavy weapon slot.
    /// </summary>
    Tab HeavySlot;
    /// <summary>
    /// The four category tabs have no fixed class; FillData assigns each one a weapon class
    /// depending on CurrentSlot.
    /// </summary>
    Tab Category1;
    Tab Category2;
    Tab Category3;
    Tab Category4;
    
    /// <summary>
    /// Store items currently equipped in each slot, found by SKU from saved weapon data and
    /// replaced by the Equip handler; the slot tabs switch the selection back to these.
    /// </summary>
    StoreItem LightItem;
    /// <summary>
    /// Counterpart of LightItem for the heavy slot; also the selection the shop opens with.
    /// </summary>
    StoreItem HeavyItem;

    /// <summary>
    /// Bottom area of the canvas that holds the category tabs and the item scroll list.
    /// </summary>
    Transform AllItemsList;

    /// <summary>
    /// Root canvas of the whole shop, destroyed in Destruct.
    /// </summary>
    Transform Canvas;

    /// <summary>
    /// Decides which weapon classes the category tabs stand for and which slot tab is highlighted.
    /// </summary>
    Weapon._Slot CurrentSlot = Weapon._Slot.HeavyWeapon;

    /// <summary>
    /// Filters the item list and highlights the matching category tab; click handlers change it and
    /// then call FillData.
    /// </summary>
    Weapon.WeaponClassType CurrentCategory = Weapon.WeaponClassType.AssaultRifle;

    /// <summary>
    /// Only created when the active scene's build index is not 0, so it stays null in scene 0,
    /// where Fill3D shows the 3D model instead.
    /// </summary>
    Image ItemImage;

    /// <summary>
    /// Bundles the selected StoreItem with references to every widget that shows it; FillInfo,
    /// FillStats, FillAttachments, FillActionButton and FillCustomize all read and write through
    /// it.
    /// </summary>
    Slot SelectedWeapon = new Slot();

    /// <summary>
    /// Teardown order: exit signal, destroy canvas and self, hide the model, then the close-shop
    /// signal. Unity's Destroy is deferred to the end of the frame, so the lines after it still run
    /// on this object.
    /// </summary>
    public override void Destruct()
    {
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.S_Exit);
            
        Destroy(Canvas.gameObject);
        Destroy(gameObject);

        // Hides the parent of the selected weapon's model, which Fill3D may have shown in scene 0.
        SelectedWeapon.CurrentItem.ItemObject.transform.parent.gameObject.SetActive(false);
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_CloseShop);
    }

    /// <summary>
    /// The ContextMenu attribute lets the shop be built from the component's inspector menu as well
    /// as from code.
    /// </summary>
    [ContextMenu("BuildShop")]
    public override void Construct()
    {
        // Reloads the store list each time the shop is built, so ownership and equip flags come
        // from the current shop state.
        AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();

        // Equipped weapons are matched by SKU against the saved weapon data.
        LightItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon);
        HeavyItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon);
        
        // The shop always opens on the heavy slot with the equipped heavy weapon selected, and
        // starts on that weapon's class as its category.
        CurrentSlot = Weapon._Slot.HeavyWeapon;
        SelectedWeapon.CurrentItem = HeavyItem;
        CurrentCategory = SelectedWeapon.CurrentItem.ItemObject.WeaponClass;
        
        // Everything below is parented under this canvas, so destroying it in Destruct removes the
        // whole screen.
        Canvas = UIExtensions.BuildCanvas("Canvas");
        
        //background
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            // An opaque background is added only outside scene 0; in scene 0 the scene stays
            // visible behind the UI, where Fill3D shows the weapon model.
            var background = UIExtensions.AddImage
                              (UIExtensions.BuildRect(Canvas, "Back", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset),
                                new Color(0.05098039f, 0.05098039f, 0.05098039f, 1));
            // preserveAspect is off so the background image stretches over the whole rect.
            background.GetComponent<UnityEngine.UI.Image>().preserveAspect = false;
        }

        //top buttons
        BuildTopRow(Canvas, Localize("<Shop>"), () =>
        {
            // The top row's close callback tears the whole shop down.
            Destruct();
        });
        
        // Container for the two slot tabs and the item info panel beneath them.
        var itemSlot = UIExtensions.BuildRect(Canvas, "Item",
            new Vector4(0, 1, 0.25f, 0.875f),
            UIStyleDefault.ZeroOffset
        );
        
        // Initial graphics match CurrentSlot being heavy (Primary active, Secondary bordered);
        // FillSlot overwrites them on every refresh anyway.
        BuildTab(itemSlot,
            new Vector4(0.5f, 0.7f, 0.875f, 1f),
            new Vector4(5, 0, -1, 0),
            Localize("<Secondary>"),
            SvgBorder, out LightSlot);
        
        BuildTab(itemSlot,
            new Vector4(0.3f, 0.5f, 0.875f, 1f),
            new Vector4(0, -5, -1, 0),
            Localize("<Primary>"),
            SvgTabActive, out HeavySlot);
        
        //buildItemInfo
        var itemInfo = UIExtensions.BuildRect(itemSlot, "ItemInfo",
            new Vector4(0, 1, 0, 0.875f),
            UIStyleDefault.ZeroOffset
        );

        // The 2D weapon icon exists only outside scene 0, mirroring the background check above.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            var icon = UIExtensions.AddImage(
                UIExtensions.BuildRect(itemInfo, "ItemIcon",
                    new Vector4(0.3f, 0.7f, 0.25f, 0.9f),
                    UIStyleDefault.ZeroOffset), Color.white);
            ItemImage = icon.GetComponent<UnityEngine.UI.Image>();
            ItemImage.preserveAspect = true;
        }

        //border
        var borderTop1 = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderTop1",
                new Vector2(0.5f, 1), new Vector4(0, 0.3f, 1, 1), new Vector4(0, 0, -1, 0)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        var borderTop2 = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderTop2",
                new Vector2(0.5f, 1), new Vector4(0.5f, 0.5f, 1, 1), new Vector4(-5, +5, -1, 0)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        var borderTop3 = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderTop3",
                new Vector2(0.5f, 1), new Vector4(0.7f, 1, 1, 1), new Vector4(0, 0, -1, 0)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        // Bottom, left and right edges finish the frame around ItemInfo started by the three top
        // pieces; all share SvgFill and one tint.
        var borderBottom = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderBottom",
                new Vector2(0.5f, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 0, 1)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        var borderLeft = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderLeft",
                new Vector2(0, 0.5f), new Vector4(0, 0, 0, 1), new Vector4(0, 1, 0, 0)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        var borderRight = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BorderRight",
                new Vector2(1, 0.5f), new Vector4(1, 1, 0, 1), new Vector4(-1, 0, 0, 0)),
            new Color(0.9803922f, 0.8627451f, 0.07843138f, 1), SvgFill, false, SVGImage.Type.Simple);

        //itemProperties list back
        var itemPropertiesList = UIExtensions.AddVLayout(
            UIExtensions.AddImage(
                UIExtensions.BuildRect(
                    itemInfo,
                    "ItemPropertiesList",
                    new Vector4(0, 0.3f, 0, 1),
                    new Vector4(10, -10, 10, -10)
                ),
                new Color(0, 0, 0, 0.5019608f),
                null,
                Image.Type.Sliced),
            0,
            new RectOffset(10, 10, 10, 5));


        // The TextMeshProUGUI reference is stored in SelectedWeapon so each refresh can write the
        // selected item's name through it.
        var nameTmp = UIExtensions.AddLayoutElement(
            UIExtensions.AddText(UIExtensions.BuildRect(itemPropertiesList, "ItemName",
                    new Vector4(0, 0, 1, 1),
                    new Vector4(10, 10 + 200, -45, -10)
                ),
                "model: Gavno",
                new Color(1.0000000f, 1.0000000f, 1.0000000f, 1.0000000f),
                DefaultFont, 18, TextAnchor.UpperLeft),
            minHeight: 35);
        SelectedWeapon.WeaponName = nameTmp.GetComponent<TextMeshProUGUI>();

        var classTmp = UIExtensions.AddLayoutElement(
            UIExtensions.AddText(UIExtensions.BuildRect(itemPropertiesList, "ItemClass",
                    new Vector4(0, 0, 1, 1),
                    new Vector4(10, 10 + 200, -45 - 35, -10 - 35)
                ),
                "class: rifle",
                new Color(0.5147059f, 0.5147059f, 0.5147059f, 1.0000000f),
                DefaultFont, 14, TextAnchor.UpperLeft),
            minHeight: 35);
        SelectedWeapon.WeaponClass = classTmp.GetComponent<TextMeshProUGUI>();
        
        // Each BuildItemProperty call adds a labelled row with an empty value and returns the
        // value text through the out field for FillStats. Rows appear in the vertical layout in
        // call order.
        BuildItemProperty(itemPropertiesList, "<Caliber>", string.Empty, out SelectedWeapon.Caliber);
        BuildItemProperty(itemPropertiesList, "<Accuracy>", string.Empty, out SelectedWeapon.Accuracy);
        BuildItemProperty(itemPropertiesList, "<FireRate>", string.Empty, out SelectedWeapon.Firerate);
        BuildItemProperty(itemPropertiesList, "<ReloadTime>", string.Empty, out SelectedWeapon.ReloadTime);
        BuildItemProperty(itemPropertiesList, "<Ammunition>", string.Empty, out SelectedWeapon.Ammunition);
        BuildItemProperty(itemPropertiesList, "<Weight>", string.Empty, out SelectedWeapon.Weight);
        
        // Fixed 10-unit gap in the properties list that also hosts the small attachment icon as
        // its child.
        var spacer1 = UIExtensions.AddLayoutElement(
            UIExtensions.BuildRect(itemPropertiesList, "Spacer1", UIStyleDefault.FillRect, new Vector4(10, 111.5f, -36, -26)),
            minHeight: 10, preferredHeight: 10, flexibleWidth: 0, flexibleHeight: 0);
        
        
        //attachments
        
        var attachmentIcon = UIExtensions.AddLayoutElement(
            UIExtensions.AddImage(
                UIExtensions.BuildRect(spacer1, "Image", new Vector4(0, 1, 0, 0), new Vector4(0, 0, -0.5f, 0.5f)),
                new Color(0.5019608f, 0.5019608f, 0.5019608f, 1.0000000f),
                SvgFill, false, SVGImage.Type.Simple
            ));

        // Row2 is added to the vertical layout before Row1, so the laser/silencer/grenade launcher
        // row sits above the sight row; layout groups place children in sibling order.
        var attachmentsRow2 = UIExtensions.AddLayoutElement(
            UIExtensions.AddHLayout(
                UIExtensions.BuildRect(itemPropertiesList, "SlotWeaponAttachmentsRow2",
                    new Vector4(0, 0, 1, 1), new Vector4(10, 115, -61, -36)),
                3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
            minHeight: 20);
        
        // Widgets returned by BuildAttachment are kept in SelectedWeapon so FillAttachments can
        // update them for each selected item.
        SelectedWeapon.ALaser = BuildAttachment(attachmentsRow2, ShopLaser, 40, 30);
        SelectedWeapon.ASilencer = BuildAttachment(attachmentsRow2, ShopSilencer, 40, 30);
        SelectedWeapon.AGlauncher = BuildAttachment(attachmentsRow2, ShopGLauncher, 40, 30);

        var attachmentsRow1 = UIExtensions.AddLayoutElement(
            UIExtensions.AddHLayout(
                UIExtensions.BuildRect(itemPropertiesList, "SlotWeaponAttachmentsRow1",
                    new Vector4(0, 0, 1, 1), new Vector4(10, 115, -86, -61)),
                3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
            minHeight: 20);
        
        SelectedWeapon.ACP70301 = BuildAttachment(attachmentsRow1, ShopCP70301, 40, 30);
        SelectedWeapon.APDP2ST = BuildAttachment(attachmentsRow1, ShopCP2ST, 40, 30);
        SelectedWeapon.AACOG = BuildAttachment(attachmentsRow1, ShopACOG, 40, 30);
        
        // Right-hand panel holding the sight dropdown and the three attachment toggles, spaced 20
        // apart.
        var itemAttachmentsList = UIExtensions.AddVLayout(
            UIExtensions.AddImage(
                UIExtensions.BuildRect(
                    itemInfo,
                    "ItemAttachmentsList",
                    new Vector4(0.7f, 1, 0, 1),
                    new Vector4(10, -10, 10, -10)
                ),
                new Color(0, 0, 0, 0.5019608f),
                null,
                Image.Type.Sliced),
            20,
            new RectOffset(30, 30, 10, 5));

        // The out parameters hand back the dropdown, each toggle and each unlock button that
        // FillCustomize wires on every refresh.
        SelectedWeapon.SightsDropdown = BuildSightDropDown(itemAttachmentsList, out SelectedWeapon.Sights, out SelectedWeapon.PlusSight);
        SelectedWeapon.TGLauncher = BuildToggle(itemAttachmentsList, "<GrenadeLauncher>", out SelectedWeapon.Glauncher, out SelectedWeapon.PlusGLauncher);
        SelectedWeapon.TSilencer = BuildToggle(itemAttachmentsList, "<Silencer>", out SelectedWeapon.Silencer, out SelectedWeapon.PlusSilencer);
        SelectedWeapon.TLaser = BuildToggle(itemAttachmentsList, "<LaserSight>", out SelectedWeapon.Laser, out SelectedWeapon.PlusLaser);
        
        //try Button
        var tryZone = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "TryButton",
                new Vector4(0.6f, 0.7f, 0, 0.25f),
                new Vector4(5, 0, 15, -15)
            ),
            Green, SvgButton, false, SVGImage.Type.Sliced);

        var tryTmp = UIExtensions.AddText(UIExtensions.BuildRect(tryZone, "TryButtonText",
                UIStyleDefault.FillRect,
                new Vector4(5, -5, 5, -5)
            ),
            Localize("<Try>"),
            new Color(0.0000000f, 0.0000000f, 0.0000000f, 1.0000000f),
            DefaultFont, 20, TextAnchor.MiddleCenter);

        // Button transition is None, so pressing it never tints the image; colours are set by code
        // instead.
        SelectedWeapon.TryButton = tryZone.gameObject.AddComponent<Button>();
        SelectedWeapon.TryButton.transition = Selectable.Transition.None;
        
        //equip Button
        var actionZone = UIExtensions.AddImage(
            UIExtensions.BuildRect(itemInfo, "BuyButton",
                new Vector4(0.45f, 0.6f, 0, 0.25f),
                new Vector4(0, 0, 15, -15)
            ),
            new Color(0, 0.8627451f, 0.07843138f, 1), SvgButton, false, SVGImage.Type.Sliced);

        var actionTmp = UIExtensions.AddText(UIExtensions.BuildRect(actionZone, "BuyButtonText",
                UIStyleDefault.FillRect,
                new Vector4(5, -5, 5, -5)
            ),
            Localize("<Buy>"),
            new Color(0.0000000f, 0.0000000f, 0.0000000f, 1.0000000f),
            DefaultFont, 20, TextAnchor.MiddleCenter);

        // The action button serves as Buy, Equip or Armed; FillActionButton swaps its text, colour
        // and listener by ownership state.
        SelectedWeapon.ActionButton = actionZone.gameObject.AddComponent<Button>();
        SelectedWeapon.ActionButton.transition = Selectable.Transition.None;
        SelectedWeapon.ActionButtonText = actionTmp.GetComponent<TextMeshProUGUI>();
        
        //price
        
        var priceLayout = UIExtensions.AddHLayout(
            UIExtensions.BuildRect(itemInfo, "ItemPrice",
                new Vector4(0.3f, 0.45f, 0, 0.25f),
                new Vector4(0, -5, 15, -15)
            ),
            10, new RectOffset(5,5,5,5), false, false, TextAnchor.MiddleCenter);
        
        // Initial price text; FillActionButton replaces it with the N0-formatted price on each
        // refresh.
        var priceTmp = UIExtensions.AddLayoutElement(
            UIExtensions.AddText(UIExtensions.BuildRect(priceLayout, "ItemPriceText",
                    new Vector4(0, 0, 1, 1),
                    new Vector4(9, 91, -37.8125f, -7.8125f)
                ),
                SelectedWeapon.CurrentItem.ItemPrice.ToString(),
                MainYellow,
                DefaultFont, 20, TextAnchor.MiddleCenter),
            minHeight: 30);

        // Coin icon with a fixed 30x30 layout size so it stays next to the price text.
        var priceCoin = UIExtensions.AddLayoutElement(
            UIExtensions.AddImage(UIExtensions.BuildRect(priceLayout, "ItemPriceCoinImage",
                    new Vector4(0, 0, 1, 1),
                    new Vector4(101, 131, -37.8125f, -7.8125f)
                ),
                MainYellow, Coins, true, SVGImage.Type.Simple),
            30, 30, 30, 30, 0, 0);

        // Stores the whole price row so FillActionButton can hide the number and the coin together
        // once the item is bought.
        SelectedWeapon.Price = priceLayout.gameObject;
        SelectedWeapon.PriceText = priceTmp.GetComponent<TextMeshProUGUI>();
        
        
        
        // Item list area at the bottom of the canvas; FillItemsList puts the scroll view into it.
        AllItemsList = UIExtensions.BuildRect(Canvas, "AllItems", new Vector4(0, 1, 0, 0.25f),
            UIStyleDefault.ZeroOffset);
        
        // Category tabs sit in a horizontal layout that controls child widths, with spacers
        // between the tabs.
        var categoriesList = UIExtensions.AddHLayout(
            UIExtensions.BuildRect(AllItemsList, "Categories", new Vector4(0, 1, 0.7f, 1), UIStyleDefault.ZeroOffset),
            0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.LowerLeft);

        // The titles given here are only placeholders; FillCategory replaces them with localized
        // class names for the current slot.
        BuildSpacer(categoriesList);
        BuildTab(categoriesList, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Pistols", SvgTabActive, out Category1);
        BuildSpacer(categoriesList);
        BuildTab(categoriesList, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "SMG", SvgBorder, out Category2);
        BuildSpacer(categoriesList);
        BuildTab(categoriesList, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Extra", SvgBorder, out Category3);
        BuildSpacer(categoriesList);
        BuildTab(categoriesList, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Attachments", SvgBorder, out Category4);
        BuildSpacer(categoriesList);
        // First fill of every widget from the selection chosen above.
        FillData();
    }

    /// <summary>
    /// Refreshes every widget from the current state and re-registers every listener. Fill3D runs
    /// first, loading the selected weapon's data and computing its parameters before info, stats
    /// and attachments are shown.
    /// </summary>
    protected override void FillData()
    {
        Fill3D();
        FillTopRow();
        //fill tabs
        FillSlot(LightSlot, Weapon._Slot.LightWeapon);
        FillSlot(HeavySlot, Weapon._Slot.HeavyWeapon);
        // Light slot tabs mean Pistol, SMG, Melee and Attachment; heavy slot tabs mean
        // AssaultRifle, Shotgun, Projectile and Attachment. Category4 is Attachment in both.
        if (CurrentSlot == Weapon._Slot.LightWeapon)
        {
            FillCategory(Category1, Weapon.WeaponClassType.Pistol);
            FillCategory(Category2, Weapon.WeaponClassType.SMG);
            FillCategory(Category3, Weapon.WeaponClassType.Melee);
            FillCategory(Category4, Weapon.WeaponClassType.Attachment);
        }

        if (CurrentSlot == Weapon._Slot.HeavyWeapon)
        {
            FillCategory(Category1, Weapon.WeaponClassType.AssaultRifle);
            FillCategory(Category2, Weapon.WeaponClassType.Shotgun);
            FillCategory(Category3, Weapon.WeaponClassType.Projectile);
            FillCategory(Category4, Weapon.WeaponClassType.Attachment);
        }

        // Null in scene 0, where no 2D icon was built.
        if (ItemImage != null)
        {
            
            ItemImage.sprite = SelectedWeapon.CurrentItem.ItemObject.WeaponShopIcon;
        }
        FillInfo(SelectedWeapon);
        FillStats(SelectedWeapon);
        FillAttachments(SelectedWeapon);
        FillActionButton();
        FillCustomize(SelectedWeapon);
        
        // The list is rebuilt only on a category change. Example: clicking SMG while Pistol is
        // listed makes them differ, so the list is rebuilt and LastCategory becomes SMG. Toggling
        // a silencer afterwards leaves the category unchanged, so the list is left alone; handlers
        // that change ownership call FillItemsList themselves.
        if (LastCategory != CurrentCategory)
        {
            FillItemsList(SelectedWeapon);
            LastCategory = CurrentCategory;
        }
    }

    /// <summary>
    /// Hides the model parent of every store item, then shows only the selected one, and only in
    /// scene 0. It also loads data for the selected weapon alone and applies its slot.
    /// </summary>
    void Fill3D()
    {
        //hide all
        foreach (var item in AllItems)
        {
            // The model object itself is set active while its parent is turned off, so showing a
            // parent later makes that model visible straight away.
            item.ItemObject.gameObject.SetActive(true);
            item.ItemObject.transform.parent.gameObject.SetActive(false);
        }

        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            SelectedWeapon.CurrentItem.ItemObject.transform.parent.gameObject.SetActive(true);
        }
        
        SelectedWeapon.CurrentItem.ItemObject.LoadCSVData();
        SelectedWeapon.CurrentItem.ItemObject.LoadExtra();
        
        SelectedWeapon.CurrentItem.ItemObject.CalculateWeaponParameters();

        SelectedWeapon.CurrentItem.ItemObject.SetSlot();
    }

    /// <summary>
    /// Sets price, Try and action button for one of three states: not bought (Buy, plus Try when a
    /// rewarded ad is available), bought but not equipped (Equip), or bought and equipped (Armed,
    /// disabled).
    /// </summary>
    void FillActionButton()
    {
        // Price and coin are visible only while the item is not yet bought.
        SelectedWeapon.Price.SetActive(!SelectedWeapon.CurrentItem.isBuyed);
        SelectedWeapon.ActionButton.gameObject.SetActive(true);
        
        // Try shows only when a rewarded ad is available; attachments and bought items hide it
        // again below.
        SelectedWeapon.TryButton.gameObject.SetActive(Singleton<Dispather>.GetInstance().Ad.isRewardedAdAvailable);
        
        if (SelectedWeapon.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Attachment)
        {
            SelectedWeapon.TryButton.gameObject.SetActive(false);
            
        }
        
        // N0 gives group separators and no decimals, e.g. a price of 12500 becomes "12,500" under
        // an English culture; the separator follows the current culture.
        SelectedWeapon.PriceText.text = $"{SelectedWeapon.CurrentItem.ItemPrice:N0}";
        
        Color color = MainYellow;
        var text = Localize("<Buy>");
        SelectedWeapon.ActionButton.interactable = true;
        // FillData runs many times on the same buttons; without clearing, every refresh would add
        // one more handler and a single click would run the purchase or equip once per refresh so
        // far.
        SelectedWeapon.ActionButton.onClick.RemoveAllListeners();
        SelectedWeapon.TryButton.onClick.RemoveAllListeners();
        if (SelectedWeapon.CurrentItem.isBuyed == false)
        {
            // A strictly lower balance disables Buy, so a balance equal to the price can still
            // buy.
            if (SingletonShop<OfflineShop>.GetInstance().GetBalance() < SelectedWeapon.CurrentItem.ItemPrice)
            {
                color = Color.gray;
                SelectedWeapon.ActionButton.interactable = false;
            }
            
            SelectedWeapon.ActionButton.onClick.AddListener(() =>
            {
                // Buying goes through a confirmation dialog first; only its confirm callback calls
                // the purchase.
                Singleton<RuntimeUIManager>.GetInstance()
                                  .PurchaseConfirmation(
                                   "<ConfirmPurchaseTitle>",
                                   SelectedWeapon.CurrentItem,
                                   () =>
                                   {
                                       // The success callback reloads the store items, refreshes
                                       // everything, and then rebuilds the list explicitly,
                                       // because FillData skips the list when the category has not
                                       // changed.
                                       SingletonShop<OfflineShop>.GetInstance().Purchase(SelectedWeapon.CurrentItem.SKU, ()=>
                                       {
                                            AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
                                            FillData();
                                            FillItemsList(SelectedWeapon);
                                       }, null);
                                   });
            });
            // Try shows a rewarded-ad warning; its callback grants the trial through the offline
            // shop and refreshes like a purchase.
            SelectedWeapon.TryButton.onClick.AddListener(() =>
            {
                Singleton<RuntimeUIManager>.GetInstance()
                                  .RewardedWarning(
                                       "<TryWeapon>",
                                       "<TryWeaponText>",
                                       () =>
                                       {
                                           SingletonShop<OfflineShop>.GetInstance().Try(SelectedWeapon.CurrentItem.SKU);
                                            
                                           AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
                                            
                                           FillData();
                                           FillItemsList(SelectedWeapon);
                                           
                                       });
            });
        }
        else if (SelectedWeapon.CurrentItem.isBuyed && SelectedWeapon.CurrentItem.isEquiped == false)
        {
            // Once bought, Try is never offered.
            SelectedWeapon.TryButton.gameObject.SetActive(false);

            // Bought attachments have no Equip step, so their action button is hidden.
            if (SelectedWeapon.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Attachment)
            {
                SelectedWeapon.ActionButton.gameObject.SetActive(false);
            }
            
            color = Green;
            text = Localize("<Equip>");
            SelectedWeapon.ActionButton.onClick.AddListener(() =>
            {
                // The item's own slot decides which saved weapon field changes; the matching
                // LightItem or HeavyItem also changes, so switching slot tabs returns to the newly
                // equipped weapon.
                if (SelectedWeapon.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
                {
                    Singleton<Dispather>.GetInstance().Logger.WriteLog("Set ", SelectedWeapon.CurrentItem.SKU, " as light weapon");
                    PlayerBinaryDataManager.WeaponsData.LightWeapon = SelectedWeapon.CurrentItem.SKU;
                    LightItem = SelectedWeapon.CurrentItem;
                }

                if (SelectedWeapon.CurrentItem.ItemObject.Slot == Weapon._Slot.HeavyWeapon)
                {
                    Singleton<Dispather>.GetInstance().Logger.WriteLog("Set ", SelectedWeapon.CurrentItem.SKU, " as heavy weapon");
                    PlayerBinaryDataManager.WeaponsData.HeavyWeapon = SelectedWeapon.CurrentItem.SKU;
                    HeavyItem = SelectedWeapon.CurrentItem;
                }
                        
                // Saves the changed weapon choice before the store list is reloaded, so the
                // reloaded items can reflect the new equip state.
                PlayerBinaryDataManager.SaveBinaryPrefs();

                AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
                        
                FillData();
                FillItemsList(SelectedWeapon);
            });
        }
        else if (SelectedWeapon.CurrentItem.isBuyed && SelectedWeapon.CurrentItem.isEquiped)
        {
            SelectedWeapon.TryButton.gameObject.SetActive(false);

            // An equipped item shows a grey, disabled Armed button.
            color = Color.gray;
            text = Localize("<Armed>");
            SelectedWeapon.ActionButton.interactable = false;
        }
        
        // The colour goes straight onto the SVGImage because the button's transition was set to
        // None.
        SelectedWeapon.ActionButton.GetComponent<SVGImage>().color = color;
        SelectedWeapon.ActionButtonText.text = text;
    }

    /// <summary>
    /// Rebuilds the sight dropdown, the three attachment toggles and the unlock buttons for the
    /// selected weapon. Availability comes from IAP checks, and toggle states come from per-SKU
    /// saved data.
    /// </summary>
    void FillCustomize(Slot CurrentWeaponSlot)
    {
        // Removed before options and value change; otherwise setting value below would fire the
        // old listener, which saves and calls FillData again.
        CurrentWeaponSlot.Sights.onValueChanged.RemoveAllListeners(); 
        
        // Each scope counts as owned when its IAP id string checks as purchased.
        var cpPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_cp70301.ToString());    
        var pdpPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_pdp2st.ToString());
        var acogPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_acog.ToString());

        // A scope can be used only when the selected weapon's sight list contains that sight type.
        var cpCanBeUsed =
            (CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.cp70301) != null);
        
        var pdpCanBeUsed =
            (CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.pdp2st) != null);

        var acogCanBeUsed =
            (CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.acog) != null);
        
        // The sight unlock button shows when at least one usable scope is unowned. Example: a
        // weapon with acog sights and no acog purchase shows it.
        var showPlus = (cpCanBeUsed && cpPurchased == false) || (pdpCanBeUsed && pdpPurchased == false) || (acogCanBeUsed && acogPurchased == false);
        
        // With one sight or none there is nothing to choose, so the dropdown is hidden.
        CurrentWeaponSlot.SightsDropdown.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count > 1);

        List<Dropdown.OptionData> sights = new List<Dropdown.OptionData>();
        for (int i = 0; i < CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count; i++)
        {
            var newSight = CurrentWeaponSlot.CurrentItem.ItemObject.Sights[i].Type;

            // Dot and iron sights are always available; others need the IAP named "scope_" plus
            // the enum name, e.g. acog checks "scope_acog", matching IAPid.scope_acog.ToString().
            var isSightAwailable = newSight == Weapon.SightType.dot ||
                                   newSight == Weapon.SightType.iron ||
                                   Singleton<Dispather>.GetInstance().Shop.CheckIAP("scope_" + newSight) == true; 

            if (isSightAwailable)
            {
                sights.Add(new Dropdown.OptionData(newSight.ToString()));
            }
        }

        CurrentWeaponSlot.Sights.options = sights;
        // Finds the option whose text parses to the saved sight number for this SKU; FindIndex
        // gives -1 when the saved sight is not among the options.
        CurrentWeaponSlot.Sights.value = CurrentWeaponSlot.Sights.options.FindIndex(s =>
        {
            // Option texts are enum names written above, so Enum.Parse maps them back to
            // SightType.
            var e = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType), s.text);
            var sightIndex = (int) e;
            var currentSightIndex =
                PlayerBinaryDataManager.WeaponsData.GetSight(CurrentWeaponSlot.CurrentItem.SKU);
            return ((sightIndex ==currentSightIndex));
        });
        // Keeps the value just set as DropDownOldValue on the slot.
        CurrentWeaponSlot.DropDownOldValue = CurrentWeaponSlot.Sights.value;
        // Choosing a sight parses the option text back to its enum, saves its number for this SKU
        // and refreshes.
        CurrentWeaponSlot.Sights.onValueChanged.AddListener(newValue =>
        {
            var sight =
                (Weapon.SightType) Enum.Parse(typeof(Weapon.SightType),
                    CurrentWeaponSlot.Sights.options[newValue].text);

            PlayerBinaryDataManager.WeaponsData.SetSight(CurrentWeaponSlot.CurrentItem.SKU, (int)sight);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });
        
            //sights unlock
            CurrentWeaponSlot.PlusSight.transform.parent.gameObject.SetActive(showPlus);

            CurrentWeaponSlot.PlusSight.onClick.RemoveAllListeners();
            // Switches to the attachments category and selects an unowned usable scope. The checks
            // run cp70301, pdp2st, acog and each overwrites the last, so if cp70301 and acog are
            // both missing, acog ends up selected.
            CurrentWeaponSlot.PlusSight.onClick.AddListener(() =>
            {
                CurrentCategory = Weapon.WeaponClassType.Attachment;
                if (cpCanBeUsed && !cpPurchased)
                {
                    CurrentWeaponSlot.CurrentItem =
                        AllItems.Find(i => i.SKUid == IAPid.scope_cp70301);
                }
                if (pdpCanBeUsed && !pdpPurchased)
                {
                    CurrentWeaponSlot.CurrentItem =
                        AllItems.Find(i => i.SKUid == IAPid.scope_pdp2st);
                }
                if (acogCanBeUsed && !acogPurchased)
                {
                    CurrentWeaponSlot.CurrentItem =
                        AllItems.Find(i => i.SKUid == IAPid.scope_acog);
                }
                FillData();
            });
            
            // Each attachment toggle is shown only when the selected weapon lists that attachment
            // type.
            CurrentWeaponSlot.TGLauncher.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a=>a.Type == Weapon.AttachmentType.GrenadeLauncher) != null);
            CurrentWeaponSlot.TSilencer.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a=>a.Type == Weapon.AttachmentType.Silencer) != null);
            CurrentWeaponSlot.TLaser.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a=>a.Type == Weapon.AttachmentType.Laser) != null);
            
            var grenadelauncherPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_grenade_launcher.ToString());     
            var silencerPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_silencer.ToString());
            var laserPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_laser_pointer.ToString());
            
            // Toggles can be changed only for purchased attachments; unowned ones stay visible but
            // locked.
            CurrentWeaponSlot.Glauncher.interactable = grenadelauncherPurchased;
            CurrentWeaponSlot.Silencer.interactable = silencerPurchased;
            CurrentWeaponSlot.Laser.interactable = laserPurchased;
            
            
            // Old listeners are dropped first, so setting isOn below saves nothing and redraws nothing.
            CurrentWeaponSlot.Glauncher.onValueChanged.RemoveAllListeners();
            CurrentWeaponSlot.Silencer.onValueChanged.RemoveAllListeners();
            CurrentWeaponSlot.Laser.onValueChanged.RemoveAllListeners();
            // A saved "on" counts only while the attachment is purchased, so an unowned attachment
            // always shows off.
            CurrentWeaponSlot.Glauncher.isOn =
                PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU) && grenadelauncherPurchased;

            CurrentWeaponSlot.Silencer.isOn =
                PlayerBinaryDataManager.WeaponsData.GetSilencer(CurrentWeaponSlot.CurrentItem.SKU) && silencerPurchased;

            CurrentWeaponSlot.Laser.isOn =
                PlayerBinaryDataManager.WeaponsData.GetLaser(CurrentWeaponSlot.CurrentItem.SKU) && laserPurchased;
            
            // Checkmark objects are shown to match isOn, since no listener ran for the assignments
            // above.
            CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(CurrentWeaponSlot.Glauncher.isOn);
            CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(CurrentWeaponSlot.Silencer.isOn);
            CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(CurrentWeaponSlot.Laser.isOn);

            // Each change shows or hides the checkmark, saves the flag for this SKU and refreshes,
            // which clears and rebuilds these same listeners.
            CurrentWeaponSlot.Glauncher.onValueChanged.AddListener(v =>
            {
                CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(v);
                PlayerBinaryDataManager.WeaponsData.SetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU, v);
                PlayerBinaryDataManager.SaveBinaryPrefs();
                FillData();
            });
            
            CurrentWeaponSlot.Silencer.onValueChanged.AddListener(v =>
            {
                CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(v);
                PlayerBinaryDataManager.WeaponsData.SetSilencer(CurrentWeaponSlot.CurrentItem.SKU, v);
                PlayerBinaryDataManager.SaveBinaryPrefs();
                FillData();
            });
            CurrentWeaponSlot.Laser.onValueChanged.AddListener(v =>
            {
                CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(v);
                PlayerBinaryDataManager.WeaponsData.SetLaser(CurrentWeaponSlot.CurrentItem.SKU, v);
                PlayerBinaryDataManager.SaveBinaryPrefs();
                FillData();
            });

            
            /////LOCKED
            
            CurrentWeaponSlot.PlusGLauncher.transform.parent.gameObject.SetActive(grenadelauncherPurchased == false); 
            // Lock overlays (the unlock buttons' parents) show only for unpurchased attachments.
            CurrentWeaponSlot.PlusSilencer.transform.parent.gameObject.SetActive(silencerPurchased == false); 
            CurrentWeaponSlot.PlusLaser.transform.parent.gameObject.SetActive(laserPurchased == false); 
            
            // Each unlock button jumps to the attachments category with the matching attachment
            // selected, so its Buy button is offered.
            CurrentWeaponSlot.PlusGLauncher.onClick.RemoveAllListeners();
            CurrentWeaponSlot.PlusGLauncher.onClick.AddListener(() =>
            {
                CurrentCategory = Weapon.WeaponClassType.Attachment;
                CurrentWeaponSlot.CurrentItem =
                    AllItems.Find(i => i.SKUid == IAPid.attachment_grenade_launcher);
                FillData();
            });
            
            CurrentWeaponSlot.PlusSilencer.onClick.RemoveAllListeners();
            CurrentWeaponSlot.PlusSilencer.onClick.AddListener(() =>
            {
                CurrentCategory = Weapon.WeaponClassType.Attachment;
                CurrentWeaponSlot.CurrentItem =
                    AllItems.Find(i => i.SKUid == IAPid.attachment_silencer);
                FillData();
            });
            
            CurrentWeaponSlot.PlusLaser.onClick.RemoveAllListeners();
            CurrentWeaponSlot.PlusLaser.onClick.AddListener(() =>
            {
                CurrentCategory = Weapon.WeaponClassType.Attachment;
                CurrentWeaponSlot.CurrentItem =
                    AllItems.Find(i => i.SKUid == IAPid.attachment_laser_pointer);
                FillData();
            });
    }

    /// <summary>
    /// Rebuilds the scroll list for CurrentCategory below the category tabs; returns early when the
    /// list area has not been built.
    /// </summary>
    void FillItemsList(Slot CurrentWeaponSlot)
    {
        if(IsNull(AllItemsList)) return;
        
        //fill items
        var items = new List<StoreItem>();

        // The AssaultRifle tab also lists SniperRifle items.
        if (CurrentCategory == Weapon.WeaponClassType.AssaultRifle)
        {
            items = AllItems.FindAll(item => item.ItemObject.WeaponClass == Weapon.WeaponClassType.AssaultRifle || item.ItemObject.WeaponClass == Weapon.WeaponClassType.SniperRifle);
        }
        else if (CurrentCategory == Weapon.WeaponClassType.Shotgun)
        {
            // The Shotgun tab also lists Mashinegun items.
            items = AllItems.FindAll(item => item.ItemObject.WeaponClass == Weapon.WeaponClassType.Shotgun || item.ItemObject.WeaponClass == Weapon.WeaponClassType.Mashinegun);
        }
        else
        {
            // Any other category lists only items of exactly that class.
            items = AllItems.FindAll(item => item.ItemObject.WeaponClass == CurrentCategory);
        }
        
        // The previous scroll view is passed in and the returned one kept for the next rebuild.
        ItemList 
            = BuildScroollView(AllItemsList,
                new Vector4(0, 1, 0, 0.7f),
                ScrollBarType.Down,
                items, 
                CurrentWeaponSlot,
                ItemList);
    }
            
    /// <summary>
    /// Styles a slot tab as active when it matches CurrentSlot and wires its click to switch slot.
    /// </summary>
    void FillSlot(Tab tab, Weapon._Slot slot)
    {
        // Skips tabs that were not built or lack a title, background or button.
        if(IsNull(tab, tab.title, tab.back, tab.button)) return;
        tab.back.vectorGraphics = GetTabVector(CurrentSlot == slot);
            
        tab.button.onClick.RemoveAllListeners();
        // Example: clicking Secondary sets the light slot, selects LightItem (say a pistol) and
        // sets category Pistol; FillData then highlights Category1 and rebuilds the list, since
        // Pistol differs from LastCategory.
        tab.button.onClick.AddListener(() =>
        {
            CurrentSlot = slot;
            SelectedWeapon.CurrentItem = slot == Weapon._Slot.LightWeapon ? LightItem : HeavyItem;
            CurrentCategory = SelectedWeapon.CurrentItem.ItemObject.WeaponClass;
            FillData();
        });
    }

    /// <summary>
    /// Gives a category tab its localized class title and active style, and wires its click to
    /// change CurrentCategory.
    /// </summary>
    void FillCategory(Tab tab, Weapon.WeaponClassType classType)
    {
        if(IsNull(tab, tab.title, tab.back, tab.button)) return;
        // The localization key is the enum name in angle brackets, e.g. SMG becomes "<SMG>".
        tab.title.text = Localize($"<{classType.ToString()}>");
        if (classType == Weapon.WeaponClassType.Shotgun)
        {
            // The Shotgun tab, which also lists Mashinegun items, is titled with the "<Support>"
            // key instead.
            tab.title.text = Localize("<Support>");
        }
        tab.back.vectorGraphics = GetTabVector(CurrentCategory == classType);

        tab.button.onClick.RemoveAllListeners();
        tab.button.onClick.AddListener(() =>
        {
            // Only the category changes; the selected item stays, so the info panel keeps showing
            // it while the list changes.
            CurrentCategory = classType;
            
            FillData();
        });
    }
}
