/*
 * Row writes and index upkeep for a local table. InsertRow, UpdateRow and DeleteRow share one
 * sequence: take the transaction lock, run constraint checks, log the row when the table is
 * published, change every index key (text indexes through their own key calls), store the row
 * through FRowsetNavigator, then flush under a write lock unless the table is exclusively locked.
 * Key searches and the null-key tests share the FKeyValues buffer, which SetKeyValues fills for
 * one index before it is read. Alteration helpers copy the index file, reshape constraint indexes
 * and build an index by scanning every row slot; on a failing row they log its primary key values
 * and rethrow. Other members report load/save update errors, manage disposal and detect changes on
 * disk.
 */
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Values of TEDBRowsetRow.Status, a byte: a deleted row keeps its slot with status 1.
	/// </summary>
	public static class TEDBRowsetRowStatus
	{
		/// <summary>
		/// Status byte of a deleted row; both index build loops skip rows with this status and
		/// never read their values.
		/// </summary>
		public const byte rsDeleted = 1;
	}

	/// <summary>
	/// <para>
	/// <para>The base class for all local instances of the TelriTia data access provider used to manage tables.</para>
	/// </para>
	/// </summary>
	public partial class TEDBTableManager : TEDBVirtualTableManager
	{
		
		#region Protected internal methods
		/// <summary>
		/// Reads the FKeyValues entry for IndexNumber, which SetKeyValues must have filled first.
		/// Returns true only when no key value is non-null, so an index with zero key values gives
		/// true; one non-null value ends the scan with false.
		/// </summary>
		protected internal bool AllKeyValuesNull(int IndexNumber)
		{
			int i;
			TEDBIndexKeyValues keyValues;
			bool result = true;
			keyValues = FKeyValues[IndexNumber];
			for (i = 0; i < keyValues.Count; i++)
			{
				if ( !keyValues.Items[i].Null )
				{
					result = false;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Opposite test to AllKeyValuesNull: true as soon as one key value for IndexNumber is
		/// null, false when all are set or there are none. For keys (A=5, B=null) this returns true
		/// and AllKeyValuesNull returns false.
		/// </summary>
		protected internal bool KeyValuesNull(int IndexNumber)
		{
			int i;
			TEDBIndexKeyValues keyValues;
			bool result = false;
			keyValues = FKeyValues[IndexNumber];
			for (i = 0; i < keyValues.Count; i++)
			{
				if ( keyValues.Items[i].Null )
				{
					result = true;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// True when at least one column of the index is flagged Modified and also differs from the
		/// row values held by FRowsetNavigator. The comparison uses that index column's collation,
		/// so a modified value that compares equal under that collation does not count as a key
		/// change.
		/// </summary>
		protected internal bool KeyValuesModified(TEDBRowValues ExistingRowValues, int IndexNumber)
		{
			int i;
			TEDBIndex index;
			bool result = false;
			index = FTable.Indexes[IndexNumber];
			for (i = 0; i < index.IndexColumns.Count; i++)
			{
				// Both conditions are needed: the Modified flag alone can be set on a value that
				// was reassigned to an equal value, and Compare returning 0 means equal.
				if ( (ExistingRowValues.Items[index.IndexColumns[i].SourceColumn.Position] as TEDBRowValue).Modified && ExistingRowValues.Items[index.IndexColumns[i].SourceColumn.Position].Compare(FRowsetNavigator.RowValues.Items[index.IndexColumns[i].SourceColumn.Position], 0, false, index.IndexColumns[i].Collation) != 0 )
				{
					result = true;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Same test as KeyValuesModified, but over every column of the row, using each value's own
		/// collation. UpdateRow uses it to skip logging to published updates when nothing really
		/// changed.
		/// </summary>
		protected internal bool RowValuesModified(TEDBRowValues ExistingRowValues)
		{
			int i;
			bool result = false;
			for (i = 0; i < ExistingRowValues.Count; i++)
			{
				if ( (ExistingRowValues.Items[i] as TEDBRowValue).Modified && ExistingRowValues.Items[i].Compare(FRowsetNavigator.RowValues.Items[i], 0, false, ExistingRowValues.Items[i].Collation) != 0 )
				{
					result = true;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Moves the index navigator for IndexNumber to its first key and copies that row into
		/// ExistingRow. Returns false when First finds nothing, and ExistingRow is then left
		/// untouched.
		/// </summary>
		protected internal bool GetRowForFirstKey(TEDBRowsetRow ExistingRow, int IndexNumber)
		{
			TEDBIndexNavigator index = FIndexNavigators[IndexNumber];
			TEDBRowsetRow row;
			bool dummy = default(bool);
			bool result = index.First(ref dummy);
			if ( result )
			{
				// The row fetched from the rowset manager is only borrowed: its contents are
				// copied into the caller's row, and PutRow in the finally hands it back even if
				// Assign throws.
				row = FRowsetManager.GetRow(index.RowNumber, false, 0, 1, ref dummy);
				try
				{
					ExistingRow.Assign(row);
				}
				finally
				{
					FRowsetManager.PutRow(row);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Copies the row at the navigator's current position, with no move and no result; the
		/// caller must already have placed the navigator on a valid key, for example with
		/// GetRowForFirstKey or GetRowForKey.
		/// </summary>
		protected internal void GetRowForCurrentKey(TEDBRowsetRow ExistingRow, int IndexNumber)
		{
			TEDBRowsetRow row;
			TEDBIndexNavigator index = FIndexNavigators[IndexNumber];
			bool dummy = default(bool);
			row = FRowsetManager.GetRow(index.RowNumber, false, 0, 1, ref dummy);
			try
			{
				ExistingRow.Assign(row);
			}
			finally
			{
				FRowsetManager.PutRow(row);
			}
		}
		
		/// <summary>
		/// Advances the index navigator by one key and copies that row into ExistingRow; false
		/// means there is no next key. Calling it after GetRowForFirstKey walks the index in key
		/// order.
		/// </summary>
		protected internal bool GetRowForNextKey(TEDBRowsetRow ExistingRow, int IndexNumber)
		{
			TEDBIndexNavigator index = FIndexNavigators[IndexNumber];
			TEDBRowsetRow row;
			bool dummy = default(bool);
			bool result = index.Next(ref dummy);
			if ( result )
			{
				row = FRowsetManager.GetRow(index.RowNumber, false, 0, 1, ref dummy);
				try
				{
					ExistingRow.Assign(row);
				}
				finally
				{
					FRowsetManager.PutRow(row);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Builds the search key for IndexNumber from ExistingRowValues into FKeyValues, then
		/// searches the index navigator for it. With AssignRow false it only tests whether the key
		/// exists and leaves ExistingRow unchanged.
		/// </summary>
		protected internal bool GetRowForKey(TEDBRowsetRow ExistingRow, TEDBRowsetRowValues ExistingRowValues, int IndexNumber, bool AssignRow = true)
		{
			SetKeyValues(ExistingRowValues, IndexNumber, false);
			TEDBIndexNavigator index = FIndexNavigators[IndexNumber];
			TEDBRowsetRow row;
			bool dummy = default(bool);
			// Only a Search result of 0 counts as found; any other result leaves result false and
			// no row is copied.
			bool result = index.Search(FKeyValues[index.IndexNumber], 0, false, ref dummy) == 0;
			if ( result && AssignRow )
			{
				row = FRowsetManager.GetRow(index.RowNumber, false, 0, 1, ref dummy);
				try
				{
					ExistingRow.Assign(row);
				}
				finally
				{
					FRowsetManager.PutRow(row);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Fills null columns that have a default expression. It is skipped for cached tables and
		/// for tables without default columns. Each default is evaluated against RowValues, so an
		/// expression can see values already set in the row.
		/// </summary>
		protected internal override void SetDefaults(TEDBRowValues RowValues)
		{
			if ( Table.Columns.HasDefaultColumns && !Table.Cached )
			{
				TEDBColumn column;
				int i;
				TEDBLocalExprEvaluator evaluator = Evaluator;
				// The evaluator's context is replaced for this row and put back in the finally, so
				// an exception in a default expression does not leave CurrentRowValues pointing at
				// this row.
				TEDBEvaluatorContext thisContext = evaluator.NewContext(Context);
				try
				{
					evaluator.Context.CurrentRowValues = RowValues;
					TEDBColumns columns = Table.Columns;
					for (i = 0; i < columns.DefaultColumns.Count; i++)
					{
						column = columns.DefaultColumns[i];
						// Only null columns receive a default; a value the caller supplied, even
						// an empty one, is kept.
						if ( RowValues.Items[column.Position].Null )
						{
							// Outside maintenance every null default column is filled. During
							// maintenance a default is applied only when rows are being rebuilt
							// and the column is new (OldPosition -1), so existing columns keep
							// their stored nulls.
							if ( !FTable.Maintenance || (FTable.AlterState & TEDBAlterStates.asRebuildRows) != 0 && column.OldPosition == -1 )
							{
								evaluator.Evaluate(column.DefaultExpr.Tokens);
								RowValues.Items[column.Position].Assign(column.DefaultExpr.Tokens.Value);
							}
						}
					}
				}
				finally
				{
					evaluator.RestoreContext(thisContext);
				}
			}
		}
		
		/// <summary>
		/// Adds a row and all its index keys. NewRowNumber and NewRowUpdateCounter come back from
		/// the rowset navigator; NewRowVersion is taken from the rowset manager before any value is
		/// set. With KeepExistingValues the row ID in column 0 is kept and the insert is not logged
		/// to published updates.
		/// </summary>
		protected internal override void InsertRow(TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, bool KeepExistingValues = false)
		{
			LockObject(TEDBLockType.ltTransaction);
			try
			{
				StartWriting();
				NewRowVersion = FRowsetManager.GetLastVersion();
				if ( !KeepExistingValues )
				{
					// Column 0 holds the row ID; a new insert takes the rowset manager's last row
					// ID, and a kept row (KeepExistingValues) retains its own.
					NewRowValues.Items[0].AsInteger = FRowsetManager.GetLastRowID();
				}
				// Identity, generated and default values are set before CheckConstraints, so
				// constraints see the complete row.
				SetIdentity(NewRowValues);
				SetGenerated(NewRowValues, true);
				SetDefaults(NewRowValues);
				CheckConstraints(NewRowValues, NewRowNumber, TEDBTableOperation.toInsertRow, false);
				try
				{
					if ( !KeepExistingValues && FTable.IsPublished )
					{
						// The published updates log gets row number 0 for an insert, because the
						// row has no number until FRowsetNavigator.Insert assigns one below.
						LogRowValues(0, NewRowValues, TEDBTableOperation.toInsertRow);
					}
					// The row is stored before the index loop because InsertNewKey and
					// InsertNewTextKeys need the NewRowNumber this call produces.
					FRowsetNavigator.Insert(NewRowVersion, NewRowValues, ref NewRowNumber, ref NewRowUpdateCounter);
					int i;
					for (i = 0; i < FTable.Indexes.Count; i++)
					{
						TEDBIndex index = FTable.Indexes[i];
						if ( index.IndexType != TEDBIndexType.itText )
						{
							InsertNewKey(NewRowValues, NewRowNumber, i);
						}
						else
						{
							InsertNewTextKeys(NewRowValues, NewRowNumber, i);
						}
					}
					NewRowValues.Modified = false;
					LockObject(TEDBLockType.ltWrite);
					try
					{
						// When the table is held exclusively the buffered changes stay unwritten
						// here; otherwise they are written, with the session's FlushWrites
						// setting.
						if ( (FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
						{
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
						if ( (FTable.ObjectState & TEDBObjectStates.osInTransaction) != 0 )
						{
							// Inside a transaction the new row is locked so that it remains held
							// until the transaction ends.
							LockRowForTransaction(NewRowNumber);
						}
					}
					finally
					{
						UnlockObject(TEDBLockType.ltWrite);
					}
				}
				finally
				{
					UnlockConstraints();
				}
			}
			finally
			{
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Writes changed values of an existing row and keeps every index in step. Generated
		/// columns are recomputed (SetGenerated with false), but identity and defaults are not
		/// applied, unlike in InsertRow.
		/// </summary>
		protected internal override void UpdateRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
		{
			LockObject(TEDBLockType.ltTransaction);
			try
			{
				StartWriting();
				SetGenerated(ExistingRowValues, false);
				CheckConstraints(ExistingRowValues, ExistingRowNumber, TEDBTableOperation.toUpdateRow, false);
				try
				{
					// Logging is limited to updates in which a value really differs, as judged by
					// RowValuesModified against the navigator's current row values.
					if ( FTable.IsPublished && RowValuesModified(ExistingRowValues) )
					{
						LogRowValues(ExistingRowNumber, ExistingRowValues, TEDBTableOperation.toUpdateRow);
					}
					int i;
					// Index keys are changed before FRowsetNavigator.Update stores the new values,
					// while the navigator still holds the values the row had before.
					for (i = 0; i < FTable.Indexes.Count; i++)
					{
						TEDBIndex index = FTable.Indexes[i];
						if ( index.IndexType != TEDBIndexType.itText )
						{
							UpdateExistingKey(ExistingRowValues, ExistingRowNumber, i);
						}
						else
						{
							UpdateExistingTextKeys(ExistingRowValues, ExistingRowNumber, i);
						}
					}
					FRowsetNavigator.Update(ExistingRowValues, ExistingRowNumber, ref ExistingRowUpdateCounter);
					ExistingRowValues.Modified = false;
					LockObject(TEDBLockType.ltWrite);
					try
					{
						if ( (FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
						{
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
					}
					finally
					{
						UnlockObject(TEDBLockType.ltWrite);
					}
				}
				finally
				{
					UnlockConstraints();
				}
			}
			finally
			{
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Removes a row: constraints are checked first, then the row is logged when the table is
		/// published, every index key is removed, and only then is the row itself deleted from the
		/// rowset.
		/// </summary>
		protected internal override void DeleteRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
		{
			LockObject(TEDBLockType.ltTransaction);
			try
			{
				StartWriting();
				CheckConstraints(ExistingRowValues, ExistingRowNumber, TEDBTableOperation.toDeleteRow, false);
				try
				{
					if ( FTable.IsPublished )
					{
						LogRowValues(ExistingRowNumber, ExistingRowValues, TEDBTableOperation.toDeleteRow);
					}
					int i;
					for (i = 0; i < FTable.Indexes.Count; i++)
					{
						TEDBIndex index = FTable.Indexes[i];
						if ( index.IndexType != TEDBIndexType.itText )
						{
							DeleteExistingKey(ExistingRowValues, ExistingRowNumber, i);
						}
						else
						{
							DeleteExistingTextKeys(ExistingRowValues, ExistingRowNumber, i);
						}
					}
					// The row is deleted after its keys, so no index entry still exists for a row
					// number whose slot is already marked deleted.
					FRowsetNavigator.Delete(ExistingRowValues, ExistingRowNumber, ref ExistingRowUpdateCounter);
					ExistingRowValues.Modified = false;
					LockObject(TEDBLockType.ltWrite);
					try
					{
						if ( (FTable.LockState & TEDBLockStates.lsExclusiveLocked) == 0 )
						{
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
					}
					finally
					{
						UnlockObject(TEDBLockType.ltWrite);
					}
				}
				finally
				{
					UnlockConstraints();
				}
			}
			finally
			{
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Passes to the database manager's SaveUpdatesError a message naming this table's type
		/// name and name; the helpers that follow build their messages the same way.
		/// </summary>
		protected internal virtual void SaveUpdatesPublishError()
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.SaveUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The %s %s is not published", new string[]{FTable.TypeName, FTable.Name}));
		}
		
		protected internal virtual void SaveUpdatesWriteError()
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.SaveUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error writing the %s %s to the update file", new string[]{FTable.TypeName, FTable.Name}));
		}
		
		/// <summary>
		/// ErrorMsg is appended in parentheses after the table's type name and name.
		/// </summary>
		protected internal virtual void UnknownSaveUpdatesError([System.Runtime.InteropServices.In] string ErrorMsg)
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.SaveUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Unknown error occurred with the %s %s (%s)", new string[]{FTable.TypeName, FTable.Name, ErrorMsg}));
		}
		
		protected internal virtual void LoadUpdatesConstraintError()
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("No primary key constraint present in the %s %s", new string[]{FTable.TypeName, FTable.Name}));
		}
		
		protected internal virtual void LoadUpdatesBufferError()
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			// The limit in the message is the literal 2147483647, int.MaxValue, formatted as text.
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Updates buffer size of %s exceeded in the %s %s", new string[]{Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(2147483647), FTable.TypeName, FTable.Name}));
		}
		
		protected internal virtual void LoadUpdatesReadError()
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Error reading the %s %s from the update file", new string[]{FTable.TypeName, FTable.Name}));
		}
		
		/// <summary>
		/// ErrorColumn supplies the first type name and name, so the message names the column
		/// before the table.
		/// </summary>
		protected internal virtual void LoadUpdatesMetaDataError(TEDBColumn ErrorColumn)
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Invalid or mismatched metadata for the %s %s in the %s %s in the update file", new string[]{ErrorColumn.TypeName, ErrorColumn.Name, FTable.TypeName, FTable.Name}));
		}
		
		/// <summary>
		/// KeyValues is expected as an already formatted string of primary key values and is
		/// inserted as given.
		/// </summary>
		protected internal virtual void LoadUpdatesRowNotFoundError([System.Runtime.InteropServices.In] string KeyValues)
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("No row found in the %s %s with the primary key values of %s", new string[]{FTable.TypeName, FTable.Name, KeyValues}));
		}
		
		protected internal virtual void UnknownLoadUpdatesError([System.Runtime.InteropServices.In] string ErrorMsg)
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager databaseManager = FDatabaseManager;
			databaseManager.LoadUpdatesError(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Unknown error occurred with the %s %s (%s)", new string[]{FTable.TypeName, FTable.Name, ErrorMsg}));
		}
		
		/// <summary>
		/// Stores the new checksum on the table and calls SetModified so that the change is marked
		/// on this manager.
		/// </summary>
		protected internal void AssignTableCheckSum(uint NewCheckSum)
		{
			FTable.AssignCheckSum(NewCheckSum);
			SetModified();
		}
		#endregion
		
		#region Protected internal methods
		/// <summary>
		/// Copies this table's index file byte for byte into NewTableManager's index file, starting
		/// at position 0 in both, and then has the new index manager read it. Returns false when
		/// the progress check stops the copy.
		/// </summary>
		protected internal bool BackupIndexes(Evberel.TelriTia.Data.Engine.TEDBTableManager NewTableManager)
		{
			long DataPosition;
			long DataSize;
			int DataRead;
			Evberel.TelriTia.Data.Engine.TEDBIndexManager NewIndexManager;
			bool result = true;
			byte[] DataBlobData = null;
			int DataBlockSize;
			Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager sessionManager = DatabaseManager.SessionManager;
			sessionManager.AlterStatus(0, FTable, "Backing up indexes used for constraints");
			sessionManager.StartProgress();
			try
			{
				FIndexManager.FileStream.Position = 0;
				DataSize = FIndexManager.FileStream.Size;
				// The buffer is at most 64 KiB. A 150000-byte file is copied as 65536 + 65536 +
				// 18928 bytes, the last read being cut to the remaining size by Min. A file of 0
				// bytes gives a zero-length buffer and the loop never runs.
				if ( DataSize > 65536L )
				{
					DataBlockSize = 65536;
				}
				else
				{
					DataBlockSize = (int)DataSize;
				}
				System.Array.Resize<byte>(ref DataBlobData, DataBlockSize);
				try
				{
					NewIndexManager = NewTableManager.IndexManager();
					NewIndexManager.FileStream.Position = 0;
					DataPosition = 0;
					while ( result && DataPosition < DataSize )
					{
						DataRead = FIndexManager.FileStream.Read(ref DataBlobData, 0, (int)Evberel.TelriTia.Data.Engine.Units.edbmath.Min(DataSize - DataPosition, DataBlockSize));
						if ( DataRead == 0 )
						{
							break;
						}
						// The position advances by the bytes actually written, not by DataRead,
						// and a read returning 0 ends the loop early.
						DataPosition = DataPosition + NewIndexManager.FileStream.Write(DataBlobData, 0, DataRead);
						// Progress is a whole percentage: after 65536 of 150000 bytes it is
						// (int)43.69 = 43. A false result from CheckProgressInterval ends the loop
						// and becomes the return value.
						result = NewIndexManager.DatabaseManager.SessionManager.CheckProgressInterval((int)((double)DataPosition / (double)DataSize * 100.00));
					}
					// NewIndexManager.Read is reached even when the copy stopped early.
					NewIndexManager.Read(false);
				}
				finally
				{
					// Resizing to 0 drops the 64 KiB buffer whether or not the copy threw.
					System.Array.Resize<byte>(ref DataBlobData, 0);
				}
			}
			finally
			{
				DatabaseManager.SessionManager.EndProgress();
			}
			return result;
		}
		
		/// <summary>
		/// Rebuilds Index from a primary key, foreign key or unique constraint. For each of these
		/// the index takes the constraint's name, the matching index type, the constraint as owner,
		/// and one index column per constraint column in the same order. Any other constraint type
		/// leaves the index only with its columns cleared.
		/// </summary>
		protected internal void AlterConstraintIndex(TEDBConstraint Constraint, Evberel.TelriTia.Data.Engine.TEDBIndex Index)
		{
			int i;
			Evberel.TelriTia.Data.Engine.TEDBIndex tmpIndex;
			TEDBIndexColumn Column;
			object columnObject;
			// Columns are cleared first, so an index that is altered again does not keep columns
			// from its previous definition.
			Index.IndexColumns.Clear();
			switch ( Constraint.ConstraintType )
			{
			case Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctPrimaryKey:
				Index.Name = Constraint.Name;
				tmpIndex = (FTable.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex);
				// When another index already uses the constraint's name, GetUniqueName picks a
				// different one. The index's own name never counts as a clash, so an index named
				// after its constraint keeps that name.
				if ( tmpIndex != null && tmpIndex != Index )
				{
					Index.Name = FTable.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itPrimaryKey;
				Index.OwnerConstraint = Constraint;
				for (i = 0; i < Constraint.ConstraintColumns.Count; i++)
				{
					Column = (Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
					try
					{
						Column.SourceColumn = Constraint.ConstraintColumns[i].Column;
						Index.IndexColumns.Add(Column);
					}
					catch
					{
						columnObject = Column;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref columnObject);
						Column = columnObject as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						throw;
					}
				}
				break;
			case Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctForeignKey:
				Index.Name = Constraint.Name;
				tmpIndex = (FTable.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex);
				if ( tmpIndex != null && tmpIndex != Index )
				{
					Index.Name = FTable.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itForeignKey;
				Index.OwnerConstraint = Constraint;
				for (i = 0; i < Constraint.ConstraintColumns.Count; i++)
				{
					Column = (Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
					try
					{
						Column.SourceColumn = Constraint.ConstraintColumns[i].Column;
						Index.IndexColumns.Add(Column);
					}
					catch
					{
						columnObject = Column;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref columnObject);
						Column = columnObject as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						throw;
					}
				}
				break;
			case Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctUnique:
				Index.Name = Constraint.Name;
				tmpIndex = (FTable.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex);
				if ( tmpIndex != null && tmpIndex != Index )
				{
					Index.Name = FTable.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itUnique;
				Index.OwnerConstraint = Constraint;
				for (i = 0; i < Constraint.ConstraintColumns.Count; i++)
				{
					Column = (Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn);
					try
					{
						Column.SourceColumn = Constraint.ConstraintColumns[i].Column;
						Index.IndexColumns.Add(Column);
					}
					catch
					{
						columnObject = Column;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref columnObject);
						Column = columnObject as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						throw;
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Fills the constraint's enforcing index by scanning row slots 1 to LastNumber of
		/// RowsetManagerToUse, checking the constraint on each live row before inserting its key.
		/// Returns false when the progress check stops the scan. When checks were put off during
		/// the first pass, a second pass without index inserts checks them again.
		/// </summary>
		protected internal bool BuildConstraintIndex(Evberel.TelriTia.Data.Engine.TEDBRowsetManager RowsetManagerToUse, TEDBConstraint Constraint)
		{
			int RowNumber;
			Evberel.TelriTia.Data.Engine.TEDBRowsetRow Row;
			int IndexNumber;
			bool result = true;
			// Reset before the scan, so a true value afterwards can only come from checks made
			// during the first pass, and it decides whether the second pass runs.
			FTable.DelayedConstraintCheck = false;
			// A single row values object is reused for every row by pointing its Row at the
			// current slot, and it is freed in the outer finally.
			Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues RowValues = new Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
			try
			{
				RowNumber = 1;
				while ( result && RowNumber <= RowsetManagerToUse.LastNumber )
				{
					Row = RowsetManagerToUse.GetRow(RowNumber, true, 1, RowsetManagerToUse.MaxReadAheadBuffers);
					try
					{
						try
						{
							if ( Row.Status != Evberel.TelriTia.Data.Engine.TEDBRowsetRowStatus.rsDeleted )
							{
								RowValues.Row = Row;
								// The constraint is checked before the row's key is inserted, so a
								// failing row leaves no key of its own in the index.
								CheckConstraint(Constraint, RowValues, RowNumber, TEDBTableOperation.toInsertRow, false);
								InsertNewKey(RowValues, RowNumber, Constraint.EnforcingIndex.Position);
							}
						}
						catch (System.Exception E)
						{
							// To identify the failing row, its primary key values are put into
							// FKeyValues and logged before the original exception is rethrown. The
							// PutRow in the finally still returns the row.
							IndexNumber = FTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
							SetKeyValues(RowValues, IndexNumber, true);
							DatabaseManager.SessionManager.LogMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), E.Message}));
							throw;
						}
					}
					finally
					{
						RowsetManagerToUse.PutRow(Row);
					}
					// Progress is the share of slots scanned, deleted ones included: slot 50 of
					// 200 reports 25.
					result = DatabaseManager.SessionManager.CheckProgressInterval((int)((double)RowNumber / (double)RowsetManagerToUse.LastNumber * 100.00));
					RowNumber = RowNumber + 1;
				}
				// The second pass calls CheckConstraint with its last argument true and inserts no
				// keys. It has no progress check, so only the first pass can stop early.
				if ( result && FTable.DelayedConstraintCheck )
				{
					RowNumber = 1;
					while ( result && RowNumber <= RowsetManagerToUse.LastNumber )
					{
						Row = RowsetManagerToUse.GetRow(RowNumber, true, 1, RowsetManagerToUse.MaxReadAheadBuffers);
						try
						{
							try
							{
								if ( Row.Status != Evberel.TelriTia.Data.Engine.TEDBRowsetRowStatus.rsDeleted )
								{
									RowValues.Row = Row;
									CheckConstraint(Constraint, RowValues, RowNumber, TEDBTableOperation.toInsertRow, true);
								}
							}
							catch (System.Exception E)
							{
								IndexNumber = FTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
								SetKeyValues(RowValues, IndexNumber, true);
								DatabaseManager.SessionManager.LogMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), E.Message}));
								throw;
							}
						}
						finally
						{
							RowsetManagerToUse.PutRow(Row);
						}
						RowNumber = RowNumber + 1;
					}
				}
			}
			finally
			{
				object rowValuesObject = RowValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref rowValuesObject);
				RowValues = rowValuesObject as Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues;
			}
			return result;
		}
		
		/// <summary>
		/// Fills one ordinary or text index from every live row slot, the same way the constraint
		/// build fills its index but without constraint checks. Index.Position is the index number
		/// passed to the key insert methods.
		/// </summary>
		protected internal bool BuildNormalIndex(Evberel.TelriTia.Data.Engine.TEDBRowsetManager RowsetManagerToUse, Evberel.TelriTia.Data.Engine.TEDBIndex Index)
		{
			int RowNumber;
			Evberel.TelriTia.Data.Engine.TEDBRowsetRow Row;
			int IndexNumber;
			bool result = true;
			Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues RowValues = new Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
			try
			{
				for (RowNumber = 1; result && RowNumber <= RowsetManagerToUse.LastNumber; RowNumber++)
				{
					Row = RowsetManagerToUse.GetRow(RowNumber, true, 1, RowsetManagerToUse.MaxReadAheadBuffers);
					try
					{
						try
						{
							if ( Row.Status != Evberel.TelriTia.Data.Engine.TEDBRowsetRowStatus.rsDeleted )
							{
								RowValues.Row = Row;
								// Text indexes go through InsertNewTextKeys, which takes the row
								// number like InsertNewKey; every other index type gets one key
								// per row through InsertNewKey.
								if ( Index.IndexType != Evberel.TelriTia.Data.Engine.TEDBIndexType.itText )
								{
									InsertNewKey(RowValues, RowNumber, Index.Position);
								}
								else
								{
									InsertNewTextKeys(RowValues, RowNumber, Index.Position);
								}
							}
						}
						catch (System.Exception E)
						{
							IndexNumber = FTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
							SetKeyValues(RowValues, IndexNumber, true);
							DatabaseManager.SessionManager.LogMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[]{Evberel.TelriTia.Data.Engine.Units.edblocal.KeyValuesAsString(FKeyValues[IndexNumber]), E.Message}));
							throw;
						}
					}
					finally
					{
						RowsetManagerToUse.PutRow(Row);
					}
					// After each row the session's progress check can cancel the build; the for
					// condition then stops and the method returns false.
					result = DatabaseManager.SessionManager.CheckProgressInterval((int)((double)RowNumber / (double)RowsetManagerToUse.LastNumber * 100.00));
				}
			}
			finally
			{
				object rowValuesObject = RowValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref rowValuesObject);
				RowValues = rowValuesObject as Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues;
			}
			return result;
		}
		
		/// <summary>
		/// Writes a verification message to the session log. With SubObject the message names that
		/// object and the table; without it, only the table. RepairResult(ErrorFixed) supplies the
		/// closing text.
		/// </summary>
		protected internal void LogVerifyMessage([System.Runtime.InteropServices.In] string Msg, Evberel.TelriTia.Data.Engine.TEDBConfigObject SubObject = null, bool ErrorFixed = false)
		{
			Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager sessionManager = DatabaseManager.SessionManager;
			if ( SubObject != null )
			{
				sessionManager.LogMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Verification error for the %s %s in the %s %s (%s) - %s", new string[]{SubObject.TypeName, SubObject.Name, FTable.Name, FTable.TypeName, Msg, sessionManager.RepairResult(ErrorFixed)}));
			}
			else
			{
				sessionManager.LogMessage(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("Verification error for the %s %s (%s) - %s", new string[]{FTable.Name, FTable.TypeName, Msg, sessionManager.RepairResult(ErrorFixed)}));
			}
		}
		#endregion
		
		#region ClassLifeCycle members
		/// <summary>
		/// <para>Constructor for the base table manager to initialize an instance.</para>
		/// </summary>
		public TEDBTableManager(Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager OwnerDatabaseManager, Evberel.TelriTia.Data.Engine.TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, SchemaObjectToManage)
		{
			// FTable is the managed object as a base table, and the file manager is chosen by the
			// name of that table's schema.
			FTable = (SchemaObjectToManage as Evberel.TelriTia.Data.Engine.TEDBBaseTable);
			FFileManager = base.DatabaseManager.GetFileManagerForSchema(FTable.Schema.Name);
		}
		#endregion
		/// <summary>
		/// <para>
		/// <para>Releases resources owned by the instance before disposing.</para>
		/// </para>
		/// </summary>
		public override void Dispose()
		{
			// Disposed_ makes repeated Dispose calls do nothing after the first.
			if ( !Disposed_ )
			{
				// A table that is temporary for the session is dropped while the manager is still
				// intact, before base.Dispose releases it.
				if ( FTable.TemporaryForSession )
				{
					Drop(false);
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		#region Public properties
		/// <summary>
		/// <para>
		/// <para>Provides access to the table that is being managed by this instance.</para>
		/// </para>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Evberel.TelriTia.Data.Engine.TEDBBaseTable Table
		{
			get
			{
				Evberel.TelriTia.Data.Engine.TEDBBaseTable result = FTable;
				return result;
			}
		}
		
		/// <summary>
		/// <para>
		/// <para>Indicates the file manager associated with the table being managed by this instance.</para>
		/// </para>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Evberel.TelriTia.Data.Engine.TEDBFileManager FileManager
		{
			get
			{
				Evberel.TelriTia.Data.Engine.TEDBFileManager result = FFileManager;
				return result;
			}
		}
		
		/// <summary>
		/// <para>
		/// <para>Indicates whether the table being managed by this instance exists in a database or not.</para>
		/// </para>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Exists
		{
			get
			{
				bool result = GetExists();
				return result;
			}
		}
		
		/// <summary>
		/// <para>
		/// <para>Indicates the size of the table's published updates.</para>
		/// </para>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public long PublishedUpdatesSize
		{
			get
			{
				long result = GetPublishedUpdatesSize();
				return result;
			}
		}
		
		/// <summary>
		/// <para>
		/// <para>Indicates the table's update counter.</para>
		/// </para>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int UpdateCounter
		{
			get
			{
				int result = GetUpdateCounter();
				return result;
			}
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// <para>
		/// <para>Checks the configuration, information and the table's row, index and blob files for changes and indicates whether changes were found.</para>
		/// </para>
		/// </summary>
		public override bool CheckForChanges(bool ManualRefresh = false)
		{
			// Config changes are checked first and then information changes; each later step runs
			// only when nothing has been found yet.
			bool result = CheckConfigLoad(ManualRefresh);
			if ( !result )
			{
				result = CheckInformationLoad(ManualRefresh);
				// The row, index and blob files are checked only when LockObject grants a read
				// lock. All of them are checked without stopping at the first change, so each
				// manager refreshes its own state.
				if ( !result && LockObject(TEDBLockType.ltRead) )
				{
					if ( FRowsetManager.CheckForChanges() )
					{
						result = true;
					}
					if ( FIndexManager.CheckForChanges() )
					{
						result = true;
					}
					if ( FTable.Columns.HasBlobColumns && FBlobManager.CheckForChanges() )
					{
						result = true;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// <para>
		/// <para>Prepares a batch read by checking the table's row, index, blob and published updates file managers for changes.</para>
		/// </para>
		/// </summary>
		public virtual void BeginBatchRead()
		{
			// Each manager is asked to check for changes before a batch read, and the results are
			// ignored. Blob and published updates files are checked only when the table has blob
			// columns or is published.
			FRowsetManager.CheckForChanges();
			FIndexManager.CheckForChanges();
			if ( FTable.Columns.HasBlobColumns )
			{
				FBlobManager.CheckForChanges();
			}
			if ( FTable.IsPublished )
			{
				FPublishedUpdatesManager.CheckForChanges();
			}
		}
		#endregion
	}
	
}
