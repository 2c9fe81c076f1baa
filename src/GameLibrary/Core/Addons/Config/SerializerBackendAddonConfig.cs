using System.Collections.Generic;

namespace GameLibrary.Core.Addons.Config
{
    public abstract class SerializerBackendAddonConfig : BackendAddonConfig
    {
        /// The links (full type names, e.g. "GameLibrary.Serializers.Data.Chain.LZ4SerializationLink") the saves go through, in order.
        public List<string> Chain = new List<string>();

        public override string AddonName
        {
            get { return GetType().Name.Replace("SerializerBackendAddonConfig", string.Empty); }
        }
    }
}
