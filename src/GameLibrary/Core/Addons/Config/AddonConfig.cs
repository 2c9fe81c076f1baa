using System;
using UnityEngine;

namespace GameLibrary.Core.Addons.Config
{
    /// The asset that configures an addon; GameApp creates the addon from it.
    public abstract class AddonConfig : ScriptableObject
    {
        /// The addon's name: the config type name less its "AddonConfig" suffix.
        public virtual string AddonName
        {
            get { return GetType().Name.Replace("AddonConfig", string.Empty); }
        }

        /// Addons are initialised ring after ring, lowest first.
        public virtual int Ring
        {
            get { return 0; }
        }

        public abstract Type GetAddonType { get; }

        public abstract Addon CreateAddon();
    }

    public abstract class BackendAddonConfig : AddonConfig
    {
        public override string AddonName
        {
            get { return GetType().Name.Replace("BackendAddonConfig", string.Empty); }
        }
    }
}
