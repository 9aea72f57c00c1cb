/*
 * Manages one local database: the constructor wires the catalog, lock manager, catalog manager and
 * the table, view and routine manager collections together. Open makes sure the folder exists,
 * opens the lock and catalog managers, takes the requested database lock and counts each
 * successful call in FUseCount. Close undoes that only on the last or a forced call. Drop and
 * Rename do their work under an exclusive database lock. Backup writes a header, then every batch
 * table's data, then rewrites the header with the final catalog length and table offsets. The
 * flags FClosing and FResetting stop Close and Reset from re-entering themselves.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine {
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public partial class TEDBLocalDatabaseManager: TEDBDatabaseManager
{
  /// <summary>
  /// Always throws an EEDBException with code 1303. The message fills the three %s markers in order
  /// with the database type name, the database name and ErrorMsg.
  /// </summary>
  protected internal void UnpublishError([In] string ErrorMsg)
  {
    int Code = 1303;
    string Format = "Error unpublishing the %s %s (%s)";
    string[] Args = new string[3];
    Args[0] = FDatabase.TypeName;
    Args[1] = FDatabase.Name;
    Args[2] = ErrorMsg;
    throw new EEDBException(Code, edbstring.FormatString(Format, Args));
  }

  /// <summary>
  /// Same pattern as UnpublishError but with code 1304; being virtual, a subclass may replace it.
  /// </summary>
  protected internal virtual void SaveUpdatesError([In] string ErrorMsg)
  {
    int Code = 1304;
    string Format = "Error saving updates for the %s %s (%s)";
    string[] Args = new string[3];
    Args[0] = FDatabase.TypeName;
    Args[1] = FDatabase.Name;
    Args[2] = ErrorMsg;
    throw new EEDBException(Code, edbstring.FormatString(Format, Args));
  }

  /// <summary>
  /// Same pattern with code 1305; also virtual.
  /// </summary>
  protected internal virtual void LoadUpdatesError([In] string ErrorMsg)
  {
    int Code = 1305;
    string Format = "Error loading the updates for the %s %s (%s)";
    string[] Args = new string[3];
    Args[0] = FDatabase.TypeName;
    Args[1] = FDatabase.Name;
    Args[2] = ErrorMsg;
    throw new EEDBException(Code, edbstring.FormatString(Format, Args));
  }

  /// <summary>
  /// Holds a catalog read lock for the whole lookup and open, and releases it in the finally even
  /// on failure. A base table or view is opened shared, or exclusive when OpenExclusive is set. If
  /// the found object is neither, Result stays null and null is returned.
  /// </summary>
  protected internal TEDBVirtualTableManager OpenTableManager([In] string SchemaName, [In] string TableName, bool OpenExclusive = false)
  {
    TEDBVirtualTableManager Result;
    TEDBCatalogManager CatalogManager = FCatalogManager;
    CatalogManager.BeginRead();
    try
    {
      Result = null;
      TEDBVirtualTable VirtualTableToOpen;
      TEDBBaseTable TableToOpen;
      TEDBSchema Schema = GetSchema(SchemaName);
      VirtualTableToOpen = CatalogManager.Catalog.FindVirtualTable(Schema, TableName, FSessionManager.CurrentUser, true, true);
      TEDBView ViewToOpen;
      bool LastCheckSessionIsolation = true;
      if (VirtualTableToOpen is TEDBBaseTable)
      {
        TableToOpen = VirtualTableToOpen as TEDBBaseTable;
        // Read-only can only be turned on here: a table already read-only stays so, otherwise it
        // takes the database setting.
        if (!TableToOpen.ReadOnly)
        {
          TableToOpen.ReadOnly = FDatabase.ReadOnly;
        };
        // Maintenance tables are fetched with Get and opened directly, bypassing the shared or
        // exclusive lock choice used for ordinary tables.
        if (TableToOpen.Maintenance)
        {
          Result = FTableManagers.Get(TableToOpen, true) as TEDBTableManager;
          Result.Open(true);
        }
        else
        {
          if (OpenExclusive)
          {
            Result = FTableManagers.Open(TableToOpen, TEDBLockType.ltExclusive) as TEDBTableManager;
          }
          else
          {
            Result = FTableManagers.Open(TableToOpen, TEDBLockType.ltShared) as TEDBTableManager;
          };
        };
      }
      else
      {
        if (VirtualTableToOpen is TEDBView)
        {
          ViewToOpen = VirtualTableToOpen as TEDBView;
          if (OpenExclusive)
          {
            Result = FViewManagers.Open(ViewToOpen, TEDBLockType.ltExclusive) as TEDBViewManager;
          }
          else
          {
            Result = FViewManagers.Open(ViewToOpen, TEDBLockType.ltShared) as TEDBViewManager;
          };
          // Temporary views skip the CheckForChanges step below; base tables and other views
          // always run it.
          if (ViewToOpen.Temporary)
          {
            LastCheckSessionIsolation = false;
          };
        };
      };
      // The inner finally releases an ltRead lock on the object whether or not CheckForChanges
      // succeeded. If either step fails, the manager is closed before the exception is rethrown,
      // so the caller never receives a half-opened manager.
      if (LastCheckSessionIsolation && Result != null)
      {
        try
        {
          try
          {
            Result.CheckForChanges(true);
          }
          finally
          {
            Result.UnlockObject(TEDBLockType.ltRead);
          };
        }
        catch (Exception _e1)
        {
          // A thrown non-Exception object arrives wrapped in RuntimeWrappedException; the wrapped
          // object is unwrapped and stored in aps before cleanup and rethrow.
          object E = _e1 is RuntimeWrappedException ? ((RuntimeWrappedException)_e1).WrappedException : _e1;
          Borland.Delphi.Units.System.aps = E;
          Result.Close(false, true, true);
          throw;
        };
      };
    }
    finally
    {
      CatalogManager.EndRead();
    };
    return Result;
  }

  /// <summary>
  /// FResetting blocks re-entry and is also read by Close, which only decrements the use count
  /// while a reset is running. Child resets therefore cannot start a full close partway through
  /// this loop.
  /// </summary>
  protected internal void Reset()
  {
    TEDBHandleObject ChildObject = default(TEDBHandleObject);
    if (!FResetting)
    {
      FResetting = true;
      try
      {
        int _temp1 = 0;
        // NextObject advances the cursor _temp1 and fills ChildObject. The cursor is reset to 0
        // before each collection, so all four are walked from the start.
        while (ScriptManagers.NextObject(ref _temp1, ref ChildObject))
        {
          (ChildObject as TEDBLocalScriptManager).Reset();
        }
        _temp1 = 0;
        while (ProcedureManagers.NextObject(ref _temp1, ref ChildObject))
        {
          (ChildObject as TEDBLocalProcedureManager).Reset();
        }
        _temp1 = 0;
        while (StatementManagers.NextObject(ref _temp1, ref ChildObject))
        {
          (ChildObject as TEDBLocalStatementManager).Reset();
        }
        _temp1 = 0;
        while (Cursors.NextObject(ref _temp1, ref ChildObject))
        {
          (ChildObject as TEDBLocalCursor).Reset();
        };
      }
      finally
      {
        FResetting = false;
      };
    };
  }

  /// <summary>
  /// A relative database path is placed under the session's ConfigPath, with a trailing backslash
  /// added if needed: ConfigPath "D:\cfg" and Path "db1" give "D:\cfg\db1". An absolute path is
  /// returned as it is.
  /// </summary>
  protected internal string GetFullPath()
  {
    string Result;
    if (edbfilemgr.IsRelativePath(FDatabase.Path))
    {
      Result = edbfilemgr.IncludeTrailingBackslash(FSessionManager.Settings.ConfigPath) + FDatabase.Path;
    }
    else
    {
      Result = FDatabase.Path;
    };
    return Result;
  }

  /// <summary>
  /// Removes the view from the default schema's temporary-view list by its Position and frees it.
  /// It then clears TableLoaded on the information-schema table named TemporaryViews, so that
  /// table's contents no longer count as loaded. The reassignment of ExistingView only changes the
  /// local parameter.
  /// </summary>
  protected internal void RemoveTemporaryViewFromCatalog(TEDBView ExistingView)
  {
    FCatalog.DefaultSchema.TemporaryViews.Delete(ExistingView.Position);
    object ViewToFree = ExistingView;
    edbcommon.FreeAndNil(ref ViewToFree);
    ExistingView = ViewToFree as TEDBView;
    TEDBBaseTable TableToUse = FCatalog.InformationSchema.Tables.FindByName("TemporaryViews", true) as TEDBBaseTable;
    TableToUse.TableLoaded = false;
  }

  /// <summary>
  /// The catalog copies the database's name, SystemObject and Temporary flags and is linked to the
  /// database in both directions. The lock manager and catalog manager file names are the session
  /// CatalogName plus the lock or catalog extension. The catalog backup copy name is the catalog
  /// file name plus CopyExtension.
  /// </summary>
  public TEDBLocalDatabaseManager(TEDBDatabaseContainer DatabaseToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse, bool CreateSchemaInformation = true)
  {
    FDatabase = DatabaseToManage;
    FFileManager = FileManagerToUse;
    FSessionManager = SessionManagerToUse;
    FCatalog = new TEDBCatalog(FDatabase.Config);
    FCatalog.Parent = FDatabase;
    FCatalog.Name = FDatabase.Name;
    FCatalog.SystemObject = FDatabase.SystemObject;
    FCatalog.Temporary = FDatabase.Temporary;
    FCatalog.set_OnAddTemporaryView(AddTemporaryView);
    FCatalog.set_OnRemoveTemporaryView(RemoveTemporaryView);
    FDatabase.Catalog = FCatalog;
    FLockManager = new TEDBDatabaseLockManager(FDatabase, FileManagerToUse, this);
    TEDBDatabaseLockManager LockManager = FLockManager;
    LockManager.FileName = FSessionManager.Settings.CatalogName + FSessionManager.Settings.LockExtension;
    // This amounts to "config not in memory, or in memory with session isolation"; only then does
    // the database lock manager share the session's lock slot. Close sets the slot back to 0 in
    // the opposite case.
    if (!FSessionManager.Settings.ConfigMemory || FSessionManager.Settings.ConfigMemory && FSessionManager.Settings.ConfigMemorySessionIsolation)
    {
      LockManager.SessionLockSlot = FSessionManager.LockManager.SessionLockSlot;
    };
    FCatalogManager = new TEDBCatalogManager(FCatalog, FLockManager, FileManagerToUse, this);
    TEDBCatalogManager CatalogManager = FCatalogManager;
    // Initialize runs before the file names and the change and save handlers are assigned.
    CatalogManager.Initialize();
    CatalogManager.FileName = FSessionManager.Settings.CatalogName + FSessionManager.Settings.CatalogExtension;
    CatalogManager.BackupCopyFileName = CatalogManager.FileName + FSessionManager.Settings.CopyExtension;
    CatalogManager.set_ConfigObjectChanged(CatalogChanged);
    CatalogManager.set_OnSaveConfigObject(SaveCatalog);
    FTableManagers = new TEDBTableManagers(this);
    FViewManagers = new TEDBViewManagers(this);
    FRoutineManagers = new TEDBRoutineManagers(this);
    FCreateSchemaInformation = CreateSchemaInformation;
  }

  /// <summary>
  /// Forces a close, then frees the owned objects in the reverse of the order the constructor
  /// created them. They are freed in the finally, so this happens even when Close throws. Clearing
  /// FDatabase.Catalog stops the database from pointing at the freed catalog.
  /// </summary>
  public override void Dispose()
  {
    if (!Disposed_)
    {
      try
      {
        Close(true);
      }
      finally
      {
        object _temp2 = FRoutineManagers;
        edbcommon.FreeAndNil(ref _temp2);
        FRoutineManagers = _temp2 as TEDBRoutineManagers;
        object _temp3 = FViewManagers;
        edbcommon.FreeAndNil(ref _temp3);
        FViewManagers = _temp3 as TEDBViewManagers;
        object _temp4 = FTableManagers;
        edbcommon.FreeAndNil(ref _temp4);
        FTableManagers = _temp4 as TEDBTableManagers;
        object _temp5 = FCatalogManager;
        edbcommon.FreeAndNil(ref _temp5);
        FCatalogManager = _temp5 as TEDBCatalogManager;
        object _temp6 = FLockManager;
        edbcommon.FreeAndNil(ref _temp6);
        FLockManager = _temp6 as TEDBDatabaseLockManager;
        object _temp7 = FCatalog;
        edbcommon.FreeAndNil(ref _temp7);
        FCatalog = _temp7 as TEDBCatalog;
        if (FDatabase != null)
        {
          FDatabase.Catalog = null;
        };
        base.Dispose();
      };
      Disposed_ = true;
    };
  }

  [Browsable(false)]
  public TEDBLocalSessionManager SessionManager
  {
    get
    {
      TEDBLocalSessionManager Result = FSessionManager;
      return Result;
    }
  }
  [Browsable(false)]
  public TEDBDatabaseContainer Database
  {
    get
    {
      TEDBDatabaseContainer Result = FDatabase;
      return Result;
    }
  }
  [Browsable(false)]
  public TEDBCatalog Catalog
  {
    get
    {
      TEDBCatalog Result = FCatalog;
      return Result;
    }
  }
  /// <summary>
  /// Computed through GetCatalogVersion on every read rather than cached.
  /// </summary>
  [Browsable(false)]
  public Currency CatalogVersion
  {
    get
    {
      Currency Result = GetCatalogVersion();
      return Result;
    }
  }
  [Browsable(false)]
  public int CatalogCharacterSet
  {
    get
    {
      int Result = GetCatalogCharacterSet();
      return Result;
    }
  }
  [Browsable(false)]
  public TEDBDatabaseLockManager LockManager
  {
    get
    {
      TEDBDatabaseLockManager Result = FLockManager;
      return Result;
    }
  }
  [Browsable(false)]
  public TEDBFileManager FileManager
  {
    get
    {
      TEDBFileManager Result = FFileManager;
      return Result;
    }
  }
  [Browsable(false)]
  public TEDBCatalogManager CatalogManager
  {
    get
    {
      TEDBCatalogManager Result = FCatalogManager;
      return Result;
    }
  }

  /// <summary>
  /// ltNone takes no lock and returns false. Otherwise the call passes LockTimeout (-1 unless
  /// given) to the lock manager and returns its result.
  /// </summary>
  public bool LockDatabase(TEDBLockType DatabaseLockType, int LockTimeout = -1)
  {
    bool Result = false;
    if ((int)(DatabaseLockType) != (int)TEDBLockType.ltNone)
    {
      Result = FLockManager.LockObject(FDatabase, DatabaseLockType, LockTimeout);
    };
    return Result;
  }

  /// <summary>
  /// Mirrors LockDatabase: ltNone is a no-op, and any other type is passed to the lock manager for
  /// FDatabase.
  /// </summary>
  public void UnlockDatabase(TEDBLockType DatabaseLockType)
  {
    if ((int)(DatabaseLockType) != (int)TEDBLockType.ltNone)
    {
      FLockManager.UnlockObject(FDatabase, DatabaseLockType);
    };
  }

  /// <summary>
  /// The lock and catalog managers are opened and the lock is taken on every call. Only the first
  /// call, while Opened is false, adjusts read-only, builds the information schema and runs
  /// base.Open. The bool returned by LockDatabase is not checked here.
  /// </summary>
  public override void Open(TEDBLockType DatabaseLockType = TEDBLockType.ltNone)
  {
    if (!FFileManager.PathExists(GetFullPath()))
    {
      if (!FFileManager.CreatePath(GetFullPath()))
      {
        PathError(GetFullPath());
      };
      // The creation is logged only for databases that are neither system objects nor temporary.
      if (!FDatabase.SystemObject && !FDatabase.Temporary)
      {
        TEDBLocalSessionManager _temp8 = SessionManager;
        int _temp9 = 1;
        int _temp10 = 33;
        int _temp11 = 0;
        string _temp12 = "The database path %s was not present on disk and was automatically created";
        string[] _temp13 = new string[1];
        _temp13[0] = GetFullPath();
        _temp8.LogEvent(_temp9, _temp10, _temp11, edbstring.FormatString(_temp12, _temp13));
      };
    };
    FLockManager.Open();
    FCatalogManager.Open();
    try
    {
      LockDatabase(DatabaseLockType);
      if (!Opened)
      {
        try
        {
          // As in OpenTableManager, the database can only become read-only here, taking the
          // catalog's flag when it is not already set.
          if (!FDatabase.ReadOnly)
          {
            FDatabase.ReadOnly = FDatabase.Catalog.ReadOnly;
          };
          // FInformationSchemaCreated is never cleared in this code, so the information schema is
          // built at most once for the life of this manager, even across Close and reopen.
          if (!FInformationSchemaCreated)
          {
            CreateInformationSchema();
            FInformationSchemaCreated = true;
          };
          base.Open(DatabaseLockType);
        }
        catch (Exception _e1)
        {
          object E = _e1 is RuntimeWrappedException ? ((RuntimeWrappedException)_e1).WrappedException : _e1;
          Borland.Delphi.Units.System.aps = E;
          // If first-time setup fails, the lock just taken is released before the outer handler
          // runs.
          UnlockDatabase(DatabaseLockType);
          throw;
        };
      };
      // Incremented only when the whole call succeeds; each increment must be balanced by a
      // Close(false).
      FUseCount++;
    }
    catch (Exception _e1)
    {
      object E = _e1 is RuntimeWrappedException ? ((RuntimeWrappedException)_e1).WrappedException : _e1;
      Borland.Delphi.Units.System.aps = E;
      // A use count of zero means no earlier successful Open depends on the managers, so they are
      // closed again. Otherwise they stay open for the existing users.
      if (FUseCount == 0)
      {
        FCatalogManager.Close();
        FLockManager.Close();
      };
      throw;
    };
  }

  /// <summary>
  /// FClosing stops re-entry from anything Close triggers. The count never drops below zero. The
  /// teardown runs only when ForceClose is set or the count reaches zero, and never while a Reset
  /// is in progress. Any error is passed to the session's HandleException and then rethrown.
  /// </summary>
  public override void Close(bool ForceClose = false)
  {
    if (!FClosing)
    {
      FClosing = true;
      try
      {
        if (Opened)
        {
          try
          {
            if (FUseCount > 0)
            {
              FUseCount--;
            };
            if (!FResetting)
            {
              if (ForceClose || FUseCount == 0)
              {
                // An open transaction is rolled back before child objects and managers are torn
                // down.
                if ((TEDBObjectStates.osInTransaction & FDatabase.ObjectState) != (TEDBObjectStates)0)
                {
                  Rollback();
                };
                try
                {
                  try
                  {
                    // The nested finally blocks make each later stage run even if an earlier one
                    // throws. Stage 1 resets the children and closes the routine, view and table
                    // managers. Stage 2 runs base.Close and drops the temporary views and tables.
                    // Stage 3 releases the database lock. Stage 4 closes the catalog and lock
                    // managers.
                    try
                    {
                      Reset();
                      FRoutineManagers.CloseAll();
                      FViewManagers.CloseAll();
                      FTableManagers.CloseAll();
                    }
                    finally
                    {
                      base.Close(false);
                      DropAllTemporaryViews();
                      DropAllTemporaryTables();
                    };
                  }
                  finally
                  {
                    // The lock is released only if the lock manager is still open. The exclusive
                    // lock is released when the lock state shows one; otherwise the shared lock is
                    // released.
                    if (FLockManager.Opened)
                    {
                      if ((TEDBLockStates.lsExclusiveLocked & FDatabase.LockState) != (TEDBLockStates)0)
                      {
                        UnlockDatabase(TEDBLockType.ltExclusive);
                      }
                      else
                      {
                        UnlockDatabase(TEDBLockType.ltShared);
                      };
                    };
                  };
                }
                finally
                {
                  FCatalogManager.Close();
                  // Equivalent to "not in memory, or no session isolation". An in-memory database
                  // with session isolation drops its lock manager instead of closing it.
                  if (!FDatabase.InMemory || FDatabase.InMemory && !FDatabase.SessionIsolation)
                  {
                    FLockManager.Close();
                  }
                  else
                  {
                    FLockManager.Drop();
                  };
                  // Zeroed here so a forced close leaves no remaining users, whatever the count
                  // was.
                  FUseCount = 0;
                  if (FSessionManager.Settings.ConfigMemory && !FSessionManager.Settings.ConfigMemorySessionIsolation)
                  {
                    FLockManager.SessionLockSlot = 0;
                  };
                };
              };
            };
          }
          catch (Exception _e2)
          {
            Exception E = _e2;
            Borland.Delphi.Units.System.aps = E;
            FSessionManager.HandleException(E, 34);
            throw;
          };
        };
      }
      finally
      {
        FClosing = false;
      };
    };
  }

  /// <summary>
  /// Nothing happens when the path is missing or KeepContents is true. Otherwise every table, view,
  /// procedure and function of the default schema is removed under an exclusive lock. The finally
  /// then drops the catalog and lock managers and deletes the folder, even if removing an object
  /// fails.
  /// </summary>
  public virtual void Drop(bool KeepContents = false)
  {
    if (FFileManager.PathExists(GetFullPath()) && !KeepContents)
    {
      FLockManager.Open();
      FCatalogManager.Open();
      LockDatabase(TEDBLockType.ltExclusive);
      try
      {
        TEDBSchema SchemaToUse = FCatalog.DefaultSchema;
        // The loops walk each list from the last index down to 0, so deleting item i never shifts
        // the items still to be visited. The i >= 0 guard skips an empty list.
        int i = SchemaToUse.Tables.Count - 1;
        if (i >= 0) { do 
        {
          TEDBBaseTable TableToDelete = SchemaToUse.Tables[i];
          // A table's storage is dropped through its table manager before the catalog entry and
          // the manager are removed and the table object is freed.
          TEDBTableManager TableManager = FTableManagers.Get(TableToDelete, true) as TEDBTableManager;
          TableManager.Drop(false);
          SchemaToUse.Tables.Delete(i);
          FTableManagers.Remove(TableToDelete);
          object _temp14 = TableToDelete;
          edbcommon.FreeAndNil(ref _temp14);
          TableToDelete = _temp14 as TEDBBaseTable;
          i--;
        } while( i != -1 );}
        i = SchemaToUse.Views.Count - 1;
        if (i >= 0) { do 
        {
          TEDBView ViewToDelete = SchemaToUse.Views[i];
          SchemaToUse.Views.Delete(i);
          object _temp15 = ViewToDelete;
          edbcommon.FreeAndNil(ref _temp15);
          ViewToDelete = _temp15 as TEDBView;
          i--;
        } while( i != -1 );}
        i = SchemaToUse.Procedures.Count - 1;
        if (i >= 0) { do 
        {
          TEDBProcedure ProcedureToDelete = SchemaToUse.Procedures[i];
          SchemaToUse.Procedures.Delete(i);
          object _temp16 = ProcedureToDelete;
          edbcommon.FreeAndNil(ref _temp16);
          ProcedureToDelete = _temp16 as TEDBProcedure;
          i--;
        } while( i != -1 );}
        i = SchemaToUse.Functions.Count - 1;
        if (i >= 0) { do 
        {
          TEDBFunction FunctionToDelete = SchemaToUse.Functions[i];
          SchemaToUse.Functions.Delete(i);
          object _temp17 = FunctionToDelete;
          edbcommon.FreeAndNil(ref _temp17);
          FunctionToDelete = _temp17 as TEDBFunction;
          i--;
        } while( i != -1 );}
      }
      finally
      {
        UnlockDatabase(TEDBLockType.ltExclusive);
        FCatalogManager.Drop();
        FLockManager.Drop();
        FFileManager.DeletePath(GetFullPath());
      };
    };
  }

  /// <summary>
  /// Only acts when the database folder exists. Under an exclusive lock, the only change made here
  /// is the assignment of FDatabase.Name. The managers are closed again afterwards, even if that
  /// assignment throws.
  /// </summary>
  public virtual void Rename([In] string NewName)
  {
    if (FFileManager.PathExists(GetFullPath()))
    {
      FLockManager.Open();
      FCatalogManager.Open();
      LockDatabase(TEDBLockType.ltExclusive);
      try
      {
        FDatabase.Name = NewName;
      }
      finally
      {
        UnlockDatabase(TEDBLockType.ltExclusive);
        FCatalogManager.Close();
        FLockManager.Close();
      };
    };
  }

  /// <summary>
  /// Returns true only when the whole backup completes. A table-level Backup returning false gives
  /// false, and exceptions propagate. The nested finally blocks undo every step in reverse order:
  /// batch tables, table locks, transaction tables and finally the Open(ltShared) use count.
  /// </summary>
  public bool Backup([In] string BackupName, [In] string StoreName, [In] string[] TablesToBackup, [In] string BackupDescription = "", int BackupCompression = 6, bool BackupCatalog = true, bool BackupCatalogOnly = false, bool BackupUpdates = true)
  {
    bool Result = false;
    // The privilege and no-transaction checks run before Open, so a refused backup never opens or
    // locks the database.
    FSessionManager.CheckPrivilege(FDatabase, 8, edbstring.FormatString("BACKUP DATABASE %s", new string[]{FDatabase.Name}));
    CheckNotInTransaction(edbstring.FormatString("BACKUP DATABASE %s", new string[]{FDatabase.Name}));
    Open(TEDBLockType.ltShared);
    try
    {
      SetupTransactionTables(TablesToBackup);
      try
      {
        // Lock the tables we are going to backup
        LockTransactionTables(TEDBLockType.ltTransaction, -1);
        try
        {
          if (!BackupCatalogOnly)
          {
            // With BackupCatalogOnly no batch tables are set up, so the table loops below do
            // nothing and only the header, with its catalog, is written.
            SetupBatchTables(TablesToBackup);
          };
          try
          {
            int BatchTableCount;
            int i;
            TEDBTableManager TableManager;
            TEDBSchema SchemaToUse;
            long TotalOffset;
            long CurrentOffset;
            TEDBMemoryStream CurrentBackupStream;
            int HeaderPosition;
            int HeaderLength;
            int HeaderLength2;
            int CopiedLength;
            // Captured once so both header passes write the same timestamp.
            long BackupTimeStamp = edbdatetime.CurrentTimeStamp(false);
            TEDBLocalStoreManager LocalStore = FSessionManager.OpenStore(StoreName, TEDBLockType.ltShared, true) as TEDBLocalStoreManager;
            try
            {
              // All writing goes to a ".Tmp" file; the real backup name is only used after the
              // file is complete.
              LocalStore.BeginWriteFile(edbfilemgr.EnsureFileExt(BackupName, "", ".Tmp"));
              try
              {
                CurrentBackupStream = new TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
                try
                {
                  // Save the main header
                  FSessionManager.Settings.SignatureDigest.Save(CurrentBackupStream);
                  CurrentBackupStream.WriteString(BackupDescription, 0, false, 0);
                  CurrentBackupStream.WriteString(FDatabase.Name, 0, false, 0);
                  if (!FDatabase.SystemObject)
                  {
                    CurrentBackupStream.WriteString(FDatabase.Path, 0, false, 0);
                  }
                  else
                  {
                    CurrentBackupStream.WriteString("", 0, false, 0);
                  };
                  CurrentBackupStream.WriteLargeInt(BackupTimeStamp);
                  CurrentBackupStream.WriteString(FSessionManager.CurrentUser.Name, 0, false, 0);
                  CurrentBackupStream.WriteInteger(BackupCompression);
                  CurrentBackupStream.WriteBoolean(BackupCatalog);
                  // Placeholder for the catalog length. The second pass writes the real value in
                  // the same fixed-width slot.
                  CurrentBackupStream.WriteInteger(0);
                  // Catalog Length Save
                  if (BackupCatalog)
                  {
                    // HeaderLength counts only the catalog bytes, not the whole header: if
                    // Position is 200 before the save and 5200 after, HeaderLength is 5000.
                    HeaderPosition = CurrentBackupStream.Position;
                    FCatalog.Version = FSessionManager.EngineManager.CatalogVersion;
                    FCatalog.Save(CurrentBackupStream, false);
                    HeaderLength = CurrentBackupStream.Position - HeaderPosition;
                  }
                  else
                  {
                    HeaderLength = 0;
                  };
                  SchemaToUse = FCatalog.DefaultSchema;
                  TotalOffset = 0L;
                  BatchTableCount = SchemaToUse.BatchTables.Count;
                  CurrentBackupStream.WriteInteger(BatchTableCount);
                  // Delphi-style for loop: the bound is raised by one and the loop runs until i
                  // equals it. Count 3 gives i = 0, 1, 2, and count 0 skips the loop through the
                  // guard.
                  int con19 = SchemaToUse.BatchTables.Count - 1;
                  i = 0;
                  if (con19 >= i) { con19++; do 
                  {
                    TableManager = FTableManagers.Open(SchemaToUse.BatchTables[i], TEDBLockType.ltShared) as TEDBTableManager;
                    try
                    {
                      // TotalOffset ends as the sum of all table sizes and is later passed to each
                      // table's Backup. The BatchOffset written here is only a placeholder; the
                      // real offsets are written in the second pass.
                      SchemaToUse.BatchTables[i].BatchSize = TableManager.GetSize(BackupUpdates);
                      TotalOffset += TableManager.GetSize(BackupUpdates);
                      CurrentBackupStream.WriteString(SchemaToUse.BatchTables[i].Name, 0, false, 0);
                      CurrentBackupStream.WriteLongWord(SchemaToUse.BatchTables[i].CheckSum);
                      CurrentBackupStream.WriteLargeInt(SchemaToUse.BatchTables[i].BatchOffset);
                      CurrentBackupStream.WriteLargeInt(SchemaToUse.BatchTables[i].BatchSize);
                    }
                    finally
                    {
                      TableManager.Close(false, true, true);
                    }; i++;
                  } while( i != con19 );}
                  // Save the tables
                  CurrentBackupStream.Position = 0;
                  // First save the header to the stream before placing it at the front of the backup
                  LocalStore.FileStream.Position = 0;
                  // The file starts with an integer holding the whole header size, followed by the
                  // header bytes. This first copy reserves that space before the table data is
                  // written after it.
                  HeaderLength2 = (int)CurrentBackupStream.Size;
                  LocalStore.FileStream.WriteInteger(HeaderLength2);
                  CopiedLength = CurrentBackupStream.CopyToStream(LocalStore.FileStream, 0);
                  if (CopiedLength != HeaderLength2)
                  {
                    BackupError("Error writing the header to the backup");
                  };
                  SchemaToUse = FCatalog.DefaultSchema;
                  CurrentOffset = 0L;
                  FSessionManager.StartProgress();
                  try
                  {
                    int con20 = SchemaToUse.BatchTables.Count - 1;
                    i = 0;
                    if (con20 >= i) { con20++; do 
                    {
                      SchemaToUse.BatchTables[i].BatchOperation = true;
                      TableManager = FTableManagers.Open(SchemaToUse.BatchTables[i], TEDBLockType.ltShared) as TEDBTableManager;
                      try
                      {
                        // Each table's offset is the file position just before its data, which the
                        // second header pass records.
                        SchemaToUse.BatchTables[i].BatchOffset = LocalStore.FileStream.Position;
                        // CurrentOffset is passed by ref, so its value carries from one table to
                        // the next. A false result cancels the file write and returns false; the
                        // finally blocks still close the manager, end progress, free the stream
                        // and close the store.
                        if (!TableManager.Backup(LocalStore.FileStream, TotalOffset, ref CurrentOffset, BackupCompression, BackupUpdates))
                        {
                          LocalStore.CancelWriteFile();
                          Borland.Delphi.Units.System.aps = null;
                          return Result;
                        };
                      }
                      finally
                      {
                        TableManager.Close(false, true, true);
                      }; i++;
                    } while( i != con20 );}
                  }
                  finally
                  {
                    FSessionManager.EndProgress();
                  };
                  // Store this at the front for later
                  CurrentBackupStream.Position = 0;
                  FSessionManager.Settings.SignatureDigest.Save(CurrentBackupStream);
                  CurrentBackupStream.WriteString(BackupDescription, 0, false, 0);
                  CurrentBackupStream.WriteString(FDatabase.Name, 0, false, 0);
                  if (!FDatabase.SystemObject)
                  {
                    CurrentBackupStream.WriteString(FDatabase.Path, 0, false, 0);
                  }
                  else
                  {
                    CurrentBackupStream.WriteString("", 0, false, 0);
                  };
                  CurrentBackupStream.WriteLargeInt(BackupTimeStamp);
                  CurrentBackupStream.WriteString(FSessionManager.CurrentUser.Name, 0, false, 0);
                  CurrentBackupStream.WriteInteger(BackupCompression);
                  CurrentBackupStream.WriteBoolean(BackupCatalog);
                  CurrentBackupStream.WriteInteger(HeaderLength);
                  // Catalog length
                  if (BackupCatalog)
                  {
                    FCatalog.Save(CurrentBackupStream, false);
                  };
                  SchemaToUse = FCatalog.DefaultSchema;
                  BatchTableCount = SchemaToUse.BatchTables.Count;
                  CurrentBackupStream.WriteInteger(BatchTableCount);
                  int con21 = SchemaToUse.BatchTables.Count - 1;
                  i = 0;
                  if (con21 >= i) { con21++; do 
                  {
                    CurrentBackupStream.WriteString(SchemaToUse.BatchTables[i].Name, 0, false, 0);
                    CurrentBackupStream.WriteLongWord(SchemaToUse.BatchTables[i].CheckSum);
                    CurrentBackupStream.WriteLargeInt(SchemaToUse.BatchTables[i].BatchOffset);
                    CurrentBackupStream.WriteLargeInt(SchemaToUse.BatchTables[i].BatchSize); i++;
                  } while( i != con21 );}
                  // Write out the new header
                  CurrentBackupStream.Position = 0;
                  LocalStore.FileStream.Position = 0;
                  HeaderLength2 = (int)CurrentBackupStream.Size;
                  LocalStore.FileStream.WriteInteger(HeaderLength2);
                  CopiedLength = CurrentBackupStream.CopyToStream(LocalStore.FileStream, 0);
                  if (CopiedLength != HeaderLength2)
                  {
                    BackupError("Error writing the header to the backup");
                  };
                  // End the file which is consider complete
                  LocalStore.EndWriteFile();
                  // Replace any existing backup with the completed file
                  LocalStore.DeleteFile(edbfilemgr.EnsureFileExt(BackupName, "", FSessionManager.Settings.BackupExtension));
                  LocalStore.RenameFile(edbfilemgr.EnsureFileExt(BackupName, "", ".Tmp"), edbfilemgr.EnsureFileExt(BackupName, "", FSessionManager.Settings.BackupExtension));
                  Result = true;
                }
                finally
                {
                  object _temp22 = CurrentBackupStream;
                  edbcommon.FreeAndNil(ref _temp22);
                  CurrentBackupStream = _temp22 as TEDBMemoryStream;
                }
              }
              catch (Exception _e2)
              {
                // Any exception cancels the unfinished file write before it is rethrown; the store
                // itself is closed in the finally below.
                object E = _e2 is RuntimeWrappedException ? ((RuntimeWrappedException)_e2).WrappedException : _e2;
                Borland.Delphi.Units.System.aps = E;
                LocalStore.CancelWriteFile();
                throw;
              }
            }
            finally
            {
              LocalStore.Close(false);
            }
          }
          finally
          {
            ClearBatchTables();
          };
        }
        finally
        {
          UnlockTransactionTables(TEDBLockType.ltTransaction);
        };
      }
      finally
      {
        ClearTransactionTables();
      };
    }
    finally
    {
      // Balances the Open(ltShared) at the start: the use count drops and the database is torn
      // down only if this was its last user.
      Close(false);
    };
    return Result;
  }

}
}
