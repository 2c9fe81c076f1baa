using UnityEngine;

namespace GameLibrary.Core.Utils
{
    /// The one instance of T in the running scenes.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                }
                return s_instance;
            }
        }

        public static bool IsInstanceValid
        {
            get { return Instance != null; }
        }
    }

    /// A singleton that survives scene loads; a second copy destroys itself.
    public class PersistentSingleton<T> : Singleton<T> where T : MonoBehaviour
    {
        protected virtual void Awake()
        {
            if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
    }

    /// A behaviour whose GameObject survives scene loads.
    public class Persistent : MonoBehaviour
    {
        private void OnEnable()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
