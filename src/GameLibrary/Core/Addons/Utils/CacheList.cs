using System;
using GameLibrary.Core.Addons;
using UnityEngine.Events;

namespace GameLibrary.Core.Addons.Utils
{
    /// A list of items filled on request (from local data or a remote source) and cached.
    public abstract class CacheList<T>
    {
        public sealed class OnPopulateListEventData
        {
            public int Count { get { return GetList.Length; } }
            public T[] GetList { get; private set; }

            public OnPopulateListEventData(T[] _items)
            {
                GetList = _items;
            }
        }

        [Serializable]
        public sealed class PopulateListEvent : UnityEvent<OnPopulateListEventData>
        {
        }

        public PopulateListEvent OnPopulateListEvent = new PopulateListEvent();

        protected readonly Addon m_owner;
        private OnPopulateListEventData m_items;

        protected CacheList(Addon _owner)
        {
            m_owner = _owner;
        }

        /// The cached items (null before the first population).
        public OnPopulateListEventData GetItems
        {
            get { return m_items; }
        }

        /// Fills the list; returns false when the cached items stand (local data already cached and no force).
        public bool RequestPopulateList(bool _force)
        {
            if (m_items != null && !_force && DataIsLocal)
            {
                return false;
            }
            PopulateListImpl(_items =>
            {
                m_items = new OnPopulateListEventData(_items ?? new T[0]);
                OnPopulateListEvent.Invoke(m_items);
            });
            return true;
        }

        protected abstract bool DataIsLocal { get; }
        protected abstract void PopulateListImpl(Action<T[]> _callback);
        protected abstract bool IsDuplicatedImpl(T _newItem, T _oldItem);
        protected abstract void RemoveImpl(T _oldItem, Action<bool> _callback);
    }
}
