/*
 * Defines the configuration collections for users, roles, collations and jobs, along with the
 * role, granted-role and two column-expression object types. Each collection derives from
 * TEDBConfigObjects, creates its own item type in CreateObject and exposes a typed read-only
 * indexer over Objects. Users and roles share one name space: each duplicate check runs against
 * its own list and then against the other list. Any change to either list makes the owning config
 * refresh its authorizations. Each type also has a nested descriptor class with a static instance
 * that constructs the type; the collection descriptors also name and lay out the backing table.
 * TEDBUserRole stores a role ID and a grantor name and turns them into objects lazily through the
 * owning config.
 */
using System;
using edbcommon;
using edbstring;
using Borland.Delphi.Classes;
using edbgeneral;
using edbcatalog;
using edbexpr;


namespace edbconfig
{
/// <summary>
/// Collection of user objects whose names are also checked against the role names in the same
/// config.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBUsers : TEDBConfigObjects	//in edbconfig
{
	/// <summary>
	/// Set while a duplicate check is running, so the mutual call between users and roles stops
	/// after one round trip instead of recursing forever.
	/// </summary>
	internal bool FCheckingDuplicates;
	
	/// <summary>
	/// Casts with as, so an entry that is not a TEDBUser comes back as null rather than throwing;
	/// an out-of-range Index is left to Objects to handle.
	/// </summary>
	internal TEDBUser GetUser(int Index)
	{
		TEDBUser result = Objects[Index] as TEDBUser;
		return result;
	}
	
	protected internal override string GetTypeName()
	{
		string result = "user";
		return result;
	}
	
	protected internal override TEDBConfigObject CreateObject()
	{
		TEDBConfigObject result = new TEDBUser(Config);
		return result;
	}
  
	/// <summary>
	/// Checks the new object against existing users through the base check, then against roles.
	/// When Roles calls back here during its own check, the flag is already set and the call
	/// returns at once. Example: adding user X sets this flag, runs the base check on users, then
	/// calls Roles, which sets its own flag and checks roles. Roles then calls back here, and that
	/// call returns immediately; each finally block then clears its own flag.
	/// </summary>
	protected internal override void  CheckForDuplicateObject(TEDBConfigObject NewObject)
	{
		if (!FCheckingDuplicates)
        {
			FCheckingDuplicates = true;
			try
            {
				base.CheckForDuplicateObject(NewObject);
				Config.Roles.CheckForDuplicateObject(NewObject);
			}
			finally
            {
				// Cleared in finally so that a duplicate error thrown by either check does not
				// leave the flag set and silently skip later checks.
				FCheckingDuplicates = false;
			}
		}
	}
  
	/// <summary>
	/// Any change in the user list can alter who holds which rights, so the config recomputes its
	/// authorizations.
	/// </summary>
	protected internal override void  ObjectsChanged()
	{
		Config.RefreshAuthorizations();
	}
  
	/// <summary>
	/// The IndexerName makes the indexer visible as a User property to other .NET languages, and
	/// Browsable(false) hides it from designer property grids.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("User")]
	[System.ComponentModel.Browsable(false)]
	public TEDBUser this[int Index]
    {
		get
        {
			TEDBUser result = GetUser(Index);
			return result;
		}
	}
  
	/// <summary>
	/// Runs the unit's class constructor first, so unit-level state is set up before any TEDBUsers
	/// member is used.
	/// </summary>
	static TEDBUsers()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBUsers(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBUsers(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBUsers. Its static instance records the instance type and parent
	/// descriptor, and its methods give the backing table's name and layout and build new
	/// collections.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class ha : TEDBConfigObjects.dv
	{
		public static TEDBUsers.ha zm = new TEDBUsers.ha();
		
		public ha()
		{
			FInstanceTypeHandle = typeof(TEDBUsers).TypeHandle;
			FClassParent = TEDBConfigObjects.dv.wh;
		}
		
		/// <summary>
		/// Forces TEDBUsers' own static constructor, and through it the unit's, before this
		/// descriptor is used.
		/// </summary>
		static ha()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBUsers).TypeHandle);
		}
		
		public override string GetTableName()
		{
			string result = "Users";
			return result;
		}
		
		/// <summary>
		/// Sets the table's block and buffer sizes, then adds three columns in order: a
		/// 40-character case-insensitive name, a 40-character password and an ASCII memo
		/// description. The index named Name takes its single key from Columns[1], so that key
		/// depends on the order in which columns are added here.
		/// </summary>
		public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		{
			TableToUse.BlobBlockSize = 128;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Name";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Password";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Description";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdMEMO;
			NewColumn.SubType = (int) TEDBMemoSubTypes.mtASCII;
			TableToUse.Columns.Add(NewColumn);
			TEDBIndex NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			NewIndex.Name = "Name";
			NewIndex.IndexType = (int) TEDBIndexTypes.itNORMAL;
			TEDBIndexColumn NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			NewIndexColumn.SourceColumn = TableToUse.Columns[1];
			NewIndex.IndexColumns.Add(NewIndexColumn);
			TableToUse.Indexes.Add(NewIndex);
		}
		
		/// <summary>
		/// Builds a collection bound to the given config; the parameterless overload builds one
		/// with no owner.
		/// </summary>
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBUsers(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBUsers();
			return result;
		}
	}
}

