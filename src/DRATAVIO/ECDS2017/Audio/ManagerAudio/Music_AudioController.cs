/*
 * Plays background music for one zone at a time. PlayMusic resets the countdown, stops all sources
 * and starts PlayMusicThread, which plays a random clip from the matching Music_Data entry and
 * counts the clip's length down in timeStep steps before choosing another. PauseMusic freezes the
 * countdown and the sources, and StopMusic clears soundEnabled so the loop ends after its current
 * wait.
 */
using System.Collections;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Music_AudioController : DRATAVIOAudioController 
	{
		public Music_Data [] musicZoneArray;
		public float fadeTime;

		//variables
		MUSIC_ZONE currentMusicZone;
		Coroutine musicLoop;
		bool paused = false;
		float timeToWait = 0.0f;
		float timeLeft = 0.0f;
		AudioClip selectedClip;
		float timeStep = 5.0f;

		public void OnDisable()
		{
			ResetMusicPlayer();
		}

		public void PlayMusicMenu()
		{
			PlayMusic(MUSIC_ZONE.Menu);
		}

		public void PlayMusicCity()
		{
			PlayMusic(MUSIC_ZONE.City);
		}

		public void PlayMusicOffRoad()
		{
			PlayMusic(MUSIC_ZONE.Offroad);
		}

		public void PlayMusicAirport()
		{
			PlayMusic(MUSIC_ZONE.Airport);
		}

		public void PlayMusic(MUSIC_ZONE musicZone)
		{
			// Only a zone that is already playing is refused. After StopMusic the same zone can
			// restart.
			if(musicZone == currentMusicZone && soundEnabled)
			{
				Debug.LogWarning("MUSIC CHANGE WARNING - ya te encuentras en esa zona");
				return;
			}

			ResetMusicPlayer();
			soundEnabled = true;
			currentMusicZone = musicZone;
			StopAllTracks();

			for(int i = 0; i < musicZoneArray.Length; i++)
			{
				if(musicZoneArray[i].music_Zone == musicZone)
				{
					musicLoop = this.StartCoroutine("PlayMusicThread");
					break;
				}
			}

		}

		public void StopMusic()
		{
			soundEnabled = false;
			StopAllTracks();
		}

		private void ResetMusicPlayer()
		{
			this.StopAllCoroutines();
			timeToWait = 0.0f;
			timeLeft = 0.0f;
			timeStep = 5.0f;
		}

		public void PauseMusic(bool pause = true)
		{
			paused = pause;
			PauseAllTracks(pause);			
		}

		public IEnumerator PlayMusicThread()
		{
			while(soundEnabled)
			{
				if(timeLeft <= 0.0f)
				{
					for(int i = 0; i < musicZoneArray.Length; i++)
					{
						if(musicZoneArray[i].music_Zone == currentMusicZone)
						{
							// Random.Range with ints excludes its upper bound. An empty clips
							// array throws here.
							selectedClip = musicZoneArray[i].clips[Random.Range(0, musicZoneArray[i].clips.Length)];
							
							timeToWait = selectedClip.length;
							timeLeft = timeToWait;

							PlayAudioClip(selectedClip);

							break;
						}
					}
				}

				// This is a realtime wait, so music keeps advancing while Time.timeScale is 0. A
				// 12 s clip leaves 12, 7, 2, then -3 s, so the next clip starts at 15 s.
				yield return new WaitForSecondsRealtime(timeStep);

				if(!paused)
				{
					timeLeft -= timeStep;
				}
			}
		}
	}

	[System.Serializable]
	public class Music_Data
	{
		public MUSIC_ZONE music_Zone;
		public AudioClip [] clips;
	}
}
