/*
 * Holds an engine configuration as a set of owned collections (users, roles, databases, jobs,
 * stores, modules, text filters, word generators, migrators, data types, collations and
 * authorizations) and, when built with an owner, creates the built-in objects those collections
 * start with. Save writes a version number and the last issued ID, then nine collections in a
 * fixed order; Load reads them back in that order and skips sections that older version numbers do
 * not contain. FModified tracks unsaved changes; SetVersion, GetNextID and SetModified set it, and
 * Save and Load clear it. The Do* methods pass engine events to one handler each, set through
 * synchronized accessors, and the GetNew*LockSlot methods hand out the lowest free slot number for
 * their collection.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Raised when the catalog of a database is read or updated.
    /// </summary>
    public delegate void TEDBCatalogEvent(TEDBDatabaseContainer Database);

    /// <summary>
    /// Raised when a module calls back into the engine. Data points to DataSize bytes that the
    /// handler may read and replace, setting DataSize to the new length.
    /// </summary>
    public delegate void TEDBModuleCallbackEvent(TEDBModule Module, int CallbackID, IntPtr Data, ref int DataSize);

    /// <summary>
    /// Returns the name of a collation from its number.
    /// </summary>
    public delegate string TEDBGetCollationNameEvent(int Collation);

    /// <summary>
    /// Root configuration object. It owns every collection, issues new object IDs through
    /// GetNextID, reports the lock offsets and ranges it claims, and assigns lock slots to users,
    /// jobs, stores and modules.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBConfig : TEDBLockableConfigObject
    {
        /// <summary>
        /// Last ID handed out by GetNextID. A configuration built with an owner starts it at 2,
        /// with its own FID at 1. Save, Load and Assign all carry it.
        /// </summary>
        internal int FLastID;
        /// <summary>
        /// Version number, written first by Save. Load compares it with 1.02, 2.0 and 2.04 to
        /// decide which sections the stream holds.
        /// </summary>
        internal Currency FVersion;
        /// <summary>
        /// Only stored and returned through FixModuleLockSlot here. It is not part of Save, Load or
        /// Assign.
        /// </summary>
        internal bool FFixModuleLockSlot;
        /// <summary>
        /// Returned by GetConfigCharacterSet. It is not saved, loaded or copied by Assign.
        /// </summary>
        internal int FCharacterSet;
        /// <summary>
        /// Counted in GetMemorySize but not saved, loaded or copied by Assign.
        /// </summary>
        internal string FPath;
        internal bool FCacheModuleDLLs;
        /// <summary>
        /// These fields, down to FTemporaryStore, point at the built-in objects the owner
        /// constructor creates. Each object is also added to its collection, and Dispose frees only
        /// the collections, not these fields directly.
        /// </summary>
        internal TEDBWordGenerator FDefaultWordGenerator;
        internal TEDBUser FSystemUser;
        internal TEDBUser FAdminUser;
        internal TEDBRole FAdminRole;
        internal TEDBRole FPublicRole;
        internal TEDBDatabaseContainer FConfigDatabase;
        internal TEDBDatabaseContainer FCacheDatabase;
        internal TEDBStore FTemporaryStore;
        /// <summary>
        /// The collections are created only by the owner constructor, each with Parent set to this
        /// configuration, and Dispose frees them in the reverse of that order.
        /// </summary>
        internal TEDBUsers FUsers;
        internal TEDBRoles FRoles;
        internal TEDBDataTypes FDataTypes;
        internal TEDBCollations FCollations;
        internal TEDBModules FModules;
        internal TEDBTextFilters FTextFilters;
        internal TEDBWordGenerators FWordGenerators;
        internal TEDBMigrators FMigrators;
        /// <summary>
        /// Rebuilt from scratch by RefreshAuthorizations from the current users and roles. It is
        /// not saved, loaded, reset or copied by Assign.
        /// </summary>
        internal TEDBAuthorizations FAuthorizations;
        internal TEDBDatabaseContainers FDatabases;
        internal TEDBJobs FJobs;
        internal TEDBStores FStores;
        /// <summary>
        /// Set from outside through the Parser, Validater and Builder properties. This class
        /// neither creates nor frees them.
        /// </summary>
        internal TEDBExprParser FParser;
        internal TEDBExprValidater FValidater;
        internal TEDBExprBuilder FBuilder;
        /// <summary>
        /// Each handler field holds at most one delegate, because the event add accessors overwrite
        /// the field instead of combining delegates.
        /// </summary>
        internal TEDBCatalogEvent FOnBeginReadCatalog;
        internal TEDBCatalogEvent FOnEndReadCatalog;
        internal TEDBCatalogEvent FOnBeginUpdateCatalog;
        internal TEDBCatalogEvent FOnCancelUpdateCatalog;
        internal TEDBCatalogEvent FOnEndUpdateCatalog;
        internal TEDBObjectRemovedEvent FOnObjectRemoved;
        internal TEDBModuleLoadEvent FOnModuleLoad;
        internal TEDBModuleLoadErrorEvent FOnModuleLoadError;
        internal TEDBModuleCallbackEvent FOnModuleCallback;
        internal TEDBModuleUnloadEvent FOnModuleUnload;
        internal TEDBGetCollationNameEvent FOnGetCollationName;
        internal TEDBGetCollationNameEvent FOnGetInformationCollationName;

        /// <summary>
        /// Factory entry for TEDBConfig. Its constructor records TEDBConfig's type handle and links
        /// the entry to the parent entry ek.aba.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ej : TEDBLockableConfigObject.ek
        {
            public ej()
            {
                FInstanceTypeHandle = typeof(TEDBConfig).TypeHandle;
                FClassParent = TEDBLockableConfigObject.ek.aba;
            }

            /// <summary>
            /// Shared factory instance, created once when the type is initialized.
            /// </summary>
            public static ej aaz = new ej();

            /// <summary>
            /// Builds a configuration through the owner constructor, so the result already holds
            /// its collections and built-in objects.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig)
            {
                object result_ = new TEDBConfig(OwnerConfig);
                return result_;
            }

            /// <summary>
            /// Builds a configuration through the parameterless constructor, which leaves every
            /// collection field null.
            /// </summary>
            public virtual object xg()
            {
                object result_ = new TEDBConfig();
                return result_;
            }
        }

        /// <summary>
        /// True when there are unsaved changes. SetVersion sets it only on a real change and
        /// GetNextID sets it on every call. Save and Load clear it.
        /// </summary>
        internal bool FModified;

        /// <summary>
        /// Needs FWordGenerators to exist already, so the owner constructor calls it only after
        /// creating the collections.
        /// </summary>
        internal void CreateDefaultWordGenerator()
        {
            FDefaultWordGenerator = new TEDBWordGenerator(this);
            TEDBWordGenerator LWordGenerator = FDefaultWordGenerator;
            LWordGenerator.SystemObject = true;
            LWordGenerator.Name = "Default";
            LWordGenerator.Description = "Default Word Generator";
            FWordGenerators.Add(FDefaultWordGenerator);
        }

        /// <summary>
        /// The lock slot is taken before the user is added to FUsers, so the search does not see
        /// this user. In a fresh configuration the users list is empty, and the system user gets
        /// slot 1.
        /// </summary>
        internal void CreateSystemUser()
        {
            FSystemUser = new TEDBUser(this);
            TEDBUser LUser;
            LUser = FSystemUser;
            LUser.SystemObject = true;
            LUser.Name = "System";
            LUser.Description = "System User";
            LUser.LockSlot = GetNewUserLockSlot();
            FUsers.Add(FSystemUser);
        }

        /// <summary>
        /// Must run before CreateAdminUser, which grants this role to the administrator user.
        /// </summary>
        internal void CreateAdminRole()
        {
            FAdminRole = new TEDBRole(this);
            TEDBRole LRole;
            LRole = FAdminRole;
            LRole.SystemObject = true;
            LRole.Name = "Administrators";
            LRole.Description = "Administrators Role";
            FRoles.Add(FAdminRole);
        }

        /// <summary>
        /// Must run before CreateConfigDatabase and CreateCacheDatabase, both of which grant
        /// privileges to this role.
        /// </summary>
        internal void CreatePublicRole()
        {
            FPublicRole = new TEDBRole(this);
            TEDBRole LRole;
            LRole = FPublicRole;
            LRole.SystemObject = true;
            LRole.Name = "Public";
            LRole.Description = "Public Role";
            FRoles.Add(FPublicRole);
        }

        /// <summary>
        /// Unlike the other built-in objects, this user is not marked SystemObject. Its lock slot
        /// is searched for while the system user already holds slot 1, so it gets 2. The role is
        /// granted with the system user as grantor, which needs both FSystemUser and FAdminRole to
        /// be set.
        /// </summary>
        internal void CreateAdminUser()
        {
            FAdminUser = new TEDBUser(this);
            TEDBUser LUser;
            LUser = FAdminUser;
            LUser.Name = "Administrator";
            LUser.Description = "Administrator User";
            LUser.Password = "EDBDefault";
            LUser.LockSlot = GetNewUserLockSlot();
            LUser.GrantRole(FSystemUser, FAdminRole);
            FUsers.Add(FAdminUser);
        }

        /// <summary>
        /// Created read-only and owned by the system user. The Public role gets a single
        /// GrantPrivilege call with 0, where the cache database instead grants it everything
        /// through GrantAllPrivileges.
        /// </summary>
        internal void CreateConfigDatabase()
        {
            FConfigDatabase = new TEDBDatabaseContainer(this, FSystemUser);
            TEDBDatabaseContainer LDatabase;
            LDatabase = FConfigDatabase;
            LDatabase.SystemObject = true;
            LDatabase.ReadOnly = true;
            LDatabase.Name = "Configuration";
            LDatabase.Description = "Configuration Database";
            LDatabase.GrantDefaultPrivileges();
            LDatabase.GrantPrivilege(FSystemUser, FPublicRole, 0);
            LDatabase.SessionIsolation = true;
            FDatabases.Add(FConfigDatabase);
        }

        /// <summary>
        /// Not read-only. Default privileges are granted first, then every privilege goes to the
        /// Public role, with the system user as grantor.
        /// </summary>
        internal void CreateCacheDatabase()
        {
            FCacheDatabase = new TEDBDatabaseContainer(this, FSystemUser);
            TEDBDatabaseContainer LDatabase;
            LDatabase = FCacheDatabase;
            LDatabase.SystemObject = true;
            LDatabase.Name = "__Cursor__Cache";
            LDatabase.Description = "Cached Cursors Database";
            LDatabase.GrantDefaultPrivileges();
            LDatabase.GrantAllPrivileges(FSystemUser, FPublicRole);
            LDatabase.SessionIsolation = true;
            FDatabases.Add(FCacheDatabase);
        }

        /// <summary>
        /// Marked Temporary, and no lock slot is assigned here. Users get a slot when created, but
        /// this store does not.
        /// </summary>
        internal void CreateTemporaryStore()
        {
            FTemporaryStore = new TEDBStore(this, FSystemUser);
            TEDBStore LStore;
            LStore = FTemporaryStore;
            LStore.SystemObject = true;
            LStore.Temporary = true;
            LStore.Name = "__Temp_Files";
            LStore.Description = "Temporary Files Store";
            LStore.GrantDefaultPrivileges();
            FStores.Add(FTemporaryStore);
        }

        /// <summary>
        /// FModified is set only when the value changes. For example, with FVersion at 2.04,
        /// setting 2.04 again leaves FModified alone, while setting 2.05 stores it and sets
        /// FModified.
        /// </summary>
        internal void SetVersion(Currency Value)
        {
            if (Value != FVersion)
            {
                FVersion = Value;
                FModified = true;
            }
        }

        protected internal override int GetConfigCharacterSet()
        {
            int result_;
            result_ = FCharacterSet;
            return result_;
        }

        protected internal override Currency GetConfigVersion()
        {
            Currency result_;
            result_ = FVersion;
            return result_;
        }

        /// <summary>
        /// Type name this object reports about itself.
        /// </summary>
        protected internal override string GetTypeName()
        {
            string result_;
            result_ = "configuration";
            return result_;
        }

        protected internal override bool GetModified()
        {
            bool result_;
            result_ = FModified;
            return result_;
        }

        protected internal override void SetModified(bool Value)
        {
            FModified = Value;
        }

        /// <summary>
        /// The configuration root is never given a name, so naming is neither required nor
        /// validated for it.
        /// </summary>
        protected internal override bool GetNameRequired()
        {
            bool result_;
            result_ = false;
            return result_;
        }

        protected internal override bool GetNameValidation()
        {
            bool result_;
            result_ = false;
            return result_;
        }

        /// <summary>
        /// Each Do* method calls its handler only if one is set. With no handler the event is
        /// simply dropped.
        /// </summary>
        protected internal void DoObjectRemoved(TEDBConfigObject ConfigObject)
        {
            if (FOnObjectRemoved != null)
                FOnObjectRemoved(ConfigObject);
        }

        protected internal void DoBeginReadCatalog(TEDBDatabaseContainer Database)
        {
            if (FOnBeginReadCatalog != null)
                FOnBeginReadCatalog(Database);
        }

        protected internal void DoEndReadCatalog(TEDBDatabaseContainer Database)
        {
            if (FOnEndReadCatalog != null)
                FOnEndReadCatalog(Database);
        }

        protected internal void DoBeginUpdateCatalog(TEDBDatabaseContainer Database)
        {
            if (FOnBeginUpdateCatalog != null)
                FOnBeginUpdateCatalog(Database);
        }

        protected internal void DoCancelUpdateCatalog(TEDBDatabaseContainer Database)
        {
            if (FOnCancelUpdateCatalog != null)
                FOnCancelUpdateCatalog(Database);
        }

        protected internal void DoEndUpdateCatalog(TEDBDatabaseContainer Database)
        {
            if (FOnEndUpdateCatalog != null)
                FOnEndUpdateCatalog(Database);
        }

        protected internal void DoModuleLoad(TEDBModule Module)
        {
            if (FOnModuleLoad != null)
                FOnModuleLoad(Module);
        }

        protected internal void DoModuleLoadError(TEDBModule Module, Exception LoadException)
        {
            if (FOnModuleLoadError != null)
                FOnModuleLoadError(Module, LoadException);
        }

        /// <summary>
        /// DataSize is passed by reference so that a length the handler writes back reaches the
        /// module that made the call.
        /// </summary>
        protected internal void DoModuleCallback(TEDBModule Module, int CallbackID,
            IntPtr Data, ref int DataSize)
        {
            if (FOnModuleCallback != null)
                FOnModuleCallback(Module, CallbackID, Data, ref DataSize);
        }

        protected internal void DoModuleUnload(TEDBModule Module)
        {
            if (FOnModuleUnload != null)
                FOnModuleUnload(Module);
        }

        /// <summary>
        /// Returns string.Empty when no handler is set, so callers always get a non-null result
        /// unless the handler itself returns null.
        /// </summary>
        protected internal string DoGetCollationName(int Collation)
        {
            string result_;
            if (FOnGetCollationName != null)
                result_ = FOnGetCollationName(Collation);
            else
                result_ = string.Empty;
            return result_;
        }

        /// <summary>
        /// Uses a handler separate from DoGetCollationName, with the same empty-string result when
        /// none is set.
        /// </summary>
        protected internal string DoGetInformationCollationName(int Collation)
        {
            string result_;
            if (FOnGetInformationCollationName != null)
                result_ = FOnGetInformationCollationName(Collation);
            else
                result_ = string.Empty;
            return result_;
        }


        /// <summary>
        /// Adds the base size, the string size of FPath and each collection's own MemorySize.
        /// FAuthorizations is counted even though it only repeats users and roles.
        /// </summary>
        protected internal override int GetMemorySize()
        {
            int result_;
            result_ = base.GetMemorySize();
            result_ = result_ + edbstring.StringSize(FPath);
            result_ = result_ + FUsers.MemorySize;
            result_ = result_ + FRoles.MemorySize;
            result_ = result_ + FDataTypes.MemorySize;
            result_ = result_ + FCollations.MemorySize;
            result_ = result_ + FModules.MemorySize;
            result_ = result_ + FTextFilters.MemorySize;
            result_ = result_ + FWordGenerators.MemorySize;
            result_ = result_ + FMigrators.MemorySize;
            result_ = result_ + FAuthorizations.MemorySize;
            result_ = result_ + FDatabases.MemorySize;
            result_ = result_ + FJobs.MemorySize;
            result_ = result_ + FStores.MemorySize;
            return result_;
        }

        /// <summary>
        /// Same sum as GetMemorySize over the same twelve collections, but counting entries. FPath
        /// adds nothing to the count.
        /// </summary>
        protected internal override int GetMemoryCount()
        {
            int result_;
            result_ = base.GetMemoryCount();
            result_ = result_ + FUsers.MemoryCount;
            result_ = result_ + FRoles.MemoryCount;
            result_ = result_ + FDataTypes.MemoryCount;
            result_ = result_ + FCollations.MemoryCount;
            result_ = result_ + FModules.MemoryCount;
            result_ = result_ + FTextFilters.MemoryCount;
            result_ = result_ + FWordGenerators.MemoryCount;
            result_ = result_ + FMigrators.MemoryCount;
            result_ = result_ + FAuthorizations.MemoryCount;
            result_ = result_ + FDatabases.MemoryCount;
            result_ = result_ + FJobs.MemoryCount;
            result_ = result_ + FStores.MemoryCount;
            return result_;
        }

        /// <summary>
        /// Full constructor. It creates every collection first and then the built-in objects, which
        /// need those collections to exist.
        /// </summary>
        public TEDBConfig(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
            // The configuration takes ID 1 and FLastID starts at 2, so IDs from GetNextID begin
            // after 2.
            FID = 1;
            FLastID = 2;
            FDataTypes = new TEDBDataTypes(this);
            FDataTypes.Parent = this;
            FCollations = new TEDBCollations(this);
            FCollations.Parent = this;
            FModules = new TEDBModules(this);
            FModules.Parent = this;
            FTextFilters = new TEDBTextFilters(this);
            FTextFilters.Parent = this;
            FWordGenerators = new TEDBWordGenerators(this);
            FWordGenerators.Parent = this;
            FMigrators = new TEDBMigrators(this);
            FMigrators.Parent = this;
            FAuthorizations = new TEDBAuthorizations(this);
            FAuthorizations.Parent = this;
            FUsers = new TEDBUsers(this);
            FUsers.Parent = this;
            FRoles = new TEDBRoles(this);
            FRoles.Parent = this;
            FDatabases = new TEDBDatabaseContainers(this);
            FDatabases.Parent = this;
            FJobs = new TEDBJobs(this);
            FJobs.Parent = this;
            FStores = new TEDBStores(this);
            FStores.Parent = this;
            // The order matters. The system user and both roles must exist before the
            // administrator user is granted a role and before either database grants privileges to
            // the Public role.
            CreateDefaultWordGenerator();
            CreateSystemUser();
            CreateAdminRole();
            CreatePublicRole();
            CreateAdminUser();
            CreateConfigDatabase();
            CreateCacheDatabase();
            CreateTemporaryStore();
        }

        /// <summary>
        /// Bare instance used by the factory's xg(). It creates no collections and no built-in
        /// objects, so the collection fields stay null until Load, Assign or other code fills them.
        /// </summary>
        public TEDBConfig()
        {
        }

        /// <summary>
        /// Disposed_ makes a second call a no-op. Collections are freed in the reverse of the order
        /// the owner constructor created them, and base.Dispose runs only after all of them.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                // FreeAndNil takes a ref object, so each field goes through an object local and
                // its result is written back with an as cast.
                object LStores;
                LStores = FStores;
                edbcommon.FreeAndNil(ref LStores);
                FStores = LStores as TEDBStores;
                object LJobs;
                LJobs = FJobs;
                edbcommon.FreeAndNil(ref LJobs);
                FJobs = LJobs as TEDBJobs;
                object LDatabases;
                LDatabases = FDatabases;
                edbcommon.FreeAndNil(ref LDatabases);
                FDatabases = LDatabases as TEDBDatabaseContainers;
                object LRoles;
                LRoles = FRoles;
                edbcommon.FreeAndNil(ref LRoles);
                FRoles = LRoles as TEDBRoles;
                object LUsers;
                LUsers = FUsers;
                edbcommon.FreeAndNil(ref LUsers);
                FUsers = LUsers as TEDBUsers;
                object LAuthorizations;
                LAuthorizations = FAuthorizations;
                edbcommon.FreeAndNil(ref LAuthorizations);
                FAuthorizations = LAuthorizations as TEDBAuthorizations;
                object LMigrators;
                LMigrators = FMigrators;
                edbcommon.FreeAndNil(ref LMigrators);
                FMigrators = LMigrators as TEDBMigrators;
                object LWordGenerators;
                LWordGenerators = FWordGenerators;
                edbcommon.FreeAndNil(ref LWordGenerators);
                FWordGenerators = LWordGenerators as TEDBWordGenerators;
                object LTextFilters;
                LTextFilters = FTextFilters;
                edbcommon.FreeAndNil(ref LTextFilters);
                FTextFilters = LTextFilters as TEDBTextFilters;
                object LModules;
                LModules = FModules;
                edbcommon.FreeAndNil(ref LModules);
                FModules = LModules as TEDBModules;
                object LCollations;
                LCollations = FCollations;
                edbcommon.FreeAndNil(ref LCollations);
                FCollations = LCollations as TEDBCollations;
                object LDataTypes;
                LDataTypes = FDataTypes;
                edbcommon.FreeAndNil(ref LDataTypes);
                FDataTypes = LDataTypes as TEDBDataTypes;
                base.Dispose();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Writing goes through SetVersion, so only a changed value sets FModified.
        /// </summary>
        [Browsable(false)]
        public Currency Version
        {
            get		{ Currency result_; result_ = FVersion; return result_;}
            set		{ SetVersion(value);}
        }

        /// <summary>
        /// Unlike Version, these setters write the field directly and never set FModified.
        /// </summary>
        [Browsable(false)]
        public bool FixModuleLockSlot
        {
            get		{ bool result_; result_ = FFixModuleLockSlot; return result_;}
            set		{ FFixModuleLockSlot = value;}
        }

        [Browsable(false)]
        public int CharacterSet
        {
            get		{ int result_; result_ = FCharacterSet; return result_;}
            set		{ FCharacterSet = value;}
        }

        [Browsable(false)]
        public string Path
        {
            get		{ string result_; result_ = FPath; return result_;}
            set		{ FPath = value;}
        }

        [Browsable(false)]
        public bool CacheModuleDLLs
        {
            get		{ bool result_; result_ = FCacheModuleDLLs; return result_;}
            set		{ FCacheModuleDLLs = value;}
        }

        /// <summary>
        /// The built-in objects are read-only here. They can be replaced only through the internal
        /// fields.
        /// </summary>
        [Browsable(false)]
        public TEDBWordGenerator DefaultWordGenerator
        {
            get		{ TEDBWordGenerator result_; result_ = FDefaultWordGenerator; return result_;}
        }

        [Browsable(false)]
        public TEDBUser SystemUser
        {
            get		{ TEDBUser result_; result_ = FSystemUser; return result_;}
        }

        [Browsable(false)]
        public TEDBUser AdminUser
        {
            get		{ TEDBUser result_; result_ = FAdminUser; return result_;}
        }

        [Browsable(false)]
        public TEDBRole AdminRole
        {
            get		{ TEDBRole result_; result_ = FAdminRole; return result_;}
        }

        [Browsable(false)]
        public TEDBRole PublicRole
        {
            get		{ TEDBRole result_; result_ = FPublicRole; return result_;}
        }

        [Browsable(false)]
        public TEDBDatabaseContainer ConfigDatabase
        {
            get		{ TEDBDatabaseContainer result_; result_ = FConfigDatabase; return result_;}
        }

        [Browsable(false)]
        public TEDBDatabaseContainer CacheDatabase
        {
            get		{ TEDBDatabaseContainer result_; result_ = FCacheDatabase; return result_;}
        }

        [Browsable(false)]
        public TEDBStore TemporaryStore
        {
            get		{ TEDBStore result_; result_ = FTemporaryStore; return result_;}
        }

        /// <summary>
        /// The collections are read-only properties. Callers change their contents, not which
        /// collection object is held.
        /// </summary>
        [Browsable(false)]
        public TEDBDataTypes DataTypes
        {
            get		{ TEDBDataTypes result_; result_ = FDataTypes; return result_;}
        }

        [Browsable(false)]
        public TEDBCollations Collations
        {
            get		{ TEDBCollations result_; result_ = FCollations; return result_;}
        }

        [Browsable(false)]
        public TEDBModules Modules
        {
            get		{ TEDBModules result_; result_ = FModules; return result_;}
        }

        [Browsable(false)]
        public TEDBTextFilters TextFilters
        {
            get		{ TEDBTextFilters result_; result_ = FTextFilters; return result_;}
        }

        [Browsable(false)]
        public TEDBWordGenerators WordGenerators
        {
            get		{ TEDBWordGenerators result_; result_ = FWordGenerators; return result_;}
        }

        [Browsable(false)]
        public TEDBMigrators Migrators
        {
            get		{ TEDBMigrators result_; result_ = FMigrators; return result_;}
        }

        [Browsable(false)]
        public TEDBAuthorizations Authorizations
        {
            get		{ TEDBAuthorizations result_; result_ = FAuthorizations; return result_;}
        }

        [Browsable(false)]
        public TEDBUsers Users
        {
            get		{ TEDBUsers result_; result_ = FUsers; return result_;}
        }

        [Browsable(false)]
        public TEDBRoles Roles
        {
            get		{ TEDBRoles result_; result_ = FRoles; return result_;}
        }

        [Browsable(false)]
        public TEDBDatabaseContainers Databases
        {
            get		{ TEDBDatabaseContainers result_; result_ = FDatabases; return result_;}
        }

        [Browsable(false)]
        public TEDBJobs Jobs
        {
            get		{ TEDBJobs result_; result_ = FJobs; return result_;}
        }

        [Browsable(false)]
        public TEDBStores Stores
        {
            get		{ TEDBStores result_; result_ = FStores; return result_;}
        }

        /// <summary>
        /// Plain pass-through setters that neither check the value nor free a previous one.
        /// </summary>
        [Browsable(false)]
        public TEDBExprParser Parser
        {
            get		{ TEDBExprParser result_; result_ = FParser; return result_;}
            set		{ FParser = value;}
        }

        [Browsable(false)]
        public TEDBExprValidater Validater
        {
            get		{ TEDBExprValidater result_; result_ = FValidater; return result_;}
            set		{ FValidater = value;}
        }

        [Browsable(false)]
        public TEDBExprBuilder Builder
        {
            get		{ TEDBExprBuilder result_; result_ = FBuilder; return result_;}
            set		{ FBuilder = value;}
        }

        /// <summary>
        /// MethodImplOptions.Synchronized locks on this instance. The event accessors below also
        /// lock this, and because monitors are reentrant the nested calls do not block each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBCatalogEvent get_OnBeginReadCatalog()
        {
            TEDBCatalogEvent result_;
            result_ = FOnBeginReadCatalog;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnBeginReadCatalog(TEDBCatalogEvent Value)
        {
            FOnBeginReadCatalog = Value;
        }

        /// <summary>
        /// Adding a handler replaces any handler already set. Removing clears the field only if the
        /// given delegate equals the current one, otherwise nothing changes. Every event below
        /// follows this same pattern.
        /// </summary>
        [Browsable(false)]
        public event TEDBCatalogEvent OnBeginReadCatalog
        {
            add
            {
                lock (this)
                {
                    set_OnBeginReadCatalog(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnBeginReadCatalog == value)
                        set_OnBeginReadCatalog(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBCatalogEvent get_OnEndReadCatalog()
        {
            TEDBCatalogEvent result_;
            result_ = FOnEndReadCatalog;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnEndReadCatalog(TEDBCatalogEvent Value)
        {
            FOnEndReadCatalog = Value;
        }

        [Browsable(false)]
        public event TEDBCatalogEvent OnEndReadCatalog
        {
            add
            {
                lock (this)
                {
                    set_OnEndReadCatalog(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnEndReadCatalog == value)
                        set_OnEndReadCatalog(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBCatalogEvent get_OnBeginUpdateCatalog()
        {
            TEDBCatalogEvent result_;
            result_ = FOnBeginUpdateCatalog;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnBeginUpdateCatalog(TEDBCatalogEvent Value)
        {
            FOnBeginUpdateCatalog = Value;
        }

        [Browsable(false)]
        public event TEDBCatalogEvent OnBeginUpdateCatalog
        {
            add
            {
                lock (this)
                {
                    set_OnBeginUpdateCatalog(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnBeginUpdateCatalog == value)
                        set_OnBeginUpdateCatalog(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBCatalogEvent get_OnCancelUpdateCatalog()
        {
            TEDBCatalogEvent result_;
            result_ = FOnCancelUpdateCatalog;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnCancelUpdateCatalog(TEDBCatalogEvent Value)
        {
            FOnCancelUpdateCatalog = Value;
        }

        [Browsable(false)]
        public event TEDBCatalogEvent OnCancelUpdateCatalog
        {
            add
            {
                lock (this)
                {
                    set_OnCancelUpdateCatalog(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnCancelUpdateCatalog == value)
                        set_OnCancelUpdateCatalog(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBCatalogEvent get_OnEndUpdateCatalog()
        {
            TEDBCatalogEvent result_;
            result_ = FOnEndUpdateCatalog;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnEndUpdateCatalog(TEDBCatalogEvent Value)
        {
            FOnEndUpdateCatalog = Value;
        }

        [Browsable(false)]
        public event TEDBCatalogEvent OnEndUpdateCatalog
        {
            add
            {
                lock (this)
                {
                    set_OnEndUpdateCatalog(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnEndUpdateCatalog == value)
                        set_OnEndUpdateCatalog(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBObjectRemovedEvent get_OnObjectRemoved()
        {
            TEDBObjectRemovedEvent result_;
            result_ = FOnObjectRemoved;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnObjectRemoved(TEDBObjectRemovedEvent Value)
        {
            FOnObjectRemoved = Value;
        }

        [Browsable(false)]
        public event TEDBObjectRemovedEvent OnObjectRemoved
        {
            add
            {
                lock (this)
                {
                    set_OnObjectRemoved(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnObjectRemoved == value)
                        set_OnObjectRemoved(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBModuleLoadEvent get_OnModuleLoad()
        {
            TEDBModuleLoadEvent result_;
            result_ = FOnModuleLoad;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModuleLoad(TEDBModuleLoadEvent Value)
        {
            FOnModuleLoad = Value;
        }

        [Browsable(false)]
        public event TEDBModuleLoadEvent OnModuleLoad
        {
            add
            {
                lock (this)
                {
                    set_OnModuleLoad(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnModuleLoad == value)
                        set_OnModuleLoad(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBModuleLoadErrorEvent get_OnModuleLoadError()
        {
            TEDBModuleLoadErrorEvent result_;
            result_ = FOnModuleLoadError;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModuleLoadError(TEDBModuleLoadErrorEvent Value)
        {
            FOnModuleLoadError = Value;
        }

        [Browsable(false)]
        public event TEDBModuleLoadErrorEvent OnModuleLoadError
        {
            add
            {
                lock (this)
                {
                    set_OnModuleLoadError(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnModuleLoadError == value)
                        set_OnModuleLoadError(null);
                }
            }
        }

        /// <summary>
        /// The handler set here is the one DoModuleCallback uses, and it may rewrite the buffer and
        /// its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBModuleCallbackEvent get_OnModuleCallback()
        {
            TEDBModuleCallbackEvent result_;
            result_ = FOnModuleCallback;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModuleCallback(TEDBModuleCallbackEvent Value)
        {
            FOnModuleCallback = Value;
        }

        [Browsable(false)]
        public event TEDBModuleCallbackEvent OnModuleCallback
        {
            add
            {
                lock (this)
                {
                    set_OnModuleCallback(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnModuleCallback == value)
                        set_OnModuleCallback(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBModuleUnloadEvent get_OnModuleUnload()
        {
            TEDBModuleUnloadEvent result_;
            result_ = FOnModuleUnload;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnModuleUnload(TEDBModuleUnloadEvent Value)
        {
            FOnModuleUnload = Value;
        }

        [Browsable(false)]
        public event TEDBModuleUnloadEvent OnModuleUnload
        {
            add
            {
                lock (this)
                {
                    set_OnModuleUnload(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnModuleUnload == value)
                        set_OnModuleUnload(null);
                }
            }
        }

        /// <summary>
        /// A handler set here feeds DoGetCollationName. Without one, collation names come back
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBGetCollationNameEvent get_OnGetCollationName()
        {
            TEDBGetCollationNameEvent result_;
            result_ = FOnGetCollationName;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnGetCollationName(TEDBGetCollationNameEvent Value)
        {
            FOnGetCollationName = Value;
        }

        [Browsable(false)]
        public event TEDBGetCollationNameEvent OnGetCollationName
        {
            add
            {
                lock (this)
                {
                    set_OnGetCollationName(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnGetCollationName == value)
                        set_OnGetCollationName(null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBGetCollationNameEvent get_OnGetInformationCollationName()
        {
            TEDBGetCollationNameEvent result_;
            result_ = FOnGetInformationCollationName;
            return result_;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnGetInformationCollationName(TEDBGetCollationNameEvent Value)
        {
            FOnGetInformationCollationName = Value;
        }

        [Browsable(false)]
        public event TEDBGetCollationNameEvent OnGetInformationCollationName
        {
            add
            {
                lock (this)
                {
                    set_OnGetInformationCollationName(value);
                }
            }
            remove
            {
                lock (this)
                {
                    if (FOnGetInformationCollationName == value)
                        set_OnGetInformationCollationName(null);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list with all users first, then all roles. For example, 2 users and 3 roles
        /// give 5 entries, with the users at positions 0 and 1.
        /// </summary>
        public void RefreshAuthorizations()
        {
            FAuthorizations.Clear();
            for (int LCounter = 0; LCounter <= FUsers.Count - 1; LCounter++)
            {
                FAuthorizations.Add(FUsers[LCounter]);
            }

            for (int LCounter = 0; LCounter <= FRoles.Count - 1; LCounter++)
            {
                FAuthorizations.Add(FRoles[LCounter]);
            }

        }

        /// <summary>
        /// True for the system user itself, or for any user granted the Administrators role.
        /// EffectiveUser must not be null unless it is the system user, since the second test calls
        /// a method on it.
        /// </summary>
        public bool IsAdministrator(TEDBUser EffectiveUser)
        {
            bool result_;
            result_ = false;
            // The object casts make the first test compare references, so it cannot reach an
            // overloaded equality operator.
            if ((object) EffectiveUser == (object) FSystemUser || EffectiveUser.HasBeenGrantedRole(FAdminRole))
                result_ = true;
            return result_;
        }

        /// <summary>
        /// Resets text filters, word generators, users, roles, databases, jobs, stores and modules
        /// after the base part. Data types, collations, migrators and authorizations are left
        /// untouched.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            FTextFilters.Reset();
            FWordGenerators.Reset();
            FUsers.Reset();
            FRoles.Reset();
            FDatabases.Reset();
            FJobs.Reset();
            FStores.Reset();
            FModules.Reset();
        }

        /// <summary>
        /// The contents of the collections are copied into this configuration's own collections,
        /// so each configuration keeps and frees its own. The source's data types, collations and
        /// authorizations are not taken over, and neither are CharacterSet, Path or the event
        /// handlers.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject, bool CopyReferences = true)
        {
            // The base part is always copied. When the source is not a TEDBConfig nothing more
            // happens, and FVersion and FLastID are copied without touching FModified.
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBConfig)
            {
                FVersion = (FromObject as TEDBConfig).FVersion;
                FLastID = (FromObject as TEDBConfig).FLastID;
                FTextFilters.Assign((FromObject as TEDBConfig).FTextFilters, CopyReferences);
                FWordGenerators.Assign((FromObject as TEDBConfig).FWordGenerators, CopyReferences);
                FMigrators.Assign((FromObject as TEDBConfig).FMigrators, CopyReferences);
                FUsers.Assign((FromObject as TEDBConfig).FUsers, CopyReferences);
                FRoles.Assign((FromObject as TEDBConfig).FRoles, CopyReferences);
                FDatabases.Assign((FromObject as TEDBConfig).FDatabases, CopyReferences);
                FJobs.Assign((FromObject as TEDBConfig).FJobs, CopyReferences);
                FStores.Assign((FromObject as TEDBConfig).FStores, CopyReferences);
                FModules.Assign((FromObject as TEDBConfig).FModules, CopyReferences);
            }
        }

        /// <summary>
        /// Writes the same nine collections in the same order Load reads them. Unlike Load, it
        /// writes every section whatever the version. CRCOnly is passed on to each collection.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream, bool CRCOnly = false)
        {
            Stream.WriteCurrency(FVersion);
            Stream.WriteInteger(FLastID);
            FTextFilters.Save(Stream, CRCOnly);
            FWordGenerators.Save(Stream, CRCOnly);
            FMigrators.Save(Stream, CRCOnly);
            FUsers.Save(Stream, CRCOnly);
            FRoles.Save(Stream, CRCOnly);
            FDatabases.Save(Stream, CRCOnly);
            FJobs.Save(Stream, CRCOnly);
            FStores.Save(Stream, CRCOnly);
            FModules.Save(Stream, CRCOnly);
            // FModified is cleared after every call, including CRCOnly ones.
            FModified = false;
        }

        /// <summary>
        /// Reads fields in Save's order. A section is read only when the stored version is new
        /// enough to contain it, so older streams load with those collections left as they were.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream)
        {
            FVersion = Stream.ReadCurrency();
            // The version is checked before anything else is read from the stream.
            CheckEngineVersion(FVersion);
            FLastID = Stream.ReadInteger();
            FTextFilters.Load(Stream);
            FWordGenerators.Load(Stream);
            // For example, a stream at version 2.0 reads migrators and stores but not modules,
            // while one at 1.02 reads neither migrators, stores nor modules.
            if (FVersion > (Currency)1.02)
                FMigrators.Load(Stream);
            FUsers.Load(Stream);
            FRoles.Load(Stream);
            FDatabases.Load(Stream);
            FJobs.Load(Stream);
            if (FVersion >= (Currency)2.0)
                FStores.Load(Stream);
            if (FVersion >= (Currency)2.04)
                FModules.Load(Stream);
            FModified = false;
        }

        /// <summary>
        /// Validates the base part, then users, roles, databases, jobs, stores and modules in that
        /// order. Text filters, word generators and migrators are not validated here.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            FUsers.Validate();
            FRoles.Validate();
            FDatabases.Validate();
            FJobs.Validate();
            FStores.Validate();
            FModules.Validate();
        }

        /// <summary>
        /// Advances FLastID by one through edbmath.WrapIncInteger and returns the new value. Every
        /// call sets FModified, so issuing an ID counts as an unsaved change.
        /// </summary>
        public int GetNextID()
        {
            int result_;
            FLastID = edbmath.WrapIncInteger(FLastID, 1);
            result_ = FLastID;
            FModified = true;
            return result_;
        }

        /*TEDBLockableObject*/
        public override int GetLockOffset(TEDBLockType LockType)
        {
            int result_;
            result_ = 0;
            // Read and write locks start at 4097 and, with the range of 4096 from GetLockRange,
            // cover 4097 to 8192. Transaction locks use the single position 4096 just below that.
            // Any other lock type gives offset 0.
            switch( LockType ) {
                case TEDBLockType.ltRead:
                case TEDBLockType.ltWrite:
                    result_ = 4097;
                    break;
                case TEDBLockType.ltTransaction:
                    result_ = 4096;
                    break;
            }
            return result_;
        }

        /// <summary>
        /// Pairs with GetLockOffset: 4096 positions for read and write, 1 for transaction, and 0
        /// for any other lock type.
        /// </summary>
        public override int GetLockRange(TEDBLockType LockType)
        {
            int result_;
            result_ = 0;
            switch( LockType ) {
                case TEDBLockType.ltRead:
                case TEDBLockType.ltWrite:
                    result_ = 4096;
                    break;
                case TEDBLockType.ltTransaction:
                    result_ = 1;
                    break;
            }
            return result_;
        }

        /*Custom Methods*/
        public int GetNewUserLockSlot()
        {
            int result_;
            int LCounter;
            TEDBUser LUser;
            // Looks for the lowest slot number from 1 up that no user holds, restarting the scan
            // whenever the candidate is taken. For example, with slots 1, 3 and 2, candidate 1
            // clashes and becomes 2, then 2 clashes and becomes 3, then 3 clashes and becomes 4,
            // and a full scan without a clash returns 4. With no users it returns 1.
            result_ = 1;
            LCounter = 0;
            while (LCounter < FUsers.Count)
            {
                LUser = FUsers[LCounter];
                if (result_ == LUser.LockSlot)
                {
                    result_ = result_ + 1;
                    LCounter = 0;
                }
                else
                {
                    LCounter = LCounter + 1;
                }
            }

            return result_;
        }

        /// <summary>
        /// Same lowest-free-slot search as GetNewUserLockSlot, over the LockSlot values of FJobs.
        /// With no jobs it returns 1.
        /// </summary>
        public int GetNewJobLockSlot()
        {
            int result_;
            int LCounter;
            TEDBJob LJob;
            result_ = 1;
            LCounter = 0;
            while (LCounter < FJobs.Count)
            {
                LJob = FJobs[LCounter];
                if (result_ == LJob.LockSlot)
                {
                    result_ = result_ + 1;
                    LCounter = 0;
                }
                else
                {
                    LCounter = LCounter + 1;
                }
            }

            return result_;
        }

        /// <summary>
        /// Same lowest-free-slot search over FStores. The temporary store created here has no slot
        /// assigned by this class, so it takes part only through whatever LockSlot it holds.
        /// </summary>
        public int GetNewStoreLockSlot()
        {
            int result_;
            int LCounter;
            TEDBStore LStore;
            result_ = 1;
            LCounter = 0;
            while (LCounter < FStores.Count)
            {
                LStore = FStores[LCounter];
                if (result_ == LStore.LockSlot)
                {
                    result_ = result_ + 1;
                    LCounter = 0;
                }
                else
                {
                    LCounter = LCounter + 1;
                }
            }

            return result_;
        }

        /// <summary>
        /// Same lowest-free-slot search over FModules, returning 1 when no modules exist.
        /// </summary>
        public int GetNewModuleLockSlot()
        {
            int result_;
            int LCounter;
            TEDBModule LModule;
            result_ = 1;
            LCounter = 0;
            while (LCounter < FModules.Count)
            {
                LModule = FModules[LCounter];
                if (result_ == LModule.LockSlot)
                {
                    result_ = result_ + 1;
                    LCounter = 0;
                }
                else
                {
                    LCounter = LCounter + 1;
                }
            }

            return result_;
        }

        /// <summary>
        /// Calls UnloadModuleInstance(true) on each module in collection order. The modules stay in
        /// FModules afterwards.
        /// </summary>
        public void UnloadAllModules()
        {
            for (int LCounter = 0; LCounter <= FModules.Count - 1; LCounter++)
            {
                FModules[LCounter].UnloadModuleInstance(true);
            }

        }
    }
}
