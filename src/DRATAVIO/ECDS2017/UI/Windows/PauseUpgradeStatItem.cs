/*
 * Fills a stat row from the current slot's current car. Initialize picks the stored upgrade level
 * that matches UpgradeType, shows it one-based, then sets the localized stat name through
 * DoTranslateImpl. AutoTranslateOnEnable returns true.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Localization;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// A stat of the current car in the pause window: its name and its upgrade level.
    public class PauseUpgradeStatItem : LocalizableMonoBehaviour
    {
        public TMP_Text StatNameLabel;
        public TMP_Text LevelLabel;

        [HideInInspector]
        public UpgradeType UpgradeType;

        protected override bool AutoTranslateOnEnable
        {
            get { return true; }
        }

        public void Initialize()
        {
            CarData car = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>().CurrentCarData;
            // POWER reads SpeedUpdadeLevel and BRAKE the brake level; any other type falls through
            // to handling.
            int level = UpgradeType == UpgradeType.POWER ? car.SpeedUpdadeLevel.StoredValue
                : UpgradeType == UpgradeType.BRAKE ? car.BrakeUpgradeLevel.StoredValue : car.HandlingUpgradeLevel.StoredValue;
            // Shown one-based: a stored 2 displays as "3".
            LevelLabel.text = (level + 1).ToString();
            DoTranslateImpl();
        }

        protected override void DoTranslateImpl()
        {
            // Without a TranslationMgr, the name label keeps its current text.
            if (TranslationMgr != null)
            {
                StatNameLabel.text = TranslationMgr.GetString(CarUpgradeRequirement.GetStatName(UpgradeType));
            }
        }
    }
}
