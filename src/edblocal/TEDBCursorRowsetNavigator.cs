/*
 * Adapts row navigation to a cursor that may have filters applied. When the cursor has no filters
 * in effect, each override defers to the base navigator. Otherwise moves go through the cursor's
 * FilterBitmap, and only row numbers whose bits are set are visited. Rows are fetched with GetRow
 * and given back with PutRow, and FoundChanges from GetRow is passed out so the caller can retry
 * after the cache changed mid-move.
 */
using edblocal;
using Borland.Delphi;

namespace edblocal {
	[TUnitName("edblocal")]
	public class TEDBCursorRowsetNavigator : TEDBRowsetNavigator {
		
		internal TEDBLocalCursor FCursor;
		protected internal override int GetRowCount() {
			// The row count comes from the cursor, not from the rowset manager.
			int Result = FCursor.RowCount;
			return Result;
		}
		protected internal override bool RowValid(int ExistingRowNumber) {
			// A row is valid only if it passes both the base check and the cursor's own check.
			bool Result = base.RowValid(ExistingRowNumber);
			if (Result)
				Result = FCursor.RowValid(ExistingRowNumber);
			return Result;
		}
		public TEDBCursorRowsetNavigator(TEDBLocalCursor OwnerCursor, TEDBRowsetManager Owner) : base(Owner) {
			FCursor = OwnerCursor;
		}
		//
		// This method determines the optimum size to set the read-ahead when performing
		// various table operations
		public override int GetReadAhead(int Direction, int MaxReadAhead) {
			int Result;
			int ReadAheadRow;
			int ReadAheadCount;
			// Without filters, the manager's full read-ahead maximum is used and both arguments
			// are ignored.
			if (FCursor.FiltersInEffect == false) {
				Result = FRowsetManager.MaxReadAheadBuffers;
				return Result;
			}
			ReadAheadCount = 0;
			ReadAheadRow = Row.Number;
			// Direction 0 uses the base rule, 1 counts forward and any other value counts
			// backward. The count includes the first step and stops at the first clear bit or at
			// the bitmap edge. For example, moving forward from row 5 with bits 6 and 7 set and 8
			// clear gives 3.
			switch (Direction) {
				case 0:
					ReadAheadCount = base.GetReadAhead(Direction, MaxReadAhead);
					break;
				case 1:
					ReadAheadCount++;
					ReadAheadRow += 1;
					while ((ReadAheadCount < MaxReadAhead) && ((ReadAheadRow <= FCursor.FilterBitmap.BitCount) && FCursor.FilterBitmap.BitSet(ReadAheadRow))) {
						ReadAheadCount++;
						ReadAheadRow += 1;
					}
					break;
				default:
					ReadAheadCount++;
					ReadAheadRow -= 1;
					while ((ReadAheadCount < MaxReadAhead) && ((ReadAheadRow >= 1) && FCursor.FilterBitmap.BitSet(ReadAheadRow))) {
						ReadAheadCount++;
						ReadAheadRow -= 1;
					}
					break;
			}
			Result = ReadAheadCount;
			return Result;
		}
		public override int Search(edbnavigate.TEDBSearchType SearchType, edbconfig.TEDBColumns SearchColumns, edbvalue.TEDBValues SearchValues, int PartialLength, bool CaseInsensitive, ref bool FoundChanges) {
			int Result;
			int ComparisonResult;
			int ReadAheadCount;
			TEDBRowsetRow TempRow;
			if (FCursor.FiltersInEffect == false) {
				Result = base.Search(SearchType, SearchColumns, SearchValues, PartialLength, CaseInsensitive, ref FoundChanges);
				return Result;
			}
			FoundChanges = false;
			Result = 1;
			// An empty bitmap leaves no current row, with both BOF and EOF set and Result 1.
			if (FCursor.FilterBitmap.BitCount <= 0) {
				Row = (TEDBRowsetRow) null;
				SetBOF(true);
				SetEOF(true);
				return Result;
			}
			// Result stays 1 unless a row is positioned, in which case it becomes 0.
			switch (SearchType) {
				case edbnavigate.TEDBSearchType.stFirstSearchValues:
					ReadAheadCount = 0;
					// Searching from 0 finds the first set bit, so the first visible row becomes
					// current.
					if (FCursor.FilterBitmap.NextBitSet(ref ReadAheadCount)) {
						TempRow = FRowsetManager.GetRow(ReadAheadCount, true, 1, GetReadAhead(1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (FoundChanges == false) {
							try {
								Row = TempRow;
								SetBOF(true);
								SetEOF(false);
								Result = 0;
							} finally {
								FRowsetManager.PutRow(TempRow);
							}
						}
					}
					else {
						Row = (TEDBRowsetRow) null;
						SetBOF(true);
						SetEOF(true);
					}
					break;
				case edbnavigate.TEDBSearchType.stLastSearchValues:
					// Starting one past BitCount lets PriorBitSet find the last set bit.
					ReadAheadCount = FCursor.FilterBitmap.BitCount + 1;
					if (FCursor.FilterBitmap.PriorBitSet(ref ReadAheadCount)) {
						TempRow = FRowsetManager.GetRow(ReadAheadCount, true, 2, GetReadAhead(1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (FoundChanges == false) {
							try {
								Row = TempRow;
								SetBOF(false);
								SetEOF(true);
								Result = 0;
							} finally {
								FRowsetManager.PutRow(TempRow);
							}
						}
					}
					else {
						Row = (TEDBRowsetRow) null;
						SetBOF(true);
						SetEOF(true);
					}
					break;
				// Other search types scan the visible rows in order and compare each one with
				// SearchValues. The first match becomes current with Result 0. If none matches,
				// the last visible row is left current with EOF set and Result 1.
				default:
					ReadAheadCount = 0;
					if (FCursor.FilterBitmap.NextBitSet(ref ReadAheadCount)) {
						while (true) {
							TempRow = FRowsetManager.GetRow(ReadAheadCount, true, 1, GetReadAhead(1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
							// A cache change stops the scan at once, leaving Result 1 and
							// FoundChanges set for the caller.
							if (FoundChanges) {
								break;
							}
							try {
								ComparisonResult = TempRow.Values.Compare(SearchValues, PartialLength, CaseInsensitive, SearchColumns);
								if (ComparisonResult == 0) {
									Row = TempRow;
									SetBOF(false);
									SetEOF(false);
									Result = 0;
									break;
								}
								if (FCursor.FilterBitmap.NextBitSet(ref ReadAheadCount) == false) {
									Row = TempRow;
									SetBOF(false);
									SetEOF(true);
									break;
								}
							} finally {
								// Each fetched row is given back before the next fetch, including
								// the one assigned to Row.
								FRowsetManager.PutRow(TempRow);
							}
						}
					}
					else {
						Row = (TEDBRowsetRow) null;
						SetBOF(true);
						SetEOF(true);
					}
					break;
			}
			return Result;
		}

		// This function repositions the cursor on a record relative ot the one currently positioned
		// The purpose of this function is to provide an forward/backward navigation
		public override bool Next(ref bool FoundChanges) {
			bool Result;
			int ReadAheadRow;
			TEDBRowsetRow TempRow;
			if (FCursor.FiltersInEffect == false) {
				Result = base.Next(ref FoundChanges);
				return Result;
			}
			FoundChanges = false;
			Result = false;
			if (FCursor.FilterBitmap.BitCount <= 0) {
				Row = (TEDBRowsetRow) null;
				SetBOF(true);
				SetEOF(true);
				return Result;
			}
			// The bitmap search starts at the current row's number, so a current row is needed
			// here.
			ReadAheadRow = Row.Number;
			if (FCursor.FilterBitmap.NextBitSet(ref ReadAheadRow)) {
				TempRow = FRowsetManager.GetRow(ReadAheadRow, true, 1, GetReadAhead(1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
				if (FoundChanges == false) {
					try {
						Row = TempRow;
						SetBOF(false);
						SetEOF(false);
						Result = true;
					} finally {
						FRowsetManager.PutRow(TempRow);
					}
				}
			}
			else {
				// Past the last visible row, the current row is kept and only EOF is set.
				SetBOF(false);
				SetEOF(true);
			}
			return Result;
		}

		// This function repositions the cursor on a record relative ot the one currently positioned
		// The purpose of this function is to provide an forward/backward navigation
		public override bool Prior(ref bool FoundChanges) {
			bool Result;
			int ReadAheadRow;
			TEDBRowsetRow TempRow;
			if (FCursor.FiltersInEffect == false) {
				Result = base.Prior(ref FoundChanges);
				return Result;
			}
			FoundChanges = false;
			Result = false;
			if (FCursor.FilterBitmap.BitCount <= 0) {
				Row = (TEDBRowsetRow) null;
				SetBOF(true);
				SetEOF(true);
				return Result;
			}
			ReadAheadRow = Row.Number;
			if (FCursor.FilterBitmap.PriorBitSet(ref ReadAheadRow)) {
				TempRow = FRowsetManager.GetRow(ReadAheadRow, true, 2, GetReadAhead(1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
				if (FoundChanges == false) {
					try {
						Row = TempRow;
						SetBOF(false);
						SetEOF(false);
						Result = true;
					} finally {
						FRowsetManager.PutRow(TempRow);
					}
				}
			}
			else {
				// Before the first visible row, the current row is kept and only BOF is set.
				SetBOF(true);
				SetEOF(false);
			}
			return Result;
		}

		public TEDBCursorRowsetNavigator(TEDBRowsetManager Owner) : base(Owner) {
		}
	}
}
