/*
 * Builds and fills the read-only information schema tables that describe the catalog's default
 * schema. CreateInformationSchema registers one system table per kind of catalog object and binds
 * each to a loader method here; LoadInformationTable later runs a table's loader under the system
 * user inside a batch update. Each loader reads the catalog through FCatalog and keeps only
 * objects visible to the session's LastCurrentUser, unless that user is an administrator. It fills
 * one reused row buffer and inserts each row through FInformationTableManager, which must be set
 * before the loader runs. Each loader frees its buffer in a finally block, so an exception partway
 * through still releases it.
 */
using System;
using System.Reflection.Emit;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
    {
        #region Fields

        /// <summary>
        /// Session whose user stack LoadInformationTable pushes and pops. The loaders also take
        /// from it the character set for their value buffers, the administrator check and the
        /// LastCurrentUser used for visibility.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager;

        internal TEDBDatabaseContainer FDatabase;

        /// <summary>
        /// Catalog whose DefaultSchema the loaders walk and whose InformationSchema.Tables
        /// collection receives the tables created by CreateInformationTable.
        /// </summary>
        internal TEDBCatalog FCatalog;

        internal int FUseCount;

        internal bool FClosing;

        internal bool FResetting;

        /// <summary>
        /// When false, CreateInformationSchema does nothing, so no information tables are
        /// registered.
        /// </summary>
        internal bool FCreateSchemaInformation;

        internal TEDBCatalogManager FCatalogManager;

        internal TEDBDatabaseLockManager FLockManager;

        internal TEDBFileManager FFileManager;

        internal TEDBTableManagers FTableManagers;

        internal TEDBViewManagers FViewManagers;

        internal TEDBRoutineManagers FRoutineManagers;

        internal bool FInformationSchemaCreated;

        /// <summary>
        /// Table manager of the information table being loaded. LoadInformationTable sets it, and
        /// each loader reads it to build its row buffer and to insert rows. It keeps pointing at
        /// the last loaded table after the load returns.
        /// </summary>
        internal TEDBTableManager FInformationTableManager;

        internal TEDBBaseTable FLastCreatedTable;

        #endregion


        #region Methods

        /// <summary>
        /// Registers one empty information table in the catalog's information schema; no rows are
        /// loaded here. The table is flagged as dynamic, system, temporary and read-only, takes its
        /// name from LoadTableClass, and stores LoadTableMethod so that LoadInformationTable can
        /// call it later. The object from GetNewObject becomes part of the collection only when Add
        /// runs at the end, after every property has been set.
        /// </summary>
        internal void CreateInformationTable(TEDBConfigObjects.eh LoadTableClass, TEDBLoadTableMethod LoadTableMethod, bool /* Boolean */ AlwaysLoad = false, bool /* Boolean */ NonCatalogLoad = false)
        {
            TEDBBaseTable vTable = (TEDBBaseTable)(FCatalog.InformationSchema.Tables.GetNewObject());
            vTable.DynamicCreation = true;
            vTable.SystemObject = true;
            vTable.Temporary = true;
            vTable.ReadOnly = true;
            vTable.Name = LoadTableClass.GetTableName();
            // The internal name is the same as the public name for these tables.
            vTable.InternalName = vTable.Name;
            vTable.set_TableLoadMethod(LoadTableMethod);
            vTable.TableLoadClass = LoadTableClass;
            vTable.AlwaysLoadTable = AlwaysLoad;
            vTable.NonCatalogTableLoad = NonCatalogLoad;
            FCatalog.InformationSchema.Tables.Add(vTable);
        }

        /// <summary>
        /// Registers 25 information tables, each paired with the loader method in this class that
        /// fills it. Every call leaves AlwaysLoad and NonCatalogLoad at their default of false.
        /// </summary>
        internal void CreateInformationSchema()
        {
            if (FCreateSchemaInformation)
            {
                CreateInformationTable(TEDBSchemaObjects.hv.aem, LoadSchemaObjectsTable);
                CreateInformationTable(TEDBSchemaDifference.hw.aen, LoadSchemaDifferenceTable);
                CreateInformationTable(TEDBDependencies.lx.ail, LoadDependenciesTable);
                CreateInformationTable(TEDBBaseTables.MetaTEDBBaseTables.Instance, LoadTablesTable);
                CreateInformationTable(TEDBTemporaryTables.MetaClass.Instance, LoadTemporaryTablesTable);
                CreateInformationTable(TEDBTablePrivileges.mm.aja, LoadTablePrivilegesTable);
                CreateInformationTable(TEDBColumns.ef.aav, LoadTableColumnsTable);
                CreateInformationTable(TEDBConstraints.hi.adz, LoadConstraintsTable);
                CreateInformationTable(TEDBConstraintColumns.MetaClass.Instance, LoadConstraintColumnsTable);
                CreateInformationTable(TEDBIndexes.Meta.Instance, LoadIndexesTable);
                CreateInformationTable(TEDBIndexColumns.Meta.Instance, LoadIndexColumnsTable);
                CreateInformationTable(TEDBTriggers.MetaTEDBTriggers.Instance, LoadTriggersTable);
                CreateInformationTable(TEDBTriggerColumns.gc.acs, LoadTriggerColumnsTable);
                CreateInformationTable(TEDBViews.hj.aea, LoadViewsTable);
                CreateInformationTable(TEDBTemporaryViews.ho.aef, LoadTemporaryViewsTable);
                CreateInformationTable(TEDBViewPrivileges.mr.ajf, LoadViewPrivilegesTable);
                CreateInformationTable(TEDBViewColumns.mo.ajc, LoadViewColumnsTable);
                CreateInformationTable(TEDBViewIndexes.mp.ajd, LoadViewIndexesTable);
                CreateInformationTable(TEDBViewIndexColumns.mq.aje, LoadViewIndexColumnsTable);
                CreateInformationTable(TEDBProcedures.gu.adl, LoadProceduresTable);
                CreateInformationTable(TEDBProcedurePrivileges.ProcedurePrivilegesClass.Instance, LoadProcedurePrivilegesTable);
                CreateInformationTable(TEDBProcedureParams.Meta.Instance, LoadProcedureParamsTable);
                CreateInformationTable(TEDBFunctions.gt.adk, LoadFunctionsTable);
                CreateInformationTable(TEDBFunctionPrivileges.FunctionPrivilegesClass.Instance, LoadFunctionPrivilegesTable);
                CreateInformationTable(TEDBFunctionParams.Meta.Instance, LoadFunctionParamsTable);
            }
        }

        /// <summary>
        /// Refills the information table behind TableManagerToUse by running the load method stored
        /// on its table. The sequence is: push the current user, switch to the system user, empty
        /// the table, call the loader, end the batch, mark the table loaded, and then pop the user.
        /// Because the loaders run while the system user is current, their visibility checks use
        /// LastCurrentUser rather than the current user.
        /// </summary>
        internal void LoadInformationTable(TEDBTableManager TableManagerToUse)
        {
            // The previous user is saved before the switch, and the outer finally restores it even
            // when loading fails.
            FSessionManager.PushCurrentUser();
            FSessionManager.SetCurrentUser(FSessionManager.Config.SystemUser);
            try
            {
                // Set before the loader runs, because every loader reads this field rather than
                // taking the manager as a parameter.
                FInformationTableManager = TableManagerToUse;
                TEDBTableManager LTableManager = FInformationTableManager;
                try
                {
                    LTableManager.BeginBatchUpdate();
                    try
                    {
                        // Existing rows are removed first, so loading the same table again
                        // replaces its contents instead of adding to them.
                        LTableManager.Empty(true);
                        // Invokes the loader registered by CreateInformationTable, for example
                        // LoadTablesTable for the tables table.
                        LTableManager.Table.get_TableLoadMethod()();
                        LTableManager.EndBatchUpdate();
                        // Set only after EndBatchUpdate succeeds, so a failed load never marks the
                        // table as loaded.
                        LTableManager.Table.TableLoaded = true;
                    }
                    catch
                    {
                        // Any failure in emptying, loading or ending the batch rolls back the
                        // batch update and then rethrows the original exception.
                        LTableManager.AbortBatchUpdate();
                        throw;
                    }
                }
                finally
                {
                    // Runs on both success and failure, so the manager is left open either way.
                    LTableManager.KeepOpen = true;
                }
            }
            finally
            {
                FSessionManager.PopCurrentUser();
            }
        }		

        /// <summary>
        /// Lists each visible object of the default schema with its parent, proper-cased type
        /// names, create SQL, optional post-create and pre-drop SQL, and drop SQL. SchemaObjects is
        /// built before iterating so the loop sees the current set of objects.
        /// </summary>
        internal void LoadSchemaObjectsTable()
        {
            TEDBConfigObject vObject;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            int vObjectIdx;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            string LValue;
            TEDBTableManager LTableManager = FInformationTableManager;
            // One row and one value buffer bound to it are created once and reused for every
            // inserted row.
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                LCatalog.DefaultSchema.SchemaObjects.Build();
                for (vObjectIdx = 0; vObjectIdx <= LCatalog.DefaultSchema.SchemaObjects.Count - 1; ++vObjectIdx)
                {
                    vObject = LCatalog.DefaultSchema.SchemaObjects[vObjectIdx];
                    // Since && binds tighter than ||, an object is listed in three cases: the user
                    // is an administrator; the object is not privileged but its parent is
                    // privileged and visible; or the object is privileged and itself visible. A
                    // non-privileged object whose parent is also not privileged is listed only for
                    // administrators.
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || 
                        (!(vObject is TEDBPrivilegedConfigObject) && (vObject.Parent is TEDBPrivilegedConfigObject) && 
                         ((TEDBPrivilegedConfigObject)(vObject.Parent)).ObjectVisible(LSessionManager.LastCurrentUser) || 
                         (vObject is TEDBPrivilegedConfigObject) && ((TEDBPrivilegedConfigObject)vObject).ObjectVisible(LSessionManager.LastCurrentUser)))
                    {
                        // Privileged objects get CheckDynamicCreation before their SQL is read;
                        // other objects skip it.
                        if (vObject is TEDBPrivilegedConfigObject)
                        {
                            ((TEDBPrivilegedConfigObject)vObject).CheckDynamicCreation();
                        }
                        // The shared buffer is reset before each object so that it does not keep
                        // values from the previous object.
                        vNewRow.Initialize();
                        ((TEDBRowValues)vValues).Clear();
                        vValues.Items[1].AsString = vObject.ParentName;
                        vValues.Items[2].AsString = Units.edbstring.ProperCaseString(vObject.ParentTypeName);
                        vValues.Items[3].AsString = vObject.Name;
                        vValues.Items[4].AsString = Units.edbstring.ProperCaseString(vObject.TypeName);
                        // The first argument is true only when the object has no mutual
                        // dependencies.
                        vValues.Items[5].AsString = vObject.GetCreateSQL(!vObject.HasMutualDependencies, false, false);
                        LValue = vObject.GetPostCreateSQL();
                        // Null and empty strings are both treated as absent, so slot 6 is written
                        // only when there is post-create SQL.
                        if ((LValue ?? "") != "")
                        {
                            vValues.Items[6].AsString = LValue;
                        }
                        LValue = vObject.GetPreDropSQL();
                        // Slot 7 is filled only when pre-drop SQL exists.
                        if ((LValue ?? "") != "")
                        {
                            vValues.Items[7].AsString = LValue;
                        }
                        vValues.Items[8].AsString = vObject.GetDropSQL(true, false);
                        // The three ref outputs of Insert are ignored.
                        FInformationTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                    }
                }
            }
            finally
            {
                // A ref argument must match its parameter type exactly, so each buffer goes
                // through an object local and the result is then cast back into the typed
                // variable.
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        /// <summary>
        /// Lists each visible entry of the default schema's SchemaDifference collection with its
        /// parent, proper-cased type names and its alter SQL in slot 5. Unlike
        /// LoadSchemaObjectsTable, it does not call Build first and does not call
        /// CheckDynamicCreation.
        /// </summary>
        internal void LoadSchemaDifferenceTable()
        {
            TEDBConfigObject vObject;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            TEDBConfigObject vDifference;
            int vObjectIdx;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vObjectIdx = 0; vObjectIdx <= LCatalog.DefaultSchema.SchemaDifference.Count - 1; ++vObjectIdx)
                {
                    vObject = LCatalog.DefaultSchema.SchemaDifference[vObjectIdx];
                    // Same visibility rule as in LoadSchemaObjectsTable: administrator, or a
                    // visible privileged object, or a non-privileged object whose privileged
                    // parent is visible.
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || 
                        (!(vObject is TEDBPrivilegedConfigObject) && (vObject.Parent is TEDBPrivilegedConfigObject) && 
                         ((TEDBPrivilegedConfigObject)(vObject.Parent)).ObjectVisible(LSessionManager.LastCurrentUser) || 
                         (vObject is TEDBPrivilegedConfigObject) && ((TEDBPrivilegedConfigObject)vObject).ObjectVisible(LSessionManager.LastCurrentUser)))
                    {
                        // Reads the same entry as vObject at this index.
                        vDifference = LCatalog.DefaultSchema.SchemaDifference[vObjectIdx];
                        vNewRow.Initialize();
                        ((TEDBRowValues)vValues).Clear();
                        vValues.Items[1].AsString = vDifference.ParentName;
                        vValues.Items[2].AsString = Units.edbstring.ProperCaseString(vDifference.ParentTypeName);
                        vValues.Items[3].AsString = vDifference.Name;
                        vValues.Items[4].AsString = Units.edbstring.ProperCaseString(vDifference.TypeName);
                        vValues.Items[5].AsString = vDifference.GetAlterSQL();
                        FInformationTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }		

        /// <summary>
        /// Emits dependency rows in a fixed order: visible tables with their columns, constraints
        /// and normal or text indexes; then visible views with their columns and indexes; then
        /// visible routines. The row and its values are kept in vTempLoadRec, which
        /// InsertDependencyRows receives by ref together with this manager and the object whose
        /// dependencies it writes.
        /// </summary>
        internal void LoadDependenciesTable()
        {
            ak vTempLoadRec = default(ak);
            int vConstraintIdx;
            TEDBBaseTable vTable;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            int vTableIdx;
            TEDBTableManager LTableManager = FInformationTableManager;
            vTempLoadRec.TempNewRow = LTableManager.CreateNewRow();
            vTempLoadRec.TempNewRowValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vTempLoadRec.TempNewRowValues.Row = vTempLoadRec.TempNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.Tables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Tables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.Tables[vTableIdx];
                        // Tables get CheckDynamicCreation before their parts are walked; views and
                        // routines below do not.
                        vTable.CheckDynamicCreation();
                        InsertDependencyRows(ref vTempLoadRec, this, LCatalog.DefaultSchema.Tables[vTableIdx]);
                        // Starts at index 1, so the table column at index 0 gets no dependency
                        // rows.
                        for (var vColumnIdx = 1; vColumnIdx <= vTable.Columns.Count - 1; ++vColumnIdx)
                        {
                            InsertDependencyRows(ref vTempLoadRec, this, vTable.Columns[vColumnIdx]);
                        }
                        for (vConstraintIdx = 0; vConstraintIdx <= vTable.Constraints.Count - 1; ++vConstraintIdx)
                        {
                            InsertDependencyRows(ref vTempLoadRec, this, vTable.Constraints[vConstraintIdx]);
                        }
                        for (var vIndexIdx = 0; vIndexIdx <= vTable.Indexes.Count - 1; ++vIndexIdx)
                        {
                            // Index types other than normal and text are left out of the
                            // dependency list.
                            if (vTable.Indexes[vIndexIdx].IndexType == TEDBIndexType.itNormal || vTable.Indexes[vIndexIdx].IndexType == TEDBIndexType.itText)
                            {
                                InsertDependencyRows(ref vTempLoadRec, this, vTable.Indexes[vIndexIdx]);
                            }
                        }
                    }
                }
                TEDBView vView;
                for (var vViewIdx = 0; vViewIdx <= LCatalog.DefaultSchema.Views.Count - 1; ++vViewIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Views[vViewIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        InsertDependencyRows(ref vTempLoadRec, this, LCatalog.DefaultSchema.Views[vViewIdx]);
                        vView = LCatalog.DefaultSchema.Views[vViewIdx];
                        // View columns also start at index 1, so the column at index 0 is skipped
                        // here too.
                        for (var vColumnIdx = 1; vColumnIdx <= vView.Columns.Count - 1; ++vColumnIdx)
                        {
                            InsertDependencyRows(ref vTempLoadRec, this, vView.Columns[vColumnIdx]);
                        }
                        // Unlike table indexes, every view index is passed on, with no filter on
                        // index type.
                        for (var vIndexIdx = 0; vIndexIdx <= vView.Indexes.Count - 1; ++vIndexIdx)
                        {
                            InsertDependencyRows(ref vTempLoadRec, this, vView.Indexes[vIndexIdx]);
                        }
                    }
                }
                // Routines are passed on as whole objects; none of their parts are walked here.
                for (var vProcedureIdx = 0; vProcedureIdx <= LCatalog.DefaultSchema.Routines.Count - 1; ++vProcedureIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Routines[vProcedureIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        InsertDependencyRows(ref vTempLoadRec, this, LCatalog.DefaultSchema.Routines[vProcedureIdx]);
                    }
                }
            }
            finally
            {
                // Both buffers held in the record are freed, and the results are written back into
                // the record.
                object vFreeValues = vTempLoadRec.TempNewRowValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vTempLoadRec.TempNewRowValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vTempLoadRec.TempNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vTempLoadRec.TempNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        /// <summary>
        /// Writes one row per visible table in the default schema, holding its name, optional
        /// description and attributes, user version, flags, block and buffer sizes, publishing
        /// state, and create and drop SQL. Slot 0 is never written here.
        /// </summary>
        internal void LoadTablesTable()
        {
            TEDBBaseTable vTable;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            int vTableIdx;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.Tables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Tables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.Tables[vTableIdx];
                        vTable.CheckDynamicCreation();
                        vNewRow.Initialize();
                        ((TEDBRowValues)vValues).Clear();
                        vValues.Items[1].AsString = vTable.Name;
                        // Description and attributes are written only when non-empty, so the
                        // record's slots stay as cleared otherwise.
                        if ((vTable.Description ?? "") != "")
                        {
                            vValues.Items[2].AsString = vTable.Description;
                        }
                        if ((vTable.Attributes ?? "") != "")
                        {
                            vValues.Items[3].AsString = vTable.Attributes;
                        }
                        // The user version is stored as a currency value.
                        vValues.Items[4].AsCurrency = vTable.UserVersion;
                        vValues.Items[5].AsBoolean = vTable.ReadOnly;
                        vValues.Items[6].AsBoolean = vTable.Encrypted;
                        vValues.Items[7].AsInteger = vTable.RowsetRowSize;
                        vValues.Items[8].AsInteger = vTable.IndexPageSize;
                        vValues.Items[9].AsInteger = vTable.BlobBlockSize;
                        vValues.Items[10].AsInteger = vTable.PublishBlockSize;
                        vValues.Items[11].AsInteger = vTable.PublishCompression;
                        vValues.Items[12].AsInteger = vTable.MaxRowBufferSize;
                        vValues.Items[13].AsInteger = vTable.MaxIndexBufferSize;
                        vValues.Items[14].AsInteger = vTable.MaxBlobBufferSize;
                        vValues.Items[15].AsInteger = vTable.MaxPublishBufferSize;
                        vValues.Items[16].AsBoolean = vTable.IsPublished;
                        // The publish timestamp and publish ID are filled only for published
                        // tables; otherwise slots 17 and 18 stay as cleared.
                        if (vTable.IsPublished)
                        {
                            vValues.Items[17].AsTimeStamp = vTable.PublishedOn;
                            vValues.Items[18].AsString = vTable.PublishID;
                        }
                        vValues.Items[19].AsString = vTable.GetCreateSQL(true, false, false);
                        vValues.Items[20].AsString = vTable.GetDropSQL(true, false);
                        FInformationTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        /// <summary>
        /// Writes one row per visible temporary table whose TemporaryForSession flag is set; other
        /// temporary tables are skipped even for administrators. It uses 12 slots: no publishing
        /// fields and no SQL columns, and there is no CheckDynamicCreation call.
        /// </summary>
        internal void LoadTemporaryTablesTable()
        {
            TEDBBaseTable vTable;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            int vTableIdx;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.TemporaryTables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.TemporaryTables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.TemporaryTables[vTableIdx];
                        if (vTable.TemporaryForSession)
                        {
                            vNewRow.Initialize();
                            ((TEDBRowValues)vValues).Clear();
                            vValues.Items[1].AsString = vTable.Name;
                            if ((vTable.Description ?? "") != "")
                            {
                                vValues.Items[2].AsString = vTable.Description;
                            }
                            if ((vTable.Attributes ?? "") != "")
                            {
                                vValues.Items[3].AsString = vTable.Attributes;
                            }
                            vValues.Items[4].AsCurrency = vTable.UserVersion;
                            vValues.Items[5].AsBoolean = vTable.ReadOnly;
                            vValues.Items[6].AsBoolean = vTable.Encrypted;
                            vValues.Items[7].AsInteger = vTable.RowsetRowSize;
                            vValues.Items[8].AsInteger = vTable.IndexPageSize;
                            vValues.Items[9].AsInteger = vTable.BlobBlockSize;
                            // Slots 10 to 12 hold the row, index and blob buffer sizes here,
                            // whereas LoadTablesTable uses slots 10 and 11 for publish settings.
                            vValues.Items[10].AsInteger = vTable.MaxRowBufferSize;
                            vValues.Items[11].AsInteger = vTable.MaxIndexBufferSize;
                            vValues.Items[12].AsInteger = vTable.MaxBlobBufferSize;
                            FInformationTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                        }
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }		
        /// <summary>
        /// Writes one row per privilege on a visible table, with the table name, privilege name,
        /// grantee and grantor. A table must pass the table-level visibility check before its
        /// privileges are considered.
        /// </summary>
        internal void LoadTablePrivilegesTable()
        {
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            int vPrivilegeIdx;
            TEDBBaseTable vTable;
            int vTableIdx;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.Tables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Tables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.Tables[vTableIdx];
                        vTable.CheckDynamicCreation();
                        for (vPrivilegeIdx = 0; vPrivilegeIdx <= vTable.Privileges.Count - 1; ++vPrivilegeIdx)
                        {
                            // Privileges without a grantee are skipped for every user,
                            // administrators included.
                            if (vTable.Privileges[vPrivilegeIdx].GrantedTo != null)
                            {
                                // A privilege is listed for an administrator, for the user it was
                                // granted to directly, or when it was granted to a role the user
                                // holds. For example, a privilege granted to a role the user does
                                // not hold is hidden from that non-administrator.
                                if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || object.Equals(vTable.Privileges[vPrivilegeIdx].GrantedTo, LSessionManager.LastCurrentUser) || (vTable.Privileges[vPrivilegeIdx].GrantedTo is TEDBRole && LSessionManager.LastCurrentUser.HasBeenGrantedRole(vTable.Privileges[vPrivilegeIdx].GrantedTo as TEDBRole)))
                                {
                                    TEDBPrivilege vPrivilege = vTable.Privileges[vPrivilegeIdx];
                                    vNewRow.Initialize();
                                    ((TEDBRowValues)vValues).Clear();
                                    vValues.Items[1].AsString = LCatalog.DefaultSchema.Tables[vTableIdx].Name;
                                    vValues.Items[2].AsString = vPrivilege.Name;
                                    vValues.Items[3].AsString = vPrivilege.GrantedTo.Name;
                                    // GrantedBy is read without a null check, unlike GrantedTo.
                                    vValues.Items[4].AsString = vPrivilege.GrantedBy.Name;
                                    LTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        /// <summary>
        /// Writes one row per visible, non-hidden column of each visible table, with the column's
        /// type details, nullability, error settings, generation, identity, computed or default
        /// expression, position, and create and drop SQL.
        /// </summary>
        internal void LoadTableColumnsTable()
        {
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBColumn vColumn;
            int vColumnIdx;
            TEDBBaseTable vTable;
            TEDBRowsetRow vNewRow;
            TEDBRowsetRowValues vValues;
            int vTableIdx;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.Tables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Tables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.Tables[vTableIdx];
                        vTable.CheckDynamicCreation();
                        for (vColumnIdx = 0; vColumnIdx <= vTable.Columns.Count - 1; ++vColumnIdx)
                        {
                            // Hidden columns produce no row but still take up an index in the
                            // column list.
                            if (!vTable.Columns[vColumnIdx].Hidden)
                            {
                                vColumn = vTable.Columns[vColumnIdx];
                                vNewRow.Initialize();
                                ((TEDBRowValues)vValues).Clear();
                                vValues.Items[1].AsString = LCatalog.DefaultSchema.Tables[vTableIdx].Name;
                                vValues.Items[2].AsString = vColumn.Name;
                                if ((vColumn.Description ?? "") != "")
                                {
                                    vValues.Items[3].AsString = vColumn.Description;
                                }
                                // Slot 4 holds the type name built from both the data type and the
                                // subtype.
                                vValues.Items[4].AsString = Units.edbtypefunc.DataTypeToString(vColumn.DataType, vColumn.SubType);
                                // Char columns get a collation and length and byte columns get
                                // only a length. CLOB blobs get a collation, and the integer types
                                // get a scale. Float gets precision 16, and decimal gets precision
                                // 19 together with its scale. Any other type leaves these columns
                                // unset.
                                switch (vColumn.DataType)
                                {
                                    case Units.edbtype.TYPE_CHAR:
                                    case Units.edbtype.TYPE_BYTE:
                                        {
                                            if (vColumn.DataType == Units.edbtype.TYPE_CHAR)
                                            {
                                                vValues.Items[5].AsString = LSessionManager.GetCollationName(vColumn.Collation);
                                            }
                                            vValues.Items[6].AsInteger = vColumn.Length;
                                            break;
                                        }
                                    default:
                                        {
                                            if (vColumn.DataType == Units.edbtype.TYPE_BLOB && vColumn.SubType == Units.edbtype.SUBTYPE_CLOB)
                                            {
                                                vValues.Items[5].AsString = LSessionManager.GetCollationName(vColumn.Collation);
                                            }
                                            // The nested switches act as an else-if chain on the
                                            // data type; types that match none of the cases fall
                                            // through and leave slots 7 and 8 unset.
                                            switch (vColumn.DataType)
                                            {
                                                case Units.edbtype.TYPE_INT16:
                                                case Units.edbtype.TYPE_INT32:
                                                case Units.edbtype.TYPE_INT64:
                                                    {
                                                        vValues.Items[8].AsInteger = vColumn.Scale;
                                                        break;
                                                    }
                                                default:
                                                    {
                                                        switch (vColumn.DataType)
                                                        {
                                                            case Units.edbtype.TYPE_FLOAT:
                                                                {
                                                                    vValues.Items[7].AsInteger = 16;
                                                                    break;
                                                                }
                                                            case Units.edbtype.TYPE_DECIMAL:
                                                                {
                                                                    vValues.Items[7].AsInteger = 19;
                                                                    vValues.Items[8].AsInteger = vColumn.Scale;
                                                                    break;
                                                                }
                                                        }
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                }
                                // Compression is recorded only for blob columns, whatever their
                                // subtype.
                                if (vColumn.DataType == Units.edbtype.TYPE_BLOB)
                                {
                                    vValues.Items[9].AsInteger = vColumn.BlobCompression;
                                }
                                // Slot 10 is the inverse of Required, so a required column is
                                // stored as false.
                                vValues.Items[10].AsBoolean = !vColumn.Required;
                                // An error code of zero means none is set, and then both error
                                // slots stay empty; the message is written only alongside a
                                // nonzero code.
                                if (vColumn.ErrorCode != 0)
                                {
                                    vValues.Items[11].AsInteger = vColumn.ErrorCode;
                                    if ((vColumn.ErrorMessage ?? "") != "")
                                    {
                                        vValues.Items[12].AsString = vColumn.ErrorMessage;
                                    }
                                }
                                // Only the first matching case of generated, identity, computed or
                                // defaulted is recorded. For example, a column that is both an
                                // identity and defaulted gets identity values and no default
                                // expression.
                                if (vColumn.Generated)
                                {
                                    vValues.Items[13].AsBoolean = true;
                                    // A generated column reuses slots 13 and 14 with "Always", and
                                    // slot 15 holds its expression.
                                    vValues.Items[14].AsString = "Always";
                                    vValues.Items[15].AsString = vColumn.GenerateExpr.Expression;
                                }
                                else if (vColumn.Identity)
                                {
                                    vValues.Items[13].AsBoolean = true;
                                    // The generation mode is "By Default" when DefaultIdentity is
                                    // set and "Always" otherwise.
                                    if (vColumn.DefaultIdentity)
                                    {
                                        vValues.Items[14].AsString = "By Default";
                                    }
                                    else
                                    {
                                        vValues.Items[14].AsString = "Always";
                                    }
                                    // Always true in this branch, because it is reached only when
                                    // Identity is set.
                                    vValues.Items[16].AsBoolean = vColumn.Identity;
                                    vValues.Items[17].AsInteger = vColumn.SeedValue;
                                    vValues.Items[18].AsInteger = vColumn.IncrementValue;
                                }
                                else if (vColumn.Computed)
                                {
                                    vValues.Items[19].AsBoolean = true;
                                    vValues.Items[20].AsString = vColumn.ComputeExpr.Expression;
                                }
                                else if (vColumn.Defaulted)
                                {
                                    vValues.Items[21].AsString = vColumn.DefaultExpr.Expression;
                                }
                                // The position is the index in the full column list, hidden
                                // columns included. For example, if the column at index 1 is
                                // hidden, the visible columns report positions 0, 2, 3 and so on.
                                vValues.Items[22].AsInteger = vColumnIdx;
                                vValues.Items[23].AsString = vColumn.GetCreateSQL(true, false, false);
                                vValues.Items[24].AsString = vColumn.GetDropSQL(true, false);
                                LTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                            }
                        }
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        /// <summary>
        /// Writes one row per visible, non-hidden constraint of each visible table, with its type
        /// name, enforcing index, foreign key target and actions, or check expression, plus error
        /// settings and create and drop SQL.
        /// </summary>
        internal void LoadConstraintsTable()
        {
            TEDBConstraint vConstraint;
            int vConstraintIdx;
            TEDBBaseTable vTable;
            TEDBRowsetRow vNewRow;
            int ignore1 = default(int), ignore2 = default(int), ignore3 = default(int);
            TEDBRowsetRowValues vValues;
            int vTableIdx;
            TEDBLocalSessionManager LSessionManager = FSessionManager;
            TEDBTableManager LTableManager = FInformationTableManager;
            vNewRow = LTableManager.CreateNewRow();
            vValues = new TEDBRowsetRowValues(LSessionManager.Settings.CharacterSet, LTableManager.Table.Columns, true);
            vValues.Row = vNewRow;
            try
            {
                TEDBCatalog LCatalog = FCatalog;
                for (vTableIdx = 0; vTableIdx <= LCatalog.DefaultSchema.Tables.Count - 1; ++vTableIdx)
                {
                    if (LSessionManager.AdministratorUser(LSessionManager.LastCurrentUser) || LCatalog.DefaultSchema.Tables[vTableIdx].ObjectVisible(LSessionManager.LastCurrentUser))
                    {
                        vTable = LCatalog.DefaultSchema.Tables[vTableIdx];
                        vTable.CheckDynamicCreation();
                        for (vConstraintIdx = 0; vConstraintIdx <= vTable.Constraints.Count - 1; ++vConstraintIdx)
                        {
                            // Hidden constraints are skipped.
                            if (!vTable.Constraints[vConstraintIdx].Hidden)
                            {
                                vConstraint = vTable.Constraints[vConstraintIdx];
                                vNewRow.Initialize();
                                ((TEDBRowValues)vValues).Clear();
                                vValues.Items[1].AsString = LCatalog.DefaultSchema.Tables[vTableIdx].Name;
                                vValues.Items[2].AsString = vConstraint.Name;
                                if ((vConstraint.Description ?? "") != "")
                                {
                                    vValues.Items[3].AsString = vConstraint.Description;
                                }
                                // Each constraint type fills its own slots. Primary key and unique
                                // constraints fill the enforcing index in slot 5. A foreign key
                                // adds the target table, the target constraint and the update and
                                // delete action names in slots 6 to 9. A check constraint fills
                                // only slot 10 with its expression. Any other type leaves slots 4
                                // to 10 unset.
                                switch (vConstraint.ConstraintType)
                                {
                                    case TEDBConstraintType.ctPrimaryKey:
                                        {
                                            vValues.Items[4].AsString = "Primary Key";
                                            vValues.Items[5].AsString = vConstraint.EnforcingIndex.Name;
                                            break;
                                        }
                                    case TEDBConstraintType.ctForeignKey:
                                        {
                                            vValues.Items[4].AsString = "Foreign Key";
                                            vValues.Items[5].AsString = vConstraint.EnforcingIndex.Name;
                                            vValues.Items[6].AsString = vConstraint.TargetTable.Name;
                                            vValues.Items[7].AsString = vConstraint.TargetTableConstraint.Name;
                                            // The action names come from the constraint's own
                                            // GetCreateActionName for the update and delete
                                            // actions.
                                            vValues.Items[8].AsString = vConstraint.GetCreateActionName(vConstraint.UpdateAction);
                                            vValues.Items[9].AsString = vConstraint.GetCreateActionName(vConstraint.DeleteAction);
                                            break;
                                        }
                                    case TEDBConstraintType.ctUnique:
                                        {
                                            vValues.Items[4].AsString = "Unique";
                                            vValues.Items[5].AsString = vConstraint.EnforcingIndex.Name;
                                            break;
                                        }
                                    case TEDBConstraintType.ctCheck:
                                        {
                                            vValues.Items[4].AsString = "Check";
                                            vValues.Items[10].AsString = vConstraint.CheckExpr.Expression;
                                            break;
                                        }
                                }
                                // As with columns, the error message is written only when the
                                // error code is nonzero and the message is non-empty.
                                if (vConstraint.ErrorCode != 0)
                                {
                                    vValues.Items[11].AsInteger = vConstraint.ErrorCode;
                                    if ((vConstraint.ErrorMessage ?? "") != "")
                                    {
                                        vValues.Items[12].AsString = vConstraint.ErrorMessage;
                                    }
                                }
                                vValues.Items[13].AsString = vConstraint.GetCreateSQL(true, false, false);
                                vValues.Items[14].AsString = vConstraint.GetDropSQL(true, false);
                                LTableManager.Insert(vValues, ref ignore1, ref ignore2, ref ignore3, false);
                            }
                        }
                    }
                }
            }
            finally
            {
                object vFreeValues = vValues;
                Units.edbcommon.FreeAndNil(ref vFreeValues);
                vValues = vFreeValues as TEDBRowsetRowValues;
                object vFreeRow = vNewRow;
                Units.edbcommon.FreeAndNil(ref vFreeRow);
                vNewRow = vFreeRow as TEDBRowsetRow;
            }
        }

        #endregion

    }
}
