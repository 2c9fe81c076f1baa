/*
 * Popup for a missing-blueprint error whose only logic is its text. Each translate pass runs the
 * base translation first, then fills the title, message and go-to-gacha button labels from fixed
 * string keys.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P401_ErrorWindowViewController : PopupWindowViewController
    {
        public TMP_Text TitleLabel;

        public TMP_Text MessageLabel;

        public TMP_Text Go2GatchaButtonLabel;

        #region UIView

        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            TitleLabel.text = TranslationMgr.GetString("STR_NOT_ENOUGH_BLUEPRINT_HEADER");
            MessageLabel.text = TranslationMgr.GetString("STR_NOT_ENOUGH_BLUEPRINT_BODY");
            Go2GatchaButtonLabel.text = TranslationMgr.GetString("STR_GOTO_GACHA_BUTTON");
        }

        #endregion
    }
}
