/*
 * Drives the chest-rewards inventory screen. Initialize hands the reward data, reward addon,
 * window manager and this controller to every chest slot, each with its array index. After that, a
 * one-unit tick from the time-manager addon, and each OnShow, makes every slot re-check its state.
 * The controller also shows or hides a no-internet panel when the time config reports that online
 * time can or cannot be reached. It owns a single 3D chest visual that popups borrow:
 * PutChest3DVisualsInPlace moves it under a popup's anchor, and ResetChest3DVisuals takes it back
 * and hides it.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;


using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Localization;

using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Utils;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using GameLibrary.OnLine.Time.Addons.Config;

using GameLibrary.Gameplay.Rewards.SaveGame.Data;

using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class M300_ChestRewardsInventoryController : LocalizableMonoBehaviour, ITimeTickNotifier
    {
        [Header("Header Labels")]
        public TMP_Text headerTitle;
        public TMP_Text headerDescripction;

        [Header("Reward Chests")]
        public MisteryBoxVisual chest3Dvisuals;
        public ECDS2017_Inventory_RewardChest[] rewardChests;

        [Header("NoInternetObjects")]
        public GameObject NoInternet_Root;

        /// <summary>
        /// Set only by Initialize; DynamicConfigure reuses them, so Initialize has to run first or
        /// the slots get null references.
        /// </summary>
        RewardAddonUserData m_theRewardAddonUserData;
        RewardBackendAddon m_rewardBackendAddon;
        TimeManagerBackendAddon m_timeManagerBackendAddon;
        TimeManagerBackendAddonConfig m_timeManagerBackendAddonConfig;

        WindowManager m_windowMgr;

        #region Unity Handlers
        /// <summary>
        /// Registers this controller as a tick receiver and subscribes to the reachability events
        /// on every enable. OnDisable undoes both, so each enable/disable cycle leaves exactly one
        /// subscription.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            m_timeManagerBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;
            if(m_timeManagerBackendAddon != null)
            {
                m_timeManagerBackendAddon.AddNotifier(1, true, this);
            }

            if(m_timeManagerBackendAddon != null)
            {
                m_timeManagerBackendAddonConfig = m_timeManagerBackendAddon.AddonConfig as TimeManagerBackendAddonConfig;
                // An unreachable online time shows the panel, and a reachable one hides it again.
                m_timeManagerBackendAddonConfig.OnNoReachableOnlineTimeEvent.AddListener(ShowNoInternetPanel);
                m_timeManagerBackendAddonConfig.OnReachableOnlineTimeEvent.AddListener(HideNoInternetPanel);
            }
        }

        /// <summary>
        /// Removes the tick notifier and both listeners in the same order OnEnable added them.
        /// Clearing the config reference makes the next OnEnable fetch it again.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            if(m_timeManagerBackendAddon != null)
            {
                m_timeManagerBackendAddon.RemoveNotifier(1, true, this);
            }

            if(m_timeManagerBackendAddonConfig != null)
            {
                m_timeManagerBackendAddonConfig.OnReachableOnlineTimeEvent.RemoveListener(HideNoInternetPanel);
                m_timeManagerBackendAddonConfig.OnNoReachableOnlineTimeEvent.RemoveListener(ShowNoInternetPanel);
                m_timeManagerBackendAddonConfig = null;
            }
        }
        #endregion Unity Handlers

        // Initialization
        public void Initialize(
            RewardAddonUserData rewardData,
            RewardBackendAddon rewardAddon,
            WindowManager _windowMgr)
        {
            m_windowMgr = _windowMgr;

            m_theRewardAddonUserData = rewardData;
            m_rewardBackendAddon = rewardAddon;

            // Each slot gets its own index i, which links it to the matching position in the
            // reward inventory.
            for (int i = 0; i < rewardChests.Length; ++i)
            {
                rewardChests[i].Initialize(m_theRewardAddonUserData, m_rewardBackendAddon, i, this, m_windowMgr);
            }
        }//End Initialize

        /// <summary>
        /// Repeats the slot setup with the references Initialize stored, so the slots are refreshed
        /// without new data being supplied.
        /// </summary>
        public void DynamicConfigure()
        {
            for (int i = 0; i < rewardChests.Length; ++i)
            {
                rewardChests[i].Initialize(m_theRewardAddonUserData, m_rewardBackendAddon, i, this, m_windowMgr);
            }
        }//End DynamicConfigure

        private void ShowNoInternetPanel()
        {
            NoInternet_Root.gameObject.SetActive(true);
        }

        private void HideNoInternetPanel()
        {
            NoInternet_Root.gameObject.SetActive(false);
        }

        /// <summary>
        /// Makes the slots re-check their state as soon as the window appears, without waiting for
        /// the next tick.
        /// </summary>
        public void OnShow()
        {
            RefreshRewardChestList();
        }

        public void OnHide()
        {
        }

        #region Localization
        protected override bool AutoTranslateOnEnable
        {
            get { return true; }
        }

        protected override void DoTranslateImpl()
        {
            // Both headers reuse the free-roam menu strings.
            headerTitle.text = TranslationMgr.GetString("STR_FREE_ROAM_MENU_TITLE");
            headerDescripction.text = TranslationMgr.GetString("STR_FREE_ROAM_MENU_DESCRIPTION");
        }
        #endregion Translate

        //***********************
        //***********************
        #region Reward Inventory 
        public void RefreshRewardChestList()
        {
            // Has the same effect as one tick, but is called on demand.
            for(int i = 0; i < rewardChests.Length; ++i)
            {
                rewardChests[i].CheckChestSlotState();
            }
        }

        #region Interfaces Implementation
        public void Tick(float _elapsedTime)
        {
            GameObject holder = base.gameObject;
            // The notifier stays registered while the controller is enabled, but slots refresh
            // only when this object and all of its parents are active.
            if (holder.activeInHierarchy == true && holder.activeSelf == true)
            {
                for (int i = 0; i < rewardChests.Length; ++i)
                {
                    rewardChests[i].CheckChestSlotState();
                }
            }
        }//EndTick
        #endregion Interfaces Implementation
        #endregion Reward Inventory 

        //***********************
        //***********************
        #region Visuals
        public void PutChest3DVisualsInPlace(Transform visualsParent, RewardItem rewardItem)
        {
            // The visual is set to the reward first, then moved under the given anchor. A zero
            // local position centres it on that anchor before it is shown.
            chest3Dvisuals.SetRewardVisualRepresentation(rewardItem);

            chest3Dvisuals.transform.SetParent(visualsParent);
            chest3Dvisuals.transform.localPosition = Vector3.zero;
            chest3Dvisuals.gameObject.SetActive(true);
        }//EndFunc

        public void ResetChest3DVisuals()
        {
            // Puts the shared visual back under this controller and hides it, so the next popup
            // finds it parked. The null check lets this be called even when no visual is assigned.
            if (chest3Dvisuals != null)
            {
                chest3Dvisuals.transform.SetParent(this.transform);
                chest3Dvisuals.transform.localPosition = Vector3.zero;
                chest3Dvisuals.gameObject.SetActive(false);
            }
        }//EndFunc


        #endregion Visuals

    }//EndClass

}//EndNamespace
