/*
 * Purchase failure popup. Each translate pass runs the base translation, then sets the title,
 * message and continue button from fixed string keys, so the text reads the same for every item
 * and failure reason.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P404_PurchaseWindowViewController : PopupWindowViewController
    {
        public TMP_Text TitleLabel;

        public TMP_Text MessageLabel;

        public TMP_Text OkButtonLabel;

        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            TitleLabel.text = TranslationMgr.GetString("STR_PURCHASE_FAIL_HEADER");
            MessageLabel.text = TranslationMgr.GetString("STR_PURCHASE_FAIL_BODY");
            OkButtonLabel.text = TranslationMgr.GetString("STR_CONTINUE_BUTTON");
        }

        /// <summary>
        /// Adds nothing to the base configuration step.
        /// </summary>
        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();
        }
    }
}
