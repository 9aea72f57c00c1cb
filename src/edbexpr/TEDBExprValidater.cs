/*
 * Checks and types a parsed tree of SQL expressions, statements and routine bodies, rewrites parts
 * of it in place, and afterwards releases the catalog reads and database uses the tree holds.
 * Initialize attaches the compiled expression kept in FExpr, and every catalog lookup, name
 * binding and error report is forwarded to it. The validation methods work down through routines,
 * blocks, declarations and control statements, setting UpperToken parent links as they go. Names
 * are resolved by climbing outward through enclosing blocks and queries, and result types come
 * from the operator tables. Query methods move single-table conditions out of join and WHERE lists
 * into per-table lists, and Unlock later walks the same shapes to end what binding held.
 */
using System;
using Borland.Delphi;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi.Units;
using edbstring.Units;
using edbcommon.Units;
using edbexpr.Units;

namespace edbexpr
{
    [Borland.Delphi.TUnitName("edbexpr")]
    public partial class TEDBExprValidater
    {
        /// <summary>
        /// Data type codes. Several checks depend on their numeric order rather than on single
        /// values: dtSMALLINT..dtBIGINT (5 to 7) is tested as the integer range,
        /// dtSMALLINT..dtDECIMAL (5 to 9) as the numeric range, and CheckTypePromotion uses
        /// dtINTEGER..dtDECIMAL and dtBIGINT..dtDECIMAL as widening targets. The codes also serve
        /// as bit positions in the byte sets read by InByteSet, so renumbering them changes every
        /// range test and every set built from them.
        /// </summary>
        private const int dtNULL = 0;
        private const int dtSTRING = 1;
        private const int dtBYTES = 2;
        private const int dtBLOB = 3;
        private const int dtBOOLEAN = 4;
        private const int dtSMALLINT = 5;
        private const int dtINTEGER = 6;
        private const int dtBIGINT = 7;
        private const int dtFLOAT = 8;
        private const int dtDECIMAL = 9;
        private const int dtDATE = 10;
        private const int dtTIME = 11;
        private const int dtTIMESTAMP = 12;
        private const int dtYEARMONTH = 13;
        private const int dtDAYTIME = 14;

        /// <summary>
        /// Subtype codes. stVAR, stFIXED, stGUID and stCLOB qualify strings, bytes and BLOBs. The
        /// day-time interval subtypes are bit masks where each unit owns one bit (stMSECOND 8,
        /// stSECOND 16, stMINUTE 32, stHOUR 64, stDAY 128) and a range is the OR of its units, for
        /// example stHOURTOSECOND 112 = 64|32|16 and stDAYTOMSECOND 248 = 128|64|32|16|8.
        /// GetBinaryResultSubType depends on this when it ORs two interval subtypes. A subtype
        /// result of 0 equals stVAR.
        /// </summary>
        private const int stVAR = 0;
        private const int stFIXED = 130;
        private const int stGUID = 140;
        private const int stCLOB = 150;
        private const int stYEAR = 4;
        private const int stYEARTOMONTH = 6;
        private const int stMSECOND = 8;
        private const int stSECOND = 16;
        private const int stSECONDTOMSECOND = 24;
        private const int stMINUTE = 32;
        private const int stMINUTETOSECOND = 48;
        private const int stMINUTETOMSECOND = 56;
        private const int stHOUR = 64;
        private const int stHOURTOMINUTE = 96;
        private const int stHOURTOSECOND = 112;
        private const int stHOURTOMSECOND = 120;
        private const int stDAY = 128;
        private const int stDAYTOHOUR = 192;
        private const int stDAYTOMINUTE = 224;
        private const int stDAYTOSECOND = 240;
        private const int stDAYTOMSECOND = 248;

        /// <summary>
        /// Compiled expression under validation, set by Initialize. Catalog reads, name binding,
        /// column lookups, database use and every error message go through it, so it must be
        /// assigned before any other method here runs.
        /// </summary>
        internal TEDBCompiledExpr FExpr = null;
        internal int FRequiredDataType = 0;
        internal int FRequiredSubType = 0;
        internal bool FTransformBooleans = false;
        /// <summary>
        /// Operator stamped onto each dynamic parameter that SetDynamicParamSourceToken creates.
        /// Initialize sets it to toINPUT, and the ParamOperator setter can change it for parameters
        /// created afterwards.
        /// </summary>
        internal TEDBTokenOperator FParamOperator;
        /// <summary>
        /// Number used to name the next dynamic parameter. Initialize starts it at 1, and each
        /// created parameter takes the current value and then increments it, so the first two are
        /// named "Parameter1" and "Parameter2" whichever query they land in.
        /// </summary>
        internal int FParamNum = 0;

        /// <summary>
        /// Tests membership in a set stored as a bit array, where Value lives in byte Value
        /// &gt;&gt; 3 at bit Value &amp; 7. For stCLOB (150) that is byte 18, bit 6, so a subtype
        /// set must be at least 19 bytes long to hold it; stFIXED (130) is byte 16, bit 2.
        /// </summary>
        private static bool InByteSet(byte[] ByteSet, int Value)
        {
            // A null array, a negative value or a value past the end of the array counts as not a
            // member instead of failing, so callers may pass short or missing sets.
            return ByteSet != null && Value >= 0 && (Value >> 3) < ByteSet.Length && (ByteSet[Value >> 3] & (1 << (Value & 7))) != 0;
        }

        /// <summary>
        /// Builds a comma-separated list: the first item stands alone and later items follow ", ".
        /// Both list builders below later turn the last ", " into " or ".
        /// </summary>
        internal string AddLiteral([In] string ExistingLiteral, [In] string NewLiteral)
        {
            string result;
            if (string.IsNullOrEmpty(ExistingLiteral))
            {
                result = NewLiteral;
            }
            else
            {
                result = string.Concat(ExistingLiteral, ", ", NewLiteral);
            }
            return result;
        }

