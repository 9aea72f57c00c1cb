/*
 * Evaluates parsed statement tokens against an in-memory catalog: it sets up job schedules, table
 * constraints, columns copied from another table, triggers, indexes, views, functions and
 * procedures, and dispatches control and statement tokens through delegate tables. The constructor
 * creates the value stack and fills every dispatch table, which EvaluateControl and
 * EvaluateStatement then index by operator ordinal. The Evaluate* helpers read optional clauses
 * from fixed argument slots of the token, so a null slot means the clause was absent. Each new
 * catalog object is created by its owning collection's GetNewObject and is freed if it fails
 * before being added. Alter paths also OR flags into Table.AlterState to record which follow-up
 * work a change needs.
 */
using System;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator
    {
        /// <summary>
        /// Control evaluators indexed by TokenOperator ordinal minus 173 (see EvaluateControl); for
        /// example, ordinal 175 selects slot 2.
        /// </summary>
        internal TEDBControlEvaluator[] FControlTable = new TEDBControlEvaluator[34];
        /// <summary>
        /// Statement evaluators indexed by TokenOperator ordinal minus 207 (see EvaluateStatement);
        /// for example, ordinal 207 selects slot 0.
        /// </summary>
        internal TEDBStatementEvaluator[] FStatementsTable = new TEDBStatementEvaluator[42];
        /// <summary>
        /// This table and the six below each have 17 slots and are filled by the matching
        /// Build*StatementsTable call in the constructor.
        /// </summary>
        internal TEDBStatementEvaluator[] FCreateStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FAlterStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FDropStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FRenameStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FEnableStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FDisableStatementsTable = new TEDBStatementEvaluator[17];
        internal TEDBStatementEvaluator[] FResetStatementsTable = new TEDBStatementEvaluator[17];

        /// <summary>
        /// Every dispatch table is filled here, so EvaluateControl and EvaluateStatement can index
        /// into them as soon as construction finishes.
        /// </summary>
        public TEDBLocalExprEvaluator(int CharacterSetToUse, bool UseStandardNullBehavior = true) : base(CharacterSetToUse, UseStandardNullBehavior)
        {
          // The value stack uses the same character set that is passed to the base evaluator.
          FValueStack = new TEDBValues(CharacterSetToUse);

          BuildControlTable();
          BuildStatementsTable();
          BuildCreateStatementsTable();
          BuildAlterStatementsTable();
          BuildDropStatementsTable();
          BuildRenameStatementsTable();
          BuildEnableStatementsTable();
          BuildDisableStatementsTable();
          BuildResetStatementsTable();
        }

        /// <summary>
        /// The Disposed_ guard turns a second Dispose into a no-op. Without it, FValueStack would
        /// be freed twice and base.Dispose would run again.
        /// </summary>
        public override void Dispose()
        {
          if (!Disposed_ )
          {
            // FreeAndNil takes an object by ref, so the field is copied out, freed, and the nulled
            // result is cast back to leave FValueStack null.
            object FreeObject = FValueStack;
            Units.edbcommon.FreeAndNil(ref FreeObject);
            FValueStack = FreeObject as TEDBValues;

            // The value stack is released before the base class tears down its own state.
            // Disposed_ is set only after both steps succeed.
            base.Dispose();	
            Disposed_ = true;
          }
        }

        /// <summary>
        /// The job and its definition token, handed by ref to SetJobDays and SetJobMonths while
        /// EvaluateJob applies a run type.
        /// </summary>
        internal struct ai
        {
          public TEDBJob Job;
          public TEDBExprToken Token;
        }

        /// <summary>
        /// Run types that repeat within a day or over days take both the days of the week (slot
        /// 6) and the months (slot 9) from the token.
        /// </summary>
        private static void SetJobTimes(TEDBJob Job, TEDBExprToken Token)
        {
          ai Params = new ai();
          Params.Job = Job;
          Params.Token = Token;
          SetJobDays(ref Params);
          SetJobMonths(ref Params);
        }

        /// <summary>
        /// A monthly job names its day of the month itself, so only the months (slot 9) are
        /// taken from the token.
        /// </summary>
        private static void SetJobDayOfPeriod(TEDBJob Job, TEDBExprToken Token)
        {
          ai Params = new ai();
          Params.Job = Job;
          Params.Token = Token;
          SetJobMonths(ref Params);
        }

        private static void SetJobDays([System.Runtime.InteropServices.InAttribute()] ref ai Params)
        {
          int i = 0;

          // Slot 6 holds the days-of-week list. Each day number i from 1 to 7 is true when the
          // list's argument i-1 is present. For example, if only arguments 0 and 4 are present,
          // Job[1] and Job[5] become true and the other five become false.
          if (Params.Token.ArgumentTokens[6] != null)
          {
            TEDBExprToken DaysToken = Params.Token.ArgumentTokens[6];
            for (i = (int)1; i < 8; ++i)
            {
              if (DaysToken.ArgumentTokens[i - 1] != null)
              {
                Params.Job[i] = true;
              }
              else
              {
                Params.Job[i] = false;
              }
            }
          }
          else
          {
            for (i = (int)1; i < 8; ++i)
              Params.Job[i] = true;
          }
        }

        private static void SetJobMonths([System.Runtime.InteropServices.InAttribute()] ref ai Params)
        {
          int i = 0;

          // Slot 9 holds the months list, and it maps like the days: month i from 1 to 12 is set
          // when argument i-1 of the list is present. For example, if only argument 11 is present,
          // only month 12 is set.
          if (Params.Token.ArgumentTokens[9] != null)
          {
            TEDBExprToken MonthsToken = Params.Token.ArgumentTokens[9];
            for (i = (int)1; i < 13; ++i)
            {
              if (MonthsToken.ArgumentTokens[i - 1] != null)
              {
                Params.Job.set_Months(i, true);
              }
              else
              {
                Params.Job.set_Months(i, false);
              }
            }
          }
          else
          {
            for (i = (int)1; i < 13; ++i)
              Params.Job.set_Months(i, true);
          }
        }

        /// <summary>
        /// Adds a PRIMARY KEY, UNIQUE, FOREIGN KEY or CHECK constraint from Token to Table; any
        /// other operator leaves the table untouched. When Altering is false, the key kinds also
        /// get their enforcing index built at once. When Altering is true, only rebuild flags are
        /// ORed into AlterState, and the index is left to the rebuild those flags request.
        /// </summary>
        protected internal void EvaluateTableConstraintAdd(TEDBBaseTable Table, TEDBExprToken Token, bool Altering = false)
        {
          TEDBConstraint TableConstraint = null;
          TEDBIndex TableConstraintIndex = null;

          switch (Token.TokenOperator)
          {
            case TEDBTokenOperator.toPRIMARYKEY:

              // A table-level primary key replaces the table's system constraint. The drop is
              // flagged in AlterState only when one was actually removed during an ALTER.
              if (Table.RemoveSystemConstraint(Altering))
              {
                if (Altering)
                {
                  Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asKeyConstraintDropped));
                }
              }

              // Until Constraints.Add succeeds, this object belongs to no collection. The catch
              // frees it so a failed evaluation does not leak it, and then rethrows the original
              // exception.
              TableConstraint = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                EvaluateConstraint(Table, TableConstraint, Token);

                Table.Constraints.Add(TableConstraint);

                if (Altering)
                {
                  Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asKeyConstraintAdded));
                }
              }
              catch (System.Exception)
              {
                object FreeObject = TableConstraint;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                TableConstraint = FreeObject as TEDBConstraint;
                throw;
              }

              // Only the CREATE path builds the enforcing index here: SetConstraintIndexProperties
              // fills it from the evaluated constraint, and then the constraint is linked to it.
              if (!Altering)
              {
                TableConstraintIndex = (TEDBIndex)Table.Indexes.GetNewObject();

                try
                {
                  SetConstraintIndexProperties(Table, TableConstraint, TableConstraintIndex, Token);

                  Table.Indexes.Add(TableConstraintIndex);
                }
                catch (System.Exception)
                {
                  object FreeObject = TableConstraintIndex;
                  Units.edbcommon.FreeAndNil(ref FreeObject);
                  TableConstraintIndex = FreeObject as TEDBIndex;
                  throw;
                }

                TableConstraint.EnforcingIndex = TableConstraintIndex;
              }

              break;
            case TEDBTokenOperator.toUNIQUE:
              // This follows the same steps as the primary key, except that no system constraint
              // is removed first.
              TableConstraint = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                EvaluateConstraint(Table, TableConstraint, Token);

                Table.Constraints.Add(TableConstraint);

                if (Altering)
                {
                  Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asKeyConstraintAdded));
                }
              }
              catch (System.Exception)
              {
                object FreeObject = TableConstraint;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                TableConstraint = FreeObject as TEDBConstraint;
                throw;
              }

              if (!Altering)
              {
                TableConstraintIndex = (TEDBIndex)Table.Indexes.GetNewObject();

                try
                {
                  SetConstraintIndexProperties(Table, TableConstraint, TableConstraintIndex, Token);

                  Table.Indexes.Add(TableConstraintIndex);
                }
                catch (System.Exception)
                {
                  object FreeObject = TableConstraintIndex;
                  Units.edbcommon.FreeAndNil(ref FreeObject);
                  TableConstraintIndex = FreeObject as TEDBIndex;
                  throw;
                }

                TableConstraint.EnforcingIndex = TableConstraintIndex;
              }

              break;
            case TEDBTokenOperator.toFOREIGNKEY:
              
              // Same steps as UNIQUE, followed by SetConstraintTargetProperties, which takes the
              // referenced table and its constraint from the token.
              TableConstraint = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                EvaluateConstraint(Table, TableConstraint, Token);

                Table.Constraints.Add(TableConstraint);

                if (Altering)
                {
                  Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asKeyConstraintAdded));
                }
              }
              catch (System.Exception)
              {
                object FreeObject = TableConstraint;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                TableConstraint = FreeObject as TEDBConstraint;
                throw;
              }

              if (!Altering)
              {
                TableConstraintIndex = (TEDBIndex)Table.Indexes.GetNewObject();

                try
                {
                  SetConstraintIndexProperties(Table, TableConstraint, TableConstraintIndex, Token);

                  Table.Indexes.Add(TableConstraintIndex);
                }
                catch (System.Exception)
                {
                  object FreeObject = TableConstraintIndex;
                  Units.edbcommon.FreeAndNil(ref FreeObject);
                  TableConstraintIndex = FreeObject as TEDBIndex;
                  throw;
                }

                TableConstraint.EnforcingIndex = TableConstraintIndex;
              }

              // This runs after any enforcing index exists, in both the create and alter paths.
              SetConstraintTargetProperties(Table, TableConstraint, Token);

              break;
            case TEDBTokenOperator.toCHECK:
              // A CHECK constraint has no enforcing index, so only the constraint and, when
              // altering, the check-constraint flags are recorded.
              TableConstraint = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                EvaluateConstraint(Table, TableConstraint, Token);

                Table.Constraints.Add(TableConstraint);

                if (Altering)
                {
                  Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asCheckConstraintAdded));
                }
              }
              catch (System.Exception)
              {
                object FreeObject = TableConstraint;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                TableConstraint = FreeObject as TEDBConstraint;
                throw;
              }

              break;
          }
        }


        /// <summary>
        /// Redefines an existing constraint in place. A scratch constraint is evaluated from the
        /// token with the original ID and Position, and GetAlterState compares it with the current
        /// one to decide which AlterState flags apply. Assign then copies the scratch back into
        /// Constraint. The scratch object is freed in the finally block whether or not evaluation
        /// succeeds.
        /// </summary>
        protected internal void EvaluateTableConstraintAlter(TEDBBaseTable Table, TEDBConstraint Constraint, TEDBExprToken Token)
        {
          TEDBConstraint NewConstraintObject = null;

          switch (Token.TokenOperator)
          {
            case TEDBTokenOperator.toPRIMARYKEY:
              // Passes the type number that matches a PRIMARY KEY clause. The other branches pass
              // 3 for UNIQUE, 2 for FOREIGN KEY and 4 for CHECK.
              Constraint.CheckConstraintTypeAlter(1);

              NewConstraintObject = (TEDBConstraint)Table.Constraints.GetNewObject();
              
              try
              {
                NewConstraintObject.ID = Constraint.ID;
                NewConstraintObject.Position = Constraint.Position;

                // The scratch object shares the existing enforcing index, so evaluating and
                // assigning keep the same index object linked.
                if (Constraint.EnforcingIndexSet)
                {
                  NewConstraintObject.EnforcingIndex = Constraint.EnforcingIndex;
                }

                EvaluateConstraint(Table, NewConstraintObject, Token);

                // GetAlterState runs before Assign. After Assign, the scratch and the original
                // would match and yield no difference.
                Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(NewConstraintObject.GetAlterState(Constraint)));
                // The existing source-constraint list is copied onto the scratch object first, so
                // the Assign below writes that list back instead of the scratch object's own.
                NewConstraintObject.SourceConstraints.Assign(Constraint.SourceConstraints, true);
                Constraint.Assign(NewConstraintObject, true);
                // Altered is set by its own statement right after Assign.
                Constraint.Altered = NewConstraintObject.Altered;
              }
              finally
              {
                object FreeObject = NewConstraintObject;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                NewConstraintObject = FreeObject as TEDBConstraint;
              }

              // The key columns may have changed, so the shared index's column list is emptied and
              // rebuilt from the token after the constraint is updated.
              if (Constraint.EnforcingIndexSet)
              {
                Constraint.EnforcingIndex.IndexColumns.Clear();
                SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
              }

              break;
            case TEDBTokenOperator.toUNIQUE:
              Constraint.CheckConstraintTypeAlter(3);

              NewConstraintObject = (TEDBConstraint)Table.Constraints.GetNewObject();
              
              try
              {
                NewConstraintObject.ID = Constraint.ID;
                NewConstraintObject.Position = Constraint.Position;

                if (Constraint.EnforcingIndexSet)
                {
                  NewConstraintObject.EnforcingIndex = Constraint.EnforcingIndex;
                }

                EvaluateConstraint(Table, NewConstraintObject, Token);

                Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(NewConstraintObject.GetAlterState(Constraint)));
                NewConstraintObject.SourceConstraints.Assign(Constraint.SourceConstraints, true);
                Constraint.Assign(NewConstraintObject, true);
                Constraint.Altered = NewConstraintObject.Altered;
              }
              finally
              {
                object FreeObject = NewConstraintObject;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                NewConstraintObject = FreeObject as TEDBConstraint;
              }

              if (Constraint.EnforcingIndexSet)
              {
                Constraint.EnforcingIndex.IndexColumns.Clear();
                SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
              }

              break;
            case TEDBTokenOperator.toFOREIGNKEY:
              Constraint.CheckConstraintTypeAlter(2);

              // Before re-evaluation, the referenced table is flagged and this constraint is
              // detached from the target constraint's sources. SetConstraintTargetProperties then
              // sets the target again from the new definition.
              Constraint.TargetTable.AlteringConstraint = true;

              Constraint.TargetTableConstraint.RemoveSourceConstraint(Constraint);

              NewConstraintObject = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                NewConstraintObject.ID = Constraint.ID;
                NewConstraintObject.Position = Constraint.Position;

                if (Constraint.EnforcingIndexSet)
                {
                  NewConstraintObject.EnforcingIndex = Constraint.EnforcingIndex;
                }

                EvaluateConstraint(Table, NewConstraintObject, Token);

                Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(NewConstraintObject.GetAlterState(Constraint)));
                // Unlike the primary key and UNIQUE branches, this branch does not copy
                // SourceConstraints onto the scratch object before Assign.
                Constraint.Assign(NewConstraintObject, true);
                Constraint.Altered = NewConstraintObject.Altered;
              }
              finally
              {
                object FreeObject = NewConstraintObject;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                NewConstraintObject = FreeObject as TEDBConstraint;
              }

              if (Constraint.EnforcingIndexSet)
              {
                Constraint.EnforcingIndex.IndexColumns.Clear();
                SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
              }

              SetConstraintTargetProperties(Table, Constraint, Token);

              break;
            case TEDBTokenOperator.toCHECK:
              // A CHECK constraint has no enforcing index to share or rebuild, so only the
              // definition and AlterState are updated.
              Constraint.CheckConstraintTypeAlter(4);

              NewConstraintObject = (TEDBConstraint)Table.Constraints.GetNewObject();

              try
              {
                NewConstraintObject.ID = Constraint.ID;
                NewConstraintObject.Position = Constraint.Position;

                EvaluateConstraint(Table, NewConstraintObject, Token);

                Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(NewConstraintObject.GetAlterState(Constraint)));
                Constraint.Assign(NewConstraintObject, true);
                Constraint.Altered = NewConstraintObject.Altered;
              }
              finally
              {
                object FreeObject = NewConstraintObject;
                Units.edbcommon.FreeAndNil(ref FreeObject);
                NewConstraintObject = FreeObject as TEDBConstraint;
              }

              break;
          }
        }

        /// <summary>
        /// Looks up the constraint by its current name. CheckRename runs against the new name
        /// before the Name property is changed, so the name is assigned only after that check
        /// returns.
        /// </summary>
        protected internal void EvaluateTableConstraintRename(TEDBBaseTable Table, TEDBExprToken Token)
        {
          TEDBConstraint Constraint = (TEDBConstraint)Table.Constraints.FindByName(Token.Name, true);

          Table.Constraints.CheckRename(Constraint, Token.ArgumentTokens[0].Name);

          Constraint.Name = Token.ArgumentTokens[0].Name;

          // A rename ORs in the same constraint and check-constraint flags whatever the constraint
          // type.
          Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asCheckConstraintAltered));

          return;
        }

        /// <summary>
        /// Removes a named constraint. CheckDependencies runs before AlterState or any collection
        /// is touched.
        /// </summary>
        protected internal void EvaluateTableConstraintDrop(TEDBBaseTable Table, TEDBExprToken Token)
        {
          TEDBConstraint Constraint = (TEDBConstraint)Table.Constraints.FindByName(Token.Name, true);
          bool SysConstraint = false;

          Constraint.CheckDependencies("dropped");

          // Every type other than 4, the number EvaluateTableConstraintAlter checks for CHECK, ORs
          // in one fixed flag mask. Type 4 records a check-constraint drop instead.
          if (Constraint.ConstraintType != 4)
          {
            Table.AlterState = (TEDBAlterStates)((uint)Table.AlterState | 0x12009u);
          }
          else
          {
            Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asConstraintsAltered | TEDBAlterStates.asCheckConstraintDropped));
          }

          switch (Constraint.ConstraintType)
          {
            // Type 1 is the number the alter path checks for PRIMARY KEY. Dropping it is
            // remembered so that a system constraint can be created once the deletion is done, and
            // the key-added flag is recorded as well.
            case 1:
              SysConstraint = true;

              Table.AlterState = (TEDBAlterStates)((uint)(Table.AlterState) | (uint)(TEDBAlterStates.asKeyConstraintAdded));
              break;

            case 2:
              // Type 2, the FOREIGN KEY number, must be detached from the referenced table's
              // constraint before it is freed.
              Constraint.TargetTable.AlteringConstraint = true;

              Constraint.TargetTableConstraint.RemoveSourceConstraint(Constraint);
              break;
          }

          // The constraint is deleted from the collection by its Position and only then freed. The
          // replacement system constraint is created after both steps.
          Table.Constraints.Delete(Constraint.Position);

          object FreeObject = Constraint;
          Units.edbcommon.FreeAndNil(ref FreeObject);
          Constraint = FreeObject as TEDBConstraint;

          if (SysConstraint)
          {
            Table.CreateSystemConstraint(true);
          }
        }

        /// <summary>
        /// Appends copies of the non-hidden columns of the named table (held in DestTable) to
        /// Table. The table can come from another database, a named schema or the default schema.
        /// Optional argument slots 0, 1 and 2 say whether identity, default and generated settings
        /// are kept.
        /// </summary>
        protected internal void EvaluateTableLike(TEDBBaseTable Table, TEDBExprToken Token)
        {
          int x = 0;
          TEDBBaseTable DestTable = null;
          int LastColumnIndex = 0;
          TEDBLocalDatabaseManager DatabaseManager = null;

          // Only another database is opened here, with a shared lock and a catalog read. The
          // finally block undoes those two steps under the same DatabaseName test, so the current
          // database manager is never closed.
          if (!string.IsNullOrEmpty(Token.DatabaseName))
          {
            TEDBDatabaseContainer DatabaseContainer = (TEDBDatabaseContainer)FContext.CurrentDatabaseManager.SessionManager.Config.Databases.FindByName(Token.DatabaseName, true);
            DatabaseManager = FContext.CurrentDatabaseManager.SessionManager.GetDatabaseManager(DatabaseContainer);
            DatabaseManager.Open(TEDBLockType.ltShared);
            DatabaseManager.CatalogManager.BeginRead();
          }
          else
          {
            DatabaseManager = FContext.CurrentDatabaseManager;
          }

          try
          {
            TEDBSchema Schema; 

            if (!string.IsNullOrEmpty(Token.SourceName))
            {
              Schema = (TEDBSchema)DatabaseManager.Catalog.Schemas.FindByName(Token.SourceName, null, true);
            }
            else
            {
              Schema = DatabaseManager.Catalog.DefaultSchema;
            }
          
            DestTable = (TEDBBaseTable)Schema.Tables.FindByName(Token.Name, DatabaseManager.SessionManager.CurrentUser, true);

            // Columns are visited by position from 0 to Count-1. An empty source table adds
            // nothing.
            LastColumnIndex = (int)DestTable.Columns.Count - 1;
          
            for (x = 0; x <= LastColumnIndex; ++x)
            {
              if (DestTable.Columns[x].Hidden == false)
              {
                TEDBColumn Column = (TEDBColumn)Table.Columns.GetNewObject();
             
                //We should free if there is an exception
                try
                {
                  Column.Assign(DestTable.Columns[x], true);
                  // The copy starts with ID 0 instead of the ID it had in the source table.
                  Column.ID = (int)0;

                  // Without slot 0, identity and its seed and increment are cleared. The chain is
                  // else-if, so only the first matching setting is stripped: a column that is both
                  // identity and defaulted, with slots 0 and 1 both null, keeps Defaulted.
                  if ((DestTable.Columns[x].Identity == true) && (Token.ArgumentTokens[0] == null))
                  {
                    Column.Identity = false;
                    Column.DefaultIdentity = false;
                    Column.SeedValue = 0;
                    Column.IncrementValue = 0;
                  }
                  else if ((DestTable.Columns[x].Defaulted == true) && (Token.ArgumentTokens[1] == null))
                  {
                    Column.Defaulted = false;
                  }
                  else if ((DestTable.Columns[x].Generated == true) && (Token.ArgumentTokens[2] == null))
                  {
                    Column.Generated = false;
                  }
                  
                  Table.Columns.Add(Column);
                }
                catch (System.Exception)
                {
                  object FreeObject = Column;
                  Units.edbcommon.FreeAndNil(ref FreeObject);
                  Column = FreeObject as TEDBColumn;
                  throw;
                }
              }
            }
          }
          finally
          {
            if (!string.IsNullOrEmpty(Token.DatabaseName))
            {
              DatabaseManager.CatalogManager.EndRead();
              DatabaseManager.Close(false);
            }
          }
        }

        protected internal void EvaluateTriggerColumn(TEDBBaseTable Table, TEDBTrigger Trigger, TEDBExprToken Token)
        {
          TEDBTriggerColumn TriggerColumn = (TEDBTriggerColumn)Trigger.TriggerColumns.GetNewObject();

          // The named column must exist in Table. The lookup happens inside the try, so a failed
          // lookup also frees the new trigger column.
          try
          {
            TriggerColumn.Column = (TEDBColumn)Table.Columns.FindByName(Token.Name, true);

            Trigger.TriggerColumns.Add(TriggerColumn);
          }
          catch (Exception)
          {
            //We MUST free the trigger column if anything goes wrong so we
            //don't leak the object.
            object FreeObject = TriggerColumn;
            Units.edbcommon.FreeAndNil(ref FreeObject);
            TriggerColumn = FreeObject as TEDBTriggerColumn;

            throw;
          }
        }

        /// <summary>
        /// Fills a trigger from its definition token. Slot 0 gives the action time and action type,
        /// slot 1 the column list, slot 3 a new position, slot 4 the condition and slot 5 the
        /// description.
        /// </summary>
        protected internal void EvaluateTrigger(TEDBBaseTable Table, TEDBTrigger Trigger, TEDBExprToken Token)
        {
          // BEFORE, AFTER, ERROR and INSTEAD OF set ActionTime to 1 through 4 in that order. Any
          // other operator leaves ActionTime unchanged.
          switch (Token.ArgumentTokens[0].TokenOperator)
          {
            case TEDBTokenOperator.toBEFORE:
              Trigger.ActionTime = 1;
              break;
            case TEDBTokenOperator.toAFTER:
              Trigger.ActionTime = 2;
              break;
            case TEDBTokenOperator.toERROR:
              Trigger.ActionTime = 3;
              break;
            case TEDBTokenOperator.toINSTEADOF:
              Trigger.ActionTime = 4;
              break;
          }

          Trigger.ActionType = Token.ArgumentTokens[0].TokenID;
          // The column list is emptied before it is rebuilt, so redefining a trigger does not add
          // columns twice.
          Trigger.TriggerColumns.Clear();

          if (Token.ArgumentTokens[1] != null)
          {
            int i = 0;
            TEDBExprToken ColumnsToken = Token.ArgumentTokens[1];
            int LastIndex = ColumnsToken.NumArguments - 1;
            for (i = (int)0; i <= LastIndex; ++i)
            {
              EvaluateTriggerColumn(Table, Trigger, ColumnsToken.ArgumentTokens[i]);
            }
          }

          if (Token.ArgumentTokens[3] != null)
          {
            // OldPosition is captured before Position is overwritten. The evaluated position
            // counts from 1 and is stored counting from 0, so a value of 3 becomes Position 2.
            Trigger.PositionChanged = true;
            Trigger.OldPosition = Trigger.Position;
            EvaluateNextToken(Token.ArgumentTokens[3]);
            Trigger.Position = Token.ArgumentTokens[3].Value.AsInteger - 1;
          }
          else
          {
            Trigger.PositionChanged = false;
          }

          if (Token.ArgumentTokens[4] != null)
          {
            Trigger.ConditionExpr.Expression = Token.ArgumentTokens[4].TokenConstant;
          }
          else
          {
            // A missing WHEN clause sets the condition to an empty expression, which clears any
            // earlier condition.
            Trigger.ConditionExpr.Expression = "";
          }

          Trigger.Definition.Expression = Token.TokenConstant;

          // Without slot 5, the existing description is left as it was.
          if (Token.ArgumentTokens[5] != null)
          { 
            EvaluateNextToken(Token.ArgumentTokens[5]);
            Trigger.Description = Token.ArgumentTokens[5].Value.AsString;
          }
        }

        /// <summary>
        /// Adds one column to an index. The column is looked up by name in Table, slot 1 supplies a
        /// collation and slot 2 a sort direction. Only DESC changes Descending, so any other
        /// direction keeps the new column's default.
        /// </summary>
        protected internal void EvaluateIndexColumn(TEDBVirtualTable Table, TEDBIndex Index, TEDBExprToken Token)
        {
          TEDBIndexColumn IndexColumn = (TEDBIndexColumn)Index.IndexColumns.GetNewObject();

          try
          {
            IndexColumn.SourceColumn = (TEDBColumn)Table.Columns.FindByName(Token.Name, true);

            if (Token.ArgumentTokens[1] != null)
            {
              // The collation token must be evaluated before its Collation property is read.
              EvaluateCollation(Token.ArgumentTokens[1].ArgumentTokens[0]);

              IndexColumn.Collation = Token.ArgumentTokens[1].ArgumentTokens[0].Collation;
            }

            if (Token.ArgumentTokens[2] != null)
            {
              switch (Token.ArgumentTokens[2].TokenOperator)
              {
                case TEDBTokenOperator.toDESC:
                  IndexColumn.Descending = true;
                  break;
              }
            }
            
            Index.IndexColumns.Add(IndexColumn);
          }
          catch (Exception)
          {
            //We MUST free the index column if anything goes wrong so we
            //don't leak the object.
            object FreeObject = IndexColumn;
            Units.edbcommon.FreeAndNil(ref FreeObject);
            IndexColumn = FreeObject as TEDBIndexColumn;

            throw;
          }
        }

        /// <summary>
        /// Resets AlterState, IndexType and the column list, then adds one index column for each
        /// entry in slot 2. Slot 3 optionally gives the description.
        /// </summary>
        protected internal void EvaluateIndex(TEDBVirtualTable Table, TEDBIndex Index, TEDBExprToken Token)
        {
          Index.AlterState = (TEDBAlterStates)(uint)(0);
          Index.IndexType = 0;
          Index.IndexColumns.Clear();

          int i = 0;
          TEDBExprToken ColumnsToken = Token.ArgumentTokens[2];
          int LastIndex = ColumnsToken.NumArguments - 1;
          for (i = (int)0; i <= LastIndex; ++i)
          {
            EvaluateIndexColumn(Table, Index, ColumnsToken.ArgumentTokens[i]);
          }

          if (Token.ArgumentTokens[3] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[3]);
            Index.Description = Token.ArgumentTokens[3].Value.AsString;
          }
        }

        /// <summary>
        /// Sets IndexType to 4 and fills the columns like EvaluateIndex, without resetting
        /// AlterState. Slots 4, 5 and 6 optionally set the word length, a filter-type column and a
        /// word generator.
        /// </summary>
        protected internal void EvaluateTextIndex(TEDBVirtualTable Table, TEDBIndex Index, TEDBExprToken Token)
        {
          Index.IndexType = 4;

          if (Token.ArgumentTokens[4] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[4]);
            Index.TextWordLength = Token.ArgumentTokens[4].Value.AsInteger;
          }

          Index.IndexColumns.Clear();

          int i = 0;
          TEDBExprToken ColumnsToken = Token.ArgumentTokens[2];
          int LastIndex = ColumnsToken.NumArguments - 1;
          for (i = (int)0; i <= LastIndex; ++i)
          {
            EvaluateIndexColumn(Table, Index, ColumnsToken.ArgumentTokens[i]);
          }

          if (Token.ArgumentTokens[3] != null)
          { 
            EvaluateNextToken(Token.ArgumentTokens[3]);
            Index.Description = Token.ArgumentTokens[3].Value.AsString;
          }

          if (Token.ArgumentTokens[5] != null)
          {
            // An empty name clears the filter column, while a missing slot 5 leaves the current
            // one in place. Slot 6 handles the word generator the same way.
            if (!string.IsNullOrEmpty(Token.ArgumentTokens[5].Name))
            {
              TEDBColumns Columns = Table.Columns;
              Index.TextFilterTypeColumn = (TEDBColumn)Columns.FindByName(Token.ArgumentTokens[5].Name, true);
            }
            else
            {
              Index.TextFilterTypeColumn = null;
            }
          }

          if (Token.ArgumentTokens[6] != null)
          {
            if (!string.IsNullOrEmpty(Token.ArgumentTokens[6].Name))
            {
              // Word generators are looked up in the session configuration, not in the table.
              TEDBWordGenerators WordGenerators = FContext.CurrentDatabaseManager.SessionManager.Config.WordGenerators;
              Index.WordGenerator = (TEDBWordGenerator)WordGenerators.FindByName(Token.ArgumentTokens[6].Name, true);
            }
            else
            {
              Index.WordGenerator = null;
            }
          }
        }

        /// <summary>
        /// Rebuilds the view's columns and indexes only when the definition text differs by ordinal
        /// comparison. A redefinition with identical text keeps the existing result table. Slots 2
        /// to 5 then set the check option, description, user version and attributes, each only when
        /// present.
        /// </summary>
        protected internal void EvaluateView(TEDBView View, TEDBExprToken Token)
        {
          int ResultInfo = default;

          if (string.CompareOrdinal(Token.TokenConstant, View.Definition.Expression) != 0)
          {
            View.Columns.Clear();
            View.Indexes.Clear();

            View.Definition.Expression = Token.TokenConstant;

            // A query that ReturnsLiveResult gets a live result table and is marked updateable.
            // Any other query gets a built result table and is read-only.
            if (View.Catalog.ReturnsLiveResult(Token.ArgumentTokens[1], ref ResultInfo))
            {
              View.Catalog.BuildLiveResultTable(Token.ArgumentTokens[1], View);
              View.Updateable = true;
            }
            else
            {
              View.Catalog.BuildResultTable(Token.ArgumentTokens[1], View, false, true);
              View.Updateable = false;
            }
          }

          if (Token.ArgumentTokens[2] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[2]);
            View.WithCheck = Token.ArgumentTokens[2].Value.AsBoolean;
          }

          if (Token.ArgumentTokens[3] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[3]);
            View.Description = Token.ArgumentTokens[3].Value.AsString;
          }

          if (Token.ArgumentTokens[4] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[4]);
            View.UserVersion = Token.ArgumentTokens[4].Value.AsCurrency;
          }

          if (Token.ArgumentTokens[5] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[5]);
            View.Attributes = Token.ArgumentTokens[5].Value.AsString;
          }
        }

        /// <summary>
        /// Stores the definition text, then builds the parameters, the result parameter and the
        /// module from the body token in slot 0. Slots 1 to 3 are the optional description, user
        /// version and attributes.
        /// </summary>
        protected internal void EvaluateFunction(TEDBFunction FunctionObject, TEDBExprToken Token)
        {
          FunctionObject.Definition.Expression = Token.TokenConstant;

          FunctionObject.BuildParams(Token.ArgumentTokens[0]);
          FunctionObject.BuildResultParam(Token.ArgumentTokens[0]);
          FunctionObject.BuildModule(Token.ArgumentTokens[0]);

          if (Token.ArgumentTokens[1] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[1]);
            FunctionObject.Description = Token.ArgumentTokens[1].Value.AsString;
          }

          if (Token.ArgumentTokens[2] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[2]);
            FunctionObject.UserVersion = Token.ArgumentTokens[2].Value.AsCurrency;
          }

          if (Token.ArgumentTokens[3] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[3]);
            FunctionObject.Attributes = Token.ArgumentTokens[3].Value.AsString;
          }
        }

        /// <summary>
        /// Follows the same steps as EvaluateFunction: the body in slot 0, then the optional
        /// description, user version and attributes in slots 1 to 3.
        /// </summary>
        protected internal void EvaluateProcedure(TEDBProcedure ProcedureObject, TEDBExprToken Token)
        {
          ProcedureObject.Definition.Expression = Token.TokenConstant;

          ProcedureObject.BuildParams(Token.ArgumentTokens[0]);
          ProcedureObject.BuildResultParam(Token.ArgumentTokens[0]);
          ProcedureObject.BuildModule(Token.ArgumentTokens[0]);

          if (Token.ArgumentTokens[1] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[1]);
            ProcedureObject.Description = Token.ArgumentTokens[1].Value.AsString;
          }

          if (Token.ArgumentTokens[2] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[2]);
            ProcedureObject.UserVersion = Token.ArgumentTokens[2].Value.AsCurrency;
          }

          if (Token.ArgumentTokens[3] != null)
          {
            EvaluateNextToken(Token.ArgumentTokens[3]);
            ProcedureObject.Attributes = Token.ArgumentTokens[3].Value.AsString;
          }
        }

        /// <summary>
        /// Notify runs with a null exception before evaluation. It runs again with the exception if
        /// evaluation throws, and the bare throw keeps the original stack. If the state is esStop
        /// after the first Notify, the token is skipped. The method returns null in every case, so
        /// callers read the token's Value instead.
        /// </summary>
        protected internal TEDBExprToken EvaluateExpression(TEDBExprToken Token)
        {
          TEDBExprToken Result = null;

       
          Notify(Token, null);

          if (FContext.EvaluationState != TEDBEvaluationState.esStop)
          {
            try
            {
              EvaluateNextToken(Token);
            }
            catch (System.Exception E)
            {
              Notify(Token, E);

              throw;
            }
          }
          return Result;
        }

        /// <summary>
        /// CASE, IF and WHILE go straight to their table entry without Notify or the esStop check.
        /// Every other control operator is wrapped the same way as EvaluateExpression. The slot is
        /// the operator ordinal minus 173.
        /// </summary>
        protected internal TEDBExprToken EvaluateControl(TEDBExprToken Token)
        {
          TEDBExprToken Result = null;

          switch (Token.TokenOperator)
          {
            case TEDBTokenOperator.toCASE:  
            case TEDBTokenOperator.toIF:
            case TEDBTokenOperator.toWHILE:
              Result = FControlTable[(int)(Token.TokenOperator) - 173](Token);
              break;

            default:
              Notify(Token, null);

              if (FContext.EvaluationState != TEDBEvaluationState.esStop)
              {
                try
                {
                  Result = FControlTable[(int)(Token.TokenOperator) - 173](Token);
                }
                catch (System.Exception E)
                {
                  Notify(Token, E);

                  throw;
                }
              }
              break;
          }
          return Result;
        }

        /// <summary>
        /// Dispatches directly to FStatementsTable at the operator ordinal minus 207, with no
        /// Notify or stop check. For example, ordinal 210 selects slot 3.
        /// </summary>
        protected internal TEDBExprToken EvaluateStatement(TEDBExprToken Token)
        {
          TEDBExprToken Result;
          
          Result = FStatementsTable[(int)(Token.TokenOperator) - 207](Token);

          return Result;
        }
    }

}
