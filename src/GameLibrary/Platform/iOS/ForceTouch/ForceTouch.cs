using System;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Platform.iOS.ForceTouch
{
    /// Reads the pressure of the first touch where the device reports it (3D Touch) and hands it on as a ratio of
    /// the maximum pressure, with how long the touch has lasted and whether the pressure holds steady.
    public class ForceTouch : MonoBehaviour
    {
        [Serializable]
        public class PressureEvent : UnityEvent<float, float, bool> { }

        public PressureEvent OnPressureChangeEvent = new PressureEvent();
        public float StableThreshold = 0.05f;

        #region Private

        private float m_lastRatio;
        private float m_duration;

        #endregion

        public bool IsTouchPressureEnabled
        {
            get { return Input.touchPressureSupported; }
        }

        private void Update()
        {
            if (!IsTouchPressureEnabled || Input.touchCount == 0)
            {
                return;
            }
            Touch _touch = Input.GetTouch(0);
            float _ratio = _touch.maximumPossiblePressure > 0f ? _touch.pressure / _touch.maximumPossiblePressure : 0f;
            m_duration = _touch.phase == TouchPhase.Began ? 0f : m_duration + Time.deltaTime;
            OnPressureChangeEvent.Invoke(_ratio, m_duration, Mathf.Abs(_ratio - m_lastRatio) < StableThreshold);
            m_lastRatio = _ratio;
        }
    }
}
