/*
 * List entry that pairs a proxy item with a Toggle and reports its selection to an owning
 * ProxySelectableList. Toggle changes flow into OnSelect, which adds this entry to the owner's
 * selection or removes it. FilterByText shows or hides the entry's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameLibrary.Core.UI.Windows.Utils
{
    [RequireComponent(typeof(Toggle))]
    public abstract class ProxyListItem<T> : ProxyItem<T>
    {
        protected ProxySelectableList<T> m_owner;

        protected Toggle m_selectedToggle;

        public bool IsSelected { get { return m_selectedToggle.isOn; } }

        protected abstract bool WillBeFiltered(string text);

        private void Awake()
        {
            m_selectedToggle = GetComponent<Toggle>();
            m_selectedToggle.onValueChanged.AddListener(OnSelect);
        }

        public void SetData(ProxySelectableList<T> _owner, T _item)
        {
            // A null item leaves an empty slot whose toggle the user cannot switch.
            m_selectedToggle.interactable = (_item != null);
            // The owner is stored before the item is applied, so SetDataImpl and translation
            // already see it.
            m_owner = _owner;
            SetData(_item);
        }

        public void Select()
        {
            m_selectedToggle.isOn = true;
        }

        public void UnSelect()
        {
            m_selectedToggle.isOn = false;
        }

        protected virtual void OnSelect(bool _select)
        {
            if(_select)
            {
                if (!m_owner.AllowMultiSelection)
                {
                    // In single-selection mode the chosen entry cannot be clicked off by the user.
                    // It is released only when the owner's UnSelectOthers turns it off, which
                    // re-enters this method with false and makes it interactable again.
                    m_selectedToggle.interactable = false;
                }

                m_owner.AddSelectedItem(this);
            }
            else
            {
                m_owner.RemoveSelectedItem(this);

                if (!m_owner.AllowMultiSelection)
                {
                    m_selectedToggle.interactable = true;
                }
            }                       
        }

        public bool FilterByText(string _text)
        {
            // A true result from WillBeFiltered keeps the entry visible, and FilterList counts it
            // as shown.
            if (WillBeFiltered(_text))
            {
                gameObject.SetActive(true);
                return true;
            }
            else
            {
                gameObject.SetActive(false);
                return false;
            }
        }
    }
}
