// Stand-in for UnityEngine.UI.Button (Unity UI): onClick invoked on a left click while active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub presses only on a left pointer click, while Unity's Button also presses on a
    /// submit event.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        [NonSerialized] private bool m_OnClickOwned;

        public ButtonClickedEvent onClick
        {
            get { return UnityEventBase.Own(ref m_OnClick, ref m_OnClickOwned); }
            set { m_OnClick = value; m_OnClickOwned = true; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            Press();
        }
    }
}
