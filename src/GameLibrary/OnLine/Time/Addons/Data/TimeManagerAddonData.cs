using System;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.OnLine.Time.Addons.Data
{
    /// <summary>
    /// Addon data that stores only the last time reported by the server.
    /// </summary>
    [DataClass("Time Manager Addon Data")]
    public sealed class TimeManagerAddonData : AddonData
    {
        /// <summary>
        /// Última vez que o servidor reportou a hora.
        /// </summary>
        [Data("Last Time stamp")]
        public DateTime LastServerTimeStamp;
    }
}
