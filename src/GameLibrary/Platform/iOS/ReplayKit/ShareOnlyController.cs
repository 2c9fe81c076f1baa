/*
 * Shows its children only when ReplayKit is available and a recording is waiting, and lets
 * ShareVideo open that recording's preview.
 */
using UnityEngine;

namespace GameLibrary.Platform.iOS.ReplayKit
{
    public class ShareOnlyController : MonoBehaviour
    {
        private void LateUpdate()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(Binding.IsAvailable && Binding.HaveRecordingAvailable);
            }
        }

        public void ShareVideo()
        {
            if (Binding.HaveRecordingAvailable)
            {
                Binding.Preview();
            }
        }
    }
}
