/*
 * Maps the engine's numeric data type and subtype codes to names and back, and validates per-type
 * properties. AssignLength, AssignCollation and AssignScale each take a variable's data type and
 * subtype plus a requested value, and write back an accepted value through ref parameters.
 * DataTypeToString, DataTypeToSQLString and IntervalTypeToSQLString turn a type/subtype pair into
 * text. SQLStringToDataType turns a bare type name back into a type/subtype pair, and its names
 * match the text DataTypeToString produces. DefaultLengthForDataType supplies a starting length
 * for types that need one. No state is shared, so the methods can be called in any order.
 */
using System;
using System.Runtime.InteropServices;

using Borland.Delphi;

namespace edbtypefunc.Units
{
    //
    // Functions for manipulating EDB Data Types
    //
    public sealed class edbtypefunc
    {
        //
        // Data Types
        //
        private const int edt_Unknown    = 0;
        /// <summary>
        /// Data type codes run from 0 to 14 with no gaps. DefaultLengthForDataType depends on
        /// String, ByteArray and ExtBlob being the codes 1 to 3, because it tests for them as a
        /// numeric range.
        /// </summary>
        private const int edt_String     = 1;
        private const int edt_ByteArray  = 2;
        private const int edt_ExtBlob    = 3;
        private const int edt_Boolean    = 4;
        private const int edt_Int16      = 5;
        private const int edt_Int32      = 6;
        private const int edt_Int64      = 7;
        private const int edt_Float      = 8;
        private const int edt_Decimal    = 9;
        private const int edt_Date       = 10;
        private const int edt_Time       = 11;
        private const int edt_DateTime   = 12;
        private const int edt_IntervalYM = 13;
        private const int edt_IntervalDS = 14;

        //
        // Sub Types
        //
        private const int edst_Unknown    = 0;
        /// <summary>
        /// edst_VarSized has the same value, 0, as edst_Unknown. A scalar type whose SubType was
        /// left at Unknown therefore matches the VarSized case in every switch here. For example,
        /// String with subtype 0 is named VarChar.
        /// </summary>
        private const int edst_VarSized   = 0;
        /// <summary>
        /// These three subtypes apply only to String, ByteArray and ExtBlob. Interval subtypes
        /// share the same number space, so edst_Day (128) sits just below edst_Fixed (130). The
        /// data type decides which meaning a subtype value has.
        /// </summary>
        private const int edst_Fixed      = 130;
        private const int edst_GUIDString = 140;
        private const int edst_Text       = 150;

        /// <summary>
        /// Year-month interval subtypes behave as bit flags. Month is 2 and Year is 4, and
        /// Year_Month is 6, which is 4 + 2.
        /// </summary>
        private const int edst_Month          = 2;
        private const int edst_Year           = 4;
        private const int edst_Year_Month     = 6;
        /// <summary>
        /// Day-second interval subtypes are bit flags as well. The single units are MSecond 8,
        /// Second 16, Minute 32, Hour 64 and Day 128. A range value is the sum of every unit from
        /// the leading one to the trailing one. For example, Day_Minute 224 = 128 + 64 + 32, and
        /// Hour_MSecond 120 = 64 + 32 + 16 + 8.
        /// </summary>
        private const int edst_MSecond        = 8;
        private const int edst_Second         = 16;
        private const int edst_Second_MSecond = 24;
        private const int edst_Minute         = 32;
        private const int edst_Minute_Second  = 48;
        private const int edst_Minute_MSecond = 56;
        private const int edst_Hour           = 64;
        private const int edst_Hour_Minute    = 96;
        private const int edst_Hour_Second    = 112;
        private const int edst_Hour_MSecond   = 120;
        private const int edst_Day            = 128;
        private const int edst_Day_Hour       = 192;
        private const int edst_Day_Minute     = 224;
        private const int edst_Day_Second     = 240;
        private const int edst_Day_MSecond    = 248;

        //
        // Sizes, lengths and collations
        //
        private const int edt_WordSize      = 2;
        private const int edt_IntSize       = 4;
        /// <summary>
        /// DefaultLengthForDataType returns this as the fixed length of a GUID string.
        /// </summary>
        private const int edt_GUIDStringLen = 38;
        /// <summary>
        /// Collation code given to every value that AssignCollation treats as not collatable.
        /// </summary>
        private const int edc_Binary        = 0;

