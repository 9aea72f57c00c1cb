using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
#region TEDBPrivilegedCatalogObjects

/// <summary>
/// Manages a collection of configured configuration objects.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBPrivilegedCatalogObjects : TEDBPrivilegedConfigObjects
{
  #region Internal Fields

  /// <summary>
  /// This hides the inherited member of the same name, and only code typed as this class reads this
  /// field.
  /// </summary>
  internal new TEDBCatalog FCatalog = null;

  #endregion

  #region Protected and Internal Methods

  // get the db modified state
  protected internal override bool GetModified()
  {
    bool Result = false;
    // Without an owner catalog the list always reports unmodified.
    if (FCatalog != null)
      Result = FCatalog.Modified;
    return Result;
  }

  // set the db modified state
  protected internal override void SetModified(bool Value)
  {
    // The catalog is marked modified only for a persistent list attached to a parent. System,
    // temporary and session-temporary lists never dirty the catalog.
    if ((FCatalog != null) && (FParent != null) && !FSystemObject && !FTemporary && !FTemporaryForSession)
      FCatalog.Modified = Value;
  }

  #endregion

  #region Public Methods

  // class constructor
  static TEDBPrivilegedCatalogObjects()
  {
    // Forces the unit-level class constructor to run before this type is first used. The other
    // types in this file do the same.
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
  }

  // constructor
  public TEDBPrivilegedCatalogObjects(TEDBConfig OwnerConfig,
                                      TEDBCatalog OwnerCatalog)
                                     : base(OwnerConfig)
  {
    FCatalog = OwnerCatalog;
  }

  #endregion

  #region Public Properties

  // the owner catalog
  [System.ComponentModel.Browsable(false)]
  public new TEDBCatalog Catalog
  {
    get
    {
      TEDBCatalog Result = FCatalog;
      return Result;
    }
  }

  #endregion

  #region Other

  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  #pragma warning disable 109
  new public class eo : TEDBPrivilegedConfigObjects.ep
  {
    public static eo abe = null;
    public eo()
    {
      FInstanceTypeHandle = typeof(TEDBPrivilegedCatalogObjects).TypeHandle;
      // Reading the parent's static instance triggers that class's static constructor first, so
      // the parent link is never left null.
      FClassParent        = TEDBPrivilegedConfigObjects.ep.abf;
    }
    /// <summary>
    /// The singleton is assigned before the described class's own static constructor runs, so that
    /// constructor already sees a non-null instance.
    /// </summary>
    static eo()
    {
      // initialize class
      abe = new eo();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilegedCatalogObjects).TypeHandle);
    }
    public virtual object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
    {
      return new TEDBPrivilegedCatalogObjects(OwnerConfig, OwnerCatalog);
    }
  }
  #pragma warning restore 109

  #endregion
}
#endregion

#region TEDBPrivilegedConfigObjects

