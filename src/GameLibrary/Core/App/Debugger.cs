using UnityEngine;

namespace GameLibrary.Core.App
{
    /// The app's log.
    public static class Debugger
    {
        public static void LogError(string _message)
        {
            Debug.LogError(_message);
        }
    }
}
