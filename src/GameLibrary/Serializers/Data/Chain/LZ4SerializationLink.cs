/*
 * Compression link that wraps the chain's MemoryStream in an LZ4Stream, which compresses when
 * serializing and decompresses when reading. Its flags mark it for compression only, and it needs
 * no preparation before saving.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization.Chain;
using System.IO;

namespace GameLibrary.Serializers.Data.Chain
{
	[DataClass("SERIALIZATION LINK LZ4")]
	public sealed class LZ4SerializationLink : StreamBasedSerializationLink
	{
		public override bool UseInBase64Enconde { get { return false; } }
		public override bool UseInCompression { get { return true; } }
		public override bool UseInCryptography { get { return false; } }

		public override void PrepareToSave()
		{
		}
		
		protected override Stream GetStreamImpl(MemoryStream stream, bool toSerialize)
		{
			// The last argument is 1024*1024, that is 1,048,576.
			return new LZ4.LZ4Stream(stream, toSerialize ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress, false,1024*1024);
		}
	}
}