/// <summary>
/// Manages a privileged collection of configured configuration objects.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBPrivilegedConfigObjects : TEDBConfigObjects
{
  #region Protected and Internal Methods

  // create and return new object
  protected internal override TEDBConfigObject CreateObject()
  {
    TEDBConfigObject Result = base.CreateObject();
    return Result;
  }

  // create and return new object
  protected internal virtual TEDBConfigObject CreateObject(TEDBUser OwnerUser)
  {
    TEDBConfigObject Result = base.CreateObject();
    return Result;
  }

  #endregion

  #region Public Methods

  // return a new object for the user
  public virtual TEDBConfigObject GetNewObject(TEDBUser OwnerUser)
  {
    // The object is not added to the list here. It only takes the list as parent and copies the
    // list's system and temporary state, so it matches the list it will join.
    TEDBConfigObject Result = CreateObject(OwnerUser);
    Result.Parent = this;
    Result.SystemObject = this.SystemObject;
    Result.Temporary = this.Temporary;
    Result.TemporaryForSession = this.TemporaryForSession;
    return Result;
  }

  // find an object by id
  public virtual TEDBConfigObject FindByID(int SearchID, TEDBUser EffectiveUser, 
         [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
  {
    // find the object
    TEDBConfigObject Result = base.FindByID(SearchID, RaiseException);
    // if not nil
    if (Result != null)
    {
      // check creation
      ((Result as TEDBPrivilegedConfigObject)).CheckDynamicCreation();
      // if user is defined
      if (EffectiveUser != null)
        // if not visible to the calling user
        if (!(Result as TEDBPrivilegedConfigObject).ObjectVisible(EffectiveUser) 
             && RaiseException)
          // object not found
          ObjectIDNotFoundError(SearchID);
    }
    return Result;
  }

  // find an object by name
  public virtual TEDBConfigObject FindByName([System.Runtime.InteropServices.In] string SearchName, 
         TEDBUser EffectiveUser, 
         [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
  {
    // find the object
    TEDBConfigObject Result = base.FindByName(SearchName, RaiseException);
    // if not nil
    if (Result != null)
    {
      // check creation
      ((Result as TEDBPrivilegedConfigObject)).CheckDynamicCreation();
      // if user is defined
      if (EffectiveUser != null)
        // if not visible to the calling user
        if (!(Result as TEDBPrivilegedConfigObject).ObjectVisible(EffectiveUser) 
             && RaiseException)
          // object not found
          ObjectNameNotFoundError(SearchName);
    }
    return Result;
  }

  // find an object by iname
  public virtual TEDBConfigObject FindByInternalName([System.Runtime.InteropServices.In] string SearchName, 
         TEDBUser EffectiveUser, 
         [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RaiseException)
  {
    // find the object
    TEDBConfigObject Result = base.FindByInternalName(SearchName, RaiseException);
    // if not nil
    if (Result != null)
    {
      // check creation
      ((Result as TEDBPrivilegedConfigObject)).CheckDynamicCreation();
      // if user is defined
      if (EffectiveUser != null)
        // if not visible to the calling user
        if (!(Result as TEDBPrivilegedConfigObject).ObjectVisible(EffectiveUser) 
             && RaiseException)
          // object not found
          ObjectNameNotFoundError(SearchName);
    }
    return Result;
  }

  #endregion

  #region Construction and Destruction

  // class constructor
  static TEDBPrivilegedConfigObjects()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
  }

  // constructor 
  public TEDBPrivilegedConfigObjects(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBPrivilegedConfigObjects()
  {
  }

  #endregion

  #region Other

  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  #pragma warning disable 109
  new public class ep : TEDBConfigObjects.eh
  {
    public static ep abf = null;
    public ep()
    {
      FInstanceTypeHandle = typeof(TEDBPrivilegedConfigObjects).TypeHandle;
      FClassParent        = TEDBConfigObjects.eh.aax;
    }
    static ep()
    {
      // initialize class
      abf = new ep();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBPrivilegedConfigObjects).TypeHandle);
    }
    public override object xg(TEDBConfig OwnerConfig)
    {
      return new TEDBPrivilegedConfigObjects(OwnerConfig);
    }
    public virtual object xg()
    {
      return new TEDBPrivilegedConfigObjects();
    }
  }
  #pragma warning restore 109

  #endregion
}
#endregion

#region TEDBUser

/// <summary>
/// A database user.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBUser : TEDBAuthorization
{
  #region Internal Fields

  // the password
  internal string FPassword = null;
  // the password last changed
  internal long FPasswordChanged = 0;
  // the user is disabled
  internal bool FDisabled = false;
  // assigned lock slot 
  internal int FLockSlot = 0;
  // the maximum session count
  internal int FMaxSessionCount = 0;
  // the user roles
  internal TEDBUserRoles FUserRoles = null;

  #endregion

  #region Internal Methods

  // set the password
  internal void SetPassword([System.Runtime.InteropServices.In] string Value)
  {
    // if the value is blank
    if (string.IsNullOrEmpty(Value))
      // raise an exception
      ValidateError("The user password cannot be blank", 0, 0);
    // if the password has changed
    if ((Value ?? "") != (FPassword ?? ""))
    {
      // set the password	
      FPassword = Value;
      // set the password last changed
      FPasswordChanged = edbdatetime.CurrentTimeStamp(false);
      // set the configuration modified
      Modified = true;
    }
  }

  // set the disabled
  internal void SetDisabled(bool Value)
  {
    // if the value changed
    if (Value != FDisabled)
    {
      // set the disabled	
      FDisabled = Value;
      // set the configuration modified
      Modified = true;
    }
  }

  // set the lock slot
  internal void SetLockSlot(int Value)
  {
    // if the value changed
    if (Value != FLockSlot)
    {
      // set the lock slot	
      FLockSlot = Value;
      // set the configuration modified
      Modified = true;
    }
  }

  // set the max session count
  internal void SetMaxSessionCount(int Value)
  {
    // if the value changed
    if (Value != FMaxSessionCount)
    {
      // set the max session count	
      FMaxSessionCount = Value;
      // set the configuration modified
      Modified = true;
    }
  }

  #endregion

  #region Protected and Internal Methods

  // set the system object state
  protected internal override void SetSystemObject(bool Value)
  {
    // inherited 
    base.SetSystemObject(Value);
    // propogate to user roles
    FUserRoles.SetSystemObject(Value);
  }

  // set the temporary state
  protected internal override void SetTemporary(bool Value)
  {
    // inherited 
    base.SetTemporary(Value);
    // propogate to user roles
    FUserRoles.SetTemporary(Value);
  }

  // set the temporary for session state
  protected internal override void SetTemporaryForSession(bool Value)
  {
    // inherited 
    base.SetTemporaryForSession(Value);
    // propogate to user roles
    FUserRoles.SetTemporaryForSession(Value);
  }

  // get the object type name
  protected internal override string GetTypeName()
  {
    string Result = "user";
    return Result;
  }

  // return true if the identifier is valid
  protected internal override bool IsValidIdentifier([System.Runtime.InteropServices.In] string Value)
  {
    bool Result = edbstring.ValidSecurityIdentifier(Value);
    return Result;
  }

  // dependencies
  protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
  {
    // add to user roles
    FUserRoles.AddDependenciesToObject(TargetObject);
  }
  protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [System.Runtime.InteropServices.In] string NewName)
  {
    // rename in user roles
    FUserRoles.RenameDependenciesToObject(TargetObject, NewName);
  }
  protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject)
  {
    // delete from user roles
    FUserRoles.DeleteDependenciesToObject(TargetObject);
  }

  // get the estimated memory size of the configuration object
  protected internal override int GetMemorySize()
  {
    int Result = base.GetMemorySize();
    // estimate password
    Result += edbstring.StringSize(FPassword);
    // estimate user roles
    Result += FUserRoles.MemorySize;
    return Result;
  }

  // get the number of configuration objects contained, or zero if not applicable
  protected internal override int GetMemoryCount()
  {
    int Result = base.GetMemoryCount();
    // user roles
    Result += FUserRoles.MemoryCount;
    return Result;
  }

  #endregion

  #region Public Methods

  // class constructor
  static TEDBUser()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
  }

  // constructor
  public TEDBUser(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
    // New users default to a 4096-session limit, the same number as the per-configuration user
    // limit below.
    FMaxSessionCount = 4096;
    FUserRoles = new TEDBUserRoles(OwnerConfig);
    // The roles list is owned by this user and freed in Dispose.
    FUserRoles.Parent = this;
  }
  public TEDBUser()
  {
  }

  // destructor
  public override void Dispose()
  {
    if (!this.Disposed_)
    {
      // The user roles are freed before the base teardown. The Disposed_ guard makes repeated
      // Dispose calls no-ops.
      object temp_ = FUserRoles; edbcommon.FreeAndNil(ref temp_); FUserRoles = temp_ as TEDBUserRoles;
      base.Dispose();
      Disposed_ = true;
    }
  }
  #endregion

  #region Public Properties

  // password for system tables
  [System.ComponentModel.Browsable(false)]
  public string Password
  {
    get
    {
      string Result = FPassword;
      return Result;
    }
    [param: System.Runtime.InteropServices.In] set
    {
      SetPassword(value);
    }
  }

  // the password last changed
  [System.ComponentModel.Browsable(false)]
  public long PasswordChanged
  {
    get
    {
      long Result = FPasswordChanged;
      return Result;
    }
  }

  // disabled
  [System.ComponentModel.Browsable(false)]
  public bool Disabled
  {
    get
    {
      bool Result = FDisabled;
      return Result;
    }
    set
    {
      SetDisabled(value);
    }
  }

  // assigned lock slot
  [System.ComponentModel.Browsable(false)]
  public int LockSlot
  {
    get
    {
      int Result = FLockSlot;
      return Result;
    }
    set
    {
      SetLockSlot(value);
    }
  }

  // the maximum session count
  [System.ComponentModel.Browsable(false)]
  public int MaxSessionCount
  {
    get
    {
      int Result = FMaxSessionCount;
      return Result;
    }
    set
    {
      SetMaxSessionCount(value);
    }
  }

  // user roles
  [System.ComponentModel.Browsable(false)]
  public TEDBUserRoles UserRoles
  {
    get
    {
      TEDBUserRoles Result = FUserRoles;
      return Result;
    }
  }

  #endregion

  #region Public Methods

  // login to the configuration
  public virtual bool Login([System.Runtime.InteropServices.In] string LoginPassword)
  {
    bool Result = false;
    // if not the system user and user is not disabled
    if (!this.Equals(Config.SystemUser) && !FDisabled)
      // if passwords are same
      if (edbstring.SameStringSensitive(LoginPassword, FPassword))
        Result = true;
    return Result;
  }
  
  // grant a role to the user
  public void GrantRole(TEDBUser EffectiveUser, TEDBRole RoleToGrant)
  {
    TEDBUserRole UserRole = null;
    // if the role is not already granted
    if (FUserRoles.FindByName(RoleToGrant.Name, false) == null)
    {
      // create the new user role
      UserRole = new TEDBUserRole(Config);
      // set the role
      UserRole.Role = RoleToGrant;
      // set the user doing the grant
      UserRole.GrantedBy = EffectiveUser;
      try
      {
        // add the user role
        FUserRoles.Add(UserRole);
      }
      catch (System.Exception E)
      {
        // If Add fails, the new user role is freed and the exception rethrown, so nothing leaks.
        // After a successful Add the roles list owns the object.
        Borland.Delphi.Units.System.ExceptObject = E;
        object temp_ = UserRole; edbcommon.FreeAndNil(ref temp_); UserRole = temp_ as TEDBUserRole;
        throw;
      }
    }
  }

  // revoke a role from the user
  public void RevokeRole(TEDBRole RoleToRevoke)
  {
    TEDBUserRole UserRole = FUserRoles.FindByName(RoleToRevoke.Name, false) as TEDBUserRole;
    // if the role was found
    if (UserRole != null)
    {
      // The position is read from the object before it is freed, so the delete must come first.
      // Revoking a role that was never granted does nothing.
      FUserRoles.Delete(UserRole.Position);
      object temp_ = UserRole; edbcommon.FreeAndNil(ref temp_); UserRole = temp_ as TEDBUserRole;
    }
  }

  // returns true if the specified role has been granted
  public bool HasBeenGrantedRole(TEDBRole Role)
  {
    bool Result = FUserRoles.FindByName(Role.Name, false) != null;
    return Result;
  }

  // assign
  public override void Assign(TEDBConfigObject FromObject, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool CopyReferences)
  {
    base.Assign(FromObject, CopyReferences);
    if (FromObject is TEDBUser)
    {
      FPassword = (FromObject as TEDBUser).FPassword;
      FPasswordChanged = (FromObject as TEDBUser).FPasswordChanged;
      FDisabled = (FromObject as TEDBUser).FDisabled;
      FMaxSessionCount = (FromObject as TEDBUser).FMaxSessionCount;
      FUserRoles.Assign((FromObject as TEDBUser).FUserRoles, CopyReferences);
    }
  }

  // save the object to a stream
  public override void Save(TEDBMemoryStream Stream, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CRCOnly)
  {
    // The field order written here (password, password changed, disabled, lock slot, max session
    // count, roles) is the order Load reads back, so change the two together.
    base.Save(Stream, CRCOnly);
    // save password
    Stream.WriteString(FPassword, 0, false, 0);
    // save password last changed
    Stream.WriteLargeInt(FPasswordChanged);
    // save disabled
    Stream.WriteBoolean(FDisabled);
    // save lock slot
    Stream.WriteInteger(FLockSlot);
    // save max session count
    Stream.WriteInteger(FMaxSessionCount);
    // save user roles
    FUserRoles.Save(Stream, CRCOnly);
  }

  // load the object from a stream
  public override void Load(TEDBMemoryStream Stream)
  {
    base.Load(Stream);
    // load password
    Stream.ReadString(ref FPassword, false, 0);
    // if version is 2.04 or greater
    if (this.ConfigVersion >= (Borland.Delphi.Currency)2.04)
      // load password last changed
      FPasswordChanged = Stream.ReadLargeInt();
    // load disabled
    FDisabled = Stream.ReadBoolean();
    // load lock slot
    FLockSlot = Stream.ReadInteger();
    // load max session count
    FMaxSessionCount = Stream.ReadInteger();
    // load user roles
    FUserRoles.Load(Stream);
  }

  // get the lock offset for the specified lock type, or zero if not applicable
  public override int GetLockOffset(TEDBLockType LockType)
  {
    int Result = 0;
    switch (LockType)
    {
      case TEDBLockType.ltNone:
        // no lock
      break;
      case TEDBLockType.ltShared:
      case TEDBLockType.ltExclusive:
        // exclusive and shared lock are same offset
        Result = 12290 + ((FLockSlot - 1) * 4096);
      break;
    }
    return Result;
  }

  // get the lock range for the specified lock type, or zero if not applicable
  public override int GetLockRange(TEDBLockType LockType)
  {
    int Result = 0;
    switch (LockType)
    {
      case TEDBLockType.ltNone:
        // no lock
      break;
      case TEDBLockType.ltShared:
      case TEDBLockType.ltExclusive:
        // exclusive and shared lock are same range
        Result = 4096;
      break;
    }
    return Result;
  }

  // get create sql requires IncludeDependentObjects, DependentObjectsOnly, and Restricted
  public override string GetCreateSQL(
    [System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncludeDependentObjects,
    [System.Runtime.InteropServices.DefaultParameterValue(false)] bool DependentObjectsOnly,
    [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Restricted)
  {
    // The real password is never written into the generated SQL; the literal placeholder
    // "<Password>" is emitted in its place. Description and attributes lines are appended only
    // when non-empty, and lines are joined with CRLF.
    string Result = "CREATE USER " + edbstring.QuotedString(Name, '"') + "\r\n" +
                    "PASSWORD " + edbstring.QuotedString("<Password>", '\'');
    if (!string.IsNullOrEmpty(Description))
      Result = Result +
               "\r\n" +
               "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
    if (!string.IsNullOrEmpty(Attributes))
      Result = Result +
               "\r\n" +
               "ATTRIBUTES " + edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
    return Result;
  }

  // get drop sql, requires IncludeDependentObjects, DependentObjectsOnly
  public override string GetDropSQL(
    [System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncludeDependentObjects,
    [System.Runtime.InteropServices.DefaultParameterValue(false)] bool DependentObjectsOnly)
  {
    string Result = "DROP USER " + edbstring.QuotedString(Name, '"');
    return Result;
  }

  #endregion

  #region Other

  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  #pragma warning disable 109
  new public class MetaTEDBUser : TEDBAuthorization.er
  {
    public static  new MetaTEDBUser Instance = null;
    public MetaTEDBUser()
    {
      FInstanceTypeHandle = typeof(TEDBUser).TypeHandle;
      FClassParent        = TEDBAuthorization.er.abh;
    }
    static MetaTEDBUser()
    {
      // initialize class
      Instance = new MetaTEDBUser();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBUser).TypeHandle);
    }
    public override object xg(TEDBConfig OwnerConfig)
    {
      return new TEDBUser(OwnerConfig);
    }
    public virtual object xg()
    {
      return new TEDBUser();
    }
  }
  #pragma warning restore 109

  #endregion
}
#endregion

#region TEDBAuthorization

/// <summary>
/// An authorization object that can be owned.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBAuthorization : TEDBLockableConfigObject
{
  #region Protected and Internal Methods

  // get the object type name
  protected internal override string GetTypeName()
  {
    string Result = "authorization";
    return Result;
  }

  // use name attributes
  protected internal override bool GetUseAttributes()
  {
    bool Result = true;
    return Result;
  }

  // set dependencies
  protected internal override void SetDependencies()
  {
    // The dependencies are applied to all five configuration lists. RenameDependencies and
    // DeleteDependencies visit the same lists in the same order, and each list must exist on the
    // config.
    TEDBConfig Config = this.Config;
    Config.Users.AddDependenciesToObject(this);
    Config.Roles.AddDependenciesToObject(this);
    Config.Databases.AddDependenciesToObject(this);
    Config.Jobs.AddDependenciesToObject(this);
    Config.Stores.AddDependenciesToObject(this);
  }

  // rename dependencies
  protected internal override void RenameDependencies([System.Runtime.InteropServices.In] string NewName)
  {
    TEDBConfig Config = this.Config;
    Config.Users.RenameDependenciesToObject(this, NewName);
    Config.Roles.RenameDependenciesToObject(this, NewName);
    Config.Databases.RenameDependenciesToObject(this, NewName);
    Config.Jobs.RenameDependenciesToObject(this, NewName);
    Config.Stores.RenameDependenciesToObject(this, NewName);
  }

  // delete dependencies
  protected internal override void DeleteDependencies()
  {
    TEDBConfig Config = this.Config;
    Config.Users.DeleteDependenciesToObject(this);
    Config.Roles.DeleteDependenciesToObject(this);
    Config.Databases.DeleteDependenciesToObject(this);
    Config.Jobs.DeleteDependenciesToObject(this);
    Config.Stores.DeleteDependenciesToObject(this);
  }

  #endregion

  #region Construction and Destruction

  // class constructor
  static TEDBAuthorization()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
  }

  // constructor
  public TEDBAuthorization(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBAuthorization()
  {
  }

  #endregion

  #region Other

  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  #pragma warning disable 109
  new public class er : TEDBLockableConfigObject.ek
  {
    public static er abh = null;
    public er()
    {
      FInstanceTypeHandle = typeof(TEDBAuthorization).TypeHandle;
      FClassParent        = TEDBLockableConfigObject.ek.aba;
    }
    static er()
    {
      // initialize class
      abh = new er();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBAuthorization).TypeHandle);
    }
    public override object xg(TEDBConfig OwnerConfig)
    {
      return new TEDBAuthorization(OwnerConfig);
    }
    public virtual object xg()
    {
      return new TEDBAuthorization();
    }
  }
  #pragma warning restore 109

  #endregion
}
#endregion

