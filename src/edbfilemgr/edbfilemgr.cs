/*
 * Keeps a sorted, lock-guarded registry of TEDBFile objects and hands out TEDBFileStream handles
 * onto them. TEDBFileManager holds the files in a growable array kept in the order
 * CompareFileNames gives. FindFile binary-searches that array and yields either the match index or
 * the insertion point. CreateFile, OpenFile, RenameFile and DeleteFile use that index while still
 * holding FFilesSection. Each stream forwards seeks, reads, writes and locks to its shared
 * TEDBFile, and disposing a stream calls CloseFile, which drops and frees the file once its use
 * count reaches zero, unless the manager is VirtualOnly and the file is not temporary. The
 * edbosfilemgr namespace declares THandle as an alias for IntPtr.
 */
namespace edbfilemgr {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using edbcommon;
    using edbstring;
    using edbenv;
    using edberror;
    using Borland.Delphi;

    [TUnitName("edbfilemgr")]
    public class TEDBFileManager : System.IDisposable {
        internal TEDBEnvironment FEnvironment;
        /// <summary>
        /// Number of occupied slots at the front of FFiles; the slots from here up to
        /// FFilesCapacity are spare.
        /// </summary>
        internal int FNumFiles;
        /// <summary>
        /// Allocated length of FFiles; only SetFilesCapacity changes it, and it never shrinks.
        /// </summary>
        internal int FFilesCapacity;
        /// <summary>
        /// Registered files in ascending order as CompareFileNames ranks them; FindFile's binary
        /// search and every insert position depend on this order being kept.
        /// </summary>
        internal TEDBFile[] FFiles;
        /// <summary>
        /// Guards FNumFiles and FFiles. FindFile, InsertFileObject and DeleteFileObject do not take
        /// it themselves, so callers must hold it around them.
        /// </summary>
        internal TEDBCriticalSection FFilesSection;

        /// <summary>
        /// Grows FFiles to the count that BlockOffset returns for Value and 128. A result not above
        /// the current capacity does nothing, so the array never shrinks. Existing entries are
        /// copied into the new array, up to the smaller of the two lengths.
        /// </summary>
        internal void SetFilesCapacity(int Value) {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 128);
            if (Value > this.FFilesCapacity) {
                TEDBFile[] oldFFiles = this.FFiles;
                this.FFiles = new TEDBFile[Value < 0 ? 0 : Value];
                TEDBFile[] newFFiles = this.FFiles;
                // Skipped on the first allocation, when there is no old array to copy from.
                if (Value > 0 && oldFFiles != null) {
                    int size = oldFFiles.Length;
                    if (size > Value) {
                        size = Value;
                    }
                    ;
                    if (size > 0) {
                        Array.Copy(oldFFiles, newFFiles, size);
                    }
                    ;
                }
                ;
                this.FFilesCapacity = Value;
            }
            ;
        }

        /// <summary>
        /// Opens a gap at InsertPos and stores Value there, growing the array first. E.g. with 3
        /// files and InsertPos 1, the count becomes 4 and Array.Copy moves 4-1-1 = 2 entries from
        /// slots 1..2 to 2..3; Array.Copy handles overlapping ranges within one array. InsertPos
        /// equal to the count appends without shifting.
        /// </summary>
        internal void InsertFileObject(int InsertPos, TEDBFile Value) {
            if (InsertPos < this.FNumFiles) {
                this.FNumFiles++;
                SetFilesCapacity(this.FNumFiles);
                Array.Copy(FFiles, InsertPos, this.FFiles, InsertPos + 1, this.FNumFiles - 1 - InsertPos);
            }
            else {
                this.FNumFiles++;
                SetFilesCapacity(this.FNumFiles);
            }
            ;
            this.FFiles[InsertPos] = Value;
        }

        /// <summary>
        /// Closes the gap at DeletePos by shifting later entries down one, then clears the old last
        /// slot so no reference remains past FNumFiles. E.g. with 4 files and DeletePos 1, entries
        /// 2..3 move to 1..2 and slot 3 becomes null. The removed object is not freed here; callers
        /// free it.
        /// </summary>
        internal void DeleteFileObject(int DeletePos) {
            if (DeletePos < this.FNumFiles - 1) {
                Array.Copy(this.FFiles, DeletePos + 1, this.FFiles, DeletePos, this.FNumFiles - (DeletePos + 1));
            }
            ;
            this.FFiles[this.FNumFiles - 1] = null;
            this.FNumFiles--;
        }

