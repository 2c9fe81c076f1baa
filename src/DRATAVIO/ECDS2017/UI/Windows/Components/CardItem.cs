/*
 * Reward card view that shows one of three panels: currency, upgrade points or car blueprint.
 * ConfigureCard records the item type and the hidden flag, fills the matching panel and the
 * double-reward badge, and translates the labels when a translation manager exists. It then shows
 * the back face for a hidden card, with its animator enabled. Flip toggles the hidden state and
 * drives the animator's RevealCard flag. Blueprint item types map to car types through tweaks data
 * that is loaded lazily from the tweaks backend addon. Labels are translated again whenever the
 * card is enabled.
 */
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.Addons;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Tweaks.Addons;

using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
	[SelectionBase]
    public class CardItem : LocalizableMonoBehaviour
    {
        #region Inspector Data

        #region // Data

        public AvailableCarClasses    AvailableCarClasses;
        public AvailableCars AvailableCars;

        #endregion

        #region // Card views

        [Header("Common")]
        public GameObject       DoubleReward;
        public GameObject       FrontFaceGO;
        public GameObject       BackFaceGO;
        public TMP_Text         TitleLabel;
        public TMP_Text         ValueLabel;
        public Animator         CardItemAnimator;
        public GameObject       FXBackGO;
        public GameObject       FXFrontGO;

        [Header("Blueprint")]
        public GameObject       BlueprintGO;
        public Image            CarClassIcon;
        public Image            CarImage;

        [Header("Upgrade")]
        public GameObject       UpgradeGO;
        public Image            UpgradeImage;
        public Sprite           BrakeSprite;
        public Sprite           PowerSprite;
        public Sprite           HandlingSprite;

        [Header("Currency")]
        public GameObject       CurrencyGO;
        public Image            CurrencyIconImage;
        public Image            CurrencyImage;
        public Sprite           SoftCurrencyIconSprite;
        public Sprite           SoftCurrencySprite;
        public Sprite           HardCurrencyIconSprite;
        public Sprite           HardCurrencySprite;

        #endregion

        #endregion

        #region Private Data

        /// <summary>
        /// Loaded on first need by GetCarType4ItemType and null until then.
        /// </summary>
        private ECDS2017TweaksData       m_tweaksData;

        /// <summary>
        /// INVALID marks an unconfigured card, for which translation does nothing.
        /// </summary>
        private ItemType                m_itemType;
        /// <summary>
        /// Set only for upgrade cards and read back by DoTranslateImpl for the stat name.
        /// </summary>
        private UpgradeType             m_upgradStatType;
        /// <summary>
        /// True while the back face is shown.
        /// </summary>
        private bool                    m_isMystery;

        #endregion

        #region // Public methods


        public bool IsHidden
        {
            get { return this.m_isMystery; }
        }

        protected override bool AutoTranslateOnEnable
        {
            get { return true; }
        }
                        
        /// <summary>
        /// Currency cards set only the title, so ValueLabel keeps the quantity written by
        /// ConfigureAsCurrency. Any type not listed is treated as a blueprint.
        /// </summary>
        protected override void DoTranslateImpl()
        {

            if (this.m_itemType == ItemType.INVALID)
            {
                return;
            }

            switch (this.m_itemType)
            {
                case ItemType.HARD_CURRENCY:
                    {
                        this.TitleLabel.text = this.TranslationMgr.GetString("STR_GOLD");
                        break;
                    }
                    
                
                case ItemType.SOFT_CURRENCY:
                    {
                        this.TitleLabel.text = this.TranslationMgr.GetString("STR_COINS");
                        break;
                    }

                case ItemType.UPGRADE_POWER:
				case ItemType.UPGRADE_CONTROL:
				case ItemType.UPGRADE_BRAKE:
                    {
                        this.TitleLabel.text = this.TranslationMgr.GetString("STR_UPGRADE_POINTS");
                        this.ValueLabel.text = this.TranslationMgr.GetString(CarUpgradeRequirement.GetStatName(m_upgradStatType));
                        break;
                    }

                default:
                {
                        this.TitleLabel.text = this.TranslationMgr.GetString("STR_CAR_BLUEPRINTS");
                    this.ValueLabel.text = CarInfo.GetDisplayName(this.GetCarType4ItemType());
                    break;
                }

            }
        }

        /// <summary>
        /// The animator and both effects stay off until ConfigureCard or Flip turns the animator
        /// on.
        /// </summary>
        private void Awake()
        {
            this.CardItemAnimator.enabled = false;
            this.FXBackGO.SetActive(false);
            this.FXFrontGO.SetActive(false);
        }

        #region // Configure methods

        /// <summary>
        /// For INVALID no panel is touched, so panels from a previous configuration stay visible.
        /// The badge, faces and animator are still updated.
        /// </summary>
        public void ConfigureCard(ItemType _itemType, uint _quantity, bool _isDoubleReward = false, bool _hide = false)
        {
            this.m_itemType = _itemType;
            this.m_isMystery = _hide;

            switch (this.m_itemType)
            {
                case ItemType.HARD_CURRENCY:
                    {
                        this.ConfigureAsCurrency(true, _quantity);
                        break;
                    }

                case ItemType.SOFT_CURRENCY:
                    {
                        this.ConfigureAsCurrency(false, _quantity);
                        break;
                    }

                case ItemType.UPGRADE_BRAKE:
                    {
                        this.ConfigureAsUpgradePoint(UpgradeType.BRAKE);
                        break;
                    }

                case ItemType.UPGRADE_CONTROL:
                    {
                        this.ConfigureAsUpgradePoint(UpgradeType.HANDLING);
                        break;
                    }

                case ItemType.UPGRADE_POWER:
                    {
                        this.ConfigureAsUpgradePoint(UpgradeType.POWER);
                        break;
                    }

                case ItemType.INVALID:
                    {
                        break;
                    }

                default:
                    {
                        this.ConfigureAsBlueprint();
                        break;
                    }

            }


            this.DoubleReward.SetActive(_isDoubleReward);

            // Translation is skipped while no TranslationMgr exists; the on-enable translation
            // fills the labels later.
            if (this.TranslationMgr != null)
            {
                this.DoTranslateImpl();
            }

            this.FrontFaceGO.SetActive(!this.m_isMystery);
            this.BackFaceGO.SetActive(this.m_isMystery);
            // A hidden card enables its animator; a revealed card's animator is turned off.
            this.CardItemAnimator.enabled = this.m_isMystery;
        }

        /// <summary>
        /// Example: flipping a hidden card clears m_isMystery, enables the animator and sets
        /// RevealCard to true. Flipping again disables the animator and sets the flag to false.
        /// </summary>
        public void Flip()
        {
            this.m_isMystery                = !this.m_isMystery;
            this.CardItemAnimator.enabled   = !this.m_isMystery;
            this.CardItemAnimator.SetBool("RevealCard", !this.m_isMystery);
        }

        private void ConfigureAsBlueprint()
        {
            this.BlueprintGO.SetActive(true);
            this.UpgradeGO.SetActive(false);
            this.CurrencyGO.SetActive(false);

            // This call runs first because it loads m_tweaksData, which the next line reads for
            // the car class.
            CarType currentCarType          = this.GetCarType4ItemType();
            this.CarClassIcon.sprite = this.AvailableCarClasses.GetSprite4CarClassType(this.m_tweaksData.GetCarClassFromCarId(currentCarType));
            this.CarImage.sprite = this.AvailableCars.GetSprite4CarType(currentCarType);
        }

        private void ConfigureAsUpgradePoint(UpgradeType _upgradeType)
        {
            this.m_upgradStatType = _upgradeType;

            this.BlueprintGO.SetActive(false);
            this.UpgradeGO.SetActive(true);
            this.CurrencyGO.SetActive(false);

            switch (_upgradeType)
            {
                case UpgradeType.POWER:
                    this.UpgradeImage.sprite = this.PowerSprite;

                    break;
                case UpgradeType.BRAKE:
                    this.UpgradeImage.sprite = this.BrakeSprite;
                    break;
                case UpgradeType.HANDLING:
                    this.UpgradeImage.sprite = this.HandlingSprite;
                    break;
                default:
                    this.UpgradeImage.sprite = null;
                    break;
            }
        }

        private void ConfigureAsCurrency(bool _isHard, uint _quantity)
        {
            this.BlueprintGO.SetActive(false);
            this.UpgradeGO.SetActive(false);
            this.CurrencyGO.SetActive(true);

            // N0 groups digits with no decimals; for example, 12500 becomes "12,500" in an en-US
            // culture.
            this.ValueLabel.text             = _quantity.ToString("N0");
            this.CurrencyIconImage.sprite    = !_isHard ? this.SoftCurrencyIconSprite : this.HardCurrencyIconSprite;
            this.CurrencyImage.sprite        = !_isHard ? this.SoftCurrencySprite : this.HardCurrencySprite;
        }

        /// <summary>
        /// Returns INVALID while the tweaks data cannot be obtained. Otherwise it maps the
        /// blueprint item type to its car id, retrying the addon lookup on each call until data is
        /// found.
        /// </summary>
        private CarType GetCarType4ItemType()
        {
            if (this.m_tweaksData == null)
            {
                TweaksBackendAddon tweaksBackend    = (TweaksBackendAddon)GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN);

                if (tweaksBackend != null)
                {
                    this.m_tweaksData               = (ECDS2017TweaksData)tweaksBackend.Data;
                }
            }

            return (this.m_tweaksData == null) ? CarType.INVALID : this.m_tweaksData.GetCarIdFromBlueprint(this.m_itemType);
        }

        #endregion

        #endregion
    }
}
