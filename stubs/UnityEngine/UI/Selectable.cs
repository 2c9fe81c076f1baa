// Stand-in for UnityEngine.UI's Selectable and Button (part of the plain Unity engine stand-in, see README):
// interactable state, pointer events, and Press(), the player's stand-in for a touch on a control.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // interactable itself and under every CanvasGroup that rules it
        public virtual bool IsInteractable()
        {
            return m_Interactable && CanvasGroup.Allows(transform, g => g.interactable);
        }

        public virtual void OnPointerDown(PointerEventData _eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData _eventData)
        {
        }

        // a tap on this control: pointer down, up and click, as a touch delivers them; false (and nothing sent)
        // when the touch cannot reach it or it is not interactable
        public bool Press()
        {
            if (!IsActive() || !IsInteractable() || !CanvasGroup.Allows(transform, g => g.blocksRaycasts))
            {
                return false;
            }
            PointerEventData data = new PointerEventData();
            OnPointerDown(data);
            OnPointerUp(data);
            (this as IPointerClickHandler)?.OnPointerClick(data);
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData _eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }
}
