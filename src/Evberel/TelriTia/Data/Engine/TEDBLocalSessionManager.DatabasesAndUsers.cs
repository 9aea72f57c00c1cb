/*
 * Runs database and user administration commands for a local session. Most commands first check
 * the session state, then hold the config manager's read or update lock while they look up the
 * named object in the configuration. They report progress through a status call: 0 before the
 * work, 2 on success and 1 on failure or exception. Read-locked commands hand the actual work to
 * the database manager from GetDatabaseManager and release the lock in a finally block. Updating
 * commands call EndUpdate on success and CancelUpdate on any exception. The Begin/End/Cancel
 * methods for create and alter keep the update open between calls, so every Begin must be paired
 * with exactly one End or Cancel.
 */
namespace Evberel.TelriTia.Data.Engine {
	using System;
	using Evberel.TelriTia.Data.Engine.Units;

	public partial class TEDBLocalSessionManager : TEDBEngineSessionManager {
		/// <summary>
		/// Unlike the other commands, the lookup here passes FCurrentUser, so the current user is
		/// part of finding the database. The manager comes back already opened with the requested
		/// lock type, which is shared by default.
		/// </summary>
		public override TEDBDatabaseManager OpenDatabase([System.Runtime.InteropServices.In] String DatabaseName, TEDBLockType DatabaseLockType = TEDBLockType.ltShared) {
			TEDBConfigManager vConfigManager = default(TEDBConfigManager);
			TEDBDatabaseManager Result = default(TEDBDatabaseManager);
			TEDBDatabaseContainer vDatabase = default(TEDBDatabaseContainer);
			
			Exception E = null;
			try {
				// The formatted command text is used only as the context for the login check.
				CheckLoggedIn(edbstring.FormatString("OPEN DATABASE %s", new System.String[]{DatabaseName}));
				vConfigManager = FConfigManager;
				vConfigManager.BeginRead();
				try {
					vDatabase = FConfig.Databases.FindByName(DatabaseName, FCurrentUser, true) as TEDBDatabaseContainer;
					Result = GetDatabaseManager(vDatabase);
					// If Open throws, the finally below still releases the read lock, and the
					// exception goes on to the outer catch.
					Result.Open(DatabaseLockType);
				} finally {
					// The read lock covers only the lookup and the open, so the returned manager
					// stays open after the lock is released.
					vConfigManager.EndRead();
				}
			} catch (Exception ex) {
				// The exception is stored in aps before HandleException is called, and the bare
				// throw then rethrows it with its original stack trace, so no Result is returned.
				Borland.Delphi.Units.System.aps = ex;
				E = ex;
				HandleException(E, 33);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Reports the failed alter for ExistingDatabase and throws away the edited copy.
		/// CancelUpdate runs even when ExistingDatabase is null, so it closes the update begun
		/// earlier by the caller in every case.
		/// </summary>
		public void CancelAlterDatabase(TEDBDatabaseContainer ExistingDatabase, ref TEDBDatabaseContainer NewDatabase) {
			if (ExistingDatabase != null) {
				if (NewDatabase != null) {
					{
						// A ref parameter of type object cannot take a TEDBDatabaseContainer
						// variable directly, so the value goes through an object temporary. It is
						// then cast back into the caller's ref variable.
						Object vObject = NewDatabase;
						edbcommon.FreeAndNil(ref vObject);
						NewDatabase = vObject as TEDBDatabaseContainer;
					}
				}
				// Status 1 marks the alter as failed; the empty string is passed as the third
				// status argument.
				AlterStatus(1, ExistingDatabase, "");
			}
			FConfigManager.CancelUpdate();
		}

		public override void CloseDatabase(ref TEDBDatabaseManager DatabaseManagerToClose) {
			try {
				// The finally clears the caller's reference even if the base close throws, so a
				// failed close cannot leave a reference that looks usable.
				base.CloseDatabase(ref DatabaseManagerToClose);
			} finally {
				DatabaseManagerToClose = null;
			}
		}

		/// <summary>
		/// The checks run in a fixed order: login, administrator rights, then the read-only state.
		/// All of them run before the update lock is taken, so a failed check needs no
		/// CancelUpdate.
		/// </summary>
		public void DropDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, Boolean KeepContents = false) {
			CheckLoggedIn(edbstring.FormatString("DROP DATABASE %s", new System.String[]{DatabaseName}));
			CheckAdministrator(edbstring.FormatString("DROP DATABASE %s", new System.String[]{DatabaseName}));
			CheckNotReadOnly(edbstring.FormatString("DROP DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginUpdate();
			try {
				// This lookup does not pass the current user, unlike OpenDatabase.
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				try {
					DropStatus(0, vDatabase);
					try {
						// The system-object check is skipped when SystemUser(null) is true, so
						// only non-system sessions are refused for system databases.
						if (!SystemUser(null)) {
							vDatabase.CheckSystemObject();
						}
						// The database contents are dropped first, then its manager is removed,
						// then the container is removed from the configuration, and only then is
						// the update committed. If Drop throws, the configuration list is left as
						// it was and the outer catch cancels the update.
						var vDatabaseManager = GetDatabaseManager(vDatabase);
						// KeepContents is passed straight to the manager's Drop; it defaults to
						// false.
						vDatabaseManager.Drop(KeepContents);
						RemoveDatabaseManager(vDatabase);
						FConfig.Databases.Remove(vDatabase);
						vConfigManager.EndUpdate();
						DropStatus(2, vDatabase);
					} catch (Exception E) {
						Borland.Delphi.Units.System.aps = E;
						DropStatus(1, vDatabase);
						throw;
					}
				} finally {
					// The container is freed only when Removed is set, that is, after it has left
					// the configuration list. On an earlier failure it stays in the list and is
					// not freed.
					if (vDatabase.Removed) {
						object vObject = vDatabase;
						edbcommon.FreeAndNil(ref vObject);
						vDatabase = vObject as TEDBDatabaseContainer;
					}
				}
			} catch (Exception E) {
				Borland.Delphi.Units.System.aps = E;
				// The inner catch has already reported status 1; this catch only cancels the
				// pending update before rethrowing.
				vConfigManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Follows the same check order and update pattern as DropDatabase, but it only changes the
		/// name and touches no database contents.
		/// </summary>
		public void RenameDatabase([System.Runtime.InteropServices.In] System.String ExistingDatabaseName, [System.Runtime.InteropServices.In] System.String NewDatabaseName) {
			CheckLoggedIn(edbstring.FormatString("RENAME DATABASE %s TO %s", new System.String[]{ExistingDatabaseName, NewDatabaseName}));
			CheckAdministrator(edbstring.FormatString("RENAME DATABASE %s TO %s", new System.String[]{ExistingDatabaseName, NewDatabaseName}));
			CheckNotReadOnly(edbstring.FormatString("RENAME DATABASE %s TO %s", new System.String[]{ExistingDatabaseName, NewDatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginUpdate();
			try {
				var vDatabase = FConfig.Databases.FindByName(ExistingDatabaseName, true) as TEDBDatabaseContainer;
				RenameStatus(0, vDatabase);
				try {
					if (!SystemUser(null)) {
						vDatabase.CheckSystemObject();
					}
					// CheckRename validates the new name against the database list before anything
					// is changed. If it throws, both names stay as they were and the update is
					// cancelled.
					FConfig.Databases.CheckRename(vDatabase, NewDatabaseName);
					vDatabase.Name = NewDatabaseName;
					// Name and InternalName are both set to the same new name.
					vDatabase.InternalName = NewDatabaseName;
					vConfigManager.EndUpdate();
					RenameStatus(2, vDatabase);
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					RenameStatus(1, vDatabase);
					throw;
				}
			} catch (Exception E) {
				Borland.Delphi.Units.System.aps = E;
				vConfigManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Runs under a read lock only, since the configuration is not changed. The boolean from
		/// the manager's Backup picks status 2 or 1; an exception also gives status 1 and is then
		/// rethrown. Compression defaults to 6.
		/// </summary>
		public void BackupDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String BackupName, [System.Runtime.InteropServices.In] System.String StoreName, [System.Runtime.InteropServices.In] System.String[] TablesToBackup, [System.Runtime.InteropServices.In] System.String BackupDescription = "", int BackupCompression = 6, Boolean BackupCatalog = true, Boolean BackupCatalogOnly = false, Boolean BackupUpdates = true) {
			CheckLoggedIn(edbstring.FormatString("BACKUP DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				BackupStatus(0, vDatabase);
				try {
					// The system-object check here has no system-user exemption, unlike drop and
					// rename.
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					if (vDatabaseManager.Backup(BackupName, StoreName, TablesToBackup, BackupDescription, BackupCompression, BackupCatalog, BackupCatalogOnly, BackupUpdates)) {
						BackupStatus(2, vDatabase);
					} else {
						BackupStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					BackupStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// A null or empty StoreName skips the store lookup and is stored as is. A non-empty name
		/// must first be found for the current user, otherwise the store value is not changed. No
		/// login check is made here.
		/// </summary>
		public void SetBackupsStore([System.Runtime.InteropServices.In] System.String StoreName) {
			FConfigManager.BeginRead();
			try {
				if (!System.String.IsNullOrEmpty(StoreName)) {
					FConfig.Stores.FindByName(StoreName, FCurrentUser, true);
				}
				FBackupsStore = StoreName;
				TEDBBaseTable vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("Backups", true) as TEDBBaseTable);
				// Clearing TableLoaded on the config table "Backups" makes it load again from the
				// new store the next time it is read.
				vTable.TableLoaded = false;
				SetStatus("backups store");
			} finally {
				FConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Follows the same read-locked pattern as BackupDatabase. Success is decided by the
		/// manager's Restore result, and an exception is reported as status 1 before it is
		/// rethrown.
		/// </summary>
		public void RestoreDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String BackupName, [System.Runtime.InteropServices.In] System.String StoreName, [System.Runtime.InteropServices.In] String[] TablesToRestore, Boolean RestoreCatalog = true, Boolean RestoreCatalogOnly = false, Boolean ResetPublishedTables = false) {
			CheckLoggedIn(edbstring.FormatString("RESTORE DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				RestoreStatus(0, vDatabase);
				try {
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					if (vDatabaseManager.Restore(BackupName, StoreName, TablesToRestore, RestoreCatalog, RestoreCatalogOnly, ResetPublishedTables)) {
						RestoreStatus(2, vDatabase);
					} else {
						RestoreStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					RestoreStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Both databases are looked up before status 0 is reported, and both must pass the
		/// system-object check. The comparison runs on the source manager, with the target manager
		/// and the statement terminator, which defaults to '!'.
		/// </summary>
		public void CompareDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String TargetDatabaseName, [System.Runtime.InteropServices.In] Char StatementTerminator = '!') {
			CheckLoggedIn(edbstring.FormatString("COMPARE DATABASE %s TO %s", new System.String[]{DatabaseName, TargetDatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				var vTargetDatabase = FConfig.Databases.FindByName(TargetDatabaseName, true) as TEDBDatabaseContainer;
				CompareStatus(0, vDatabase, vTargetDatabase);
				try {
					vDatabase.CheckSystemObject();
					vTargetDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					var vTargetDatabaseManager = GetDatabaseManager(vTargetDatabase);
					if (vDatabaseManager.Compare(vTargetDatabaseManager, StatementTerminator)) {
						CompareStatus(2, vDatabase, vTargetDatabase);
					} else {
						CompareStatus(1, vDatabase, vTargetDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					CompareStatus(1, vDatabase, vTargetDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Publishing also checks the read-only state, but it still holds only a read lock on the
		/// configuration; the change happens in the database itself.
		/// </summary>
		public void PublishDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] String[] TablesToPublish, int PublishBy) {
			CheckLoggedIn(edbstring.FormatString("PUBLISH DATABASE %s", new System.String[]{DatabaseName}));
			CheckNotReadOnly(edbstring.FormatString("PUBLISH DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				PublishStatus(0, vDatabase);
				try {
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					// PublishBy is passed through unchanged to the manager.
					if (vDatabaseManager.Publish(TablesToPublish, PublishBy)) {
						PublishStatus(2, vDatabase);
					} else {
						PublishStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					PublishStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Mirrors PublishDatabase: login and read-only checks, a read lock, and status from the
		/// manager's Unpublish result.
		/// </summary>
		public void UnpublishDatabase([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String[] TablesToUnpublish) {
			CheckLoggedIn(edbstring.FormatString("UNPUBLISH DATABASE %s", new System.String[]{DatabaseName}));
			CheckNotReadOnly(edbstring.FormatString("UNPUBLISH DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				UnpublishStatus(0, vDatabase);
				try {
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					if (vDatabaseManager.Unpublish(TablesToUnpublish)) {
						UnpublishStatus(2, vDatabase);
					} else {
						UnpublishStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					UnpublishStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Only the login check is made here, with no read-only check, even though RemoveUpdates
		/// defaults to true. Compression defaults to 6, and OnlyIfNotEmpty is handed to the manager
		/// unchanged.
		/// </summary>
		public void SaveDatabaseUpdates([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String UpdatesName, [System.Runtime.InteropServices.In] System.String StoreName, [System.Runtime.InteropServices.In] System.String[] TablesToSave, Boolean RemoveUpdates = true, [System.Runtime.InteropServices.In] System.String UpdatesDescription = "", int UpdatesCompression = 6, Boolean OnlyIfNotEmpty = false) {
			CheckLoggedIn(edbstring.FormatString("SAVE UPDATES TO DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				SaveUpdatesStatus(0, vDatabase);
				try {
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					if (vDatabaseManager.SaveUpdates(UpdatesName, StoreName, TablesToSave, RemoveUpdates, UpdatesDescription, UpdatesCompression, OnlyIfNotEmpty)) {
						SaveUpdatesStatus(2, vDatabase);
					} else {
						SaveUpdatesStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					SaveUpdatesStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Works the same way as SetBackupsStore, but sets FUpdatesStore and marks the "Updates"
		/// config table for reloading.
		/// </summary>
		public void SetUpdatesStore([System.Runtime.InteropServices.In] System.String StoreName) {
			FConfigManager.BeginRead();
			try {
				if (!System.String.IsNullOrEmpty(StoreName)) {
					FConfig.Stores.FindByName(StoreName, FCurrentUser, true);
				}
				FUpdatesStore = StoreName;
				TEDBBaseTable vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("Updates", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				SetStatus("updates store");
			} finally {
				FConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Only the login check is made. IgnoreMissingUpdates and NoTriggers are passed through to
		/// the manager's LoadUpdates.
		/// </summary>
		public void LoadDatabaseUpdates([System.Runtime.InteropServices.In] System.String DatabaseName, [System.Runtime.InteropServices.In] System.String UpdatesName, [System.Runtime.InteropServices.In] System.String StoreName, [System.Runtime.InteropServices.In] System.String[] TablesToLoad, Boolean IgnoreMissingUpdates = false, Boolean NoTriggers = false) {
			CheckLoggedIn(edbstring.FormatString("LOAD UPDATES FOR DATABASE %s", new System.String[]{DatabaseName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginRead();
			try {
				var vDatabase = FConfig.Databases.FindByName(DatabaseName, true) as TEDBDatabaseContainer;
				LoadUpdatesStatus(0, vDatabase);
				try {
					vDatabase.CheckSystemObject();
					var vDatabaseManager = GetDatabaseManager(vDatabase);
					if (vDatabaseManager.LoadUpdates(UpdatesName, StoreName, TablesToLoad, IgnoreMissingUpdates, NoTriggers)) {
						LoadUpdatesStatus(2, vDatabase);
					} else {
						LoadUpdatesStatus(1, vDatabase);
					}
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					LoadUpdatesStatus(1, vDatabase);
					throw;
				}
			} finally {
				vConfigManager.EndRead();
			}
		}

		/// <summary>
		/// The USING values (Parameters, as MIGRATE DATABASE takes them) are assigned to the
		/// migrator's parameters as its module reports them, and those are kept to be set again
		/// on the module each time a migrator table is loaded.
		/// </summary>
		public void SetMigrator([System.Runtime.InteropServices.In] System.String MigratorName, TEDBExprToken Parameters = null) {
			FConfigManager.BeginRead();
			try {
				TEDBMigrator vMigrator = null;
				// An empty or null name leaves vMigrator null and clears the chosen migrator.
				if (!System.String.IsNullOrEmpty(MigratorName)) {
					vMigrator = FConfig.Migrators.FindByName(MigratorName, true) as TEDBMigrator;
				}
				// The stored parameter stream is emptied first, so values from an earlier migrator
				// are not reused. If no arguments follow, it stays empty and SetMigratorParams
				// then does nothing.
				FMigratorParams.Size = 0;
				if ((Parameters != null) && (Parameters.NumArguments > 0)) {
					// The module is opened only while the values are assigned and saved, and the
					// finally closes it even if assignment throws.
					vMigrator.OpenModule();
					try {
						AssignMigratorParams(vMigrator, Parameters);
						vMigrator.ParamValues.Save(FMigratorParams);
					} finally {
						vMigrator.CloseModule();
					}
				}
				FMigrator = MigratorName;
				// All five migrator config tables are marked unloaded, so they load again under
				// the new migrator and parameters.
				TEDBBaseTable vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("MigratorParams", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("MigratorTables", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("MigratorViews", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("MigratorFunctions", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				vTable = (FConfigDatabaseManager.Database.Catalog.DefaultSchema.Tables.FindByName("MigratorProcedures", true) as TEDBBaseTable);
				vTable.TableLoaded = false;
				SetStatus("migrator");
			} finally {
				FConfigManager.EndRead();
			}
		}

		/// <summary>
		/// The migrator's parameters are fetched from its open module first, so that the named
		/// USING values (Parameters, which may be null) can be matched against them. Each value's
		/// expression is evaluated before it is assigned.
		/// </summary>
		internal void AssignMigratorParams(TEDBMigrator Migrator, TEDBExprToken Parameters) {
			// GetParams fills ParamValues from the open module; the names below are looked up in
			// that list.
			Migrator.GetParams();
			if (Parameters != null) {
				for (int i = 0; i < Parameters.NumArguments; i++) {
					// Each argument token holds the parameter name on its left side and the value
					// expression on its right side.
					var vParamValue = Migrator.ParamValues.FindByName(Parameters.ArgumentTokens[i].LeftToken.Name);
					// Evaluate stores the result on the right token, and that Value is read on the
					// next line.
					Evaluator.Evaluate(Parameters.ArgumentTokens[i].RightToken);
					vParamValue.Assign(Parameters.ArgumentTokens[i].RightToken.Value);
				}
			}
		}

		/// <summary>
		/// Sets the parameter values kept by SetMigrator on the migrator's open module, before a
		/// migrator table is loaded from it.
		/// </summary>
		internal void SetMigratorParams(TEDBMigrator Migrator) {
			// Size is above zero only when SetMigrator saved values; otherwise the module keeps
			// its own parameters.
			if (FMigratorParams.Size > 0) {
				// The position is reset so that reading starts at the beginning of the stream,
				// whatever the last write left it at.
				FMigratorParams.Position = 0;
				Migrator.ParamValues.Load(FMigratorParams);
				// SetParams pushes the loaded values into the module; it must come after Load.
				Migrator.SetParams();
			}
		}

		/// <summary>
		/// The update begun here is left open on return. The caller must finish with EndCreateUser
		/// or CancelCreateUser, and until then the new user is not in the users list.
		/// </summary>
		public TEDBUser BeginCreateUser([System.Runtime.InteropServices.In] System.String NewUserName) {
			CheckLoggedIn(edbstring.FormatString("CREATE USER %s", new System.String[]{NewUserName}));
			CheckAdministrator(edbstring.FormatString("CREATE USER %s", new System.String[]{NewUserName}));
			CheckNotReadOnly(edbstring.FormatString("CREATE USER %s", new System.String[]{NewUserName}));
			FConfigManager.BeginUpdate();
			var Result = FConfig.Users.GetNewObject() as TEDBUser;
			Result.Name = NewUserName;
			// The lock slot is reserved from the configuration as the user is created.
			Result.LockSlot = FConfig.GetNewUserLockSlot();
			CreateStatus(0, Result);
			return Result;
		}

		public void EndCreateUser(TEDBUser NewUser) {
			// The user joins the list and is granted the public role, with the current user as
			// grantor, before the update is committed.
			FConfig.Users.Add(NewUser);
			NewUser.GrantRole(FCurrentUser, FConfig.PublicRole);
			FConfigManager.EndUpdate();
			CreateStatus(2, NewUser);
		}

		/// <summary>
		/// Status 1 is reported first. The user object is then freed only if its Position is -1,
		/// and the update is cancelled in every case.
		/// </summary>
		public void CancelCreateUser(TEDBUser NewUser) {
			CreateStatus(1, NewUser);
			if (NewUser.Position == -1) {
				object vObject = NewUser;
				edbcommon.FreeAndNil(ref vObject);
				NewUser = vObject as TEDBUser;
			}
			FConfigManager.CancelUpdate();
		}
		
		/// <summary>
		/// Uses the same check order and free-if-Removed pattern as DropDatabase. Here, however,
		/// the user is locked exclusively while its dependencies are dropped and then checked, and
		/// the lock is released in a finally before the user leaves the list.
		/// </summary>
		public void DropUser([System.Runtime.InteropServices.In] System.String UserName) {
			CheckLoggedIn(edbstring.FormatString("DROP USER %s", new System.String[]{UserName}));
			CheckAdministrator(edbstring.FormatString("DROP USER %s", new System.String[]{UserName}));
			CheckNotReadOnly(edbstring.FormatString("DROP USER %s", new System.String[]{UserName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginUpdate();
			try {
				var vUser = FConfig.Users.FindByName(UserName, true) as TEDBUser;
				try {
					DropStatus(0, vUser);
					try {
						if (!SystemUser(null)) {
							vUser.CheckSystemObject();
						}
						FLockManager.LockObject(vUser, TEDBLockType.ltExclusive, -1);
						try {
							vUser.DropDependencies();
							// CheckDependencies runs after DropDependencies, so any dependency
							// still present stops the drop. The user is then not removed and the
							// update is cancelled.
							vUser.CheckDependencies("dropped");
						} finally {
							FLockManager.UnlockObject(vUser, TEDBLockType.ltExclusive);
						}
						FConfig.Users.Remove(vUser);
						vConfigManager.EndUpdate();
						DropStatus(2, vUser);
					} catch (Exception E) {
						Borland.Delphi.Units.System.aps = E;
						DropStatus(1, vUser);
						throw;
					}
				} finally {
					if (vUser.Removed) {
						object vObject = vUser;
						edbcommon.FreeAndNil(ref vObject);
						vUser = vObject as TEDBUser;
					}
				}
			} catch (Exception E) {
				Borland.Delphi.Units.System.aps = E;
				vConfigManager.CancelUpdate();
				throw;
			}
		}
		
		public void RenameUser([System.Runtime.InteropServices.In] System.String ExistingUserName, [System.Runtime.InteropServices.In] System.String NewUserName) {
			CheckLoggedIn(edbstring.FormatString("RENAME USER %s TO %s", new System.String[]{ExistingUserName, NewUserName}));
			CheckAdministrator(edbstring.FormatString("RENAME USER %s TO %s", new System.String[]{ExistingUserName, NewUserName}));
			CheckNotReadOnly(edbstring.FormatString("RENAME USER %s TO %s", new System.String[]{ExistingUserName, NewUserName}));
			TEDBConfigManager vConfigManager = FConfigManager;
			vConfigManager.BeginUpdate();
			try {
				var vUser = FConfig.Users.FindByName(ExistingUserName, true) as TEDBUser;
				RenameStatus(0, vUser);
				try {
					if (!SystemUser(null)) {
						vUser.CheckSystemObject();
					}
					// The new name is validated before the lock is taken. Dependencies are updated
					// to the new name while the user is locked, before Name itself changes.
					FConfig.Users.CheckRename(vUser, NewUserName);
					FLockManager.LockObject(vUser, TEDBLockType.ltExclusive, -1);
					try {
						vUser.AlterDependencies(NewUserName);
						vUser.Name = NewUserName;
					} finally {
						FLockManager.UnlockObject(vUser, TEDBLockType.ltExclusive);
					}
					vConfigManager.EndUpdate();
					RenameStatus(2, vUser);
				} catch (Exception E) {
					Borland.Delphi.Units.System.aps = E;
					RenameStatus(1, vUser);
					throw;
				}
			} catch (Exception E) {
				Borland.Delphi.Units.System.aps = E;
				vConfigManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Users may alter themselves without administrator rights; altering another user needs
		/// them. The name comparison uses SameString.
		/// </summary>
		public TEDBUser BeginAlterUser([System.Runtime.InteropServices.In] System.String ExistingUserName) {
			CheckLoggedIn(edbstring.FormatString("ALTER USER %s", new System.String[]{ExistingUserName}));
			if (!edbstring.SameString(FCurrentUser.Name, ExistingUserName)) {
				CheckAdministrator(edbstring.FormatString("ALTER USER %s", new System.String[]{ExistingUserName}));
			}
			CheckNotReadOnly(edbstring.FormatString("ALTER USER %s", new System.String[]{ExistingUserName}));
			// From here on the update stays open until EndAlterUser or CancelAlterUser is called.
			FConfigManager.BeginUpdate();
			TEDBUser Result = null;
			try {
				Result = FConfig.Users.FindByName(ExistingUserName, true) as TEDBUser;
				AlterStatus(0, Result, "");
				Result.CheckSystemObject();
				if (!edbstring.SameString(FCurrentUser.Name, Result.Name)) {
					// An exclusive lock is taken only when altering another user. EndAlterUser and
					// CancelAlterUser repeat the same name comparison to decide whether to unlock.
					FLockManager.LockObject(Result, TEDBLockType.ltExclusive, -1);
				}
			} catch (Exception E) {
				Borland.Delphi.Units.System.aps = E;
				// Result may still be null if the lookup failed; CancelAlterUser then only cancels
				// the update.
				CancelAlterUser(Result);
				throw;
			}
			return Result;
		}
		
		public void EndAlterUser(TEDBUser ExistingUser) {
			// The unlock decision uses the user's name at this point, so it must give the same
			// answer as the decision taken in BeginAlterUser.
			if (!edbstring.SameString(FCurrentUser.Name, ExistingUser.Name)) {
				FLockManager.UnlockObject(ExistingUser, TEDBLockType.ltExclusive);
			}
			FConfigManager.EndUpdate();
			AlterStatus(2, ExistingUser, "");
		}
		
		public void CancelAlterUser(TEDBUser ExistingUser) {
			// A null user means no lookup succeeded, so there is nothing to unlock or report; the
			// update is still cancelled.
			if (ExistingUser != null) {
				if (!edbstring.SameString(FCurrentUser.Name, ExistingUser.Name)) {
					FLockManager.UnlockObject(ExistingUser, TEDBLockType.ltExclusive);
				}
				AlterStatus(1, ExistingUser, "");
			}
			FConfigManager.CancelUpdate();
		}
	}
}
