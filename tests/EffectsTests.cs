/*
 * Exercises UI effects, platform bindings and the save-game test menu by building objects in code
 * or loading scenes, running the engine loop for set times and checking the visible results. Tests
 * that need app services call StartApp first; the others work on bare GameObjects. Listeners on
 * static binder events are removed in a finally block, so they do not outlive the test that added
 * them.
 */
using System.Collections.Generic;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Platform.Android.Helpers;
using GameLibrary.Platform.iOS.ReplayKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameLibrary.Gameplay.Tweaks.Addons;
using Xunit;

namespace ECDS2017.Tests
{
    public class EffectsTests : EngineTest
    {
        private static void StartApp()
        {
            // Scenes are registered without starting, then the APP scene is loaded, and the engine
            // runs for up to 10 s until GameApp exists and reports ready; the test fails if that
            // never happens.
            RegisterScenesWithoutStart();
            SceneManager.LoadScene(GameScenes.APP);
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance != null && GameApp.Instance.IsReady, 10f));
        }

        [Fact]
        public void ComplexTweenDrivesItsTweensToMidValueThenLoopsOrHolds()
        {
            // The target carries an Image, so the alpha tween has a colour to change alongside the
            // scale.
            RectTransform target = (RectTransform)new GameObject("Chest", typeof(RectTransform), typeof(Image)).transform;
            DratavioUIFX_ComplexTween fx = new GameObject("ChestFX").AddComponent<DratavioUIFX_ComplexTween>();
            DratavioUIFX_TweenScale scale = fx.gameObject.AddComponent<DratavioUIFX_TweenScale>();
            DratavioUIFX_TweenAlpha alpha = fx.gameObject.AddComponent<DratavioUIFX_TweenAlpha>();
            // Both tweens drive the same RectTransform, so one object shows the scale and the
            // alpha together.
            scale.animationTarget = alpha.animationTarget = target;
            scale.singleAnimation = alpha.singleAnimation = false;
            scale.originalScale = Vector3.one;
            scale.targetScale = new Vector3(2f, 2f, 2f);
            alpha.originalAlpha = 1f;
            fx.fx_Array = new DratavioUIFX_Tween[] { scale, alpha };
            // One frame lets the new components run their engine start before loop flags are set
            // and playback begins.
            EngineLoop.Frame();
            fx.SetLoop(true);
            // The alpha's own SetLoop(false) comes after the group's SetLoop(true); the asserts
            // below expect the alpha to hold while the scale restarts.
            alpha.SetLoop(false);
            fx.PlayAnimation();

            // At 0.5 s both tweens are halfway: scale goes from 1 to 2, giving 1.5, and alpha is
            // expected at 0.5.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(1.5f, target.localScale.x, 2);
            Assert.Equal(0.5f, target.GetComponent<Image>().color.a, 2);

            // At 1.1 s the looping scale has started over near 1, while the non-looping alpha sits
            // near its end value.
            EngineLoop.RunFor(0.6f);
            Assert.InRange(target.localScale.x, 1f, 1.15f);
            float held = target.GetComponent<Image>().color.a;
            Assert.InRange(held, 0f, 0.04f);
            // A further 0.3 s must leave the alpha exactly where it was, which shows it holds and
            // does not restart.
            EngineLoop.RunFor(0.3f);
            Assert.Equal(held, target.GetComponent<Image>().color.a);
        }

        [Fact]
        public void TransformTweenerWithANegativeSpeedPlaysBackFromItsEnd()
        {
            DRATAVIO_TransformTweener gear = new GameObject("Gear").AddComponent<DRATAVIO_TransformTweener>();
            gear.TargetTransform = gear.transform;
            // Both ends keep scale one, so only the position moves, from y 0 to y 10.
            gear.StartPosition = new TransforTweenData { scale = Vector3.one };
            gear.EndPosition = new TransforTweenData { position = new Vector3(0f, 10f, 0f), scale = Vector3.one };
            gear.TweenTime = 1f;
            gear.speed = 1f;
            gear.PlayAnimation();
            // 1.2 s is past the 1 s TweenTime, so the forward run has reached y 10 before the
            // direction is reversed.
            EngineLoop.RunFor(1.2f);
            gear.speed = -1f;
            gear.PlayAnimation();
            EngineLoop.RunFor(0.5f);
            // Half a second back from y 10 at speed -1 gives y 5; precision 0 allows for
            // frame-step rounding.
            Assert.Equal(5f, gear.transform.localPosition.y, 0);
        }

        [Fact]
        public void PermissionBinderReportsTheDevicesAnswer()
        {
            StartApp();
            List<string> answers = new List<string>();
            // Each answer is logged as "<permission> <answer>", so one list records both event
            // kinds in the order they fire.
            PermissionBinder.OnIsPermissionGrantedEvent.AddListener((_permission, _answer) => answers.Add(_permission + " " + _answer));
            PermissionBinder.OnGrantPermissionEvent.AddListener((_permission, _answer) => answers.Add(_permission + " " + _answer));
            try
            {
                PermissionBinder.RequestIsPermissionGranted(PermissionBinder.AndroidPermission.WRITE_EXTERNAL_STORE);
                // The first request above gets the default answer, GRANTED; setting DENIED here
                // changes only the second request's answer.
                AndroidJavaClass.PermissionAnswer = PermissionBinder.PERMISSION_DENIED;
                PermissionBinder.RequestGrantPermission(PermissionBinder.AndroidPermission.WRITE_EXTERNAL_STORE, false);
            }
            finally
            {
                PermissionBinder.OnIsPermissionGrantedEvent.RemoveAllListeners();
                PermissionBinder.OnGrantPermissionEvent.RemoveAllListeners();
            }
            // No frame runs between the requests and this assert, so both answers must be
            // delivered synchronously.
            Assert.Equal(new[] { "WRITE_EXTERNAL_STORE GRANTED", "WRITE_EXTERNAL_STORE DENIED" }, answers);
        }

        [Fact]
        public void ReplayKitShareOnlyControllerShowsItsButtonWhileARecordingIsAvailable()
        {
            ShareOnlyController share = new GameObject("ShareOnly", typeof(RectTransform)).AddComponent<ShareOnlyController>();
            GameObject button = new GameObject("Share", typeof(RectTransform));
            button.transform.SetParent(share.transform, false);
            // A frame runs before each check, so the controller's per-frame state is what gets
            // observed.
            EngineLoop.Frame();
            Assert.False(button.activeInHierarchy);
            // Starting and then stopping a recording leaves one available, which should reveal the
            // share button.
            Binding.StartRecording(false);
            Binding.StopRecording();
            EngineLoop.Frame();
            Assert.True(button.activeInHierarchy);
            // Sharing uses up the recording, so after the next frame the button is hidden again.
            share.ShareVideo();
            EngineLoop.Frame();
            Assert.False(button.activeInHierarchy);
        }

        [Fact]
        public void SaveGameTestMenuCreatesThenLoadsAGame()
        {
            StartApp();
            // The tweaks backend data must be loaded before the test scene opens, or its menu has
            // nothing to build from.
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data != null, 5f));
            SceneManager.LoadScene("SaveGameTest");
            EngineLoop.Frame();
            // With no save yet, Load cannot be tapped; New creates a game, marks the user new and
            // enables loading.
            Assert.False(PlayerScreen.Tap("Load"));
            Assert.True(PlayerScreen.Tap("New"));
            Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Game") != null && GameApp.Instance.CanLoadGame, 5f));
            Assert.True(GameApp.Instance.UserMgr.GetCurrentUser.IsNew);

            // Reloading the menu and tapping Load reopens the saved game, whose user is no longer
            // new.
            SceneManager.LoadScene("SaveGameTest");
            EngineLoop.Frame();
            Assert.True(PlayerScreen.Tap("Load"));
            Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Game") != null, 5f));
            Assert.False(GameApp.Instance.UserMgr.GetCurrentUser.IsNew);
        }
    }
}