/// <summary>
/// Collection of roles, sharing one name space with users through the cross-check below.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBRoles : TEDBConfigObjects
{
	internal bool FCheckingDuplicates;
	
	internal TEDBRole GetRole(int Index)
	{
		TEDBRole result = Objects[Index] as TEDBRole;
		return result;
	}
	
	protected internal override string GetTypeName()
	{
		string result = "role";
		return result;
	}
	
	protected internal override TEDBConfigObject CreateObject()
	{
		TEDBConfigObject result = new TEDBRole(Config);
		return result;
	}
  
	/// <summary>
	/// Mirror of the users check: it checks existing roles first, then users, and
	/// FCheckingDuplicates stops the call that comes back from Users. Adding role R is therefore
	/// rejected whenever the base check finds R's name in either list.
	/// </summary>
	protected internal override void  CheckForDuplicateObject(TEDBConfigObject NewObject)
	{
		if (!FCheckingDuplicates)
        {
			FCheckingDuplicates = true;
			try
            {
				base.CheckForDuplicateObject(NewObject);
				Config.Users.CheckForDuplicateObject(NewObject);
			}
			finally
            {
				FCheckingDuplicates = false;
			}
		}
	}
  
	/// <summary>
	/// Role changes can also affect the rights held through granted roles, so authorizations are
	/// refreshed here as well.
	/// </summary>
	protected internal override void  ObjectsChanged()
	{
		Config.RefreshAuthorizations();
	}
  
	[System.Runtime.CompilerServices.IndexerName("Role")]
	[System.ComponentModel.Browsable(false)]
	public TEDBRole this[int Index]
    {
		get
        {
			TEDBRole result = GetRole(Index);
			return result;
		}
	}
  
	static TEDBRoles()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBRoles(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBRoles(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBRoles, built the same way as the users descriptor.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hb : TEDBConfigObjects.dv
	{
		public static TEDBRoles.hb zn = new TEDBRoles.hb();
		
		public hb()
		{
			FInstanceTypeHandle = typeof(TEDBRoles).TypeHandle;
			FClassParent = TEDBConfigObjects.dv.wh;
		}
		
		static hb()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoles).TypeHandle);
		}
		
		public override string GetTableName()
		{
			string result = "Roles";
			return result;
		}
		
		/// <summary>
		/// Same layout as the users table minus the password column: a 40-character
		/// case-insensitive name and an ASCII memo description, indexed by Columns[1].
		/// </summary>
		public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		{
			TableToUse.BlobBlockSize = 128;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Name";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Description";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdMEMO;
			NewColumn.SubType = (int) TEDBMemoSubTypes.mtASCII;
			TableToUse.Columns.Add(NewColumn);
			TEDBIndex NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			NewIndex.Name = "Name";
			NewIndex.IndexType = (int) TEDBIndexTypes.itNORMAL;
			TEDBIndexColumn NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			NewIndexColumn.SourceColumn = TableToUse.Columns[1];
			NewIndex.IndexColumns.Add(NewIndexColumn);
			TableToUse.Indexes.Add(NewIndex);
		}
		
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBRoles(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBRoles();
			return result;
		}
	}
}

