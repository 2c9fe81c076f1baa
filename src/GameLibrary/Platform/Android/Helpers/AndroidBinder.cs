/*
 * Creates a new handle to the native helper class; callers dispose it with using.
 */
using UnityEngine;
namespace GameLibrary.Platform.Android.Helpers
{
    internal static class AndroidBinder
    {
        internal static AndroidJavaClass GetNativeClass()
        {
            return new AndroidJavaClass("com.gamelibrary.PermissionHelper");
        }
    }
}
