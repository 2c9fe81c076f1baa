/*
 * Relays the time addon's server-time results to scene listeners: on start it subscribes to the
 * config's OnTimeReceivedEvent and forwards each call unchanged through its own event,
 * unsubscribing on destroy. It also lets callers start a request.
 */
using GameLibrary.Core.Addons.Tools;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Time.Addons.Config;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.OnLine.Time.Addons.Tools
{
    public sealed class TimeManagerBackendAddonProxy : BackendAddonProxy<TimeManagerBackendAddon>
    {
        public TimeManagerBackendAddonConfig.TimeReceivedEvent OnTimeReceivedEvent = new TimeManagerBackendAddonConfig.TimeReceivedEvent();

        protected override string AddonName => TimeManagerBackendAddon.ADDON_TOKEN;

        protected override void StartImpl()
        {
            base.StartImpl();

            // The base start may leave no addon bound; then nothing is subscribed and this proxy's
            // event never fires.
            if (m_theBackendAddon != null)
            {
                var _addonCFG = (TimeManagerBackendAddonConfig)m_theBackendAddon.AddonConfig;
                _addonCFG.OnTimeReceivedEvent.AddListener(OnTimeReceivedEventHandler);
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribing is skipped when the GameApp singleton is no longer valid.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                if(m_theBackendAddon != null)
                { 
				    var _addonCFG = (TimeManagerBackendAddonConfig)m_theBackendAddon.AddonConfig;
				    _addonCFG.OnTimeReceivedEvent.RemoveListener(OnTimeReceivedEventHandler);
                }
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Roda a thread que obtém o tempo do servidor que resulta num evento OnTimeReceivedEvent com o resultado da coleta.
        /// </summary>
        public bool RequestServerTime()
        {
            // False when no addon is bound or when the addon declines because a request is already
            // running or less than CheckDelayInSeconds passed since the last sync; the comparison
            // turns the null from ?. into false.
            return m_theBackendAddon?.RequestServerTime() == true;
        }

        private void OnTimeReceivedEventHandler(bool _isUpdated, DateTime _serverTime)
        {
            OnTimeReceivedEvent.Invoke(_isUpdated, _serverTime);
        }
    }
}
