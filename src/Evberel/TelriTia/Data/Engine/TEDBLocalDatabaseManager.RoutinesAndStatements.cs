/*
 * Creates, alters, drops and renames functions and procedures in the catalog's default schema. It
 * also opens tables and routines, prepares statements, procedures and scripts, and starts
 * transactions. Create and alter are split into Begin, End and Cancel calls. Begin opens a catalog
 * update through FCatalogManager and returns the object, and that update stays open until the
 * matching End or Cancel closes it. Drop and rename do their whole change in one call under a
 * catalog update that they end or cancel themselves. Every routine change reports start, end or
 * cancel to FSessionManager and locks the routine exclusively through its manager in
 * FRoutineManagers while it is altered, removed or renamed.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using Evberel.TelriTia.Data.Engine.Units;
	
	public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
	{
		/// <summary>
		/// Status codes passed first to the session manager's CreateStatus, AlterStatus, DropStatus
		/// and RenameStatus: start before a change, cancel when it is abandoned, end after the
		/// catalog update is ended.
		/// </summary>
		private const int StatusStart = 0;
		private const int StatusCancel = 1;
		private const int StatusEnd = 2;
		/// <summary>
		/// Privilege codes given to FSessionManager.CheckPrivilege: create for the Begin-create
		/// methods, alter for both alter and rename, drop for the drop methods.
		/// </summary>
		private const int PrivilegeCreateRoutine = 4;
		private const int PrivilegeAlterRoutine = 5;
		private const int PrivilegeDropRoutine = 6;
		/// <summary>
		/// Error codes handed to FSessionManager.HandleException with the caught exception just
		/// before it is rethrown, one per kind of operation.
		/// </summary>
		private const int ErrorStartTransaction = 40;
		private const int ErrorTableOpen = 123;
		private const int ErrorStatementPrepare = 250;
		private const int ErrorProcedurePrepare = 260;
		private const int ErrorScriptPrepare = 360;
		
		/// <summary>
		/// All checks run before BeginUpdate, so a failed check throws with no catalog update open;
		/// once this returns, the caller has to finish with EndCreateFunction or
		/// CancelCreateFunction.
		/// </summary>
		public TEDBFunction BeginCreateFunction(string NewFunctionName)
		{
			TEDBFunction Result;
			this.CheckOpened(edbstring.FormatString("CREATE FUNCTION %s", new string[]{NewFunctionName}));
			this.CheckNotReadOnly(edbstring.FormatString("CREATE FUNCTION %s", new string[]{NewFunctionName}));
			this.CheckNotInTransaction(edbstring.FormatString("CREATE FUNCTION %s", new string[]{NewFunctionName}));
			this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeCreateRoutine, edbstring.FormatString("CREATE FUNCTION %s", new string[]{NewFunctionName}));
			// System users skip this check; for anyone else CheckSystemObject on the database runs
			// and can throw before any update begins.
			if (!(FSessionManager.SystemUser(null)))
			{
				FDatabase.CheckSystemObject();
			}
			this.FCatalogManager.BeginUpdate();
			// The new function is built for the current user but not yet placed in the Functions
			// list; EndCreateFunction adds it.
			Result = FCatalog.DefaultSchema.Functions.GetNewObject(FSessionManager.CurrentUser) as TEDBFunction;
			Result.Name = NewFunctionName;
			// A fresh routine lock slot is taken from the catalog for the new function before
			// default privileges are granted and start is reported.
			Result.LockSlot = FCatalog.GetNewRoutineLockSlot();
			Result.GrantDefaultPrivileges();
			this.FSessionManager.CreateStatus(StatusStart, Result);
			return Result;
		}
		
		/// <summary>
		/// The add happens before EndUpdate so that it is part of the update opened by
		/// BeginCreateFunction; end is reported only after the update is closed.
		/// </summary>
		public void EndCreateFunction(TEDBFunction NewFunction)
		{
			this.FCatalog.DefaultSchema.Functions.Add(NewFunction);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.CreateStatus(StatusEnd, NewFunction);
		}
		
		/// <summary>
		/// Cancel is reported while the object still exists. The function is then freed only when
		/// its Position is -1, and any other object is left as it is. CancelUpdate closes the
		/// update from BeginCreateFunction either way.
		/// </summary>
		public void CancelCreateFunction(TEDBFunction NewFunction)
		{
			this.FSessionManager.CreateStatus(StatusCancel, NewFunction);
			if (NewFunction.Position == -1)
			{
				// FreeAndNil takes an object by reference, so the function goes through a
				// temporary and the parameter is set back from it.
				object TempObj = NewFunction;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
				NewFunction = TempObj as TEDBFunction;
			}
			this.FCatalogManager.CancelUpdate();
		}
		
		/// <summary>
		/// Here the lookup, start report and privilege check all run after BeginUpdate, so the
		/// privilege message uses the stored name. Any failure from the lookup onward goes through
		/// CancelAlterFunction, which cancels the update before the exception is rethrown.
		/// </summary>
		public TEDBFunction BeginAlterFunction(string ExistingFunctionName)
		{
			TEDBFunction Result;
			TEDBRoutineManager RoutineManager;
			this.CheckOpened(edbstring.FormatString("ALTER FUNCTION %s", new string[]{ExistingFunctionName}));
			this.CheckNotReadOnly(edbstring.FormatString("ALTER FUNCTION %s", new string[]{ExistingFunctionName}));
			this.CheckNotInTransaction(edbstring.FormatString("ALTER FUNCTION %s", new string[]{ExistingFunctionName}));
			this.FCatalogManager.BeginUpdate();
			// Result stays null until the lookup succeeds, which tells CancelAlterFunction whether
			// there is a lock to release and a status to report.
			Result = null;
			try
			{
				// This FindByName overload takes no user argument, unlike the one used by
				// DropFunction and RenameFunction.
				Result = FCatalog.DefaultSchema.Functions.FindByName(ExistingFunctionName, true) as TEDBFunction;
				this.FSessionManager.AlterStatus(StatusStart, Result, string.Empty);
				this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeAlterRoutine, edbstring.FormatString("ALTER FUNCTION %s", new string[]{Result.Name}));
				RoutineManager = this.FRoutineManagers.Get(Result, true) as TEDBRoutineManager;
				// The exclusive lock is still held when this method returns and is released by
				// EndAlterFunction or CancelAlterFunction.
				RoutineManager.LockObject(TEDBLockType.ltExclusive);
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.CancelAlterFunction(Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// The routine manager is fetched again from the function object rather than kept from
		/// Begin. The lock is released first, then the catalog update is ended, then end is
		/// reported.
		/// </summary>
		public void EndAlterFunction(TEDBFunction ExistingFunction)
		{
			TEDBRoutineManager RoutineManager;
			RoutineManager = this.FRoutineManagers.Get(ExistingFunction, true) as TEDBRoutineManager;
			RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.AlterStatus(StatusEnd, ExistingFunction, string.Empty);
		}
		
		public void CancelAlterFunction(TEDBFunction ExistingFunction)
		{
			// A null function means the lookup in BeginAlterFunction failed, so nothing was locked
			// or reported, but the catalog update still has to be cancelled.
			if (ExistingFunction != null)
			{
				TEDBRoutineManager RoutineManager;
				RoutineManager = this.FRoutineManagers.Get(ExistingFunction, true) as TEDBRoutineManager;
				RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
				this.FSessionManager.AlterStatus(StatusCancel, ExistingFunction, string.Empty);
			}
			this.FCatalogManager.CancelUpdate();
		}
		
		/// <summary>
		/// Three handlers nest here. The innermost reports cancel for failures after start was
		/// reported. The finally frees the function object whenever Removed is set. The outer one
		/// cancels the catalog update for any failure from the lookup onward and rethrows.
		/// </summary>
		public void DropFunction(string FunctionName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager RoutineManager;
			TEDBFunction Function;
			object TempObj;
			this.CheckOpened(edbstring.FormatString("DROP FUNCTION %s", new string[]{FunctionName}));
			this.CheckNotReadOnly(edbstring.FormatString("DROP FUNCTION %s", new string[]{FunctionName}));
			this.CheckNotInTransaction(edbstring.FormatString("DROP FUNCTION %s", new string[]{FunctionName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				// If this lookup throws, only the outer handler runs, so the update is cancelled
				// but no drop status is ever reported.
				Function = CatalogManager.FCatalog.DefaultSchema.Functions.FindByName(FunctionName, FSessionManager.CurrentUser, true) as TEDBFunction;
				try
				{
					this.FSessionManager.DropStatus(StatusStart, Function);
					try
					{
						this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeDropRoutine, edbstring.FormatString("DROP FUNCTION %s", new string[]{FunctionName}));
						if (!(FSessionManager.SystemUser(null)))
						{
							Function.CheckSystemObject();
						}
						// Refuses the drop while other objects depend on the function; "dropped"
						// is the action word handed to that check.
						Function.CheckDependencies("dropped");
						RoutineManager = this.FRoutineManagers.Get(Function, true) as TEDBRoutineManager;
						// The exclusive lock covers only the removal from the Functions list and
						// is released in the finally even if Remove throws.
						RoutineManager.LockObject(TEDBLockType.ltExclusive);
						try
						{
							CatalogManager.FCatalog.DefaultSchema.Functions.Remove(Function);
						}
						finally {
							RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
						}
						// The routine manager is taken out of FRoutineManagers only after the
						// unlock, which still uses it.
						FRoutineManagers.Remove(Function);
						// EndUpdate runs before end is reported; if it throws, the inner handler
						// reports cancel and the outer one calls CancelUpdate.
						CatalogManager.EndUpdate();
						this.FSessionManager.DropStatus(StatusEnd, Function);
					}
					catch(Exception E)
					{
						Borland.Delphi.Units.System.aps = E;
						this.FSessionManager.DropStatus(StatusCancel, Function);
						throw;
					}
				}
				finally {
					// Runs on success and on failure alike. The function object is freed only if
					// its Removed flag is set, so an object whose drop failed before removal is
					// left as it is.
					if (Function.Removed)
					{
						TempObj = Function;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
						Function = TempObj as TEDBFunction;
					}
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				CatalogManager.CancelUpdate();
				throw;
			}
		}
		
		/// <summary>
		/// Uses the same nested handlers as DropFunction, but start is reported outside the inner
		/// handler, and no finally frees the object.
		/// </summary>
		public void RenameFunction(string ExistingFunctionName, string NewFunctionName)
		{
			TEDBFunction Function;
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager RoutineManager;
			this.CheckOpened(edbstring.FormatString("RENAME FUNCTION %s TO %s", new string[]{ExistingFunctionName, NewFunctionName}));
			this.CheckNotReadOnly(edbstring.FormatString("RENAME FUNCTION %s TO %s", new string[]{ExistingFunctionName, NewFunctionName}));
			this.CheckNotInTransaction(edbstring.FormatString("RENAME FUNCTION %s TO %s", new string[]{ExistingFunctionName, NewFunctionName}));
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Function = CatalogManager.FCatalog.DefaultSchema.Functions.FindByName(ExistingFunctionName, FSessionManager.CurrentUser, true) as TEDBFunction;
				this.FSessionManager.RenameStatus(StatusStart, Function);
				try
				{
					this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeAlterRoutine, edbstring.FormatString("RENAME FUNCTION %s TO %s", new string[]{ExistingFunctionName, NewFunctionName}));
					if (!(FSessionManager.SystemUser(null)))
					{
						Function.CheckSystemObject();
					}
					// The new name is validated against the Functions list before any lock is
					// taken or any field changes.
					CatalogManager.FCatalog.DefaultSchema.Functions.CheckRename(Function, NewFunctionName);
					RoutineManager = this.FRoutineManagers.Get(Function, true) as TEDBRoutineManager;
					RoutineManager.LockObject(TEDBLockType.ltExclusive);
					try
					{
						// Dependencies are updated with the new name while Name still holds the
						// old one. Name, InternalName and the definition text change after that,
						// all under the exclusive lock.
						Function.AlterDependencies(NewFunctionName);
						Function.Name = NewFunctionName;
						// A function that is temporary for the session keeps its InternalName;
						// only Name and the definition are renamed.
						if (!(Function.TemporaryForSession))
						{
							Function.InternalName = NewFunctionName;
						}
						Function.Definition.Rename(NewFunctionName);
					}
					finally {
						RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
					}
					CatalogManager.EndUpdate();
					this.FSessionManager.RenameStatus(StatusEnd, Function);
				}
				catch(Exception E)
				{
					Borland.Delphi.Units.System.aps = E;
					this.FSessionManager.RenameStatus(StatusCancel, Function);
					throw;
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				CatalogManager.CancelUpdate();
				throw;
			}
		}
		
		/// <summary>
		/// Same sequence as BeginCreateFunction, applied to the Procedures list; the caller
		/// finishes with EndCreateProcedure or CancelCreateProcedure.
		/// </summary>
		public TEDBProcedure BeginCreateProcedure(string NewProcedureName)
		{
			TEDBProcedure Result;
			this.CheckOpened(edbstring.FormatString("CREATE PROCEDURE %s", new string[]{NewProcedureName}));
			this.CheckNotReadOnly(edbstring.FormatString("CREATE PROCEDURE %s", new string[]{NewProcedureName}));
			this.CheckNotInTransaction(edbstring.FormatString("CREATE PROCEDURE %s", new string[]{NewProcedureName}));
			this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeCreateRoutine, edbstring.FormatString("CREATE PROCEDURE %s", new string[]{NewProcedureName}));
			if (!(FSessionManager.SystemUser(null)))
			{
				FDatabase.CheckSystemObject();
			}
			this.FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Procedures.GetNewObject(FSessionManager.CurrentUser) as TEDBProcedure;
			Result.Name = NewProcedureName;
			Result.LockSlot = FCatalog.GetNewRoutineLockSlot();
			Result.GrantDefaultPrivileges();
			this.FSessionManager.CreateStatus(StatusStart, Result);
			return Result;
		}
		
		/// <summary>
		/// Adds the procedure before EndUpdate so the add belongs to the update from
		/// BeginCreateProcedure.
		/// </summary>
		public void EndCreateProcedure(TEDBProcedure NewProcedure)
		{
			this.FCatalog.DefaultSchema.Procedures.Add(NewProcedure);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.CreateStatus(StatusEnd, NewProcedure);
		}
		
		/// <summary>
		/// Reports cancel, frees the procedure only when its Position is -1, then cancels the
		/// update opened by BeginCreateProcedure.
		/// </summary>
		public void CancelCreateProcedure(TEDBProcedure NewProcedure)
		{
			this.FSessionManager.CreateStatus(StatusCancel, NewProcedure);
			if (NewProcedure.Position == -1)
			{
				object TempObj = NewProcedure;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
				NewProcedure = TempObj as TEDBProcedure;
			}
			this.FCatalogManager.CancelUpdate();
		}
		
		/// <summary>
		/// Mirrors BeginAlterFunction for procedures. Failures after BeginUpdate go through
		/// CancelAlterProcedure, and on success the exclusive lock stays held until
		/// EndAlterProcedure or CancelAlterProcedure.
		/// </summary>
		public TEDBProcedure BeginAlterProcedure(string ExistingProcedureName)
		{
			TEDBProcedure Result;
			TEDBRoutineManager RoutineManager;
			this.CheckOpened(edbstring.FormatString("ALTER PROCEDURE %s", new string[]{ExistingProcedureName}));
			this.CheckNotReadOnly(edbstring.FormatString("ALTER PROCEDURE %s", new string[]{ExistingProcedureName}));
			this.CheckNotInTransaction(edbstring.FormatString("ALTER PROCEDURE %s", new string[]{ExistingProcedureName}));
			this.FCatalogManager.BeginUpdate();
			Result = null;
			try
			{
				Result = FCatalog.DefaultSchema.Procedures.FindByName(ExistingProcedureName, true) as TEDBProcedure;
				this.FSessionManager.AlterStatus(StatusStart, Result, string.Empty);
				this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeAlterRoutine, edbstring.FormatString("ALTER PROCEDURE %s", new string[]{Result.Name}));
				RoutineManager = this.FRoutineManagers.Get(Result, true) as TEDBRoutineManager;
				RoutineManager.LockObject(TEDBLockType.ltExclusive);
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.CancelAlterProcedure(Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Unlocks, ends the catalog update and then reports end, in the same order as
		/// EndAlterFunction.
		/// </summary>
		public void EndAlterProcedure(TEDBProcedure ExistingProcedure)
		{
			TEDBRoutineManager RoutineManager;
			RoutineManager = this.FRoutineManagers.Get(ExistingProcedure, true) as TEDBRoutineManager;
			RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.AlterStatus(StatusEnd, ExistingProcedure, string.Empty);
		}
		
		public void CancelAlterProcedure(TEDBProcedure ExistingProcedure)
		{
			// Null means the lookup in BeginAlterProcedure failed, so only the catalog update is
			// cancelled.
			if (ExistingProcedure != null)
			{
				TEDBRoutineManager RoutineManager;
				RoutineManager = this.FRoutineManagers.Get(ExistingProcedure, true) as TEDBRoutineManager;
				RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
				this.FSessionManager.AlterStatus(StatusCancel, ExistingProcedure, string.Empty);
			}
			this.FCatalogManager.CancelUpdate();
		}
		
		/// <summary>
		/// Mirrors DropFunction: privilege, system-object and dependency checks, then removal under
		/// an exclusive lock, with cancel reported and the catalog update cancelled on failure.
		/// </summary>
		public void DropProcedure(string ProcedureName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager RoutineManager;
			TEDBProcedure Procedure;
			object TempObj;
			this.CheckOpened(edbstring.FormatString("DROP PROCEDURE %s", new string[]{ProcedureName}));
			this.CheckNotReadOnly(edbstring.FormatString("DROP PROCEDURE %s", new string[]{ProcedureName}));
			this.CheckNotInTransaction(edbstring.FormatString("DROP PROCEDURE %s", new string[]{ProcedureName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Procedure = CatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ProcedureName, FSessionManager.CurrentUser, true) as TEDBProcedure;
				try
				{
					this.FSessionManager.DropStatus(StatusStart, Procedure);
					try
					{
						this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeDropRoutine, edbstring.FormatString("DROP PROCEDURE %s", new string[]{ProcedureName}));
						if (!(FSessionManager.SystemUser(null)))
						{
							Procedure.CheckSystemObject();
						}
						Procedure.CheckDependencies("dropped");
						RoutineManager = this.FRoutineManagers.Get(Procedure, true) as TEDBRoutineManager;
						RoutineManager.LockObject(TEDBLockType.ltExclusive);
						try
						{
							CatalogManager.FCatalog.DefaultSchema.Procedures.Remove(Procedure);
						}
						finally {
							RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
						}
						FRoutineManagers.Remove(Procedure);
						CatalogManager.EndUpdate();
						this.FSessionManager.DropStatus(StatusEnd, Procedure);
					}
					catch(Exception E)
					{
						Borland.Delphi.Units.System.aps = E;
						this.FSessionManager.DropStatus(StatusCancel, Procedure);
						throw;
					}
				}
				finally {
					// Runs on success and failure alike; the procedure object is freed only when
					// its Removed flag is set.
					if (Procedure.Removed)
					{
						TempObj = Procedure;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
						Procedure = TempObj as TEDBProcedure;
					}
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				CatalogManager.CancelUpdate();
				throw;
			}
		}
		
		/// <summary>
		/// Mirrors RenameFunction for procedures, with the same alter privilege and the same order
		/// of dependency update, name change and definition rename.
		/// </summary>
		public void RenameProcedure(string ExistingProcedureName, string NewProcedureName)
		{
			TEDBProcedure Procedure;
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager RoutineManager;
			this.CheckOpened(edbstring.FormatString("RENAME PROCEDURE %s TO %s", new string[]{ExistingProcedureName, NewProcedureName}));
			this.CheckNotReadOnly(edbstring.FormatString("RENAME PROCEDURE %s TO %s", new string[]{ExistingProcedureName, NewProcedureName}));
			this.CheckNotInTransaction(edbstring.FormatString("RENAME PROCEDURE %s TO %s", new string[]{ExistingProcedureName, NewProcedureName}));
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Procedure = CatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ExistingProcedureName, FSessionManager.CurrentUser, true) as TEDBProcedure;
				this.FSessionManager.RenameStatus(StatusStart, Procedure);
				try
				{
					this.FSessionManager.CheckPrivilege(this.FDatabase, PrivilegeAlterRoutine, edbstring.FormatString("RENAME PROCEDURE %s TO %s", new string[]{ExistingProcedureName, NewProcedureName}));
					if (!(FSessionManager.SystemUser(null)))
					{
						Procedure.CheckSystemObject();
					}
					CatalogManager.FCatalog.DefaultSchema.Procedures.CheckRename(Procedure, NewProcedureName);
					RoutineManager = this.FRoutineManagers.Get(Procedure, true) as TEDBRoutineManager;
					RoutineManager.LockObject(TEDBLockType.ltExclusive);
					try
					{
						Procedure.AlterDependencies(NewProcedureName);
						Procedure.Name = NewProcedureName;
						// A procedure temporary for the session keeps its InternalName unchanged.
						if (!(Procedure.TemporaryForSession))
						{
							Procedure.InternalName = NewProcedureName;
						}
						Procedure.Definition.Rename(NewProcedureName);
					}
					finally {
						RoutineManager.UnlockObject(TEDBLockType.ltExclusive);
					}
					CatalogManager.EndUpdate();
					this.FSessionManager.RenameStatus(StatusEnd, Procedure);
				}
				catch(Exception E)
				{
					Borland.Delphi.Units.System.aps = E;
					this.FSessionManager.RenameStatus(StatusCancel, Procedure);
					throw;
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				CatalogManager.CancelUpdate();
				throw;
			}
		}
		
		/// <summary>
		/// Failures from the opened check, the table-manager lookup or cursor creation are passed
		/// to HandleException with the table-open code and rethrown, so no cursor is returned on
		/// error.
		/// </summary>
		public override TEDBCursor OpenTable(string SchemaName, string TableName, bool OpenReadOnly = false, bool OpenExclusive = false)
		{
			TEDBCursor Result;
			try
			{
				this.CheckOpened(edbstring.FormatString("OPEN TABLE %s", new string[]{TableName}));
				TEDBVirtualTableManager TableManager = this.OpenTableManager(SchemaName, TableName, OpenExclusive);
				// The last CreateCursor argument is true here and false in OpenQueryTable.
				Result = TableManager.CreateCursor(TableName, OpenReadOnly, OpenExclusive, true);
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorTableOpen);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Like OpenTable but never exclusive: false goes to both OpenTableManager and CreateCursor
		/// for exclusive mode, and false for the last CreateCursor argument.
		/// </summary>
		public TEDBCursor OpenQueryTable(string SchemaName, string TableName, bool OpenReadOnly = false)
		{
			TEDBCursor Result;
			try
			{
				this.CheckOpened(edbstring.FormatString("OPEN TABLE %s", new string[]{TableName}));
				TEDBVirtualTableManager TableManager = this.OpenTableManager(SchemaName, TableName, false);
				Result = TableManager.CreateCursor(TableName, OpenReadOnly, false, false);
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorTableOpen);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Unlike the DDL methods, this looks in the named schema rather than the default schema.
		/// The catalog read is released in the finally whether the lookup throws or not. The
		/// routine manager comes back opened with a shared lock.
		/// </summary>
		public TEDBRoutineManager OpenRoutine(string SchemaName, string RoutineName)
		{
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginRead();
			try
			{
				TEDBSchema Schema = this.GetSchema(SchemaName);
				TEDBRoutine Routine = Schema.Routines.FindByName(RoutineName, FSessionManager.CurrentUser, true) as TEDBRoutine;
				return this.FRoutineManagers.Open(Routine, TEDBLockType.ltShared) as TEDBRoutineManager;
			}
			finally {
				CatalogManager.EndRead();
			}
		}
		
		/// <summary>
		/// Prepares with start line and column both zero.
		/// </summary>
		public override TEDBStatementManager PrepareStatement(string StatementToPrepare)
		{
			TEDBStatementManager Result;
			Result = this.PrepareStatement(StatementToPrepare, 0, 0);
			return Result;
		}
		
		/// <summary>
		/// StartLine and StartColumn are stored on the statement before Prepare runs; the
		/// single-argument overload passes 0 and 0.
		/// </summary>
		public virtual TEDBStatementManager PrepareStatement(string StatementToPrepare, int StartLine, int StartColumn)
		{
			TEDBLocalStatementManager StatementManager;
			TEDBStatementManager Result;
			try
			{
				this.CheckOpened(edbstring.FormatString("PREPARE STATEMENT %s", new string[]{StatementToPrepare}));
				Result = new TEDBLocalStatementManager(this);
				try
				{
					StatementManager = Result as TEDBLocalStatementManager;
					StatementManager.Statement.StartLine = StartLine;
					StatementManager.Statement.StartColumn = StartColumn;
					StatementManager.Prepare(StatementToPrepare);
				}
				catch(Exception E)
				{
					// A failed Prepare frees the new manager before rethrowing, so the caller
					// never receives a half-prepared object. The outer handler then reports the
					// error with the statement-prepare code.
					Borland.Delphi.Units.System.aps = E;
					object TempObj = Result;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
					Result = TempObj as TEDBStatementManager;
					throw;
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorStatementPrepare);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Same pattern as PrepareStatement, without a start position and with the
		/// procedure-prepare error code.
		/// </summary>
		public override TEDBProcedureManager PrepareProcedure(string ProcedureToPrepare)
		{
			TEDBLocalProcedureManager ProcedureManager;
			TEDBProcedureManager Result;
			try
			{
				this.CheckOpened(edbstring.FormatString("PREPARE PROCEDURE %s", new string[]{ProcedureToPrepare}));
				Result = new TEDBLocalProcedureManager(this);
				try
				{
					ProcedureManager = Result as TEDBLocalProcedureManager;
					ProcedureManager.Prepare(ProcedureToPrepare);
				}
				catch(Exception E)
				{
					// On a failed Prepare the manager is freed before the outer handler reports
					// the error.
					Borland.Delphi.Units.System.aps = E;
					object TempObj = Result;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
					Result = TempObj as TEDBProcedureManager;
					throw;
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorProcedurePrepare);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Same pattern again for scripts, using the script-prepare error code.
		/// </summary>
		public override TEDBScriptManager PrepareScript(string ScriptToPrepare)
		{
			TEDBScriptManager Result;
			try
			{
				this.CheckOpened(edbstring.FormatString("PREPARE SCRIPT %s", new string[]{ScriptToPrepare}));
				Result = new TEDBLocalScriptManager(this);
				try
				{
					(Result as TEDBLocalScriptManager).Prepare(ScriptToPrepare);
				}
				catch(Exception E)
				{
					Borland.Delphi.Units.System.aps = E;
					object TempObj = Result;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObj);
					Result = TempObj as TEDBScriptManager;
					throw;
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorScriptPrepare);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Steps run in order: record the transaction tables, lock them with LockTimeout, then
		/// start the transaction on the database and on the table managers. A failure undoes the
		/// earlier steps, and the catalog read taken here is released in the finally whatever
		/// happens. Any error is finally passed to HandleException with the start-transaction code.
		/// </summary>
		public override void StartTransaction(string[] TableNames, int LockTimeout = -1)
		{
			TEDBCatalogManager CatalogManager;
			try
			{
				// The check message names the database itself rather than the requested tables.
				this.CheckNotInTransaction(edbstring.FormatString("START TRANSACTION ON %s", new string[]{FDatabase.Name}));
				CatalogManager = FCatalogManager;
				CatalogManager.BeginRead();
				try
				{
					SetupTransactionTables(TableNames);
					try
					{
						LockTransactionTables(TEDBLockType.ltTransaction, LockTimeout);
						try
						{
							FDatabase.StartTransaction();
							FTableManagers.StartTransaction();
						}
						catch(Exception E)
						{
							Borland.Delphi.Units.System.aps = E;
							// EndTransaction runs even when only FTableManagers.StartTransaction
							// failed, so a database transaction begun just above is not left
							// running; the tables are then unlocked.
							FDatabase.EndTransaction();
							UnlockTransactionTables(TEDBLockType.ltTransaction);
							throw;
						}
					}
					catch(Exception E)
					{
						Borland.Delphi.Units.System.aps = E;
						// Reached for failures in locking or in any later step, so the recorded
						// table list is cleared whatever went wrong after setup.
						ClearTransactionTables();
						throw;
					}
				}
				finally {
					CatalogManager.EndRead();
				}
			}
			catch(Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				this.FSessionManager.HandleException(E, ErrorStartTransaction);
				throw;
			}
		}
	}
}
