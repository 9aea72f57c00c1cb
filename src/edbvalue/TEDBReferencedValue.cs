/*
 * Wraps another TEDBValue and forwards data reads and writes to it, so every access lands in that
 * one value. Attaching a value through ValueReference copies its data type, subtype, scale and
 * collation into this object. Later setters for those four properties update both the referenced
 * value and this object. With no reference attached, getters return fixed defaults (null, zero
 * length or size, false, zero, a null blob, an empty byte array) and data setters do nothing. The
 * nested class holds a shared descriptor whose sp creates new unattached instances.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;
using edbcommon;
using edbvalue;
namespace edbvalue
{
	[Borland.Delphi.TUnitName("edbvalue")]
	public class TEDBReferencedValue : TEDBValue
	{
		internal TEDBValue FValueReference;
		/// <summary>
		/// Copies only the type metadata, not the data. Assigning null clears the link but leaves
		/// the previously copied metadata unchanged.
		/// </summary>
		protected internal virtual void SetValueReference(TEDBValue Value)
		{
			this.FValueReference = Value;
			if (this.FValueReference != null)
			{
				this.FDataType = this.FValueReference.FDataType;
				this.FSubType = this.FValueReference.FSubType;
				this.FScale = this.FValueReference.FScale;
				this.FCollation = this.FValueReference.FCollation;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBValue ValueReference
		{
			get
			{
				var functionResult = default(TEDBValue);
				functionResult = this.FValueReference;
				return functionResult;
			}
			set
			{
				SetValueReference(value);
			}
		}
		/// <summary>
		/// Updates the referenced value first, then this object's own copy, so both report the same
		/// type. The subtype, scale and collation setters below follow the same order.
		/// </summary>
		protected internal override void SetDataType(int Value)
		{
			if (this.FValueReference != null)
			{
				this.FValueReference.SetDataType(Value);
			}

			base.SetDataType(Value);
		}

		protected internal override void SetSubType(int Value)
		{
			if (this.FValueReference != null)
			{
				this.FValueReference.SetSubType(Value);
			}

			base.SetSubType(Value);
		}

		protected internal override void SetScale(int Value)
		{
			if (this.FValueReference != null)
			{
				this.FValueReference.SetScale(Value);
			}

			base.SetScale(Value);
		}

		protected internal override void SetCollation(int Value)
		{
			if (this.FValueReference != null)
			{
				this.FValueReference.SetCollation(Value);
			}

			base.SetCollation(Value);
		}

		/// <summary>
		/// Reads as null when nothing is referenced.
		/// </summary>
		protected internal override bool GetNull()
		{
			var functionResult = default(bool);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetNull();
			}
			else
			{
				functionResult = true;
			}

			return functionResult;
		}

		/// <summary>
		/// Does not call the base setter, because the null flag is read only from the referenced
		/// value. Without a reference the call is ignored.
		/// </summary>
		protected internal override void SetNull(bool Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetNull(Value);
			}
		}

		/// <summary>
		/// Both length and size read 0 when nothing is referenced.
		/// </summary>
		protected internal override int GetLength()
		{
			var functionResult = default(int);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetLength();
			}
			else
			{
				functionResult = 0;
			}

			return functionResult;
		}

		protected internal override void SetLength(int Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetLength(Value);
			}
		}

		protected internal override int GetSize()
		{
			var functionResult = default(int);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetSize();
			}
			else
			{
				functionResult = 0;
			}

			return functionResult;
		}

		protected internal override void SetSize(int Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetSize(Value);
			}
		}

		/// <summary>
		/// Value is passed by ref straight to the referenced value. Without a reference, Value is
		/// replaced by a new zero-length array whatever it held before, since the length used for
		/// the copy is reset to 0.
		/// </summary>
		protected internal override void GetBytes(ref byte[] Value)
		{
			if (this.FValueReference != null)
			{
				this.FValueReference.GetBytes(ref Value);
			}
			else
			{
				byte[] TempValue = null;
				TempValue = Value;
				byte[] TempValue_1 = new byte[0];
				if (TempValue != null)
				{
					int TempLength;
					if ((TempLength = TempValue.Length) > 0)
					{
						TempLength = 0;
					}
					if (TempLength > 0)
					{
						System.Array.Copy(TempValue, TempValue_1, TempLength);
					}
				}

				Value = TempValue_1;
			}
		}

		/// <summary>
		/// Returns null rather than an empty stream when unattached, so callers must handle a null
		/// blob.
		/// </summary>
		protected internal override TEDBMemoryStream GetBlob()
		{
			var functionResult = default(edbcommon.TEDBMemoryStream);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetBlob();
			}
			else
			{
				functionResult = null;
			}

			return functionResult;
		}

		/// <summary>
		/// Unattached boolean and numeric reads return false or zero. Those results cannot be told
		/// apart from a stored false or zero without also checking GetNull.
		/// </summary>
		protected internal override bool GetBoolean()
		{
			var functionResult = default(bool);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetBoolean();
			}
			else
			{
				functionResult = false;
			}

			return functionResult;
		}

		protected internal override short GetSmallInt()
		{
			var functionResult = default(short);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetSmallInt();
			}
			else
			{
				functionResult = 0;
			}

			return functionResult;
		}

		protected internal override int GetInteger()
		{
			var functionResult = default(int);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetInteger();
			}
			else
			{
				functionResult = 0;
			}

			return functionResult;
		}

		protected internal override long GetLargeInt()
		{
			var functionResult = default(long);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetLargeInt();
			}
			else
			{
				functionResult = (long) 0;
			}

			return functionResult;
		}

		protected internal override Currency GetCurrency()
		{
			var functionResult = default(Currency);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetCurrency();
			}
			else
			{
				functionResult = (Currency) 0;
			}

			return functionResult;
		}

		protected internal override double GetDouble()
		{
			var functionResult = default(double);
			if (this.FValueReference != null)
			{
				functionResult = this.FValueReference.GetDouble();
			}
			else
			{
				functionResult = 0;
			}

			return functionResult;
		}

		/// <summary>
		/// Data writes go only to the referenced value. Without a reference they are dropped, and
		/// this object keeps no copy of the data.
		/// </summary>
		protected internal override void SetString([System.Runtime.InteropServices.In]string Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetString(Value);
			}
		}

		protected internal override void SetBytes([System.Runtime.InteropServices.In]byte[] Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetBytes(Value);
			}
		}

		/// <summary>
		/// Count defaults to 0 and is forwarded unchanged.
		/// </summary>
		protected internal override void SetBlob(edbcommon.TEDBMemoryStream Value, [System.Runtime.InteropServices.DefaultParameterValue(0)]int Count)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetBlob(Value, Count);
			}
		}

		protected internal override void SetBoolean(bool Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetBoolean(Value);
			}
		}

		protected internal override void SetSmallInt(short Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetSmallInt(Value);
			}
		}

		protected internal override void SetInteger(int Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetInteger(Value);
			}
		}

		protected internal override void SetLargeInt(long Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetLargeInt(Value);
			}
		}

		protected internal override void SetCurrency(Currency Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetCurrency(Value);
			}
		}

		protected internal override void SetDouble(double Value)
		{

			if (this.FValueReference != null)
			{
				this.FValueReference.SetDouble(Value);
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public new class km : TEDBValue.dl
		{
			/// <summary>
			/// Shared descriptor instance created once in the static constructor below. Its sp
			/// returns a fresh TEDBReferencedValue with no reference attached.
			/// </summary>
			public static TEDBReferencedValue.km acv;
			public km() : base()
			{
				this.FInstanceTypeHandle = typeof(TEDBReferencedValue).TypeHandle;
				this.FClassParent = TEDBValue.dl.vy;
			}
			static km()
			{
				acv = new TEDBReferencedValue.km();
				// Runs the outer type's static constructor, which in turn forces the edbvalue
				// unit's class constructor.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedValue).TypeHandle);
			}
			public override object sp()
			{
				var functionResult = default(object);
				functionResult = new TEDBReferencedValue();
				return functionResult;
			}
		}
		static TEDBReferencedValue()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbvalue.Units.edbvalue).TypeHandle);
		}

		/// <summary>
		/// A new instance has no reference, so it reads as null with zero length until
		/// ValueReference is set.
		/// </summary>
		public TEDBReferencedValue() : base()
		{
		}
	}
}
