/*
 * Per-zone save record: its type, an owned flag held as CryptedData<bool>, and a flag for showing
 * the unlock. ZoneType carries no Data attribute; the slot sets it when it creates the record.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.SaveGame.Data
{
	[DataClass("Extreme 2017 Zone Data", 0u, 0u)]
	public sealed class ZoneData : DataContainer
	{
		public ZoneType ZoneType;
		[Data("Owned", 0u, false)]
		public CryptedData<bool> Owned;
		[Data("Needs To Show Unlock", 0u, false)]
		public bool NeedsToShowUnlock;
	}
}
