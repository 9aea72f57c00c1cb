/*
 * Ties an engine manager settings object, a configuration object manager and a configuration lock
 * manager to a local session manager, so that each reads its state from that session manager. Each
 * class keeps the session manager passed to its constructor in FSessionManager and reads from it
 * only when asked: the config path for file names, the settings for the signature and encryption
 * password digests, and the Opened flag to block changes. Each nested MetaClass creates one shared
 * instance in its static constructor and offers sp overloads that build the matching class,
 * passing the session manager along when one is given. The constructors without a session manager
 * leave FSessionManager null, so the overrides that read it need it set before they are called.
 */
using System;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbenginemgr;
using edbconfig;
using edbfilemgr;
using edblockmgr;
using edbobjmgr;
using edbcommon;
using edbexceptions;

namespace edblocal
{
    [TUnitName("edblocal")]
    public class TEDBLocalSessionEngineManagerSettings : edbenginemgr.TEDBEngineManagerSettings
    {
        /// <summary>
        /// Session manager whose Opened flag decides whether settings may change; stays null when
        /// built with the one-argument constructor.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager;

        /// <summary>
        /// Guard for operations that must not run while the session is open: if Opened is true,
        /// OperationName goes to OpenError; otherwise nothing happens.
        /// </summary>
        protected internal override void CheckNotOpened(string OperationName)
        {
            if (FSessionManager.Opened)
            {
                OpenError(OperationName);
            }
        }

        public TEDBLocalSessionEngineManagerSettings(TEDBEngineManager EngineManager, TEDBLocalSessionManager SessionManager) : base(EngineManager)
        {
            this.FSessionManager = SessionManager;
        }

        public TEDBLocalSessionEngineManagerSettings(TEDBEngineManager EngineManager) : base(EngineManager)
        {
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : jg
        {
            /// <summary>
            /// Shared metaclass object, assigned once by the static constructor below.
            /// </summary>
            public static MetaClass Instance;

            public MetaClass() : base()
            {
                // Records the type this metaclass describes and links to the parent class's
                // metaclass, in that order.
                this.FInstanceTypeHandle = typeof(TEDBLocalSessionEngineManagerSettings).TypeHandle;
                this.FClassParent = edbenginemgr.TEDBEngineManagerSettings.jg.abp;
            }

            static MetaClass()
            {
                MetaClass.Instance = new MetaClass();
            }

            /// <summary>
            /// Builds settings tied to the given session manager; the override below builds them
            /// without one, so CheckNotOpened cannot be used on that result until the field is set.
            /// </summary>
            public virtual object sp(TEDBEngineManager EngineManager, TEDBLocalSessionManager SessionManager)
            {
                object temp_result; object result = new TEDBLocalSessionEngineManagerSettings(EngineManager, SessionManager);
                temp_result = result; return temp_result;
            }

            public override object sp(TEDBEngineManager EngineManager)
            {
                object temp_result2; object result = new TEDBLocalSessionEngineManagerSettings(EngineManager);
                temp_result2 = result; return temp_result2;
            }
        }
    }
    // class TEDBLocalSessionEngineManagerSettings

    [TUnitName("edblocal")]
    public class TEDBConfigManager : TEDBConfigObjectManager
    {
        /// <summary>
        /// Session manager that supplies the config path and the master digests; set only by the
        /// four-argument constructor.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager;

        /// <summary>
        /// Joins the session's config path and FileName, adding a backslash only if the path lacks
        /// one, so "C:\Data" and "C:\Data\" with "a.cfg" both give "C:\Data\a.cfg".
        /// </summary>
        protected internal override string GetFullFileName()
        {
            string temp_result; string result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName;
            temp_result = result; return temp_result;
        }

        protected internal override string GetFullCopyFileName()
        {
            // Same joining rule as GetFullFileName, applied to CopyFileName so the copy sits in
            // the same folder as the main file.
            string temp_result2; string result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + CopyFileName;
            temp_result2 = result; return temp_result2;
        }

        protected internal override TEDBDigest GetMasterSignatureDigest()
        {
            // Read from the session settings on every call, so a change to the settings affects
            // the next lookup.
            TEDBDigest temp_result3; TEDBDigest result = FSessionManager.Settings.SignatureDigest;
            temp_result3 = result; return temp_result3;
        }

