/*
 * Keeps a file's bytes in memory as a list of 16384-byte blocks, behind the TEDBFile interface.
 * Read, Write and Seek all move one stored position, FPosition, and map it to a block and an
 * offset inside that block. All block sizing goes through ResizeBuffers, which grows the list to
 * cover a byte count rounded up to whole blocks, or drops every block when asked for zero. Size,
 * read, write and seek calls run between LockFileSection and UnlockFileSection. CreateNew and
 * Dispose empty the blocks, and a nested class reference lets the class-reference helpers find and
 * create this type.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbmemfilemgr")]
    public class TEDBMemoryFile : TEDBFile
    {
        /// <summary>
        /// A position maps to block Position / 16384 at offset Position % 16384, so position 20000
        /// is block 1, offset 3616.
        /// </summary>
        private const int MemFileBufferSize = 16384;

        /// <summary>
        /// FTotalBufferSize is the byte count the blocks cover, kept at a whole multiple of the
        /// block size or at 0; FBuffers starts null, which ResizeBuffers counts as zero blocks.
        /// </summary>
        internal byte[][] FBuffers;
        internal int FTotalBufferSize;
        /// <summary>
        /// FFileSize is the logical size and can be below FTotalBufferSize; FPosition can lie below
        /// zero or past FFileSize after a Seek.
        /// </summary>
        internal long FFileSize;
        internal long FPosition;
        internal long FCreated;
        internal long FModified;

        /// <summary>
        /// Only grows or empties: a NewSize at or below FTotalBufferSize leaves the blocks as they
        /// are, and a NewSize of 0 or less drops them all. A smaller positive size never frees
        /// blocks.
        /// </summary>
        internal void ResizeBuffers(int NewSize)
        {
            int D;
            int CurrentBuffers;
            int BuffersToAllocate;
            int NewBuffers;
            int I;
            int ListCopyCount;
            int BufferCopyCount;
            int ClearCopyCount;
            int ListClearCount;
            CurrentBuffers = (FBuffers != null ? FBuffers.Length : 0);
            if (NewSize > 0)
            {
                {
                    if (NewSize % MemFileBufferSize != 0)
                    {
                        // Rounds up to whole blocks: 20000 becomes 16384 * 1 + 16384 = 32768, two
                        // blocks, while an exact multiple such as 32768 stays as it is.
                        NewSize = MemFileBufferSize * (NewSize / MemFileBufferSize) + MemFileBufferSize;
                    }
                    if (NewSize > FTotalBufferSize)
                    {
                        // Both sizes are whole-block multiples, so the division is exact: growing
                        // from 16384 to 49152 adds 2 blocks, for 3 in all.
                        NewBuffers = (NewSize - FTotalBufferSize) / MemFileBufferSize;
                        BuffersToAllocate = CurrentBuffers + NewBuffers;
                        {
                            // Copies the existing block references into the longer list, so the
                            // data already written stays in place.
                            byte[][] OldList = FBuffers;
                            int ListLength = BuffersToAllocate;
                            if (BuffersToAllocate < 0)
                            {
                                ListLength = 0;
                            }
                            byte[][] NewList = new byte[ListLength][];
                            ListCopyCount = (BuffersToAllocate > 0 && OldList != null) ? OldList.Length : 0;
                            if (ListCopyCount > BuffersToAllocate)
                            {
                                ListCopyCount = BuffersToAllocate;
                            }
                            if (ListCopyCount > 0)
                            {
                                Array.Copy(OldList, NewList, ListCopyCount);
                            }
                            FBuffers = NewList;
                        }
                        {
                            // Only the new slots, from CurrentBuffers up to BuffersToAllocate - 1,
                            // get fresh zero-filled blocks; D is raised by one so the do-while
                            // stops after the last slot.
                            int C = CurrentBuffers;
                            D = BuffersToAllocate - 1;
                            I = C;
                            if (D >= I)
                            {
                                D++;
                                do
                                {
                                    ref byte[] Slot = ref FBuffers[I];
                                    byte[] OldBuffer = Slot;
                                    byte[] NewBuffer = new byte[MemFileBufferSize];
                                    BufferCopyCount = (OldBuffer != null) ? OldBuffer.Length : 0;
                                    if (BufferCopyCount > MemFileBufferSize)
                                    {
                                        BufferCopyCount = MemFileBufferSize;
                                    }
                                    if (BufferCopyCount > 0)
                                    {
                                        Array.Copy(OldBuffer, NewBuffer, BufferCopyCount);
                                    }
                                    Slot = NewBuffer;
                                    I++;
                                }
                                while (I != D);
                            }
                        }
                        FTotalBufferSize = NewSize;
                    }
                }
            }
            else if (FTotalBufferSize > 0)
            {
                {
                    {
                        // Every slot is set to an empty array and then the list itself is replaced
                        // with an empty list, so none of the old blocks stay referenced.
                        I = CurrentBuffers - 1;
                        if (I >= 0)
                        {
                            do
                            {
                                ref byte[] Slot = ref FBuffers[I];
                                byte[] OldBuffer = Slot;
                                byte[] EmptyBuffer = new byte[0];
                                ClearCopyCount = (OldBuffer != null) ? OldBuffer.Length : 0;
                                if (ClearCopyCount > 0)
                                {
                                    ClearCopyCount = 0;
                                }
                                if (ClearCopyCount > 0)
                                {
                                    Array.Copy(OldBuffer, EmptyBuffer, ClearCopyCount);
                                }
                                Slot = EmptyBuffer;
                                I--;
                            }
                            while (I != -1);
                        }
                    }
                    {
                        byte[][] OldList = FBuffers;
                        byte[][] EmptyList = new byte[0][];
                        ListClearCount = (OldList != null) ? OldList.Length : 0;
                        if (ListClearCount > 0)
                        {
                            ListClearCount = 0;
                        }
                        if (ListClearCount > 0)
                        {
                            Array.Copy(OldList, EmptyList, ListClearCount);
                        }
                        FBuffers = EmptyList;
                    }
                    FTotalBufferSize = 0;
                }
            }
        }

        /// <summary>
        /// The size is read under the file lock, so it matches what a concurrent Write has
        /// finished.
        /// </summary>
        protected internal override long GetFileSize()
        {
            LockFileSection();
            try
            {
                return FFileSize;
            }
            finally
            {
                UnlockFileSection();
            }
        }

        protected internal override long GetFileCreated()
        {
            return FCreated;
        }

        protected internal override long GetFileModified()
        {
            return FModified;
        }

        /// <summary>
        /// Growing allocates zeroed blocks up to the new size. Shrinking only lowers FFileSize, and
        /// later reads stop at it. A value of 0 releases every block.
        /// </summary>
        protected internal override void SetFileSize(long Value)
        {
            LockFileSection();
            try
            {
                ResizeBuffers((int)(Value));
                FFileSize = Value;
                FModified = edbdatetime.CurrentTimeStamp(false);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// The blocks are released before base.Dispose, and Disposed_ makes a second call do
        /// nothing.
        /// </summary>
        public override void Dispose()
        {
            if (!(Disposed_))
            {
                {
                    ResizeBuffers(0);
                }
                base.Dispose();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Drops all blocks before base.CreateNew, then resets size and position to zero, and
        /// stamps created and modified with the same time.
        /// </summary>
        public override TEDBFileStream CreateNew()
        {
            TEDBFileStream Result;
            ResizeBuffers(0);
            Result = base.CreateNew();
            FFileSize = 0L;
            FPosition = 0L;
            FCreated = edbdatetime.CurrentTimeStamp(false);
            FModified = FCreated;
            return Result;
        }

        /// <summary>
        /// The file keeps its own position (the streams seek it first). The position moves by the
        /// byte count, cut short at the end of the file, and the data is then copied out of the
        /// blocks starting at the position before the read. A position below zero or beyond the
        /// size reads nothing.
        /// </summary>
        public override int Read(ref byte[] Buffer, int Offset, int Count)
        {
            int Result;
            int Size;
            int Block;
            int BlockOffset;
            int Temp;
            int Chunk;
            LockFileSection();
            try
            {
                // With size 100 and position 90, a Count of 20 gives 10 bytes and leaves the
                // position at 100.
                if (FPosition < 0L || FPosition > FFileSize)
                    Result = 0;
                else if (FPosition + Count > FFileSize)
                    Result = (int)(FFileSize - FPosition);
                else
                    Result = Count;
                // The position moves before the copy, so the read's start is recovered below as
                // FPosition - Result.
                FPosition += Result;
                Block = (int)((FPosition - Result) / MemFileBufferSize);
                BlockOffset = (int)((FPosition - Result) % MemFileBufferSize);
                Temp = 0;
                {
                    Size = Result;
                    if (Size > 0)
                    {
                        do
                        {
                            // Each pass copies up to the end of the current block, and later
                            // passes start at offset 0: 20000 bytes from offset 3616 go as 12768
                            // and then 7232.
                            if (Size > MemFileBufferSize - BlockOffset)
                            {
                                Chunk = MemFileBufferSize - BlockOffset;
                            }
                            else
                            {
                                Chunk = Size;
                            }
                            Array.Copy(FBuffers[Block], BlockOffset, Buffer, Offset + Temp, Chunk);
                            Size -= Chunk;
                            Temp += Chunk;
                            Block++;
                            BlockOffset = 0;
                        }
                        while (Size > 0);
                    }
                }
                return Result;
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Moves the position by Count, growing the size when the write goes past the end; the
        /// blocks are grown to cover the new end before the bytes are copied into them.
        /// </summary>
        public override int Write(byte[] Buffer, int Offset, int Count)
        {
            int Result;
            int Size;
            int Block;
            int BlockOffset;
            int Temp;
            int Chunk;
            LockFileSection();
            try
            {
                long OldSize;
                // The old size decides below whether the blocks must grow to hold the new end.
                OldSize = FFileSize;
                // A write starting past the end, after a Seek, extends the size over the gap, and
                // ResizeBuffers fills that gap with zeroed blocks.
                if (FPosition + Count > FFileSize)
                    FFileSize = FPosition + Count;
                FPosition += Count;
                Result = Count;
                // The modified stamp is set even when Count is 0 and nothing is copied.
                FModified = edbdatetime.CurrentTimeStamp(false);
                if ((Count > 0))
                {
                    // Growth is asked for only when the end passes the old size; ResizeBuffers
                    // does nothing when the blocks already cover it.
                    if (FPosition > OldSize)
                    {
                        ResizeBuffers((int)(FPosition));
                    }
                    // Uses the same block and offset mapping as Read, from the start of the write,
                    // FPosition - Count.
                    Block = (int)((FPosition - Result) / MemFileBufferSize);
                    BlockOffset = (int)((FPosition - Result) % MemFileBufferSize);
                    Size = Result;
                    Temp = 0;
                    if (Size > 0)
                    {
                        do
                        {
                            if (Size > MemFileBufferSize - BlockOffset)
                            {
                                Chunk = MemFileBufferSize - BlockOffset;
                            }
                            else
                            {
                                Chunk = Size;
                            }
                            Array.Copy(Buffer, Offset + Temp, FBuffers[Block], BlockOffset, Chunk);
                            Size -= Chunk;
                            Temp += Chunk;
                            Block++;
                            BlockOffset = 0;
                        }
                        while (Size > 0);
                    }
                }
                return Result;
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// The new position is not clamped; a position past the end makes Read return 0 until the
        /// file is moved back.
        /// </summary>
        public override long Seek(long Offset, TEDBStreamOrigin Origin)
        {
            LockFileSection();
            try
            {
                // Any other origin value leaves the position unchanged and returns it.
                switch (Origin)
                {
                    case TEDBStreamOrigin.orBeginning:
                        FPosition = Offset;
                        break;
                    case TEDBStreamOrigin.orCurrent:
                        FPosition = FPosition + Offset;
                        break;
                    case TEDBStreamOrigin.orEnd:
                        FPosition = FFileSize + Offset;
                        break;
                }
                return FPosition;
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Makes the static constructor of Units.edbmemfilemgr run before this class is first used.
        /// </summary>
        static TEDBMemoryFile()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbmemfilemgr).TypeHandle);
        }

        public TEDBMemoryFile(TEDBFileManager Owner)
            : base(Owner)
        {
        }

        /// <summary>
        /// Class reference for TEDBMemoryFile: TObjectHelper.FindDeclaredClassRef returns its
        /// static Instance, because that instance's InstanceType is TEDBMemoryFile.
        /// </summary>
        [System.CLSCompliantAttribute(false)]
        [ComVisible(false)]
        public class MetaTEDBMemoryFile : TEDBFile.dd
        {
            public static TEDBMemoryFile.MetaTEDBMemoryFile Instance;

            public MetaTEDBMemoryFile()
                : base()
            {
                FInstanceTypeHandle = typeof(TEDBMemoryFile).TypeHandle;
                // With FClassParent set, TObjectHelper.ClassParent returns this reference instead
                // of looking up the .NET base type.
                FClassParent = TEDBFile.dd.zu;
            }

            /// <summary>
            /// Returns a new memory file owned by Owner.
            /// </summary>
            public override Object xg(TEDBFileManager Owner) { Object result = new TEDBMemoryFile(Owner); return result; }

            static MetaTEDBMemoryFile()
            {
                // Creates the shared Instance, then forces the TEDBMemoryFile static constructor
                // to run.
                Instance = new TEDBMemoryFile.MetaTEDBMemoryFile();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBMemoryFile).TypeHandle);
            }
        }

    }
}
