namespace GameLibrary.OnLine.Analytics.Amplitude.Addons
{
	using Core.App;
	using System.Collections;
	using Core.Addons;
    using Core.Addons.Data;
    using Integration;
    using Data;
    using Config;
	using GameLibrary.OnLine.Analytics.Amplitude.SaveGame.Data;

	/// <summary>
	/// Amplitude Analytics Addon backend
	/// </summary>
	public sealed class AmplitudeBackendAddon : BackendAddon
	{
		public AmplitudeBackendAddon(AmplitudeBackendAddonConfig _config) : base(_config) {
            // The user data type is registered as soon as the addon is constructed, before
            // initialization runs.
            Core.SaveGame.Data.PlugableUserData.RegisterAddonUserData(typeof(AmplitudeAddonUserData));
		}
		
		/// <summary>
		/// ADDON token
		/// MUST be in each Addon to add a static function like 
		/// Core.Addons.AddonsManager.GetAddon(AmplitudeManager.ADDON_TOKEN) as AmplitudeManager
		/// </summary>
		public static string ADDON_TOKEN = "Amplitude";
		
		//
		// Properties
		//
		public AmplitudeManager AmplitudeManager { get; private set; }
		
		//
		// Overrides
		//
		protected override string AddonName {
			get {
				return ADDON_TOKEN;
			}
		}
		
		public override AddonData CreateAddonData() {
			return new AmplitudeAddonData();
		}
		
		protected override IEnumerator InitializeImpl(GameApp _instance) {
			this.AmplitudeManager = new AmplitudeManager();
			if(this.AmplitudeManager != null) {
				// This flag only records that a manager exists. With an empty ApiKey, Init returns
				// early and AmplitudeManager.IsInitialized stays false.
				AmplitudeBackendAddonConfig config = this.AddonConfig as AmplitudeBackendAddonConfig;
				this.AmplitudeManager.Init(config.ApiKey, config.EnableLog);
				this.IsInitialized = true;
			} else {
				this.IsInitialized = false;
			}
			yield return null; // Give time to all other addons to initialize ok

		}
		
		/// <summary>
		/// Only the reference is released. The SDK instance itself is left as it is.
		/// </summary>
		protected override void DeinitializedImpl() {
			if(this.AmplitudeManager != null) {
				this.AmplitudeManager = null;
			}
		}
	} //class
} // namespace
