using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.ActionPhase;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;

namespace ECDS2017.Player
{
    /// A challenge zone as a driving scene places it: the trigger that offers the challenge on the G000 HUD (with its
    /// marker, hidden while a challenge runs) and the challenge's helper with its start, its checkpoints and its goal
    /// (the last point). The checkpoint and goal gates wait inactive until the challenge loads.
    public static class ChallengeZone
    {
        public static ECDS2017_CheckpointChallengeHelper Place(ECDS2017_CheckpointChallenge _challenge, Vector3 _zone, Vector3 _start, params Vector3[] _points)
        {
            GameObject root = new GameObject(_challenge.name);
            root.SetActive(false);

            GameObject zone = Gate(root, "Zone", _zone, 10f);
            zone.SetActive(true);
            new GameObject("Marker").transform.SetParent(zone.transform, false);
            ChallengeTrigger trigger = zone.AddComponent<ChallengeTrigger>();
            trigger.WindowId = WindowId.G000_HUD;
            trigger.WindowConfiguration = ChallengeAssets.HUDConfiguration();
            trigger.Challenge2Load = _challenge;

            ECDS2017_CheckpointChallengeHelper helper = root.AddComponent<ECDS2017_CheckpointChallengeHelper>();
            helper.Challenge = _challenge;
            Inspector.Set(helper, "StartPosition", Gate(root, "Start", _start, 0f).transform);
            Inspector.Set(helper, "CheckpointPositions", _points.Take(_points.Length - 1).Select((p, i) => Gate(root, "Point" + i, p, 0f).transform).ToArray());
            Inspector.Set(helper, "CheckpointObject", Gate(root, "Checkpoint", _start, 8f).AddComponent<ECDS2017_ChallengeCheckpoint>());
            Inspector.Set(helper, "GoalObject", Gate(root, "Goal", _points.Last(), 8f).AddComponent<ECDS2017_ChallengeGoal>());
            Inspector.Set(helper, "OnlyHasGoal", _points.Length == 1);

            root.SetActive(true);
            return helper;
        }

        // an inactive point of the zone; with a size, a trigger box of that size
        private static GameObject Gate(GameObject _root, string _name, Vector3 _position, float _size)
        {
            GameObject gate = new GameObject(_name);
            gate.SetActive(false);
            gate.transform.SetParent(_root.transform, false);
            gate.transform.position = _position;
            if (_size > 0f)
            {
                BoxCollider box = gate.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = Vector3.one * _size;
            }
            return gate;
        }
    }
}
