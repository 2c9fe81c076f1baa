// Stand-in for UnityEngine.Application (part of the plain Unity engine stand-in, see README): platform and
// reachability settable, persistentDataPath in the folder named by ECDS2017_DATA, streamed levels, Quit.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// These are settable fields with fixed defaults here, reset by ResetState; in Unity both
        /// are read-only properties that report the running device.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ECDS2017_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "ECDS2017");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool CanStreamedLevelBeLoaded(int _levelIndex)
        {
            return SceneManager.IsRegistered(_levelIndex, null);
        }

        public static bool CanStreamedLevelBeLoaded(string _levelName)
        {
            return SceneManager.IsRegistered(-1, _levelName);
        }

        /// <summary>
        /// Gives only 1 or 0 here; Unity can report values in between while a level is still being
        /// streamed.
        /// </summary>
        public static float GetStreamProgressForLevel(int _levelIndex)
        {
            return CanStreamedLevelBeLoaded(_levelIndex) ? 1f : 0f;
        }

        public static float GetStreamProgressForLevel(string _levelName)
        {
            return CanStreamedLevelBeLoaded(_levelName) ? 1f : 0f;
        }

        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        internal static void RaiseLog(string _text, LogType _type)
        {
            logMessageReceived?.Invoke(_text, _type == LogType.Log ? "" : Environment.StackTrace, _type);
        }

        internal static void ResetState()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
