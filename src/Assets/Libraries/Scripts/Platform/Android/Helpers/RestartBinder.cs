using UnityEngine;
namespace GameLibrary.Platform.Android.Helpers
{
    public class RestartBinder : MonoBehaviour
	{
		public void RequestRestartApp(int _delayInSeconds)
		{
			AndroidBinder.GetNativeClass().CallStatic("restartApp", _delayInSeconds);
		}
	}
}
