/*
 * Plays the chosen UI sound through the UI controller of the ManagerAudio singleton, without a
 * position.
 */
using UnityEngine;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class UI_AudioEvent : MonoBehaviour 
	{
		public UI_SOUND_TYPE uiSoundType;

		public void ReproduceUISoundEffect()
		{
			Singleton<ManagerAudio>.Instance.ui_AudioControllerManager.PlayUISoundEffect(uiSoundType);
		}
	}
}
