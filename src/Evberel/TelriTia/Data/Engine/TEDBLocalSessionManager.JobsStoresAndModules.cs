/*
 * Administers jobs, stores, store files, modules and text filters for a local session, checking
 * the caller's rights before touching the shared configuration. Most changes run inside a
 * configuration update (BeginUpdate, then EndUpdate or CancelUpdate) and take an exclusive lock on
 * the object being changed while it is modified. Status callbacks are raised with 0 before the
 * work, 2 after success and 1 on failure or cancellation. The Begin/End/Cancel method groups leave
 * the update, and for alters the lock, open between calls, so a caller must always follow a Begin
 * with its End or Cancel. File operations open a store manager through OpenStore and close it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
  using Borland.Delphi;
  using Borland.Delphi.Units;
  public partial class TEDBLocalSessionManager : TEDBEngineSessionManager {
    /// <summary>
    /// Sets the job's LastRun to zero and raises its reset status, under an exclusive job lock
    /// inside a configuration update. Any exception cancels the update and is rethrown.
    /// </summary>
    public void ResetJob([In]string JobName) {
      // Each of the three checks receives the same RESET JOB statement text built from the job
      // name.
      CheckLoggedIn(edbstring.FormatString("RESET JOB %s", new string[] {JobName}));
      CheckAdministrator(edbstring.FormatString("RESET JOB %s", new string[] {JobName}));
      CheckNotReadOnly(edbstring.FormatString("RESET JOB %s", new string[] {JobName}));
      TEDBConfigManager LocalConfigManager = FConfigManager;
      LocalConfigManager.BeginUpdate();
      try {
        TEDBJob Job = (object)FConfig.Jobs.FindByName(JobName, true) as TEDBJob;
        // The system-object check is skipped when SystemUser(null) is true, so only other users
        // are held to it.
        if (!SystemUser(null)) {
          Job.CheckSystemObject();
        }
        FLockManager.LockObject(Job, TEDBLockType.ltExclusive, -1);
        try {
          Job.LastRun = 0;
          // The update is committed before ResetStatus runs, so the status callback sees the
          // zeroed LastRun.
          LocalConfigManager.EndUpdate();
          ResetStatus(Job);
        } finally {
          // The lock is released whether the commit and status call succeed or fail; the outer
          // catch then cancels the update.
          FLockManager.UnlockObject(Job, TEDBLockType.ltExclusive);
        }
      } catch (Exception) {
        LocalConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Compiles the named job under a configuration read and initializes the evaluator with its
    /// tokens, and returns the job ready for ExecuteJob.
    /// </summary>
    public TEDBJob PrepareJob([In]string JobName) {
      TEDBJob result = default;
      CheckLoggedIn(edbstring.FormatString("PREPARE JOB %s", new string[] {JobName}));
      try {
        FConfigManager.BeginRead();
        try {
          result = (object)Config.Jobs.FindByName(JobName, true) as TEDBJob;
          result.Compile();
          try {
            TEDBLocalExprEvaluator LocalEvaluator = FEvaluator;
            // NewContext returns the previous context, which must be restored in the finally below
            // so the evaluator is left as it was found.
            TEDBEvaluatorContext PrevContext = LocalEvaluator.NewContext(Context);
            try {
              // The temporary context is pointed at the configuration database manager before the
              // job tokens are initialized.
              LocalEvaluator.Context.SetDatabaseManager(FConfigDatabaseManager);
              LocalEvaluator.Initialize(result.Definition.Tokens);
            } finally {
              LocalEvaluator.RestoreContext(PrevContext);
            }
          } finally {
            // Definition.Unlock runs after the evaluator work whether initialization succeeded or
            // failed.
            result.Definition.Unlock();
          }
        } finally {
          FConfigManager.EndRead();
        }
      } catch (Exception E) {
        Exception Error = E;
        // The result is cleared before HandleException, so if that call returns, the caller gets
        // null rather than a partly prepared job.
        result = null;
        HandleException(Error, 93);
      }
      return result;
    }

    /// <summary>
    /// Runs a job's routine under an exclusive job lock, then records the run time. Errors go to
    /// HandleException with code 94 and are not rethrown here.
    /// </summary>
    public void ExecuteJob(TEDBJob Job) {
      CheckLoggedIn(edbstring.FormatString("EXECUTE JOB %s", new string[] {Job.Name}));
      try {
        FLockManager.LockObject(Job, TEDBLockType.ltExclusive, -1);
        try {
          LogEvent(0, 94, 0, edbstring.FormatString("Job: %s Description: %s", new string[] {Job.Name, Job.Description}));
          TEDBLocalExprEvaluator LocalEvaluator = FEvaluator;
          TEDBEvaluatorContext PrevContext = LocalEvaluator.NewContext(Context);
          try {
            TEDBEvaluatorContext EvaluatorContext = LocalEvaluator.Context;
            EvaluatorContext.SetDatabaseManager(FConfigDatabaseManager);
            TEDBJobRoutine JobRoutine = Job.Definition;
            try {
              // Reset runs on the same tokens in the finally, so the routine's evaluation state is
              // cleared even when it throws.
              LocalEvaluator.EvaluateRoutine(JobRoutine.Tokens);
            } finally {
              LocalEvaluator.Reset(JobRoutine.Tokens);
            }
            // LastRun is only written after the routine returns without an exception, in its own
            // short configuration update.
            FConfigManager.BeginUpdate();
            try {
              Job.LastRun = edbdatetime.CurrentTimeStamp(false);
              FConfigManager.EndUpdate();
            } catch (Exception) {
              FConfigManager.CancelUpdate();
              throw;
            }
          } finally {
            LocalEvaluator.RestoreContext(PrevContext);
          }
        } finally {
          FLockManager.UnlockObject(Job, TEDBLockType.ltExclusive);
        }
      } catch (Exception E) {
        Exception Error = E;
        HandleException(Error, 94);
      }
    }

    /// <summary>
    /// Selects the store used for files; an empty or null name skips the lookup and clears the
    /// selection. A non-empty name must resolve for the current user before FFilesStore changes.
    /// </summary>
    public void SetFilesStore([In]string StoreName) {
      FConfigManager.BeginRead();
      try {
        if (!string.IsNullOrEmpty(StoreName)) {
          FConfig.Stores.FindByName(StoreName, FCurrentUser, true);
        }
        FFilesStore = StoreName;
        TEDBBaseTable LocalTable;
        TEDBLocalDatabaseManager DatabaseManager = FConfigDatabaseManager;
        LocalTable = (object)DatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("Files", true) as TEDBBaseTable;
        // Clears the loaded flag of the Files table in the configuration database's default schema
        // after the store selection changes.
        LocalTable.TableLoaded = false;
        SetStatus("files store");
      } finally {
        FConfigManager.EndRead();
      }
    }

    /// <summary>
    /// Starts a store creation: opens a configuration update and returns a new, named store with a
    /// fresh lock slot and default privileges. The update stays open until EndCreateStore or
    /// CancelCreateStore.
    /// </summary>
    public TEDBStore BeginCreateStore([In]string NewStoreName) {
      CheckLoggedIn(edbstring.FormatString("CREATE STORE %s", new string[] {NewStoreName}));
      CheckAdministrator(edbstring.FormatString("CREATE STORE %s", new string[] {NewStoreName}));
      CheckNotReadOnly(edbstring.FormatString("CREATE STORE %s", new string[] {NewStoreName}));
      FConfigManager.BeginUpdate();
      TEDBStore NewStore = (object)FConfig.Stores.GetNewObject() as TEDBStore;
      NewStore.Name = NewStoreName;
      NewStore.LockSlot = FConfig.GetNewStoreLockSlot();
      NewStore.GrantDefaultPrivileges();
      CreateStatus(0, NewStore);
      return NewStore;
    }

    public void EndCreateStore(TEDBStore NewStore) {
      // The store joins the configuration collection only here, just before the update opened in
      // BeginCreateStore is committed.
      FConfig.Stores.Add(NewStore);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewStore);
    }

    /// <summary>
    /// Raises the cancel status, frees the store object only when its Position is -1, and cancels
    /// the open update.
    /// </summary>
    public void CancelCreateStore(TEDBStore NewStore) {
      CreateStatus(1, NewStore);
      if ((NewStore.Position == -1)) {
        object StoreObject = NewStore;
        edbcommon.FreeAndNil(ref StoreObject);
        // Only the local parameter is cleared; the caller's reference is not changed.
        NewStore = StoreObject as TEDBStore;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Opens a configuration update, finds the store and takes an exclusive lock on it, returning
    /// with both still held for EndAlterStore or CancelAlterStore.
    /// </summary>
    public TEDBStore BeginAlterStore([In]string ExistingStoreName) {
      CheckLoggedIn(edbstring.FormatString("ALTER STORE %s", new string[] {ExistingStoreName}));
      CheckAdministrator(edbstring.FormatString("ALTER STORE %s", new string[] {ExistingStoreName}));
      CheckNotReadOnly(edbstring.FormatString("ALTER STORE %s", new string[] {ExistingStoreName}));
      FConfigManager.BeginUpdate();
      TEDBStore LocalStore = default;
      try {
        LocalStore = (object)FConfig.Stores.FindByName(ExistingStoreName, true) as TEDBStore;
        AlterStatus(0, LocalStore, "");
        FLockManager.LockObject(LocalStore, TEDBLockType.ltExclusive, -1);
      } catch (Exception) {
        // If the lookup fails, LocalStore is still null, so CancelAlterStore skips the unlock and
        // status and only cancels the update.
        CancelAlterStore(LocalStore);
        throw;
      }
      return LocalStore;
    }

    public void EndAlterStore(TEDBStore ExistingStore) {
      // The lock is released before the commit; AlterStatus 2 is raised last.
      FLockManager.UnlockObject(ExistingStore, TEDBLockType.ltExclusive);
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingStore, "");
    }

    public void CancelAlterStore(TEDBStore ExistingStore) {
      if ((ExistingStore != null)) {
        FLockManager.UnlockObject(ExistingStore, TEDBLockType.ltExclusive);
        AlterStatus(1, ExistingStore, "");
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Opens a store manager for a store visible to the current user with the given lock type. With
    /// LocalOnly set, a store whose StoreType is 2 is rejected through RemoteStoreError. Errors
    /// pass to HandleException with code 38 and are then rethrown.
    /// </summary>
    public override TEDBStoreManager OpenStore([In]string StoreName, TEDBLockType StoreLockType = TEDBLockType.ltShared, bool LocalOnly = false) {
      TEDBStoreManager result = default;
      try {
        CheckLoggedIn(edbstring.FormatString("OPEN STORE %s", new string[] {StoreName}));
        TEDBConfigManager LocalConfigManager = FConfigManager;
        LocalConfigManager.BeginRead();
        try {
          TEDBStore Store = (object)FConfig.Stores.FindByName(StoreName, FCurrentUser, true) as TEDBStore;
          if (LocalOnly && (Store.StoreType == 2)) {
            RemoteStoreError(Store);
          }
          result = GetStoreManager(Store);
          result.Open(StoreLockType);
        } finally {
          LocalConfigManager.EndRead();
        }
      } catch (Exception E) {
        Exception Error = E;
        HandleException(Error, 38);
        throw;
      }
      return result;
    }

    public override void CloseStore(ref TEDBStoreManager StoreManagerToClose) {
      base.CloseStore(ref StoreManagerToClose);
      // Clears the caller's variable after the base close.
      StoreManagerToClose = null;
    }

    /// <summary>
    /// Drops a store inside a configuration update: the store manager drops its data (or keeps the
    /// contents when KeepContents is true), the manager is removed, the store leaves the collection
    /// and the update is committed.
    /// </summary>
    public void DropStore([In]string StoreName, bool KeepContents = false) {
      CheckLoggedIn(edbstring.FormatString("DROP STORE %s", new string[] {StoreName}));
      CheckAdministrator(edbstring.FormatString("DROP STORE %s", new string[] {StoreName}));
      CheckNotReadOnly(edbstring.FormatString("DROP STORE %s", new string[] {StoreName}));
      TEDBConfigManager LocalConfigManager = FConfigManager;
      LocalConfigManager.BeginUpdate();
      try {
        TEDBStore Store = (object)FConfig.Stores.FindByName(StoreName, true) as TEDBStore;
        try {
          DropStatus(0, Store);
          try {
            if (!SystemUser(null)) {
              Store.CheckSystemObject();
            }
            TEDBLocalStoreManager StoreManager = GetStoreManager(Store);
            StoreManager.Drop(KeepContents);
            RemoveStoreManager(Store);
            FConfig.Stores.Remove(Store);
            LocalConfigManager.EndUpdate();
            // Status 2 is raised only after the commit; any failure in the block raises status 1
            // and rethrows to the outer CancelUpdate.
            DropStatus(2, Store);
          } catch (Exception) {
            DropStatus(1, Store);
            throw;
          }
        } finally {
          // The store object is freed only when its Removed flag is set, on both the success and
          // failure paths.
          if (Store.Removed) {
            object StoreObject = Store;
            edbcommon.FreeAndNil(ref StoreObject);
            Store = StoreObject as TEDBStore;
          }
        }
      } catch (Exception) {
        LocalConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Renames a store inside a configuration update after CheckRename validates the new name
    /// against the collection.
    /// </summary>
    public void RenameStore([In]string ExistingStoreName, [In]string NewStoreName) {
      CheckLoggedIn(edbstring.FormatString("RENAME STORE %s TO %s", new string[] {ExistingStoreName, NewStoreName}));
      CheckAdministrator(edbstring.FormatString("RENAME STORE %s TO %s", new string[] {ExistingStoreName, NewStoreName}));
      CheckNotReadOnly(edbstring.FormatString("RENAME STORE %s TO %s", new string[] {ExistingStoreName, NewStoreName}));
      TEDBConfigManager LocalConfigManager = FConfigManager;
      LocalConfigManager.BeginUpdate();
      try {
        TEDBStore Store = (object)FConfig.Stores.FindByName(ExistingStoreName, true) as TEDBStore;
        RenameStatus(0, Store);
        try {
          if (!SystemUser(null)) {
            Store.CheckSystemObject();
          }
          FConfig.Stores.CheckRename(Store, NewStoreName);
          Store.Name = NewStoreName;
          // Name and InternalName are both set to the new name, so neither keeps the old value.
          Store.InternalName = NewStoreName;
          LocalConfigManager.EndUpdate();
          RenameStatus(2, Store);
        } catch (Exception) {
          RenameStatus(1, Store);
          throw;
        }
      } catch (Exception) {
        LocalConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Copies a file within one store, or between two stores when DestStoreName is given and
    /// differs from SourceStoreName (compared with SameString). Each store manager is opened with
    /// lock type 1 and closed in a finally.
    /// </summary>
    public void CopyStoreFile([In]string SourceStoreName, [In]string SourceFileName, [In]string DestFileName, [In] string DestStoreName = "") {
      TEDBLocalStoreManager SourceStoreManager = (object)OpenStore(SourceStoreName, (TEDBLockType)1, false) as TEDBLocalStoreManager;
      try {
        if (string.IsNullOrEmpty(DestStoreName) || edbstring.SameString(SourceStoreName, DestStoreName)) {
          // For a copy within one store, privilege 4 is checked on the source store and the
          // manager copies the file itself.
          CheckPrivilege(SourceStoreManager.Store, 4, edbstring.FormatString("COPY FILE %s TO %s", new string[] {SourceFileName, DestFileName}));
          SourceStoreManager.CopyFile(SourceFileName, DestFileName);
        } else {
          TEDBLocalStoreManager DestStoreManager = (object)OpenStore(DestStoreName, (TEDBLockType)1, false) as TEDBLocalStoreManager;
          try {
            // For a cross-store copy, privilege 4 is checked only on the destination store.
            CheckPrivilege(DestStoreManager.Store, 4, edbstring.FormatString("COPY FILE %s TO %s", new string[] {SourceFileName, DestFileName}));
            bool CopyFlag = true;
            CopyFileStatus(0, SourceStoreManager.Store, SourceFileName);
            try {
              StartProgress();
              try {
                TEDBMemoryStream ReadStream = new TEDBMemoryStream(FSettings.CharacterSet);
                try {
                  // The buffer is sized to one 65536-byte chunk, the same count passed to each
                  // ReadFile below.
                  ReadStream.Size = 65536L;
                  long SourceFileSize = SourceStoreManager.BeginReadFile(SourceFileName);
                  long TotalBytesRead = 0L;
                  try {
                    DestStoreManager.BeginWriteFile(DestFileName);
                    try {
                      // The loop stops when every byte has been read or the progress check returns
                      // false. For a 150000-byte file the chunks are 65536, 65536 and 18928 bytes,
                      // reporting 44, 87 and 100 percent. A zero-byte source skips the loop, so
                      // there is no division by zero, and an empty file is written.
                      while ((CopyFlag && TotalBytesRead < SourceFileSize)) {
                        ReadStream.Position = 0;
                        int BytesRead = SourceStoreManager.ReadFile(ReadStream, 65536);
                        // A zero-byte read before the expected size is reached raises
                        // StoreReadError instead of looping forever.
                        if ((BytesRead == 0)) {
                          StoreReadError(SourceStoreManager.Store, SourceFileName);
                        }
                        TotalBytesRead = TotalBytesRead + BytesRead;
                        CopyFlag = CheckProgressInterval((int)Math.Round((double)TotalBytesRead / (double)SourceFileSize * (double)100));
                        // The position is rewound so WriteFile takes the chunk from its start; a
                        // short write raises StoreWriteError.
                        ReadStream.Position = 0;
                        int BytesWritten = DestStoreManager.WriteFile(ReadStream, BytesRead);
                        if ((BytesWritten != BytesRead)) {
                          StoreWriteError(DestStoreManager.Store, DestFileName);
                        }
                      }
                      // When progress cancelled the copy, the partial destination file is
                      // cancelled rather than ended.
                      if (CopyFlag) {
                        DestStoreManager.EndWriteFile();
                      } else {
                        DestStoreManager.CancelWriteFile();
                      }
                    } catch (Exception) {
                      DestStoreManager.CancelWriteFile();
                      throw;
                    }
                    // The source read is ended only after the destination write is finished or
                    // cancelled; an exception cancels both in order.
                    SourceStoreManager.EndReadFile();
                  } catch (Exception) {
                    SourceStoreManager.CancelReadFile();
                    throw;
                  }
                } finally {
                  object StreamObject = ReadStream;
                  edbcommon.FreeAndNil(ref StreamObject);
                  ReadStream = StreamObject as TEDBMemoryStream;
                }
              } finally {
                EndProgress();
              }
              // A cancelled copy raises status 1 even though no exception occurred.
              if (CopyFlag) {
                CopyFileStatus(2, SourceStoreManager.Store, SourceFileName);
              } else {
                CopyFileStatus(1, SourceStoreManager.Store, SourceFileName);
              }
            } catch (Exception) {
              CopyFileStatus(1, SourceStoreManager.Store, SourceFileName);
              throw;
            }
          } finally {
            DestStoreManager.Close(false);
          }
        }
      } finally {
        SourceStoreManager.Close(false);
      }
    }

    /// <summary>
    /// Renames a file in a store after checking privilege 5, raising rename-file status 0, then 2
    /// on success or 1 on failure.
    /// </summary>
    public void RenameStoreFile([In]string StoreName, [In]string FileName, [In]string NewFileName) {
      TEDBLocalStoreManager StoreManager = (object)OpenStore(StoreName, (TEDBLockType)(1), false) as TEDBLocalStoreManager;
      try {
        CheckPrivilege(StoreManager.Store, 5, edbstring.FormatString("RENAME FILE %s IN STORE %s TO %s", new string[] {FileName, StoreName, NewFileName}));
        RenameFileStatus(0, StoreManager.Store, FileName);
        try {
          StoreManager.RenameFile(FileName, NewFileName);
          RenameFileStatus(2, StoreManager.Store, FileName);
        } catch (Exception) {
          RenameFileStatus(1, StoreManager.Store, FileName);
          throw;
        }
      } finally {
        StoreManager.Close(false);
      }
    }

    /// <summary>
    /// Deletes a file from a store after checking privilege 6, with the same 0/2/1 status sequence
    /// as the rename.
    /// </summary>
    public void DeleteStoreFile([In]string StoreName, [In]string FileName) {
      TEDBLocalStoreManager StoreManager = (object)OpenStore(StoreName, (TEDBLockType)(1), false) as TEDBLocalStoreManager;
      try {
        CheckPrivilege(StoreManager.Store, 6, edbstring.FormatString("DELETE FILE %s", new string[] {FileName}));
        DeleteFileStatus(0, StoreManager.Store, FileName);
        try {
          StoreManager.DeleteFile(FileName);
          DeleteFileStatus(2, StoreManager.Store, FileName);
        } catch (Exception) {
          DeleteFileStatus(1, StoreManager.Store, FileName);
          throw;
        }
      } finally {
        StoreManager.Close(false);
      }
    }

    /// <summary>
    /// Starts a module creation: opens a configuration update and returns a new, named module with
    /// a fresh lock slot. Unlike stores, no default privileges are granted here. The update stays
    /// open until EndCreateModule or CancelCreateModule.
    /// </summary>
    public TEDBModule BeginCreateModule([In]string NewModuleName) {
      CheckLoggedIn(edbstring.FormatString("CREATE MODULE %s", new string[] {NewModuleName}));
      CheckAdministrator(edbstring.FormatString("CREATE MODULE %s", new string[] {NewModuleName}));
      CheckNotReadOnly(edbstring.FormatString("CREATE MODULE %s", new string[] {NewModuleName}));
      FConfigManager.BeginUpdate();
      TEDBModule NewModule = (object)FConfig.Modules.GetNewObject() as TEDBModule;
      NewModule.Name = NewModuleName;
      NewModule.LockSlot = FConfig.GetNewModuleLockSlot();
      CreateStatus(0, NewModule);
      return NewModule;
    }

    /// <summary>
    /// Adds the module to the collection, commits the update and raises status 2.
    /// </summary>
    public void EndCreateModule(TEDBModule NewModule) {
      FConfig.Modules.Add(NewModule);
      FConfigManager.EndUpdate();
      CreateStatus(2, NewModule);
    }

    /// <summary>
    /// Raises the cancel status, frees the module only when its Position is -1, and cancels the
    /// update.
    /// </summary>
    public void CancelCreateModule(TEDBModule NewModule) {
      CreateStatus(1, NewModule);
      if ((NewModule.Position == -1)) {
        object ModuleObject = NewModule;
        edbcommon.FreeAndNil(ref ModuleObject);
        NewModule = ModuleObject as TEDBModule;
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Drops a module inside a configuration update. Its dependencies are dropped and then checked
    /// under an exclusive lock, and it is removed from the collection only after the lock is
    /// released.
    /// </summary>
    public void DropModule([In]string ModuleName) {
      CheckLoggedIn(edbstring.FormatString("DROP MODULE %s", new string[] {ModuleName}));
      CheckAdministrator(edbstring.FormatString("DROP MODULE %s", new string[] {ModuleName}));
      CheckNotReadOnly(edbstring.FormatString("DROP MODULE %s", new string[] {ModuleName}));
      TEDBConfigManager LocalConfigManager = FConfigManager;
      LocalConfigManager.BeginUpdate();
      try {
        TEDBModule Module = (object)FConfig.Modules.FindByName(ModuleName, true) as TEDBModule;
        try {
          DropStatus(0, Module);
          try {
            // Unlike DropStore, the system-object check runs for every user, including the system
            // user.
            Module.CheckSystemObject();
            FLockManager.LockObject(Module, TEDBLockType.ltExclusive, -1);
            try {
              Module.DropDependencies();
              Module.CheckDependencies("dropped");
            } finally {
              FLockManager.UnlockObject(Module, TEDBLockType.ltExclusive);
            }
            FConfig.Modules.Remove(Module);
            LocalConfigManager.EndUpdate();
            DropStatus(2, Module);
          } catch (Exception) {
            DropStatus(1, Module);
            throw;
          }
        } finally {
          // As with stores, the module object is freed only when Removed is set.
          if (Module.Removed) {
            object ModuleObject = Module;
            edbcommon.FreeAndNil(ref ModuleObject);
            Module = ModuleObject as TEDBModule;
          }
        }
      } catch (Exception) {
        LocalConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Renames a module: after the system-object and CheckRename checks, dependencies are altered
    /// to the new name under an exclusive lock, and then Name is changed.
    /// </summary>
    public void RenameModule([In]string ExistingModuleName, [In]string NewModuleName) {
      CheckLoggedIn(edbstring.FormatString("RENAME MODULE %s TO %s", new string[] {ExistingModuleName, NewModuleName}));
      CheckAdministrator(edbstring.FormatString("RENAME MODULE %s TO %s", new string[] {ExistingModuleName, NewModuleName}));
      CheckNotReadOnly(edbstring.FormatString("RENAME MODULE %s TO %s", new string[] {ExistingModuleName, NewModuleName}));
      TEDBConfigManager LocalConfigManager = FConfigManager;
      LocalConfigManager.BeginUpdate();
      try {
        TEDBModule Module = (object)FConfig.Modules.FindByName(ExistingModuleName, true) as TEDBModule;
        RenameStatus(0, Module);
        try {
          Module.CheckSystemObject();
          FConfig.Modules.CheckRename(Module, NewModuleName);
          FLockManager.LockObject(Module, TEDBLockType.ltExclusive, -1);
          try {
            // Dependencies are updated before Name changes, so they are altered while the module
            // still has its old name.
            Module.AlterDependencies(NewModuleName);
            Module.Name = NewModuleName;
          } finally {
            FLockManager.UnlockObject(Module, TEDBLockType.ltExclusive);
          }
          LocalConfigManager.EndUpdate();
          RenameStatus(2, Module);
        } catch (Exception) {
          RenameStatus(1, Module);
          throw;
        }
      } catch (Exception) {
        LocalConfigManager.CancelUpdate();
        throw;
      }
    }

    /// <summary>
    /// Works the same way as BeginAlterStore for modules, returning the module locked exclusively
    /// inside an open configuration update.
    /// </summary>
    public TEDBModule BeginAlterModule([In]string ExistingModuleName) {
      CheckLoggedIn(edbstring.FormatString("ALTER MODULE %s", new string[] {ExistingModuleName}));
      CheckAdministrator(edbstring.FormatString("ALTER MODULE %s", new string[] {ExistingModuleName}));
      CheckNotReadOnly(edbstring.FormatString("ALTER MODULE %s", new string[] {ExistingModuleName}));
      FConfigManager.BeginUpdate();
      TEDBModule LocalModule = default;
      try {
        LocalModule = (object)FConfig.Modules.FindByName(ExistingModuleName, true) as TEDBModule;
        AlterStatus(0, LocalModule, "");
        FLockManager.LockObject(LocalModule, TEDBLockType.ltExclusive, -1);
      } catch (Exception) {
        CancelAlterModule(LocalModule);
        throw;
      }
      return LocalModule;
    }

    /// <summary>
    /// Releases the lock, commits the update and raises alter status 2.
    /// </summary>
    public void EndAlterModule(TEDBModule ExistingModule) {
      FLockManager.UnlockObject(ExistingModule, TEDBLockType.ltExclusive);
      FConfigManager.EndUpdate();
      AlterStatus(2, ExistingModule, "");
    }

    /// <summary>
    /// A null module, from a failed lookup, skips the unlock and status and only cancels the
    /// update.
    /// </summary>
    public void CancelAlterModule(TEDBModule ExistingModule) {
      if ((ExistingModule != null)) {
        FLockManager.UnlockObject(ExistingModule, TEDBLockType.ltExclusive);
        AlterStatus(1, ExistingModule, "");
      }
      FConfigManager.CancelUpdate();
    }

    /// <summary>
    /// Opens a configuration update and returns a new, named text filter, leaving the update open
    /// for the caller to commit or cancel. No lock slot is assigned, unlike stores and modules.
    /// </summary>
    public TEDBTextFilter BeginCreateTextFilter([In]string NewTextFilterName) {
      CheckLoggedIn(edbstring.FormatString("CREATE TEXT FILTER %s", new string[] {NewTextFilterName}));
      CheckAdministrator(edbstring.FormatString("CREATE TEXT FILTER %s", new string[] {NewTextFilterName}));
      CheckNotReadOnly(edbstring.FormatString("CREATE TEXT FILTER %s", new string[] {NewTextFilterName}));
      FConfigManager.BeginUpdate();
      TEDBTextFilter NewTextFilter = (object)FConfig.TextFilters.GetNewObject() as TEDBTextFilter;
      NewTextFilter.Name = NewTextFilterName;
      CreateStatus(0, NewTextFilter);
      return NewTextFilter;
    }
  }
}
