/*
 * Supports the compression manager with Adler-32 checksums, a resizable byte buffer readable as
 * 16-bit words, and a ten-level table of deflate tuning values. TEDBConfigTable fills one
 * TEDBConfigData per compression level and binds each one to a delegate that calls the manager's
 * stored, fast or slow deflate routine. TEDBMultiArray owns a byte array whose size is set through
 * Size and can be read byte-wise through AsBytes or word-wise through its indexer. TEDBAdler keeps
 * a running checksum across repeated Calculate calls over buffers or streams, and Reset sets the
 * starting value. The two enums list the states of the inflate block and code decoders.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Runtime.InteropServices;
    using Evberel.TelriTia.Data;
    using Evberel.TelriTia.Data.Engine;
    using Evberel.TelriTia.Data.Engine.Units;

    using Borland.Delphi;

    /// <summary>
    /// The delegate form for a per-level deflate routine; it receives the manager whose routine
    /// runs.
    /// </summary>
    public delegate void TEDBCompressMethod(TEDBCompressionManager Sender);
    /// <summary>
    /// TEDBInflateBlocksMode lists the decoder states for block parsing, and TEDBInflateCodesMode
    /// the states for decoding literal, length and distance codes.
    /// </summary>
    public enum TEDBInflateBlocksMode : byte { ibZType = 0, ibLens = 1, ibStored = 2, ibTable = 3, ibBTree = 4, ibDTree = 5, ibCodes = 6, ibDry = 7, ibBlkDone = 8 };
    public enum TEDBInflateCodesMode : byte { icStart = 0, icLen = 1, icLenExt = 2, icDist = 3, icDistExt = 4, icCopy = 5, icLit = 6, icWash = 7, icZEnd = 8 };

    /// <summary>
    /// Compression level configuration data
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct TEDBConfigData
    {
        /// <summary>
        /// Per-level limits on match search: a good-match length, the lazy-evaluation limit, the
        /// length at which searching stops, and the longest hash chain to follow.
        /// </summary>
        public ushort GoodLength;
        public ushort MaxLazy;
        public ushort NiceLength;
        public ushort MaxChain;

        public TEDBCompressMethod Method;

        /// <summary>
        /// Ensures edbcompressmgr's static initialisation runs before the struct is used.
        /// </summary>
        static TEDBConfigData()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcompressmgr).TypeHandle);
        }
    }

    /// <summary>
    /// Compression lookup table
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcompressmgr")]
    public class TEDBConfigTable
    {
        [ComVisible(false), CLSCompliant(false)]
        public class TEDBConfigTableClass : Borland.Delphi.TClass
        {
            public static TEDBConfigTable.TEDBConfigTableClass Instance = new TEDBConfigTable.TEDBConfigTableClass();
            
            public TEDBConfigTableClass()
            {
                this.FInstanceTypeHandle = typeof(TEDBConfigTable).TypeHandle;
            }

            static TEDBConfigTableClass()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigTable).TypeHandle);
            }

            /// <summary>
            /// Builds a new table, so every instance fills all ten levels in its constructor.
            /// </summary>
            public virtual object CreateInstance()
            {
                object NewInstance = new TEDBConfigTable();
                return NewInstance;
            }
        }

        /// <summary>
        /// One entry per compression level, 0 through 9, all filled by the constructor.
        /// </summary>
        internal TEDBConfigData[] FConfigData = new TEDBConfigData[10];

        /// <summary>
        /// Returns a copy of the struct, because TEDBConfigData is a value type; an index outside
        /// 0–9 throws IndexOutOfRangeException.
        /// </summary>
        internal TEDBConfigData GetConfigData(int Index)
        {
            TEDBConfigData ReturnValue = FConfigData[Index];
            return ReturnValue;
        }
        /// <summary>
        /// Higher levels allow longer matches and longer chain searches. For example, MaxChain
        /// grows from 4 at level 1 to 4096 at level 9.
        /// </summary>
        public TEDBConfigTable()
        {
            FConfigData[0].GoodLength = (ushort)(0);
            FConfigData[0].MaxLazy = (ushort)(0);
            FConfigData[0].NiceLength = (ushort)(0);
            FConfigData[0].MaxChain = (ushort)(0);
            // Level 0 uses all-zero limits and the stored routine, so data is copied without
            // searching for matches.
            FConfigData[0].Method = new TEDBCompressMethod(DeflateStored);
            FConfigData[1].GoodLength = (ushort)(4);
            FConfigData[1].MaxLazy = (ushort)(4);
            FConfigData[1].NiceLength = (ushort)(8);
            FConfigData[1].MaxChain = (ushort)(4);
            // Levels 1–3 use the fast routine; only the search limits differ between them.
            FConfigData[1].Method = new TEDBCompressMethod(DeflateFast);
            FConfigData[2].GoodLength = (ushort)(4);
            FConfigData[2].MaxLazy = (ushort)(5);
            FConfigData[2].NiceLength = (ushort)(16);
            FConfigData[2].MaxChain = (ushort)(8);
            FConfigData[2].Method = new TEDBCompressMethod(DeflateFast);
            FConfigData[3].GoodLength = (ushort)(4);
            FConfigData[3].MaxLazy = (ushort)(6);
            FConfigData[3].NiceLength = (ushort)(32);
            FConfigData[3].MaxChain = (ushort)(32);
            FConfigData[3].Method = new TEDBCompressMethod(DeflateFast);
            FConfigData[4].GoodLength = (ushort)(4);
            FConfigData[4].MaxLazy = (ushort)(4);
            FConfigData[4].NiceLength = (ushort)(16);
            FConfigData[4].MaxChain = (ushort)(16);
            // Levels 4–9 use the slow routine, and each one raises MaxLazy, NiceLength and
            // MaxChain, or at least does not lower them.
            FConfigData[4].Method = new TEDBCompressMethod(DeflateSlow);
            FConfigData[5].GoodLength = (ushort)(8);
            FConfigData[5].MaxLazy = (ushort)(16);
            FConfigData[5].NiceLength = (ushort)(32);
            FConfigData[5].MaxChain = (ushort)(32);
            FConfigData[5].Method = new TEDBCompressMethod(DeflateSlow);
            FConfigData[6].GoodLength = (ushort)(8);
            FConfigData[6].MaxLazy = (ushort)(16);
            FConfigData[6].NiceLength = (ushort)(128);
            FConfigData[6].MaxChain = (ushort)(128);
            FConfigData[6].Method = new TEDBCompressMethod(DeflateSlow);
            FConfigData[7].GoodLength = (ushort)(8);
            FConfigData[7].MaxLazy = (ushort)(32);
            FConfigData[7].NiceLength = (ushort)(128);
            FConfigData[7].MaxChain = (ushort)(256);
            FConfigData[7].Method = new TEDBCompressMethod(DeflateSlow);
            FConfigData[8].GoodLength = (ushort)(32);
            FConfigData[8].MaxLazy = (ushort)(128);
            // 258 is the longest match length deflate allows, so at levels 8 and 9 the search
            // never stops early because a match is already long enough.
            FConfigData[8].NiceLength = (ushort)(258);
            FConfigData[8].MaxChain = (ushort)(1024);
            FConfigData[8].Method = new TEDBCompressMethod(DeflateSlow);
            FConfigData[9].GoodLength = (ushort)(32);
            FConfigData[9].MaxLazy = (ushort)(258);
            FConfigData[9].NiceLength = (ushort)(258);
            FConfigData[9].MaxChain = (ushort)(4096);
            FConfigData[9].Method = new TEDBCompressMethod(DeflateSlow);
        }
        /// <summary>
        /// A read-only view of the levels; writing to an entry returned here does not change the
        /// table.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Data")]
        [System.ComponentModel.Browsable(false)]public TEDBConfigData this[int Index]
        {
            get
            {
                TEDBConfigData ReturnValue = this.GetConfigData(Index);
                return ReturnValue;
            }
        }

        /// <summary>
        /// The delegates stored in FConfigData are bound to these instance methods; each one only
        /// forwards to the named routine on Sender.
        /// </summary>
        public void DeflateStored(TEDBCompressionManager Sender)
        {
            Sender.DeflateStored();
        }

        public void DeflateFast(TEDBCompressionManager Sender)
        {
            Sender.DeflateFast();
        }

        public void DeflateSlow(TEDBCompressionManager Sender)
        {
            Sender.DeflateSlow();
        }
        /// <summary>
        /// These members forward to the runtime's object helper to provide class-type queries,
        /// freeing, field lookup and message dispatch.
        /// </summary>
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string ClassName(TEDBConfigTable.TEDBConfigTableClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool ClassNameIs(TEDBConfigTable.TEDBConfigTableClass Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static TClass ClassParent(TEDBConfigTable.TEDBConfigTableClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static Type ClassInfo(TEDBConfigTable.TEDBConfigTableClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool InheritsFrom(TEDBConfigTable.TEDBConfigTableClass Self, Borland.Delphi.TClass AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static MemberInfo MethodAddress(TEDBConfigTable.TEDBConfigTableClass Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string MethodName(TEDBConfigTable.TEDBConfigTableClass Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public Object FieldAddress([In] string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

		static TEDBConfigTable()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcompressmgr).TypeHandle);
		}
	}


    /// <summary>
    /// Multi-array
    /// Contains a byte array of any size with byte and word
    /// array representations.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcompressmgr")]
    public class TEDBMultiArray
    {
        [ComVisible(false), CLSCompliant(false)]
        public class TEDBMultiArrayClass : Borland.Delphi.TClass
        {
            public static TEDBMultiArray.TEDBMultiArrayClass Instance = new TEDBMultiArray.TEDBMultiArrayClass();
            
            public TEDBMultiArrayClass()
            {
                this.FInstanceTypeHandle = typeof(TEDBMultiArray).TypeHandle;
            }

            static TEDBMultiArrayClass()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMultiArray).TypeHandle);
            }

            public virtual object CreateInstance()
            {
                object NewInstance = new TEDBMultiArray();
                return NewInstance;
            }

        }

        /// <summary>
        /// FSize keeps the size that was requested; FArray is null until Size is first set to a
        /// different value.
        /// </summary>
        internal byte[] FArray;
        internal int FSize;

        /// <summary>
        /// Resizing keeps the leading bytes up to the new length and zero-fills any growth. For
        /// example, going from 4 to 6 bytes keeps bytes 0–3 and adds two zeros, and going from 6 to
        /// 2 keeps bytes 0–1.
        /// </summary>
        internal void SetSize(int Value)
        {
            if (Value != FSize)
            {
                TEDBMultiArray InstanceToUse = this;
                byte[] A = InstanceToUse.FArray;
                int NewLength = Value;
                // A negative size gives an empty array rather than an exception.
                if (Value < 0)
                {
                    NewLength = 0;
                }

                byte[] NewArray = new byte[NewLength];
                byte[] B = NewArray;
                // Copying is skipped when there is no previous array, such as on the first resize.
                if ((Value > 0) && (A != null))
                {
                    int Size = A.Length;
                    if (Size > Value)
                    {
                        Size = Value;
                    }

                    if (Size > 0)
                    {
                        System.Array.Copy(A, B, Size);
                    }
                }

                InstanceToUse.FArray = NewArray;
                FSize = Value;
            }
        }
        /// <summary>
        /// Words are little-endian pairs at byte offset Index*2. For Index 3, bytes 6 and 7 holding
        /// 0x34 and 0x12 give 0x1234. An index past Size/2 overruns the array.
        /// </summary>
        internal ushort GetAsWords(int Index)
        {
            int I = Index << 1;
            ushort ReturnValue = (ushort)(FArray[I] | (FArray[I + 1] << 8));
            return ReturnValue;
        }
        /// <summary>
        /// Stores the low byte first, matching GetAsWords, so writing 0x1234 puts 0x34 at offset
        /// Index*2 and 0x12 just after it.
        /// </summary>
        internal void SetAsWords(int Index, ushort Value)
        {
            int I = Index << 1;
            this.FArray[I] = (byte)(Value & 255);
            this.FArray[I + 1] = (byte)((Value >> 8) & 255);
        }
        public TEDBMultiArray()
        {
        }

        [System.ComponentModel.Browsable(false)]
        public int Size
        {
            get
            {
                int ReturnValue = FSize;
                return ReturnValue;
            }
            set
            {
                this.SetSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public byte[] AsBytes
        {
            get
            {
                byte[] ReturnValue = FArray;
                return ReturnValue;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("AsWords")]
        [System.ComponentModel.Browsable(false)]public ushort this[int Index]
        {
            get
            {
                ushort ReturnValue = this.GetAsWords(Index);
                return ReturnValue;
            }
            set
            {
                this.SetAsWords(Index, value);
            }
        }

        /// <summary>
        /// Zeroes the first FSize bytes and keeps the array's length.
        /// </summary>
        public void Clear()
        {
            edbcommon.ClearBytes(ref FArray, 0, FSize);
        }

        /// <summary>
        /// Copies only as many bytes as the smaller of the two sizes, so a longer source is
        /// truncated and a shorter one leaves the tail of this array unchanged.
        /// </summary>
        public virtual void Copy(TEDBMultiArray FromArray)
        {
            edbcommon.MoveBytes(FromArray.AsBytes, 0, ref FArray, 0, edbmath.Min(FromArray.Size, FSize));
        }

        /// <summary>
        /// Writes FromLength bytes starting at ToPos; the caller must make sure they fit inside the
        /// current size.
        /// </summary>
        public virtual void CopyBytes(int ToPos, byte[] FromBytes, int FromPos, int FromLength)
        {
            edbcommon.MoveBytes(FromBytes, FromPos, ref FArray, ToPos, FromLength);
        }

        /// <summary>
        /// Compares the whole byte arrays, so equal arrays must also match in length and trailing
        /// content.
        /// </summary>
        public virtual bool IsEqualTo(TEDBMultiArray ArrayToCompare)
        {
            bool ReturnValue = edbcommon.CompareBytes(ArrayToCompare.AsBytes, FArray) == 0;
            return ReturnValue;
        }
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string ClassName(TEDBMultiArray.TEDBMultiArrayClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool ClassNameIs(TEDBMultiArray.TEDBMultiArrayClass Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static TClass ClassParent(TEDBMultiArray.TEDBMultiArrayClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static Type ClassInfo(TEDBMultiArray.TEDBMultiArrayClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool InheritsFrom(TEDBMultiArray.TEDBMultiArrayClass Self, Borland.Delphi.TClass AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static MemberInfo MethodAddress(TEDBMultiArray.TEDBMultiArrayClass Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string MethodName(TEDBMultiArray.TEDBMultiArrayClass Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public Object FieldAddress([In] string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

		static TEDBMultiArray()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcompressmgr).TypeHandle);
		}
	}




    /// <summary>
    /// Adler-32 class
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcompressmgr")]
    public class TEDBAdler
    {
        [ComVisible(false), CLSCompliant(false)]
        public class TEDBAdlerClass : Borland.Delphi.TClass
        {
            public static TEDBAdler.TEDBAdlerClass Instance = new TEDBAdler.TEDBAdlerClass();
            
            public TEDBAdlerClass()
            {
                this.FInstanceTypeHandle = typeof(TEDBAdler).TypeHandle;
            }

            static TEDBAdlerClass()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBAdler).TypeHandle);
            }

            public virtual object CreateInstance()
            {
                object NewInstance = new TEDBAdler();
                return NewInstance;
            }

        }

        /// <summary>
        /// Sum1 is kept in the low 16 bits and Sum2 in the high 16 bits. It stays 0 until Reset
        /// sets it to 1, the standard Adler-32 starting value.
        /// </summary>
        internal uint FValue;
        /// <summary>
        /// A scratch buffer of 5552 bytes, one chunk, that the stream overload of Calculate reads
        /// into.
        /// </summary>
        internal byte[] FStreamBuffer;


        [System.ComponentModel.Browsable(false)]
        public uint Value
        {
            get
            {
                uint ReturnValue = FValue;
                return ReturnValue;
            }
        }

        /// <summary>
        /// Continues from FValue, so checksumming a buffer in several calls gives the same result
        /// as one call. After Reset, the single byte 'a' (97) gives Sum1 = 98 and Sum2 = 98, so
        /// FValue = 0x00620062.
        /// </summary>
        public void Calculate([In] byte[] Buffer, int Offset, uint Length)
        {
            int K;
            uint I;
            uint Sum1 = FValue & 65535;
            uint Sum2 = (FValue >> 16) & 65535;
            int P = Offset;
            if (Length > 0)
            {
                do
                {
                    // 5552 is the largest number of bytes that can be added before the 32-bit sums
                    // must be reduced, so the modulo runs once per chunk instead of once per byte.
                    if (Length < 5552)
                    {
                        K = (int)(Length);
                    }
                    else
                    {
                        K = 5552;
                    }

                    Length -= (uint)(K);
                    I = 0;
                    if (K > 0)
                    {
                        do
                        {
                            Sum1 += Buffer[P + I];
                            Sum2 += Sum1;
                            K--;
                            I++;
                        }
                        while (K > 0);
                    }

                    P += (int)(I);
                    // 65521 is the largest prime below 65536, which is the Adler-32 modulus.
                    Sum1 %= 65521;
                    Sum2 %= 65521;
                }
                while (Length > 0);
            }

            // Sum2 is packed into the high half and Sum1 into the low half, matching how the sums
            // were unpacked at the start.
            FValue = (Sum2 << 16) | Sum1;
        }

        /// <summary>
        /// Works like the buffer overload but reads the bytes in chunks from the stream's current
        /// position. The finally block puts the position back, so the caller's read position is
        /// unchanged afterwards.
        /// </summary>
        public void Calculate(TEDBStream Stream, uint Length)
        {
            int K;
            uint Sum1;
            int I;
            uint Sum2;
            long StartPosition = Stream.Position;
            try
            {
                Sum1 = FValue & 65535;
                Sum2 = (FValue >> 16) & 65535;
                if (Length > 0)
                {
                    do
                    {
                        if (Length < 5552)
                        {
                            K = (int)(Length);
                        }
                        else
                        {
                            K = 5552;
                        }

                        Length -= (uint)(K);
                        // Each chunk fills FStreamBuffer from index 0, so no chunk can be larger
                        // than the buffer's 5552 bytes.
                        Stream.Read(ref FStreamBuffer, 0, K);
                        I = 0;
                        if (K > 0)
                        {
                            do
                            {
                                Sum1 += FStreamBuffer[I];
                                Sum2 += Sum1;
                                K--;
                                I++;
                            }
                            while (K > 0);
                        }

                        Sum1 %= 65521;
                        Sum2 %= 65521;
                    }
                    while (Length > 0);
                }

                FValue = (Sum2 << 16) | Sum1;
            }
            finally
            {
                Stream.Position = StartPosition;
            }
        }

        /// <summary>
        /// This must be called before checksumming new data; otherwise Calculate continues from
        /// whatever FValue already holds.
        /// </summary>
        public void Reset()
        {
            FValue = 1;
        }

        /// <summary>
        /// Allocates the 5552-byte chunk buffer. FStreamBuffer is still null at this point, so
        /// nothing is copied.
        /// </summary>
        public TEDBAdler()
        {
            TEDBAdler InstanceToUse = this;
            byte[] A = InstanceToUse.FStreamBuffer;
            byte[] NewArray = new byte[5552];
            byte[] B = NewArray;
            if (A != null)
            {
                int Size = A.Length;
                if (Size > 5552)
                {
                    Size = 5552;
                }

                if (Size > 0)
                {
                    System.Array.Copy(A, B, Size);
                }
            }

            InstanceToUse.FStreamBuffer = NewArray;
        }
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string ClassName(TEDBAdler.TEDBAdlerClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool ClassNameIs(TEDBAdler.TEDBAdlerClass Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static TClass ClassParent(TEDBAdler.TEDBAdlerClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static Type ClassInfo(TEDBAdler.TEDBAdlerClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static bool InheritsFrom(TEDBAdler.TEDBAdlerClass Self, Borland.Delphi.TClass AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static MemberInfo MethodAddress(TEDBAdler.TEDBAdlerClass Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute(4)]public static string MethodName(TEDBAdler.TEDBAdlerClass Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public Object FieldAddress([In] string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

		/// <summary>
		/// Ensures edbcompressmgr's static initialisation runs before TEDBAdler is used.
		/// </summary>
		static TEDBAdler()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcompressmgr).TypeHandle);
		}
	}
}
