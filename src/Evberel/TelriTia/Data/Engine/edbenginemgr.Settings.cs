/*
 * Holds the engine-wide configuration of a TEDBEngineManager: character set, null behavior, file
 * access, config and catalog file names and extensions, log limits and categories, the temp tables
 * path, and a signature and two passwords, each paired with a TEDBDigest. Every setter first
 * compares the new value with the stored one and returns on a match. Otherwise it calls
 * CheckNotOpened, which throws error 408 through OpenError while the owning manager is open, and
 * then stores the value. The signature and password setters, and a change of character set, also
 * rewrite the matching digests in the current encoding. Assign copies another instance wholesale
 * under one open check, ValidateSignature accepts either the current or the default signature
 * digest, and Dispose frees the four digests once.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// The character set of an engine or session, the int CharacterSet of the settings: 0 is
    /// ANSI, 1 (the default) is Unicode.
    /// </summary>
    public static class TEDBCharacterSet
    {
        public const int csAnsi = 0;
        public const int csUnicode = 1;
    }

    /// <summary>
    /// The category numbers of logged events, the bits of the int LogCategories mask that
    /// CategorySet, SetCategory and ClearCategory work on.
    /// </summary>
    public static class TEDBLogCategory
    {
        public const int lcInfo = 0;
        public const int lcWarning = 1;
        public const int lcError = 2;
    }

    /// <summary>
    /// Public properties read the F fields directly and write through the matching Set method, so
    /// every change made through a property passes the open check; writes straight to the internal
    /// fields do not.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbenginemgr")]
    public class TEDBEngineManagerSettings : System.IDisposable
    {
        /// <summary>
        /// The owning manager: its Opened flag gates every change, and its Environment supplies the
        /// default temp tables path.
        /// </summary>
        internal TEDBEngineManager FEngineManager;

        // TEDBEngineManager character settings
        internal int FCharacterSet;
        internal bool FStandardNullBehavior;
        internal bool FLargeFileSupport;
        internal bool FExclusiveFileAccess;
        internal string FSignature;
        /// <summary>
        /// Digest of FSignature, rewritten by SetSignature and SetCharacterSet; it starts out
        /// filled from FDefaultSignatureDigest.
        /// </summary>
        internal TEDBDigest FSignatureDigest;
        /// <summary>
        /// Digest of the fixed default signature text, not of FSignature, so ValidateSignature
        /// still accepts the default after Signature changes; SetCharacterSet and Assign rewrite
        /// it.
        /// </summary>
        internal TEDBDigest FDefaultSignatureDigest;
        internal string FEncryptionPassword;
        internal TEDBDigest FEncryptionPasswordDigest;
        internal string FCommsEncryptionPassword;
        internal TEDBDigest FCommsEncryptionPasswordDigest;

        // TEDBEngineManager file settings
        internal bool FConfigMemory;
        internal bool FConfigMemorySessionIsolation;
        internal string FConfigPath;
        internal string FConfigName;
        internal string FConfigExtension;
        internal string FLockExtension;
        internal string FLogExtension;
        /// <summary>
        /// Through the setter this never drops below 262144; Assign copies the source value as is.
        /// </summary>
        internal int FMaximumLogFileSize;
        /// <summary>
        /// Bit mask of TEDBLogCategory numbers; the constructor turns on categories 0, 1 and 2.
        /// </summary>
        internal int FLogCategories;
        internal string FCatalogName;
        internal string FCatalogExtension;
        internal string FRowExtension;
        internal string FIndexExtension;
        internal string FBlobExtension;
        internal string FPublishExtension;
        internal string FCopyExtension;
        internal string FBackupExtension;
        internal string FUpdateExtension;
        internal string FTempTablesPath;

        // TEDBEngineManager miscellaneous settings
        internal bool FShowPasswords;
        internal bool FShowCatalogInfo;
        internal bool FCacheModuleDLLs;

        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        protected internal bool Disposed_ = false;

        /// <summary>
        /// Wraps a string in a new AnsiString for the AsAnsiString digest setters, placing the
        /// result of atq on Value in its Data.
        /// </summary>
        private static AnsiString ToAnsiString(string Value)
        {
            AnsiString Result = new AnsiString();
            Result.Data = Borland.Delphi.Units.System.atq(Value);
            return Result;
        }

        /// <summary>
        /// A changed value is stored first. Only 1 and 0 then re-encode the four digests, Unicode
        /// for 1 and ANSI for 0; any other number is stored and the digests keep their earlier
        /// encoding. The default signature digest is rebuilt from its literal text, not from
        /// FSignature.
        /// </summary>
        internal void SetCharacterSet(int Value)
        {
            if (Value != FCharacterSet)
            {
                // Only reached when the value differs, so reassigning the current character set
                // never throws, even while the engine is open.
                CheckNotOpened("MODIFY ENGINE");

                FCharacterSet = Value;

                if (FCharacterSet == 1)
                {
                    FDefaultSignatureDigest.AsUnicodeString = "edb_signature";
                    FSignatureDigest.AsUnicodeString = FSignature;
                    FEncryptionPasswordDigest.AsUnicodeString = FEncryptionPassword;
                    FCommsEncryptionPasswordDigest.AsUnicodeString = FCommsEncryptionPassword;
                }
                else if (FCharacterSet == 0)
                {
                    FDefaultSignatureDigest.AsAnsiString = ToAnsiString("edb_signature");
                    FSignatureDigest.AsAnsiString = ToAnsiString(FSignature);
                    FEncryptionPasswordDigest.AsAnsiString = ToAnsiString(FEncryptionPassword);
                    FCommsEncryptionPasswordDigest.AsAnsiString = ToAnsiString(FCommsEncryptionPassword);
                }
            }
        }

        /// <summary>
        /// Same steps as every boolean and int setter below: an equal value is a no-op; otherwise
        /// throw if the engine is open, else store.
        /// </summary>
        internal void SetStandardNullBehavior(bool Value)
        {
            if (Value != FStandardNullBehavior)
            {
                CheckNotOpened("MODIFY ENGINE");

                FStandardNullBehavior = Value;
            }
        }

        internal void SetLargeFileSupport(bool Value)
        {
            if (Value != FLargeFileSupport)
            {
                CheckNotOpened("MODIFY ENGINE");

                FLargeFileSupport = Value;
            }
        }

        internal void SetExclusiveFileAccess(bool Value)
        {
            if (Value != FExclusiveFileAccess)
            {
                CheckNotOpened("MODIFY ENGINE");

                FExclusiveFileAccess = Value;
            }
        }

        /// <summary>
        /// Compared with SameStringSensitive, whereas the path and extension setters use
        /// SameString. Updates FSignatureDigest in the encoding of the current character set; with
        /// a character set other than 0 or 1, the string changes but the digest keeps its old
        /// content. The encryption and comms password setters follow the same steps.
        /// </summary>
        internal void SetSignature([In] string Value)
        {
            if (!edbstring.SameStringSensitive(Value, FSignature))
            {
                CheckNotOpened("MODIFY ENGINE");

                FSignature = Value;
                if (FCharacterSet == 1)
                    FSignatureDigest.AsUnicodeString = Value;
                else if (FCharacterSet == 0)
                    FSignatureDigest.AsAnsiString = ToAnsiString(Value);
            }
        }

        internal void SetEncryptionPassword([In] string Value)
        {
            if (!edbstring.SameStringSensitive(Value, FEncryptionPassword))
            {
                CheckNotOpened("MODIFY ENGINE");

                FEncryptionPassword = Value;
                if (FCharacterSet == 1)
                    FEncryptionPasswordDigest.AsUnicodeString = Value;
                else if (FCharacterSet == 0)
                    FEncryptionPasswordDigest.AsAnsiString = ToAnsiString(Value);
            }
        }

        internal void SetCommsEncryptionPassword([In] string Value)
        {
            if (!edbstring.SameStringSensitive(Value, FCommsEncryptionPassword))
            {
                CheckNotOpened("MODIFY ENGINE");

                FCommsEncryptionPassword = Value;
                if (FCharacterSet == 1)
                    FCommsEncryptionPasswordDigest.AsUnicodeString = Value;
                else if (FCharacterSet == 0)
                    FCommsEncryptionPasswordDigest.AsAnsiString = ToAnsiString(Value);
            }
        }

        internal void SetConfigMemory(bool Value)
        {
            if (Value != FConfigMemory)
            {
                CheckNotOpened("MODIFY ENGINE");

                FConfigMemory = Value;
            }
        }

        internal void SetConfigMemorySessionIsolation(bool Value)
        {
            if (Value != FConfigMemorySessionIsolation)
            {
                CheckNotOpened("MODIFY ENGINE");

                FConfigMemorySessionIsolation = Value;
            }
        }

        /// <summary>
        /// Compared with edbstring.SameString; a value it reports as equal leaves the field
        /// untouched and skips the open check. The other path and extension setters behave the same
        /// way.
        /// </summary>
        internal void SetConfigPath([In] string Value)
        {
            if (!edbstring.SameString(Value, FConfigPath))
            {
                CheckNotOpened("MODIFY ENGINE");

                FConfigPath = Value;
            }
        }

        internal void SetConfigName([In] string Value)
        {
            if (!edbstring.SameString(Value, FConfigName))
            {
                CheckNotOpened("MODIFY ENGINE");

                FConfigName = Value;
            }
        }

        internal void SetConfigExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FConfigExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FConfigExtension = Value;
            }
        }

        internal void SetLockExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FLockExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FLockExtension = Value;
            }
        }

        internal void SetLogExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FLogExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FLogExtension = Value;
            }
        }

        /// <summary>
        /// The equality test runs on the raw value before clamping. For example, with the size at
        /// 262144, setting 100000 counts as different, runs the open check and stores 262144 again.
        /// Any value from 262144 up, including int.MaxValue, is kept as given; zero and negative
        /// values clamp to 262144.
        /// </summary>
        internal void SetMaximumLogFileSize(int Value)
        {
            if (Value != FMaximumLogFileSize)
            {
                CheckNotOpened("MODIFY ENGINE");

                if (Value < 262144)
                    FMaximumLogFileSize = 262144;
                else
                    FMaximumLogFileSize = Value;
            }
        }

        /// <summary>
        /// Stores the mask as given; its bits are not checked against the TEDBLogCategory numbers.
        /// </summary>
        internal void SetLogCategories(int Value)
        {
            if (Value != FLogCategories)
            {
                CheckNotOpened("MODIFY ENGINE");

                FLogCategories = Value;
            }
        }

        internal void SetCatalogName([In] string Value)
        {
            if (!edbstring.SameString(Value, FCatalogName))
            {
                CheckNotOpened("MODIFY ENGINE");

                FCatalogName = Value;
            }
        }

        internal void SetCatalogExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FCatalogExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FCatalogExtension = Value;
            }
        }

        internal void SetRowExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FRowExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FRowExtension = Value;
            }
        }

        internal void SetIndexExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FIndexExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FIndexExtension = Value;
            }
        }

        internal void SetBlobExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FBlobExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FBlobExtension = Value;
            }
        }

        internal void SetPublishExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FPublishExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FPublishExtension = Value;
            }
        }

        internal void SetCopyExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FCopyExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FCopyExtension = Value;
            }
        }

        internal void SetBackupExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FBackupExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FBackupExtension = Value;
            }
        }

        internal void SetUpdateExtension([In] string Value)
        {
            if (!edbstring.SameString(Value, FUpdateExtension))
            {
                CheckNotOpened("MODIFY ENGINE");

                FUpdateExtension = Value;
            }
        }

        internal void SetTempTablesPath([In] string Value)
        {
            if (!edbstring.SameString(Value, FTempTablesPath))
            {
                CheckNotOpened("MODIFY ENGINE");

                FTempTablesPath = Value;
            }
        }

        internal void SetShowPasswords(bool Value)
        {
            if (Value != FShowPasswords)
            {
                CheckNotOpened("MODIFY ENGINE");

                FShowPasswords = Value;
            }
        }

        internal void SetShowCatalogInfo(bool Value)
        {
            if (Value != FShowCatalogInfo)
            {
                CheckNotOpened("MODIFY ENGINE");

                FShowCatalogInfo = Value;
            }
        }

        internal void SetCacheModuleDLLs(bool Value)
        {
            if (Value != FCacheModuleDLLs)
            {
                CheckNotOpened("MODIFY ENGINE");

                FCacheModuleDLLs = Value;
            }
        }

        /// <summary>
        /// Always throws error 408; the message reads, for example, "The TelriTia engine cannot be
        /// open when performing this operation (MODIFY ENGINE)".
        /// </summary>
        protected internal virtual void OpenError([In] string OperationName)
        {
            throw new EEDBException(408, edbstring.FormatString("The %s %s cannot be open when performing this operation (%s)", new string[] { "TelriTia", "engine", OperationName }));
        }

        /// <summary>
        /// Virtual, so a subclass can change when modification is refused. Here it throws only
        /// while FEngineManager.Opened is true; a null FEngineManager would throw
        /// NullReferenceException instead.
        /// </summary>
        protected internal virtual void CheckNotOpened([In] string OperationName)
        {
            if (FEngineManager.Opened)
                OpenError(OperationName);
        }

        /// <summary>
        /// Assigns fields directly rather than through the setters, so no open check runs and the
        /// manager may already be open. EngineManager must be non-null, because its Environment is
        /// read for the temp tables path. Fields not set here keep their language defaults:
        /// LargeFileSupport, ExclusiveFileAccess, ConfigMemory, ConfigMemorySessionIsolation and
        /// CacheModuleDLLs start false, and ConfigPath starts null.
        /// </summary>
        public TEDBEngineManagerSettings(TEDBEngineManager EngineManager)
        {
            FEngineManager = EngineManager;
            FCharacterSet = 1;
            FStandardNullBehavior = true;
            FConfigName = "EDBConfig";
            FConfigExtension = ".EDBCfg";
            FLockExtension = ".EDBLck";
            FLogExtension = ".EDBLog";
            FMaximumLogFileSize = 16777216;
            // The mask starts at zero as an unset int field; these three calls turn on categories
            // 0, 1 and 2.
            edbenginemgr.SetCategory(ref FLogCategories, 0);
            edbenginemgr.SetCategory(ref FLogCategories, 1);
            edbenginemgr.SetCategory(ref FLogCategories, 2);
            FCatalogName = "EDBDatabase";
            FCatalogExtension = ".EDBCat";
            FTempTablesPath = FEngineManager.Environment.TempDirectory;

            FSignature = "edb_signature";
            FSignatureDigest = new TEDBDigest();
            FDefaultSignatureDigest = new TEDBDigest();
            // The default digest is built once and FSignatureDigest is filled from it through
            // Assign. They are two separate objects, so a later SetSignature changes only the
            // current one.
            FDefaultSignatureDigest.AsString = FSignature;
            FSignatureDigest.Assign(FDefaultSignatureDigest);

            FEncryptionPassword = "DEFAULT_ENCRYPTION_PASSWORD";
            FEncryptionPasswordDigest = new TEDBDigest();
            FEncryptionPasswordDigest.AsString = FEncryptionPassword;

            FCommsEncryptionPassword = "telbenix";
            FCommsEncryptionPasswordDigest = new TEDBDigest();
            FCommsEncryptionPasswordDigest.AsString = FCommsEncryptionPassword;

            FRowExtension = ".EDBTbl";
            FIndexExtension = ".EDBIdx";
            FBlobExtension = ".EDBBlb";
            FPublishExtension = ".EDBPbl";
            FCopyExtension = ".Old";
            FBackupExtension = ".EDBBkp";
            FUpdateExtension = ".EDBUpd";

            FShowPasswords = true;
            FShowCatalogInfo = true;
        }

        /// <summary>
        /// Frees each digest through edbcommon.FreeAndNil, using an object temporary because the
        /// call takes an object variable by ref. Whatever the call leaves in the temporary is then
        /// written back. The Disposed_ guard makes repeat calls do nothing; there is no finalizer.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                object TempFNull1 = FSignatureDigest; edbcommon.FreeAndNil(ref TempFNull1); FSignatureDigest = (TEDBDigest)TempFNull1;
                object TempFNull2 = FDefaultSignatureDigest; edbcommon.FreeAndNil(ref TempFNull2); FDefaultSignatureDigest = (TEDBDigest)TempFNull2;
                object TempFNull3 = FEncryptionPasswordDigest; edbcommon.FreeAndNil(ref TempFNull3); FEncryptionPasswordDigest = (TEDBDigest)TempFNull3;
                object TempFNull4 = FCommsEncryptionPasswordDigest; edbcommon.FreeAndNil(ref TempFNull4); FCommsEncryptionPasswordDigest = (TEDBDigest)TempFNull4;

                Disposed_ = true;
            }
        }

        /// <summary>
        /// Hidden from design-time property browsers by Browsable(false), like every property
        /// below. Each getter reads its field, and each setter goes through the matching Set method
        /// and its open check.
        /// </summary>
        [Browsable(false)]
        public int CharacterSet { get { return FCharacterSet; } set { SetCharacterSet(value); } }

        [Browsable(false)]
        public bool StandardNullBehavior { get { return FStandardNullBehavior; } set { SetStandardNullBehavior(value); } }

        [Browsable(false)]
        public bool LargeFileSupport { get { return FLargeFileSupport; } set { SetLargeFileSupport(value); } }

        [Browsable(false)]
        public bool ExclusiveFileAccess { get { return FExclusiveFileAccess; } set { SetExclusiveFileAccess(value); } }

        [Browsable(false)]
        public string Signature { get { return FSignature; } set { SetSignature(value); } }

        /// <summary>
        /// Read-only. The digest follows Signature through SetSignature and SetCharacterSet, and
        /// the other digest properties follow their strings the same way. After Dispose these
        /// return whatever FreeAndNil left in the fields.
        /// </summary>
        [Browsable(false)]
        public TEDBDigest SignatureDigest { get { return FSignatureDigest; } }

        [Browsable(false)]
        public TEDBDigest DefaultSignatureDigest { get { return FDefaultSignatureDigest; } }

        [Browsable(false)]
        public string EncryptionPassword { get { return FEncryptionPassword; } set { SetEncryptionPassword(value); } }

        [Browsable(false)]
        public TEDBDigest EncryptionPasswordDigest { get { return FEncryptionPasswordDigest; } }

        [Browsable(false)]
        public string CommsEncryptionPassword { get { return FCommsEncryptionPassword; } set { SetCommsEncryptionPassword(value); } }

        [Browsable(false)]
        public TEDBDigest CommsEncryptionPasswordDigest { get { return FCommsEncryptionPasswordDigest; } }

        [Browsable(false)]
        public bool ConfigMemory { get { return FConfigMemory; } set { SetConfigMemory(value); } }

        [Browsable(false)]
        public bool ConfigMemorySessionIsolation { get { return FConfigMemorySessionIsolation; } set { SetConfigMemorySessionIsolation(value); } }

        [Browsable(false)]
        public string ConfigPath { get { return FConfigPath; } set { SetConfigPath(value); } }

        [Browsable(false)]
        public string ConfigName { get { return FConfigName; } set { SetConfigName(value); } }

        [Browsable(false)]
        public string ConfigExtension { get { return FConfigExtension; } set { SetConfigExtension(value); } }

        [Browsable(false)]
        public string LockExtension { get { return FLockExtension; } set { SetLockExtension(value); } }

        [Browsable(false)]
        public string LogExtension { get { return FLogExtension; } set { SetLogExtension(value); } }

        /// <summary>
        /// The getter returns the clamped value, so reading back after setting 1000 gives 262144.
        /// </summary>
        [Browsable(false)]
        public int MaximumLogFileSize { get { return FMaximumLogFileSize; } set { SetMaximumLogFileSize(value); } }

        [Browsable(false)]
        public int LogCategories { get { return FLogCategories; } set { SetLogCategories(value); } }

        [Browsable(false)]
        public string CatalogName { get { return FCatalogName; } set { SetCatalogName(value); } }

        [Browsable(false)]
        public string CatalogExtension { get { return FCatalogExtension; } set { SetCatalogExtension(value); } }

        [Browsable(false)]
        public string RowExtension { get { return FRowExtension; } set { SetRowExtension(value); } }

        [Browsable(false)]
        public string IndexExtension { get { return FIndexExtension; } set { SetIndexExtension(value); } }

        [Browsable(false)]
        public string BlobExtension { get { return FBlobExtension; } set { SetBlobExtension(value); } }

        [Browsable(false)]
        public string PublishExtension { get { return FPublishExtension; } set { SetPublishExtension(value); } }

        [Browsable(false)]
        public string CopyExtension { get { return FCopyExtension; } set { SetCopyExtension(value); } }

        [Browsable(false)]
        public string BackupExtension { get { return FBackupExtension; } set { SetBackupExtension(value); } }

        [Browsable(false)]
        public string UpdateExtension { get { return FUpdateExtension; } set { SetUpdateExtension(value); } }

        [Browsable(false)]
        public string TempTablesPath { get { return FTempTablesPath; } set { SetTempTablesPath(value); } }

        [Browsable(false)]
        public bool ShowPasswords { get { return FShowPasswords; } set { SetShowPasswords(value); } }

        [Browsable(false)]
        public bool ShowCatalogInfo { get { return FShowCatalogInfo; } set { SetShowCatalogInfo(value); } }

        [Browsable(false)]
        public bool CacheModuleDLLs { get { return FCacheModuleDLLs; } set { SetCacheModuleDLLs(value); } }

        /// <summary>
        /// True when the given digest matches either the current signature digest or the default
        /// one. The current digest is compared first, and the default is tried only when that
        /// comparison returns false.
        /// </summary>
        public bool ValidateSignature(TEDBDigest DigestToValidate)
        {
            return (FSignatureDigest.Compare(DigestToValidate) || FDefaultSignatureDigest.Compare(DigestToValidate));
        }

        /// <summary>
        /// A null source is ignored without any check. Otherwise one open check runs up front, even
        /// if the two instances already match, and every field is copied directly. There is no
        /// per-field comparison, no clamping of MaximumLogFileSize and no re-encoding of digests;
        /// the digests are filled through Assign on this instance's own digest objects. Because the
        /// character set and the digests come over together, they stay as consistent with each
        /// other as they were in the source.
        /// </summary>
        public void Assign(TEDBEngineManagerSettings FromSettings)
        {
            if (FromSettings != null)
            {
                CheckNotOpened("MODIFY ENGINE");

                FCharacterSet = FromSettings.FCharacterSet;
                FStandardNullBehavior = FromSettings.FStandardNullBehavior;
                FLargeFileSupport = FromSettings.FLargeFileSupport;
                FExclusiveFileAccess = FromSettings.FExclusiveFileAccess;
                FSignature = FromSettings.FSignature;
                FSignatureDigest.Assign(FromSettings.FSignatureDigest);
                // Reads the source digests through their properties, which return the same fields
                // that the other lines read directly.
                FDefaultSignatureDigest.Assign(FromSettings.DefaultSignatureDigest);
                FEncryptionPassword = FromSettings.FEncryptionPassword;
                FEncryptionPasswordDigest.Assign(FromSettings.EncryptionPasswordDigest);
                FCommsEncryptionPassword = FromSettings.FCommsEncryptionPassword;
                FCommsEncryptionPasswordDigest.Assign(FromSettings.CommsEncryptionPasswordDigest);
                FConfigMemory = FromSettings.FConfigMemory;
                FConfigMemorySessionIsolation = FromSettings.FConfigMemorySessionIsolation;
                FConfigPath = FromSettings.FConfigPath;
                FConfigName = FromSettings.FConfigName;
                FConfigExtension = FromSettings.FConfigExtension;
                FLockExtension = FromSettings.FLockExtension;
                FLogExtension = FromSettings.FLogExtension;
                FMaximumLogFileSize = FromSettings.FMaximumLogFileSize;
                FLogCategories = FromSettings.FLogCategories;
                FCatalogName = FromSettings.FCatalogName;
                FCatalogExtension = FromSettings.FCatalogExtension;
                FRowExtension = FromSettings.FRowExtension;
                FIndexExtension = FromSettings.FIndexExtension;
                FBlobExtension = FromSettings.FBlobExtension;
                FPublishExtension = FromSettings.FPublishExtension;
                FCopyExtension = FromSettings.FCopyExtension;
                FBackupExtension = FromSettings.FBackupExtension;
                FUpdateExtension = FromSettings.FUpdateExtension;
                FTempTablesPath = FromSettings.FTempTablesPath;
                FShowPasswords = FromSettings.FShowPasswords;
                FShowCatalogInfo = FromSettings.FShowCatalogInfo;
                FCacheModuleDLLs = FromSettings.FCacheModuleDLLs;
            }
        }

        /// <summary>
        /// Class reference of the settings. The local and remote session settings derive their own
        /// and override the Create that takes their kind of session manager; here, for the plain
        /// settings, both give null.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class km : g
        {
            /// <summary>
            /// The single shared instance, created by the static constructor.
            /// </summary>
            public static km aha;

            /// <summary>
            /// Stores the settings type handle in the inherited FInstanceTypeHandle.
            /// </summary>
            public km()
            {
                FInstanceTypeHandle = typeof(TEDBEngineManagerSettings).TypeHandle;
            }

            /// <summary>
            /// Creates aha and then forces the static constructor of TEDBEngineManagerSettings
            /// through RuntimeHelpers.RunClassConstructor, which runs a class constructor at most
            /// once.
            /// </summary>
            static km()
            {
                aha = new km();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBEngineManagerSettings).TypeHandle);
            }

            public virtual object Create(TEDBEngineManager EngineManager, TEDBLocalSessionManager SessionManager)
            {
                object Result = null;
                return Result;
            }

            public virtual object Create(TEDBEngineManager EngineManager, TEDBRemoteSessionManager SessionManager)
            {
                object Result = null;
                return Result;
            }
        }
    }

    /// <summary>
    /// A TEDBStringsList whose only change is GetExpandCount, which returns 65536 in place of the
    /// base class value.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbenginemgr")]
    public class TEDBDebugStringsList : TEDBStringsList
    {
        protected internal override int GetExpandCount() 
        {
 	        return 65536;
        }

    }
}
