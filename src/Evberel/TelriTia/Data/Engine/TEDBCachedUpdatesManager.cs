/*
 * Keeps a private, memory-configured cache session and uses it to copy a cursor into a temporary
 * table whose edits can later be read back or discarded. The constructor creates the cache session
 * manager. Open configures it, opens it and logs in its system user, and Close reverses those
 * steps. Dispose closes the manager and then frees that session. StartCachingCursor checks the
 * source cursor's primary key and builds and opens a cached temporary table, and LoadCursor then
 * copies the source rows into it through a memory stream. GetUpdatesForCursor and
 * DiscardUpdatesForCursor act on the pending updates held by the cache table's table manager.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine
{
	public class TEDBCachedUpdatesManager : IDisposable
	{
		internal TEDBEngineManager FEngineManager;
		internal TEDBSessionManager FSessionManager;
		/// <summary>
		/// Created in the constructor and freed only in Dispose. Open and Close only open and close
		/// it, so the manager can be reopened after Close.
		/// </summary>
		internal TEDBCachedUpdatesSessionManager FCacheSessionManager;
		/// <summary>
		/// Guards Open and Close, so a repeated Open or Close does nothing.
		/// </summary>
		internal bool FOpened = false;
		#region Protected Internal Fields
		/// <summary>
		/// Set by the first Dispose, so later calls skip both Close and the second free.
		/// </summary>
		protected internal bool Disposed_;
		#endregion
		
		/// <summary>
		/// Rejects the cursor through CacheError, which always throws, in two cases: when it has no
		/// primary key index, or when that key is made of exactly one column at column position 0.
		/// A two-column key, or a single key column at any other position, passes without effect.
		/// </summary>
		internal void CheckForPrimaryKey(TEDBCursor CursorToCache)
		{
			int P = CursorToCache.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
			if (P != -1)
			{
				if (CursorToCache.Indexes[P].IndexColumns.Count == 1 && CursorToCache.Indexes[P].IndexColumns[0].SourceColumn.Position == 0)
				{
					CacheError(CursorToCache, "Cursor does not have access to a primary key for the underlying table, view, or query");
					return;
				}
			}
			else
			{
				CacheError(CursorToCache, "Cursor does not have access to a primary key for the underlying table, view, or query");
				return;
			}
		}
		
		#region Dispose Pattern Methods
		
		public virtual void  Dispose()
		{
			if (!Disposed_)
			{
				// Close runs first, so the session logs out and shuts down before its object is
				// freed.
				Close();
				// FreeAndNil takes an object by reference, so the field goes through a local and
				// whatever the call leaves there is cast back into the field.
				object LocalFCacheSessionManager = FCacheSessionManager;
				Engine.Units.edbcommon.FreeAndNil(ref LocalFCacheSessionManager);
				FCacheSessionManager = LocalFCacheSessionManager as TEDBCachedUpdatesSessionManager;
				Disposed_ = true;
			}
			return;
		}
		#endregion
		
		#region Protected Internal Methods
		/// <summary>
		/// Always throws EEDBException with code 1307. The template's two %s slots receive, in
		/// order, the cursor name and ErrorMsg.
		/// </summary>
		protected internal virtual void  CacheError(TEDBCursor CursorToCache, [In] string ErrorMsg)
		{
			const int CACHECURSORERROR = 1307;
			
			const string CacheCursorError = "Error caching updates for the cursor %s (%s)";
			throw new EEDBException(CACHECURSORERROR, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString(CacheCursorError, new string[] { CursorToCache.Name, ErrorMsg }));
		}
		
		#endregion
		
		#region Public Methods
		
		public TEDBCachedUpdatesManager(TEDBEngineManager EngineManagerToUse, TEDBSessionManager SessionManagerToUse)
		{
			FEngineManager = EngineManagerToUse;
			FSessionManager = SessionManagerToUse;
			// Built with no lock acquired and no config information created, and marked
			// ExcludeFromLicenseCount.
			FCacheSessionManager = new TEDBCachedUpdatesSessionManager(FEngineManager, false, false);
			FCacheSessionManager.ExcludeFromLicenseCount = true;
		}

		/// <summary>
		/// Forces the static constructor of edblocal to run before this class is used.
		/// </summary>
		static TEDBCachedUpdatesManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}

		[System.ComponentModel.Browsable(false)]
		public bool Opened
		{
			get
			{
				bool Result = FOpened;
				return Result;
			}
		}

		public virtual void Open()
		{
			if (!FOpened)
			{
				TEDBCachedUpdatesSessionManager LCacheSessionManager = FCacheSessionManager;
				// The cache session takes the owning session's character set, uses in-memory
				// configuration with session isolation, and has its log categories cleared.
				LCacheSessionManager.Settings.CharacterSet = FSessionManager.CharacterSet;
				LCacheSessionManager.Settings.ConfigMemory = true;
				LCacheSessionManager.Settings.ConfigMemorySessionIsolation = true;
				LCacheSessionManager.Settings.LogCategories = 0;
				((TEDBLocalSessionManager) (LCacheSessionManager)).Open(FEngineManager.Environment.ComputerName + ":" + Engine.Units.edbstring.IntToString(FEngineManager.Environment.ProcessID), "CacheManager", "Cache Manager Session");
				// The session is opened under the name computer name, colon, process ID (for
				// example PC1:4120) before the system user logs in. FOpened is set last, so if
				// either call throws, the manager stays closed and Open can be retried.
				LCacheSessionManager.LoginSystemUser();
				FOpened = true;
			}
			return;
		}
		
		public virtual void Close()
		{
			if (FOpened)
			{
				TEDBCachedUpdatesSessionManager LCacheSessionManager = FCacheSessionManager;
				// The system user logs out before the session closes, the reverse of the order in
				// Open.
				LCacheSessionManager.LogoutSystemUser();
				((TEDBLocalSessionManager) (LCacheSessionManager)).Close();
				FOpened = false;
			}
			return;
		}
		
		/// <summary>
		/// Uses CacheDatabaseManager, which the cache session assigns in its InternalOpen, so Open
		/// must be called first. If the key check fails, nothing is created.
		/// </summary>
		public TEDBIndexedLocalCursor StartCachingCursor(TEDBCursor CursorToCache)
		{
			CheckForPrimaryKey(CursorToCache);
			TEDBLocalDatabaseManager LCacheDatabaseManager = FCacheSessionManager.CacheDatabaseManager;
			TEDBIndexedLocalCursor Result;
			// The temporary table takes the source cursor's name. It copies the source's columns
			// and indexes and is marked published and cached before EndCreateTemporaryTable
			// completes it. Any failure cancels the pending creation and rethrows.
			TEDBBaseTable NewTable = LCacheDatabaseManager.BeginCreateTemporaryTable(CursorToCache.Name, false);
			
			try
			{
				NewTable.Columns.Assign(CursorToCache.Columns, true);
				((TEDBConfigObjects) (NewTable.Indexes)).Assign(CursorToCache.Indexes, true);
				NewTable.IsPublished = true;
				NewTable.Cached = true;
				LCacheDatabaseManager.EndCreateTemporaryTable(NewTable);
			}
			catch(Exception E)
			{
				// If the exception is a RuntimeWrappedException it is unwrapped, and the result is
				// stored in aps before cleanup. The bare throw then rethrows the original
				// exception.
				global::System.Object TempRefException = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) (E)).WrappedException : E;
				Borland.Delphi.Units.System.aps = TempRefException;
				LCacheDatabaseManager.CancelCreateTemporaryTable(NewTable);
				throw;
			}
			
			try
			{
				// The as cast yields null if OpenTable returns another cursor type. If copying the
				// cursor columns or the active index fails, the inner handler frees the cursor and
				// the outer handler removes the temporary table, so neither is left behind.
				Result = LCacheDatabaseManager.OpenTable(NewTable.Schema.Name, NewTable.Name, false, true) as TEDBIndexedLocalCursor;
				try
				{
					((TEDBConfigObjects) (Result.CursorColumns)).Assign(CursorToCache.CursorColumns, true);
					Result.ActiveIndex = CursorToCache.ActiveIndex;
				}
				catch(Exception E)
				{
					global::System.Object TempRefException2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) (E)).WrappedException : E;
					Borland.Delphi.Units.System.aps = TempRefException2;
					object LocalResult = Result;
					Engine.Units.edbcommon.FreeAndNil(ref LocalResult);
					Result = LocalResult as TEDBIndexedLocalCursor;
					throw;
				}
			}
			catch(Exception E)
			{
				global::System.Object TempRefException3 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) (E)).WrappedException : E;
				Borland.Delphi.Units.System.aps = TempRefException3;
				LCacheDatabaseManager.RemoveTemporaryTable(ref NewTable);
				throw;
			}
			
			return Result;
		}
		
		/// <summary>
		/// Replaces the cache cursor's rows with a full copy of the source cursor's rows. The
		/// memory stream uses the source's character set.
		/// </summary>
		public void  LoadCursor(TEDBCursor CursorToCache, TEDBIndexedLocalCursor CacheCursor)
		{
			TEDBBaseTable LocalTable;
			
			TEDBMemoryStream SourceStream = new TEDBMemoryStream(CursorToCache.CharacterSet);
			try
			{
				LocalTable = (((TEDBLocalCursor) (CacheCursor)).TableManager as TEDBTableManager).Table;
				// During the load the table is unpublished and flagged LoadingCache. The finally
				// block reads the table again from the cursor and restores both flags, even if
				// emptying, saving or loading throws.
				LocalTable.IsPublished = false;
				LocalTable.LoadingCache = true;
				try
				{
					((TEDBLocalCursor) (CacheCursor)).Empty(false);
					CursorToCache.SaveToStream(SourceStream, false);
					SourceStream.Position = 0;
					((TEDBLocalCursor) (CacheCursor)).LoadFromStream(SourceStream, 0);
				}
				finally
				{
					LocalTable = (((TEDBLocalCursor) (CacheCursor)).TableManager as TEDBTableManager).Table;
					LocalTable.LoadingCache = false;
					LocalTable.IsPublished = true;
				}
			}
			finally
			{
				// The outer finally frees the stream on both success and failure.
				object LocalSourceStream = SourceStream;
				Engine.Units.edbcommon.FreeAndNil(ref LocalSourceStream);
				SourceStream = LocalSourceStream as TEDBMemoryStream;
			}
		}
		
		/// <summary>
		/// Writes the cache table's pending updates into TargetStream, passing WriteSize straight
		/// through to SaveUpdatesToStream.
		/// </summary>
		public void  GetUpdatesForCursor(TEDBIndexedLocalCursor CacheCursor, TEDBMemoryStream TargetStream, bool WriteSize = false)
		{
			(((TEDBLocalCursor) (CacheCursor)).TableManager as TEDBTableManager).SaveUpdatesToStream(TargetStream, WriteSize);
		}
		
		/// <summary>
		/// Clears the cache table's pending updates. The rows already loaded into the cache table
		/// stay in place.
		/// </summary>
		public void  DiscardUpdatesForCursor(TEDBIndexedLocalCursor CacheCursor)
		{
			(((TEDBLocalCursor) (CacheCursor)).TableManager as TEDBTableManager).EmptyUpdates();
		}
		
		/// <summary>
		/// Free, ClassType, FieldAddress and Dispatch pass this instance to TObjectHelper and
		/// return what it returns.
		/// </summary>
		public void Free()
		{
			Borland.Delphi.TObjectHelper.Free(this);
		}

		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
		public Borland.Delphi.g ClassType()
		{
			return Borland.Delphi.TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Its static constructor creates the single shared instance amh. Its constructor records
		/// this manager's type handle, and xg builds a new manager from the same two arguments the
		/// public constructor takes.
		/// </summary>
		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class pv : Borland.Delphi.g
		{
			public static TEDBCachedUpdatesManager.pv amh;

			public pv()
			{
				this.FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCachedUpdatesManager).TypeHandle;
			}

			static pv()
			{
				amh = new TEDBCachedUpdatesManager.pv();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCachedUpdatesManager).TypeHandle);
			}

			public virtual object xg(TEDBEngineManager EngineManagerToUse, TEDBSessionManager SessionManagerToUse)
			{
				global::System.Object tReturnValue = new TEDBCachedUpdatesManager(EngineManagerToUse, SessionManagerToUse);
				return tReturnValue;
			}
		}


		/// <summary>
		/// Each of these static methods passes the given pv to TObjectHelper and returns its answer
		/// unchanged.
		/// </summary>
		[Borland.Delphi.TMethodAttribute(4U)]
		public static string ClassName(TEDBCachedUpdatesManager.pv Self)
		{
			return Borland.Delphi.TObjectHelper.ClassName(Self);
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		public static bool ClassNameIs(TEDBCachedUpdatesManager.pv Self, [In] string Name)
		{
			bool TempRefResult = false;
			bool Result = Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
			TempRefResult = Result;
			return TempRefResult;
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
		public static Borland.Delphi.g ClassParent(TEDBCachedUpdatesManager.pv Self)
		{
			return Borland.Delphi.TObjectHelper.ClassParent(Self);
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		public static global::System.Type ClassInfo(TEDBCachedUpdatesManager.pv Self)
		{
			return Borland.Delphi.TObjectHelper.ClassInfo(Self);
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		public static bool InheritsFrom(TEDBCachedUpdatesManager.pv Self, Borland.Delphi.g AClass)
		{
			bool TempRefResult = false;
			bool Result = Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
			TempRefResult = Result;
			return TempRefResult;
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		public static global::System.Reflection.MemberInfo MethodAddress(TEDBCachedUpdatesManager.pv Self, [In] string AName)
		{
			global::System.Reflection.MemberInfo tReturnValue = Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
			return tReturnValue;
		}

		[Borland.Delphi.TMethodAttribute(4U)]
		public static string MethodName(TEDBCachedUpdatesManager.pv Self, global::System.Reflection.MemberInfo ACode)
		{
			string tReturnValue = Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
			return tReturnValue;
		}

		public global::System.Object FieldAddress([In] string AName)
		{
			global::System.Object tReturnValue = Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
			return tReturnValue;
		}

		public void Dispatch(ref global::System.Object Message)
		{
			Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
		}

		#endregion
	}
}
