// Stand-in for UnityEngine.SceneManagement (part of the plain Unity engine stand-in, see README): scenes that the
// player registers (build index and name -> code that builds them); single and additive loads, sync (done at
// the start of the next frame, as in Unity) and async (AsyncOperation over a few frames; the scene is listed, not yet
// loaded, from the call on, as in Unity), unloads, sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        public string Name;
        public int BuildIndex;
        public bool Loaded;
    }

    public struct Scene
    {
        internal readonly SceneData m_data;

        internal Scene(SceneData _data)
        {
            m_data = _data;
        }

        public string name
        {
            get { return m_data?.Name; }
        }

        public int buildIndex
        {
            get { return m_data != null ? m_data.BuildIndex : -1; }
        }

        public bool isLoaded
        {
            get { return m_data != null && m_data.Loaded; }
        }

        public bool IsValid()
        {
            return m_data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            SceneData data = m_data;
            return EngineLoop.LiveObjects.Where(g => g.m_scene == data && g.transform.parent == null).ToArray();
        }

        public static bool operator ==(Scene _a, Scene _b)
        {
            return _a.m_data == _b.m_data;
        }

        public static bool operator !=(Scene _a, Scene _b)
        {
            return _a.m_data != _b.m_data;
        }

        public override bool Equals(object _other)
        {
            return _other is Scene s && s == this;
        }

        public override int GetHashCode()
        {
            return m_data != null ? m_data.GetHashCode() : 0;
        }
    }

    public static class SceneManager
    {
        sealed class Registered
        {
            public int BuildIndex;
            public string Name;
            public Action Build;
        }

        sealed class Pending
        {
            public Registered Scene;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
            public SceneData Data;
            public int Frames;
        }

        static readonly List<Registered> s_registered = new List<Registered>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<Pending> s_pending = new List<Pending>();
        static readonly List<KeyValuePair<SceneData, AsyncOperation>> s_unloading = new List<KeyValuePair<SceneData, AsyncOperation>>();
        static SceneData s_active;
        internal static readonly SceneData DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        // the player's part: the scenes of the build, each built by code
        public static void Register(int _buildIndex, string _name, Action _build)
        {
            s_registered.RemoveAll(r => r.BuildIndex == _buildIndex);
            s_registered.Add(new Registered { BuildIndex = _buildIndex, Name = _name, Build = _build });
        }

        internal static bool IsRegistered(int _buildIndex, string _name)
        {
            return Find(_buildIndex, _name) != null;
        }

        static Registered Find(int _buildIndex, string _name)
        {
            // A name matches only the registered name exactly, while Unity's scene lookups also
            // accept a scene path.
            return s_registered.FirstOrDefault(r => _name != null ? r.Name == _name : r.BuildIndex == _buildIndex);
        }

        internal static SceneData ActiveSceneData
        {
            get
            {
                // When there is no scene yet, the first read creates and lists an untitled scene
                // with build index -1, so sceneCount counts it only after something asks for the
                // active scene; in Unity a scene is loaded from the start.
                if (s_active == null)
                {
                    s_active = new SceneData { Name = "Untitled", BuildIndex = -1, Loaded = true };
                    s_loaded.Add(s_active);
                }
                return s_active;
            }
        }

        public static int sceneCount
        {
            get { return s_loaded.Count; }
        }

        public static int sceneCountInBuildSettings
        {
            get { return s_registered.Count; }
        }

        public static Scene GetSceneAt(int _index)
        {
            return new Scene(s_loaded[_index]);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(ActiveSceneData);
        }

        public static bool SetActiveScene(Scene _scene)
        {
            if (!_scene.isLoaded)
            {
                return false;
            }
            s_active = _scene.m_data;
            return true;
        }

        public static Scene GetSceneByName(string _name)
        {
            return new Scene(s_loaded.FirstOrDefault(s => s.Name == _name));
        }

        public static Scene GetSceneByBuildIndex(int _buildIndex)
        {
            return new Scene(s_loaded.FirstOrDefault(s => s.BuildIndex == _buildIndex));
        }

        public static void LoadScene(int _sceneBuildIndex, LoadSceneMode _mode = LoadSceneMode.Single)
        {
            Queue(Find(_sceneBuildIndex, null), _mode, "" + _sceneBuildIndex, null);
        }

        public static void LoadScene(string _sceneName, LoadSceneMode _mode = LoadSceneMode.Single)
        {
            Queue(Find(-1, _sceneName), _mode, _sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(int _sceneBuildIndex, LoadSceneMode _mode = LoadSceneMode.Single)
        {
            return Queue(Find(_sceneBuildIndex, null), _mode, "" + _sceneBuildIndex, new AsyncOperation());
        }

        public static AsyncOperation LoadSceneAsync(string _sceneName, LoadSceneMode _mode = LoadSceneMode.Single)
        {
            return Queue(Find(-1, _sceneName), _mode, _sceneName, new AsyncOperation());
        }

        static AsyncOperation Queue(Registered _scene, LoadSceneMode _mode, string _what, AsyncOperation _op)
        {
            if (_scene == null)
            {
                Debug.LogError("Scene '" + _what + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            SceneData data = new SceneData { Name = _scene.Name, BuildIndex = _scene.BuildIndex };
            if (_op != null)
            {
                s_loaded.Add(data);
            }
            s_pending.Add(new Pending { Scene = _scene, Mode = _mode, Operation = _op, Data = data });
            return _op;
        }

        public static AsyncOperation UnloadSceneAsync(int _sceneBuildIndex)
        {
            return Unload(s_loaded.FirstOrDefault(s => s.BuildIndex == _sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(string _sceneName)
        {
            return Unload(s_loaded.FirstOrDefault(s => s.Name == _sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene _scene)
        {
            return Unload(_scene.m_data);
        }

        static AsyncOperation Unload(SceneData _scene)
        {
            if (_scene == null || !_scene.Loaded || s_loaded.Count <= 1)
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_unloading.Add(new KeyValuePair<SceneData, AsyncOperation>(_scene, op));
            return op;
        }

        // the frame loop's part: loads take effect at the start of a frame
        internal static void ProcessPending()
        {
            foreach (KeyValuePair<SceneData, AsyncOperation> u in s_unloading.ToList())
            {
                s_unloading.Remove(u);
                DoUnload(u.Key);
                u.Value.Complete();
            }
            // Each pending load advances on its own, so one held back by allowSceneActivation does
            // not delay later ones, whereas Unity completes async scene operations in order and a
            // held one stalls those queued after it.
            foreach (Pending p in s_pending.ToList())
            {
                if (p.Operation != null)
                {
                    // an async load spends a few frames reaching 0.9, then waits for allowSceneActivation
                    p.Frames++;
                    p.Operation.m_progress = System.Math.Min(0.9f, p.Frames * 0.3f);
                    if (p.Operation.m_progress < 0.9f || !p.Operation.allowSceneActivation)
                    {
                        continue;
                    }
                }
                s_pending.Remove(p);
                DoLoad(p.Scene, p.Mode, p.Data);
                p.Operation?.Complete();
            }
        }

        static void DoUnload(SceneData _scene)
        {
            foreach (GameObject root in new Scene(_scene).GetRootGameObjects())
            {
                EngineLoop.DestroyNow(root);
            }
            _scene.Loaded = false;
            s_loaded.Remove(_scene);
            if (s_active == _scene)
            {
                s_active = s_loaded.FirstOrDefault();
            }
            sceneUnloaded?.Invoke(new Scene(_scene));
        }

        static void DoLoad(Registered _scene, LoadSceneMode _mode, SceneData _data)
        {
            if (_mode == LoadSceneMode.Single)
            {
                foreach (SceneData loaded in s_loaded.Where(s => s.Loaded).ToList())
                {
                    DoUnload(loaded);
                }
            }
            _data.Loaded = true;
            if (!s_loaded.Contains(_data))
            {
                s_loaded.Add(_data);
            }
            if (_mode == LoadSceneMode.Single)
            {
                s_active = _data;
            }
            EngineLoop.Deferred(_data, _scene.Build);
            sceneLoaded?.Invoke(new Scene(_data), _mode);
        }

        internal static void ResetScenes()
        {
            s_registered.Clear();
            s_loaded.Clear();
            s_pending.Clear();
            s_unloading.Clear();
            s_active = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
