/*
 * Maps each crashable sound type to a clip and plays it at a world position from the pooled
 * sources. The first matching entry wins, and an unlisted type plays nothing.
 */
using UnityEngine;
using System;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Crashables_AudioController : DRATAVIOAudioController 
	{
		public Crashables_SOUND [] soundsArray;

		public void PlayCrashableSoundEffect(CRASHABLE_SOUND_TYPE CrashableSound, Vector3 positionToPlay)
		{
			for(int i = 0; i < soundsArray.Length; i ++)
			{
				if(soundsArray[i].sound_Type == CrashableSound)
				{
					PlayAudioClip(soundsArray[i].clip, positionToPlay);
					break;
				}
			}
		}
	}

	[System.Serializable]
	public class Crashables_SOUND
	{
		public CRASHABLE_SOUND_TYPE sound_Type;
		public AudioClip clip;
	}
}