        protected internal override bool ValidateMasterSignatureDigest(TEDBDigest Value)
        {
            // Validation is delegated entirely to the session settings.
            bool temp_result4; bool result = FSessionManager.Settings.ValidateSignature(Value);
            temp_result4 = result; return temp_result4;
        }

        protected internal override bool GetMasterEncrypted()
        {
            // Returns true on every call, whatever the session settings hold.
            bool temp_result5; bool result = true;
            temp_result5 = result; return temp_result5;
        }

        protected internal override TEDBDigest GetMasterPasswordDigest()
        {
            // Taken from the session settings on each call, like the signature digest.
            TEDBDigest temp_result6; TEDBDigest result = FSessionManager.Settings.EncryptionPasswordDigest;
            temp_result6 = result; return temp_result6;
        }

        /// <summary>
        /// Hands the config object, lock manager and file manager to the base class and keeps the
        /// session manager for the overrides above.
        /// </summary>
        public TEDBConfigManager(TEDBConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse) : base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse)
        {
            this.FSessionManager = SessionManagerToUse;
        }

        /// <summary>
        /// Leaves FSessionManager null, so the path and digest overrides need it assigned before
        /// use.
        /// </summary>
        public TEDBConfigManager(TEDBConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse) : base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse)
        {
        }

        public TEDBConfigManager() : base()
        {
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : kn
        {
            public static MetaClass Instance;

            public MetaClass() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBConfigManager).TypeHandle;
                this.FClassParent = edbobjmgr.TEDBConfigObjectManager.kn.acw;
            }

            static MetaClass()
            {
                MetaClass.Instance = new MetaClass();
            }

            /// <summary>
            /// Each sp overload builds a TEDBConfigManager with the matching constructor; only this
            /// one passes a session manager.
            /// </summary>
            public virtual object sp(TEDBConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
            {
                object temp_result; object result = new TEDBConfigManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse, SessionManagerToUse);
                temp_result = result; return temp_result;
            }

            public override object sp(TEDBConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
            {
                object temp_result2; object result = new TEDBConfigManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse);
                temp_result2 = result; return temp_result2;
            }

            public virtual object sp()
            {
                object temp_result3; object result = new TEDBConfigManager();
                temp_result3 = result; return temp_result3;
            }
        }
    }
    // class TEDBConfigManager

    [TUnitName("edblocal")]
    public class TEDBConfigLockManager : TEDBLockManager
    {
        /// <summary>
        /// Session manager whose config path locates the lock file; null after the two-argument
        /// constructor.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager;

        /// <summary>
        /// Places the lock file in the session's config folder, using the same backslash rule as
        /// the config manager's file names.
        /// </summary>
        protected internal override string GetFullFileName()
        {
            string temp_result; string result = edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName;
            temp_result = result; return temp_result;
        }

        /// <summary>
        /// Passes the config object and file manager to the base class and keeps the session
        /// manager for GetFullFileName.
        /// </summary>
        public TEDBConfigLockManager(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse) : base(ConfigObjectToManage, FileManagerToUse)
        {
            this.FSessionManager = SessionManagerToUse;
        }

        public TEDBConfigLockManager(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse) : base(ConfigObjectToManage, FileManagerToUse)
        {
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : ip
        {
            public static MetaClass Instance;

            public MetaClass() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBConfigLockManager).TypeHandle;
                this.FClassParent = edblockmgr.TEDBLockManager.ip.aaz;
            }

            static MetaClass()
            {
                MetaClass.Instance = new MetaClass();
            }

            /// <summary>
            /// Only this sp overload produces a lock manager that can resolve its file name; the
            /// override below leaves the session manager unset.
            /// </summary>
            public virtual object sp(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
            {
                object temp_result; object result = new TEDBConfigLockManager(ConfigObjectToManage, FileManagerToUse, SessionManagerToUse);
                temp_result = result; return temp_result;
            }

            public override object sp(TEDBConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse)
            {
                object temp_result2; object result = new TEDBConfigLockManager(ConfigObjectToManage, FileManagerToUse);
                temp_result2 = result; return temp_result2;
            }
        }
    }
    // class TEDBConfigLockManager
}
