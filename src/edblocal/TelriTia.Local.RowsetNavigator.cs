/*
 * Keeps a current-row position over the rows of a rowset manager. Rows are numbered from 1 up to
 * the manager's LastNumber, and a row whose Status is 1 is the mark Delete leaves. The navigator
 * can move to the first, last, next or prior row, jump to a number, or search by values, and it
 * can insert, update and delete rows. Each operation borrows a row from the manager with GetRow
 * and hands it back with PutRow in a finally block. The current row lives in FRow, a row made by
 * the manager and filled by Assign. BOF and EOF are set after each move, and a FoundChanges report
 * from GetRow abandons the move.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;
using edbcommon.Units;
using edbmath.Units;

// Summary:
//     TelriTia Rowset Navigation
namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBRowsetNavigator : edbnavigate.TEDBNavigator, System.IDisposable
    {
        /// <summary>
        /// A null Value clears the position by setting Number to 0 and reinitializing FRow.
        /// Otherwise FRow itself is kept and Assign is applied to it, so the navigator never stores
        /// the borrowed row that is later passed to PutRow.
        /// </summary>
        internal void SetRow(TEDBRowsetRow Value)
        {
            if (Value == null)
            {
                FRow.Number = 0;
                FRow.Initialize();
            }
            else
            {
                FRow.Assign(Value);
            }
        }

        /// <summary>
        /// Same reset as SetRow with null, leaving Number at 0.
        /// </summary>
        protected internal override void ClearActiveRow()
        {
            FRow.Number = 0;
            FRow.Initialize();
        }

        /// <summary>
        /// The count comes from the manager's RowCount. Delete lowers RowCount but leaves
        /// LastNumber alone, so this count can be smaller than the highest row number.
        /// </summary>
        protected internal override int GetRowCount()
        {
            int Result;
            Result = FRowsetManager.RowCount;
            return Result;
        }

        protected internal override int GetRowNumber()
        {
            int Result;
            Result = FRow.Number;
            return Result;
        }
        static TEDBRowsetNavigator()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// FRow is created by the owning manager and belongs to this navigator; Dispose frees it.
        /// </summary>
        public TEDBRowsetNavigator(TEDBRowsetManager Owner) : base()
        {
            FRowsetManager = Owner;
            FRow = FRowsetManager.CreateNewRow();
        }    // Create()

        /// <summary>
        /// Disposed_ stops FRow from being freed twice. FreeAndNil on TempObj frees the row and
        /// leaves FRow null.
        /// </summary>
        public virtual void Dispose()
        {

            object TempObj;
            if (!Disposed_)
            {
                TempObj = FRow;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempObj);
                FRow = (TempObj as TEDBRowsetRow);
                Disposed_ = true;
            }
        }    // Destroy()

        internal TEDBRowsetManager FRowsetManager;
        internal TEDBRowsetRow FRow;

        [System.ComponentModel.Browsable(false)]
        public TEDBRowsetManager RowsetManager
        {
            get
            {
                TEDBRowsetManager Result;
                Result = this.FRowsetManager;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBRowsetRow Row
        {
            get
            {
                TEDBRowsetRow Result;
                Result = this.FRow;
                return Result;
            }
            set
            {
                SetRow(value);
            }
        }

        protected internal bool Disposed_;

        /// <summary>
        /// Uses every column of the manager's table as SearchColumns for the overload below.
        /// </summary>
        public override int Search(edbnavigate.TEDBSearchType SearchType, edbvalue.TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges)
        {
            int Result;

            Result = Search(SearchType, FRowsetManager.TableManager.Table.Columns, SearchValues, PartialLength, CaseInsensitive, ref FoundChanges);
            return Result;
        }

        /// <summary>
        /// Returns 0 when a row is found and 1 otherwise, including for an empty rowset or when a
        /// GetRow call reports changes. Forward scans pass 1 as the third GetRow argument and
        /// backward scans pass 2, each with MaxReadAheadBuffers.
        /// </summary>
        public virtual int Search(edbnavigate.TEDBSearchType SearchType, edbconfig.TEDBColumns SearchColumns, edbvalue.TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges)
        {
            int Result;
            int I;
            TEDBRowsetRow PossibleFoundRow;
            int LastRowNumber;

            FoundChanges = false;
            Result = 1;
            if (FRowsetManager.LastNumber > 0)
            {
                switch (SearchType)
                {
                    // Takes the lowest-numbered row whose Status is not 1 and sets BOF. For
                    // LastNumber = 3 with row 1 deleted, row 2 becomes current and the result is
                    // 0.
                    case edbnavigate.TEDBSearchType.stFirstSearchValues:
                        for (I = 1, LastRowNumber = FRowsetManager.LastNumber; I <= LastRowNumber; I++)
                        {
                            PossibleFoundRow = FRowsetManager.GetRow(I, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                            // When GetRow reports changes, this row is neither examined nor handed
                            // back with PutRow, and the loop goes on to the next number.
                            if (!FoundChanges)
                            {
                                try
                                {
                                    if (PossibleFoundRow.Status != 1)
                                    {
                                        this.Row = PossibleFoundRow;
                                        SetBOF(true);
                                        SetEOF(false);
                                        Result = 0;
                                        // The break leaves only the for loop, and the finally
                                        // block still runs PutRow first.
                                        break;
                                    }
                                }
                                finally
                                {
                                    FRowsetManager.PutRow(PossibleFoundRow);
                                }
                            }
                        }
                        break;

                    // Mirror of the first search: it walks down from LastNumber to 1 and sets EOF
                    // instead of BOF for the first row whose Status is not 1.
                    case edbnavigate.TEDBSearchType.stLastSearchValues:
                        for (I = FRowsetManager.LastNumber; I >= 1; I--)
                        {
                            PossibleFoundRow = FRowsetManager.GetRow(I, true, 2, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                            if (!FoundChanges)
                            {
                                try
                                {
                                    if (PossibleFoundRow.Status != 1)
                                    {
                                        this.Row = PossibleFoundRow;
                                        SetBOF(false);
                                        SetEOF(true);
                                        Result = 0;
                                        break;
                                    }
                                }
                                finally
                                {
                                    FRowsetManager.PutRow(PossibleFoundRow);
                                }
                            }
                        }
                        break;

                    default:
                        // Other search types are handled only when their numeric value is below 2.
                        // Larger values leave the result at 1 and do not move the position.
                        if ((int)SearchType < 2)
                        {
                            for (I = 1, LastRowNumber = FRowsetManager.LastNumber; I <= LastRowNumber; I++)
                            {
                                PossibleFoundRow = FRowsetManager.GetRow(I, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                                if (!FoundChanges)
                                {
                                    try
                                    {
                                        if (PossibleFoundRow.Status != 1)
                                        {
                                            // A Compare result of 0 counts as a match.
                                            // SearchColumns, PartialLength and CaseInsensitive are
                                            // passed through.
                                            if (PossibleFoundRow.Values.Compare(SearchValues, PartialLength, CaseInsensitive, SearchColumns) == 0)
                                            {
                                                this.Row = PossibleFoundRow;
                                                SetBOF(false);
                                                SetEOF(false);
                                                Result = 0;
                                                break;
                                            }
                                            else if (I == FRowsetManager.LastNumber)
                                            {
                                                this.Row = PossibleFoundRow;
                                                SetBOF(false);
                                                SetEOF(true);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        FRowsetManager.PutRow(PossibleFoundRow);
                                    }
                                }
                                else
                                {
                                    // Unlike the first and last searches, a change report stops
                                    // the value scan at once.
                                    break;
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // Empty rowset: there is no current row, and both BOF and EOF are set.
                this.Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Fetches NewNumber directly with GetRow(NewNumber, false, 0, 1), with no Status or range
        /// check here. Returns true unless the rowset is empty or changes were reported.
        /// </summary>
        public override bool GotoNumber(int NewNumber, ref bool FoundChanges)
        {
            bool Result;
            TEDBRowsetRow PossibleFoundRow;

            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                PossibleFoundRow = FRowsetManager.GetRow(NewNumber, false, 0, 1, ref FoundChanges);
                if (!FoundChanges)
                {
                    try
                    {
                        this.Row = PossibleFoundRow;
                        SetBOF(false);
                        SetEOF(false);
                        Result = true;
                    }
                    finally
                    {
                        FRowsetManager.PutRow(PossibleFoundRow);
                    }
                }
            }
            else
            {
                this.Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        public override void GotoSequenceNumber(int NewSequenceNumber, ref bool FoundChanges)
        {
            // Sequence numbers are treated as row numbers, and the bool result of GotoNumber is
            // dropped.
            GotoNumber(NewSequenceNumber, ref FoundChanges);
        }

        /// <summary>
        /// Takes a free row from the manager, stamps it with NewVersion and an incremented update
        /// counter, and copies NewValues into it. It then updates the manager's last RowID, last
        /// version, last values and row count. NewNumber and NewUpdateCounter report the row's
        /// number and counter back to the caller.
        /// </summary>
        public virtual void Insert(int NewVersion, edbrow.TEDBRowValues NewValues, ref int NewNumber, ref int NewUpdateCounter)
        {
            TEDBRowsetRow NewRow;

            NewRow = FRowsetManager.GetNextFreeRow();
            try
            {
                NewNumber = NewRow.Number;
                NewRow.Version = NewVersion;
                NewRow.IncUpdateCounter();
                NewUpdateCounter = NewRow.UpdateCounter;
                ((edbrow.TEDBRowValues)NewRow.Values).Assign(NewValues);
                TEDBRowsetManager RowsetManager;
                RowsetManager = FRowsetManager;
                // Max keeps LastRowID from going down. For example, LastRowID 10 and a new RowID
                // of 7 leave it at 10.
                RowsetManager.LastRowID = edbmath.Units.edbmath.Max(RowsetManager.LastRowID, NewRow.RowID);
                RowsetManager.LastVersion = NewRow.Version;
                RowsetManager.SetLastValues(NewRow.Values);
                RowsetManager.IncRowCount();
            }
            finally
            {
                // PutRow runs even if a step above throws, so the borrowed row always goes back to
                // the manager.
                FRowsetManager.PutRow(NewRow);
            }
        }

        /// <summary>
        /// This GetRow overload takes no FoundChanges argument. The counter is incremented and
        /// reported through ExistingUpdateCounter, and then ExistingValues are copied over the
        /// stored values.
        /// </summary>
        public virtual void Update(edbrow.TEDBRowValues ExistingValues, int ExistingNumber, ref int ExistingUpdateCounter)
        {
            TEDBRowsetRow ExistingRow;

            ExistingRow = FRowsetManager.GetRow(ExistingNumber, false, 0, 1);
            try
            {
                ExistingRow.IncUpdateCounter();
                ExistingUpdateCounter = ExistingRow.UpdateCounter;
                ((edbrow.TEDBRowValues)ExistingRow.Values).Assign(ExistingValues);
            }
            finally
            {
                FRowsetManager.PutRow(ExistingRow);
            }
        }

        /// <summary>
        /// Marks the row with Status 1, which the searches then skip. Its number stays in use, so
        /// LastNumber is unchanged while RowCount drops by one.
        /// </summary>
        public virtual void Delete(edbrow.TEDBRowValues ExistingValues, int ExistingNumber, ref int ExistingUpdateCounter)
        {
            TEDBRowsetRow ExistingRow;

            ExistingRow = FRowsetManager.GetRow(ExistingNumber, false, 0, 1);
            try
            {
                ExistingRow.Status = 1;
                ExistingRow.IncUpdateCounter();
                ExistingUpdateCounter = ExistingRow.UpdateCounter;
                TEDBRowsetManager RowsetManager;
                RowsetManager = FRowsetManager;
                // With Replication off, the row is passed to SetNextFreeRow, the list that
                // Insert's GetNextFreeRow draws from. With Replication on, that call is skipped.
                if (!RowsetManager.Replication)
                {
                    RowsetManager.SetNextFreeRow(ExistingRow);
                }
                RowsetManager.DecRowCount();
            }
            finally
            {
                FRowsetManager.PutRow(ExistingRow);
            }
        }

        /// <summary>
        /// Reads Row.Number + 1 only while the current number is below LastNumber. At the end it
        /// sets EOF and returns false without changing the row. Rows with Status 1 are not skipped
        /// here, and a change report leaves the position unchanged.
        /// </summary>
        public override bool Next(ref bool FoundChanges)
        {
            bool Result;
            TEDBRowsetRow NextRow;

            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                // After a clear, Number is 0, so Next from a cleared position reads row 1.
                if (this.Row.Number < FRowsetManager.LastNumber)
                {
                    NextRow = FRowsetManager.GetRow(this.Row.Number + 1, true, 1, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        try
                        {
                            this.Row = NextRow;
                            SetBOF(false);
                            SetEOF(false);
                            Result = true;
                        }
                        finally
                        {
                            FRowsetManager.PutRow(NextRow);
                        }
                    }
                }
                else
                {
                    SetBOF(false);
                    SetEOF(true);
                }
            }
            else
            {
                this.Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        /// <summary>
        /// Mirror of Next: it moves to Number - 1 while above 1, and otherwise sets BOF and returns
        /// false. From a cleared position with Number 0, it only sets BOF.
        /// </summary>
        public override bool Prior(ref bool FoundChanges)
        {
            bool Result;
            TEDBRowsetRow PriorRow;

            FoundChanges = false;
            Result = false;
            if (FRowsetManager.LastNumber > 0)
            {
                if (this.Row.Number > 1)
                {
                    PriorRow = FRowsetManager.GetRow(this.Row.Number - 1, true, 2, FRowsetManager.MaxReadAheadBuffers, ref FoundChanges);
                    if (!FoundChanges)
                    {
                        try
                        {
                            this.Row = PriorRow;
                            SetBOF(false);
                            SetEOF(false);
                            Result = true;
                        }
                        finally
                        {
                            FRowsetManager.PutRow(PriorRow);
                        }
                    }
                }
                else
                {
                    SetBOF(true);
                    SetEOF(false);
                }
            }
            else
            {
                this.Row = null;
                SetBOF(true);
                SetEOF(true);
            }
            return Result;
        }

        #region Metadata
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class mt : edbnavigate.TEDBNavigator.ht
        {
            public static TEDBRowsetNavigator.mt afd;
            public mt() 
                : base()
            {
                // Points this metadata at TEDBRowsetNavigator and takes aaf from the navigator
                // metadata as parent.
                this.FInstanceTypeHandle = typeof(TEDBRowsetNavigator).TypeHandle;
                this.FClassParent = edbnavigate.TEDBNavigator.ht.aaf;
            }    // Create()
            static mt()
            {
                // Creates the shared instance in afd, then runs the navigator's static
                // constructor.
                afd = new TEDBRowsetNavigator.mt();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRowsetNavigator).TypeHandle);
            }

            /// <summary>
            /// Returns a new navigator over Owner, typed as object.
            /// </summary>
            public virtual object sp(TEDBRowsetManager Owner)
            {
                object Result;
                Result = new TEDBRowsetNavigator(Owner);
                return Result;
            }
        } // mt (class)
        #endregion
    }    // TEDBRowsetNavigator (class)
}    // edblocal namespace
