/*
 * Runs joined query rows and filter expressions over local cursors. TEDBCursorValue opens a cursor
 * for a table token and steps through rows whose Status is zero. It also drives the join list held
 * in argument 2 of that token: inner joins advance one after another like an odometer, and left
 * outer joins stay alive when the joined side has no row. TEDBExprFilter turns a filter
 * expression's token tree into a row bitmap, using index navigators for tokens with a nonzero
 * OptimizeType and row-by-row evaluation otherwise. Per-row checks go through a
 * TEDBVirtualTableEvaluator whose CurrentRowValues is set just before each Evaluate call.
 * TEDBQueryFilter differs only in the expression class it creates, and it is the type that join
 * setup activates on joined cursors.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbcommon;
using edbconfig;
using edbcursor;
using edbexpr;
using edbrow;
using edbstring;
using edbvalue;

namespace edblocal
{
    /// <summary>
    /// Evaluator for filter expressions over one table. Column references are read from the row
    /// buffer in CurrentRowValues, and a column with no SourceToken resolves to the table manager's
    /// virtual table. TEDBExprFilter sets CurrentRowValues before every Evaluate call, so a result
    /// always reflects the row most recently handed in.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBVirtualTableEvaluator : TEDBDatabaseEvaluator
    {
        /// <summary>
        /// Set only by the two-argument constructor; the one-argument and parameterless
        /// constructors leave it null. GetTableRef reads it for every column token that has no
        /// SourceToken.
        /// </summary>
        internal TEDBVirtualTableManager FTableManager;
        /// <summary>
        /// Row buffer that GetRowValue indexes by token Position. It is replaced on each CheckRow
        /// or UpdateRow call and is not freed by this class.
        /// </summary>
        internal edbrow.TEDBRowValues FCurrentRowValues;

        /// <summary>
        /// Column references are answered directly from the current row buffer, with the token's
        /// Position used as the item index, so Position must fall inside that buffer. Every other
        /// token type is resolved by the base evaluator.
        /// </summary>
        protected internal override edbrow.TEDBRowValue GetRowValue(edbexpr.TEDBExprToken ColumnToken)
        {
            edbrow.TEDBRowValue Result = default(edbrow.TEDBRowValue);
            switch (ColumnToken.TokenType)
            {
                case edbexpr.TEDBTokenType.ttCOLUMNREF:
                    // The as cast yields null rather than throwing when the item is not a
                    // TEDBRowValue.
                    Result = FCurrentRowValues.Items[ColumnToken.Position] as edbrow.TEDBRowValue;
                    break;
                default:
                    Result = base.GetRowValue(ColumnToken);
                    break;
            }

            return Result;
        }

        /// <summary>
        /// A column token without a SourceToken belongs to the table being filtered, so the
        /// manager's own VirtualTable is returned. Qualified columns are left to the base class to
        /// resolve.
        /// </summary>
        protected internal override edbconfig.TEDBVirtualTable GetTableRef(edbexpr.TEDBExprToken ColumnToken)
        {
            edbconfig.TEDBVirtualTable Result = default(edbconfig.TEDBVirtualTable);
            if (ColumnToken.SourceToken == null)
            {
                Result = FTableManager.VirtualTable;
            }
            else
            {
                Result = base.GetTableRef(ColumnToken);
            }

            return Result;
        }


        /// <summary>
        /// Only this constructor binds a table manager; filters use it so that unqualified columns
        /// resolve against the cursor's table.
        /// </summary>
        public TEDBVirtualTableEvaluator(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBVirtualTableManager TableManagerToUse) : base(DatabaseManagerToUse)
        {
            FTableManager = TableManagerToUse;
        }
        [Browsable(false)]
        public TEDBVirtualTableManager TableManager
        {
            get
            {
                TEDBVirtualTableManager Result = FTableManager;
                return Result;
            }
        }

        /// <summary>
        /// Holds the row that column references read from. Assign it before evaluating any token
        /// tree that contains ttCOLUMNREF tokens.
        /// </summary>
        [Browsable(false)]
        public edbrow.TEDBRowValues CurrentRowValues
        {
            get
            {
                edbrow.TEDBRowValues Result = FCurrentRowValues;
                return Result;
            }

            set
            {
                FCurrentRowValues = value;
            }
        }

        /// <summary>
        /// Forces the class constructor of edblocal.Units.edblocal to run before this type is first
        /// used.
        /// </summary>
        static TEDBVirtualTableEvaluator()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }


        /// <summary>
        /// Each instance records the TEDBVirtualTableEvaluator type handle and takes
        /// TEDBDatabaseEvaluator.lx.aeh as FClassParent. Its sp overloads construct evaluators
        /// through the matching constructor and return them typed as object, so callers must cast
        /// the result.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class mu: TEDBDatabaseEvaluator.lx
        {
            /// <summary>
            /// Shared instance created when this nested class is first initialised.
            /// </summary>
            public static mu afe = new mu();
            public mu()
            {
                {
                    FInstanceTypeHandle = typeof(TEDBVirtualTableEvaluator).TypeHandle;
                    FClassParent = TEDBDatabaseEvaluator.lx.aeh;
                }
            }


            /// <summary>
            /// Makes the evaluator's own class constructor run before this nested class is used.
            /// </summary>
            static mu()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBVirtualTableEvaluator).TypeHandle);
            }


            /// <summary>
            /// Only this overload yields an evaluator that has a table manager; the other two leave
            /// FTableManager null.
            /// </summary>
            public virtual object  sp(TEDBLocalDatabaseManager DatabaseManagerToUse, edblocal.TEDBVirtualTableManager TableManagerToUse)
            {
                object Result = default(object);
                Result = new TEDBVirtualTableEvaluator(DatabaseManagerToUse, TableManagerToUse);
                return Result;
            }

            public override object  sp(TEDBLocalDatabaseManager DatabaseManagerToUse)
            {
                object Result = default(object);
                Result = new TEDBVirtualTableEvaluator(DatabaseManagerToUse);
                return Result;
            }

            public override object  sp()
            {
                object Result = default(object);
                Result = new TEDBVirtualTableEvaluator();
                return Result;
            }
        }
        /// <summary>
        /// Leaves FTableManager null; GetTableRef then has no VirtualTable to return for
        /// unqualified columns.
        /// </summary>
        public TEDBVirtualTableEvaluator(TEDBLocalDatabaseManager DatabaseManagerToUse) : base(DatabaseManagerToUse)
        {
        }
        public TEDBVirtualTableEvaluator()
        {
        }
    }

    /// <summary>
    /// Joins one query table's cursor into a row iteration. The value refers to the current row's
    /// first cursor column, and the joins listed in argument 2 of the table token are kept
    /// positioned consistently with the current row. FirstRow, LastRow, NextRow and PriorRow each
    /// return true only when this cursor and every inner join are on a valid combination. A left
    /// outer join whose joined side is empty still counts as valid.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBCursorValue : edbvalue.TEDBReferencedValue
    {
        /// <summary>
        /// Manager supplied by the caller. It gives session access and is reused for the cursor
        /// when the token names no separate database.
        /// </summary>
        internal TEDBLocalDatabaseManager FDatabaseManager;
        /// <summary>
        /// Table token. ArgumentTokens[2] is the join list; each join's TargetToken.Value is the
        /// TEDBCursorValue of the joined table, and its FilterObject is the join condition.
        /// </summary>
        internal edbexpr.TEDBExprToken FToken;
        /// <summary>
        /// Manager the cursor was opened on, either a newly opened database or FDatabaseManager
        /// itself. Dispose and a failed Open close it and set it back to null.
        /// </summary>
        internal TEDBLocalDatabaseManager FCursorDatabaseManager;
        /// <summary>
        /// Created by the first Open call; later Open calls refresh it instead of reopening it.
        /// </summary>
        internal TEDBLocalCursor FCursor;
        /// <summary>
        /// Row buffer that the cursor fills on every move. ValueReference points into it, so this
        /// value follows the cursor's current row.
        /// </summary>
        internal TEDBLocalCursorRow FActiveRow;

        /// <summary>
        /// Positions one joined cursor on its first row for the current outer row. Every join
        /// except a cross join first activates its TEDBQueryFilter, so FirstRow only sees rows that
        /// pass the join condition. FirstRow also initialises that cursor's own nested joins. When
        /// no row is found, a left outer join still returns true so the outer row is kept. For
        /// example, a left outer join with no matching rows gives FirstRow false and a Result of
        /// true.
        /// </summary>
        internal bool InitializeJoin(edbexpr.TEDBExprToken Token)
        {
            bool Result = default(bool);
            TEDBCursorValue CursorValue = Token.TargetToken.Value as TEDBCursorValue;
            switch (Token.TokenOperator)
            {
                case edbexpr.TEDBTokenOperator.toCROSSJOIN:
                    break;
                default:
                    CursorValue.Cursor.ActivateFilter(Token.FilterObject as TEDBQueryFilter);
                    break;
            }

            Result = CursorValue.FirstRow();
            if (!Result)
            {
                switch (Token.TokenOperator)
                {
                    case edbexpr.TEDBTokenOperator.toLEFTOUTERJOIN:
                        Result = true;
                        break;
                    default:
                        break;
                }
            }

            return Result;
        }

        /// <summary>
        /// Walks the join list in order and returns true only if every join found a row. With an
        /// empty list c starts at -1, the loop is skipped, and the result is true.
        /// </summary>
        internal bool InitializeJoins()
        {
            bool Result = default(bool);
            int i = 0;
            int c = 0;
            Result = true;
            TEDBExprToken JoinToken = FToken.ArgumentTokens[2];
            int FirstJoin = 0;
            c = JoinToken.NumArguments - 1;
            i = FirstJoin;
            if (c >= i)
            {
                // Turns the inclusive last index into the exclusive bound that the do-while tests.
                // With 3 joins, c goes from 2 to 3 and i takes the values 0, 1 and 2.
                ++c;
                do
                {
                    // Once a join has failed, later joins are not scored.
                    if (Result)
                    {
                        Result = InitializeJoin(JoinToken.ArgumentTokens[i]);
                    }
                    else
                    {
                        // Later joins are still given their filters and moved to their first rows
                        // after an earlier join has failed, so none of them stays on a row that
                        // belonged to the previous outer row.
                        TEDBCursorValue CursorValue = JoinToken.ArgumentTokens[i].TargetToken.Value as TEDBCursorValue;
                        switch (JoinToken.ArgumentTokens[i].TokenOperator)
                        {
                            case edbexpr.TEDBTokenOperator.toCROSSJOIN:
                                break;
                            default:
                                CursorValue.Cursor.ActivateFilter(JoinToken.ArgumentTokens[i].FilterObject as TEDBQueryFilter);
                                break;
                        }

                        CursorValue.FirstRow();
                    }

                    ++i;
                }
                while (i != c);
            }

            return Result;
        }

        /// <summary>
        /// Same repositioning as InitializeJoins but unconditional and without a result. Used when
        /// this cursor has no row, so that every joined cursor is still reset.
        /// </summary>
        internal void InitializeAllJoins()
        {
            int i = 0;
            int c = 0;
            TEDBExprToken JoinToken = FToken.ArgumentTokens[2];
            int FirstJoin = 0;
            c = JoinToken.NumArguments - 1;
            i = FirstJoin;
            if (c >= i)
            {
                ++c;
                do
                {
                    TEDBCursorValue CursorValue = JoinToken.ArgumentTokens[i].TargetToken.Value as TEDBCursorValue;
                    switch (JoinToken.ArgumentTokens[i].TokenOperator)
                    {
                        case edbexpr.TEDBTokenOperator.toCROSSJOIN:
                            break;
                        default:
                            CursorValue.Cursor.ActivateFilter(JoinToken.ArgumentTokens[i].FilterObject as TEDBQueryFilter);
                            break;
                    }

                    CursorValue.FirstRow();
                    ++i;
                }
                while (i != c);
            }
        }

        /// <summary>
        /// Advances the join combination like an odometer, starting at position JoinPos and moving
        /// left. Joins A (0) and B (1), called with 1: if B.NextRow fails, PriorJoinNextRow(0)
        /// tries A.NextRow; if that succeeds, B restarts with FirstRow under A's new row. A
        /// negative JoinPos means every join is exhausted, and the caller must then advance this
        /// cursor.
        /// </summary>
        internal bool PriorJoinNextRow(int JoinPos)
        {
            bool Result = default(bool);
            if (JoinPos >= 0)
            {
                edbexpr.TEDBExprToken JoinToken = FToken.ArgumentTokens[2].ArgumentTokens[JoinPos];
                TEDBCursorValue CursorValue = JoinToken.TargetToken.Value as TEDBCursorValue;
                Result = CursorValue.NextRow();
                if (!Result)
                {
                    Result = PriorJoinNextRow(JoinPos - 1);
                    if (Result)
                    {
                        // Rewinding the later join after an earlier one has advanced makes it
                        // start again for the new combination. A left outer join that finds
                        // nothing here still counts as a valid step.
                        Result = CursorValue.FirstRow();
                        if (!Result)
                        {
                            switch (JoinToken.TokenOperator)
                            {
                                case edbexpr.TEDBTokenOperator.toLEFTOUTERJOIN:
                                    Result = true;
                                    break;
                                default:
                                    break;
                            }
                        }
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
        /// Mirror of PriorJoinNextRow for backward movement: PriorRow is tried first, and a join
        /// that is rewound after an earlier join has stepped back goes to LastRow.
        /// </summary>
        internal bool PriorJoinPriorRow(int JoinPos)
        {
            bool Result = default(bool);
            if (JoinPos >= 0)
            {
                edbexpr.TEDBExprToken JoinToken = FToken.ArgumentTokens[2].ArgumentTokens[JoinPos];
                TEDBCursorValue CursorValue = JoinToken.TargetToken.Value as TEDBCursorValue;
                Result = CursorValue.PriorRow();
                if (!Result)
                {
                    Result = PriorJoinPriorRow(JoinPos - 1);
                    if (Result)
                    {
                        Result = CursorValue.LastRow();
                        if (!Result)
                        {
                            switch (JoinToken.TokenOperator)
                            {
                                case edbexpr.TEDBTokenOperator.toLEFTOUTERJOIN:
                                    Result = true;
                                    break;
                                default:
                                    break;
                            }
                        }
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
        /// Moves to the first row and then skips forward past rows with a nonzero Status. On
        /// return, FActiveRow either holds a row whose Status is zero or the cursor is at EoF.
        /// </summary>
        internal void GetFirstRow()
        {
            TEDBLocalCursor Cursor = FCursor;
            Cursor.First();
            Cursor.GetCurrentRow(FActiveRow, false);
            while (FActiveRow.Status != 0 && !Cursor.EoF)
            {
                Cursor.Next();
                Cursor.GetCurrentRow(FActiveRow, false);
            }
        }

        /// <summary>
        /// Mirror of GetFirstRow: starts at the last row and skips backward past rows with a
        /// nonzero Status until BoF.
        /// </summary>
        internal void GetLastRow()
        {
            TEDBLocalCursor Cursor = FCursor;
            Cursor.Last();
            Cursor.GetCurrentRow(FActiveRow, false);
            while (FActiveRow.Status != 0 && !Cursor.BoF)
            {
                Cursor.Prior();
                Cursor.GetCurrentRow(FActiveRow, false);
            }
        }

        /// <summary>
        /// The do-while always moves at least one row before checking Status, so the current row is
        /// never returned again.
        /// </summary>
        internal void GetNextRow()
        {
            TEDBLocalCursor Cursor = FCursor;
            do
            {
                Cursor.Next();
                Cursor.GetCurrentRow(FActiveRow, false);
            }
            while (FActiveRow.Status != 0 && !Cursor.EoF);
        }

        /// <summary>
        /// Backward counterpart of GetNextRow; it stops at the first row whose Status is zero or at
        /// BoF.
        /// </summary>
        internal void GetPriorRow()
        {
            TEDBLocalCursor Cursor = FCursor;
            do
            {
                Cursor.Prior();
                Cursor.GetCurrentRow(FActiveRow, false);
            }
            while (FActiveRow.Status != 0 && !Cursor.BoF);
        }


        /// <summary>
        /// Only stores its arguments; no cursor exists until Open is called.
        /// </summary>
        public TEDBCursorValue(TEDBLocalDatabaseManager DatabaseManagerToUse, edbexpr.TEDBExprToken TableToken)
        {
            FDatabaseManager = DatabaseManagerToUse;
            FToken = TableToken;
        }
        /// <summary>
        /// Frees the row buffer and the cursor before closing the manager they were opened on. That
        /// manager is closed whether it was opened separately or is FDatabaseManager reused. The
        /// Disposed_ flag makes repeated calls do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                // FreeAndNil takes a ref object, so the field goes through an object local and is
                // cast back; casting null with as gives null.
                object FActiveRowLocal = FActiveRow;
                edbcommon.Units.edbcommon.FreeAndNil(ref FActiveRowLocal);
                FActiveRow = FActiveRowLocal as TEDBLocalCursorRow;
                object FCursorLocal = FCursor;
                edbcommon.Units.edbcommon.FreeAndNil(ref FCursorLocal);
                FCursor = FCursorLocal as TEDBLocalCursor;
                // Still null when Open was never called or failed, so no Close happens in that
                // case.
                if (FCursorDatabaseManager != null)
                {
                    FCursorDatabaseManager.Close(false);
                    FCursorDatabaseManager = null;
                }

                base.Dispose();
                Disposed_ = true;
            }
        }
        [Browsable(false)]
        public TEDBLocalDatabaseManager DatabaseManager
        {
            get
            {
                TEDBLocalDatabaseManager Result = FDatabaseManager;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBLocalDatabaseManager CursorDatabaseManager
        {
            get
            {
                TEDBLocalDatabaseManager Result = FCursorDatabaseManager;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBLocalCursor Cursor
        {
            get
            {
                TEDBLocalCursor Result = FCursor;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBLocalCursorRow ActiveRow
        {
            get
            {
                TEDBLocalCursorRow Result = FActiveRow;
                return Result;
            }
        }

        /// <summary>
        /// The first call opens the database and the query table, creates the row buffer and binds
        /// ValueReference. Later calls only refresh the cursor. Both paths end on the first row
        /// without skipping rows by Status or initialising joins; FirstRow does that.
        /// </summary>
        public void Open()
        {
            if (FCursor == null)
            {
                // The result of akv on the token's DatabaseName decides between opening a separate
                // database through the session and reusing FDatabaseManager. Either way the
                // manager is taken with a shared lock and stored in FCursorDatabaseManager, so
                // Dispose closes it again.
                if (Borland.Delphi.Units.System.akv(FToken.DatabaseName, "") != 0)
                {
                    FCursorDatabaseManager = FDatabaseManager.SessionManager.OpenDatabase(FToken.DatabaseName, edbconfig.TEDBLockType.ltShared) as TEDBLocalDatabaseManager;
                }
                else
                {
                    FCursorDatabaseManager = FDatabaseManager;
                    FCursorDatabaseManager.Open(edbconfig.TEDBLockType.ltShared);
                }

                try
                {
                    FCursor = FCursorDatabaseManager.OpenQueryTable(FToken.SourceName, FToken.Name, false) as TEDBLocalCursor;
                    FActiveRow = FCursor.CreateRow() as TEDBLocalCursorRow;
                    // Points this value at the active row's item for the first cursor column's
                    // source position. This needs at least one cursor column.
                    ValueReference = FActiveRow.Values.Items[FCursor.CursorColumns[0].SourceColumn.Position];
                }
                catch (Exception Error)
                {
                    // The thrown object, unwrapped when it is a RuntimeWrappedException, is stored
                    // in ahy. The manager is then closed and cleared before the original exception
                    // is rethrown.
                    object E = Error is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) Error).WrappedException : Error;
                    Borland.Delphi.Units.System.ahy = E;
                    FCursorDatabaseManager.Close(false);
                    FCursorDatabaseManager = null;
                    throw;
                }
            }
            else
            {
                FCursor.Refresh();
            }

            TEDBLocalCursor LocalCursor = FCursor;
            LocalCursor.First();
            LocalCursor.GetCurrentRow(FActiveRow, false);
        }

        /// <summary>
        /// Finds the first row whose Status is zero and whose joins all initialise, skipping outer
        /// rows for which some join fails. When the table has no such row, the result is false.
        /// Joins are reset in that case unless FToken is the first argument of its UpperToken;
        /// LastRow and RefreshRow reset them without that check.
        /// </summary>
        public bool FirstRow()
        {
            bool Result = default(bool);
            TEDBLocalCursor Cursor = FCursor;
            GetFirstRow();
            if (Cursor.EoF)
            {
                Result = false;
                if (!object.Equals(FToken, FToken.UpperToken.ArgumentTokens[0]))
                {
                    InitializeAllJoins();
                }
            }
            else
            {
                Result = true;
                // For each candidate row, the joins are tried and the cursor advances on failure.
                // If EoF is reached this way, the result stays false from the last failed attempt.
                // For example, with rows r1 and r2 where only r2's joins succeed, the call ends on
                // r2 and returns true.
                if (FToken.ArgumentTokens[2].NumArguments > 0)
                {
                    while (!Cursor.EoF)
                    {
                        Result = InitializeJoins();
                        if (!Result)
                        {
                            GetNextRow();
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Backward counterpart of FirstRow. It starts from the last row whose Status is zero and
        /// steps back past rows whose joins fail; if BoF is reached, it returns false.
        /// </summary>
        public bool LastRow()
        {
            bool Result = default(bool);
            TEDBLocalCursor Cursor = FCursor;
            GetLastRow();
            if (Cursor.BoF)
            {
                Result = false;
                InitializeAllJoins();
            }
            else
            {
                Result = true;
                if (FToken.ArgumentTokens[2].NumArguments > 0)
                {
                    while (!Cursor.BoF)
                    {
                        Result = InitializeJoins();
                        if (!Result)
                        {
                            GetPriorRow();
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// With joins, the remaining join combinations for the current row are used up before this
        /// cursor moves. The cursor then advances to the next row whose joins all initialise.
        /// Without joins, the result is simply whether a row whose Status is zero remains before
        /// EoF.
        /// </summary>
        public bool NextRow()
        {
            bool Result = default(bool);
            TEDBLocalCursor Cursor = FCursor;
            edbexpr.TEDBExprToken JoinToken = FToken.ArgumentTokens[2];
            if (JoinToken.NumArguments > 0)
            {
                Result = PriorJoinNextRow(JoinToken.NumArguments - 1);
                if (!Result)
                {
                    // If this move lands on EoF, the loop is skipped and the false from
                    // PriorJoinNextRow is returned.
                    GetNextRow();
                    while (!Cursor.EoF)
                    {
                        Result = InitializeJoins();
                        if (Result)
                        {
                            break;
                        }

                        GetNextRow();
                    }
                }
            }
            else
            {
                GetNextRow();
                Result = Cursor.EoF == false;
            }

            return Result;
        }

        /// <summary>
        /// Backward counterpart of NextRow. PriorJoinPriorRow steps the joins back first, and only
        /// when they are exhausted does this cursor move to an earlier row whose joins initialise.
        /// </summary>
        public bool PriorRow()
        {
            bool Result = default(bool);
            TEDBLocalCursor Cursor = FCursor;
            edbexpr.TEDBExprToken JoinToken = FToken.ArgumentTokens[2];
            if (JoinToken.NumArguments > 0)
            {
                Result = PriorJoinPriorRow(JoinToken.NumArguments - 1);
                if (!Result)
                {
                    GetPriorRow();
                    while (!Cursor.BoF)
                    {
                        Result = InitializeJoins();
                        if (Result)
                        {
                            break;
                        }

                        GetPriorRow();
                    }
                }
            }
            else
            {
                GetPriorRow();
                Result = Cursor.BoF == false;
            }

            return Result;
        }

        /// <summary>
        /// Rereads the current row without moving the cursor; that row's Status is not checked
        /// here. If the row's joins now fail, the cursor moves forward to the next row whose joins
        /// succeed. At EoF it returns false and resets every join.
        /// </summary>
        public bool RefreshRow()
        {
            bool Result = default(bool);
            TEDBLocalCursor Cursor = FCursor;
            Cursor.GetCurrentRow(FActiveRow, false);
            if (Cursor.EoF)
            {
                Result = false;
                InitializeAllJoins();
            }
            else
            {
                Result = true;
                if (FToken.ArgumentTokens[2].NumArguments > 0)
                {
                    while (!Cursor.EoF)
                    {
                        Result = InitializeJoins();
                        if (!Result)
                        {
                            GetNextRow();
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Forces the class constructor of edblocal.Units.edblocal to run before this type is first
        /// used.
        /// </summary>
        static TEDBCursorValue()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBCursorValue()
        {
        }


        /// <summary>
        /// Records the TEDBCursorValue type handle with TEDBReferencedValue.km.acv as FClassParent.
        /// Its sp overloads construct cursor values and return them as object.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class mv: edbvalue.TEDBReferencedValue.km
        {
            public static mv aff = new mv();
            public mv()
            {
                {
                    FInstanceTypeHandle = typeof(TEDBCursorValue).TypeHandle;
                    FClassParent = edbvalue.TEDBReferencedValue.km.acv;
                }
            }


            /// <summary>
            /// Makes TEDBCursorValue's class constructor run before this nested class is used.
            /// </summary>
            static mv()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorValue).TypeHandle);
            }


            public override object  sp(TEDBLocalDatabaseManager DatabaseManagerToUse, edbexpr.TEDBExprToken TableToken)
            {
                object Result = default(object);
                Result = new TEDBCursorValue(DatabaseManagerToUse, TableToken);
                return Result;
            }

            public override object  sp()
            {
                object Result = default(object);
                Result = new TEDBCursorValue();
                return Result;
            }
        }
    }

    /// <summary>
    /// Filter used for join conditions; InitializeJoin casts each join's FilterObject to this type.
    /// It changes only the expression class it creates, and all bitmap and row logic comes from
    /// TEDBExprFilter.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBQueryFilter : TEDBExprFilter
    {
        /// <summary>
        /// Called from the TEDBExprFilter constructor through virtual dispatch, so it runs before
        /// this class's constructor body. It can rely only on Cursor, which the base constructor
        /// has already set.
        /// </summary>
        protected internal override TEDBFilterExpr CreateExpression()
        {
            TEDBFilterExpr Result = default(TEDBFilterExpr);
            Result = new TEDBQueryFilterExpr(this);
            Result.Catalog = Cursor.TableManager.DatabaseManager.Catalog;
            return Result;
        }


        static TEDBQueryFilter()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// All setup, including expression creation, happens in the TEDBExprFilter constructor.
        /// </summary>
        public TEDBQueryFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
        {
        }
        public TEDBQueryFilter()
        {
        }

        /// <summary>
        /// Records the TEDBQueryFilter type handle with TEDBExprFilter.mx.afh as FClassParent. Its
        /// sp overloads construct query filters and return them as object.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class mw: TEDBExprFilter.mx
        {
            public static mw afg = new mw();
            public mw()
            {
                {
                    FInstanceTypeHandle = typeof(TEDBQueryFilter).TypeHandle;
                    FClassParent = TEDBExprFilter.mx.afh;
                }
            }


            /// <summary>
            /// Makes TEDBQueryFilter's class constructor run before this nested class is used.
            /// </summary>
            static mw()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryFilter).TypeHandle);
            }


            public override object  sp(TEDBLocalCursor OwnerCursor)
            {
                object Result = default(object);
                Result = new TEDBQueryFilter(OwnerCursor);
                return Result;
            }

            public override object  sp()
            {
                object Result = default(object);
                Result = new TEDBQueryFilter();
                return Result;
            }
        }
    }

    /// <summary>
    /// Filter driven by a parsed expression. Update narrows the filter bitmap by walking the token
    /// tree and using index navigators where a token is optimisable. CheckRow and UpdateRow
    /// evaluate the whole expression against one row's values.
    /// </summary>
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBExprFilter : TEDBLocalFilter
    {
        /// <summary>
        /// Owned expression, created in the constructor and freed in Dispose. Its Tokens root holds
        /// the boolean result after each evaluation.
        /// </summary>
        internal TEDBFilterExpr FExpr;
        /// <summary>
        /// Owned evaluator bound to the cursor's table manager, so unqualified columns resolve to
        /// the filtered table.
        /// </summary>
        internal TEDBVirtualTableEvaluator FEvaluator;

        /// <summary>
        /// Recursively narrows Bitmap to the rows that satisfy Token. On entry, Bitmap holds the
        /// candidate rows, and an empty bitmap is left untouched. UpperOperator is the parent
        /// token's operator; it tells the constant case and the row-by-row builders whether they
        /// sit under an AND.
        /// </summary>
        internal void Evaluate(edbcommon.TEDBBitmap Bitmap, edbexpr.TEDBExprToken Token, edbexpr.TEDBTokenOperator UpperOperator)
        {
            if (Bitmap.BitCount != 0)
            {
                edbcommon.TEDBBitmap LeftBitmap = default(edbcommon.TEDBBitmap);
                edbcommon.TEDBBitmap RightBitmap = default(edbcommon.TEDBBitmap);
                int i = 0;
                int c = 0;
                edbstring.TEDBWordList WordList = default(edbstring.TEDBWordList);
                edbconfig.TEDBIndex Index = default(edbconfig.TEDBIndex);
                TEDBFilterIndexNavigator Navigator = default(TEDBFilterIndexNavigator);
                // UPPER or LOWER function tokens are answered from an index on the wrapped column.
                // The navigator is used without a null check, so such an index must exist whenever
                // this branch is reached.
                if (Token.TokenType == edbexpr.TEDBTokenType.ttFUNCREF && (Token.TokenOperator == edbexpr.TEDBTokenOperator.toUPPER || Token.TokenOperator == edbexpr.TEDBTokenOperator.toLOWER))
                {
                    Navigator = GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                    Navigator.BuildOptimizedBitmap(Bitmap, Token);
                }
                else if (!edbexpr.Units.edbexpr.ContainsColumns(Token))
                {
                    FEvaluator.Evaluate(Token);
                    if (!Token.Value.AsBoolean)
                    {
                        Bitmap.ClearBits();
                    }
                    else if (UpperOperator != edbexpr.TEDBTokenOperator.toAND)
                    {
                        Bitmap.SetBits();
                        RowsetNavigator.BuildNonDeletedBitmap(Bitmap);
                    }
                }
                else
                {
                    FEvaluator.GetValue(Token);
                    switch (Token.TokenType)
                    {
                        case edbexpr.TEDBTokenType.ttBINARY:
                            switch (Token.TokenOperator)
                            {
                                case edbexpr.TEDBTokenOperator.toAND:
                                    // Each side runs on what the previous step kept. Left starts
                                    // from Bitmap, and right starts from left's result, with an
                                    // AND after each step. For example, Bitmap {1,2,3,4} with left
                                    // keeping {1,2,3} and right matching {2,3,4} leaves {2,3}.
                                    if (Token.OptimizeType != 0)
                                    {
                                        LeftBitmap = new edbcommon.TEDBBitmap();
                                        // Nested try/finally blocks free both temporary bitmaps
                                        // even when a subtree evaluation throws.
                                        try
                                        {
                                            RightBitmap = new edbcommon.TEDBBitmap();
                                            try
                                            {
                                                LeftBitmap.Assign(Bitmap);
                                                Evaluate(LeftBitmap, Token.LeftToken, Token.TokenOperator);
                                                LeftBitmap.AndBits(Bitmap);
                                                RightBitmap.Assign(LeftBitmap);
                                                Evaluate(RightBitmap, Token.RightToken, Token.TokenOperator);
                                                RightBitmap.AndBits(LeftBitmap);
                                                Bitmap.Assign(RightBitmap);
                                            }
                                            finally
                                            {
                                                RightBitmap.Free();
                                            }

                                        }
                                        finally
                                        {
                                            LeftBitmap.Free();
                                        }

                                    }
                                    else
                                    {
                                        // Without an optimisation the whole AND is handed to the
                                        // rowset navigator, which evaluates rows through
                                        // FEvaluator.
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toOR:
                                    // The left subtree narrows a copy of Bitmap. The right subtree
                                    // runs on a bitmap that copies left and then has SetBits
                                    // applied, so it does not start from left's result. The two
                                    // results are combined with OrBits and copied back into
                                    // Bitmap.
                                    if (Token.OptimizeType != 0)
                                    {
                                        LeftBitmap = new edbcommon.TEDBBitmap();
                                        try
                                        {
                                            RightBitmap = new edbcommon.TEDBBitmap();
                                            try
                                            {
                                                LeftBitmap.Assign(Bitmap);
                                                Evaluate(LeftBitmap, Token.LeftToken, Token.TokenOperator);
                                                RightBitmap.Assign(LeftBitmap);
                                                RightBitmap.SetBits();
                                                Evaluate(RightBitmap, Token.RightToken, Token.TokenOperator);
                                                RightBitmap.OrBits(LeftBitmap);
                                                Bitmap.Assign(RightBitmap);
                                            }
                                            finally
                                            {
                                                RightBitmap.Free();
                                            }

                                        }
                                        finally
                                        {
                                            LeftBitmap.Free();
                                        }

                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toEQ:
                                case edbexpr.TEDBTokenOperator.toGT:
                                case edbexpr.TEDBTokenOperator.toGE:
                                case edbexpr.TEDBTokenOperator.toLE:
                                case edbexpr.TEDBTokenOperator.toLT:
                                case edbexpr.TEDBTokenOperator.toNE:
                                    // The right-hand operand is evaluated first so that its value
                                    // is ready on the token when the index navigator for the
                                    // left-hand column builds the bitmap.
                                    if (Token.OptimizeType != 0)
                                    {
                                        FEvaluator.Evaluate(Token.RightToken);
                                        Navigator = GetIndexNavigatorForColumn(Token.LeftToken.ID, Token.LeftToken.Collation, false);
                                        Navigator.BuildOptimizedBitmap(Bitmap, Token);
                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                default:
                                    break;
                            }

                            break;
                        case edbexpr.TEDBTokenType.ttEXTBINARY:
                            switch (Token.TokenOperator)
                            {
                                case edbexpr.TEDBTokenOperator.toISNULL:
                                case edbexpr.TEDBTokenOperator.toISNOTNULL:
                                    // Argument 1 is evaluated before the navigator for the column
                                    // in argument 0 reads it.
                                    if (Token.OptimizeType != 0)
                                    {
                                        FEvaluator.Evaluate(Token.ArgumentTokens[1]);
                                        Navigator = GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                                        Navigator.BuildOptimizedBitmap(Bitmap, Token);
                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toLIKE:
                                case edbexpr.TEDBTokenOperator.toNOTLIKE:
                                    // The pattern in argument 1, and the optional argument 2 when
                                    // there are three arguments, are evaluated first. Even when
                                    // optimised, this uses the index navigator's
                                    // BuildUnoptimizedBitmap rather than its optimised builder.
                                    if (Token.OptimizeType != 0)
                                    {
                                        FEvaluator.Evaluate(Token.ArgumentTokens[1]);
                                        if (Token.NumArguments == 3)
                                        {
                                            FEvaluator.Evaluate(Token.ArgumentTokens[2]);
                                        }

                                        Navigator = GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                                        Navigator.BuildUnoptimizedBitmap(Bitmap, Token);
                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toBETWEEN:
                                case edbexpr.TEDBTokenOperator.toNOTBETWEEN:
                                    if (Token.OptimizeType != 0)
                                    {
                                        FEvaluator.Evaluate(Token.ArgumentTokens[1]);
                                        FEvaluator.Evaluate(Token.ArgumentTokens[2]);
                                        Navigator = GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                                        Navigator.BuildOptimizedBitmap(Bitmap, Token);
                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toIN:
                                case edbexpr.TEDBTokenOperator.toNOTIN:
                                    // Every list value from argument 1 onward is evaluated, and
                                    // the column is argument 0. If the token has only the column,
                                    // c equals 0, which is less than 1, so the loop is skipped. IN
                                    // uses the navigator's optimised builder, while NOT IN uses
                                    // its unoptimised one.
                                    if (Token.OptimizeType != 0)
                                    {
                                        int FirstArgument = 1;
                                        c = Token.NumArguments - 1;
                                        i = FirstArgument;
                                        if (c >= i)
                                        {
                                            ++c;
                                            do
                                            {
                                                FEvaluator.Evaluate(Token.ArgumentTokens[i]);
                                                ++i;
                                            }
                                            while (i != c);
                                        }

                                        Navigator = GetIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                                        if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toIN)
                                        {
                                            Navigator.BuildOptimizedBitmap(Bitmap, Token);
                                        }
                                        else
                                        {
                                            Navigator.BuildUnoptimizedBitmap(Bitmap, Token);
                                        }

                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                                case edbexpr.TEDBTokenOperator.toCONTAINS:
                                case edbexpr.TEDBTokenOperator.toNOTCONTAINS:
                                    // The text index navigator is fetched before argument 1 is
                                    // evaluated, because its active index turns the search string
                                    // into the word list. Word lists containing wildcard words go
                                    // to the unoptimised contains builder.
                                    if (Token.OptimizeType != 0)
                                    {
                                        Navigator = GetTextIndexNavigatorForColumn(Token.ArgumentTokens[0].ID, Token.ArgumentTokens[0].Collation, false);
                                        FEvaluator.Evaluate(Token.ArgumentTokens[1]);
                                        Index = Navigator.IndexManager.ActiveIndex;
                                        WordList = Index.BuildWordList(Token.ArgumentTokens[1].Value.AsString, true);
                                        try
                                        {
                                            if (!WordList.ContainsWildcardWords())
                                            {
                                                Navigator.BuildOptimizedContainsBitmap(Bitmap, Token, WordList);
                                            }
                                            else
                                            {
                                                Navigator.BuildUnoptimizedContainsBitmap(Bitmap, Token, WordList);
                                            }

                                            // NOT CONTAINS builds the matching set and then
                                            // inverts it. The inverted bitmap is passed through
                                            // BuildNonDeletedBitmap.
                                            if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toNOTCONTAINS)
                                            {
                                                Bitmap.NotBits();
                                                RowsetNavigator.BuildNonDeletedBitmap(Bitmap);
                                            }
                                        }
                                        finally
                                        {
                                            // FreeAndNil takes a ref object, so the word list goes
                                            // through an object local; the finally block releases
                                            // it even if a builder throws.
                                            object WordListObject = WordList;
                                            edbcommon.Units.edbcommon.FreeAndNil(ref WordListObject);
                                            WordList = WordListObject as edbstring.TEDBWordList;
                                        }
                                    }
                                    else
                                    {
                                        RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                                    }

                                    break;
                            }

                            // Extended operators not listed above leave Bitmap unchanged.
                            break;
                        // Function references other than UPPER and LOWER always go through
                        // row-by-row evaluation. Any other token type leaves Bitmap unchanged.
                        case edbexpr.TEDBTokenType.ttFUNCREF:
                            RowsetNavigator.BuildUnoptimizedBitmap(Bitmap, UpperOperator, Token, FEvaluator);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Binds the evaluator to the expression's token tree before any Update, CheckRow or
        /// UpdateRow evaluation.
        /// </summary>
        protected internal override void Prepare()
        {
            FEvaluator.Initialize(FExpr.Tokens);
        }

        /// <summary>
        /// Resets the evaluator's state on the tokens only when the expression owns them; Dispose
        /// calls this before freeing either object.
        /// </summary>
        protected internal override void UnPrepare()
        {
            if (FExpr.OwnsTokens)
            {
                FEvaluator.Reset(FExpr.Tokens);
            }
        }

        protected internal override void Optimize()
        {
            FExpr.Optimize();
        }

        /// <summary>
        /// Virtual factory called from the constructor, so overrides run before any subclass
        /// constructor body. The catalog comes from the cursor's database manager.
        /// </summary>
        protected internal virtual TEDBFilterExpr CreateExpression()
        {
            TEDBFilterExpr Result = default(TEDBFilterExpr);
            Result = new TEDBFilterExpr(this);
            Result.Catalog = Cursor.TableManager.DatabaseManager.Catalog;
            return Result;
        }

        /// <summary>
        /// Asks the cursor's indexes for an index covering the column with the given collation; -1
        /// yields null. On success, the filter's navigator for that index number is returned with
        /// its IndexManager.IndexNumber set to it. The CONTAINS branch then reads
        /// IndexManager.ActiveIndex from the text variant.
        /// </summary>
        protected internal TEDBFilterIndexNavigator GetIndexNavigatorForColumn(int ColumnID, int Collation, [DefaultParameterValue(false)] bool AnyIndex)
        {
            TEDBFilterIndexNavigator Result = default(TEDBFilterIndexNavigator);
            int IndexNumber = 0;
            Result = null;
            IndexNumber = Cursor.Indexes.GetIndexNumberForColumn(ColumnID, Collation, AnyIndex);
            if (IndexNumber != -1)
            {
                Result = this[IndexNumber];
                Result.IndexManager.IndexNumber = IndexNumber;
            }

            return Result;
        }

        /// <summary>
        /// Same as GetIndexNavigatorForColumn but looks up a text index; it returns null when
        /// GetTextIndexNumberForColumn gives -1.
        /// </summary>
        protected internal TEDBFilterIndexNavigator GetTextIndexNavigatorForColumn(int ColumnID, int Collation, [DefaultParameterValue(false)] bool AnyIndex)
        {
            TEDBFilterIndexNavigator Result = default(TEDBFilterIndexNavigator);
            int IndexNumber = 0;
            Result = null;
            IndexNumber = Cursor.Indexes.GetTextIndexNumberForColumn(ColumnID, Collation, AnyIndex);
            if (IndexNumber != -1)
            {
                Result = this[IndexNumber];
                Result.IndexManager.IndexNumber = IndexNumber;
            }

            return Result;
        }


        /// <summary>
        /// The expression is created first and given the session's current user as its effective
        /// user. The evaluator is then built on the cursor's table manager and database manager.
        /// </summary>
        public TEDBExprFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
        {
            FExpr = CreateExpression();
            FExpr.EffectiveUser = Cursor.TableManager.DatabaseManager.SessionManager.CurrentUser;
            FEvaluator = new TEDBVirtualTableEvaluator(Cursor.TableManager.DatabaseManager, Cursor.TableManager);
        }
        /// <summary>
        /// UnPrepare runs while FEvaluator and FExpr still exist, because it uses both. The
        /// evaluator is then freed before the expression it was initialised on.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                UnPrepare();
                object FEvaluatorLocal = FEvaluator;
                edbcommon.Units.edbcommon.FreeAndNil(ref FEvaluatorLocal);
                FEvaluator = FEvaluatorLocal as TEDBVirtualTableEvaluator;
                object FExprLocal = FExpr;
                edbcommon.Units.edbcommon.FreeAndNil(ref FExprLocal);
                FExpr = FExprLocal as TEDBFilterExpr;
                base.Dispose();
                Disposed_ = true;
            }
        }
        [Browsable(false)]
        public TEDBFilterExpr Expr
        {
            get
            {
                TEDBFilterExpr Result = FExpr;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBVirtualTableEvaluator Evaluator
        {
            get
            {
                TEDBVirtualTableEvaluator Result = FEvaluator;
                return Result;
            }
        }

        /// <summary>
        /// Narrows the filter bitmap over the whole token tree. The caller's operator is passed
        /// down so that a constant root term behaves correctly under AND.
        /// </summary>
        public override void Update(edbexpr.TEDBTokenOperator UpperOperator)
        {
            Evaluate(FBitmap, FExpr.Tokens, UpperOperator);
        }

        /// <summary>
        /// The base check runs first, and the expression is evaluated only for rows that pass it.
        /// The boolean on the root token after evaluation is the result.
        /// </summary>
        public override bool CheckRow(edbrow.TEDBRowValues RowValues)
        {
            bool Result = default(bool);
            Result = base.CheckRow(RowValues);
            if (Result)
            {
                TEDBVirtualTableEvaluator Evaluator = FEvaluator;
                Evaluator.CurrentRowValues = RowValues;
                Evaluator.Evaluate(FExpr.Tokens);
                Result = FExpr.Tokens.Value.AsBoolean;
            }

            return Result;
        }

        /// <summary>
        /// After the base update, the row is evaluated again. A false result clears its bit, and a
        /// true result leaves the bit as the base update left it.
        /// </summary>
        public override void UpdateRow(int RowNumber, edbrow.TEDBRowValues RowValues)
        {
            base.UpdateRow(RowNumber, RowValues);
            TEDBVirtualTableEvaluator Evaluator = FEvaluator;
            Evaluator.CurrentRowValues = RowValues;
            Evaluator.Evaluate(FExpr.Tokens);
            if (!FExpr.Tokens.Value.AsBoolean)
            {
                Bitmap.ClearBit(RowNumber);
            }
        }


        /// <summary>
        /// Forces the class constructor of edblocal.Units.edblocal to run before this type is first
        /// used.
        /// </summary>
        static TEDBExprFilter()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBExprFilter()
        {
        }

        /// <summary>
        /// Records the TEDBExprFilter type handle with TEDBLocalFilter.my.afi as FClassParent. Its
        /// sp overloads construct expression filters and return them as object.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class mx: TEDBLocalFilter.my
        {
            public static mx afh = new mx();
            public mx()
            {
                {
                    FInstanceTypeHandle = typeof(TEDBExprFilter).TypeHandle;
                    FClassParent = TEDBLocalFilter.my.afi;
                }
            }


            /// <summary>
            /// Makes TEDBExprFilter's class constructor run before this nested class is used.
            /// </summary>
            static mx()
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExprFilter).TypeHandle);
            }


            public override object  sp(TEDBLocalCursor OwnerCursor)
            {
                object Result = default(object);
                Result = new TEDBExprFilter(OwnerCursor);
                return Result;
            }

            public override object  sp()
            {
                object Result = default(object);
                Result = new TEDBExprFilter();
                return Result;
            }
        }
    }
}
