/*
 * Shows the rewards inside a RewardItemMisteryBox as a row of cards that the player flips one at a
 * time or all at once, then claims. P301_PanelController gives each panel of the rewards window a
 * show and a hide that run a subclass hook and then toggle the GameObject. SetPanel rebuilds one
 * card per reward. RevealCard counts flips and swaps the open-all controls for the continue
 * controls once the count reaches the card total. RevealAllCards starts two coroutines on the app
 * instance that share m_scrollTarget: one flips the cards and the other eases the scrollbar toward
 * that target. OnClaimCompletedButton records the claim through the current user's reward data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Utils.CustomYields;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Base for the panels that the rewards window swaps between; callers use ShowPanel and
    /// HidePanel, and subclasses fill in the two hooks and SetPanel.
    /// </summary>
    public abstract class P301_PanelController: LocalizableMonoBehaviour
    {
        [Header("Common")]
        public P301_RewardsWindowViewController RewardsViewController;

        protected internal abstract void ShowPanelImpl();
        protected internal abstract void HidePanelImpl();

        public abstract void SetPanel(RewardUnlocker _rewardUnlocker);

        #region LocalizableMonoBehaviour

        protected override bool AutoTranslateOnEnable => true;

        #endregion

        /// <summary>
        /// The hook runs while the GameObject is still in its previous state, before it is
        /// activated.
        /// </summary>
        public void ShowPanel()
        {
            ShowPanelImpl();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Same order as ShowPanel: the hook runs first, then the object is deactivated.
        /// </summary>
        public void HidePanel()
        {
            HidePanelImpl();
            gameObject.SetActive(false);
        }
    }
    public class P301_OpenCardsController : P301_PanelController
    {
        // Common
        public GameObject CardItemPrefab;

        public Transform CardsItemParent;

        public GameObject OpenCardsContainerGO;

        public GameObject ContinueCardsContainerGO;

        public GameObject StartOfScrollGO;

        public GameObject EndOfScrollGO;

        public ScrollRect ScrollRect;

        public Scrollbar Scrollbar;

        // Runtime
        private RewardUnlocker m_rewardUnlocker;

        /// <summary>
        /// Holds one entry per reward of the current box, in the box's order; Revealing walks it by
        /// index.
        /// </summary>
        private readonly List<RewardCardItem> m_cards = new List<RewardCardItem>();

        /// <summary>
        /// Counts only the flips that Flip reported as revealing, and is compared with
        /// m_cards.Count to unlock Continue.
        /// </summary>
        private int m_revealedCards;

        private bool m_revealingAllCards;

        private float m_scrollStep;

        private float m_scrollMax;

        /// <summary>
        /// Normalized 0 to 1 scrollbar value that RevealingProgress eases toward; Revealing writes
        /// it.
        /// </summary>
        private float m_scrollTarget;

        /// <summary>
        /// Used as the SmoothDamp smooth time, in seconds.
        /// </summary>
        private const float m_scrollSpeed = 0.5f;

        /// <summary>
        /// Serves both as the SmoothDamp time step and as the wait between steps, so each step
        /// simulates exactly the time it waits.
        /// </summary>
        private const float m_scrollFreq = 0.02f;

        /// <summary>
        /// Seconds between cards during RevealAllCards.
        /// </summary>
        private const float m_cardRevealingSpeed = 0.5f;

        /// <summary>
        /// Base lockout, also added once per card, in the tap guard of RevealAllCards.
        /// </summary>
        private const float m_buttonDelay = 0.5f;

        [Header("Localization")]
        public TMP_Text Tap2CollectLabel;

        public TMP_Text OpenAllLabel;

        public TMP_Text ContinueLabel;

        public TMP_Text InfoLabel;

        float m_scrollDampVelocity;

        /// <summary>
        /// Time.time of the last RevealAllCards press that passed the tap guard.
        /// </summary>
        float m_showAllButtonPressedTime = 0;

        #region LocalizableMonoBehaviour

        protected override void DoTranslateImpl()
        {
            Tap2CollectLabel.text = TranslationMgr.GetString("STR_TAP_TO_COLLECT");
            OpenAllLabel.text = TranslationMgr.GetString("STR_CARDS_OPEN_ALL_BUTTON");
            ContinueLabel.text = TranslationMgr.GetString("STR_OPEN_BOX_CONTINUE_BUTTON");
            InfoLabel.text = TranslationMgr.GetString("STR_CARDS_INFO_TITLE");
        }

        #endregion

        #region P301_PanelController

        protected internal override void HidePanelImpl()
        {
        }

        protected internal override void ShowPanelImpl()
        {
        }

        #endregion

        #region P301_OpenCardsController

        /// <summary>
        /// The cast throws InvalidCastException unless the unlocker's Reward is a
        /// RewardItemMisteryBox.
        /// </summary>
        public override void SetPanel(RewardUnlocker _rewardUnlocker)
        {
            m_rewardUnlocker = _rewardUnlocker;
            var _misteryBox2Open = (RewardItemMisteryBox) m_rewardUnlocker.Reward;

            // Old cards are destroyed first, so a reused panel never mixes in rewards from an
            // earlier box.
            ClearCards();

            m_revealedCards = 0;

            foreach (var _item in _misteryBox2Open.Rewards)
            {
                m_cards.Add(LoadItemProxy(CardItemPrefab, CardsItemParent, _item));
            }

            // New cards are appended after the markers, so the markers are moved back to the two
            // ends of the row.
            StartOfScrollGO.transform.SetAsFirstSibling();
            EndOfScrollGO.transform.SetAsLastSibling();

            // The open controls stay visible until every card is revealed.
            SetContinueButton(false);
        }

        public void RevealCard(RewardCardItem _cardItem)
        {
            // Flip reports whether this call revealed the card; a false result leaves the count
            // unchanged.
            var _revealed = _cardItem.Flip();
            if (_revealed)
            {
                m_revealedCards++;
            }

            // Because of >=, OnAllCardsRevealed runs again on every later call once the total is
            // reached, which is harmless because SetContinueButton(true) can be repeated.
            if (m_revealedCards >= m_cards.Count)
            {
                OnAllCardsRevealed();
            }
        }

        public void RevealAllCards()
        {
            // The lockout grows with the card count. With 4 cards, a press is ignored until 0.5 +
            // 4 × 0.5 = 2.5 s after the last accepted one, just over the 2 s that Revealing takes.
            if (Time.time < m_showAllButtonPressedTime + m_buttonDelay + m_cards.Count * m_buttonDelay)
            {//avoid continuos double tap
                return;
            }

            m_showAllButtonPressedTime = Time.time;
            if (!m_revealingAllCards && GameApp.IsInstanceValid)
            {
                Scrollbar.value = 0;
                Scrollbar.interactable = false;

                // The step is width / count, and GetScrollPosition divides by the width again, so
                // the width cancels out and card i maps to (i + 1) / count.
                m_scrollMax = ScrollRect.content.rect.width;
                m_scrollStep = m_scrollMax/m_cards.Count;
                // Reset so that SmoothDamp starts from rest.
                m_scrollDampVelocity = 0;

                // Both coroutines run on GameApp.Instance rather than on this component, so
                // deactivating the panel does not stop them.
                GameApp.Instance.StartCoroutine(Revealing());
                GameApp.Instance.StartCoroutine(RevealingProgress());
            }
        }

        public IEnumerator Revealing()
        {
            for (int i = 0; i < m_cards.Count; i++)
            {
                // Goes through RevealCard, so counting and the switch to Continue behave the same
                // as for taps.
                RevealCard(m_cards[i]);

                m_scrollTarget = GetScrollPosition(i);
                yield return new Wait4SecondsRealtime(m_cardRevealingSpeed);
            }

            // 1 is the end of the scrollbar range.
            m_scrollTarget = 1;

            // Unity null check, because the window may have been destroyed during the waits.
            if (Scrollbar != null)
            {
                Scrollbar.interactable = true;
            }
        }

        public IEnumerator RevealingProgress()
        {
            // Stops as soon as the value passes 0.99. This can happen once the last card sets a
            // target of 1, before Revealing re-enables the scrollbar.
            while (Scrollbar != null && Scrollbar.value < 0.99f)
            {
                // Steps with m_scrollFreq rather than the frame delta, to match the fixed wait
                // below.
                Scrollbar.value = Mathf.SmoothDamp(Scrollbar.value, m_scrollTarget, ref m_scrollDampVelocity, m_scrollSpeed, Mathf.Infinity, m_scrollFreq);

                yield return new Wait4SecondsRealtime(m_scrollFreq);
            }
        }

        private void OnAllCardsRevealed()
        {
            SetContinueButton(true);
        }

        private void ClearCards()
        {
            for (int i = 0; i < m_cards.Count; i++)
            {
                // The null check skips cards that were destroyed outside this list.
                if (m_cards[i] != null)
                {
                    Destroy(m_cards[i].gameObject);
                }
            }

            m_cards.Clear();
        }

        private void SetContinueButton(bool _showContinueButton)
        {
            ContinueCardsContainerGO.SetActive(_showContinueButton);
            OpenCardsContainerGO.SetActive(!_showContinueButton);
        }

        #endregion

        #region Helpers

        private RewardCardItem LoadItemProxy(GameObject _prefab, Transform _parent, RewardItem _reward)
        {
            var _go = Instantiate(_prefab);
            // Passing false keeps the prefab's local position, rotation and scale under the
            // parent.
            _go.transform.SetParent(_parent, false);
            var _cardItem = _go.GetComponent<RewardCardItem>();
            _cardItem.SetRewardCard(_reward, m_rewardUnlocker.ShouldGiveDoubleQuantity, this);

            return _cardItem;
        }

        private float GetScrollPosition(int _cardIdx)
        {
            // Example with 4 cards and an 800-wide row: the step is 200, so card 0 gives 200 / 800
            // = 0.25 and card 3 gives 1.0.
            return (_cardIdx + 1)*m_scrollStep/m_scrollMax;
        }

        public void OnClaimCompletedButton()
        {
            // Nothing happens unless the unlocker reports that it can be claimed.
            if (m_rewardUnlocker.CanBeClaim)
            {
                var _misteryBox = m_rewardUnlocker.Reward as RewardItemMisteryBox;
                if (_misteryBox != null)
                {
                    // Analytics are sent before the claim, so they go out even when the claim
                    // below fails.
                    var _analyticsAction = new ItemClaimedAnalyticsAction(_misteryBox, m_rewardUnlocker.ShouldGiveDoubleQuantity);
                    _analyticsAction.Send();
                }

                // Direct cast, which throws if the current user's addon data for this token is of
                // another type.
                var _rewardAddonUserData = (RewardAddonUserData) GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);

                // Gacha unlockers claim through their own call; any other unlocker uses the
                // generic one.
                var _gachaUnlocker = m_rewardUnlocker as GachaUnlocker;
                if (_gachaUnlocker != null)
                {
                    if (!_rewardAddonUserData.ClaimGachaFromUnlocker(_gachaUnlocker))
                    {
                        return;
                    }
                }
                else
                {
                    if (!_rewardAddonUserData.ClaimRewardFromUnlocker(m_rewardUnlocker))
                    {
                        return;
                    }
                }

                // Reached only when the claim returned true, so a failed claim leaves the reward
                // pending.
                _rewardAddonUserData.RemovePending2ClaimReward(m_rewardUnlocker.Reward);
            }
        }

        #endregion
    }
}
