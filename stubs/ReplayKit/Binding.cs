// Stand-in for the native iOS ReplayKit binding (GameLibrary.Platform.iOS.ReplayKit.Binding) on a device that
// records: it keeps the recording state; stopping leaves a recording, which a preview shows and then drops.
using UnityEngine;

namespace GameLibrary.Platform.iOS.ReplayKit
{
    public static class Binding
    {
        static float s_startTime;
        static float s_length;

        public static bool IsAvailable { get { return true; } }
        public static bool IsRecording { get; private set; }
        public static bool HaveRecordingAvailable { get; private set; }
        public static string LastError { get; private set; } = "";

        public static void StartRecording(bool _useMicrophone)
        {
            if (IsRecording)
            {
                LastError = "already recording";
                return;
            }
            IsRecording = true;
            HaveRecordingAvailable = false;
            s_startTime = Time.unscaledTime;
            Debug.Log("ReplayKit: recording" + (_useMicrophone ? " with the microphone" : ""));
        }

        public static void StopRecording()
        {
            if (!IsRecording)
            {
                LastError = "not recording";
                return;
            }
            IsRecording = false;
            HaveRecordingAvailable = true;
            s_length = Time.unscaledTime - s_startTime;
            Debug.Log(string.Format("ReplayKit: recording stopped ({0:0.0} s)", s_length));
        }

        /// <summary>
        /// Only logs and drops the recording. ReplayKit itself presents its own preview screen to
        /// the user, while nothing is shown here.
        /// </summary>
        public static void Preview()
        {
            if (!HaveRecordingAvailable)
            {
                LastError = "no recording";
                return;
            }
            Debug.Log(string.Format("ReplayKit: preview of the recording ({0:0.0} s), closed", s_length));
            HaveRecordingAvailable = false;
        }

        public static void Discard()
        {
            HaveRecordingAvailable = false;
            Debug.Log("ReplayKit: recording discarded");
        }

        internal static void ResetState()
        {
            IsRecording = false;
            HaveRecordingAvailable = false;
            LastError = "";
        }
    }
}
