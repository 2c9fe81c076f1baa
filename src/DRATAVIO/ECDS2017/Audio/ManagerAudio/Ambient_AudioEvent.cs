/*
 * Starts the ambient zone held in music on the ambient controller of the ManagerAudio singleton.
 */
using UnityEngine;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Ambient_AudioEvent : MonoBehaviour 
	{
		public AMBIENT_ZONE music;
		
		public void PlayMusic()
		{
			Singleton<ManagerAudio>.Instance.ambient_AudioControllerManager.PlayAmbient(music);
		}
	}
}
