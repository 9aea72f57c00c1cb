/*
 * Filters a local cursor's rows and moves through the rows that pass. TEDBLocalFilter keeps a
 * sparse bitmap of passing row numbers, an active flag and navigators that it creates on first
 * use. TEDBRangeFilter fills that bitmap from an index key range. It also merges other range
 * filters into one narrower range. TEDBCursorRowsetNavigator steps through the set bits of the
 * cursor's FilterBitmap whenever filters are in effect, and otherwise leaves moves to its base
 * class. TEDBRowsetRowValues is bound to one rowset row and sends blob reads, blob writes and
 * expression evaluation to that row's table manager.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using Borland.Delphi;
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Evberel.TelriTia.Data.Engine.Units;
	
	/// <summary>
	/// Row values bound to one rowset row. Set Row before calling ReadBlobStream, WriteBlobStream
	/// or Evaluate, because each of them reads FRow.RowsetManager.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRowsetRowValues : TEDBRowValues
	{
		/// <summary>
		/// Runs the edblocal unit's class constructor, so that unit's setup is done before this
		/// type is used.
		/// </summary>
		static TEDBRowsetRowValues()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		
		/// <summary>
		/// Class reference for TEDBRowsetRowValues. Its constructor records the instance type
		/// handle and sets FClassParent to the parent's class reference ee.aau. xg builds a new
		/// instance from the given arguments.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class pa : TEDBRowValues.ee
		{
			public static Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues.pa alm;
			
			public pa()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBRowValues.ee.aau;
			}
			
			static pa()
			{
				// The alm singleton is created first, and only then is the outer class's static
				// constructor forced to run.
				Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues.pa.alm = new Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues.pa();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBRowsetRowValues).TypeHandle);
			}
			
			public override System.Object xg(System.Int32 CharacterSetToUse, Evberel.TelriTia.Data.Engine.TEDBColumns ColumnsToUse, [DefaultParameterValue(true)] System.Boolean CreateComputed)
			{
				System.Object tempPt;
				tempPt = new TEDBRowsetRowValues(CharacterSetToUse, ColumnsToUse, CreateComputed);
				return tempPt;
			}
		}
		/// <summary>
		/// The row these values are bound to. It is null until SetRow runs.
		/// </summary>
		internal TEDBRowsetRow FRow;
		
		/// <summary>
		/// Takes the row's BufferStream as well, so values are read from and written to that row's
		/// buffer. A null Value throws on the BufferStream access.
		/// </summary>
		internal void SetRow(TEDBRowsetRow Value)
		{
			FRow = Value;
			BufferStream = FRow.BufferStream;
		}
		
		/// <summary>
		/// Reads at the bound row's Version. The caller supplies only the block number, the stream
		/// and whether to decompress.
		/// </summary>
		protected internal override void ReadBlobStream(System.Int32 BlockNumber, TEDBMemoryStream BlobStream, System.Boolean Decompress)
		{
			TEDBTableManager TableManager;
			TableManager = FRow.RowsetManager.TableManager;
			TableManager.ReadBlobStream(FRow.Version, BlockNumber, BlobStream, Decompress);
		}
		
		/// <summary>
		/// Unlike ReadBlobStream, this uses the RowVersion passed in by the caller, not
		/// FRow.Version. The block number and compressed size set by the table manager come back
		/// through the ref parameters.
		/// </summary>
		protected internal override void WriteBlobStream(System.Int32 RowVersion, ref System.Int32 BlockNumber, TEDBMemoryStream BlobStream, System.Int32 BlobCompression, ref System.Int32 CompressedSize)
		{
			TEDBTableManager TableManager;
			TableManager = FRow.RowsetManager.TableManager;
			TableManager.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
		}
		
		/// <summary>
		/// Uses the table manager's evaluator and points its context's CurrentRowValues at this
		/// object before evaluating the token. It then copies the token's value into ResultValue.
		/// </summary>
		protected internal override void Evaluate(TEDBExprToken Token, TEDBValue ResultValue)
		{
			TEDBLocalExprEvaluator Calculator;
			TEDBEvaluatorContext NewContexture;
			TEDBTableManager TableManager;
			TableManager = FRow.RowsetManager.TableManager;
			Calculator = TableManager.Evaluator;
			// The value returned by NewContext is handed to RestoreContext in the finally block,
			// so the restore happens even if Evaluate throws.
			NewContexture = Calculator.NewContext(FRow.RowsetManager.TableManager.Context);
			try{
				Calculator.Context.CurrentRowValues = this;
				Calculator.Evaluate(Token);
				// With a null ResultValue the result stays only in Token.Value.
				if (ResultValue != null)
				{
					ResultValue.Assign((TEDBValue)Token.Value);
				}
			}
			finally{
				Calculator.RestoreContext(NewContexture);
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
			set
			{
				SetRow(value);
			}
		}
		
		public TEDBRowsetRowValues(System.Int32 CharacterSetToUse, TEDBColumns ColumnsToUse, [DefaultParameterValue(true)] System.Boolean CreateComputed) : base(CharacterSetToUse, ColumnsToUse, CreateComputed)
		{
		}
	}
	
	/// <summary>
	/// Rowset navigator owned by a local cursor. While FCursor.FiltersInEffect is true, First,
	/// Next, Prior, Last and Search move only through set bits of the cursor's FilterBitmap.
	/// Otherwise each method calls the base navigator.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBCursorRowsetNavigator : TEDBRowsetNavigator
	{
		static TEDBCursorRowsetNavigator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		
		/// <summary>
		/// Class reference for TEDBCursorRowsetNavigator. xg builds a navigator for the given
		/// cursor and rowset manager.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class pb : TEDBRowsetNavigator.ox
		{
			public static Evberel.TelriTia.Data.Engine.TEDBCursorRowsetNavigator.pb aln;
			
			public pb()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRowsetNavigator).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBRowsetNavigator.ox.alj;
			}
			
			static pb()
			{
				Evberel.TelriTia.Data.Engine.TEDBCursorRowsetNavigator.pb.aln = new Evberel.TelriTia.Data.Engine.TEDBCursorRowsetNavigator.pb();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBCursorRowsetNavigator).TypeHandle);
			}
			
			public override System.Object xg(TEDBLocalCursor OwnerCursor, TEDBRowsetManager Owner)
			{
				System.Object tempPt;
				tempPt = new TEDBCursorRowsetNavigator(OwnerCursor, Owner);
				return tempPt;
			}
		}
		internal TEDBLocalCursor FCursor;
		
		/// <summary>
		/// The row count comes from the cursor, not from the rowset manager.
		/// </summary>
		protected internal override System.Int32 GetRowCount()
		{
			System.Int32 Result;
			Result = FCursor.RowCount;
			return Result;
		}
		
		/// <summary>
		/// A row must pass three checks in order: the base check, the deleted-row check below, and
		/// then the cursor's own RowValid. A later check runs only if the earlier ones passed.
		/// </summary>
		protected internal override System.Boolean RowValid(System.Int32 ExistingRowNumber, System.Int32 Direction, ref System.Boolean StopScanning)
		{
			System.Boolean Result;
			Result = base.RowValid(ExistingRowNumber, Direction, ref StopScanning);
			// A deleted row (status 1) is never a position the cursor can stand on, except in a
			// static cursor: its row set stays as it was, so a scan that deletes the current row
			// goes on from that row to the next one.
			if (Result && !FCursor.Static && Row.Number == ExistingRowNumber && Row.Status == 1)
			{
				Result = false;
			}
			if (Result)
			{
				Result = FCursor.RowValid(ExistingRowNumber);
			}
			return Result;
		}
		
		public TEDBCursorRowsetNavigator(TEDBLocalCursor OwnerCursor, TEDBRowsetManager Owner) : base(Owner)
		{
			FCursor = OwnerCursor;
		}
		
		/// <summary>
		/// With filters in effect, direction 0 asks for a single row. Direction 1 takes its count
		/// from NextBitsSet on the filter bitmap, and any other direction, such as the 2 that Prior
		/// and Last pass, takes it from PriorBitsSet. In each case the count is capped by
		/// MaxReadAhead.
		/// </summary>
		public override System.Int32 GetReadAhead(System.Int32 StartingRowNumber, System.Int32 Direction, System.Int32 MaxReadAhead)
		{
			System.Int32 Result;
			System.Int32 RowNumber;
			if (FCursor.FiltersInEffect)
			{
				RowNumber = StartingRowNumber;
				switch (Direction) {
					case 0: 
					{
						Result = 1;
						break;
					}
					
					case 1: 
					{
						Result = FCursor.FilterBitmap.NextBitsSet(RowNumber, MaxReadAhead);
						break;
					}
					default: 
					{
						Result = FCursor.FilterBitmap.PriorBitsSet(RowNumber, MaxReadAhead);
						break;
					}
				}
			}
			else
			{
				Result = FCursor.GetReadAhead(StartingRowNumber, Direction, MaxReadAhead);
			}
			return Result;
		}
		
		/// <summary>
		/// Filtered search is a linear scan. Starting at the first set bit, it fetches each row in
		/// direction 1 and compares it through FSearchRowValues. A match returns 0 and positions on
		/// that row with BOF and EOF off. If the bits run out first, the cursor stays on the last
		/// row compared, EOF is set and 1 is returned. An empty bitmap leaves no row, with BOF and
		/// EOF set.
		/// </summary>
		public override System.Int32 Search(TEDBValues SearchValues, System.Int32 PartialLength, System.Boolean CaseInsensitive, ref System.Boolean FoundChanges)
		{
			System.Int32 Result;
			System.Int32 I;
			if (FCursor.FiltersInEffect)
			{
				FoundChanges = false;
				Result = 1;
				if (FCursor.FilterBitmap.BitCount > 0)
				{
					I = 0;
					if (FCursor.FilterBitmap.NextBitSet(ref I))
					{
						while (true)
						{
							// If GetRow reports changes, the loop exits at once. Search then
							// returns 1 without moving and without calling PutRow for that fetch.
							FSearchRow = FRowsetManager.GetRow(I, true, 1, GetReadAhead(I, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
							if (!FoundChanges)
							{
								FSearchRowValues.Row = FSearchRow;
								try{
									if (FSearchRowValues.Compare(SearchValues, PartialLength, CaseInsensitive) == 0)
									{
										Row = FSearchRow;
										SetBOF(false);
										SetEOF(false);
										Result = 0;
										break;
									}
									else
									{
										if (!FCursor.FilterBitmap.NextBitSet(ref I))
										{
											Row = FSearchRow;
											SetBOF(false);
											SetEOF(true);
											break;
										}
									}
								}
								finally{
									// Each row fetched for comparison is handed back with PutRow,
									// whether it matched or not.
									FRowsetManager.PutRow(FSearchRow);
								}
							}
							else
							{
								break;
							}
						}
					}
					else
					{
						Row = null;
						SetBOF(true);
						SetEOF(true);
					}
				}
				else
				{
					Row = null;
					SetBOF(true);
					SetEOF(true);
				}
			}
			else
			{
				Result = base.Search(SearchValues, PartialLength, CaseInsensitive, ref FoundChanges);
			}
			return Result;
		}
		
		/// <summary>
		/// Filtered First fetches the first set bit's row and makes it current. Note that BOF is
		/// left true even though a row is current. If the fetch reports changes, it returns false
		/// and keeps the current position.
		/// </summary>
		public override System.Boolean First(ref System.Boolean FoundChanges)
		{
			System.Boolean Result;
			System.Int32 I;
			if (FCursor.FiltersInEffect)
			{
				FoundChanges = false;
				Result = false;
				if (FCursor.FilterBitmap.BitCount > 0)
				{
					I = 0;
					if (FCursor.FilterBitmap.NextBitSet(ref I))
					{
						FSearchRow = FRowsetManager.GetRow(I, true, 1, GetReadAhead(I, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (!FoundChanges)
						{
							try{
								Row = FSearchRow;
								SetBOF(true);
								SetEOF(false);
								Result = true;
							}
							finally{
								FRowsetManager.PutRow(FSearchRow);
							}
						}
					}
					else
					{
						Row = null;
						SetBOF(true);
						SetEOF(true);
					}
				}
				else
				{
					Row = null;
					SetBOF(true);
					SetEOF(true);
				}
			}
			else
			{
				Result = base.First(ref FoundChanges);
			}
			return Result;
		}
		
		/// <summary>
		/// Filtered Next searches the bitmap from the current Row.Number, so a current row must
		/// exist. If no later bit is set, the row stays where it is, EOF is set and false is
		/// returned.
		/// </summary>
		public override System.Boolean Next(ref System.Boolean FoundChanges)
		{
			System.Boolean Result;
			System.Int32 I;
			if (FCursor.FiltersInEffect)
			{
				FoundChanges = false;
				Result = false;
				if (FCursor.FilterBitmap.BitCount > 0)
				{
					I = Row.Number;
					if (FCursor.FilterBitmap.NextBitSet(ref I))
					{
						FSearchRow = FRowsetManager.GetRow(I, true, 1, GetReadAhead(I, 1, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (!FoundChanges)
						{
							try{
								Row = FSearchRow;
								SetBOF(false);
								SetEOF(false);
								Result = true;
							}
							finally{
								FRowsetManager.PutRow(FSearchRow);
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
					Row = null;
					SetBOF(true);
					SetEOF(true);
				}
			}
			else
			{
				Result = base.Next(ref FoundChanges);
			}
			return Result;
		}
		
		/// <summary>
		/// Filtered Prior scans the bitmap backwards from Row.Number and fetches in direction 2. If
		/// no earlier bit is set, the current row is kept with BOF on and EOF off.
		/// </summary>
		public override System.Boolean Prior(ref System.Boolean FoundChanges)
		{
			System.Boolean Result;
			System.Int32 I;
			if (FCursor.FiltersInEffect)
			{
				FoundChanges = false;
				Result = false;
				if (FCursor.FilterBitmap.BitCount > 0)
				{
					I = Row.Number;
					if (FCursor.FilterBitmap.PriorBitSet(ref I))
					{
						FSearchRow = FRowsetManager.GetRow(I, true, 2, GetReadAhead(I, 2, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (!FoundChanges)
						{
							try{
								Row = FSearchRow;
								SetBOF(false);
								SetEOF(false);
								Result = true;
							}
							finally{
								FRowsetManager.PutRow(FSearchRow);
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
					Row = null;
					SetBOF(true);
					SetEOF(true);
				}
			}
			else
			{
				Result = base.Prior(ref FoundChanges);
			}
			return Result;
		}
		
		public override System.Boolean Last(ref System.Boolean FoundChanges)
		{
			System.Boolean Result;
			System.Int32 I;
			if (FCursor.FiltersInEffect)
			{
				FoundChanges = false;
				Result = false;
				if (FCursor.FilterBitmap.BitCount > 0)
				{
					I = FCursor.FilterBitmap.BitCount + 1;
					if (FCursor.FilterBitmap.PriorBitSet(ref I))
					{
						FSearchRow = FRowsetManager.GetRow(I, true, 2, GetReadAhead(I, 2, FRowsetManager.MaxReadAheadBuffers), ref FoundChanges);
						if (!FoundChanges)
						{
							try{
								Row = FSearchRow;
								SetBOF(false);
								SetEOF(true);
								Result = true;
							}
							finally{
								FRowsetManager.PutRow(FSearchRow);
							}
						}
					}
					else
					{
						Row = null;
						SetBOF(true);
						SetEOF(true);
					}
				}
				else
				{
					Row = null;
					SetBOF(true);
					SetEOF(true);
				}
			}
			else
			{
				Result = base.Last(ref FoundChanges);
			}
			return Result;
		}
	}
	
	/// <summary>
	/// Filter that limits a cursor to an index key range. Prepare creates the start and end keys
	/// for one index. Update fills the bitmap through that index's filter navigator. Assign merges
	/// range filters, while CheckRow and UpdateRow test single rows through the cursor.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBRangeFilter : TEDBLocalFilter
	{
		static TEDBRangeFilter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class pc : TEDBLocalFilter.pd
		{
			public static Evberel.TelriTia.Data.Engine.TEDBRangeFilter.pc alo;
			
			public pc()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBRangeFilter).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBLocalFilter.pd.alp;
			}
			
			static pc()
			{
				Evberel.TelriTia.Data.Engine.TEDBRangeFilter.pc.alo = new Evberel.TelriTia.Data.Engine.TEDBRangeFilter.pc();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBRangeFilter).TypeHandle);
			}
			
			public override System.Object xg(TEDBLocalCursor OwnerCursor)
			{
				System.Object tempPt;
				tempPt = new TEDBRangeFilter(OwnerCursor);
				return tempPt;
			}
		}
		/// <summary>
		/// FPrepared makes Prepare run only once. A later Prepare with another index number is
		/// ignored until UnPrepare clears this flag.
		/// </summary>
		internal System.Boolean FPrepared;
		internal System.Int32 FIndexNumber;
		/// <summary>
		/// FAssigned is false until the first Assign copies a range. Once it is true, later Assign
		/// calls merge instead of copying, and deactivating the filter resets it.
		/// </summary>
		internal System.Boolean FAssigned;
		internal TEDBContainedIndexKeyValues FStartKeyValues;
		internal TEDBContainedIndexKeyValues FEndKeyValues;
		
		protected internal override void SetActive(System.Boolean Value)
		{
			base.SetActive(Value);
			if (!Value)
			{
				FAssigned = false;
			}
		}
		
		/// <summary>
		/// Both key value sets use the session's character set and the cursor's index at
		/// FIndexNumber, so the two bounds share one key layout.
		/// </summary>
		protected internal override void Prepare(System.Int32 IndexNumberToUse)
		{
			if (!FPrepared)
			{
				FIndexNumber = IndexNumberToUse;
				TEDBLocalCursor LocalCursor;
				LocalCursor = Cursor;
				FStartKeyValues = new TEDBContainedIndexKeyValues(Cursor.TableManager.SessionManager.Settings.CharacterSet, LocalCursor.Indexes[FIndexNumber]);
				FEndKeyValues = new TEDBContainedIndexKeyValues(Cursor.TableManager.SessionManager.Settings.CharacterSet, LocalCursor.Indexes[FIndexNumber]);
				FPrepared = true;
			}
		}
		
		/// <summary>
		/// FPrepared is cleared in the finally block, so the next Prepare rebuilds both key value
		/// sets even if freeing one of them throws.
		/// </summary>
		protected internal override void UnPrepare()
		{
			try{
				System.Object tempRef_FStartKeyValues = FStartKeyValues;
				edbcommon.FreeAndNil(ref tempRef_FStartKeyValues);
				FStartKeyValues = tempRef_FStartKeyValues as TEDBContainedIndexKeyValues;
				System.Object tempRef_FEndKeyValues = FEndKeyValues;
				edbcommon.FreeAndNil(ref tempRef_FEndKeyValues);
				FEndKeyValues = tempRef_FEndKeyValues as TEDBContainedIndexKeyValues;
			}
			finally{
				FPrepared = false;
			}
		}
		
		/// <summary>
		/// The execution type 0 and optimize type 2 set here are what ExecutionType and
		/// OptimizeType report for range filters.
		/// </summary>
		public TEDBRangeFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)
		{
			FExecutionType = 0;
			FOptimizeType = 2;
		}
		
		/// <summary>
		/// UnPrepare runs before the base Dispose frees the navigators and the bitmap. The
		/// Disposed_ flag makes any repeated call do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				UnPrepare();
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public System.Int32 IndexNumber
		{
			get
			{
				System.Int32 Result;
				Result = FIndexNumber;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBContainedIndexKeyValues StartKeyValues
		{
			get
			{
				TEDBContainedIndexKeyValues Result;
				Result = FStartKeyValues;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBContainedIndexKeyValues EndKeyValues
		{
			get
			{
				TEDBContainedIndexKeyValues Result;
				Result = FEndKeyValues;
				return Result;
			}
		}
		
		/// <summary>
		/// Only an active range filter as the source has any effect. The first merge copies its
		/// keys and bitmap. Later merges narrow the held bounds and AND the bitmaps. If this filter
		/// is already prepared, it keeps its own index number, not the source's.
		/// </summary>
		public override void Assign(TEDBLocalFilter ObjectToAssign)
		{
			base.Assign(ObjectToAssign);
			if ((Object)ObjectToAssign is TEDBRangeFilter && ObjectToAssign.Active)
			{
				Prepare(((TEDBRangeFilter)ObjectToAssign).IndexNumber);
				if (!FAssigned)
				{
					FStartKeyValues.Assign((TEDBValues)((TEDBRangeFilter)ObjectToAssign).StartKeyValues);
					FEndKeyValues.Assign((TEDBValues)((TEDBRangeFilter)ObjectToAssign).EndKeyValues);
					FBitmap.Assign(ObjectToAssign.Bitmap);
					FAssigned = true;
				}
				else
				{
					// The range only narrows when it is merged. A Compare result of -1 means the
					// incoming start key is higher than the one held, so it is taken. Otherwise the
					// current start bound is kept.
					if (((TEDBKeyValues)FStartKeyValues).Compare((TEDBValues)((TEDBRangeFilter)ObjectToAssign).StartKeyValues, 0, false) == -1)
					{
						FStartKeyValues.Assign((TEDBValues)((TEDBRangeFilter)ObjectToAssign).StartKeyValues);
					}
					// A Compare result of 1 means the incoming end key is lower than the one
					// held, so it is taken. The bitmap is intersected either way, so a row has to
					// pass every merged range filter to stay set.
					if (((TEDBKeyValues)FEndKeyValues).Compare((TEDBValues)((TEDBRangeFilter)ObjectToAssign).EndKeyValues, 0, false) == 1)
					{
						FEndKeyValues.Assign((TEDBValues)((TEDBRangeFilter)ObjectToAssign).EndKeyValues);
					}
					FBitmap.AndBits(ObjectToAssign.Bitmap);
				}
			}
		}
		
		/// <summary>
		/// Prepares on the given index if not already prepared. The index navigator then fills this
		/// filter's Bitmap, and its return value becomes the result.
		/// </summary>
		public override System.Boolean Update(TEDBTokenOperator UpperOperator, System.Int32 IndexNumberToUse, System.Boolean WantProgress)
		{
			System.Boolean Result;
			Prepare(IndexNumberToUse);
			Result = GetIndexNavigator(FIndexNumber).BuildOptimizedRangeBitmap(Bitmap, WantProgress);
			return Result;
		}
		
		/// <summary>
		/// The base check always passes, so the result depends on the cursor's range check against
		/// this filter's bounds on FIndexNumber.
		/// </summary>
		public override System.Boolean CheckRow(TEDBRowValues RowValues)
		{
			System.Boolean Result;
			Result = base.CheckRow(RowValues);
			if (Result)
			{
				Result = Cursor.CheckRangeFilter(this, RowValues, FIndexNumber);
			}
			return Result;
		}
		
		/// <summary>
		/// The base call sets the row's bit and grows BitCount if needed. The bit is then cleared
		/// if the updated values fall outside the range. For example, row 12 updated to a key past
		/// the end bound first has bit 12 set, then cleared.
		/// </summary>
		public override void UpdateRow(System.Int32 RowNumber, TEDBRowValues RowValues)
		{
			base.UpdateRow(RowNumber, RowValues);
			if (!Cursor.CheckRangeFilter(this, RowValues, FIndexNumber))
			{
				Bitmap.ClearBit(RowNumber, true);
			}
		}
	}
	
	/// <summary>
	/// Base class for local cursor filters. It owns a sparse bitmap of the row numbers that pass,
	/// an active flag, one rowset navigator and one index navigator slot per cursor index, each
	/// created on first request. ValidateRow, UpdateRow and DeleteRow keep the bitmap in step with
	/// row changes.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public abstract class TEDBLocalFilter : TEDBFilter, System.IDisposable
	{
		static TEDBLocalFilter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
		}
		
		/// <summary>
		/// Class reference for TEDBLocalFilter. Both xg overloads return null here, so only
		/// descendants' class references build filters.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class pd : TEDBFilter.jc
		{
			public static Evberel.TelriTia.Data.Engine.TEDBLocalFilter.pd alp;
			
			public pd()
			{
				FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBLocalFilter).TypeHandle;
				FClassParent = Evberel.TelriTia.Data.Engine.TEDBFilter.jc.afq;
			}
			
			static pd()
			{
				Evberel.TelriTia.Data.Engine.TEDBLocalFilter.pd.alp = new Evberel.TelriTia.Data.Engine.TEDBLocalFilter.pd();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBLocalFilter).TypeHandle);
			}
			
			public virtual System.Object xg(TEDBLocalCursor OwnerCursor)
			{
				System.Object tempPt;
				tempPt = null;
				return tempPt;
			}
			
			/// <summary>
			/// Class reference factory of the filters that evaluate an expression in a context;
			/// the class is abstract, so only descendants create instances.
			/// </summary>
			public virtual System.Object xg(TEDBLocalCursor OwnerCursor, TEDBEvaluatorContext ContextToUse)
			{
				System.Object tempPt;
				tempPt = null;
				return tempPt;
			}
		}
		/// <summary>
		/// The owning cursor. It supplies the index count, the table manager used for progress, and
		/// the range checks that descendants call.
		/// </summary>
		internal TEDBLocalCursor FCursor;
		internal System.Int32 FPosition;
		internal System.Boolean FDependencies;
		internal System.Boolean FActive;
		internal TEDBSparseBitmap FBitmap;
		internal System.Int32 FExecutionType;
		internal System.Int32 FOptimizeType;
		internal TEDBFilterRowsetNavigator FRowsetNavigator;
		internal System.Int32 FNumIndexNavigators;
		/// <summary>
		/// FIndexNavigators is sized to the cursor's index count at construction and holds
		/// FNumIndexNavigators slots. GetIndexNavigator fills each slot on first use.
		/// </summary>
		internal TEDBFilterIndexNavigator[] FIndexNavigators;
		protected internal System.Boolean Disposed_;
		
		/// <summary>
		/// Frees the rowset navigator and every index navigator, leaving null in their places so
		/// the getters would create new ones.
		/// </summary>
		internal void FreeNavigators()
		{
			System.Int32 I;
			System.Object tempRef_FRowsetNavigator = FRowsetNavigator;
			edbcommon.FreeAndNil(ref tempRef_FRowsetNavigator);
			FRowsetNavigator = tempRef_FRowsetNavigator as TEDBFilterRowsetNavigator;
			for (I = FNumIndexNavigators - 1; I >= 0; I--)
			{
				{
					System.Object tempRef_Item = FIndexNavigators[I];
					edbcommon.FreeAndNil(ref tempRef_Item);
					FIndexNavigators[I] = tempRef_Item as TEDBFilterIndexNavigator;
				}
			}
		}
		
		internal TEDBFilterRowsetNavigator GetRowsetNavigator()
		{
			TEDBFilterRowsetNavigator Result;
			if (FRowsetNavigator == null)
			{
				FRowsetNavigator = new TEDBFilterRowsetNavigator(this);
			}
			Result = FRowsetNavigator;
			return Result;
		}
		
		/// <summary>
		/// IndexNumber must be in the range 0 to FNumIndexNavigators - 1. If the cursor had no
		/// indexes, the array was never created. IndexManager.IndexNumber is set on every call, so
		/// a reused navigator always carries the requested index.
		/// </summary>
		internal TEDBFilterIndexNavigator GetIndexNavigator(System.Int32 IndexNumber)
		{
			TEDBFilterIndexNavigator Result;
			if (FIndexNavigators[IndexNumber] == null)
			{
				FIndexNavigators[IndexNumber] = new TEDBFilterIndexNavigator(this, IndexNumber);
			}
			Result = FIndexNavigators[IndexNumber];
			Result.IndexManager.IndexNumber = IndexNumber;
			return Result;
		}
		
		/// <summary>
		/// Passes progress to the cursor's table manager. Continue comes back through the ref
		/// parameter.
		/// </summary>
		protected internal virtual void DoProgress(System.Int32 PercentDone, ref System.Boolean Continue)
		{
			FCursor.TableManager.DoProgress(PercentDone, ref Continue);
		}
		
		/// <summary>
		/// Setting the current value again does nothing. Deactivating clears every bit, while
		/// activating leaves the bitmap as it is.
		/// </summary>
		protected internal virtual void SetActive(System.Boolean Value)
		{
			if (Value != FActive)
			{
				if (Value)
				{
					FActive = true;
				}
				else
				{
					FActive = false;
					FBitmap.ClearBits();
				}
			}
		}
		
		protected internal virtual void SetPosition(System.Int32 Value)
		{
			FPosition = Value;
		}
		
		protected internal virtual void SetDependencies(System.Boolean Value)
		{
			FDependencies = Value;
		}
		
		protected internal virtual void Prepare(System.Int32 IndexNumberToUse)
		{
		}
		
		protected internal virtual void UnPrepare()
		{
		}
		
		protected internal virtual void Optimize()
		{
		}
		
		protected internal void SetOptimizeType(System.Int32 Value)
		{
			FOptimizeType = Value;
		}
		
		/// <summary>
		/// Creates the bitmap and an index navigator array with one null slot per cursor index. For
		/// example, a cursor with 3 indexes gives 3 empty slots. With 0 indexes the array stays
		/// null.
		/// </summary>
		public TEDBLocalFilter(TEDBLocalCursor OwnerCursor)
		{
			FCursor = OwnerCursor;
			FBitmap = new TEDBSparseBitmap(true, true, 0);
			FNumIndexNavigators = FCursor.Indexes.Count;
			if (FNumIndexNavigators > 0)
			{
				System.Int32 Length_0 = FNumIndexNavigators;
				TEDBFilterIndexNavigator[] From_0 = FIndexNavigators;
				System.Int32 SourceTypedConstant_0;
				SourceTypedConstant_0 = FNumIndexNavigators;
				TEDBFilterIndexNavigator[] SourceTypedConstant_1 = From_0;
				if (SourceTypedConstant_0 < 0)
				{
					SourceTypedConstant_0 = 0;
				}
				TEDBFilterIndexNavigator[] Result = new TEDBFilterIndexNavigator[SourceTypedConstant_0];
				TEDBFilterIndexNavigator[] To_0 = Result;
				if (Length_0 > 0 && SourceTypedConstant_1 != null)
				{
					System.Int32 CopyLength_0;
					if ((CopyLength_0 = SourceTypedConstant_1.Length) > Length_0)
					{
						CopyLength_0 = Length_0;
					}
					if (CopyLength_0 > 0)
					{
						System.Array.Copy(SourceTypedConstant_1, To_0, CopyLength_0);
					}
				}
				FIndexNavigators = Result;
				// Any copied entries are wiped, so every slot starts null whatever the copy step
				// did.
				System.Array.Clear(FIndexNavigators, 0, FNumIndexNavigators);
			}
		}
		
		/// <summary>
		/// Descendants fill Bitmap for the given index and report success through the return value.
		/// </summary>
		public abstract System.Boolean Update(TEDBTokenOperator UpperOperator, System.Int32 IndexNumberToUse, System.Boolean WantProgress);
		
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				FreeNavigators();
				System.Object tempRef_FBitmap = FBitmap;
				edbcommon.FreeAndNil(ref tempRef_FBitmap);
				FBitmap = tempRef_FBitmap as TEDBSparseBitmap;
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBLocalCursor Cursor
		{
			get
			{
				TEDBLocalCursor Result;
				Result = FCursor;
				return Result;
			}
		}
		
		[Browsable(false)]
		public System.Int32 Position
		{
			get
			{
				System.Int32 Result;
				Result = FPosition;
				return Result;
			}
		}
		
		[Browsable(false)]
		public System.Boolean Dependencies
		{
			get
			{
				System.Boolean Result;
				Result = FDependencies;
				return Result;
			}
		}
		
		[Browsable(false)]
		public System.Boolean Active
		{
			get
			{
				System.Boolean Result;
				Result = FActive;
				return Result;
			}
			set
			{
				SetActive(value);
			}
		}
		
		[Browsable(false)]
		public TEDBSparseBitmap Bitmap
		{
			get
			{
				TEDBSparseBitmap Result;
				Result = FBitmap;
				return Result;
			}
		}
		
		[Browsable(false)]
		public System.Int32 ExecutionType
		{
			get
			{
				System.Int32 Result;
				Result = FExecutionType;
				return Result;
			}
		}
		
		[Browsable(false)]
		public System.Int32 OptimizeType
		{
			get
			{
				System.Int32 Result;
				Result = FOptimizeType;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBFilterRowsetNavigator RowsetNavigator
		{
			get
			{
				TEDBFilterRowsetNavigator Result;
				Result = GetRowsetNavigator();
				return Result;
			}
		}
		
		[Browsable(false), IndexerName("IndexNavigator")]
		public TEDBFilterIndexNavigator this[System.Int32 IndexNumber]
		{
			get
			{
				TEDBFilterIndexNavigator Result;
				Result = GetIndexNavigator(IndexNumber);
				return Result;
			}
		}
		
		public virtual void Assign(TEDBLocalFilter ObjectToAssign)
		{
		}
		
		/// <summary>
		/// The base filter accepts every row, and descendants narrow this.
		/// </summary>
		public virtual System.Boolean CheckRow(TEDBRowValues RowValues)
		{
			System.Boolean Result;
			Result = true;
			return Result;
		}
		
		/// <summary>
		/// Grows BitCount to cover the row number, then sets or clears the row's bit according to
		/// CheckRow and returns the same answer. For example, with BitCount 100 and row 105
		/// passing, BitCount becomes 105 and bit 105 is set.
		/// </summary>
		public virtual System.Boolean ValidateRow(System.Int32 RowNumber, TEDBRowValues RowValues)
		{
			System.Boolean Result;
			if (RowNumber > FBitmap.BitCount)
			{
				FBitmap.BitCount = RowNumber;
			}
			Result = CheckRow(RowValues);
			if (Result)
			{
				FBitmap.SetBit(RowNumber);
			}
			else
			{
				FBitmap.ClearBit(RowNumber, true);
			}
			return Result;
		}
		
		/// <summary>
		/// The base version always marks the row as passing. Descendants clear the bit afterwards
		/// when the new values fail.
		/// </summary>
		public virtual void UpdateRow(System.Int32 RowNumber, TEDBRowValues RowValues)
		{
			if (RowNumber > FBitmap.BitCount)
			{
				FBitmap.BitCount = RowNumber;
			}
			FBitmap.SetBit(RowNumber);
		}
		
		/// <summary>
		/// Grows BitCount if needed so the row number is covered, then clears that row's bit.
		/// </summary>
		public virtual void DeleteRow(System.Int32 RowNumber)
		{
			if (RowNumber > FBitmap.BitCount)
			{
				FBitmap.BitCount = RowNumber;
			}
			FBitmap.ClearBit(RowNumber, true);
		}
	}
}
