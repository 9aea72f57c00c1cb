/*
 * Deletes the rows of a statement's target table that match its WHERE conditions, and can also
 * write a text execution plan of what it did. Execute drives the steps. It evaluates the target
 * table token to get its cursor. It drops any old per-table query filters, builds fresh ones and
 * activates them. Then it walks the cursor inside a BeginUpdate/EndUpdate bracket, checking each
 * row against the WHERE conditions and deleting the matches. All methods read one token tree:
 * statement token [0] holds parameters, [6] the tables (the first is the target) and [7] the WHERE
 * conditions or null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    /// <summary>
    /// TEDBDeleteManager inherits TEDBExecutionManager to provide the core function of
    /// deleting rows for Delete statements. It manages the application of filters to
    /// limit the rows that will be deleted, and applies those filters to the target
    /// table.
    /// </summary>
    public class TEDBDeleteManager : TEDBExecutionManager
    {
        /// <summary>
        /// Backing field for WantExecutionPlan; while false, no plan text is added anywhere in the
        /// class.
        /// </summary>
        internal bool FWantExecutionPlan;

        /// <summary>
        /// The target table is the first table token under statement argument 6; its Value holds
        /// the cursor that Execute deletes from.
        /// </summary>
        internal TEDBCursorValue GetCursorValue()
        {
            TEDBExprToken statementToken = Tokens.ArgumentTokens[0];
            // The 'as' cast yields null instead of throwing if the Value is not a cursor value, so
            // a caller reading .Cursor would then fail.
            return statementToken.ArgumentTokens[6].ArgumentTokens[0].Value as TEDBCursorValue;
        }

        /// <summary>
        /// Drops every query filter attached to every table's filter list and clears the token's
        /// reference, so SetupWhereTableFilters creates new ones afterwards.
        /// </summary>
        internal void RemoveWhereTableFilters()
        {
            TEDBExprToken tablesToken = Tokens.ArgumentTokens[0].ArgumentTokens[6];
            int tableCount = tablesToken.NumArguments;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                TEDBExprToken tableToken = tablesToken.ArgumentTokens[tableIndex];
                // Each table token's Value is a cursor value; its ArgumentTokens[1] lists the
                // filter conditions that belong to that table.
                TEDBLocalCursor cursor = (tableToken.Value as TEDBCursorValue).Cursor;
                TEDBExprToken filtersToken = tableToken.ArgumentTokens[1];
                int filterCount = filtersToken.NumArguments;
                for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
                {
                    TEDBExprToken filterToken = filtersToken.ArgumentTokens[filterIndex];
                    // Tokens without a filter object are skipped, so calling this twice, or before
                    // any setup, is harmless.
                    if (filterToken.FilterObject != null)
                    {
                        cursor.DropQueryFilter((filterToken.FilterObject as TEDBQueryFilter).Handle);
                        // Clearing the reference is what makes the next SetupWhereTableFilters
                        // build a new filter instead of reusing the dropped handle.
                        filterToken.FilterObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures every filter token of every table has a query filter object and, when a plan is
        /// wanted, records each filter's plan text under its table name.
        /// </summary>
        internal void SetupWhereTableFilters()
        {
            TEDBExprToken tablesToken = Tokens.ArgumentTokens[0].ArgumentTokens[6];
            int tableCount = tablesToken.NumArguments;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                TEDBExprToken tableToken = tablesToken.ArgumentTokens[tableIndex];
                TEDBLocalCursor cursor = (tableToken.Value as TEDBCursorValue).Cursor;
                TEDBExprToken filtersToken = tableToken.ArgumentTokens[1];
                int filterCount = filtersToken.NumArguments;
                for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
                {
                    TEDBExprToken filterToken = filtersToken.ArgumentTokens[filterIndex];
                    TEDBQueryFilter filter;
                    // A filter already attached is reused. Execute calls RemoveWhereTableFilters
                    // first, so on that path a new filter is always created.
                    if (filterToken.FilterObject == null)
                    {
                        filter = cursor.CreateQueryFilter(Context, filterToken, false, true, true, 1.1, false, tableToken, true);
                        filterToken.FilterObject = filter;
                    }
                    else
                    {
                        filter = filterToken.FilterObject as TEDBQueryFilter;
                    }
                    // The plan names the table with its correlation name in parentheses when there
                    // is one, e.g. "Orders (o)", otherwise just the name.
                    if (WantExecutionPlan)
                    {
                        string tableName;
                        if (!string.IsNullOrEmpty(tableToken.CorrelationName))
                        {
                            tableName = string.Concat(tableToken.Name, " (", tableToken.CorrelationName, ")");
                        }
                        else
                        {
                            tableName = tableToken.Name;
                        }
                        AddToPlan(edbstring.FormatString("The following filter condition was applied to the %s table:", new string[] { tableName }), true);
                        AddToPlan("", true);
                        AddToPlan(filter.Expr.Plan, true);
                        AddToPlan("", true);
                    }
                }
            }
        }

        /// <summary>
        /// Activates only those filters whose expression OptimizeType lies in the inclusive range
        /// MinOptimizeType..MaxOptimizeType. Execute passes 0..2. Every filter token must already
        /// have a filter object from SetupWhereTableFilters, since the result of the cast is used
        /// without a null check.
        /// </summary>
        internal bool ExecuteWhereTableFilters(int MinOptimizeType, int MaxOptimizeType, bool WantProgress)
        {
            TEDBExprToken tablesToken = Tokens.ArgumentTokens[0].ArgumentTokens[6];
            int tableCount = tablesToken.NumArguments;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                TEDBExprToken tableToken = tablesToken.ArgumentTokens[tableIndex];
                TEDBLocalCursor cursor = (tableToken.Value as TEDBCursorValue).Cursor;
                TEDBExprToken filtersToken = tableToken.ArgumentTokens[1];
                int filterCount = filtersToken.NumArguments;
                for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
                {
                    TEDBQueryFilter filter = filtersToken.ArgumentTokens[filterIndex].FilterObject as TEDBQueryFilter;
                    if ((filter.Expr.Tokens.OptimizeType >= MinOptimizeType) && (filter.Expr.Tokens.OptimizeType <= MaxOptimizeType))
                    {
                        // The first activation that returns false ends the whole method with
                        // false, leaving later filters unactivated; Execute then deletes nothing.
                        if (!cursor.ActivateQueryFilter(filter.Handle, WantProgress))
                        {
                            return false;
                        }
                    }
                }
            }
            // Also reached when there are no tables or no filters in range.
            return true;
        }

        /// <summary>
        /// Only adds plan text: each WHERE condition is rebuilt into a single-line literal. The
        /// conditions themselves are evaluated row by row inside Execute.
        /// </summary>
        internal void SetupWhereScans()
        {
            if (WantExecutionPlan)
            {
                TEDBExprToken statementToken = Tokens.ArgumentTokens[0];
                if (statementToken.ArgumentTokens[7] != null)
                {
                    TEDBExprToken whereToken = statementToken.ArgumentTokens[7];
                    int conditionCount = whereToken.NumArguments;
                    for (int conditionIndex = 0; conditionIndex < conditionCount; conditionIndex++)
                    {
                        AddToPlan("The following filter condition was applied to the result set rows as they were generated:", true);
                        AddToPlan("", true);
                        // The expression builder is shared through the session manager, so its
                        // options are set here and its text is cleared after each condition.
                        TEDBExprBuilder builder = Context.DatabaseManager.SessionManager.Builder;
                        builder.IncludeLineBreaks = false;
                        builder.IncludePlan = false;
                        builder.BuildExpr(whereToken.ArgumentTokens[conditionIndex]);
                        AddToPlan(builder.ExpressionLiteral, true);
                        builder.ClearExpr();
                        AddToPlan("", true);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputed on every read through GetCursorValue rather than cached.
        /// </summary>
        protected internal TEDBCursorValue CursorValue => GetCursorValue();

        /// <summary>
        /// Initializes the evaluator for the table list and the WHERE list, then evaluates each
        /// table token in order.
        /// </summary>
        protected internal override void Prepare()
        {
            TEDBExprToken statementToken = Tokens.ArgumentTokens[0];
            TEDBLocalExprEvaluator evaluator = Evaluator;
            evaluator.Initialize(statementToken.ArgumentTokens[6]);
            evaluator.Initialize(statementToken.ArgumentTokens[7]);
            TEDBExprToken tablesToken = statementToken.ArgumentTokens[6];
            int tableCount = tablesToken.NumArguments;
            for (int tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                evaluator.Evaluate(tablesToken.ArgumentTokens[tableIndex]);
            }
        }

        /// <summary>
        /// True when the statement's parameter list, argument 0, has at least one entry.
        /// </summary>
        protected internal override bool HasParams()
        {
            return Tokens.ArgumentTokens[0].ArgumentTokens[0].NumArguments > 0;
        }

        /// <summary>
        /// Evaluates each parameter token in list order.
        /// </summary>
        protected internal override void EvaluateParams()
        {
            TEDBExprToken paramsToken = Tokens.ArgumentTokens[0].ArgumentTokens[0];
            int paramCount = paramsToken.NumArguments;
            for (int paramIndex = 0; paramIndex < paramCount; paramIndex++)
            {
                Evaluator.Evaluate(paramsToken.ArgumentTokens[paramIndex]);
            }
        }

        /// <summary>
        /// Set before Execute to have it fill the plan; hidden from design-time property lists.
        /// </summary>
        [Browsable(false)]
        public bool WantExecutionPlan
        {
            get => FWantExecutionPlan;
            set => FWantExecutionPlan = value;
        }

        /// <summary>
        /// Returns true when every matching row was processed. Returns false when a filter failed
        /// to activate, the cursor reported a failure, or the progress check returned false.
        /// AffectedRowCount and ElapsedTime are set on every non-throwing path.
        /// </summary>
        public override bool Execute()
        {
            TEDBCursorValue cursorValue;
            TEDBExprToken statementToken;
            // The base result is overwritten below; only the base call's side effects matter here.
            bool result = base.Execute();
            ResetPlan();
            // StartProgress is paired with EndProgress in the outer finally, so progress tracking
            // stops even when deletion throws.
            Context.DatabaseManager.SessionManager.StartProgress();
            try
            {
                result = true;
                if (WantExecutionPlan)
                {
                    AddToPlan(edbstring.Replicate("=", 80), true);
                    AddToPlan(edbstring.FormatString("SQL Delete (Executed by TelriTia %s Build %s)", new string[] { "2.27", "1" }), true);
                    AddToPlan("", true);
                    AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
                    AddToPlan("", true);
                    AddToPlan(edbstring.Replicate("=", 80), true);
                    AddToPlan("", true);
                    TEDBExprBuilder builder = Context.DatabaseManager.SessionManager.Builder;
                    // The whole statement is rebuilt with line breaks, at indentation level -1,
                    // for the plan header.
                    builder.IndentationLevel = -1;
                    builder.IncludeLineBreaks = true;
                    builder.BuildStatement(Tokens);
                    AddToPlan(builder.ExpressionLiteral, true);
                    builder.ClearExpr();
                    AddToPlan("", true);
                    AddToPlan("Target Table", true);
                    AddToPlan(edbstring.Replicate("-", 12), true);
                    AddToPlan("", true);
                }
                statementToken = Tokens.ArgumentTokens[0];
                // The target table token must be evaluated before CursorValue is read; the row
                // count in the plan and the deletion loop both use its cursor.
                Evaluator.EvaluateNextToken(statementToken.ArgumentTokens[6].ArgumentTokens[0]);
                if (WantExecutionPlan)
                {
                    TEDBExprToken targetToken = statementToken.ArgumentTokens[6].ArgumentTokens[0];
                    // Produces a line such as "T: 1200 rows", using the cursor's row count before
                    // any filter is applied.
                    AddToPlan(string.Concat(targetToken.Name, ":", " ", edbstring.IntToString(CursorValue.Cursor.RowCount), " rows"), true);
                    AddToPlan("", true);
                }
                // Filters are set up only when a WHERE list exists. Without one, result stays true
                // and every row is a candidate for deletion.
                if (statementToken.ArgumentTokens[7] != null)
                {
                    if (WantExecutionPlan)
                    {
                        AddToPlan("Filtering", true);
                        AddToPlan(edbstring.Replicate("-", edbstring.StringLength("Filtering")), true);
                        AddToPlan("", true);
                    }
                    RemoveWhereTableFilters();
                    SetupWhereTableFilters();
                    SetupWhereScans();
                    // The true argument passes progress reporting on to each filter activation.
                    result = ExecuteWhereTableFilters(0, 2, true);
                }
                else
                {
                    result = true;
                }
                if (result)
                {
                    cursorValue = CursorValue;
                    // The table manager's batch size sets how often pending deletes are flushed
                    // inside the update.
                    int batchSize = cursorValue.Cursor.TableManager.BatchSize;
                    int deletedCount = 0;
                    cursorValue.Cursor.BeginUpdate();
                    try
                    {
                        // The cursor is held static for the whole loop and reset in the finally
                        // before EndUpdate or AbortUpdate runs.
                        cursorValue.Cursor.Static = true;
                        try
                        {
                            result = true;
                            deletedCount = 0;
                            // FirstRow returning false means there is no row to visit; the loop is
                            // skipped and zero rows are reported.
                            if (cursorValue.FirstRow(true, ref result))
                            {
                                int totalRowCount = cursorValue.Cursor.RowCount;
                                while (result)
                                {
                                    // Starts true, so a row matches when the WHERE list is null or
                                    // empty.
                                    bool matches = true;
                                    if (statementToken.ArgumentTokens[7] != null)
                                    {
                                        TEDBExprToken whereToken = statementToken.ArgumentTokens[7];
                                        if (whereToken.NumArguments > 0)
                                        {
                                            // The row matches only while each evaluated condition
                                            // returns true. The first false result stops
                                            // evaluation and the row is kept.
                                            int remaining = whereToken.NumArguments;
                                            do
                                            {
                                                Evaluator.Evaluate(whereToken.ArgumentTokens[whereToken.NumArguments - remaining]);
                                                matches = whereToken.ArgumentTokens[whereToken.NumArguments - remaining].Value.AsBoolean;
                                                if (!matches)
                                                {
                                                    break;
                                                }
                                                remaining--;
                                            } while (remaining != 0);
                                        }
                                    }
                                    // A failed Delete leaves deletedCount unchanged but still
                                    // moves on to the next row.
                                    if (matches)
                                    {
                                        if (cursorValue.Cursor.Delete(cursorValue.ActiveRow))
                                        {
                                            deletedCount++;
                                        }
                                        // With a batch size of 100, the flush runs after the
                                        // 100th, 200th and later deletes. AffectedRowCount is
                                        // raised at the same points, so it shows progress during
                                        // the run.
                                        if ((deletedCount % batchSize) == 0)
                                        {
                                            cursorValue.Cursor.FlushUpdate();
                                            AffectedRowCount = deletedCount;
                                        }
                                    }
                                    // NextRow returning false ends the loop, with result as set by
                                    // that call.
                                    if (!cursorValue.NextRow(true, ref result))
                                    {
                                        break;
                                    }
                                    TEDBLocalSessionManager sessionManager = cursorValue.FDatabaseManager.SessionManager;
                                    // The percentage is deleted rows over the starting row count,
                                    // e.g. 50 of 200 gives 25. A false result from the progress
                                    // check ends the loop and the run is reported as aborted.
                                    result = sessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)deletedCount / (double)totalRowCount * 100d));
                                }
                            }
                        }
                        finally
                        {
                            cursorValue.Cursor.Static = false;
                        }
                        // Reached only when the loop completes without an exception; the final
                        // count is then copied to AffectedRowCount.
                        cursorValue.Cursor.EndUpdate();
                        AffectedRowCount = deletedCount;
                    }
                    catch (Exception exception)
                    {
                        // A non-Exception object thrown from other code arrives wrapped in
                        // RuntimeWrappedException, so it is unwrapped before being stored.
                        object exceptionObject = exception is RuntimeWrappedException ? ((RuntimeWrappedException)exception).WrappedException : exception;
                        Borland.Delphi.Units.System.aps = exceptionObject;
                        // AbortUpdate replaces EndUpdate on failure, and the original exception is
                        // rethrown unchanged.
                        cursorValue.Cursor.AbortUpdate();
                        throw;
                    }
                }
                else
                {
                    // Reached when a filter failed to activate; nothing was deleted.
                    AffectedRowCount = 0;
                }
            }
            finally
            {
                Context.DatabaseManager.SessionManager.EndProgress();
                // ElapsedTime is divided by 1000 for the seconds figure, so 2500 appears as 2.5
                // before formatting.
                ElapsedTime = Context.DatabaseManager.SessionManager.TotalProgressTime;
            }
            // The closing banner differs only in wording: a false result is reported as an aborted
            // execution, together with the rows deleted so far.
            if (result)
            {
                if (WantExecutionPlan)
                {
                    AddToPlan(edbstring.Replicate("=", 80), true);
                    AddToPlan(edbstring.FormatString("%s row(s) deleted in %s secs", new string[]
                    {
                        edbstring.IntToString(AffectedRowCount),
                        edbstring.FloatToString(ElapsedTime / 1000d)
                    }), true);
                    AddToPlan(edbstring.Replicate("=", 80), true);
                    AddToPlan("", true);
                }
            }
            else if (WantExecutionPlan)
            {
                AddToPlan(edbstring.Replicate("=", 80), true);
                AddToPlan(edbstring.FormatString("The execution was aborted, %s row(s) deleted in %s secs", new string[]
                {
                    edbstring.IntToString(AffectedRowCount),
                    edbstring.FloatToString(ElapsedTime / 1000d)
                }), true);
                AddToPlan(edbstring.Replicate("=", 80), true);
                AddToPlan("", true);
            }
            return result;
        }

        /// <summary>
        /// Runs the class constructor of edblocal before this type is first used.
        /// </summary>
        static TEDBDeleteManager() => RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);

        /// <summary>
        /// Stores the evaluator and token tree through the base constructor; nothing is evaluated
        /// until Prepare or Execute.
        /// </summary>
        public TEDBDeleteManager(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(EvaluatorToUse, TokensToUse)
        {
        }

        /// <summary>
        /// Class-level descriptor that records this type's handle and parent descriptor and creates
        /// instances through xg.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaClass : TEDBExecutionManager.of
        {
            public static MetaClass Instance;

            public MetaClass()
            {
                FInstanceTypeHandle = typeof(TEDBDeleteManager).TypeHandle;
                FClassParent = TEDBExecutionManager.of.akt;
            }

            /// <summary>
            /// Builds the shared Instance, then forces TEDBDeleteManager's own static constructor
            /// to run.
            /// </summary>
            static MetaClass()
            {
                Instance = new MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBDeleteManager).TypeHandle);
            }

            /// <summary>
            /// Returns a new TEDBDeleteManager over the given evaluator and token tree.
            /// </summary>
            public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) => new TEDBDeleteManager(EvaluatorToUse, TokensToUse);
        }
    }
}
