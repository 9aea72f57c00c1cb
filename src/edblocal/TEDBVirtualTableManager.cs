/*
 * Manages a table-like schema object. Descendants supply row storage, locking, index, blob and
 * replication access through the abstract members, and this class adds privilege checks, trigger
 * execution and delimited-text import and export on top. Insert, Update and Delete check a
 * privilege, run the table's before triggers, call the descendant's row routine and then run the
 * after triggers. Update and Delete first refresh the stored row and copy its old column values
 * into the shared FOldRow. Triggers run under the session's system user and are skipped while the
 * table is in maintenance. Import and export both fill the table's SelectedColumns list and move
 * text through a buffer of 32768 bytes, reporting progress to the session manager.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace edblocal
{
	/// <summary>
	/// Abstract manager for one virtual table. FVirtualTable is fixed at construction.
	/// InitializeTriggers must have run before Update or Delete, because both read FOldRow.Values.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public abstract class TEDBVirtualTableManager : TEDBSchemaObjectManager
	{
		/// <summary>
		/// Descendants return their rowset, index, blob and replication managers; nothing in this
		/// class calls these four.
		/// </summary>
		protected internal abstract TEDBRowsetManager RowsetManager();
		protected internal abstract TEDBIndexManager IndexManager();
		protected internal abstract TEDBBlobManager BlobManager();
		protected internal abstract TEDBReplicationManager ReplicationManager();
		/// <summary>
		/// Export walks physical row numbers from 1 to PhysicalRowCount, but when MaxRows is -1 it
		/// stops after RowCount rows have been written.
		/// </summary>
		protected internal abstract int GetRowCount();
		protected internal abstract int GetPhysicalRowCount();
		protected internal abstract int GetRowSize();
		protected internal abstract int GetUpdateCounter();
		protected internal abstract int GetBatchSize();
		protected internal abstract bool GetEncrypted();
		protected internal abstract edbconfig.TEDBColumns GetColumns();
		protected internal abstract edbconfig.TEDBIndexes GetIndexes();
		/// <summary>
		/// The number, version and update counter of the stored row come back through the ref
		/// parameters, and Insert hands them on to its own caller.
		/// </summary>
		protected internal abstract void InsertRow(edbrow.TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, [DefaultParameterValue(false)] bool KeepExistingValues);
		/// <summary>
		/// Update and Delete call these only after refreshing the row. The update counter is passed
		/// by reference, so the descendant can hand back a changed value.
		/// </summary>
		protected internal abstract void UpdateRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter);
		protected internal abstract void DeleteRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter);
		public abstract bool CheckForChanges([DefaultParameterValue(false)] bool ManualRefresh);
		public abstract void BeginBatchUpdate();
		public abstract void FlushBatchUpdate();
		public abstract void EndBatchUpdate();
		public abstract void AbortBatchUpdate();
		public abstract void Flush();
		/// <summary>
		/// Both take the row identity the caller cached. Update forces the modified check under the
		/// optimistic protocol, and Delete passes false for both flags.
		/// </summary>
		public abstract void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, [DefaultParameterValue(false)] bool SkipRowModifiedCheck, [DefaultParameterValue(false)] bool ForceRowModifiedCheck);
		public abstract void LockAndRefresh(int RowNumber, int RowVersion, int RowUpdateCounter, [DefaultParameterValue(false)] bool SkipRowModifiedCheck, [DefaultParameterValue(false)] bool ForceRowModifiedCheck);
		public abstract void CheckLockVisibility(int LockedRowNumber, int RowNumber);
		public abstract void Unlock(int RowNumber, [DefaultParameterValue(true)] bool IncludeTransaction);
		public abstract void UnlockAll();
		public abstract TEDBRowsetRow CreateNewRow();
		/// <summary>
		/// Callers in this class hand every fetched row back through PutRow in a finally block.
		/// Direction is passed as 0 when saving trigger values and as 1 during export.
		/// </summary>
		public abstract TEDBRowsetRow GetRow(int RowNumber, int Direction);
		public abstract void PutRow(TEDBRowsetRow Row);
		public abstract bool CreateIndex(int IndexNumber, [DefaultParameterValue(false)] bool CreateEmpty);
		public abstract void AlterIndex(int IndexNumber);
		public abstract void DropIndex(int IndexNumber);
		/// <summary>
		/// Blob and replication data is read and written by block number. The write calls return
		/// the block used and the compressed size through ref parameters.
		/// </summary>
		public abstract void ReadBlobStream(int RowVersion, int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, bool Decompress);
		public abstract void WriteBlobStream(int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize);
		public abstract void ReadReplicationStream(int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, bool Decompress);
		public abstract void WriteReplicationStream(ref int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, int ReplicationCompression, ref int CompressedSize);
		/// <summary>
		/// Copies the stored values of the row about to change into FOldRow, but only for columns
		/// that some trigger lists in OldRowColumns; other positions keep what Initialize gave
		/// them. In maintenance mode, or when the table has no triggers, nothing is copied and
		/// FOldRow keeps its earlier contents.
		/// </summary>
		internal void SetupTriggerRowValues(int RowNumberToSave)
		{
			edbconfig.TEDBVirtualTable Table;
			int J;
			edbconfig.TEDBTrigger Trigger;
			int TriggerIndex;
			TEDBRowsetRow CurRow;
			Table = FVirtualTable;
			if (! Table.Maintenance && Table.Triggers.Count > 0)
			{
				// The row must go back through PutRow even if copying fails, hence the finally.
				CurRow = GetRow(RowNumberToSave, 0);
				try
				{
					// Clears values left from the previous row, so only the listed columns carry
					// old data.
					FOldRow.Initialize();
					for (TriggerIndex = 0; TriggerIndex <= Table.Triggers.Count - 1; TriggerIndex++)
					{
						Trigger = Table.Triggers[TriggerIndex];
						for (J = 0; J <= Trigger.OldRowColumns.Count - 1; J++)
						{
							edbconfig.TEDBColumn Column = Trigger.OldRowColumns[J];
							FOldRow.Values.Items[Column.Position].Assign(CurRow.Values.Items[Column.Position]);
						}
					}
				}
				finally
				{
					PutRow(CurRow);
				}
			}
		}
		/// <summary>
		/// Runs one trigger against the given old and new row values. The Executing flag blocks
		/// re-entry, so a nested call for a trigger that is already running does nothing. The flag
		/// is cleared in finally even when evaluation throws.
		/// </summary>
		internal void ExecuteTrigger(edbconfig.TEDBTrigger TriggerToExecute, edbrow.TEDBRowValues OldRowValues, edbrow.TEDBRowValues NewRowValues)
		{
			edbexpr.TEDBExprToken IfArgumentToken;
			TEDBDatabaseEvaluator Evaluator;
			bool ActionPerformed;
			if (! TriggerToExecute.Executing)
			{
				TriggerToExecute.Executing = true;
				try
				{
					ActionPerformed = true;
					// When trigger columns are listed, the trigger runs only if one of them
					// changed: before-update triggers test Modified and after-update triggers test
					// LastModified. For any other action time ActionPerformed stays false, so such
					// a trigger with trigger columns is not run.
					if (TriggerToExecute.TriggerColumns.Count > 0)
					{
						ActionPerformed = false;
						switch (TriggerToExecute.ActionTime)
						{
							case edbconfig.TEDBTriggerActionTime.atBeforeUpdate:
								for (int I = 0; I <= TriggerToExecute.TriggerColumns.Count - 1; I++)
								{
									if (((edbrow.TEDBRowValue)NewRowValues.Items[TriggerToExecute.TriggerColumns[I].Column.Position]).Modified)
									{
										ActionPerformed = true;
										break;
									}
								}
								break;
							case edbconfig.TEDBTriggerActionTime.atAfterUpdate:
								for (int I = 0; I <= TriggerToExecute.TriggerColumns.Count - 1; I++)
								{
									if (((edbrow.TEDBRowValue)NewRowValues.Items[TriggerToExecute.TriggerColumns[I].Column.Position]).LastModified)
									{
										ActionPerformed = true;
										break;
									}
								}
								break;
						}
					}
					if (ActionPerformed)
					{
						Evaluator = DatabaseManager.Evaluator;
						// The second argument of the definition's token tree holds two argument
						// tokens. They are pushed onto the evaluator, resolved, and then bound to
						// OldRowValues and NewRowValues before any expression is evaluated.
						IfArgumentToken = TriggerToExecute.Definition.Tokens.ArgumentTokens[1];
						Evaluator.Push(IfArgumentToken.ArgumentTokens[0]);
						Evaluator.Push(IfArgumentToken.ArgumentTokens[1]);
						try
						{
							Evaluator.GetValue(IfArgumentToken.ArgumentTokens[0]);
							Evaluator.GetValue(IfArgumentToken.ArgumentTokens[1]);
							((TEDBRowValuesValue)IfArgumentToken.ArgumentTokens[0].Value).RowValues = OldRowValues;
							((TEDBRowValuesValue)IfArgumentToken.ArgumentTokens[1].Value).RowValues = NewRowValues;
							// An empty condition expression leaves ActionPerformed true. Otherwise
							// the condition's boolean result decides whether the routine body is
							// evaluated.
							if (! string.IsNullOrEmpty(TriggerToExecute.ConditionExpr.Expression))
							{
								Evaluator.Evaluate(TriggerToExecute.ConditionExpr.Tokens);
								ActionPerformed = TriggerToExecute.ConditionExpr.Tokens.Value.AsBoolean;
							}
							if (ActionPerformed)
							{
								Evaluator.EvaluateRoutine(TriggerToExecute.Definition.Tokens);
							}
						}
						finally
						{
							// Popped in the reverse of the push order, even if evaluation throws.
							Evaluator.Pop(IfArgumentToken.ArgumentTokens[1]);
							Evaluator.Pop(IfArgumentToken.ArgumentTokens[0]);
						}
					}
				}
				catch (Exception E)
				{
					// The session manager receives the exception first; it is then rethrown
					// unchanged, so the calling row operation sees it.
					FDatabaseManager.SessionManager.HandleException(E, 153);
					throw;
				}
				finally
				{
					TriggerToExecute.Executing = false;
				}
			}
		}
		/// <summary>
		/// Runs the table's before triggers for the operation in list order, with the session's
		/// current user switched to the configured system user; the previous user is restored in
		/// finally. Insert passes null old values and Delete passes null new values.
		/// </summary>
		internal void ExecuteBeforeTriggers(edbrow.TEDBRowValues OldRowValues, edbrow.TEDBRowValues NewRowValues, TEDBTableOperation OperationType)
		{
			TEDBLocalDatabaseManager LocalDatabaseManager;
			edbconfig.TEDBVirtualTable Table;
			int TriggerIndex;
			edbconfig.TEDBTriggers Triggers;
			LocalDatabaseManager = DatabaseManager;
			LocalDatabaseManager.SessionManager.PushCurrentUser();
			LocalDatabaseManager.SessionManager.SetCurrentUser(LocalDatabaseManager.SessionManager.Config.SystemUser);
			try
			{
				Table = FVirtualTable;
				if (! Table.Maintenance)
				{
					Triggers = Table.Triggers;
					switch (OperationType)
					{
						case TEDBTableOperation.toInsertRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.BeforeInsertTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.BeforeInsertTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
						case TEDBTableOperation.toUpdateRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.BeforeUpdateTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.BeforeUpdateTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
						case TEDBTableOperation.toDeleteRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.BeforeDeleteTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.BeforeDeleteTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
					}
				}
			}
			finally
			{
				DatabaseManager.SessionManager.PopCurrentUser();
			}
		}
		/// <summary>
		/// Works like ExecuteBeforeTriggers but runs the after triggers. It is called only once the
		/// descendant's row routine has returned without throwing, so a failed insert, update or
		/// delete fires no after triggers.
		/// </summary>
		internal void ExecuteAfterTriggers(edbrow.TEDBRowValues OldRowValues, edbrow.TEDBRowValues NewRowValues, TEDBTableOperation OperationType)
		{
			TEDBLocalDatabaseManager LocalDatabaseManager;
			edbconfig.TEDBVirtualTable Table;
			int TriggerIndex;
			edbconfig.TEDBTriggers Triggers;
			LocalDatabaseManager = DatabaseManager;
			LocalDatabaseManager.SessionManager.PushCurrentUser();
			LocalDatabaseManager.SessionManager.SetCurrentUser(LocalDatabaseManager.SessionManager.Config.SystemUser);
			try
			{
				Table = FVirtualTable;
				if (! Table.Maintenance)
				{
					Triggers = Table.Triggers;
					switch (OperationType)
					{
						case TEDBTableOperation.toInsertRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.AfterInsertTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.AfterInsertTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
						case TEDBTableOperation.toUpdateRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.AfterUpdateTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.AfterUpdateTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
						case TEDBTableOperation.toDeleteRow:
							for (TriggerIndex = 0; TriggerIndex <= Triggers.AfterDeleteTriggers.Count - 1; TriggerIndex++)
							{
								ExecuteTrigger(Triggers.AfterDeleteTriggers[TriggerIndex], OldRowValues, NewRowValues);
							}
							break;
					}
				}
			}
			finally
			{
				DatabaseManager.SessionManager.PopCurrentUser();
			}
		}
		/// <summary>
		/// Rebuilds the table's SelectedColumns, which import and export share. When names are
		/// given, each is looked up in the order given, so that order fixes the field order in the
		/// file: names B, A give fields B then A. When the array is null or empty, every column not
		/// marked Hidden is taken in table order.
		/// </summary>
		internal void SetupImportColumns([In] string[] ColumnNames)
		{
			edbconfig.TEDBVirtualTable VirtualTable;
			int ColumnIndex;
			VirtualTable = FVirtualTable;
			VirtualTable.SelectedColumns.Clear();
			if (ColumnNames != null && ColumnNames.Length > 0)
			{
				for (ColumnIndex = 0; ColumnIndex <= ColumnNames.Length - 1; ColumnIndex++)
				{
					VirtualTable.SelectedColumns.Add(VirtualTable.Columns.FindByName(ColumnNames[ColumnIndex], true));
				}
			}
			else
			{
				for (ColumnIndex = 0; ColumnIndex <= VirtualTable.Columns.Count - 1; ColumnIndex++)
				{
					if (! VirtualTable.Columns[ColumnIndex].Hidden)
					{
						VirtualTable.SelectedColumns.Add(VirtualTable.Columns[ColumnIndex]);
					}
				}
			}
		}
		/// <summary>
		/// The cursor is read-only when the table is read-only or the caller asks for it. With
		/// indexed access, the active index is set from GetIndexNumberForType(1) before the default
		/// columns are mapped.
		/// </summary>
		protected internal virtual TEDBLocalCursor CreateCursor([In] string CursorName, [DefaultParameterValue(false)] bool OpenReadOnly, [DefaultParameterValue(false)] bool OpenExclusive, [DefaultParameterValue(false)] bool IndexedAccess)
		{
			TEDBLocalCursor LCreateCursor;
			if (IndexedAccess)
			{
				LCreateCursor = new TEDBIndexedLocalCursor(this, CursorName, FVirtualTable.ReadOnly|| OpenReadOnly, OpenExclusive);
				TEDBIndexedLocalCursor Result;
				Result = (TEDBIndexedLocalCursor)LCreateCursor;
				Result.ActiveIndex = Result.Indexes.GetIndexNumberForType(1);
				Result.MapDefaultTableColumns();
				return Result;
			}
			else
			{
				LCreateCursor = new TEDBLocalCursor(this, CursorName, FVirtualTable.ReadOnly|| OpenReadOnly, OpenExclusive);
				LCreateCursor.MapDefaultTableColumns();
				return LCreateCursor;
			}
		}
		/// <summary>
		/// Evaluators made here are bound to this manager as well as to the database manager.
		/// </summary>
		protected internal override TEDBDatabaseEvaluator CreateEvaluator()
		{
			TEDBDatabaseEvaluator Result;
			Result = new TEDBVirtualTableEvaluator(DatabaseManager, this);
			return Result;
		}
		/// <summary>
		/// Creates FOldRow and prepares every trigger's condition and definition tokens on the
		/// database evaluator. ResetTriggers undoes both steps.
		/// </summary>
		protected internal virtual void InitializeTriggers()
		{
			edbconfig.TEDBVirtualTable Table;
			int TriggerIndex;
			TEDBDatabaseEvaluator Evaluator;
			// Created even in maintenance mode, because Update and Delete pass FOldRow.Values to
			// the trigger runners in every case.
			FOldRow = CreateNewRow();
			Table = FVirtualTable;
			if (! Table.Maintenance)
			{
				for (TriggerIndex = 0; TriggerIndex <= Table.Triggers.Count - 1; TriggerIndex++)
				{
					Evaluator = DatabaseManager.Evaluator;
					Evaluator.Initialize(Table.Triggers[TriggerIndex].ConditionExpr.Tokens);
					Evaluator.Initialize(Table.Triggers[TriggerIndex].Definition.Tokens);
				}
			}
		}
		protected internal virtual void ResetTriggers()
		{
			edbconfig.TEDBVirtualTable Table;
			int TriggerIndex;
			TEDBDatabaseEvaluator Evaluator;
			// FreeAndNil takes an object by reference, and a ref argument must match that type
			// exactly. So the field goes through a local and is written back afterwards.
			object OldRow = FOldRow;
			edbcommon.Units.edbcommon.FreeAndNil(ref OldRow);
			FOldRow = OldRow as TEDBRowsetRow;
			Table = FVirtualTable;
			if (! Table.Maintenance)
			{
				for (TriggerIndex = 0; TriggerIndex <= Table.Triggers.Count - 1; TriggerIndex++)
				{
					Evaluator = DatabaseManager.Evaluator;
					Evaluator.Reset(Table.Triggers[TriggerIndex].ConditionExpr.Tokens);
					Evaluator.Reset(Table.Triggers[TriggerIndex].Definition.Tokens);
				}
			}
		}
		/// <summary>
		/// Each error method below throws an EEDBException with its own code and a message naming
		/// the table's TypeName and Name. They are virtual, so a descendant can change what is
		/// raised.
		/// </summary>
		protected internal virtual void RowLockError()
		{
			throw new edberror.EEDBException(1005, edbstring.Units.edbstring.FormatString("Cannot lock the row in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
		}
		protected internal virtual void RowUnlockError()
		{
			throw new edberror.EEDBException(1006, edbstring.Units.edbstring.FormatString("Cannot unlock the row in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
		}
		protected internal virtual void RowDeletedError()
		{
			throw new edberror.EEDBException(1007, edbstring.Units.edbstring.FormatString("The row has been deleted since last cached for the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
		}
		protected internal virtual void RowModifiedError()
		{
			throw new edberror.EEDBException(1008, edbstring.Units.edbstring.FormatString("The row has been modified since last cached for the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
		}
		protected internal virtual void RowVisibilityError()
		{
			throw new edberror.EEDBException(1010, edbstring.Units.edbstring.FormatString("The row is no longer visible in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
		}
		protected internal virtual void ReadOnlyError([In] string OperationName)
		{
			throw new edberror.EEDBException(403, edbstring.Units.edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", new string[] { FVirtualTable.TypeName, FVirtualTable.Name, OperationName }));
		}
		/// <summary>
		/// Calls ReadOnlyError, which throws in this class, when the table is read-only.
		/// OperationName ends up in the message's final parentheses.
		/// </summary>
		protected internal void CheckNotReadOnly([In] string OperationName)
		{
			if (FVirtualTable.ReadOnly)
			{
				ReadOnlyError(OperationName);
			}
		}
		/// <summary>
		/// Puts the file line and column into the exception along with the message.
		/// </summary>
		protected internal virtual void ImportError([In] string FileName, [In] string Msg, int Line, int Col)
		{
			throw new edberror.EEDBException(904, edbstring.Units.edbstring.FormatString("Error importing the file %s into the %s %s (%s)", new string[] { FileName, FVirtualTable.TypeName, FVirtualTable.Name, Msg }), Line, Col);
		}
		protected internal virtual void ExportError([In] string FileName, [In] string Msg)
		{
			throw new edberror.EEDBException(905, edbstring.Units.edbstring.FormatString("Error exporting the %s %s to the file %s (%s)", new string[] { FVirtualTable.TypeName, FVirtualTable.Name, FileName, Msg }));
		}
		/// <summary>
		/// Empty in this class; descendants can override it.
		/// </summary>
		protected internal virtual void SetDefaults(edbrow.TEDBRowValues RowValues)
		{
		}
		/// <summary>
		/// The managed schema object seen as a virtual table. It is null if the constructor
		/// received an object of another type, because it is assigned with as.
		/// </summary>
		internal edbconfig.TEDBVirtualTable FVirtualTable;
		/// <summary>
		/// Holds the earlier values of the row being updated or deleted, for use by triggers.
		/// Created by InitializeTriggers and released by ResetTriggers.
		/// </summary>
		internal TEDBRowsetRow FOldRow;
		public TEDBVirtualTableManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
			: base(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage)
		{
			FVirtualTable = SchemaObjectToManage as edbconfig.TEDBVirtualTable;
		}
		/// <summary>
		/// Disposed_ keeps base disposal from running a second time when Dispose is called again.
		/// </summary>
		public override void Dispose()
		{
			if (! Disposed_)
			{
				base.Dispose();
				Disposed_ = true;
			}
		}
		[Browsable(false)]
		public edbconfig.TEDBVirtualTable VirtualTable
		{
			get
			{
				edbconfig.TEDBVirtualTable Result = default(edbconfig.TEDBVirtualTable);
				Result = FVirtualTable;
				return Result;
			}
		}
		/// <summary>
		/// This and the following properties call their abstract getter on every read; nothing is
		/// cached here.
		/// </summary>
		[Browsable(false)]
		public int RowCount
		{
			get
			{
				int Result = default(int);
				Result = GetRowCount();
				return Result;
			}
		}
		[Browsable(false)]
		public int PhysicalRowCount
		{
			get
			{
				int Result = default(int);
				Result = GetPhysicalRowCount();
				return Result;
			}
		}
		[Browsable(false)]
		public int RowSize
		{
			get
			{
				int Result = default(int);
				Result = GetRowSize();
				return Result;
			}
		}
		[Browsable(false)]
		public int UpdateCounter
		{
			get
			{
				int Result = default(int);
				Result = GetUpdateCounter();
				return Result;
			}
		}
		[Browsable(false)]
		public int BatchSize
		{
			get
			{
				int Result = default(int);
				Result = GetBatchSize();
				return Result;
			}
		}
		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool Result = default(bool);
				Result = GetEncrypted();
				return Result;
			}
		}
		[Browsable(false)]
		public edbconfig.TEDBColumns Columns
		{
			get
			{
				edbconfig.TEDBColumns Result = default(edbconfig.TEDBColumns);
				Result = GetColumns();
				return Result;
			}
		}
		[Browsable(false)]
		public edbconfig.TEDBIndexes Indexes
		{
			get
			{
				edbconfig.TEDBIndexes Result = default(edbconfig.TEDBIndexes);
				Result = GetIndexes();
				return Result;
			}
		}
		/// <summary>
		/// Checks the INSERT privilege, then hands the same NewRowValues object to the
		/// before-insert triggers, to InsertRow and to the after-insert triggers, in that order.
		/// </summary>
		public void Insert(edbrow.TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, [DefaultParameterValue(false)] bool KeepExistingValues)
		{
			CheckPrivilege(1, "INSERT");
			ExecuteBeforeTriggers(null, NewRowValues, TEDBTableOperation.toInsertRow);
			InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, KeepExistingValues);
			ExecuteAfterTriggers(null, NewRowValues, TEDBTableOperation.toInsertRow);
		}
		/// <summary>
		/// Does nothing when ExistingRowValues reports no modification. Under the optimistic
		/// protocol the row is locked and refreshed with the modified check forced, then unlocked
		/// in finally. Under any other protocol it is only refreshed, and no unlock follows.
		/// </summary>
		public void Update(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
		{
			CheckPrivilege(2, "UPDATE");
			if (ExistingRowValues.Modified)
			{
				if (DatabaseManager.SessionManager.RowLockProtocol == edbsessionmgr.TEDBRowLockProtocol.rpOptimistic)
				{
					LockAndRefresh(ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, true);
				}
				else
				{
					Refresh(ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, false);
				}
				try
				{
					// Old values are read from the stored row after the refresh and before
					// UpdateRow overwrites it.
					SetupTriggerRowValues(ExistingRowNumber);
					ExecuteBeforeTriggers(FOldRow.Values, ExistingRowValues, TEDBTableOperation.toUpdateRow);
					UpdateRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
					ExecuteAfterTriggers(FOldRow.Values, ExistingRowValues, TEDBTableOperation.toUpdateRow);
				}
				finally
				{
					if (DatabaseManager.SessionManager.RowLockProtocol == edbsessionmgr.TEDBRowLockProtocol.rpOptimistic)
					{
						Unlock(ExistingRowNumber, true);
					}
				}
			}
		}
		/// <summary>
		/// Unlike Update, Delete locks and refreshes the row first and unlocks it afterwards under
		/// every lock protocol. FOldRow is filled before DeleteRow runs, and before triggers
		/// receive null new values.
		/// </summary>
		public void Delete(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
		{
			CheckPrivilege(3, "DELETE");
			LockAndRefresh(ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, false);
			try
			{
				SetupTriggerRowValues(ExistingRowNumber);
				ExecuteBeforeTriggers(FOldRow.Values, null, TEDBTableOperation.toDeleteRow);
				DeleteRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
				ExecuteAfterTriggers(FOldRow.Values, null, TEDBTableOperation.toDeleteRow);
			}
			finally
			{
				Unlock(ExistingRowNumber, true);
			}
		}
		/// <summary>
		/// Checks privilege 3, the value Delete uses, only for permanent tables outside
		/// maintenance; temporary and session tables skip the check. Nothing else happens in this
		/// class.
		/// </summary>
		public virtual void Empty()
		{
			if (! FVirtualTable.Temporary&& ! FVirtualTable.TemporaryForSession&& ! FVirtualTable.Maintenance)
			{
				CheckPrivilege(3, edbstring.Units.edbstring.FormatString("EMPTY TABLE %s", new string[] { FVirtualTable.Name }));
			}
		}
		/// <summary>
		/// Reads delimited UTF-16 text, two bytes per character, and inserts one row per line
		/// through Insert, so privilege checks and triggers apply to each imported row. MaxRows -1
		/// means no limit. Returns the last result of the session's progress check, or true if the
		/// loop never ran.
		/// </summary>
		public virtual bool ImportFrom([In] edbfilemgr.TEDBFileStream ImportFileStream, [In] string[] ColumnsToImport, [DefaultParameterValue(',')] char DelimiterChar, [DefaultParameterValue('"')] char QuoteChar, [In, DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr, [In, DefaultParameterValue("hh:mm:ss.zzz n")] string TimeFormatStr, [In, DefaultParameterValue("AM")] string AMStr, [In, DefaultParameterValue("PM")] string PMStr, [DefaultParameterValue('.')] char DecimalChar, [In, DefaultParameterValue("TRUE")] string TrueStr, [In, DefaultParameterValue("FALSE")] string FalseStr, [DefaultParameterValue(false)] bool UseHeaders, [DefaultParameterValue(-1)] int MaxRows)
		{
			bool aimFileEmpty;
			TEDBRowsetRow ImportRow;
			string STokenStr;
			edbconfig.TEDBColumn ICurColumn;
			edbvalue.TEDBValue SaveValue;
			TEDBLocalSessionManager SessionManager;
			int CurColumnSeparators;
			int IntParam = 0;
			long TimeStampParam = 0L;
			int NewRowNumber = 0;
			int NewRowVersion = 0;
			int NewRowUpdateCounter = 0;
			int IShownRecords;
			edbstring.TEDBDateFormat DF = default(edbstring.TEDBDateFormat);
			edbstring.TEDBTimeFormat TF = default(edbstring.TEDBTimeFormat);
			r __ImportVars = new r();
			__ImportVars.QuoteChar = QuoteChar;
			__ImportVars.DelimiterChar = DelimiterChar;
			__ImportVars.ImportFileStream = ImportFileStream;
			DF.__Initialize__();
			TF.__Initialize__();
			// With headers, SelectedColumns is rebuilt from the tokens of the first line instead
			// of from ColumnsToImport.
			if (! UseHeaders)
			{
				SetupImportColumns(ColumnsToImport);
			}
			else
			{
				FVirtualTable.SelectedColumns.Clear();
			}
			// Date and time formats are parsed and expanded once, then reused for every token.
			DF = edbstring.Units.edbstring.GetDateFormat(DateFormatStr);
			DF.Expand();
			TF = edbstring.Units.edbstring.GetTimeFormat(TimeFormatStr, AMStr, PMStr);
			TF.Expand();
			ImportRow = CreateNewRow();
			try
			{
				SessionManager = DatabaseManager.SessionManager;
				SessionManager.StartProgress();
				try
				{
					aimFileEmpty = true;
					__ImportVars.BytesToImport = __ImportVars.ImportFileStream.Size;
					__ImportVars.BytesImported = 0L;
					IShownRecords = 0;
					// Loads the first block before the positions are set. Positions are 1-based,
					// so the character at CurPos is ImportBuffer[CurPos - 1].
					ImportReadBufferNextBlock(this, ref __ImportVars);
					__ImportVars.CurPos = 1;
					__ImportVars.CurTotalPos = 1;
					__ImportVars.CurTokenPos = __ImportVars.CurPos;
					__ImportVars.CurLine = 1;
					__ImportVars.CurLinePos = 1;
					CurColumnSeparators = 0;
					// Progress is measured in bytes, with each consumed character adding two to
					// BytesImported. A line break ends the row, a delimiter moves to the next
					// column, and any other character starts a token.
					while (__ImportVars.BytesImported < __ImportVars.BytesToImport)
					{
						// CR, LF and CR LF each count as one line end. The skip passes StopLoading
						// true, so consuming the file's last byte does not try to load another
						// block.
						if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == '\n' || __ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == '\r')
						{
							if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == '\n')
							{
								ImportSkipCharsToNextToken(this, ref __ImportVars, true);
								ImportNewLine(ref __ImportVars);
							}
							else
							{
								ImportSkipCharsToNextToken(this, ref __ImportVars, true);
								if (__ImportVars.CurPos <= __ImportVars.ImportBufferLength)
								{
									if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == '\n')
									{
										ImportSkipCharsToNextToken(this, ref __ImportVars, true);
									}
								}
								ImportNewLine(ref __ImportVars);
							}
							if (! (UseHeaders) || ((UseHeaders && (__ImportVars.CurLine > 2))))
							{
								try
								{
									Insert(ImportRow.Values, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, false);
								}
								catch (Exception LastException)
								{
									ImportError(__ImportVars.ImportFileStream.FileName, LastException.Message, __ImportVars.CurLine - 1, 0);
								}
								// Counts inserted rows against MaxRows; with MaxRows 5 the loop
								// breaks right after the fifth insert.
								IShownRecords = IShownRecords + 1;
								if (MaxRows != -1&& IShownRecords >= MaxRows)
								{
									break;
								}
							}
							// The row is reinitialized before the next line is parsed, and the
							// column index returns to the first selected column.
							ImportRow.Initialize();
							CurColumnSeparators = 0;
						}
						else if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == __ImportVars.DelimiterChar)
						{
							// The number of delimiters seen is the zero-based index into
							// SelectedColumns for the next token: after two delimiters the token
							// goes to SelectedColumns[2].
							CurColumnSeparators = CurColumnSeparators + 1;
							ImportSkipCharsToNextToken(this, ref __ImportVars, false);
						}
						else
						{
							STokenStr = ImportCurTokenStr(ref __ImportVars, this);
							// On the header line each token names a column. FindByName is called
							// with false here, and a null entry is skipped when fields are
							// assigned.
							if (__ImportVars.CurLine == 1 & UseHeaders)
							{
								FVirtualTable.SelectedColumns.Add(FVirtualTable.Columns.FindByName(STokenStr, false));
							}
							else
							{
								ICurColumn = FVirtualTable.SelectedColumns[CurColumnSeparators];
								// Empty tokens and null columns are skipped, leaving the value
								// that ImportRow.Initialize set.
								if ((ICurColumn != null) && ! string.IsNullOrEmpty(STokenStr))
								{
									SaveValue = ImportRow.Values.Items[ICurColumn.Position];
									// Converts the token according to the column's DataType code.
									// Date, time and timestamp values are written only when the
									// parse succeeds, and any code not listed is stored as a
									// string.
									switch (ICurColumn.DataType)
									{
										case 4:
											SaveValue.AsBoolean = edbstring.Units.edbstring.FormattedStrToBoolean(STokenStr, TrueStr, FalseStr);
											break;
										
										case 8:
											SaveValue.AsDouble = edbstring.Units.edbstring.FormattedStrToFloat(STokenStr, DecimalChar);
											break;
										
										case 9:
											SaveValue.AsCurrency = edbstring.Units.edbstring.FormattedStrToDecimal(STokenStr, DecimalChar);
											break;
										
										case 10:
											if (edbstring.Units.edbstring.FormattedStrToDate(STokenStr, DF, ref IntParam))
											{
												SaveValue.AsDate = IntParam;
											}
											break;
										
										case 11:
											if (edbstring.Units.edbstring.FormattedStrToTime(STokenStr, TF, ref IntParam))
											{
												SaveValue.AsTime = IntParam;
											}
											break;
										
										case 12:
											if (edbstring.Units.edbstring.FormattedStrToTimeStamp(STokenStr, DF, TF, ref TimeStampParam))
											{
												SaveValue.AsTimeStamp = TimeStampParam;
											}
											break;
										
										default:
											SaveValue.AsString = STokenStr;
											break;
									}
								}
							}
						}
						SessionManager = DatabaseManager.SessionManager;
						// Gives the percentage of bytes consumed, so 16384 of 65536 bytes gives
						// 25. The returned flag is what ImportFrom returns at the end.
						aimFileEmpty = SessionManager.CheckProgressInterval((int)Math.Round((double)__ImportVars.BytesImported / (double)__ImportVars.BytesToImport * 100));
					}
				}
				finally
				{
					SessionManager = DatabaseManager.SessionManager;
					SessionManager.EndProgress();
				}
			}
			finally
			{
				// ImportRow is released through a local because FreeAndNil takes an object by
				// reference.
				object OldImportRow = ImportRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref OldImportRow);
				ImportRow = OldImportRow as TEDBRowsetRow;
			}
			return aimFileEmpty;
		}
		/// <summary>
		/// Writes the selected columns of each row whose Status is not 1 as delimited lines ending
		/// in CR LF, under a read lock on the table. Rows are visited by physical number from 1 to
		/// PhysicalRowCount. Export stops once RowsToExport rows are written: MaxRows when it is
		/// not -1, otherwise RowCount. Returns the last progress-check result, or true if no check
		/// ran.
		/// </summary>
		public virtual bool ExportTo([In] edbfilemgr.TEDBFileStream ExportFileStream, [In] string[] ColumnsToExport, [DefaultParameterValue(',')] char DelimiterChar, [In, DefaultParameterValue('"')] char QuoteChar, [In, DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr, [In, DefaultParameterValue("hh:mm:ss.zzz n")] string TimeFormatStr, [In, DefaultParameterValue("AM")] string AMStr, [In, DefaultParameterValue("PM")] string PMStr, [DefaultParameterValue('.')] char DecimalChar, [In, DefaultParameterValue("TRUE")] string TrueStr, [In, DefaultParameterValue("FALSE")] string FalseStr, [DefaultParameterValue(false)] bool IncludeHeaders, [DefaultParameterValue(-1)] int MaxRows)
		{
			bool aimFileEmpty;
			u __ExportVars = new u();
			__ExportVars.ExportFileStream = ExportFileStream;
			int I;
			edbconfig.TEDBColumn ECurColumn;
			edbvalue.TEDBValue SaveValue;
			TEDBRowsetRow ExportRow;
			int ERowNumber;
			int ExportCount;
			string FmtStr;
			int RowsToExport;
			int LBufLength;
			edbstring.TEDBDateFormat DateDF = default(edbstring.TEDBDateFormat);
			DateDF.__Initialize__();
			edbstring.TEDBTimeFormat DateTF = default(edbstring.TEDBTimeFormat);
			DateTF.__Initialize__();
			SetupImportColumns(ColumnsToExport);
			DateDF = edbstring.Units.edbstring.GetDateFormat(DateFormatStr);
			DateDF.Expand();
			DateTF = edbstring.Units.edbstring.GetTimeFormat(TimeFormatStr, AMStr, PMStr);
			DateTF.Expand();
			TEDBLocalSessionManager SessionManager = DatabaseManager.SessionManager;
			SessionManager.StartProgress();
			try
			{
				aimFileEmpty = true;
				__ExportVars.ExportBuffer = "";
				if (IncludeHeaders)
				{
					// The header line quotes each selected column name with QuoteChar and puts the
					// delimiter between names.
					for (I = 0; I <= FVirtualTable.SelectedColumns.Count - 1; I++)
					{
						if (I > 0)
						{
							__ExportVars.ExportBuffer += DelimiterChar;
						}
						__ExportVars.ExportBuffer += edbstring.Units.edbstring.QuotedString(FVirtualTable.SelectedColumns[I].Name, QuoteChar);
					}
					__ExportVars.ExportBuffer += "\r\n";
				}
				if (MaxRows != -1)
				{
					RowsToExport = MaxRows;
				}
				else
				{
					RowsToExport = RowCount;
				}
				ExportCount = 0;
				LockObject(edbconfig.TEDBLockType.ltRead);
				try
				{
					for (ERowNumber = 1; ERowNumber <= PhysicalRowCount; ERowNumber++)
					{
						ExportRow = GetRow(ERowNumber, 1);
						try
						{
							// Rows with Status 1 are neither written nor counted toward
							// RowsToExport.
							if (ExportRow.Status != 1)
							{
								for (I = 0; I <= FVirtualTable.SelectedColumns.Count - 1; I++)
								{
									if (I > 0)
									{
										__ExportVars.ExportBuffer += DelimiterChar;
									}
									ECurColumn = FVirtualTable.SelectedColumns[I];
									SaveValue = ExportRow.Values.Items[ECurColumn.Position];
									// A null value becomes an empty field.
									if (! (SaveValue.Null))
									{
										switch (ECurColumn.DataType)
										{
											case 10:
												FmtStr = edbstring.Units.edbstring.DateToFormattedStr(SaveValue.AsDate, DateDF);
												break;
											
											case 11:
												FmtStr = edbstring.Units.edbstring.TimeToFormattedStr(SaveValue.AsTime, DateTF);
												break;
											
											case 12:
												FmtStr = edbstring.Units.edbstring.TimeStampToFormattedStr(SaveValue.AsTimeStamp, DateDF, DateTF);
												break;
											
											case 4:
												FmtStr = edbstring.Units.edbstring.BooleanToFormattedStr(SaveValue.AsBoolean, TrueStr, FalseStr);
												break;
											
											case 8:
												FmtStr = edbstring.Units.edbstring.FloatToFormattedStr(SaveValue.AsDouble, DecimalChar);
												break;
											
											case 9:
												FmtStr = edbstring.Units.edbstring.DecimalToFormattedStr(SaveValue.AsCurrency, DecimalChar);
												break;
											
											default:
												// Among the remaining types, only DataType 1, and
												// DataType 3 with SubType 150, are quoted. Others
												// are written as their plain string.
												if (ECurColumn.DataType == 1 || (((ECurColumn.DataType == 3 && ECurColumn.SubType == 150))))
												{
													FmtStr = edbstring.Units.edbstring.QuotedString(SaveValue.AsString, QuoteChar);
												}
												else
												{
													FmtStr = SaveValue.AsString;
												}
												break;
										}
									}
									else
									{
										FmtStr = "";
									}
									__ExportVars.ExportBuffer += FmtStr;
								}
								__ExportVars.ExportBuffer += "\r\n";
								LBufLength = __ExportVars.ExportBuffer.Length;
								// The buffer is measured at two bytes per character and flushed
								// once it reaches 32768 bytes, that is 16384 characters.
								if (LBufLength * 2 >= 32768)
								{
									ExportSendBufferToFile(this, ref __ExportVars);
								}
								ExportCount++;
								if (ExportCount >= RowsToExport)
								{
									break;
								}
							}
						}
						finally
						{
							PutRow(ExportRow);
						}
						SessionManager = DatabaseManager.SessionManager;
						// Progress is the share of RowsToExport written, so 250 of 1000 rows gives
						// 25.
						aimFileEmpty = SessionManager.CheckProgressInterval((int)Math.Round((double)ExportCount / (double)RowsToExport * 100));
					}
					// The final flush writes whatever is left after the loop, including a
					// header-only buffer when no row was exported.
					ExportSendBufferToFile(this, ref __ExportVars);
				}
				finally
				{
					// Released in finally, so a failure while formatting or writing still drops
					// the read lock.
					UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
			}
			finally
			{
				SessionManager = DatabaseManager.SessionManager;
				SessionManager.EndProgress();
			}
			return aimFileEmpty;
		}
		/// <summary>
		/// Runs the class constructor of edblocal.Units.edblocal before this type is first used.
		/// </summary>
		static TEDBVirtualTableManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		/// <summary>
		/// Gives the token's column within its line: CurTokenPos 120, CurLinePos 100 and
		/// CurColOffset 1 give 21.
		/// </summary>
		private static int ImportCurTokenPosAdjusted([In] ref r __ImportVars)
		{
			int Result;
			Result = __ImportVars.CurTokenPos - __ImportVars.CurLinePos + __ImportVars.CurColOffset;
			return Result;
		}
		/// <summary>
		/// Advances the line counter and records the total position where the new line starts, so
		/// token columns are measured from there.
		/// </summary>
		private static void ImportNewLine([In] ref r __ImportVars)
		{
			__ImportVars.CurLine = __ImportVars.CurLine + 1;
			__ImportVars.CurColOffset = 1;
			__ImportVars.CurLinePos = __ImportVars.CurTotalPos;
		}
		/// <summary>
		/// Reads the next block of at most 32768 bytes, or only the remaining bytes when fewer are
		/// left: with 40000 to import and 32768 done, it reads 7232. The bytes are decoded as
		/// UTF-16. A read of zero bytes, or of fewer than two bytes per decoded character, raises
		/// the truncated-file ImportError.
		/// </summary>
		private static void ImportReadBufferNextBlock([In] TEDBVirtualTableManager Self, [In] ref r __ImportVars)
		{
			int LReadBytes;
			byte[] LBuffer;
			if (__ImportVars.BytesToImport - __ImportVars.BytesImported < 32768L)
			{
				int RemainingBytes = (int)(__ImportVars.BytesToImport - __ImportVars.BytesImported);
				if (RemainingBytes < 0)
				{
					RemainingBytes = 0;
				}
				LBuffer = new byte[RemainingBytes];
			}
			else
			{
				LBuffer = new byte[32768];
			}
			LReadBytes = __ImportVars.ImportFileStream.Read(ref LBuffer, 0, LBuffer != null ? LBuffer.Length : 0);
			__ImportVars.ImportBuffer = System.Text.Encoding.Unicode.GetString(LBuffer, 0, LBuffer != null ? LBuffer.Length : 0);
			__ImportVars.ImportBufferLength = __ImportVars.ImportBuffer.Length;
			if (LReadBytes == 0 || LReadBytes < __ImportVars.ImportBufferLength * 2)
			{
				Self.ImportError(__ImportVars.ImportFileStream.FileName, "The import file is truncated or incomplete", __ImportVars.CurLine, ImportCurTokenPosAdjusted(ref __ImportVars));
			}
		}
		/// <summary>
		/// Moves forward one character, counting two bytes, and loads the next block when CurPos
		/// passes the end of the buffer. With StopLoading true, no load is tried once all bytes are
		/// consumed; with false, a load is tried even then. Line-break handling in ImportFrom
		/// passes true.
		/// </summary>
		private static void ImportSkipCharsToNextToken([In] TEDBVirtualTableManager Self, [In] ref r __ImportVars, [DefaultParameterValue(false)] bool StopLoading)
		{
			__ImportVars.CurPos = __ImportVars.CurPos + 1;
			__ImportVars.CurTotalPos = __ImportVars.CurTotalPos + 1;
			__ImportVars.BytesImported = __ImportVars.BytesImported + 2L;
			if (! (__ImportVars.BytesImported >= __ImportVars.BytesToImport && StopLoading))
			{
				if (__ImportVars.CurPos > __ImportVars.ImportBufferLength)
				{
					ImportReadBufferNextBlock(Self, ref __ImportVars);
					__ImportVars.CurPos = 1;
				}
			}
		}
		/// <summary>
		/// Consumes one character and advances the line counters for LF, or for CR with an optional
		/// following LF, so a line break inside a quoted token still advances CurLine.
		/// </summary>
		private static void ImportCheckLineFeedChars([In] TEDBVirtualTableManager Self, [In] ref r __ImportVars)
		{
			switch (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1])
			{
				case '\n':
					ImportSkipCharsToNextToken(Self, ref __ImportVars, false);
					ImportNewLine(ref __ImportVars);
					break;
			
				case '\r':
					ImportSkipCharsToNextToken(Self, ref __ImportVars, false);
					if (__ImportVars.CurPos <= __ImportVars.ImportBufferLength)
					{
						if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == '\n')
						{
							ImportSkipCharsToNextToken(Self, ref __ImportVars, false);
						}
					}
					ImportNewLine(ref __ImportVars);
					break;
			
				default:
					ImportSkipCharsToNextToken(Self, ref __ImportVars, false);
					break;
			}
		}
		/// <summary>
		/// Skips characters outside PrintableChars before a token starts, still counting line
		/// breaks.
		/// </summary>
		private static void ImportSkipNonPrintables([In] TEDBVirtualTableManager Self, [In] ref r __ImportVars)
		{
			while (! edbstring.Units.edbstring.PrintableChars.CharInSet(__ImportVars.ImportBuffer[__ImportVars.CurPos - 1]) && __ImportVars.CurPos <= __ImportVars.ImportBufferLength)
			{
				ImportCheckLineFeedChars(Self, ref __ImportVars);
			}
		}
		/// <summary>
		/// Reads one token starting at CurPos and records its start in CurTokenPos. A token that
		/// opens with QuoteChar runs to the next lone quote, and a doubled quote inside it yields
		/// one quote: with a double-quote QuoteChar, "a""b" reads as a"b. An unquoted token runs up
		/// to a line feed character, the delimiter or the end of the buffer. The result goes
		/// through ConvertQuotes before it is returned.
		/// </summary>
		private static string ImportCurTokenStr([In] ref r __ImportVars, [In] TEDBVirtualTableManager Self)
		{
			string Result = default;
			ImportSkipNonPrintables(Self, ref __ImportVars);
			__ImportVars.CurTokenPos = __ImportVars.CurTotalPos;
			Result = "";
			if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == __ImportVars.QuoteChar)
			{
				ImportCheckLineFeedChars(Self, ref __ImportVars);
				if (__ImportVars.CurPos <= __ImportVars.ImportBufferLength)
				{
					while (true)
					{
						if (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == __ImportVars.QuoteChar)
						{
							ImportCheckLineFeedChars(Self, ref __ImportVars);
							if (__ImportVars.CurPos <= __ImportVars.ImportBufferLength && __ImportVars.ImportBuffer[__ImportVars.CurPos - 1] == __ImportVars.QuoteChar)
							{
								Result = Result + __ImportVars.ImportBuffer[__ImportVars.CurPos - 1];
								ImportCheckLineFeedChars(Self, ref __ImportVars);
							}
							else
							{
								break;
							}
						}
						else
						{
							Result = Result + __ImportVars.ImportBuffer[__ImportVars.CurPos - 1];
							ImportCheckLineFeedChars(Self, ref __ImportVars);
						}
						if (! (__ImportVars.CurPos <= __ImportVars.ImportBufferLength))
						{
							break;
						}
					}
				}
			}
			else
			{
				while (! edbstring.Units.edbstring.LineFeedChars.CharInSet(__ImportVars.ImportBuffer[__ImportVars.CurPos - 1]) && (__ImportVars.ImportBuffer[__ImportVars.CurPos - 1] != __ImportVars.DelimiterChar && (__ImportVars.CurPos <= __ImportVars.ImportBufferLength)))
				{
					Result = Result + __ImportVars.ImportBuffer[__ImportVars.CurPos - 1];
					ImportSkipCharsToNextToken(Self, ref __ImportVars, false);
				}
			}
			Result = edbstring.Units.edbstring.ConvertQuotes(__ImportVars.QuoteChar, Result);
			return Result;
		}
		/// <summary>
		/// Encodes the buffer with EDBTextEncoding and writes a byte count of twice the character
		/// count. If Write reports any other count, ExportError is raised; otherwise the buffer is
		/// cleared for the next rows.
		/// </summary>
		private static void ExportSendBufferToFile([In] TEDBVirtualTableManager Self, [In] ref u __ExportVars)
		{
			int ActualBytes;
			edbfilemgr.TEDBFileStream LExportFileStream = __ExportVars.ExportFileStream;
			var exportBytes = edbtype.Units.edbtype.EDBTextEncoding.GetBytes(__ExportVars.ExportBuffer);
			var cnt = 0;
			ActualBytes = LExportFileStream.Write(exportBytes, cnt, (__ExportVars.ExportBuffer != null ? __ExportVars.ExportBuffer.Length : 0) * 2);
			if (ActualBytes != (__ExportVars.ExportBuffer != null ? __ExportVars.ExportBuffer.Length : 0) * 2)
			{
				Self.ExportError(__ExportVars.ExportFileStream.FileName, "Error writing to the file");
			}
			__ExportVars.ExportBuffer = "";
		}
		/// <summary>
		/// Holds this manager's type handle and, as FClassParent, TEDBSchemaObjectManager.mb.ael.
		/// The static constructor creates the shared instance aek and runs
		/// TEDBVirtualTableManager's class constructor.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class ma : TEDBSchemaObjectManager.mb
		{
			public static ma aek;
			public ma()
			{
				FInstanceTypeHandle = typeof(TEDBVirtualTableManager).TypeHandle;
				FClassParent = TEDBSchemaObjectManager.mb.ael;
			}
			static ma()
			{
				aek = new TEDBVirtualTableManager.ma();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBVirtualTableManager).TypeHandle);
			}
			/// <summary>
			/// Returns null for every argument, so no manager is created through this override;
			/// TEDBVirtualTableManager is abstract and cannot be instantiated directly.
			/// </summary>
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
			{
				object Result = null;
				return Result;
			}
		}
	}
}
