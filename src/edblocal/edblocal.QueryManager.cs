/*
 * Runs a parsed query held as an expression token tree in one of two ways. A live result opens a
 * cursor directly over the single source table and applies its filter. A static result scans the
 * source cursors and writes rows into a temporary or named result table. Execute drives each run:
 * OpenResultTableManager decides whether the cached result must be rebuilt, StartExecutionPlan and
 * the Setup methods build filters and plan text, ExecuteLive or ExecuteStatic fills the result,
 * and CreateResultCursor returns a cursor over it. Prepare points the OnReferencedTableManager
 * callback at FoundReferencedTableManager and fills the list of table managers the query reads,
 * whose summed update counters later show whether a cached result has gone stale.
 */
namespace edblocal {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using edbconfig;
    using edbexpr;

    /// <summary>
    /// Query execution manager built on the base execution manager. Each instance holds its result
    /// table manager, the database manager opened for it and the last result cursor it returned,
    /// and Dispose releases them. The token tree is read by fixed argument slots: 0 parameters, 2
    /// select columns, 4 source tables, 5 row-by-row scan conditions, 6 group items, 7 the
    /// condition tested after grouping, 8 the merge token, and 10 onward where a range token is
    /// searched for.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBQueryManager : TEDBExecutionManager, System.IDisposable
    {
        #region Protected Declarations

        /// <summary>
        /// True only while Execute is filling a result, from setting FCreatingResult until its
        /// finally block clears it, so code reached during that window can tell that a result is
        /// being built.
        /// </summary>
        protected internal bool CreatingResult
        {
            get
            {
                var Result = FCreatingResult;

                return Result;
            }
        }

        /// <summary>
        /// Last cursor Execute handed out. Dispose frees it only if the database manager's cursor
        /// list still holds it and removes it.
        /// </summary>
        protected internal TEDBLocalCursor ResultCursorReference
        {
            get
            {
                var Result = FResultCursorReference;

                return Result;
            }
            set
            {
                FResultCursorReference = value;
            }
        }

        /// <summary>
        /// Null until OpenResultTableManager opens a manager and again after
        /// RemoveResultTableManager; EvaluateMerge reads a merged query's rows through this
        /// property on that query.
        /// </summary>
        protected internal TEDBVirtualTableManager ResultTableManager
        {
            get
            {
                var Result = FResultTableManager;

                return Result;
            }
        }

        /// <summary>
        /// Scratch row that exists only during ExecuteStatic, which creates it from the result
        /// table manager and frees it in its finally block; outside that call it is null.
        /// </summary>
        protected internal TEDBRowsetRow ResultRow
        {
            get
            {
                var Result = FResultRow;

                return Result;
            }
        }

        /// <summary>
        /// Returns the cursor value bound to the source table at position Index in the table list
        /// (argument slot 4), or null when Index is outside that list. Position 0 is the driver
        /// table that every scan starts from.
        /// </summary>
        [IndexerName("CursorValue")]
        protected internal TEDBCursorValue this[int Index] {
            get
            {
                var Result = GetCursorValue(Index);

                return Result;
            }
        }

        /// <summary>
        /// Set by OpenResultTableManager when a live result was requested, no named result table is
        /// set and the catalog reports that the tokens can return a live result.
        /// </summary>
        protected internal bool LiveResult
        {
            get
            {
                var Result = FLiveResult;

                return Result;
            }
        }

        /// <summary>
        /// Set in the constructor for correlated statements; it makes OpenResultTableManager report
        /// that execution is needed on every call after the first.
        /// </summary>
        protected internal bool AlwaysExecute
        {
            get
            {
                var Result = FAlwaysExecute;

                return Result;
            }
        }

        /// <summary>
        /// Forces re-execution only when a cursor is being generated. The constructor sets it to
        /// false for correlated and uncorrelated statements and otherwise to whether the tokens
        /// contain input parameters.
        /// </summary>
        protected internal bool AlwaysExecuteCursor
        {
            get
            {
                var Result = FAlwaysExecuteCursor;

                return Result;
            }
        }

        /// <summary>
        /// When set, the result goes into this existing table instead of a new temporary one, and
        /// OpenResultTableManager never picks a live result.
        /// </summary>
        protected internal TEDBBaseTable NamedResultTable
        {
            get
            {
                var Result = FNamedResultTable;

                return Result;
            }
            set
            {
                FNamedResultTable = value;
            }
        }

        /// <summary>
        /// With a named result table, Execute fills it through ExecuteStatic only when this is
        /// true; when false it reports success without scanning.
        /// </summary>
        protected internal bool IncludeNamedResultRows
        {
            get
            {
                var Result = FIncludeNamedResultRows;

                return Result;
            }
            set
            {
                FIncludeNamedResultRows = value;
            }
        }

        /// <summary>
        /// Synchronized getter for the single callback field; MethodImplOptions.Synchronized on an
        /// instance method locks the instance for the call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        protected internal TEDBReferencedTableManagerEvent get_OnReferencedTableManager()
        {
            var Result = FOnReferencedTableManager;

            return Result;
        }

        /// <summary>
        /// Lets a parent query point a nested query's or a view's query callback at its own
        /// FoundReferencedTableManager, so references found there are reported to the parent.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        protected internal void set_OnReferencedTableManager(TEDBReferencedTableManagerEvent Value)
        {
            FOnReferencedTableManager = Value;
        }

        /// <summary>
        /// Backed by a single field rather than a multicast list: add replaces whatever handler was
        /// set, and remove sets the field to null whatever handler is passed.
        /// </summary>
        [Browsable(false)]
        protected internal event TEDBReferencedTableManagerEvent OnReferencedTableManager {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                set_OnReferencedTableManager(value);
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                set_OnReferencedTableManager(null);
            }
        }

        /// <summary>
        /// Initializes the select columns, source tables and scan condition tokens, evaluates each
        /// table token so it holds a cursor value, and initializes the merge token's value when
        /// there is one. It then points the callback at FoundReferencedTableManager and collects
        /// every table manager the query reads, which also sets FUpdateCounter as the first
        /// baseline for CheckForChanges.
        /// </summary>
        protected internal override void Prepare()
        {
            int I, Limit;
            var TempToken= Tokens;
            TEDBExprToken FromToken;
            {
            var Evaluator_=Evaluator;
            Evaluator_.Initialize(TempToken.ArgumentTokens[2]);
            Evaluator_.Initialize(TempToken.ArgumentTokens[4]);
            Evaluator_.Initialize(TempToken.ArgumentTokens[5]);
            }
            FromToken = TempToken.ArgumentTokens[4];
            Limit = FromToken.NumArguments - 1;
            // Evaluating each table token binds its cursor value, which
            // GetReferencedTableManagersForToken later reads through Token.Value.
            for(I = 0; I <= Limit; I++) {
                Evaluator.Evaluate(FromToken.ArgumentTokens[I]);
            }

            if (TempToken.ArgumentTokens[8] != null)
            {
                Evaluator.InitializeValue(TempToken.ArgumentTokens[8]);
            }
            // Must be set before GetReferencedTableManagers runs: base tables found directly are
            // reported through DoOnReferencedTableManager, which calls this field, and without it
            // nothing would be recorded.
            FOnReferencedTableManager = new TEDBReferencedTableManagerEvent(FoundReferencedTableManager);
            GetReferencedTableManagers();
        }

        /// <summary>
        /// Evaluates each parameter token held in argument slot 0 in order; when that token has no
        /// arguments the loop runs zero times.
        /// </summary>
        protected internal override void EvaluateParams()
        {
            int I, Limit;
            var TempToken= Tokens;
            TEDBExprToken ParamToken;
            ParamToken = TempToken.ArgumentTokens[0];
            Limit = ParamToken.NumArguments - 1;
            for(I = 0; I <= Limit; I++) {
                Evaluator.Evaluate(ParamToken.ArgumentTokens[I]);
            }
        }

        /// <summary>
        /// Walks every place a table can be referenced: each select column expression, each source
        /// table together with its own filter conditions, the scan condition and the merge token.
        /// Each table manager found reaches FoundReferencedTableManager through the callback.
        /// Finally SetUpdateCounter sums the collected managers' counters into FUpdateCounter.
        /// </summary>
        protected internal void GetReferencedTableManagers()
        {
            int I, I2, Limit, Limit2;
            var TempToken= Tokens;
            TEDBExprToken ColumnsToken, FromToken, WhereToken;

            ColumnsToken = TempToken.ArgumentTokens[2];
            Limit = ColumnsToken.NumArguments - 1;
            TEDBExprToken ColumnToken;
            for(I = 0; I <= Limit; I++) {
                ColumnToken = ColumnsToken.ArgumentTokens[I];
                // Only the expression child of each column token is walked, so subqueries inside
                // select expressions are found while the column wrapper itself is not resolved.
                GetReferencedTableManagersForNextToken(ColumnToken.ArgumentTokens[0]);
            }

            FromToken = TempToken.ArgumentTokens[4];
            Limit = FromToken.NumArguments - 1;
            for(I = 0; I <= Limit; I++) {
                // The table token is resolved directly as a query, a view or a base table, and its
                // filter conditions in child slot 1 are then walked recursively for subqueries.
                GetReferencedTableManagersForToken(FromToken.ArgumentTokens[I]);
                WhereToken = FromToken.ArgumentTokens[I].ArgumentTokens[1];
                Limit2 = WhereToken.NumArguments - 1;
                for(I2 = 0; I2 <= Limit2; I2++) {
                    GetReferencedTableManagersForNextToken(WhereToken.ArgumentTokens[I2]);
                }
            }

            // Slots 5 and 8 are optional and are null when the statement has no scan condition or
            // no merge.
            if (TempToken.ArgumentTokens[5] != null)
            {
                GetReferencedTableManagersForNextToken(TempToken.ArgumentTokens[5]);
            }

            if (TempToken.ArgumentTokens[8] != null)
            {
                GetReferencedTableManagersForNextToken(TempToken.ArgumentTokens[8]);
            }
            SetUpdateCounter();
        }

