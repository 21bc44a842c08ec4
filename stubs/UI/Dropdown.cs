// Stand-in for UnityEngine.UI.Dropdown: a list of options, the chosen index (a change calls onValueChanged) shown in captionText.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;

        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Text itemText { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        /// <summary>
        /// An index outside the options is brought to the nearest one.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                // With no options this gives 0, so the value becomes 0 and may call
                // onValueChanged; Unity leaves the value unchanged while playing when there are no
                // options.
                int v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : string.Empty;
        }
    }
}
