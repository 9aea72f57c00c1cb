/*
 * Runs table maintenance (empty, repair, verify, optimize) for a local database. It also handles
 * the catalog side of creating, altering, renaming and dropping views, and of creating or altering
 * indexes. Most operations follow one order: first CheckOpened, CheckNotReadOnly and usually
 * CheckNotInTransaction with a formatted statement text, then a catalog lock (BeginRead for
 * maintenance, BeginUpdate for catalog changes), then the lookup, privilege and system-object
 * checks, and finally a table or view manager opened or locked around the work. Progress goes to
 * FSessionManager through a status call carrying 0 before the work, 2 on success and 1 on failure
 * or exception. The Begin methods for views and indexes leave the catalog update open on success,
 * and the caller must follow with the matching End or Cancel method to close it.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using System;
    using System.Runtime.CompilerServices;
    using Evberel.TelriTia.Data.Engine.Units;

    public partial class TEDBLocalDatabaseManager: TEDBDatabaseManager
    {
        /// <summary>
        /// Empties the named table through its table manager. When IgnoreConstraints is true, the
        /// caller must pass the administrator check instead of the table privilege check with code
        /// 3, and the flag is also forwarded to Empty.
        /// </summary>
        public void EmptyTable(string ExistingTableName, bool IgnoreConstraints = false)
        {
            TEDBBaseTable LTable = default(TEDBBaseTable);
            TEDBTableManager LTableManager = default(TEDBTableManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.EmptyTable
            CheckOpened(edbstring.FormatString("EMPTY TABLE %s", new System.String[] { ExistingTableName }));
            CheckNotReadOnly(edbstring.FormatString("EMPTY TABLE %s", new System.String[] { ExistingTableName }));
            // The lookup and the status-0 report both run before the try block, so a missing table
            // raises without any EmptyStatus call at all.
            LTable = ((TEDBBaseTable)(FCatalog.FindTable(FCatalog.DefaultSchema, ExistingTableName, FSessionManager.CurrentUser, true, true)));
            FSessionManager.EmptyStatus(0, LTable);
            try
            {
                // Session-temporary tables skip both the transaction check and the privilege
                // check, so for them EMPTY TABLE is accepted inside a transaction and without a
                // privilege.
                if (!LTable.TemporaryForSession)
                {
                    CheckNotInTransaction(edbstring.FormatString("EMPTY TABLE %s", new System.String[] { ExistingTableName }));
                    if (IgnoreConstraints)
                        FSessionManager.CheckAdministrator(edbstring.FormatString("EMPTY TABLE %s", new System.String[] { LTable.Name }));
                    else
                        FSessionManager.CheckPrivilege(LTable, 3, edbstring.FormatString("EMPTY TABLE %s", new System.String[] { LTable.Name }));
                }
                // A session for which SystemUser(null) is true bypasses CheckSystemObject; every
                // other session has the object checked. The same test recurs throughout this file.
                if (!FSessionManager.SystemUser(null))
                    LTable.CheckSystemObject();
                // A shared open is used here, while RepairTable and OptimizeTable open their
                // managers with ltExclusive.
                LTableManager = ((TEDBTableManager)(FTableManagers.Open(LTable, TEDBLockType.ltShared)));
                try
                {
                    // Empty's boolean result picks the final report: true gives status 2 and false
                    // gives 1. The manager is closed in the finally either way.
                    if (LTableManager.Empty(IgnoreConstraints))
                        FSessionManager.EmptyStatus(2, LTable);
                    else
                        FSessionManager.EmptyStatus(1, LTable);
                }
                finally
                {
                    LTableManager.Close(false, true, true);
                }
            }
            catch (System.Exception E)
            {
                // Stores the exception in the shared aps field, unwrapping it to the originally
                // thrown object when the runtime wrapped a non-Exception throw in
                // RuntimeWrappedException. It then reports status 1 and rethrows with a bare
                // throw, so the original stack is kept. Every handler in this file starts with
                // this same assignment.
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                FSessionManager.EmptyStatus(1, LTable);
                throw;
            }
        }

        /// <summary>
        /// Repairs the named table while the catalog is held for reading. The method returns
        /// whatever Verify writes into its ref argument, which starts as false; Verify's own return
        /// value only chooses which status is reported.
        /// </summary>
        public bool RepairTable(string TableName, bool StructureOnly = false)
        {
            TEDBBaseTable LTable = default(TEDBBaseTable);
            TEDBCatalogManager LCatalogManager = default(TEDBCatalogManager);
            TEDBTableManager LTableManager = default(TEDBTableManager);
            bool Result = false;
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.RepairTable
            CheckOpened(edbstring.FormatString("REPAIR TABLE %s", new System.String[] { TableName }));
            CheckNotReadOnly(edbstring.FormatString("REPAIR TABLE %s", new System.String[] { TableName }));
            CheckNotInTransaction(edbstring.FormatString("REPAIR TABLE %s", new System.String[] { TableName }));
            LCatalogManager = CatalogManager;
            LCatalogManager.BeginRead();
            try
            {
                // The lookup runs after BeginRead, inside the try, so a missing table still
                // reaches the EndRead in the outer finally.
                LTable = ((TEDBBaseTable)(LCatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true)));
                // The privilege is checked against the database object with code 7, not against
                // the table; VerifyTable and OptimizeTable use the same code.
                FSessionManager.CheckPrivilege(FDatabase, 7, edbstring.FormatString("REPAIR TABLE %s", new System.String[] { LTable.Name }));
                if (!FSessionManager.SystemUser(null))
                    LTable.CheckSystemObject();
                // StartRepair is paired with EndRepair in a finally, so the table leaves repair
                // mode even when opening the manager or Verify throws.
                LTable.StartRepair();
                try
                {
                    // Repair takes an exclusive table lock, whereas VerifyTable uses a shared open
                    // plus an ltRead object lock.
                    LTableManager = ((TEDBTableManager)(FTableManagers.Open(LTable, TEDBLockType.ltExclusive)));
                    try
                    {
                        FSessionManager.VerifyStatus(0, LTable, "");
                        try
                        {
                            // The true second argument separates this call from the one in
                            // VerifyTable, which passes false; StructureOnly is forwarded
                            // unchanged.
                            if (LTableManager.Verify(ref Result, true, StructureOnly))
                                FSessionManager.VerifyStatus(2, LTable, "");
                            else
                                FSessionManager.VerifyStatus(1, LTable, "");
                        }
                        catch (System.Exception E)
                        {
                            Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                            FSessionManager.VerifyStatus(1, LTable, "");
                            throw;
                        }
                    }
                    finally
                    {
                        // The nesting fixes the cleanup order: the manager closes first, then
                        // EndRepair runs, then EndRead releases the catalog.
                        LTableManager.Close(false, true, true);
                    }
                }
                finally
                {
                    LTable.EndRepair();
                }
            }
            finally
            {
                LCatalogManager.EndRead();
            }
            return Result;
        }

        /// <summary>
        /// Verifies the named table under the same catalog read lock, privilege code and status
        /// handling as RepairTable. The return value is the ref result from Verify, which stays
        /// false unless Verify sets it.
        /// </summary>
        public bool VerifyTable(string TableName, bool StructureOnly = false)
        {
            TEDBBaseTable LTable = default(TEDBBaseTable);
            TEDBTableManager LTableManager = default(TEDBTableManager);
            TEDBCatalogManager LCatalogManager = default(TEDBCatalogManager);
            bool Result = false;
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.VerifyTable
            CheckOpened(edbstring.FormatString("VERIFY TABLE %s", new System.String[] { TableName }));
            CheckNotReadOnly(edbstring.FormatString("VERIFY TABLE %s", new System.String[] { TableName }));
            CheckNotInTransaction(edbstring.FormatString("VERIFY TABLE %s", new System.String[] { TableName }));
            LCatalogManager = CatalogManager;
            LCatalogManager.BeginRead();
            try
            {
                LTable = ((TEDBBaseTable)(LCatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true)));
                FSessionManager.CheckPrivilege(FDatabase, 7, edbstring.FormatString("VERIFY TABLE %s", new System.String[] { LTable.Name }));
                if (!FSessionManager.SystemUser(null))
                    LTable.CheckSystemObject();
                // The open is shared, and the ltRead object lock is taken only around Verify. That
                // lock is released in its own finally before the manager is closed.
                LTableManager = ((TEDBTableManager)(FTableManagers.Open(LTable, TEDBLockType.ltShared)));
                try
                {
                    FSessionManager.VerifyStatus(0, LTable, "");
                    try
                    {
                        LTableManager.LockObject(TEDBLockType.ltRead);
                        try
                        {
                            // Passing false for the second argument distinguishes this call from
                            // RepairTable. Status 2 or 1 follows Verify's return value, and an
                            // exception reports 1 in the handler below.
                            if (LTableManager.Verify(ref Result, false, StructureOnly))
                                FSessionManager.VerifyStatus(2, LTable, "");
                            else
                                FSessionManager.VerifyStatus(1, LTable, "");
                        }
                        finally
                        {
                            LTableManager.UnlockObject(TEDBLockType.ltRead);
                        }
                    }
                    catch (System.Exception E)
                    {
                        Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                        FSessionManager.VerifyStatus(1, LTable, "");
                        throw;
                    }
                }
                finally
                {
                    LTableManager.Close(false, true, true);
                }
            }
            finally
            {
                LCatalogManager.EndRead();
            }
            return Result;
        }

        /// <summary>
        /// Rebuilds the named table into a maintenance table using the chosen index, then renames
        /// that copy onto the original name. A backup of the original files is kept unless
        /// BackupFiles is false. The whole operation runs under a catalog read lock.
        /// </summary>
        public void OptimizeTable(string TableName, string IndexName = "", bool BackupFiles = true)
        {
            TEDBBaseTable LTable = default(TEDBBaseTable);
            TEDBBaseTable LMaintenanceTable = default(TEDBBaseTable);
            TEDBTableManager LTableManager = default(TEDBTableManager);
            TEDBTableManager LMaintenanceTableManager = default(TEDBTableManager);
            TEDBCatalogManager LCatalogManager = default(TEDBCatalogManager);
            TEDBIndex LIndex = default(TEDBIndex);
            bool OptimizeSuccessful = false;
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.OptimizeTable
            CheckOpened(edbstring.FormatString("OPTIMIZE TABLE %s", new System.String[] { TableName }));
            CheckNotReadOnly(edbstring.FormatString("OPTIMIZE TABLE %s", new System.String[] { TableName }));
            CheckNotInTransaction(edbstring.FormatString("OPTIMIZE TABLE %s", new System.String[] { TableName }));
            LCatalogManager = CatalogManager;
            LCatalogManager.BeginRead();
            try
            {
                LTable = ((TEDBBaseTable)(LCatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true)));
                // When asp reports 0 for IndexName against the empty default, the primary-key
                // index is taken through GetIndexNumberForType. Any other name is looked up with
                // FindByName.
                if (Borland.Delphi.Units.System.asp(IndexName, "") == 0)
                    LIndex = LTable.Indexes[LTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey)];
                else
                    LIndex = ((TEDBIndex)(LTable.Indexes.FindByName(IndexName, true)));
                FSessionManager.CheckPrivilege(FDatabase, 7, edbstring.FormatString("OPTIMIZE TABLE %s", new System.String[] { LTable.Name }));
                if (!FSessionManager.SystemUser(null))
                    LTable.CheckSystemObject();
                // The maintenance table is built from LTable and receives the original's checksum
                // before either manager is opened.
                LMaintenanceTable = CreateMaintenanceTable(LTable);
                LMaintenanceTable.AssignCheckSum(LTable.CheckSum);
                try
                {
                    // Both tables are opened exclusively, the original first, and both stay locked
                    // while Optimize runs.
                    LTableManager = ((TEDBTableManager)(FTableManagers.Open(LTable, TEDBLockType.ltExclusive)));
                    try
                    {
                        LMaintenanceTableManager = ((TEDBTableManager)(FTableManagers.Open(LMaintenanceTable, TEDBLockType.ltExclusive)));
                        try
                        {
                            // The flag is reset just before Optimize so that, if Optimize throws,
                            // the finally below takes the failure branch. In that branch the
                            // maintenance table is dropped, status 1 is reported, and the
                            // exception then continues outward.
                            OptimizeSuccessful = false;
                            FSessionManager.OptimizeStatus(0, LTable);
                            try
                            {
                                OptimizeSuccessful = LTableManager.Optimize(LMaintenanceTableManager, LIndex);
                            }
                            finally
                            {
                                // Both managers are closed before any file operation. Only after
                                // that is the backup made and the maintenance table renamed.
                                LTableManager.Close(false, true, true);
                                LMaintenanceTableManager.Close(false, true, true);
                                if (OptimizeSuccessful)
                                {
                                    // The backup of the original is made before the rename, so the
                                    // handler below can restore from it if the rename fails.
                                    LTableManager.CreateBackupCopy(true, true, true, true, true, false);
                                    try
                                    {
                                        // The maintenance table takes the original table's name,
                                        // and FCatalog.Reset runs only after that rename has
                                        // succeeded.
                                        LMaintenanceTableManager.Rename(LTable.Name, true, true, true, true);
                                        LCatalogManager.FCatalog.Reset();
                                    }
                                    catch (System.Exception E)
                                    {
                                        Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                                        // After a failed rename, the original is restored from the
                                        // backup and the backup is then dropped, regardless of
                                        // BackupFiles. Status 1 is reported and the exception
                                        // rethrown.
                                        LTableManager.RestoreBackupCopy(true, true, true, true, true);
                                        LTableManager.DropBackupCopy(true, true, true, true);
                                        FSessionManager.OptimizeStatus(1, LTable);
                                        throw;
                                    }
                                    // After a successful swap the backup copy stays by default;
                                    // passing BackupFiles as false drops it before status 2 is
                                    // reported.
                                    if (!BackupFiles)
                                        LTableManager.DropBackupCopy(true, true, true, true);
                                    FSessionManager.OptimizeStatus(2, LTable);
                                }
                                else
                                {
                                    // When Optimize returned false or threw, the maintenance table
                                    // is dropped and no backup or rename takes place.
                                    LMaintenanceTableManager.Drop(false);
                                    FSessionManager.OptimizeStatus(1, LTable);
                                }
                            }
                        }
                        finally
                        {
                            // Whatever the outcome, the maintenance table's manager entry is
                            // removed here, and the table object is then passed to
                            // RemoveTemporaryTable. EndRead on the catalog runs last.
                            FTableManagers.Remove(LMaintenanceTable);
                        }
                    }
                    finally
                    {
                        LTableManager.Close(false, true, true);
                    }
                }
                finally
                {
                    RemoveTemporaryTable(ref LMaintenanceTable);
                }
            }
            finally
            {
                LCatalogManager.EndRead();
            }
        }

        /// <summary>
        /// Starts CREATE VIEW. All checks run before BeginUpdate, so a failed check leaves no
        /// update open. On success the method returns with the catalog update still open, and the
        /// caller must follow with EndCreateView, which adds the view to Views, or with
        /// CancelCreateView.
        /// </summary>
        public TEDBView BeginCreateView(string NewViewName)
        {
            TEDBView Result = default(TEDBView);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.BeginCreateView
            CheckOpened(edbstring.FormatString("CREATE VIEW %s", new System.String[] { NewViewName }));
            CheckNotReadOnly(edbstring.FormatString("CREATE VIEW %s", new System.String[] { NewViewName }));
            CheckNotInTransaction(edbstring.FormatString("CREATE VIEW %s", new System.String[] { NewViewName }));
            // Privilege code 4 is checked on the database object, and CheckSystemObject is
            // likewise applied to FDatabase rather than to a view.
            FSessionManager.CheckPrivilege(FDatabase, 4, edbstring.FormatString("CREATE VIEW %s", new System.String[] { NewViewName }));
            if (!FSessionManager.SystemUser(null))
                FDatabase.CheckSystemObject();
            FCatalogManager.BeginUpdate();
            Result = ((TEDBView)(FCatalog.DefaultSchema.Views.GetNewObject(FSessionManager.CurrentUser)));
            Result.Name = NewViewName;
            // The new view gets its lock slot from the catalog here, before it is added to any
            // collection.
            Result.LockSlot = FCatalog.GetNewVirtualTableLockSlot();
            Result.GrantDefaultPrivileges();
            // Status 0 is reported with the unfinished view; EndCreateView later reports 2 and
            // CancelCreateView reports 1 for the same object.
            FSessionManager.CreateStatus(0, Result);
            return Result;
        }

        /// <summary>
        /// Adds the view to the default schema's Views, ends the update that BeginCreateView
        /// opened, and reports status 2. No checks are repeated here, so this relies on
        /// BeginCreateView having succeeded.
        /// </summary>
        public void EndCreateView(TEDBView NewView)
        {
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.EndCreateView
            FCatalog.DefaultSchema.Views.Add(NewView);
            FCatalogManager.EndUpdate();
            FSessionManager.CreateStatus(2, NewView);
        }

        public void CancelCreateView(TEDBView NewView)
        {
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.CancelCreateView
            FSessionManager.CreateStatus(1, NewView);
            // Status 1 is reported first, while the object still exists. Only a view whose
            // Position is still -1 is passed to FreeAndNil; a view with any other Position is not
            // touched before the update is cancelled.
            if (NewView.Position == -1)
            {
                // The view goes through an object-typed local because a ref argument must match
                // the parameter type exactly. Whatever FreeAndNil leaves in LObject is cast back
                // into the parameter, which changes only this method's copy, not the caller's
                // variable.
                object LObject = NewView;
                edbcommon.FreeAndNil(ref LObject);
                NewView = LObject as TEDBView;
            }
            FCatalogManager.CancelUpdate();
        }

        /// <summary>
        /// Starts ALTER VIEW by opening a catalog update, finding the view and taking an exclusive
        /// lock on its view manager. On success, the update and the lock both stay held until
        /// EndAlterView or CancelAlterView releases them.
        /// </summary>
        public TEDBView BeginAlterView(string ExistingViewName)
        {
            TEDBView Result = default(TEDBView);
            TEDBViewManager LViewManager = default(TEDBViewManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.BeginAlterView
            CheckOpened(edbstring.FormatString("ALTER VIEW %s", new System.String[] { ExistingViewName }));
            CheckNotReadOnly(edbstring.FormatString("ALTER VIEW %s", new System.String[] { ExistingViewName }));
            CheckNotInTransaction(edbstring.FormatString("ALTER VIEW %s", new System.String[] { ExistingViewName }));
            FCatalogManager.BeginUpdate();
            // Result is cleared before the try, so if FindByName fails CancelAlterView receives
            // null; it then skips the unlock and the status report and only cancels the update.
            Result = null;
            try
            {
                Result = ((TEDBView)(FCatalog.DefaultSchema.Views.FindByName(ExistingViewName, true)));
                FSessionManager.AlterStatus(0, Result, "");
                // Status 0 is reported before the privilege check with code 5 on the database. A
                // refused privilege therefore still gets the status-1 report from CancelAlterView.
                FSessionManager.CheckPrivilege(FDatabase, 5, edbstring.FormatString("ALTER VIEW %s", new System.String[] { Result.Name }));
                // Get with true is used in every view path here; with false, as in
                // RemoveTemporaryView, it can return null.
                LViewManager = ((TEDBViewManager)(FViewManagers.Get(Result, true)));
                LViewManager.LockObject(TEDBLockType.ltExclusive);
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                // The failure is handed to CancelAlterView, which releases the lock and update
                // state before the exception is rethrown.
                CancelAlterView(Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Releases the exclusive view lock taken by BeginAlterView, ends the catalog update and
        /// reports status 2. The manager is fetched again with Get rather than kept from the Begin
        /// call.
        /// </summary>
        public void EndAlterView(TEDBView ExistingView)
        {
            TEDBViewManager LViewManager = default(TEDBViewManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.EndAlterView
            LViewManager = ((TEDBViewManager)(FViewManagers.Get(ExistingView, true)));
            LViewManager.UnlockObject(TEDBLockType.ltExclusive);
            FCatalogManager.EndUpdate();
            FSessionManager.AlterStatus(2, ExistingView, "");
        }

        /// <summary>
        /// Undoes BeginAlterView. For a null view only the catalog update is cancelled; otherwise
        /// the exclusive lock is released and status 1 reported first.
        /// </summary>
        public void CancelAlterView(TEDBView ExistingView)
        {
            TEDBViewManager LViewManager = default(TEDBViewManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.CancelAlterView
            if (ExistingView != null)
            {
                LViewManager = ((TEDBViewManager)(FViewManagers.Get(ExistingView, true)));
                LViewManager.UnlockObject(TEDBLockType.ltExclusive);
                FSessionManager.AlterStatus(1, ExistingView, "");
            }
            FCatalogManager.CancelUpdate();
        }

        /// <summary>
        /// Drops a view under a catalog update. The outer handler cancels the update on any
        /// exception, the inner handler reports status 1, and the finally frees the view object
        /// only when its Removed flag is set.
        /// </summary>
        public void DropView(string ViewName)
        {
            TEDBCatalogManager LCatalogManager = default(TEDBCatalogManager);
            TEDBViewManager LViewManager = default(TEDBViewManager);
            TEDBView LView = default(TEDBView);
            object LObject = default(object);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.DropView
            CheckOpened(edbstring.FormatString("DROP VIEW %s", new System.String[] { ViewName }));
            CheckNotReadOnly(edbstring.FormatString("DROP VIEW %s", new System.String[] { ViewName }));
            CheckNotInTransaction(edbstring.FormatString("DROP VIEW %s", new System.String[] { ViewName }));
            LCatalogManager = FCatalogManager;
            LCatalogManager.BeginUpdate();
            try
            {
                // The lookup passes the current user. A failure here skips the status calls and
                // the finally, and goes straight to the outer handler, which cancels the update.
                LView = ((TEDBView)(LCatalogManager.FCatalog.DefaultSchema.Views.FindByName(ViewName, FSessionManager.CurrentUser, true)));
                try
                {
                    FSessionManager.DropStatus(0, LView);
                    try
                    {
                        // Session-temporary views skip the privilege check with code 6, but the
                        // system-object and dependency checks below apply to them too.
                        if (!LView.TemporaryForSession)
                            FSessionManager.CheckPrivilege(FDatabase, 6, edbstring.FormatString("DROP VIEW %s", new System.String[] { ViewName }));
                        if (!FSessionManager.SystemUser(null))
                            LView.CheckSystemObject();
                        // CheckDependencies runs before the lock is taken, so if it raises,
                        // nothing has been removed and the update is cancelled by the outer
                        // handler.
                        LView.CheckDependencies("dropped");
                        LViewManager = ((TEDBViewManager)(FViewManagers.Get(LView, true)));
                        LViewManager.LockObject(TEDBLockType.ltExclusive);
                        try
                        {
                            // TemporaryForSession chooses whether the view leaves TemporaryViews
                            // or Views. The exclusive lock around this is released in the finally
                            // even if Remove throws.
                            if (LView.TemporaryForSession)
                                LCatalogManager.FCatalog.DefaultSchema.TemporaryViews.Remove(LView);
                            else
                                LCatalogManager.FCatalog.DefaultSchema.Views.Remove(LView);
                        }
                        finally
                        {
                            LViewManager.UnlockObject(TEDBLockType.ltExclusive);
                        }
                        // The manager entry is dropped and the update ended only after the view
                        // has left its list; status 2 follows.
                        FViewManagers.Remove(LView);
                        LCatalogManager.EndUpdate();
                        FSessionManager.DropStatus(2, LView);
                    }
                    catch (System.Exception E)
                    {
                        Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                        FSessionManager.DropStatus(1, LView);
                        throw;
                    }
                }
                finally
                {
                    // The object is handed to FreeAndNil only when LView.Removed is true;
                    // otherwise it is left as is. The object-typed local serves the same ref-type
                    // rule as in CancelCreateView.
                    if (LView.Removed)
                    {
                        LObject = LView;
                        edbcommon.FreeAndNil(ref LObject);
                        LView = LObject as TEDBView;
                    }
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                LCatalogManager.CancelUpdate();
                throw;
            }
        }

        /// <summary>
        /// Its only effect is clearing TableLoaded on the information-schema table named
        /// TemporaryViews, found with FindByName and the true flag.
        /// </summary>
        public void AddTemporaryView(TEDBView NewView)
        {
            TEDBBaseTable TemporaryViewsTable = default(TEDBBaseTable);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.AddTemporaryView
            TemporaryViewsTable = ((TEDBBaseTable)(FCatalog.InformationSchema.Tables.FindByName("TemporaryViews", true)));
            TemporaryViewsTable.TableLoaded = false;
        }

        /// <summary>
        /// Removes a temporary view only when it is not in use. If a view manager exists, its
        /// UseCount must be 0, and then both the manager entry and the catalog entry go. A view
        /// with no manager yet is removed from the catalog directly. A view with a non-zero
        /// UseCount is left untouched and no error is raised, and a null view does nothing.
        /// </summary>
        public void RemoveTemporaryView(ref TEDBView ExistingView)
        {
            TEDBViewManager LViewManager = default(TEDBViewManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.RemoveTemporaryView
            if (ExistingView != null)
            {
                // Check to see if the View is being used
                LViewManager = ((TEDBViewManager)(FViewManagers.Get(ExistingView, false)));
                if (LViewManager != null)
                {
                    // If the view is not being used, delete it
                    if (LViewManager.UseCount == 0)
                    {
                        FViewManagers.Remove(ExistingView);
                        RemoveTemporaryViewFromCatalog(ExistingView);
                    }
                }
                else
                // If the view has not yet been opened, remove it from the catalog
                    RemoveTemporaryViewFromCatalog(ExistingView);
            }
        }

        /// <summary>
        /// Drops every session-temporary view in the default schema, from the last entry down to
        /// the first. Each view is deleted under its exclusive view lock, its manager entry is
        /// removed and the object is passed to FreeAndNil. No catalog update, privilege check or
        /// system-object check is made here. Example: with 3 views, index takes 2, 1 and 0 and the
        /// loop stops at -1; an empty list starts at -1 and skips the loop.
        /// </summary>
        public void DropAllTemporaryViews()
        {
            int index = default(int);
            TEDBViewManager ViewManager = default(TEDBViewManager);
            TEDBSchema Schema = default(TEDBSchema);
            TEDBView View = default(TEDBView);
            TEDBCatalogManager CatalogManager = default(TEDBCatalogManager);
            object ViewObject = default(object);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.DropAllTemporaryViews
            CatalogManager = FCatalogManager;
            Schema = CatalogManager.FCatalog.DefaultSchema;
            index = (Schema.TemporaryViews.Count - 1);
            if (index >= 0)
            {
                do
                {
                    View = Schema.TemporaryViews[index];
                    ViewManager = ((TEDBViewManager)(FViewManagers.Get(View, true)));
                    ViewManager.LockObject(TEDBLockType.ltExclusive);
                    try
                    {
                        // Deletion uses the view's own Position rather than the loop index, and
                        // the exclusive lock is released in the finally even if Delete throws.
                        Schema.TemporaryViews.Delete(View.Position);
                    }
                    finally
                    {
                        ViewManager.UnlockObject(TEDBLockType.ltExclusive);
                    }
                    FViewManagers.Remove(View);
                    // The view is freed through an object-typed local because of the exact-type
                    // rule for ref arguments.
                    ViewObject = View;
                    edbcommon.FreeAndNil(ref ViewObject);
                    View = ViewObject as TEDBView;
                    index--;
                } while (index != -1);
            }
        }

        /// <summary>
        /// Renames a view under a catalog update, with the same two-level handling as DropView: the
        /// inner handler reports status 1 and the outer one cancels the update.
        /// </summary>
        public void RenameView(string ExistingViewName, string NewViewName)
        {
            TEDBView LView = default(TEDBView);
            TEDBCatalogManager LCatalogManager = default(TEDBCatalogManager);
            TEDBViewManager LViewManager = default(TEDBViewManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.RenameView
            CheckOpened(edbstring.FormatString("RENAME VIEW %s TO %s", new System.String[] { ExistingViewName, NewViewName }));
            CheckNotReadOnly(edbstring.FormatString("RENAME VIEW %s TO %s", new System.String[] { ExistingViewName, NewViewName }));
            CheckNotInTransaction(edbstring.FormatString("RENAME VIEW %s TO %s", new System.String[] { ExistingViewName, NewViewName }));
            LCatalogManager = FCatalogManager;
            LCatalogManager.BeginUpdate();
            try
            {
                LView = ((TEDBView)(LCatalogManager.FCatalog.DefaultSchema.Views.FindByName(ExistingViewName, FSessionManager.CurrentUser, true)));
                FSessionManager.RenameStatus(0, LView);
                try
                {
                    // Privilege code 5 is checked only for views that are not session-temporary.
                    if (!LView.TemporaryForSession)
                        FSessionManager.CheckPrivilege(FDatabase, 5, edbstring.FormatString("RENAME VIEW %s TO %s", new System.String[] { ExistingViewName, NewViewName }));
                    if (!FSessionManager.SystemUser(null))
                        LView.CheckSystemObject();
                    // CheckRename validates the new name against Views before any lock or change,
                    // so a rejected name leaves the view and the catalog unchanged.
                    LCatalogManager.FCatalog.DefaultSchema.Views.CheckRename(LView, NewViewName);
                    LViewManager = ((TEDBViewManager)(FViewManagers.Get(LView, true)));
                    LViewManager.LockObject(TEDBLockType.ltExclusive);
                    try
                    {
                        // Name always changes, but InternalName follows only for views that are
                        // not session-temporary, so a session-temporary view keeps its previous
                        // InternalName.
                        LView.Name = NewViewName;
                        if (!LView.TemporaryForSession)
                            LView.InternalName = NewViewName;
                    }
                    finally
                    {
                        LViewManager.UnlockObject(TEDBLockType.ltExclusive);
                    }
                    // EndUpdate runs only after the view lock is released; status 2 follows it.
                    LCatalogManager.EndUpdate();
                    FSessionManager.RenameStatus(2, LView);
                }
                catch (System.Exception E)
                {
                    Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                    FSessionManager.RenameStatus(1, LView);
                    throw;
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                LCatalogManager.CancelUpdate();
                throw;
            }
        }

        /// <summary>
        /// Starts CREATE INDEX. It resolves the table into ExistingTable, a ref parameter the
        /// caller must pass on to the End or Cancel method, creates a new named index from that
        /// table's Indexes, and returns with the catalog update still open.
        /// </summary>
        public TEDBIndex BeginCreateIndex(string TableName, ref TEDBVirtualTable ExistingTable, string NewIndexName)
        {
            TEDBIndex Result = default(TEDBIndex);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.BeginCreateIndex
            CheckOpened(edbstring.FormatString("CREATE INDEX %s ON %s", new System.String[] { NewIndexName, TableName }));
            CheckNotReadOnly(edbstring.FormatString("CREATE INDEX %s ON %s", new System.String[] { NewIndexName, TableName }));
            FCatalogManager.BeginUpdate();
            // Both outputs are cleared before the try, so CancelCreateIndex in the handler gets
            // null for anything not yet found or created.
            ExistingTable = null;
            Result = null;
            try
            {
                ExistingTable = FCatalog.FindVirtualTable(FCatalog.DefaultSchema, TableName, FSessionManager.CurrentUser, true, true);
                // For a table flagged Temporary or TemporaryForSession, the update begun above is
                // cancelled at once, before the remaining checks run.
                if (ExistingTable.Temporary || ExistingTable.TemporaryForSession)
                    FCatalogManager.CancelUpdate();
                ExistingTable.CheckIndexable();
                if (!FSessionManager.SystemUser(null))
                    ExistingTable.CheckSystemObject();
                // Only tables that are not session-temporary must be outside a transaction and
                // pass privilege code 4, checked on the table itself.
                if (!ExistingTable.TemporaryForSession)
                {
                    CheckNotInTransaction(edbstring.FormatString("CREATE INDEX %s ON %s", new System.String[] { NewIndexName, TableName }));
                    FSessionManager.CheckPrivilege(ExistingTable, 4, edbstring.FormatString("CREATE INDEX %s ON %s", new System.String[] { NewIndexName, TableName }));
                }
                // The new index is only named and reported with status 0 here; EndCreateIndex
                // later adds it to the table's Indexes.
                Result = ((TEDBIndex)(ExistingTable.Indexes.GetNewObject()));
                Result.Name = NewIndexName;
                FSessionManager.CreateStatus(0, Result);
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                // CancelCreateIndex reports status 1 if an index was created, passes it to
                // FreeAndNil while its Position is -1, and cancels the catalog update.
                CancelCreateIndex(ExistingTable, Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Finishes CREATE INDEX. For a base table, the index is added and built under an exclusive
        /// table lock, the checksum refreshed, and the catalog update ended before the table is
        /// written. Other virtual tables only get the index added to the catalog.
        /// </summary>
        public void EndCreateIndex(TEDBVirtualTable ExistingTable, TEDBIndex NewIndex, bool BackupFile = true)
        {
            TEDBTableManager LTableManager = default(TEDBTableManager);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.EndCreateIndex
            if (ExistingTable is TEDBBaseTable)
            {
                LTableManager = ((TEDBTableManager)(FTableManagers.Open(ExistingTable, TEDBLockType.ltExclusive)));
                try
                {
                    ExistingTable.Indexes.Add(NewIndex);
                    // CreateIndex is given the position the index has after Add. A false result
                    // goes to CancelCreateIndex, which reports status 1 and cancels the update
                    // instead of ending it.
                    if (LTableManager.CreateIndex(NewIndex.Position, false))
                    {
                        ((TEDBBaseTable)(ExistingTable)).SetCheckSum();
                        try
                        {
                            // EndUpdate runs before Write. If either throws, the index is restored
                            // from its backup copy, status 1 is reported and the exception is
                            // rethrown.
                            FCatalogManager.EndUpdate();
                            LTableManager.Write(false);
                        }
                        catch (System.Exception E)
                        {
                            Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                            LTableManager.RestoreIndexBackupCopy();
                            FSessionManager.CreateStatus(1, NewIndex);
                            throw;
                        }
                        // The index backup copy is kept unless BackupFile is false, and it is
                        // dropped only after EndUpdate and Write have both succeeded.
                        if (!BackupFile)
                            LTableManager.DropIndexBackupCopy();
                        FSessionManager.CreateStatus(2, NewIndex);
                    }
                    else
                        CancelCreateIndex(ExistingTable, NewIndex);
                }
                finally
                {
                    // The table manager is closed on every path, including the cancel path and a
                    // rethrown exception.
                    LTableManager.Close(false, true, true);
                }
            }
            else
            {
                // For any other kind of virtual table, no table manager is opened: the index is
                // added, the update ended and status 2 reported.
                ExistingTable.Indexes.Add(NewIndex);
                FCatalogManager.EndUpdate();
                FSessionManager.CreateStatus(2, NewIndex);
            }
        }

        /// <summary>
        /// Abandons a CREATE INDEX. With a non-null index it reports status 1 and frees the index
        /// only while its Position is -1. The catalog update is cancelled in every case, including
        /// when NewIndex is null.
        /// </summary>
        public void CancelCreateIndex(TEDBVirtualTable ExistingTable, TEDBIndex NewIndex)
        {
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.CancelCreateIndex
            if (NewIndex != null)
            {
                FSessionManager.CreateStatus(1, NewIndex);
                if (NewIndex.Position == -1)
                {
                    // The object-typed local is needed because a ref argument must match the
                    // parameter type exactly; the cast back changes only this method's copy.
                    object LObject = NewIndex;
                    edbcommon.FreeAndNil(ref LObject);
                    NewIndex = LObject as TEDBIndex;
                }
            }
            FCatalogManager.CancelUpdate();
        }

        /// <summary>
        /// Starts ALTER INDEX by opening a catalog update and finding the table and the named
        /// index. It returns the index object held in the table's Indexes, with the update left
        /// open for the caller to end or cancel.
        /// </summary>
        public TEDBIndex BeginAlterIndex(string TableName, ref TEDBVirtualTable ExistingTable, string ExistingIndexName)
        {
            TEDBIndex Result = default(TEDBIndex);
            TEDBIndex LCatalogIndex = default(TEDBIndex);
            // IMPLEMENTATION FROM: TEDBLocalDatabaseManager.BeginAlterIndex
            CheckOpened(edbstring.FormatString("ALTER INDEX %s ON %s", new System.String[] { ExistingIndexName, TableName }));
            CheckNotReadOnly(edbstring.FormatString("ALTER INDEX %s ON %s", new System.String[] { ExistingIndexName, TableName }));
            FCatalogManager.BeginUpdate();
            // All three references are cleared before the try, so CancelAlterIndex receives null
            // for anything not yet found.
            ExistingTable = null;
            Result = null;
            LCatalogIndex = null;
            try
            {
                // The table is found through Tables.FindByName and cast to TEDBVirtualTable,
                // whereas BeginCreateIndex uses FindVirtualTable.
                ExistingTable = ((TEDBVirtualTable)(FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true)));
                // The transaction check and privilege code 5 apply only to tables that are not
                // session-temporary; the privilege is checked on the table.
                if (!ExistingTable.TemporaryForSession)
                {
                    CheckNotInTransaction(edbstring.FormatString("ALTER INDEX %s ON %s", new System.String[] { ExistingIndexName, TableName }));
                    FSessionManager.CheckPrivilege(ExistingTable, 5, edbstring.FormatString("ALTER INDEX %s ON %s", new System.String[] { ExistingIndexName, TableName }));
                }
                LCatalogIndex = ((TEDBIndex)(ExistingTable.Indexes.FindByName(ExistingIndexName, true)));
                // Here CheckSystemObject is applied to the index rather than to its table.
                if (!FSessionManager.SystemUser(null))
                    LCatalogIndex.CheckSystemObject();
                // Status 0 is reported only after every check has passed, so a failed check
                // reaches CancelAlterIndex without any status-0 report before it.
                FSessionManager.AlterStatus(0, LCatalogIndex, "");
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.aps = ((E is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
                CancelAlterIndex(ExistingTable, LCatalogIndex, ref Result);
                throw;
            }
            return LCatalogIndex;
        }
    }
}
