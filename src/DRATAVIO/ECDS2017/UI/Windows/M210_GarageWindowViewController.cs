/*
 * Confirmation popup for buying one upgrade level. DynamicConfigure sorts the level's requirements
 * three ways. Level-at prerequisites spawn prerequisite items and decide whether the prerequisites
 * or requisites group is shown. Currency requirements set the purchase button's price. Any other
 * requirement spawns a requisite item. The purchase handler consumes the cost, raises rank and the
 * matching upgrade level, saves and sends analytics. Items spawned during configure are tracked in
 * m_runtimeObjs and destroyed on hide.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;
using TMPro;
using DRATAVIO.ECDS2017.Analytics.Data;
using GameLibrary.OnLine.Analytics.Addons.Data;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	public class M210_GarageWindowViewController : PopupWindowViewController
	{
	    [Header("Common")]
	    public TMP_Text WindowTitleLabel;

	    [Header("PreRequisites")]
	    public GameObject GroupPreRequisitesGo;
	    public TMP_Text PreRequisitesSubTitleLabel;
	    public GameObject PreRequisitesItemPrefab;
	    public GameObject PreRequisitesParentGo;
	    public TMP_Text PreRequisitesOkButtonLabel;

		[Header("Requisites")]
	    public GameObject GroupRequisitesGo;
	    public TMP_Text RequisitesSubTitleLabel;
	    public TMP_Text LevelLabel;
	    public TMP_Text LevelValue;
	    public GameObject RequisitesItemPrefab;
	    public GameObject RequisitesParentGo;
	    public GameObject RequisitesOkButton;
	    public TMP_Text RequisitesOkButtonLabel;
	    public GameObject RequisitesPurchaseButton;
	    public TMP_Text RequisitesPurchaseButtonLabel;
        private List<GameObject> m_runtimeObjs;

        #region UI Callbacks
        /// <summary>
        /// Raises the configuration's event and performs the back action in every case; the stat
        /// changes happen only when Consume succeeds.
        /// </summary>
        public void OnUpgradePurchasedClickEvent()
	    {
	        M210_GarageWindowConfiguration config = (M210_GarageWindowConfiguration) Configuration;
	        // When Consume returns false, rank, level, save and analytics are all skipped.
	        if (config.UpgradeData.Consume(config.TheWallet, config.CurrentCarData))
	        {
	            // Rank grows by the level's increment before the per-type level is raised.
	            config.CurrentCarData.CurrentRank += config.UpgradeData.RankIncrement;

	            int currentLevel = 0;
	            switch (config.UpgradeType)
	            {
	                case UpgradeType.POWER:
	                    // Pre-increment stores the new level and returns it; for example, a stored
	                    // 2 becomes 3, and 3 is shown and sent.
	                    currentLevel = ++config.CurrentCarData.SpeedUpdadeLevel.StoredValue;
	                    break;
	                case UpgradeType.BRAKE:
	                    currentLevel = ++config.CurrentCarData.BrakeUpgradeLevel.StoredValue;
	                    break;
	                case UpgradeType.HANDLING:
	                    currentLevel = ++config.CurrentCarData.HandlingUpgradeLevel.StoredValue;
	                    break;
	            }
	            // A type not covered by the switch leaves currentLevel at 0 and no level changed.
	            LevelValue.text = currentLevel.ToString();

                GameApp.Instance.RequestSaveGame();

                AnalyticsAction analytics = new CarUpgradeAnalyticsAction(config.CurrentCarData, config.UpgradeType, currentLevel, config.UpgradeData);
                analytics.Send();
            }

	        // Raised after failed purchases too, so listeners cannot infer success from it alone.
	        config.OnUpgradePurchasedEvent.Invoke();
	        InputBack.Action();
	    }
        #endregion

		#region ECDS2017WindowViewController Life-cycle
        protected internal override void OnInitialize()
        {
            // Created before base initialization so the list exists for the first configure.
            m_runtimeObjs = new List<GameObject>();

            base.OnInitialize();
        }

        protected internal override void OnTerminate()
        {
            base.OnTerminate();

            m_runtimeObjs = null;
        }
		#endregion

		#region ControllerBase Life-cycle
        protected internal override void OnTranslate()
		{
            base.OnTranslate();

            WindowTitleLabel.text = TranslationMgr.GetString("STR_UPGRADE_BUTTON");
            // Chained assignment: both OK buttons receive the same locked-upgrade text.
            RequisitesOkButtonLabel.text =
            PreRequisitesOkButtonLabel.text = TranslationMgr.GetString("STR_UPGRADE_LOCKED");

            PreRequisitesSubTitleLabel.text = TranslationMgr.GetString("STR_MISSING_REQUISITES");
            RequisitesSubTitleLabel.text = TranslationMgr.GetString("STR_REQUISITES");
            LevelLabel.text = TranslationMgr.GetString("STR_TO_LEVEL");
        }

		protected internal override void DynamicConfigure()
		{
            base.DynamicConfigure();

            M210_GarageWindowConfiguration config = (M210_GarageWindowConfiguration) Configuration;

            int preRequisiteObjs = 0;
            bool hasAllBasicRequirements = true;
            int iconIndex = 0;
            // Each requirement takes exactly one of three paths: level-at prerequisite, currency
            // price, or other requisite.
            foreach (CarUpgrade.Requirement requirement in config.UpgradeData.Requirements)
            {
                if (requirement.RequirementType == CarUpgradeParameterType.NEEDED_BRAKE_LEVEL_AT ||
                    requirement.RequirementType == CarUpgradeParameterType.NEEDED_CONTROL_LEVEL_AT ||
                    requirement.RequirementType == CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT)
                {
                    // Any unmet level prerequisite hides the requisites group. Items are still
                    // spawned for met ones, so every prerequisite is listed.
                    if(!requirement.IsFullFilled(config.TheWallet, config.CurrentCarData, false))
                    {
                        hasAllBasicRequirements = false;
                    }

                    GameObject go = Instantiate(PreRequisitesItemPrefab);
                    go.transform.SetParent(PreRequisitesParentGo.transform, false);

                    UpgradePreRequisiteItem item = go.GetComponent<UpgradePreRequisiteItem>();
                    item.SetRequirement(requirement, config.TheWallet, config.CurrentCarData);
                    m_runtimeObjs.Add(go);
                    ++preRequisiteObjs;
                }
                else if(requirement.RequirementType == CarUpgradeParameterType.SOFT_CURRENCY ||
                        requirement.RequirementType == CarUpgradeParameterType.HARD_CURRENCY)
                {
                    // "N0" formats with group separators and no decimals according to the current
                    // culture, for example 12500 as "12,500" in en-US. If several currency
                    // requirements appear, the last one sets the label.
                    RequisitesPurchaseButtonLabel.text = requirement.Quantity.ToString("N0");
                }
                else
                {
                    GameObject go = Instantiate(RequisitesItemPrefab);
                    go.transform.SetParent(RequisitesParentGo.transform, false);

                    UpgradeRequisiteItem item = go.GetComponent<UpgradeRequisiteItem>();
                    item.SetRequirement(requirement, config.CurrentCarData.CarType, config.TheWallet);
                    m_runtimeObjs.Add(go);
                    ++iconIndex;
                }
            }

            switch (config.UpgradeType)
            {
                case UpgradeType.POWER:
                    // The shown target level is the stored level plus 2; for example, a stored 1
                    // shows 3.
                    LevelValue.text = (config.CurrentCarData.SpeedUpdadeLevel.StoredValue + 2).ToString();
                    break;
                case UpgradeType.BRAKE:
                    LevelValue.text = (config.CurrentCarData.BrakeUpgradeLevel.StoredValue + 2).ToString();
                    break;
                case UpgradeType.HANDLING:
                    LevelValue.text = (config.CurrentCarData.HandlingUpgradeLevel.StoredValue + 2).ToString();
                    break;
            }

            // The two groups are mutually exclusive, chosen only by the level-at prerequisites.
            GroupPreRequisitesGo.SetActive(   !hasAllBasicRequirements);
            GroupRequisitesGo.SetActive( hasAllBasicRequirements);

            // Checks the whole level, including currency, so the purchase button appears only when
            // every requirement is met; otherwise the OK button takes its place.
            bool canUpgrade = config.UpgradeData.IsFullFilled(config.TheWallet, config.CurrentCarData, false);
            RequisitesOkButton.           SetActive( !canUpgrade);
            RequisitesPurchaseButton.     SetActive(  canUpgrade);
        }

		protected internal override void OnHide()
		{
            base.OnHide();

            // Every object spawned by DynamicConfigure is destroyed and the list cleared, so the
            // next configure starts from an empty set.
            foreach (GameObject go in m_runtimeObjs)
            {
                Destroy(go);
            }
            m_runtimeObjs.Clear();
		}
		#endregion
	}
}
