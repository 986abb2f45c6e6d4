// Stand-in for UnityEngine.UI.Dropdown (Unity UI): options, value and onValueChanged; the list never opens; nothing draws.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's Dropdown also offers AddOptions, ClearOptions and SetValueWithoutNotify, but this
    /// stub has none of them, so the only silent way to change value is the private Set with
    /// sendCallback false.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] private List<OptionData> m_Options;

            public OptionDataList() { options = new List<OptionData>(); }

            public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [NonSerialized] private bool m_OptionsOwned;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] private bool m_OnValueChangedOwned;

        public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }

        // A clone gets its own copy of the options on first use.
        public List<OptionData> options
        {
            get
            {
                if (!m_OptionsOwned)
                {
                    OptionDataList copy = new OptionDataList();
                    if (m_Options != null && m_Options.options != null)
                        foreach (OptionData o in m_Options.options)
                            copy.options.Add(o == null ? null : new OptionData(o.text, o.image));
                    m_Options = copy;
                    m_OptionsOwned = true;
                }
                return m_Options.options;
            }
            set
            {
                m_Options = new OptionDataList();
                m_Options.options = value;
                m_OptionsOwned = true;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, ref m_OnValueChangedOwned); }
            set { m_OnValueChanged = value; m_OnValueChangedOwned = true; }
        }

        public int value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        // As Unity while playing: ignored when unchanged or when there are no options; else clamped
        // to the option indices.
        private void Set(int value, bool sendCallback = true)
        {
            if (value == m_Value || options.Count == 0)
                return;
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
                onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            OptionData data = null;
            if (options.Count > 0)
                data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            if (m_CaptionText != null)
                m_CaptionText.text = data != null && data.text != null ? data.text : "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }
    }
}
