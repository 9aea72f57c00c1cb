/*
 * Evaluates a tree of expression tokens and writes each node's result into that token's own Value
 * object. Evaluate starts at a root and calls EvaluateNextToken, which first makes sure the token
 * has a value (GetValue) and then dispatches by token type; operators and functions are found in
 * three delegate tables, indexed by the operator's offset from the first member of its group. Each
 * handler evaluates its operands first, applies the null rules selected by FStandardNullBehavior,
 * and picks the result type from the operand types. Values stay on their tokens between calls
 * until Reset frees them, so IN lists can cache their sorted constants and RUNSUM can accumulate.
 * Query, cursor, aggregate, text-search and statement hooks are empty virtual methods here.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	#region Class TEDBExprEvaluator

	/// <summary>
	/// The evaluator keeps only the character set, the null mode and the three dispatch tables. All
	/// per-evaluation state, including each intermediate result, lives on the tokens, so one
	/// evaluator can walk several token trees.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbeval")]
	public class TEDBExprEvaluator : System.IDisposable
	{
		#region Friends

		/// <summary>
		/// Set once by the constructor. It is passed to every contained value that
		/// CreateContainedValue makes, and CharacterSet exposes it.
		/// </summary>
		internal int FCharacterSet;
		/// <summary>
		/// When true, most handlers return null as soon as an operand they test is null. When
		/// false, they go on and compute with whatever the null operand's accessors return.
		/// COALESCE, IFNULL, LENGTH, NULLIF, OCCURS, POS, ISNULL, ISNOTNULL and RUNSUM never
		/// consult it.
		/// </summary>
		internal bool FStandardNullBehavior;
		/// <summary>
		/// Holds sixteen handlers for binary and unary operators. Each is reached at index operator
		/// minus toADD, and BuildOperatorsTable fills the slots.
		/// </summary>
		internal TEDBOperatorEvaluator[] FOperatorsTable = new TEDBOperatorEvaluator[16];

		/// <summary>
		/// Holds twelve handlers for operators that take an argument list (BETWEEN, IN, LIKE and
		/// their NOT forms). Each is reached at index operator minus toBETWEEN.
		/// </summary>
		internal TEDBOperatorEvaluator[]
			FExtOperatorsTable = new TEDBOperatorEvaluator[12];

		/// <summary>
		/// Holds function handlers, reached at index operator minus toABORTED. The array has 93
		/// slots; BuildFunctionsTable fills them.
		/// </summary>
		internal TEDBFunctionEvaluator[] FFunctionsTable = new TEDBFunctionEvaluator[93];

		/// <summary>
		/// True for a value that is neither infinite nor NaN; the float results below are checked
		/// with it before they are stored.
		/// </summary>
		internal static bool IsFinite(double Value)
		{
			return !double.IsInfinity(Value) && !double.IsNaN(Value);
		}

		/// <summary>
		/// EvaluateNextToken computes the index as operator minus toADD, so slot n must hold the
		/// handler for the operator n places after toADD in the enum. The slots here run in
		/// alphabetical order from ADD to SUBINTERVAL. Inserting or reordering an entry without the
		/// same change to the enum sends operators to the wrong handler.
		/// </summary>
		internal void BuildOperatorsTable()
		{
			FOperatorsTable[0] = new TEDBOperatorEvaluator(EvaluateADD);
			FOperatorsTable[1] = new TEDBOperatorEvaluator(EvaluateAND);
			FOperatorsTable[2] = new TEDBOperatorEvaluator(EvaluateDIV);
			FOperatorsTable[3] = new TEDBOperatorEvaluator(EvaluateEQ);
			FOperatorsTable[4] = new TEDBOperatorEvaluator(EvaluateGE);
			FOperatorsTable[5] = new TEDBOperatorEvaluator(EvaluateGT);
			FOperatorsTable[6] = new TEDBOperatorEvaluator(EvaluateLE);
			FOperatorsTable[7] = new TEDBOperatorEvaluator(EvaluateLT);
			FOperatorsTable[8] = new TEDBOperatorEvaluator(EvaluateMOD);
			FOperatorsTable[9] = new TEDBOperatorEvaluator(EvaluateMUL);
			FOperatorsTable[10] = new TEDBOperatorEvaluator(EvaluateNE);
			FOperatorsTable[11] = new TEDBOperatorEvaluator(EvaluateNEGATE);
			FOperatorsTable[12] = new TEDBOperatorEvaluator(EvaluateNOT);
			FOperatorsTable[13] = new TEDBOperatorEvaluator(EvaluateOR);
			FOperatorsTable[14] = new TEDBOperatorEvaluator(EvaluateSUB);
			FOperatorsTable[15] = new TEDBOperatorEvaluator(EvaluateSUBINTERVAL);
		} // BuildOperatorsTable

		/// <summary>
		/// Uses the same placement rule as BuildOperatorsTable, counted from toBETWEEN. For
		/// example, CONTAINS in slot 1 is reached only if toCONTAINS is the enum member directly
		/// after toBETWEEN.
		/// </summary>
		internal void BuildExtOperatorsTable()
		{
			FExtOperatorsTable[0] = new TEDBOperatorEvaluator(
				EvaluateBETWEEN
				); // EvaluateBETWEEN
			FExtOperatorsTable[1] = new TEDBOperatorEvaluator(EvaluateCONTAINS);
			FExtOperatorsTable[2] = new TEDBOperatorEvaluator(
				EvaluateCONTAINSANY
				); // EvaluateCONTAINSANY
			FExtOperatorsTable[3] = new TEDBOperatorEvaluator(EvaluateIN);
			FExtOperatorsTable[4] = new TEDBOperatorEvaluator(
				EvaluateISNOTNULL
				); // EvaluateISNOTNULL
			FExtOperatorsTable[5] = new TEDBOperatorEvaluator(EvaluateISNULL);
			FExtOperatorsTable[6] = new TEDBOperatorEvaluator(EvaluateLIKE);
			FExtOperatorsTable[7] = new TEDBOperatorEvaluator(
				EvaluateNOTBETWEEN
				); // EvaluateNOTBETWEEN
			FExtOperatorsTable[8] = new TEDBOperatorEvaluator(
				EvaluateNOTCONTAINS
				); // EvaluateNOTCONTAINS
			FExtOperatorsTable[9] = new TEDBOperatorEvaluator(
				EvaluateNOTCONTAINSANY
				); // EvaluateNOTCONTAINSANY
			FExtOperatorsTable[10] = new TEDBOperatorEvaluator(EvaluateNOTIN);
			FExtOperatorsTable[11] = new TEDBOperatorEvaluator(EvaluateNOTLIKE);
		} // BuildExtOperatorsTable

		/// <summary>
		/// Uses the same placement rule, counted from toABORTED. Some indices receive no entry here
		/// (9, 10, 34 and 86), so what matters is each entry's explicit index, not its position in
		/// this list.
		/// </summary>
		internal void BuildFunctionsTable()
		{
			FFunctionsTable[0] = new TEDBFunctionEvaluator(EvaluateABORTED);
			FFunctionsTable[1] = new TEDBFunctionEvaluator(EvaluateABS);
			FFunctionsTable[2] = new TEDBFunctionEvaluator(EvaluateACOS);
			FFunctionsTable[3] = new TEDBFunctionEvaluator(EvaluateASIN);
			FFunctionsTable[4] = new TEDBFunctionEvaluator(EvaluateATAN);
			FFunctionsTable[5] = new TEDBFunctionEvaluator(EvaluateATAN2);
			FFunctionsTable[6] = new TEDBFunctionEvaluator(EvaluateAVG);
			FFunctionsTable[7] = new TEDBFunctionEvaluator(EvaluateBOF);
			FFunctionsTable[8] = new TEDBFunctionEvaluator(EvaluateCARDINALITY);
			FFunctionsTable[11] = new TEDBFunctionEvaluator(EvaluateCAST);
			FFunctionsTable[12] = new TEDBFunctionEvaluator(EvaluateCEILING);
			FFunctionsTable[13] = new TEDBFunctionEvaluator(EvaluateCOALESCE);
			FFunctionsTable[14] = new TEDBFunctionEvaluator(EvaluateCOLCOUNT);
			FFunctionsTable[15] = new TEDBFunctionEvaluator(EvaluateCOLNAME);
			FFunctionsTable[16] = new TEDBFunctionEvaluator(EvaluateCONCAT);
			FFunctionsTable[17] = new TEDBFunctionEvaluator(EvaluateCOS);
			FFunctionsTable[18] = new TEDBFunctionEvaluator(EvaluateCOT);
			FFunctionsTable[19] = new TEDBFunctionEvaluator(EvaluateCOUNT);
			FFunctionsTable[20] = new TEDBFunctionEvaluator(EvaluateCURCOMPUTER);
			FFunctionsTable[21] = new TEDBFunctionEvaluator(
				EvaluateCURDATABASE
				); // EvaluateCURDATABASE
			FFunctionsTable[22] = new TEDBFunctionEvaluator(EvaluateCURDATE);
			FFunctionsTable[23] = new TEDBFunctionEvaluator(EvaluateCURGUID);
			FFunctionsTable[24] = new TEDBFunctionEvaluator(EvaluateCURTIME);
			FFunctionsTable[25] = new TEDBFunctionEvaluator(EvaluateCURTIMESTAMP);
			FFunctionsTable[26] = new TEDBFunctionEvaluator(EvaluateCURUSER);
			FFunctionsTable[27] = new TEDBFunctionEvaluator(EvaluateCURVERSION);
			FFunctionsTable[28] = new TEDBFunctionEvaluator(EvaluateDEGREES);
			FFunctionsTable[29] = new TEDBFunctionEvaluator(EvaluateEOF);
			FFunctionsTable[30] = new TEDBFunctionEvaluator(EvaluateERRORCODE);
			FFunctionsTable[31] = new TEDBFunctionEvaluator(EvaluateERRORMSG);
			FFunctionsTable[32] = new TEDBFunctionEvaluator(EvaluateEXISTS);
			FFunctionsTable[33] = new TEDBFunctionEvaluator(EvaluateEXP);
			FFunctionsTable[35] = new TEDBFunctionEvaluator(EvaluateEXTRACTDAY);
			FFunctionsTable[36] = new TEDBFunctionEvaluator(EvaluateEXTRACTDAYOFWEEK);
			FFunctionsTable[37] = new TEDBFunctionEvaluator(
				EvaluateEXTRACTDAYOFYEAR
				); // EvaluateEXTRACTDAYOFYEAR
			FFunctionsTable[38] = new TEDBFunctionEvaluator(EvaluateEXTRACTHOUR);
			FFunctionsTable[39] = new TEDBFunctionEvaluator(EvaluateEXTRACTMINUTE);
			FFunctionsTable[40] = new TEDBFunctionEvaluator(EvaluateEXTRACTMONTH);
			FFunctionsTable[41] = new TEDBFunctionEvaluator(EvaluateEXTRACTMSECOND);
			FFunctionsTable[42] = new TEDBFunctionEvaluator(EvaluateEXTRACTSECOND);
			FFunctionsTable[43] = new TEDBFunctionEvaluator(EvaluateEXTRACTWEEK);
			FFunctionsTable[44] = new TEDBFunctionEvaluator(EvaluateEXTRACTYEAR);
			FFunctionsTable[45] = new TEDBFunctionEvaluator(EvaluateFLOOR);
			FFunctionsTable[46] = new TEDBFunctionEvaluator(EvaluateICASE);
			FFunctionsTable[47] = new TEDBFunctionEvaluator(EvaluateIFNULL);
			FFunctionsTable[48] = new TEDBFunctionEvaluator(EvaluateIIF);
			FFunctionsTable[49] = new TEDBFunctionEvaluator(EvaluateINTRANS);
			FFunctionsTable[50] = new TEDBFunctionEvaluator(EvaluateLASTIDENTITY);
			FFunctionsTable[51] = new TEDBFunctionEvaluator(EvaluateLEFT);
			FFunctionsTable[52] = new TEDBFunctionEvaluator(EvaluateLENGTH);
			FFunctionsTable[53] = new TEDBFunctionEvaluator(EvaluateLIST);
			FFunctionsTable[54] = new TEDBFunctionEvaluator(EvaluateLOADINGUPDATES);
			FFunctionsTable[55] = new TEDBFunctionEvaluator(EvaluateLOG);
			FFunctionsTable[56] = new TEDBFunctionEvaluator(EvaluateLOG10);
			FFunctionsTable[57] = new TEDBFunctionEvaluator(EvaluateLOWER);
			FFunctionsTable[58] = new TEDBFunctionEvaluator(EvaluateMAX);
			FFunctionsTable[59] = new TEDBFunctionEvaluator(EvaluateMIN);
			FFunctionsTable[60] = new TEDBFunctionEvaluator(EvaluateNULLIF);
			FFunctionsTable[61] = new TEDBFunctionEvaluator(EvaluateOCCURS);
			FFunctionsTable[62] = new TEDBFunctionEvaluator(EvaluateOPERATION);
			FFunctionsTable[63] = new TEDBFunctionEvaluator(EvaluatePI);
			FFunctionsTable[64] = new TEDBFunctionEvaluator(EvaluatePOS);
			FFunctionsTable[65] = new TEDBFunctionEvaluator(EvaluatePOWER);
			FFunctionsTable[66] = new TEDBFunctionEvaluator(EvaluateQUOTEDSTR);
			FFunctionsTable[67] = new TEDBFunctionEvaluator(EvaluateRADIANS);
			FFunctionsTable[68] = new TEDBFunctionEvaluator(EvaluateRAND);
			FFunctionsTable[69] = new TEDBFunctionEvaluator(EvaluateREPEATSTR);
			FFunctionsTable[70] = new TEDBFunctionEvaluator(EvaluateREPLACE);
			FFunctionsTable[71] = new TEDBFunctionEvaluator(EvaluateRIGHT);
			FFunctionsTable[72] = new TEDBFunctionEvaluator(EvaluateROUND);
			FFunctionsTable[73] = new TEDBFunctionEvaluator(EvaluateROWCOUNT);
			FFunctionsTable[74] = new TEDBFunctionEvaluator(EvaluateROWSAFFECTED);
			FFunctionsTable[75] = new TEDBFunctionEvaluator(EvaluateRUNSUM);
			FFunctionsTable[76] = new TEDBFunctionEvaluator(EvaluateSENSITIVE);
			FFunctionsTable[77] = new TEDBFunctionEvaluator(EvaluateSIGN);
			FFunctionsTable[78] = new TEDBFunctionEvaluator(EvaluateSIN);
			FFunctionsTable[79] = new TEDBFunctionEvaluator(EvaluateSQRT);
			FFunctionsTable[80] = new TEDBFunctionEvaluator(EvaluateSTDDEV);
			FFunctionsTable[81] = new TEDBFunctionEvaluator(EvaluateSTMTRESULT);
			FFunctionsTable[82] = new TEDBFunctionEvaluator(EvaluateSUBSTRING);
			FFunctionsTable[83] = new TEDBFunctionEvaluator(EvaluateSUM);
			FFunctionsTable[84] = new TEDBFunctionEvaluator(EvaluateSUMSQUARE);
			FFunctionsTable[85] = new TEDBFunctionEvaluator(EvaluateTAN);
			FFunctionsTable[87] = new TEDBFunctionEvaluator(EvaluateTRIMBOTH);
			FFunctionsTable[88] = new TEDBFunctionEvaluator(EvaluateTRIMLEADING);
			FFunctionsTable[89] = new TEDBFunctionEvaluator(EvaluateTRIMTRAILING);
			FFunctionsTable[90] = new TEDBFunctionEvaluator(EvaluateTRUNCATE);
			FFunctionsTable[91] = new TEDBFunctionEvaluator(EvaluateUDF);
			FFunctionsTable[92] = new TEDBFunctionEvaluator(EvaluateUPPER);
		} // BuildFunctionsTable

		/// <summary>
		/// Returns a substring by 1-based position and clamps out-of-range input instead of
		/// throwing. A null source gives an empty string, an Index below 1 becomes 1, and an Index
		/// past the end or a Count of zero or less gives an empty string. Example: "abcdef" with
		/// Index 3 and Count 10 trims Count to 4 and returns "cdef".
		/// </summary>
		internal static string CopyString(string Source, int Index, int Count)
		{
			if (Source == null)
				return string.Empty;
			if (Index < 1)
				Index = 1;
			// An Index past the end returns before Count is trimmed, so Substring is never called
			// with a start beyond the string. For "abc", Index 4 returns an empty string.
			if (Index > Source.Length || Count <= 0)
				return string.Empty;
			// Characters left from Index to the end: for a length of 6 and an Index of 3 that is 6
			// - 3 + 1 = 4.
			if (Count > Source.Length - Index + 1)
				Count = Source.Length - Index + 1;
			// Index is 1-based and Substring is 0-based, hence the minus one.
			return Source.Substring(Index - 1, Count);
		} // CopyString

		/// <summary>
		/// The left operand's type picks the operation. Strings and memo blobs concatenate, bytes
		/// and binary blobs join, numbers add with the result widened to the wider operand, and
		/// dates, times and timestamps are shifted by intervals. A type pair with no case leaves
		/// the result value as it was.
		/// </summary>
		internal void EvaluateADD(TEDBExprToken Token)
		{
			byte[] TempBytes = new byte[] {};
			// Both operands are evaluated before any null test, so neither side is skipped even
			// when the other is null.
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			// In standard mode, one null operand makes the whole sum null. In the other mode the
			// switch below runs on the null operand's stored value.
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			}

			// The right operand is read with AsString whatever its own type, so the left operand
			// alone decides that this is concatenation; 'ab' plus a number gives 'ab' followed by
			// the number's string form.
			if (
				Token.LeftToken.DataType == (int) TEDBDataType.dtSTRING
				|| (Token.LeftToken.DataType == (int) TEDBDataType.dtBLOB
					&& Token.LeftToken.SubType == (int) TEDBBlobSubType.stMEMO)
			)
				Token.Value.AsString = Token.LeftToken.Value.AsString
					+ Token.RightToken.Value.AsString;
			else
				if (
					Token.LeftToken.DataType == (int) TEDBDataType.dtBYTES
					|| (Token.LeftToken.DataType == (int) TEDBDataType.dtBLOB
						&& Token.LeftToken.SubType == (int) TEDBBlobSubType.stBINARY)
				)
				{
					// The array is sized for both byte counts. For example [1,2] plus [3] gives a
					// three-byte array, filled with the left bytes first and then the right:
					// [1,2,3].
					TempBytes = new byte[
						edbcommon.ByteLength(Token.LeftToken.Value.AsBytes) + edbcommon.ByteLength(Token.RightToken.Value.AsBytes)
						];
					edbcommon.MoveBytes(Token.LeftToken.Value.AsBytes, 0, ref TempBytes, 0,
						edbcommon.ByteLength(Token.LeftToken.Value.AsBytes));
					// The right bytes start at an offset equal to the left operand's byte length,
					// directly after the copied left bytes.
					edbcommon.MoveBytes(Token.RightToken.Value.AsBytes, 0, ref TempBytes,
						edbcommon.ByteLength(Token.LeftToken.Value.AsBytes),
						edbcommon.ByteLength(Token.RightToken.Value.AsBytes));
					Token.Value.AsBytes = TempBytes;
				} // if
				else
					switch (Token.LeftToken.DataType)
					{
						// Numeric pairs are widened, not kept in the left type. Two small ints add
						// as C# ints, so 30000 + 30000 stores 60000, which a small int could not
						// hold.
						case (int) TEDBDataType.dtSHORTINT:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtSHORTINT:
									Token.Value.AsInteger =
										Token.LeftToken.Value.AsSmallInt
										+ Token.RightToken.Value.AsSmallInt;
									break;

								case (int) TEDBDataType.dtINTEGER:
									Token.Value.AsInteger =
										Token.LeftToken.Value.AsSmallInt
										+ Token.RightToken.Value.AsInteger;
									break;

								case (int) TEDBDataType.dtLARGEINT:
									// Adding a large int on either side gives a large int result.
									Token.Value.AsLargeInt =
										Token.LeftToken.Value.AsSmallInt
										+ Token.RightToken.Value.AsLargeInt;
									break;

								// Any float result is tested with IsFinite. An OverflowException
								// is thrown instead of storing an infinity or NaN, for example
								// when two values near the double maximum are added.
								case (int) TEDBDataType.dtFLOAT:
									double R;
									if (IsFinite(R = Token.LeftToken.Value.AsSmallInt
										+ Token.RightToken.Value.AsDouble))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								// The small int is widened to int before it becomes a Currency,
								// and the sum is then done in Currency.
								case (int) TEDBDataType.dtCURRENCY:
									Token.Value.AsCurrency =
										(Currency) (int) Token.LeftToken.Value.AsSmallInt
										+ Token.RightToken.Value.AsCurrency;
									break;

								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsYearMonthInterval =
										Token.LeftToken.Value.AsYearMonthInterval
										+ Token.RightToken.Value.AsYearMonthInterval;
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsDayTimeInterval =
										Token.LeftToken.Value.AsDayTimeInterval
										+ Token.RightToken.Value.AsDayTimeInterval;
									break;
							} // switch
							break;

						// Integer on the left follows the same grid as small int: an int result
						// with small int or int, a large int result with large int, a checked
						// double with float, and Currency with Currency.
						case (int) TEDBDataType.dtINTEGER:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtSHORTINT:
									Token.Value.AsInteger =
										Token.LeftToken.Value.AsInteger
										+ Token.RightToken.Value.AsSmallInt;
									break;

								case (int) TEDBDataType.dtINTEGER:
									Token.Value.AsInteger =
										Token.LeftToken.Value.AsInteger
										+ Token.RightToken.Value.AsInteger;
									break;

								case (int) TEDBDataType.dtLARGEINT:
									Token.Value.AsLargeInt =
										Token.LeftToken.Value.AsInteger
										+ Token.RightToken.Value.AsLargeInt;
									break;

								case (int) TEDBDataType.dtFLOAT:
									double R;
									if (IsFinite(R = Token.LeftToken.Value.AsInteger
										+ Token.RightToken.Value.AsDouble))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								case (int) TEDBDataType.dtCURRENCY:
									Token.Value.AsCurrency =
										(Currency) Token.LeftToken.Value.AsInteger
										+ Token.RightToken.Value.AsCurrency;
									break;

								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsYearMonthInterval =
										Token.LeftToken.Value.AsYearMonthInterval
										+ Token.RightToken.Value.AsYearMonthInterval;
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsDayTimeInterval =
										Token.LeftToken.Value.AsDayTimeInterval
										+ Token.RightToken.Value.AsDayTimeInterval;
									break;
							} // switch
							break;

						case (int) TEDBDataType.dtLARGEINT:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtSHORTINT:
									Token.Value.AsLargeInt =
										Token.LeftToken.Value.AsLargeInt
										+ Token.RightToken.Value.AsSmallInt;
									break;

								case (int) TEDBDataType.dtINTEGER:
									Token.Value.AsLargeInt =
										Token.LeftToken.Value.AsLargeInt
										+ Token.RightToken.Value.AsInteger;
									break;

								case (int) TEDBDataType.dtLARGEINT:
									Token.Value.AsLargeInt =
										Token.LeftToken.Value.AsLargeInt
										+ Token.RightToken.Value.AsLargeInt;
									break;

								case (int) TEDBDataType.dtFLOAT:
									double R;
									// The large int is first converted to double and checked on
									// its own, then the sum is checked again; R holds the
									// converted value and then the sum.
									if (IsFinite(R = (IsFinite(R =
											(double) Token.LeftToken.Value.AsLargeInt)
										? R
										: throw new OverflowException()) + Token.RightToken.Value.AsDouble))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								case (int) TEDBDataType.dtCURRENCY:
									Token.Value.AsCurrency =
										(Currency) Token.LeftToken.Value.AsLargeInt
										+ Token.RightToken.Value.AsCurrency;
									break;

								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsYearMonthInterval =
										Token.LeftToken.Value.AsYearMonthInterval
										+ Token.RightToken.Value.AsYearMonthInterval;
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsDayTimeInterval =
										Token.LeftToken.Value.AsDayTimeInterval
										+ Token.RightToken.Value.AsDayTimeInterval;
									break;
							} // switch
							break;

						// Float on the left gives a double result for every numeric right operand,
						// and each result passes the IsFinite check.
						case (int) TEDBDataType.dtFLOAT:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtSHORTINT:
									// R, declared in this case, is in scope for the whole switch
									// block, so the following cases assign it without declaring it
									// again. Moving or deleting this declaration breaks those
									// cases.
									double R;
									if (IsFinite(R = Token.LeftToken.Value.AsDouble
										+ Token.RightToken.Value.AsSmallInt))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								case (int) TEDBDataType.dtINTEGER:
									if (IsFinite(R = Token.LeftToken.Value.AsDouble
										+ Token.RightToken.Value.AsInteger))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								case (int) TEDBDataType.dtLARGEINT:
									if (IsFinite(R = Token.LeftToken.Value.AsDouble
										+ (IsFinite(R =
											(double) Token.RightToken.Value.AsLargeInt)
											? R
											: throw new OverflowException())))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								case (int) TEDBDataType.dtFLOAT:
									if (IsFinite(R = Token.LeftToken.Value.AsDouble
										+ Token.RightToken.Value.AsDouble))
										Token.Value.AsDouble = R;
									else
										throw new OverflowException();
									break;

								// With Currency on the right, the float is converted to Currency
								// first. The sum is done in Currency and then stored as a double,
								// with no IsFinite check.
								case (int) TEDBDataType.dtCURRENCY:
									Token.Value.AsDouble =
										(double)
										((Currency) Token.LeftToken.Value.AsDouble
											+ Token.RightToken.Value.AsCurrency);
									break;
							} // switch
							break;

						// Currency on the left keeps a Currency result for integer and Currency
						// right operands. Only a float right operand yields a double.
						case (int) TEDBDataType.dtCURRENCY:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtSHORTINT:
									Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
										+ (Currency) (int) Token.RightToken.Value.AsSmallInt;
									break;

								case (int) TEDBDataType.dtINTEGER:
									Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
										+ (Currency) Token.RightToken.Value.AsInteger;
									break;

								case (int) TEDBDataType.dtLARGEINT:
									Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
										+ (Currency) Token.RightToken.Value.AsLargeInt;
									break;

								// This mirrors the float-plus-Currency case: the arithmetic is
								// done in Currency and the result is stored as a double.
								case (int) TEDBDataType.dtFLOAT:
									Token.Value.AsDouble =
										(double)
										(Token.LeftToken.Value.AsCurrency
											+ (Currency) Token.RightToken.Value.AsDouble);
									break;

								case (int) TEDBDataType.dtCURRENCY:
									Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
										+ Token.RightToken.Value.AsCurrency;
									break;
							} // switch
							break;

						// A date plus a year-month interval stays a date. A date plus a day-time
						// interval becomes a timestamp, because the date is converted to a
						// timestamp before the interval is added.
						case (int) TEDBDataType.dtDATE:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsDate = edbdatetime.AddYearMonthIntervalToDate(
										Token.LeftToken.Value.AsDate,
										Token.RightToken.Value.AsYearMonthInterval,
										Token.RightToken.SubType
										); // Token.Value.AsDate
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsTimeStamp = edbdatetime.AddDayTimeIntervalToTimeStamp(
										edbdatetime.DateToTimeStamp(
											Token.LeftToken.Value.AsDate, false
											), // edbdatetime.DateToTimeStamp
										Token.RightToken.Value.AsDayTimeInterval,
										Token.RightToken.SubType
										); // Token.Value.AsTimeStamp
									break;
							} // switch
							break;

						// Only a day-time interval can be added to a time. Any other right type
						// leaves the result untouched.
						case (int) TEDBDataType.dtTIME:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsTime = edbdatetime.AddDayTimeIntervalToTime(
										Token.LeftToken.Value.AsTime,
										Token.RightToken.Value.AsDayTimeInterval,
										Token.RightToken.SubType
										); // Token.Value.AsTime
									break;
							} // switch
							break;

						// A timestamp accepts either interval kind, and the result stays a
						// timestamp.
						case (int) TEDBDataType.dtTIMESTAMP:
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsTimeStamp = edbdatetime.AddYearMonthIntervalToTimeStamp(
										Token.LeftToken.Value.AsTimeStamp,
										Token.RightToken.Value.AsYearMonthInterval,
										Token.RightToken.SubType
										); // Token.Value.AsTimeStamp
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsTimeStamp = edbdatetime.AddDayTimeIntervalToTimeStamp(
										Token.LeftToken.Value.AsTimeStamp,
										Token.RightToken.Value.AsDayTimeInterval,
										Token.RightToken.SubType
										); // Token.Value.AsTimeStamp
									break;
							} // switch
							break;

						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							// An interval before a date or timestamp (or a day-time interval
							// before a time) adds as the mirrored cases above. Any other right
							// operand is read as an interval of the same kind.
							switch (Token.RightToken.DataType)
							{
								case (int) TEDBDataType.dtDATE:
									Token.Value.AsDate = edbdatetime.AddYearMonthIntervalToDate(
										Token.RightToken.Value.AsDate,
										Token.LeftToken.Value.AsYearMonthInterval,
										Token.LeftToken.SubType
										); // Token.Value.AsDate
									break;

								case (int) TEDBDataType.dtTIMESTAMP:
									Token.Value.AsTimeStamp = edbdatetime.AddYearMonthIntervalToTimeStamp(
										Token.RightToken.Value.AsTimeStamp,
										Token.LeftToken.Value.AsYearMonthInterval,
										Token.LeftToken.SubType
										); // Token.Value.AsTimeStamp
									break;

								default:
									Token.Value.AsYearMonthInterval =
										Token.LeftToken.Value.AsYearMonthInterval
										+ Token.RightToken.Value.AsYearMonthInterval;
									break;
							} // switch
							break;

						// A day-time interval on the left shifts a date, timestamp or time on the
						// right. Any other right operand is summed as a second day-time interval.
						case (int) TEDBDataType.dtTIMEINTERVAL:
							switch (Token.RightToken.DataType)
							{
								// A DATE on the right is read through AsTimeStamp, as its midnight.
								case (int) TEDBDataType.dtDATE:
								case (int) TEDBDataType.dtTIMESTAMP:
									Token.Value.AsTimeStamp = edbdatetime.AddDayTimeIntervalToTimeStamp(
										Token.RightToken.Value.AsTimeStamp,
										Token.LeftToken.Value.AsDayTimeInterval,
										Token.LeftToken.SubType
										); // Token.Value.AsTimeStamp
									break;

								case (int) TEDBDataType.dtTIME:
									Token.Value.AsTime = edbdatetime.AddDayTimeIntervalToTime(
										Token.RightToken.Value.AsTime,
										Token.LeftToken.Value.AsDayTimeInterval,
										Token.LeftToken.SubType
										); // Token.Value.AsTime
									break;

								default:
									Token.Value.AsDayTimeInterval =
										Token.LeftToken.Value.AsDayTimeInterval
										+ Token.RightToken.Value.AsDayTimeInterval;
									break;
							} // switch
							break;
					} // switch
		} // EvaluateADD

		/// <summary>
		/// Three-valued AND that looks at the left side first. If the left side is false, the
		/// result is false and the right side is never evaluated. If the left side is true, the
		/// result is the right side, or null when that is null in standard mode. If the left side
		/// is null, the right side is always evaluated: in standard mode NULL AND FALSE is false,
		/// while NULL AND TRUE and NULL AND NULL are null; in the other mode the right side's
		/// boolean is taken as is.
		/// </summary>
		internal void EvaluateAND(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			if (Token.LeftToken.Value.Null)
			{
				EvaluateNextToken(Token.RightToken);
				if (FStandardNullBehavior)
				{
					// Only a false right side escapes the null result here, because false decides
					// an AND whatever the unknown left side is.
					if (Token.RightToken.Value.Null || Token.RightToken.Value.AsBoolean)
					{
						Token.Value.Null = true;
						return;
					}
				} // if

				// In standard mode this line is reached only when the right side is false, so it
				// stores false. In the other mode it passes on the right side's boolean, so NULL
				// AND TRUE is true.
				Token.Value.AsBoolean = Token.RightToken.Value.AsBoolean;
			}		 // if
			else
				if (Token.LeftToken.Value.AsBoolean)
				{
					EvaluateNextToken(Token.RightToken);
					if (FStandardNullBehavior && Token.RightToken.Value.Null)
						Token.Value.Null = true;
					else
						Token.Value.AsBoolean = (Token.LeftToken.Value.AsBoolean
							&& Token.RightToken.Value.AsBoolean);
				} // if
				else
				{
					// Short circuit: the right token is not evaluated, so its value may be unset
					// or may hold a result from an earlier evaluation.
					Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean;
				} // else
		} // EvaluateAND

		/// <summary>
		/// Every integer and float pair divides as doubles and never as integers, so 7 / 2 gives
		/// 3.5. A zero divisor of any numeric type gives null instead of raising. Currency pairs
		/// stay Currency, and an interval divided by an integer stays an interval. Date, time and
		/// timestamp on the left leave the result untouched.
		/// </summary>
		internal void EvaluateDIV(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			}

			switch (Token.LeftToken.DataType)
			{
				case (int) TEDBDataType.dtSHORTINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							// The zero test comes before dividing, so 5 / 0 ends as null rather
							// than as an infinity that IsFinite would turn into an
							// OverflowException.
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = (double) Token.LeftToken.Value.AsSmallInt
									/ (double) Token.RightToken.Value.AsSmallInt))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = (double) Token.LeftToken.Value.AsSmallInt
									/ (double) Token.RightToken.Value.AsInteger))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								// The large int divisor is converted to double and checked before
								// use, and the small int dividend is widened by the division
								// itself.
								if (IsFinite(R =
									Token.LeftToken.Value.AsSmallInt
									/ (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtFLOAT:
							if (Token.RightToken.Value.AsDouble == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsSmallInt
									/ Token.RightToken.Value.AsDouble))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtCURRENCY:
							// Currency division keeps a Currency result, so the quotient is held
							// at Currency precision rather than as a double.
							if (Token.RightToken.Value.AsCurrency == (Currency) 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									((Currency) (int) Token.LeftToken.Value.AsSmallInt
										/ Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtINTEGER:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = (double) Token.LeftToken.Value.AsInteger
									/ (double) Token.RightToken.Value.AsSmallInt))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = (double) Token.LeftToken.Value.AsInteger
									/ (double) Token.RightToken.Value.AsInteger))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsInteger
									/ (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtFLOAT:
							if (Token.RightToken.Value.AsDouble == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = (Token.LeftToken.Value.AsInteger
									/ Token.RightToken.Value.AsDouble)))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtCURRENCY:
							if (Token.RightToken.Value.AsCurrency == (Currency) 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									((Currency) Token.LeftToken.Value.AsInteger
										/ Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtLARGEINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								// The large int dividend is converted and checked first, then the
								// quotient is checked.
								if (IsFinite(R =
									(IsFinite(R = (double) Token.LeftToken.Value.AsLargeInt)
										   ? R
										   : throw new OverflowException())
									   / Token.RightToken.Value.AsSmallInt))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R =
									(IsFinite(R =
											(double) Token.LeftToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())
									/ Token.RightToken.Value.AsInteger))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R =
									(IsFinite(R = (double) Token.LeftToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())
									/ (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtFLOAT:
							if (Token.RightToken.Value.AsDouble == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R =
									(IsFinite(R = (double) Token.LeftToken.Value.AsLargeInt)
										   ? R
										   : throw new OverflowException())
									   / Token.RightToken.Value.AsDouble))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtCURRENCY:
							if (Token.RightToken.Value.AsCurrency == (Currency) 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									((Currency) Token.LeftToken.Value.AsLargeInt
										/ Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtFLOAT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsDouble
									/ Token.RightToken.Value.AsSmallInt))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsDouble
									/ Token.RightToken.Value.AsInteger))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsDouble
									/ (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
										? R
										: throw new OverflowException())))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtFLOAT:
							if (Token.RightToken.Value.AsDouble == 0)
								Token.Value.Null = true;
							else
							{
								double R;
								if (IsFinite(R = Token.LeftToken.Value.AsDouble
									/ Token.RightToken.Value.AsDouble))
									Token.Value.AsDouble = R;
								else
									throw new OverflowException();
							} // else

							break;

						case (int) TEDBDataType.dtCURRENCY:
							// For a float divided by Currency, the float becomes Currency and the
							// Currency quotient is stored as a double, with no finiteness check.
							if (Token.RightToken.Value.AsCurrency == (Currency) 0)
								Token.Value.Null = true;
							else
								Token.Value.AsDouble = (Currency) Token.LeftToken.Value.AsDouble
									/ Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtCURRENCY:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									(Token.LeftToken.Value.AsCurrency
										/ (Currency) (int) Token.RightToken.Value.AsSmallInt);
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									(Token.LeftToken.Value.AsCurrency
										/ (Currency) Token.RightToken.Value.AsInteger);
							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									(Token.LeftToken.Value.AsCurrency
										/ (Currency) Token.RightToken.Value.AsLargeInt);
							break;

						case (int) TEDBDataType.dtFLOAT:
							// The zero test on a float divisor is an exact comparison with 0. A
							// very small nonzero divisor passes the test, and its quotient then
							// goes through the overflow check.
							if (Token.RightToken.Value.AsDouble == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsDouble = (double)
										(Token.LeftToken.Value.AsCurrency
											/ (Currency) Token.RightToken.Value.AsDouble
										);
							break;

						case (int) TEDBDataType.dtCURRENCY:
							if (Token.RightToken.Value.AsCurrency == (Currency) 0)
								Token.Value.Null = true;
							else
								Token.Value.AsCurrency = (Currency)
									(Token.LeftToken.Value.AsCurrency
										/ Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				// Date, time and timestamp are not divisible. These three cases exist only to
				// leave the result untouched.
				case (int) TEDBDataType.dtDATE:
					break;

				case (int) TEDBDataType.dtTIME:
					break;

				case (int) TEDBDataType.dtTIMESTAMP:
					break;

				// An interval divided by an integer count uses the divide helper, which takes the
				// count first and the interval with its SubType after. There is no zero test on
				// the count here.
				case (int) TEDBDataType.dtYEARMONTHINTERVAL:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsYearMonthInterval =
								edbdatetime.DivideYearMonthInterval(
									Token.RightToken.Value.AsSmallInt,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsYearMonthInterval =
								edbdatetime.DivideYearMonthInterval(
									Token.RightToken.Value.AsInteger,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsYearMonthInterval =
								edbdatetime.DivideYearMonthInterval(
									Token.RightToken.Value.AsLargeInt,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIMEINTERVAL:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsDayTimeInterval =
								edbdatetime.DivideDayTimeInterval(
									Token.RightToken.Value.AsSmallInt,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsDayTimeInterval =
								edbdatetime.DivideDayTimeInterval(
									Token.RightToken.Value.AsInteger,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsDayTimeInterval =
								edbdatetime.DivideDayTimeInterval(
									Token.RightToken.Value.AsLargeInt,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;
					} // switch
					break;
			} // switch
		} // EvaluateDIV

		/// <summary>
		/// Compares with the left operand's collation and the token's PartialLength. Compare
		/// returns -1, 0 or 1 as these handlers read it. The null test uses AnyNull rather than
		/// Null; for row values the two can differ, since EvaluateRowValue sets Null only when
		/// every element is null.
		/// </summary>
		internal void EvaluateEQ(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			}

			Token.Value.AsBoolean = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation) == 0;
		} // EvaluateEQ

		/// <summary>
		/// A single Compare call serves both conditions: a result of 1 or 0 passes, so 5 &gt;= 5 is
		/// true and 4 &gt;= 5 is false.
		/// </summary>
		internal void EvaluateGE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			int Compare = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation);
			Token.Value.AsBoolean = (Compare == 1 || Compare == 0);
		} // EvaluateGE

		/// <summary>
		/// True only for a Compare result of 1. Equal values give 0, so 5 &gt; 5 is false.
		/// </summary>
		internal void EvaluateGT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsBoolean = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation) == 1;
		} // EvaluateGT

		/// <summary>
		/// A Compare result of -1 or 0 passes, so 5 &lt;= 5 is true.
		/// </summary>
		internal void EvaluateLE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			int Compare = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation);
			Token.Value.AsBoolean = (Compare == -1 || Compare == 0);
		} // EvaluateLE

		/// <summary>
		/// True only for a Compare result of -1.
		/// </summary>
		internal void EvaluateLT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsBoolean = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation) == -1;
		} // EvaluateLT

		/// <summary>
		/// Integer remainder with C# % semantics, so the sign follows the dividend: -7 MOD 3 is -1
		/// and 7 MOD -3 is 1. A zero divisor gives null. Small int and int pairs store an int, any
		/// large int operand stores a large int, and intervals take the remainder of their raw
		/// values. Floats and other types leave the result untouched.
		/// </summary>
		internal void EvaluateMOD(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			switch (Token.LeftToken.DataType)
			{
				case (int) TEDBDataType.dtSHORTINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsInteger =
									Token.LeftToken.Value.AsSmallInt
									% Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsInteger =
									Token.LeftToken.Value.AsSmallInt
									% Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsLargeInt =
									Token.LeftToken.Value.AsSmallInt
									% Token.RightToken.Value.AsLargeInt;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtINTEGER:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsInteger =
									Token.LeftToken.Value.AsInteger
									% Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsInteger =
									Token.LeftToken.Value.AsInteger
									% Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsLargeInt =
									Token.LeftToken.Value.AsInteger
									% Token.RightToken.Value.AsLargeInt;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtLARGEINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							if (Token.RightToken.Value.AsSmallInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsLargeInt =
									Token.LeftToken.Value.AsLargeInt
									% Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (Token.RightToken.Value.AsInteger == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsLargeInt =
									Token.LeftToken.Value.AsLargeInt
									% Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (Token.RightToken.Value.AsLargeInt == 0)
								Token.Value.Null = true;
							else
								Token.Value.AsLargeInt =
									Token.LeftToken.Value.AsLargeInt
									% Token.RightToken.Value.AsLargeInt;
							break;
					} // switch
					break;

				// Only the left type is checked; the right operand is read as the same interval
				// kind, and a raw value of zero gives null.
				case (int) TEDBDataType.dtYEARMONTHINTERVAL:
					if (Token.RightToken.Value.AsYearMonthInterval == 0)
						Token.Value.Null = true;
					else
						Token.Value.AsYearMonthInterval =
							Token.LeftToken.Value.AsYearMonthInterval
							% Token.RightToken.Value.AsYearMonthInterval;
					break;

				case (int) TEDBDataType.dtTIMEINTERVAL:
					if (Token.RightToken.Value.AsDayTimeInterval == 0)
						Token.Value.Null = true;
					else
						Token.Value.AsDayTimeInterval =
							Token.LeftToken.Value.AsDayTimeInterval
							% Token.RightToken.Value.AsDayTimeInterval;
					break;
			} // switch
		} // EvaluateMOD

		/// <summary>
		/// Numbers follow the same type grid as ADD: the result is widened to the wider operand,
		/// floats are checked with IsFinite, and Currency mixed with float is computed in Currency
		/// and stored as a double. A number times an interval, in either order, scales the interval
		/// through the multiply helper, which takes the count first. Date, time and timestamp leave
		/// the result untouched.
		/// </summary>
		internal void EvaluateMUL(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			switch (Token.LeftToken.DataType)
			{
				case (int) TEDBDataType.dtSHORTINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							// Two small ints multiply as C# ints, so 300 * 300 stores 90000.
							Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt
								* Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt
								* Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt
								* Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsSmallInt
								* Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								(int) Token.LeftToken.Value.AsSmallInt
								* Token.RightToken.Value.AsCurrency;
							break;

						// A count on the left and an interval on the right are passed to the
						// helper as count first, then the interval and its SubType.
						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.LeftToken.Value.AsSmallInt,
									Token.RightToken.Value.AsYearMonthInterval,
									Token.RightToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.LeftToken.Value.AsSmallInt,
									Token.RightToken.Value.AsDayTimeInterval,
									Token.RightToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtINTEGER:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsInteger = Token.LeftToken.Value.AsInteger
								* Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsInteger = Token.LeftToken.Value.AsInteger
								* Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger
								* Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsInteger
								* Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								Token.LeftToken.Value.AsInteger
								* Token.RightToken.Value.AsCurrency;
							break;

						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.LeftToken.Value.AsInteger,
									Token.RightToken.Value.AsYearMonthInterval,
									Token.RightToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.LeftToken.Value.AsInteger,
									Token.RightToken.Value.AsDayTimeInterval,
									Token.RightToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtLARGEINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								* Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								* Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								* Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R =
								(IsFinite(R = (double) Token.LeftToken.Value.AsLargeInt)
									   ? R
									   : throw new OverflowException())
								   * Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								Token.LeftToken.Value.AsLargeInt
								* Token.RightToken.Value.AsCurrency;
							break;

						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.LeftToken.Value.AsLargeInt,
									Token.RightToken.Value.AsYearMonthInterval,
									Token.RightToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.LeftToken.Value.AsLargeInt,
									Token.RightToken.Value.AsDayTimeInterval,
									Token.RightToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtFLOAT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							// R is declared once for this switch block and reused by the cases
							// that follow.
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								* Token.RightToken.Value.AsSmallInt))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								* Token.RightToken.Value.AsInteger))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtLARGEINT:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								* (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
									? R
									: throw new OverflowException())))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtFLOAT:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								* Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsDouble =
								(double)
								((Currency) Token.LeftToken.Value.AsDouble
									* Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtCURRENCY:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								* (Currency) (int) Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								* (Currency) Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								* (Currency) Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							Token.Value.AsDouble =
								(double)
								(Token.LeftToken.Value.AsCurrency
									* (Currency) Token.RightToken.Value.AsDouble);
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								* Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtDATE:
					break;

				case (int) TEDBDataType.dtTIME:
					break;

				case (int) TEDBDataType.dtTIMESTAMP:
					break;

				// An interval on the left times a count gives the same call as the mirrored case
				// above, with the operands swapped into helper order.
				case (int) TEDBDataType.dtYEARMONTHINTERVAL:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.RightToken.Value.AsSmallInt,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.RightToken.Value.AsInteger,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsYearMonthInterval =
								edbdatetime.MultiplyYearMonthInterval(
									Token.RightToken.Value.AsLargeInt,
									Token.LeftToken.Value.AsYearMonthInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsYearMonthInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIMEINTERVAL:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.RightToken.Value.AsSmallInt,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.RightToken.Value.AsInteger,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsDayTimeInterval =
								edbdatetime.MultiplyDayTimeInterval(
									Token.RightToken.Value.AsLargeInt,
									Token.LeftToken.Value.AsDayTimeInterval,
									Token.LeftToken.SubType
									); // Token.Value.AsDayTimeInterval
							break;
					} // switch
					break;
			} // switch
		} // EvaluateMUL

		/// <summary>
		/// True for any Compare result other than 0.
		/// </summary>
		internal void EvaluateNE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.AnyNull || Token.RightToken.Value.AnyNull)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsBoolean = Token.LeftToken.Value.Compare(Token.RightToken.Value,
				Token.PartialLength, false, Token.LeftToken.Collation) != 0;
		} // EvaluateNE

		/// <summary>
		/// Unary minus that reads only the left token. A small int is negated as an int and cast
		/// back to short. Date, time and timestamp leave the result untouched.
		/// </summary>
		internal void EvaluateNEGATE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			if (FStandardNullBehavior && Token.LeftToken.Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.LeftToken.DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
						Token.Value.AsSmallInt = (short) -Token.LeftToken.Value.AsSmallInt;
						break;

					case (int) TEDBDataType.dtINTEGER:
						Token.Value.AsInteger = -Token.LeftToken.Value.AsInteger;
						break;

					case (int) TEDBDataType.dtLARGEINT:
						Token.Value.AsLargeInt = -Token.LeftToken.Value.AsLargeInt;
						break;

					case (int) TEDBDataType.dtFLOAT:
						double R;
						if (IsFinite(R = -Token.LeftToken.Value.AsDouble))
							Token.Value.AsDouble = R;
						else
							throw new OverflowException();
						break;

					case (int) TEDBDataType.dtCURRENCY:
						Token.Value.AsCurrency = -Token.LeftToken.Value.AsCurrency;
						break;

					case (int) TEDBDataType.dtDATE:
						break;

					case (int) TEDBDataType.dtTIME:
						break;

					case (int) TEDBDataType.dtTIMESTAMP:
						break;

					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						Token.Value.AsYearMonthInterval =
							-Token.LeftToken.Value.AsYearMonthInterval;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsDayTimeInterval = -Token.LeftToken.Value.AsDayTimeInterval;
						break;
				} // switch
		} // EvaluateNEGATE

		/// <summary>
		/// In the other null mode a null operand is inverted from whatever its AsBoolean returns.
		/// </summary>
		internal void EvaluateNOT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			if (FStandardNullBehavior && Token.LeftToken.Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsBoolean = !Token.LeftToken.Value.AsBoolean;
		} // EvaluateNOT

		/// <summary>
		/// Three-valued OR that looks at the left side first. If the left side is true, the result
		/// is true and the right side is not evaluated. If the left side is false, the result is
		/// the right side, or null when that is null in standard mode. If the left side is null in
		/// standard mode, the right side is evaluated and only TRUE gives true; FALSE or NULL give
		/// null. In the other mode a null left side is not special-cased and goes through the
		/// boolean branches using its AsBoolean.
		/// </summary>
		internal void EvaluateOR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			if (FStandardNullBehavior && Token.LeftToken.Value.Null)
			{
				EvaluateNextToken(Token.RightToken);
				if (Token.RightToken.Value.Null || !Token.RightToken.Value.AsBoolean)
					Token.Value.Null = true;
				else
					Token.Value.AsBoolean = Token.RightToken.Value.AsBoolean;
			} // if
			else
				if (!Token.LeftToken.Value.AsBoolean)
				{
					EvaluateNextToken(Token.RightToken);
					if (FStandardNullBehavior && Token.RightToken.Value.Null)
						Token.Value.Null = true;
					else
						Token.Value.AsBoolean = (Token.LeftToken.Value.AsBoolean
							|| Token.RightToken.Value.AsBoolean);
				} // if
				else
				{
					Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean;
				} // else		
		} // EvaluateOR

		/// <summary>
		/// Numbers subtract with the same widening and checks as ADD. A date, time or timestamp
		/// minus a point of the same kind gives a day-time interval shaped by this token's SubType;
		/// minus an interval it gives a shifted point. Intervals subtract directly, with the right
		/// operand read as the left's kind. Any other pair leaves the result untouched.
		/// </summary>
		internal void EvaluateSUB(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			switch (Token.LeftToken.DataType)
			{
				case (int) TEDBDataType.dtSHORTINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							// Two small ints subtract as ints, so -30000 - 30000 stores -60000
							// without wrapping to a short.
							Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt
								- Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt
								- Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt
								- Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsSmallInt
								- Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								(int) Token.LeftToken.Value.AsSmallInt
								- Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtINTEGER:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsInteger = Token.LeftToken.Value.AsInteger
								- Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsInteger = Token.LeftToken.Value.AsInteger
								- Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger
								- Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsInteger
								- Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								Token.LeftToken.Value.AsInteger
								- Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtLARGEINT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								- Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								- Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt
								- Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							double R;
							if (IsFinite(R =
								(IsFinite(R = (double) Token.LeftToken.Value.AsLargeInt)
									   ? R
									   : throw new OverflowException())
								   - Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = (Currency)
								Token.LeftToken.Value.AsLargeInt
								- Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtFLOAT:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							double R;
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								- Token.RightToken.Value.AsSmallInt))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtINTEGER:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								- Token.RightToken.Value.AsInteger))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						// The large int right operand is converted and checked before the
						// subtraction, then the difference is checked.
						case (int) TEDBDataType.dtLARGEINT:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								- (IsFinite(R = (double) Token.RightToken.Value.AsLargeInt)
									? R
									: throw new OverflowException())))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtFLOAT:
							if (IsFinite(R = Token.LeftToken.Value.AsDouble
								- Token.RightToken.Value.AsDouble))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsDouble =
								(double)
								((Currency) Token.LeftToken.Value.AsDouble
									- Token.RightToken.Value.AsCurrency);
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtCURRENCY:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtSHORTINT:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								- (Currency) (int) Token.RightToken.Value.AsSmallInt;
							break;

						case (int) TEDBDataType.dtINTEGER:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								- (Currency) Token.RightToken.Value.AsInteger;
							break;

						case (int) TEDBDataType.dtLARGEINT:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								- (Currency) Token.RightToken.Value.AsLargeInt;
							break;

						case (int) TEDBDataType.dtFLOAT:
							Token.Value.AsDouble =
								(double)
								(Token.LeftToken.Value.AsCurrency
									- (Currency) Token.RightToken.Value.AsDouble);
							break;

						case (int) TEDBDataType.dtCURRENCY:
							Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency
								- Token.RightToken.Value.AsCurrency;
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtDATE:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtDATE:
							// Point minus point uses this token's own SubType, not an operand's,
							// to shape the interval.
							Token.Value.AsDayTimeInterval =
								edbdatetime.SubtractDateFromDateAsDayTimeInterval(
									Token.LeftToken.Value.AsDate,
									Token.RightToken.Value.AsDate,
									Token.SubType
									); // edbdatetime.SubtractDateFromDateAsDayTimeInterval
							break;

						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							Token.Value.AsDate = edbdatetime.SubtractYearMonthIntervalFromDate(
								Token.LeftToken.Value.AsDate,
								Token.RightToken.Value.AsYearMonthInterval,
								Token.RightToken.SubType
								); // Token.Value.AsDate
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							// A date minus a day-time interval converts the date to a timestamp
							// first, so the result is a timestamp, as in the matching ADD case.
							Token.Value.AsTimeStamp = edbdatetime.SubtractDayTimeIntervalFromTimeStamp
								(
									edbdatetime.DateToTimeStamp(
										Token.LeftToken.Value.AsDate, false
										), // edbdatetime.DateToTimeStamp
									Token.RightToken.Value.AsDayTimeInterval,
									Token.RightToken.SubType
									); // Token.Value.AsTimeStamp
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIME:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtTIME:
							Token.Value.AsDayTimeInterval =
								edbdatetime.SubtractTimeFromTimeAsDayTimeInterval(
									Token.LeftToken.Value.AsTime,
									Token.RightToken.Value.AsTime,
									Token.SubType
									); // edbdatetime.SubtractTimeFromTimeAsDayTimeInterval
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							Token.Value.AsTime = edbdatetime.SubtractDayTimeIntervalFromTime(
								Token.LeftToken.Value.AsTime,
								Token.RightToken.Value.AsDayTimeInterval,
								Token.RightToken.SubType
								); // Token.Value.AsTime
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIMESTAMP:
					switch (Token.RightToken.DataType)
					{
						// A DATE on the right is read through AsTimeStamp, as its midnight.
						case (int) TEDBDataType.dtDATE:
						case (int) TEDBDataType.dtTIMESTAMP:
							Token.Value.AsDayTimeInterval =
								edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval(
									Token.LeftToken.Value.AsTimeStamp,
									Token.RightToken.Value.AsTimeStamp,
									Token.SubType
									); // edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval
							break;

						case (int) TEDBDataType.dtYEARMONTHINTERVAL:
							Token.Value.AsTimeStamp = edbdatetime.SubtractYearMonthIntervalFromTimeStamp
								(
									Token.LeftToken.Value.AsTimeStamp,
									Token.RightToken.Value.AsYearMonthInterval,
									Token.RightToken.SubType
									); // Token.Value.AsTimeStamp
							break;

						case (int) TEDBDataType.dtTIMEINTERVAL:
							Token.Value.AsTimeStamp = edbdatetime.SubtractDayTimeIntervalFromTimeStamp
								(
									Token.LeftToken.Value.AsTimeStamp,
									Token.RightToken.Value.AsDayTimeInterval,
									Token.RightToken.SubType
									); // Token.Value.AsTimeStamp
							break;
					} // switch
					break;

				// The right operand is read as a year-month interval whatever its declared type.
				case (int) TEDBDataType.dtYEARMONTHINTERVAL:
					Token.Value.AsYearMonthInterval =
						Token.LeftToken.Value.AsYearMonthInterval
						- Token.RightToken.Value.AsYearMonthInterval;
					break;

				case (int) TEDBDataType.dtTIMEINTERVAL:
					Token.Value.AsDayTimeInterval =
						Token.LeftToken.Value.AsDayTimeInterval
						- Token.RightToken.Value.AsDayTimeInterval;
					break;
			} // switch
		} // EvaluateSUB

		/// <summary>
		/// Point minus point where this token's own DataType chooses the result kind: a year-month
		/// or a day-time interval. Only date-date, time-time, timestamp-date and
		/// timestamp-timestamp are handled. Time-time always gives a day-time interval, and a
		/// DataType that is neither interval kind leaves the result untouched.
		/// </summary>
		internal void EvaluateSUBINTERVAL(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.LeftToken);
			EvaluateNextToken(Token.RightToken);
			if (FStandardNullBehavior)
			{
				if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			switch (Token.LeftToken.DataType)
			{
				case (int) TEDBDataType.dtDATE:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtDATE:
							switch (Token.DataType)
							{
								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsYearMonthInterval =
										edbdatetime.SubtractDateFromDateAsYearMonthInterval(
											Token.LeftToken.Value.AsDate,
											Token.RightToken.Value.AsDate,
											Token.SubType
											); // edbdatetime.SubtractDateFromDateAsYearMonthInterval
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsDayTimeInterval =
										edbdatetime.SubtractDateFromDateAsDayTimeInterval(
											Token.LeftToken.Value.AsDate,
											Token.RightToken.Value.AsDate,
											Token.SubType
											); // edbdatetime.SubtractDateFromDateAsDayTimeInterval
									break;
							} // switch
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIME:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtTIME:
							Token.Value.AsDayTimeInterval =
								edbdatetime.SubtractTimeFromTimeAsDayTimeInterval(
									Token.LeftToken.Value.AsTime,
									Token.RightToken.Value.AsTime,
									Token.SubType
									); // edbdatetime.SubtractTimeFromTimeAsDayTimeInterval
							break;
					} // switch
					break;

				case (int) TEDBDataType.dtTIMESTAMP:
					switch (Token.RightToken.DataType)
					{
						case (int) TEDBDataType.dtDATE:
							switch (Token.DataType)
							{
								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									// With a timestamp on the left and a date on the right, both
									// operands are read through AsDate for either result kind.
									Token.Value.AsYearMonthInterval =
										edbdatetime.SubtractDateFromDateAsYearMonthInterval(
											Token.LeftToken.Value.AsDate,
											Token.RightToken.Value.AsDate,
											Token.SubType
											); // edbdatetime.SubtractDateFromDateAsYearMonthInterval
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									Token.Value.AsDayTimeInterval =
										edbdatetime.SubtractDateFromDateAsDayTimeInterval(
											Token.LeftToken.Value.AsDate,
											Token.RightToken.Value.AsDate,
											Token.SubType
											); // edbdatetime.SubtractDateFromDateAsDayTimeInterval
									break;
							} // switch
							break;

						case (int) TEDBDataType.dtTIMESTAMP:
							switch (Token.DataType)
							{
								case (int) TEDBDataType.dtYEARMONTHINTERVAL:
									Token.Value.AsYearMonthInterval =
										edbdatetime.SubtractDateFromDateAsYearMonthInterval(
											Token.LeftToken.Value.AsDate,
											Token.RightToken.Value.AsDate,
											Token.SubType
											); // edbdatetime.SubtractDateFromDateAsYearMonthInterval
									break;

								case (int) TEDBDataType.dtTIMEINTERVAL:
									// Only the day-time result for two timestamps reads them
									// through AsTimeStamp; the year-month case above reads both
									// through AsDate.
									Token.Value.AsDayTimeInterval =
										edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval
										(
											Token.LeftToken.Value.AsTimeStamp,
											Token.RightToken.Value.AsTimeStamp,
											Token.SubType
											); // edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval
									break;
							} // switch
							break;
					} // switch
					break;
			} // switch
		} // EvaluateSUBINTERVAL

		/// <summary>
		/// Inclusive range test: argument 0 is the value, argument 1 the low bound and argument 2
		/// the high bound. In standard mode a null value returns null before the bounds are
		/// evaluated. Example: 5 BETWEEN 1 AND 5 compares with 1 (result 1, passes) and with 5
		/// (result 0, passes), so it is true. A value below the low bound is false without the
		/// second comparison.
		/// </summary>
		internal void EvaluateBETWEEN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.AnyNull)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateNextToken(Token.ArgumentTokens[2]);
				if (FStandardNullBehavior)
				{
					if (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull)
					{
						Token.Value.Null = true;
						return;
					}
				} // if

				// Both comparisons use argument 0's collation and the token's PartialLength.
				int Compare = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value,
					Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
				if (Compare == 1 || Compare == 0)
				{
					Compare = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[2].Value,
						Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
					if (Compare == -1 || Compare == 0)
						Token.Value.AsBoolean = true;
					else
						Token.Value.AsBoolean = false;
				} // if
				else
					Token.Value.AsBoolean = false;
			} // else
		} // EvaluateBETWEEN

		/// <summary>
		/// The search itself is done by EvaluateContainsText, which is empty and virtual here, with
		/// this token passed as the result token. Only argument 0 is tested for null.
		/// </summary>
		internal void EvaluateCONTAINS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateContainsText(Token.ArgumentTokens[0], Token.ArgumentTokens[1], Token);
			} // else
		} // EvaluateCONTAINS

		/// <summary>
		/// Same shape as CONTAINS, delegating to EvaluateContainsAnyText.
		/// </summary>
		internal void EvaluateCONTAINSANY(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateContainsAnyText(Token.ArgumentTokens[0], Token.ArgumentTokens[1], Token);
			} // else
		} // EvaluateCONTAINSANY

		/// <summary>
		/// Tests argument 0 against a subquery in argument 1, or against a list in arguments 1
		/// onward. A null tested value gives null in standard mode, and a token with no list items
		/// gives false. Null list items are skipped in standard mode, so 3 IN (1, NULL) is false,
		/// not null.
		/// </summary>
		internal void EvaluateIN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.AnyNull)
				Token.Value.Null = true;
			else
				if (Token.NumArguments > 1)
				{
					// A query token in slot 1 hands the test to EvaluateInQuery, which is empty
					// and virtual here. It receives PartialLength and this token as the result.
					if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttQUERY)
					{
						EvaluateNextToken(Token.ArgumentTokens[1]);
						EvaluateInQuery(Token.ArgumentTokens[0], Token.PartialLength,
							Token.ArgumentTokens[1], Token);
					} // if
					else
					{
						// CreateContainedValue gives this token a TEDBInContainedValue only when
						// every list item is a constant or a dynamic parameter. Such a list is
						// evaluated once, sorted, and then searched on later evaluations without
						// evaluating the items again.
						if (Token.Value is TEDBInContainedValue)
						{
							TEDBInContainedValue InValue = Token.Value as TEDBInContainedValue;
							// NumValues is 0 on the first evaluation after GetValue creates the
							// value, and again after Reset frees it, so the list is rebuilt at
							// those points. If every item was null in standard mode, nothing is
							// added and the list is rebuilt on each call.
							if (InValue.NumValues == 0)
							{
								for (int I = 1; I <= Token.NumArguments - 1; I++)
								{
									EvaluateNextToken(Token.ArgumentTokens[I]);
									if (!FStandardNullBehavior || !Token.ArgumentTokens[I].Value.AnyNull)
										InValue.AddValue(Token.ArgumentTokens[I].Value);
								} // for
								// Sorted once, after all items are added and before the first
								// FindValue.
								InValue.SortValues();
							} // if

							Token.Value.AsBoolean = InValue.FindValue(Token.ArgumentTokens[0].Value);
						} // if
						else
						{
							// Any other list is compared item by item on every evaluation,
							// stopping at the first match. Items after a match are not evaluated.
							Token.Value.AsBoolean = false;
							for (int I = 1; I <= Token.NumArguments - 1; I++)
							{
								EvaluateNextToken(Token.ArgumentTokens[I]);
								if (!FStandardNullBehavior || !Token.ArgumentTokens[I].Value.AnyNull)
								{
									if (Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[I].Value,
										    Token.PartialLength, false, Token.ArgumentTokens[0].Collation) == 0)
									{
										Token.Value.AsBoolean = true;
										break;
									} // if
								} // if
							} // for
						} // else
					} // else
				} // if
				else
					Token.Value.AsBoolean = false;
		} // EvaluateIN

		/// <summary>
		/// Both arguments are evaluated, but only argument 0 decides. This test reads AnyNull while
		/// IS NULL reads Null, so for a row value the two tests are not plain opposites. The result
		/// is never null.
		/// </summary>
		internal void EvaluateISNOTNULL(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (!Token.ArgumentTokens[0].Value.AnyNull)
				Token.Value.AsBoolean = true;
			else
				Token.Value.AsBoolean = false;
		} // EvaluateISNOTNULL

		/// <summary>
		/// True when argument 0's value is Null. The null mode is not consulted, and argument 1 is
		/// evaluated but not read.
		/// </summary>
		internal void EvaluateISNULL(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (Token.ArgumentTokens[0].Value.Null)
				Token.Value.AsBoolean = true;
			else
				Token.Value.AsBoolean = false;
		} // EvaluateISNULL

		/// <summary>
		/// Matches argument 0 against the pattern in argument 1, using argument 0's collation. An
		/// optional third argument gives the escape character; without it the escape is char 0. In
		/// standard mode a null value returns null before the pattern is evaluated, and a null
		/// pattern returns null after it.
		/// </summary>
		internal void EvaluateLIKE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				char AEscapeChar;
				if (Token.NumArguments == 3)
				{
					EvaluateNextToken(Token.ArgumentTokens[2]);
					// Takes the first character of the escape string.
					AEscapeChar = Token.ArgumentTokens[2].Value.AsString[0 + 1 - 1];
				} // if
				else
					AEscapeChar = (char) 0;

				// '_' and '%' are passed to LikeString as the wildcard characters.
				if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
					Token.Value.Null = true;
				else
					if (edbstring.LikeString(Token.ArgumentTokens[0].Collation,
						Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString,
						AEscapeChar, '_', '%'))
						Token.Value.AsBoolean = true;
					else
						Token.Value.AsBoolean = false;
			} // else
		} // EvaluateLIKE

		/// <summary>
		/// Inverse of BETWEEN with the same null rules: true when the value is below the low bound
		/// or above the high bound. 0 NOT BETWEEN 1 AND 5 is true from the first comparison alone,
		/// and 9 NOT BETWEEN 1 AND 5 is true from the second.
		/// </summary>
		internal void EvaluateNOTBETWEEN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.AnyNull)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateNextToken(Token.ArgumentTokens[2]);
				if (FStandardNullBehavior)
				{
					if (Token.ArgumentTokens[1].Value.AnyNull || Token.ArgumentTokens[2].Value.AnyNull)
					{
						Token.Value.Null = true;
						return;
					}
				} // if

				int Compare = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value,
					Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
				if ((Compare == 1) || (Compare == 0))
				{
					Compare = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[2].Value,
						Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
					if (((Compare == -1) || (Compare == 0)))
						Token.Value.AsBoolean = false;
					else
						Token.Value.AsBoolean = true;
				} // if
				else
					Token.Value.AsBoolean = true;
			} // else
		} // EvaluateNOTBETWEEN

		/// <summary>
		/// Inverts whatever EvaluateContainsText leaves in this token's value.
		/// </summary>
		internal void EvaluateNOTCONTAINS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateContainsText(Token.ArgumentTokens[0], Token.ArgumentTokens[1], Token);
				Token.Value.AsBoolean = !Token.Value.AsBoolean;
			} // else
		} // EvaluateNOTCONTAINS

		/// <summary>
		/// Inverts whatever EvaluateContainsAnyText leaves in this token's value.
		/// </summary>
		internal void EvaluateNOTCONTAINSANY(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				EvaluateContainsAnyText(Token.ArgumentTokens[0], Token.ArgumentTokens[1],
					Token);
				Token.Value.AsBoolean = !Token.Value.AsBoolean;
			} // else
		} // EvaluateNOTCONTAINSANY

		/// <summary>
		/// The list form differs from IN. Every item is evaluated first, and null items are skipped
		/// whatever the null mode. A list whose items are all null gives false; otherwise the
		/// result is true unless a non-null item equals argument 0. Examples: 3 NOT IN (1, NULL) is
		/// true, 3 NOT IN (NULL, NULL) is false, and no list items at all gives true.
		/// </summary>
		internal void EvaluateNOTIN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.AnyNull)
				Token.Value.Null = true;
			else
				if (Token.NumArguments > 1)
				{
					// The subquery form inverts the result that EvaluateInQuery writes into this
					// token.
					if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttQUERY)
					{
						EvaluateNextToken(Token.ArgumentTokens[1]);
						EvaluateInQuery(Token.ArgumentTokens[0], Token.PartialLength,
							Token.ArgumentTokens[1], Token);
						Token.Value.AsBoolean = !Token.Value.AsBoolean;
					} // if
					else
					{
						int I;
						bool AllNulls = true;
						for (I = 1; I <= Token.NumArguments - 1; I++)
						{
							EvaluateNextToken(Token.ArgumentTokens[I]);
							// One non-null item is enough to clear AllNulls; the matching pass
							// below then skips the null items.
							if (!Token.ArgumentTokens[I].Value.AnyNull)
								AllNulls = false;
						} // for

						if (!AllNulls)
						{
							Token.Value.AsBoolean = true;
							for (I = 1; I <= Token.NumArguments - 1; I++)
								if (!Token.ArgumentTokens[I].Value.AnyNull && Token.ArgumentTokens[0].Value.Compare(
									    Token.ArgumentTokens[I].Value, Token.PartialLength, false,
									    Token.ArgumentTokens[0].Collation) == 0)
								{
									Token.Value.AsBoolean = false;
									break;
								} // if
						} // if
						else
							Token.Value.AsBoolean = false;
					} // else
				} // if
				else
					Token.Value.AsBoolean = true;
		} // EvaluateNOTIN

		internal void EvaluateNOTLIKE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				char AEscapeChar;
				if (Token.NumArguments == 3)
				{
					EvaluateNextToken(Token.ArgumentTokens[2]);
					AEscapeChar = Token.ArgumentTokens[2].Value.AsString[0 + 1 - 1];
				} // if
				else
					AEscapeChar = (char) 0;

				if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
					Token.Value.Null = true;
				else
					if (edbstring.LikeString(Token.ArgumentTokens[0].Collation,
						Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString,
						AEscapeChar, '_', '%'))
						Token.Value.AsBoolean = false;
					else
						Token.Value.AsBoolean = true;
			} // else
		} // EvaluateNOTLIKE

		/// <summary>
		/// Absolute value kept in the argument's own type. Currency goes through a double and back,
		/// with an IsFinite check. Intervals use Math.Abs on their raw value. Date, time and
		/// timestamp leave the result untouched.
		/// </summary>
		internal void EvaluateABS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
						Token.Value.AsSmallInt =
							(short) Math.Abs((int) Token.ArgumentTokens[0].Value.AsSmallInt);
						break;

					case (int) TEDBDataType.dtINTEGER:
						Token.Value.AsInteger = Math.Abs(Token.ArgumentTokens[0].Value.AsInteger);
						break;

					case (int) TEDBDataType.dtLARGEINT:
						Token.Value.AsLargeInt =
							Math.Abs(Token.ArgumentTokens[0].Value.AsLargeInt);
						break;

					case (int) TEDBDataType.dtFLOAT:
						double R;
						if (IsFinite(R = Math.Abs(Token.ArgumentTokens[0].Value.AsDouble)))
							Token.Value.AsDouble = R;
						else
							throw new OverflowException();
						break;

					case (int) TEDBDataType.dtCURRENCY:
						double LongResult;
						if (IsFinite(LongResult =
							Math.Abs((double) Token.ArgumentTokens[0].Value.AsCurrency)))
							Token.Value.AsCurrency = (Currency) LongResult;
						else
							throw new OverflowException();
						break;

					case (int) TEDBDataType.dtDATE:
						break;

					case (int) TEDBDataType.dtTIME:
						break;

					case (int) TEDBDataType.dtTIMESTAMP:
						break;

					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						Token.Value.AsYearMonthInterval =
							Math.Abs(Token.ArgumentTokens[0].Value.AsYearMonthInterval);
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsDayTimeInterval =
							Math.Abs(Token.ArgumentTokens[0].Value.AsDayTimeInterval);
						break;
				} // switch
		} // EvaluateABS

		/// <summary>
		/// Any exception from ArcCos becomes a null result, so a failing input does not end the
		/// evaluation. ASIN, COT, EXP, LOG and LOG10 follow the same pattern; ATAN, ATAN2, COS,
		/// SIN, SQRT, TAN and POWER have no such catch.
		/// </summary>
		internal void EvaluateACOS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble =
							edbmath.ArcCos(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateACOS

		internal void EvaluateASIN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble =
							edbmath.ArcSin(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateASIN

		/// <summary>
		/// Has no try/catch, unlike ACOS, so any exception from ArcTan propagates to the caller.
		/// </summary>
		internal void EvaluateATAN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = Borland.Delphi.Units.System.ArcTan(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateATAN

		/// <summary>
		/// Both arguments are evaluated before the null test and passed to ArcTan2 in order.
		/// </summary>
		internal void EvaluateATAN2(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior)
			{
				if (Token.ArgumentTokens[0].Value.Null || Token.ArgumentTokens[1].Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			}

			Token.Value.AsDouble = edbmath.ArcTan2(Token.ArgumentTokens[0].Value.AsDouble,
				Token.ArgumentTokens[1].Value.AsDouble);
		} // EvaluateATAN2

		/// <summary>
		/// Average from a total and a count computed elsewhere: argument 1 is the total and
		/// argument 2 the count, and argument 0 is not evaluated here. The result keeps the total's
		/// type, so an integer total divides as an integer: 10 over 4 gives 2, while a float total
		/// gives 2.5. A count of zero gives zero of that type rather than null, and only the total
		/// is tested for null.
		/// </summary>
		internal void EvaluateAVG(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[1]);
			EvaluateNextToken(Token.ArgumentTokens[2]);
			if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[1].DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsSmallInt = (short) (Token.ArgumentTokens[1].Value.AsInteger
								/ Token.ArgumentTokens[2].Value.AsInteger);
						else
							Token.Value.AsSmallInt = 0;
						break;

					case (int) TEDBDataType.dtINTEGER:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsInteger = Token.ArgumentTokens[1].Value.AsInteger
								/ Token.ArgumentTokens[2].Value.AsInteger;
						else
							Token.Value.AsInteger = 0;
						break;

					case (int) TEDBDataType.dtLARGEINT:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsLargeInt = Token.ArgumentTokens[1].Value.AsLargeInt
								/ Token.ArgumentTokens[2].Value.AsInteger;
						else
							Token.Value.AsLargeInt = 0;
						break;

					case (int) TEDBDataType.dtFLOAT:
						double R;
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
						{
							if (IsFinite(R = Token.ArgumentTokens[1].Value.AsDouble
								/ Token.ArgumentTokens[2].Value.AsInteger))
								Token.Value.AsDouble = R;
							else
								throw new OverflowException();
						} // if
						else
							Token.Value.AsDouble = 0.0;
						break;

					// A Currency total is divided by the count converted to Currency.
					case (int) TEDBDataType.dtCURRENCY:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsCurrency = (Currency)
								(Token.ArgumentTokens[1].Value.AsCurrency
									/ (Currency) Token.ArgumentTokens[2].Value.AsInteger);
						else
							Token.Value.AsCurrency = (Currency) 0;
						break;

					case (int) TEDBDataType.dtDATE:
						break;

					case (int) TEDBDataType.dtTIME:
						break;

					case (int) TEDBDataType.dtTIMESTAMP:
						break;

					// Intervals divide their raw value by the count.
					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsYearMonthInterval =
								Token.ArgumentTokens[1].Value.AsYearMonthInterval
								/ Token.ArgumentTokens[2].Value.AsInteger;
						else
							Token.Value.AsYearMonthInterval = 0;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						if (Token.ArgumentTokens[2].Value.AsInteger != 0)
							Token.Value.AsDayTimeInterval =
								Token.ArgumentTokens[1].Value.AsDayTimeInterval
								/ Token.ArgumentTokens[2].Value.AsInteger;
						else
							Token.Value.AsDayTimeInterval = 0;
						break;
				} // switch
		} // EvaluateAVG

		/// <summary>
		/// BOF, EOF, COLCOUNT, COLNAME, ROWCOUNT and SENSITIVE all go to EvaluateCursorAttribute,
		/// which is empty and virtual here. Because it receives only the token, any difference
		/// between them has to come from the token itself.
		/// </summary>
		internal void EvaluateBOF(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateBOF

		/// <summary>
		/// Has two paths. If none of arguments 2 to 5 is present, the source value is assigned as
		/// is. Otherwise formatting options are gathered with defaults (date "yyyy-mm-dd", time
		/// "hh:mm:ss.zzz" with "AM" and "PM", decimal '.', booleans "TRUE" and "FALSE"), and this
		/// token's type picks the direction: a string or memo target formats the source by its
		/// type, and any other target parses the source string. Argument 1 is not read here.
		/// </summary>
		internal void EvaluateCAST(TEDBExprToken Token)
		{
			// These locals are passed by ref to the parsers below. Each parser's result is stored
			// only when it returns true.
			TEDBDateFormat ADateFormat = new TEDBDateFormat();
			TEDBTimeFormat ATimeFormat = new TEDBTimeFormat();
			int ADate = default(int);
			int ATime = default(int);
			long ATimeStamp = default(long);
			bool ABoolean = default(bool);
			double AFloat = default(double);
			Currency ACurrency = default(Currency);

			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				if (
					Token.ArgumentTokens[2] != null
					|| Token.ArgumentTokens[3] != null
					|| Token.ArgumentTokens[4] != null
					|| Token.ArgumentTokens[5] != null
				)
				{
					string ADateFormatString;
					// Each option is evaluated only when its token is present; a missing token
					// gives the default string instead.
					if (Token.ArgumentTokens[2] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[2]);
						ADateFormatString = Token.ArgumentTokens[2].Value.AsString;
					} // if
					else
						ADateFormatString = "yyyy-mm-dd";

					string ATimeFormatString, ATimeAMString, ATimePMString;
					if (Token.ArgumentTokens[3] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[3]);
						ATimeFormatString = Token.ArgumentTokens[3].Value.AsString;
						// The time-format token carries its own AM and PM strings as arguments 0
						// and 1. A missing one falls back to "AM" or "PM".
						TEDBExprToken TempToken = Token.ArgumentTokens[3];
						if (TempToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(TempToken.ArgumentTokens[0]);
							ATimeAMString = TempToken.ArgumentTokens[0].Value.AsString;
						} // if
						else
							ATimeAMString = "AM";
						if (TempToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(TempToken.ArgumentTokens[1]);
							ATimePMString = TempToken.ArgumentTokens[1].Value.AsString;
						} // if
						else
							ATimePMString = "PM";
					} // if
					else
					{
						ATimeFormatString = "hh:mm:ss.zzz";
						ATimeAMString = "AM";
						ATimePMString = "PM";
					} // else

					ADateFormat = edbstring.GetDateFormat(ADateFormatString);
					ADateFormat.vs();
					ATimeFormat = edbstring.GetTimeFormat(ATimeFormatString, ATimeAMString, ATimePMString);
					ATimeFormat.vt();
					char ADecimalSeparator;
					if (Token.ArgumentTokens[4] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[4]);
						// Only the first character of the separator string is used.
						ADecimalSeparator = Token.ArgumentTokens[4].Value.AsString[0 + 1 - 1];
					} // if
					else
						ADecimalSeparator = '.';

					string ABooleanTrueString, ABooleanFalseString;
					if (Token.ArgumentTokens[5] != null)
					{
						// Argument 5 itself is never evaluated; only its two children, the true
						// and false strings, are.
						TEDBExprToken TempToken = Token.ArgumentTokens[5];
						if (TempToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(TempToken.ArgumentTokens[0]);
							ABooleanTrueString = TempToken.ArgumentTokens[0].Value.AsString;
						} // if
						else
							ABooleanTrueString = "TRUE";
						if (TempToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(TempToken.ArgumentTokens[1]);
							ABooleanFalseString = TempToken.ArgumentTokens[1].Value.AsString;
						} // if
						else
							ABooleanFalseString = "FALSE";
					} // if
					else
					{
						ABooleanTrueString = "TRUE";
						ABooleanFalseString = "FALSE";
					} // else

					// A string or memo target formats the source; every other target parses the
					// source's string form.
					if (
						Token.DataType == (int)TEDBDataType.dtSTRING
						|| (
							Token.DataType == (int)TEDBDataType.dtBLOB
							&& Token.SubType == (int)TEDBBlobSubType.stMEMO
						)
					)
						switch (Token.ArgumentTokens[0].DataType)
						{
							case (int)TEDBDataType.dtDATE:
								Token.Value.AsString = edbstring.DateToFormattedStr(
									Token.ArgumentTokens[0].Value.AsDate,
									ADateFormat
									); // Token.Value.AsString
								break;

							case (int)TEDBDataType.dtTIME:
								Token.Value.AsString = edbstring.TimeToFormattedStr(
									Token.ArgumentTokens[0].Value.AsTime,
									ATimeFormat
									); // Token.Value.AsString
								break;

							case (int)TEDBDataType.dtTIMESTAMP:
								Token.Value.AsString = edbstring.TimeStampToFormattedStr(
									Token.ArgumentTokens[0].Value.AsTimeStamp,
									ADateFormat,
									ATimeFormat
									); // Token.Value.AsString
								break;

							case (int)TEDBDataType.dtBOOLEAN:
								Token.Value.AsString = edbstring.BooleanToFormattedStr(
									Token.ArgumentTokens[0].Value.AsBoolean,
									ABooleanTrueString,
									ABooleanFalseString
									); // Token.Value.AsString
								break;

							case (int)TEDBDataType.dtFLOAT:
								Token.Value.AsString = edbstring.FloatToFormattedStr(
									Token.ArgumentTokens[0].Value.AsDouble,
									ADecimalSeparator
									); // Token.Value.AsString
								break;

							case (int)TEDBDataType.dtCURRENCY:
								Token.Value.AsString = edbstring.DecimalToFormattedStr(
									Token.ArgumentTokens[0].Value.AsCurrency,
									ADecimalSeparator
									); // Token.Value.AsString
								break;

							// A source type with no formatter is copied through AsString.
							default:
								Token.Value.AsString = Token.ArgumentTokens[0].Value.AsString;
								break;
						} // switch
					else
						switch (Token.DataType)
						{
							case (int) TEDBDataType.dtDATE:
								// If the text does not parse, nothing is stored and the value
								// keeps what it held before.
								if (
									edbstring.FormattedStrToDate(
										Token.ArgumentTokens[0].Value.AsString,
										ADateFormat,
										ref ADate
									)	// edbstring.FormattedStrToDate
								)
									Token.Value.AsDate = ADate;
								break;

							case (int) TEDBDataType.dtTIME:
								if (
									edbstring.FormattedStrToTime(
										Token.ArgumentTokens[0].Value.AsString,
										ATimeFormat,
										ref ATime
									)	// edbstring.FormattedStrToTime
								)
									Token.Value.AsTime = ATime;
								break;

							case (int) TEDBDataType.dtTIMESTAMP:
								if (
									edbstring.FormattedStrToTimeStamp(
										Token.ArgumentTokens[0].Value.AsString,
										ADateFormat,
										ATimeFormat,
										ref ATimeStamp
									)	// edbstring.FormattedStrToTimeStamp
								)
									Token.Value.AsTimeStamp = ATimeStamp;
								break;

							case (int) TEDBDataType.dtBOOLEAN:
								if (
									edbstring.FormattedStrToBoolean(
										Token.ArgumentTokens[0].Value.AsString,
										ABooleanTrueString,
										ABooleanFalseString,
										ref ABoolean
									)	// edbstring.FormattedStrToBoolean
								)
									Token.Value.AsBoolean = ABoolean;
								break;

							case (int) TEDBDataType.dtFLOAT:
								if (
									edbstring.FormattedStrToFloat(
										Token.ArgumentTokens[0].Value.AsString,
										ADecimalSeparator,
										ref AFloat
									)	// edbstring.FormattedStrToFloat
								)
									Token.Value.AsDouble = AFloat;
								break;

							case (int) TEDBDataType.dtCURRENCY:
								if (
									edbstring.FormattedStrToDecimal(
										Token.ArgumentTokens[0].Value.AsString,
										ADecimalSeparator,
										ref ACurrency
									)	// edbstring.FormattedStrToDecimal
								)
									Token.Value.AsCurrency = ACurrency;
								break;

							// A target type with no parser takes the source value unchanged.
							default:
								Token.Value.Assign(Token.ArgumentTokens[0].Value);
								break;
						} // switch
				} // if
				else
					Token.Value.Assign(Token.ArgumentTokens[0].Value);
		} // EvaluateCAST

		/// <summary>
		/// The argument is read as a double and the result is always a large integer, so 2.1 gives
		/// 3.
		/// </summary>
		internal void EvaluateCEILING(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsLargeInt = edbmath.Ceil(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateCEILING

		/// <summary>
		/// Returns the first argument whose Null flag is clear, in argument order, and stops there,
		/// so later arguments are not evaluated. With no such argument the result stays null. The
		/// null mode is not consulted.
		/// </summary>
		internal void EvaluateCOALESCE(TEDBExprToken Token)
		{
			Token.Value.Null = true;
			for (int I = 0; I <= Token.NumArguments - 1; I++)
			{
				EvaluateNextToken(Token.ArgumentTokens[I]);
				if (!Token.ArgumentTokens[I].Value.Null)
				{
					Token.Value.Assign(Token.ArgumentTokens[I].Value);
					break;
				} // if
			} // for
		} // EvaluateCOALESCE

		internal void EvaluateCOLCOUNT(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateCOLCOUNT

		internal void EvaluateCOLNAME(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateCOLNAME

		/// <summary>
		/// Both arguments are read through AsString whatever their types.
		/// </summary>
		internal void EvaluateCONCAT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior)
			{
				if (Token.ArgumentTokens[0].Value.Null || Token.ArgumentTokens[1].Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsString = Token.ArgumentTokens[0].Value.AsString
				+ Token.ArgumentTokens[1].Value.AsString;
		} // EvaluateCONCAT

		internal void EvaluateCOS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = Borland.Delphi.Units.System.Cos(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateCOS

		/// <summary>
		/// Exceptions from Cotan become null, as in ACOS.
		/// </summary>
		internal void EvaluateCOT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble =
							edbmath.Cotan(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateCOT

		/// <summary>
		/// A single argument only switches the flag passed to CurrentDate. The argument token is
		/// never evaluated, so its value does not matter.
		/// </summary>
		internal void EvaluateCURDATE(TEDBExprToken Token)
		{
			if (Token.NumArguments == 1)
				Token.Value.AsDate = edbdatetime.CurrentDate(true);
			else
				Token.Value.AsDate = edbdatetime.CurrentDate(false);
		} // EvaluateCURDATE

		/// <summary>
		/// Takes no arguments and produces a new string from GUIDAsString on each evaluation.
		/// </summary>
		internal void EvaluateCURGUID(TEDBExprToken Token)
		{
			Token.Value.AsString = edbstring.GUIDAsString();
		} // EvaluateCURGUID

		/// <summary>
		/// Same one-argument flag rule as CURDATE, using CurrentTime.
		/// </summary>
		internal void EvaluateCURTIME(TEDBExprToken Token)
		{
			if (Token.NumArguments == 1)
				Token.Value.AsTime = edbdatetime.CurrentTime(true);
			else
				Token.Value.AsTime = edbdatetime.CurrentTime(false);
		} // EvaluateCURTIME

		/// <summary>
		/// Same one-argument flag rule as CURDATE, using CurrentTimeStamp.
		/// </summary>
		internal void EvaluateCURTIMESTAMP(TEDBExprToken Token)
		{
			if (Token.NumArguments == 1)
				Token.Value.AsTimeStamp = edbdatetime.CurrentTimeStamp(true);
			else
				Token.Value.AsTimeStamp = edbdatetime.CurrentTimeStamp(false);
		} // EvaluateCURTIMESTAMP

		internal void EvaluateDEGREES(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = edbmath.RadToDeg(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateDEGREES

		internal void EvaluateEOF(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateEOF

		/// <summary>
		/// ERRORCODE and ERRORMSG both go to EvaluateError, which is empty and virtual here and
		/// receives only the token.
		/// </summary>
		internal void EvaluateERRORCODE(TEDBExprToken Token)
		{
			EvaluateError(Token);
		} // EvaluateERRORCODE

		internal void EvaluateERRORMSG(TEDBExprToken Token)
		{
			EvaluateError(Token);
		} // EvaluateERRORMSG

		/// <summary>
		/// The query token is evaluated first, then EvaluateExistsQuery, which is empty here, sets
		/// the result. The null mode plays no part.
		/// </summary>
		internal void EvaluateEXISTS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateExistsQuery(Token.ArgumentTokens[0], Token);
		} // EvaluateEXISTS

		/// <summary>
		/// Any exception from Exp becomes a null result.
		/// </summary>
		internal void EvaluateEXP(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble =
							Borland.Delphi.Units.System.Exp(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateEXP

		/// <summary>
		/// Dates and timestamps are both read through AsDate. A day-time interval gives its day
		/// part after parsing with its SubType. Other types leave the result untouched.
		/// </summary>
		internal void EvaluateEXTRACTDAY(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtDATE:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate).Day;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsInteger =
							edbdatetime.ParseDayTimeInterval(
								Token.ArgumentTokens[0].Value.AsDayTimeInterval,
								Token.ArgumentTokens[0].SubType
								).Days; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTDAY

		/// <summary>
		/// There is no type switch: the argument is read through AsDate whatever its type, and
		/// ISODayOfWeek gives the result.
		/// </summary>
		internal void EvaluateEXTRACTDAYOFWEEK(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsInteger = edbdatetime.ISODayOfWeek(Token.ArgumentTokens[0].Value.AsDate);
		} // EvaluateEXTRACTDAYOFWEEK

		/// <summary>
		/// Reads the argument through AsDate without a type switch, like DAYOFWEEK.
		/// </summary>
		internal void EvaluateEXTRACTDAYOFYEAR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsInteger =
					edbdatetime.ISODayOfYear(Token.ArgumentTokens[0].Value.AsDate);
		} // EvaluateEXTRACTDAYOFYEAR

		/// <summary>
		/// Times and timestamps are read through AsTime. A day-time interval's hour part is cast to
		/// int.
		/// </summary>
		internal void EvaluateEXTRACTHOUR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtTIME:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime).Hour;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsInteger =
							(int)
							edbdatetime.ParseDayTimeInterval(
								Token.ArgumentTokens[0].Value.AsDayTimeInterval,
								Token.ArgumentTokens[0].SubType
								).Hours; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTHOUR

		/// <summary>
		/// Same shape as HOUR, taking the minute part.
		/// </summary>
		internal void EvaluateEXTRACTMINUTE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtTIME:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime).Minute;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsInteger =
							(int)
							edbdatetime.ParseDayTimeInterval(
								Token.ArgumentTokens[0].Value.AsDayTimeInterval,
								Token.ArgumentTokens[0].SubType
								).Minutes; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTMINUTE

		/// <summary>
		/// Dates and timestamps are read through AsDate. A year-month interval gives its month
		/// part.
		/// </summary>
		internal void EvaluateEXTRACTMONTH(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtDATE:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate).Month;
						break;

					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						Token.Value.AsInteger =
							edbdatetime.ParseYearMonthInterval(
								Token.ArgumentTokens[0].Value.AsYearMonthInterval,
								Token.ArgumentTokens[0].SubType
								).Months; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTMONTH

		/// <summary>
		/// Same shape as HOUR, taking the millisecond part.
		/// </summary>
		internal void EvaluateEXTRACTMSECOND(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtTIME:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime).MSecond;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsInteger =
							(int)
							edbdatetime.ParseDayTimeInterval(
								Token.ArgumentTokens[0].Value.AsDayTimeInterval,
								Token.ArgumentTokens[0].SubType
								).MSeconds; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTMSECOND

		/// <summary>
		/// Same shape as HOUR, taking the second part.
		/// </summary>
		internal void EvaluateEXTRACTSECOND(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtTIME:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime).Second;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsInteger =
							(int)
							edbdatetime.ParseDayTimeInterval(
								Token.ArgumentTokens[0].Value.AsDayTimeInterval,
								Token.ArgumentTokens[0].SubType
								).Seconds; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTSECOND

		/// <summary>
		/// Reads the argument through AsDate without a type switch, like DAYOFWEEK.
		/// </summary>
		internal void EvaluateEXTRACTWEEK(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsInteger = edbdatetime.ISOWeekNumber(Token.ArgumentTokens[0].Value.AsDate);
		} // EvaluateEXTRACTWEEK

		/// <summary>
		/// Dates and timestamps are read through AsDate. A year-month interval gives its year part.
		/// </summary>
		internal void EvaluateEXTRACTYEAR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtDATE:
					case (int) TEDBDataType.dtTIMESTAMP:
						Token.Value.AsInteger =
							edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate).Year;
						break;

					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						Token.Value.AsInteger =
							edbdatetime.ParseYearMonthInterval(
								Token.ArgumentTokens[0].Value.AsYearMonthInterval,
								Token.ArgumentTokens[0].SubType
								).Years; // Token.Value.AsInteger
						break;
				} // switch
		} // EvaluateEXTRACTYEAR

		/// <summary>
		/// The argument is read as a double and the result is a large integer, so -2.1 gives -3.
		/// </summary>
		internal void EvaluateFLOOR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsLargeInt = edbmath.Floor(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateFLOOR

		/// <summary>
		/// Argument 0 holds the conditions and argument 1 the results at the same positions.
		/// Entries are tried in order: a toDEFAULT entry is taken at once without a condition, and
		/// otherwise the condition is evaluated and its result taken if AsBoolean is true. Only the
		/// chosen result is evaluated. If nothing matches and there is no default, the value keeps
		/// what it held before.
		/// </summary>
		internal void EvaluateICASE(TEDBExprToken Token)
		{
			// Entries after a toDEFAULT entry are never reached, because the default branch breaks
			// out of the loop.
			for (int I = 0; I <= Token.ArgumentTokens[0].NumArguments - 1; I++)
				if (Token.ArgumentTokens[0].ArgumentTokens[I].TokenOperator != TEDBTokenOperator.toDEFAULT)
				{
					EvaluateNextToken(Token.ArgumentTokens[0].ArgumentTokens[I]);
					if (Token.ArgumentTokens[0].ArgumentTokens[I].Value.AsBoolean)
					{
						EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[I]);
						if (FStandardNullBehavior && Token.ArgumentTokens[1].ArgumentTokens[I].Value.Null)
							Token.Value.Null = true;
						else
							Token.Value.Assign(Token.ArgumentTokens[1].ArgumentTokens[I].Value);
						break;
					} // if
				} // if
				else
				{
					EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[I]);
					if (FStandardNullBehavior && Token.ArgumentTokens[1].ArgumentTokens[I].Value.Null)
						Token.Value.Null = true;
					else
						Token.Value.Assign(Token.ArgumentTokens[1].ArgumentTokens[I].Value);
					break;
				} // else
		} // EvaluateICASE

		/// <summary>
		/// Takes three arguments, and argument 0 is only tested. A null gives argument 1's value,
		/// otherwise argument 2's value, and only the chosen one is evaluated. The null mode is not
		/// consulted.
		/// </summary>
		internal void EvaluateIFNULL(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (Token.ArgumentTokens[0].Value.Null)
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				Token.Value.Assign(Token.ArgumentTokens[1].Value);
			} // if
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[2]);
				Token.Value.Assign(Token.ArgumentTokens[2].Value);
			} // else
		} // EvaluateIFNULL

		/// <summary>
		/// Only the chosen branch is evaluated. Any condition whose AsBoolean is false, including
		/// whatever a null condition reports, takes argument 2.
		/// </summary>
		internal void EvaluateIIF(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (Token.ArgumentTokens[0].Value.AsBoolean)
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				Token.Value.Assign(Token.ArgumentTokens[1].Value);
			} // if
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[2]);
				Token.Value.Assign(Token.ArgumentTokens[2].Value);
			} // else
		} // EvaluateIIF

		/// <summary>
		/// A negative count is raised to 0, so CopyString returns an empty string. A count past the
		/// end returns the whole string, for example LEFT('abc', 10) gives 'abc'.
		/// </summary>
		internal void EvaluateLEFT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				int Count = Token.ArgumentTokens[1].Value.AsInteger;
				if (Count < 0)
					Count = 0;

				Token.Value.AsString =
					CopyString(Token.ArgumentTokens[0].Value.AsString, 1, Count);
			} // else
		} // EvaluateLEFT

		/// <summary>
		/// Uses the value's Length. A null argument gives 0 rather than null, whatever the null
		/// mode.
		/// </summary>
		internal void EvaluateLENGTH(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (!Token.ArgumentTokens[0].Value.Null)
				Token.Value.AsInteger = Token.ArgumentTokens[0].Value.Length;
			else
				Token.Value.AsInteger = 0;
		} // EvaluateLENGTH

		/// <summary>
		/// Any exception from Ln becomes a null result.
		/// </summary>
		internal void EvaluateLOG(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble = Borland.Delphi.Units.System.Ln(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateLOG

		/// <summary>
		/// Any exception from Log10 becomes a null result.
		/// </summary>
		internal void EvaluateLOG10(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				try
				{
					{
						Token.Value.AsDouble = edbmath.Log10(Token.ArgumentTokens[0].Value.AsDouble);
					}
				} // try
				catch (Exception)
				{
					Token.Value.Null = true;
				} // on
		} // EvaluateLOG10

		/// <summary>
		/// Lowercases using argument 0's collation.
		/// </summary>
		internal void EvaluateLOWER(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsString = edbstring.LowerString(Token.ArgumentTokens[0]
					.Collation, Token.ArgumentTokens[0].Value.AsString);
		} // EvaluateLOWER

		/// <summary>
		/// Null when both arguments are non-null and compare equal. Otherwise argument 0's value is
		/// copied, even when it is null.
		/// </summary>
		internal void EvaluateNULLIF(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (!Token.ArgumentTokens[0].Value.Null && !Token.ArgumentTokens[1].Value.Null
				&& Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value,
					Token.PartialLength, false, Token.ArgumentTokens[0].Collation) == 0)
				Token.Value.Null = true;
			else
				Token.Value.Assign(Token.ArgumentTokens[0].Value);
		} // EvaluateNULLIF

		/// <summary>
		/// Only argument 1 is tested for null, whatever the null mode, and a null there gives 0.
		/// Argument 0 is passed through AsString either way.
		/// </summary>
		internal void EvaluateOCCURS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (!Token.ArgumentTokens[1].Value.Null)
				Token.Value.AsInteger = edbstring.Occurs(Token.ArgumentTokens[0].Value.AsString,
					Token.ArgumentTokens[1].Value.AsString);
			else
				Token.Value.AsInteger = 0;
		} // EvaluateOCCURS

		/// <summary>
		/// Stores the constant pi to double precision.
		/// </summary>
		internal void EvaluatePI(TEDBExprToken Token)
		{
			Token.Value.AsDouble = 3.141592653589793;
		} // EvaluatePI

		/// <summary>
		/// Same null rule as OCCURS: only argument 1 is tested, and a null there gives 0.
		/// </summary>
		internal void EvaluatePOS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (!Token.ArgumentTokens[1].Value.Null)
				Token.Value.AsInteger = edbstring.StringPos(Token.ArgumentTokens[0].Value.AsString,
					Token.ArgumentTokens[1].Value.AsString);
			else
				Token.Value.AsInteger = 0;
		} // EvaluatePOS

		/// <summary>
		/// Has no exception handling, unlike LOG, so a failure in Power propagates.
		/// </summary>
		internal void EvaluatePOWER(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior)
			{
				if (Token.ArgumentTokens[0].Value.Null || Token.ArgumentTokens[1].Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsDouble = edbmath.Power(Token.ArgumentTokens[0].Value.AsDouble,
				Token.ArgumentTokens[1].Value.AsDouble);
		} // EvaluatePOWER

		/// <summary>
		/// An optional second argument gives the quote character as its first character; the
		/// default is a single quote. The quote argument is evaluated before the null test on
		/// argument 0.
		/// </summary>
		internal void EvaluateQUOTEDSTR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			char AQuoteChar;
			if (Token.NumArguments == 2)
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				AQuoteChar = Token.ArgumentTokens[1].Value.AsString[0 + 1 - 1];
			} // if
			else
				AQuoteChar = '\'';

			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsString = edbstring.QuotedString(Token.ArgumentTokens[0].Value.AsString, AQuoteChar);
		} // EvaluateQUOTEDSTR

		internal void EvaluateRADIANS(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = edbmath.DegToRad(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateRADIANS

		/// <summary>
		/// With one non-null argument, the Random overload that takes an integer range is called
		/// and its result stored as a double. Otherwise, including for a null argument, the
		/// parameterless overload is used.
		/// </summary>
		internal void EvaluateRAND(TEDBExprToken Token)
		{
			if (Token.NumArguments == 1)
			{
				EvaluateNextToken(Token.ArgumentTokens[0]);
				if (!Token.ArgumentTokens[0].Value.Null)
					Token.Value.AsDouble = Borland.Delphi.Units.System.Random(Token.ArgumentTokens[0].Value.AsInteger);
				else
					Token.Value.AsDouble = Borland.Delphi.Units.System.Random();
			} // if
			else
				Token.Value.AsDouble = Borland.Delphi.Units.System.Random();
		} // EvaluateRAND

		/// <summary>
		/// A negative repeat count becomes 0, so the result is then an empty string.
		/// </summary>
		internal void EvaluateREPEATSTR(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				int Count = Token.ArgumentTokens[1].Value.AsInteger;
				if (Count < 0)
					Count = 0;

				Token.Value.AsString =
					edbstring.Replicate(Token.ArgumentTokens[0].Value.AsString, Count);
			} // else
		} // EvaluateREPEATSTR

		/// <summary>
		/// The third argument is the string worked on. Arguments 0 and 1 follow it in the call to
		/// ReplaceString, in that order.
		/// </summary>
		internal void EvaluateREPLACE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			EvaluateNextToken(Token.ArgumentTokens[2]);
			if (FStandardNullBehavior)
			{
				if (Token.ArgumentTokens[0].Value.Null || Token.ArgumentTokens[1].Value.Null || Token
					.ArgumentTokens[2].Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			} // if

			Token.Value.AsString = edbstring.ReplaceString(Token.ArgumentTokens[2].Value.AsString,
				Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString,
				false);
		} // EvaluateREPLACE

		/// <summary>
		/// Uses the same count clamp as LEFT, with RCopy taking the characters from the end.
		/// </summary>
		internal void EvaluateRIGHT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				int Count = Token.ArgumentTokens[1].Value.AsInteger;
				if (Count < 0)
					Count = 0;

				Token.Value.AsString = edbstring.RCopy(Token.ArgumentTokens[0].Value.AsString, Count);
			} // else
		} // EvaluateRIGHT

		/// <summary>
		/// Integer types are copied unchanged whatever the decimals. Floats and Currency round to
		/// ADecimals, which is 0 when no second argument is given. Other types leave the result
		/// untouched.
		/// </summary>
		internal void EvaluateROUND(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				int ADecimals = 0;
				if (Token.NumArguments == 2)
				{
					EvaluateNextToken(Token.ArgumentTokens[1]);
					ADecimals = Token.ArgumentTokens[1].Value.AsInteger;
				} // if
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
						Token.Value.AsSmallInt = Token.ArgumentTokens[0].Value.AsSmallInt;
						break;

					case (int) TEDBDataType.dtINTEGER:
						Token.Value.AsInteger = Token.ArgumentTokens[0].Value.AsInteger;
						break;

					case (int) TEDBDataType.dtLARGEINT:
						Token.Value.AsLargeInt = Token.ArgumentTokens[0].Value.AsLargeInt;
						break;

					case (int) TEDBDataType.dtFLOAT:
						Token.Value.AsDouble = edbmath.RoundFloat(
							Token.ArgumentTokens[0].Value.AsDouble,
							ADecimals
							); // Token.Value.AsDouble
						break;

					case (int) TEDBDataType.dtCURRENCY:
						Token.Value.AsCurrency = edbmath.RoundCurr(
							Token.ArgumentTokens[0].Value.AsCurrency,
							ADecimals
							); // Token.Value.AsCurrency
						break;
				} // switch
			} // else
		} // EvaluateROUND

		internal void EvaluateROWCOUNT(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateROWCOUNT

		/// <summary>
		/// ROWSAFFECTED and STMTRESULT go to EvaluateStatementAttribute, which is empty and virtual
		/// here.
		/// </summary>
		internal void EvaluateROWSAFFECTED(TEDBExprToken Token)
		{
			EvaluateStatementAttribute(Token);
		} // EvaluateROWSAFFECTED

		/// <summary>
		/// Keeps a running total in this token's own value: each call adds argument 1 to what the
		/// value already holds. This works because GetValue creates the value only once and Reset
		/// frees it. Null inputs are skipped. If the value starts at 0, inputs 3, NULL and 4 give
		/// 3, 3 and 7. Argument 0 is not evaluated.
		/// </summary>
		internal void EvaluateRUNSUM(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (!Token.ArgumentTokens[1].Value.Null)
			{
				double R;
				switch (Token.ArgumentTokens[1].DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
					// Small ints and ints both accumulate through AsInteger.
					case (int) TEDBDataType.dtINTEGER:
						Token.Value.AsInteger =
							Token.Value.AsInteger + Token.ArgumentTokens[1].Value.AsInteger;
						break;

					case (int) TEDBDataType.dtLARGEINT:
						Token.Value.AsLargeInt =
							Token.Value.AsLargeInt + Token.ArgumentTokens[1].Value.AsLargeInt;
						break;

					case (int) TEDBDataType.dtFLOAT:
						if (IsFinite(R = Token.Value.AsDouble
							+ Token.ArgumentTokens[1].Value.AsDouble))
							Token.Value.AsDouble = R;
						else
							throw new OverflowException();
						break;

					case (int) TEDBDataType.dtCURRENCY:
						Token.Value.AsCurrency = Token.Value.AsCurrency
							+ Token.ArgumentTokens[1].Value.AsCurrency;
						break;

					case (int) TEDBDataType.dtDATE:
						break;

					case (int) TEDBDataType.dtTIME:
						break;

					case (int) TEDBDataType.dtTIMESTAMP:
						break;

					case (int) TEDBDataType.dtYEARMONTHINTERVAL:
						Token.Value.AsYearMonthInterval =
							Token.Value.AsYearMonthInterval
							+ Token.ArgumentTokens[1].Value.AsYearMonthInterval;
						break;

					case (int) TEDBDataType.dtTIMEINTERVAL:
						Token.Value.AsDayTimeInterval =
							Token.Value.AsDayTimeInterval
							+ Token.ArgumentTokens[1].Value.AsDayTimeInterval;
						break;
				} // switch
			} // if
		} // EvaluateRUNSUM

		internal void EvaluateSENSITIVE(TEDBExprToken Token)
		{
			EvaluateCursorAttribute(Token);
		} // EvaluateSENSITIVE

		/// <summary>
		/// Compares the argument as a double. A NaN input matches none of the three tests and
		/// leaves the result untouched.
		/// </summary>
		internal void EvaluateSIGN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				double AFloat = Token.ArgumentTokens[0].Value.AsDouble;
				if (AFloat < 0)
					Token.Value.AsInteger = -1;
				else
					if (AFloat == 0)
						Token.Value.AsInteger = 0;
					else
						if (AFloat > 0)
							Token.Value.AsInteger = 1;
			} // else
		} // EvaluateSIGN

		internal void EvaluateSIN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = Borland.Delphi.Units.System.Sin(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateSIN

		/// <summary>
		/// Has no exception handling around Sqrt.
		/// </summary>
		internal void EvaluateSQRT(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = Borland.Delphi.Units.System.Sqrt(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateSQRT

		/// <summary>
		/// Sample standard deviation from running sums: argument 1 is the total, argument 2 the sum
		/// of squares and argument 3 the count, giving sqrt((sumsq - total*total/n)/(n-1)).
		/// Example: values 2, 4 and 6 give total 12, sum of squares 56 and n 3; 144/3 is 48, 56-48
		/// is 8, 8/2 is 4, and the result is 2. A count of 1 gives 0.
		/// </summary>
		internal void EvaluateSTDDEV(TEDBExprToken Token)
		{
			double LongResult;
			EvaluateNextToken(Token.ArgumentTokens[1]);
			EvaluateNextToken(Token.ArgumentTokens[2]);
			EvaluateNextToken(Token.ArgumentTokens[3]);
			if (FStandardNullBehavior)
			{
				// Only the total and the sum of squares are tested for null; the count is not.
				if (Token.ArgumentTokens[1].Value.Null || Token.ArgumentTokens[2].Value.Null)
				{
					Token.Value.Null = true;
					return;
				}
			}

			// Holds total*total/n, computed according to the total's type.
			double IntermediateResult = 0.0;
			switch (Token.ArgumentTokens[1].DataType)
			{
				case (int) TEDBDataType.dtSHORTINT:
				case (int) TEDBDataType.dtINTEGER:
					if (Token.ArgumentTokens[3].Value.AsInteger != 0)
					{
						// The product is done in double, so a large int total cannot overflow an
						// int while it is squared.
						int TempInt = Token.ArgumentTokens[1].Value.AsInteger;
						if (IsFinite(LongResult = (TempInt * (double) TempInt)
							/ Token.ArgumentTokens[3].Value.AsInteger))
							IntermediateResult = LongResult;
						else
							throw new OverflowException();
					} // if
					else
						IntermediateResult = 0.0;
					break;

				case (int) TEDBDataType.dtLARGEINT:
					if (Token.ArgumentTokens[3].Value.AsInteger != 0)
					{
						double TempFloat = Token.ArgumentTokens[1].Value.AsLargeInt;
						if (IsFinite(LongResult = TempFloat
							* TempFloat / Token.ArgumentTokens[3].Value.AsInteger))
							IntermediateResult = LongResult;
						else
							throw new OverflowException();
					} // if
					else
						IntermediateResult = 0.0;
					break;

				case (int) TEDBDataType.dtFLOAT:
					if (Token.ArgumentTokens[3].Value.AsInteger != 0)
					{
						double TempFloat = Token.ArgumentTokens[1].Value.AsDouble;
						if (IsFinite(LongResult = TempFloat
							* TempFloat / Token.ArgumentTokens[3].Value.AsInteger))
							IntermediateResult = LongResult;
						else
							throw new OverflowException();
					} // if
					else
						IntermediateResult = 0.0;
					break;

				case (int) TEDBDataType.dtCURRENCY:
					if (Token.ArgumentTokens[3].Value.AsInteger != 0)
					{
						double TempFloat = (double) Token.ArgumentTokens[1].Value.AsCurrency;
						if (IsFinite(LongResult = TempFloat
							* TempFloat / Token.ArgumentTokens[3].Value.AsInteger))
							IntermediateResult = LongResult;
						else
							throw new OverflowException();
					} // if
					else
						IntermediateResult = 0.0;
					break;
			} // switch

			// Subtracts from the sum of squares, read as a double whatever its type.
			if (IsFinite(IntermediateResult =
				Token.ArgumentTokens[2].Value.AsDouble - IntermediateResult))
			{
				// A count of exactly 1 would divide by zero, so the result is 0 instead.
				if (Token.ArgumentTokens[3].Value.AsInteger - 1 != 0)
				{
					if (IsFinite(LongResult = IntermediateResult
						/ (Token.ArgumentTokens[3].Value.AsInteger - 1)))
						Token.Value.AsDouble = Borland.Delphi.Units.System.Sqrt(LongResult);
					else
						throw new OverflowException();
				} // if
				else
					Token.Value.AsDouble = 0.0;
			} // if
			else
				throw new OverflowException();
		} // EvaluateSTDDEV

		/// <summary>
		/// Positions are 1-based: a start below 1 becomes 1, and without a third argument the count
		/// runs to the end. Example: "hello" from 2 gives a count of 4 and returns "ello". "hello"
		/// from 2 for 10 also gives "ello", after CopyString trims the count.
		/// </summary>
		internal void EvaluateSUBSTRING(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				int Start = Token.ArgumentTokens[1].Value.AsInteger;
				if (Start <= 0)
					Start = 1;

				// This default, to the end of the string, is computed before the third argument is
				// read. It can be zero or negative when Start is past the end, and the clamp below
				// then gives an empty string.
				int Count = Token.ArgumentTokens[0].Value.Length - Start + 1;
				if (Token.NumArguments == 3)
				{
					EvaluateNextToken(Token.ArgumentTokens[2]);
					Count = Token.ArgumentTokens[2].Value.AsInteger;
				} // if

				if (Count < 0)
					Count = 0;

				Token.Value.AsString = CopyString(Token.ArgumentTokens[0].Value.AsString,
					Start, Count
					); // Token.Value.AsString
			} // else
		} // EvaluateSUBSTRING

		/// <summary>
		/// Has no exception handling around Tan.
		/// </summary>
		internal void EvaluateTAN(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsDouble = edbmath.Tan(Token.ArgumentTokens[0].Value.AsDouble);
		} // EvaluateTAN

		/// <summary>
		/// Argument 0 holds the characters to trim and argument 1 the string, and only argument 1
		/// is tested for null. A one-character argument 0 uses the char overload; anything else
		/// uses the string overload.
		/// </summary>
		internal void EvaluateTRIMBOTH(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
				Token.Value.Null = true;
			else
				if (Token.ArgumentTokens[0].Value.Length == 1)
					Token.Value.AsString = edbstring.AllTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString[0]);
				else
					Token.Value.AsString = edbstring.AllTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString);
		} // EvaluateTRIMBOTH

		/// <summary>
		/// Same argument rules as TRIMBOTH, using LTrimString.
		/// </summary>
		internal void EvaluateTRIMLEADING(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
				Token.Value.Null = true;
			else
				if (Token.ArgumentTokens[0].Value.Length == 1)
					Token.Value.AsString = edbstring.LTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString[0]);
				else
					Token.Value.AsString = edbstring.LTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString);
		} // EvaluateTRIMLEADING

		/// <summary>
		/// Same argument rules as TRIMBOTH, using RTrimString.
		/// </summary>
		internal void EvaluateTRIMTRAILING(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[1]);
			if (FStandardNullBehavior && Token.ArgumentTokens[1].Value.Null)
				Token.Value.Null = true;
			else
				if (Token.ArgumentTokens[0].Value.Length == 1)
					Token.Value.AsString = edbstring.RTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString[0]);
				else
					Token.Value.AsString = edbstring.RTrimString(Token.ArgumentTokens[1].Value.AsString,
						Token.ArgumentTokens[0].Value.AsString);
		} // EvaluateTRIMTRAILING

		/// <summary>
		/// Same shape as ROUND, using TruncateFloat and TruncateCurr.
		/// </summary>
		internal void EvaluateTRUNCATE(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
			{
				int ADecimals = 0;
				if (Token.NumArguments == 2)
				{
					EvaluateNextToken(Token.ArgumentTokens[1]);
					ADecimals = Token.ArgumentTokens[1].Value.AsInteger;
				} // if
				switch (Token.ArgumentTokens[0].DataType)
				{
					case (int) TEDBDataType.dtSHORTINT:
						Token.Value.AsSmallInt = Token.ArgumentTokens[0].Value.AsSmallInt;
						break;

					case (int) TEDBDataType.dtINTEGER:
						Token.Value.AsInteger = Token.ArgumentTokens[0].Value.AsInteger;
						break;

					case (int) TEDBDataType.dtLARGEINT:
						Token.Value.AsLargeInt = Token.ArgumentTokens[0].Value.AsLargeInt;
						break;

					case (int) TEDBDataType.dtFLOAT:
						Token.Value.AsDouble = edbmath.TruncateFloat(
							Token.ArgumentTokens[0].Value.AsDouble,
							ADecimals
							); // Token.Value.AsDouble
						break;

					case (int) TEDBDataType.dtCURRENCY:
						Token.Value.AsCurrency = edbmath.TruncateCurr(
							Token.ArgumentTokens[0].Value.AsCurrency,
							ADecimals
							); // Token.Value.AsCurrency
						break;
				} // switch
			} // else		
		} // EvaluateTRUNCATE

		/// <summary>
		/// Forwards to EvaluateFuncRef, which is empty and virtual here.
		/// </summary>
		internal void EvaluateUDF(TEDBExprToken Token)
		{
			EvaluateFuncRef(Token);
		} // EvaluateUDF

		internal void EvaluateUPPER(TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			if (FStandardNullBehavior && Token.ArgumentTokens[0].Value.Null)
				Token.Value.Null = true;
			else
				Token.Value.AsString = edbstring.UpperString(Token.ArgumentTokens[0].Collation,
					Token.ArgumentTokens[0].Value.AsString);
		} // EvaluateUPPER

		/// <summary>
		/// Chooses the value object a token keeps for its lifetime. A CAST whose Length is positive
		/// gets a TEDBCastContainedValue. An IN whose list items from index 1 are all constants or
		/// dynamic parameters gets a TEDBInContainedValue, and every other token gets a
		/// TEDBContainedValue. Truncation errors are then switched off through an as-cast, which
		/// relies on each of the three types being a TEDBContainedValue.
		/// </summary>
		protected internal virtual TEDBValue CreateContainedValue(TEDBExprToken Token)
		{
			TEDBValue Result;

			if (Token.TokenType == TEDBTokenType.ttFUNCREF
				&& Token.TokenOperator == TEDBTokenOperator.toCAST
				&& Token.Length > 0)
				Result = new TEDBCastContainedValue(FCharacterSet);
			else
				if (Token.TokenType == TEDBTokenType.ttEXTBINARY
					&& Token.TokenOperator == TEDBTokenOperator.toIN)
				{
					Result = null;
					// Stops at the first item that is neither a constant nor a dynamic parameter;
					// one such item is enough to rule out the cached list.
					for (int A = 1; A <= Token.NumArguments - 1; A++)
					{
						switch (Token.ArgumentTokens[A].TokenType)
						{
							case TEDBTokenType.ttCONST:
							case TEDBTokenType.ttDYNPARAMREF:
								break;

							default:
								Result = new TEDBContainedValue(FCharacterSet);
								break;
						} // switch
						if (Result != null)
							break;
					} // for

					// Also reached when the IN has no list items, because the loop then does not
					// run.
					if (Result == null)
						Result = new TEDBInContainedValue(FCharacterSet, Token);
				} // if
				else
					Result = new TEDBContainedValue(FCharacterSet);

			(Result as TEDBContainedValue).RaiseTruncationErrors = false;
			return Result;
		} // CreateContainedValue

		/// <summary>
		/// Creates a token's value only once; later calls return at once, which is what lets IN
		/// caches and RUNSUM totals survive between evaluations. The new value copies the token's
		/// type, subtype, length, scale and collation. A non-null constant is then loaded from
		/// TokenConstant through AsString.
		/// </summary>
		protected internal virtual void GetValue(TEDBExprToken Token)
		{
			if (Token.Value == null)
			{
				Token.Value = CreateContainedValue(Token);
				TEDBValue TempValue = Token.Value;
				TempValue.DataType = Token.DataType;
				TempValue.SubType = Token.SubType;
				TempValue.Length = Token.Length;
				TempValue.Scale = Token.Scale;
				TempValue.Collation = Token.Collation;
				if (Token.TokenType == TEDBTokenType.ttCONST)
				{
					// A null constant starts cleared, and so does every token that is not a
					// constant.
					if (Token.NullConstant)
						Token.Value.Clear();
					else
						Token.Value.AsString = Token.TokenConstant;
				} // if
				else
					Token.Value.Clear();
			} // if
		} // GetValue

		/// <summary>
		/// Entry point for every node, called recursively by each handler for its operands.
		/// GetValue runs first, so the handler always has a value to write into. The table index is
		/// the operator's offset from the first operator of its group: toAND lands in
		/// FOperatorsTable[1] only if it directly follows toADD in the enum. Token types not
		/// listed, constants among them, keep the value GetValue set.
		/// </summary>
		protected internal void EvaluateNextToken(TEDBExprToken Token)
		{
			GetValue(Token);
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttBINARY:
				case TEDBTokenType.ttUNARY:
					// ttBINARY and ttUNARY share one table; the unary handlers, NEGATE and NOT,
					// read only LeftToken.
					FOperatorsTable[(byte) Token.TokenOperator - (byte) TEDBTokenOperator.toADD].Invoke(Token);
					break;

				case TEDBTokenType.ttEXTBINARY:
					FExtOperatorsTable[(byte) Token.TokenOperator - (byte) TEDBTokenOperator.toBETWEEN]
						.Invoke(Token);
					break;

				case TEDBTokenType.ttFUNCREF:
					FFunctionsTable[(byte) Token.TokenOperator - (byte) TEDBTokenOperator.toABORTED].Invoke(Token);
					break;

				case TEDBTokenType.ttROWVALUE:
					EvaluateRowValue(Token);
					break;

				case TEDBTokenType.ttTABLEREF:
					EvaluateTableRef(Token);
					break;

				case TEDBTokenType.ttQUERY:
					EvaluateQuery(Token);
					break;
			} // switch
		} // EvaluateNextToken

		/// <summary>
		/// Evaluates every element. The row's Null flag is set only when all elements are null, so
		/// (1, NULL) is not Null. Handlers that test AnyNull, such as the comparisons, can treat
		/// such a row differently from those that test Null.
		/// </summary>
		protected internal virtual void EvaluateRowValue(TEDBExprToken Token)
		{
			bool AllNulls = true;
			for (int I = 0; I <= Token.NumArguments - 1; I++)
			{
				EvaluateNextToken(Token.ArgumentTokens[I]);
				if (!Token.ArgumentTokens[I].Value.Null)
					AllNulls = false;
			} // for
			Token.Value.Null = AllNulls;
		} // EvaluateRowValue

		/// <summary>
		/// Empty and virtual, like the query, table, function, aggregate, text and attribute hooks
		/// below. A token that reaches one of them keeps its previous value unless a derived class
		/// overrides the hook.
		/// </summary>
		protected internal virtual void EvaluateQuery(TEDBExprToken Token)
		{
		} // EvaluateQuery

		protected internal virtual void EvaluateTableRef(TEDBExprToken Token)
		{
		} // EvaluateTableRef

		protected internal virtual void EvaluateFuncRef(TEDBExprToken Token)
		{
		} // EvaluateFuncRef

		/// <summary>
		/// COUNT, LIST, MAX, MIN, SUM and SUMSQUARE are reached through the function table but do
		/// nothing in this class.
		/// </summary>
		protected internal virtual void EvaluateCOUNT(TEDBExprToken Token)
		{
		} // EvaluateCOUNT

		protected internal virtual void EvaluateLIST(TEDBExprToken Token)
		{
		} // EvaluateLIST

		protected internal virtual void EvaluateMAX(TEDBExprToken Token)
		{
		} // EvaluateMAX

		protected internal virtual void EvaluateMIN(TEDBExprToken Token)
		{
		} // EvaluateMIN

		protected internal virtual void EvaluateSUM(TEDBExprToken Token)
		{
		} // EvaluateSUM

		protected internal virtual void EvaluateSUMSQUARE(TEDBExprToken Token)
		{
		} // EvaluateSUMSQUARE

		/// <summary>
		/// Receives the tested value token, the partial length, the already evaluated query token
		/// and the token that holds the result, for both IN and NOT IN.
		/// </summary>
		protected internal virtual void EvaluateInQuery(TEDBExprToken ValueToken,
			int PartialLength, TEDBExprToken QueryToken, TEDBExprToken ResultToken)
		{
		} // EvaluateInQuery

		/// <summary>
		/// Called by EXISTS after the query token has been evaluated.
		/// </summary>
		protected internal virtual void EvaluateExistsQuery(TEDBExprToken QueryToken,
			TEDBExprToken ResultToken)
		{
		} // EvaluateExistsQuery

		/// <summary>
		/// Shared by CONTAINS and NOT CONTAINS; the NOT form inverts ResultToken's value
		/// afterwards.
		/// </summary>
		protected internal virtual void EvaluateContainsText(TEDBExprToken ColumnToken,
			TEDBExprToken ValueToken, TEDBExprToken ResultToken)
		{
		} // EvaluateContainsText

		/// <summary>
		/// Shared by CONTAINSANY and NOT CONTAINSANY, with the same result-token convention as
		/// EvaluateContainsText.
		/// </summary>
		protected internal virtual void EvaluateContainsAnyText(TEDBExprToken ColumnToken,
			TEDBExprToken ValueToken, TEDBExprToken ResultToken)
		{
		} // EvaluateContainsAnyText

		protected internal virtual void EvaluateError(TEDBExprToken Token)
		{
		} // EvaluateError

		/// <summary>
		/// Returns false in this class and is virtual, so a derived class can replace it.
		/// </summary>
		protected internal virtual void EvaluateABORTED(TEDBExprToken Token)
		{
			Token.Value.AsBoolean = false;
		} // EvaluateABORTED

		protected internal virtual void
			EvaluateCursorAttribute(TEDBExprToken Token) { } // EvaluateCursorAttribute

		protected internal virtual void
			EvaluateStatementAttribute(TEDBExprToken Token) { } // EvaluateStatementAttribute

		/// <summary>
		/// This hook and the ones through OPERATION are empty here. The result value keeps whatever
		/// GetValue or an earlier evaluation left.
		/// </summary>
		protected internal virtual void EvaluateCARDINALITY(TEDBExprToken Token) { } // EvaluateCARDINALITY

		protected internal virtual void EvaluateCURCOMPUTER(TEDBExprToken Token) { } // EvaluateCURCOMPUTER

		protected internal virtual void EvaluateCURDATABASE(TEDBExprToken Token) { } // EvaluateCURDATABASE

		protected internal virtual void EvaluateCURUSER(TEDBExprToken Token) { } // EvaluateCURUSER

		protected internal virtual void EvaluateCURVERSION(TEDBExprToken Token) { } // EvaluateCURVERSION

		protected internal virtual void EvaluateINTRANS(TEDBExprToken Token) { } // EvaluateINTRANS

		protected internal virtual void EvaluateLASTIDENTITY(TEDBExprToken Token) { } // EvaluateLASTIDENTITY

		protected internal virtual void
			EvaluateLOADINGUPDATES(TEDBExprToken Token) { } // EvaluateLOADINGUPDATES

		protected internal virtual void EvaluateOPERATION(TEDBExprToken Token) { } // EvaluateOPERATION

		/// <summary>
		/// Shares EvaluateStatementAttribute with ROWSAFFECTED, so that method receives both kinds
		/// of token.
		/// </summary>
		protected internal virtual void EvaluateSTMTRESULT(TEDBExprToken Token)
		{
			EvaluateStatementAttribute(Token);
		} // EvaluateSTMTRESULT

		/// <summary>
		/// Called once per token by InitializeNextToken, after the token's children; empty in this
		/// class.
		/// </summary>
		protected internal virtual void
			InitializeValue(TEDBExprToken Token) { } // InitializeValue

		/// <summary>
		/// Post-order walk over the left, right and argument tokens that skips null slots, then
		/// calls InitializeValue on the node itself, so children are prepared before their parent.
		/// </summary>
		protected internal virtual void InitializeNextToken(TEDBExprToken Token)
		{
			if (Token.LeftToken != null)
				InitializeNextToken(Token.LeftToken);
			if (Token.RightToken != null)
				InitializeNextToken(Token.RightToken);
			if (Token.NumArguments > 0)
			{
				for (int I = 0; I <= Token.NumArguments - 1; I++)
					if (Token.ArgumentTokens[I] != null)
						InitializeNextToken(Token.ArgumentTokens[I]);
			} // if
			InitializeValue(Token);
		} // InitializeNextToken

		/// <summary>
		/// Uses the same post-order walk, freeing each value. The next evaluation makes fresh
		/// values through GetValue, which also clears IN caches and RUNSUM totals.
		/// </summary>
		protected internal virtual void ResetNextToken(TEDBExprToken Token)
		{
			if (Token.LeftToken != null)
				ResetNextToken(Token.LeftToken);
			if (Token.RightToken != null)
				ResetNextToken(Token.RightToken);
			if (Token.NumArguments > 0)
			{
				for (int I = 0; I <= Token.NumArguments - 1; I++)
					if (Token.ArgumentTokens[I] != null)
						ResetNextToken(Token.ArgumentTokens[I]);
			} // if
			FreeValue(Token);
		} // ResetNextToken

		/// <summary>
		/// Detaches the value from the token before freeing it, so the token never refers to a
		/// freed object and GetValue sees null next time.
		/// </summary>
		protected internal virtual void FreeValue(TEDBExprToken Token)
		{
			if (Token.Value != null)
			{
				TEDBValue tempRefToken_Value = Token.Value;
				Token.Value = null;
				object TempObject = tempRefToken_Value;
				edbcommon.FreeAndNil(ref TempObject);
			} // if
		} // FreeValue

		#endregion

		#region Methods

		/// <summary>
		/// Builds all three dispatch tables in the constructor, so a new instance can evaluate at
		/// once. UseStandardNullBehavior defaults to true.
		/// </summary>
		public TEDBExprEvaluator(int CharacterSetToUse,
			[System.Runtime.InteropServices.DefaultParameterValue(true)] bool UseStandardNullBehavior)
		{
			FCharacterSet = CharacterSetToUse;
			FStandardNullBehavior = UseStandardNullBehavior;
			BuildOperatorsTable();
			BuildExtOperatorsTable();
			BuildFunctionsTable();
		} // Create

		/// <summary>
		/// Only sets Disposed_. It frees no token values; those stay on their tokens until Reset.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				Disposed_ = true;
			} // if
		} // Destroy

		[Browsable(false)]
		public int CharacterSet
		{
			get
			{
				return FCharacterSet;
			}
		} // CharacterSet

		/// <summary>
		/// Null roots are ignored here and in Evaluate and Reset. Initialize walks InitializeValue
		/// over the tree, Evaluate computes into the tokens, and Reset frees the values so the next
		/// Evaluate starts fresh.
		/// </summary>
		public void Initialize(TEDBExprToken Token)
		{
			if (Token != null)
				InitializeNextToken(Token);
		} // Initialize

		/// <summary>
		/// Virtual, unlike Initialize and Reset. The result lands in the root token's Value.
		/// </summary>
		public virtual void Evaluate(TEDBExprToken Token)
		{
			if (Token != null)
				EvaluateNextToken(Token);
		} // Evaluate

		public void Reset(TEDBExprToken Token)
		{
			if (Token != null)
				ResetNextToken(Token);
		} // Reset

		/// <summary>
		/// Set by Dispose; within this class only Dispose reads it.
		/// </summary>
		protected internal bool Disposed_;

		/// <summary>
		/// Free, ClassType, FieldAddress, Dispatch and the static helpers below all forward to
		/// TObjectHelper, passing either this object or the given Self.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		} // Free

		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		} // ClassType

		[TMethod(4u)]
		public static string ClassName(dx Self)
		{
			return TObjectHelper.ClassName(Self);
		} // ClassName

		[TMethod(4u)]
		public static bool ClassNameIs(dx Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		} // ClassNameIs

		[TMethod(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(dx Self)
		{
			return TObjectHelper.ClassParent(Self);
		} // ClassParent

		[TMethod(4u)]
		public static System.Type ClassInfo(dx Self)
		{
			return TObjectHelper.ClassInfo(Self);
		} // ClassInfo

		[TMethod(4u)]
		public static bool InheritsFrom(dx Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		} // InheritsFrom

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(dx Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		} // MethodAddress

		[TMethod(4u)]
		public static string MethodName(dx Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		} // MethodName

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		} // FieldAddress

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		} // Dispatch

		/// <summary>
		/// Forces the edbeval unit's class constructor to run before this class is used.
		/// </summary>
		static TEDBExprEvaluator()
		{
			System
				.Runtime
				.CompilerServices
				.RuntimeHelpers
				.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbeval).TypeHandle);
		} // class TEDBExprEvaluator

		#endregion

		#region Nested Type: dx

		/// <summary>
		/// Nested class whose constructor stores TEDBExprEvaluator's type handle in
		/// FInstanceTypeHandle. Its xg method builds a new evaluator from the same two arguments as
		/// the public constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class dx : g
		{
			#region Methods

			public dx()
			{
				FInstanceTypeHandle = typeof(TEDBExprEvaluator).TypeHandle;
			} // Create

			/// <summary>
			/// Single shared instance, created by the static constructor below.
			/// </summary>
			public static dx aan;

			/// <summary>
			/// Returns the new evaluator typed as object. UseStandardNullBehavior defaults to true,
			/// as in the constructor.
			/// </summary>
			public virtual object xg(int CharacterSetToUse,
				[DefaultParameterValue(true)]
				bool UseStandardNullBehavior)
			{
				object Result;
				Result = new TEDBExprEvaluator(CharacterSetToUse, UseStandardNullBehavior);
				return Result;
			} // Create

			/// <summary>
			/// Creates aan, then forces TEDBExprEvaluator's class constructor, which in turn runs
			/// the edbeval unit's.
			/// </summary>
			static dx()
			{
				aan = new dx();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
					typeof(TEDBExprEvaluator).TypeHandle
				);
			} // class dx

			#endregion
		} // TEDBExprEvaluator dx

		#endregion
	} // TEDBExprEvaluator

	#endregion
} // namespace Evberel.TelriTia.Data.Engine
