/*
 * Starts the App scene and checks ManagerAudio: the mixer levels that each volume setter and each
 * mute pair leave, the menu music and ambience it plays, the zone changes from a scene proxy and
 * from a music event, and the clips of a UI sound and of a broken prop. Groups and ConfigDb are
 * parallel arrays: index i of one names the mixer parameter whose configured level is at index i
 * of the other, and the mute cases name groups by those indexes. Every check reads through Levels
 * or Playing.
 */
using System;
using System.Linq;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Gameplay.HitableElements;
using ECDS2017.Player;
using GameLibrary.Core.App;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class AudioTests : EngineTest
    {
        private static readonly string[] Groups = { "Vol_FX_UI", "Vol_FX_AMBIENT", "Vol_FX_GAMEPLAY", "Vol_MUSIC", "Vol_FX_CAR" };
        private static readonly double[] ConfigDb = { 1.6, 1.6, 1.6, -3.8, -1.1 };

        private static ManagerAudio StartApp()
        {
            RegisterScenesWithoutStart();
            SceneManager.LoadScene(GameScenes.APP);
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance != null && GameApp.Instance.IsReady, 10f));
            EngineLoop.Frame();
            return ManagerAudio.Instance;
        }

        private static double[] Levels(ManagerAudio _audio)
        {
            // Rounds to two places so that exact comparison works on mixer floats; a parameter the
            // mixer lacks gives NaN, which equals no expected number and fails the check.
            return Groups.Select(g => _audio.masterAudioMixer.GetFloat(g, out float db) ? Math.Round(db, 2) : double.NaN).ToArray();
        }

        private static AudioSource Playing(DRATAVIOAudioController _controller)
        {
            // SingleOrDefault gives null when none of the controller's sources plays and throws
            // when two do, so each check also shows that at most one clip plays per controller.
            return _controller.AudioPlayers.Select(p => p.audiosource).SingleOrDefault(s => s.isPlaying);
        }

        [Fact]
        public void VolumesMapLinearlyToDecibelsAndZeroMutes()
        {
            ManagerAudio audio = StartApp();
            Assert.Equal(ConfigDb, Levels(audio));
            // If music and car FX share one linear map that gives 7 dB at 1, then -6.5 dB at 0.5
            // puts its start at -20 dB (-20 + 27 × 0.5 = -6.5); SetFxVolume(0) sets the UI,
            // ambient and gameplay groups to -100 rather than to that start.
            audio.SetMusicVolume(1f);
            audio.SetCarFxVolume(0.5f);
            audio.SetFxVolume(0f);
            Assert.Equal(new[] { -100, -100, -100, 7, -6.5 }, Levels(audio));
        }

        [Fact]
        public void MuteAndUnMuteEachGroupRestoreTheConfigVolumes()
        {
            ManagerAudio audio = StartApp();
            (Action mute, Action unMute, int[] muted)[] cases =
            {
                (audio.MuteAll, audio.UnMuteAll, new[] { 0, 1, 2, 3, 4 }),
                (audio.MuteFx, audio.UnMuteFx, new[] { 0, 1, 2 }),
                (audio.MuteGameplayFx, audio.UnMuteGameplayFx, new[] { 1, 2 }),
                (audio.MuteGameplayAndCarFx, audio.UnMuteGameplayAndCarFx, new[] { 1, 2, 4 }),
                (audio.MuteMusic, audio.UnMuteMusic, new[] { 3 }),
                (audio.MuteCarFx, audio.UnMuteCarFx, new[] { 4 }),
            };
            // The cases run in order on one manager, so a group left muted by one pair would also
            // fail the next case's expected levels.
            foreach ((Action mute, Action unMute, int[] muted) in cases)
            {
                mute();
                // By index into Groups, MuteFx covers UI, ambient and gameplay, MuteGameplayFx
                // only ambient and gameplay, and MuteGameplayAndCarFx those two plus car.
                Assert.Equal(ConfigDb.Select((db, i) => muted.Contains(i) ? -100 : db), Levels(audio));
                unMute();
                Assert.Equal(ConfigDb, Levels(audio));
            }
        }

        [Fact]
        public void MenuMusicAndAmbiencePlayAfterStartAndThePlaylistMovesOnAfterTheClip()
        {
            ManagerAudio audio = StartApp();
            Assert.StartsWith("ambient_menu", Playing(audio.ambient_AudioControllerManager).clip.name);
            AudioSource music = Playing(audio.music_AudioControllerManager);
            AudioClip first = music.clip;
            Assert.StartsWith("music_menu", first.name);

            // One second short of the clip's end, the same source still plays the same clip; half
            // a second past the end nothing plays, and within five more seconds a menu track
            // starts again.
            EngineLoop.RunFor(first.length - 1f);
            Assert.Same(music, Playing(audio.music_AudioControllerManager));
            Assert.Same(first, music.clip);
            EngineLoop.RunFor(1.5f);
            Assert.Null(Playing(audio.music_AudioControllerManager));
            EngineLoop.RunFor(5f);
            Assert.StartsWith("music_menu", Playing(audio.music_AudioControllerManager).clip.name);
        }

        [Fact]
        public void ASceneProxyAndAMusicEventChangeTheZone()
        {
            ManagerAudio audio = StartApp();
            // After a frame the proxy has changed both the music and the ambience to the airport;
            // the city music event below changes only the music and leaves the same ambient source
            // playing.
            AudioScene.AddProxy(InitiliazeMethod.playMusicAirport);
            EngineLoop.Frame();
            Assert.StartsWith("music_airport", Playing(audio.music_AudioControllerManager).clip.name);
            AudioSource ambient = Playing(audio.ambient_AudioControllerManager);
            Assert.StartsWith("ambient_airport", ambient.clip.name);

            Music_AudioEvent cityMusic = new GameObject("CityMusic").AddComponent<Music_AudioEvent>();
            cityMusic.music = MUSIC_ZONE.City;
            cityMusic.PlayMusic();
            Assert.StartsWith("music_city", Playing(audio.music_AudioControllerManager).clip.name);
            Assert.Same(ambient, Playing(audio.ambient_AudioControllerManager));

            // stopped, the same zone plays again
            audio.music_AudioControllerManager.StopMusic();
            audio.ambient_AudioControllerManager.StopAmbient();
            cityMusic.PlayMusic();
            audio.ambient_AudioControllerManager.PlayAmbientAirport();
            Assert.StartsWith("music_city", Playing(audio.music_AudioControllerManager).clip.name);
            Assert.StartsWith("ambient_airport", Playing(audio.ambient_AudioControllerManager).clip.name);
        }

        [Fact]
        public void AUiSoundAndABrokenPropsCrashSoundPlayTheirClips()
        {
            ManagerAudio audio = StartApp();
            UI_AudioEvent back = new GameObject("Back").AddComponent<UI_AudioEvent>();
            back.uiSoundType = UI_SOUND_TYPE.Back;
            back.ReproduceUISoundEffect();
            Assert.Equal("ui_back_1", Playing(audio.ui_AudioControllerManager).clip.name);

            GameObject prop = new GameObject("Fence");
            // The prop stays inactive while its collider and crash sound are wired, so its
            // components start up with them already set.
            prop.SetActive(false);
            prop.transform.position = new Vector3(10f, 0f, 5f);
            DRATAVIO_BreakableObjectBehaviour breakable = prop.AddComponent<DRATAVIO_BreakableObjectBehaviour>();
            breakable.myCollider = prop.AddComponent<BoxCollider>();
            breakable.myCollider.isTrigger = true;
            breakable.crashableAudio = prop.AddComponent<Crashables_AudioEvent>();
            breakable.crashableAudio.crashableSoundType = CRASHABLE_SOUND_TYPE.Metal;
            prop.SetActive(true);
            // The car's rigidbody and box collider overlap the trigger at the prop's position, and
            // the frame below lets the trigger fire.
            GameObject car = new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider));
            car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 15f);
            car.transform.position = new Vector3(10f, 0f, 5f);
            EngineLoop.Frame();

            AudioSource crash = Playing(audio.crashable_AudioControllerManager);
            Assert.Equal("crash_metal_1", crash.clip.name);
            Assert.Equal(prop.transform.position, crash.transform.position);
            Assert.False(breakable.myCollider.enabled);
        }
    }
}
