namespace edblocal {
	using System;
	using edbcommon;
	using edbconfig;
	using edbrow;
	using edbstring;
	
	/// <summary>
	/// TEDBTableManager manages the physical files of a base table.
	///  *
	/// TEDBTableManager is a class descended from TEDBVirtualTableManager.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBTableManager : TEDBVirtualTableManager {
		
		internal edbconfig.TEDBBaseTable FTable;
		
		internal edbfilemgr.TEDBFileManager FFileManager;
		
		internal TEDBRowsetManager FRowsetManager;
		
		internal TEDBIndexManager FIndexManager;
		
		internal TEDBBlobManager FBlobManager;
		
		internal TEDBReplicationManager FReplicationManager;
		
		internal TEDBRowsetNavigator FRowsetNavigator;
		
		internal TEDBIndexNavigator[] FIndexNavigators;
		
		internal TEDBIndexKeyValues[] FKeyValues;
		
		internal TEDBTableManager[] FConstraintTableManagers;
		
		internal edbrow.TEDBRowLocks FRowLocks;
		
		internal edbrow.TEDBRowLocks FTransactionRowLocks;
		
		internal edbrow.TEDBRowLocks FConstraintRowLocks;
		
		internal edbcommon.TEDBMemoryStream FReplicationStream;
		
		internal edbcommon.TEDBMemoryStream FCompressStream;
		
		internal bool FCheckingConfigLoad;
		
		internal bool FCheckingInformationLoad;
		
