/*
 * Keeps a growable byte buffer with a logical size, an allocated capacity and a cursor, and reads
 * and writes primitive values, length-prefixed strings and byte arrays at the cursor. Writes go
 * through CheckWrite, which computes the end of the pending write and grows the size through
 * SetSize and SetCapacity before any bytes are copied, so callers need not size the buffer first.
 * Readers compare the remaining bytes (FSize - FPosition) with what they need and return zero or a
 * shortened value rather than reading past the size. Bulk helpers copy between this buffer and
 * another TEDBStream and shift ranges within the array. An 8-byte block cipher runs in place over
 * the buffer and must be keyed by InitEncryption before Encrypt or Decrypt.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace edbcommon
{
    using Borland.Delphi;

    public class TEDBMemoryStream : TEDBStream, IDisposable
    {
        /// <summary>
        /// Backing array. Its length follows FCapacity, and only the first FSize bytes count as
        /// data.
        /// </summary>
        internal byte[] FMemory;
        internal int FSize;
        internal int FPosition;
        /// <summary>
        /// Scratch result of CheckWrite: the cursor plus the pending write length. Write moves the
        /// cursor here after copying.
        /// </summary>
        internal int FNewPosition;
        internal int FCapacity;
        /// <summary>
        /// When false, which is the default, SetCapacity ignores a smaller positive capacity and
        /// keeps the larger allocation.
        /// </summary>
        internal bool FShrinkAllowed;
        internal TEDBBlowfish FBlowfish;

        /// <summary>
        /// Growing resizes the array and zeroes the new tail. A smaller positive value shrinks only
        /// when ShrinkAllowed, and then clamps FSize to fit. Zero or less resets the array,
        /// capacity and size together. Example: capacity 10 and Value 16 give a 16-byte array with
        /// bytes 10..15 zeroed.
        /// </summary>
        internal void SetCapacity(int Value)
        {
            if (Value > 0)
            {
                if (Value > FCapacity)
                {
                    Array.Resize(ref FMemory, Math.Max(0, Value));
                    Array.Clear((Array) FMemory, FCapacity, Value - FCapacity);
                    FCapacity = Value;
                }
                else
                {
                    if ((FShrinkAllowed) && (Value < FCapacity))
                    {
                        Array.Resize(ref FMemory, Math.Max(0, Value));
                        FCapacity = Value;
                        if (FSize > FCapacity)
                        {
                            FSize = FCapacity;
                        }
                    }
                }
            }
            else
            {
                // Zero case: the array becomes empty and the size is cleared too, which is how
                // Truncate releases the memory.
                Array.Resize(ref FMemory, Math.Max(0, Value));
                FCapacity = Value;
                FSize = Value;
            }
        }

        /// <summary>
        /// Bytes between the cursor and the end of data. This is negative if the cursor was set
        /// past FSize through Position or Seek.
        /// </summary>
        internal int GetAvailable()
        {
            int Result;
            Result = FSize - FPosition;
            return Result;
        }

        /// <summary>
        /// Called before writes. It stores the end of the pending write in FNewPosition and grows
        /// size and capacity if that end passes FSize, so the copy that follows fits. It never
        /// shrinks. Example: size 10, position 8 and Count 4 grow the size to 12.
        /// </summary>
        internal void CheckWrite(int Count)
        {
            FNewPosition = FPosition + Count;
            if (FNewPosition > FSize)
            {
                SetSize((long) FNewPosition);
            }
        }

        protected internal override long GetPosition()
        {
            long result;
            result = FPosition;
            return result;
        }

        /// <summary>
        /// Clamps to FSize, so assigning Position through a TEDBStream reference cannot move the
        /// cursor beyond the data.
        /// </summary>
        protected internal override void SetPosition(long Value)
        {
            if (Value < FSize)
            {
                FPosition = (int) Value;
            }
            else
            {
                FPosition = FSize;
            }
        }

        protected internal override long GetSize()
        {
            long result;
            result = FSize;
            return result;
        }

        /// <summary>
        /// Capacity is adjusted first so the array can hold the new size. The cursor is then pulled
        /// back if it would lie beyond the new end.
        /// </summary>
        protected internal override void SetSize(long Value)
        {
            if (Value != FSize)
            {
                SetCapacity((int) Value);
                FSize = (int) Value;
                if (FPosition > Value)
                {
                    FPosition = (int) Value;
                }
            }
        }

        /// <summary>
        /// The buffer starts null with zero size and capacity. The first write allocates it,
        /// because Array.Resize on a null reference creates a new array.
        /// </summary>
        public TEDBMemoryStream()
        {
            FBlowfish = new TEDBBlowfish();
        }
        protected internal bool Disposed_;
        /// <summary>
        /// Releases only the cipher object; the byte array is left to the garbage collector.
        /// Disposed_ makes repeated calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // FreeAndNil takes a ref object, so the field goes through a local and is copied
                // back after the call.
                object blowfish = FBlowfish;
                edbcommon.Units.edbcommon.FreeAndNil(ref blowfish);
                FBlowfish = blowfish as TEDBBlowfish;
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Hides the base long Position. This setter stores the value without the clamp that
        /// SetPosition applies.
        /// </summary>
        [Browsable(false)]
        public int Position
        {
            get
            {
                int result;
                result = FPosition;
                return result;
            }
            set
            {
                FPosition = value;
            }
        }

        [Browsable(false)]
        public int Capacity
        {
            get
            {
                int result;
                result = FCapacity;
                return result;
            }
            set
            {
                SetCapacity(value);
            }
        }

        [Browsable(false)]
        public bool ShrinkAllowed
        {
            get
            {
                bool result;
                result = FShrinkAllowed;
                return result;
            }
            set
            {
                FShrinkAllowed = value;
            }
        }

        /// <summary>
        /// Exposes the live array, whose length is the capacity rather than the size. The reference
        /// changes whenever capacity changes, so it should not be held across writes.
        /// </summary>
        [Browsable(false)]
        public byte[] Memory
        {
            get
            {
                byte[] result;
                result = FMemory;
                return result;
            }
        }

        [Browsable(false)]
        public int Available
        {
            get
            {
                int result;
                result = GetAvailable();
                return result;
            }
        }

        /// <summary>
        /// SetSize(0) reaches the zero branch of SetCapacity, so the array is freed, not just
        /// emptied.
        /// </summary>
        public void Truncate()
        {
            SetSize((long) 0);
        }

        /// <summary>
        /// Zeroes Count bytes from the cursor and advances past them; Count 0 means everything up
        /// to FSize. It does not grow the buffer, so the range must already lie inside the array.
        /// </summary>
        public void Clear([DefaultParameterValue(0)] int Count)
        {
            if (Count == 0)
            {
                Count = Available;
            }
            if (FMemory != null)
            {
                Array.Clear((Array) FMemory, FPosition, Count);
            }
            FPosition += Count;
        }

        /// <summary>
        /// Offsets are applied without clamping. Example: with size 100, Seek(-4, orEnd) sets the
        /// position to 96.
        /// </summary>
        public override long Seek(long Offset, TEDBStreamOrigin Origin)
        {
            switch (Origin)
            {
                case TEDBStreamOrigin.orBeginning:
                    FPosition = (int) Offset;
                    break;
                case TEDBStreamOrigin.orCurrent:
                    FPosition = (int) (FPosition + Offset);
                    break;
                case TEDBStreamOrigin.orEnd:
                    FPosition = (int) (FSize + Offset);
                    break;
            }
            long result;
            result = FPosition;
            return result;
        }

        /// <summary>
        /// Copies at most the bytes left between the cursor and the size, so a short return marks
        /// the end of data. Example: size 20, position 15 and Count 8 copy 5 bytes and return 5.
        /// </summary>
        public override int Read(ref byte[] Buffer, int Offset, int Count)
        {
            int Result;
            Result = 0;
            if (Count > 0)
            {
                Result = FSize - FPosition;
                if (Result > 0)
                {
                    if (Result > Count)
                    {
                        Result = Count;
                    }
                    Array.Copy((Array) FMemory, FPosition, (Array) Buffer, Offset, Result);
                    FPosition += Result;
                }
                else
                {
                    Result = 0;
                }
            }
            return Result;
        }

        /// <summary>
        /// Grows first through CheckWrite, then copies. The cursor advances by Count even when
        /// Buffer is null.
        /// </summary>
        public override int Write(byte[] Buffer, int Offset, int Count)
        {
            int Result;
            CheckWrite(Count);
            if ((Buffer != null) && (FMemory != null))
            {
                Array.Copy((Array) Buffer, Offset, (Array) FMemory, FPosition, Count);
            }
            FPosition = FNewPosition;
            Result = Count;
            return Result;
        }

        /// <summary>
        /// Copies Count bytes from this cursor to the destination's cursor, with Count 0 meaning
        /// all available bytes. Neither cursor moves and the destination is not grown, so its array
        /// must already be long enough.
        /// </summary>
        public void MoveTo(TEDBMemoryStream Destination, [DefaultParameterValue(0)] int Count)
        {
            if (Count == 0)
            {
                Count = Available;
            }
            if (Count > 0)
            {
                Array.Copy((Array) FMemory, FPosition, (Array) Destination.FMemory, Destination.FPosition, Count);
            }
        }

        /// <summary>
        /// Opens a gap of Count bytes at the cursor by shifting the bytes from the cursor up to
        /// UsedSize right by Count. Array.Copy handles the overlap. The array must already hold
        /// UsedSize + Count bytes, and the gap keeps its old contents. Example: cursor 4, UsedSize
        /// 10 and Count 3 move bytes 4..9 to 7..12.
        /// </summary>
        public void InsertSpace(int Count, int UsedSize)
        {
            if (Count > 0)
            {
                Array.Copy((Array) FMemory, FPosition, 
                    (Array) FMemory, FPosition + Count, 
                    UsedSize - FPosition);
            }
        }

        /// <summary>
        /// Copies Count bytes from the cursor to the absolute offset MoveTo in the same array. The
        /// cursor does not change.
        /// </summary>
        public void MoveSpace(int Count, int MoveTo)
        {
            if (Count > 0)
            {
                Array.Copy((Array) FMemory, FPosition, (Array) FMemory, MoveTo, Count);
            }
        }

        /// <summary>
        /// Shifts the bytes after the removed range left over it, then zeroes the freed tail.
        /// Example: cursor 4, Count 3 and UsedSize 10 move bytes 7..9 to 4..6 and clear 7..9.
        /// </summary>
        public void DeleteSpace(int Count, int UsedSize)
        {
            if (Count > 0)
            {
                Array.Copy((Array) FMemory, FPosition + Count, (Array) FMemory, FPosition, 
                    UsedSize - (FPosition + Count));
                Array.Clear((Array) FMemory, UsedSize - Count, Count);
            }
        }

        /// <summary>
        /// Reads from Stream straight into this array at the cursor without growing it. Count 0
        /// takes the smaller of the room left before FSize and the bytes left in Stream. The cursor
        /// advances by what was actually read.
        /// </summary>
        public int CopyFromStream(TEDBStream Stream, [DefaultParameterValue(0)] int Count)
        {
            int Result;
            Result = 0;
            if (Count == 0)
            {
                Count = (int) edbmath.Units.edbmath.Min((long) (FSize - FPosition), 
                    Stream.Size - Stream.Position);
            }
            if (Count != 0)
            {
                Result = Stream.Read(ref FMemory, FPosition, Count);
                FPosition += Result;
            }
            return Result;
        }

        /// <summary>
        /// Fills from offset 0 and grows the size when Count exceeds it. Count 0 rewinds Stream and
        /// loads all of it. This stream's cursor is not moved.
        /// </summary>
        public int LoadFromStream(TEDBStream Stream, [DefaultParameterValue(0)] int Count)
        {
            int Result;
            Result = 0;
            if (Count == 0)
            {
                Stream.Position = 0;
                Count = (int) Stream.Size;
            }
            if (Count > FSize)
            {
                SetSize((long) Count);
            }
            if (Count != 0)
            {
                Result = Stream.Read(ref FMemory, 0, Count);
            }
            return Result;
        }

        /// <summary>
        /// Writes from the cursor, with Count 0 meaning the rest up to FSize. The cursor advances
        /// by the count that Stream.Write reports.
        /// </summary>
        public int CopyToStream(TEDBStream Stream, [DefaultParameterValue(0)] int Count)
        {
            int Result;
            if (Count == 0)
            {
                Count = FSize - FPosition;
            }
            Result = Stream.Write(FMemory, FPosition, Count);
            FPosition += Result;
            return Result;
        }

        /// <summary>
        /// Writes from offset 0 whatever the cursor is, and leaves the cursor unchanged. Count 0
        /// writes the whole size.
        /// </summary>
        public int SaveToStream(TEDBStream Stream, [DefaultParameterValue(0)] int Count)
        {
            int Result;
            if (Count == 0)
            {
                Count = FSize;
            }
            Result = Stream.Write(FMemory, 0, Count);
            return Result;
        }

        /// <summary>
        /// Keys the cipher with the digest bytes and a key length of 16. This must run before
        /// Encrypt or Decrypt.
        /// </summary>
        public void InitEncryption(TEDBDigest PasswordDigest)
        {
            FBlowfish.Init(PasswordDigest.AsBytes, 16, null);
        }

        /// <summary>
        /// Transforms whole 8-byte blocks in place from the cursor, advancing 8 bytes per block. A
        /// remainder under 8 bytes is left as is, and the cursor stops before it. Example: Count 20
        /// processes 2 blocks (16 bytes). Reset is called in finally even when a block call throws.
        /// </summary>
        public void Encrypt([DefaultParameterValue(0)] int Count)
        {
            int i;
            int stop;
            if (Count == 0)
            {
                Count = Available;
            }
            try
            {
                Count /= 8;
                stop = Count - 1;
                for (i = 0; i <= stop; i++)
                {
                    FBlowfish.Encrypt(ref FMemory, FPosition);
                    FPosition += 8;
                }
            }
            finally
            {
                FBlowfish.Reset();
            }
        }

        /// <summary>
        /// Uses the same 8-byte block rule as Encrypt. Data encrypted with a given Count from a
        /// given start decrypts with that Count from that start.
        /// </summary>
        public void Decrypt([DefaultParameterValue(0)] int Count)
        {
            int i;
            int stop;
            if (Count == 0)
            {
                Count = Available;
            }
            try
            {
                Count /= 8;
                stop = Count - 1;
                for (i = 0; i <= stop; i++)
                {
                    FBlowfish.Decrypt(ref FMemory, FPosition);
                    FPosition += 8;
                }
            }
            finally
            {
                FBlowfish.Reset();
            }
        }

        /// <summary>
        /// Count is in characters of two bytes each. Count 5 reads up to 10 bytes, clamped to the
        /// data left, and decodes them as UTF-16.
        /// </summary>
        public void ReadFixedString(ref string Value, int Count)
        {
            int l;
            l = edbmath.Units.edbmath.Max(0, edbmath.Units.edbmath.Min(FSize - FPosition, Count << 1));
            Value = Encoding.Unicode.GetString(FMemory, FPosition, l);
            FPosition += l;
        }

        /// <summary>
        /// Reads the character-count prefix written by WriteString (4 bytes, or 2 when WordSized),
        /// then decodes that many two-byte characters, clamped to the data left. A missing prefix
        /// reads as 0 and yields an empty string.
        /// </summary>
        public void ReadString(ref string Value, [DefaultParameterValue(false)] bool WordSized)
        {
            int l;
            if (!WordSized) {
                l = ReadInteger();
            } else {
                l = ReadWord();
            }
            l = edbmath.Units.edbmath.Max(0, edbmath.Units.edbmath.Min(FSize - FPosition, l << 1));
            Value = Encoding.Unicode.GetString(FMemory, FPosition, l);
            FPosition += l;
        }

        /// <summary>
        /// Resizes Value to the clamped length, so a short read returns a shorter array instead of
        /// padding it.
        /// </summary>
        public void ReadFixedBytes(ref byte[] Value, int Count)
        {
            int l;
            l = edbmath.Units.edbmath.Max(0, edbmath.Units.edbmath.Min(FSize - FPosition, Count));
            System.Array.Resize(ref Value, l);
            Array.Copy((Array) FMemory, FPosition, (Array) Value, 0, l);
            FPosition += l;
        }

        /// <summary>
        /// Reads the layout WriteBytes produces: a length prefix, then that many bytes, clamped to
        /// what remains.
        /// </summary>
        public void ReadBytes(ref byte[] Value, [DefaultParameterValue(false)] bool WordSized)
        {
            int l;
            if (!WordSized) {
                l = ReadInteger();
            } else {
                l = ReadWord();
            }
            l = edbmath.Units.edbmath.Max(0, edbmath.Units.edbmath.Min(FSize - FPosition, l));
            System.Array.Resize(ref Value, l);
            Array.Copy((Array) FMemory, FPosition, (Array) Value, 0, l);
            FPosition += l;
        }

        /// <summary>
        /// Like every fixed-size reader below it, returns zero and leaves the cursor alone when
        /// fewer bytes remain than the value's width.
        /// </summary>
        public byte ReadByte()
        {
            byte Result;
            Result = 0;
            if (FSize - FPosition >= 1)
            {
                Result = FMemory[FPosition];
                ++FPosition;
            }
            return Result;
        }

        public bool ReadBoolean()
        {
            bool Result;
            Result = false;
            if (FSize - FPosition >= 1)
            {
                if (FMemory[FPosition] != 0)
                {
                    Result = true;
                }
                ++FPosition;
            }
            return Result;
        }

        /// <summary>
        /// BitConverter decodes in the machine's byte order, which matches WriteSmallInt.
        /// </summary>
        public short ReadSmallInt()
        {
            short Result;
            Result = 0;
            if (FSize - FPosition >= 2)
            {
                Result = System.BitConverter.ToInt16(FMemory, FPosition);
                FPosition += 2;
            }
            return Result;
        }

        public ushort ReadWord()
        {
            ushort Result;
            Result = 0;
            if (FSize - FPosition >= 2)
            {
                Result = System.BitConverter.ToUInt16(FMemory, FPosition);
                FPosition += 2;
            }
            return Result;
        }

        /// <summary>
        /// Virtual and used by ReadString and ReadBytes for their length prefix, so an override
        /// changes how those prefixes are read.
        /// </summary>
        public virtual int ReadInteger()
        {
            int Result;
            Result = 0;
            if (FSize - FPosition >= 4)
            {
                Result = System.BitConverter.ToInt32(FMemory, FPosition);
                FPosition += 4;
            }
            return Result;
        }

        public uint ReadLongWord()
        {
            uint Result;
            Result = 0;
            if (FSize - FPosition >= 4)
            {
                Result = (uint) System.BitConverter.ToUInt32(FMemory, FPosition);
                FPosition += 4;
            }
            return Result;
        }

        public long ReadLargeInt()
        {
            long Result;
            Result = 0;
            if (FSize - FPosition >= 8)
            {
                Result = System.BitConverter.ToInt64(FMemory, FPosition);
                FPosition += 8;
            }
            return Result;
        }

        public double ReadDouble()
        {
            double Result;
            Result = 0;
            if (FSize - FPosition >= 8)
            {
                Result = System.BitConverter.ToDouble(FMemory, FPosition);
                FPosition += 8;
            }
            return Result;
        }

        /// <summary>
        /// The width comes from sizeof(Currency), which is why the method is unsafe. The bytes are
        /// copied into a temporary array for Currency.FromBytes.
        /// </summary>
        public unsafe Currency ReadCurrency()
        {
            Currency Result;
            byte[] l = new byte[] {};
            Result = new Currency();
            if (FSize - FPosition >= sizeof(Currency))
            {
                System.Array.Resize(ref l, sizeof(Currency));
                Array.Copy((Array) FMemory, FPosition, (Array) l, 0, sizeof(Currency));
                Result = Currency.FromBytes(l);
                FPosition += sizeof(Currency);
            }
            return Result;
        }

        /// <summary>
        /// Reserves exactly Count*2 bytes: a longer Value is cut to Count characters and a shorter
        /// one is padded with encoded spaces. Count 0 or less writes nothing. Example: Value "ab"
        /// with Count 4 writes the bytes of "ab", then two spaces.
        /// </summary>
        public void WriteFixedString(string Value, [DefaultParameterValue(0)] int Count)
        {
            int l, d;
            string s = default(string);
            if (Count > 0)
            {
                l = Count << 1;
                CheckWrite(l);
                if ((Value ?? "").Length != Count)
                {
                    d = edbmath.Units.edbmath.Max(0, Count - (Value ?? "").Length);
                    if (((Value ?? "").Length > 0) && (FMemory != null))
                    {
                        Array.Copy((Array) edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Value), 0, (Array) FMemory, FPosition, 
                            edbmath.Units.edbmath.Min(Count, (Value ?? "").Length) << 1);
                    }
                    if (d > 0)
                    {
                        s = new string(' ', d);
                        // The padding starts right after the encoded Value, at the offset
                        // Value.Length*2.
                        Array.Copy((Array) edbtype.Units.edbtype.EDBTextEncoding.GetBytes(s), 0, (Array) FMemory, FPosition + ((Value ?? "").Length << 1), 
                            d << 1);
                    }
                }
                else
                {
                    if (((Value ?? "").Length > 0) && (FMemory != null))
                    {
                        Array.Copy((Array) edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Value), 0, (Array) FMemory, FPosition, l);
                    }
                }
                FPosition += l;
            }
        }

        /// <summary>
        /// Count 0 uses Value's length. CheckWrite reserves room for the prefix and the text at
        /// once, so writing the prefix inside does not grow the buffer again. The prefix holds the
        /// character count, and Count*2 bytes of encoded text follow.
        /// </summary>
        public void WriteString(string Value, [DefaultParameterValue(0)] int Count, [DefaultParameterValue(false)] bool WordSized)
        {
            int l;
            if (Count == 0)
            {
                Count = (Value ?? "").Length;
            }
            l = Count << 1;
            if (!WordSized) {
                CheckWrite(4 + l);
                WriteInteger((int) Count);
            } else {
                CheckWrite(2 + l);
                WriteWord((ushort) Count);
            }
            if (((Value ?? "").Length > 0) && (FMemory != null))
            {
                Array.Copy((Array) edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Value), 0, (Array) FMemory, FPosition, l);
            }
            FPosition += l;
        }

        /// <summary>
        /// Writes exactly Count bytes: Value is cut to Count or padded with zero bytes. Example: a
        /// 3-byte Value with Count 5 writes the 3 bytes, then 2 zeros.
        /// </summary>
        public void WriteFixedBytes(byte[] Value, [DefaultParameterValue(0)] int Count)
        {
            int l;
            if (Count > 0)
            {
                CheckWrite(Count);
                if (((Value != null) ? Value.Length : 0) != Count)
                {
                    l = edbmath.Units.edbmath.Max(0, Count - ((Value != null) ? Value.Length : 0));
                    if (Value != null && FMemory != null)
                    {
                        Array.Copy((Array) Value, 0, (Array) FMemory, FPosition, 
                            edbmath.Units.edbmath.Min(Count, (Value != null) ? Value.Length : 0));
                    }
                    if (l > 0)
                    {
                        Array.Clear((Array) FMemory, FPosition + ((Value != null) ? Value.Length : 0), l);
                    }
                }
                else
                {
                    if ((Value != null) && (FMemory != null))
                    {
                        Array.Copy((Array) Value, 0, (Array) FMemory, FPosition, Count);
                    }
                }
                FPosition += Count;
            }
        }

        /// <summary>
        /// Writes a length prefix (4 bytes, or 2 when WordSized), then Count bytes from Value. This
        /// is the layout ReadBytes expects.
        /// </summary>
        public void WriteBytes(byte[] Value, [DefaultParameterValue(0)] int Count, [DefaultParameterValue(false)] bool WordSized)
        {
            if (Count == 0)
            {
                Count = ((Value != null) ? Value.Length : 0);
            }
            if (!WordSized) {
                CheckWrite(4 + Count);
                WriteInteger((int) Count);
            } else {
                CheckWrite(2 + Count);
                WriteWord((ushort) Count);
            }
            if (Value != null && FMemory != null)
            {
                Array.Copy((Array) Value, 0, (Array) FMemory, FPosition, Count);
            }
            FPosition += Count;
        }

        /// <summary>
        /// Indexes FMemory directly, relying on CheckWrite to have made the size cover the cursor.
        /// </summary>
        public void WriteByte(byte Value)
        {
            CheckWrite(1);
            FMemory[FPosition] = Value;
            ++FPosition;
        }

        public void WriteBoolean(bool Value)
        {
            CheckWrite(1);
            if (Value)
            {
                FMemory[FPosition] = 1;
            }
            else
            {
                FMemory[FPosition] = 0;
            }
            ++FPosition;
        }

        /// <summary>
        /// Each fixed-width writer grows through CheckWrite, then copies the BitConverter bytes in
        /// machine order.
        /// </summary>
        public void WriteSmallInt(short Value)
        {
            CheckWrite(2);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 2);
            FPosition += 2;
        }

        public void WriteWord(ushort Value)
        {
            CheckWrite(2);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 2);
            FPosition += 2;
        }

        public virtual void WriteInteger(int Value)
        {
            CheckWrite(4);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 4);
            FPosition += 4;
        }

        public void WriteLongWord(uint Value)
        {
            CheckWrite(4);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 4);
            FPosition += 4;
        }

        public void WriteLargeInt(long Value)
        {
            CheckWrite(8);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 8);
            FPosition += 8;
        }

        public void WriteDouble(double Value)
        {
            CheckWrite(8);
            Array.Copy((Array) System.BitConverter.GetBytes(Value), 0, (Array) FMemory, FPosition, 8);
            FPosition += 8;
        }

        /// <summary>
        /// Currency.ToBytes supplies the bytes that ReadCurrency turns back with
        /// Currency.FromBytes.
        /// </summary>
        public unsafe void WriteCurrency(Currency Value)
        {
            CheckWrite(sizeof(Currency));
            Array.Copy((Array) Currency.ToBytes(Value), 0, (Array) FMemory, FPosition, sizeof(Currency));
            FPosition += sizeof(Currency);
        }
    }
}
