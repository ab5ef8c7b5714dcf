// Stand-in for Unity: UnityEngine.UI.Selectable and Button. No pointer events: the host presses
// a button with Press() once it has tapped it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        // The event is not copied by Instantiate (the copy would share it with the original);
        // its listener list is: a clone gets its own event over a copy of the original's
        // listeners, as Unity copies the listeners set in the Inspector.
        [NonSerialized] private ButtonClickedEvent m_OnClick;
        private List<UnityAction> m_OnClickCalls = new List<UnityAction>();

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClick == null || !ReferenceEquals(m_OnClick.m_Calls, m_OnClickCalls))
                {
                    m_OnClick = new ButtonClickedEvent();
                    m_OnClick.m_Calls = m_OnClickCalls;
                }
                return m_OnClick;
            }
            set
            {
                m_OnClick = value ?? new ButtonClickedEvent();
                m_OnClickCalls = m_OnClick.m_Calls;
            }
        }

        /// <summary>Host-only: the click of a tap. Invokes onClick when the button is active,
        /// enabled and interactable, like Unity's Button.Press.</summary>
        public void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            onClick.Invoke();
        }
    }
}
