using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Utils.CustomYields;
using GameLibrary.OnLine.Time.Addons.Config;
using GameLibrary.OnLine.Time.Addons.Data;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using GameLibrary.OnLine.Time.SaveGame.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameLibrary.OnLine.Time.Addons
{
    /// <summary>
    /// Syncs server time, counts nested pauses and runs interval tickers. Between syncs, server
    /// time is extrapolated from realtimeSinceStartup.
    /// </summary>
    public sealed class TimeManagerBackendAddon : BackendAddon
    {
        /// <summary>
        /// Token pra identificar o addon em diversos lugares como data por exemplo.
        /// </summary>
        public static string ADDON_TOKEN = "TimeManager";

        /// <summary>
        /// Referencia para a app.
        /// </summary>
        private GameApp m_theApp;

        /// <summary>
        /// Ultima hora recebida do server.
        /// </summary>
        private DateTime m_lastServerTime;

        /// <summary>
        /// Lista de servidores para receber o tempo.
        /// </summary>
        private List<TimeServer> m_timeServerList;

        /// <summary>
        /// Coroutine responsavel por sincronizar o tempo.
        /// </summary>
        private IEnumerator m_autoSyncTimeCoroutine;

        /// <summary>
        /// Coroutine responsavel por obter o tempo do servidor.
        /// </summary>
        private IEnumerator m_getServerTimeCoroutine;

        /// <summary>
        /// Coroutine of the server being asked for the time by m_getServerTimeCoroutine.
        /// </summary>
        private IEnumerator m_queryServerTimeCoroutine;

        /// <summary>
        /// Referência de todos os dados de usuário deste addon.
        /// </summary>
        private TimeManagerAddonUserData m_userData;

        public TimeManagerBackendAddon(TimeManagerBackendAddonConfig _config) : base(_config)
        {
            PlugableUserData.RegisterAddonUserData(typeof(TimeManagerAddonUserData));

            // Tickers are keyed by the exact float interval. 1.0f and 1.00001f create two separate
            // tickers, each with its own coroutine.
            m_timeTickers = new Dictionary<float, TimeTicker>(1);
            m_realTimeTickers = new Dictionary<float, TimeTicker>(1);
        }

        protected override string AddonName => ADDON_TOKEN;

        public bool HasReceivedTime { get; private set; }

        public DateTime LastReceivedServerTime
        {
            get
            {
                // LastSyncTime starts at float.MinValue, so the initial time is returned
                // unadjusted until the first answer. Example: synced to 12:00:00 at 100 s since
                // startup; at 130 s this returns 12:00:30.
                if (LastSyncTime > 0.0f)
                {
                    // Clamped so the returned time never moves behind the last synced value.
                    var timePassed = Mathf.Max(0.0f, UnityEngine.Time.realtimeSinceStartup - LastSyncTime);
                    return m_lastServerTime.AddSeconds(timePassed);
                }
                return m_lastServerTime;
            }
            private set
            {
                m_lastServerTime = value;
            }
        }

        /// <summary>
        /// Tempo do device na hora da sincronização.
        /// </summary>
        public float LastSyncTime { get; private set; }

        /// <summary>
        /// Se TRUE já existe uma requisição de tempo do servidor em progresso.
        /// </summary>
        public bool RequestInProgess { get { return m_getServerTimeCoroutine != null; } }

        /// <summary>
        /// Se TRUE o jogo está pausado, todas as telas que puderem pausar o jogo devem chamar PauseGame e ResumeGame.
        /// </summary>
        public bool IsPaused { get { return m_currentPauseCalls > 0; } }

        public bool IsInternetReachable
        {
            get
            {
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Count de pausas, cada tela que pode pausar o jogo chama PauseGame e ResumeGame, logo
        /// o m_currentPauseCalls tem que estar em 0 pra game voltar a rodar.
        /// </summary>
        private int m_currentPauseCalls;

        /// <summary>
        /// Lista de dispatchers de NextTicks.
        /// </summary>
        private Dictionary<float, TimeTicker> m_timeTickers;

        /// <summary>
        /// Lista de dispatchers de NextTicks.
        /// </summary>
        private Dictionary<float, TimeTicker> m_realTimeTickers;

        public override AddonData CreateAddonData()
        {
            return new TimeManagerAddonData();
        }

        /// <summary>
        /// Adiciona um novo listener ao selecionado.
        /// </summary>
        public bool AddNotifier(float _interval, bool _isRealTime, ITimeTickNotifier _newItem)
        {
            // Game-time tickers wait on scaled time, so they stop while the game is paused
            // (timeScale 0). Real-time tickers keep running.
            Dictionary<float, TimeTicker> _targetContainer = !_isRealTime ? m_timeTickers : m_realTimeTickers;

            // A new ticker starts a coroutine on m_theApp, so this needs InitializeImpl to have
            // run first.
            var _targetTicker = !_targetContainer.ContainsKey(_interval)
                ? AddTimeTicker(_interval, _isRealTime, _targetContainer)
                : _targetContainer[_interval];

            // Returns false if the notifier is already registered at this interval. The same
            // notifier may still be registered at other intervals.
            return _targetTicker.AddNotifier(_newItem);
        }

        /// <summary>
        /// Remove um listener do selecionado.
        /// </summary>
        public bool RemoveNotifier(float _interval, bool _isRealTime, ITimeTickNotifier _oldItem)
        {
            var _container = _isRealTime ? m_realTimeTickers : m_timeTickers;

            if (_container.ContainsKey(_interval))
            {
                var _targetTicker = _container[_interval];

                if (_targetTicker.RemoveNotifier(_oldItem))
                {
                    // Removing the last notifier stops the coroutine and drops the ticker. A later
                    // AddNotifier at this interval starts a fresh one.
                    if (_targetTicker.Count == 0)
                    {
                        m_theApp.StopCoroutine(_targetTicker.Corroutine);
                        _container.Remove(_interval);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pausa o jogo contando a quantidade de vezes que isto ocorreu.
        /// </summary>
        public void PauseGame()
        {
            // Only the first call sets timeScale to 0; nested calls just count. Example: two
            // screens pause, so the count is 2. The first ResumeGame leaves it at 1 and the game
            // stays paused; the second resumes.
            if (m_currentPauseCalls == 0) UnityEngine.Time.timeScale = 0;
            m_currentPauseCalls++;
        }

        /// <summary>
        /// Resume o jogo caso others os Pause calls estejam zerados, isto significa que pode ter mais de uma tela pedindo Pause
        /// logo pra restarta o jogo precisa que todas desejem isto.
        /// 
        /// Use force se ativo, para forçar o restart do jogo independente se os contados estão zerados. Use na hora
        /// que precisa restartar o jogo e esquecer de reset os valores.
        /// </summary>
        public void ResumeGame(bool force)
        {
            // Setting the count to 1 makes the decrement below land on zero, whatever the count
            // was.
            if (force) m_currentPauseCalls = 1;
            m_currentPauseCalls--;

            // An unmatched ResumeGame sets timeScale to 1 and keeps the count at 0, so the next
            // PauseGame still pauses.
            if (m_currentPauseCalls <= 0)
            {
                m_currentPauseCalls = 0;
                UnityEngine.Time.timeScale = 1;
            }
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            yield return null;

            m_theApp = _theApp;
            HasReceivedTime = false;

            m_getServerTimeCoroutine = null;
            // float.MinValue marks "never synced". It fails the check in LastReceivedServerTime
            // and always passes the throttle in RequestServerTime.
            LastSyncTime = float.MinValue;
            // LastReceivedServerTime reports this fixed time until some server answers.
            m_lastServerTime = new DateTime(1975, 8, 10, 8, 0, 0, DateTimeKind.Utc);
            // The server list, auto sync and auto tick only start once the app reports ready.
            _theApp.OnAppReadyEvent.AddListener(OnAppReadyEventHandler);
            _theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
            _theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);

            var cfg = (TimeManagerBackendAddonConfig)AddonConfig;
            // With an empty server list the addon stays uninitialized, although the listeners
            // above are already attached.
            if (cfg.ServerList.Count > 0)
            {
                IsInitialized = true;
            }
            else
            {
                IsInitialized = false;
            }
        }

        protected override void DeinitializedImpl()
        {
            // Coroutines and listeners belong to the app. They can only be stopped while the app
            // still exists.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                var cfg = (TimeManagerBackendAddonConfig)AddonConfig;
                if (cfg.AutoSyncTime) m_theApp.StopCoroutine(m_autoSyncTimeCoroutine);
                // Must match the AddNotifier call in OnAppReadyEventHandler: the same interval,
                // the real-time flag and the config itself as the notifier.
                if (cfg.AutoTickTime) this.RemoveNotifier(cfg.AutoTickIntervalInSeconds, true, cfg);
                // While a server-time request runs, a query coroutine may also be running, so both
                // are stopped.
                if (RequestInProgess) m_theApp.StopCoroutine(m_getServerTimeCoroutine);
                if (RequestInProgess) m_theApp.StopCoroutine(m_queryServerTimeCoroutine);

                m_theApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
                m_theApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
                m_theApp.OnAppReadyEvent.RemoveListener(OnAppReadyEventHandler);
            }

            m_autoSyncTimeCoroutine = null;
            m_getServerTimeCoroutine = null;
            m_queryServerTimeCoroutine = null;
            if (m_timeServerList != null)
            {
                m_timeServerList.Clear();
                m_timeServerList = null;
            }

            HasReceivedTime = false;
        }

        /// <summary>
        /// Roda a thread que obtém o tempo do servidor que resulta num evento OnTimeReceivedEvent com o resultado da coleta.
        /// 
        /// Retorna TRUE se a requisição foi iniciada de fato.
        /// </summary>
        public bool RequestServerTime()
        {
            var _cfg = AddonConfig as TimeManagerBackendAddonConfig;

            if (RequestInProgess)
            // Se tem uma requisição em progresso não começa uma nova.
            { return false; }

            // Example: with CheckDelayInSeconds 10 and the last answer at 100 s, requests before
            // 110 s are refused. An answer from the local server also moves LastSyncTime.
            if (UnityEngine.Time.realtimeSinceStartup - LastSyncTime < _cfg.CheckDelayInSeconds)
            // Evita spam destes requests.
            { return false; }

            m_getServerTimeCoroutine = GetServerTimeCoroutine();
            m_theApp.StartCoroutine(m_getServerTimeCoroutine);
            return true;
        }

        private void InitializeServerList()
        {
            var _cfg = (TimeManagerBackendAddonConfig)AddonConfig;

            // The list is rebuilt from the config on every call, replacing the previous list.
            // Server types not handled below are skipped.
            m_timeServerList = new List<TimeServer>(_cfg.ServerList.Count);
            foreach (var _server in _cfg.ServerList)
            {
                // A server that fails to construct is skipped, and the rest of the list is still
                // built.
                try
                {
                    TimeServer _newServer = null;
                    switch (_server.ServerType)
                    {
                        case ServerCFG.ServerDataType.HTTP:
                            _newServer = new HttpTimeServer(new ServerData(_server), _cfg.TimeoutInSeconds);
                            break;
                        case ServerCFG.ServerDataType.NTPFixedIP:
                        case ServerCFG.ServerDataType.NTPRuntimeIP:
                            _newServer = new NtpTimeServer(new ServerData(_server), _cfg.TimeoutInSeconds);
                            break;
                        default:
                            break;
                    }

                    if (_newServer != null) { m_timeServerList.Add(_newServer); }
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // No connection to the server could be made because the target machine actively refused it.
                    // Falhou o request.
                }
                catch (Exception)
                {
                    // Falhou o request.
                }
            }

            // Sempre adiciona o localhost no final na lista, logo, se todos servidores falharam, ele simula uma resposta para que
            // o jogo possa rodar.
            m_timeServerList.Add(new LocalTimeServer(new ServerData("localhost", new byte[] { 127, 0, 0, 1 })));
        }

        private void OnAppReadyEventHandler()
        {
            InitializeServerList();

            var cfg = (TimeManagerBackendAddonConfig)AddonConfig;
            if (cfg.AutoSyncTime)
            {
                m_autoSyncTimeCoroutine = AutoSyncTimeCoroutine();
                m_theApp.StartCoroutine(m_autoSyncTimeCoroutine);
            }

            if (cfg.AutoTickTime)
            {
                this.AddNotifier(cfg.AutoTickIntervalInSeconds, true, cfg);
            }
        }

        private void OnGameNewEventHandler()
        {
            // Expects a current user to exist. Until a game is created or loaded, m_userData is
            // null and no played time is recorded.
            m_userData = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetAddonData(ADDON_TOKEN) as TimeManagerAddonUserData;
        }

        private void OnGameLoadedEventHandler(bool _sucess)
        {
            if (_sucess)
            {
                this.OnGameNewEventHandler();
            }
        }

        private IEnumerator GetServerTimeCoroutine()
        {
            bool lastRequestWasSuccess = false;

            // Servers are tried in list order and the first answer wins. The local server is
            // always last.
            foreach (var _server in m_timeServerList)
            {
                // The callback sets the captured lastRequestWasSuccess, so its result is visible
                // after the query coroutine ends.
                void _onReceiveDateTime(DateTime _newTime)
                {
                    var _data = (TimeManagerAddonData)AddonData;

                    // Played time is the server-time gap between consecutive answers, skipped on
                    // the first answer of a session. Example: previous stamp 12:00:00 and new
                    // 12:05:00 adds 300 s.
                    if (HasReceivedTime) m_userData?.AddPlayedTime((_newTime - _data.LastServerTimeStamp).TotalSeconds);
                    _data.LastServerTimeStamp = _newTime;
                    LastReceivedServerTime = _newTime;
                    LastSyncTime = UnityEngine.Time.realtimeSinceStartup;
                    lastRequestWasSuccess = true;

                    HasReceivedTime = true;
                }
                
                m_queryServerTimeCoroutine = _server.QueryServerTimeCoroutine(_onReceiveDateTime);
                // Waits for this server's query to finish before checking the result or moving on.
                yield return m_theApp.StartCoroutine(m_queryServerTimeCoroutine);

                if (lastRequestWasSuccess)
                {
                    // The local answer has already updated the times and HasReceivedTime. Only the
                    // reported success flag is cleared.
                    if (_server is LocalTimeServer)
                    {
                        lastRequestWasSuccess = false; // Não deve aceitar o servidor local como uma resposta válida do servidor.
                    }

                    break; // Se a requisição deu certo é desnecessario continuar tentando mais requisições.
                }
            }

            // Cleared before the event, so RequestInProgess is false while listeners run.
            m_getServerTimeCoroutine = null;
            ((TimeManagerBackendAddonConfig)AddonConfig).OnTimeReceivedEvent.Invoke(lastRequestWasSuccess, LastReceivedServerTime);
        }

        private IEnumerator AutoSyncTimeCoroutine()
        {
            bool wasInternetReachable = IsInternetReachable;
            var cfg = (TimeManagerBackendAddonConfig)AddonConfig;
            var queryDelay = cfg.AutoSyncIntervalInSeconds;
            // The no-internet event fires at most twice for the whole life of this coroutine,
            // because the counter is never reset.
            var popupCounter = 2;

            while (true)
            {
                var isInternetReachable = IsInternetReachable;
                if (!isInternetReachable && popupCounter > 0)
                {
                    popupCounter--;
                    // Sem internet
                    cfg.OnNoReachableOnlineTimeEvent.Invoke();
                }

                // On any reachability change the server list is rebuilt.
                if(wasInternetReachable != isInternetReachable)
                {
                    // mudou o status de internet.
                    if (isInternetReachable)
                    {
                        cfg.OnReachableOnlineTimeEvent.Invoke();
                    }

                    wasInternetReachable = isInternetReachable;
                    this.InitializeServerList();
                }

                // RequestServerTime applies its own throttle and the result is ignored. If
                // AutoSyncIntervalInSeconds is below CheckDelayInSeconds, some rounds send
                // nothing.
                RequestServerTime();

                // Espera um tempo determinado pra fazer uma nova tentativa.
                // Usa o realtime no caso.
                yield return new Wait4SecondsRealtime(queryDelay);
            }
        }

        private TimeTicker AddTimeTicker(float _interval, bool _isRealTime, Dictionary<float, TimeTicker> _container)
        {
            // The ticker starts ticking immediately, even before a notifier is added.
            var _ticker = new TimeTicker(_isRealTime, _interval);
            _container.Add(_interval, _ticker);
            m_theApp.StartCoroutine(_ticker.Corroutine);
            return _ticker;
        }
    }

    /// <summary>
    /// Receptor de eventos de Tick periodicos de eventos de Real time.
    /// </summary>
    public class TimeTicker
    {
        private IEnumerator m_tickTimeCoroutine;

        protected internal IEnumerator Corroutine => m_tickTimeCoroutine;

        private List<ITimeTickNotifier> m_timeTicks;

        protected internal int Count => m_timeTicks.Count;

        public TimeTicker(bool _isRealtime, float _tickDelay)
        {
            // One coroutine per ticker. The game-time variant waits on scaled time and halts while
            // timeScale is 0.
            m_tickTimeCoroutine = !_isRealtime ? TickTimeCoroutine(_tickDelay) : RealtimeTickTimeCoroutine(_tickDelay);
            m_timeTicks = new List<ITimeTickNotifier>(1);
        }

        public bool AddNotifier(ITimeTickNotifier _newItem)
        {
            // Duplicates are rejected, so each notifier is called once per tick.
            if (m_timeTicks.Contains(_newItem)) return false;
            m_timeTicks.Add(_newItem);
            return true;
        }

        public bool RemoveNotifier(ITimeTickNotifier _oldItem)
        {
            if(!m_timeTicks.Contains(_oldItem))
            {
                return false;
            }

            m_timeTicks.Remove(_oldItem);
            return true;
        }

        private IEnumerator TickTimeCoroutine(float _tickDelay)
        {
            // One wait object is reused for every iteration.
            var waitForDelay = new WaitForSeconds(_tickDelay);
            while (true)
            {
                yield return waitForDelay;
                // Reports the nominal delay, not the actual time that passed.
                this.Tick(_tickDelay);
            }
        }

        private IEnumerator RealtimeTickTimeCoroutine(float _tickDelay)
        {
            while (true)
            {
                yield return new Wait4SecondsRealtime(_tickDelay);
                this.Tick(_tickDelay);
            }
        }

        private void Tick(float _elapsedTime)
        {
            // O ToArray é pra poder remover os componentes de dentro dos timetickers.
            foreach (var _item in m_timeTicks.ToArray())
            {
                // Iterating a snapshot means notifiers added during a tick wait for the next one.
                // Notifiers removed during a tick are still called this time.
                _item.Tick(_elapsedTime);
            }
        }
    }
}
