/*
 * Base view component that holds one item of type T and pushes it into the UI through the
 * subclass's SetDataImpl, running translation explicitly after each SetData.
 */
using UnityEngine;
using GameLibrary.Core.UI.Localization;

namespace GameLibrary.Core.UI.Windows.Utils
{
    public abstract class ProxyItem<T> : LocalizableMonoBehaviour
    {
        protected T m_item;

        public T Item { get { return m_item; } }

        protected override bool AutoTranslateOnEnable { get { return false; } }

        protected abstract void SetDataImpl();

        protected override void OnEnable()
        {
            base.OnEnable();

            if (m_item != null)
            {
                SetDataImpl();
            }
        }

        public void SetData(T _item)
        {
            m_item = _item;

            SetDataImpl();

            // Runs after SetDataImpl, so translation works on the item that was just applied.
            DoTranslateImpl();
        }     
    }
}
