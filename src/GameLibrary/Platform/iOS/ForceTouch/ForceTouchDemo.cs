/*
 * Demo component that displays the pressure reported for the first touch on a device with force
 * touch. UpdateValue stores the latest ratio, duration and stability. Update formats these with
 * the touch's phase, type name and maximum possible pressure into the info text, or shows "Not
 * supported" when pressure is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameLibrary.Platform.iOS.ForceTouch
{
    [RequireComponent(typeof(ForceTouch))]
    public class ForceTouchDemo : MonoBehaviour
    {
        public Window PeekWindow;
        public Text InfoText;

        #region Private

        private ForceTouch m_forceTouchProxy;
        private float m_pressureRatio;
        private float m_pressureDuration;
        private bool m_isStable;

        #endregion

        #region Methods

        private void Awake()
        {
            m_forceTouchProxy = GetComponent<ForceTouch>();
        }

        public void ShowWindow()
        {
            PeekWindow.RequestShow();
        }

        public void Vibrate()
        {
            Handheld.Vibrate();
        }


        /// <summary>
        /// Values are only stored here; they appear on screen at the next Update.
        /// </summary>
        public void UpdateValue (float _ratio, float _duration, bool _stable)
        {
            m_pressureRatio = _ratio;
            m_pressureDuration = _duration;
            m_isStable = _stable;
        }


        #endregion

        private void Update()
        {
            if (m_forceTouchProxy.IsTouchPressureEnabled)
            {
                // This only demonstrates the first touch.
                if (Input.touchCount > 0)
                {
                    Touch _t = Input.GetTouch(0);
                    // Example: a ratio of 0.5 while stable gives " 50% stable [max] (duration)" on
                    // the first line, then the phase and "Touch" on the second.
                    InfoText.text = string.Format(" {0}% {1} [{4}] ({5})\n{2} {3}", m_pressureRatio * 100.0f, m_isStable ? "stable" : "moving", _t.phase, _t.GetType().Name, _t.maximumPossiblePressure, m_pressureDuration);
                }
            }
            else
            {
                InfoText.text = "Not supported";
            }
        }
    }
}
