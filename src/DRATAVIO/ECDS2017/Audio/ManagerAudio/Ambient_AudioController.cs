/*
 * Plays background ambience for one zone at a time. PlayAmbient resets the countdown, stops all
 * sources, records the zone and starts PlayAmbientThread. That loop plays a random clip from the
 * matching Ambient_Data entry and counts the clip's length down in timeStep steps before choosing
 * another. PauseAmbient freezes the countdown and the sources, and StopAmbient clears soundEnabled
 * so the loop ends after its current wait.
 */
using System.Collections;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Ambient_AudioController : DRATAVIOAudioController 
	{
		public Ambient_Data [] ambientZoneArray;
		public float fadeTime;

		AMBIENT_ZONE currentAmbientZone;
		Coroutine ambientLoop;
		bool paused = false;
		float timeToWait = 0.0f;
		float timeLeft = 0.0f;
		AudioClip selectedClip;
		float timeStep = 5.0f;

		public void OnDisable()
		{
			ResetAmbientPlayer();
		}

		public void PlayAmbientMenu()
		{
			PlayAmbient(AMBIENT_ZONE.Menu);
		}

		public void PlayAmbientCity()
		{
			PlayAmbient(AMBIENT_ZONE.City);
		}

		public void PlayAmbientOffRoad()
		{
			PlayAmbient(AMBIENT_ZONE.Offroad);
		}

		public void PlayAmbientAirport()
		{
			PlayAmbient(AMBIENT_ZONE.Airport);
		}
		
		public void PlayAmbient(AMBIENT_ZONE ambientZone)
		{
			// Only a zone that is already playing is refused. After StopAmbient the same zone can
			// start again.
			if(ambientZone == currentAmbientZone && soundEnabled)
			{
				Debug.LogWarning("AMBIENT CHANGE WARNING - ya te encuentras en esa zona");
				return;
			}

			ResetAmbientPlayer();
			soundEnabled = true;
			currentAmbientZone = ambientZone;
			StopAllTracks();

			for(int i = 0; i < ambientZoneArray.Length; i++)
			{
				if(ambientZoneArray[i].ambient_Zone == ambientZone)
				{
					ambientLoop = this.StartCoroutine("PlayAmbientThread");
					break;
				}
			}

		}

		public void StopAmbient()
		{
			soundEnabled = false;
			StopAllTracks();
		}

		private void ResetAmbientPlayer()
		{
			this.StopAllCoroutines();
			timeToWait = 0.0f;
			timeLeft = 0.0f;
			timeStep = 5.0f;
		}

		public void PauseAmbient(bool pause = true)
		{
			paused = pause;
			PauseAllTracks(pause);			
		}

		public IEnumerator PlayAmbientThread()
		{
			while(soundEnabled)
			{
				if(timeLeft <= 0.0f)
				{
					for(int i = 0; i < ambientZoneArray.Length; i++)
					{
						if(ambientZoneArray[i].ambient_Zone == currentAmbientZone)
						{
							// Random.Range with ints excludes its upper bound, so every clip can
							// be chosen. An empty clips array throws here.
							selectedClip = ambientZoneArray[i].clips[Random.Range(0, ambientZoneArray[i].clips.Length)];
							
							timeToWait = selectedClip.length;
							timeLeft = timeToWait;

							PlayAudioClip(selectedClip);

							break;
						}
					}
				}

				// Time is checked only every timeStep. A 12 s clip leaves 12, 7, 2, then -3 s, so
				// the next clip starts at 15 s. WaitForSeconds uses scaled time and stalls while
				// Time.timeScale is 0.
				yield return new WaitForSeconds(timeStep);

				if(!paused)
				{
					timeLeft -= timeStep;
				}
			}
		}
	}

	[System.Serializable]
	public class Ambient_Data
	{
		public AMBIENT_ZONE ambient_Zone;
		public AudioClip [] clips;
	}
}
