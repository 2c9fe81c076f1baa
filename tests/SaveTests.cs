using System.Collections.Generic;
using System.IO;
using System.Text;
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Data.Serialization.Chain;
using GameLibrary.Serializers.Data.Chain;
using GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream;
using Xunit;

namespace ECDS2017.Tests
{
    public class SaveTests : EngineTest
    {
        [DataClass("Test Box")]
        public sealed class Box : DataContainer
        {
            [Data("Text")] public string Text;
            [Child("Numbers")] public List<int> Numbers;
        }

        private static byte[] Write(DataSerializerCapa _capa, Box _box)
        {
            MemoryStream stream = new MemoryStream();
            DataSerializerWriter writer = DataSerializerFactory.CreateWriter("BinaryStream", new Dictionary<string, object> { { "stream", stream } }, _capa);
            writer.CreateContext("Box", null);
            Assert.True(DataContainerFactory.Serialize(writer, "Box", GameApp.SERIALIZATION_ROOT_NAME, _box));
            GameApp.ConsumeIterator(writer.Close());
            return stream.ToArray();
        }

        private static Box Read(DataSerializerCapa _capa, byte[] _bytes)
        {
            DataSerializerReader reader = DataSerializerFactory.CreateReader("BinaryStream", new Dictionary<string, object> { { "stream", new MemoryStream(_bytes) } }, _capa);
            reader.CreateContext("Box", null);
            Box box = new Box();
            return DataContainerFactory.Deserialize(reader, "Box", GameApp.SERIALIZATION_ROOT_NAME, ref box) ? box : null;
        }

        [Fact]
        public void EachChainLinkRoundTripsAndChangesTheBytes()
        {
            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));
            Box box = new Box { Text = new string('x', 500) };
            box.Numbers.AddRange(new[] { 3, 1, 4 });
            byte[] plain = Write(null, box);
            Assert.Contains(box.Text, Encoding.UTF8.GetString(plain));

            foreach (StreamBasedSerializationLink link in new StreamBasedSerializationLink[]
            {
                new LZ4SerializationLink(), new GZipSerializationLink(), new DeflateSerializationLink(), new AESSerializationLink(),
                new DESSerializationLink(), new RC2SerializationLink(), new RIJNDAELSerializationLink(), new TripleDESSerializationLink()
            })
            {
                BinaryStreamDataSerializerCapa capa = new BinaryStreamDataSerializerCapa();
                capa.Chain.Add(link);
                byte[] chained = Write(capa, box);
                Assert.DoesNotContain(box.Text, Encoding.UTF8.GetString(chained));
                Assert.True(link.UseInCompression ? chained.Length < plain.Length : link.UseInCryptography, link.GetType().Name);
                Box back = Read(capa, chained);
                Assert.Equal(box.Text, back.Text);
                Assert.Equal(box.Numbers, back.Numbers);
            }
            Assert.Null(Read(null, new byte[] { 1, 2, 3 }));
        }
    }
}
