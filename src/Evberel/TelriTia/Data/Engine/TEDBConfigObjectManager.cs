/*
 * Keeps one lockable configuration object in step with a file that holds a fixed-size header
 * followed by the object's serialized body. Both parts are encrypted when the subclass's master
 * setting says so. Initialize copies the master signature, password digest, character set and
 * encryption flag into the manager, and Open then creates or reads the file. After that,
 * BeginRead/EndRead, or BeginUpdate followed by EndUpdate or CancelUpdate, bracket access under
 * the lock manager's read, transaction and write locks. An update counter stored in the header is
 * advanced on each header save and compared on each check, so the body is reread only when the
 * file has been written since the manager last looked. Updates write through a backup copy of the
 * whole file, which is copied back if writing fails.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using Borland.Delphi;
    using Borland.Delphi.Units;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;
    using Evberel.TelriTia.Data.Engine.Units;

    /// <summary>
    /// Abstract base: subclasses supply the master signature, password digest and encryption flag
    /// that a file header must match. They may also override the file-name getters, the error
    /// hooks, InternalOpen, InternalClose and ConfigObjectCreated.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbobjmgr")]
    public abstract class TEDBConfigObjectManager : IDisposable
    {
        /// <summary>
        /// The object whose content is read from and written to the file; it is also the key passed
        /// to every lock and unlock call.
        /// </summary>
        internal TEDBLockableConfigObject FConfigObject;
        internal TEDBLockManager FLockManager;
        internal TEDBFileManager FFileManager;
        internal string FFileName;
        /// <summary>
        /// Null until InternalOpen opens or creates the file, and null again after InternalClose or
        /// a failed open.
        /// </summary>
        internal TEDBFileStream FFileStream;
        internal string FBackupCopyFileName;
        /// <summary>
        /// Scratch buffer, sized to HeaderSize by Initialize, in which the header is built before
        /// writing or decoded after reading.
        /// </summary>
        internal TEDBMemoryStream FHeaderStream;
        /// <summary>
        /// Byte length of the body stored after the header, taken from the header or from the
        /// padded stream in WriteConfigObject; zero until one of those runs, a case BeginRead
        /// handles specially.
        /// </summary>
        internal int FConfigObjectSize;
        /// <summary>
        /// Holds the serialized body only while ReadConfigObject or WriteConfigObject runs; both
        /// set its size back to zero in a finally block.
        /// </summary>
        internal TEDBMemoryStream FConfigObjectStream;
        internal TEDBDigest FSignatureDigest;
        internal int FCharacterSet;
        internal bool FEncrypted;
        internal TEDBDigest FPasswordDigest;
        internal bool FOpened;
        /// <summary>
        /// Nesting depth of BeginRead calls; EndRead releases the read lock only when this returns
        /// to zero.
        /// </summary>
        internal int FReadLockCounter;
        /// <summary>
        /// Last update counter read from or written to the header; CheckForChanges compares against
        /// it, and a failed open resets it to zero.
        /// </summary>
        internal int FUpdateCounter;
        internal int FCompressionLevel;
        /// <summary>
        /// True between BeginUpdate and EndUpdate or CancelUpdate; while set, BeginRead and EndRead
        /// do nothing because the transaction lock is already held.
        /// </summary>
        internal bool FUpdating;

        /// <summary>
        /// Each holds a single handler, not a combined list: the event add accessors below replace
        /// whatever is stored.
        /// </summary>
        internal TEDBConfigObjectNotifyEvent FConfigObjectChanged;
        internal TEDBConfigObjectNotifyEvent FOnLoadConfigObject;
        internal TEDBConfigObjectNotifyEvent FOnSaveConfigObject;

        protected internal bool Disposed_;

        /// <summary>
        /// ValidateHeader checks the stored signature against the subclass's master values, and
        /// Initialize copies those values into a new header.
        /// </summary>
        protected internal abstract TEDBDigest GetMasterSignatureDigest();
        protected internal abstract bool ValidateMasterSignatureDigest(TEDBDigest Value);

        /// <summary>
        /// Decides whether header and body are encrypted on write and decrypted on read, and which
        /// encryption checks ValidateHeader applies.
        /// </summary>
        protected internal abstract bool GetMasterEncrypted();

        protected internal abstract TEDBDigest GetMasterPasswordDigest();

        /// <summary>
        /// Passes the fixed byte count 49 to edbcommon.BlockOffset with block size 8, the same
        /// helper WriteConfigObject uses to pad the body. The result is recomputed on each
        /// HeaderSize read and is also the file offset of the body.
        /// </summary>
        internal int GetHeaderSize()
        {
            int LResult;

            LResult = 49;

            LResult = edbcommon.BlockOffset(LResult, 8);

            return LResult;
        }

        /// <summary>
        /// Rereads the header, and reads the body only if the header's update counter differs from
        /// the cached one, returning true in that case. For example, a cached 5 against 6 in the
        /// file means the file was saved since the last look, so the body is reloaded. Temporary
        /// objects have no file and give false. BeginRead and BeginUpdate call this after taking
        /// their lock.
        /// </summary>
        internal virtual bool CheckForChanges()
        {
            bool LResult = default(bool);
            int LOldUpdateCounter = default(int);

            LResult = false;

            if (!FConfigObject.Temporary)
            {
                LOldUpdateCounter = FUpdateCounter;

                ReadHeader();

                if (FUpdateCounter != LOldUpdateCounter)
                {
                    ReadConfigObject();

                    LResult = true;
                }
            }

            return LResult;
        }

        /// <summary>
        /// Fields are read in exactly the order SaveHeader writes them: signature digest, character
        /// set, encrypted flag, password digest, update counter, compression level, body size. The
        /// two methods must change together.
        /// </summary>
        internal void LoadHeader()
        {
            TEDBMemoryStream LHeaderStream = FHeaderStream; try

            {
                FSignatureDigest.Load(FHeaderStream);

                FCharacterSet = LHeaderStream.ReadInteger();

                FEncrypted = LHeaderStream.ReadBoolean();

                FPasswordDigest.Load(FHeaderStream);

                FUpdateCounter = LHeaderStream.ReadInteger();

                FCompressionLevel = LHeaderStream.ReadInteger();

                FConfigObjectSize = LHeaderStream.ReadInteger();
            }

            finally { }
        }

        /// <summary>
        /// Refreshes the encrypted flag from the master setting and advances the update counter
        /// with edbmath.WrapIncInteger, so each saved header carries a new counter that
        /// CheckForChanges elsewhere will notice. FConfigObjectSize must already hold the new body
        /// length, which is why callers run WriteConfigObject first.
        /// </summary>
        internal void SaveHeader()
        {
            FEncrypted = GetMasterEncrypted();

            FUpdateCounter = edbmath.WrapIncInteger(FUpdateCounter, 1);

            TEDBMemoryStream LHeaderStream = FHeaderStream; try

            {
                FSignatureDigest.Save(FHeaderStream);

                LHeaderStream.WriteInteger(FCharacterSet);

                LHeaderStream.WriteBoolean(FEncrypted);

                FPasswordDigest.Save(FHeaderStream);

                LHeaderStream.WriteInteger(FUpdateCounter);

                LHeaderStream.WriteInteger(FCompressionLevel);

                LHeaderStream.WriteInteger(FConfigObjectSize);
            }

            finally { }
        }

        /// <summary>
        /// Loads HeaderSize bytes from offset 0 while holding the file stream's lock, decrypts them
        /// when the master is encrypted, then parses and validates them; any mismatch throws
        /// through ValidateError.
        /// </summary>
        internal void ReadHeader()
        {
            TEDBFileStream LFileStream = FFileStream;

            LFileStream.LockStream();try

            {
                LFileStream.Seek(0L, TEDBStreamOrigin.orBeginning);

                FHeaderStream.LoadFromStream(FFileStream, HeaderSize);

                // Rewound after loading and again after decrypting, so that both Decrypt and
                // LoadHeader start at byte 0.
                FHeaderStream.Position = 0;
                if (GetMasterEncrypted())
                {
                    FHeaderStream.Decrypt(HeaderSize);

                    FHeaderStream.Position = 0;
                }

                LoadHeader();

                ValidateHeader();
            }

            finally { LFileStream.UnlockStream(); }
        }

        /// <summary>
        /// Builds the header from position 0, encrypts it when required, then writes exactly
        /// HeaderSize bytes at the start of the file and flushes before the stream lock is dropped.
        /// </summary>
        internal void WriteHeader()
        {
            TEDBFileStream LFileStream = null;

            FHeaderStream.Position = 0;

            SaveHeader();

            if (GetMasterEncrypted())
            {
                FHeaderStream.Position = 0;
                FHeaderStream.Encrypt(HeaderSize);
            }

            LFileStream = FFileStream;
            LFileStream.LockStream();try

            {
                LFileStream.Seek(0L, TEDBStreamOrigin.orBeginning);

                FHeaderStream.SaveToStream(FFileStream, HeaderSize);

                LFileStream.Flush();
            }

            finally { LFileStream.UnlockStream(); }
        }

        /// <summary>
        /// Stops at the first failure because ValidateError throws. The checks run in order:
        /// encryption flag, password digest (encrypted masters only), character set, then
        /// signature.
        /// </summary>
        internal void ValidateHeader()
        {
            if (GetMasterEncrypted())
            {
                if (!FEncrypted)
                    ValidateError("The encryption status does not match the encryption status in the configuration or catalog");

                if (!FPasswordDigest.Compare(GetMasterPasswordDigest()))
                    ValidateError("The encryption password does not match the default or current engine encryption password, which may be caused by the character set not matching the character set in use by the engine");
            }
            else
            {
                if (FEncrypted)
                    ValidateError("The encryption status does not match the encryption status in the configuration or catalog");
            }

            if (FCharacterSet != FConfigObject.ConfigCharacterSet)
                ValidateError("The character set does not match the character set in use by the engine");

            if (!ValidateMasterSignatureDigest(FSignatureDigest))
                ValidateError("The signature does not match the default or current engine signature");
        }

        /// <summary>
        /// The load hook fires before the body is parsed; the object then validates itself and is
        /// marked Loaded before the change notification fires.
        /// </summary>
        internal void LoadConfigObject()
        {
            DoLoadConfigObject();

            FConfigObject.Load(FConfigObjectStream);

            FConfigObject.Validate();
            FConfigObject.Loaded = true;

            DoConfigObjectChanged();
        }

        /// <summary>
        /// The save hook fires before serialization, so handlers see the object first; the change
        /// notification fires once the body is in the stream.
        /// </summary>
        internal void SaveConfigObject()
        {
            DoSaveConfigObject();

            FConfigObject.Save(FConfigObjectStream, false);

            DoConfigObjectChanged();
        }

        /// <summary>
        /// Reads the FConfigObjectSize bytes that follow the header, so ReadHeader must already
        /// have set that size. The buffer is emptied in the finally block whether loading succeeds
        /// or throws.
        /// </summary>
        internal void ReadConfigObject()
        {
            TEDBFileStream LFileStream = FFileStream;

            LFileStream.LockStream();try

            {
                LFileStream.Seek((long)(HeaderSize), TEDBStreamOrigin.orBeginning);

                FConfigObjectStream.LoadFromStream(FFileStream, FConfigObjectSize);try

                {
                    FConfigObjectStream.Position = 0;
                    if (GetMasterEncrypted())
                    {
                        FConfigObjectStream.Decrypt(FConfigObjectSize);

                        FConfigObjectStream.Position = 0;
                    }

                    LoadConfigObject();
                }

                finally { FConfigObjectStream.Size = 0; }
            }

            finally {LFileStream.UnlockStream(); }
        }

        /// <summary>
        /// Serializes the body and pads its length with edbcommon.BlockOffset to an 8-byte block,
        /// storing that length for the next SaveHeader. It then encrypts if required, truncates the
        /// file to HeaderSize and writes the body after it, so no bytes of a longer old body
        /// remain.
        /// </summary>
        internal void WriteConfigObject()
        {
            TEDBFileStream LFileStream = null;

            FConfigObjectStream.Position = 0;
            // Presizing the buffer to the last known body size spares growth steps when the new
            // body is of similar length.
            FConfigObjectStream.Capacity = FConfigObjectSize;

            SaveConfigObject();

            // Padding happens before encryption, so Encrypt receives the padded length and the
            // header records the same value.
            FConfigObjectStream.Size = edbcommon.BlockOffset((int)(FConfigObjectStream.Size), 8);
            FConfigObjectSize = (int)FConfigObjectStream.Size;

            try

            {
                if (GetMasterEncrypted())
                {
                    FConfigObjectStream.Position = 0;
                    FConfigObjectStream.Encrypt(FConfigObjectSize);
                }

                LFileStream = FFileStream;
                LFileStream.LockStream();try

                {
                    LFileStream.Size = HeaderSize;
                    LFileStream.Seek((long)(HeaderSize), TEDBStreamOrigin.orBeginning);

                    FConfigObjectStream.SaveToStream(FFileStream, FConfigObjectSize);
                }

                finally { LFileStream.UnlockStream(); }
            }

            finally { FConfigObjectStream.Size = 0; }
        }

        /// <summary>
        /// Each of these three notifiers calls its handler only when one is assigned, passing the
        /// managed object.
        /// </summary>
        internal void DoConfigObjectChanged()
        {
            if (FConfigObjectChanged != null)
                FConfigObjectChanged(FConfigObject);
        }

        internal void DoLoadConfigObject()
        {
            if (FOnLoadConfigObject != null)
                FOnLoadConfigObject(FConfigObject);
        }

        internal void DoSaveConfigObject()
        {
            if (FOnSaveConfigObject != null)
                FOnSaveConfigObject(FConfigObject);
        }

        /// <summary>
        /// Null whenever the manager is not open.
        /// </summary>
        protected internal TEDBFileStream FileStream
        {
            get { TEDBFileStream Result = FFileStream; return Result; }
        }

        /// <summary>
        /// Virtual so subclasses can build a full path; here the stored name is returned unchanged.
        /// </summary>
        protected internal virtual string GetFullFileName()
        {
            string Result = default(string);

            Result = FFileName;

            return Result;
        }

        protected internal virtual string GetFullBackupCopyFileName()
        {
            string Result = default(string);

            Result = FBackupCopyFileName;

            return Result;
        }

        /// <summary>
        /// The base version throws EEDBException code 100, naming the object's type, its name and
        /// the specific reason.
        /// </summary>
        protected internal virtual void ValidateError([In] string ErrorMsg)
        {
            {
                throw new EEDBException(100, edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new string[] { FConfigObject.TypeName, FConfigObject.Name, ErrorMsg }));
            }
        }

        /// <summary>
        /// The base version throws code 101 with a read-only reason; BeginUpdate calls it for
        /// read-only objects.
        /// </summary>
        protected internal virtual void UpdateError()
        {
            {
                throw new EEDBException(101, edbstring.FormatString("There was an error updating the %s %s (%s)", new string[] { FConfigObject.TypeName, FConfigObject.Name, "The file is read-only" }));
            }
        }

        /// <summary>
        /// Hook run after InternalOpen has created a new file and released its locks; empty here.
        /// </summary>
        protected internal virtual void ConfigObjectCreated()
        {
        }

        /// <summary>
        /// Temporary objects get no file. Otherwise an unlocked existence check picks the common
        /// path; a missing file is checked again under the transaction lock. A manager that lost
        /// the race to create it then finds the file and opens it instead of creating it a second
        /// time.
        /// </summary>
        protected internal virtual void InternalOpen()
        {
            bool LConfigObjectCreated = default(bool);

            LConfigObjectCreated = false;

            if (!FConfigObject.Temporary)
            {
                if (!FFileManager.FileExists(FullFileName, false))
                {
                    FLockManager.LockObject(FConfigObject, TEDBLockType.ltTransaction, -1);
                    try

                    {
                        if (!FFileManager.FileExists(FullFileName, false))
                        {
                            // Creation runs under the write lock. The body is written before the
                            // header because WriteConfigObject sets the body size that WriteHeader
                            // records.
                            FLockManager.LockObject(FConfigObject, TEDBLockType.ltWrite, -1);
                            try

                            {
                                FFileStream = FFileManager.CreateFile(FullFileName, false, false, false);
                                try

                                {
                                    WriteConfigObject();

                                    WriteHeader();

                                    LConfigObjectCreated = true;
                                }

                                catch (Exception LException)
                                {
                                    object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                                    Borland.Delphi.Units.System.aps = E;
                                    {
                                        {object __TempObj = FFileStream; edbcommon.FreeAndNil(ref __TempObj); FFileStream = (TEDBFileStream)(__TempObj); }

                                        // The half-open stream has just been freed; zeroing the
                                        // counter keeps no value from this failed attempt before
                                        // the exception is rethrown.
                                        FUpdateCounter = 0;

                                        throw;
                                    }
                                }

                            }

                            finally { FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltWrite); }
                        }
                        else
                        {
                            // The file appeared between the two checks, so it is opened and read
                            // like an existing one.
                            FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);
                            // An object already marked read-only stays so; otherwise it takes the
                            // file's read-only mark.
                            if (!FConfigObject.ReadOnly)
                                FConfigObject.ReadOnly = FFileStream.MarkedReadOnly;

                            try {
                                // On a first open FConfigObjectSize is still zero, so BeginRead
                                // runs CheckForChanges even if the lock call returns false. The
                                // header is read and validated, and the body is loaded when the
                                // stored counter is not zero.
                                BeginRead();
                                EndRead();
                            }
                            catch (Exception LException)
                            {
                                object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                                Borland.Delphi.Units.System.aps = E;
                                {
                                    {object __TempObj = FFileStream; edbcommon.FreeAndNil(ref __TempObj); FFileStream = (TEDBFileStream)(__TempObj); }
                                    FUpdateCounter = 0;
                                    throw;
                                }
                            }
                        }
                    }

                    finally { FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction); }
                }
                else
                {
                    // Common path: the file exists, so it is opened without the transaction lock.
                    FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);

                    if (!FConfigObject.ReadOnly)
                        FConfigObject.ReadOnly = FFileStream.MarkedReadOnly;

                    try
                    {
                        BeginRead();
                        EndRead();
                    }
                    catch (Exception LException)
                    {
                        object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                        Borland.Delphi.Units.System.aps = E;
                        {
                            {object __TempObj = FFileStream; edbcommon.FreeAndNil(ref __TempObj); FFileStream = (TEDBFileStream)(__TempObj); }

                            FUpdateCounter = 0;

                            throw;
                        }
                    }
                }

                // Runs after the transaction lock is released, and only in the manager that
                // created the file.
                if (LConfigObjectCreated)
                    ConfigObjectCreated();
            }
        }

        /// <summary>
        /// Frees the file stream and leaves FFileStream null; cached header values and
        /// FUpdateCounter are kept.
        /// </summary>
        protected internal virtual void InternalClose()
        {
            {object __TempObj = FFileStream; edbcommon.FreeAndNil(ref __TempObj); FFileStream = (TEDBFileStream)(__TempObj); }
        }

        /// <summary>
        /// Both buffers use the object's configured character set, and the body buffer gets a block
        /// size of 65536. No encryption is set up here; Initialize does that.
        /// </summary>
        public TEDBConfigObjectManager(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
        {
            FConfigObject = ConfigObjectToManage;
            FLockManager = LockManagerToUse;
            FFileManager = FileManagerToUse;
            FSignatureDigest = new TEDBDigest();
            FPasswordDigest = new TEDBDigest();
            FHeaderStream = new TEDBMemoryStream(FConfigObject.ConfigCharacterSet);
            FConfigObjectStream = new TEDBMemoryStream(FConfigObject.ConfigCharacterSet);
            FConfigObjectStream.BlockSize = 65536;
        }
        /// <summary>
        /// Closes the file first, then frees the buffers and digests; Disposed_ turns a second call
        /// into a no-op.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                Close();

                {object __TempObj = FConfigObjectStream; edbcommon.FreeAndNil(ref __TempObj); FConfigObjectStream = (TEDBMemoryStream)(__TempObj); }
                {object __TempObj = FHeaderStream; edbcommon.FreeAndNil(ref __TempObj); FHeaderStream = (TEDBMemoryStream)(__TempObj); }

                {object __TempObj = FSignatureDigest; edbcommon.FreeAndNil(ref __TempObj); FSignatureDigest = (TEDBDigest)(__TempObj); }
                {object __TempObj = FPasswordDigest; edbcommon.FreeAndNil(ref __TempObj); FPasswordDigest = (TEDBDigest)(__TempObj); }

                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBLockableConfigObject ConfigObject
        {
            get { TEDBLockableConfigObject Result = FConfigObject; return Result; }
        }

        [Browsable(false)]
        public TEDBFileManager FileManager
        {
            get { TEDBFileManager Result = FFileManager; return Result; }
        }

        [Browsable(false)]
        public TEDBLockManager LockManager
        {
            get { TEDBLockManager Result = FLockManager; return Result; }
        }

        [Browsable(false)]
        public string FileName
        {
            get { string Result = FFileName; return Result; }

            set { FFileName = value; }
        }

        [Browsable(false)]
        public string BackupCopyFileName
        {
            get { string Result = FBackupCopyFileName; return Result; }

            set { FBackupCopyFileName = value; }
        }

        /// <summary>
        /// Goes through the virtual getter, so every file operation here uses the subclass's
        /// resolved path.
        /// </summary>
        [Browsable(false)]
        public string FullFileName
        {
            get { string Result = GetFullFileName(); return Result; }
        }

        [Browsable(false)]
        public string FullBackupCopyFileName
        {
            get { string Result = GetFullBackupCopyFileName(); return Result; }
        }

        [Browsable(false)]
        public int HeaderSize
        {
            get { int Result = GetHeaderSize(); return Result; }
        }

        [Browsable(false)]
        public bool Encrypted
        {
            get
            {
                bool Result = default(bool);

                Result = FEncrypted;

                return Result;
            }
        }

        [Browsable(false)]
        public TEDBDigest SignatureDigest
        {
            get
            {
                TEDBDigest Result = default(TEDBDigest);

                Result = FSignatureDigest;

                return Result;
            }
        }

        [Browsable(false)]
        public int CharacterSet
        {
            get
            {
                int Result = default(int);

                Result = FCharacterSet;

                return Result;

            }
        }

        [Browsable(false)]
        public TEDBDigest PasswordDigest
        {
            get
            {
                TEDBDigest Result = default(TEDBDigest);

                Result = FPasswordDigest;

                return Result;
            }
        }

        [Browsable(false)]
        public bool Opened
        {
            get { bool Result = FOpened; return Result; }
        }

        /// <summary>
        /// Last counter read or written; it changes after each save and after each detected outside
        /// change.
        /// </summary>
        [Browsable(false)]
        public int UpdateCounter
        {
            get { int Result = FUpdateCounter; return Result; }
        }

        [Browsable(false)]
        public int CompressionLevel
        {
            get
            {
                int Result = default(int);

                Result = FCompressionLevel;

                return Result;
            }
            set { FCompressionLevel = value; }
        }

        [Browsable(false)]
        public bool Updating
        {
            get { bool Result = FUpdating; return Result; }
        }

        /// <summary>
        /// Adding replaces any stored handler instead of combining delegates; removing clears it
        /// only when the given delegate equals the stored one.
        /// </summary>
        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent ConfigObjectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_ConfigObjectChanged(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (get_ConfigObjectChanged() == value) set_ConfigObjectChanged(null); }
        }

        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent OnLoadConfigObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnLoadConfigObject(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (get_OnLoadConfigObject() == value) set_OnLoadConfigObject(null); }
        }

        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent OnSaveConfigObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnSaveConfigObject(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (get_OnSaveConfigObject() == value) set_OnSaveConfigObject(null); }
        }

        /// <summary>
        /// Synchronized on the instance, like the event accessors, so handler reads and writes from
        /// different threads do not interleave.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_ConfigObjectChanged()
        {
            TEDBConfigObjectNotifyEvent Result = FConfigObjectChanged;

            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_ConfigObjectChanged(TEDBConfigObjectNotifyEvent Value)
        {
            FConfigObjectChanged = Value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_OnLoadConfigObject()
        {
            TEDBConfigObjectNotifyEvent Result = FOnLoadConfigObject;

            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnLoadConfigObject(TEDBConfigObjectNotifyEvent Value)
        {
            FOnLoadConfigObject = Value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_OnSaveConfigObject()
        {
            TEDBConfigObjectNotifyEvent Result = FOnSaveConfigObject;

            return Result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnSaveConfigObject(TEDBConfigObjectNotifyEvent Value)
        {
            FOnSaveConfigObject = Value;
        }


        /// <summary>
        /// Copies the master values into this manager's header fields and sizes the header buffer;
        /// call it before Open.
        /// </summary>
        public void Initialize()
        {
            FSignatureDigest.Assign(GetMasterSignatureDigest());

            FCharacterSet = FConfigObject.ConfigCharacterSet;

            FPasswordDigest.Assign(GetMasterPasswordDigest());

            FEncrypted = GetMasterEncrypted();

            FHeaderStream.Size = HeaderSize;

            // Only this step initializes encryption for the two buffers, from the password digest.
            // The Encrypt and Decrypt calls in the read and write paths depend on it having run
            // for an encrypted master.
            if (GetMasterEncrypted())
            {
                FHeaderStream.InitEncryption(FPasswordDigest);

                FConfigObjectStream.InitEncryption(FPasswordDigest);
            }
        }

        /// <summary>
        /// A second Open does not reopen the file; it refreshes the object through a
        /// BeginRead/EndRead pair.
        /// </summary>
        public void Open()
        {
            if (!FOpened)
            {
                InternalOpen();
                FOpened = true;
            }
            else
            {
                BeginRead();
                EndRead();
            }
        }

        /// <summary>
        /// Only an open manager calls InternalClose, so repeated Close calls are harmless.
        /// </summary>
        public void Close()
        {
            if (FOpened)
            {
                InternalClose();
                FOpened = false;
            }
        }

        /// <summary>
        /// Copies the open file into the backup file while holding both stream locks, and frees the
        /// backup stream in every case. Skipped entirely when the file manager is virtual only.
        /// </summary>
        public void CreateBackupCopy()
        {
            TEDBFileStream LBackupCopyStream = null;

            if (!FFileManager.VirtualOnly)
            {
                LBackupCopyStream = FFileManager.CreateFile(FullBackupCopyFileName, true, false, false);
                try

                {
                    LBackupCopyStream.LockStream();try

                    {
                        FFileStream.LockStream();try

                        {
                            LBackupCopyStream.CopyFrom(FFileStream, 0L);

                            LBackupCopyStream.Flush();
                        }

                        finally { FFileStream.UnlockStream(); }
                    }

                    finally { LBackupCopyStream.UnlockStream(); }
                }

                finally { {object __TempObj = LBackupCopyStream; edbcommon.FreeAndNil(ref __TempObj); LBackupCopyStream = (TEDBFileStream)(__TempObj); } }
            }
        }

        /// <summary>
        /// Truncates the live file to zero length and copies the backup into it. Does nothing when
        /// no backup file exists or the file manager is virtual only.
        /// </summary>
        public void RestoreBackupCopy()
        {
            TEDBFileStream LBackupCopyStream = null;

            if (!FFileManager.VirtualOnly)
            {
                if (FFileManager.FileExists(FullBackupCopyFileName, false))
                {
                    LBackupCopyStream = FFileManager.OpenFile(FullBackupCopyFileName, true, false, false);
                    try

                    {
                        LBackupCopyStream.LockStream();try

                        {
                            FFileStream.LockStream();try

                            {
                                FFileStream.Size = 0L;
                                FFileStream.CopyFrom(LBackupCopyStream, 0L);

                                FFileStream.Flush();
                            }

                            finally { FFileStream.UnlockStream(); }
                        }

                        finally { LBackupCopyStream.UnlockStream(); }
                    }

                    finally { {object __TempObj = LBackupCopyStream; edbcommon.FreeAndNil(ref __TempObj); LBackupCopyStream = (TEDBFileStream)(__TempObj); } }
                }
            }
        }

        /// <summary>
        /// Deletes the backup file if present; skipped for virtual-only file managers.
        /// </summary>
        public void DropBackupCopy()
        {
            if (!FFileManager.VirtualOnly)
            {
                if (FFileManager.FileExists(FullBackupCopyFileName, false))
                    FFileManager.DeleteFile(FullBackupCopyFileName);
            }
        }

        /// <summary>
        /// Backs up, closes and deletes the file. Any exception in these steps is caught and not
        /// rethrown, so Drop returns normally even when the file was not deleted. Temporary objects
        /// are left alone.
        /// </summary>
        public void Drop()
        {
            if (!FConfigObject.Temporary)
            {
                try

                {
                    CreateBackupCopy();

                    Close();

                    FFileManager.DeleteFile(FullFileName);
                }

                catch (Exception LException)
                {
                    object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                    Borland.Delphi.Units.System.aps = E;
                    Borland.Delphi.Units.System.aps = null;
                }
            }
        }

        /// <summary>
        /// Read-only objects throw before any lock is taken. The transaction lock taken here is
        /// held until EndUpdate or CancelUpdate. A BeginUpdate made while an update is already
        /// running is ignored, not counted, so a single EndUpdate ends the update.
        /// </summary>
        public void BeginUpdate()
        {
            if (FConfigObject.ReadOnly)
                UpdateError();

            if (!FUpdating)
            {
                FLockManager.LockObject(FConfigObject, TEDBLockType.ltTransaction, -1);

                try

                {
                    // Picks up any save made since the last look before changes begin; if that
                    // fails, the transaction lock is released before the exception is rethrown.
                    CheckForChanges();
                }

                catch (Exception LException)
                {
                    object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                    Borland.Delphi.Units.System.aps = E;
                    {
                        FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);

                        throw;
                    }
                }

                // Clearing Modified lets EndUpdate and CancelUpdate tell whether the caller
                // changed anything.
                FConfigObject.Modified = false;

                FUpdating = true;
            }
        }

        /// <summary>
        /// Writes only when the object was modified and is not temporary. The write runs under a
        /// write lock and after a full backup copy, body before header, so the header records the
        /// new body size and a new counter.
        /// </summary>
        public void EndUpdate()
        {
            if (FUpdating)
            {
                if (FConfigObject.Modified && !FConfigObject.Temporary)
                {
                    FLockManager.LockObject(FConfigObject, TEDBLockType.ltWrite, -1);

                    try

                    {
                        CreateBackupCopy();

                        try

                        {
                            WriteConfigObject();

                            WriteHeader();
                        }

                        catch (Exception LException)
                        {
                            object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                            Borland.Delphi.Units.System.aps = E;
                            {
                                // A failed write copies the backup bytes back and deletes the
                                // backup before rethrowing; the finally block still releases the
                                // write lock.
                                RestoreBackupCopy();

                                DropBackupCopy();

                                throw;
                            }
                        }

                    }

                    finally { FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltWrite); }
                }

                // Reset runs whether or not anything was written; then the transaction lock from
                // BeginUpdate is released.
                FConfigObject.Reset();

                FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);

                FUpdating = false;
            }
        }

        /// <summary>
        /// Modified persistent objects are restored by rereading header and body from the file,
        /// which still holds the last saved state; otherwise Reset is enough.
        /// </summary>
        public void CancelUpdate()
        {
            if (FUpdating)
            {
                if (FConfigObject.Modified && !FConfigObject.Temporary)
                {
                    ReadHeader();

                    ReadConfigObject();
                }
                else
                    FConfigObject.Reset();

                FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);

                FUpdating = false;
            }
        }


        /// <summary>
        /// Ignored during an update. Each call increments FReadLockCounter, but CheckForChanges
        /// runs only when LockObject returns true or no body size is known yet. If the check
        /// throws, both the increment and the read lock are undone before rethrowing.
        /// </summary>
        public void BeginRead()
        {
            if (!FUpdating)
            {
                if (FLockManager.LockObject(FConfigObject, TEDBLockType.ltRead, -1) || (FConfigObjectSize == 0))
                {
                    FReadLockCounter++;

                    try

                    {
                        CheckForChanges();
                    }

                    catch (Exception LException)
                    {
                        object E = LException is RuntimeWrappedException ? ((RuntimeWrappedException)LException).WrappedException : LException;
                        Borland.Delphi.Units.System.aps = E;
                        {
                            FReadLockCounter--;

                            FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltRead);

                            throw;
                        }
                    }
                }
                else
                    FReadLockCounter++;

                // Modified is cleared on every read made outside an update.
                FConfigObject.Modified = false;
            }
        }

        /// <summary>
        /// Pairs with BeginRead. For example, two nested BeginRead calls raise the counter to 2;
        /// the first EndRead lowers it to 1 and keeps the lock, and the second reaches 0 and
        /// releases the read lock.
        /// </summary>
        public void EndRead()
        {
            if (!FUpdating)
            {
                FReadLockCounter--;
                if (FReadLockCounter == 0)
                    FLockManager.UnlockObject(FConfigObject, TEDBLockType.ltRead);
            }
        }

        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// Class-reference type for TEDBConfigObjectManager. ajv holds the instance built by the
        /// static constructor, which also forces the outer class's static constructor to run.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class nh : Borland.Delphi.TClass
        {
            public static TEDBConfigObjectManager.nh ajv;
            public nh()
            {
                FInstanceTypeHandle = typeof(TEDBConfigObjectManager).TypeHandle;
            }
            static nh()
            {
                ajv = new TEDBConfigObjectManager.nh();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigObjectManager).TypeHandle);
            }
            /// <summary>
            /// Returns null for the abstract manager.
            /// </summary>
            public virtual object Create(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
            {
                object Result = default(object);

                return Result;
            }

            /// <summary>
            /// Class-reference constructor of a manager that belongs to a database manager; null
            /// here for the abstract manager.
            /// </summary>
            public virtual object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
            {
                object Result = default(object);

                return Result;
            }

            /// <summary>
            /// Class-reference constructor of a manager that belongs to a session manager; null
            /// here for the abstract manager.
            /// </summary>
            public virtual object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
            {
                object Result = default(object);

                return Result;
            }
        }

        /// <summary>
        /// These class-level helpers forward to Borland.Delphi.TObjectHelper, passing the class
        /// reference.
        /// </summary>
        [TMethodAttribute(4u)]
        public static string ClassName(TEDBConfigObjectManager.nh Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }

        [TMethodAttribute(4u)]
        public static bool ClassNameIs(TEDBConfigObjectManager.nh Self, [In] string Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethodAttribute(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(TEDBConfigObjectManager.nh Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }

        [TMethodAttribute(4u)]
        public static Type ClassInfo(TEDBConfigObjectManager.nh Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [TMethodAttribute(4u)]
        public static bool InheritsFrom(TEDBConfigObjectManager.nh Self, TClass AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethodAttribute(4u)]
        public static MemberInfo MethodAddress(TEDBConfigObjectManager.nh Self, [In] string AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethodAttribute(4u)]
        public static string MethodName(TEDBConfigObjectManager.nh Self, MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }

        /// <summary>
        /// These instance-level helpers forward to TObjectHelper, passing this object.
        /// </summary>
        public object FieldAddress([In] string AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Runs the edbobjmgr unit's class constructor before this type is first used.
        /// </summary>
        static TEDBConfigObjectManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbobjmgr).TypeHandle);
        }
    }
}
