/*
 * Builds shop screens in code from layout helpers, with shared styling read from the UI manager:
 * the top bar, scrolling weapon lists, stat rows, attachment icons, sight dropdowns and attachment
 * toggles. The build methods store references to the widgets they create, either in fields such as
 * BalanceValue and the Active* transforms or in Slot and Tab objects handed back through out
 * parameters. The Fill* methods later write the current item's data and the player's counts into
 * those stored widgets. Clicking a list item or claiming an ad reward changes saved player data
 * and then calls the subclass's FillData, which drives the refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CYVERACommon;
using RalvoVel;
using SVGImporter;
using TMPro;
using CYVERATimers;
using CYVERAGoogleAnalytics;

/// <summary>
/// Shop screens derive from this class and must implement FillData. Every item click and every
/// granted reward calls FillData, so it has to redraw whatever state those actions change.
/// </summary>
public abstract class RuntimeUIMonoShopCommon : RuntimeMonoUI
{
  /// <summary>
  /// Picks the list orientation and which Active* field tracks the highlighted item. Left and Right
  /// give vertical lists and Down gives a horizontal one.
  /// </summary>
  protected enum ScrollBarType
  {
    Left,
    Right,
    Down
  }
  
  /// <summary>
  /// Holds the widgets of one weapon panel plus the item it shows. AddScrollListItem replaces
  /// CurrentItem when an entry is clicked, and FillInfo, FillStats and FillAttachments read
  /// CurrentItem to fill the widgets. Any widget field may stay null when a screen does not build
  /// it.
  /// </summary>
  protected class Slot
  {
    /// <summary>
    /// Compared by reference against list entries, so highlighting only works if the list holds the
    /// same StoreItem instances.
    /// </summary>
    public StoreItem CurrentItem;

    public TextMeshProUGUI WeaponName;
    public TextMeshProUGUI WeaponClass;
    public Image WeaponImage;

    public TextMeshProUGUI Caliber;
    public TextMeshProUGUI Accuracy;
    public TextMeshProUGUI Firerate;
    public TextMeshProUGUI ReloadTime;
    public TextMeshProUGUI Ammunition;
    public TextMeshProUGUI Weight;

    /// <summary>
    /// Attachment and sight icons that FillAttachments shows or hides, depending on whether the
    /// current weapon has each one.
    /// </summary>
    public GameObject ALaser;
    public GameObject ASilencer;
    public GameObject AGlauncher;
    public GameObject APDP2ST;
    public GameObject AACOG;
    public GameObject ACP70301;

    public GameObject Price;
    public TextMeshProUGUI PriceText;
    public Button ActionButton;
    public TextMeshProUGUI ActionButtonText;
    public Button TryButton;
    
    /// <summary>
    /// Sight selector controls. BuildSightDropDown returns the group object, and the Dropdown and
    /// its plus button come back through out parameters.
    /// </summary>
    public GameObject SightsDropdown;
    public Dropdown Sights;

    public int DropDownOldValue;

    /// <summary>
    /// Attachment toggle rows built by BuildToggle. The toggles are created switched off and
    /// non-interactable.
    /// </summary>
    public GameObject TLaser;
    public GameObject TSilencer;
    public GameObject TGLauncher;
    public Toggle Laser;
    public Toggle Silencer;
    public Toggle Glauncher;
    public Button PlusSight;
    public Button PlusSilencer;
    public Button PlusLaser;
    public Button PlusGLauncher;
  }

  /// <summary>
  /// Keeps a built tab's title text, its click button and its background image together, so a
  /// caller can restyle the tab later, for example swapping the background with GetTabVector.
  /// </summary>
  protected class Tab
  {
    public TextMeshProUGUI title;
    public Button button;
    public SVGImage back;
  }

  /// <summary>
  /// Reloaded from the shop after each Left or Right list click, so it reflects the weapon choice
  /// just saved.
  /// </summary>
  protected List<StoreItem> AllItems;
  /// <summary>
  /// These style values and assets are read from the RuntimeUIManager singleton once, when the
  /// instance is constructed. Later changes made on the manager are not picked up by an existing
  /// screen.
  /// </summary>
  protected Color MainYellow = Singleton<RuntimeUIManager>.GetInstance().MainYellow;
  protected Color Green = Singleton<RuntimeUIManager>.GetInstance().Green;

  protected TMP_FontAsset DefaultFont = Singleton<RuntimeUIManager>.GetInstance().DefaultFont;
  protected Font DefaultFontLegacy = Singleton<RuntimeUIManager>.GetInstance().DefaultFontLegacy;

  protected SVGAsset Coins = Singleton<RuntimeUIManager>.GetInstance().Coins;
  protected SVGAsset Video = Singleton<RuntimeUIManager>.GetInstance().Video;
  protected SVGAsset Grenade = Singleton<RuntimeUIManager>.GetInstance().Grenade;
  protected SVGAsset Medkit = Singleton<RuntimeUIManager>.GetInstance().Medkit;
  protected SVGAsset MedkitBox = Singleton<RuntimeUIManager>.GetInstance().MedkitBox;
  protected SVGAsset ArrowSprite = Singleton<RuntimeUIManager>.GetInstance().ArrowSprite;
  protected SVGAsset SvgButton = Singleton<RuntimeUIManager>.GetInstance().SvgButton;
  protected SVGAsset SvgCheckmark = Singleton<RuntimeUIManager>.GetInstance().SvgCheckmark;
  protected SVGAsset SvgBorder = Singleton<RuntimeUIManager>.GetInstance().SvgBorder;
  protected SVGAsset SvgTabActive = Singleton<RuntimeUIManager>.GetInstance().SvgTabActive;
  protected SVGAsset SvgTabFilled = Singleton<RuntimeUIManager>.GetInstance().SvgTabFilled;
  protected SVGAsset SvgFill = Singleton<RuntimeUIManager>.GetInstance().SvgFill;

  protected Sprite CoinsSprite = Singleton<RuntimeUIManager>.GetInstance().CoinsSprite;

  protected Sprite ShopGLauncher = Singleton<RuntimeUIManager>.GetInstance().ShopGLauncher;
  protected Sprite ShopLaser = Singleton<RuntimeUIManager>.GetInstance().ShopLaser;
  protected Sprite ShopSilencer = Singleton<RuntimeUIManager>.GetInstance().ShopSilencer;
  protected Sprite ShopCP70301 = Singleton<RuntimeUIManager>.GetInstance().ShopCP70301;
  protected Sprite ShopCP2ST = Singleton<RuntimeUIManager>.GetInstance().ShopCP2ST;
  protected Sprite ShopACOG = Singleton<RuntimeUIManager>.GetInstance().ShopACOG;
  
  /// <summary>
  /// Remembers the highlighted entry for each list orientation, so the next click can clear that
  /// entry's overlay and re-enable its button. A rebuilt list sets the field again when it builds
  /// the current item.
  /// </summary>
  protected Transform ActiveItemDown;
  protected Transform ActiveItemLeft;
  protected Transform ActiveItemRight;
  /// <summary>
  /// These stay null until BuildTopRow creates them, and the balance pair only appears on the
  /// online or offline path, so FillTopRow checks each one for null.
  /// </summary>
  protected Button PlusBalance;
  protected Button PlusGrenade;
  protected Button PlusMedkit;
  
  /// <summary>
  /// Count labels that FillTopRow overwrites, replacing the initial text set at build time.
  /// </summary>
  protected TextMeshProUGUI BalanceValue;
  protected TextMeshProUGUI GrenadesValue;
  protected TextMeshProUGUI MedkitsValue;

  /// <summary>
  /// Refresh hook called after every list selection and every granted ad reward.
  /// </summary>
  protected abstract void FillData();

  /// <summary>
  /// Builds the top bar under the canvas: background strips, the back button, the optional coin
  /// balance, the grenade and medkit counters with their plus buttons, two dividers and a single
  /// title tab. It only stores references; FillTopRow must be called afterwards to set visibility,
  /// listeners and values.
  /// </summary>
  protected void BuildTopRow(Transform canvas, string title, Action onExit)
  {
    // Black at 100/255 alpha, shared by the three background strips.
    Color BackGroundOverlay = new Color(0f, 0f, 0f, 100f / 255f);

    Transform t_top = canvas.BuildRect("TopRow", new Vector4(0.0f, 1.0f, 0.9f, 1.0f), UIStyleDefault.ZeroOffset);

    // The three strips split the bar at 0.65 and 0.8, the same ranges later used by the grenade
    // (0.65–0.8) and medkit (0.8–0.95) counters.
    t_top.BuildRect("Back1", new Vector4(0.0f, 0.65f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(BackGroundOverlay, null, Image.Type.Sliced);
    t_top.BuildRect("Back2", new Vector4(0.65f, 0.8f, 0.0f, 1.0f), new Vector4(3.0f, -3.0f, 0.0f, 0.0f)).AddImage(BackGroundOverlay, null, Image.Type.Sliced);
    t_top.BuildRect("Back3", new Vector4(0.8f, 1.0f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(BackGroundOverlay, null, Image.Type.Sliced);

    // The exit button spans 0 to 0.15 of the bar width, just left of the divider at 0.175.
    Transform t_exitButton = t_top
      .BuildRect("ExitButton", new Vector4(0.0f, 0.15f, 0.0f, 1.0f), new Vector4(10.0f, 0.0f, 7.0f, -7.0f))
      .AddImage(MainYellow, SvgButton, false, SVGImage.Type.Sliced)
      .AddLayoutElement(100.0f, 38.0f, 100.0f, 38.0f, 0.0f, 0.0f)
      .AddButton(() =>
      {
        // Null check so callers may pass no exit action; the button then does nothing.
        if (onExit != null) onExit.Invoke();
      });

    t_exitButton
      .BuildRect("Text", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
      .AddText
      (
        Singleton<LocalizationManager>.GetInstance().Localize("<Back>"),
        new Color(0f, 0f, 0f, 1f),
        DefaultFont,
        20,
        TextAnchor.MiddleCenter
      );
    
    // The balance block is only built when player services are connected or the shop is in offline
    // mode. Otherwise BalanceValue and PlusBalance are not assigned here and FillTopRow skips
    // them.
    if (Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow || Singleton<Dispather>.GetInstance().CurrentShop == Dispather.ShopEngines.Offline)
    {
      Transform t_balance = t_top
        .BuildRect("Balance", new Vector4(0.3875f, 0.6125f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset)
        .AddImage(new Color(0.0f, 0.0f, 0.0f, 0.0f))
        .AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

      t_balance
        .BuildRect("BalanceCoinImage", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(9.0f, 39.0f, -39.0f, -9.0f))
        .AddImage(MainYellow, Coins)
        .AddLayoutElement(30.0f, 30.0f, 30.0f, 30.0f, 0.0f, 0.0f);

      // Created with fixed text that FillTopRow replaces with the real balance.
      Transform t_balanceText = t_balance
        .BuildRect("BalanceText", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(49.0f, 131f, -39.0f, -9.0f))
        .AddText("100500", new Color(1.0f, 1.0f, 1.0f, 1.0f), DefaultFont, 20, TextAnchor.MiddleCenter)
        .AddLayoutElement(-1f, 30.0f, -1f, -1f, -1f, -1f);

      // The TextMeshProUGUI added by AddText is kept so FillTopRow can update the balance without
      // searching the hierarchy.
      BalanceValue = t_balanceText.GetComponent<TextMeshProUGUI>();

      // Placed inside the horizontal layout, so its layout element keeps it next to the coin icon
      // and text.
      PlusBalance = BuildPlusButton(t_balance, new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(-80.0f, 0.0f, -10.0f, 10.0f));
    }
    
    // Transparent container; the visible background comes from the Back2 strip behind it.
    Transform t_grenadesButton = t_top
      .BuildRect("GrenadesButton", new Vector4(0.65f, 0.8f, 0.0f, 1.0f), new Vector4(5.0f, -5.0f, 5.0f, -5.0f))
      .AddImage(new Color(0.0f, 0.0f, 0.0f, 0.0f), null, Image.Type.Sliced);

    Transform t_grenadesText = t_grenadesButton
      .BuildRect("GrenadesButtonText", new Vector4(0.33f, 0.66f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset)
      .AddText("5\u0003", new Color(1.0f, 1.0f, 1.0f, 1.0f), DefaultFont, 20, TextAnchor.MiddleLeft);

    GrenadesValue = t_grenadesText.GetComponent<TextMeshProUGUI>();

    Transform t_grenadesButtonImage = t_grenadesButton
      .BuildRect("GrenadesButtonImage", new Vector4(0.0f, 0.3f, 0.0f, 1.0f), new Vector4(5.0f, -5.0f, 5.0f, -5.0f))
      .AddImage(MainYellow, Grenade);

    // The point anchor at 0.825 and 0.5 centers the 28-unit plus widget inside the counter area,
    // and the offset sizes only its invisible hit area.
    PlusGrenade = BuildPlusButton(t_grenadesButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f), new Vector4(-80.0f, 0.0f, -10.0f, 10.0f));

    Transform t_medkitsButton = t_top
      .BuildRect("MedkitButton", new Vector4(0.8f, 0.95f, 0.0f, 1.0f), new Vector4(5.0f, -5.0f, 5.0f, -5.0f))
      .AddImage(new Color(0.0f, 0.0f, 0.0f, 0.0f), null, Image.Type.Sliced);

    Transform t_medkitsText = t_medkitsButton
      .BuildRect("MedkitButtonText", new Vector4(0.33f, 0.66f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset)
      .AddText("5\u0003", new Color(1.0f, 1.0f, 1.0f, 1.0f), DefaultFont, 20, TextAnchor.MiddleLeft);

    MedkitsValue = t_medkitsText.GetComponent<TextMeshProUGUI>();

    t_medkitsButton
      .BuildRect("MedkitButtonImage", new Vector4(0.0f, 0.3f, 0.0f, 1.0f), new Vector4(3.0f, -3.0f, 3.0f, -3.0f))
      .AddImage(MainYellow, MedkitBox);

    PlusMedkit = BuildPlusButton(t_medkitsButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f), new Vector4(-80.0f, 0.0f, -10.0f, 10.0f));

    // Dividers at 0.375 and 0.175 frame the title tab that spans 0.175 to 0.375.
    t_top
      .BuildRect("TopDivider2", new Vector2(0.5f, 0.0f), new Vector4(0.375f, 1.0f, 0.0f, 0.0f), new Vector4(0.0f, 0.0f, 0.0f, 1.0f))
      .AddImage(MainYellow, SvgFill, false, SVGImage.Type.Simple);

    t_top
      .BuildRect("TopDivider1", new Vector2(0.5f, 0.0f), new Vector4(0.0f, 0.175f, 0.0f, 0.0f), new Vector4(0.0f, 0.0f, 0.0f, 1.0f))
      .AddImage(MainYellow, SvgFill, false, SVGImage.Type.Simple);

    // The tab's references are not kept, so the top-bar title cannot be restyled after it is
    // built.
    Tab t_tab1;
    BuildTab(t_top, new Vector4(0.175f, 0.375f, 0.0f, 1.0f), new Vector4(0.0f, 0.0f, 0.0f, -5.0f), title, SvgTabActive, out t_tab1);
  }

  /// <summary>
  /// Creates a tab with a 180 by 30 minimum layout size, a yellow title and a clickable background.
  /// The Tab object gives access to the title, button and background image.
  /// </summary>
  protected void BuildTab(Transform parent, Vector4 rect, Vector4 offset, string text, SVGAsset image, out Tab newTab)
  {
    newTab = new Tab();

    // The layout element matters only when the parent has a layout group; in the top bar the rect
    // anchors place the tab.
    Transform t_tabElement = parent
      .BuildRect("Tab", rect, offset)
      .AddLayoutElement(180.0f, 30.0f, -1.0f, -1.0f, -1.0f, -1.0f);

    Transform ta_title = t_tabElement
      .BuildRect("Title", UIStyleDefault.Inner_10, UIStyleDefault.ZeroOffset)
      .AddText(text, MainYellow, DefaultFont, 17, TextAnchor.MiddleCenter);

    // Built before the background, so it is the first child.
    newTab.title = ta_title.gameObject.GetComponent<TextMeshProUGUI>();

    Transform ta_titleImage = t_tabElement
      .BuildRect("TitleImage", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
      .AddImage(MainYellow, image, false, SVGImage.Type.Sliced)
      .AddButton(() =>
      {
      });

    newTab.back = ta_titleImage.gameObject.GetComponent<SVGImage>();
    newTab.button = ta_titleImage.gameObject.GetComponent<Button>();
  }

  /// <summary>
  /// Builds a 28 by 28 plus widget: a green border, a green icon, and a transparent child that
  /// carries the Button. Callers hide the whole widget through the button's parent, as FillTopRow
  /// does.
  /// </summary>
  protected Button BuildPlusButton(Transform parent, Vector4 rect, Vector4 offset)
  {
    // Offsets of plus or minus half the size around a point anchor center the square on that
    // point. For example, 28 gives offsets of -14 to 14.
    float size = 28.0f;
    Transform ta_plus = parent
      .BuildRect("PlusButton", rect, new Vector4(-size / 2, size / 2, -size / 2, size / 2))
      .AddLayoutElement(size, size, size, size, 0.0f, 0.0f);

    // Border and icon are purely visual; the icon is inset 8 units on each side.
    ta_plus.BuildRect("Back", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(Green, SvgBorder, false, SVGImage.Type.Sliced);
    ta_plus.BuildRect("PlusButtonImage", UIStyleDefault.FillRect, new Vector4(8, -8, 8, -8)).AddImage(Green, Medkit);

    // The offset argument applies only to this clickable child, so the tap area can differ from
    // the drawn square. With ZeroOffset, as in BuildSightDropDown, the two match.
    Transform ta_plusButton = ta_plus
      .BuildRect("Button", UIStyleDefault.FillRect, offset)
      .AddImage(Color.clear);

    // The clear Image added above gives the Button a graphic to receive raycasts. Transition None
    // stops the click from tinting that invisible image.
    Button btn = ta_plusButton.gameObject.AddComponent<Button>();
    btn.transition = Selectable.Transition.None;

    return btn;
  }

  /// <summary>
  /// Replaces a list. When rebuild is given, the old list is destroyed first, and then the list
  /// matching the orientation is built. Unity destroys the old object at the end of the frame, so
  /// old and new lists exist together until then. Returns null only for an enum value not handled
  /// here.
  /// </summary>
  protected Transform BuildScroollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot, Transform rebuild = null)
  {
    // Callers keep the returned transform and pass it back as rebuild to swap lists, which avoids
    // stacking duplicate views.
    if (rebuild != null) Destroy(rebuild.gameObject);
    switch (type)
    {
      case ScrollBarType.Left:
      case ScrollBarType.Right:
        return BuildVerticalScrollView(parent, rect, type, items, CurrentSlot);
      case ScrollBarType.Down:
        return BuildHorizontalScrollView(parent, rect, type, items, CurrentSlot);
      default:
        return null;
    }
  }

  /// <summary>
  /// Builds a horizontal strip: a dark background, a masked viewport, content laid out left to
  /// right, and a thin yellow scrollbar along the bottom. Entries are added in groups: equipped
  /// first, then owned but not equipped, then not owned.
  /// </summary>
  protected Transform BuildHorizontalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot)
  {
    Transform ta_scrollview = parent
      .BuildRect("ScrollView", rect, UIStyleDefault.ZeroOffset)
      .AddImage(new Color(13f / 255f, 13f / 255f, 13f / 255f, 1.0f));

    Transform ta_viewport = ta_scrollview
      .BuildRect("Viewport", UIStyleDefault.FillRect, new Vector4(0.0f, 2.0f, 0.0f, 0.0f))
      .AddImage(new Color(1.0f, 1.0f, 1.0f, 1.0f), null, Image.Type.Simple);
    // A horizontal layout group arranges the entries, but the content width is set by hand below,
    // so the scroll range depends on that computed width.
    Transform ta_content = ta_viewport
      .BuildRect("Content", new Vector2(0.0f, 1.0f), new Vector4(0.0f, 0.0f, 0.0f, 1.0f), new Vector4(0.0f, 0.0f, -1000, 0.0f))
      .AddHLayout(0, new RectOffset(0, 0, 0, 0), false, true, TextAnchor.UpperLeft);
    
    // The three filters decide the display order. Together they cover every item, as the vertical
    // list shows each one that is bought or equipped.
    List<StoreItem> BuyedEquiped = items.FindAll(item => item.isEquiped == true);
    List<StoreItem> BuyedUnequiped = items.FindAll(item => item.isBuyed && item.isEquiped == false);
    List<StoreItem> Unbuyed = items.FindAll(item => item.isBuyed == false && item.isEquiped == false);
    
    int index = 0;
    
    foreach (var item in BuyedEquiped)
    {
      AddScrollListItem(ta_content, item, type, CurrentSlot);
      index += 1;
    }
    foreach (var item in BuyedUnequiped)
    {
      AddScrollListItem(ta_content, item, type, CurrentSlot);
      index += 1;
    }
    foreach (var item in Unbuyed)
    {
      AddScrollListItem(ta_content, item, type, CurrentSlot);
      index += 1;
    }

    // Each entry is 129 units wide (128 plus the one added per index), matching the layout element
    // in AddScrollListItem. The width never falls below the screen width. Example: 10 entries give
    // 1290, so on a 1920-pixel-wide screen the content width is 1920.
    ta_content.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(128 * index + index, Screen.width) , 0.0f);
    
    Transform ta_scrollbar = ta_scrollview
      .BuildRect("Scrollbar", new Vector2(0.0f, 0.0f), new Vector4(0.0f, 1.0f, 0.0f, 0.0f), new Vector4(0.0f, 0.0f, 0.0f, 1.0f))
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f /255f, 150f / 255f), SvgFill, false, SVGImage.Type.Simple);
    Transform ta_handle = ta_scrollbar
      .BuildRect("Handle", new Vector4(0.0f, 1.0f, 0.568f, 1.0f), UIStyleDefault.ZeroOffset)
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f /255f, 1.0f), SvgFill,  false, SVGImage.Type.Simple);

    // With showMaskGraphic false, the white viewport image only defines the clipping area and is
    // not drawn.
    ta_viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false; 

    Scrollbar sbar = ta_scrollbar.gameObject.AddComponent<Scrollbar>();
    sbar.handleRect = ta_handle as RectTransform;
    sbar.direction = Scrollbar.Direction.LeftToRight;

    // Clamped movement keeps the content inside the viewport edges, and inertia keeps it moving
    // after a swipe.
    ScrollRect sc = ta_scrollview.gameObject.AddComponent<ScrollRect>();
    sc.content = ta_content as RectTransform;
    sc.horizontal = true;
    sc.vertical = false;
    sc.movementType = ScrollRect.MovementType.Clamped;
    sc.inertia = true;
    sc.decelerationRate = 0.135f;
    sc.scrollSensitivity = 1.0f;
    sc.viewport = ta_viewport as RectTransform;
    sc.verticalScrollbar = null;
    sc.horizontalScrollbar = sbar;
    // AutoHideAndExpandViewport hides the scrollbar when the content fits and lets the viewport
    // use that space.
    sc.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
    sc.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
    sc.horizontalScrollbarSpacing = 0.0f;
    sc.verticalScrollbarSpacing = 0.0f;
    
    // Reset because the view is created under an existing parent, so a scaled parent does not
    // change its own scale.
    ta_scrollview.localScale = Vector3.one;
    
    return ta_scrollview;
  }

  /// <summary>
  /// Builds a vertical list of the owned or equipped items, in their original order, with a 1-unit
  /// scrollbar down one side edge. Not-owned items are left out of this list.
  /// </summary>
  protected Transform BuildVerticalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot)
  {
    Transform ta_scrollview = parent
      .BuildRect("ScrollView", new Vector2(0.0f, 1.0f), rect, UIStyleDefault.ZeroOffset)
      .AddImage(new Color(13f / 255f, 13f / 255f, 13f / 255f, 1.0f));

    Transform ta_viewport = ta_scrollview
      .BuildRect("Viewport", new Vector2(0.0f, 1.0f), UIStyleDefault.FillRect, new Vector4(0.0f, 2.0f, 0.0f, 0.0f))
      .AddImage(new Color(1.0f, 1.0f, 1.0f, 1.0f), null, Image.Type.Simple);
    Transform ta_content = ta_viewport
      .BuildRect("Content", new Vector2(0.0f, 1.0f), new Vector4(0.0f, 1.0f, 1.0f, 1.0f), new Vector4(0.0f, 0.0f, -1000, 0.0f))
      .AddVLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.UpperLeft);
    
    // An item passes when it is bought or equipped. An unowned, unequipped weapon never shows
    // here.
    List<StoreItem> Items = items.FindAll(item => item.isBuyed || item.isEquiped == true);
    
    int index = 0;
    foreach (var item in Items)
    {
      AddScrollListItem(ta_content, item, type, CurrentSlot);
      index += 1;
    }

    // Rows are 64 high, matching the layout element height, with the screen height as the minimum.
    // Example: 5 rows give 320, so the screen height is used instead.
    ta_content.GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f, Mathf.Max(64 * index, Screen.height));
    
    Vector4 anchors = Vector4.zero;
    Vector4 offset = Vector4.zero;
    Vector2 pivot = Vector2.zero;

    // Right lists put the scrollbar at anchor x 0 with pivot on the left; Left lists put it at
    // anchor x 1 with pivot on the right. Any other type keeps the zero vectors.
    if (type == ScrollBarType.Right)
    {
      anchors = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
      offset = new Vector4(0.0f, 1.0f, 0.0f, 0.0f);
      pivot = new Vector2(0.0f, 1.0f);
    }
    if (type == ScrollBarType.Left)
    {
      anchors = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
      offset = new Vector4(-1.0f, 0.0f, 0.0f, 0.0f);
      pivot = new Vector2(1.0f, 1.0f);
    }

    // Same yellow colors as the horizontal strip: 150/255 alpha for the track and full alpha for
    // the handle.
    Transform ta_scrollbar = ta_scrollview
      .BuildRect("ScrollbarVertical", pivot, anchors, offset)
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f), SvgFill, false, SVGImage.Type.Simple);

    Transform ta_handle = ta_scrollbar
      .BuildRect("Handle", new Vector4(0.0f, 1.0f, 0.568f, 1.0f), UIStyleDefault.ZeroOffset)
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1.0f), SvgFill, false, SVGImage.Type.Simple);

    ta_viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;

    Scrollbar sbar = ta_scrollbar.gameObject.AddComponent<Scrollbar>();
    sbar.handleRect = ta_handle as RectTransform;
    // BottomToTop matches the vertical-only ScrollRect, which is given only this scrollbar.
    sbar.direction = Scrollbar.Direction.BottomToTop;

    ScrollRect sc = ta_scrollview.gameObject.AddComponent<ScrollRect>();
    sc.content = ta_content as RectTransform;
    sc.horizontal = false;
    sc.vertical = true;
    sc.movementType = ScrollRect.MovementType.Clamped;
    sc.inertia = true;
    sc.decelerationRate = 0.135f;
    sc.scrollSensitivity = 1.0f;
    sc.viewport = ta_viewport as RectTransform;
    sc.horizontalScrollbar = null;
    sc.verticalScrollbar = sbar;
    sc.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
    sc.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
    sc.horizontalScrollbarSpacing = 0.0f;
    sc.verticalScrollbarSpacing = 0.0f;

    ta_scrollview.localScale = Vector3.one;
    
    return ta_scrollview;
  }

  /// <summary>
  /// Creates one 129 by 64 entry: the weapon's shop icon, a hidden highlight overlay, a click
  /// handler, the name, a thin separator and, for owned or equipped items, a status label. The
  /// overlay must stay the first child, because the click handler reaches a previous entry's
  /// overlay through GetChild(0).
  /// </summary>
  protected void AddScrollListItem(Transform parent, StoreItem item, ScrollBarType type, Slot CurrentSlot)
  {
    // The layout element fixes the size, which is why the content-size formulas use 129 and 64 per
    // entry.
    Transform Item = parent
        .BuildRect("Item", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 128.0f, -64.0f, 0.0f))
        .AddImage(new Color(1.0f, 1.0f, 1.0f, 1.0f), item.ItemObject.WeaponShopIcon, Image.Type.Simple)
        .AddLayoutElement(129f, 64f, 129f, 64f, 0f, 0f);
      
    // Created first on purpose, so it is child 0. Adding any child before it would make the
    // deselect code hide the wrong object.
    Transform ItemOverlay = Item
      .BuildRect("Overlay", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
      .AddImage(new Color(MainYellow.r, MainYellow.g, MainYellow.b, 0.25f));

    // Only the entry for the slot's current item starts highlighted.
    ItemOverlay.gameObject.SetActive(CurrentSlot.CurrentItem == item);

    // Records the pre-selected entry so the first click on another entry can unhighlight it.
    if (CurrentSlot.CurrentItem == item)
    {
      switch (type)
      {
        case ScrollBarType.Left:
          ActiveItemLeft = Item;
          break;
        case ScrollBarType.Right:
          ActiveItemRight = Item;
          break;
        case ScrollBarType.Down:
          ActiveItemDown = Item;
          break;
      }
    }

    // Uses the entry's icon Image as the button's target graphic, so the normal press color tint
    // applies.
    Button SelectItem = Item.gameObject.AddComponent<Button>();

    // Disabling the current entry's button stops it from re-selecting itself and saving again.
    SelectItem.interactable = !(CurrentSlot.CurrentItem == item);
    SelectItem.onClick.AddListener
    (
      () =>
      {
        // Set before the switch, so the SKU written and FillData both see the new item.
        CurrentSlot.CurrentItem = item;

        // Left and Right lists also equip the weapon and save it; a Down list only moves the
        // highlight.
        switch (type)
        {
          case ScrollBarType.Left:
            if (ActiveItemLeft != null)
            {
              // Child 0 is the Overlay made above. If the tracked entry has been destroyed,
              // Unity's overloaded null check is true and this step is skipped.
              ActiveItemLeft.GetChild(0).gameObject.SetActive(false);
              ActiveItemLeft.GetComponent<Button>().interactable = true;
            }
            ActiveItemLeft = Item;

            // The item's Slot value chooses which saved field receives the SKU. Anything other
            // than LightWeapon is written as the heavy weapon.
            if (CurrentSlot.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
            {
              PlayerBinaryDataManager.WeaponsData.LightWeapon = CurrentSlot.CurrentItem.SKU;
            }
            else
            {
              PlayerBinaryDataManager.WeaponsData.HeavyWeapon = CurrentSlot.CurrentItem.SKU;
            }
            // Saves right away, then reloads the shop items so their bought and equipped flags
            // reflect the weapon just chosen.
            PlayerBinaryDataManager.SaveBinaryPrefs();
            // Reassigns AllItems, but lists already on screen keep their labels until they are
            // rebuilt.
            AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
            break;
          case ScrollBarType.Right:

            if (ActiveItemRight != null)
            {
              ActiveItemRight.GetChild(0).gameObject.SetActive(false);
              ActiveItemRight.GetComponent<Button>().interactable = true;
            }
            ActiveItemRight = Item;

            if (CurrentSlot.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
            {
              PlayerBinaryDataManager.WeaponsData.LightWeapon = CurrentSlot.CurrentItem.SKU;
            }
            else
            {
              PlayerBinaryDataManager.WeaponsData.HeavyWeapon = CurrentSlot.CurrentItem.SKU;
            }
            PlayerBinaryDataManager.SaveBinaryPrefs();
            AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
            break;
          // For the bottom strip, the selection is kept only in CurrentSlot.CurrentItem and the
          // highlight; nothing is saved here.
          case ScrollBarType.Down:
            if (ActiveItemDown != null)
            {
              ActiveItemDown.GetChild(0).gameObject.SetActive(false);
              ActiveItemDown.GetComponent<Button>().interactable = true;
            }
            ActiveItemDown = Item;
            break;
        }

        // Marks this entry as the selected one, mirroring the starting state given to the
        // pre-selected entry.
        SelectItem.interactable = false;
        ItemOverlay.gameObject.SetActive(true);
        // Called last, so the subclass redraws from the updated CurrentItem and, for side lists,
        // from the saved data.
        FillData();
      }
    );

    Transform ItemName = Item
      .BuildRect("ItemName", new Vector4(0.05f, 0.95f, 0.1f, 0.3f), UIStyleDefault.ZeroOffset)
      .AddText(item.ItemObject.WeaponName, new Color(180f / 255f, 180f / 255f, 180f / 255f, 1.0f), DefaultFont, 11, TextAnchor.MiddleRight);

    // The 0.01-thick yellow strip separates rows along the top edge in vertical lists and columns
    // along the right edge in the horizontal strip.
    if (type == ScrollBarType.Left || type == ScrollBarType.Right)
    {
      Transform ItemImage = Item
        .BuildRect("ItemImage", new Vector4(0.0f, 1.0f, 0.99f, 1.0f), UIStyleDefault.ZeroOffset)
        .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImage.Type.Simple);
    }
    else
    {
      Transform ItemImage = Item
        .BuildRect("ItemImage", new Vector4(0.99f, 1.0f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset)
        .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImage.Type.Simple);
    }
    
    // Default label state: black with empty text. It is used only when an item is equipped but not
    // bought.
    Color LabelColor = Color.black;
    string LabelText = string.Empty;
    
    // Items neither bought nor equipped get no label at all.
    if (!item.isBuyed && !item.isEquiped)
    {
      return;
    }
    // An owned, unequipped item is offered as Equip in yellow, unless the next check replaces the
    // label.
    if (item.isBuyed && !item.isEquiped)
    {
      LabelColor = MainYellow;
      LabelText = "<Equip>";
    }

    // Armed in green wins for owned items that are equipped or whose WeaponClass is LightWeapon,
    // even when they are not equipped.
    if (item.isBuyed)
    {
      if (item.isEquiped || item.ItemObject.WeaponClass == Weapon.WeaponClassType.LightWeapon)
      {
        LabelColor = Green;
        LabelText = "<Armed>";
      }
    }
    
    Transform ItemLabel = Item
      .BuildRect("ItemLabel", new Vector4(0.05f, 0.45f, 0.7f, 0.95f), UIStyleDefault.ZeroOffset)
      .AddImage(LabelColor, SvgButton, false, SVGImage.Type.Sliced);

    Transform ItemLabelName = ItemLabel
      .BuildRect("ItemName", UIStyleDefault.FillRect, UIStyleDefault.Inner_10)
      .AddText(Singleton<LocalizationManager>.GetInstance().Localize(LabelText), Color.black, DefaultFont, 10, TextAnchor.MiddleCenter);
  }

  /// <summary>
  /// Adds one stat row with a grey name on the left and a grey value on the right, and hands back
  /// the value text so FillStats can rewrite it. The row container is the value text's parent,
  /// which FillStats switches on and off to hide the whole row.
  /// </summary>
  protected void BuildItemProperty(Transform parent, string propertyName, string value, out TextMeshProUGUI text, int lengthLimit = 8, int fontsize = 11)
  {
    propertyName = Singleton<LocalizationManager>.GetInstance().Localize(propertyName);

    // Localized names longer than lengthLimit are cut to lengthLimit minus 2 characters plus a
    // colon. Example: an 11-character name with limit 8 becomes its first 6 characters and a
    // colon. lengthLimit must be at least 2 or Substring throws.
    if (propertyName.Length > lengthLimit) propertyName = propertyName.Substring(0, lengthLimit - 2) + ":";

    // The horizontal layout controls the child widths, so both halves share the row's width.
    Transform t_container = parent
      .BuildRect("ItemDataRow", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(10.0f, 111.5f, -26.0f, -10.0f))
      .AddHLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.UpperLeft);

    Transform t_name = t_container
      .BuildRect("DataName", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 54.25f, -16.0f, 0.0f))
      .AddText(propertyName, new Color(128f / 255f, 128f / 255f, 128f / 255f, 1.0f), DefaultFont, fontsize, TextAnchor.UpperLeft)
      .AddLayoutElement(-1f, 13f, -1f, 13f, -1f, -1f);

    Transform t_value = t_container
      .BuildRect("DataValue", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(54.25f, 101.5f, -16.0f, 0.0f))
      .AddText(value, new Color(128f / 255f, 128f / 255f, 128f / 255f, 1.0f), DefaultFont, fontsize, TextAnchor.UpperRight)
      .AddLayoutElement(-1f, 13f, -1f, 13f, -1f, -1f);

    // The out value is the value label; the name label is not returned.
    text = t_value.gameObject.GetComponent<TextMeshProUGUI>();
  }
  
  /// <summary>
  /// Builds one fixed-size attachment icon, 33 by 25 by default, and returns its GameObject so the
  /// caller can show or hide it.
  /// </summary>
  protected GameObject BuildAttachment(Transform parent, Sprite icon, float w = 33f, float h = 25f)
  {
    Transform t_container = parent
      .BuildRect("Attachment", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(72.0f, 105.0f, -25.0f, 0.0f))
      .AddImage(new Color(1.0f, 1.0f, 1.0f, 1.0f), icon)
      .AddLayoutElement(w, h, w, h, -1f, -1f);

    return t_container.gameObject;
  }

  /// <summary>
  /// Builds a legacy Dropdown with a plus button. The Dropdown needs legacy Text for its caption
  /// and item labels and a template with an Item that holds a Toggle, so the hierarchy below
  /// supplies those parts. Options are not added here.
  /// </summary>
  protected GameObject BuildSightDropDown(Transform parent, out Dropdown dropdown, out Button plusButton)
  {
    Transform t_dropdownObject = parent
      .BuildRect("DropdownGroup", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
      .AddLayoutElement(-1f, 30f, -1f, 30f, -1f, -1f);

    Transform t_dropdown = t_dropdownObject
      .BuildRect("Dropdown", new Vector4(0.0f, 0.7f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset)
      .AddImage(MainYellow, SvgBorder, false, SVGImage.Type.Sliced);

    // With ZeroOffset, the tap area is the same 28-unit square as the drawn plus widget.
    plusButton = BuildPlusButton(t_dropdownObject, new Vector4(0.9f, 0.9f, 0.5f, 0.5f), UIStyleDefault.ZeroOffset);

    // Caption text starts empty; the Dropdown writes the selected option into it.
    Transform t_dropdownText = t_dropdown
      .BuildRect("Label", UIStyleDefault.FillRect, new Vector4(10.0f, -25.0f, 6.0f, -7.0f))
      .AddTextLegacy(string.Empty, MainYellow, DefaultFontLegacy, 14, TextAnchor.MiddleLeft);

    // Point-anchored to the right middle of the dropdown box.
    Transform t_dropdownIcon = t_dropdown
      .BuildRect("Arrow", new Vector4(1.0f, 1.0f, 0.5f, 0.5f), new Vector4(-25.0f, -5.0f, -10.0f, 10.0f))
      .AddImage(MainYellow, ArrowSprite);

    // Flipping the Y scale turns the arrow sprite upside down.
    t_dropdownIcon.localScale = new Vector3(1.0f, -1.0f, 1.0f);

    // Template sits under the box, with a height of 148 plus 2 units from the offsets.
    Transform t_dropdownTemplate = t_dropdown
      .BuildRect("Template", new Vector2(0.5f, 1.0f), new Vector4(0.0f, 1.0f, 0.0f, 0.0f), new Vector4(0.0f, 0.0f, -148.0f, 2.0f))
      .AddImage(MainYellow, null, Image.Type.Sliced);

    // Inactive so that only the list the Dropdown builds from it shows when opened.
    t_dropdownTemplate.gameObject.SetActive(false);

    Transform t_dropdownTemplateViewport = t_dropdownTemplate
      .BuildRect("Viewport", new Vector2(0.0f, 1.0f), UIStyleDefault.FillRect, new Vector4(1.0f, -1.0f, 1.0f, -1.0f))
      .AddImage(Color.black, null, Image.Type.Sliced);

    // Here the mask graphic is shown, so the black viewport becomes the list's background inside
    // the yellow template edge.
    t_dropdownTemplateViewport.gameObject.AddComponent<Mask>().showMaskGraphic = true;

    Transform t_dropdownTemplateContent = t_dropdownTemplateViewport
      .BuildRect("Content", new Vector2(0.5f, 1.0f), new Vector4(0.0f, 1.0f, 1.0f, 1.0f), new Vector4(0.0f, 0.0f, -28.0f, 0.0f));

    Transform t_dropdownTemplateItem = t_dropdownTemplateContent
      .BuildRect("Item", new Vector4(0.0f, 1.0f, 0.5f, 0.5f), new Vector4(0.0f, 0.0f, -15.0f, 15.0f));

    Transform t_dropdownTemplateItemToggle = t_dropdownTemplateItem
      .BuildRect("Item Checkmark", new Vector4(0.0f, 0.0f, 0.5f, 0.5f), new Vector4(2.5f, 17.5f, -7.5f, 7.5f))
      .AddImage(MainYellow, SvgCheckmark);

    Transform t_dropdownItemTemplateText = t_dropdownTemplateItem
      .BuildRect("Item Label", UIStyleDefault.FillRect, new Vector4(20.0f, -10.0f, 0.0f, 0.0f))
      .AddTextLegacy(string.Empty, MainYellow, DefaultFontLegacy, 12, TextAnchor.MiddleLeft);
    
    // Each option copy inherits this Toggle. Its checkmark graphic marks the chosen entry.
    Toggle t_toggle = t_dropdownTemplateItem.gameObject.AddComponent<Toggle>();
    t_toggle.isOn = true;
    t_toggle.graphic = t_dropdownTemplateItemToggle.gameObject.GetComponent<Graphic>();

    // Added last, after the template, caption and item text already exist, so its references can
    // be wired right away.
    dropdown = t_dropdown.gameObject.AddComponent<Dropdown>();
    dropdown.template = t_dropdownTemplate as RectTransform;
    dropdown.captionText = t_dropdownText.gameObject.GetComponent<Text>();
    dropdown.itemText = t_dropdownItemTemplateText.gameObject.GetComponent<Text>();

    return t_dropdownObject.gameObject;
  }

  /// <summary>
  /// Builds a row with a yellow checkbox, its label and a plus button. The Toggle is returned
  /// switched off and non-interactable, so the user cannot flip it directly.
  /// </summary>
  protected GameObject BuildToggle(Transform parent, string toggleName, out Toggle toggle, out Button plusButton)
  {
    Transform t_toggleObject = parent
      .BuildRect("ToggleGroup", new Vector4(0.0f,0.0f,1.0f,1.0f), new Vector4(0.0f, 138.5f, -85.0f, -55.0f))
      .AddLayoutElement(-1f, 30f, -1f, 30f, -1f, -1f);

    Transform t_toggleHorizontalContainer = t_toggleObject
      .BuildRect("ToggleComponent", new Vector4(0.0f, 0.8f, 0.0f, 1.0f), new Vector4(0.0f, 0.0f, -5.0f, 5.0f))
      .AddHLayout(10, new RectOffset(0, 5, 0, 0), false, false, TextAnchor.MiddleLeft);

    Transform t_toggleContainer = t_toggleHorizontalContainer
      .BuildRect("ToggleBackground", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 30f, -30f, 0.0f))
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f), SvgBorder, true)
      .AddLayoutElement(30f, 40f, 30f, 40f, 0f, 0f);

    Transform t_toggleIcon = t_toggleContainer
      .BuildRect("Toggle11Checkmark", UIStyleDefault.FillRect, new Vector4(5.0f, -5.0f, 5.0f, -5.0f))
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f), SvgCheckmark);

    Transform t_toggleText = t_toggleHorizontalContainer
      .BuildRect("ToggleLabel", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(40.0f, 105.8f, -30.0f, 0.0f))
      .AddText(Singleton<LocalizationManager>.GetInstance().Localize(toggleName), new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f), DefaultFont, 12, TextAnchor.MiddleLeft)
      .AddLayoutElement(-1f, 40f, -1f, -1f, -1f, -1f);

    // The Toggle sits on the horizontal container, so a click anywhere on the checkbox or label
    // would reach it if it were interactable.
    toggle = t_toggleHorizontalContainer.gameObject.AddComponent<Toggle>();
    toggle.isOn = false;
    toggle.interactable = false;
    t_toggleIcon.gameObject.SetActive(toggle.isOn);
    toggle.graphic = t_toggleIcon.gameObject.GetComponent<Graphic>();

    // Same hit-area offset as the top-bar plus buttons.
    plusButton = BuildPlusButton(t_toggleObject, new Vector4(0.9f, 0.9f, 0.5f, 0.5f), new Vector4(-80.0f, 0.0f, -10.0f, 10.0f));

    return t_toggleObject.gameObject;
  }

  /// <summary>
  /// Adds a 1-unit-high yellow line as a separator inside a vertical layout.
  /// </summary>
  protected void BuildSpacer(Transform parent)
  {
    Transform t_spacer = parent
      .BuildRect("Spacer", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 8.890311f, -36.0f, -35.0f))
      .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1.0f), SvgFill, false, SVGImage.Type.Simple)
      .AddLayoutElement(-1f, 1f, -1f, 1f, -1f, -1f);
  }

  protected string Localize(string text)
  {
    return Singleton<LocalizationManager>.GetInstance().Localize(text);
  }

  /// <summary>
  /// Returns the active tab background when on and the plain border when off.
  /// </summary>
  protected SVGAsset GetTabVector(bool isOn)
  {
    return (isOn) ? SvgTabActive : SvgBorder;
  }

  /// <summary>
  /// Returns true when any argument is null, and false when none are given. Arguments are typed as
  /// System.Object, so this is a plain reference check; a destroyed Unity component that still has
  /// a reference does not count as null.
  /// </summary>
  protected bool IsNull(params System.Object[] testarray)
  {
    for (int i = 0; i < testarray.Length; i++)
      if (testarray[i] == null)
        return true;
    return false;
  }

  /// <summary>
  /// Shows each attachment and sight icon only when the current weapon has that type. CurrentItem
  /// and all six icon fields must be set.
  /// </summary>
  protected void FillAttachments(Slot CurrentWeaponSlot)
  {
    CurrentWeaponSlot.ASilencer.SetActive(CheckAttachment(Weapon.AttachmentType.Silencer, CurrentWeaponSlot));
    CurrentWeaponSlot.ALaser.SetActive(CheckAttachment(Weapon.AttachmentType.Laser, CurrentWeaponSlot));
    CurrentWeaponSlot.AGlauncher.SetActive(CheckAttachment(Weapon.AttachmentType.GrenadeLauncher, CurrentWeaponSlot));
    CurrentWeaponSlot.ACP70301.SetActive(CheckSight(Weapon.SightType.cp70301, CurrentWeaponSlot));
    CurrentWeaponSlot.APDP2ST.SetActive(CheckSight(Weapon.SightType.pdp2st, CurrentWeaponSlot));
    CurrentWeaponSlot.AACOG.SetActive(CheckSight(Weapon.SightType.acog, CurrentWeaponSlot));
  }

  /// <summary>
  /// List.Find returns null when no entry matches, so the result is true exactly when an attachment
  /// of this type exists.
  /// </summary>
  protected bool CheckAttachment(Weapon.AttachmentType type, Slot CurrentWeaponSlot)
  {
    return (CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == type) != null);
  }

  protected bool CheckSight(Weapon.SightType type, Slot CurrentWeaponSlot)
  {
    return (CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(a => a.Type == type) != null);
  }

  /// <summary>
  /// Writes the model name and the localized class into the panel. It returns early when either
  /// text widget is missing.
  /// </summary>
  protected void FillInfo(Slot CurrentWeaponSlot)
  {

    if (IsNull(CurrentWeaponSlot.WeaponName,
                CurrentWeaponSlot.WeaponClass))
      return;

    CurrentWeaponSlot.WeaponName.text = Localize("<Model>") + " " + CurrentWeaponSlot.CurrentItem.ItemObject.WeaponName;
    // The class key is the enum name wrapped in angle brackets. Example: WeaponClass Projectile
    // looks up the key "<Projectile>".
    CurrentWeaponSlot.WeaponClass.text = Localize("<Class>") + " " + Localize('<' + CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass.ToString() + '>');
  }

  /// <summary>
  /// Shows the rows for the current weapon's class and writes its stats. It returns early when the
  /// item or any stat widget is missing.
  /// </summary>
  protected void FillStats(Slot CurrentWeaponSlot)
  {
    if (IsNull(CurrentWeaponSlot.CurrentItem,
                CurrentWeaponSlot.Caliber,
                CurrentWeaponSlot.Accuracy,
                CurrentWeaponSlot.Firerate,
                CurrentWeaponSlot.ReloadTime,
                CurrentWeaponSlot.Ammunition,
                CurrentWeaponSlot.Weight))
      return;

    // Re-enables all five rows first, because the slot is reused and a previous weapon may have
    // hidden some of them. The Weight row is never hidden here.
    CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(true);
    CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(true);
    CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(true);
    CurrentWeaponSlot.ReloadTime.transform.parent.gameObject.SetActive(true);
    CurrentWeaponSlot.Ammunition.transform.parent.gameObject.SetActive(true);

    // LightWeapon and Melee show only Weight.
    if (CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.LightWeapon ||
        CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Melee)
    {
      CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.ReloadTime.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.Ammunition.transform.parent.gameObject.SetActive(false);
    }

    // Projectile keeps Reload time, Ammunition and Weight.
    if (CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Projectile)
    {
      CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(false);
      CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(false);
    }
    


    var weapon = CurrentWeaponSlot.CurrentItem.ItemObject;
    CurrentWeaponSlot.Caliber.text = weapon.Caliber.ToString("N");

    // Accuracy is computed from spread as 90 / (spread × 0.2 + 1) + 10, then truncated. Example:
    // spread 0 gives 100%, and spread 5 gives 90 / 2 + 10 = 55%.
    float accuracy = 1.0f / (weapon.Spread * 0.2f + 1.0f) * 90.0f + 10.0f;
    CurrentWeaponSlot.Accuracy.text = ((int)accuracy) + "%";
    CurrentWeaponSlot.Firerate.text = weapon.FireRate.ToString("N0");
    CurrentWeaponSlot.ReloadTime.text = weapon.ReloadTime.ToString("N");

    // Shows clip size, then clip size × max clips. The total is shown as ∞ when that integer
    // product is zero or below. Example: clip 30 and 4 clips give "30/120", and 0 clips give
    // "30/∞".
    CurrentWeaponSlot.Ammunition.text = weapon.ClipSize + "/" + (((int)weapon.ClipSize) * ((int)weapon.MaxClips) < Mathf.Epsilon ? "∞" : string.Concat(((int)weapon.ClipSize) * ((int)weapon.MaxClips)));
    // The N format adds group separators and the current culture's default decimals.
    CurrentWeaponSlot.Weight.text = weapon.Weight.ToString("N");
  }

  /// <summary>
  /// Refreshes the top bar: shows each plus button only when its reward can be offered, rebinds its
  /// click action, and writes the coin, grenade and medkit counts. Each widget is skipped if
  /// BuildTopRow did not create it.
  /// </summary>
  protected void FillTopRow()
  {
    // The whole plus widget, which is the button's parent, is shown only when the daily coin
    // reward and a rewarded ad are both available.
    if (PlusBalance != null)
    {
      PlusBalance.transform.parent.gameObject.SetActive(SingletonShop<OfflineShop>.GetInstance().isDialyCoinsRewardAlailable && Singleton<Dispather>.GetInstance().Ad.isRewardedAdAvailable);
      // Listeners are cleared first because this method runs on every refresh; otherwise each call
      // would add another reward handler.
      PlusBalance.onClick.RemoveAllListeners();
      PlusBalance.onClick.AddListener
      (
        () =>
        {
          // The rewarded prompt takes title and description keys, a completion action, an icon and
          // the number 500. This method does not pass that number to GetRewardedCoins.
          Singleton<RuntimeUIManager>.GetInstance().RewardedWarning("<RewardCoins>", "<RewardCoinsDescription>",
            () =>
            {
              // The reward is granted first, then FillData redraws the bar with the new balance
              // and availability.
              SingletonShop<OfflineShop>.GetInstance().GetRewardedCoins();
              FillData();
            }, Singleton<RuntimeUIManager>.GetInstance().Coins, 500);
        }
      );
    }

    if (PlusGrenade != null)
    {
      // Offered only while the player holds fewer than 5 grenades. One reward adds 3, so 4
      // grenades become 7 and the button then hides.
      PlusGrenade.transform.parent.gameObject.SetActive(PlayerBinaryDataManager.WeaponsData.Grenades < 5 && Singleton<Dispather>.GetInstance().Ad.isRewardedAdAvailable);
      PlusGrenade.onClick.RemoveAllListeners();
      PlusGrenade.onClick.AddListener
      (
        () =>
        {
          Singleton<RuntimeUIManager>.GetInstance().RewardedWarning("<RewardGrenade>", "<RewardGrenadeDescription>",
            () =>
            {
              Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.GetGrenade);
              // Saved right after incrementing so the reward persists before the refresh.
              PlayerBinaryDataManager.WeaponsData.Grenades += 3;
              PlayerBinaryDataManager.SaveBinaryPrefs();
              FillData();
            },
          Singleton<RuntimeUIManager>.GetInstance().Grenade, 3);
        }
      );
    }

    if (PlusMedkit != null)
    {
      // Same limit of 5 as grenades, but each reward adds one medkit.
      PlusMedkit.transform.parent.gameObject.SetActive(PlayerBinaryDataManager.WeaponsData.Medkits < 5 && Singleton<Dispather>.GetInstance().Ad.isRewardedAdAvailable);
      PlusMedkit.onClick.RemoveAllListeners();
      PlusMedkit.onClick.AddListener
      (
        () =>
        {
          Singleton<RuntimeUIManager>.GetInstance().RewardedWarning("<RewardMedkit>", "<RewardMedkitDescription>",
            () =>
            {
              Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.GetMedkit);
              // Logs the analytics event, then adds one medkit and saves.
              PlayerBinaryDataManager.WeaponsData.Medkits++;
              PlayerBinaryDataManager.SaveBinaryPrefs();
              FillData();
            },
          Singleton<RuntimeUIManager>.GetInstance().MedkitBox, 1);
        }
      );
    }

    // The balance comes from the shop, while the grenade and medkit counts come from the saved
    // weapons data.
    if (BalanceValue != null)
      BalanceValue.text = Singleton<Dispather>.GetInstance().Shop.GetBalance().ToString();

    if (GrenadesValue != null)
      GrenadesValue.text = PlayerBinaryDataManager.WeaponsData.Grenades.ToString();

    if (MedkitsValue != null)
      MedkitsValue.text = PlayerBinaryDataManager.WeaponsData.Medkits.ToString();
  }
}
