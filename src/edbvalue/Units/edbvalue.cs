/*
 * Maps .NET runtime values onto Variant-style type numbers and tests values for emptiness,
 * database null and byte arrays. VarType reads an object's TypeCode and picks one of the byte
 * constants below. Any array gives varArray, and any type it does not match gives varObject. The
 * static methods are independent and share no state. VarIsByteArray and VarType call GetType on
 * their argument, so they expect a non-null value, while VarIsEmpty is the check for null.
 */
using System;

using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbcommon;
using edberror;
using edbconsts;
using edbmath;
using edbconfig;
using edbdatetime;
using edbstring;
using edbenv;
using edbtype;
using edbtypefunc;

namespace edbvalue.Units
{
    public sealed class edbvalue
    {
        // Constant definitions

        /* Number of additional index entries to expand by, default
      value is 8 */
        public const byte VALUE_EXPAND_COUNT = 8;

        // Type enumerations

        // 16-bit signed integer
        public const byte varSmallInt = 2;
        // 32-bit signed integer
        public const byte varInteger = 3;
        // 32-bit floating point number
        public const byte varSingle = 4;
        // 64-bit floating point number
        public const byte varDouble = 5;
        // 64-bit fixed point number
        public const byte varCurrency = 6;
        // date/time
        public const byte varDate = 7;
        // string
        public const byte varString = 8;
        // boolean value - true or false
        public const byte varBoolean = 11;
        // object - any data type except record
        public const byte varObject = 12;
        // decimal number
        public const byte varDecimal = 14;
        // 8-bit unsigned integer
        public const byte varByte = 17;
        // 16-bit unsigned integer
        public const byte varWord = 18;
        // 32-bit unsigned integer
        public const byte varLongWord = 19;
        // 64-bit signed integer
        public const byte varInt64 = 20;
        // native date/time
        public const byte varDateTime = 23;
        // array of any data type (except an array)
        public const ushort varArray = 0x2000;

        // RTL routines
        public static bool VarIsEmpty(object Value)
        {
            bool Result;

            // Only a null reference counts as empty; DBNull, an empty string and zero are not
            // empty.
            Result = Value == null;

            return Result;
        }

        public static bool VarIsNull(object Value)
        {
            bool Result;

            // object.Equals accepts null, so a null argument returns false here and only the
            // DBNull singleton counts as null.
            Result = object.Equals(Value, DBNull.Value);

            return Result;
        }

        public static bool VarIsByteArray(object Value)
        {
            bool Result;

            // Matches a byte array of any rank, such as byte[] or byte[,]; sbyte[] or an object[]
            // holding bytes does not match.
            if (Value.GetType().IsArray && (Type.GetTypeCode(Value.GetType().GetElementType()) == TypeCode.Byte))
                Result = true;
            else
                Result = false;

            return Result;
        }

        public static int VarType(object Value)
        {
            int Result;

            // The element type is not combined into the result, so int[] yields 0x2000 rather than
            // 0x2003.
            if (Value.GetType().IsArray)
                Result = varArray;
            else
            {
                // Fallback for type codes the switch does not list, such as Char, SByte, UInt64
                // and DBNull, which all give varObject (12).
                Result = varObject;

                switch (Type.GetTypeCode(Value.GetType()))
                {
                    case TypeCode.Empty:
                        break;

                    case TypeCode.String:
                        Result = varString;
                        break;

                    case TypeCode.Boolean:
                        Result = varBoolean;
                        break;

                    case TypeCode.Byte:
                        Result = varByte;
                        break;

                    case TypeCode.Int16:
                        Result = varSmallInt;
                        break;

                    case TypeCode.UInt16:
                        Result = varWord;
                        break;

                    case TypeCode.Int32:
                        Result = varInteger;
                        break;

                    case TypeCode.UInt32:
                        Result = varLongWord;
                        break;

                    case TypeCode.Int64:
                        Result = varInt64;
                        break;

                    case TypeCode.Single:
                        Result = varSingle;
                        break;

                    case TypeCode.Double:
                        Result = varDouble;
                        break;

                    case TypeCode.Decimal:
                        Result = varDecimal;
                        break;

                    // System.DateTime maps to varDateTime (23), which is kept apart from
                    // TDateTime's varDate (7) below.
                    case TypeCode.DateTime:
                        Result = varDateTime;
                        break;

                    case TypeCode.Object:
                        // Types without a TypeCode of their own report Object, so TDateTime and
                        // Currency are picked out with is tests; any other object keeps varObject.
                        if (Value is TDateTime)
                            Result = varDate;
                        else if (Value is Currency)
                            Result = varCurrency;
                        break;
                }
            }

            // Returned as int, which holds both the byte constants and varArray's ushort value.
            return Result;
        }
    }
}