/// <summary>
/// Authorization object that the roles collection creates; it adds only its type name to
/// TEDBAuthorization.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBRole : TEDBAuthorization
{
	protected internal override string GetTypeName()
	{
		string result = "role";
		return result;
	}
	
	static TEDBRole()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBRole(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBRole(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBRole; it supplies only the type handles and the two constructors, with no
	/// table name or layout.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hc : TEDBAuthorization.ee
	{
		public static TEDBRole.hc zo = new TEDBRole.hc();
		
		public hc()
		{
			FInstanceTypeHandle = typeof(TEDBRole).TypeHandle;
			FClassParent = TEDBAuthorization.ee.wq;
		}
		
		static hc()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRole).TypeHandle);
		}
		
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBRole(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBRole();
			return result;
		}
	}
}

/// <summary>
/// Collection of collation objects. Unlike users and roles, it keeps the base duplicate check and
/// does not refresh authorizations on change.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBCollations : TEDBConfigObjects
{
	internal TEDBCollation GetCollation(int Index)
	{
		TEDBCollation result = Objects[Index] as TEDBCollation;
		return result;
	}
	
	protected internal override string GetTypeName()
	{
		string result = "collation";
		return result;
	}
	
	protected internal override TEDBConfigObject CreateObject()
	{
		TEDBConfigObject result = new TEDBCollation(Config);
		return result;
	}
  
	[System.Runtime.CompilerServices.IndexerName("Collation")]
	[System.ComponentModel.Browsable(false)]
	public TEDBCollation this[int Index]
    {
		get
        {
			TEDBCollation result = GetCollation(Index);
			return result;
		}
	}
  
	static TEDBCollations()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBCollations(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBCollations(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBCollations, built the same way as the users descriptor.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hd : TEDBConfigObjects.dv
	{
		public static TEDBCollations.hd zp = new TEDBCollations.hd();
		
		public hd()
		{
			FInstanceTypeHandle = typeof(TEDBCollations).TypeHandle;
			FClassParent = TEDBConfigObjects.dv.wh;
		}
		
		static hd()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCollations).TypeHandle);
		}
		
		public override string GetTableName()
		{
			string result = "Collations";
			return result;
		}
		
		/// <summary>
		/// Same name-and-description layout as the roles table, indexed by Columns[1].
		/// </summary>
		public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		{
			TableToUse.BlobBlockSize = 128;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Name";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Description";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdMEMO;
			NewColumn.SubType = (int) TEDBMemoSubTypes.mtASCII;
			TableToUse.Columns.Add(NewColumn);
			TEDBIndex NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			NewIndex.Name = "Name";
			NewIndex.IndexType = (int) TEDBIndexTypes.itNORMAL;
			TEDBIndexColumn NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			NewIndexColumn.SourceColumn = TableToUse.Columns[1];
			NewIndex.IndexColumns.Add(NewIndexColumn);
			TableToUse.Indexes.Add(NewIndex);
		}
		
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBCollations(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBCollations();
			return result;
		}
	}
}