        //
        // This function is used to validate and assign length
        // to variables dependent on that property.
        //
        // ExistingDataType and ExistingSubType are the Data Type
        // and SubType of the variable that accepts the length,
        // respectively.
        //
        // NewLength is the new desired length.
        //
        // ExistingLength will be assigned a validated version of
        // NewLength.
        //
        // ExistingSize will be assigned the maximum allowable
        // size in accordance with the ExistingLength and the
        // WordSized (optional) flags.
        //
        // The WordSized flag is used on ExistingSubType = edst_VarSized.
        // If the Boolean is TRUE then the variable is word sized,
        // otherwise it defaults to integer sized.
        //
        public static void AssignLength(int ExistingDataType, int ExistingSubType, int NewLength, ref int ExistingLength, ref int ExistingSize, [Optional, DefaultParameterValue(false)] bool WordSized)
        {
            // Strings take any NewLength as given. No minimum, maximum or sign check is made, so a
            // negative or zero length is stored unchanged.
            if (ExistingDataType == edt_String)
            {
                ExistingLength = NewLength;

                // Size is two bytes per character. For example, Length 10 gives 20 before any
                // prefix is added. The product is not range-checked.
                ExistingSize = ExistingLength * 2;

                // Only the VarSized subtype (0) gets a length prefix. Fixed and GUIDString strings
                // keep Size = Length * 2. For example, VarChar(10) gives 24 by default, or 22 when
                // WordSized is true.
                if (ExistingSubType == edst_VarSized)
                {
                    // WordSized defaults to false, so the prefix is edt_IntSize (4) unless the
                    // caller passes true.
                    if (WordSized)
                        ExistingSize = ExistingSize + edt_WordSize;
                    else
                        ExistingSize = ExistingSize + edt_IntSize;
                }
            }
            else if ((ExistingDataType == edt_ExtBlob) && (ExistingSubType == edst_Text))
            {
                // A Text blob (CLOB) gets two bytes per character with no prefix. For example,
                // Length 1000 gives Size 2000.
                ExistingLength = NewLength;

                ExistingSize = ExistingLength * 2;
            }
            else if (ExistingDataType == edt_ByteArray)
            {
                // Byte arrays use one byte per element, so Size starts equal to Length.
                ExistingLength = NewLength;

                ExistingSize = ExistingLength;

                // The prefix rule matches the string branch. VarByte(10) gives Size 14, or 12 when
                // WordSized is true, and a Fixed Byte(10) gives Size 10.
                if (ExistingSubType == edst_VarSized)
                {
                    if (WordSized)
                        ExistingSize = ExistingSize + edt_WordSize;
                    else
                        ExistingSize = ExistingSize + edt_IntSize;
                }
            }
            else if ((ExistingDataType == edt_ByteArray)
                           ||
                         ((ExistingDataType == edt_ExtBlob))
                           &&
                         (ExistingSubType != edst_Text))
            {
                // An ExtBlob whose subtype is not edst_Text arrives here, for example BLOB with
                // subtype 0. Length and Size both become NewLength, so NewLength 500 gives 500 and
                // 500.
                ExistingLength = NewLength;

                ExistingSize = NewLength;
            }
            else
            {
                // Every other data type has its length forced to 0. ExistingSize is not written on
                // this path, so it keeps whatever value the caller passed in.
                ExistingLength = 0;
            }
        }

        //
        // This function is used to validate and assign collation
        // to variables dependent on that property.
        //
        // ExistingDataType and ExistingSubType are the Data Type
        // and SubType of the variable that accepts the collation,
        // respectively.
        //
        // NewCollation is the new desired collation.
        //
        // ExistingCollation will be assigned a validated version
        // of NewCollation.
        //
        // For the purposes of this function a var is assumed collatable
        // if it is of edt_String type or an edt_ExtBlob of edst_Text.
        //
        public static void AssignCollation(int ExistingDataType, int ExistingSubType, int NewCollation, ref int ExistingCollation)
        {
            // Only strings and Text blobs take the requested collation. Every other type is reset
            // to edc_Binary (0). NewCollation itself is never range-checked.
            switch (ExistingDataType)
            {
                case edt_String:
                    ExistingCollation = NewCollation;
                    break;
                case edt_ExtBlob:
                   {
                        // For an ExtBlob, only the Text subtype (CLOB) is collatable. A BLOB gets
                        // edc_Binary whatever was requested.
                        if (ExistingSubType == edst_Text)
                            ExistingCollation = NewCollation;
                        else
                            ExistingCollation = edc_Binary;
                        break;
                    }
                default:
                    // The default case covers byte arrays, all scalar and interval types, and
                    // unknown codes.
                    ExistingCollation = edc_Binary;
                    break;
            }
        }

