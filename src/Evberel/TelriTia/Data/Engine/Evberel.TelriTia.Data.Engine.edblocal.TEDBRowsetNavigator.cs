/*
 * Walks a rowset whose rows are numbered from 1 to the manager's LastNumber, and writes inserts,
 * updates and deletes into it. Rows are borrowed from the manager with GetRow and returned with
 * PutRow. The navigator keeps its own row object FRow, created by the manager, and the Row setter
 * assigns each fetched row into FRow, so the fetched instance can be handed back at once. First,
 * Next, Prior and Last set BOF and EOF themselves, then call ValidatePosition. Any GetRow that
 * reports changes ends the move with FoundChanges set, for the caller to refresh and retry, and an
 * empty rowset clears the row and sets both BOF and EOF.
 */
using System;
using System.ComponentModel;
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
    public class TEDBRowsetNavigator : TEDBNavigator, IDisposable
    {
        #region Fields

        internal TEDBRowsetManager FRowsetManager;
        internal TEDBRowsetRow FRow;
        /// <summary>
        /// Bound to FRow in the constructor, so it always describes whatever row FRow was last
        /// assigned from.
        /// </summary>
        internal TEDBRowsetRowValues FRowValues;
        /// <summary>
        /// Scratch row for Search, First and Last. FSearchRowValues is rebound to each row that
        /// Search compares.
        /// </summary>
        internal TEDBRowsetRow FSearchRow;
        internal TEDBRowsetRowValues FSearchRowValues;
        /// <summary>
        /// Scratch row and values for Insert, Update and Delete. FUpdateRowValues is rebound to
        /// each row being written.
        /// </summary>
        internal TEDBRowsetRow FUpdateRow;
        internal TEDBRowsetRowValues FUpdateRowValues;
        protected internal Boolean Disposed_;

        #endregion

        #region Methods

        /// <summary>
        /// A null value clears FRow to number 0 and empties its values, rather than dropping the
        /// row object. For a non-null row, FRow is reassigned and the cached values reset only when
        /// the number, version or update counter differ, so assigning the same row again keeps the
        /// current values. After Update increments a row's counter, setting that row again does
        /// trigger Reset and Assign.
        /// </summary>
        internal void SetRow(TEDBRowsetRow Value)
        {
            if (Value == null)
            {
                FRow.Number = 0;
                FRow.Initialize();
                ((TEDBRowValues)FRowValues).Clear();
            }
            else if (Value.Number != FRow.Number || Value.Version != FRow.Version || Value.UpdateCounter != FRow.UpdateCounter)
            {
                FRowValues.Reset();
                FRow.Assign(Value);
            }
        }

        protected internal override void ClearActiveRow()
        {
            FRow.Number = 0;
            FRow.Initialize();
            ((TEDBRowValues)FRowValues).Clear();
        }

        /// <summary>
        /// The count comes from the manager's counter, which Insert raises and Delete lowers, not
        /// from LastNumber.
        /// </summary>
        protected internal override Int32 GetRowCount()
        {
            int Result;
            Result = FRowsetManager.RowCount;
            return Result;
        }

        protected internal override Int32 GetRowNumber()
        {
            int Result;
            Result = FRow.Number;
            return Result;
        }

        static TEDBRowsetNavigator()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// All three value sets are built from the session character set and the table's columns.
        /// Only FRowValues is tied to a row here; the other two are bound when Search or a write
        /// runs.
        /// </summary>
        public TEDBRowsetNavigator(TEDBRowsetManager Owner)
        {
            FRowsetManager = Owner;
            FRow = FRowsetManager.CreateNewRow();
            FRowValues = new TEDBRowsetRowValues(FRowsetManager.SessionManager.Settings.CharacterSet, FRowsetManager.TableManager.Table.Columns, true);
            FRowValues.Row = FRow;
            FSearchRowValues = new TEDBRowsetRowValues(FRowsetManager.SessionManager.Settings.CharacterSet, FRowsetManager.TableManager.Table.Columns, true);
            FUpdateRowValues = new TEDBRowsetRowValues(FRowsetManager.SessionManager.Settings.CharacterSet, FRowsetManager.TableManager.Table.Columns, true);
        }

        /// <summary>
        /// Frees the three value sets and then FRow through object locals, since FreeAndNil takes
        /// an object by reference. Disposed_ makes repeated calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                object UpdateRowValues = FUpdateRowValues;
                edbcommon.FreeAndNil(ref UpdateRowValues);
                FUpdateRowValues = UpdateRowValues as TEDBRowsetRowValues;
                object SearchRowValues = FSearchRowValues;
                edbcommon.FreeAndNil(ref SearchRowValues);
                FSearchRowValues = SearchRowValues as TEDBRowsetRowValues;
                object RowValuesObject = FRowValues;
                edbcommon.FreeAndNil(ref RowValuesObject);
                FRowValues = RowValuesObject as TEDBRowsetRowValues;
                object RowObject = FRow;
                edbcommon.FreeAndNil(ref RowObject);
                FRow = RowObject as TEDBRowsetRow;
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBRowsetManager RowsetManager
        {
            get
            {
                TEDBRowsetManager Result;
                Result = FRowsetManager;
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBRowsetRow Row
        {
            get
            {
                TEDBRowsetRow Result;
                Result = FRow;
                return Result;
            }
            set { SetRow(value); }
        }

        [Browsable(false)]
        public TEDBRowsetRowValues RowValues
        {
            get
            {
                TEDBRowsetRowValues Result;
                Result = FRowValues;
                return Result;
            }
        }

        /// <summary>
        /// Linear scan of the rowset. A row is compared only when its Status is not 1, the value
        /// Delete sets, and RowValid accepts it. A Compare result of 0 makes it the current row,
        /// clears Error and returns 0. Without a match, Result stays 1, and if the last row passed
        /// the checks the navigator is left on it with EOF set. Rows examined are returned through
        /// the finally even when a match breaks the loop, and a GetRow reporting changes stops the
        /// scan.
        /// </summary>
        public override Int32 Search(TEDBValues SearchValues, Int32 PartialLength, Boolean CaseInsensitive, ref Boolean FoundChanges)
        {
            int Result;
            Int32 lastNumber;
            Int32 number;
            Int32 number2;
            Boolean SearchRowValid;
            FoundChanges = false;
            Result = 1;
            SearchRowValid = false;
            if (FRowsetManager.LastNumber > 0)
            {
                lastNumber = FRowsetManager.LastNumber;
                number = 1;
                if (lastNumber >= number)
                {
                    // The stop value is one past LastNumber, so the do-while covers every row:
                    // with LastNumber 3 it checks rows 1, 2 and 3.
                    number2 = lastNumber + 1;
                    do
                    {
                        FSearchRow = FRowsetManager.GetRow(number, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                        if (!FoundChanges)
                        {
                            try
                            {
                                if (FSearchRow.Status != 1 && RowValid(number, 1, ref SearchRowValid))
                                {
                                    FSearchRowValues.Row = FSearchRow;
                                    if (FSearchRowValues.Compare(SearchValues, PartialLength, CaseInsensitive) == 0)
                                    {
                                        Row = FSearchRow;
                                        SetBOF(false);
                                        SetEOF(false);
                                        Result = 0;
                                        Error = null;
                                        break;
                                    }
                                    if (number == FRowsetManager.LastNumber)
                                    {
                                        Row = FSearchRow;
                                        SetBOF(false);
                                        SetEOF(true);
                                    }
                                }
                            }
                            finally { FRowsetManager.PutRow(FSearchRow); }
                        }
                        else
                            break;
                        number++;
                    } while (number != number2);
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Clamps the target. Below 1 lands on row 1 with BOF set, above LastNumber lands on the
        /// last row with EOF set, and anything else lands on that row with neither. For example,
        /// LastNumber 5 and NewNumber 9 give row 5 with EOF set. Read-ahead is always computed from
        /// row 1 going forward, whatever Direction is. The method returns true once positioned, and
        /// false when the rowset is empty or changes were reported.
        /// </summary>
        public override Boolean GotoNumber(Int32 NewNumber, Int32 Direction, ref Boolean FoundChanges)
        {
            Boolean Result;
            TEDBRowsetRow SearchRow;
            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                if (NewNumber < 1)
                {
                    SearchRow = FRowsetManager.GetRow(1, true, Direction, GetReadAhead(1, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
                    if (!FoundChanges)
                    {
                        try
                        {
                            Row = SearchRow;
                            SetBOF(true);
                            SetEOF(false);
                            Result = true;
                        }
                        finally { FRowsetManager.PutRow(SearchRow); }
                    }
                }
                else if (NewNumber > FRowsetManager.LastNumber)
                {
                    SearchRow = FRowsetManager.GetRow(FRowsetManager.LastNumber, true, Direction, GetReadAhead(1, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
                    if (!FoundChanges)
                    {
                        try
                        {
                            Row = SearchRow;
                            SetBOF(false);
                            SetEOF(true);
                            Result = true;
                        }
                        finally { FRowsetManager.PutRow(SearchRow); }
                    }
                }
                else
                {
                    SearchRow = FRowsetManager.GetRow(NewNumber, true, Direction, GetReadAhead(1, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
                    if (!FoundChanges)
                    {
                        try
                        {
                            Row = SearchRow;
                            SetBOF(false);
                            SetEOF(false);
                            Result = true;
                        }
                        finally { FRowsetManager.PutRow(SearchRow); }
                    }
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Sequence numbers have no effect here: the position is left as it is and no changes are
        /// reported.
        /// </summary>
        public override void GotoSequenceNumber(Int32 NewSequenceNumber, ref Boolean FoundChanges)
        {
            FoundChanges = false;
        }

        /// <summary>
        /// Takes a free row, stamps it with NewVersion, bumps its update counter, and returns its
        /// number and new counter through the ref parameters. For a row whose Status is 4, blob
        /// block numbers are taken from the values it already holds; those values are then cleared
        /// and Status set to 0. Otherwise the block numbers are cleared. Blob streams are saved
        /// before the values are copied in. The manager's last row id then keeps the larger of the
        /// old and new values, and last version, last values and row count are updated.
        /// </summary>
        public virtual void Insert(Int32 NewVersion, TEDBRowValues NewValues, ref Int32 NewNumber, ref Int32 NewUpdateCounter)
        {
            FUpdateRow = FRowsetManager.GetNextFreeRow();
            try
            {
                FUpdateRowValues.Row = FUpdateRow;
                TEDBRowsetRow UR = FUpdateRow;
                NewNumber = UR.Number;
                UR.Version = NewVersion;
                UR.IncUpdateCounter();
                NewUpdateCounter = UR.UpdateCounter;
                if (UR.Status == 4)
                {
                    NewValues.SetBlobBlockNumbers(FUpdateRowValues);
                    ((TEDBRowValues) FUpdateRowValues).Clear();
                    UR.Status = 0;
                }
                else
                    NewValues.ClearBlobBlockNumbers();
                NewValues.SaveBlobStreams(NewVersion);
                ((TEDBRowValues)FUpdateRowValues).Assign((TEDBValues)NewValues);
                TEDBRowsetManager RM = FRowsetManager;
                RM.LastRowID = Max(RM.LastRowID, FUpdateRow.RowID);
                RM.LastVersion = FUpdateRow.Version;
                RM.SetLastValues(FUpdateRowValues);
                RM.IncRowCount();
            }
            finally { FRowsetManager.PutRow(FUpdateRow); }
        }

        /// <summary>
        /// The row is fetched by number through the GetRow overload that has no changes flag, with
        /// a read-ahead of 1. Its counter is bumped, and blob streams are saved under the row's
        /// existing version, not a new one.
        /// </summary>
        public virtual void Update(TEDBRowValues ExistingValues, Int32 ExistingNumber, ref Int32 ExistingUpdateCounter)
        {
            FUpdateRow = FRowsetManager.GetRow(ExistingNumber, false, 0, 1);
            try
            {
                FUpdateRowValues.Row = FUpdateRow;
                TEDBRowsetRow UR = FUpdateRow;
                UR.IncUpdateCounter();
                ExistingUpdateCounter = UR.UpdateCounter;
                ExistingValues.SaveBlobStreams(UR.Version);
                ((TEDBRowValues)FUpdateRowValues).Assign((TEDBValues)ExistingValues);
            }
            finally { FRowsetManager.PutRow(FUpdateRow); }
        }

        /// <summary>
        /// Marks the row with Status 1, which Search skips, bumps its counter, passes it to the
        /// manager's SetNextFreeRow and lowers the row count. The row's values are left untouched.
        /// </summary>
        public virtual void Delete(TEDBRowValues ExistingValues, Int32 ExistingNumber, ref Int32 ExistingUpdateCounter)
        {
            FUpdateRow = FRowsetManager.GetRow(ExistingNumber, false, 0, 1);
            try
            {
                TEDBRowsetRow UR = FUpdateRow;
                UR.Status = 1;
                UR.IncUpdateCounter();
                ExistingUpdateCounter = UR.UpdateCounter;
                TEDBRowsetManager RM = FRowsetManager;
                RM.SetNextFreeRow(FUpdateRow);
                RM.DecRowCount();
            }
            finally { FRowsetManager.PutRow(FUpdateRow); }
        }

        /// <summary>
        /// Loads row 1 with BOF set, then lets ValidatePosition with 1 adjust the position. Returns
        /// true only when validation reports no changes and the navigator is not at EOF.
        /// </summary>
        public override Boolean First(ref Boolean FoundChanges)
        {
            Boolean Result;
            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                FSearchRow = FRowsetManager.GetRow(1, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                if (!FoundChanges)
                {
                    Row = FSearchRow;
                    SetBOF(true);
                    SetEOF(false);
                    FRowsetManager.PutRow(FSearchRow);
                    ValidatePosition(1, ref FoundChanges);
                    if (!FoundChanges && !EoF)
                        Result = true;
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Steps from FRow's number, so after ClearActiveRow (number 0) Next fetches row 1. On the
        /// last row it does not move: it sets EOF, validates with 2, the value Prior uses, and
        /// returns false.
        /// </summary>
        public override Boolean Next(ref Boolean FoundChanges)
        {
            Boolean Result;
            TEDBRowsetRow SearchRow;
            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                if (Row.Number < FRowsetManager.LastNumber)
                {
                    SearchRow = FRowsetManager.GetRow(Row.Number + 1, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        Row = SearchRow;
                        SetBOF(false);
                        SetEOF(false);
                        FRowsetManager.PutRow(SearchRow);
                        ValidatePosition(1, ref FoundChanges);
                        if (!FoundChanges && !EoF)
                            Result = true;
                    }
                }
                else
                {
                    SetBOF(false);
                    SetEOF(true);
                    ValidatePosition(2, ref FoundChanges);
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Mirror of Next. On row 1, or on a cleared row with number 0, it does not move: it sets
        /// BOF and validates with 1. A real step returns true only when validation leaves BOF unset
        /// and reports no changes.
        /// </summary>
        public override Boolean Prior(ref Boolean FoundChanges)
        {
            Boolean Result;
            TEDBRowsetRow SearchRow;
            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                if (Row.Number > 1)
                {
                    SearchRow = FRowsetManager.GetRow(Row.Number - 1, true, 2, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        Row = SearchRow;
                        SetBOF(false);
                        SetEOF(false);
                        FRowsetManager.PutRow(SearchRow);
                        ValidatePosition(2, ref FoundChanges);
                        if (!FoundChanges && !BoF)
                            Result = true;
                    }
                }
                else
                {
                    SetBOF(true);
                    SetEOF(false);
                    ValidatePosition(1, ref FoundChanges);
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Fetches row LastNumber with read-ahead direction 1 but validates with 2. Returns true
        /// only when validation reports no changes and leaves BOF unset.
        /// </summary>
        public override Boolean Last(ref Boolean FoundChanges)
        {
            Boolean Result;
            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                FSearchRow = FRowsetManager.GetRow(FRowsetManager.LastNumber, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                if (!FoundChanges)
                {
                    Row = FSearchRow;
                    SetBOF(false);
                    SetEOF(true);
                    FRowsetManager.PutRow(FSearchRow);
                    ValidatePosition(2, ref FoundChanges);
                    if (!FoundChanges && !BoF)
                        Result = true;
                }
            }
            else
            {
                Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Class-reference object for TEDBRowsetNavigator, with alj as the shared instance built by
        /// the static constructor. Every xg overload creates a navigator over a rowset manager.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ox : TEDBNavigator.jb
        {
            public static ox alj;

            public ox()
            {
                FInstanceTypeHandle = typeof(TEDBRowsetNavigator).TypeHandle;
                FClassParent = afp;
            }

            static ox()
            {
                alj = new ox();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBRowsetNavigator).TypeHandle);
            }

            public virtual Object xg(TEDBRowsetManager Owner)
            {
                Object result;
                result = new TEDBRowsetNavigator(Owner);
                return result;
            }

            // The cursor and filter navigators create themselves over the same rowset manager.
            public virtual Object xg(TEDBLocalCursor OwnerCursor, TEDBRowsetManager Owner)
            {
                Object result;
                result = new TEDBRowsetNavigator(Owner);
                return result;
            }

            /// <summary>
            /// The manager here is reached through the filter's cursor and that cursor's table
            /// manager.
            /// </summary>
            public virtual Object xg(TEDBLocalFilter OwnerFilter)
            {
                Object result;
                result = new TEDBRowsetNavigator(OwnerFilter.Cursor.TableManager.RowsetManager());
                return result;
            }
        }

        #endregion
    }
}
