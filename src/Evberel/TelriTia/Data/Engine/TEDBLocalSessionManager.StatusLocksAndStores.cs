/*
 * Keeps the status messages, lock listing and lifecycle of a local engine session. The status
 * helpers turn a stage number (0 start, 1 not completed, 2 success) into a formatted
 * StatusMessage. GetLocks fills a shared array, FLocks, through AddObjectLocks and AddLock, and
 * FreeLocks empties it again. Open, Close, Login and Logout run InternalOpen, InternalClose and
 * the user lock in a fixed order. Database create and alter are split into Begin, End and Cancel
 * calls, which keep a FConfigManager update open between them.
 */
namespace Evberel.TelriTia.Data.Engine
{
using System;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;

[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
public partial class TEDBLocalSessionManager : TEDBEngineSessionManager
{
	/// <summary>
	/// For example, Stage 2 with FileName "a.dat" and an object whose TypeName is "table" and Name
	/// is "T1" reports "The file a.dat in the table T1 was copied successfully".
	/// </summary>
	protected internal void CopyFileStatus(int Stage, TEDBConfigObject ExistingObject, [In] string FileName)
	{
		// Only stages 0, 1 and 2 produce a message. Any other value falls through the switch
		// without a status report, and the same holds for every staged helper below.
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the file %s in the %s %s...", new string[] { "Copying", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the file %s in the %s %s did not complete", new string[] { "copy", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The file %s in the %s %s was %s successfully", new string[] { FileName, ExistingObject.TypeName, ExistingObject.Name, "copied" }), false);
				break;
		}
	}

	protected internal void RenameFileStatus(int Stage, TEDBConfigObject ExistingObject, [In] string FileName)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the file %s in the %s %s...", new string[] { "Renaming", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the file %s in the %s %s did not complete", new string[] { "rename", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The file %s in the %s %s was %s successfully", new string[] { FileName, ExistingObject.TypeName, ExistingObject.Name, "renamed" }), false);
				break;
		}
	}

	protected internal void DeleteFileStatus(int Stage, TEDBConfigObject ExistingObject, [In] string FileName)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the file %s in the %s %s...", new string[] { "Deleting", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the file %s in the %s %s did not complete", new string[] { "deletion", FileName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The file %s in the %s %s was %s successfully", new string[] { FileName, ExistingObject.TypeName, ExistingObject.Name, "deleted" }), false);
				break;
		}
	}

