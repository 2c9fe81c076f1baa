using System.Collections.Generic;
using GameLibrary.Core.Data.Serialization.Chain;

namespace GameLibrary.Core.Data.Serialization
{
    /// What a serializer may do to its stream, and the chain of links (compression, cryptography) it applies.
    public class DataSerializerCapa
    {
        public bool SupportCompression { get; private set; }
        public bool SupportCryptography { get; private set; }
        public readonly List<StreamBasedSerializationLink> Chain = new List<StreamBasedSerializationLink>();

        public DataSerializerCapa(bool _supportCompression, bool _supportCryptography)
        {
            SupportCompression = _supportCompression;
            SupportCryptography = _supportCryptography;
        }

        /// Runs the data through the links this serializer may use: in order to save, in reverse order to load.
        public byte[] ApplyChain(byte[] _data, bool _toSerialize)
        {
            List<StreamBasedSerializationLink> links = Chain.FindAll(l => (!l.UseInCompression || SupportCompression) && (!l.UseInCryptography || SupportCryptography));
            if (!_toSerialize)
            {
                links.Reverse();
            }
            foreach (StreamBasedSerializationLink link in links)
            {
                _data = link.Apply(_data, _toSerialize);
            }
            return _data;
        }
    }
}
