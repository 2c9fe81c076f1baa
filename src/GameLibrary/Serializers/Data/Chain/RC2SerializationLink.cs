/*
 * Registers an RC2 chain link under its data class name; all of its behaviour comes from the
 * generic symmetric algorithm link.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization.Chain;
using System.Security.Cryptography;

namespace GameLibrary.Serializers.Data.Chain
{
	[DataClass("SERIALIZATION LINL RC2")]
	public sealed class RC2SerializationLink : SymmetricAlgorithmSerializationLink<RC2>
	{
	}
}
