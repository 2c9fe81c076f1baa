/*
 * Shows only the nearest of its child BlipTarget markers on the minimap while the save slot's
 * current zone differs from the assigned zone, and hides all of them inside that zone. Start reads
 * the current slot and gathers BlipTarget components from direct children only. Update compares
 * each blip's distanceToTarget, which each BlipTarget refreshes in its own Update.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;

public class BlipGroup : MonoBehaviour
{
    private List<BlipTarget> _Blips;
    private BlipTarget _actualSelectedBlip;
    private float minDistance;
    private int lastSelectedBlipIndex = -1;
    private int selectedBlipIndex = -1;
    [SerializeField]
    private ZoneType AssignedZone;
    private ECDS2017Slot theSlot;

    // Use this for initialization
    void Start () {

        theSlot = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

        _Blips = new List<BlipTarget>();
        for (int i = 0; i < transform.childCount; i++)
        {
            BlipTarget temp = transform.GetChild(i).GetComponent<BlipTarget>();
            if (temp != null)
                _Blips.Add(temp);
        }
    }

    // Update is called once per frame
    void Update () {


        if (theSlot.CurrenZone != AssignedZone )
        {
            minDistance = float.MaxValue;
            for (int i = 0; i < _Blips.Count; i++)
            {
                _actualSelectedBlip = _Blips[i];
                if (_actualSelectedBlip.distanceToTarget < minDistance)
                {
                    minDistance = _actualSelectedBlip.distanceToTarget;
                    selectedBlipIndex = i;
                }
            }
            // Sprites are toggled only when the nearest index changes, so the active blip is not
            // set again every frame.
            if (lastSelectedBlipIndex != selectedBlipIndex)
            {
                lastSelectedBlipIndex = selectedBlipIndex;
                DisableAllBlips();
                _Blips[selectedBlipIndex].SetSpriteActive(true);
            }
        }
        else {
            DisableAllBlips();
            // Resetting to -1 forces the nearest blip to be shown again on leaving the zone.
            lastSelectedBlipIndex = -1;
        }

    }




    private void DisableAllBlips() {
        for (int i = 0; i < _Blips.Count; i++)
        {
            _actualSelectedBlip = _Blips[i];
            _actualSelectedBlip.SetSpriteActive( false );
        }
    }
}
