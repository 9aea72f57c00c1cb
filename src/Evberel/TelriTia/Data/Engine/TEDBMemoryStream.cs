/*
 * Keeps a growable in-memory byte buffer with a cursor and exposes it through the TEDBStream
 * contract, with typed read and write helpers on top. The four fields FMemory, FSize, FCapacity
 * and FPosition are the shared state every method works from: FSize is the logical length,
 * FCapacity the allocated length, and FPosition the cursor. Writes first call CheckWrite, which
 * calls SetSize and then SetCapacity to enlarge the array, and only then copy bytes and advance
 * the cursor. Reads clamp to FSize - FPosition and return zero, false or an empty value when too
 * few bytes remain. Text is encoded according to FCharacterSet. Encrypt and Decrypt need
 * InitEncryption to have keyed FBlowfish first.
 */
using System;

using Borland.Delphi;

using Evberel.TelriTia.Data.Engine.Units;

using System.IO;

using System.Text;
using System.Drawing;
namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// The Position setter and Seek assign FPosition without clamping, while SetPosition and
    /// SetSize keep it between 0 and FSize; code that uses the property or Seek must keep the
    /// cursor in range itself.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
    public class TEDBMemoryStream : TEDBStream, IDisposable
    {
        /// <summary>
        /// Class-reference object for the stream: FClassParent links it to the base class reference
        /// zo, and Create builds a fresh stream for a given character set.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class cy : TEDBStream.cx
        {
            /// <summary>
            /// Single shared instance, assigned once by the static constructor below.
            /// </summary>
            public static TEDBMemoryStream.cy zp;

            public cy()
                : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBMemoryStream).TypeHandle;
                this.FClassParent = TEDBStream.cx.zo;
            }

            /// <summary>
            /// Creates zp first, then forces TEDBMemoryStream's own static constructor to run,
            /// which in turn runs edbcommon's.
            /// </summary>
            static cy()
            {
                TEDBMemoryStream.cy.zp = new TEDBMemoryStream.cy();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMemoryStream).TypeHandle);
            }

            /// <summary>
            /// Returns the stream typed as Object, so callers must cast it to TEDBMemoryStream.
            /// </summary>
            public virtual Object Create(int CharacterSetToUse)
            {
                Object Result = new TEDBMemoryStream(CharacterSetToUse);
                return Result;
            }
        }

        /// <summary>
        /// Runs edbcommon's static constructor before any instance exists, so its static members
        /// used by SetCapacity and CalculateCRC32 are initialized first.
        /// </summary>
        static TEDBMemoryStream()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
        }

        /// <summary>
        /// Only 0 and 1 are handled by the string and char methods; any other value falls through
        /// their switches without encoding any text.
        /// </summary>
        internal int FCharacterSet;
        /// <summary>
        /// Replaced, not grown in place, on every capacity change, so an array taken earlier from
        /// the Memory property can go stale after a later write.
        /// </summary>
        internal byte[] FMemory;
        /// <summary>
        /// Granularity handed to edbcommon.BlockOffset when capacity is computed; the constructor
        /// sets it to 8.
        /// </summary>
        internal int FBlockSize;
        internal int FSize;
        internal int FPosition;
        internal int FCapacity;
        /// <summary>
        /// When false, SetCapacity never reduces a positive allocation, so setting a smaller size
        /// keeps the larger array.
        /// </summary>
        internal bool FShrinkAllowed;
        /// <summary>
        /// Created by the constructor and released by Dispose; keyed by InitEncryption.
        /// </summary>
        internal TEDBBlowfish FBlowfish;
        protected internal bool Disposed_;

        /// <summary>
        /// Returns a new array of NewLength (negative is treated as 0) holding the common prefix of
        /// Source; e.g. Source of 5 bytes and NewLength 3 keeps the first 3, while NewLength 8
        /// keeps all 5 followed by 3 zero bytes.
        /// </summary>
        private static byte[] ResizeBytes(byte[] Source, int NewLength)
        {
            byte[] Result = new byte[NewLength < 0 ? 0 : NewLength];
            if ((NewLength > 0) && (Source != null))
                System.Array.Copy(Source, 0, Result, 0, Math.Min(Source.Length, NewLength));
            return Result;
        }

        /// <summary>
        /// The target is first passed through BlockOffset with FBlockSize. A positive result larger
        /// than FCapacity reallocates and zeroes the added tail. A smaller one reallocates only
        /// when shrinking is allowed, and then also trims FSize to Value. A result of zero or less
        /// empties the array, and FCapacity and FSize take Value itself.
        /// </summary>
        internal void SetCapacity(int Value)
        {
            int NewCapacity = edbcommon.BlockOffset(Value, FBlockSize);
            if (NewCapacity > 0)
            {
                if (NewCapacity > FCapacity)
                {
                    FMemory = ResizeBytes(FMemory, NewCapacity);
                    System.Array.Clear(FMemory, FCapacity, NewCapacity - FCapacity);
                    FCapacity = NewCapacity;
                }
                else if (FShrinkAllowed && (NewCapacity < FCapacity))
                {
                    FMemory = ResizeBytes(FMemory, NewCapacity);
                    FCapacity = NewCapacity;
                    // Keeps the logical length inside the shrunken allocation.
                    if (FSize > Value)
                        FSize = Value;
                }
            }
            else
            {
                FMemory = ResizeBytes(FMemory, NewCapacity);
                FCapacity = Value;
                FSize = Value;
            }
        }

        /// <summary>
        /// Goes negative when the cursor has been moved past FSize through the Position property or
        /// Seek.
        /// </summary>
        internal int GetAvailable()
        {
            int Result = FSize - FPosition;
            return Result;
        }

        /// <summary>
        /// Grows the logical size, not only the capacity, so written bytes are always inside FSize;
        /// it never shrinks. E.g. FPosition 10, FSize 12 and Count 4 give SetSize(14).
        /// </summary>
        internal void CheckWrite(int Count)
        {
            int LBytesRequired = FPosition + Count;
            if (LBytesRequired > FSize)
                SetSize(LBytesRequired);
        }

        protected internal override long GetPosition()
        {
            long Result = FPosition;
            return Result;
        }

        /// <summary>
        /// Clamps to the range 0 to FSize; e.g. with FSize 20, a Value of 25 gives 20 and a Value
        /// of -3 gives 0.
        /// </summary>
        protected internal override void SetPosition([System.Runtime.InteropServices.In]
		long Value)
        {
            if (Value < 0)
                FPosition = 0;
            else if (Value < FSize)
                FPosition = (int)Value;
            else
                FPosition = FSize;
        }

        protected internal override long GetSize()
        {
            long Result = FSize;
            return Result;
        }

        /// <summary>
        /// Capacity is adjusted before FSize is assigned, so the array can hold the new length. The
        /// long is cast to int.
        /// </summary>
        protected internal override void SetSize([System.Runtime.InteropServices.In]
		long Value)
        {
            if (Value != FSize)
            {
                SetCapacity((int)Value);
                FSize = (int)Value;
            }
            // Pulls the cursor back when the stream is shortened; e.g. FPosition 30 and
            // SetSize(16) leave FPosition at 16.
            if (FPosition > FSize)
                FPosition = FSize;
        }

        /// <summary>
        /// No array is allocated here; FMemory stays null until the first SetSize or write.
        /// </summary>
        public TEDBMemoryStream(int CharacterSetToUse)
            : base()
        {
            FCharacterSet = CharacterSetToUse;
            FBlockSize = 8;
            FBlowfish = new TEDBBlowfish();
        }

        /// <summary>
        /// Guarded by Disposed_, so a second call does nothing; only the cipher is released and
        /// FMemory is left as it is.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                Object temp0 = FBlowfish;
                edbcommon.FreeAndNil(ref temp0);
                FBlowfish = temp0 as TEDBBlowfish;
                Disposed_ = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int CharacterSet
        {
            get
            {
                int Result = FCharacterSet;
                return Result;
            }
        }

        /// <summary>
        /// The setter stores the value directly, without the clamping that SetPosition applies.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Position
        {
            get
            {
                int Result = FPosition;
                return Result;
            }

            set
            {
                FPosition = value;
            }
        }

        /// <summary>
        /// The setter goes through SetCapacity, so BlockOffset, the shrink rule and the possible
        /// trimming of FSize all apply.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Capacity
        {
            get
            {
                int Result = FCapacity;
                return Result;
            }

            set
            {
                SetCapacity(value);
            }
        }

        /// <summary>
        /// A change only affects later capacity calculations; the current allocation is not
        /// touched.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int BlockSize
        {
            get
            {
                int Result = FBlockSize;
                return Result;
            }

            set
            {
                FBlockSize = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ShrinkAllowed
        {
            get
            {
                bool Result = FShrinkAllowed;
                return Result;
            }

            set
            {
                FShrinkAllowed = value;
            }
        }

        /// <summary>
        /// Gives the live backing array; its Length is the capacity, so bytes past FSize are unused
        /// tail.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public byte[] Memory
        {
            get
            {
                byte[] Result = FMemory;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Available
        {
            get
            {
                int Result = GetAvailable();
                return Result;
            }
        }

        // Methods
        public override uint CalculateCRC32([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            // Runs a register that starts at all ones over bytes from index 0, not from FPosition.
            // Each step shifts the register right 8 bits and XORs in the table entry chosen by the
            // data byte XOR the register's low byte. A Count of 0 means the whole FSize. The
            // register is returned as it stands, with no final XOR applied here.
            uint Result = uint.MaxValue;
            int LCount;
            if (Count == 0)
                LCount = FSize;
            else
                LCount = Count;
            for (int LIndex = 0; LIndex < LCount; LIndex++)
                Result = (Result >> 8) ^ edbcommon.CRC32Table[FMemory[LIndex] ^ ((int)Result & 255)];
            return Result;
        }

        /// <summary>
        /// SetSize(0) also moves the cursor to 0 through its clamp.
        /// </summary>
        public void Truncate()
        {
            SetSize(0);
        }

        /// <summary>
        /// Zeroes Count bytes from the cursor and steps past them without changing FSize; a Count
        /// of 0 means everything up to FSize.
        /// </summary>
        public void Clear([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = Available;
            if (FMemory != null)
                System.Array.Clear(FMemory, (int)FPosition, (int)Count);
            FPosition += Count;
        }

        /// <summary>
        /// Offsets are cast to int and not clamped; e.g. with FSize 100, orEnd and Offset -8 put
        /// the cursor at 92.
        /// </summary>
        public override long Seek([System.Runtime.InteropServices.In]
		long Offset, TEDBStreamOrigin Origin)
        {
            switch (Origin)
            {
                case TEDBStreamOrigin.orBeginning:
                    {
                        FPosition = (int)Offset;
                        break;
                    }

                case TEDBStreamOrigin.orCurrent:
                    {
                        FPosition = FPosition + (int)Offset;
                        break;
                    }

                case TEDBStreamOrigin.orEnd:
                    {
                        FPosition = FSize + (int)Offset;
                        break;
                    }
            }
            long Result = FPosition;
            return Result;
        }

        /// <summary>
        /// Copies the smaller of Count and the remaining bytes into Buffer at Offset and advances
        /// by that amount; e.g. FSize 10, FPosition 7 and Count 5 copy 3 bytes and return 3. A
        /// Count of 0 or less, or no remaining bytes, returns 0.
        /// </summary>
        public override int Read(ref byte[] Buffer, int Offset, int Count)
        {
            int Result,
                LBytesAvailable;
            if ((Count > 0) && ((LBytesAvailable = FSize - FPosition) > 0))
            {
                if (LBytesAvailable > Count)
                    LBytesAvailable = Count;
                System.Buffer.BlockCopy(FMemory, (int)FPosition, (byte[])Buffer, (int)Offset, (int)LBytesAvailable);
                FPosition += LBytesAvailable;
            }
            else
            {
                LBytesAvailable = 0;
            }
            Result = LBytesAvailable;
            return Result;
        }

        /// <summary>
        /// CheckWrite grows the stream before copying. The cursor and the result advance by Count
        /// even when Buffer is null, in which case the covered bytes are left as they were.
        /// </summary>
        public override int Write([System.Runtime.InteropServices.In] byte[] Buffer, int Offset, int Count)
        {
            int Result;
            CheckWrite(Count);
            if ((Count > 0) && (Buffer != null) && (FMemory != null))
                System.Buffer.BlockCopy((byte[])Buffer, (int)Offset, FMemory, (int)FPosition, (int)Count);
            FPosition += Count;
            Result = Count;
            return Result;
        }

        /// <summary>
        /// Copies into Destination's array at its cursor without growing it or moving either
        /// cursor, so Destination must already have room; a Count of 0 means all of Available.
        /// </summary>
        public void MoveTo(TEDBMemoryStream Destination, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = Available;
            if (Count > 0)
                System.Buffer.BlockCopy(FMemory, (int)FPosition, Destination.FMemory, (int)Destination.FPosition, (int)Count);
        }

        /// <summary>
        /// Shifts the bytes from FPosition up to UsedSize upward by Count to open a gap at the
        /// cursor; e.g. FPosition 4, UsedSize 10 and Count 3 move bytes 4..9 to 7..12. The gap
        /// keeps its old bytes, and FSize is unchanged, so the capacity must already cover UsedSize
        /// + Count.
        /// </summary>
        public void InsertSpace(int Count, int UsedSize)
        {
            if ((Count > 0) && (UsedSize - FPosition > 0))
                System.Buffer.BlockCopy(FMemory, (int)FPosition, FMemory, (int)FPosition + Count, (int)UsedSize - FPosition);
        }

        /// <summary>
        /// Copies Count bytes from the cursor to MovePos inside the same array; neither FPosition
        /// nor FSize changes.
        /// </summary>
        public void MoveSpace(int Count, int MovePos)
        {
            if (Count > 0)
                System.Buffer.BlockCopy(FMemory, (int)FPosition, FMemory, (int)MovePos, (int)Count);
        }

        /// <summary>
        /// Closes a gap of Count bytes at the cursor and zeroes the freed tail; e.g. FPosition 2,
        /// Count 3 and UsedSize 10 move bytes 5..9 to 2..6, then clear bytes 7..9.
        /// </summary>
        public void DeleteSpace(int Count, int UsedSize)
        {
            if (Count > 0)
            {
                System.Buffer.BlockCopy(FMemory, (int)FPosition + Count, FMemory, (int)FPosition, (int)UsedSize - (FPosition + Count));
                System.Array.Clear(FMemory, (int)UsedSize - Count, (int)Count);
            }
        }

        /// <summary>
        /// Reads from Stream straight into FMemory at the cursor without growing this stream. A
        /// Count of 0 means the smaller of the room left here and the bytes left in Stream. The
        /// cursor advances by the number actually read.
        /// </summary>
        public int CopyFromStream(TEDBStream Stream, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            int Result = 0;
            if (Count == 0)
                Count = (int)edbmath.Min((long)(FSize - FPosition), Stream.Size - Stream.Position);
            if (Count != 0)
            {
                Result = Stream.Read(ref FMemory, FPosition, Count);
                FPosition += Result;
            }
            return Result;
        }

        /// <summary>
        /// A Count of 0 rewinds Stream and loads all of it. The stream is enlarged when needed but
        /// never shrunk. Data always lands at offset 0, and FPosition is not changed.
        /// </summary>
        public int LoadFromStream(TEDBStream Stream, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            int Result = 0;
            if (Count == 0)
            {
                Stream.Position = 0;
                Count = (int)Stream.Size;
            }
            if (Count > FSize)
                SetSize(Count);
            if (Count != 0)
                Result = Stream.Read(ref FMemory, 0, Count);
            return Result;
        }

        /// <summary>
        /// Writes from the cursor, by default everything up to FSize, and advances by what Stream
        /// reports as written.
        /// </summary>
        public int CopyToStream(TEDBStream Stream, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = FSize - FPosition;
            int Result = Stream.Write(FMemory, FPosition, Count);
            FPosition += Result;
            return Result;
        }

        /// <summary>
        /// Writes from offset 0, by default all of FSize, and leaves the cursor untouched.
        /// </summary>
        public int SaveToStream(TEDBStream Stream, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = FSize;
            int Result = Stream.Write(FMemory, 0, Count);
            return Result;
        }

        /// <summary>
        /// Keys the cipher with the digest bytes and a length of 16; this must be called before
        /// Encrypt or Decrypt.
        /// </summary>
        public void InitEncryption(TEDBDigest PasswordDigest)
        {
            FBlowfish.Init(PasswordDigest.AsBytes, 16, null);
        }

        /// <summary>
        /// Encrypts in place in 8-byte blocks from the cursor, advancing 8 per block. A trailing
        /// part of Count shorter than 8 is neither encrypted nor passed over; e.g. a Count of 20
        /// handles 16 bytes and moves the cursor by 16.
        /// </summary>
        public void Encrypt([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = Available;
            try
            {
                int LBlocks = Count / 8;
                for (int LBlock = 0; LBlock < LBlocks; LBlock++)
                {
                    FBlowfish.Encrypt(ref FMemory, FPosition);
                    FPosition += 8;
                }
            }
            finally
            {
                // Runs in finally, so the cipher is reset even if a block throws, and the next
                // call starts from a fresh state.
                FBlowfish.Reset();
            }
        }

        /// <summary>
        /// Mirrors Encrypt block for block, so the same start position and Count must be used to
        /// restore the plaintext.
        /// </summary>
        public void Decrypt([System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count)
        {
            if (Count == 0)
                Count = Available;
            try
            {
                int LBlocks = Count / 8;
                for (int LBlock = 0; LBlock < LBlocks; LBlock++)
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
        /// Count is in characters: ANSI reads one byte per character, Unicode two. The read is
        /// clamped to the bytes left; e.g. a Unicode Count of 5 with 6 bytes left decodes 6 bytes,
        /// which is 3 characters. With nothing left, the result is an empty string. For other
        /// character sets, Value and the cursor stay unchanged.
        /// </summary>
        public void ReadFixedString(ref string Value, int Count, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int CodePage)
        {
            int LBytesAvailable = 0;
            switch (FCharacterSet)
            {
                case 0: // ANSI
                    {
                        LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, Count));
                        if (LBytesAvailable > 0)
                            Value = Encoding.GetEncoding(CodePage).GetString(FMemory, (int)FPosition, (int)LBytesAvailable);
                        else
                            Value = "";
                        break;
                    }

                case 1: // Unicode
                    {
                        LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, Count << 1));
                        if (LBytesAvailable > 0)
                            Value = Encoding.Unicode.GetString(FMemory, (int)FPosition, (int)LBytesAvailable);
                        else
                            Value = "";
                        break;
                    }
            }
            FPosition += LBytesAvailable;
        }

        /// <summary>
        /// Reads a character-count prefix, 4 bytes or 2 bytes when WordSized, then decodes as
        /// ReadFixedString does. The caller must use the same WordSized value the writer used. For
        /// other character sets the prefix is still consumed, but Value is not assigned.
        /// </summary>
        public void ReadString(ref string Value, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)]
		bool WordSized, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int CodePage)
        {
            int Count, LBytesAvailable;
            if (!WordSized)
                Count = ReadInteger();
            else
                Count = ReadWord();
            LBytesAvailable = 0;
            switch (FCharacterSet)
            {
                case 0: // ANSI
                    {
                        LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, Count));
                        if (LBytesAvailable > 0)
                            Value = Encoding.GetEncoding(CodePage).GetString(FMemory, (int)FPosition, (int)LBytesAvailable);
                        else
                            Value = "";
                        break;
                    }

                case 1: // Unicode
                    {
                        LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, Count << 1));
                        if (LBytesAvailable > 0)
                            Value = Encoding.Unicode.GetString(FMemory, (int)FPosition, (int)LBytesAvailable);
                        else
                            Value = "";
                        break;
                    }
            }
            FPosition += LBytesAvailable;
        }

        /// <summary>
        /// ANSI casts the raw byte to a char without using a code page; Unicode reads 2 bytes. At
        /// the end of the data, 0 is returned.
        /// </summary>
        public char ReadChar()
        {
            char Result = (char)0;
            switch (FCharacterSet)
            {
                case 0: // ANSI
                    {
                        Result = (char)ReadByte();
                        break;
                    }

                case 1: // Unicode
                    {
                        Result = (char)ReadWord();
                        break;
                    }
            }
            return Result;
        }

        /// <summary>
        /// Value is resized to the bytes actually available, so a short read yields a shorter array
        /// rather than padding.
        /// </summary>
        public void ReadFixedBytes(ref byte[] Value, int Count)
        {
            int LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, Count));
            Value = ResizeBytes(Value, LBytesAvailable);
            if (LBytesAvailable > 0)
                System.Buffer.BlockCopy(FMemory, (int)FPosition, (byte[])Value, 0, (int)LBytesAvailable);
            FPosition += LBytesAvailable;
        }

        /// <summary>
        /// The length prefix is clamped between 0 and the bytes left, so a negative or oversized
        /// prefix gives an empty or shortened array.
        /// </summary>
        public void ReadBytes(ref byte[] Value, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)]
		bool WordSized)
        {
            int LBytesAvailable;
            if (!WordSized)
                LBytesAvailable = ReadInteger();
            else
                LBytesAvailable = ReadWord();
            LBytesAvailable = (int)edbmath.Max(0, edbmath.Min(FSize - FPosition, LBytesAvailable));
            Value = ResizeBytes(Value, LBytesAvailable);
            if (LBytesAvailable > 0)
                System.Buffer.BlockCopy(FMemory, (int)FPosition, (byte[])Value, 0, (int)LBytesAvailable);
            FPosition += LBytesAvailable;
        }

        /// <summary>
        /// Like the other fixed-size readers below, this returns a zero value and leaves the cursor
        /// in place when too few bytes remain.
        /// </summary>
        public byte ReadByte()
        {
            byte Result = 0;
            if (FSize - FPosition >= 1)
            {
                Result = FMemory[FPosition];
                FPosition++;
            }
            return Result;
        }

        /// <summary>
        /// Any nonzero byte reads as true, which is more lenient than WriteBoolean, which only
        /// writes 1 or 0.
        /// </summary>
        public bool ReadBoolean()
        {
            bool Result = false;
            if (FSize - FPosition >= 1)
            {
                if (FMemory[FPosition] > 0)
                    Result = true;
                FPosition++;
            }
            return Result;
        }

        public short ReadSmallInt()
        {
            short Result = 0;
            if (FSize - FPosition >= 2)
            {
                // BitConverter decodes in the machine's byte order, which matches what
                // WriteSmallInt stores.
                Result = BitConverter.ToInt16(FMemory, FPosition);
                FPosition += 2;
            }
            return Result;
        }

        public ushort ReadWord()
        {
            ushort Result = 0;
            if (FSize - FPosition >= 2)
            {
                Result = BitConverter.ToUInt16(FMemory, FPosition);
                FPosition += 2;
            }
            return Result;
        }

        public virtual int ReadInteger()
        {
            int Result = 0;
            if (FSize - FPosition >= 4)
            {
                Result = BitConverter.ToInt32(FMemory, FPosition);
                FPosition += 4;
            }
            return Result;
        }

        public virtual uint ReadLongWord()
        {
            uint Result = (uint)0;
            if (FSize - FPosition >= 4)
            {
                Result = BitConverter.ToUInt32(FMemory, FPosition);
                FPosition += 4;
            }
            return Result;
        }

        public long ReadLargeInt()
        {
            long Result = 0;
            if (FSize - FPosition >= 8)
            {
                Result = BitConverter.ToInt64(FMemory, FPosition);
                FPosition += 8;
            }
            return Result;
        }

        public double ReadDouble()
        {
            double Result = 0;
            if (FSize - FPosition >= 8)
            {
                Result = BitConverter.ToDouble(FMemory, FPosition);
                FPosition += 8;
            }
            return Result;
        }

        /// <summary>
        /// Copies the bytes into a temporary array of sizeof(Currency) because Currency.FromBytes
        /// takes an array starting at index 0.
        /// </summary>
        public unsafe Currency ReadCurrency()
        {
            Currency Result = (Currency)0;
            if (FSize - FPosition >= sizeof(Currency))
            {
                byte[] LValue = new byte[sizeof(Currency)];
                System.Buffer.BlockCopy(FMemory, (int)FPosition, LValue, 0, sizeof(Currency));
                Result = Currency.FromBytes(LValue);
                FPosition += sizeof(Currency);
            }
            return Result;
        }

        /// <summary>
        /// Writes exactly Count characters: a longer Value is cut to Count, and a shorter one is
        /// padded with spaces encoded the same way. E.g. ANSI with Count 6 and "abc" writes "abc"
        /// followed by 3 spaces and advances 6 bytes, while Unicode advances Count × 2. A Count of
        /// 0 or less writes nothing.
        /// </summary>
        public void WriteFixedString([System.Runtime.InteropServices.In] string Value, int Count, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int CodePage)
        {
            int LBytesToWrite,
                LCharsRequired;
            string LValue;
            if (Count > 0)
            {
                LBytesToWrite = 0;
                switch (FCharacterSet)
                {
                    case 0: // ANSI
                        {
                            LBytesToWrite = Count;
                            CheckWrite(LBytesToWrite);
                            // The ANSI path counts one byte per character, so the padding offset
                            // and the cursor step both equal character counts.
                            if ((Value?.Length ?? 0) != Count)
                            {
                                LCharsRequired = (int)edbmath.Max(0, Count - (Value?.Length ?? 0));
                                if (!string.IsNullOrEmpty(Value) && (FMemory != null))
                                    Encoding.GetEncoding(CodePage).GetBytes(Value, 0, (int)edbmath.Min(Count, Value?.Length ?? 0), FMemory, (int)FPosition);
                                if (LCharsRequired > 0)
                                {
                                    LValue = new string(' ', LCharsRequired);
                                    Encoding.GetEncoding(CodePage).GetBytes(LValue, 0, (int)LCharsRequired, FMemory, (int)FPosition + (Value?.Length ?? 0));
                                }
                            }
                            else if (!string.IsNullOrEmpty(Value) && FMemory != null)
                            {
                                Encoding.GetEncoding(CodePage).GetBytes(Value, 0, Count, FMemory, (int)FPosition);
                            }
                            break;
                        }

                    case 1: // Unicode
                        {
                            LBytesToWrite = Count << 1;
                            CheckWrite(LBytesToWrite);
                            if ((Value?.Length ?? 0) != Count)
                            {
                                LCharsRequired = (int)edbmath.Max(0, Count - (Value?.Length ?? 0));
                                if (!string.IsNullOrEmpty(Value) && (FMemory != null))
                                    Encoding.Unicode.GetBytes(Value, 0, (int)edbmath.Min(Count, Value?.Length ?? 0), FMemory, (int)FPosition);
                                if (LCharsRequired > 0)
                                {
                                    LValue = new string(' ', LCharsRequired);
                                    Encoding.Unicode.GetBytes(LValue, 0, (int)LCharsRequired, FMemory, (int)FPosition + ((Value?.Length ?? 0) << 1));
                                }
                            }
                            else if (!string.IsNullOrEmpty(Value) && FMemory != null)
                            {
                                Encoding.Unicode.GetBytes(Value, 0, Count, FMemory, (int)FPosition);
                            }
                            break;
                        }
                }
                FPosition = FPosition + LBytesToWrite;
            }
        }

        /// <summary>
        /// A Count of 0 takes Value's length. CheckWrite reserves the prefix and the text together
        /// before the prefix is written, so the prefix write's own CheckWrite does not grow the
        /// stream again. The prefix holds characters, not bytes; e.g. Unicode "hi" without
        /// WordSized writes a 4-byte prefix of 2 and then 4 bytes.
        /// </summary>
        public void WriteString([System.Runtime.InteropServices.In] string Value, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)]
		bool WordSized, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int CodePage)
        {
            if (Count == 0)
                Count = Value?.Length ?? 0;
            int LBytesToWrite = 0;
            switch (FCharacterSet)
            {
                case 0: // ANSI
                    {
                        LBytesToWrite = Count;
                        if (!WordSized)
                        {
                            CheckWrite(4 + LBytesToWrite);
                            WriteInteger(Count);
                        }
                        else
                        {
                            CheckWrite(2 + LBytesToWrite);
                            // The cast to ushort wraps counts above 65535.
                            WriteWord((ushort)Count);
                        }
                        if ((Value?.Length ?? 0) > 0 && FMemory != null)
                        {
                            // In the ANSI path, the cursor advances by the byte count GetBytes
                            // returns; when Value is empty it advances by Count.
                            LBytesToWrite = Encoding.GetEncoding(CodePage).GetBytes(Value, 0, Count, FMemory, (int)FPosition);
                        }
                        break;
                    }

                case 1: // Unicode
                    {
                        LBytesToWrite = Count << 1;
                        if (!WordSized)
                        {
                            CheckWrite(4 + LBytesToWrite);
                            WriteInteger(Count);
                        }
                        else
                        {
                            CheckWrite(2 + LBytesToWrite);
                            WriteWord((ushort)Count);
                        }
                        if ((Value?.Length ?? 0) > 0 && FMemory != null)
                        {
                            Encoding.Unicode.GetBytes(Value, 0, Count, FMemory, (int)FPosition);
                        }
                        break;
                    }
            }
            FPosition += LBytesToWrite;
        }

        /// <summary>
        /// ANSI keeps only the low byte of the char; Unicode writes its 2 bytes.
        /// </summary>
        public void WriteChar(char Value)
        {
            switch (FCharacterSet)
            {
                case 0: // ANSI
                    {
                        WriteByte((byte)Value);
                        break;
                    }

                case 1: // Unicode
                    {
                        WriteWord((ushort)Value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes exactly Count bytes: a longer Value is cut and a shorter one is zero-padded; e.g.
        /// Count 8 with 5 bytes copies 5 and clears 3.
        /// </summary>
        public void WriteFixedBytes([System.Runtime.InteropServices.In] byte[] Value, int Count)
        {
            if (Count > 0)
            {
                CheckWrite(Count);
                if ((Value?.Length ?? 0) != Count)
                {
                    int LBytesRequired = (int)edbmath.Max(0, Count - (Value?.Length ?? 0));
                    if (Value != null && (Value.Length > 0 && FMemory != null))
                        System.Buffer.BlockCopy(Value, 0, FMemory, (int)FPosition, (int)edbmath.Min(Count, Value?.Length ?? 0));
                    if (LBytesRequired > 0)
                        System.Array.Clear(FMemory, (int)FPosition + (Value?.Length ?? 0), (int)LBytesRequired);
                }
                else if (Value != null && (Value.Length > 0 && FMemory != null))
                {
                    System.Buffer.BlockCopy(Value, 0, FMemory, (int)FPosition, (int)Count);
                }
                FPosition += Count;
            }
        }

        /// <summary>
        /// The length prefix is written even when Value is null; a null Value with a positive Count
        /// still advances the cursor past bytes that are left as they were.
        /// </summary>
        public void WriteBytes([System.Runtime.InteropServices.In] byte[] Value, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)]
		int Count, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)]
		bool WordSized)
        {
            if (Count == 0)
                Count = Value?.Length ?? 0;
            if (!WordSized)
            {
                CheckWrite(4 + Count);
                WriteInteger(Count);
            }
            else
            {
                CheckWrite(2 + Count);
                WriteWord((ushort)Count);
            }
            if (Count > 0 && (Value != null && FMemory != null))
                System.Buffer.BlockCopy(Value, 0, FMemory, (int)FPosition, (int)Count);
            FPosition += Count;
        }

        /// <summary>
        /// CheckWrite runs first, so FMemory is allocated and large enough before indexing.
        /// </summary>
        public void WriteByte(byte Value)
        {
            CheckWrite(1);
            FMemory[FPosition] = Value;
            FPosition++;
        }

        public void WriteBoolean(bool Value)
        {
            CheckWrite(1);
            if (Value)
                FMemory[FPosition] = 1;
            else
                FMemory[FPosition] = 0;
            FPosition++;
        }

        /// <summary>
        /// This and the following writers copy BitConverter's machine-order bytes, which the
        /// matching Read methods decode.
        /// </summary>
        public void WriteSmallInt(short Value)
        {
            CheckWrite(2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 2);
            FPosition += 2;
        }

        public void WriteWord(ushort Value)
        {
            CheckWrite(2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 2);
            FPosition += 2;
        }

        public virtual void WriteInteger(int Value)
        {
            CheckWrite(4);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 4);
            FPosition += 4;
        }

        public virtual void WriteLongWord(uint Value)
        {
            CheckWrite(4);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 4);
            FPosition += 4;
        }

        public void WriteLargeInt([System.Runtime.InteropServices.In] long Value)
        {
            CheckWrite(8);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 8);
            FPosition += 8;
        }

        public void WriteDouble([System.Runtime.InteropServices.In] double Value)
        {
            CheckWrite(8);
            System.Buffer.BlockCopy(BitConverter.GetBytes(Value), 0, FMemory, (int)FPosition, 8);
            FPosition += 8;
        }

        /// <summary>
        /// sizeof(Currency) sets both the room reserved and the cursor step, matching ReadCurrency.
        /// </summary>
        public unsafe void WriteCurrency([System.Runtime.InteropServices.In] Currency Value)
        {
            CheckWrite(sizeof(Currency));
            System.Buffer.BlockCopy(Currency.ToBytes(Value), 0, FMemory, (int)FPosition, sizeof(Currency));
            FPosition += sizeof(Currency);
        }
    }
}
