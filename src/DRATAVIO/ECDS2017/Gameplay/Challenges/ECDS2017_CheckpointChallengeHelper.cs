/*
 * Runs a checkpoint course. A single CheckpointObject is moved through CheckpointPositions in
 * order, after which GoalObject is shown and reaching it ends the challenge. TargetPosition
 * follows whichever checkpoint or goal is active, for the compass. With OnlyHasGoal set, the
 * checkpoint list is skipped and only the goal is used.
 */
using UnityEngine;
using DRATAVIO.ECDS2017.Gameplay.Compass.Interfaces;


namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public class ECDS2017_CheckpointChallengeHelper : ECDS2017_ChallengeHelper, ICompassTarget
    {
        [SerializeField] protected Transform[] CheckpointPositions;
        /// <summary>
        /// Index of the checkpoint currently shown; it equals the array length once the goal is
        /// active.
        /// </summary>
        protected int ActualCheckpoint;

        [SerializeField] protected ECDS2017_ChallengeCheckpoint CheckpointObject;
        [SerializeField] protected ECDS2017_ChallengeGoal GoalObject;

        [SerializeField] protected bool OnlyHasGoal;

        private float timeCheckpointReached = 0.0f;
        private const float minTimeBetweenCheckpoints = .1f;

        public Vector3 TargetPosition { get; protected set; }

        /// <summary>
        /// Both objects are given this helper before either is shown, and the player is moved to
        /// the start last, through the base.
        /// </summary>
        public override void ResetChallenge()
        {
            GoalObject.LoadHelper(this);

            if (!OnlyHasGoal)
            {
                CheckpointObject.LoadHelper(this);
                ActualCheckpoint = 0;
                GoalObject.gameObject.SetActive(false);
                RepositionCheckpoint(ActualCheckpoint);
            }
            else
            {
                ActivateGoal();
            }

            base.ResetChallenge();
        }

        private void RepositionCheckpoint(int _checkpointIdx)
        {
            // Out-of-range indices do nothing and leave the checkpoint where it is.
            if (_checkpointIdx < 0 || _checkpointIdx >= CheckpointPositions.Length)
                return;

            CheckpointObject.gameObject.SetActive(false);
            CheckpointObject.transform.SetPositionAndRotation(CheckpointPositions[_checkpointIdx].position, CheckpointPositions[_checkpointIdx].rotation);
            TargetPosition = CheckpointObject.transform.position;
            CheckpointObject.gameObject.SetActive(true);
        }

        private void ActivateGoal()
        {
            CheckpointObject.gameObject.SetActive(false);
            GoalObject.gameObject.SetActive(true);
            TargetPosition = GoalObject.transform.position;
        }

        /// <summary>
        /// Example with three positions: reset shows index 0, and the next two reaches move it to 1
        /// and 2. The third reach makes ActualCheckpoint 3, equal to the length, so the goal
        /// activates.
        /// </summary>
        public void CheckpointReached()
        {
            if (Time.time < timeCheckpointReached + minTimeBetweenCheckpoints)   //Evitamos colisiones dobles con el mismo checkpoint
                return;

            timeCheckpointReached = Time.time;
            ++ActualCheckpoint;

            if (ActualCheckpoint < CheckpointPositions.Length)
            {
                RepositionCheckpoint(ActualCheckpoint);
            }
            else
            {
                ActivateGoal();
            }
        }

        public void GoalReached()
        {
            Challenge.EndChallenge();
        }
    }
}
