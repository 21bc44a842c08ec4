/*
 * Builds the settings menu at start from a list of entries and wires each control to a handler
 * that saves and applies the value. Start finds the Master audio mixer, then FillSettings adds
 * dividers, sliders and toggles in display order, and ConstructMenu clones one row per entry from
 * the templates. Each handler writes into PlayerBinaryDataManager.SettingsData, and most also
 * apply the change at once to the mixer, graphics or scene objects. FillSettings must run before
 * ConstructMenu, and the Mixer field must be set before any volume handler can run.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Base for all menu entries: only description is shared, and ConstructMenu chooses the row
    /// type by testing each entry's runtime subclass.
    /// </summary>
    public class SettingsField
    {
        public string description;
    }
    /// <summary>
    /// Slider entry. minValue and maxValue become the control's range, and startValue should lie
    /// inside it because Unity clamps a slider value to its range.
    /// </summary>
    public class SettingsSlider : SettingsField
    {
        public OnValueChangedDelegate onValueChanged;
        public float minValue;
        public float maxValue;
        public float startValue;
        public bool wholenumbers;

        public SettingsSlider(string description, OnValueChangedDelegate onValueChanged = null, float minValue = 0, float maxValue = 1, float startValue = 0.5f, bool wholenumbers = false)
        {
            this.description = description;
            this.onValueChanged = onValueChanged;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.startValue = startValue;
            this.wholenumbers = wholenumbers;
        }
    }

    /// <summary>
    /// Toggle entry: startValue is the initial on or off state, and onValueToggled is called on
    /// each later change.
    /// </summary>
    public class SettingsToggle : SettingsField
    {
        public OnValueToggledDelegate onValueToggled;
        public bool startValue;

        public SettingsToggle(string description, OnValueToggledDelegate onValueToggled = null, bool startValue = false)
        {
            this.description = description;
            this.onValueToggled = onValueToggled;
            this.startValue = startValue;
        }
    }

    /// <summary>
    /// Heading entry: its description becomes a divider row, and it has no value or callback.
    /// </summary>
    public class SeetingsDivider : SettingsField
    {
        public SeetingsDivider(string description)
        {
            this.description = description;
        }
    }

    /// <summary>
    /// Rows are cloned from these templates, and each clone is parented to its template's own
    /// parent, so both templates must sit in the container the menu fills.
    /// </summary>
    public GameObject RowTemplate;
    public GameObject DividerTemplate;
    /// <summary>
    /// Shown only while auto fire is off; OnAutofireValueToggled switches it.
    /// </summary>
    public GameObject FireButton_Right;
    public GameObject RadarCamera;
    public UpdatePanelSize panel;

    /// <summary>
    /// Rows appear in the order entries are added here.
    /// </summary>
    public List<SettingsField> Fields = new List<SettingsField>();

    private AudioMixer Mixer;
    public delegate void OnValueChangedDelegate(float value);
    public delegate void OnValueToggledDelegate(bool value);

    private void Start()
    {
        var mixers = new List<AudioMixerGroup>();
        mixers.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        // A loaded mixer group named Master is required: otherwise Find returns null and reading
        // audioMixer throws before any menu is built.
        Mixer = mixers.Find(query => query.name == "Master").audioMixer;

        FillSettings();
        ConstructMenu();
    }

    private void FillSettings()
    {
        Fields.Add(new SeetingsDivider("<Graphics>"));
        // Quality is a whole-number slider from 0 to 2, so its handler only receives 0, 1 or 2.
        Fields.Add(new SettingsSlider("<Quality>", OnQualityValueChanged, 0, 2, PlayerBinaryDataManager.SettingsData.QualityLevel, true));
        Fields.Add(new SettingsToggle("<Antialiasing>", OnAAValueToggled, PlayerBinaryDataManager.SettingsData.AA));

        Fields.Add(new SeetingsDivider("<Audio>"));
        // Volume sliders run from -20 to 0, and the value goes straight to the mixer, so 0 is full
        // level and -20 the quietest setting the menu allows.
        Fields.Add(new SettingsSlider("<Music volume>", OnMusicValueChanged, -20, 0, PlayerBinaryDataManager.SettingsData.MusicLevel));
        Fields.Add(new SettingsSlider("<Sound volume>", OnSoundValueChanged, -20, 0, PlayerBinaryDataManager.SettingsData.SoundLevel));

        Fields.Add(new SeetingsDivider("<Controls>"));
        // Sensitivity is a continuous slider from 0 to 3.
        Fields.Add(new SettingsSlider("<Sensitivity>", OnSensitivityValueChanged, 0, 3, PlayerBinaryDataManager.SettingsData.SensitivityLevel));
        Fields.Add(new SettingsToggle("<Auto fire>", OnAutofireValueToggled, PlayerBinaryDataManager.SettingsData.AutoFire));

        Fields.Add(new SeetingsDivider("<Game>"));
        Fields.Add(new SettingsToggle("<Radar>", OnRadarValueToggled, PlayerBinaryDataManager.SettingsData.Radar));
        Fields.Add(new SettingsToggle("<Tutorial mode>", OnTutorialValueToggled, PlayerBinaryDataManager.SettingsData.Tutorial));
    }

    private void ConstructMenu()
    {
        foreach (var field in Fields)
        {
            // A divider entry gets the divider template. Any other entry gets a row, and the
            // slider or toggle it needs is switched on below.
            if (field is SeetingsDivider)
            {
                var row = Instantiate(DividerTemplate);
                // SetParent keeps the world transform by default, so the template's local scale is
                // copied afterwards to match the other rows.
                row.transform.SetParent(DividerTemplate.transform.parent);
                row.transform.localScale = DividerTemplate.transform.localScale;

                var name = row.GetComponentInChildren<TextMeshProUGUI>();
                name.text = Singleton<LocalizationManager>.GetInstance().Localize(field.description);
            }
            else
            {
                // The row template must contain a Slider, a Toggle and a TextMeshProUGUI; the
                // control the entry does not use is deactivated.
                var row = Instantiate(RowTemplate);
                row.transform.SetParent(RowTemplate.transform.parent);
                row.transform.localScale = RowTemplate.transform.localScale;

                var slider = row.GetComponentInChildren<Slider>();
                var toggle = row.GetComponentInChildren<Toggle>();
                var name = row.GetComponentInChildren<TextMeshProUGUI>();
                name.text = Singleton<LocalizationManager>.GetInstance().Localize(field.description);

                var sliderField = field as SettingsSlider;

                if (sliderField != null)
                {
                    // The range is set before the value because Slider clamps to its current
                    // range: a music start of -10 set against the default range of 0 to 1 would
                    // become 0.
                    slider.minValue = sliderField.minValue;
                    slider.maxValue = sliderField.maxValue;
                    slider.value = sliderField.startValue;
                    slider.wholeNumbers = sliderField.wholenumbers;

                    // The listener is added after the start value is set, so loading the saved
                    // value does not call the handler and write the settings again.
                    if (sliderField.onValueChanged != null)
                    {
                        slider.onValueChanged.AddListener(sliderField.onValueChanged.Invoke);
                    }

                    slider.gameObject.SetActive(true);
                    toggle.gameObject.SetActive(false);
                }

                var toggleField = field as SettingsToggle;

                if (toggleField != null)
                {
                    // isOn is set before the listener is added, for the same reason as with the
                    // slider.
                    toggle.isOn = toggleField.startValue;

                    if (toggleField.onValueToggled != null)
                    {
                        toggle.onValueChanged.AddListener(toggleField.onValueToggled.Invoke);
                    }

                    slider.gameObject.SetActive(false);
                    toggle.gameObject.SetActive(true);
                }
            }
        }

        // The templates are hidden only after the loop, because Instantiate copies the active
        // state and hiding them first would produce hidden rows.
        RowTemplate.SetActive(false);
        DividerTemplate.SetActive(false);
        panel.SetTransform();
        // Once every row exists, the panel is moved back to its anchor point.
        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Unlike the other handlers, this one saves and applies the value inside the callback it
    /// passes to RuntimeUIManager.AsyncCall. The lambda captures value, and the cast keeps the
    /// whole number the slider sends.
    /// </summary>
    private void OnQualityValueChanged(float value)
    {
        Singleton<RuntimeUIManager>.GetInstance().AsyncCall(() =>
        {
            PlayerBinaryDataManager.SettingsData.QualityLevel = (int) value;
            Singleton<GraphicsOptimizer>.GetInstance().Set();
        });
    }

    private void OnAAValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.AA = value;
        Singleton<GraphicsOptimizer>.GetInstance().AA(value);
    }

    /// <summary>
    /// Music and sound levels are saved and then pushed to the exposed mixer parameters Music and
    /// Sounds.
    /// </summary>
    private void OnMusicValueChanged(float value)
    {
        PlayerBinaryDataManager.SettingsData.MusicLevel = value;
        Mixer.SetFloat("Music", value);
    }

    private void OnSoundValueChanged(float value)
    {
        PlayerBinaryDataManager.SettingsData.SoundLevel = value;
        Mixer.SetFloat("Sounds", value);
    }

    /// <summary>
    /// Sensitivity and tutorial mode are only saved; nothing here applies them.
    /// </summary>
    private void OnSensitivityValueChanged(float value)
    {
        PlayerBinaryDataManager.SettingsData.SensitivityLevel = value;
    }

    /// <summary>
    /// Turning auto fire on hides the right fire button, and turning it off shows the button again.
    /// </summary>
    private void OnAutofireValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.AutoFire = value;
        FireButton_Right.SetActive(!value);
    }

    private void OnRadarValueToggled(bool value)
    {
        // The radar camera is on exactly when the radar setting is on.
        PlayerBinaryDataManager.SettingsData.Radar = value;
        RadarCamera.SetActive(value);
    }

    private void OnTutorialValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.Tutorial = value;
    }
}
