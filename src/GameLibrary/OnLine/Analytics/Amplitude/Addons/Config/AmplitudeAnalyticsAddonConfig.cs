namespace GameLibrary.OnLine.Analytics.Amplitude.Addons.Config
{
	using UnityEngine;
	using System;
	using Core.Data;
	using Core.Data.Attributes;
    using Core.Addons;
    using Core.Addons.Config;
	using GameLibrary.OnLine.Analytics.Addons.Config;
	using GameLibrary.OnLine.Analytics.Addons;

	/// <summary>
	/// AMPLITUDE Analytics addon configuration container
	/// </summary>
	[CreateAssetMenu(menuName = "Game Library/Addons/Amplitude/Analytics")]
	public sealed class AmplitudeAnalyticsAddonConfig : AnalyticsAddonConfig
	{
	    
	    public AmplitudeAnalyticsAddonConfig() {
		}

		/// <summary>
		/// Get the type of the addon that will be instantiated
		/// </summary>
		public override Type GetAddonType
		{
			// Must name the same type that CreateAddon builds.
			get { return typeof(AmplitudeAnalyticsAddon); }
		}
		
		/// <summary>
		/// Each call builds a new addon instance that shares this config asset.
		/// </summary>
		public override Addon CreateAddon() {
			return new AmplitudeAnalyticsAddon(this);
		}
	} // class
} // namespace
