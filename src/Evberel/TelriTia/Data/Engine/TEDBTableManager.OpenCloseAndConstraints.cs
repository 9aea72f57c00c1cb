/*
 * Opens and closes a table manager's working objects and enforces row-level constraints.
 * InternalOpen compiles the table definition and builds file managers, navigators, per-index key
 * buffers, locks, trigger states and scratch streams and rows. If the table files are missing it
 * creates them under a transaction lock and then a write lock; otherwise it opens them under a
 * read lock. InternalClose frees the same objects. InternalOpenReferenced and
 * InternalCloseReferenced open and close the managers of constraint-related tables as the system
 * user. CheckConstraints, CheckConstraint and CheckTableConstraints validate rows through the
 * shared FKeyValues buffers that SetKeyValues refills, so each check overwrites the buffer of the
 * index it uses.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBTableManager : TEDBVirtualTableManager
	{
		#region Constants
		/// <summary>
		/// Numeric codes compared against Constraint.ConstraintType, Index.IndexType, Row.Status
		/// and the status message kind. They must equal the values those objects actually hold, or
		/// the matching branches never run.
		/// </summary>
		private const int ConstraintTypePrimaryKey = 1;
		private const int ConstraintTypeForeignKey = 2;
		private const int ConstraintTypeUniqueKey = 3;
		private const int ConstraintTypeCheck = 4;
		private const int IndexTypePrimaryKey = 1;
		private const int RowStatusUnused = 1;
		private const int StatusMessageInformation = 0;
		#endregion

		#region TEDBTableManager methods

		/// <summary>
		/// Lets typed fields go through edbcommon.FreeAndNil, which takes an object reference.
		/// Whatever that call leaves in the temporary is cast back with 'as', so a result that is
		/// not a T also ends up as null in the field.
		/// </summary>
		private static void FreeAndNilObject<T>(ref T Instance) where T : class
		{
			object TempObject = Instance;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObject);
			Instance = TempObject as T;
		}

		/// <summary>
		/// Compile runs first because the steps after it read FTable.Columns and the block sizes.
		/// The scratch streams and row values built here are freed again in InternalClose.
		/// </summary>
		protected internal override void InternalOpen()
		{
            FTable.Compile();
            CreateTableFileManagers();
            CreateNavigators();
            CreateKeyValues();
            CreateLocks();
            CreateTriggerStates();
            FPublishedUpdatesStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
            FPublishedUpdatesStream.BlockSize = FTable.PublishBlockSize;
            FPublishedUpdatesCompressStream = new TEDBMemoryStream(
                SessionManager.Settings.CharacterSet);
            FPublishedUpdatesCompressStream.BlockSize = FTable.PublishBlockSize;
            FPublishedUpdatesRow = CreateNewRow();
            FPublishedUpdatesRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns,
                true);
            FPublishedUpdatesRowValues.Row = FPublishedUpdatesRow;
            FPublishedUpdatesNewRow = CreateNewRow();
            FPublishedUpdatesNewRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet,
                FTable.Columns, true);
            FPublishedUpdatesNewRowValues.Row = FPublishedUpdatesNewRow;
            FLoggedRowStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
            FLoggedRowStream.BlockSize = FTable.PublishBlockSize;
            FLoggedRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
            FBlobCompressStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
            FBlobCompressStream.BlockSize = FTable.BlobBlockSize;
            // The file managers are initialized before the Exists check, so both the create path
            // and the open path below work on initialized managers.
            InitializeTableFileManagers();
            // Exists is tested once without a lock as a fast path, and again after the transaction
            // lock is held. If another session created the files in between, the second test sends
            // control to OpenTableFileManagers instead of creating them twice.
            if (!Exists)
            {
                LockObject(TEDBLockType.ltTransaction);
                try
                {
                    if (!Exists)
                    {
                        // The write lock is nested inside the transaction lock and is held only
                        // while the files are created and opened.
                        LockObject(TEDBLockType.ltWrite);
                        try
                        {
                            CreateAndOpenTableFileManagers();
                        }
                        finally
                        {
                            UnlockObject(TEDBLockType.ltWrite);
                        }
                    }
                    else
                        OpenTableFileManagers();
                }
                finally
                {
                    UnlockObject(TEDBLockType.ltTransaction);
                }
            }
            else
            {
                LockObject(TEDBLockType.ltRead);
                try
                {
                    OpenTableFileManagers();
                }
                finally
                {
                    UnlockObject(TEDBLockType.ltRead);
                }
            }
            // A transaction is started only after the files are open, on every path through this
            // method.
            StartTransaction(false);
		}

		/// <summary>
		/// Refreshes the file managers under a read lock, but only when the osInTransaction flag is
		/// clear in FTable.ObjectState. Inside a transaction nothing is reread.
		/// </summary>
		protected internal override void InternalReopen()
		{
			LockObject(TEDBLockType.ltRead);
			try
			{
				if ((FTable.ObjectState & TEDBObjectStates.osInTransaction) == 0)
					ReopenTableFileManagers();
			}
			finally
			{
				UnlockObject(TEDBLockType.ltRead);
			}
		}

		/// <summary>
		/// Opens the manager of each constraint table as the system user. The previous user is
		/// pushed here and popped in the finally, even on failure. Nothing happens while the table
		/// is maintaining or in a batch operation, or when it has no constraint tables. Tables in
		/// maintenance are skipped.
		/// </summary>
		protected internal override void InternalOpenReferenced()
		{
			int i = 0;
			TEDBTableManager TableManager = default(TEDBTableManager);
			TEDBBaseTable Table = default(TEDBBaseTable);
			TEDBLocalDatabaseManager CurrentDatabaseManager = DatabaseManager;
			CurrentDatabaseManager.SessionManager.PushCurrentUser();
			CurrentDatabaseManager.SessionManager.SetCurrentUser(CurrentDatabaseManager.SessionManager.Config.SystemUser);
			try
			{
				Table = FTable;
				if (!Table.Maintaining && !Table.BatchOperation && Table.HasConstraintTables)
				{
					i = 0;
					try
					{
						while (i < Table.ConstraintTables.Count)
						{
							TableManager = GetConstraintTableManager(Table.ConstraintTables[i]);
							if (!TableManager.Table.Maintenance)
							{
								// A table that is altering a constraint and is not already opening
								// gets an exclusive lock when its manager is unused or not yet
								// exclusive-locked. Any other table that is not opening gets a
								// shared lock. The lock is released only if Open throws; after a
								// successful Open it stays held.
								if (TableManager.Table.AlteringConstraint)
								{
									if (!TableManager.Opening)
									{
										if ((TableManager.UseCount == 0) || ((TableManager.Table.LockState & TEDBLockStates.lsExclusiveLocked) == 0))
										{
											TableManager.LockObject(TEDBLockType.ltExclusive);
											try
											{
												TableManager.Open(false);
											}
											catch
											{
												TableManager.UnlockObject(TEDBLockType.ltExclusive);
												throw;
											}
										}
										else
											TableManager.Open(false);
									}
									else
										TableManager.Open(false);
								}
								else
								{
									if (!TableManager.Opening)
									{
										TableManager.LockObject(TEDBLockType.ltShared);
										try
										{
											TableManager.Open(false);
										}
										catch
										{
											TableManager.UnlockObject(TEDBLockType.ltShared);
											throw;
										}
									}
									else
										TableManager.Open(false);
								}
							}
							
							i++;
						}
					}
					catch
					{
						// i still points at the table whose open failed, and that table's lock was
						// already released by the inner catch. Decrementing first therefore closes
						// only the tables that opened, in reverse order. For example, a failure at
						// i = 2 closes entries 1 and then 0. A failure at i = 0 closes nothing.
						if (i > 0)
						{
							i--;
							while (i >= 0)
							{
								TableManager = GetConstraintTableManager(Table.ConstraintTables[i]);
								if (!TableManager.Table.Maintenance)
								{
									TableManager.Close(false, false, true);
								}
								
								i--;
							}
						}
						throw;
					}
				}
			}
			finally
			{
				DatabaseManager.SessionManager.PopCurrentUser();
			}
		}

		/// <summary>
		/// InternalReset below undoes these four steps in the reverse order.
		/// </summary>
		protected internal override void InternalInitialize()
		{
			InitializeDefaults();
			InitializeGenerated();
			InitializeConstraints();
			InitializeTriggers();
		}

		protected internal override void InternalReset()
		{
			ResetTriggers();
			ResetConstraints();
			ResetGenerated();
			ResetDefaults();
		}

		/// <summary>
		/// Uses the same skip conditions as InternalOpenReferenced, and closes with the same
		/// arguments as its rollback. It walks ConstraintTables from last to first and skips tables
		/// in maintenance.
		/// </summary>
		protected internal override void InternalCloseReferenced()
		{
			int i = 0;
			TEDBTableManager TableManager = default(TEDBTableManager);
			TEDBBaseTable Table = FTable;
			if (!Table.Maintaining && !Table.BatchOperation && Table.HasConstraintTables)
			{
				i = Table.ConstraintTables.Count - 1;
				if (i >= 0)
				{
					do
					{
						TableManager = GetConstraintTableManager(Table.ConstraintTables[i]);
						if (!TableManager.Table.Maintenance)
						{
							TableManager.Close(false, false, true);
						}
						
						i--;
					}
					while ( i >= 0);
				}
			}
		}

		protected internal override void InternalClose()
		{
			if (object.Equals(FTable.Schema, DatabaseManager.Catalog.InformationSchema))
			{
				FTable.TableLoaded = false;
			}
			FTable.Decompile();
			UnlockAll(null);
			CloseTableFileManagers();
			FreeAndNilObject(ref FBlobCompressStream);
			FreeAndNilObject(ref FPublishedUpdatesCompressStream);
			FreeAndNilObject(ref FPublishedUpdatesStream);
			FreeAndNilObject(ref FPublishedUpdatesRowValues);
			FreeAndNilObject(ref FPublishedUpdatesNewRowValues);
			FreeAndNilObject(ref FPublishedUpdatesRow);
			FreeAndNilObject(ref FPublishedUpdatesNewRow);
			FreeAndNilObject(ref FLoggedRowStream);
			FreeAndNilObject(ref FLoggedRowValues);
			FreeTriggerStates();
			FreeLocks();
			FreeKeyValues();
			FreeNavigators();
			FreeTableFileManagers();
		}

		/// <summary>
		/// Never returns: it always throws error 100 with the table's type name, its name and the
		/// given message.
		/// </summary>
		protected internal virtual void ValidateError([In] string ErrorMsg)
		{
			int ErrorCode = 100;
			string[] ErrorArgs = new string[]{FTable.TypeName, FTable.Name, ErrorMsg};
			throw new EEDBException(ErrorCode, edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", ErrorArgs));
		}

		/// <summary>
		/// Throws the same error 100 and message template as ValidateError, with a fixed message
		/// about an incomplete write.
		/// </summary>
		protected internal virtual void WriteFlagError()
		{
			int ErrorCode = 100;
			string[] ErrorArgs = new string[]{FTable.TypeName, FTable.Name, "A write operation did not complete and a repair is required"};
			throw new EEDBException(ErrorCode, edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", ErrorArgs));
		}

		/// <summary>
		/// The rowset and index managers are always flagged as modified. The blob manager is
		/// flagged only for tables with blob columns, and the published-updates manager only for
		/// published tables, matching the conditions used in ClearModified.
		/// </summary>
		protected internal void SetModified()
		{
			FRowsetManager.Modified = true;
			FIndexManager.Modified = true;
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Modified = true;
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Modified = true;
		}

		/// <summary>
		/// Does not reset the Modified flags directly. Instead it frees each manager's buffers and
		/// rereads them, under the same blob and published conditions as SetModified.
		/// </summary>
		protected internal void ClearModified()
		{
			TEDBRowsetManager TempManager = default(TEDBRowsetManager);
			TempManager = FRowsetManager;
            TempManager.FreeBuffers(false);
            TempManager.Read(false);
			TEDBIndexManager IndexManager = FIndexManager;
            IndexManager.FreeBuffers(false);
            IndexManager.Read(false);
			if (FTable.Columns.HasBlobColumns)
			{
				TEDBBlobManager BlobManager = FBlobManager;
                BlobManager.FreeBuffers(false);
                BlobManager.Read(false);
			}
			if (FTable.IsPublished)
			{
				TEDBPublishedUpdatesManager PublishedUpdatesManager = FPublishedUpdatesManager;
                PublishedUpdatesManager.FreeBuffers(false);
                PublishedUpdatesManager.Read(false);
			}
		}

		/// <summary>
		/// Pairs with RestoreIndexBackupCopy or DropIndexBackupCopy. Both of those drop the backup
		/// and then call ClearModified, so buffered index state is reread either way.
		/// </summary>
		protected internal void CreateIndexBackupCopy()
		{
			FIndexManager.CreateBackupCopy(false);
		}

		/// <summary>
		/// Puts the backed-up index back, then discards the backup.
		/// </summary>
		protected internal void RestoreIndexBackupCopy()
		{
			FIndexManager.RestoreBackupCopy(false);
			FIndexManager.DropBackupCopy();
			ClearModified();
		}

		/// <summary>
		/// Keeps the current index and discards the backup.
		/// </summary>
		protected internal void DropIndexBackupCopy()
		{
			FIndexManager.DropBackupCopy();
			ClearModified();
		}

		/// <summary>
		/// When the column has a non-empty ErrorMessage, its own ErrorCode and message are thrown.
		/// Otherwise generic error 1004 names the column and the table.
		/// </summary>
		protected internal virtual void RequiredColumnError(TEDBColumn Column)
		{
			if (string.IsNullOrEmpty(Column.ErrorMessage))
			{
				int ErrorCode = 1004;
				string[] ErrorArgs = new string[]{Column.TypeName, Column.Name, FTable.TypeName, FTable.Name};
				throw new EEDBException(ErrorCode, edbstring.FormatString("The %s %s in the %s %s cannot be NULL", ErrorArgs));
			}
			else
				throw new EEDBException(Column.ErrorCode, Column.ErrorMessage);
		}

		/// <summary>
		/// Always throws error 402, and always labels the operation "CHECK CONSTRAINT", whatever
		/// kind of constraint needed the table.
		/// </summary>
		protected internal virtual void ConstraintTableError(TEDBBaseTable ConstraintTable)
		{
			int ErrorCode = 402;
			string[] ErrorArgs = new string[]{ConstraintTable.TypeName, ConstraintTable.Name, "CHECK CONSTRAINT"};
			throw new EEDBException(ErrorCode, edbstring.FormatString("The %s %s must be open in order to perform this operation (%s)", ErrorArgs));
		}

		/// <summary>
		/// When the constraint has a non-empty ErrorMessage, its own ErrorCode and message are
		/// thrown in place of error 1004 and Msg.
		/// </summary>
		protected internal virtual void ConstraintError(TEDBConstraint Constraint, [In] string Msg)
		{
			if (string.IsNullOrEmpty(Constraint.ErrorMessage))
			{
				int ErrorCode = 1004;
				string[] ErrorArgs = new string[]{Constraint.ConstraintTypeName, Constraint.Name, FTable.TypeName, FTable.Name, Msg};
				throw new EEDBException(ErrorCode, edbstring.FormatString("The %s %s for the %s %s has been violated (%s)", ErrorArgs));
			}
			else
				throw new EEDBException(Constraint.ErrorCode, Constraint.ErrorMessage);
		}

		/// <summary>
		/// Unlike ConstraintError, this ignores any custom message and always throws 1005.
		/// ConstraintRowUnlockError below does the same with 1006.
		/// </summary>
		protected internal void ConstraintRowLockError(TEDBConstraint Constraint, [In] string Msg)
		{
			int ErrorCode = 1005;
			string[] ErrorArgs = new string[]{Constraint.ConstraintTypeName, Constraint.Name, FTable.TypeName, FTable.Name, Msg};
			throw new EEDBException(ErrorCode, edbstring.FormatString("The %s %s for the %s %s has been violated (%s)", ErrorArgs));
		}

		protected internal void ConstraintRowUnlockError(TEDBConstraint Constraint, [In] string Msg)
		{
			int ErrorCode = 1006;
			string[] ErrorArgs = new string[]{Constraint.ConstraintTypeName, Constraint.Name, FTable.TypeName, FTable.Name, Msg};
			throw new EEDBException(ErrorCode, edbstring.FormatString("The %s %s for the %s %s has been violated (%s)", ErrorArgs));
		}

		/// <summary>
		/// Hidden constraints are never checked. Primary, unique and check constraints do nothing
		/// when DelayedCheck is true. A foreign key is still checked in that case, which is how
		/// CheckTableConstraints resolves checks that were deferred during maintenance.
		/// </summary>
		protected internal void CheckConstraint(TEDBConstraint Constraint, TEDBRowValues RowValues, int RowNumber, TEDBTableOperation OperationType, bool DelayedCheck = false)
		{
			if (!Constraint.Hidden)
			{
				int IndexNumber = 0;
				TEDBTableManager ConstraintTableManager = default(TEDBTableManager);
				int ConstraintRowNumber = 0;
				TEDBSourceConstraint SourceConstraint = default(TEDBSourceConstraint);
				int j = 0;
				int LastSourceConstraint = 0;
				TEDBEvaluatorContext SavedContext = default(TEDBEvaluatorContext);
				TEDBLocalExprEvaluator ConstraintEvaluator = default(TEDBLocalExprEvaluator);
				int ConstraintType = Constraint.ConstraintType;
				if ((ConstraintType == ConstraintTypePrimaryKey) || (ConstraintType == ConstraintTypeUniqueKey))
				{
					if (!DelayedCheck)
					{
						IndexNumber = Constraint.EnforcingIndex.Position;
						// Insert, verify, and an update that changes this index's key columns load
						// the new key into FKeyValues[IndexNumber] without a RowID. A verify
						// passes the row's own RowNumber to SearchConstraintKey, while insert and
						// update pass 0.
						if ((OperationType == TEDBTableOperation.toInsertRow) || (OperationType == TEDBTableOperation.toVerifyRow) || ((OperationType == TEDBTableOperation.toUpdateRow) && KeyValuesModified(RowValues, IndexNumber)))
						{
							SetKeyValues(RowValues, IndexNumber, false);
							switch (Constraint.ConstraintType)
							{
								case ConstraintTypePrimaryKey:
									// A primary key rejects the row when KeyValuesNull reports
									// null. A unique key skips the duplicate search only when
									// AllKeyValuesNull is true, so a partly null unique key is
									// still searched.
									if (!KeyValuesNull(IndexNumber))
									{
										if (OperationType == TEDBTableOperation.toVerifyRow)
										{
											if (SearchConstraintKey(FKeyValues[IndexNumber], IndexNumber, RowNumber))
											{
												ConstraintError(Constraint, edbstring.FormatString("Duplicate key %s found", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber])}));
											}
										}
										else if (SearchConstraintKey(FKeyValues[IndexNumber], IndexNumber, 0))
										{
											ConstraintError(Constraint, edbstring.FormatString("Duplicate key %s found", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber])}));
										}
									}
									else
										ConstraintError(Constraint, "NULL values are not allowed in a primary key");
									break;
								case ConstraintTypeUniqueKey:
									if (!AllKeyValuesNull(IndexNumber))
									{
										if (OperationType == TEDBTableOperation.toVerifyRow)
										{
											if (SearchConstraintKey(FKeyValues[IndexNumber], IndexNumber, RowNumber))
											{
												ConstraintError(Constraint, edbstring.FormatString("Duplicate key %s found", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber])}));
											}
										}
										else if (SearchConstraintKey(FKeyValues[IndexNumber], IndexNumber, 0))
										{
											ConstraintError(Constraint, edbstring.FormatString("Duplicate key %s found", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber])}));
										}
									}
									break;
							}
						}
						// A delete, or an update that changes the key, reloads the buffer from the
						// navigator's current row, so the old key is used. Every foreign key that
						// refers to that key is then checked in turn.
						if ((OperationType == TEDBTableOperation.toDeleteRow) || ((OperationType == TEDBTableOperation.toUpdateRow) && KeyValuesModified(RowValues, IndexNumber)))
						{
							SetKeyValues(FRowsetNavigator.RowValues, IndexNumber, false);
							j = 0;
							LastSourceConstraint = Constraint.SourceConstraints.Count - 1;
							if (j <= LastSourceConstraint)
							{
								do
								{
									SourceConstraint = Constraint.SourceConstraints[j];
									ConstraintTableManager = GetConstraintTableManager(SourceConstraint.SourceTable);
                                    // For a self-referencing table, the foreign key index's buffer
                                    // is filled from the new row values. An update fails when
                                    // CompareConstraintKey matches, and either operation fails
                                    // when SearchConstraintKey finds the key in the foreign key
                                    // index.
                                    if (object.Equals(ConstraintTableManager, this))
									{
										ConstraintRowNumber = SourceConstraint.SourceTableConstraint.EnforcingIndex.Position;
										SetKeyValues(RowValues, ConstraintRowNumber, false);
										if (((OperationType == TEDBTableOperation.toUpdateRow) && ConstraintTableManager.CompareConstraintKey(FKeyValues[IndexNumber], ConstraintRowNumber)) || (ConstraintTableManager.SearchConstraintKey(FKeyValues[IndexNumber], ConstraintRowNumber, RowNumber)))
										{
											// The error is raised through the referring table's
											// manager and its constraint, so that constraint's
											// custom message, if any, is the one shown.
											ConstraintTableManager.ConstraintError(SourceConstraint.SourceTableConstraint, edbstring.FormatString("Foreign keys exist which refer to the primary or unique key %s in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Table.TypeName, Table.Name}));
										}
									}
									else
									{
										// A referring table held by another manager must be open,
										// or error 402 is thrown. CheckForChanges is followed by a
										// read-lock release in the finally, even when the search
										// or the error throws.
										if (!ConstraintTableManager.Opened)
											ConstraintTableError(ConstraintTableManager.Table);
										ConstraintTableManager.CheckForChanges(false);
										try
										{
											ConstraintRowNumber = SourceConstraint.SourceTableConstraint.EnforcingIndex.Position;
											if (ConstraintTableManager.SearchConstraintKey(FKeyValues[IndexNumber], ConstraintRowNumber, 0))
											{
												ConstraintTableManager.ConstraintError(SourceConstraint.SourceTableConstraint, edbstring.FormatString("Foreign keys exist which refer to the primary or unique key %s in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Table.TypeName, Table.Name}));
											}
										}
										finally
										{
											ConstraintTableManager.UnlockObject(TEDBLockType.ltRead);
										}
									}
									
									j++;
								}
								while ( j <= LastSourceConstraint);
							}
						}
					}
				}
				else if (ConstraintType == ConstraintTypeForeignKey)
				{
					IndexNumber = Constraint.EnforcingIndex.Position;
					if ((OperationType == TEDBTableOperation.toInsertRow) || ((OperationType == TEDBTableOperation.toUpdateRow) && KeyValuesModified(RowValues, IndexNumber)))
					{
						// When the target table is in maintenance, the check is not done now;
						// DelayedConstraintCheck is set instead. A later call with DelayedCheck
						// true skips this branch and performs the lookup.
						if (Constraint.TargetTable.Maintenance && !DelayedCheck)
						{
							FTable.DelayedConstraintCheck = true;
						}
						else
						{
							SetKeyValues(RowValues, IndexNumber, false);
							// When KeyValuesNull reports null, no parent lookup is made and the
							// row passes.
							if (!KeyValuesNull(IndexNumber))
							{
								ConstraintTableManager = GetConstraintTableManager(Constraint.TargetTable);
								if (object.Equals(ConstraintTableManager, this))
								{
									ConstraintRowNumber = Constraint.TargetTableConstraint.EnforcingIndex.Position;
									SetKeyValues(RowValues, ConstraintRowNumber, false);
									// A self-referencing row whose foreign key equals its own
									// target key, compared with Compare returning 0, needs no
									// lookup. Otherwise the key must exist in the target index.
									if (FKeyValues[IndexNumber].Compare(FKeyValues[ConstraintRowNumber], 0, false) != 0)
									{
										if (!ConstraintTableManager.SearchConstraintKey(FKeyValues[IndexNumber], ConstraintRowNumber, 0))
										{
											ConstraintError(Constraint, edbstring.FormatString("The foreign key %s does not match any existing primary or unique key in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name}));
										}
										else if (!ConstraintTableManager.LockConstraintRow(ConstraintRowNumber))
										{
											ConstraintRowLockError(Constraint, edbstring.FormatString("Cannot lock the matching primary or unique key %s in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name}));
										}
									}
								}
								else
								{
									if (!ConstraintTableManager.Opened)
										ConstraintTableError(ConstraintTableManager.Table);
									ConstraintTableManager.CheckForChanges(false);
									try
									{
										ConstraintRowNumber = Constraint.TargetTableConstraint.EnforcingIndex.Position;
										if (!ConstraintTableManager.SearchConstraintKey(FKeyValues[IndexNumber], ConstraintRowNumber, 0))
										{
											ConstraintError(Constraint, edbstring.FormatString("The foreign key %s does not match any existing primary or unique key in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name}));
										}
										else if (!ConstraintTableManager.LockConstraintRow(ConstraintRowNumber))
										{
											ConstraintRowLockError(Constraint, edbstring.FormatString("Cannot lock the matching primary or unique key %s in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name}));
										}
									}
									finally
									{
										ConstraintTableManager.UnlockObject(TEDBLockType.ltRead);
									}
								}
							}
						}
					}
				}
				else if (ConstraintType == ConstraintTypeCheck)
				{
					// The expression is evaluated in a fresh evaluator context holding the row
					// values, and the saved context is restored in the finally. Only a non-null
					// False fails; a NULL result passes, as True does.
					if (!DelayedCheck)
					{
						ConstraintEvaluator = Evaluator;
						SavedContext = ConstraintEvaluator.NewContext(Context);
						try
						{
							ConstraintEvaluator.Context.CurrentRowValues = RowValues;
							ConstraintEvaluator.Evaluate(Constraint.CheckExpr.Tokens);
							if (!(Constraint.CheckExpr.Tokens.Value.Null || Constraint.CheckExpr.Tokens.Value.AsBoolean))
							{
								ConstraintError(Constraint, "Check expression evaluated to False");
							}
						}
						finally
						{
							ConstraintEvaluator.RestoreContext(SavedContext);
						}
					}
				}
			}
		}

		/// <summary>
		/// Required columns are checked first, then every constraint in list order, and the first
		/// failure throws. On any exception, UnlockConstraints releases constraint row locks taken
		/// by earlier checks before rethrowing. On success those locks are kept.
		/// </summary>
		protected internal void CheckConstraints(TEDBRowValues RowValues, int RowNumber, TEDBTableOperation OperationType, bool DelayedCheck = false)
		{
			try
			{
				int i = 0;
				TEDBBaseTable CurrentTable = FTable;
				if (CurrentTable.Columns.HasRequiredColumns)
				{
					i = 0;
					int LastRequiredColumn = CurrentTable.Columns.RequiredColumns.Count - 1;
					if (i <= LastRequiredColumn)
					{
						do
						{
							if (RowValues.Items[CurrentTable.Columns.RequiredColumns[i].Position].Null)
							{
								RequiredColumnError(CurrentTable.Columns.RequiredColumns[i]);
							}
							
							i++;
						}
						while ( i <= LastRequiredColumn);
					}
				}
				i = 0;
				int LastConstraint = CurrentTable.Constraints.Count - 1;
				if (i <= LastConstraint)
				{
					do
					{
						CheckConstraint(CurrentTable.Constraints[i], RowValues, RowNumber, OperationType, DelayedCheck);
						
						i++;
					}
					while ( i <= LastConstraint);
				}
			}
			catch
			{
				UnlockConstraints();
				throw;
			}
		}

		/// <summary>
		/// Scans rows 1 to LastNumber, skipping unused rows, and checks each with DelayedCheck
		/// true. Constraint locks are released after every row. The status line is updated except
		/// for deletes. An empty table returns true without checking anything.
		/// </summary>
		protected internal bool CheckTableConstraints(TEDBTableOperation OperationType, [In] string StatusString, [In] string RowErrorString)
		{
			bool Result = false;
			int RowNumber = 0;
			TEDBRowsetRow Row = default(TEDBRowsetRow);
			int pk = 0;
			TEDBLocalSessionManager LocalSessionManager = DatabaseManager.SessionManager;
			if (OperationType != TEDBTableOperation.toDeleteRow)
			{
				LocalSessionManager.AlterStatus(StatusMessageInformation, FTable, StatusString);
			}
			LocalSessionManager.StartProgress();
			try
			{
				TEDBBaseTable CurrentTable = FTable;
				TEDBRowsetRowValues TempRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, CurrentTable.Columns, true);
				try
				{
					Result = true;
					RowNumber = 1;
					while (Result && RowNumber <= FRowsetManager.LastNumber)
					{
						// Each row fetched here goes back through PutRow in the finally, whether
						// or not its check fails.
						Row = FRowsetManager.GetRow(RowNumber, true, 1, FRowsetManager.MaxReadAheadBuffers);
						try
						{
							try
							{
								if (Row.Status != RowStatusUnused)
								{
									TempRowValues.Row = Row;
									CheckConstraints(TempRowValues, RowNumber, OperationType, true);
									UnlockConstraints();
								}
							}
							catch (Exception E)
							{
								// On a failing row, the primary key with its RowID is loaded into
								// FKeyValues. RowErrorString is formatted with the key text and
								// the exception message, logged, and the exception is rethrown,
								// which ends the scan.
								pk = CurrentTable.Indexes.GetIndexNumberForType(IndexTypePrimaryKey);
								SetKeyValues(TempRowValues, pk, true);
								LocalSessionManager = DatabaseManager.SessionManager;
								LocalSessionManager.LogMessage(edbstring.FormatString(RowErrorString, new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[pk]), E.Message}));
								throw;
							}
						}
						finally
						{
							FRowsetManager.PutRow(Row);
						}
						LocalSessionManager = DatabaseManager.SessionManager;
						// The percentage passed is RowNumber / LastNumber * 100, rounded with
						// Math.Round. For example, row 3 of 8 gives 37.5, which rounds to 38. If
						// CheckProgressInterval returns false, the loop stops and the method
						// returns false.
						Result = LocalSessionManager.CheckProgressInterval((int) System.Math.Round((double) RowNumber / FRowsetManager.LastNumber * 100));
						RowNumber = RowNumber + 1;
					}
				}
				finally
				{
					FreeAndNilObject(ref TempRowValues);
				}
			}
			finally
			{
				DatabaseManager.SessionManager.EndProgress();
			}
			return Result;
		}

		/// <summary>
		/// Same check as the required-column part of CheckConstraints, but column positions come
		/// from the new table definition. The row values must therefore be laid out for NewTable.
		/// </summary>
		protected internal void CheckAlteredRequiredColumns(TEDBBaseTable NewTable, TEDBRowValues RowValues)
		{
			if (NewTable.Columns.HasRequiredColumns)
			{
				int i = 0;
				int LastRequiredColumn = NewTable.Columns.RequiredColumns.Count - 1;
				if (i <= LastRequiredColumn)
				{
					do
					{
						if (RowValues.Items[NewTable.Columns.RequiredColumns[i].Position].Null)
						{
							RequiredColumnError(NewTable.Columns.RequiredColumns[i]);
						}
						
						i++;
					}
					while ( i <= LastRequiredColumn);
				}
			}
		}

		/// <summary>
		/// Runs only when the alter state says constraints were altered and a check constraint was
		/// added or altered. Every visible check constraint of NewTable is then evaluated against
		/// the row. Unlike CheckConstraint, Initialize is called on the tokens before Evaluate.
		/// </summary>
		protected internal void CheckAlteredNonKeyConstraints(TEDBBaseTable NewTable, TEDBRowValues RowValues)
		{
			int i = 0;
			TEDBConstraint Constraint = default(TEDBConstraint);
			int LastConstraint = 0;
			TEDBEvaluatorContext SavedContext = default(TEDBEvaluatorContext);
			TEDBLocalExprEvaluator ConstraintEvaluator = default(TEDBLocalExprEvaluator);
			if ((NewTable.AlterState & TEDBAlterStates.asConstraintsAltered) != 0)
			{
				if (((NewTable.AlterState & TEDBAlterStates.asCheckConstraintAdded) != 0) || ((NewTable.AlterState & TEDBAlterStates.asCheckConstraintAltered) != 0))
				{
					LastConstraint = NewTable.Constraints.Count - 1;
					if (i <= LastConstraint)
					{
						do
						{
							Constraint = NewTable.Constraints[i];
							if (!Constraint.Hidden && Constraint.ConstraintType == ConstraintTypeCheck)
							{
								ConstraintEvaluator = Evaluator;
								SavedContext = ConstraintEvaluator.NewContext(Context);
								try
								{
									ConstraintEvaluator.Context.CurrentRowValues = RowValues;
									ConstraintEvaluator.Initialize(Constraint.CheckExpr.Tokens);
									ConstraintEvaluator.Evaluate(Constraint.CheckExpr.Tokens);
									if (!(Constraint.CheckExpr.Tokens.Value.Null || Constraint.CheckExpr.Tokens.Value.AsBoolean))
									{
										ConstraintError(NewTable.Constraints[i], "Check expression evaluated to False");
									}
								}
								finally
								{
									ConstraintEvaluator.RestoreContext(SavedContext);
								}
							}
							
							i++;
						}
						while ( i <= LastConstraint);
					}
				}
			}
		}

		/// <summary>
		/// The flag that GotoNumber returns through its ref parameter is discarded; only its
		/// boolean result is passed on.
		/// </summary>
		protected internal bool GotoRowNumber(int RowNumber)
		{
			bool Result = false;
			bool Dummy = false;
			Result = FRowsetNavigator.GotoNumber(RowNumber, 0, ref Dummy);
			return Result;
		}

		/// <summary>
		/// A row number above LastNumber returns false without reading anything. Otherwise the row
		/// is copied into ExistingRow, and the fetched buffer is always handed back through PutRow.
		/// </summary>
		protected internal bool GetRowByNumber(int RowNumber, TEDBRowsetRow ExistingRow)
		{
			bool Result = false;
			TEDBRowsetRow Row = default(TEDBRowsetRow);
			bool Dummy = false;
			if (RowNumber <= FRowsetManager.LastNumber)
			{
				Row = FRowsetManager.GetRow(RowNumber, false, 0, 1, ref Dummy);
				try
				{
					ExistingRow.Assign(Row);
				}
				finally
				{
					FRowsetManager.PutRow(Row);
				}
				Result = true;
			}
			return Result;
		}

		/// <summary>
		/// Clears FKeyValues[IndexNumber] and refills it in index-column order from RowValues,
		/// using each column's source position. For example, an index on the columns at positions 3
		/// and 1 yields Items[3] followed by Items[1]. The buffer is shared, so any earlier key for
		/// this index is lost.
		/// </summary>
		protected internal void SetKeyValues(TEDBRowValues RowValues, int IndexNumber, bool IncludeRowID = true)
		{
			int i = 0;
			int LastIndexColumn = 0;
			TEDBIndex Index = FTable.Indexes[IndexNumber];
			FKeyValues[IndexNumber].DeleteAll();
			LastIndexColumn = Index.IndexColumns.Count - 1;
			if (i <= LastIndexColumn)
			{
				do
				{
					FKeyValues[IndexNumber].Add(RowValues.Items[Index.IndexColumns[i].SourceColumn.Position]);
					
					i++;
				}
				while ( i <= LastIndexColumn);
			}
			// RowID is taken from Items[0] only when IncludeRowID is set and the index type is 0,
			// 2 or 3. Otherwise it is set to 0.
			if (IncludeRowID && ((Index.IndexType == 0) || (Index.IndexType == 2) || (Index.IndexType == 3)))
			{
				FKeyValues[IndexNumber].RowID = RowValues.Items[0].AsInteger;
			}
			else
				FKeyValues[IndexNumber].RowID = 0;
		}
		#endregion
	}
}
