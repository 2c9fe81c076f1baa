/*
 * A popup that turns clicks on its apply and cancel buttons into two serializable UnityEvents,
 * which other components can subscribe to in the inspector or from code. Button listeners are
 * added in OnEnable and removed in OnDisable, so clicks are forwarded only while the component is
 * enabled. PaintPrice writes straight into the apply button's label. Translation is requested
 * automatically whenever the popup is enabled.
 */
using System;
using GameLibrary.Core.UI.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class ApplyChangesPopup : LocalizableMonoBehaviour
    {
        /// <summary>
        /// Serializable so the two events show up in the inspector and can be wired there.
        /// </summary>
        [Serializable]
        public class ClickEvent : UnityEvent { }

        [Header("Localization")]
        public TMP_Text TitleLabel;
        public TMP_Text MsgLabel;
        public TMP_Text ApplyLabel;
        public TMP_Text ApplyButtonLabel;
        public TMP_Text CancelButtonLabel;

        [Header("Buttons")]
        public Button ApplyButton;
        public Button CancelButton;

        [Header("Events")]
        public ClickEvent OnApplyClickEvent  = new ClickEvent();
        public ClickEvent OnCancelClickEvent = new ClickEvent();

        /// <summary>
        /// Write-only property: the caller passes an already formatted string, and it replaces the
        /// apply button text directly.
        /// </summary>
        public string PaintPrice { set { ApplyButtonLabel.text = value; } }

        protected override bool AutoTranslateOnEnable { get { return true; } }

        #region Localization
        protected override void DoTranslateImpl()
        {
        }
        #endregion

        #region Unity methods
        protected override void OnEnable()
        {
            // Base enable runs first; with AutoTranslateOnEnable returning true, that is where
            // translation is set off.
            base.OnEnable();

            // Removed again in OnDisable, so repeated enable and disable cycles do not stack
            // duplicate listeners on the buttons.
            ApplyButton.onClick.AddListener(OnApplyClickEventHandler);
            CancelButton.onClick.AddListener(OnCancelClickEventHandler);
        }

        protected override void OnDisable()
        {
            ApplyButton.onClick.RemoveListener(OnApplyClickEventHandler);
            CancelButton.onClick.RemoveListener(OnCancelClickEventHandler);

            // Base disable runs last, after the button listeners are removed.
            base.OnDisable();
        }
        #endregion

        private void OnApplyClickEventHandler()
        {
            OnApplyClickEvent.Invoke();
        }

        private void OnCancelClickEventHandler()
        {
            OnCancelClickEvent.Invoke();
        }
    }
}
