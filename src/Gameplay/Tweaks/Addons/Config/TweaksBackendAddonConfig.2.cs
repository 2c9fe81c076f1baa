namespace GameLibrary.Gameplay.Tweaks.Addons.Config
{
	using UnityEngine;
	using System;
	using Core.Addons;
	using Core.Addons.Config;

	[CreateAssetMenu(menuName = "Game Library/Addons/Tweaks")]
	public sealed class TweaksBackendAddonConfig : BackendAddonConfig
	{
		public TweaksBackendAddonConfig() {
		}

		public bool				IsCompressed = false;
		
		// Data Container Serializer
		public string			SerializerName = "JsonServerToClient";
		public bool				UseCompressionPassword = false;
		public string			CompressionPassword = "";
		
		// Data Container base class name for dynamic instance creation
		public string			TweaksDataClassName = "GameLibrary.Gameplay.Tweaks.Data.TweaksData";

		public TextAsset			TweaksData = null;
		

		// Events
		public delegate void	OnTweaksLoaded();
		public OnTweaksLoaded	OnTweaksLoadedEvent = delegate {
		};


		public override Type GetAddonType
		{
			get { return typeof(TweaksBackendAddon); }
		}
		
		public override Addon CreateAddon() {
			return new TweaksBackendAddon(this);
		}
	} // class
} // namespace
