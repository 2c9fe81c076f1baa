using System;
using System.Collections.Generic;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.OnLine.Time.Addons.Config
{
    /// <summary>
    /// Lets this config be created as an asset from the Unity Create menu.
    /// </summary>
    [CreateAssetMenu(menuName = "Game Library/Addons/Time Manager/Backend")]
    public sealed class TimeManagerBackendAddonConfig : BackendAddonConfig, ITimeTickNotifier
    {
        /// <summary>
        /// A concrete non-generic subclass so Unity can serialize the event and show it in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class TimeReceivedEvent : UnityEvent<bool, DateTime> { }

        /// <summary>
        /// Non-generic subclass for the same reason; both the reachable and unreachable events use
        /// this type.
        /// </summary>
        [Serializable]
        public class ReachableOnlineTimeEvent: UnityEvent{}

        /// <summary>
        /// Chamado sempre que o sistema obtém o tempo do servidor, passando tambem as informações sobre se o servidor reportou a hora ou
        /// se o tempo de PlayerPrefs foi forçado pra outra data considerada correta.
        /// </summary>
        public TimeReceivedEvent OnTimeReceivedEvent = new TimeReceivedEvent();

        /// <summary>
        /// Ocorre quando não há internet durante a verificação automatica de dados de internet.
        /// </summary>
        public ReachableOnlineTimeEvent OnNoReachableOnlineTimeEvent = new ReachableOnlineTimeEvent();

        /// <summary>
        /// Ocorre quando há internet durante a verificação automatica de dados de internet.
        /// </summary>
        public ReachableOnlineTimeEvent OnReachableOnlineTimeEvent = new ReachableOnlineTimeEvent();

        /// <summary>
        /// Se ativo, sincroniza o tempo com o servidor assim que o aplicativo abre, e continua faze-lo
        /// de tempos em tempos.
        /// </summary>
        public bool AutoSyncTime;

        /// <summary>
        /// A cada AutoSyncIntervalInSeconds, atualiza o tempo do dispositivo com a do servidor.
        /// </summary>
        public int AutoSyncIntervalInSeconds = 30;

        /// <summary>
        /// Delay para que os requests de atualização de data sejam feitos.
        /// </summary>
        public int CheckDelayInSeconds = 10;

        /// <summary>
        /// Tempo máximo em segundos de espera para obter a resposta do servidor. Notar que mais de 3 segundos de espera
        /// pode deixar o app mais lento do que seria, logo o usuário sentirá a aplicação lenta.
        /// </summary>
        public int TimeoutInSeconds = 10;

        /// <summary>
        /// Lista de servidores, feita em ordem de tentativa, onde o primeiro dá certo todas as tentativas
        /// cessam, caso não haja conseguido, será feita a proxima tentativa.
        /// </summary>
        public List<ServerCFG> ServerList;

        /// <summary>
        /// Se ativo, dispara eventos de tempos em tempos com base no tempo de AutoTickIntervalInSeconds.
        /// Quando dispara dispara no TimeManagerBackendAddon, e as configurações de configs recebem o disparo do evento
        /// de Tick atraves do TimeManagerBackendAddon.
        /// </summary>
        public bool AutoTickTime;

        /// <summary>
        /// A cada AutoTickIntervalInSeconds ocorre o disparo manual do AddonConfig e das configurações ephemeras.
        /// </summary>
        public int AutoTickIntervalInSeconds = 1;

        /// <summary>
        /// Set only by CreateAddon, so calling Tick before CreateAddon throws a
        /// NullReferenceException.
        /// </summary>
        private TimeManagerBackendAddon m_theAddon;

        public override Type GetAddonType
        {
            get
            {
				return typeof(TimeManagerBackendAddon);
            }
        }

        /// <summary>
        /// Each call replaces m_theAddon, so Tick always reads the most recently created addon.
        /// </summary>
        public override Addon CreateAddon()
        {
			m_theAddon = new TimeManagerBackendAddon(this);

			return m_theAddon;
        }

        /// <summary>
        /// The elapsed time is ignored. Each tick re-raises the last received server time and
        /// passes false as the updated flag.
        /// </summary>
        public void Tick(float _elapsedTime)
        {
			OnTimeReceivedEvent.Invoke(false, m_theAddon.LastReceivedServerTime);
        }
    }
}