/// <summary>
/// Expression attached to a column; column and function references found in it are reported to that
/// column.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBComputedColumnExpr : TEDBColumnExpr
{
	protected internal override string GetTypeName()
	{
		string result = "computed column expression";
		return result;
	}
  
	/// <summary>
	/// Forwards each column reference found in the expression to the owning column. Parent must be
	/// a TEDBColumn: otherwise as gives null and the call throws.
	/// </summary>
	protected internal override void  ColumnFound(TEDBExprToken Token)
	{
		(Parent as TEDBColumn).ColumnFound(Token);
	}
  
	/// <summary>
	/// Forwards function references the same way, with the same requirement on Parent.
	/// </summary>
	protected internal override void  FunctionFound(TEDBExprToken Token)
	{
		(Parent as TEDBColumn).FunctionFound(Token);
	}
  
	static TEDBComputedColumnExpr()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBComputedColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBComputedColumnExpr(): base()
	{
	}
	
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class he : TEDBColumnExpr.er
	{
		public static TEDBComputedColumnExpr.he zq = new TEDBComputedColumnExpr.he();
		
		public he()
		{
			FInstanceTypeHandle = typeof(TEDBComputedColumnExpr).TypeHandle;
			FClassParent = TEDBColumnExpr.er.xd;
		}
		
		static he()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedColumnExpr).TypeHandle);
		}
		
		/// <summary>
		/// Both overloads override the base descriptor here, so creation through either one yields
		/// a computed expression.
		/// </summary>
		public override object sp(TEDBConfigObject ParentObject)
		{
            object result = new TEDBComputedColumnExpr(ParentObject);
            return result;
        }
        public override object sp()
		{
			object result = new TEDBComputedColumnExpr();
			return result;
		}
	}
}

/// <summary>
/// Column default expression; it changes only the type name and keeps the base handling of found
/// columns and functions.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBDefaultColumnExpr : TEDBColumnExpr
{
	protected internal override string GetTypeName()
	{
		string result = "default column expression";
		return result;
	}
	
	static TEDBDefaultColumnExpr()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBDefaultColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject)
	{
	}
	
	public TEDBDefaultColumnExpr(): base()
	{
	}
	
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hf : TEDBColumnExpr.er
	{
		public static TEDBDefaultColumnExpr.hf zr = new TEDBDefaultColumnExpr.hf();
		
		public hf()
		{
			FInstanceTypeHandle = typeof(TEDBDefaultColumnExpr).TypeHandle;
			FClassParent = TEDBColumnExpr.er.xd;
		}
		
		static hf()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDefaultColumnExpr).TypeHandle);
		}
		
		public override object sp(TEDBConfigObject ParentObject)
		{
            object result = new TEDBDefaultColumnExpr(ParentObject);
            return result;
        }
        public override object sp()
		{
			object result = new TEDBDefaultColumnExpr();
			return result;
		}
	}
}

