/*
 * Represents one client user session on the server and tracks which connection thread currently
 * serves it. Connect binds a TEDBServerThread and copies that client's address, version, build,
 * thread ID and encryption flag. Disconnect closes the connection and unbinds it, so the session
 * itself stays and can be connected again later. Open, Close, Login, Logout, Connect and
 * Disconnect each report to the owning TEDBServerEngineManager through DoSessionManagerEvent. On
 * Open the session also checks that its lock manager, and its file manager for non-memory
 * configurations, are server types, and raises error 1109 otherwise.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerUserSessionManager : TEDBServerSessionManager
	{
		/// <summary>
		/// Time of the last connect or disconnect, starting at the construction time.
		/// </summary>
		internal long FLastConnected;
		internal TEDBServerThread FThread;
		internal string FAddress;
		internal int FThreadID;
		internal Currency FVersion;
		internal int FBuild;
		internal bool FEncrypted;
		internal bool GetConnected()
		{
			// Connected means a thread is attached; Disconnect sets FThread back to null.
			bool result = FThread != null;
			return result;
		}
		internal void CheckLockManager()
		{
			// Raises 1109 for any lock manager other than TEDBServerConfigLockManager, the type
			// CreateConfigLockManager creates.
			if (!(LockManager is TEDBServerConfigLockManager))
			{
				SessionLicenseError();
			}
		}
		internal void CheckFileManager()
		{
			// Either of the two server file manager types passes; anything else raises 1109.
			if (!(ConfigFileManager is TEDBServerEngineOSFileManager) && !(ConfigFileManager is TEDBServerEngineLargeOSFileManager))
			{
				SessionLicenseError();
			}
		}
		protected internal override int GetThreadID()
		{
			int result = FThreadID;
			return result;
		}
		protected internal override bool IncludeInScans()
		{
			bool result = true;
			return result;
		}
		protected internal override TEDBCachedUpdatesManager CreateCachedUpdatesManager()
		{
			// Returns null, so user sessions get no cached-updates manager.
			TEDBCachedUpdatesManager result = null;
			return result;
		}
		protected internal virtual void SessionLicenseError()
		{
			throw new EEDBException(1109, "An attempt has been made to circumvent the TelriTia Server licensing count");
		}
		protected internal override TEDBConfigLockManager CreateConfigLockManager()
		{
			TEDBConfigLockManager result = new TEDBServerConfigLockManager(Config, ConfigFileManager, this);
			return result;
		}
		protected internal override void AssignLogEvent()
		{
			base.AssignLogEvent();
			TEDBLogEvent LogEntry = Event;
			// Version and build are added only for function codes 2, 5 and 6. Connect logs code 2
			// and Disconnect logs code 6.
			if (LogEntry.FunctionCode == 2 || LogEntry.FunctionCode == 5 || LogEntry.FunctionCode == 6)
			{
				LogEntry.Version = Version;
				LogEntry.Build = Build;
			}
			LogEntry.ThreadID = FThreadID;
			LogEntry.Address = FAddress;
			LogEntry.Encrypted = FEncrypted;
		}
		protected internal virtual void SessionNotFoundError(int SessionID)
		{
			string Message = "The session ID %s is no longer present on the server";
			// FormatString fills %s with the session ID as text; for example, ID 42 gives "The
			// session ID 42 is no longer present on the server".
			Message = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(Message, new string[] { Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(SessionID) });
			throw new EEDBException(1107, Message);
		}
		protected internal virtual void SessionCurrentError(int SessionID)
		{
			string Message = "The current session ID %s cannot be disconnected or removed";
			Message = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(Message, new string[] { Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(SessionID) });
			throw new EEDBException(1108, Message);
		}
		protected internal override void DisconnectServerSession(int SessionID)
		{
			// A session cannot disconnect itself: its own Handle raises 1108. For any other ID, a
			// false result from the engine manager raises 1107.
			if (SessionID != Handle)
			{
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				if (!EngineManager.DisconnectServerSession(SessionID))
				{
					SessionNotFoundError(SessionID);
				}
			}
			else
			{
				SessionCurrentError(SessionID);
			}
		}
		protected internal override void RemoveServerSession(int SessionID)
		{
			// Same rules as DisconnectServerSession, applied to removal.
			if (SessionID != Handle)
			{
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				if (!EngineManager.RemoveServerSession(SessionID))
				{
					SessionNotFoundError(SessionID);
				}
			}
			else
			{
				SessionCurrentError(SessionID);
			}
		}
		protected internal TEDBLocalDatabaseManager FindDatabaseManager(int Handle)
		{
			// Each Find method looks the handle up in its collection and casts with as, so an
			// object of another type gives null.
			TEDBLocalDatabaseManager result = DatabaseManagers.FindObject(Handle) as TEDBLocalDatabaseManager;
			return result;
		}
		protected internal TEDBLocalStoreManager FindStoreManager(int Handle)
		{
			TEDBLocalStoreManager result = StoreManagers.FindObject(Handle) as TEDBLocalStoreManager;
			return result;
		}
		protected internal TEDBLocalStatementManager FindStatementManager(int Handle)
		{
			TEDBLocalStatementManager result = StatementManagers.FindObject(Handle) as TEDBLocalStatementManager;
			return result;
		}
		protected internal TEDBLocalProcedureManager FindProcedureManager(int Handle)
		{
			TEDBLocalProcedureManager result = ProcedureManagers.FindObject(Handle) as TEDBLocalProcedureManager;
			return result;
		}
		protected internal TEDBLocalScriptManager FindScriptManager(int Handle)
		{
			TEDBLocalScriptManager result = ScriptManagers.FindObject(Handle) as TEDBLocalScriptManager;
			return result;
		}
		protected internal TEDBLocalCursor FindCursor(int Handle)
		{
			TEDBLocalCursor result = Cursors.FindObject(Handle) as TEDBLocalCursor;
			return result;
		}
		public TEDBServerUserSessionManager(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation) : base(EngineManagerToUse, AcquireLock, CreateConfigInformation)
		{
			// A new session starts unconnected, with LastConnected set to the creation time.
			FLastConnected = Evberel.TelriTia.Data.Engine.Units.edbdatetime.CurrentTimeStamp(false);
			FThread = null;
			FAddress = "";
			FThreadID = 0;
		}
		[Browsable(false)]
		public bool Connected
		{
			get
			{
				bool result = GetConnected();
				return result;
			}
		}
		[Browsable(false)]
		public TEDBServerThread Thread
		{
			get
			{
				TEDBServerThread result = FThread;
				return result;
			}
		}
		[Browsable(false)]
		public long LastConnected
		{
			get
			{
				long result = FLastConnected;
				return result;
			}
		}
		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool result = FEncrypted;
				return result;
			}
		}
		[Browsable(false)]
		public string Address
		{
			get
			{
				string result = FAddress;
				return result;
			}
		}
		[Browsable(false)]
		public Currency Version
		{
			get
			{
				Currency result = FVersion;
				return result;
			}
		}
		[Browsable(false)]
		public int Build
		{
			get
			{
				int result = FBuild;
				return result;
			}
		}
		public override void Open([In] string SessionProcessName, [In] string SessionName, [In, Optional, DefaultParameterValue("")] string SessionDescription)
		{
			if (!Opened)
			{
				base.Open(SessionProcessName, SessionName, SessionDescription);
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meOpen, this);
				// The checks run after meOpen has fired. When ConfigMemory is set, the file
				// manager check is skipped.
				if (!Settings.ConfigMemory)
				{
					CheckFileManager();
				}
				CheckLockManager();
			}
		}
		public override void Close()
		{
			if (Opened)
			{
				try
				{
					base.Close();
				}
				finally
				{
					TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
					EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meClose, this);
				}
			}
		}
		public virtual void Connect(TEDBServerThread ConnectThread)
		{
			// The session is rebound only when it is unconnected or the thread differs; calling
			// again with the same thread does nothing.
			if (!Connected || Connected && !object.Equals(ConnectThread, FThread))
			{
				ConnectThread.SessionHandle = Handle;
				FThread = ConnectThread;
				FAddress = ConnectThread.ClientAddress;
				FVersion = ConnectThread.ClientVersion;
				FBuild = ConnectThread.ClientBuild;
				FThreadID = ConnectThread.ClientThreadID;
				FEncrypted = ConnectThread.ClientEncrypted;
				FLastConnected = Evberel.TelriTia.Data.Engine.Units.edbdatetime.CurrentTimeStamp(false);
				// Handlers saved by Disconnect are restored before the connect event is logged.
				RestoreEventHandlers();
				LogEvent(0, 2, 0, "");
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meConnect, this);
			}
		}
		public override void Login([In] string UserName, [In] string Password)
		{
			base.Login(UserName, Password);
			TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
			// Login raises meLogin after base.Login without any LoggedIn check, whereas Logout
			// below acts only when logged in.
			EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogin, this);
		}
		public override void Logout()
		{
			if (LoggedIn)
			{
				base.Logout();
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogout, this);
			}
		}
		public virtual void Disconnect()
		{
			if (Connected)
			{
				// The disconnect is logged and the handlers are saved while the thread is still
				// attached, before the connection is closed and FThread cleared.
				LogEvent(0, 6, 0, "");
				SaveEventHandlers();
				FThread.CloseConnection();
				FLastConnected = Evberel.TelriTia.Data.Engine.Units.edbdatetime.CurrentTimeStamp(false);
				FThread.SessionHandle = 0;
				// FAddress, FVersion, FBuild and FThreadID keep the last client's values after
				// disconnect; only the encryption flag is reset.
				FEncrypted = false;
				FThread = null;
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meDisconnect, this);
			}
		}
		public override void CancelProgress()
		{
			if (Connected)
			{
				// Cancelling closes the client connection but leaves FThread attached, so
				// Connected stays true.
				FThread.CloseConnection();
			}
		}
		static TEDBServerUserSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
		[ComVisible(false), CLSCompliant(false)]
		public new class ClassType : TEDBServerSessionManager.MetaServerSessionManager
		{
			public new static ClassType Class;
			public ClassType() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerUserSessionManager).TypeHandle;
				FClassParent = TEDBServerSessionManager.MetaServerSessionManager.ServerSessionManagerMeta;
			}
			static ClassType()
			{
				Class = new ClassType();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerUserSessionManager).TypeHandle);
			}
			/// <summary>
			/// Class-reference factory that builds a user session with the given engine manager and
			/// flags.
			/// </summary>
			public override object xg(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation)
			{
				object result = new TEDBServerUserSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return result;
			}
		}
	}
}
