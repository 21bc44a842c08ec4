/*
 * Builds the game's runtime UI in code: each screen makes its own canvas through BuildCanvas, then
 * chains rects, images, text and buttons onto it with the UIExtensions helpers. BuildStyles lazily
 * creates the shared UIStyle objects, and screens call it before reading MainStyle or InvertStyle,
 * either directly or through the Window constructor. The level-end flow runs from LevelComplete,
 * LevelAborted or LevelFailed into DrawLevelEnd. DrawLevelEnd stops the arena, credits the reward,
 * opens a Window and fills it through the Draw helpers. The nested Window class keeps open windows
 * in a static list and holds time at zero while any of them is open. A single loader overlay is
 * shared through an owner string, so only the requester that built it can update or remove it.
 */
using UnityEngine;
using RalvoVel;
using System;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using SVGImporter;
using System.Collections;
using static RalvoVel.UIExtensions;

/// <summary>
/// Singleton component; nested Window and the double-reward callback reach it through
/// Singleton&lt;RuntimeUIManager&gt;.GetInstance(), so its styles and icons are effectively shared
/// by every screen built here.
/// </summary>
public class RuntimeUIManager : Singleton<RuntimeUIManager> {

    #region Vars

    private const int retrymax = 5;

    [Header("Fonts")]
    public TMP_FontAsset DefaultFont;
    public Font DefaultFontLegacy;

    [Header("Login Icons")]
    public SVGAsset GooglePlusIcon;
    public SVGAsset GooglePlayIcon;
    public SVGAsset FB_Icon;
    public SVGAsset Twitter_Icon;

    /// <summary>
    /// Coins1 to Coins6 are matched in order to the six coin packs that BuyCoins lays out, smallest
    /// pack first.
    /// </summary>
    [Header("Coins")]
    public Sprite Coins1;
    public Sprite Coins2;
    public Sprite Coins3;
    public Sprite Coins4;
    public Sprite Coins5;
    public Sprite Coins6;

    [Header("Shop")]
    public Sprite ShopGLauncher;
    public Sprite ShopLaser;
    public Sprite ShopSilencer;
    public Sprite ShopCP70301;
    public Sprite ShopCP2ST;
    public Sprite ShopACOG;

    /// <summary>
    /// LoadingIcon spins in the loader overlay, Coins sits beside reward amounts, Video marks the
    /// rewarded-ad button and Medal is drawn for each star.
    /// </summary>
    [Header("Misc Icons")]
    public SVGAsset LoadingIcon;
    public SVGAsset Coins;
    public SVGAsset Video;
    public SVGAsset Grenade;
    public SVGAsset Medkit;
    public SVGAsset MedkitBox;
    public SVGAsset Medal;
    public Sprite CoinsSprite;

    [Header("UI Sprites")]
    public Sprite Background;
    public Sprite ButtonSprite;
    public Sprite CheckmarkBackground;
    public Sprite Checkmark;
    public SVGAsset ArrowSprite;

    /// <summary>
    /// SvgButton is the sliced background shared by the level-end buttons and the double-reward
    /// button.
    /// </summary>
    public SVGAsset SvgButton;
    public SVGAsset SvgCheckmark;
    public SVGAsset SvgBorder;
    public SVGAsset SvgTabActive;
    public SVGAsset SvgTabFilled;
    public SVGAsset SvgFill;

    /// <summary>
    /// These styles stay null until BuildStyles runs, so any code that reads them must run after
    /// it.
    /// </summary>
    UIStyle MainStyle;
    UIStyle InvertStyle;
    UIStyle SliderStyle;
    UIStyle LoginButtonsStyle;
    public Color MainYellow;
    public Color Green;

    static int retrycount = 0;

    /// <summary>
    /// Loader holds the canvas of the one loader overlay, or null when none is shown. LoaderOwner
    /// names whoever built it. DestroyLoader leaves LoaderOwner set, so only a null Loader means
    /// there is no overlay.
    /// </summary>
    Transform Loader;
    static string LoaderOwner;

    /// <summary>
    /// ViewCount goes up once per rewarded ad that reports success through RewardedWarning.
    /// </summary>
    static int ViewCount;
    /// <summary>
    /// isDoubledByReward is static, so it outlives each level-end window; DrawCoins reads it to
    /// decide whether the double-reward button starts enabled.
    /// </summary>
    static bool isDoubledByReward;
    static int ViewCountLimit = 20;

    #endregion

    #region BuyCoins