		/// <summary>
		/// Blob and replication managers exist only when the table has blob columns or is
		/// published. Every other method tests the same two conditions before touching them, so the
		/// conditions must not change between creation and freeing.
		/// </summary>
		internal void CreateTableFileManagers() {
			FRowsetManager = new TEDBRowsetManager(this);
			FIndexManager = new TEDBIndexManager(this);
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager = new TEDBBlobManager(this);
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager = new TEDBReplicationManager(this);
			}
		}
		
		internal void FreeTableFileManagers() {
			object Instance = FRowsetManager;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FRowsetManager = Instance as TEDBRowsetManager;
			Instance = FIndexManager;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FIndexManager = Instance as TEDBIndexManager;
			if (FTable.Columns.BlobColumns.Count > 0) {
				Instance = FBlobManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				FBlobManager = Instance as TEDBBlobManager;
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				Instance = FReplicationManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				FReplicationManager = Instance as TEDBReplicationManager;
			}
		}
		
		internal void CreateNavigators() {
			FRowsetNavigator = new TEDBRowsetNavigator(FRowsetManager);
			System.Array.Resize(ref FIndexNavigators, FTable.Indexes.Count);
			for (int IndexNumber = 0; IndexNumber < FTable.Indexes.Count; IndexNumber++) {
				FIndexNavigators[IndexNumber] = new TEDBIndexNavigator(FIndexManager, IndexNumber);
			}
		}
		
		internal void FreeNavigators() {
			object Instance = FRowsetNavigator;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FRowsetNavigator = Instance as TEDBRowsetNavigator;
			for (int IndexNumber = 0; IndexNumber < FTable.Indexes.Count; IndexNumber++) {
				Instance = FIndexNavigators[IndexNumber];
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				FIndexNavigators[IndexNumber] = Instance as TEDBIndexNavigator;
			}
		}
		
		/// <summary>
		/// Text indexes use contained key values; all other indexes use plain ones. Capacity is set
		/// to the number of index columns, for example 3 for a key on three columns.
		/// </summary>
		internal void CreateKeyValues() {
			System.Array.Resize(ref FKeyValues, FTable.Indexes.Count);
			for (int IndexNumber = 0; IndexNumber < FTable.Indexes.Count; IndexNumber++) {
				edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
				if (Index.IndexType != (int)IndexTypes.itText) {
					FKeyValues[IndexNumber] = new TEDBIndexKeyValues(FTable.Indexes[IndexNumber]);
				}
				else {
					FKeyValues[IndexNumber] = new TEDBContainedIndexKeyValues(FTable.Indexes[IndexNumber]);
				}
				FKeyValues[IndexNumber].Capacity = Index.IndexColumns.Count;
			}
		}
		
		internal void FreeKeyValues() {
			for (int IndexNumber = 0; IndexNumber < FTable.Indexes.Count; IndexNumber++) {
				edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
				if (Index.IndexType != (int)IndexTypes.itText) {
					FKeyValues[IndexNumber].DeleteAll();
				}
				object Instance = FKeyValues[IndexNumber];
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				FKeyValues[IndexNumber] = Instance as TEDBIndexKeyValues;
			}
		}
		
		/// <summary>
		/// The row and transaction lists grow 256 entries at a time. The constraint list keeps the
		/// default growth.
		/// </summary>
		internal void CreateLocks() {
			FRowLocks = new edbrow.TEDBRowLocks();
			FRowLocks.ExpandCount = 256;
			FTransactionRowLocks = new edbrow.TEDBRowLocks();
			FTransactionRowLocks.ExpandCount = 256;
			FConstraintRowLocks = new edbrow.TEDBRowLocks();
		}
		
		internal void FreeLocks() {
			object Instance = FRowLocks;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FRowLocks = Instance as edbrow.TEDBRowLocks;
			Instance = FTransactionRowLocks;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FTransactionRowLocks = Instance as edbrow.TEDBRowLocks;
			Instance = FConstraintRowLocks;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FConstraintRowLocks = Instance as edbrow.TEDBRowLocks;
		}
		
		/// <summary>
		/// The array is resized to the current index count. For this to work, the new index must
		/// already be in FTable.Indexes when this runs.
		/// </summary>
		internal void AddIndexNavigator(int IndexNumber) {
			System.Array.Resize(ref FIndexNavigators, FTable.Indexes.Count);
			FIndexNavigators[IndexNumber] = new TEDBIndexNavigator(FIndexManager, IndexNumber);
		}
		
		internal void AddKeyValues(int IndexNumber) {
			System.Array.Resize(ref FKeyValues, FTable.Indexes.Count);
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			if (Index.IndexType != (int)IndexTypes.itText) {
				FKeyValues[IndexNumber] = new TEDBIndexKeyValues(FTable.Indexes[IndexNumber]);
			}
			else {
				FKeyValues[IndexNumber] = new TEDBContainedIndexKeyValues(FTable.Indexes[IndexNumber]);
			}
			FKeyValues[IndexNumber].Capacity = Index.IndexColumns.Count;
		}
		
		/// <summary>
		/// Adds keys for every row not marked deleted, working through row numbers 1 to LastNumber
		/// in file order. Progress is the row number as a percentage of LastNumber; for example,
		/// row 250 of 1000 reports 25. If the session progress check returns false, the build stops
		/// early and returns false, unless Abortable is false.
		/// </summary>
		internal bool BuildIndex(int IndexNumber, bool Abortable = true) {
			DatabaseManager.SessionManager.StartProgress();
			TEDBRowsetRow Row = null;
			bool Result = default(bool);
			try {
				int RowNumber = 1;
				Result = true;
				// The branch is chosen by the index manager's active index, not by IndexNumber.
				// Callers set that index through CreateIndex or AlterIndex on the index manager
				// before the build.
				if (FIndexManager.ActiveIndex.IndexType != (int)IndexTypes.itText) {
					while (Result && RowNumber <= FRowsetManager.LastNumber) {
						Row = FRowsetManager.GetRow(RowNumber, true, (int)ReadDirections.rdNext, FRowsetManager.MaxReadAheadBuffers);
						try {
							if (Row.Status != (int)RowStatuses.rsDeleted) {
								InsertNewKey(Row.Values, RowNumber, IndexNumber);
							}
							Result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)RowNumber / (double)FRowsetManager.LastNumber * 100d));
							if (!Abortable) {
								Result = true;
							}
							RowNumber += 1;
						}
						finally {
							// The row is returned to the rowset manager even when inserting a key
							// throws.
							FRowsetManager.PutRow(Row);
						}
					}
				}
				else {
					while (Result && RowNumber <= FRowsetManager.LastNumber) {
						Row = FRowsetManager.GetRow(RowNumber, true, (int)ReadDirections.rdNext, FRowsetManager.MaxReadAheadBuffers);
						try {
							if (Row.Status != (int)RowStatuses.rsDeleted) {
								InsertNewTextKeys(Row.Values, RowNumber, IndexNumber);
							}
							Result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)RowNumber / (double)FRowsetManager.LastNumber * 100d));
							if (!Abortable) {
								Result = true;
							}
							RowNumber += 1;
						}
						finally {
							FRowsetManager.PutRow(Row);
						}
					}
				}
			}
			finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return Result;
		}
		
		/// <summary>
		/// Removes entry IndexNumber by shifting the later entries down one place, then shrinks the
		/// array. It expects FTable.Indexes.Count to still include the removed index. For example,
		/// with 4 indexes, removing index 1 copies entries 2 and 3 to 1 and 2, and resizes the
		/// array to 3.
		/// </summary>
		internal void DeleteIndexNavigator(int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			if (IndexNumber < FTable.Indexes.Count - 1) {
				System.Array.Copy(FIndexNavigators, IndexNumber + 1, FIndexNavigators, IndexNumber, FTable.Indexes.Count - (IndexNumber + 1));
			}
			System.Array.Resize(ref FIndexNavigators, System.Math.Max(FTable.Indexes.Count - 1, 0));
			object Instance = IndexNavigator;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			IndexNavigator = Instance as TEDBIndexNavigator;
		}
		
		/// <summary>
		/// Works on the same layout as DeleteIndexNavigator. The index definition is read before
		/// the shift, so its type still matches the removed key values.
		/// </summary>
		internal void DeleteKeyValues(int IndexNumber) {
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
			if (IndexNumber < FTable.Indexes.Count - 1) {
				System.Array.Copy(FKeyValues, IndexNumber + 1, FKeyValues, IndexNumber, FTable.Indexes.Count - (IndexNumber + 1));
			}
			System.Array.Resize(ref FKeyValues, System.Math.Max(FTable.Indexes.Count - 1, 0));
			if (Index.IndexType != (int)IndexTypes.itText) {
				KeyValues.DeleteAll();
			}
			object Instance = KeyValues;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			KeyValues = Instance as TEDBIndexKeyValues;
		}
		
		/// <summary>
		/// Returns 0 when the row is unchanged. It returns rrRowDeleted if the row cannot be
		/// reached, is marked deleted, or has a different version; a different version means the
		/// slot was reused by another row. The update counter is compared only when the check is
		/// not skipped and is either forced or enabled for the session.
		/// </summary>
		internal int RefreshRow(int RowNumberToCheck, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false) {
			int Result = 0;
			// CheckForChanges takes a read lock when it reaches the file check, and the finally
			// block releases it. It also leaves FRowsetNavigator on the row, which UpdateRow and
			// DeleteRow later rely on.
			CheckForChanges(false);
			bool RowFound = default(bool);
			try {
				TEDBRowsetNavigator RowsetNavigator = FRowsetNavigator;
				if (!RowsetNavigator.GotoNumber(RowNumberToCheck, ref RowFound) || RowsetNavigator.Row.Status == (int)RowStatuses.rsDeleted || RowsetNavigator.Row.Version != RowVersion) {
					Result = (int)RefreshResults.rrRowDeleted;
				}
				else {
					if (!SkipRowModifiedCheck) {
						if (ForceRowModifiedCheck || DatabaseManager.SessionManager.DetectRowChanges) {
							if (RowsetNavigator.Row.UpdateCounter != RowUpdateCounter) {
								Result = (int)RefreshResults.rrRowModified;
							}
						}
					}
				}
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltRead);
			}
			return Result;
		}
		
		/// <summary>
		/// Checks the session's own lock lists only, not locks that other sessions hold in the
		/// file. The transaction list is consulted only while a transaction is active.
		/// </summary>
		internal bool RowLocked(int RowNumber, bool IncludeTransaction = true) {
			int LockIndex = 0;
			bool Result = FRowLocks.Find(RowNumber, ref LockIndex);
			if (!Result && IncludeTransaction && (FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
				Result = FTransactionRowLocks.Find(RowNumber, ref LockIndex);
			}
			return Result;
		}
		
		/// <summary>
		/// Tries to lock a row in the file, waiting RowLockWait between tries. It attempts
		/// RowLockRetries + 1 times before giving up. For example, 15 retries with a wait of 100
		/// gives 16 attempts and roughly 1.5 seconds of waiting. Under an exclusive table lock, no
		/// file lock is taken, but the row is still added to FRowLocks so that RowLocked reports
		/// it.
		/// </summary>
		internal bool LockRow(int RowNumber) {
			bool Result = true;
			if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
				int Retries = 0;
				while (!FRowsetManager.LockRow(RowNumber)) {
					Retries += 1;
					if (Retries > DatabaseManager.SessionManager.RowLockRetries) {
						Result = false;
						return Result;
					}
					edbenv.Units.edbenv.Sleep((uint)DatabaseManager.SessionManager.RowLockWait);
				}
			}
			FRowLocks.Add(RowNumber);
			return Result;
		}
		
		/// <summary>
		/// Releases a row lock. Inside a transaction, with IncludeTransaction set, the lock is only
		/// moved to FTransactionRowLocks, and the file lock stays held until commit or rollback.
		/// Outside that case, the file lock is kept if the transaction list already holds the row.
		/// The row always leaves FRowLocks, even if the unlock fails.
		/// </summary>
		internal bool UnlockRow(int RowNumber, bool IncludeTransaction = true) {
			bool Result = true;
			int LockIndex = 0;
			try {
				if (IncludeTransaction && (FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
					FTransactionRowLocks.Add(RowNumber);
				}
				else if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
					if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0 || !FTransactionRowLocks.Find(RowNumber, ref LockIndex)) {
						if (!FRowsetManager.UnlockRow(RowNumber)) {
							Result = false;
							Borland.Delphi.Units.System.ahy = null;
						}
					}
				}
			}
			finally {
				FRowLocks.Remove(RowNumber);
			}
			return Result;
		}
		
		/// <summary>
		/// Walks backwards so that Delete(LockNumber) does not shift the entries still to be
		/// visited. Each entry is removed in the finally block even if its unlock fails. The loop
		/// stops at the first failure, and any rows not yet visited stay in the list.
		/// </summary>
		internal bool UnlockAllRows() {
			bool Result = true;
			edbrow.TEDBRowLocks RowLocks = FRowLocks;
			for (int LockNumber = RowLocks.Count - 1; LockNumber >= 0; LockNumber--) {
				try {
					if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
						FTransactionRowLocks.Add(RowLocks.Locks[LockNumber]);
					}
					else if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0 && !FRowsetManager.UnlockRow(RowLocks.Locks[LockNumber])) {
						Result = false;
						Borland.Delphi.Units.System.ahy = null;
						break;
					}
				}
				finally {
					RowLocks.Delete(LockNumber);
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Releases every lock held by the transaction, working from the end for the same reason as
		/// UnlockAllRows. Under an exclusive table lock, the entries are only removed, because no
		/// file locks were taken.
		/// </summary>
		internal bool UnlockAllTransactionRows() {
			bool Result = true;
			edbrow.TEDBRowLocks RowLocks = FTransactionRowLocks;
			for (int LockNumber = RowLocks.Count - 1; LockNumber >= 0; LockNumber--) {
				try {
					if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0 && !FRowsetManager.UnlockRow(RowLocks.Locks[LockNumber])) {
						Result = false;
						Borland.Delphi.Units.System.ahy = null;
						break;
					}
				}
				finally {
					RowLocks.Delete(LockNumber);
				}
			}
			return Result;
		}
		
		internal void InsertNewKey(edbrow.TEDBRowValues NewRowValues, int NewRowNumber, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(NewRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], NewRowNumber);
		}
		
		/// <summary>
		/// When a filter column is set, its value selects how the source text is filtered before it
		/// is split into words. Only the first index column is used as the text source.
		/// </summary>
		internal edbstring.TEDBWordList GetWordList(edbrow.TEDBRowValues RowValues, int IndexNumber) {
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			string Text = default(string);
			if (Index.TextFilterTypeColumn != null) {
				Index.FilterText(((edbrow.TEDBRowValue)RowValues.Items[Index.TextFilterTypeColumn.Position]).AsString, ((edbrow.TEDBRowValue)RowValues.Items[Index.IndexColumns[0].SourceColumn.Position]).AsString, ref Text);
			}
			else {
				Text = ((edbrow.TEDBRowValue)RowValues.Items[Index.IndexColumns[0].SourceColumn.Position]).AsString;
			}
			return Index.BuildWordList(Text, false);
		}
		
		/// <summary>
		/// Each word becomes a separate key, made of the word plus the row ID from column 0. The
		/// same key values object is refilled for every word. The word list is freed even if an
		/// insert throws.
		/// </summary>
		internal void InsertNewTextKeys(edbrow.TEDBRowValues NewRowValues, int NewRowNumber, int IndexNumber) {
			edbstring.TEDBWordList WordList = GetWordList(NewRowValues, IndexNumber);
			try {
				for (int WordNumber = 0; WordNumber < WordList.NumWords; WordNumber++) {
					TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
					KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
					KeyValues.RowID = ((edbrow.TEDBRowValue)NewRowValues.Items[0]).AsInteger;
					TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
					IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], NewRowNumber);
				}
			}
			finally {
				object Instance = WordList;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				WordList = Instance as edbstring.TEDBWordList;
			}
		}
		
		/// <summary>
		/// When a key column changes, the old key is rebuilt from the stored row before it is
		/// deleted, and the new key is built from the new values. Both steps reuse the same
		/// FKeyValues entry, so the delete must finish before the insert rebuilds it.
		/// </summary>
		internal void UpdateExistingKey(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			if (KeyValuesModified(ExistingRowValues, IndexNavigator.IndexNumber)) {
				DeleteExistingKey(FRowsetNavigator.Row.Values, FRowsetNavigator.RowNumber, IndexNavigator.IndexNumber);
				InsertNewKey(ExistingRowValues, ExistingRowNumber, IndexNavigator.IndexNumber);
			}
		}
		
		/// <summary>
		/// Only the words that changed are touched. Words in the old text but not the new are
		/// deleted, and then words in the new text but not the old are inserted. For example,
		/// changing "red fox" to "red dog" deletes "fox" and inserts "dog", and "red" is left
		/// alone. The words only change if the source text column is modified.
		/// </summary>
		internal void UpdateExistingTextKeys(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber) {
			if (((edbrow.TEDBRowValue)ExistingRowValues.Items[FTable.Indexes[IndexNumber].IndexColumns[0].SourceColumn.Position]).Modified) {
				edbstring.TEDBWordList ExistingWordList = GetWordList(FRowsetNavigator.Row.Values, IndexNumber);
				try {
					edbstring.TEDBWordList NewWordList = GetWordList(ExistingRowValues, IndexNumber);
					try {
						edbstring.TEDBWordList DiffWordList = ExistingWordList.Difference(NewWordList);
						try {
							for (int WordNumber = 0; WordNumber < DiffWordList.NumWords; WordNumber++) {
								TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
								KeyValues.Items[0].AsString = DiffWordList.Words[WordNumber].Value;
								// The old words are deleted under the stored row's ID, and the new
								// words below are inserted under the ID from the new values.
								KeyValues.RowID = ((edbrow.TEDBRowValue)FRowsetNavigator.Row.Values.Items[0]).AsInteger;
								TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
								IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
							}
						}
						finally {
							object Instance = DiffWordList;
							edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
							DiffWordList = Instance as edbstring.TEDBWordList;
						}
						DiffWordList = NewWordList.Difference(ExistingWordList);
						try {
							for (int WordNumber = 0; WordNumber < DiffWordList.NumWords; WordNumber++) {
								TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
								KeyValues.Items[0].AsString = DiffWordList.Words[WordNumber].Value;
								KeyValues.RowID = ((edbrow.TEDBRowValue)ExistingRowValues.Items[0]).AsInteger;
								TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
								IndexNavigator.Insert(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
							}
						}
						finally {
							object Instance = DiffWordList;
							edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
							DiffWordList = Instance as edbstring.TEDBWordList;
						}
					}
					finally {
						object Instance = NewWordList;
						edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
						NewWordList = Instance as edbstring.TEDBWordList;
					}
				}
				finally {
					object Instance = ExistingWordList;
					edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
					ExistingWordList = Instance as edbstring.TEDBWordList;
				}
			}
		}
		
		internal void DeleteExistingKey(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			SetKeyValues(ExistingRowValues, IndexNavigator.IndexNumber, true);
			IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
		}
		
		internal void DeleteExistingTextKeys(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int IndexNumber) {
			edbstring.TEDBWordList WordList = GetWordList(ExistingRowValues, IndexNumber);
			try {
				for (int WordNumber = 0; WordNumber < WordList.NumWords; WordNumber++) {
					TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
					KeyValues.Items[0].AsString = WordList.Words[WordNumber].Value;
					KeyValues.RowID = ((edbrow.TEDBRowValue)ExistingRowValues.Items[0]).AsInteger;
					TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
					IndexNavigator.Delete(FKeyValues[IndexNavigator.IndexNumber], ExistingRowNumber);
				}
			}
			finally {
				object Instance = WordList;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				WordList = Instance as edbstring.TEDBWordList;
			}
		}
		
		internal bool GetExists() {
			bool Result = true;
			if (!FRowsetManager.FileExists || !FIndexManager.FileExists || (FTable.Columns.BlobColumns.Count > 0 && !FBlobManager.FileExists) || (FTable.PublishType != (int)PublishTypes.ptNothing && !FReplicationManager.FileExists)) {
				Result = false;
			}
			return Result;
		}
		
		internal long GetSize() {
			long Result = FRowsetManager.FileStream.Size + FIndexManager.FileStream.Size;
			if (FTable.Columns.BlobColumns.Count > 0) {
				Result += FBlobManager.FileStream.Size;
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				Result += FReplicationManager.FileStream.Size;
			}
			return Result;
		}
		
		internal void CreateAndOpenTableFileManagers() {
			FRowsetManager.CreateAndOpen();
			FIndexManager.CreateAndOpen();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.CreateAndOpen();
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.CreateAndOpen();
			}
		}
		
		internal void OpenTableFileManagers() {
			FRowsetManager.Open();
			FIndexManager.Open();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.Open();
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.Open();
			}
		}
		
		internal void ReopenTableFileManagers() {
			FRowsetManager.CheckForChanges();
			FIndexManager.CheckForChanges();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.CheckForChanges();
			}
		}
		
		internal void InitializeTableFileManagers() {
			FRowsetManager.Initialize();
			FIndexManager.Initialize();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.Initialize();
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.Initialize();
			}
		}
		
		internal void CloseTableFileManagers() {
			FRowsetManager.Close();
			FIndexManager.Close();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.Close();
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.Close();
			}
		}
		
		internal void CopyHeaders(TEDBTableManager SourceManager) {
			FRowsetManager.CopyHeader((TEDBTableFileManager)SourceManager.FRowsetManager);
			FIndexManager.CopyHeader(SourceManager.FIndexManager);
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.CopyHeader(SourceManager.FBlobManager);
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.CopyHeader(SourceManager.FReplicationManager);
			}
		}
		
		/// <summary>
		/// Only identity columns flagged to restart are reset, each to its seed value.
		/// </summary>
		internal void UpdateHeaders(edbconfig.TEDBBaseTable NewTable) {
			edbconfig.TEDBColumns Columns = NewTable.Columns;
			for (int ColumnNumber = 0; ColumnNumber < Columns.IdentityColumns.Count; ColumnNumber++) {
				edbconfig.TEDBColumn IdentityColumn = Columns.IdentityColumns[ColumnNumber];
				if (IdentityColumn.AlterRestartIdentity) {
					FRowsetManager.SetLastValue(IdentityColumn.Position, IdentityColumn.SeedValue);
				}
			}
		}
		
		/// <summary>
		/// Inside a transaction, the files are not switched into writing; the transaction already
		/// covers the changes.
		/// </summary>
		internal void StartWriting() {
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0) {
				FRowsetManager.StartWriting();
				FIndexManager.StartWriting();
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.StartWriting();
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.StartWriting();
				}
			}
		}
		
		internal void SetGenerated(edbrow.TEDBRowValues RowValues, bool Inserting = false) {
			edbconfig.TEDBColumns Columns = Table.Columns;
			for (int ColumnNumber = 0; ColumnNumber < Columns.GeneratedColumns.Count; ColumnNumber++) {
				edbconfig.TEDBColumn GeneratedColumn = Columns.GeneratedColumns[ColumnNumber];
				if (!Table.Maintenance || (Table.AlterRequiresCopy && GeneratedColumn.OldPosition == -1)) {
					if (Inserting || GeneratedColumn.ReferencedColumns.Count > 0 || GeneratedColumn.ReferencesFunctions) {
						TEDBVirtualTableEvaluator TableEvaluator = Evaluator as TEDBVirtualTableEvaluator;
						TableEvaluator.CurrentRowValues = RowValues;
						TableEvaluator.Evaluate(GeneratedColumn.GenerateExpr.Tokens);
						((edbrow.TEDBRowValue)RowValues.Items[GeneratedColumn.Position]).Assign(GeneratedColumn.GenerateExpr.Tokens.Value);
					}
				}
			}
		}
		
		/// <summary>
		/// An identity value is generated unless the column only defaults its identity and the
		/// caller supplied a value. During maintenance, only new columns are filled.
		/// </summary>
		internal void SetIdentity(edbrow.TEDBRowValues RowValues) {
			edbconfig.TEDBColumns Columns = Table.Columns;
			for (int ColumnNumber = 0; ColumnNumber < Columns.IdentityColumns.Count; ColumnNumber++) {
				edbconfig.TEDBColumn IdentityColumn = Columns.IdentityColumns[ColumnNumber];
				if (!IdentityColumn.DefaultIdentity || (IdentityColumn.DefaultIdentity && ((edbrow.TEDBRowValue)RowValues.Items[IdentityColumn.Position]).Null)) {
					if (!Table.Maintenance || (Table.AlterRequiresCopy && IdentityColumn.OldPosition == -1)) {
						((edbrow.TEDBRowValue)RowValues.Items[IdentityColumn.Position]).AsInteger = FRowsetManager.GetLastValue(IdentityColumn.Position);
					}
				}
			}
		}
		
		internal void InitializeDefaults() {
			edbconfig.TEDBColumns Columns = Table.Columns;
			for (int DefaultColumnNumber = 0; DefaultColumnNumber < Columns.DefaultColumns.Count; DefaultColumnNumber++) {
				Evaluator.Initialize(Columns.DefaultColumns[DefaultColumnNumber].DefaultExpr.Tokens);
			}
		}
		
		internal void ResetDefaults() {
			edbconfig.TEDBColumns Columns = Table.Columns;
			for (int DefaultColumnNumber = 0; DefaultColumnNumber < Columns.DefaultColumns.Count; DefaultColumnNumber++) {
				Evaluator.Reset(Columns.DefaultColumns[DefaultColumnNumber].DefaultExpr.Tokens);
			}
		}
		
		internal bool SearchConstraintKey(TEDBIndexKeyValues KeyValues, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			bool FoundRecord = default(bool);
			return (IndexNavigator.Search(edbnavigate.TEDBSearchType.stEqual, KeyValues, 0, false, ref FoundRecord) == (int)TEDBBookmarkResults.bkFound);
		}
		
		/// <summary>
		/// Locks the row that the index navigator found, unless this session already holds it,
		/// either directly or through the transaction list. A row locked here is recorded in
		/// FConstraintRowLocks, so UnlockAllConstraintRows releases only the locks that this check
		/// added. Under an exclusive table lock, nothing is locked and the method succeeds.
		/// </summary>
		internal bool LockConstraintRow(int IndexNumber) {
			bool Result = true;
			if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
				TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
				if (!RowLocked(IndexNavigator.RowNumber, true)) {
					Result = LockRow(IndexNavigator.RowNumber);
					if (Result) {
						FConstraintRowLocks.Add(IndexNavigator.RowNumber);
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Releases every constraint lock, passing IncludeTransaction as false. Even inside a
		/// transaction, these rows are therefore not moved into the transaction list unless that
		/// list already holds them. The list is cleared even if an unlock fails, and the result is
		/// false if any unlock failed.
		/// </summary>
		internal bool UnlockAllConstraintRows() {
			bool Result = true;
			if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
				edbrow.TEDBRowLocks RowLocks = FConstraintRowLocks;
				try {
					for (int LockNumber = 0; LockNumber < RowLocks.Count; LockNumber++) {
						if (!UnlockRow(RowLocks.Locks[LockNumber], false)) {
							Result = false;
						}
					}
				}
				finally {
					RowLocks.RemoveAll();
				}
			}
			return Result;
		}
		
		internal TEDBTableManager GetConstraintTableManager(edbconfig.TEDBBaseTable ConstraintTable) {
			TEDBTableManager Result = null;
			for (int TableNumber = 0; TableNumber < FTable.ConstraintTables.Count; TableNumber++) {
				if (object.Equals(FTable.ConstraintTables[TableNumber], ConstraintTable)) {
					Result = FConstraintTableManagers[TableNumber];
					break;
				}
			}
			return Result;
		}
		
		internal TEDBIndexKeyValues GetKeyValues(int IndexNumber) {
			TEDBIndexKeyValues Result = FKeyValues[IndexNumber];
			return Result;
		}
		
		internal string GetKeyValuesAsString(int IndexNumber) {
			string Result = "";
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			for (int IndexColumn = 0; IndexColumn < Index.IndexColumns.Count; IndexColumn++) {
				if (IndexColumn == 0) {
					Result = FKeyValues[IndexNumber].Items[IndexColumn].AsString;
				}
				else {
					Result = Result + ("," + FKeyValues[IndexNumber].Items[IndexColumn].AsString);
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Checks a row before an insert, update or delete. If any check throws, the constraint row
		/// locks taken so far are released before the exception is passed on. The callers release
		/// them again on success, so the lock list always ends up empty.
		/// </summary>
		internal void CheckConstraints(edbrow.TEDBRowValues RowValues, TEDBTableOperation OperationType) {
			try {
				edbconfig.TEDBBaseTable Table = FTable;
				for (int RequiredColumn = 0; RequiredColumn < Table.Columns.RequiredColumns.Count; RequiredColumn++) {
					// Required columns are checked on every operation, including deletes.
					if (RowValues.Items[Table.Columns.RequiredColumns[RequiredColumn].Position].Null) {
						RequiredColumnError(Table.Columns.RequiredColumns[RequiredColumn]);
					}
				}
				for (int ConstraintNumber = 0; ConstraintNumber < Table.Constraints.Count; ConstraintNumber++) {
					edbconfig.TEDBConstraint Constraint = Table.Constraints[ConstraintNumber];
					switch (Constraint.ConstraintType) {
					case (int)ConstraintTypes.ctPrimaryKey:
					case (int)ConstraintTypes.ctUniqueKey: {
						int TargetIndexNumber = Constraint.EnforcingIndex.Position;
						// On update, key uniqueness is checked again only if a key column actually
						// changed under its collation. Without this, the row would find itself in
						// the index and report itself as a duplicate.
						if (OperationType == TEDBTableOperation.toInsertRow || (OperationType == TEDBTableOperation.toUpdateRow && KeyValuesModified(RowValues, TargetIndexNumber))) {
							// The row ID is left out (IncludeRowID false), so the search matches
							// on column values only. For example, keys (5) with row ID 12 and (5)
							// with row ID 40 both count as the duplicate key 5.
							SetKeyValues(RowValues, TargetIndexNumber, false);
							// A key made entirely of NULLs skips the duplicate search. Several
							// such rows can therefore coexist in a unique key, but never in a
							// primary key. A key that is only partly NULL is still searched.
							if (!KeyValuesNull(TargetIndexNumber)) {
								if (SearchConstraintKey(FKeyValues[TargetIndexNumber], TargetIndexNumber)) {
									ConstraintError(Table.Constraints[ConstraintNumber], edbstring.Units.edbstring.FormatString("Duplicate key %s found", new string[] { GetKeyValuesAsString(TargetIndexNumber) }));
								}
							}
							else if (Constraint.ConstraintType == (int)ConstraintTypes.ctPrimaryKey) {
								ConstraintError(Table.Constraints[ConstraintNumber], "NULL values are not allowed in a primary key");
							}
						}
						// Before a referenced key is deleted, or before it changes on update,
						// every table that refers to it through a foreign key is searched for the
						// old key value.
						if (OperationType == TEDBTableOperation.toDeleteRow || (OperationType == TEDBTableOperation.toUpdateRow && KeyValuesModified(RowValues, TargetIndexNumber))) {
							// The old key is taken from the stored row that the navigator points
							// to, not from the new values. On update, the new values would no
							// longer match the referencing rows.
							SetKeyValues(FRowsetNavigator.Row.Values, TargetIndexNumber, false);
							for (int SourceConstraintNumber = 0; SourceConstraintNumber < Constraint.SourceConstraints.Count; SourceConstraintNumber++) {
								edbconfig.TEDBSourceConstraint SourceConstraint = Constraint.SourceConstraints[SourceConstraintNumber];
								TEDBTableManager ConstraintTableManager = GetConstraintTableManager(SourceConstraint.SourceTable);
								// CheckForChanges is paired with UnlockObject(ltRead) in the
								// finally block. The read lock taken on the other table must be
								// released even when ConstraintError throws.
								ConstraintTableManager.CheckForChanges(false);
								try {
									int ColumnIndexNumber = SourceConstraint.SourceTableConstraint.EnforcingIndex.Position;
									if (ConstraintTableManager.SearchConstraintKey(FKeyValues[TargetIndexNumber], ColumnIndexNumber)) {
										ConstraintTableManager.ConstraintError(Table.Constraints[ConstraintNumber], edbstring.Units.edbstring.FormatString("Foreign keys exist which refer to the primary or unique key %s", new string[] { GetKeyValuesAsString(TargetIndexNumber) }));
									}
								}
								finally {
									ConstraintTableManager.UnlockObject(edbconfig.TEDBLockType.ltRead);
								}
							}
						}
						break;
					}
					case (int)ConstraintTypes.ctForeignKey: {
						int ColumnIndexNumber = Constraint.EnforcingIndex.Position;
						// A foreign key is checked on insert, and on update only when its columns
						// changed. A key made entirely of NULLs is never checked against the
						// target table.
						if (OperationType == TEDBTableOperation.toInsertRow || (OperationType == TEDBTableOperation.toUpdateRow && KeyValuesModified(RowValues, ColumnIndexNumber))) {
							SetKeyValues(RowValues, ColumnIndexNumber, false);
							if (!KeyValuesNull(ColumnIndexNumber)) {
								TEDBTableManager ConstraintTableManager = GetConstraintTableManager(Constraint.TargetTable);
								ConstraintTableManager.CheckForChanges(false);
								try {
									int TargetIndexNumber = Constraint.TargetTableConstraint.EnforcingIndex.Position;
									if (!ConstraintTableManager.SearchConstraintKey(FKeyValues[ColumnIndexNumber], TargetIndexNumber)) {
										ConstraintTableManager.ConstraintError(Table.Constraints[ConstraintNumber], edbstring.Units.edbstring.FormatString("The foreign key %s does not match any existing primary or unique key in the %s %s", new string[] { GetKeyValuesAsString(ColumnIndexNumber), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name }));
									}
									else if (!ConstraintTableManager.LockConstraintRow(TargetIndexNumber)) {
										ConstraintTableManager.ConstraintError(Table.Constraints[ConstraintNumber], edbstring.Units.edbstring.FormatString("Cannot lock the matching primary or unique key %s in the %s %s", new string[] { GetKeyValuesAsString(ColumnIndexNumber), Constraint.TargetTable.TypeName, Constraint.TargetTable.Name }));
									}
								}
								finally {
									ConstraintTableManager.UnlockObject(edbconfig.TEDBLockType.ltRead);
								}
							}
						}
						break;
					}
					case (int)ConstraintTypes.ctCheck: {
						TEDBVirtualTableEvaluator TableEvaluator = Evaluator as TEDBVirtualTableEvaluator;
						TableEvaluator.CurrentRowValues = RowValues;
						TableEvaluator.Evaluate(Constraint.CheckExpr.Tokens);
						// A check whose result is NULL passes. Only a definite False counts as a
						// violation.
						if (!Constraint.CheckExpr.Tokens.Value.Null && !Constraint.CheckExpr.Tokens.Value.AsBoolean) {
							ConstraintError(Table.Constraints[ConstraintNumber], "Check expression evaluated to False");
						}
						break;
					}
					}
				}
			}
			catch (System.Exception _exception) {
				// Wrapped non-CLR exceptions are unwrapped before being stored. The original
				// exception is then rethrown unchanged.
				object ExceptionValue = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ahy = ExceptionValue;
				UnlockConstraints();
				throw;
			}
		}
		
		internal void UnlockConstraints() {
			edbconfig.TEDBConstraint Constraint;
			edbconfig.TEDBBaseTable Table = FTable;
			for (int ConstraintNumber = 0; ConstraintNumber < Table.Constraints.Count; ConstraintNumber++) {
				Constraint = Table.Constraints[ConstraintNumber];
				if (Constraint.ConstraintType == (int)ConstraintTypes.ctForeignKey) {
					TEDBTableManager ConstraintTableManager = GetConstraintTableManager(Constraint.TargetTable);
					if (!ConstraintTableManager.UnlockAllConstraintRows()) {
						ConstraintTableManager.ConstraintError(Table.Constraints[ConstraintNumber], edbstring.Units.edbstring.FormatString("Cannot unlock a primary or unique key %s in the %s %s", new string[] { Constraint.TargetTable.TypeName, Constraint.TargetTable.Name }));
					}
				}
			}
		}
		
		internal void InitializeConstraints() {
			edbconfig.TEDBBaseTable Table = FTable;
			for (int ConstraintNumber = 0; ConstraintNumber < Table.Constraints.Count; ConstraintNumber++) {
				if (Table.Constraints[ConstraintNumber].ConstraintType == (int)ConstraintTypes.ctCheck) {
					Evaluator.Initialize(Table.Constraints[ConstraintNumber].CheckExpr.Tokens);
				}
			}
		}
		
		/// <summary>
		/// Constraint tables are opened as the system user, so the session user's privileges do not
		/// block the checks. The previous user is always restored in the finally block.
		/// </summary>
		internal void OpenConstraintTables() {
			int TableNumber = 0;
			edbconfig.TEDBBaseTable Table = FTable;
			TEDBTableManagers TableManagers = DatabaseManager.TableManagers;
			DatabaseManager.SessionManager.PushCurrentUser();
			DatabaseManager.SessionManager.SetCurrentUser(DatabaseManager.SessionManager.Config.SystemUser);
			try {
				Table.SetupConstraintTables();
				System.Array.Resize(ref FConstraintTableManagers, Table.ConstraintTables.Count);
				TableNumber = 0;
				try {
					for (; TableNumber < Table.ConstraintTables.Count; TableNumber++) {
						// While this table is being altered or maintained, a related table
						// affected by the same alteration is opened exclusively only the first
						// time. Later openings reuse the open manager, and AlterExclusiveCount
						// counts the users of it.
						if (Table.Altering || Table.Maintenance) {
							if (Table.ConstraintTables[TableNumber].AlteringConstraint && !Table.ConstraintTables[TableNumber].Altering) {
								if (Table.ConstraintTables[TableNumber].AlterExclusiveCount == 0) {
									FConstraintTableManagers[TableNumber] = TableManagers.Open(Table.ConstraintTables[TableNumber], edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
								}
								else {
									FConstraintTableManagers[TableNumber] = TableManagers.Get(Table.ConstraintTables[TableNumber]) as TEDBTableManager;
								}
								Table.ConstraintTables[TableNumber].IncAlterExclusiveCount();
								continue;
							}
						}
						// The table itself, and tables already open for altering or maintenance,
						// are reused through Get. Only other tables are opened with a shared lock.
						// CloseConstraintTables closes exactly the tables that were opened here.
						if (object.Equals(Table.ConstraintTables[TableNumber], FTable) || Table.ConstraintTables[TableNumber].Altering || Table.ConstraintTables[TableNumber].Maintenance || Table.ConstraintTables[TableNumber].AlteringConstraint) {
							FConstraintTableManagers[TableNumber] = TableManagers.Get(Table.ConstraintTables[TableNumber]) as TEDBTableManager;
						}
						else {
							FConstraintTableManagers[TableNumber] = TableManagers.Open(Table.ConstraintTables[TableNumber], edbconfig.TEDBLockType.ltShared) as TEDBTableManager;
						}
					}
				}
				catch (System.Exception _exception) {
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ahy = E;
					// On failure, only the entries before the failing one are undone, because
					// TableNumber still points at the one that threw. The same rules decide what
					// to close as in CloseConstraintTables, and the array is then emptied.
					TableNumber -= 1;
					for (; TableNumber >= 0; TableNumber += -1) {
						if (Table.Altering || Table.Maintenance) {
							if (Table.ConstraintTables[TableNumber].AlteringConstraint && !Table.ConstraintTables[TableNumber].Altering) {
								Table.ConstraintTables[TableNumber].DecAlterExclusiveCount();
								if (Table.ConstraintTables[TableNumber].AlterExclusiveCount == 0) {
									FConstraintTableManagers[TableNumber].Close(false);
								}
								continue;
							}
						}
						if (!object.Equals(Table.ConstraintTables[TableNumber], FTable) && !Table.ConstraintTables[TableNumber].Altering && !Table.ConstraintTables[TableNumber].Maintenance && !Table.ConstraintTables[TableNumber].AlteringConstraint) {
							FConstraintTableManagers[TableNumber].Close(false);
						}
					}
					FConstraintTableManagers = new TEDBTableManager[0];
					throw;
				}
			}
			finally {
				DatabaseManager.SessionManager.PopCurrentUser();
			}
		}
		
		/// <summary>
		/// Works in reverse opening order. It decrements the shared alter count and closes the
		/// exclusive manager only when that count reaches 0. A null array is treated as empty.
		/// </summary>
		internal void CloseConstraintTables() {
			edbconfig.TEDBBaseTable Table = FTable;
			for (int TableNumber = ((FConstraintTableManagers != null) ? FConstraintTableManagers.Length : 0) - 1; TableNumber >= 0; TableNumber--) {
				if (Table.Altering || Table.Maintenance) {
					if (Table.ConstraintTables[TableNumber].AlteringConstraint && !Table.ConstraintTables[TableNumber].Altering) {
						Table.ConstraintTables[TableNumber].DecAlterExclusiveCount();
						if (Table.ConstraintTables[TableNumber].AlterExclusiveCount == 0) {
							FConstraintTableManagers[TableNumber].Close(false);
						}
						continue;
					}
				}
				if (!object.Equals(Table.ConstraintTables[TableNumber], FTable) && !Table.ConstraintTables[TableNumber].Altering && !Table.ConstraintTables[TableNumber].Maintenance && !Table.ConstraintTables[TableNumber].AlteringConstraint) {
					FConstraintTableManagers[TableNumber].Close(false);
				}
			}
			FConstraintTableManagers = new TEDBTableManager[0];
		}
		
		internal void ResetConstraints() {
			edbconfig.TEDBBaseTable Table = FTable;
			for (int ConstraintNumber = 0; ConstraintNumber < Table.Constraints.Count; ConstraintNumber++) {
				if (Table.Constraints[ConstraintNumber].ConstraintType == (int)ConstraintTypes.ctCheck) {
					Evaluator.Reset(Table.Constraints[ConstraintNumber].CheckExpr.Tokens);
				}
			}
		}
		
		/// <summary>
		/// Builds one replication record in FReplicationStream: the log type as an integer,
		/// followed by the saved values. Deletes save every column; other operations save only the
		/// modified columns. The stream is written with compression 0, and it is always emptied
		/// afterwards, so each call starts at position 0.
		/// </summary>
		internal void LogRowValues(int LogType, edbrow.TEDBRowValues RowValues) {
			try {
				edbcommon.TEDBMemoryStream LogStream = FReplicationStream;
				LogStream.Position = 0;
				LogStream.WriteInteger(LogType);
				for (int ColumnNumber = 0; ColumnNumber < RowValues.Count; ColumnNumber++) {
					edbrow.TEDBRowValue RowValue = RowValues.Items[ColumnNumber] as edbrow.TEDBRowValue;
					if (LogType == (int)ReplicationOperations.roDeleteRow || RowValue.Modified) {
						RowValue.Save(FReplicationStream);
					}
				}
				int BlockNumber = 0;
				int CompressedSize = 0;
				WriteReplicationStream(ref BlockNumber, FReplicationStream, 0, ref CompressedSize);
			}
			finally {
				FReplicationStream.Size = 0L;
			}
		}
		
		/// <summary>
		/// FCheckingConfigLoad stops the method from reentering itself if loading the table calls
		/// back into CheckForChanges. Only non-temporary tables in the default schema of the config
		/// database are loaded this way.
		/// </summary>
		internal bool CheckConfigLoad(bool ManualRefresh = false) {
			TEDBLocalSessionManager SessionManager = default(TEDBLocalSessionManager);
			bool Loaded = false;
			if (!FCheckingConfigLoad) {
				FCheckingConfigLoad = true;
				try {
					SessionManager = DatabaseManager.SessionManager;
					if (object.Equals(FTable.Schema, SessionManager.Config.ConfigDatabase.Catalog.DefaultSchema) && !FTable.Temporary) {
						if (FTable.TableLoaded && !FTable.AlwaysLoadTable) {
							if (ManualRefresh) {
								TEDBConfigManager ConfigManager = SessionManager.ConfigManager;
								// The empty begin/end read pair only forces the config manager to
								// refresh its state on a manual refresh. No data is read here.
								ConfigManager.BeginRead();
								ConfigManager.EndRead();
							}
						}
						if (!FTable.TableLoaded || (FTable.AlwaysLoadTable && ManualRefresh)) {
							SessionManager.LoadConfigTable(this);
							Loaded = true;
						}
					}
				}
				finally {
					FCheckingConfigLoad = false;
				}
			}
			return Loaded;
		}
		
		/// <summary>
		/// Works like CheckConfigLoad, but for tables in the information schema, and uses its own
		/// reentry flag.
		/// </summary>
		internal bool CheckInformationLoad(bool ManualRefresh = false) {
			TEDBLocalDatabaseManager DBManager;
			bool Loaded = false;
			if (!FCheckingInformationLoad) {
				FCheckingInformationLoad = true;
				try {
					DBManager = DatabaseManager;
					if (object.Equals(FTable.Schema, DBManager.Catalog.InformationSchema)) {
						if (FTable.TableLoaded && !FTable.AlwaysLoadTable) {
							if (ManualRefresh) {
								TEDBCatalogManager CatalogManager = DBManager.CatalogManager;
								CatalogManager.BeginRead();
								CatalogManager.EndRead();
							}
						}
						if (!FTable.TableLoaded || (FTable.AlwaysLoadTable && ManualRefresh)) {
							DBManager.LoadInformationTable(this);
							Loaded = true;
						}
					}
				}
				finally {
					FCheckingInformationLoad = false;
				}
			}
			return Loaded;
		}
		
		protected internal edbrow.TEDBRowLocks RowLocks {
			get {
				edbrow.TEDBRowLocks Result = FRowLocks;
				return Result;
			}
		}
		
		protected internal edbrow.TEDBRowLocks TransactionRowLocks {
			get {
				edbrow.TEDBRowLocks Result = FTransactionRowLocks;
				return Result;
			}
		}
		
		[System.Runtime.CompilerServices.IndexerName("KeyValues")]
		protected internal TEDBIndexKeyValues this[int IndexNumber] { 
			get {
				TEDBIndexKeyValues Result = GetKeyValues(IndexNumber);
				return Result;
			}
		}
		
		protected internal override TEDBRowsetManager RowsetManager() {
			TEDBRowsetManager Result = FRowsetManager;
			return Result;
		}
		
		protected internal override TEDBIndexManager IndexManager() {
			TEDBIndexManager Result = FIndexManager;
			return Result;
		}
		
		protected internal override TEDBBlobManager BlobManager() {
			TEDBBlobManager Result = FBlobManager;
			return Result;
		}
		
		protected internal override TEDBReplicationManager ReplicationManager() {
			TEDBReplicationManager Result = FReplicationManager;
			return Result;
		}
		
		protected internal override int GetRowCount() {
			int Result = FRowsetManager.RowCount;
			return Result;
		}
		
		protected internal override int GetPhysicalRowCount() {
			int Result = FRowsetManager.LastNumber;
			return Result;
		}
		
		protected internal override int GetRowSize() {
			int Result = FRowsetManager.BufferSize;
			return Result;
		}
		
		/// <summary>
		/// Sums the rowset, index and blob counters, leaving out replication, so that any change to
		/// table data alters the total. The total is compared, not interpreted.
		/// </summary>
		protected internal override int GetUpdateCounter() {
			int Result = 0;
			Result += FRowsetManager.UpdateCounter;
			Result += FIndexManager.UpdateCounter;
			if (FTable.Columns.BlobColumns.Count > 0) {
				Result += FBlobManager.UpdateCounter;
			}
			return Result;
		}
		
		protected internal override int GetBatchSize() {
			int Result = FRowsetManager.Capacity;
			return Result;
		}
		
		protected internal override bool GetEncrypted() {
			bool Result = FTable.Encrypted;
			return Result;
		}
		
		protected internal override edbconfig.TEDBColumns GetColumns() {
			edbconfig.TEDBColumns Result = FTable.Columns;
			return Result;
		}
		
		protected internal override edbconfig.TEDBIndexes GetIndexes() {
			edbconfig.TEDBIndexes Result = FTable.Indexes;
			return Result;
		}
		
		protected internal override bool GetKeepOpen() {
			bool Result = FDatabaseManager.SessionManager.KeepTablesOpen && (FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0;
			return Result;
		}
		
		/// <summary>
		/// Compiles the table and creates all the per-table objects before any file is touched. If
		/// the files do not exist, the check is repeated under the transaction lock, so that only
		/// one manager creates them while others that arrive at the same time just open them. The
		/// constraint tables are opened only after this table's files are open.
		/// </summary>
		protected internal override void InternalOpen() {
			FTable.Compile();
			CreateTableFileManagers();
			CreateNavigators();
			CreateKeyValues();
			CreateLocks();
			FReplicationStream = new edbcommon.TEDBMemoryStream();
			FReplicationStream.ShrinkAllowed = true;
			FCompressStream = new edbcommon.TEDBMemoryStream();
			FCompressStream.ShrinkAllowed = true;
			InitializeTableFileManagers();
			// The first Exists check runs without a lock. It only chooses the path to take, and
			// the check inside the lock decides.
			if (!Exists) {
				LockObject(edbconfig.TEDBLockType.ltTransaction);
				try {
					if (!Exists) {
						LockObject(edbconfig.TEDBLockType.ltWrite);
						try {
							CreateAndOpenTableFileManagers();
						}
						finally {
							UnlockObject(edbconfig.TEDBLockType.ltWrite);
						}
					}
					else {
						OpenTableFileManagers();
					}
					InitializeDefaults();
					OpenConstraintTables();
					InitializeConstraints();
					InitializeTriggers();
					// If the table is already in a transaction when it is opened, this joins the
					// file-level transaction.
					StartTransaction();
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltTransaction);
				}
			}
			else {
				LockObject(edbconfig.TEDBLockType.ltRead);
				try {
					OpenTableFileManagers();
					InitializeDefaults();
					OpenConstraintTables();
					InitializeConstraints();
					InitializeTriggers();
					StartTransaction();
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
			}
		}
		
		protected internal override void InternalReopen() {
			LockObject(edbconfig.TEDBLockType.ltRead);
			try {
				ReopenTableFileManagers();
				InitializeDefaults();
				InitializeConstraints();
				InitializeTriggers();
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltRead);
			}
		}
		
		protected internal override void InternalReset() {
			ResetTriggers();
			ResetConstraints();
			ResetDefaults();
		}
		
		/// <summary>
		/// Closes in roughly the reverse order of InternalOpen. Row locks are released before the
		/// files close, and the key values and navigators are freed before the file managers they
		/// refer to.
		/// </summary>
		protected internal override void InternalClose() {
			CloseConstraintTables();
			// Information schema tables are marked unloaded on close, so CheckInformationLoad
			// loads them again on the next open.
			if (object.Equals(FTable.Schema, DatabaseManager.Catalog.InformationSchema)) {
				FTable.TableLoaded = false;
			}
			FTable.Decompile();
			UnlockAll();
			CloseTableFileManagers();
			object Instance = FCompressStream;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FCompressStream = Instance as edbcommon.TEDBMemoryStream;
			Instance = FReplicationStream;
			edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
			FReplicationStream = Instance as edbcommon.TEDBMemoryStream;
			FreeLocks();
			FreeKeyValues();
			FreeNavigators();
			FreeTableFileManagers();
		}
		
		protected internal virtual void ValidateError() {
			throw new edberror.EEDBException(100, edbstring.Units.edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new string[] { FTable.TypeName, FTable.Name, "Signature, password, character set (ANSI/Unicode), or version number mismatch" }));
		}
		
		protected internal virtual void WriteFlagError() {
			throw new edberror.EEDBException(100, edbstring.Units.edbstring.FormatString("There is an error in the metadata for the %s %s (%s)", new string[] { FTable.TypeName, FTable.Name, "A write operation did not complete and a repair is required" }));
		}
		
		protected internal virtual void RequiredColumnError(edbconfig.TEDBColumn Column) {
			throw new edberror.EEDBException(1004, edbstring.Units.edbstring.FormatString("The %s %s in the %s %s cannot be NULL", new string[] { Column.TypeName, Column.Name, FTable.TypeName, FTable.Name }));
		}
		
		protected internal virtual void ConstraintError(edbconfig.TEDBConstraint Constraint, string Msg) {
			throw new edberror.EEDBException(1004, edbstring.Units.edbstring.FormatString("The %s %s for the %s %s has been violated (%s)", new string[] { Constraint.TypeName, Constraint.Name, FTable.TypeName, FTable.Name, Msg }));
		}
		
		protected internal bool GotoRowNumber(int RowNumber) {
			bool RowFound = default(bool);
			bool Result = FRowsetNavigator.GotoNumber(RowNumber, ref RowFound);
			return Result;
		}
		
		protected internal bool GetRowByNumber(int RowNumber, TEDBRowsetRow ExistingRow) {
			TEDBRowsetRow Row;
			bool Result = false;
			bool RowFound = default(bool);
			// Row numbers above LastNumber return false without reading the file. The row is
			// copied into ExistingRow and the buffer is returned.
			if (RowNumber <= FRowsetManager.LastNumber) {
				Row = FRowsetManager.GetRow(RowNumber, false, 0, 1, ref RowFound);
				try {
					ExistingRow.Assign(Row);
				}
				finally {
					FRowsetManager.PutRow(Row);
				}
				Result = true;
			}
			return Result;
		}
		
		/// <summary>
		/// Rebuilds the search or insert key for one index from the row's columns, in index column
		/// order. The row ID becomes part of the key only for index types that allow duplicate
		/// values, that is, types other than unique and below text. This makes equal values
		/// distinct entries there. Every other case sets the row ID to 0.
		/// </summary>
		protected internal void SetKeyValues(edbrow.TEDBRowValues RowValues, int IndexNumber, bool IncludeRowID = true) {
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			FKeyValues[IndexNumber].DeleteAll();
			for (int IndexColumn = 0; IndexColumn < Index.IndexColumns.Count; IndexColumn++) {
				FKeyValues[IndexNumber].Add(RowValues.Items[Index.IndexColumns[IndexColumn].SourceColumn.Position]);
			}
			if (IncludeRowID && Index.IndexType != (int)IndexTypes.itUniqueKey && Index.IndexType < (int)IndexTypes.itText) {
				FKeyValues[IndexNumber].RowID = ((edbrow.TEDBRowValue)RowValues.Items[0]).AsInteger;
			}
			else {
				FKeyValues[IndexNumber].RowID = 0;
			}
		}
		
		/// <summary>
		/// Is true only if every key value is NULL. It is also true for a key with no columns.
		/// </summary>
		protected internal bool KeyValuesNull(int IndexNumber) {
			bool Result = true;
			TEDBIndexKeyValues KeyValues = FKeyValues[IndexNumber];
			for (int Value = 0; Value < KeyValues.Count; Value++) {
				if (!KeyValues.Items[Value].Null) {
					Result = false;
					break;
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Reports a change only when a key column is flagged as modified and also compares unequal
		/// to the stored row under the index column's collation. For example, changing 'abc' to
		/// 'ABC' under a case-insensitive collation does not count as a change.
		/// FRowsetNavigator.Row must hold the stored row.
		/// </summary>
		protected internal bool KeyValuesModified(edbrow.TEDBRowValues ExistingRowValues, int IndexNumber) {
			bool Result = false;
			edbconfig.TEDBIndex Index = FTable.Indexes[IndexNumber];
			for (int IndexColumn = 0; IndexColumn < Index.IndexColumns.Count; IndexColumn++) {
				if (((edbrow.TEDBRowValue)ExistingRowValues.Items[Index.IndexColumns[IndexColumn].SourceColumn.Position]).Modified && ExistingRowValues.Items[Index.IndexColumns[IndexColumn].SourceColumn.Position].Compare(FRowsetNavigator.Row.Values.Items[Index.IndexColumns[IndexColumn].SourceColumn.Position], 0, false, Index.IndexColumns[IndexColumn].Collation) != 0) {
					Result = true;
					break;
				}
			}
			return Result;
		}
		
		protected internal bool GetRowForFirstKey(TEDBRowsetRow ExistingRow, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			bool FoundRecord = default(bool);
			bool Result = IndexNavigator.First(ref FoundRecord);
			if (Result) {
				TEDBRowsetRow Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, false, 0, 1, ref FoundRecord);
				try {
					ExistingRow.Assign(Row);
				}
				finally {
					FRowsetManager.PutRow(Row);
				}
			}
			return Result;
		}
		
		protected internal void GetRowForCurrentKey(TEDBRowsetRow ExistingRow, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			bool RowFound = default(bool);
			TEDBRowsetRow Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, false, 0, 1, ref RowFound);
			try {
				ExistingRow.Assign(Row);
			}
			finally {
				FRowsetManager.PutRow(Row);
			}
		}
		
		protected internal bool GetRowForNextKey(TEDBRowsetRow ExistingRow, int IndexNumber) {
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			bool FoundRecord = default(bool);
			bool Result = IndexNavigator.Next(ref FoundRecord);
			if (Result) {
				TEDBRowsetRow Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, false, 0, 1, ref FoundRecord);
				try {
					ExistingRow.Assign(Row);
				}
				finally {
					FRowsetManager.PutRow(Row);
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Searches on column values only, with no row ID. For indexes that allow duplicates, this
		/// finds the first match.
		/// </summary>
		protected internal bool GetRowForKey(TEDBRowsetRow ExistingRow, int IndexNumber) {
			SetKeyValues(ExistingRow.Values, IndexNumber, false);
			TEDBIndexNavigator IndexNavigator = FIndexNavigators[IndexNumber];
			bool FoundRecord = default(bool);
			bool Result = IndexNavigator.Search(edbnavigate.TEDBSearchType.stEqual, FKeyValues[IndexNavigator.IndexNumber], 0, false, ref FoundRecord) == (int)TEDBBookmarkResults.bkFound;
			if (Result) {
				TEDBRowsetRow Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, false, 0, 1, ref FoundRecord);
				try {
					ExistingRow.Assign(Row);
				}
				finally {
					FRowsetManager.PutRow(Row);
				}
			}
			return Result;
		}
		
		protected internal override void SetDefaults(edbrow.TEDBRowValues RowValues) {
			TEDBVirtualTableEvaluator TableEvaluator;
			edbconfig.TEDBColumns Columns = Table.Columns;
			for (int ColumnNumber = 0; ColumnNumber < Columns.DefaultColumns.Count; ColumnNumber++) {
				edbconfig.TEDBColumn DefaultColumn = Columns.DefaultColumns[ColumnNumber];
				if (((edbrow.TEDBRowValue)RowValues.Items[DefaultColumn.Position]).Null) {
					if (!Table.Maintenance || (Table.AlterRequiresCopy && DefaultColumn.OldPosition == -1)) {
						TableEvaluator = Evaluator as TEDBVirtualTableEvaluator;
						TableEvaluator.CurrentRowValues = RowValues;
						TableEvaluator.Evaluate(DefaultColumn.DefaultExpr.Tokens);
						((edbrow.TEDBRowValue)RowValues.Items[DefaultColumn.Position]).Assign(DefaultColumn.DefaultExpr.Tokens.Value);
					}
				}
			}
		}
		
		/// <summary>
		/// Inserts a row under the transaction lock. The steps run in a fixed order: assign the row
		/// ID, log the row for replication, fill identity, generated and default values, check
		/// constraints, save the blobs, store the row, add the index keys, then write. Constraints
		/// are checked after the values are filled in, so a required column that a default fills
		/// does not fail the null check. Any constraint rows locked during the check are released
		/// in the outer finally, whether the insert succeeds or throws.
		/// </summary>
		protected internal override void InsertRow(edbrow.TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, bool KeepExistingValues = false) {
			LockObject(edbconfig.TEDBLockType.ltTransaction);
			int LockIndex = 0;
			try {
				StartWriting();
				NewRowVersion = FRowsetManager.GetLastVersion();
				// Repair, Optimize and Alter pass KeepExistingValues as true, so the copied row
				// keeps its old row ID. Those copies are also not logged for replication, because
				// the log entry is only written inside this branch.
				if (!KeepExistingValues) {
					((edbrow.TEDBRowValue)NewRowValues.Items[0]).AsInteger = FRowsetManager.GetLastRowID();
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						LogRowValues((int)ReplicationOperations.roInsertRow, NewRowValues);
					}
				}
				SetIdentity(NewRowValues);
				SetGenerated(NewRowValues, true);
				SetDefaults(NewRowValues);
				CheckConstraints(NewRowValues, TEDBTableOperation.toInsertRow);
				try {
					// Blobs are saved with the row version before the row itself is stored. This
					// way the blob chains are tagged with the version that the stored row will
					// carry.
					NewRowValues.SaveBlobStreams(NewRowVersion);
					// Insert fills in NewRowNumber. The index keys below need it, so the row has
					// to be stored before any key is added.
					FRowsetNavigator.Insert(NewRowVersion, NewRowValues, ref NewRowNumber, ref NewRowUpdateCounter);
					for (int IndexNumber = 0; IndexNumber < Table.Indexes.Count; IndexNumber++) {
						edbconfig.TEDBIndex Index = Table.Indexes[IndexNumber];
						if (Index.IndexType != (int)IndexTypes.itText) {
							InsertNewKey(NewRowValues, NewRowNumber, IndexNumber);
						}
						else {
							InsertNewTextKeys(NewRowValues, NewRowNumber, IndexNumber);
						}
					}
					// Reset runs after both the row and the keys are stored. It clears the values'
					// modified state, which the next operation on the same values object relies
					// on.
					NewRowValues.Reset();
					LockObject(edbconfig.TEDBLockType.ltWrite);
					try {
						if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
						// Inside a transaction, the new row is locked and then unlocked with
						// IncludeTransaction set to true. The unlock does not release the row in
						// the file; it moves the row into the transaction lock list. This keeps
						// the row held until commit or rollback. The step is skipped when that
						// list already holds the row.
						if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0 && !FTransactionRowLocks.Find(NewRowNumber, ref LockIndex)) {
							LockRow(NewRowNumber);
							UnlockRow(NewRowNumber, true);
						}
					}
					finally {
						UnlockObject(edbconfig.TEDBLockType.ltWrite);
					}
				}
				finally {
					UnlockConstraints();
				}
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Updates a row under the transaction lock. The index keys are changed before the rowset
		/// row is updated. This order matters because KeyValuesModified and UpdateExistingKey
		/// compare the new values against FRowsetNavigator.Row, which must still hold the old
		/// stored row. The caller must therefore have positioned the rowset navigator on
		/// ExistingRowNumber beforehand, for example through RefreshRow.
		/// </summary>
		protected internal override void UpdateRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter) {
			LockObject(edbconfig.TEDBLockType.ltTransaction);
			try {
				StartWriting();
				// The update is logged before the generated columns are recomputed. As a result,
				// only values the caller modified are logged, and recomputed generated values are
				// not.
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					LogRowValues((int)ReplicationOperations.roUpdateRow, ExistingRowValues);
				}
				// Inserting is left false here. A generated column is recomputed on update only if
				// it references columns or calls functions; a constant expression keeps its stored
				// value.
				SetGenerated(ExistingRowValues);
				CheckConstraints(ExistingRowValues, TEDBTableOperation.toUpdateRow);
				try {
					for (int IndexNumber = 0; IndexNumber < Table.Indexes.Count; IndexNumber++) {
						edbconfig.TEDBIndex Index = Table.Indexes[IndexNumber];
						if (Index.IndexType != (int)IndexTypes.itText) {
							UpdateExistingKey(ExistingRowValues, ExistingRowNumber, IndexNumber);
						}
						else {
							UpdateExistingTextKeys(ExistingRowValues, ExistingRowNumber, IndexNumber);
						}
					}
					ExistingRowValues.SaveBlobStreams(ExistingRowVersion);
					FRowsetNavigator.Update(ExistingRowValues, ExistingRowNumber, ref ExistingRowUpdateCounter);
					ExistingRowValues.Reset();
					LockObject(edbconfig.TEDBLockType.ltWrite);
					try {
						if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
					}
					finally {
						UnlockObject(edbconfig.TEDBLockType.ltWrite);
					}
				}
				finally {
					UnlockConstraints();
				}
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Deletes a row. The delete is logged and constraints are checked first, so that a
		/// referencing foreign key stops the delete before any index key is removed. The keys are
		/// then removed while the row still exists, and the rowset row is deleted last.
		/// </summary>
		protected internal override void DeleteRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter) {
			LockObject(edbconfig.TEDBLockType.ltTransaction);
			try {
				StartWriting();
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					// For roDeleteRow, every column value is logged, not just the modified ones.
					// This lets the replicated delete identify the whole row.
					LogRowValues((int)ReplicationOperations.roDeleteRow, ExistingRowValues);
				}
				CheckConstraints(ExistingRowValues, TEDBTableOperation.toDeleteRow);
				try {
					for (int IndexNumber = 0; IndexNumber < Table.Indexes.Count; IndexNumber++) {
						edbconfig.TEDBIndex Index = Table.Indexes[IndexNumber];
						if (Index.IndexType != (int)IndexTypes.itText) {
							DeleteExistingKey(ExistingRowValues, ExistingRowNumber, IndexNumber);
						}
						else {
							DeleteExistingTextKeys(ExistingRowValues, ExistingRowNumber, IndexNumber);
						}
					}
					FRowsetNavigator.Delete(ExistingRowValues, ExistingRowNumber, ref ExistingRowUpdateCounter);
					ExistingRowValues.Reset();
					LockObject(edbconfig.TEDBLockType.ltWrite);
					try {
						if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
							Write(DatabaseManager.SessionManager.FlushWrites);
						}
					}
					finally {
						UnlockObject(edbconfig.TEDBLockType.ltWrite);
					}
				}
				finally {
					UnlockConstraints();
				}
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltTransaction);
			}
		}
		
		public TEDBTableManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage) : 
				base(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage) {
			FTable = SchemaObjectToManage as edbconfig.TEDBBaseTable;
			FFileManager = DatabaseManager.GetFileManagerForSchema(FTable.Schema.Name);
		}
		
		/// <summary>
		/// A table made only for the session has its files dropped when the manager is disposed.
		/// </summary>
		public override void Dispose() {
			if (!Disposed_) {
				if (FTable.TemporaryForSession) {
					Drop();
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Base Table for this table manager
		///  *
		/// This Table property refers to the TEDBBaseTable object backing this
		/// table manager.
		///  *
		/// Table retrieves the value of this property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public edbconfig.TEDBBaseTable Table {
			get {
				edbconfig.TEDBBaseTable Result = FTable;
				return Result;
			}
		}
		
		/// <summary>
		/// File manager for the physical files belonging to this table
		///  *
		/// This FileManager property refers to the file manager of the schema
		/// containing the physical files for this table manager.
		///  *
		/// FileManager retrieves the value of this property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public edbfilemgr.TEDBFileManager FileManager {
			get {
				edbfilemgr.TEDBFileManager Result = FFileManager;
				return Result;
			}
		}
		
		/// <summary>
		/// Whether the physical files for this table exist
		///  *
		/// This Exists property refers to whether the physical files associated
		/// with this table exist, and if not, must be created before this table
		/// manager is usable.
		///  *
		/// Exists retrieves the value of this property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Exists {
			get {
				bool Result = GetExists();
				return Result;
			}
		}
		
		/// <summary>
		/// Total size of all the physical files for this table
		///  *
		/// This Size property refers to the total size of all the physical files
		/// associated with a table added together.
		///  *
		/// Size retrieves the value of this property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public long Size {
			get {
				long Result = GetSize();
				return Result;
			}
		}
		
		/// <summary>
		/// Number of times the physical files for this table have been updated
		///  *
		/// This UpdateCounter property refers to the total number of times the
		/// rowset, index and blob files associated with this table have been updated.
		///  *
		/// UpdateCounter retrieves the value of this property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int UpdateCounter {
			get {
				int Result = GetUpdateCounter();
				return Result;
			}
		}
		
		/// <summary>
		/// Check whether the table has changed
		///  *
		/// CheckForChanges reloads the table definition if needed and otherwise
		/// verifies whether the physical files for this table manager have been
		/// changed since this table manager was last used.
		///  *
		/// ManualRefresh indicates whether this check was performed directly by
		/// the user instead of automatically by TelriTia.
		///  *
		/// CheckForChanges returns True if the table definition was reloaded or
		/// the physical files for this table manager have changed.
		/// </summary>
		/// <param name="ManualRefresh">ManualRefresh whether this check was performed directly by the user
		/// (optional)</param>
		public override bool CheckForChanges(bool ManualRefresh = false) {
			// The config and information loads come first. When either reloads the table, the file
			// check and its read lock are skipped. Otherwise, LockObject returns true when the
			// read lock is taken, and the caller must release it with UnlockObject(ltRead).
			bool Result = CheckConfigLoad(ManualRefresh);
			if (!Result) {
				Result = CheckInformationLoad(ManualRefresh);
				// Every file is checked, even after one reports a change, so that each manager
				// refreshes its own state.
				if (!Result && LockObject(edbconfig.TEDBLockType.ltRead)) {
					if (FRowsetManager.CheckForChanges()) {
						Result = true;
					}
					if (FIndexManager.CheckForChanges()) {
						Result = true;
					}
					if (FTable.Columns.BlobColumns.Count > 0 && FBlobManager.CheckForChanges()) {
						Result = true;
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Begin a special transaction used for batch updating
		///  *
		/// BeginBatchUpdate will start a transaction on the physical files this
		/// table manager contains when no TelriTia transaction is active on the
		/// table.
		/// </summary>
		public override void BeginBatchUpdate() {
			// Starts a file-level transaction only when no table transaction is active; inside
			// one, the call does nothing. The transaction lock is held until EndBatchUpdate or
			// AbortBatchUpdate. FKeepOpen is forced on for the duration of the batch.
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0) {
				SaveKeepOpen();
				LockObject(edbconfig.TEDBLockType.ltTransaction);
				FTable.StartBatchUpdate();
				FTable.StartTransaction();
				try {
					FRowsetManager.StartTransaction();
					FIndexManager.StartTransaction();
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.StartTransaction();
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.StartTransaction();
					}
					FKeepOpen = true;
				}
				catch (System.Exception _exception) {
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ahy = E;
					FRowsetManager.Rollback();
					FIndexManager.Rollback();
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.Rollback();
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.Rollback();
					}
					RestoreKeepOpen();
					FTable.EndTransaction();
					FTable.EndBatchUpdate();
					UnlockObject(edbconfig.TEDBLockType.ltTransaction);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Flush batched updates performed so far to physical files
		///  *
		/// FlushBatchUpdate writes all the modifications requested since the
		/// beginning of the batch.
		/// </summary>
		public override void FlushBatchUpdate() {
			// Writes the batch so far without ending it. Row locks are released afterwards, but
			// the transaction lock is kept.
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInBatchUpdate) != 0) {
				LockObject(edbconfig.TEDBLockType.ltWrite);
				try {
					FRowsetManager.Write(DatabaseManager.SessionManager.FlushWrites);
					FIndexManager.Write(DatabaseManager.SessionManager.FlushWrites);
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.Write(DatabaseManager.SessionManager.FlushWrites);
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.Write(DatabaseManager.SessionManager.FlushWrites);
					}
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltWrite);
				}
				UnlockAll();
			}
		}
		
		/// <summary>
		/// End a special transaction used for batch updating
		///  *
		/// EndBatchUpdate commits all modifications made on the physical files this
		/// table manager controls since the batch update has been in progress.
		/// </summary>
		public override void EndBatchUpdate() {
			// Commits, then releases the row locks, keep-open setting, table state and transaction
			// lock, in the reverse order that BeginBatchUpdate took them.
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInBatchUpdate) != 0) {
				LockObject(edbconfig.TEDBLockType.ltWrite);
				try {
					FRowsetManager.Commit(DatabaseManager.SessionManager.FlushWrites);
					FIndexManager.Commit(DatabaseManager.SessionManager.FlushWrites);
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.Commit(DatabaseManager.SessionManager.FlushWrites);
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.Commit(DatabaseManager.SessionManager.FlushWrites);
					}
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltWrite);
				}
				UnlockAll();
				RestoreKeepOpen();
				FTable.EndTransaction();
				FTable.EndBatchUpdate();
				UnlockObject(edbconfig.TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Abort a special transaction used for batch updating
		///  *
		/// AbortBatchUpdate undoes all modifications made on the physical files this
		/// table manager controls since the batch update has been in progress.
		/// </summary>
		public override void AbortBatchUpdate() {
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInBatchUpdate) != 0) {
				FRowsetManager.Rollback();
				FIndexManager.Rollback();
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Rollback();
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Rollback();
				}
				UnlockAll();
				RestoreKeepOpen();
				FTable.EndTransaction();
				FTable.EndBatchUpdate();
				UnlockObject(edbconfig.TEDBLockType.ltTransaction);
			}
		}
		
		/// <summary>
		/// Flush outstanding data to the physical files for this table manager
		///  *
		/// Write writes outstanding data to all physical files managed by this table
		/// manager.  Inside a transaction only the update counters of the files
		/// are incremented.
		///  *
		/// FlushAfterWrite indicates whether to flush the written data. (optional)
		/// </summary>
		/// <param name="FlushAfterWrite">FlushAfterWrite whether to flush the written data (optional)</param>
		public virtual void Write(bool FlushAfterWrite = false) {
			// Outside a transaction, the files are written. Inside one, only the update counters
			// are increased, so other sessions see that a change happened, and the data itself
			// waits for Commit.
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0) {
				FRowsetManager.Write(FlushAfterWrite);
				FIndexManager.Write(FlushAfterWrite);
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Write(FlushAfterWrite);
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Write(FlushAfterWrite);
				}
			}
			else {
				FRowsetManager.IncUpdateCounter();
				FIndexManager.IncUpdateCounter();
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.IncUpdateCounter();
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.IncUpdateCounter();
				}
			}
		}
		
		/// <summary>
		/// Start a transaction on the physical files
		///  *
		/// StartTransaction starts a transaction on the physical files used by
		/// this table manager when the table is open and in a transaction.
		/// </summary>
		public virtual void StartTransaction() {
			// Joins a table transaction only when the manager is open and the table is in a
			// transaction. If any file fails to start, every file is rolled back before the error
			// is passed on.
			if (FOpened && (FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
				SaveKeepOpen();
				try {
					FRowsetManager.StartTransaction();
					FIndexManager.StartTransaction();
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.StartTransaction();
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.StartTransaction();
					}
					FKeepOpen = true;
				}
				catch (System.Exception _exception) {
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ahy = E;
					FRowsetManager.Rollback();
					FIndexManager.Rollback();
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.Rollback();
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.Rollback();
					}
					RestoreKeepOpen();
					throw;
				}
			}
		}
		
		/// <summary>
		/// Commit a transaction on the physical files
		///  *
		/// Commit ends a transaction on the physical files used by this table
		/// manager and releases all row locks.
		///  *
		/// FlushAfterCommit indicates whether to flush the committed data. (optional)
		/// </summary>
		/// <param name="FlushAfterCommit">FlushAfterCommit whether to flush the committed data (optional)</param>
		public virtual void Commit(bool FlushAfterCommit = true) {
			// Commits every file, then releases the transaction's row locks and restores the
			// keep-open setting.
			if (FOpened && (FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
				FRowsetManager.Commit(FlushAfterCommit);
				FIndexManager.Commit(FlushAfterCommit);
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Commit(FlushAfterCommit);
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Commit(FlushAfterCommit);
				}
				UnlockAll();
				RestoreKeepOpen();
			}
		}
		
		/// <summary>
		/// Roll back a transaction on the physical files
		///  *
		/// Rollback ends a transaction on the physical files and undoes its
		/// modifications.
		/// </summary>
		public virtual void Rollback() {
			if (FOpened && (FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0) {
				FRowsetManager.Rollback();
				FIndexManager.Rollback();
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Rollback();
				}
				if (FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Rollback();
				}
				UnlockAll();
				RestoreKeepOpen();
			}
		}
		
		/// <summary>
		/// Flush outstanding data used by this table manager
		///  *
		/// Flush calls Write with FlushAfterWrite set to True.
		/// </summary>
		public override void Flush() {
			Write(true);
		}
		
		/// <summary>
		/// Rename physical files controlled by a table manager
		///  *
		/// Rename renames all the physical files associated with this table manager.
		/// Replication files are also renamed if IncludeReplication is True.
		///  *
		/// NewName specifies the name to rename the physical files to.
		///  *
		/// IncludeReplication specifies whether to rename replication files too.
		/// (optional)
		/// </summary>
		/// <param name="IncludeReplication">IncludeReplication whether to rename replication files too
		/// (optional)</param>
		public virtual void Rename(string NewName, bool IncludeReplication = false) {
			CreateTableFileManagers();
			try {
				FRowsetManager.Rename(NewName);
				FIndexManager.Rename(NewName);
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Rename(NewName);
				}
				if (IncludeReplication && FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Rename(NewName);
				}
			}
			finally {
				FreeTableFileManagers();
			}
		}
		
		/// <summary>
		/// Copy physical files controlled by a table manager
		///  *
		/// Copy copies all the physical files associated with this table manager.
		/// Replication files are also copied if IncludeReplication is True.
		///  *
		/// IncludeReplication specifies whether to copy replication files too.
		/// (optional)
		/// </summary>
		/// <param name="IncludeReplication">IncludeReplication whether to copy replication files too
		/// (optional)</param>
		public virtual void Copy(bool IncludeReplication = false) {
			CreateTableFileManagers();
			try {
				FRowsetManager.Copy();
				FIndexManager.Copy();
				if (FTable.Columns.BlobColumns.Count > 0) {
					FBlobManager.Copy();
				}
				if (IncludeReplication && FTable.PublishType != (int)PublishTypes.ptNothing) {
					FReplicationManager.Copy();
				}
			}
			finally {
				FreeTableFileManagers();
			}
		}
		
		/// <summary>
		/// Drop physical files controlled by a table manager
		///  *
		/// Drop drops all the physical files associated with this table manager.
		/// Errors raised while dropping the files are ignored.
		/// </summary>
		public virtual void Drop() {
			CreateTableFileManagers();
			try {
				try {
					FRowsetManager.Drop();
					FIndexManager.Drop();
					if (FTable.Columns.BlobColumns.Count > 0) {
						FBlobManager.Drop();
					}
					if (FTable.PublishType != (int)PublishTypes.ptNothing) {
						FReplicationManager.Drop();
					}
				}
				catch (System.Exception _exception) {
					object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
					Borland.Delphi.Units.System.ahy = E;
					Borland.Delphi.Units.System.ahy = null;
				}
			}
			finally {
				FreeTableFileManagers();
			}
		}
		
		/// <summary>
		/// Reread a row from the physical file
		///  *
		/// Refresh rereads the indicated row from the physical file.  If the row
		/// has been deleted or replaced (different RowVersion), or modified
		/// (different RowUpdateCounter), an error is raised.
		///  The update counter is checked if DetectRowChanges is enabled for the
		/// session or ForceRowModifiedCheck is specified, unless
		/// SkipRowModifiedCheck is specified.
		///  *
		/// RowNumber specifies the refreshed row number.
		///  *
		/// RowVersion specifies the expected refreshed row version.
		///  *
		/// RowUpdateCounter specifies the expected refreshed row update count.
		/// </summary>
		/// <param name="SkipRowModifiedCheck">SkipRowModifiedCheck specifies whether to skip the check for a
		/// modified row update count (optional)</param>
		/// <param name="ForceRowModifiedCheck">ForceRowModifiedCheck specifies whether checks for a modified
		/// row update count should always be made if DetectRowChanges
		/// is disabled for the session. (optional)</param>
		public override void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false) {
			switch (RefreshRow(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck)) {
			case (int)RefreshResults.rrRowDeleted:
				RowDeletedError();
				break;
			case (int)RefreshResults.rrRowModified:
				RowModifiedError();
				break;
			}
		}
		
		/// <summary>
		/// Lock and reread a row from the physical file
		///  *
		/// LockAndRefresh locks the indicated row if it is not locked yet and
		/// rereads it from the physical file.  If the row has been deleted or
		/// modified, the lock taken here is released and an error is raised.
		///  *
		/// RowNumber specifies the locked and refreshed row number.
		///  *
		/// RowVersion specifies the expected locked and refreshed row version.
		///  *
		/// RowUpdateCounter specifies the expected locked and refreshed row update
		/// count.
		/// </summary>
		/// <param name="SkipRowModifiedCheck">SkipRowModifiedCheck specifies whether to skip the check for a
		/// modified row update count (optional)</param>
		/// <param name="ForceRowModifiedCheck">ForceRowModifiedCheck specifies whether checks for a modified
		/// row update count should always be made if DetectRowChanges
		/// is disabled for the session. (optional)</param>
		public override void LockAndRefresh(int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false) {
			// If the row is locked here, it is unlocked again when the refresh fails, so a failed
			// refresh never leaves a new lock behind. A row that was already locked before the
			// call keeps its lock.
			if (!RowLocked(RowNumber, true)) {
				if (!LockRow(RowNumber)) {
					RowLockError();
				}
				else {
					switch (RefreshRow(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck)) {
					case (int)RefreshResults.rrRowDeleted:
						// IncludeTransaction is false, so the lock taken just above is released in
						// the file rather than kept for the transaction.
						UnlockRow(RowNumber, false);
						RowDeletedError();
						break;
					case (int)RefreshResults.rrRowModified:
						UnlockRow(RowNumber, false);
						RowModifiedError();
						break;
					}
				}
			}
			else {
				switch (RefreshRow(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck)) {
				case (int)RefreshResults.rrRowDeleted:
					RowDeletedError();
					break;
				case (int)RefreshResults.rrRowModified:
					RowModifiedError();
					break;
				}
			}
		}
		
		/// <summary>
		/// Verify that the row locked is the row expected
		///  *
		/// CheckLockVisibility unlocks the locked row and raises an error if it is
		/// not the expected row.
		///  *
		/// LockedRowNumber specifies the row number locked previously
		///  *
		/// RowNumber specifies the row number expected to have been locked
		/// </summary>
		public override void CheckLockVisibility(int LockedRowNumber, int RowNumber) {
			// Only a mismatch does anything: the wrongly locked row is released before the error
			// is raised.
			if (LockedRowNumber != RowNumber) {
				UnlockRow(LockedRowNumber, false);
				RowVisibilityError();
			}
		}
		
		/// <summary>
		/// Unlock the specified row in the physical file
		///  *
		/// Unlock unlocks the indicated row in the physical file.  If the row
		/// cannot be unlocked, an error is raised.
		///  *
		/// RowNumber specifies the row number to unlock.
		/// </summary>
		/// <param name="IncludeTransaction">IncludeTransaction specifies whether the lock is kept as part of
		/// an active transaction (optional)</param>
		public override void Unlock(int RowNumber, bool IncludeTransaction = true) {
			if (!UnlockRow(RowNumber, IncludeTransaction)) {
				RowUnlockError();
			}
		}
		
		/// <summary>
		/// Unlock all locked rows for this table manager
		///  *
		/// UnlockAll unlocks all locked rows controlled by this table manager.
		/// </summary>
		public override void UnlockAll() {
			// Outside a transaction, the session's row locks are released. Inside a transaction,
			// only the transaction list is released, and FRowLocks is left untouched.
			if ((FTable.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) == 0) {
				if (!UnlockAllRows()) {
					RowUnlockError();
				}
			}
			else if (!UnlockAllTransactionRows()) {
				RowUnlockError();
			}
		}
		
		/// <summary>
		/// Create a new row for this table manager
		///  *
		/// CreateNewRow allocates and returns a TEDBRowsetRow object (a single
		/// row of data) that reflects the proper columns for this table.
		///  *
		/// CreateNewRow returns a TEDBRowsetRow object.
		/// </summary>
		public override TEDBRowsetRow CreateNewRow() {
			TEDBRowsetRow Result = FRowsetManager.CreateNewRow();
			return Result;
		}
		
		/// <summary>
		/// Retrieve a row from the physical file
		///  *
		/// GetRow retrieves the specified row from the physical file.  Unless
		/// Direction is rdNone, rows are read ahead in the given direction.
		///  *
		/// RowNumber specifies the row number of the row to retrieve.
		///  *
		/// Direction specifies the read direction.
		///  *
		/// GetRow returns a TEDBRowsetRow object.
		/// </summary>
		public override TEDBRowsetRow GetRow(int RowNumber, int Direction) {
			// rdNone reads a single row with no read-ahead. Any other direction reads ahead up to
			// the rowset's buffer limit.
			TEDBRowsetRow Result;
			if (Direction == (int)ReadDirections.rdNone) {
				Result = FRowsetManager.GetRow(RowNumber, false, Direction, 1);
			}
			else {
				Result = FRowsetManager.GetRow(RowNumber, true, Direction, FRowsetManager.MaxReadAheadBuffers);
			}
			return Result;
		}
		
		/// <summary>
		/// Release a row retrieved from the physical file
		///  *
		/// PutRow releases a TEDBRowsetRow object previously retrieved with GetRow.
		///  *
		/// Row specifies the TEDBRowsetRow to release.
		/// </summary>
		public override void PutRow(TEDBRowsetRow Row) {
			FRowsetManager.PutRow(Row);
		}
		
		/// <summary>
		/// Create an index for this table manager
		///  *
		/// CreateIndex creates a new index for this table manager.
		///  *
		/// IndexNumber specifies the index to create.
		///  *
		/// CreateEmpty specifies whether to leave the index empty instead of
		/// populating it with all the rows currently in the table. (optional)
		///  *
		/// CreateIndex returns True if all the rows have been processed
		/// while creating the index.
		/// </summary>
		/// <param name="CreateEmpty">CreateEmpty specifies whether to leave the index empty (optional)</param>
		public override bool CreateIndex(int IndexNumber, bool CreateEmpty = false) {
			// The navigator and key values are sized and added before the index is created in the
			// file. BuildIndex needs both for IndexNumber.
			AddIndexNavigator(IndexNumber);
			AddKeyValues(IndexNumber);
			FIndexManager.CreateIndex(IndexNumber);
			try {
				if (CreateEmpty) {
					return true;
				}
				else {
					return BuildIndex(IndexNumber, true);
				}
			}
			catch (System.Exception _exception) {
				object E = _exception is System.Runtime.CompilerServices.RuntimeWrappedException ? (object)((System.Runtime.CompilerServices.RuntimeWrappedException)_exception).WrappedException : (object)_exception;
				Borland.Delphi.Units.System.ahy = E;
				FIndexManager.DropIndex(IndexNumber);
				DeleteKeyValues(IndexNumber);
				DeleteIndexNavigator(IndexNumber);
				throw;
			}
		}
		
		/// <summary>
		/// Alter an index for this table manager
		///  *
		/// AlterIndex updates an index for this table manager and rebuilds it.
		///  *
		/// IndexNumber specifies the index to alter.
		/// </summary>
		public override void AlterIndex(int IndexNumber) {
			FIndexManager.AlterIndex(IndexNumber);
			// This progress bracket wraps the one that BuildIndex opens itself. The rebuild uses
			// Abortable false, so it always processes every row.
			DatabaseManager.SessionManager.StartProgress();
			try {
				BuildIndex(IndexNumber, false);
			}
			finally {
				DatabaseManager.SessionManager.EndProgress();
			}
		}
		
		/// <summary>
		/// Drop an index for this table manager
		///  *
		/// DropIndex drops an index for this table manager.
		///  *
		/// IndexNumber specifies the index to drop.
		/// </summary>
		public override void DropIndex(int IndexNumber) {
			// The index is dropped from the file first, and the in-memory entries are removed
			// afterwards, while FTable.Indexes still counts the removed index.
			FIndexManager.DropIndex(IndexNumber);
			DeleteKeyValues(IndexNumber);
			DeleteIndexNavigator(IndexNumber);
		}
		
		/// <summary>
		/// Empty the contents of a table manager
		///  *
		/// Empty empties the physical files backing a table manager.
		/// </summary>
		public override void Empty() {
			// The file managers are emptied after the base class, and then written unless the
			// table is exclusively locked.
			base.Empty();
			FRowsetManager.Empty();
			FIndexManager.Empty();
			if (FTable.Columns.BlobColumns.Count > 0) {
				FBlobManager.Empty();
			}
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				FReplicationManager.Empty();
			}
			LockObject(edbconfig.TEDBLockType.ltWrite);
			try {
				if ((FTable.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) == 0) {
					Write(DatabaseManager.SessionManager.FlushWrites);
				}
			}
			finally {
				UnlockObject(edbconfig.TEDBLockType.ltWrite);
			}
		}
		
		/// <summary>
		/// Backup all physical files for this table manager
		///  *
		/// Backup writes all the files in this table manager to the given
		/// file stream.
		///  *
		/// TargetFileStream specifies the file stream to write the backup data to.
		///  *
		/// Backup returns True if the backup completed successfully.
		/// </summary>
		/// <param name="BackupCompression">BackupCompression specifies the compression applied
		/// on the backed up data (optional)</param>
		public bool Backup(edbfilemgr.TEDBFileStream TargetFileStream, int BackupCompression = 6) {
			bool Result;
			long TotalReadSoFar = 0L;
			DatabaseManager.SessionManager.StartProgress();
			try {
				Result = FRowsetManager.Backup(TargetFileStream, Size, ref TotalReadSoFar, BackupCompression);
				if (Result) {
					Result = FIndexManager.Backup(TargetFileStream, Size, ref TotalReadSoFar, BackupCompression);
				}
				if (Result && FTable.Columns.BlobColumns.Count > 0) {
					Result = FBlobManager.Backup(TargetFileStream, Size, ref TotalReadSoFar, BackupCompression);
				}
				if (Result && FTable.PublishType != (int)PublishTypes.ptNothing) {
					Result = FReplicationManager.Backup(TargetFileStream, Size, ref TotalReadSoFar, BackupCompression);
				}
			}
			finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return Result;
		}
		
		/// <summary>
		/// Restore all physical files for this table manager
		///  *
		/// Restore will restore all the files in this table manager from the given
		/// file stream.
		///  *
		/// SourceFileStream specifies the file stream to read the backup data from.
		///  *
		/// TotalTableSize specifies the size of the total table when the backup
		/// was created.
		///  *
		/// Restore returns True if the restore completed successfully.
		/// </summary>
		/// <param name="BackupCompression">BackupCompression specifies the compression that was
		/// applied on the backed up data (optional)</param>
		public bool Restore(edbfilemgr.TEDBFileStream SourceFileStream, long TotalTableSize, int BackupCompression = 6) {
			long TotalWrittenSoFar = 0L;
			DatabaseManager.SessionManager.StartProgress();
			bool Result;
			try {
				Result = FRowsetManager.Restore(SourceFileStream, TotalTableSize, ref TotalWrittenSoFar, BackupCompression);
				if (Result) {
					Result = FIndexManager.Restore(SourceFileStream, TotalTableSize, ref TotalWrittenSoFar, BackupCompression);
				}
				if (Result && FTable.Columns.BlobColumns.Count > 0) {
					Result = FBlobManager.Restore(SourceFileStream, TotalTableSize, ref TotalWrittenSoFar, BackupCompression);
				}
				if (Result && FTable.PublishType != (int)PublishTypes.ptNothing) {
					Result = FReplicationManager.Restore(SourceFileStream, TotalTableSize, ref TotalWrittenSoFar, BackupCompression);
				}
			}
			finally {
				DatabaseManager.SessionManager.EndProgress();
			}
			return Result;
		}
		
		/// <summary>
		/// Publish a table belonging to a table manager
		///  *
		/// Publish sets the publish type of the table, creates its replication
		/// files and resets the synchronization state of the rowset.
		///  *
		/// PublishTo specifies where the replication row changes are to be written.
		/// </summary>
		public void Publish(int PublishTo = 1) {
			edbconfig.TEDBBaseTable Table = FTable;
			Table.PublishType = PublishTo;
			if (Table.Columns.BlobColumns.Count > 0) {
				Table.ReplicationBlockSize = edbmath.Units.edbmath.Max(Table.RowsetRowSize, Table.BlobBlockSize);
			}
			else {
				Table.ReplicationBlockSize = Table.RowsetRowSize;
			}
			CreateTableFileManagers();
			try {
				InitializeTableFileManagers();
				CreateAndOpenTableFileManagers();
				try {
					FTable.IncVersion();
					TEDBRowsetManager RowsetManager = FRowsetManager;
					RowsetManager.SynchronizeSlot = 0;
					RowsetManager.LastSynchronizeNumber = 0;
				}
				finally {
					CloseTableFileManagers();
				}
			}
			finally {
				FreeTableFileManagers();
			}
		}
		
		/// <summary>
		/// Unpublish a table belonging to a table manager
		///  *
		/// Unpublish removes the replication files of a table and leaves the table
		/// in a non-replicating state.
		/// </summary>
		public void Unpublish() {
			CreateTableFileManagers();
			try {
				InitializeTableFileManagers();
				CreateAndOpenTableFileManagers();
				try {
					TEDBReplicationManager ReplicationManager;
					edbconfig.TEDBBaseTable Table = FTable;
					Table.IncVersion();
					Table.PublishType = (int)PublishTypes.ptNothing;
					TEDBRowsetManager RowsetManager = FRowsetManager;
					RowsetManager.SynchronizeSlot = 0;
					RowsetManager.LastSynchronizeNumber = 0;
					ReplicationManager = FReplicationManager;
					ReplicationManager.Close();
					ReplicationManager.Copy();
					ReplicationManager.Drop();
				}
				finally {
					CloseTableFileManagers();
					object Instance = FReplicationManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
					FReplicationManager = Instance as TEDBReplicationManager;
				}
			}
			finally {
				FreeTableFileManagers();
			}
		}
		
		/// <summary>
		/// Repair all physical files for this table manager
		///  *
		/// Repair copies all readable rows from the existing files into the new
		/// table manager.  Corrupted rows are logged and left out.
		///  *
		/// NewTableManager specifies the new table manager with the new, repaired
		/// contents of the table.
		///  *
		/// Repair returns True if the repair completed successfully.
		/// </summary>
		public bool Repair(TEDBTableManager NewTableManager) {
			// Copies each row that is not deleted into the new manager, keeping its row ID. A row
			// that fails is logged by its unique key and skipped. A failure while reading the file
			// is logged and the loop goes on to the next row. Headers are copied last, so counters
			// such as identity values carry over.
			TEDBRowsetRow NewRow = NewTableManager.CreateNewRow();
			int NewRowNumber = 0, NewRowVersion = 0, NewRowUpdateCounter = 0;
			bool Result;
			try {
				DatabaseManager.SessionManager.StartProgress();
				DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Repair of the %s %s started at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				try {
					Result = true;
					for (int RowNumber = 1; Result && RowNumber <= FRowsetManager.LastNumber; RowNumber++) {
						try {
							TEDBRowsetRow Row = FRowsetManager.GetRow(RowNumber, true, (int)ReadDirections.rdNext, FRowsetManager.MaxReadAheadBuffers);
							try {
								try {
									if (Row.Status != (int)RowStatuses.rsDeleted) {
										NewRow.Initialize();
										for (int ColumnNumber = 0; ColumnNumber < NewRow.Values.Count; ColumnNumber++) {
											((edbrow.TEDBRowValue)NewRow.Values.Items[ColumnNumber]).Assign(((edbrow.TEDBRowValue)Row.Values.Items[ColumnNumber]));
										}
										NewTableManager.Insert(NewRow.Values, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, true);
									}
								}
								catch (System.Exception E) {
									Borland.Delphi.Units.System.ahy = E;
									// The unique key index identifies the failed row in the log,
									// because the row number alone is not stable across a repair.
									int IndexNumber = FTable.Indexes.GetIndexNumberForType((int)IndexTypes.itUniqueKey);
									SetKeyValues(Row.Values, IndexNumber, true);
									DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("The row %s is corrupted and has been removed (%s)", new string[] { GetKeyValuesAsString(IndexNumber), E.Message }));
									Borland.Delphi.Units.System.ahy = null;
								}
							}
							finally {
								FRowsetManager.PutRow(Row);
							}
							Result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)RowNumber / (double)FRowsetManager.LastNumber * 100d));
						}
						catch (System.Exception E) {
							Borland.Delphi.Units.System.ahy = E;
							DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("The %s %s is corrupted (%s)", new string[] { FTable.TypeName, FTable.Name, E.Message }));
							Borland.Delphi.Units.System.ahy = null;
						}
					}
					NewTableManager.CopyHeaders(this);
				}
				finally {
					DatabaseManager.SessionManager.EndProgress();
					DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Repair of the %s %s ended at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				}
			}
			finally {
				object Instance = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				NewRow = Instance as TEDBRowsetRow;
			}
			return Result;
		}
		
		/// <summary>
		/// Optimize a physical file using an index for a table manager
		///  *
		/// Optimize writes the rows of the table to the new table manager in the
		/// order of the specified index.
		///  *
		/// NewTableManager specifies the new table manager with the new, optimized
		/// version of the table.
		///  *
		/// IndexToUse specifies the index to use for writing the rows of the table.
		///  *
		/// Optimize returns True if the optimization completed successfully.
		/// </summary>
		public bool Optimize(TEDBTableManager NewTableManager, edbconfig.TEDBIndex IndexToUse) {
			TEDBRowsetRow Row;
			TEDBIndexNavigator IndexNavigator;
			bool Result;
			int TotalRead;
			TEDBRowsetRow NewRow = NewTableManager.CreateNewRow();
			int NewRowNumber = 0, NewRowVersion = 0, NewRowUpdateCounter = 0;
			bool FoundRecord = default(bool);
			try {
				DatabaseManager.SessionManager.StartProgress();
				DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Optimization of the %s %s started at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				try {
					Result = true;
					IndexNavigator = FIndexNavigators[IndexToUse.Position];
					IndexNavigator.IndexNumber = IndexToUse.Position;
					IndexNavigator.First(ref FoundRecord);
					TotalRead = 1;
					while (Result && !IndexNavigator.EoF) {
						Row = FRowsetManager.GetRow(IndexNavigator.RowNumber, true, (int)ReadDirections.rdNext, IndexNavigator.GetReadAhead((int)ReadDirections.rdNext, FRowsetManager.MaxReadAheadBuffers));
						try {
							NewRow.Initialize();
							for (int ColumnNumber = 0; ColumnNumber < NewRow.Values.Count; ColumnNumber++) {
								((edbrow.TEDBRowValue)NewRow.Values.Items[ColumnNumber]).Assign(((edbrow.TEDBRowValue)Row.Values.Items[ColumnNumber]));
							}
							NewTableManager.Insert(NewRow.Values, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, true);
						}
						finally {
							FRowsetManager.PutRow(Row);
						}
						Result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)TotalRead / (double)FRowsetManager.LastNumber * 100d));
						IndexNavigator.Next(ref FoundRecord);
						TotalRead += 1;
					}
					NewTableManager.CopyHeaders(this);
				}
				finally {
					DatabaseManager.SessionManager.EndProgress();
					DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Optimization of the %s %s ended at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				}
			}
			finally {
				object Instance = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				NewRow = Instance as TEDBRowsetRow;
			}
			return Result;
		}
		
		/// <summary>
		/// Alter the columns of a table manager
		///  *
		/// Alter copies the rows of the table into the new table manager, mapping
		/// each new column to its old position.  Values that cannot be assigned are
		/// set to NULL and logged.
		///  *
		/// NewTableManager specifies the new table manager with the new, altered
		/// version of the table.
		///  *
		/// Alter returns True if the alteration completed successfully.
		/// </summary>
		public bool Alter(TEDBTableManager NewTableManager) {
			TEDBRowsetRow Row;
			bool Result;
			TEDBRowsetRow NewRow = NewTableManager.CreateNewRow();
			int NewRowNumber = 0, NewRowVersion = 0, NewRowUpdateCounter = 0;
			try {
				DatabaseManager.SessionManager.StartProgress();
				DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Alteration of the %s %s started at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				try {
					Result = true;
					for (int RowNumber = 1; Result && RowNumber <= FRowsetManager.LastNumber; RowNumber++) {
						Row = FRowsetManager.GetRow(RowNumber, true, (int)ReadDirections.rdNext, FRowsetManager.MaxReadAheadBuffers);
						try {
							try {
								if (Row.Status != (int)RowStatuses.rsDeleted) {
									NewRow.Initialize();
									for (int ColumnNumber = 0; ColumnNumber < NewRow.Values.Count; ColumnNumber++) {
										// OldPosition -1 marks a column added by this alteration.
										if (NewTableManager.Table.Columns[ColumnNumber].OldPosition != -1) {
											try {
												((edbrow.TEDBRowValue)NewRow.Values.Items[ColumnNumber]).Assign(((edbrow.TEDBRowValue)Row.Values.Items[NewTableManager.Table.Columns[ColumnNumber].OldPosition]));
											}
											catch (System.Exception E) {
												Borland.Delphi.Units.System.ahy = E;
												((edbrow.TEDBRowValue)NewRow.Values.Items[ColumnNumber]).Null = true;
												int IndexNumber = FTable.Indexes.GetIndexNumberForType((int)IndexTypes.itUniqueKey);
												SetKeyValues(Row.Values, IndexNumber, true);
												if (E is edberror.EEDBException) {
													DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("The value for the %s column has been set to NULL  for the row %s due to an error (%s)", new string[] { NewTableManager.Table.Columns[ColumnNumber].Name, GetKeyValuesAsString(IndexNumber), (E as edberror.EEDBException).ErrorMsg }));
												}
												else {
													DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("The value for the %s column has been set to NULL  for the row %s due to an error (%s)", new string[] { NewTableManager.Table.Columns[ColumnNumber].Name, GetKeyValuesAsString(IndexNumber), E.Message }));
												}
												Borland.Delphi.Units.System.ahy = null;
											}
										}
									}
									// Because Maintenance is set during an alter, SetIdentity,
									// SetGenerated and SetDefaults fill only the columns with
									// OldPosition -1. Existing columns keep their copied values.
									NewTableManager.Insert(NewRow.Values, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, true);
								}
							}
							catch (System.Exception E) {
								Borland.Delphi.Units.System.ahy = E;
								int IndexNumber = FTable.Indexes.GetIndexNumberForType((int)IndexTypes.itUniqueKey);
								SetKeyValues(Row.Values, IndexNumber, true);
								DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("The alteration could not complete due to an error with the row %s (%s)", new string[] { GetKeyValuesAsString(IndexNumber), E.Message }));
								throw;
							}
						}
						finally {
							FRowsetManager.PutRow(Row);
						}
						Result = DatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((double)RowNumber / (double)FRowsetManager.LastNumber * 100d));
					}
					NewTableManager.CopyHeaders(this);
				}
				finally {
					DatabaseManager.SessionManager.EndProgress();
					DatabaseManager.SessionManager.LogMessage(edbstring.Units.edbstring.FormatString("Alteration of the %s %s ended at %s", new string[] { FTable.TypeName, FTable.Name, edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.CurrentTimeStamp(false), true) }));
				}
			}
			finally {
				object Instance = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref Instance);
				NewRow = Instance as TEDBRowsetRow;
			}
			return Result;
		}
		
		/// <summary>
		/// Read a block from one or more linked blobs
		///  *
		/// ReadBlobStream reads the blob chain starting at the indicated block
		/// number from the blob file associated with this table manager and
		/// returns the resulting data in the specified stream.
		///  *
		/// RowVersion specifies the version of the current row this blob is associated
		/// with.
		///  *
		/// BlockNumber specifies the block number in the chain to read.
		///  *
		/// BlobStream specifies the resulting stream that will contain the blob data.
		///  *
		/// Decompress specifies whether to perform decompression on the data.
		/// </summary>
		public override void ReadBlobStream(int RowVersion, int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, bool Decompress) {
			// Decompressed reads go through FCompressStream. An empty read leaves BlobStream
			// untouched. The read lock is released on exit; the caller must take it beforehand.
			if (FTable.Columns.BlobColumns.Count > 0) {
				try {
					if (Decompress) {
						FBlobManager.ReadStream(RowVersion, BlockNumber, FCompressStream);
						if (FCompressStream.Size > 0L) {
							edbcompressmgr.TEDBCompressionManager CompressionManager = DatabaseManager.SessionManager.CompressionManager;
							try {
								FCompressStream.Position = 0;
								BlobStream.Position = 0;
								CompressionManager.Decompress(FCompressStream, BlobStream);
							}
							finally {
								FCompressStream.Size = 0L;
							}
						}
					}
					else {
						FBlobManager.ReadStream(RowVersion, BlockNumber, BlobStream);
					}
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
			}
		}
		
		/// <summary>
		/// Write a block of data for one or more linked blobs
		///  *
		/// WriteBlobStream writes the data contained in the specified stream to the
		/// blob file associated with this table manager, starting at the specified
		/// block number.
		///  *
		/// RowVersion specifies the version of the current row this blob is associated
		/// with.
		///  *
		/// BlockNumber specifies the block number in the chain to use for writing
		/// the data and may be modified by the write.
		///  *
		/// BlobStream specifies the source stream that contains the blob contents
		/// to write.
		///  *
		/// BlobCompression specifies the level of compression to perform on the data.
		///  *
		/// CompressedSize specifies the resulting written size of the data after
		/// any compression.
		/// </summary>
		public override void WriteBlobStream(int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize) {
			// When there is data and compression is greater than 0, the blob is compressed into
			// the shared FCompressStream, and that stream is written. CompressedSize reports the
			// bytes actually stored. FCompressStream is emptied in the finally block so that the
			// next call starts empty. Empty streams, or a compression of 0, are written unchanged.
			if (FTable.Columns.BlobColumns.Count > 0) {
				if (BlobStream.Size > 0L && BlobCompression > 0) {
					edbcompressmgr.TEDBCompressionManager CompressionManager = DatabaseManager.SessionManager.CompressionManager;
					try {
						CompressionManager.CompressionLevel = BlobCompression;
						BlobStream.Position = 0;
						CompressionManager.Compress(BlobStream, FCompressStream);
						FCompressStream.Position = 0;
						FBlobManager.WriteStream(RowVersion, ref BlockNumber, FCompressStream);
						CompressedSize = (int)FCompressStream.Size;
					}
					finally {
						FCompressStream.Size = 0L;
					}
				}
				else {
					FBlobManager.WriteStream(RowVersion, ref BlockNumber, BlobStream);
					CompressedSize = (int)BlobStream.Size;
				}
			}
		}
		
		/// <summary>
		/// Read a block of replication information
		///  *
		/// ReadReplicationStream reads a block of replication change data in the
		/// indicated block number from the replication file associated with this
		/// table manager and returns the resulting data in the specified stream.
		///  *
		/// BlockNumber specifies the block number in the replication file to read.
		///  *
		/// ReplicationStream specifies the resulting stream that will contain the
		/// read replication data.
		///  *
		/// Decompress specifies whether to perform decompression on the data.
		/// </summary>
		public override void ReadReplicationStream(int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, bool Decompress) {
			// The same pattern as ReadBlobStream, applied to the replication file. Nothing happens
			// when the table is not published.
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				try {
					if (Decompress) {
						FReplicationManager.ReadStream(BlockNumber, FCompressStream);
						if (FCompressStream.Size > 0L) {
							edbcompressmgr.TEDBCompressionManager CompressionManager = DatabaseManager.SessionManager.CompressionManager;
							try {
								FCompressStream.Position = 0;
								ReplicationStream.Position = 0;
								CompressionManager.Decompress(FCompressStream, ReplicationStream);
							}
							finally {
								FCompressStream.Size = 0L;
							}
						}
					}
					else {
						FReplicationManager.ReadStream(BlockNumber, ReplicationStream);
					}
				}
				finally {
					UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
			}
		}
		
		/// <summary>
		/// Write a block of replication information
		///  *
		/// WriteReplicationStream writes the replication change data contained in
		/// the specified stream to the replication file associated with this table
		/// manager, starting at the specified block number.
		///  *
		/// BlockNumber specifies the block number to use for writing the data and
		/// may be modified by the write.
		///  *
		/// ReplicationStream specifies the source stream that contains the replication
		/// data to write.
		///  *
		/// ReplicationCompression specifies the level of compression to perform on
		/// the data.
		///  *
		/// CompressedSize specifies the resulting written size of the data after
		/// any compression.
		/// </summary>
		public override void WriteReplicationStream(ref int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, int ReplicationCompression, ref int CompressedSize) {
			// The same compression rules as WriteBlobStream. LogRowValues passes 0, so the row
			// logs it writes are stored uncompressed.
			if (FTable.PublishType != (int)PublishTypes.ptNothing) {
				if (ReplicationStream.Size > 0L && ReplicationCompression > 0) {
					edbcompressmgr.TEDBCompressionManager CompressionManager = DatabaseManager.SessionManager.CompressionManager;
					try {
						CompressionManager.CompressionLevel = ReplicationCompression;
						ReplicationStream.Position = 0;
						CompressionManager.Compress(ReplicationStream, FCompressStream);
						FCompressStream.Position = 0;
						FReplicationManager.WriteStream(ref BlockNumber, FCompressStream);
						CompressedSize = (int)FCompressStream.Size;
					}
					finally {
						FCompressStream.Size = 0L;
					}
				}
				else {
					FReplicationManager.WriteStream(ref BlockNumber, ReplicationStream);
					CompressedSize = (int)ReplicationStream.Size;
				}
			}
		}
		
		/// <summary>
		/// Used for dissecting indexes, this method returns used space in an index
		///  *
		/// IndexNumber specifies the index to dissect.
		///  *
		/// CalculateIndexSpace returns an Integer.
		/// </summary>
		public int CalculateIndexSpace(int IndexNumber) {
			int Result = FIndexManager.CalculateSpace(IndexNumber);
			return Result;
		}
		
		/// <summary>
		/// Used for dissecting indexes, this method returns slack space in an index
		///  *
		/// IndexNumber specifies the index to dissect.
		///  *
		/// CalculateIndexSlackSpace returns an Integer.
		/// </summary>
		public int CalculateIndexSlackSpace(int IndexNumber) {
			int Result = FIndexManager.CalculateSlackSpace(IndexNumber);
			return Result;
		}
		
		/// <summary>
		/// Used for dissecting indexes, this method dumps the structure of an index
		///  *
		/// IndexNumber specifies the index to dissect.
		///  *
		/// DumpIndex returns a String.
		/// </summary>
		public string DumpIndex(int IndexNumber) {
			string Result = FIndexManager.DumpIndex(IndexNumber);
			return Result;
		}
	}
}
