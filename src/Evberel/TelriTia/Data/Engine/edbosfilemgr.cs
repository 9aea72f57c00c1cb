/*
 * Backs the engine's file objects with operating-system files. TEDBOSFile keeps one physical
 * handle per object and maps seek, read, write, flush, size, truncate and range-lock requests onto
 * the Units.edbosfilemgr helpers. TEDBOSFileManager creates these objects and answers directory
 * questions through System.IO. Every public override on TEDBOSFile takes LockFileSection, calls
 * one Internal* method and releases the lock in a finally block, so calls on one object run one at
 * a time. The handle is opened by CreateNew, or by Open when UseCount is zero. It is closed only
 * when Close brings UseCount back to zero, so all users of an object share it. Names of files that
 * are opened, renamed, deleted or probed pass through OSFileName together with the Hidden flag.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("edbosfilemgr")]
    public class TEDBOSFile : TEDBFile
    {
        /// <summary>
        /// Handle returned by the CreateFile helper, held as an int. InternalOpen treats a negative
        /// value as failure, and InternalClose treats 0 as having nothing to release.
        /// </summary>
        internal int FPhysicalHandle;

        /// <summary>
        /// Computes the numeric flag arguments for CreateFile from ReadOnly, Exclusive, CreateIt,
        /// Temporary and Hidden, then stores the returned handle. CreateIt is true only when called
        /// from CreateNew; Open uses the default.
        /// </summary>
        internal void InternalOpen(bool CreateIt = false)
        {
            uint iDA, iDB, iDC;
            // ReadOnly keeps only the top bit in iDB. A writable open adds the next bit as well.
            // iDB is passed as CreateFile's second argument.
            if (ReadOnly)
            {
                iDB = 0x80000000;
            }
            else
            {
                iDB = 0x80000000 | 0x40000000;
            }
            // Exclusive passes 0 as the third argument. A shared open passes the two lowest bits
            // together, which is value 3.
            if (Exclusive)
            {
                {
                    iDA = 0;
                }
            }
            else
            {
                {
                    iDA = 0x00000001 | 0x00000002;
                }
            }
            // iDC is 3 for a normal open and 2 when CreateIt is set. It is passed as the fifth
            // argument.
            if (!CreateIt)
            {
                {
                    iDC = 3;
                }
            }
            else
            {
                {
                    iDC = 2;
                }
            }
            {
                uint iTemp1 = 0;
                if (Temporary)
                {
                    iTemp1 |= 0x00000100;
                }
                if (Hidden)
                {
                    iTemp1 |= 0x00000002;
                }
                // With neither Temporary nor Hidden set, the attribute word would be 0, so the
                // separate value 0x80 is used instead. Temporary alone gives 0x100, and both flags
                // together give 0x102.
                if (iTemp1 == 0)
                {
                    iTemp1 = 0x00000080;
                }
                FPhysicalHandle = (int)Units.edbosfilemgr.CreateFile(Units.edbosfilemgr.OSFileName(FileName, Hidden), iDB, iDA, IntPtr.Zero, iDC, iTemp1, IntPtr.Zero);
            }
            // Any non-negative handle counts as success. A negative value after the int cast goes
            // to RaiseOSError.
            if (FPhysicalHandle >= 0)
            {
            }
            else
            {
                RaiseOSError();
            }
        }

        /// <summary>
        /// Releases the handle only when it is positive. The field is cleared after the close call,
        /// so a repeated InternalClose does nothing.
        /// </summary>
        internal void InternalClose()
        {
            if (FPhysicalHandle > 0)
            {
                if (Units.edbosfilemgr.CloseHandle((IntPtr)FPhysicalHandle) == 0)
                {
                    RaiseOSError();
                }
                FPhysicalHandle = 0;
            }
        }

        /// <summary>
        /// Returns 1 when the file on disk carries the ReadOnly attribute and 0 otherwise, and Open
        /// reads 1 as a read-only mark. Exceptions from reading the attributes are not caught here;
        /// Open reports them through OpenError.
        /// </summary>
        internal int InternalAttr()
        {
            int Result = 0;
            System.IO.FileInfo FileInfo = new System.IO.FileInfo(Units.edbosfilemgr.OSFileName(FileName, Hidden));
            try
            {
                if ((FileInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    Result = 1;
                }
            }
            finally
            {
                // Copied into an object variable because FreeAndNil takes its argument by ref as
                // object.
                object FileObject = FileInfo;
                edbcommon.FreeAndNil(ref FileObject);
            }
            return Result;
        }

        /// <summary>
        /// File.Move throws when the target name already exists. Rename turns that exception, like
        /// any other, into RenameError.
        /// </summary>
        internal void InternalRename(string NewFileName)
        {
            File.Move(Units.edbosfilemgr.OSFileName(FileName, Hidden), Units.edbosfilemgr.OSFileName(NewFileName, Hidden));
        }

        internal void InternalDelete()
        {
            File.Delete(Units.edbosfilemgr.OSFileName(FileName, Hidden));
        }

        internal void InternalFlush()
        {
            // A zero result from the helper is taken as failure, as with the other helper calls in
            // this class.
            if (Units.edbosfilemgr.FlushFileBuffers((IntPtr)FPhysicalHandle) == 0)
            {
                RaiseOSError();
            }
        }

        /// <summary>
        /// Splits the 64-bit offset into a low half passed by value and a high half passed by ref.
        /// The new position is then rebuilt from the returned low word and the high word written
        /// back. For Offset 0x100000010, the call gets low 0x10 and high 1; if it returns 0x20 with
        /// high 1, the result is 0x100000020.
        /// </summary>
        internal long InternalSeek(long Offset, TEDBStreamOrigin Origin)
        {
            ulong Result;
            uint ApiResult;
            uint OffsetHigh;
            int iOffsetHigh;
            long lResult;
            OffsetHigh = (uint)(Offset >> 32);
            iOffsetHigh = (int)OffsetHigh;
            // Casting the helper's result to uint keeps a low word above 0x7FFFFFFF from
            // sign-extending into the high half when the two halves are combined below.
            ApiResult = (uint)Units.edbosfilemgr.SetFilePointer((IntPtr)FPhysicalHandle, (int)Offset, ref iOffsetHigh, (uint)Origin);
            OffsetHigh = (uint)iOffsetHigh;
            Result = ApiResult | ((ulong)(OffsetHigh) << 32);
            lResult = (long)Result;
            return lResult;
        }

        /// <summary>
        /// Returns the byte count the helper reports, or -1 when the helper returns 0. Read wraps
        /// this call under the section lock.
        /// </summary>
        internal int InternalRead(ref byte[] Buffer, int Offset, int Count)
        {
            int Result;
            uint BytesRead = 0;
            if (Units.edbosfilemgr.ReadFile((IntPtr)FPhysicalHandle, Buffer, (uint)Count, out BytesRead, IntPtr.Zero) == 0)
            {
                Result = -1;
            }
            else
            {
                Result = (int)BytesRead;
            }
            return Result;
        }

        /// <summary>
        /// Works like InternalRead, but any exception thrown during the helper call also yields -1.
        /// Callers therefore see a failure only through the return value.
        /// </summary>
        internal int InternalWrite(byte[] Buffer, int Offset, int Count)
        {
            int Result;
            try
            {
                uint BytesWritten = 0;
                if (Units.edbosfilemgr.WriteFile((IntPtr)FPhysicalHandle, Buffer, (uint)Count, out BytesWritten, IntPtr.Zero) == 0)
                {
                    Result = -1;
                }
                else
                {
                    Result = (int)BytesWritten;
                }
            }
            catch (Exception)
            {
                Result = -1;
            }
            return Result;
        }

        /// <summary>
        /// The seek must come first because the end-of-file helper receives only the handle, so the
        /// current position is what marks the new end. The position is left at Value afterwards.
        /// </summary>
        internal void InternalSetEndOfFile(long Value)
        {
            InternalSeek(Value, TEDBStreamOrigin.orBeginning);
            if (Units.edbosfilemgr.SetEndOfFile((IntPtr)FPhysicalHandle) == 0)
            {
                RaiseOSError();
            }
        }

        /// <summary>
        /// Reads the current position with a zero seek from the current point, then seeks to the
        /// end to get the size. The finally block seeks back, so a caller's position is unchanged.
        /// This method takes no section lock itself.
        /// </summary>
        protected internal override long GetFileSize()
        {
            long OldPosition;
            OldPosition = InternalSeek(0, TEDBStreamOrigin.orCurrent);
            try
            {
                return InternalSeek(0, TEDBStreamOrigin.orEnd);
            }
            finally
            {
                InternalSeek(OldPosition, TEDBStreamOrigin.orBeginning);
            }
        }

        /// <summary>
        /// Reads the creation or last write time of the file on disk and turns it into an engine
        /// time stamp, in the same way CurrentTimeStamp does for the clock; 0 when the file is not
        /// there.
        /// </summary>
        internal long InternalFileTime(bool Created)
        {
            long Result = 0;
            string OSName = Units.edbosfilemgr.OSFileName(FileName, Hidden);
            if (File.Exists(OSName))
            {
                // File.GetCreationTime and File.GetLastWriteTime return local time, so the stamp
                // carries local wall-clock fields.
                DateTime FileTime = Created ? File.GetCreationTime(OSName) : File.GetLastWriteTime(OSName);
                TEDBParsedTimeStamp ParsedTimeStamp = default;
                ParsedTimeStamp.ParsedDate.Year = FileTime.Year;
                ParsedTimeStamp.ParsedDate.Month = FileTime.Month;
                ParsedTimeStamp.ParsedDate.Day = FileTime.Day;
                ParsedTimeStamp.ParsedTime.Hour = FileTime.Hour;
                ParsedTimeStamp.ParsedTime.Minute = FileTime.Minute;
                ParsedTimeStamp.ParsedTime.Second = FileTime.Second;
                ParsedTimeStamp.ParsedTime.MSecond = FileTime.Millisecond;
                edbdatetime.MakeTimeStamp(ParsedTimeStamp, ref Result, false);
            }
            return Result;
        }

        protected internal override long GetFileCreated()
        {
            return InternalFileTime(true);
        }

        protected internal override long GetFileModified()
        {
            return InternalFileTime(false);
        }

        /// <summary>
        /// Holds the section lock because InternalSetEndOfFile moves the shared position before
        /// changing the size.
        /// </summary>
        protected internal override void SetFileSize(long Value)
        {
            LockFileSection();
            try
            {
                InternalSetEndOfFile(Value);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Passes offset and length as low and high 32-bit halves; for example, Offset 0x200000004
        /// becomes 4 and 2. A nonzero helper result means success, and any exception gives false
        /// instead of propagating.
        /// </summary>
        internal bool InternalLock(long Offset, long Count)
        {
            bool Result;
            try
            {
                Result = Units.edbosfilemgr.LockFile((IntPtr)FPhysicalHandle, (uint)Offset, (uint)(Offset >> 32), (uint)Count, (uint)(Count >> 32)) != 0;
            }
            catch (Exception)
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Uses the same halving of offset and count, and the same false-on-exception rule, as
        /// InternalLock.
        /// </summary>
        internal bool InternalUnlock(long Offset, long Count)
        {
            bool Result;
            try
            {
                Result = Units.edbosfilemgr.UnlockFile((IntPtr)FPhysicalHandle, (uint)Offset, (uint)(Offset >> 32), (uint)Count, (uint)(Count >> 32)) != 0;
            }
            catch (Exception)
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Creates the physical file with CreateIt set while holding the section lock. An open
        /// failure goes to CreateError with the file name and message before base.CreateNew builds
        /// the stream.
        /// </summary>
        public override TEDBFileStream CreateNew()
        {
            LockFileSection();
            try
            {
                try
                {
                    InternalOpen(true);
                }
                catch (Exception E)
                {
                    Exception E2 = E;
                    CreateError(FileName, E2.Message);
                }
                return base.CreateNew();
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Only the first user opens the handle. With UseCount at zero, the read-only flags are
        /// reset and re-read from disk, Exclusive is cleared and the open is tried. Later calls go
        /// straight to base.Open, which is the only place IsReadOnly is used.
        /// </summary>
        public override TEDBFileStream Open(bool IsReadOnly)
        {
            TEDBFileStream Result;
            int AttributeResult;
            Exception E2;
            LockFileSection();
            try
            {
                if (UseCount == 0)
                {
                    ReadOnly = false;
                    MarkedReadOnly = false;
                    AttributeResult = 0;
                    try
                    {
                        AttributeResult = InternalAttr();
                    }
                    catch (Exception E)
                    {
                        E2 = E;
                        OpenError(FileName, E2.Message);
                    }
                    if (AttributeResult == 1)
                    {
                        ReadOnly = true;
                        MarkedReadOnly = true;
                    }
                    Exclusive = false;
                    try
                    {
                        InternalOpen();
                    }
                    catch (Exception E)
                    {
                        E2 = E;
                        // A failed writable open is retried read-only. For a file without the
                        // read-only attribute whose first open fails, ReadOnly ends up true while
                        // MarkedReadOnly stays false. If the retry also fails, its message is the
                        // one reported.
                        if (!ReadOnly)
                        {
                            try
                            {
                                ReadOnly = true;
                                InternalOpen();
                            }
                            catch (Exception E3)
                            {
                                E2 = E3;
                                OpenError(FileName, E2.Message);
                            }
                        }
                        else
                        {
                            OpenError(FileName, E2.Message);
                        }
                    }
                }
                Result = base.Open(IsReadOnly);
            }
            finally
            {
                UnlockFileSection();
            }
            return Result;
        }

        /// <summary>
        /// base.Close runs first so that UseCount already reflects this release when deciding
        /// whether the last user is gone and the handle must close.
        /// </summary>
        public override void Close()
        {
            LockFileSection();
            try
            {
                base.Close();
                if (UseCount == 0)
                {
                    InternalClose();
                }
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Renames on disk before calling base.Rename, so the object's name changes only after the
        /// move succeeded. A failure in either step goes to RenameError with both names.
        /// </summary>
        public override void Rename(string NewFileName)
        {
            LockFileSection();
            try
            {
                try
                {
                    InternalRename(NewFileName);
                    base.Rename(NewFileName);
                }
                catch (Exception E)
                {
                    Exception E2 = E;
                    RenameError(FileName, NewFileName, E2.Message);
                }
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Removes the disk file while holding the section lock; the handle is not closed here. Any
        /// exception goes to DeleteError.
        /// </summary>
        public override void Delete()
        {
            LockFileSection();
            try
            {
                try
                {
                    InternalDelete();
                }
                catch (Exception E)
                {
                    Exception E2 = E;
                    DeleteError(FileName, E2.Message);
                }
            }
            finally
            {
                UnlockFileSection();
            }
        }

        public override void Flush()
        {
            LockFileSection();
            try
            {
                InternalFlush();
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Read, Write, Seek, Lock and Unlock share this shape: the section lock is held around a
        /// single Internal* call, so position changes and transfers from different callers do not
        /// interleave.
        /// </summary>
        public override int Read(ref byte[] Buffer, int Offset, int Count)
        {
            LockFileSection();
            try
            {
                return InternalRead(ref Buffer, Offset, Count);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        public override int Write(byte[] Buffer, int Offset, int Count)
        {
            LockFileSection();
            try
            {
                return InternalWrite(Buffer, Offset, Count);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        public override long Seek(long Offset, TEDBStreamOrigin Origin)
        {
            LockFileSection();
            try
            {
                return InternalSeek(Offset, Origin);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// The section lock only serializes calls on this object. The region lock itself is what
        /// InternalLock requests on the file.
        /// </summary>
        public override bool Lock(long Offset, long LockLength)
        {
            LockFileSection();
            try
            {
                return InternalLock(Offset, LockLength);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        public override bool Unlock(long Offset, long LockLength)
        {
            LockFileSection();
            try
            {
                return InternalUnlock(Offset, LockLength);
            }
            finally
            {
                UnlockFileSection();
            }
        }

        /// <summary>
        /// Forces the Units.edbosfilemgr static constructor to run before this type is used, so
        /// that unit's setup happens first. The structs and the manager below do the same.
        /// </summary>
        static TEDBOSFile()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbosfilemgr).TypeHandle);
        }

        public TEDBOSFile(TEDBFileManager Owner)
            : base(Owner)
        {
        }

        /// <summary>
        /// Class-reference object for TEDBOSFile. A single Instance is built in the static
        /// constructor, and xg creates a new TEDBOSFile for a given owner, typed as Object.
        /// </summary>
        [System.CLSCompliantAttribute(false)]
        [ComVisible(false)]
        public class MetaTEDBOSFile : TEDBFile.dd
        {
            public static TEDBOSFile.MetaTEDBOSFile Instance;

            public MetaTEDBOSFile()
                : base()
            {
                FInstanceTypeHandle = typeof(TEDBOSFile).TypeHandle;
                FClassParent = TEDBFile.dd.zu;
            }

            public override Object xg(TEDBFileManager Owner) { Object result = new TEDBOSFile(Owner); return result; }

            static MetaTEDBOSFile()
            {
                Instance = new TEDBOSFile.MetaTEDBOSFile();
                // Also runs TEDBOSFile's static constructor, which in turn runs the unit's.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBOSFile).TypeHandle);
            }
        }

    }
    [TUnitName("edbosfilemgr")]
    public class TEDBOSFileManager : TEDBFileManager
    {
        /// <summary>
        /// Every file object this manager hands out is an operating-system file.
        /// </summary>
        protected internal override TEDBFile CreateFileObject()
        {
            TEDBFile Result = new TEDBOSFile(this);
            return Result;
        }

        protected internal override bool GetVirtualOnly()
        {
            bool Result = false;
            return Result;
        }

        protected internal override bool GetCaseInsensitive()
        {
            bool Result = true;
            return Result;
        }

        /// <summary>
        /// Lists files that match the name part of Mask inside its path part. Directory.GetFiles
        /// returns full paths, so each result is cut to its file name, or to what ExtractFileRoot
        /// gives when IncludeExtensions is false. Names are appended to FileNames without clearing
        /// it first.
        /// </summary>
        public override void GetFileNames(string Mask, bool IncludeExtensions, TEDBStringsList FileNames)
        {
            int I;
            string[] AllFiles = Directory.GetFiles(edbfilemgr.ExtractFilePath(Mask), edbfilemgr.ExtractFileName(Mask));
            for (I = 0; I <= (AllFiles != null ? AllFiles.Length : 0) - 1; I++)
            {
                if (IncludeExtensions)
                {
                    FileNames.Add(edbfilemgr.ExtractFileName(AllFiles[I]));
                }
                else

                {
                    FileNames.Add(edbfilemgr.ExtractFileRoot(AllFiles[I], ""));
                }
            }
        }

        /// <summary>
        /// The base check runs first. Only when it fails is the disk asked, using the OS name built
        /// with IsHidden.
        /// </summary>
        public override bool FileExists(string Value, bool IsHidden)
        {
            bool Result = base.FileExists(Value, IsHidden);
            if (!(Result))
            {
                {
                    Result = File.Exists(Units.edbosfilemgr.OSFileName(Value, IsHidden));
                }
            }
            return Result;
        }

        public override bool PathExists(string Value)
        {
            bool Result = Directory.Exists(Value);
            return Result;
        }

        /// <summary>
        /// Builds a directory chain from the top down by recursing on the parent first, and the
        /// &amp;&amp; skips CreateDirectory when a parent failed. Empty or null input returns true.
        /// After the trailing backslash is dropped, a path shorter than 3 characters, one that
        /// already exists, or one that is its own parent returns true without work, which ends the
        /// recursion.
        /// </summary>
        public override bool CreatePath(string Value)
        {
            bool Result = true;
            if ((Value?.Length ?? 0) > 0)
            {
                string APath = edbfilemgr.ExcludeTrailingBackslash(Value);
                if ((APath?.Length ?? 0) >= 3 && (!(PathExists(APath)) && String.CompareOrdinal(edbfilemgr.ExtractFilePath(APath), APath) != 0))
                {
                    {
                        Result = CreatePath(edbfilemgr.ExtractFilePath(APath)) && Units.edbosfilemgr.CreateDirectory(APath);
                    }
                }
            }
            return Result;
        }

        static TEDBOSFileManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbosfilemgr).TypeHandle);
        }

        public TEDBOSFileManager(TEDBEnvironment EnvironmentToUse)
            : base(EnvironmentToUse)
        {
        }

        [System.CLSCompliantAttribute(false)]
        [ComVisible(false)]
        public class MetaTEDBOSFileManager : TEDBFileManager.de
        {
            public static TEDBOSFileManager.MetaTEDBOSFileManager Instance;

            public MetaTEDBOSFileManager()
                : base()
            {
                FInstanceTypeHandle = typeof(TEDBOSFileManager).TypeHandle;
                FClassParent = TEDBFileManager.de.zv;
            }

            public override Object xg(TEDBEnvironment EnvironmentToUse) { Object result = new TEDBOSFileManager(EnvironmentToUse); return result; }

            /// <summary>
            /// Class-reference constructor of the engine's file managers, which also take the engine
            /// manager; null for this plain manager.
            /// </summary>
            public virtual Object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse) { Object result = null; return result; }

            static MetaTEDBOSFileManager()
            {
                Instance = new TEDBOSFileManager.MetaTEDBOSFileManager();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBOSFileManager).TypeHandle);
            }
        }
    }

    /// <summary>
    /// Plain record using the default sequential struct layout. Its static constructor only runs
    /// the unit's setup.
    /// </summary>
    public struct TOverlapped
    {
        public IntPtr Internal;
        public IntPtr InternalHigh;
        public System.UInt32 Offset;
        public System.UInt32 OffsetHigh;
        public IntPtr hEvent;
        static TOverlapped()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbosfilemgr).TypeHandle);
        }
    }

    /// <summary>
    /// Plain record using the default sequential struct layout. Its static constructor only runs
    /// the unit's setup.
    /// </summary>
    public struct TSecurityAttributes
    {
        public System.UInt32 nLength;
        public IntPtr lpSecurityDescriptor;
        public Borland.Delphi.LongBool bInheritHandle;
        static TSecurityAttributes()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.edbosfilemgr).TypeHandle);
        }
    }
}
