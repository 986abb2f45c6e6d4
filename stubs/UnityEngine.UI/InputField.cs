// Stand-in for UnityEngine.UI.InputField (Unity UI): text and its events; no keyboard; nothing draws.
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

        [SerializeField] private bool m_ShouldActivateOnSelect = true;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] private bool m_OnEndEditOwned;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private bool m_OnValueChangedOwned;
        [NonSerialized] private bool m_AllowInput;

        public bool shouldActivateOnSelect { get { return m_ShouldActivateOnSelect; } set { m_ShouldActivateOnSelect = value; } }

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

        private void SetText(string value, bool sendCallback)
        {
            if (m_Text == value)
                return;
            if (value == null)
                value = "";
            // This stub removes only null characters, while Unity's InputField also drops line
            // breaks and tabs on a single-line field, runs character validation and cuts the text
            // to characterLimit.
            value = value.Replace("\0", string.Empty);
            m_Text = value;
            if (sendCallback)
                onValueChanged.Invoke(m_Text);
        }

        public void ActivateInputField()
        {
            // Unity also refuses to activate when the field has no text component or font, and
            // this stub needs neither.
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
