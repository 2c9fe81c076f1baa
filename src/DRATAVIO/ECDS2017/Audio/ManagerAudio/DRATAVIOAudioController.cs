/*
 * Base for the audio controllers: a fixed pool of AudioPlayers whose sources are reused, plus stop
 * and pause across the whole pool.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class DRATAVIOAudioController : MonoBehaviour 
	{
		public AudioPlayer [] AudioPlayers;
		public bool soundEnabled = true;
		public float mainVolume = 0.8f;

		/// <summary>
		/// Takes the first source that is not playing and gives it the clip and mainVolume. If
		/// every source is busy, the clip is dropped.
		/// </summary>
		public void PlayAudioClip(AudioClip clip)
		{
			for ( int i = 0 ; i < AudioPlayers.Length ; i++ ) 
			{
				if ( ! AudioPlayers[i].audiosource.isPlaying ) 
				{
					AudioPlayers[i].audiosource.clip = clip;
					AudioPlayers[i].audiosource.volume = mainVolume;
					AudioPlayers[i].audiosource.Play();
					break;
				}
			}
		}

		/// <summary>
		/// Picks a source the same way as the overload above, but also moves that source's
		/// transform so a spatial source sounds from position.
		/// </summary>
		public void PlayAudioClip(AudioClip clip, Vector3 position)
		{
			for ( int i = 0 ; i < AudioPlayers.Length ; i++ ) 
			{
				if ( ! AudioPlayers[i].audiosource.isPlaying ) 
				{
					AudioPlayers[i].audiosource.clip = clip;
					AudioPlayers[i].audiosource.volume = mainVolume;
					AudioPlayers[i].audiosource.transform.position = position;
					AudioPlayers[i].audiosource.Play();
					break;
				}
			}
		}

		public void StopAllTracks()
		{
			for ( int i = 0 ; i < AudioPlayers.Length ; i++ ) 
			{
				AudioPlayers[i].audiosource.Stop();
			}
		}

		/// <summary>
		/// Pause or UnPause is applied to every source, playing or not.
		/// </summary>
		public void PauseAllTracks(bool pause = true)
		{
			for ( int i = 0 ; i < AudioPlayers.Length ; i++ ) 
			{
				if(pause)
				{
					AudioPlayers[i].audiosource.Pause();
				}
				else
				{
					AudioPlayers[i].audiosource.UnPause();
				}
			}
		}
	}

	[System.Serializable]
	public class AudioPlayer 
	{
		public AudioSource audiosource;
		public AudioClip clip;
	}
}
