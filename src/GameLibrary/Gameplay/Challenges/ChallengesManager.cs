/*
 * Tracks the single challenge in progress and drives its load and its exit, raising events around
 * each step and switching the HUD.
 */
using GameLibrary.Core.App;

namespace GameLibrary.Gameplay.Challenges
{
    /// Keeps the challenge in progress: loads it (to its HUD) and leaves it (back to the game's HUD, saving).
    public sealed class ChallengesManager
    {
        public ChallengeEvent OnChallengeLoadEvent = new ChallengeEvent();
        public ChallengeEvent OnChallengeUnloadEvent = new ChallengeEvent();
        public ChallengeEvent OnChallengeExitEvent = new ChallengeEvent();

        public Challenge InProgressChallenge { get; private set; }

        public bool IsAnyChallengeActive
        {
            get { return InProgressChallenge != null; }
        }

        public void LoadChallenge(Challenge _challenge)
        {
            // Only one challenge can be active; a load requested while another runs is ignored,
            // not queued.
            if (IsAnyChallengeActive)
            {
                return;
            }
            // The challenge is marked in progress before it loads, so IsAnyChallengeActive is
            // already true during its load and the load event.
            InProgressChallenge = _challenge;
            _challenge.LoadChallenge();
            OnChallengeLoadEvent.Invoke();
            _challenge.ChallengeUIData.Go2ChallengeHUD();
        }

        public void ExitActualChallenge()
        {
            Challenge challenge = InProgressChallenge;
            if (challenge == null)
            {
                return;
            }
            // Exit listeners run while the challenge is still in progress; unload listeners run
            // after it has been cleared.
            OnChallengeExitEvent.Invoke();
            challenge.UnloadChallenge();
            InProgressChallenge = null;
            OnChallengeUnloadEvent.Invoke();
            challenge.ChallengeUIData.Go2GameHUD();
            GameApp.Instance.RequestSaveGame();
        }
    }
}
