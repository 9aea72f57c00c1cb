/*
 * Defines the abstract stream contract that TEDBMemoryStream implements: position and size
 * properties routed to abstract getters and setters, plus raw Read, Write and Seek. On top of
 * these it builds little-endian 32-bit integer reads and writes and a chunked copy from another
 * stream.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace edbcommon
{
    public abstract class TEDBStream
    {
        protected internal abstract long GetPosition();
        protected internal abstract void SetPosition(long Value);
        protected internal abstract long GetSize();
        protected internal abstract void SetSize(long Value);

        [Browsable(false)]
        public long Position
        {
            get
            {
                long result;
                result = GetPosition();
                return result;
            }
            set
            {
                SetPosition(value);
            }
        }

        [Browsable(false)]
        public long Size
        {
            get
            {
                long result;
                result = GetSize();
                return result;
            }
            set
            {
                SetSize(value);
            }
        }

        public abstract long Seek(long Offset, TEDBStreamOrigin Origin);

        public abstract int Read(ref byte[] Buffer, int Offset, int Count);

        public abstract int Write(byte[] Buffer, int Offset, int Count);

        /// <summary>
        /// Assembles the value with the lowest byte first, independent of machine byte order. A
        /// short read sets Value to 0 and returns the byte count actually read.
        /// </summary>
        public virtual int ReadInteger(ref int Value)
        {
            int Result;
            byte[] l = new byte[] {};
            System.Array.Resize(ref l, 4);
            Result = Read(ref l, 0, 4);
            if (Result == 4)
            {
                Value = l[0] | (int) l[1] << 8 | (int) l[2] << 16 | (int) l[3] << 24;
            }
            else
            {
                Value = 0;
            }
            return Result;
        }

        /// <summary>
        /// Splits the value lowest byte first, the layout ReadInteger expects, and returns what
        /// Write reports.
        /// </summary>
        public virtual int WriteInteger(int Value)
        {
            int Result;
            byte[] l = new byte[] {};
            System.Array.Resize(ref l, 4);
            l[0] = (byte) (Value & 255);
            l[1] = (byte) (Value >> 8 & 255);
            l[2] = (byte) (Value >> 16 & 255);
            l[3] = (byte) (Value >> 24 & 255);
            Result = Write(l, 0, 4);
            return Result;
        }

        /// <summary>
        /// Count 0 rewinds Stream and copies all of it. The copy goes through a buffer of at most
        /// 65536 bytes and stops early when Stream.Read returns 0. The result totals what Write
        /// reported. Example: Count 100000 reads 65536 bytes, then 34464.
        /// </summary>
        public virtual long CopyFrom(TEDBStream Stream, [DefaultParameterValue(0L)] long Count)
        {
            long Result;
            int l;
            long c;
            int n;
            byte[] t = new byte[] {};
            if (Count == 0)
            {
                Stream.Position = 0;
                c = Stream.Size;
            }
            else
            {
                c = Count;
            }
            if (c > 65536)
            {
                n = 65536;
            }
            else
            {
                n = (int) c;
            }
            System.Array.Resize(ref t, Math.Max(0, n));
            try
            {
                Result = 0;
                while (Result < c)
                {
                    l = Stream.Read(ref t, 0, (int) edbmath.Units.edbmath.Min(c - Result, (long) n));
                    if (l == 0)
                    {
                        break;
                    }
                    Result += Write(t, 0, l);
                }
            }
            finally
            {
                System.Array.Resize(ref t, 0);
            }
            return Result;
        }
    }
}
