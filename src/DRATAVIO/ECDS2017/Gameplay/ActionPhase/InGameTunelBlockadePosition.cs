/*
 * On start, spawns a tunnel blocker under PositionToSpawnBlocker when the current save slot does
 * not own the zone of Location, then passes Location on to the spawned InGameTunnelBlocker. Owned
 * zones get no blocker.
 */
using GameLibrary.Core.App;
using UnityEngine;
using UnityEngine.Serialization;
using GameLibrary.Core;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Gameplay.ActionPhase
{
    public class InGameTunelBlockadePosition : MonoBehaviour
    {
        public SpawnLocation Location;
        [FormerlySerializedAs("positionToSpawnPanel")]

        public Transform PositionToSpawnBlocker;
        [FormerlySerializedAs("PanelPrefab")]
        public GameObject TunelBlockerPrefab;


        void Start()
        {
            ECDS2017Slot ecds2017SlotRef = GameLibrary.Core.Utils.Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

            if (!ecds2017SlotRef.GetZoneData(this.Location.ZoneId).Owned.StoredValue)
            {
                // Created as a child, then its local position, scale and rotation are reset, so it
                // sits exactly on the anchor whatever the prefab's own transform values are.
                var blocker = GameObject.Instantiate(this.TunelBlockerPrefab, this.PositionToSpawnBlocker);
                blocker.transform.localPosition = Vector3.zero;
                blocker.transform.localScale = Vector3.one;
                blocker.transform.localEulerAngles = Vector3.zero;

                InGameTunnelBlocker _tunelBlocker = blocker.GetComponent<InGameTunnelBlocker>();
                // The blocker's Location is hidden in the inspector and is set only here.
                _tunelBlocker.Location = this.Location;
            }
        }





    }
}