    /// <summary>
    /// Registered for the S_BuyCoins signal in InitOnAwake and also reachable from the context
    /// menu. It builds a standalone canvas rather than a Window, so opening it does not pause time.
    /// Closing it destroys the canvas directly.
    /// </summary>
    [ContextMenu("Build BuyCoins")]
    public void BuyCoins()
    {
        BuildStyles();

        Transform CanvasGo = BuildCanvas("BuyCoins");

        // Back is created before Frame, so it sits underneath it and dims the whole screen at
        // half-black.
        Transform Back = CanvasGo.BuildRect("Back").AddImage(new Color(0f, 0f, 0f, 0.5f), (Sprite)null);

        Transform Frame = CanvasGo.BuildRect("BuyCoinsWindow", UIStyleDefault.Inner_10).AddImage(RalvoVel.UIStyleDefault.Black, (Sprite)null);

        // The Vector4 rects here read as normalised xMin, xMax, yMin, yMax. Title takes the top
        // tenth of the frame, Content the lower nine tenths, and Close the right tenth of the
        // title bar.
        Transform Title = Frame.BuildRect("Title", new Vector4(0, 1, 0.9f, 1)).AddImage(UIStyleDefault.MainBack, (Sprite)null);
        Transform TitleText = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<BuyConis>"), InvertStyle);
        Transform CloseButton = Title.BuildRect("Close", new Vector4(0.9f, 1, 0, 1)).AddButton("X", InvertStyle, delegate { Destroy(CanvasGo.gameObject); });

        Transform Content = Frame.BuildRect("Content", new Vector4(0, 1, 0, 0.9f)).AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null);
        // A vertical layout stacks the two rows, and each row's horizontal layout places its three
        // pack buttons side by side.
        Transform Buttons = Content.AddVLayout(25, 10);
        Transform Row1 = Buttons.BuildRect("Row1").AddHLayout(10, 0);
        // The enum name becomes the SKU string. BuildCoinsBTN passes that same string to Shop for
        // the purchase, the pack value and the price, so the names must match the store's product
        // ids.
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_lite_pack.ToString(), Coins1);
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_standart_pack.ToString(), Coins2);
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_medium_pack.ToString(), Coins3);

        Transform Row2 = Buttons.BuildRect("Row2").AddHLayout(10, 0);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_big_pack.ToString(), Coins4);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_mega_pack.ToString(), Coins5);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_ultra_pack.ToString(), Coins6);
    }

    /// <summary>
    /// parent is the row the button joins; root is the whole BuyCoins canvas. Both the success and
    /// the failure purchase callbacks destroy root. The null check uses Unity's overloaded
    /// equality, so a canvas the player already closed is not destroyed twice.
    /// </summary>
    void BuildCoinsBTN(Transform parent, Transform root, string SKU, Sprite icon)
    {
        Transform Btn1 = parent.BuildRect(SKU);


        // The highlight colour is set on a clone rather than on MainStyle, so the shared style
        // used by other screens is not touched.
        Btn1.AddButton(Background, MainStyle.Clone().SetHighlightColor(new Color(0.16f, 0.16f, 0.16f)), delegate { Debug.Log("Click", Btn1.gameObject);
            Singleton<Dispather>.GetInstance().Shop.Purchase(SKU, delegate { if (root != null) Destroy(root.gameObject); }, delegate { if (root != null) Destroy(root.gameObject); }); });
        // This runs after AddButton because it relies on an Image already being on the button.
        // Switching it to Sliced lets the Background sprite stretch by its borders.
        Btn1.gameObject.GetComponent<Image>().type = Image.Type.Sliced;

        // The icon takes the middle 70% of the button's height, the pack value the top 15% and the
        // price plus currency the bottom 15%.
        Btn1.BuildRect("icon", new Vector4(0, 1, 0.15f, 0.85f)).AddImage(Color.white, icon);
        Btn1.BuildRect("value", new Vector4(0, 1, 0.85f, 1)).AddText(Singleton<Dispather>.GetInstance().Shop.GetCoinsPackValue(SKU), MainStyle.Clone().SetFontSize(14));
        Btn1.BuildRect("price", new Vector4(0, 1, 0, 0.15f)).AddText(Singleton<Dispather>.GetInstance().Shop.GetItemPrice(SKU).ToString() + " " + Singleton<Dispather>.GetInstance().Shop.GetItemCurrecny(SKU), MainStyle.Clone().SetFontSize(14));

        // The Outline offset of (2, -2) draws a copy in the highlight colour shifted right and
        // down, which reads as a drop shadow.
        var Shadow = Btn1.gameObject.AddComponent<Outline>();
        Shadow.effectColor = MainStyle.HighlightColor;
        Shadow.effectDistance = new Vector2(2, -2);
    }

    #endregion

    #region LevelEnd UI_Win

    /// <summary>
    /// Reachable only from the context menu. It lays out the same regions that DrawStatistics,
    /// DrawStars, DrawCoins and DrawButtons fill at runtime, but leaves text empty, icons null and
    /// button actions as empty delegates.
    /// </summary>
    [ContextMenu("Build LevelEnd")]
    void BuildLevelEnd()
    {
        BuildStyles();

        Transform CanvasGo = BuildCanvas("LevelEnd");

        Transform Back = CanvasGo.BuildRect("Back").AddImage(new Color(1f, 1f, 1f, 1f), (Sprite)null);
        Transform Frame = CanvasGo.BuildRect("LevelEndWindow", new Vector4(0.1f, 0.9f, 0.1f, 0.9f)).AddImage(new Color(0.9803922f, 0.9176471f, 0.4901961f, 0.75f), (Sprite)null);

        Transform Title = Frame.BuildRect("Title", new Vector4(0, 1, 0.9f, 1)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 0.5882353f), (Sprite)null);
        Transform TitleText = Title.BuildRect("TitleText", new Vector4(0.1f, 0.9f, 0.1f, 0.9f));

        Transform Content = Frame.BuildRect("Content", new Vector4(0, 1, 0, 0.9f)).AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null);

        #region Stat

        // The statistics panel covers the left half of Content above the button strip (y from 0.2
        // to 1). The second Vector4 adds pixel insets.
        Transform Stat = Content.BuildRect("Stat", new Vector4(0, 0.5f, 0.2f, 1), new Vector4(15, -5, 0, -10)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null);

        Transform StatTitle = Stat.BuildRect("StatTitle", new Vector2(0.5f, 1), new Vector4(0, 1, 1, 1), new Vector4(0, 0, -30, 0)).AddImage(new Color(0, 0, 0, 0.392f), (Sprite)null, Image.Type.Sliced);
        Transform StatTitleText = StatTitle.BuildRect("StatTitleText");

        Transform StatData = Stat.BuildRect("StatData", UIStyleDefault.FillRect, new Vector4(0, 0, 0, -30));

        // Rows are placed by hand, 30 pixels tall each. Shots spans -43.24 to -13.24, Kills spans
        // -73.24 to -43.24, and so on. Titles sit in x 7.5–157.5 and values in x 157.5–307.5.
        // DrawStatistics replaces this manual placement with a GridLayoutGroup.
        Transform ShotsTitle = StatData.BuildRect("Shots", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -43.23999f, -13.23999f));
        Transform KillsTitle = StatData.BuildRect("Kills", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -73.23999f, -43.23999f));
        Transform AccuracyTitle = StatData.BuildRect("Accuracy", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -103.24f, -73.23999f));
        Transform TimeTitle = StatData.BuildRect("Time", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -133.24f, -103.24f));
        Transform ArmshotsTitle = StatData.BuildRect("Armshots", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -163.24f, -133.24f));
        Transform HeadshotsTitle = StatData.BuildRect("Headshots", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -193.24f, -163.24f));
        Transform LegShotsTitle = StatData.BuildRect("LegShots", new Vector4(0, 0, 1, 1), new Vector4(7.5f, 157.5f, -223.24f, -193.24f));

        Transform ShotTitleData = StatData.BuildRect("ShotsData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -43.23999f, -13.23999f));
        Transform KillsData = StatData.BuildRect("KillsData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -73.23999f, -43.23999f));
        Transform AccuracyData = StatData.BuildRect("AccuracyData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -103.24f, -73.23999f));
        Transform TimeData = StatData.BuildRect("TimeData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -133.24f, -103.24f));
        Transform ArmshotsData = StatData.BuildRect("ArmshotsData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -163.24f, -133.24f));
        Transform LegShotsData = StatData.BuildRect("LegShotsData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -193.24f, -163.24f));
        Transform HeadshotsData = StatData.BuildRect("HeadshotsData", new Vector4(0, 0, 1, 1), new Vector4(157.5f, 307.5f, -223.24f, -193.24f));

        #endregion

        #region Stars
        // Stars fill the right half from y 0.2 to 0.55, and Coins fill the right half above that.
        Transform Stars = Content.BuildRect("Stars", new Vector4(0.5f, 1, 0.2f, 0.55f), new Vector4(5, -15, 0, 0)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null, Image.Type.Sliced);

        // Yellow middle and black sides preview the one-star state that DrawStars produces.
        Transform StarMiddle = Stars.BuildRect("StarMiddle", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(-42.5f, 42.5f, -52.5f, 32.5f)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), (SVGAsset)null, true, SVGImage.Type.Simple);
        Transform StarLeft = Stars.BuildRect("StarLeft", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(-102.5f, -17.5f, -32.5f, 52.5f)).AddImage(new Color(0, 0, 0, 1), (SVGAsset)null, true, SVGImage.Type.Simple);
        Transform StarRight = Stars.BuildRect("StarRight", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(17.5f, 102.5f, -32.5f, 52.5f)).AddImage(new Color(0, 0, 0, 1), (SVGAsset)null, true, SVGImage.Type.Simple);
        #endregion

        #region Coins
        Transform Coins = Content.BuildRect("Coins", new Vector4(0.5f, 1, 0.55f, 1), new Vector4(5, -15, 5, -10)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null, Image.Type.Sliced);

        Transform CoinsTitle = Coins.BuildRect("CoinsTitle", new Vector2(0.5f, 1), new Vector4(0, 1, 1, 1), new Vector4(0, 0, -29.99994f, 6.103516e-05f)).AddImage(new Color(0, 0, 0, 0.392f), (Sprite)null, Image.Type.Sliced);
        Transform CoinsTitleText = CoinsTitle.BuildRect("CoinsTitleText");


        Transform CoinsPanel = Coins.BuildRect("CoinsPanel", new Vector4(0, 1, 0.4f, 1), new Vector4(0, 0, 0, -30)).AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

        Transform CoinsText = CoinsPanel.BuildRect("CoinsText", new Vector4(0, 0, 1, 1), new Vector4(63.165f, 196.835f, -40.796f, -13.516f));
        Transform CoinsImage = CoinsPanel.BuildRect("CoinsImage", new Vector4(0, 0, 1, 1), new Vector4(206.835f, 236.835f, -42.156f, -12.156f)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), (SVGAsset)null, true, SVGImage.Type.Simple).AddLayoutElement(30, 30);




        Transform DoubleRewardButton = Coins.BuildRect("DoubleRewardButton", new Vector4(0.5f, 0.5f, 0.2f, 0.2f), new Vector4(-140, 140, -21.5f, 21.5f)).AddImage(new Color(0, 0.8627451f, 0.07843138f, 1), (Sprite)null, Image.Type.Sliced);
        Transform DoubleRewardButtonText = DoubleRewardButton.AddButton(delegate { }).BuildRect("DoubleRewardButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5));
        #endregion


        #region Buttons
        // The button strip covers the bottom fifth of Content.
        Transform Buttons = Content.BuildRect("Buttons", new Vector4(0, 1, 0, 0.2f), new Vector4(10, -10, 5, -10)).AddImage(new Color(1, 1, 1, 0.392f), (Sprite)null, Image.Type.Sliced);
        Transform ButtonsHGroup = Buttons.AddHLayout(10, new RectOffset(5, 5, 5, 5));

        Transform MenuButton = Buttons.BuildRect("MenuButton", new Vector4(0, 0, 1, 1), new Vector4(5, 305, -49.12f, -5)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), (Sprite)null, Image.Type.Sliced).AddButton(delegate { });
        Transform MenuButtonText = MenuButton.BuildRect("MenuButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5));

        Transform ReplayButton = Buttons.BuildRect("ReplayButton", new Vector4(0, 0, 1, 1), new Vector4(315, 615, -49.12f, -5)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), (Sprite)null, Image.Type.Sliced).AddButton(delegate { });
        Transform ReplayButtonText = ReplayButton.BuildRect("ReplayButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5));
        #endregion

    }
    #endregion
    #region Init

    /// <summary>
    /// Subscribes to the Reconnect and S_BuyCoins signals, so other systems can ask for a login or
    /// the coin shop through Dispather without holding a reference to this manager.
    /// </summary>
    private void InitOnAwake()
    {
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.Reconnect, TryToConnect);
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.S_BuyCoins, BuyCoins);
    }


    void TryToConnectInternal() {
        Singleton<Dispather>.GetInstance().PlayerServices.Login();
    }

    /// <summary>
    /// Uses the GameObject name as the loader owner key. The overlay is built, Login is called, and
    /// the overlay is removed as soon as Login returns.
    /// </summary>
    void TryToConnect() {
        BuildLoader(gameObject.name);
        TryToConnectInternal();
        DestroyLoader(gameObject.name);
    }

    /// <summary>
    /// Runs mainFunction one frame after the loader is built, so the overlay can be drawn before
    /// the action blocks the main thread.
    /// </summary>
    public void AsyncCall(Action mainFunction) {

        StartCoroutine(AsyncCallIE(mainFunction));
    }

    /// <summary>
    /// All calls share the owner key "async". If a different requester already owns the loader,
    /// BuildLoader returns without showing anything and DestroyLoader("async") does nothing. If two
    /// AsyncCalls overlap, whichever finishes first removes the overlay.
    /// </summary>
    IEnumerator AsyncCallIE(Action mainFunction) {
        BuildLoader("async");
        yield return null;
        // A null action still shows the loader for one frame before removing it.
        if (mainFunction != null) mainFunction();
        DestroyLoader("async");
    }


    #endregion

        #region Common draw methods

    /// <summary>
    /// Each style is built once, on the first call. The order matters: InvertStyle and SliderStyle
    /// clone MainStyle, and LoginButtonsStyle clones InvertStyle. DefaultFont is read only on that
    /// first call, so changing it later does not reach existing styles.
    /// </summary>
    void BuildStyles() {

        if (MainStyle == null) {
            MainStyle = new UIStyle().SetBackColor(new Color(0, 0, 0, 0.5f)).SetHighlightColor(new Color(0.98039216f, 0.8627451f, 0.078431375f, 1)).SetFont(DefaultFont).SetFontSize(25);
        }
        if (InvertStyle == null) {
            InvertStyle = MainStyle.Clone().SetBackColor(new Color(0.98039216f, 0.8627451f, 0.078431375f, 1)).SetHighlightColor(new Color(0, 0, 0, 1));
        }
        if (SliderStyle == null) {
            SliderStyle = MainStyle.Clone().SetBackColor(new Color(0.98039216f, 0.8627451f, 0.078431375f, 0.25f)).SetFrontColor(new Color(0.98039216f, 0.8627451f, 0.078431375f, 0.75f)).SetHighlightColor(new Color(0.98039216f, 0.8627451f, 0.078431375f, 1));
        }
        if (LoginButtonsStyle == null) {
            LoginButtonsStyle = InvertStyle.Clone();
        }
    }

    /// <summary>
    /// Context-menu hook that shows the error window with its default message.
    /// </summary>
    [ContextMenu("Build Error")]
    public void ErrorTest() {
        Error();
    }

    /// <summary>
    /// The caller's message is shown as given; only the title goes through localization. On OK,
    /// onClose runs before the canvas is destroyed, so the callback can still read the window.
    /// </summary>
    public void Error(string ErrorMessage = "Error", Action onClose = null) {
        BuildStyles();

        Transform CanvasGo = BuildCanvas("Error");

        // The dark red backdrop separates this screen from the green-tinted Success screen, which
        // uses the same layout.
        Transform Back = CanvasGo.BuildRect("Back").AddImage(new Color(0.25f, 0f, 0f, 0.5f), (Sprite)null);

        Transform Frame = CanvasGo.BuildRect("ErrorWindow", UIStyleDefault.Inner_10).AddImage(RalvoVel.UIStyleDefault.Black, (Sprite)null);

        Transform Title = Frame.BuildRect("Title", new Vector4(0, 1, 0.9f, 1)).AddImage(new Color(1, 0, 0, 0.75f), (Sprite)null);
        Transform TitleText = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Error>"), InvertStyle);

        // The message fills the band from 0.3 to 0.9 of the frame height, and the OK row sits in
        // the band from 0.1 to 0.25.
        Transform Content = Frame.BuildRect("Content", new Vector4(0.1f, 0.9f, 0.3f, 0.9f)).AddText(ErrorMessage, MainStyle);

        Transform Buttons = Frame.BuildRect("Buttons", new Vector4(0.2f, 0.8f, 0.1f, 0.25f)).AddHLayout(20, 0);
        Transform ButtonOK = Buttons.BuildRect("OK").AddButton("OK", InvertStyle, delegate {
            Debug.Log("Click OK");
            onClose?.Invoke();
            Destroy(CanvasGo.gameObject);
        });
    }

    [ContextMenu("Build Success")]
    public void SuccessTest() {
        Success();
    }

    /// <summary>
    /// Same layout as Error but green-tinted, with no close callback; OK only destroys the canvas.
    /// This is a standalone canvas, not a Window, so time keeps running.
    /// </summary>
    public void Success(string SuccessMessage = "Success") {
        BuildStyles();

        Transform CanvasGo = BuildCanvas("Success");

        Transform Back = CanvasGo.BuildRect("Back").AddImage(new Color(0f, 0.25f, 0f, 0.5f), (Sprite)null);

        Transform Frame = CanvasGo.BuildRect("SuccessWindow", UIStyleDefault.Inner_10).AddImage(RalvoVel.UIStyleDefault.Black, (Sprite)null);

        Transform Title = Frame.BuildRect("Title", new Vector4(0, 1, 0.9f, 1)).AddImage(new Color(0, 1, 0, 0.75f), (Sprite)null);
        Transform TitleText = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Success>"), InvertStyle);

        Transform Content = Frame.BuildRect("Content", new Vector4(0.1f, 0.9f, 0.3f, 0.9f)).AddText(SuccessMessage, MainStyle);

        Transform Buttons = Frame.BuildRect("Buttons", new Vector4(0.2f, 0.8f, 0.1f, 0.25f)).AddHLayout(20, 0);
        Transform ButtonOK = Buttons.BuildRect("OK").AddButton("OK", InvertStyle, delegate {
            Debug.Log("Click OK");
            Destroy(CanvasGo.gameObject);
        });
    }


    [ContextMenu("Build Loader")]
    public void BuildLoader(string requester, string customText = "" ) {
        if (Loader != null && LoaderOwner != requester) return;

        if (Loader != null && LoaderOwner == requester) {
            // GetChild(1) relies on build order: Back is child 0 and Text is child 1. Reordering
            // the rect creation below would break this lookup.
            Loader.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.GetInstance().Localize("<Loading>") + customText;
            return;
        }

        BuildStyles();

        Loader = BuildCanvas("Loader");
        LoaderOwner = requester;

        Transform Back = Loader.BuildRect("Back").AddImage(new Color(0, 0, 0, 0.85f), (Sprite)null);

        Transform Text = Loader.BuildRect("Text", new Vector4(0.1f, 0.9f, 0.5f, 0.6f)).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Loading>") + customText, MainStyle);

        Transform Rotator = Loader.BuildRect("Rotator", new Vector4(0.45f, 0.55f, 0.4f, 0.5f)).AddImage(MainStyle.HighlightColor, LoadingIcon, true, SVGImage.Type.Simple);
        Rotator.gameObject.AddComponent<Rotator>().Rotate = new Vector3(0, 0, -90);
    }

    /// <summary>
    /// Only the owner can remove the loader; any other requester, or a call when no loader exists,
    /// is a no-op.
    /// </summary>
    public void DestroyLoader(string requester) {
        if (Loader == null || LoaderOwner != requester) return;
        Destroy(Loader.gameObject);
        Loader = null;
    }

    /// <summary>
    /// Invokes onTimer after delay seconds through a coroutine. WaitForSeconds counts scaled time,
    /// so while a Window holds the time scale at zero the wait does not advance.
    /// </summary>
    void WaitFor(float delay, Action onTimer) {
        Debug.Log("Wait for " + delay);
        StartCoroutine(WaitForIE(delay, onTimer));
    }
    IEnumerator WaitForIE(float delay, Action onTimer) {
        Debug.Log("Wait start");
        yield return new WaitForSeconds(delay);
        Debug.Log("Wait end");
        onTimer?.Invoke() ;
    }

    /// <summary>
    /// Asks the player to watch an ad. Analytics records isShow 0 when the prompt appears and
    /// isShow 1 when the ad button is pressed. onSuccess runs only from the completion callback
    /// handed to ShowRewardedAD, and the prompt closes right after the ad is requested, not after
    /// it ends.
    /// </summary>
    public void RewardedWarning(string title, string text, Action onSuccess, SVGAsset icon=null, int count = 0) {
        Debug.Log("Draw rewarder confirmation");
        Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.ShowAdWarning, new AnalyticsData("isShow", 0));
        Window window = new Window(title, true);
        UIStyle TextStyle = MainStyle.Clone().SetFontSize(14).SetHighlightColor(Color.black);
        // Without an icon, the text takes the top 40% of Content. With an icon, a row showing
        // count and the icon takes the top fifth, and the text moves into the band from 0.6 to
        // 0.8.
        if (icon == null) {
            Transform Text = window.Content.BuildRect("Text", new Vector4(0.1f, 0.9f,0.6f , 1)).AddText(Singleton<LocalizationManager>.GetInstance().Localize(text), MainStyle.Clone().SetFontSize(20));
        } else {
            Transform CoinsPanel = window.Content.BuildRect("CoinsPanel", new Vector4(0.1f, 0.9f, 0.8f, 1), new Vector4(0, 0, 0, -30)).AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

            Transform CoinsText = CoinsPanel.BuildRect("CoinsText", new Vector4(0, 0, 1, 1), new Vector4(63.165f, 196.835f, -40.796f, -13.516f)).AddText(count.ToString(), MainStyle);
            Transform CoinsImage = CoinsPanel.BuildRect("CoinsImage", new Vector4(0, 0, 1, 1), new Vector4(206.835f, 236.835f, -42.156f, -12.156f)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), icon).AddLayoutElement(30, 30);

            Transform Text = window.Content.BuildRect("Text", new Vector4(0.1f, 0.9f,0.6f, 0.8f)).AddText(Singleton<LocalizationManager>.GetInstance().Localize(text), MainStyle.Clone().SetFontSize(20));
        }

        Transform Buttons = window.Content.BuildRect("Buttons", new Vector4(0.1f, 0.9f, 0.1f, 0.5f)).AddHLayout(20, 0, false);

        Transform ByAd = Buttons.BuildRect("ByAd");


        ByAd.AddImage(MainStyle.HighlightColor, ButtonSprite, Image.Type.Sliced).AddLayoutElement(200, -1, 200, -1, 0, -1);




        ByAd.BuildRect("Button", new Vector4(0.1f, 0.9f, 0.3f, 0.9f)).AddButton(Video, InvertStyle, delegate {
            Singleton<Dispather>.GetInstance().Ad.ShowRewardedAD(null, delegate {
                ViewCount++;
                onSuccess?.Invoke();
            });
            Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.ShowAdWarning, new AnalyticsData("isShow", 1));
            window.Close();
        });
        // The caption under the ad button uses TextStyle: size 14 with a black highlight.
        ByAd.BuildRect("Text", new Vector4(0.1f, 0.9f,0.1f,0.25f)).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<WatchAD>"),TextStyle);
    }

    /// <summary>
    /// Builds a message of the form: localized confirm line, newline, weapon name, localized "for",
    /// price and a question mark. For a price of 250 it ends in "250?". OK runs onSuccess and then
    /// closes. Cancel and the X button only close.
    /// </summary>
    public void PurchaseConfirmation(string title, StoreItem item, Action onSuccess) {
        Window window = new Window(title, true);
        string text = string.Empty;
        text += Singleton<LocalizationManager>.GetInstance().Localize("<ConfirmPurchase>") + "\n";
        text += item.ItemObject.WeaponName + " ";
        text += Singleton<LocalizationManager>.GetInstance().Localize("<For>") + " ";
        text += item.ItemPrice.ToString() + "?";

        // This AddText overload takes the colour, font and size explicitly: the highlight colour,
        // DefaultFont and MainStyle's size of 25.
        Transform ItemText = window.Content.BuildRect("ItemText", new Vector4(0.1f, 0.9f, 0.3f, 1)).AddText(text, MainStyle.HighlightColor, DefaultFont, MainStyle.fontsize, TextAnchor.MiddleCenter);

        Transform Buttons = window.Content.BuildRect("Buttons", new Vector4(0.1f, 0.9f, 0.1f, 0.25f)).AddHLayout(20, 0);
        Transform ButtonOK = Buttons.BuildRect("OK").AddButton(Singleton<LocalizationManager>.GetInstance().Localize("<OK>"), InvertStyle, delegate { onSuccess?.Invoke(); window.Close(); });
        Transform ButtonClose = Buttons.BuildRect("Close").AddButton(Singleton<LocalizationManager>.GetInstance().Localize("<Cancel>"), InvertStyle, delegate { window.Close(); });
    }

    /// <summary>
    /// Cleanup runs first so the arena is stopped before results are shown. The reward is computed
    /// and credited immediately, so the base amount is paid whichever button the player picks. The
    /// Window is built without a close button, so the player must leave through one of the three
    /// buttons.
    /// </summary>
    void DrawLevelEnd(OfflineShop.LevelEndType endType) {

        Cleanup();

        // For a reward of 50, 50 is credited here. A successful double reward later credits
        // another 50, for 100 in total.
        int reward = SingletonShop<OfflineShop>.GetInstance().LevelEnd(endType);
        SingletonShop<OfflineShop>.GetInstance().CreditPlayer(reward);

        string Title = string.Empty;
        string RightButton = string.Empty;
        Action RightButtonAction = null;
        Color backTint = Color.white;
        // Complete moves on to the next level. Interrupt and Die reload the current level by its
        // ID, and Die also tints the background red. Any other value leaves the title empty and
        // the right button without an action, which DrawButtons handles through ?.Invoke.
        switch (endType) {
            case OfflineShop.LevelEndType.Complete:
                Title = "<LevelCompleted>";
                RightButton = "<Next>";
                RightButtonAction = delegate { Singleton<Levels_Manager>.GetInstance().LoadNextLevel(); };
                backTint = Color.white;
                break;
            case OfflineShop.LevelEndType.Interrupt:
                Title = "<GameAborted>";
                RightButton = "<Replay>";
                RightButtonAction = delegate { Singleton<Levels_Manager>.GetInstance().LoadLevel(Singleton<Levels_Manager>.GetInstance().currentLevel.ID); };
                backTint = Color.white;
                break;
            case OfflineShop.LevelEndType.Die:
                Title = "<GameOver>";
                RightButton = "<Replay>";
                RightButtonAction = delegate { Singleton<Levels_Manager>.GetInstance().LoadLevel(Singleton<Levels_Manager>.GetInstance().currentLevel.ID); };
                backTint = Color.red;
                break;
        }

        Window window = new Window(Title, false);
        // The background shows the current level's icon stretched to the screen (preserveAspect
        // off) under the chosen tint.
        window.Back.GetComponent<Image>().sprite = Singleton<Levels_Manager>.GetInstance().currentLevel.Icon;
        window.Back.GetComponent<Image>().color = backTint;
        window.Back.GetComponent<Image>().preserveAspect = false;

        // Each helper builds into window.Content and claims its own region: statistics on the
        // left, stars and coins on the right, buttons along the bottom.
        DrawStatistics(window);
        DrawStars(window);
        DrawCoins(window,reward);
        DrawButtons(window,RightButton,RightButtonAction);
    }

    public void LevelComplete() {
        DrawLevelEnd(OfflineShop.LevelEndType.Complete);
    }
    public void LevelAborted() {
        DrawLevelEnd(OfflineShop.LevelEndType.Interrupt);
    }
    public void LevelFailed() {
        DrawLevelEnd(OfflineShop.LevelEndType.Die);
    }

    /// <summary>
    /// Switches the arena off, stops spawning and despawns everything, so no enemies stay active
    /// behind the results screen.
    /// </summary>
    private void Cleanup() {
        Singleton<Dispather>.GetInstance().Respawner.ArenaOff();
        Singleton<Dispather>.GetInstance().Respawner.StopSpawn();
        Singleton<Dispather>.GetInstance().Respawner.DespawnAll();
    }

    /// <summary>
    /// Menu loads the menu and then closes the window, which restores time if it was the last open
    /// window. Shop opens the shop on top without closing this window. The right button runs its
    /// callback and then closes.
    /// </summary>
    void DrawButtons(Window parent, string rightButtonTitle, Action rightButtonCallback) {
        Transform Buttons = parent.Content.BuildRect("Buttons", new Vector4(0, 1, 0, 0.2f), new Vector4(10, -10, 5, -10)).AddHLayout(10, new RectOffset(5, 5, 5, 5));

        Transform MenuButton = Buttons.BuildRect("MenuButton", new Vector4(0, 0, 1, 1), new Vector4(5, 305, -49.12f, -5)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgButton, false, SVGImage.Type.Sliced).AddButton(delegate {
            Singleton<Levels_Manager>.GetInstance().LoadMenu();
            parent.Close();
        });
        Transform MenuButtonText = MenuButton.BuildRect("MenuButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<MainMenu>"), InvertStyle);

        Transform ShopButton = Buttons.BuildRect("ShopButton", new Vector4(0, 0, 1, 1), new Vector4(5, 305, -49.12f, -5)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgButton, false, SVGImage.Type.Sliced).AddButton(delegate { RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop"); });
        Transform ShopButtonText = ShopButton.BuildRect("ShopButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Shop>"), InvertStyle);

        Transform ReplayButton = Buttons.BuildRect("ReplayButton", new Vector4(0, 0, 1, 1), new Vector4(315, 615, -49.12f, -5)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgButton, false, SVGImage.Type.Sliced).AddButton(delegate {
            rightButtonCallback?.Invoke();
            parent.Close();
        });
        Transform ReplayButtonText = ReplayButton.BuildRect("ReplayButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddText(Singleton<LocalizationManager>.GetInstance().Localize(rightButtonTitle), InvertStyle);
    }

    /// <summary>
    /// The title bar gets no text. The amount starts at the base reward, and the double-reward flow
    /// rewrites it.
    /// </summary>
    void DrawCoins(Window parent, int reward) {
        Transform Coins = parent.Content.BuildRect("Coins", new Vector4(0.5f, 1, 0.55f, 1), new Vector4(5, -15, 5, -10)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null, Image.Type.Sliced);

        Transform CoinsTitle = Coins.BuildRect("CoinsTitle", new Vector2(0.5f, 1), new Vector4(0, 1, 1, 1), new Vector4(0, 0, -29.99994f, 6.103516e-05f)).AddImage(new Color(0, 0, 0, 0.392f), (Sprite)null, Image.Type.Sliced);
        Transform CoinsTitleText = CoinsTitle.BuildRect("CoinsTitleText");


        Transform CoinsPanel = Coins.BuildRect("CoinsPanel", new Vector4(0, 1, 0.4f, 1), new Vector4(0, 0, 0, -30)).AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

        Transform CoinsText = CoinsPanel.BuildRect("CoinsText", new Vector4(0, 0, 1, 1), new Vector4(63.165f, 196.835f, -40.796f, -13.516f)).AddText(reward.ToString(), MainStyle);

        Transform CoinsImage = CoinsPanel.BuildRect("CoinsImage", new Vector4(0, 0, 1, 1), new Vector4(206.835f, 236.835f, -42.156f, -12.156f)).AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), this.Coins, true, SVGImage.Type.Simple).AddLayoutElement(30, 30);

        // Doubling needs three things: no earlier doubling, a rewarded ad ready, and a reward
        // above zero. A reward of 0 always shows the button greyed and disabled.
        bool isRewardAvailable = !isDoubledByReward && Singleton<Dispather>.GetInstance().Ad.isRewardedAdAvailable && reward > 0;
        Transform DoubleRewardButton = Coins.BuildRect("DoubleRewardButton", new Vector4(0.5f, 0.5f, 0.2f, 0.2f), new Vector4(-140, 140, -21.5f, 21.5f)).AddImage(isRewardAvailable ? new Color(0, 0.8627451f, 0.07843138f, 1) : Color.gray, SvgButton, false, SVGImage.Type.Sliced);
        // The success callback captures reward, CoinsText and the button. It credits reward a
        // second time, shows reward * 2, and disables the button. The Coins icon and the reward
        // are passed along, so the prompt shows the amount at stake.
        DoubleRewardButton.AddButton(delegate { RewardedWarning("<DoubleReward>", "<DoubleRewardText>", () => {
            Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.DoubleReward);
            isDoubledByReward = true;
            CoinsText.gameObject.GetComponent<TextMeshProUGUI>().text = (reward * 2).ToString();
            DoubleRewardButton.gameObject.GetComponent<Button>().interactable = false;
            isRewardAvailable = false;
            SingletonShop<OfflineShop>.GetInstance().CreditPlayer(reward);
        }
        , Singleton<RuntimeUIManager>.GetInstance().Coins, reward); });
        // With no transition, the button colour never changes with its state. The grey or green
        // chosen above stays, so after a successful doubling the button stays green but no longer
        // responds.
        DoubleRewardButton.gameObject.GetComponent<Button>().transition = Selectable.Transition.None;
        DoubleRewardButton.gameObject.GetComponent<Button>().interactable = isRewardAvailable;
        Transform DoubleRewardButtonText = DoubleRewardButton.BuildRect("DoubleRewardButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<DoubleReward>"), InvertStyle);
    }

    /// <summary>
    /// Converts the Bites count into stars: above 20 gives 1, 6 to 20 gives 2, 0 to 5 gives 3, and
    /// any negative value gives 0. For example, Bites 12 gives 2 and Bites 3 gives 3. The result is
    /// saved through SetStars before drawing.
    /// </summary>
    void DrawStars(Window parent) {

        int stars = 1;
        if (Singleton<StatisticsManager>.GetInstance().Bites <= 20)
            stars = 2;
        if (Singleton<StatisticsManager>.GetInstance().Bites <= 5)
            stars = 3;

        if (Singleton<StatisticsManager>.GetInstance().Bites < 0)
            stars = 0;

        Singleton<Levels_Manager>.GetInstance().SetStars(stars);


        Transform Stars = parent.Content.BuildRect("Stars", new Vector4(0.5f, 1, 0.2f, 0.55f), new Vector4(5, -15, 0, 0)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null, Image.Type.Sliced);


        // One star lights only the middle medal, two stars light the two sides, three light all of
        // them, and zero leaves all three black.
        Color middle = stars == 1 || stars == 3 ? MainStyle.HighlightColor : Color.black;
        Color others = stars == 2 || stars == 3 ? MainStyle.HighlightColor : Color.black;

        Transform StarMiddle = Stars.BuildRect("StarMiddle", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(-42.5f, 42.5f, -52.5f, 32.5f)).AddImage(middle, Medal, true, SVGImage.Type.Simple);
        Transform StarLeft = Stars.BuildRect("StarLeft", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(-102.5f, -17.5f, -32.5f, 52.5f)).AddImage(others, Medal, true, SVGImage.Type.Simple);
        Transform StarRight = Stars.BuildRect("StarRight", new Vector4(0.5f, 0.5f, 0.5f, 0.5f), new Vector4(17.5f, 102.5f, -32.5f, 52.5f)).AddImage(others, Medal, true, SVGImage.Type.Simple);
    }

    /// <summary>
    /// Adds seven title labels and then seven values. The grid fills columns top to bottom with two
    /// fixed columns, so the 14 children form 7 rows: titles on the left, values on the right. The
    /// value order must therefore match the title order.
    /// </summary>
    void DrawStatistics(Window parent) {

        Transform Stat = parent.Content.BuildRect("Stat", new Vector4(0, 0.5f, 0.2f, 1), new Vector4(15, -5, 0, -10)).AddImage(new Color(0, 0, 0, 0.2509804f), (Sprite)null, Image.Type.Simple);

        Transform StatTitle = Stat.BuildRect("StatTitle", new Vector2(0.5f, 1), new Vector4(0, 1, 1, 1), new Vector4(0, 0, -30, 0)).AddImage(new Color(0, 0, 0, 0.392f), (Sprite)null, Image.Type.Sliced);
        Transform StatTitleText = StatTitle.BuildRect("StatTitleText").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Statistics>"), MainStyle);

        Transform StatData = Stat.BuildRect("StatData", UIStyleDefault.FillRect, new Vector4(0, 0, 0, -30));

        Transform ShotsTitle = StatData.BuildRect("Shots").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Shots>"), MainStyle);
        Transform KillsTitle = StatData.BuildRect("Kills").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Kills>"), MainStyle);
        Transform AccuracyTitle = StatData.BuildRect("Accuracy").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Accuracy>"), MainStyle);
        Transform TimeTitle = StatData.BuildRect("Time").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Time>"), MainStyle);
        Transform HeadshotsTitle = StatData.BuildRect("Headshots").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Headshots>"), MainStyle);
        Transform ArmshotsTitle = StatData.BuildRect("Armshots").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Armshots>"), MainStyle);
        Transform LegShotsTitle = StatData.BuildRect("LegShots").AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Legshots>"), MainStyle);

        Transform ShotsTitleData = StatData.BuildRect("ShotsData").AddText(Singleton<StatisticsManager>.GetInstance().Shots.ToString(), MainStyle);
        Transform KillsData = StatData.BuildRect("KillsData").AddText(Singleton<StatisticsManager>.GetInstance().Kills.ToString(), MainStyle);
        // Accuracy is hits over shots. The headshot, arm and leg rows are also shares of total
        // shots, not of hits.
        Transform AccuracyData = StatData.BuildRect("AccuracyData").AddText(GetPercentage(Singleton<StatisticsManager>.GetInstance().Hits, Singleton<StatisticsManager>.GetInstance().Shots), MainStyle);
        Transform TimeData = StatData.BuildRect("TimeData").AddText(Singleton<StatisticsManager>.GetInstance().GetTimeAsString(), MainStyle);
        Transform HeadshotsData = StatData.BuildRect("HeadshotsData").AddText(GetPercentage(Singleton<StatisticsManager>.GetInstance().HeadShots, Singleton<StatisticsManager>.GetInstance().Shots), MainStyle);
        Transform ArmshotsData = StatData.BuildRect("ArmshotsData").AddText(GetPercentage(Singleton<StatisticsManager>.GetInstance().ArmShots, Singleton<StatisticsManager>.GetInstance().Shots), MainStyle);
        Transform LegShotsData = StatData.BuildRect("LegShotsData").AddText(GetPercentage(Singleton<StatisticsManager>.GetInstance().LegShots, Singleton<StatisticsManager>.GetInstance().Shots), MainStyle);

        var StatsGroup = StatData.gameObject.AddComponent<GridLayoutGroup>();
        StatsGroup.padding = new RectOffset(15, 0, 0, 0);
        StatsGroup.cellSize = new Vector2(150, 30);
        StatsGroup.startAxis = GridLayoutGroup.Axis.Vertical;
        StatsGroup.childAlignment = TextAnchor.MiddleCenter;
        StatsGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        StatsGroup.constraintCount = 2;

    }

    /// <summary>
    /// Casts to float so that part below full does not collapse to 0 through integer division, then
    /// truncates. For example, 2 of 3 gives 66.67, which shows as "66%". A full of 0 returns "0%"
    /// instead of dividing.
    /// </summary>
    string GetPercentage(int part, int full) {
        return (full != 0 ? (int)((float)part / full * 100f) + "%" : "0%");
    }

    #endregion

    #region Window

    /// <summary>
    /// A reusable modal: canvas, dimmed backdrop, yellow frame, localized title, optional X button
    /// and a Content area for callers to fill. Opening the first window sets time scale to 0, and
    /// closing the last one sets it back to 1.
    /// </summary>
    public class Window {

        /// <summary>
        /// Static and created on the first construction, so every Window shares this list for the
        /// pause count.
        /// </summary>
        static List<Window> windows = null;

        public Transform CanvasGo;
        public Transform Back;
        public Transform Frame;
        public Transform Title;
        public Transform TitleText;
        public Transform CloseButton;
        public Transform Content;

        /// <summary>
        /// title is used as the canvas name, as the localization key for the header, and with
        /// "Window" appended as the frame name.
        /// </summary>
        public Window(string title, bool drawClose = true) {

            // Styles are instance fields of the manager, so this nested class builds them through
            // the singleton before reading InvertStyle.
            Singleton<RuntimeUIManager>.GetInstance().BuildStyles();

            CanvasGo = BuildCanvas(title);
            Back = CanvasGo.BuildRect("Back").AddImage(new Color(0, 0, 0, 0.5f), (Sprite)null);
            Frame = CanvasGo.BuildRect(title + "Window", UIStyleDefault.Inner_10).AddImage(new Color(0.98039216f, 0.91764706f, 0.49019608f, 0.75f), (Sprite)null);

            Title = Frame.BuildRect("Title", new Vector4(0, 1, 0.9f, 1)).AddImage(UIStyleDefault.MainBack, (Sprite)null);
            TitleText = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize(title), Singleton<RuntimeUIManager>.GetInstance().InvertStyle);
            if (drawClose)
                CloseButton = Title.BuildRect("Close", new Vector4(0.9f, 1, 0, 1)).AddButton("X", Singleton<RuntimeUIManager>.GetInstance().InvertStyle, delegate { Close(); });

            Content = Frame.BuildRect("Content", new Vector4(0, 1, 0, 0.9f)).AddImage(new Color(0, 0, 0, 0.75f), (Sprite)null);
            if (windows == null)
                windows = new List<Window>();

            // Time is paused only when the first window opens; later windows stack without
            // touching it.
            if (windows.Count == 0) {
                Singleton<TimeController>.GetInstance().SetTimeScale(0f, false);
            }
            windows.Add(this);
        }

        /// <summary>
        /// The X button and the shown level-end and prompt buttons all leave through Close.
        /// Destroying CanvasGo directly would leave this window in the list and keep time paused.
        /// </summary>
        public void Close() {
            windows.Remove(this);
            if (windows.Count == 0)
                Singleton<TimeController>.GetInstance().SetTimeScale(1f, false);

            Destroy(CanvasGo.gameObject);
        }
    }

    #endregion

}
