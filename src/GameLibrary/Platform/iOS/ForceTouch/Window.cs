/*
 * Animator-driven panel that shows or hides only from its resting states. RequestShow fires the
 * Show trigger while in HideLoopPanel, and RequestHide fires Hide while in ShowLoopPanel; each
 * returns whether it fired. Requests during any other state, such as a transition animation, are
 * ignored.
 */
using UnityEngine;

namespace GameLibrary.Platform.iOS.ForceTouch
{
    [RequireComponent(typeof(Animator))]
    public class Window : MonoBehaviour
    {
        #region Private

        private Animator m_animator;

        #endregion

        #region Methods

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        public bool RequestShow()
        {
            if (IsState("HideLoopPanel"))
            {
                m_animator.SetTrigger("Show");
                return true;
            }
            return false;
        }


        public bool RequestHide()
        {
            if (IsState("ShowLoopPanel"))
            {
                m_animator.SetTrigger("Hide");
                return true;
            }
            return false;
        }

        public void CloseClick()
        {
            // Hide window when close button is clicked.
            RequestHide();
        }

        #endregion


        #region Utils

        /// <summary>
        /// Checks only the current state of animator layer 0.
        /// </summary>
        private bool IsState(string _stateName)
        {
            return m_animator.GetCurrentAnimatorStateInfo(0).IsName(_stateName);
        }

        #endregion
    }
}