        //
        // This function is used to validate and assign scale
        // to variables dependent on that property.
        //
        // ExistingDataType and ExistingSubType are the Data Type
        // and SubType of the variable that accepts the scale,
        // respectively.
        //
        // NewScale is the new desired scale.
        //
        // ExistingScale will be assigned a validated version
        // of NewScale.
        //
        // For the purposes of this function a var is assumed scalable
        // if it is of edt_Decimal type.
        //
        public static void AssignScale(int ExistingDataType, int ExistingSubType, int NewScale, ref int ExistingScale)
        {
            // Only Decimal has a scale, and ExistingSubType is not consulted. Within Decimal, a
            // scale from 0 to 4 inclusive is accepted. A value outside that range is ignored
            // without error and leaves ExistingScale as it was. For example, current scale 2 with
            // NewScale 6 stays 2.
            if (ExistingDataType == edt_Decimal)
            {
                if ((NewScale >= 0)
                      &&
                    (NewScale <= 4))
                {
                    ExistingScale = NewScale;
                }
            }
            else
            {
                // Any non-decimal type has its scale cleared to 0, whatever NewScale was.
                ExistingScale = 0;
            }
        }

        //
        // This function is used to determine the minimum
        // valid length of a variable. It is especially useful
        // in situations where the length of a variable is
        // determined dynamically. For example, passing Length
        // into CreateParam or CreateDataValue.
        //
        // Basically, if the DataType is above edt_Unknown and
        // up to edt_ExtBlob, inclusive, then DefaultLengthForDataType
        // will equal 1. If the DataType/SubType equals edt_String/
        // edst_GUIDString then DefaultLengthForDataType
        // will equal 38. For any other DataType
        // DefaultLengthForDataType will equal 0.
        //
        // No minimum length qualification checks are performed.
        //
        public static int DefaultLengthForDataType(int DataType, int SubType)
        {
            // 0 is the result for edt_Unknown, every type above edt_ExtBlob and any out-of-range
            // code.
            int Result = 0;

            // Codes 1 to 3 are String, ByteArray and ExtBlob, the only types whose length matters
            // here.
            if ((DataType > edt_Unknown) && (DataType <= edt_ExtBlob))
            {
                // A GUID string is the one case that needs more than 1.
                if (
                      (DataType == edt_String)
                         &&
                      (SubType == edst_GUIDString)
                        )
                {
                    //
                    // GUIDs are always 38 chars long
                    //
                    Result = edt_GUIDStringLen;
                }
                else
                {
                    // Every other string, byte array or blob subtype gets 1, including VarChar,
                    // Char, Byte, BLOB and CLOB.
                    Result = 1;
                }
            }

            return Result;
        }

