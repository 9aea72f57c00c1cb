/*
 * Serves a column whose value is computed from an expression instead of being stored. Reads
 * evaluate the value lazily into the inner FValue, and writes reach FValue only while a row is
 * being loaded. The constructor compiles the column's compute expression into FExpr and shapes
 * FValue after the column's type. Every getter first calls SetEvaluated(true), which runs
 * RowValues.Evaluate over FExpr's tokens once and stays valid until SetModified or Reset clears
 * the flag. Load turns on FLoading so the setters fill FValue, then marks the value evaluated so
 * the loaded content is used without recomputing.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbrow")]
	public class TEDBComputedRowValue : TEDBRowValue
	{
		/// <summary>
		/// Guards against re-entry. If evaluating the expression reads this same value, the nested
		/// SetEvaluated call returns at once instead of recursing.
		/// </summary>
		internal bool FEvaluating;
		/// <summary>
		/// When false, the next getter recomputes. Clearing it does not empty FValue, which keeps
		/// the old result until the next evaluation overwrites it.
		/// </summary>
		internal bool FEvaluated;
		internal bool FLoading;
		/// <summary>
		/// Reset after each evaluation, so the first blob read after a recompute rewinds the
		/// stream.
		/// </summary>
		internal bool FBlobPositioned;
		internal TEDBComputedRowValueExpr FExpr;
		internal TEDBContainedRowExprValue FValue;
		/// <summary>
		/// Ignored while evaluating or loading. Going from false to true runs the expression; going
		/// to false only clears the flag. Example: the value is evaluated, SetModified(true) clears
		/// it, and the next GetInteger evaluates again.
		/// </summary>
		internal void SetEvaluated(bool Value)
		{
			if ( FEvaluating || FLoading )
			{
				return;
			}
			// Set before evaluating so nested calls return early. The finally block clears it even
			// if Evaluate throws, and FEvaluated then stays false so the next read retries.
			FEvaluating = true;
			try
			{
				if ( Value != FEvaluated )
				{
					if ( Value )
					{
						RowValues.Evaluate(FExpr.Tokens, FValue);
						FBlobPositioned = false;
					}
					FEvaluated = Value;
				}
			}
			finally
			{
				FEvaluating = false;
			}
		}
		protected internal override TEDBMemoryStream GetBlobStream()
		{
			TEDBMemoryStream result = null;
			this.SetEvaluated(true);
			result = ((TEDBContainedValue)FValue).GetBlob();
			// Rewinds only on the first read after an evaluation, so later reads get the stream at
			// whatever position the caller left it.
			if ( !FBlobPositioned )
			{
				result.Position = 0;
				FBlobPositioned = true;
			}
			return result;
		}
		protected internal override void SetModified(bool Value)
		{
			// Any modification invalidates the computed result before the base class records the
			// change.
			this.SetEvaluated(false);
			base.SetModified(Value);
		}
		protected internal override bool GetNull()
		{
			bool result = false;
			this.SetEvaluated(true);
			result = FValue.GetNull();
			return result;
		}
		protected internal override void SetNull(bool Value)
		{
			// Outside Load the write is dropped silently, and the value changes only through
			// re-evaluation. Every setter below follows the same rule.
			if ( FLoading )
			{
				FValue.SetNull(Value);
			}
		}
		protected internal override int GetLength()
		{
			int result = 0;
			this.SetEvaluated(true);
			result = FValue.GetLength();
			return result;
		}
		protected internal override void SetLength(int Value)
		{
			if ( FLoading )
			{
				FValue.SetLength(Value);
			}
		}
		protected internal override int GetSize()
		{
			int result = 0;
			this.SetEvaluated(true);
			result = FValue.GetSize();
			return result;
		}
		protected internal override void SetSize(int Value)
		{
			if ( FLoading )
			{
				FValue.SetSize(Value);
			}
		}
		protected internal override void GetString([In, Out] ref string Value)
		{
			this.SetEvaluated(true);
			FValue.GetString(ref Value);
		}
		protected internal override void GetBytes([In, Out] ref byte[] Value)
		{
			this.SetEvaluated(true);
			FValue.GetBytes(ref Value);
		}
		protected internal override TEDBMemoryStream GetBlob()
		{
			TEDBMemoryStream result = null;
			this.SetEvaluated(true);
			result = ((TEDBContainedValue)FValue).GetBlob();
			if ( !FBlobPositioned )
			{
				result.Position = 0;
				FBlobPositioned = true;
			}
			return result;
		}
		protected internal override bool GetBoolean()
		{
			bool result = false;
			this.SetEvaluated(true);
			result = FValue.GetBoolean();
			return result;
		}
		protected internal override short GetSmallInt()
		{
			short result = 0;
			this.SetEvaluated(true);
			result = FValue.GetSmallInt();
			return result;
		}
		protected internal override int GetInteger()
		{
			int result = 0;
			this.SetEvaluated(true);
			result = FValue.GetInteger();
			return result;
		}
		protected internal override long GetLargeInt()
		{
			long result = (long)0;
			this.SetEvaluated(true);
			result = FValue.GetLargeInt();
			return result;
		}
		protected internal override Currency GetCurrency()
		{
			Currency result = new Currency();
			this.SetEvaluated(true);
			result = FValue.GetCurrency();
			return result;
		}
		protected internal override double GetDouble()
		{
			double result = 0;
			this.SetEvaluated(true);
			result = FValue.GetDouble();
			return result;
		}
		protected internal override void SetString([In] string Value)
		{
			if ( FLoading )
			{
				FValue.SetString(Value);
			}
		}
		protected internal override void SetBytes([In] byte[] Value)
		{
			if ( FLoading )
			{
				FValue.SetBytes(Value);
			}
		}
		protected internal override void SetBlob(TEDBMemoryStream Value, [Optional, DefaultParameterValue(0)] int Count)
		{
			if ( FLoading )
			{
				FValue.SetBlob(Value, Count);
			}
		}
		protected internal override void SetBoolean(bool Value)
		{
			if ( FLoading )
			{
				FValue.SetBoolean(Value);
			}
		}
		protected internal override void SetSmallInt(short Value)
		{
			if ( FLoading )
			{
				FValue.SetSmallInt(Value);
			}
		}
		protected internal override void SetInteger(int Value)
		{
			if ( FLoading )
			{
				FValue.SetInteger(Value);
			}
		}
		protected internal override void SetLargeInt([In] long Value)
		{
			if ( FLoading )
			{
				FValue.SetLargeInt(Value);
			}
		}
		protected internal override void SetCurrency([In] Currency Value)
		{
			if ( FLoading )
			{
				FValue.SetCurrency(Value);
			}
		}
		protected internal override void SetDouble([In] double Value)
		{
			if ( FLoading )
			{
				FValue.SetDouble(Value);
			}
		}
		public TEDBComputedRowValue([In] TEDBRowValues Owner, TEDBColumn ColumnToUse) : base(Owner, ColumnToUse)
		{
			// FExpr is owned by this value and receives the column's compute expression.
			FExpr = new TEDBComputedRowValueExpr(this);
			FExpr.Assign(ColumnToUse.ComputeExpr, true);
			FValue = new TEDBContainedRowExprValue(Owner.CharacterSet);
			// A result longer than the column's length does not raise a truncation error.
			FValue.RaiseTruncationErrors = false;
			FValue.DataType = ColumnToUse.DataType;
			FValue.SubType = ColumnToUse.SubType;
			FValue.Length = ColumnToUse.Length;
			FValue.Scale = ColumnToUse.Scale;
			FValue.Collation = Collation;
			// Starts unevaluated so the first read computes the value.
			this.SetEvaluated(false);
		}
		public override void Dispose()
		{
			if ( !this.Disposed_ )
			{
				// FValue is freed before FExpr, and the base is disposed after both.
				object TempObject0 = FValue;
				edbcommon.FreeAndNil(ref TempObject0);
				FValue = (TempObject0 as TEDBContainedRowExprValue);
				object TempObject1 = FExpr;
				edbcommon.FreeAndNil(ref TempObject1);
				FExpr = (TempObject1 as TEDBComputedRowValueExpr);
				base.Dispose();
				this.Disposed_ = true;
			}
		}
		[Browsable(false)]
		public bool Evaluated
		{
			get
			{
				bool result = FEvaluated;
				return result;
			}
			set
			{
				this.SetEvaluated(value);
			}
		}
		public void Evaluate()
		{
			this.SetEvaluated(true);
		}
		public override void Reset()
		{
			this.SetEvaluated(false);
			base.Reset();
		}
		/// <summary>
		/// Empty, so assigning another value to a computed one has no effect.
		/// </summary>
		public override void Assign(TEDBValue FromValue)
		{
		}
		/// <summary>
		/// During base.Load, FLoading lets the setters write into FValue and makes SetEvaluated a
		/// no-op. The finally block marks the value evaluated even if loading throws.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			FLoading = true;
			try
			{
				base.Load(Stream);
			}
			finally
			{
				FEvaluated = true;
				FLoading = false;
			}
		}
		public override void Save(TEDBMemoryStream Stream)
		{
			base.Save(Stream);
		}
		static TEDBComputedRowValue()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbrow).TypeHandle);
		}
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class ir : TEDBRowValue.ed
		{
			/// <summary>
			/// Records TEDBComputedRowValue's type handle and a parent taken from TEDBRowValue.ed.
			/// Its xg builds a new TEDBComputedRowValue from an owner and a column.
			/// </summary>
			public ir()
			{
				FInstanceTypeHandle = typeof(TEDBComputedRowValue).TypeHandle;
				FClassParent = TEDBRowValue.ed.aat;
			}
			public static TEDBComputedRowValue.ir afg;
			static ir()
			{
				// Creates the single afg instance, then runs the outer class's static constructor.
				afg = new TEDBComputedRowValue.ir();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedRowValue).TypeHandle);
			}
			public override object xg([In] TEDBRowValues Owner, TEDBColumn ColumnToUse)
			{
				object result = new TEDBComputedRowValue(Owner, ColumnToUse);
				return result;
			}
		}
	}
}
