/*
 * UI data asset for the checkpoint challenge that uses the shared HUD navigation unchanged.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Challenges/Challenge UI/Checkpoint UI Data")]
    public class ECDS2017_CheckpointChallengeUIData : ECDS2017_ChallengeUIData
    {
    }
}
