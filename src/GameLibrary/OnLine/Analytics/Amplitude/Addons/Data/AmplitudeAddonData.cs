namespace GameLibrary.OnLine.Analytics.Amplitude.Addons.Data
{
    using Core.Data;
    using Core.Data.Attributes;
    using Core.Addons.Data;
    

    /// <summary>
    /// Amplitude Addon instance data
    /// </summary>
    [DataClass("Amplitude Addon Data")]
    public sealed class AmplitudeAddonData : AddonData
    {
        /// <summary>
        /// Adds nothing to AddonData. It only provides a parameterless constructor.
        /// </summary>
        public AmplitudeAddonData() {
		}
   	} // class
} // namespace
