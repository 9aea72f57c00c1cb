/*
 * Tracks which row numbers of a cursor's table pass a filter, using a bitmap in which a set bit
 * marks a passing row. TEDBLocalFilter owns that bitmap, keeps it in step as rows are validated,
 * updated or deleted, and creates on first use one rowset navigator and one index navigator per
 * cursor index, keeping them until Dispose frees them. TEDBFilterRowsetNavigator fills or trims a
 * bitmap by reading rows through its rowset manager and evaluating an expression token against
 * each non-deleted row. Both row scans start their pass over whenever GetRow reports a retry, so a
 * bitmap is final only once a pass ends without one.
 */
namespace edblocal
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	using edbbuffer;
	using edbcommon;
	using edbconsts;
	using edbexpr;
	using edbvarthelp;
	using edburl;
	using edbvar;
	using edbrow;
	using edbstream;
	using edbdataconv;
	using edbsqlproc;
	using edbsqlutils;
	using edbuniindex;
	using edbvtab;
	using edbtable;

	using edbcursor;
	
    [Borland.Delphi.TUnitName("edblocal")]
	public abstract class TEDBLocalFilter : TEDBFilter
	{
		internal TEDBLocalCursor FCursor;
		internal bool FActive;
		/// <summary>
		/// Bit N set means row N passes; ValidateRow, UpdateRow and DeleteRow grow BitCount on
		/// demand before touching a bit.
		/// </summary>
		internal TEDBBitmap FBitmap;
		internal TEDBOptimizeType FOptimizeType;
		internal TEDBFilterRowsetNavigator FRowsetNavigator;
		internal int FNumIndexNavigators;
		/// <summary>
		/// One slot per index the cursor had at construction, each null until GetIndexNavigator
		/// fills it.
		/// </summary>
		internal TEDBFilterIndexNavigator[] FIndexNavigators;

		static TEDBLocalFilter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// Indicates whether the filter has been activated.
		/// </summary>
		[Browsable(false)]
		public bool Active
		{
			get { return FActive; }
			set { FActive = value; }
		}

		/// <summary>
		/// Provides access to the bitmap built by the filter when it is optimized.
		/// </summary>
		[Browsable(false)]
		public TEDBBitmap Bitmap
		{
			get { return FBitmap; }
		}

		/// <summary>
		/// Provides access to the cursor object that this filter is associated with.
		/// </summary>
		[Browsable(false)]
		public TEDBLocalCursor Cursor
		{
			get { return FCursor; }
		}

		/// <summary>
		/// Provides access to the optimize type used by this filter object (as
		/// opposed to what it is or should be).
		/// </summary>
		[Browsable(false)]
		public TEDBOptimizeType OptimizeType
		{
			get { return FOptimizeType; }
		}

		/// <summary>
		/// Provides access to the row set navigator for this filter.
		/// </summary>
		[Browsable(false)]
		public TEDBFilterRowsetNavigator RowsetNavigator
		{
			get { return GetRowsetNavigator(); }
		}

		/// <summary>
		/// Provides access to the index navigator for this filter.
		/// </summary>
		[Browsable(false), IndexerName("IndexNavigator")]
		public TEDBFilterIndexNavigator this[int IndexNumber]
		{
			get { return GetIndexNavigator(IndexNumber); }
		}

		public abstract void Update(TEDBTokenOperator UpperOperator);

		/// <summary>
		/// Returns a value indicating whether the values passed in RowValues pass
		/// the filter condition.
		/// </summary>
		public virtual bool CheckRow(TEDBRowValues RowValues)
		{
			return true;
		}

		/// <summary>
		/// Returns a value indicating whether RowValues passes the filter condition.
		/// </summary>
		public virtual bool ValidateRow(int RowNumber, TEDBRowValues RowValues)
		{
			// Grows the bitmap so the row is addressable, e.g. BitCount 10 and RowNumber 12 raises
			// BitCount to 12 before bit 12 is set or cleared.
			if (RowNumber > FBitmap.BitCount)
				FBitmap.BitCount = RowNumber;
			bool Result = CheckRow(RowValues);
			if (Result)
				FBitmap.SetBit(RowNumber);
			else
				FBitmap.ClearBit(RowNumber);
            return Result;
		}

		/// <summary>
		/// Updates RowNumber with RowValues.
		/// </summary>
		public virtual void UpdateRow(int RowNumber, TEDBRowValues RowValues)
		{
			// Marks the row as passing without calling CheckRow, so the row values are not tested
			// here.
			if (RowNumber > FBitmap.BitCount)
				FBitmap.BitCount = RowNumber;
			FBitmap.SetBit(RowNumber);
		}

		/// <summary>
		/// Deletes RowNumber.
		/// </summary>
		public virtual void DeleteRow(int RowNumber)
		{
			// Clears the row's bit unconditionally; a row beyond BitCount still grows the bitmap
			// first.
			if (RowNumber > FBitmap.BitCount)
				FBitmap.BitCount = RowNumber;
			FBitmap.ClearBit(RowNumber);
		}

		/// <summary>
		/// Each navigator is freed through an object local because FreeAndNil takes a ref object;
		/// the fields end up null, so the getters would create new navigators if called again.
		/// </summary>
		internal void FreeNavigators()
		{
			int I;

			object o = FRowsetNavigator;
			edbcommon.Units.edbcommon.FreeAndNil(ref o);
			FRowsetNavigator = (TEDBFilterRowsetNavigator)o;
			for (I = FNumIndexNavigators - 1; I >= 0; I--)
			{
				object o2 = FIndexNavigators[I];
				edbcommon.Units.edbcommon.FreeAndNil(ref o2);
				FIndexNavigators[I] = (TEDBFilterIndexNavigator)o2;
			}
		}

		/// <summary>
		/// Created from the cursor's table manager on first request and reused on every later call.
		/// </summary>
		internal TEDBFilterRowsetNavigator GetRowsetNavigator()
		{
			if (FRowsetNavigator == null)
				FRowsetNavigator = new TEDBFilterRowsetNavigator(FCursor.TableManager.RowsetManager());
			return FRowsetNavigator;
		}

		/// <summary>
		/// An IndexNumber outside 0 to the index count taken at construction throws, since the
		/// array is not resized.
		/// </summary>
		internal TEDBFilterIndexNavigator GetIndexNavigator(int IndexNumber)
		{
			if (FIndexNavigators[IndexNumber] == null)
				FIndexNavigators[IndexNumber] = new TEDBFilterIndexNavigator(FCursor.TableManager.IndexManager(), IndexNumber);
			// Set on every call, not only at creation, so the returned navigator's index manager
			// always points at the requested index.
			FIndexNavigators[IndexNumber].IndexManager.IndexNumber = IndexNumber;
			return FIndexNavigators[IndexNumber];
		}

		/// <summary>
		/// Operations are typically gathered together here that must occur before
		/// the filter is applied.
		/// </summary>
		protected internal virtual void Prepare()
		{
		}

		/// <summary>
		/// This operation is typically called on the filter once the filter is no
		/// longer needed.
		/// </summary>
		protected internal virtual void UnPrepare()
		{
		}

		/// <summary>
		/// This operation is typically overridden when a filter can be optimized.
		/// </summary>
		protected internal virtual void Optimize()
		{
		}

		protected internal void SetOptimizeType(TEDBOptimizeType Value)
		{
			FOptimizeType = Value;

		}
		
		/// <summary>
		/// The navigator array is sized from the cursor's index count, with a negative count
		/// clamped to zero.
		/// </summary>
		public TEDBLocalFilter(TEDBLocalCursor OwnerCursor) : base()
		{
			FCursor = OwnerCursor;
			FBitmap = new TEDBBitmap();
			FNumIndexNavigators = FCursor.Indexes.Count;
			FIndexNavigators = new TEDBFilterIndexNavigator[(FNumIndexNavigators >= 0) ? FNumIndexNavigators : 0];
			Array.Clear(FIndexNavigators, 0, FNumIndexNavigators);
        }

		public TEDBLocalFilter()
		{
		}

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TEDBLocalFilterMeta : TEDBFilter.hu
		{
			public static TEDBLocalFilterMeta Instance;

			public TEDBLocalFilterMeta()
			{
				this.FInstanceTypeHandle = typeof(TEDBLocalFilter).TypeHandle;
				this.FClassParent = TEDBFilter.hu.aag;
			}

			static TEDBLocalFilterMeta()
			{
				Instance = new TEDBLocalFilterMeta();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalFilter).TypeHandle);
			}

            public override System.Object sp(TEDBLocalCursor OwnerCursor)
			{
				object o = null;
				return o;
			}
			public override System.Object sp()
			{
				object o = null;
				return o;
			}
		}

        /// <summary>
        /// The Disposed_ guard makes repeated calls do nothing; navigators are freed before the
        /// bitmap and both before the base class is disposed.
        /// </summary>
        public override void Dispose()
		{
			if (Disposed_ == false)
			{
				FreeNavigators();
				object o = FBitmap;
                edbcommon.Units.edbcommon.FreeAndNil(ref o);
				FBitmap = (TEDBBitmap)o;
                base.Dispose();
                Disposed_ = true;
			}
		}
	}

    [Borland.Delphi.TUnitName("edblocal")]
	public class TEDBFilterRowsetNavigator : TEDBRowsetNavigator
	{
		static TEDBFilterRowsetNavigator()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// With toAND only rows whose bits are already set are evaluated, and failing or deleted
		/// rows are cleared, e.g. bits {2,5} with row 5 failing leave {2}; with any other operator
		/// the bitmap is cleared and every row from 1 to LastNumber is evaluated, setting the bits
		/// of passing rows.
		/// </summary>
		public void BuildUnoptimizedBitmap(TEDBBitmap Bitmap, TEDBTokenOperator UpperOperator, TEDBExprToken Token, TEDBVirtualTableEvaluator Evaluator)
		{
			TEDBRowsetRow Row;
			bool Retry = true;
			while (Retry)
			{
				Retry = false;
				int I;
				if (UpperOperator == TEDBTokenOperator.toAND)
				{
					I = 0;
					// Stops at the first set bit past LastNumber, so bits beyond the rowset are
					// left as they are.
					while ((!Retry) && (Bitmap.NextBitSet(ref I)) && (I <= RowsetManager.LastNumber))
					{
						// A retry ends this pass and the outer loop starts again from bit 0; bits
						// already cleared stay cleared, so only rows still set are evaluated
						// again.
						Row = RowsetManager.GetRow(I, true, 1, RowsetManager.MaxReadAheadBuffers, ref Retry);
						if (!Retry)
						{
							try
							{
								if (Row.Status != edbbuffer.TEDBRowControlStatus.csDeleted)
								{
									Evaluator.CurrentRowValues = Row.Values;
									Evaluator.Evaluate(Token);
									if (Token.Value.AsBoolean == false)
										Bitmap.ClearBit(I);
								}
								else
									Bitmap.ClearBit(I);
							}
							finally
							{
								// PutRow runs in finally so the row is handed back even when
								// Evaluate throws.
								RowsetManager.PutRow(Row);
							}
						}
					}
				}
				else
				{
					// Clearing inside the retry loop means each restarted pass begins from an
					// empty bitmap.
					Bitmap.ClearBits();
					// Row numbers run from 1, so bit 0 is never set by this branch.
					for (I = 1; (!Retry) && (I <= RowsetManager.LastNumber); I++)
					{
						Row = RowsetManager.GetRow(I, true, 1, RowsetManager.MaxReadAheadBuffers, ref Retry);
						if (!Retry)
						{
							try
							{
								if (Row.Status != edbbuffer.TEDBRowControlStatus.csDeleted)
								{
									Evaluator.CurrentRowValues = Row.Values;
									Evaluator.Evaluate(Token);
									if (Token.Value.AsBoolean)
										Bitmap.SetBit(I);
								}
							}
							finally
							{
								RowsetManager.PutRow(Row);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Only removes rows: among the bits already set, those whose rows are marked deleted are
		/// cleared, and no bit is ever set here.
		/// </summary>
		public void BuildNonDeletedBitmap(TEDBBitmap Bitmap)
		{
			TEDBRowsetRow Row;
			bool Retry = true;
			while (Retry)
			{
				Retry = false;
				int I = 0;
				while ((!Retry) && (Bitmap.NextBitSet(ref I)) && (I <= RowsetManager.LastNumber))
				{
					Row = RowsetManager.GetRow(I, true, 1, RowsetManager.MaxReadAheadBuffers, ref Retry);
					if (!Retry)
					{
						try
						{
							if (Row.Status == edbbuffer.TEDBRowControlStatus.csDeleted)
								Bitmap.ClearBit(I);
						}
						finally
						{
							RowsetManager.PutRow(Row);
						}
					}
				}
			}
		}


		
		public TEDBFilterRowsetNavigator(TEDBRowsetManager Owner) : base(Owner)
		{
		}
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class TEDBFilterRowsetNavigatorMeta : TEDBRowsetNavigator.mt
		{
			public static TEDBFilterRowsetNavigatorMeta Instance;

			public TEDBFilterRowsetNavigatorMeta()
			{
				this.FInstanceTypeHandle = typeof(TEDBFilterRowsetNavigator).TypeHandle;
				this.FClassParent = TEDBRowsetNavigator.mt.afd;
			}

			static TEDBFilterRowsetNavigatorMeta()
			{
				Instance = new TEDBFilterRowsetNavigatorMeta();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBFilterRowsetNavigator).TypeHandle);
			}

            /// <summary>
            /// Returns a new navigator bound to the given rowset manager.
            /// </summary>
            public override System.Object sp(TEDBRowsetManager Owner)
			{
				object o = new TEDBFilterRowsetNavigator(Owner);
				return o;
			}
		}
	}
}
