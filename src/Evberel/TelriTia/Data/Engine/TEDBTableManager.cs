using System;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public partial class TEDBTableManager : TEDBVirtualTableManager
	{
		internal TEDBBaseTable FTable;
		
		internal TEDBFileManager FFileManager;
		
		internal TEDBRowsetManager FRowsetManager;
		
		internal TEDBIndexManager FIndexManager;
		
		internal TEDBBlobManager FBlobManager;
		
		internal TEDBPublishedUpdatesManager FPublishedUpdatesManager;
		
		internal TEDBRowsetNavigator FRowsetNavigator;
		
		internal TEDBIndexNavigator[] FIndexNavigators;
		
		internal TEDBIndexKeyValues[] FKeyValues;
		
		internal TEDBRowLocks FRowLocks;
		
		internal TEDBRowLocks FTransactionRowLocks;
		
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
		
		internal bool FIndexBuildDeletedRows;
		
		internal void CreateTableFileManagers()
		{
			FRowsetManager = new TEDBRowsetManager(this);
			FIndexManager = new TEDBIndexManager(this);
			FBlobManager = new TEDBBlobManager(this);
			FPublishedUpdatesManager = new TEDBPublishedUpdatesManager(this);
		}
		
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
		/// Index navigators are sized to FTable.Indexes.Count and resized in place, keeping any
		/// entries already there. Position i always refers to index number i.
		/// </summary>
		internal void CreateNavigators()
		{
			int IndexNumber;
			int Counter;
			
			FRowsetNavigator = new Evberel.TelriTia.Data.Engine.TEDBRowsetNavigator(FRowsetManager);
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
			int FirstIndex = 0;
			int LastIndex = FTable.Indexes.Count - 1;
			Counter = FirstIndex;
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
					// Index type 4 needs the contained-key variant of the key values. Capacity is
					// set to the number of index columns so each key can hold every column.
					if (index.IndexType != 4)
						FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
					else
						FKeyValues[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValues(SessionManager.Settings.CharacterSet, FTable.Indexes[IndexNumber]);
					// Capacity equals the number of key columns in the index.
					FKeyValues[IndexNumber].Capacity = index.IndexColumns.Count;
					Counter++;
				} while (!(Counter == LastIndex));
			}
		}
		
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
					if (FKeyValues[IndexNumber] != null)
					{
						index = FTable.Indexes[IndexNumber];
						// DeleteAll is called only on non-type-4 key values before they are freed,
						// matching how they were created.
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
			// The array is grown to the new index count first, so IndexNumber must already be
			// counted in FTable.Indexes.
			FIndexNavigators[IndexNumber] = new Evberel.TelriTia.Data.Engine.TEDBIndexNavigator(FIndexManager, IndexNumber);
		}
		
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
		/// Fills an index by walking every row number from 1 to LastNumber and skipping rows whose
		/// status is 1. Returns false only when Abortable is true and the progress check asks to
		/// stop. Every fetched row goes back through PutRow, even on failure.
		/// </summary>
		internal bool BuildIndex(int IndexNumber, bool Abortable = true, bool RemoveDuplicateRows = false)
		{
			bool result = default;
			TEDBRowsetRowValues RowValues;
			int RowNumber;
			TEDBRowsetRow Row;
			
			DatabaseManager.SessionManager.StartProgress();
			try
			{
				RowValues = new Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, FTable.Columns, true);
				try
				{
					RowNumber = 1;
					result = true;
					if (FIndexManager.ActiveIndex.IndexType != 4)
					{
						while (result && (RowNumber <= FRowsetManager.LastNumber))
						{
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
										// failure is swallowed without marking anything.
										InsertNewKey(RowValues, RowNumber, IndexNumber);
									}
									catch (System.Exception E)
									{
										System.Exception exception = E;
										if (RemoveDuplicateRows && (exception as Evberel.TelriTia.Data.Engine.EEDBException) != null && (exception as Evberel.TelriTia.Data.Engine.EEDBException).ErrorCode == 601)
										{
											Row.Status = 1;
											FIndexBuildDeletedRows = true;
										}
									}
								}

							    var manager = DatabaseManager.SessionManager;
							    // The progress percentage is rounded. For example, row 250 of 1000
							    // gives 25. Abortable set to false overrides any request to stop.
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
									// Index type 4 is the word index, and each row adds one key
									// per word. Its failures are not caught here.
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
		
		internal void ClearIndexNavigator(int IndexNumber)
		{
			object tempobj = FIndexNavigators[IndexNumber];
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
			FIndexNavigators[IndexNumber] = tempobj as TEDBIndexNavigator;
		}
		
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
		}
		
		/// <summary>
		/// Must be called while FTable.Indexes still includes the removed index: the shift and new
		/// length both use Count - 1. Later navigators slide down one slot and are renumbered so
		/// IndexNumber matches their slot again.
		/// </summary>
		internal void DeleteIndexNavigator(int IndexNumber)
		{
			int Counter;
			int FirstIndex;
			int i;
			
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			// Moves the entries after IndexNumber down one place. For example, with 4 indexes and
			// IndexNumber 1, slots 2 and 3 move to 1 and 2.
			if (IndexNumber < FTable.Indexes.Count - 1)
				System.Array.Copy((Array)FIndexNavigators, IndexNumber + 1, (Array)FIndexNavigators, IndexNumber, FTable.Indexes.Count - (IndexNumber + 1));
			{
				var tableManager = this;
				var src = FIndexNavigators;
				object tempobj;
				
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
				
				// The removed navigator is freed only after the array no longer refers to it.
				tempobj = IndexNavigator;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempobj);
				IndexNavigator = tempobj as TEDBIndexNavigator;
			}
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
		/// Same ordering rule as DeleteIndexNavigator: the index must still be in FTable.Indexes
		/// when this runs.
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
		/// Returns 0 when the row is still current, 1 when it is gone, deleted or has a different
		/// version, and 3 when only its update counter changed. The update counter is compared only
		/// when SkipRowModifiedCheck is false and either ForceRowModifiedCheck or the session's
		/// DetectRowChanges is set.
		/// </summary>
		internal int RefreshRow(int RowNumberToCheck, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false)
		{
			int result = default;
			TEDBRowsetNavigator RowsetNavigator;
			
			result = 0;
			CheckForChanges(false);
			var GotoFlag = default(bool);
			try
			{
				RowsetNavigator = FRowsetNavigator;
				if (!RowsetNavigator.GotoNumber(RowNumberToCheck, 0, ref GotoFlag) || RowsetNavigator.Row.Status == 1 || RowsetNavigator.Row.Version != RowVersion)
					result = 1;
				else if (!SkipRowModifiedCheck)
				{
					if (ForceRowModifiedCheck || DatabaseManager.SessionManager.DetectRowChanges)
					{
						if (RowsetNavigator.Row.UpdateCounter != RowUpdateCounter)
							result = 3;
					}
				}
			}
			finally
			{
				// Runs in a finally block to release the read lock, so it runs even if GotoNumber
				// throws. CheckForChanges(false) is called first, outside the try, so if it
				// throws, no unlock happens here.
				UnlockObject(TEDBLockType.ltRead);
			}
			return result;
		}
		
		internal bool RowLocked(int RowNumber, bool IncludeTransaction = true)
		{
			bool result = default;
			
			result = FRowLocks.Find(RowNumber);
			if ((!result) && IncludeTransaction && (FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0)
				result = FTransactionRowLocks.Find(RowNumber);
			return result;
		}
		
		/// <summary>
		/// Does nothing and returns true while the table is exclusively locked, because the
		/// exclusive lock already covers every row. Otherwise a lock still held by the transaction
		/// is handed back to the session list without touching the row in the file.
		/// </summary>
		internal bool LockRow(object LockOwner, int RowNumber, bool KeepTransactionLock = true)
		{
			bool result = default;
			TEDBRowLock RowLock = default;
			int RetryCount;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0)
			{
				if (((FTable.ObjectState & Evberel.TelriTia.Data.Engine.TEDBObjectStates.osInTransaction) != 0) && FTransactionRowLocks.Find(RowNumber, ref RowLock))
				{
					// Moves the lock from the transaction list to the session list, so the row is
					// tracked in only one of the two. KeepTransaction is only ever turned on here,
					// never off, so a lock kept earlier stays kept.
					RowLock.Owner = LockOwner;
					if (KeepTransactionLock)
						RowLock.KeepTransaction = KeepTransactionLock;
					FRowLocks.AddRowLock(RowNumber, RowLock);
					FTransactionRowLocks.Delete(RowNumber);
				}
				else
				{
					// Tries at least once. With RowLockRetries at 0 or 1 the first failure ends
					// the loop with no sleep, and the value at 0 skips the wait. For example, with
					// 3 retries there are at most 3 attempts and 3 waits of RowLockWait.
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
					if (result)
						FRowLocks.Add(LockOwner, RowNumber, KeepTransactionLock);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns false when the row is not locked in this session, or when the file-level unlock
		/// fails. A lock marked KeepTransaction inside a transaction is moved to the transaction
		/// list instead of being released in the file.
		/// </summary>
		internal bool UnlockRow(int RowNumber)
		{
			bool result = default;
			bool RemoveRowLock;
			TEDBRowLock RowLock = default;
			
			result = true;
			if ((FTable.LockState & Evberel.TelriTia.Data.Engine.TEDBLockStates.lsExclusiveLocked) == 0)
			{
				result = FRowLocks.Find(RowNumber, ref RowLock);
				if (result)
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
							result = false;
					}
					finally
					{
						// Remove and Delete are both used on the session list. Delete is chosen
						// when the lock object has just been passed to the transaction list, and
						// Remove otherwise; the two are kept apart so that each path keeps its own
						// handling.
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
		/// A null LockOwner releases every session lock, while any other value releases only locks
		/// whose owner equals it. The loop stops at the first failed file unlock and returns false,
		/// leaving later rows still locked.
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
				// Starts from row 0 and walks forward, so removing the current entry inside the
				// loop does not skip the next one.
				while (FRowLocks.FindNext(ref RowNumber, ref RowLock))
				{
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
		/// Releases in the file every lock held over from the transaction. An entry is always
		/// dropped from the list in the finally block, even when its unlock fails and the loop
		/// stops.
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
		
		internal TEDBWordList GetWordList(TEDBRowValues RowValues, int IndexNumber)
		{
			TEDBWordList result = default;
			TEDBIndex Index;
			string FilteredText = default;
			
			Index = FTable.Indexes[IndexNumber];
			if (Index.TextFilterTypeColumn != null)
				Index.FilterText(RowValues.Items[Index.TextFilterTypeColumn.Position].AsString, RowValues.Items[Index.IndexColumns[0].SourceColumn.Position].AsString, ref FilteredText);
			else
				FilteredText = RowValues.Items[Index.IndexColumns[0].SourceColumn.Position].AsString;
			result = Index.BuildWordList(FilteredText, false);
			return result;
		}
		
		internal bool VerifyExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			bool result = default;
			TEDBIndexNavigator IndexNavigator;
			
			IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(ExistingRowValues, IndexNavigator.IndexNumber, true);
			// The key values are built from the row first, and Verify then checks them against the
			// index entry for ExistingRowNumber.
			result = IndexNavigator.Verify(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
			return result;
		}
		
		/// <summary>
		/// Every word of the row must be found in the index. Any exception, including one from
		/// building the word list, yields false rather than being thrown.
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
							// Each word reuses the same key-values object, with column 0 as the
							// word and RowID taken from row value 0.
							KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
							KeyValues.RowID = ExistingRowValues.Items[0].AsInteger;
							IndexNavigator = FIndexNavigators[IndexNumber];
							result = IndexNavigator.Verify(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
							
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
				result = false;
			}
			return result;
		}
		
		internal void InsertNewKey(TEDBRowValues NewRowValues, int NewRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(NewRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], NewRowNumber);
		}
		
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
		/// Keys are rewritten only when the indexed values changed. The old key is deleted using
		/// the navigator's current row values, which still hold the values from before the update,
		/// so that navigator must be positioned on this row.
		/// </summary>
		internal void UpdateExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			if (KeyValuesModified(ExistingRowValues, IndexNavigator.IndexNumber))
			{
				DeleteExistingKey(FRowsetNavigator.RowValues, FRowsetNavigator.RowNumber, IndexNavigator.IndexNumber);
				InsertNewKey(ExistingRowValues, ExistingRowNumber, IndexNavigator.IndexNumber);
			}
		}
		
		/// <summary>
		/// Only the difference is applied: words present only in the old text are deleted, then
		/// words present only in the new text are inserted. Unchanged words keep their index
		/// entries.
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
				// FRowsetNavigator.RowValues holds the stored old text here, and ExistingRowValues
				// holds the edited values.
				WordList = GetWordList(FRowsetNavigator.RowValues, IndexNumber);
				try
				{
					ExistingWordList = GetWordList(ExistingRowValues, IndexNumber);
					try
					{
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
									// Old words are deleted with the stored RowID, and new words
									// are inserted with the edited RowID.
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
		
		internal void DeleteExistingKey(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber)
		{
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(ExistingRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
		}
		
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
		/// The blob file is required only when the table has blob columns, and the
		/// published-updates file only when the table is published.
		/// </summary>
		internal bool GetExists()
		{
			bool result = default;
			
			result = true;
			if ((!FRowsetManager.FileExists || !FIndexManager.FileExists || (FTable.Columns.HasBlobColumns && !FBlobManager.FileExists) || (FTable.IsPublished && !FPublishedUpdatesManager.FileExists)))
				result = false;
			return result;
		}
		
		internal long GetSize(bool IncludeUpdates = true)
		{
			long result = default;
			
			// Adds up the file sizes that actually exist: rows and indexes always, blobs and
			// published updates only under the same conditions as GetExists.
			result = FRowsetManager.FileStream.Size + FIndexManager.FileStream.Size;
			if (FTable.Columns.HasBlobColumns)
				result += FBlobManager.FileStream.Size;
			if (IncludeUpdates && FTable.IsPublished)
				result += FPublishedUpdatesManager.FileStream.Size;
			return result;
		}
		
		internal long GetPublishedUpdatesSize()
		{
			long result = default;
			
			result = 0;
			if (FTable.IsPublished)
				result += FPublishedUpdatesManager.LastNumber * FPublishedUpdatesManager.BufferSize;
			return result;
		}
		
		internal void CreateAndOpenTableFileManagers()
		{
			FRowsetManager.CreateAndOpen();
			FIndexManager.CreateAndOpen();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.CreateAndOpen();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.CreateAndOpen();
		}
		
		internal void OpenTableFileManagers()
		{
			FRowsetManager.Open();
			FIndexManager.Open();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Open();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Open();
		}
		
		internal void ReopenTableFileManagers()
		{
			FRowsetManager.Reopen();
			FIndexManager.Reopen();
			if (FTable.Columns.HasBlobColumns)
				FBlobManager.Reopen();
			if (FTable.IsPublished)
				FPublishedUpdatesManager.Reopen();
		}
		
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
		/// Checks for null so it can run after a partial create or after the managers were freed.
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
	}
}
