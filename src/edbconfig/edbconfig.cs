/*
 * Holds an engine configuration as one root object that owns collections of users, roles,
 * databases, jobs, text filters, word generators, migrators and other catalog kinds, and seeds
 * them with built-in objects. The constructor that takes an owner builds every collection first.
 * It then creates the built-in word generator, users, roles and configuration database in an order
 * that lets each later object refer to the earlier ones. Save and Load stream the version, the ID
 * counter and a fixed run of collections, so the two must keep the same order. Counters hand out
 * object IDs and the lowest free lock slots, and nested class objects create instances and define
 * the data type table.
 */
using Borland;
using Borland.Delphi;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using edbcommon;
using edbcommon.Units;
using edbexpr;
using edbexpr.Units;
using edbmath.Units;
using System.ComponentModel;


namespace edbconfig
{
	/// <summary>
	/// Root configuration object; it also acts as the owner passed to every child collection and
	/// child object it creates.
	/// </summary>
	[TUnitName("edbconfig")]
	public class TEDBConfig : TEDBConfigObject, IDisposable
	{
		/// <summary>
		/// Class-reference object for TEDBConfig, which creates instances and links to the parent
		/// class object.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBConfigClass : TEDBConfigObject.TEDBConfigObjectClass
		{
			/// <summary>
			/// Single shared class object, set by the static constructor below.
			/// </summary>
			public static new TEDBConfigClass Instance;

			public TEDBConfigClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBConfig).TypeHandle;
				this.FClassParent = TEDBConfigObject.TEDBConfigObjectClass.Instance;
			}

