namespace GameLibrary.OnLine.Analytics.Amplitude.Addons.Config
{
	using UnityEngine;
	using System;
    using Core.Addons;
    using Core.Addons.Config;

	/// <summary>
	/// AMPLITUDE Backend addon configuration container
	/// </summary>
	[CreateAssetMenu(menuName = "Game Library/Addons/Amplitude/Backend")]
	public sealed class AmplitudeBackendAddonConfig : BackendAddonConfig
	{
		public AmplitudeBackendAddonConfig() {
		}

        public string ApiKey    = "0";
        public bool EnableLog;

		/// <summary>
		/// Get the type of the addon that will be instantiated
		/// </summary>
		public override Type GetAddonType
		{
			// Must name the same type that CreateAddon instantiates.
			get { return typeof(AmplitudeBackendAddon); }
		}
		
		/// <summary>
		/// Passes this config to the addon it builds.
		/// </summary>
		public override Addon CreateAddon() {
			return new AmplitudeBackendAddon(this);
		}
	} // class
} // namespace
