/*
 * Analytics addon that forwards events to the AmplitudeManager owned by its Amplitude backend
 * addon. After base initialization completes, it takes the manager from m_backend;
 * deinitialization drops that reference before the base teardown. Both SendEvent overloads do
 * nothing while no manager is held, so calls made before initialization or after deinitialization
 * are dropped.
 */
namespace GameLibrary.OnLine.Analytics.Amplitude.Addons
{
	using Core.App;
	using System.Collections;
	using Core.Addons;
    using Core.Addons.Config;
    using Core.Utils;
    using Core.Data;
    using Core.Data.Attributes;
    using GameLibrary.Core.SaveGame.Data;
	using GameLibrary.OnLine.Analytics.Amplitude.SaveGame.Data;
    using Integration;
	using GameLibrary.OnLine.Analytics.Addons.Config;
	using GameLibrary.OnLine.Analytics.Amplitude.Addons.Config;
	using GameLibrary.OnLine.Analytics.Addons;
	using System.Collections.Generic;

	/// <summary>
	/// GameLibrary AmplitudeAnalytics Addon
	/// </summary>
	public sealed class AmplitudeAnalyticsAddon : AnalyticsAddon
	{
		public AmplitudeAnalyticsAddon(AmplitudeAnalyticsAddonConfig _config) : base(_config) {
		}

		protected override IEnumerator	InitializeImpl(GameApp _theApp)	{
			yield return _theApp.StartCoroutine(base.InitializeImpl(_theApp));
			
			// Requires m_backend to be an AmplitudeBackendAddon once base initialization is done;
			// any other type gives null from the as-cast.
			this.m_amplitudeManager = (this.m_backend as AmplitudeBackendAddon).AmplitudeManager;
		}
		protected override void DeinitializedImpl()
		{
			if (this.m_amplitudeManager != null) {
				this.m_amplitudeManager = null;
			}

            base.DeinitializedImpl();
		}
		//
		// Own methods API
		//

		public override void SendEvent(string _eventName)
		{
			if (this.m_amplitudeManager == null) return;
			this.m_amplitudeManager.SendEvent(_eventName);
		}
		public override void SendEvent(string _eventName, Dictionary<string, object> _params)
		{
			if (this.m_amplitudeManager == null) return;
			this.m_amplitudeManager.SendEvent(_eventName, _params);
		}

		//
		// Attributes
		//
		private AmplitudeManager			m_amplitudeManager = null;
		
	} // cs
} // namespace