        /// <summary>
        /// Asks each referenced table manager whether it changed, releasing the read lock each
        /// check leaves, and sums their update counters. Result is true when any manager reported a
        /// change. Otherwise a sum that differs from FUpdateCounter counts as a change and becomes
        /// the new FUpdateCounter. Example: FUpdateCounter is 10 and two managers report 4 and 7;
        /// neither flags a change, the sum 11 differs, so the result is true and FUpdateCounter
        /// becomes 11.
        /// </summary>
        protected internal bool CheckForChanges()
        {
            int I, I2;
            TEDBTableManager TableManager;
            bool Result = false;

            int UpdateCounter_ = 0;
            {
            var Limit = FNumReferencedTableManagers - 1;
            for (I = 0; I <= Limit; I++)
            {
                TableManager = FReferencedTableManagers[I];

                // CheckForChanges is called on every table, even after one reports a change, so
                // each takes the read lock that UnlockObject(ltRead) then releases.
                if (!TableManager.CheckForChanges(true) && !Result)
                {
                    I2 = 0;
                }
                else
                {
                    I2 = 1;
                }
                // Result is sticky: the else branch runs whenever Result is already true, so a
                // later unchanged table cannot clear it.
                Result = (I2 != 0);
                TableManager.UnlockObject(TEDBLockType.ltRead);

                UpdateCounter_ += TableManager.UpdateCounter;

            }
            }

            // The counter comparison runs only when no manager flagged a change; when one did,
            // FUpdateCounter is left at its old value here.
            if (!Result && FUpdateCounter != UpdateCounter_)
            {
                FUpdateCounter = UpdateCounter_;
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// Returns true when the caller must build or rebuild the result. On first use it
        /// classifies the query through the catalog, opens the database and result table managers
        /// and returns true. On later calls it keeps the open manager and decides from the
        /// always-execute flags, CheckForChanges and the row range whether a rebuild is needed,
        /// emptying the static result table when it is. GenerateCursor controls whether the manager
        /// is opened for reading and takes part in those decisions.
        /// </summary>
        protected internal bool OpenResultTableManager([DefaultParameterValue(true)] bool GenerateCursor)
        {
            bool Result = false;

            // Cleared on every call; only the branch for a plain, partly fetched result sets it
            // again.
            FContinuingResult = false;
            if (FResultTableManager == null)
            {
                if (FWantLiveResult)
                {
                    // A named result table rules out a live result. ReturnsLiveResult also
                    // returns, through FLiveIndex, the index a live cursor should use.
                    FLiveResult = (FNamedResultTable == null) && Catalog.ReturnsLiveResult(Tokens, ref FLiveIndex);
                }
                else
                {
                    FLiveResult = false;
                }

                if (!FLiveResult)
                {
                    // These classifications choose the path in ExecuteStatic, tested in the order
                    // grouped, distinct, single row, then plain rows; merged adds a set operation
                    // after the scan, and all of them block continuing a partial result.
                    FGroupedResult = Catalog.ReturnsGroupedResult(Tokens);
                    FOrderedResult = Catalog.ReturnsOrderedResult(Tokens);
                    FDistinctResult = Catalog.ReturnsDistinctResult(Tokens);
                    FMergedResult = Catalog.ReturnsMergedResult(Tokens);
                    FSingleRowResult = Catalog.ReturnsSingleRowResult(Tokens);
                    if (FSingleRowResult)
                    {
                        // COUNT, MIN and MAX shortcut results are only considered for single-row
                        // results; other results keep FFunctionResult false.
                        FFunctionResult = Catalog.ReturnsFunctionResult(Tokens);
                    }
                    else
                    {
                        FFunctionResult = false;
                    }
                }
                else
                {
                    FSingleRowResult = false;
                }
                // Range values are read from the tokens now so that the first static scan of an
                // unordered result can stop once FEndRange rows exist.
                FRangedResult = Catalog.ReturnsRangedResult(Tokens);
                if (FRangedResult)
                {
                    SetRangeValues();
                }

                if (FLiveResult)
                {
                    // A live result reads the first source table directly, so that table's manager
                    // becomes the result manager.
                    var TableToken = Tokens.ArgumentTokens[4].ArgumentTokens[0];

                    if (FResultDatabaseManager == null)
                    {
                        // A table qualified with a database name opens that database through the
                        // session with a read lock; otherwise the query's own database manager is
                        // opened again with a read lock.
                        if (TableToken.DatabaseName != "")
                        {
                            FResultDatabaseManager = FDatabaseManager.SessionManager.OpenDatabase(TableToken.DatabaseName, TEDBLockType.ltRead) as TEDBLocalDatabaseManager;
                        }
                        else
                        {
                            FResultDatabaseManager = FDatabaseManager;
                            FResultDatabaseManager.Open(TEDBLockType.ltRead);
                        }
                    }
                    try
                    {
                        FResultTableManager = FResultDatabaseManager.OpenTableManager(TableToken.SourceName, TableToken.Name, false);
                    }
                    catch (System.Exception e1)
                    {
                        // On failure the database manager opened above is closed and cleared so
                        // that a later call starts over, then the exception is rethrown.
                        object E = e1 is RuntimeWrappedException ? ((RuntimeWrappedException) e1).WrappedException : e1;
                        Borland.Delphi.Units.System.LastException = E;
                        FResultDatabaseManager.Close(false);
                        FResultDatabaseManager = null;
                        throw;
                    }
                }
                else
                {
                    if (FResultDatabaseManager == null)
                    {
                        FResultDatabaseManager = FDatabaseManager;
                        FResultDatabaseManager.Open(TEDBLockType.ltRead);
                    }
                    try
                    {
                        var ResultDatabaseManager = FResultDatabaseManager;
                        if (FNamedResultTable == null)
                        {
                            // The temporary table is made in three steps: begin, configure (marked
                            // as a result set, encryption from FEncryptedResult, structure built
                            // by the catalog from the tokens), and end. A failure between them
                            // cancels the creation before rethrowing.
                            FResultTable = ResultDatabaseManager.BeginCreateTemporaryTable("", false);
                            try
                            {
                                var ResultTable = FResultTable;
                                ResultTable.ResultSet = true;
                                // FEncryptedResult is set by SetupStaticExecution when any source
                                // table manager is encrypted.
                                ResultTable.Encrypted = FEncryptedResult;
                                Catalog.BuildResultTable(Tokens, FResultTable, false, true);
                                ResultDatabaseManager.EndCreateTemporaryTable(FResultTable);
                            }
                            catch (System.Exception e2)
                            {
                                object E = e2 is RuntimeWrappedException ? ((RuntimeWrappedException) e2).WrappedException : e2;
                                Borland.Delphi.Units.System.LastException = E;
                                ResultDatabaseManager.CancelCreateTemporaryTable(FResultTable);
                                throw;
                            }
                        }
                        else
                        {
                            FResultTable = FNamedResultTable;
                        }

                        // Opens the manager for the table just created or for the named table,
                        // found by its schema name and table name.
                        FResultTableManager = ResultDatabaseManager.OpenTableManager(FResultTable.Schema.Name, FResultTable.Name, true);
                        // Only a manager over a temporary result table gets a back-reference to
                        // this query through its QueryManager property; a named table's manager is
                        // left as opened.
                        if (FNamedResultTable == null)
                        {
                            (FResultTableManager as TEDBQueryResultTableManager).QueryManager = this;
                        }

                        if (GenerateCursor)
                        {
                            FResultTableManager.Open();
                        }
                    }
                    catch (System.Exception e3)
                    {
                        object E = e3 is RuntimeWrappedException ? ((RuntimeWrappedException) e3).WrappedException : e3;
                        Borland.Delphi.Units.System.LastException = E;
                        FResultDatabaseManager.Close(false);
                        FResultDatabaseManager = null;
                        throw;
                    }
                }
                // A freshly opened manager needs its result built, so this path returns true.
                Result = true;
            }
            else
            {
                // Range expressions are evaluated again on each call, so new range values are
                // known before the rebuild decision and before SetupRange runs.
                if (FRangedResult)
                {
                    SetRangeValues();
                }

                // Marks the existing plan text as already handled, so StartExecutionPlan adds no
                // cached-plan banner unless the continuing-result branch below clears this again.
                FExecutionPlanCopied = true;

                if (GenerateCursor)
                {
                    FResultTableManager.Open();
                }

                // Forced execution: a live result needs no emptying because its rows are the
                // source table's own; a static result table is emptied and marked as not created
                // so the scan starts from nothing.
                if (FAlwaysExecute || (GenerateCursor && FAlwaysExecuteCursor))
                {

                    if (FLiveResult)
                    {
                        Result = true;
                    }
                    else
                    {
                        FResultTableManager.Empty();

                        FResultCreated = false;
                        Result = true;
                    }
                }
                else if (FLiveResult)
                {
                    // A live result is re-executed only when the source tables changed;
                    // CheckForChanges also refreshes FUpdateCounter when the counters moved.
                    Result = CheckForChanges();

                }
                else if ((GenerateCursor && !FResultCreated) || (FResultCreated && CheckForChanges()))
                {

                    // Reached when a cursor is wanted but no result exists yet, or when a created
                    // result is stale according to CheckForChanges. The left side of the test is
                    // checked first, so CheckForChanges, with its effect on FUpdateCounter, only
                    // runs when that side is false.
                    FResultTableManager.Empty();

                    FResultCreated = false;
                    Result = true;
                }
                else if (!FGroupedResult && !FOrderedResult && !FDistinctResult && !FMergedResult && !FSingleRowResult && FResultCreated)
                {
                    // A plain result built under a row limit (FLastMaxRows not -1) is continued
                    // when the new end of range lies past that limit or is unbounded. Example:
                    // built earlier with a limit of 50; asking for rows up to 100 gives 100 > 50,
                    // so more rows are gathered, while asking for rows up to 40 rebuilds nothing.
                    if ((FLastMaxRows != -1) && ((FEndRange > FLastMaxRows) || (FEndRange == -1)))
                    {
                        //*** need to reexecute the query to gather up additional rows
                        FContinuingResult = true;
                        // Clearing this makes StartExecutionPlan keep the previous plan text
                        // behind a cached-plan banner instead of writing a new header.
                        FExecutionPlanCopied = false;
                        Result = true;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Closes the result manager with Close(false) but keeps the reference and the database
        /// manager, unlike RemoveResultTableManager, so a later OpenResultTableManager call reuses
        /// the same manager.
        /// </summary>
        protected internal void CloseResultTableManager()
        {

            if (FResultTableManager != null)
            {
                FResultTableManager.Close(false);
            }

        }

        /// <summary>
        /// Tears down the result. A static result manager is closed with Close(true); a temporary
        /// result table is also removed from the database manager's table manager list and then
        /// dropped, the drop running even if the removal throws. The manager field is cleared in
        /// every case, including live results, whose source manager is not closed here, and the
        /// database manager is closed and cleared last.
        /// </summary>
        protected internal void RemoveResultTableManager()
        {
            if (FResultTableManager != null)
            {
                try
                {
                    if (!FLiveResult)
                    {
                        FResultTableManager.Close(true);
                        if (FNamedResultTable == null)
                        {
                            var ResultDatabaseManager = FResultDatabaseManager;
                            try
                            {
                                FResultDatabaseManager.TableManagers.Remove(FResultTable);
                            }
                            finally
                            {
                                ResultDatabaseManager.RemoveTemporaryTable(ref FResultTable);
                            }
                        }
                    }
                }
                finally
                {
                    FResultTableManager = null;
                }
            }

            if (FResultDatabaseManager != null)
            {
                FResultDatabaseManager.Close(false);
                FResultDatabaseManager = null;
            }

        }

        /// <summary>
        /// Returns null when no result manager is open. A live result gets a cursor straight over
        /// the source: a view manager makes its own cursor, other managers get a query cursor,
        /// plain for correlated statements and indexed for others, read-only when the table or the
        /// caller asks. The live cursor then takes the live index, the constrained flag and the
        /// mapped select columns. A static result gets an indexed cursor over the result table
        /// positioned on FResultIndex with its default columns.
        /// </summary>
        protected internal virtual TEDBLocalCursor CreateResultCursor([In]string ResultCursorName, bool ReadOnlyCursor)
        {
            TEDBLocalCursor Result = null;

            if (FResultTableManager != null)
            {
                if (FLiveResult)
                {
                    if (FResultTableManager is TEDBViewManager)
                    {
                        var tempTableManager = FResultTableManager as TEDBViewManager;
                        Result = tempTableManager.CreateCursor(tempTableManager.View.Name, ReadOnlyCursor, false, true);
                    }
                    else
                    {
                        if (FTokens.TokenOperator == TEDBTokenOperator.toCORRELATED)
                        {
                            Result = new TEDBLocalQueryCursor(FResultTableManager, ResultCursorName, FResultTableManager.VirtualTable.ReadOnly || ReadOnlyCursor, false);
                        }
                        else
                        {
                            Result = new TEDBIndexedLocalQueryCursor(FResultTableManager, ResultCursorName, FResultTableManager.VirtualTable.ReadOnly || ReadOnlyCursor, false);
                        }
                    }
                    Result.ActiveIndex = FLiveIndex;
                    Result.Constrained = FWantConstrained;
                    MapLiveResultColumns(Result);
                }
                else
                {
                    Result = new TEDBIndexedLocalCursor(FResultTableManager, ResultCursorName, true, false);
                    Result.ActiveIndex = FResultIndex;
                    Result.MapDefaultTableColumns();
                }
            }

            return Result;
        }

        /// <summary>
        /// Sums the referenced managers' update counters and returns the total without storing it;
        /// SetUpdateCounter does the same sum and keeps it in FUpdateCounter.
        /// </summary>
        protected internal int GetUpdateCounter()
        {
            int I, Limit;
            int Result = 0;

            Limit = FNumReferencedTableManagers - 1;
            for (I = 0; I <= Limit; I++)
            {
                Result += FReferencedTableManagers[I].UpdateCounter;
            }

            return Result;
        }

        #endregion Protected Declarations

        #region Private Declarations

        /// <summary>
        /// Requested by the caller through WantLiveResult; the mode actually used is FLiveResult,
        /// chosen in OpenResultTableManager.
        /// </summary>
        internal bool FWantLiveResult;
        /// <summary>
        /// Copied onto a live result cursor's Constrained property in CreateResultCursor.
        /// </summary>
        internal bool FWantConstrained;
        /// <summary>
        /// Copied to FGenerateExecutionPlan only when Execute rebuilds the result; a reused result
        /// runs with plan output off.
        /// </summary>
        internal bool FWantExecutionPlan;
        /// <summary>
        /// One-based first row of the requested range; SetRangeValues clamps it to at least 1.
        /// </summary>
        internal int FStartRange;

        /// <summary>
        /// Last requested row, or -1 for no upper bound.
        /// </summary>
        internal int FEndRange;

        /// <summary>
        /// Range last applied to the result cursor; SetupRange skips SetSequenceRange when the
        /// current range equals these.
        /// </summary>
        internal int FLastStartRange;

        internal int FLastEndRange;

        /// <summary>
        /// FEndRange at the time a static result was last completed, or -1. OpenResultTableManager
        /// compares a new end of range against it to decide whether more rows must be gathered.
        /// </summary>
        internal int FLastMaxRows;

        internal bool FLiveResult;

        /// <summary>
        /// Index position returned by the catalog for a live cursor.
        /// </summary>
        internal int FLiveIndex;

        internal bool FAlwaysExecute;

        internal bool FAlwaysExecuteCursor;

        /// <summary>
        /// Result-shape flags filled from the catalog when the manager is first opened; they select
        /// the ExecuteStatic path and decide whether a partial result can be continued.
        /// </summary>
        internal bool FGroupedResult;

        internal bool FOrderedResult;

        internal bool FDistinctResult;

        internal bool FMergedResult;

        internal bool FSingleRowResult;

        internal bool FFunctionResult;

        internal bool FRangedResult;

        /// <summary>
        /// True when any source table manager is encrypted; copied to the temporary result table.
        /// </summary>
        internal bool FEncryptedResult;
		
        /// <summary>
        /// Database manager that holds the result table: either the query's own, or for a live
        /// result on a qualified table another database opened through the session.
        /// </summary>
        internal TEDBLocalDatabaseManager FResultDatabaseManager;

        /// <summary>
        /// For a live result this is the source table's manager; otherwise it manages the temporary
        /// or named result table.
        /// </summary>
        internal TEDBVirtualTableManager FResultTableManager;

        /// <summary>
        /// The temporary table created for the result, or the named result table when one is set.
        /// </summary>
        internal TEDBBaseTable FResultTable;

        internal TEDBBaseTable FNamedResultTable;

        internal bool FIncludeNamedResultRows;

        internal TEDBLocalCursor FResultCursorReference;
		
        /// <summary>
        /// Position of the result table index used for key lookups and for the static result
        /// cursor; set by SetGroupBy, SetDistinct or SetOrderBy.
        /// </summary>
        internal int FResultIndex;

        internal TEDBRowsetRow FResultRow;

        /// <summary>
        /// Second scratch row that DistinctRow uses to read existing rows sharing the new row's
        /// key; like FResultRow it exists only during ExecuteStatic.
        /// </summary>
        internal TEDBRowsetRow FResultCompareRow;

        /// <summary>
        /// Key values taken from FResultCompareRow for the active index; created and freed within
        /// the distinct path of ExecuteStatic.
        /// </summary>
        internal TEDBIndexKeyValues FResultKeyValues;

        internal bool FCreatingResult;

        /// <summary>
        /// True once a static scan has completed; cleared whenever the result table is emptied for
        /// a rebuild.
        /// </summary>
        internal bool FResultCreated;

        /// <summary>
        /// True when the next ExecuteStatic should add rows to the existing plain result instead of
        /// starting a new scan.
        /// </summary>
        internal bool FContinuingResult;

        /// <summary>
        /// Sum of the referenced managers' update counters at the last successful execution or
        /// detected change.
        /// </summary>
        internal int FUpdateCounter;

        /// <summary>
        /// Distinct table managers this query reads. Only the first FNumReferencedTableManagers
        /// entries are in use; the array grows through SetReferencedTableManagersCapacity.
        /// </summary>
        internal TEDBTableManager[] FReferencedTableManagers;

        internal int FReferencedTableManagersCapacity;

        internal int FNumReferencedTableManagers;

        internal TEDBReferencedTableManagerEvent FOnReferencedTableManager;

        /// <summary>
        /// Whether plan text is written during the current execution.
        /// </summary>
        internal bool FGenerateExecutionPlan;

        /// <summary>
        /// Tells StartExecutionPlan whether the existing plan text has already been carried over or
        /// marked as cached.
        /// </summary>
        internal bool FExecutionPlanCopied;

        /// <summary>
        /// Class-reference object that creates query managers by type. Its static constructor
        /// builds the shared Instance and forces TEDBQueryManager's own static constructor to run
        /// first.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class MetaClass : TEDBExecutionManager.MetaClass {
            public static MetaClass Instance;
            public MetaClass() {
                FInstanceTypeHandle = typeof(TEDBQueryManager).TypeHandle;
                FClassParent = TEDBExecutionManager.MetaClass.Instance;
            }

            static MetaClass() {
                Instance = new MetaClass();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryManager).TypeHandle);
            }

            public override object CreateInstance(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) {
                object Result = new TEDBQueryManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
                return Result;
            }
        }
        /// <summary>
        /// Guards Dispose so that teardown runs only once per instance.
        /// </summary>
        protected internal bool Disposed_;

        /// <summary>
        /// Scan progress passed by reference to AdvanceSourceRow: whether progress is reported, the
        /// driver row number now and before, and the count of distinct row numbers visited.
        /// </summary>
        private struct ScanState
        {
            internal bool GenerateCursor;
            internal int TempRowNumber;
            internal int TempRowCount;
            internal int LastRowNumber;
        }

        /// <summary>
        /// Prepares the plan text before execution, and only when a cursor is being generated. A
        /// fresh execution with plan output on resets the plan and writes a header, the query text
        /// rebuilt from the tokens and the start of the source table section. Otherwise, unless the
        /// plan was already carried over, the previous plan is kept and a cached-plan banner is
        /// placed in front of it.
        /// </summary>
        internal void StartExecutionPlan(bool GenerateCursor)
        {
            //*** Create the query plan if necessary
            if (GenerateCursor)
            {
                string TempString;
                if (!FContinuingResult && FGenerateExecutionPlan)
                {
                    FExecutionPlanCopied = false;
                    ResetPlan();
                    AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                    AddToPlan(edbstring.Units.edbstring.FormatString("SQL Query (Executed by TelriTia %s Build %s)", new string[] {"1.09", "4"}), true);
                    AddToPlan("", true);
                    AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                    AddToPlan("", true);
                    AddToPlan(edbexpr.Units.edbexpr.BuildQueryLiteral(Tokens, -1, false, false, false), true);
                    AddToPlan("", true);
                    AddToPlan("Source Tables", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("-", 13), true);
                    AddToPlan("", true);

                }
                else if (!FExecutionPlanCopied)
                {
                    // The old plan is saved before ResetPlan and appended after the banner lines,
                    // so the banner comes first and the earlier plan follows it unchanged.
                    TempString = ExecutionPlan;
                    ResetPlan();
                    AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                    AddToPlan("Cached Execution Plan:  The query result set was cached from the last execution and this is a copy of the execution plan from the last actual execution of the query.  This is due to the fact that the source tables referenced by the query had not changed since the last execution.", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                    AddToPlan("", true);
                    AddToPlan("", true);
                    ExecutionPlan = ExecutionPlan + TempString;
                    FExecutionPlanCopied = true;
                }
            }

        }

        /// <summary>
        /// Writes one plan line with the table name, its correlation name in parentheses when
        /// present, and the row count of the table's cursor; the token's value must already be a
        /// cursor value.
        /// </summary>
        internal void GenerateTablePlan(TEDBExprToken Token)
        {
            if (Token.CorrelationName!="")
            {
                AddToPlan(Token.Name + " " + "(" + Token.CorrelationName + ")" + ":" + " " + edbstring.Units.edbstring.IntToString((Token.Value as TEDBCursorValue).Cursor.RowCount) + " " + "rows", true);
            }
            else
            {
                AddToPlan(Token.Name + ":" + " " + edbstring.Units.edbstring.IntToString((Token.Value as TEDBCursorValue).Cursor.RowCount) + " " + "rows", true);
            }
        }

        /// <summary>
        /// The range check returns null rather than throwing for an index outside the table list.
        /// </summary>
        internal TEDBCursorValue GetCursorValue(int Index)
        {
            TEDBExprToken TempToken, FromToken;
            TEDBCursorValue Result = null;

            TempToken = Tokens;
            FromToken = TempToken.ArgumentTokens[4];

            if (Index >= 0 && Index < FromToken.NumArguments)
            {
                Result = FromToken.ArgumentTokens[Index].Value as TEDBCursorValue;
            }

            return Result;
        }

        /// <summary>
        /// Rebuilds a live cursor's visible columns from the select list in argument slot 2. An
        /// item that is not a plain column reference becomes a computed column with a negative ID
        /// and a name built from that ID, carrying the expression's type, text and tokens. A plain
        /// reference reuses the table column at its position and gets an origin string. Each item
        /// then gets a cursor column named by the item's correlation name, and the column set is
        /// validated at the end.
        /// </summary>
        internal void MapLiveResultColumns(TEDBLocalCursor ResultCursor)
        {
            int I, Limit;
            TEDBExprToken FromToken;
            int ComputedColumnID;
            TEDBColumn TableColumn;
            edbcursor.TEDBCursorColumn CursorColumn;
            string SourceColumnName;

            FromToken = Tokens.ArgumentTokens[2];

            ResultCursor.CursorColumns.Clear();

            // Computed columns take IDs counting down from -1. Example: if the first and third
            // items are expressions, they get IDs -1 and -2 and names built from those numbers.
            ComputedColumnID = -1;

            Limit = FromToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                if (FromToken.ArgumentTokens[I].ArgumentTokens[0].TokenType != TEDBTokenType.ttCOLUMNREF)
                {
                    TableColumn = ResultCursor.Columns.GetNewObject() as TEDBColumn;
                    // If filling or adding the new column fails, the column is freed before the
                    // exception is rethrown, so a half-built column is not left behind.
                    try
                    {
                        TableColumn.ID = ComputedColumnID;
                        TableColumn.Name = "__Column" + edbstring.Units.edbstring.IntToString(TableColumn.ID);
                        TableColumn.DataType = FromToken.ArgumentTokens[I].DataType;
                        TableColumn.SubType = FromToken.ArgumentTokens[I].SubType;
                        TableColumn.Length = FromToken.ArgumentTokens[I].Length;
                        TableColumn.Scale = FromToken.ArgumentTokens[I].Scale;
                        TableColumn.Collation = FromToken.ArgumentTokens[I].Collation;
                        TableColumn.Computed = true;
                        TableColumn.ComputeExpr.Expression = edbexpr.Units.edbexpr.BuildLiteral(FromToken.ArgumentTokens[I].ArgumentTokens[0], "", false, false, false);
                        TableColumn.ComputeExpr.Tokens = FromToken.ArgumentTokens[I].ArgumentTokens[0];
                        ResultCursor.Columns.Add(TableColumn);
                        ComputedColumnID--;
                    }
                    catch (System.Exception e4)
                    {
                        object E = e4 is RuntimeWrappedException ? ((RuntimeWrappedException) e4).WrappedException : e4;
                        Borland.Delphi.Units.System.LastException = E;
                        {
                            object TempObject = TableColumn;
                            edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                            TableColumn = TempObject as TEDBColumn;
                        }
                        throw;
                    }
                }
                else
                {
                    TableColumn = ResultCursor.Columns[FromToken.ArgumentTokens[I].ArgumentTokens[0].Position];
                    SourceColumnName = "";
                    // The origin is built as database, schema, table and column joined by dots,
                    // leaving out the database when it is the query's own and the schema when it
                    // is the catalog's default. Example: column Name of table T in the default
                    // schema of the query's own database gives T.Name.
                    if (!Object.Equals(ResultCursor.TableManager.DatabaseManager.Database, FDatabaseManager.Database))
                    {
                        if (SourceColumnName!="")
                        {
                            SourceColumnName = SourceColumnName + ".";
                        }
                        SourceColumnName = SourceColumnName + ResultCursor.TableManager.DatabaseManager.Database.Name;
                    }

                    if (!Object.Equals(ResultCursor.TableManager.VirtualTable.Schema, ResultCursor.TableManager.DatabaseManager.Catalog.DefaultSchema))
                    {
                        if (SourceColumnName!="")
                        {
                            SourceColumnName = SourceColumnName + ".";
                        }
                        SourceColumnName = SourceColumnName + ResultCursor.TableManager.VirtualTable.Schema.Name;
                    }

                    if (SourceColumnName!="")
                    {
                        SourceColumnName = SourceColumnName + ".";
                    }
                    SourceColumnName = SourceColumnName + ResultCursor.TableManager.VirtualTable.Name;

                    if (SourceColumnName!="")
                    {
                        SourceColumnName = SourceColumnName + ".";
                    }
                    SourceColumnName = SourceColumnName + TableColumn.Name;

                    TableColumn.Origin = SourceColumnName;
                }

                // Every select item, computed or not, gets exactly one cursor column in
                // select-list order; a failure frees the new cursor column before rethrowing.
                CursorColumn = ResultCursor.CursorColumns.GetNewObject() as edbcursor.TEDBCursorColumn;
                try
                {
                    CursorColumn.Name = FromToken.ArgumentTokens[I].CorrelationName;
                    CursorColumn.SourceColumn = TableColumn;
                    ResultCursor.CursorColumns.Add(CursorColumn);
                }
                catch (System.Exception e5)
                {
                    object E = e5 is RuntimeWrappedException ? ((RuntimeWrappedException) e5).WrappedException : e5;
                    Borland.Delphi.Units.System.LastException = E;
                    {
                        object TempObject = CursorColumn;
                        edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                        CursorColumn = TempObject as edbcursor.TEDBCursorColumn;
                    }
                    throw;
                }
            }

            // Validation runs once after all columns are in place.
            ResultCursor.Columns.Validate();
        }

        /// <summary>
        /// Clears the filter reference on the first filter condition of the live table, so the next
        /// SetupLiveWhereTableFilter creates a new filter instead of reusing the old one.
        /// </summary>
        internal void RemoveLiveWhereTableFilter()
        {
            TEDBExprToken WhereToken;
            var tempToken = Tokens.ArgumentTokens[4].ArgumentTokens[0];
            WhereToken = tempToken.ArgumentTokens[1];

            if (WhereToken.NumArguments > 0)
            {
                WhereToken.ArgumentTokens[0].FilterObject = null;
            }

        }

        /// <summary>
        /// Creates, or reuses, the filter for the first filter condition of the live table and
        /// stores it on that condition token; later conditions are not read here. With plan output
        /// on it records the filter's plan text.
        /// </summary>
        internal void SetupLiveWhereTableFilter(TEDBLocalCursor ResultCursor)
        {
            TEDBExprToken WhereToken;
            var tempToken = Tokens.ArgumentTokens[4].ArgumentTokens[0];
            WhereToken = tempToken.ArgumentTokens[1];

            if (WhereToken.NumArguments > 0)
            {
                TEDBExprFilter TableFilter;
                if (WhereToken.ArgumentTokens[0].FilterObject == null)
                {
                    TableFilter = ResultCursor.CreateQueryFilter(WhereToken.ArgumentTokens[0], false, true, true, true, Tokens.ArgumentTokens[4].ArgumentTokens[0]) as TEDBExprFilter;
                    WhereToken.ArgumentTokens[0].FilterObject = TableFilter;
                }
                else
                {
                    TableFilter = WhereToken.ArgumentTokens[0].FilterObject as TEDBExprFilter;
                }

                if (FGenerateExecutionPlan)
                {
                    AddToPlan(edbstring.Units.edbstring.FormatString("The following filter condition was applied to the %s table:", new string[] {ResultCursor.Name}), true);
                    AddToPlan("", true);
                    AddToPlan(TableFilter.Expr.Plan, true);
                    AddToPlan("", true);
                }
            }
        }

        /// <summary>
        /// Activates the stored filter on the given cursor. Execute also calls it on its own to
        /// apply the filter again to an existing live cursor without building a new one.
        /// </summary>
        internal void ExecuteLiveWhereTableFilter(TEDBLocalCursor ResultCursor)
        {
            TEDBExprToken WhereToken;
            var tempToken = Tokens.ArgumentTokens[4].ArgumentTokens[0];
            WhereToken = tempToken.ArgumentTokens[1];

            if (WhereToken.NumArguments > 0)
            {
                var TableFilter = WhereToken.ArgumentTokens[0].FilterObject as TEDBExprFilter;
                ResultCursor.ActivateFilter(TableFilter);
            }

        }

        /// <summary>
        /// For every source table and each of its filter conditions, drops a stored filter from the
        /// table's cursor and clears the reference, so each condition is ready for
        /// SetupWhereTableFilters.
        /// </summary>
        internal void RemoveWhereTableFilters()
        {
            int I, I2, Limit, Limit2;
            TEDBExprToken TablesToken, WhereToken;
            TEDBLocalCursor TableCursor;

            TablesToken = Tokens.ArgumentTokens[4];

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                var tempToken = TablesToken.ArgumentTokens[I];
                TableCursor = (tempToken.Value as TEDBCursorValue).Cursor;
                WhereToken = tempToken.ArgumentTokens[1];

                Limit2 = WhereToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    if (WhereToken.ArgumentTokens[I2].FilterObject != null)
                    {
                        TableCursor.DropFilter(WhereToken.ArgumentTokens[I2].FilterObject as edbcursor.TEDBFilter);
                        WhereToken.ArgumentTokens[I2].FilterObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a query filter on each table's cursor for each of its filter conditions, reusing
        /// one already stored on the token, and writes each filter's plan when a cursor is
        /// generated with plan output on. Creating a filter does not activate it;
        /// ExecuteWhereTableFilters does that, chosen by optimize type.
        /// </summary>
        internal void SetupWhereTableFilters(bool GenerateCursor)
        {
            int I, I2, Limit, Limit2;
            TEDBExprToken TablesToken, WhereToken;
            TEDBQueryFilter TableFilter;
            TEDBLocalCursor TableCursor;

            TablesToken = Tokens.ArgumentTokens[4];

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                var tempToken = TablesToken.ArgumentTokens[I];
                TableCursor = (tempToken.Value as TEDBCursorValue).Cursor;
                WhereToken = tempToken.ArgumentTokens[1];

                Limit2 = WhereToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    if (WhereToken.ArgumentTokens[I2].FilterObject == null)
                    {
                        TableFilter = TableCursor.CreateQueryFilter(WhereToken.ArgumentTokens[I2], false, true, true, false, Tokens.ArgumentTokens[4].ArgumentTokens[I]) as TEDBQueryFilter;
                        WhereToken.ArgumentTokens[I2].FilterObject = TableFilter;
                    }
                    else
                    {
                        TableFilter = WhereToken.ArgumentTokens[I2].FilterObject as TEDBQueryFilter;
                    }
                    if (GenerateCursor && FGenerateExecutionPlan)
                    {
                        AddToPlan(edbstring.Units.edbstring.FormatString("The following filter condition was applied to the %s table:", new string[] {TableCursor.Name}), true);
                        AddToPlan("", true);
                        AddToPlan(TableFilter.Expr.Plan, true);
                        AddToPlan("", true);
                    }
                }
            }
        }

        /// <summary>
        /// Activates only the stored filters whose optimize type is in OptimizeTypes. The set is
        /// tested as a bit mask with bit n standing for optimize type n, and types numbered 8 or
        /// more never match. Example: a filter of type 2 is activated when bit 1 &lt;&lt; 2, that
        /// is 4, is set in the mask.
        /// </summary>
        internal void ExecuteWhereTableFilters(TEDBOptimizeTypes OptimizeTypes)
        {
            int I, I2, Limit, Limit2;
            TEDBQueryFilter TableFilter;
            TEDBExprToken TablesToken, WhereToken;
            TEDBLocalCursor TableCursor;

            TablesToken = Tokens.ArgumentTokens[4];

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                var tempToken = TablesToken.ArgumentTokens[I];
                TableCursor = (tempToken.Value as TEDBCursorValue).Cursor;
                WhereToken = tempToken.ArgumentTokens[1];

                Limit2 = WhereToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    TableFilter = WhereToken.ArgumentTokens[I2].FilterObject as TEDBQueryFilter;
                    var tempValue = TableFilter.Expr.Tokens.OptimizeType;
                    if (((((byte) tempValue) < 8) ? ((byte) OptimizeTypes) & (1 << ((byte) tempValue)) : 0) != 0)
                    {
                        TableCursor.ActivateFilter(TableFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Only writes plan text: one entry per scan condition in slot 5, which
        /// EvaluateWhereCondition tests row by row during the scan instead of through a cursor
        /// filter.
        /// </summary>
        internal void SetupWhereScans(bool GenerateCursor)
        {
            int I, Limit;

            if (GenerateCursor && FGenerateExecutionPlan && Tokens.ArgumentTokens[5] != null)
            {
                TEDBExprToken WhereToken;
                WhereToken = Tokens.ArgumentTokens[5];

                Limit = WhereToken.NumArguments - 1;
                for (I = 0; I <= Limit; I++)
                {
                    AddToPlan("The following filter condition was applied to the result set rows as they were generated:", true);
                    AddToPlan("", true);
                    AddToPlan(edbexpr.Units.edbexpr.BuildLiteral(WhereToken.ArgumentTokens[I], "", false, false, false), true);
                    AddToPlan("", true);
                }
            }
        }

        /// <summary>
        /// Writes the driver table, the first in the list, and then for each table's joins other
        /// than cross joins a line naming the two tables and the join kind, followed by the join
        /// expression. Join operators other than inner, left outer and right outer get no
        /// description line but still get their expression.
        /// </summary>
        internal void GenerateJoinsPlan()
        {
            TEDBExprToken TableToken;
            int I, I2, Limit, Limit2;
            string TempTableName1, TempTableName2;
            TEDBExprToken TablesToken, JoinsToken;

            TablesToken = Tokens.ArgumentTokens[4];

            if (TablesToken.ArgumentTokens[0].CorrelationName != "")
            {
                TempTableName1 = TablesToken.ArgumentTokens[0].Name + " " + "(" + TablesToken.ArgumentTokens[0].CorrelationName + ")";
            }
            else
            {
                TempTableName1 = TablesToken.ArgumentTokens[0].Name;
            }

            AddToPlan(edbstring.Units.edbstring.FormatString("The driver table was the %s table", new string[] {TempTableName1}), true);

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                JoinsToken = TablesToken.ArgumentTokens[I].ArgumentTokens[2];

                Limit2 = JoinsToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    TableToken = JoinsToken.ArgumentTokens[I2];
                    if (TableToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                    {

                        AddToPlan("", true);

                        if (Tokens.ArgumentTokens[4].ArgumentTokens[I].CorrelationName != "")
                        {
                            TempTableName1 = Tokens.ArgumentTokens[4].ArgumentTokens[I].Name + " " + "(" + Tokens.ArgumentTokens[4].ArgumentTokens[I].CorrelationName + ")";
                        }
                        else
                        {
                            TempTableName1 = Tokens.ArgumentTokens[4].ArgumentTokens[I].Name;
                        }

                        if (TableToken.TargetToken.CorrelationName != "")
                        {
                            TempTableName2 = TableToken.TargetToken.Name + " " + "(" + TableToken.TargetToken.CorrelationName + ")";
                        }
                        else
                        {
                            TempTableName2 = TableToken.TargetToken.Name;
                        }

                        switch (TableToken.TokenOperator)
                        {
                            case TEDBTokenOperator.toINNERJOIN:
                                AddToPlan(edbstring.Units.edbstring.FormatString("The %s table was joined to the %s table with the %s expression:", new string[] {TempTableName1, TempTableName2, "inner join"}), true);
                                break;
                            case TEDBTokenOperator.toRIGHTOUTERJOIN:
                                AddToPlan(edbstring.Units.edbstring.FormatString("The %s table was joined to the %s table with the %s expression:", new string[] {TempTableName1, TempTableName2, "right outer join"}), true);
                                break;
                            case TEDBTokenOperator.toLEFTOUTERJOIN:
                                AddToPlan(edbstring.Units.edbstring.FormatString("The %s table was joined to the %s table with the %s expression:", new string[] {TempTableName1, TempTableName2, "left outer join"}), true);
                                break;
                        }
                        AddToPlan("", true);
                        AddToPlan(edbexpr.Units.edbexpr.BuildLiteral(TableToken.ArgumentTokens[0], "", false, false, false), true);
                    }
                }
            }
        }

        /// <summary>
        /// Rates the current join order: for each join that is not a cross join it creates a
        /// temporary filter on the target cursor, folds the filter's optimize type into a running
        /// value with EvaluateAndOptimizeTypes starting from otIndexScan, and drops the filter
        /// straight away.
        /// </summary>
        internal TEDBOptimizeType CalculateJoinOptimizeType()
        {
            int I, I2, Limit, Limit2;
            TEDBOptimizeType Result = TEDBOptimizeType.otIndexScan;
            TEDBExprToken TablesToken, JoinsToken;
            TEDBQueryFilter TableFilter;
            TEDBLocalCursor TableCursor;

            TablesToken = Tokens.ArgumentTokens[4];

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                JoinsToken = TablesToken.ArgumentTokens[I].ArgumentTokens[2];

                Limit2 = JoinsToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    TableCursor = (JoinsToken.ArgumentTokens[I2].TargetToken.Value as TEDBCursorValue).Cursor;
                    if (JoinsToken.ArgumentTokens[I2].TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                    {
                        TableFilter = TableCursor.CreateQueryFilter(JoinsToken.ArgumentTokens[I2].ArgumentTokens[0], false, false, false, false, JoinsToken.ArgumentTokens[I2].TargetToken) as TEDBQueryFilter;
                        try
                        {
                            Result = edbexpr.Units.edbexpr.EvaluateAndOptimizeTypes(Result, TableFilter.Expr.Tokens.OptimizeType);
                        }
                        finally
                        {
                            TableCursor.DropFilter(TableFilter);
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns false at the first join, other than a cross join, whose expression fails
        /// CheckColumnTablePositions against its target table; true when all pass or there are no
        /// joins.
        /// </summary>
        internal bool ValidateTablePositions()
        {
            TEDBExprToken JoinToken;
            int I, I2, Limit, Limit2;
            bool Result = true;
            TEDBExprToken TablesToken, JoinsToken;

            TablesToken = Tokens.ArgumentTokens[4];
            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                JoinsToken = TablesToken.ArgumentTokens[I].ArgumentTokens[2];

                Limit2 = JoinsToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    JoinToken = JoinsToken.ArgumentTokens[I2];
                    if (JoinToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                    {
                        if (!edbexpr.Units.edbexpr.CheckColumnTablePositions(JoinToken.TargetToken, JoinToken.ArgumentTokens[0]))
                        {
                            Result = false;
                            return Result;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Looks for a smaller inner-join target to use as the driver table. From the second table
        /// on, it keeps as candidate the table with the fewest cursor rows that is an inner-join
        /// target not under a left outer join. The swap test runs inside the loop, after each
        /// table: whenever the candidate is smaller than the current driver, the joins are flipped
        /// to make it the driver and then flipped back if the rating check or
        /// ValidateTablePositions rejects the new order. Returns true if at least one flip was
        /// kept.
        /// </summary>
        internal bool OptimizeJoins()
        {
            TEDBExprToken TablesToken, JoinTable, OldTable;
            int I, Limit;

            bool Result = false;

            TablesToken = Tokens.ArgumentTokens[4];

            JoinTable = null;
            Limit = TablesToken.NumArguments - 1;
            for (I = 1; I <= Limit; I++)
            {
                // A candidate must be an inner-join target whose parent table for that inner join
                // is not itself the target of a left outer join.
                if (edbexpr.Units.edbexpr.TargetOfInnerJoin(Tokens, TablesToken.ArgumentTokens[I]) && !edbexpr.Units.edbexpr.TargetOfOuterJoin(Tokens, TEDBTokenOperator.toLEFTOUTERJOIN, edbexpr.Units.edbexpr.GetParentTableToken(Tokens, TEDBTokenOperator.toINNERJOIN, TablesToken.ArgumentTokens[I])))
                {
                    if (JoinTable != null)
                    {
                        if ((TablesToken.ArgumentTokens[I].Value as TEDBCursorValue).Cursor.RowCount < (JoinTable.Value as TEDBCursorValue).Cursor.RowCount)
                        {
                            JoinTable = TablesToken.ArgumentTokens[I];
                        }
                    }
                    else
                    {
                        JoinTable = TablesToken.ArgumentTokens[I];
                    }
                }

                //*** If the JoinTable Property is set, and it's cursor is smaller than the
                //*** driver table then we should swap it with the driver table.
                if (JoinTable != null && !Object.Equals(JoinTable, TablesToken.ArgumentTokens[0]) && (JoinTable.Value as TEDBCursorValue).Cursor.RowCount < (TablesToken.ArgumentTokens[0].Value as TEDBCursorValue).Cursor.RowCount)
                {
                    TEDBOptimizeType TempValue2;
                    OldTable = TablesToken.ArgumentTokens[0];
                    // The join rating is taken before the flip so the orders before and after can
                    // be compared.
                    TempValue2 = CalculateJoinOptimizeType();

                    edbexpr.Units.edbexpr.FlipJoins(Tokens, TEDBTokenOperator.toINNERJOIN, JoinTable);
                    edbexpr.Units.edbexpr.SetTablePositions(Tokens);
                    var tempValue = CalculateJoinOptimizeType();
                    // The flip is undone when the rating was otIndexScan before and the new
                    // rating's numeric value is below 2, when it was otRowIndexScan before and the
                    // new value is 0, or when the new table positions fail validation.
                    if ((
                                ((TempValue2 == TEDBOptimizeType.otIndexScan) && 
                                (((byte) tempValue) < 2)
                                ) || 
                                (
                                (TempValue2 == TEDBOptimizeType.otRowIndexScan) && 
                                ((byte) tempValue) == 0)
                                ) || 
                        (!ValidateTablePositions()))
                    {
                        // Restores the old driver, recomputes table positions and clears the
                        // candidate, so a later table must qualify again before another flip is
                        // tried.
                        edbexpr.Units.edbexpr.FlipJoins(Tokens, TEDBTokenOperator.toINNERJOIN, OldTable);
                        edbexpr.Units.edbexpr.SetTablePositions(Tokens);
                        JoinTable = null;
                    }
                    else
                    {
                        Result = true;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Drops each join's stored filter from its target table's cursor and clears the reference
        /// on the join token.
        /// </summary>
        internal void RemoveJoinTableFilters()
        {
            TEDBExprToken JoinToken;
            int I, I2, Limit, Limit2;
            TEDBExprToken TablesToken, JoinsToken;
            TEDBLocalCursor TableCursor;

            TablesToken = Tokens.ArgumentTokens[4];
            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                JoinsToken = TablesToken.ArgumentTokens[I].ArgumentTokens[2];

                Limit2 = JoinsToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    JoinToken = JoinsToken.ArgumentTokens[I2];
                    if (JoinToken.FilterObject != null)
                    {
                        TableCursor = (JoinToken.TargetToken.Value as TEDBCursorValue).Cursor;
                        TableCursor.DropFilter(JoinToken.FilterObject as edbcursor.TEDBFilter);
                        JoinToken.FilterObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new filter on each non-cross join's target cursor and stores it on the join
        /// token, passing whether the statement has a join cost-optimizing clause. Unlike the WHERE
        /// setup it does not reuse an existing filter, which is why SetupStaticExecution calls
        /// RemoveJoinTableFilters first. Plan text naming the target table is written when a cursor
        /// is generated with plan output on.
        /// </summary>
        internal void SetupJoinTableFilters(bool GenerateCursor)
        {
            TEDBExprToken JoinToken;
            int I, I2, Limit, Limit2;
            TEDBExprToken TablesToken, JoinsToken;
            TEDBQueryFilter TableFilter;
            TEDBLocalCursor TableCursor;
            bool OptimizeCosts;
            string TempString;

            if (edbexpr.Units.edbexpr.ContainsJoinOptimizeCostsClause(Tokens))
            {
                OptimizeCosts = true;
            }
            else
            {
                OptimizeCosts = false;
            }

            TablesToken = Tokens.ArgumentTokens[4];
            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                JoinsToken = TablesToken.ArgumentTokens[I].ArgumentTokens[2];

                Limit2 = JoinsToken.NumArguments - 1;
                for (I2 = 0; I2 <= Limit2; I2++)
                {
                    JoinToken = JoinsToken.ArgumentTokens[I2];
                    TableCursor = (JoinToken.TargetToken.Value as TEDBCursorValue).Cursor;
                    if (JoinToken.TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                    {
                        TableFilter = TableCursor.CreateQueryFilter(JoinToken.ArgumentTokens[0], false, true, OptimizeCosts, false, JoinToken.TargetToken) as TEDBQueryFilter;
                        JoinToken.FilterObject = TableFilter;

                        if (GenerateCursor && FGenerateExecutionPlan)
                        {
                            if (JoinToken.TargetToken.CorrelationName != "")
                            {
                                TempString = JoinToken.TargetToken.Name + " " + "(" + JoinToken.TargetToken.CorrelationName + ")";
                            }
                            else
                            {
                                TempString = JoinToken.TargetToken.Name;
                            }
                            AddToPlan(edbstring.Units.edbstring.FormatString("The following join condition was applied to the %s table:", new string[] {TempString}), true);
                            AddToPlan("", true);
                            AddToPlan(TableFilter.Expr.Plan, true);
                            AddToPlan("", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the live plan section: the source table's row count, the sensitive result and the
        /// ordering index, where the internal primary key, distinct, group and order index names
        /// count as natural order. It then recreates and activates the filter on the result cursor
        /// when the statement has a WHERE clause. The result is true on every path that does not
        /// throw.
        /// </summary>
        internal bool ExecuteLive(TEDBLocalCursor ResultCursor)
        {
            bool Result = true;
            if (FGenerateExecutionPlan)
            {
                GenerateTablePlan(Tokens.ArgumentTokens[4].ArgumentTokens[0]);
                AddToPlan("", true);
                AddToPlan("Result Set", true);
                AddToPlan(edbstring.Units.edbstring.Replicate("-", 10), true);
                AddToPlan("", true);
                AddToPlan("The result set was sensitive", true);
                AddToPlan("The result set consisted of zero or more rows", true);
                if (edbstring.Units.edbstring.SameString(ResultCursor.ActiveIndexName, "__PrimaryKey") || edbstring.Units.edbstring.SameString(ResultCursor.ActiveIndexName, "__Distinct") || edbstring.Units.edbstring.SameString(ResultCursor.ActiveIndexName, "__GroupBy") || edbstring.Units.edbstring.SameString(ResultCursor.ActiveIndexName, "__OrderBy"))
                {
                    AddToPlan("The result set was ordered using the table's natural order", true);
                }
                else
                {
                    AddToPlan(edbstring.Units.edbstring.FormatString("The result set was ordered using the index %s", new string[] {ResultCursor.ActiveIndexName}), true);
                }

                AddToPlan("", true);
            }
            // The old filter reference is cleared first so the filter is built against this result
            // cursor rather than reused from an earlier cursor.
            RemoveLiveWhereTableFilter();
            if (edbexpr.Units.edbexpr.ContainsWhereClause(Tokens))
            {
                if (FGenerateExecutionPlan)
                {
                    AddToPlan("Filtering", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("-", 9), true);
                    AddToPlan("", true);
                }
                SetupLiveWhereTableFilter(ResultCursor);
                ExecuteLiveWhereTableFilter(ResultCursor);
            }
            return Result;

        }

        /// <summary>
        /// Prepares the source cursors for a static scan: evaluates each table token, notes whether
        /// any source is encrypted, writes the source and result-set plan sections and rebuilds all
        /// table and join filters. With several tables, WHERE filters of the index-based types are
        /// activated before join optimization, row-scan filters after it, and join filters are
        /// created last. With one table all WHERE filters are activated at once.
        /// </summary>
        internal void SetupStaticExecution(bool GenerateCursor)
        {
            int I, Limit;
            TEDBExprToken TempToken, TablesToken;

            TempToken = Tokens;
            FEncryptedResult = false;
            TablesToken = TempToken.ArgumentTokens[4];

            Limit = TablesToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                // Evaluating the table token binds its cursor value, which everything below reads
                // through Value.
                Evaluator.Evaluate(TablesToken.ArgumentTokens[I]);
                if ((TablesToken.ArgumentTokens[I].Value as TEDBCursorValue).Cursor.TableManager.Encrypted)
                {
                    FEncryptedResult = true;
                }

                if (GenerateCursor && FGenerateExecutionPlan)
                {
                    GenerateTablePlan(TablesToken.ArgumentTokens[I]);
                }
            }

            if (GenerateCursor && FGenerateExecutionPlan)
            {
                AddToPlan("", true);
                AddToPlan("Result Set", true);
                AddToPlan(edbstring.Units.edbstring.Replicate("-", edbstring.Units.edbstring.StringLength("Result Set")), true);
                AddToPlan("", true);
                AddToPlan("The result set was insensitive and read-only", true);
                if (FSingleRowResult)
                {
                    AddToPlan("The result set consisted of one row", true);
                }
                else
                {
                    AddToPlan("The result set consisted of zero or more rows", true);
                }

                AddToPlan("", true);
            }
            // Old join and WHERE filters are dropped before new ones are made, so no filter from a
            // previous execution stays on a cursor alongside the new ones.
            RemoveJoinTableFilters();
            RemoveWhereTableFilters();
            if (edbexpr.Units.edbexpr.ContainsWhereClause(Tokens))
            {
                if (GenerateCursor && FGenerateExecutionPlan)
                {
                    AddToPlan("Filtering", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("-", edbstring.Units.edbstring.StringLength("Filtering")), true);
                    AddToPlan("", true);
                }
                SetupWhereTableFilters(GenerateCursor);
                SetupWhereScans(GenerateCursor);
            }

            if (edbexpr.Units.edbexpr.ContainsMultipleTables(Tokens))
            {
                if (edbexpr.Units.edbexpr.ContainsWhereClause(Tokens))
                {
                    ExecuteWhereTableFilters(TEDBOptimizeTypes.otRowIndexScan | TEDBOptimizeTypes.otIndexScan);
                }
                if (GenerateCursor && FGenerateExecutionPlan)
                {
                    AddToPlan("Joins", true);
                    AddToPlan(edbstring.Units.edbstring.Replicate("-", edbstring.Units.edbstring.StringLength("Joins")), true);
                    AddToPlan("", true);
                    GenerateJoinsPlan();
                    AddToPlan("", true);
                }
                if (!edbexpr.Units.edbexpr.ContainsNoJoinOptimizeClause(Tokens))
                {
                    if (GenerateCursor && FGenerateExecutionPlan)
                    {
                        AddToPlan("The optimizer attempted to re-order the joins to a more optimal order", true);
                        AddToPlan("", true);
                    }
                    // OptimizeJoins may flip the join order, so the join plan is written again
                    // only when it reports that a new order was kept.
                    if (OptimizeJoins())
                    {
                        if (GenerateCursor && FGenerateExecutionPlan)
                        {
                            AddToPlan("The optimizer successfully re-ordered the joins into this more optimal order:", true);
                            AddToPlan("", true);
                            GenerateJoinsPlan();
                            AddToPlan("", true);
                        }
                    }
                    else
                    {
                        if (GenerateCursor && FGenerateExecutionPlan)
                        {
                            AddToPlan("The joins were already in the most optimal order", true);
                            AddToPlan("", true);
                        }
                    }
                }
                else if (GenerateCursor && FGenerateExecutionPlan)
                {
                    AddToPlan("The NOJOINOPTIMIZE clause was used and the optimizer left the joins in their declared order", true);
                    AddToPlan("", true);
                }

                if (edbexpr.Units.edbexpr.ContainsWhereClause(Tokens))
                {
                    ExecuteWhereTableFilters(TEDBOptimizeTypes.otRowScan);
                }
                SetupJoinTableFilters(GenerateCursor);
            }
            else
            {
                if (edbexpr.Units.edbexpr.ContainsWhereClause(Tokens))
                {
                    ExecuteWhereTableFilters(TEDBOptimizeTypes.otRowScan | TEDBOptimizeTypes.otRowIndexScan | TEDBOptimizeTypes.otIndexScan);
                }
            }
        }

        /// <summary>
        /// Tests the current source rows against the scan conditions in slot 5; returns true when
        /// that slot is null or holds no conditions.
        /// </summary>
        internal bool EvaluateWhereCondition()
        {
            TEDBExprToken TempToken, WhereToken;
            bool Result = true;

            TempToken = Tokens;

            if (TempToken.ArgumentTokens[5] != null)
            {
                WhereToken = TempToken.ArgumentTokens[5];
                if (WhereToken.NumArguments > 0)
                {
                    int Count = WhereToken.NumArguments;
                    int I;
                    for (I = 0; I < Count; I++)
                    {
                        // Each loop pass evaluates one WHERE argument, stopping at the first one
                        // that is false.
                        Evaluator.Evaluate(WhereToken.ArgumentTokens[I]);
                        Result = WhereToken.ArgumentTokens[I].Value.AsBoolean;
                        if (!Result)
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Points FResultIndex at the result table's group index, looked up with FindByName(...,
        /// true) and used directly; compare SetOrderBy, which checks its lookup for null.
        /// </summary>
        internal void SetGroupBy()
        {
            FResultIndex = FResultTable.Indexes.FindByName("__GroupBy", true).Position;
        }

        internal void SetDistinct()
        {
            FResultIndex = FResultTable.Indexes.FindByName("__Distinct", true).Position;
        }

        /// <summary>
        /// Switches to the order index only if the result table has one; otherwise FResultIndex
        /// keeps the group or distinct index, or its earlier value for plain results.
        /// </summary>
        internal void SetOrderBy()
        {
            TEDBIndex Index = FResultTable.Indexes.FindByName("__OrderBy", false) as TEDBIndex;
            if (Index != null)
            {
                FResultIndex = Index.Position;
            }
        }

        internal void PopulateResultRow()
        {
            int I, Limit;
            TEDBExprToken ColumnsToken;

            ColumnsToken = Tokens.ArgumentTokens[2];

            Limit = ColumnsToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                Evaluator.Evaluate(ColumnsToken.ArgumentTokens[I].ArgumentTokens[0]);
                FResultRow.Values.Items[I + 1].Assign(ColumnsToken.ArgumentTokens[I].ArgumentTokens[0].Value);
            }
        }

        /// <summary>
        /// Refills FResultKeyValues from FResultCompareRow with one value per column of the active
        /// result index, each read at the position of that index column's source column.
        /// </summary>
        internal void SetResultKeyValues(edbrow.TEDBRowValues RowValues)
        {
            int I, Limit;
            TEDBIndex Index;

            Index = FResultTable.Indexes[FResultIndex];

            FResultKeyValues.DeleteAll();

            Limit = Index.IndexColumns.Count - 1;
            for (I = 0; I <= Limit; I++)
            {
                FResultKeyValues.Add(FResultCompareRow.Values.Items[(Index.IndexColumns[I]).SourceColumn.Position]);
            }
        }

        /// <summary>
        /// Walks the rows that share the current DISTINCT key. It returns true when a row with the
        /// same key has different values, meaning the new row is distinct, and false once an
        /// identical row is found.
        /// </summary>
        internal bool DistinctRow()
        {
            TEDBTableManager TableManager;
            bool Continue;
            bool Result = false;

            TableManager = ResultTableManager as TEDBTableManager;

            Continue = true;
            while (Continue)
            {
                TableManager.GetRowForCurrentKey(FResultCompareRow, FResultIndex);
                SetResultKeyValues(FResultCompareRow.Values);
                // A Compare of zero means the row just read still carries the key being looked
                // for; any other result ends the walk with the current Result.
                if (TableManager[FResultIndex].Compare(FResultKeyValues, 0, false) == 0)
                {
                    if (FResultCompareRow.Values.Compare(FResultRow.Values, 0, false) != 0)
                    {
                        Result = true;
                        // Moves to the next key position; when there is none, the walk ends with
                        // Result still true.
                        Continue = TableManager.GetRowForNextKey(FResultCompareRow, FResultIndex);
                    }
                    else
                    {
                        Result = false;
                        // An identical row ends the walk.
                        Continue = false;
                    }
                }
                else
                {
                    break;
                }
            }

            return Result;
        }

        /// <summary>
        /// Evaluates each group item in slot 6 through its source select column and writes the
        /// value at that column's position plus one, filling the key that GetRowForKey then
        /// searches for.
        /// </summary>
        internal void GetGroupedKeyValues()
        {
            TEDBExprToken GroupsToken, ColumnToken;
            int I, Limit;

            GroupsToken = Tokens.ArgumentTokens[6];

            Limit = GroupsToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                ColumnToken = GroupsToken.ArgumentTokens[I].ArgumentTokens[0].SourceToken;
                Evaluator.Evaluate(ColumnToken.ArgumentTokens[0]);
                FResultRow.Values.Items[ColumnToken.Position + 1].Assign(ColumnToken.ArgumentTokens[0].Value);
            }
        }

        internal void PopulateGroupedResultRow()
        {
            TEDBExprToken ColumnsToken, ColumnToken;
            int I, Limit;

            ColumnsToken = Tokens.ArgumentTokens[2];

            Limit = ColumnsToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                ColumnToken = ColumnsToken.ArgumentTokens[I];
                // *** should not evaluate SELECT COLS here
                if (!edbexpr.Units.edbexpr.ContainsSelectColumns(ColumnToken.ArgumentTokens[0]))
                {
                    Evaluator.Evaluate(ColumnToken.ArgumentTokens[0]);
                    if (!Object.Equals(FResultRow.Values.Items[I + 1], ColumnToken.ArgumentTokens[0].Value))
                    {
                        FResultRow.Values.Items[I + 1].Assign(ColumnToken.ArgumentTokens[0].Value);
                    }
                }
            }

        }

        /// <summary>
        /// Complement of PopulateGroupedResultRow: only expressions that contain select columns are
        /// evaluated, against the result row already loaded, and written where they differ.
        /// </summary>
        internal void EvaluateResultRow()
        {
            TEDBExprToken ColumnsToken, ColumnToken;
            int I, Limit;

            ColumnsToken = Tokens.ArgumentTokens[2];

            Limit = ColumnsToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                ColumnToken = ColumnsToken.ArgumentTokens[I];
                if (edbexpr.Units.edbexpr.ContainsSelectColumns(ColumnToken.ArgumentTokens[0]))
                {
                    Evaluator.Evaluate(ColumnToken.ArgumentTokens[0]);
                    if (!Object.Equals(FResultRow.Values.Items[I + 1], ColumnToken.ArgumentTokens[0].Value))
                    {
                        FResultRow.Values.Items[I + 1].Assign(ColumnToken.ArgumentTokens[0].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Post-processing pass over the finished result table. If any select expression contains
        /// select columns, every row is read in FResultIndex order, recomputed with
        /// EvaluateResultRow and written back. Then, if slot 7 holds a condition, every physical
        /// row is read by number and deleted when the condition is false.
        /// </summary>
        internal void EvaluateResultRows()
        {
            int I, Limit;
            bool EvaluateColumns;
            TEDBExprToken ColumnsToken, ColumnToken;

            var tempToken = Tokens;
            EvaluateColumns = false;
            ColumnsToken = tempToken.ArgumentTokens[2];

            Limit = ColumnsToken.NumArguments - 1;
            for (I = 0; I <= Limit; I++)
            {
                ColumnToken = ColumnsToken.ArgumentTokens[I];

                if (edbexpr.Units.edbexpr.ContainsSelectColumns(ColumnToken.ArgumentTokens[0]))
                {
                    EvaluateColumns = true;
                    break;
                }
            }

            if (EvaluateColumns)
            {
                var TableManager = ResultTableManager as TEDBTableManager;
                // GetRowForFirstKey and GetRowForNextKey walk the rows in index order and return
                // false when no row remains.
                bool Continue = TableManager.GetRowForFirstKey(FResultRow, FResultIndex);

                int TempUpdateCounter;
                while (Continue)
                {
                    EvaluateResultRow();

                    // UpdateRow and DeleteRow take the row's update counter by reference, so a
                    // local copy is passed, and GotoRowNumber makes the row current first.
                    TempUpdateCounter = FResultRow.UpdateCounter;
                    TableManager.GotoRowNumber(FResultRow.Number);
                    TableManager.UpdateRow(FResultRow.Values, FResultRow.Number, FResultRow.Version, ref TempUpdateCounter);
                    Continue = TableManager.GetRowForNextKey(FResultRow, FResultIndex);
                }

            }

            if (tempToken.ArgumentTokens[7] != null)
            {
                var TableManager = ResultTableManager as TEDBTableManager;
                // The physical row count is read once before any deletion, so the loop visits rows
                // numbered 1 to that count.
                int PhysicalRowCount = TableManager.PhysicalRowCount;

                //*** delete rows not meeting the HAVING condition
                int TempUpdateCounter;
                int I2, Limit2;
                for (I2 = 1, Limit2 = PhysicalRowCount; I2 <= Limit2; I2++)
                {
                    TableManager.GetRowByNumber(I2, FResultRow);
                    Evaluator.Evaluate(tempToken.ArgumentTokens[7]);
                    if (!tempToken.ArgumentTokens[7].Value.AsBoolean)
                    {
                        TempUpdateCounter = FResultRow.UpdateCounter;
                        TableManager.GotoRowNumber(FResultRow.Number);
                        TableManager.DeleteRow(FResultRow.Values, FResultRow.Number, FResultRow.Version, ref TempUpdateCounter);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each value of the merge row into the result row by position, for as many values
        /// as the result row has.
        /// </summary>
        internal void AssignMergeRow(TEDBRowsetRow MergeRow)
        {
            int I, Limit;
            TEDBRowsetRowValues Values;

            Values = FResultRow.Values;

            Limit = Values.Count - 1;
            for (I = 0; I <= Limit; I++)
            {
                Values.Items[I].Assign(MergeRow.Values.Items[I]);
            }
        }

        /// <summary>
        /// Applies a set operation between this query's result table and another result table by
        /// nested scans over physical rows, skipping rows whose Status is 1. UNION inserts each
        /// merge row not already present, UNION ALL inserts every merge row, both EXCEPT forms
        /// delete every result row equal to some merge row, and both INTERSECT forms delete result
        /// rows that match no merge row. Other operators change nothing, and the scratch merge row
        /// is freed in every case.
        /// </summary>
        internal void EvaluateMerge(TEDBTokenOperator MergeType, TEDBVirtualTableManager MergeTableManager)
        {
            int MergeRowCount, ResultRowCount, I, I2, TempUpdateCounter;
            int InsertedNumber = 0, InsertedVersion = 0, InsertedUpdateCounter = 0;
            bool Found;
            TEDBTableManager TableManager, ResultManager;
            TEDBRowsetRow MergeRow = MergeTableManager.CreateNewRow();
            try
            {
                switch (MergeType)
                {
                    case TEDBTokenOperator.toUNION:
                        TableManager = MergeTableManager as TEDBTableManager;
                        MergeRowCount = TableManager.PhysicalRowCount;
                        for (I2 = 1; I2 <= MergeRowCount; I2++)
                        {
                            TableManager.GetRowByNumber(I2, MergeRow);
                            if (MergeRow.Status != 1)
                            {
                                ResultManager = FResultTableManager as TEDBTableManager;
                                // The result count is read again for each merge row, so rows
                                // inserted for earlier merge rows are also checked. Example: merge
                                // rows A and A against an empty result insert A once, since the
                                // second A finds the first.
                                ResultRowCount = ResultManager.PhysicalRowCount;

                                Found = false;
                                for (I = 1; I <= ResultRowCount; I++)
                                {
                                    ResultManager.GetRowByNumber(I, FResultRow);
                                    if (FResultRow.Status != 1 && FResultRow.Values.Compare(MergeRow.Values, 0, false) == 0)
                                    {
                                        Found = true;
                                        break;
                                    }
                                }

                                if (!Found)
                                {
                                    FResultRow.Initialize();
                                    AssignMergeRow(MergeRow);
                                    ResultManager.InsertRow(FResultRow.Values, ref InsertedNumber, ref InsertedVersion, ref InsertedUpdateCounter, false);
                                }
                            }
                        }
                        break;
                    case TEDBTokenOperator.toUNIONALL:
                        TableManager = MergeTableManager as TEDBTableManager;
                        MergeRowCount = TableManager.PhysicalRowCount;
                        for (I2 = 1; I2 <= MergeRowCount; I2++)
                        {
                            TableManager.GetRowByNumber(I2, MergeRow);
                            if (MergeRow.Status != 1)
                            {
                                ResultManager = FResultTableManager as TEDBTableManager;
                                FResultRow.Initialize();
                                AssignMergeRow(MergeRow);
                                ResultManager.InsertRow(FResultRow.Values, ref InsertedNumber, ref InsertedVersion, ref InsertedUpdateCounter, false);
                            }
                        }
                        break;
                    case TEDBTokenOperator.toEXCEPT:
                    case TEDBTokenOperator.toEXCEPTALL:
                        TableManager = MergeTableManager as TEDBTableManager;
                        MergeRowCount = TableManager.PhysicalRowCount;
                        for (I2 = 1; I2 <= MergeRowCount; I2++)
                        {
                            TableManager.GetRowByNumber(I2, MergeRow);
                            if (MergeRow.Status != 1)
                            {
                                ResultManager = FResultTableManager as TEDBTableManager;
                                ResultRowCount = ResultManager.PhysicalRowCount;
                                // Every matching result row is deleted, not just one, whichever
                                // EXCEPT form was given.
                                for (I = 1; I <= ResultRowCount; I++)
                                {
                                    ResultManager.GetRowByNumber(I, FResultRow);
                                    if (FResultRow.Status != 1 && FResultRow.Values.Compare(MergeRow.Values, 0, false) == 0)
                                    {
                                        TempUpdateCounter = FResultRow.UpdateCounter;
                                        ResultManager.GotoRowNumber(FResultRow.Number);
                                        ResultManager.DeleteRow(FResultRow.Values, FResultRow.Number, FResultRow.Version, ref TempUpdateCounter);
                                    }
                                }
                            }
                        }
                        break;
                    case TEDBTokenOperator.toINTERSECT:
                    case TEDBTokenOperator.toINTERSECTALL:
                        ResultManager = FResultTableManager as TEDBTableManager;
                        ResultRowCount = ResultManager.PhysicalRowCount;
                        for (I = 1; I <= ResultRowCount; I++)
                        {
                            ResultManager.GetRowByNumber(I, FResultRow);
                            if (FResultRow.Status != 1)
                            {
                                TableManager = MergeTableManager as TEDBTableManager;
                                MergeRowCount = TableManager.PhysicalRowCount;
                                Found = false;
                                for (I2 = 1; I2 <= MergeRowCount; I2++)
                                {
                                    TableManager.GetRowByNumber(I2, MergeRow);
                                    if (MergeRow.Status != 1 && FResultRow.Values.Compare(MergeRow.Values, 0, false) == 0)
                                    {
                                        Found = true;
                                        break;
                                    }
                                }

                                if (!Found)
                                {
                                    TempUpdateCounter = FResultRow.UpdateCounter;
                                    ResultManager.GotoRowNumber(FResultRow.Number);
                                    ResultManager.DeleteRow(FResultRow.Values, FResultRow.Number, FResultRow.Version, ref TempUpdateCounter);
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                {
                    object TempObject = MergeRow;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                    MergeRow = TempObject as TEDBRowsetRow;
                }
            }

        }

        /// <summary>
        /// Fills the result table by scanning the driver cursor, table position 0, and returns
        /// false only when the session's progress check stopped the scan. It creates two scratch
        /// rows with truncation errors off, then takes one of four paths: grouped rows are found or
        /// inserted by group key; distinct rows are inserted when their key is new or DistinctRow
        /// finds them different; single-row results fill one row, either by a COUNT, MIN or MAX
        /// shortcut or by folding over all rows; plain rows are inserted as scanned. After a full
        /// scan it marks the result created and, for a merged query, runs the other query and
        /// merges its result.
        /// </summary>
        internal bool ExecuteStatic(bool GenerateCursor)
        {
            ScanState Parm = new ScanState();
            Parm.GenerateCursor = GenerateCursor;

            int PhysicalRowCount = 0, Remainder1 = 0, Remainder2 = 0, I, Limit;
            TEDBTableManager TableManager;
            TEDBCursorValue TableCursor;
            edbcursor.TEDBFilter FunctionFilter = null;
            TEDBDatabaseEvaluator LocalEvaluator;
            bool Continue = true;

            FResultRow = FResultTableManager.CreateNewRow();
            FResultRow.Values.RaiseTruncationErrors = false;
            FResultCompareRow = FResultTableManager.CreateNewRow();
            FResultCompareRow.Values.RaiseTruncationErrors = false;
            try
            {
                TEDBExprToken TempToken, FunctionToken, ColumnsToken, MergeToken;

                TempToken = Tokens;

                if (FGroupedResult)
                {
                    SetupStaticExecution(Parm.GenerateCursor);
                    //*** Set up the GROUP BY index
                    SetGroupBy();
                    //*** Group the resulting rows
                    LocalEvaluator = Evaluator;
                    // A context is opened so evaluation can reach the current result row through
                    // ResultRowValues; EndContext in the finally block closes it even when the
                    // scan throws.
                    LocalEvaluator.StartContext();
                    LocalEvaluator.Context.ResultRowValues = FResultRow.Values;
                    try
                    {
                        TableCursor = this[0];
                        if (TableCursor.FirstRow())
                        {
                            Parm.TempRowNumber = TableCursor.ActiveRow.Number;
                            Parm.TempRowCount = 1;
                            while (Continue)
                            {
                                if (EvaluateWhereCondition())
                                {
                                    FResultRow.Initialize();
                                    GetGroupedKeyValues();
                                    TableManager = FResultTableManager as TEDBTableManager;
                                    // For a group already stored, the row is recomputed and
                                    // updated in place; for a new group it is computed and
                                    // inserted.
                                    if (TableManager.GetRowForKey(FResultRow, FResultIndex))
                                    {
                                        PopulateGroupedResultRow();
                                        I = FResultRow.UpdateCounter;
                                        TableManager.GotoRowNumber(FResultRow.Number);
                                        TableManager.UpdateRow(FResultRow.Values, FResultRow.Number, FResultRow.Version, ref I);
                                    }
                                    else
                                    {
                                        PopulateGroupedResultRow();
                                        TableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                                    }
                                }

                                // AdvanceSourceRow returns false at the end of the driver cursor
                                // or when the progress check asks to stop; only the second case
                                // also sets Continue to false, which the end of this method reads
                                // as an abort.
                                if (!AdvanceSourceRow(ref Parm, this, ref Continue))
                                {
                                    break;
                                }
                            }
                        }
                        //*** Reset the index to the ORDER BY index
                        SetOrderBy();
                        // With grouping done, ordering switches to the order index and the
                        // expressions that need the grouped row are evaluated.
                        EvaluateResultRows();
                    }
                    finally
                    {
                        LocalEvaluator.EndContext();
                    }
                }
                else if (FDistinctResult)
                {
                    SetupStaticExecution(Parm.GenerateCursor);
                    //*** Set up the DISTINCT index
                    SetDistinct();
                    // The key buffer is sized for the distinct index and freed in the finally
                    // block below.
                    FResultKeyValues = new TEDBIndexKeyValues(FResultTable.Indexes[FResultIndex]);
                    try
                    {
                        //*** Distinct the resulting rows
                        TableCursor = this[0];
                        if (TableCursor.FirstRow())
                        {
                            Parm.TempRowNumber = TableCursor.ActiveRow.Number;
                            Parm.TempRowCount = 1;
                            while (Continue)
                            {
                                if (EvaluateWhereCondition())
                                {
                                    FResultRow.Initialize();
                                    PopulateResultRow();
                                    TableManager = FResultTableManager as TEDBTableManager;
                                    if (TableManager.GetRowForKey(FResultRow, FResultIndex))
                                    {
                                        // When a row with the same key already exists, the full
                                        // DistinctRow check runs only when the select column token
                                        // has more than four arguments; otherwise the new row is
                                        // dropped.
                                        if (TempToken.ArgumentTokens[2].NumArguments > 4)
                                        {
                                            //*** Do a full check for distinctness
                                            if (DistinctRow())
                                            {
                                                TableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        TableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                                    }
                                }
                                if (!AdvanceSourceRow(ref Parm, this, ref Continue))
                                {
                                    break;
                                }
                            }
                        }
                        //*** Reset the index to the ORDER BY index
                        SetOrderBy();
                    }
                    finally
                    {
                        {
                            object TempObject = FResultKeyValues;
                            edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                            FResultKeyValues = TempObject as TEDBIndexKeyValues;
                        }
                    }
                }
                else if (FSingleRowResult)
                {
                    SetupStaticExecution(Parm.GenerateCursor);
                    if (FFunctionResult)
                    {
                        TableCursor = this[0];
                        FResultRow.Initialize();
                        FunctionToken = TempToken.ArgumentTokens[2].ArgumentTokens[0];
                        switch (FunctionToken.ArgumentTokens[0].TokenOperator)
                        {
                                case TEDBTokenOperator.toCOUNT:
                                    // COUNT takes the driver cursor's row count without scanning
                                    // its rows.
                                    FResultRow.Values.Items[1].AsInteger = TableCursor.Cursor.RowCount;
                                    break;
                                case TEDBTokenOperator.toMIN:
                                case TEDBTokenOperator.toMAX:
                                    // MIN and MAX build a temporary filter from the function
                                    // token, activate it and copy the first row's column value; an
                                    // empty cursor leaves the initialized value. The filter is
                                    // dropped whether or not that succeeds.
                                    FunctionFilter = TableCursor.Cursor.CreateQueryFilter(FunctionToken.ArgumentTokens[0], false, false, false, false, null);
                                    try
                                    {
                                        TableCursor.Cursor.ActivateFilter(FunctionFilter);
                                        if (TableCursor.FirstRow())
                                        {
                                            FResultRow.Values.Items[1].Assign(TableCursor.ActiveRow.Values.Items[FunctionToken.ArgumentTokens[0].ArgumentTokens[0].Position]);
                                        }
                                    }
                                    finally
                                    {
                                        TableCursor.Cursor.DropFilter(FunctionFilter);
                                    }
                                    break;
                        }

                        FResultTableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                    }
                    else
                    {

                        LocalEvaluator = Evaluator;
                        LocalEvaluator.StartContext();
                        LocalEvaluator.Context.ResultRowValues = FResultRow.Values;
                        try
                        {
                            TableCursor = this[0];
                            FResultRow.Initialize();
                            // Every qualifying row is folded into the single result row; with no
                            // source rows at all, COUNT columns are set to 0 and other columns
                            // keep their initialized values.
                            if (TableCursor.FirstRow())
                            {
                                Parm.TempRowNumber = TableCursor.ActiveRow.Number;
                                Parm.TempRowCount = 1;
                                while (Continue)
                                {
                                    if (EvaluateWhereCondition())
                                    {
                                        PopulateGroupedResultRow();
                                    }

                                    if (!AdvanceSourceRow(ref Parm, this, ref Continue))
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                //*** Set all COUNT columns to 0 for an empty result set
                                ColumnsToken = TempToken.ArgumentTokens[2];
                                Limit = ColumnsToken.NumArguments - 1;
                                for (I = 0; I <= Limit; I++)
                                {
                                    if (ColumnsToken.ArgumentTokens[I].ArgumentTokens[0].TokenOperator == TEDBTokenOperator.toCOUNT)
                                    {
                                        FResultRow.Values.Items[I + 1].AsInteger = 0;
                                    }
                                }
                            }
                            // The single row is inserted whether or not any source row existed.
                            FResultTableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                            //*** Reset ORDER BY Index
                            SetOrderBy();
                            EvaluateResultRows();
                        }
                        finally
                        {
                            Evaluator.EndContext();
                        }
                    }
                }
                else
                {
                    // When continuing a partial result, setup and the move to the first row are
                    // skipped, so the scan carries on from the driver cursor's current position
                    // with the filters already in place.
                    if (!FContinuingResult)
                    {
                        SetupStaticExecution(Parm.GenerateCursor);
                    }
                    TableCursor = this[0];
                    bool FirstRow;
                    if (FContinuingResult)
                    {
                        FirstRow = true;
                    }
                    else
                    {
                        FirstRow = TableCursor.FirstRow();
                    }
                    if (FirstRow)
                    {
                        Parm.TempRowNumber = TableCursor.ActiveRow.Number;
                        Parm.TempRowCount = 1;
                        if (FOrderedResult)
                        {
                            while (Continue)
                            {
                                if (EvaluateWhereCondition())
                                {
                                    FResultRow.Initialize();
                                    PopulateResultRow();
                                    FResultTableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                                }

                                if (!AdvanceSourceRow(ref Parm, this, ref Continue))
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // An unordered plain result stops once the result table holds
                            // FEndRange rows; -1 means no limit. Example: with rows up to 20
                            // requested, the scan ends after the twentieth qualifying row. An
                            // ordered result scans every row, since which rows come first is not
                            // known until all are in.
                            while (Continue && (FEndRange == -1 || FResultTableManager.RowCount < FEndRange))
                            {
                                if (EvaluateWhereCondition())
                                {
                                    FResultRow.Initialize();
                                    PopulateResultRow();
                                    FResultTableManager.InsertRow(FResultRow.Values, ref PhysicalRowCount, ref Remainder1, ref Remainder2, false);
                                }

                                if (!AdvanceSourceRow(ref Parm, this, ref Continue))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    //*** Reset to order by index (maybe) 
                    SetOrderBy();
                }

                // Continue is false only when the progress check stopped the scan; the result is
                // then not marked as created, so a later call with a cursor rebuilds it.
                if (Continue)
                {
                    FResultCreated = true;
                    // The row limit used is recorded so OpenResultTableManager can tell whether a
                    // larger range needs a continued scan.
                    FLastMaxRows = FEndRange;

                    if (FMergedResult)
                    {
                        MergeToken = TempToken.ArgumentTokens[8];
                        // The merged query executes through its value object, and its rows are
                        // merged only if that execution completed.
                        Continue = (MergeToken.Value as TEDBQueryManagerValue).Execute();
                        if (Continue)
                        {
                            EvaluateMerge(MergeToken.ArgumentTokens[1].TokenOperator, (MergeToken.Value as TEDBQueryManagerValue).QueryManager.ResultTableManager);
                        }
                    }
                }
            }
            finally
            {
                {
                    object TempObject = FResultRow;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                    FResultRow = TempObject as TEDBRowsetRow;
                }
                {
                    object TempObject = FResultCompareRow;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                    FResultCompareRow = TempObject as TEDBRowsetRow;
                }
            }

            return Continue;

        }

        /// <summary>
        /// Moves the driver cursor to its next row and returns false at the end or when told to
        /// stop. With GenerateCursor it first reports progress as the rounded percentage of rows
        /// visited, and the session's answer becomes Continue. Example: 25 rows visited of 200
        /// gives 12.5, which Math.Round turns into 12 under its default round-half-to-even rule.
        /// TempRowCount grows only when the new row number differs from the last one.
        /// </summary>
        private static bool AdvanceSourceRow([In]ref ScanState State, [In]TEDBQueryManager Self, ref bool Continue) {
            TEDBCursorValue TableCursor = Self[0];

            if (State.GenerateCursor)
            {
                TEDBLocalSessionManager SessionManager = TableCursor.DatabaseManager.SessionManager;
                Continue = SessionManager.CheckProgressInterval((int) (System.Math.Round( ((double) State.TempRowCount / TableCursor.Cursor.RowCount) * 100)));
            }
            else
            {
                Continue = true;
            }

            bool Result;
            if (Continue)
            {
                if (!TableCursor.NextRow())
                {
                    Result = false;
                }
                else
                {
                    Result = true;
                    State.LastRowNumber = State.TempRowNumber;
                    State.TempRowNumber = TableCursor.ActiveRow.Number;
                    if (State.TempRowNumber != State.LastRowNumber)
                    {
                        State.TempRowCount = State.TempRowCount + 1;
                    }
                }
            }
            else
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Stores the current sum of the referenced managers' update counters as the baseline
        /// CheckForChanges compares against; with no referenced managers it is 0.
        /// </summary>
        internal void SetUpdateCounter()
        {
            int I, Limit;

            FUpdateCounter = 0;

            Limit = FNumReferencedTableManagers - 1;
            for (I = 0; I <= Limit; I++)
            {
                FUpdateCounter += FReferencedTableManagers[I].UpdateCounter;
            }

        }

        /// <summary>
        /// Grows the array only: the requested size is passed through BlockOffset with 16 and, if
        /// the result exceeds the current capacity, a new array is allocated and the old entries
        /// copied over. A request that does not exceed the capacity leaves everything unchanged.
        /// </summary>
        internal void SetReferencedTableManagersCapacity(int Value)
        {
            Value = edbcommon.Units.edbcommon.BlockOffset(Value, 16);
            if (Value > FReferencedTableManagersCapacity)
            {
                var Self = this;
                var OldItems = Self.FReferencedTableManagers;
                TEDBTableManager[] NewItems;

                NewItems = new TEDBTableManager[Value < 0 ? 0 : Value];

                if (Value > 0 && (OldItems != null))
                {
                    int I;
                    if ((I = OldItems.Length) > Value)
                    {
                        I = Value;
                    }
                    if (I > 0)
                    {
                        System.Array.Copy(OldItems,NewItems, I);
                    }
                }
                Self.FReferencedTableManagers = NewItems;
                FReferencedTableManagersCapacity = Value;
            }
        }

        /// <summary>
        /// Callback target: adds the table manager to the list unless it is already there, growing
        /// the array first. When the report came from another query manager, such as a subquery or
        /// a view's query, it is passed on to this query's own callback so an enclosing query is
        /// told as well. Example: two select expressions reading table T add T once.
        /// </summary>
        internal void FoundReferencedTableManager(TEDBQueryManager QueryManager, TEDBTableManager TableManager)
        {
            int I, Limit;
            bool Found = false;

            Limit = FNumReferencedTableManagers - 1;
            for (I = 0; I <= Limit; I++)
            {
                if (Object.Equals(FReferencedTableManagers[I], TableManager))
                {
                    Found = true;
                    break;
                }
            }

            if (!Found)
            {
                FNumReferencedTableManagers++;
                // The count is raised before growing, so the capacity covers the new last slot
                // written next.
                SetReferencedTableManagersCapacity(FNumReferencedTableManagers);
                FReferencedTableManagers[FNumReferencedTableManagers - 1] = TableManager;
            }

            if (!Object.Equals(QueryManager, this))
            {
                DoOnReferencedTableManager(TableManager);
            }
        }

        /// <summary>
        /// Calls the callback with this query as sender; nothing happens when no callback is set.
        /// </summary>
        internal void DoOnReferencedTableManager(TEDBTableManager TableManager)
        {
            if (FOnReferencedTableManager != null)
            {
                FOnReferencedTableManager(this, TableManager);
            }
        }

        /// <summary>
        /// Resolves one token. A subquery or a view's query gets its callback pointed at this query
        /// and collects its own references, which come back through FoundReferencedTableManager. A
        /// base table's manager is reported directly. Other token types are ignored.
        /// </summary>
        internal void GetReferencedTableManagersForToken(TEDBExprToken Token)
        {
            TEDBLocalCursor TableCursor;
            TEDBQueryManager QueryManager;
            TEDBViewQueryManager ViewQueryManager;
            var tempVar = Token.TokenType;
            switch (tempVar)
            {
                    case TEDBTokenType.ttQUERY:
                        QueryManager = (Token.Value as TEDBQueryManagerValue).QueryManager;
                        QueryManager.set_OnReferencedTableManager(new TEDBReferencedTableManagerEvent(FoundReferencedTableManager));
                        QueryManager.GetReferencedTableManagers();
                        break;
                    case TEDBTokenType.ttTABLEREF:
                        TableCursor = (Token.Value as TEDBCursorValue).Cursor;
                        if (TableCursor.TableManager is TEDBViewManager)
                        {
                            ViewQueryManager = (TableCursor.TableManager as TEDBViewManager).QueryManager;
                            ViewQueryManager.set_OnReferencedTableManager(new TEDBReferencedTableManagerEvent(FoundReferencedTableManager));
                            ViewQueryManager.GetReferencedTableManagers();
                        }
                        else
                        {
                            if (TableCursor.TableManager is TEDBTableManager)
                            {
                                DoOnReferencedTableManager(TableCursor.TableManager as TEDBTableManager);
                            }
                        }
                    break;
            }

        }

        /// <summary>
        /// Walks an expression tree depth-first: left child, right child, then each non-null
        /// argument, resolving every node after its children, so subqueries anywhere in an
        /// expression are reached.
        /// </summary>
        internal void GetReferencedTableManagersForNextToken(TEDBExprToken Token)
        {
            int I, Limit;

            if (Token.LeftToken != null)
            {
                GetReferencedTableManagersForNextToken(Token.LeftToken);
            }

            if (Token.RightToken != null)
            {
                GetReferencedTableManagersForNextToken(Token.RightToken);
            }

            if (Token.NumArguments > 0)
            {
                Limit = Token.NumArguments - 1;
                for (I = 0; I <= Limit; I++)
                {
                    if (Token.ArgumentTokens[I] != null)
                    {
                        GetReferencedTableManagersForNextToken(Token.ArgumentTokens[I]);
                    }
                }
            }

            GetReferencedTableManagersForToken(Token);
        }

        /// <summary>
        /// Finds the first range token among the arguments from index 10 onward, evaluates its
        /// start, clamped to at least 1, and its optional end, which is -1 when absent. Example:
        /// start 0 and end 10 give FStartRange 1 and FEndRange 10. With no range token the previous
        /// values stay as they were.
        /// </summary>
        internal void SetRangeValues()
        {
            TEDBExprToken TempToken, Token;
            int I, Limit;

            TempToken = Tokens;
            Limit = TempToken.NumArguments - 1;
            for (I = 10; I <= Limit; I++)
            {
                Token = TempToken.ArgumentTokens[I];
                if (Token.TokenOperator == TEDBTokenOperator.toRANGE)
                {
                    Evaluator.Evaluate(Token.ArgumentTokens[0]);
                    FStartRange = edbmath.Units.edbmath.Max(1, Token.ArgumentTokens[0].Value.AsInteger);
                    if (Token.ArgumentTokens[1] != null)
                    {
                        Evaluator.Evaluate(Token.ArgumentTokens[1]);
                        FEndRange = Token.ArgumentTokens[1].Value.AsInteger;
                    }
                    else
                    {
                        FEndRange = -1;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Applies the range to the result cursor only when it differs from the last one applied;
        /// an open end is passed as int.MaxValue.
        /// </summary>
        internal void SetupRange(TEDBLocalCursor ResultCursor)
        {
            if (FStartRange != FLastStartRange || FEndRange != FLastEndRange)
            {
                if (FEndRange == -1)
                {
                    ResultCursor.SetSequenceRange(FStartRange, int.MaxValue);
                }
                else
                {
                    ResultCursor.SetSequenceRange(FStartRange, FEndRange);
                }

                FLastStartRange = FStartRange;
                FLastEndRange = FEndRange;
            }
        }

        #endregion Private Declarations

        #region Constructors/Destructor

        /// <summary>
        /// Starts with the full range, 1 to unbounded, and records it as both the last applied
        /// range and the last row limit, so SetupRange does nothing for an unranged query.
        /// </summary>
        public TEDBQueryManager(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
            : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
        {
            FStartRange = 1;
            FEndRange = -1;
            FLastStartRange = FStartRange;
            FLastEndRange = FEndRange;
            FLastMaxRows = FEndRange;
            // A correlated statement re-executes on every call. Correlated and uncorrelated
            // statements never force re-execution just for a cursor; other statements do when they
            // contain input parameters.
            FAlwaysExecute = (TokensToUse.TokenOperator == TEDBTokenOperator.toCORRELATED);

            switch (TokensToUse.TokenOperator)
            {
                    case TEDBTokenOperator.toCORRELATED:
                    case TEDBTokenOperator.toUNCORRELATED:
                        FAlwaysExecuteCursor = false;
                        break;
                    default:
                        FAlwaysExecuteCursor = edbexpr.Units.edbexpr.ContainsInputParams(TokensToUse);
                        break;
            }
        }

        #endregion Constructors/Destructor

        #region Public Declarations

        /// <summary>
        /// Runs once: frees the last result cursor only if the database manager's cursor list held
        /// it and removed it, then tears down the result table and database managers.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                if (FResultCursorReference != null && DatabaseManager.Cursors.RemoveObject(FResultCursorReference))
                {
                    object TempObject = FResultCursorReference;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                    FResultCursorReference = TempObject as TEDBLocalCursor;
                }
                RemoveResultTableManager();

                Disposed_ = true;
            }
        }

        /// <summary>
        /// Only a request; OpenResultTableManager may still choose a static result.
        /// </summary>
        [Browsable(false)]
        public bool WantLiveResult
        {
            get
            {
                var Result = FWantLiveResult;

                return Result;
            }
            set
            {
                FWantLiveResult = value;
            }
        }

        [Browsable(false)]
        public bool WantConstrained
        {
            get
            {
                var Result = FWantConstrained;

                return Result;
            }
            set
            {
                FWantConstrained = value;
            }
        }

        /// <summary>
        /// Takes effect on the next execution that rebuilds the result, since a reused result runs
        /// with plan output off.
        /// </summary>
        [Browsable(false)]
        public bool WantExecutionPlan
        {
            get
            {
                var Result = FWantExecutionPlan;

                return Result;
            }
            set
            {
                FWantExecutionPlan = value;
            }
        }

        /// <summary>
        /// Main entry point. With GenerateCursor it first runs the base execution and clears the
        /// cursor outputs; without it only the result table is refreshed. OpenResultTableManager
        /// decides whether to rebuild: when it does, FoundChanges is set and the live or static
        /// path fills the result; otherwise the existing result is reused and only a cursor is
        /// made. Any cursor then gets its range and moves to its first row, giving
        /// AffectedRowCount. A failure frees the cursor before rethrowing, and progress, when
        /// shown, is ended in every case.
        /// </summary>
        public virtual bool Execute(bool GenerateCursor, [In]string ResultCursorName, bool ReadOnlyCursor, ref TEDBLocalCursor ResultCursor, ref bool FoundChanges, [DefaultParameterValue(false)] bool ShowProgress)
        {
            bool Result;
            if (GenerateCursor)
            {
                Result = base.Execute();
                ResultCursor = null;
                FResultCursorReference = null;
            }
            else
            {
                Result = false;
            }
            bool Success = false;

            FoundChanges = false;

            if (ShowProgress)
            {
                FDatabaseManager.SessionManager.StartProgress();
            }
            try
            {
                try
                {
                    if (OpenResultTableManager(GenerateCursor))
                    {
                        FGenerateExecutionPlan = FWantExecutionPlan;
                        StartExecutionPlan(GenerateCursor);
                        Success = true;

                        FCreatingResult = true;
                        try
                        {
                            FoundChanges = true;
                            if (FLiveResult)
                            {
                                if (GenerateCursor)
                                {
                                    ResultCursor = CreateResultCursor(ResultCursorName, ReadOnlyCursor);
                                    FResultCursorReference = ResultCursor;
                                    Result = ExecuteLive(ResultCursor);
                                }
                                else
                                {
                                    //*** If ResultCursor is passed in, then we don't generate a cursor
                                    //*** but just set the filter again for live result execution
                                    if (ResultCursor != null)
                                    {
                                        ExecuteLiveWhereTableFilter(ResultCursor);
                                    }
                                    Result = true;
                                }
                            }
                            else
                            {
                                // With a named result table the scan runs only when its rows are
                                // wanted; otherwise the table is left as it is and the call
                                // succeeds.
                                if (FNamedResultTable == null || (FNamedResultTable != null && FIncludeNamedResultRows))
                                {
                                    Result = ExecuteStatic(GenerateCursor);
                                    if (GenerateCursor)
                                    {
                                        ResultCursor = CreateResultCursor(ResultCursorName, ReadOnlyCursor);
                                        FResultCursorReference = ResultCursor;
                                    }
                                }
                                else
                                {
                                    Result = true;
                                }
                            }
                        }
                        finally
                        {
                            FCreatingResult = false;
                        }
                    }
                    else
                    {
                        // Nothing is rebuilt, so plan output is turned off and StartExecutionPlan
                        // can at most add the cached-plan banner.
                        FGenerateExecutionPlan = false;
                        StartExecutionPlan(GenerateCursor);
                        if (GenerateCursor)
                        {
                            ResultCursor = CreateResultCursor(ResultCursorName, ReadOnlyCursor);
                            FResultCursorReference = ResultCursor;
                            // A reused live result still goes through ExecuteLive so the filter is
                            // set up on the new cursor.
                            if (FLiveResult)
                            {
                                Result = ExecuteLive(ResultCursor);
                            }
                            else
                            {
                                Result = true;
                            }
                        }
                        else
                        {
                            Result = true;
                        }
                    }

                    // The baseline is refreshed after every execution that gets this far, so the
                    // next CheckForChanges compares against the table state just used.
                    SetUpdateCounter();
                    if (ResultCursor != null)
                    {
                        if (FRangedResult)
                        {
                            SetupRange(ResultCursor);
                        }
                        ResultCursor.First();
                        // AffectedRowCount is the cursor's row count after the range has been
                        // applied.
                        AffectedRowCount = ResultCursor.RowCount;
                    }
                }
                catch (System.Exception e6)
                {
                    object E = e6 is RuntimeWrappedException ? ((RuntimeWrappedException) e6).WrappedException : e6;
                    Borland.Delphi.Units.System.LastException = E;
                    {
                        object TempObject = ResultCursor;
                        edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
                        ResultCursor = TempObject as TEDBLocalCursor;
                    }
                    throw;
                }
            }
            finally
            {
                if (ShowProgress)
                {
                    FDatabaseManager.SessionManager.EndProgress();
                    // Elapsed time is only taken when progress is shown; the plan footer divides
                    // it by 1000. Example: 2500 prints as 2.5 seconds.
                    ElapsedTime = FDatabaseManager.SessionManager.TotalProgressTime;
                }
            }
            // Footer lines are written only when a cursor was requested and the result was
            // rebuilt; a false Result, from a scan stopped by the progress check, gets the aborted
            // wording.
            if (GenerateCursor & Success)
            {
                if (Result)
                {
                    if (FGenerateExecutionPlan)
                    {
                        AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                        AddToPlan(edbstring.Units.edbstring.FormatString("%s row(s) returned in %s secs", new string[] {edbstring.Units.edbstring.IntToString(AffectedRowCount), edbstring.Units.edbstring.FloatToString(ElapsedTime / 1000d)}), true);
                        AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                        AddToPlan("", true);
                    }
                }
                else
                {
                    if (FGenerateExecutionPlan)
                    {
                        AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                        AddToPlan(edbstring.Units.edbstring.FormatString("The execution was aborted, %s row(s) returned in %s secs", new string[] {edbstring.Units.edbstring.IntToString(AffectedRowCount), edbstring.Units.edbstring.FloatToString(ElapsedTime / 1000d)}), true);
                        AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
                        AddToPlan("", true);
                    }
                }
            }
            return Result;
        }

        #endregion Public Declarations

        /// <summary>
        /// Forces the static constructor of the edblocal unit class to run before this class is
        /// used.
        /// </summary>
        static TEDBQueryManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }
    }
}
