/*
 * Exposes an IList<byte> as a seekable Stream whose reads and writes go straight into that list,
 * so whoever holds the list sees every change at once; MemoryFileSystem hands out each file's byte
 * list this way. Read, Write and Seek share a single int position, and that position may lie past
 * the end. Writing inserts bytes at the position rather than overwriting them. A read-only flag
 * blocks writes, and disposal blocks both reads and writes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Weldevia
{
    public class ByteListStream : Stream
    {
        /// <summary>
        /// The caller's list, not a copy; every edit through this stream changes it in place.
        /// </summary>
        private IList<byte> list;
        /// <summary>
        /// Kept as an int because IList&lt;byte&gt; indexes by int; the Position setter and Seek
        /// keep it non-negative.
        /// </summary>
        private int position;
        private bool disposed;
        private bool readOnly;

        public ByteListStream()
            : this(new List<byte>())
        {
        }

        public ByteListStream(IList<byte> list)
            : this(list, false)
        {            
        }

        /// <summary>
        /// readOnly makes Write and SetLength throw NotSupportedException and makes CanWrite report
        /// false.
        /// </summary>
        public ByteListStream(IList<byte> list, bool readOnly)
        {
            Contract.CheckNotNull(list);

            this.list = list;
            this.readOnly = readOnly;
        }

        public override bool CanRead
        {
            get { return !disposed; }
        }

        public override bool CanSeek
        {
            get { return !disposed; }
        }

        public override bool CanWrite
        {
            get { return !readOnly && !disposed; }
        }

        /// <summary>
        /// Write edits the list directly and nothing is buffered, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {            
        }

        public override long Length
        {
            get { return list.Count; }
        }

        public override long Position
        {
            get { return position; }
            set
            {
                // Caps the long at int.MaxValue so the cast below cannot overflow; a position past
                // Length is accepted and only makes Read return 0.
                Contract.CheckRange(value, 0, int.MaxValue);

                position = (int)value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            Contract.CheckNotNull(buffer);
            Contract.CheckRange(offset, 0, int.MaxValue);
            Contract.CheckRange(count, 0, int.MaxValue);

            int endIndex = offset + count;

            Contract.Check(endIndex <= buffer.Length);

            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // At or past the end, 0 signals end of stream, as Stream.Read requires.
            if (position >= list.Count)
            {
                return 0;
            }

            for (int i = offset; i < endIndex; ++i)
            {
                buffer[i] = list[position];

                ++position;

                // Stops at the last byte and returns how many were copied: with 5 bytes, position
                // 3 and count 4, two bytes are copied, i is offset + 1, and 2 is returned.
                if (position == list.Count)
                {
                    return i - offset + 1;
                }
            }

            return count;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            Contract.CheckRange(offset, int.MinValue, int.MaxValue);

            string seekBeforeBeginMessage = "Attempt to seek before stream begin";

            switch (origin)
            {
                case SeekOrigin.Begin:
                    if (offset < 0)
                    {
                        throw new IOException(seekBeforeBeginMessage);
                    }
                    // Seeking past the end is allowed; a later Write fills the gap with zeros.
                    position = (int)offset;           
                    break;
                case SeekOrigin.Current:
                    if (position + offset < 0)
                    {
                        throw new IOException(seekBeforeBeginMessage);
                    }
                    position += (int)offset;
                    break;
                case SeekOrigin.End:
                    if (Length + offset < 0)
                    {
                        throw new IOException(seekBeforeBeginMessage);
                    }
                    // With 10 bytes and offset -3 the new position is 7.
                    position = list.Count + (int)offset;
                    break;
            }

            // An origin not matched above leaves the position as it was.
            return position;
        }

        public override void SetLength(long value)
        {
            Contract.CheckRange(value, 0, int.MaxValue);

            if (readOnly)
            {
                throw new NotSupportedException();
            }

            // Grows by appending zero bytes; the second loop shrinks by removing from the end, and
            // only one of the two loops runs. The position is not moved, so it may end up past the
            // new length.
            for (int i = list.Count; i < value; ++i)
            {
                list.Add(0);
            }

            for (int i = list.Count - 1; i >= value; --i)
            {
                list.RemoveAt(i);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Contract.CheckNotNull(buffer);
            Contract.CheckRange(offset, 0, int.MaxValue);
            Contract.CheckRange(count, 0, int.MaxValue);

            int endIndex = offset + count;

            Contract.Check(endIndex <= buffer.Length);

            if (readOnly)
            {
                throw new NotSupportedException();
            }

            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // If the position lies past the end, pads with zeros up to it: with 3 bytes and
            // position 5, two zeros are added.
            for (int i = position - list.Count; i > 0; --i)
            {
                list.Add(0);
            }

            for (int i = offset; i < endIndex; ++i)
            {
                // Insert shifts any bytes after the position instead of overwriting them; on an
                // empty list or at the end this is a plain append.
                list.Insert(position, buffer[i]);
                ++position;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // After this, CanRead, CanSeek and CanWrite report false, and Read and Write throw
            // ObjectDisposedException.
            base.Dispose(disposing);
            disposed = true;
        }
    }
}