	/// <summary>
	/// The privilege helpers put the literal word "privilege" in the type slot. This lets them
	/// share their three message layouts with the role helpers, which fill that slot from
	/// RoleObject.TypeName.
	/// </summary>
	protected internal void GrantPrivilegeStatus(int Stage, TEDBConfigObject ExistingObject, [In] string PrivilegeName)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the %s %s on the %s %s...", new string[] { "Granting", "privilege", PrivilegeName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", new string[] { "grant", "privilege", PrivilegeName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The %s %s was %s successfully on the %s %s", new string[] { "privilege", PrivilegeName, "granted", ExistingObject.TypeName, ExistingObject.Name }), false);
				break;
		}
	}

	protected internal void RevokePrivilegeStatus(int Stage, TEDBConfigObject ExistingObject, [In] string PrivilegeName)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the %s %s on the %s %s...", new string[] { "Revoking", "privilege", PrivilegeName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", new string[] { "revoke", "privilege", PrivilegeName, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The %s %s was %s successfully on the %s %s", new string[] { "privilege", PrivilegeName, "revoked", ExistingObject.TypeName, ExistingObject.Name }), false);
				break;
		}
	}

	/// <summary>
	/// Two objects are named here: RoleObject gives the type and name of what is granted, and
	/// ExistingObject gives the target it is granted on.
	/// </summary>
	protected internal void GrantRoleStatus(int Stage, TEDBConfigObject ExistingObject, TEDBRole RoleObject)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the %s %s on the %s %s...", new string[] { "Granting", RoleObject.TypeName, RoleObject.Name, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", new string[] { "grant", RoleObject.TypeName, RoleObject.Name, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The %s %s was %s successfully on the %s %s", new string[] { RoleObject.TypeName, RoleObject.Name, "granted", ExistingObject.TypeName, ExistingObject.Name }), false);
				break;
		}
	}

	protected internal void RevokeRoleStatus(int Stage, TEDBConfigObject ExistingObject, TEDBRole RoleObject)
	{
		switch (Stage)
		{
			case 0:
				StatusMessage(edbstring.FormatString("%s the %s %s on the %s %s...", new string[] { "Revoking", RoleObject.TypeName, RoleObject.Name, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 1:
				StatusMessage(edbstring.FormatString("The %s of the %s %s on the %s %s did not complete", new string[] { "revoke", RoleObject.TypeName, RoleObject.Name, ExistingObject.TypeName, ExistingObject.Name }), false);
				break;

			case 2:
				StatusMessage(edbstring.FormatString("The %s %s was %s successfully on the %s %s", new string[] { RoleObject.TypeName, RoleObject.Name, "revoked", ExistingObject.TypeName, ExistingObject.Name }), false);
				break;
		}
	}

	/// <summary>
	/// SettingType goes in front of the word "setting". Passing "information collation", as
	/// SetInformationCollation does, gives "The information collation setting was set
	/// successfully".
	/// </summary>
	protected internal void SetStatus([In] string SettingType)
	{
		StatusMessage(edbstring.FormatString("The %s %s was %s successfully", new string[] { SettingType, "setting", "set" }), false);
	}

	protected internal void ResetStatus(TEDBConfigObject ExistingObject)
	{
		StatusMessage(edbstring.FormatString("The %s %s was %s successfully", new string[] { ExistingObject.TypeName, ExistingObject.Name, "reset" }), false);
	}

	protected internal void EnableStatus(TEDBConfigObject ExistingObject)
	{
		StatusMessage(edbstring.FormatString("The %s %s was %s successfully", new string[] { ExistingObject.TypeName, ExistingObject.Name, "enabled" }), false);
	}

	protected internal void DisableStatus(TEDBConfigObject ExistingObject)
	{
		StatusMessage(edbstring.FormatString("The %s %s was %s successfully", new string[] { ExistingObject.TypeName, ExistingObject.Name, "disabled" }), false);
	}

	/// <summary>
	/// These server-session hooks do nothing at this level. The virtual ones can be overridden by a
	/// session manager that actually tracks server sessions.
	/// </summary>
	protected internal virtual void DisconnectServerSession(int SessionID)
	{
	}

	protected internal virtual void RemoveServerSession(int SessionID)
	{
	}

	protected internal void ResetServerSessionStatistics(int SessionID)
	{
	}

	/// <summary>
	/// Holds the lock entries. Its length is the allocated capacity, not the number of entries in
	/// use.
	/// </summary>
	internal TEDBLock[] FLocks;
	/// <summary>
	/// Mirrors the length of FLocks. SetLocksCapacity compares against this value rather than
	/// against FLocks.Length.
	/// </summary>
	internal int FLocksCapacity;
	/// <summary>
	/// Counts the valid entries at the front of FLocks. Entries at or beyond this index are not
	/// current.
	/// </summary>
	internal int FNumLocks;

	/// <summary>
	/// Appends one lock entry. NumberLocked carries a row number only for row locks (type 4);
	/// object-level locks pass 0.
	/// </summary>
	protected internal void AddLock(TEDBLocalDatabaseManager DatabaseManager, TEDBLockableConfigObject ConfigObject, int TypeOfLock, int NumberLocked = 0)
	{
		// The count is raised before the capacity is checked. This guarantees that the slot at
		// FNumLocks - 1, which is written next, exists.
		FNumLocks = FNumLocks + 1;
		SetLocksCapacity(FNumLocks);
		TEDBLock LLock = new TEDBLock();
		FLocks[FNumLocks - 1] = LLock;
		LLock.DatabaseName = DatabaseManager.Database.Name;
		LLock.ObjectName = ConfigObject.Name;
		// Only the type name is proper-cased. The database and object names are stored exactly as
		// they stand.
		LLock.ObjectType = edbstring.ProperCaseString(ConfigObject.TypeName);
		LLock.LockType = TypeOfLock;
		LLock.Number = NumberLocked;
	}

	/// <summary>
	/// Adds one entry for each flag set in LockState: 1 for shared, 2 for exclusive and 3 for
	/// transaction. An object that is both shared- and transaction-locked therefore yields two
	/// entries.
	/// </summary>
	protected internal void AddObjectLocks(TEDBLocalDatabaseManager DatabaseManager, TEDBLockableConfigObject ConfigObject)
	{
		if ((ConfigObject.LockState & TEDBLockStates.lsSharedLocked) != 0)
			AddLock(DatabaseManager, ConfigObject, 1, 0);
		if ((ConfigObject.LockState & TEDBLockStates.lsExclusiveLocked) != 0)
			AddLock(DatabaseManager, ConfigObject, 2, 0);
		if ((ConfigObject.LockState & TEDBLockStates.lsTransactionLocked) != 0)
			AddLock(DatabaseManager, ConfigObject, 3, 0);
	}

	/// <summary>
	/// Grows in blocks of 256; capacity never shrinks.
	/// </summary>
	internal void SetLocksCapacity(int Value)
	{
		// The requested count is rounded by BlockOffset first, so most calls from AddLock leave
		// the array untouched.
		Value = edbcommon.BlockOffset(Value, 256);
		if (Value > FLocksCapacity)
		{
			Array.Resize(ref FLocks, Value);
			FLocksCapacity = Value;
		}
	}

	/// <summary>
	/// Frees the lock entries and resets the count to zero. The array keeps its capacity for the
	/// next GetLocks.
	/// </summary>
	internal void FreeLocks()
	{
		// Only the first FNumLocks slots are visited. Slots beyond that index were either never
		// filled or were already cleared by an earlier FreeLocks.
		for (int I = FNumLocks - 1; I >= 0; I--)
			edbcommon.FreeAndNil(ref FLocks[I]);
		FNumLocks = 0;
	}

	/// <summary>
	/// Collects this session's locks into Locks, where LoadServerSessionLocksTable reads them
	/// between GetLocks and FreeLocks. The config database and information-schema tables are left
	/// out. Row locks are listed only for open tables.
	/// </summary>
	public void GetLocks()
	{
		int LHandle = 0;
		TEDBHandleObject LObject = null;
		TEDBLocalDatabaseManager LDatabaseManager;
		int LManagerHandle;
		TEDBSchemaObjectManager LManager = null;
		TEDBTableManager LTableManager;
		int LRowNumber;
		// Entries are appended after any that are already present, because this method never
		// resets FNumLocks. FreeLocks has to run between two calls, or the earlier entries would
		// be listed again.
		while (DatabaseManagers.NextObject(ref LHandle, ref LObject))
		{
			LDatabaseManager = LObject as TEDBLocalDatabaseManager;
			// Both the database object and its tables are skipped for the session's config
			// database.
			if (!object.Equals(LDatabaseManager, FConfigDatabaseManager))
			{
				AddObjectLocks(LDatabaseManager, LDatabaseManager.Database);
				LManagerHandle = 0;
				// LManagerHandle is the cursor that NextManager advances. It is set back to 0
				// before each of the three manager loops so that each walk starts at the first
				// manager.
				while (LDatabaseManager.TableManagers.NextManager(ref LManagerHandle, ref LManager))
				{
					LTableManager = LManager as TEDBTableManager;
					// Tables whose schema is the catalog's information schema are skipped
					// entirely, including their object-level locks.
					if (!object.Equals(LTableManager.Table.Schema, LDatabaseManager.Catalog.InformationSchema))
					{
						AddObjectLocks(LDatabaseManager, LTableManager.Table);
						// Row locks are read only from opened table managers. A table that is not
						// open still contributes its object-level locks through AddObjectLocks.
						if (LTableManager.Opened)
						{
							LRowNumber = 0;
							// FindNext advances LRowNumber to the next locked row, starting from
							// 0. Each row found becomes a type 4 entry whose Number is that row.
							while (LTableManager.FRowLocks.FindNext(ref LRowNumber))
								AddLock(LDatabaseManager, LTableManager.Table, 4, LRowNumber);
							// Transaction row locks are also reported as type 4. In the list, they
							// cannot be told apart from the ordinary row locks above.
							if ((LTableManager.Table.LockState & TEDBLockStates.lsTransactionLocked) != 0)
							{
								LRowNumber = 0;
								while (LTableManager.FTransactionRowLocks.FindNext(ref LRowNumber))
									AddLock(LDatabaseManager, LTableManager.Table, 4, LRowNumber);
							}
						}
					}
				}
				// Views and routines report only object-level locks, because no row sets are
				// walked for them.
				LManagerHandle = 0;
				while (LDatabaseManager.ViewManagers.NextManager(ref LManagerHandle, ref LManager))
					AddObjectLocks(LDatabaseManager, LManager.SchemaObject);
				LManagerHandle = 0;
				while (LDatabaseManager.RoutineManagers.NextManager(ref LManagerHandle, ref LManager))
					AddObjectLocks(LDatabaseManager, LManager.SchemaObject);
			}
		}
	}

	[Browsable(false)]
	public int NumLocks
	{
		// Read this together with Locks: only indexes 0 to NumLocks - 1 of that array are valid.
		get { int result = FNumLocks; return result; }
	}

	[Browsable(false)]
	public TEDBLock[] Locks
	{
		// Returns the backing array itself, whose length follows the capacity, so callers must
		// bound their loops by NumLocks.
		get { TEDBLock[] result = FLocks; return result; }
	}

	/// <summary>
	/// The job is told to go on exactly when SetProgress returns true. This gives the session's
	/// progress handling the power to stop a running job.
	/// </summary>
	protected internal void DoJobProgress(int PercentDone, ref bool Continue)
	{
		Continue = SetProgress(PercentDone);
	}

	protected internal void DoJobStatusMessage([In] string StatusMsg, bool UserStatus = false)
	{
		StatusMessage(StatusMsg, UserStatus);
	}

	protected internal void DoJobLogMessage([In] string LogMsg)
	{
		LogMessage(LogMsg);
	}

	/// <summary>
	/// The file manager is chosen by the engine manager for this store, based on the session's
	/// LargeFileSupport setting.
	/// </summary>
	protected internal virtual TEDBLocalStoreManager CreateStoreManager(TEDBStore Store)
	{
		TEDBLocalStoreManager Result;
		Result = new TEDBLocalStoreManager(Store, EngineManager.GetFileManagerForStore(Store, FSettings.LargeFileSupport), this);
		return Result;
	}

	/// <summary>
	/// Always raises error code 1306. The remote, read and write variants below all pass through
	/// here, so overriding this method changes all four.
	/// </summary>
	protected internal virtual void StoreError(TEDBStore Store, [In] string ErrorMsg)
	{
		throw new EEDBException(1306, edbstring.FormatString("Error with the %s %s (%s)", new string[] { Store.TypeName, Store.Name, ErrorMsg }));
	}


	protected internal virtual void RemoteStoreError(TEDBStore Store)
	{
		StoreError(Store, "A remote store cannot be the target of a local operation");
	}

	protected internal virtual void StoreReadError(TEDBStore Store, [In] string SourceFileName)
	{
		StoreError(Store, edbstring.FormatString("Error reading from the file %s", new string[] { SourceFileName }));
	}

	protected internal virtual void StoreWriteError(TEDBStore Store, [In] string DestFileName)
	{
		StoreError(Store, edbstring.FormatString("Error writing to the file %s", new string[] { DestFileName }));
	}

	/// <summary>
	/// The manager is opened before it is returned, and InternalClose closes it again if it was
	/// created.
	/// </summary>
	protected internal virtual TEDBCachedUpdatesManager CreateCachedUpdatesManager()
	{
		TEDBCachedUpdatesManager Result;
		Result = new TEDBCachedUpdatesManager(EngineManager, this);
		Result.Open();
		return Result;
	}

	/// <summary>
	/// The lock, config and log managers are opened before anything else. The config database path
	/// must also be set before OpenConfigDatabase runs.
	/// </summary>
	protected internal virtual void InternalOpen()
	{
		FLockManager.Open();
		FConfigManager.Open();
		FLogManager.Open();
		TEDBConfig LConfig = FConfig;
		// The path joins the process name, the session handle and the session name, each followed
		// by a backslash, and then the config database name. For example, P, 7 and S with name C
		// give P\7\S\C. This keeps each session's config database apart.
		LConfig.ConfigDatabase.Path = edbfilemgr.IncludeTrailingBackslash(ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(Handle)) + edbfilemgr.IncludeTrailingBackslash(Name) + LConfig.ConfigDatabase.Name;
		LConfig.TemporaryStore.Path = FSettings.TempTablesPath;
		// The config database is opened first and then created. After that, the temporary store is
		// opened at TempTablesPath.
		OpenConfigDatabase();
		CreateConfigDatabase();
		OpenTemporaryStore();
	}

	/// <summary>
	/// Also runs as cleanup when InternalOpen fails part way, which is why the cached-updates
	/// manager and FConfig are checked for null first.
	/// </summary>
	protected internal virtual void InternalClose()
	{
		// Text-filter and word-generator modules are closed before all modules are unloaded.
		if (FCachedUpdatesManager != null) FCachedUpdatesManager.Close();
		if (FConfig != null)
		{
			{
				var LConfig = FConfig;
				LConfig.TextFilters.CloseModules();
				LConfig.WordGenerators.CloseModules();
				LConfig.UnloadAllModules();
			}
		}
		// The session's open cursors are freed first: closing a database frees its statements,
		// and with them the result tables that the cursors still read.
		Cursors.FreeObjects();
		// Database managers are reset and closed before the stores and the config database are
		// closed. They are freed only after the config database has been dropped.
		ResetDatabaseManagers();
		CloseDatabaseManagers();
		CloseStoreManagers();
		CloseTemporaryStore();
		CloseConfigDatabase();
		DropConfigDatabase();
		FreeDatabaseManagers();
		FreeStoreManagers();
		// The condition reduces to "not both ConfigMemory and ConfigMemorySessionIsolation". Only
		// when both are set are the three managers dropped instead of closed.
		if (!FSettings.ConfigMemory || (FSettings.ConfigMemory && !FSettings.ConfigMemorySessionIsolation))
		{
			FConfigManager.Close();
			FLogManager.Close();
			FLockManager.Close();
		}
		else
		{
			FConfigManager.Drop();
			FLogManager.Drop();
			FLockManager.Drop();
		}
	}

	/// <summary>
	/// AcquireLock is passed through to the base class. CreateConfigInformation is only stored
	/// here.
	/// </summary>
	public TEDBLocalSessionManager(TEDBEngineManager EngineManagerToUse, bool AcquireLock = false, bool CreateConfigInformation = true) : base(EngineManagerToUse, AcquireLock)
    {
		FSettings = new TEDBLocalSessionEngineManagerSettings(EngineManager, this);
		// The session settings start from the engine manager's settings and are kept in a separate
		// settings object owned by this session.
		FSettings.Assign(EngineManager.Settings);
		FCreateConfigInformation = CreateConfigInformation;
	}

    /// <summary>
    /// Disposed_ makes a second Dispose a no-op once the first one has completed.
    /// </summary>
    public override void Dispose()
	{
		if (!Disposed_)
		{
			// The settings are freed and the base is disposed in the finally block, so they are
			// released even when Close raises.
			try
			{
				Close();
			}
			finally
			{
				// FreeAndNil works on an object reference, so the field is passed through a local
				// and assigned back afterwards.
				object LSettings = FSettings;
				edbcommon.FreeAndNil(ref LSettings); FSettings = LSettings as TEDBLocalSessionEngineManagerSettings;
				base.Dispose();
			}
			Disposed_ = true;
		}
	}

	[Browsable(false)]
	public TEDBLocalSessionEngineManagerSettings Settings
	{
		get { TEDBLocalSessionEngineManagerSettings result = FSettings; return result; }
	}

	[Browsable(false)]
	public TEDBConfigLockManager LockManager
	{
		get { TEDBConfigLockManager result = FLockManager; return result; }
	}

	[Browsable(false)]
	public TEDBConfigManager ConfigManager
	{
		get { TEDBConfigManager result = FConfigManager; return result; }
	}

	[Browsable(false)]
	public TEDBFileManager ConfigFileManager
	{
		get { TEDBFileManager result = FConfigFileManager; return result; }
	}

	[Browsable(false)]
	public bool LoggedIn
	{
		// Unlike the neighbouring properties, this value is computed by GetLoggedIn on each read
		// instead of coming from a field.
		get { bool result = GetLoggedIn(); return result; }
	}

	[Browsable(false)]
	public TEDBConfig Config
	{
		get { TEDBConfig result = FConfig; return result; }
	}

	[Browsable(false)]
	public TEDBUser CurrentUser
	{
		get { TEDBUser result = FCurrentUser; return result; }
	}

	[Browsable(false)]
	public string BackupsStore
	{
		get { string result = FBackupsStore; return result; }
	}

	[Browsable(false)]
	public string FilesStore
	{
		get { string result = FFilesStore; return result; }
	}

	[Browsable(false)]
	public string UpdatesStore
	{
		get { string result = FUpdatesStore; return result; }
	}

	[Browsable(false)]
	public string InformationCollation
	{
		get { string result = FInformationCollation; return result; }
	}

	[Browsable(false)]
	public int InformationCollationID
	{
		get { int result = FInformationCollationID; return result; }
	}
	[Browsable(false)]
	public string Migrator
	{
		get { string result = FMigrator; return result; }
	}
	/// <summary>
	/// Calling Open again on a session that is already open does nothing.
	/// </summary>
	public override void Open([In] string SessionProcessName, [In] string SessionName, [In] string SessionDescription = "")
	{
		if (!Opened)
		{
			Initialize();
			base.Open(SessionProcessName, SessionName, SessionDescription);
			// If InternalOpen fails, the steps are undone in reverse order: InternalClose, then
			// base.Close, then UnInitialize. The exception is then raised again.
			try
			{
				InternalOpen();
			}
			catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                InternalClose();
				base.Close();
				UnInitialize();
				throw;
			}
		}
	}

	/// <summary>
	/// Does nothing when the session is not open.
	/// </summary>
	public override void Close()
	{
		if (Opened)
		{
			// Logout runs before InternalClose. This is needed because Logout releases the user's
			// shared lock through FLockManager, which InternalClose closes or drops.
			Logout();
			try
			{
				// Opened is checked again after Logout before the internal close and the base
				// close run.
				if (Opened)
				{
					try
					{
						InternalClose();
					}
					finally
					{
						base.Close();
					}
				}
			}
			finally
			{
				UnInitialize();
			}
		}
	}

	/// <summary>
	/// Runs under a config read lock. Every failure goes through HandleException with code 3 before
	/// it is raised again.
	/// </summary>
	public override void Login([In] string UserName, [In] string Password)
	{
		bool Accepted = false;
		int AttemptCount;
		bool AskLogin;
		string LUserName;
		string LPassword;
		try
		{
			FConfigManager.BeginRead();
			try
			{
				AttemptCount = 0;
				// Accepted starts true only when asp reports that both UserName and Password
				// differ from the empty string. In that case, DoLogin is not called on the first
				// pass.
				Accepted = Borland.Delphi.Units.System.asp(UserName, "") != 0 && Borland.Delphi.Units.System.asp(Password, "") != 0 ? true : false;
				AskLogin = true;
				LUserName = UserName;
				LPassword = Password;
				// The only normal exit is FCurrentUser becoming non-null. Stopping after failed
				// attempts, an abort or a rejected prompt therefore depends on LoginError leaving
				// by an exception.
				while (FCurrentUser == null)
				{
					// DoLogin may replace the user name and password, and it sets AskLogin. When
					// AskLogin comes back false, the login is taken as aborted.
					if (!Accepted) Accepted = DoLogin(ref LUserName, ref LPassword, ref AskLogin);
					if (Accepted)
					{
						if (AskLogin)
						{
							FCurrentUser = FConfig.Users.FindByName(LUserName, false) as TEDBUser;
							if (FCurrentUser == null || !FCurrentUser.Login(LPassword))
							{
								FCurrentUser = null;
								FCurrentUserID = 0;
								FCurrentUserName = "";
								LUserName = "";
								LPassword = "";
								Accepted = false;
								++AttemptCount;
								// With a starting count of 0, the first and second failures only
								// clear the credentials and prompt again. The third failure
								// reaches LoginError.
								if (AttemptCount >= 3) LoginError("The maximum number of login attempts has been exceeded");
							}
							else
							{
								FCurrentUserID = FCurrentUser.ID;
								FCurrentUserName = FCurrentUser.Name;
								// A successful login takes a shared lock on the user object, which
								// has no timeout here (-1). Logout releases the same lock.
								FLockManager.LockObject(FCurrentUser, TEDBLockType.ltShared, -1);
								LogEvent(TEDBLogCategory.lcInfo, 3, 0, "");
							}
						}
						else
						{
							LoginError("Login aborted");
						}
					}
					else
					{
						LoginError("The user name or password is incorrect");
					}
				}
			}
			finally
			{
				FConfigManager.EndRead();
			}
		}
		catch (Exception E)
        {
            Borland.Delphi.Units.System.aps = E;
            HandleException(E, 3);
			throw;
		}
	}

	/// <summary>
	/// Failures go through HandleException with code 4 and are then raised again.
	/// </summary>
	public override void Logout()
	{
		try
		{
			if (FCurrentUser != null)
			{
				FLockManager.UnlockObject(FCurrentUser, TEDBLockType.ltShared);
				LogEvent(TEDBLogCategory.lcInfo, 4, 0, "");
				// Only FCurrentUser is cleared. FCurrentUserID and FCurrentUserName keep their
				// values after logout.
				FCurrentUser = null;
			}
		}
		catch (Exception E)
        {
            Borland.Delphi.Units.System.aps = E;
            HandleException(E, 4);
			throw;
		}
	}

	public override string GetCollationName(int ID)
	{
		string Result;
		Result = EngineManager.Environment.GetCollationName(ID, FSettings.CharacterSet);
		return Result;
	}

	/// <summary>
	/// Builds a name for information-schema use. The stored information collation supplies the
	/// collation, and the locale flags come from the requested ID.
	/// </summary>
	public string GetInformationCollationName(int ID)
	{
		string Result;
		// When no information collation has been set, the result is the same as
		// GetCollationName(ID).
		if (Borland.Delphi.Units.System.asp(FInformationCollation, "") == 0) Result = EngineManager.Environment.GetCollationName(ID, FSettings.CharacterSet); else
		{
			int LID = FInformationCollationID;
			// Copies the locale flags of ID into the stored collation ID before the name is looked
			// up.
			edbenv.CopyLocaleFlags(ID, ref LID);
			// "ANSI" selects character set 0 and "UNI" selects 1. Any other name uses the session
			// character set. For example, after SetInformationCollation("UNI"), the stored ID is
			// 0, so the name is looked up for ID 0 carrying ID's locale flags, in character set 1.
			if (edbstring.SameString(FInformationCollation, "ANSI")) Result = EngineManager.Environment.GetCollationName(LID, 0); else if (edbstring.SameString(FInformationCollation, "UNI")) Result = EngineManager.Environment.GetCollationName(LID, 1); else Result = EngineManager.Environment.GetCollationName(LID, FSettings.CharacterSet);
		}
		return Result;
	}

	public void DatabaseCatalogsChanged()
	{
		TEDBLocalDatabaseManager LDatabaseManager;
		int NextIndex = 0;
		TEDBHandleObject NextObject = null;
		while (DatabaseManagers.NextObject(ref NextIndex, ref NextObject))
		{
			LDatabaseManager = NextObject as TEDBLocalDatabaseManager;
			if (LDatabaseManager.Opened) LDatabaseManager.CatalogChanged(null);
		}
	}

	/// <summary>
	/// The name is stored exactly as given. An empty string makes GetInformationCollationName fall
	/// back to GetCollationName.
	/// </summary>
	public void SetInformationCollation([In] string CollationName)
	{
		FConfigManager.BeginRead();
		try
		{
			if (Borland.Delphi.Units.System.asp(CollationName, "") != 0)
			{
				// Names other than ANSI and UNI must resolve to a collation in the config. The ID
				// of the matching collation becomes the stored ID.
				if (!edbstring.SameString(CollationName, "ANSI") && !edbstring.SameString(CollationName, "UNI"))
				{
					TEDBCollation LCollation = FConfig.Collations.FindByName(CollationName, true) as TEDBCollation;
					FInformationCollationID = LCollation.ID;
				}
				else
				{
					// ANSI and UNI are encoded through the character-set argument in
					// GetInformationCollationName, so their stored ID is 0.
					FInformationCollationID = 0;
				}
			}
			else
			{
				FInformationCollationID = 0;
			}
			FInformationCollation = CollationName;
			// Only open database managers are told that their catalog changed, so they pick up the
			// new collation.
			DatabaseCatalogsChanged();
			SetStatus("information collation");
		}
		finally
		{
			FConfigManager.EndRead();
		}
	}

	/// <summary>
	/// The caller must finish with EndCreateDatabase or CancelCreateDatabase. Either one closes the
	/// config update that this method begins.
	/// </summary>
	public TEDBDatabaseContainer BeginCreateDatabase([In] string NewDatabaseName)
	{
		TEDBDatabaseContainer Result;
		CheckLoggedIn(edbstring.FormatString("CREATE DATABASE %s", new string[] { NewDatabaseName }));
		CheckAdministrator(edbstring.FormatString("CREATE DATABASE %s", new string[] { NewDatabaseName }));
		CheckNotReadOnly(edbstring.FormatString("CREATE DATABASE %s", new string[] { NewDatabaseName }));
		// The config update starts only after all three checks have passed, so a failed check
		// leaves no update open.
		FConfigManager.BeginUpdate();
		Result = FConfig.Databases.GetNewObject(FCurrentUser) as TEDBDatabaseContainer;
		Result.Name = NewDatabaseName;
		Result.GrantDefaultPrivileges();
		// The new container is not yet in FConfig.Databases. EndCreateDatabase adds it.
		CreateStatus(0, Result);
		return Result;
	}

	/// <summary>
	/// Adds the database and then ends the config update, before reporting stage 2.
	/// </summary>
	public void EndCreateDatabase(TEDBDatabaseContainer NewDatabase)
	{
		FConfig.Databases.Add(NewDatabase);
		FConfigManager.EndUpdate();
		CreateStatus(2, NewDatabase);
	}

	/// <summary>
	/// Reports stage 1 first, then frees the container and cancels the config update.
	/// </summary>
	public void CancelCreateDatabase(TEDBDatabaseContainer NewDatabase)
	{
		CreateStatus(1, NewDatabase);
		// A Position of -1 means the container was never added to the list. Only then is it freed
		// here.
		if (NewDatabase.Position == -1)
		{
			object LDatabase = NewDatabase;
			edbcommon.FreeAndNil(ref LDatabase); NewDatabase = LDatabase as TEDBDatabaseContainer;
		}
		FConfigManager.CancelUpdate();
	}

	/// <summary>
	/// On success, the config update stays open until EndAlterDatabase or CancelAlterDatabase.
	/// </summary>
	public TEDBDatabaseContainer BeginAlterDatabase([In] string ExistingDatabaseName)
	{
		TEDBDatabaseContainer Result;
		CheckLoggedIn(edbstring.FormatString("ALTER DATABASE %s", new string[] { ExistingDatabaseName }));
		CheckAdministrator(edbstring.FormatString("ALTER DATABASE %s", new string[] { ExistingDatabaseName }));
		CheckNotReadOnly(edbstring.FormatString("ALTER DATABASE %s", new string[] { ExistingDatabaseName }));
		// From here on, any failure must close the update, which the catch block below does.
		FConfigManager.BeginUpdate();
		Result = null;
		TEDBDatabaseContainer LNewDatabase = null;
        try
        {
            Result = FConfig.Databases.FindByName(ExistingDatabaseName, true) as TEDBDatabaseContainer;
            AlterStatus(0, Result, "");
            Result.CheckSystemObject();
        }
        catch (Exception E)
        {
            Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
            // Result is still null if FindByName raised, and no new database exists yet.
            // CancelAlterDatabase receives both in that state.
            CancelAlterDatabase(Result, ref LNewDatabase);
            throw;
        }
        return Result;
    }

    /// <summary>
    /// NewDatabase holds the requested definition. Its values are copied onto ExistingDatabase, and
    /// it is freed, which leaves the ref argument null.
    /// </summary>
    public void EndAlterDatabase(TEDBDatabaseContainer ExistingDatabase, ref TEDBDatabaseContainer NewDatabase)
	{
		TEDBLocalDatabaseManager LExistingDatabaseManager = GetDatabaseManager(ExistingDatabase);
		// If the database's files are missing, the branch below only copies the definition, and no
		// catalog is rewritten.
		if (LExistingDatabaseManager.FileManager.PathExists(LExistingDatabaseManager.GetFullPath()))
		{
			LExistingDatabaseManager.Open(TEDBLockType.ltExclusive);
			try
			{
				// A change of InMemory or Path means the catalog has to be set up under a manager
				// for the new location. A change in encryption alone updates the existing catalog
				// in place.
				if (NewDatabase.InMemory != ExistingDatabase.InMemory || !edbstring.SameString(ExistingDatabase.Path, NewDatabase.Path))
				{
					TEDBLocalDatabaseManager LNewDatabaseManager = GetDatabaseManager(NewDatabase);
					// Both managers are held exclusively while the catalog moves. The new one is
					// closed and removed again in the finally block.
					LNewDatabaseManager.Open(TEDBLockType.ltExclusive);
					try
					{
						LNewDatabaseManager.CatalogManager.BeginUpdate();
                        try
                        {
                            // The definition is copied first, and then the catalog is marked
                            // modified. That way Initialize and EndUpdate on the catalog manager
                            // run with the new settings.
                            ExistingDatabase.Assign(NewDatabase, true);
                            LNewDatabaseManager.Catalog.Modified = true;
                            {
                                var LCatalogManager = LNewDatabaseManager.CatalogManager;
                                LCatalogManager.Initialize();
                                LCatalogManager.EndUpdate();
                            }
                        }
                        catch (Exception E)
                        {
                            Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                            LNewDatabaseManager.CatalogManager.CancelUpdate();
                            throw;
                        }
                    }
					finally
					{
						LNewDatabaseManager.Close(false);
						RemoveDatabaseManager(NewDatabase);
					}
				}
				else if (NewDatabase.EncryptedCatalog != ExistingDatabase.EncryptedCatalog)
				{
					// Only the catalog encryption changed, so the catalog of the existing manager
					// is updated in place.
					LExistingDatabaseManager.CatalogManager.BeginUpdate();
					try
					{
						ExistingDatabase.Assign(NewDatabase, true);
						LExistingDatabaseManager.Catalog.Modified = true;
						{
							var LCatalogManager = LExistingDatabaseManager.CatalogManager;
							LCatalogManager.Initialize();
							LCatalogManager.EndUpdate();
						}
					}
					catch (Exception E)
					{
						Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
						LExistingDatabaseManager.CatalogManager.CancelUpdate();
						throw;
					}
				}
				else
				{
					// All other changes are copied across without touching the catalog.
					ExistingDatabase.Assign(NewDatabase, true);
				}
				// NewDatabase is freed in every branch here, so the caller's reference ends up
				// null.
				object LDatabase = NewDatabase;
				edbcommon.FreeAndNil(ref LDatabase); NewDatabase = LDatabase as TEDBDatabaseContainer;
			}
			finally
			{
				// The existing manager is closed and removed even when the catalog update failed.
				LExistingDatabaseManager.Close(false);
				RemoveDatabaseManager(ExistingDatabase);
			}
		}
		else
		{
			ExistingDatabase.Assign(NewDatabase, true);
			object LDatabase = NewDatabase;
			edbcommon.FreeAndNil(ref LDatabase); NewDatabase = LDatabase as TEDBDatabaseContainer;
		}
		// The config update begun in BeginAlterDatabase ends here, and only after the catalog work
		// has succeeded.
		FConfigManager.EndUpdate();
		AlterStatus(2, ExistingDatabase, "");
	}
}
}
