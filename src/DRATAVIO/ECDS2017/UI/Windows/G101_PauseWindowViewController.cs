/*
 * Extends the pause window for challenge play: OnTranslate fills the two exit-challenge labels
 * after the base translation, and ExitChallenge passes the exit request to the challenges manager.
 */
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class G101_PauseWindowViewController : G001_PauseWindowViewController
    {
        /*----------------------------------------------------------------------*/
        // INSPECTOR PROPERTIES (settable from the Editor)
        /*----------------------------------------------------------------------*/
        [Space( 10f )]
        [Header( "Challenge localizable labels" )]
        [Space( 5f )]
        public TMP_Text ExitChallengeTitleLabel;
        public TMP_Text ExitChallengeDescriptionLabel;

        /*----------------------------------------------------------------------*/
        // STATIC ACCESSORS FOR CORE ADDONS
        /*----------------------------------------------------------------------*/
        protected static ChallengesManager ChallengesMgr
        {
            get
            {
                // Resolved through the GameApp singleton on every access; if the addon is not a
                // ChallengesBackendAddon, the 'as' cast gives null and reading ChallengesMgr
                // throws.
                return ( Singleton<GameApp>.Instance.GetAddon<IBackendAddon>( ChallengesBackendAddon.ADDON_TOKEN ) as ChallengesBackendAddon ).ChallengesMgr;
            }
        }

        /*----------------------------------------------------------------------*/
        // VIEWCONTROLLER LIFECYCLE
        /*----------------------------------------------------------------------*/
        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            ExitChallengeTitleLabel.text = TranslationMgr.GetString( "STR_EXIT_CHALLENGE" );
            ExitChallengeDescriptionLabel.text = TranslationMgr.GetString( "STR_EXIT_CHALLENGE_PAUSE_DESCRIPTION" );
        }

        public void ExitChallenge()
        {
            // Only forwards the request; listeners on the manager's exit event, such as the
            // challenge HUD, do their own teardown.
            ChallengesMgr.ExitActualChallenge();
        }
    }
}
