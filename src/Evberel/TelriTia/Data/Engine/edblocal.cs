/*
 * Holds the storage side of a table manager: it verifies, copies the headers of, empties and
 * prepares for writing the rowset, index, blob and published-update managers. It fills identity,
 * generated and default column values through the shared expression evaluator, and it finds and
 * locks constraint key rows in other tables. LogRowValues turns each row change of a published
 * table into a record: a publish ID list, an operation code, a timestamp, key columns and changed
 * columns. SaveUpdates and SaveUpdatesToStream copy those records out, and
 * ReadPublishedUpdateRecord reads one back into FPublishedUpdatesStream. That buffer holds one
 * update at a time: LoadNextUpdate fills it, GetNextUpdateTimestamp peeks at it, and LoadUpdate or
 * LoadUpdatesIntoTable apply it and clear it, between BeginLoadUpdates and EndLoadUpdates.
 */
using System;
using System.Data;
using Borland.Delphi;
using System.Drawing;
using System.Data.Odbc;
using System.Runtime.CompilerServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine {
public partial class TEDBTableManager : TEDBVirtualTableManager {
	
	/// <summary>
	/// Per-load scratch state handed by ref to FindPublishedUpdatesRow, so every field it sets stays
	/// visible to the caller after the call.
	/// </summary>
	internal struct ae {
	
		public int TempRowNumber;
	
		/// <summary>
		/// Operation code of the record being loaded, as LogRowValues writes it: 1 insert, 2
		/// update, 3 delete.
		/// </summary>
		public int TempOperationType;

		public int TempRowVersion;

		public TEDBTableOperation TempActualOperationType;
	
		/// <summary>
		/// Passed by ref to Insert, Update and Delete while a loaded update is applied.
		/// </summary>
		public int TempNewRowUpdateCounter;
	
		/// <summary>
		/// Copied from the IgnoreMissingUpdates argument of LoadPublishedUpdatesStream before the
		/// record is read.
		/// </summary>
		public bool IgnoreMissingUpdates;
	
		public bool TempFoundChanges;
	
		public DateTime TempPublishedPackageLastTimeStamp;
	}
	
	
	/// <summary>
	/// Only the rowset manager's Verify result is kept in result. A false result skips the index,
	/// blob and published-update checks and is what the method returns. FoundErrors is OR-ed in, so
	/// a true value passed in by the caller stays true.
	/// </summary>
	internal bool VerifyTableFileManagers(ref bool FoundErrors, bool RepairErrors = false) {
	bool result;
		bool ManagersFoundErrors;

		result = true;
		ManagersFoundErrors = false;
		
		// Verify Data
		result = FRowsetManager.Verify(ref ManagersFoundErrors, RepairErrors);
		// OR keeps earlier findings, e.g. FoundErrors true from the caller and no rowset errors
		// still gives true.
		FoundErrors = FoundErrors || ManagersFoundErrors;
	    
		// Verify Indexes
		if (result) {
			// The index, blob and published-update checks write straight into FoundErrors, and
			// their return values do not affect result.
			FIndexManager.Verify(ref FoundErrors, RepairErrors);
			FoundErrors = FoundErrors || ManagersFoundErrors;
		}
		
		// Verify Blobs
		if (result && FTable.Columns.HasBlobColumns) {
			FBlobManager.Verify(ref FoundErrors, RepairErrors);
			FoundErrors = FoundErrors || ManagersFoundErrors;
		}
		
		// Verify Published Updates
		if (result && FTable.IsPublished) {
			FPublishedUpdatesManager.Verify(ref FoundErrors, RepairErrors);
			FoundErrors = FoundErrors || ManagersFoundErrors;
		}
		
		return result;
	}
	
	/// <summary>
	/// Copies each manager header from SourceManager. The blob and published-update headers are
	/// copied only when this table has blob columns or is published, the same conditions
	/// StartWriting, Empty and the verify pass use.
	/// </summary>
	internal void CopyHeaders(TEDBTableManager SourceManager) {
		FRowsetManager.CopyHeader(SourceManager.FRowsetManager);
		FIndexManager.CopyHeader(SourceManager.FIndexManager);
		if (FTable.Columns.HasBlobColumns)
			FBlobManager.CopyHeader(SourceManager.FBlobManager);
		if (FTable.IsPublished)
			FPublishedUpdatesManager.CopyHeader(SourceManager.FPublishedUpdatesManager);
	}
	
	/// <summary>
	/// Inside a transaction (osInTransaction set) no manager is switched to writing, so the call
	/// does nothing there.
	/// </summary>
	internal void StartWriting() {
		if ((FTable.ObjectState & TEDBObjectStates.osInTransaction) == 0) {
			FRowsetManager.StartWriting();
			FIndexManager.StartWriting();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.StartWriting();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.StartWriting();
		}
	}
	
	/// <summary>
	/// Computes generated column values into RowValues using the evaluator with RowValues as its
	/// current row. The evaluator's previous context is restored even if an expression throws.
	/// </summary>
	internal void SetGenerated(TEDBRowValues RowValues, bool Inserting = false) {
	if (Table.Columns.HasGeneratedColumns) {
		TEDBLocalExprEvaluator Eval;
		TEDBEvaluatorContext Context;
		TEDBColumn Column;
		int i;
		int j;
		TEDBColumns XColumns;

		Eval = Evaluator;
		Context = Eval.NewContext(this.Context);
		try {
			Eval.Context.CurrentRowValues = RowValues;
			XColumns = Table.Columns;
			// Pascal-style loop: j is raised to Count so the do-while runs once per generated
			// column, and the if skips it when the list is empty.
			int Last = XColumns.GeneratedColumns.Count - 1;
			i = 0;
			j = Last;
			if (i <= j) {
				j++;
				do {
					Column = XColumns.GeneratedColumns[i];
					// During maintenance a column is recomputed only while rows are rebuilt and
					// only if it is new (OldPosition -1), so existing columns keep their stored
					// values.
					if ((!FTable.Maintenance) || (((FTable.AlterState & TEDBAlterStates.asRebuildRows) != 0) && (Column.OldPosition == -1))) {
						// A value is recomputed when inserting, when the expression references
						// functions, or when the generated column's own value is marked Modified;
						// otherwise the stored value stands.
						if (Inserting || Column.ReferencesFunctions || ((RowValues.Items[Column.Position] as TEDBRowValue)).Modified) {
							Eval.Evaluate(Column.GenerateExpr.Tokens);
							RowValues.Items[Column.Position].Assign(Column.GenerateExpr.Tokens.Value);
						}
					}
					i++;
				} while (i != j);
			}
		}
		finally {
			Eval.RestoreContext(Context);
		}
	}
	}
	
	/// <summary>
	/// Fills identity columns in RowValues from the rowset manager. Nothing is done while a cached
	/// table is loading its cache.
	/// </summary>
	internal void SetIdentity(TEDBRowValues RowValues) {
	if (Table.Columns.HasIdentityColumns) {
		if ((!Table.Cached) || (!Table.LoadingCache)) {
			TEDBColumn Column;
			int i;
			int j;
			TEDBColumns XColumns;

			XColumns = Table.Columns;
			int Last = XColumns.IdentityColumns.Count - 1;
			i = 0;
			j = Last;
			if (i <= j) {
				j++;
				do {
					Column = XColumns.IdentityColumns[i];
					// A DefaultIdentity column gets a value only when the row leaves it null; any
					// other identity column is always overwritten.
					if ((!Column.DefaultIdentity) || ((Column.DefaultIdentity) && (RowValues.Items[Column.Position].Null))) {
						if ((!FTable.Maintenance) || (((FTable.AlterState & TEDBAlterStates.asRebuildRows) != 0) && (Column.OldPosition == -1))) {
							// The value from GetLastValue is kept on the column as LastValue and
							// also written into the row as an integer.
							Column.LastValue = FRowsetManager.GetLastValue(Column.Position);
							RowValues.Items[Column.Position].AsInteger = Column.LastValue;
						}
					}
					i++;
				} while (i != j);
			}
		}
	}
	}
	
	/// <summary>
	/// Prepares every default expression with a fresh evaluator context and no current row.
	/// ResetDefaults is the counterpart that resets the same token lists.
	/// </summary>
	internal void InitializeDefaults() {
	if (Table.Columns.HasDefaultColumns) {
		TEDBLocalExprEvaluator Eval;
		TEDBEvaluatorContext Context;
		int i;
		int j;
		TEDBColumns XColumns;

		Eval = Evaluator;
		Context = Eval.NewContext(this.Context);
		try {
			// No current row is set, since defaults are prepared here rather than evaluated
			// against a row.
			Eval.Context.CurrentRowValues = null;
			XColumns = FTable.Columns;
			int First = 0;
			i = XColumns.DefaultColumns.Count - 1;
			j = First;
			if (i >= j) {
				i++;
				do {
					Eval.Initialize(XColumns.DefaultColumns[j].DefaultExpr.Tokens);
					j++;
				} while (j != i);
			}
		}
		finally {
			Eval.RestoreContext(Context);
		}
	}
	}
	
	/// <summary>
	/// Resets each default expression's tokens directly on Evaluator, without opening a new context
	/// as InitializeDefaults does.
	/// </summary>
	internal void ResetDefaults() {
	if (Table.Columns.HasDefaultColumns) {
		int i;
		int j;
		TEDBColumns XColumns;

		XColumns = FTable.Columns;
		int First = 0;
		i = XColumns.DefaultColumns.Count - 1;
		j = First;
		if (i >= j) {
			i++;
			do {
				Evaluator.Reset(XColumns.DefaultColumns[j].DefaultExpr.Tokens);
				j++;
			} while (j != i);
		}
	}
	}
	
	/// <summary>
	/// Same preparation as InitializeDefaults, applied to the generated column expressions that
	/// SetGenerated evaluates later.
	/// </summary>
	internal void InitializeGenerated() {
	if (Table.Columns.HasGeneratedColumns) {
		TEDBLocalExprEvaluator Eval;
		TEDBEvaluatorContext Context;
		int i;
		int j;
		TEDBColumns XColumns;

		Eval = Evaluator;
		Context = Eval.NewContext(this.Context);
		try {
			Eval.Context.CurrentRowValues = null;
			XColumns = FTable.Columns;
			int First = 0;
			i = XColumns.GeneratedColumns.Count - 1;
			j = First;
			if (i >= j) {
				i++;
				do {
					Eval.Initialize(XColumns.GeneratedColumns[j].GenerateExpr.Tokens);
					j++;
				} while (j != i);
			}
		}
		finally {
			Eval.RestoreContext(Context);
		}
	}
	}
	
	/// <summary>
	/// Counterpart of InitializeGenerated; resets each generated expression's tokens.
	/// </summary>
	internal void ResetGenerated() {
	if (Table.Columns.HasGeneratedColumns) {
		int i;
		int j;
		TEDBColumns XColumns;

		XColumns = FTable.Columns;
		int First = 0;
		i = XColumns.GeneratedColumns.Count - 1;
		j = First;
		if (i >= j) {
			i++;
			do {
				Evaluator.Reset(XColumns.GeneratedColumns[j].GenerateExpr.Tokens);
				j++;
			} while (j != i);
		}
	}
	}
	
	/// <summary>
	/// True when KeyValues equals the key buffer this manager holds for index IndexNumber
	/// (FKeyValues), compared from the first field.
	/// </summary>
	internal bool CompareConstraintKey(TEDBIndexKeyValues KeyValues, int IndexNumber) {
	bool result;
		result = KeyValues.Compare(FKeyValues[IndexNumber], 0, false) == 0;
		return result;
	}
	
	/// <summary>
	/// Searches index IndexNumber for KeyValues. ExistingRowNumber names a row that must not count
	/// as a match; 0 means no row is excluded.
	/// </summary>
	internal bool SearchConstraintKey(TEDBIndexKeyValues KeyValues, int IndexNumber, int ExistingRowNumber = 0) {
	bool result;
		TEDBIndexNavigator Navigator;
		bool Found = false;

		Navigator = FIndexNavigators[IndexNumber];
		result = Navigator.Search(KeyValues, 0, false, ref Found) == 0;
		// If the hit is the excluded row itself, the next index entry decides. For example, when
		// row 7 is updated and keeps its key K, the search lands on row 7; the result is true only
		// if the following entry also has key K.
		if (result && (ExistingRowNumber != 0) && (Navigator.RowNumber == ExistingRowNumber)) {
			result = false;
			if (Navigator.Next(ref Found) && Navigator.Key.Compare(KeyValues, 0, false) == 0)
				result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Locks the row the navigator of index IndexNumber points at, normally after
	/// SearchConstraintKey positioned it, and records it in FConstraintRowLocks. Returns false only
	/// when LockRow fails.
	/// </summary>
	internal bool LockConstraintRow(int IndexNumber) {
	bool result;
		TEDBIndexNavigator Navigator;

		result = true;
		// Under an exclusive or transaction table lock no row lock is taken and the result stays
		// true.
		if (((FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0) && ((FTable.LockState & TEDBLockStates.lsTransactionLocked) == 0)) {
			Navigator = FIndexNavigators[IndexNumber];
			if (!RowLocked(Navigator.RowNumber, true)) {
				result = LockRow(this, Navigator.RowNumber, true);
				// Recording the row lets UnlockAllConstraintRows release it later; a row that was
				// already locked is not recorded again.
				if (result)
					FConstraintRowLocks.Add(this, Navigator.RowNumber, false);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Releases every row recorded by LockConstraintRow. Returns false if any unlock failed, but it
	/// still tries the remaining rows.
	/// </summary>
	internal bool UnlockAllConstraintRows() {
	bool result;
		int Index;

		result = true;
		if ((FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0) {
			Index = 0;
			try {
				// FindNext advances Index to the next recorded row number, which UnlockRow then
				// takes.
				while (FConstraintRowLocks.FindNext(ref Index)) {
					if (!UnlockRow(Index))
						result = false;
				}
			}
			finally {
				// The record list is cleared even when an unlock throws, so no row is tried twice.
				FConstraintRowLocks.RemoveAll();
			}
		}
		return result;
	}
	
	internal TEDBTableManager GetConstraintTableManager(TEDBBaseTable ConstraintTable) {
	TEDBTableManager result;
		result = FDatabaseManager.TableManagers.Get(ConstraintTable, true) as TEDBTableManager;
		return result;
	}
	
	internal TEDBIndexKeyValues GetKeyValues(int IndexNumber) {
	TEDBIndexKeyValues result;
		result = FKeyValues[IndexNumber];
		return result;
	}
	
	/// <summary>
	/// For every foreign key constraint, releases the constraint row locks held on the target
	/// table's manager. A failed release raises ConstraintRowUnlockError with the target table's
	/// type and name filled into the message.
	/// </summary>
	internal void UnlockConstraints() {
		TEDBBaseTable Table;
		TEDBConstraint Constraint;
		TEDBTableManager TableManager;
		int i;
		int j;

		Table = FTable;
		int Last = Table.Constraints.Count - 1;
		i = 0;
		j = Last;
		if (i <= j) {
			j++;
			do {
				Constraint = Table.Constraints[i];
				if (Constraint.ConstraintType == TEDBConstraintType.ctForeignKey) {
					TableManager = GetConstraintTableManager(Constraint.TargetTable);
					if (!TableManager.UnlockAllConstraintRows())
						ConstraintRowUnlockError(Table.Constraints[i], edbstring.FormatString("Cannot unlock a primary or unique key %s in the %s %s", (new string[] { Constraint.TargetTable.TypeName, Constraint.TargetTable.Name })));
				}
				i++;
			} while (i != j);
		}
	}
	
	/// <summary>
	/// Sets up the constraint tables unless the table is maintaining or in a batch operation, then
	/// prepares each check constraint expression. Other constraint types have no expression here.
	/// </summary>
	internal void InitializeConstraints() {
		TEDBLocalExprEvaluator Eval;
		TEDBEvaluatorContext Context;
		TEDBBaseTable Table;
		int i;
		int j;

		Eval = Evaluator;
		Context = Eval.NewContext(this.Context);
		try {
			Eval.Context.CurrentRowValues = null;
			Table = FTable;
			if ((!Table.Maintaining) && (!Table.BatchOperation))
				Table.SetupConstraintTables();
			int First = 0;
			i = Table.Constraints.Count - 1;
			j = First;
			if (i >= j) {
				i++;
				do {
					if (Table.Constraints[j].ConstraintType == TEDBConstraintType.ctCheck)
						Eval.Initialize(Table.Constraints[j].CheckExpr.Tokens);
					j++;
				} while (j != i);
			}
		}
		finally {
			Eval.RestoreContext(Context);
		}
	}
	
	/// <summary>
	/// Counterpart of InitializeConstraints. Unlike the setup, ResetConstraintTables runs in every
	/// case.
	/// </summary>
	internal void ResetConstraints() {
		TEDBBaseTable Table;
		int i;
		int j;

		Table = FTable;
		Table.ResetConstraintTables();
		int First = 0;
		i = Table.Constraints.Count - 1;
		j = First;
		if (i >= j) {
			i++;
			do {
				if (Table.Constraints[j].ConstraintType == TEDBConstraintType.ctCheck)
					Evaluator.Reset(Table.Constraints[j].CheckExpr.Tokens);
				j++;
			} while (j != i);
		}
	}
	
	/// <summary>
	/// Builds one published-update record for a row change in FLoggedRowStream and writes it with
	/// the table's compression. The layout is: ID count and IDs ending with this table's PublishID,
	/// operation code, timestamp, for update and delete the primary key values before the change,
	/// and for insert and update the column values.
	/// </summary>
	internal void LogRowValues(int RowNumber, TEDBRowValues RowValues, TEDBTableOperation OperationType) {
		TEDBMemoryStream Stream;
		int Position;
		TEDBMemoryStream TempStream;
		int Count;
		TEDBRowValue RowValue;
		long TimeStamp;
		int i;

		try {
			// Write the source table information
			Stream = FLoggedRowStream;
			Stream.Position = 0;
			
			// While updates are being loaded, the incoming ID list is written ahead of this
			// table's own ID. LoadPublishedUpdatesStream skips any record whose list already holds
			// its table's ID.
			if (FTable.LoadingUpdates) {
				TEDBStringsList XStrings;
				int LastIndex;
				XStrings = FTable.UpdatePublishIDs;
				// Count is one more than the incoming list because this table's PublishID follows
				// it; outside a load the count is 1.
				Stream.WriteInteger(XStrings.Count + 1);
				int FirstIndex = 0;
				LastIndex = XStrings.Count - 1;
				i = FirstIndex;
				if (i <= LastIndex) {
					LastIndex++;
					do {
						Stream.WriteString(XStrings.Strings[i], 0, false, 0);
						i++;
					} while (i != LastIndex);
				}
			}
			else Stream.WriteInteger(1);
			Stream.WriteString(FTable.PublishID, 0, false, 0);
			
			// Write the operation type
			if (OperationType == TEDBTableOperation.toInsertRow)
				Stream.WriteInteger(1);
			else if (OperationType == TEDBTableOperation.toUpdateRow)
				Stream.WriteInteger(2);
			else if (OperationType == TEDBTableOperation.toDeleteRow)
				Stream.WriteInteger(3);
				
			// Write the timestamp
			TimeStamp = DatabaseManager.SessionManager.EngineManager.GetNextTimeStamp();
			// The timestamp is also stored as LastTimeStamp on the published-updates manager
			// before it is written.
			PublishedUpdatesManager().LastTimeStamp = TimeStamp;
			Stream.WriteLargeInt(TimeStamp);
			
			// Write the key being used for the operation
			if ((OperationType >= TEDBTableOperation.toUpdateRow) && (OperationType <= TEDBTableOperation.toDeleteRow)) {
				Position = FTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
				// The key is read from the backup copy of the row so the logged values are those
				// before the change; PutRow returns the row in the finally.
				FLoggedRow = GetRow(RowNumber, TEDBRowsetGetOptions.roBackup);
				try {
					FLoggedRowValues.Row = FLoggedRow;
					TEDBIndex Index = FTable.Indexes[Position];
					
					TempStream = FLoggedRowStream;
					TempStream.WriteInteger(Index.IndexColumns.Count);
					
					int FirstKey = 0;
					int LastKey = Index.IndexColumns.Count - 1;
					i = FirstKey;
					if (i <= LastKey) {
						LastKey++;
						do {
							RowValue = FLoggedRowValues.Items[Index.IndexColumns[i].SourceColumn.Position] as TEDBRowValue;
							// Write the key value as it was before this change occurred
							TempStream = FLoggedRowStream;
							TempStream.WriteString(RowValue.Column.Name, 0, false, 0);
							TempStream.WriteInteger(RowValue.Column.DataType);
							TempStream.WriteInteger(RowValue.Column.SubType);
							RowValue.Save(FLoggedRowStream);
							i++;
						} while (i != LastKey);
					}
				}
				finally {
					PutRow(FLoggedRow);
				}
			}

			// Write the rows values to the modified columns
			if (OperationType != TEDBTableOperation.toDeleteRow) {
				Count = 0;
				
				TempStream = FLoggedRowStream;
				// A zero count is written first and the position kept, so the real count can be
				// written over it once the columns are known.
				Position = TempStream.Position;

				TempStream.WriteInteger(Count);
				
				switch (FTable.PublishType) {
					
					// PublishType 0 logs only non-hidden columns marked Modified; 1 logs every
					// non-hidden column; any other value leaves the count at 0.
					case 0:
						int FirstModified = 0;
						int LastModified = RowValues.Count - 1;
						i = FirstModified;
						if (i <= LastModified) {
							LastModified++;
							do {
								RowValue = RowValues.Items[i] as TEDBRowValue;
								if ((!RowValue.Column.Hidden) && (RowValue.Modified)) {
									TempStream = FLoggedRowStream;
									TempStream.WriteString(RowValue.Column.Name, 0, false, 0);
									TempStream.WriteInteger(RowValue.Column.DataType);
									TempStream.WriteInteger(RowValue.Column.SubType);
									RowValue.Save(FLoggedRowStream);
									Count++;
								}
								i++;
							} while (i != LastModified);
						}
						break;
						
					case 1:
						int FirstColumn = 0;
						int LastColumn = RowValues.Count - 1;
						i = FirstColumn;
						if (i <= LastColumn) {
							LastColumn++;
							do {
								RowValue = RowValues.Items[i] as TEDBRowValue;
								if (!RowValue.Column.Hidden) {
									TempStream = FLoggedRowStream;
									TempStream.WriteString(RowValue.Column.Name, 0, false, 0);
									TempStream.WriteInteger(RowValue.Column.DataType);
									TempStream.WriteInteger(RowValue.Column.SubType);
									RowValue.Save(FLoggedRowStream);
									Count++;
								}
								i++;
							} while (i != LastColumn);
						}
						break;

					default: break;
				}
				
				// Goes back to overwrite the placeholder with Count, then returns to the end of
				// the stream so the record ends after the last column.
				TempStream = FLoggedRowStream;
				TempStream.Position = Position;
				TempStream.WriteInteger(Count);
				TempStream.Position = (int)TempStream.Size;
			}

			// Write to the updates file
			WritePublishedUpdatesStream(FLoggedRowStream, FTable.PublishCompression);
			
		} finally {
			// The shared stream is emptied even when writing fails, so the next call starts from
			// an empty buffer.
			FLoggedRowStream.Size = 0;
		}
	}

	
	/// <summary>
	/// Loads the table from the configuration when needed. It applies only to non-temporary tables
	/// in the config database's default schema, and it returns true only when LoadConfigTable ran.
	/// </summary>
	internal  bool CheckConfigLoad(bool ManualRefresh = false) {
	bool result;
		result = false;
		// Reentrancy guard: a nested call while a check is running returns false without doing
		// anything.
		if (!FCheckingConfigLoad) {
			FCheckingConfigLoad = true;
			try {
				TEDBLocalSessionManager SessionManager;
				SessionManager = DatabaseManager.SessionManager;
				if ((FTable.Schema == SessionManager.Config.ConfigDatabase.Catalog.DefaultSchema) && (!FTable.Temporary)) {
					// Because | binds tighter than &&, this reads TableLoaded &&
					// !NonCatalogTableLoad && (AlwaysLoadTable | ManualRefresh). The manager is
					// chosen by TableLoadClass: the log manager for the log event factory,
					// otherwise the config manager.
					if ((FTable.TableLoaded) && (!FTable.NonCatalogTableLoad) && (FTable.AlwaysLoadTable) | (ManualRefresh)) {
						if (FTable.TableLoadClass == TEDBLogEvents.ConfigObjectFactory.Instance) {
							TEDBLogManager LogManager;
							LogManager = SessionManager.LogManager;
							LogManager.BeginRead();
							LogManager.EndRead();
						} else {
							TEDBConfigManager ConfigManager;
							ConfigManager = SessionManager.ConfigManager;
							ConfigManager.BeginRead();
							ConfigManager.EndRead();
						}
					}
					// Because & binds tighter than ||, this reloads when the table is not loaded,
					// or when AlwaysLoadTable and ManualRefresh are both set. For example, a
					// loaded table with ManualRefresh false returns false.
					if ((!FTable.TableLoaded) || (FTable.AlwaysLoadTable) & (ManualRefresh)) {
						SessionManager.LoadConfigTable(this);
						result = true;
					}
				}
			} finally {
				FCheckingConfigLoad = false;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Same pattern as CheckConfigLoad for tables of the information schema, using the catalog
	/// manager and LoadInformationTable.
	/// </summary>
	internal  bool CheckInformationLoad(bool ManualRefresh = false) {
	bool result;
		result = false;
		if (!FCheckingInformationLoad) {
			FCheckingInformationLoad = true;
			try {
				TEDBLocalDatabaseManager DatabaseManager;
				DatabaseManager = this.DatabaseManager;
				if (FTable.Schema == DatabaseManager.Catalog.InformationSchema) {
					if ((FTable.TableLoaded) && (!FTable.NonCatalogTableLoad) && (FTable.AlwaysLoadTable) | (ManualRefresh)) {
						TEDBCatalogManager CatalogManager;
						CatalogManager = DatabaseManager.CatalogManager;
						CatalogManager.BeginRead();
						CatalogManager.EndRead();
					}
					if ((!FTable.TableLoaded) || (FTable.AlwaysLoadTable) & (ManualRefresh)) {
						DatabaseManager.LoadInformationTable(this);
						result = true;
					}
				}
			} finally {
				FCheckingInformationLoad = false;
			}
		}
		return result;
	}
	
	
	/// <summary>
	/// Set between BeginLoadUpdates and EndLoadUpdates when the load triggers must not run.
	/// </summary>
	internal bool FLoadUpdatesNoTriggers;
	
	/// <summary>
	/// Reads the published update record that starts at or after BlockNumber into
	/// FPublishedUpdatesStream and moves BlockNumber past it. Returns false when there is none.
	/// </summary>
	internal bool ReadNextPublishedUpdate(ref int BlockNumber) {
		// Block numbers run up to LastNumber of the published-updates manager; each block is
		// fetched only to read its type and is returned in the finally.
		while (BlockNumber <= FPublishedUpdatesManager.LastNumber) {
			int BlockType;
			TEDBPublishedUpdatesBlock Block = FPublishedUpdatesManager.GetBlock(BlockNumber, false, 1);
			try {
				BlockType = Block.BlockType;
			} finally {
				FPublishedUpdatesManager.PutBlock(Block);
			}
			// Only a start block (type 1) begins a record; the blocks that continue it are
			// skipped by ReadPublishedUpdatesStream.
			if (BlockType == 1) {
				// The buffer is emptied before the record is read; decompression is requested when
				// PublishCompression is above 0.
				FPublishedUpdatesStream.Size = 0;
				ReadPublishedUpdatesStream(ref BlockNumber, FPublishedUpdatesStream, FTable.PublishCompression > 0);
				return true;
			}
			BlockNumber++;
		}
		return false;
	}
	
	/// <summary>
	/// Writes FPublishedUpdatesStream to Target as a record: its size, then its bytes,
	/// compressed with Compression when that is above 0. Returns the bytes written.
	/// </summary>
	internal int WritePublishedUpdateRecord(TEDBStream Target, int Compression) {
		TEDBMemoryStream Source = FPublishedUpdatesStream;
		// Compressing into FPublishedUpdatesCompressStream leaves FPublishedUpdatesStream
		// unchanged for GetNextUpdateTimestamp and later calls.
		if (Compression > 0) {
			TEDBCompressionManager CM = DatabaseManager.SessionManager.CompressionManager;
			CM.CompressionLevel = Compression;
			FPublishedUpdatesCompressStream.Size = 0;
			Source.Position = 0;
			CM.Compress(Source, FPublishedUpdatesCompressStream);
			Source = FPublishedUpdatesCompressStream;
		}
		try {
			// The record is a 4-byte size followed by that many bytes. A short write of either
			// part raises SaveUpdatesWriteError.
			int RecordSize = (int)Source.Size;
			Source.Position = 0;
			if ((Target.WriteInteger(RecordSize) != 4) || (Source.CopyToStream(Target, RecordSize) != RecordSize))
				SaveUpdatesWriteError();
			// For example, a 100-byte body adds 104 bytes to the target.
			return 4 + RecordSize;
		} finally {
			FPublishedUpdatesCompressStream.Size = 0;
		}
	}
	
	/// <summary>
	/// Reads a record written by WritePublishedUpdateRecord from Source into
	/// FPublishedUpdatesStream. Returns the bytes read.
	/// </summary>
	internal int ReadPublishedUpdateRecord(TEDBStream Source, int Compression) {
		int RecordSize = 0;
		// A negative size or a short read of the size raises LoadUpdatesReadError.
		if (Source.ReadInteger(ref RecordSize) != 4 || RecordSize < 0)
			LoadUpdatesReadError();
		// Compressed bodies go to the compress stream first and are then unpacked into
		// FPublishedUpdatesStream; uncompressed ones go straight there.
		TEDBMemoryStream Target = (Compression > 0) ? FPublishedUpdatesCompressStream : FPublishedUpdatesStream;
		try {
			Target.Size = 0;
			if (Target.LoadFromStream(Source, RecordSize) != RecordSize)
				LoadUpdatesReadError();
			Target.Position = 0;
			if (Compression > 0) {
				FPublishedUpdatesStream.Size = 0;
				DatabaseManager.SessionManager.CompressionManager.Decompress(Target, FPublishedUpdatesStream);
			}
			// The position is reset to 0 so the record can be parsed from its start, first the ID
			// count.
			FPublishedUpdatesStream.Position = 0;
		} finally {
			FPublishedUpdatesCompressStream.Size = 0;
		}
		return 4 + RecordSize;
	}
	
	/// <summary>
	/// Writes every published update of the table to TargetFileStream, as records compressed
	/// with UpdatesCompression. CurrentTimeStamp is raised to the newest update's timestamp.
	/// Returns false when the progress check asked to stop.
	/// </summary>
	public bool SaveUpdates(TEDBFileStream TargetFileStream, long TotalSize, ref long CurrentSize, ref long CurrentTimeStamp, int UpdatesCompression = 6) {
		bool result = true;
		if (!FTable.IsPublished)
			SaveUpdatesPublishError();
		// Frame carries the target file and a memory buffer that FlushTempBuffer moves into the
		// file; the buffer is freed in the finally.
		TEDBTableManager.ah Frame = new TEDBTableManager.ah();
		Frame.TargetFileStream = TargetFileStream;
		Frame.TempBufferStream = new TEDBMemoryStream(SessionManager.Settings.CharacterSet);
		try {
			int BlockNumber = 1;
			while (result && ReadNextPublishedUpdate(ref BlockNumber)) {
				long TimeStamp = GetNextUpdateTimestamp();
				if (TimeStamp > CurrentTimeStamp)
					CurrentTimeStamp = TimeStamp;
				// The records are gathered in the buffer and written to the file in blocks of
				// about 64 KB.
				CurrentSize += WritePublishedUpdateRecord(Frame.TempBufferStream, UpdatesCompression);
				if (Frame.TempBufferStream.Size >= 65536)
					FlushTempBuffer(this, ref Frame);
				// Progress is a percentage of TotalSize, e.g. 25000 of 100000 bytes gives 25. A
				// false answer from CheckProgressInterval ends the loop, and a TotalSize of 0
				// skips the check.
				if (TotalSize > 0)
					result = DatabaseManager.SessionManager.CheckProgressInterval((int)Math.Round((double)CurrentSize / (double)TotalSize * 100));
			}
			// Writes whatever remains in the buffer below the 64 KB mark, including after a stop
			// request.
			FlushTempBuffer(this, ref Frame);
		} finally {
			FPublishedUpdatesStream.Size = 0;
			object TempObject = Frame.TempBufferStream; edbcommon.FreeAndNil(ref TempObject); Frame.TempBufferStream = TempObject as TEDBMemoryStream;
		}
		return result;
	}
	
	/// <summary>
	/// Writes every published update of the table to TargetStream as uncompressed records. With
	/// WriteSize the byte count of the records is written in front of them.
	/// </summary>
	public void SaveUpdatesToStream(TEDBMemoryStream TargetStream, bool WriteSize = false) {
		// Each record adds 4 plus its body size to TotalSize, e.g. bodies of 50 and 70 bytes give
		// 128.
		int SizePosition = TargetStream.Position;
		int TotalSize = 0;
		if (WriteSize)
			TargetStream.WriteInteger(0);
		if (FTable.IsPublished) {
			try {
				int BlockNumber = 1;
				while (ReadNextPublishedUpdate(ref BlockNumber))
					TotalSize += WritePublishedUpdateRecord(TargetStream, 0);
			} finally {
				FPublishedUpdatesStream.Size = 0;
			}
		}
		// The zero placeholder is overwritten with TotalSize and the position moved back to the
		// end; an unpublished table gets a size of 0.
		if (WriteSize) {
			int EndPosition = TargetStream.Position;
			TargetStream.Position = SizePosition;
			TargetStream.WriteInteger(TotalSize);
			TargetStream.Position = EndPosition;
		}
	}
	
	/// <summary>
	/// Applies the records written by SaveUpdatesToStream, from the position of SourceStream to
	/// its end, to this table.
	/// </summary>
	public void LoadUpdatesFromStream(TEDBMemoryStream SourceStream, bool IgnoreMissingUpdates = false) {
		// A table without a primary key raises LoadUpdatesConstraintError before anything is read.
		// A size prefix written by SaveUpdatesToStream is not read here, so the stream must be
		// positioned after it.
		SetPublishedUpdatesIndexNumber();
		try {
			// Records are read and applied one at a time until no bytes remain; the buffer is
			// emptied at the end, even on error.
			while (SourceStream.Available > 0) {
				ReadPublishedUpdateRecord(SourceStream, 0);
				LoadPublishedUpdatesStream(IgnoreMissingUpdates);
			}
		} finally {
			FPublishedUpdatesStream.Size = 0;
		}
	}
	
	/// <summary>
	/// Removes every row of the table. Unless IgnoreConstraints is set, each row is first checked
	/// as a delete, so foreign keys that refer to a row stop the empty with an error.
	/// </summary>
	public override bool Empty(bool IgnoreConstraints = false) {
		bool FoundChanges = false;
		LockObject(TEDBLockType.ltTransaction);
		try {
			StartWriting();
			// Each row is checked as a delete, and the target-table row locks taken by the check
			// are released before the next row, so locks do not pile up over the whole table.
			if (!IgnoreConstraints && FRowsetNavigator.First(ref FoundChanges)) {
				do {
					CheckConstraints(FRowsetNavigator.RowValues, FRowsetNavigator.RowNumber, TEDBTableOperation.toDeleteRow, false);
					UnlockConstraints();
				} while (FRowsetNavigator.Next(ref FoundChanges));
			}
			FRowsetManager.Empty();
			FIndexManager.Empty();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Empty();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Empty();
			LockObject(TEDBLockType.ltWrite);
			try {
				// The write to disk is done only when the table is not exclusively locked, and it
				// happens under a write lock.
				if ((FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0)
					Write(DatabaseManager.SessionManager.FlushWrites);
			} finally {
				UnlockObject(TEDBLockType.ltWrite);
			}
		} finally {
			UnlockObject(TEDBLockType.ltTransaction);
		}
		return true;
	}
	
	/// <summary>
	/// Removes every published update of the table, for example once they were saved to an
	/// update file.
	/// </summary>
	public void EmptyUpdates() {
		// Only the published-updates manager is switched to writing and emptied; rows, indexes and
		// blobs stay as they are.
		if (FTable.IsPublished) {
			LockObject(TEDBLockType.ltTransaction);
			try {
				FPublishedUpdatesManager.StartWriting();
				FPublishedUpdatesManager.Empty();
				LockObject(TEDBLockType.ltWrite);
				try {
					if ((FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0)
						FPublishedUpdatesManager.Write(DatabaseManager.SessionManager.FlushWrites);
				} finally {
					UnlockObject(TEDBLockType.ltWrite);
				}
			} finally {
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
	}
	
	/// <summary>
	/// Starts loading updates from an update file; with NoTriggers the load triggers do not
	/// run. Each update is read with LoadNextUpdate and applied with LoadUpdate.
	/// </summary>
	public void BeginLoadUpdates(bool NoTriggers = false) {
		FLoadUpdatesNoTriggers = NoTriggers;
		FPublishedUpdatesStream.Size = 0;
		SetPublishedUpdatesIndexNumber();
	}
	
	/// <summary>
	/// Updates and deletes find their row by the primary key, so the table must have one.
	/// </summary>
	internal void SetPublishedUpdatesIndexNumber() {
		FPublishedUpdatesIndexNumber = FTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
		if (FPublishedUpdatesIndexNumber == -1)
			LoadUpdatesConstraintError();
	}
	
	public void EndLoadUpdates(bool NoTriggers = false) {
		// The NoTriggers argument is not read; triggers are turned back on and the buffer emptied.
		FLoadUpdatesNoTriggers = false;
		FPublishedUpdatesStream.Size = 0;
	}
	
	/// <summary>
	/// Reads the next update record of this table from the update file into the table's update
	/// buffer, and returns the bytes read; CurrentSize grows by them.
	/// </summary>
	public long LoadNextUpdate(TEDBFileStream SourceFileStream, long TotalSize, ref long CurrentSize, int Compression) {
		// The return value is the 4-byte size plus the record body, as ReadPublishedUpdateRecord
		// counts it.
		long result = ReadPublishedUpdateRecord(SourceFileStream, Compression);
		CurrentSize += result;
		return result;
	}
	
	/// <summary>
	/// The timestamp of the update read by LoadNextUpdate (or by ReadNextPublishedUpdate), which
	/// orders the updates of all tables; long.MaxValue when none is pending. The position of
	/// FPublishedUpdatesStream is left as it was.
	/// </summary>
	public long GetNextUpdateTimestamp() {
		long result = long.MaxValue;
		// The timestamp is found by skipping the ID count, each ID string and the operation code,
		// following the layout LogRowValues writes.
		if (FPublishedUpdatesStream.Size > 0) {
			int SavePosition = FPublishedUpdatesStream.Position;
			try {
				FPublishedUpdatesStream.Position = 0;
				string PublishID = null;
				int IDCount = FPublishedUpdatesStream.ReadInteger();
				for (int i = 0; i < IDCount; i++)
					FPublishedUpdatesStream.ReadString(ref PublishID, false, 0);
				FPublishedUpdatesStream.ReadInteger();
				result = FPublishedUpdatesStream.ReadLargeInt();
			} finally {
				FPublishedUpdatesStream.Position = SavePosition;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Applies the update read by LoadNextUpdate to this table.
	/// </summary>
	public void LoadUpdate(bool IgnoreMissingUpdates = false) {
		try {
			LoadPublishedUpdatesStream(IgnoreMissingUpdates);
		} finally {
			// Emptying the buffer makes GetNextUpdateTimestamp return long.MaxValue until
			// LoadNextUpdate reads the next record.
			FPublishedUpdatesStream.Size = 0;
		}
	}
	
	/// <summary>
	/// Adds the update read by LoadNextUpdate as a row of TargetTableManager's table, instead of
	/// applying it.
	/// </summary>
	public void LoadUpdatesIntoTable(TEDBTableManager TargetTableManager) {
		try {
			LoadPublishedUpdatesIntoTable(TargetTableManager);
		} finally {
			FPublishedUpdatesStream.Size = 0;
		}
	}

	/// <summary>
	/// Applies the record in FPublishedUpdatesStream as an insert, update or delete, with the load
	/// triggers unless FLoadUpdatesNoTriggers is set. A record whose ID list already contains this
	/// table's PublishID is skipped. LoadingUpdates stays set for the whole call and is cleared in
	/// the finally, including on the early returns.
	/// </summary>
	internal void LoadPublishedUpdatesStream(bool IgnoreMissingUpdates = false) {
		int i;
		int j;
		int UpdateCount;
		string UpdatePublishID = null;
		TEDBTableManager.ae local;
		int InsertRowNumber = 0;
		int InsertRowVersion = 0;
		bool Skipped;
	
		local = new TEDBTableManager.ae();
		local.IgnoreMissingUpdates = IgnoreMissingUpdates;
		
		// While LoadingUpdates is set, LogRowValues writes these incoming IDs followed by this
		// table's PublishID.
		FTable.LoadingUpdates = true;
		try {
			FPublishedUpdatesStream.Position = 0;
			FTable.UpdatePublishIDs.Clear();
			
			// Process to build the updatepublishids
			UpdateCount = FPublishedUpdatesStream.ReadInteger();
			
			int First = 0;
			j = UpdateCount - 1;
			i = First;
			// Counts j down from UpdateCount to 0, so exactly UpdateCount IDs are read; a count of
			// 0 or less reads none.
			if (j >= i) {
				j++;
				do {
					FPublishedUpdatesStream.ReadString(ref UpdatePublishID, false, 0);
					FTable.UpdatePublishIDs.Add(UpdatePublishID);
					j--;
				} while (j != 0);
			}
			
			if (FTable.UpdatePublishIDs.IndexOf(FTable.PublishID) == -1) {
				FPublishedUpdatesRow.Initialize();
				FPublishedUpdatesRowValues.Clear();
				
				local.TempOperationType = FPublishedUpdatesStream.ReadInteger();
				FPublishedUpdatesStream.ReadLargeInt();
				
				// After the operation code and timestamp, the next section is read into
				// FPublishedUpdatesRowValues: the column values for an insert, the old key values
				// for an update or delete.
				LoadPublishedUpdatesRowValues(this, FPublishedUpdatesRowValues);
				 
				// StartPosition marks the rest of the record, so every retry reads it again from
				// the same place.
				int StartPosition = FPublishedUpdatesStream.Position;
				
				bool Retry = true;
				Skipped = false;
				
				// Retry stays false unless an error load trigger sets it, so normally the switch
				// runs once.
				while (Retry)
				{
				Retry = false;
				FPublishedUpdatesStream.Position = StartPosition;
				
				switch (local.TempOperationType) {
					
					case 1: // Insert
						
						try {

							FPublishedUpdatesNewRow.Initialize();
							FPublishedUpdatesNewRowValues.Clear();

							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.BeforeLoadTriggers.Count > 0) {
								ExecuteBeforeTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toInsertRow, ref Skipped);
								if (Skipped)
									return;
							}

							int LastItem;
							TEDBRowsetRowValues XRow;
							XRow = FPublishedUpdatesNewRowValues;
							int FirstItem = 0;
							LastItem = XRow.Count - 1;
							i = FirstItem;
							if (i <= LastItem) {
								LastItem++;
								do {
									// The new row values are filled by copying each item from the
									// values read from the record, in column order.
									XRow.Items[i].Assign(FPublishedUpdatesRowValues.Items[i]);
									i++;
								} while (i != LastItem);
							}

							Insert(FPublishedUpdatesNewRowValues, ref InsertRowNumber, ref InsertRowVersion, ref local.TempNewRowUpdateCounter, false);

							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.AfterLoadTriggers.Count > 0) {
								ExecuteAfterTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toInsertRow, ref Skipped);
								if (Skipped)
									return;
							}
						  
						} catch (Exception E) {
							// Only EEDBException can be handled by the error load triggers. They
							// can ask for a retry or a skip; when they do not handle the error, or
							// when there are none, it is rethrown.
							if (E is EEDBException) {
								if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.ErrorLoadTriggers.Count > 0) {
									if (ExecuteErrorTriggers((E as EEDBException), FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toInsertRow, ref Retry, ref Skipped)) {
										if (Skipped)
											return;
									} else throw;
								} else throw;
							} else throw;
						}
						
						break;
						
					case 2: // Update
						
						try {
							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.BeforeLoadTriggers.Count > 0) {
								ExecuteBeforeTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toUpdateRow, ref Skipped);
								if (Skipped)
									return;
							}
							
						  	// When FindPublishedUpdatesRow returns false, the update is dropped
						  	// without applying anything.
						  	if (!FindPublishedUpdatesRow(ref local, this)) return;
							// The changed column values follow the key in the record and are read
							// into the new row values before Update runs.
							LoadPublishedUpdatesRowValues(this, FPublishedUpdatesNewRowValues);
							Update(this, FPublishedUpdatesNewRowValues, FPublishedUpdatesNewRow.Number, FPublishedUpdatesNewRow.Version, ref local.TempNewRowUpdateCounter);

							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.AfterLoadTriggers.Count > 0) {
								ExecuteAfterTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toUpdateRow, ref Skipped);
								if (Skipped)
									return;
							}

						} catch (Exception E) {
							if (E is EEDBException) {
								if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.ErrorLoadTriggers.Count > 0) {
									if (ExecuteErrorTriggers((E as EEDBException), FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toUpdateRow, ref Retry, ref Skipped)) {
										if (Skipped)
											return;
									} else throw;
								} else throw;
							} else throw;
						}
						
					  break;
					  
					case 3: // Delete
					  
						try {
							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.BeforeLoadTriggers.Count > 0) {
								ExecuteBeforeTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toDeleteRow, ref Skipped);
								if (Skipped)
									return;
							}
							
						  	if (!FindPublishedUpdatesRow(ref local, this)) return;
							// A delete record carries only the key, so the row found is deleted
							// with no further read.
							Delete(this, FPublishedUpdatesNewRowValues, FPublishedUpdatesNewRow.Number, FPublishedUpdatesNewRow.Version, ref local.TempNewRowUpdateCounter);

							if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.AfterLoadTriggers.Count > 0) {
								ExecuteAfterTriggers(FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toDeleteRow, ref Skipped);
								if (Skipped)
									return;
							}

						} catch (Exception E) {
							if (E is EEDBException) {
								if (!FLoadUpdatesNoTriggers && FVirtualTable.Triggers.ErrorLoadTriggers.Count > 0) {
									if (ExecuteErrorTriggers((E as EEDBException), FPublishedUpdatesRowValues, FPublishedUpdatesNewRowValues, TEDBTableOperation.toLoadRow, TEDBTableOperation.toDeleteRow, ref Retry, ref Skipped)) {
										if (Skipped)
											return;
									} else throw;
								} else throw;
							} else throw;
						}
						
					  break;
				}
				}
			}
		}
		finally {
			FTable.LoadingUpdates = false;
		}
	}
	
	/// <summary>
	/// Instead of applying the record, adds one row describing it to TargetTableManager's table.
	/// Item 1 gets the table name, 2 the operation name, 3 the timestamp, 4 the publish ID list as
	/// text, 5 the key section and 6 the column section. The row and its value list are freed in
	/// the finally blocks.
	/// </summary>
	internal void LoadPublishedUpdatesIntoTable(TEDBTableManager TargetTableManager) {
		int i;
		int j;
		int UpdateCount;
		String UpdatePublishID = null;
		
		TEDBRowsetRow Row;
		TEDBRowsetRowValues RowValues;
		int OperationType;
		
		int InsertRowNumber = 0;
		int RowVersion = 0;
		int UpdateCounter = 0;
		
		Row = TargetTableManager.CreateNewRow();
		try {
			RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TargetTableManager.Table.Columns, true);
			try {
				RowValues.Row = Row;
				
				Row.Initialize();
				RowValues.Clear();
				
				RowValues.Items[1].AsString = FTable.Name;
				
				FPublishedUpdatesStream.Position = 0;
				
				// Process to build the updatepublishids
				UpdateCount = FPublishedUpdatesStream.ReadInteger();
				FTable.UpdatePublishIDs.Clear();
				
				int First = 0;
				j = UpdateCount - 1;
				i = First;
				if (j >= i) {
					j++;
					do {
						FPublishedUpdatesStream.ReadString(ref UpdatePublishID, false, 0);
						FTable.UpdatePublishIDs.Add(UpdatePublishID);
						j--;
					} while (j != 0);
				}
				
				// The timestamp follows the operation code, so each case reads it before the value
				// sections that come after it.
				OperationType = FPublishedUpdatesStream.ReadInteger();
				switch (OperationType) {
					case 1: // Insert
						RowValues.Items[2].AsString = "Insert";
						RowValues.Items[3].AsTimeStamp = FPublishedUpdatesStream.ReadLargeInt();
						RowValues.Items[4].AsString = FTable.UpdatePublishIDs.Text;
						RowValues.Items[6].AsString = LoadPublishedUpdatesRowValuesAsString(this, FPublishedUpdatesNewRowValues);
						TargetTableManager.Insert(RowValues, ref InsertRowNumber, ref RowVersion, ref UpdateCounter, false);

						break;
					case 2: // Update
						RowValues.Items[2].AsString = "Update";
						RowValues.Items[3].AsTimeStamp = FPublishedUpdatesStream.ReadLargeInt();
						RowValues.Items[4].AsString = FTable.UpdatePublishIDs.Text;
						// Two calls in a row fill items 5 and 6, in the order LogRowValues writes
						// an update: key section first, then column section.
						RowValues.Items[5].AsString = LoadPublishedUpdatesRowValuesAsString(this, FPublishedUpdatesNewRowValues);
						RowValues.Items[6].AsString = LoadPublishedUpdatesRowValuesAsString(this, FPublishedUpdatesNewRowValues);
						TargetTableManager.Insert(RowValues, ref InsertRowNumber, ref RowVersion, ref UpdateCounter, false);

						break;
					case 3: // Delete
						RowValues.Items[2].AsString = "Delete";
						RowValues.Items[3].AsTimeStamp = FPublishedUpdatesStream.ReadLargeInt();
						RowValues.Items[4].AsString = FTable.UpdatePublishIDs.Text;
						RowValues.Items[5].AsString = LoadPublishedUpdatesRowValuesAsString(this, FPublishedUpdatesNewRowValues);
						TargetTableManager.Insert(RowValues, ref InsertRowNumber, ref RowVersion, ref UpdateCounter, false);
						break;
				}
			} finally {
				object TempObject = RowValues; edbcommon.FreeAndNil(ref TempObject); RowValues = TempObject as TEDBRowsetRowValues;
			}
		} finally {
			object TempObject = Row; edbcommon.FreeAndNil(ref TempObject); Row = TempObject as TEDBRowsetRow;
		}
	}
	
	/// <summary>
	/// The row is locked and released at once. Inside the transaction UnlockRow moves the lock to
	/// FTransactionRowLocks, so the row stays locked until the transaction ends.
	/// </summary>
	internal void LockRowForTransaction(int RowNumber) {
		// Rows already in FTransactionRowLocks are left alone, so a row is not locked twice in one
		// transaction.
		if (!FTransactionRowLocks.Find(RowNumber))
		{
			LockRow(this, RowNumber, true);
			UnlockRow(RowNumber);
		}
	}
	
	protected internal TEDBRowLocks RowLocks { get {
	TEDBRowLocks result;
		result = FRowLocks;
		return result;
	} }
	
	protected internal TEDBRowLocks TransactionRowLocks { get {
	TEDBRowLocks result;
		result = FTransactionRowLocks;
		return result;
	} }
	
	[IndexerName("KeyValues")]
	protected internal TEDBIndexKeyValues this[int IndexNumber] { get {
	TEDBIndexKeyValues result;
		result = GetKeyValues(IndexNumber);
		return result;
	} }
	
	protected internal TEDBMemoryStream PublishedUpdatesStream { get {
	TEDBMemoryStream result;
		result = FPublishedUpdatesStream;
		return result;
	} }
	
	protected internal override TEDBRowsetManager RowsetManager() {
	TEDBRowsetManager result;
		result = FRowsetManager;
		return result;
	}
	
	protected internal override TEDBIndexManager IndexManager() {
	TEDBIndexManager result;
		result = FIndexManager;
		return result;
	}
	
	protected internal override TEDBBlobManager BlobManager() {
	TEDBBlobManager result;
		result = FBlobManager;
		return result;
	}
	
	protected internal override TEDBPublishedUpdatesManager PublishedUpdatesManager() {
	TEDBPublishedUpdatesManager result;
		result = FPublishedUpdatesManager;
		return result;
	}
	
	protected internal override int GetRowCount() {
	int result;
		result = FRowsetManager.RowCount;
		return result;
	}
	
	/// <summary>
	/// Uses the rowset manager's LastNumber rather than its RowCount, which GetRowCount returns.
	/// </summary>
	protected internal override int GetPhysicalRowCount() {
	int result;
		result = FRowsetManager.LastNumber;
		return result;		
	}
	
	protected internal override int GetRowSize() {
	int result;
		result = FRowsetManager.BufferSize;
		return result;
	}
	
	/// <summary>
	/// Sum of the rowset and index update counters, plus the blob counter when the table has blob
	/// columns; e.g. 3 + 5 + 2 = 10.
	/// </summary>
	protected internal override int GetUpdateCounter() {
	int result;
		result = 0;
		result += FRowsetManager.UpdateCounter;
		result += FIndexManager.UpdateCounter;
		if (FTable.Columns.HasBlobColumns)
			result += FBlobManager.UpdateCounter;
		return result;
	}
	
	protected internal override int GetBatchSize() {
	int result;
		result = FRowsetManager.CalculateMaxBufferCount();
		return result;
	}
	
	protected internal override bool GetEncrypted() {
	bool result;
		result = FTable.Encrypted;
		return result;
	}
	
	protected internal override TEDBColumns GetColumns() {
	TEDBColumns result;
		result = FTable.Columns;
		return result;
	}
	
	protected internal override TEDBIndexes GetIndexes() {
	TEDBIndexes result;
		result = FTable.Indexes;
		return result;
	}
	
	/// <summary>
	/// Keeps the table open only when the session keeps tables open, the table is not temporary and
	/// it is not exclusively locked.
	/// </summary>
	protected internal override bool GetKeepOpen() {
	bool result;
		if ((!SessionManager.KeepTablesOpen) || (FTable.Temporary) || ((FTable.LockState & TEDBLockStates.lsExclusiveLocked) != 0))
			result = false;
		else result = true;
		return result;
	}
}
}
