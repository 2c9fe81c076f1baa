/*
 * Compression link that wraps the chain's MemoryStream in a GZipStream, which compresses when
 * serializing and decompresses when reading. Its flags mark it for compression only, and it needs
 * no preparation before saving.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization.Chain;
using System.IO;
using System.IO.Compression;

namespace GameLibrary.Serializers.Data.Chain
{
	[DataClass("SERIALIZATION LINK GZip")]
	public sealed class GZipSerializationLink : StreamBasedSerializationLink
	{
		public override bool UseInBase64Enconde { get { return false; } }
		public override bool UseInCompression { get { return true; } }
		public override bool UseInCryptography { get { return false; } }

		public override void PrepareToSave()
		{
		}

		protected override Stream GetStreamImpl(MemoryStream stream, bool toSerialize)
		{
			// With the two-argument constructor the GZipStream owns the memory stream, so
			// disposing it also closes that stream.
			return new GZipStream(stream, toSerialize ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress);
		}
	}
}
