#pragma warning disable 626

namespace Evberel.TelriTia.Data.Engine
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Borland.Delphi;
    using Evberel.TelriTia.Data.Engine.Units;

    /// <summary>
    /// A cursor bound to one virtual table manager. It keeps its own copy of the table's columns
    /// and indexes, one key buffer per index, and a filter bitmap sized to the table's physical row
    /// count. The code keeps FFilterRowCount in step with the number of bits set whenever filters
    /// are in effect, and most public methods end with a filtered-position check.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBLocalCursor : TEDBCursor
    {
        // Local memory-stream loading data
        private struct LoadStreamData
        {
            /// <summary>
            /// BytesToLoad is the number of source bytes the load may consume, counting each 4-byte
            /// size prefix. TempBytesLoaded totals what has been consumed so far, and
            /// LoadStreamRecord returns 0 once it reaches BytesToLoad.
            /// </summary>
            public int BytesToLoad, TempBytesLoaded;
            /// <summary>
            /// Read one size-prefixed record at a time by LoadStreamRecord.
            /// </summary>
            public TEDBStream SourceStream;
            /// <summary>
            /// Holds the bytes of the current record only; it is emptied before each record is
            /// loaded, so the row loop reads just that record.
            /// </summary>
            public TEDBMemoryStream TempStream;

        }

        // Local memory-stream saving data
        private struct SaveStreamData
        {
            /// <summary>
            /// Receives each record as a 4-byte size followed by the record's bytes.
            /// </summary>
            public TEDBStream DestinationStream;
            /// <summary>
            /// Total of prefix plus record bytes written so far; SaveToStream writes it into the
            /// placeholder when WriteSize is set.
            /// </summary>
            public int TempBytesSaved;
            /// <summary>
            /// Collects one record's bytes until SaveStreamRecord writes and empties it.
            /// </summary>
            public TEDBMemoryStream TempStream;

        }

        // Local cursor class
        internal TEDBVirtualTableManager FTableManager;
        /// <summary>
        /// Number of rows the cursor shows while filters are in effect. BuildFilter sets it from
        /// the bits set, ValidateRow and SetStatic adjust it, and GetRowCount returns it in place
        /// of the table's count.
        /// </summary>
        internal int FFilterRowCount;
        /// <summary>
        /// One bit per physical row, addressed by row number, marking the rows visible through the
        /// cursor. UpdateFilterBitmapSize resizes it to the table's physical row count before the
        /// code reads or evaluates against it.
        /// </summary>
        internal TEDBSparseBitmap FFilterBitmap;
        // Filters are kept in layers. Each layer has its own filter list, range filters, sequence
        // range and active index; handles are looked up in the top layer only, while the rows
        // visible through the cursor must pass the active filters of every layer.
        internal int FFilterLayer;
        /// <summary>
        /// All per-layer arrays below are indexed by layer with the top layer last. FFilterLayer is
        /// the number of layers, so the top one sits at FFilterLayer - 1, and NewFilterLayer
        /// resizes every array together.
        /// </summary>
        internal TEDBLocalFilters[] FFilters;
        /// <summary>
        /// The range filter made for each layer; the layer's filter list also holds it and frees it
        /// with the list.
        /// </summary>
        internal TEDBRangeFilter[] FRangeFilters;
        /// <summary>
        /// One per layer, created by NewFilterLayer and freed by DeleteAllFilters.
        /// </summary>
        internal TEDBExprRangeFilter[] FExprRangeFilters;
        /// <summary>
        /// Per-layer bounding range. BuildFilter switches it off, lets the layer's list merge the
        /// active range filters into it, and switches it back on only when one was found.
        /// </summary>
        internal TEDBRangeFilter[] FBoundRangeFilters;
        /// <summary>
        /// True when a layer has a sequence range; CheckForActiveFilters counts it as an active
        /// filter, and BuildFilter then applies that layer's sequence range filter after the
        /// layer's other filters.
        /// </summary>
        internal bool[] FSeqRanges;
        /// <summary>
        /// The sequence range filter of each layer, whose bitmap replaces the cursor's bitmap when
        /// the layer's flag in FSeqRanges is set.
        /// </summary>
        internal TEDBSeqRangeFilter[] FSeqRangeFilters;
        /// <summary>
        /// Index number each layer's filters are evaluated and its sequence range is built against;
        /// -1 for the first layer until an index is chosen.
        /// </summary>
        internal int[] FActiveIndexes;
        /// <summary>
        /// Result of the last CheckForActiveFilters, or true straight after a filter is activated.
        /// GetFiltersInEffect ORs it with FStatic, and that result gates all bitmap work.
        /// </summary>
        internal bool FActiveFilters;
        internal TEDBQueryManager FQueryManager;
        internal TEDBStatementValue FStatementValue;
        /// <summary>
        /// Cache cursor made by the first StartCachedUpdates and reused by later calls; the cursor
        /// frees it in Dispose.
        /// </summary>
        internal TEDBIndexedLocalCursor FCachedUpdatesCursor;
        /// <summary>
        /// Set by ActivateFilter from the session's progress time for expression filters, and to 0
        /// for query filters; GetFilterExecutionTime returns it.
        /// </summary>
        internal double FTotalFilterExecutionTime;
        /// <summary>
        /// Walks the table's rowset in row order and holds the current row, its number and values;
        /// positioning, Locate and the BOF, EOF and row number getters all go through it.
        /// </summary>
        internal TEDBCursorRowsetNavigator FRowsetNavigator;
        /// <summary>
        /// FUpdateCounter is the table manager's update counter as of this cursor's last refresh or
        /// own edit; a mismatch means the table changed since then. FNumViewManagers counts the
        /// filled slots at the front of FViewManagers.
        /// </summary>
        internal int FUpdateCounter, FNumViewManagers;
        internal TEDBViewManager[] FViewManagers;
        /// <summary>
        /// FConstrained makes Insert and Update reject rows that fail CheckRow. FStatic freezes the
        /// visible row set: InternalRefresh skips it and ValidateRow leaves the bitmap alone.
        /// </summary>
        internal bool FConstrained, FStatic;
        internal int FStartSequenceNumber, FEndSequenceNumber;
        internal Exception FError;
        /// <summary>
        /// One key buffer per index, in Indexes order, filled by SetKeyValues and read by
        /// GetKeyValues and AssignKeyValues.
        /// </summary>
        internal TEDBIndexKeyValues[] FKeyValues;
        internal bool FSynchronized;
        /// <summary>
        /// Row object replaced by CreateSynchronizeRow and freed in Dispose.
        /// </summary>
        internal TEDBCursorRow FSynchronizeRow;

        [Browsable(false)]
        public TEDBVirtualTableManager TableManager
        {
            get { return FTableManager; }
        }
        /// <summary>
        /// Reports whether the table manager's update counter has moved since this cursor last
        /// refreshed or edited, without refreshing anything; Refresh combines it with the table
        /// manager's own change check.
        /// </summary>
        internal bool CheckForChanges()
        {
            bool result = false;
            if (FUpdateCounter != FTableManager.UpdateCounter)
                result = true;
            return result;
        }
        /// <summary>
        /// Rereads the navigator's current row into CurrentRow and hands the row number from before
        /// and after the reread to the table manager's lock visibility check. GetCurrentRow calls
        /// it after locking or refreshing the row.
        /// </summary>
        internal void CheckRowVisibility(TEDBCursorRow CurrentRow)
        {
            TEDBLocalCursorRow theRow = CurrentRow as TEDBLocalCursorRow;
            // Taken before the reread, because InternalGetCurrentRow overwrites Number, with 0
            // when the cursor has no current row.
            var NumberBefore = theRow.Number;
            InternalGetCurrentRow(CurrentRow);
            FTableManager.CheckLockVisibility(NumberBefore, theRow.Number);
        }

        [Browsable(false)]
        public TEDBCatalog Catalog
        {
            get => GetCatalog();
        }
        internal TEDBCatalog GetCatalog()
        {
            TEDBCatalog result = FTableManager.VirtualTable.Catalog;
            return result;
        }

        [Browsable(false)]
        public TEDBVirtualTable Table
        {
            get => GetTable();
        }
        internal TEDBVirtualTable GetTable()
        {
            TEDBVirtualTable result = FTableManager.VirtualTable;
            return result;
        }
        /// <summary>
        /// Puts a new filter layer on top of the existing ones. The new layer starts with no active
        /// filters and no sequence range, takes over the active index of the layer below it, and
        /// gets its own range filter, so a range set on it leaves the ranges below untouched.
        /// </summary>
        public void NewFilterLayer()
        {
            // After the increment FFilterLayer equals the new array length, and the new layer's
            // slot is FFilterLayer - 1; Array.Resize keeps the entries of the lower layers.
            // Example: going from one layer to two resizes every array to length 2 and fills slot
            // 1.
            FFilterLayer++;
            Array.Resize(ref FFilters, FFilterLayer);
            Array.Resize(ref FRangeFilters, FFilterLayer);
            Array.Resize(ref FExprRangeFilters, FFilterLayer);
            Array.Resize(ref FBoundRangeFilters, FFilterLayer);
            Array.Resize(ref FSeqRanges, FFilterLayer);
            Array.Resize(ref FSeqRangeFilters, FFilterLayer);
            Array.Resize(ref FActiveIndexes, FFilterLayer);
            int Layer = FFilterLayer - 1;
            // The new list starts empty, so the new layer has no active filter until one is
            // created and activated in it.
            FFilters[Layer] = new TEDBLocalFilters(this);
            FRangeFilters[Layer] = new TEDBRangeFilter(this);
            // The range filter is kept in the layer's list, so it gets a handle there and is
            // activated and deactivated like any other filter of the layer.
            FFilters[Layer].Add(FRangeFilters[Layer], false);
            FExprRangeFilters[Layer] = new TEDBExprRangeFilter(this);
            FBoundRangeFilters[Layer] = new TEDBRangeFilter(this);
            FSeqRanges[Layer] = false;
            FSeqRangeFilters[Layer] = new TEDBSeqRangeFilter(this);
            // The first layer has no index yet: an indexed cursor sets it when an index is chosen.
            if (Layer > 0)
                FActiveIndexes[Layer] = FActiveIndexes[Layer - 1];
            else
                FActiveIndexes[Layer] = -1;
        }
        internal void AddFilter(TEDBLocalFilter Filter, bool SetDependencies = true)
        {
            // New filters always go to the top layer, the only one whose handles are visible.
            FFilters[FFilterLayer - 1].Add(Filter, SetDependencies);
        }
        /// <summary>
        /// Only the top layer's list is searched, so filters of lower layers cannot be removed this
        /// way.
        /// </summary>
        internal void DeleteFilter(TEDBLocalFilter Filter)
        {
            FFilters[FFilterLayer - 1].Delete(Filter);
        }
        /// <summary>
        /// Frees every layer's filter objects from the top down and leaves FFilterLayer at 0. The
        /// arrays keep their length, so NewFilterLayer has to run again before AddFilter or any
        /// other top-layer method is used.
        /// </summary>
        internal void DeleteAllFilters()
        {
            // Layers are released from the top down. The range filter of a layer is owned by the
            // layer's list and goes with it.
            for (int Layer = FFilterLayer - 1; Layer >= 0; Layer--)
            {
                // FreeAndNil takes an object by ref, so each entry is copied to tmp, freed there,
                // and then cleared in the array itself.
                object tmp = FFilters[Layer];
                edbcommon.FreeAndNil(ref tmp);
                FFilters[Layer] = null;
                FRangeFilters[Layer] = null;
                tmp = FExprRangeFilters[Layer];
                edbcommon.FreeAndNil(ref tmp);
                FExprRangeFilters[Layer] = null;
                tmp = FBoundRangeFilters[Layer];
                edbcommon.FreeAndNil(ref tmp);
                FBoundRangeFilters[Layer] = null;
                tmp = FSeqRangeFilters[Layer];
                edbcommon.FreeAndNil(ref tmp);
                FSeqRangeFilters[Layer] = null;
                // After the last pass FFilterLayer is 0.
                FFilterLayer--;
            }
        }
        /// <summary>
        /// Recomputes FActiveFilters from scratch over all layers, stopping at the first layer
        /// whose list is active or which has a sequence range. Callers run it after a filter is
        /// switched off or deleted, because that can leave no filter active.
        /// </summary>
        internal void CheckForActiveFilters()
        {
            // A sequence range counts as an active filter of its layer.
            FActiveFilters = false;
            for (int Layer = 0, stop = FFilterLayer - 1; Layer <= stop; Layer++)
            {
                if (FFilters[Layer].Active || FSeqRanges[Layer])
                {
                    FActiveFilters = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Called before evaluation or bitmap reads that depend on size, so that rows added to the
        /// table since the last call get bits.
        /// </summary>
        internal void UpdateFilterBitmapSize()
        {
            FFilterBitmap.BitCount = FTableManager.PhysicalRowCount;
        }
        /// <summary>
        /// Evaluates one filter of the top layer. A filter whose later filters depend on it (see
        /// TEDBLocalFilters.Validate) has those filters evaluated again after it, because they
        /// were narrowed by its old result. A false result means the progress check asked to stop.
        /// </summary>
        internal bool EvaluateFilter(TEDBLocalFilter FilterToEvaluate, bool WantProgress = false)
        {
            // True means no stop request. It is also the result when no filter is in effect, since
            // nothing is evaluated then.
            bool result = true;
            if (FiltersInEffect)
            {
                UpdateFilterBitmapSize();
                TEDBLocalFilters Filters = FFilters[FFilterLayer - 1];
                // Example: with filters at positions 0, 1 and 2 and this one at 1, Dependencies
                // evaluates positions 1 and 2; without it only the filter at 1 is evaluated. Both
                // work against the top layer's active index.
                if (FilterToEvaluate.Dependencies)
                    result = Filters.EvaluateFrom(FilterToEvaluate.Position, FFilterBitmap.BitCount, FActiveIndexes[FFilterLayer - 1], WantProgress);
                else
                    result = Filters.Evaluate(FilterToEvaluate, FFilterBitmap.BitCount, FActiveIndexes[FFilterLayer - 1], WantProgress);
            }
            return result;
        }
        /// <summary>
        /// Evaluates each layer's filters from position 0, bottom layer first, and stops at the
        /// first layer whose evaluation returns false. It does not resize the bitmap, so
        /// RefreshFilters resizes it first.
        /// </summary>
        internal bool EvaluateAllFilters(bool WantProgress = false)
        {
            bool result = true;
            if (FiltersInEffect)
            {
                // Each layer is evaluated against its own active index.
                for (int Layer = 0, stop = FFilterLayer - 1; Layer <= stop && result; Layer++)
                    result = FFilters[Layer].EvaluateFrom(0, FFilterBitmap.BitCount, FActiveIndexes[Layer], WantProgress);
            }
            return result;
        }
        /// <summary>
        /// Closes the registered view managers from the last added to the first and clears their
        /// slots, leaving the fixed six-slot array ready for AddViewManager again.
        /// </summary>
        internal void CloseViewManagers()
        {
            for (int i = FNumViewManagers - 1; i >= 0; i += -1)
            {
                FViewManagers[i].Close(false);
                FViewManagers[i] = null;
            }
            FNumViewManagers = 0;
        }
        /// <summary>
        /// Switching Static on with no active filter fills the bitmap with every physical row, so
        /// FiltersInEffect, now true, still shows all rows. With active filters the bitmap already
        /// holds their result and is kept as it is. Example: 500 physical rows and no filters give
        /// FFilterRowCount 500 with all 500 bits set. Switching it off only clears the flag.
        /// </summary>
        internal void SetStatic(bool Value)
        {
            FStatic = Value;
            if (FStatic && !FActiveFilters)
            {
                UpdateFilterBitmapSize();
                FFilterRowCount = FFilterBitmap.BitCount;
                FFilterBitmap.SetBits();
            }
        }
        protected internal int UpdateCounter
        {
            get { return FUpdateCounter; }
        }
        protected internal TEDBCursorRowsetNavigator RowsetNavigator
        {
            get { return FRowsetNavigator; }
        }
        protected internal bool ActiveFilters
        {
            get { return FActiveFilters; }
        }
        protected internal TEDBSparseBitmap FilterBitmap
        {
            get { return FFilterBitmap; }
        }
        protected internal bool Constrained
        {
            get { return FConstrained; }
            set { FConstrained = value; }
        }
        protected internal bool Static
        {
            get { return FStatic; }
            // Goes through SetStatic so the bitmap is filled when Static is switched on.
            set { SetStatic(value); }
        }
        protected internal int StartSequenceNumber
        {
            get { return FStartSequenceNumber; }
        }
        protected internal int EndSequenceNumber
        {
            get { return FEndSequenceNumber; }
        }
        protected internal override bool GetBOF()
        {
            bool result = FRowsetNavigator.BoF;
            return result;
        }
        protected internal override bool GetEOF()
        {
            bool result = FRowsetNavigator.EoF;
            return result;
        }
        /// <summary>
        /// A static cursor counts as filtered even with no filter, so its frozen bitmap decides the
        /// row count and which rows are visible.
        /// </summary>
        protected internal override bool GetFiltersInEffect()
        {
            bool result = FStatic || FActiveFilters;
            return result;
        }
        protected internal override double GetFilterExecutionTime()
        {
            double result = FTotalFilterExecutionTime;
            return result;
        }
        /// <summary>
        /// No key range exists without an index, so this reports none, and the start and end value
        /// getters below return null.
        /// </summary>
        protected internal override bool GetRangeInEffect()
        {
            bool result = false;
            return result;
        }
        protected internal override TEDBKeyValues GetRangeStartValues()
        {
            TEDBKeyValues result = null;
            return result;
        }
        protected internal override TEDBKeyValues GetRangeEndValues()
        {
            TEDBKeyValues result = null;
            return result;
        }
        protected internal override int GetRowNumber()
        {
            int result = FRowsetNavigator.RowNumber;
            return result;
        }
        /// <summary>
        /// Moves to an absolute row number. The loop repeats while GotoNumber or ValidatePosition
        /// sets RecordLocked, refreshing filters between tries, and settles only on a position
        /// found undisturbed.
        /// </summary>
        protected internal override void SetRowNumber(int Value)
        {
            try
            {
                try
                {
                    bool RecordLocked = true;
                    var cursorRowsetNavigator = FRowsetNavigator;
                    while (RecordLocked)
                    {
                        RecordLocked = false;
                        cursorRowsetNavigator = FRowsetNavigator;
                        // Direction 0 is the value used by every jump to a given row here,
                        // RepositionActiveRow and RepositionNewRow included; First and Next pass
                        // 1, Prior and Last pass 2.
                        cursorRowsetNavigator.GotoNumber(Value, 0, ref RecordLocked);
                        if (!RecordLocked)
                            cursorRowsetNavigator.ValidatePosition(0,
                                    ref RecordLocked);
                        if (RecordLocked)
                            InternalRefresh();
                    }
                }
                finally
                {
                    // Released in every case, also after an exception, so a failed move does not
                    // leave the table's read lock behind.
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                // The session manager gets the exception together with a number for this
                // operation, and the bare throw then rethrows it with its original stack.
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 215);
                throw;
            }
            // Reached only when the move succeeded; it checks the new position against the filters
            // with the same direction value 0.
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Filtered: the maintained count of bits set. Unfiltered: the table's row count. Example:
        /// 1000 rows with a filter that keeps 37 report 37.
        /// </summary>
        protected internal override int GetRowCount()
        {
            int result;
            if (FiltersInEffect)
                result = FFilterRowCount;
            else
                result = FTableManager.RowCount;
            return result;
        }
        /// <summary>
        /// Ignores filters, unlike GetRowCount.
        /// </summary>
        protected internal override int GetTotalRowCount()
        {
            int result = FTableManager.RowCount;
            return result;
        }
        /// <summary>
        /// Blob reads go straight to the table manager; the cursor only adds the error report.
        /// </summary>
        protected internal override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream,
                bool Decompress)
        {
            try
            {
                FTableManager.ReadBlobStream(RowVersion, BlockNumber, BlobStream, Decompress);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 190);
                throw;
            }
        }
        /// <summary>
        /// BlockNumber and CompressedSize come back from the table manager through ref.
        /// </summary>
        protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream,
                int BlobCompression, ref int CompressedSize)
        {
            try
            {
                FTableManager.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 191);
                throw;
            }
        }
        /// <summary>
        /// Tests proposed row values against the active filters of every layer without touching the
        /// bitmap; CheckConstrained uses it before Insert and Update. The loop does not stop at the
        /// first failure: each active filter is still asked.
        /// </summary>
        protected internal virtual bool CheckRow(TEDBRowValues NewRowValues)
        {
            TEDBLocalFilter filter;
            bool result;
            // For an unfiltered cursor the check falls back to CheckWithinRange.
            if (FiltersInEffect)
            {
                result = true;
                for (int Layer = 0; Layer <= FFilterLayer - 1; Layer++)
                for (int i = 0, stop = FFilters[Layer].Count - 1; i <= stop; i++)
                {
                    filter = FFilters[Layer].Filters[i];
                    bool pass;
                    if (filter.Active)
                    {
                        pass = filter.CheckRow(NewRowValues);
                    }
                    else
                        pass = true;
                    result = result && pass;
                }
            }
            else
                result = CheckWithinRange(NewRowValues);
            return result;
        }
        /// <summary>
        /// Brings the bitmap and FFilterRowCount up to date for one row the cursor has just
        /// inserted, updated or deleted, and returns whether the row stays visible. A static cursor
        /// leaves its bitmap alone and returns true.
        /// </summary>
        protected internal bool ValidateRow(int ExistingRowNumber, byte ExistingRowStatus, TEDBRowValues ExistingRowValues)
        {
            bool result;
            if (!FStatic)
            {
                TEDBLocalFilter filter;
                // Status 1 is what Delete sets on a removed row; any other status is handled as a
                // live row.
                if (ExistingRowStatus != 1)
                {
                    if (FiltersInEffect)
                    {
                        UpdateFilterBitmapSize();
                        // The bit is set first so the per-filter checks start from a visible row,
                        // and a row that fails is cleared again. Example: row 12 unset with a
                        // count of 40 becomes set with 41, and if any active filter rejects it,
                        // cleared again with 40.
                        if (!FFilterBitmap.BitSet(ExistingRowNumber))
                        {
                            FFilterBitmap.SetBit(ExistingRowNumber);
                            FFilterRowCount++;
                        }
                        result = true;
                        for (int Layer = 0; Layer <= FFilterLayer - 1; Layer++)
                        for (int i = 0, stop = FFilters[Layer].Count - 1; i <= stop; i++)
                        {
                            filter = FFilters[Layer].Filters[i];
                            bool pass;
                            if (filter.Active)
                            {
                                pass = filter.ValidateRow(ExistingRowNumber, ExistingRowValues);
                            }
                            else
                                pass = true;
                            result = result && pass;
                        }
                        if (!result)
                        {
                            FFilterBitmap.ClearBit(ExistingRowNumber);
                            FFilterRowCount--;
                        }
                    }
                    else
                        result = true;
                }
                else
                {
                    // A deleted row is never reported as visible.
                    result = false;
                    if (FiltersInEffect)
                    {
                        UpdateFilterBitmapSize();
                        if (FFilterBitmap.BitSet(ExistingRowNumber))
                        {
                            FFilterBitmap.ClearBit(ExistingRowNumber);
                            FFilterRowCount--;
                        }
                        // Each layer's list is also given the deleted row number.
                        for (int Layer = 0; Layer <= FFilterLayer - 1; Layer++)
                            FFilters[Layer].DeleteRow(ExistingRowNumber);
                    }
                }
            }
            else
                result = true;
            return result;
        }
        /// <summary>
        /// Answers whether a row is visible through the cursor; with no filter in effect every row
        /// is.
        /// </summary>
        protected internal virtual bool RowValid(int ExistingRowNumber)
        {
            bool result;
            if (FiltersInEffect)
            {
                // Row numbers past the bitmap are rows added since the last resize. They are
                // reported as not visible. The cursor's bitmap holds the rows that pass the
                // filters of every layer and the sequence ranges.
                if (ExistingRowNumber <= FFilterBitmap.BitCount)
                {
                    result = FFilterBitmap.BitSet(ExistingRowNumber);
                }
                else
                    result = false;
            }
            else
                result = true;
            return result;
        }
        /// <summary>
        /// Returns true when it refreshed. InternalNext, InternalPrior and GetCurrentRow use that
        /// to put the navigator back on its row, since the rebuilt bitmap may have changed what is
        /// visible.
        /// </summary>
        protected internal bool InternalRefresh(bool Force = false)
        {
            bool result = false;
            // Static cursors never re-evaluate filters. Their row set stays as it was when Static
            // was set. Force rebuilds the filters even when the table has not changed.
            if (!FStatic && (Force || FUpdateCounter != FTableManager.UpdateCounter))
            {
                result = true;
                FUpdateCounter = FTableManager.UpdateCounter;
                RefreshFilters();
            }
            return result;
        }
        /// <summary>
        /// Puts the rowset navigator on the row that another navigator has found. A row number of
        /// 0 means no row, and clears the navigator's row.
        /// </summary>
        protected internal void RepositionRow(int NewRowNumber, int Direction, ref bool FoundChanges)
        {
            // Cleared first, so the branch that clears the row reports no changes.
            FoundChanges = false;
            if (NewRowNumber > 0)
                FRowsetNavigator.GotoNumber(NewRowNumber, Direction, ref FoundChanges);
            else
                FRowsetNavigator.Row = null;
        }
        /// <summary>
        /// Builds the key of RowValues for an index in that index's key buffer, in the order of
        /// its columns. -1 means the active index. The row ID (column 0) goes with the key only
        /// for index types 0, 2 and 3, so duplicate keys there can still be told apart.
        /// </summary>
        protected internal void SetKeyValues(TEDBRowValues RowValues, int IndexNumber = -1)
        {
            if (IndexNumber == -1)
                IndexNumber = ActiveIndex;
            TEDBIndex LIndex = Indexes[IndexNumber];
            // DeleteAll empties the buffer, so no value from an earlier key stays in the new one.
            FKeyValues[IndexNumber].DeleteAll();
            for (int I = 0, stop = LIndex.IndexColumns.Count - 1; I <= stop; I++)
                FKeyValues[IndexNumber].Add(RowValues.Items[LIndex.IndexColumns[I].SourceColumn.Position]);
            if ((LIndex.IndexType == 0) || (LIndex.IndexType == 2) || (LIndex.IndexType == 3))
                FKeyValues[IndexNumber].RowID = RowValues.Items[0].AsInteger;
            else
                FKeyValues[IndexNumber].RowID = 0;
        }
        /// <summary>
        /// Key ranges need an index: only an indexed cursor sets them, and it overrides this check.
        /// Without one every row is inside the range.
        /// </summary>
        public virtual bool CheckRangeFilter(TEDBRangeFilter Filter, TEDBRowValues RowValues, int IndexNumber)
        {
            bool result = true;
            return result;
        }
        protected internal TEDBIndexKeyValues GetKeyValues(int IndexNumber)
        {
            TEDBIndexKeyValues result = FKeyValues[IndexNumber];
            return result;
        }
        /// <summary>
        /// Copies the key last built for an index into KeyValues.
        /// </summary>
        protected internal void AssignKeyValues(TEDBKeyValues KeyValues, int IndexNumber)
        {
            // RowID is set separately, after the values are assigned.
            KeyValues.Assign((TEDBValues)FKeyValues[IndexNumber]);
            KeyValues.RowID = FKeyValues[IndexNumber].RowID;
        }
        /// <summary>
        /// A remote client keeps its own position; the server cursor is put back on the client's
        /// row only when it is no longer synchronized with it.
        /// </summary>
        [Browsable(false)]
        public bool Synchronized
        {
            get { return FSynchronized; }
            set { FSynchronized = value; }
        }
        [Browsable(false)]
        public TEDBCursorRow SynchronizeRow
        {
            get { return FSynchronizeRow; }
        }
        /// <summary>
        /// Frees any earlier synchronize row before making a new one from CreateRow, so repeated
        /// calls leave one row.
        /// </summary>
        public void CreateSynchronizeRow()
        {
            object tmp = FSynchronizeRow;
            edbcommon.FreeAndNil(ref tmp);
            FSynchronizeRow = CreateRow();
        }
        /// <summary>
        /// The last error met by a cursor operation; it is recorded before the session manager
        /// handles it and it is rethrown.
        /// </summary>
        [Browsable(false)]
        public Exception Error
        {
            get { return FError; }
            set { FError = value; }
        }
        public override string GetCollationName(int ID)
        {
            string result = FTableManager.DatabaseManager.SessionManager.GetCollationName(ID);
            return result;
        }
        /// <summary>
        /// Locks the row for this cursor and checks that it is still the version that was read.
        /// KeepTransactionLock keeps the lock until the end of a transaction that is in progress.
        /// </summary>
        protected internal void InternalLockRow(TEDBCursorRow RowToLock, bool KeepTransactionLock = true)
        {
            TEDBLocalCursorRow theRow = RowToLock as TEDBLocalCursorRow;
            FTableManager.LockAndRefresh(this, theRow.Number, theRow.Version, theRow.UpdateCounter, false, false, KeepTransactionLock);
        }
        /// <summary>
        /// A lock kept for the transaction stays with the transaction when the table manager
        /// releases the row, so IncludeTransaction needs no handling here.
        /// </summary>
        protected internal void InternalUnlockRow(TEDBCursorRow RowToUnlock, bool IncludeTransaction = true)
        {
            TEDBLocalCursorRow theRow = RowToUnlock as TEDBLocalCursorRow;
            FTableManager.Unlock(theRow.Number);
        }

        /// <summary>
        /// Works out the query-added generated columns in list order, each against the row values
        /// as filled so far, so a later column's expression sees the results of the earlier ones.
        /// </summary>
        protected internal void SetGeneratedRowValues(TEDBRowValues RowValues)
        {
            TEDBColumn col;
            TEDBLocalExprEvaluator evaluator;
            // stop is the last index of the cursor's generated-column list. Example: a table with
            // 2 generated columns and a query that adds 3 gives stop 4, and the loop below runs i
            // from 2 to 4.
            int stop = Columns.GeneratedColumns.Count - 1;
            evaluator = TableManager.Evaluator;
            // The evaluator is shared, so its context is saved and restored around the work.
            TEDBEvaluatorContext saveContext = evaluator.NewContext(TableManager.Context);
            try
            {
            // The cursor's columns are its table's columns followed by those a query result adds,
            // so the table's own generated columns come first in the list. They keep the values
            // stored when the row was written; only the ones after them are worked out here.
            for (int i = TableManager.Columns.GeneratedColumns.Count; i <= stop; i++)
            {
                col = Columns.GeneratedColumns[i];
                evaluator.Context.CurrentRowValues = RowValues;
                evaluator.Evaluate(col.GenerateExpr.Tokens);
                // The evaluated result sits in the expression's root token and is copied into the
                // column's slot of the row.
                RowValues.Items[col.Position].Assign(col.GenerateExpr.Tokens.Value);
            }
            }
            finally
            {
                evaluator.RestoreContext(saveContext);
            }
        }
        /// <summary>
        /// Copies the navigator's current row into CurrentRow, with its number, status, version and
        /// counters, then fills the query-added generated columns through PrepareRow. With no
        /// current row (RowNumber 0) the values are cleared and every marker is set to 0.
        /// </summary>
        protected internal override void InternalGetCurrentRow(TEDBCursorRow CurrentRow)
        {
            TEDBLocalCursorRow theRow = CurrentRow as TEDBLocalCursorRow;
            if (RowNumber != 0)
            {
                theRow.Number = FRowsetNavigator.Row.Number;
                theRow.Status = FRowsetNavigator.Row.Status;
                theRow.Version = FRowsetNavigator.Row.Version;
                theRow.UpdateCounter = FRowsetNavigator.Row.UpdateCounter;
                theRow.InternalCounter = FRowsetNavigator.Row.InternalCounter;
                theRow.Values.Assign(FRowsetNavigator.RowValues);
                PrepareRow(theRow);
            }
            else
            {
                theRow.Values.Clear();
                theRow.Status = 0;
                theRow.Number = 0;
                theRow.Version = 0;
                theRow.UpdateCounter = 0;
                theRow.InternalCounter = 0;
            }
        }
        /// <summary>
        /// Steps forward without the final filtered-position check, which Next adds. The refresh
        /// and reposition first put the navigator back on its row when the bitmap changed, so the
        /// step starts from the right place.
        /// </summary>
        protected internal override void InternalNext()
        {
            try
            {
                try
                {
                    if (InternalRefresh())
                        RepositionActiveRow();
                    {
                        bool RecordLocked = true;
                        var cursorRowsetNavigator = FRowsetNavigator;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            cursorRowsetNavigator = FRowsetNavigator;
                            cursorRowsetNavigator.Next(ref RecordLocked);
                            if (!RecordLocked)
                                cursorRowsetNavigator.ValidatePosition(1, ref RecordLocked);
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 212);
                throw;
            }
        }
        /// <summary>
        /// Mirror of InternalNext moving backwards, with direction 2 as Last uses.
        /// </summary>
        protected internal override void InternalPrior()
        {
            try
            {
                try
                {
                    if (InternalRefresh())
                        RepositionActiveRow();
                    {
                        bool RecordLocked = true;
                        var cursorRowsetNavigator = FRowsetNavigator;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            cursorRowsetNavigator = FRowsetNavigator;
                            cursorRowsetNavigator.Prior(ref RecordLocked);
                            if (!RecordLocked)
                                cursorRowsetNavigator.ValidatePosition(2, ref RecordLocked);
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 213);
                throw;
            }
        }
        /// <summary>
        /// Puts the navigator back on the row number it reports now, retrying through refreshes
        /// while positioning is disturbed; a row number of 0 or less clears the navigator's row.
        /// Callers run it after anything that may rebuild the bitmap or rewrite the row.
        /// </summary>
        protected internal virtual void RepositionActiveRow()
        {
            {
                bool RecordLocked = true;
                var cursorRowsetNavigator_ = FRowsetNavigator;
                while (RecordLocked)
                {
                    RecordLocked = false;
                    // RowNumber is read on each try, so after a refresh the row number the
                    // navigator then reports is used.
                    if (RowNumber > 0)
                    {
                        cursorRowsetNavigator_ = FRowsetNavigator;
                        cursorRowsetNavigator_.GotoNumber(RowNumber, 0, ref RecordLocked);
                        if (!RecordLocked)
                            cursorRowsetNavigator_.ValidatePosition(0, ref RecordLocked);
                    }
                    else
                        FRowsetNavigator.Row = null;
                    if (RecordLocked)
                        InternalRefresh();
                }
            }
        }
        /// <summary>
        /// Same as RepositionActiveRow, but for a row number the caller supplies.
        /// </summary>
        protected internal virtual void RepositionNewRow(int NewRowNumber)
        {
            {
                bool RecordLocked = true;
                var cursorRowsetNavigator_ = FRowsetNavigator;
                while (RecordLocked)
                {
                    RecordLocked = false;
                    if (NewRowNumber > 0)
                    {
                        cursorRowsetNavigator_ = FRowsetNavigator;
                        cursorRowsetNavigator_.GotoNumber(NewRowNumber, 0, ref RecordLocked);
                        if (!RecordLocked)
                            cursorRowsetNavigator_.ValidatePosition(0, ref RecordLocked);
                    }
                    else
                        FRowsetNavigator.Row = null;
                    if (RecordLocked)
                        InternalRefresh();
                }
            }
        }
        /// <summary>
        /// In rowset order every row ahead qualifies, so the whole read-ahead is used. The rowset
        /// navigator asks the cursor for this when no filter is in effect, so the cursor does not
        /// ask the navigator back; an indexed cursor asks its index navigator instead.
        /// </summary>
        protected internal virtual int GetReadAhead(int StartingRowNumber, int Direction, int MaxReadAhead)
        {
            // Example: a forward read with MaxReadAhead 50 returns 50; rdNone returns 1, the row
            // asked for alone.
            int result = (Direction == (int)TEDBReadDirection.rdNone) ? 1 : MaxReadAhead;
            return result;
        }
        /// <summary>
        /// Looks a handle up in the top layer. An unknown handle raises a filter error.
        /// </summary>
        protected internal TEDBLocalFilter ValidateFilter(int FilterHandle)
        {
            TEDBLocalFilter result = FFilters[FFilterLayer - 1].Validate(FilterHandle);
            return result;
        }
        /// <summary>
        /// Builds a filter from already parsed tokens and returns the filter object rather than a
        /// handle; ActivateQueryFilter and DropQueryFilter take its handle. The filter goes to the
        /// top layer.
        /// </summary>
        public virtual TEDBQueryFilter CreateQueryFilter(TEDBEvaluatorContext Context, TEDBExprToken FilterTokens, bool CaseInsensitiveMatch,
                bool NoPartialMatch, bool OptimizationCosts, double NoIndexThreshhold, bool CopyFilterTokens, TEDBExprToken TargetTableToken,
                bool SetDependencies)
        {
            TEDBQueryFilterExpr FilterExpression = null;
            // On any failure during set-up the new filter is freed and the exception is passed on.
            // A filter is added to the list only after Optimize succeeds, because its place in the
            // list depends on the optimize type the optimizer gives it.
            var NewFilter = new TEDBQueryFilter(this, Context);
            try
            {
                FilterExpression = NewFilter.Expr as TEDBQueryFilterExpr;
                FilterExpression.CopyTokens = CopyFilterTokens;
                FilterExpression.Tokens = FilterTokens;
                FilterExpression.CostOptimization = OptimizationCosts;
                FilterExpression.NoIndexThreshhold = NoIndexThreshhold;
                if (TargetTableToken != null)
                    FilterExpression.SetupLinkedColumns(TargetTableToken);
                FilterExpression.Normalize(CaseInsensitiveMatch, NoPartialMatch);
                // Preparing against the active index happens here only when the tokens were
                // copied.
                if (CopyFilterTokens)
                    NewFilter.Prepare(ActiveIndex);
                // Expr is read again after Prepare, so Optimize works on whatever expression the
                // filter holds at that point.
                FilterExpression = NewFilter.Expr as TEDBQueryFilterExpr;
                FilterExpression.Optimize();
                AddFilter(NewFilter, SetDependencies);
                return NewFilter;
            }
            catch (System.ApplicationException ex)
            {
                {
                    object tmp = NewFilter;
                    edbcommon.FreeAndNil(ref tmp);
                    NewFilter = tmp as TEDBQueryFilter;
                }
                throw;
            }
            catch (System.Exception ex)
            {
                {
                    object tmp = NewFilter;
                    edbcommon.FreeAndNil(ref tmp);
                    NewFilter = tmp as TEDBQueryFilter;
                }
                throw;
            }
        }
        /// <summary>
        /// Rebuilds the bitmap from the filters' stored results without evaluating anything, so
        /// callers evaluate first (RefreshFilters, ActivateFilter) or only need a rebuild. With a
        /// bitmap of size 0, nothing is built and the count is 0.
        /// </summary>
        protected internal virtual void BuildFilter()
        {
            if (FiltersInEffect)
            {
                if (FFilterBitmap.BitCount > 0)
                {
                    // Starts from every row visible. If no layer has an active filter or sequence
                    // range, as for a static cursor without filters, the bitmap stays all set.
                    FFilterRowCount = FFilterBitmap.BitCount;
                    FFilterBitmap.SetBits();
                    // first stays false until a filter's bitmap has been copied in; it is passed
                    // by ref through all layers, so only the very first active filter is copied
                    // and the rest are ANDed.
                    bool first = false;
                    for (int Layer = 0, stop = FFilterLayer - 1; Layer <= stop; Layer++)
                    {
                        // The first active filter's bitmap is copied outright and later ones are
                        // ANDed in, over all layers. A row is visible only if every active filter
                        // keeps it. The active range filters of a layer are merged into its
                        // bounding range, which then reports the range in effect.
                        bool foundExpr = false;
                        bool foundRange = false;
                        FBoundRangeFilters[Layer].Active = false;
                        FFilters[Layer].Build(FFilterBitmap, FBoundRangeFilters[Layer], ref foundExpr, ref foundRange, ref first);
                        FBoundRangeFilters[Layer].Active = foundRange;
                        // A sequence range picks its rows out of those that pass everything so
                        // far, so it is applied after the filters of its layer.
                        if (FSeqRanges[Layer])
                        {
                            // The sequence range is worked out afresh against the layer's active
                            // index each time the bitmap is built.
                            FSeqRangeFilters[Layer].Update(TEDBTokenOperator.toNONE, FActiveIndexes[Layer], false);
                            // Assign replaces the bitmap, so whatever the sequence range picks
                            // from the rows left so far becomes the new bitmap.
                            FFilterBitmap.Assign(FSeqRangeFilters[Layer].Bitmap);
                            // first is set so filters of higher layers are ANDed into the sequence
                            // range's rows rather than copied over them.
                            first = true;
                        }
                    }
                    // Replaces the provisional count set above with the number of bits now set.
                    FFilterRowCount = FFilterBitmap.TotalBitsSet();
                }
                else
                    FFilterRowCount = 0;
            }
        }
        /// <summary>
        /// Builds the bitmap of a sequence range: the rows that pass the cursor's bitmap are
        /// counted in the order of the index, and those numbered StartSequenceNumber to
        /// EndSequenceNumber (1-based, both included) are set. The keys of the first and the last
        /// row taken are returned in StartKeyValues and EndKeyValues.
        /// </summary>
        public void BuildSeqRangeBitmap(TEDBSparseBitmap Bitmap, int IndexNumber, int StartSequenceNumber, int EndSequenceNumber,
                TEDBKeyValues StartKeyValues, TEDBKeyValues EndKeyValues)
        {
            // Sized like the cursor's bitmap so the two can be combined by BuildFilter.
            Bitmap.BitCount = FFilterBitmap.BitCount;
            TEDBIndexNavigator Navigator = new TEDBIndexNavigator(FTableManager.IndexManager(), IndexNumber);
            try
            {
                bool FoundChanges = true;
                // The walk starts over when the index pages change under it.
                while (FoundChanges)
                {
                    FoundChanges = false;
                    Bitmap.ClearBits();
                    StartKeyValues.Clear();
                    EndKeyValues.Clear();
                    int SequenceNumber = 0;
                    Navigator.First(ref FoundChanges);
                    // The walk ends once EndSequenceNumber visible rows have been counted.
                    // Example: visible rows met in index order 9, 3, 8, 5 with a range of 2 to 3
                    // give bits 3 and 8, the start key from row 3 and the end key from row 8; an
                    // end of 0 or less sets nothing.
                    while (!FoundChanges && !Navigator.EoF && SequenceNumber < EndSequenceNumber)
                    {
                        int Number = Navigator.RowNumber;
                        if (Number > 0 && Number <= FFilterBitmap.BitCount && FFilterBitmap.BitSet(Number))
                        {
                            SequenceNumber++;
                            if (SequenceNumber >= StartSequenceNumber)
                            {
                                // A start below 1 is treated like 1, so the first counted row
                                // supplies the start key.
                                if (SequenceNumber == StartSequenceNumber || StartSequenceNumber < 1 && SequenceNumber == 1)
                                {
                                    StartKeyValues.Assign((TEDBValues)Navigator.Key);
                                    StartKeyValues.RowID = Navigator.Key.RowID;
                                }
                                // Overwritten for each row taken, so the last row kept ends up as
                                // the end key.
                                EndKeyValues.Assign((TEDBValues)Navigator.Key);
                                EndKeyValues.RowID = Navigator.Key.RowID;
                                Bitmap.SetBit(Number);
                            }
                        }
                        Navigator.Next(ref FoundChanges);
                    }
                }
            }
            finally
            {
                // The navigator is freed even when the walk throws.
                object tmp = Navigator;
                edbcommon.FreeAndNil(ref tmp);
                Navigator = tmp as TEDBIndexNavigator;
            }
        }
        /// <summary>
        /// Full re-evaluation: resize, evaluate every layer, rebuild. It does nothing when no
        /// filter is in effect, and InternalRefresh does not call it for a static cursor.
        /// </summary>
        protected internal virtual void RefreshFilters()
        {
            if (FiltersInEffect)
            {
                UpdateFilterBitmapSize();
                EvaluateAllFilters();
                BuildFilter();
            }
        }
        /// <summary>
        /// Always throws; LoadStreamRecord, LoadFromStream, SaveToStream and SaveStreamRecord use
        /// it as their error branch, with the message wrapped in the cursor stream text.
        /// </summary>
        protected internal virtual void StreamError([In] string ErrorMsg)
        {
            int errCode = 1003;
            string errMsg = "An error occurred in the cursor stream ("
                            + "%s" + ")";
            string[] argsArray = { ErrorMsg };
            throw new EEDBException(errCode, edbstring.FormatString(errMsg, argsArray));
        }
        /// <summary>
        /// The nesting limit in the message is the same 6 that sizes FViewManagers and that
        /// AddViewManager checks.
        /// </summary>
        protected internal virtual void ViewNestingError([In] string ViewName)
        {
            int errCode = 902;
            string errMsg = "An error occurred with the view " + "%s" + " (" + "%s" + ")";
            string[] argsArray = { ViewName, edbstring.FormatString("Views cannot be nested more than %s levels deep",
                    new string[] { edbstring.IntToString(6) }) };
            throw new EEDBException(errCode, edbstring.FormatString(errMsg, argsArray));
        }
        /// <summary>
        /// Appends to the next free slot. A null manager is ignored; with 6 already registered the
        /// call raises instead of writing past the array.
        /// </summary>
        protected internal void AddViewManager(TEDBViewManager ViewManagerToAdd)
        {
            if (ViewManagerToAdd != null)
            {
                if (FNumViewManagers == 6)
                {
                    ViewNestingError(ViewManagerToAdd.View.Name);
                }
                else
                {
                    FViewManagers[FNumViewManagers] = ViewManagerToAdd;
                    FNumViewManagers++;
                }
            }
        }
        protected internal virtual void ConstrainedError()
        {
            throw new EEDBException(1009,
                    "The cursor is constrained and this row violates the current cursor constraint condition(s)");
        }
        /// <summary>
        /// Runs before Insert and Update touch the table, so a constrained cursor refuses rows it
        /// would not show. Without filters CheckRow falls back to CheckWithinRange, which accepts
        /// every row here.
        /// </summary>
        protected internal void CheckConstrained(TEDBRowValues RowValues)
        {
            if (FConstrained && !CheckRow(RowValues))
                ConstrainedError();
        }
        protected internal virtual void LocateError([In] string ErrorMsg)
        {
            int errCode = 1002;
            string errMsg = "A locate error occurred (" + "%s" + ")";
            string[] argsArray = { ErrorMsg };
            throw new EEDBException(errCode, edbstring.FormatString(errMsg, argsArray));
        }
        /// <summary>
        /// Raises on the first computed or generated column found, in list order; computed is
        /// tested before generated.
        /// </summary>
        protected internal void CheckForLocateVirtualColumns(TEDBMappedCursorColumns ColumnsToCheck)
        {
            TEDBCursorColumn col;
            for (int i = 0, stop = ColumnsToCheck.Count - 1; i <= stop; i++)
            {
                col = ColumnsToCheck[i];
                if (col.SourceColumn.Computed)
                    LocateError(edbstring.FormatString("The computed column %s cannot be searched on", new string[] { col.Name }));
                else if (col.SourceColumn.Generated)
                    LocateError(edbstring.FormatString("The generated column %s cannot be searched on", new string[] { col.Name }));
            }
        }
        /// <summary>
        /// Builds a cursor over TableManagerToUse, taking the character set from the session
        /// settings. The table's columns and indexes are copied into the cursor so that an index
        /// position matches its slot in FKeyValues.
        /// </summary>
        public TEDBLocalCursor(TEDBVirtualTableManager TableManagerToUse, [In] string CursorName,
                bool OpenReadOnly = false, bool OpenExclusive = false) : base(CursorName, TableManagerToUse.DatabaseManager.SessionManager.Settings.CharacterSet, OpenReadOnly, OpenExclusive)
        {
            var tableManagerToUse = TableManagerToUse;
            FTableManager = tableManagerToUse;
            // The cursor registers itself with both the session's list and the database's list
            // here, and Dispose removes it from both.
            FTableManager.DatabaseManager.SessionManager.Cursors.AddObject(this);
            FTableManager.DatabaseManager.Cursors.SetObject(this);
            // Columns and indexes are assigned before the navigator and key buffers, which are
            // built from them.
            Columns.Assign(FTableManager.Columns, true);
            Indexes.Assign(FTableManager.Indexes, true);
            FRowsetNavigator = new TEDBCursorRowsetNavigator(this, FTableManager.RowsetManager());
            // Starts with size 0; UpdateFilterBitmapSize sizes it before use.
            FFilterBitmap = new TEDBSparseBitmap(true, true, 0);
            // The first filter layer is made here; query results can put more layers on top.
            NewFilterLayer();
            // One key buffer per index, in the order of Indexes, so an index position is a slot.
            FKeyValues = new TEDBIndexKeyValues[Indexes.Count];
            for (int I = 0, stop = Indexes.Count - 1; I <= stop; I++)
            {
                // Index type 4 gets the contained-index key buffer; every other type gets the
                // plain one.
                if (Indexes[I].IndexType != 4)
                    FKeyValues[I] = new TEDBIndexKeyValues(FTableManager.DatabaseManager.SessionManager.Settings.CharacterSet, Indexes[I]);
                else
                    FKeyValues[I] = new TEDBContainedIndexKeyValues(FTableManager.DatabaseManager.SessionManager.Settings.CharacterSet, Indexes[I]);
                // Capacity matches the index's column count, the number of values SetKeyValues
                // adds.
                FKeyValues[I].Capacity = Indexes[I].IndexColumns.Count;
            }
            // A new cursor counts as synchronized, so SynchronizeToBookmark does nothing until
            // Synchronized is set to false.
            FSynchronized = true;
            FViewManagers = new TEDBViewManager[6];
            FNumViewManagers = 0;
            // Snapshot of the table's counter, so the first InternalRefresh rebuilds filters only
            // if the table changed after the cursor was opened, or when forced.
            FUpdateCounter = FTableManager.UpdateCounter;
        }
        /// <summary>
        /// Unregisters from the database and session lists, then frees what the cursor owns and
        /// closes the table manager. Disposed_ keeps a second call from repeating the work.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                FTableManager.DatabaseManager.Cursors.ClearObject(this);
                FTableManager.DatabaseManager.SessionManager.Cursors.RemoveObject(this);
                try
                {
                    // View managers are closed before the filters and the navigator are freed.
                    CloseViewManagers();
                    DeleteAllFilters();
                    {
                        object tmp = FRowsetNavigator;
                        edbcommon.FreeAndNil(ref tmp);
                        FRowsetNavigator = tmp as TEDBCursorRowsetNavigator;
                    }
                    {
                        object tmp = FFilterBitmap;
                        edbcommon.FreeAndNil(ref tmp);
                        FFilterBitmap = tmp as TEDBSparseBitmap;
                    }
                    {
                        // The statement value handed over with the cursor and the cache of
                        // cached updates belong to the cursor and go with it.
                        object tmp = FStatementValue;
                        edbcommon.FreeAndNil(ref tmp);
                        FStatementValue = tmp as TEDBStatementValue;
                        tmp = FCachedUpdatesCursor;
                        edbcommon.FreeAndNil(ref tmp);
                        FCachedUpdatesCursor = tmp as TEDBIndexedLocalCursor;
                    }
                    // FKeyValues may be null, and then no buffer is freed.
                    for (int I = 0, stop = (FKeyValues != null ? FKeyValues.Length : 0) - 1; I <= stop; I++)
                    {
                        object tmp = FKeyValues[I];
                        edbcommon.FreeAndNil(ref tmp);
                        FKeyValues[I] = tmp as TEDBIndexKeyValues;
                    }
                    {
                        object tmp = FSynchronizeRow;
                        edbcommon.FreeAndNil(ref tmp);
                        FSynchronizeRow = tmp as TEDBCursorRow;
                    }
                    // Closing the table manager is the last step, after every object that uses it
                    // has been freed.
                    FTableManager.Close(false);
                }
                catch (System.ApplicationException ex)
                {
                    var aException = ex;
                    FTableManager.DatabaseManager.SessionManager.HandleException(aException, 184);
                    throw;
                }
                catch (System.Exception ex)
                {
                    var aException = ex;
                    FTableManager.DatabaseManager.SessionManager.HandleException(aException, 184);
                    throw;
                }
                base.Dispose();
                Disposed_ = true;
            }
        }
        /// <summary>
        /// Refreshes if the table changed, then moves to the first visible row with direction 1,
        /// retrying through refreshes. Unlike Next it does not reposition on the current row first,
        /// since the move does not start from it.
        /// </summary>
        public override void First()
        {
            try
            {
                try
                {
                    InternalRefresh();
                    {
                        bool RecordLocked = true;
                        var cursorRowsetNavigator = FRowsetNavigator;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            cursorRowsetNavigator = FRowsetNavigator;
                            cursorRowsetNavigator.First(ref RecordLocked);
                            if (!RecordLocked)
                                cursorRowsetNavigator.ValidatePosition(1, ref RecordLocked);
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 210);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 210);
                throw;
            }
            ValidateFilteredPosition(1);
        }
        /// <summary>
        /// InternalNext does the move and the lock handling; the filtered-position check follows
        /// with direction 1.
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
        /// Mirror of First, moving to the last visible row with direction 2.
        /// </summary>
        public override void Last()
        {
            try
            {
                try
                {
                    InternalRefresh();
                    {
                        bool RecordLocked = true;
                        var cursorRowsetNavigator = FRowsetNavigator;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            cursorRowsetNavigator = FRowsetNavigator;
                            cursorRowsetNavigator.Last(ref RecordLocked);
                            if (!RecordLocked)
                                cursorRowsetNavigator.ValidatePosition(2, ref RecordLocked);
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 211);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 211);
                throw;
            }
            ValidateFilteredPosition(2);
        }
        /// <summary>
        /// Returns true when the table manager reports changes or this cursor's counter is stale,
        /// and only then refreshes and repositions. The table manager's check runs first; when it
        /// returns true, the counter check is skipped by short-circuit.
        /// </summary>
        public override bool Refresh()
        {
            bool result;
            try
            {
                try
                {
                    result = false;
                    if (FTableManager.CheckForChanges(true) || CheckForChanges())
                    {
                        result = true;
                        // InternalRefresh may still skip the rebuild, for a static cursor or when
                        // the counters match, but RepositionActiveRow then runs regardless, so the
                        // navigator reloads its row.
                        InternalRefresh();
                        RepositionActiveRow();
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 180);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 180);
                throw;
            }
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// base.LockRow runs only after the table manager has locked the row; any failure is
        /// reported with this operation's number and rethrown.
        /// </summary>
        public override void LockRow(TEDBCursorRow RowToLock, int RetryCount = -1, int WaitTime = -1)
        {
            try
            {
                InternalLockRow(RowToLock);
                base.LockRow(RowToLock, RetryCount, WaitTime);
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 230);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 230);
                throw;
            }
        }
        public override void UnlockRow(TEDBCursorRow RowToUnlock)
        {
            try
            {
                InternalUnlockRow(RowToUnlock);
                base.UnlockRow(RowToUnlock);
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 231);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 231);
                throw;
            }
        }
        /// <summary>
        /// RowNumber starts at 0 and FindNext advances it to the next locked row on each pass,
        /// until none is left.
        /// </summary>
        public override void UnlockAllRows()
        {
            try
            {
                var localLocks = RowLocks;
                // The locked rows are walked in row order. Each entry is removed in the finally
                // block, so a failed unlock still drops the lock from the list.
                int RowNumber = 0;
                while (localLocks.FindNext(ref RowNumber))
                {
                    try
                    {
                        FTableManager.Unlock(RowNumber);
                    }
                    finally
                    {
                        localLocks.Remove(RowNumber);
                    }
                }
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 232);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 232);
                throw;
            }
        }
        /// <summary>
        /// GetCurrentRow calls this with SkipRowModifiedCheck true when it reads a row to lock
        /// under the optimistic protocol.
        /// </summary>
        public void RefreshRow(TEDBCursorRow RowToRefresh, bool SkipRowModifiedCheck = false,
                bool ForceRowModifiedCheck = false)
        {
            TEDBLocalCursorRow theRow = RowToRefresh as TEDBLocalCursorRow;
            FTableManager.Refresh(theRow.Number, theRow.Version, theRow.UpdateCounter, SkipRowModifiedCheck,
                    ForceRowModifiedCheck);
        }
        /// <summary>
        /// Each row made here is a TEDBLocalCursorRow, the type the other methods cast rows to.
        /// </summary>
        public override TEDBCursorRow CreateRow(bool CreateComputedColumns = true)
        {
            TEDBCursorRow result = new TEDBLocalCursorRow(this);
            return result;
        }
        /// <summary>
        /// The base initializes the row first, then the table manager applies the table's column
        /// defaults over it.
        /// </summary>
        public override void InitializeRow(TEDBCursorRow NewRow)
        {
            try
            {
                base.InitializeRow(NewRow);
                FTableManager.SetDefaults(NewRow.Values);
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 233);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 233);
                throw;
            }
        }
        /// <summary>
        /// With LockIt, CurrentRow must already hold the row to lock, since its number, version and
        /// counter are what is locked (pessimistic protocol) or refreshed (otherwise); the values
        /// are read only after that, through CheckRowVisibility. Without LockIt the current row is
        /// copied straight into CurrentRow.
        /// </summary>
        public override void GetCurrentRow(TEDBCursorRow CurrentRow, bool LockIt = false)
        {
            try
            {
                try
                {
                    if (LockIt)
                    {
                        if (FTableManager.DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpPessimistic)
                            InternalLockRow(CurrentRow);
                        else
                            RefreshRow(CurrentRow, true);
                        // Locking can change the table and so the bitmap, so the navigator is put
                        // back on its row before the row is read.
                        if (InternalRefresh())
                            RepositionActiveRow();
                        CheckRowVisibility(CurrentRow);
                    }
                    else
                        InternalGetCurrentRow(CurrentRow);
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.ApplicationException ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 234);
                throw;
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 234);
                throw;
            }
            // A locked read ends with ValidatePosition, a plain read with the filtered check.
            if (LockIt)
                ValidatePosition();
            else
                ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Returns false when a trigger aborted the insert; the row then was not added and the
        /// cursor's own row and bitmap are left as they were.
        /// </summary>
        public override bool Insert(TEDBCursorRow NewRow)
        {
            TEDBLocalCursorRow theRow;
            TEDBRowsetRow internalRow;
            bool result = false;
            try
            {
                CheckUpdateable();
                // Checked before the table is touched, so a constrained cursor fails without
                // inserting.
                CheckConstrained(NewRow.Values);
                try
                {
                    try
                    {
                        int internalNumber = 0;
                        int internalVersion = 0;
                        int internalUpdateCounter = 0;
                        // The table manager returns the new row's number, version and update
                        // counter through ref.
                        result = FTableManager.Insert(NewRow.Values, ref internalNumber, ref internalVersion, ref internalUpdateCounter, false);
                        // Copied right after the write so the cursor's own change is not taken for
                        // an outside change; ValidateRow below patches the bitmap for this row
                        // instead of a full rebuild.
                        FUpdateCounter = FTableManager.UpdateCounter;
                        if (result)
                        {
                            // The navigator is moved to the new row, so the active row after the
                            // reposition below is the one just written.
                            bool FoundChanges = false;
                            FRowsetNavigator.GotoNumber(internalNumber, 0, ref FoundChanges);
                            internalRow = FRowsetNavigator.Row;
                            theRow = NewRow as TEDBLocalCursorRow;
                            theRow.Number = internalNumber;
                            theRow.Status = 0;
                            theRow.Version = internalVersion;
                            theRow.UpdateCounter = internalUpdateCounter;
                            // Status 0 is a live row, so ValidateRow sets the row's bit when it
                            // passes every active filter of every layer.
                            ValidateRow(theRow.Number, theRow.Status, theRow.Values);
                        }
                    }
                    finally
                    {
                        // Runs in finally, so the navigator is put back on its row even when the
                        // table rejects the insert.
                        RepositionActiveRow();
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 235);
                throw;
            }
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// Returns false when nothing was changed, because no value was modified or a trigger
        /// aborted the update.
        /// </summary>
        public override bool Update(TEDBCursorRow ExistingRow)
        {
            TEDBLocalCursorRow theRow;
            bool result = false;
            try
            {
                CheckUpdateable();
                CheckConstrained(ExistingRow.Values);
                try
                {
                    try
                    {
                        theRow = ExistingRow as TEDBLocalCursorRow;
                        int internalUpdateCounter = theRow.UpdateCounter;
                        // Only the update counter comes back; number and version stay as the row
                        // was read.
                        result = FTableManager.Update(this, theRow.Values, theRow.Number, theRow.Version, ref internalUpdateCounter);
                        // Under the pessimistic protocol the row was locked when it was read. It
                        // is released once the update is done.
                        if (FTableManager.DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpPessimistic)
                            InternalUnlockRow(ExistingRow);
                        FUpdateCounter = FTableManager.UpdateCounter;
                        if (result)
                        {
                            // The reposition below reads the row again from the table, so the
                            // active row carries the new values.
                            theRow = ExistingRow as TEDBLocalCursorRow;
                            theRow.UpdateCounter = internalUpdateCounter;
                            // An updated row can leave or enter the filtered set, and ValidateRow
                            // sets or clears its bit to match.
                            ValidateRow(theRow.Number, theRow.Status, theRow.Values);
                        }
                    }
                    finally
                    {
                        RepositionActiveRow();
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 236);
                throw;
            }
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// Returns false when a trigger aborted the delete.
        /// </summary>
        public override bool Delete(TEDBCursorRow ExistingRow)
        {
            TEDBLocalCursorRow theRow;
            bool result = false;
            try
            {
                CheckUpdateable();
                try
                {
                    try
                    {
                        theRow = ExistingRow as TEDBLocalCursorRow;
                        int internalUpdateCounter = theRow.UpdateCounter;
                        result = FTableManager.Delete(this, theRow.Values, theRow.Number, theRow.Version, ref internalUpdateCounter);
                        FUpdateCounter = FTableManager.UpdateCounter;
                        if (result)
                        {
                            theRow = ExistingRow as TEDBLocalCursorRow;
                            // Status 1 sends ValidateRow down its deletion branch: bit cleared,
                            // count lowered and each layer told of the row.
                            theRow.Status = 1;
                            theRow.UpdateCounter = internalUpdateCounter;
                            ValidateRow(theRow.Number, theRow.Status, theRow.Values);
                        }
                    }
                    finally
                    {
                        RepositionActiveRow();
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 237);
                throw;
            }
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// Under the pessimistic protocol the lock taken when the row was read is released with
        /// IncludeTransaction false; otherwise nothing is done.
        /// </summary>
        public override void Cancel(TEDBCursorRow ExistingRow)
        {
            try
            {
                if (FTableManager.DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpPessimistic)
                    InternalUnlockRow(ExistingRow, false);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 238);
                throw;
            }
        }
        public override void Flush()
        {
            try
            {
                FTableManager.Flush();
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 181);
                throw;
            }
        }
        public override bool SetToBookmark(TEDBKeyValues BookmarkValues)
        {
            bool result = false;
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// Moves to the row at the given place in the visible sequence, with the same
        /// refresh-and-retry loop as SetRowNumber.
        /// </summary>
        public override void SetToSequenceNumber(int Value)
        {
            try
            {
                try
                {
                    InternalRefresh();
                    {
                        bool RecordLocked = true;
                        var cursorRowsetNavigator = FRowsetNavigator;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            cursorRowsetNavigator = FRowsetNavigator;
                            cursorRowsetNavigator.GotoSequenceNumber(Value, ref RecordLocked);
                            if (!RecordLocked)
                                cursorRowsetNavigator.ValidatePosition(0, ref RecordLocked);
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 214);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        public override void SetToRowValues(TEDBRowValues Values)
        {
            var cursorRowsetNavigator = FRowsetNavigator;
            try
            {
                InternalRefresh();
                {
                    bool RecordLocked = true;
                    while (RecordLocked)
                    {
                        RecordLocked = false;
                        // This searches on all columns for an exact match, retrying while the
                        // rowset changes. The result is not checked, and the cursor is then
                        // re-seated on its row number.
                        cursorRowsetNavigator.Search(Values, 0, false, ref RecordLocked);
                        if (RecordLocked)
                            InternalRefresh();
                    }
                    // RepositionActiveRow then reloads the row at the number the search left the
                    // navigator on, with the exact-move validation.
                    RepositionActiveRow();
                }
            }
            finally
            {
                FTableManager.UnlockObject(TEDBLockType.ltRead);
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Searches the rows in rowset order for the first one whose searched columns match
        /// ColumnValues, leaving the navigator on it; false means the walk reached the end without
        /// a match.
        /// </summary>
        public override bool Locate(TEDBMappedCursorColumns ColumnsToSearch, TEDBValues ColumnValues,
                int PartialLength = 0, bool CaseInsensitive = false)
        {
            CheckForLocateVirtualColumns(ColumnsToSearch);
            var cursorRowsetNavigator = FRowsetNavigator;
            TEDBMappedColumns di_local_columns_to_search;
            bool result;
            try
            {
                di_local_columns_to_search = new TEDBMappedColumns();
                try
                {
                    // The mapped cursor columns are copied into a mapped-column list, the form
                    // RowValues.Compare takes; the list is freed in the finally below.
                    di_local_columns_to_search.Assign(ColumnsToSearch, true);
                    result = false;
                    InternalRefresh();
                    {
                        bool RecordLocked = true;
                        while (RecordLocked)
                        {
                            RecordLocked = false;
                            // The rows are walked in rowset order and only the searched columns are
                            // compared.
                            result = false;
                            cursorRowsetNavigator.First(ref RecordLocked);
                            // A row number of 0 also ends the walk, for a navigator with no
                            // current row.
                            while (!RecordLocked && !cursorRowsetNavigator.EoF && cursorRowsetNavigator.Row.Number != 0)
                            {
                                if (cursorRowsetNavigator.RowValues.Compare(ColumnValues, PartialLength, CaseInsensitive, di_local_columns_to_search) == 0)
                                {
                                    result = true;
                                    break;
                                }
                                cursorRowsetNavigator.Next(ref RecordLocked);
                            }
                            if (RecordLocked)
                                InternalRefresh();
                        }
                    }
                }
                finally
                {
                    di_local_columns_to_search.Free();
                    di_local_columns_to_search = null;
                }
            }
            finally
            {
                FTableManager.UnlockObject(TEDBLockType.ltRead);
            }
            ValidateFilteredPosition(0);
            return result;
        }
        /// <summary>
        /// Without an index there is no key range, so every row is within it.
        /// </summary>
        public virtual bool CheckWithinRange(TEDBRowValues RowValues)
        {
            bool result = true;
            return result;
        }
        /// <summary>
        /// Compiles FilterExpression into a new expression filter, adds it to the top layer and
        /// returns its handle; ActivateFilter, DeactivateFilter and DropFilter take that handle.
        /// </summary>
        public override int CreateFilter([In] string FilterExpression, bool CaseInsensitiveMatch,
                bool NoPartialMatch, bool OptimizationCosts = true)
        {
            TEDBFilterExpr exprLocal = null;
            int result;
            try
            {
                // The filter keeps its own context built from the table manager's, so the names
                // in the expression resolve against this cursor's table.
                TEDBExprFilter NewFilter = new TEDBExprFilter(this, FTableManager.Context);
                try
                {
                    exprLocal = NewFilter.Expr;
                    exprLocal.Expression = FilterExpression;
                    // Compile comes first, so cost optimization, normalization and preparation
                    // work on the parsed expression.
                    exprLocal.Compile();
                    exprLocal.CostOptimization = OptimizationCosts;
                    exprLocal.Normalize(CaseInsensitiveMatch, NoPartialMatch);
                    // Prepared against the index active now; unlike CreateQueryFilter, this path
                    // always prepares.
                    NewFilter.Prepare(ActiveIndex);
                    exprLocal = NewFilter.Expr;
                    exprLocal.Optimize();
                    AddFilter(NewFilter);
                    result = NewFilter.Handle;
                }
                catch (System.Exception ex)
                {
                    {
                        // The filter is freed on any failure; the outer handler then reports the
                        // exception with this operation's number and rethrows it.
                        object tmp = NewFilter;
                        edbcommon.FreeAndNil(ref tmp);
                        NewFilter = tmp as TEDBExprFilter;
                    }
                    throw;
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 222);
                throw;
            }
            return result;
        }
        public override void DropFilter(int FilterHandle)
        {
            try
            {
                InternalDropFilter(FilterHandle);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 223);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Drops a filter made by CreateQueryFilter. It works like DropFilter.
        /// </summary>
        public void DropQueryFilter(int FilterHandle)
        {
            try
            {
                InternalDropFilter(FilterHandle);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 223);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        internal void InternalDropFilter(int FilterHandle)
        {
            TEDBLocalFilter Filter = ValidateFilter(FilterHandle);
            // Active filters that come after the dropped one were narrowed by it, so they are
            // evaluated again before the filter goes.
            bool Dependencies = Filter.Dependencies && Filter.Active;
            // Position is taken before the filter is deleted, for the EvaluateFrom below.
            int Position = Filter.Position;
            DeleteFilter(Filter);
            // Dropping the last active filter turns filtering off for a non-static cursor, so
            // FActiveFilters is recomputed before FiltersInEffect is tested.
            CheckForActiveFilters();
            try
            {
                if (Dependencies && FiltersInEffect)
                {
                    UpdateFilterBitmapSize();
                    FFilters[FFilterLayer - 1].EvaluateFrom(Position, FFilterBitmap.BitCount, FActiveIndexes[FFilterLayer - 1], false);
                }
                BuildFilter();
                RepositionActiveRow();
            }
            finally
            {
                FTableManager.UnlockObject(TEDBLockType.ltRead);
            }
        }
        /// <summary>
        /// Marks the filter active, evaluates it together with the filters that depend on it,
        /// rebuilds the bitmap and puts the navigator back on its row. Expression filters run under
        /// the session's progress display and are timed; query filters are not.
        /// </summary>
        public override void ActivateFilter(int FilterHandle)
        {
            try
            {
                try
                {
                    InternalRefresh();
                    TEDBLocalFilter Filter = ValidateFilter(FilterHandle);
                    Filter.Active = true;
                    // Set directly rather than through CheckForActiveFilters, since an active
                    // filter now exists for certain.
                    FActiveFilters = true;
                    if (!(Filter is TEDBQueryFilter))
                        FTableManager.DatabaseManager.SessionManager.StartProgress();
                    try
                    {
                        // The filters that depend on this one are evaluated with it.
                        EvaluateFilter(Filter, !(Filter is TEDBQueryFilter));
                    }
                    finally
                    {
                        if (!(Filter is TEDBQueryFilter))
                        {
                            var sessionManagerLocal = FTableManager.DatabaseManager.SessionManager;
                            sessionManagerLocal.EndProgress();
                            // Example: a total progress time of 2500 gives 2.5.
                            FTotalFilterExecutionTime = sessionManagerLocal.TotalProgressTime / 1000.0;
                        }
                        else
                            FTotalFilterExecutionTime = 0.0;
                    }
                    BuildFilter();
                    RepositionActiveRow();
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 224);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Activates a filter made by CreateQueryFilter. No progress display is started and no
        /// execution time is recorded. False means the progress check asked to stop while the
        /// filter was evaluated.
        /// </summary>
        public bool ActivateQueryFilter(int FilterHandle, bool WantProgress)
        {
            bool result;
            try
            {
                try
                {
                    InternalRefresh();
                    TEDBLocalFilter Filter = ValidateFilter(FilterHandle);
                    Filter.Active = true;
                    FActiveFilters = true;
                    // A false result, a stop request, is what the method returns, but the bitmap
                    // is still rebuilt from what was evaluated.
                    result = EvaluateFilter(Filter, WantProgress);
                    FTotalFilterExecutionTime = 0.0;
                    BuildFilter();
                    RepositionActiveRow();
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 224);
                throw;
            }
            ValidateFilteredPosition(0);
            return result;
        }
        public override void DeactivateFilter(int FilterHandle)
        {
            try
            {
                try
                {
                    InternalRefresh();
                    TEDBLocalFilter Filter = ValidateFilter(FilterHandle);
                    // Read before Active is cleared, because dependencies matter only for a filter
                    // that was active.
                    bool Dependencies = Filter.Dependencies && Filter.Active;
                    Filter.Active = false;
                    CheckForActiveFilters();
                    // The filters after it that were narrowed by it are evaluated again without it.
                    if (Dependencies)
                        EvaluateFilter(Filter);
                    // If that was the only active filter and the cursor is not static, BuildFilter
                    // does nothing, and the cursor shows every row again because FiltersInEffect
                    // is false.
                    BuildFilter();
                    RepositionActiveRow();
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 225);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        public override bool Find(TEDBKeyValues Values, bool NearestMatch = false, bool CaseInsensitive = false)
        {
            bool result = false;
            ValidateFilteredPosition(0);
            return result;
        }
        public override void SetRange(TEDBKeyValues StartValues, TEDBKeyValues EndValues)
        {
            ValidateFilteredPosition(0);
        }
        public override void CancelRange()
        {
            ValidateFilteredPosition(0);
        }
        public override void SetSequenceRange(int StartSeqNumber, int EndSeqNumber)
        {
            ValidateFilteredPosition(0);
        }
        public override void CancelSequenceRange()
        {
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Reads a stream written by SaveToStream and inserts each row through Insert, so
        /// constraints, filters and the bitmap are handled row by row. The first record holds the
        /// signature digest and a version, the second the column count and names, and each later
        /// record a run of rows in that column order.
        /// </summary>
        public override void LoadFromStream(TEDBStream SourceStream, int BytesToLoad = 0)
        {
            LoadStreamData di_loadData = default(LoadStreamData);
            di_loadData.BytesToLoad = BytesToLoad;
            di_loadData.SourceStream = SourceStream;
            // A count of 0 means the rest of the source from its current position. Example: size
            // 1000 at position 200 gives 800.
            if (di_loadData.BytesToLoad == 0)
                di_loadData.BytesToLoad = (int)(di_loadData.SourceStream.Size - di_loadData.SourceStream.Position);
            di_loadData.TempBytesLoaded = 0;
            try
            {
                CheckUpdateable();
                di_loadData.TempStream = new TEDBMemoryStream(CharacterSet);
                try
                {
                    TEDBDigest streamSignature = new TEDBDigest();
                    try
                    {
                        // With RaiseException true, the two header records must be read in full or
                        // the load stops with a stream error.
                        LoadStreamRecord(this, ref di_loadData, true);
                        streamSignature.Load(di_loadData.TempStream);
                        if (!FTableManager.DatabaseManager.SessionManager.Settings.ValidateSignature(streamSignature))
                            StreamError("The stream signature is invalid");
                        Borland.Delphi.Currency streamVersion = di_loadData.TempStream.ReadCurrency();
                        // Only the whole part of the version is checked, so the 1.09 SaveToStream
                        // writes passes as 1.
                        if (Borland.Delphi.Currency.op_Trunc(streamVersion) != 1L)
                            StreamError("The stream version is invalid");
                        LoadStreamRecord(this, ref di_loadData, true);
                        int columnCount = di_loadData.TempStream.ReadInteger();
                        if (columnCount <= 0)
                            StreamError("The stream column count is invalid");
                        // A count of 0 or less has already raised through StreamError.
                        string[] columnNames = new string[Math.Max(columnCount, 0)];
                        TEDBColumn[] columns = new TEDBColumn[Math.Max(columnCount, 0)];
                        for (int i = 0, stop = columnCount - 1; i <= stop; i++)
                        {
                            di_loadData.TempStream.ReadString(ref columnNames[i], false);
                            // Columns are matched by name, so the loading cursor's column order
                            // need not match the saving one's.
                            columns[i] = Columns.FindByName(columnNames[i], true) as TEDBColumn;
                        }
                        var newRow = CreateRow();
                        try
                        {
                            while (true)
                            {
                                // A 0 result ends the load: the byte budget is used up, the size
                                // prefix could not be read, or the record is empty.
                                if (LoadStreamRecord(this, ref di_loadData, false) == 0)
                                    break;
                                // A record holds many rows back to back; rows are read until the
                                // record's bytes run out.
                                while (di_loadData.TempStream.Available > 0)
                                {
                                    newRow.Initialize();
                                    for (int i = 0, stop = (columnCount - 1); i <= stop; i++)
                                        newRow.Values.Items[columns[i].Position].Load(di_loadData.TempStream);
                                    Insert(newRow);
                                }
                            }
                        }
                        finally
                        {
                            {
                                object tmp = newRow;
                                edbcommon.FreeAndNil(ref tmp);
                                newRow = tmp as TEDBCursorRow;
                            }
                        }
                    }
                    finally
                    {
                        {
                            object tmp = streamSignature;
                            edbcommon.FreeAndNil(ref tmp);
                            streamSignature = tmp as TEDBDigest;
                        }
                    }
                }
                finally
                {
                    {
                        object tmp = di_loadData.TempStream;
                        edbcommon.FreeAndNil(ref tmp);
                        di_loadData.TempStream = tmp as TEDBMemoryStream;
                    }
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 240);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Writes the visible rows in the format LoadFromStream reads: size-prefixed records, first
        /// the signature digest and version, then the column count and names, then rows in blocks.
        /// With WriteSize, a 4-byte total of the record bytes that follow comes before the records.
        /// </summary>
        public override void SaveToStream(TEDBStream DestinationStream, bool WriteSize = false)
        {
            SaveStreamData di_saveData;
            di_saveData.DestinationStream = DestinationStream;
            di_saveData.TempBytesSaved = 0;
            try
            {
                di_saveData.TempStream = new TEDBMemoryStream(CharacterSet);
                try
                {
                    di_saveData.TempStream.Capacity = 65536;
                    int i;
                    int recordSizeOffset = 0;
                    int endOfRecordOffset;
                    if (WriteSize)
                    {
                        recordSizeOffset = (int)di_saveData.DestinationStream.Position;
                        // A placeholder 0 is written now and overwritten with the real total once
                        // every record is out.
                        if (di_saveData.DestinationStream.WriteInteger(di_saveData.TempBytesSaved) != 4)
                            StreamError("The stream data could not be written");
                    }
                    else
                        recordSizeOffset = (int)di_saveData.DestinationStream.Position;
                    // Reset after the placeholder, so the total counts only the records. Example:
                    // records of 100, 50 and 200 bytes give 4+100 + 4+50 + 4+200 = 362.
                    di_saveData.TempBytesSaved = 0;
                    FTableManager.DatabaseManager.SessionManager.Settings.SignatureDigest.Save(di_saveData.TempStream);
                    di_saveData.TempStream.WriteCurrency((Borland.Delphi.Currency)1.09);
                    SaveStreamRecord(this, ref di_saveData);
                    // Column 0 is left out of the stream: the count is one less than the cursor's
                    // columns, and names and values start at index 1.
                    di_saveData.TempStream.WriteInteger(Columns.Count - 1);
                    for (i = 1; i <= Columns.Count - 1; i++)
                        di_saveData.TempStream.WriteString(Columns[i].Name, 0, false);
                    SaveStreamRecord(this, ref di_saveData);
                    var loadRow = CreateRow();
                    try
                    {
                        // First and Next run through the cursor, so only rows visible through the
                        // filters are saved, and the cursor ends at EOF.
                        First();
                        while (!EoF)
                        {
                            // A block is closed once it grows past 65536 bytes, so each block
                            // holds at least one row and may run over by the last row written.
                            while ((di_saveData.TempStream.Size <= 65536) && !EoF)
                            {
                                GetCurrentRow(loadRow);
                                for (i = 1; i <= Columns.Count - 1; i++)
                                    loadRow.Values.Items[Columns[i].Position].Save(di_saveData.TempStream);
                                Next();
                            }
                            SaveStreamRecord(this, ref di_saveData);
                        }
                        if (WriteSize)
                        {
                            endOfRecordOffset = (int)di_saveData.DestinationStream.Position;
                            // The write position moves back to the placeholder and is restored
                            // afterwards, even when the write fails.
                            di_saveData.DestinationStream.Position = recordSizeOffset;
                            try
                            {
                                if (di_saveData.DestinationStream.WriteInteger(di_saveData.TempBytesSaved) != 4)
                                    StreamError("The stream data could not be written");
                            }
                            finally
                            {
                                di_saveData.DestinationStream.Position = endOfRecordOffset;
                            }
                        }
                    }
                    finally
                    {
                        {
                            object tmp = loadRow;
                            edbcommon.FreeAndNil(ref tmp);
                            loadRow = tmp as TEDBCursorRow;
                        }
                    }
                }
                finally
                {
                    {
                        object tmp = di_saveData.TempStream;
                        edbcommon.FreeAndNil(ref tmp);
                        di_saveData.TempStream = tmp as TEDBMemoryStream;
                    }
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 241);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        public override void Copy(TEDBCursor DestinationCursor)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 182);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        public override void Empty(bool IgnoreConstraints = false)
        {
            try
            {
                CheckUpdateable();
                FTableManager.Empty(IgnoreConstraints);
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 183);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// BeginUpdate, FlushUpdate, EndUpdate and AbortUpdate wrap the table manager's batch
        /// update; the refresh after begin and after abort brings the filters in line with the
        /// table at those points.
        /// </summary>
        public void BeginUpdate()
        {
            CheckUpdateable();
            FTableManager.BeginBatchUpdate();
            InternalRefresh();
        }
        public void FlushUpdate()
        {
            FTableManager.FlushBatchUpdate();
        }
        public void EndUpdate()
        {
            FTableManager.EndBatchUpdate();
        }
        public void AbortUpdate()
        {
            FTableManager.AbortBatchUpdate();
            InternalRefresh();
        }
        /// <summary>
        /// The query manager that produced this cursor, if any; a view's cursor uses it to find
        /// the view's query.
        /// </summary>
        [Browsable(false)]
        public TEDBQueryManager QueryManager
        {
            get { return FQueryManager; }
            set { FQueryManager = value; }
        }
        /// <summary>
        /// A statement value handed over together with this cursor. The cursor owns it from then
        /// on and frees it when it is freed.
        /// </summary>
        [Browsable(false)]
        public TEDBStatementValue StatementValue
        {
            get { return FStatementValue; }
            set { FStatementValue = value; }
        }
        [Browsable(false)]
        public int NumViewManagers
        {
            get { return FNumViewManagers; }
        }
        /// <summary>
        /// The view managers this cursor reads through, outermost first; only the first
        /// NumViewManagers entries are set.
        /// </summary>
        [Browsable(false)]
        public TEDBViewManager[] ViewManagers
        {
            get { return FViewManagers; }
        }
        /// <summary>
        /// Fills the generated columns that a query result adds to a row read from the rowset, so
        /// that filter expressions see the same values a row read through the cursor has. Computed
        /// columns are worked out when they are read.
        /// </summary>
        public void PrepareRow(TEDBCursorRow Row)
        {
            if (Columns.HasGeneratedColumns)
                SetGeneratedRowValues(Row.Values);
        }
        /// <summary>
        /// Evaluates an expression of the cursor's columns (a computed column, for one) against
        /// RowValues. ResultValue may be null when only the token's own value is wanted.
        /// </summary>
        protected internal override void Evaluate(TEDBExprToken Token, TEDBRowValues RowValues, TEDBValue ResultValue)
        {
            TEDBLocalExprEvaluator evaluator = FTableManager.Evaluator;
            // The evaluator is shared by the table manager, so a fresh context is pushed and always
            // restored.
            TEDBEvaluatorContext saveContext = evaluator.NewContext(FTableManager.Context);
            try
            {
                evaluator.Context.CurrentRowValues = RowValues;
                evaluator.Evaluate(Token);
                if (ResultValue != null)
                    ResultValue.Assign(Token.Value);
            }
            finally
            {
                evaluator.RestoreContext(saveContext);
            }
        }
        /// <summary>
        /// A server cursor serves a client that keeps its own position. Before a request is
        /// carried out, the cursor is put back on the client's row (its bookmark) unless it is
        /// still there, and takes over the client's BOF and EOF flags.
        /// </summary>
        public void SynchronizeToBookmark(TEDBKeyValues BookmarkValues, bool WasBOF, bool WasEOF)
        {
            // Only a cursor that lost sync moves. The BOF and EOF set by the move are then
            // replaced by the client's flags.
            if (!FSynchronized)
            {
                // An empty bookmark means the client had no row, so the cursor starts from the top.
                if (BookmarkValues.Count > 0)
                    SetToBookmark(BookmarkValues);
                else
                    First();
                FBOF = WasBOF;
                FEOF = WasEOF;
                FSynchronized = true;
            }
        }
        /// <summary>
        /// Called when the database manager resets its catalog: the expression filters drop what
        /// their evaluator has bound to the old catalog objects.
        /// </summary>
        protected internal void Reset()
        {
            for (int Layer = 0, stop = FFilterLayer - 1; Layer <= stop; Layer++)
            {
                for (int i = 0, last = FFilters[Layer].Count - 1; i <= last; i++)
                {
                    if (FFilters[Layer].Filters[i] is TEDBExprFilter)
                        FFilters[Layer].Filters[i].UnPrepare();
                }
            }
        }
        protected internal virtual void ImportError([In] string FileName, [In] string Msg, int Line, int Col)
        {
            // ImportFrom passes the line and field numbers, counted from 1, or 0 where none
            // applies.
            throw new EEDBException(904, edbstring.FormatString("Error importing the file %s into the %s %s (%s)", new string[] { FileName, Table.TypeName, Table.Name, Msg }), Line, Col);
        }
        protected internal virtual void ExportError([In] string FileName, [In] string Msg)
        {
            throw new EEDBException(905, edbstring.FormatString("Error exporting the %s %s to the file %s (%s)", new string[] { Table.TypeName, Table.Name, FileName, Msg }));
        }
        /// <summary>
        /// Columns named in ColumnNames are looked up by name in that order; with no names every
        /// column that is not hidden is used, in table order.
        /// </summary>
        internal TEDBColumn[] GetImportColumns([In] string[] ColumnNames)
        {
            TEDBColumn[] result;
            // Unlike the header lookup in ImportFrom, the names here are looked up with true as
            // the second argument of FindByName.
            if (ColumnNames != null && ColumnNames.Length > 0)
            {
                result = new TEDBColumn[ColumnNames.Length];
                for (int i = 0; i <= ColumnNames.Length - 1; i++)
                    result[i] = Columns.FindByName(ColumnNames[i], true) as TEDBColumn;
            }
            else
            {
                var list = new System.Collections.Generic.List<TEDBColumn>();
                for (int i = 0; i <= Columns.Count - 1; i++)
                {
                    if (!Columns[i].Hidden)
                        list.Add(Columns[i]);
                }
                result = list.ToArray();
            }
            return result;
        }
        /// <summary>
        /// Encoding -1 is the engine's own text encoding (two bytes per character); any other
        /// value is a code page.
        /// </summary>
        internal static System.Text.Encoding GetImportEncoding(int Encoding)
        {
            // Example: -1 gives UTF-16 little-endian (Encoding.Unicode); 65001 gives UTF-8 through
            // GetEncoding.
            if (Encoding == -1)
                return System.Text.Encoding.Unicode;
            return System.Text.Encoding.GetEncoding(Encoding);
        }
        /// <summary>
        /// Splits delimited text into rows of fields. A field that starts with QuoteChar runs to
        /// the next single QuoteChar, and a doubled QuoteChar inside it stands for one; quoted
        /// fields may hold delimiters and line breaks. A line ends at CR, LF or CR LF.
        /// </summary>
        internal static System.Collections.Generic.List<System.Collections.Generic.List<string>> SplitImportText(string Text, char DelimiterChar, char QuoteChar)
        {
            // Example: the text a,"b,""c""" then CR LF, CR LF, d gives two rows, [a | b,"c"] and
            // [d]; the empty line between them is dropped.
            var rows = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
            var fields = new System.Collections.Generic.List<string>();
            var field = new System.Text.StringBuilder();
            bool quoted = false;
            bool lineHasData = false;
            int i = 0;
            while (i < Text.Length)
            {
                char c = Text[i];
                // Inside quotes only the quote character is special; delimiters and line breaks
                // are kept as text.
                if (quoted)
                {
                    if (c == QuoteChar)
                    {
                        if (i + 1 < Text.Length && Text[i + 1] == QuoteChar)
                        {
                            field.Append(QuoteChar);
                            i++;
                        }
                        else
                            quoted = false;
                    }
                    else
                        field.Append(c);
                }
                else if (c == QuoteChar && field.Length == 0)
                {
                    // A quote opens a quoted field only at the start of a field; elsewhere it is
                    // kept as text, and text after a closing quote is appended to the same field.
                    quoted = true;
                    lineHasData = true;
                }
                else if (c == DelimiterChar)
                {
                    // A delimiter marks the line as having data, so a, followed by a line break
                    // gives two fields, a and an empty one.
                    fields.Add(field.ToString());
                    field.Length = 0;
                    lineHasData = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    // CR LF counts as one line break; a lone CR or LF also ends a line.
                    if (c == '\r' && i + 1 < Text.Length && Text[i + 1] == '\n')
                        i++;
                    // Empty lines are skipped.
                    if (lineHasData || field.Length > 0)
                    {
                        fields.Add(field.ToString());
                        rows.Add(fields);
                        fields = new System.Collections.Generic.List<string>();
                    }
                    field.Length = 0;
                    lineHasData = false;
                }
                else
                {
                    field.Append(c);
                    lineHasData = true;
                }
                i++;
            }
            // The last line needs no line break to be kept.
            if (lineHasData || field.Length > 0)
            {
                fields.Add(field.ToString());
                rows.Add(fields);
            }
            return rows;
        }
        /// <summary>
        /// Imports delimited text from ImportFileStream into the cursor's table. Every line is one
        /// row; with UseHeaders the first line names the columns. Empty fields leave the column at
        /// its default. Returns false when the progress check asked to stop.
        /// </summary>
        public bool ImportFrom(TEDBFileStream ImportFileStream, [In] string[] ColumnsToImport, int Format = 0, int Encoding = -1,
                char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd",
                [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM",
                char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool UseHeaders = false,
                int MaxRows = -1)
        {
            bool result = true;
            if (Format != 0)
                ImportError(ImportFileStream.FileName, edbstring.FormatString("The import format %s is not supported", new string[] { edbstring.IntToString(Format) }), 0, 0);
            CheckUpdateable();
            TEDBDateFormat DF = edbstring.GetDateFormat(DateFormatStr);
            TEDBTimeFormat TF = edbstring.GetTimeFormat(TimeFormatStr, AMStr, PMStr);
            // The whole rest of the stream is read into memory and decoded in one piece; Max keeps
            // the size at 0 when the position is past the end.
            byte[] buffer = new byte[Math.Max((int)(ImportFileStream.Size - ImportFileStream.Position), 0)];
            int bytesRead = ImportFileStream.Read(ref buffer, 0, buffer.Length);
            if (bytesRead != buffer.Length)
                ImportError(ImportFileStream.FileName, "The import file is truncated or incomplete", 0, 0);
            var rows = SplitImportText(GetImportEncoding(Encoding).GetString(buffer, 0, bytesRead), DelimiterChar, QuoteChar);
            TEDBColumn[] importColumns;
            int firstRow = 0;
            // With headers but no lines, the named or default columns are used instead.
            if (UseHeaders && rows.Count > 0)
            {
                // Header names are looked up without raising an error; a name with no column
                // leaves its field out.
                importColumns = new TEDBColumn[rows[0].Count];
                for (int i = 0; i <= rows[0].Count - 1; i++)
                    importColumns[i] = Columns.FindByName(rows[0][i], false) as TEDBColumn;
                firstRow = 1;
            }
            else
                importColumns = GetImportColumns(ColumnsToImport);
            var SessionManager = FTableManager.DatabaseManager.SessionManager;
            var importRow = CreateRow();
            SessionManager.StartProgress();
            try
            {
                int importedRows = 0;
                // With headers the loop starts at the second line; a stop request from the
                // progress check ends it.
                for (int rowIndex = firstRow; rowIndex <= rows.Count - 1 && result; rowIndex++)
                {
                    // MaxRows -1 means no limit; otherwise at most MaxRows lines are inserted, the
                    // header not counted.
                    if (MaxRows != -1 && importedRows >= MaxRows)
                        break;
                    // InitializeRow applies the table's defaults, which stay for empty fields and
                    // for columns not named.
                    InitializeRow(importRow);
                    var fields = rows[rowIndex];
                    // Extra fields or extra columns are ignored. Example: 3 columns and a line of
                    // 5 fields use the first 3 fields.
                    for (int i = 0; i <= Math.Min(fields.Count, importColumns.Length) - 1; i++)
                    {
                        TEDBColumn column = importColumns[i];
                        string token = fields[i];
                        if (column == null || string.IsNullOrEmpty(token))
                            continue;
                        TEDBValue value = importRow.Values.Items[column.Position];
                        bool valid = true;
                        // Each numbered case below parses the token with the parser it calls
                        // (boolean, float, decimal, date, time, timestamp) using the given
                        // formats; any other type takes the text as it is.
                        switch (column.DataType)
                        {
                            case 4:
                            {
                                bool boolValue = false;
                                valid = edbstring.FormattedStrToBoolean(token, TrueStr, FalseStr, ref boolValue);
                                if (valid)
                                    value.AsBoolean = boolValue;
                                break;
                            }
                            case 8:
                            {
                                double doubleValue = 0;
                                valid = edbstring.FormattedStrToFloat(token, DecimalChar, ref doubleValue);
                                if (valid)
                                    value.AsDouble = doubleValue;
                                break;
                            }
                            case 9:
                            {
                                Currency decimalValue = default(Currency);
                                valid = edbstring.FormattedStrToDecimal(token, DecimalChar, ref decimalValue);
                                if (valid)
                                    value.AsCurrency = decimalValue;
                                break;
                            }
                            case 10:
                            {
                                int dateValue = 0;
                                valid = edbstring.FormattedStrToDate(token, DF, ref dateValue);
                                if (valid)
                                    value.AsDate = dateValue;
                                break;
                            }
                            case 11:
                            {
                                int timeValue = 0;
                                valid = edbstring.FormattedStrToTime(token, TF, ref timeValue);
                                if (valid)
                                    value.AsTime = timeValue;
                                break;
                            }
                            case 12:
                            {
                                long timeStampValue = 0;
                                valid = edbstring.FormattedStrToTimeStamp(token, DF, TF, ref timeStampValue);
                                if (valid)
                                    value.AsTimeStamp = timeStampValue;
                                break;
                            }
                            default:
                                value.AsString = token;
                                break;
                        }
                        // A value that does not parse stops the import. rowIndex + 1 counts the
                        // header line and skips the blank lines the splitter dropped; the field
                        // number starts at 1.
                        if (!valid)
                            ImportError(ImportFileStream.FileName, edbstring.FormatString("The value %s is not valid for the column %s", new string[] { token, column.Name }), rowIndex + 1, i + 1);
                    }
                    try
                    {
                        Insert(importRow);
                    }
                    catch (System.Exception ex)
                    {
                        // Any insert failure, a constraint or trigger error included, becomes an
                        // import error naming the line, and stops the import.
                        ImportError(ImportFileStream.FileName, ex.Message, rowIndex + 1, 0);
                    }
                    importedRows++;
                    // Progress is the share of lines done, header included. Example: with 200
                    // lines, finishing the 50th gives 25. A false result stops the loop before the
                    // next line.
                    result = SessionManager.CheckProgressInterval((int)Math.Round((double)(rowIndex + 1) / (double)rows.Count * 100));
                }
            }
            finally
            {
                // The progress display ends and the row is freed whether the import finished,
                // stopped or failed.
                SessionManager.EndProgress();
                object tmp = importRow;
                edbcommon.FreeAndNil(ref tmp);
                importRow = tmp as TEDBCursorRow;
            }
            return result;
        }
        /// <summary>
        /// Writes the rows visible through the cursor to ExportFileStream as delimited text, one
        /// line per row. Null values give empty fields; strings and memos are quoted. Returns false
        /// when the progress check asked to stop.
        /// </summary>
        public bool ExportTo(TEDBFileStream ExportFileStream, [In] string[] ColumnsToExport, int Format = 0, int Encoding = -1,
                char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd",
                [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM",
                char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool IncludeHeaders = false,
                int MaxRows = -1)
        {
            bool result = true;
            if (Format != 0)
                ExportError(ExportFileStream.FileName, edbstring.FormatString("The export format %s is not supported", new string[] { edbstring.IntToString(Format) }));
            TEDBDateFormat DF = edbstring.GetDateFormat(DateFormatStr);
            TEDBTimeFormat TF = edbstring.GetTimeFormat(TimeFormatStr, AMStr, PMStr);
            // The same encoding rule as for import applies.
            System.Text.Encoding textEncoding = GetImportEncoding(Encoding);
            TEDBColumn[] exportColumns = GetImportColumns(ColumnsToExport);
            var buffer = new System.Text.StringBuilder();
            if (IncludeHeaders)
            {
                for (int i = 0; i <= exportColumns.Length - 1; i++)
                {
                    if (i > 0)
                        buffer.Append(DelimiterChar);
                    // Header names are always quoted.
                    buffer.Append(edbstring.QuotedString(exportColumns[i].Name, QuoteChar));
                }
                buffer.Append("\r\n");
            }
            // MaxRows -1 exports up to the cursor's visible row count.
            int rowsToExport = (MaxRows != -1) ? MaxRows : RowCount;
            var SessionManager = FTableManager.DatabaseManager.SessionManager;
            var exportRow = CreateRow();
            SessionManager.StartProgress();
            try
            {
                int exportCount = 0;
                // Rows come through the cursor's own navigation, so filters apply and the cursor
                // ends past the last exported row.
                First();
                while (!EoF && exportCount < rowsToExport && result)
                {
                    GetCurrentRow(exportRow);
                    for (int i = 0; i <= exportColumns.Length - 1; i++)
                    {
                        if (i > 0)
                            buffer.Append(DelimiterChar);
                        TEDBColumn column = exportColumns[i];
                        TEDBValue value = exportRow.Values.Items[column.Position];
                        // The delimiter has already been written, so a null leaves an empty field.
                        // Example: three columns with a null in the middle give a,,c.
                        if (value.Null)
                            continue;
                        switch (column.DataType)
                        {
                            case 4:
                                buffer.Append(edbstring.BooleanToFormattedStr(value.AsBoolean, TrueStr, FalseStr));
                                break;
                            case 8:
                                buffer.Append(edbstring.FloatToFormattedStr(value.AsDouble, DecimalChar));
                                break;
                            case 9:
                                buffer.Append(edbstring.DecimalToFormattedStr(value.AsCurrency, DecimalChar));
                                break;
                            case 10:
                                buffer.Append(edbstring.DateToFormattedStr(value.AsDate, DF));
                                break;
                            case 11:
                                buffer.Append(edbstring.TimeToFormattedStr(value.AsTime, TF));
                                break;
                            case 12:
                                buffer.Append(edbstring.TimeStampToFormattedStr(value.AsTimeStamp, DF, TF));
                                break;
                            default:
                                // Strings and memos (blob sub-type 150) are quoted; other types
                                // are written as they are.
                                if (column.DataType == 1 || (column.DataType == 3 && column.SubType == 150))
                                    buffer.Append(edbstring.QuotedString(value.AsString, QuoteChar));
                                else
                                    buffer.Append(value.AsString);
                                break;
                        }
                    }
                    buffer.Append("\r\n");
                    // The text is written out in blocks of about 32 KB.
                    if (buffer.Length >= 16384)
                        WriteExportText(ExportFileStream, textEncoding, buffer);
                    exportCount++;
                    // Max avoids dividing by 0 when there is nothing to export. Example: 40 of 160
                    // rows gives 25.
                    result = SessionManager.CheckProgressInterval((int)Math.Round((double)exportCount / (double)Math.Max(rowsToExport, 1) * 100));
                    Next();
                }
                // Whatever is left in the buffer is written at the end, a header-only file
                // included.
                WriteExportText(ExportFileStream, textEncoding, buffer);
            }
            finally
            {
                SessionManager.EndProgress();
                object tmp = exportRow;
                edbcommon.FreeAndNil(ref tmp);
                exportRow = tmp as TEDBCursorRow;
            }
            return result;
        }
        /// <summary>
        /// Encodes the buffered text, writes it and empties the buffer; a short write raises an
        /// export error.
        /// </summary>
        internal void WriteExportText(TEDBFileStream ExportFileStream, System.Text.Encoding TextEncoding, System.Text.StringBuilder Buffer)
        {
            byte[] bytes = TextEncoding.GetBytes(Buffer.ToString());
            if (ExportFileStream.Write(bytes, 0, bytes.Length) != bytes.Length)
                ExportError(ExportFileStream.FileName, "Error writing to the file");
            Buffer.Length = 0;
        }
        /// <summary>
        /// Imports a file kept in the store StoreName; see ImportFrom.
        /// </summary>
        public override void Import([In] string ImportFile, [In] string StoreName, [In] string[] ColumnsToImport, int Format = 0,
                int Encoding = -1, char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd",
                [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM",
                char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool UseHeaders = false,
                int MaxRows = -1)
        {
            try
            {
                var SessionManager = FTableManager.DatabaseManager.SessionManager;
                // The store is opened with an exclusive lock. The read is ended only when
                // ImportFrom runs through; a stop request or an exception cancels it, and the
                // store is closed either way.
                var store = SessionManager.OpenStore(StoreName, TEDBLockType.ltExclusive, true) as TEDBLocalStoreManager;
                try
                {
                    store.BeginReadFile(ImportFile);
                    try
                    {
                        if (ImportFrom(store.FileStream, ColumnsToImport, Format, Encoding, DelimiterChar, QuoteChar, DateFormatStr,
                                TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, UseHeaders, MaxRows))
                            store.EndReadFile();
                        else
                            store.CancelReadFile();
                    }
                    catch (System.Exception)
                    {
                        store.CancelReadFile();
                        throw;
                    }
                }
                finally
                {
                    store.Close(false);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 242);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Exports into the file ExportFile of the store StoreName; see ExportTo.
        /// </summary>
        public override void Export([In] string ExportFile, [In] string StoreName, [In] string[] ColumnsToExport, int Format = 0,
                int Encoding = -1, char DelimiterChar = ',', char QuoteChar = '"', [In] string DateFormatStr = "yyyy-mm-dd",
                [In] string TimeFormatStr = "hh:mm:ss.zzz", [In] string AMStr = "AM", [In] string PMStr = "PM",
                char DecimalChar = '.', [In] string TrueStr = "TRUE", [In] string FalseStr = "FALSE", bool IncludeHeaders = false,
                int MaxRows = -1)
        {
            try
            {
                var SessionManager = FTableManager.DatabaseManager.SessionManager;
                // As in Import: EndWriteFile after a full export, CancelWriteFile after a stop or
                // an exception, and the store closed either way.
                var store = SessionManager.OpenStore(StoreName, TEDBLockType.ltExclusive, true) as TEDBLocalStoreManager;
                try
                {
                    store.BeginWriteFile(ExportFile);
                    try
                    {
                        if (ExportTo(store.FileStream, ColumnsToExport, Format, Encoding, DelimiterChar, QuoteChar, DateFormatStr,
                                TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, IncludeHeaders, MaxRows))
                            store.EndWriteFile();
                        else
                            store.CancelWriteFile();
                    }
                    catch (System.Exception)
                    {
                        store.CancelWriteFile();
                        throw;
                    }
                }
                finally
                {
                    store.Close(false);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 243);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        /// <summary>
        /// Copies the cursor's rows into a cache cursor on a temporary table of the session's
        /// cached updates manager and returns it. Changes are made to the cache cursor and later
        /// applied with ApplyCachedUpdates, or dropped with CancelCachedUpdates.
        /// </summary>
        public override TEDBCursor StartCachedUpdates()
        {
            TEDBCachedUpdatesManager CachedUpdatesManager = FTableManager.DatabaseManager.SessionManager.CachedUpdatesManager;
            // The cache cursor is made once and reused on later calls; its rows are loaded again
            // every time.
            if (FCachedUpdatesCursor == null)
                FCachedUpdatesCursor = CachedUpdatesManager.StartCachingCursor(this);
            CachedUpdatesManager.LoadCursor(this, FCachedUpdatesCursor);
            return FCachedUpdatesCursor;
        }
        public override void ApplyCachedUpdates(bool IgnoreMissingUpdates = false)
        {
            TEDBCachedUpdatesManager CachedUpdatesManager = FTableManager.DatabaseManager.SessionManager.CachedUpdatesManager;
            TEDBMemoryStream UpdatesStream = new TEDBMemoryStream(CharacterSet);
            try
            {
                // The pending changes are read from the cache and applied to this cursor's
                // table. They leave the cache only once applied, so a failed apply keeps them.
                CachedUpdatesManager.GetUpdatesForCursor(FCachedUpdatesCursor, UpdatesStream, false);
                // Rewound so LoadCachedUpdates reads from the start, with the whole stream as its
                // byte count.
                UpdatesStream.Position = 0;
                LoadCachedUpdates(UpdatesStream, (int)UpdatesStream.Size, IgnoreMissingUpdates);
                CachedUpdatesManager.DiscardUpdatesForCursor(FCachedUpdatesCursor);
            }
            finally
            {
                object tmp = UpdatesStream;
                edbcommon.FreeAndNil(ref tmp);
                UpdatesStream = tmp as TEDBMemoryStream;
            }
        }
        public override void CancelCachedUpdates()
        {
            TEDBCachedUpdatesManager CachedUpdatesManager = FTableManager.DatabaseManager.SessionManager.CachedUpdatesManager;
            // Drops the cached changes; the cache cursor itself is kept for the next
            // StartCachedUpdates.
            CachedUpdatesManager.DiscardUpdatesForCursor(FCachedUpdatesCursor);
        }
        /// <summary>
        /// Applies cached updates (as written by a cache table's SaveUpdatesToStream) read from
        /// SourceStream to this cursor's table, and refreshes the cursor afterwards. BytesToLoad
        /// bytes are read. With IgnoreMissingUpdates, an update or delete whose row is not found
        /// is skipped instead of raising an error.
        /// </summary>
        public void LoadCachedUpdates(TEDBStream SourceStream, int BytesToLoad, bool IgnoreMissingUpdates)
        {
            try
            {
                CheckUpdateable();
                TEDBTableManager TableManager = FTableManager as TEDBTableManager;
                // Cached updates are applied only to a TEDBTableManager; for any other kind of
                // table manager the code goes to UpdateError.
                if (TableManager == null)
                    UpdateError();
                TEDBMemoryStream UpdatesStream = new TEDBMemoryStream(CharacterSet);
                try
                {
                    // LoadFromStream would read the whole source for a count of 0, so an empty
                    // set of updates is not read at all.
                    if (BytesToLoad > 0)
                    {
                        UpdatesStream.LoadFromStream(SourceStream, BytesToLoad);
                        UpdatesStream.Position = 0;
                        TableManager.LoadUpdatesFromStream(UpdatesStream, IgnoreMissingUpdates);
                    }
                }
                finally
                {
                    object tmp = UpdatesStream;
                    edbcommon.FreeAndNil(ref tmp);
                    UpdatesStream = tmp as TEDBMemoryStream;
                }
                try
                {
                    // Force rebuilds the filters whatever the update counters say, and the
                    // navigator is then put back on its row.
                    InternalRefresh(true);
                    RepositionActiveRow();
                }
                finally
                {
                    FTableManager.UnlockObject(TEDBLockType.ltRead);
                }
            }
            catch (System.Exception ex)
            {
                var aException = ex;
                FTableManager.DatabaseManager.SessionManager.HandleException(aException, 243);
                throw;
            }
            ValidateFilteredPosition(0);
        }
        // Local memory-stream loading method
        private static int LoadStreamRecord([In] TEDBLocalCursor Self, [In] ref LoadStreamData data, bool RaiseException = true)
        {
            // Reads one size-prefixed record into TempStream and returns its byte count, or 0 once
            // the byte budget is spent. data is passed by ref, so the running total persists
            // between calls.
            int result = 0;
            // Example: BytesToLoad 300 with records of 100 and 192 bytes: afterwards
            // TempBytesLoaded is 104 + 196 = 300, and the next call returns 0.
            if (data.TempBytesLoaded < data.BytesToLoad)
            {
                int recordSize = 0;
                if (data.SourceStream.ReadInteger(ref recordSize) != 4)
                {
                    // Without RaiseException, a missing prefix returns 0, which LoadFromStream
                    // takes as the end of the rows.
                    if (RaiseException)
                        Self.StreamError("The stream data is truncated or invalid");
                    else
                        return result;
                }
                // Records over 262144 bytes are refused; SaveToStream closes a block soon after it
                // passes 65536.
                if (recordSize > 262144)
                {
                    if (RaiseException)
                        Self.StreamError("The stream data is truncated or invalid");
                    else
                        return result;
                }

                // Emptied first, so the new record replaces the previous one.
                data.TempStream.Size = 0;
                result = data.TempStream.LoadFromStream(data.SourceStream, recordSize);
                if (result != recordSize)
                    if (RaiseException)
                        Self.StreamError("The stream data is truncated or invalid");
                // The total grows by the prefix plus the declared record size.
                data.TempBytesLoaded = data.TempBytesLoaded + (4 + recordSize);
            }
            return result;
        }
        // Local memory-stream saving method
        private static int SaveStreamRecord([In] TEDBLocalCursor Self, [In] ref SaveStreamData data)
        {
            // Writes TempStream as one record, its size as a 4-byte integer followed by its bytes,
            // then empties TempStream for the next record and adds both parts to TempBytesSaved.
            int savedSize;
            int recordSize = (int)data.TempStream.Size;
            if (data.DestinationStream.WriteInteger(recordSize) != 4)
                Self.StreamError("The stream data could not be written");
            savedSize = data.TempStream.SaveToStream(data.DestinationStream, 0);
            if (savedSize != data.TempStream.Size)
                Self.StreamError("The stream data could not be written");
            data.TempStream.Size = 0;
            data.TempBytesSaved = data.TempBytesSaved + (4 + savedSize);
            return savedSize;
        }
        static TEDBLocalCursor()
        {
            // Runs the unit class's static constructor before this class is used.
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }
        /// <summary>
        /// Builds a cursor from a name and character set only, with no table manager, key buffers
        /// or filter layers; the metaclass's CreateInstance uses it.
        /// </summary>
        public TEDBLocalCursor(string CursorName, int CharacterSetToUse, bool OpenReadOnly = false, bool OpenExclusive = false)
            : base(CursorName, CharacterSetToUse, OpenReadOnly, OpenExclusive)
        {
        }
        /// <summary>
        /// Metaclass for TEDBLocalCursor: it records the instance type and the parent metaclass,
        /// and creates cursors through either constructor.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class og : TEDBCursor.Meta
        {
            /// <summary>
            /// Shared instance, created when og is first used.
            /// </summary>
            public static og aku = new og();

            public og() : base()
            {
                FInstanceTypeHandle = typeof(TEDBLocalCursor).TypeHandle;
                FClassParent = TEDBCursor.Meta.Instance;
            }
            static og()
            {
                // Makes sure TEDBLocalCursor's static constructor has run.
                RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalCursor).TypeHandle);
            }
            /// <summary>
            /// Creates a cursor bound to a table manager, with the same arguments as the main
            /// constructor.
            /// </summary>
            public virtual object xg(TEDBVirtualTableManager TableManagerToUse, [In] string CursorName,
                    bool OpenReadOnly = false, bool OpenExclusive = false)
            {
                object result = new TEDBLocalCursor(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive);
                return result;
            }
            /// <summary>
            /// Creates a cursor through the constructor that takes a name and a character set.
            /// </summary>
            public override object CreateInstance([In] string CursorName, int CharacterSetToUse, bool OpenReadOnly = false, bool OpenExclusive = false)
            {
                object result = new TEDBLocalCursor(CursorName, CharacterSetToUse, OpenReadOnly, OpenExclusive);
                return result;
            }
        }
    }
}