/// <summary>
/// Grant of a role to a user. Only the role ID and the grantor's name are stored and persisted; the
/// role and grantor objects are looked up on first access and then cached.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBUserRole : TEDBConfigObject
{
	/// <summary>
	/// Cached role object, filled from FRoleID by GetRole and cleared by ResetReferences.
	/// </summary>
	internal TEDBRole FRole;
	internal int FRoleID;
	internal TEDBUser FGrantedBy;
	/// <summary>
	/// Stored grantor name; FGrantedBy is resolved from it.
	/// </summary>
	internal string FGrantedByName;
	
	/// <summary>
	/// Resolves the role by ID on the first call and caches it. Later calls return the cache until
	/// ResetReferences clears it.
	/// </summary>
	internal TEDBRole GetRole()
	{
		if (FRole == null)
        {
			FRole = Config.Roles.FindByID(FRoleID, true) as TEDBRole;
		}
		TEDBRole result = FRole;
		return result;
	}
	
	/// <summary>
	/// Value must not be null, since its ID is read. Modified is set only when the ID actually
	/// changes, so assigning the same role again leaves the object unmodified.
	/// </summary>
	internal void  SetRole(TEDBRole Value)
	{
		FRole = Value;
		if (FRole.ID != FRoleID)
        {
			FRoleID = FRole.ID;
			Modified = true;
		}
	}
	
	/// <summary>
	/// Looks up the grantor by name and caches the result. If no user has that name, the config's
	/// system user is cached instead. The stored name is not changed by that fallback, so a later
	/// save still writes the original name.
	/// </summary>
	internal TEDBUser GetGrantedBy()
	{
		if (FGrantedBy == null)
        {
			FGrantedBy = Config.Users.FindByName(FGrantedByName, false) as TEDBUser;
			if (FGrantedBy == null)
            {
				FGrantedBy = Config.SystemUser;
			}
		}
		TEDBUser result = FGrantedBy;
		return result;
	}
	
	/// <summary>
	/// Value must not be null. The name is compared with SameString; it is stored, and the object
	/// marked modified, only when it differs from the stored name.
	/// </summary>
	internal void  SetGrantedBy(TEDBUser Value)
	{
		FGrantedBy = Value;
		if (!edbstring.Units.edbstring.SameString(FGrantedBy.Name, FGrantedByName))
        {
			FGrantedByName = FGrantedBy.Name;
			Modified = true;
		}
	}
	
	/// <summary>
	/// The name comes from the role, so reading it resolves the role through GetRole.
	/// </summary>
	protected internal override string GetName()
	{
		string result = Role.Name;
		return result;
	}
	
	protected internal override string GetTypeName()
	{
		string result = "granted role";
		return result;
	}
	
	/// <summary>
	/// No separate name is needed because GetName derives it from the role.
	/// </summary>
	protected internal override bool GetNameRequired()
	{
		bool result = false;
		return result;
	}
	
	/// <summary>
	/// Drops both cached objects, so the next access resolves them again from FRoleID and
	/// FGrantedByName against the config's current lists.
	/// </summary>
	protected internal override void  ResetReferences()
	{
		FRole = null;
		FGrantedBy = null;
	}
  
	[System.ComponentModel.Browsable(false)]
	public TEDBRole Role
    {
		get
        {
			TEDBRole result = GetRole();
			return result;
		}

		set
        {
			SetRole(value);
		}
	}
  
	[System.ComponentModel.Browsable(false)]
	public TEDBUser GrantedBy
    {
		get
        {
			TEDBUser result = GetGrantedBy();
			return result;
		}

		set
        {
			SetGrantedBy(value);
		}
	}
  
	/// <summary>
	/// Copies only the stored ID and name, not the cached objects, so the copy resolves its role
	/// and grantor lazily in its own config.
	/// </summary>
	public override void  Assign(TEDBConfigObject FromObject)
	{
		base.Assign(FromObject);
		if (FromObject is TEDBUserRole)
        {
			FRoleID = (FromObject as TEDBUserRole).FRoleID;
			FGrantedByName = (FromObject as TEDBUserRole).FGrantedByName;
		}
	}
	
	/// <summary>
	/// Reads base data, then the role ID, then the grantor name, which is the order Save writes
	/// them. Changing one order without the other breaks loading.
	/// </summary>
	public override void  Load(TEDBMemoryStream Stream)
	{
		base.Load(Stream);
		FRoleID = Stream.ReadInteger();
		Stream.ReadString(ref FGrantedByName, false);
	}
	
	/// <summary>
	/// Writes base data, then the role ID as an integer, then the grantor name, matching Load.
	/// </summary>
	public override void  Save(TEDBMemoryStream Stream)
	{
		base.Save(Stream);
		Stream.WriteInteger(FRoleID);
		Stream.WriteString(FGrantedByName, 0, false);
	}
  
	static TEDBUserRole()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBUserRole(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBUserRole(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBUserRole; it supplies only type handles and constructors.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hg : TEDBConfigObject.dw
	{
		public static TEDBUserRole.hg zs = new TEDBUserRole.hg();
		
		public hg()
		{
			FInstanceTypeHandle = typeof(TEDBUserRole).TypeHandle;
			FClassParent = TEDBConfigObject.dw.wi;
		}
		
		static hg()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBUserRole).TypeHandle);
		}
		
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBUserRole(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBUserRole();
			return result;
		}
	}
}

