/*
 * Manages a local table's storage: the rowset, index, BLOB and published-updates file managers,
 * one navigator and one key buffer per index, and three sets of row locks. CreateTableFileManagers
 * has to run before CreateNavigators and CreateKeyValues, because the per-index arrays are built
 * on FRowsetManager and FIndexManager and sized to FTable.Indexes.Count. Every index change,
 * whether insert, update, delete or verify, fills the index's FKeyValues buffer and then calls its
 * navigator; for index type 4, BuildIndex instead splits a column into words and adds one key per
 * word. Row locks move between FRowLocks and FTransactionRowLocks depending on whether the table
 * is in a transaction and whether the lock is marked to be kept for it. File-level operations such
 * as transactions, writes, renames, backups and verification repeat the same step on each file,
 * and touch the BLOB and published-updates files only when FTable.Columns.HasBlobColumns or
 * FTable.IsPublished is set.
 */
using System;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public partial class TEDBTableManager : TEDBVirtualTableManager
	{
		/// <summary>
		/// Table definition and state. Its Columns, Indexes, ObjectState, LockState and IsPublished
		/// values decide which files, index paths and lock paths the methods below use.
		/// </summary>
		internal TEDBBaseTable FTable;
		
		internal TEDBFileManager FFileManager;
		
		/// <summary>
		/// BeginFileOperation treats a null value here as "no managers yet" and creates all four
		/// for the length of one call.
		/// </summary>
		internal TEDBRowsetManager FRowsetManager;
		
		internal TEDBIndexManager FIndexManager;
		
		/// <summary>
		/// Constructed for every table by CreateTableFileManagers, but opened, written, committed,
		/// backed up or dropped only when FTable.Columns.HasBlobColumns is set.
		/// </summary>
		internal TEDBBlobManager FBlobManager;
		
		/// <summary>
		/// Constructed for every table, but opened, written, committed, backed up or dropped only
		/// when FTable.IsPublished is set; Publish and Unpublish create and remove its file.
		/// </summary>
		internal TEDBPublishedUpdatesManager FPublishedUpdatesManager;
		
		/// <summary>
		/// RefreshRow positions this navigator. UpdateExistingKey and UpdateExistingTextKeys read
		/// the stored (old) row values and row number from it, so it must sit on the row being
		/// updated when they run.
		/// </summary>
		internal TEDBRowsetNavigator FRowsetNavigator;
		
		/// <summary>
		/// Slot i holds the navigator for FTable.Indexes[i]. DeleteIndexNavigator renumbers the
		/// slots after a removed one so that each navigator's IndexNumber stays equal to its slot.
		/// </summary>
		internal TEDBIndexNavigator[] FIndexNavigators;
		
		/// <summary>
		/// Working key buffer per index, at the same positions as FIndexNavigators. Each insert,
		/// delete or verify overwrites the buffer for its index before calling the navigator, so it
		/// holds only the last key built.
		/// </summary>
		internal TEDBIndexKeyValues[] FKeyValues;
		
		/// <summary>
		/// Row locks the session holds now. LockRow adds to this set, and UnlockRow and
		/// UnlockAllRows take entries out of it.
		/// </summary>
		internal TEDBRowLocks FRowLocks;
		
		/// <summary>
		/// Locks marked KeepTransaction that the session released during a transaction. They stay
		/// locked in the file until UnlockAllTransactionRows, or until LockRow hands them back to
		/// FRowLocks.
		/// </summary>
		internal TEDBRowLocks FTransactionRowLocks;
		
		/// <summary>
		/// Created and freed together with the other two lock sets.
		/// </summary>
		internal TEDBRowLocks FConstraintRowLocks;
		
		internal TEDBMemoryStream FPublishedUpdatesStream;
		
		internal int FPublishedUpdatesIndexNumber;
		
		internal TEDBMemoryStream FPublishedUpdatesCompressStream;
		
		internal TEDBRowsetRow FPublishedUpdatesRow;
		
		internal TEDBRowsetRowValues FPublishedUpdatesRowValues;
		
		internal TEDBRowsetRow FPublishedUpdatesNewRow;
		
		internal TEDBRowsetRowValues FPublishedUpdatesNewRowValues;
		
		internal TEDBMemoryStream FLoggedRowStream;
		
		internal TEDBRowsetRow FLoggedRow;
		
		internal TEDBRowsetRowValues FLoggedRowValues;
		
		internal TEDBMemoryStream FBlobCompressStream;
		
		internal bool FCheckingConfigLoad;
		
		internal bool FCheckingInformationLoad;
		
		internal bool FConstraintsDeletedRows;
		
		/// <summary>
		/// Set by BuildIndex when a row with a duplicate key is marked deleted during a build with
		/// RemoveDuplicateRows.
		/// </summary>
		internal bool FIndexBuildDeletedRows;
		
		/// <summary>
		/// Only constructs the four managers, each with this table manager as owner.
		/// BeginFileOperation follows this call with InitializeTableFileManagers.
		/// </summary>
		internal void CreateTableFileManagers()
		{
			FRowsetManager = new TEDBRowsetManager(this);
			FIndexManager = new TEDBIndexManager(this);
			FBlobManager = new TEDBBlobManager(this);
			FPublishedUpdatesManager = new TEDBPublishedUpdatesManager(this);
		}
		
		/// <summary>
		/// Each field goes through an object temporary because FreeAndNil takes an object by
		/// reference; the cast back stores its result in the typed field.
		/// </summary>
		internal void FreeTableFileManagers()
		{
			object tempobj = FRowsetManager;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
			FRowsetManager = tempobj as TEDBRowsetManager;
			
			object tempobj2 = FIndexManager;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj2);
			FIndexManager = tempobj2 as TEDBIndexManager;
			
			object tempobj3 = FBlobManager;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj3);
			FBlobManager = tempobj3 as TEDBBlobManager;
			
			object tempobj4 = FPublishedUpdatesManager;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj4);
			FPublishedUpdatesManager = tempobj4 as TEDBPublishedUpdatesManager;
		}
		
		/// <summary>
		/// Creates the rowset navigator, then one index navigator per entry of FTable.Indexes. It
		/// needs FRowsetManager and FIndexManager to exist already.
		/// </summary>
		internal void CreateNavigators()
		{
			int IndexNumber;
			int Counter;
			
			FRowsetNavigator = new Evberel.TelriTia.Data.Engine.TEDBRowsetNavigator(FRowsetManager);
			{
				var tableManager = this;
				var src = FIndexNavigators;
				// _LenT is the new array length. A negative count gives an empty array, and
				// existing entries are copied only up to the new length; with 2 old entries and 3
				// indexes, slots 0 and 1 are kept and slot 2 starts null.
				int _LenT = FTable.Indexes.Count;
				TEDBIndexNavigator[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexNavigator[(int)tmpLength];
				TEDBIndexNavigator[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FIndexNavigators = result;
			}
			int FirstIndex = 0;
			int LastIndex = FTable.Indexes.Count - 1;
			Counter = FirstIndex;
			// LastIndex is Count-1, so with zero indexes it is -1 and the loop is skipped.
			// Otherwise it is raised by one so the do-while stops after the last slot; with 3
			// indexes it visits 0, 1 and 2.
			if (LastIndex >= Counter)
			{
				LastIndex++;
				do
				{
					IndexNumber = Counter;
					FIndexNavigators[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexNavigator(FIndexManager, IndexNumber);
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
		/// <summary>
		/// Frees the rowset navigator and every index navigator, leaving the array at its old
		/// length with each slot holding what FreeAndNil left.
		/// </summary>
		internal void FreeNavigators()
		{
			int IndexNumber;
			int Counter;
			object tempobj;
			
			object tempobj2 = FRowsetNavigator;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj2);
			FRowsetNavigator = tempobj2 as TEDBRowsetNavigator;
			int FirstIndex = 0;
			TEDBIndexNavigator[] Navigators = FIndexNavigators;
			// The bound comes from the array itself, not from FTable.Indexes, so a null array
			// gives -1 and nothing in the loop runs.
			int LastIndex = (Navigators != null ? Navigators.Length : 0) - 1;
			Counter = FirstIndex;
			if (LastIndex >= Counter)
			{
				LastIndex++;
				do
				{
					IndexNumber = Counter;
					tempobj = FIndexNavigators[IndexNumber];
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
					FIndexNavigators[IndexNumber] = tempobj as TEDBIndexNavigator;
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
		/// <summary>
		/// Builds one key buffer per index, with the session's character set and the index
		/// definition, and with capacity for one item per index column.
		/// </summary>
		internal void CreateKeyValues()
		{
			int IndexNumber;
			int Counter;
			TEDBIndex index;
			
			{
				var tableManager = this;
				var src = FKeyValues;
				int _LenT = FTable.Indexes.Count;
				TEDBIndexKeyValues[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexKeyValues[(int)tmpLength];
				TEDBIndexKeyValues[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FKeyValues = result;
			}
			int FirstIndex = 0;
			int LastIndex = FTable.Indexes.Count - 1;
			Counter = FirstIndex;
			if (LastIndex >= Counter)
			{
				LastIndex++;
				do
				{
					IndexNumber = Counter;
					index = FTable.Indexes[IndexNumber];
					// Index type 4 gets a TEDBContainedIndexKeyValues; every other type gets a
					// TEDBIndexKeyValues. The same choice is made in AddKeyValues.
					if (index.IndexType != 4)
						FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
					else
						FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
					// Capacity equals the number of index columns; an index with 2 columns gets a
					// buffer of 2 items.
					FKeyValues[IndexNumber].Capacity = index.IndexColumns.Count;
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
		/// <summary>
		/// Type is read from FTable.Indexes by slot, so this must run while FKeyValues still lines
		/// up with FTable.Indexes one to one.
		/// </summary>
		internal void FreeKeyValues()
		{
			int IndexNumber;
			int Counter;
			TEDBIndex index;
			object tempobj;
			int FirstIndex = 0;
			TEDBIndexKeyValues[] KeyValuesArray = FKeyValues;
			int LastIndex = (KeyValuesArray != null ? KeyValuesArray.Length : 0) - 1;
			Counter = FirstIndex;
			if (LastIndex >= Counter)
			{
				LastIndex++;
				do
				{
					IndexNumber = Counter;
					// Null slots are skipped. For types other than 4, the items are cleared with
					// DeleteAll before the buffer is freed.
					if (FKeyValues[IndexNumber] != null)
					{
						index = FTable.Indexes[IndexNumber];
						if (index.IndexType != 4)
							FKeyValues[IndexNumber].DeleteAll();
						tempobj = FKeyValues[IndexNumber];
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
						FKeyValues[IndexNumber] = tempobj as TEDBIndexKeyValues;
					}
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
		internal void CreateLocks()
		{
			FRowLocks = new Evberel.TelriTia.Data.Engine.TEDBRowLocks();
			FTransactionRowLocks = new Evberel.TelriTia.Data.Engine.TEDBRowLocks();
			FConstraintRowLocks = new Evberel.TelriTia.Data.Engine.TEDBRowLocks();
		}
		
		internal void FreeLocks()
		{
			object tempobj = FRowLocks;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
			FRowLocks = tempobj as Evberel.TelriTia.Data.Engine.TEDBRowLocks;
			
			object tempobj2 = FTransactionRowLocks;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj2);
			FTransactionRowLocks = tempobj2 as Evberel.TelriTia.Data.Engine.TEDBRowLocks;
			
			object tempobj3 = FConstraintRowLocks;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj3);
			FConstraintRowLocks = tempobj3 as Evberel.TelriTia.Data.Engine.TEDBRowLocks;
		}
		
		/// <summary>
		/// Resizes the array to the current FTable.Indexes.Count, keeping existing slots, and puts
		/// a new navigator at IndexNumber. IndexNumber must be below that count.
		/// </summary>
		internal void AddIndexNavigator(int IndexNumber)
		{
			{
				var tableManager = this;
				var src = FIndexNavigators;
				int _LenT = FTable.Indexes.Count;
				TEDBIndexNavigator[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexNavigator[(int)tmpLength];
				TEDBIndexNavigator[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FIndexNavigators = result;
			}
			// Whatever was in this slot is replaced without being freed here; ClearIndexNavigator
			// frees it before calling this method.
			FIndexNavigators[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexNavigator(FIndexManager, IndexNumber);
		}
		
		/// <summary>
		/// Same resize as AddIndexNavigator, then a new buffer at IndexNumber of the class and
		/// capacity CreateKeyValues would choose for that index.
		/// </summary>
		internal void AddKeyValues(int IndexNumber)
		{
			TEDBIndex index;
			
			{
				var tableManager = this;
				var src = FKeyValues;
				int _LenT = FTable.Indexes.Count;
				TEDBIndexKeyValues[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexKeyValues[(int)tmpLength];
				TEDBIndexKeyValues[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FKeyValues = result;
			}
			index = FTable.Indexes[IndexNumber];
			if (index.IndexType != 4)
				FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
			else
				FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
			FKeyValues[IndexNumber].Capacity = index.IndexColumns.Count;
		}
		
		/// <summary>
		/// Adds the keys of every live row, numbers 1 to FRowsetManager.LastNumber, to index
		/// IndexNumber. Returns false only when the progress check asks to stop and Abortable is
		/// true. Exceptions propagate after the row, the row values and the progress state are
		/// released.
		/// </summary>
		internal bool BuildIndex(int IndexNumber, bool Abortable = true, bool RemoveDuplicateRows = false)
		{
			bool result = default;
			TEDBRowsetRowValues RowValues;
			int RowNumber;
			TEDBRowsetRow Row;
			
			// StartProgress is matched by the EndProgress in the outer finally, so progress
			// reporting ends even when a key insert throws.
			DatabaseManager.SessionManager.StartProgress();
			try
			{
				// One row-values object serves every row: each pass points it at the current row
				// instead of allocating a new one.
				RowValues = new Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
				try
				{
					RowNumber = 1;
					result = true;
					// The branch depends on the type of FIndexManager.ActiveIndex, not of
					// FTable.Indexes[IndexNumber]. Type 4 takes the per-word path through
					// InsertNewTextKeys.
					if (FIndexManager.ActiveIndex.IndexType != 4)
					{
						while (result && (RowNumber <= FRowsetManager.LastNumber))
						{
							// Reads ahead in direction 1, up to MaxReadAheadBuffers rows. The
							// finally hands every row back with PutRow, even when the insert
							// throws.
							Row = FRowsetManager.GetRow(RowNumber, true, 1, FRowsetManager.MaxReadAheadBuffers);
							try
							{
								if (Row.Status != 1)
								{
									RowValues.Row = Row;
									try
									{
										// Only error code 601 is caught for removal, and only when
										// RemoveDuplicateRows is set. Such a row is given status 1
										// and FIndexBuildDeletedRows is flagged. Every other
										// failure is raised again to the caller.
										InsertNewKey(RowValues, RowNumber, IndexNumber);
									}
									catch (System.Exception E)
									{
										System.Exception exception = E;
										// When the error is rethrown, the bare throw keeps the
										// original stack. The row has already been skipped, and
										// PutRow still runs in the finally.
										if (RemoveDuplicateRows && (exception as Evberel.TelriTia.Data.Engine.EEDBException) != null && (exception as Evberel.TelriTia.Data.Engine.EEDBException).ErrorCode == 601)
										{
											Row.Status = 1;
											FIndexBuildDeletedRows = true;
										}
										else
											throw;
									}
								}

							    var manager = DatabaseManager.SessionManager;
							    // Percent done, rounded: row 3 of 8 gives 37.5, and Math.Round's
							    // default to-even rounding turns it into 38. LastNumber cannot be
							    // zero here, because RowNumber starts at 1 and stays at or below
							    // it.
							    result = manager.CheckProgressInterval((int)System.Math.Round((double)RowNumber / (double)FRowsetManager.LastNumber * 100));
							    // A build that is not abortable ignores a stop request and always
							    // runs to the last row. Verify's repair uses this.
							    if (!Abortable)
									result = true;
								RowNumber++;
							}
							finally
							{
								FRowsetManager.PutRow(Row);
							}
						}
					}
					else
					{
						while (result && (RowNumber <= FRowsetManager.LastNumber))
						{
							Row = FRowsetManager.GetRow(RowNumber, true, 1, FRowsetManager.MaxReadAheadBuffers);
							try
							{
								if (Row.Status != 1)
								{
									RowValues.Row = Row;
									// Unlike the other branch, no error is caught here, so a
									// failure from any word's insert ends the build and
									// propagates.
									InsertNewTextKeys(RowValues, RowNumber, IndexNumber);
								}

							    var manager = DatabaseManager.SessionManager;
							    result = manager.CheckProgressInterval((int)System.Math.Round((double)RowNumber / (double)FRowsetManager.LastNumber * 100));
							    if (!Abortable)
									result = true;
								RowNumber++;
							}
							finally
							{
								FRowsetManager.PutRow(Row);
							}
						}
					}
				}
				finally
				{
					// RowValues is freed even when a key insert throws.
					object tempobj = RowValues;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
					RowValues = tempobj as Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues;
				}
			}
			finally
			{
				DatabaseManager.SessionManager.EndProgress();
			}
			return result;
		}
		
		/// <summary>
		/// Frees the navigator in the slot. AddIndexNavigator then resizes the array to the current
		/// index count and fills the slot again; used before an index is rebuilt.
		/// </summary>
		internal void ClearIndexNavigator(int IndexNumber)
		{
			object tempobj = FIndexNavigators[IndexNumber];
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
			AddIndexNavigator(IndexNumber);
		}
		
		/// <summary>
		/// Frees the key buffer, calling DeleteAll first for types other than 4, and then creates a
		/// new one for the index's current definition through AddKeyValues.
		/// </summary>
		internal void ClearKeyValues(int IndexNumber)
		{
			if (FKeyValues[IndexNumber] != null)
			{
				TEDBIndex index = FTable.Indexes[IndexNumber];
				if (index.IndexType != 4)
					FKeyValues[IndexNumber].DeleteAll();
				object tempobj = FKeyValues[IndexNumber];
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				FKeyValues[IndexNumber] = tempobj as TEDBIndexKeyValues;
			}
			AddKeyValues(IndexNumber);
		}
		
		/// <summary>
		/// Runs while FTable.Indexes still counts the removed index. Example with Count 4 and
		/// IndexNumber 1: slots 2 and 3 shift to 1 and 2, the array shrinks to 3, the removed
		/// navigator is freed, and the rest are renumbered 0, 1, 2.
		/// </summary>
		internal void DeleteIndexNavigator(int IndexNumber)
		{
			int Counter;
			int FirstIndex;
			int i;
			
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			// Removing the last slot needs no shift. Otherwise Count-(IndexNumber+1) entries move
			// down; with 4 and 1 that is 2 entries.
			if (IndexNumber < FTable.Indexes.Count - 1)
				System.Array.Copy((Array)FIndexNavigators, IndexNumber + 1, (Array)FIndexNavigators, IndexNumber, FTable.Indexes.Count - (IndexNumber + 1));
			{
				var tableManager = this;
				var src = FIndexNavigators;
				object tempobj;
				
				// The new length is one less than the index count; the old last slot, now a copy
				// of its neighbour after the shift, is dropped.
				int _LenT = FTable.Indexes.Count - 1;
				TEDBIndexNavigator[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexNavigator[(int)tmpLength];
				TEDBIndexNavigator[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FIndexNavigators = result;
				
				tempobj = IndexNavigator;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				IndexNavigator = tempobj as TEDBIndexNavigator;
			}
			// Renumbers slots 0 to Count-2 so that each navigator's IndexNumber matches its new
			// position. InsertNewKey and the other key methods index FKeyValues with that number.
			FirstIndex = 0;
			int LastIndex = FTable.Indexes.Count - 2;
			Counter = FirstIndex;
			if (LastIndex >= Counter)
			{
				LastIndex++;
				do
				{
					i = Counter;
					FIndexNavigators[i].IndexNumber = i;
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
		/// <summary>
		/// Same shift and shrink as DeleteIndexNavigator, applied to the key buffers; no
		/// renumbering follows.
		/// </summary>
		internal void DeleteKeyValues(int IndexNumber)
		{
			TEDBIndex index = FTable.Indexes[IndexNumber];
			var KeyValues = FKeyValues[IndexNumber];
			if (IndexNumber < FTable.Indexes.Count - 1)
				System.Array.Copy((Array)FKeyValues, IndexNumber + 1, (Array)FKeyValues, IndexNumber, FTable.Indexes.Count - (IndexNumber + 1));
			{
				var tableManager = this;
				var src = FKeyValues;
				object tempobj;
				
				int _LenT = FTable.Indexes.Count - 1;
				TEDBIndexKeyValues[] arrayOfT = src;
				long tmpLength = _LenT;
				if (_LenT < 0)
					tmpLength = 0;
				var dest = new TEDBIndexKeyValues[(int)tmpLength];
				TEDBIndexKeyValues[] result = dest;
				if ((_LenT > 0) && (arrayOfT != null))
				{
					long copyLength = arrayOfT.Length;
					if (copyLength > _LenT)
						copyLength = _LenT;
					if (copyLength > 0)
						System.Array.Copy((Array)arrayOfT, (Array)result, (int)copyLength);
				}
				tableManager.FKeyValues = result;
				
				if (index.IndexType != 4)
					KeyValues.DeleteAll();
				tempobj = KeyValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				KeyValues = tempobj as TEDBIndexKeyValues;
			}
		}
		
		/// <summary>
		/// Returns 0 when the row is unchanged. It returns 1 when the row cannot be reached, has
		/// status 1 or has a different Version, and 3 when its UpdateCounter differs and the
		/// modified check applies. Example: RowVersion 4 against a stored version 5 gives 1.
		/// </summary>
		internal int RefreshRow(int RowNumberToCheck, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false)
		{
			int result = default;
			TEDBRowsetNavigator RowsetNavigator;
			
			result = 0;
			// CheckForChanges runs outside the try; the UnlockObject in the finally covers only
			// the navigation and checks.
			CheckForChanges(false);
			var GotoFlag = default(bool);
			try
			{
				RowsetNavigator = FRowsetNavigator;
				// The deleted and version checks run before the modified check, so a row that is
				// both deleted and modified reports 1.
				if (!RowsetNavigator.GotoNumber(RowNumberToCheck, 0, ref GotoFlag) || RowsetNavigator.Row.Status == 1 || RowsetNavigator.Row.Version != RowVersion)
					result = 1;
				else if (!SkipRowModifiedCheck)
				{
					// The update-counter check runs only when it is not skipped, and only when the
					// caller forces it or the session has DetectRowChanges on;
					// ForceRowModifiedCheck does not override SkipRowModifiedCheck.
					if (ForceRowModifiedCheck || DatabaseManager.SessionManager.DetectRowChanges)
					{
						if (RowsetNavigator.Row.UpdateCounter != RowUpdateCounter)
							result = 3;
					}
				}
			}
			finally
			{
				UnlockObject(TEDBLockType.ltRead);
			}
			return result;
		}
		
		/// <summary>
		/// Looks in the session's own locks first. During a transaction, unless IncludeTransaction
		/// is false, it also looks in the locks kept for the transaction.
		/// </summary>
		internal bool RowLocked(int RowNumber, bool IncludeTransaction = true)
		{
			bool result = default;
			
			result = FRowLocks.Find(RowNumber);
			if ((!result) && IncludeTransaction && (FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0)
				result = FTransactionRowLocks.Find(RowNumber);
			return result;
		}
		
		/// <summary>
		/// Returns true without recording a row lock when the table is exclusively locked.
		/// Otherwise it takes the lock in the file or reuses one the transaction holds, and returns
		/// false when retries run out.
		/// </summary>
		internal bool LockRow(object LockOwner, int RowNumber, bool KeepTransactionLock = true)
		{
			bool result = default;
			TEDBRowLock RowLock = default;
			int RetryCount;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0)
			{
				// A lock kept for the current transaction is still held in the file, so it moves
				// back to FRowLocks under the new owner without another file lock.
				if (((FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0) && FTransactionRowLocks.Find(RowNumber, ref RowLock))
				{
					RowLock.Owner = LockOwner;
					// KeepTransaction is only ever switched on here, never cleared; a lock that
					// was already kept stays kept even when KeepTransactionLock is false.
					if (KeepTransactionLock)
						RowLock.KeepTransaction = KeepTransactionLock;
					FRowLocks.AddRowLock(RowNumber, RowLock);
					// Delete is used once the lock object lives on in FRowLocks; UnlockRow uses
					// Remove when the lock is dropped.
					FTransactionRowLocks.Delete(RowNumber);
				}
				else
				{
					// Attempts are counted by RetryCount. With RowLockRetries 3 the file lock is
					// tried 3 times, with a Sleep of RowLockWait after each failure, the last one
					// included. With 0 or fewer, one failed attempt ends it without sleeping.
					RetryCount = 0;
					while (!FRowsetManager.LockRow(RowNumber))
					{
						if (DatabaseManager.SessionManager.RowLockRetries > 0)
							Evberel.TelriTia.Data.Engine.Units.edbenv.Sleep((uint)DatabaseManager.SessionManager.RowLockWait);
						RetryCount++;
						if (RetryCount >= DatabaseManager.SessionManager.RowLockRetries)
						{
							result = false;
							break;
						}
					}
					// The lock is recorded only after the file lock succeeded.
					if (result)
						FRowLocks.Add(LockOwner, RowNumber, KeepTransactionLock);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns true when the table is exclusively locked, and false when the session holds no
		/// lock on the row or the file unlock fails.
		/// </summary>
		internal bool UnlockRow(int RowNumber)
		{
			bool result = default;
			bool RemoveRowLock;
			TEDBRowLock RowLock = default;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0)
			{
				// Only locks in FRowLocks count; a row whose lock sits in FTransactionRowLocks
				// returns false here.
				result = FRowLocks.Find(RowNumber, ref RowLock);
				if (result)
				{
					RemoveRowLock = true;
					try
					{
						// During a transaction, a lock marked KeepTransaction stays locked in the
						// file and moves to FTransactionRowLocks instead of being unlocked.
						if ((FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0 && RowLock.KeepTransaction)
						{
							FTransactionRowLocks.AddRowLock(RowNumber, RowLock);
							RemoveRowLock = false;
						}
						else if (!FRowsetManager.UnlockRow(RowNumber))
							result = false;
					}
					finally
					{
						// The entry leaves FRowLocks in every case, even when the file unlock
						// fails or throws. Delete is used when the lock object now lives in
						// FTransactionRowLocks, Remove otherwise.
						if (RemoveRowLock)
							FRowLocks.Remove(RowNumber);
						else
							FRowLocks.Delete(RowNumber);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Releases the session's locks for one owner, or for every owner when LockOwner is null,
		/// with the same keep-for-transaction rule as UnlockRow. A null FRowLocks or an exclusive
		/// table lock gives true.
		/// </summary>
		internal bool UnlockAllRows(object LockOwner = null)
		{
			bool result = default;
			bool RemoveRowLock;
			int RowNumber;
			TEDBRowLock RowLock = default;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0 && FRowLocks != null)
			{
				RowNumber = 0;
				// FindNext walks the locks starting from RowNumber 0, updating RowNumber and
				// RowLock with each one found.
				while (FRowLocks.FindNext(ref RowNumber, ref RowLock))
				{
					// Owners are compared with object.Equals, so two different but equal owner
					// objects match.
					if (LockOwner == null || object.Equals(RowLock.Owner, LockOwner))
					{
						RemoveRowLock = true;
						try
						{
							if ((FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0 && RowLock.KeepTransaction)
							{
								FTransactionRowLocks.AddRowLock(RowNumber, RowLock);
								RemoveRowLock = false;
							}
							else if (!FRowsetManager.UnlockRow(RowNumber))
							{
								// The first failed file unlock stops the walk and returns false;
								// locks after it stay held. The failing entry itself is still
								// taken out of FRowLocks by the finally.
								result = false;
								break;
							}
						}
						finally
						{
							if (RemoveRowLock)
								FRowLocks.Remove(RowNumber);
							else
								FRowLocks.Delete(RowNumber);
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Unlocks in the file every lock kept for the transaction and empties the set; stops with
		/// false at the first failure, whose entry is still removed.
		/// </summary>
		internal bool UnlockAllTransactionRows()
		{
			bool result = default;
			int RowNumber;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0 && FTransactionRowLocks != null)
			{
				RowNumber = 0;
				while (FTransactionRowLocks.FindNext(ref RowNumber))
				{
					try
					{
						if (!FRowsetManager.UnlockRow(RowNumber))
						{
							result = false;
							break;
						}
					}
					finally
					{
						FTransactionRowLocks.Remove(RowNumber);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns a new word list built from the index's first column. The caller owns the list;
		/// every caller here frees it in a finally.
		/// </summary>
		internal TEDBWordList GetWordList(TEDBRowValues RowValues, int IndexNumber)
		{
			TEDBWordList result = default;
			TEDBIndex Index;
			string FilteredText = default;
			
			Index = FTable.Indexes[IndexNumber];
			// With a TextFilterTypeColumn, that column's string value of the same row is passed to
			// FilterText together with the source text, and the filtered text is split into words;
			// without one, the raw text is split.
			if (Index.TextFilterTypeColumn != null)
				Index.FilterText(RowValues.Items[Index.TextFilterTypeColumn.Position].AsString, RowValues.Items[Index.IndexColumns[0].SourceColumn.Position].AsString, ref FilteredText);
			else
				FilteredText = RowValues.Items[Index.IndexColumns[0].SourceColumn.Position].AsString;
			result = Index.BuildWordList(FilteredText, false);
			return result;
		}
		
		/// <summary>
		/// Fills the index's key buffer from the row through SetKeyValues, then asks the navigator
		/// whether that key is stored for ExistingRowNumber.
		/// </summary>
		internal bool VerifyExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			bool result = default;
			TEDBIndexNavigator IndexNavigator;
			
			IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(ExistingRowValues, IndexNavigator.IndexNumber, true);
			// The navigator's own IndexNumber picks the buffer; after DeleteIndexNavigator
			// renumbers, it equals IndexNumber.
			result = IndexNavigator.Verify(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
			return result;
		}
		
		/// <summary>
		/// Checks that every word of the row's text is stored in the index for this row. It returns
		/// true for an empty word list, and false at the first missing word or on any exception.
		/// </summary>
		internal bool VerifyExistingTextKeys(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			bool result = default;
			int WordNumber;
			TEDBWordList WordList;
			TEDBIndexKeyValues KeyValues;
			TEDBIndexNavigator IndexNavigator;
			
			result = true;
			try
			{
				WordList = GetWordList(ExistingRowValues, IndexNumber);
				try
				{
					int FirstWord = 0;
					int LastWord = WordList.NumWords - 1;
					WordNumber = FirstWord;
					if (LastWord >= WordNumber)
					{
						LastWord++;
						do
						{
							KeyValues = FKeyValues[IndexNumber];
							KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
							// The key for each word is the word itself plus the row ID taken from
							// the row's first column.
							KeyValues.RowID = ExistingRowValues.Items[0].AsInteger;
							IndexNavigator = FIndexNavigators[IndexNumber];
							result = IndexNavigator.Verify(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
							
							// Verification stops at the first word not found; the remaining words
							// are not checked.
							if (!result)
								break;
							WordNumber++;
						} while (!(WordNumber == LastWord));
					}
				}
				finally
				{
					object tempobj = WordList;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
					WordList = tempobj as TEDBWordList;
				}
			}
			catch (System.Exception)
			{
				// Any error while building the list or verifying is turned into false instead of
				// propagating, so VerifyIndexKeys marks the index bad.
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Errors from the navigator's Insert propagate; BuildIndex catches error code 601 from
		/// here when it removes duplicate rows.
		/// </summary>
		internal void InsertNewKey(TEDBRowValues NewRowValues, int NewRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(NewRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], NewRowNumber);
		}
		
		/// <summary>
		/// Inserts one key per word of the row's text, each as word plus row ID from the first
		/// column, all under NewRowNumber. Errors propagate; the word list is freed in the finally.
		/// </summary>
		internal void InsertNewTextKeys(TEDBRowValues NewRowValues, int NewRowNumber, int IndexNumber)
		{
			int WordNumber;
			TEDBWordList WordList;
			TEDBIndexKeyValues KeyValues;
			TEDBIndexNavigator IndexNavigator;
			
			WordList = GetWordList(NewRowValues, IndexNumber);
			try
			{
				int FirstWord = 0;
				int LastWord = WordList.NumWords - 1;
				WordNumber = FirstWord;
				if (LastWord >= WordNumber)
				{
					LastWord++;
					do
					{
						KeyValues = FKeyValues[IndexNumber];
						KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
						KeyValues.RowID = NewRowValues.Items[0].AsInteger;
						IndexNavigator = FIndexNavigators[IndexNumber];
						IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], NewRowNumber);
						WordNumber++;
					} while (!(WordNumber == LastWord));
				}
			}
			finally
			{
				object tempobj = WordList;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				WordList = tempobj as TEDBWordList;
			}
		}
		
		/// <summary>
		/// Does nothing when KeyValuesModified finds the key unchanged. Otherwise the old key is
		/// removed and the new one inserted.
		/// </summary>
		internal void UpdateExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			if (KeyValuesModified(ExistingRowValues, IndexNavigator.IndexNumber))
			{
				// The old key is built from FRowsetNavigator's current row and row number, so the
				// navigator must be on the stored version of the row being updated.
				DeleteExistingKey(FRowsetNavigator.RowValues, FRowsetNavigator.RowNumber, IndexNavigator.IndexNumber);
				InsertNewKey(ExistingRowValues, ExistingRowNumber, IndexNavigator.IndexNumber);
			}
		}
		
		/// <summary>
		/// Works only when the index's source column is marked Modified. The old word list comes
		/// from FRowsetNavigator's row and the new one from ExistingRowValues.
		/// </summary>
		internal void UpdateExistingTextKeys(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			TEDBWordList ExistingWordList;
			int WordNumber;
			TEDBWordList WordList;
			TEDBWordList WordDifferences;
			TEDBIndexKeyValues KeyValues;
			TEDBIndexNavigator IndexNavigator;
			
			if ((ExistingRowValues.Items[FTable.Indexes[IndexNumber].IndexColumns[0].SourceColumn.Position] as TEDBRowValue).Modified)
			{
				WordList = GetWordList(FRowsetNavigator.RowValues, IndexNumber);
				try
				{
					ExistingWordList = GetWordList(ExistingRowValues, IndexNumber);
					try
					{
						// The first difference, old list against new, is deleted with the old
						// RowID. The second, new against old, is inserted with the new RowID. Both
						// use ExistingRowNumber.
						WordDifferences = WordList.Difference(ExistingWordList);
						try
						{
							int FirstWord = 0;
							int LastWord = WordDifferences.NumWords - 1;
							WordNumber = FirstWord;
							if (LastWord >= WordNumber)
							{
								LastWord++;
								do
								{
									KeyValues = FKeyValues[IndexNumber];
									KeyValues.Items[0].AsString = WordDifferences.Words[WordNumber].Value;
									KeyValues.RowID = FRowsetNavigator.RowValues.Items[0].AsInteger;
									IndexNavigator = FIndexNavigators[IndexNumber];
									IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
									WordNumber++;
								} while (!(WordNumber == LastWord));
							}
						}
						finally
						{
							object tempobj = WordDifferences;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
							WordDifferences = tempobj as TEDBWordList;
						}
						// The first difference list is freed before the second is built; the word
						// lists are freed in the reverse order of their creation.
						WordDifferences = ExistingWordList.Difference(WordList);
						try
						{
							int FirstNewWord = 0;
							int LastNewWord = WordDifferences.NumWords - 1;
							WordNumber = FirstNewWord;
							if (LastNewWord >= WordNumber)
							{
								LastNewWord++;
								do
								{
									KeyValues = FKeyValues[IndexNumber];
									KeyValues.Items[0].AsString = WordDifferences.Words[WordNumber].Value;
									KeyValues.RowID = ExistingRowValues.Items[0].AsInteger;
									IndexNavigator = FIndexNavigators[IndexNumber];
									IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
									WordNumber++;
								} while (!(WordNumber == LastNewWord));
							}
						}
						finally
						{
							object tempobj2 = WordDifferences;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj2);
							WordDifferences = tempobj2 as TEDBWordList;
						}
					}
					finally
					{
						object tempobj3 = ExistingWordList;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj3);
						ExistingWordList = tempobj3 as TEDBWordList;
					}
				}
				finally
				{
					object tempobj4 = WordList;
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj4);
					WordList = tempobj4 as TEDBWordList;
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the key from the given row values and removes it for ExistingRowNumber; errors
		/// from the navigator's Delete propagate.
		/// </summary>
		internal void DeleteExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(ExistingRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
		}
		
		/// <summary>
		/// Removes one key per word of the row's text, each as word plus row ID from the first
		/// column; the word list is freed in the finally.
		/// </summary>
		internal void DeleteExistingTextKeys(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			int WordNumber;
			TEDBWordList WordList;
			TEDBIndexKeyValues KeyValues;
			TEDBIndexNavigator IndexNavigator;
			
			WordList = GetWordList(ExistingRowValues, IndexNumber);
			try
			{
				int FirstWord = 0;
				int LastWord = WordList.NumWords - 1;
				WordNumber = FirstWord;
				if (LastWord >= WordNumber)
				{
					LastWord++;
					do
					{
						KeyValues = FKeyValues[IndexNumber];
						KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
						KeyValues.RowID = ExistingRowValues.Items[0].AsInteger;
						IndexNavigator = FIndexNavigators[IndexNumber];
						IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
						WordNumber++;
					} while (!(WordNumber == LastWord));
				}
			}
			finally
			{
				object tempobj = WordList;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				WordList = tempobj as TEDBWordList;
			}
		}
		
		/// <summary>
		/// True only when all of the table's files exist: rowset and index always, BLOB only with
		/// BLOB columns, and published updates only for a published table.
		/// </summary>
		internal bool GetExists()
		{
			bool result = default;
			
			result = true;
			if ((!FRowsetManager.FileExists || !FIndexManager.FileExists || (FTable.Columns.HasBlobColumns && !FBlobManager.FileExists) || (FTable.IsPublished && !FPublishedUpdatesManager.FileExists)))
				result = false;
			return result;
		}
		
		/// <summary>
		/// Sum of the file sizes; for example rowset 8000 plus index 2000 plus BLOB 500 gives
		/// 10500. Published updates are added only when IncludeUpdates is set and the table is
		/// published.
		/// </summary>
		internal long GetSize(bool IncludeUpdates = true)
		{
			long result = default;
			
			result = FRowsetManager.FileStream.Size + FIndexManager.FileStream.Size;
			if (FTable.Columns.HasBlobColumns)
				result += FBlobManager.FileStream.Size;
			if (IncludeUpdates && FTable.IsPublished)
				result += FPublishedUpdatesManager.FileStream.Size;
			return result;
		}
		
		/// <summary>
		/// Computed from LastNumber times BufferSize rather than from the file size; 10 buffers of
		/// 4096 give 40960. It is 0 for an unpublished table.
		/// </summary>
		internal long GetPublishedUpdatesSize()
		{
			long result = default;
			
			result = 0;
			if (FTable.IsPublished)
				result += FPublishedUpdatesManager.LastNumber * FPublishedUpdatesManager.BufferSize;
			return result;
		}
		
		/// <summary>
		/// Creates and opens the files in the same order as the other lifecycle methods below:
		/// rowset, index, then BLOB and published updates when the table has them.
		/// </summary>
		internal void CreateAndOpenTableFileManagers()
		{
			FRowsetManager.CreateAndOpen();
			FIndexManager.CreateAndOpen();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.CreateAndOpen();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.CreateAndOpen();
		}
		
		/// <summary>
		/// Opens existing files, skipping the BLOB and published-updates files when the table has
		/// none.
		/// </summary>
		internal void OpenTableFileManagers()
		{
			FRowsetManager.Open();
			FIndexManager.Open();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Open();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Open();
		}
		
		/// <summary>
		/// Calls Reopen on each file the table uses, in the same order as OpenTableFileManagers.
		/// </summary>
		internal void ReopenTableFileManagers()
		{
			FRowsetManager.Reopen();
			FIndexManager.Reopen();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Reopen();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Reopen();
		}
		
		/// <summary>
		/// BeginFileOperation calls this right after creating the managers, so they can rename,
		/// drop or copy files without the table being open.
		/// </summary>
		internal void InitializeTableFileManagers()
		{
			FRowsetManager.Initialize();
			FIndexManager.Initialize();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Initialize();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Initialize();
		}
		
		/// <summary>
		/// Null checks allow this to run after FreeTableFileManagers or when the managers were
		/// never created.
		/// </summary>
		internal void CloseTableFileManagers()
		{
			if (FRowsetManager != null)
				FRowsetManager.Close();
			if (FIndexManager != null)
				FIndexManager.Close();
			if (FTable.Columns.HasBlobColumns && FBlobManager != null)
				FBlobManager.Close();
			if (FTable.IsPublished && FPublishedUpdatesManager != null)
				FPublishedUpdatesManager.Close();
		}
			
		/// <summary>
		/// Releases a row lock taken by this session in the file, even one marked to be kept for
		/// the transaction. It is used when a lock just taken has to be given up again.
		/// </summary>
		internal void ReleaseRowLock(int RowNumber)
		{
			TEDBRowLock RowLock = default;
			// Clearing KeepTransaction makes UnlockRow unlock the file instead of moving the lock
			// into FTransactionRowLocks.
			if (FRowLocks.Find(RowNumber, ref RowLock))
				RowLock.KeepTransaction = false;
			UnlockRow(RowNumber);
		}
		
		/// <summary>
		/// Rereads the row and raises an error when it was deleted, replaced or (when that is
		/// checked) modified since it was read.
		/// </summary>
		public override void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false)
		{
			// Result 0 needs no action; only 1 and 3 raise an error.
			switch (RefreshRow(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck))
			{
				case 1:
					RowDeletedError();
					break;
				case 3:
					RowModifiedError();
					break;
			}
		}
		
		/// <summary>
		/// Locks the row for RowOwner unless this session already holds it, then rereads it. A
		/// lock that the transaction holds is handed back to the session by LockRow. A lock taken
		/// here is given up again when the row turns out to be deleted or modified.
		/// Returns true only when this call took the lock, so the caller knows to release it.
		/// </summary>
		public override bool LockAndRefresh(object RowOwner, int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false, bool KeepTransactionLock = true)
		{
			bool result = false;
			// False counts only the session's own locks. A lock held for the transaction goes
			// through LockRow, which hands it back.
			if (!RowLocked(RowNumber, false))
			{
				if (!LockRow(RowOwner, RowNumber, KeepTransactionLock))
					RowLockError();
				else
				{
					result = true;
					// The reread happens only after the lock is held, so the row cannot change
					// between the check and the lock.
					switch (RefreshRow(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck))
					{
						case 1:
							ReleaseRowLock(RowNumber);
							RowDeletedError();
							break;
						case 3:
							ReleaseRowLock(RowNumber);
							RowModifiedError();
							break;
					}
				}
			}
			else
				Refresh(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck);
			return result;
		}
		
		/// <summary>
		/// When the locked row is not the row now expected, the lock just taken is given up before
		/// the visibility error is raised.
		/// </summary>
		public override void CheckLockVisibility(int LockedRowNumber, int RowNumber)
		{
			if (LockedRowNumber != RowNumber)
			{
				ReleaseRowLock(LockedRowNumber);
				RowVisibilityError();
			}
		}
		
		public override void Unlock(int RowNumber)
		{
			// UnlockRow returns false both when the file unlock fails and when the session holds
			// no lock on the row; either raises the error.
			if (!UnlockRow(RowNumber))
				RowUnlockError();
		}
		
		/// <summary>
		/// A LockOwner releases only that owner's locks; locks kept for a transaction stay with
		/// it. Null releases every lock of the session, those held for the transaction included.
		/// </summary>
		public override void UnlockAll(object LockOwner = null)
		{
			// Releases the session's own locks first; with a null owner the transaction's kept
			// locks follow.
			if (!UnlockAllRows(LockOwner))
				RowUnlockError();
			if (LockOwner == null && !UnlockAllTransactionRows())
				RowUnlockError();
		}
		
		public override TEDBRowsetRow CreateNewRow()
		{
			TEDBRowsetRow result = FRowsetManager.CreateNewRow();
			return result;
		}
		
		/// <summary>
		/// Direction 0 reads the single row; any other direction reads ahead up to the rowset's
		/// buffer limit. The row must be handed back with PutRow.
		/// </summary>
		public override TEDBRowsetRow GetRow(int RowNumber, int Direction)
		{
			TEDBRowsetRow result;
			if (Direction == (int)TEDBReadDirection.rdNone)
				result = FRowsetManager.GetRow(RowNumber, false, Direction, 1);
			else
				result = FRowsetManager.GetRow(RowNumber, true, Direction, FRowsetManager.MaxReadAheadBuffers);
			return result;
		}
		
		public override void PutRow(TEDBRowsetRow Row)
		{
			FRowsetManager.PutRow(Row);
		}
		
		/// <summary>
		/// The index file is copied first, so a failed create can be undone with
		/// RestoreIndexBackupCopy. Returns false when the build was stopped; the new index is then
		/// removed again, as it is on an error.
		/// </summary>
		public override bool CreateIndex(int IndexNumber, bool CreateEmpty = false)
		{
			bool result;
			// Order: copy the index file, add the in-memory navigator and key buffer, then create
			// the index in the file. The error and stop paths undo the last three steps in
			// reverse.
			CreateIndexBackupCopy();
			AddIndexNavigator(IndexNumber);
			AddKeyValues(IndexNumber);
			FIndexManager.CreateIndex(IndexNumber);
			try
			{
				if (CreateEmpty)
					result = true;
				else
					result = BuildIndex(IndexNumber, true);
			}
			catch (System.Exception)
			{
				// Dropping in the file comes before removing the in-memory slots, so
				// FTable.Indexes still counts this index while DeleteKeyValues and
				// DeleteIndexNavigator shrink the arrays.
				FIndexManager.DropIndex(IndexNumber);
				DeleteKeyValues(IndexNumber);
				DeleteIndexNavigator(IndexNumber);
				throw;
			}
			if (!result)
			{
				FIndexManager.DropIndex(IndexNumber);
				DeleteKeyValues(IndexNumber);
				DeleteIndexNavigator(IndexNumber);
			}
			return result;
		}
		
		/// <summary>
		/// Keeps a copy of the index file before the index definition changes, so EndAlterIndex
		/// or CancelAlterIndex can go back to it.
		/// </summary>
		public override void BeginAlterIndex(int IndexNumber)
		{
			CreateIndexBackupCopy();
		}
		
		/// <summary>
		/// Rebuilds the index from the rows under its new definition. With RemoveDuplicateRows,
		/// rows whose key is a duplicate are deleted instead of failing the build. Returns false
		/// when the build was stopped; the index file is then restored from its copy.
		/// </summary>
		public override bool EndAlterIndex(int IndexNumber, bool RemoveDuplicateRows = false)
		{
			bool result;
			// The key buffer and navigator are recreated before the file index is altered, so the
			// build uses the index's new definition.
			ClearKeyValues(IndexNumber);
			ClearIndexNavigator(IndexNumber);
			FIndexManager.AlterIndex(IndexNumber);
			try
			{
				result = BuildIndex(IndexNumber, true, RemoveDuplicateRows);
			}
			catch (System.Exception)
			{
				// On an error or a stop, only the index file is restored from its copy; the
				// in-memory buffer and navigator created above stay in place.
				RestoreIndexBackupCopy();
				throw;
			}
			if (!result)
				RestoreIndexBackupCopy();
			return result;
		}
		
		public override void CancelAlterIndex(int IndexNumber)
		{
			RestoreIndexBackupCopy();
		}
		
		/// <summary>
		/// The index is dropped from the file first, and the in-memory entries are removed
		/// afterwards, while FTable.Indexes still counts the removed index. With CreateBackup the
		/// index file is copied first.
		/// </summary>
		public override bool DropIndex(int IndexNumber, bool CreateBackup = true)
		{
			bool result;
			if (CreateBackup)
				CreateIndexBackupCopy();
			// The in-memory slots are removed only when the file manager reports that the index
			// was dropped.
			result = FIndexManager.DropIndex(IndexNumber);
			if (result)
			{
				DeleteKeyValues(IndexNumber);
				DeleteIndexNavigator(IndexNumber);
			}
			return result;
		}
		
		/// <summary>
		/// Starts a file-level transaction for a batch of updates, unless the table is already in
		/// a transaction, in which case the batch simply joins it. The transaction lock is held
		/// until EndBatchUpdate or AbortBatchUpdate, and the table is kept open for the batch.
		/// </summary>
		public override void BeginBatchUpdate()
		{
			// A table already in a transaction does nothing here; the batch runs inside that
			// transaction.
			if ((FTable.ObjectState & TEDBObjectStates.osInTransaction) == 0)
			{
				// Setup order: keep-open state saved, transaction lock, batch and transaction
				// flags, then file transactions. The catch undoes these steps in reverse.
				SaveKeepOpen();
				LockObject(TEDBLockType.ltTransaction);
				FTable.StartBatchUpdate();
				FTable.StartTransaction();
				try
				{
					// FKeepOpen is set only after all file transactions have started.
					StartFileTransactions();
					FKeepOpen = true;
				}
				catch (System.Exception)
				{
					RollbackFiles();
					RestoreKeepOpen();
					FTable.EndTransaction();
					FTable.EndBatchUpdate();
					UnlockObject(TEDBLockType.ltTransaction);
					throw;
				}
			}
		}
		
		/// <summary>
		/// The rowset, index, BLOB and published-updates files each start, commit or roll back
		/// their own file-level transaction; the last two only when the table has them.
		/// </summary>
		private void StartFileTransactions()
		{
			FRowsetManager.StartTransaction();
			FIndexManager.StartTransaction();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.StartTransaction();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.StartTransaction();
		}

		/// <summary>
		/// Commits the files in the same order StartFileTransactions started them.
		/// </summary>
		private void CommitFiles(bool FlushAfterCommit)
		{
			FRowsetManager.Commit(FlushAfterCommit);
			FIndexManager.Commit(FlushAfterCommit);
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Commit(FlushAfterCommit);
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Commit(FlushAfterCommit);
		}

		/// <summary>
		/// Rolls back the files in the same order as StartFileTransactions.
		/// </summary>
		private void RollbackFiles()
		{
			FRowsetManager.Rollback();
			FIndexManager.Rollback();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Rollback();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Rollback();
		}

		/// <summary>
		/// Commits the work done so far in a batch without ending it. Outside a batch it does
		/// nothing.
		/// </summary>
		public override void FlushBatchUpdate()
		{
			if ((FTable.ObjectState & TEDBObjectStates.osInBatchUpdate) != 0)
			{
				// The write lock is held only for the commit and the restart of the file
				// transactions.
				LockObject(TEDBLockType.ltWrite);
				try
				{
					CommitFiles(DatabaseManager.SessionManager.FlushWrites);
					// Committing ends the file-level transaction, so a new one is started for the
					// rest of the batch.
					StartFileTransactions();
				}
				finally
				{
					UnlockObject(TEDBLockType.ltWrite);
				}
				// A null owner releases every row lock, the ones kept for the transaction
				// included, once the commit is done.
				UnlockAll(null);
			}
		}
		
		/// <summary>
		/// Commits under a write lock, then undoes BeginBatchUpdate's setup in reverse order;
		/// nothing happens outside a batch.
		/// </summary>
		public override void EndBatchUpdate()
		{
			if ((FTable.ObjectState & TEDBObjectStates.osInBatchUpdate) != 0)
			{
				LockObject(TEDBLockType.ltWrite);
				try
				{
					CommitFiles(DatabaseManager.SessionManager.FlushWrites);
				}
				finally
				{
					UnlockObject(TEDBLockType.ltWrite);
				}
				// Row locks are released after the commit, and the transaction lock is the last
				// thing released.
				UnlockAll(null);
				RestoreKeepOpen();
				FTable.EndTransaction();
				FTable.EndBatchUpdate();
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Undoes every change made since BeginBatchUpdate.
		/// </summary>
		public override void AbortBatchUpdate()
		{
			if ((FTable.ObjectState & TEDBObjectStates.osInBatchUpdate) != 0)
			{
				// Unlike EndBatchUpdate, no write lock is taken for the rollback.
				RollbackFiles();
				UnlockAll(null);
				RestoreKeepOpen();
				FTable.EndTransaction();
				FTable.EndBatchUpdate();
				UnlockObject(TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Outside a transaction the files are written. Inside one only the update counters are
		/// increased, so other sessions see that a change happened, and the data itself waits for
		/// Commit.
		/// </summary>
		public virtual void Write(bool FlushAfterWrite = false)
		{
			if ((FTable.ObjectState & TEDBObjectStates.osInTransaction) == 0)
			{
				FRowsetManager.Write(FlushAfterWrite);
				FIndexManager.Write(FlushAfterWrite);
				if (FTable.Columns.HasBlobColumns)
					FBlobManager.Write(FlushAfterWrite);
				if (FTable.IsPublished)
					FPublishedUpdatesManager.Write(FlushAfterWrite);
			}
			else
			{
				// Inside a transaction each file's update counter goes up, but nothing is written
				// until Commit.
				FRowsetManager.IncUpdateCounter();
				FIndexManager.IncUpdateCounter();
				if (FTable.Columns.HasBlobColumns)
					FBlobManager.IncUpdateCounter();
				if (FTable.IsPublished)
					FPublishedUpdatesManager.IncUpdateCounter();
			}
		}
		
		/// <summary>
		/// Joins the table's transaction: the files keep their changes in memory until Commit or
		/// Rollback, and the table stays open meanwhile. Nothing happens outside a transaction.
		/// CheckOpened false is used while the manager is still opening, before it counts as open.
		/// If any file fails to start, every file is rolled back before the error is passed on.
		/// </summary>
		public virtual void StartTransaction(bool CheckOpened = true)
		{
			// CheckOpened false lets the transaction start while the manager is not yet open;
			// otherwise FOpened must be set.
			if ((FOpened || !CheckOpened) && (FTable.ObjectState & TEDBObjectStates.osInTransaction) != 0)
			{
				SaveKeepOpen();
				try
				{
					StartFileTransactions();
					FKeepOpen = true;
				}
				catch (System.Exception)
				{
					// Files that had already started are rolled back too, and the keep-open state
					// goes back to what SaveKeepOpen stored.
					RollbackFiles();
					RestoreKeepOpen();
					throw;
				}
			}
		}
		
		/// <summary>
		/// Commits only an open manager inside a transaction. Row locks, the ones kept for the
		/// transaction included, are released after the files are committed.
		/// </summary>
		public virtual void Commit(bool FlushAfterCommit = true)
		{
			if (FOpened && (FTable.ObjectState & TEDBObjectStates.osInTransaction) != 0)
			{
				CommitFiles(FlushAfterCommit);
				UnlockAll(null);
				RestoreKeepOpen();
			}
		}
		
		/// <summary>
		/// Same guard and ending as Commit, with a rollback of every file instead of a commit.
		/// </summary>
		public virtual void Rollback()
		{
			if (FOpened && (FTable.ObjectState & TEDBObjectStates.osInTransaction) != 0)
			{
				RollbackFiles();
				UnlockAll(null);
				RestoreKeepOpen();
			}
		}
		
		/// <summary>
		/// Inside a transaction this only raises the update counters, because Write does not write
		/// then.
		/// </summary>
		public override void Flush()
		{
			Write(true);
		}
		
		/// <summary>
		/// Works on the files of a closed manager: file managers are made just for the call when
		/// the manager has none, and freed again afterwards.
		/// </summary>
		internal bool BeginFileOperation()
		{
			// Returns true when it had to create the managers; that value must be passed to
			// EndFileOperation, which frees only managers made here.
			bool result = FRowsetManager == null;
			if (result)
			{
				CreateTableFileManagers();
				InitializeTableFileManagers();
			}
			return result;
		}
		
		internal void EndFileOperation(bool CreatedManagers)
		{
			if (CreatedManagers)
				FreeTableFileManagers();
		}
		
		/// <summary>
		/// Renames the chosen files of the (closed) table to NewName. The blob file is renamed
		/// only when the table has blob columns, and the published updates file only when it is
		/// published.
		/// </summary>
		public virtual void Rename(string NewName, bool Rows = true, bool Indexes = true, bool Blobs = true, bool Updates = true)
		{
			// The files are renamed one at a time; an error stops the renames that follow, and the
			// managers are freed either way.
			bool CreatedManagers = BeginFileOperation();
			try
			{
				if (Rows)
					FRowsetManager.Rename(NewName);
				if (Indexes)
					FIndexManager.Rename(NewName);
				if (Blobs && FTable.Columns.HasBlobColumns)
					FBlobManager.Rename(NewName);
				if (Updates && FTable.IsPublished)
					FPublishedUpdatesManager.Rename(NewName);
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// Deletes every file of the (closed) table. With IgnoreErrors a file that cannot be
		/// deleted is left behind without an error.
		/// </summary>
		public virtual void Drop(bool IgnoreErrors = false)
		{
			bool CreatedManagers = BeginFileOperation();
			try
			{
				// One try covers all four drops, so with IgnoreErrors a failure also skips the
				// drops of the files after the failing one.
				try
				{
					FRowsetManager.Drop();
					FIndexManager.Drop();
					if (FTable.Columns.HasBlobColumns)
						FBlobManager.Drop();
					if (FTable.IsPublished)
						FPublishedUpdatesManager.Drop();
				}
				catch (System.Exception)
				{
					if (!IgnoreErrors)
						throw;
				}
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// Keeps a copy of the chosen files under the copy extension. With MoveFiles the files are
		/// renamed (the table must be closed); otherwise they are copied and stay in use. An
		/// earlier copy is replaced unless KeepExistingCopy is set.
		/// </summary>
		public virtual void CreateBackupCopy(bool MoveFiles, bool Rows, bool Indexes, bool Blobs, bool Updates, bool KeepExistingCopy = false)
		{
			bool CreatedManagers = BeginFileOperation();
			try
			{
				if (Rows)
					CreateFileBackupCopy(FRowsetManager, MoveFiles, KeepExistingCopy);
				if (Indexes)
					CreateFileBackupCopy(FIndexManager, MoveFiles, KeepExistingCopy);
				if (Blobs && FTable.Columns.HasBlobColumns)
					CreateFileBackupCopy(FBlobManager, MoveFiles, KeepExistingCopy);
				if (Updates && FTable.IsPublished)
					CreateFileBackupCopy(FPublishedUpdatesManager, MoveFiles, KeepExistingCopy);
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// With KeepExistingCopy, a file whose backup copy already exists is left untouched;
		/// otherwise a new copy is made, moved or copied by MoveFile.
		/// </summary>
		internal void CreateFileBackupCopy(TEDBTableFileManager Manager, bool MoveFile, bool KeepExistingCopy)
		{
			if (!KeepExistingCopy || !FileManager.FileExists(Manager.GetBackupCopyFileName(), false))
				Manager.CreateBackupCopy(MoveFile);
		}
		
		/// <summary>
		/// Puts the copies made by CreateBackupCopy back in place of the chosen files. The copies
		/// are kept until DropBackupCopy.
		/// </summary>
		public virtual void RestoreBackupCopy(bool MoveFiles, bool Rows, bool Indexes, bool Blobs, bool Updates)
		{
			// Same file selection as CreateBackupCopy: the BLOB file only with BLOB columns, the
			// updates file only for a published table.
			bool CreatedManagers = BeginFileOperation();
			try
			{
				if (Rows)
					FRowsetManager.RestoreBackupCopy(MoveFiles);
				if (Indexes)
					FIndexManager.RestoreBackupCopy(MoveFiles);
				if (Blobs && FTable.Columns.HasBlobColumns)
					FBlobManager.RestoreBackupCopy(MoveFiles);
				if (Updates && FTable.IsPublished)
					FPublishedUpdatesManager.RestoreBackupCopy(MoveFiles);
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// Deletes the chosen backup copies, using temporary managers when the manager is closed.
		/// </summary>
		public virtual void DropBackupCopy(bool Rows, bool Indexes, bool Blobs, bool Updates)
		{
			bool CreatedManagers = BeginFileOperation();
			try
			{
				if (Rows)
					FRowsetManager.DropBackupCopy();
				if (Indexes)
					FIndexManager.DropBackupCopy();
				if (Blobs && FTable.Columns.HasBlobColumns)
					FBlobManager.DropBackupCopy();
				if (Updates && FTable.IsPublished)
					FPublishedUpdatesManager.DropBackupCopy();
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// Checks the table's files and, unless StructureOnly, that every row has its keys in
		/// every index. Errors found are logged and set FoundErrors; with RepairErrors an index
		/// that misses keys is rebuilt. Returns false when the progress check asked to stop.
		/// </summary>
		public bool Verify(ref bool FoundErrors, bool RepairErrors = false, bool StructureOnly = false)
		{
			// Progress runs across both phases, and the index-key check is skipped when the file
			// check asked to stop.
			bool result;
			TEDBLocalSessionManager SessionManager = DatabaseManager.SessionManager;
			SessionManager.StartProgress();
			try
			{
				result = VerifyTableFileManagers(ref FoundErrors, RepairErrors);
				if (result && !StructureOnly)
					result = VerifyIndexKeys(ref FoundErrors, RepairErrors);
			}
			finally
			{
				SessionManager.EndProgress();
			}
			return result;
		}
		
		/// <summary>
		/// Scans every live row and checks its key in each index not yet marked bad. After the
		/// scan, each bad index is logged and, with RepairErrors, rebuilt. Returns false when the
		/// progress check asked to stop.
		/// </summary>
		internal bool VerifyIndexKeys(ref bool FoundErrors, bool RepairErrors)
		{
			bool result = true;
			// One flag per index. Once an index is marked bad it is not checked again for later
			// rows.
			bool[] BadIndexes = new bool[FTable.Indexes.Count];
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
			try
			{
				// The scan ends when the progress check asks to stop; indexes already found bad
				// are still logged and repaired below.
				for (int RowNumber = 1; result && RowNumber <= FRowsetManager.LastNumber; RowNumber++)
				{
					TEDBRowsetRow Row = FRowsetManager.GetRow(RowNumber, true, 1, FRowsetManager.MaxReadAheadBuffers);
					try
					{
						if (Row.Status != 1)
						{
							RowValues.Row = Row;
							for (int IndexNumber = 0; IndexNumber <= FTable.Indexes.Count - 1; IndexNumber++)
							{
								if (!BadIndexes[IndexNumber])
								{
									bool KeyFound;
									if (FTable.Indexes[IndexNumber].IndexType != TEDBIndexType.itText)
										KeyFound = VerifyExistingKey(RowValues, RowNumber, IndexNumber);
									else
										KeyFound = VerifyExistingTextKeys(RowValues, RowNumber, IndexNumber);
									if (!KeyFound)
									{
										BadIndexes[IndexNumber] = true;
										FoundErrors = true;
									}
								}
							}
						}
					}
					finally
					{
						FRowsetManager.PutRow(Row);
					}
					// Progress is checked after every row, deleted ones included; row 50 of 200
					// gives 25.
					result = DatabaseManager.SessionManager.CheckProgressInterval((int)System.Math.Round((double)RowNumber / (double)FRowsetManager.LastNumber * 100));
				}
			}
			finally
			{
				object tempobj = RowValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				RowValues = tempobj as TEDBRowsetRowValues;
			}
			bool Repaired = false;
			// Repair uses the same steps as EndAlterIndex, but BuildIndex runs non-abortable and
			// its result is not checked.
			for (int IndexNumber = 0; IndexNumber <= BadIndexes.Length - 1; IndexNumber++)
			{
				if (BadIndexes[IndexNumber])
				{
					if (RepairErrors)
					{
						ClearKeyValues(IndexNumber);
						ClearIndexNavigator(IndexNumber);
						FIndexManager.AlterIndex(IndexNumber);
						BuildIndex(IndexNumber, false);
						Repaired = true;
					}
					LogVerifyMessage("The index does not hold the keys of every row", FTable.Indexes[IndexNumber], RepairErrors);
				}
			}
			// All repaired indexes are written and flushed once, after the loop.
			if (Repaired)
				Write(true);
			return result;
		}
		
		/// <summary>
		/// Copies the rows into NewTableManager in the order of IndexToUse, so the new files hold
		/// the rows in that order. Row IDs are kept. Returns false when the progress check asked
		/// to stop.
		/// </summary>
		public bool Optimize(TEDBTableManager NewTableManager, TEDBIndex IndexToUse)
		{
			// NewRow and the two row-values objects are allocated once and reused for every copied
			// row; the finally frees all three.
			bool result;
			int NewRowNumber = 0, NewRowVersion = 0, NewRowUpdateCounter = 0;
			int TotalRead;
			bool FoundChanges = false;
			TEDBRowsetRow NewRow = NewTableManager.CreateNewRow();
			TEDBRowsetRowValues NewRowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, NewTableManager.Table.Columns, true);
			NewRowValues.Row = NewRow;
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
			try
			{
				DatabaseManager.SessionManager.StartProgress();
				try
				{
					result = true;
					// The navigator is taken by the index's Position, which must match its slot in
					// FIndexNavigators.
					TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexToUse.Position];
					IndexNavigator.First(ref FoundChanges);
					TotalRead = 1;
					// The walk ends at the end of the index or at row number 0.
					while (result && !IndexNavigator.EoF && IndexNavigator.RowNumber != 0)
					{
						// The read-ahead count comes from the index navigator, since the rows are
						// read in index order, not file order.
						TEDBRowsetRow Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, true, 1, IndexNavigator.GetReadAhead(IndexNavigator.RowNumber, 1, FRowsetManager.MaxReadAheadBuffers));
						try
						{
							RowValues.Row = Row;
							// NewRow is reset and the values cleared before each copy, so no
							// column carries over from the previous row.
							NewRow.Initialize();
							NewRowValues.Clear();
							NewRowValues.Assign(RowValues);
							NewTableManager.InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, true);
						}
						finally
						{
							FRowsetManager.PutRow(Row);
						}
						// RowCount is clamped to at least 1 to avoid dividing by zero; 50 of 200
						// rows gives 25.
						result = DatabaseManager.SessionManager.CheckProgressInterval((int)System.Math.Round((double)TotalRead / (double)System.Math.Max(FRowsetManager.RowCount, 1) * 100));
						IndexNavigator.Next(ref FoundChanges);
						TotalRead++;
					}
					// Headers are copied and the new table marked modified only when every row was
					// copied.
					if (result)
					{
						NewTableManager.CopyHeaders(this);
						NewTableManager.SetModified();
					}
				}
				finally
				{
					DatabaseManager.SessionManager.EndProgress();
				}
			}
			finally
			{
				object tempobj = RowValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				tempobj = NewRowValues;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				tempobj = NewRow;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
			}
			return result;
		}
		
		/// <summary>
		/// Writes the table's files to TargetFileStream one after the other, each as chunks ended
		/// by a zero length. For a published table a marker tells whether its published updates
		/// follow (BackupUpdates). Returns false when the progress check asked to stop.
		/// </summary>
		public bool Backup(TEDBFileStream TargetFileStream, long TotalSize, ref long CurrentSize, int BackupCompression = 6, bool BackupUpdates = true)
		{
			// The order rowset, index, BLOB, published updates must match Restore. Each file is
			// backed up only when the previous one returned true.
			bool result = FRowsetManager.Backup(TargetFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result)
				result = FIndexManager.Backup(TargetFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result && FTable.Columns.HasBlobColumns)
				result = FBlobManager.Backup(TargetFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result && FTable.IsPublished)
			{
				// The marker is written only for a published table. Restore reads it only when its
				// own table is published, so both sides must agree on IsPublished.
				TargetFileStream.WriteInteger(BackupUpdates ? 1 : 0);
				if (BackupUpdates)
					result = FPublishedUpdatesManager.Backup(TargetFileStream, TotalSize, ref CurrentSize, BackupCompression);
			}
			return result;
		}
		
		/// <summary>
		/// Reads back what Backup wrote into the table's (newly created) files. Returns false when
		/// the progress check asked to stop.
		/// </summary>
		public bool Restore(TEDBFileStream SourceFileStream, long TotalSize, ref long CurrentSize, int BackupCompression = 6)
		{
			bool result = FRowsetManager.Restore(SourceFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result)
				result = FIndexManager.Restore(SourceFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result && FTable.Columns.HasBlobColumns)
				result = FBlobManager.Restore(SourceFileStream, TotalSize, ref CurrentSize, BackupCompression);
			if (result && FTable.IsPublished)
			{
				int UpdatesIncluded = 0;
				// A non-zero marker means the published updates were written after the other
				// files.
				SourceFileStream.ReadInteger(ref UpdatesIncluded);
				if (UpdatesIncluded != 0)
					result = FPublishedUpdatesManager.Restore(SourceFileStream, TotalSize, ref CurrentSize, BackupCompression);
			}
			return result;
		}
		
		/// <summary>
		/// Makes the table published: from now on its changes are logged to its published
		/// updates file, which is created here, empty.
		/// </summary>
		public void Publish(int PublishBy)
		{
			// Sets IsPublished before creating the managers, because InitializeTableFileManagers
			// and the file steps check it.
			FTable.PublishType = PublishBy;
			FTable.IsPublished = true;
			bool CreatedManagers = BeginFileOperation();
			try
			{
				// Any existing updates file is dropped first, so publishing always starts from an
				// empty file.
				FPublishedUpdatesManager.Drop();
				FPublishedUpdatesManager.CreateAndOpen();
				// Temporary managers close the file again; an open manager keeps it open for the
				// running table.
				if (CreatedManagers)
					FPublishedUpdatesManager.Close();
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
		}
		
		/// <summary>
		/// Stops publishing the table and removes its published updates file.
		/// </summary>
		public void Unpublish()
		{
			bool CreatedManagers = BeginFileOperation();
			try
			{
				FPublishedUpdatesManager.Close();
				FPublishedUpdatesManager.Drop();
			}
			finally
			{
				EndFileOperation(CreatedManagers);
			}
			// IsPublished is cleared only after the file was closed and dropped; when either step
			// throws, the table stays published.
			FTable.IsPublished = false;
		}
	}
}
