/*
 * Forwards a restart request, with a delay in seconds, to the native helper's restartApp method.
 */
using UnityEngine;
namespace GameLibrary.Platform.Android.Helpers
{
    public class RestartBinder : MonoBehaviour
	{
		public void RequestRestartApp(int _delayInSeconds)
		{
			using (AndroidJavaClass native = AndroidBinder.GetNativeClass())
			{
				native.CallStatic("restartApp", _delayInSeconds);
			}
		}
	}
}
