/*
 * Fills a session's in-memory configuration tables with one row per source item. The sources are
 * engine configuration lists, the objects a named migrator reports, log events, files in the
 * backup and update stores, and server sessions and their locks. Every loader that adds rows takes
 * the shared FConfigTableManager as its target. It creates one scratch row and a row-values buffer
 * bound to it, then for each source item resets both, writes column values by fixed position and
 * calls Insert. The buffer and row are freed in a finally block. Because the positions are fixed
 * here, the table behind FConfigTableManager must have the matching column layout when a loader
 * runs.
 */
using Evberel.TelriTia.Data.Engine.Units;
using System;
using Evberel.TelriTia.Data;
namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalSessionManager : TEDBEngineSessionManager {
        /// <summary>
        /// Adds one row per entry in FConfig.DataTypes with its name, its description when it has
        /// one, and its binary size as an integer. An empty list adds no rows but still creates and
        /// frees the scratch row and buffer.
        /// </summary>
        internal void LoadDataTypesTable() {
            TEDBDataType vDataType;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            // Rows go into whatever table the shared FConfigTableManager manages at the moment of
            // the call, so the caller must have it set up before calling.
            vTableManager = ((TEDBTableManager)(FConfigTableManager));
            // A single scratch row from the target table is reused for every item rather than
            // creating a new row per item, which is why the loop resets it each time.
            vRow = ((TEDBRowsetRow)(((TEDBRowsetRow)(vTableManager.CreateNewRow()))));
            // The buffer is built from the target table's own column list, so Items positions
            // follow that table's column order. Every loader here writes from position 1 upward
            // and leaves position 0 alone.
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, vTableManager.Table.Columns, true);
            // The buffer is tied to the scratch row once, before the loop, and stays tied for
            // every item.
            vRowValues.Row = vRow;
            try
            {
                // The loop uses a last-index-then-count pattern. With 3 data types, vII starts at
                // 2, the test passes, vII becomes 3, and the body runs for indexes 0, 1 and 2.
                // With none, vII is -1, the test fails and the do-while is skipped, although a
                // do-while would otherwise run at least once.
                vII = (Convert.ToInt32(FConfig.DataTypes.Count - 1));
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        // The list element is cast to TEDBDataType. An element of another type
                        // throws at this point and ends the load, and the finally still frees the
                        // buffer and row.
                        vDataType = (TEDBDataType)(FConfig.DataTypes[vIIENum]);
                        // Row and values are reset before every item. A column this item skips,
                        // such as an empty description, then does not carry the previous item's
                        // value into the new row.
                        vRow.Initialize();
                        ((TEDBRowValues)(vRowValues)).Clear();
                        vRowValues.Items[1].AsString = vDataType.Name;
                        // Description is written only when it is non-empty. Otherwise column 2
                        // stays as Clear left it.
                        if (!string.IsNullOrEmpty(vDataType.Description))
                        {
                            vRowValues.Items[2].AsString = vDataType.Description;
                        }
                        vRowValues.Items[3].AsInteger = vDataType.BinarySize;
                        // The three counters start at zero and are passed by reference to every
                        // Insert of this call, so any changes Insert makes accumulate across
                        // items.
                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        // Incrementing before the while test is what ends the loop: once vIIENum
                        // equals the count held in vII, no index beyond the last item is read.
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                // FreeAndNil takes a ref Object, so the buffer is copied into an Object local,
                // freed, and whatever FreeAndNil leaves there is cast back into the typed
                // variable. This finally runs whether the loop finishes or throws partway through.
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)vTempRowValues;
                // The scratch row is freed second, after the values buffer that was bound to it,
                // using the same ref Object pattern.
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)vTempRow;
            }
        }
        
        /// <summary>
        /// Adds one row per collation in FConfig.Collations with only a name and an optional
        /// description. The pattern is the data-types loader's, with no size column.
        /// </summary>
        internal void LoadCollationsTable() {
            TEDBCollation vCollation;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            // This assignment compiles without a cast, so FConfigTableManager's declared type is
            // already assignable to TEDBTableManager.
            vTableManager = FConfigTableManager;
            vRow = ((TEDBRowsetRow)(vTableManager.CreateNewRow()));
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                // The same last-index loop applies: a count of 1 makes vII 0 and then 1, and the
                // body runs once for index 0.
                vII = (Convert.ToInt32(FConfig.Collations.Count - 1));
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        // This indexer already yields TEDBCollation, so no cast is needed here,
                        // unlike the data-types list.
                        vCollation = FConfig.Collations[vIIENum];
                        vRow.Initialize();
                        ((TEDBRowValues)(vRowValues)).Clear();
                        vRowValues.Items[1].AsString = vCollation.Name;
                        // An empty or null collation description leaves column 2 as Clear left it.
                        if (!string.IsNullOrEmpty(vCollation.Description))
                        {
                            vRowValues.Items[2].AsString = vCollation.Description;
                        }
                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Adds one row per configured module. Each module is loaded so that its own version,
        /// description, type, character set and SQL text can be read, then unloaded before the next
        /// one. A module that fails to load, or fails to report its details, still gets a row with
        /// at least its name and description.
        /// </summary>
        internal void LoadModulesTable() {
            TEDBModule vModule;
            TEDBConfig vConfig;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                // FConfig is read once into vConfig, and every later Modules access and
                // IsAdministrator check in this method goes through that local.
                vConfig = FConfig;
                // Modules.Count sets the loop bound the same way as elsewhere: two modules give
                // vII 1, then 2, and indexes 0 and 1.
                vII = Convert.ToInt32(vConfig.Modules.Count - 1);
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        vModule = vConfig.Modules[vIIENum];
                        try
                        {
                            // Any exception from LoadModule is caught and dropped, so a module
                            // that cannot be loaded still reaches the row-building step. The
                            // module getters below may then throw, and those exceptions are caught
                            // in turn.
                            vModule.LoadModule(0);
                        }
                        catch (Exception)
                        {
                        }
                        // This try/finally starts after the load attempt. UnloadModule therefore
                        // runs for every module, including one whose load just failed.
                        try
                        {
                            vRow.Initialize();
                            ((TEDBRowValues)(vRowValues)).Clear();
                            vRowValues.Items[1].AsString = vModule.Name;
                            if (!string.IsNullOrEmpty(vModule.Description))
                            {
                                vRowValues.Items[2].AsString = vModule.Description;
                            }
                            // The module path is filled only when LastCurrentUser is an
                            // administrator. For any other user, column 3 stays as Clear left it.
                            if (vConfig.IsAdministrator(((TEDBUser)(LastCurrentUser))))
                            {
                                vRowValues.Items[3].AsString = vModule.Path;
                            }
                            // Columns 4 to 9 come from the loaded module and are written in order.
                            // If one getter throws, the columns written before it keep their
                            // values, the rest stay empty, and the row is still inserted. For
                            // example, a failure in ModuleTypeName leaves columns 4 and 5 set and
                            // columns 6 to 9 empty.
                            try
                            {
                                vRowValues.Items[4].AsString = vModule.ModuleVersion;
                                vRowValues.Items[5].AsString = vModule.ModuleDescription;
                                vRowValues.Items[6].AsString = vModule.ModuleTypeName;
                                vRowValues.Items[7].AsString = vModule.ModuleCharSetName;
                                // Administrators and other users get create SQL from the same
                                // call. Only the third argument differs: false for administrators
                                // and true for everyone else.
                                if (vConfig.IsAdministrator(((TEDBUser)(LastCurrentUser))))
                                {
                                    vRowValues.Items[8].AsString = vModule.GetCreateSQL(true, false, false);
                                }
                                else
                                {
                                    vRowValues.Items[8].AsString = vModule.GetCreateSQL(true, false, true);
                                }
                                // Drop SQL uses the same arguments for every user. Being inside
                                // this try, a failure here leaves only column 9 empty.
                                vRowValues.Items[9].AsString = vModule.GetDropSQL(true, false);
                            }
                            catch (Exception)
                            {
                            }
                            // Insert sits outside the inner try, so an exception from Insert is
                            // not caught here. It runs the finally below, which unloads the
                            // module, and then ends the whole load.
                            vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        }
                        finally
                        {
                            // Unloading in finally pairs with the load above, so no module stays
                            // loaded past its own iteration, whether its row was inserted or not.
                            vModule.UnloadModule();
                        }
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Adds one row per configured text filter with filter type, module name, and create and
        /// drop SQL. Unlike the modules loader, there is no administrator check and no load step,
        /// and any getter that throws ends the whole load rather than just one row.
        /// </summary>
        internal void LoadTextFiltersTable() {
            TEDBTextFilter vTextFilter;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                vII = Convert.ToInt32(FConfig.TextFilters.Count - 1);
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        // The TextFilters indexer yields TEDBTextFilter directly, so the element
                        // is used without a cast.
                        vTextFilter = FConfig.TextFilters[vIIENum];
                        vRow.Initialize();
                        ((TEDBRowValues)(vRowValues)).Clear();
                        vRowValues.Items[1].AsString = vTextFilter.Name;
                        if (!string.IsNullOrEmpty(vTextFilter.Description))
                        {
                            vRowValues.Items[2].AsString = vTextFilter.Description;
                        }
                        // FilterType and ModuleName are written whatever their content, while
                        // Description is skipped when it is empty.
                        vRowValues.Items[3].AsString = vTextFilter.FilterType;
                        vRowValues.Items[4].AsString = vTextFilter.ModuleName;
                        // Create SQL uses the same arguments the modules loader uses for
                        // administrators, for every current user.
                        vRowValues.Items[5].AsString = vTextFilter.GetCreateSQL(true, false, false);
                        vRowValues.Items[6].AsString = vTextFilter.GetDropSQL(true, false);
                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Adds one row per configured word generator: its name, an optional description, the
        /// module name for generators that are not system objects, and its create and drop SQL.
        /// </summary>
        internal void LoadWordGeneratorsTable() {
            TEDBWordGenerator vWordGenerator;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                vII = Convert.ToInt32(FConfig.WordGenerators.Count - 1);
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        vWordGenerator = FConfig.WordGenerators[vIIENum];
                        vRow.Initialize();
                        ((TEDBRowValues)(vRowValues)).Clear();
                        vRowValues.Items[1].AsString = vWordGenerator.Name;
                        if (!string.IsNullOrEmpty(vWordGenerator.Description))
                        {
                            vRowValues.Items[2].AsString = vWordGenerator.Description;
                        }
                        // A generator flagged as a system object leaves column 3 empty. Only
                        // non-system generators record a module name.
                        if (!(vWordGenerator.SystemObject))
                        {
                            vRowValues.Items[3].AsString = vWordGenerator.ModuleName;
                        }
                        // Create and drop SQL go to columns 4 and 5 for every generator, system or
                        // not.
                        vRowValues.Items[4].AsString = vWordGenerator.GetCreateSQL(true, false, false);
                        vRowValues.Items[5].AsString = vWordGenerator.GetDropSQL(true, false);
                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Adds one row per entry in FConfig.Migrators with the same column layout and rules as the
        /// word-generator loader. Migrators that are system objects get no module name in column 3.
        /// </summary>
        internal void LoadMigratorsTable() {
            TEDBMigrator vMigrator;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                // With two migrators, vII goes from 1 to 2 and rows are added for indexes 0 and 1.
                // An empty list adds nothing.
                vII = Convert.ToInt32(FConfig.Migrators.Count - 1);
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        vMigrator = FConfig.Migrators[vIIENum];
                        vRow.Initialize();
                        ((TEDBRowValues)(vRowValues)).Clear();
                        vRowValues.Items[1].AsString = vMigrator.Name;
                        if (!string.IsNullOrEmpty(vMigrator.Description))
                        {
                            vRowValues.Items[2].AsString = vMigrator.Description;
                        }
                        // The SystemObject test decides only column 3. Every migrator still gets
                        // name, create SQL and drop SQL.
                        if (!(vMigrator.SystemObject))
                        {
                            vRowValues.Items[3].AsString = vMigrator.ModuleName;
                        }
                        vRowValues.Items[4].AsString = vMigrator.GetCreateSQL(true, false, false);
                        vRowValues.Items[5].AsString = vMigrator.GetDropSQL(true, false);
                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists the parameters of the single migrator named by FMigrator, one row per parameter.
        /// When FMigrator is null or empty, the table stays empty and no module is opened.
        /// Otherwise the migrator's module is opened and its parameters are set and then fetched.
        /// The module is closed in finally even when building a row throws.
        /// </summary>
        internal void LoadMigratorParamsTable() {
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBParamValue vParamValue;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBMigrator vMigrator;
            TEDBRowsetRow vRow;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = ((TEDBRowsetRow)(vTableManager.CreateNewRow()));
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FMigrator))
                {
                    // The migrator is looked up in FConfig.Migrators by the name held in
                    // FMigrator.
                    vMigrator = ((TEDBMigrator)(((TEDBMigrator)(FConfig.Migrators.FindByName(FMigrator, true)))));
                    // OpenModule is called before the try. CloseModule in the inner finally
                    // therefore runs only after the open has returned.
                    vMigrator.OpenModule();
                    try
                    {
                        // The migrator is opened, then given parameters through SetMigratorParams,
                        // and only then asked through GetParams for the ParamValues list read
                        // below.
                        SetMigratorParams(vMigrator);
                        vMigrator.GetParams();
                        // ParamValues.Count bounds the usual last-index loop, so a migrator
                        // reporting no parameters adds no rows.
                        vII = (Convert.ToInt32(vMigrator.ParamValues.Count - 1));
                        vIIENum = 0;
                        if ((vII >= vIIENum))
                        {
                            vII++;
                            do 
                            {
                                vParamValue = ((TEDBParamValue)(((TEDBParamValue)(vMigrator.ParamValues.Items[vIIENum]))));
                                vRow.Initialize();
                                ((TEDBRowValues)(vRowValues)).Clear();
                                vRowValues.Items[1].AsString = vParamValue.Name;
                                
                                // ParamType values 0 to 3 map to the four direction names. Any
                                // other value leaves column 2 empty.
                                switch (vParamValue.ParamType)
                                {
                                    case 0:
                                        vRowValues.Items[2].AsString = "Unknown";
                                        break;
                                    case 1:
                                        vRowValues.Items[2].AsString = "In";
                                        break;
                                    case 2:
                                        vRowValues.Items[2].AsString = "Out";
                                        break;
                                    case 3:
                                        vRowValues.Items[2].AsString = "InOut";
                                        break;
                                }
                                // Column 3 is set for every parameter from DataTypeToString of the
                                // data type and subtype, even when the switch below matches no
                                // case.
                                vRowValues.Items[3].AsString = edbtypefunc.DataTypeToString(vParamValue.DataType, vParamValue.SubType);
                                
                                // Only the data type codes listed below fill columns 4 to 7; any
                                // other code leaves all four empty. Codes 1 and 2 share a branch
                                // that writes the length to column 5, and only code 1 also gets a
                                // collation name in column 4.
                                switch (vParamValue.DataType)
                                {
                                    case 1:
                                    case 2:
                                        if ((vParamValue.DataType == 1))
                                        {
                                            vRowValues.Items[4].AsString = GetCollationName(vParamValue.Collation);
                                        }
                                        vRowValues.Items[5].AsInteger = vParamValue.Length;
                                        break;
                                    // Code 3 gets a collation name only when its subtype is 150,
                                    // and never gets a length.
                                    case 3:
                                        if ((vParamValue.SubType == 150))
                                        {
                                            vRowValues.Items[4].AsString = GetCollationName(vParamValue.Collation);
                                        }
                                        break;
                                    // Codes 5, 6 and 7 write only the scale, to column 7, and
                                    // leave column 6 empty.
                                    case 5:
                                    case 6:
                                    case 7:
                                        vRowValues.Items[7].AsInteger = vParamValue.Scale;
                                        break;
                                    // Codes 8 and 9 put a fixed number in column 6: 16 for code 8
                                    // and 19 for code 9. Only code 9 also records its scale in
                                    // column 7.
                                    case 8:
                                        vRowValues.Items[6].AsInteger = 16;
                                        break;
                                    case 9:
                                        vRowValues.Items[6].AsInteger = 19;
                                        vRowValues.Items[7].AsInteger = vParamValue.Scale;
                                        break;
                                }
                                // The parameter's current value is stored as text through
                                // AsString, whatever its data type.
                                vRowValues.Items[8].AsString = vParamValue.AsString;
                                // The zero-based list position goes to column 9, so the third
                                // parameter is stored as 2 and the reported order can be recovered
                                // from the table.
                                vRowValues.Items[9].AsInteger = vIIENum;
                                vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                vIIENum++;
                            } while (!(vII == vIIENum));
                        }
                    }
                    finally
                    {
                        // Closing the module in finally pairs with OpenModule above, whether all
                        // rows were inserted or one of them threw.
                        vMigrator.CloseModule();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists the table names reported by the migrator named in FMigrator, one name per row in
        /// column 1. No migrator name means no rows and no module is opened.
        /// </summary>
        internal void LoadMigratorTablesTable() {
            int vII;
            TEDBTableManager vTableManager;
            int vIIENum;
            TEDBMigrator vMigrator;
            TEDBStringsList vTableNames;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FMigrator))
                {
                    vMigrator = (TEDBMigrator)(FConfig.Migrators.FindByName(FMigrator, true));
                    // The open comes before the outer try, so the later CloseModule is reached
                    // only once OpenModule has returned.
                    vMigrator.OpenModule();
                    
                    try
                    {
                        SetMigratorParams(vMigrator);
                        // The name list is created after SetMigratorParams. Its own try/finally
                        // frees it before the outer finally closes the module.
                        vTableNames = new TEDBStringsList();
                        try
                        {
                            // GetTableNames fills the list passed in, and its Count then drives
                            // the loop. For example, 4 names give vII 3, then 4, and rows for
                            // indexes 0 to 3.
                            vMigrator.GetTableNames(vTableNames);
                            vII = (Convert.ToInt32(vTableNames.Count - 1));
                            vIIENum = 0;
                            if ((vII >= vIIENum))
                            {
                                vII++;
                                do 
                                {
                                    vRow.Initialize();
                                    ((TEDBRowValues)(vRowValues)).Clear();
                                    vRowValues.Items[1].AsString = vTableNames.Strings[vIIENum];
                                    vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                    vIIENum++;
                                } while (!(vII == vIIENum));
                            }
                        }
                        finally
                        {
                            // The temporary name list is freed with the same ref Object pattern
                            // used for the row buffers.
                            Object vTempList = ((TEDBStringsList)(vTableNames));
                            edbcommon.FreeAndNil(ref vTempList);
                            vTableNames = (TEDBStringsList)(vTempList);
                        }
                    }
                    finally
                    {
                        // Closing the module comes after the list is freed, whether the listing
                        // succeeded or threw.
                        vMigrator.CloseModule();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists view names from the migrator named in FMigrator, one per row. The open, parameter
        /// setting, list freeing and close follow the same order as the tables loader.
        /// </summary>
        internal void LoadMigratorViewsTable() {
            int vII;
            TEDBTableManager vTableManager;
            int vIIENum;
            TEDBMigrator vMigrator;
            TEDBStringsList vViewNames;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FMigrator))
                {
                    vMigrator = (TEDBMigrator)(FConfig.Migrators.FindByName(FMigrator, true));
                    vMigrator.OpenModule();
                    
                    try
                    {
                        SetMigratorParams(vMigrator);
                        vViewNames = new TEDBStringsList();
                        try
                        {
                            // GetViewNames fills the list in place of GetTableNames. An empty
                            // result gives vII -1 and no rows.
                            vMigrator.GetViewNames(vViewNames);
                            vII = Convert.ToInt32(vViewNames.Count - 1);
                            vIIENum = 0;
                            if ((vII >= vIIENum))
                            {
                                vII++;
                                do 
                                {
                                    vRow.Initialize();
                                    ((TEDBRowValues)(vRowValues)).Clear();
                                    vRowValues.Items[1].AsString = vViewNames.Strings[vIIENum];
                                    vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                    vIIENum++;
                                } while (!(vII == vIIENum));
                            }
                        }
                        finally
                        {
                            // The view list is freed first, then the module is closed in the outer
                            // finally.
                            Object vTempList = ((TEDBStringsList)(vViewNames));
                            edbcommon.FreeAndNil(ref vTempList);
                            vViewNames = (TEDBStringsList)(vTempList);
                        }
                    }
                    finally
                    {
                        vMigrator.CloseModule();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists function names from the migrator named in FMigrator, one per row in column 1, with
        /// the same nesting of open, list and close as the views loader.
        /// </summary>
        internal void LoadMigratorFunctionsTable() {
            int vII;
            TEDBTableManager vTableManager;
            int vIIENum;
            TEDBMigrator vMigrator;
            TEDBStringsList vFunctionNames;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FMigrator))
                {
                    vMigrator = (TEDBMigrator)(FConfig.Migrators.FindByName(FMigrator, true));
                    vMigrator.OpenModule();
                    
                    try
                    {
                        SetMigratorParams(vMigrator);
                        vFunctionNames = new TEDBStringsList();
                        try
                        {
                            // The list is filled by GetFunctionNames after SetMigratorParams has
                            // run on the open module.
                            vMigrator.GetFunctionNames(vFunctionNames);
                            vII = Convert.ToInt32(vFunctionNames.Count - 1);
                            vIIENum = 0;
                            if ((vII >= vIIENum))
                            {
                                vII++;
                                do 
                                {
                                    vRow.Initialize();
                                    ((TEDBRowValues)(vRowValues)).Clear();
                                    vRowValues.Items[1].AsString = vFunctionNames.Strings[vIIENum];
                                    vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                    vIIENum++;
                                } while (!(vII == vIIENum));
                            }
                        }
                        finally
                        {
                            // The function list is freed before the module is closed.
                            Object vTempList = ((TEDBStringsList)(vFunctionNames));
                            edbcommon.FreeAndNil(ref vTempList);
                            vFunctionNames = (TEDBStringsList)(vTempList);
                        }
                    }
                    finally
                    {
                        vMigrator.CloseModule();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists procedure names from the migrator named in FMigrator, one per row in column 1. An
        /// empty FMigrator skips everything, including opening the module.
        /// </summary>
        internal void LoadMigratorProceduresTable() {
            int vII;
            TEDBTableManager vTableManager;
            int vIIENum;
            TEDBMigrator vMigrator;
            TEDBStringsList vProcedureNames;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = ((TEDBRowsetRow)(vTableManager.CreateNewRow()));
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FMigrator))
                {
                    vMigrator = (TEDBMigrator)(FConfig.Migrators.FindByName(FMigrator, true));
                    vMigrator.OpenModule();
                    
                    try
                    {
                        SetMigratorParams(vMigrator);
                        vProcedureNames = new TEDBStringsList();
                        try
                        {
                            // GetProcedureNames fills the list, and its count sets the loop bound
                            // exactly as in the other migrator loaders.
                            vMigrator.GetProcedureNames(vProcedureNames);
                            vII = Convert.ToInt32(vProcedureNames.Count - 1);
                            vIIENum = 0;
                            if ((vII >= vIIENum))
                            {
                                vII++;
                                do 
                                {
                                    vRow.Initialize();
                                    ((TEDBRowValues)(vRowValues)).Clear();
                                    vRowValues.Items[1].AsString = vProcedureNames.Strings[vIIENum];
                                    vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                    vIIENum++;
                                } while (!(vII == vIIENum));
                            }
                        }
                        finally
                        {
                            // The procedure list is freed before the module is closed.
                            Object vTempList = ((TEDBStringsList)(vProcedureNames));
                            edbcommon.FreeAndNil(ref vTempList);
                            vProcedureNames = (TEDBStringsList)(vTempList);
                        }
                    }
                    finally
                    {
                        vMigrator.CloseModule();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Copies each event in the log into a row, but only when LastCurrentUser is an
        /// administrator. Any other user gets an empty table, and the log manager's read is never
        /// begun. FEvent is a shared buffer that First and Next fill in place, so each pass reads
        /// the event just fetched.
        /// </summary>
        internal void LoadLogEventsTable() {
            TEDBLogEvent vEvent;
            TEDBTableManager vTableManager;
            TEDBLogManager vLogManager;
            bool vLoop;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (FConfig.IsAdministrator(((TEDBUser)(LastCurrentUser))))
                {
                    // The log manager comes from the FLogManager field, cast to TEDBLogManager for
                    // the read calls below.
                    vLogManager = ((TEDBLogManager)(FLogManager));
                    // BeginRead is called before the try and EndRead in finally, so an insert that
                    // throws still ends the read.
                    vLogManager.BeginRead();
                    try
                    {
                        // When First returns false, the loop is never entered and no row is added.
                        if (vLogManager.First(FEvent))
                        {
                            // vLoop is reassigned from Next at the bottom of the body. The body
                            // runs for the event First fetched and then once more for each further
                            // event Next reports.
                            vLoop = true;
                            while(vLoop)
                            {
                                // vEvent is FEvent cast to TEDBLogEvent. The Version read below
                                // through FEvent therefore comes from the same object as the other
                                // columns.
                                vEvent = ((TEDBLogEvent)(FEvent));
                                vRow.Initialize();
                                ((TEDBRowValues)(vRowValues)).Clear();
                                vRowValues.Items[1].AsString = vEvent.CategoryName;
                                vRowValues.Items[2].AsString = vEvent.FunctionName;
                                // An error code is recorded only for category 2, and only when it
                                // is non-zero. A code of 0, or any other category, leaves column 3
                                // empty.
                                if ((vEvent.Category == 2))
                                {
                                    if ((vEvent.ErrorCode != 0))
                                    {
                                        vRowValues.Items[3].AsInteger = vEvent.ErrorCode;
                                    }
                                }
                                if (!string.IsNullOrEmpty(vEvent.Description))
                                {
                                    vRowValues.Items[4].AsString = vEvent.Description;
                                }
                                // Timestamp, version, build and product type are always written.
                                // User, session name, session description and address are written
                                // only when non-empty.
                                vRowValues.Items[5].AsTimeStamp = vEvent.DateTime;
                                vRowValues.Items[6].AsCurrency = FEvent.Version;
                                vRowValues.Items[7].AsInteger = vEvent.Build;
                                vRowValues.Items[8].AsString = vEvent.ProductType;
                                if (!string.IsNullOrEmpty(vEvent.UserName))
                                {
                                    vRowValues.Items[9].AsString = vEvent.UserName;
                                }
                                vRowValues.Items[10].AsString = vEvent.ProcessName;
                                vRowValues.Items[11].AsInteger = vEvent.ThreadID;
                                vRowValues.Items[12].AsInteger = vEvent.SessionID;
                                if (!string.IsNullOrEmpty(vEvent.SessionName))
                                {
                                    vRowValues.Items[13].AsString = vEvent.SessionName;
                                }
                                if (!string.IsNullOrEmpty(vEvent.SessionDescription))
                                {
                                    vRowValues.Items[14].AsString = vEvent.SessionDescription;
                                }
                                if (!string.IsNullOrEmpty(vEvent.Address))
                                {
                                    vRowValues.Items[15].AsString = vEvent.Address;
                                }
                                // Process name, thread ID, session ID and the encrypted flag are
                                // written for every event without checks.
                                vRowValues.Items[16].AsBoolean = vEvent.Encrypted;
                                vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                // Next refills FEvent with the following event, and its false
                                // result ends the loop.
                                vLoop = vLogManager.Next(((TEDBLogEvent)(FEvent)));
                            }
                        }
                    }
                    finally
                    {
                        vLogManager.EndRead();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists the files in the store named by FBackupsStore that match the backup extension, one
        /// row per file. When FBackupsStore is null or empty, no store is opened and the table
        /// stays empty.
        /// </summary>
        internal void LoadBackupsTable() {
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBStoreFile vStoreFile;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            TEDBRowsetRowValues vRowValues;
            TEDBLocalStoreManager vStoreManager;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FBackupsStore))
                {
                    // The store is opened with a shared lock, and Close(false) in the finally block
                    // releases it after the listing whether or not an insert throws. The updates
                    // loader does the same.
                    vStoreManager = (TEDBLocalStoreManager)(OpenStore(FBackupsStore, TEDBLockType.ltShared, false));
                    try
                    {
                        // The filter is "*" followed by the configured backup extension, so only
                        // files with that extension are listed. RefreshFiles runs inside the try,
                        // so the store is closed even if it throws.
                        vStoreManager.RefreshFiles(("*" + FSettings.BackupExtension));
                        // NumStoreFiles after the refresh bounds the loop. Zero files give vII -1
                        // and no rows.
                        vII = Convert.ToInt32(vStoreManager.FilesList.NumStoreFiles - 1);
                        vIIENum = 0;
                        if ((vII >= vIIENum))
                        {
                            vII++;
                            do 
                            {
                                vStoreFile = vStoreManager.FilesList.StoreFiles[vIIENum];
                                vRow.Initialize();
                                ((TEDBRowValues)(vRowValues)).Clear();
                                // Column 1 holds ExtractFileRoot applied to the file name with the
                                // same extension used in the filter, not the raw file name.
                                vRowValues.Items[1].AsString = edbfilemgr.ExtractFileRoot(vStoreFile.Name, FSettings.BackupExtension);
                                if (!string.IsNullOrEmpty(vStoreFile.Description))
                                {
                                    vRowValues.Items[2].AsString = vStoreFile.Description;
                                }
                                vRowValues.Items[3].AsString = vStoreFile.DatabaseName;
                                // Description and database path are optional. Database name,
                                // creation time and creator are always written.
                                if (!string.IsNullOrEmpty(vStoreFile.DatabasePath))
                                {
                                    vRowValues.Items[4].AsString = vStoreFile.DatabasePath;
                                }
                                vRowValues.Items[5].AsTimeStamp = vStoreFile.CreatedOn;
                                vRowValues.Items[6].AsString = vStoreFile.CreatedBy;
                                // Compression level, size as a large integer, the catalog flag and
                                // the catalog version come straight from the store file entry.
                                vRowValues.Items[7].AsInteger = vStoreFile.CompressionLevel;
                                vRowValues.Items[8].AsLargeInt = vStoreFile.Size;
                                vRowValues.Items[9].AsBoolean = vStoreFile.IncludesCatalog;
                                vRowValues.Items[10].AsCurrency = vStoreFile.CatalogVersion;
                                // Column 11 holds the table count, and column 12 holds the single
                                // string StringsArrayToString builds from the Tables array and
                                // that same count.
                                vRowValues.Items[11].AsInteger = vStoreFile.NumTables;
                                vRowValues.Items[12].AsString = edbstring.StringsArrayToString(vStoreFile.Tables, vStoreFile.NumTables);
                                vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                vIIENum++;
                            } while (!(vII == vIIENum));
                        }
                    }
                    finally
                    {
                        vStoreManager.Close(false);
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists the files in the store named by FUpdatesStore that match the update extension, one
        /// row per file. It follows the backups loader except that it has no catalog columns.
        /// </summary>
        internal void LoadUpdatesTable() {
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBStoreFile vStoreFile;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            TEDBRowsetRowValues vRowValues;
            TEDBLocalStoreManager vStoreManager;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                if (!string.IsNullOrEmpty(FUpdatesStore))
                {
                    vStoreManager = ((TEDBLocalStoreManager)(OpenStore(FUpdatesStore, TEDBLockType.ltShared, false)));
                    try
                    {
                        // Files are filtered by the update extension, not the backup one. The same
                        // extension is passed to ExtractFileRoot for column 1.
                        vStoreManager.RefreshFiles(("*" + FSettings.UpdateExtension));
                        // An empty store gives NumStoreFiles 0, so vII is -1 and the loop is
                        // skipped. The store is still closed in finally.
                        vII = Convert.ToInt32(vStoreManager.FilesList.NumStoreFiles - 1);
                        vIIENum = 0;
                        if ((vII >= vIIENum))
                        {
                            vII++;
                            do 
                            {
                                vStoreFile = vStoreManager.FilesList.StoreFiles[vIIENum];
                                vRow.Initialize();
                                ((TEDBRowValues)(vRowValues)).Clear();
                                vRowValues.Items[1].AsString = edbfilemgr.ExtractFileRoot(vStoreFile.Name, FSettings.UpdateExtension);
                                if (!string.IsNullOrEmpty(vStoreFile.Description))
                                {
                                    vRowValues.Items[2].AsString = vStoreFile.Description;
                                }
                                vRowValues.Items[3].AsString = vStoreFile.DatabaseName;
                                if (!string.IsNullOrEmpty(vStoreFile.DatabasePath))
                                {
                                    vRowValues.Items[4].AsString = vStoreFile.DatabasePath;
                                }
                                vRowValues.Items[5].AsTimeStamp = vStoreFile.CreatedOn;
                                vRowValues.Items[6].AsString = vStoreFile.CreatedBy;
                                vRowValues.Items[7].AsInteger = vStoreFile.CompressionLevel;
                                vRowValues.Items[8].AsLargeInt = vStoreFile.Size;
                                // Without the catalog flag and version that the backups loader
                                // writes at 9 and 10, the table count and table string sit at
                                // columns 9 and 10 here instead of 11 and 12.
                                vRowValues.Items[9].AsInteger = vStoreFile.NumTables;
                                vRowValues.Items[10].AsString = edbstring.StringsArrayToString(vStoreFile.Tables, vStoreFile.NumTables);
                                vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                vIIENum++;
                            } while (!(vII == vIIENum));
                        }
                    }
                    finally
                    {
                        vStoreManager.Close(false);
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// Lists the user sessions only when the engine is a server engine; for a local session the
        /// table stays empty. The engine's session loop holds the engine read lock, so sessions
        /// cannot come or go while the list is read.
        /// </summary>
        internal void LoadServerSessionsTable() {
            TEDBServerEngineManager vServerEngineManager;
            TEDBServerUserSessionManager vServerSessionManager;
            // vHandle and vSessionManager start at 0 and null and are passed by ref, so each
            // NextSessionManager call receives what the previous call left in them.
            TEDBEngineSessionManager vSessionManager = null;
            int vHandle = 0;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                // The as cast yields null for any engine manager that is not a
                // TEDBServerEngineManager, and then neither the session loop nor any insert runs.
                vServerEngineManager = EngineManager as TEDBServerEngineManager;
                if (vServerEngineManager != null)
                {
                    // BeginSessionManagerLoop is called before the try and EndSessionManagerLoop
                    // in finally, so an insert that throws still ends the loop.
                    vServerEngineManager.BeginSessionManagerLoop();
                    try
                    {
                        // The loop continues while NextSessionManager returns true. The four
                        // trailing arguments are the same on every call.
                        while (vServerEngineManager.NextSessionManager(ref vHandle, ref vSessionManager, 0, false, 0xFFFFFFFF, 0))
                        {
                            // Session managers that are not TEDBServerUserSessionManager are
                            // passed over without a row, and the loop moves to the next one.
                            vServerSessionManager = vSessionManager as TEDBServerUserSessionManager;
                            if (vServerSessionManager != null)
                            {
                                vRow.Initialize();
                                ((TEDBRowValues)(vRowValues)).Clear();
                                // Handle, name, both timestamps, the connected and encrypted
                                // flags, address and process name are always written. Description
                                // and current user name are written only when non-empty.
                                vRowValues.Items[1].AsInteger = vServerSessionManager.Handle;
                                vRowValues.Items[2].AsString = vServerSessionManager.Name;
                                if (!string.IsNullOrEmpty(vServerSessionManager.Description))
                                {
                                    vRowValues.Items[3].AsString = vServerSessionManager.Description;
                                }
                                vRowValues.Items[4].AsTimeStamp = vServerSessionManager.Created;
                                vRowValues.Items[5].AsTimeStamp = vServerSessionManager.LastConnected;
                                vRowValues.Items[6].AsBoolean = vServerSessionManager.Connected;
                                vRowValues.Items[7].AsBoolean = vServerSessionManager.Encrypted;
                                vRowValues.Items[8].AsString = vServerSessionManager.Address;
                                if (!string.IsNullOrEmpty(vServerSessionManager.CurrentUserName))
                                {
                                    vRowValues.Items[9].AsString = vServerSessionManager.CurrentUserName;
                                }
                                vRowValues.Items[10].AsString = vServerSessionManager.ProcessName;
                                vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                            }
                        }
                    }
                    finally
                    {
                        vServerEngineManager.EndSessionManagerLoop();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        /// <summary>
        /// For each server user session, its locks are gathered, turned into rows and freed in
        /// finally. Lock type 4 is a row lock and adds the locked row number. For a local session
        /// the table stays empty.
        /// </summary>
        internal void LoadServerSessionLocksTable() {
            TEDBServerEngineManager vServerEngineManager;
            TEDBServerUserSessionManager vServerSessionManager;
            TEDBEngineSessionManager vSessionManager = null;
            TEDBLock vServerSessionLock;
            int vHandle = 0;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                vServerEngineManager = EngineManager as TEDBServerEngineManager;
                if (vServerEngineManager != null)
                {
                    vServerEngineManager.BeginSessionManagerLoop();
                    try
                    {
                        // The same ref-carried handle and session manager walk the sessions here
                        // as in the sessions loader.
                        while (vServerEngineManager.NextSessionManager(ref vHandle, ref vSessionManager, 0, false, 0xFFFFFFFF, 0))
                        {
                            vServerSessionManager = vSessionManager as TEDBServerUserSessionManager;
                            if (vServerSessionManager != null)
                            {
                                // GetLocks runs before the try and FreeLocks in finally, so each
                                // session's lock list exists only while that session's rows are
                                // built.
                                vServerSessionManager.GetLocks();
                                try
                                {
                                    // NumLocks bounds a plain for loop. A session with zero locks
                                    // adds no rows, but GetLocks and FreeLocks still run for it.
                                    for (int vII = 0; vII < vServerSessionManager.NumLocks; vII++)
                                    {
                                        vServerSessionLock = vServerSessionManager.Locks[vII];
                                        vRow.Initialize();
                                        ((TEDBRowValues)(vRowValues)).Clear();
                                        // The session handle and name are repeated on every lock
                                        // row, so each lock can be matched to its session.
                                        vRowValues.Items[1].AsInteger = vServerSessionManager.Handle;
                                        vRowValues.Items[2].AsString = vServerSessionManager.Name;
                                        vRowValues.Items[3].AsString = vServerSessionLock.DatabaseName;
                                        vRowValues.Items[4].AsString = vServerSessionLock.ObjectName;
                                        vRowValues.Items[5].AsString = vServerSessionLock.ObjectType;
                                        // A LockType outside 1 to 4 leaves column 6 empty. Columns
                                        // 3 to 5 are still filled from the lock.
                                        switch (vServerSessionLock.LockType)
                                        {
                                            case 1:
                                                vRowValues.Items[6].AsString = "Shared";
                                                break;
                                            case 2:
                                                vRowValues.Items[6].AsString = "Exclusive";
                                                break;
                                            case 3:
                                                vRowValues.Items[6].AsString = "Transaction";
                                                break;
                                            case 4:
                                                vRowValues.Items[6].AsString = "Row";
                                                vRowValues.Items[7].AsInteger = vServerSessionLock.Number;
                                                break;
                                        }
                                        vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                                    }
                                }
                                finally
                                {
                                    // FreeLocks runs after the last lock row of this session, or
                                    // right after an insert that throws, before the next session
                                    // is fetched.
                                    vServerSessionManager.FreeLocks();
                                }
                            }
                        }
                    }
                    finally
                    {
                        vServerEngineManager.EndSessionManagerLoop();
                    }
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
        
        internal void LoadServerStatisticsTable() {
            return;
        }
        
        /// <summary>
        /// Adds rows for users in FConfig.Users. An administrator sees every user, and any other
        /// user sees only the entry equal to their own user.
        /// </summary>
        internal void LoadUsersTable() {
            TEDBUser vUser;
            TEDBConfig vConfig;
            int vII;
            int vIIENum;
            TEDBTableManager vTableManager;
            TEDBRowsetRow vRow;
            int vInsertCount = 0;
            int vUpdateCount = 0;
            int vDeleteCount = 0;
            TEDBRowsetRowValues vRowValues;
            vTableManager = FConfigTableManager;
            vRow = (TEDBRowsetRow)(vTableManager.CreateNewRow());
            vRowValues = new TEDBRowsetRowValues(Settings.CharacterSet,vTableManager.Table.Columns, true);
            vRowValues.Row = vRow;
            try
            {
                vConfig = FConfig;
                // Users.Count sets the loop bound. The loop visits every index even when most
                // users are filtered out.
                vII = Convert.ToInt32(vConfig.Users.Count - 1);
                vIIENum = 0;
                if ((vII >= vIIENum))
                {
                    vII++;
                    do 
                    {
                        // The test is made for each user. When LastCurrentUser is an administrator
                        // it passes for all users. Otherwise object.Equals lets through only
                        // entries equal to LastCurrentUser, so a non-administrator among three
                        // users gets a row only for the matching entry.
                        if ((vConfig.IsAdministrator(((TEDBUser)(LastCurrentUser))) || object.Equals(((TEDBUser)(LastCurrentUser)), ((TEDBUser)(vConfig.Users[vIIENum])))))
                        {
                            vUser = vConfig.Users[vIIENum];
                            vRow.Initialize();
                            ((TEDBRowValues)(vRowValues)).Clear();
                            vRowValues.Items[1].AsString = vUser.Name;
                            // Passwords are copied only when Settings.ShowPasswords is on, for
                            // administrators as well as other users.
                            if (Settings.ShowPasswords)
                            {
                                vRowValues.Items[2].AsString = vUser.Password;
                            }
                            // A PasswordChanged of 0 leaves column 3 empty. Any other value is
                            // written as a timestamp.
                            if ((vUser.PasswordChanged != 0))
                            {
                                vRowValues.Items[3].AsTimeStamp = vUser.PasswordChanged;
                            }
                            if (!string.IsNullOrEmpty(vUser.Description))
                            {
                                vRowValues.Items[4].AsString = vUser.Description;
                            }
                            // Attributes, like Description, is written only when non-empty.
                            if (!string.IsNullOrEmpty(vUser.Attributes))
                            {
                                vRowValues.Items[5].AsString = vUser.Attributes;
                            }
                            // Create and drop SQL use the same arguments for every user shown.
                            vRowValues.Items[6].AsString = vUser.GetCreateSQL(true, false, false);
                            vRowValues.Items[7].AsString = vUser.GetDropSQL(true, false);
                            vTableManager.Insert(((TEDBRowsetRowValues)(vRowValues)), ref vInsertCount, ref vUpdateCount, ref vDeleteCount, false);
                        }
                        // The index advances for skipped users too, so the loop still ends after
                        // the last entry.
                        vIIENum++;
                    } while (!(vII == vIIENum));
                }
            }
            finally
            {
                Object vTempRowValues = ((TEDBRowsetRowValues)(vRowValues));
                edbcommon.FreeAndNil(ref vTempRowValues);
                vRowValues = (TEDBRowsetRowValues)(vTempRowValues);
                Object vTempRow = ((TEDBRowsetRow)(vRow));
                edbcommon.FreeAndNil(ref vTempRow);
                vRow = (TEDBRowsetRow)(vTempRow);
            }
        }
    }
}
