// Stand-in for UnityEngine.UI.InputField (Unity UI): text (with character limit) and its events; no keyboard; nothing draws.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private Text m_TextComponent;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private int m_CharacterLimit = 0;
        [SerializeField] private bool m_ReadOnly = false;
        [SerializeField] private bool m_ShouldActivateOnSelect = true;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] private bool m_OnEndEditOwned;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private bool m_OnValueChangedOwned;
        [NonSerialized] private bool m_AllowInput;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public bool shouldActivateOnSelect { get { return m_ShouldActivateOnSelect; } set { m_ShouldActivateOnSelect = value; } }
        public bool isFocused { get { return m_AllowInput; } }

        // Setting a limit cuts the text already there, as in Unity.
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                if (m_CharacterLimit == value)
                    return;
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                    text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return UnityEventBase.Own(ref m_OnEndEdit, ref m_OnEndEditOwned); }
            set { m_OnEndEdit = value; m_OnEndEditOwned = true; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, ref m_OnValueChangedOwned); }
            set { m_OnValueChanged = value; m_OnValueChangedOwned = true; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            if (m_Text == value)
                return;
            if (value == null)
                value = "";
            value = value.Replace("\0", string.Empty);
            m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            if (sendCallback)
                onValueChanged.Invoke(m_Text);
            UpdateLabel();
        }

        // The label Text shows the text; the placeholder shows while it is empty.
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_AllowInput = true;
        }

        // Leaving the field sends onEndEdit with its text, as in Unity.
        public void DeactivateInputField()
        {
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (shouldActivateOnSelect)
                ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }
    }
}