        /// <summary>
        /// Builds the readable type list used in "Expected ... but instead found ..." messages.
        /// Each data type present in ExpectedDataTypes contributes a name. For strings, bytes,
        /// BLOBs and both interval families the name also depends on which subtypes are in
        /// ExpectedSubTypes, so such a type with no matching subtype adds nothing. NumLiterals
        /// counts the names so that " or " is only inserted when there are two or more. Example:
        /// data types {dtINTEGER, dtBIGINT} give "Integer or BigInt expression".
        /// </summary>
        internal string GetTypeLiterals(byte[] ExpectedDataTypes, byte[] ExpectedSubTypes)
        {
            string result;
            int NumLiterals;
            result = "";
            NumLiterals = 0;
            // NULL is listed first when dtNULL (0) is in the set; the output order always follows
            // these if blocks, not the caller's order.
            if (InByteSet(ExpectedDataTypes, dtNULL))
            {
                result = AddLiteral(result, "NULL");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtSTRING))
            {
                // String names come in the fixed order Char, GUID, VarChar. One subtype set serves
                // every data type, so stVAR in it adds VarChar for strings, VarByte for bytes and
                // BLOB for BLOBs whenever those data types are also present.
                if (InByteSet(ExpectedSubTypes, stFIXED))
                {
                    result = AddLiteral(result, "Char");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stGUID))
                {
                    result = AddLiteral(result, "GUID");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stVAR))
                {
                    result = AddLiteral(result, "VarChar");
                    NumLiterals++;
                }
            }
            // Bytes only look at stFIXED and stVAR; a GUID subtype adds nothing for bytes.
            if (InByteSet(ExpectedDataTypes, dtBYTES))
            {
                if (InByteSet(ExpectedSubTypes, stFIXED))
                {
                    result = AddLiteral(result, "Byte");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stVAR))
                {
                    result = AddLiteral(result, "VarByte");
                    NumLiterals++;
                }
            }
            // For BLOBs, stCLOB reads "CLOB" and stVAR reads "BLOB".
            if (InByteSet(ExpectedDataTypes, dtBLOB))
            {
                if (InByteSet(ExpectedSubTypes, stCLOB))
                {
                    result = AddLiteral(result, "CLOB");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stVAR))
                {
                    result = AddLiteral(result, "BLOB");
                    NumLiterals++;
                }
            }
            if (InByteSet(ExpectedDataTypes, dtBOOLEAN))
            {
                result = AddLiteral(result, "Boolean");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtSMALLINT))
            {
                result = AddLiteral(result, "SmallInt");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtINTEGER))
            {
                result = AddLiteral(result, "Integer");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtBIGINT))
            {
                result = AddLiteral(result, "BigInt");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtFLOAT))
            {
                result = AddLiteral(result, "Float");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtDECIMAL))
            {
                result = AddLiteral(result, "Decimal");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtDATE))
            {
                result = AddLiteral(result, "Date");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtTIME))
            {
                result = AddLiteral(result, "Time");
                NumLiterals++;
            }
            if (InByteSet(ExpectedDataTypes, dtTIMESTAMP))
            {
                result = AddLiteral(result, "Timestamp");
                NumLiterals++;
            }
            // Year-month intervals are named only for stYEAR or stYEARTOMONTH; any other subtype
            // produces no text for this type.
            if (InByteSet(ExpectedDataTypes, dtYEARMONTH))
            {
                if (InByteSet(ExpectedSubTypes, stYEAR))
                {
                    result = AddLiteral(result, "Interval Year");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stYEARTOMONTH))
                {
                    result = AddLiteral(result, "Interval Year To Month");
                    NumLiterals++;
                }
            }
            // Day-time intervals add one name for every day, hour, minute, second and millisecond
            // range found in the subtype set, widest starting unit first.
            if (InByteSet(ExpectedDataTypes, dtDAYTIME))
            {
                if (InByteSet(ExpectedSubTypes, stDAY))
                {
                    result = AddLiteral(result, "Interval Day");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stDAYTOHOUR))
                {
                    result = AddLiteral(result, "Interval Day To Hour");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stDAYTOMINUTE))
                {
                    result = AddLiteral(result, "Interval Day To Minute");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stDAYTOSECOND))
                {
                    result = AddLiteral(result, "Interval Day To Second");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stDAYTOMSECOND))
                {
                    result = AddLiteral(result, "Interval Day To MSecond");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stHOUR))
                {
                    result = AddLiteral(result, "Interval Hour");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stHOURTOMINUTE))
                {
                    result = AddLiteral(result, "Interval Hour To Minute");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stHOURTOSECOND))
                {
                    result = AddLiteral(result, "Interval Hour To Second");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stHOURTOMSECOND))
                {
                    result = AddLiteral(result, "Interval Hour To MSecond");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stMINUTE))
                {
                    result = AddLiteral(result, "Interval Minute");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stMINUTETOSECOND))
                {
                    result = AddLiteral(result, "Interval Minute To Second");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stMINUTETOMSECOND))
                {
                    result = AddLiteral(result, "Interval Minute To MSecond");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stSECOND))
                {
                    result = AddLiteral(result, "Interval Second");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stSECONDTOMSECOND))
                {
                    result = AddLiteral(result, "Interval Second To MSecond");
                    NumLiterals++;
                }
                if (InByteSet(ExpectedSubTypes, stMSECOND))
                {
                    result = AddLiteral(result, "Interval MSecond");
                    NumLiterals++;
                }
            }
            // Replaces the last ", " with " or ". The slicing treats the returned position as
            // 1-based, with 0 meaning not found: for "Integer, BigInt" the comma is at position 8,
            // so the first 7 characters "Integer" are kept, " or " is inserted, and the text after
            // the comma and its space, "BigInt", completes "Integer or BigInt".
            int LastCommaPos = edbstring.Units.edbstring.RPos(",", result);
            if (NumLiterals > 1 && LastCommaPos > 0)
            {
                result = string.Concat(new string[] {
                result.Substring(0, LastCommaPos - 1),
                " ",
                "or",
                " ",
                result.Substring(LastCommaPos + 1)});
            }
            // The suffix is always appended, so an empty pair of sets yields " expression" with a
            // leading space.
            result = string.Concat(result, " ", "expression");
            return result;
        }

        /// <summary>
        /// Same list technique as GetTypeLiterals, for the token kinds set in a TEDBTokenTypeSet
        /// bit mask; ExpectedTokenTypes uses it. Each set flag adds one phrase in the order of the
        /// if blocks below, and no " expression" suffix is added.
        /// </summary>
        internal string GetTokenTypeLiterals(TEDBTokenTypeSet ExpectedTokenTypes)
        {
            string result;
            int NumLiterals;
            result = "";
            NumLiterals = 0;
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttUNARY) != 0)
            {
                result = AddLiteral(result, "unary operator");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttBINARY) != 0)
            {
                result = AddLiteral(result, "binary operator");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttEXTBINARY) != 0)
            {
                result = AddLiteral(result, "extended binary operator");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttFUNCREF) != 0)
            {
                result = AddLiteral(result, "function name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttTABLEREF) != 0)
            {
                result = AddLiteral(result, "table name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttCOLUMNREF) != 0)
            {
                result = AddLiteral(result, "column name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttLINKEDCOLUMNREF) != 0)
            {
                result = AddLiteral(result, "column name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttROWCOLUMNREF) != 0)
            {
                result = AddLiteral(result, "column name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttPARAMREF) != 0)
            {
                result = AddLiteral(result, "parameter name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttVARIABLEREF) != 0)
            {
                result = AddLiteral(result, "variable name");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttCONST) != 0)
            {
                result = AddLiteral(result, "constant value");
                NumLiterals++;
            }
            if ((ExpectedTokenTypes & TEDBTokenTypeSet.ttQUERY) != 0)
            {
                result = AddLiteral(result, "query");
                NumLiterals++;
            }
            // Example: ValidateTarget expects ttPARAMREF, ttROWCOLUMNREF and ttVARIABLEREF, which
            // build "column name, parameter name, variable name" in block order; the last comma
            // then becomes " or ", giving "column name, parameter name or variable name".
            int LastCommaPos = edbstring.Units.edbstring.RPos(",", result);
            if (NumLiterals > 1 && LastCommaPos > 0)
            {
                result = result.Substring(0, LastCommaPos - 1) + " or " + result.Substring(LastCommaPos + 1);
            }
            return result;
        }

        /// <summary>
        /// Result type of a unary operator: NOT always yields Boolean and NEGATE keeps the
        /// operand's type. Any other operator leaves the result at dtNULL.
        /// </summary>
        internal int GetUnaryResultDataType(TEDBTokenOperator Operator, int LeftDataType)
        {
            int result;
            result = dtNULL;
            if (Operator == TEDBTokenOperator.toNOT)
            {
                result = dtBOOLEAN;
            }
            else
            {
                if (Operator == TEDBTokenOperator.toNEGATE)
                {
                    result = LeftDataType;
                }
            }
            return result;
        }

        /// <summary>
        /// Result data type table for binary operators, keyed on the operator and then on the left
        /// and right operand types; subtypes only matter when a day-time interval meets a date or
        /// time. Every combination not listed leaves dtNULL. The table is not symmetric for every
        /// operator: subtraction accepts fewer right-hand types than addition, and for instance
        /// integer minus interval has no entry.
        /// </summary>
        internal int GetBinaryResultDataType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int RightDataType, int RightSubType)
        {
            int result;
            result = dtNULL;
            switch (Operator)
            {
                // Logical and comparison operators produce Boolean whatever the operand types;
                // operand compatibility is not decided here.
                case TEDBTokenOperator.toAND:
                case TEDBTokenOperator.toEQ:
                case TEDBTokenOperator.toGE:
                case TEDBTokenOperator.toGT:
                case TEDBTokenOperator.toLE:
                case TEDBTokenOperator.toLT:
                case TEDBTokenOperator.toNE:
                case TEDBTokenOperator.toOR:
                    {
                        result = dtBOOLEAN;
                        break;
                    }
                // Addition covers string and byte combinations, anything where a BLOB meets a
                // string, bytes or another BLOB, numeric widening, and date and time arithmetic
                // with intervals.
                case TEDBTokenOperator.toADD:
                    {
                        switch (LeftDataType)
                        {
                            case dtSTRING:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSTRING:
                                            result = dtSTRING;
                                            break;
                                        case dtBLOB:
                                            result = dtBLOB;
                                            break;
                                    }
                                    break;
                                }
                            case dtBYTES:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtBYTES:
                                            result = dtBYTES;
                                            break;
                                        case dtBLOB:
                                            result = dtBLOB;
                                            break;
                                    }
                                    break;
                                }
                            case dtBLOB:
                                {
                                    if (RightDataType == dtSTRING
                                    || RightDataType == dtBYTES
                                    || RightDataType == dtBLOB)
                                    {
                                        result = dtBLOB;
                                    }
                                    break;
                                }
                            // Integer addition widens to the larger type: INTEGER + SMALLINT stays
                            // INTEGER, INTEGER + BIGINT becomes BIGINT, and FLOAT or DECIMAL on
                            // the right wins. An integer plus an interval yields that interval
                            // type.
                            case dtINTEGER:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                    }
                                    break;
                                }
                            case dtBIGINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                    }
                                    break;
                                }
                            case dtSMALLINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                    }
                                    break;
                                }
                            // The range dtSMALLINT..dtDECIMAL (5 to 9) covers every numeric type
                            // including FLOAT and DECIMAL themselves, so FLOAT combined with any
                            // number stays FLOAT.
                            case dtFLOAT:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
                                    {
                                        result = dtFLOAT;
                                    }
                                    break;
                                }
                            // DECIMAL absorbs every integer type but yields to FLOAT: DECIMAL +
                            // FLOAT gives FLOAT.
                            case dtDECIMAL:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                    }
                                    break;
                                }
                            // A date plus a year-month interval stays a date. With a day-time
                            // interval the subtype decides: a pure stDAY interval keeps a date,
                            // while any interval with hours, minutes, seconds or milliseconds
                            // yields a timestamp. Example: date + an stDAYTOHOUR (192) interval
                            // gives dtTIMESTAMP.
                            case dtDATE:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtYEARMONTH:
                                            result = dtDATE;
                                            break;
                                        case dtDAYTIME:
                                            switch (RightSubType)
                                            {
                                                case stDAY:
                                                    result = dtDATE;
                                                    break;
                                                case stMSECOND:
                                                case stSECOND:
                                                case stSECONDTOMSECOND:
                                                case stMINUTE:
                                                case stMINUTETOSECOND:
                                                case stMINUTETOMSECOND:
                                                case stHOUR:
                                                case stHOURTOMINUTE:
                                                case stHOURTOSECOND:
                                                case stHOURTOMSECOND:
                                                case stDAYTOHOUR:
                                                case stDAYTOMINUTE:
                                                case stDAYTOSECOND:
                                                case stDAYTOMSECOND:
                                                    result = dtTIMESTAMP;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                }
                            // A time accepts only day-time intervals without a day part; stDAY and
                            // the stDAYTO... subtypes are absent, so time + a day interval stays
                            // dtNULL.
                            case dtTIME:
                                {
                                    if (RightDataType == dtDAYTIME)
                                    {
                                        switch (RightSubType)
                                        {
                                            case stMSECOND:
                                            case stSECOND:
                                            case stSECONDTOMSECOND:
                                            case stMINUTE:
                                            case stMINUTETOSECOND:
                                            case stMINUTETOMSECOND:
                                            case stHOUR:
                                            case stHOURTOMINUTE:
                                            case stHOURTOSECOND:
                                            case stHOURTOMSECOND:
                                                result = dtTIME;
                                                break;
                                        }
                                    }
                                    break;
                                }
                            // Timestamps accept both interval families on the right with no
                            // subtype restriction.
                            case dtTIMESTAMP:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = dtTIMESTAMP;
                                    }
                                    break;
                                }
                            // A year-month interval plus an integer or another year-month interval
                            // stays a year-month interval; plus a date it gives a date, and plus a
                            // time or timestamp it gives a timestamp.
                            case dtYEARMONTH:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDATE:
                                            result = dtDATE;
                                            break;
                                        case dtTIME:
                                        case dtTIMESTAMP:
                                            result = dtTIMESTAMP;
                                            break;
                                    }
                                    break;
                                }
                            // A day-time interval plus a date or time reads the interval's own
                            // subtype (LeftSubType) with the same rules as when the date or time
                            // is on the left: stDAY with a date stays a date, finer subtypes give
                            // a timestamp, and only day-free subtypes combine with a time.
                            case dtDAYTIME:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                        case dtDATE:
                                            switch (LeftSubType)
                                            {
                                                case stDAY:
                                                    result = dtDATE;
                                                    break;
                                                case stMSECOND:
                                                case stSECOND:
                                                case stSECONDTOMSECOND:
                                                case stMINUTE:
                                                case stMINUTETOSECOND:
                                                case stMINUTETOMSECOND:
                                                case stHOUR:
                                                case stHOURTOMINUTE:
                                                case stHOURTOSECOND:
                                                case stHOURTOMSECOND:
                                                case stDAYTOHOUR:
                                                case stDAYTOMINUTE:
                                                case stDAYTOSECOND:
                                                case stDAYTOMSECOND:
                                                    result = dtTIMESTAMP;
                                                    break;
                                            }
                                            break;
                                        case dtTIME:
                                            switch (LeftSubType)
                                            {
                                                case stMSECOND:
                                                case stSECOND:
                                                case stSECONDTOMSECOND:
                                                case stMINUTE:
                                                case stMINUTETOSECOND:
                                                case stMINUTETOMSECOND:
                                                case stHOUR:
                                                case stHOURTOMINUTE:
                                                case stHOURTOSECOND:
                                                case stHOURTOMSECOND:
                                                    result = dtTIME;
                                                    break;
                                            }
                                            break;
                                        case dtTIMESTAMP:
                                            result = dtTIMESTAMP;
                                            break;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Subtraction has no string, byte or BLOB cases, and unlike addition an integer on
                // the left never accepts an interval on the right.
                case TEDBTokenOperator.toSUB:
                    {
                        switch (LeftDataType)
                        {
                            case dtINTEGER:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                    }
                                    break;
                                }
                            case dtBIGINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                    }
                                    break;
                                }
                            case dtSMALLINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                    }
                                    break;
                                }
                            case dtFLOAT:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
                                    {
                                        result = dtFLOAT;
                                    }
                                    break;
                                }
                            case dtDECIMAL:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                    }
                                    break;
                                }
                            // Date minus date gives a day-time interval (whose subtype, stDAY,
                            // comes from GetBinaryResultSubType). Date minus a year-month interval
                            // or a pure stDAY interval stays a date; date minus a finer day-time
                            // interval has no entry.
                            case dtDATE:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtDATE:
                                            result = dtDAYTIME;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtDATE;
                                            break;
                                        case dtDAYTIME:
                                            if (RightSubType == stDAY)
                                            {
                                                result = dtDATE;
                                            }
                                            break;
                                    }
                                    break;
                                }
                            // Time minus time gives a day-time interval (subtype stHOURTOMSECOND);
                            // time minus a day-free day-time interval stays a time.
                            case dtTIME:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtTIME:
                                            result = dtDAYTIME;
                                            break;
                                        case dtDAYTIME:
                                            switch (RightSubType)
                                            {
                                                case stMSECOND:
                                                case stSECOND:
                                                case stSECONDTOMSECOND:
                                                case stMINUTE:
                                                case stMINUTETOSECOND:
                                                case stMINUTETOMSECOND:
                                                case stHOUR:
                                                case stHOURTOMINUTE:
                                                case stHOURTOSECOND:
                                                case stHOURTOMSECOND:
                                                    result = dtTIME;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                }
                            // Timestamp minus timestamp or date gives a day-time interval;
                            // timestamp minus either interval family stays a timestamp.
                            case dtTIMESTAMP:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtTIMESTAMP:
                                        case dtDATE:
                                            result = dtDAYTIME;
                                            break;
                                        case dtYEARMONTH:
                                        case dtDAYTIME:
                                            result = dtTIMESTAMP;
                                            break;
                                    }
                                    break;
                                }
                            // Intervals subtract integer types (codes 5 to 7) or an interval of
                            // the same family and keep their type.
                            case dtYEARMONTH:
                                {
                                    if ((RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT) || RightDataType == dtYEARMONTH)
                                    {
                                        result = dtYEARMONTH;
                                    }
                                    break;
                                }
                            case dtDAYTIME:
                                {
                                    if ((RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT) || RightDataType == dtDAYTIME)
                                    {
                                        result = dtDAYTIME;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Multiplication: SMALLINT and INTEGER share one table, widening as in addition,
                // and an integer times an interval yields the interval type. No date, time,
                // string, byte or BLOB operands are accepted.
                case TEDBTokenOperator.toMUL:
                    {
                        switch (LeftDataType)
                        {
                            case dtINTEGER:
                            case dtSMALLINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                    }
                                    break;
                                }
                            case dtBIGINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtYEARMONTH:
                                            result = dtYEARMONTH;
                                            break;
                                        case dtDAYTIME:
                                            result = dtDAYTIME;
                                            break;
                                    }
                                    break;
                                }
                            case dtFLOAT:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
                                    {
                                        result = dtFLOAT;
                                    }
                                    break;
                                }
                            case dtDECIMAL:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                    }
                                    break;
                                }
                            // Intervals may be scaled only by integer types (5 to 7); an interval
                            // times FLOAT or DECIMAL has no entry.
                            case dtYEARMONTH:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtYEARMONTH;
                                    }
                                    break;
                                }
                            case dtDAYTIME:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtDAYTIME;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Division of two integer types yields FLOAT, not an integer: INTEGER / SMALLINT
                // gives dtFLOAT, while an integer divided by DECIMAL yields DECIMAL. Intervals may
                // only be divided by integer types, and no case accepts an interval on the right.
                case TEDBTokenOperator.toDIV:
                    {
                        switch (LeftDataType)
                        {
                            case dtINTEGER:
                            case dtSMALLINT:
                            case dtBIGINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                    }
                                    break;
                                }
                            case dtFLOAT:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtDECIMAL)
                                    {
                                        result = dtFLOAT;
                                    }
                                    break;
                                }
                            case dtDECIMAL:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                        case dtBIGINT:
                                        case dtDECIMAL:
                                            result = dtDECIMAL;
                                            break;
                                        case dtFLOAT:
                                            result = dtFLOAT;
                                            break;
                                    }
                                    break;
                                }
                            case dtYEARMONTH:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtYEARMONTH;
                                    }
                                    break;
                                }
                            case dtDAYTIME:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtDAYTIME;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Modulo accepts only integer types and intervals on the left and integer types on
                // the right; FLOAT and DECIMAL get no entry. SMALLINT mod SMALLINT yields INTEGER.
                case TEDBTokenOperator.toMOD:
                    {
                        switch (LeftDataType)
                        {
                            case dtINTEGER:
                            case dtSMALLINT:
                                {
                                    switch (RightDataType)
                                    {
                                        case dtSMALLINT:
                                        case dtINTEGER:
                                            result = dtINTEGER;
                                            break;
                                        case dtBIGINT:
                                            result = dtBIGINT;
                                            break;
                                    }
                                    break;
                                }
                            case dtBIGINT:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtBIGINT;
                                    }
                                    break;
                                }
                            case dtYEARMONTH:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtYEARMONTH;
                                    }
                                    break;
                                }
                            case dtDAYTIME:
                                {
                                    if (RightDataType >= dtSMALLINT && RightDataType <= dtBIGINT)
                                    {
                                        result = dtDAYTIME;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// NEGATE keeps the operand's subtype; NOT and any other operator give 0.
        /// </summary>
        internal int GetUnaryResultSubType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType)
        {
            int result;
            result = 0;
            if (Operator == TEDBTokenOperator.toNOT)
            {
                result = 0;
            }
            else
            {
                if (Operator == TEDBTokenOperator.toNEGATE)
                {
                    result = LeftSubType;
                }
            }
            return result;
        }

        /// <summary>
        /// Result subtype for binary operators, the companion of GetBinaryResultDataType and only
        /// meaningful for the data types that table produces. Comparisons, logical operators and
        /// every pair not listed give 0.
        /// </summary>
        internal int GetBinaryResultSubType(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int RightDataType, int RightSubType)
        {
            int result;
            result = 0;
            switch (Operator)
            {
                case TEDBTokenOperator.toAND:
                case TEDBTokenOperator.toEQ:
                case TEDBTokenOperator.toGE:
                case TEDBTokenOperator.toGT:
                case TEDBTokenOperator.toLE:
                case TEDBTokenOperator.toLT:
                case TEDBTokenOperator.toNE:
                case TEDBTokenOperator.toOR:
                    {
                        result = 0;
                        break;
                    }
                case TEDBTokenOperator.toADD:
                    {
                        switch (LeftDataType)
                        {
                            // For strings and bytes without a BLOB, the subtypes are AND-ed so a
                            // variable-length side wins: stFIXED & stFIXED = 130 stays fixed,
                            // while stFIXED & stVAR = 130 & 0 = 0 = stVAR. With a BLOB on the
                            // right the BLOB's subtype is taken, so string + CLOB keeps stCLOB.
                            case dtSTRING:
                                {
                                    if (RightDataType == dtBLOB)
                                    {
                                        result = RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType & RightSubType;
                                    }
                                    break;
                                }
                            case dtBYTES:
                                {
                                    if (RightDataType == dtBLOB)
                                    {
                                        result = RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType & RightSubType;
                                    }
                                    break;
                                }
                            // A BLOB on the left keeps its own subtype whatever is on the right.
                            case dtBLOB:
                                {
                                    result = LeftSubType;
                                    break;
                                }
                            // An integer combined with an interval takes the interval's subtype,
                            // so an integer plus an stHOUR interval stays stHOUR; an integer with
                            // anything else keeps the left subtype.
                            case dtSMALLINT:
                            case dtINTEGER:
                            case dtBIGINT:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType;
                                    }
                                    break;
                                }
                            // Two intervals merge their unit bits: stDAY | stHOUR = 128 | 64 = 192
                            // = stDAYTOHOUR, and stHOURTOMINUTE | stSECOND = 96 | 16 = 112 =
                            // stHOURTOSECOND. An interval with a non-interval keeps its own
                            // subtype.
                            case dtYEARMONTH:
                            case dtDAYTIME:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = LeftSubType | RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case TEDBTokenOperator.toSUB:
                    {
                        switch (LeftDataType)
                        {
                            // Differences of points in time get fixed subtypes: date − date is
                            // stDAY, time − time is stHOURTOMSECOND, and timestamp − date or
                            // timestamp is stDAYTOMSECOND, matching the dtDAYTIME results in the
                            // data type table. Other subtractions with a date, time or timestamp
                            // on the left give 0.
                            case dtDATE:
                                {
                                    if (RightDataType == dtDATE)
                                    {
                                        result = stDAY;
                                    }
                                    break;
                                }
                            case dtTIME:
                                {
                                    if (RightDataType == dtTIME)
                                    {
                                        result = stHOURTOMSECOND;
                                    }
                                    break;
                                }
                            case dtTIMESTAMP:
                                {
                                    if (RightDataType == dtDATE
                                    || RightDataType == dtTIMESTAMP)
                                    {
                                        result = stDAYTOMSECOND;
                                    }
                                    break;
                                }
                            case dtYEARMONTH:
                            case dtDAYTIME:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = LeftSubType | RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Multiplication takes the interval's subtype when one operand is an interval and
                // ORs the bits when both are.
                case TEDBTokenOperator.toMUL:
                    {
                        switch (LeftDataType)
                        {
                            case dtINTEGER:
                            case dtSMALLINT:
                            case dtBIGINT:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType;
                                    }
                                    break;
                                }
                            case dtYEARMONTH:
                            case dtDAYTIME:
                                {
                                    if (RightDataType == dtYEARMONTH
                                    || RightDataType == dtDAYTIME)
                                    {
                                        result = LeftSubType | RightSubType;
                                    }
                                    else
                                    {
                                        result = LeftSubType;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Division and modulo produce a subtype only when the left operand is an interval;
                // a plain numeric result gets 0.
                case TEDBTokenOperator.toDIV:
                case TEDBTokenOperator.toMOD:
                    {
                        if (LeftDataType == dtYEARMONTH
                        || LeftDataType == dtDAYTIME)
                        {
                            if (RightDataType == dtYEARMONTH
                            || RightDataType == dtDAYTIME)
                            {
                                result = LeftSubType | RightSubType;
                            }
                            else
                            {
                                result = LeftSubType;
                            }
                        }
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Collation of a binary result: only addition with a string, or a CLOB, on the left passes
        /// on the left operand's collation. Every other operator or left type gives 0, and the
        /// right operand's collation is never read.
        /// </summary>
        internal int GetBinaryResultCollation(TEDBTokenOperator Operator, int LeftDataType, int LeftSubType, int LeftCollation, int RightDataType, int RightSubType, int RightCollation)
        {
            int result;
            result = 0;
            if (Operator == TEDBTokenOperator.toADD)
            {
                switch (LeftDataType)
                {
                    case dtSTRING:
                        {
                            result = LeftCollation;
                            break;
                        }
                    case dtBLOB:
                        {
                            if (LeftSubType == stCLOB)
                            {
                                result = LeftCollation;
                            }
                            break;
                        }
                }
            }
            return result;
        }

        // TEDBExprValidater.ValidateMultipleExpressions
        internal void ValidateMultipleExpressions(int ArgumentOffset, TEDBExprToken Token)
        {
            // Gives a list of alternative result expressions a single type. Arguments from
            // ArgumentOffset onward are scanned for the first that is neither a NULL constant nor
            // a dynamic parameter, and that argument's type seeds the result. Dynamic parameters
            // then take the seed's type, adjacent arguments are checked pairwise, and the result
            // is widened by each argument in turn. Example: arguments SMALLINT, INTEGER, DECIMAL
            // start the result as SMALLINT, which CheckTypePromotion raises to INTEGER and then to
            // DECIMAL.
            int I;
            TEDBExprToken SearchToken = null;
            for (I = ArgumentOffset; I <= (Token.NumArguments - 1); I++)
            {
                if (!Token.ArgumentTokens[I].NullConstant && Token.ArgumentTokens[I].TokenType != TEDBTokenType.ttDYNPARAMREF)
                {
                    SearchToken = Token.ArgumentTokens[I];
                    break;
                }
            }
            // When every argument is a NULL constant or a dynamic parameter there is nothing to
            // infer from: each dynamic parameter is reported first, then an error is reported at
            // the first argument of the range.
            if (SearchToken == null)
            {
                for (I = ArgumentOffset; I <= (Token.NumArguments - 1); I++)
                {
                    if (Token.ArgumentTokens[I].TokenType == TEDBTokenType.ttDYNPARAMREF)
                    {
                        InvalidToken(Token.ArgumentTokens[I], "dynamic parameter type cannot be inferred");
                    }
                }
                InvalidToken(Token.ArgumentTokens[ArgumentOffset], "at least one of the result expressions must be non-NULL");
            }
            for (I = ArgumentOffset; I <= (Token.NumArguments - 1); I++)
            {
                // A dynamic parameter's type is written onto the declaration it is bound to (its
                // SourceToken) and then copied back onto the reference, so both carry the inferred
                // type.
                if (Token.ArgumentTokens[I].TokenType == TEDBTokenType.ttDYNPARAMREF)
                {
                    Token.ArgumentTokens[I].SourceToken.AssignType(SearchToken);
                    AssignSourceType(Token.ArgumentTokens[I]);
                }
            }
            // Each argument is checked against its predecessor; for arguments 0, 1 and 2 the pairs
            // are (1, 0) and (2, 1), and the bound stops one short so I + 1 stays in range.
            for (I = ArgumentOffset; I <= ((Token.NumArguments - 1) - 1); I++)
            {
                CheckArgumentTypes(Token.ArgumentTokens[I + 1], Token.ArgumentTokens[I]);
            }
            // The result starts from the seed's type; the loop below then widens it against every
            // argument, the seed included.
            Token.AssignType(SearchToken);
            for (I = ArgumentOffset; I <= (Token.NumArguments - 1); I++)
            {
                CheckTypePromotion(Token, Token.ArgumentTokens[I]);
            }
        }

        // TEDBExprValidater.CheckTypePromotion
        internal void CheckTypePromotion(TEDBExprToken Token, TEDBExprToken CompareToken)
        {
            // Widens Token's type in place so that it can hold CompareToken's value; nothing here
            // moves a type downward. Fixed strings and GUIDs become VarChar when compared with a
            // VarChar, lengths grow to the larger of the two, and a CLOB takes over a string. For
            // numbers the ladder is SMALLINT, INTEGER, BIGINT, then FLOAT or DECIMAL, with DECIMAL
            // giving way to FLOAT and otherwise keeping the larger scale. FLOAT and all other data
            // types are left as they are.
            switch (Token.DataType)
            {
                case dtSTRING:
                    switch (CompareToken.DataType)
                    {
                        case dtSTRING:
                            if (Token.SubType == stFIXED || Token.SubType == stGUID)
                            {
                                if (CompareToken.SubType == stVAR)
                                {
                                    Token.DataType = CompareToken.DataType;
                                    Token.SubType = CompareToken.SubType;
                                }
                            }
                            // Length grows even when the subtypes differ, so CHAR(10) against
                            // VARCHAR(20) ends as VarChar with length 20.
                            if (CompareToken.Length > Token.Length)
                            {
                                Token.Length = CompareToken.Length;
                            }
                            break;
                        case dtBLOB:
                            if (CompareToken.SubType == stCLOB)
                            {
                                Token.AssignType(CompareToken);
                            }
                            break;
                    }
                    break;
                case dtBYTES:
                    switch (CompareToken.DataType)
                    {
                        case dtBYTES:
                            if (Token.SubType == stFIXED && CompareToken.SubType == stVAR)
                            {
                                Token.DataType = CompareToken.DataType;
                                Token.SubType = CompareToken.SubType;
                            }
                            if (CompareToken.Length > Token.Length)
                            {
                                Token.Length = CompareToken.Length;
                            }
                            break;
                        // Unlike strings, bytes are taken over by any BLOB subtype, not only CLOB.
                        case dtBLOB:
                            Token.AssignType(CompareToken);
                            break;
                    }
                    break;
                case dtSMALLINT:
                    // SMALLINT is replaced by INTEGER, BIGINT, FLOAT or DECIMAL (codes 6 to 9);
                    // INTEGER by codes 7 to 9; BIGINT by codes 8 and 9.
                    if (CompareToken.DataType >= dtINTEGER && CompareToken.DataType <= dtDECIMAL)
                    {
                        Token.AssignType(CompareToken);
                    }
                    break;
                case dtINTEGER:
                    if (CompareToken.DataType >= dtBIGINT && CompareToken.DataType <= dtDECIMAL)
                    {
                        Token.AssignType(CompareToken);
                    }
                    break;
                case dtBIGINT:
                    if (CompareToken.DataType >= dtFLOAT && CompareToken.DataType <= dtDECIMAL)
                    {
                        Token.AssignType(CompareToken);
                    }
                    break;
                // DECIMAL meeting anything but FLOAT keeps its type and takes the larger scale:
                // DECIMAL scale 2 against DECIMAL scale 4 becomes scale 4. A CompareToken of any
                // other type is read for its Scale here as well.
                case dtDECIMAL:
                    if (CompareToken.DataType == dtFLOAT)
                    {
                        Token.AssignType(CompareToken);
                    }
                    else
                    {
                        if (CompareToken.Scale > Token.Scale)
                        {
                            Token.Scale = CompareToken.Scale;
                        }
                    }
                    break;
            }
        }

        // TEDBExprValidater.TransformBooleanExpr
        internal void TransformBooleanExpr(TEDBExprToken Token)
        {
            // Rewrites a Boolean or integer-typed token in place into the comparison "token =
            // TRUE". A token with a parent is only rewritten when that parent is AND, NOT or OR;
            // under any other parent it is left alone. The original contents move into a new token
            // that becomes the left operand, so Token itself keeps its place in the tree and its
            // parent's link stays valid. The right operand is a new Boolean constant "TRUE".
            TEDBExprToken TransToken;
            switch (Token.DataType)
            {
                case dtBOOLEAN:
                case dtSMALLINT:
                case dtINTEGER:
                case dtBIGINT:
                    if (Token.UpperToken != null)
                    {
                        switch (Token.UpperToken.TokenOperator)
                        {
                            case TEDBTokenOperator.toAND:
                            case TEDBTokenOperator.toNOT:
                            case TEDBTokenOperator.toOR:
                                break;
                            default:
                                return;
                        }
                    }
                    TransToken = new TEDBExprToken();
                    TransToken.Assign(Token);
                    Token.TokenType = TEDBTokenType.ttBINARY;
                    Token.TokenOperator = TEDBTokenOperator.toEQ;
                    Token.DataType = dtBOOLEAN;
                    Token.LeftToken = TransToken;
                    // The copy on the left keeps the original arguments; the comparison node drops
                    // its count so it is read as a plain binary node with only left and right
                    // operands.
                    Token.NumArguments = 0;
                    TransToken = new TEDBExprToken();
                    TransToken.TokenType = TEDBTokenType.ttCONST;
                    TransToken.DataType = dtBOOLEAN;
                    TransToken.TokenConstant = "TRUE";
                    Token.RightToken = TransToken;
                    break;
            }
        }

        // TEDBExprValidater.CheckTokenType
        internal void CheckTokenType(TEDBExprToken Token, TEDBTokenTypeSet Expected)
        {
            // The token's type ordinal is used as a bit index into the 64-bit Expected mask.
            // Ordinals of 64 or more are rejected before shifting, because C# masks a ulong shift
            // count to its low six bits and 1ul << 64 would equal 1, matching the first flag.
            int TypeBit = (int)Token.TokenType;
            if (TypeBit >= 64 || ((ulong)Expected & (1ul << TypeBit)) == 0ul)
            {
                ExpectedTokenTypes(Token, Expected);
            }
        }

        // TEDBExprValidater.CheckNullConstantTokenType
        internal void CheckNullConstantTokenType(TEDBExprToken Token)
        {
            // Used by ValidateSelectColumn; a select expression that is a bare NULL constant is
            // reported.
            if (Token.NullConstant)
            {
                InvalidToken(Token, "a constant NULL value is not allowed as a SELECT expression");
            }
        }

        // TEDBExprValidater.UnlockNextToken
        internal void UnlockNextToken(TEDBExprToken Token)
        {
            // Walks an expression tree after validation and releases what binding held: UDF
            // function references end their catalog read, and subqueries are handed to
            // UnlockQuery. Binary, extended binary, function and unary nodes are recursed into,
            // while constants and references have nothing to release. A null token is ignored, so
            // optional operands need no check by the caller.
            if (Token != null)
            {
                int I;
                switch (Token.TokenType)
                {
                    case TEDBTokenType.ttBINARY:
                        UnlockNextToken(Token.LeftToken);
                        UnlockNextToken(Token.RightToken);
                        break;
                    case TEDBTokenType.ttEXTBINARY:
                        for (I = 0; I <= (Token.NumArguments - 1); I++)
                        {
                            UnlockNextToken(Token.ArgumentTokens[I]);
                        }
                        break;
                    case TEDBTokenType.ttFUNCREF:
                        for (I = 0; I <= (Token.NumArguments - 1); I++)
                        {
                            UnlockNextToken(Token.ArgumentTokens[I]);
                        }
                        if (Token.TokenOperator == TEDBTokenOperator.toUDF)
                        {
                            EndReadTokenCatalog(Token);
                        }
                        break;
                    case TEDBTokenType.ttQUERY:
                        UnlockQuery(Token);
                        break;
                    case TEDBTokenType.ttUNARY:
                        UnlockNextToken(Token.LeftToken);
                        break;
                }
            }
        }

        // TEDBExprValidater.ValidateDataType
        internal void ValidateDataType(TEDBExprToken Token)
        {
            // Validates a type specification token and fills in its attributes from its argument
            // tokens. For strings other than GUID and for bytes, argument 0 is an optional integer
            // length, and GUIDs always get length 38. For strings and CLOBs argument 1 is an
            // optional collation; for DECIMAL argument 1 is the scale. Types with no attributes
            // pass, and any other code is reported as an invalid data type.
            switch (Token.DataType)
            {
                case dtSTRING:
                    if (Token.SubType != stGUID)
                    {
                        if (Token.ArgumentTokens[0] != null)
                        {
                            CheckIntegerTypes(Token.ArgumentTokens[0]);
                            // The length is converted from the argument's constant text, after
                            // CheckIntegerTypes has checked that argument's type.
                            Token.Length = edbstring.Units.edbstring.StringToInt(Token.ArgumentTokens[0].TokenConstant);
                        }
                    }
                    else
                    {
                        Token.Length = 38;
                    }
                    if (Token.ArgumentTokens[1] != null)
                    {
                        // The collation argument is bound as a collation reference and its
                        // Collation is copied onto the type token.
                        BindReference(Token.ArgumentTokens[1], TEDBTokenType.ttCOLLATIONREF);
                        Token.Collation = Token.ArgumentTokens[1].Collation;
                    }
                    break;
                case dtBYTES:
                    if (Token.ArgumentTokens[0] != null)
                    {
                        CheckIntegerTypes(Token.ArgumentTokens[0]);
                        Token.Length = edbstring.Units.edbstring.StringToInt(Token.ArgumentTokens[0].TokenConstant);
                    }
                    break;
                case dtDECIMAL:
                    if (Token.ArgumentTokens[1] != null)
                    {
                        CheckIntegerTypes(Token.ArgumentTokens[1]);
                        Token.Scale = edbstring.Units.edbstring.StringToInt(Token.ArgumentTokens[1].TokenConstant);
                    }
                    break;
                case dtBLOB:
                    if (Token.SubType == stCLOB && Token.ArgumentTokens[1] != null)
                    {
                        BindReference(Token.ArgumentTokens[1], TEDBTokenType.ttCOLLATIONREF);
                        Token.Collation = Token.ArgumentTokens[1].Collation;
                    }
                    break;
                case dtBOOLEAN:
                case dtSMALLINT:
                case dtINTEGER:
                case dtBIGINT:
                case dtFLOAT:
                case dtDATE:
                case dtTIME:
                case dtTIMESTAMP:
                case dtYEARMONTH:
                case dtDAYTIME:
                    break;
                default:
                    InvalidToken(Token, "an invalid or unknown data type was specified");
                    break;
            }
        }

        // TEDBExprValidater.ExpectedTypes
        internal void ExpectedTypes([In()] TEDBExprToken Token, byte[] ExpectedDataTypes, byte[] ExpectedSubTypes)
        {
            // All three Expected... methods report the shape "Expected X but instead found Y" at
            // the offending token's line and column; X comes from the list builders above or the
            // caller, and Y is the token rendered by BuildLiteral.
            FExpr.ExpressionError(edbstring.Units.edbstring.FormatString("Expected %s but instead found %s", new string[]{GetTypeLiterals(ExpectedDataTypes, ExpectedSubTypes), edbexpr.Units.edbexpr.BuildLiteral(Token, "", false, false, false)}), Token.Line, Token.Col);
        }

        // TEDBExprValidater.ExpectedExpression
        internal void ExpectedExpression([In()] TEDBExprToken Token, [In()] string Expected)
        {
            // Here X is the caller's own wording instead of a built list.
            FExpr.ExpressionError(edbstring.Units.edbstring.FormatString("Expected %s but instead found %s", new string[]{Expected, edbexpr.Units.edbexpr.BuildLiteral(Token, "", false, false, false)}), Token.Line, Token.Col);
        }

        // TEDBExprValidater.ExpectedTokenTypes
        internal void ExpectedTokenTypes([In()] TEDBExprToken Token, TEDBTokenTypeSet Expected)
        {
            FExpr.ExpressionError(edbstring.Units.edbstring.FormatString("Expected %s but instead found %s", new string[]{GetTokenTypeLiterals(Expected), edbexpr.Units.edbexpr.BuildLiteral(Token, "", false, false, false)}), Token.Line, Token.Col);
        }

        // TEDBExprValidater.InvalidToken
        internal void InvalidToken(TEDBExprToken Token, [In()] string ErrorMsg)
        {
            // Errors are positioned at the leftmost token of the offending subtree and rendered
            // from that token, so a bad "a + b" is reported where "a" starts rather than at the
            // operator.
            TEDBExprToken LeftMostToken;
            LeftMostToken = edbexpr.Units.edbexpr.GetLeftMostToken(Token);
            FExpr.ExpressionError(edbstring.Units.edbstring.FormatString("Invalid expression %s found, %s", new string[]{edbexpr.Units.edbexpr.BuildLiteral(LeftMostToken, "", false, false, false), ErrorMsg}), LeftMostToken.Line, LeftMostToken.Col);
        }

        // TEDBExprValidater.CheckTypes
        internal void CheckTypes(TEDBExprToken Token, byte[] ValidDataTypes, byte[] ValidSubTypes)
        {
            // Both the data type and the subtype must be members of their sets, so a caller
            // accepting types with no meaningful subtype must still put the subtype value those
            // tokens carry into ValidSubTypes, or every such token fails.
            if (!InByteSet(ValidDataTypes, Token.DataType) || !InByteSet(ValidSubTypes, Token.SubType))
            {
                ExpectedTypes(Token, ValidDataTypes, ValidSubTypes);
            }
        }

        // TEDBExprValidater.SetColumnSourceToken
        internal void SetColumnSourceToken(TEDBExprToken ColumnToken)
        {
            // Binds a column reference to the table (projection) it comes from, searching the
            // nearest enclosing query first and then outer queries. Unqualified names are looked
            // up with ColumnExists in each table in projection order, and "*" binds to the first
            // table. Qualified names match a table's correlation name, or its table name when it
            // has none, with a final pass on table name alone. A qualified reference that stays
            // unresolved is reported; an unqualified one is left without a source for the caller
            // to handle.
            int I;
            TEDBExprToken ProjectionsToken;
            TEDBExprToken OverToken;
            TEDBExprToken PriorQueryToken;
            OverToken = edbexpr.Units.edbexpr.GetParentQueryToken(ColumnToken);
            if (OverToken != null)
            {
                do
                {
                    // Argument 4 of a query token holds its tables, the same slot ReduceJoins,
                    // ReduceWhere and UnlockQuery read.
                    ProjectionsToken = OverToken.ArgumentTokens[4];
                    if (string.IsNullOrEmpty(ColumnToken.SourceName))
                    {
                        if (ColumnToken.Name != "*")
                        {
                            for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                            {
                                if (ColumnExists(ProjectionsToken.ArgumentTokens[I], ColumnToken))
                                {
                                    ColumnToken.SourceToken = ProjectionsToken.ArgumentTokens[I];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            ColumnToken.SourceToken = ProjectionsToken.ArgumentTokens[0];
                        }
                    }
                    else
                    {
                        for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                        {
                            // Example: with "Orders O" the qualifier "O" matches here, while
                            // "Orders" does not because the table has a correlation name; the
                            // fallback loop below then matches "Orders" by table name.
                            if (!string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName) && edbstring.Units.edbstring.SameString(ProjectionsToken.ArgumentTokens[I].CorrelationName, ColumnToken.SourceName) || string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName) && edbstring.Units.edbstring.SameString(ProjectionsToken.ArgumentTokens[I].Name, ColumnToken.SourceName))
                            {
                                ColumnToken.SourceToken = ProjectionsToken.ArgumentTokens[I];
                                break;
                            }
                        }
                        if (ColumnToken.SourceToken == null)
                        {
                            for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                            {
                                if (edbstring.Units.edbstring.SameString(ProjectionsToken.ArgumentTokens[I].Name, ColumnToken.SourceName))
                                {
                                    ColumnToken.SourceToken = ProjectionsToken.ArgumentTokens[I];
                                    break;
                                }
                            }
                        }
                    }
                    // The walk stops at the outermost query or at a derived table. When it moves
                    // out to a parent query, the query just left is marked toCORRELATED as soon as
                    // the search passes it, before it is known whether the outer query has the
                    // column.
                    if (ColumnToken.SourceToken == null && OverToken.UpperToken != null && OverToken.UpperToken.TokenOperator != TEDBTokenOperator.toDERIVED)
                    {
                        PriorQueryToken = OverToken;
                        OverToken = edbexpr.Units.edbexpr.GetParentQueryToken(PriorQueryToken);
                        if (OverToken != null)
                        {
                            PriorQueryToken.TokenOperator = TEDBTokenOperator.toCORRELATED;
                        }
                    }
                    else
                    {
                        OverToken = null;
                    }
                } while (!(OverToken == null));
            }
            // Only qualified references are reported here, through the "column name" expectation
            // message.
            if (!string.IsNullOrEmpty(ColumnToken.SourceName) && ColumnToken.SourceToken == null)
            {
                ExpectedTokenTypes(ColumnToken, TEDBTokenTypeSet.ttCOLUMNREF);
            }
        }

        // TEDBExprValidater.SetDynamicParamSourceToken
        internal void SetDynamicParamSourceToken(TEDBExprToken ParamToken)
        {
            // Creates a declaration for a dynamic parameter reference and binds the reference to
            // it. The search climbs from the nearest enclosing query while that query has an
            // operator other than toNONE, its argument 1 has one, or it sits directly under a
            // derived table; the declaration lands in argument 0 of the first query that passes.
            // It gets the current FParamOperator, a Position equal to the list's earlier count,
            // and the name "Parameter" plus FParamNum. Example: with an empty list and FParamNum
            // 1, the new entry is "Parameter1" at position 0 and FParamNum becomes 2.
            TEDBExprToken ExprToken;
            TEDBExprToken ParamsToken;
            TEDBExprToken RoutineToken;
            RoutineToken = edbexpr.Units.edbexpr.GetParentQueryToken(ParamToken);
            while (RoutineToken != null && (RoutineToken.TokenOperator != TEDBTokenOperator.toNONE || RoutineToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toNONE || RoutineToken.UpperToken != null && RoutineToken.UpperToken.TokenOperator == TEDBTokenOperator.toDERIVED))
            {
                RoutineToken = edbexpr.Units.edbexpr.GetParentQueryToken(RoutineToken);
            }
            if (RoutineToken != null)
            {
                ParamsToken = RoutineToken.ArgumentTokens[0];
                ExprToken = new TEDBExprToken();
                ExprToken.TokenType = TEDBTokenType.ttDYNPARAM;
                ExprToken.TokenOperator = FParamOperator;
                ExprToken.Position = ParamsToken.NumArguments;
                ExprToken.Name = "Parameter" + edbstring.Units.edbstring.IntToString(FParamNum);
                ParamsToken.AddArgument(ExprToken);
                ParamToken.SourceToken = ExprToken;
                FParamNum++;
            }
            // If no query qualified, SourceToken is still unset and the parameter is reported as
            // missing.
            if (ParamToken.SourceToken == null)
            {
                InvalidToken(ParamToken, "the referenced dynamic parameter does not exist");
            }
        }

        // TEDBExprValidater.SetParamSourceToken
        internal void SetParamSourceToken(TEDBExprToken ParamToken, [DefaultParameterValue(false)] bool RaiseError)
        {
            // Binds a named parameter reference to the first parameter with the same name in
            // argument 0 of the nearest enclosing routine; nothing outside that routine is
            // searched. With RaiseError false, the default, an unknown name is left with
            // SourceToken null and nothing is reported.
            int I;
            TEDBExprToken ExprToken;
            TEDBExprToken RoutineToken;
            RoutineToken = edbexpr.Units.edbexpr.GetParentRoutineToken(ParamToken);
            if (RoutineToken != null)
            {
                ExprToken = RoutineToken.ArgumentTokens[0];
                for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                {
                    if (edbstring.Units.edbstring.SameString(ExprToken.ArgumentTokens[I].Name, ParamToken.Name))
                    {
                        ParamToken.SourceToken = ExprToken.ArgumentTokens[I];
                        break;
                    }
                }
            }
            if (RaiseError && ParamToken.SourceToken == null)
            {
                InvalidToken(ParamToken, "the referenced parameter does not exist");
            }
        }

        // TEDBExprValidater.SetVariableSourceToken
        internal void SetVariableSourceToken(TEDBExprToken VariableToken, [DefaultParameterValue(false)] bool RaiseError)
        {
            // Binds a variable reference by searching the declarations (argument 0) of the nearest
            // block, then each enclosing block in turn, so an inner declaration hides an outer one
            // of the same name. A miss is reported only when RaiseError is true.
            int I, J;
            TEDBExprToken DeclarationsToken;
            TEDBExprToken ExprToken;
            TEDBExprToken BlockToken;
            BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(VariableToken);
            if (BlockToken != null)
            {
                do
                {
                    DeclarationsToken = BlockToken.ArgumentTokens[0];
                    for (I = 0; I <= (DeclarationsToken.NumArguments - 1); I++)
                    {
                        // One declaration's argument 0 may list several names; only ttVARIABLE
                        // entries can match, and the first match ends both loops and the block
                        // walk.
                        ExprToken = DeclarationsToken.ArgumentTokens[I].ArgumentTokens[0];
                        for (J = 0; J <= (ExprToken.NumArguments - 1); J++)
                        {
                            if (ExprToken.ArgumentTokens[J].TokenType == TEDBTokenType.ttVARIABLE && edbstring.Units.edbstring.SameString(ExprToken.ArgumentTokens[J].Name, VariableToken.Name))
                            {
                                VariableToken.SourceToken = ExprToken.ArgumentTokens[J];
                                break;
                            }
                        }
                        if (VariableToken.SourceToken != null)
                        {
                            break;
                        }
                    }
                    if (VariableToken.SourceToken == null)
                    {
                        BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(BlockToken);
                    }
                    else
                    {
                        BlockToken = null;
                    }
                } while (!(BlockToken == null));
            }
            if (RaiseError && VariableToken.SourceToken == null)
            {
                InvalidToken(VariableToken, "the referenced variable does not exist");
            }
        }

        // TEDBExprValidater.AssignSourceType
        internal void AssignSourceType(TEDBExprToken Token)
        {
            Token.AssignType(Token.SourceToken);
        }

        // TEDBExprValidater.SetCursorSourceToken
        internal void SetCursorSourceToken(TEDBExprToken CursorToken)
        {
            // Binds a cursor reference by checking the first entry of each declaration in each
            // block, innermost block first; the cursor token is argument 0 of the declaration's
            // argument 0. Unlike variables, a missing cursor is always reported.
            int I;
            TEDBExprToken ExprToken;
            TEDBExprToken NextExprToken;
            TEDBExprToken BlockToken;
            BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(CursorToken);
            if (BlockToken != null)
            {
                do
                {
                    ExprToken = BlockToken.ArgumentTokens[0];
                    for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                    {
                        NextExprToken = ExprToken.ArgumentTokens[I].ArgumentTokens[0];
                        if (NextExprToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR && edbstring.Units.edbstring.SameString(NextExprToken.ArgumentTokens[0].Name, CursorToken.Name))
                        {
                            CursorToken.SourceToken = NextExprToken.ArgumentTokens[0];
                            break;
                        }
                    }
                    if (CursorToken.SourceToken == null)
                    {
                        BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(BlockToken);
                    }
                    else
                    {
                        BlockToken = null;
                    }
                } while (!(BlockToken == null));
            }
            if (CursorToken.SourceToken == null)
            {
                InvalidToken(CursorToken, "the referenced cursor does not exist");
            }
        }

        // TEDBExprValidater.SetStatementSourceToken
        internal void SetStatementSourceToken(TEDBExprToken StatementToken)
        {
            // Binds a statement reference. A statement can be declared in two ways, as argument 1
            // of a cursor declaration or as a ttSTATEMENT entry of a statement declaration, and
            // both are tried for each declaration. Blocks are searched innermost first, and a
            // missing statement is always reported.
            int I, J;
            TEDBExprToken ExprToken;
            TEDBExprToken NextExprToken;
            TEDBExprToken BlockToken;
            BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(StatementToken);
            if (BlockToken != null)
            {
                do
                {
                    ExprToken = BlockToken.ArgumentTokens[0];
                    for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                    {
                        NextExprToken = ExprToken.ArgumentTokens[I].ArgumentTokens[0];
                        // Statements attached to a cursor are checked first; a match ends the
                        // declaration loop at once.
                        if (NextExprToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR && edbstring.Units.edbstring.SameString(NextExprToken.ArgumentTokens[0].ArgumentTokens[1].Name, StatementToken.Name))
                        {
                            StatementToken.SourceToken = NextExprToken.ArgumentTokens[0].ArgumentTokens[1];
                            break;
                        }
                        for (J = 0; J <= (NextExprToken.NumArguments - 1); J++)
                        {
                            if (NextExprToken.ArgumentTokens[J].TokenType == TEDBTokenType.ttSTATEMENT && edbstring.Units.edbstring.SameString(NextExprToken.ArgumentTokens[J].Name, StatementToken.Name))
                            {
                                StatementToken.SourceToken = NextExprToken.ArgumentTokens[J];
                                break;
                            }
                        }
                        if (StatementToken.SourceToken != null)
                        {
                            break;
                        }
                    }
                    if (StatementToken.SourceToken == null)
                    {
                        BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(BlockToken);
                    }
                    else
                    {
                        BlockToken = null;
                    }
                } while (!(BlockToken == null));
            }
            if (StatementToken.SourceToken == null)
            {
                InvalidToken(StatementToken, "the referenced statement does not exist");
            }
        }

        // TEDBExprValidater.SetJumpSourceToken
        internal void SetJumpSourceToken(TEDBExprToken JumpToken)
        {
            // Binds ITERATE or LEAVE to its target while walking out through enclosing blocks. A
            // block marked toNAMED matches when the jump has no label or the same label; LEAVE
            // then targets that block, while ITERATE there is reported. Otherwise the block's
            // parent is checked, and a LOOP, REPEAT or WHILE that the jump names, or any such loop
            // for an unlabelled jump, becomes the target. Example: an unlabelled LEAVE inside a
            // named block inside a WHILE binds to the named block, because it is met first.
            TEDBExprToken ExprToken;
            TEDBExprToken BlockToken;
            bool LabelMatched;
            BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(JumpToken);
            if (BlockToken != null)
            {
                do
                {
                    LabelMatched = false;
                    if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED)
                    {
                        if (string.IsNullOrEmpty(JumpToken.Name) || edbstring.Units.edbstring.SameString(BlockToken.Name, JumpToken.Name))
                        {
                            if (JumpToken.TokenOperator == TEDBTokenOperator.toLEAVE)
                            {
                                JumpToken.SourceToken = BlockToken;
                            }
                            else
                            {
                                InvalidToken(JumpToken, "ITERATE not allowed in non-looping statement block");
                            }
                            LabelMatched = true;
                        }
                    }
                    if (!LabelMatched)
                    {
                        ExprToken = BlockToken.UpperToken;
                        switch (ExprToken.TokenOperator)
                        {
                            case TEDBTokenOperator.toLOOP:
                            case TEDBTokenOperator.toREPEAT:
                            case TEDBTokenOperator.toWHILE:
                                if (string.IsNullOrEmpty(JumpToken.Name) || edbstring.Units.edbstring.SameString(ExprToken.Name, JumpToken.Name))
                                {
                                    JumpToken.SourceToken = BlockToken.UpperToken;
                                }
                                break;
                        }
                    }
                    if (JumpToken.SourceToken == null)
                    {
                        BlockToken = edbexpr.Units.edbexpr.GetParentBlockToken(BlockToken);
                    }
                    else
                    {
                        BlockToken = null;
                    }
                } while (!(BlockToken == null));
            }
            // The error text depends on whether a label was given: a labelled jump reports a
            // missing label, an unlabelled one reports a jump outside any block.
            if (JumpToken.SourceToken == null)
            {
                if (!string.IsNullOrEmpty(JumpToken.Name))
                {
                    InvalidToken(JumpToken, "the referenced label does not exist");
                }
                else
                {
                    InvalidToken(JumpToken, "ITERATE or LEAVE not allowed outside of block");
                }
            }
        }

        // TEDBExprValidater.ReferencesMultipleTables
        internal bool ReferencesMultipleTables(TEDBExprToken Token)
        {
            // Reports whether an expression relates columns of two different tables of the same
            // query in a way other than a plain comparison. For a binary node a true result from
            // either side wins; otherwise every column on the left is paired with every column on
            // the right, and a pair from different tables of one query counts only when the
            // operator's ordinal lies outside toEQ..toLT and is not toNE, so "a.x + b.y" counts
            // while "a.x = b.y" does not. For extended binary operators and functions, columns of
            // argument 0 are paired with those of later arguments with no operator test.
            TEDBExprToken ColumnToken, SearchToken;
            int I;
            bool RefersToTable;
            RefersToTable = false;
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttBINARY:
                    if (ReferencesMultipleTables(Token.LeftToken) || ReferencesMultipleTables(Token.RightToken))
                    {
                        RefersToTable = true;
                    }
                    else
                    {
                        // The loops use GetColumnToken as an iterator: null starts it, passing the
                        // previous column continues it, and null ends it.
                        if (edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken))
                        {
                            ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.LeftToken, null);
                            while (ColumnToken != null)
                            {
                                SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.RightToken, null);
                                while (SearchToken != null)
                                {
                                    if (!object.Equals(ColumnToken.SourceToken, SearchToken.SourceToken) && (Token.TokenOperator < TEDBTokenOperator.toEQ || Token.TokenOperator > TEDBTokenOperator.toLT && Token.TokenOperator != TEDBTokenOperator.toNE))
                                    {
                                        if (object.Equals(edbexpr.Units.edbexpr.GetParentQueryToken(ColumnToken.SourceToken), edbexpr.Units.edbexpr.GetParentQueryToken(SearchToken.SourceToken)))
                                        {
                                            return true;
                                        }
                                    }
                                    SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.RightToken, SearchToken);
                                }
                                ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.LeftToken, ColumnToken);
                            }
                        }
                    }
                    break;
                case TEDBTokenType.ttEXTBINARY:
                case TEDBTokenType.ttFUNCREF:
                    if (Token.NumArguments > 0)
                    {
                        ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.ArgumentTokens[0], null);
                        while (ColumnToken != null)
                        {
                            for (I = 1; I <= (Token.NumArguments - 1); I++)
                            {
                                SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.ArgumentTokens[I], null);
                                while (SearchToken != null)
                                {
                                    if (!object.Equals(ColumnToken.SourceToken, SearchToken.SourceToken) && object.Equals(edbexpr.Units.edbexpr.GetParentQueryToken(ColumnToken.SourceToken), edbexpr.Units.edbexpr.GetParentQueryToken(SearchToken.SourceToken)))
                                    {
                                        return true;
                                    }
                                    SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.ArgumentTokens[I], SearchToken);
                                }
                            }
                            ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.ArgumentTokens[0], ColumnToken);
                        }
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    RefersToTable = ReferencesMultipleTables(Token.LeftToken);
                    break;
            }
            return RefersToTable;
        }

        // TEDBExprValidater.ContainsJoins
        internal bool ContainsJoins(TEDBExprToken Token)
        {
            // Reports whether an expression contains a join condition: a comparison (operator
            // ordinal in toEQ..toLT, or toNE) whose two sides hold columns from different tables
            // of the same query. AND and OR are searched on both sides and unary nodes through
            // their operand; other token kinds, functions included, never count. Example: "a.x =
            // b.y AND a.z > 1" is true because of its left side.
            TEDBExprToken SearchToken, ColumnToken;
            bool ContainsJoin;
            ContainsJoin = false;
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            if (ContainsJoins(Token.LeftToken) || ContainsJoins(Token.RightToken))
                            {
                                ContainsJoin = true;
                            }
                            break;
                        default:
                            if (Token.TokenOperator < TEDBTokenOperator.toEQ || Token.TokenOperator > TEDBTokenOperator.toLT && Token.TokenOperator != TEDBTokenOperator.toNE)
                            {
                                // A non-comparison operator leaves ContainsJoin false.
                                break;
                            }
                            if (edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken))
                            {
                                SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.LeftToken, null);
                                while (SearchToken != null)
                                {
                                    ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.RightToken, null);
                                    while (ColumnToken != null)
                                    {
                                        if (!object.Equals(SearchToken.SourceToken, ColumnToken.SourceToken) && object.Equals(edbexpr.Units.edbexpr.GetParentQueryToken(SearchToken.SourceToken), edbexpr.Units.edbexpr.GetParentQueryToken(ColumnToken.SourceToken)))
                                        {
                                            return true;
                                        }
                                        ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token.RightToken, ColumnToken);
                                    }
                                    SearchToken = edbexpr.Units.edbexpr.GetColumnToken(Token.LeftToken, SearchToken);
                                }
                            }
                            break;
                    }
                    break;
                case TEDBTokenType.ttUNARY:
                    ContainsJoin = ContainsJoins(Token.LeftToken);
                    break;
            }
            return ContainsJoin;
        }

        // TEDBExprValidater.CheckForDuplicateTableCorrelationName
        internal void CheckForDuplicateTableCorrelationName(TEDBExprToken QueryToken, TEDBExprToken TableToken)
        {
            // Reports a table whose name clashes with a table listed before it in the query; the
            // scan stops on reaching TableToken itself, so a clash is reported on the later table.
            // When both have correlation names, the two correlation names are compared, and each
            // table's name against the other's correlation name; when only one has a correlation
            // name it is compared with the other's table name; when neither has one the table
            // names are compared. Examples that clash: "Orders, Orders", "Orders O, Customers O",
            // "Customers, Orders Customers".
            int I;
            TEDBExprToken ProjectionsToken;
            ProjectionsToken = QueryToken.ArgumentTokens[4];
            for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
            {
                if (!object.Equals(ProjectionsToken.ArgumentTokens[I], TableToken))
                {
                    if (!string.IsNullOrEmpty(TableToken.CorrelationName) && !string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName))
                    {
                        if (edbstring.Units.edbstring.SameString(TableToken.CorrelationName, ProjectionsToken.ArgumentTokens[I].CorrelationName) || edbstring.Units.edbstring.SameString(TableToken.Name, ProjectionsToken.ArgumentTokens[I].CorrelationName) || edbstring.Units.edbstring.SameString(TableToken.CorrelationName, ProjectionsToken.ArgumentTokens[I].Name))
                        {
                            InvalidToken(TableToken, "duplicate table or table correlation name found");
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(TableToken.CorrelationName) && string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName))
                        {
                            if (edbstring.Units.edbstring.SameString(TableToken.CorrelationName, ProjectionsToken.ArgumentTokens[I].Name))
                            {
                                InvalidToken(TableToken, "duplicate table or table correlation name found");
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(TableToken.CorrelationName) && !string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName))
                            {
                                if (edbstring.Units.edbstring.SameString(TableToken.Name, ProjectionsToken.ArgumentTokens[I].CorrelationName))
                                {
                                    InvalidToken(TableToken, "duplicate table or table correlation name found");
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(TableToken.CorrelationName) && string.IsNullOrEmpty(ProjectionsToken.ArgumentTokens[I].CorrelationName) && edbstring.Units.edbstring.SameString(TableToken.Name, ProjectionsToken.ArgumentTokens[I].Name))
                                {
                                    InvalidToken(TableToken, "duplicate table or table correlation name found");
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (object.Equals(ProjectionsToken.ArgumentTokens[I], TableToken))
                    {
                        break;
                    }
                }
            }
        }

        // TEDBExprValidater.ReduceJoins
        internal void ReduceJoins(TEDBExprToken QueryToken)
        {
            // For every table of the query, runs ReduceJoin over each join in that table's join
            // list (argument 2).
            int I, J;
            TEDBExprToken ProjectionToken;
            TEDBExprToken TableToken0;
            TEDBExprToken JoinsToken0;
            ProjectionToken = QueryToken.ArgumentTokens[4];
            for (I = 0; I <= (ProjectionToken.NumArguments - 1); I++)
            {
                TableToken0 = ProjectionToken.ArgumentTokens[I];
                JoinsToken0 = TableToken0.ArgumentTokens[2];
                for (J = 0; J <= (JoinsToken0.NumArguments - 1); J++)
                {
                    ReduceJoin(QueryToken, TableToken0, JoinsToken0.ArgumentTokens[J]);
                }
            }
        }

        // TEDBExprValidater.ReduceJoin
        internal void ReduceJoin(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken)
        {
            int I;
            I = 0;
            while (I < JoinToken.NumArguments)
            {
                if (ReduceNextJoinToken(QueryToken, TableToken, JoinToken, JoinToken.ArgumentTokens[I], false))
                {
                    JoinToken.DeleteArgument(I);
                }
                else
                {
                    I++;
                }
            }
        }

        // TEDBExprValidater.ReduceNextJoinToken
        internal bool ReduceNextJoinToken(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken, TEDBExprToken Token, bool NoWhereExpressions)
        {
            // Tries to move a join condition, or parts of it, out of an INNER JOIN into argument 1
            // of the table whose column it uses, the same list ReduceWhere fills; it returns true
            // when the whole token left the join. Nothing moves for other join kinds or when
            // NoWhereExpressions is set. An OR moves whole only when it references a single table,
            // and its branches are never split, because under OR the recursion runs with
            // NoWhereExpressions set. An AND is split: a side that moved is dropped and the node
            // collapses to the side that stayed.
            bool LockJoinToken;
            TEDBExprToken ColumnToken, ExprToken, UpperToken, RightToken, LeftToken;
            bool ValidLeft, ValidRight;
            object FreeToken;
            LockJoinToken = false;
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttBINARY:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toAND:
                        case TEDBTokenOperator.toOR:
                            if (Token.TokenOperator != TEDBTokenOperator.toOR || !ReferencesMultipleTables(Token))
                            {
                                if (JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN && !NoWhereExpressions && !ReferencesMultipleTables(Token) && !ContainsJoins(Token.LeftToken) && !ContainsJoins(Token.RightToken))
                                {
                                    ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token, null);
                                    if (ColumnToken != null)
                                    {
                                        ExprToken = ColumnToken.SourceToken;
                                    }
                                    else
                                    {
                                        // A condition with no columns goes to the first table of
                                        // the query.
                                        ExprToken = QueryToken.ArgumentTokens[4].ArgumentTokens[0];
                                    }
                                    ExprToken.ArgumentTokens[1].AddArgument(Token);
                                    LockJoinToken = true;
                                }
                                else
                                {
                                    if (Token.TokenOperator == TEDBTokenOperator.toOR)
                                    {
                                        ValidLeft = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.LeftToken, true);
                                        ValidRight = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.RightToken, true);
                                    }
                                    else
                                    {
                                        ValidLeft = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.LeftToken, NoWhereExpressions);
                                        ValidRight = ReduceNextJoinToken(QueryToken, TableToken, JoinToken, Token.RightToken, NoWhereExpressions);
                                    }
                                    // Collapse: when only the left side moved, the node copies the
                                    // right child into itself with Assign, frees that child, and
                                    // puts back its own UpperToken saved beforehand. Example:
                                    // "(t1.a = 1) AND (t1.b = t2.c)" moves "t1.a = 1" to t1, and
                                    // the AND node becomes the join condition "t1.b = t2.c", which
                                    // stays in the join.
                                    if (ValidLeft && !ValidRight)
                                    {
                                        UpperToken = Token.UpperToken;
                                        RightToken = Token.RightToken;
                                        Token.Assign(RightToken);
                                        FreeToken = RightToken;
                                        edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                        Token.UpperToken = UpperToken;
                                        LockJoinToken = false;
                                    }
                                    else
                                    {
                                        if (ValidRight && !ValidLeft)
                                        {
                                            UpperToken = Token.UpperToken;
                                            LeftToken = Token.LeftToken;
                                            Token.Assign(LeftToken);
                                            FreeToken = LeftToken;
                                            edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                            Token.UpperToken = UpperToken;
                                            LockJoinToken = false;
                                        }
                                        else
                                        {
                                            // When both sides moved, the AND node itself is freed
                                            // and true is returned, so ReduceJoin removes it from
                                            // the list.
                                            if (ValidLeft && ValidRight)
                                            {
                                                FreeToken = Token;
                                                edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                                LockJoinToken = true;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            if (Token.TokenOperator < TEDBTokenOperator.toEQ || Token.TokenOperator > TEDBTokenOperator.toLT && Token.TokenOperator != TEDBTokenOperator.toNE)
                            {
                                break;
                            }
                            // Only comparisons with columns on exactly one side are candidates;
                            // when the columns sit only on the right, the comparison is passed to
                            // ReverseBinaryTokenOperator first.
                            if (edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && !edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken) || edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken) && !edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken))
                            {
                                if (!edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken))
                                {
                                    edbexpr.Units.edbexpr.ReverseBinaryTokenOperator(Token);
                                }
                                if (!ReferencesMultipleTables(Token) && JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN && !NoWhereExpressions)
                                {
                                    ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token, null);
                                    if (ColumnToken != null)
                                    {
                                        ExprToken = ColumnToken.SourceToken;
                                    }
                                    else
                                    {
                                        ExprToken = QueryToken.ArgumentTokens[4].ArgumentTokens[0];
                                    }
                                    ExprToken.ArgumentTokens[1].AddArgument(Token);
                                    LockJoinToken = true;
                                }
                            }
                            break;
                    }
                    break;
                case TEDBTokenType.ttEXTBINARY:
                    // Extended binary conditions move under the same rules as comparisons, without
                    // the one-sided-columns test.
                    if (!ReferencesMultipleTables(Token) && JoinToken.TokenOperator == TEDBTokenOperator.toINNERJOIN && !NoWhereExpressions)
                    {
                        ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token, null);
                        if (ColumnToken != null)
                        {
                            ExprToken = ColumnToken.SourceToken;
                        }
                        else
                        {
                            ExprToken = QueryToken.ArgumentTokens[4].ArgumentTokens[0];
                        }
                        ExprToken.ArgumentTokens[1].AddArgument(Token);
                        LockJoinToken = true;
                    }
                    break;
            }
            return LockJoinToken;
        }

        // TEDBExprValidater.ReduceWhere
        internal void ReduceWhere(TEDBExprToken QueryToken)
        {
            // Moves WHERE conditions (argument 5 of the query) into per-table lists, removing each
            // one ReduceNextWhereToken reports as moved; as in ReduceJoin, the index only advances
            // past conditions that stay.
            int I;
            TEDBExprToken WhereToken = QueryToken.ArgumentTokens[5];
            I = 0;
            while (I < WhereToken.NumArguments)
            {
                if (ReduceNextWhereToken(QueryToken, WhereToken.ArgumentTokens[I]))
                {
                    WhereToken.DeleteArgument(I);
                }
                else
                {
                    I++;
                }
            }
        }

        // TEDBExprValidater.AddWhereTableToken
        internal bool AddWhereTableToken(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            // Chooses the table that receives a WHERE condition: the source table of the first
            // column in it that belongs to this query, skipping columns from outer queries. If the
            // columns run out first, the query's first table is used.
            bool AddToken;
            TEDBExprToken ColumnToken;
            TEDBExprToken TableToken;
            AddToken = false;
            ColumnToken = null;
            TableToken = null;
            do
            {
                ColumnToken = edbexpr.Units.edbexpr.GetColumnToken(Token, ColumnToken);
                if (ColumnToken != null)
                {
                    // A column bound to an outer query's table leaves TableToken null, so the loop
                    // fetches the next column.
                    if (object.Equals(edbexpr.Units.edbexpr.GetParentQueryToken(ColumnToken.SourceToken), QueryToken))
                    {
                        TableToken = ColumnToken.SourceToken;
                    }
                }
                else
                {
                    TableToken = QueryToken.ArgumentTokens[4].ArgumentTokens[0];
                }
            } while (!(TableToken != null));
            // A table that is the target of a LEFT OUTER JOIN in this query does not receive the
            // condition: it stays in WHERE and false is returned.
            if (!edbexpr.Units.edbexpr.TargetOfOuterJoin(QueryToken, TEDBTokenOperator.toLEFTOUTERJOIN, TableToken))
            {
                TableToken.ArgumentTokens[1].AddArgument(Token);
                AddToken = true;
            }
            return AddToken;
        }

        // TEDBExprValidater.ReduceNextWhereToken
        internal bool ReduceNextWhereToken(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            // Decides whether one WHERE condition can move to a table. Conditions with no columns
            // and no correlated subqueries are offered to AddWhereTableToken and land on the first
            // table. An AND or OR touching one table moves whole; an AND that contains joins,
            // correlated subqueries or multi-table expressions is split and collapses to whatever
            // stays, while such an OR stays whole in WHERE. Comparisons, extended binary operators
            // and functions move only when they involve no joins, correlated subqueries or
            // multiple tables.
            bool AddTableToken;
            if (!edbexpr.Units.edbexpr.ContainsColumns(Token) && !edbexpr.Units.edbexpr.ContainsCorrelatedQueries(Token))
            {
                AddTableToken = AddWhereTableToken(QueryToken, Token);
            }
            else
            {
                AddTableToken = false;
                bool ValidLeft;
                bool ValidRight;
                TEDBExprToken UpperToken;
                TEDBExprToken RightToken;
                TEDBExprToken LeftToken;
                object FreeToken;
                switch (Token.TokenType)
                {
                    case TEDBTokenType.ttBINARY:
                        switch (Token.TokenOperator)
                        {
                            case TEDBTokenOperator.toAND:
                            case TEDBTokenOperator.toOR:
                                if (ContainsJoins(Token) || edbexpr.Units.edbexpr.ContainsCorrelatedQueries(Token) || ReferencesMultipleTables(Token))
                                {
                                    if (Token.TokenOperator == TEDBTokenOperator.toAND)
                                    {
                                        ValidLeft = ReduceNextWhereToken(QueryToken, Token.LeftToken);
                                        ValidRight = ReduceNextWhereToken(QueryToken, Token.RightToken);
                                        // Same collapse as in ReduceNextJoinToken: keep the side
                                        // that stayed, free the side that moved, restore
                                        // UpperToken; when both sides moved the AND node is freed
                                        // and reported as moved.
                                        if (ValidLeft && !ValidRight)
                                        {
                                            UpperToken = Token.UpperToken;
                                            RightToken = Token.RightToken;
                                            Token.Assign(RightToken);
                                            FreeToken = RightToken;
                                            edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                            Token.UpperToken = UpperToken;
                                            AddTableToken = false;
                                        }
                                        else
                                        {
                                            if (ValidRight && !ValidLeft)
                                            {
                                                UpperToken = Token.UpperToken;
                                                LeftToken = Token.LeftToken;
                                                Token.Assign(LeftToken);
                                                FreeToken = LeftToken;
                                                edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                                Token.UpperToken = UpperToken;
                                                AddTableToken = false;
                                            }
                                            else
                                            {
                                                if (ValidLeft && ValidRight)
                                                {
                                                    FreeToken = Token;
                                                    edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                                    AddTableToken = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    AddTableToken = AddWhereTableToken(QueryToken, Token);
                                }
                                break;
                            default:
                                if (Token.TokenOperator < TEDBTokenOperator.toEQ || Token.TokenOperator > TEDBTokenOperator.toLT && Token.TokenOperator != TEDBTokenOperator.toNE)
                                {
                                    break;
                                }
                                // When columns appear only on the right, the comparison is passed
                                // to ReverseBinaryTokenOperator before the move test.
                                if (!edbexpr.Units.edbexpr.ContainsColumns(Token.LeftToken) && edbexpr.Units.edbexpr.ContainsColumns(Token.RightToken))
                                {
                                    edbexpr.Units.edbexpr.ReverseBinaryTokenOperator(Token);
                                }
                                if (!ContainsJoins(Token) && !edbexpr.Units.edbexpr.ContainsCorrelatedQueries(Token) && !ReferencesMultipleTables(Token))
                                {
                                    AddTableToken = AddWhereTableToken(QueryToken, Token);
                                }
                                break;
                        }
                        break;
                    case TEDBTokenType.ttEXTBINARY:
                    case TEDBTokenType.ttFUNCREF:
                        if (!edbexpr.Units.edbexpr.ContainsCorrelatedQueries(Token) && !ReferencesMultipleTables(Token))
                        {
                            AddTableToken = AddWhereTableToken(QueryToken, Token);
                        }
                        break;
                }
            }
            return AddTableToken;
        }

        // TEDBExprValidater.ValidateSelectColumn
        internal void ValidateSelectColumn(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            // Finishes a select column: assigns its correlation name, rejects a bare NULL
            // expression, rejects BLOB-typed expressions when the query's column list (argument 2)
            // is marked DISTINCT, and gives the column the type of its expression (argument 0).
            AssignSelectColumnCorrelationName(Token);
            CheckNullConstantTokenType(Token.ArgumentTokens[0]);
            if (QueryToken.ArgumentTokens[2].TokenOperator == TEDBTokenOperator.toDISTINCT)
            {
                CheckNonBlobTypes(Token.ArgumentTokens[0]);
            }
            Token.AssignType(Token.ArgumentTokens[0]);
        }

        // TEDBExprValidater.AddSelectColumn
        internal TEDBExprToken AddSelectColumn(TEDBExprToken QueryToken, TEDBExprToken Token)
        {
            // Appends a hidden select column holding a copy of Token's expression, so a reference
            // matching no existing column still has a column to bind to. The copy is validated
            // with the new column as parent, and Position is the new column's index: 3 when three
            // columns already existed.
            TEDBExprToken Result;
            TEDBExprToken ColumnsToken = QueryToken.ArgumentTokens[2];
            Result = new TEDBExprToken();
            ColumnsToken.AddArgument(Result);
            Result.UpperToken = QueryToken.ArgumentTokens[2];
            Result.TokenType = TEDBTokenType.ttSELECTCOLUMN;
            Result.Position = (Result.UpperToken.NumArguments - 1);
            Result.Hidden = true;
            Result.AddArgument(edbexpr.Units.edbexpr.CopyTokens(Token));
            ValidateNextToken(Result.ArgumentTokens[0], Result);
            ValidateSelectColumn(QueryToken, Result);
            return Result;
        }

        // TEDBExprValidater.AssignSelectColumnSourceToken
        internal void AssignSelectColumnSourceToken(TEDBExprToken Token, TEDBExprToken SelectToken)
        {
            // Turns Token in place into a ttSELECTCOLUMNREF pointing at SelectToken, copies its
            // type, and frees the operands and arguments it had as an expression. The result is
            // then checked as non-BLOB.
            int I;
            TEDBExprToken NilToken;
            Token.TokenType = TEDBTokenType.ttSELECTCOLUMNREF;
            Token.TokenOperator = TEDBTokenOperator.toNONE;
            Token.TokenConstant = "";
            Token.SourceName = "";
            Token.SourceToken = SelectToken;
            Token.AssignType(Token.SourceToken);
            NilToken = Token.LeftToken;
            Token.LeftToken = null;
            edbexpr.Units.edbexpr.FreeTokens(ref NilToken);
            NilToken = Token.RightToken;
            Token.RightToken = null;
            edbexpr.Units.edbexpr.FreeTokens(ref NilToken);
            // Arguments are removed from the last index down, so each deletion leaves the indices
            // still to visit unchanged.
            for (I = (Token.NumArguments - 1); I >= 0; I--)
            {
                NilToken = Token.ArgumentTokens[I];
                Token.DeleteArgument(I);
                edbexpr.Units.edbexpr.FreeTokens(ref NilToken);
            }
            CheckNonBlobTypes(Token);
        }

        // TEDBExprValidater.SetSelectColumnSourceToken
        internal void SetSelectColumnSourceToken(TEDBExprToken QueryToken, TEDBExprToken Token, TEDBExprToken PriorToken, [DefaultParameterValue(true)] bool UseCorrelationNames)
        {
            // Binds an expression to a select column of the query, adding a hidden column when
            // none matches. With UseCorrelationNames, a plain column reference whose name equals a
            // column's correlation name binds to that column first. Otherwise the expression is
            // compared structurally with each column's expression; with UseCorrelationNames it is
            // validated against PriorToken inside the loop before each comparison. No match
            // appends a hidden column through AddSelectColumn and binds to that.
            int I;
            TEDBExprToken ColumnsToken;
            ColumnsToken = QueryToken.ArgumentTokens[2];
            if (UseCorrelationNames)
            {
                for (I = 0; I <= (ColumnsToken.NumArguments - 1); I++)
                {
                    // Only ttCOLUMNREF tokens take part in correlation-name matching, and columns
                    // without a correlation name are skipped.
                    if (Token.TokenType == TEDBTokenType.ttCOLUMNREF && !string.IsNullOrEmpty(ColumnsToken.ArgumentTokens[I].CorrelationName) && edbstring.Units.edbstring.SameString(Token.Name, ColumnsToken.ArgumentTokens[I].CorrelationName))
                    {
                        AssignSelectColumnSourceToken(Token, ColumnsToken.ArgumentTokens[I]);
                        return;
                    }
                }
            }
            for (I = 0; I <= (ColumnsToken.NumArguments - 1); I++)
            {
                if (UseCorrelationNames)
                {
                    ValidateNextToken(Token, PriorToken);
                }
                if (CompareSelectExpression(Token, ColumnsToken.ArgumentTokens[I].ArgumentTokens[0]))
                {
                    AssignSelectColumnSourceToken(Token, ColumnsToken.ArgumentTokens[I]);
                    return;
                }
            }
            AssignSelectColumnSourceToken(Token, AddSelectColumn(QueryToken, Token));
        }

        // TEDBExprValidater.CompareSelectExpression
        internal bool CompareSelectExpression(TEDBExprToken FirstToken, TEDBExprToken SecondToken)
        {
            // Structural equality of two expressions, used to match select columns. Both must be
            // present and share token type and operator. Then binary nodes compare both operands,
            // column references need the same source and name, constants compare their text,
            // functions and extended operators compare argument counts and each argument, select
            // column, parameter and variable references need the same source, and unary nodes
            // compare their operand. Any other token type that passes the first test counts as
            // equal.
            bool LikeExpression;
            int I;
            LikeExpression = false;
            if (FirstToken != null && SecondToken != null && FirstToken.TokenType == SecondToken.TokenType && FirstToken.TokenOperator == SecondToken.TokenOperator)
            {
                LikeExpression = true;
                switch (FirstToken.TokenType)
                {
                    case TEDBTokenType.ttBINARY:
                        if (CompareSelectExpression(FirstToken.LeftToken, SecondToken.LeftToken) && CompareSelectExpression(FirstToken.RightToken, SecondToken.RightToken))
                        {
                            LikeExpression = true;
                        }
                        else
                        {
                            LikeExpression = false;
                        }
                        break;
                    case TEDBTokenType.ttCOLUMNREF:
                    case TEDBTokenType.ttROWCOLUMNREF:
                        if (object.Equals(FirstToken.SourceToken, SecondToken.SourceToken) && edbstring.Units.edbstring.SameString(FirstToken.Name, SecondToken.Name))
                        {
                            LikeExpression = true;
                        }
                        else
                        {
                            LikeExpression = false;
                        }
                        break;
                    case TEDBTokenType.ttCONST:
                        LikeExpression = edbstring.Units.edbstring.SameString(FirstToken.TokenConstant, SecondToken.TokenConstant);
                        break;
                    case TEDBTokenType.ttEXTBINARY:
                    case TEDBTokenType.ttFUNCREF:
                        // Only UDF calls compare names; for built-in functions the operator test
                        // above already tells them apart.
                        if (FirstToken.TokenOperator == TEDBTokenOperator.toUDF)
                        {
                            LikeExpression = edbstring.Units.edbstring.SameString(FirstToken.Name, SecondToken.Name);
                        }
                        if (LikeExpression)
                        {
                            if (FirstToken.NumArguments == SecondToken.NumArguments)
                            {
                                for (I = 0; I <= (FirstToken.NumArguments - 1); I++)
                                {
                                    LikeExpression = CompareSelectExpression(FirstToken.ArgumentTokens[I], SecondToken.ArgumentTokens[I]);
                                    if (!LikeExpression)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                LikeExpression = false;
                            }
                        }
                        break;
                    case TEDBTokenType.ttSELECTCOLUMNREF:
                    case TEDBTokenType.ttPARAMREF:
                    case TEDBTokenType.ttVARIABLEREF:
                        LikeExpression = object.Equals(FirstToken.SourceToken, SecondToken.SourceToken);
                        break;
                    case TEDBTokenType.ttUNARY:
                        LikeExpression = CompareSelectExpression(FirstToken.LeftToken, SecondToken.LeftToken);
                        break;
                }
            }
            return LikeExpression;
        }

        // TEDBExprValidater.GetSelectColumnCount
        internal int GetSelectColumnCount(TEDBExprToken Token)
        {
            // Counts the visible select columns, skipping hidden ones added by AddSelectColumn:
            // four columns of which one is hidden give 3.
            int I;
            int Result;
            Result = 0;
            for (I = 0; I <= (Token.NumArguments - 1); I++)
            {
                if (!Token.ArgumentTokens[I].Hidden)
                {
                    Result += 1;
                }
            }
            return Result;
        }

        // TEDBExprValidater.GetOptimalDriverTable
        internal TEDBExprToken GetOptimalDriverTable(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken JoinToken)
        {
            // Finds the table a join is moved to by PushJoins: among the tables before TableToken,
            // the earliest one the join depends on. The loop runs from TableToken.Position − 1
            // down to 0 and keeps overwriting Result, so the lowest index wins: at position 3 with
            // a join depending on tables 2 and 0, table 0 is returned. Null means the join depends
            // on no earlier table.
            int I;
            TEDBExprToken Result;
            TEDBExprToken ProjectionsToken;
            Result = null;
            ProjectionsToken = QueryToken.ArgumentTokens[4];
            for (I = (TableToken.Position - 1); I >= 0; I--)
            {
                if (edbexpr.Units.edbexpr.JoinDependsUponTable(JoinToken, ProjectionsToken.ArgumentTokens[I]))
                {
                    Result = ProjectionsToken.ArgumentTokens[I];
                }
            }
            return Result;
        }

        // TEDBExprValidater.PushJoins
        internal void PushJoins(TEDBExprToken QueryToken, TEDBExprToken TableToken)
        {
            int I;
            TEDBExprToken JoinsToken;
            TEDBExprToken DriverTableToken;
            TEDBExprToken JoinToken;
            JoinsToken = TableToken.ArgumentTokens[2];
            for (I = (JoinsToken.NumArguments - 1); I >= 0; I--)
            {
                if (JoinsToken.ArgumentTokens[I].TokenOperator != TEDBTokenOperator.toCROSSJOIN)
                {
                    DriverTableToken = GetOptimalDriverTable(QueryToken, TableToken, JoinsToken.ArgumentTokens[I]);
                    if (DriverTableToken != null)
                    {
                        JoinToken = JoinsToken.ArgumentTokens[I];
                        JoinsToken.DeleteArgument(I);
                        DriverTableToken.ArgumentTokens[2].AddArgument(JoinToken);
                    }
                }
            }
        }

        // TEDBExprValidater.UnlockQuery
        internal void UnlockQuery(TEDBExprToken Token)
        {
            // Releases what a validated query holds: the expression of each select column
            // (argument 2), each table's moved conditions (argument 1) and joins (argument 2)
            // followed by the end of that table's catalog read, and finally the WHERE conditions
            // in argument 5 when present. These are the slots ReduceJoin and ReduceWhere write to,
            // so moved conditions are still reached.
            int I, J;
            TEDBExprToken ColumnsToken, ProjectionsToken, ProjectionToken, ProjectionTableToken, JoinsToken, FilterToken;
            ColumnsToken = Token.ArgumentTokens[2];
            for (I = 0; I <= (ColumnsToken.NumArguments - 1); I++)
            {
                UnlockNextToken(ColumnsToken.ArgumentTokens[I].ArgumentTokens[0]);
            }
            ProjectionsToken = Token.ArgumentTokens[4];
            for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
            {
                ProjectionToken = ProjectionsToken.ArgumentTokens[I];
                ProjectionTableToken = ProjectionToken.ArgumentTokens[1];
                for (J = 0; J <= (ProjectionTableToken.NumArguments - 1); J++)
                {
                    UnlockNextToken(ProjectionTableToken.ArgumentTokens[J]);
                }
                JoinsToken = ProjectionToken.ArgumentTokens[2];
                for (J = 0; J <= (JoinsToken.NumArguments - 1); J++)
                {
                    UnlockNextToken(JoinsToken.ArgumentTokens[J]);
                }
                EndReadTokenCatalog(ProjectionsToken.ArgumentTokens[I]);
            }
            if (Token.ArgumentTokens[5] != null)
            {
                FilterToken = Token.ArgumentTokens[5];
                for (I = 0; I <= (FilterToken.NumArguments - 1); I++)
                {
                    UnlockNextToken(FilterToken.ArgumentTokens[I]);
                }
            }
        }

        // TEDBExprValidater.ValidateColumnOptions
        internal void ValidateColumnOptions(TEDBExprToken Token)
        {
            // Only COLLATE options need work here: their argument 0 is bound as a collation
            // reference, and any other option is left as is.
            if (Token.NumArguments > 0)
            {
                int I;
                TEDBExprToken SearchToken;
                for (I = 0; I <= (Token.NumArguments - 1); I++)
                {
                    SearchToken = Token.ArgumentTokens[I];
                    switch (SearchToken.TokenOperator)
                    {
                        case TEDBTokenOperator.toCOLLATE:
                            BindReference(SearchToken.ArgumentTokens[0], TEDBTokenType.ttCOLLATIONREF);
                            break;
                    }
                }
            }
        }

        // TEDBExprValidater.ValidateParams
        internal void ValidateParams(TEDBExprToken Token, TEDBExprToken PriorToken)
        {
            // Validates a routine's parameter list: links the list under PriorToken and each
            // parameter under the list, validates the parameter's type specification in argument 0
            // and copies that type onto the parameter, then checks its name against the parameters
            // before it.
            int I;
            TEDBExprToken ParamToken;
            Token.UpperToken = PriorToken;
            for (I = 0; I <= (Token.NumArguments - 1); I++)
            {
                Token.ArgumentTokens[I].UpperToken = Token;
                ParamToken = Token.ArgumentTokens[I];
                ValidateDataType(ParamToken.ArgumentTokens[0]);
                ParamToken.AssignType(ParamToken.ArgumentTokens[0]);
                CheckForDuplicateParam(Token, Token.ArgumentTokens[I]);
            }
        }

        // TEDBExprValidater.GetRoutineParamToken
        internal TEDBExprToken GetRoutineParamToken(TEDBExprToken RoutineToken, int ParamNumber)
        {
            // Returns the parameter at a zero-based index of a routine's list (argument 0), or
            // null when the index is negative or past the end; with two parameters, index 2 gives
            // null.
            TEDBExprToken Result;
            TEDBExprToken ParamsToken;
            Result = null;
            ParamsToken = RoutineToken.ArgumentTokens[0];
            if (ParamNumber >= 0 && ParamNumber < ParamsToken.NumArguments)
            {
                Result = ParamsToken.ArgumentTokens[ParamNumber];
            }
            return Result;
        }

        // TEDBExprValidater.ValidateRows
        internal void ValidateRows(TEDBExprToken Token, TEDBExprToken PriorToken)
        {
            // Row tokens get no type checks here; only the parent links are set.
            int I;
            Token.UpperToken = PriorToken;
            for (I = 0; I <= (Token.NumArguments - 1); I++)
            {
                Token.ArgumentTokens[I].UpperToken = Token;
            }
        }

        // TEDBExprValidater.ValidateTarget
        internal void ValidateTarget(TEDBExprToken Token)
        {
            // Checks that an assignment target can be written. It must be a parameter, row column
            // or variable reference, and a parameter must be declared OUTPUT or INPUTOUTPUT.
            CheckTokenType(Token, TEDBTokenTypeSet.ttPARAMREF | TEDBTokenTypeSet.ttROWCOLUMNREF | TEDBTokenTypeSet.ttVARIABLEREF);
            if (Token.TokenType == TEDBTokenType.ttPARAMREF)
            {
                switch (Token.SourceToken.TokenOperator)
                {
                    case TEDBTokenOperator.toINPUTOUTPUT:
                    case TEDBTokenOperator.toOUTPUT:
                        break;
                    default:
                        InvalidToken(Token, "a value cannot be assigned to an INPUT parameter");
                        break;
                }
            }
            if (Token.TokenType == TEDBTokenType.ttROWCOLUMNREF)
            {
                bool Assignable = false;
                // A row column reference is writable only when its source has TokenID 1 and the
                // operator two levels above that source is not DELETE, INSERT or UPDATE; every
                // other row column reference is reported.
                if (Token.SourceToken.TokenID == 1)
                {
                    switch (Token.SourceToken.UpperToken.UpperToken.TokenOperator)
                    {
                        case TEDBTokenOperator.toDELETE:
                        case TEDBTokenOperator.toINSERT:
                        case TEDBTokenOperator.toUPDATE:
                            break;
                        default:
                            Assignable = true;
                            break;
                    }
                }
                if (!Assignable)
                {
                    InvalidToken(Token, "a value cannot be assigned to this column reference");
                }
            }
        }

        // TEDBExprValidater.ValidateControl
        internal void ValidateControl(TEDBExprToken Token, TEDBExprToken PriorToken)
        {
            // Validates one control statement, setting its parent link first and then dispatching
            // on its operator. Expressions are validated with ValidateNextToken and then
            // type-checked, nested statement lists go through ValidateBlock, and jumps bind their
            // targets. Operators not listed pass without checks.
            int I;
            TEDBExprToken RaiseToken;
            TEDBExprToken SetToken;
            TEDBExprToken ColRefToken;
            TEDBExprToken ExprToken;
            TEDBExprToken IfToken;
            TEDBExprToken ArgsToken;
            bool CalledWithinRoutine;
            TEDBExprToken ParamToken;
            TEDBExprToken RoutineToken;
            object FreeToken;
            Token.UpperToken = PriorToken;
            switch (Token.TokenOperator)
            {
                case TEDBTokenOperator.toRAISE:
                    // RAISE without arguments is accepted; with them, argument 0 must be an
                    // integer and argument 1 a string.
                    if (Token.ArgumentTokens[0] != null)
                    {
                        ValidateNextToken(Token.ArgumentTokens[0], Token);
                        CheckIntegerTypes(Token.ArgumentTokens[0]);
                        ValidateNextToken(Token.ArgumentTokens[1], Token);
                        CheckStringTypes(Token.ArgumentTokens[1]);
                    }
                    break;
                case TEDBTokenOperator.toSET:
                    // Each SET pair validates its target first and checks that it is writable,
                    // then validates the value and checks it against the target with
                    // CheckArgumentTypes.
                    for (I = 0; I <= (Token.NumArguments - 1); I++)
                    {
                        SetToken = Token.ArgumentTokens[I];
                        SetToken.UpperToken = Token;
                        ValidateNextToken(SetToken.LeftToken, Token.ArgumentTokens[I]);
                        ValidateTarget(SetToken.LeftToken);
                        ValidateNextToken(SetToken.RightToken, Token.ArgumentTokens[I]);
                        CheckArgumentTypes(SetToken.RightToken, SetToken.LeftToken);
                    }
                    break;
                case TEDBTokenOperator.toSETLOGMSG:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    CheckStringBlobTypes(Token.ArgumentTokens[0]);
                    break;
                case TEDBTokenOperator.toSETPROGRESS:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    CheckNumericTypes(Token.ArgumentTokens[0]);
                    break;
                case TEDBTokenOperator.toSETSTATUSMSG:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    CheckStringBlobTypes(Token.ArgumentTokens[0]);
                    break;
                case TEDBTokenOperator.toIF:
                    // IF and CASE share a layout: argument 0 lists conditions, each of which must
                    // be Boolean when present (a null entry is skipped), and argument 1 lists the
                    // branch blocks.
                    IfToken = Token.ArgumentTokens[0];
                    IfToken.UpperToken = Token;
                    for (I = 0; I <= (IfToken.NumArguments - 1); I++)
                    {
                        if (IfToken.ArgumentTokens[I] != null)
                        {
                            ValidateNextToken(IfToken.ArgumentTokens[I], Token);
                            CheckBooleanTypes(IfToken.ArgumentTokens[I]);
                        }
                    }
                    ArgsToken = Token.ArgumentTokens[1];
                    ArgsToken.UpperToken = Token;
                    for (I = 0; I <= (ArgsToken.NumArguments - 1); I++)
                    {
                        ValidateBlock(ArgsToken.ArgumentTokens[I], Token);
                    }
                    break;
                case TEDBTokenOperator.toCASE:
                    IfToken = Token.ArgumentTokens[0];
                    IfToken.UpperToken = Token;
                    for (I = 0; I <= (IfToken.NumArguments - 1); I++)
                    {
                        if (IfToken.ArgumentTokens[I] != null)
                        {
                            ValidateNextToken(IfToken.ArgumentTokens[I], Token);
                            CheckBooleanTypes(IfToken.ArgumentTokens[I]);
                        }
                    }
                    ArgsToken = Token.ArgumentTokens[1];
                    ArgsToken.UpperToken = Token;
                    for (I = 0; I <= (ArgsToken.NumArguments - 1); I++)
                    {
                        ValidateBlock(ArgsToken.ArgumentTokens[I], Token);
                    }
                    break;
                case TEDBTokenOperator.toLOOP:
                    ValidateBlock(Token.ArgumentTokens[0], Token);
                    break;
                case TEDBTokenOperator.toREPEAT:
                    ValidateBlock(Token.ArgumentTokens[0], Token);
                    // REPEAT validates its body before its condition, WHILE its condition before
                    // its body; both conditions must be Boolean.
                    ValidateNextToken(Token.ArgumentTokens[1], Token);
                    CheckBooleanTypes(Token.ArgumentTokens[1]);
                    break;
                case TEDBTokenOperator.toWHILE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    CheckBooleanTypes(Token.ArgumentTokens[0]);
                    ValidateBlock(Token.ArgumentTokens[1], Token);
                    break;
                case TEDBTokenOperator.toITERATE:
                    // ITERATE and LEAVE are resolved entirely by SetJumpSourceToken.
                    SetJumpSourceToken(Token);
                    break;
                case TEDBTokenOperator.toLEAVE:
                    SetJumpSourceToken(Token);
                    break;
                case TEDBTokenOperator.toRETURN:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    break;
                case TEDBTokenOperator.toUSEDB:
                    // USE with no database token passes an empty name; UnlockControl later
                    // releases the same name.
                    if (Token.ArgumentTokens[0] != null)
                    {
                        UseDatabase(Token.ArgumentTokens[0].Name);
                    }
                    else
                    {
                        UseDatabase("");
                    }
                    break;
                case TEDBTokenOperator.toCALL:
                    // A CALL naming the routine being defined is checked against that routine's
                    // own parameter list. Any other CALL starts a catalog read, binds the
                    // procedure name, and takes its parameters from GetProcedureParamToken.
                    CalledWithinRoutine = false;
                    RoutineToken = edbexpr.Units.edbexpr.GetParentRoutineToken(Token);
                    if (RoutineToken != null && edbstring.Units.edbstring.SameString(Token.ArgumentTokens[0].Name, RoutineToken.Name))
                    {
                        CalledWithinRoutine = true;
                    }
                    if (!CalledWithinRoutine)
                    {
                        BeginReadTokenCatalog(Token.ArgumentTokens[0]);
                        BindReference(Token.ArgumentTokens[0], TEDBTokenType.ttPROCREF);
                    }
                    ExprToken = Token.ArgumentTokens[0];
                    ExprToken.UpperToken = Token;
                    // Arguments are validated in both cases, with the procedure token as their
                    // parent.
                    for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                    {
                        ValidateNextToken(ExprToken.ArgumentTokens[I], Token.ArgumentTokens[0]);
                    }
                    // With no arguments, the call is reported when the target has a parameter at
                    // index 0.
                    if (ExprToken.NumArguments == 0)
                    {
                        if (CalledWithinRoutine)
                        {
                            ParamToken = GetRoutineParamToken(RoutineToken, 0);
                            try
                            {
                                if (ParamToken != null)
                                {
                                    InvalidToken(Token, "invalid number of parameters specified");
                                }
                            }
                            finally
                            {
                                FreeToken = ParamToken;
                                edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                            }
                        }
                        else
                        {
                            // Each parameter token fetched from the catalog is freed in the
                            // finally block after its check, whether or not an error was reported.
                            ParamToken = GetProcedureParamToken(ExprToken.Name, 0);
                            try
                            {
                                if (ParamToken != null)
                                {
                                    InvalidToken(Token, "invalid number of parameters specified");
                                }
                            }
                            finally
                            {
                                FreeToken = ParamToken;
                                edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                            }
                        }
                    }
                    else
                    {
                        // With arguments, each argument is checked against the parameter at the
                        // same index, and an argument past the last parameter is reported at that
                        // argument.
                        if (CalledWithinRoutine)
                        {
                            for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                            {
                                ParamToken = GetRoutineParamToken(RoutineToken, I);
                                if (ParamToken == null)
                                {
                                    InvalidToken(ExprToken.ArgumentTokens[I], "invalid number of parameters specified");
                                }
                                else
                                {
                                    CheckArgumentTypes(ExprToken.ArgumentTokens[I], ParamToken);
                                }
                            }
                        }
                        else
                        {
                            for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                            {
                                ParamToken = GetProcedureParamToken(ExprToken.Name, I);
                                try
                                {
                                    if (ParamToken == null)
                                    {
                                        InvalidToken(ExprToken.ArgumentTokens[I], "invalid number of parameters specified");
                                    }
                                    else
                                    {
                                        CheckArgumentTypes(ExprToken.ArgumentTokens[I], ParamToken);
                                    }
                                }
                                finally
                                {
                                    FreeToken = ParamToken;
                                    edbcommon.Units.edbcommon.FreeAndNil(ref FreeToken);
                                }
                            }
                        }
                    }
                    break;
                case TEDBTokenOperator.toEXECUTEIMMEDIATE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    CheckStringTypes(Token.ArgumentTokens[0]);
                    break;
                case TEDBTokenOperator.toPREPARE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    ValidateNextToken(Token.ArgumentTokens[1], Token);
                    CheckStringTypes(Token.ArgumentTokens[1]);
                    break;
                case TEDBTokenOperator.toUNPREPARE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    break;
                case TEDBTokenOperator.toEXECUTE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    ArgsToken = Token.ArgumentTokens[1];
                    ArgsToken.UpperToken = Token;
                    for (I = 0; I <= (ArgsToken.NumArguments - 1); I++)
                    {
                        ValidateNextToken(ArgsToken.ArgumentTokens[I], Token.ArgumentTokens[1]);
                    }
                    break;
                case TEDBTokenOperator.toOPEN:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    ArgsToken = Token.ArgumentTokens[1];
                    ArgsToken.UpperToken = Token;
                    for (I = 0; I <= (ArgsToken.NumArguments - 1); I++)
                    {
                        ValidateNextToken(ArgsToken.ArgumentTokens[I], Token.ArgumentTokens[1]);
                    }
                    break;
                case TEDBTokenOperator.toCLOSE:
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    break;
                case TEDBTokenOperator.toFETCH:
                    ColRefToken = Token.ArgumentTokens[0];
                    // When the first argument's TokenID is 4 or 5, its own argument 0 must be an
                    // integer constant. Argument 1 is then validated, and each target in argument
                    // 2 (its RightToken) must be writable, as in SET.
                    if (ColRefToken.TokenID >= 4 && ColRefToken.TokenID < 6)
                    {
                        CheckTokenType(ColRefToken.ArgumentTokens[0], TEDBTokenTypeSet.ttCONST);
                        CheckIntegerTypes(ColRefToken.ArgumentTokens[0]);
                    }
                    ValidateNextToken(Token.ArgumentTokens[1], Token);
                    if (Token.ArgumentTokens[2] != null)
                    {
                        Token.ArgumentTokens[2].UpperToken = Token;
                        RaiseToken = Token.ArgumentTokens[2];
                        for (I = 0; I <= (RaiseToken.NumArguments - 1); I++)
                        {
                            RaiseToken.ArgumentTokens[I].UpperToken = Token.ArgumentTokens[2];
                            ValidateNextToken(RaiseToken.ArgumentTokens[I].RightToken, RaiseToken.ArgumentTokens[I]);
                            ValidateTarget(RaiseToken.ArgumentTokens[I].RightToken);
                        }
                    }
                    break;
                case TEDBTokenOperator.toDELETE:
                case TEDBTokenOperator.toINSERT:
                case TEDBTokenOperator.toUPDATE:
                    // DELETE, INSERT and UPDATE validate argument 0 and then the value
                    // (RightToken) of each entry in argument 1, setting parent links on the way.
                    ValidateNextToken(Token.ArgumentTokens[0], Token);
                    if (Token.ArgumentTokens[1] != null)
                    {
                        ArgsToken = Token.ArgumentTokens[1];
                        ArgsToken.UpperToken = Token;
                        for (I = 0; I <= (ArgsToken.NumArguments - 1); I++)
                        {
                            ArgsToken.ArgumentTokens[I].UpperToken = Token.ArgumentTokens[1];
                            ValidateNextToken(ArgsToken.ArgumentTokens[I].RightToken, ArgsToken.ArgumentTokens[I]);
                        }
                    }
                    break;
            }
        }

        // TEDBExprValidater.ValidateTableOperations
        internal void ValidateTableOperations(TEDBExprToken Token)
        {
            // Checks the constant parts of the table operations in argument 2. An ADD, or an ALTER
            // whose attribute has no sub-operator, carries a full column or constraint definition;
            // other ALTERs check only the slot their sub-operator uses: move column argument 6,
            // set description argument 5, restart identity argument 7.
            TEDBExprToken TableToken, AttrToken, ExprToken, SearchToken, OperationsToken;
            int I, J;
            OperationsToken = Token.ArgumentTokens[2];
            for (I = 0; I <= (OperationsToken.NumArguments - 1); I++)
            {
                TableToken = OperationsToken.ArgumentTokens[I];
                if (TableToken.TokenOperator == TEDBTokenOperator.toADD || TableToken.TokenOperator == TEDBTokenOperator.toALTER && TableToken.ArgumentTokens[0].TokenOperator == TEDBTokenOperator.toNONE)
                {
                    AttrToken = TableToken.ArgumentTokens[0];
                    switch (AttrToken.TokenType)
                    {
                        case TEDBTokenType.ttCOLUMN:
                            ValidateDataType(AttrToken.ArgumentTokens[0]);
                            AttrToken.AssignType(AttrToken.ArgumentTokens[0]);
                            if (AttrToken.ArgumentTokens[1] != null)
                            {
                                ExprToken = AttrToken.ArgumentTokens[1];
                                CheckTokenType(ExprToken.ArgumentTokens[0], TEDBTokenTypeSet.ttCONST);
                                CheckIntegerTypes(ExprToken.ArgumentTokens[0]);
                            }
                            if (AttrToken.ArgumentTokens[2] != null)
                            {
                                switch (AttrToken.ArgumentTokens[2].TokenOperator)
                                {
                                    // Identity options require an integer column, and every option
                                    // given must be an integer constant. For any column
                                    // definition, argument 6 must be an integer constant and
                                    // argument 5 a string constant.
                                    case TEDBTokenOperator.toDEFAULTIDENTITY:
                                    case TEDBTokenOperator.toIDENTITY:
                                        CheckIntegerTypes(AttrToken.ArgumentTokens[0]);
                                        SearchToken = AttrToken.ArgumentTokens[2];
                                        for (J = 0; J <= (SearchToken.NumArguments - 1); J++)
                                        {
                                            if (SearchToken.ArgumentTokens[J] != null)
                                            {
                                                CheckTokenType(SearchToken.ArgumentTokens[J], TEDBTokenTypeSet.ttCONST);
                                                CheckIntegerTypes(SearchToken.ArgumentTokens[J]);
                                            }
                                        }
                                        break;
                                }
                            }
                            if (AttrToken.ArgumentTokens[6] != null)
                            {
                                CheckTokenType(AttrToken.ArgumentTokens[6], TEDBTokenTypeSet.ttCONST);
                                CheckIntegerTypes(AttrToken.ArgumentTokens[6]);
                            }
                            if (AttrToken.ArgumentTokens[5] != null)
                            {
                                CheckTokenType(AttrToken.ArgumentTokens[5], TEDBTokenTypeSet.ttCONST);
                                CheckStringTypes(AttrToken.ArgumentTokens[5]);
                            }
                            break;
                        case TEDBTokenType.ttCONSTRAINT:
                            if (AttrToken.ArgumentTokens[5] != null)
                            {
                                CheckTokenType(AttrToken.ArgumentTokens[5], TEDBTokenTypeSet.ttCONST);
                                CheckStringTypes(AttrToken.ArgumentTokens[5]);
                            }
                            break;
                    }
                }
                else
                {
                    if (TableToken.TokenOperator == TEDBTokenOperator.toALTER)
                    {
                        AttrToken = TableToken.ArgumentTokens[0];
                        switch (AttrToken.TokenType)
                        {
                            case TEDBTokenType.ttCOLUMN:
                                switch (AttrToken.TokenOperator)
                                {
                                    case TEDBTokenOperator.toMOVECOLUMN:
                                        CheckTokenType(AttrToken.ArgumentTokens[6], TEDBTokenTypeSet.ttCONST);
                                        CheckIntegerTypes(AttrToken.ArgumentTokens[6]);
                                        break;
                                    case TEDBTokenOperator.toSETDESC:
                                        if (AttrToken.ArgumentTokens[5] != null)
                                        {
                                            CheckTokenType(AttrToken.ArgumentTokens[5], TEDBTokenTypeSet.ttCONST);
                                            CheckStringTypes(AttrToken.ArgumentTokens[5]);
                                        }
                                        break;
                                    case TEDBTokenOperator.toRESTARTIDENTITY:
                                        if (AttrToken.ArgumentTokens[7] != null)
                                        {
                                            CheckTokenType(AttrToken.ArgumentTokens[7], TEDBTokenTypeSet.ttCONST);
                                            CheckIntegerTypes(AttrToken.ArgumentTokens[7]);
                                        }
                                        break;
                                }
                                break;
                            case TEDBTokenType.ttCONSTRAINT:
                                if (AttrToken.TokenOperator == TEDBTokenOperator.toSETDESC && AttrToken.ArgumentTokens[5] != null)
                                {
                                    CheckTokenType(AttrToken.ArgumentTokens[5], TEDBTokenTypeSet.ttCONST);
                                    CheckStringTypes(AttrToken.ArgumentTokens[5]);
                                }
                                break;
                        }
                    }
                }
            }
        }

        // TEDBExprValidater.ValidateTableExtensions
        internal void ValidateTableExtensions(TEDBExprToken Token)
        {
            // Checks optional table clauses: argument 3 must be a string constant, argument 4 a
            // numeric constant, and arguments 6 to 10 integer constants; absent clauses are
            // skipped.
            if (Token.ArgumentTokens[3] != null)
            {
                CheckTokenType(Token.ArgumentTokens[3], TEDBTokenTypeSet.ttCONST);
                CheckStringTypes(Token.ArgumentTokens[3]);
            }
            if (Token.ArgumentTokens[4] != null)
            {
                CheckTokenType(Token.ArgumentTokens[4], TEDBTokenTypeSet.ttCONST);
                CheckNumericTypes(Token.ArgumentTokens[4]);
            }
            if (Token.ArgumentTokens[6] != null)
            {
                CheckTokenType(Token.ArgumentTokens[6], TEDBTokenTypeSet.ttCONST);
                CheckIntegerTypes(Token.ArgumentTokens[6]);
            }
            if (Token.ArgumentTokens[7] != null)
            {
                CheckTokenType(Token.ArgumentTokens[7], TEDBTokenTypeSet.ttCONST);
                CheckIntegerTypes(Token.ArgumentTokens[7]);
            }
            if (Token.ArgumentTokens[8] != null)
            {
                CheckTokenType(Token.ArgumentTokens[8], TEDBTokenTypeSet.ttCONST);
                CheckIntegerTypes(Token.ArgumentTokens[8]);
            }
            if (Token.ArgumentTokens[9] != null)
            {
                CheckTokenType(Token.ArgumentTokens[9], TEDBTokenTypeSet.ttCONST);
                CheckIntegerTypes(Token.ArgumentTokens[9]);
            }
            if (Token.ArgumentTokens[10] != null)
            {
                CheckTokenType(Token.ArgumentTokens[10], TEDBTokenTypeSet.ttCONST);
                CheckIntegerTypes(Token.ArgumentTokens[10]);
            }
        }

        // TEDBExprValidater.UnlockControl
        internal void UnlockControl(TEDBExprToken Token)
        {
            // Releases what a control statement held: a CALL releases its argument expressions and
            // then ends the catalog read on the procedure token, and a USE releases the database
            // by the same name UseDatabase was given, empty when none was named. Other statements
            // hold nothing here.
            int I;
            TEDBExprToken ExprToken;
            switch (Token.TokenOperator)
            {
                case TEDBTokenOperator.toCALL:
                    ExprToken = Token.ArgumentTokens[0];
                    for (I = 0; I <= (ExprToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(ExprToken.ArgumentTokens[I]);
                    }
                    EndReadTokenCatalog(Token.ArgumentTokens[0]);
                    break;
                case TEDBTokenOperator.toUSEDB:
                    if (Token.ArgumentTokens[0] != null)
                    {
                        UnlockDatabase(Token.ArgumentTokens[0].Name);
                    }
                    else
                    {
                        UnlockDatabase("");
                    }
                    break;
            }
        }

        // TEDBExprValidater.UnlockBlock
        internal void UnlockBlock(TEDBExprToken Token)
        {
            // Follows ValidateBlock's layout: the statements in argument 1, the single statement
            // in argument 2 and the list in argument 3, recursing into nested blocks and passing
            // other statements to UnlockControl.
            int I;
            TEDBExprToken TokensToken;
            TokensToken = Token.ArgumentTokens[1];
            for (I = 0; I <= (TokensToken.NumArguments - 1); I++)
            {
                if (TokensToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
                {
                    UnlockBlock(TokensToken.ArgumentTokens[I]);
                }
                else
                {
                    UnlockControl(TokensToken.ArgumentTokens[I]);
                }
            }
            if (Token.ArgumentTokens[2] != null)
            {
                UnlockControl(Token.ArgumentTokens[2]);
            }
            if (Token.ArgumentTokens[3] != null)
            {
                TokensToken = Token.ArgumentTokens[3];
                for (I = 0; I <= (TokensToken.NumArguments - 1); I++)
                {
                    if (TokensToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
                    {
                        UnlockBlock(TokensToken.ArgumentTokens[I]);
                    }
                    else
                    {
                        UnlockControl(TokensToken.ArgumentTokens[I]);
                    }
                }
            }
        }

        // TEDBExprValidater.UnlockRoutine
        internal void UnlockRoutine(TEDBExprToken Token)
        {
            // Only routines whose body is a block (argument 4 null) have anything to release, the
            // same test ValidateRoutine uses before validating argument 5.
            if (Token.ArgumentTokens[4] == null)
            {
                UnlockBlock(Token.ArgumentTokens[5]);
            }
        }

        // TEDBExprValidater.UnlockStatement
        internal void UnlockStatement(TEDBExprToken Token)
        {
            // Releases a dynamic statement by operator. INSERT, UPDATE and DELETE each reach a
            // query token as the first entry of argument 4 and unlock its argument 1 and argument
            // 2 lists; INSERT then ends the catalog read on that token. After that come the
            // values, the SET expressions or the filter conditions. An INSERT with a query in
            // argument 3 unlocks that query instead of its value list.
            int I;
            TEDBExprToken InsertToken, QueryToken, FromToken, ProjectionsToken, ColumnsToken, SetToken;
            TEDBExprToken UpdateToken, ExprToken, SetsToken;
            TEDBExprToken DeleteToken, FilterToken, SelectToken;
            switch (Token.TokenOperator)
            {
                case TEDBTokenOperator.toINSERT:
                    InsertToken = Token.ArgumentTokens[0];
                    QueryToken = InsertToken.ArgumentTokens[4].ArgumentTokens[0];
                    FromToken = QueryToken.ArgumentTokens[1];
                    for (I = 0; I <= (FromToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(FromToken.ArgumentTokens[I]);
                    }
                    ProjectionsToken = QueryToken.ArgumentTokens[2];
                    for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(ProjectionsToken.ArgumentTokens[I]);
                    }
                    EndReadTokenCatalog(InsertToken.ArgumentTokens[4].ArgumentTokens[0]);
                    if (InsertToken.ArgumentTokens[3] == null)
                    {
                        ColumnsToken = InsertToken.ArgumentTokens[2];
                        for (I = 0; I <= (ColumnsToken.NumArguments - 1); I++)
                        {
                            SetToken = ColumnsToken.ArgumentTokens[I];
                            UnlockNextToken(SetToken.RightToken);
                        }
                    }
                    else
                    {
                        UnlockQuery(InsertToken.ArgumentTokens[3]);
                    }
                    break;
                case TEDBTokenOperator.toUPDATE:
                    UpdateToken = Token.ArgumentTokens[0];
                    ExprToken = UpdateToken.ArgumentTokens[4].ArgumentTokens[0];
                    FromToken = ExprToken.ArgumentTokens[1];
                    for (I = 0; I <= (FromToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(FromToken.ArgumentTokens[I]);
                    }
                    ProjectionsToken = ExprToken.ArgumentTokens[2];
                    for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(ProjectionsToken.ArgumentTokens[I]);
                    }
                    SetsToken = UpdateToken.ArgumentTokens[2];
                    for (I = 0; I <= (SetsToken.NumArguments - 1); I++)
                    {
                        SetToken = SetsToken.ArgumentTokens[I];
                        UnlockNextToken(SetToken.RightToken);
                    }
                    if (UpdateToken.ArgumentTokens[5] != null)
                    {
                        FilterToken = UpdateToken.ArgumentTokens[5];
                        for (I = 0; I <= (FilterToken.NumArguments - 1); I++)
                        {
                            UnlockNextToken(FilterToken.ArgumentTokens[I]);
                        }
                    }
                    break;
                case TEDBTokenOperator.toDELETE:
                    DeleteToken = Token.ArgumentTokens[0];
                    ExprToken = DeleteToken.ArgumentTokens[4].ArgumentTokens[0];
                    FromToken = ExprToken.ArgumentTokens[1];
                    for (I = 0; I <= (FromToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(FromToken.ArgumentTokens[I]);
                    }
                    ProjectionsToken = ExprToken.ArgumentTokens[2];
                    for (I = 0; I <= (ProjectionsToken.NumArguments - 1); I++)
                    {
                        UnlockNextToken(ProjectionsToken.ArgumentTokens[I]);
                    }
                    if (DeleteToken.ArgumentTokens[5] != null)
                    {
                        FilterToken = DeleteToken.ArgumentTokens[5];
                        for (I = 0; I <= (FilterToken.NumArguments - 1); I++)
                        {
                            UnlockNextToken(FilterToken.ArgumentTokens[I]);
                        }
                    }
                    break;
                case TEDBTokenOperator.toCREATE:
                    // A CREATE with TokenID 11 and a value in argument 1 unlocks the query held as
                    // that value's argument 0.
                    if (Token.TokenID == 11 && Token.ArgumentTokens[1] != null)
                    {
                        SelectToken = Token.ArgumentTokens[1];
                        UnlockQuery(SelectToken.ArgumentTokens[0]);
                    }
                    break;
            }
        }

        // TEDBExprValidater.CheckForDuplicateVariable
        internal void CheckForDuplicateVariable(TEDBExprToken DeclarationsToken, TEDBExprToken VariableToken)
        {
            // Reports a variable whose name was declared earlier in the same block. Declarations
            // are scanned in order and the scan returns on reaching VariableToken itself, so only
            // names before it are compared and the first declaration of a name is never flagged.
            // Example: with A and B declared and then A declared again, only the second A is
            // reported.
            int I, J;
            TEDBExprToken DeclareToken;
            TEDBExprToken TreeToken;
            for (I = 0; I <= (DeclarationsToken.NumArguments - 1); I++)
            {
                DeclareToken = DeclarationsToken.ArgumentTokens[I];
                TreeToken = DeclareToken.ArgumentTokens[0];
                if (TreeToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttVARIABLE)
                {
                    for (J = 0; J <= (TreeToken.NumArguments - 1); J++)
                    {
                        if (!object.Equals(TreeToken.ArgumentTokens[J], VariableToken))
                        {
                            if (edbstring.Units.edbstring.SameString(VariableToken.Name, TreeToken.ArgumentTokens[J].Name))
                            {
                                InvalidToken(VariableToken, edbstring.Units.edbstring.FormatString("duplicate variable declaration %s found", new string[]{VariableToken.Name}));
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
        }

        // TEDBExprValidater.CheckForDuplicateParam
        internal void CheckForDuplicateParam(TEDBExprToken ParamsToken, TEDBExprToken ParamToken)
        {
            // Reports a parameter or variable whose name matches a parameter before it in a
            // routine's list. With a null ParamsToken the enclosing routine's list is used;
            // ValidateDeclarations calls it that way for every variable, and since a variable is
            // never in that list the whole list is compared, so a variable named like any
            // parameter is reported.
            int I;
            TEDBExprToken RoutineToken;
            if (ParamsToken == null)
            {
                RoutineToken = edbexpr.Units.edbexpr.GetParentRoutineToken(ParamToken);
                if (RoutineToken != null)
                {
                    ParamsToken = RoutineToken.ArgumentTokens[0];
                }
            }
            if (ParamsToken != null)
            {
                for (I = 0; I <= (ParamsToken.NumArguments - 1); I++)
                {
                    if (!object.Equals(ParamsToken.ArgumentTokens[I], ParamToken))
                    {
                        if (edbstring.Units.edbstring.SameString(ParamsToken.ArgumentTokens[I].Name, ParamToken.Name))
                        {
                            InvalidToken(ParamToken, edbstring.Units.edbstring.FormatString("duplicate variable declaration %s found", new string[]{ParamToken.Name}));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // TEDBExprValidater.CheckForDuplicateCursor
        internal void CheckForDuplicateCursor(TEDBExprToken DeclarationsToken, TEDBExprToken CursorToken)
        {
            // Same early-stopping scan for cursor names, looking only at declarations whose first
            // entry is a cursor.
            int I;
            TEDBExprToken DeclareToken;
            TEDBExprToken TreeToken;
            for (I = 0; I <= (DeclarationsToken.NumArguments - 1); I++)
            {
                DeclareToken = DeclarationsToken.ArgumentTokens[I];
                TreeToken = DeclareToken.ArgumentTokens[0];
                if (TreeToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
                {
                    if (!object.Equals(TreeToken.ArgumentTokens[0], CursorToken))
                    {
                        if (edbstring.Units.edbstring.SameString(CursorToken.Name, TreeToken.ArgumentTokens[0].Name))
                        {
                            InvalidToken(CursorToken, edbstring.Units.edbstring.FormatString("duplicate cursor declaration %s found", new string[]{CursorToken.Name}));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // TEDBExprValidater.CheckForDuplicateCursorReturn
        internal void CheckForDuplicateCursorReturn(TEDBExprToken DeclarationsToken, TEDBExprToken CursorToken)
        {
            // Allows only one cursor with argument 0 set per declaration list: when CursorToken
            // has one, any earlier cursor that also has one is reported, whatever the names.
            int I;
            TEDBExprToken DeclareToken;
            TEDBExprToken TreeToken;
            for (I = 0; I <= (DeclarationsToken.NumArguments - 1); I++)
            {
                DeclareToken = DeclarationsToken.ArgumentTokens[I];
                TreeToken = DeclareToken.ArgumentTokens[0];
                if (TreeToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
                {
                    if (!object.Equals(TreeToken.ArgumentTokens[0], CursorToken))
                    {
                        if (CursorToken.ArgumentTokens[0] != null && TreeToken.ArgumentTokens[0].ArgumentTokens[0] != null)
                        {
                            InvalidToken(CursorToken, edbstring.Units.edbstring.FormatString("duplicate result cursor declaration %s found", new string[]{CursorToken.Name}));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // TEDBExprValidater.CheckForDuplicateStatement
        internal void CheckForDuplicateStatement(TEDBExprToken DeclarationsToken, TEDBExprToken StatementToken)
        {
            // Statement names must be unique across statements attached to cursors (argument 1 of
            // a cursor) and standalone statement declarations; the scan stops on reaching
            // StatementToken itself.
            int I, J;
            TEDBExprToken DeclareToken;
            TEDBExprToken TreeToken;
            for (I = 0; I <= (DeclarationsToken.NumArguments - 1); I++)
            {
                DeclareToken = DeclarationsToken.ArgumentTokens[I];
                TreeToken = DeclareToken.ArgumentTokens[0];
                if (TreeToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
                {
                    if (!object.Equals(TreeToken.ArgumentTokens[0].ArgumentTokens[1], StatementToken))
                    {
                        if (edbstring.Units.edbstring.SameString(StatementToken.Name, TreeToken.ArgumentTokens[0].ArgumentTokens[1].Name))
                        {
                            InvalidToken(StatementToken, edbstring.Units.edbstring.FormatString("duplicate statement declaration %s found", new string[]{StatementToken.Name}));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (TreeToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttSTATEMENT)
                    {
                        for (J = 0; J <= (TreeToken.NumArguments - 1); J++)
                        {
                            if (!object.Equals(TreeToken.ArgumentTokens[J], StatementToken))
                            {
                                if (edbstring.Units.edbstring.SameString(StatementToken.Name, TreeToken.ArgumentTokens[J].Name))
                                {
                                    InvalidToken(StatementToken, edbstring.Units.edbstring.FormatString("duplicate statement declaration %s found", new string[]{StatementToken.Name}));
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        // TEDBExprValidater.ValidateDeclarations
        internal void ValidateDeclarations(TEDBExprToken Token)
        {
            // Validates one block's declarations in two passes. The first links parents and, for
            // variable declarations, validates the type in argument 1 and the optional value in
            // argument 2, then copies the type onto every declared name. The second pass runs the
            // duplicate checks, once every declaration is linked.
            int I, J;
            TEDBExprToken DeclareToken, ArgToken, TreeToken;
            TEDBTokenType CheckToken;
            TEDBExprToken VariablesToken, CursorToken;
            TEDBExprToken ExprToken;
            TEDBExprToken StatementToken;
            for (I = 0; I <= (Token.NumArguments - 1); I++)
            {
                DeclareToken = Token.ArgumentTokens[I];
                DeclareToken.UpperToken = Token;
                DeclareToken.ArgumentTokens[0].UpperToken = Token.ArgumentTokens[I];
                // The first declared entry decides the kind of the whole declaration.
                CheckToken = DeclareToken.ArgumentTokens[0].ArgumentTokens[0].TokenType;
                switch (CheckToken)
                {
                    case TEDBTokenType.ttCURSOR:
                        ArgToken = DeclareToken.ArgumentTokens[0];
                        ArgToken.ArgumentTokens[0].UpperToken = Token.ArgumentTokens[I].ArgumentTokens[0];
                        ArgToken.ArgumentTokens[0].ArgumentTokens[1].UpperToken = Token.ArgumentTokens[I].ArgumentTokens[0].ArgumentTokens[0];
                        break;
                    case TEDBTokenType.ttSTATEMENT:
                        ArgToken = DeclareToken.ArgumentTokens[0];
                        for (J = 0; J <= (ArgToken.NumArguments - 1); J++)
                        {
                            ArgToken.ArgumentTokens[J].UpperToken = Token.ArgumentTokens[I].ArgumentTokens[0];
                        }
                        break;
                    case TEDBTokenType.ttVARIABLE:
                        ValidateDataType(DeclareToken.ArgumentTokens[1]);
                        if (DeclareToken.ArgumentTokens[2] != null)
                        {
                            ValidateNextToken(DeclareToken.ArgumentTokens[2], Token.ArgumentTokens[I]);
                        }
                        ExprToken = DeclareToken.ArgumentTokens[0];
                        for (J = 0; J <= (ExprToken.NumArguments - 1); J++)
                        {
                            ExprToken.ArgumentTokens[J].UpperToken = Token.ArgumentTokens[I].ArgumentTokens[0];
                            ExprToken.ArgumentTokens[J].AssignType(Token.ArgumentTokens[I].ArgumentTokens[1]);
                        }
                        break;
                }
            }
            for (I = 0; I <= (Token.NumArguments - 1); I++)
            {
                DeclareToken = Token.ArgumentTokens[I];
                switch (DeclareToken.ArgumentTokens[0].ArgumentTokens[0].TokenType)
                {
                    case TEDBTokenType.ttCURSOR:
                        CursorToken = DeclareToken.ArgumentTokens[0].ArgumentTokens[0];
                        CheckForDuplicateCursor(Token, CursorToken);
                        CheckForDuplicateCursorReturn(Token, CursorToken);
                        CheckForDuplicateStatement(Token, CursorToken.ArgumentTokens[1]);
                        // A cursor with argument 0 set is copied into the enclosing routine's
                        // argument 3; a second such cursor in the routine is reported as a
                        // duplicate result cursor.
                        if (CursorToken.ArgumentTokens[0] != null)
                        {
                            TreeToken = edbexpr.Units.edbexpr.GetParentRoutineToken(Token);
                            if (TreeToken != null)
                            {
                                if (TreeToken.ArgumentTokens[3] != null)
                                {
                                    InvalidToken(CursorToken, edbstring.Units.edbstring.FormatString("duplicate result cursor declaration %s found", new string[]{CursorToken.Name}));
                                }
                                else
                                {
                                    // The cursor's own statement becomes a ttSTATEMENTREF whose
                                    // SourceToken is the copy in the routine, so references
                                    // resolve to that copy.
                                    TreeToken.ArgumentTokens[3] = edbexpr.Units.edbexpr.CopyTokens(CursorToken.ArgumentTokens[1]);
                                    CursorToken.ArgumentTokens[1].TokenType = TEDBTokenType.ttSTATEMENTREF;
                                    CursorToken.ArgumentTokens[1].SourceToken = TreeToken.ArgumentTokens[3];
                                }
                            }
                        }
                        break;
                    case TEDBTokenType.ttSTATEMENT:
                        StatementToken = DeclareToken.ArgumentTokens[0];
                        for (J = 0; J <= (StatementToken.NumArguments - 1); J++)
                        {
                            CheckForDuplicateStatement(Token, StatementToken.ArgumentTokens[J]);
                        }
                        break;
                    case TEDBTokenType.ttVARIABLE:
                        VariablesToken = DeclareToken.ArgumentTokens[0];
                        for (J = 0; J <= (VariablesToken.NumArguments - 1); J++)
                        {
                            CheckForDuplicateVariable(Token, VariablesToken.ArgumentTokens[J]);
                            CheckForDuplicateParam(null, VariablesToken.ArgumentTokens[J]);
                        }
                        break;
                }
            }
        }

        // TEDBExprValidater.ValidateBlock
        internal void ValidateBlock(TEDBExprToken Token, TEDBExprToken PriorToken)
        {
            // Validates a block: declarations (argument 0) first, so later statements can bind to
            // them, then the statement list in argument 1, the single statement in argument 2, and
            // the list in argument 3. Nested blocks recurse and everything else goes to
            // ValidateControl. Statements in a list get that list as parent, while the argument 2
            // statement's parent is the block itself.
            int I;
            TEDBExprToken TokensToken;
            Token.UpperToken = PriorToken;
            Token.ArgumentTokens[0].UpperToken = Token;
            ValidateDeclarations(Token.ArgumentTokens[0]);
            TokensToken = Token.ArgumentTokens[1];
            TokensToken.UpperToken = Token;
            for (I = 0; I <= (TokensToken.NumArguments - 1); I++)
            {
                if (TokensToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
                {
                    ValidateBlock(TokensToken.ArgumentTokens[I], Token.ArgumentTokens[1]);
                }
                else
                {
                    ValidateControl(TokensToken.ArgumentTokens[I], Token.ArgumentTokens[1]);
                }
            }
            if (Token.ArgumentTokens[2] != null)
            {
                ValidateControl(Token.ArgumentTokens[2], Token);
            }
            if (Token.ArgumentTokens[3] != null)
            {
                TokensToken = Token.ArgumentTokens[3];
                TokensToken.UpperToken = Token;
                for (I = 0; I <= (TokensToken.NumArguments - 1); I++)
                {
                    if (TokensToken.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
                    {
                        ValidateBlock(TokensToken.ArgumentTokens[I], Token.ArgumentTokens[3]);
                    }
                    else
                    {
                        ValidateControl(TokensToken.ArgumentTokens[I], Token.ArgumentTokens[3]);
                    }
                }
            }
        }

        // TEDBExprValidater.ValidateRoutine
        internal void ValidateRoutine(TEDBExprToken Token, TEDBExprToken PriorToken)
        {
            // Validates a routine: parameters (argument 0), optional rows (argument 1), and an
            // optional return type (argument 2) whose type specification is validated and copied.
            TEDBExprToken ExprToken;
            Token.UpperToken = PriorToken;
            ValidateParams(Token.ArgumentTokens[0], Token);
            if (Token.ArgumentTokens[1] != null)
            {
                ValidateRows(Token.ArgumentTokens[1], Token);
            }
            if (Token.ArgumentTokens[2] != null)
            {
                ExprToken = Token.ArgumentTokens[2].ArgumentTokens[0];
                ValidateDataType(ExprToken.ArgumentTokens[0]);
                ExprToken.AssignType(ExprToken.ArgumentTokens[0]);
            }
            if (Token.ArgumentTokens[4] == null)
            {
                ValidateBlock(Token.ArgumentTokens[5], Token);
                // When argument 4 is null, the body in argument 5 is validated as a block; if the
                // routine has a return type and the block has a statement in argument 2, that
                // statement's argument 0 is checked against the declared type.
                if (Token.ArgumentTokens[2] != null && Token.ArgumentTokens[5].ArgumentTokens[2] != null)
                {
                    CheckArgumentTypes(Token.ArgumentTokens[5].ArgumentTokens[2].ArgumentTokens[0], Token.ArgumentTokens[2].ArgumentTokens[0]);
                }
            }
        }

        // TEDBExprValidater.DefaultSchemaName
        internal string DefaultSchemaName()
        {
            // From here to FunctionFound the methods forward to the compiled expression in FExpr
            // with the same arguments; only BindReference and CheckForRowColumn add checks of
            // their own.
            return FExpr.DefaultSchemaName();
        }

        // TEDBExprValidater.DefaultTableName
        internal string DefaultTableName()
        {
            return FExpr.DefaultTableName();
        }

        // TEDBExprValidater.UseDatabase
        internal void UseDatabase([In()] string DatabaseName)
        {
            FExpr.UseDatabase(DatabaseName);
        }

        // TEDBExprValidater.UnlockDatabase
        internal void UnlockDatabase([In()] string DatabaseName)
        {
            FExpr.UnlockDatabase(DatabaseName);
        }

        // TEDBExprValidater.ExpandAllSelectColumns
        internal void ExpandAllSelectColumns(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token, ref int InsertPos)
        {
            FExpr.ExpandAllSelectColumns(QueryToken, TableToken, Token, ref InsertPos);
        }

        // TEDBExprValidater.ExpandAllInsertColumns
        internal void ExpandAllInsertColumns(TEDBExprToken TableToken, TEDBExprToken SetsToken)
        {
            FExpr.ExpandAllInsertColumns(TableToken, SetsToken);
        }

        // TEDBExprValidater.BeginReadTokenCatalog
        internal void BeginReadTokenCatalog(TEDBExprToken Token)
        {
            FExpr.BeginReadTokenCatalog(Token);
        }

        // TEDBExprValidater.EndReadTokenCatalog
        internal void EndReadTokenCatalog(TEDBExprToken Token)
        {
            FExpr.EndReadTokenCatalog(Token);
        }

        // TEDBExprValidater.GetFunctionParamToken
        internal TEDBExprToken GetFunctionParamToken([In()] string FunctionName, int ParamNumber)
        {
            return FExpr.GetFunctionParamToken(FunctionName, ParamNumber);
        }

        // TEDBExprValidater.GetProcedureParamToken
        internal TEDBExprToken GetProcedureParamToken([In()] string ProcedureName, int ParamNumber)
        {
            return FExpr.GetProcedureParamToken(ProcedureName, ParamNumber);
        }

        // TEDBExprValidater.ColumnExists
        internal bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token)
        {
            bool Result;
            Result = FExpr.ColumnExists(ParentToken, Token);
            return Result;
        }

        // TEDBExprValidater.BindReference
        internal void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
        {
            // An unqualified, unbound column reference with neither a default schema nor a default
            // table is handled first: outside any query it becomes a variable reference, and
            // inside one its type becomes ttNONE, which then fails the kind check unless Expected
            // is ttNONE. Every other token must already be of the Expected kind, tested by turning
            // Expected into a one-bit mask.
            if (Token.TokenType == TEDBTokenType.ttCOLUMNREF && Token.SourceToken == null && string.IsNullOrEmpty(Token.SourceName) && string.IsNullOrEmpty(DefaultSchemaName()) && string.IsNullOrEmpty(DefaultTableName()))
            {
                Token.TokenType = TEDBTokenType.ttNONE;
                if (edbexpr.Units.edbexpr.GetParentQueryToken(Token) == null)
                {
                    Token.TokenType = TEDBTokenType.ttVARIABLEREF;
                    CheckTokenType(Token, TEDBTokenTypeSet.ttVARIABLEREF);
                }
                else
                {
                    CheckTokenType(Token, (TEDBTokenTypeSet)(1ul << (int)Expected));
                }
            }
            else
            {
                CheckTokenType(Token, (TEDBTokenTypeSet)(1ul << (int)Expected));
            }
            // The compiled expression performs the binding after the kind check.
            FExpr.BindReference(Token, Expected);
        }

        // TEDBExprValidater.TextIndexExists
        internal virtual bool TextIndexExists(TEDBExprToken Token)
        {
            bool Result;
            Result = FExpr.TextIndexExists(Token);
            return Result;
        }

        // TEDBExprValidater.CheckForRowColumn
        internal void CheckForRowColumn(TEDBExprToken Token)
        {
            // The compiled expression resolves the row column first; a row column reference that
            // still has no source afterwards is reported.
            FExpr.CheckForRowColumn(Token);
            if (Token.TokenType == TEDBTokenType.ttROWCOLUMNREF && Token.SourceToken == null)
            {
                InvalidToken(Token, "the column reference must be prefaced with a row identifier");
            }
        }

        // TEDBExprValidater.ColumnFound
        internal void ColumnFound(TEDBExprToken Token)
        {
            FExpr.ColumnFound(Token);
        }

        // TEDBExprValidater.FunctionFound
        internal void FunctionFound(TEDBExprToken Token)
        {
            FExpr.FunctionFound(Token);
        }


        /// <summary>
        /// TEDBExprValidater.Expr
        /// </summary>
        [Browsable(false)]
        public TEDBCompiledExpr Expr
        {
            get
            {
                TEDBCompiledExpr Result;
                Result = FExpr;
                return Result;
            }
        }

        /// <summary>
        /// TEDBExprValidater.RequiredDataType
        /// </summary>
        [Browsable(false)]
        public int RequiredDataType
        {
            get
            {
                int Result;
                Result = FRequiredDataType;
                return Result;
            }
            set
            {
                FRequiredDataType = value;
            }
        }

        /// <summary>
        /// TEDBExprValidater.RequiredSubType
        /// </summary>
        [Browsable(false)]
        public int RequiredSubType
        {
            get
            {
                int Result;
                Result = FRequiredSubType;
                return Result;
            }
            set
            {
                FRequiredSubType = value;
            }
        }

        /// <summary>
        /// TEDBExprValidater.TransformBooleans
        /// </summary>
        [Browsable(false)]
        public bool TransformBooleans
        {
            get
            {
                bool Result;
                Result = FTransformBooleans;
                return Result;
            }
            set
            {
                FTransformBooleans = value;
            }
        }

        /// <summary>
        /// TEDBExprValidater.ParamOperator
        /// </summary>
        [Browsable(false)]
        public TEDBTokenOperator ParamOperator
        {
            get
            {
                TEDBTokenOperator Result;
                Result = FParamOperator;
                return Result;
            }
            set
            {
                // Changes the operator given to dynamic parameters created after this point; ones
                // already created keep theirs.
                FParamOperator = value;
            }
        }

        /// <summary>
        /// TEDBExprValidater.ParamNum
        /// </summary>
        [Browsable(false)]
        public int ParamNum
        {
            get
            {
                // Read-only. After Initialize and two created dynamic parameters it is 3, one more
                // than the count created.
                int Result;
                Result = FParamNum;
                return Result;
            }
        }


        /// <summary>
        /// TEDBExprValidater.Initialize
        /// </summary>
        public void Initialize(TEDBCompiledExpr ExprToValidate)
        {
            // Must run before validation. It also resets parameter numbering to 1 and the dynamic
            // parameter operator to toINPUT, so reusing a validater for another expression
            // restarts names at "Parameter1".
            FExpr = ExprToValidate;
            FParamOperator = TEDBTokenOperator.toINPUT;
            FParamNum = 1;
        }

        /// <summary>
        /// TEDBExprValidater.Unlock
        /// </summary>
        public void Unlock()
        {
            // Entry point for releasing holds after validation, chosen by the root token type:
            // dynamic statements go through UnlockStatement, functions, jobs, procedures, scripts
            // and triggers through UnlockRoutine, and anything else is walked as an expression
            // tree.
            switch (FExpr.Tokens.TokenType)
            {
                case TEDBTokenType.ttDYNSTATEMENT:
                    UnlockStatement(FExpr.Tokens);
                    break;
                case TEDBTokenType.ttFUNCTION:
                case TEDBTokenType.ttJOB:
                case TEDBTokenType.ttPROCEDURE:
                case TEDBTokenType.ttSCRIPT:
                case TEDBTokenType.ttTRIGGER:
                    UnlockRoutine(FExpr.Tokens);
                    break;
                default:
                    UnlockNextToken(FExpr.Tokens);
                    break;
            }
        }
    }
}
