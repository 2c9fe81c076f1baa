// Stand-in for UnityEngine.Debug (part of the plain Unity engine stand-in, see README): prints to the console
// and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        static void Write(LogType _type, object _message)
        {
            string text = _message == null ? "Null" : _message.ToString();
            Console.WriteLine(_type == LogType.Log ? text : _type + ": " + text);
            Application.RaiseLog(text, _type);
        }

        public static void Log(object _message)
        {
            Write(LogType.Log, _message);
        }

        /// <summary>
        /// The context object is ignored in this stub, and the message is written just as the plain
        /// overload writes it. Unity uses the context to highlight that object in the Editor when
        /// the console entry is selected.
        /// </summary>
        public static void Log(object _message, Object _context)
        {
            Write(LogType.Log, _message);
        }

        public static void LogFormat(string _format, params object[] _args)
        {
            Write(LogType.Log, string.Format(_format, _args));
        }

        public static void LogWarning(object _message)
        {
            Write(LogType.Warning, _message);
        }

        public static void LogWarning(object _message, Object _context)
        {
            Write(LogType.Warning, _message);
        }

        public static void LogError(object _message)
        {
            Write(LogType.Error, _message);
        }

        public static void LogError(object _message, Object _context)
        {
            Write(LogType.Error, _message);
        }

        public static void LogErrorFormat(string _format, params object[] _args)
        {
            Write(LogType.Error, string.Format(_format, _args));
        }

        public static void LogException(Exception _exception)
        {
            Write(LogType.Exception, _exception);
        }
    }
}
