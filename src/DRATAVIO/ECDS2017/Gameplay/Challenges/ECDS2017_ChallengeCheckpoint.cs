/*
 * Trigger components in the scene that report to a checkpoint challenge helper. A checkpoint
 * collider calls CheckpointReached, and the goal subclass calls GoalReached instead. Both ignore
 * triggers until LoadHelper has supplied a helper, and both react to any collider that enters,
 * without filtering it.
 */
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Gameplay.Challenges;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public class ECDS2017_ChallengeCheckpoint : MonoBehaviour
    {
        protected ECDS2017_CheckpointChallengeHelper Helper;

        public void LoadHelper(ECDS2017_CheckpointChallengeHelper _helper)
        {
            Helper = _helper;
        }

        public virtual void OnTriggerEnter(Collider other)
        {
            if (Helper == null) { return; }
            Helper.CheckpointReached();
        }
    }

    public class ECDS2017_ChallengeGoal : ECDS2017_ChallengeCheckpoint
    {
        /// <summary>
        /// Replaces the base behaviour entirely, so crossing a goal does not also count as a
        /// checkpoint.
        /// </summary>
        public override void OnTriggerEnter(Collider other)
        {
            if (Helper == null) { return; }
            Helper.GoalReached();
        }
    }
}
