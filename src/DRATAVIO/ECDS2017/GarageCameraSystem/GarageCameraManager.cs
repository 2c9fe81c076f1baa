/*
 * Holds six scene cameras and keeps only the chosen one's GameObject active: every ChangeTo...
 * call goes through ChangeTo, which toggles all six and remembers the choice in m_activeCamera.
 * Entering the orbit view reads that remembered camera's transform before switching. Leaving it
 * only turns orbiting off and activates no other camera.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.GarageCameraSystem
{
    /// The garage's cameras: the windows switch which one is active; the orbit camera starts where the previous one stood.
    public class GarageCameraManager : MonoBehaviour
    {
        public Camera SelectionCamera;
        public Camera UpgradeCamera;
        public Camera PaintJobCamera;
        public Camera ZoneSelectionCamera;
        public Camera AnimatedPurchaseCamera;
        public DRATAVIO_OrbitCamera OrbitCamera;

        private Camera m_activeCamera;

        #region Public Methods

        public void ChangeToSelectionCamera()
        {
            ChangeTo(SelectionCamera);
        }

        public void ChangeToUpgradeCamera()
        {
            ChangeTo(UpgradeCamera);
        }

        public void ChangeToPaintJobCamera()
        {
            ChangeTo(PaintJobCamera);
        }

        public void ChangeToZoneSelectionCamera()
        {
            ChangeTo(ZoneSelectionCamera);
        }

        public void ChangeToAnimatedPurchaseCamera()
        {
            ChangeTo(AnimatedPurchaseCamera);
        }

        public void ChangeToOrbitCamera()
        {
            // Read before ChangeTo overwrites m_activeCamera; it is null on the first switch, when
            // no camera was chosen yet.
            Transform from = m_activeCamera != null ? m_activeCamera.transform : null;
            ChangeTo(OrbitCamera.GetComponent<Camera>());
            OrbitCamera.EnableOrbitCamera(true, from);
        }

        public void ExitOrbitCamera()
        {
            // Switches no camera itself; another ChangeTo... call is needed to show a different
            // view.
            OrbitCamera.EnableOrbitCamera(false);
        }

        #endregion

        private void ChangeTo(Camera _camera)
        {
            // All six objects are toggled on each switch, so a camera turned on by other means is
            // turned off here too.
            foreach (Camera camera in new[] { SelectionCamera, UpgradeCamera, PaintJobCamera, ZoneSelectionCamera, AnimatedPurchaseCamera, OrbitCamera.GetComponent<Camera>() })
            {
                // Compared by reference: the Camera component of OrbitCamera passed by
                // ChangeToOrbitCamera matches the last entry of the array.
                camera.gameObject.SetActive(camera == _camera);
            }
            m_activeCamera = _camera;
        }
    }
}
