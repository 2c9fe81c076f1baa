// Stand-in for UnityEngine.UI's Toggle and ToggleGroup (part of the plain Unity engine stand-in, see README): the
// on/off state with its event, and the group that keeps one toggle on unless it allows switching all off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                JoinGroup();
            }
        }

        internal void Set(bool _value, bool _notify)
        {
            if (m_IsOn == _value)
            {
                return;
            }
            m_IsOn = _value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                // a group that may not be left all off keeps this one on
                if (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, _notify);
                }
            }
            if (_notify)
            {
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        void JoinGroup()
        {
            if (m_Group != null && IsActive())
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this, true);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            JoinGroup();
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        /// <summary>
        /// The pointer event is ignored in this stub, so a click of any button flips the toggle;
        /// Unity's Toggle returns at once unless the left button made the click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData _eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        public void RegisterToggle(Toggle _toggle)
        {
            if (!m_toggles.Contains(_toggle))
            {
                m_toggles.Add(_toggle);
            }
        }

        internal void UnregisterToggle(Toggle _toggle)
        {
            m_toggles.Remove(_toggle);
        }

        internal bool AnyTogglesOn()
        {
            return m_toggles.Any(t => t != null && t.isOn);
        }

        /// <summary>
        /// Unlike Unity's ToggleGroup, which throws an ArgumentException for a toggle not
        /// registered with the group, this stub switches the others off without that check.
        /// </summary>
        internal void NotifyToggleOn(Toggle _toggle, bool _notify)
        {
            foreach (Toggle t in m_toggles.Where(t => t != null && t != _toggle).ToList())
            {
                t.Set(false, _notify);
            }
        }

        public void SetAllTogglesOff()
        {
            bool allowed = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            m_toggles.RemoveAll(t => t == null);
            foreach (Toggle t in m_toggles.ToList())
            {
                t.isOn = false;
            }
            m_AllowSwitchOff = allowed;
        }
    }
}
