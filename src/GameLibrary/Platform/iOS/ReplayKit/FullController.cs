/*
 * Drives a ReplayKit recording panel through animator states. LateUpdate shows the panel's
 * children only when recording is available and moves the animator between the hidden, recording
 * and share states to match Binding's recording flags, skipping frames while a transition runs.
 * ToggleRecording starts or stops recording, and ShareVideo opens the preview of a finished
 * recording.
 */
using UnityEngine;

namespace GameLibrary.Platform.iOS.ReplayKit
{
    [RequireComponent(typeof(Animator))]
    public class FullController : MonoBehaviour
    {
        public bool UseMicrophone;

        #region Private

        private Animator m_animator;

        #endregion

        #region Properties

        private bool IsInTransition => m_animator.IsInTransition(0);

        #endregion

        #region Methods

        // Use this for initialization
        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            if (m_animator == null)
            {
                return;
            }
        }

        // Update is called once per frame
        private void LateUpdate()
        {
            // While the animator is between states, none of the checks below run and the children
            // keep their previous active state.
            if (IsInTransition)
            {
                return;
            }

            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(Binding.IsAvailable);
            }

            // Show animations.
            if (IsState("ShareIsHide") && Binding.IsRecording)
            {
                StartRecodingAnimation();
            }

            // A finished recording moves the panel to the share state, either directly from hidden
            // or by ending the recording animation.
            if (IsState("ShowRecording") || IsState("ShareIsHide"))
            {
                if (Binding.HaveRecordingAvailable)
                {
                    ShowHaveRecording();
                }
            }

            // Once no recording is available any more, the share panel hides.
            if (IsState("ShareIsShown") && !Binding.HaveRecordingAvailable)
            {
                HideHaveRecording();
            }
        }


        public void ToggleRecording()
        {
            // Ignored while a transition runs or while a finished recording is still waiting to be
            // shared.
            if (IsInTransition || Binding.HaveRecordingAvailable)
            {
                return;
            }

            if (Binding.IsRecording)
            {
                Binding.StopRecording();
                if (IsState("ShowRecording"))
                {
                    // HaveRecordingAvailable is read right after StopRecording and chooses between
                    // ending with or without the share panel.
                    StopRecordingAnimation(Binding.HaveRecordingAvailable);
                }
            }
            else
            {
                Binding.StartRecording(UseMicrophone);
                if (IsState("ShowRecording"))
                {
                    StartRecodingAnimation();
                }
            }
        }


        public void ShareVideo()
        {
            if (IsInTransition)
            {
                return;
            }

            if (Binding.HaveRecordingAvailable)
            {
                Binding.Preview();
            }
        }


        #endregion

        #region Utils

        /// <summary>
        /// Fires only from ShareIsHide, so calls made in other states do nothing.
        /// </summary>
        private void StartRecodingAnimation()
        {
            if (IsState("ShareIsHide"))
            {
                m_animator.SetTrigger("StartRecording");
            }
        }

        private void StopRecordingAnimation(bool withShare)
        {
            m_animator.SetTrigger(withShare ? "StopRecordingWithShare" : "StopRecording");
        }


        private void ShowHaveRecording()
        {
            if (IsState("ShareIsHide"))
            {
                m_animator.SetTrigger("StartShare");
            }
            else if (IsState("ShowRecording"))
            {
                m_animator.SetTrigger("StopRecordingWithShare");
            }
        }


        private void HideHaveRecording()
        {
            if (IsState("ShareIsShown"))
            {
                m_animator.SetTrigger("StopShare");
            }
        }

        private bool IsState(string stateName)
        {
            return m_animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
        }
        #endregion
    }
}
