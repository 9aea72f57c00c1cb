/*
 * A local session that, when opened, places and opens its own cache database, and that closes and
 * drops that database when closed. InternalOpen builds the database path from the process name,
 * handle and session name, then opens the database and runs CreateCacheDatabase. InternalClose
 * closes and drops the database before the base close runs. Create and drop switch to the system
 * user through a push/pop pair, so the caller's user is restored afterwards.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBCachedUpdatesSessionManager : TEDBLocalSessionManager
	{
		internal TEDBLocalDatabaseManager FCacheDatabaseManager;
		internal bool FCreatingCacheDatabase = false;
		internal bool FDroppingCacheDatabase = false;
		#region Protected Internal Methods
		/// <summary>
		/// Null until InternalOpen runs OpenCacheDatabase.
		/// </summary>
		protected internal TEDBLocalDatabaseManager CacheDatabaseManager
		{
			get
			{
				TEDBLocalDatabaseManager Result = FCacheDatabaseManager;
				return Result;
			}
		}
		/// <summary>
		/// Returns null, so this cache session never gets a cached-updates manager of its own.
		/// </summary>
		protected internal override TEDBCachedUpdatesManager CreateCachedUpdatesManager()
		{
			TEDBCachedUpdatesManager Result = null;
			return Result;
		}
		protected internal override void  InternalOpen()
		{
			base.InternalOpen();
			TEDBConfig LConfig = Config;
			// Each part of the path gets a trailing backslash before the configured name. For
			// example, process App, handle 7 and session CacheManager give App\7\CacheManager\
			// followed by CacheDatabase.Name.
			LConfig.CacheDatabase.Path = edbfilemgr.IncludeTrailingBackslash(ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(Handle)) + edbfilemgr.IncludeTrailingBackslash(Name) + LConfig.CacheDatabase.Name;
			OpenCacheDatabase();
			CreateCacheDatabase();
		}
		protected internal override void  InternalClose()
		{
			// The base close runs in finally, so the session still closes if closing or dropping
			// the database throws.
			try
			{
				CloseCacheDatabase();
				DropCacheDatabase();
			}
			finally
			{
				base.InternalClose();
			}
		}
		#endregion
		
		/// <summary>
		/// FCreatingCacheDatabase is set only for the length of this call. PopCurrentUser in
		/// finally restores the user that was current before.
		/// </summary>
		internal void  CreateCacheDatabase()
		{
			FCreatingCacheDatabase = true;
			try
			{
				PushCurrentUser();
				SetCurrentUser(Config.SystemUser);
				try
				{
				}
				finally
				{
					PopCurrentUser();
				}
			}
			finally
			{
				FCreatingCacheDatabase = false;
			}
		}
		
		internal void  DropCacheDatabase()
		{
			FDroppingCacheDatabase = true;
			try
			{
				PushCurrentUser();
				SetCurrentUser(Config.SystemUser);
				try
				{
					// The drop is skipped when no cache database was ever opened.
					if (FCacheDatabaseManager != null)
					{
						FCacheDatabaseManager.Drop(false);
					}
				}
				finally
				{
					PopCurrentUser();
				}
			}
			finally
			{
				FDroppingCacheDatabase = false;
			}
		}
		
		internal void  OpenCacheDatabase()
		{
			// The cache database is opened with a shared lock.
			FCacheDatabaseManager = GetDatabaseManager(Config.CacheDatabase);
			FCacheDatabaseManager.Open(TEDBLockType.ltShared);
		}
		
		internal void  CloseCacheDatabase()
		{
			if (FCacheDatabaseManager != null)
			{
				FCacheDatabaseManager.Close(true);
			}
		}
		
		
		#region Public methods
		
		public TEDBCachedUpdatesSessionManager(TEDBEngineManager EngineManagerToUse, bool AcquireLock = false, bool CreateConfigInformation = true) : base(EngineManagerToUse, AcquireLock, CreateConfigInformation){}
		
		/// <summary>
		/// Unlike create and drop, these calls leave the user set: login makes the system user
		/// current, and logout clears it to null.
		/// </summary>
		public void  LoginSystemUser()
		{
			SetCurrentUser(Config.SystemUser);
		}
		
		public void  LogoutSystemUser()
		{
			SetCurrentUser(null);
		}
		#endregion
		
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class pw : TEDBLocalSessionManager.no
		{
			public static TEDBCachedUpdatesSessionManager.pw ami;

			public pw()
			{
				FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBCachedUpdatesSessionManager).TypeHandle;
				FClassParent = TEDBLocalSessionManager.no.akc;
			}

			static pw()
			{
				ami = new TEDBCachedUpdatesSessionManager.pw();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCachedUpdatesSessionManager).TypeHandle);
			}

			public override object xg(TEDBEngineManager EngineManagerToUse, bool AcquireLock = false, bool CreateConfigInformation = true)
			{
				global::System.Object tReturnValue = new TEDBCachedUpdatesSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return tReturnValue;
			}
		}

		static TEDBCachedUpdatesSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
	}
}
