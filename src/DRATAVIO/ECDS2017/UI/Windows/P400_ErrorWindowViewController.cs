/*
 * Network error popup whose only logic is its text. Each translate pass runs the base translation
 * first, then fills the title, message and OK button labels from fixed string keys.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P400_ErrorWindowViewController : PopupWindowViewController
    {
        public TMP_Text TitleLabel;

        public TMP_Text MessageLabel;

        public TMP_Text OkButtonLabel;

        #region UIView

        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            TitleLabel.text = TranslationMgr.GetString("STR_NETWORK_ERROR_HEADER");
            MessageLabel.text = TranslationMgr.GetString("STR_NETWORK_ERROR_BODY");
            OkButtonLabel.text = TranslationMgr.GetString("STR_OK_BUTTON");
        }

        #endregion
    }
}
