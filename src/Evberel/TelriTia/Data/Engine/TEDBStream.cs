/*
 * Defines an abstract byte stream whose position, size, seek, read and write come from subclasses,
 * with shared helpers built only on those primitives. The Position and Size properties forward to
 * the abstract accessors. ReadInteger, ReadLongWord, WriteInteger and WriteLongWord move 4-byte
 * little-endian values, the format TEDBBitmap.Save and Load use. CopyFrom pulls bytes from another
 * stream through a buffer of at most 64 KB. CalculateCRC32 runs a table-driven CRC over this
 * stream by copying it in chunks into a memory stream and restores the position afterwards.
 */
using System;
using System.Drawing;
using System.Data.Common;
using System.IO;
using Borland.Delphi;


namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName(@"Evberel.TelriTia.Data.Engine.edbcommon")]
    public abstract class TEDBStream
    {
        protected internal abstract long GetPosition();
        protected internal abstract void SetPosition([System.Runtime.InteropServices.In] long Value);
        protected internal abstract long GetSize();
        protected internal abstract void SetSize([System.Runtime.InteropServices.In] long Value);
        public abstract long Seek([System.Runtime.InteropServices.In] long Offset, TEDBStreamOrigin Origin);
        public abstract int Read(ref byte[] Buffer, int Offset, int Count);
        public abstract int Write([System.Runtime.InteropServices.In] byte[] Buffer, int Offset, int Count);
        [System.ComponentModel.Browsable(false)]
        public long Position
        {
            get
            {
                long Result = default(long);
                Result = GetPosition();
                return Result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetPosition(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public long Size
        {
            get
            {
                long Result = default(long);
                Result = GetSize();
                return Result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetSize(value);
            }
        }

        /// <summary>
        /// Computes a CRC over the first Count bytes, or over the whole Size when Count is 0,
        /// always reading from position 0. The caller's position is saved and restored in the outer
        /// finally, even when an exception escapes. The register starts at 0xFFFFFFFF, and no final
        /// complement is applied in this method before it is returned.
        /// </summary>
        public virtual uint CalculateCRC32([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] int Count)
        {
            uint Result = default(uint);
            int J, BytesRead;
            long OldPosition;
            TEDBMemoryStream RowStream;
            long CountLeft;
            long TotalRead;
            Result = 0xFFFFFFFF;
            {
                OldPosition = Position;
                try
                {
                    RowStream = new TEDBMemoryStream(-1);
                    try
                    {
                        RowStream.Capacity = 65536;
                        RowStream.ShrinkAllowed = false;
                        if (Count == 0)
                        {
                            CountLeft = Size;
                        }
                        else
                        {
                            CountLeft = Count;
                        }

                        TotalRead = 0;
                        Position = 0;
                        while (TotalRead < CountLeft)
                        {
                            // Inside the loop TotalRead is below CountLeft, so the count passed to
                            // CopyFrom is never 0 and never takes CopyFrom's path that would
                            // rewind this stream to position 0.
                            RowStream.Size = 0;
                            // Each pass copies at most 64 KB. If the source ends early and
                            // CopyFrom returns 0, the loop ends.
                            BytesRead = (int)(RowStream.CopyFrom(this, Units.edbmath.Min(CountLeft - TotalRead, 65536L)));
                            if (BytesRead == 0)
                                break;
                            TotalRead = TotalRead + BytesRead;
                            int StopIdx;
                            StopIdx = BytesRead - 1;
                            J = 0;
                            if (J <= StopIdx)
                            {
                                StopIdx = StopIdx + 1;
                                do
                                {
                                    // Table-driven reflected update: the table is indexed by the
                                    // low byte of the register XOR the next data byte, and the
                                    // entry is XORed with the register shifted right by 8.
                                    Result = (uint)(Result >> 8 ^ Units.edbcommon.CRC32Table[RowStream.Memory[J] ^ (Result & 0xFF)]);
                                    J = J + 1;
                                } while (!(J == StopIdx));
                            }
                        }
                    }
                    finally
                    {
                        {
                            // FreeAndNil takes an object by ref, so the stream goes through a
                            // temporary and the local is set back from it.
                            object StreamObj = RowStream; RowStream = null;
                            Units.edbcommon.FreeAndNil(ref StreamObj);RowStream = (TEDBMemoryStream)StreamObj;
                        }
                    }
                }
                finally
                {
                    Position = OldPosition;
                }
            }
            return Result;
        }

        /// <summary>
        /// Reads 4 bytes and assembles them low byte first, so 0x78 0x56 0x34 0x12 gives
        /// 0x12345678. Returns the count that Read reported. On a short read Value becomes 0, even
        /// though the bytes that were read are consumed.
        /// </summary>
        public virtual int ReadInteger(ref int Value)
        {
            int Result = default(int);
            byte[] panicRowChars;
            panicRowChars = new byte[4];
            Result = Read(ref panicRowChars, 0, 4);
            if (Result == 4)
            {
                Value = panicRowChars[0] | panicRowChars[1] << 8 | panicRowChars[2] << 16 | panicRowChars[3] << 24;
            }
            else
            {
                Value = 0;
            }

            return Result;
        }

        /// <summary>
        /// Unsigned counterpart of ReadInteger, with the same byte order and the same short-read
        /// rule.
        /// </summary>
        public virtual int ReadLongWord(ref uint Value)
        {
            int Result = default(int);
            byte[] panicRowChars;
            panicRowChars = new byte[4];
            Result = Read(ref panicRowChars, 0, 4);
            if (Result == 4)
            {
                Value = (uint)(panicRowChars[0] | panicRowChars[1] << 8 | panicRowChars[2] << 16 | panicRowChars[3] << 24);
            }
            else
            {
                Value = 0;
            }

            return Result;
        }

        /// <summary>
        /// Splits Value into 4 bytes, low byte first. -1 becomes FF FF FF FF because each shifted
        /// value is masked to 8 bits. Returns what Write reports.
        /// </summary>
        public virtual int WriteInteger(int Value)
        {
            int Result = default(int);
            byte[] panicRowChars;
            panicRowChars = new byte[4];
            panicRowChars[0] = (byte)(Value & 0xFF);
            panicRowChars[1] = (byte)(Value >> 8 & 0xFF);
            panicRowChars[2] = (byte)(Value >> 16 & 0xFF);
            panicRowChars[3] = (byte)(Value >> 24 & 0xFF);
            Result = Write(panicRowChars, 0, 4);
            return Result;
        }

        /// <summary>
        /// Unsigned counterpart of WriteInteger, with the same byte order.
        /// </summary>
        public virtual int WriteLongWord(uint Value)
        {
            int Result = default(int);
            byte[] panicRowChars;
            panicRowChars = new byte[4];
            panicRowChars[0] = (byte)(Value & 0xFF);
            panicRowChars[1] = (byte)(Value >> 8 & 0xFF);
            panicRowChars[2] = (byte)(Value >> 16 & 0xFF);
            panicRowChars[3] = (byte)(Value >> 24 & 0xFF);
            Result = Write(panicRowChars, 0, 4);
            return Result;
        }

        /// <summary>
        /// Copies from Stream into this stream. Count 0 rewinds Stream to 0 and copies its whole
        /// Size; any other Count copies that many bytes from Stream's current position. The buffer
        /// is the smaller of the byte count and 64 KB, the loop ends early when Stream.Read returns
        /// 0, and the result is the sum of Write's return values.
        /// </summary>
        public virtual long CopyFrom(TEDBStream Stream, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0L)] long Count)
        {
            long Result = default(long);
            int BytesRead;
            long CountLeft;
            int BufferSize;
            byte[] TempArray = default(byte[]);
            {
                if (Count == 0)
                {
                    Stream.Position = 0;
                    CountLeft = Stream.Size;
                }
                else
                {
                    CountLeft = Count;
                }

                if (CountLeft > 65536)
                {
                    BufferSize = 65536;
                }
                else
                {
                    BufferSize = (int)(CountLeft);
                }

                TempArray = new byte[(BufferSize < 0) ? 0 : BufferSize];

                try
                {
                    Result = 0;
                    while (Result < CountLeft)
                    {
                        BytesRead = Stream.Read(ref TempArray, 0, (int)(Units.edbmath.Min(CountLeft - Result, BufferSize)));
                        if (BytesRead == 0)
                            break;
                        Result = Result + Write(TempArray, 0, BytesRead);
                    }
                }
                finally
                {
                    TempArray = new byte[0];
                }
            }

            return Result;
        }

        public TEDBStream(): base()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class cx : g
        {
            public static cx zo;

            /// <summary>
            /// Stores TEDBStream's type handle in the inherited FInstanceTypeHandle.
            /// </summary>
            public cx()
            {
                this.FInstanceTypeHandle = typeof(TEDBStream).TypeHandle;
            }

            /// <summary>
            /// Runs once, when cx is first used: it creates the zo instance and then forces
            /// TEDBStream's static constructor to run.
            /// </summary>
            static cx()
            {
                zo = new cx();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBStream).TypeHandle);
            }
        }
    }
}
