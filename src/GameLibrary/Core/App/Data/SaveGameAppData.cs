using System.Collections.Generic;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Core.App.Data
{
    /// The application's own data (settings), with the data of each backend addon keyed by the addon's name.
    public abstract class SaveGameAppData : DataContainer
    {
        [Child("Addons Data")]
        private readonly Dictionary<string, AddonData> m_addonsData;

        public AddonData GetAddonData(string _addonName)
        {
            AddonData data;
            return m_addonsData.TryGetValue(_addonName, out data) ? data : null;
        }

        internal void SetAddonData(string _addonName, AddonData _data)
        {
            m_addonsData[_addonName] = _data;
        }
    }
}
