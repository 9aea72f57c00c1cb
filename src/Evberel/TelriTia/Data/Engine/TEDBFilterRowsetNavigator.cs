/*
 * Scans the rows of a filter's cursor to build or narrow sparse bitmaps of row numbers. Each scan
 * fetches rows one at a time with RowsetManager.GetRow, releases each fetched row with PutRow, and
 * checks the session's progress interval after every row, stopping once that check returns false.
 * When GetRow reports Incomplete, the current pass is dropped and the scan starts again from the
 * beginning. Rows are tested in one of three ways: by evaluating an expression token, by comparing
 * index keys, or by their Status alone. A nested meta class keeps a static Instance whose xg
 * method creates navigators for a given filter.
 */
namespace Evberel.TelriTia.Data.Engine {
	using System;
	using Borland.Delphi;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Evberel.TelriTia.Data.Engine.Units;

	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBFilterRowsetNavigator : TEDBRowsetNavigator {
		internal TEDBLocalFilter FFilter;
		/// <summary>
		/// Stays null unless the cursor has view managers and generated or computed columns. When
		/// it is set, each row is copied into it and passed through PrepareRow before the token is
		/// evaluated.
		/// </summary>
		internal TEDBCursorRow FFilterCursorRow;
		/// <summary>
		/// The base class gets the rowset manager of the filter cursor's table manager.
		/// </summary>
		public TEDBFilterRowsetNavigator(TEDBLocalFilter OwnerFilter) : base(((OwnerFilter.Cursor.TableManager.RowsetManager()))) {
			FFilter = OwnerFilter;
			TEDBLocalCursor LCursor;
			LCursor = FFilter.Cursor;
			if ((LCursor.NumViewManagers > 0)) {
				if (((LCursor.Columns.HasGeneratedColumns || LCursor.Columns.HasComputedColumns))) {
					FFilterCursorRow = LCursor.CreateRow(true);
				}
			}
		}
		public override void Dispose() {
			// The Disposed_ guard makes any later call do nothing.
			if ( ! Disposed_) {
				{
					object LObject;
					// The field goes through an object-typed local because the ref parameter is
					// typed object. The result is then cast back into the field.
					LObject = (object) ( FFilterCursorRow );
					edbcommon.FreeAndNil(ref LObject);
					FFilterCursorRow = LObject as TEDBCursorRow;
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		/// <summary>
		/// With toAND, the bitmap is narrowed: a set bit is cleared when its row has Status 1 or
		/// the token evaluates false. Any other operator rebuilds the bitmap from empty. For
		/// example, with toAND, bits {2,5} and row 5 evaluating false, only bit 2 remains.
		/// </summary>
		public Boolean BuildUnoptimizedBitmap(TEDBSparseBitmap Bitmap, TEDBTokenOperator UpperOperator, TEDBExprToken Token, TEDBLocalExprEvaluator Evaluator, Boolean WantProgress) {
			Boolean Result;
			Boolean Incomplete;
			Result = true;
			Incomplete = true;
			// If GetRow sets Incomplete, the pass ends and this loop repeats it. In the toAND
			// branch, bits already cleared stay cleared, so the rescan revisits only the bits that
			// remain.
			while (Incomplete) {
				Incomplete = false;
				Int32 BitsSet;
				if ((UpperOperator == TEDBTokenOperator.toAND)) {
					// The loop has no increment step. BitsSet moves forward only through
					// NextBitSet's ref parameter.
					for (BitsSet = 0; (Result && (( ! Incomplete) && (Bitmap.NextBitSet(ref BitsSet) && BitsSet <= RowsetManager.LastNumber))); ) {
						// The read-ahead count is taken from NextBitsSet over the bitmap rather
						// than from MaxReadAheadBuffers directly.
						FSearchRow = RowsetManager.GetRow(BitsSet, true, 1, Bitmap.NextBitsSet(BitsSet, RowsetManager.MaxReadAheadBuffers), ref Incomplete);
						if ( ! Incomplete) {
							try {
								if ((FSearchRow.Status != 1)) {
									FSearchRowValues.Row = FSearchRow;
									if (( ! (FFilterCursorRow == null ))) {
										FFilterCursorRow.Number = FSearchRow.Number;
										FFilterCursorRow.Version = FSearchRow.Version;
										((TEDBRowValues) ( FFilterCursorRow.Values )).Assign((TEDBValues) ( FSearchRowValues ));
										FFilter.Cursor.PrepareRow(FFilterCursorRow);
										Evaluator.Context.CurrentRowValues = FFilterCursorRow.Values;
										Evaluator.Evaluate(Token);
									} else {
										Evaluator.Context.CurrentRowValues = FSearchRowValues;
										Evaluator.Evaluate(Token);
									}
									// After Evaluate, the token's Value holds the result for this
									// row.
									if ( ! Token.Value.AsBoolean) {
										Bitmap.ClearBit(BitsSet, true);
									}
								} else {
									Bitmap.ClearBit(BitsSet, true);
								}
							} finally {
								// The finally block pairs every completed GetRow with a PutRow,
								// even when evaluation throws.
								RowsetManager.PutRow(FSearchRow);
							}
						}
						Result = RowsetManager.SessionManager.CheckProgressInterval();
					}
				} else {
					// Because the bitmap is cleared on each pass, a retry after Incomplete also
					// starts from empty.
					Bitmap.ClearBits();
					BitsSet = 1;
					while ((Result && ( ! Incomplete) && (BitsSet <= RowsetManager.LastNumber))) {
						FSearchRow = RowsetManager.GetRow(BitsSet, true, 1, RowsetManager.MaxReadAheadBuffers, ref Incomplete);
						if ( ! Incomplete) {
							try {
								if ((FSearchRow.Status != 1)) {
									FSearchRowValues.Row = FSearchRow;
									if (( ! (FFilterCursorRow == null ))) {
										FFilterCursorRow.Number = FSearchRow.Number;
										FFilterCursorRow.Version = FSearchRow.Version;
										((TEDBRowValues) ( FFilterCursorRow.Values )).Assign((TEDBValues) ( FSearchRowValues ));
										FFilter.Cursor.PrepareRow(FFilterCursorRow);
										Evaluator.Context.CurrentRowValues = FFilterCursorRow.Values;
										Evaluator.Evaluate(Token);
									} else {
										Evaluator.Context.CurrentRowValues = FSearchRowValues;
										Evaluator.Evaluate(Token);
									}
									if (Token.Value.AsBoolean) {
										Bitmap.SetBit(BitsSet);
									}
								}
							} finally {
								RowsetManager.PutRow(FSearchRow);
							}
						}
						Result = RowsetManager.SessionManager.CheckProgressInterval();
						// Every row number from 1 through LastNumber is visited, whatever the
						// bitmap held before.
						BitsSet++;
					}
				}
			}
			return Result;
		}
		/// <summary>
		/// Leaves the bitmap unchanged. For each set bit whose row Status is not 1, it widens
		/// StartKeyValues and EndKeyValues to the smallest and largest key on IndexNumber. For
		/// example, with keys 7, 3 and 9, the first row sets both bounds to 7, then 3 lowers the
		/// start and 9 raises the end, giving 3..9.
		/// </summary>
		public Boolean BuildUnoptimizedRangeBitmap(TEDBSparseBitmap Bitmap, Int32 IndexNumber, TEDBKeyValues StartKeyValues, TEDBKeyValues EndKeyValues, Boolean WantProgress) {
			Boolean Result;
			TEDBLocalCursor LCursor;
			Int32 BitsSet;
			Boolean SetStart;
			Boolean SetEnd;
			Boolean Incomplete;
			Result = true;
			Incomplete = true;
			while (Incomplete) {
				Incomplete = false;
				BitsSet = 0;
				// Resetting these flags on each pass makes the first row of a restarted scan set
				// both bounds again.
				SetStart = false;
				SetEnd = false;
				while ((Result && (( ! Incomplete) && (Bitmap.NextBitSet(ref BitsSet) && BitsSet <= RowsetManager.LastNumber)))) {
					FSearchRow = RowsetManager.GetRow(BitsSet, true, 1, Bitmap.NextBitsSet(BitsSet, RowsetManager.MaxReadAheadBuffers), ref Incomplete);
					if ( ! Incomplete) {
						try {
							if ((FSearchRow.Status != 1)) {
								FSearchRowValues.Row = FSearchRow;
								LCursor = FFilter.Cursor;
								// The row's key is loaded into the cursor, and GetKeyValues then
								// reads it back for the comparisons.
								LCursor.SetKeyValues(FSearchRowValues, IndexNumber);
								if (( ! SetStart || LCursor.GetKeyValues(IndexNumber).Compare((TEDBValues) ( StartKeyValues ), 0, false) == -1)) {
									LCursor.AssignKeyValues(StartKeyValues, IndexNumber);
									SetStart = true;
								}
								if (( ! SetEnd || LCursor.GetKeyValues(IndexNumber).Compare((TEDBValues) ( EndKeyValues ), 0, false) == 1)) {
									LCursor.AssignKeyValues(EndKeyValues, IndexNumber);
									SetEnd = true;
								}
							}
						} finally {
							RowsetManager.PutRow(FSearchRow);
						}
					}
					Result = RowsetManager.SessionManager.CheckProgressInterval();
				}
			}
			return Result;
		}
		/// <summary>
		/// With toAND, it clears the bit of each set row whose Status is 1. Otherwise it rebuilds
		/// the bitmap with every row whose Status is not 1.
		/// </summary>
		public Boolean BuildNonDeletedBitmap(TEDBSparseBitmap Bitmap, TEDBTokenOperator Operator, Boolean WantProgress) {
			Boolean Result;
			TEDBRowsetRow LRow;
			Boolean Incomplete;
			Int32 BitsSet;
			Result = true;
			if ((Operator == TEDBTokenOperator.toAND)) {
				do {
					Incomplete = false;
					// As in the other scans, BitsSet advances only through NextBitSet.
					for (BitsSet = 0; (Result && ( ! Incomplete) && Bitmap.NextBitSet(ref BitsSet) && BitsSet <= RowsetManager.LastNumber); ) {
						LRow = RowsetManager.GetRow(BitsSet, true, 1, RowsetManager.MaxReadAheadBuffers, ref Incomplete);
						if ( ! Incomplete) {
							try {
								if ((LRow.Status == 1)) {
									Bitmap.ClearBit(BitsSet, true);
								}
							} finally {
								RowsetManager.PutRow(LRow);
							}
						}
						Result = RowsetManager.SessionManager.CheckProgressInterval();
					}
				} while(Incomplete);
			} else {
				do {
					Incomplete = false;
					// For other operators the bitmap is emptied before the scan, and the loop then
					// visits every row number from 1 through LastNumber.
					Bitmap.ClearBits();
					for (BitsSet = 1; (Result && ( ! Incomplete) && BitsSet <= RowsetManager.LastNumber); BitsSet++) {
						LRow = RowsetManager.GetRow(BitsSet, true, 1, RowsetManager.MaxReadAheadBuffers, ref Incomplete);
						if ( ! Incomplete) {
							try {
								if ((LRow.Status != 1)) {
									Bitmap.SetBit(BitsSet);
								}
							} finally {
								RowsetManager.PutRow(LRow);
							}
						}
						Result = RowsetManager.SessionManager.CheckProgressInterval();
					}
				} while(Incomplete);
			}
			return Result;
		}
		[CLSCompliant(false), ComVisible(false)]
		public class TEDBFilterRowsetNavigatorMeta : Evberel.TelriTia.Data.Engine.TEDBRowsetNavigator.ox {
			public static TEDBFilterRowsetNavigatorMeta Instance;
			public TEDBFilterRowsetNavigatorMeta()  {
				FInstanceTypeHandle = typeof(TEDBFilterRowsetNavigator).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBRowsetNavigator.ox.alj;
			}
			static TEDBFilterRowsetNavigatorMeta() {
				Instance = new TEDBFilterRowsetNavigatorMeta();
				// This forces the navigator's static constructor to run, which in turn runs
				// edblocal's.
				RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBFilterRowsetNavigator).TypeHandle);
			}
			/// <summary>
			/// Returns a new navigator bound to the given filter.
			/// </summary>
			public override Object xg(TEDBLocalFilter OwnerFilter) {
				Object Result;
				Result = new TEDBFilterRowsetNavigator(OwnerFilter);
				return Result;
			}
		}
		static TEDBFilterRowsetNavigator() {
			RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
		}
	}
}
