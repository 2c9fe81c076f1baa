/*
 * Upgrade window: at initialization it creates one UpgradeableStat per UpgradeType value except
 * NONE, under UpgradesParentGo, and on terminate it destroys them. Each configure switches the
 * garage camera to the upgrade view, finding the camera manager the first time it is needed. Each
 * pre-show re-enables every stat component.
 */
using System;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Localization;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.GarageCameraSystem;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	public class M201_GarageWindowViewController : ECDS2017NavigationWindowViewController
    {
        [Header("Upgrades")]
        public GameObject UpgradeableStatPrefab;
        public Transform  UpgradesParentGo;

        private List<UpgradeableStat> m_runtimeObjs;
        private GarageCameraManager   m_cameraManager;

        protected internal override void OnInitialize()
        {
            // Capacity 3 is only a starting size; the list grows if the enum has more values.
            m_runtimeObjs = new List<UpgradeableStat>(3);
            foreach (UpgradeType type in Enum.GetValues (typeof (UpgradeType)))
            {
                // NONE gets no stat row; every other enum value gets exactly one.
                if (type == UpgradeType.NONE) { continue; }

                GameObject go = Instantiate(UpgradeableStatPrefab);
                // Passing false keeps the prefab's local transform values relative to the new
                // parent instead of preserving its world position.
                go.transform.SetParent(UpgradesParentGo, false);

                UpgradeableStat stat = go.GetComponent<UpgradeableStat>();
                stat.UpgradeType = type;

                m_runtimeObjs.Add(stat);
            }

            // The stat objects exist before the base initialization runs.
            base.OnInitialize();
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // Found lazily and then cached for later configures.
            if (m_cameraManager == null) { m_cameraManager = FindObjectOfType<GarageCameraManager>(); }

            m_cameraManager.ChangeToUpgradeCamera();
        }

        protected internal override void OnTerminate()
        {
            // Base termination runs before the spawned stat objects are destroyed and the list is
            // released.
            base.OnTerminate();

            foreach (UpgradeableStat stat in m_runtimeObjs)
            {
                Destroy(stat.gameObject);
            }
            m_runtimeObjs.Clear();
            m_runtimeObjs = null;
        }

        protected internal override void OnPreShow(bool _forward)
        {
            foreach (UpgradeableStat stat in m_runtimeObjs)
            {
                // Setting enabled to true on a disabled component makes Unity call its OnEnable
                // when its GameObject is active.
                stat.enabled = true;
            }
        }
    }
}