        //
        // Returns a readable name for the given DataType and SubType.
        //
        public static string DataTypeToString(int DataType, int SubType)
        {
            // "Unknown" remains the result for an unlisted data type or a subtype not listed under
            // its type. For example, String with edst_Text or ExtBlob with edst_Fixed gives
            // "Unknown".
            string Result = "Unknown";
            switch (DataType)
            {
                case edt_String:
                    // Only Fixed, GUIDString and VarSized (or Unknown, which has the same value 0)
                    // are named for strings.
                    switch (SubType)
                    {
                        case edst_Fixed:
                            Result = "Char";
                            break;
                        case edst_GUIDString:
                            Result = "GUID";
                            break;
                        case edst_VarSized:
                            Result = "VarChar";
                            break;
                    }
                    break;
                case edt_ByteArray:
                    // Byte arrays name only VarSized/0 and Fixed. Unlike DataTypeToSQLString,
                    // there is no fallback to VarByte.
                    switch (SubType)
                    {
                        case edst_VarSized:
                            Result = "VarByte";
                            break;
                        case edst_Fixed:
                            Result = "Byte";
                            break;
                    }
                    break;
                case edt_ExtBlob:
                    // Subtype 0 gives "BLOB" and edst_Text gives "CLOB". Any other blob subtype
                    // stays "Unknown".
                    switch (SubType)
                    {
                        case edst_VarSized:
                            Result = "BLOB";
                            break;
                        case edst_Text:
                            Result = "CLOB";
                            break;
                    }
                    break;
                // Scalar types ignore SubType entirely.
                case edt_Boolean:
                    Result = "Boolean";
                    break;
                case edt_Int16:
                    Result = "SmallInt";
                    break;
                case edt_Int32:
                    Result = "Integer";
                    break;
                case edt_Int64:
                    Result = "BigInt";
                    break;
                case edt_Float:
                    Result = "Float";
                    break;
                case edt_Decimal:
                    Result = "Decimal";
                    break;
                case edt_Date:
                    Result = "Date";
                    break;
                case edt_Time:
                    Result = "Time";
                    break;
                case edt_DateTime:
                    Result = "Timestamp";
                    break;
                case edt_IntervalYM:
                    // Year-month intervals name only the three valid flag combinations (2, 4 and
                    // 6).
                    switch (SubType)
                    {
                        case edst_Year:
                            Result = "Interval Year";
                            break;
                        case edst_Year_Month:
                            Result = "Interval Year To Month";
                            break;
                        case edst_Month:
                            Result = "Interval Month";
                            break;
                    }
                    break;
                case edt_IntervalDS:
                    // Each name gives the leading unit and, for a range, the trailing unit encoded
                    // in the flag sum. For example, 240 is Day To Second.
                    switch (SubType)
                    {
                        case edst_Day:
                            Result = "Interval Day";
                            break;
                        case edst_Day_Hour:
                            Result = "Interval Day To Hour";
                            break;
                        case edst_Day_Minute:
                            Result = "Interval Day To Minute";
                            break;
                        case edst_Day_Second:
                            Result = "Interval Day To Second";
                            break;
                        case edst_Day_MSecond:
                            Result = "Interval Day To MSecond";
                            break;
                        case edst_Hour:
                            Result = "Interval Hour";
                            break;
                        case edst_Hour_Minute:
                            Result = "Interval Hour To Minute";
                            break;
                        case edst_Hour_Second:
                            Result = "Interval Hour To Second";
                            break;
                        case edst_Hour_MSecond:
                            Result = "Interval Hour To MSecond";
                            break;
                        case edst_Minute:
                            Result = "Interval Minute";
                            break;
                        case edst_Minute_Second:
                            Result = "Interval Minute To Second";
                            break;
                        case edst_Minute_MSecond:
                            Result = "Interval Minute To MSecond";
                            break;
                        case edst_Second:
                            Result = "Interval Second";
                            break;
                        case edst_Second_MSecond:
                            Result = "Interval Second To MSecond";
                            break;
                        case edst_MSecond:
                            Result = "Interval MSecond";
                            break;
                    }
                    break;
            }

            return Result;
        }