/// <summary>
/// Collection of job objects; it uses the base duplicate check and has no change hook.
/// </summary>
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBJobs : TEDBConfigObjects
{
	internal TEDBJob GetJob(int Index)
	{
		TEDBJob result = Objects[Index] as TEDBJob;
		return result;
	}
	
	protected internal override string GetTypeName()
	{
		string result = "job";
		return result;
	}
	
	protected internal override TEDBConfigObject CreateObject()
	{
		TEDBConfigObject result = new TEDBJob(Config);
		return result;
	}
  
	[System.Runtime.CompilerServices.IndexerName("Job")]
	[System.ComponentModel.Browsable(false)]
	public TEDBJob this[int Index]
    {
		get
        {
			TEDBJob result = GetJob(Index);
			return result;
		}
	}
  
	static TEDBJobs()
	{
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	
	public TEDBJobs(TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
	}
	
	public TEDBJobs(): base()
	{
	}
	
	/// <summary>
	/// Descriptor for TEDBJobs, built the same way as the users descriptor.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.CLSCompliant(false)]
	public class hh : TEDBConfigObjects.dv
	{
		public static TEDBJobs.hh zt = new TEDBJobs.hh();
		
		public hh()
		{
			FInstanceTypeHandle = typeof(TEDBJobs).TypeHandle;
			FClassParent = TEDBConfigObjects.dv.wh;
		}
		
		static hh()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBJobs).TypeHandle);
		}
		
		public override string GetTableName()
		{
			string result = "Jobs";
			return result;
		}
		
		/// <summary>
		/// Uses the same buffer sizes as the other tables and adds sixteen columns in order. Name
		/// and user name are 40-character strings; category, type and day of month are 15
		/// characters; days and months are 60; all of these strings are case-insensitive. The
		/// remaining columns hold start and end dates, start and end times, an interval, a day
		/// number, an ASCII memo definition and a last-run timestamp. The Name index keys on
		/// Columns[1], so inserting columns ahead of the first ones would change that key.
		/// </summary>
		public override void  BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
		{
			TableToUse.BlobBlockSize = 128;
			TableToUse.MaxRowBufferSize = 4096;
			TableToUse.MaxIndexBufferSize = 8192;
			TableToUse.MaxBlobBufferSize = 4096;
			TEDBColumn NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Name";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Description";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdMEMO;
			NewColumn.SubType = (int) TEDBMemoSubTypes.mtASCII;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Category";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 15;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "UserName";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 40;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "StartDate";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdDATE;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "EndDate";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdDATE;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Type";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 15;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Interval";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdINTEGER;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Days";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 60;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "DayNumber";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdINTEGER;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "DayOfMonth";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 15;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Months";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdSTRING;
			NewColumn.Length = 60;
			NewColumn.IgnoreCase = true;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "StartTime";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdTIME;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "EndTime";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdTIME;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "Definition";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdMEMO;
			NewColumn.SubType = (int) TEDBMemoSubTypes.mtASCII;
			TableToUse.Columns.Add(NewColumn);
			NewColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			NewColumn.Name = "LastRun";
			NewColumn.DataType = (int) TEDBColumnDataTypes.cdDATETIME;
			TableToUse.Columns.Add(NewColumn);
			TEDBIndex NewIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			NewIndex.Name = "Name";
			NewIndex.IndexType = (int) TEDBIndexTypes.itNORMAL;
			TEDBIndexColumn NewIndexColumn = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
			NewIndexColumn.SourceColumn = TableToUse.Columns[1];
			NewIndex.IndexColumns.Add(NewIndexColumn);
			TableToUse.Indexes.Add(NewIndex);
		}
		
		public override object sp(TEDBConfig OwnerConfig)
		{
            object result = new TEDBJobs(OwnerConfig);
            return result;
        }
        public virtual object sp()
		{
			object result = new TEDBJobs();
			return result;
		}
	}
}
}
