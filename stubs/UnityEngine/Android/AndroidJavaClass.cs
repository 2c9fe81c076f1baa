// Stand-in for UnityEngine.AndroidJavaClass on an Android device (part of the plain Unity engine stand-in, see
// README): the game's Java helper com.gamelibrary.PermissionHelper answers its static calls. A permission check or
// request answers through UnitySendMessage to the named GameObject with "permission|answer" (the device's answer is
// settable, GRANTED by default); a restart request is logged.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        // stand-in: the device's answer to permission checks and requests, and its Android SDK level
        public static string PermissionAnswer = "GRANTED";
        public static int SdkLevel = 28;

        readonly string m_className;

        public AndroidJavaClass(string _className)
        {
            m_className = _className;
        }

        // stand-in: no Java reference to release
        public void Dispose()
        {
        }

        public void CallStatic(string _methodName, params object[] _args)
        {
            Call(_methodName, _args);
        }

        public T CallStatic<T>(string _methodName, params object[] _args)
        {
            return (T)Call(_methodName, _args);
        }

        object Call(string _method, object[] _args)
        {
            switch (m_className + "." + _method)
            {
                case "com.gamelibrary.PermissionHelper.isSDKLevelHighOrEqualTo":
                    return SdkLevel >= (int)_args[0];
                case "com.gamelibrary.PermissionHelper.isPermissionGranted":
                case "com.gamelibrary.PermissionHelper.grantPermission":
                    UnitySendMessage((string)_args[1], (string)_args[2], _args[0] + "|" + PermissionAnswer);
                    return null;
                case "com.gamelibrary.PermissionHelper.restartApp":
                    Debug.Log("Android: the app restarts in " + _args[0] + " s");
                    return null;
            }
            // An unknown method throws a plain Exception in this stub, unlike Unity, which throws
            // an AndroidJavaException carrying the Java error.
            throw new Exception("java.lang.NoSuchMethodError: " + m_className + "." + _method);
        }

        // the native side's way back: a message to the methods of that name on the named GameObject
        static void UnitySendMessage(string _objectName, string _methodName, string _message)
        {
            GameObject target = GameObject.Find(_objectName);
            if (target == null)
            {
                Debug.Log("SendMessage: object " + _objectName + " not found!");
                return;
            }
            target.SendMessage(_methodName, _message);
        }

        internal static void ResetState()
        {
            PermissionAnswer = "GRANTED";
            SdkLevel = 28;
        }
    }
}
