/*
 * Keeps one configuration object in a file made of a fixed-size header and a serialized body, and
 * uses lock-manager locks so that several managers can share that file. The body is read only
 * through the size stored in the header, and the header carries an update counter that changes on
 * each write, which lets readers detect changes made elsewhere and reload. Initialize copies the
 * signature, encryption flag and password digest from the subclass's master values, and Open then
 * creates the file or loads it. BeginRead/EndRead and BeginUpdate/EndUpdate/CancelUpdate bracket
 * later access, and updates write the body before the header. Both the header and body buffers are
 * encrypted in place when encryption is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using edbmath;
using edberror;
using edbconst;
using edbstring;
using edbcommon;
using edbconfig;
using edblockmgr;
using edbfilemgr;

namespace edbobjmgr
{
    /// <summary>
    /// Base class for one managed object; subclasses supply the master signature, encryption flag
    /// and password digest that every header read from disk must match.
    /// </summary>
    [TUnitName("edbobjmgr")]
    public abstract class TEDBConfigObjectManager : System.IDisposable
    {
        internal TEDBConfigObject FConfigObject;
        internal TEDBLockManager FLockManager;
        internal TEDBFileManager FFileManager;
        internal string FFileName;
        internal TEDBFileStream FFileStream;
        internal string FCopyFileName;
        internal TEDBFileStream FCopyFileStream;
        internal TEDBMemoryStream FHeaderStream;
        /// <summary>
        /// Byte length of the body as stored on disk. It is read from the header and used as the
        /// read length, and it is set after padding and encryption when the body is written.
        /// </summary>
        internal int FConfigObjectSize;
        internal TEDBMemoryStream FConfigObjectStream;
        internal TEDBDigest FSignatureDigest;
        /// <summary>
        /// Character-set code; Initialize sets it to 1 and ValidateHeader rejects any other value.
        /// </summary>
        internal int FCharacterSet;
        internal bool FEncrypted;
        internal TEDBDigest FPasswordDigest;
        internal bool FOpened;
        /// <summary>
        /// Nesting depth of BeginRead calls; EndRead releases the read lock only when this drops
        /// back to zero.
        /// </summary>
        internal int FReadLockCounter;
        /// <summary>
        /// Copy of the header's update counter. Comparing it with a freshly read header shows
        /// whether another writer has changed the file since the last load.
        /// </summary>
        internal int FUpdateCounter;
        internal int FCompressionLevel;
        /// <summary>
        /// True between BeginUpdate and EndUpdate or CancelUpdate, while the transaction lock is
        /// held.
        /// </summary>
        internal bool FUpdating;
        internal TEDBConfigObjectNotifyEvent FConfigObjectChanged;
        internal TEDBConfigObjectNotifyEvent FOnLoadConfigObject;
        internal TEDBConfigObjectNotifyEvent FOnSaveConfigObject;

        /// <summary>
        /// Set by Dispose so that a second Dispose call does nothing.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Master values are the reference that ValidateHeader compares against, and Initialize
        /// seeds the header fields from them.
        /// </summary>
        protected internal abstract TEDBDigest GetMasterSignatureDigest();

        protected internal abstract bool ValidateMasterSignatureDigest(TEDBDigest Value);

        protected internal abstract bool GetMasterEncrypted();

        protected internal abstract TEDBDigest GetMasterPasswordDigest();

        /// <summary>
        /// The library helper takes a ref object, so the value is passed through a local and cast
        /// back; whatever the helper leaves in Temp ends up in Value, or null if it is not a T.
        /// </summary>
        private static void FreeAndNil<T>(ref T Value) where T : class
        {
            object Temp = Value;
            edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
            Value = Temp as T;
        }

        internal int GetHeaderSize()
        {
            // The header length comes from BlockOffset applied to 49 with 8, the same helper and
            // block value that WriteConfigObject uses to pad the body before Encrypt.
            int result = 49;
            result = edbcommon.Units.edbcommon.BlockOffset(result, 8);
            return result;
        }

        /// <summary>
        /// Returns true only when the body had to be reloaded; temporary objects have no file, so
        /// they always report false.
        /// </summary>
        internal virtual bool CheckForChanges()
        {
            bool result = false;
            if ((!FConfigObject.Temporary))
            {
                // ReadHeader overwrites FUpdateCounter, so the old value must be saved first. For
                // example, local 5 and file 6 differ, so the body is reloaded and true is
                // returned. ReadHeader also throws if the header fails validation.
                int Counter = FUpdateCounter;
                ReadHeader();
                if (FUpdateCounter != Counter)
                {
                    ReadConfigObject();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Field order here must match SaveHeader exactly, because the header has no field tags.
        /// The size read last is what ReadConfigObject uses as its read length, so the header must
        /// be read before the body.
        /// </summary>
        internal void LoadHeader()
        {
            TEDBMemoryStream HeaderStream = FHeaderStream;
            FSignatureDigest.Load(FHeaderStream);
            FCharacterSet = HeaderStream.ReadInteger();
            FEncrypted = HeaderStream.ReadBoolean();
            FPasswordDigest.Load(FHeaderStream);
            FUpdateCounter = HeaderStream.ReadInteger();
            FCompressionLevel = HeaderStream.ReadInteger();
            FConfigObjectSize = HeaderStream.ReadInteger();
        }

        internal void SaveHeader()
        {
            // The counter is advanced before it is written, so every header write stores a new
            // value that other managers notice in CheckForChanges.
            FUpdateCounter = edbmath.Units.edbmath.WrapIncInteger(FUpdateCounter, 1);
            TEDBMemoryStream HeaderStream = FHeaderStream;
            FSignatureDigest.Save(FHeaderStream);
            HeaderStream.WriteInteger(FCharacterSet);
            HeaderStream.WriteBoolean(FEncrypted);
            FPasswordDigest.Save(FHeaderStream);
            HeaderStream.WriteInteger(FUpdateCounter);
            HeaderStream.WriteInteger(FCompressionLevel);
            HeaderStream.WriteInteger(FConfigObjectSize);
        }
        //* reads the configuration object's header
        //* raises an exception if there was an error
        internal void ReadHeader()
        {
            // Decryption uses the FEncrypted value already held from Initialize or an earlier
            // read, because the flag stored in the file sits inside the encrypted header.
            // Validation failure ends in ValidateError, which throws, and the stream lock is still
            // released.
            TEDBFileStream FileStream = FFileStream;
            FileStream.LockStream();
            try
            {
                FileStream.Seek(0, TEDBStreamOrigin.soFromBeginning);
                FHeaderStream.LoadFromStream(FFileStream, HeaderSize);
                FHeaderStream.Position = 0;
                if (FEncrypted)
                {
                    FHeaderStream.Decrypt(HeaderSize);
                    FHeaderStream.Position = 0;
                }
                LoadHeader();
                if (!ValidateHeader())
                    ValidateError();
            }
            finally
            {
                FileStream.UnlockStream();
            }
        }

        internal void WriteHeader()
        {
            TEDBFileStream FileStream = FFileStream;
            FileStream.LockStream();
            try
            {
                // The position is reset so that SaveHeader overwrites the buffer from its start.
                // The buffer is then encrypted in place and written over the first HeaderSize
                // bytes of the file.
                FHeaderStream.Position = 0;
                SaveHeader();
                if (FEncrypted)
                {
                    FHeaderStream.Position = 0;
                    FHeaderStream.Encrypt(HeaderSize);
                }
                FileStream.Seek(0, TEDBStreamOrigin.soFromBeginning);
                FHeaderStream.SaveToStream(FFileStream, HeaderSize);
                FileStream.Flush();
            }
            finally
            {
                FileStream.UnlockStream();
            }
        }

        internal bool ValidateHeader()
        {
            bool result = true;
            // Any mismatch in signature, encryption flag or password digest, or a character set
            // other than 1, makes the header invalid.
            if ((!ValidateMasterSignatureDigest(FSignatureDigest)) || (FEncrypted != GetMasterEncrypted()) || (!FPasswordDigest.Compare(GetMasterPasswordDigest())))
                result = false;
            else if (FCharacterSet != 1)
                result = false;
            return result;
        }

        /// <summary>
        /// Order matters: the load hook runs before the stream is parsed, and the object is
        /// validated and marked Loaded before the changed notification goes out.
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
        /// The save hook runs first so handlers can adjust the object before it is serialized into
        /// the body buffer; listeners are then told of the change.
        /// </summary>
        internal void SaveConfigObject()
        {
            DoSaveConfigObject();
            FConfigObject.Save(FConfigObjectStream);
            DoConfigObjectChanged();
        }

        internal void ReadConfigObject()
        {
            TEDBFileStream FileStream = FFileStream;
            FileStream.LockStream();
            try
            {
                // The body starts right after the header and is FConfigObjectSize bytes long, so a
                // current header must have been loaded first. The buffer is emptied in the finally
                // block, so no body bytes stay in memory after a read, even on failure.
                FileStream.Seek(HeaderSize, TEDBStreamOrigin.soFromBeginning);
                FConfigObjectStream.LoadFromStream(FFileStream, FConfigObjectSize);
                try
                {
                    FConfigObjectStream.Position = 0;
                    if (FEncrypted)
                    {
                        FConfigObjectStream.Decrypt(FConfigObjectSize);
                        FConfigObjectStream.Position = 0;
                    }
                    LoadConfigObject();
                    ValidateHeader();
                }
                finally
                {
                    FConfigObjectStream.Size = 0;
                }
            }
            finally
            {
                FileStream.UnlockStream();
            }
        }

        internal void WriteConfigObject()
        {
            TEDBFileStream FileStream = FFileStream;
            FileStream.LockStream();
            try
            {
                try
                {
                    // The buffer is cleared before serializing so that a longer earlier body
                    // leaves nothing behind. The size is then padded with BlockOffset before
                    // encryption.
                    FConfigObjectStream.Position = 0;
                    FConfigObjectStream.Size = 0;
                    SaveConfigObject();
                    FConfigObjectStream.Size = edbcommon.Units.edbcommon.BlockOffset((int)FConfigObjectStream.Size, 8);
                    if (FEncrypted)
                    {
                        FConfigObjectStream.Position = 0;
                        FConfigObjectStream.Encrypt((int)FConfigObjectStream.Size);
                    }
                    // The stored size is taken after padding and encryption, and WriteHeader,
                    // called next by every caller here, records it. The file is truncated to the
                    // header length first, so a shorter body leaves no stale tail behind it.
                    FConfigObjectSize = (int)FConfigObjectStream.Size;
                    FileStream.Size = HeaderSize;
                    FileStream.Seek(HeaderSize, TEDBStreamOrigin.soFromBeginning);
                    FConfigObjectStream.SaveToStream(FFileStream, FConfigObjectSize);
                }
                finally
                {
                    FConfigObjectStream.Size = 0;
                }
            }
            finally
            {
                FileStream.UnlockStream();
            }
        }

        /// <summary>
        /// Each hook below is invoked only when a handler is assigned; it receives the managed
        /// object.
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
        /// The base returns FFileName unchanged; FullFileName and every file operation here go
        /// through this virtual.
        /// </summary>
        protected internal virtual string GetFullFileName()
        {
            string result = FFileName;
            return result;
        }

        protected internal virtual string GetFullCopyFileName()
        {
            string result = FCopyFileName;
            return result;
        }

        /// <summary>
        /// Always throws, so callers such as ReadHeader never continue past a failed validation.
        /// </summary>
        protected internal virtual void ValidateError()
        {
            const int EEDB_VALIDATION_FAILURE = 100;
            throw new EEDBException(EEDB_VALIDATION_FAILURE, edbstring.Units.edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new string[]{FConfigObject.TypeName, FConfigObject.Name, "Signature, password, character set (ANSI/Unicode), or version number mismatch"}));
        }

        /// <summary>
        /// Always throws; BeginUpdate calls it before taking any lock, so a read-only object never
        /// acquires the transaction lock.
        /// </summary>
        protected internal virtual void UpdateError()
        {
            const int EEDB_UPDATE_FAILURE = 101;
            throw new EEDBException(EEDB_UPDATE_FAILURE, edbstring.Units.edbstring.FormatString("There was an error updating the %s %s (%s)", new string[]{FConfigObject.TypeName, FConfigObject.Name, "The file is read-only"}));
        }

        protected internal virtual void InternalOpen()
        {
            // Temporary objects never touch the file system, so opening them only marks them
            // opened.
            if (!FConfigObject.Temporary)
                if (!FFileManager.FileExists(FullFileName, true))
                {
                    // The transaction lock plus the second existence check stop two managers that
                    // both saw no file from both creating it: the second one finds the file and
                    // reads it instead.
                    LockManager.LockObject(FConfigObject, TEDBLockType.ltTransaction);
                    try
                    {
                        if (!FFileManager.FileExists(FullFileName, true))
                        {
                            LockManager.LockObject(FConfigObject, TEDBLockType.ltWrite);
                            try
                            {
                                FFileStream = FFileManager.CreateFile(FullFileName, false, false, false);
                                try
                                {
                                    // A new file gets its body before its header, because the
                                    // header must record the body size and a new counter.
                                    WriteConfigObject();
                                    WriteHeader();
                                }
                                catch (Exception)
                                {
                                    // On failure the half-opened stream is dropped and the counter
                                    // is reset to 0. The next attempt then sees a header counter
                                    // that normally differs from 0, so CheckForChanges reloads the
                                    // body.
                                    FreeAndNil(ref FFileStream);
                                    FUpdateCounter = 0;
                                    throw;
                                }
                            }
                            finally
                            {
                                LockManager.UnlockObject(FConfigObject, TEDBLockType.ltWrite);
                            }
                        }
                        else
                        {
                            FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);
                            // The file's read-only mark can make the object read-only, but it
                            // never makes a read-only object writable.
                            if (!FConfigObject.ReadOnly)
                                FConfigObject.ReadOnly = FFileStream.MarkedReadOnly;
                            try
                            {
                                ReadHeader();
                                ReadConfigObject();
                            }
                            catch (Exception)
                            {
                                FreeAndNil(ref FFileStream);
                                FUpdateCounter = 0;
                                throw;
                            }
                        }
                    }
                    finally
                    {
                        LockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);
                    }
                }
                else
                {
                    FFileStream = FFileManager.OpenFile(FullFileName, false, false, false);
                    if (!FConfigObject.ReadOnly)
                        FConfigObject.ReadOnly = FFileStream.MarkedReadOnly;
                    try
                    {
                        // This BeginRead/EndRead pair does the load: FUpdateCounter starts at 0
                        // and a written header normally holds a higher value, so CheckForChanges
                        // reads the body.
                        BeginRead();
                        EndRead();
                    }
                    catch (Exception)
                    {
                        FreeAndNil(ref FFileStream);
                        FUpdateCounter = 0;
                        throw;
                    }
                }
        }

        protected internal virtual void InternalClose()
        {
            FreeAndNil(ref FFileStream);
        }

        /// <summary>
        /// Only the buffers and digests are created here; Initialize must run before Open. Until it
        /// runs, FEncrypted stays false, the buffers have no encryption key and the digests are
        /// empty.
        /// </summary>
        public TEDBConfigObjectManager(TEDBConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
        {
            FConfigObject = ConfigObjectToManage;
            FLockManager = LockManagerToUse;
            FFileManager = FileManagerToUse;
            FHeaderStream = new TEDBMemoryStream();
            FConfigObjectStream = new TEDBMemoryStream();
            FSignatureDigest = new TEDBDigest();
            FPasswordDigest = new TEDBDigest();
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                // Close runs first so the file stream is released while the buffers it depends on
                // still exist.
                Close();
                FreeAndNil(ref FSignatureDigest);
                FreeAndNil(ref FPasswordDigest);
                FreeAndNil(ref FConfigObjectStream);
                FreeAndNil(ref FHeaderStream);
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBConfigObject ConfigObject
        {
            get { return FConfigObject; }
        }

        [Browsable(false)]
        public TEDBFileManager FileManager
        {
            get { return FFileManager; }
        }

        [Browsable(false)]
        public TEDBLockManager LockManager
        {
            get { return FLockManager; }
        }

        [Browsable(false)]
        public string FileName
        {
            get { return FFileName; }
            set { FFileName = value; }
        }

        [Browsable(false)]
        public string CopyFileName
        {
            get { return FCopyFileName; }
            set { FCopyFileName = value; }
        }

        [Browsable(false)]
        public string FullFileName
        {
            get { return GetFullFileName(); }
        }

        [Browsable(false)]
        public string FullCopyFileName
        {
            get { return GetFullCopyFileName(); }
        }

        [Browsable(false)]
        public int HeaderSize
        {
            get { return GetHeaderSize(); }
        }

        [Browsable(false)]
        public bool Encrypted
        {
            get { return FEncrypted; }
        }

        [Browsable(false)]
        public TEDBDigest SignatureDigest
        {
            get { return FSignatureDigest; }
        }

        [Browsable(false)]
        public int CharacterSet
        {
            get { return FCharacterSet; }
        }

        [Browsable(false)]
        public TEDBDigest PasswordDigest
        {
            get { return FPasswordDigest; }
        }

        [Browsable(false)]
        public bool Opened
        {
            get { return FOpened; }
        }

        [Browsable(false)]
        public int UpdateCounter
        {
            get { return FUpdateCounter; }
        }

        [Browsable(false)]
        public int CompressionLevel
        {
            get { return FCompressionLevel; }
            set { FCompressionLevel = value; }
        }

        [Browsable(false)]
        public bool Updating
        {
            get { return FUpdating; }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_ConfigObjectChanged()
        {
            return FConfigObjectChanged;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_ConfigObjectChanged(TEDBConfigObjectNotifyEvent Value)
        {
            FConfigObjectChanged = Value;
        }

        /// <summary>
        /// Each of these events holds a single handler: add replaces any earlier handler, and
        /// remove clears it only when the same delegate is passed. Accessors are synchronized on
        /// the instance.
        /// </summary>
        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent ConfigObjectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_ConfigObjectChanged(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if (FConfigObjectChanged == value)
                    set_ConfigObjectChanged(null);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_OnLoadConfigObject()
        {
            return FOnLoadConfigObject;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnLoadConfigObject(TEDBConfigObjectNotifyEvent Value)
        {
            FOnLoadConfigObject = Value;
        }

        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent OnLoadConfigObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnLoadConfigObject(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if (FOnLoadConfigObject == value)
                    set_OnLoadConfigObject(null);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBConfigObjectNotifyEvent get_OnSaveConfigObject()
        {
            return FOnSaveConfigObject;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnSaveConfigObject(TEDBConfigObjectNotifyEvent Value)
        {
            FOnSaveConfigObject = Value;
        }

        [Browsable(false)]
        public event TEDBConfigObjectNotifyEvent OnSaveConfigObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { set_OnSaveConfigObject(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                if (FOnSaveConfigObject == value)
                    set_OnSaveConfigObject(null);
            }
        }

        public void Initialize()
        {
            FSignatureDigest.Assign(GetMasterSignatureDigest());
            // The value 1 is the only character set ValidateHeader accepts, so freshly written
            // headers pass validation.
            FCharacterSet = 1;
            FPasswordDigest.Assign(GetMasterPasswordDigest());
            FEncrypted = GetMasterEncrypted();
            // Both buffers use the same password digest, which is why one key decrypts both the
            // header and the body of a file.
            FHeaderStream.Size = HeaderSize;
            FHeaderStream.InitEncryption(FPasswordDigest);
            FConfigObjectStream.InitEncryption(FPasswordDigest);
        }

        public void Open()
        {
            // Calling Open on an already open manager does not reopen the file. It runs a read
            // bracket that reloads the body if another writer has changed the file.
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

        public void Close()
        {
            if (FOpened)
            {
                InternalClose();
                FOpened = false;
            }
        }

        /// <summary>
        /// Copies the current file to the copy file while both streams are locked. Nothing happens
        /// when the file manager is virtual-only or the file is empty. The copy stream is freed in
        /// the finally block even if copying fails.
        /// </summary>
        public void Copy()
        {
            if (!FFileManager.VirtualOnly)
            {
                FFileStream.LockStream();
                try
                {
                    if (FFileStream.Size > 0)
                    {
                        if (!FFileManager.FileExists(FullCopyFileName, true))
                            FCopyFileStream = FFileManager.CreateFile(FullCopyFileName, false, false, false);
                        else
                            FCopyFileStream = FFileManager.OpenFile(FullCopyFileName, false, false, false);
                        try
                        {
                            TEDBFileStream CopyStream = FCopyFileStream;
                            CopyStream.LockStream();
                            try
                            {
                                CopyStream.CopyFrom(FFileStream, 0);
                                CopyStream.Flush();
                            }
                            finally
                            {
                                CopyStream.UnlockStream();
                            }
                        }
                        finally
                        {
                            FreeAndNil(ref FCopyFileStream);
                        }
                    }
                }
                finally
                {
                    FFileStream.UnlockStream();
                }
            }
        }

        public void Drop()
        {
            // Read-only and temporary objects are never dropped. The file is copied before it is
            // deleted, and Close must run before the delete. Any exception in these steps is
            // caught and not rethrown, so a failure partway leaves the later steps undone without
            // notice.
            if ((!FConfigObject.ReadOnly) && (!FConfigObject.Temporary))
            {
                try
                {
                    Copy();
                    Close();
                    FFileManager.DeleteFile(FullFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Updates do not nest: a second BeginUpdate while updating only repeats the read-only
        /// check. The transaction lock taken here stays held until EndUpdate or CancelUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            if (FConfigObject.ReadOnly)
                UpdateError();
            if (!FUpdating)
            {
                LockManager.LockObject(FConfigObject, TEDBLockType.ltTransaction);
                try
                {
                    CheckForChanges();
                }
                catch (Exception)
                {
                    // If reloading fails, the transaction lock is released and the exception
                    // rethrown, leaving FUpdating false.
                    LockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);
                    throw;
                }
                // Modified is cleared after the reload, so EndUpdate writes only changes made
                // during this update.
                FConfigObject.Modified = false;
                FUpdating = true;
            }
        }

        public void EndUpdate()
        {
            if (FUpdating)
            {
                // Unmodified or temporary objects only release the lock. Otherwise a copy of the
                // previous file is taken, then the body and header are written under the write
                // lock, body first because the header records the body's size.
                if (FConfigObject.Modified && (!FConfigObject.Temporary))
                {
                    Copy();
                    LockManager.LockObject(FConfigObject, TEDBLockType.ltWrite);
                    try
                    {
                        WriteConfigObject();
                        WriteHeader();
                    }
                    finally
                    {
                        LockManager.UnlockObject(FConfigObject, TEDBLockType.ltWrite);
                    }
                }
                LockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);
                FUpdating = false;
            }
        }

        /// <summary>
        /// Discards in-memory changes by rereading the header, then the body, whose size the header
        /// supplies, before releasing the transaction lock. Temporary objects have nothing to
        /// reread.
        /// </summary>
        public void CancelUpdate()
        {
            if (FUpdating)
            {
                if (!FConfigObject.Temporary)
                {
                    ReadHeader();
                    ReadConfigObject();
                }
                LockManager.UnlockObject(FConfigObject, TEDBLockType.ltTransaction);
                FUpdating = false;
            }
        }

        /// <summary>
        /// Only when LockObject returns true is a change check run. If it returns false, the
        /// nesting counter alone goes up. In both cases Modified is cleared.
        /// </summary>
        public void BeginRead()
        {
            if (LockManager.LockObject(FConfigObject, TEDBLockType.ltRead))
            {
                FReadLockCounter++;
                try
                {
                    CheckForChanges();
                }
                catch (Exception)
                {
                    // On failure the counter increment and the lock are rolled back before
                    // rethrowing, so EndRead must not be called for this attempt.
                    FReadLockCounter--;
                    LockManager.UnlockObject(FConfigObject, TEDBLockType.ltRead);
                    throw;
                }
            }
            else
                FReadLockCounter++;
            FConfigObject.Modified = false;
        }

        public void EndRead()
        {
            // For example, after two BeginRead calls the counter is 2: the first EndRead leaves 1
            // and keeps the lock, and the second reaches 0 and unlocks.
            FReadLockCounter--;
            if (FReadLockCounter == 0)
                LockManager.UnlockObject(FConfigObject, TEDBLockType.ltRead);
        }
    }
}
