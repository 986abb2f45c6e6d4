// Stand-in for UnityEngine.UI.Toggle (Unity UI): isOn held, onValueChanged when it changes; a click flips it; nothing draws.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();
        [NonSerialized] private bool m_OnValueChangedOwned;

        // A public field in Unity; a property here so that a clone gets its own listener list.
        public ToggleEvent onValueChanged
        {
            get { return UnityEventBase.Own(ref m_OnValueChanged, ref m_OnValueChangedOwned); }
            set { m_OnValueChanged = value; m_OnValueChangedOwned = true; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        private void Set(bool value, bool sendCallback = true)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (sendCallback)
                onValueChanged.Invoke(m_IsOn);
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            InternalToggle();
        }
    }
}
