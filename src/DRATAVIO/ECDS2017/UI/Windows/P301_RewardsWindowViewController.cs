/*
 * Runs the rewards popup as three panels, for box opening, card flipping and card info, and feeds
 * each the same unlocker from the configuration. DynamicConfigure hands Reward2Open to every panel
 * and starts on the box panel with the others hidden. The box visual's full-open animation event,
 * subscribed only while the window is shown, switches to the cards panel. ShowInfo and HideInfo
 * toggle only the info panel, so it opens over whichever panel is active.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P301_RewardsWindowViewController : PopupWindowViewController
    {
        [Header("Common")]
        public P301_CardInfoController CardInfoController;

        public P301_OpenCardsController OpenCardsController;

        public P301_OpenBoxController OpenBoxController;

        /// <summary>
        /// The cast gives null for a null configuration and throws for a configuration of another
        /// type.
        /// </summary>
        protected P301_RewardsWindowConfiguration CFG => (P301_RewardsWindowConfiguration) Configuration;

        #region PopupWindowViewController

        protected internal override void OnShow()
        {
            base.OnShow();

            // Added on show and removed on hide, so a window shown many times keeps only one
            // listener.
            OpenBoxController.MisteryBoxVisual.OnFullOpenAnimationEvent.AddListener(OnBoxOpeningAnimationFinish);
        }

        protected internal override void OnHide()
        {
            base.OnHide();

            if (CFG != null)
            {
                CFG.OnCloseClickEvent.Invoke();
            }

            OpenBoxController.MisteryBoxVisual.OnFullOpenAnimationEvent.RemoveListener(OnBoxOpeningAnimationFinish);
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            if (CFG != null)
            {
                var _reward = CFG.Reward2Open;

                CardInfoController.SetPanel(_reward);
                OpenCardsController.SetPanel(_reward);
                OpenBoxController.SetPanel(_reward);
            }

            // The panels are hidden and shown even without a configuration, so the window always
            // opens on the box panel.
            OpenCardsController.HidePanel();

            CardInfoController.HidePanel();

            OpenBoxController.ShowPanel();
        }
        #endregion

        #region P301_RewardsWindowViewController

        public void ShowInfo()
        {
            CardInfoController.ShowPanel();
        }

        public void HideInfo()
        {
            CardInfoController.HidePanel();
        }

        public void OnBoxOpeningAnimationFinish()
        {
            OpenBoxController.HidePanel();
            OpenCardsController.ShowPanel();
        }
        #endregion

    }
}
