/*
 * Restores a database from a backup file, compares its schema with another database, migrates
 * objects and data in through a configured migrator, and publishes or unpublishes tables. Restore,
 * Publish and Unpublish all select their tables with SetupBatchTables and release them with
 * ClearBatchTables in a finally block. Catalog changes are made between
 * FCatalogManager.BeginUpdate and either EndUpdate or CancelUpdate. Each operation checks
 * privileges and transaction state before calling Open with a lock type, and always calls
 * Close(false) on the way out. Migrate works on a database that is already open and reports its
 * outcome through MigrateStatus.
 */
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.Linq;
using System.Reflection;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
    {

        /// <summary>
        /// Returns false when a table restore returns false, and true once every selected table has
        /// been restored. Header problems stop the restore through RestoreError. Either the catalog
        /// is loaded from the backup or the stored catalog is kept, and the selected tables are
        /// rebuilt from their data blocks in the backup file.
        /// </summary>
        public bool Restore(string BackupName, string StoreName, string[] TablesToRestore, bool RestoreCatalog = true, bool RestoreCatalogOnly = false, bool ResetPublishedTables = false)
        {
            bool result = default;
            int SchemaHeaderSize = 0;
            string SourceID = default, CharacterSet = default, RestorePassword = default;
            string BackupType = default;
            int AdditionalHeaderSize;
            bool CatalogIncluded;
            int Position;
            int i;
            TEDBMemoryStream Memory;
            TEDBDigest Signature;
            int RestoreSize;
            int MaxCount;
            long SchemaDataSize, Read;

            result = false;
            // The formatted statement text is used only in error messages. Both checks run before
            // the exclusive open, so a refused request never locks the database.
            FSessionManager.CheckPrivilege(FDatabase, TEDBSystemPrivilege.spRestoreDatabase, edbstring.FormatString("RESTORE DATABASE %s", new string[] { FDatabase.Name }));
            CheckNotInTransaction(edbstring.FormatString("RESTORE DATABASE %s", new string[] { FDatabase.Name }));
            // A non-empty table list together with RestoreCatalog is rejected. A null or empty
            // list passes, and so does any list when RestoreCatalog is false.
            if (TablesToRestore != null)
            {
                if ((TablesToRestore != null ? TablesToRestore.Length : 0) > 0)
                    if (RestoreCatalog)
                        RestoreError("Restoration of individual tables is not permitted when also restoring the database catalog");
            }
            // The exclusive lock lasts for the whole restore. The outer finally releases it
            // through Close(false), including on an early return.
            Open(TEDBLockType.ltExclusive);
            try
            {
                // The store holding the backup is opened with a shared lock and closed in its own
                // finally, after the read file has been ended.
                TEDBLocalStoreManager StoreManager = FSessionManager.OpenStore(StoreName, TEDBLockType.ltShared, true) as TEDBLocalStoreManager;
                try
                {
                    // The backup name is passed through EnsureFileExt with the configured backup
                    // extension before the file is opened for reading.
                    StoreManager.BeginReadFile(edbfilemgr.EnsureFileExt(BackupName, "", FSessionManager.Settings.BackupExtension));
                    try
                    {
                        Memory = new TEDBMemoryStream(FSessionManager.Settings.CharacterSet);
                        try
                        {
                            Memory.Position = 0;
                            // The header begins with an integer length, followed by that many
                            // bytes. Those bytes are copied into Memory and parsed there. Table
                            // data is read later straight from the file stream at stored offsets.
                            StoreManager.FileStream.ReadInteger(ref SchemaHeaderSize);
                            Memory.Size = SchemaHeaderSize;
                            RestoreSize = Memory.CopyFromStream(StoreManager.FileStream, SchemaHeaderSize);
                            // A copy shorter than the stated size means the file ended inside the
                            // header.
                            if (RestoreSize != SchemaHeaderSize)
                                RestoreError("Error reading the header from the backup");
                            Memory.Position = 0;
                            // The header starts with a digest, which must equal the configured
                            // signature digest. The digest object is freed in the finally block
                            // even when the comparison fails.
                            Signature = new TEDBDigest();
                            try
                            {
                                Signature.Load(Memory);
                                if (!Signature.Compare(FSessionManager.Settings.SignatureDigest))
                                    RestoreError("Invalid backup header signature");
                            }
                            finally
                            {
                                object SignatureObject = Signature;
                                edbcommon.FreeAndNil(ref SignatureObject);
                            }
                            // These fields are read in a fixed order and each read moves the
                            // stream on, so the order must match the writer's layout. The large
                            // integer on the next line is read only to move past it.
                            Memory.ReadString(ref SourceID, false, 0);
                            Memory.ReadString(ref CharacterSet, false, 0);
                            Memory.ReadString(ref RestorePassword, false, 0);
                            Memory.ReadLargeInt();
                            Memory.ReadString(ref BackupType, false, 0);
                            // AdditionalHeaderSize is passed on to each table restore. Position is
                            // the byte length of the catalog, which the table list follows.
                            AdditionalHeaderSize = Memory.ReadInteger();
                            // CatalogIncluded tells whether catalog bytes follow. When the flag is
                            // false, RestoreCatalog is refused.
                            CatalogIncluded = Memory.ReadBoolean();
                            Position = Memory.ReadInteger();
                            // Either the catalog is loaded from the header, which leaves the
                            // stream at the end of the catalog, or the catalog is skipped by
                            // seeking Position bytes on. Both paths leave the stream at the table list.
                            if (RestoreCatalog)
                            {
                                if (!CatalogIncluded)
                                    RestoreError("Cannot restore the catalog, the backup does not contain a catalog");
                                // Loading, the optional publish ID reset, validation and marking
                                // the catalog modified all happen inside one update. EndUpdate is
                                // the last step in the try, so a failure in any earlier step
                                // reaches CancelUpdate instead and is rethrown.
                                FCatalogManager.BeginUpdate();
                                try
                                {
                                    FCatalogManager.FCatalog.Load(Memory);
                                    if (ResetPublishedTables)
                                        FCatalogManager.FCatalog.DefaultSchema.Tables.ResetPublishIDs();
                                    FCatalogManager.FCatalog.Validate();
                                    FCatalogManager.FCatalog.Modified = true;
                                    FCatalogManager.EndUpdate();
                                }
                                catch (Exception anon)
                                {
                                    FCatalogManager.CancelUpdate();
                                    throw;
                                }
                            }
                            else Memory.Seek(Position, TEDBStreamOrigin.orCurrent);
                            // With RestoreCatalogOnly, SetupBatchTables is not called. The table
                            // list below is still read, and ClearBatchTables still runs in the
                            // finally block.
                            if (!RestoreCatalogOnly)
                                SetupBatchTables(TablesToRestore);
                            try
                            {
                                // FCatalog is read after the optional catalog load, so the
                                // checksums below are compared against whichever catalog is now in
                                // effect.
                                TEDBSchema Schema = FCatalog.DefaultSchema;
                                SchemaDataSize = 0L;
                                // The table list is a count, followed by one entry per table:
                                // name, checksum, offset and size. Every entry is read even if its
                                // table is not in BatchTables, which keeps the stream aligned with
                                // the next entry.
                                MaxCount = Memory.ReadInteger();
                                for (i = 0; i < MaxCount; i++)
                                {
                                    string TableName = default;
                                    uint LCheckSum;
                                    long BatchOffset, BatchSize;

                                    Memory.ReadString(ref TableName, false, 0);
                                    LCheckSum = Memory.ReadLongWord();
                                    BatchOffset = Memory.ReadLargeInt();
                                    BatchSize = Memory.ReadLargeInt();
                                    var Table = Schema.BatchTables.FindByName(TableName, false) as TEDBBaseTable;
                                    if (Table != null)
                                    {
                                        // A checksum mismatch means the table's definition in the
                                        // catalog differs from the one that was backed up, and the
                                        // restore stops before any table is dropped.
                                        if (Table.CheckSum != LCheckSum)
                                            RestoreError(edbstring.FormatString("The %s %s version in the backup does not match the version in the database catalog", new string[] { Table.TypeName, Table.Name }));
                                        Table.BatchOffset = BatchOffset;
                                        Table.BatchSize = BatchSize;
                                        // SchemaDataSize is the total size of all matched tables.
                                        // For example, two tables of 100 and 300 bytes give 400.
                                        // Each table restore receives this total together with the
                                        // running Read count, for progress reporting.
                                        SchemaDataSize += BatchSize;
                                    }
                                }
                                FSessionManager.StartProgress();
                                try
                                {
                                    Read = 0L;
                                    // Tables with BatchSize 0 are skipped. This covers tables that
                                    // had no entry in the backup's list, because the matching step
                                    // sets offset and size only for tables that were found.
                                    for (i = 0; i < Schema.BatchTables.Count;  i++)
                                    {
                                        if (Schema.BatchTables[i].BatchSize != 0L)
                                        {
                                            var Table = Schema.BatchTables[i];
                                            Table.BatchOperation = true;
                                            Table.SuppressCreateWarning = true;
                                            try
                                            {
                                                var TableManager = FTableManagers.Get(Schema.BatchTables[i], true) as TEDBTableManager;
                                                // A backup copy is made before Drop removes the
                                                // table. The table is then reopened empty so that
                                                // Restore can fill it.
                                                TableManager.CreateBackupCopy(true, true, true, true, true, false);
                                                TableManager.Drop(false);
                                                TableManager.Open(true);
                                                try
                                                {
                                                    // The file stream's position is not sequential
                                                    // across tables, so it is set to each table's stored
                                                    // offset before that table is restored.
                                                    StoreManager.FileStream.Position = Schema.BatchTables[i].BatchOffset;
                                                    // When a table restore returns false, result is
                                                    // still false here. The finally blocks then close
                                                    // the table, end progress, clear the batch tables,
                                                    // free Memory, end the file read, and close the
                                                    // store and the database.
                                                    if (!TableManager.Restore(StoreManager.FileStream, SchemaDataSize, ref Read, AdditionalHeaderSize))
                                                        return result;
                                                }
                                                finally
                                                {
                                                    TableManager.Close(false, true, true);
                                                }
                                            }
                                            finally
                                            {
                                                Schema.BatchTables[i].SuppressCreateWarning = true;
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    FSessionManager.EndProgress();
                                }
                                // result becomes true only after the loop completes without an
                                // early return.
                                result = true;
                            }
                            finally
                            {
                                // This runs on success, on exception and on the early return, so
                                // BatchTables does not keep the table selection.
                                ClearBatchTables();
                            }
                        }
                        finally
                        {
                            object MemoryObject = Memory;
                            edbcommon.FreeAndNil(ref MemoryObject);
                        }
                    }
                    finally
                    {
                        StoreManager.EndReadFile();
                    }
                }
                finally
                {
                    StoreManager.Close(false);
                }
            }
            finally
            {
                Close(false);
            }
            return result;
        }


        /// <summary>
        /// Opens this database and TargetDatabaseManager with shared locks and builds the schema
        /// difference from this default schema's objects to the target's, using
        /// StatementTerminator. In the shown code the result is always true; failures surface only
        /// as exceptions.
        /// </summary>
        public bool Compare(TEDBLocalDatabaseManager TargetDatabaseManager, char StatementTerminator = '!')
        {
            bool result = true;
            Open(TEDBLockType.ltShared);
            try
            {
                // The target is opened inside this database's try and closed in the inner finally.
                // Both databases are therefore released in reverse order, whether or not Build
                // throws.
                TargetDatabaseManager.Open(TEDBLockType.ltShared);
                try
                {
                    var Schema = FDatabase.Catalog.DefaultSchema;
                    Schema.SchemaDifference.Build(Schema.SchemaObjects, TargetDatabaseManager.Database.Catalog.DefaultSchema.SchemaObjects, StatementTerminator);
                    var InformationSchema = FDatabase.Catalog.InformationSchema;
                    // Clears TableLoaded on the SchemaDifference table in the information schema,
                    // so that a later read does not rely on contents loaded before this Build.
                    var Table = InformationSchema.Tables.FindByName("SchemaDifference", true) as TEDBBaseTable;
                    Table.TableLoaded = false;
                }
                finally
                {
                    TargetDatabaseManager.Close(false);
                }
            }
            finally
            {
                Close(false);
            }
            return result;
        }


        /// <summary>
        /// Creates objects and optionally copies rows from an external source described by a named
        /// migrator. MigrateStatus 0 is reported at the start, 1 on cancellation or on an exception
        /// after the initial checks, and 2 on completion. There are two paths: one for object
        /// migrator modules and one for modules that list tables, views, functions and procedures
        /// separately.
        /// </summary>
        public void Migrate(string MigratorName, TEDBExprToken Parameters = null, bool MigrateData = false)
        {
            CheckOpened(edbstring.FormatString("MIGRATE FROM %s", new string[] { MigratorName }));
            CheckNotReadOnly(edbstring.FormatString("MIGRATE FROM %s", new string[] { MigratorName }));
            CheckNotInTransaction(edbstring.FormatString("MIGRATE FROM %s", new string[] { MigratorName }));
            FSessionManager.MigrateStatus(0, FDatabase);
            try
            {
                int i;
                int RowCount = default;
                bool Continue;
                string MigrateStatement = default;

                Continue = true;
                // The migrator's module is opened here and closed in the finally block after the
                // name lists have been freed.
                var Migrator = FSessionManager.Config.Migrators.FindByName(MigratorName, true) as TEDBMigrator;
                Migrator.OpenModule();
                try
                {
                    // Parameters are first assigned to the migrator, and then SetParams applies
                    // them, in that order.
                    FSessionManager.AssignMigratorParams(Migrator, Parameters);
                    Migrator.SetParams();
                    TEDBStringsList ObjectNames = new TEDBStringsList();
                    TEDBStringsList IndexNames = new TEDBStringsList();
                    try
                    {
                        // The object path runs in four steps. First it creates every object with
                        // the flag false. Next it optionally copies table rows, then creates
                        // indexes and triggers. Finally it fetches the object list again and
                        // issues the flag-true statements, executing only the non-empty ones.
                        if (Migrator.Module.ObjectMigratorModule)
                        {
                            Migrator.GetObjectNames(ObjectNames);
                            for (i = 0; i < ObjectNames.Count; i++)
                            {
                                Migrator.GetCreateObjectStatement(ObjectNames[i], ObjectNames.get_ValueFromIndex(i), false, ref MigrateStatement);
                                ExecuteMigrateStatement(MigrateStatement);
                            }
                            if (MigrateData)
                            {
                                for (i = 0; i < ObjectNames.Count; i++)
                                {
                                    // Each name in ObjectNames carries the object type as its
                                    // value, and only TABLE entries receive data.
                                    if (edbstring.SameString(ObjectNames.get_ValueFromIndex(i), "TABLE"))
                                    {
                                        TEDBTableManager TableManager = OpenTableManager("", ObjectNames[i], false) as TEDBTableManager;
                                        try
                                        {
                                            FSessionManager.MigrateStatus(0, TableManager.Table);
                                            FSessionManager.StartProgress();
                                            try
                                            {
                                                TableManager.BeginBatchUpdate();
                                                try
                                                {
                                                    int rowsMigrated;
                                                    Migrator.GetRowsToInsert(ObjectNames[i], ref RowCount);
                                                    // The loop stops after RowCount rows, at the first
                                                    // empty insert statement, or when progress reports
                                                    // cancellation. It does not run at all when RowCount
                                                    // is 0 or less.
                                                    for (rowsMigrated = 1; rowsMigrated <= RowCount; rowsMigrated++)
                                                    {
                                                        Migrator.GetInsertStatement(ObjectNames[i], ref MigrateStatement);
                                                        if (!String.IsNullOrEmpty(MigrateStatement))
                                                            ExecuteMigrateStatement(MigrateStatement);
                                                        else
                                                            break;
                                                        // The batch is flushed every BatchSize rows. For
                                                        // example, with a BatchSize of 100 and 250 rows,
                                                        // flushes happen at rows 100 and 200, and
                                                        // EndBatchUpdate completes the last 50.
                                                        if (rowsMigrated % TableManager.BatchSize == 0)
                                                            TableManager.FlushBatchUpdate();
                                                        // Progress is given as a whole percentage. For
                                                        // example, row 50 of 200 gives (int)(0.25 × 100) =
                                                        // 25.
                                                        Continue = FSessionManager.CheckProgressInterval((int)((double)rowsMigrated / RowCount * 100.0));
                                                        if (!Continue)
                                                            break;
                                                    }
                                                    TableManager.EndBatchUpdate();
                                                }
                                                catch (Exception anon1)
                                                {
                                                    // On any exception the open batch is aborted before
                                                    // rethrowing. EndProgress and the table close still
                                                    // run through the enclosing finally blocks.
                                                    TableManager.AbortBatchUpdate();
                                                    throw;
                                                }
                                            }
                                            finally
                                            {
                                                FSessionManager.EndProgress();
                                            }
                                        }
                                        finally
                                        {
                                            TableManager.Close(false, true, true);
                                        }
                                    }
                                    // Cancellation ends the table loop. Because Continue stays
                                    // false, indexes, triggers and the second object pass are also
                                    // skipped, and MigrateStatus reports 1.
                                    if (!Continue)
                                        break;
                                }
                            }
                            if (Continue)
                            {
                                for (i = 0; i < ObjectNames.Count; i++)
                                {
                                    if (edbstring.SameString(ObjectNames.get_ValueFromIndex(i), "TABLE"))
                                    {
                                        // IndexNames is reused for trigger names below, so each
                                        // Get call refills the list with names for the current
                                        // table.
                                        Migrator.GetIndexNames(ObjectNames[i], IndexNames);
                                        for (var I = 0; I < IndexNames.Count; I++)
                                        {
                                            Migrator.GetCreateIndexStatement(ObjectNames[i], IndexNames.Strings[I], ref MigrateStatement);
                                            ExecuteMigrateStatement(MigrateStatement);
                                        }
                                        Migrator.GetTriggerNames(ObjectNames[i], IndexNames);
                                        for (var I = 0;I <IndexNames.Count; I++)
                                        {
                                            Migrator.GetCreateTriggerStatement(ObjectNames[i], IndexNames.Strings[I], ref MigrateStatement);
                                            ExecuteMigrateStatement(MigrateStatement);
                                        }
                                    }
                                }
                                // The object list is fetched again, so this second pass works on a
                                // fresh list.
                                Migrator.GetObjectNames(ObjectNames);
                                for (i = 0; i < ObjectNames.Count; i++)
                                {
                                    Migrator.GetCreateObjectStatement(ObjectNames[i], ObjectNames.get_ValueFromIndex(i), true, ref MigrateStatement);
                                    if (!String.IsNullOrEmpty(MigrateStatement))
                                        ExecuteMigrateStatement(MigrateStatement);
                                }
                            }
                        }
                        else
                        {
                            // The table path handles one table at a time: it creates the table,
                            // optionally copies its rows, then creates its indexes and triggers.
                            // Views, functions and procedures are created only after all tables
                            // have been handled.
                            Migrator.GetTableNames(ObjectNames);
                            for (i = 0; i < ObjectNames.Count; i++)
                            {
                                Migrator.GetCreateTableStatement(ObjectNames.Strings[i], ref MigrateStatement);
                                ExecuteMigrateStatement(MigrateStatement);
                                // Rows are copied only when FLastCreatedTable is non-null after
                                // the create statement has run, and that table is then opened with
                                // a shared lock.
                                if (MigrateData && FLastCreatedTable != null)
                                {
                                    TEDBTableManager TableManager = FTableManagers.Open(FLastCreatedTable, TEDBLockType.ltShared) as TEDBTableManager;
                                    try
                                    {
                                        FSessionManager.MigrateStatus(0, TableManager.Table);
                                        FSessionManager.StartProgress();
                                        try
                                        {
                                            TableManager.BeginBatchUpdate();
                                            try
                                            {
                                                int RowsMigrated;
                                                Migrator.GetRowsToInsert(ObjectNames.Strings[i], ref RowCount);
                                                for (RowsMigrated = 1; RowsMigrated <= RowCount; RowsMigrated++)
                                                {
                                                    Migrator.GetInsertStatement(ObjectNames.Strings[i], ref MigrateStatement);
                                                    if (!String.IsNullOrEmpty(MigrateStatement))
                                                        ExecuteMigrateStatement(MigrateStatement);
                                                    else
                                                        break;
                                                    // The flush and progress rules are the same as in
                                                    // the object path: a flush every BatchSize rows, and
                                                    // a whole-number percentage of RowCount.
                                                    if (RowsMigrated % TableManager.BatchSize == 0)
                                                        TableManager.FlushBatchUpdate();
                                                    Continue = FSessionManager.CheckProgressInterval((int)((double)RowsMigrated / RowCount * 100.0));
                                                    if (!Continue)
                                                        break;
                                                }
                                                TableManager.EndBatchUpdate();
                                            }
                                            catch (Exception anon2)
                                            {
                                                TableManager.AbortBatchUpdate();
                                                throw;
                                            }
                                        }
                                        finally
                                        {
                                            FSessionManager.EndProgress();
                                        }
                                    }
                                    finally
                                    {
                                        TableManager.Close(false, true, true);
                                    }
                                }
                                // On cancellation, the loop stops before creating indexes and
                                // triggers for the current table.
                                if (!Continue)
                                    break;
                                Migrator.GetIndexNames(ObjectNames.Strings[i], IndexNames);
                                for (var I = 0; I < IndexNames.Count; I++)
                                {
                                    Migrator.GetCreateIndexStatement(ObjectNames.Strings[i], IndexNames.Strings[I], ref MigrateStatement);
                                    ExecuteMigrateStatement(MigrateStatement);
                                }
                                Migrator.GetTriggerNames(ObjectNames.Strings[i], IndexNames);
                                for (var I = 0; I< IndexNames.Count; I++)
                                {
                                    Migrator.GetCreateTriggerStatement(ObjectNames.Strings[i], IndexNames.Strings[I], ref MigrateStatement);
                                    ExecuteMigrateStatement(MigrateStatement);
                                }
                            }
                            // Views, functions and procedures are created only when no table copy
                            // was cancelled, and each group reuses ObjectNames.
                            if (Continue)
                            {
                                Migrator.GetViewNames(ObjectNames);
                                for (i = 0; i < ObjectNames.Count; i++)
                                {
                                    Migrator.GetCreateViewStatement(ObjectNames.Strings[i], ref MigrateStatement);
                                    ExecuteMigrateStatement(MigrateStatement);
                                }
                                Migrator.GetFunctionNames(ObjectNames);
                                for (i = 0; i <  ObjectNames.Count; i++)
                                {
                                    Migrator.GetCreateFunctionStatement(ObjectNames.Strings[i], ref MigrateStatement);
                                    ExecuteMigrateStatement(MigrateStatement);
                                }
                                Migrator.GetProcedureNames(ObjectNames);
                                for (i = 0; i  < ObjectNames.Count; i++)
                                {
                                    Migrator.GetCreateProcedureStatement(ObjectNames.Strings[i], ref MigrateStatement);
                                    ExecuteMigrateStatement(MigrateStatement);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Both name lists are freed here, whether the migration finished, was
                        // cancelled or threw an exception.
                        object IndexNamesObject = IndexNames;
                        edbcommon.FreeAndNil(ref IndexNamesObject);
                        object ObjectNamesObject = ObjectNames;
                        edbcommon.FreeAndNil(ref ObjectNamesObject);
                    }
                }
                finally
                {
                    Migrator.CloseModule();
                }
                // Continue is false only after a cancellation, which reports status 1. A completed
                // run reports status 2.
                if (!Continue)
                    FSessionManager.MigrateStatus(1, FDatabase);
                else
                    FSessionManager.MigrateStatus(2, FDatabase);
            }
            catch (Exception anon3)
            {
                // Exceptions from anywhere inside the try, including opening the module and
                // running statements, report status 1 and are then rethrown.
                FSessionManager.MigrateStatus(1, FDatabase);
                throw;
            }
        }


        /// <summary>
        /// Publishes the selected tables, passing PublishBy to each table manager. Tables that are
        /// already published are skipped. In the shown code the result is always true; failures
        /// surface as exceptions.
        /// </summary>
        public bool Publish(string[] TablesToPublish, int PublishBy)
        {
            bool result = true;

            FSessionManager.CheckPrivilege(FDatabase, TEDBSystemPrivilege.spPublishDatabase, edbstring.FormatString("PUBLISH DATABASE %s", new string[] { FDatabase.Name }));
            CheckNotInTransaction(edbstring.FormatString("PUBLISH DATABASE %s", new string[] { FDatabase.Name }));
            // The database itself is opened with a shared lock. Each table is locked exclusively
            // below while it is being published.
            Open(TEDBLockType.ltShared);
            try
            {
                FCatalogManager.BeginUpdate();
                try
                {
                    // BatchTables is set up inside the catalog update and cleared in a finally
                    // block before the update's outcome is decided.
                    SetupBatchTables(TablesToPublish);
                    try
                    {
                        var Schema = FCatalog.DefaultSchema;
                        // Every selected table is checked before any is changed. A single table
                        // that is temporary for the session rejects the whole request with nothing
                        // published.
                        for (int i = 0; i < Schema.BatchTables.Count; i++)
                        {
                            var Table = Schema.BatchTables[i];
                            if (Table.TemporaryForSession)
                                PublishError(edbstring.FormatString("Cannot publish the %s %s", new string[] { Table.TypeName, Table.Name }));
                        }

                        try
                        {
                            var Schema2 = FCatalog.DefaultSchema;
                            for (var i = 0; i < Schema2.BatchTables.Count; i++)
                            {
                                /* skip published table */
                                if (Schema2.BatchTables[i].IsPublished)
                                    continue;
                                var TableManager = FTableManagers.Get(Schema2.BatchTables[i], true) as TEDBTableManager;

                                /* ensure that the table manager and store are not in use */
                                if (TableManager.KeepOpen && TableManager.Opened && TableManager.UseCount == 0)
                                    TableManager.Close(true, true, true);

                                // The exclusive lock is released in the finally block even when
                                // Publish throws, and the exception then reaches CancelUpdate.
                                TableManager.LockObject(TEDBLockType.ltExclusive);
                                try
                                {
                                    TableManager.Publish(PublishBy);
                                }
                                finally
                                {
                                    TableManager.UnlockObject(TEDBLockType.ltExclusive);
                                }
                            }
                        }
                        finally
                        {
                            FCatalogManager.EndUpdate();
                        }
                    }
                    finally
                    {
                        ClearBatchTables();
                    }
                }
                catch (Exception anon)
                {
                    FCatalogManager.CancelUpdate();
                    throw;
                }
            }
            finally
            {
                Close(false);
            }
            return result;
        }


        /// <summary>
        /// Mirrors Publish. It skips tables that are not published and calls Unpublish on each
        /// remaining table while holding an exclusive lock. In the shown code the result is always
        /// true.
        /// </summary>
        public bool Unpublish(string[] TablesToUnpublish)
        {
            bool result = true;

            FSessionManager.CheckPrivilege(FDatabase, TEDBSystemPrivilege.spPublishDatabase, edbstring.FormatString("UNPUBLISH DATABASE %s", new string[] { FDatabase.Name }));
            CheckNotInTransaction(edbstring.FormatString("UNPUBLISH DATABASE %s", new string[] { FDatabase.Name }));
            Open(TEDBLockType.ltShared);
            try
            {
                FCatalogManager.BeginUpdate();
                try
                {
                    SetupBatchTables(TablesToUnpublish);
                    try
                    {
                        var Schema = FCatalog.DefaultSchema;
                        // As in Publish, every selected table is checked for being temporary for
                        // the session before any table is changed.
                        for (var i = 0; i < Schema.BatchTables.Count;i++)
                        {
                            var Table = Schema.BatchTables[i];
                            if (Table.TemporaryForSession)
                                UnpublishError(edbstring.FormatString("Cannot publish the %s %s", new string[] { Table.TypeName, Table.Name }));
                        }
                        try
                        {
                            var Schema2 = FCatalog.DefaultSchema;
                            for (var i = 0; i < Schema2.BatchTables.Count;i++)
                            {
                                /* skip unpublished table */
                                if (!Schema2.BatchTables[i].IsPublished)
                                    continue;
                                var TableManager = FTableManagers.Get(Schema2.BatchTables[i], true) as TEDBTableManager;

                                /* ensure that the table manager and store are not in use */
                                if (TableManager.KeepOpen && TableManager.Opened && TableManager.UseCount == 0)
                                    TableManager.Close(true, true, true);

                                // The lock is released in the finally block whatever the outcome,
                                // and an exception from Unpublish reaches CancelUpdate before
                                // being rethrown.
                                TableManager.LockObject(TEDBLockType.ltExclusive);
                                try
                                {
                                    TableManager.Unpublish();
                                }
                                finally
                                {
                                    TableManager.UnlockObject(TEDBLockType.ltExclusive);
                                }
                            }
                        }
                        finally
                        {
                            FCatalogManager.EndUpdate();
                        }
                    }
                    finally
                    {
                        ClearBatchTables();
                    }
                }
                catch (Exception anon)
                {
                    FCatalogManager.CancelUpdate();
                    throw;
                }
            }
            finally
            {
                Close(false);
            }
            return result;
        }

    }

}
