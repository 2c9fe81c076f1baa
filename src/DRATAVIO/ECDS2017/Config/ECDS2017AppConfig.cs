/*
 * Saved player settings: speed units, cloud-save and notification switches, three volume levels,
 * control scheme and control sensitivity, each tagged with a Data attribute.
 */
using GameLibrary.Core.App.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Config
{
    [DataClass("Extreme 2017 AppCFG", 0, 2)]
	public class ECDS2017AppConfig : SaveGameAppData
    {
		public enum DisplayUnits
		{
			KmH,
			MpH
		}

		[Data("Units", 0, DisplayUnits.KmH, false, null, false, false, "")]
		public ECDS2017AppConfig.DisplayUnits Units;

		[Data("Save On Cloud", 0, true, false, null, false, false, "")]
		public bool SaveOnCloud;

		[Data("Enabled Notifications", 0, true, false, null, false, false, "")]
		public bool EnabledNotifications;

		/// <summary>
		/// ManagerAudio reads FxVolume, MusicVolume and CarFxVolume as 0–1 fractions and maps them
		/// to mixer decibels. A value of 0 there means silence at -100 dB.
		/// </summary>
		[Data("Fx Volume", 0, 0.8f, false, null, false, false, "")]
		public float FxVolume;
		
		[Data("Music Volume", 0, 0.6f, false, null, false, false, "")]
		public float MusicVolume;
	
		[Data("Car Fx Volume", 0, 0.7f, false, null, false, false, "")]
		public float CarFxVolume;

		public enum ControlSquema
		{
			Arrow,
			Wheel,
			Acelerometer
		}

		[Data("Control Squema", 1, ECDS2017AppConfig.ControlSquema.Arrow, false, null, false, false, "")]
		public ECDS2017AppConfig.ControlSquema Control;

		[Data("Control Sensitivity", 2, 0.5f, false, null, false, false, "")]
		public float ControlSensitivity;
	}
}
