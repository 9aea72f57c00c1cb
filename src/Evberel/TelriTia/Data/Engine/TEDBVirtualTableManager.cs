/*
 * Provides the abstract base for managers that operate on one virtual table. Concrete subclasses
 * supply the row, index, blob, lock and batch operations, and this class wraps them with read-only
 * and privilege checks, row locking and refresh, and trigger firing. Insert, Update and Delete
 * follow the same path: check, lock and push a trigger state where needed, run the before
 * triggers, write the row through InsertRow, UpdateRow or DeleteRow, then run the after triggers.
 * On an EEDBException the error triggers may retry the operation, abort it or absorb the failure.
 * Triggers run under the system user in a fresh evaluator context, and both are restored
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
using Evberel.TelriTia.Data.Engine;
namespace Evberel.TelriTia.Data.Engine
{
  [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public abstract class TEDBVirtualTableManager : TEDBSchemaObjectManager
  {
    /// <summary>
    /// Set by the constructor through an "as" cast, so it is null when the managed schema object is
    /// not a TEDBVirtualTable. Nearly every method below dereferences it.
    /// </summary>
    internal TEDBVirtualTable FVirtualTable;
    /// <summary>
    /// State of the row operation in progress. Update and Delete read its OldRowValues to give
    /// triggers the row as it was before the change. It is replaced only when the table has
    /// triggers.
    /// </summary>
    internal TEDBTriggerState FTriggerState;
    /// <summary>
    /// Holds the outer trigger states while nested operations run. It is created by
    /// CreateTriggerStates and released by FreeTriggerStates.
    /// </summary>
    internal TEDBObjectStack FTriggerStates;

    #region Accessors and mutators
    [Browsable(false)]
    public TEDBVirtualTable VirtualTable { get { return FVirtualTable; } }
    /// <summary>
    /// The public properties below forward to their abstract Get methods on every read, so this
    /// class caches none of these values.
    /// </summary>
    protected internal abstract TEDBRowsetManager RowsetManager();
    protected internal abstract TEDBIndexManager IndexManager();
    protected internal abstract TEDBBlobManager BlobManager();
    protected internal abstract TEDBPublishedUpdatesManager PublishedUpdatesManager();
    protected internal abstract int GetRowCount();
    [Browsable(false)]
    public int RowCount { get { return GetRowCount(); } }
    protected internal abstract int GetPhysicalRowCount();
    [Browsable(false)]
    public int PhysicalRowCount { get { return GetPhysicalRowCount(); } }
    protected internal abstract int GetRowSize();
    [Browsable(false)]
    public int RowSize { get { return GetRowSize(); } }
    protected internal abstract int GetUpdateCounter();
    [Browsable(false)]
    public int UpdateCounter { get { return GetUpdateCounter(); } }
    protected internal abstract int GetBatchSize();
    [Browsable(false)]
    public int BatchSize { get { return GetBatchSize(); } }
    protected internal abstract bool GetEncrypted();
    [Browsable(false)]
    public bool Encrypted { get { return GetEncrypted(); } }
    protected internal abstract TEDBColumns GetColumns();
    [Browsable(false)]
    public TEDBColumns Columns { get { return GetColumns(); } }
    protected internal abstract TEDBIndexes GetIndexes();
    [Browsable(false)]
    public TEDBIndexes Indexes { get { return GetIndexes(); } }
    #endregion

    #region Constructors and destructors
    /// <summary>
    /// Besides storing the cast table, it makes this table the current table of the shared Context
    /// that the trigger evaluator later copies.
    /// </summary>
    public TEDBVirtualTableManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, SchemaObjectToManage)
    {
      FVirtualTable = SchemaObjectToManage as TEDBVirtualTable;
      Context.CurrentTable = this.FVirtualTable;
    }

    /// <summary>
    /// The disposed flag ensures base.Dispose runs at most once; later calls only set the flag
    /// again.
    /// </summary>
    public override void Dispose()
    {
      if (!Disposed_)
      {
        base.Dispose();
      }
      Disposed_ = true;
    }
    #endregion

    #region Methods
    /// <summary>
    /// The ref parameters return the new row's number, version and update counter, and Insert
    /// passes them straight through to its own caller.
    /// </summary>
    protected internal abstract void InsertRow(TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, [DefaultParameterValue(false)] bool KeepExistingValues);
	protected internal abstract void UpdateRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter);
	protected internal abstract void DeleteRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter);
    /// <summary>
    /// Returns true once InsertRow has returned, even if an after trigger then aborts. Returns
    /// false if a before trigger aborts, or if an error trigger absorbs a failure that happened
    /// before the write.
    /// </summary>
    public bool Insert(TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, [DefaultParameterValue(false)] bool KeepExistingValues)
    {
      bool insert = false;
      // The read-only and privilege checks sit outside the retry loop, so a retry requested by an
      // error trigger does not repeat them.
      CheckNotReadOnly("INSERT");
      CheckPrivilege(TEDBPrivilegeType.ptInsert, "INSERT");
      bool operationAborted, retry = true;
      // The loop runs once unless an error trigger sets retry. Clearing retry at the top ends the
      // loop after that pass unless a trigger asks again.
      while(retry)
      {
        retry = false;
        operationAborted = false;
        try
        {
          // Testing the count first skips the system-user switch in ExecuteBeforeTriggers when
          // there is nothing to fire.
          if (FVirtualTable.Triggers.BeforeInsertTriggers.Count > 0)
          {
            // An insert has no old row, so the triggers get null for OldRowValues.
            ExecuteBeforeTriggers(null, NewRowValues, TEDBTableOperation.toInsertRow, TEDBTableOperation.toInsertRow, ref operationAborted);
            if (operationAborted)
            {
              // Leaving the loop here skips InsertRow entirely, so insert stays false.
              break;
            }
          }
          InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, KeepExistingValues);
          insert = true;
          if (FVirtualTable.Triggers.AfterInsertTriggers.Count > 0)
          {
            ExecuteAfterTriggers(null, NewRowValues, TEDBTableOperation.toInsertRow, TEDBTableOperation.toInsertRow, ref operationAborted);
            if (operationAborted)
            {
              break;
            }
          }
        }
        catch (System.Exception E)
        {
          // Only EEDBException failures reach the error triggers; any other exception is rethrown
          // unchanged.
          EEDBException EDBException = E as EEDBException;
          if (EDBException != null)
          {
            if (FVirtualTable.Triggers.ErrorInsertTriggers.Count > 0)
            {
              // A true result means at least one error trigger passed its tests and ran, so the
              // failure is not rethrown. If that trigger neither retries nor aborts, the loop ends
              // and Insert returns the current insert value.
              if (ExecuteErrorTriggers(EDBException, null, NewRowValues, TEDBTableOperation.toInsertRow,
                TEDBTableOperation.toInsertRow, ref retry, ref operationAborted))
              {
                if (operationAborted)
                {
                  break;
                }
              }
              else
              {
                throw;
              }
            }
            else
            {
              throw;
            }
          }
          else
          {
            throw;
          }
        }
      }
      return insert;
    }	
	
	/// <summary>
	/// When no value in ExistingRowValues is marked Modified, only the checks run and the method
	/// returns false, with no lock, refresh or triggers.
	/// </summary>
	public bool Update(object ExistingRowOwner, TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
    {
      bool update = false;
      CheckNotReadOnly("UPDATE");
      CheckPrivilege(TEDBPrivilegeType.ptUpdate, "UPDATE");
      if (ExistingRowValues.Modified)
      {
        bool rowLocked;
        // Under optimistic locking, the row is locked only for the length of this call. The result
        // of LockAndRefresh decides whether the outer finally unlocks it.
        if (DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpOptimistic)
        {
          rowLocked = LockAndRefresh(ExistingRowOwner, ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, false, true);
        }
        else
        {
          // Otherwise the row is only refreshed against the cached number, version and counter.
          // rowLocked stays false, so this method releases no lock.
          Refresh(ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, false);
          rowLocked = false;
        }
        try
        {
          // The state is pushed after the lock and refresh and before any trigger, so OldRowValues
          // is ready for the triggers. It is popped in the inner finally, before the outer finally
          // unlocks.
          PushTriggerState(ExistingRowNumber);
          try
          {
            // operationAborted is cleared only once here, but each ExecuteTrigger call clears it
            // again before running its trigger.
            bool operationAborted = false, retry = true;
            while(retry)
            {
              retry = false;
              try
              {
                if (FVirtualTable.Triggers.BeforeUpdateTriggers.Count > 0)
                {
                  ExecuteBeforeTriggers(FTriggerState.OldRowValues, ExistingRowValues, TEDBTableOperation.toUpdateRow, TEDBTableOperation.toUpdateRow,
                    ref operationAborted);
                  if (operationAborted)
                  {
                    break;
                  }
                }
                UpdateRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
                update = true;
                if (FVirtualTable.Triggers.AfterUpdateTriggers.Count > 0)
                {
                  ExecuteAfterTriggers(FTriggerState.OldRowValues, ExistingRowValues, TEDBTableOperation.toUpdateRow, TEDBTableOperation.toUpdateRow,
                    ref operationAborted);
                  if (operationAborted)
                  {
                    break;
                  }
                }
              }
              catch (System.Exception E)
              {
                EEDBException EDBException = E as EEDBException;
                if (EDBException != null)
                {
                  if (FVirtualTable.Triggers.ErrorUpdateTriggers.Count > 0)
                  {
                    // Update triggers get both row images: the stored old values and the caller's
                    // new values.
                    if (ExecuteErrorTriggers(EDBException, FTriggerState.OldRowValues, ExistingRowValues, TEDBTableOperation.toUpdateRow,
                      TEDBTableOperation.toUpdateRow, ref retry, ref operationAborted))
                    {
                      if (operationAborted)
                      {
                        break;
                      }
                    }
                    else
                    {
                      throw;
                    }
                  }
                  else
                  {
                    throw;
                  }
                }
                else
                {
                  throw;
                }
              }
            }
          }
          finally
          {
            PopTriggerState();
          }
        }
        finally
        {
          if (rowLocked)
          {
            Unlock(ExistingRowNumber);
          }
        }
      }
      return update;
    }

    /// <summary>
    /// Unlike Update, Delete locks through LockAndRefresh under every protocol, with
    /// ForceRowModifiedCheck set. It also runs whether or not any value is marked Modified.
    /// </summary>
    public bool Delete(object ExistingRowOwner, TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
    {
      bool delete = false;
      CheckNotReadOnly("DELETE");
      CheckPrivilege(TEDBPrivilegeType.ptDelete, "DELETE");
      bool rowLocked = LockAndRefresh(ExistingRowOwner, ExistingRowNumber, ExistingRowVersion, ExistingRowUpdateCounter, false, true, true);
      try
      {
        PushTriggerState(ExistingRowNumber);
        try
        {
          bool operationAborted = false, retry = true;
          while(retry)
          {
            retry = false;
            try
            {
              if (FVirtualTable.Triggers.BeforeDeleteTriggers.Count > 0)
              {
                // A delete has no new row, so the triggers get null for NewRowValues and see only
                // the saved old values.
                ExecuteBeforeTriggers(FTriggerState.OldRowValues, null, TEDBTableOperation.toDeleteRow, TEDBTableOperation.toDeleteRow,
                  ref operationAborted);
                if (operationAborted)
                {
                  break;
                }
              }
              // DeleteRow receives the caller's row values, while the triggers around it see
              // FTriggerState.OldRowValues.
              DeleteRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
              delete = true;
              if (FVirtualTable.Triggers.AfterDeleteTriggers.Count > 0)
              {
                ExecuteAfterTriggers(FTriggerState.OldRowValues, null, TEDBTableOperation.toDeleteRow, TEDBTableOperation.toDeleteRow,
                  ref operationAborted);
                if (operationAborted)
                {
                  break;
                }
              }
            }
            catch (System.Exception E)
            {
              EEDBException EDBException = E as EEDBException;
              if (EDBException != null)
              {
                if (FVirtualTable.Triggers.ErrorDeleteTriggers.Count > 0)
                {
                  if (ExecuteErrorTriggers(EDBException, FTriggerState.OldRowValues, null, TEDBTableOperation.toDeleteRow,
                    TEDBTableOperation.toDeleteRow, ref retry, ref operationAborted))
                  {
                    if (operationAborted)
                    {
                      break;
                    }
                  }
                  else
                  {
                    throw;
                  }
                }
                else
                {
                  throw;
                }
              }
              else
              {
                throw;
              }
            }
          }
        }
        finally
        {
          PopTriggerState();
        }
      }
      finally
      {
        // The unlock happens only when LockAndRefresh reported a lock, and it runs after
        // PopTriggerState because the finally blocks are nested.
        if (rowLocked)
        {
          Unlock(ExistingRowNumber);
        }
      }
      return delete;
    }

    public abstract bool CheckForChanges([DefaultParameterValue(false)] bool ManualRefresh);
    public abstract void BeginBatchUpdate();
    public abstract void FlushBatchUpdate();
    public abstract void EndBatchUpdate();
    public abstract void AbortBatchUpdate();
    public abstract void Flush();
    public abstract void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, [DefaultParameterValue(false)] bool SkipRowModifiedCheck, [DefaultParameterValue(false)] bool ForceRowModifiedCheck);
    /// <summary>
    /// Returns whether the row was locked. Update and Delete call Unlock afterwards only when this
    /// returns true.
    /// </summary>
    public abstract bool LockAndRefresh(object RowOwner, int RowNumber, int RowVersion, int RowUpdateCounter, [DefaultParameterValue(false)] bool SkipRowModifiedCheck, [DefaultParameterValue(false)] bool ForceRowModifiedCheck, [DefaultParameterValue(true)] bool KeepTransactionLock);
    public abstract void CheckLockVisibility(int LockedRowNumber, int RowNumber);
    public abstract void Unlock(int RowNumber);
    public abstract void UnlockAll([DefaultParameterValue(null)] object LockOwner);
    public abstract TEDBRowsetRow CreateNewRow();
    public abstract TEDBRowsetRow GetRow(int RowNumber, int Direction);
    public abstract void PutRow(TEDBRowsetRow Row);
	public abstract bool CreateIndex(int IndexNumber, [DefaultParameterValue(false)] bool CreateEmpty);
    public abstract void BeginAlterIndex(int IndexNumber);
    public abstract bool EndAlterIndex(int IndexNumber, [DefaultParameterValue(false)] bool RemoveDuplicateRows);
    public abstract void CancelAlterIndex(int IndexNumber);
    public abstract bool DropIndex(int IndexNumber, [DefaultParameterValue(true)] bool CreateBackup);
    public abstract void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress);
    public abstract void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize);
    public abstract void ReadPublishedUpdatesStream(ref int BlockNumber, TEDBMemoryStream PublishedUpdatesStream, bool Decompress);
    public abstract void WritePublishedUpdatesStream(TEDBMemoryStream PublishedUpdatesStream, int PublishedUpdatesCompression);
    /// <summary>
    /// Must be called before any Update or Delete on a table with triggers, because
    /// PushTriggerState pushes onto this stack.
    /// </summary>
    internal void CreateTriggerStates()
    {
      FTriggerStates = new TEDBObjectStack();
    }
    internal void FreeTriggerStates()
    {
      // FreeAndNil takes an object by ref, so the field goes through a local and the nulled result
      // is written back.
      object FreeAndNil_o = FTriggerStates;
      edbcommon.FreeAndNil(ref FreeAndNil_o);
      FTriggerStates = FreeAndNil_o as TEDBObjectStack;
    }
    /// <summary>
    /// Does nothing when the table has no triggers. PopTriggerState applies the same test, so
    /// pushes and pops stay paired while the trigger count is unchanged between them.
    /// </summary>
    internal void PushTriggerState(int ExistingRowNumber)
    {
      if (FVirtualTable.Triggers.Count > 0)
      {
        // The outer state is saved first; at the outermost level it may be null, and that null
        // comes back on the matching pop.
        FTriggerStates.Push(FTriggerState);
        FTriggerState = new TEDBTriggerState(this);
        FTriggerState.Initialize(ExistingRowNumber);
      }
    }
    internal void PopTriggerState()
    {
      if (FVirtualTable.Triggers.Count > 0)
      {
        // The current state is freed before the saved outer state is restored in its place.
        object FreeAndNil_o = FTriggerState;
        edbcommon.FreeAndNil(ref FreeAndNil_o);
        FTriggerState = FreeAndNil_o as TEDBTriggerState;
        FTriggerState = FTriggerStates.Pop() as TEDBTriggerState;
      }
    }
    /// <summary>
    /// Returns true only when an enabled trigger passed its column test and its condition, which is
    /// when its body was evaluated. A disabled trigger returns false with both flags cleared.
    /// </summary>
    internal bool ExecuteTrigger(TEDBTrigger TriggerToExecute, TEDBTableOperation OperationType, TEDBRowValues OldRowValues, TEDBRowValues NewRowValues, EEDBException Error, ref bool RetryOperation, ref bool OperationAborted)
    {
      bool check = false;
      // Both outputs are cleared first, so flags from an earlier trigger in the same loop never
      // carry over.
      RetryOperation = false;
      OperationAborted = false;
      if (TriggerToExecute.Enabled)
      {
        try
        {
          // The column test applies only to update triggers that list columns; all other triggers
          // pass straight to the condition.
          if ((OperationType == TEDBTableOperation.toUpdateRow) && (TriggerToExecute.TriggerColumns.Count > 0))
          {
            switch (TriggerToExecute.ActionTime)
            {
              case TEDBTriggerActionTime.tatBefore:
                for (int i = 0; i <= TriggerToExecute.TriggerColumns.Count - 1; i++)
                {
                  // For trigger columns {Name}, if Name is assigned but compares equal to its old
                  // value under the column collation, Compare returns 0 and the trigger does not
                  // fire.
                  if ((NewRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position] as TEDBRowValue).Modified &&
                    (NewRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position].Compare(OldRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position], 0,
                    false, TriggerToExecute.TriggerColumns[i].Column.Collation) != 0))
                  {
                    check = true;
                    break;
                  }
                }
                break;
              // After and error triggers test LastModified in place of Modified: the row's write
              // has cleared Modified by the time they run.
              case TEDBTriggerActionTime.tatAfter:
              case TEDBTriggerActionTime.tatError:
                for (int i = 0; i <= TriggerToExecute.TriggerColumns.Count - 1; i++)
                {
                  if ((NewRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position] as TEDBRowValue).LastModified &&
                    (NewRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position].Compare(OldRowValues.Items[TriggerToExecute.TriggerColumns[i].Column.Position], 0,
                    false, TriggerToExecute.TriggerColumns[i].Column.Collation) != 0))
                  {
                    check = true;
                    break;
                  }
                }
                break;
            }
          }
          else
          {
            check = true;
          }
          if (check)
          {
			TEDBLocalExprEvaluator Evaluator = this.Evaluator;
            // NewContext returns the previous context, which the finally restores even when the
            // trigger throws.
            TEDBEvaluatorContext SavedContext = Evaluator.NewContext(this.Context);
            try
            {
              // LoadingUpdates is copied only when the table is a TEDBBaseTable; other table kinds
              // leave the new context's value as it was.
              if (this.FVirtualTable is TEDBBaseTable)
              {
                Evaluator.Context.LoadingUpdates = (this.FVirtualTable as TEDBBaseTable).LoadingUpdates;
              }
              Evaluator.Context.OperationType = OperationType;
              Evaluator.Context.CurException = Error;
              // The routine is the second argument token of the trigger definition. Its first two
              // arguments are the old-row and new-row variables.
              TEDBExprToken Routine = TriggerToExecute.Definition.Tokens.ArgumentTokens[1];
              // Both variables are pushed before their values are fetched and bound. The finally
              // pops them in reverse order.
              Evaluator.PushValue(Routine.ArgumentTokens[0]);
              Evaluator.PushValue(Routine.ArgumentTokens[1]);
              try
              {
                Evaluator.GetValue(Routine.ArgumentTokens[0]);
                Evaluator.GetValue(Routine.ArgumentTokens[1]);
                (Routine.ArgumentTokens[0].Value as TEDBRowVariableValue).RowValues = OldRowValues;
                (Routine.ArgumentTokens[1].Value as TEDBRowVariableValue).RowValues = NewRowValues;
                // An empty condition leaves check true, so the body always runs.
                if (!string.IsNullOrEmpty(TriggerToExecute.ConditionExpr.Expression))
                {
                  Evaluator.Evaluate(TriggerToExecute.ConditionExpr.Tokens);
                  // The boolean result of the condition decides whether the body runs and what
                  // this method returns.
                  check = TriggerToExecute.ConditionExpr.Tokens.Value.AsBoolean;
                }
                if (check)
                {
                  Evaluator.EvaluateRoutine(TriggerToExecute.Definition.Tokens);
                }
                // The retry and abort flags are read from the context whether or not the body ran.
                RetryOperation = Evaluator.Context.RetryAfterException;
                OperationAborted = Evaluator.Context.Aborted;
              }
              finally
              {
                Evaluator.PopValue(Routine.ArgumentTokens[1]);
                Evaluator.PopValue(Routine.ArgumentTokens[0]);
              }
            }
            finally
            {
              Evaluator.RestoreContext(SavedContext);
            }
          }
        }
        catch (System.Exception E)
        {
          // The exception is passed to the session manager with code 153 and then rethrown
          // unchanged.
          SessionManager.HandleException(E, 153);
          throw;
        }
      }
      return check;
    }
    /// <summary>
    /// Runs, in list order, the before triggers for OperationType and stops at the first one that
    /// sets OperationAborted.
    /// </summary>
    internal void ExecuteBeforeTriggers(TEDBRowValues OldRowValues, TEDBRowValues NewRowValues, TEDBTableOperation OperationType, TEDBTableOperation LoadOperationType, ref bool OperationAborted)
    {
      TEDBLocalDatabaseManager DatabaseManager = this.DatabaseManager;
      // The current user is saved and replaced by the configured system user for the whole loop;
      // the finally restores the saved user.
      DatabaseManager.SessionManager.PushCurrentUser();
      DatabaseManager.SessionManager.SetCurrentUser(DatabaseManager.SessionManager.Config.SystemUser);
      // Skip only receives the retry flag that ExecuteTrigger writes; before triggers cannot
      // request a retry.
      bool Skip = false;
      try
      {
		TEDBVirtualTable FTable = this.FVirtualTable;
        TEDBTriggers Triggers = FTable.Triggers;
        switch (OperationType)
        {
          case TEDBTableOperation.toInsertRow:
            for (int i = 0; i <= Triggers.BeforeInsertTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.BeforeInsertTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toUpdateRow:
            for (int i = 0; i <= Triggers.BeforeUpdateTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.BeforeUpdateTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toDeleteRow:
            for (int i = 0; i <= Triggers.BeforeDeleteTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.BeforeDeleteTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toLoadRow:
            for (int i = 0; i <= Triggers.BeforeLoadTriggers.Count - 1; i++)
            {
              // Load triggers receive LoadOperationType rather than toLoadRow, so the update
              // column test applies when that type is toUpdateRow.
              ExecuteTrigger(Triggers.BeforeLoadTriggers[i], LoadOperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
        }
      }
      finally
      {
        DatabaseManager.SessionManager.PopCurrentUser();
      }
    }
    /// <summary>
    /// Mirrors ExecuteBeforeTriggers over the after-trigger lists, with the same system-user switch
    /// and stop on abort.
    /// </summary>
    internal void ExecuteAfterTriggers(TEDBRowValues OldRowValues, TEDBRowValues NewRowValues, TEDBTableOperation OperationType, TEDBTableOperation LoadOperationType, ref bool OperationAborted)
    {
      TEDBLocalDatabaseManager DatabaseManager = this.DatabaseManager;
      DatabaseManager.SessionManager.PushCurrentUser();
      DatabaseManager.SessionManager.SetCurrentUser(DatabaseManager.SessionManager.Config.SystemUser);
      bool Skip = false;
      try
      {
        TEDBVirtualTable FTable = this.FVirtualTable;
        TEDBTriggers Triggers = FTable.Triggers;
        switch (OperationType)
        {
          case TEDBTableOperation.toInsertRow:
            for (int i = 0; i <= Triggers.AfterInsertTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.AfterInsertTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toUpdateRow:
            for (int i = 0; i <= Triggers.AfterUpdateTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.AfterUpdateTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toDeleteRow:
            for (int i = 0; i <= Triggers.AfterDeleteTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.AfterDeleteTriggers[i], OperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toLoadRow:
            for (int i = 0; i <= Triggers.AfterLoadTriggers.Count - 1; i++)
            {
              ExecuteTrigger(Triggers.AfterLoadTriggers[i], LoadOperationType, OldRowValues, NewRowValues, null, ref Skip, ref OperationAborted);
              if (OperationAborted)
              {
                break;
              }
            }
            break;
        }
      }
      finally
      {
        DatabaseManager.SessionManager.PopCurrentUser();
      }
    }
    /// <summary>
    /// Returns true if any error trigger ran its body, and stops at the first trigger that requests
    /// a retry or an abort. The two ref flags reflect the last trigger run.
    /// </summary>
    internal bool ExecuteErrorTriggers(EEDBException Error, TEDBRowValues OldRowValues, TEDBRowValues NewRowValues, TEDBTableOperation OperationType, TEDBTableOperation LoadOperationType, ref bool RetryOperation, ref bool OperationAborted)
    {
      bool check = false;
      bool Modified;
      TEDBLocalDatabaseManager DatabaseManager = this.DatabaseManager;
      DatabaseManager.SessionManager.PushCurrentUser();
      DatabaseManager.SessionManager.SetCurrentUser(DatabaseManager.SessionManager.Config.SystemUser);
      try
      {
        TEDBVirtualTable FTable = this.FVirtualTable;
        TEDBTriggers Triggers = FTable.Triggers;
        switch (OperationType)
        {
          case TEDBTableOperation.toInsertRow:
            for (int i = 0; i <= Triggers.ErrorInsertTriggers.Count - 1; i++)
            {
              Modified = ExecuteTrigger(Triggers.ErrorInsertTriggers[i], OperationType, OldRowValues, NewRowValues, Error, ref RetryOperation, ref OperationAborted);
              // The results are OR-ed together, so one trigger that fires is enough for the caller
              // to treat the error as handled.
              check |= Modified;
              if (RetryOperation || OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toUpdateRow:
            for (int i = 0; i <= Triggers.ErrorUpdateTriggers.Count - 1; i++)
            {
              Modified = ExecuteTrigger(Triggers.ErrorUpdateTriggers[i], OperationType, OldRowValues, NewRowValues, Error, ref RetryOperation, ref OperationAborted);
              check |= Modified;
              if (RetryOperation || OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toDeleteRow:
            for (int i = 0; i <= Triggers.ErrorDeleteTriggers.Count - 1; i++)
            {
              Modified = ExecuteTrigger(Triggers.ErrorDeleteTriggers[i], OperationType, OldRowValues, NewRowValues, Error, ref RetryOperation, ref OperationAborted);
              check |= Modified;
              if (RetryOperation || OperationAborted)
              {
                break;
              }
            }
            break;
          case TEDBTableOperation.toLoadRow:
            for (int i = 0; i <= Triggers.ErrorLoadTriggers.Count - 1; i++)
            {
              Modified = ExecuteTrigger(Triggers.ErrorLoadTriggers[i], LoadOperationType, OldRowValues, NewRowValues, Error, ref RetryOperation, ref OperationAborted);
              check |= Modified;
              if (RetryOperation || OperationAborted)
              {
                break;
              }
            }
            break;
        }
      }
      finally
      {
        DatabaseManager.SessionManager.PopCurrentUser();
      }
      return check;
    }
    /// <summary>
    /// The cursor is read-only when either the table or the caller asks for it. IndexedAccess
    /// chooses an indexed cursor that starts on the primary key.
    /// </summary>
    protected internal virtual TEDBLocalCursor CreateCursor([In] string CursorName, [DefaultParameterValue(false)] bool OpenReadOnly, [DefaultParameterValue(false)] bool OpenExclusive, [DefaultParameterValue(false)] bool IndexedAccess)
    {
		TEDBLocalCursor result;
      if (IndexedAccess)
      {
        result = new TEDBIndexedLocalCursor(this, CursorName, FVirtualTable.ReadOnly || OpenReadOnly, OpenExclusive);
        try
        {
		  TEDBIndexedLocalCursor IndexedCursor = result as TEDBIndexedLocalCursor;
          // The active index is set to the number the cursor's indexes report for the primary-key
          // type, before the default columns are mapped.
          IndexedCursor.ActiveIndex = IndexedCursor.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
          IndexedCursor.MapDefaultTableColumns();
        }
        catch
        {
          // If setup fails, the partly built cursor is freed before the exception propagates, so
          // the caller never receives it.
          object FreeAndNil_o = result;
          edbcommon.FreeAndNil(ref FreeAndNil_o);
          result = FreeAndNil_o as TEDBLocalCursor;
          throw;
        }
      }
      else
      {
        result = new TEDBLocalCursor(this, CursorName, FVirtualTable.ReadOnly || OpenReadOnly, OpenExclusive);
        try
        {
          result.MapDefaultTableColumns();
        }
        catch
        {
          object FreeAndNil_o = result;
          edbcommon.FreeAndNil(ref FreeAndNil_o);
          result = FreeAndNil_o as TEDBLocalCursor;
          throw;
        }
      }
      return result;
    }
    /// <summary>
    /// Prepares the condition and definition tokens of every trigger under a temporary evaluator
    /// context with no current row. A table in maintenance mode skips this step.
    /// </summary>
    protected internal virtual void InitializeTriggers()
    {
      TEDBVirtualTable FTable = this.FVirtualTable;
      if (FTable.Triggers.Count > 0)
      {
        int i;
        TEDBLocalExprEvaluator Evaluator = this.Evaluator;
        TEDBEvaluatorContext SavedContext = Evaluator.NewContext(Context);
        try
        {
          Evaluator.Context.CurrentRowValues = null;
          if (!FTable.Maintenance)
          {
            for (i = 0; i <= FTable.Triggers.Count - 1; i++)
            {
              Evaluator.Initialize(FTable.Triggers[i].ConditionExpr.Tokens);
              Evaluator.Initialize(FTable.Triggers[i].Definition.Tokens);
            }
          }
        }
        finally
        {
          Evaluator.RestoreContext(SavedContext);
        }
      }
    }
    /// <summary>
    /// Resets the same token sets that InitializeTriggers prepared, under the same maintenance-mode
    /// condition.
    /// </summary>
    protected internal virtual void ResetTriggers()
    {
      TEDBVirtualTable FTable = this.FVirtualTable;
      if ((FTable.Triggers.Count > 0) && (!FTable.Maintenance))
      {
        for (int i = 0; i <= FTable.Triggers.Count - 1; i++)
        {
          Evaluator.Reset(FTable.Triggers[i].ConditionExpr.Tokens);
          Evaluator.Reset(FTable.Triggers[i].Definition.Tokens);
        }
      }
    }
    /// <summary>
    /// Each error method below throws an EEDBException with its own code. FormatString fills the %s
    /// markers in order with the table's TypeName and Name.
    /// </summary>
    protected internal virtual void RowLockError()
    {
      throw new EEDBException(1005, edbstring.FormatString("Cannot lock the row in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
    }
    protected internal virtual void RowUnlockError()
    {
      throw new EEDBException(1006, edbstring.FormatString("Cannot unlock the row in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
    }
    protected internal virtual void RowDeletedError()
    {
      throw new EEDBException(1007, edbstring.FormatString("The row has been deleted since last cached for the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
    }
    protected internal virtual void RowModifiedError()
    {
      throw new EEDBException(1008, edbstring.FormatString("The row has been modified since last cached for the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
    }
    protected internal virtual void RowVisibilityError()
    {
      throw new EEDBException(1010, edbstring.FormatString("The row is no longer visible in the %s %s", new string[] { FVirtualTable.TypeName, FVirtualTable.Name }));
    }
    protected internal virtual void ReadOnlyError([In] string OperationName)
    {
      // The third %s takes OperationName, for example "INSERT" when Insert calls CheckNotReadOnly.
      throw new EEDBException(403, edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", new string[] { FVirtualTable.TypeName,
        FVirtualTable.Name, OperationName }));
    }
    /// <summary>
    /// System objects are exempt, so a read-only system table still passes this check.
    /// </summary>
    protected internal void CheckNotReadOnly([In] string OperationName)
    {
      if (FVirtualTable.ReadOnly && (!FVirtualTable.SystemObject))
      {
        ReadOnlyError(OperationName);
      }
    }
    protected internal virtual void SetDefaults(TEDBRowValues RowValues)
    {
    }
	public virtual bool Empty([DefaultParameterValue(false)] bool IgnoreConstraints)
	{
	  bool Result = true;
	  return Result;
	}
    #endregion
    /// <summary>
    /// Class reference of the table managers; the class is abstract, so only its descendants'
    /// class references create instances.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class nl : TEDBSchemaObjectManager.nm
    {
      /// <summary>
      /// Holds the single instance that the static constructor creates.
      /// </summary>
      public static TEDBVirtualTableManager.nl ajz;
      public nl()
      {
        // The instance records the handle of the abstract manager type and takes
        // TEDBSchemaObjectManager.nm.aka as its parent.
        this.FInstanceTypeHandle = typeof(TEDBVirtualTableManager).TypeHandle;
        this.FClassParent = TEDBSchemaObjectManager.nm.aka;
      }
      static nl()
      {
        TEDBVirtualTableManager.nl.ajz = new TEDBVirtualTableManager.nl();
      }
    }
  }
}
