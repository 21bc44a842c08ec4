/*
 * Builds Unity UI hierarchies through chained extension calls on Transform. BuildCanvas creates
 * the root, BuildRect adds child RectTransforms, and the Add* methods attach images, text,
 * controls and layout groups. Most methods return the Transform they were called on so calls can
 * be chained, but AddScroll returns its content child instead. Colours, font, size and alignment
 * come from a UIStyle, which falls back to a fresh default instance when null is passed. Anchor
 * and offset rectangles are packed into Vector4 as (minX, maxX, minY, maxY), and the shared
 * presets live in UIStyleDefault.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;

namespace RalvoVel
{
    public static class UIExtensions
    {                                                                                                                       
        #region Canvasses
        /// <summary>
        /// Creates a new overlay canvas and returns its transform; it also creates an EventSystem
        /// when none exists, because without one the raycaster's clicks are never dispatched.
        /// </summary>
        public static Transform BuildCanvas(string canvasname = "Canvas")                                                      //Construit un Canvas                                               
        {
            GameObject result = new GameObject(canvasname);                                                                    
            // Scans every existing Canvas so the new one can be stacked above all of them.
            Canvas[] oldCanvases = Object.FindObjectsOfType<Canvas>();
            // Starts at 0, so with no canvases, or only canvases at or below zero, the new canvas
            // gets sortingOrder 1; with canvases at 3 and 7 it gets 8.
            int z = 0;
            foreach (Canvas current in oldCanvases)
            {
                z = Mathf.Max(z, current.sortingOrder);
            }
            Canvas canvas = result.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = z + 1;
            CanvasScaler scaler = result.AddComponent<CanvasScaler>();
            // Scales against an 800x480 reference; a match value of 0.5 weights width and height
            // equally, so the UI keeps its proportions across aspect ratios.
            scaler.referenceResolution = new Vector2(800 , 480);
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.matchWidthOrHeight = 0.5f;
            GraphicRaycaster raycaster = result.AddComponent<GraphicRaycaster>();
            // The check is by object name only, so an EventSystem under a different name would not
            // be detected and a second one would be created.
            if (GameObject.Find("EventSystem") == null)
            {
                GameObject eventsystem = new GameObject("EventSystem");
                EventSystem system = eventsystem.AddComponent<EventSystem>();
                StandaloneInputModule module = eventsystem.AddComponent<StandaloneInputModule>();
            }
            return result.transform;
        }
        #endregion
        #region Contener
        /// <summary>
        /// Creates a named child of parent and returns its RectTransform typed as Transform.
        /// Anchors and Offsets are both read as (minX, maxX, minY, maxY); for example FillRect
        /// (0,1,0,1) with ZeroOffset stretches the child over the whole parent.
        /// </summary>
        public static Transform BuildRect(this Transform parent, string name, Vector4 Anchors, Vector4 Offsets)                //Cree un cadre graphique
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent, false);
            // Adding RectTransform replaces the plain Transform, so g.transform returned below is
            // a RectTransform; callers rely on this when they cast with "as RectTransform".
            RectTransform rect = g.AddComponent<RectTransform>();
            rect.anchorMax = new Vector2(Anchors.y, Anchors.w);
            rect.anchorMin = new Vector2(Anchors.x, Anchors.z);
            // Offsets are pixel distances from the anchor points: offsetMin moves the lower-left
            // corner and offsetMax moves the upper-right corner.
            rect.offsetMax = new Vector2(Offsets.y, Offsets.w);
            rect.offsetMin = new Vector2(Offsets.x, Offsets.z);
            return g.transform;
        }
        public static Transform BuildRect(this Transform parent, string name, Vector4? Anchors = null)
        {
            return parent.BuildRect(name, Anchors ?? UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
        }
        /// <summary>
        /// Same as the overload above, but the pivot is set first; the pivot is the point the rect
        /// scales and rotates around.
        /// </summary>
        public static Transform BuildRect(this Transform parent, string name, Vector2 pivot, Vector4 Anchors, Vector4 Offsets)      //identique, avec pivot
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent, false);
            RectTransform rect = g.AddComponent<RectTransform>();
            rect.pivot = pivot;
            rect.anchorMax = new Vector2(Anchors.y, Anchors.w);
            rect.anchorMin = new Vector2(Anchors.x, Anchors.z);
            rect.offsetMax = new Vector2(Offsets.y, Offsets.w);
            rect.offsetMin = new Vector2(Offsets.x, Offsets.z);
            return g.transform;
        }

        #endregion
        #region UI Element
        /// <summary>
        /// Tints and assigns a sprite on t's own GameObject. preserveAspect is always on, so
        /// non-square sprites are letterboxed inside the rect instead of stretched.
        /// </summary>
        public static Transform AddImage(this Transform t, Color color, Sprite sprite = null, Image.Type type = Image.Type.Simple)      //Ajoute un element d'image
        {
            Image img = t.gameObject.AddComponent<Image>();
            img.color = color;
            img.sprite = sprite;
            img.preserveAspect = true;
            img.type = type;
            return t;
        }
        /// <summary>
        /// SVG counterpart of AddImage; here the caller decides whether aspect is preserved.
        /// </summary>
        public static Transform AddImage(this Transform t, Color color, SVGImporter.SVGAsset sprite, bool preserveaspect = true, SVGImporter.SVGImage.Type slicingType = SVGImporter.SVGImage.Type.Simple)      //Ajoute un element d'image
        {
            SVGImporter.SVGImage img = t.gameObject.AddComponent<SVGImporter.SVGImage>();
            img.color = color;
            img.vectorGraphics = sprite;
            img.preserveAspect = preserveaspect;
            img.type = slicingType;
            return t;
        }

        /// <summary>
        /// Adds auto-sizing TextMeshPro text to t using the style's HighlightColor, font, size and
        /// alignment. t must be a RectTransform, such as one returned by BuildRect; otherwise the
        /// cast yields null and the size read throws.
        /// </summary>
        public static Transform AddText(this Transform t, string text, UIStyle style = null) 
        {
            if (style == null) style = new UIStyle();
            // The size is saved before the component is added and written back at the end, so the
            // rect keeps the size it had on entry.
            Vector2 sizeDelta = (t as RectTransform).sizeDelta;
            TextMeshProUGUI tmpro = t.gameObject.AddComponent<TextMeshProUGUI>();
            tmpro.color = style.HighlightColor;
            // When the style has no font, the TextMeshPro component keeps whatever font it starts
            // with.
            if (style.MainFont != null) tmpro.font = style.MainFont;
            tmpro.enableAutoSizing = true;
            // Auto sizing lets the text shrink to fit: with fontsize 14 the rendered size ranges
            // from 14 down to 1, and never grows above 14.
            tmpro.fontSizeMin = 1;
            tmpro.fontSizeMax = style.fontsize;
            tmpro.fontSize= style.fontsize;
            tmpro.alignment = GetAligmentFromTextObject(style.tAnchor);

            // The object is switched off and on after every property is set and before the text is
            // assigned.
            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            tmpro.text = text;
            (t as RectTransform).sizeDelta = sizeDelta;
            return t;

        }
        /// <summary>
        /// Legacy Unity Text version of AddText with explicit parameters. Unlike the TextMeshPro
        /// versions, it does not restore the rect size afterwards.
        /// </summary>
        public static Transform AddTextLegacy(this Transform t, string text, Color color, Font font, int fontSize, TextAnchor alignment)
        {
            Text ut = t.gameObject.AddComponent<Text>();
            ut.color = color;
            ut.font = font;
            
            // Best fit shrinks the text from fontSize down to 1 so it fits the rect.
            ut.alignByGeometry = true;
            ut.resizeTextForBestFit = true;        
            ut.resizeTextMinSize = 1;
            ut.resizeTextMaxSize = fontSize;
            ut.fontSize = fontSize;
            ut.alignment = alignment;

            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            ut.text = text;
            return t;
        }
        /// <summary>
        /// Same as the style-based AddText, but with explicit colour, font, size and alignment; the
        /// font is always assigned, even when null.
        /// </summary>
        public static Transform AddText(this Transform t, string text, Color color, TMP_FontAsset font, int fontSize, TextAnchor alignment)
        {
            Vector2 sizeDelta = (t as RectTransform).sizeDelta;
            TextMeshProUGUI tmpro = t.gameObject.AddComponent<TextMeshProUGUI>();
            tmpro.color = color;
            tmpro.font = font;

            tmpro.enableAutoSizing = true;
            tmpro.fontSizeMin = 1;
            tmpro.fontSizeMax = fontSize;
            tmpro.fontSize = fontSize;
            // The Unity TextAnchor is translated into the TextMeshPro alignment enum by
            // GetAligmentFromTextObject.
            tmpro.alignment = GetAligmentFromTextObject(alignment);

            t.gameObject.SetActive(false);
            t.gameObject.SetActive(true);
            tmpro.text = text;
            (t as RectTransform).sizeDelta = sizeDelta;
            return t;
        }
        #endregion
        #region UI Behaviors
        /// <summary>
        /// Builds a text button: t gets a BackgroundColor image and a Button, and a child named
        /// "Text" inset by Inner_10 holds the label.
        /// </summary>
        public static Transform AddButton(this Transform t, string text, UIStyle style = null, UnityAction onClick = null)       //Ajoute un bouton de base
        {
            if (style == null) style = new UIStyle();
            // The (Sprite)null cast chooses the Sprite overload of AddImage; a bare null would be
            // ambiguous against the SVG overload.
            t.AddImage(style.BackgroundColor, (Sprite)null);
            Button button = t.gameObject.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            // Inner_10 anchors the label from 0.1 to 0.9 on both axes, so it sits 10% in from
            // every edge of the button and is auto-sized inside that area.
            BuildRect(t,"Text", UIStyleDefault.Inner_10, UIStyleDefault.ZeroOffset).AddText(text, style);
            return t;
        }
        /// <summary>
        /// Image button: the sprite is tinted with the style's HighlightColor rather than
        /// BackgroundColor, and it uses the given image type.
        /// </summary>
        public static Transform AddButton(this Transform t, Sprite image, UIStyle style = null, UnityAction onClick = null, Image.Type type = Image.Type.Simple)       //Ajoute un bouton avec motif
        {
            if (style == null) style = new UIStyle();
            t.AddImage(style.HighlightColor, image, type);
            Button button = t.gameObject.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        /// <summary>
        /// Plain coloured button with no sprite, filled with HighlightColor.
        /// </summary>
        public static Transform AddButton(this Transform t, UIStyle style = null, UnityAction onClick = null)       //Ajoute un bouton sans motif
        {
            if (style == null) style = new UIStyle();
            t.AddImage(style.HighlightColor, (Sprite)null);
            Button button = t.gameObject.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        public static Transform AddButton(this Transform t, SVGImporter.SVGAsset image, UIStyle style = null, UnityAction onClick = null)       //Ajoute un bouton avec motif
        {
            if (style == null) style = new UIStyle();
            t.AddImage(style.HighlightColor, image, true, SVGImporter.SVGImage.Type.Simple);
            Button button = t.gameObject.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        /// <summary>
        /// Adds only the Button behaviour and no graphic, so it suits objects that already have an
        /// Image, or one added later.
        /// </summary>
        public static Transform AddButton(this Transform t, UnityAction onClick = null)       //Déclare le composant bouton
        {            
            Button button = t.gameObject.AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        /// <summary>
        /// The interactable flag is set before the listener is attached; a non-interactable button
        /// keeps its listener but does not fire it until it is enabled.
        /// </summary>
        public static Transform AddButton(this Transform t, bool isInteractable, UnityAction onClick = null)       //Déclare le composant bouton, avec etat initial
        {
            Button button = t.gameObject.AddComponent<Button>();
            button.interactable = isInteractable;
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        /// <summary>
        /// Same as the overload above, and also replaces the button's colour tint block.
        /// </summary>
        public static Transform AddButton(this Transform t, bool isInteractable, UnityEngine.UI.ColorBlock colors, UnityAction onClick = null)       //Déclare le composant bouton, avec etat initial
        {
            Button button = t.gameObject.AddComponent<Button>();
            button.interactable = isInteractable;
            button.colors = colors;
            if (onClick != null) button.onClick.AddListener(onClick);
            return t;
        }
        /// <summary>
        /// Builds a slider on t: a "Background" child, a "Fill" child wired as fillRect and,
        /// optionally, a "Handle" child. All are direct children of t and both rects start at full
        /// size.
        /// </summary>
        public static Transform AddSlider(this Transform t, float minValue = 0, float maxValue = 1, float value = 0, bool hasHandle = true, UIStyle style = null, UnityAction<float> onValueChanged = null)  //Ajoute Un slider constructible
        {
            if (style == null) style = new UIStyle();
            // The background rect is only drawn; it is not handed to the slider.
            t.BuildRect("Background", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(style.BackgroundColor, (Sprite)null);
            Slider slider = t.gameObject.AddComponent<Slider>();
            RectTransform fill = t.BuildRect("Fill", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(style.ForegroundColor, (Sprite)null) as RectTransform;
            slider.fillRect = fill;
            if (hasHandle)
            {
                // Anchors (0,0,0,1) pin the handle to the left edge at full height. Offsets
                // (-17.5, 17.5, -5, 5) make it 35 px wide, centred on that edge, and 5 px taller
                // than the track at both top and bottom.
                RectTransform handle = t.BuildRect("Handle", new Vector4(0,0,0,1), new Vector4(-17.5f, 17.5f, -5, 5)).AddImage(style.HighlightColor, (Sprite)null) as RectTransform;
                slider.handleRect = handle;
            }
            // Transition None means pointer states do not recolour the graphics.
            slider.transition = Selectable.Transition.None;
            // The range is set before the value so the value is clamped against the new range.
            // Example: min 0, max 10, value 5 stays 5, whereas setting the value while the max was
            // still 1 would clamp it to 1.
            slider.minValue = minValue;
            slider.maxValue = maxValue;
            slider.value = value;
            // The listener is attached after the initial value is set, so building the slider does
            // not fire the callback.
            if (onValueChanged != null) slider.onValueChanged.AddListener(onValueChanged);
            return t;
        }
        /// <summary>
        /// Builds a toggle: a "Background" child of t holding a "Handle" child, both full size,
        /// with the handle's Image used as the on-state graphic.
        /// </summary>
        public static Transform AddCheckbox(this Transform t, bool isOn = false, UIStyle style = null, UnityAction<bool> onValueChanged = null)        //Ajoute une case à cocher
        {
            if (style == null) style = new UIStyle();
            // The chain nests Handle inside Background, since BuildRect returns the new child and
            // AddImage returns that same child.
            Transform handle = t.BuildRect("Background", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(style.BackgroundColor, (Sprite)null)
                .BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
                .AddImage(style.HighlightColor, (Sprite)null);
            Toggle toggle = t.gameObject.AddComponent<Toggle>();
            // The Image added just above is fetched back so the toggle can show or hide it
            // according to isOn.
            toggle.graphic = handle.gameObject.GetComponent<Image>();
            toggle.isOn = isOn;
            toggle.transition = Selectable.Transition.None;
            // As with the slider, the listener is added after isOn is set, so no callback fires
            // during construction.
            if(onValueChanged != null) toggle.onValueChanged.AddListener(onValueChanged);
            return t;
        }
        /// <summary>
        /// Builds a ScrollRect on t with a masked viewport and vertical and horizontal scrollbars.
        /// It returns the content rect, not t, so callers add their children to the returned
        /// transform.
        /// </summary>
        public static Transform AddScroll(this Transform t, float contentsize, bool vscroll = true, bool hscroll = true, UIStyle style = null)     //Ajoute une zone scrollable
        {
            if (style == null) style = new UIStyle();
            ScrollRect scroll = t.gameObject.AddComponent<ScrollRect>();
            Transform viewport = t.BuildRect("Viewport", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
            viewport.AddImage(style.BackgroundColor, (Sprite)null);
            // With showMaskGraphic off, the viewport image only defines the clipping area and is
            // not drawn, so its BackgroundColor is not visible.
            viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;
            // Anchors (0,1,1,1) pin the content to the top edge and stretch it across the width.
            // Offsets give a 10 px inset on the left and right and a height of exactly
            // contentsize; for example, 300 gives a 300 px tall strip that is 20 px narrower than
            // the viewport.
            Transform content = viewport.BuildRect("Content", new Vector4(0, 1, 1, 1), new Vector4(10, -10, 0, contentsize));
            // Anchored to the right edge at full height; the ±17.5 offsets make the bar 35 px
            // wide, centred on that edge.
            Transform vScroll = t.BuildRect("VScroll", new Vector4(1, 1, 0, 1), new Vector4(-17.5f, 17.5f, 0, 0));
            vScroll.AddImage(style.ForegroundColor, (Sprite)null);
            Scrollbar vscrollbar = vScroll.gameObject.AddComponent<Scrollbar>();
            vscrollbar.direction = Scrollbar.Direction.BottomToTop;
            vscrollbar.transition = Selectable.Transition.None;

            // The handle fills its bar's rect, and the Scrollbar resizes it according to the
            // visible fraction.
            Transform vScrollHandle = vScroll.BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
            vScrollHandle.AddImage(style.ForegroundColor, (Sprite)null);
            vscrollbar.handleRect = vScrollHandle as RectTransform;

            // Anchored to the bottom edge at full width; the ±17.5 offsets make the bar 35 px
            // high, centred on that edge.
            Transform hScroll = t.BuildRect("HScroll", new Vector4(0, 1, 0, 0), new Vector4(0, 0, -17.5f, 17.5f));
            hScroll.AddImage(style.ForegroundColor, (Sprite)null);
            Scrollbar hscrollbar = hScroll.gameObject.AddComponent<Scrollbar>();
            hscrollbar.direction = Scrollbar.Direction.LeftToRight;
            hscrollbar.transition = Selectable.Transition.None;

            Transform hScrollHandle = hScroll.BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
            hScrollHandle.AddImage(style.ForegroundColor, (Sprite)null);
            hscrollbar.handleRect = hScrollHandle as RectTransform;

            scroll.content = content as RectTransform;
            scroll.verticalScrollbar = vscrollbar;
            scroll.horizontalScrollbar = hscrollbar;
            scroll.viewport = viewport as RectTransform;
            // With AutoHideAndExpandViewport, a bar hides when the content fits and the viewport
            // grows into the space it leaves.
            scroll.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
            scroll.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
            scroll.vertical = vscroll;
            scroll.horizontal = hscroll;
            // Both values are set after the ScrollRect is wired to the bars; for a BottomToTop
            // bar, 1 is the top end.
            vscrollbar.value = 1;
            hscrollbar.value = 1;
            return content;
        }
        #endregion
        #region Layout
        /// <summary>
        /// Adds a LayoutElement and sets only the sizes the caller passes. -1 is the "leave unset"
        /// sentinel: the test v + 1 &gt; Epsilon accepts any value above -1, so
        /// AddLayoutElement(prew: 120) sets only preferredWidth to 120, and any value of -1 or
        /// below is ignored.
        /// </summary>
        public static Transform AddLayoutElement(this Transform t, float minw = -1f, float minHeight = -1f, float prew = -1f, float preferredHeight = -1f, float flexibleWidth = -1f, float flexibleHeight = -1f)//Ajoute un composant layout
        {
            LayoutElement e = t.gameObject.AddComponent<LayoutElement>();
            if (minw + 1 > Mathf.Epsilon) e.minWidth = minw;
            if (minHeight + 1 > Mathf.Epsilon) e.minHeight = minHeight;
            if (prew + 1 > Mathf.Epsilon) e.preferredWidth = prew;
            if (preferredHeight + 1 > Mathf.Epsilon) e.preferredHeight = preferredHeight;
            if (flexibleWidth + 1 > Mathf.Epsilon) e.flexibleWidth = flexibleWidth;
            if (flexibleHeight + 1 > Mathf.Epsilon) e.flexibleHeight = flexibleHeight;
            return t;
        }
        /// <summary>
        /// Horizontal layout with equal padding on all four sides; offset 8 gives 8 px of padding
        /// at the left, right, top and bottom.
        /// </summary>
        public static Transform AddHLayout(this Transform t, int space, int offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)  //Initialise un layout Horizontal
        {
            HorizontalLayoutGroup g = t.gameObject.AddComponent<HorizontalLayoutGroup>();
            g.spacing = space;
            g.childForceExpandWidth = expandw;
            g.childForceExpandHeight = expandh;
            g.childAlignment = alignement;
            g.padding = new RectOffset(offset, offset, offset, offset);
            return t;
        }
        /// <summary>
        /// Same as the overload above, but the given RectOffset object is assigned as the padding,
        /// so separate left, right, top and bottom values are possible.
        /// </summary>
        public static Transform AddHLayout(this Transform t, int space, RectOffset offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)  //Initialise un layout Horizontal
        {
            HorizontalLayoutGroup g = t.gameObject.AddComponent<HorizontalLayoutGroup>();
            g.spacing = space;
            g.childForceExpandWidth = expandw;
            g.childForceExpandHeight = expandh;
            g.childAlignment = alignement;
            g.padding = offset;
            return t;
        }
        /// <summary>
        /// Vertical layout with equal padding on all four sides, with the same parameters as
        /// AddHLayout.
        /// </summary>
        public static Transform AddVLayout(this Transform t, int space, int offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)    //Initialise un layout Vertical
        {
            VerticalLayoutGroup g = t.gameObject.AddComponent<VerticalLayoutGroup>();
            g.spacing = space;
            g.childForceExpandWidth = expandw;
            g.childForceExpandHeight = expandh;
            g.childAlignment = alignement;
            g.padding = new RectOffset(offset, offset, offset, offset);
            return t;
        }
        /// <summary>
        /// Vertical layout that takes the given RectOffset as its padding.
        /// </summary>
        public static Transform AddVLayout(this Transform t, int space, RectOffset offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)  //Initialise un layout Vertical
        {
            VerticalLayoutGroup g = t.gameObject.AddComponent<VerticalLayoutGroup>();
            g.spacing = space;
            g.childForceExpandWidth = expandw;
            g.childForceExpandHeight = expandh;
            g.childAlignment = alignement;
            g.padding = offset;
            return t;
        }
        #endregion
        #region Functions

        /// <summary>
        /// Maps a legacy vertical wrap mode to a TextMeshPro overflow mode: Truncate stays Truncate
        /// and every other mode becomes Overflow.
        /// </summary>
        static TextOverflowModes GetOverflowMode(VerticalWrapMode verticalOverflow)
        {
            if (verticalOverflow == VerticalWrapMode.Truncate)
                return TextOverflowModes.Truncate;
            else
                return TextOverflowModes.Overflow;
        }

        /// <summary>
        /// Translates each of the nine TextAnchor values to its TextMeshPro equivalent, with middle
        /// rows mapped to Midline alignment. Any other value falls back to Center.
        /// </summary>
        private static TMPro.TextAlignmentOptions GetAligmentFromTextObject(TextAnchor alignment)
        {
            if (alignment == TextAnchor.UpperLeft) return TMPro.TextAlignmentOptions.TopLeft;
            if (alignment == TextAnchor.UpperCenter) return TMPro.TextAlignmentOptions.Top;
            if (alignment == TextAnchor.UpperRight) return TMPro.TextAlignmentOptions.TopRight;
            if (alignment == TextAnchor.MiddleCenter) return TMPro.TextAlignmentOptions.Center;
            if (alignment == TextAnchor.MiddleLeft) return TMPro.TextAlignmentOptions.MidlineLeft;
            if (alignment == TextAnchor.MiddleRight) return TMPro.TextAlignmentOptions.MidlineRight;
            if (alignment == TextAnchor.LowerLeft) return TMPro.TextAlignmentOptions.BottomLeft;
            if (alignment == TextAnchor.LowerCenter) return TMPro.TextAlignmentOptions.Bottom;
            if (alignment == TextAnchor.LowerRight) return TMPro.TextAlignmentOptions.BottomRight;
            return TMPro.TextAlignmentOptions.Center;
        }
        #endregion
    }

    /// <summary>
    /// Shared presets. The fields are static and not read-only, so assigning one changes it for
    /// every later caller. The Vector4 rectangles use BuildRect's (minX, maxX, minY, maxY) packing.
    /// </summary>
    public static class UIStyleDefault
    {
        public static Color Black = new Color(0, 0, 0, 1);
        public static Color BlackBack = new Color(0, 0, 0, 0.5f);
        public static Color WhiteBack = new Color(1, 1, 1, 0.5f);
        public static Color White = new Color(1, 1, 1, 1);        
        public static Color Main = new Color(0.980392156862745f, 0.862745098039216f, 0.0784313725490196f, 1);        
        public static Color MainBack = new Color(0.980392156862745f, 0.862745098039216f, 0.0784313725490196f, 0.588235294117647f);
        /// <summary>
        /// Zero offsets make a child's edges sit exactly on its anchors.
        /// </summary>
        public static Vector4 ZeroOffset = new Vector4(0, 0, 0, 0);
        public static Vector4 FillRect = new Vector4(0,1,0,1);
        /// <summary>
        /// Inner_10, Inner_20 and Inner_30 inset a child by 10%, 20% and 30% of the parent on every
        /// side; Inner_20, for example, leaves the middle 60% in each direction.
        /// </summary>
        public static Vector4 Inner_10 = new Vector4(0.1f,0.9f, 0.1f, 0.9f);
        public static Vector4 Inner_20 = new Vector4(0.2f,0.8f, 0.2f, 0.8f);
        public static Vector4 Inner_30 = new Vector4(0.3f,0.7f, 0.3f, 0.7f);
    }

    /// <summary>
    /// Mutable style shared by the builder methods. Its defaults equal the Black, MainBack and
    /// White presets, with a 14 pt maximum font size and centred alignment.
    /// </summary>
    public class UIStyle
    {
        public Color BackgroundColor = new Color(0, 0, 0, 1);
        public Color ForegroundColor = new Color(0.980392156862745f, 0.862745098039216f, 0.0784313725490196f, 0.588235294117647f);
        public Color HighlightColor = new Color(1, 1, 1, 1);
        /// <summary>
        /// Left null by default, which makes AddText keep the text component's own font.
        /// </summary>
        public TMP_FontAsset MainFont;
        public int fontsize = 14;
        public TextAnchor tAnchor = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Fluent helpers for UIStyle. Every setter changes the style in place and returns the same
    /// instance, so a style passed to several builders should be cloned before being changed.
    /// </summary>
    public static class UIStyleTools
    {
        /// <summary>
        /// Makes a field-by-field copy. Colours and the other value fields are copied, while the
        /// font asset reference is shared between the original and the copy.
        /// </summary>
        public static UIStyle Clone(this UIStyle style)
        {
            return new UIStyle { BackgroundColor = style.BackgroundColor, 
                ForegroundColor = style.ForegroundColor, 
                HighlightColor = style.HighlightColor,
                MainFont = style.MainFont,
                fontsize = style.fontsize,
                tAnchor = style.tAnchor
            };
        }
        /// <summary>
        /// BackgroundColor is used by text button fills, slider and checkbox backgrounds, and the
        /// scroll viewport.
        /// </summary>
        public static UIStyle SetBackColor(this UIStyle style, Color back)
        {
            style.BackgroundColor = back;
            return style;
        }
        /// <summary>
        /// ForegroundColor is used by the slider fill and by the scrollbars and their handles.
        /// </summary>
        public static UIStyle SetFrontColor(this UIStyle style, Color front)
        {
            style.ForegroundColor = front;
            return style;
        }
        /// <summary>
        /// HighlightColor is used as the text colour, to tint image buttons, and for the slider
        /// handle and checkbox mark.
        /// </summary>
        public static UIStyle SetHighlightColor(this UIStyle style, Color high)
        {
            style.HighlightColor = high;
            return style;
        }
        public static UIStyle SetFont(this UIStyle style, TMP_FontAsset font)
        {
            style.MainFont = font;
             return style;
        }
        /// <summary>
        /// The size becomes the upper bound for auto-sized text, not a fixed size.
        /// </summary>
        public static UIStyle SetFontSize(this UIStyle style, int size)
        {
            style.fontsize = size;
             return style;
        }
        public static UIStyle SetAlignement(this UIStyle style, TextAnchor alignement)
        {
            style.tAnchor = alignement;
             return style;
        }
    }
}
