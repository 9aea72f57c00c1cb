/*
 * Maps the engine's integer data type and subtype codes to display names, SQL type text and
 * storage sizes, and parses SQL type names back into codes. It also keeps a column's length, size,
 * scale and collation consistent when its type or subtype changes. AssignDataType and
 * AssignSubType set the code and pick a working length through DefaultLengthForDataType. They then
 * take a first size from GetSizeForDataType and let AssignLength, AssignScale and AssignCollation
 * adjust the caller's ref fields in that order. All changing state lives in those ref arguments;
 * the class itself holds only constants.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;

using System.Runtime.CompilerServices;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine.Units
{
/// <summary>
/// Holds only constants and static methods, and each method works on values and ref arguments
/// passed in by the caller, so calls share no state.
/// </summary>
public sealed class edbtypefunc
{
	// data type codes
	private const int dtUnknown = 0;
	/// <summary>
	/// Codes 1 to 14 run in declaration order. Code 0 is what SQLStringToDataType returns for a
	/// name it does not know, and GetSizeForDataType gives it size 0.
	/// </summary>
	private const int dtString = 1;
	private const int dtBytes = 2;
	private const int dtBlob = 3;
	private const int dtBoolean = 4;
	private const int dtInt16 = 5;
	private const int dtInt32 = 6;
	private const int dtInt64 = 7;
	private const int dtDouble = 8;
	private const int dtNumeric = 9;
	private const int dtDate = 10;
	private const int dtTime = 11;
	private const int dtDateTime = 12;
	private const int dtYM = 13;
	private const int dtDT = 14;

	// sub type codes
	private const int stNone = 0;
	/// <summary>
	/// stNone, stBestFit, stVariable and stBlob all equal 0. So a VarChar or VarByte subtype is the
	/// same value as best-fit, and a plain BLOB is the same as no subtype. AssignLength's best-fit
	/// test therefore adds its extra bytes to every variable-length string or bytes column.
	/// </summary>
	private const int stBestFit = 0;
	private const int stVariable = 0;
	private const int stBlob = 0;
	private const int stFixed = 130;
	private const int stGUIDobsolete = 140;
	private const int stClob = 150;
	/// <summary>
	/// Year-month interval subtypes are bits: month is 2, year is 4, and year-to-month is 6 = 4 |
	/// 2.
	/// </summary>
	private const int stYM_M = 2;
	private const int stYM_Y = 4;
	private const int stYM_YM = 6;
	/// <summary>
	/// Day-time interval subtypes give one bit to each field, from millisecond (8) up to day (128),
	/// and a range sets every bit between its ends. For example, Hour To Second is 112 = 64 | 32 |
	/// 16 and Day To MSecond is 248 = 128 | 64 | 32 | 16 | 8.
	/// </summary>
	private const int stDT_MS = 8;
	private const int stDT_S = 16;
	private const int stDT_S_M_S = 24;
	private const int stDT_M = 32;
	private const int stDT_M_S = 48;
	private const int stDT_M_M_S = 56;
	private const int stDT_H = 64;
	private const int stDT_H_M = 96;
	private const int stDT_H_S = 112;
	private const int stDT_H_M_S = 120;
	private const int stDT_D = 128;
	private const int stDT_D_H = 192;
	private const int stDT_D_H_M = 224;
	private const int stDT_D_H_M_S = 240;
	private const int stDT_D_H_M_S_M_S = 248;

	/// <summary>
	/// Runs the class constructors of the units this one depends on before InitializeUnit, so their
	/// static state is set up first.
	/// </summary>
	static edbtypefunc()
	{
		RuntimeHelpers.RunClassConstructor(typeof(edbtypefunc).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
		RuntimeHelpers.RunClassConstructor(typeof(edbexpr).TypeHandle);
		InitializeUnit();
	}
	/// <summary>
	/// Changes the data type. The subtype goes back to none, the length is kept when the new type
	/// has one (or takes the type's default length when there was none), the size follows the new
	/// type, and scale and collation are kept only when the new type has them.
	/// </summary>
	public static void AssignDataType(int CharacterSet, int NewDataType, ref int ExistingDataType, ref int ExistingSubType, ref int ExistingLength, ref int ExistingSize, ref int ExistingScale, ref int ExistingCollation)
	{
		// The subtype is reset before the default length is looked up, so DefaultLengthForDataType
		// always sees stNone here. It returns 1 for string, bytes and BLOB types and 0 for the
		// rest.
		ExistingDataType = NewDataType;
		ExistingSubType = stNone;
		int NewLength = ExistingLength;
		if (NewLength <= 0)
			NewLength = DefaultLengthForDataType(ExistingDataType, ExistingSubType);
		// Size comes from GetSizeForDataType first because AssignLength only rewrites size for
		// string, bytes and BLOB types. For other types this fixed size stays, e.g. changing to
		// dtInt32 ends with size 4 and length 0.
		ExistingSize = GetSizeForDataType(CharacterSet, ExistingDataType, NewLength);
		// WordSized is left at false and the subtype is now 0 (best-fit), so a string gets 4 extra
		// bytes. With CharSize 1 and an old length of 0, length becomes 1 and size becomes 1 * 1 +
		// 4 = 5.
		AssignLength(CharacterSet, ExistingDataType, ExistingSubType, NewLength, ref ExistingLength, ref ExistingSize);
		// The current scale is passed as the new one, so a Decimal keeps its scale and every other
		// type gets 0.
		AssignScale(ExistingDataType, ExistingSubType, ExistingScale, ref ExistingScale);
		// Likewise the current collation is kept for strings and CLOBs and cleared to 0 for
		// everything else.
		AssignCollation(ExistingDataType, ExistingSubType, ExistingCollation, ref ExistingCollation);
	}

	/// <summary>
	/// Changes the subtype of the current data type. A GUID subtype takes the GUID length (38
	/// characters or 16 bytes); otherwise the length is kept (or set to the default when there was
	/// none). Size, scale and collation are then worked out again for the new subtype.
	/// </summary>
	public static void AssignSubType(int CharacterSet, int ExistingDataType, int NewSubType, ref int ExistingSubType, ref int ExistingLength, ref int ExistingSize, ref int ExistingScale, ref int ExistingCollation)
	{
		// The data type is left alone, and the new subtype is stored first so that the following
		// calls see it.
		ExistingSubType = NewSubType;
		int NewLength = ExistingLength;
		// A GUID subtype always replaces the old length. For dtBytes with length 100, NewLength
		// becomes 16; since 140 is not the best-fit value, AssignLength adds no extra bytes and
		// the size is 16.
		if ((NewLength <= 0) || (ExistingSubType == stGUIDobsolete))
			NewLength = DefaultLengthForDataType(ExistingDataType, ExistingSubType);
		ExistingSize = GetSizeForDataType(CharacterSet, ExistingDataType, NewLength);
		// The subtype may now be stFixed or stClob, so the best-fit extra bytes are added only
		// when the new subtype is 0. With CharSize 2, a fixed string of length 10 gets size 20 and
		// a variable one gets 24.
		AssignLength(CharacterSet, ExistingDataType, ExistingSubType, NewLength, ref ExistingLength, ref ExistingSize);
		AssignScale(ExistingDataType, ExistingSubType, ExistingScale, ref ExistingScale);
		AssignCollation(ExistingDataType, ExistingSubType, ExistingCollation, ref ExistingCollation);
	}

	/// <summary>
	/// Sets length and byte size for the types that carry a length; for all other types the length
	/// becomes 0 and the caller's size is left untouched. Best-fit (subtype 0) strings and bytes
	/// get 2 extra bytes when WordSized is true and 4 otherwise, e.g. a variable bytes length of 50
	/// gives 52 or 54.
	/// </summary>
	public static void AssignLength(int CharacterSet, int ExistingDataType, int ExistingSubType, int NewLength, ref int ExistingLength, ref int ExistingSize, [Optional, DefaultParameterValue(false)] bool WordSized)
	{
	    if (ExistingDataType == dtString)
	    {
	    	ExistingLength = NewLength;
	        // String size scales with the bytes per character of the character set, as
	        // edbstring.CharSize reports it.
	        ExistingSize = ExistingLength * edbstring.CharSize(CharacterSet);
	        if (ExistingSubType == stBestFit)
	        {
	        	if (WordSized)
	        		ExistingSize += 2;
	            else
	            	ExistingSize += 4;

	        }
	    }
	    else if (ExistingDataType == dtBlob && ExistingSubType == stClob)
	    {
	    	// A CLOB's size also scales by character size, but it gets no extra bytes because its
	    	// subtype is stClob, not 0.
	    	ExistingLength = NewLength;
	        ExistingSize = ExistingLength * edbstring.CharSize(CharacterSet);
	    }
	    else if (ExistingDataType == dtBytes)
	    {
	    	ExistingLength = NewLength;
	        ExistingSize = ExistingLength;
	        if (ExistingSubType == stBestFit)
	        {
	        	if (WordSized)
	        		ExistingSize += 2;
	            else
	            	ExistingSize += 4;

	        }
	    }
	    else if ((ExistingDataType == dtBytes) || (ExistingDataType == dtBlob) && (ExistingSubType != stClob))
	    {
	    	// A plain BLOB takes length and size both equal to NewLength.
	    	ExistingLength = NewLength;
	        ExistingSize = NewLength;
	    }
	    else
	    {
	    	// Size is not reset here, so a caller that needs a fixed size must set it before
	    	// calling, as AssignDataType and AssignSubType do through GetSizeForDataType.
	    	ExistingLength = 0;
	    }
	}

	/// <summary>
	/// Only strings and CLOBs carry a collation. A BLOB with any other subtype, and every other
	/// type, gets 0 whatever NewCollation is.
	/// </summary>
	public static void AssignCollation(int ExistingDataType, int ExistingSubType, int NewCollation, ref int ExistingCollation)
	{
	    switch (ExistingDataType)
	    {
	        case dtString:
	        {
	        	ExistingCollation = NewCollation;
	        	break;
	        }
	        case dtBlob:
	        {
	        	if (ExistingSubType == stClob)
	                ExistingCollation = NewCollation;
	            else
	            	ExistingCollation = 0;

	        	break;
	        }
	        default:
	        {
	        	ExistingCollation = 0;
	            break;
	        }
	    }
	}

	/// <summary>
	/// Only Decimal keeps a scale, and only a NewScale from 0 to 4 is taken. A value outside that
	/// range leaves ExistingScale as it was, e.g. 7 does not replace 2. Non-Decimal types get 0.
	/// </summary>
	public static void AssignScale(int ExistingDataType, int ExistingSubType, int NewScale, ref int ExistingScale)
	{
		if (ExistingDataType == dtNumeric)
		{
			if ((NewScale >= 0) && (NewScale <= 4))
		    	ExistingScale = NewScale;

		}
		else
		{
			ExistingScale = 0;
		}
	}

	/// <summary>
	/// Gives the length used when a column has no positive length, and always for the GUID subtype.
	/// It returns 38 for a string GUID, 16 for a bytes GUID, 1 for any other string, bytes or BLOB,
	/// and 0 for types that carry no length.
	/// </summary>
	public static int DefaultLengthForDataType(int DataType, int SubType)
	{
		// the returned integer
		int a = 0;

		if (DataType == dtString)
		{
			if (SubType == stGUIDobsolete)
		    	a = 38;
		    else
		    	a = 1;
		}
		else if (DataType == dtBytes)
		{
			if (SubType == stGUIDobsolete)
		        a = 16;
		    else
		    	a = 1;
		}
		else if (DataType == dtBlob)
		{
			a = 1;
		}

		return a;
	}

	/// <summary>
	/// Gives a mixed-case display name from the codes. A combination not listed keeps "Unknown",
	/// e.g. dtString with stClob or dtBlob with stFixed.
	/// </summary>
	public static string DataTypeToString(int DataType, int SubType)
	{
	    string a = "Unknown";
	    switch (DataType)
	    {
	        case dtString:
	        {
	            switch (SubType)
	            {
	                case stFixed:
	                {
	                    a = "Char";
	                    break;
	                }
	                case stGUIDobsolete:
	                {
	                    a = "GUID";
	                    break;
	                }
	                // stVariable is 0, so any string whose subtype is 0, including one set through
	                // stNone or stBestFit, is named VarChar.
	                case stVariable:
	                {
	                    a = "VarChar";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtBytes:
	        {
	            switch (SubType)
	            {
	                case stFixed:
	                {
	                    a = "Byte";
	                    break;
	                }
	                case stGUIDobsolete:
	                {
	                    a = "GUID";
	                    break;
	                }
	                case stVariable:
	                {
	                    a = "VarByte";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtBlob:
	        {
	            switch (SubType)
	            {
	                // stBlob is 0, so a BLOB set with stNone is named BLOB here.
	                case stBlob:
	                {
	                    a = "BLOB";
	                    break;
	                }
	                case stClob:
	                {
	                    a = "CLOB";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtBoolean:
	        {
	            a = "Boolean";
	            break;
	        }
	        case dtInt16:
	        {
	            a = "SmallInt";
	            break;
	        }
	        case dtInt32:
	        {
	            a = "Integer";
	            break;
	        }
	        case dtInt64:
	        {
	            a = "BigInt";
	            break;
	        }
	        case dtDouble:
	        {
	            a = "Float";
	            break;
	        }
	        case dtNumeric:
	        {
	            a = "Decimal";
	            break;
	        }
	        case dtDate:
	        {
	            a = "Date";
	            break;
	        }
	        case dtTime:
	        {
	            a = "Time";
	            break;
	        }
	        case dtDateTime:
	        {
	            a = "Timestamp";
	            break;
	        }
	        case dtYM:
	        {
	            switch (SubType)
	            {
	                case stYM_Y:
	                {
	                    a = "Interval Year";
	                    break;
	                }
	                case stYM_YM:
	                {
	                    a = "Interval Year To Month";
	                    break;
	                }
	                case stYM_M:
	                {
	                    a = "Interval Month";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtDT:
	        {
	            switch (SubType)
	            {
	                case stDT_D:
	                {
	                    a = "Interval Day";
	                    break;
	                }
	                case stDT_H:
	                {
	                    a = "Interval Hour";
	                    break;
	                }
	                case stDT_H_M:
	                {
	                    a = "Interval Hour To Minute";
	                    break;
	                }
	                case stDT_H_S:
	                {
	                    a = "Interval Hour To Second";
	                    break;
	                }
	                case stDT_H_M_S:
	                {
	                    a = "Interval Hour To MSecond";
	                    break;
	                }
	                case stDT_M:
	                {
	                    a = "Interval Minute";
	                    break;
	                }
	                case stDT_M_S:
	                {
	                    a = "Interval Minute To Second";
	                    break;
	                }
	                case stDT_M_M_S:
	                {
	                    a = "Interval Minute To MSecond";
	                    break;
	                }
	                case stDT_S:
	                {
	                    a = "Interval Second";
	                    break;
	                }
	                case stDT_S_M_S:
	                {
	                    a = "Interval Second To MSecond";
	                    break;
	                }
	                case stDT_MS:
	                {
	                    a = "Interval MSecond";
	                    break;
	                }
	                case stDT_D_H:
	                {
	                    a = "Interval Day To Hour";
	                    break;
	                }
	                case stDT_D_H_M:
	                {
	                    a = "Interval Day To Minute";
	                    break;
	                }
	                case stDT_D_H_M_S:
	                {
	                    a = "Interval Day To Second";
	                    break;
	                }
	                case stDT_D_H_M_S_M_S:
	                {
	                    a = "Interval Day To MSecond";
	                    break;
	                }
	            }
	            break;
	        }
	    }
	    return a;
	}

	/// <summary>
	/// Builds uppercased SQL type text, and Length and Scale add a bracketed suffix only when
	/// non-zero, e.g. a fixed string of length 10 gives CHAR(10). Here, string and bytes subtypes
	/// other than fixed or GUID fall to the variable form, and an unknown type code gives an empty
	/// string.
	/// </summary>
	public static string DataTypeToSQLString(int DataType, int SubType, [Optional, DefaultParameterValue(0)] int Length, [Optional, DefaultParameterValue(0)] int Scale)
	{
	    string a = "";
	    switch (DataType)
	    {
	        case dtString:
	        {
	            switch (SubType)
	            {
	                case stFixed:
	                {
	                    if (Length != 0)
	                        a = "Char(" + edbstring.IntToString(Length) + ")";
	                    else
	                        a = "Char";

	                    break;
	                }
	                case stGUIDobsolete:
	                {
	                    a = "GUID";
	                    break;
	                }
	                // The default branch covers subtype 0 and any other value, such as stClob, so
	                // all of those print as VarChar.
	                default:
	                {
	                    if (Length != 0)
	                        a = "VarChar(" + edbstring.IntToString(Length) + ")";
	                    else
	                        a = "VarChar";

	                    break;
	                }
	            }
	            break;
	        }
	        case dtBytes:
	        {
	            switch (SubType)
	            {
	                case stFixed:
	                {
	                    if (Length != 0)
	                        a = "Byte(" + edbstring.IntToString(Length) + ")";
	                    else
	                        a = "Byte";

	                    break;
	                }
	                case stGUIDobsolete:
	                {
	                    a = "GUID";
	                    break;
	                }
	                default:
	                {
	                    if (Length != 0)
	                        a = "VarByte(" + edbstring.IntToString(Length) + ")";
	                    else
	                        a = "VarByte";

	                    break;
	                }
	            }
	            break;
	        }
	        case dtBlob:
	        {
	            if (SubType == stClob)
	                a = "CLOB";
	            else
	                a = "BLOB";

	            break;
	        }
	        case dtBoolean:
	        {
	            a = "Boolean";
	            break;
	        }
	        case dtInt16:
	        {
	            a = "SmallInt";
	            break;
	        }
	        case dtInt32:
	        {
	            a = "Integer";
	            break;
	        }
	        case dtInt64:
	        {
	            a = "BigInt";
	            break;
	        }
	        case dtDouble:
	        {
	            a = "Float";
	            break;
	        }
	        case dtNumeric:
	        {
	            // Precision is always written as 19 and only Scale varies. So dtNumeric with Scale
	            // 2 gives DECIMAL(19,2), and Scale 0 gives plain DECIMAL.
	            if (Scale != 0)
	                a = "Decimal(" + edbstring.IntToString(19) + "," + edbstring.IntToString(Scale) + ")";
	            else
	                a = "Decimal";

	            break;
	        }
	        case dtDate:
	        {
	            a = "Date";
	            break;
	        }
	        case dtTime:
	        {
	            a = "Time";
	            break;
	        }
	        case dtDateTime:
	        {
	            a = "Timestamp";
	            break;
	        }
	        case dtYM:
	        {
	            switch (SubType)
	            {
	                case stYM_Y:
	                {
	                    a = "Interval Year";
	                    break;
	                }
	                case stYM_YM:
	                {
	                    a = "Interval Year To Month";
	                    break;
	                }
	                case stYM_M:
	                {
	                    a = "Interval Month";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtDT:
	        {
	            switch (SubType)
	            {
	                case stDT_D:
	                {
	                    a = "Interval Day";
	                    break;
	                }
	                case stDT_H:
	                {
	                    a = "Interval Hour";
	                    break;
	                }
	                case stDT_H_M:
	                {
	                    a = "Interval Hour To Minute";
	                    break;
	                }
	                case stDT_H_S:
	                {
	                    a = "Interval Hour To Second";
	                    break;
	                }
	                case stDT_H_M_S:
	                {
	                    a = "Interval Hour To MSecond";
	                    break;
	                }
	                case stDT_M:
	                {
	                    a = "Interval Minute";
	                    break;
	                }
	                case stDT_M_S:
	                {
	                    a = "Interval Minute To Second";
	                    break;
	                }
	                case stDT_M_M_S:
	                {
	                    a = "Interval Minute To MSecond";
	                    break;
	                }
	                case stDT_S:
	                {
	                    a = "Interval Second";
	                    break;
	                }
	                case stDT_S_M_S:
	                {
	                    a = "Interval Second To MSecond";
	                    break;
	                }
	                case stDT_MS:
	                {
	                    a = "Interval MSecond";
	                    break;
	                }
	                case stDT_D_H:
	                {
	                    a = "Interval Day To Hour";
	                    break;
	                }
	                case stDT_D_H_M:
	                {
	                    a = "Interval Day To Minute";
	                    break;
	                }
	                case stDT_D_H_M_S:
	                {
	                    a = "Interval Day To Second";
	                    break;
	                }
	                case stDT_D_H_M_S_M_S:
	                {
	                    a = "Interval Day To MSecond";
	                    break;
	                }
	            }
	            break;
	        }
	    }
	    // Uppercasing happens once at the end, so every branch, including the empty result, goes
	    // through edbstring.UpperCaseString.
	    a = edbstring.UpperCaseString(a);
	    return a;
	}

	/// <summary>
	/// Gives only the field range of an interval type, without the INTERVAL keyword and uppercased,
	/// e.g. dtDT with stDT_H_M gives HOUR TO MINUTE. Non-interval types and unlisted subtypes give
	/// an empty string.
	/// </summary>
	public static string IntervalTypeToSQLString(int DataType, int SubType)
	{
	    string a = "";

	    switch (DataType)
	    {
	        case dtYM:
	        {
	            switch (SubType)
	            {
	                case stYM_Y:
	                {
	                    a = "Year";
	                    break;
	                }
	                case stYM_YM:
	                {
	                    a = "Year To Month";
	                    break;
	                }
	                case stYM_M:
	                {
	                    a = "Month";
	                    break;
	                }
	            }
	            break;
	        }
	        case dtDT:
	        {
	            switch (SubType)
	            {
	                case stDT_D:
	                {
	                    a = "Day";
	                    break;
	                }
	                case stDT_H:
	                {
	                    a = "Hour";
	                    break;
	                }
	                case stDT_H_M:
	                {
	                    a = "Hour To Minute";
	                    break;
	                }
	                case stDT_H_S:
	                {
	                    a = "Hour To Second";
	                    break;
	                }
	                case stDT_H_M_S:
	                {
	                    a = "Hour To MSecond";
	                    break;
	                }
	                case stDT_M:
	                {
	                    a = "Minute";
	                    break;
	                }
	                case stDT_M_S:
	                {
	                    a = "Minute To Second";
	                    break;
	                }
	                case stDT_M_M_S:
	                {
	                    a = "Minute To MSecond";
	                    break;
	                }
	                case stDT_S:
	                {
	                    a = "Second";
	                    break;
	                }
	                case stDT_S_M_S:
	                {
	                    a = "Second To MSecond";
	                    break;
	                }
	                case stDT_MS:
	                {
	                    a = "MSecond";
	                    break;
	                }
	                case stDT_D_H:
	                {
	                    a = "Day To Hour";
	                    break;
	                }
	                case stDT_D_H_M:
	                {
	                    a = "Day To Minute";
	                    break;
	                }
	                case stDT_D_H_M_S:
	                {
	                    a = "Day To Second";
	                    break;
	                }
	                case stDT_D_H_M_S_M_S:
	                {
	                    a = "Day To MSecond";
	                    break;
	                }
	            }
	            break;
	        }
	    }
	    a = edbstring.UpperCaseString(a);
	    return a;
	}

	/// <summary>
	/// Parses a bare SQL type name into codes by comparing it with edbstring.SameString against
	/// each name in turn, stopping at the first match. Both outputs are reset first, so a name that
	/// matches nothing leaves dtUnknown and stNone. Only names without a length or scale suffix are
	/// listed.
	/// </summary>
	public static void SQLStringToDataType([In] string SQLString, ref int DataType, ref int SubType)
	{
	    DataType = dtUnknown;
	    SubType = stNone;
	    if (edbstring.SameString(SQLString, "Char"))
	    {
	        DataType = dtString;
	        SubType = stFixed;
	    }
	    else if (edbstring.SameString(SQLString, "VarChar"))
	    {
	        // VarChar keeps SubType at stNone, which is the same value as stVariable.
	        DataType = dtString;
	    }
	    else if (edbstring.SameString(SQLString, "GUID"))
	    {
	        // GUID text always gives the string type here, even though DataTypeToSQLString also
	        // writes GUID for the bytes type.
	        DataType = dtString;
	        SubType = stGUIDobsolete;
	    }
	    else if (edbstring.SameString(SQLString, "Byte"))
	    {
	        DataType = dtBytes;
	        SubType = stFixed;
	    }
	    else if (edbstring.SameString(SQLString, "VarByte"))
	    {
	        DataType = dtBytes;
	    }
	    else if (edbstring.SameString(SQLString, "BLOB"))
	    {
	        // BLOB likewise keeps stNone, which equals stBlob.
	        DataType = dtBlob;
	    }
	    else if (edbstring.SameString(SQLString, "CLOB"))
	    {
	        DataType = dtBlob;
	        SubType = stClob;
	    }
	    else if (edbstring.SameString(SQLString, "Boolean"))
	    {
	        DataType = dtBoolean;
	    }
	    else if (edbstring.SameString(SQLString, "SmallInt"))
	    {
	        DataType = dtInt16;
	    }
	    else if (edbstring.SameString(SQLString, "Integer"))
	    {
	        DataType = dtInt32;
	    }
	    else if (edbstring.SameString(SQLString, "BigInt"))
	    {
	        DataType = dtInt64;
	    }
	    else if (edbstring.SameString(SQLString, "Float"))
	    {
	        DataType = dtDouble;
	    }
	    else if (edbstring.SameString(SQLString, "Decimal"))
	    {
	        DataType = dtNumeric;
	    }
	    else if (edbstring.SameString(SQLString, "Date"))
	    {
	        DataType = dtDate;
	    }
	    else if (edbstring.SameString(SQLString, "Time"))
	    {
	        DataType = dtTime;
	    }
	    else if (edbstring.SameString(SQLString, "Timestamp"))
	    {
	        DataType = dtDateTime;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Year"))
	    {
	        DataType = dtYM;
	        SubType = stYM_Y;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Year To Month"))
	    {
	        DataType = dtYM;
	        SubType = stYM_YM;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Month"))
	    {
	        DataType = dtYM;
	        SubType = stYM_M;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Day"))
	    {
	        DataType = dtDT;
	        SubType = stDT_D;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Day To Hour"))
	    {
	        DataType = dtDT;
	        SubType = stDT_D_H;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Day To Minute"))
	    {
	        DataType = dtDT;
	        SubType = stDT_D_H_M;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Day To Second"))
	    {
	        DataType = dtDT;
	        SubType = stDT_D_H_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Day To MSecond"))
	    {
	        DataType = dtDT;
	        SubType = stDT_D_H_M_S_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Hour"))
	    {
	        DataType = dtDT;
	        SubType = stDT_H;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Hour To Minute"))
	    {
	        DataType = dtDT;
	        SubType = stDT_H_M;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Hour To Second"))
	    {
	        DataType = dtDT;
	        SubType = stDT_H_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Hour To MSecond"))
	    {
	        DataType = dtDT;
	        SubType = stDT_H_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Minute"))
	    {
	        DataType = dtDT;
	        SubType = stDT_M;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Minute To Second"))
	    {
	        DataType = dtDT;
	        SubType = stDT_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Minute To MSecond"))
	    {
	        DataType = dtDT;
	        SubType = stDT_M_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Second"))
	    {
	        DataType = dtDT;
	        SubType = stDT_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval Second To MSecond"))
	    {
	        DataType = dtDT;
	        SubType = stDT_S_M_S;
	    }
	    else if (edbstring.SameString(SQLString, "Interval MSecond"))
	    {
	        DataType = dtDT;
	        SubType = stDT_MS;
	    }
	}

	/// <summary>
	/// Returns a byte size. Strings use Length times the character size, bytes and BLOBs use
	/// Length, fixed-width types use a constant, and any unlisted code gives 0. The subtype is not
	/// consulted, so the best-fit extra bytes come only from AssignLength; a string of length 10
	/// with CharSize 2 gives 20 here.
	/// </summary>
	public static int GetSizeForDataType(int CharacterSet, int DataType, [Optional, DefaultParameterValue(0)] int Length)
	{
	    // the returned integer
	    int a = 0;
	    switch (DataType)
	    {
	        case dtString:
	        {
	            a = Length * edbstring.CharSize(CharacterSet);
	            break;
	        }
	        case dtBytes:
	        {
	            a = Length;
	            break;
	        }
	        case dtBlob:
	        {
	            a = Length;
	            break;
	        }
	        case dtBoolean:
	        {
	            a = 1;
	            break;
	        }
	        case dtInt16:
	        {
	            a = 2;
	            break;
	        }
	        case dtInt32:
	        {
	            a = 4;
	            break;
	        }
	        case dtInt64:
	        {
	            a = 8;
	            break;
	        }
	        case dtDouble:
	        {
	            a = 8;
	            break;
	        }
	        case dtNumeric:
	        {
	            // Decimal has a fixed 8-byte size, whatever its scale.
	            a = 8;
	            break;
	        }
	        case dtDate:
	        {
	            a = 4;
	            break;
	        }
	        case dtTime:
	        {
	            a = 4;
	            break;
	        }
	        case dtDateTime:
	        {
	            a = 8;
	            break;
	        }
	        case dtYM:
	        {
	            // Year-month intervals take 4 bytes, while day-time intervals take 8.
	            a = 4;
	            break;
	        }
	        case dtDT:
	        {
	            a = 8;
	            break;
	        }
	    }
	    return a;
	}

	/// <summary>
	/// Called last by the static constructor; it is empty, so it does no work.
	/// </summary>
	public static void InitializeUnit()
	{
	}
}


} // namespace Evberel.TelriTia.Data.Engine.Units
