/*
 * Builds and runs the equipment screen. Construct loads the shop items, picks the player's saved
 * light and heavy weapons, lays out a canvas with two slot panels and Shop and Play buttons, then
 * calls FillData. FillData adds the side item lists and fills the panels. Each Slot holds both the
 * chosen item and the widgets built for it, so BuildSlotInfo must run before FillData reads them.
 * FillData redraws everything from the saved weapon data, and every sight or attachment change
 * saves through PlayerBinaryDataManager and calls FillData again. Leaving by Back, Shop, Play or a
 * plus button always goes through Destruct, which destroys the canvas and this object and signals
 * RTUI_CloseEqip.
 */
using System;
using System.Collections.Generic;
using RalvoVel;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

public class RuintimeUIMonoEquip : RuntimeUIMonoShopCommon
{
    /// <summary>
    /// Light and heavy slots each carry the selected item plus references to the widgets that show
    /// it. BuildSlotInfo fills them once, and every FillData call refreshes them.
    /// </summary>
    private Slot SelectedLightWeapon = new Slot();
    private Slot SelectedHeavyWeapon = new Slot();
    /// <summary>
    /// List transforms returned by BuildScroollView; each FillItems call passes the previous one
    /// back in.
    /// </summary>
    private Transform LightItemList;
    private Transform HeavyItemList;
    /// <summary>
    /// Root canvas built in Construct; the panels and buttons hang under it, and Destruct destroys
    /// it along with this object.
    /// </summary>
    private Transform Canvas;