        /// <summary>
        /// Frees the registered files from the last to the first and stores the result of
        /// FreeAndNil back into each slot.
        /// </summary>
        internal void FreeFiles() {
            int i = this.FNumFiles - 1;
            if (i >= 0) {
                do {
                    object dispose = this.FFiles[i];
                    edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                    this.FFiles[i] = dispose as TEDBFile;
                    i--;
                } while (!(i == -1));
            }
            ;
        }

        /// <summary>
        /// LockFiles and UnlockFiles are the Enter/Leave pair on FFilesSection; every caller in
        /// this class pairs them in try/finally, so an exception cannot leave the section held.
        /// </summary>
        internal void LockFiles() {
            this.FFilesSection.Enter();
        }

        internal void UnlockFiles() {
            this.FFilesSection.Leave();
        }

        /// <summary>
        /// Called when a stream is disposed; the whole check-close-remove sequence runs under the
        /// list lock, so no other thread can open the file between the close and its removal.
        /// </summary>
        internal void CloseFile(ref TEDBFile FileObjectToClose) {
            this.LockFiles();
            try {
                int i = 0;
                // Does nothing if no file is registered under this object's name or the object is
                // already unused.
                if (this.FindFile(FileObjectToClose.FileName, ref i) && FileObjectToClose.UseCount > 0) {
                    FileObjectToClose.Close();
                    // Close may leave other users in place; teardown happens only once the count
                    // is down to zero.
                    if (FileObjectToClose.UseCount == 0) {
                        // Temporary files are deleted through the file object, dropped from the
                        // list and freed; the caller's reference receives the result of
                        // FreeAndNil.
                        if (FileObjectToClose.Temporary) {
                            FileObjectToClose.Delete();
                            this.DeleteFileObject(i);
                            object dispose = FileObjectToClose;
                            edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                            FileObjectToClose = dispose as TEDBFile;
                        }
                        else {
                            // Under VirtualOnly, a closed persistent file stays registered with
                            // its object intact, so a later FindFile or OpenFile still finds it;
                            // otherwise it is dropped and freed like a temporary one, without
                            // Delete.
                            if (!this.VirtualOnly) {
                                this.DeleteFileObject(i);
                                object dispose = FileObjectToClose;
                                edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                                FileObjectToClose = dispose as TEDBFile;
                            }
                            ;
                        }
                        ;
                    }
                    ;
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
        }

        protected internal TEDBEnvironment Environment {
            get {
                return this.FEnvironment;
            }
        }

        /// <summary>
        /// Base-class defaults that subclasses override. With VirtualOnly true, OpenFile,
        /// RenameFile and DeleteFile raise NotFoundError for names that are not registered instead
        /// of building a transient file object.
        /// </summary>
        protected internal virtual bool GetVirtualOnly() {
            return true;
        }

        /// <summary>
        /// Passed to MatchString by GetFileNames to choose case-insensitive matching.
        /// </summary>
        protected internal virtual bool GetCaseInsensitive() {
            return true;
        }

        /// <summary>
        /// Read through MaximumFileSize; a subclass can override it to report another limit.
        /// </summary>
        protected internal virtual long GetMaximumFileSize() {
            return 2000000000L;
        }

        /// <summary>
        /// Factory used by CreateFile, OpenFile, RenameFile and DeleteFile; overriding it lets a
        /// subclass supply its own TEDBFile type.
        /// </summary>
        protected internal virtual TEDBFile CreateFileObject() {
            return new TEDBFile(this);
        }

        /// <summary>
        /// Every error method below funnels into this one, which throws EEDBException with code 600
        /// and the message wrapped in "File manager error (...)". Unless FileError is overridden,
        /// none of them returns.
        /// </summary>
        protected internal virtual void FileError([In()] string ErrorMsg) {
            throw new EEDBException(600, edbstring.Units.edbstring.FormatString("File manager error (%s)", new string[] {ErrorMsg}));
        }

        protected internal virtual void CreateError([In()] string NewFileName, [In()] string Msg) {
            this.FileError(edbstring.Units.edbstring.FormatString("Cannot create file %s (OS Error: %s)", new string[] {NewFileName, Msg}));
        }

        protected internal virtual void OpenError([In()] string ExistingFileName, [In()] string Msg) {
            this.FileError(edbstring.Units.edbstring.FormatString("Cannot open file %s (OS Error: %s)", new string[] {ExistingFileName, Msg}));
        }

        protected internal virtual void AccessError([In()] string ExistingFileName) {
            this.FileError(edbstring.Units.edbstring.FormatString("Access denied to the file %s", new string[] {ExistingFileName}));
        }

        protected internal virtual void NotFoundError([In()] string ExistingFileName) {
            this.FileError(edbstring.Units.edbstring.FormatString("File %s not found", new string[] {ExistingFileName}));
        }

        protected internal virtual void RenameError([In()] string ExistingFileName, [In()] string NewFileName, [In()] string Msg) {
            this.FileError(edbstring.Units.edbstring.FormatString("Cannot rename the file %s to %s (OS Error: %s)", new string[] {ExistingFileName, NewFileName, Msg}));
        }

        protected internal virtual void DeleteError([In()] string ExistingFileName, [In()] string Msg) {
            this.FileError(edbstring.Units.edbstring.FormatString("Cannot delete the file %s (OS Error: %s)", new string[] {ExistingFileName, Msg}));
        }

        /// <summary>
        /// Starts with no files, with capacity requested for 512 entries.
        /// </summary>
        public TEDBFileManager(TEDBEnvironment EnvironmentToUse) {
            this.FEnvironment = EnvironmentToUse;
            this.FFilesSection = new TEDBCriticalSection();
            SetFilesCapacity(512);
        }

        protected internal bool Disposed_;

        /// <summary>
        /// Disposed_ makes a second call do nothing. Files are freed before the critical section
        /// that guarded them.
        /// </summary>
        public virtual void Dispose() {
            if (!this.Disposed_) {
                this.FreeFiles();
                object dispose = this.FFilesSection;
                edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                this.FFilesSection = dispose as TEDBCriticalSection;
                this.Disposed_ = true;
            }
        }

        [Browsable(false)]
        public bool VirtualOnly {
            get {
                return this.GetVirtualOnly();
            }
        }

        [Browsable(false)]
        public bool CaseInsensitive {
            get {
                return this.GetCaseInsensitive();
            }
        }

        [Browsable(false)]
        public long MaximumFileSize {
            get {
                return this.GetMaximumFileSize();
            }
        }

        /// <summary>
        /// Exposes the backing array itself: its length is the capacity, and only the first
        /// FNumFiles entries are registered files. The setter replaces the array without adjusting
        /// FNumFiles or FFilesCapacity.
        /// </summary>
        [Browsable(false)]
        public TEDBFile[] Files {
            get {
                return this.FFiles;
            }

            set {
                this.FFiles = value;
            }
        }

        /// <summary>
        /// Appends to FileNames each registered file whose full FileName matches Mask,
        /// case-insensitively when CaseInsensitive is true; the list is not cleared first. Names
        /// pass through ExtractFileName, and, when IncludeExtensions is false, also through
        /// ExtractFileRoot with an empty second argument. Only registered files are considered, not
        /// the disk.
        /// </summary>
        public virtual void GetFileNames([In()] string Mask, bool IncludeExtensions, TEDBStringsList FileNames) {
            this.LockFiles();
            try {
                int i = 0;
                int dim = this.FNumFiles - 1, iTemp = i;
                // dim becomes one past the last index, so the do/while visits indexes
                // 0..FNumFiles-1 and is skipped entirely when the list is empty.
                if (dim >= iTemp) {
                    dim++;
                    do {
                        TEDBFile FileObject = this.FFiles[iTemp];
                        if (edbstring.Units.edbstring.MatchString(FileObject.FileName, Mask, '\0', this.CaseInsensitive)) {
                            if (IncludeExtensions) {
                                FileNames.Add(edbfilemgr.Units.edbfilemgr.ExtractFileName(FileObject.FileName));
                            }
                            else {
                                FileNames.Add(edbfilemgr.Units.edbfilemgr.ExtractFileRoot(edbfilemgr.Units.edbfilemgr.ExtractFileName(FileObject.FileName), ""));
                            }
                            ;
                        }
                        ;
                        iTemp++;
                    } while (!(iTemp == dim));
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
        }

        /// <summary>
        /// Binary search over the sorted registry, without locking. It returns true with IndexPos
        /// at the match, or false with IndexPos at the slot where Value would be inserted to keep
        /// the order. An empty list gives false and 0.
        /// </summary>
        public bool FindFile([In()] string Value, ref int IndexPos) {
            int L = 0;
            int R = 0;
            int C = 0;
            bool Result = false;
            IndexPos = 0;
            if (this.FNumFiles != 0) {
                C = 0;
                L = 0;
                R = this.FNumFiles - 1;
                if (L <= R) {
                    do {
                        IndexPos = (L + R) / 2;
                        C = edbfilemgr.Units.edbfilemgr.CompareFileNames(this.FFiles[IndexPos], Value);
                        // A C of -1 means the probed entry ranks before Value, so the search moves
                        // right; a C of 1 moves it left; a C of 0 is a hit.
                        if (!(C == -1)) {
                            if (C == 0) {
                                Result = true;
                                break;
                            }
                            else {
                                if (C == 1) {
                                    R = IndexPos - 1;
                                }
                                ;
                            }
                            ;
                        }
                        else {
                            L = IndexPos + 1;
                        }
                        ;
                    } while (L <= R);
                }
                ;
                // After a miss, a final C of -1 means Value belongs after the last probed entry,
                // so IndexPos moves one right. A final C of 1 leaves IndexPos on the probed entry,
                // which Value belongs before. E.g. two files where probe 0 gives -1 and probe 1
                // gives 1: L becomes 1, then R becomes 0, and IndexPos ends at 1.
                if (C == -1 && IndexPos < this.FNumFiles) {
                    IndexPos = IndexPos + 1;
                }
                ;
            }
            ;
            return Result;
        }

        /// <summary>
        /// Looks only in the registry, under the lock; a file present on disk but not registered
        /// reports false.
        /// </summary>
        public virtual bool FileExists([In()] string Value, [DefaultParameterValue(false)] bool IsHidden) {
            bool Result = false;
            this.LockFiles();
            try {
                int i = 0;
                Result = this.FindFile(Value, ref i);
            }
            finally {
                this.UnlockFiles();
            }
            return Result;
        }

        /// <summary>
        /// Creates or recreates Value and returns the stream from CreateNew; the lock is held
        /// throughout, so the IndexPos from FindFile stays valid for the insert.
        /// </summary>
        public TEDBFileStream CreateFile([In()] string Value, [DefaultParameterValue(false)] bool IsExclusive, [DefaultParameterValue(false)] bool IsTemporary, [DefaultParameterValue(false)] bool IsHidden) {
            TEDBFileStream Result = default(TEDBFileStream);
            this.LockFiles();
            try {
                Result = null;
                TEDBFile FileObject = default(TEDBFile);
                int IndexPos = 0;
                if (this.FindFile(Value, ref IndexPos)) {
                    FileObject = this.FFiles[IndexPos];
                    // A registered file still in use cannot be recreated; the access error is
                    // raised through the file object.
                    if (FileObject.UseCount > 0) {
                        FileObject.AccessError(Value);
                    }
                    else {
                        // An idle registered file is reused: the new flags overwrite the stored
                        // ones before CreateNew.
                        FileObject.Exclusive = IsExclusive;
                        FileObject.Temporary = IsTemporary;
                        FileObject.Hidden = IsHidden;
                        Result = FileObject.CreateNew();
                    }
                    ;
                }
                else {
                    // The new object is added to the list only after CreateNew succeeds.
                    FileObject = this.CreateFileObject();
                    try {
                        FileObject.FileName = Value;
                        FileObject.Exclusive = IsExclusive;
                        FileObject.Temporary = IsTemporary;
                        FileObject.Hidden = IsHidden;
                        Result = FileObject.CreateNew();
                        this.InsertFileObject(IndexPos, FileObject);
                    }
                    catch {
                        object dispose = FileObject;
                        edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                        FileObject = dispose as TEDBFile;
                        throw;
                    }
                    ;
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
            return Result;
        }

        /// <summary>
        /// Opens Value and returns the stream from the file object's Open. A registered file is
        /// shared or reopened; an unregistered one is opened from scratch only when VirtualOnly is
        /// false.
        /// </summary>
        public TEDBFileStream OpenFile([In()] string Value, [DefaultParameterValue(false)] bool IsExclusive, [DefaultParameterValue(false)] bool IsReadOnly, [DefaultParameterValue(false)] bool IsHidden) {
            TEDBFileStream Result = default(TEDBFileStream);
            this.LockFiles();
            try {
                Result = null;
                TEDBFile FileObject = default(TEDBFile);
                int IndexPos = 0;
                if (this.FindFile(Value, ref IndexPos)) {
                    FileObject = this.FFiles[IndexPos];
                    if (FileObject.UseCount > 0) {
                        // Sharing needs both sides to be non-exclusive; an existing exclusive user
                        // or an exclusive request raises AccessError.
                        if (!FileObject.Exclusive && !IsExclusive) {
                            Result = FileObject.Open(IsReadOnly);
                        }
                        else {
                            FileObject.AccessError(Value);
                        }
                        ;
                    }
                    else {
                        // With no current users, the request's Exclusive and Hidden settings
                        // replace the stored ones; Temporary keeps its earlier value.
                        FileObject.Exclusive = IsExclusive;
                        FileObject.Hidden = IsHidden;
                        Result = FileObject.Open(IsReadOnly);
                    }
                    ;
                }
                else if (!this.VirtualOnly) {
                    FileObject = this.CreateFileObject();
                    try {
                        FileObject.FileName = Value;
                        FileObject.Exclusive = IsExclusive;
                        FileObject.Hidden = IsHidden;
                        Result = FileObject.Open(IsReadOnly);
                        this.InsertFileObject(IndexPos, FileObject);
                    }
                    catch {
                        object dispose = FileObject;
                        edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                        FileObject = dispose as TEDBFile;
                        throw;
                    }
                    ;
                }
                else {
                    this.NotFoundError(Value);
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
            return Result;
        }

        /// <summary>
        /// Renames Value to NewFileName, keeping the registry sorted. A registered source must be
        /// idle; an unregistered one is renamed through a throwaway object unless VirtualOnly is
        /// set.
        /// </summary>
        public void RenameFile([In()] string Value, [In()] string NewFileName) {
            this.LockFiles();
            try {
                int i = 0;
                // A registered target name blocks the rename with AccessError on NewFileName.
                if (!this.FindFile(NewFileName, ref i)) {
                    TEDBFile FileObject = default(TEDBFile);
                    if (this.FindFile(Value, ref i)) {
                        FileObject = this.FFiles[i];
                        if (FileObject.UseCount == 0) {
                            FileObject.Rename(NewFileName);
                            // Removing and reinserting keeps the array sorted under the new name.
                            // The second FindFile cannot match, since NewFileName was checked
                            // absent, so it only supplies the insertion point in the shortened
                            // list.
                            this.DeleteFileObject(i);
                            this.FindFile(NewFileName, ref i);
                            this.InsertFileObject(i, FileObject);
                        }
                        else {
                            FileObject.AccessError(Value);
                        }
                        ;
                    }
                    else if (!this.VirtualOnly) {
                        FileObject = this.CreateFileObject();
                        try {
                            FileObject.FileName = Value;
                            FileObject.Rename(NewFileName);
                        }
                        finally {
                            object dispose = FileObject;
                            edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                            FileObject = dispose as TEDBFile;
                        }
                    }
                    else {
                        this.NotFoundError(Value);
                    }
                    ;
                }
                else {
                    this.AccessError(NewFileName);
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
        }

        /// <summary>
        /// Deletes Value through a file object. A registered file must be idle and is then dropped
        /// from the list and freed; an unregistered one is deleted through a throwaway object
        /// unless VirtualOnly is set.
        /// </summary>
        public void DeleteFile([In()] string Value) {
            this.LockFiles();
            try {
                int i = 0;
                TEDBFile FileObject = default(TEDBFile);
                if (this.FindFile(Value, ref i)) {
                    FileObject = this.FFiles[i];
                    if (FileObject.UseCount == 0) {
                        FileObject.Delete();
                        this.DeleteFileObject(i);
                        object dispose = FileObject;
                        edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                        FileObject = dispose as TEDBFile;
                    }
                    else {
                        FileObject.AccessError(Value);
                    }
                    ;
                }
                else if (!this.VirtualOnly) {
                    FileObject = this.CreateFileObject();
                    try {
                        FileObject.FileName = Value;
                        FileObject.Delete();
                    }
                    finally {
                        object dispose = FileObject;
                        edbcommon.Units.edbcommon.FreeAndNil(ref dispose);
                        FileObject = dispose as TEDBFile;
                    }
                }
                else {
                    this.NotFoundError(Value);
                }
                ;
            }
            finally {
                this.UnlockFiles();
            }
        }

        /// <summary>
        /// Base versions report success without doing anything; subclasses that work with real
        /// paths override them.
        /// </summary>
        public virtual bool PathExists([In()] string Value) {
            return true;
        }

        public virtual bool CreatePath([In()] string Value) {
            return true;
        }

        /// <summary>
        /// Delphi-style TObject members; each forwards to TObjectHelper with this instance or the
        /// metaclass.
        /// </summary>
        public void Free() {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(TClass))]
        public TClass ClassType() {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(TEDBFileManagerClass Self) {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TEDBFileManagerClass Self, [In()] string Name) {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(TEDBFileManagerClass Self) {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static System.Type ClassInfo(TEDBFileManagerClass Self) {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TEDBFileManagerClass Self, TClass AClass) {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TEDBFileManagerClass Self, [In()] string AName) {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TEDBFileManagerClass Self, System.Reflection.MemberInfo ACode) {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In()] string AName) {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message) {
            TObjectHelper.Dispatch(this, ref Message);
        }

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class TEDBFileManagerClass : TClass {
            public static TEDBFileManagerClass Instance;

            public TEDBFileManagerClass() {
                this.FInstanceTypeHandle = typeof(TEDBFileManager).TypeHandle;
            }

            /// <summary>
            /// Creates the shared Instance and ensures TEDBFileManager's own static constructor has
            /// run.
            /// </summary>
            static TEDBFileManagerClass() {
                Instance = new TEDBFileManagerClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFileManager).TypeHandle);
            }

            public virtual object Create(TEDBEnvironment EnvironmentToUse) {
                object Result = default(object);
                Result = new TEDBFileManager(EnvironmentToUse);
                return Result;
            }
        }

        /// <summary>
        /// Forces the static constructor of edbfilemgr.Units.edbfilemgr to run before this class is
        /// used.
        /// </summary>
        static TEDBFileManager() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfilemgr.Units.edbfilemgr).TypeHandle);
        }
    }

    [TUnitName("edbfilemgr")]
    public class TEDBFileStream : TEDBStream, IDisposable {
        internal TEDBFile FFileObject;
        internal long FPosition;
        /// <summary>
        /// Exclusive and ReadOnly are stored on the stream itself; the constructor leaves them
        /// false.
        /// </summary>
        internal bool FExclusive;
        internal bool FReadOnly;
        internal string GetFileName() {
            string Result = this.FFileObject.FileName;
            return Result;
        }

        internal bool GetMarkedReadOnly() {
            bool Result = this.FFileObject.MarkedReadOnly;
            return Result;
        }

        internal bool GetHidden() {
            bool Result = this.FFileObject.Hidden;
            return Result;
        }

        internal bool GetTemporary() {
            bool Result = this.FFileObject.Temporary;
            return Result;
        }

        /// <summary>
        /// Position is not held by this class: reading it seeks by 0 from the current point and
        /// returns the result, and setting it seeks from the start.
        /// </summary>
        protected internal override long GetPosition() {
            return this.Seek(0, edbcommon.TEDBStreamOrigin.soCurrent);
        }

        protected internal override void SetPosition([In()] long Value) {
            this.Seek(Value, edbcommon.TEDBStreamOrigin.soBeginning);
        }

        /// <summary>
        /// Size comes from the file object, so it is shared by every stream open on the same file.
        /// </summary>
        protected internal override long GetSize() {
            return this.FFileObject.FileSize;
        }

        protected internal override void SetSize([In()] long Value) {
            this.FFileObject.FileSize = Value;
        }

        public TEDBFileStream(TEDBFile NewFileObject) {
            this.FFileObject = NewFileObject;
        }

        protected internal bool Disposed_;

        /// <summary>
        /// Hands the file back to its manager's CloseFile; if that was the last use and the file is
        /// freed, FFileObject receives FreeAndNil's result. Disposed_ prevents a second close.
        /// </summary>
        public virtual void Dispose() {
            if (!this.Disposed_) {
                this.FFileObject.FileManager.CloseFile(ref this.FFileObject);
                this.Disposed_ = true;
            }
        }

        [Browsable(false)]
        public bool Exclusive {
            get {
                return this.FExclusive;
            }

            set {
                this.FExclusive = value;
            }
        }

        [Browsable(false)]
        public bool ReadOnly {
            get {
                return this.FReadOnly;
            }

            set {
                this.FReadOnly = value;
            }
        }

        [Browsable(false)]
        public bool MarkedReadOnly {
            get {
                return this.GetMarkedReadOnly();
            }
        }

        [Browsable(false)]
        public string FileName {
            get {
                return this.GetFileName();
            }
        }

        [Browsable(false)]
        public bool Temporary {
            get {
                return this.GetTemporary();
            }
        }

        [Browsable(false)]
        public bool Hidden {
            get {
                return this.GetHidden();
            }
        }

        /// <summary>
        /// Seek, Read and Write pass the stream itself as the first argument, so the shared
        /// TEDBFile receives the calling stream with each request.
        /// </summary>
        public override long Seek([In()] long Offset, edbcommon.TEDBStreamOrigin Origin) {
            return this.FFileObject.Seek(this, Offset, Origin);
        }

        public override int Read(ref byte[] Buffer, int Offset, int Count) {
            return this.FFileObject.Read(this, ref Buffer, Offset, Count);
        }

        public override int Write([In()] byte[] Buffer, int Offset, int Count) {
            return this.FFileObject.Write(this, Buffer, Offset, Count);
        }

        public void Flush() {
            this.FFileObject.Flush();
        }

        /// <summary>
        /// LockIt chooses between the file object's Lock and Unlock over the same byte range, and
        /// their result is returned unchanged.
        /// </summary>
        public bool LockRegion([In()] long Offset, [In()] long LockLength, bool LockIt) {
            bool Result = false;
            if (LockIt) {
                Result = this.FFileObject.Lock(Offset, LockLength);
            }
            else {
                Result = this.FFileObject.Unlock(Offset, LockLength);
            }
            ;
            return Result;
        }

        /// <summary>
        /// Enters and leaves the file object's own section, which is separate from the manager's
        /// list lock.
        /// </summary>
        public void LockStream() {
            this.FFileObject.LockFileSection();
        }

        public void UnlockStream() {
            this.FFileObject.UnlockFileSection();
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TEDBFileStreamClass : TEDBStream.ci {
            public static TEDBFileStreamClass Instance;

            public TEDBFileStreamClass() {
                this.FInstanceTypeHandle = typeof(TEDBFileStream).TypeHandle;
                this.FClassParent = TEDBStream.ci.uv;
            }

            static TEDBFileStreamClass() {
                Instance = new TEDBFileStreamClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFileStream).TypeHandle);
            }

            public virtual object Create(TEDBFile NewFileObject) {
                object Result = default(object);
                Result = new TEDBFileStream(NewFileObject);
                return Result;
            }
        }

        /// <summary>
        /// Forces the static constructor of edbfilemgr.Units.edbfilemgr to run before streams are
        /// used.
        /// </summary>
        static TEDBFileStream() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfilemgr.Units.edbfilemgr).TypeHandle);
        }
    }
}

namespace edbosfilemgr {
    using System;
    using Borland.Delphi;

    /// <summary>
    /// Type-alias marker mapping THandle to IntPtr; GetImplType reports IntPtr as the implementing
    /// type.
    /// </summary>
    [TAlias(typeof(IntPtr))]
    public class THandle : Borland.Delphi.TUniqueTypeModifier {
        public static System.Type GetImplType() {
            return typeof(IntPtr);
        }
    }
}
