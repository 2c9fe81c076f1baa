/*
 * Scene-side entry point to ManagerAudio. Each method forwards to the music or ambient controller
 * on the singleton instance. Initialize, run from Start when autoRun is set, first reapplies the
 * saved music volume and then starts a music zone and an ambient zone chosen by initMethod.
 */
using UnityEngine;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class DRATAVIOAudioProxy : MonoBehaviour 
	{
		public bool autoRun;
		
		public InitiliazeMethod initMethod;
		
		public void Start () 
		{
			if(autoRun)
			{
				Initialize();
			}
		}

		public void Initialize()
		{
			// Runs before playing, so the music channel matches the saved MusicVolume when the new
			// track begins.
			Singleton<ManagerAudio>.Instance.RefreshMusicVolume();

			// An initMethod with no case below only refreshes the volume. Each controller ignores
			// a request for a zone it is already playing.
			switch(initMethod)
			{
				case InitiliazeMethod.playMusicMenu:
					PlayMusicMenu();
					PlayAmbientMenu();
					break;
				case InitiliazeMethod.playMusicCity:
					PlayMusicCity();
					PlayAmbientCity();
					break;
				case InitiliazeMethod.playMusicOffroad:
					PlayMusicOffRoad();
					PlayAmbientOffRoad();
					break;
				case InitiliazeMethod.playMusicAirport:
					PlayMusicAirport();
					PlayAmbientAirport();
					break;
				// playMusicStart starts the same menu music and ambience as playMusicMenu.
				case InitiliazeMethod.playMusicStart:
					PlayMusicMenu();
					PlayAmbientMenu();	
					break;
			}
		}

		public void PlayMusicMenu()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PlayMusicMenu();
		}

		public void PlayMusicCity()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PlayMusicCity();
		}

		public void PlayMusicOffRoad()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PlayMusicOffRoad();
		}

		public void PlayMusicAirport()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PlayMusicAirport();
		}

		public void StopMusic()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.StopMusic();
		}

		/// <summary>
		/// Forwards the flag, so PauseMusic(false) resumes playback.
		/// </summary>
		public void PauseMusic(bool pause = true)
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PauseMusic(pause);
		}

		public void PlayAmbientMenu()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PlayAmbientMenu();
		}

		public void PlayAmbientCity()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PlayAmbientCity();
		}

		public void PlayAmbientOffRoad()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PlayAmbientOffRoad();
		}

		public void PlayAmbientAirport()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PlayAmbientAirport();
		}

		public void StopAmbient()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.StopAmbient();
		}

		public void PauseAmbient(bool pause = true)
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PauseAmbient(pause);
		}
	}
}
