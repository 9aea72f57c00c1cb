/*
 * Carries out the local engine's schema changes on indexes and triggers: finishing or cancelling
 * an index alteration, dropping and renaming indexes, and creating, altering, dropping, renaming,
 * enabling and disabling triggers. Each changing operation wraps its work in a catalog update. The
 * update is begun with BeginUpdate and ends with EndUpdate on success or CancelUpdate on failure.
 * Progress goes to the session manager as status 0 at the start, 1 on failure or cancel, and 2 on
 * success. Base-table work goes through a table manager that is opened or locked exclusively and
 * released again, and trigger creation and alteration are split into Begin, End and Cancel calls
 * the caller must pair.
 */
using Evberel.TelriTia.Data.Engine.Units;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
namespace Evberel.TelriTia.Data.Engine
{

	public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
	{
		/// <summary>
		/// Completes an index alteration whose catalog update is already open. The altered
		/// definition in NewIndex is copied into ExistingIndex and then freed, so the caller's
		/// NewIndex comes back null on every path. A base table whose alter state asks for a
		/// rebuild has its physical index rebuilt under an exclusive table manager. Any other case
		/// changes only the catalog object. With BackupFile false, the index backup copy is
		/// discarded once the write has succeeded.
		/// </summary>
		public void EndAlterIndex(TEDBVirtualTable ExistingTable, TEDBIndex ExistingIndex, ref TEDBIndex NewIndex, bool BackupFile = true)
		{
			// A local copy of the ref parameter, so the object can still be passed to Assign while
			// NewIndex is cleared through the FreeAndNil round trip.
			TEDBIndex NewIndexRef = NewIndex;
			TEDBTableManager Manager;
			// Bitwise test of the asRebuildIndex flag; other AlterState flags alone, or a virtual
			// table that is not a base table, take the catalog-only branch.
			if ((NewIndexRef.AlterState & TEDBAlterStates.asRebuildIndex) != 0 && ExistingTable is TEDBBaseTable)
			{
				// The exclusive open keeps the table to this session while its index is rebuilt.
				Manager = this.FTableManagers.Open(ExistingTable, TEDBLockType.ltExclusive) as TEDBTableManager;
				// BeginAlterIndex runs before ExistingIndex takes the new definition, and
				// EndAlterIndex runs after it, so both calls bracket the change at the same
				// position.
				Manager.BeginAlterIndex(ExistingIndex.Position);
				ExistingIndex.Assign(NewIndexRef, true);
				object Free_Temp1 = NewIndexRef;
				// FreeAndNil takes an object reference, so the index passes through an object
				// temporary, and the cast back gives NewIndex its cleared value.
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp1);
				NewIndex = Free_Temp1 as TEDBIndex;
				// A false result skips the commit and goes to the else branch, which reports
				// failure and cancels the catalog update.
				if (Manager.EndAlterIndex(ExistingIndex.Position, false))
				{
					// try
					try
					{
						(ExistingTable as TEDBBaseTable).SetCheckSum();
						// try
						try
						{
							// The catalog is committed before the table manager writes. If either
							// throws, the index backup copy is restored, status 1 is reported and
							// the exception is rethrown after the finally closes the manager.
							this.FCatalogManager.EndUpdate();
							Manager.Write(false);
						}
						// except
						catch (System.Exception _exception)
						{
							// Thrown objects that are not Exceptions arrive wrapped in
							// RuntimeWrappedException; the wrapped value is taken out and stored
							// in ExceptObject before cleanup runs, so code reading the current
							// exception sees what was actually thrown.
							object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
							Borland.Delphi.Units.System.ExceptObject = E;
							Manager.RestoreIndexBackupCopy();
							this.FSessionManager.AlterStatus(1, ExistingIndex, "");
							throw;
						}
						// The backup copy is kept by default and is dropped only on request, and
						// only after both commit and write succeeded.
						if (!BackupFile)
						{
							Manager.DropIndexBackupCopy();
						}
						this.FSessionManager.AlterStatus(2, ExistingIndex, "");
					}
					// finally
					finally
					{
						// Runs whether the commit succeeded or threw, ending the exclusive open
						// taken above.
						Manager.Close(false, true, true);
					}
				}
				else
				{
					// By this point NewIndex has already been freed and set to null.
					// CancelAlterIndex therefore skips the manager close and the status report and
					// only cancels the catalog update, so both are done here first.
					Manager.Close(false, true, true);
					this.FSessionManager.AlterStatus(1, ExistingIndex, "");
					this.CancelAlterIndex(ExistingTable, ExistingIndex, ref NewIndex);
				}
			}
			else
			{
				// Catalog-only path: no table files are touched, so there is no backup to restore
				// and no manager to close.
				ExistingIndex.Assign(NewIndexRef, true);
				object Free_Temp2 = NewIndexRef;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp2);
				NewIndex = Free_Temp2 as TEDBIndex;
				this.FCatalogManager.EndUpdate();
				this.FSessionManager.AlterStatus(2, ExistingIndex, "");
			}
		}

		/// <summary>
		/// Abandons an index alteration. The catalog update is cancelled in every case. When
		/// NewIndex is still set, the method also closes a base table's manager and reports status
		/// 1 if both table and index are given. It then frees NewIndex so the caller's reference is
		/// cleared. When NewIndex is already null, as after EndAlterIndex's failed rebuild, only
		/// the catalog update is cancelled.
		/// </summary>
		public void CancelAlterIndex(TEDBVirtualTable ExistingTable, TEDBIndex ExistingIndex, ref TEDBIndex NewIndex)
		{
			if (NewIndex != null)
			{
				TEDBTableManager Manager;
				if (ExistingTable != null && ExistingIndex != null)
				{
					if (ExistingTable is TEDBBaseTable)
					{
						Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
						Manager.Close(false, true, true);
					}
					this.FSessionManager.AlterStatus(1, ExistingIndex, "");
				}
				object Free_Temp1 = NewIndex;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp1);
				NewIndex = Free_Temp1 as TEDBIndex;
			}
			// Reached even when NewIndex is null, so each cancel ends the catalog update begun for
			// the alteration.
			this.FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a named index from a table inside one catalog update, which any exception cancels
		/// before propagating. For a base table, the manager drops the physical index before the
		/// catalog entry is removed. For other virtual tables only the catalog entry goes. With
		/// BackupFile false, the index backup copy is discarded after a successful write.
		/// </summary>
		public void DropIndex([In] string TableName, [In] string IndexName, bool BackupFile = true)
		{
			string strTemp1;
			// These checks run before BeginUpdate, so a failure here has no catalog update to
			// cancel.
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new string[] {IndexName,TableName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new string[] {IndexName,TableName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			// try
			try
			{
				TEDBVirtualTable Table;
				Table = CatalogManager.FCatalog.FindVirtualTable(CatalogManager.FCatalog.DefaultSchema, TableName, this.FSessionManager.CurrentUser, true, true);
				if (Table.Temporary || Table.TemporaryForSession)
				{
					CatalogManager.CancelUpdate();
				}
				TEDBIndex OldIndex;
				OldIndex = (TEDBIndex )(Table.Indexes.FindByName(IndexName, true));
				// try
				try
				{
					// Status 0 is sent before any check, and the inner handler pairs every later
					// failure with status 1.
					this.FSessionManager.DropStatus(0, OldIndex);
					// try
					try
					{
						// Session-only temporary tables skip both checks; every other table must
						// be outside a transaction and pass privilege check 6.
						if (!Table.TemporaryForSession)
						{
							this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new string[] {IndexName,TableName}));
							strTemp1 = null;
							this.FSessionManager.CheckPrivilege(Table, 6, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new string[] {IndexName,TableName}));
						}
						// For any user other than the system user, CheckSystemObject is consulted
						// on the index before the drop.
						if (!this.FSessionManager.SystemUser(null))
						{
							OldIndex.CheckSystemObject();
						}
						// Dependencies are checked before any file is touched, so a failure here
						// leaves the table files unchanged.
						OldIndex.CheckDependencies("dropped");
						if (Table is TEDBBaseTable)
						{
							TEDBTableManager Manager;
							Manager = this.FTableManagers.Open(Table, TEDBLockType.ltExclusive) as TEDBTableManager;
							// try
							try
							{
								// A false result reports status 1 without an exception and leaves
								// the index in the table's list.
								if (Manager.DropIndex(OldIndex.Position, true))
								{
									// The index leaves the list before the checksum is set, so the
									// checksum is taken over the reduced list.
									Table.Indexes.Remove(OldIndex);
									(Table as TEDBBaseTable).SetCheckSum();
									// try
									try
									{
										// If the commit or the write throws, the backup copy is
										// restored and the exception rethrown. The next handler
										// then reports status 1, and the outermost one cancels the
										// catalog update.
										CatalogManager.EndUpdate();
										Manager.Write(false);
									}
									// except
									catch (System.Exception _exception)
									{
										object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
										Borland.Delphi.Units.System.ExceptObject = E;
										Manager.RestoreIndexBackupCopy();
										throw ;
									}
									// As in EndAlterIndex, the backup copy is dropped only on
									// request and only after a successful write.
									if (!BackupFile)
									{
										Manager.DropIndexBackupCopy();
									}
									this.FSessionManager.DropStatus(2, OldIndex);
								}
								else
								{
									this.FSessionManager.DropStatus(1, OldIndex);
								}
							}
							// finally
							finally
							{
								// Closes the exclusive open whether the drop succeeded, returned
								// false or threw.
								Manager.Close(false, true, true);
							}
						}
						else
						{
							// Virtual tables that are not base tables have no index files here, so
							// removing the entry and committing is the whole drop.
							Table.Indexes.Remove(OldIndex);
							CatalogManager.EndUpdate();
							this.FSessionManager.DropStatus(2, OldIndex);
						}
					}
					// except
					catch (System.Exception _exception)
					{
						object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
						Borland.Delphi.Units.System.ExceptObject = E;
						// Status 1 is sent before rethrowing; the outer handler then cancels the
						// catalog update.
						this.FSessionManager.DropStatus(1, OldIndex);
						throw ;
					}
				}
				// finally
				finally
				{
					// Runs on success and failure alike; the index object is freed only when its
					// Removed flag is set.
					if (OldIndex.Removed)
					{
						object Free_Temp2 = OldIndex;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp2);
						OldIndex = Free_Temp2 as TEDBIndex;
					}
				}
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				// Any exception, from the table lookup through the commit, cancels the catalog
				// update before it propagates, after the inner handlers have run.
				CatalogManager.CancelUpdate();
				throw ;
			}
		}

		/// <summary>
		/// Renames an index inside one catalog update, which any exception cancels. For a base
		/// table, the name changes while the manager is open exclusively, and the table is marked
		/// modified and its checksum set before the manager closes. The catalog is committed after
		/// that for both kinds of table.
		/// </summary>
		public void RenameIndex([In] string TableName, [In] string ExistingIndexName, [In] string NewIndexName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME INDEX %s ON %s TO %s", new string[] {ExistingIndexName,TableName,NewIndexName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME INDEX %s ON %s TO %s", new string[] {ExistingIndexName,TableName,NewIndexName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			// try
			try
			{
				TEDBVirtualTable Table;
				Table = CatalogManager.FCatalog.FindVirtualTable(CatalogManager.FCatalog.DefaultSchema, TableName, this.FSessionManager.CurrentUser, true, true);
				if (Table.Temporary || Table.TemporaryForSession)
				{
					this.FCatalogManager.CancelUpdate();
				}
				TEDBIndex OldIndex;
				OldIndex = (TEDBIndex )(Table.Indexes.FindByName(ExistingIndexName, true));
				// Status 0 is sent outside the inner try, so a failed table or index lookup only
				// cancels the catalog update and reports no status 1.
				this.FSessionManager.RenameStatus(0, OldIndex);
				// try
				try
				{
					if (!Table.TemporaryForSession)
					{
						// Same rule as in DropIndex: session-only temporary tables skip the
						// transaction and privilege checks, here with privilege check 5.
						this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME INDEX %s ON %s TO %s", new string[] {ExistingIndexName,TableName,NewIndexName}));
						strTemp1 = null;
						this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME INDEX %s ON %s TO %s", new string[] {ExistingIndexName,TableName,NewIndexName}));
					}
					if (!this.FSessionManager.SystemUser(null))
					{
						OldIndex.CheckSystemObject();
					}
					// The new name is checked against the table's index list before anything
					// changes, so a rejected name leaves the index as it was.
					Table.Indexes.CheckRename(OldIndex, NewIndexName);
					if (Table is TEDBBaseTable)
					{
						TEDBTableManager Manager;
						Manager = this.FTableManagers.Open(Table, TEDBLockType.ltExclusive) as TEDBTableManager;
						// try
						try
						{
							OldIndex.Name = NewIndexName;
							// Unlike DropIndex, nothing is written here directly; the manager is
							// marked modified and then closed in the finally.
							Manager.SetModified();
							(Table as TEDBBaseTable).SetCheckSum();
						}
						// finally
						finally
						{
							Manager.Close(false, true, true);
						}
					}
					else
					{
						// Other virtual tables have no files of their own, so only the catalog
						// changes.
						OldIndex.Name = NewIndexName;
					}
					// Committed only after the manager has closed, for both table kinds.
					CatalogManager.EndUpdate();
					this.FSessionManager.RenameStatus(2, OldIndex);
				}
				// except
				catch (System.Exception _exception)
				{
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ExceptObject = E;
					this.FSessionManager.RenameStatus(1, OldIndex);
					throw ;
				}
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				CatalogManager.CancelUpdate();
				throw ;
			}
		}

		/// <summary>
		/// First step of trigger creation. It runs the checks, begins the catalog update, finds the
		/// base table, creates a new trigger object with the given name, reports status 0 and locks
		/// the table exclusively. The caller fills in the returned trigger and must then call
		/// EndCreateTrigger or CancelCreateTrigger, which release the lock and end or cancel the
		/// catalog update. On any failure here the method calls CancelCreateTrigger itself and
		/// rethrows.
		/// </summary>
		public TEDBTrigger BeginCreateTrigger([In] string TableName, ref TEDBBaseTable ExistingTable, [In] string NewTriggerName)
		{
			TEDBTrigger result;
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new string[] {NewTriggerName,TableName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new string[] {NewTriggerName,TableName}));
			strTemp1 = null;
			// Unlike the index methods, every trigger change except enable and disable requires
			// that no transaction is open, whatever the table kind.
			this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new string[] {NewTriggerName,TableName}));
			strTemp1 = null;
			this.FCatalogManager.BeginUpdate();
			// Both outputs are cleared before the try. If the table lookup throws,
			// CancelCreateTrigger then sees nulls, skips the unlock and status report, and only
			// cancels the catalog update.
			ExistingTable = null;
			result = null;
			// try
			try
			{
				ExistingTable = (TEDBBaseTable)(this.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				if (!this.FSessionManager.SystemUser(null))
				{
					ExistingTable.CheckSystemObject();
				}
				this.FSessionManager.CheckPrivilege(ExistingTable, 4, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new string[] {NewTriggerName,TableName}));
				// The trigger comes from GetNewObject; EndCreateTrigger adds it to the table's
				// list.
				result = (TEDBTrigger )(ExistingTable.Triggers.GetNewObject());
				result.Name = NewTriggerName;
				this.FSessionManager.CreateStatus(0, result);
				TEDBTableManager Manager;
				Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
				// The exclusive lock stays held across the caller's work until End or Cancel
				// releases it.
				Manager.LockObject(TEDBLockType.ltExclusive);
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				this.CancelCreateTrigger(ExistingTable, result);
				throw ;
			}
			return result;
		}

		/// <summary>
		/// Puts the new trigger into the table's list, releases the lock from BeginCreateTrigger,
		/// commits the catalog and reports status 2. When PositionChanged is set, a negative
		/// position is clamped to 0 and a position at or past Count appends. For example, with
		/// three triggers, Position 5 appends at index 3 and Position 1 inserts before the current
		/// second trigger. Without a changed position, the trigger is appended.
		/// </summary>
		public void EndCreateTrigger(TEDBBaseTable ExistingTable, TEDBTrigger NewTrigger)
		{
			if (NewTrigger.PositionChanged)
			{
				if (NewTrigger.Position < 0)
				{
					NewTrigger.Position = 0;
				}
				if (NewTrigger.Position >= ExistingTable.Triggers.Count)
				{
					ExistingTable.Triggers.Add(NewTrigger);
				}
				else
				{
					ExistingTable.Triggers.Insert(NewTrigger.Position, NewTrigger);
				}
			}
			else
			{
				ExistingTable.Triggers.Add(NewTrigger);
			}
			TEDBTableManager Manager;
			Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
			// The lock is released before the commit, so both happen in the same order as in the
			// cancel path.
			Manager.UnlockObject(TEDBLockType.ltExclusive);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.CreateStatus(2, NewTrigger);
		}

		/// <summary>
		/// Ends a trigger creation without committing. When both table and trigger are given, the
		/// method unlocks the table and reports status 1. It frees the trigger only when its
		/// Position is -1. The catalog update is cancelled in every case.
		/// </summary>
		public void CancelCreateTrigger(TEDBBaseTable ExistingTable, TEDBTrigger NewTrigger)
		{
			if (ExistingTable != null && NewTrigger != null)
			{
				TEDBTableManager Manager;
				Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
				Manager.UnlockObject(TEDBLockType.ltExclusive);
				this.FSessionManager.CreateStatus(1, NewTrigger);
				if (NewTrigger.Position == -1)
				{
					object Free_Temp1 = NewTrigger;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp1);
					NewTrigger = Free_Temp1 as TEDBTrigger;
				}
			}
			this.FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// First step of altering a trigger. It begins the catalog update, finds the table and the
		/// named trigger, passes privilege check 5, reports status 0 and locks the table
		/// exclusively. It returns the existing trigger for the caller to change. EndAlterTrigger
		/// or CancelAlterTrigger must follow, and failures here call CancelAlterTrigger before
		/// rethrowing.
		/// </summary>
		public TEDBTrigger BeginAlterTrigger([In] string TableName, ref TEDBBaseTable ExistingTable, [In] string ExistingTriggerName)
		{
			TEDBTrigger result;
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new string[] {ExistingTriggerName,TableName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new string[] {ExistingTriggerName,TableName}));
			strTemp1 = null;
			this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new string[] {ExistingTriggerName,TableName}));
			strTemp1 = null;
			this.FCatalogManager.BeginUpdate();
			// Cleared before the try for the same reason as in BeginCreateTrigger: the cancel call
			// skips unlock and status while either is null.
			ExistingTable = null;
			result = null;
			// try
			try
			{
				ExistingTable = (TEDBBaseTable)(this.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				this.FSessionManager.CheckPrivilege(ExistingTable, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new string[] {ExistingTriggerName,TableName}));
				result = (TEDBTrigger )(ExistingTable.Triggers.FindByName(ExistingTriggerName, true));
				this.FSessionManager.AlterStatus(0, result, "");
				TEDBTableManager Manager;
				Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
				Manager.LockObject(TEDBLockType.ltExclusive);
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				this.CancelAlterTrigger(ExistingTable, result);
				throw ;
			}
			return result;
		}

		/// <summary>
		/// Finishes a trigger alteration. A moved trigger is deleted at OldPosition and reinserted
		/// at Position, clamped as in EndCreateTrigger. Because Count is read after the delete,
		/// moving from 0 to 3 in a list of four shrinks it to three, so Position 3 appends at the
		/// end. Afterwards the method unlocks the table, commits and reports status 2.
		/// </summary>
		public void EndAlterTrigger(TEDBBaseTable ExistingTable, TEDBTrigger ExistingTrigger)
		{
			if (ExistingTrigger.PositionChanged)
			{
				// The delete comes first so the Count compared below excludes the trigger being
				// moved.
				ExistingTable.Triggers.Delete(ExistingTrigger.OldPosition);
				if (ExistingTrigger.Position < 0)
				{
					ExistingTrigger.Position = 0;
				}
				if (ExistingTrigger.Position >= ExistingTable.Triggers.Count)
				{
					ExistingTable.Triggers.Add(ExistingTrigger);
				}
				else
				{
					ExistingTable.Triggers.Insert(ExistingTrigger.Position, ExistingTrigger);
				}
			}
			else
			{
				// Without a move the list order stays as it is and only SetupTriggerInformation
				// runs on it.
				ExistingTable.Triggers.SetupTriggerInformation();
			}
			TEDBTableManager Manager;
			Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
			Manager.UnlockObject(TEDBLockType.ltExclusive);
			this.FCatalogManager.EndUpdate();
			this.FSessionManager.AlterStatus(2, ExistingTrigger, "");
		}

		/// <summary>
		/// Abandons a trigger alteration. When both table and trigger are given, it unlocks the
		/// table and reports status 1, and the catalog update is cancelled in every case. Unlike
		/// CancelCreateTrigger, it never frees the trigger, which was found in the table's list.
		/// </summary>
		public void CancelAlterTrigger(TEDBBaseTable ExistingTable, TEDBTrigger ExistingTrigger)
		{
			if (ExistingTable != null && ExistingTrigger != null)
			{
				TEDBTableManager Manager;
				Manager = this.FTableManagers.Get(ExistingTable, true) as TEDBTableManager;
				Manager.UnlockObject(TEDBLockType.ltExclusive);
				this.FSessionManager.AlterStatus(1, ExistingTrigger, "");
			}
			this.FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a trigger inside one catalog update, which any exception cancels. Triggers have no
		/// files of their own here, so the drop is a list removal under a short exclusive lock,
		/// followed by the commit and status 2.
		/// </summary>
		public void DropTrigger([In] string TableName, [In] string TriggerName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new string[] {TriggerName,TableName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new string[] {TriggerName,TableName}));
			strTemp1 = null;
			this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new string[] {TriggerName,TableName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			// try
			try
			{
				TEDBBaseTable Table;
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				TEDBTrigger OldTrigger;
				OldTrigger = (TEDBTrigger )(Table.Triggers.FindByName(TriggerName, true));
				// try
				try
				{
					// Status 0 is sent inside the outer try but before the inner one, so failed
					// lookups only cancel the catalog update, while every later failure also
					// reports status 1.
					this.FSessionManager.DropStatus(0, OldTrigger);
					// try
					try
					{
						this.FSessionManager.CheckPrivilege(Table, 6, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new string[] {TriggerName,TableName}));
						if (!this.FSessionManager.SystemUser(null))
						{
							// Here the table, not the trigger, is passed to CheckSystemObject.
							Table.CheckSystemObject();
						}
						OldTrigger.CheckDependencies("dropped");
						TEDBTableManager Manager;
						Manager = this.FTableManagers.Get(Table, true) as TEDBTableManager;
						// The lock spans only the removal; the commit comes after the unlock.
						Manager.LockObject(TEDBLockType.ltExclusive);
						// try
						try
						{
							Table.Triggers.Remove(OldTrigger);
						}
						// finally
						finally
						{
							Manager.UnlockObject(TEDBLockType.ltExclusive);
						}
						CatalogManager.EndUpdate();
						this.FSessionManager.DropStatus(2, OldTrigger);
					}
					// except
					catch (System.Exception _exception)
					{
						object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
						Borland.Delphi.Units.System.ExceptObject = E;
						this.FSessionManager.DropStatus(1, OldTrigger);
						throw ;
					}
				}
				// finally
				finally
				{
					// As in DropIndex, the trigger object is freed only when its Removed flag is
					// set, on success or failure.
					if (OldTrigger.Removed)
					{
						object Free_Temp1 = OldTrigger;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Free_Temp1);
						OldTrigger = Free_Temp1 as TEDBTrigger;
					}
				}
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				CatalogManager.CancelUpdate();
				throw ;
			}
		}

		/// <summary>
		/// Renames a trigger inside one catalog update, which any exception cancels. The new name
		/// is validated against the table's trigger list. The name is then changed under an
		/// exclusive lock, and the catalog is committed after the unlock.
		/// </summary>
		public void RenameTrigger([In] string TableName, [In] string ExistingTriggerName, [In] string NewTriggerName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME TRIGGER %s ON %s TO %s", new string[] {ExistingTriggerName,TableName,NewTriggerName}));
			strTemp1 = null;
			this.CheckNotReadOnly(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME TRIGGER %s ON %s TO %s", new string[] {ExistingTriggerName,TableName,NewTriggerName}));
			strTemp1 = null;
			this.CheckNotInTransaction(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME TRIGGER %s ON %s TO %s", new string[] {ExistingTriggerName,TableName,NewTriggerName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginUpdate();
			// try
			try
			{
				TEDBBaseTable Table;
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				TEDBTrigger OldTrigger;
				OldTrigger = (TEDBTrigger )(Table.Triggers.FindByName(ExistingTriggerName, true));
				// As in RenameIndex, status 0 is sent outside the inner try, so lookup failures
				// report no status 1.
				this.FSessionManager.RenameStatus(0, OldTrigger);
				// try
				try
				{
					this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("RENAME TRIGGER %s ON %s TO %s", new string[] {ExistingTriggerName,TableName,NewTriggerName}));
					if (!this.FSessionManager.SystemUser(null))
					{
						Table.CheckSystemObject();
					}
					Table.Triggers.CheckRename(OldTrigger, NewTriggerName);
					TEDBTableManager Manager;
					Manager = this.FTableManagers.Get(Table, true) as TEDBTableManager;
					Manager.LockObject(TEDBLockType.ltExclusive);
					// try
					try
					{
						OldTrigger.Name = NewTriggerName;
					}
					// finally
					finally
					{
						Manager.UnlockObject(TEDBLockType.ltExclusive);
					}
					CatalogManager.EndUpdate();
					this.FSessionManager.RenameStatus(2, OldTrigger);
				}
				// except
				catch (System.Exception _exception)
				{
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ExceptObject = E;
					this.FSessionManager.RenameStatus(1, OldTrigger);
					throw ;
				}
			}
			// except
			catch (System.Exception _exception)
			{
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ExceptObject = E;
				CatalogManager.CancelUpdate();
				throw ;
			}
		}

		/// <summary>
		/// Turns on one trigger's Enabled flag. It holds only a catalog read, with no read-only or
		/// transaction check and no status 0 or 1 pair. It clears TableLoaded on the
		/// information-schema Triggers table so that table is loaded again, then reports the
		/// change.
		/// </summary>
		public void EnableTrigger([In] string TableName, [In] string TriggerName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ENABLE TRIGGER %s ON %s", new string[] {TriggerName,TableName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			TEDBBaseTable Table;
			TEDBTrigger Trigger;
			TEDBBaseTable TriggersTable;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginRead();
			// try
			try
			{
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				Trigger = (TEDBTrigger )(Table.Triggers.FindByName(TriggerName, true));
				this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ENABLE TRIGGER %s ON %s", new string[] {TriggerName,TableName}));
				if (!this.FSessionManager.SystemUser(null))
				{
					Table.CheckSystemObject();
				}
				Trigger.Enabled = true;
				TriggersTable = (TEDBBaseTable)(CatalogManager.FCatalog.InformationSchema.Tables.FindByName("Triggers", true));
				TriggersTable.TableLoaded = false;
				this.FSessionManager.EnableStatus(Trigger);
			}
			// finally
			finally
			{
				// The read is always ended, including when the lookup or the privilege check
				// throws.
				CatalogManager.EndRead();
			}
		}

		/// <summary>
		/// Sets Enabled on every trigger of the table under one catalog read, reporting each one,
		/// then clears TableLoaded on the information-schema Triggers table once. With three
		/// triggers, Index becomes 2 and the guard 0 &lt;= 2 passes. Index is then raised to 3 and
		/// the loop visits i = 0, 1 and 2. With no triggers, Index is -1 and the guard skips the
		/// loop.
		/// </summary>
		public void EnableTriggers([In] string TableName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ENABLE TRIGGERS ON %s", new string[] {TableName}));
			strTemp1 = null;
			TEDBTrigger Trigger;
			int Index;
			int i;
			TEDBBaseTable Table;
			TEDBBaseTable TriggersTable;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginRead();
			// try
			try
			{
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("ENABLE TRIGGERS ON %s", new string[] {TableName}));
				if (!this.FSessionManager.SystemUser(null))
				{
					Table.CheckSystemObject();
				}
				{
					i = (0);
					Index = Table.Triggers.Count - 1;
					int _for1 = Index;
					if (i <= _for1)
					{
						// Turns Index from the last position into the exclusive bound the do/while
						// stops at.
						Index++;
						do
						{
							Trigger = Table.Triggers[i];
							Trigger.Enabled = true;
							this.FSessionManager.EnableStatus(Trigger);
							i++;
						}
						while(i != Index);
					}
				}
				// Cleared once after the loop, not once per trigger.
				TriggersTable = (TEDBBaseTable)(CatalogManager.FCatalog.InformationSchema.Tables.FindByName("Triggers", true));
				TriggersTable.TableLoaded = false;
			}
			// finally
			finally
			{
				CatalogManager.EndRead();
			}
		}

		/// <summary>
		/// Mirror of EnableTrigger: one trigger's Enabled flag is cleared under a catalog read, the
		/// information-schema Triggers table is marked not loaded and the change is reported.
		/// </summary>
		public void DisableTrigger([In] string TableName, [In] string TriggerName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DISABLE TRIGGER %s ON %s", new string[] {TriggerName,TableName}));
			strTemp1 = null;
			TEDBCatalogManager CatalogManager;
			TEDBBaseTable Table;
			TEDBTrigger Trigger;
			TEDBBaseTable TriggersTable;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginRead();
			// try
			try
			{
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				Trigger = (TEDBTrigger )(Table.Triggers.FindByName(TriggerName, true));
				this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DISABLE TRIGGER %s ON %s", new string[] {TriggerName,TableName}));
				if (!this.FSessionManager.SystemUser(null))
				{
					Table.CheckSystemObject();
				}
				Trigger.Enabled = false;
				TriggersTable = (TEDBBaseTable)(CatalogManager.FCatalog.InformationSchema.Tables.FindByName("Triggers", true));
				TriggersTable.TableLoaded = false;
				this.FSessionManager.DisableStatus(Trigger);
			}
			// finally
			finally
			{
				CatalogManager.EndRead();
			}
		}

		/// <summary>
		/// Mirror of EnableTriggers: every trigger is disabled and reported in list order, using
		/// the same loop bounds, and the information-schema Triggers table is reset once at the
		/// end.
		/// </summary>
		public void DisableTriggers([In] string TableName)
		{
			string strTemp1;
			this.CheckOpened(strTemp1 = Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DISABLE TRIGGERS ON %s", new string[] {TableName}));
			strTemp1 = null;
			TEDBTrigger Trigger;
			int Index;
			int i;
			TEDBBaseTable Table;
			TEDBBaseTable TriggersTable;
			TEDBCatalogManager CatalogManager;
			CatalogManager = this.FCatalogManager;
			CatalogManager.BeginRead();
			// try
			try
			{
				Table = (TEDBBaseTable)(CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, this.FSessionManager.CurrentUser, true));
				this.FSessionManager.CheckPrivilege(Table, 5, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("DISABLE TRIGGERS ON %s", new string[] {TableName}));
				if (!this.FSessionManager.SystemUser(null))
				{
					Table.CheckSystemObject();
				}
				{
					i = (0);
					Index = Table.Triggers.Count - 1;
					int _for1 = Index;
					if (i <= _for1)
					{
						Index++;
						do
						{
							Trigger = Table.Triggers[i];
							// Each trigger is reported as it is disabled, so a failure partway
							// through leaves earlier triggers disabled and reported.
							Trigger.Enabled = false;
							this.FSessionManager.DisableStatus(Trigger);
							i++;
						}
						while(i != Index);
					}
				}
				TriggersTable = (TEDBBaseTable)(CatalogManager.FCatalog.InformationSchema.Tables.FindByName("Triggers", true));
				TriggersTable.TableLoaded = false;
			}
			// finally
			finally
			{
				CatalogManager.EndRead();
			}
		}
	}
}
