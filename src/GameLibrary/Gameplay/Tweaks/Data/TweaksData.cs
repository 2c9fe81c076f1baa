namespace GameLibrary.Gameplay.Tweaks.Data
{
	using GameLibrary.Core.Data.Attributes;
	using GameLibrary.Core.Data;

	/// <summary>
	/// Base container for all Data contents described in Google Cloud Document (Data Definition)
	/// </summary>

	[DataClass("Tweaks Data")]
	public abstract class TweaksData : DataContainer
	{
		/// <summary>
		/// Both names are passed to the reader and the factory, so they must match the serialized
		/// tweaks data.
		/// </summary>
		public const string SERIALIZATION_ROOT_NAME = "-[root]-";
		public const string CONTEXT = "TweaksData";
		
		protected TweaksData() {
		}

		//--------------------------------------------------------------------
		// Time conversion functions
		//
		// By default linear converters are used
		//
		public virtual uint Time2HardCurrencyConversion(uint _initialQuantity, int _initialTotalSeconds, int _pendingSeconds) {
			return ComputeLinearCostDiscount(_initialQuantity, _initialTotalSeconds, _pendingSeconds);
		}

		public virtual uint Time2SoftCurrencyConversion(uint _initialQuantity, int _initialTotalSeconds, int _pendingSeconds) {
			return ComputeLinearCostDiscount(_initialQuantity, _initialTotalSeconds, _pendingSeconds);
		}
		
		/// <summary>
		/// Scales the cost above 1 by the remaining time fraction. For example, 100 with 30 of 60
		/// seconds pending gives 1 + 99*30/60 = 50, since integer division truncates.
		/// </summary>
		protected static uint ComputeLinearCostDiscount(uint _initialQuantity, int _initialTotalSeconds, int _pendingSeconds) {
			int minimumQuantity = 1;
			long extraQuantity = _initialQuantity - minimumQuantity;
			// Zero or negative durations always cost the minimum of 1.
			if (_initialTotalSeconds <= 0 || _pendingSeconds <= 0) {
				return (uint)minimumQuantity;
			}
			// The product is computed in long, so large quantities times seconds do not overflow
			// int.
			return (uint)(minimumQuantity + extraQuantity * _pendingSeconds / _initialTotalSeconds);
		}

		

		/// <summary>
		/// Get the number of seconds to skip per a video
		/// </summary>
		/// <returns>The number of seconds to skip per a video</returns>
		/// <beware>This is a hack because if the user spends time in the shop screen the instantPlay seconds decreases. To avoid that,
        /// we need to recalculate on each video lauched and save that value temporary to consider advertisement improvements</beware>
		public abstract int GetVideoAdsSkipSeconds(int _pendingTime);

	}
}
