/*
 * Holds the configuration of one database: its path, in-memory and encrypted-catalog flags,
 * default collation and session limit, plus a reference to its catalog. Setters mark the object
 * Modified only when a value actually changes. Save and Load stream the same five settings in a
 * fixed order, and Load skips fields that older config versions did not write. Dependency, lock
 * and transaction calls are passed on to the catalog's default schema, so a catalog must be
 * assigned before those are used. The nested fk class builds instances through its xg overloads,
 * and GetCreateSQL and GetDropSQL render the settings as statements.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// Top-level configuration object: its type name is "database", and both parent name methods
    /// return empty strings.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBDatabaseContainer : TEDBPrivilegedConfigObject
    {
        /// <summary>
        /// Factory for TEDBDatabaseContainer with a shared instance in aca. Each xg overload calls
        /// the matching container constructor, so only the two-argument overload yields a container
        /// whose MaxSessionCount starts at 4096.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class fk : TEDBPrivilegedConfigObject.ex
        {
            public static fk aca = new  fk();
            
            public fk() : base() {
                // Records the type this factory produces and sets FClassParent to abn; both fields
                // belong to the base factory class.
                FInstanceTypeHandle = typeof(TEDBDatabaseContainer).TypeHandle;
                FClassParent = abn; 
            }
            
            /// <summary>
            /// Forces the container's static constructor to run before the factory is used, and
            /// that constructor in turn runs the edbconfig unit's.
            /// </summary>
            static fk()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseContainer).TypeHandle);
            }
            
            public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser) /*OVERLOAD*/
            {
                object Result = new TEDBDatabaseContainer(OwnerConfig, OwnerUser);
                return Result;
            }
            
            public override object xg(TEDBConfig OwnerConfig) /*OVERLOAD*/
            {
                object Result = new TEDBDatabaseContainer(OwnerConfig);
                return Result;
            }
            
            /// <summary>
            /// Declared virtual here rather than override; it builds a container with no owner
            /// config or user.
            /// </summary>
            public virtual object xg() /*OVERLOAD*/
            {
                object Result = new TEDBDatabaseContainer();
                return Result;
            }
        }
        
        internal string FPath;
        /// <summary>
        /// Stores the value and sets Modified only when asp returns nonzero for the new and current
        /// path, so assigning an unchanged path leaves the object unmodified.
        /// </summary>
        internal void SetPath([In] string Value)
        {
            if ( Borland.Delphi.Units.System.asp(Value, FPath) != 0 )
            {
                FPath = Value;
                Modified = true;
            }
        }
        
        internal bool FInMemory;
        /// <summary>
        /// An equal value is ignored; a different one is stored and marks the object Modified, the
        /// same rule as the other setters.
        /// </summary>
        internal void SetInMemory(bool Value)
        {
            if ( Value != FInMemory )
            {
                FInMemory = Value;
                Modified = true;
            }
        }
        
        internal bool FEncryptedCatalog;
        internal void SetEncryptedCatalog(bool Value)
        {
            if ( Value != FEncryptedCatalog )
            {
                FEncryptedCatalog = Value;
                Modified = true;
            }
        }

        internal int FDefaultCollation;
        internal void SetDefaultCollation(int Value)
        {
            if ( Value != FDefaultCollation )
            {
                FDefaultCollation = Value;
                Modified = true;
            }
        }

        internal int FMaxSessionCount;
        /// <summary>
        /// There is no range check: zero or a negative count is stored as given.
        /// </summary>
        internal void SetMaxSessionCount(int Value)
        {
            if ( Value != FMaxSessionCount )
            {
                FMaxSessionCount = Value;
                Modified = true;
            }
        }
        
        /// <summary>
        /// Not streamed by Save or Load and not copied by Assign; it is attached separately through
        /// the Catalog property.
        /// </summary>
        internal TEDBCatalog FCatalog;
        protected internal override string GetTypeName()
        {
            string Result = "database";
            return Result;
        }

        protected internal override string GetParentName()
        {
            string Result = "";
            return Result;
        }

        protected internal override string GetParentTypeName()
        {
            string Result = "";
            return Result;
        }
        
        /// <summary>
        /// Reports a validation failure with both numeric arguments zero; the three dependency
        /// methods call it when no catalog is assigned.
        /// </summary>
        protected internal virtual void CatalogReadError()
        {
            ValidateError("The catalog was not read properly", 0, 0);
        }

        /// <summary>
        /// Runs the base step first, then walks the default schema's tables, views, procedures and
        /// functions in that order inside a read bracket. DoEndReadCatalog sits in finally, so the
        /// bracket closes even when a collection throws.
        /// </summary>
        protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) /*OVERRIDE*/
        {
            base.AddDependenciesToObject(TargetObject);
            FConfig.DoBeginReadCatalog(this);
            try
            {
                if ( FCatalog == null )
                    CatalogReadError();
                {
                    var tempWith1 = FCatalog.DefaultSchema;
                    tempWith1.Tables.AddDependenciesToObject(TargetObject);
                    tempWith1.Views.AddDependenciesToObject(TargetObject);
                    tempWith1.Procedures.AddDependenciesToObject(TargetObject);
                    tempWith1.Functions.AddDependenciesToObject(TargetObject);
                }
            }
            finally
            {
                FConfig.DoEndReadCatalog(this);
            }
        }

        /// <summary>
        /// Uses an update bracket rather than a read one. DoEndUpdateCatalog runs only after all
        /// four collections succeed, while any exception cancels the update and is rethrown. The
        /// base rename runs before the bracket opens.
        /// </summary>
        protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In] string NewName) /*OVERRIDE*/
        {
            base.RenameDependenciesToObject(TargetObject, NewName);
            FConfig.DoBeginUpdateCatalog(this);
            try
            {
                if (FCatalog == null)
                    CatalogReadError();
                {
                    var tempWith1 = FCatalog.DefaultSchema;
                    tempWith1.Tables.RenameDependenciesToObject(TargetObject, NewName);
                    tempWith1.Views.RenameDependenciesToObject(TargetObject, NewName);
                    tempWith1.Procedures.RenameDependenciesToObject(TargetObject, NewName);
                    tempWith1.Functions.RenameDependenciesToObject(TargetObject, NewName);
                }
                FConfig.DoEndUpdateCatalog(this);
            }
            catch (Exception E)
            {
                // The exception is held in aps while DoCancelUpdateCatalog runs and is cleared
                // afterwards; throw with no argument keeps the original stack trace.
                Borland.Delphi.Units.System.aps = E;
                FConfig.DoCancelUpdateCatalog(this);
                Borland.Delphi.Units.System.aps = null;
                throw;
            }
        }

        /// <summary>
        /// Follows the same begin, end-on-success and cancel-on-failure sequence as
        /// RenameDependenciesToObject, removing dependencies instead of renaming them.
        /// </summary>
        protected internal override void DeleteDependenciesToObject(TEDBConfigObject TargetObject) /*OVERRIDE*/
        {
            base.DeleteDependenciesToObject(TargetObject);
            FConfig.DoBeginUpdateCatalog(this);
            try
            {
                if ( FCatalog == null )
                    CatalogReadError();
                {
                    var tempWith1 = FCatalog.DefaultSchema;
                    tempWith1.Tables.DeleteDependenciesToObject(TargetObject);
                    tempWith1.Views.DeleteDependenciesToObject(TargetObject);
                    tempWith1.Procedures.DeleteDependenciesToObject(TargetObject);
                    tempWith1.Functions.DeleteDependenciesToObject(TargetObject);
                }
                FConfig.DoEndUpdateCatalog(this);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                FConfig.DoCancelUpdateCatalog(this);
                Borland.Delphi.Units.System.aps = null;
                throw;
            }
        }

        /// <summary>
        /// Adds the path's StringSize to the base figure, and the catalog's MemorySize when a
        /// catalog is attached; with no catalog, only the base and the path count.
        /// </summary>
        protected internal override int GetMemorySize() /*OVERRIDE*/
        {
            int Result = default(int);
            Result = base.GetMemorySize();
            Result = Result + Evberel.TelriTia.Data.Engine.Units.edbstring.StringSize(FPath);
            if ( FCatalog != null )
                Result = Result + FCatalog.MemorySize;
            return Result;
        }
        
        /// <summary>
        /// Adds only the catalog's MemoryCount to the base; the path string contributes nothing to
        /// the count.
        /// </summary>
        protected internal override int GetMemoryCount() /*OVERRIDE*/
        {
            int Result = default(int);
            Result = base.GetMemoryCount();
            if ( FCatalog != null )
                Result = Result + FCatalog.MemoryCount;
            return Result;
        }

        /// <summary>
        /// This constructor is the only one that sets defaults, 4096 sessions and collation 0; the
        /// other two leave MaxSessionCount at 0.
        /// </summary>
        public TEDBDatabaseContainer(TEDBConfig OwnerConfig, TEDBUser OwnerUser) 
        : base((OwnerConfig), ( OwnerUser))
        {
            FMaxSessionCount = 4096;
            FDefaultCollation = 0;
        }
        
        /// <summary>
        /// Disposed_ ensures base.Dispose runs once per instance; later calls do nothing.
        /// </summary>
        public override void Dispose() /*OVERRIDE*/
        {
            if ( !Disposed_ )
            {
                base.Dispose();
                Disposed_ = true;
            }
        }
        
        [Browsable(false)]
        public string Path
        {
            get
            {
                string Result = default(string);
                Result = FPath;
                return Result;
            }
            
            [param: In]
            set
            {
                SetPath(value);
            }
        }

        [Browsable(false)]
        public bool InMemory
        {
            get
            {
                bool Result = default(bool);
                Result = FInMemory;
                return Result;
            }
            
            set
            {
                SetInMemory(value);
            }
        }

        [Browsable(false)]
        public bool EncryptedCatalog
        {
            get
            {
                bool Result = default(bool);
                Result = FEncryptedCatalog;
                return Result;
            }
            
            set
            {
                SetEncryptedCatalog(value);
            }
        }

        [Browsable(false)]
        public int DefaultCollation
        {
            get
            {
                int Result = default(int);
                Result = FDefaultCollation;
                return Result;
            }
            
            set
            {
                SetDefaultCollation(value);
            }
        }

        [Browsable(false)]
        public int MaxSessionCount
        {
            get
            {
                int Result = default(int);
                Result = FMaxSessionCount;
                return Result;
            }
            
            set
            {
                SetMaxSessionCount(value);
            }
        }

        [Browsable(false)]
        public TEDBCatalog Catalog
        {
            get
            {
                TEDBCatalog Result = default(TEDBCatalog);
                Result = FCatalog;
                return Result;
            }
            
            // Plain assignment, with no change check and no Modified flag, unlike the setting
            // setters above.
            set
            {
                FCatalog = value;
            }
        }
        
        /// <summary>
        /// Kept only in memory: Save, Load and Assign do not touch it, and its setter does not mark
        /// Modified.
        /// </summary>
        internal bool FSessionIsolation;

        [Browsable(false)]
        public bool SessionIsolation
        {
            get
            {
                bool Result = default(bool);
                Result = FSessionIsolation;
                return Result;
            }
            
            set
            {
                FSessionIsolation = value;
            }
        }

        /// <summary>
        /// After the base copy, the five streamed settings are copied only when the source is also
        /// a database container. CopyReferences goes to the base only, and the catalog and
        /// SessionIsolation keep their current values.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences) /*OVERRIDE*/
        {
            base.Assign(FromObject, CopyReferences);
            if ( FromObject is TEDBDatabaseContainer )
            {
                {
                    var tempWith1 = (TEDBDatabaseContainer)(FromObject);
                    FPath = tempWith1.FPath;
                    FInMemory = tempWith1.FInMemory;
                    FEncryptedCatalog = tempWith1.FEncryptedCatalog;
                    FMaxSessionCount = tempWith1.FMaxSessionCount;
                    FDefaultCollation = tempWith1.FDefaultCollation;
                }
            }
        }

        /// <summary>
        /// Writes after the base data in the order path, in-memory, encrypted catalog, session
        /// count, collation, which Load must mirror. CRCOnly is passed only to the base; these five
        /// fields are written either way.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly) /*OVERRIDE*/
        {
            base.Save(Stream, CRCOnly);
            {
                Stream.WriteString(FPath, 0, false, 0);
                Stream.WriteBoolean(FInMemory);
                Stream.WriteBoolean(FEncryptedCatalog);
                Stream.WriteInteger(FMaxSessionCount);
                Stream.WriteInteger(FDefaultCollation);
            }
        }

        public override void Load(TEDBMemoryStream Stream) /*OVERRIDE*/
        {
            base.Load(Stream);
            // The path is read first, filled in through the ref argument.
            Stream.ReadString(ref FPath, false, 0);
            FInMemory = Stream.ReadBoolean();
            // Settings written at format version 1.06 or earlier carry no encrypted-catalog flag,
            // so FEncryptedCatalog is read only for newer configs and otherwise keeps its current
            // value. The read order must match the write order in Save.
            if (ConfigVersion > (Borland.Delphi.Currency)1.06)
                FEncryptedCatalog = Stream.ReadBoolean();
            FMaxSessionCount = Stream.ReadInteger();
            // A config at version 2.00 passes the 1.06 check but not this one, so it has no
            // collation field and FDefaultCollation keeps its current value.
            if (ConfigVersion >= (Borland.Delphi.Currency)2.04)
                FDefaultCollation = Stream.ReadInteger();
        }

        /// <summary>
        /// Adds no checks beyond the base validation.
        /// </summary>
        public override void Validate() /*OVERRIDE*/
        {
            base.Validate();
        }

        /// <summary>
        /// Locks the container before its default schema, and Unlock releases them in reverse
        /// order, schema first. FCatalog must be assigned before either is called.
        /// </summary>
        public override void Lock(TEDBLockType LockType) /*OVERRIDE*/
        {
            base.Lock(LockType);
            FCatalog.DefaultSchema.Lock(LockType);
        }
        
        public override void Unlock(TEDBLockType LockType) /*OVERRIDE*/
        {
            FCatalog.DefaultSchema.Unlock(LockType);
            base.Unlock(LockType);
        }
        
        /// <summary>
        /// Each lock type maps to its own offset, sized by GetLockRange. Shared and exclusive locks
        /// start at 4096 and span 4096 (4096..8191). Read and write locks start at 16793601 and
        /// span 16777216. Transaction starts at 16789505 and spans 4096 (16789505..16793600),
        /// which ends just before the read and write region. Any other type gets 0.
        /// </summary>
        public override int GetLockOffset(TEDBLockType LockType) /*OVERRIDE*/
        {
            int Result = default(int);
            switch ( LockType )
            {
                case TEDBLockType.ltShared:
                case TEDBLockType.ltExclusive:
                {
                    Result = 4096;
                    break;
                }
                case TEDBLockType.ltRead:
                case TEDBLockType.ltWrite:
                {
                    // Read and write share one offset and range, so both map onto one region,
                    // which ends at 33570816 (16793601 + 16777216 - 1).
                    Result = 16793601;
                    break;
                }
                case TEDBLockType.ltTransaction:
                {
                    Result = 16789505;
                    break;
                }
                default:
                {
                    Result = 0;
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Must stay paired with GetLockOffset. The transaction span, 16789505 plus 4096, reaches
        /// exactly the read and write offset 16793601, so enlarging it would overlap that region.
        /// </summary>
        public override int GetLockRange(TEDBLockType LockType) /*OVERRIDE*/
        {
            int Result = default(int);
            switch ( LockType )
            {
                case TEDBLockType.ltShared:
                case TEDBLockType.ltExclusive:
                {
                    Result = 4096;
                    break;
                }
                case TEDBLockType.ltRead:
                case TEDBLockType.ltWrite:
                {
                    Result = 16777216;
                    break;
                }
                case TEDBLockType.ltTransaction:
                {
                    Result = 4096;
                    break;
                }
                default:
                {
                    Result = 0;
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Uses the same order as locking: the container's count rises before the schema's, and
        /// DecTransactionLockCount lowers them in reverse, schema first.
        /// </summary>
        public override void IncTransactionLockCount() /*OVERRIDE*/
        {
            base.IncTransactionLockCount();
            FCatalog.DefaultSchema.IncTransactionLockCount();
        }
        
        public override void DecTransactionLockCount() /*OVERRIDE*/
        {
            FCatalog.DefaultSchema.DecTransactionLockCount();
            base.DecTransactionLockCount();
        }

        /// <summary>
        /// Starts the container's transaction before the schema's; EndTransaction closes them in
        /// the opposite order.
        /// </summary>
        public override void StartTransaction() /*OVERRIDE*/
        {
            base.StartTransaction();
            FCatalog.DefaultSchema.StartTransaction();
        }
        
        public override void EndTransaction() /*OVERRIDE*/
        {
            FCatalog.DefaultSchema.EndTransaction();
            base.EndTransaction();
        }

        /// <summary>
        /// Issues seven grants in ascending privilege number; numbers 1 to 3 are not granted at
        /// this level, even by the full grant.
        /// </summary>
        public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) /*OVERRIDE*/
        {
            GrantPrivilege(EffectiveUser, GrantTo, 0 /* Select: connect */);
            GrantPrivilege(EffectiveUser, GrantTo, 4 /* Create */);
            GrantPrivilege(EffectiveUser, GrantTo, 5 /* Alter */);
            GrantPrivilege(EffectiveUser, GrantTo, 6 /* Drop */);
            GrantPrivilege(EffectiveUser, GrantTo, 7 /* Maintain */);
            GrantPrivilege(EffectiveUser, GrantTo, 8 /* Backup */);
            GrantPrivilege(EffectiveUser, GrantTo, 9 /* Restore */);
        }

        /// <summary>
        /// The restricted grant gives connect access only (Select, which makes the database
        /// visible).
        /// </summary>
        public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo) /*OVERRIDE*/
        {
            GrantPrivilege(EffectiveUser, GrantTo, 0 /* Select: connect */);
        }
        
        /// <summary>
        /// Builds the statement line by line, joined with CRLF. The storage line has three cases:
        /// IN MEMORY takes precedence, Restricted then writes an empty PATH so the stored path is
        /// not shown, and otherwise the real path is written. A catalog line always follows, and
        /// DESCRIPTION and ATTRIBUTES follow only when asp is nonzero against an empty string. The
        /// dependency flags are not used. For example, an in-memory, unencrypted database with no
        /// description or attributes gives three lines: CREATE DATABASE with the name, IN MEMORY,
        /// and UNENCRYPTED CATALOG.
        /// </summary>
        public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly, [DefaultParameterValue(false)] bool Restricted) /*OVERRIDE*/
        {
            string Result = default(string);
            Result = "CREATE DATABASE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
            if (FInMemory)
                Result = Result + "\r\n" + "IN MEMORY";
            else if (Restricted)
                Result = Result + "\r\n" + "PATH " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString("", '\'');
            else
                Result = Result + "\r\n" + "PATH " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(FPath, '\'');
            if (FEncryptedCatalog)
                Result = Result + "\r\n" + "ENCRYPTED CATALOG";
            else
                Result = Result + "\r\n" + "UNENCRYPTED CATALOG";
            // Description and Attributes pass through TrimCatalogExpression before being quoted
            // with single quotes.
            if ( Borland.Delphi.Units.System.asp(Description, "") != 0 )
                Result = Result + "\r\n" + "DESCRIPTION " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
            if ( Borland.Delphi.Units.System.asp(Attributes, "") != 0 )
                Result = Result + "\r\n" + "ATTRIBUTES " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
            return Result;
        }

        /// <summary>
        /// Emits only the quoted name; both dependency flags are ignored.
        /// </summary>
        public override string GetDropSQL([DefaultParameterValue(true)] bool IncludeDependentObjects, [DefaultParameterValue(false)] bool DependentObjectsOnly) /*OVERRIDE*/
        {
            string Result = default(string);
            Result = "DROP DATABASE " + Evberel.TelriTia.Data.Engine.Units.edbstring.QuotedString(Name, '"');
            return Result;
        }

        /// <summary>
        /// Forces the edbconfig unit's static constructor to run before this type is first used.
        /// </summary>
        static TEDBDatabaseContainer()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        /// <summary>
        /// Passes only the owner config to the base; MaxSessionCount stays 0 here.
        /// </summary>
        public TEDBDatabaseContainer(TEDBConfig OwnerConfig)
        : base(OwnerConfig)
        {
        }

        /// <summary>
        /// Leaves every field at its default, including MaxSessionCount 0 and a null catalog.
        /// </summary>
        public TEDBDatabaseContainer()
        {
        }

    }

}
