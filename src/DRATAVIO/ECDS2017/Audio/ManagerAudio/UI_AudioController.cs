/*
 * Maps each UI sound type to a clip and plays it from the pooled sources. The first matching entry
 * wins, and an unlisted type stays silent.
 */
using UnityEngine;
using System;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class UI_AudioController : DRATAVIOAudioController 
	{
		public UI_SOUND [] soundsArray;

		public void PlayUISoundEffect(UI_SOUND_TYPE UISound)
		{
			for(int i = 0; i < soundsArray.Length; i ++)
			{
				if(soundsArray[i].sound_Type == UISound)
				{
					PlayAudioClip(soundsArray[i].clip);
					break;
				}
			}
		}
	}

	[System.Serializable]
	public class UI_SOUND
	{
		public UI_SOUND_TYPE sound_Type;
		public AudioClip clip;
	}
}
