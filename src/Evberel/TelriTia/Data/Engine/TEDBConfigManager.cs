/*
 * Carries out the administrative create, drop, rename and alter steps for text filters, word
 * generators and migrators on a local session. It also logs events, holds engine settings bound to
 * one session, and provides a configuration manager that finds and secures the configuration file.
 * Each public change first checks that the session is logged in, is an administrator and is not
 * read-only. It then brackets the change between FConfigManager.BeginUpdate and either EndUpdate
 * or CancelUpdate, and raises before, after or failed status callbacks around it. Begin methods
 * return with the update still open, so each one must be followed by its matching End or Cancel
 * call. TEDBConfigManager takes its paths, signature digest and encryption digest from the owning
 * session manager's settings.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia;
using Evberel.TelriTia.Data;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalSessionManager
        : TEDBEngineSessionManager
    {
        /// <summary>
        /// Class-reference object for TEDBLocalSessionManager. It records the instance type and the
        /// parent class reference, and its xg builds new session managers.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class no
            : TEDBEngineSessionManager.TEDBEngineSessionManagerClass
        {
            /// <summary>
            /// Shared instance of this class reference, created when the nested class is first
            /// initialized.
            /// </summary>
            public static no akc = new no();
            
            public no()
            {
                FInstanceTypeHandle = typeof(TEDBLocalSessionManager).TypeHandle;
                FClassParent = TEDBEngineSessionManager.TEDBEngineSessionManagerClass.Instance;
            }
            
            static no()
            {
                // Forces TEDBLocalSessionManager's static constructor to run, which in turn
                // initializes the edblocal unit, before this class reference is used.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalSessionManager).TypeHandle);
            }
            
            /// <summary>
            /// Returns the new session manager typed as object. By default it passes AcquireLock
            /// false and CreateConfigInformation true to the constructor.
            /// </summary>
            public virtual object xg(TEDBEngineManager EngineManagerToUse, bool AcquireLock = false, bool CreateConfigInformation = true)
            {
                object result = default;
                
                result = new TEDBLocalSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
                return result;
            }
        }
        
        #region Methods
        /// <summary>
        /// Completes a create that an earlier begin-create call left open. The filter is added to
        /// the list before EndUpdate so the committed update includes it, and the after status is
        /// raised only once the update has ended.
        /// </summary>
        public void EndCreateTextFilter(TEDBTextFilter NewTextFilter)
        {
            FConfig.TextFilters.Add(NewTextFilter);
            FConfigManager.EndUpdate();
            CreateStatus(TEDBChangeStatus.csAfter, NewTextFilter);
        }
        
        /// <summary>
        /// Raises the failed status first, then frees the filter only when its Position is -1; an
        /// object with any other position is left alone. The update is cancelled last, even when no
        /// object was freed.
        /// </summary>
        public void CancelCreateTextFilter(TEDBTextFilter NewTextFilter)
        {
            object freeObject = default;
            
            CreateStatus(TEDBChangeStatus.csFailed, NewTextFilter);
            if ((NewTextFilter.Position == -1)) {
                freeObject = NewTextFilter;
                edbcommon.FreeAndNil(ref freeObject);
                // Only the local parameter is cleared here; the caller's variable still refers to
                // the freed object.
                NewTextFilter = (freeObject as TEDBTextFilter);
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// The name lookup runs inside the outer try. If FindByName throws, neither status is
        /// raised and only the outer handler cancels the update. Once the filter is found, the
        /// inner handler raises the failed status, the finally block may free the object, and the
        /// outer handler cancels the update, in that order.
        /// </summary>
        public void DropTextFilter([In] string TextFilterName)
        {
            TEDBConfigManager configManager = default;
            TEDBTextFilter textFilter = default;
            object freeObject = default;
            
            // Each check receives the same statement text; for a filter named F1 this is "DROP
            // TEXT FILTER F1", with %s replaced by the name.
            CheckLoggedIn(edbstring.FormatString("DROP TEXT FILTER %s", new string[] {TextFilterName}));
            CheckAdministrator(edbstring.FormatString("DROP TEXT FILTER %s", new string[] {TextFilterName}));
            CheckNotReadOnly(edbstring.FormatString("DROP TEXT FILTER %s", new string[] {TextFilterName}));
            // The manager is held in a local so that the same instance receives BeginUpdate and
            // later EndUpdate or CancelUpdate.
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                textFilter = ((FConfig.TextFilters.FindByName(TextFilterName, true)) as TEDBTextFilter);
                try {
                    DropStatus(TEDBChangeStatus.csBefore, textFilter);
                    try {
                        // Both checks run before Remove, so an exception from either leaves the
                        // list untouched; the failed status is raised and the update is cancelled.
                        textFilter.CheckSystemObject();
                        textFilter.CheckDependencies("dropped");
                        FConfig.TextFilters.Remove(textFilter);
                        // EndUpdate comes after Remove. If it throws, the failed status is raised
                        // and CancelUpdate still runs in the outer handler.
                        configManager.EndUpdate();
                        DropStatus(TEDBChangeStatus.csAfter, textFilter);
                    }
                    catch (Exception) {
                        DropStatus(TEDBChangeStatus.csFailed, textFilter);
                        throw;
                    }
                }
                finally {
                    // Freeing depends on the Removed flag, not on success. A filter that Remove
                    // marked as removed is freed even if EndUpdate later threw; one that never
                    // reached Remove is kept.
                    if (textFilter.Removed) {
                        freeObject = textFilter;
                        edbcommon.FreeAndNil(ref freeObject);
                        textFilter = (freeObject as TEDBTextFilter);
                    }
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Follows the same bracket as the drop. CheckRename validates the new name against the
        /// list before Name is assigned, so a rejected name leaves the old name and the update is
        /// cancelled.
        /// </summary>
        public void RenameTextFilter([In] string ExistingTextFilterName, [In] string NewTextFilterName)
        {
            TEDBTextFilter textFilter = default;
            TEDBConfigManager configManager = default;
            
            CheckLoggedIn(edbstring.FormatString("RENAME TEXT FILTER %s TO %s", new string[] {ExistingTextFilterName, NewTextFilterName}));
            CheckAdministrator(edbstring.FormatString("RENAME TEXT FILTER %s TO %s", new string[] {ExistingTextFilterName, NewTextFilterName}));
            CheckNotReadOnly(edbstring.FormatString("RENAME TEXT FILTER %s TO %s", new string[] {ExistingTextFilterName, NewTextFilterName}));
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                // If this lookup throws, no rename status has been raised yet, so only
                // CancelUpdate runs.
                textFilter = ((FConfig.TextFilters.FindByName(ExistingTextFilterName, true)) as TEDBTextFilter);
                RenameStatus(TEDBChangeStatus.csBefore, textFilter);
                try {
                    textFilter.CheckSystemObject();
                    FConfig.TextFilters.CheckRename(textFilter, NewTextFilterName);
                    // The name changes only after both checks pass, and before EndUpdate commits
                    // it.
                    textFilter.Name = NewTextFilterName;
                    configManager.EndUpdate();
                    RenameStatus(TEDBChangeStatus.csAfter, textFilter);
                }
                catch (Exception) {
                    RenameStatus(TEDBChangeStatus.csFailed, textFilter);
                    throw;
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Opens an update and returns the existing filter with that update still open. The caller
        /// edits the filter and then calls EndAlterTextFilter or CancelAlterTextFilter. If the
        /// lookup or the before status throws, the update is cancelled here and the exception is
        /// passed on.
        /// </summary>
        public TEDBTextFilter BeginAlterTextFilter([In] string ExistingTextFilterName)
        {
            TEDBTextFilter result = default;
            
            TEDBTextFilter textFilter = default;
            
            CheckLoggedIn(edbstring.FormatString("ALTER TEXT FILTER %s", new string[] {ExistingTextFilterName}));
            CheckAdministrator(edbstring.FormatString("ALTER TEXT FILTER %s", new string[] {ExistingTextFilterName}));
            CheckNotReadOnly(edbstring.FormatString("ALTER TEXT FILTER %s", new string[] {ExistingTextFilterName}));
            FConfigManager.BeginUpdate();
            // Starting from null lets CancelAlterTextFilter skip the failed status when FindByName
            // threw before anything was found, while still cancelling the update.
            textFilter = null;
            try {
                textFilter = ((FConfig.TextFilters.FindByName(ExistingTextFilterName, true)) as TEDBTextFilter);
                AlterStatus(TEDBChangeStatus.csBefore, textFilter, "");
            }
            catch (Exception) {
                CancelAlterTextFilter(textFilter);
                throw;
            }
            
            result = textFilter;
            return result;
        }
        
        /// <summary>
        /// Commits the alter update before raising the after status, so listeners see the committed
        /// state.
        /// </summary>
        public void EndAlterTextFilter(TEDBTextFilter ExistingTextFilter)
        {
            FConfigManager.EndUpdate();
            AlterStatus(TEDBChangeStatus.csAfter, ExistingTextFilter, "");
        }
        
        public void CancelAlterTextFilter(TEDBTextFilter ExistingTextFilter)
        {
            // A null object means the lookup failed, so there is nothing to report a failure for;
            // the update is cancelled either way.
            if ((ExistingTextFilter != null)) {
                AlterStatus(TEDBChangeStatus.csFailed, ExistingTextFilter, "");
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// Opens an update and returns a new object from GetNewObject with its name set. The object
        /// is not yet in the list; EndCreateWordGenerator adds it, while CancelCreateWordGenerator
        /// frees it if it was never placed.
        /// </summary>
        public TEDBWordGenerator BeginCreateWordGenerator([In] string NewWordGeneratorName)
        {
            TEDBWordGenerator result = default;
            
            TEDBWordGenerator wordGenerator = default;
            
            CheckLoggedIn(edbstring.FormatString("CREATE WORD GENERATOR %s", new string[] {NewWordGeneratorName}));
            CheckAdministrator(edbstring.FormatString("CREATE WORD GENERATOR %s", new string[] {NewWordGeneratorName}));
            CheckNotReadOnly(edbstring.FormatString("CREATE WORD GENERATOR %s", new string[] {NewWordGeneratorName}));
            FConfigManager.BeginUpdate();
            wordGenerator = ((FConfig.WordGenerators.GetNewObject()) as TEDBWordGenerator);
            wordGenerator.Name = NewWordGeneratorName;
            CreateStatus(TEDBChangeStatus.csBefore, wordGenerator);
            result = wordGenerator;
            return result;
        }
        
        /// <summary>
        /// Adds the generator to the list inside the open update, then commits and raises the after
        /// status.
        /// </summary>
        public void EndCreateWordGenerator(TEDBWordGenerator NewWordGenerator)
        {
            FConfig.WordGenerators.Add(NewWordGenerator);
            FConfigManager.EndUpdate();
            CreateStatus(TEDBChangeStatus.csAfter, NewWordGenerator);
        }
        
        /// <summary>
        /// Same order as the text filter cancel: failed status, a free only when Position is -1,
        /// then CancelUpdate. The caller's reference is not cleared.
        /// </summary>
        public void CancelCreateWordGenerator(TEDBWordGenerator NewWordGenerator)
        {
            object freeObject = default;
            
            CreateStatus(TEDBChangeStatus.csFailed, NewWordGenerator);
            if ((NewWordGenerator.Position == -1)) {
                freeObject = NewWordGenerator;
                edbcommon.FreeAndNil(ref freeObject);
                NewWordGenerator = (freeObject as TEDBWordGenerator);
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// Same structure as DropTextFilter: the lookup sits inside the outer try, the inner catch
        /// raises the failed status, and the finally block frees the generator when Removed is set.
        /// </summary>
        public void DropWordGenerator([In] string WordGeneratorName)
        {
            TEDBConfigManager configManager = default;
            TEDBWordGenerator wordGenerator = default;
            object freeObject = default;
            
            CheckLoggedIn(edbstring.FormatString("DROP WORD GENERATOR %s", new string[] {WordGeneratorName}));
            CheckAdministrator(edbstring.FormatString("DROP WORD GENERATOR %s", new string[] {WordGeneratorName}));
            CheckNotReadOnly(edbstring.FormatString("DROP WORD GENERATOR %s", new string[] {WordGeneratorName}));
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                wordGenerator = ((FConfig.WordGenerators.FindByName(WordGeneratorName, true)) as TEDBWordGenerator);
                try {
                    DropStatus(TEDBChangeStatus.csBefore, wordGenerator);
                    try {
                        wordGenerator.CheckSystemObject();
                        // Unlike the text filter and migrator drops, this calls DropDependencies
                        // instead of CheckDependencies. It runs before Remove, inside the same
                        // open update.
                        wordGenerator.DropDependencies();
                        FConfig.WordGenerators.Remove(wordGenerator);
                        configManager.EndUpdate();
                        DropStatus(TEDBChangeStatus.csAfter, wordGenerator);
                    }
                    catch (Exception) {
                        DropStatus(TEDBChangeStatus.csFailed, wordGenerator);
                        throw;
                    }
                }
                finally {
                    // Frees on the Removed flag, so a generator removed before a failing EndUpdate
                    // is still freed.
                    if (wordGenerator.Removed) {
                        freeObject = wordGenerator;
                        edbcommon.FreeAndNil(ref freeObject);
                        wordGenerator = (freeObject as TEDBWordGenerator);
                    }
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Like the other renames, except that dependents are updated before the name changes.
        /// </summary>
        public void RenameWordGenerator([In] string ExistingWordGeneratorName, [In] string NewWordGeneratorName)
        {
            TEDBWordGenerator wordGenerator = default;
            TEDBConfigManager configManager = default;
            
            CheckLoggedIn(edbstring.FormatString("RENAME WORD GENERATOR %s TO %s", new string[] {ExistingWordGeneratorName, NewWordGeneratorName}));
            CheckAdministrator(edbstring.FormatString("RENAME WORD GENERATOR %s TO %s", new string[] {ExistingWordGeneratorName, NewWordGeneratorName}));
            CheckNotReadOnly(edbstring.FormatString("RENAME WORD GENERATOR %s TO %s", new string[] {ExistingWordGeneratorName, NewWordGeneratorName}));
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                wordGenerator = ((FConfig.WordGenerators.FindByName(ExistingWordGeneratorName, true)) as TEDBWordGenerator);
                RenameStatus(TEDBChangeStatus.csBefore, wordGenerator);
                try {
                    wordGenerator.CheckSystemObject();
                    FConfig.WordGenerators.CheckRename(wordGenerator, NewWordGeneratorName);
                    // Receives the new name while the generator still carries its old one;
                    // assigning Name first would leave the old name unavailable to this call.
                    wordGenerator.AlterDependencies(NewWordGeneratorName);
                    wordGenerator.Name = NewWordGeneratorName;
                    configManager.EndUpdate();
                    RenameStatus(TEDBChangeStatus.csAfter, wordGenerator);
                }
                catch (Exception) {
                    RenameStatus(TEDBChangeStatus.csFailed, wordGenerator);
                    throw;
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Opens an update and returns the found generator, with the update left open for
        /// EndAlterWordGenerator or CancelAlterWordGenerator. A failed lookup cancels the update
        /// before rethrowing.
        /// </summary>
        public TEDBWordGenerator BeginAlterWordGenerator([In] string ExistingWordGeneratorName)
        {
            TEDBWordGenerator result = default;
            
            TEDBWordGenerator wordGenerator = default;
            
            CheckLoggedIn(edbstring.FormatString("ALTER WORD GENERATOR %s", new string[] {ExistingWordGeneratorName}));
            CheckAdministrator(edbstring.FormatString("ALTER WORD GENERATOR %s", new string[] {ExistingWordGeneratorName}));
            CheckNotReadOnly(edbstring.FormatString("ALTER WORD GENERATOR %s", new string[] {ExistingWordGeneratorName}));
            FConfigManager.BeginUpdate();
            // Null until the lookup succeeds, so the cancel path can tell whether a failed status
            // is due.
            wordGenerator = null;
            try {
                wordGenerator = ((FConfig.WordGenerators.FindByName(ExistingWordGeneratorName, true)) as TEDBWordGenerator);
                AlterStatus(TEDBChangeStatus.csBefore, wordGenerator, "");
            }
            catch (Exception) {
                CancelAlterWordGenerator(wordGenerator);
                throw;
            }
            
            result = wordGenerator;
            return result;
        }
        
        /// <summary>
        /// Ends the update before the after status, as the text filter alter does.
        /// </summary>
        public void EndAlterWordGenerator(TEDBWordGenerator ExistingWordGenerator)
        {
            FConfigManager.EndUpdate();
            AlterStatus(TEDBChangeStatus.csAfter, ExistingWordGenerator, "");
        }
        
        public void CancelAlterWordGenerator(TEDBWordGenerator ExistingWordGenerator)
        {
            // Skips the failed status for a null generator but always cancels the update.
            if ((ExistingWordGenerator != null)) {
                AlterStatus(TEDBChangeStatus.csFailed, ExistingWordGenerator, "");
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// Opens an update and returns a new, unlisted migrator with its name set.
        /// EndCreateMigrator or CancelCreateMigrator must follow.
        /// </summary>
        public TEDBMigrator BeginCreateMigrator([In] string NewMigratorName)
        {
            TEDBMigrator result = default;
            
            TEDBMigrator migrator = default;
            
            CheckLoggedIn(edbstring.FormatString("CREATE MIGRATOR %s", new string[] {NewMigratorName}));
            CheckAdministrator(edbstring.FormatString("CREATE MIGRATOR %s", new string[] {NewMigratorName}));
            CheckNotReadOnly(edbstring.FormatString("CREATE MIGRATOR %s", new string[] {NewMigratorName}));
            FConfigManager.BeginUpdate();
            migrator = ((FConfig.Migrators.GetNewObject()) as TEDBMigrator);
            migrator.Name = NewMigratorName;
            CreateStatus(TEDBChangeStatus.csBefore, migrator);
            result = migrator;
            return result;
        }
        
        /// <summary>
        /// Adds the migrator to the list before EndUpdate so the commit includes it.
        /// </summary>
        public void EndCreateMigrator(TEDBMigrator NewMigrator)
        {
            FConfig.Migrators.Add(NewMigrator);
            FConfigManager.EndUpdate();
            CreateStatus(TEDBChangeStatus.csAfter, NewMigrator);
        }
        
        /// <summary>
        /// Failed status first, then a free only when Position is -1, then CancelUpdate.
        /// </summary>
        public void CancelCreateMigrator(TEDBMigrator NewMigrator)
        {
            object freeObject = default;
            
            CreateStatus(TEDBChangeStatus.csFailed, NewMigrator);
            if ((NewMigrator.Position == -1)) {
                freeObject = NewMigrator;
                edbcommon.FreeAndNil(ref freeObject);
                NewMigrator = (freeObject as TEDBMigrator);
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// Same bracket as DropTextFilter. Dependencies are checked, not dropped, so an exception
        /// there leaves the migrator in the list.
        /// </summary>
        public void DropMigrator([In] string MigratorName)
        {
            TEDBConfigManager configManager = default;
            TEDBMigrator migrator = default;
            object freeObject = default;
            
            CheckLoggedIn(edbstring.FormatString("DROP MIGRATOR %s", new string[] {MigratorName}));
            CheckAdministrator(edbstring.FormatString("DROP MIGRATOR %s", new string[] {MigratorName}));
            CheckNotReadOnly(edbstring.FormatString("DROP MIGRATOR %s", new string[] {MigratorName}));
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                migrator = ((FConfig.Migrators.FindByName(MigratorName, true)) as TEDBMigrator);
                try {
                    DropStatus(TEDBChangeStatus.csBefore, migrator);
                    try {
                        migrator.CheckSystemObject();
                        migrator.CheckDependencies("dropped");
                        FConfig.Migrators.Remove(migrator);
                        configManager.EndUpdate();
                        DropStatus(TEDBChangeStatus.csAfter, migrator);
                    }
                    catch (Exception) {
                        DropStatus(TEDBChangeStatus.csFailed, migrator);
                        throw;
                    }
                }
                finally {
                    // Frees the migrator only when Remove has marked it removed, whether or not
                    // the drop then completed.
                    if (migrator.Removed) {
                        freeObject = migrator;
                        edbcommon.FreeAndNil(ref freeObject);
                        migrator = (freeObject as TEDBMigrator);
                    }
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Same as RenameTextFilter: CheckRename before the name change, and no dependency update.
        /// </summary>
        public void RenameMigrator([In] string ExistingMigratorName, [In] string NewMigratorName)
        {
            TEDBMigrator migrator = default;
            TEDBConfigManager configManager = default;
            
            CheckLoggedIn(edbstring.FormatString("RENAME MIGRATOR %s TO %s", new string[] {ExistingMigratorName, NewMigratorName}));
            CheckAdministrator(edbstring.FormatString("RENAME MIGRATOR %s TO %s", new string[] {ExistingMigratorName, NewMigratorName}));
            CheckNotReadOnly(edbstring.FormatString("RENAME MIGRATOR %s TO %s", new string[] {ExistingMigratorName, NewMigratorName}));
            configManager = FConfigManager;
            configManager.BeginUpdate();
            try {
                migrator = ((FConfig.Migrators.FindByName(ExistingMigratorName, true)) as TEDBMigrator);
                RenameStatus(TEDBChangeStatus.csBefore, migrator);
                try {
                    migrator.CheckSystemObject();
                    FConfig.Migrators.CheckRename(migrator, NewMigratorName);
                    migrator.Name = NewMigratorName;
                    configManager.EndUpdate();
                    RenameStatus(TEDBChangeStatus.csAfter, migrator);
                }
                catch (Exception) {
                    RenameStatus(TEDBChangeStatus.csFailed, migrator);
                    throw;
                }
            }
            catch (Exception) {
                configManager.CancelUpdate();
                throw;
            }
        }
        
        /// <summary>
        /// Opens an update and returns the found migrator with the update still open. A failed
        /// lookup or before status cancels the update and rethrows.
        /// </summary>
        public TEDBMigrator BeginAlterMigrator([In] string ExistingMigratorName)
        {
            TEDBMigrator result = default;
            
            TEDBMigrator migrator = default;
            
            CheckLoggedIn(edbstring.FormatString("ALTER MIGRATOR %s", new string[] {ExistingMigratorName}));
            CheckAdministrator(edbstring.FormatString("ALTER MIGRATOR %s", new string[] {ExistingMigratorName}));
            CheckNotReadOnly(edbstring.FormatString("ALTER MIGRATOR %s", new string[] {ExistingMigratorName}));
            FConfigManager.BeginUpdate();
            // Null before the lookup so CancelAlterMigrator can skip the failed status when
            // nothing was found.
            migrator = null;
            try {
                migrator = ((FConfig.Migrators.FindByName(ExistingMigratorName, true)) as TEDBMigrator);
                AlterStatus(TEDBChangeStatus.csBefore, migrator, "");
            }
            catch (Exception) {
                CancelAlterMigrator(migrator);
                throw;
            }
            
            result = migrator;
            return result;
        }
        
        /// <summary>
        /// Commits the alter update, then raises the after status.
        /// </summary>
        public void EndAlterMigrator(TEDBMigrator ExistingMigrator)
        {
            FConfigManager.EndUpdate();
            AlterStatus(TEDBChangeStatus.csAfter, ExistingMigrator, "");
        }
        
        public void CancelAlterMigrator(TEDBMigrator ExistingMigrator)
        {
            // Null means the lookup failed; only CancelUpdate is needed.
            if ((ExistingMigrator != null)) {
                AlterStatus(TEDBChangeStatus.csFailed, ExistingMigrator, "");
            }
            
            FConfigManager.CancelUpdate();
        }
        
        /// <summary>
        /// Writes an event only when its category is enabled in FSettings.LogCategories. Error
        /// codes 1008 and 1010 are moved into category 1 whatever category was passed, so for
        /// example a call with category 3 and error code 1010 is logged only if category 1 is
        /// enabled. An event whose category is not enabled is dropped without touching FEvent.
        /// </summary>
        public void LogEvent(int EventCategory, int EventFunctionCode, int EventErrorCode, [In] string EventDescription)
        {
            if (((EventErrorCode == 1008) || (EventErrorCode == 1010))) {
                EventCategory = 1;
            }
            
            if (edbenginemgr.CategorySet(FSettings.LogCategories, EventCategory)) {
                // The session's single FEvent object is filled in place rather than a new event
                // being created, so each call overwrites the previous values.
                TEDBLogEvent logEvent = FEvent;
                logEvent.Category = EventCategory;
                logEvent.FunctionCode = EventFunctionCode;
                logEvent.ErrorCode = EventErrorCode;
                logEvent.Description = EventDescription;
                logEvent.DateTime = edbdatetime.CurrentTimeStamp(false);
                // Runs after every field is set and before the log manager receives FEvent, so it
                // sees the complete event.
                AssignLogEvent();
                FLogManager.LogEvent(FEvent);
            }
        }
        #endregion
        
        /// <summary>
        /// Ensures the edblocal unit is initialized before this type is used.
        /// </summary>
        static TEDBLocalSessionManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }
    }
    
    /// <summary>
    /// Engine manager settings tied to one local session manager, so that checks on whether the
    /// settings may change look at that session's state.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBLocalSessionEngineManagerSettings
        : TEDBEngineManagerSettings
    {
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaTEDBLocalSessionEngineManagerSettings
            : TEDBEngineManagerSettings.km
        {
            /// <summary>
            /// Shared instance of this class reference, hiding the base class's Instance.
            /// </summary>
            new public static MetaTEDBLocalSessionEngineManagerSettings Instance = new MetaTEDBLocalSessionEngineManagerSettings();
            
            public MetaTEDBLocalSessionEngineManagerSettings()
            {
                FInstanceTypeHandle = typeof(TEDBLocalSessionEngineManagerSettings).TypeHandle;
                // Records TEDBEngineManagerSettings.km.aha as the parent class reference.
                FClassParent = TEDBEngineManagerSettings.km.aha;
            }
            
            static MetaTEDBLocalSessionEngineManagerSettings()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalSessionEngineManagerSettings).TypeHandle);
            }
            
            /// <summary>
            /// Overrides the base factory to build settings bound to the given session manager,
            /// returned as object.
            /// </summary>
            public override object Create(TEDBEngineManager EngineManager, TEDBLocalSessionManager SessionManager)
            {
                object result = default;
                
                result = new TEDBLocalSessionEngineManagerSettings(EngineManager, SessionManager);
                return result;
            }
        }
        
        #region Fields
        /// <summary>
        /// Session whose Opened state decides whether changes to these settings are allowed.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager = default;
        #endregion
        
        #region Methods
        /// <summary>
        /// Raises OpenError with the operation name when the owning session is open, rather than
        /// checking the engine manager.
        /// </summary>
        protected internal override void CheckNotOpened([In] string OperationName)
        {
            if (FSessionManager.Opened) {
                OpenError(OperationName);
            }
        }
        #endregion
        
        #region Constructors
        /// <summary>
        /// The session manager is stored after the base constructor has run, so it is not yet set
        /// during base construction.
        /// </summary>
        public TEDBLocalSessionEngineManagerSettings(TEDBEngineManager EngineManager, TEDBLocalSessionManager SessionManager) : base(EngineManager) {
            FSessionManager = SessionManager;
        }
        #endregion
        
        /// <summary>
        /// Ensures the edblocal unit is initialized before this type is used.
        /// </summary>
        static TEDBLocalSessionEngineManagerSettings()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }
    }
    
    /// <summary>
    /// Config object manager for a local session. File locations and security digests come from the
    /// session manager's settings rather than from fields of its own.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBConfigManager
        : TEDBConfigObjectManager
    {
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaTEDBConfigManager
            : TEDBConfigObjectManager.nh
        {
            /// <summary>
            /// Shared instance of this class reference, hiding the base class's Instance.
            /// </summary>
            new public static MetaTEDBConfigManager Instance = new MetaTEDBConfigManager();
            
            public MetaTEDBConfigManager()
            {
                FInstanceTypeHandle = typeof(TEDBConfigManager).TypeHandle;
                FClassParent = TEDBConfigObjectManager.nh.ajv;
            }
            
            static MetaTEDBConfigManager()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConfigManager).TypeHandle);
            }
            
            /// <summary>
            /// Builds a TEDBConfigManager from the object to manage, the lock and file managers and
            /// the owning session manager, returned as object.
            /// </summary>
            public override object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
            {
                object result = default;
                
                result = new TEDBConfigManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse, SessionManagerToUse);
                return result;
            }
        }
        
        #region Fields
        /// <summary>
        /// Owning session, read each time a path or digest is requested, so later changes to its
        /// settings take effect.
        /// </summary>
        internal TEDBLocalSessionManager FSessionManager = default;
        #endregion
        
        #region Methods
        /// <summary>
        /// Picks one of three forms. In memory with session isolation, the name is prefixed by the
        /// process name, the session handle and the session name, for example "P\12\S\" plus
        /// FileName for process P, handle 12 and session S. In memory without isolation it is the
        /// bare FileName. On disk it is Config.Path with a trailing backslash added if missing, so
        /// a path "cfgdir" gives "cfgdir\" plus FileName.
        /// </summary>
        protected internal override string GetFullFileName()
        {
            string result = default;
            
            if (FSessionManager.Settings.ConfigMemory) {
                if (FSessionManager.Settings.ConfigMemorySessionIsolation) {
                    // Including the handle and the session name keeps the memory files of separate
                    // sessions in one process apart.
                    result = (edbfilemgr.IncludeTrailingBackslash(FSessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(FSessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(FSessionManager.Name) + FileName);
                } else {
                    result = FileName;
                }
                
            } else {
                result = (edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName);
            }
            
            return result;
        }
        
        /// <summary>
        /// Uses exactly the same three rules as GetFullFileName, so the backup copy sits beside the
        /// main file in each mode.
        /// </summary>
        protected internal override string GetFullBackupCopyFileName()
        {
            string result = default;
            
            if (FSessionManager.Settings.ConfigMemory) {
                if (FSessionManager.Settings.ConfigMemorySessionIsolation) {
                    result = (edbfilemgr.IncludeTrailingBackslash(FSessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(FSessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(FSessionManager.Name) + BackupCopyFileName);
                } else {
                    result = BackupCopyFileName;
                }
                
            } else {
                result = (edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + BackupCopyFileName);
            }
            
            return result;
        }
        
        protected internal override TEDBDigest GetMasterSignatureDigest()
        {
            TEDBDigest result = default;
            
            // The signature digest is read from the session settings on each call.
            result = FSessionManager.Settings.SignatureDigest;
            return result;
        }
        
        protected internal override bool ValidateMasterSignatureDigest(TEDBDigest Value)
        {
            bool result = default;
            
            // Delegates validation to the session settings and returns their answer unchanged.
            result = FSessionManager.Settings.ValidateSignature(Value);
            return result;
        }
        
        /// <summary>
        /// Reports the master as encrypted unconditionally; the key material comes from
        /// GetMasterPasswordDigest.
        /// </summary>
        protected internal override bool GetMasterEncrypted()
        {
            bool result = default;
            
            result = true;
            return result;
        }
        
        protected internal override TEDBDigest GetMasterPasswordDigest()
        {
            TEDBDigest result = default;
            
            // The encryption password digest comes from the session settings.
            result = FSessionManager.Settings.EncryptionPasswordDigest;
            return result;
        }
        #endregion
        
        #region Constructors
        /// <summary>
        /// The base constructor receives the object and the lock and file managers; the session
        /// manager is kept here for the path and digest overrides.
        /// </summary>
        public TEDBConfigManager(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse) : base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse) {
            FSessionManager = SessionManagerToUse;
        }
        #endregion
        
        /// <summary>
        /// Ensures the edblocal unit is initialized before this type is used.
        /// </summary>
        static TEDBConfigManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }
    }
}
