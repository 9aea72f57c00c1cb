/*
 * Static helpers that classify .NET objects by Delphi-style variant type codes and test for empty,
 * null and byte-array values. VarType checks for arrays first, then switches on the runtime
 * TypeCode, and falls back to varObject for anything not matched.
 */
using System;
using Borland.Delphi.Units;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine.Units
{
	// Unit edbvalue
	public sealed class edbvalue
	{
		static edbvalue()
		{
			bds();
		}

		public const Byte VALUE_EXPAND_COUNT = 8;

		public const byte varSmallInt = 2;
		public const byte varInteger = 3;
		public const byte varSingle = 4;
		public const byte varDouble = 5;
		public const byte varCurrency = 6;
		public const byte varDate = 7;
		public const byte varString = 8;
		public const byte varBoolean = 11;
		public const byte varObject = 12;
		public const byte varDecimal = 14;
		public const byte varByte = 17;
		public const byte varWord = 18;
		public const byte varLongWord = 19;
		public const byte varInt64 = 20;
		public const byte varDateTime = 23;
		public const byte varGUID = 25;
		/// <summary>
		/// Typed as ushort because 8192 does not fit in a byte like the other codes.
		/// </summary>
		public const ushort varArray = 8192;

		public static bool VarIsEmpty(object Value)
		{
			// Empty means a plain null reference; database null is tested separately in VarIsNull.
			bool Result = Value == null;
			return Result;
		}

		public static bool VarIsNull(object Value)
		{
			// object.Equals returns false for a null Value rather than throwing, so null is not
			// reported as DBNull.
			bool Result = object.Equals(Value, System.Convert.DBNull);
			return Result;
		}

		public static bool VarIsByteArray(object Value)
		{
			bool Result;
			// Value must be non-null, since GetType is called on it. For example, byte[] gives
			// true, while sbyte[] gives false because its element TypeCode is SByte.
			if (!Value.GetType().IsArray || System.Type.GetTypeCode(Value.GetType().GetElementType()) != System.TypeCode.Byte)
				Result = false;
			else
				Result = true;
			return Result;
		}

		public static int VarType(object Value)
		{
			int Result;
			// Every array, byte arrays included, returns varArray before the element type is
			// looked at.
			if (Value.GetType().IsArray)
				Result = varArray;
			else
			{
				// Types with no case below, such as Char, SByte or UInt64, keep this varObject
				// default.
				Result = varObject;
				switch (System.Type.GetTypeCode(Value.GetType()))
				{
					case System.TypeCode.Empty:
						break;
					case System.TypeCode.String:
						Result = varString;
						break;
					case System.TypeCode.Boolean:
						Result = varBoolean;
						break;
					case System.TypeCode.Byte:
						Result = varByte;
						break;
					case System.TypeCode.Int16:
						Result = varSmallInt;
						break;
					case System.TypeCode.UInt16:
						Result = varWord;
						break;
					case System.TypeCode.Int32:
						Result = varInteger;
						break;
					case System.TypeCode.UInt32:
						Result = varLongWord;
						break;
					case System.TypeCode.Int64:
						Result = varInt64;
						break;
					case System.TypeCode.Single:
						Result = varSingle;
						break;
					case System.TypeCode.Double:
						Result = varDouble;
						break;
					case System.TypeCode.Decimal:
						Result = varDecimal;
						break;
					case System.TypeCode.DateTime:
						Result = varDateTime;
						break;
					case System.TypeCode.Object:
					{
						// Structs such as Guid report TypeCode.Object, so they are told apart by
						// type tests here; an unmatched object stays varObject.
						if (Value is System.Guid)
							Result = varGUID;
						else if (Value is TDateTime)
							Result = varDate;
						else if (Value is Currency)
							Result = varCurrency;						
						break;
					}
				}
			}
			return Result;
		}

		static private class vc
		{
			private static object Variant = null;

			private static TEDBValue TEDBValue = null;
			private static TEDBContainedValue TEDBContainedValue = null;
			private static TEDBReferenceValue TEDBReferenceValue = null;
			private static TEDBValue[] TEDBValuesArray = null;
			private static TEDBValues TEDBValues = null;
			private static TEDBKeyValues TEDBKeyValues = null;
		}

		public static void bds()
		{
		}
	}
}
