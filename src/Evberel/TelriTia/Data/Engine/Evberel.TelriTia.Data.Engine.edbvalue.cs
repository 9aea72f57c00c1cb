/*
 * Wraps another TEDBValue: every override here forwards null, length, size, read and write calls
 * to it, so a subclass only has to supply GetValue. GetValue is called afresh for each call, so
 * each read or write reaches whatever value it returns at that moment. The wrapper adds no
 * conversion or checks of its own. The nested mz descriptor produces no instances.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public abstract class TEDBReferenceValue : TEDBValue
	{
		/// <summary>
		/// Must return a non-null value. Each override below uses the result at once, so a null
		/// makes every call throw NullReferenceException.
		/// </summary>
		protected internal abstract TEDBValue GetValue();

		protected internal override bool GetNull() 
		{
			bool Result = GetValue().GetNull();
		
			return Result;
		}

		/// <summary>
		/// Setters write through, so the change lands on the referenced value and is seen by
		/// anything else that holds it.
		/// </summary>
		protected internal override void SetNull(bool Value) 
		{
			GetValue().SetNull(Value);
		}

		protected internal override int GetLength() 
		{
			int Result = GetValue().GetLength();
		
			return Result;
		}

		protected internal override void SetLength(int Value) 
		{
			GetValue().SetLength(Value);
		}

		protected internal override int GetSize() 
		{
			int Result = GetValue().GetSize();
		
			return Result;
		}

		protected internal override void SetSize(int Value) 
		{
			GetValue().SetSize(Value);
		}

		/// <summary>
		/// The ref variable is handed straight to the referenced value, which fills it in for the
		/// caller.
		/// </summary>
		protected internal override void GetString(ref string Value) 
		{
			GetValue().GetString(ref Value);
		}

		protected internal override void GetBytes(ref byte[] Value) 
		{
			GetValue().GetBytes(ref Value);
		}

		/// <summary>
		/// No copy is made here; the caller gets whatever stream the referenced value returns.
		/// </summary>
		protected internal override TEDBMemoryStream GetBlob() 
		{
			TEDBMemoryStream Result = GetValue().GetBlob();
		
			return Result;
		}

		protected internal override bool GetBoolean() 
		{
			bool Result = GetValue().GetBoolean();
		
			return Result;
		}

		protected internal override Int16 GetSmallInt() 
		{
			Int16 Result = GetValue().GetSmallInt();
		
			return Result;
		}

		protected internal override Int32 GetInteger() 
		{
			Int32 Result = GetValue().GetInteger();
		
			return Result;
		}

		protected internal override Int64 GetLargeInt() 
		{
			Int64 Result = GetValue().GetLargeInt();
		
			return Result;
		}

		protected internal override Currency GetCurrency() 
		{
			Currency Result = GetValue().GetCurrency();
		
			return Result;
		}

		protected internal override double GetDouble() 
		{
			double Result = GetValue().GetDouble();
		
			return Result;
		}

		protected internal override void SetString([In]string Value) 
		{
			GetValue().SetString(Value);
		}

		protected internal override void SetBytes([In]byte [] Value) 
		{
			GetValue().SetBytes(Value);
		}

		/// <summary>
		/// Count is passed on unchanged, including its default of 0; the referenced value's SetBlob
		/// decides what it means.
		/// </summary>
		protected internal override void SetBlob(TEDBMemoryStream Value, [DefaultParameterValue(0)]int Count) 
		{
			GetValue().SetBlob(Value, Count);
		}

		protected internal override void SetBoolean(bool Value) 
		{
			GetValue().SetBoolean(Value);
		}

		protected internal override void SetSmallInt(Int16 Value) 
		{
			GetValue().SetSmallInt(Value);
		}

		protected internal override void SetInteger(Int32 Value) 
		{
			GetValue().SetInteger(Value);
		}

		protected internal override void SetLargeInt([In]Int64 Value) 
		{
			GetValue().SetLargeInt(Value);
		}

		protected internal override void SetCurrency([In]Currency Value) 
		{
			GetValue().SetCurrency(Value);
		}

		protected internal override void SetDouble([In]double Value) 
		{
			GetValue().SetDouble(Value);
		}

		/// <summary>
		/// The character set only goes to the base constructor; the forwarded calls never read it
		/// here.
		/// </summary>
		public TEDBReferenceValue(int CharacterSetToUse) : base(CharacterSetToUse)
		{
		}

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class mz : TEDBValue.dr
		{
			public static mz ajn;
			
			public mz() 
			{
				FInstanceTypeHandle = typeof(TEDBReferenceValue).TypeHandle;
				FClassParent = TEDBValue.dr.aah;
			}
			
			static mz()

			{
				ajn = new TEDBReferenceValue.mz();
			}

			/// <summary>
			/// Callers that ask this descriptor for an instance get null and must check for it.
			/// </summary>
			public override object xg(int CharacterSetToUse) 
			{
				object Result = null;
			
				return Result;
			}

			/// <summary>
			/// Reference values are built for an evaluator and the token they refer to. This base
			/// is abstract too, so it also returns null.
			/// </summary>
			public virtual object xg(TEDBLocalExprEvaluator EvaluatorToUse, int CharacterSetToUse, TEDBExprToken TokenToUse) 
			{
				object Result = null;

				return Result;
			}
		}
	}
}
