/*
 * Abstract list view that shows items of type T from a CacheList as prefab-based ProxyListItem
 * rows, with search filtering, select-all buttons and single or multi selection. Awake pre-creates
 * rows. OnEnable finds the UI backend addon, has the subclass build the cache and subscribes to
 * its populate event, and Start requests a populate. OnHandleItems then refills rows by index and
 * destroys or hides the surplus. Rows report toggle changes through AddSelectedItem and
 * RemoveSelectedItem, which keep m_selecteds, the count event and both buttons in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Addons.Utils;
using GameLibrary.Core.Utils;
using GameLibrary.Core.UI.Localization;

namespace GameLibrary.Core.UI.Windows.Utils
{
    public abstract class ProxySelectableList<T> : BaseSelectableList
    {
        public RectTransform ItemsParentPanel;
        public GameObject ProxyUI_Prefab;
        public GameObject NoItemsText;
        public InputField SearchInputField;
        public Button SelectAllButton;
        public Button UnSelectAllButton;

        /// <summary>
        /// Number of rows built in Awake. When it is zero, surplus rows are destroyed after each
        /// populate; otherwise they are kept hidden for reuse.
        /// </summary>
        public int PreCreateCount;

        public abstract bool AllowMultiSelection { get; }

        protected UIBackendAddon m_theAddon;

        protected abstract CacheList<T> CreateCachedItemList(GameLibrary.Core.Addons.Addon owner);
        protected abstract ProxyListItem<T> GetProxyComponent(GameObject _go);
        protected abstract void SelectDefaultItems();

        protected List<ProxyListItem<T>> m_items;
        /// <summary>
        /// Rows currently switched on, in the order they were added; each row appears at most once.
        /// </summary>
        protected List<ProxyListItem<T>> m_selecteds;

        protected CacheList<T> m_cache;

        public ProxyListItem<T>[] GetSelectedItems 
        { 
            get { return m_selecteds.ToArray(); }
        }

        protected ProxyListItem<T>[] GetAllItems
        {
            get { return m_items.ToArray(); }
        }

        public void FilterList()
        {
            string text = ((SearchInputField != null) ? SearchInputField.text : string.Empty);
            int _activeCount = 0;
            
            foreach (var item in m_items)
            {
                if (item.FilterByText(text))
                {
                    ++_activeCount;
                }
            }

            // A true argument forces the no-items text on. With false, ShowNoItems hides the text
            // whenever any row exists.
            ShowNoItems(_activeCount == 0);
        }

        public void SelectAll()
        {
            if (!AllowMultiSelection) return;

            foreach (var item in m_items)
            {
                if (!item.IsSelected) item.Select();
            }

            // Each Select fires the row's OnSelect and then AddSelectedItem, which enables both
            // buttons; this final call then disables select-all.
            UpdateButtons(false, true);
        }

        public void UnSelectAll()
        {
            foreach (var item in m_items)
            {
                if (item.IsSelected) item.UnSelect();
            }

            UpdateButtons(true, false);
        }

        public void UnSelectOthers(ProxyListItem<T> _item)
        {
            foreach (var item in m_items)
            {
                if (item != _item)
                {
                    if (item.IsSelected) item.UnSelect();
                }
            }

            UpdateButtons(true, true);
        }

        public void AddSelectedItem(ProxyListItem<T> _item)
        {
            // In single-selection mode the other rows are switched off first. Each of them
            // re-enters RemoveSelectedItem through its toggle, so the list is empty before this
            // row is added.
            if (!AllowMultiSelection) UnSelectOthers(_item);

            // Repeated reports of the same row change neither the list nor the count event.
            if (m_selecteds.Contains(_item)) return;

            m_selecteds.Add(_item);
            OnSelectedCountChangedEvent.Invoke(m_selecteds.Count);
            UpdateButtons(true, true); 
        }

        public void RemoveSelectedItem(ProxyListItem<T> _item)
        {
            if (!m_selecteds.Contains(_item)) return;

            m_selecteds.Remove(_item);
            OnSelectedCountChangedEvent.Invoke(m_selecteds.Count);

            // Select-all stays enabled unless every row is selected, and unselect-all stays
            // enabled while any row is. Example: with 4 rows and 2 selected, removing one gives
            // (true, true); removing the last one gives (true, false).
            UpdateButtons(m_selecteds.Count != m_items.Count, m_selecteds.Count > 0);
        }

        public void Refresh()
        {
            // Any populated items reach OnHandleItems through the cache's populate event, which is
            // subscribed in RegisterEvents.
            m_cache.RequestPopulateList(true);
        }

        /// <summary>
        /// The count event fires even when SelectDefaultItems leaves the selection unchanged.
        /// </summary>
        public virtual void ResetSelection()
        {
            SelectDefaultItems();

            // Events
            OnSelectedCountChangedEvent.Invoke(m_selecteds.Count);
        }

        protected virtual void Awake()
        {
            if (m_items == null)
            {
                m_items = new List<ProxyListItem<T>>();
            }

            // Rows that already exist count toward PreCreateCount. For example, PreCreateCount 10
            // with 3 existing rows creates 7, and a negative difference creates none.
            var _createCount = Mathf.Max(PreCreateCount - m_items.Count, 0);

            if (_createCount > 0)
            {
                for (int i = 0; i < _createCount; ++i)
                {
                    CreateItem();
                }
            }

            m_selecteds = new List<ProxyListItem<T>>();
        }

        protected void OnEnable()
        {
            // Without a valid GameApp or UI backend addon, m_theAddon stays null, no cache is
            // built, and Start returns at once.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                m_theAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;

                if (m_theAddon != null)
                {
                    m_cache = CreateCachedItemList(m_theAddon);
                    RegisterEvents();
                }
            }            
        }

        protected void OnDisable()
        {
            if (m_theAddon != null)
            {
                // Listeners are removed while m_cache still exists. Clearing both fields lets the
                // next OnEnable build a fresh cache.
                UnRegisterEvents();
                m_cache = null;
                m_theAddon = null;
            }
        }

        protected void Start()
        {
            if (m_theAddon == null) return;

            if (PreCreateCount == 0)
            {
                // Only the references are dropped here; no row objects are destroyed.
                m_items.Clear();
            }

            m_selecteds.Clear();

            ShowNoItems();

            if (m_theAddon == null) return;

            // When RequestPopulateList returns false, the list uses the cache's current items at
            // once instead of waiting for the populate event.
            if (!m_cache.RequestPopulateList(true))
            {
                OnHandleItems(m_cache.GetItems);                
            }
        }

        protected void ShowNoItems(bool _force = false)
        {
            if (_force)
            {
                NoItemsText.SetActive(true);
            }
            else
            {
                NoItemsText.SetActive(m_items.Count == 0);
            }
        }

        protected void OnHandleItems(CacheList<T>.OnPopulateListEventData _data)
        {
            if (_data == null) return;

            // An empty result with no rows only updates the no-items text. With rows present it
            // goes on, so those rows get destroyed or hidden.
            if (_data.Count == 0 && m_items.Count == 0)
            {
                ShowNoItems();
                return;
            }

            OnHandleItems(_data.GetList);
        }

        private void OnHandleItems(T[] _items)
        {
            for (int i = 0; i < _items.Length; ++i)
            {
                if (i < m_items.Count)
                {
                    m_items[i].SetData(this, _items[i]);
                }
                else
                {
                    CreateItem(_items[i]);
                }
            }

            // Example: 5 rows and 3 items leave rows 3 and 4 as surplus. With PreCreateCount 0
            // they are removed from the selection, destroyed and dropped from m_items; otherwise
            // they are only deactivated and stay in m_items.
            if (PreCreateCount == 0)
            {
                // Surplus rows are collected first because removing from m_items inside the index
                // loop would shift the later rows.
                List<ProxyListItem<T>> _destroy = new List<ProxyListItem<T>>();

                for (int i = _items.Length; i < m_items.Count; ++i)
                {
                    _destroy.Add(m_items[i]);
                }

                foreach (var item in _destroy)
                {
                    RemoveSelectedItem(item);
                    GameObject.Destroy(item.gameObject);
                    m_items.Remove(item);
                }
            }
            else
            {
                for (int i = _items.Length; i < m_items.Count; ++i)
                {
                    m_items[i].gameObject.SetActive(false);
                }
            }
            
            ShowNoItems(_items.Length == 0);
            SelectDefaultItems();
        }

        protected virtual void RegisterEvents()
        {
            m_cache.OnPopulateListEvent.AddListener(OnHandleItems);
        }

        protected virtual void UnRegisterEvents()
        {
            m_cache.OnPopulateListEvent.RemoveListener(OnHandleItems);
        }

        private void CreateItem(T _item)
        {
            var _goToSetup = CreateItem();

            var _component = GetProxyComponent(_goToSetup);
            _component.SetData(this, _item);
        }

        private GameObject CreateItem()
        {
            var _goToSetup = GameObject.Instantiate(ProxyUI_Prefab);
            _goToSetup.transform.SetParent(ItemsParentPanel, false);

            m_items.Add(GetProxyComponent(_goToSetup));

            return _goToSetup;
        }

        /// <summary>
        /// The first flag sets whether select-all is interactable and the second sets unselect-all;
        /// a button left unassigned is skipped.
        /// </summary>
        private void UpdateButtons(bool _all, bool _zero)
        {
            if (SelectAllButton != null)
            {
                SelectAllButton.interactable = _all;
            }

            if (UnSelectAllButton != null)
            {
                UnSelectAllButton.interactable = _zero;
            }
        }
    }
}
