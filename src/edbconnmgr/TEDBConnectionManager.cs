/*
 * Wraps an engine session in a connection object that is set up from a list of named string
 * attributes. Connect reads the TYPE attribute to build a local or remote session manager, copies
 * the other attributes onto that manager's settings, then opens the session and logs in.
 * OpenDatabase and CloseDatabase keep at most one database manager on that session, for the name
 * in FCurrentDatabaseName, and the transaction methods act on it while tracking FInTransaction.
 * Disconnect closes the database before logging out and closing the session, then frees the
 * session manager and returns the state to allocated. OpenDatabase dereferences the session
 * manager, so Connect must succeed before it is called.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbcommon;
using edbstring;
using edbconfig;
using edbdbmgr;
using edbsessionmgr;
using edblocal;
using edbremote;
using edbenginemgr;

namespace edbconnmgr
{
	#region TEDBConnectionManager

	public class TEDBConnectionManager : System.IDisposable
	{
		internal TEDBSessionManager FSessionManager;
		internal TEDBDatabaseManager FDatabaseManager;
		internal edbstring.TEDBStringsList FAttributes;
		internal bool FReadOnly;
		internal string FCurrentDatabaseName;
		/// <summary>
		/// Only csAllocated and csConnected are ever assigned here: Connect sets csConnected only
		/// after login succeeds, and Disconnect always resets to csAllocated.
		/// </summary>
		internal TEDBConnectionState FState;
		internal bool FAutoCommit;
		/// <summary>
		/// StartTransaction sets this only when a database is open, and Commit, Rollback and
		/// SetAutoCommit clear it.
		/// </summary>
		internal bool FInTransaction;
		protected internal bool Disposed_ = false;

		#region Private

		internal string GetName()
		{
			// GetStringAttribute is given NETProvider as its fallback; Connect passes Name and
			// Description to the session's Open call.
			string Result = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "NAME", "NETProvider");
			return Result;
		}

		internal void SetName(string Value)
		{
			edbconnmgr.Units.edbconnmgr.SetStringAttribute(FAttributes, "NAME", Value);
		}

		internal string GetDescription()
		{
			string Result = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "DESCRIPTION", ".NET Data Provider Connection");
			return Result;
		}

		internal void SetDescription(string Value)
		{
			edbconnmgr.Units.edbconnmgr.SetStringAttribute(FAttributes, "DESCRIPTION", Value);
		}

		internal string GetConnectionType()
		{
			string Result = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "TYPE", "LOCAL");
			return Result;
		}

		internal void SetConnectionType(string Value)
		{
			edbconnmgr.Units.edbconnmgr.SetStringAttribute(FAttributes, "TYPE", Value);
		}

		internal void SetCurrentDatabaseName([In] string Value)
		{
			// Assigning a name that SameString treats as equal to the current one does nothing at
			// all.
			if (!edbstring.Units.edbstring.SameString(Value, FCurrentDatabaseName))
			{
				if (FState != TEDBConnectionState.csConnected)
				{
					FCurrentDatabaseName = Value;
				}
				else
				{
					// While connected, the database is swapped at once, so this setter can raise
					// whatever OpenDatabase raises, and it opens the new database even if none was
					// open before. When not connected, the name is only stored for a later
					// OpenDatabase.
					CloseDatabase();
					FCurrentDatabaseName = Value;
					OpenDatabase();
				}
			}
		}

		internal string GetServerName()
		{
			string Result;
			// Only a remote session has a server, so local sessions and an unconnected manager
			// report an empty string.
			if ((FSessionManager != null) && ((FSessionManager as TEDBRemoteSessionManager) != null))
			{
				Result = (FSessionManager as TEDBRemoteSessionManager).GetRemoteServerName();
			}
			else
			{
				Result = "";
			}
			return Result;
		}

		internal string GetServerVersion()
		{
			string Result;
			if ((FSessionManager != null) && ((FSessionManager as TEDBRemoteSessionManager) != null))
			{
				TEDBRemoteSessionManager TempSessionManager = FSessionManager as TEDBRemoteSessionManager;
				// Joins the engine version and the build number with the '%s Build %s' pattern.
				// The version is first turned into SQL decimal text and then passed through
				// PadDecimal with 2 and '.'.
				Result = edbstring.Units.edbstring.FormatString("%s Build %s", new string [] { edbstring.Units.edbstring.PadDecimal(edbstring.Units.edbstring.DecimalToSQLStr(TempSessionManager.ServerEngineVersion), 2, "."), edbstring.Units.edbstring.IntToString(TempSessionManager.ServerEngineBuild) });
			}
			else
			{
				Result = "";
			}
			return Result;
		}

		internal string GetCurrentUserName()
		{
			string Result;
			if (FSessionManager != null)
			{
				Result = FSessionManager.CurrentUserName;
			}
			else
			{
				Result = "";
			}
			return Result;
		}

		/// <summary>
		/// Changing AutoCommit while a transaction is open commits that transaction. FInTransaction
		/// is cleared here.
		/// </summary>
		internal void SetAutoCommit(bool Value)
		{
			// Setting the value it already has returns without touching an open transaction.
			if (Value != FAutoCommit)
			{
				FAutoCommit = Value;
				if ((FState == TEDBConnectionState.csConnected) && FInTransaction)
				{
					// Uses the same Commit arguments as the public Commit method.
					FDatabaseManager.Commit(true, false);
					FInTransaction = false;
				}
			}
		}

		#endregion

		#region Protected

		/// <summary>
		/// Connect installs this as the session's OnLogin handler. This base version reports the
		/// login as not handled, does not ask to continue, and leaves UserName and Password
		/// untouched. Overrides can supply credentials.
		/// </summary>
		protected internal virtual void DoHandledLogin(ref bool Handled, ref string UserName, ref string Password, ref bool Continue)
		{
			Handled = false;
			Continue = false;
		}

		#endregion

		#region Public

		/// <summary>
		/// Starts with no session or database manager, so the attributes should be filled in before
		/// Connect reads them.
		/// </summary>
		public TEDBConnectionManager()
		{
			FState = TEDBConnectionState.csAllocated;
			FCurrentDatabaseName = "";
			FAttributes = new edbstring.TEDBStringsList();
			FReadOnly = false;
		}

		public virtual void Dispose()
		{
			// Disposed_ makes repeated calls do nothing. Disconnect runs first so that the session
			// is released before the attribute list is freed.
			if (!Disposed_)
			{
				Disconnect();
				object TempObj1 = FAttributes;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObj1);
				FAttributes = TempObj1 as edbstring.TEDBStringsList;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public TEDBSessionManager SessionManager
		{
			get
			{
				TEDBSessionManager Result = FSessionManager;
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBDatabaseManager DatabaseManager
		{
			get
			{
				TEDBDatabaseManager Result = FDatabaseManager;
				return Result;
			}
		}

		[Browsable(false)]
		public edbstring.TEDBStringsList Attributes
		{
			get
			{
				edbstring.TEDBStringsList Result = FAttributes;
				return Result;
			}
		}

		/// <summary>
		/// Whatever is set before Connect is replaced by the READONLY attribute once Connect
		/// succeeds.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnly
		{
			get
			{
				bool Result = FReadOnly;
				return Result;
			}
			set
			{
				FReadOnly = value;
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				string Result = GetName();
				return Result;
			}
			set
			{
				SetName(value);
			}
		}

		[Browsable(false)]
		public string Description
		{
			get
			{
				string Result = GetDescription();
				return Result;
			}
			set
			{
				SetDescription(value);
			}
		}

		[Browsable(false)]
		public string ConnectionType
		{
			get
			{
				string Result = GetConnectionType();
				return Result;
			}
			set
			{
				SetConnectionType(value);
			}
		}

		[Browsable(false)]
		public string CurrentDatabaseName
		{
			get
			{
				string Result = FCurrentDatabaseName;
				return Result;
			}
			[param : In] set
			{
				SetCurrentDatabaseName(value);
			}
		}

		[Browsable(false)]
		public string ServerName
		{
			get
			{
				string Result = GetServerName();
				return Result;
			}
		}

		[Browsable(false)]
		public string ServerVersion
		{
			get
			{
				string Result = GetServerVersion();
				return Result;
			}
		}

		[Browsable(false)]
		public string CurrentUserName
		{
			get
			{
				string Result = GetCurrentUserName();
				return Result;
			}
		}

		[Browsable(false)]
		public TEDBConnectionState State
		{
			get
			{
				TEDBConnectionState Result = FState;
				return Result;
			}
		}

		[Browsable(false)]
		public bool AutoCommit
		{
			get
			{
				bool Result = FAutoCommit;
				return Result;
			}
			set
			{
				SetAutoCommit(value);
			}
		}

		[Browsable(false)]
		public bool InTransaction
		{
			get
			{
				bool Result = FInTransaction;
				return Result;
			}
		}

		public virtual void Connect()
		{
			// Runs only from csAllocated, so calling Connect on an open connection does nothing.
			if (FState == TEDBConnectionState.csAllocated)
			{
				// Only the value REMOTE, compared with SameString, builds a remote session
				// manager. A missing TYPE or any other value gives a local one.
				if (edbstring.Units.edbstring.SameString(edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "TYPE", "LOCAL"), "REMOTE"))
				{
					FSessionManager = new TEDBRemoteSessionManager(edbconnmgr.Units.edbconnmgr.EngineManager);
				}
				else
				{
					FSessionManager = new TEDBLocalSessionManager(edbconnmgr.Units.edbconnmgr.EngineManager);
				}
				// FState is still csAllocated if anything below throws, so Disconnect skips logout
				// and close, frees the half-built session manager, and then the exception is
				// rethrown.
				try
				{
					if ((FSessionManager as TEDBRemoteSessionManager) != null)
					{
						TEDBRemoteSessionManager TempSessionManager1 = FSessionManager as TEDBRemoteSessionManager;
						// Each setting uses the manager's current value as the fallback, so a
						// missing attribute leaves it unchanged.
						TempSessionManager1.Host = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "HOST", TempSessionManager1.Host);
						TempSessionManager1.Address = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "ADDRESS", TempSessionManager1.Address);
						TempSessionManager1.Port = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "PORT", TempSessionManager1.Port);
						TempSessionManager1.Service = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "SERVICE", TempSessionManager1.Service);
						TempSessionManager1.Ping = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "PING", TempSessionManager1.Ping);
						TempSessionManager1.PingInterval = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "PINGINTERVAL", TempSessionManager1.PingInterval);
						TempSessionManager1.TimeOut = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "TIMEOUT", TempSessionManager1.TimeOut);
						TempSessionManager1.Settings.Signature = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "SIGNATURE", TempSessionManager1.Settings.Signature);
						TempSessionManager1.Encrypted = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "ENCRYPTED", TempSessionManager1.Encrypted);
						TempSessionManager1.Settings.EncryptionPassword = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "ENCRYPTPWD", TempSessionManager1.Settings.EncryptionPassword);
						TempSessionManager1.Compression = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "COMPRESSION", TempSessionManager1.Compression);
					}
					else if ((FSessionManager as TEDBLocalSessionManager) != null)
					{
						TEDBLocalSessionEngineManagerSettings EngineSettings = (FSessionManager as TEDBLocalSessionManager).Settings;
						EngineSettings.ConfigPath = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "CONFIGPATH", EngineSettings.ConfigPath);
						EngineSettings.TempTablesPath = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "TEMPPATH", EngineSettings.TempTablesPath);
						EngineSettings.LargeFileSupport = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "LARGEFILES", EngineSettings.LargeFileSupport);
						EngineSettings.ConfigName = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "CONFIGNAME", EngineSettings.ConfigName);
						EngineSettings.ConfigExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "CONFIGEXT", EngineSettings.ConfigExtension);
						EngineSettings.LockExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "LOCKEXT", EngineSettings.LockExtension);
						EngineSettings.LogExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "LOGEXT", EngineSettings.LogExtension);
						EngineSettings.MaximumLogFileSize = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "MAXLOGSIZE", EngineSettings.MaximumLogFileSize);
						string [] Categories = null;
						// Splits LOGCATS on commas, defaulting to INFO,WARN,ERROR. Unlike the
						// other settings, the result replaces the engine's value instead of
						// falling back to it.
						edbstring.Units.edbstring.StringToStringsArray(edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "LOGCATS", "INFO,WARN,ERROR"), ref Categories, ",");
						int ActualCategories = 0;
						// A null array gives a last index of -1, so the loop is skipped and
						// LogCategories becomes 0. Names other than INFO, WARN and ERROR are
						// ignored, so 'INFO,ERROR' passes 0 and then 2 to SetCategory.
						for (int CategoryIndex = 0, LastCategoryIndex = (Categories != null ? Categories.Length - 1 : -1); CategoryIndex <= LastCategoryIndex; CategoryIndex++)
						{
							if (edbstring.Units.edbstring.SameString(Categories[CategoryIndex], "INFO"))
							{
								edbenginemgr.Units.edbenginemgr.SetCategory(ref ActualCategories, 0);
							}
							else if (edbstring.Units.edbstring.SameString(Categories[CategoryIndex], "WARN"))
							{
								edbenginemgr.Units.edbenginemgr.SetCategory(ref ActualCategories, 1);
							}
							else if (edbstring.Units.edbstring.SameString(Categories[CategoryIndex], "ERROR"))
							{
								edbenginemgr.Units.edbenginemgr.SetCategory(ref ActualCategories, 2);
							}
						}
						EngineSettings.LogCategories = ActualCategories;
						EngineSettings.CatalogName = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "CATALOGNAME", EngineSettings.CatalogName);
						EngineSettings.CatalogExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "CATALOGEXT", EngineSettings.CatalogExtension);
						EngineSettings.BackupExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "BACKUPEXT", EngineSettings.BackupExtension);
						EngineSettings.RowExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "TABLEEXT", EngineSettings.RowExtension);
						EngineSettings.IndexExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "INDEXEXT", EngineSettings.IndexExtension);
						EngineSettings.BlobExtension = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "BLOBEXT", EngineSettings.BlobExtension);
						EngineSettings.Signature = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "SIGNATURE", EngineSettings.Signature);
						EngineSettings.EncryptionPassword = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "ENCRYPTPWD", EngineSettings.EncryptionPassword);
					}
					TEDBSessionManager TempSessionManager2 = FSessionManager;
					// Only PESSIMISTIC keeps pessimistic locking; any other value selects
					// optimistic.
					if (edbstring.Units.edbstring.SameString(edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "ROWLOCKPROTOCOL", "PESSIMISTIC"), "PESSIMISTIC"))
					{
						TempSessionManager2.RowLockProtocol = TEDBRowLockProtocol.rpPessimistic;
					}
					else
					{
						TempSessionManager2.RowLockProtocol = TEDBRowLockProtocol.rpOptimistic;
					}
					TempSessionManager2.RowLockRetries = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "ROWLOCKRETRIES", TempSessionManager2.RowLockRetries);
					TempSessionManager2.RowLockWait = edbconnmgr.Units.edbconnmgr.GetIntegerAttribute(FAttributes, "ROWLOCKWAIT", TempSessionManager2.RowLockWait);
					// These two default to false rather than to the manager's current values.
					TempSessionManager2.DetectRowChanges = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "DETECTROWCHANGES", false);
					TempSessionManager2.FlushWrites = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "FLUSHWRITES", false);
					// Identifies the session as computer name and process ID joined by a colon,
					// followed by the connection's Name and Description.
					TempSessionManager2.Open(edbconnmgr.Units.edbconnmgr.EngineManager.Environment.ComputerName + ":" + edbstring.Units.edbstring.IntToString(edbconnmgr.Units.edbconnmgr.EngineManager.Environment.ProcessID), Name, Description);
					// The login handler is attached after Open and before Login, so Login can call
					// DoHandledLogin.
					TempSessionManager2.OnLogin = new TEDBHandledLoginEvent(DoHandledLogin);
					// Missing UID and PWD attributes are passed as empty strings.
					TempSessionManager2.Login(edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "UID", ""), edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "PWD", ""));
					FReadOnly = edbconnmgr.Units.edbconnmgr.GetBooleanAttribute(FAttributes, "READONLY", false);
					// Only the database name is recorded here; nothing is opened until
					// OpenDatabase is called.
					FCurrentDatabaseName = edbconnmgr.Units.edbconnmgr.GetStringAttribute(FAttributes, "DATABASE", "");
					FState = TEDBConnectionState.csConnected;
				}
				catch (Exception )
				{
					Disconnect();
					throw;
				}
			}
		}

		public virtual void Disconnect()
		{
			// Runs in any state: database close, logout and session close happen only when
			// connected, but the session manager is freed and the state reset every time.
			if (FState == TEDBConnectionState.csConnected)
			{
				CloseDatabase();
				TEDBSessionManager TempSessionManager = FSessionManager;
				TempSessionManager.Logout();
				TempSessionManager.Close();
			}
			object TempObj1 = FSessionManager;
			edbcommon.Units.edbcommon.FreeAndNil(ref TempObj1);
			FSessionManager = TempObj1 as TEDBSessionManager;
			FState = TEDBConnectionState.csAllocated;
		}

		public virtual void OpenDatabase()
		{
			// A call while a database is already open keeps that one, even if the name has changed
			// since.
			if (FDatabaseManager == null)
			{
				// Opens with a shared lock.
				FDatabaseManager = FSessionManager.OpenDatabase(FCurrentDatabaseName, TEDBLockType.ltShared);
			}
		}

		public virtual void CloseDatabase()
		{
			if (FDatabaseManager != null)
			{
				FSessionManager.CloseDatabase(ref FDatabaseManager);
			}
		}

		public virtual void StartTransaction([In] string [] TableNames)
		{
			// With no open database this does nothing and FInTransaction keeps its value.
			if (FDatabaseManager != null)
			{
				FDatabaseManager.StartTransaction(TableNames);
				FInTransaction = true;
			}
		}

		public virtual void Commit()
		{
			if (FDatabaseManager != null)
			{
				FDatabaseManager.Commit(true, false);
			}
			// Cleared even when no database is open.
			FInTransaction = false;
		}

		public virtual void Rollback()
		{
			if (FDatabaseManager != null)
			{
				FDatabaseManager.Rollback();
			}
			FInTransaction = false;
		}

		// unit initialization routine . . .
		static TEDBConnectionManager()
		{
			// Runs the edbconnmgr unit class's static constructor before this type is used;
			// Connect reads EngineManager from that class.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconnmgr.Units.edbconnmgr).TypeHandle);
		}

		#endregion
	}

	#endregion
}
