/*
 * Session manager for server system work that uses a server configuration lock manager, has no
 * cached updates manager and can switch its current user to the system user or to a named job
 * user. Disconnecting and removing sessions are passed to the engine manager, which must be a
 * TEDBServerEngineManager; a false result from it becomes error 1107 naming the session ID. Job
 * login and logout also raise the engine manager's session event, passing this session after its
 * user has changed. System login and logout raise no event.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using Evberel.TelriTia.Data.Engine.Units;
	[TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerSystemSessionManager : TEDBServerSessionManager
	{
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaServerSystemSessionManager : MetaServerSessionManager
		{
			public static MetaServerSystemSessionManager ServerSystemSessionManagerMeta;
			public MetaServerSystemSessionManager() : 
					base()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBServerSystemSessionManager).TypeHandle;
				FClassParent  = TEDBServerSessionManager.MetaServerSessionManager.ServerSessionManagerMeta;
			}
			static MetaServerSystemSessionManager()
			{
				ServerSystemSessionManagerMeta = new MetaServerSystemSessionManager();
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBServerSystemSessionManager).TypeHandle);
			}
			// constructor TEDBServerSystemSessionManager.Create(TEDBEngineManager; Boolean; Boolean)
			public override object xg(TEDBEngineManager EngineManagerToUse, [DefaultParameterValue(false)] [In] bool AcquireLock, [DefaultParameterValue(true)] [In] bool CreateConfigInformation)
			{
				object a;
				a = new Evberel.TelriTia.Data.Engine.TEDBServerSystemSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return a;
			}
		}
		protected internal override TEDBConfigLockManager CreateConfigLockManager()
		{
			TEDBConfigLockManager a;
			// Built from this session's Config and ConfigFileManager, with the session itself
			// passed as the third argument.
			a = new TEDBServerConfigLockManager(Config, ConfigFileManager, this);
			return a;
		}
		protected internal override TEDBCachedUpdatesManager CreateCachedUpdatesManager()
		{
			TEDBCachedUpdatesManager a;
			// The null result leaves this session with no cached updates manager at all.
			a = null;
			return a;
		}

		public TEDBServerSystemSessionManager(TEDBEngineManager EngineManagerToUse, [DefaultParameterValue(false)] [In] bool AcquireLock, [DefaultParameterValue(true)] [In] bool CreateConfigInformation) : 
				base(EngineManagerToUse, AcquireLock, CreateConfigInformation)
		{
		}
		protected internal virtual void SessionNotFoundError(int SessionID)
		{
			{
				// Always throws, so a caller never continues past a session that the engine
				// manager did not report as handled.
				throw new EEDBException(1107, edbstring.FormatString("The session ID %s is no longer present on the server", new string[]{edbstring.IntToString(SessionID)}));
			}
		}
		protected internal override void DisconnectServerSession(int SessionID)
		{
			// The cast throws if EngineManager is any other type, and a false return is turned
			// into the missing-session error.
			if (!((TEDBServerEngineManager)EngineManager).DisconnectServerSession(SessionID))
			{
				SessionNotFoundError(SessionID);
			}
		}
		protected internal override void RemoveServerSession(int SessionID)
		{
			if (!((TEDBServerEngineManager)EngineManager).RemoveServerSession(SessionID))
			{
				SessionNotFoundError(SessionID);
			}
		}
		public void LoginSystemUser()
		{
			// The config read lock covers both reading Config.SystemUser and installing it, and
			// the finally block releases the lock even if SetCurrentUser throws.
			var _WithVar1 = ConfigManager;
			_WithVar1.BeginRead();
			try
			{
				SetCurrentUser(Config.SystemUser);
			}
			finally
			{
				_WithVar1.EndRead();
			}
		}
		public void LogoutSystemUser()
		{
			SetCurrentUser(null);
		}
		public void LoginJobUser(string @UserName)
		{
			var _WithVar1 = ConfigManager;
			_WithVar1.BeginRead();
			try
			{
				TEDBUser LUser;
				// The name lookup, the user change and the login event all happen while the read
				// lock is still held.
				LUser = (TEDBUser)Config.Users.FindByName(@UserName, true);
				SetCurrentUser(LUser);
				((TEDBServerEngineManager)EngineManager).DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogin, this);
			}
			finally
			{
				_WithVar1.EndRead();
			}
		}
		public void LogoutJobUser()
		{
			// The user is cleared before the logout event is raised, so handlers receive a session
			// with no current user.
			SetCurrentUser(null);
			((TEDBServerEngineManager)EngineManager).DoSessionManagerEvent(TEDBServerSessionManagerEventType.meLogout, this);
		}
		static TEDBServerSystemSessionManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
	}
}
