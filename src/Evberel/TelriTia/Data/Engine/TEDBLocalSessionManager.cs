/*
 * Builds and tears down a local session's configuration machinery, and hands out per-database and
 * per-store managers. Initialize creates the evaluator, the expression tools, the in-memory
 * config, and the lock, config and log managers, and routes their events back to this object. If
 * any step fails, UnInitialize frees whatever was built. Database and store managers are created
 * on first request and cached in DatabaseManagers and StoreManagers under a handle kept on the
 * container object. CreateConfigDatabase registers read-only virtual system tables, whose rows
 * LoadConfigTable fills later as the system user, bracketed by PushCurrentUser and PopCurrentUser.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
public partial class TEDBLocalSessionManager : TEDBEngineSessionManager
{
/// <summary>
/// Set only at the end of a successful Initialize and cleared by UnInitialize, so a second
/// Initialize call does nothing until UnInitialize has run.
/// </summary>
internal bool FInitialized;
internal TEDBLocalSessionEngineManagerSettings FSettings;
/// <summary>
/// When false, CreateConfigDatabase returns without registering any system tables.
/// </summary>
internal bool FCreateConfigInformation;
internal TEDBCompressionManager FCompressionManager;
internal TEDBExprParser FParser;
internal TEDBExprValidater FValidater;
internal TEDBExprBuilder FBuilder;
internal TEDBConfig FConfig;
internal TEDBConfigManager FConfigManager;
internal TEDBFileManager FConfigFileManager;
internal TEDBConfigLockManager FLockManager;
internal TEDBLog FLog;
internal TEDBLogManager FLogManager;
internal int FCurrentUserID;
internal string FCurrentUserName;
/// <summary>
/// Replaced by FConfig.SystemUser between PushCurrentUser and PopCurrentUser while config tables
/// are created, dropped or loaded.
/// </summary>
internal TEDBUser FCurrentUser;
internal int FNumCurrentUsers;
internal TEDBUser[] FCurrentUsers;
internal TEDBLocalDatabaseManager FConfigDatabaseManager;
internal TEDBTableManager FConfigTableManager;
/// <summary>
/// While true, LoadConfigTable does nothing, so tables being registered are not populated
/// mid-creation.
/// </summary>
internal bool FCreatingConfigDatabase;
internal bool FDroppingConfigDatabase;
/// <summary>
/// Guards LoadConfigTable against re-entry while a table is being filled.
/// </summary>
internal bool FPopulatingConfigDatabase;
internal TEDBLocalStoreManager FTemporaryStoreManager;
internal TEDBLogEvent FEvent;
/// <summary>
/// These store and migrator fields are reset to empty strings, or to ID 0, on each Initialize.
/// </summary>
internal string FBackupsStore;
internal string FFilesStore;
internal string FUpdatesStore;
internal string FMigrator;
internal TEDBMemoryStream FMigratorParams;
internal string FInformationCollation;
internal int FInformationCollationID;
internal TEDBLocalExprEvaluator FEvaluator;
internal TEDBEvaluatorContext FContext;
/// <summary>
/// Stays null until GetCachedUpdatesManager first needs it.
/// </summary>
internal TEDBCachedUpdatesManager FCachedUpdatesManager;

/// <summary>
/// The value is copied into an object variable because FreeAndNil takes an object by ref. Whatever
/// FreeAndNil leaves there is cast back to T. Callers assign the result to their own field or
/// local.
/// </summary>
private static T FreeObject<T>(T Value) where T : class
{
object aObject = Value;
edbcommon.FreeAndNil(ref aObject);
return aObject as T;
}

/// <summary>
/// Lazy: the first call creates and caches the manager, and later calls return the same instance
/// until UnInitialize frees it.
/// </summary>
internal TEDBCachedUpdatesManager GetCachedUpdatesManager()
{
TEDBCachedUpdatesManager result;
if (FCachedUpdatesManager == null)
FCachedUpdatesManager = CreateCachedUpdatesManager();
result = FCachedUpdatesManager;
return result;
}

internal void Initialize()
{
if (!FInitialized) {
// Runs before the try, so a failure here does not trigger UnInitialize.
CheckConfigPath();
try {
FEvaluator = new  TEDBLocalExprEvaluator(
FSettings.CharacterSet, FSettings.StandardNullBehavior);
FContext = new  TEDBEvaluatorContext();
TEDBConfig aConfig;
TEDBConfigManager aConfigManager;
{
// The context's progress, status and log events are forwarded to this session's DoJob handlers.
var with = FContext;
with.set_OnProgress(new TEDBProgressEvent(DoJobProgress));
with.set_OnStatusMessage(new TEDBUserStatusMessageEvent(DoJobStatusMessage));
with.set_OnLogMessage(new TEDBLogMessageEvent(DoJobLogMessage));
}
FCompressionManager = new TEDBCompressionManager();
FParser = new TEDBExprParser();
FValidater = new  TEDBExprValidater(FSettings.StandardNullBehavior);
FBuilder = new TEDBExprBuilder();
FConfig = new TEDBConfig(null);
aConfig = FConfig;
// The config takes its name, character set and path from the settings, and shares the single
// parser, validater and builder created just above.
aConfig.Name = FSettings.ConfigName;
aConfig.CharacterSet = FSettings.CharacterSet;
aConfig.Path = FSettings.ConfigPath;
aConfig.CacheModuleDLLs = FSettings.CacheModuleDLLs;
aConfig.Parser = FParser;
aConfig.Validater = FValidater;
aConfig.Builder = FBuilder;
// Catalog, module and collation callbacks route back to this manager. ModuleLoad and ModuleUnload
// use FLockManager, which is assigned a few steps below, so no module may load before then.
aConfig.set_OnObjectRemoved(new TEDBObjectRemovedEvent(ObjectRemoved));
aConfig.set_OnBeginReadCatalog(new TEDBCatalogEvent(BeginReadCatalog));
aConfig.set_OnEndReadCatalog(new TEDBCatalogEvent(EndReadCatalog));
aConfig.set_OnBeginUpdateCatalog(new TEDBCatalogEvent(BeginUpdateCatalog));
aConfig.set_OnCancelUpdateCatalog(new TEDBCatalogEvent(CancelUpdateCatalog));
aConfig.set_OnEndUpdateCatalog(new TEDBCatalogEvent(EndUpdateCatalog));
aConfig.set_OnModuleLoad(new TEDBModuleLoadEvent(ModuleLoad));
aConfig.set_OnModuleLoadError(new TEDBModuleLoadErrorEvent(ModuleLoadError));
aConfig.set_OnModuleUnload(new TEDBModuleUnloadEvent(ModuleUnload));
aConfig.set_OnGetCollationName(new TEDBGetCollationNameEvent(GetCollationName));
aConfig.set_OnGetInformationCollationName(new TEDBGetCollationNameEvent(GetInformationCollationName));
FConfigFileManager = EngineManager.GetConfigFileManager(
FSettings.ConfigMemory, FSettings.LargeFileSupport);
// Must follow the character-set assignment above, because LoadConfigCollations picks the base
// collation from FConfig.CharacterSet.
LoadConfigDataTypes();
LoadConfigCollations();
FLockManager = CreateConfigLockManager();
{
var with1 = FLockManager;
// All three files share ConfigName and differ only by extension. For example, name "A" with lock
// ".l", config ".c" and copy ".b" gives "A.l", "A.c" and a backup copy of "A.c.b".
with1.FileName = FSettings.ConfigName + FSettings.LockExtension;
with1.LicensedSessionCount = EngineManager.NumLicensedSessionManagers;
with1.ReverseLockSlot = ExcludeFromLicenseCount;
}
FConfigManager = new TEDBConfigManager(FConfig, FLockManager, FConfigFileManager, this);
aConfigManager = FConfigManager;
// Initialize is called on the config manager before its file names and event handlers are
// assigned.
aConfigManager.Initialize();
aConfigManager.FileName = FSettings.ConfigName + FSettings.ConfigExtension;
aConfigManager.BackupCopyFileName = aConfigManager.FileName + FSettings.CopyExtension;
aConfigManager.set_ConfigObjectChanged(new TEDBConfigObjectNotifyEvent(ConfigChanged));
aConfigManager.set_OnSaveConfigObject(new TEDBConfigObjectNotifyEvent(SaveConfig));
FLog = new TEDBLog(FConfig);
FLogManager = new TEDBLocalLogManager(FLog, FLockManager, FConfigFileManager, this);
{
var with2 = FLogManager;
with2.FileName = FSettings.ConfigName + FSettings.LogExtension;
with2.MaximumFileSize = FSettings.MaximumLogFileSize;
with2.set_LogEventsChanged(new TEDBLogNotifyEvent(LogChanged));
}
// The log event object is built on the log manager, so it is freed before the log manager in
// UnInitialize.
FEvent = new TEDBLogEvent(FLogManager);
FBackupsStore = "";
FFilesStore = "";
FUpdatesStore = "";
FMigrator = "";
FMigratorParams = new TEDBMemoryStream(FSettings.CharacterSet);
FInformationCollation = "";
FInformationCollationID = 0;
// Creation is left to GetCachedUpdatesManager.
FCachedUpdatesManager = null;
// Reached only after every step above has succeeded.
FInitialized = true;
}
catch (Exception)
{
// Frees the partly built state, then rethrows the original exception.
UnInitialize();
throw;
}
}
}

/// <summary>
/// Frees in roughly reverse order of creation, dependents first: the event before the log manager,
/// the log manager before the log and lock manager, and the config manager before the config.
/// FConfigFileManager is not freed here, since it was obtained from EngineManager.
/// </summary>
internal void UnInitialize()
{
FCachedUpdatesManager = FreeObject(FCachedUpdatesManager);
FEvent = FreeObject(FEvent);
FMigratorParams = FreeObject(FMigratorParams);
FLogManager = FreeObject(FLogManager);
FLog = FreeObject(FLog);
FConfigManager = FreeObject(FConfigManager);
FLockManager = FreeObject(FLockManager);
FConfig = FreeObject(FConfig);
FBuilder = FreeObject(FBuilder);
FValidater = FreeObject(FValidater);
FParser = FreeObject(FParser);
FCompressionManager = FreeObject(FCompressionManager);
FContext = FreeObject(FContext);
FEvaluator = FreeObject(FEvaluator);
FInitialized = false;
}

internal void FreeDatabaseManagers()
{
DatabaseManagers.FreeObjects();
}

/// <summary>
/// Each object in DatabaseManagers must be a TEDBLocalDatabaseManager; the cast would yield null
/// for any other type. NextObject advances aSlot and returns false after the last object.
/// </summary>
internal void ResetDatabaseManagers()
{
int aSlot = 0;
TEDBHandleObject aObject = null;
{
while (DatabaseManagers.NextObject(ref aSlot, ref aObject)) {
(aObject as TEDBLocalDatabaseManager).Reset();
}
}
}

/// <summary>
/// Closes each cached manager with Close(true) but leaves it in the collection for later reuse.
/// </summary>
internal void CloseDatabaseManagers()
{
int aSlot = 0;
TEDBHandleObject aObject = null;
{
while (DatabaseManagers.NextObject(ref aSlot, ref aObject)) {
(aObject as TEDBLocalDatabaseManager).Close(true);
}
}
}

/// <summary>
/// A handle of 0, or one no longer present in DatabaseManagers, is treated as absent, and a new
/// manager is built and its handle written back. For example, the first call with handle 0 creates
/// the manager, and a second call finds it by that handle. Only the config's cache database passes
/// false as the last constructor argument.
/// </summary>
internal TEDBLocalDatabaseManager GetDatabaseManager(TEDBDatabaseContainer Database)
{
TEDBLocalDatabaseManager result;
if (Database.ManagerHandle == 0 || (!DatabaseManagers.ObjectExists(Database.ManagerHandle))) {
result = new TEDBLocalDatabaseManager(Database, 
EngineManager.GetFileManagerForDatabase(Database, FSettings.LargeFileSupport), 
this, !object.Equals(Database, FConfig.CacheDatabase));
DatabaseManagers.AddObject(result, false);
Database.ManagerHandle = result.Handle;
}
else result = DatabaseManagers.FindObject(Database.ManagerHandle) as TEDBLocalDatabaseManager;
return result;
}

/// <summary>
/// Database.ManagerHandle is reset to 0 even when no manager was found, so the next
/// GetDatabaseManager call builds a fresh one.
/// </summary>
internal void RemoveDatabaseManager(TEDBDatabaseContainer Database)
{
if (Database.ManagerHandle != 0) {
TEDBLocalDatabaseManager aManager;
aManager = DatabaseManagers.FindObject(Database.ManagerHandle) as TEDBLocalDatabaseManager;
if (aManager != null) {
DatabaseManagers.RemoveObject(aManager, false);
aManager = FreeObject(aManager);
}
Database.ManagerHandle = 0;
}
}

internal void FreeStoreManagers()
{
StoreManagers.FreeObjects();
}

internal void CloseStoreManagers()
{
int aSlot = 0;
TEDBHandleObject aObject = null;
{
while (StoreManagers.NextObject(ref aSlot, ref aObject)) {
(aObject as TEDBLocalStoreManager).Close(true);
}
}
}

/// <summary>
/// Same caching scheme as GetDatabaseManager, but the store manager is built by CreateStoreManager.
/// </summary>
internal TEDBLocalStoreManager GetStoreManager(TEDBStore Store)
{
TEDBLocalStoreManager result;
if (Store.ManagerHandle == 0 || (!StoreManagers.ObjectExists(Store.ManagerHandle))) {
result = CreateStoreManager(Store);
StoreManagers.AddObject(result, false);
Store.ManagerHandle = result.Handle;
}
else result = StoreManagers.FindObject(Store.ManagerHandle) as TEDBLocalStoreManager;
return result;
}

/// <summary>
/// Store.ManagerHandle is left as it was. GetStoreManager treats a handle that is no longer in
/// StoreManagers as absent and creates a new manager.
/// </summary>
internal void RemoveStoreManager(TEDBStore Store)
{
if (Store.ManagerHandle != 0) {
TEDBLocalStoreManager aManager;
aManager = StoreManagers.FindObject(Store.ManagerHandle) as TEDBLocalStoreManager;
if (aManager != null) {
StoreManagers.RemoveObject(aManager, false);
aManager = FreeObject(aManager);
}
}
}

/// <summary>
/// Registers the built-in data types in this fixed order, each obtained from GetNewObject and then
/// added. Types sharing a DataType code, such as Char, VarChar and GUID with 1, differ only by
/// SubType; the codes are stored exactly as written.
/// </summary>
internal void LoadConfigDataTypes()
{
TEDBDataType aDataType;
TEDBConfig aConfig;
{
aConfig = FConfig;
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Char";
aDataType.Description = "Fixed-length character type";
aDataType.DataType = 1;
aDataType.SubType = 130;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "VarChar";
aDataType.Description = "Variable-length character type";
aDataType.DataType = 1;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "GUID";
aDataType.Description = "GUID type";
aDataType.DataType = 1;
aDataType.SubType = 140;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Byte";
aDataType.Description = "Fixed-length binary type";
aDataType.DataType = 2;
aDataType.SubType = 130;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "VarByte";
aDataType.Description = "Variable-length binary type";
aDataType.DataType = 2;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "BLOB";
aDataType.Description = "Large variable-length binary object type";
aDataType.DataType = 3;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "CLOB";
aDataType.Description = "Large variable-length character object type";
aDataType.DataType = 3;
aDataType.SubType = 150;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Boolean";
aDataType.Description = "Boolean type";
aDataType.DataType = 4;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "SmallInt";
aDataType.Description = "Signed 16-bit integer type";
aDataType.DataType = 5;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Integer";
aDataType.Description = "Signed 32-bit integer type";
aDataType.DataType = 6;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "BigInt";
aDataType.Description = "Signed 64-bit integer type";
aDataType.DataType = 7;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Float";
aDataType.Description = "Double-precision floating point type";
aDataType.DataType = 8;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Decimal";
aDataType.Description = "Fixed-point numeric type with a maximum scale of 4";
aDataType.DataType = 9;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Date";
aDataType.Description = "Date type";
aDataType.DataType = 10;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Time";
aDataType.Description = "Time type";
aDataType.DataType = 11;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Timestamp";
aDataType.Description = "Date and time type";
aDataType.DataType = 12;
aDataType.SubType = 0;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Year";
aDataType.Description = "Interval between two dates in years";
aDataType.DataType = 13;
aDataType.SubType = 4;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Year To Month";
aDataType.Description = "Interval between two dates in years and months";
aDataType.DataType = 13;
aDataType.SubType = 6;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Month";
aDataType.Description = "Interval between two dates in months";
aDataType.DataType = 13;
aDataType.SubType = 2;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Day";
aDataType.Description = "Interval between two dates in days";
aDataType.DataType = 14;
aDataType.SubType = 128;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Day To Hour";
aDataType.Description = "Interval between two dates in days and hours";
aDataType.DataType = 14;
aDataType.SubType = 192;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Day To Minute";
aDataType.Description = "Interval between two dates in days, hours, and minutes";
aDataType.DataType = 14;
aDataType.SubType = 224;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Day To Second";
aDataType.Description = "Interval between two dates in days, hours, minutes, and seconds";
aDataType.DataType = 14;
aDataType.SubType = 240;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Day To MSecond";
aDataType.Description = "Interval between two dates in days, hours, minutes, seconds, and "
+"milliseconds";
aDataType.DataType = 14;
aDataType.SubType = 248;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Hour";
aDataType.Description = "Interval between two dates and/or times in hours";
aDataType.DataType = 14;
aDataType.SubType = 64;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Hour To Minute";
aDataType.Description = "Interval between two dates and/or times in hours and minutes";
aDataType.DataType = 14;
aDataType.SubType = 96;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Hour To Second";
aDataType.Description = "Interval between two dates and/or times in hours, minutes, and secon"+
"ds";
aDataType.DataType = 14;
aDataType.SubType = 112;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Hour To MSecond";
aDataType.Description = "Interval between two dates and/or times in hours, minutes, seconds, "
+"and milliseconds";
aDataType.DataType = 14;
aDataType.SubType = 120;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Minute";
aDataType.Description = "Interval between two dates and/or times in minutes";
aDataType.DataType = 14;
aDataType.SubType = 32;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Minute To Second";
aDataType.Description = "Interval between two dates and/or times in minutes and seconds";
aDataType.DataType = 14;
aDataType.SubType = 48;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Minute To MSecond";
aDataType.Description = "Interval between two dates and/or times in minutes, seconds, and mill"+
"iseconds";
aDataType.DataType = 14;
aDataType.SubType = 56;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Second";
aDataType.Description = "Interval between two dates and/or times in seconds";
aDataType.DataType = 14;
aDataType.SubType = 16;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval Second To MSecond";
aDataType.Description = "Interval between two dates and/or times in seconds and milliseconds";
aDataType.DataType = 14;
aDataType.SubType = 24;
aConfig.DataTypes.Add(aDataType);
aDataType = aConfig.DataTypes.GetNewObject() as TEDBDataType;
aDataType.Name = "Interval MSecond";
aDataType.Description = "Interval between two dates and/or times in milliseconds";
aDataType.DataType = 14;
aDataType.SubType = 8;
aConfig.DataTypes.Add(aDataType);
}
}

/// <summary>
/// A binary collation with ID 0 is added first, named "ANSI" or "UNI" by character set; any other
/// character set gets no base collation. Then each environment locale is added under its short
/// name.
/// </summary>
internal void LoadConfigCollations()
{
TEDBCollation aNewCollation;
switch (FConfig.CharacterSet) {
case TEDBCharacterSet.csAnsi:
aNewCollation = FConfig.Collations.GetNewObject() as TEDBCollation;
aNewCollation.ID = 0;
aNewCollation.Name = "ANSI";
aNewCollation.Description = "ANSI (Binary)";
FConfig.Collations.Add(aNewCollation);
break;
case TEDBCharacterSet.csUnicode:
aNewCollation = FConfig.Collations.GetNewObject() as TEDBCollation;
aNewCollation.ID = 0;
aNewCollation.Name = "UNI";
aNewCollation.Description = "Unicode (Binary)";
FConfig.Collations.Add(aNewCollation);
break;
}
// Runs NumLocales times, so with zero locales only the base collation exists.
for (int aIndex = 0, stop = EngineManager.Environment.NumLocales - 1; aIndex <= stop; aIndex++) {
aNewCollation = FConfig.Collations.GetNewObject() as TEDBCollation;
aNewCollation.ID = EngineManager.Environment.Locales[aIndex].ID;
aNewCollation.Name = EngineManager.Environment.Locales[aIndex].ShortName;
aNewCollation.Description = EngineManager.Environment.Locales[aIndex].Name;
// A locale whose short name is already present is freed instead of added. If two locales share a
// short name, the first one wins.
if (FConfig.Collations.FindByName(aNewCollation.Name, false) == null)
FConfig.Collations.Add(aNewCollation);
else 
aNewCollation = FreeObject(aNewCollation);
}
}

/// <summary>
/// Takes a shared lock unless the module already holds an exclusive lock. ModuleLoadError and
/// ModuleUnload release that shared lock under the same test, so locks stay balanced.
/// </summary>
internal void ModuleLoad(TEDBModule Module)
{
if ((Module.LockState & TEDBLockStates.lsExclusiveLocked) == 0)
FLockManager.LockObject(Module, TEDBLockType.ltShared, -1);
}

internal void ModuleLoadError(TEDBModule Module, Exception LoadException)
{
if ((Module.LockState & TEDBLockStates.lsExclusiveLocked) == 0)
FLockManager.UnlockObject(Module, TEDBLockType.ltShared);
// The lock is released before HandleException runs.
HandleException(LoadException, 1);
}

internal void ModuleUnload(TEDBModule Module)
{
if ((Module.LockState & TEDBLockStates.lsExclusiveLocked) == 0)
FLockManager.UnlockObject(Module, TEDBLockType.ltShared);
}

/// <summary>
/// Registers one virtual, system, read-only table in the config database's default schema, named by
/// LoadTableClass. No rows are loaded here; LoadTableMethod is stored for LoadConfigTable to call
/// later. FConfigDatabaseManager must already be opened.
/// </summary>
internal void CreateConfigTable(TEDBConfigObjects.eh LoadTableClass, 
TEDBLoadTableMethod LoadTableMethod, bool AdminOnly = false, 
bool AlwaysLoad = false, bool NonCatalogLoad = false)
{
TEDBBaseTable aTable = null;
TEDBLocalDatabaseManager aDatabaseManager;
{
aDatabaseManager = FConfigDatabaseManager;
aDatabaseManager.CatalogManager.BeginUpdate();
try {
aTable = aDatabaseManager.Catalog.DefaultSchema.Tables.GetNewObject() as TEDBBaseTable;
aTable.DynamicCreation = true;
aTable.SystemObject = true;
aTable.ReadOnly = true;
aTable.Name = LoadTableClass.GetTableName();
aTable.InternalName = aTable.Name;
// Each virtual table gets its own new lock slot from the catalog.
aTable.LockSlot = aTable.Catalog.GetNewVirtualTableLockSlot();
aTable.set_TableLoadMethod(LoadTableMethod);
aTable.TableLoadClass = LoadTableClass;
aTable.AlwaysLoadTable = AlwaysLoad;
aTable.NonCatalogTableLoad = NonCatalogLoad;
aTable.AdminOnly = AdminOnly;
aDatabaseManager.Catalog.DefaultSchema.Tables.Add(aTable);
// EndUpdate sits inside the try, so its failure also frees the table and cancels the update.
aDatabaseManager.CatalogManager.EndUpdate();
}
catch (Exception)
{
aTable = FreeObject(aTable);
aDatabaseManager.CatalogManager.CancelUpdate();
throw;
}
}
}

/// <summary>
/// As the system user, makes the config database writable just long enough to register every system
/// table. The finally blocks restore read-only, pop the user, and clear the creating flag in that
/// order, even on error.
/// </summary>
internal void CreateConfigDatabase()
{
if (FCreateConfigInformation) {
FCreatingConfigDatabase = true;
try {
PushCurrentUser();
FCurrentUser = FConfig.SystemUser;
try {
{
var with = FConfigDatabaseManager;
with.Database.ReadOnly = false;
try {
CreateConfigTable(TEDBDataTypes.el.abb, new TEDBLoadTableMethod(
LoadDataTypesTable));
CreateConfigTable(TEDBCollations.hz.aeq, new TEDBLoadTableMethod(
LoadCollationsTable));
CreateConfigTable(TEDBModules.hb.ads, new TEDBLoadTableMethod(
LoadModulesTable));
CreateConfigTable(TEDBTextFilters.MetaTEDBTextFilters.Instance, new TEDBLoadTableMethod(
LoadTextFiltersTable));
CreateConfigTable(TEDBWordGenerators.hc.adt, new TEDBLoadTableMethod(
LoadWordGeneratorsTable));
CreateConfigTable(TEDBMigrators.he.adv, new TEDBLoadTableMethod(
LoadMigratorsTable));
CreateConfigTable(TEDBMigratorParams.TEDBMigratorParamsClass.Instance, new TEDBLoadTableMethod(
LoadMigratorParamsTable));
CreateConfigTable(TEDBMigratorTables.TEDBMigratorTablesClass.Instance, new TEDBLoadTableMethod(
LoadMigratorTablesTable));
CreateConfigTable(TEDBMigratorViews.lr.aif, new TEDBLoadTableMethod(
LoadMigratorViewsTable));
CreateConfigTable(TEDBMigratorFunctions.ls.aig, new TEDBLoadTableMethod(
LoadMigratorFunctionsTable));
CreateConfigTable(TEDBMigratorProcedures.lt.aih, new TEDBLoadTableMethod(
LoadMigratorProceduresTable));
// The trailing flags are AdminOnly, AlwaysLoad and NonCatalogLoad. Log events are admin-only;
// backups, updates and store files always load outside the catalog; server sessions, locks and
// statistics set all three.
CreateConfigTable(TEDBLogEvents.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadLogEventsTable), true);
CreateConfigTable(TEDBBackups.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadBackupsTable), false, true, true);
CreateConfigTable(TEDBServerSessions.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadServerSessionsTable), true, true, true);
CreateConfigTable(TEDBServerSessionLocks.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadServerSessionLocksTable), true, true, true);
CreateConfigTable(TEDBServerStatistics.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadServerStatisticsTable), true, true, true);
CreateConfigTable(TEDBUpdates.ConfigObjectFactory.Instance, new TEDBLoadTableMethod(
LoadUpdatesTable), false, true, true);
CreateConfigTable(TEDBUsers.MetaTEDBUsers.Instance, new TEDBLoadTableMethod(
LoadUsersTable));
CreateConfigTable(TEDBRoles.MetaClass.Instance, new TEDBLoadTableMethod(
LoadRolesTable));
CreateConfigTable(TEDBUserRoles.MetaClass.Instance, new TEDBLoadTableMethod(
LoadUserRolesTable));
CreateConfigTable(TEDBDatabaseContainers.MetaTEDBDatabaseContainers.Instance, new TEDBLoadTableMethod(
LoadDatabasesTable));
CreateConfigTable(TEDBDatabasePrivileges.lu.aii, new TEDBLoadTableMethod(
LoadDatabasePrivilegesTable));
// Jobs are admin-only and always loaded, but use catalog loading.
CreateConfigTable(TEDBJobs.MetaClass.Instance, new TEDBLoadTableMethod(
LoadJobsTable), true, true);
CreateConfigTable(TEDBStores.StoresClass.Instance, new TEDBLoadTableMethod(
LoadStoresTable));
CreateConfigTable(TEDBStoreFiles.lw.aik, new TEDBLoadTableMethod(
LoadStoreFilesTable), false, true, true);
CreateConfigTable(TEDBStorePrivileges.lv.aij, new TEDBLoadTableMethod(
LoadStorePrivilegesTable));
}
finally {
with.Database.ReadOnly = true;
}
}
}
finally {
PopCurrentUser();
}
}
finally {
FCreatingConfigDatabase = false;
}
}
}

/// <summary>
/// Drops as the system user with the dropping flag set. FConfigDatabaseManager is not cleared
/// afterwards.
/// </summary>
internal void DropConfigDatabase()
{
if (FConfigDatabaseManager != null) {
FDroppingConfigDatabase = true;
try {
PushCurrentUser();
FCurrentUser = FConfig.SystemUser;
try {
FConfigDatabaseManager.Drop(false);
}
finally {
PopCurrentUser();
}
}
finally {
FDroppingConfigDatabase = false;
}
}
}

internal void OpenConfigDatabase()
{
// The config database is opened with a shared lock, so that the session can also open it as its
// current database through the same manager.
FConfigDatabaseManager = GetDatabaseManager(FConfig.ConfigDatabase);
// GetDatabaseManager reuses an existing manager when FConfig.ConfigDatabase still has a live
// handle, so repeated opens go through one manager.
FConfigDatabaseManager.Open(TEDBLockType.ltShared);
}

/// <summary>
/// Closes the config database but keeps the manager reference, so OpenConfigDatabase or
/// DropConfigDatabase can use it again.
/// </summary>
internal void CloseConfigDatabase()
{
if (FConfigDatabaseManager != null) {
FConfigDatabaseManager.Close(true);
}
}

/// <summary>
/// Refills a virtual config table from scratch as the system user. The load delegate takes no
/// arguments, so the method it points to must reach the target table through FConfigTableManager.
/// </summary>
internal void LoadConfigTable(TEDBTableManager TableManagerToUse)
{
// The empty statement does nothing on purpose: while tables are being created or another table is
// loading, the call returns without loading.
if (FCreatingConfigDatabase || FPopulatingConfigDatabase) ;
else {
FPopulatingConfigDatabase = true;
PushCurrentUser();
FCurrentUser = FConfig.SystemUser;
try {
FConfigTableManager = TableManagerToUse;
{
var with = FConfigTableManager;
with.BeginBatchUpdate();
try {
// The table is emptied first so a reload never keeps stale rows.
with.Empty(true);
with.Table.get_TableLoadMethod()();
with.EndBatchUpdate();
// Marked loaded only after the batch update commits. On failure the batch is aborted and
// TableLoaded keeps its earlier value.
with.Table.TableLoaded = true;
}
catch (Exception)
{
with.AbortBatchUpdate();
throw;
}
}
}
finally {
// Runs even on failure, so the caller's user is restored and later loads are not blocked by a
// stuck flag.
PopCurrentUser();
FPopulatingConfigDatabase = false;
}
}
}
}
}
