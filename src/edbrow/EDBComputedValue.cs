/*
 * Holds a computed column value for a row, evaluated lazily from the column's compute expression.
 * Bind copies the column's expression into a TEDBComputedRowValueExpr and builds a
 * TEDBContainedRowExprValue shaped like the column, then marks the value unevaluated. Each Get
 * override calls SetEvaluated(true), which runs the row values' evaluator on the expression tokens
 * and copies the result into FValue; later reads use that copy until Reset or setting Evaluated to
 * false clears the flag. The typed Set overrides, Assign, Load and Save do nothing, and Modified
 * follows ReferencedColumnsModified. Unbind frees the expression and the stored result.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace edbrow {

	/// <summary>
	/// Contains a computed row value which is evaluated whenever the expression's value is requested.
	/// </summary>
	[TUnitName("edbrow")]
	public class TEDBComputedRowValue : TEDBRowValue {
		
		/// <summary>
		/// Re-entrancy guard: while an evaluation runs, nested SetEvaluated calls return at once,
		/// so a Get made during evaluation reads the current FValue instead of recursing.
		/// </summary>
		internal bool FEvaluating;
		/// <summary>
		/// True while FValue holds the result of the last evaluation; Get methods evaluate only
		/// when this is false.
		/// </summary>
		internal bool FEvaluated;
		/// <summary>
		/// Set after the first blob read following an evaluation, so only that read rewinds the
		/// stream to position 0.
		/// </summary>
		internal bool FBlobPositioned;
		internal TEDBComputedRowValueExpr FExpr;
		internal TEDBContainedRowExprValue FValue;
		
		/// <summary>
		/// Work happens only when the flag changes. Going to true evaluates and caches; going to
		/// false only clears the flag and leaves the old FValue in place. If Evaluate throws, the
		/// finally still clears the guard and FEvaluated keeps its old value, so the next Get
		/// retries.
		/// </summary>
		internal void SetEvaluated(bool Value) {
			if (!FEvaluating) {
				FEvaluating = true;
				try {
					if (Value != FEvaluated) {
						if (Value) {
							RowValues.Evaluator.Evaluate(FExpr.Tokens);
							FValue.Assign(FExpr.Tokens.Value);
							// A new result has been stored, so the next blob read must start from
							// the beginning again.
							FBlobPositioned = false;
						}
						FEvaluated = Value;
					}
				} finally {
					FEvaluating = false;
				}
			}
		}

		#pragma warning disable 414
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaTEDBComputedRowValue : TEDBRowValue.dq
		{
			public static MetaTEDBComputedRowValue Instance = new MetaTEDBComputedRowValue();

			public MetaTEDBComputedRowValue() : base()
			{
				FInstanceTypeHandle = typeof(TEDBComputedRowValue).TypeHandle;
				FClassParent = TEDBRowValue.dq.wc;
			}

			static MetaTEDBComputedRowValue()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedRowValue).TypeHandle);
			}

			/// <summary>
			/// Creates a computed value owned by the given row values; the parameterless overload
			/// below creates one with no owner.
			/// </summary>
			public override object sp(TEDBRowValues Owner)
			{
				object Result;
				Result = new TEDBComputedRowValue(Owner);
				return Result;
			}

			public override object sp()
			{
				object Result;
				Result = new TEDBComputedRowValue();
				return Result;
			}
		}
		#pragma warning restore 414

		#region Data type-dependent get and set methods.;
		
		/// <summary>
		/// Evaluates if needed, then rewinds the blob only on its first read after an evaluation.
		/// If a caller reads 10 bytes and calls again, Position is not reset to 0 by this method.
		/// </summary>
		protected internal override edbcommon.TEDBMemoryStream GetBlobStream() {
			edbcommon.TEDBMemoryStream Result = default(edbcommon.TEDBMemoryStream);
			SetEvaluated(true);
			Result = FValue.GetBlob();
			if (!FBlobPositioned) {
				Result.Position = 0;
				FBlobPositioned = true;
			}
			return Result;
		}
		
		/// <summary>
		/// A computed value counts as modified when the columns its expression references are
		/// modified; SetModified ignores writes.
		/// </summary>
		protected internal override bool GetModified() {
			bool Result = default(bool);
			Result = ReferencedColumnsModified;
			return Result;
		}
		
		protected internal override void SetModified(bool Value) {
		}
		
		/// <summary>
		/// Evaluation comes first, so a null check on an unevaluated value triggers the full
		/// expression evaluation.
		/// </summary>
		protected internal override bool GetNull() {
			bool Result = default(bool);
			SetEvaluated(true);
			Result = FValue.GetNull();
			return Result;
		}
		
		protected internal override void SetNull(bool Value) {
		}
		
		protected internal override int GetLength() {
			int Result = default(int);
			SetEvaluated(true);
			Result = FValue.GetLength();
			return Result;
		}
		
		protected internal override void SetLength(int Value) {
		}
		
		protected internal override int GetSize() {
			int Result = default(int);
			SetEvaluated(true);
			Result = FValue.GetSize();
			return Result;
		}
		
		protected internal override void SetSize(int Value) {
		}
		
		protected internal override void GetString(ref string Value) {
			SetEvaluated(true);
			FValue.GetString(ref Value);
		}

		protected internal override void GetBytes(ref byte[] Value) {
			SetEvaluated(true);
			FValue.GetBytes(ref Value);
		}

		protected internal override edbcommon.TEDBMemoryStream GetBlob() {
			edbcommon.TEDBMemoryStream Result = default(edbcommon.TEDBMemoryStream);
			SetEvaluated(true);
			Result = FValue.GetBlob();
			if (!FBlobPositioned) {
				Result.Position = 0;
				FBlobPositioned = true;
			}
			return Result;
		}
		
		/// <summary>
		/// Like the other typed getters, this evaluates once if needed and then reads the cached
		/// result in FValue.
		/// </summary>
		protected internal override bool GetBoolean() {
			bool Result = default(bool);
			SetEvaluated(true);
			Result = FValue.GetBoolean();
			return Result;
		}
		
		protected internal override short GetSmallInt() {
			short Result = default(short);
			SetEvaluated(true);
			Result = FValue.GetSmallInt();
			return Result;
		}

		protected internal override int GetInteger() {
			int Result = default(int);
			SetEvaluated(true);
			Result = FValue.GetInteger();
			return Result;
		}

		protected internal override long GetLargeInt() {
			long Result = default(long);
			SetEvaluated(true);
			Result = FValue.GetLargeInt();
			return Result;
		}
		
		protected internal override global::Borland.Delphi.Currency GetCurrency() {
			global::Borland.Delphi.Currency Result = default(global::Borland.Delphi.Currency);
			SetEvaluated(true);
			Result = FValue.GetCurrency();
			return Result;
		}
		
		protected internal override double GetDouble() {
			double Result = 0;
			SetEvaluated(true);
			Result = FValue.GetDouble();
			return Result;
		}

		/// <summary>
		/// The value comes only from the expression, so typed writes are ignored without raising an
		/// error.
		/// </summary>
		protected internal override void SetString([In] string Value) {
		}

		protected internal override void SetBytes([In] byte[] Value) {
		}

		protected internal override void SetBlob(edbcommon.TEDBMemoryStream Value, [DefaultParameterValue(0)] int Count) {
		}

		protected internal override void SetBoolean(bool Value) {
		}
		
		protected internal override void SetSmallInt(short Value) {
		}

		protected internal override void SetInteger(int Value) {
		}

		protected internal override void SetLargeInt(long Value) {
		}

		protected internal override void SetCurrency(global::Borland.Delphi.Currency Value) {
		}

		protected internal override void SetDouble(double Value) {
		}
		#endregion
		
		/// <summary>
		/// Use this property to get or set whether the computed value has been evaluated. If
		/// <c>Evaluated</c> is <c>false</c>, then a call to a Get method will evaluate the associated
		/// expression and return the value. Setting <c>Evaluated</c> to <c>true</c> forces the
		/// associated expression to be evaluated.
		/// </summary>
		[Browsable(false)]
		public bool Evaluated {
			// Reports the flag without triggering evaluation.
			get {
				bool Result = default(bool);
				Result = FEvaluated;
				return Result;
			}
			set {
				SetEvaluated(value);
			}
		}

		/// <summary>
		/// Forces the computed value's expression to be evaluated.
		/// </summary>
		public void Evaluate() {
			SetEvaluated(true);
		}
		
		/// <summary>
		/// Prepares a computed row value for use by binding it to column information.
		/// </summary>
		/// <param name="BindToColumn">The column whose information should be used in binding the computed row value.</param>
		public override void Bind(edbconfig.TEDBColumn BindToColumn) {
			// When an already evaluated value is rebound, the final SetEvaluated(false) clears the
			// flag, so the next Get evaluates against the new expression instead of returning the
			// old result.
			FExpr = new TEDBComputedRowValueExpr(this);
			// Copies the column's compute expression into an expression owned by this row value.
			FExpr.Assign(BindToColumn.ComputeExpr);
			FValue = new TEDBContainedRowExprValue();
			// The result container takes the column's data type, subtype, length, scale and
			// collation, so evaluated results are held in the column's own shape.
			FValue.DataType = BindToColumn.DataType;
			FValue.SubType = BindToColumn.SubType;
			FValue.Length = BindToColumn.Length;
			FValue.Scale = BindToColumn.Scale;
			FValue.Collation = BindToColumn.Collation;
			base.Bind(BindToColumn);
			SetEvaluated(false);
		}
		
		/// <summary>
		/// Clears the row value's association with a column and any other bind-sensitive information.
		/// </summary>
		public override void Unbind() {
			// The temporary object variables let the by-reference free call write back; each field
			// is then cast back from that variable. Both are released before the base unbind.
			object FPTemp = FValue;
			edbcommon.Units.edbcommon.FreeAndNil(ref FPTemp);
			FValue = FPTemp as TEDBContainedRowExprValue;
			object FPTemp1 = FExpr;
			edbcommon.Units.edbcommon.FreeAndNil(ref FPTemp1);
			FExpr = FPTemp1 as TEDBComputedRowValueExpr;
			base.Unbind();
		}
		
		/// <summary>
		/// Resets the row value.
		/// </summary>
		public override void Reset() {
			// Clearing the flag before the base reset makes the next Get evaluate again.
			SetEvaluated(false);
			base.Reset();
		}
		
		/// <summary>
		/// This method is not supported and does nothing.
		/// </summary>
		public override void Assign(edbvalue.TEDBValue FromValue) {
		}
		
		/// <summary>
		/// This method is not supported and does nothing.
		/// </summary>
		public override void Load(edbcommon.TEDBMemoryStream Stream) {
		}
		
		/// <summary>
		/// This method is not supported and does nothing.
		/// </summary>
		public override void Save(edbcommon.TEDBMemoryStream Stream) {
		}

		/// <summary>
		/// Runs the edbrow unit's class constructor before this type is first used.
		/// </summary>
		static TEDBComputedRowValue() {
			RuntimeHelpers.RunClassConstructor(typeof(edbrow.Units.edbrow).TypeHandle);
		}

		public TEDBComputedRowValue(TEDBRowValues Owner) : base(Owner) {
		}

		public TEDBComputedRowValue() {
		}
	}
	
	/// <summary>
	/// Contains the compute expression of a <c>TEDBComputedRowValue</c> instance.
	/// </summary>
	[TUnitName("edbrow")]
	public class TEDBComputedRowValueExpr : edbexpr.TEDBExpr {
		
		/// <summary>
		/// Owning row value, set by the constructor; the parameterless constructor leaves it null,
		/// and GetTypeName needs it together with a bound column.
		/// </summary>
		internal TEDBComputedRowValue FRowValue;
		
		protected internal override string GetTypeName() {
			string Result = default(string);
			// The type name is read from the compute expression of the column the owning row value
			// is bound to.
			Result = FRowValue.Column.ComputeExpr.TypeName;
			return Result;
		}

		#pragma warning disable 414
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaTEDBComputedRowValueExpr : edbexpr.TEDBExpr.eu
		{
			public static MetaTEDBComputedRowValueExpr Instance = new MetaTEDBComputedRowValueExpr();

			public MetaTEDBComputedRowValueExpr() : base()
			{
				FInstanceTypeHandle = typeof(TEDBComputedRowValueExpr).TypeHandle;
				FClassParent = edbexpr.TEDBExpr.eu.xg;
			}

			static MetaTEDBComputedRowValueExpr()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBComputedRowValueExpr).TypeHandle);
			}

			public virtual object sp(TEDBComputedRowValue OwnerRowValue)
			{
				object Result;
				Result = new TEDBComputedRowValueExpr(OwnerRowValue);
				return Result;
			}

			public virtual object sp()
			{
				object Result;
				Result = new TEDBComputedRowValueExpr();
				return Result;
			}
		}
		#pragma warning restore 414


		public TEDBComputedRowValueExpr(TEDBComputedRowValue OwnerRowValue) {
			FRowValue = OwnerRowValue;
		}

		static TEDBComputedRowValueExpr() {
			RuntimeHelpers.RunClassConstructor(typeof(edbrow.Units.edbrow).TypeHandle);
		}

		public TEDBComputedRowValueExpr() {
		}
	}
	
	/// <summary>
	/// Contained value storage for the result of a <c>TEDBComputedRowValue</c> expression.
	/// </summary>
	[TUnitName("edbrow")]
	public class TEDBContainedRowExprValue : edbvalue.TEDBContainedValue {
		
		/// <summary>
		/// Returns true for every instance of this container.
		/// </summary>
		protected internal override bool UseDefinedLength() {
			bool Result = default(bool);
			Result = true;
			return Result;
		}
		
		/// <summary>
		/// Each Get override in this class forwards to the base implementation and adds no behavior
		/// of its own.
		/// </summary>
		protected internal override bool GetNull() {
			bool Result = default(bool);
			Result = base.GetNull();
			return Result;
		}
		
		protected internal override int GetLength() {
			int Result = default(int);
			Result = base.GetLength();
			return Result;
		}
		
		protected internal override int GetSize() {
			int Result = default(int);
			Result = base.GetSize();
			return Result;
		}
		
		protected internal override void GetString(ref string Value) {
			base.GetString(ref Value);
		}

		protected internal override void GetBytes(ref byte[] Value) {
			base.GetBytes(ref Value);
		}

		protected internal override edbcommon.TEDBMemoryStream GetBlob() {
			edbcommon.TEDBMemoryStream Result = default(edbcommon.TEDBMemoryStream);
			Result = base.GetBlob();
			return Result;
		}
		
		protected internal override bool GetBoolean() {
			bool Result = default(bool);
			Result = base.GetBoolean();
			return Result;
		}
		
		protected internal override short GetSmallInt() {
			short Result = default(short);
			Result = base.GetSmallInt();
			return Result;
		}

		protected internal override int GetInteger() {
			int Result = default(int);
			Result = base.GetInteger();
			return Result;
		}

		protected internal override long GetLargeInt() {
			long Result = default(long);
			Result = base.GetLargeInt();
			return Result;
		}
		
		protected internal override global::Borland.Delphi.Currency GetCurrency() {
			global::Borland.Delphi.Currency Result = default(global::Borland.Delphi.Currency);
			Result = base.GetCurrency();
			return Result;
		}
		
		protected internal override double GetDouble() {
			double Result = default(double);
			Result = base.GetDouble();
			return Result;
		}

		#pragma warning disable 414
		/// <summary>
		/// Factory for result containers; only a parameterless creation method is provided.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaTEDBContainedRowExprValue : edbvalue.TEDBContainedValue.dp
		{
			public static MetaTEDBContainedRowExprValue Instance = new MetaTEDBContainedRowExprValue();

			public MetaTEDBContainedRowExprValue() : base()
			{
				FInstanceTypeHandle = typeof(TEDBContainedRowExprValue).TypeHandle;
				FClassParent = edbvalue.TEDBContainedValue.dp.wb;
			}

			static MetaTEDBContainedRowExprValue()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedRowExprValue).TypeHandle);
			}

			public override object sp()
			{
				object Result;
				Result = new TEDBContainedRowExprValue();
				return Result;
			}
		}
		#pragma warning restore 414


		/// <summary>
		/// Runs the edbrow unit's class constructor before this type is first used.
		/// </summary>
		static TEDBContainedRowExprValue() {
			RuntimeHelpers.RunClassConstructor(typeof(edbrow.Units.edbrow).TypeHandle);
		}

		public TEDBContainedRowExprValue() {
		}
	}
}
