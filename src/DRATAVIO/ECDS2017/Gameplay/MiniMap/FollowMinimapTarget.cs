/*
 * Moves a minimap rig toward a target each late frame. It eases the rig's position and yaw, zooms
 * the orthographic camera with the target car's speed, and counter-rotates the target blip by the
 * lag between rig yaw and target yaw. Start needs an RCC_CarControllerV3 on Target and records the
 * base camera size.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.MiniMap
{
    public class FollowMinimapTarget : MonoBehaviour
    {

        public Transform Target;
        public Transform TargetBlip;
        public Camera Camera;
        private Quaternion m_targetRot;
        [Range(0, 1)]
        public float maxDeltaSize = 0.1f;
        private RCC_CarControllerV3 carReference;
        float targetSize;
        float scaledDeltaSize;
        float minimapDeltaRotation;
        // Use this for initialization

        private void Start()
        {
            carReference = Target.GetComponent<RCC_CarControllerV3>();

            targetSize = Camera.orthographicSize;
            scaledDeltaSize = maxDeltaSize * targetSize;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (Target != null)
            {
                transform.position = Vector3.Slerp(transform.position, Target.position, Time.deltaTime);
                m_targetRot = Quaternion.identity;
                m_targetRot.eulerAngles = new Vector3(0, Target.rotation.eulerAngles.y, 0);
                minimapDeltaRotation = transform.rotation.eulerAngles.y - m_targetRot.eulerAngles.y;
                transform.rotation = Quaternion.Slerp(transform.rotation, m_targetRot, Time.deltaTime);
                // With size 10 and maxDeltaSize 0.1, the zoom runs from 9.5 when the car is
                // stopped to 11 at top speed.
                Camera.orthographicSize = targetSize + Mathf.Lerp(-scaledDeltaSize / 2, scaledDeltaSize, carReference.speed / carReference.maxspeed);
                TargetBlip.localRotation = Quaternion.Euler(90, -minimapDeltaRotation, 0);
            }
        }
    }
}
