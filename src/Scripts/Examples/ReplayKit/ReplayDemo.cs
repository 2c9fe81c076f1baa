/*
 * Immediate-mode GUI demo for the ReplayKit binding. A button starts or stops recording, and
 * labels show whether an availability notification arrived, the binding's last error and the last
 * caught exception. Preview and Discard buttons appear while a recording exists, and Update spins
 * an optional object.
 */
using UnityEngine;

public class ReplayDemo : MonoBehaviour
{
    public Transform RotatingGO;

    #region Private

    private bool m_AvaibleNotified;
    private string m_lastError = string.Empty;

    #endregion

    public void OnChangeAvailabilityEventHandler(bool newState)
    {
        // Records that a notification arrived; the new state itself is not kept.
        m_AvaibleNotified = true;
    }

    #region Methods

    private void OnGUI()
    {
        if (GameLibrary.Platform.iOS.ReplayKit.Binding.IsAvailable)
        {
            bool isRecodring = GameLibrary.Platform.iOS.ReplayKit.Binding.IsRecording;
            string buttonLabel = !isRecodring ? "Start Recording" : "Stop Recording";
            if (GUI.Button(new Rect(10, 10, 500, 200), buttonLabel))
            {
                try
                {
                    // The local flag is flipped so that the click acts on the opposite of the
                    // state shown on the button.
                    isRecodring = !isRecodring;
                    if (isRecodring)
                    {
                        GameLibrary.Platform.iOS.ReplayKit.Binding.StartRecording(false);
                    }
                    else
                    {
                        GameLibrary.Platform.iOS.ReplayKit.Binding.StopRecording();
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions from the binding are shown in the "Last exception" label instead
                    // of propagating out of OnGUI.
                    m_lastError = ex.ToString();
                }
            }
        }
        else
        {
            GUI.Label(new Rect(10, 10, 500, 200), "Not Available");
        }

        GUI.Label(new Rect(300, 10, 520, 50), "Notified: " + (m_AvaibleNotified ? "Yes" : "No"));
        GUI.Label(new Rect(10, 220, 500, 50), "Last error: " + GameLibrary.Platform.iOS.ReplayKit.Binding.LastError);
        GUI.Label(new Rect(10, 280, 500, 50), "Last exception: " + m_lastError);

        if (GameLibrary.Platform.iOS.ReplayKit.Binding.HaveRecordingAvailable)
        {
            if (GUI.Button(new Rect(10, 350, 500, 200), "Preview"))
            {
                GameLibrary.Platform.iOS.ReplayKit.Binding.Preview();
            }

            if (GUI.Button(new Rect(10, 560, 500, 200), "Discard"))
            {
                GameLibrary.Platform.iOS.ReplayKit.Binding.Discard();
            }
        }
    }

    void Update()
    {
        if (RotatingGO != null)
        {
            // Turns 60 degrees per second on each axis; at 30 frames per second that is 2 degrees
            // per frame.
            float value = Time.deltaTime * 60.0f;
            RotatingGO.Rotate(value, value, value);
        }
    }

    #endregion
}
