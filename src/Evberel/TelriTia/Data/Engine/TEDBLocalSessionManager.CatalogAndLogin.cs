//
//  edblocal
//
//  Local EDBEngine classes.
//
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{


public partial class TEDBLocalSessionManager: TEDBEngineSessionManager
{

	/// <summary>
	/// Fills the config table with one row per role that LastCurrentUser may see: an administrator
	/// gets every role, anyone else only the roles they have been granted. A single row buffer and
	/// a single values object are created up front and reused for every role, and the three Insert
	/// counters carry their totals across every insert of this call.
	/// </summary>
	internal void LoadRolesTable() {
	  TEDBConfig LConfig;
	  int LRoleIndex;
	  TEDBRowsetRow LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBRole LRole;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  // The values object is bound to LRow, so writing to Items fills that row, and Insert then
	  // reads it.
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LRoleIndex = 0;
	    // stop is the last index. With Count 3, stop is 2 and the do-while runs indices 0, 1 and
	    // 2, because the post-increment compares the old value with stop. With Count 0, stop is -1
	    // and the guard skips the loop entirely.
	    int stop = LConfig.Roles.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || LastCurrentUser.HasBeenGrantedRole(LConfig.Roles[LRoleIndex])) {
	        LRole = LConfig.Roles[LRoleIndex];
	        // Both resets are needed because the buffer is reused. Without them, a role with no
	        // Description would keep the previous role's text in column 2.
	        LRow.Initialize();
	        ((TEDBRowValues)LRowValues).Clear();
	        LRowValues.Items[1].AsString = LRole.Name;
	        // Description and Attributes are written only when asp against the empty string is
	        // nonzero. Otherwise the column stays as Clear left it.
	        if (Borland.Delphi.Units.System.asp(LRole.Description, "") != 0) {
	          LRowValues.Items[2].AsString = LRole.Description;
	        }
	        if (Borland.Delphi.Units.System.asp(LRole.Attributes, "") != 0) {
	          LRowValues.Items[3].AsString = LRole.Attributes;
	        }
	        LRowValues.Items[4].AsString = LRole.GetCreateSQL(true, false, false);
	        LRowValues.Items[5].AsString = LRole.GetDropSQL(true, false);
	        // All inserts pass the same counters by reference, so Insert can keep running totals
	        // for the whole loop.
	        LTableManager.Insert(LRowValues, ref LIncrement, ref LBatchSize, ref LTotalProcessed, false);
	      }
	    } while (LRoleIndex++ != stop);
	  } finally {
	    // The values object goes first because it refers to LRow; the row follows. FreeAndNil
	    // needs an object reference, hence the round trip through a local and the cast back.
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Adds one row per user and granted-role pair. An administrator gets the pairs of every user,
	/// anyone else only their own, found by comparing each user entry with LastCurrentUser through
	/// object.Equals.
	/// </summary>
	internal void LoadUserRolesTable() {
	  TEDBConfig LConfig;
	  int LUserIndex;
	  TEDBRowsetRow LRow;
	  int LUserRoleIndex;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBUserRole LUserRole;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LUserIndex = 0;
	    int stop = LConfig.Users.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || object.Equals(LastCurrentUser, LConfig.Users[LUserIndex])) {
	        LUserRoleIndex = 0;
	        int userRoleStop = LConfig.Users[LUserIndex].UserRoles.Count - 1;
	        // A user with no roles gives userRoleStop -1, so the guard skips them and adds no row.
	        if (0 <= userRoleStop) do {
	          LUserRole = LConfig.Users[LUserIndex].UserRoles[LUserRoleIndex];
	          LRow.Initialize();
	          ((TEDBRowValues)LRowValues).Clear();
	          LRowValues.Items[1].AsString = LUserRole.Role.Name;
	          LRowValues.Items[2].AsString = LConfig.Users[LUserIndex].Name;
	          LRowValues.Items[3].AsString = LUserRole.GrantedBy.Name;
	          LRowValues.Items[4].AsString = LUserRole.GetCreateSQL(true, false, false);
	          LRowValues.Items[5].AsString = LUserRole.GetDropSQL(true, false);
	          LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	        } while (LUserRoleIndex++ != userRoleStop);
	      }
	    } while (LUserIndex++ != stop);
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Lists the visible databases, one row each. The two internal database names are left out, and
	/// administrators see extra columns.
	/// </summary>
	internal void LoadDatabasesTable() {
	  TEDBConfig LConfig;
	  int LDatabaseIndex;
	  TEDBRowsetRow LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBDatabaseContainer LDatabase;
	  TEDBLocalDatabaseManager LDatabaseManager;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LDatabaseIndex = 0;
	    int stop = LConfig.Databases.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || LConfig.Databases[LDatabaseIndex].ObjectVisible(LastCurrentUser)) {
	        LDatabase = LConfig.Databases[LDatabaseIndex];
	        // Databases named Configuration or __Cursor__Cache, compared with SameString, are
	        // never listed, even for administrators.
	        if (!edbstring.SameString(LDatabase.Name, "Configuration") && !edbstring.SameString(LDatabase.Name, "__Cursor__Cache")) {
	          // GetDatabaseManager is only needed here for the catalog columns. The finally block
	          // below removes the manager again if it is not open, so listing a closed database
	          // leaves no open manager behind.
	          LDatabaseManager = GetDatabaseManager(LConfig.Databases[LDatabaseIndex]);
	          try {
	            LRow.Initialize();
	            ((TEDBRowValues)LRowValues).Clear();
	            LRowValues.Items[1].AsString = LDatabase.Name;
	            if (Borland.Delphi.Units.System.asp(LDatabase.Description, "") != 0) {
	              LRowValues.Items[2].AsString = LDatabase.Description;
	            }
	            if (Borland.Delphi.Units.System.asp(LDatabase.Attributes, "") != 0) {
	              LRowValues.Items[3].AsString = LDatabase.Attributes;
	            }
	            // The Path column is filled only for an administrator, and only for databases that
	            // are not system objects.
	            if (!LDatabase.SystemObject && LConfig.IsAdministrator(LastCurrentUser)) {
	              LRowValues.Items[4].AsString = LDatabase.Path;
	            }
	            LRowValues.Items[5].AsBoolean = LDatabase.InMemory;
	            LRowValues.Items[6].AsBoolean = LDatabase.EncryptedCatalog;
	            LRowValues.Items[7].AsString = GetCollationName(LDatabase.DefaultCollation);
	            // Columns 8 and 9 come from the database manager and are filled only when
	            // Settings.ShowCatalogInfo is set. Otherwise they stay cleared.
	            if (Settings.ShowCatalogInfo) {
	              LRowValues.Items[8].AsString = edbstring.CharSetToString(LDatabaseManager.CatalogCharacterSet);
	              LRowValues.Items[9].AsCurrency = LDatabaseManager.CatalogVersion;
	            }
	            // Administrators and other users get GetCreateSQL with a different third argument.
	            if (LConfig.IsAdministrator(LastCurrentUser)) {
	              LRowValues.Items[10].AsString = LDatabase.GetCreateSQL(true, false, false);
	            } else {
	                              LRowValues.Items[10].AsString = LDatabase.GetCreateSQL(true, false, true);
	            }
	            LRowValues.Items[11].AsString = LDatabase.GetDropSQL(true, false);
	            LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	          } finally {
	            if (!LDatabaseManager.Opened) {
	              RemoveDatabaseManager(LDatabaseManager.Database);
	            }
	          }
	        }
	      }
	    } while (LDatabaseIndex++ != stop);
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Lists one row per privilege on each visible database, skipping the same two internal
	/// databases as LoadDatabasesTable. A privilege shows when the viewer is an administrator, when
	/// it was granted to the viewer directly, or when it was granted to a role the viewer holds.
	/// </summary>
	internal void LoadDatabasePrivilegesTable() {
	  int LPrivilegeIndex;
	  TEDBConfig LConfig;
	  int LDatabaseIndex;
	  TEDBRowsetRow LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBPrivilege LPrivilege;
	  TEDBDatabaseContainer LDatabase;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LDatabaseIndex = 0;
	    int stop = LConfig.Databases.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || LConfig.Databases[LDatabaseIndex].ObjectVisible(LastCurrentUser)) {
	        LDatabase = LConfig.Databases[LDatabaseIndex];
	        if (!edbstring.SameString(LDatabase.Name, "Configuration") && !edbstring.SameString(LDatabase.Name, "__Cursor__Cache")) {
	          LPrivilegeIndex = 0;
	          int privilegeStop = LDatabase.Privileges.Count - 1;
	          if (0 <= privilegeStop) do {
	            // A privilege whose GrantedTo is null never produces a row, and this check also
	            // keeps the GrantedTo.Name read below from seeing null.
	            if (LDatabase.Privileges[LPrivilegeIndex].GrantedTo != null) {
	              // && binds tighter than ||, so the role test reads as one clause: GrantedTo is a
	              // role and the user holds that role.
	              if (LConfig.IsAdministrator(LastCurrentUser) || object.Equals(LDatabase.Privileges[LPrivilegeIndex].GrantedTo, LastCurrentUser) || LDatabase.Privileges[LPrivilegeIndex].GrantedTo is TEDBRole && LastCurrentUser.HasBeenGrantedRole(LDatabase.Privileges[LPrivilegeIndex].GrantedTo as TEDBRole)) {
	                LPrivilege = LDatabase.Privileges[LPrivilegeIndex];
	                LRow.Initialize();
	                ((TEDBRowValues)LRowValues).Clear();
	                LRowValues.Items[1].AsString = LConfig.Databases[LDatabaseIndex].Name;
	                LRowValues.Items[2].AsString = LPrivilege.Name;
	                LRowValues.Items[3].AsString = LPrivilege.GrantedTo.Name;
	                LRowValues.Items[4].AsString = LPrivilege.GrantedBy.Name;
	                LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	              }
	            }
	          } while (LPrivilegeIndex++ != privilegeStop);
	        }
	      }
	    } while (LDatabaseIndex++ != stop);
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Only an administrator gets job rows. For anyone else the try block adds nothing and the
	/// table stays empty, though the buffers are still freed.
	/// </summary>
	internal void LoadJobsTable() {
	  TEDBJob LJob;
	  TEDBRowsetRowValues LRowValues;
	  int LJobIndex;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  TEDBRowsetRow LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  try {
	    TEDBConfig LConfig = FConfig;
	    if (LConfig.IsAdministrator(LastCurrentUser)) {
	      LJobIndex = 0;
	      int stop = LConfig.Jobs.Count - 1;
	      if (0 <= stop) do {
	        LJob = LConfig.Jobs[LJobIndex];
	        LRow.Initialize();
	        ((TEDBRowValues)LRowValues).Clear();
	        LRowValues.Items[1].AsString = LJob.Name;
	        if (Borland.Delphi.Units.System.asp(LJob.Description, "") != 0) {
	          LRowValues.Items[2].AsString = LJob.Description;
	        }
	        if (Borland.Delphi.Units.System.asp(LJob.Attributes, "") != 0) {
	          LRowValues.Items[3].AsString = LJob.Attributes;
	        }
	        LRowValues.Items[4].AsCurrency = LJob.UserVersion;
	        LRowValues.Items[5].AsString = LJob.RunCategory;
	        LRowValues.Items[6].AsString = LJob.RunUser.Name;
	        LRowValues.Items[7].AsDate = LJob.StartDate;
	        LRowValues.Items[8].AsDate = LJob.EndDate;
	        // RunType picks the schedule text for column 9 and which detail columns get filled.
	        // Column 10 takes the interval, 11 the day names, 12 and 13 the day of the month, and
	        // 14 the month names. A RunType not listed here leaves column 9 and all of these
	        // details cleared.
	        switch (LJob.RunType) {
	        case 0:
	          LRowValues.Items[9].AsString = "Once";
	          break;
	        case 6:
	          LRowValues.Items[9].AsString = "Hourly";
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 1:
	          LRowValues.Items[9].AsString = "Daily";
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 2:
	          LRowValues.Items[9].AsString = "Weekly";
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 3:
	          LRowValues.Items[9].AsString = "Monthly";
	          // A monthly job with DayOfMonth 0 stores DayNumber in column 12. Any other value
	          // stores DayOfMonthName in column 13, so exactly one of the two is set.
	          if (LJob.DayOfMonth == 0) {
	            LRowValues.Items[12].AsInteger = LJob.DayNumber;
	          } else {
	            LRowValues.Items[13].AsString = LJob.DayOfMonthName;
	          }
	          LRowValues.Items[14].AsString = LJob.MonthNames;
	          break;
	        case 8:
	          LRowValues.Items[9].AsString = "Every X Minutes";
	          LRowValues.Items[10].AsInteger = LJob.Interval;
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 7:
	          LRowValues.Items[9].AsString = "Every X Hours";
	          LRowValues.Items[10].AsInteger = LJob.Interval;
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 4:
	          LRowValues.Items[9].AsString = "Every X Days";
	          LRowValues.Items[10].AsInteger = LJob.Interval;
	          break;
	        case 5:
	          LRowValues.Items[9].AsString = "Every X Weeks";
	          LRowValues.Items[10].AsInteger = LJob.Interval;
	          LRowValues.Items[11].AsString = LJob.DayNames;
	          break;
	        case 9:
	          LRowValues.Items[9].AsString = "At Server Start";
	          break;
	        }
	        LRowValues.Items[15].AsTime = LJob.StartTime;
	        LRowValues.Items[16].AsTime = LJob.EndTime;
	        LRowValues.Items[17].AsString = LJob.Definition.Expression;
	        // A LastRun of 0 leaves column 18 cleared instead of writing a zero timestamp.
	        if (LJob.LastRun != 0L) {
	          LRowValues.Items[18].AsTimeStamp = LJob.LastRun;
	        }
	        // NextRun is computed only for an enabled job, and a result of 0 also leaves column 19
	        // cleared.
	        if (EngineManager.JobEnabled(LJob.Name)) {
	          long LNextRun = LJob.NextRun();
	          if (LNextRun != 0L) {
	            LRowValues.Items[19].AsTimeStamp = LNextRun;
	          }
	        }
	        LRowValues.Items[20].AsBoolean = EngineManager.JobEnabled(LJob.Name);
	        LRowValues.Items[21].AsString = LJob.GetCreateSQL(true, false, false);
	        LRowValues.Items[22].AsString = LJob.GetDropSQL(true, false);
	        LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	      } while (LJobIndex++ != stop);
	    }
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Lists the visible stores, one row each, skipping the store named __Temp_Files. The
	/// connection details of remote stores are shown only to administrators.
	/// </summary>
	internal void LoadStoresTable() {
	  TEDBConfig LConfig;
	  int LStoreIndex;
	  TEDBRowsetRow LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBStore LStore;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LStoreIndex = 0;
	    int stop = LConfig.Stores.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || LConfig.Stores[LStoreIndex].ObjectVisible(LastCurrentUser)) {
	        LStore = LConfig.Stores[LStoreIndex];
	        if (!edbstring.SameString(LStore.Name, "__Temp_Files")) {
	          LRow.Initialize();
	          ((TEDBRowValues)LRowValues).Clear();
	          LRowValues.Items[1].AsString = LStore.Name;
	          if (Borland.Delphi.Units.System.asp(LStore.Description, "") != 0) {
	            LRowValues.Items[2].AsString = LStore.Description;
	          }
	          if (Borland.Delphi.Units.System.asp(LStore.Attributes, "") != 0) {
	            LRowValues.Items[3].AsString = LStore.Attributes;
	          }
	          // StoreType 1 is written as Local and 2 as Remote. Any other value leaves column 4
	          // and the detail columns cleared.
	          switch (LStore.StoreType) {
	          case 1:
	            LRowValues.Items[4].AsString = "Local";
	            if (!LStore.SystemObject && LConfig.IsAdministrator(LastCurrentUser)) {
	              LRowValues.Items[5].AsString = LStore.Path;
	            }
	            break;
	          case 2:
	            LRowValues.Items[4].AsString = "Remote";
	            // Columns 6 to 19 are filled only for an administrator. A non-administrator gets
	            // just the type, the shared columns and the create and drop text.
	            if (LConfig.IsAdministrator(LastCurrentUser)) {
	              LRowValues.Items[6].AsString = LStore.Address;
	              LRowValues.Items[7].AsString = LStore.HostName;
	              LRowValues.Items[8].AsInteger = LStore.Port;
	              LRowValues.Items[9].AsString = LStore.Service;
	              LRowValues.Items[10].AsString = LStore.UserName;
	              LRowValues.Items[11].AsString = LStore.Password;
	              LRowValues.Items[12].AsString = LStore.RemoteStore;
	              LRowValues.Items[13].AsString = LStore.Signature;
	              LRowValues.Items[14].AsBoolean = LStore.Encrypted;
	              LRowValues.Items[15].AsString = LStore.EncryptionPassword;
	              LRowValues.Items[16].AsInteger = LStore.Compression;
	              LRowValues.Items[17].AsInteger = LStore.Timeout;
	              LRowValues.Items[18].AsBoolean = LStore.Ping;
	              LRowValues.Items[19].AsInteger = LStore.PingInterval;
	            }
	            break;
	          }
	          if (LConfig.IsAdministrator(LastCurrentUser)) {
	            LRowValues.Items[20].AsString = LStore.GetCreateSQL(true, false, false);
	          } else {
	                      LRowValues.Items[20].AsString = LStore.GetCreateSQL(true, false, true);
	          }
	          LRowValues.Items[21].AsString = LStore.GetDropSQL(true, false);
	          LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	        }
	      }
	    } while (LStoreIndex++ != stop);
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Adds one row per file in the store named by FFilesStore. When FFilesStore compares equal to
	/// the empty string, no store is opened and the table stays empty.
	/// </summary>
	internal void LoadStoreFilesTable() {
	  TEDBLocalStoreManager LStoreManager;
	  TEDBStoreFile LStoreFile;
	  int LStoreFileIndex;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  TEDBRowsetRow LRow = LTableManager.CreateNewRow();
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    if (Borland.Delphi.Units.System.asp(FFilesStore, "") != 0) {
	      // The store is opened with a shared lock and is always closed in the finally block. The result of
	      // the "as" cast is used without a null check.
	      LStoreManager = OpenStore(FFilesStore, TEDBLockType.ltShared, false) as TEDBLocalStoreManager;
	      try {
	        // RefreshFiles runs before FilesList is read, so the rows reflect the store contents
	        // at this call.
	        LStoreManager.RefreshFiles("*.*");
	        TEDBStoreFilesList LFilesList = LStoreManager.FilesList;
	        LStoreFileIndex = 0;
	        int stop = LFilesList.NumStoreFiles - 1;
	        if (0 <= stop) do {
	          LStoreFile = LFilesList.StoreFiles[LStoreFileIndex];
	          LRow.Initialize();
	          ((TEDBRowValues)LRowValues).Clear();
	          LRowValues.Items[1].AsString = LStoreFile.Name;
	          LRowValues.Items[2].AsTimeStamp = LStoreFile.CreatedOn;
	          LRowValues.Items[3].AsTimeStamp = LStoreFile.ModifiedOn;
	          LRowValues.Items[4].AsLargeInt = LStoreFile.Size;
	          LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	        } while (LStoreFileIndex++ != stop);
	      } finally {
	        LStoreManager.Close(false);
	      }
	    }
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// Works like LoadDatabasePrivilegesTable, but for stores. Unlike LoadStoresTable, no store
	/// name is excluded, so __Temp_Files privileges can appear here.
	/// </summary>
	internal void LoadStorePrivilegesTable() {
	  int LPrivilegeIndex;
	  TEDBConfig LConfig;
	  int LStoreIndex;
	  TEDBRowsetRow LRow;
	  int LIncrement = 0;
	  int LBatchSize = 0;
	  int LTotalProcessed = 0;
	  TEDBRowsetRowValues LRowValues;
	  TEDBPrivilege LPrivilege;
	  TEDBStore LStore;
	  TEDBTableManager LTableManager;
	  LTableManager = FConfigTableManager;
	  LRow = LTableManager.CreateNewRow();
	  LRowValues = new TEDBRowsetRowValues(Settings.CharacterSet, LTableManager.Table.Columns, true);
	  LRowValues.Row = LRow;
	  try {
	    LConfig = FConfig;
	    LStoreIndex = 0;
	    int stop = LConfig.Stores.Count - 1;
	    if (0 <= stop) do {
	      if (LConfig.IsAdministrator(LastCurrentUser) || LConfig.Stores[LStoreIndex].ObjectVisible(LastCurrentUser)) {
	        LStore = LConfig.Stores[LStoreIndex];
	        LPrivilegeIndex = 0;
	        int privilegeStop = LStore.Privileges.Count - 1;
	        if (0 <= privilegeStop) do {
	          if (LStore.Privileges[LPrivilegeIndex].GrantedTo != null) {
	            if (LConfig.IsAdministrator(LastCurrentUser) || object.Equals(LStore.Privileges[LPrivilegeIndex].GrantedTo, LastCurrentUser) || LStore.Privileges[LPrivilegeIndex].GrantedTo is TEDBRole && LastCurrentUser.HasBeenGrantedRole(LStore.Privileges[LPrivilegeIndex].GrantedTo as TEDBRole)) {
	              LPrivilege = LStore.Privileges[LPrivilegeIndex];
	              LRow.Initialize();
	              ((TEDBRowValues)LRowValues).Clear();
	              LRowValues.Items[1].AsString = LConfig.Stores[LStoreIndex].Name;
	              LRowValues.Items[2].AsString = LPrivilege.Name;
	              LRowValues.Items[3].AsString = LPrivilege.GrantedTo.Name;
	              LRowValues.Items[4].AsString = LPrivilege.GrantedBy.Name;
	              LTableManager.Insert(LRowValues,  ref LIncrement,  ref LBatchSize,  ref LTotalProcessed, false);
	            }
	          }
	        } while (LPrivilegeIndex++ != privilegeStop);
	      }
	    } while (LStoreIndex++ != stop);
	  } finally {
	    object LRowValuesObject = LRowValues; edbcommon.FreeAndNil(ref LRowValuesObject); LRowValues = (TEDBRowsetRowValues) LRowValuesObject;
	    object LRowObject = LRow; edbcommon.FreeAndNil(ref LRowObject); LRow = (TEDBRowsetRow) LRowObject;
	  }
	}

	/// <summary>
	/// The temporary store is opened with a shared lock. CloseTemporaryStore closes it only if a manager was
	/// ever set, and it does not clear the field.
	/// </summary>
	internal void OpenTemporaryStore() {
	  // The field is assigned before Open, so it still holds the manager if Open throws, and
	  // CloseTemporaryStore will then call Close on it.
	  FTemporaryStoreManager = GetStoreManager(FConfig.TemporaryStore);
	  FTemporaryStoreManager.Open(TEDBLockType.ltShared);
	}

	internal void CloseTemporaryStore() {
	  if (FTemporaryStoreManager != null) {
	    FTemporaryStoreManager.Close(true);
	  }
	}

	/// <summary>
	/// Drops the cached manager for a removed config object. Databases and stores are removed
	/// directly. For a table, view or routine, the manager of its catalog's database is looked up
	/// and the object is removed from the matching manager list. Any other object type is ignored.
	/// </summary>
	internal void ObjectRemoved(TEDBConfigObject ConfigObject) {
	  TEDBLocalDatabaseManager LDatabaseManager;
	  if (ConfigObject is TEDBDatabaseContainer) {
	    RemoveDatabaseManager(ConfigObject as TEDBDatabaseContainer);
	  } else if (ConfigObject is TEDBStore) {
	      RemoveStoreManager(ConfigObject as TEDBStore);
	  } else if (ConfigObject is TEDBPrivilegedSchemaObject) {
	      LDatabaseManager = GetDatabaseManager((ConfigObject as TEDBPrivilegedSchemaObject).Catalog.Database);
	    if (ConfigObject is TEDBBaseTable) {
	      LDatabaseManager.TableManagers.Remove(ConfigObject as TEDBBaseTable);
	    } else if (ConfigObject is TEDBView) {
	        LDatabaseManager.ViewManagers.Remove(ConfigObject as TEDBView);
	    } else if (ConfigObject is TEDBRoutine) {
	        LDatabaseManager.RoutineManagers.Remove(ConfigObject as TEDBRoutine);
	    }
	  }
	}

	/// <summary>
	/// Must be paired with EndReadCatalog. The Open here and the Close there keep the database
	/// manager's open state balanced.
	/// </summary>
	internal void BeginReadCatalog(TEDBDatabaseContainer Database) {
	  TEDBLocalDatabaseManager LDatabaseManager = GetDatabaseManager(Database);
	  LDatabaseManager.Open(TEDBLockType.ltShared);
	  LDatabaseManager.CatalogManager.BeginRead();
	}

	internal void EndReadCatalog(TEDBDatabaseContainer Database) {
	  TEDBLocalDatabaseManager LDatabaseManager = GetDatabaseManager(Database);
	  // The read is ended before Close, the reverse of the order used in BeginReadCatalog.
	  LDatabaseManager.CatalogManager.EndRead();
	  LDatabaseManager.Close(false);
	}

	/// <summary>
	/// An update also opens the manager with a shared lock. Only the catalog manager's
	/// BeginUpdate marks this as an update.
	/// </summary>
	internal void BeginUpdateCatalog(TEDBDatabaseContainer Database) {
	  TEDBLocalDatabaseManager LDatabaseManager = GetDatabaseManager(Database);
	  LDatabaseManager.Open(TEDBLockType.ltShared);
	  LDatabaseManager.CatalogManager.BeginUpdate();
	}

	/// <summary>
	/// Undoes BeginUpdateCatalog: the catalog update is cancelled, then the manager is closed,
	/// matching the Open done there. EndUpdateCatalog is the committing counterpart and has the
	/// same close.
	/// </summary>
	internal void CancelUpdateCatalog(TEDBDatabaseContainer Database) {
	  TEDBLocalDatabaseManager LDatabaseManager = GetDatabaseManager(Database);
	  LDatabaseManager.CatalogManager.CancelUpdate();
	  LDatabaseManager.Close(false);
	}

	internal void EndUpdateCatalog(TEDBDatabaseContainer Database) {
	  TEDBLocalDatabaseManager LDatabaseManager = GetDatabaseManager(Database);
	  LDatabaseManager.CatalogManager.EndUpdate();
	  LDatabaseManager.Close(false);
	}

	/// <summary>
	/// While logged in, sets TableLoaded to false on every table in the config database's default
	/// schema. The ConfigObject argument plays no part in the choice.
	/// </summary>
	internal void ConfigChanged(TEDBConfigObject ConfigObject) {
	  int LTableIndex;
	  TEDBLocalDatabaseManager LDatabaseManager;
	  if (LoggedIn) {
	    LDatabaseManager = FConfigDatabaseManager;
	    LTableIndex = 0;
	    int stop = LDatabaseManager.Catalog.DefaultSchema.Tables.Count - 1;
	    if (0 <= stop) do {
	      LDatabaseManager.Catalog.DefaultSchema.Tables[LTableIndex].TableLoaded = false;
	    } while (LTableIndex++ != stop);
	  }
	}

	/// <summary>
	/// Stamps the configuration with the engine's current catalog version.
	/// </summary>
	internal void SaveConfig(TEDBConfigObject ConfigObject) {
	  FConfig.Version = EngineManager.CatalogVersion;
	}

	/// <summary>
	/// Like ConfigChanged, but it resets only the tables whose TableLoadClass is the log events
	/// factory instance, so the other config tables keep their loaded state.
	/// </summary>
	internal void LogChanged(TEDBLog Log) {
	  int LTableIndex;
	  TEDBLocalDatabaseManager LDatabaseManager;
	  if (LoggedIn) {
	    LDatabaseManager = FConfigDatabaseManager;
	    LTableIndex = 0;
	    int stop = LDatabaseManager.Catalog.DefaultSchema.Tables.Count - 1;
	    if (0 <= stop) do {
	      if (object.Equals(LDatabaseManager.Catalog.DefaultSchema.Tables[LTableIndex].TableLoadClass, TEDBLogEvents.ConfigObjectFactory.Instance)) {
	        LDatabaseManager.Catalog.DefaultSchema.Tables[LTableIndex].TableLoaded = false;
	      }
	    } while (LTableIndex++ != stop);
	  }
	}

	/// <summary>
	/// Returns the top of the user stack, or null when the stack is empty. After two pushes,
	/// FNumCurrentUsers is 2 and this returns FCurrentUsers[1].
	/// </summary>
	internal TEDBUser GetLastCurrentUser() {
	  TEDBUser result;
	  result = null;
	  if (FNumCurrentUsers > 0) {
	    result = FCurrentUsers[FNumCurrentUsers - 1];
	  }
	  return result;
	}

	protected internal TEDBExprParser Parser/*property*/ {
	    get {
	      {
	        TEDBExprParser result;
	        result = FParser;
	        return result;
	      }
	    }
	  }

	protected internal TEDBExprValidater Validater/*property*/ {
	    get {
	      {
	        TEDBExprValidater result;
	        result = FValidater;
	        return result;
	      }
	    }
	  }

	protected internal TEDBExprBuilder Builder/*property*/ {
	    get {
	      {
	        TEDBExprBuilder result;
	        result = FBuilder;
	        return result;
	      }
	    }
	  }


	protected internal TEDBLocalExprEvaluator Evaluator/*property*/ {
	    get {
	      {
	        TEDBLocalExprEvaluator result;
	        result = FEvaluator;
	        return result;
	      }
	    }
	  }


	protected internal TEDBEvaluatorContext Context/*property*/ {
	    get {
	      {
	        TEDBEvaluatorContext result;
	        result = FContext;
	        return result;
	      }
	    }
	  }


	protected internal TEDBLocalDatabaseManager ConfigDatabaseManager/*property*/ {
	    get {
	      {
	        TEDBLocalDatabaseManager result;
	        result = FConfigDatabaseManager;
	        return result;
	      }
	    }
	  }


	protected internal TEDBLocalStoreManager TemporaryStoreManager/*property*/ {
	    get {
	      {
	        TEDBLocalStoreManager result;
	        result = FTemporaryStoreManager;
	        return result;
	      }
	    }
	  }


	protected internal TEDBLogManager LogManager/*property*/ {
	    get {
	      {
	        TEDBLogManager result;
	        result = FLogManager;
	        return result;
	      }
	    }
	  }


	/// <summary>
	/// Read afresh on every access. It is the most recently pushed user, not FCurrentUser, so the
	/// Load methods filter by whoever was current before the latest push.
	/// </summary>
	protected internal TEDBUser LastCurrentUser/*property*/ {
	    get {
	      {
	        TEDBUser result;
	        result = GetLastCurrentUser();
	        return result;
	      }
	    }
	  }


	protected internal TEDBLogEvent Event/*property*/ {
	    get {
	      {
	        TEDBLogEvent result;
	        result = FEvent;
	        return result;
	      }
	    }
	  }


	protected internal TEDBCompressionManager CompressionManager/*property*/ {
	    get {
	      {
	        TEDBCompressionManager result;
	        result = FCompressionManager;
	        return result;
	      }
	    }
	  }

	/// <summary>
	/// Unlike the field-backed properties here, this calls GetCachedUpdatesManager on every read.
	/// </summary>
	protected internal TEDBCachedUpdatesManager CachedUpdatesManager/*property*/ {
	    get {
	      {
	        TEDBCachedUpdatesManager result;
	        result = GetCachedUpdatesManager();
	        return result;
	      }
	    }
	  }

	protected internal string CurrentUserName/*property*/ {
	    get {
	      {
	        string result;
	        result = FCurrentUserName;
	        return result;
	      }
	    }
	  }

	/// <summary>
	/// Overwrites the fields of the single FEvent instance in place, so every caller shares
	/// whatever the latest call wrote. UserName comes from the cached FCurrentUserName, which the
	/// user-stack methods keep current.
	/// </summary>
	protected internal virtual void AssignLogEvent() {
	  TEDBLogEvent LEvent = FEvent;
	  LEvent.Version = 2.27;
	  LEvent.Build = 1;
	  LEvent.ProductType = Borland.Delphi.Units.System.atb("EDBDACCS", 4, 8);
	  LEvent.UserName = CurrentUserName;
	  LEvent.ProcessName = ProcessName;
	  LEvent.ThreadID = EngineManager.Environment.ThreadID;
	  LEvent.SessionID = Handle;
	  LEvent.SessionName = Name;
	  LEvent.SessionDescription = Description;
	}

	/// <summary>
	/// Always throws, with code 501 and the message inserted in the text, so code after a call to
	/// this is never reached.
	/// </summary>
	protected internal virtual void LoginError(/*const*/ string ErrorMsg) {
	  throw new EEDBException(501, edbstring.FormatString("Login failed (%s)", new string[] {ErrorMsg}));
	}

	/// <summary>
	/// Always throws, with code 500. CheckLoggedIn is the usual way to reach it.
	/// </summary>
	protected internal virtual void NotLoggedInError(/*const*/ string OperationName) {
	  throw new EEDBException(500, edbstring.FormatString("A user must be logged in in order to perform this operation (%s)", new string[] {OperationName}));
	}

	/// <summary>
	/// Logged in means FCurrentUser is set. The pushed-user stack plays no part.
	/// </summary>
	protected internal virtual bool GetLoggedIn() {
	  bool result;
	  result = FCurrentUser != null;
	  return result;
	}

	protected internal virtual void CheckLoggedIn(/*const*/ string OperationName) {
	  if (FCurrentUser == null) {
	    NotLoggedInError(OperationName);
	  }
	}

	/// <summary>
	/// Always throws, with code 409.
	/// </summary>
	protected internal virtual void ConfigPathError(/*const*/ string ErrorMsg) {
	  throw new EEDBException(409, ErrorMsg);
	}

	/// <summary>
	/// Builds a new lock manager on each call, sharing FConfig, FConfigFileManager and this
	/// session.
	/// </summary>
	protected internal virtual TEDBConfigLockManager CreateConfigLockManager() {
	  TEDBConfigLockManager result;
	  result = new TEDBConfigLockManager(FConfig, FConfigFileManager, this);
	  return result;
	}

	protected internal virtual void CheckConfigPath() {
	  // The path is required only for a configuration that is not kept in memory. With
	  // ConfigMemory set, an empty path passes.
	  if (!FSettings.ConfigMemory && Borland.Delphi.Units.System.asp(FSettings.ConfigPath, "") == 0) {
	    ConfigPathError("The configuration path is empty");
	  }
	}

	protected internal override int GetCharacterSet() {
	  int result;
	  result = FSettings.CharacterSet;
	  return result;
	}

	/// <summary>
	/// When the stack holds entries, this returns the name of the bottom entry, not FCurrentUser.
	/// For example, log in as A, push, then set B, and the name is still A. A null bottom entry
	/// gives the empty string, and with an empty stack the name comes from FCurrentUser, or the
	/// empty string when that is null too.
	/// </summary>
	protected internal override string GetCurrentUserName() {
	  string result;
	  result = "";
	  if (FNumCurrentUsers > 0) {
	    if (FCurrentUsers[0] != null) {
	      result = FCurrentUsers[0].Name;
	    }
	  } else if (FCurrentUser != null) {
	      result = FCurrentUser.Name;
	  }
	  return result;
	}

	/// <summary>
	/// Saves FCurrentUser on the stack without changing it. The caller is expected to follow with
	/// SetCurrentUser. The array grows by one only when full and never shrinks: from count 0 and
	/// length 0, the count becomes 1, the array is resized to 1, and slot 0 takes the current user.
	/// </summary>
	protected internal void PushCurrentUser() {
	  FNumCurrentUsers++;
	  if (FNumCurrentUsers > ( FCurrentUsers != null ? FCurrentUsers.Length : 0 )) {
	    System.Array.Resize(ref FCurrentUsers, FNumCurrentUsers);
	  }
	  FCurrentUsers[FNumCurrentUsers - 1] = FCurrentUser;
	  FCurrentUserName = GetCurrentUserName();
	}

	/// <summary>
	/// The cached name is refreshed on every change, because GetCurrentUserName may depend on
	/// FCurrentUser.
	/// </summary>
	protected internal void SetCurrentUser(TEDBUser Value) {
	  FCurrentUser = Value;
	  FCurrentUserName = GetCurrentUserName();
	}

	/// <summary>
	/// A null argument means the current user. If that is null too, the result is false.
	/// </summary>
	protected internal bool SystemUser(TEDBUser Value = null) {
	  bool result;
	  result = false;
	  if (Value == null) {
	    Value = FCurrentUser;
	  }
	  if (Value != null) {
	    result = object.Equals(Value, FConfig.SystemUser);
	  }
	  return result;
	}

	/// <summary>
	/// Uses the same null fallback as SystemUser, then defers to the configuration's administrator
	/// test.
	/// </summary>
	protected internal bool AdministratorUser(TEDBUser Value = null) {
	  bool result;
	  result = false;
	  if (Value == null) {
	    Value = FCurrentUser;
	  }
	  if (Value != null) {
	    result = FConfig.IsAdministrator(Value);
	  }
	  return result;
	}

	/// <summary>
	/// Restores FCurrentUser from the top of the stack and shrinks the count. An empty stack leaves
	/// everything unchanged. The slot itself is not cleared and is reused by the next push.
	/// </summary>
	protected internal void PopCurrentUser() {
	  if (FNumCurrentUsers > 0) {
	    FCurrentUser = FCurrentUsers[FNumCurrentUsers - 1];
	    FNumCurrentUsers--;
	    FCurrentUserName = GetCurrentUserName();
	  }
	}

	protected internal override uint GetProgressTickCount() {
	  uint result;
	  result = EngineManager.Environment.TickCount;
	  return result;
	}

	protected internal override uint CalcElapsedTime(/*const*/ uint BeginTicks, /*const*/ uint EndTicks) {
	  uint result;
	  result = EngineManager.Environment.CalcElapsedTime(BeginTicks, EndTicks);
	  return result;
	}

	/// <summary>
	/// Always throws, with code 502.
	/// </summary>
	protected internal virtual void AdministratorError(/*const*/ string OperationName) {
	  throw new EEDBException(502, edbstring.FormatString("Administrator privileges are required to perform this operation (%s)", new string[] {OperationName}));
	}

}
}