        //
        // This function is the same as DataTypeToString, except the
        // returned value is a valid SQL data type.
        //
        public static string DataTypeToSQLString(int DataType, int SubType, [Optional, DefaultParameterValue(0)] int Length, [Optional, DefaultParameterValue(0)] int Scale)
        {
            // An unmatched data type or subtype leaves the empty string, which is still passed
            // through UpperCaseString at the end.
            string Result = "";
            switch (DataType)
            {
                case edt_String:
                    switch (SubType)
                    {
                        case edst_Fixed:
                            // A Length of 0 means no length was given, so the bare name is used.
                            // For example, Length 10 builds "Char(10)" before the final
                            // upper-casing step.
                            if (Length != 0)
                                Result = "Char(" + edbstring.Units.edbstring.IntToString(Length) + ")";
                            else
                                Result = "Char";
                            break;
                        case edst_GUIDString:
                            // GUID ignores Length because its length is fixed.
                            Result = "GUID";
                            break;
                        // Any string subtype other than Fixed or GUIDString, including edst_Text,
                        // falls back to VarChar here. DataTypeToString would instead return
                        // "Unknown".
                        default:
                            if (Length != 0)
                                Result = "VarChar(" + edbstring.Units.edbstring.IntToString(Length) + ")";
                            else
                                Result = "VarChar";
                            break;
                    }
                    break;
                case edt_ByteArray:
                    switch (SubType)
                    {
                        case edst_Fixed:
                            if (Length != 0)
                                Result = "Byte(" + edbstring.Units.edbstring.IntToString(Length) + ")";
                            else
                                Result = "Byte";
                            break;
                        // Any byte array subtype other than Fixed is written as VarByte, with the
                        // same Length rule as Char.
                        default:
                            if (Length != 0)
                                Result = "VarByte(" + edbstring.Units.edbstring.IntToString(Length) + ")";
                            else
                                Result = "VarByte";
                            break;
                    }
                    break;
                case edt_ExtBlob:
                    switch (SubType)
                    {
                        // Every blob subtype except edst_Text maps to BLOB.
                        default:
                            Result = "BLOB";
                            break;
                        case edst_Text:
                            Result = "CLOB";
                            break;
                    }
                    break;
                case edt_Boolean:
                    Result = "Boolean";
                    break;
                case edt_Int16:
                    Result = "SmallInt";
                    break;
                case edt_Int32:
                    Result = "Integer";
                    break;
                case edt_Int64:
                    Result = "BigInt";
                    break;
                case edt_Float:
                    Result = "Float";
                    break;
                case edt_Decimal:
                    // Length is not used for decimals. A nonzero Scale builds "Decimal(0," plus
                    // the scale plus ")", so Scale 2 gives "Decimal(0,2)".
                    if(Scale != 0)
                        Result = "Decimal(0," + edbstring.Units.edbstring.IntToString(Scale) + ")";
                    else
                        Result = "Decimal";
                    break;
                case edt_Date:
                    Result = "Date";
                    break;
                case edt_Time:
                    Result = "Time";
                    break;
                case edt_DateTime:
                    Result = "Timestamp";
                    break;
                // Interval names use the same text as DataTypeToString. An unlisted subtype leaves
                // the result empty.
                case edt_IntervalYM:
                    switch (SubType)
                    {
                        case edst_Year:
                            Result = "Interval Year";
                            break;
                        case edst_Year_Month:
                            Result = "Interval Year To Month";
                            break;
                        case edst_Month:
                            Result = "Interval Month";
                            break;
                    }
                    break;
                case edt_IntervalDS:
                    switch (SubType)
                    {
                        case edst_Day:
                            Result = "Interval Day";
                            break;
                        case edst_Day_Hour:
                            Result = "Interval Day To Hour";
                            break;
                        case edst_Day_Minute:
                            Result = "Interval Day To Minute";
                            break;
                        case edst_Day_Second:
                            Result = "Interval Day To Second";
                            break;
                        case edst_Day_MSecond:
                            Result = "Interval Day To MSecond";
                            break;
                        case edst_Hour:
                            Result = "Interval Hour";
                            break;
                        case edst_Hour_Minute:
                            Result = "Interval Hour To Minute";
                            break;
                        case edst_Hour_Second:
                            Result = "Interval Hour To Second";
                            break;
                        case edst_Hour_MSecond:
                            Result = "Interval Hour To MSecond";
                            break;
                        case edst_Minute:
                            Result = "Interval Minute";
                            break;
                        case edst_Minute_Second:
                            Result = "Interval Minute To Second";
                            break;
                        case edst_Minute_MSecond:
                            Result = "Interval Minute To MSecond";
                            break;
                        case edst_Second:
                            Result = "Interval Second";
                            break;
                        case edst_Second_MSecond:
                            Result = "Interval Second To MSecond";
                            break;
                        case edst_MSecond:
                            Result = "Interval MSecond";
                            break;
                    }
                    break;
            }

            // Every path, including the empty result, passes through edbstring.UpperCaseString
            // before it is returned.
            Result = edbstring.Units.edbstring.UpperCaseString(Result);

            return Result;
        }

        //
        // This function is the same as DataTypeToSQLString, except
        // returned value does not reference base type.
        //
        public static string IntervalTypeToSQLString(int DataType, int SubType)
        {
            // Non-interval data types and unlisted subtypes give an empty string.
            string Result = "";
            switch (DataType)
            {
                // Only the unit part is produced, without the leading "Interval ". For example,
                // Year_Month gives "Year To Month".
                case edt_IntervalYM:
                    switch (SubType)
                    {
                        case edst_Year:
                            Result = "Year";
                            break;
                        case edst_Year_Month:
                            Result = "Year To Month";
                            break;
                        case edst_Month:
                            Result = "Month";
                            break;
                    }
                    break;
                // Day-second subtypes map through the same flag sums as in DataTypeToString. For
                // example, 56 gives "Minute To MSecond".
                case edt_IntervalDS:
                    switch (SubType)
                    {
                        case edst_Day:
                            Result = "Day";
                            break;
                        case edst_Day_Hour:
                            Result = "Day To Hour";
                            break;
                        case edst_Day_Minute:
                            Result = "Day To Minute";
                            break;
                        case edst_Day_Second:
                            Result = "Day To Second";
                            break;
                        case edst_Day_MSecond:
                            Result = "Day To MSecond";
                            break;
                        case edst_Hour:
                            Result = "Hour";
                            break;
                        case edst_Hour_Minute:
                            Result = "Hour To Minute";
                            break;
                        case edst_Hour_Second:
                            Result = "Hour To Second";
                            break;
                        case edst_Hour_MSecond:
                            Result = "Hour To MSecond";
                            break;
                        case edst_Minute:
                            Result = "Minute";
                            break;
                        case edst_Minute_Second:
                            Result = "Minute To Second";
                            break;
                        case edst_Minute_MSecond:
                            Result = "Minute To MSecond";
                            break;
                        case edst_Second:
                            Result = "Second";
                            break;
                        case edst_Second_MSecond:
                            Result = "Second To MSecond";
                            break;
                        case edst_MSecond:
                            Result = "MSecond";
                            break;
                    }
                    break;
            }

            // The same final UpperCaseString step as in DataTypeToSQLString.
            Result = edbstring.Units.edbstring.UpperCaseString(Result);

            return Result;
        }

