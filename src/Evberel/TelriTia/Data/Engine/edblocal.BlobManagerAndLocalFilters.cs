/*
 * Holds three engine pieces. The first is a range filter that limits a cursor to a span of
 * sequence numbers. The second is an ordered collection of one cursor's local filters that
 * combines their row bitmaps. The third is a manager that stores BLOB values in a table file as
 * chains of fixed-size blocks. The filter collection sorts filters by execution type, gives out
 * wrapping handles, and evaluates a filter by ANDing bitmaps from lower cursor layers and earlier
 * filters before calling the filter's own Update. The BLOB manager writes a stream into a start
 * block plus linked data blocks, reads it back by following next pointers, reuses blocks through a
 * free list, and checks chains for bad pointers, types, sizes and cycles.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using Evberel.TelriTia.Data.Engine.Units;
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using Borland.Delphi;
    using Borland.Delphi.Units;


	/// <summary>
	/// A range filter whose bitmap comes from a span of sequence numbers together with the
	/// inherited start and end key values, built through the owning cursor.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBSeqRangeFilter : TEDBRangeFilter
	{
		
		
		#region Class meta type
		
		/// <summary>
		/// Metaclass for the filter. Its static constructor stores the single instance in als and
		/// then forces the outer class constructor to run. Each instance records the outer type
		/// handle and sets its parent to TEDBRangeFilter.pc.alo.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class pg : TEDBRangeFilter.pc
		{
			public static TEDBSeqRangeFilter.pg als;
			static pg()
			{
				als = new TEDBSeqRangeFilter.pg();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBSeqRangeFilter).TypeHandle);
			}
			
			public pg()
			{
				FInstanceTypeHandle = typeof(TEDBSeqRangeFilter).TypeHandle;
				FClassParent = TEDBRangeFilter.pc.alo;
			}
			
			/// <summary>
			/// Factory override that builds a TEDBSeqRangeFilter for the given cursor and returns
			/// it as object.
			/// </summary>
			public override object xg(TEDBLocalCursor OwnerCursor)
			{
				object Result = new TEDBSeqRangeFilter(OwnerCursor);
				return Result;
			}
		}
		
		#endregion
		
		
		#region Fields
		
		/// <summary>
		/// Both bounds go unchanged to Cursor.BuildSeqRangeBitmap, and nothing here checks their
		/// order or range.
		/// </summary>
		internal int FStartSequenceNumber;
		internal int FEndSequenceNumber;
		
		#endregion
		
		public TEDBSeqRangeFilter(TEDBLocalCursor OwnerCursor) : base(OwnerCursor)

		{
			// Execution type 3 is not 0, so TEDBLocalFilters.Build counts this filter as an
			// expression (FoundExpr) and not as a bounding range. Add places it after filters with
			// lower execution types.
			FExecutionType = 3;
		}

		/// <summary>
		/// UpperOperator and WantProgress are not used. Prepare runs first for the index, and then
		/// the cursor refills Bitmap. The result is always true, so EvaluateFrom never stops at
		/// this filter.
		/// </summary>
		public override bool Update(TEDBTokenOperator UpperOperator, int IndexNumberToUse, bool WantProgress)
		{
			bool Result = false;
			Prepare(IndexNumberToUse);
			Cursor.BuildSeqRangeBitmap(Bitmap, FIndexNumber, FStartSequenceNumber, FEndSequenceNumber, FStartKeyValues, FEndKeyValues);
			Result = true;
			return Result;
		}

		[Browsable(false)]
		public int StartSequenceNumber
		{
			get
			{
				int Result;
				Result = FStartSequenceNumber;
				return Result;
			}
			set
			{
				FStartSequenceNumber = value;
			}
		}	
		
		[Browsable(false)]
		public int EndSequenceNumber
		{
			get
			{
				int Result;
				Result = FEndSequenceNumber;
				return Result;
			}
			set
			{
				FEndSequenceNumber = value;
			}
		}

        /// <summary>
        /// Forces the edblocal unit's class constructor to run before this type is first used.
        /// </summary>
        static TEDBSeqRangeFilter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
    }


	/// <summary>
	/// One cursor's list of filters. It is held in an array that only grows, and it is kept ordered
	/// by execution type. Evaluate walks FCursor.FFilters up to this collection, so the cursor
	/// keeps these collections as layers.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBLocalFilters : IDisposable
	{
		
		
		#region Class meta type
		
		/// <summary>
		/// Metaclass for the collection. Its static constructor stores the single instance in alt
		/// and forces the outer class constructor to run. xg builds a collection for a given
		/// cursor.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class ph : g
		{
			public static TEDBLocalFilters.ph alt;
			static ph()
			{
				alt = new TEDBLocalFilters.ph();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalFilters).TypeHandle);
			}
			
			public ph()
			{
				FInstanceTypeHandle = typeof(TEDBLocalFilters).TypeHandle;
			}

			public virtual object xg(TEDBLocalCursor OwnerCursor)
			{
				object Result = new TEDBLocalFilters(OwnerCursor);
				return Result;
			}
		}
		
		#endregion
		
		
		#region Fields
		
		/// <summary>
		/// The owning cursor. It supplies the filter error routine and the lower filter layers used
		/// by Evaluate.
		/// </summary>
		internal TEDBLocalCursor FCursor;
		/// <summary>
		/// Advanced by WrapIncInteger on every Add, so a handle stays unique only until the counter
		/// wraps.
		/// </summary>
		internal int FLastHandle;
		/// <summary>
		/// Only slots 0 to FCount-1 of FFilters hold filters. Slots at or above FCount, up to
		/// FCapacity, may hold null or stale entries.
		/// </summary>
		internal int FCount;
		internal int FCapacity;
		internal TEDBLocalFilter[] FFilters;
		protected internal bool Disposed_;
		#endregion
		

		/// <summary>
		/// Value is first passed through edbcommon.BlockOffset with 8. The array only grows, so
		/// deleting filters never lowers FCapacity.
		/// </summary>
		internal void SetCapacity(int Value)

		{
			Value = edbcommon.BlockOffset(Value, 8);
			if (Value > FCapacity)
			{
				Array.Resize(ref FFilters, Value);
				FCapacity = Value;
			}
		}

		/// <summary>
		/// True as soon as one of the first FCount filters is active. An empty list gives false.
		/// </summary>
		internal bool GetActive()

		{
			bool Result = false;
			int I = 0;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				TEDBLocalFilter Filter = FFilters[I];
				if (Filter.Active)
				{
					Result = true;
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// The bitmap is resized only when BitCount is positive and the filter is active. A zero or
		/// negative BitCount leaves the bitmap as it was.
		/// </summary>
		internal void Setup(TEDBLocalFilter FilterToEvaluate, int BitCount)

		{
			if ((BitCount > 0) && FilterToEvaluate.Active)
				FilterToEvaluate.Bitmap.BitCount = BitCount;
		}

		public TEDBLocalFilters(TEDBLocalCursor OwnerCursor)

		{
			FCursor = OwnerCursor;
		}

		/// <summary>
		/// Frees all filters the first time it is called. Disposed_ makes later calls do nothing.
		/// </summary>
		public virtual void Dispose()

		{
			if (!Disposed_)
			{
				DeleteAll();
				Disposed_ = true;
			}
		}

		[Browsable(false)]
		public int Count
		{
			get
			{
				int Result;
				Result = FCount;
				return Result;
			}
		}

		/// <summary>
		/// Returns the internal array itself. Its length is the capacity, not Count, so callers
		/// must stop at Count.
		/// </summary>
		[Browsable(false)]
		public TEDBLocalFilter[] Filters
		{
			get
			{
				TEDBLocalFilter[] Result;
				Result = FFilters;
				return Result;
			}
		}

		[Browsable(false)]
		public bool Active
		{
			get
			{
				bool Result = false;
				Result = GetActive();
				return Result;
			}
		}

		/// <summary>
		/// A row passes only if every active filter accepts it. The loop stops at the first
		/// rejection, and an empty or fully inactive list gives true.
		/// </summary>
		public bool CheckRow(TEDBRowValues NewRowValues)

		{
			TEDBLocalFilter TempFilter;
			int I = 0;
			int NumElements = FCount;
			bool Result = true;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				TempFilter = FFilters[I];
				if (TempFilter.Active && !TempFilter.CheckRow(NewRowValues))
				{
					Result = false;
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Only active filters see the row. Inactive ones are skipped.
		/// </summary>
		public void ValidateRow(int ExistingRowNumber, TEDBRowValues ExistingRowValues)

		{
			TEDBLocalFilter TempFilter;
			int I = 0;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				TempFilter = FFilters[I];
				if (TempFilter.Active)
					TempFilter.ValidateRow(ExistingRowNumber, ExistingRowValues);
			}
		}

		public void DeleteRow(int ExistingRowNumber)

		{
			TEDBLocalFilter TempFilter;
			int I = 0;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				TempFilter = FFilters[I];
				if (TempFilter.Active)
					TempFilter.DeleteRow(ExistingRowNumber);
			}
		}

		/// <summary>
		/// Gives the filter a new handle and inserts it in execution-type order. Example with
		/// existing types [0,1,3] and a new type 1: the scan passes the 3 and stops at index 2.
		/// With SetDependencies set, it then moves in front of each type-1 filter whose
		/// OptimizeType is lower than its own, which gives index 1 here.
		/// </summary>
		public void Add(TEDBLocalFilter Filter, [DefaultParameterValue(true)] bool SetDependencies)

		{
			int NewIndex = 0;
			FLastHandle = edbmath.WrapIncInteger(FLastHandle, 1);
			Filter.Handle = FLastHandle;
			NewIndex = FCount;
			if (FCount > 0)
			{
				// Moves NewIndex left past every filter whose execution type is higher, so equal
				// types stay in insertion order.
				for (int I = NewIndex; I >= 1; I--)
				{
					if (Filter.ExecutionType >= FFilters[I - 1].ExecutionType)
					{
						if (SetDependencies)
						{  // Attempt to swap upper/lower filters with same execution type
							for (int J = I; J >= 1; J--)
							{
								// Stops at the first neighbour with a different execution type, or
								// with an OptimizeType not lower than the new filter's.
								if (FFilters[J - 1].ExecutionType == Filter.ExecutionType)
								{
									if (FFilters[J - 1].OptimizeType < Filter.OptimizeType)
									{
										NewIndex = J - 1;
									}
									else
										break;
								}
								else
									break;
							}
						}
						break;
					}
					else
						NewIndex--;
				}
			}
			// FCount is raised before SetCapacity so the array has room for the shifted tail.
			// Example: FCount 3 becomes 4 with NewIndex 1, and 4-1-1=2 entries move from slots 1–2
			// to slots 2–3.
			if (NewIndex < FCount)
			{
				FCount++;
				SetCapacity(FCount);
				Array.Copy(FFilters, NewIndex, FFilters, NewIndex + 1, FCount - 1 - NewIndex);
			}
			else
			{
				FCount++;
				SetCapacity(FCount);
			}
			FFilters[NewIndex] = Filter;
		}

		/// <summary>
		/// Removes the first entry equal to Filter by object.Equals, shifts the tail down, clears
		/// the old last slot and then frees the filter. A filter that is not in the list is neither
		/// removed nor freed.
		/// </summary>
		public void Delete(TEDBLocalFilter Filter)
		{
			int I = 0;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				if (object.Equals(FFilters[I], Filter))
				{
					TEDBLocalFilter LocalFilter = Filter;
					if (I < FCount - 1)
						Array.Copy(FFilters, I + 1, FFilters, I, FCount - (I + 1));
					FFilters[FCount - 1] = null;
					FCount--;
					{
						object Temp = (object) LocalFilter;
						edbcommon.FreeAndNil(ref Temp);
						LocalFilter = Temp as TEDBLocalFilter;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Frees the filters from last to first and stores FreeAndNil's result back in each slot.
		/// The finally block resets the count even if a free throws. The array capacity is kept.
		/// </summary>
		public void DeleteAll()

		{
			try
			{
				int LastIndex = FCount - 1;
				for (int _I = LastIndex; _I >= 0; _I--)
				{
					object Temp = (object) FFilters[_I];
					edbcommon.FreeAndNil(ref Temp);
					FFilters[_I] = Temp as TEDBLocalFilter;
				}
			}
			finally
			{
				FCount = 0;
			}
		}

		/// <summary>
		/// Looks up a filter by handle and clears its dependency flag. It then records its current
		/// position, which SetDependencies reads, and may set the flag again. If the handle is not
		/// found, FCursor.FilterError is called and null is returned if that call returns.
		/// </summary>
		public TEDBLocalFilter Validate(int FilterHandle)

		{
			int I = 0;
			TEDBLocalFilter Result = null;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				if (FFilters[I].Handle == FilterHandle)
				{
					Result = FFilters[I];
					Result.SetDependencies(false);
					Result.SetPosition(I);
					SetDependencies(Result);
					break;
				}
			}
			if (Result == null)
				FCursor.FilterError("Filter not found");
			return Result;
		}

		/// <summary>
		/// Scans from the filter's own position to the end of the list, the filter itself included.
		/// The flag is set if any active filter there has OptimizeType below 2. Position must
		/// already be current, as Validate ensures by calling SetPosition first.
		/// </summary>
		public void SetDependencies(TEDBLocalFilter Filter)

		{
			int I = Filter.Position;
			int NumElements = FCount - Filter.Position;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				if (FFilters[I].Active && FFilters[I].OptimizeType < 2)
				{
					Filter.SetDependencies(true);
					break;
				}
			}
		}

		
		/// <summary>
		/// If BitCount is not positive or the filter is inactive, Update is skipped and the result
		/// is true. UpperOperator reaches Update as toNONE when no lower layer or earlier filter
		/// added a bitmap, and as toAND otherwise.
		/// </summary>
		public bool Evaluate(TEDBLocalFilter FilterToEvaluate, int BitCount, int IndexNumber, bool WantProgress)

		{
			int I = 0;
			bool Result = true;
			Setup(FilterToEvaluate, BitCount);
			if ((BitCount > 0) && FilterToEvaluate.Active)
			{
				TEDBTokenOperator UpperOperator = TEDBTokenOperator.toNONE;
				// Unless OptimizeType is 2, the filter starts from the rows of the layers below,
				// as BuildFilter sets them (active filters, then a sequence range), ANDed with the
				// filters ahead of it in its own layer, so a MIN or MAX over a view keeps a key of
				// the view's rows. The loop assumes the filter is in the list.
				if (FilterToEvaluate.OptimizeType != 2)
				{
					bool FoundExpr = false, FoundRange = false, FoundActive = false;
					// Each earlier layer's Build ANDs its active filters into the bitmap. A layer
					// that has a sequence range then assigns that range's bitmap, which replaces
					// what had been gathered so far.
					for (int Layer = 0; !object.Equals(FCursor.FFilters[Layer], this); Layer++)
					{
						FCursor.FFilters[Layer].Build(FilterToEvaluate.Bitmap, FCursor.FBoundRangeFilters[Layer], ref FoundExpr, ref FoundRange, ref FoundActive);
						if (FCursor.FSeqRanges[Layer])
						{
							FilterToEvaluate.Bitmap.Assign(FCursor.FSeqRangeFilters[Layer].Bitmap);
							FoundActive = true;
						}
					}
					if (FoundActive)
						UpperOperator = TEDBTokenOperator.toAND;
					// Combines the active filters ahead of this one in the same layer. The first
					// one is assigned when nothing has been gathered yet, and the rest are ANDed.
					while (!object.Equals(FFilters[I], FilterToEvaluate))
					{
						if (FFilters[I].Active)
						{
							if (UpperOperator != TEDBTokenOperator.toAND)
							{
								FilterToEvaluate.Bitmap.Assign(FFilters[I].Bitmap);
								UpperOperator = TEDBTokenOperator.toAND;
							}
							else
								FilterToEvaluate.Bitmap.AndBits(FFilters[I].Bitmap);
						}
						I++;
					}
				}
				Result = FilterToEvaluate.Update(UpperOperator, IndexNumber, WantProgress);
			}
			return Result;
		}

		/// <summary>
		/// The first pass sizes the bitmaps of every filter from StartPosition onward before any
		/// filter is evaluated. The second pass evaluates them in list order and stops at the first
		/// false. If StartPosition is at or beyond Count, nothing runs and the result is true.
		/// </summary>
		public bool EvaluateFrom(int StartPosition, int BitCount, int IndexNumber, bool WantProgress)

		{
			int I = 0;
			int NumElements = 0;
			bool Result = true;
			I = StartPosition;
			NumElements = FCount - StartPosition;
			for (int _I = 0; _I < NumElements; _I++, I++)
				Setup(FFilters[I], BitCount);
			I = StartPosition;
			NumElements = FCount - StartPosition;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				Result = Evaluate(FFilters[I], BitCount, IndexNumber, WantProgress);
				if (!Result)
					break;
			}
			return Result;
		}

		/// <summary>
		/// ANDs the bitmaps of all active filters into FilterBitmap. The first active one in any
		/// call assigns instead, because FoundActive is a ref shared across layers. Each active
		/// filter with execution type 0 is copied into BoundingRangeFilter, so the last such filter
		/// wins. Any other type sets FoundExpr.
		/// </summary>
		public void Build(TEDBSparseBitmap FilterBitmap, TEDBRangeFilter BoundingRangeFilter, ref bool FoundExpr, ref bool FoundRange, ref bool FoundActive)

		{
			int I = 0;
			int NumElements = FCount;
			for (int _I = 0; _I < NumElements; _I++, I++)
			{
				if (FFilters[I].Active)
				{
					if (FFilters[I].ExecutionType == 0)
					{
						BoundingRangeFilter.Assign(FFilters[I]);
						FoundRange = true;
					}
					else
						FoundExpr = true;
					if (!FoundActive)
					{
						FilterBitmap.Assign(FFilters[I].Bitmap);
						FoundActive = true;
					}
					else
						FilterBitmap.AndBits(FFilters[I].Bitmap);
				}
			}
		}
		
		#region Type support routines

		/// <summary>
		/// These routines hand work to TObjectHelper, with this instance or the ph metaclass passed
		/// as Self.
		/// </summary>
		public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(g))]
        public g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static string ClassName(ph Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static bool ClassNameIs(ph Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(MethodKind.ClassMethod)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(ph Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static Type ClassInfo(ph Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static bool InheritsFrom(ph Self, g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static MemberInfo MethodAddress(ph Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(MethodKind.ClassMethod)]
        public static string MethodName(ph Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
		#endregion

        /// <summary>
        /// Forces the edblocal unit's class constructor to run before this type is first used.
        /// </summary>
        static TEDBLocalFilters()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
	}


	/// <summary>
	/// Stores BLOB values in a table file. Each value is a btBlobStart block holding the row
	/// version and TotalSize, followed by btBlobData blocks linked through NextNumber, with 0
	/// ending the chain. Freed blocks are pushed onto a list headed by NextFreeNumber.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBBlobManager : TEDBTableFileManager
	{
		
		
		#region Class meta type
		
		/// <summary>
		/// Metaclass for the manager. Its static constructor stores the single instance in alu. xg
		/// builds a manager for a table manager.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class pi : TEDBTableFileManager.nj
		{
			public static TEDBBlobManager.pi alu;
			static pi()
			{
				alu = new TEDBBlobManager.pi();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBBlobManager).TypeHandle);
			}
			
			public pi()
			{
				FInstanceTypeHandle = typeof(TEDBBlobManager).TypeHandle;
				FClassParent = TEDBTableFileManager.nj.ajx;
			}
			
			public override object xg(TEDBTableManager Owner)
			{
				object Result = new TEDBBlobManager(Owner);
				return Result;
			}
		}
		
		#endregion
		

		protected internal override string GetFileExtension()

		{
			string Result = "";
			Result = SessionManager.Settings.BlobExtension;
			return Result;
		}

		protected internal override string GetBufferName()

		{
			string Result = "";
			// The name used inside verification and corruption messages.
			Result = "BLOB block";
			return Result;
		}

		protected internal override TEDBTableFileBuffer CreateBuffer()

		{
			TEDBTableFileBuffer Result = null;
			Result = new TEDBBlobBlock(this);
			return Result;
		}

		/// <summary>
		/// Integer division of the table's BLOB buffer limit by the block size, with a floor of 32.
		/// Example: 65536/4096=16, which gives 32.
		/// </summary>
		protected internal override int CalculateMaxBufferCount()

		{
			int Result = 0;
			Result = edbmath.Max(TableManager.Table.MaxBlobBufferSize / BufferSize, 32);
			return Result;
		}

		/// <summary>
		/// Returns 1024 for system objects and 4096 for other tables.
		/// </summary>
		protected internal override int GetAvailableHeaderSize()

		{
			int Result = 0;
			if (TableManager.Table.SystemObject)
				Result = 1024;
			else
				Result = 4096;
			return Result;
		}

		/// <summary>
		/// The base header size is passed through edbcommon.BlockOffset with 8.
		/// </summary>
		protected internal override int GetActualHeaderSize()

		{
			int Result = 0;
			Result = base.GetActualHeaderSize();
			Result = edbcommon.BlockOffset(Result, 8);
			return Result;
		}

		/// <summary>
		/// Both the buffer size and the buffer stream size equal the table's BLOB block size.
		/// </summary>
		protected internal override int GetBufferSize()

		{
			int Result = 0;
			Result = TableManager.Table.BlobBlockSize;
			return Result;
		}

		protected internal override int GetBufferStreamSize()

		{
			int Result = 0;
			Result = TableManager.Table.BlobBlockSize;
			return Result;
		}

		/// <summary>
		/// Runs only after the base verification succeeds. The outer loop takes the next block
		/// number not yet marked in UsedBitmap as a chain start. It checks the pointer range, block
		/// type and size, then follows the chain and marks each block. Chains are found by visiting
		/// order. With RepairErrors set, bad fields are overwritten in the fetched blocks.
		/// </summary>
		protected internal override bool VerifyBuffers(ref bool FoundErrors, [DefaultParameterValue(false)] bool RepairErrors)

		{
			TEDBBlobBlock BlobBlock = null;
			TEDBBlobBlock NextBlock = null;
			int NextNumber = 0;
			int CurrentNumber = 0;
			TEDBSparseBitmap UsedBitmap = null;
			int BlobSize = 0;
			TEDBLocalSessionManager LocalSessionManager = null;
			bool Result = false;
			Result = base.VerifyBuffers(ref FoundErrors, RepairErrors);
			if (Result)
			{
				LocalSessionManager = SessionManager;
				LocalSessionManager.VerifyStatus(0, TableManager.Table, "Verifying BLOBs (structure-only)");
				LocalSessionManager.StartProgress();
				try
				{
					UsedBitmap = new TEDBSparseBitmap(true, true, 0);
					try
					{
						// The bitmap covers block numbers up to LastNumber, and the loop condition
						// also stops beyond LastNumber.
						UsedBitmap.BitCount = LastNumber;
						CurrentNumber = 0;
						while (Result && UsedBitmap.NextBitClear(ref CurrentNumber) && (CurrentNumber <= LastNumber))
						{
							BlobBlock = GetBlock(CurrentNumber, true, MaxReadAheadBuffers);
							try
							{
								UsedBitmap.SetBit(CurrentNumber);
								BlobSize = 0;
								if ((BlobBlock.NextNumber < 0) || (BlobBlock.NextNumber > LastNumber))
								{
									LogVerifyMessage(edbstring.FormatString("Invalid next %s pointer (%s)", new string[]{BufferName, edbstring.IntToString(BlobBlock.NextNumber)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
										BlobBlock.NextNumber = 0;
								}
								if (BlobBlock.BlockType != TEDBBlockType.btBlobStart)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid %s %s type (%s) for start %s %s", new string[]{BufferName, edbstring.IntToString(BlobBlock.Number), edbstring.IntToString((int) BlobBlock.BlockType), BufferName, edbstring.IntToString(BlobBlock.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
										BlobBlock.BlockType = TEDBBlockType.btBlobStart;
								}
								if (BlobBlock.Size > BufferSize - BlobBlock.HeaderSize)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid %s %s size (%s) for start %s %s", new string[]{BufferName, edbstring.IntToString(BlobBlock.Number), edbstring.IntToString(BlobBlock.Size), BufferName, edbstring.IntToString(BlobBlock.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
										BlobBlock.Size = BufferSize - BlobBlock.HeaderSize;
								}
								BlobSize += BlobBlock.Size;
								// An out-of-range next pointer counts as the end of the chain even
								// without repair, so the walk stays within 0..LastNumber.
								NextNumber = ((BlobBlock.NextNumber < 0) || (BlobBlock.NextNumber > LastNumber)) ? 0 : BlobBlock.NextNumber;
								if (NextNumber != 0)
								{
									// A next block that is already marked is reported as recursive
									// and is not followed.
									if (UsedBitmap.BitSet(NextNumber))
									{
										LogVerifyMessage(edbstring.FormatString("Recursive next %s pointer (%s)", new string[]{BufferName, edbstring.IntToString(NextNumber)}), null, RepairErrors);
										FoundErrors = true;
										if (RepairErrors)
											BlobBlock.NextNumber = 0;
									}
									else if (NextNumber != 0)
									{
										do
										{
											NextBlock = GetBlock(NextNumber, true, MaxReadAheadBuffers);
											try
											{
												UsedBitmap.SetBit(NextNumber);
												if ((NextBlock.NextNumber < 0) || (NextBlock.NextNumber > LastNumber))
												{
													LogVerifyMessage(edbstring.FormatString("Invalid next %s pointer (%s)", new string[]{BufferName, edbstring.IntToString(NextBlock.NextNumber)}), null, RepairErrors);
													FoundErrors = true;
													if (RepairErrors)
														NextBlock.NextNumber = 0;
												}
												if (NextBlock.BlockType != TEDBBlockType.btBlobData)
												{
													LogVerifyMessage(edbstring.FormatString("Invalid %s %s type (%s) for start %s %s", new string[]{BufferName, edbstring.IntToString(NextBlock.Number), edbstring.IntToString((int) NextBlock.BlockType), BufferName, edbstring.IntToString(BlobBlock.Number)}), null, RepairErrors);
													FoundErrors = true;
													if (RepairErrors)
														NextBlock.BlockType = TEDBBlockType.btBlobData;
												}
												if (NextBlock.Size > BufferSize - NextBlock.HeaderSize)
												{
													LogVerifyMessage(edbstring.FormatString("Invalid %s %s size (%s) for start %s %s", new string[]{BufferName, edbstring.IntToString(NextBlock.Number), edbstring.IntToString(NextBlock.Size), BufferName, edbstring.IntToString(BlobBlock.Number)}), null, RepairErrors);
													FoundErrors = true;
													if (RepairErrors)
														NextBlock.Size = BufferSize - NextBlock.HeaderSize;
												}
												BlobSize += NextBlock.Size;
												if ((NextBlock.NextNumber < 0) || (NextBlock.NextNumber > LastNumber))
													NextNumber = 0;
												else
													NextNumber = NextBlock.NextNumber;
												// Setting NextNumber to 0 on a revisit ends the
												// do-while, so a cycle cannot loop forever.
												if ((NextNumber != 0) && UsedBitmap.BitSet(NextNumber))
												{
													LogVerifyMessage(edbstring.FormatString("Recursive next %s pointer (%s)", new string[]{BufferName, edbstring.IntToString(NextNumber)}), null, RepairErrors);
													FoundErrors = true;
													if (RepairErrors)
														NextBlock.NextNumber = 0;
													NextNumber = 0;
												}
											}
											finally
											{
												PutBlock(NextBlock);
											}
										} while (NextNumber != 0);
									}
								}
								// Only a sum smaller than TotalSize is reported. Example: blocks
								// of 100, 100 and 50 give 250, while TotalSize is 300, so repair
								// sets TotalSize to 250.
								if (BlobSize < BlobBlock.TotalSize)
								{
									LogVerifyMessage(edbstring.FormatString("Invalid total size (%s) for start %s %s", new string[]{edbstring.IntToString(BlobBlock.TotalSize), BufferName, edbstring.IntToString(BlobBlock.Number)}), null, RepairErrors);
									FoundErrors = true;
									if (RepairErrors)
										BlobBlock.TotalSize = BlobSize;
								}
								LocalSessionManager = SessionManager;
								// The percentage is CurrentNumber/LastNumber*100 (50 of 200 gives
								// 25) and is converted through System.apv. A false answer from
								// CheckProgressInterval ends the loop and becomes the method's
								// result.
								Result = LocalSessionManager.CheckProgressInterval((int) Borland.Delphi.Units.System.apv((double) CurrentNumber / (double) LastNumber * 100d));
							}
							finally
							{
								// Each block fetched with GetBlock is handed back through PutBlock
								// in a finally block, even when a check throws.
								PutBlock(BlobBlock);
							}
						}
					}
					finally
					{
						object Temp = (object) UsedBitmap;
						edbcommon.FreeAndNil(ref Temp);
						UsedBitmap = Temp as TEDBSparseBitmap;
					}
				}
				finally
				{
					SessionManager.EndProgress();
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns CreateBuffer's result through an as cast, so the result is null if the buffer is
		/// not a TEDBBlobBlock.
		/// </summary>
		public virtual TEDBBlobBlock CreateNewBlock()
		{
			TEDBBlobBlock Result = null;
			Result = CreateBuffer() as TEDBBlobBlock;
			return Result;
		}

		public virtual TEDBBlobBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks)
		{
			TEDBBlobBlock Result = null;
			bool FoundChanges = false;
			Result = GetBlock(BlockNumber, ReadAhead, ReadAheadBlocks, ref FoundChanges);
			return Result;
		}

		/// <summary>
		/// Fetches one buffer. ReadStream treats FoundChanges set to true as a reason to restart
		/// the whole read.
		/// </summary>
		public virtual TEDBBlobBlock GetBlock(int BlockNumber, bool ReadAhead, int ReadAheadBlocks, ref bool FoundChanges)
		{
			TEDBBlobBlock Result = null;
			Result = GetBuffer(BlockNumber, ReadAhead, 1, ReadAheadBlocks, ref FoundChanges) as TEDBBlobBlock;
			return Result;
		}

		/// <summary>
		/// Pops the head of the free list, moves NextFreeNumber to that block's NextNumber, and
		/// initializes the block before returning it.
		/// </summary>
		public virtual TEDBBlobBlock GetNextFreeBlock()
		{
			TEDBBlobBlock Result = null;
			Result = GetBlock(NextFreeNumber, false, 1);
			NextFreeNumber = Result.NextNumber;
			Result.Initialize();
			return Result;
		}

		/// <summary>
		/// Pushes FreeBlock onto the free list. Example: with head 12 and NextNumber 40, the block
		/// links to 12 and becomes the new head. If the head equals NextNumber, the block links to
		/// 0 instead.
		/// </summary>
		public virtual void SetNextFreeBlock(TEDBBlobBlock FreeBlock)
		{
			if (NextFreeNumber != NextNumber)
				FreeBlock.NextNumber = NextFreeNumber;
			else
				FreeBlock.NextNumber = 0;
			NextFreeNumber = FreeBlock.Number;
		}

		public virtual void PutBlock(TEDBBlobBlock Block)
		{
			PutBuffer(Block);
		}

		/// <summary>
		/// The outer loop restarts from the start block whenever a GetBlock call reports changes. A
		/// BlockNumber beyond LastNumber, or a version that does not match, empties BlobStream and
		/// calls RowDeletedError. A wrong start type calls CorruptError. The stream is sized to
		/// TotalSize up front, and copying ends when nothing is left to fill or the chain ends.
		/// </summary>
		public void ReadStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream)

		{
			TEDBBlobBlock BlobBlock = null;
			TEDBBlobBlock NextBlock = null;
			bool FoundChanges = false;
			TEDBMemoryStream Stream = null;
			FoundChanges = true;
			while (FoundChanges)
			{
				FoundChanges = false;
				if (BlockNumber > LastNumber)
				{
					BlobStream.Size = 0;
					BlobStream.Position = 0;
					FTableManager.RowDeletedError();
				}
				BlobBlock = GetBlock(BlockNumber, false, 1, ref FoundChanges);
				if (!FoundChanges)
				{
					if (BlobBlock.Version != RowVersion)
					{
						PutBlock(BlobBlock);
						BlobStream.Size = 0;
						BlobStream.Position = 0;
						FTableManager.RowDeletedError();
					}
					if (BlobBlock.BlockType != TEDBBlockType.btBlobStart)
					{
						PutBlock(BlobBlock);
						CorruptError("Invalid BLOB block type found");
					}
					BlobStream.Size = BlobBlock.TotalSize;
					BlobStream.Position = 0;
					try
					{
						while (!FoundChanges && (BlobStream.Available > 0))
						{
							Stream = BlobBlock.BufferStream;
							Stream.Position = BlobBlock.HeaderSize;
							Stream.CopyToStream(BlobStream, BlobBlock.Size);
							if (BlobBlock.NextNumber > 0)
							{
								// The read-ahead count is the remaining bytes divided by the
								// payload per block, clamped to 1..MaxReadAheadBuffers. Example:
								// 10000 bytes with a 4064-byte payload gives 2.
								NextBlock = GetBlock(BlobBlock.NextNumber, true, edbmath.Min(edbmath.Max(1, BlobStream.Available / (BufferSize - BlobBlock.HeaderSize)), MaxReadAheadBuffers), ref FoundChanges);
								if (!FoundChanges)
								{
									if (NextBlock.BlockType != TEDBBlockType.btBlobData)
									{
										PutBlock(NextBlock);
										CorruptError("Invalid BLOB block type found");
									}
									PutBlock(BlobBlock);
									BlobBlock = NextBlock;
								}
							}
							else
								break;
						}
					}
					finally
					{
						// The current block is released when no change was reported, or when a
						// change was reported and FBufferCount is positive.
						if (!FoundChanges || (FoundChanges && (FBufferCount > 0)))
							PutBlock(BlobBlock);
					}
				}
			}
			// Bytes still unfilled after the loop mean the chain ended before TotalSize bytes were
			// read.
			if (BlobStream.Available > 0)
				CorruptError(edbstring.FormatString("Cannot find %s during retrieval from cache", new string[]{BufferName}));
		}

		/// <summary>
		/// Reuses the chain at BlockNumber, or takes a free block when BlockNumber is not positive,
		/// and rewrites the start header. Existing NextNumber links are followed, and new free
		/// blocks are taken once the chain runs out. On return, BlockNumber holds the start block's
		/// number.
		/// </summary>
		public void WriteStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream)

		{
			TEDBBlobBlock BlobBlock = null;
			TEDBBlobBlock NextBlock = null;
			if (BlockNumber > 0)
			{
				BlobBlock = GetBlock(BlockNumber, false, 1);
				if (BlobBlock.BlockType != TEDBBlockType.btBlobStart)
				{
					PutBlock(BlobBlock);
					CorruptError("Invalid BLOB block type found");
				}
			}
			else
				BlobBlock = GetNextFreeBlock();
			BlobBlock.BlockType = TEDBBlockType.btBlobStart;
			BlobBlock.Version = RowVersion;
			BlobBlock.TotalSize = (int) BlobStream.Size;
			// Size starts at 0 so that an empty stream leaves a start block with Size 0 and
			// TotalSize 0. In that case the loop body never runs and the finally block releases
			// the block.
			BlobBlock.Size = 0;
			BlobBlock.Modified = true;
			BlobStream.Position = 0;
			BlockNumber = BlobBlock.Number;
			try
			{
				while (BlobStream.Available > 0)
				{
					// Each block takes as much as its payload allows. Example: 5000 bytes with a
					// 4064-byte payload gives 4064, then 936.
					BlobBlock.Size = edbmath.Min(BufferSize - BlobBlock.HeaderSize, BlobStream.Available);
					TEDBMemoryStream Buffer_ = BlobBlock.BufferStream;
					Buffer_.Position = BlobBlock.HeaderSize;
					Buffer_.CopyFromStream(BlobStream, BlobBlock.Size);
					BlobBlock.Modified = true;
					if (BlobBlock.NextNumber > 0)
					{
						NextBlock = GetBlock(BlobBlock.NextNumber, true, edbmath.Min(edbmath.Max(1, BlobStream.Available / (BufferSize - BlobBlock.HeaderSize)), MaxReadAheadBuffers));
						if (NextBlock.BlockType != TEDBBlockType.btBlobData)
						{
							PutBlock(NextBlock);
							CorruptError("Invalid BLOB block type found");
						}
					}
					else if (BlobStream.Available > 0)
					{
						NextBlock = GetNextFreeBlock();
						NextBlock.BlockType = TEDBBlockType.btBlobData;
						BlobBlock.NextNumber = NextBlock.Number;
					}
					else
						NextBlock = null;
					PutBlock(BlobBlock);
					BlobBlock = NextBlock;
				}
			}
			finally
			{
				PutBlock(BlobBlock);
			}
			if (BlobStream.Available > 0)
				CorruptError(edbstring.FormatString("Cannot find %s during retrieval from cache", new string[]{BufferName}));
		}

		/// <summary>
		/// Passes the owning table manager to the base file manager. There are no other steps.
		/// </summary>
		public TEDBBlobManager(TEDBTableManager Owner) : base(Owner)
		
		{
		}

        static TEDBBlobManager()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }
	}


}
