/*
 * Plays the chosen crashable sound through the ManagerAudio singleton, placed at this object's
 * position at the moment of the call.
 */
using UnityEngine;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Audio.ManagerAudio 
{
	public class Crashables_AudioEvent : MonoBehaviour 
	{
		public CRASHABLE_SOUND_TYPE crashableSoundType;

		public void ReproduceCrashableSoundEffect()
		{
			Singleton<ManagerAudio>.Instance.crashable_AudioControllerManager.PlayCrashableSoundEffect(crashableSoundType, this.transform.position);
		}
	}
}
