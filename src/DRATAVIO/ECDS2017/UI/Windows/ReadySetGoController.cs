/*
 * Plays the ready-set-go countdown for the challenge HUD. The HUD links itself through Initialize
 * and calls PlayAnimation, which shows the overlay and fires the Animator trigger. ChallengeReady
 * then forwards to the HUD's ChallengeReady, which starts the challenge, and hides the overlay.
 */
using GameLibrary.Core.UI.Localization;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [RequireComponent( typeof( Animator ) )]
    public class ReadySetGoController : LocalizableMonoBehaviour
    {
        public TMP_Text ReadyLabel;
        public TMP_Text SetLabel;
        public TMP_Text GoLabel;
        public GameObject OverlayGO;

        private Animator m_Animator;

        private G100_HUDWindowViewController m_WindowController;

        protected override bool AutoTranslateOnEnable
        {
            get { return true; }
        }

        private void Start()
        {
            // Caches the required Animator and starts with the overlay hidden.
            m_Animator = GetComponent<Animator>();
            OverlayGO.SetActive( false );
        }

        public void Initialize( G100_HUDWindowViewController _windowController )
        {
            m_WindowController = _windowController;
        }

        public void PlayAnimation()
        {
            // With no linked window nothing plays, since ChallengeReady would have no window to
            // notify.
            if( m_WindowController == null )
            {
                return;
            }
            OverlayGO.SetActive( true );
            m_Animator.SetTrigger( "ReadySetGo" );
        }

        public void ChallengeReady()
        {
            m_WindowController.ChallengeReady();
            OverlayGO.SetActive( false );
        }


        protected override void DoTranslateImpl()
        {
            // The labels are filled on translation, which this component asks for on enable.
            ReadyLabel.text = TranslationMgr.GetString( "STR_READY" );
            SetLabel.text = TranslationMgr.GetString( "STR_SET" );
            GoLabel.text = TranslationMgr.GetString( "STR_GO" );
        }
    }
}
