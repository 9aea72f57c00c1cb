/*
 * Holds engine-wide configuration: a large-file flag, a signature and an encryption password each
 * paired with a digest object, file extensions, config and temp-table paths, log size and log
 * categories. Every setter returns early when the new value equals the stored one. Otherwise it
 * calls CheckNotOpened, which throws error 408 through OpenError while the owning engine manager
 * reports Opened, so changes must be made before the engine opens. The constructor fills defaults
 * from the manager's environment, Assign copies another instance's values, and Dispose frees the
 * three digest objects once. TEDBEngineLargeOSFileManager raises the maximum file size reported by
 * its base class and adds a metaclass whose factories build this subclass.
 */
using System;

namespace edbenginemgr
{
    [Borland.Delphi.TUnitName("edbenginemgr")]public class TEDBEngineManagerSettings : System.IDisposable
    {
        /// <summary>
        /// Owning engine manager; it must be non-null because the constructor reads its Environment
        /// and CheckNotOpened reads its Opened flag.
        /// </summary>
        internal TEDBEngineManager FEngineManager;
        internal bool FLargeFileSupport;
        internal string FSignature;
        /// <summary>
        /// Tracks the current Signature; it is recomputed whenever SetSignature accepts a new
        /// value.
        /// </summary>
        internal edbcommon.TEDBDigest FSignatureDigest;
        /// <summary>
        /// Built from the default signature in the constructor and never changed by SetSignature,
        /// so ValidateSignature can still accept digests of the default signature after Signature
        /// changes.
        /// </summary>
        internal edbcommon.TEDBDigest FDefaultSignatureDigest;
        internal string FEncryptionPassword;
        internal edbcommon.TEDBDigest FEncryptionPasswordDigest;
        internal string FConfigPath;
        internal string FConfigName;
        internal string FConfigExtension;
        internal string FLockExtension;
        internal string FLogExtension;
        /// <summary>
        /// Size in bytes; the constructor sets 1 MiB and SetMaximumLogFileSize never stores less
        /// than 256 KiB.
        /// </summary>
        internal int FMaximumLogFileSize;
        internal int FLogCategories;
        internal string FCatalogName;
        internal string FCatalogExtension;
        internal string FRowExtension;
        internal string FIndexExtension;
        internal string FBlobExtension;
        internal string FReplicationExtension;
        internal string FCopyExtension;
        internal string FBackupExtension;
        internal string FTempTablesPath;
        /// <summary>
        /// Set by Dispose so that later calls leave the already freed digests alone.
        /// </summary>
        protected internal bool Disposed_;

        internal void SetLargeFileSupport(bool Value)
        {
            // Assigning the value already stored returns before the open check, so it succeeds
            // even while the engine is open.
            if (Value != FLargeFileSupport)
            {
                CheckNotOpened("MODIFY ENGINE");
                FLargeFileSupport = Value;
            }
        }

        internal void SetSignature([System.Runtime.InteropServices.In]string Value)
        {
            // Signature and password use SameStringSensitive, while the path and extension setters
            // use SameString.
            if (!edbstring.Units.edbstring.SameStringSensitive(Value, FSignature))
            {
                CheckNotOpened("MODIFY ENGINE");
                // The string and its digest are updated together, so SignatureDigest always
                // follows Signature.
                FSignature = Value;
                ((edbcommon.TEDBDigest)FSignatureDigest).AsString = Value;
            }
        }

        internal void SetEncryptionPassword([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameStringSensitive(Value, FEncryptionPassword))
            {
                CheckNotOpened("MODIFY ENGINE");
                // As with the signature, the password digest is recomputed only when the text
                // changes.
                FEncryptionPassword = Value;
                ((edbcommon.TEDBDigest)FEncryptionPasswordDigest).AsString = Value;
            }
        }

        internal void SetConfigPath([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FConfigPath))
            {
                CheckNotOpened("MODIFY ENGINE");
                FConfigPath = Value;
            }
        }

