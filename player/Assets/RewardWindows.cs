using System;
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Utils;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ECDS2017.Player
{
    /// The reward windows of the window database: M300 Rewards (the premium crate and the chest slots of the
    /// inventory) and its popup twin P300, the card reveal P301, and the chest popups P303 (claim, x2 with a video),
    /// P304 (skip time with hard currency or a video) and P305 (unlock now with hard currency); and the
    /// render-to-texture pool of the app scene in which their 3-D boxes are drawn.
    public static class RewardWindows
    {
        // the inventory's slots (RewardBackendAddonConfig.AvailableQueueSlots)
        const int SLOTS = 4;

        // the popups' configurations, one asset each, shared by every chest slot and the crate
        static P301_RewardsWindowConfiguration s_reveal;
        static P303_RewardsWindowConfiguration s_claim;
        static P304_RewardsWindowConfiguration s_skip;
        static P305_RewardsWindowConfiguration s_unlock;

        public static IEnumerable<WindowData> Windows(GameObject _bar, AnimationClip _popupOut)
        {
            s_reveal = AddonAssets.Create<P301_RewardsWindowConfiguration>();
            s_claim = AddonAssets.Create<P303_RewardsWindowConfiguration>();
            s_skip = AddonAssets.Create<P304_RewardsWindowConfiguration>();
            s_unlock = AddonAssets.Create<P305_RewardsWindowConfiguration>();
            WindowData rewards = WindowAssets.Window(WindowId.M300_Rewards, WindowType.Navigation, () =>
            {
                M300_RewardsWindowViewController view = WindowAssets.Root<M300_RewardsWindowViewController>(WindowId.M300_Rewards);
                view.WindowId = WindowId.M300_Rewards;
                view.NavigationBarPrefab = _bar;
                (view.gachaClaimPanel, view.inventoryClaimPanel) = Panels(view);
                return view.gameObject;
            }, "InputBack", "WindowConfiguration");
            rewards.Level = 1;
            rewards.Connections.Add(WindowId.M100_Home);
            return new[]
            {
                rewards,
                Popup<DRATAVIO.ECDS2017.UI.Windows.P300_RewardsWindowViewController>(WindowId.P300_Rewards, _popupOut, v => (v.gachaClaimPanel, v.inventoryClaimPanel) = Panels(v)),
                Popup<P301_RewardsWindowViewController>(WindowId.P301_Rewards, _popupOut, Reveal),
                Popup<P303_RewardsWindowViewController>(WindowId.P303_Rewards, null, v =>
                {
                    ECDS2017_Inventory_ClaimChestRewardPopUp claim = v.ClaimChestPopUPController = Child<ECDS2017_Inventory_ClaimChestRewardPopUp>(v, "ClaimChest");
                    claim.lb_ClaimNowPopUp_ButtonClaim = Label(Button(claim, "Claim", claim, "ClaimRewardClick"), "Label");
                    claim.lb_ClaimNowPopUp_ButtonClaimX2 = Label(Button(claim, "ClaimX2", claim, "Claim_x2_WithVideoReward"), "Label");
                }),
                Popup<P304_RewardsWindowViewController>(WindowId.P304_Rewards, null, v =>
                {
                    ECDS2017_Inventory_SkipTimePopup skip = v.SkipTimePopUPController = Child<ECDS2017_Inventory_SkipTimePopup>(v, "SkipTime");
                    skip.InputBack = v.InputBack;
                    skip.lb_OpenNowButtonText = Label(Button(skip, "OpenNow", skip, "SkipTimeWithHardCurrency"), "Price");
                    GameObject video = Button(skip, "SkipWithVideo", skip, "SkipTimeWithVideoReward");
                    skip.lb_SkipTimeButtonText = Label(video, "Label");
                    WatchVideo(video, skip.SkiptTimeTocken_VideoReward);
                }),
                Popup<P305_RewardsWindowViewController>(WindowId.P305_Rewards, null, v =>
                {
                    ECDS2017_Inventory_UnLockWithHardCurrencyPopUp unlock = v.unlockWithHardCurrencyPopUp = Child<ECDS2017_Inventory_UnLockWithHardCurrencyPopUp>(v, "UnlockNow");
                    unlock.lb_UnlockNowPopUp_ButtonHardCurrency = Label(Button(unlock, "UnlockNow", unlock, "UnlockWithHardCurrency"), "Price");
                }),
            };
        }

        /// The pool of the app scene: a camera rendering to a texture for each box shown at once.
        public static void RenderToTexturePool()
        {
            DRATAVIORenderToTexturePool pool = new GameObject("RenderToTexturePool").AddComponent<DRATAVIORenderToTexturePool>();
            pool.renderToTextureObjectPool = Enumerable.Range(0, 8).Select(i =>
            {
                Transform stage = new GameObject("Stage" + i).transform;
                stage.SetParent(pool.transform, false);
                stage.localPosition = new Vector3(100f * i, -1000f, 0f);
                Camera camera = Child<Camera>(stage, "Camera");
                camera.targetTexture = new RenderTexture(512, 512, 24);
                camera.gameObject.SetActive(false);
                return new RenderToTextureObjectData { objetToRenderPosition = stage, cameraReference = camera };
            }).ToList();
        }

        // a popup with its InputBack and a Close button (and no exit clip where the popup hands over to P301 at once:
        // the window manager drops a navigation asked for while a popup animates out); the rest are blanks
        private static WindowData Popup<T>(WindowId _id, AnimationClip _out, Action<T> _setup) where T : PopupWindowViewController
        {
            WindowData data = WindowAssets.Window(_id, WindowType.Popup, () =>
            {
                T view = WindowAssets.Root<T>(_id);
                view.InputBack = view.gameObject.AddComponent<GUIInputBack>();
                _setup(view);
                if (_id != WindowId.P301_Rewards)
                {
                    Button(view, "Close", view.InputBack, "Action");
                }
                return view.gameObject;
            });
            if (_out != null)
            {
                data.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _out });
            }
            return data;
        }

        // M300's and P300's panels: the wallet, the premium crate and the chest slots
        private static (M300_GachaClaimController, M300_ChestRewardsInventoryController) Panels(Component _view)
        {
            Label(_view, "Gold").text = "Gold";
            Label(_view, "Hard").gameObject.AddComponent<HardCurrencyDisplay>();
            Label(_view, "Coins").text = "Coins";
            Label(_view, "Soft").gameObject.AddComponent<SoftCurrencyDisplay>();
            M300_GachaClaimController gacha = Child<M300_GachaClaimController>(_view, "Crate");
            gacha.RevealWindowId = WindowId.P301_Rewards;
            gacha.RevealWindowConfiguration = s_reveal;
            gacha.GachaPurchaseButton = Button(gacha, "BuyCrate", gacha, "OnPurchaseGacha").GetComponent<Button>();
            gacha.GachaPriceLabel = Label(gacha.GachaPurchaseButton, "Price");
            gacha.GachaOpenPendingButton = Button(gacha, "OpenCrate", gacha, "OnOpenPendingGacha").GetComponent<Button>();
            gacha.GachaFireAnalytics = gacha.gameObject.AddComponent<PurchaseGachaFireAnalytics>();
            gacha.GachaFireAnalytics.Currency = PriceType.SOFT_CURRENCY;
            gacha.GachaFireAnalytics.CurrencyAmount = gacha.GachaPriceLabel;
            gacha.GachaBox = Box(gacha, "Box");

            M300_ChestRewardsInventoryController inventory = Child<M300_ChestRewardsInventoryController>(_view, "Chests");
            inventory.chest3Dvisuals = Box(inventory, "PopupBox");
            inventory.chest3Dvisuals.gameObject.SetActive(false);
            inventory.NoInternet_Root = Child<RectTransform>(inventory, "NoInternet").gameObject;
            inventory.NoInternet_Root.SetActive(false);
            inventory.rewardChests = Enumerable.Range(1, SLOTS).Select(n => Chest(inventory, n)).ToArray();
            return (gacha, inventory);
        }

        // a chest slot: its views (empty, stored, unlocking, to claim) with their buttons, and the popups they open
        private static ECDS2017_Inventory_RewardChest Chest(Component _parent, int _number)
        {
            ECDS2017_Inventory_RewardChest chest = Child<ECDS2017_Inventory_RewardChest>(_parent, "Chest" + _number);
            chest.misteryBoxVisual = Box(chest, "Box");
            chest.EmptyView = Child<RectTransform>(chest, "Empty");
            chest.lb_EmptyText = Label(chest.EmptyView, "Text");
            chest.StoredView = Child<RectTransform>(chest, "Stored");
            chest.lb_LockedTitleStoredView = Label(chest.StoredView, "Title");
            chest.lb_TimerStoredView = Label(chest.StoredView, "Time");
            chest.UnlockButton = Button(chest.StoredView, "Unlock" + _number, chest, "UnlockChestButtonClic").GetComponent<Button>();
            chest.lb_UnlockButton = Label(chest.UnlockButton, "Label");
            chest.UnlockingView = Child<RectTransform>(chest, "Unlocking");
            chest.lb_TimerUnlockingView = Label(chest.UnlockingView, "Countdown");
            chest.lb_SkipTimeButton = Label(Button(chest.UnlockingView, "Skip" + _number, chest, "ShowSkipTimePopUP"), "Label");
            chest.ClaimView = Child<RectTransform>(chest, "ToClaim");
            chest.lb_ClaimButton = Label(Button(chest.ClaimView, "Claim" + _number, chest, "ShowClaimRewardChestPopUP"), "Label");
            chest.skipTimePopUpID = WindowId.P304_Rewards;
            chest.skipTimePopUPConfiguration = s_skip;
            chest.ClaimChestPopUpID = WindowId.P303_Rewards;
            chest.claimChestPopUPConfiguration = s_claim;
            chest.UnlockWithHardCurrencyPopUPID = WindowId.P305_Rewards;
            chest.UnlockWithHardCurrencyPopUPConfiguration = s_unlock;
            chest.RevealWindowId = WindowId.P301_Rewards;
            chest.RevealWindowConfiguration = s_reveal;
            return chest;
        }

        // P301: the box, opened with a tap (its clip ends with the event that shows the cards), then the cards
        private static void Reveal(P301_RewardsWindowViewController _view)
        {
            _view.CardInfoController = Child<P301_CardInfoController>(_view, "CardInfo");
            _view.CardInfoController.InfoTogglePrefab = EngineLoop.Asset(() => new GameObject("InfoToggle", typeof(RectTransform), typeof(Toggle)));
            _view.OpenBoxController = Child<P301_OpenBoxController>(_view, "OpenBox");
            _view.OpenBoxController.MisteryBoxVisual = Box(_view.OpenBoxController, "Box");
            _view.OpenBoxController.Tap2OpenLabel = Label(Button(_view.OpenBoxController, "TapToOpen", _view.OpenBoxController, "Top2Open"), "Label");

            P301_OpenCardsController cards = _view.OpenCardsController = Child<P301_OpenCardsController>(_view, "OpenCards");
            cards.ScrollRect = Child<ScrollRect>(cards, "Scroll");
            cards.ScrollRect.content = Child<RectTransform>(cards.ScrollRect, "Content");
            cards.ScrollRect.content.sizeDelta = new Vector2(1600f, 400f);
            cards.CardsItemParent = cards.ScrollRect.content;
            cards.StartOfScrollGO = Child<RectTransform>(cards.CardsItemParent, "StartOfScroll").gameObject;
            cards.EndOfScrollGO = Child<RectTransform>(cards.CardsItemParent, "EndOfScroll").gameObject;
            cards.Scrollbar = Child<Scrollbar>(cards, "Scrollbar");
            cards.OpenCardsContainerGO = Child<RectTransform>(cards, "Open").gameObject;
            cards.Tap2CollectLabel = Label(cards.OpenCardsContainerGO, "TapToCollect");
            cards.OpenAllLabel = Label(Button(cards.OpenCardsContainerGO, "OpenAll", cards, "RevealAllCards"), "Label");
            cards.ContinueCardsContainerGO = Child<RectTransform>(cards, "Continue").gameObject;
            GameObject next = Button(cards.ContinueCardsContainerGO, "Continue", cards, "OnClaimCompletedButton");
            WindowAssets.Click(next).AddPersistentListener(_view.InputBack, "Action");
            cards.ContinueLabel = Label(next, "Label");
            cards.CardItemPrefab = EngineLoop.Asset(() =>
            {
                RewardCardItem card = WindowAssets.Sounding(new GameObject("Card", typeof(RectTransform), typeof(Button))).AddComponent<RewardCardItem>();
                card.CardItemPrefab = EngineLoop.Asset(CardFace).GetComponent<CardItem>();
                card.CardParent = card.transform;
                WindowAssets.Click(card.gameObject).AddPersistentListener(card, "OnTap");
                return card.gameObject;
            });
            foreach (P301_PanelController panel in new P301_PanelController[] { _view.CardInfoController, _view.OpenBoxController, cards })
            {
                panel.RewardsViewController = _view;
            }
        }

        // a card: its back, and its front with what it gives; the reveal clip turns it over
        private static GameObject CardFace()
        {
            CardItem card = new GameObject("CardItem", typeof(RectTransform)).AddComponent<CardItem>();
            card.AvailableCarClasses = CarAssets.Classes();
            card.AvailableCars = CarAssets.Available();
            CardFlip flip = card.gameObject.AddComponent<CardFlip>();
            flip.Front = card.FrontFaceGO = Child<RectTransform>(card, "Front").gameObject;
            flip.Back = card.BackFaceGO = Child<RectTransform>(card, "Back").gameObject;
            card.TitleLabel = Label(card.FrontFaceGO, "Title");
            card.ValueLabel = Label(card.FrontFaceGO, "Value");
            card.DoubleReward = Child<RectTransform>(card.FrontFaceGO.transform, "Double").gameObject;
            Label(card.DoubleReward, "x2").text = "x2";
            card.CardItemAnimator = card.gameObject.AddComponent<Animator>();
            card.CardItemAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            card.CardItemAnimator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("Hidden", null)
                .AddState("Reveal", new AnimationClip("RevealCard", 0.5f, new AnimationEvent { time = 0.25f, functionName = "TurnOver" }), "RevealCard");
            return Placeholders.Fill(card.gameObject);
        }

        // a mystery box drawn to a texture: one animated chest for each look; opening ends with OnOpenAnimationFinish
        private static MisteryBoxVisual Box(Component _parent, string _name)
        {
            RuntimeAnimatorController clips = new RuntimeAnimatorController().AddState("RestingBox", new AnimationClip("RestingBox", 2f), null, true)
                .AddState("Open", new AnimationClip("OpenBox", 1.5f, new AnimationEvent { time = 0.5f, functionName = "FxChestPlay" },
                    new AnimationEvent { time = 1.5f, functionName = "OnOpenAnimationFinish" }), "OpenNew", false, ScriptableObject.CreateInstance<OpenNew>());
            MisteryBoxVisual box = Child<MisteryBoxVisual>(_parent, _name);
            box.rawImage = Child<RawImage>(box, "Image");
            box.renderToTextureObjects = Child<RectTransform>(box, "Chests").gameObject;
            box.visualChests = Enum.GetValues(typeof(VisualType)).Cast<VisualType>().Skip(1).Select(v =>
            {
                Animator chest = Child<Animator>(Child<RectTransform>(box.renderToTextureObjects.transform, v.ToString()), "Chest");
                chest.updateMode = AnimatorUpdateMode.UnscaledTime;
                chest.runtimeAnimatorController = clips;
                MisteryBoxAnimationHandler handler = chest.gameObject.AddComponent<MisteryBoxAnimationHandler>();
                handler.rewardChestAnimator = chest;
                handler.misteryBoxVisual = box;
                chest.gameObject.AddComponent<MisteryBoxAnimationEventHandler>().misteryBoxAnimationHandler = handler;
                return new BoxAnimationData { boxAnimator = chest, rewardChestType = v };
            }).ToArray();
            Inspector.Set(box, "BoxAnimator", box.visualChests[0].boxAnimator);
            return box;
        }

        private static T Child<T>(Component _parent, string _name) where T : Component
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent.transform, false);
            T found = child.GetComponent<T>();
            return found != null ? found : child.AddComponent<T>();
        }

        /// A video button's analytics: an incentivized video at its location, sent on its click (P303's x2 sends its own).
        internal static void WatchVideo(GameObject _button, string _location)
        {
            WatchVideoFireAnalytics watch = _button.AddComponent<WatchVideoFireAnalytics>();
            watch.Location = _location;
            WindowAssets.Click(_button).AddPersistentListener(watch, "OnClick");
        }

        private static TMP_Text Label(Component _parent, string _name)
        {
            return Child<TextMeshProUGUI>(_parent, _name);
        }

        private static TMP_Text Label(GameObject _parent, string _name)
        {
            return Label(_parent.transform, _name);
        }

        private static GameObject Button(Component _parent, string _name, Object _target, string _method)
        {
            GameObject button = WindowAssets.Button(_parent.gameObject, _name);
            WindowAssets.Click(button).AddPersistentListener(_target, _method);
            return button;
        }

        private static GameObject Button(GameObject _parent, string _name, Object _target, string _method)
        {
            return Button(_parent.transform, _name, _target, _method);
        }
    }

    /// What the card's reveal clip animates: the card turned over, its front shown and its back hidden.
    public class CardFlip : MonoBehaviour
    {
        public GameObject Front;
        public GameObject Back;

        private void TurnOver()
        {
            Front.SetActive(true);
            Back.SetActive(false);
        }
    }
}
