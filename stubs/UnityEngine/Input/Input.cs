// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (part of the plain Unity engine stand-in, see
// README): a touch screen that reports pressure; no touches and no keys unless the player or a test sets them with
// SetTouches / PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        E = 101
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public static class Input
    {
        static Touch[] s_touches = new Touch[0];
        static readonly Dictionary<KeyCode, int> s_keyDownFrame = new Dictionary<KeyCode, int>();

        public static bool touchPressureSupported = true;

        // stand-in: the device's Touch.maximumPossiblePressure (1 is the pressure of an average touch)
        public const float MaximumPossiblePressure = 5f;

        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch GetTouch(int _index)
        {
            return s_touches[_index];
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return s_keyDownFrame.TryGetValue(_key, out int frame) && frame == Time.frameCount;
        }

        // stand-in: the touches on the screen until set again (none clears them)
        public static void SetTouches(params Touch[] _touches)
        {
            s_touches = _touches ?? new Touch[0];
        }

        // stand-in: the key goes down in the next frame
        public static void PressKey(KeyCode _key)
        {
            s_keyDownFrame[_key] = Time.frameCount + 1;
        }
    }
}
