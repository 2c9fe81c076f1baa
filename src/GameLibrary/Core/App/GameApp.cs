/*
 * Boots the game. Awake keeps one persistent instance, has each config create its addon and
 * collects the addons' LateUpdate methods. Start initialises the addons ring by ring in ascending
 * order, loading the app data and handing each backend addon its data before every ring, then
 * creates the app data if none was loaded and starts the GameManager. User games are made, loaded
 * and saved by coroutines that wait for IsReady, and every read and write uses the serializer
 * named SerializerName. On pause or quit, both data sets are written synchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App.Data;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Data.Serialization.Conflict;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Core.Logic;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Core.App
{
    /// The application: creates the addons from their config assets, initialises them ring after ring, runs the
    /// game manager, and makes, loads and saves the user's game and the application data.
    public sealed class GameApp : Singleton<GameApp>
    {
        #region Events

        [Serializable] public class AppProgressEvent : UnityEvent<float, string> { }
        [Serializable] public class AppReadyEvent : UnityEvent { }
        [Serializable] public class DataNewNotification : UnityEvent { }
        [Serializable] public class DataLoadedNotification : UnityEvent<bool> { }
        [Serializable] public class DataSavedNotification : UnityEvent<bool> { }
        [Serializable] public class NewUserNotification : UnityEvent<UserData> { }
        [Serializable] public class DelUserNotification : UnityEvent<bool, ShortGuid> { }
        [Serializable] public class HackerNotification : UnityEvent { }
        [Serializable] public class NewSlotNotification : UnityEvent<DataContainer> { }
        [Serializable] public class DelSlotNotification : UnityEvent<bool, ShortGuid> { }
        [Serializable] public class DataFutureNotification : UnityEvent { }

        /// <summary>
        /// OnAppProgressEvent carries the fraction of addons initialised so far and the name of the
        /// last one.
        /// </summary>
        public AppProgressEvent OnAppProgressEvent = new AppProgressEvent();
        public AppReadyEvent OnAppReadyEvent = new AppReadyEvent();
        public DataNewNotification OnGameNewEvent = new DataNewNotification();
        public DataLoadedNotification OnGameLoadedEvent = new DataLoadedNotification();
        public DataSavedNotification OnGameSavedEvent = new DataSavedNotification();
        public NewUserNotification OnNewUserEvent = new NewUserNotification();
        public DelUserNotification OnDelUserEvent = new DelUserNotification();
        public HackerNotification OnHackerEvent = new HackerNotification();
        public NewSlotNotification OnNewSlotEvent = new NewSlotNotification();
        public DelSlotNotification OnDelSlotEvent = new DelSlotNotification();
        public DataFutureNotification OnNeed2UpdateAppEvent = new DataFutureNotification();

        #endregion

        #region Inspector Data

        /// <summary>
        /// Context names for the two saved data sets, the current user's game and the application
        /// data; both are written under SERIALIZATION_ROOT_NAME.
        /// </summary>
        public const string USER_CONTEXT = "UserData";
        public const string APP_CONTEXT = "AppData";
        public const string SERIALIZATION_ROOT_NAME = "-[root]-";

        [Header("Addons")]
        public List<AddonConfig> Addons = new List<AddonConfig>();

        [Header("Logic")]
        public GameManager GameManager;

        [Header("Data")]
        public string UserDataClassName;
        public string AppDataClassName;
        /// <summary>
        /// Also the name GetOverrideCAPA looks up, so a serializer addon of that name adds its link
        /// chain to every read and write.
        /// </summary>
        public string SerializerName = "Dual";

        #endregion

        private readonly List<Addon> m_addons = new List<Addon>();
        /// <summary>
        /// Empty until Awake fills it; pairs each addon with its own LateUpdate method, public or
        /// not, found by reflection.
        /// </summary>
        private List<KeyValuePair<Addon, MethodInfo>> m_lateUpdates = new List<KeyValuePair<Addon, MethodInfo>>();

        public bool IsReady { get; private set; }
        public UserManager UserMgr { get; private set; }
        public SaveGameAppData AppData { get; private set; }

        /// <summary>
        /// Only checks that the user context is present and valid on a side of the save (Load with
        /// _read false); nothing is deserialised or kept.
        /// </summary>
        public bool CanLoadGame
        {
            get
            {
                UserData user = null;
                return Load(USER_CONTEXT, Type.GetType(UserDataClassName), ref user, false);
            }
        }

        #region Addons

        public void RegisterAddon(Addon _addon)
        {
            if (!m_addons.Contains(_addon))
            {
                m_addons.Add(_addon);
            }
        }

        /// The addon with that name that is a T (a backend and its dependant addon may share a name).
        public T GetAddon<T>(string _name) where T : class
        {
            return m_addons.FirstOrDefault(a => a is T && a.AddonConfig.AddonName == _name) as T;
        }

        public IEnumerable<T> GetAddons<T>() where T : class
        {
            return m_addons.OfType<T>().ToList();
        }

        public DataSerializerCapa GetOverrideCAPA(string _serializerName)
        {
            SerializerBackendAddon serializer = GetAddon<SerializerBackendAddon>(_serializerName);
            // Null when no serializer addon has that name; each call builds new link instances
            // from the config's chain.
            return serializer != null ? serializer.CreateOverrideCapa() : null;
        }

        /// <summary>
        /// Data stored in AppData under the addon's name wins. Otherwise the addon keeps its
        /// current data or creates some, and that data is stored in AppData when AppData exists.
        /// Before AppData exists, addons hold data of their own, which moves into AppData on the
        /// first call after it appears.
        /// </summary>
        private void AssignAddonData()
        {
            foreach (BackendAddon addon in m_addons.OfType<BackendAddon>())
            {
                string name = addon.AddonConfig.AddonName;
                AddonData data = AppData != null ? AppData.GetAddonData(name) : null;
                if (data == null)
                {
                    data = addon.AddonData ?? addon.CreateAddonData();
                    AppData?.SetAddonData(name, data);
                }
                addon.SetData(data);
            }
        }

        #endregion

        #region Unity

        private void Awake()
        {
            // A second GameApp destroys its own object and returns before UserMgr is set, which
            // OnDestroy relies on to skip teardown.
            if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            UserMgr = new UserManager();
            foreach (AddonConfig config in Addons)
            {
                config.CreateAddon();
            }
            // Only addons in m_addons after the configs' CreateAddon calls are scanned; an addon
            // registered later gets no LateUpdate call.
            m_lateUpdates = m_addons.Select(a => new KeyValuePair<Addon, MethodInfo>(a, a.GetType().GetMethod("LateUpdate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)))
                .Where(p => p.Value != null).ToList();
        }

        private IEnumerator Start()
        {
            int initialized = 0;
            // Rings go in ascending order: addons in rings 1, 0, 1 give ring 0 first, then both
            // ring 1 addons together.
            foreach (IGrouping<int, Addon> ring in m_addons.GroupBy(a => a.AddonConfig.Ring).OrderBy(g => g.Key).ToList())
            {
                // LoadAppData does nothing once AppData is set, so it is retried before each ring
                // until a load succeeds.
                LoadAppData();
                AssignAddonData();
                // A ring's coroutines all start at once, and waiting on them one by one ends when
                // the slowest is done, so the next ring starts only after the whole ring.
                List<Coroutine> routines = ring.Select(a => StartCoroutine(a.Initialize(this))).ToList();
                foreach (Coroutine routine in routines)
                {
                    yield return routine;
                }
                foreach (Addon addon in ring)
                {
                    Debug.Log(string.Format("GameApp: addon {0} (ring {1}) initialized: {2}", addon.AddonConfig.AddonName, ring.Key, addon.IsInitialized));
                    // Counts across rings: with 4 addons, the third one reported gives 0.75.
                    OnAppProgressEvent.Invoke(++initialized / (float)m_addons.Count, addon.AddonConfig.AddonName);
                }
            }
            LoadAppData();
            if (AppData == null)
            {
                // With no saved app data, a fresh one of AppDataClassName is created, which the
                // next AssignAddonData fills with the addons' current data.
                AppData = (SaveGameAppData)Activator.CreateInstance(Type.GetType(AppDataClassName));
            }
            AssignAddonData();

            if (GameManager != null)
            {
                GameManager.Initialize(this);
            }
            // Set only here, so the game coroutines waiting on IsReady resume after the
            // GameManager is initialised.
            IsReady = true;
            Debug.Log("GameApp: ready");
            OnAppReadyEvent.Invoke();
        }

        /// Addons are no components: the app passes its LateUpdate on to those that have one.
        private void LateUpdate()
        {
            foreach (KeyValuePair<Addon, MethodInfo> late in m_lateUpdates)
            {
                // Invoked with no arguments, so each addon's LateUpdate must take none.
                late.Value.Invoke(late.Key, null);
            }
        }

        /// A mobile app may be ended while in the background: the game and the app data are written at once.
        private void OnApplicationPause(bool _paused)
        {
            if (_paused)
            {
                SaveAllNow();
            }
        }

        private void OnApplicationQuit()
        {
            SaveAllNow();
        }

        private void OnDestroy()
        {
            if (UserMgr == null)
            {
                return;
            }
            // Terminate pairs only with the Initialize that Start calls just before IsReady is
            // set.
            if (GameManager != null && IsReady)
            {
                GameManager.Terminate(this);
            }
            foreach (Addon addon in m_addons)
            {
                addon.Deinitialize();
            }
            UserMgr = null;
        }

        #endregion

        #region Save Game

        public Coroutine RequestNewGame(Action<bool> _onDone = null)
        {
            return StartCoroutine(NewGame(_onDone));
        }

        public Coroutine RequestLoadGame(Action<bool> _onDone = null)
        {
            return StartCoroutine(LoadGame(_onDone));
        }

        public Coroutine RequestSaveGame(Action<bool> _onDone = null)
        {
            return StartCoroutine(SaveGame(_onDone));
        }

        public Coroutine RequestSaveAppData(Action<bool> _onDone = null)
        {
            return StartCoroutine(SaveAppData(_onDone));
        }

        private IEnumerator NewGame(Action<bool> _onDone)
        {
            // Waits for the app, so a game can be requested before Start finishes.
            yield return new WaitUntil(() => IsReady);
            // The new user becomes current before the events fire, so listeners can read it
            // through UserMgr.
            UserData user = (UserData)Activator.CreateInstance(Type.GetType(UserDataClassName));
            user.IsNew = true;
            UserMgr.GetCurrentUser = user;
            OnNewUserEvent.Invoke(user);
            OnNewSlotEvent.Invoke(user.GetCurrentSlot<DataContainer>());
            user.PostLoad();
            OnGameNewEvent.Invoke();
            // A new game is saved at once, and _onDone gets the result of that save.
            yield return SaveGame(_onDone);
        }

        private IEnumerator LoadGame(Action<bool> _onDone)
        {
            yield return new WaitUntil(() => IsReady);
            UserData user = null;
            bool loaded = Load(USER_CONTEXT, Type.GetType(UserDataClassName), ref user, true);
            // On failure the previous current user stays and nothing is saved; listeners and
            // _onDone get false.
            if (loaded)
            {
                UserMgr.GetCurrentUser = user;
                user.PostLoad();
                // After PostLoad, listeners and the GameManager are told when the loaded user's
                // Hacker value is true.
                if (user.Hacker.StoredValue)
                {
                    OnHackerEvent.Invoke();
                    GameManager?.OnHacked();
                }
            }
            OnGameLoadedEvent.Invoke(loaded);
            _onDone?.Invoke(loaded);
        }

        /// Saves at the end of the frame, with every change the frame made after the request.
        private IEnumerator SaveGame(Action<bool> _onDone)
        {
            yield return new WaitForEndOfFrame();
            UserData user = UserMgr.GetCurrentUser;
            // Stays false without a current user, yet OnGameSavedEvent and _onDone both still run.
            bool saved = false;
            if (user != null)
            {
                yield return Save(USER_CONTEXT, user, _ok => saved = _ok);
            }
            OnGameSavedEvent.Invoke(saved);
            _onDone?.Invoke(saved);
        }

        private IEnumerator SaveAppData(Action<bool> _onDone)
        {
            bool saved = false;
            if (AppData != null)
            {
                yield return Save(APP_CONTEXT, AppData, _ok => saved = _ok);
            }
            _onDone?.Invoke(saved);
        }

        private IEnumerator Save<T>(string _context, T _data, Action<bool> _onDone) where T : DataContainer
        {
            DataSerializerWriter writer = null;
            bool saved = false;
            // C# allows no yield inside a try that has a catch, so only creating and filling the
            // writer are guarded, and Close runs after.
            try
            {
                writer = DataSerializerFactory.CreateWriter(SerializerName, new Dictionary<string, object>(), GetOverrideCAPA(SerializerName));
                writer.CreateContext(_context, null);
                saved = DataContainerFactory.Serialize(writer, _context, SERIALIZATION_ROOT_NAME, _data);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // A writer that failed to be created is not closed, and saved stays false.
            if (writer != null)
            {
                yield return writer.Close();
            }
            // Called without a null check; every caller here passes a callback.
            _onDone(saved);
        }

        private void SaveAllNow()
        {
            // The iterators run to their end within this call, as the app may get no further
            // frame; yielded objects that are not iterators are skipped, not waited for.
            if (UserMgr != null && UserMgr.GetCurrentUser != null)
            {
                ConsumeIterator(Save(USER_CONTEXT, UserMgr.GetCurrentUser, _ok => { }));
            }
            if (AppData != null)
            {
                ConsumeIterator(Save(APP_CONTEXT, AppData, _ok => { }));
            }
        }

        private void LoadAppData()
        {
            // Needs a reader for SerializerName; a failed load leaves AppData null for the next
            // try.
            if (AppData == null && DataSerializerFactory.HasReader(SerializerName))
            {
                SaveGameAppData appData = null;
                if (Load(APP_CONTEXT, Type.GetType(AppDataClassName), ref appData, true))
                {
                    AppData = appData;
                }
            }
        }

        /// Reads _context through the save serializer (the first side of a dual serializer that holds it).
        private bool Load<T>(string _context, Type _type, ref T _data, bool _read) where T : DataContainer
        {
            if (!DataSerializerFactory.HasReader(SerializerName))
            {
                return false;
            }
            // At most two tries: a reader that is an IConflict reads side A, then side B. Any
            // other reader gets one try, and its second pass returns false.
            for (int side = 0; side < 2; side++)
            {
                try
                {
                    DataSerializerReader reader = DataSerializerFactory.CreateReader(SerializerName, new Dictionary<string, object>(), GetOverrideCAPA(SerializerName));
                    IConflict conflict = reader as IConflict;
                    if (conflict != null)
                    {
                        if (side == 0)
                        {
                            conflict.ChooseA();
                        }
                        else
                        {
                            conflict.ChooseB();
                        }
                    }
                    else if (side == 1)
                    {
                        ConsumeIterator(reader.Close());
                        return false;
                    }
                    DataContextReader context = reader.CreateContext(_context, null);
                    // A missing or invalid context on this side moves on to the next side.
                    if (context == null || !context.IsValid)
                    {
                        ConsumeIterator(reader.Close());
                        continue;
                    }
                    bool ok = true;
                    if (_read)
                    {
                        // Deserialised into a new instance of _type; _data is set even when
                        // deserialisation reports failure, and the other side is then tried.
                        T data = (T)Activator.CreateInstance(_type);
                        ok = DataContainerFactory.Deserialize(reader, _context, SERIALIZATION_ROOT_NAME, ref data);
                        _data = data;
                    }
                    ConsumeIterator(reader.Close());
                    if (ok)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // An exception on one side is logged, and the other side is still tried.
                    Debug.LogException(e);
                }
            }
            return false;
        }

        /// Runs an iterator (and the iterators it yields) to its end at once.
        public static void ConsumeIterator(IEnumerator _iterator)
        {
            // Nested iterators run to their end before the outer one moves on, in the order a
            // coroutine would run them.
            while (_iterator != null && _iterator.MoveNext())
            {
                ConsumeIterator(_iterator.Current as IEnumerator);
            }
        }

        #endregion
    }
}
