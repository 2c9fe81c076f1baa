/*
 * Builds the app scene's audio tree in code: a ManagerAudio with a named mixer and four controller
 * children, each with its own pool of AudioSource players and with silent clips made at set
 * lengths for each zone or sound type. Build also registers two listeners on the app-ready event,
 * so the proxy it makes waits for that event instead of running by itself.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using GameLibrary.Core.App;
using UnityEngine;
using UnityEngine.Audio;

namespace ECDS2017.Player
{
    /// The persistent ManagerAudio of the app scene (its mixer and the music, ambience, UI and crash controllers,
    /// with blank clips of a set length) and the DRATAVIOAudioProxy that each scene holds.
    public static class AudioScene
    {
        public static void Build(GameApp _app)
        {
            ManagerAudio manager = new GameObject("ManagerAudio").AddComponent<ManagerAudio>();
            manager.masterAudioMixer = new AudioMixer { name = "MasterMixer" };

            // Each chained assignment stores the controller in the manager's field and in a local
            // that fills it. The pool sizes are 2 for music, 2 for ambience, 3 for UI and 4 for
            // crashes.
            Music_AudioController music = manager.music_AudioControllerManager = Controller<Music_AudioController>(manager, "Music", 2);
            // A zone can hold several clips, numbered from 1: the menu zone gets music_menu_1 (96
            // s) and music_menu_2 (131 s).
            music.musicZoneArray = new[]
            {
                new Music_Data { music_Zone = MUSIC_ZONE.Menu, clips = Clips("music_menu", 96f, 131f) },
                new Music_Data { music_Zone = MUSIC_ZONE.City, clips = Clips("music_city", 142f, 118f) },
                new Music_Data { music_Zone = MUSIC_ZONE.Offroad, clips = Clips("music_offroad", 127f, 153f) },
                new Music_Data { music_Zone = MUSIC_ZONE.Airport, clips = Clips("music_airport", 138f, 109f) },
            };
            Ambient_AudioController ambient = manager.ambient_AudioControllerManager = Controller<Ambient_AudioController>(manager, "Ambient", 2);
            ambient.ambientZoneArray = new[]
            {
                new Ambient_Data { ambient_Zone = AMBIENT_ZONE.Menu, clips = Clips("ambient_menu", 62f) },
                new Ambient_Data { ambient_Zone = AMBIENT_ZONE.City, clips = Clips("ambient_city", 74f, 58f) },
                new Ambient_Data { ambient_Zone = AMBIENT_ZONE.Offroad, clips = Clips("ambient_offroad", 66f, 81f) },
                new Ambient_Data { ambient_Zone = AMBIENT_ZONE.Airport, clips = Clips("ambient_airport", 71f, 53f) },
            };
            UI_AudioController ui = manager.ui_AudioControllerManager = Controller<UI_AudioController>(manager, "UI", 3);
            // Each UI or crash sound passes a single length, so index 0 is the only clip in the
            // returned array.
            ui.soundsArray = new[]
            {
                new UI_SOUND { sound_Type = UI_SOUND_TYPE.Click, clip = Clips("ui_click", 0.2f)[0] },
                new UI_SOUND { sound_Type = UI_SOUND_TYPE.Back, clip = Clips("ui_back", 0.3f)[0] },
            };
            Crashables_AudioController crash = manager.crashable_AudioControllerManager = Controller<Crashables_AudioController>(manager, "Crashables", 4);
            crash.soundsArray = new[]
            {
                new Crashables_SOUND { sound_Type = CRASHABLE_SOUND_TYPE.Wood, clip = Clips("crash_wood", 1.1f)[0] },
                new Crashables_SOUND { sound_Type = CRASHABLE_SOUND_TYPE.Metal, clip = Clips("crash_metal", 1.4f)[0] },
            };
            // Only the crash pool is made fully 3D, with volume falling off between 5 and 60
            // units. The other pools keep the AudioSource defaults.
            foreach (AudioPlayer player in crash.AudioPlayers)
            {
                player.audiosource.spatialBlend = 1f;
                player.audiosource.minDistance = 5f;
                player.audiosource.maxDistance = 60f;
            }

            // the app data is there once the app is ready: the config volumes go to the mixer, then the menu music
            DRATAVIOAudioProxy proxy = AddProxy(InitiliazeMethod.playMusicStart, false);
            // UnMuteAll is registered before the proxy's Initialize on the same event.
            _app.OnAppReadyEvent.AddPersistentListener(manager, "UnMuteAll");
            _app.OnAppReadyEvent.AddPersistentListener(proxy, "Initialize");
        }

        /// The scene's DRATAVIOAudioProxy, starting the scene's music and ambience on its Start.
        public static DRATAVIOAudioProxy AddProxy(InitiliazeMethod _initMethod, bool _autoRun = true)
        {
            DRATAVIOAudioProxy proxy = new GameObject("AudioProxy").AddComponent<DRATAVIOAudioProxy>();
            proxy.initMethod = _initMethod;
            proxy.autoRun = _autoRun;
            return proxy;
        }

        private static T Controller<T>(ManagerAudio _manager, string _name, int _players) where T : DRATAVIOAudioController
        {
            // With worldPositionStays false, the controller sits at the manager's origin. Each
            // source nests under its controller the same way and is named from the controller and
            // its index, such as MusicPlayer0.
            T controller = new GameObject(_name).AddComponent<T>();
            controller.transform.SetParent(_manager.transform, false);
            controller.AudioPlayers = Enumerable.Range(0, _players).Select(i =>
            {
                AudioSource source = new GameObject(_name + "Player" + i).AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.transform.SetParent(controller.transform, false);
                return new AudioPlayer { audiosource = source };
            }).ToArray();
            return controller;
        }

        private static AudioClip[] Clips(string _name, params float[] _seconds)
        {
            // Samples per channel are the seconds times the 44100 Hz rate, truncated to int: 96 s
            // gives 4,233,600 and 0.2 s about 8,820. The clips are stereo and not streamed.
            return _seconds.Select((s, i) => AudioClip.Create(_name + "_" + (i + 1), (int)(s * 44100), 2, 44100, false)).ToArray();
        }
    }
}
