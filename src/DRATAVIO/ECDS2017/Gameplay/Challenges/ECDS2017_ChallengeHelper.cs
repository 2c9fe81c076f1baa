/*
 * Base helper for challenges that place the player's car. Initialize caches the start pose and the
 * scene's AxesRepositionCarBehaviour and records the slot's current zone. Every later move goes
 * through that component together with the recorded zone. Initialize must run before
 * ResetChallenge or MovePlayerToPosition, since both rely on these cached values.
 */
using GameLibrary.Core;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.SaveGame.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public abstract class ECDS2017_ChallengeHelper : ChallengeHelper
    {
        [SerializeField] protected Transform StartPosition;
        public AxesRepositionCarBehaviour AxesRepositionCarBehaviour { get; protected set; }

        protected Vector3 StartPlayerPosition;
        protected Quaternion StartPlayerRotation;

        protected Vector3 OriginalPlayerPosition;
        protected Quaternion OriginalPlayerRotation;

        /// <summary>
        /// Zone captured at Initialize, or INVALID without a GameApp, and passed with every
        /// reposition.
        /// </summary>
        protected ZoneType m_challengeStartZone;

        public override void Initialize()
        {
            StartPlayerPosition = StartPosition.position;
            StartPlayerRotation = StartPosition.rotation;

            // Takes whichever AxesRepositionCarBehaviour the scene search returns; if several
            // exist, which one is used is not controlled here.
            AxesRepositionCarBehaviour = GameObject.FindObjectOfType<AxesRepositionCarBehaviour>();

            if (Singleton<GameApp>.IsInstanceValid)
            {
                m_challengeStartZone = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>().CurrenZone;
            }
            else
            {
                m_challengeStartZone = ZoneType.INVALID;
            }
        }

        public override void ResetChallenge()
        {
            MovePlayerToPosition(true);
        }

        /// <summary>
        /// Stores the car's current pose so MovePlayerToPosition(false) can return it there. Until
        /// this is called, the original pose fields hold their default values.
        /// </summary>
        public void RecordPlayerPosition()
        {
            OriginalPlayerPosition = AxesRepositionCarBehaviour.transform.position;
            OriginalPlayerRotation = AxesRepositionCarBehaviour.transform.rotation;
        }

        private void RepositionPlayer(Vector3 _carPosition, Quaternion _carRotation)
        {
            AxesRepositionCarBehaviour.ForceRepositionCar(_carPosition, _carRotation, m_challengeStartZone);
        }

        /// <summary>
        /// True sends the car to the StartPosition pose captured in Initialize; false sends it to
        /// the pose saved by RecordPlayerPosition.
        /// </summary>
        public void MovePlayerToPosition(bool _toStartPosition)
        {
            Vector3 newPos = StartPlayerPosition;
            Quaternion newRot = StartPlayerRotation;

            if (!_toStartPosition)
            {
                newPos = OriginalPlayerPosition;
                newRot = OriginalPlayerRotation;
            }

            RepositionPlayer(newPos, newRot);
        }
    }
}
