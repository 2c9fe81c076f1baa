// Small replacement for lz4net's LZ4.LZ4Stream (see README): the same constructor, handing the work to the
// NuGet package K4os.Compression.LZ4.Streams.
using System.IO;
using System.IO.Compression;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;

namespace LZ4
{
    public class LZ4Stream : Stream
    {
        private readonly Stream m_inner;

        public LZ4Stream(Stream _innerStream, CompressionMode _mode, bool _highCompression = false, int _blockSize = 1024 * 1024)
        {
            // Uses the standard LZ4 frame format that K4os reads and writes, while lz4net's
            // LZ4Stream uses a chunk layout of its own. Data written by one does not decode with
            // the other.
            m_inner = _mode == CompressionMode.Compress
                ? K4os.Compression.LZ4.Streams.LZ4Stream.Encode(_innerStream, new LZ4EncoderSettings
                {
                    BlockSize = _blockSize,
                    CompressionLevel = _highCompression ? LZ4Level.L09_HC : LZ4Level.L00_FAST
                })
                : K4os.Compression.LZ4.Streams.LZ4Stream.Decode(_innerStream);
        }

        public override bool CanRead { get { return m_inner.CanRead; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return m_inner.CanWrite; } }
        public override long Length { get { throw new System.NotSupportedException(); } }
        public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }

        public override void Flush() { m_inner.Flush(); }
        public override int Read(byte[] _buffer, int _offset, int _count) { return m_inner.Read(_buffer, _offset, _count); }
        public override void Write(byte[] _buffer, int _offset, int _count) { m_inner.Write(_buffer, _offset, _count); }
        public override long Seek(long _offset, SeekOrigin _origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long _value) { throw new System.NotSupportedException(); }

        protected override void Dispose(bool _disposing)
        {
            if (_disposing)
            {
                m_inner.Dispose();
            }
            base.Dispose(_disposing);
        }
    }
}
