using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Gameplay.Compass;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Database;
using TMPro;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The driving HUDs of the window database: G000 (free roam: camera, repair, respawn and pause buttons, the box
    /// counter with its pickup and full effects, the challenge and wrong-vehicle toasts) with its pause popup G001 (the
    /// car's stats, back to the garage), G100 (a challenge: clock, distance, compass, next tier, the start and end
    /// popup, and ReadySetGo, whose clip ends with the ChallengeReady animation event) and the challenge's pause popup
    /// G101.
    public static class HUDAssets
    {
        // the colours of the tiers: gift, gold, silver, bronze
        static readonly Color[] s_tiers = { new Color(0.6f, 0.6f, 0.6f, 1f), new Color(1f, 0.8f, 0f, 1f), new Color(0.75f, 0.75f, 0.8f, 1f), new Color(0.8f, 0.5f, 0.2f, 1f) };

        /// <summary>
        /// This builds four windows: both HUDs and both pause popups. The popups use _popupOut as
        /// their exit animation.
        /// </summary>
        public static IEnumerable<WindowData> Windows(GameObject _bar, AnimationClip _popupOut)
        {
            WindowData freeRoam = WindowAssets.Window(WindowId.G000_HUD, WindowType.Navigation, FreeRoamHUD,
                "DashboardInputs", "Go2GarageToast", "CarClassWarningToast", "getChestFX", "fullChestFX", "WindowConfiguration");
            freeRoam.Level = 1;
            // Free roam leads on to a challenge or home, while the challenge HUD leads only back
            // to free roam.
            freeRoam.Connections = new List<WindowId> { WindowId.G100_HUD, WindowId.M100_Home };
            WindowData challenge = WindowAssets.Window(WindowId.G100_HUD, WindowType.Navigation, ChallengeHUD,
                "DashboardInputs", "ChallengeToast", "Go2GarageToast", "CarClassWarningToast", "getChestFX", "fullChestFX", "WindowConfiguration");
            challenge.Level = 1;
            challenge.Connections = new List<WindowId> { WindowId.G000_HUD };
            WindowData pause = WindowAssets.Window(WindowId.G101_Pause, WindowType.Popup, () => ChallengePause(_bar));
            pause.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _popupOut });
            WindowData freeRoamPause = WindowAssets.Window(WindowId.G001_Pause, WindowType.Popup, () => FreeRoamPause(_bar));
            freeRoamPause.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _popupOut });
            return new[] { freeRoam, challenge, pause, freeRoamPause };
        }

        private static GameObject FreeRoamHUD()
        {
            G000_HUDWindowViewController view = WindowAssets.Root<G000_HUDWindowViewController>(WindowId.G000_HUD);
            view.ShowToasts = true;
            view.ChallengeToast = Child<ChallengeToast>(view, "ChallengeToast");
            view.ChallengeToast.AvailableCarClasses = CarAssets.Classes();
            // The toast's Start button calls the toast's own handler, not the HUD's.
            Button(view.ChallengeToast, "Start", view.ChallengeToast, "OnStartClickEventHandler");
            view.CarClassWarningToast = Child<CarClassWarningToast>(view, "CarClassWarningToast").gameObject;
            // The HUD keeps the toast as a GameObject, so the component is fetched back here.
            FadingToast(view.CarClassWarningToast.GetComponent<CarClassWarningToast>());
            view.ShowInventory = true;
            // the box counter's chest pops as a box comes in, and blinks red while the inventory is full
            RectTransform chest = (RectTransform)Child<UnityEngine.UI.Image>(view, "Chest").transform;
            view.getChestFX = ChestFX<DratavioUIFX_TweenScale>(view, "GetChestFX", chest, t =>
            {
                t.originalScale = Vector3.one;
                // The chest grows from 1 to 1.3 times its size and back, within 0.5 s.
                t.targetScale = Vector3.one * 1.3f;
                t.animationCurve = TweenAssets.ThereAndBack();
                t.animationTime = 0.5f;
            });
            view.fullChestFX = ChestFX<DratavioUIFX_TweenColor>(view, "FullChestFX", chest, t =>
            {
                t.originalColor = Color.white;
                t.targetColor = new Color(1f, 0f, 0f, 1f);
                t.animationCurve = TweenAssets.ThereAndBack();
            });

            // the camera and repair buttons first bind the HUD to the car of the driving scene
            foreach (string action in new[] { "ChangeCamera", "RepairCar" })
            {
                // "RepairCar" goes on a button named Repair and "ChangeCamera" on one named
                // Camera. Each click calls OnActionPhaseSceneLoaded first and then the action.
                WindowAssets.Click(Button(view, action == "RepairCar" ? "Repair" : "Camera", view, "OnActionPhaseSceneLoaded")).AddPersistentListener(view, action);
            }
            GameObject respawn = WindowAssets.Button(view.gameObject, "Respawn");
            WindowAssets.Click(respawn).AddPersistentListener(respawn.AddComponent<AxesRepositionButtonBehaviour>(), "RepositionCar");
            StartWindows.Navigation(view.gameObject, "Pause", WindowId.G001_Pause);
            return view.gameObject;
        }

        // the warning fades out and back while it shows: its image by a tween, its label by its animator's clip
        private static void FadingToast(CarClassWarningToast _toast)
        {
            // The toast image goes from full alpha to 0.3 and back.
            TweenAssets.Loop<DratavioUIFX_TweenAlpha>(_toast.transform, t =>
            {
                t.originalAlpha = 1f;
                t.targetAlpha = 0.3f;
                t.animationCurve = TweenAssets.ThereAndBack();
            });
            TextMeshPro_ChangeAlpha label = _toast.gameObject.AddComponent<TextMeshPro_ChangeAlpha>();
            label.textMesh = _toast.WarningLabel = Child<TextMeshProUGUI>(_toast, "WarningLabel");
            AnimationClip fade = new AnimationClip("FadeWarning", 1f);
            // The path "" targets the toast's own object. Alpha is 1 at the start, 0.3 at half a
            // second and 1 again at one second.
            fade.SetCurve("", typeof(TextMeshPro_ChangeAlpha), "alphaValue", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 1f)));
            _toast.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().AddState("Fade", fade, null, true);
        }

        private static GameObject FreeRoamPause(GameObject _bar)
        {
            G001_PauseWindowViewController view = WindowAssets.Root<G001_PauseWindowViewController>(WindowId.G001_Pause);
            view.WindowId = WindowId.G001_Pause;
            view.NavigationBarPrefab = _bar;
            view.InputBack = view.gameObject.AddComponent<GUIInputBack>();
            view.StatPrefab = EngineLoop.Asset(() => Placeholders.Fill(new GameObject("Stat", typeof(RectTransform), typeof(PauseUpgradeStatItem))));
            GameObject garage = WindowAssets.Button(view.gameObject, "Go2Garage");
            view.Go2GarageButton = garage.GetComponent<UnityEngine.UI.Button>();
            // The analytics listener is bound first, then the popup closes through InputBack.
            WindowAssets.Click(garage).AddPersistentListener(garage.AddComponent<ExitFreeRoamFireAnalytics>(), "OnClick");
            WindowAssets.Click(garage).AddPersistentListener(view.InputBack, "Action");
            // The inventory target is read from the view now, at build time.
            StartWindows.Navigation(view.gameObject, "Inventory", view.InventoryWindowId);
            Button(view, "Resume", view.InputBack, "Action");
            return view.gameObject;
        }

        private static GameObject ChallengeHUD()
        {
            G100_HUDWindowViewController view = WindowAssets.Root<G100_HUDWindowViewController>(WindowId.G100_HUD);
            // The colours are indexed by tier, as in ChallengeAssets: 0 gift, 1 gold, 2 silver, 3
            // bronze.
            view.ChallengeTiersColor = s_tiers;
            view.Compass = Child<ECDS2017_Compass>(view, "Compass");

            GameObject readySetGo = Child<RectTransform>(view, "ReadySetGo").gameObject;
            Animator animator = readySetGo.AddComponent<Animator>();
            // The animator uses unscaled time, so the countdown plays even while the time scale is
            // zero.
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            // The event sits at 3 s, which is the clip's length, so ChallengeReady fires as the
            // countdown ends. Both numbers must change together.
            animator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("Idle", null)
                .AddState("ReadySetGo", new AnimationClip("ReadySetGo", 3f, new AnimationEvent { time = 3f, functionName = "ChallengeReady" }), "ReadySetGo");
            ReadySetGoController countdown = view.ReadySetGoController = readySetGo.AddComponent<ReadySetGoController>();
            countdown.OverlayGO = Child<RectTransform>(countdown, "Overlay").gameObject;
            countdown.ReadyLabel = Child<TextMeshProUGUI>(countdown.OverlayGO.transform, "Ready");
            countdown.SetLabel = Child<TextMeshProUGUI>(countdown.OverlayGO.transform, "Set");
            countdown.GoLabel = Child<TextMeshProUGUI>(countdown.OverlayGO.transform, "Go");

            ChallengePopupController panel = view.ChallengePanelController = Child<ChallengePopupController>(view, "ChallengePanel");
            // The panel starts hidden.
            panel.gameObject.SetActive(false);
            panel.CarClasses = CarAssets.Classes();
            panel.ChallengeHUDController = view;
            // There is one slot per colour, named Tier0 to Tier3, and a tier out of reach shows
            // the gift grey.
            panel.RewardsControllers = s_tiers.Select((c, i) =>
            {
                ChallengeRewardSlotController slot = Child<ChallengeRewardSlotController>(panel, "Tier" + i);
                slot.IdleRewardColor = Color.white;
                slot.AvailableRewardColor = c;
                slot.UnavailableRewardColor = s_tiers[0];
                return slot;
            }).ToArray();
            panel.StartParentObject = Child<RectTransform>(panel, "StartButtons").gameObject;
            Button(panel.StartParentObject, "Start", panel, "StartChallengeButton");
            Button(panel.StartParentObject, "Exit", panel, "ExitButton");
            panel.EndParentObject = Child<RectTransform>(panel, "EndButtons").gameObject;
            Button(panel.EndParentObject, "Claim", panel, "ClaimButton");
            // The same placement string goes to ClaimX2Button and to the video, and the two must
            // match.
            RewardWindows.WatchVideo(Button(panel.EndParentObject, "ClaimX2", panel, "ClaimX2Button", "challenge_x2_incentivized"), "challenge_x2_incentivized");

            InputWindowNavigation pause = Child<InputWindowNavigation>(view, "Pause");
            WindowAssets.Sounding(pause.gameObject.AddComponent<UnityEngine.UI.Button>().gameObject);
            pause.WindowId = WindowId.G101_Pause;
            WindowAssets.Click(pause.gameObject).AddPersistentListener(pause, "Action");
            return view.gameObject;
        }

        private static GameObject ChallengePause(GameObject _bar)
        {
            G101_PauseWindowViewController view = WindowAssets.Root<G101_PauseWindowViewController>(WindowId.G101_Pause);
            view.WindowId = WindowId.G101_Pause;
            view.NavigationBarPrefab = _bar;
            view.InputBack = view.gameObject.AddComponent<GUIInputBack>();
            view.StatPrefab = EngineLoop.Asset(() => Placeholders.Fill(new GameObject("Stat", typeof(RectTransform), typeof(PauseUpgradeStatItem))));
            GameObject exit = Button(view, "ExitChallenge", view, "ExitChallenge");
            // Leaving the challenge also closes the popup.
            WindowAssets.Click(exit).AddPersistentListener(view.InputBack, "Action");
            Button(view, "Resume", view.InputBack, "Action");
            return view.gameObject;
        }

        private static DratavioUIFX_ComplexTween ChestFX<T>(Component _view, string _name, RectTransform _chest, System.Action<T> _set) where T : DratavioUIFX_Tween
        {
            DratavioUIFX_ComplexTween fx = Child<DratavioUIFX_ComplexTween>(_view, _name);
            T tween = fx.gameObject.AddComponent<T>();
            tween.animationTarget = _chest;
            tween.singleAnimation = false;
            _set(tween);
            fx.fx_Array = new DratavioUIFX_Tween[] { tween };
            return fx;
        }

        private static T Child<T>(Component _parent, string _name) where T : Component
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent.transform, false);
            T found = child.GetComponent<T>();
            // RectTransform is already on the new object and cannot be added again, hence the
            // lookup.
            return found != null ? found : child.AddComponent<T>();
        }

        /// <summary>
        /// _argument is passed along with the method to the click listener.
        /// </summary>
        private static GameObject Button(Component _parent, string _name, Object _target, string _method, object _argument = null)
        {
            return Button(_parent.gameObject, _name, _target, _method, _argument);
        }

        private static GameObject Button(GameObject _parent, string _name, Object _target, string _method, object _argument = null)
        {
            GameObject button = WindowAssets.Button(_parent, _name);
            WindowAssets.Click(button).AddPersistentListener(_target, _method, _argument);
            return button;
        }
    }
}
