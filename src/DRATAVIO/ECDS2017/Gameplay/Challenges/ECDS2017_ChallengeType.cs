/*
 * Challenge type asset that can be created from the asset menu and adds nothing to ChallengeType.
 */
using GameLibrary.Gameplay.Challenges;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Challenges/Challenge Type")]
    public class ECDS2017_ChallengeType : ChallengeType
    {
    }
}