			/// <summary>
			/// Creates the shared Instance and then forces TEDBConfig's own static constructor to
			/// run, so the unit-level initialization happens before any instance is built.
			/// </summary>
			static TEDBConfigClass()
			{
				Instance = new TEDBConfigClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConfig).TypeHandle);
			}

			/// <summary>
			/// Goes through the owner constructor, so the result comes with all collections and
			/// built-in objects already made.
			/// </summary>
			public override object CreateInstance(TEDBConfig OwnerConfig)
			{
				return new TEDBConfig(OwnerConfig);
			}

			/// <summary>
			/// The parameterless constructor sets up nothing, so the collections and built-in
			/// objects of this instance stay null.
			/// </summary>
			public virtual object CreateInstance()
			{
				return new TEDBConfig();
			}

		}

		/// <summary>
		/// Last ID handed out by GetNextID; it is saved, loaded and copied by Assign so IDs keep
		/// rising across sessions.
		/// </summary>
		internal int FLastID;
		internal Currency FVersion;
		internal string FPath;
		internal TEDBWordGenerator FDefaultWordGenerator;
		internal TEDBUser FSystemUser;
		internal TEDBUser FAdminUser;
		internal TEDBRole FAdminRole;
		internal TEDBRole FPublicRole;
		internal TEDBDatabaseContainer FConfigDatabase;
		internal TEDBUsers FUsers;
		internal TEDBRoles FRoles;
		internal TEDBDataTypes FDataTypes;
		internal TEDBCollations FCollations;
		internal TEDBModules FModules;
		internal TEDBTextFilters FTextFilters;
		internal TEDBWordGenerators FWordGenerators;
		internal TEDBMigrators FMigrators;
		internal TEDBAuthorizations FAuthorizations;
		internal TEDBDatabaseContainers FDatabases;
		internal TEDBJobs FJobs;
		internal TEDBExprParser FParser;
		internal TEDBExprValidater FValidater;
		internal TEDBReadCatalogEvent FOnBeginReadCatalog;
		internal TEDBReadCatalogEvent FOnEndReadCatalog;
		internal TEDBObjectRemovedEvent FOnObjectRemoved;
		/// <summary>
		/// Dirty flag for the configuration itself; it is set by SetVersion and GetNextID and
		/// cleared by Save and Load.
		/// </summary>
		internal bool FModified;
		/// <summary>
		/// Guards Dispose so that a second call frees nothing twice.
		/// </summary>
		protected internal bool Disposed_ = false;

		/// <summary>
		/// Each Create method builds a built-in object owned by this configuration, marks it as a
		/// system object where shown, and adds it to its collection, which must therefore already
		/// exist.
		/// </summary>
		internal void CreateDefaultWordGenerator()
		{
			FDefaultWordGenerator = new TEDBWordGenerator(this);
			var tempVar = FDefaultWordGenerator;
			tempVar.SystemObject = true;
			tempVar.Name = "Default";
			tempVar.Description = "Default Word Generator";
			FWordGenerators.Add(FDefaultWordGenerator);
		}

		internal void CreateSystemUser()
		{
			FSystemUser = new TEDBUser(this);
			var tempVar = FSystemUser;
			tempVar.SystemObject = true;
			tempVar.Name = "System";
			tempVar.Description = "System User";
			// The slot is taken before the user is added to FUsers, so GetNewUserLockSlot sees
			// only the users added earlier; with an empty list this gives 1.
			tempVar.LockSlot = GetNewUserLockSlot();
			FUsers.Add(FSystemUser);
		}

		internal void CreateAdminRole()
		{
			FAdminRole = new TEDBRole(this);
			var tempVar = FAdminRole;
			tempVar.SystemObject = true;
			tempVar.Name = "Administrators";
			tempVar.Description = "Administrators Role";
			FRoles.Add(FAdminRole);
		}

		internal void CreatePublicRole()
		{
			FPublicRole = new TEDBRole(this);
			var tempVar = FPublicRole;
			tempVar.SystemObject = true;
			tempVar.Name = "Public";
			tempVar.Description = "Public Role";
			FRoles.Add(FPublicRole);
		}

		/// <summary>
		/// Unlike the other built-ins, this user is not marked as a system object, and it receives
		/// a preset password.
		/// </summary>
		internal void CreateAdminUser()
		{
			FAdminUser = new TEDBUser(this);
			var tempVar = FAdminUser;
			tempVar.Name = "Administrator";
			tempVar.Description = "Administrator User";
			tempVar.Password = "EDBDefault";
			// The system user is already in FUsers and holds slot 1, so this user gets the next
			// free slot, 2.
			tempVar.LockSlot = GetNewUserLockSlot();
			// The grant is made in the system user's name, so CreateSystemUser and CreateAdminRole
			// must both run before this.
			tempVar.GrantRole(FSystemUser, FAdminRole);
			FUsers.Add(FAdminUser);
		}

		internal void CreateConfigDatabase()
		{
			FConfigDatabase = new TEDBDatabaseContainer(this, FSystemUser);
			var tempVar = FConfigDatabase;
			tempVar.SystemObject = true;
			tempVar.ReadOnly = true;
			tempVar.Name = "Configuration";
			tempVar.Description = "Configuration Database";
			tempVar.GrantDefaultPrivileges();
			// Uses the public role, so CreatePublicRole has to run before this method.
			tempVar.GrantPrivilege(FSystemUser, FPublicRole, Privilege.epReferences);
			tempVar.SessionIsolation = true;
			FDatabases.Add(FConfigDatabase);
		}

		/// <summary>
		/// Marks the configuration modified only when the value really changes, so assigning the
		/// same version leaves FModified untouched.
		/// </summary>
		internal void SetVersion(Currency Value)
		{
			if (Value != FVersion)
			{
				FVersion = Value;
				FModified = true;
			}
		}

		protected internal override string GetTypeName()
		{
			return "configuration";
		}

		protected internal override bool GetModified()
		{
			return FModified;
		}

		protected internal override void SetModified(bool Value)
		{
			FModified = Value;
		}

		/// <summary>
		/// The root configuration has no name, so unlike most configuration objects it does not
		/// demand one.
		/// </summary>
		protected internal override bool GetNameRequired()
		{
			return false;
		}

		/// <summary>
		/// These three helpers fire their event only when a handler is assigned, so raising an
		/// event with no listener does nothing.
		/// </summary>
		protected internal void DoObjectRemoved(TEDBConfigObject ConfigObject)
		{
			if (FOnObjectRemoved != null)
			{
				FOnObjectRemoved(ConfigObject);
			}
		}

		protected internal void DoBeginReadCatalog(TEDBDatabaseContainer Database)
		{
			if (FOnBeginReadCatalog != null)
			{
				FOnBeginReadCatalog(Database);
			}
		}

		protected internal void DoEndReadCatalog(TEDBDatabaseContainer Database)
		{
			if (FOnEndReadCatalog != null)
			{
				FOnEndReadCatalog(Database);
			}
		}

		/// <summary>
		/// Runs the unit's static constructor before any TEDBConfig member is used.
		/// </summary>
		static TEDBConfig()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBConfig()
		{
		}

		public TEDBConfig(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
			// The configuration takes ID 1 itself and starts the counter at 2, so the first ID
			// from GetNextID comes from advancing past 2.
			FID = 1;
			FLastID = 2;
			// Each collection gets this object as its owner and as its Parent.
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
			// The order matters: the system user must exist before the admin user is granted a
			// role, both roles must exist before that grant, and the public role must exist before
			// the configuration database grants it a privilege.
			CreateDefaultWordGenerator();
			CreateSystemUser();
			CreateAdminRole();
			CreatePublicRole();
			CreateAdminUser();
			CreateConfigDatabase();
		}

		/// <summary>
		/// Frees the collections in the reverse order of their creation in the constructor, Jobs
		/// first and DataTypes last.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				// FreeAndNil takes an object by reference, so each field goes through a temporary
				// and is read back with a cast, which leaves the field null.
				object TempObject = FJobs; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject); FJobs = TempObject as TEDBJobs;
				object TempObject2 = FDatabases; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject2); FDatabases = TempObject2 as TEDBDatabaseContainers;
				object TempObject3 = FRoles; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject3); FRoles = TempObject3 as TEDBRoles;
				object TempObject4 = FUsers; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject4); FUsers = TempObject4 as TEDBUsers;
				object TempObject5 = FAuthorizations; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject5); FAuthorizations = TempObject5 as TEDBAuthorizations;
				object TempObject6 = FMigrators; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject6); FMigrators = TempObject6 as TEDBMigrators;
				object TempObject7 = FWordGenerators; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject7); FWordGenerators = TempObject7 as TEDBWordGenerators;
				object TempObject8 = FTextFilters; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject8); FTextFilters = TempObject8 as TEDBTextFilters;
				object TempObject9 = FModules; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject9); FModules = TempObject9 as TEDBModules;
				object TempObject10 = FCollations; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject10); FCollations = TempObject10 as TEDBCollations;
				object TempObject11 = FDataTypes; edbcommon.Units.edbcommon.FreeAndNil(ref TempObject11); FDataTypes = TempObject11 as TEDBDataTypes;
				Disposed_ = true;
			}
		}

		/// <summary>
		/// Writes go through SetVersion, so only a real change marks the configuration modified.
		/// </summary>
		[Browsable(false)]
		public Currency Version
		{
			get
			{
				return FVersion;
			}
			set
			{
				SetVersion(value);
			}
		}

		[Browsable(false)]
		public string Path
		{
			get
			{
				return FPath;
			}
			set
			{
				FPath = value;
			}
		}
		[Browsable(false)]
		public TEDBWordGenerator DefaultWordGenerator
		{
			get
			{
				return FDefaultWordGenerator;
			}
		}
		[Browsable(false)]
		public TEDBUser SystemUser
		{
			get
			{
				return FSystemUser;
			}
		}
		[Browsable(false)]
		public TEDBUser AdminUser
		{
			get
			{
				return FAdminUser;
			}
		}
		[Browsable(false)]
		public TEDBRole AdminRole
		{
			get
			{
				return FAdminRole;
			}
		}
		[Browsable(false)]
		public TEDBRole PublicRole
		{
			get
			{
				return FPublicRole;
			}
		}
		[Browsable(false)]
		public TEDBDatabaseContainer ConfigDatabase
		{
			get
			{
				return FConfigDatabase;
			}
		}
		[Browsable(false)]
		public TEDBDataTypes DataTypes
		{
			get
			{
				return FDataTypes;
			}
		}
		[Browsable(false)]
		public TEDBCollations Collations
		{
			get
			{
				return FCollations;
			}
		}
		[Browsable(false)]
		public TEDBModules Modules
		{
			get
			{
				return FModules;
			}
		}
		[Browsable(false)]
		public TEDBTextFilters TextFilters
		{
			get
			{
				return FTextFilters;
			}
		}
		[Browsable(false)]
		public TEDBWordGenerators WordGenerators
		{
			get
			{
				return FWordGenerators;
			}
		}
		[Browsable(false)]
		public TEDBMigrators Migrators
		{
			get
			{
				return FMigrators;
			}
		}
		[Browsable(false)]
		public TEDBAuthorizations Authorizations
		{
			get
			{
				return FAuthorizations;
			}
		}
		[Browsable(false)]
		public TEDBUsers Users
		{
			get
			{
				return FUsers;
			}
		}
		[Browsable(false)]
		public TEDBRoles Roles
		{
			get
			{
				return FRoles;
			}
		}
		[Browsable(false)]
		public TEDBDatabaseContainers Databases
		{
			get
			{
				return FDatabases;
			}
		}
		[Browsable(false)]
		public TEDBJobs Jobs
		{
			get
			{
				return FJobs;
			}
		}
		/// <summary>
		/// The parser and validater are not created by the constructor; callers must assign them.
		/// </summary>
		[Browsable(false)]
		public TEDBExprParser Parser
		{
			get
			{
				return FParser;
			}
			set
			{
				FParser = value;
			}
		}

		[Browsable(false)]
		public TEDBExprValidater Validater
		{
			get
			{
				return FValidater;
			}
			set
			{
				FValidater = value;
			}
		}

		/// <summary>
		/// The get_ and set_ accessors are synchronized on the instance and read or replace the
		/// single stored handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBReadCatalogEvent get_OnBeginReadCatalog()
		{
			return FOnBeginReadCatalog;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnBeginReadCatalog(TEDBReadCatalogEvent Value)
		{
			FOnBeginReadCatalog = Value;
		}

		/// <summary>
		/// Adding a handler replaces any handler already stored rather than chaining it, so only
		/// the last one added is called.
		/// </summary>
		[Browsable(false)]
		public event TEDBReadCatalogEvent OnBeginReadCatalog
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnBeginReadCatalog(value);
			}
			remove
			{
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBReadCatalogEvent get_OnEndReadCatalog()
		{
			return FOnEndReadCatalog;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnEndReadCatalog(TEDBReadCatalogEvent Value)
		{
			FOnEndReadCatalog = Value;
		}

		[Browsable(false)]
		public event TEDBReadCatalogEvent OnEndReadCatalog
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnEndReadCatalog(value);
			}
			remove
			{
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBObjectRemovedEvent get_OnObjectRemoved()
		{
			return FOnObjectRemoved;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnObjectRemoved(TEDBObjectRemovedEvent Value)
		{
			FOnObjectRemoved = Value;
		}

		[Browsable(false)]
		public event TEDBObjectRemovedEvent OnObjectRemoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnObjectRemoved(value);
			}
			remove
			{
			}
		}

		/// <summary>
		/// Rebuilds the authorization list from scratch: all users first, then all roles, each in
		/// its collection order.
		/// </summary>
		public void RefreshAuthorizations()
		{
			FAuthorizations.Clear();
			for (int UserIndex = 0; UserIndex < FUsers.Count; UserIndex++)
				FAuthorizations.Add(FUsers[UserIndex]);
			for (int RoleIndex = 0; RoleIndex < FRoles.Count; RoleIndex++)
				FAuthorizations.Add(FRoles[RoleIndex]);
		}

		/// <summary>
		/// The system user counts as an administrator by identity alone; any other user needs a
		/// grant of the administrators role.
		/// </summary>
		public bool IsAdministrator(TEDBUser EffectiveUser)
		{
			bool IsAdministrator_result = false;
			if (object.Equals(EffectiveUser, FSystemUser) || EffectiveUser.HasBeenGrantedRole(FAdminRole))
			{
				IsAdministrator_result = true;
			}
			return IsAdministrator_result;
		}
		public override void Assign(TEDBConfigObject FromObject)
		{
			base.Assign(FromObject);
			// The contents of the listed collections are copied into this configuration's own
			// collections. Data types, collations, modules and authorizations are not copied.
			if (FromObject is TEDBConfig)
			{
				// The version and ID counter are copied along with the collections, so new IDs on
				// this copy continue from the source's counter.
				FVersion = (FromObject as TEDBConfig).FVersion;
				FLastID = (FromObject as TEDBConfig).FLastID;
				FTextFilters.Assign((FromObject as TEDBConfig).FTextFilters);
				FWordGenerators.Assign((FromObject as TEDBConfig).FWordGenerators);
				FMigrators.Assign((FromObject as TEDBConfig).FMigrators);
				FUsers.Assign((FromObject as TEDBConfig).FUsers);
				FRoles.Assign((FromObject as TEDBConfig).FRoles);
				FDatabases.Assign((FromObject as TEDBConfig).FDatabases);
				FJobs.Assign((FromObject as TEDBConfig).FJobs);
			}
		}

		/// <summary>
		/// Writes the version and ID counter first, then the collections in a fixed order that Load
		/// reads back in the same sequence. Data types, collations, modules and authorizations are
		/// not written. A successful save clears the modified flag.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream)
		{
			Stream.WriteCurrency(FVersion);
			Stream.WriteInteger(FLastID);
			FTextFilters.Save(Stream);
			FWordGenerators.Save(Stream);
			FMigrators.Save(Stream);
			FUsers.Save(Stream);
			FRoles.Save(Stream);
			FDatabases.Save(Stream);
			FJobs.Save(Stream);
			FModified = false;
		}

		/// <summary>
		/// Reads fields in the order Save writes them; any change to one method must be mirrored in
		/// the other.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			FVersion = Stream.ReadCurrency();
			// The stored version is checked before anything else is read, so the rest of the
			// stream is parsed only for an accepted version.
			CheckEngineVersion(FVersion);
			FLastID = Stream.ReadInteger();
			FTextFilters.Load(Stream);
			FWordGenerators.Load(Stream);
			// Streams whose version is 1.02 or lower are read without a migrators section, so
			// FMigrators keeps its current contents for them.
			if (FVersion > (Currency)1.02)
			{
				FMigrators.Load(Stream);
			}
			FUsers.Load(Stream);
			FRoles.Load(Stream);
			FDatabases.Load(Stream);
			FJobs.Load(Stream);
			FModified = false;
		}

		/// <summary>
		/// Checks the base object, then users, roles, databases and jobs; the other collections are
		/// not validated here.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			FUsers.Validate();
			FRoles.Validate();
			FDatabases.Validate();
			FJobs.Validate();
		}

		/// <summary>
		/// Advances the stored counter with WrapIncInteger and returns the new value. It marks the
		/// configuration modified because the counter is part of what Save writes.
		/// </summary>
		public int GetNextID()
		{
			FLastID = edbmath.Units.edbmath.WrapIncInteger(FLastID, 1);
			int GetNextID_result = FLastID;
			FModified = true;
			return GetNextID_result;
		}

		/// <summary>
		/// Upgrade and downgrade locks share one offset, while transaction locks use their own. Any
		/// other lock type gets offset 0.
		/// </summary>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			int GetLockOffset_result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltUpgrade:
				case TEDBLockType.ltDowngrade:
					GetLockOffset_result = 4097;
					break;
				case TEDBLockType.ltTransaction:
					GetLockOffset_result = 4096;
					break;
			}
			return GetLockOffset_result;
		}

		/// <summary>
		/// Read together with GetLockOffset, upgrade and downgrade locks cover 4096 slots from
		/// offset 4097, that is 4097 to 8192, while a transaction lock covers the single slot 4096.
		/// Other lock types get range 0.
		/// </summary>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int GetLockRange_result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltUpgrade:
				case TEDBLockType.ltDowngrade:
					GetLockRange_result = 4096;
					break;
				case TEDBLockType.ltTransaction:
					GetLockRange_result = 1;
					break;
			}
			return GetLockRange_result;
		}

		/// <summary>
		/// Returns the smallest positive slot that no user holds. On each collision the candidate
		/// grows by one and the scan restarts from the first user. Users holding 1, 3 and 2 give
		/// candidate 2, then 3, then 4, which no user holds, so the result is 4. An empty list
		/// gives 1.
		/// </summary>
		public int GetNewUserLockSlot()
		{
			int Result = 0;
			Result = 1;
			int UserIndex = 0;
			while (UserIndex < FUsers.Count)
			{
				var tempVar = FUsers[UserIndex];
				if (Result == tempVar.LockSlot)
				{
					Result++;
					UserIndex = 0;
				}
				else
				{
					UserIndex++;
				}
			}
			return Result;
		}

		/// <summary>
		/// Same search as GetNewUserLockSlot, run over the jobs; slots are counted apart from user
		/// slots, so a job and a user can hold the same number.
		/// </summary>
		public int GetNewJobLockSlot()
		{
			int Result = 0;
			Result = 1;
			int JobIndex = 0;
			while (JobIndex < FJobs.Count)
			{
				var tempVar = FJobs[JobIndex];
				if (Result == tempVar.LockSlot)
				{
					Result++;
					JobIndex = 0;
				}
				else
				{
					JobIndex++;
				}
			}
			return Result;
		}
	}
	/// <summary>
	/// Collection of data type objects; the CreateObject override makes the collection build
	/// TEDBDataType entries.
	/// </summary>
	[TUnitName("edbconfig")]
	public class TEDBDataTypes : TEDBConfigObjects
	{
		protected internal override string GetTypeName()
		{
			return "data type";
		}

		/// <summary>
		/// New entries are owned by the same configuration as the collection.
		/// </summary>
		protected internal override TEDBConfigObject CreateObject()
		{
			return new TEDBDataType(Config);
		}

		/// <summary>
		/// The cast uses as, so an entry that is not a TEDBDataType comes back as null rather than
		/// throwing.
		/// </summary>
		internal TEDBDataType GetDataType(int Index)
		{
			return Objects[Index] as TEDBDataType;
		}

		static TEDBDataTypes()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
		}

		public TEDBDataTypes(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBDataTypes()
		{
		}

		/// <summary>
		/// Read-only indexer, published to other languages under the name DataType.
		/// </summary>
		[IndexerName("DataType")]
		[Browsable(false)]
		public TEDBDataType this[int Index]
		{
			get
			{
				return GetDataType(Index);
			}
		}
		/// <summary>
		/// Class-reference object for TEDBDataTypes; besides creating instances, it names and
		/// defines the catalog table that stores data types.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBDataTypesClass : TEDBConfigObjects.TEDBConfigObjectsClass
		{
			public static new TEDBDataTypesClass Instance;

			public TEDBDataTypesClass()
			{
				this.FInstanceTypeHandle = typeof(TEDBDataTypes).TypeHandle;
				this.FClassParent = TEDBConfigObjects.TEDBConfigObjectsClass.Instance;
			}

			static TEDBDataTypesClass()
			{
				Instance = new TEDBDataTypesClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDataTypes).TypeHandle);
			}

			public override string GetTableName()
			{
				return "DataTypes";
			}

			/// <summary>
			/// Sets the table's buffer and blob block sizes, adds a Name column of 40 characters
			/// that ignores case and a Description memo column, then adds a primary unique index
			/// named Name.
			/// </summary>
			public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
			{
				TableToUse.BlobBlockSize = 128;
				TableToUse.MaxRowBufferSize = 4096;
				TableToUse.MaxIndexBufferSize = 8192;
				TableToUse.MaxBlobBufferSize = 4096;
				var TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Name";
				TempColumn.DataType = TEDBDataType.dtString;
				TempColumn.Length = 40;
				TempColumn.IgnoreCase = true;
				TableToUse.Columns.Add(TempColumn);
				TempColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TempColumn.Name = "Description";
				TempColumn.DataType = TEDBDataType.dtBlob;
				TempColumn.SubType = TEDBDataType.stMemo;
				TableToUse.Columns.Add(TempColumn);
				var TempIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				TempIndex.Name = "Name";
				TempIndex.IndexType = TEDBIndex.itPrimaryUnique;
				var TempIndexColumn = TempIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
				// The index column points at the column stored at position 1 in the table's column
				// list.
				TempIndexColumn.SourceColumn = TableToUse.Columns[1];
				TempIndex.IndexColumns.Add(TempIndexColumn);
				TableToUse.Indexes.Add(TempIndex);
			}

			/// <summary>
			/// Creates a collection owned by the given configuration; the overload without an owner
			/// leaves it unowned.
			/// </summary>
			public override object CreateInstance(TEDBConfig OwnerConfig)
			{
				return new TEDBDataTypes(OwnerConfig);
			}

			public virtual object CreateInstance()
			{
				return new TEDBDataTypes();
			}

		}

	}
}
