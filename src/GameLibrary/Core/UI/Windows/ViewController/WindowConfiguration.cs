/*
 * Configuration asset for a window that carries its WindowContext and applies translations when
 * asked. DoTranslate stores the translation manager and then runs DoTranslateImpl, which
 * subclasses override to translate their own content.
 */
using UnityEngine;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Animation.Model;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    [CreateAssetMenu(menuName = "Game Library/UI/Window Configuration/Generic Window")]
    public class WindowConfiguration : ScriptableObject
    {
        //-----------------------------------------------------------------------
        // Public Members
        //-----------------------------------------------------------------------
        public WindowContext Context;

        /// <summary>
        /// Set by DoTranslate before DoTranslateImpl runs, so overrides read the current manager
        /// from here.
        /// </summary>
        protected TranslationManager m_translationMgr;

        //-----------------------------------------------------------------------
        // Public Methods
        //-----------------------------------------------------------------------
        internal void DoTranslate(TranslationManager _translationMgr)
        {
            // The manager is stored even when it is null, which clears any earlier one, but
            // DoTranslateImpl runs only with a non-null manager.
            m_translationMgr = _translationMgr;

            if (m_translationMgr != null)
            {
                DoTranslateImpl();
            }
        }

        //-----------------------------------------------------------------------
        // Protected Methods
        //-----------------------------------------------------------------------
        protected virtual void DoTranslateImpl() { }
    }
}
