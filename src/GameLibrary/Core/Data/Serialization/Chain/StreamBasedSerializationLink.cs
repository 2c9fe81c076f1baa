/*
 * Base for a link that transforms a whole byte array through a wrapping stream;
 * DataSerializerCapa.ApplyChain calls it. On save, Apply calls PrepareToSave, writes the input
 * through the stream that GetStreamImpl wraps around an empty MemoryStream, and returns what was
 * collected. On load, it reads the input through the wrapping stream to its end.
 */
using System.IO;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Core.Data.Serialization.Chain
{
    /// A link of a serializer's chain: wraps the serialized stream (to compress, encrypt...) on save and unwraps it on load.
    [DataClass("SERIALIZATION LINK")]
    public abstract class StreamBasedSerializationLink : DataContainer
    {
        public abstract bool UseInBase64Enconde { get; }
        public abstract bool UseInCompression { get; }
        public abstract bool UseInCryptography { get; }

        /// Called before each save.
        public abstract void PrepareToSave();

        protected abstract Stream GetStreamImpl(MemoryStream _stream, bool _toSerialize);

        public byte[] Apply(byte[] _data, bool _toSerialize)
        {
            if (_toSerialize)
            {
                PrepareToSave();
                MemoryStream output = new MemoryStream();
                // Disposing the link before ToArray pushes its final bytes, such as a cipher's
                // last block, into output. ToArray still works on a closed MemoryStream.
                using (Stream link = GetStreamImpl(output, true))
                {
                    link.Write(_data, 0, _data.Length);
                }
                return output.ToArray();
            }
            using (Stream link = GetStreamImpl(new MemoryStream(_data), false))
            {
                MemoryStream output = new MemoryStream();
                link.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
