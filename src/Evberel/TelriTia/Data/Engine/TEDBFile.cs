/*
 * Models one file handled by a file manager. It holds the file's flags and name, counts the
 * streams opened on it, and keeps a table of byte-range locks sorted by offset, while reading,
 * writing, seeking, size and timestamps are left to subclasses. Open and CreateNew raise the use
 * count and get a stream from the owning TEDBFileManager, and Close lowers it. Lock and Unlock
 * search the table with FindLock, a binary search over the first FNumLocks slots, then keep it
 * ordered with InsertLock or DeleteLock. The public methods that change the count, name or locks
 * do so while holding FFileSection, released in a finally block.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
//  TEDBFile - abstract class
[TUnitName("Evberel.TelriTia.Data.Engine.edbfilemgr")]
public abstract class TEDBFile : IDisposable
{
    /// <summary>
    /// The constructor stores TEDBFile's type handle in FInstanceTypeHandle, and the shared
    /// instance zu is built when this class is first loaded.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class dd : g {
        public static TEDBFile.dd zu = new TEDBFile.dd();

        public dd() {
            FInstanceTypeHandle = typeof(TEDBFile).TypeHandle;
        }

        /// <summary>
        /// Runs TEDBFile's static constructor before this class is used, which in turn initializes
        /// edbfilemgr.
        /// </summary>
        static dd() { RuntimeHelpers.RunClassConstructor(typeof(TEDBFile).TypeHandle); }

        public virtual object xg(TEDBFileManager Owner)
        {
            object result = null;
            return result; }}


    /// <summary>
    /// The owning manager, used to create streams and to build every error this class reports.
    /// </summary>
    internal TEDBFileManager FFileManager;
    internal TEDBCriticalSection FFileSection;
    internal bool FExclusive;
    internal bool FReadOnly;
    internal bool FMarkedReadOnly;
    internal bool FTemporary;
    internal bool FHidden;
    internal String FFileName;
    /// <summary>
    /// Raised by CreateNew and Open and lowered by Close, each time under the file section.
    /// </summary>
    internal int FUseCount;
    /// <summary>
    /// Number of leading FLocks slots in use; those slots stay sorted by offset for FindLock's
    /// binary search.
    /// </summary>
    internal int FNumLocks;
    /// <summary>
    /// Largest size passed through SetLocksCapacity; the array is never replaced by a smaller one
    /// there.
    /// </summary>
    internal int FLocksCapacity;
    internal TEDBFileLock[] FLocks;
    protected internal bool Disposed_ = false;

    protected internal abstract long GetFileSize();
    protected internal abstract void SetFileSize([In] long Value);
    protected internal abstract long GetFileCreated();
    protected internal abstract long GetFileModified();

    public abstract int Read(ref byte[] Buffer, int Offset, int Count);
    public abstract int Write([In] byte[] Buffer, int Offset, int Count);
    public abstract long Seek([In] long Offset, TEDBStreamOrigin Origin);
    /// <summary>
    /// Grows FLocks to hold at least the requested number of entries, after passing the request
    /// through BlockOffset with a block of 1024. It never shrinks: a request at or below
    /// FLocksCapacity changes nothing.
    /// </summary>
    internal void SetLocksCapacity( int Value)
    { 
        Value = edbcommon.BlockOffset(Value, 1024);
        if (Value > FLocksCapacity)
        {
            {
                var with1 = this;
                TEDBFileLock[] P = FLocks;
                int C = Value;
                // A negative size would make the array allocation throw, so it is clamped to an
                // empty array.
                if (Value < 0)
                {
                    C = 0;
                }
                TEDBFileLock[] N = new TEDBFileLock[C];
                TEDBFileLock[] NP = N;
                if (Value > 0 && P != null)
                {
                    int L;
                    // Copies no more entries than the new array can hold; the existing entries
                    // keep their positions.
                    if ((L = P.Length) > Value)
                    {
                        L = Value;
                    }
                    if (L > 0)
                    {
                        Array.Copy(P, NP, L);
                    }
                }
                with1.FLocks = N;
            }

            FLocksCapacity = Value;
        }
    }


    internal void FreeLocks()
    {
        int I;

        // Frees the used slots from last to first and stores the result of FreeAndNil back into
        // each slot. The array and its capacity are kept for reuse.
        I = FNumLocks - 1;
        if (I >= 0)
        {
            do
            {
                object TempObject = FLocks[I];
                edbcommon.FreeAndNil(ref TempObject);
                FLocks[I] = TempObject as TEDBFileLock;
                I--;
            } while (!(I == -1));
        }

        FNumLocks = 0;
    }


    /// <summary>
    /// Binary search for a lock at Value. It returns true with IndexPos at the match, or false with
    /// IndexPos at the slot where a new lock keeps the order. A CompareLocks result of -1 moves the
    /// search right and 1 moves it left. Example: with locks at offsets 10 and 50 and Value 30, the
    /// first step gives -1 at slot 0 and the second gives 1 at slot 1, so IndexPos ends at 1. An
    /// empty table gives false and 0.
    /// </summary>
    internal bool FindLock([In] long Value, ref int IndexPos)
    {
        int L, H, C;
        bool foundLock = false;

        IndexPos = 0;
        if (FNumLocks != 0)
        {
            C = 0;
            L = 0;
            H = FNumLocks - 1;
            if (L <= H)
            {
                do
                {
                    IndexPos = (L + H) / 2;
                    C = edbfilemgr.CompareLocks(FLocks[IndexPos], Value);
                    if (C != -1)
                    {
                        if (C == 0)
                        {
                            // Lock already found
                            foundLock = true;
                            break;
                        }
                        else if (C == 1)
                        {
                            // Lock is after insertion position
                            H = IndexPos - 1;
                        }
                    }
                    else
                    {
                        // Lock is before insertion position
                        L = IndexPos + 1;
                    }
                } while (!(L > H));
            }

            // If the last probe lay before Value, the insertion point is one slot further on.
            // Example: with Value 70 the last probe is at slot 1, so IndexPos becomes 2, the end
            // of the table.
            if (C == -1 && IndexPos < FNumLocks)
            {
                IndexPos = IndexPos + 1;
            }
        }

        return foundLock;
    }


    /// <summary>
    /// InsertPos must be between 0 and FNumLocks. The count is raised first so SetLocksCapacity
    /// makes room for the extra entry before anything is shifted.
    /// </summary>
    internal void InsertLock( int InsertPos, TEDBFileLock Value)
    {
        if (InsertPos < FNumLocks)
        {
            FNumLocks = FNumLocks + 1;
            SetLocksCapacity(FNumLocks);
            // Array.Copy handles an overlapping copy within one array correctly, so the tail moves
            // right by one slot without overwriting itself.
            Array.Copy(FLocks, InsertPos, FLocks, InsertPos + 1, FNumLocks - 1 - InsertPos);
        }
        else
        {
            FNumLocks = FNumLocks + 1;
            SetLocksCapacity(FNumLocks);
        }

        FLocks[InsertPos] = Value;
    }


    /// <summary>
    /// Removes the entry at DeletePos and closes the gap. It does not free the lock object; Unlock
    /// frees it after calling this.
    /// </summary>
    internal void DeleteLock( int DeletePos)
    {
        if (DeletePos < FNumLocks - 1)
        {
            Array.Copy(FLocks, DeletePos + 1, FLocks, DeletePos, FNumLocks - (DeletePos + 1));
        }

        // Clears the slot left free at the end, so the table holds no stale reference there.
        FLocks[FNumLocks - 1] = null;
        FNumLocks--;
    }


    /// <summary>
    /// Throws a plain Exception whose message comes from the environment's last OS error code.
    /// </summary>
    protected internal void RaiseOSError()
    {
        throw new Exception(edbenv.OSErrorMessage(FFileManager.Environment.LastError));
    }  // RaiseOSError;


    /// <summary>
    /// This and the following error helpers pass their arguments to the owning manager, which
    /// builds the error.
    /// </summary>
    protected internal void CreateError([In] String NewFileName, [In] String Msg)
    {
        FFileManager.CreateError(NewFileName, Msg);
    }


    protected internal void OpenError([In] String ExistingFileName, [In] String Msg)
    {
        FFileManager.OpenError(ExistingFileName, Msg);
    }


    protected internal void AccessError([In] String ExistingFileName)
    {
        FFileManager.AccessError(ExistingFileName);
    }


    protected internal void NotFoundError([In] String ExistingFileName)
    {
        FFileManager.NotFoundError(ExistingFileName);
    }


    protected internal void RenameError([In] String ExistingFileName, [In] String NewFileName, [In] String Msg)
    {
        FFileManager.RenameError(ExistingFileName, NewFileName, Msg);
    }


    protected internal void DeleteError([In] String ExistingFileName, [In] String Msg)
    {
        FFileManager.DeleteError(ExistingFileName, Msg);
    }  // DeleteError;



    public TEDBFile(TEDBFileManager Owner) 
    {
        FFileManager = Owner;
        FFileSection = new TEDBCriticalSection();
        // Allocates the lock table up front, so InsertLock need not grow it until 2048 locks are
        // exceeded.
        SetLocksCapacity(2048);
    }


    /// <summary>
    /// Guarded by Disposed_, so repeated calls do nothing. Locks are freed before the critical
    /// section they are normally changed under.
    /// </summary>
    public virtual void Dispose()
    {
        if (!Disposed_)
        {
            FreeLocks();
            object TempObject = FFileSection;
            edbcommon.FreeAndNil(ref TempObject);
            FFileSection = TempObject as TEDBCriticalSection;
            Disposed_ = true;
        }
    }


    [Browsable(false)]
    public TEDBFileManager FileManager
    {
        get
        {
            TEDBFileManager result = FFileManager;
            return result;
        }
    }


    [Browsable(false)]
    public bool Exclusive
    {
        get
        {
            bool result = FExclusive;
            return result;
        }
        set
        {
            FExclusive = value;
        }
    }


    [Browsable(false)]
    public bool ReadOnly
    {
        get
        {
            bool result = FReadOnly;
            return result;
        }
        set
        {
            FReadOnly = value;
        }
    }


    [Browsable(false)]
    public bool MarkedReadOnly
    {
        get
        {
            bool result = FMarkedReadOnly;
            return result;
        }
        set
        {
            FMarkedReadOnly = value;
        }
    }


    [Browsable(false)]
    public bool Temporary
    {
        get
        {
            bool result = FTemporary;
            return result;
        }
        set
        {
            FTemporary = value;
        }
    }


    [Browsable(false)]
    public bool Hidden
    {
        get
        {
            bool result = FHidden;
            return result;
        }
        set
        {
            FHidden = value;
        }
    }


    [Browsable(false)]
    public String FileName
    {
        get
        {
            String result = FFileName;
            return result;
        }
        set
        {
            FFileName = value;
        }
    }


    [Browsable(false)]
    public long FileSize
    {
        get
        {
            long result = GetFileSize();
            return result;
        }
        set
        {
            SetFileSize(value);
        }
    }
    [Browsable(false)]
    public long FileCreated
    {
        get
        {
            long result = GetFileCreated();
            return result;
        }
    }
    [Browsable(false)]
    public long FileModified
    {
        get
        {
            long result = GetFileModified();
            return result;
        }
    }
    [Browsable(false)]
    public int UseCount
    {
        get
        {
            int result = FUseCount;
            return result;
        }
    }
    /// <summary>
    /// Returns the whole backing array, including unused slots past FNumLocks. The setter does not
    /// update FNumLocks or FLocksCapacity, so a caller must keep those consistent with the new
    /// array.
    /// </summary>
    [Browsable(false)]
    public TEDBFileLock[] FileLocks
    {
        get
        {
            TEDBFileLock[] result = FLocks;
            return result;
        }
        set
        {
            FLocks = value;
        }
    }

    /// <summary>
    /// A new file is always opened writable, whatever the file's read-only flags.
    /// </summary>
    public virtual TEDBFileStream CreateNew()
    {
        TEDBFileStream result;

        LockFileSection();
        try
        {
            FUseCount++;
            result = FFileManager.CreateFileStream(this);
            result.Exclusive = Exclusive;
            result.ReadOnly = false;
        }
        finally
        {
            UnlockFileSection();
        }
        return result;
    }


    /// <summary>
    /// The stream is read-only if any of the three sources asks for it. Example: a file with
    /// MarkedReadOnly set gives a read-only stream even when IsReadOnly is false.
    /// </summary>
    public virtual TEDBFileStream Open( bool IsReadOnly)
    {
        TEDBFileStream result;

        LockFileSection();
        try
        {
            FUseCount++;
            result = FFileManager.CreateFileStream(this);
            result.Exclusive = Exclusive;
            result.ReadOnly = MarkedReadOnly || ReadOnly || IsReadOnly;
        }
        finally
        {
            UnlockFileSection();
        }
        return result;
    }


    /// <summary>
    /// Each Close is meant to match one CreateNew or Open on this file.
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
    /// Changes only the stored name under the file section; no file on disk is touched here.
    /// </summary>
    public virtual void Rename( [In] String NewFileName)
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


    /// <summary>
    /// Does nothing here; subclasses may override it.
    /// </summary>
    public virtual void Delete()
    {
    }


    /// <summary>
    /// Does nothing here; subclasses may override it.
    /// </summary>
    public virtual void Flush()
    {
    }


    /// <summary>
    /// Adds a lock over the bytes Offset to Offset + LockLength - 1 if it overlaps no existing
    /// lock, and returns whether it was added. Example: with a lock on 100..109, Lock(110, 5) adds
    /// 110..114 and Lock(95, 6) fails because its end, 100, reaches the next lock.
    /// </summary>
    public virtual bool Lock( [In] long Offset, [In] long LockLength)
    {
        bool result;
        int I = 0;

        LockFileSection();
        try
        {
            result = true;
            if (FindLock(Offset, ref I))
            {
                result = false;
            }
            else
            {
                // The lock just before the insertion point must end below Offset, or the ranges
                // would overlap.
                if (I > 0 && Offset <= FLocks[I - 1].EndOffset)
                {
                    result = false;
                }
                else if (I <= FNumLocks - 1 && Offset - 1L + LockLength >= FLocks[I].BeginOffset)
                {
                    result = false;
                }
            }

            if (result)
            {
                var L = new TEDBFileLock();
                L.BeginOffset = Offset;
                L.EndOffset = Offset - 1L + LockLength;
                L.ByteLength = LockLength;
                InsertLock(I, L);
            }
        }
        finally
        {
            UnlockFileSection();
        }

        return result;
    }


    /// <summary>
    /// Removes the lock that starts at Offset, then frees its object once it is out of the table.
    /// It returns false if no lock starts there.
    /// </summary>
    public virtual bool Unlock( [In] long Offset, [In] long LockLength)
    {
        bool result;
        int I = 0;

        LockFileSection();
        try
        {
            result = false;
            if (FindLock(Offset, ref I))
            {
                result = true;
                TEDBFileLock L = FLocks[I];
                DeleteLock(I);
                object TempObject = L;
                edbcommon.FreeAndNil(ref TempObject);
                L = TempObject as TEDBFileLock;
            }
        }
        finally
        {
            UnlockFileSection();
        }
        return result;
    }


    /// <summary>
    /// Callers outside this class must pair each call with UnlockFileSection, ideally in a finally
    /// block as the methods here do.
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
    /// Makes sure edbfilemgr, which supplies CompareLocks, is initialized before any TEDBFile is
    /// used.
    /// </summary>
    static TEDBFile()
    {
        RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbfilemgr).TypeHandle);
    }

    /// <summary>TObject.Free</summary>
    public void Free() { Borland.Delphi.TObjectHelper.Free(this);}
    /// <summary>TObject.ClassType</summary>
    public g ClassType() { return TObjectHelper.ClassType(this); }
    /// <summary>TObject.ClassName</summary>
    public static String ClassName(TEDBFile.dd Self) { return TObjectHelper.ClassName(Self); }
    /// <summary>TObject.ClassNameIs</summary>
    public static bool ClassNameIs(TEDBFile.dd Self, [In] String Name) { return TObjectHelper.ClassNameIs(Self, Name); }
    /// <summary>TObject.ClassParent</summary>
    public static g ClassParent(TEDBFile.dd Self) { return TObjectHelper.ClassParent(Self); }
    /// <summary>TObject.ClassInfo</summary>
    public static System.Type ClassInfo(TEDBFile.dd Self) { return TObjectHelper.ClassInfo(Self); }
    /// <summary>TObject.InheritsFrom</summary>
    public static bool InheritsFrom(TEDBFile.dd Self, g AClass) { return TObjectHelper.InheritsFrom(Self, AClass); }
    /// <summary>TObject.MethodAddress</summary>
    public static System.Reflection.MemberInfo MethodAddress(TEDBFile.dd Self, [In] String AName) { return TObjectHelper.MethodAddress(Self, AName); }
    /// <summary>TObject.MethodName</summary>
    public static String MethodName(TEDBFile.dd Self, System.Reflection.MemberInfo ACode) { return TObjectHelper.MethodName(Self, ACode); }
    /// <summary>TObject.FieldAddress</summary>
    public Object FieldAddress([In] String AName) { return TObjectHelper.FieldAddress(this, AName); }
    /// <summary>TObject.Dispatch</summary>
    public void Dispatch(ref Object Message) { TObjectHelper.Dispatch(this, ref Message); }
}

}