    public override void Construct()
    {
        AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
        // The saved SKU must match a loaded item, because Find returns null otherwise and
        // BuildSlotInfo reads CurrentItem.ItemObject right away.
        SelectedLightWeapon.CurrentItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon);
        SelectedHeavyWeapon.CurrentItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon);


        Canvas = UIExtensions.BuildCanvas("Canvas");
        Transform back = UIExtensions.AddImage(
            UIExtensions.BuildRect(Canvas, "Back", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset),
            new Color(13f / 255f, 13f / 255f, 13f / 255f),
            null,
            Image.Type.Tiled);
        // The Back handler removes every RTUI_StartGame listener before closing, so a listener
        // added for the match start does not outlive a Back exit.
        BuildTopRow(Canvas, Localize("<Eqipment>"), () =>
        {
            Singleton<Dispather>.GetInstance().Signal.RemoveAllListeners(Signal.RTUI_StartGame);
            Destruct();
        });
        // The slot panels are built before FillData runs, so the widget references in each Slot
        // exist when it fills them.
        BuildSlotInfo(Canvas, new Vector4(0.1625f, 0.5f, 0.15f, 0.9f), SelectedLightWeapon);

        BuildSlotInfo(Canvas, new Vector4(0.5f, 0.8375f, 0.15f, 0.9f), SelectedHeavyWeapon);
        Transform divider1 = UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "Divider1", new Vector4(0.5f, 0.5f, 0.14f, 0.9f), new Vector4(-0.5f, 0.5f, 0f, 0f)), new Color(128f / 255f, 128f / 255f, 128f / 255f), SvgFill, slicingType: SVGImage.Type.Simple);
        Transform divider2 = UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "Divider2", new Vector4(0.1625f, 0.8375f, 0.14f, 0.14f), new Vector4(0f, 0f, -0.5f, 0.5f)), new Color(128f / 255f, 128f / 255f, 128f / 255f), SvgFill, slicingType: SVGImage.Type.Simple);
        Transform shopButton = UIExtensions.AddButton(UIExtensions.AddLayoutElement(UIExtensions.AddImage(
            UIExtensions.BuildRect(Canvas, "ShopButton", new Vector4(0.3f, 0.45f, 0.0f, 0.15f), new Vector4(0, 0, 10, -15)),
            new Color(250f / 255f, 220f / 255f, 20f / 255f), SvgButton, false, SVGImage.Type.Sliced), 100f, 38f, 100f, 38f, 0f, 0f),
            () =>
            {
                // Closes this screen first, then asks for the shop.
                Destruct();
                Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);

            }).transform;
        Transform shopButtonText = UIExtensions.AddText(
            UIExtensions.BuildRect(shopButton, "ShopButtonText", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset),
            Localize("<Shop>"),
            new Color(0f, 0f, 0f),
            DefaultFont,
            20,
            TextAnchor.MiddleCenter);

        Transform playButton = UIExtensions.AddButton(UIExtensions.AddLayoutElement(UIExtensions.AddImage(
                UIExtensions.BuildRect(Canvas, "StartButton", new Vector4(0.55f, 0.70f, 0.0f, 0.15f), new Vector4(0, 0, 10, -15)),
                new Color(0f, 220f / 255f, 20f / 255f),
                SvgButton, false, SVGImage.Type.Sliced), 100f, 38f, 100f, 38f, 0f, 0f),
            () =>
            {
                // Here the start signal goes out before Destruct, so its listeners run while the
                // screen still exists.
                Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_StartGame);
                Destruct();
            }).transform;
        Transform playButtonText = UIExtensions.AddText(
            UIExtensions.BuildRect(playButton, "StartButtonText", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset),
            Localize("<Play>"),
            new Color(0f, 0f, 0f),
            DefaultFont,
            20,
            TextAnchor.MiddleCenter);

        FillData();
    }

    /// <summary>
    /// Lays out one weapon panel under parent inside the given rect. It stores every widget it
    /// creates in CurrentSlot, through assignments and out parameters, for FillData to update
    /// later. The icon is read from CurrentSlot.CurrentItem, so the item must be set before this
    /// runs.
    /// </summary>
    private void BuildSlotInfo(Transform parent, Vector4 rect, Slot CurrentSlot)
    {
        Transform slotInfo = UIExtensions.BuildRect(parent, "SlotInfo", rect, UIStyleDefault.ZeroOffset);
        Transform ItemImage = UIExtensions.AddImage(
            UIExtensions.BuildRect(slotInfo, "ItemImage", new Vector4(0.0f, 1.0f, 0.5f, 1.0f), new Vector4(10f, -10f, 0f, 0f)),
            new Color(255f / 255f, 255f / 255f, 255f / 255f),
            CurrentSlot.CurrentItem.ItemObject.WeaponShopIcon,
            Image.Type.Simple);
        // The Image is kept so FillData can set the sprite again on every refresh.
        CurrentSlot.WeaponImage = ItemImage.GetComponent<Image>();
        Transform ItemAttachmentsList = UIExtensions.AddVLayout(
            UIExtensions.BuildRect(slotInfo, "ItemAttachmentsList", new Vector4(0.45f, 1.0f, 0.0f, 0.5f), new Vector4(0f, -5f, 0f, 0f)),
            10, new RectOffset(0, 5, 10, 5), true, false, TextAnchor.UpperLeft);

        // The sight dropdown and each of the three toggles also hand back a plus button.
        // FillCustomize shows that button only while the matching item is not bought.
        CurrentSlot.SightsDropdown = BuildSightDropDown(ItemAttachmentsList.transform, out CurrentSlot.Sights, out CurrentSlot.PlusSight);
        CurrentSlot.TGLauncher = BuildToggle(ItemAttachmentsList.transform, "<GrenadeLauncher>", out CurrentSlot.Glauncher, out CurrentSlot.PlusGLauncher);
        CurrentSlot.TSilencer = BuildToggle(ItemAttachmentsList.transform, "<Silencer>", out CurrentSlot.Silencer, out CurrentSlot.PlusSilencer);
        CurrentSlot.TLaser = BuildToggle(ItemAttachmentsList.transform, "<LaserSight>", out CurrentSlot.Laser, out CurrentSlot.PlusLaser);

        Transform ItemPropertiesList = UIExtensions.AddVLayout(
            UIExtensions.BuildRect(slotInfo, "ItemPropertiesList", new Vector4(0.0f, 0.45f, 0.2f, 0.5f), new Vector4(0, 0, -140f, 0)),
            3, new RectOffset(10, 10, 10, 5), true, false, TextAnchor.UpperLeft);
        // Property texts start empty; only their references are kept here for later filling.
        BuildItemProperty(ItemPropertiesList, "<Caliber>", "", out CurrentSlot.Caliber, 10, 11);
        BuildItemProperty(ItemPropertiesList, "<Accuracy>", "", out CurrentSlot.Accuracy, 10, 11);
        BuildItemProperty(ItemPropertiesList, "<FireRate>", "", out CurrentSlot.Firerate, 10, 11);
        BuildItemProperty(ItemPropertiesList, "<ReloadTime>", "", out CurrentSlot.ReloadTime, 10, 11);
        BuildItemProperty(ItemPropertiesList, "<Ammunition>", "", out CurrentSlot.Ammunition, 10, 11);
        BuildItemProperty(ItemPropertiesList, "<Weight>", "", out CurrentSlot.Weight, 10, 11);
        Transform spacer1 = UIExtensions.AddLayoutElement(
        UIExtensions.BuildRect(ItemPropertiesList, "Spacer1", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(10f, 111.5f, -36f, -26f)),
        -1f, 10f, -1f, 10f, 0f, 0f);
        UIExtensions.AddLayoutElement(
            UIExtensions.AddImage(
                UIExtensions.BuildRect(spacer1, "Image", new Vector4(0.0f, 1.0f, 0.0f, 0.0f), new Vector4(0f, 0f, -0.5f, 0.5f)),
                new Color(128f / 255f, 128f / 255f, 128f / 255f), SvgFill, false, SVGImage.Type.Simple),
            -1f, -1f, -1f, -1f, -1f, -1f);
        Transform slotWeaponAttachemntsRow2 = UIExtensions.AddLayoutElement(
            UIExtensions.AddHLayout(UIExtensions.BuildRect(ItemPropertiesList, "SlotWeaponAttachmentsRow2",
            new Vector4(0.0f, 0.0f, 1.0f, 1.0f),
            new Vector4(10f, 115f, -61f, -36f)),
            3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
            -1f, 20f, -1f, -1f, -1f, -1f).transform;
        // Attachment icons sit in two horizontal rows below the stats, and their references go
        // into the Slot.
        CurrentSlot.ALaser = BuildAttachment(slotWeaponAttachemntsRow2, ShopLaser, 33f, 25f);
        CurrentSlot.ASilencer = BuildAttachment(slotWeaponAttachemntsRow2, ShopSilencer, 33f, 25f);
        CurrentSlot.AGlauncher = BuildAttachment(slotWeaponAttachemntsRow2, ShopGLauncher, 33f, 25f);

        Transform slotWeaponAttachemntsRow1 = UIExtensions.AddLayoutElement(
            UIExtensions.AddHLayout(UIExtensions.BuildRect(ItemPropertiesList, "SlotWeaponAttachmentsRow1",
            new Vector4(0.0f, 0.0f, 1.0f, 1.0f),
            new Vector4(10f, 115f, -86f, -61f)),
            3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
            -1f, 20f, -1f, -1f, -1f, -1f).transform;
        CurrentSlot.ACP70301 = BuildAttachment(slotWeaponAttachemntsRow1, ShopCP70301, 33f, 25f);
        CurrentSlot.APDP2ST = BuildAttachment(slotWeaponAttachemntsRow1, ShopCP2ST, 33f, 25f);
        CurrentSlot.AACOG = BuildAttachment(slotWeaponAttachemntsRow1, ShopACOG, 33f, 25f);
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the signal below still goes out and
    /// code after a Destruct call keeps running.
    /// </summary>
    public override void Destruct()
    {
        Destroy(Canvas.gameObject);
        Destroy(gameObject);
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_CloseEqip);
    }


    /// <summary>
    /// Redraws the whole screen from saved data. It runs at the end of Construct and again from
    /// every sight or attachment listener, so it must be safe to run many times; it rebuilds the
    /// lists and rebinds the listeners each time.
    /// </summary>
    protected override void FillData()
    {
        FillTopRow();
        FillItems();
        FillInfo(SelectedLightWeapon);
        FillInfo(SelectedHeavyWeapon);
        // The icon is applied again from CurrentItem on every refresh; the null check skips a slot
        // whose panel has no Image.
        if (SelectedLightWeapon.WeaponImage != null)
        {
            SelectedLightWeapon.WeaponImage.sprite = SelectedLightWeapon.CurrentItem.ItemObject.WeaponShopIcon;
        }

        if (SelectedHeavyWeapon.WeaponImage != null)
        {
            SelectedHeavyWeapon.WeaponImage.sprite = SelectedHeavyWeapon.CurrentItem.ItemObject.WeaponShopIcon;
        }
        FillStats(SelectedLightWeapon);
        FillStats(SelectedHeavyWeapon);
        FillAttachments(SelectedLightWeapon);
        FillAttachments(SelectedHeavyWeapon);
        FillCustomize(SelectedLightWeapon);
        FillCustomize(SelectedHeavyWeapon);
    }

    private void FillItems()
    {
        // Rebuilds both side lists. Each list is filtered to the items for its weapon slot and
        // gets the previous list and the Slot that holds the selection.
        HeavyItemList = BuildScroollView(Canvas, new Vector4(0.8375f, 1.0f, 0.0f, 0.9f), ScrollBarType.Right, AllItems.FindAll(item => item.ItemObject.Slot == Weapon._Slot.HeavyWeapon), SelectedHeavyWeapon, HeavyItemList);
        LightItemList = BuildScroollView(Canvas, new Vector4(0, 0.1625f, 0.0f, 0.9f), ScrollBarType.Left, AllItems.FindAll(item => item.ItemObject.Slot == Weapon._Slot.LightWeapon), SelectedLightWeapon, LightItemList);
    }

    /// <summary>
    /// Binds one slot's sight dropdown, three attachment toggles and plus buttons to its current
    /// item and to the player's purchases. Listeners are removed before values change. Setting a
    /// Dropdown value raises onValueChanged, whose handler saves and calls FillData. If the old
    /// handlers stayed attached, each refresh would trigger another and the handlers would pile up.
    /// </summary>
    private void FillCustomize(Slot CurrentWeaponSlot)
    {
        CurrentWeaponSlot.Sights.onValueChanged.RemoveAllListeners();
        bool IsCP70301Iap = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_cp70301.ToString());
        bool IsPDP2STIap = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_pdp2st.ToString());
        bool IsAcogIap = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_acog.ToString());
        bool IsCP70301Weapon = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.cp70301) != null;
        bool IsPDP2STWeapon = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.pdp2st) != null;
        bool IsAcogWeapon = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.acog) != null;
        // Plus is true when the weapon accepts at least one scope the player has not bought. For
        // example, a weapon with acog and pdp2st sights and only acog bought gives true.
        bool Plus = ((IsCP70301Weapon && !IsCP70301Iap) || (IsPDP2STWeapon && !IsPDP2STIap) || (IsAcogWeapon && !IsAcogIap));
        // The dropdown is shown only when the item lists more than one sight.
        CurrentWeaponSlot.SightsDropdown.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count > 1);
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        for (int i = 0; i < CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count; i++)
        {
            Weapon.SightType type = CurrentWeaponSlot.CurrentItem.ItemObject.Sights[i].Type;
            // none, iron and dot are always offered, as in the shop; any other sight appears only
            // once its scope_ purchase is owned. For sights [iron, cp70301, acog] with only acog
            // bought, the options are iron and acog.
            if (type == Weapon.SightType.none || type == Weapon.SightType.iron || type == Weapon.SightType.dot ||
                Singleton<Dispather>.GetInstance().Shop.CheckIAP("scope_" + type.ToString()))
            {
                options.Add(new Dropdown.OptionData(type.ToString()));
            }
        }
        CurrentWeaponSlot.Sights.options = options;
        // Option text is the enum name, so parsing it back and comparing it with the saved sight
        // finds the index. With iron and acog listed and acog saved, this gives 1. FindIndex gives
        // -1 when the saved sight is not listed.
        CurrentWeaponSlot.Sights.value = CurrentWeaponSlot.Sights.options.FindIndex(s =>
        {
            Weapon.SightType sightType = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType), s.text);
            return (int)sightType == PlayerBinaryDataManager.WeaponsData.GetSight(CurrentWeaponSlot.CurrentItem.SKU);
        });
        // Records the index just shown.
        CurrentWeaponSlot.DropDownOldValue = CurrentWeaponSlot.Sights.value;

        CurrentWeaponSlot.Sights.onValueChanged.AddListener((newValue) =>
        {
            // newValue is an option index, so the sight is recovered from that option's text
            // before it is saved and persisted.
            Weapon.SightType sightType = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType), CurrentWeaponSlot.Sights.options[newValue].text);
            Debug.Log(sightType.ToString());
            PlayerBinaryDataManager.WeaponsData.SetSight(CurrentWeaponSlot.CurrentItem.SKU, (int)sightType);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });
        // Only the plus button's parent is shown or hidden. Clicking the button leaves for the
        // shop, the same way the Shop button does.
        CurrentWeaponSlot.PlusSight.transform.parent.gameObject.SetActive(Plus);
        CurrentWeaponSlot.PlusSight.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusSight.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });

        // Each toggle is shown only when the weapon has that attachment type.
        CurrentWeaponSlot.TGLauncher.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.GrenadeLauncher) != null);
        CurrentWeaponSlot.TSilencer.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.Silencer) != null);
        CurrentWeaponSlot.TLaser.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.Laser) != null);

        bool IsGrenadeLauncherIAP = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_grenade_launcher.ToString());
        bool IsSilencerIAP = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_silencer.ToString());
        bool IsLaserIAP = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_laser_pointer.ToString());

        // An attachment can be switched only once it is bought. It shows as on only when it is
        // both saved on and bought, so an attachment that is not bought always reads off.
        CurrentWeaponSlot.Glauncher.interactable = IsGrenadeLauncherIAP;
        CurrentWeaponSlot.Silencer.interactable = IsSilencerIAP;
        CurrentWeaponSlot.Laser.interactable = IsLaserIAP;

        // Old listeners are dropped first, so setting isOn below saves nothing and redraws nothing.
        CurrentWeaponSlot.Glauncher.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Silencer.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Laser.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Glauncher.isOn = PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU) && IsGrenadeLauncherIAP;
        CurrentWeaponSlot.Silencer.isOn = PlayerBinaryDataManager.WeaponsData.GetSilencer(CurrentWeaponSlot.CurrentItem.SKU) && IsSilencerIAP;
        CurrentWeaponSlot.Laser.isOn = PlayerBinaryDataManager.WeaponsData.GetLaser(CurrentWeaponSlot.CurrentItem.SKU) && IsLaserIAP;

        // The checkmark graphic is set by hand to match isOn, here and in each listener.
        CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(CurrentWeaponSlot.Glauncher.isOn);
        CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(CurrentWeaponSlot.Silencer.isOn);
        CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(CurrentWeaponSlot.Laser.isOn);

        // Saves the new state under this item's SKU, writes the prefs and redraws through
        // FillData.
        CurrentWeaponSlot.Glauncher.onValueChanged.AddListener((v) =>
        {
            CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });
        CurrentWeaponSlot.Silencer.onValueChanged.AddListener((v) =>
        {
            CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetSilencer(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });
        CurrentWeaponSlot.Laser.onValueChanged.AddListener((v) =>
        {
            CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetLaser(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        // Plus buttons appear only for attachments that are not yet bought.
        CurrentWeaponSlot.PlusGLauncher.transform.parent.gameObject.SetActive(!IsGrenadeLauncherIAP);
        CurrentWeaponSlot.PlusSilencer.transform.parent.gameObject.SetActive(!IsSilencerIAP);
        CurrentWeaponSlot.PlusLaser.transform.parent.gameObject.SetActive(!IsLaserIAP);
        CurrentWeaponSlot.PlusGLauncher.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusGLauncher.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });
        CurrentWeaponSlot.PlusSilencer.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusSilencer.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });
        CurrentWeaponSlot.PlusLaser.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusLaser.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });
    }
}
