/*
 * Carries out table-level catalog changes for a database on the local system: revoking privileges,
 * creating, altering, dropping and renaming tables, and handling temporary tables. Most public
 * operations follow the same path: they validate the session with checks that each receive the
 * statement text, open a catalog update with BeginUpdate, report status 0 to the session manager,
 * change the catalog and the table files through a TEDBTableManager held under an exclusive lock,
 * then commit with EndUpdate and report status 2. On failure they report status 1 and call
 * CancelUpdate. Creating and altering are split into Begin, End and Cancel calls: Begin opens the
 * catalog update and returns a table object for the caller to fill in, and exactly one of End or
 * Cancel must follow to close it. Temporary tables that are not session-scoped skip the catalog
 * update and status reporting entirely.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Data.Common;
using System.Collections.Generic;
using Evberel.TelriTia.Data.Engine;
using static Evberel.TelriTia.Data.Engine.Units.edbcommon;
using static Evberel.TelriTia.Data.Engine.Units.edbconfig;
using static Evberel.TelriTia.Data.Engine.Units.edbstring;
using static Evberel.TelriTia.Data.Engine.Units.edbdatetime;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// TEDBLocalDatabaseManager is a Database Manager implementation that operates on the local system
    /// </summary>
    public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
    {
        /// <summary>
        /// Removes a privilege from an authorization on a specific object
        /// </summary>
        public void RevokePrivilege([In] string AuthorizationName, [In] string ObjectName, TEDBPrivilegedCatalogObjectType ObjectType, int PrivilegeToRevoke)
        {
            TEDBPrivilegedCatalogObject LPrivilegedObject;
            TEDBCatalogManager LCatalogManager;
            TEDBAuthorization LAuthorization;

            // Each check receives the same statement text, built from the privilege name, the
            // object name and the authorization name.
            CheckOpened(FormatString("REVOKE %s ON %s FROM %s", new string[] { GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName }));
            FSessionManager.CheckAdministrator(FormatString("REVOKE %s ON %s FROM %s", new string[] { GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName }));
            CheckNotReadOnly(FormatString("REVOKE %s ON %s FROM %s", new string[] { GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName }));
            // The config read lock is held for the whole revoke, including the nested catalog
            // update, and the finally below releases it whatever the outcome.
            FSessionManager.ConfigManager.BeginRead();

            try
            {
                LCatalogManager = FCatalogManager;
                // Any exception inside this block reaches the catch below, which calls
                // CancelUpdate before rethrowing, so the update is never left open.
                LCatalogManager.BeginUpdate();
                try
                {
                    LAuthorization = LCatalogManager.FCatalog.Config.Authorizations.FindByName(AuthorizationName, true) as TEDBAuthorization;
                    LPrivilegedObject = null;
                    // Picks the default-schema collection to search according to the object type;
                    // each lookup yields the object whose privileges are changed.
                    switch (ObjectType)
                    {
                        case TEDBPrivilegedCatalogObjectType.otTable:
                            LPrivilegedObject = LCatalogManager.FCatalog.DefaultSchema.Tables.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otView:
                            LPrivilegedObject = LCatalogManager.FCatalog.DefaultSchema.Views.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otProcedure:
                            LPrivilegedObject = LCatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                        case TEDBPrivilegedCatalogObjectType.otFunction:
                            LPrivilegedObject = LCatalogManager.FCatalog.DefaultSchema.Functions.FindByName(ObjectName, true) as TEDBPrivilegedCatalogObject;
                            break;
                    }
                    // Status 0 is reported before any change; status 2 follows success and status
                    // 1 follows failure.
                    FSessionManager.RevokePrivilegeStatus(0, LPrivilegedObject, GetPrivilegeName(PrivilegeToRevoke));

                    try
                    {
                        // System users may revoke privileges on system objects; for anyone else
                        // CheckSystemObject runs first.
                        if (!FSessionManager.SystemUser(null))
                            LPrivilegedObject.CheckSystemObject();

                        // A privilege value of 11 removes every privilege the authorization holds
                        // on the object; any other value removes just that one privilege.
                        if (PrivilegeToRevoke == 11)
                            LPrivilegedObject.RevokeAllPrivileges(LAuthorization);
                        else
                            LPrivilegedObject.RevokePrivilege(LAuthorization, PrivilegeToRevoke);

                        // EndUpdate sits inside the inner try, so if the commit throws, status 1
                        // is still reported and the outer catch still cancels the update.
                        LCatalogManager.EndUpdate();
                        FSessionManager.RevokePrivilegeStatus(2, LPrivilegedObject, GetPrivilegeName(PrivilegeToRevoke));
                    }
                    catch (Exception)
                    {
                        // Reports the failure and rethrows so the outer catch can cancel the
                        // catalog update.
                        FSessionManager.RevokePrivilegeStatus(1, LPrivilegedObject, GetPrivilegeName(PrivilegeToRevoke));
                        throw;
                    }
                }
                catch (Exception)
                {
                    LCatalogManager.CancelUpdate();
                    throw;
                }
            }
            finally
            {
                FSessionManager.ConfigManager.EndRead();
            }
        }

        /// <summary>
        /// Creates a new table in this database manager on the local computer
        /// </summary>
        public TEDBBaseTable BeginCreateTable([In] string NewTableName)
        {
            TEDBBaseTable Result;
            CheckOpened(FormatString("CREATE TABLE %s", new string[] { NewTableName }));
            CheckNotReadOnly(FormatString("CREATE TABLE %s", new string[] { NewTableName }));
            CheckNotInTransaction(FormatString("CREATE TABLE %s", new string[] { NewTableName }));
            // Privilege 4 is checked against the database itself rather than against a table,
            // since the table does not exist yet.
            FSessionManager.CheckPrivilege(FDatabase, 4, FormatString("CREATE TABLE %s", new string[] { NewTableName }));

            if (!FSessionManager.SystemUser(null))
                FDatabase.CheckSystemObject();

            // This catalog update stays open after the method returns; EndCreateTable closes it
            // with EndUpdate, and CancelCreateTable closes it with CancelUpdate.
            FCatalogManager.BeginUpdate();
            // The new table belongs to the current user, and the internal name starts out equal to
            // the visible name.
            Result = FCatalog.DefaultSchema.Tables.GetNewObject(FSessionManager.CurrentUser) as TEDBBaseTable;
            Result.Name = NewTableName;
            Result.InternalName = NewTableName;
            // Each new table is given its own virtual lock slot from the catalog before any
            // privileges are granted.
            Result.LockSlot = FCatalog.GetNewVirtualTableLockSlot();
            Result.GrantDefaultPrivileges();
            // Status 0 here pairs with status 2 in EndCreateTable or status 1 in
            // CancelCreateTable.
            FSessionManager.CreateStatus(0, Result);
            return Result;
        }

        /// <summary>
        /// Completes the creation of a new table in this database manager on the local computer
        /// </summary>
        public void EndCreateTable(TEDBBaseTable NewTable)
        {
            // The table is added to the schema before its checksum is set and before any table
            // manager is requested for it.
            FCatalog.DefaultSchema.Tables.Add(NewTable);
            NewTable.SetCheckSum();
            // The backup copy and the Drop(true) call run before EndUpdate, so an exception here
            // leaves the catalog update open for the caller to cancel.
            TEDBTableManager LTableManager = FTableManagers.Get(NewTable, true) as TEDBTableManager;
            LTableManager.CreateBackupCopy(true, true, true, true, true, false);
            LTableManager.Drop(true);
            FCatalogManager.EndUpdate();
            FSessionManager.CreateStatus(2, NewTable);
            // Records the table whose creation completed last; CancelCreateTable clears this
            // field.
            FLastCreatedTable = NewTable;
        }

        /// <summary>
        /// Aborts the creation of a new table in this database manager on the local computer
        /// </summary>
        public void CancelCreateTable(TEDBBaseTable NewTable)
        {
            FSessionManager.CreateStatus(1, NewTable);

            // Only a table whose Position is still -1 is freed; a table that already has a
            // position is left alone. The assignment back to the parameter affects only this
            // method's copy.
            if (NewTable.Position == -1)
            {
                object LObject = NewTable;
                FreeAndNil(ref LObject);
                NewTable = LObject as TEDBBaseTable;
            }
  
            // Closes the catalog update opened by BeginCreateTable.
            FCatalogManager.CancelUpdate();
            FLastCreatedTable = null;
        }

        /// <summary>
        /// Creates a new temporary table in this database manager on the local computer
        /// </summary>
        public TEDBBaseTable BeginCreateTemporaryTable([In] string TableName, Boolean SessionScope = false)
        {
            TEDBBaseTable Result;
            TEDBLocalSessionManager LSessionManager;
            TEDBSchema LDefaultSchema;

            // Only session-scoped temporary tables go through the opened, read-only and
            // system-object checks; other temporary tables skip them.
            if (SessionScope)
            {
                CheckOpened(FormatString("CREATE TEMPORARY TABLE %s", new string[] { TableName }));
                CheckNotReadOnly(FormatString("CREATE TEMPORARY TABLE %s", new string[] { TableName }));

                if (!FSessionManager.SystemUser(null))
                    FDatabase.CheckSystemObject();
            }

            LSessionManager = FSessionManager;
            LDefaultSchema = FCatalog.DefaultSchema;
            // No catalog update is opened for temporary tables, so the End and Cancel methods
            // below have no update to close.
            Result = LDefaultSchema.TemporaryTables.GetNewObject(LSessionManager.CurrentUser) as TEDBBaseTable;

            if (SessionScope)
                Result.TemporaryForSession = true;
            else            
                Result.Temporary = true;

            // A session-scoped name is used exactly as given, while any other name is made unique
            // within TemporaryTables. An empty or null name is filled in further down.
            if (!string.IsNullOrEmpty(TableName))
            {
                if (SessionScope)
                    Result.Name = TableName;
                else
                    Result.Name = LDefaultSchema.TemporaryTables.GetUniqueName(TableName);
            }

            // The internal name concatenates computer name, process ID, thread ID, tick count and
            // database name before being made unique; for example, "HOST", 120, 7, 5000 and "Main"
            // give "HOST12075000Main".
            Result.InternalName = LDefaultSchema.TemporaryTables.GetUniqueInternalName(LSessionManager.EngineManager.Environment.ComputerName
                + IntToString(LSessionManager.EngineManager.Environment.ProcessID)
                + IntToString(LSessionManager.EngineManager.Environment.ThreadID)
                + IntToString(LSessionManager.EngineManager.Environment.TickCount)
                + Database.Name);

            // With no name supplied, the table takes its generated internal name as its visible
            // name.
            if (string.IsNullOrEmpty(Result.Name))
                Result.Name = Result.InternalName;

            // The parent is set now, but the table is only added to TemporaryTables in
            // EndCreateTemporaryTable.
            Result.Parent = LDefaultSchema.TemporaryTables;
            Result.GrantDefaultPrivileges();

            // Status events are raised only for session-scoped temporary tables, here and in the
            // matching End and Cancel methods.
            if (Result.TemporaryForSession)
                FSessionManager.CreateStatus(0, Result);

            return Result;
        }

        /// <summary>
        /// Completes the creation of a new temporary table in this database manager on the local computer
        /// </summary>
        public void EndCreateTemporaryTable(TEDBBaseTable NewTable)
        {
            FCatalog.DefaultSchema.TemporaryTables.Add(NewTable);

            if (NewTable.TemporaryForSession)
            {
                // Adding a session-scoped table clears the TableLoaded flag of the information
                // schema's TemporaryTables table; DropTable does the same on removal.
                TEDBBaseTable LTemporaryTables = FCatalog.InformationSchema.Tables.FindByName("TemporaryTables", true) as TEDBBaseTable;
                LTemporaryTables.TableLoaded = false;
                FSessionManager.CreateStatus(2, NewTable);
            }
        }

        /// <summary>
        /// Aborts the creation of temporary table in this database manager on the local computer
        /// </summary>
        public void CancelCreateTemporaryTable(TEDBBaseTable NewTable)
        {
            if (NewTable.TemporaryForSession)
                FSessionManager.CreateStatus(1, NewTable);

            // As in CancelCreateTable, only a table whose Position is still -1 is freed.
            if (NewTable.Position == -1)
            {
                object LObject = NewTable;
                FreeAndNil(ref LObject);
                NewTable = LObject as TEDBBaseTable;
            }
        }

        /// <summary>
        /// Removes a temporary table in this database manager on the local computer
        /// </summary>
        public void RemoveTemporaryTable(ref TEDBBaseTable ExistingTable)
        {
            // A null reference is ignored, which lets cancel paths pass a table that was never
            // created.
            if (ExistingTable != null)
            {
                // Deletes by Position, so the table's Position must match its index in
                // TemporaryTables. The ref parameter then hands the caller the value FreeAndNil
                // leaves behind.
                FCatalog.DefaultSchema.TemporaryTables.Delete(ExistingTable.Position);
                object LObject = ExistingTable;
                FreeAndNil(ref LObject);
                ExistingTable = LObject as TEDBBaseTable;
            }
        }

        /// <summary>
        /// Prepares to alter an existing, named table in this database manager on the local computer
        /// </summary>
        public TEDBBaseTable BeginAlterTable([In] string ExistingTableName)
        {
            TEDBBaseTable Result;
            TEDBBaseTable LTempCopy;

            CheckOpened(FormatString("ALTER TABLE %s", new string[] { ExistingTableName }));
            CheckNotReadOnly(FormatString("ALTER TABLE %s", new string[] { ExistingTableName }));
            // The update opened here stays open on success and is closed by EndAlterTable or
            // CancelAlterTable; on any failure in this method, CancelAlterTable closes it at once.
            FCatalogManager.BeginUpdate();

            Result = null;
            LTempCopy = null;

            try
            {
                Result = FCatalog.FindTable(FCatalog.DefaultSchema, ExistingTableName, FSessionManager.CurrentUser, true, true) as TEDBBaseTable;

                // Session-scoped temporary tables may be altered inside a transaction; all other
                // tables may not.
                if (!Result.TemporaryForSession)
                    CheckNotInTransaction(FormatString("ALTER TABLE %s", new string[] { ExistingTableName }));

                // Status 0 is reported before the privilege and system-object checks, so a failed
                // check still produces status 1 through CancelAlterTable.
                FSessionManager.AlterStatus(0, Result, "");
                // The privilege message uses the name stored on the found table rather than the
                // name passed in.
                FSessionManager.CheckPrivilege(FDatabase, 5, FormatString("ALTER TABLE %s", new string[] { Result.Name }));
                Result.CheckSystemObject();
            }
            catch (Exception)
            {
                // Result is null if the lookup failed and LTempCopy is always null here;
                // CancelAlterTable and RemoveTemporaryTable both accept null.
                CancelAlterTable(Result, ref LTempCopy);
                throw;
            }

            return Result;
        }

        /// <summary>
        /// Completes the alteration of an existing, named table in this database manager on the local computer
        /// </summary>
        public void EndAlterTable(TEDBBaseTable ExistingTable, ref TEDBBaseTable NewTable)
        {
            aj LAJ;
            Boolean LOk;
            LAJ = new aj();
            LAJ.ExistingTable = ExistingTable;
            // TempCopied starts false; this method reads it again only in the commit-failure
            // handler, to decide whether RestoreAlterBackupCopy must run.
            LAJ.TempCopied = false;
            // Validate runs before the try below, so an exception from it does not go through
            // CancelAlterTable.
            NewTable.Validate();
            // The alter-state flags captured here decide which path runs: a full or partial
            // rebuild, an in-place update of constraints and identity columns, or a catalog-only
            // change.
            LAJ.TempAlterState = NewTable.AlterState;

            FSessionManager.LogMessage(FormatString("Alteration of the %s %s started at %s", new string[] { LAJ.ExistingTable.TypeName, LAJ.ExistingTable.Name, TimeStampToSQLStr(CurrentTimeStamp(false), true) }));

            try
            {
                LAJ.TempTableManager = FTableManagers.Get(LAJ.ExistingTable, true) as TEDBTableManager;
                // The existing table keeps this exclusive lock through every path below; the
                // finally near the end of the method releases it.
                LAJ.TempTableManager.LockObject(TEDBLockType.ltExclusive);

                try
                {
                    // Rebuild path: both the existing table and the new table are opened, changes
                    // are copied into the new table's files, and the files are swapped only if
                    // every step reported success.
                    if ((LAJ.TempAlterState & TEDBAlterStates.asRebuild) != 0)
                    {
                        LOk = false;
                        LAJ.TempNewTableManager = null;

                        try
                        {
                            LAJ.TempTableManager.Open(true);

                            try
                            {
                                LAJ.TempNewTableManager = FTableManagers.Open(NewTable, TEDBLockType.ltExclusive) as TEDBTableManager;

                                try
                                {
                                    // asRebuildAll hands everything to Alter, so the index,
                                    // key-constraint and published-update steps below run only on
                                    // the partial rebuild path.
                                    if ((LAJ.TempAlterState & TEDBAlterStates.asRebuildAll) != 0)
                                    {
                                        LOk = LAJ.TempTableManager.Alter(LAJ.TempNewTableManager);                                    
                                    }
                                    else
                                    {
                                        if ((LAJ.TempAlterState & TEDBAlterStates.asRebuildRows) != 0)
                                            LOk = LAJ.TempTableManager.AlterRows(LAJ.TempNewTableManager);
                                        else
                                        {
                                            // Check constraints are reapplied only when
                                            // constraints changed, a check constraint was added or
                                            // altered, and the asCheckConstraintDropped bits are
                                            // not all set. For example, asConstraintsAltered plus
                                            // asCheckConstraintAdded with no dropped bits calls
                                            // AlterCheckConstraints.
                                            if ((LAJ.TempAlterState & TEDBAlterStates.asConstraintsAltered) != 0
                                                && ((LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintAdded) != 0
                                                || (LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintAltered) != 0)
                                                && (LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintDropped) != TEDBAlterStates.asCheckConstraintDropped)
                                                LOk = LAJ.TempTableManager.AlterCheckConstraints(NewTable);
                                            else
                                                LOk = true;

                                            if (LOk && (LAJ.TempAlterState & TEDBAlterStates.asIdentityColumnsAltered) != 0)
                                            {
                                                try
                                                {
                                                    LOk = LAJ.TempTableManager.AlterIdentityColumns(NewTable);
                                                }
                                                catch (Exception)
                                                {
                                                    // LOk is cleared before rethrowing so that the
                                                    // finally below sees a failure and drops the new
                                                    // table instead of swapping it in; the same holds
                                                    // for the similar catches further down.
                                                    LOk = false;
                                                    throw;
                                                }
                                            }
                                        }

                                        if (LOk && (LAJ.TempAlterState & TEDBAlterStates.asRebuildIndexes) != 0)
                                        {
                                            try
                                            {
                                                // Indexes are rebuilt when all indexes must be
                                                // rebuilt or when any index was altered or dropped.
                                                if ((LAJ.TempAlterState & TEDBAlterStates.asRebuildAllIndexes) != 0
                                                    || (LAJ.TempAlterState & TEDBAlterStates.asIndexesAltered) != 0
                                                    || (LAJ.TempAlterState & TEDBAlterStates.asIndexesDropped) != 0)
                                                    LOk = LAJ.TempTableManager.AlterIndexes(LAJ.TempNewTableManager);

                                                // Key constraints are redone only after any index
                                                // step succeeded, and only if a key constraint was
                                                // added, altered or dropped.
                                                if (LOk && (LAJ.TempAlterState & TEDBAlterStates.asConstraintsAltered) != 0 && ((LAJ.TempAlterState & TEDBAlterStates.asKeyConstraintAdded) != 0
                                                        || (LAJ.TempAlterState & TEDBAlterStates.asKeyConstraintAltered) != 0 
                                                        || (LAJ.TempAlterState & TEDBAlterStates.asKeyConstraintDropped) != 0))
                                                     LOk = LAJ.TempTableManager.AlterConstraints(LAJ.TempNewTableManager);
                                            }
                                            catch (Exception)
                                            {
                                                LOk = false;
                                                throw;
                                            }
                                        }
                                    
                                        if (LOk && (LAJ.TempAlterState & TEDBAlterStates.asRebuildUpdates) != 0)
                                        {
                                            try
                                            {
                                                LOk = LAJ.TempTableManager.AlterPublishedUpdates(LAJ.TempNewTableManager);
                                            }
                                            catch (Exception)
                                            {
                                                LOk = false;
                                                throw;
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    // The new table's manager is closed before the existing one;
                                    // both closes run even when an alter step throws.
                                    LAJ.TempNewTableManager.Close(false, true, true);
                                }
                            }
                            finally
                            {
                                LAJ.TempTableManager.Close(false, true, false);
                            }
                        }
                        finally
                        {
                            // If LOk is still false, including when a step threw before setting
                            // it, the new table's files are dropped. Otherwise a backup copy is
                            // made, the altered table is renamed into place, and a failure after
                            // the backup restores it.
                            try
                            {
                                if (LOk)
                                {
                                    CreateAlterBackupCopy(ref LAJ);
                                    try
                                    {
                                        RenameAlteredTable(ref LAJ);

                                        // AlterBackupFiles on the new table decides which backup
                                        // is dropped once the rename succeeds.
                                        if (NewTable.AlterBackupFiles)
                                            DropUnrebuiltBackupCopy(ref LAJ);
                                        else
                                            DropAlterBackupCopy(ref LAJ);
                                    }
                                    catch (Exception)
                                    {
                                        RestoreAlterBackupCopy(ref LAJ);
                                        throw;
                                    }
                                }
                                else if (LAJ.TempNewTableManager != null)
                                    LAJ.TempNewTableManager.Drop(false);
                            }
                            finally
                            {
                                // The new table's manager is removed from FTableManagers on every
                                // outcome of the rebuild path.
                                FTableManagers.Remove(NewTable);
                            }
                        }
                    }
                    else if ((LAJ.TempAlterState & TEDBAlterStates.asColumnsAltered) != 0
                        || (LAJ.TempAlterState & TEDBAlterStates.asIdentityColumnsAltered) != 0
                        || ((LAJ.TempAlterState & TEDBAlterStates.asConstraintsAltered) != 0
                        && ((LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintAdded) != 0
                        || (LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintAltered) != 0
                        || (LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintDropped) != 0)))
                    {
                        LAJ.TempTableManager.Open(true);

                        try
                        {
                            // Unlike the rebuild path, this test does not require an added or
                            // altered check constraint; it needs only asConstraintsAltered without
                            // every asCheckConstraintDropped bit set.
                            if ((LAJ.TempAlterState & TEDBAlterStates.asConstraintsAltered) != 0 
                                && (LAJ.TempAlterState & TEDBAlterStates.asCheckConstraintDropped) != TEDBAlterStates.asCheckConstraintDropped)
                                LOk = LAJ.TempTableManager.AlterCheckConstraints(NewTable);
                            else
                                LOk = true;

                            if (LOk && (LAJ.TempAlterState & TEDBAlterStates.asIdentityColumnsAltered) != 0)
                            {
                                try
                                {
                                    LOk = LAJ.TempTableManager.AlterIdentityColumns(NewTable);
                                }
                                catch (Exception)
                                {
                                    LOk = false;
                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            LAJ.TempTableManager.Close(false, true, false);
                        }
                    }
                    else
                        LOk = true;

                    if (LOk)
                    {
                        NewTable.SetCheckSum();
                        // The new checksum is kept in LAJ so that AssignAlteredTableCheckSum can
                        // use it after the catalog commit.
                        LAJ.TempCheckSum = NewTable.CheckSum;
                        // Position and Name are saved because Assign copies the new table's
                        // definition over the existing object; both are put back right after.
                        Int32 LPosition = LAJ.ExistingTable.Position;
                        string LName = LAJ.ExistingTable.Name;

                        NewTable.ResetConstraintTables();
                        NewTable.Decompile();
                        LAJ.ExistingTable.Assign(NewTable, true);
                        LAJ.ExistingTable.AssignCheckSum(NewTable.CheckSum);
                        // The new table's definition now lives in the existing object, so the
                        // temporary object is removed from TemporaryTables and freed.
                        RemoveTemporaryTable(ref NewTable);

                        LAJ.ExistingTable.Position = LPosition;
                        LAJ.ExistingTable.Name = LName;
                        LAJ.ExistingTable.ResetConstraintTables();
                        LAJ.ExistingTable.Decompile();
                        LAJ.ExistingTable.Compile();
                        LAJ.ExistingTable.Validate();
                        LAJ.ExistingTable.DecompileDependentViews();

                        try
                        {
                            FCatalogManager.EndUpdate();
                            AssignAlteredTableCheckSum(ref LAJ);

                            FSessionManager.AlterStatus(2, LAJ.ExistingTable, "");
                        }
                        catch (Exception)
                        {
                            // If the catalog manager is no longer updating when the failure
                            // arrives, the catalog backup copy is restored and dropped. If the
                            // files were swapped, the alter backup is restored as well.
                            if (!FCatalogManager.Updating)
                            {
                                FCatalogManager.RestoreBackupCopy();
                                FCatalogManager.DropBackupCopy();
                            }

                            if (LAJ.TempCopied)
                                RestoreAlterBackupCopy(ref LAJ);
                            throw;
                        }
                    }
                    else
                        CancelAlterTable(LAJ.ExistingTable, ref NewTable);
                }
                finally
                {
                    LAJ.TempTableManager.UnlockObject(TEDBLockType.ltExclusive);
                }
            }
            catch (Exception)
            {
                // Any exception from the alteration cancels it before rethrowing; the finally
                // still logs the end time.
                CancelAlterTable(LAJ.ExistingTable, ref NewTable);
                throw;
            }
            finally
            {
                FSessionManager.LogMessage(FormatString("Alteration of the %s %s ended at %s", new string[] { LAJ.ExistingTable.TypeName, LAJ.ExistingTable.Name, TimeStampToSQLStr(CurrentTimeStamp(false), true) }));
            }
        }

        /// <summary>
        /// Aborts the alteration of an existing, named table in this database manager on the local computer
        /// </summary>
        public void CancelAlterTable(TEDBBaseTable ExistingTable, ref TEDBBaseTable NewTable)
        {
            // ExistingTable may be null when BeginAlterTable failed during lookup; then no status
            // is reported.
            if (ExistingTable != null)
            {
                FSessionManager.AlterStatus(1, ExistingTable, "");
                ExistingTable.Maintaining = false;
            }

            // NewTable may be null; RemoveTemporaryTable ignores it, and the update is cancelled
            // in either case.
            RemoveTemporaryTable(ref NewTable);
            FCatalogManager.CancelUpdate();
        }

        /// <summary>
        /// Drops an existing table and all of its data from this database manager on the local computer
        /// </summary>
        public void DropTable([In] string TableName)
        {
            CheckOpened(FormatString("DROP TABLE %s", new string[] { TableName }));
            CheckNotReadOnly(FormatString("DROP TABLE %s", new string[] { TableName }));
            TEDBCatalogManager LCatalogManager = FCatalogManager;
            LCatalogManager.BeginUpdate();

            try
            {
                TEDBBaseTable LTable = LCatalogManager.FCatalog.FindTable(LCatalogManager.FCatalog.DefaultSchema, TableName, FSessionManager.CurrentUser, true, true);
                try
                {
                    // Temporary tables have their catalog update cancelled immediately, before the
                    // drop itself proceeds.
                    if (LTable.Temporary || LTable.TemporaryForSession)
                        LCatalogManager.CancelUpdate();

                    FSessionManager.DropStatus(0, LTable);

                    try
                    {
                        // The transaction and privilege-6 checks are skipped for session-scoped
                        // temporary tables.
                        if (!LTable.TemporaryForSession)
                        {
                            CheckNotInTransaction(FormatString("DROP TABLE %s", new string[] { TableName }));
                            FSessionManager.CheckPrivilege(FDatabase, 6, FormatString("DROP TABLE %s", new string[] { TableName }));
                        }

                        if (!FSessionManager.SystemUser(null))
                            LTable.CheckSystemObject();

                        // The drop fails here if other objects still depend on the table.
                        LTable.CheckDependencies("dropped");

                        TEDBTableManager LTableManager = FTableManagers.Get(LTable, true) as TEDBTableManager;
                        LTableManager.LockObject(TEDBLockType.ltExclusive);
                        try
                        {
                            // A manager with no users that is held open only by KeepOpen is closed
                            // before its files are dropped.
                            if (LTableManager.UseCount == 0 && LTableManager.KeepOpen)
                                LTableManager.Close(true, true, true);
                            LTableManager.Drop(false);
                            // Only session-scoped temporary tables also have their backup copy
                            // files dropped.
                            if (LTable.TemporaryForSession)
                                LTableManager.DropBackupCopy(true, true, true, true);
                            LTable.RemoveSourceConstraints();

                            // The table is removed from TemporaryTables or Tables according to its
                            // kind; for a session-scoped table, the information schema's
                            // TemporaryTables table has its TableLoaded flag cleared.
                            if (LTable.TemporaryForSession)
                            {
                                LCatalogManager.FCatalog.DefaultSchema.TemporaryTables.Remove(LTable);
                                TEDBBaseTable LTemporaryTables = LCatalogManager.FCatalog.InformationSchema.Tables.FindByName("TemporaryTables", true) as TEDBBaseTable;
                                LTemporaryTables.TableLoaded = false;
                            }
                            else
                                LCatalogManager.FCatalog.DefaultSchema.Tables.Remove(LTable);

                        }
                        finally
                        {
                            LTableManager.UnlockObject(TEDBLockType.ltExclusive);
                        }
                        // The manager is removed only after the exclusive lock is released.
                        FTableManagers.Remove(LTable);
                        LCatalogManager.EndUpdate();
                        FSessionManager.DropStatus(2, LTable);
                    }
                    catch (Exception)
                    {
                        FSessionManager.DropStatus(1, LTable);
                        throw;
                    }
                }
                finally
                {
                    // Runs on success and failure alike: the table object is freed only if its
                    // Removed flag is set.
                    if (LTable.Removed)
                    {
                        object LObject = LTable;
                        FreeAndNil(ref LObject);
                        LTable = LObject as TEDBBaseTable;
                    }
                }
            }
            catch (Exception)
            {
                // Cancels the catalog update whenever lookup, the checks or the drop throw.
                LCatalogManager.CancelUpdate();
                throw;
            }
        }

        /// <summary>
        /// Drops all the temporary tables from this database manager on the local computer
        /// </summary>
        public void DropAllTemporaryTables()
        {
            TEDBTableManager LTableManager;
            Int32 LIndex;
            TEDBBaseTable LTable;
            TEDBSchema LSchema;

            TEDBCatalogManager LCatalogManager = FCatalogManager;
            LSchema = LCatalogManager.FCatalog.DefaultSchema;

            // Walks the collection from the end, so deleting the current entry leaves the lower
            // indexes valid; with an empty collection the loop does not run.
            for (LIndex = LSchema.TemporaryTables.Count - 1; LIndex >= 0; LIndex--)
            {
                LTable = LSchema.TemporaryTables[LIndex] as TEDBBaseTable;
                LTableManager = FTableManagers.Get(LTable, true) as TEDBTableManager;
                // Each table is dropped together with its backup copy under an exclusive lock,
                // without any catalog update, privilege check or status event.
                LTableManager.LockObject(TEDBLockType.ltExclusive);
                try
                {
                    LTableManager.Drop(false);
                    LTableManager.DropBackupCopy(true, true, true, true);
                    LSchema.TemporaryTables.Delete(LTable.Position);
                }
                finally
                {
                    LTableManager.UnlockObject(TEDBLockType.ltExclusive);
                }
                // The manager is removed and the table freed only after the lock is released.
                FTableManagers.Remove(LTable);
                object LObject = LTable;
                FreeAndNil(ref LObject);
                LTable = LObject as TEDBBaseTable;
            }
        }

        /// <summary>
        /// Replaces the name of an existing, named table in this database manager with a new table name on the local computer
        /// </summary>
        public void RenameTable([In] string ExistingTableName, [In] string NewTableName)
        {
            CheckOpened(FormatString("RENAME TABLE %s TO %s", new string[] { ExistingTableName, NewTableName }));
            CheckNotReadOnly(FormatString("RENAME TABLE %s TO %s", new string[] { ExistingTableName, NewTableName }));

            TEDBCatalogManager LCatalogManager = FCatalogManager;
            LCatalogManager.BeginUpdate();

            try
            {
                TEDBBaseTable LTable = LCatalogManager.FCatalog.FindTable(LCatalogManager.FCatalog.DefaultSchema, ExistingTableName, FSessionManager.CurrentUser, true, true);

                // As in DropTable, temporary tables have their catalog update cancelled
                // immediately.
                if (LTable.Temporary || LTable.TemporaryForSession)
                    LCatalogManager.CancelUpdate();

                FSessionManager.RenameStatus(0, LTable);

                try
                {
                    // Session-scoped temporary tables skip the transaction and privilege-5 checks.
                    if (!LTable.TemporaryForSession)
                    {
                        CheckNotInTransaction(FormatString("RENAME TABLE %s TO %s", new string[] { ExistingTableName, NewTableName }));
                        FSessionManager.CheckPrivilege(FDatabase, 5, FormatString("RENAME TABLE %s TO %s", new string[] { ExistingTableName, NewTableName }));
                    }

                    if (!FSessionManager.SystemUser(null))
                        LTable.CheckSystemObject();

                    // The new name is checked against the Tables collection for every table kind,
                    // temporary tables included.
                    LCatalogManager.FCatalog.DefaultSchema.Tables.CheckRename(LTable, NewTableName);

                    TEDBTableManager LTableManager = FTableManagers.Get(LTable, true) as TEDBTableManager;
                    LTableManager.LockObject(TEDBLockType.ltExclusive);
                    try
                    {
                        if (LTableManager.UseCount == 0 && LTableManager.KeepOpen)
                            LTableManager.Close(true, true, true);
                        // Only tables that are not session-scoped have their files renamed; a
                        // session-scoped table keeps its files under the generated internal name.
                        if (!LTable.TemporaryForSession)
                        {
                            LTableManager.Rename(NewTableName, true, true, true, true);
                        }
                        // Dependencies are updated to the new name while the table still carries
                        // its old name, and only then is the name replaced.
                        LTable.AlterDependencies(NewTableName);
                        LTable.Name = NewTableName;
                        if (!LTable.TemporaryForSession)
                            LTable.InternalName = NewTableName;
                    }
                    finally
                    {
                        LTableManager.UnlockObject(TEDBLockType.ltExclusive);
                    }

                    // Commits the catalog update and reports status 2; any failure before this
                    // reports status 1 and cancels the update.
                    LCatalogManager.EndUpdate();
                    FSessionManager.RenameStatus(2, LTable);
                }
                catch (Exception)
                {
                    FSessionManager.RenameStatus(1, LTable);
                    throw;
                }
            }
            catch (Exception)
            {
                LCatalogManager.CancelUpdate();
                throw;
            }
        }
    }
}
