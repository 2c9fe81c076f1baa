/*
 * Wraps an NGettext Catalog for one locale at a time, and tells listeners through
 * OnChangeTranlationEvent whenever LoadLocale swaps the catalog.
 */
using System;
using System.Globalization;
using GameLibrary.Core.UI.Localization.NGettext.Loaders;
using NGettext;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Core.UI.Localization
{
    /// The texts of the UI, from the gettext catalog (Resources/Locale/<language>/LC_MESSAGES/ecds2017.mo) of the
    /// locale loaded last.
    public class TranslationManager
    {
        [Serializable]
        public class ChangeTranslationEvent : UnityEvent<TranslationManager> { }

        private const string LOCALE_DIR = "Locale";
        private const string DOMAIN = "ecds2017";

        public ChangeTranslationEvent OnChangeTranlationEvent = new ChangeTranslationEvent();

        private Catalog m_catalog;

        public void LoadLocale(SystemLanguage _language)
        {
            // The catalog is replaced before the event fires, so listeners that call GetString
            // already see the new texts.
            m_catalog = new Catalog(new MoLoader(DOMAIN, LOCALE_DIR), GetCulture(_language));

            OnChangeTranlationEvent.Invoke(this);
        }

        public string GetString(string _key, params object[] _args)
        {
            // LoadLocale must have run first, since m_catalog starts null. With no arguments the
            // plain lookup is used; otherwise the overload that formats _args into the text is
            // used.
            return _args.Length == 0 ? m_catalog.GetString(_key) : m_catalog.GetString(_key, _args);
        }

        private static CultureInfo GetCulture(SystemLanguage _language)
        {
            // Only Spanish maps to es; every other language, French included, falls back to en.
            switch (_language)
            {
                case SystemLanguage.Spanish:
                    return new CultureInfo("es");
                default:
                    return new CultureInfo("en");
            }
        }
    }
}
