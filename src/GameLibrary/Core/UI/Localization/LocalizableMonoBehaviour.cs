/*
 * Base for components whose text follows the UI locale. While enabled, a component subscribes to
 * the TranslationManager's change event, and each change calls DoTranslateImpl.
 */
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace GameLibrary.Core.UI.Localization
{
    /// A component with texts: translated when enabled (if AutoTranslateOnEnable) and whenever the locale changes
    /// while it is enabled.
    public abstract class LocalizableMonoBehaviour : MonoBehaviour
    {
        protected TranslationManager TranslationMgr { get; private set; }

        protected abstract bool AutoTranslateOnEnable { get; }

        protected abstract void DoTranslateImpl();

        /// <summary>
        /// The manager is cached after the first successful lookup. If the app or the UI addon is
        /// missing, nothing is subscribed or translated, and the lookup is retried on the next
        /// enable. Overrides must call base to keep the subscription.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (TranslationMgr == null && Singleton<GameApp>.IsInstanceValid)
            {
                var _uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
                TranslationMgr = _uiAddon != null ? _uiAddon.TranslationMgr : null;
            }

            if (TranslationMgr == null)
            {
                return;
            }

            TranslationMgr.OnChangeTranlationEvent.AddListener(OnChangeTranslation);

            if (AutoTranslateOnEnable)
            {
                DoTranslateImpl();
            }
        }

        /// <summary>
        /// Removes the listener added in OnEnable, so a disabled component ignores locale changes
        /// and re-enabling it does not subscribe twice.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (TranslationMgr != null)
            {
                TranslationMgr.OnChangeTranlationEvent.RemoveListener(OnChangeTranslation);
            }
        }

        private void OnChangeTranslation(TranslationManager _translationMgr)
        {
            DoTranslateImpl();
        }
    }
}
