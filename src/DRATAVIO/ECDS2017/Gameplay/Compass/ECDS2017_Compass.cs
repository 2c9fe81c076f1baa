using DRATAVIO.ECDS2017.Gameplay.Compass.Interfaces;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Compass
{
    /// A HUD compass: turns its needle towards the target as seen from the origin (the player's car) and gives the
    /// distance to it (-1 while it has no origin or target).
    public class ECDS2017_Compass : MonoBehaviour
    {
        public RectTransform Needle;

        public Transform CompassOrigin { get; set; }
        public ICompassTarget CompassTarget { get; set; }

        public float Distance2Target
        {
            get { return HasTarget ? Vector3.Distance(CompassOrigin.position, CompassTarget.TargetPosition) : -1f; }
        }

        private bool HasTarget
        {
            get { return CompassOrigin != null && CompassTarget != null; }
        }

        private void Update()
        {
            if (HasTarget && Needle != null)
            {
                Vector3 direction = CompassOrigin.InverseTransformPoint(CompassTarget.TargetPosition);
                Needle.localEulerAngles = new Vector3(0f, 0f, -Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg);
            }
        }
    }
}
