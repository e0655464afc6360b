// Stand-in for LumiSoft.Net.IO.SmartStream (outside library, not served): a stream wrapper
// that adds reading an exact count of bytes into another stream.
using System;
using System.IO;

namespace LumiSoft.Net.IO
{
    public class SmartStream : Stream
    {
        private readonly Stream source;
        private readonly bool owner;

        public SmartStream(Stream source, bool owner)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            this.source = source;
            this.owner = owner;
        }

        /// <summary>Reads exactly count bytes from this stream into storeStream; throws if the stream ends first.</summary>
        public void ReadFixedCount(Stream storeStream, long count)
        {
            byte[] buffer = new byte[32000];
            long left = count;
            while (left > 0)
            {
                int n = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                if (n <= 0)
                {
                    throw new IOException("Stream ended before " + count + " bytes were read.");
                }
                storeStream.Write(buffer, 0, n);
                left -= n;
            }
        }

        public override bool CanRead { get { return source.CanRead; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return source.CanWrite; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Flush() { source.Flush(); }
        /// <summary>
        /// Reads in this stub pass straight through to the source stream, while LumiSoft's
        /// SmartStream reads from the source through its own internal buffer.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) { return source.Read(buffer, offset, count); }
        public override void Write(byte[] buffer, int offset, int count) { source.Write(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && owner)
            {
                source.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
