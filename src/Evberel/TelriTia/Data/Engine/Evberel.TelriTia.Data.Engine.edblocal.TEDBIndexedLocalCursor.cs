/*
 * Drives an indexed cursor over a local table by keeping one navigator per index and routing every
 * positioning call through the navigator of the active index. Each move follows one pattern:
 * refresh, ask the navigator to move, and if it reports that the data changed underneath, refresh
 * and try again. Once a move completes with no changes, RepositionRow maps the navigator's row
 * number onto the rowset. Most public moves then call ValidateFilteredPosition after the read lock
 * has been released. Range and sequence-range filters are kept per filter layer, in arrays indexed
 * by FFilterLayer - 1, and switching the active index drops the range filters of the current
 * layer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using static Borland.Delphi.Units.System;
using static Evberel.TelriTia.Data.Engine.Units.edbcommon;
using static Evberel.TelriTia.Data.Engine.Units.edblocal;
using static Evberel.TelriTia.Data.Engine.Units.edbmath;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBIndexedLocalCursor : TEDBLocalCursor
    {
        #region Fields

        /// <summary>
        /// Slot of the active index in FIndexNavigators and FKeyValues. The constructor sets it to
        /// -1, and the navigation methods index FIndexNavigators with it directly, so
        /// SetActiveIndex must give it a real index before any move.
        /// </summary>
        internal int FActiveIndex;

        /// <summary>
        /// One navigator per index, in the order of Indexes, so an index position is a slot.
        /// </summary>
        internal TEDBCursorIndexNavigator[] FIndexNavigators;

        #endregion

        #region Properties

        /// <summary>
        /// BOF, EOF and the row number all come from the active index's navigator, so their values
        /// change when SetActiveIndex switches to another index.
        /// </summary>
        protected internal override Boolean GetBOF()
        {
            Boolean Result;
            Result = FIndexNavigators[FActiveIndex].BoF;
            return Result;
        }

        protected internal override Boolean GetEOF()
        {
            Boolean Result;
            Result = FIndexNavigators[FActiveIndex].EoF;
            return Result;
        }

        protected internal override Int32 GetRowNumber()
        {
            Int32 Result;
            Result = FIndexNavigators[FActiveIndex].RowNumber;
            return Result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Steps forward one entry in the active index. If InternalRefresh reports a change, the
        /// active row is repositioned first so that the step starts from the current row.
        /// Positioned records that the navigator has already moved. While it is false, a change
        /// reported by the step refreshes and retries the step. Once it is true, a change reported
        /// by RepositionRow only repeats RepositionRow, so the cursor never advances twice.
        /// </summary>
        protected internal override void InternalNext()
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean Positioned;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    if (InternalRefresh(false))
                        RepositionActiveRow();
                    Positioned = false;

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        if (!Positioned)
                        {
                            IndexNavigator.Next(ref FoundChanges);
                            if (!FoundChanges)
                                Positioned = true;
                        }
                        // A change from the step refreshes and loops to step again. Otherwise
                        // RepositionRow applies the navigator's row number to the rowset with
                        // direction value 1, and it may itself report changes that keep the loop
                        // running.
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 1, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                // Keeps the exception in Error and hands it to the session manager with a code
                // specific to this operation. If HandleException returns, the same exception is
                // rethrown unchanged.
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 212);
                throw;
            }
        }

        /// <summary>
        /// Mirror of InternalNext going backward. The same Positioned guard prevents a second step,
        /// and RepositionRow receives direction value 2 instead of 1.
        /// </summary>
        protected internal override void InternalPrior()
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean Positioned;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    if (InternalRefresh(false))
                        RepositionActiveRow();
                    Positioned = false;

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        if (!Positioned)
                        {
                            IndexNavigator.Prior(ref FoundChanges);
                            if (!FoundChanges)
                                Positioned = true;
                        }
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 2, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 213);
                throw;
            }
        }

        /// <summary>
        /// The read-ahead count is decided entirely by the active index's navigator, from the
        /// starting row, the direction and the upper limit.
        /// </summary>
        protected internal override Int32 GetReadAhead(Int32 StartingRowNumber, Int32 Direction, Int32 MaxReadAhead)
        {
            int Result;
            Result = FIndexNavigators[FActiveIndex].GetReadAhead(StartingRowNumber, Direction, MaxReadAhead);
            return Result;
        }

        /// <summary>
        /// Moves the active navigator onto the row the rowset navigator currently holds, by
        /// building that row's key for the active index and seeking it. With no current rowset row,
        /// no seek is made and the navigator's existing row number is reapplied. Unlike the public
        /// moves, it does not call InternalRefresh first and does not release a read lock. A change
        /// reported by GotoKey or RepositionRow refreshes or retries until a pass completes
        /// cleanly.
        /// </summary>
        protected internal override void RepositionActiveRow()
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            IndexNavigator = FIndexNavigators[FActiveIndex];

            FoundChanges = true;
            while (FoundChanges)
            {
                FoundChanges = false;
                if (FRowsetNavigator.Row != null)
                {
                    // The key built here is read back from FKeyValues at the active index's slot
                    // on the next line.
                    SetKeyValues(RowsetNavigator.RowValues, -1);
                    IndexNavigator.GotoKey((TEDBKeyValues)FKeyValues[FActiveIndex], ref FoundChanges);
                }
                if (FoundChanges)
                    InternalRefresh(false);
                else
                    RepositionRow(IndexNavigator.RowNumber, 0, ref FoundChanges);
            }
        }

        protected internal override Int32 GetActiveIndex()
        {
            int Result;
            Result = FActiveIndex;
            return Result;
        }

        /// <summary>
        /// Switches the active index. When Value equals the current index, only the refresh, the
        /// unlock and the validation happen. On a real change, the new index is recorded for the
        /// current filter layer in FActiveIndexes. The layer's three range filters are then
        /// unprepared, because SetRange prepared them for the old index, and the range filter is
        /// deactivated, so a range never carries over to another index.
        /// </summary>
        protected internal override void SetActiveIndex(Int32 Value)
        {
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    InternalRefresh(false);
                    if (Value != FActiveIndex)
                    {
                        base.SetActiveIndex(Value);
                        FActiveIndex = Value;
                        // Filter-layer arrays are indexed from FFilterLayer - 1, so layer 1 uses
                        // slot 0.
                        FActiveIndexes[FFilterLayer - 1] = FActiveIndex;
                        FRangeFilters[FFilterLayer - 1].UnPrepare();
                        FExprRangeFilters[FFilterLayer - 1].UnPrepare();
                        FBoundRangeFilters[FFilterLayer - 1].UnPrepare();
                        DeactivateFilter(FRangeFilters[FFilterLayer - 1].Handle);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 200);
                throw;
            }
            // Validation runs after the lock is released, with direction value 0, the value every
            // positioning by key or number in this class uses.
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// Range state is read from the current layer's bound range filter, not from the
        /// FRangeFilters entry that SetRange fills.
        /// </summary>
        protected internal override Boolean GetRangeInEffect()
        {
            Boolean Result;
            Result = FBoundRangeFilters[FFilterLayer - 1].Active;
            return Result;
        }

        protected internal override TEDBKeyValues GetRangeStartValues()
        {
            TEDBKeyValues Result;
            Result = FBoundRangeFilters[FFilterLayer - 1].StartKeyValues;
            return Result;
        }

        protected internal override TEDBKeyValues GetRangeEndValues()
        {
            TEDBKeyValues Result;
            Result = FBoundRangeFilters[FFilterLayer - 1].EndKeyValues;
            return Result;
        }

        /// <summary>
        /// Forces edblocal's static initialization to run before this type is first used.
        /// </summary>
        static TEDBIndexedLocalCursor()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// Builds one navigator per index, each told its own slot number I, so FIndexNavigators
        /// lines up with Indexes. A table with no indexes gives an empty array.
        /// </summary>
        public TEDBIndexedLocalCursor(TEDBVirtualTableManager TableManagerToUse, [In] String CursorName,
            [DefaultParameterValue(false)] Boolean OpenReadOnly /* = false */, [DefaultParameterValue(false)] Boolean OpenExclusive
            /* = false */) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
        {
            FIndexNavigators = new TEDBCursorIndexNavigator[Indexes.Count];
            for (int I = 0, stop = Indexes.Count - 1; I <= stop; I++)
                FIndexNavigators[I] = new TEDBCursorIndexNavigator(this, TableManager.IndexManager(), I);
            FActiveIndex = -1;
            FSynchronized = true;
        }

        /// <summary>
        /// Frees FSynchronizeRow and each index navigator through object locals, because FreeAndNil
        /// takes an object by reference, then casts the result back into the field. The navigators
        /// are freed before base.Dispose runs. Disposed_ turns every later call into a no-op.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                object SynchronizeRow = FSynchronizeRow;
                edbcommon.FreeAndNil(ref SynchronizeRow);
                FSynchronizeRow = SynchronizeRow as TEDBCursorRow;
                for (int I = 0, stop = FIndexNavigators.Length - 1; I <= stop; I++)
                {
                    object IndexNavigator = FIndexNavigators[I];
                    edbcommon.FreeAndNil(ref IndexNavigator);
                    FIndexNavigators[I] = IndexNavigator as TEDBCursorIndexNavigator;
                }
                base.Dispose();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Goes to the first entry of the active index. If RepositionRow reports a change, the loop
        /// calls First on the navigator again, so the move restarts rather than resuming. Direction
        /// value 1 matches the one Next passes.
        /// </summary>
        public override void First()
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        IndexNavigator.First(ref FoundChanges);
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 1, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 210);
                throw;
            }
            ValidateFilteredPosition(1);
        }

        /// <summary>
        /// The move runs in InternalNext, which releases the read lock in its finally. Only after
        /// that is the filtered position validated, with the same direction value the move used.
        /// </summary>
        public override void Next()
        {
            InternalNext();
            ValidateFilteredPosition(1);
        }

        public override void Prior()
        {
            InternalPrior();
            ValidateFilteredPosition(2);
        }

        /// <summary>
        /// Uses the same restart loop as First, moving to the last entry and passing direction
        /// value 2 both to RepositionRow and to validation.
        /// </summary>
        public override void Last()
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        IndexNavigator.Last(ref FoundChanges);
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 2, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 211);
                throw;
            }
            ValidateFilteredPosition(2);
        }

        /// <summary>
        /// Seeks the bookmark key in the active index. Result is true when GotoKey returned 0, and
        /// every retry overwrites it, so only the final pass counts. For example, if GotoKey
        /// returns 0 but reports changes, and the second pass returns nonzero, Result ends false.
        /// </summary>
        public override Boolean SetToBookmark(TEDBKeyValues BookmarkValues)
        {
            Boolean Result;
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            Result = false;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        Result = IndexNavigator.GotoKey(BookmarkValues, ref FoundChanges) == 0;
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 0, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 217);
                throw;
            }
            ValidateFilteredPosition(0);
            return Result;
        }

        /// <summary>
        /// Positions by sequence number through the active navigator, refreshing and retrying while
        /// changes are reported.
        /// </summary>
        public override void SetToSequenceNumber(Int32 Value)
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        IndexNavigator.GotoSequenceNumber(Value, ref FoundChanges);
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 0, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 214);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// Key values are built from Values once, before the refresh, and every retry seeks that
        /// same key.
        /// </summary>
        public override void SetToRowValues(TEDBRowValues Values)
        {
            TEDBCursorIndexNavigator IndexNavigator;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    SetKeyValues(Values, -1);
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        IndexNavigator.GotoKey((TEDBKeyValues)FKeyValues[FActiveIndex], ref FoundChanges);
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 0, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 216);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// An inactive filter passes every row. Otherwise the row's key for IndexNumber is built
        /// into FKeyValues[IndexNumber] and compared with both bounds. The row fails when the start
        /// bound's Compare returns 1 or the end bound's returns -1. A result of 0 from either
        /// passes, so a key equal to a bound stays in: bounds 10 and 20 keep a key of 20.
        /// </summary>
        public override Boolean CheckRangeFilter(TEDBRangeFilter Filter, TEDBRowValues RowValues, Int32 IndexNumber)
        {
            Boolean Result;
            Result = true;
            if (Filter.Active)
            {
                SetKeyValues(RowValues, IndexNumber);
                if (((TEDBKeyValues)Filter.StartKeyValues).Compare((TEDBValues)FKeyValues[IndexNumber], 0, false) == 1 ||
                    ((TEDBKeyValues)Filter.EndKeyValues).Compare((TEDBValues)FKeyValues[IndexNumber], 0, false) == -1)
                    Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Searches the active index for Values, and Result is true when Search returned 0. With
        /// NearestMatch, the partial length comes from GetPartialLength and Search runs
        /// unrestricted. Otherwise the partial length is 0, and the navigator's key is restricted
        /// to Values only for the duration of Search. That restriction is cleared even if Search
        /// throws.
        /// </summary>
        public override Boolean Find(TEDBKeyValues Values, [DefaultParameterValue(false)] Boolean NearestMatch /* = false */,
            [DefaultParameterValue(false)] Boolean CaseInsensitive /* = false */)
        {
            Boolean Result;
            TEDBCursorIndexNavigator IndexNavigator;
            Int32 PartialLength;
            Boolean FoundChanges;
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            TEDBMappedCursorColumns Columns;
            if (NearestMatch)
                PartialLength = GetPartialLength(Values);
            else
                PartialLength = 0;
            try
            {
                try
                {
                    IndexNavigator = FIndexNavigators[FActiveIndex];
                    // The navigator's index manager is pointed at the active index before any
                    // search runs.
                    IndexNavigator.IndexManager.IndexNumber = FActiveIndex;
                    Result = false;
                    InternalRefresh(false);

                    FoundChanges = true;
                    while (FoundChanges)
                    {
                        FoundChanges = false;
                        if (NearestMatch)
                            Result = IndexNavigator.Search((TEDBValues)Values, PartialLength, CaseInsensitive, ref FoundChanges) == 0;
                        else
                        {
                            IndexNavigator.SetRestrictedKey(FActiveIndex, Values, PartialLength, CaseInsensitive);
                            try { Result = IndexNavigator.Search((TEDBValues)Values, PartialLength, CaseInsensitive, ref FoundChanges) == 0; }
                            finally { IndexNavigator.ClearRestrictedKey(); }
                        }
                        if (FoundChanges)
                            InternalRefresh(false);
                        else
                            RepositionRow(IndexNavigator.RowNumber, 0, ref FoundChanges);
                    }
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 219);
                throw;
            }
            // When ValidateFilteredPosition returns false, Result is replaced by
            // ValidateRowValues. It compares Values against the active index's columns, using the
            // same partial length and case rule. The column object from GetColumnsForActiveIndex
            // is freed in the finally even if the check throws.
            if (!ValidateFilteredPosition(0))
            {
                Columns = GetColumnsForActiveIndex();
                try { Result = ValidateRowValues(Columns, Values, PartialLength, CaseInsensitive); }
                finally
                {
                    object ColumnsObject = Columns;
                    edbcommon.FreeAndNil(ref ColumnsObject);
                    Columns = ColumnsObject as TEDBMappedCursorColumns;
                }
            }
            return Result;
        }

        /// <summary>
        /// Prepares the current layer's range filter for the active index, copies both bounds in
        /// with their RowID set to 0, and activates the filter through its Handle. No refresh or
        /// lock release happens here, and the position is validated afterwards.
        /// </summary>
        public override void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues)
        {
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                TEDBRangeFilter RangeFilter = FRangeFilters[FFilterLayer - 1];
                RangeFilter.Prepare(FActiveIndex);
                RangeFilter.StartKeyValues.Assign((TEDBValues)StartValues);
                RangeFilter.StartKeyValues.RowID = 0;
                RangeFilter.EndKeyValues.Assign((TEDBValues)EndValues);
                RangeFilter.EndKeyValues.RowID = 0;

                ActivateFilter(FRangeFilters[FFilterLayer - 1].Handle);
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 220);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// Only deactivates the layer's range filter. Unlike SetActiveIndex, it does not unprepare
        /// the range filters.
        /// </summary>
        public override void CancelRange()
        {
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                DeactivateFilter(FRangeFilters[FFilterLayer - 1].Handle);
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 221);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// Marks the layer as having a sequence range, which is the flag CancelSequenceRange tests.
        /// The layer's filter is prepared on the index that FActiveIndexes records for that layer,
        /// rather than on FActiveIndex, and the bounds are stored. The filter bitmap is resized
        /// before BuildFilter runs. The active row is repositioned against the rebuilt filter
        /// before the lock is released.
        /// </summary>
        public override void SetSequenceRange(Int32 StartSeqNumber, Int32 EndSeqNumber)
        {
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                try
                {
                    InternalRefresh(false);
                    FSeqRanges[FFilterLayer - 1] = true;
                    TEDBSeqRangeFilter SeqRangeFilter = FSeqRangeFilters[FFilterLayer - 1];
                    SeqRangeFilter.Prepare(FActiveIndexes[FFilterLayer - 1]);
                    SeqRangeFilter.StartSequenceNumber = StartSeqNumber;
                    SeqRangeFilter.EndSequenceNumber = EndSeqNumber;

                    FActiveFilters = true;
                    UpdateFilterBitmapSize();
                    BuildFilter();
                    RepositionActiveRow();
                }
                finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 226);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        /// <summary>
        /// When the layer has no sequence range, it does nothing but revalidate, and the read lock
        /// is released only in the other branch. Otherwise the flag is cleared first, so
        /// CheckForActiveFilters, BuildFilter and RepositionActiveRow all run with the layer no
        /// longer marked as sequence-ranged.
        /// </summary>
        public override void CancelSequenceRange()
        {
            Exception exception;
            TEDBLocalSessionManager SessionManager;
            try
            {
                if (FSeqRanges[FFilterLayer - 1])
                {
                    try
                    {
                        FSeqRanges[FFilterLayer - 1] = false;
                        InternalRefresh(false);
                        CheckForActiveFilters();
                        BuildFilter();
                        RepositionActiveRow();
                    }
                    finally { FTableManager.UnlockObject(TEDBLockType.ltRead); }
                }
            }
            catch (Exception E)
            {
                Error = E;
                exception = E;
                SessionManager = FTableManager.DatabaseManager.SessionManager;
                SessionManager.HandleException(exception, 227);
                throw;
            }
            ValidateFilteredPosition(0);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Class-reference object for TEDBIndexedLocalCursor. Its constructor records this cursor's
        /// type handle and sets FClassParent, and xg creates a cursor by forwarding the table
        /// manager, name and open flags to the constructor.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ow : TEDBLocalCursor.og
        {
            /// <summary>
            /// Single shared instance, created by the static constructor, which also forces
            /// TEDBIndexedLocalCursor's own static initialization to run.
            /// </summary>
            public static ow ali;

            public ow()
            {
                FInstanceTypeHandle = typeof(TEDBIndexedLocalCursor).TypeHandle;
                FClassParent = aku;
            }

            static ow()
            {
                ali = new ow();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBIndexedLocalCursor).TypeHandle);
            }

            public override Object xg(TEDBVirtualTableManager TableManagerToUse, [In] String CursorName,
                [DefaultParameterValue(false)] Boolean OpenReadOnly /* = false */, [DefaultParameterValue(false)] Boolean OpenExclusive
                /* = false */)
            {
                Object result = new TEDBIndexedLocalCursor(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive);
                return result;
            }
        }

        #endregion
    }
}