#region TEDBUsers

/// <summary>
/// A list of user configuration objects.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBUsers : TEDBConfigObjects
{
  #region Private Fields

  // when true, add is checking for duplicate object
  internal bool FCheckingDuplicates = false;

  #endregion

  #region Private Methods

  // get user object
  internal TEDBUser GetUser(int Index)
  {
    TEDBUser Result = Objects[Index] as TEDBUser;
    return Result;
  }

  #endregion

  #region Protected and Internal Methods

  // object type name
  protected internal override string GetTypeName()
  {
    string Result = "user";
    return Result;
  }

  // create an object
  protected internal override TEDBConfigObject CreateObject()
  {
    TEDBConfigObject Result = new TEDBUser(Config);
    return Result;
  }

  // check for duplicate object
  protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
  {
    // if not checking duplicates already
    if (!FCheckingDuplicates)
    {
      // This flag guards against re-entry while the roles list is also checked. A nested call made
      // during the check returns at once. The finally block clears the flag even when a duplicate
      // raises, so later adds are still checked.
      FCheckingDuplicates = true;
      try
      {
        // check for duplicate
        base.CheckForDuplicateObject(NewObject);
        // check for duplicate with roles
        Config.Roles.CheckForDuplicateObject(NewObject);
      }
      finally
      {
        FCheckingDuplicates = false;
      }
    }
  }

  // refresh the list of authorizations from the configured objects
  protected internal override void ObjectsChanged()
  {
    // Any change to the user list rebuilds the configuration's authorizations.
    Config.RefreshAuthorizations();
  }

  // return the maximum objects allowed per configuration
  protected internal override int MaximumObjectsAllowed()
  {
    // This is the cap on users per configuration: 4096.
    int Result = 4096;
    return Result;
  }

  #endregion

  #region Public Properties

  // user object array
  [System.Runtime.CompilerServices.IndexerName("User"), System.ComponentModel.Browsable(false)]
  public TEDBUser this[int Index] { get { var result_ = GetUser(Index); return result_; } }

  #endregion

  #region Construction and Destruction

  // class constructor
  static TEDBUsers()
  {
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
  }

  // constructor
  public TEDBUsers(TEDBConfig OwnerConfig) : base(OwnerConfig)
  {
  }
  public TEDBUsers()
  {
  }

  #endregion

  #region Other

  [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
  #pragma warning disable 109
  new public class MetaTEDBUsers : TEDBConfigObjects.eh
  {
    public static  new MetaTEDBUsers Instance = null;
    public MetaTEDBUsers()
    {
      FInstanceTypeHandle = typeof(TEDBUsers).TypeHandle;
      FClassParent        = TEDBConfigObjects.eh.aax;
    }
    static MetaTEDBUsers()
    {
      // initialize class
      Instance = new MetaTEDBUsers();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBUsers).TypeHandle);
    }
    public override string GetTableName()
    {
      string Result = "Users";
      return Result;
    }
    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
    {
      // The blob block size follows the minimum for the catalog's configuration character set
      // rather than a fixed number.
      TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
      TableToUse.MaxRowBufferSize = 4096;
      TableToUse.MaxIndexBufferSize = 8192;
      TableToUse.MaxBlobBufferSize = 4096;
      TEDBColumn LColumn = null;
      TEDBIndex  LIndex = null;
      // Name
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "Name";
      LColumn.DataType = 1;
      LColumn.Length = 40;
      // The name is compared case-insensitively, but the password column below is not. This
      // matches the case-sensitive check in Login.
      LColumn.IgnoreCase = true;
      TableToUse.Columns.Add(LColumn);
      // Password 
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "Password";
      LColumn.DataType = 1;
      LColumn.Length = 40; 
      TableToUse.Columns.Add(LColumn);
      // Password Last Changed 
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "PasswordLastChanged";
      LColumn.DataType = 12;
      TableToUse.Columns.Add(LColumn);
      // Description
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "Description";
      LColumn.DataType = 3;
      LColumn.SubType = 150;
      TableToUse.Columns.Add(LColumn);
      // Attributes
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "Attributes";
      LColumn.DataType = 3;
      LColumn.SubType = 150;
      TableToUse.Columns.Add(LColumn);
      // CreateSQL
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "CreateSQL";
      LColumn.DataType = 3;
      LColumn.SubType = 150;
      LColumn.IgnoreCase = true;
      TableToUse.Columns.Add(LColumn);
      // DropSQL
      LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
      LColumn.Name = "DropSQL";
      LColumn.DataType = 3;
      LColumn.SubType = 150;
      LColumn.IgnoreCase = true;
      TableToUse.Columns.Add(LColumn);
      // build index
      LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
      LIndex.Name = "Name";
      LIndex.IndexType = 0;
      TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
      // The index column is picked by position, so inserting or reordering columns above changes
      // which column the "Name" index covers.
      LIndexColumn.SourceColumn = TableToUse.Columns[1];
      LIndex.IndexColumns.Add(LIndexColumn);
      TableToUse.Indexes.Add(LIndex);
    }
    public override object xg(TEDBConfig OwnerConfig)
    {
      return new TEDBUsers(OwnerConfig);
    }
    public virtual object xg()
    {
      return new TEDBUsers();
    }
  }
  #pragma warning restore 109

  #endregion
}
#endregion
}
