/*
 * Shows a HUD popup near a challenge start. When the player enters, it hands the chosen Challenge
 * to the HUD window configuration, and it clears it again on exit. Entry and exit are ignored
 * unless the window manager is showing this trigger's window and no challenge is running. It also
 * listens to the challenge manager's load and unload events, hiding its child objects while a
 * challenge is loaded and showing them again on unload. The manager is looked up through the app's
 * challenges backend addon on every access, so it is null when no valid GameApp exists.
 */
using UnityEngine;
using UnityEngine.Events;
using GameLibrary.Core;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Gameplay.Challenges.Addons;
using DRATAVIO.ECDS2017.UI.Windows;

namespace DRATAVIO.ECDS2017.Gameplay.ActionPhase
{
    public class ChallengeTrigger : TriggerPopupWindowNavigation
    {
        [Space]
        public Challenge Challenge2Load;




        /// <summary>
        /// Resolved anew on each read rather than cached, and null when the GameApp singleton is
        /// not valid.
        /// </summary>
        private ChallengesManager ChallengesMgr
        {
            get
            {
                if (Singleton<GameApp>.IsInstanceValid)
                {
                    ChallengesBackendAddon _challengesBackend = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN) as ChallengesBackendAddon;
                    return _challengesBackend.ChallengesMgr;
                }
                return null;
            }
        }

        /// <summary>
        /// Subscribes to load and unload events and sets the starting child visibility. Children
        /// show when there is no manager or no challenge is active, so enabling during a running
        /// challenge starts hidden.
        /// </summary>
        private void OnEnable()
        {
            ChallengesManager _challengesMgr = this.ChallengesMgr;
            if (_challengesMgr != null)
            {
                _challengesMgr.OnChallengeLoadEvent.AddListener(OnChallengeLoadEventHandler);
                _challengesMgr.OnChallengeUnloadEvent.AddListener(OnChallengeUnloadEventHandler);
            }

            this.SetChildActive(_challengesMgr == null || !_challengesMgr.IsAnyChallengeActive);
        }

        /// <summary>
        /// Removes the same handlers, so a disabled trigger no longer toggles its children.
        /// </summary>
        private void OnDisable()
        {
            ChallengesManager _challengesMgr = this.ChallengesMgr;
            if (_challengesMgr != null)
            {
                _challengesMgr.OnChallengeUnloadEvent.RemoveListener(OnChallengeUnloadEventHandler);
                _challengesMgr.OnChallengeLoadEvent.RemoveListener(OnChallengeLoadEventHandler);
            }
        }

        /// <summary>
        /// The base popup logic runs only after the window and challenge checks pass. The
        /// configuration is written only after the base reports success, so true means
        /// Challenge2Load was handed over.
        /// </summary>
        protected override bool OnTriggerEnterImpl(Collider _other)
        {
            if (m_windowMgr.CurrentWindow.WindowId != this.WindowId)
                return false;

            ChallengesManager _challengesMgr = this.ChallengesMgr;
            if (_challengesMgr == null)
                return false;

            if (_challengesMgr.IsAnyChallengeActive)
                return false;

            if (!base.OnTriggerEnterImpl(_other))
                return false;

            G000_HUDWindowConfiguration configuration = this.WindowConfiguration as G000_HUDWindowConfiguration;
            if (configuration == null)
                return false;

            configuration.Challenge2Load = this.Challenge2Load;

            return true;
        }

        /// <summary>
        /// Clears Challenge2Load before the base handles exit, so the window does not keep the
        /// challenge after the player leaves. While a challenge is active, exit is ignored just as
        /// entry is.
        /// </summary>
        protected override bool OnTriggerExitImpl(Collider _other)
        {
            if (m_windowMgr.CurrentWindow.WindowId != this.WindowId)
                return false;

            ChallengesManager _challengesMgr = this.ChallengesMgr;
            if (_challengesMgr == null)
                return false;

            if (_challengesMgr.IsAnyChallengeActive)
                return false;

            G000_HUDWindowConfiguration configuration = this.WindowConfiguration as G000_HUDWindowConfiguration;
            if (configuration == null)
                return false;

            configuration.Challenge2Load = null;

            return base.OnTriggerExitImpl(_other);
        }


        private void OnChallengeLoadEventHandler()
        {
            this.SetChildActive(false);
        }

        private void OnChallengeUnloadEventHandler()
        {
            this.SetChildActive(true);
        }


        /// <summary>
        /// Toggles each direct child rather than this object, so this component stays enabled and
        /// keeps its event subscriptions.
        /// </summary>
        private void SetChildActive(bool _active)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(_active);
            }
        }
    }
}