        internal void SetConfigName([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FConfigName))
            {
                CheckNotOpened("MODIFY ENGINE");
                FConfigName = Value;
            }
        }

        internal void SetConfigExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FConfigExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FConfigExtension = Value;
            }
        }

        internal void SetLockExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FLockExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FLockExtension = Value;
            }
        }

        internal void SetLogExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FLogExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FLogExtension = Value;
            }
        }

        internal void SetMaximumLogFileSize(int Value)
        {
            if (Value != FMaximumLogFileSize)
            {
                CheckNotOpened("MODIFY ENGINE");
                // Values below 262144 are raised to that floor. For example, 100000 is stored as
                // 262144 and 300000 is kept. The early-exit test compares the raw argument, so
                // setting 100000 again still reaches CheckNotOpened, because 100000 differs from
                // the stored 262144.
                if (Value < 256 * 1024)
                {
                    FMaximumLogFileSize = (256 * 1024);
                }
                else
                {
                    FMaximumLogFileSize = Value;
                }
            }
        }

        /// <summary>
        /// The category value is stored without validation.
        /// </summary>
        internal void SetLogCategories(int Value)
        {
            if (Value != FLogCategories)
            {
                CheckNotOpened("MODIFY ENGINE");
                FLogCategories = Value;
            }
        }

        internal void SetCatalogName([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FCatalogName))
            {
                CheckNotOpened("MODIFY ENGINE");
                FCatalogName = Value;
            }
        }

        internal void SetCatalogExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FCatalogExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FCatalogExtension = Value;
            }
        }

        internal void SetRowExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FRowExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FRowExtension = Value;
            }
        }

        internal void SetIndexExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FIndexExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FIndexExtension = Value;
            }
        }

        internal void SetBlobExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FBlobExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FBlobExtension = Value;
            }
        }

        internal void SetReplicationExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FReplicationExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FReplicationExtension = Value;
            }
        }

        internal void SetCopyExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FCopyExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FCopyExtension = Value;
            }
        }

        internal void SetBackupExtension([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FBackupExtension))
            {
                CheckNotOpened("MODIFY ENGINE");
                FBackupExtension = Value;
            }
        }

        internal void SetTempTablesPath([System.Runtime.InteropServices.In]string Value)
        {
            if (!edbstring.Units.edbstring.SameString(Value, FTempTablesPath))
            {
                CheckNotOpened("MODIFY ENGINE");
                FTempTablesPath = Value;
            }
        }

        protected internal virtual void OpenError([System.Runtime.InteropServices.In]string OperationName)
        {
            // Raises error 408 with the operation name in the message. Every call in this class
            // passes "MODIFY ENGINE".
            throw new edberror.EEDBException(408, edbstring.Units.edbstring.FormatString("The %s %s cannot be open when performing this operation (%s)", new string[] {
					"TelriTia",
					"engine",
					OperationName}));
        }

        protected internal virtual void CheckNotOpened([System.Runtime.InteropServices.In]string OperationName)
        {
            // This is the only gate on changes. OpenError is virtual, so an override decides what
            // happens when the engine is open.
            if (FEngineManager.Opened)
            {
                OpenError(OperationName);
            }
        }

        /// <summary>
        /// FLargeFileSupport and FReplicationExtension-style strings aside, any field not set here
        /// keeps its default, so LargeFileSupport starts false.
        /// </summary>
        public TEDBEngineManagerSettings(TEDBEngineManager EngineManager)
        {
            FEngineManager = EngineManager;
            // Both paths are read once from the manager's environment, so later changes to the
            // environment are not followed.
            FConfigPath = FEngineManager.Environment.CurrentDirectory;
            FConfigName = "EDBConfig";
            FConfigExtension = ".EDBCfg";
            FLockExtension = ".EDBLck";
            FLogExtension = ".EDBLog";
            FMaximumLogFileSize = (1024 * 1024);
            // Default log categories are built by calling SetCategory on a zero field with 0, 1
            // and 2.
            edbenginemgr.Units.edbenginemgr.SetCategory(ref FLogCategories, 0);
            edbenginemgr.Units.edbenginemgr.SetCategory(ref FLogCategories, 1);
            edbenginemgr.Units.edbenginemgr.SetCategory(ref FLogCategories, 2);
            FCatalogName = "EDBDatabase";
            FCatalogExtension = ".EDBCat";
            FTempTablesPath = FEngineManager.Environment.TempDirectory;
            FSignature = "edb_signature";
            FSignatureDigest = new edbcommon.TEDBDigest();
            // The default digest is computed from the default signature and then copied into the
            // current digest, so both start equal.
            FDefaultSignatureDigest = new edbcommon.TEDBDigest();
            ((edbcommon.TEDBDigest)FDefaultSignatureDigest).AsString = FSignature;
            ((edbcommon.TEDBDigest)FSignatureDigest).Assign(((edbcommon.TEDBDigest)FDefaultSignatureDigest));
            FEncryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
            // The password digest is computed from the default password, so
            // EncryptionPasswordDigest is usable before any password is set.
            FEncryptionPasswordDigest = new edbcommon.TEDBDigest();
            ((edbcommon.TEDBDigest)FEncryptionPasswordDigest).AsString = FEncryptionPassword;
            FRowExtension = ".EDBTbl";
            FIndexExtension = ".EDBIdx";
            FBlobExtension = ".EDBBlb";
            FReplicationExtension = ".EDBRep";
            FCopyExtension = ".Old";
            FBackupExtension = ".EDBBkp";
        }

        public virtual void Dispose()
        {
            // The guard makes repeated Dispose calls harmless.
            if (!Disposed_)
            {
                {
                    // FreeAndNil takes an object by reference. Each digest is copied to a local
                    // object, passed in, and whatever FreeAndNil leaves in the local is written
                    // back to the field.
                    object iObj = FSignatureDigest;
                    edbcommon.Units.edbcommon.FreeAndNil(ref iObj);
                    FSignatureDigest = (edbcommon.TEDBDigest)iObj;
                }
                {
                    object iObj = FDefaultSignatureDigest;
                    edbcommon.Units.edbcommon.FreeAndNil(ref iObj);
                    FDefaultSignatureDigest = (edbcommon.TEDBDigest)iObj;
                }
                {
                    object iObj = FEncryptionPasswordDigest;
                    edbcommon.Units.edbcommon.FreeAndNil(ref iObj);
                    FEncryptionPasswordDigest = (edbcommon.TEDBDigest)iObj;
                }
                // Marked only after all three digests have been handed to FreeAndNil.
                Disposed_ = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool LargeFileSupport
        {
            get
            {
                bool result = FLargeFileSupport;
                return result;
            }
            set
            {
                // Assignments go through SetLargeFileSupport, so the open-engine check applies.
                SetLargeFileSupport(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string Signature
        {
            get
            {
                string result = FSignature;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetSignature(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public edbcommon.TEDBDigest SignatureDigest
        {
            get
            {
                // Returns the stored digest object itself, so a caller that changes it changes
                // these settings.
                edbcommon.TEDBDigest result = (edbcommon.TEDBDigest)FSignatureDigest;
                return result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public edbcommon.TEDBDigest DefaultSignatureDigest
        {
            get
            {
                edbcommon.TEDBDigest result = (edbcommon.TEDBDigest)FDefaultSignatureDigest;
                return result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string EncryptionPassword
        {
            get
            {
                string result = FEncryptionPassword;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetEncryptionPassword(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public edbcommon.TEDBDigest EncryptionPasswordDigest
        {
            get
            {
                edbcommon.TEDBDigest result = (edbcommon.TEDBDigest)FEncryptionPasswordDigest;
                return result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ConfigPath
        {
            get
            {
                string result = FConfigPath;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetConfigPath(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ConfigName
        {
            get
            {
                string result = FConfigName;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetConfigName(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ConfigExtension
        {
            get
            {
                string result = FConfigExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetConfigExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string LockExtension
        {
            get
            {
                string result = FLockExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetLockExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string LogExtension
        {
            get
            {
                string result = FLogExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetLogExtension(value);
            }
        }

        /// <summary>
        /// The getter can return a different value from the one assigned, because the setter
        /// applies the 256 KiB floor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int MaximumLogFileSize
        {
            get
            {
                int result = FMaximumLogFileSize;
                return result;
            }
            set
            {
                SetMaximumLogFileSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int LogCategories
        {
            get
            {
                int result = FLogCategories;
                return result;
            }
            set
            {
                SetLogCategories(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string CatalogName
        {
            get
            {
                string result = FCatalogName;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetCatalogName(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string CatalogExtension
        {
            get
            {
                string result = FCatalogExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetCatalogExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string RowExtension
        {
            get
            {
                string result = FRowExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetRowExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string IndexExtension
        {
            get
            {
                string result = FIndexExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetIndexExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string BlobExtension
        {
            get
            {
                string result = FBlobExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetBlobExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string ReplicationExtension
        {
            get
            {
                string result = FReplicationExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetReplicationExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string CopyExtension
        {
            get
            {
                string result = FCopyExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetCopyExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string BackupExtension
        {
            get
            {
                string result = FBackupExtension;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetBackupExtension(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string TempTablesPath
        {
            get
            {
                string result = FTempTablesPath;
                return result;
            }
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetTempTablesPath(value);
            }
        }

        /// <summary>
        /// Returns true if the digest matches either the current signature digest or the default
        /// one. For example, after Signature is changed, a digest of the new signature and a digest
        /// of "edb_signature" both pass.
        /// </summary>
        public bool ValidateSignature(edbcommon.TEDBDigest DigestToValidate)
        {
            bool result = ((FSignatureDigest.Compare(DigestToValidate)) || (((edbcommon.TEDBDigest)FDefaultSignatureDigest).Compare(DigestToValidate)));
            return result;
        }

        public void Assign(TEDBEngineManagerSettings FromSettings)
        {
            // A null argument is ignored without error. Otherwise the open check runs once, and
            // then fields are copied directly, bypassing the setters. This means the 256 KiB floor
            // and the per-field change tests are not reapplied.
            if (FromSettings != null)
            {
                CheckNotOpened("MODIFY ENGINE");
                FLargeFileSupport = FromSettings.FLargeFileSupport;
                FSignature = FromSettings.FSignature;
                // Digests are copied into this instance's existing objects with Assign instead of
                // sharing references, so each settings instance keeps and later frees its own
                // digests.
                FSignatureDigest.Assign(((edbcommon.TEDBDigest)FromSettings.FSignatureDigest));
                ((edbcommon.TEDBDigest)FDefaultSignatureDigest).Assign(FromSettings.DefaultSignatureDigest);
                FEncryptionPassword = FromSettings.FEncryptionPassword;
                ((edbcommon.TEDBDigest)FEncryptionPasswordDigest).Assign(FromSettings.EncryptionPasswordDigest);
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
                FReplicationExtension = FromSettings.FReplicationExtension;
                FCopyExtension = FromSettings.FCopyExtension;
                FBackupExtension = FromSettings.FBackupExtension;
                FTempTablesPath = FromSettings.FTempTablesPath;
            }
        }

        /// <summary>
        /// Free passes the instance to TObjectHelper.Free and does not call Dispose.
        /// </summary>
        public void Free()
        {
            Borland.Delphi.TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
        {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }

        /// <summary>
        /// The class-level helpers cast the metaclass Self and forward it to TObjectHelper, as in
        /// the other classes.
        /// </summary>
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.String ClassName(SettingsMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassName((System.Object)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Boolean ClassNameIs(SettingsMetaClass Self, [System.Runtime.InteropServices.In]System.String Name)
        {
            return Borland.Delphi.TObjectHelper.ClassNameIs((System.Object)Self, Name);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(SettingsMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassParent((Borland.Delphi.g)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Type ClassInfo(SettingsMetaClass Self)
        {
            return Borland.Delphi.TObjectHelper.ClassInfo((Borland.Delphi.g)Self);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Boolean InheritsFrom(SettingsMetaClass Self, Borland.Delphi.g AClass)
        {
            return Borland.Delphi.TObjectHelper.InheritsFrom((Borland.Delphi.g)Self, AClass);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Reflection.MemberInfo MethodAddress(SettingsMetaClass Self, [System.Runtime.InteropServices.In]System.String AName)
        {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Borland.Delphi.TMethodAttribute(4)]
        public static System.String MethodName(SettingsMetaClass Self, System.Reflection.MemberInfo ACode)
        {
            return Borland.Delphi.TObjectHelper.MethodName((System.Object)Self, ACode);
        }

        public System.Object FieldAddress([System.Runtime.InteropServices.In]System.String AName)
        {
            return Borland.Delphi.TObjectHelper.FieldAddress((System.Object)this, AName);
        }

		public void Dispatch(ref System.Object Message)
        {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Makes sure the edbenginemgr unit's class constructor runs before this type is used.
        /// </summary>
        static TEDBEngineManagerSettings ()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr.Units.edbenginemgr).TypeHandle);
        }

        [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class SettingsMetaClass : Borland.Delphi.g
        {
            public static TEDBEngineManagerSettings.SettingsMetaClass Instance;

            public SettingsMetaClass()
            {
                FInstanceTypeHandle = (typeof(TEDBEngineManagerSettings)).TypeHandle;
            }

            static SettingsMetaClass()
            {
                // Instance is assigned before the settings type's static constructor is forced to
                // run.
                TEDBEngineManagerSettings.SettingsMetaClass.Instance = (new TEDBEngineManagerSettings.SettingsMetaClass());
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((typeof(TEDBEngineManagerSettings)).TypeHandle);
            }

            /// <summary>
            /// Needs the engine manager, because the constructor reads its Environment and keeps it
            /// for later open checks.
            /// </summary>
            public virtual System.Object CreateInstance(TEDBEngineManager EngineManager)
            {
                System.Object result = (new TEDBEngineManagerSettings(EngineManager));
                return result;
            }
        }
    }

    [Borland.Delphi.TUnitName("edbenginemgr")]
    public class TEDBEngineLargeOSFileManager : TEDBEngineOSFileManager
    {
        protected internal override long GetMaximumFileSize()
        {
            // The result is 8000000000 × 16 = 128000000000. The L suffix makes the multiplication
            // use long arithmetic, so it does not overflow int.
            long result = (long)(8000000000L * 16);
            return result;
        }

        static TEDBEngineLargeOSFileManager ()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr.Units.edbenginemgr).TypeHandle);
        }

        /// <summary>
        /// Both constructors pass their arguments straight to TEDBEngineOSFileManager; the only
        /// difference from the base class is GetMaximumFileSize.
        /// </summary>
        public TEDBEngineLargeOSFileManager(edbenv.TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse) : 
                base(EnvironmentToUse, EngineManagerToUse)
        {
        }

        public TEDBEngineLargeOSFileManager(edbenv.TEDBEnvironment EnvironmentToUse) : 
                base(EnvironmentToUse)
        {
        }

        [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
        public class LargeOSFileManagerMetaClass : TEDBEngineOSFileManager.je
        {
            public static TEDBEngineLargeOSFileManager.LargeOSFileManagerMetaClass Instance;

            public LargeOSFileManagerMetaClass()
            {
                // Ties this metaclass to the large-file type's handle.
                FInstanceTypeHandle = (typeof(TEDBEngineLargeOSFileManager)).TypeHandle;
                FClassParent = TEDBEngineOSFileManager.je.abn;
            }

            static LargeOSFileManagerMetaClass()
            {
                // Instance is set before this type's static constructor is forced to run.
                TEDBEngineLargeOSFileManager.LargeOSFileManagerMetaClass.Instance = (new TEDBEngineLargeOSFileManager.LargeOSFileManagerMetaClass());
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((typeof(TEDBEngineLargeOSFileManager)).TypeHandle);
            }

            /// <summary>
            /// Both overrides build TEDBEngineLargeOSFileManager with the same arguments they
            /// receive, so creation through this metaclass always yields the large-file subclass.
            /// </summary>
            public override System.Object sp(edbenv.TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
            {
                System.Object result = (new TEDBEngineLargeOSFileManager(EnvironmentToUse, EngineManagerToUse));
                return result;
            }

            public override System.Object sp(edbenv.TEDBEnvironment EnvironmentToUse)
            {
                System.Object result = (new TEDBEngineLargeOSFileManager(EnvironmentToUse));
                return result;
            }
        }
    }
}
