namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    using DRATAVIO.ECDS2017.Gameplay.Common;
    using DRATAVIO.ECDS2017.SaveGame.Data;
    using GameLibrary.Core.SaveGame.Data;
    using GameLibrary.Core.UI.Localization;
    using TMPro;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    using DRATAVIO.ECDS2017.Analytics.Data;

    /// <summary>
    /// Zone loader button which allows to select the a different zone
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ZoneLoaderButton : LocalizableMonoBehaviour
    {
        #region Public fields

        /// <summary>
        /// Target to be loaded.
        /// </summary>
        [HideInInspector]
        public SpawnLocation Zone2Load;

        /// <summary>
        /// Hold the data objwect for the current mode userSlot.
        /// </summary>
        [HideInInspector]
        public ECDS2017Slot TheSlot;

        /// <summary>
        /// Image object associated with the mode.
        /// </summary>
        public Image ZoneImage;

        /// <summary>
        /// Image that holds the icon associated with the zone.
        /// </summary>
        public Image ZoneIcon;

        /// <summary>
        /// The displayed zone name.
        /// </summary>
        public TMP_Text ZoneName;

        /// <summary>
        /// The displayed zone description.
        /// </summary>
        public TMP_Text ZoneDescription;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the AutoTranslate method is executed.
        /// </summary>
        protected override bool AutoTranslateOnEnable
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Core

        /// <summary>
        /// Performs translation.
        /// </summary>
        protected override void DoTranslateImpl()
        {
            // Zone2Load is assigned from code, so translation on enable can run before it is set;
            // in that case the previous sprites and texts are kept.
            if (this.Zone2Load != null)
            {
                this.ZoneImage.sprite = this.Zone2Load.LocationSprite;
                this.ZoneIcon.sprite = this.Zone2Load.IconSprite;
                this.ZoneName.text = this.TranslationMgr.GetString(this.Zone2Load.LocationTranslationID);
                this.ZoneDescription.text = this.TranslationMgr.GetString(this.Zone2Load.LocationDescriptionTranslationID);
            }
        }

        #endregion

        #region Events catching

        /// <summary>
        /// On View Click Event.
        /// Actually starts the gameplay and closes the menu.
        /// </summary>
        public void OnClickEventHandler()
        {
            // Stores the chosen zone on the slot before driving starts. Requires both TheSlot and
            // Zone2Load to be assigned.
            this.TheSlot.SelectedSpawnLocation = this.Zone2Load;

            // Analytics are sent with the zone ID on every click, before driving starts.
            new GameStartAnalyticsAction(this.Zone2Load.ZoneId).Send();

            // Call to start driving
            AMenu.mInstance.startDriving();
        }

        #endregion
    }
}
