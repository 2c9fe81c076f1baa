/*
 * Central audio hub that holds the four controllers and the master AudioMixer. Volumes arrive as
 * 0–1 fractions, are mapped linearly onto minVol_DB..maxVol_DB and are written to one exposed
 * mixer parameter per channel: UI fx, ambient fx, gameplay fx, music and car fx. Mute methods
 * write 0, which becomes muteVolume. UnMute methods read the saved levels back from
 * ECDS2017AppConfig, so muting never changes the stored settings.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class ManagerAudio : GameLibrary.Core.Utils.PersistentSingleton<ManagerAudio> 
	{
		//references
		public UI_AudioController ui_AudioControllerManager;
		public Music_AudioController music_AudioControllerManager;
		public Crashables_AudioController crashable_AudioControllerManager;
		public Ambient_AudioController ambient_AudioControllerManager;
		public AudioMixer masterAudioMixer;

		//variables
		float realVolume_DB;
		public float minVol_DB = -20;
		public float maxVol_DB = 7;
		/// <summary>
		/// Written in place of minVol_DB for an input of exactly 0, so zero silences the channel
		/// instead of playing it at -20 dB.
		/// </summary>
		float muteVolume = -100;

		public void Initialized()
		{
			music_AudioControllerManager.PlayMusicMenu();
		}

		public void MuteAll()
		{
			MuteFx();
			MuteMusic();
			MuteCarFx();
		}

		public void MuteFx()
		{
			MuteGameplayFx();
			SetFx_UIVolume(0);
		}

		public void MuteGameplayFx()
		{
			SetFx_FXAmbientVolume(0);
			SetFx_FXGameplayVolume(0);
		}

		/// <summary>
		/// Leaves the UI channel untouched, unlike MuteAll.
		/// </summary>
		public void MuteGameplayAndCarFx()
		{
			SetFx_FXAmbientVolume(0);
			SetFx_FXGameplayVolume(0);
			SetCarFxVolume(0);
		}

		public void MuteMusic()
		{
			SetMusicVolume(0);
		}

		public void MuteCarFx()
		{
			SetCarFxVolume(0);
		}
		
		/// <summary>
		/// Also restores the UI channel, through UnMuteFx.
		/// </summary>
		public void UnMuteGameplayAndCarFx()
		{
			UnMuteCarFx();
			UnMuteFx();
		}

		public void UnMuteAll()
		{
			UnMuteFx();
			UnMuteMusic();
			UnMuteCarFx();
		}

		public void UnMuteFx()
		{
			UnMuteGameplayFx();
			
			// The as cast yields null if AppData is not an ECDS2017AppConfig, and reading FxVolume
			// then throws. The same holds for every config read in this class.
			SetFx_UIVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).FxVolume));
		}

		public void UnMuteGameplayFx()
		{
			SetFx_FXAmbientVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).FxVolume));
			SetFx_FXGameplayVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).FxVolume));
		}

		public void UnMuteMusic()
		{
			SetMusicVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).MusicVolume));
		}

		public void UnMuteCarFx()
		{
			SetCarFxVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).CarFxVolume));
		}

		/// <summary>
		/// Sets the three fx channels but not the car channel, which has its own SetCarFxVolume.
		/// </summary>
		public void SetFxVolume(float _volume)
		{
			SetFx_UIVolume(_volume);
			SetFx_FXAmbientVolume(_volume);
			SetFx_FXGameplayVolume(_volume);
		}

		private void SetFx_UIVolume(float _volume)
		{
			// Mathf.Lerp clamps the fraction to 0–1. With the defaults -20 and 7, an input of 0.8
			// gives -20 + 27 × 0.8 = 1.6 dB, and 1 gives 7 dB.
			realVolume_DB = Mathf.Lerp(minVol_DB, maxVol_DB, _volume);
			if(_volume == 0)
			{
				realVolume_DB = muteVolume;
			}

			masterAudioMixer.SetFloat("Vol_FX_UI", realVolume_DB);
		}

		private void SetFx_FXAmbientVolume(float _volume)
		{
			realVolume_DB = Mathf.Lerp(minVol_DB, maxVol_DB, _volume);
			if(_volume == 0)
			{
				realVolume_DB = muteVolume;
			}

			masterAudioMixer.SetFloat("Vol_FX_AMBIENT", realVolume_DB);
		}

		private void SetFx_FXGameplayVolume(float _volume)
		{
			realVolume_DB = Mathf.Lerp(minVol_DB, maxVol_DB, _volume);
			if(_volume == 0)
			{
				realVolume_DB = muteVolume;
			}

			masterAudioMixer.SetFloat("Vol_FX_GAMEPLAY", realVolume_DB);
		}

		public void SetMusicVolume(float _volume)
		{
			realVolume_DB = Mathf.Lerp(minVol_DB, maxVol_DB, _volume);
			if(_volume == 0)
			{
				realVolume_DB = muteVolume;
			}

			masterAudioMixer.SetFloat("Vol_MUSIC", realVolume_DB);
		}

		public void SetCarFxVolume(float _volume)
		{
			realVolume_DB = Mathf.Lerp(minVol_DB, maxVol_DB, _volume);
			if(_volume == 0)
			{
				realVolume_DB = muteVolume;
			}

			masterAudioMixer.SetFloat("Vol_FX_CAR", realVolume_DB);
		}

		public void RefreshMusicVolume()
		{
			SetMusicVolume(((GameLibrary.Core.App.GameApp.Instance.AppData as DRATAVIO.ECDS2017.Config.ECDS2017AppConfig).MusicVolume));
		}
	}
}
