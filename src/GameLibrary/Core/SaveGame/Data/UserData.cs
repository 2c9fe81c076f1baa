using System;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;

namespace GameLibrary.Core.SaveGame.Data
{
    /// User data that carries the user data of every addon that registered one, keyed by the type name less
    /// "AddonUserData" (TimeManagerAddonUserData is found under "TimeManager").
    public abstract class PlugableUserData : DataContainer
    {
        private static readonly List<Type> s_addonUserDataTypes = new List<Type>();

        [Child("Addons Data")]
        private readonly Dictionary<string, AddonUserData> m_addonsData;

        public static void RegisterAddonUserData(Type _type)
        {
            if (!s_addonUserDataTypes.Contains(_type))
            {
                s_addonUserDataTypes.Add(_type);
            }
        }

        private static string KeyOf(Type _type)
        {
            return _type.Name.Replace("AddonUserData", string.Empty);
        }

        protected override void DefaultPostInitWithPropertiesCustom()
        {
            base.DefaultPostInitWithPropertiesCustom();
            foreach (Type type in s_addonUserDataTypes.Where(t => !m_addonsData.ContainsKey(KeyOf(t))))
            {
                m_addonsData[KeyOf(type)] = (AddonUserData)Activator.CreateInstance(type, true);
            }
        }

        public AddonUserData GetAddonData(string _addonName)
        {
            AddonUserData data;
            return m_addonsData.TryGetValue(_addonName, out data) ? data : null;
        }
    }

    /// A user of the game: wallet, save slots and the addons' user data.
    public abstract class UserData : PlugableUserData
    {
        [Child("Wallet")]
        public UserWallet Wallet { get; protected set; }

        [Data("Hacker")]
        public CryptedData<bool> Hacker;

        [Child("Save Slots")]
        protected readonly Dictionary<int, DataContainer> m_saveSlots;

        [Data("Current Slot", 0u, 0)]
        private int m_currentSlot;

        /// True for a user made by a new game, until it is saved and loaded again.
        public bool IsNew { get; internal set; }

        protected override void DefaultPostInitWithPropertiesCustom()
        {
            base.DefaultPostInitWithPropertiesCustom();
            if (m_saveSlots.Count == 0)
            {
                m_saveSlots[0] = CreateSaveSlot();
            }
        }

        protected abstract DataContainer CreateSaveSlot();

        public T GetCurrentSlot<T>() where T : DataContainer
        {
            DataContainer slot;
            return m_saveSlots.TryGetValue(m_currentSlot, out slot) ? slot as T : null;
        }
    }
}
