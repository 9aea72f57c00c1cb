/*
 * Defines the collection and object types behind database users and their granted roles.
 * TEDBPrivilegedConfigObjects extends the basic collection with object creation on behalf of a
 * user and with lookups that hide objects a given user cannot see. TEDBUser holds login settings,
 * a lock slot and its own TEDBUserRoles list. It creates that list, keeps it in step with its
 * system and temporary flags, saves and loads it after its own fields, and frees it on Dispose.
 * TEDBUserRoles stores TEDBUserRole entries, treats two entries with the same role ID as
 * duplicates, and describes the table layout used to store them. Each type has a nested metaclass
 * with a singleton Instance and Create factories.
 */
namespace edbconfig
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Borland.Delphi;
  using Borland.Delphi.Classes;
  using Borland.Delphi.System;
  using Borland.Delphi.System.Runtime.Interop;
  using Borland.Delphi.Sysutils;
  using Borland.Delphi.Units;
  using edbcommon;
  using edbconsts;
  using edbsqlconsts;
  using edbstring;
  using edbsql;
  using edbuuid;

  [Borland.Delphi.TUnitName( @"edbconfig" )]
  public class TEDBPrivilegedConfigObjects 
            : TEDBConfigObjects
    {

    /// <summary>
    /// Metaclass for the collection. Its constructor records the described type and the parent
    /// metaclass, and its Create overloads construct the collection.
    /// </summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class
    MetaTEDBPrivilegedConfigObjects : edbconfig.TEDBConfigObjects.MetaTEDBConfigObjects
    {
      public static edbconfig.TEDBPrivilegedConfigObjects.MetaTEDBPrivilegedConfigObjects
      Instance;

      public
      MetaTEDBPrivilegedConfigObjects()
      {
        FInstanceTypeHandle = typeof(edbconfig.TEDBPrivilegedConfigObjects).TypeHandle;
        FClassParent = edbconfig.TEDBConfigObjects.MetaTEDBConfigObjects.Instance;
      }

      static
      MetaTEDBPrivilegedConfigObjects()
      {
        Instance = new edbconfig.TEDBPrivilegedConfigObjects.MetaTEDBPrivilegedConfigObjects();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBPrivilegedConfigObjects).TypeHandle);
      }

      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBPrivilegedConfigObjects(OwnerConfig);
        return Result;
      }
    
      public virtual System.Object
      Create()
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBPrivilegedConfigObjects();
        return Result;
      }
    }

      /// <summary>
      /// Keeps the base behaviour; GetNewObject calls the per-user overload below, not this one.
      /// </summary>
      protected internal override TEDBConfigObject
      CreateObject()
      {
        TEDBConfigObject Result = default;
        TEDBConfigObject tv_ConfigObject = default;

        tv_ConfigObject = base.CreateObject();
        Result = tv_ConfigObject;
        return Result;
      }

      /// <summary>
      /// Ignores OwnerUser and builds the same object as the parameterless overload. Subclasses
      /// such as TEDBSchemas override it to pass the user on to the new object.
      /// </summary>
      protected internal virtual TEDBConfigObject
      CreateObject(
                   TEDBUser OwnerUser
                  )
      {
        TEDBConfigObject Result = default;
        TEDBConfigObject tv_ConfigObject = default;

        tv_ConfigObject = base.CreateObject();
        Result = tv_ConfigObject;
        return Result;
      }

    public
    TEDBPrivilegedConfigObjects(
                                TEDBConfig OwnerConfig
                               ) : base(OwnerConfig)
    {
    }
    
      /// <summary>
      /// Builds a new element for this collection on behalf of OwnerUser and returns it without
      /// adding it to the collection; adding it is left to the caller. Because
      /// CreateObject(OwnerUser) is virtual, the subclass decides the concrete type.
      /// </summary>
      public virtual TEDBConfigObject
      GetNewObject(
                   TEDBUser OwnerUser
                  )
      {
        TEDBConfigObject Result = default;
        TEDBConfigObject tv_TempObject = default;

        // create the new class instance
        tv_TempObject = this.CreateObject(OwnerUser);
        
        // set the ownership
        tv_TempObject.Parent = this;
        
        // set up its initial ownership and kind to that of the owning collection
        tv_TempObject.SystemObject = this.SystemObject;
        tv_TempObject.Temporary = (System.Boolean)this.Temporary;
        tv_TempObject.TemporaryForSession = (System.Boolean)this.TemporaryForSession;
        
        // and return it.
        Result = tv_TempObject;
        return Result;
      }

      /// <summary>
      /// Looks up by ID through the base collection. Then, when EffectiveUser is given, it drops
      /// any found object that ObjectVisible reports as hidden from that user. A null EffectiveUser
      /// skips the check, so any match is returned.
      /// </summary>
      public virtual TEDBConfigObject
      FindByID(
               System.Int32 SearchID,
               TEDBUser EffectiveUser,
               [DefaultParameterValue(true)] System.Boolean RaiseException
              )
      {
        TEDBConfigObject Result = default;
        TEDBPrivilegedConfigObject tv_Object = default;
      
        Result = base.FindByID((System.Int32)(SearchID), (System.Boolean)(RaiseException));
        if (Result != null)
        {
          if (EffectiveUser != null)
          {
            // Elements reaching this point are treated as privileged objects, because the
            // visibility test needs ObjectVisible.
            tv_Object = Result as TEDBPrivilegedConfigObject;
            if (!tv_Object.ObjectVisible(EffectiveUser))
            {
              // A hidden object gets the same not-found error as a missing ID, so the caller
              // cannot tell the two cases apart. With RaiseException false, the result is simply
              // null.
              if (RaiseException)
              {
                this.ObjectIDNotFoundError((System.Int32)(SearchID));
              }
              Result = null;
            }
          }
        }

        return Result;
      }
        
      /// <summary>
      /// Name-based counterpart of FindByID with the same rule: base lookup first, then objects the
      /// effective user may not see are hidden behind the not-found error or a null result.
      /// </summary>
      public virtual TEDBConfigObject
      FindByName(
                 [In] System.String SearchName,
                 TEDBUser EffectiveUser,
                 [DefaultParameterValue(true)] System.Boolean RaiseException
                )
      {
        TEDBConfigObject Result = default;
        TEDBPrivilegedConfigObject tv_Object = default;

        // perform the search as configured
        Result = base.FindByName(SearchName, RaiseException);

        // check for any results that need to still exist
        if (Result != null)
        {
          // check for a visibility check
          if (EffectiveUser != null)
          {
            tv_Object = Result as TEDBPrivilegedConfigObject;
            if (!tv_Object.ObjectVisible(EffectiveUser))
            {
              // raise an exception if required
              if (RaiseException)
              {
                this.ObjectNameNotFoundError(SearchName);
              }
              Result = null;
            }
          }
        }
           
        // return the result
        return Result;
      }

    public
    TEDBPrivilegedConfigObjects() : base()
    {
    }

    }

    /// <summary>
    /// A database user with a password, a disabled flag, a lock slot, a session limit and the roles
    /// granted to it. Its setters mark the user modified only when a value actually changes, and
    /// the user owns its role list.
    /// </summary>
    [Borland.Delphi.TUnitName( @"edbconfig" )]
    public class TEDBUser : TEDBAuthorization, System.IDisposable
    {

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class
    MetaTEDBUser : edbconfig.TEDBAuthorization.MetaTEDBAuthorization
    {
      public static edbconfig.TEDBUser.MetaTEDBUser
      Instance;

      public
      MetaTEDBUser()
      {
        FInstanceTypeHandle = typeof(edbconfig.TEDBUser).TypeHandle;
        FClassParent = edbconfig.TEDBAuthorization.MetaTEDBAuthorization.Instance;
      }

      static
      MetaTEDBUser()
      {
        Instance = new edbconfig.TEDBUser.MetaTEDBUser();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBUser).TypeHandle);
      }

      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBUser(OwnerConfig);
        return Result;
      }
    
      public virtual System.Object
      Create()
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBUser();
        return Result;
      }
    }
      /// <summary>
      /// Stored password; Login compares against it with letter case significant, and Save writes
      /// it as the first user field.
      /// </summary>
      internal System.String FPassword;

        /// <summary>
        /// Raises the blank-password validation error when akv against an empty string returns 0.
        /// Otherwise the value is stored, and Modified set, only when akv against the current
        /// password returns non-zero.
        /// </summary>
        internal void
        SetPassword(
                    [In] System.String Value
                   )
        {
          if (Borland.Delphi.Units.System.akv(Value, "") == 0)
          {
            this.ValidateError("The user password cannot be blank", (System.Int32)(0), (System.Int32)(0));
          }

          if (Borland.Delphi.Units.System.akv(Value, this.FPassword) != 0)
          {
            this.FPassword = (System.String)Value;
            this.Modified = (System.Boolean)true;
          }
        }

      /// <summary>
      /// When true, Login refuses the user whatever password is given.
      /// </summary>
      internal System.Boolean FDisabled;

        /// <summary>
        /// Like the other setters here, this writes the field and sets Modified only on an actual
        /// change, so assigning the current value does not mark the user modified.
        /// </summary>
        internal void
        SetDisabled(
                    System.Boolean Value
                   )
        {
          if (Value != this.FDisabled)
          {
            this.FDisabled = (System.Boolean)Value;
            this.Modified = (System.Boolean)true;
          }
        }

      /// <summary>
      /// Selects this user's block of lock offsets; see GetLockOffset.
      /// </summary>
      internal System.Int32 FLockSlot;

        internal void
        SetLockSlot(
                    System.Int32 Value
                   )
        {
          if (Value != this.FLockSlot)
          {
            this.FLockSlot = (System.Int32)Value;
            this.Modified = (System.Boolean)true;
          }
        }
        
      /// <summary>
      /// Set to 4096 by the config constructor; the parameterless constructor leaves it at 0.
      /// </summary>
      internal System.Int32 FMaxSessionCount;

        internal void
        SetMaxSessionCount(
                           System.Int32 Value
                          )
        {
          if (Value != this.FMaxSessionCount)
          {
            this.FMaxSessionCount = (System.Int32)Value;
            this.Modified = (System.Boolean)true;
          }
        }

        /// <summary>
        /// The system, temporary and session-temporary flags are pushed down to the role list so it
        /// carries the same kind as the user that owns it.
        /// </summary>
        protected internal override void
        SetSystemObject(
                        System.Boolean Value
                       )
        {
          base.SetSystemObject(Value);
          this.FUserRoles.SetSystemObject(Value);
        }

        protected internal override void
        SetTemporary(
                     System.Boolean Value
                    )
        {
          base.SetTemporary(Value);
          this.FUserRoles.SetTemporary(Value);
        }

        protected internal override void
        SetTemporaryForSession(
                               System.Boolean Value
                              )
        {
          base.SetTemporaryForSession(Value);
          this.FUserRoles.SetTemporaryForSession(Value);
        }

      /// <summary>
      /// Role list owned by this user. The config constructor creates it with the user's config and
      /// parents it to the user, and Dispose frees it.
      /// </summary>
      internal TEDBUserRoles FUserRoles;


    protected internal override System.String
    GetTypeName()
    {
      System.String Result = default;

      Result = "user";
      return Result;
    }

    /// <summary>
    /// Set after the first Dispose so later calls do nothing.
    /// </summary>
    protected internal bool Disposed_;

    public
    TEDBUser(
             TEDBConfig OwnerConfig
            ) : base(OwnerConfig)
    {
      this.FMaxSessionCount = (System.Int32)4096;

      // The role list shares the user's config, and setting its Parent to this user links it to
      // its owner.
      this.FUserRoles = new TEDBUserRoles(OwnerConfig);

      this.FUserRoles.Parent = this;
    }

    public virtual void
    Dispose()
    {
      // safety catch hence callable multiple times...
      if (!this.Disposed_)
      {
        // FreeAndNil takes its argument by reference, so the field goes through a local of type
        // object and the result is copied back afterwards.
        object Temp = FUserRoles as object;
        edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
        FUserRoles = Temp as TEDBUserRoles;
        this.Disposed_ = true;
      }
    }

      [Browsable(false)]
      public System.String 
      Password
      {
        get 
        {
          System.String Result = default;

          Result = this.FPassword;
          return Result;
        }
        [param: In]
        set 
        {
          this.SetPassword(value);
        }
      }

      [Browsable(false)]
      public System.Boolean 
      Disabled
      {
        get 
        {
          System.Boolean Result = default;

          Result = this.FDisabled;
          return Result;
        }
        set 
        {
          this.SetDisabled((System.Boolean)(value));
        }
      }
        
      [Browsable(false)]
      public System.Int32 
      LockSlot
      {
        get 
        {
          System.Int32 Result = default;

          Result = this.FLockSlot;
          return Result;
        }
        set 
        {
          this.SetLockSlot((System.Int32)(value));
        }
      }

      [Browsable(false)]
      public System.Int32 
      MaxSessionCount
      {
        get 
        {
          System.Int32 Result = default;

          Result = this.FMaxSessionCount;
          return Result;
        }
        set 
        {
          this.SetMaxSessionCount((System.Int32)(value));
        }
      }
        
      [Browsable(false)]
      public TEDBUserRoles 
      UserRoles
      {
        get 
        {
          TEDBUserRoles Result = default;

          Result = this.FUserRoles;
          return Result;
        }
      }

      /// <summary>
      /// Succeeds only for a user that is not the config's SystemUser, is not disabled, and has a
      /// stored password equal to LoginPassword with letter case significant. The system user
      /// therefore can never log in through this method.
      /// </summary>
      public virtual System.Boolean
      Login(
            [In] System.String LoginPassword
           )
      {
        System.Boolean Result = default;

        Result = false;
  
        if (!object.Equals(this, Config.SystemUser))
        {
          if (!this.FDisabled)
          {
            if (edbstring.Units.edbstring.SameStringSensitive(LoginPassword, this.FPassword))
            {
              Result = true;
            }
          }
        }

        return Result;
      }

      /// <summary>
      /// Records RoleToGrant, with EffectiveUser as the grantor, in a new user-role entry and adds
      /// it to this user's list.
      /// </summary>
      public void
      GrantRole(
                TEDBUser EffectiveUser,
                TEDBRole RoleToGrant
               )
      {
        TEDBUserRole NewUserRole = default;

        NewUserRole = new TEDBUserRole(Config);
        NewUserRole.Role = (TEDBRole)(RoleToGrant);
        NewUserRole.GrantedBy = (TEDBUser)(EffectiveUser);
        try
        {
          this.FUserRoles.Add((TEDBConfigObject)(NewUserRole));
        }
        catch (System.Exception E)
        {
          // A throw of a non-Exception object arrives wrapped in RuntimeWrappedException, and the
          // inner object is unwrapped before being stored.
          System.Exception TempException = (System.Exception)(E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
          Borland.Delphi.Units.System.ahy = TempException;

          // The new entry is freed here so it does not outlive the failed add, and then the
          // original exception is rethrown.
          object Temp = NewUserRole;
          edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
          NewUserRole = Temp as TEDBUserRole;
          throw;
        }
      }

      /// <summary>
      /// Finds the granted entry by the role's name without raising, removes it from the list at
      /// its Position and frees it. Revoking a role that was never granted does nothing.
      /// </summary>
      public void
      RevokeRole(
                 TEDBRole RoleToRevoke
                )
      {
        TEDBUserRole UserRole = default;

        UserRole = this.FUserRoles.FindByName(RoleToRevoke.Name, false) as TEDBUserRole;
        if (UserRole != null)
        {
          this.FUserRoles.Delete((System.Int32)(UserRole.Position));
          
          object Temp = UserRole;
          edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
          UserRole = Temp as TEDBUserRole;
        }

      }

      /// <summary>
      /// Looks up by role name, while duplicates in the list are detected by role ID.
      /// </summary>
      public System.Boolean
      HasBeenGrantedRole(
                         TEDBRole Role
                        )
      {
        System.Boolean Result = default;

        Result = this.FUserRoles.FindByName(Role.Name, false) != null;
        return Result;
      }

      /// <summary>
      /// Copies the password, disabled flag, session limit and role list from another user.
      /// LockSlot is not copied, so the target keeps its own slot, and a source that is not a user
      /// only gets the base assignment.
      /// </summary>
      public override void
      Assign(
             TEDBConfigObject FromObject
            )
      {
        base.Assign(FromObject);
        if (FromObject is TEDBUser)
        {
          // Fields are written directly, bypassing the setters, so neither the blank-password
          // check nor Modified is applied.
          this.FPassword = (System.String)(((TEDBUser)FromObject).FPassword);
          this.FDisabled = (System.Boolean)(((TEDBUser)FromObject).FDisabled);
          this.FMaxSessionCount = (System.Int32)(((TEDBUser)FromObject).FMaxSessionCount);
          this.FUserRoles.Assign((TEDBConfigObject)(((TEDBUser)FromObject).FUserRoles));
        }
      }

      /// <summary>
      /// Writes the base object, then the password, disabled flag, lock slot, session limit and
      /// role list. Load reads them back in exactly this order, so both methods must change
      /// together.
      /// </summary>
      public override void
      Save(
           TEDBMemoryStream Stream
          )
      {
        // write out the base object
        base.Save(Stream);

        // and then the user settings
        Stream.WriteString((System.String)(this.FPassword), (System.Int32)(0), (System.Boolean)false);
        Stream.WriteBoolean((System.Boolean)(this.FDisabled));
        Stream.WriteInteger((System.Int32)(this.FLockSlot));
        Stream.WriteInteger((System.Int32)(this.FMaxSessionCount));

        // write the role list
        this.FUserRoles.Save(Stream);
      }
        
      /// <summary>
      /// Reads in the order Save writes and assigns the fields directly, so loading neither
      /// validates the password nor marks the user modified.
      /// </summary>
      public override void
      Load(
           TEDBMemoryStream Stream
          )
      {
        // load the base object
        base.Load(Stream);

        // load the user settings
        Stream.ReadString(ref this.FPassword, (System.Boolean)false);
        this.FDisabled = (System.Boolean)(Stream.ReadBoolean());
        this.FLockSlot = (System.Int32)(Stream.ReadInteger());
        this.FMaxSessionCount = (System.Int32)(Stream.ReadInteger());

        // load the role list
        this.FUserRoles.Load(Stream);
      }

      /// <summary>
      /// Session and user locks start at 12290 plus 4096 for each slot after the first: slot 1
      /// gives 12290, and slot 3 gives 12290 + 2*4096 = 20482. Every other lock type gets 0.
      /// </summary>
      public override System.Int32
      GetLockOffset(
                    TEDBLockType LockType
                   )
      {
        System.Int32 Result = default;

        Result = 0;
        switch (LockType)
        {
        case edbengine.TEDBLockType.ltSession:
        case edbengine.TEDBLockType.ltUser:

          Result = (System.Int32)(12290 + ((this.FLockSlot - 1) << 12));
          break;
        }

        return Result;
      }
        
      /// <summary>
      /// Each session or user block is 4096 wide, the same as the 1 &lt;&lt; 12 step in
      /// GetLockOffset, so consecutive slots occupy adjacent blocks without overlap. Slot 1 covers
      /// 12290 to 16385, and slot 2 starts at 16386.
      /// </summary>
      public override System.Int32
      GetLockRange(
                   TEDBLockType LockType
                  )
      {
        System.Int32 Result = default;

        Result = 0;
        switch (LockType)
        {
        case edbengine.TEDBLockType.ltSession:
        case edbengine.TEDBLockType.ltUser:

          Result = (System.Int32)4096;
          break;
        }

        return Result;
      }
        
      /// <summary>
      /// A user that any job still references fails this check, and DependencyError receives the
      /// referencing object that Config.Jobs found.
      /// </summary>
      public override void
      CheckDependencies()
      {
        TEDBConfigObject DependentObject = default;

        if (Config.Jobs.ReferencesObject(this, ref DependentObject))
        {
          this.DependencyError(DependentObject);
        }
      }

    public
    TEDBUser() : base()
    {
    }

    }

    /// <summary>
    /// Base class for users, reported under the type name authorization; it adds nothing else to
    /// the config object.
    /// </summary>
    [Borland.Delphi.TUnitName( @"edbconfig" )]
    public class TEDBAuthorization : TEDBConfigObject
    {

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class
    MetaTEDBAuthorization : edbconfig.TEDBConfigObject.MetaTEDBConfigObject
    {
      public static edbconfig.TEDBAuthorization.MetaTEDBAuthorization
      Instance;

      public
      MetaTEDBAuthorization()
      {
        FInstanceTypeHandle = typeof(edbconfig.TEDBAuthorization).TypeHandle;
        FClassParent = edbconfig.TEDBConfigObject.MetaTEDBConfigObject.Instance;
      }

      static
      MetaTEDBAuthorization()
      {
        Instance = new edbconfig.TEDBAuthorization.MetaTEDBAuthorization();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBAuthorization).TypeHandle);
      }

      public override System.Object
      Create(
         edbconfig.TEDBConfig OwnerConfig
        )
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBAuthorization(OwnerConfig);
        return Result;
      }
    
      public virtual System.Object
      Create()
      {
        System.Object Result = default;

        Result = new edbconfig.TEDBAuthorization();
        return Result;
      }
    }



    protected internal override System.String
    GetTypeName()
    {
      System.String Result = default;

      Result = "authorization";
      return Result;
    }

    public
    TEDBAuthorization(
                      TEDBConfig OwnerConfig
                     ) : base(OwnerConfig)
    {
    }

    public
    TEDBAuthorization() : base()
    {
    }

    }

    /// <summary>
    /// Collection of the roles granted to one user; its metaclass also defines the layout of the
    /// UserRoles table.
    /// </summary>
    [Borland.Delphi.TUnitName( @"edbconfig" )]
    public class TEDBUserRoles : TEDBConfigObjects
      {
        /// <summary>
        /// Returns null when the element at Index is not a TEDBUserRole.
        /// </summary>
        internal TEDBUserRole
        GetUserRole(
                    Int32 Index
                   )
        {
          object tv_Retval = default;

          tv_Retval = this.Objects[Index] as TEDBUserRole;
          return tv_Retval as TEDBUserRole;
        }

      [System.CLSCompliant(false)]
      [System.Runtime.InteropServices.ComVisible(false)]
      public class
      MetaTEDBUserRoles : edbconfig.TEDBConfigObjects.MetaTEDBConfigObjects
      {
        public static edbconfig.TEDBUserRoles.MetaTEDBUserRoles
        Instance;

        public
        MetaTEDBUserRoles()
        {
          FInstanceTypeHandle = typeof(edbconfig.TEDBUserRoles).TypeHandle;
          FClassParent = edbconfig.TEDBConfigObjects.MetaTEDBConfigObjects.Instance;
        }

        static
        MetaTEDBUserRoles()
        {
          Instance = new edbconfig.TEDBUserRoles.MetaTEDBUserRoles();
          System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.TEDBUserRoles).TypeHandle);
        }

        public override System.String
        GetTableName()
        {
          System.String Result = default;

          Result = "UserRoles";
          return Result;
        }

        /// <summary>
        /// Defines three case-insensitive 40-character columns, Name, GrantedTo and GrantedBy, with
        /// two single-column indexes on Name and GrantedTo.
        /// </summary>
        public override void
        BuildTable(
                   edbconfig.TEDBCatalog CatalogToUse,
                   edbconfig.TEDBBaseTable TableToUse
                  )
        {
          edbconfig.TEDBColumn tv_Column = default;
          edbconfig.TEDBIndex tv_Index = default;
          edbconfig.TEDBIndexColumn tv_IndexColumn = default;

          // Buffer and blob sizes for the stored table; the Schema table uses the same values.
          TableToUse.BlobBlockSize = (Int32)128;
          TableToUse.MaxRowBufferSize = (Int32)4096;
          TableToUse.MaxIndexBufferSize = (Int32)8192;
          TableToUse.MaxBlobBufferSize = (Int32)4096;
  
          // Build the column definitions
          tv_Column = TableToUse.Columns.GetNewObject() as edbconfig.TEDBColumn;
          tv_Column.Name = "Name";
          tv_Column.DataType = (Int32)1;
          tv_Column.Length = (Int32)40;
          tv_Column.IgnoreCase = (System.Boolean)true;
          TableToUse.Columns.Add((edbconfig.TEDBColumn)(tv_Column));

          tv_Column = TableToUse.Columns.GetNewObject() as edbconfig.TEDBColumn;
          tv_Column.Name = "GrantedTo";
          tv_Column.DataType = (Int32)1;
          tv_Column.Length = (Int32)40;
          tv_Column.IgnoreCase = (System.Boolean)true;
          TableToUse.Columns.Add((edbconfig.TEDBColumn)(tv_Column));

          tv_Column = TableToUse.Columns.GetNewObject() as edbconfig.TEDBColumn;
          tv_Column.Name = "GrantedBy";
          tv_Column.DataType = (Int32)1;
          tv_Column.Length = (Int32)40;
          tv_Column.IgnoreCase = (System.Boolean)true;
          TableToUse.Columns.Add((edbconfig.TEDBColumn)(tv_Column));
          
          // Build the index definitions
          tv_Index = TableToUse.Indexes.GetNewObject() as edbconfig.TEDBIndex;
          tv_Index.Name = "Name";
          tv_Index.IndexType = 0;
          tv_IndexColumn = tv_Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
          // The source column is chosen by position among the columns added above, so reordering
          // those Add calls changes which column each index keys on.
          tv_IndexColumn.SourceColumn = TableToUse.Columns[(Int32)1];
          tv_Index.IndexColumns.Add((edbconfig.TEDBIndexColumn)(tv_IndexColumn));
          TableToUse.Indexes.Add((edbconfig.TEDBIndex)(tv_Index));

          tv_Index = TableToUse.Indexes.GetNewObject() as edbconfig.TEDBIndex;
          tv_Index.Name = "GrantedTo";
          tv_Index.IndexType = 0;
          tv_IndexColumn = tv_Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
          tv_IndexColumn.SourceColumn = TableToUse.Columns[(Int32)2];
          tv_Index.IndexColumns.Add((edbconfig.TEDBIndexColumn)(tv_IndexColumn));
          TableToUse.Indexes.Add((edbconfig.TEDBIndex)(tv_Index));
        }
      
        public override System.Object
        Create(
           edbconfig.TEDBConfig OwnerConfig
          )
        {
          System.Object Result = default;

          Result = new edbconfig.TEDBUserRoles(OwnerConfig);
          return Result;
        }
    
        public virtual System.Object
        Create()
        {
          System.Object Result = default;

          Result = new edbconfig.TEDBUserRoles();
          return Result;
        }
      }


        /// <summary>
        /// Typed access to an element; yields null, through GetUserRole, for an element that is not
        /// a role entry.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("UserRole")]
        [Browsable(false)]
        public TEDBUserRole
        this[Int32 Index]
        {
          get 
          {
            TEDBUserRole Result = default;

            Result = this.GetUserRole((Int32)(Index));
            return Result;
          }
        }


        protected internal override System.String
        GetTypeName()
        {
          System.String Result = default;

          Result = "granted role";
          return Result;
        }

        /// <summary>
        /// Elements created here are TEDBUserRole, which CheckForDuplicate casts to without a
        /// check.
        /// </summary>
        protected internal override TEDBConfigObject
        CreateObject()
        {
          TEDBConfigObject Result = default;
          TEDBUserRole tv_UserRole = default;

          tv_UserRole = new TEDBUserRole(this.Config);
          Result = tv_UserRole;
          return Result;
        }
       
        /// <summary>
        /// Two entries are duplicates when their FRoleID values are equal, whatever their grantor.
        /// </summary>
        protected internal override System.Boolean
        CheckForDuplicate(
                          TEDBConfigObject NewObject,
                          TEDBConfigObject ExistingObject
                         )
        {
          System.Boolean Result = default;

          Result = false;
          if (((TEDBUserRole)(NewObject)).FRoleID == ((TEDBUserRole)(ExistingObject)).FRoleID)
          {
            Result = true;
          }

          return Result;
        }
  
      public
      TEDBUserRoles(
                    TEDBConfig OwnerConfig
                   ) : base(OwnerConfig)
      {
      }

      public
      TEDBUserRoles() : base()
      {
      }

      }
}
