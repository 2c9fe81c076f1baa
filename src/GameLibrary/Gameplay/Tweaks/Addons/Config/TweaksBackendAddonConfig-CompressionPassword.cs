/*
 * Declares a flag that defaults to false and a parameterless delegate type for the tweaks-loaded
 * notification.
 */
namespace GameLibrary.Gameplay.Tweaks.Addons.Config
{
	using UnityEngine;
	using System;
	using Core.Addons;
	using Core.Addons.Config;

	public sealed partial class TweaksBackendAddonConfig : BackendAddonConfig
	{
		public TweaksBackendAddonConfig() {
		}

		public bool				UseCompressionPassword = false;

		// Events
		public delegate void	OnTweaksLoaded();
	} // class
} // namespace
