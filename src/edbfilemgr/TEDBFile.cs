/*
 * Represents one file known to a TEDBFileManager: its name, flags, logical size, count of open
 * streams and a list of byte-range locks ordered for binary search. CreateNew, Open, Close,
 * Rename, Read, Write, Seek, Lock, Unlock and the FileSize accessors each do their work between
 * LockFileSection and UnlockFileSection, so they can be called from several streams at once. Read,
 * Write and Seek in this class only move the stream's FPosition and grow FFileSize, and do not
 * touch Buffer. Error reporting is handed to the owning manager.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace edbfilemgr
{
    [TUnitName("edbfilemgr")]
    public class TEDBFile : IDisposable
    {
        /// <summary>
        /// Companion class for TEDBFile: sp builds a file for the given manager, and its static
        /// constructor fills the shared vj and then runs TEDBFile's static constructor.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class cw : Borland.Delphi.g
        {
            public virtual object sp(TEDBFileManager Owner)
            {
                return new TEDBFile(Owner);
            }
            
            static cw()
            {
                vj = new TEDBFile.cw();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFile).TypeHandle);
            }
            
            public
            cw() : base()
            {
                FInstanceTypeHandle = typeof(TEDBFile).TypeHandle;
            }
            
            public static TEDBFile.cw vj;
            
        }
        
        /// <summary>
        /// Owning manager, used for error reporting and the environment's LastError.
        /// </summary>
        internal TEDBFileManager FFileManager;
        /// <summary>
        /// Critical section created in the constructor and freed in Dispose. Every Enter through
        /// LockFileSection must be matched by a Leave.
        /// </summary>
        internal edbcommon.TEDBCriticalSection FFileSection;
        internal bool FExclusive;
        internal bool FReadOnly;
        internal bool FMarkedReadOnly;
        internal bool FTemporary;
        internal bool FHidden;
        internal string FFileName;
        /// <summary>
        /// Logical size in bytes. Write grows it, and CreateNew resets it to 0.
        /// </summary>
        internal long FFileSize;
        /// <summary>
        /// Count of streams handed out by CreateNew or Open, less the calls to Close.
        /// </summary>
        internal int FUseCount;
        /// <summary>
        /// Number of live entries at the front of FLocks. FLocks.Length is the capacity, not this
        /// count.
        /// </summary>
        internal int FNumLocks;
        internal int FLocksCapacity;
        internal TEDBFileLock[] FLocks;
        protected internal bool Disposed_;
        
        /// <summary>
        /// Passes the request through BlockOffset with 1024 as its second argument and resizes only
        /// when the result exceeds the current capacity, so the lock array never shrinks.
        /// </summary>
        internal void SetLocksCapacity(int Value)
        {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 1024);
            if (Value > FLocksCapacity)
            {
                Array.Resize(ref this.FLocks, Value);
                FLocksCapacity = Value;
            }
        }
        
        /// <summary>
        /// Frees each live lock from the last down to index 0 and writes back what FreeAndNil
        /// leaves in each slot. FNumLocks itself is left as it is.
        /// </summary>
        internal void FreeLocks()
        {
            int Index;
            
            object tempVar_ = null;
            Index = FNumLocks - (int)1;
            if (Index >= 0)
                do
                {
                    tempVar_ = this.FLocks[Index];
                    edbcommon.Units.edbcommon.FreeAndNil(ref tempVar_);
                    this.FLocks[Index] =  (TEDBFileLock) tempVar_;
                    Index--;
                }
                while (!(Index == -(int)1));
        }
        
        /// <summary>
        /// Binary search over the live locks, steered by CompareLocks: -1 moves right, 1 moves left
        /// and 0 is a hit. It returns true with IndexPos at the match. Otherwise it returns false
        /// with IndexPos as the insertion point, and with no locks IndexPos is 0. Example with
        /// three locks: mid 1 gives -1, so Lo becomes 2; mid 2 gives 1, so Hi becomes 1 and the
        /// loop stops at IndexPos 2. If mid 2 had given -1 instead, the final step below would turn
        /// IndexPos 2 into 3, past the last entry.
        /// </summary>
        internal bool FindLock([In]long Value, ref int IndexPos)
        {
            int Lo;
            int Hi;
            int Res;
            
            bool Result = default(bool);
            IndexPos = 0;
            if (FNumLocks != 0)
            {
                Res = default(int);
                Lo = 0;
                Hi = FNumLocks - (int)1;
                if (Lo <= Hi)
                {
                    do
                    {
                        IndexPos = (Lo + Hi) / 2;
                        Res = edbfilemgr.Units.edbfilemgr.CompareLocks(this.FLocks[IndexPos], Value);
                        if (Res == -1)
                            Lo = IndexPos + 1;
                        else
                            if (Res == 0)
                            {
                                Result = true;
                                break;
                            }
                            else
                                if (Res == 1)
                                    Hi = IndexPos - 1;
                    }
                    while (!(Lo > Hi));
                }
                // After a miss, the last probe sorts before the value, so the insertion point is
                // one past it.
                if (Res == -1 && IndexPos < FNumLocks)
                    IndexPos = IndexPos + 1;
            }
            return Result;
        }
        
        /// <summary>
        /// Raises the count and capacity first, then shifts the entries from InsertPos to the old
        /// end up by one slot. Example: with 3 locks and InsertPos 1, FNumLocks becomes 4 and 2
        /// entries move from index 1 to index 2. Array.Copy handles the overlap within the same
        /// array correctly. An append at the end skips the copy.
        /// </summary>
        internal void InsertLock(int InsertPos, TEDBFileLock Value)
        {
            if (InsertPos < FNumLocks)
            {
                FNumLocks++;
                SetLocksCapacity(FNumLocks);
                Array.Copy(this.FLocks, InsertPos, this.FLocks, InsertPos + 1, (int)(FNumLocks - (int)1 - InsertPos));
            }
            else
            {
                FNumLocks++;
                SetLocksCapacity(FNumLocks);
            }
            this.FLocks[InsertPos] = Value;
        }
        
        /// <summary>
        /// Shifts the later entries down over DeletePos, then nulls the old last slot and lowers
        /// the count. Example: with 4 locks and DeletePos 1, 2 entries move from index 2 to index 1
        /// and slot 3 is cleared. The removed lock is not freed here. Unlock frees it.
        /// </summary>
        internal void DeleteLock(int DeletePos)
        {
            if (DeletePos < FNumLocks - (int)1)
                Array.Copy(this.FLocks, DeletePos + 1, this.FLocks, DeletePos, (int)(FNumLocks - (DeletePos + 1)));
            this.FLocks[FNumLocks - (int)1] = null;
            FNumLocks--;
        }
        
        protected internal virtual long GetFileSize()
        {
            long Result;
            
            LockFileSection();
            try
            {
                Result = FFileSize;
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        protected internal virtual void SetFileSize([In]long Value)
        {
            LockFileSection();
            try
            {
                FFileSize = Value;
            }
            finally
            {
                UnlockFileSection();
            }
        }
        
        /// <summary>
        /// Throws a plain Exception whose message is built from the manager environment's
        /// LastError.
        /// </summary>
        protected internal void RaiseOSError()
        {
            throw new Exception(edbenv.Units.edbenv.OSErrorMessage(FFileManager.Environment.LastError));
        }
        
        protected internal void CreateError([In]string NewFileName, [In]string Msg)
        {
            FFileManager.CreateError(NewFileName, Msg);
        }
        
        protected internal void OpenError([In]string ExistingFileName, [In]string Msg)
        {
            FFileManager.OpenError(ExistingFileName, Msg);
        }
        
        protected internal void AccessError([In]string ExistingFileName)
        {
            FFileManager.AccessError(ExistingFileName);
        }
        
        protected internal void NotFoundError([In]string ExistingFileName)
        {
            FFileManager.NotFoundError(ExistingFileName);
        }
        
        protected internal void RenameError([In]string ExistingFileName, [In]string NewFileName, [In]string Msg)
        {
            FFileManager.RenameError(ExistingFileName, NewFileName, Msg);
        }
        
        protected internal void DeleteError([In]string ExistingFileName, [In]string Msg)
        {
            FFileManager.DeleteError(ExistingFileName, Msg);
        }
        
        /// <summary>
        /// The lock array starts with room for at least 2048 entries, adjusted through
        /// SetLocksCapacity.
        /// </summary>
        public
        TEDBFile(TEDBFileManager Owner) : base()
        {
            FFileManager = Owner;
            FFileSection = new edbcommon.TEDBCriticalSection();
            SetLocksCapacity(2048);
        }
        
        /// <summary>
        /// Frees the locks before the critical section. Disposed_ makes repeat calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FreeLocks();
                object tempVar_ = FFileSection;
                edbcommon.Units.edbcommon.FreeAndNil(ref tempVar_);
                FFileSection = (edbcommon.TEDBCriticalSection)tempVar_;
                Disposed_ = true;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBFileManager FileManager
        {
            get
            {
                TEDBFileManager GetFileManager;
                GetFileManager = FFileManager;
                return GetFileManager;
            }
            set
            {
                FFileManager = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Exclusive
        {
            get
            {
                bool GetExclusive;
                GetExclusive = FExclusive;
                return GetExclusive;
            }
            set
            {
                FExclusive = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                bool GetReadOnly;
                GetReadOnly = FReadOnly;
                return GetReadOnly;
            }
            set
            {
                FReadOnly = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool MarkedReadOnly
        {
            get
            {
                bool GetMarkedReadOnly;
                GetMarkedReadOnly = FMarkedReadOnly;
                return GetMarkedReadOnly;
            }
            set
            {
                FMarkedReadOnly = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Temporary
        {
            get
            {
                bool GetTemporary;
                GetTemporary = FTemporary;
                return GetTemporary;
            }
            set
            {
                FTemporary = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public bool Hidden
        {
            get
            {
                bool GetHidden;
                GetHidden = FHidden;
                return GetHidden;
            }
            set
            {
                FHidden = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public string FileName
        {
            get
            {
                string GetFileName;
                GetFileName = FFileName;
                return GetFileName;
            }
            set
            {
                FFileName = value;
            }
        }
        
        /// <summary>
        /// Unlike the other properties, this goes through the locked accessors, so it can be read
        /// and set while other streams are working.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public long FileSize
        {
            get
            {
                long Result;
                Result = GetFileSize();
                return Result;
            }
            [param: In]set
            {
                SetFileSize(value);
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public int UseCount
        {
            get
            {
                int GetUseCount;
                GetUseCount = FUseCount;
                return GetUseCount;
            }
        }
        
        /// <summary>
        /// Returns the backing array itself. Its length is the capacity, and only the first
        /// FNumLocks entries are live.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBFileLock[] FileLocks
        {
            get
            {
                TEDBFileLock[] GetFileLocks;
                GetFileLocks = FLocks;
                return GetFileLocks;
            }
            set
            {
                FLocks = value;
            }
        }
        
        /// <summary>
        /// Starts the file at size 0 and always hands out a writable stream that copies this file's
        /// Exclusive setting.
        /// </summary>
        public virtual TEDBFileStream CreateNew()
        {
            TEDBFileStream Result;
            
            LockFileSection();
            try
            {
                FUseCount++;
                Result = new TEDBFileStream(this);
                Result.Exclusive = Exclusive;
                Result.ReadOnly = false;
                FFileSize = 0L;
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// MarkedReadOnly forces the stream to read-only whatever the caller passes. Otherwise
        /// IsReadOnly decides.
        /// </summary>
        public virtual TEDBFileStream Open(bool IsReadOnly)
        {
            TEDBFileStream Result;
            
            LockFileSection();
            try
            {
                FUseCount++;
                Result = new TEDBFileStream(this);
                Result.Exclusive = Exclusive;
                if (MarkedReadOnly)
                    Result.ReadOnly = true;
                else
                    Result.ReadOnly = IsReadOnly;
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// Only lowers FUseCount. It should be paired with one earlier CreateNew or Open.
        /// </summary>
        public virtual void Close()
        {
            LockFileSection();
            try
            {
                FUseCount--;
            }
            finally
            {
                UnlockFileSection();
            }
        }
        
        /// <summary>
        /// Only the stored name changes here.
        /// </summary>
        public virtual void Rename([In]string NewFileName)
        {
            LockFileSection();
            try
            {
                FFileName = NewFileName;
            }
            finally
            {
                UnlockFileSection();
            }
        }
        
        public virtual void Delete()
        {
        }
        
        public virtual void Flush()
        {
        }
        
        /// <summary>
        /// Returns how many bytes fit between FPosition and FFileSize and advances the position by
        /// that amount. A position below 0 or past the end returns 0 and leaves the position
        /// unchanged. Example: size 100, position 90, Count 20 gives 10 and moves the position to
        /// 100.
        /// </summary>
        public virtual int Read(TEDBFileStream Stream, ref byte[] Buffer, int Offset, int Count)
        {
            int Result;
            
            LockFileSection();
            try
            {
                Result = 0;
                if (Stream.FPosition < 0L || Stream.FPosition > FFileSize)
                    Result = 0;
                else
                    if (Stream.FPosition + Count > FFileSize)
                    {
                        Result = (int)(FFileSize - Stream.FPosition);
                        Stream.FPosition = FFileSize;
                    }
                    else
                    {
                        Result = Count;
                        Stream.FPosition += Count;
                    }
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// Extends FFileSize when the write runs past it, then advances the position and always
        /// returns Count. Example: size 100, position 90, Count 20 makes the size and the position
        /// 110. Writing from a position beyond the end also grows the size to cover the gap.
        /// </summary>
        public virtual int Write(TEDBFileStream Stream, [In]byte[] Buffer, int Offset, int Count)
        {
            int Result;
            
            LockFileSection();
            try
            {
                Result = 0;
                if (Stream.FPosition + Count > FFileSize)
                    FFileSize = Stream.FPosition + Count;
                Stream.FPosition += Count;
                Result = Count;
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// The new position is not clamped, so it may be negative or past the end, and Read then
        /// returns 0 there. An Origin that matches no case leaves the position as it was.
        /// </summary>
        public virtual long Seek(TEDBFileStream Stream, [In]long Offset, edbcommon.TEDBStreamOrigin Origin)
        {
            long Result;
            
            LockFileSection();
            try
            {
                switch (Origin)
                {
                    case edbcommon.TEDBStreamOrigin.orBeginning:
                        Stream.FPosition = Offset;
                        break;
                    case edbcommon.TEDBStreamOrigin.orCurrent:
                        Stream.FPosition = Stream.FPosition + Offset;
                        break;
                    case edbcommon.TEDBStreamOrigin.orEnd:
                        Stream.FPosition = FFileSize + Offset;
                        break;
                }
                Result = Stream.FPosition;
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// Grants a lock for the inclusive range Offset to Offset + LockLength - 1 only when it
        /// overlaps no existing range. It is refused when a lock starts at the same offset, when
        /// the previous lock ends at or after Offset, or when the next lock starts at or before the
        /// new end. Example: with [100..199] held, Offset 150 length 10 fails on the previous lock,
        /// while Offset 200 length 50 inserts [200..249] at index 1.
        /// </summary>
        public virtual bool Lock([In]long Offset, [In]long LockLength)
        {
            int IndexPos = default(int);
            
            TEDBFileLock Lock;
            
            bool Result;
            
            LockFileSection();
            try
            {
                Result = true;
                if (FindLock(Offset, ref IndexPos))
                    Result = false;
                else
                    if (IndexPos > 0 && Offset <= this.FLocks[IndexPos - (int)1].EndOffset)
                        Result = false;
                    else
                        if (IndexPos <= FNumLocks - (int)1 && Offset - 1L + LockLength >= this.FLocks[IndexPos].BeginOffset)
                            Result = false;
                if (Result)
                {
                    Lock = new TEDBFileLock();
                    Lock.BeginOffset = Offset;
                    Lock.EndOffset = Offset - 1L + LockLength;
                    Lock.ByteLength = LockLength;
                    InsertLock(IndexPos, Lock);
                }
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// Only a lock that starts exactly at Offset is removed, and LockLength is not examined.
        /// The entry leaves the list before the lock object is freed.
        /// </summary>
        public virtual bool Unlock([In]long Offset, [In]long LockLength)
        {
            bool Result;
            
            int IndexPos = default(int);
            
            TEDBFileLock Lock;
            
            LockFileSection();
            try
            {
                Result = false;
                if (FindLock(Offset, ref IndexPos))
                {
                    Result = true;
                    Lock = this.FLocks[IndexPos];
                    DeleteLock(IndexPos);
                    object tempVar_ = Lock;
                    edbcommon.Units.edbcommon.FreeAndNil(ref tempVar_);
                    Lock = (TEDBFileLock)tempVar_;
                }
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }
        
        /// <summary>
        /// Blocks until this file's critical section is entered. Callers pair it with
        /// UnlockFileSection in a finally block.
        /// </summary>
        public void LockFileSection()
        {
            FFileSection.Enter();
        }
        
        public void UnlockFileSection()
        {
            FFileSection.Leave();
        }
        
        /// <summary>
        /// Free and the members below it hand the call to TObjectHelper, passing this instance or
        /// the given cw.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }
        
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        
        [TMethodAttribute(4u)]
        public static string ClassName(cw Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool ClassNameIs(cw Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [TMethodAttribute(4u)]
        [return: TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(cw Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        
        [TMethodAttribute(4u)]
        public static System.Type ClassInfo(cw Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        
        [TMethodAttribute(4u)]
        public static bool InheritsFrom(cw Self, Borland.Delphi.g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [TMethodAttribute(4u)]
        public static System.Reflection.MemberInfo MethodAddress(cw Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        
        [TMethodAttribute(4u)]
        public static string MethodName(cw Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        
        public object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        
        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        
        /// <summary>
        /// Runs the edbfilemgr unit's class constructor before any TEDBFile member is used.
        /// </summary>
        static TEDBFile()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfilemgr.Units.edbfilemgr).TypeHandle);
        }
        
    }
}
