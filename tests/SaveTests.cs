/*
 * Checks the save serializers at byte level. A small container type is written and read through
 * the binary stream serializer, once plain and once with each chain link. The dual serializer's
 * sides are checked apart, and a slot written as version 0 is read back through its upgrade. Write
 * and Read mirror each other over a named context and the app's root name, so a capa given to
 * Write must also be given to Read.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization.Conflict;
using GameLibrary.Core.Data.Serialization.Implementation;
using UnityEngine;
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
        /// <summary>
        /// A test type with a plain field, a list child and a nested container child, so one round
        /// trip covers all three kinds.
        /// </summary>
        [DataClass("Test Box")]
        public sealed class Box : DataContainer
        {
            [Data("Text")] public string Text;
            [Child("Numbers")] public List<int> Numbers;
            [Child("Inner")] public DataContainer Inner;
        }

        private static byte[] Write(DataSerializerCapa _capa, Box _box)
        {
            MemoryStream stream = new MemoryStream();
            DataSerializerWriter writer = DataSerializerFactory.CreateWriter("BinaryStream", new Dictionary<string, object> { { SerializerWriter.STREAM_TOKEN, stream } }, _capa);
            writer.CreateContext("Box", null);
            Assert.True(DataContainerFactory.Serialize(writer, "Box", GameApp.SERIALIZATION_ROOT_NAME, _box));
            // Close returns an iterator that ConsumeIterator runs to the end, so the stream holds
            // every byte before ToArray copies it.
            GameApp.ConsumeIterator(writer.Close());
            return stream.ToArray();
        }

        private static Box Read(DataSerializerCapa _capa, byte[] _bytes)
        {
            // The reader takes its stream under the same key the writer uses.
            DataSerializerReader reader = DataSerializerFactory.CreateReader("BinaryStream", new Dictionary<string, object> { { SerializerWriter.STREAM_TOKEN, new MemoryStream(_bytes) } }, _capa);
            reader.CreateContext("Box", null);
            Box box = new Box();
            // Returns null when deserialization fails, which the last check of the chain test
            // relies on.
            return DataContainerFactory.Deserialize(reader, "Box", GameApp.SERIALIZATION_ROOT_NAME, ref box) ? box : null;
        }

        [Fact]
        public void EachChainLinkRoundTripsAndChangesTheBytes()
        {
            // Registers the binary stream serializer so the factory can create it by name in a
            // test that does not start the app.
            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));
            // A run of 500 characters compresses well and appears verbatim in the plain output.
            Box box = new Box { Text = new string('x', 500), Inner = new Box { Text = "inner" } };
            box.Numbers.AddRange(new[] { 3, 1, 4 });
            byte[] plain = Write(null, box);
            Assert.Contains(box.Text, Encoding.UTF8.GetString(plain));

            foreach (StreamBasedSerializationLink link in new StreamBasedSerializationLink[]
            {
                new LZ4SerializationLink(), new GZipSerializationLink(), new DeflateSerializationLink(), new AESSerializationLink(),
                new DESSerializationLink(), new RC2SerializationLink(), new RIJNDAELSerializationLink(), new TripleDESSerializationLink()
            })
            {
                // A new capa for each link, so each pass has a one-link chain.
                BinaryStreamDataSerializerCapa capa = new BinaryStreamDataSerializerCapa();
                capa.Chain.Add(link);
                byte[] chained = Write(capa, box);
                Assert.DoesNotContain(box.Text, Encoding.UTF8.GetString(chained));
                // A compression link must make the output smaller than plain; any other link must
                // be a cryptography link.
                Assert.True(link.UseInCompression ? chained.Length < plain.Length : link.UseInCryptography, link.GetType().Name);
                Box back = Read(capa, chained);
                Assert.Equal(box.Text, back.Text);
                Assert.Equal(box.Numbers, back.Numbers);
                Assert.Equal("inner", ((Box)back.Inner).Text);
            }
            // Three arbitrary bytes are not a readable stream, so Read gives null.
            Assert.Null(Read(null, new byte[] { 1, 2, 3 }));
        }

        private static DataContextReader ReadSide(bool _sideA)
        {
            // Picks which of the dual serializer's two sides to read before the context is made;
            // callers check that context.
            DataSerializerReader reader = DataSerializerFactory.CreateReader("Dual", null, GameApp.Instance.GetOverrideCAPA("Dual"));
            if (_sideA)
            {
                ((IConflict)reader).ChooseA();
            }
            else
            {
                ((IConflict)reader).ChooseB();
            }
            return reader.CreateContext(GameApp.APP_CONTEXT, null);
        }

        [Fact]
        public void TheDualSerializerWritesItsActiveSideAndReadsBackTheChosenOne()
        {
            StartTests.ToHome();
            GameApp app = GameApp.Instance;
            Box box = new Box { Text = "settings" };
            // With ActivateSerializerA false the write goes to side B only, so side A has no valid
            // app context yet.
            DataSerializerWriter writer = DataSerializerFactory.CreateWriter("Dual", new Dictionary<string, object> { { "ActivateSerializerA", false } }, app.GetOverrideCAPA("Dual"));
            writer.CreateContext(GameApp.APP_CONTEXT, null);
            DataContainerFactory.Serialize(writer, GameApp.APP_CONTEXT, GameApp.SERIALIZATION_ROOT_NAME, box);
            GameApp.ConsumeIterator(writer.Close());
            Assert.False(ReadSide(true).IsValid);

            bool saved = false;
            // The app's own save then writes side A. Afterwards side A reads valid, and side B
            // gives no context.
            app.RequestSaveAppData(_ok => saved = _ok);
            Assert.True(EngineLoop.RunUntil(() => saved, 2f));
            Assert.True(ReadSide(true).IsValid);
            Assert.Null(ReadSide(false));
        }

        [Fact]
        public void OlderSlotDataIsUpgradedThroughUpgradeCustom()
        {
            StartTests.ToHome();
            DataSerializerWriter writer = DataSerializerFactory.CreateWriter("BinaryStream", null, null);
            DataContextWriter context = writer.CreateContext("OldSlot", null);
            // Writes a slot record by hand, marked version 0 and holding only the FTUE Recovered
            // Box Counter value.
            context.WriteMasterHeader();
            context.BeginWrite(GameApp.SERIALIZATION_ROOT_NAME);
            context.WriteString("#type", typeof(ECDS2017Slot).FullName);
            context.WriteUInt("#version", 0u);
            context.WriteInt("FTUE Recovered Box Counter", 7);
            context.EndWrite(GameApp.SERIALIZATION_ROOT_NAME);
            GameApp.ConsumeIterator(writer.Close());

            DataSerializerReader reader = DataSerializerFactory.CreateReader("BinaryStream", null, null);
            reader.CreateContext("OldSlot", null);
            ECDS2017Slot slot = new ECDS2017Slot();
            // Reading it into the current slot type upgrades it, and the old counter's 7 goes into
            // both FTUE triggers.
            Assert.True(DataContainerFactory.Deserialize(reader, "OldSlot", GameApp.SERIALIZATION_ROOT_NAME, ref slot));
            Assert.Equal(7, slot.FTUEData.Need2Show_C03_Upgrade_Panel.NumberOfTimesTriggered);
            Assert.Equal(7, slot.FTUEData.Need2Show_B01_Rewards_Panel.NumberOfTimesTriggered);
        }
    }
}