        //
        // Converts the text passed to SQLString into its DataType
        // and SubType equivalent.
        //
        // If SQLString cannot be matched to a known type, DataType
        // and SubType will equal edt_Unknown and edst_Unknown.
        //
        public static void SQLStringToDataType([In] string SQLString, ref int DataType, ref int SubType)
        {
            // Both outputs are reset first, so a name that matches nothing leaves 0 and 0. The
            // caller's earlier values are always overwritten.
            DataType = edt_Unknown;
            SubType  = edst_Unknown;

            // Names are compared one at a time with edbstring.SameString, and the first match ends
            // the chain. Only bare type names are listed, with no length or scale part such as
            // "(10)".
            if (edbstring.Units.edbstring.SameString(SQLString, "Char"))
            {
                DataType = edt_String;
                SubType  = edst_Fixed;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "VarChar"))
            {
                DataType = edt_String;
                SubType  = edst_VarSized;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "GUID"))
            {
                DataType = edt_String;
                SubType  = edst_GUIDString;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Byte"))
            {
                DataType = edt_ByteArray;
                SubType  = edst_Fixed;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "VarByte"))
            {
                DataType = edt_ByteArray;
                SubType  = edst_VarSized;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "BLOB"))
            {
                DataType = edt_ExtBlob;
                SubType  = edst_VarSized;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "CLOB"))
            {
                DataType = edt_ExtBlob;
                SubType  = edst_Text;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Boolean"))
            {
                // Scalar types set only DataType. SubType stays at edst_Unknown, which has the
                // same value as edst_VarSized.
                DataType = edt_Boolean;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "SmallInt"))
            {
                DataType = edt_Int16;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Integer"))
            {
                DataType = edt_Int32;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "BigInt"))
            {
                DataType = edt_Int64;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Float"))
            {
                DataType = edt_Float;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Decimal"))
            {
                DataType = edt_Decimal;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Date"))
            {
                DataType = edt_Date;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Time"))
            {
                DataType = edt_Time;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Timestamp"))
            {
                DataType = edt_DateTime;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Year"))
            {
                // Interval names include the "Interval " prefix, matching DataTypeToString's text
                // rather than IntervalTypeToSQLString's. Each one sets the same flag value that
                // DataTypeToString reads back.
                DataType = edt_IntervalYM;
                SubType  = edst_Year;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Year To Month"))
            {
                DataType = edt_IntervalYM;
                SubType  = edst_Year_Month;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Month"))
            {
                DataType = edt_IntervalYM;
                SubType  = edst_Month;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Day"))
            {
                // The day-second names follow. Each one sets edt_IntervalDS and the flag sum for
                // its unit range, for example "Interval Day To Second" gives 240.
                DataType = edt_IntervalDS;
                SubType  = edst_Day;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Day To Hour"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Day_Hour;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Day To Minute"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Day_Minute;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Day To Second"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Day_Second;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Day To MSecond"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Day_MSecond;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Hour"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Hour;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Hour To Minute"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Hour_Minute;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Hour To Second"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Hour_Second;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Hour To MSecond"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Hour_MSecond;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Minute"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Minute;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Minute To Second"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Minute_Second;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Minute To MSecond"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Minute_MSecond;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Second"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Second;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval Second To MSecond"))
            {
                DataType = edt_IntervalDS;
                SubType  = edst_Second_MSecond;
            }
            else if (edbstring.Units.edbstring.SameString(SQLString, "Interval MSecond"))
            {
                DataType = edt_IntervalDS;
                // "Interval MSecond" is the last entry, setting the single MSecond flag 8. Text
                // that matched nothing above leaves the Unknown values set at the start.
                SubType  = edst_MSecond;
            }
        }
    }
}
