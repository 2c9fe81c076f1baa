namespace DRATAVIO.ECDS2017.UI.Components
{
    using GameLibrary.Core.UI.Localization;
    using TMPro;
    using UnityEngine;

    /// <summary>
    /// The Car Class warning toast
    /// </summary>
    public class CarClassWarningToast : LocalizableMonoBehaviour
    {
        /// <summary>
        /// Main Warning label
        /// </summary>
        public TMP_Text WarningLabel;

        /// <summary>
        /// Car needed label.
        /// </summary>
        public TMP_Text OffroadCarNeededLabel;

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
        /// Do the translation.
        /// </summary>
        protected override void DoTranslateImpl()
        {
            // Both labels must be assigned. Their text is refreshed on every enable because
            // AutoTranslateOnEnable returns true.
            this.WarningLabel.text = this.TranslationMgr.GetString("STR_WARNING");
            this.OffroadCarNeededLabel.text = this.TranslationMgr.GetString("STR_OFFROAD_CAR_NEEDED");
        }

        #endregion
    }
}
