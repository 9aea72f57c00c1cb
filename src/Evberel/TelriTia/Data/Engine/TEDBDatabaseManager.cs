/*
 * Abstract database manager that keeps four handle registries, one each for cursors, statement
 * managers, procedure managers and script managers, and exposes them to descendants through
 * protected properties. Descendants implement opening tables, preparing statements, procedures and
 * scripts, and transactions. The base Open only sets the opened flag. Close clears that flag and
 * frees the objects in all four registries but keeps the registries, so the manager can be opened
 * again. Dispose frees the registries themselves, in the reverse order of their creation.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/**
	 * * TEDBDatabaseManager
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbdbmgr")]
	public abstract class TEDBDatabaseManager : TEDBHandleObject, System.IDisposable
	{
		internal bool FOpened;
		internal TEDBHandleObjects FCursors;
		internal TEDBHandleObjects FStatementManagers;
		internal TEDBHandleObjects FProcedureManagers;
		internal TEDBHandleObjects FScriptManagers;
		protected internal bool Disposed_;
		protected internal TEDBHandleObjects Cursors{get{ return FCursors;}}
		protected internal TEDBHandleObjects StatementManagers{get{ return FStatementManagers;}}
		protected internal TEDBHandleObjects ProcedureManagers{get{ return FProcedureManagers;}}
		protected internal TEDBHandleObjects ScriptManagers{get{ return FScriptManagers;}}
		public TEDBDatabaseManager()
		{
			// Each capacity is a handle count: a registry accepts handles 1 through its maximum,
			// and its growth step is a sixteenth of it, e.g. 256 for the cursor registry. None of
			// the four registries keeps per-object locks.
			FCursors = new TEDBHandleObjects(4096, false);
			FStatementManagers = new TEDBHandleObjects(2048, false);
			FProcedureManagers = new TEDBHandleObjects(1024, false);
			FScriptManagers = new TEDBHandleObjects(2048, false);
		}

		public abstract TEDBCursor OpenTable([In] string SchemaName, [In] string TableName, bool OpenReadOnly = false, bool OpenExclusive = false);
		public abstract TEDBStatementManager PrepareStatement([In] string StatementToPrepare);
		public abstract TEDBProcedureManager PrepareProcedure([In] string ProcedureToPrepare);
		public abstract TEDBScriptManager PrepareScript([In] string ScriptToPrepare);
		public abstract void StartTransaction([In] string[] TableNames, int LockTimeout = -1);
		public abstract void Commit(bool Flush = true, bool KeepLocks = false);
		public abstract void Rollback();
		public virtual void Dispose()
		{
			// The Disposed_ guard makes a second Dispose call a no-op.
			if (!Disposed_)
			{
				// Each field goes through an object-typed local because FreeAndNil takes a ref
				// object, and the cast back stores whatever the call left in it. The script,
				// procedure and statement registries are freed before the cursor registry, the
				// reverse of the order the constructor built them.
				object o_FScriptManagers = FScriptManagers;
				edbcommon.FreeAndNil(ref o_FScriptManagers);
				FScriptManagers = o_FScriptManagers as TEDBHandleObjects;
				object o_FProcedureManagers = FProcedureManagers;
				edbcommon.FreeAndNil(ref o_FProcedureManagers);
				FProcedureManagers = o_FProcedureManagers as TEDBHandleObjects;
				object o_FStatementManagers = FStatementManagers;
				edbcommon.FreeAndNil(ref o_FStatementManagers);
				FStatementManagers = o_FStatementManagers as TEDBHandleObjects;
				object o_FCursors = FCursors;
				edbcommon.FreeAndNil(ref o_FCursors);
				FCursors = o_FCursors as TEDBHandleObjects;
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public bool Opened
		{
			get
			{
				bool result = FOpened;
				return result;
			}
		}

		public virtual void Open(TEDBLockType DatabaseLockType = TEDBLockType.ltNone)
		{
			// DatabaseLockType is ignored at this level. An override that skips this base call
			// leaves Opened reporting false.
			FOpened = true;
		}

		public virtual void Close(bool ForceClose = false)
		{
			// The flag is cleared first, then every registered object is freed in script,
			// procedure, statement and cursor order. The registries stay allocated, so a later
			// Open can use them again.
			FOpened = false;
			FScriptManagers.FreeObjects();
			FProcedureManagers.FreeObjects();
			FStatementManagers.FreeObjects();
			FCursors.FreeObjects();
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class jx : TEDBHandleObject.jd
		{
			public static jx agl;

			/// <summary>
			/// Class record for the abstract manager, with the handle-object record as its parent.
			/// CreateInstance returns null because the abstract type cannot be built.
			/// </summary>
			public jx()
			{
				FInstanceTypeHandle = typeof(TEDBDatabaseManager).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static jx()
			{
				// Builds the shared record first, then forces the manager's own static constructor
				// to run.
				agl = new jx();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseManager).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a local database manager; null here because the
			/// database manager is abstract.
			/// </summary>
			public virtual object xg(TEDBDatabaseContainer DatabaseToManage, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse, bool CreateSchemaInformation = true)
			{
				object result = null;
				return result;
			}

			/// <summary>
			/// Class-reference constructor of a remote database manager; null here because the
			/// database manager is abstract.
			/// </summary>
			public virtual object xg(TEDBRemoteSessionManager SessionManagerToUse, int ServerHandleToUse)
			{
				object result = null;
				return result;
			}
		}
	}
}
