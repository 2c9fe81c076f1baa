/*
 * Empty handlers for download and load progress and completion, usable as event targets that do
 * nothing.
 */
using UnityEngine;

namespace Extreme2017.Testing.Common
{
    public class Wait4LevelListener : MonoBehaviour
    {
        public void OnDownloadProgressEvent(float progress) { }
        public void OnDownloadFinishedEvent() { }
        public void OnLoadProgressEvent(float progress) { }
        public void OnLoadFinishedEvent() { }
    }
}
