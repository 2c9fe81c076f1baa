/*
 * Starts the music zone held in music on the music controller of the ManagerAudio singleton.
 */
using UnityEngine;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Music_AudioEvent : MonoBehaviour 
	{
		public MUSIC_ZONE music;
		
		public void PlayMusic()
		{
			Singleton<ManagerAudio>.Instance.music_AudioControllerManager.PlayMusic(music);
		}
	}
}
