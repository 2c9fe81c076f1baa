/*
 * Bridges Android permission checks to Unity. Static methods call the native helper and pass the
 * names of this object and of the method that should receive the answer. The public callbacks then
 * parse that answer and raise the matching static event.
 */
using GameLibrary.Core.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Platform.Android.Helpers
{
    public class PermissionBinder : Persistent
	{
        /// <summary>
        /// É chamado sempre que a requisição de permissão foi EXCECUTADA.
        /// </summary>
		[System.Serializable]
		public class PermissionEvent : UnityEvent<AndroidPermission, string> { }

		public enum AndroidPermission
		{
			INVALID = -1,
            WRITE_EXTERNAL_STORE
        }

		public const string PERMISSION_GRANTED = "GRANTED";
		public const string PERMISSION_DENIED = "DENIED";
		public const string DENIED_NEVER_ASK_AGAIN = "DENIED_NEVER_ASK_AGAIN";
		public const string INVALID_PARAMETERS = "INVALID_PARAMETERS";

		private const string GO_NAME_TOKEN = "PermissionBinder";

		/// <summary>
		/// Static events, so listeners get answers whichever binder instance receives the message.
		/// </summary>
		public static PermissionEvent OnIsPermissionGrantedEvent = new PermissionEvent();
		public static PermissionEvent OnGrantPermissionEvent = new PermissionEvent();

		public static bool isSDKLevelHighOrEqualTo(int _level)
		{
			using (AndroidJavaClass native = AndroidBinder.GetNativeClass())
			{
				return native.CallStatic<bool>("isSDKLevelHighOrEqualTo", _level);
			}
		}

		public static void RequestIsPermissionGranted(AndroidPermission _permission)
		{
			using (AndroidJavaClass native = AndroidBinder.GetNativeClass())
			{
				// The permission is sent as its enum number, and the reply comes back through
				// IsPermissionGrantedCallback on the object named GO_NAME_TOKEN.
				native.CallStatic("isPermissionGranted", (int)_permission, GO_NAME_TOKEN, "IsPermissionGrantedCallback");
			}
		}

		public static void RequestGrantPermission(AndroidPermission _permission, bool _openAppSettings)
		{
			using (AndroidJavaClass native = AndroidBinder.GetNativeClass())
			{
				native.CallStatic("grantPermission", (int)_permission, GO_NAME_TOKEN, "GrantPermissionCallback", _openAppSettings);
			}
		}

		private void Awake()
		{
            // Replies are addressed by object name, so the object is renamed to match the name
            // each request sends.
            if(name != GO_NAME_TOKEN)
            {
                name = GO_NAME_TOKEN;
            }
		}

		public void IsPermissionGrantedCallback(string _message)
		{
			ProcessMessage(_message, OnIsPermissionGrantedEvent);
		}

		public void GrantPermissionCallback(string _message)
		{
			ProcessMessage(_message, OnGrantPermissionEvent);
		}

		private static void ProcessMessage(string _message, PermissionEvent _callback)
		{
            // Splits on '|': the first part is read as the permission number and the second is
            // passed on as the status. For example, 0|GRANTED gives WRITE_EXTERNAL_STORE and
            // GRANTED, and a non-numeric first part reports INVALID.
            string[] _processedMessage = _message.Split(new char[] { '|' });
            if(int.TryParse(_processedMessage[0], out int _permission))
            {
                _callback.Invoke((AndroidPermission)_permission, _processedMessage[1]);
            }
            else
            {
                _callback.Invoke(PermissionBinder.AndroidPermission.INVALID, _processedMessage[1]);
            }
		}
	}
}
