/*
 * Evaluates a tree of parsed expression tokens in place, writing each token's result into its own
 * Token.Value. EvaluateNextToken gives a token a value object, then dispatches on its token type
 * and operator into one of three delegate tables that the constructor fills. Each handler
 * evaluates the child tokens it needs, recursively, and then combines their values. Callers run
 * Initialize once over a tree, Evaluate as often as needed, and Reset to release the values, while
 * Push and Pop park and restore a token's value on a shared stack. Query, table, user-function,
 * error and cursor hooks are empty virtual methods here, for subclasses to override.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbbase;
using edbcommon;
using edbdatetime;
using edbexpr;
using edbmath;
using edbstring;
using edbvalue;

namespace edbeval
{
  /// <summary>
  /// Expression evaluator.
  /// </summary>
  [Borland.Delphi.TUnitName("edbeval")]
  public class TEDBExprEvaluator : System.IDisposable {
    /// <summary>
    /// Holds the values parked by Push until Pop restores them, last in first out. It is created in
    /// the constructor and freed by Dispose.
    /// </summary>
    internal TEDBValues FValueStack;
    /// <summary>
    /// Set by the first Dispose call so that later calls do not free FValueStack a second time.
    /// </summary>
    protected internal bool Disposed_ = false;

    /// <summary>
    /// Fills FOperatorsTable with one handler per binary or unary operator. EvaluateNextToken
    /// indexes this table by TokenOperator minus toADD, so slot N must hold the handler for the
    /// operator N places after toADD in TEDBTokenOperator. Reordering either the enum or these
    /// slots sends tokens to the wrong handler. All 16 slots of the array are filled.
    /// </summary>
    internal void BuildOperatorsTable() {
      FOperatorsTable[ 0] = new TEDBOperatorEvaluator (EvaluateADD);
      FOperatorsTable[ 1] = new TEDBOperatorEvaluator (EvaluateAND);
      FOperatorsTable[ 2] = new TEDBOperatorEvaluator (EvaluateDIV);
      FOperatorsTable[ 3] = new TEDBOperatorEvaluator (EvaluateEQ);
      FOperatorsTable[ 4] = new TEDBOperatorEvaluator (EvaluateGE);
      FOperatorsTable[ 5] = new TEDBOperatorEvaluator (EvaluateGT);
      FOperatorsTable[ 6] = new TEDBOperatorEvaluator (EvaluateLE);
      FOperatorsTable[ 7] = new TEDBOperatorEvaluator (EvaluateLT);
      FOperatorsTable[ 8] = new TEDBOperatorEvaluator (EvaluateMOD);
      FOperatorsTable[ 9] = new TEDBOperatorEvaluator (EvaluateMUL);
      FOperatorsTable[10] = new TEDBOperatorEvaluator (EvaluateNE);
      FOperatorsTable[11] = new TEDBOperatorEvaluator (EvaluateNEGATE);
      FOperatorsTable[12] = new TEDBOperatorEvaluator (EvaluateNOT);
      FOperatorsTable[13] = new TEDBOperatorEvaluator (EvaluateOR);
      FOperatorsTable[14] = new TEDBOperatorEvaluator (EvaluateSUB);
      FOperatorsTable[15] = new TEDBOperatorEvaluator (EvaluateSUBINTERVAL);
    }

    /// <summary>
    /// Fills FExtOperatorsTable for the operators whose operands sit in ArgumentTokens rather than
    /// in LeftToken and RightToken. EvaluateNextToken indexes it by TokenOperator minus toBETWEEN,
    /// so each of the 10 slots must line up with the operator at the same offset from toBETWEEN.
    /// </summary>
    internal void BuildExtOperatorsTable() {
      FExtOperatorsTable[ 0] = new TEDBOperatorEvaluator (EvaluateBETWEEN);
      FExtOperatorsTable[ 1] = new TEDBOperatorEvaluator (EvaluateCONTAINS);
      FExtOperatorsTable[ 2] = new TEDBOperatorEvaluator (EvaluateIN);
      FExtOperatorsTable[ 3] = new TEDBOperatorEvaluator (EvaluateISNOTNULL);
      FExtOperatorsTable[ 4] = new TEDBOperatorEvaluator (EvaluateISNULL);
      FExtOperatorsTable[ 5] = new TEDBOperatorEvaluator (EvaluateLIKE);
      FExtOperatorsTable[ 6] = new TEDBOperatorEvaluator (EvaluateNOTBETWEEN);
      FExtOperatorsTable[ 7] = new TEDBOperatorEvaluator (EvaluateNOTCONTAINS);
      FExtOperatorsTable[ 8] = new TEDBOperatorEvaluator (EvaluateNOTIN);
      FExtOperatorsTable[ 9] = new TEDBOperatorEvaluator (EvaluateNOTLIKE);
    }

    /// <summary>
    /// Fills FFunctionsTable, indexed by TokenOperator minus toABORTED, with the 76 built-in
    /// function handlers in slots 0 to 75. Only the index decides dispatch, not the order of these
    /// statements. An entry written out of sequence still lands correctly as long as its number
    /// matches the operator's offset.
    /// </summary>
    internal void BuildFunctionsTable() {
      FFunctionsTable[ 0] = new TEDBFunctionEvaluator (EvaluateABORTED);
      FFunctionsTable[ 1] = new TEDBFunctionEvaluator (EvaluateABS);
      FFunctionsTable[ 2] = new TEDBFunctionEvaluator (EvaluateACOS);
      FFunctionsTable[ 3] = new TEDBFunctionEvaluator (EvaluateASIN);
      FFunctionsTable[ 4] = new TEDBFunctionEvaluator (EvaluateATAN);
      FFunctionsTable[ 5] = new TEDBFunctionEvaluator (EvaluateATAN2);
      FFunctionsTable[ 6] = new TEDBFunctionEvaluator (EvaluateAVG);
      FFunctionsTable[ 7] = new TEDBFunctionEvaluator (EvaluateBOF);
      FFunctionsTable[ 8] = new TEDBFunctionEvaluator (EvaluateCAST);
      FFunctionsTable[ 9] = new TEDBFunctionEvaluator (EvaluateCEILING);
      FFunctionsTable[10] = new TEDBFunctionEvaluator (EvaluateCOALESCE);
      FFunctionsTable[11] = new TEDBFunctionEvaluator (EvaluateCONCAT);
      FFunctionsTable[12] = new TEDBFunctionEvaluator (EvaluateCOS);
      FFunctionsTable[13] = new TEDBFunctionEvaluator (EvaluateCOT);
      FFunctionsTable[14] = new TEDBFunctionEvaluator (EvaluateCOUNT);
      FFunctionsTable[15] = new TEDBFunctionEvaluator (EvaluateCURDATE);
      FFunctionsTable[16] = new TEDBFunctionEvaluator (EvaluateCURGUID);
      FFunctionsTable[17] = new TEDBFunctionEvaluator (EvaluateCURTIME);
      FFunctionsTable[18] = new TEDBFunctionEvaluator (EvaluateCURTIMESTAMP);
      FFunctionsTable[19] = new TEDBFunctionEvaluator (EvaluateCURUSER);
      FFunctionsTable[20] = new TEDBFunctionEvaluator (EvaluateDEGREES);
      FFunctionsTable[21] = new TEDBFunctionEvaluator (EvaluateEOF);
      FFunctionsTable[22] = new TEDBFunctionEvaluator (EvaluateERRORCODE);
      FFunctionsTable[23] = new TEDBFunctionEvaluator (EvaluateERRORMSG);
      FFunctionsTable[24] = new TEDBFunctionEvaluator (EvaluateEXISTS);
      FFunctionsTable[25] = new TEDBFunctionEvaluator (EvaluateEXP);
      FFunctionsTable[26] = new TEDBFunctionEvaluator (EvaluateEXTRACTDAY);
      FFunctionsTable[27] = new TEDBFunctionEvaluator (EvaluateEXTRACTDAYOFWEEK);
      FFunctionsTable[28] = new TEDBFunctionEvaluator (EvaluateEXTRACTDAYOFYEAR);
      FFunctionsTable[29] = new TEDBFunctionEvaluator (EvaluateEXTRACTHOUR);
      FFunctionsTable[30] = new TEDBFunctionEvaluator (EvaluateEXTRACTMINUTE);
      FFunctionsTable[31] = new TEDBFunctionEvaluator (EvaluateEXTRACTMONTH);
      FFunctionsTable[32] = new TEDBFunctionEvaluator (EvaluateEXTRACTMSECOND);
      FFunctionsTable[33] = new TEDBFunctionEvaluator (EvaluateEXTRACTSECOND);
      FFunctionsTable[34] = new TEDBFunctionEvaluator (EvaluateEXTRACTWEEK);
      FFunctionsTable[35] = new TEDBFunctionEvaluator (EvaluateEXTRACTYEAR);
      FFunctionsTable[36] = new TEDBFunctionEvaluator (EvaluateFLOOR);
      FFunctionsTable[37] = new TEDBFunctionEvaluator (EvaluateICASE);
      FFunctionsTable[38] = new TEDBFunctionEvaluator (EvaluateIFNULL);
      FFunctionsTable[39] = new TEDBFunctionEvaluator (EvaluateIIF);
      FFunctionsTable[40] = new TEDBFunctionEvaluator (EvaluateLEFT);
      FFunctionsTable[41] = new TEDBFunctionEvaluator (EvaluateLENGTH);
      // SENSITIVE goes to slot 61 even though this statement sits among the 40s. Its slot number,
      // not its position here, places it between RUNSUM at 60 and SIGN at 62.
      FFunctionsTable[61] = new TEDBFunctionEvaluator (EvaluateSENSITIVE);
      FFunctionsTable[42] = new TEDBFunctionEvaluator (EvaluateLOG);
      FFunctionsTable[43] = new TEDBFunctionEvaluator (EvaluateLOG10);
      FFunctionsTable[44] = new TEDBFunctionEvaluator (EvaluateLOWER);
      FFunctionsTable[45] = new TEDBFunctionEvaluator (EvaluateMAX);
      FFunctionsTable[46] = new TEDBFunctionEvaluator (EvaluateMIN);
      FFunctionsTable[47] = new TEDBFunctionEvaluator (EvaluateNULLIF);
      FFunctionsTable[48] = new TEDBFunctionEvaluator (EvaluateOCCURS);
      FFunctionsTable[49] = new TEDBFunctionEvaluator (EvaluatePI);
      FFunctionsTable[50] = new TEDBFunctionEvaluator (EvaluatePOS);
      FFunctionsTable[51] = new TEDBFunctionEvaluator (EvaluatePOWER);
      FFunctionsTable[52] = new TEDBFunctionEvaluator (EvaluateRADIANS);
      FFunctionsTable[53] = new TEDBFunctionEvaluator (EvaluateRAND);
      FFunctionsTable[54] = new TEDBFunctionEvaluator (EvaluateREPEATSTR);
      FFunctionsTable[55] = new TEDBFunctionEvaluator (EvaluateREPLACE);
      FFunctionsTable[56] = new TEDBFunctionEvaluator (EvaluateRIGHT);
      FFunctionsTable[57] = new TEDBFunctionEvaluator (EvaluateROUND);
      FFunctionsTable[58] = new TEDBFunctionEvaluator (EvaluateROWCOUNT);
      FFunctionsTable[59] = new TEDBFunctionEvaluator (EvaluateROWSAFFECTED);
      FFunctionsTable[60] = new TEDBFunctionEvaluator (EvaluateRUNSUM);
      FFunctionsTable[62] = new TEDBFunctionEvaluator (EvaluateSIGN);
      FFunctionsTable[63] = new TEDBFunctionEvaluator (EvaluateSIN);
      FFunctionsTable[64] = new TEDBFunctionEvaluator (EvaluateSQRT);
      FFunctionsTable[65] = new TEDBFunctionEvaluator (EvaluateSTDDEV);
      FFunctionsTable[66] = new TEDBFunctionEvaluator (EvaluateSUBSTRING);
      FFunctionsTable[67] = new TEDBFunctionEvaluator (EvaluateSUM);
      FFunctionsTable[68] = new TEDBFunctionEvaluator (EvaluateSUMSQUARE);
      FFunctionsTable[69] = new TEDBFunctionEvaluator (EvaluateTAN);
      FFunctionsTable[70] = new TEDBFunctionEvaluator (EvaluateTRIMBOTH);
      FFunctionsTable[71] = new TEDBFunctionEvaluator (EvaluateTRIMLEADING);
      FFunctionsTable[72] = new TEDBFunctionEvaluator (EvaluateTRIMTRAILING);
      FFunctionsTable[73] = new TEDBFunctionEvaluator (EvaluateTRUNCATE);
      FFunctionsTable[74] = new TEDBFunctionEvaluator (EvaluateUDF);
      FFunctionsTable[75] = new TEDBFunctionEvaluator (EvaluateUPPER);
    }

    // Operators
    internal void EvaluateADD (TEDBExprToken Token) {
      // Adds two operand tokens after evaluating both sides, and a NULL on either side makes the
      // sum NULL. Strings and memo blobs are concatenated as text, and byte arrays and other blobs
      // are joined. Numbers follow the widening rules in the switch below, and dates, times and
      // timestamps can take intervals. The left operand's type picks the branch, so the left side
      // decides which kind of addition runs.
      byte[] LeftData;
      double DataReal;
      double DataLeft;
      double DataRight;

      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      // The NULL test comes before any type switch, so no typed accessor is ever read from a NULL
      // operand.
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else if ((Token.LeftToken.DataType == (int)TEDBDataType.dtSTRING)
      || (((Token.LeftToken.DataType == (int)TEDBDataType.dtBINARY)) && (Token.LeftToken.SubType == (int)TEDBDataSubType.stMEMO))) {
        // Text concatenation reads the right side through AsString, so 'AB' + 'CD' gives 'ABCD'.
        Token.Value.AsString = Token.LeftToken.Value.AsString + Token.RightToken.Value.AsString;
      } else if ((Token.LeftToken.DataType == (int)TEDBDataType.dtBYTES)
      || (((Token.LeftToken.DataType == (int)TEDBDataType.dtBINARY)) && (Token.LeftToken.SubType == (int)TEDBDataSubType.stBLOB))) {
        // Sizes a new array to hold both byte sequences end to end. With a left length of 3 and a
        // right length of 2, the array is 5 bytes: the left side is copied to offsets 0 to 2 and
        // the right side to offsets 3 and 4. Math.Max keeps the length from going below zero.
        LeftData = new byte[System.Math.Max(0, edbcommon.Units.edbcommon.ByteLength(Token.LeftToken.Value.AsBytes) + edbcommon.Units.edbcommon.ByteLength(Token.RightToken.Value.AsBytes))];
        edbcommon.Units.edbcommon.MoveBytes(Token.LeftToken.Value.AsBytes, 0, ref LeftData, 0, edbcommon.Units.edbcommon.ByteLength(Token.LeftToken.Value.AsBytes));
        edbcommon.Units.edbcommon.MoveBytes(Token.RightToken.Value.AsBytes, 0, ref LeftData, edbcommon.Units.edbcommon.ByteLength(Token.LeftToken.Value.AsBytes), edbcommon.Units.edbcommon.ByteLength(Token.RightToken.Value.AsBytes));
        Token.Value.AsBytes = LeftData;
      } else {
        // Numeric branch: the nested switches pick the result accessor from the pair of operand
        // types. Two SMALLINTs, or a SMALLINT with an INTEGER, give an INTEGER, and any pair with
        // a LARGEINT gives a LARGEINT. A FLOAT operand gives a FLOAT, except that FLOAT with
        // CURRENCY is computed in Currency and stored as a double. CURRENCY with an integer type
        // stays CURRENCY. Type pairs with no case leave Token.Value unassigned.
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                // Two SMALLINTs are added as ints and stored as an INTEGER, so 30000 + 30000 gives
                // 60000 rather than going past the 16-bit range.
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt + Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt + Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt + Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsSmallInt + Token.RightToken.Value.AsDouble;
                // double.IsFinite rejects infinities and NaN, so a float sum that leaves the
                // double range raises OverflowException instead of storing an infinity.
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                // The SMALLINT is converted to Currency before the add, so the arithmetic runs in
                // Currency and the result keeps that type.
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsSmallInt + Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtINTEGER:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger + Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger + Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger + Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsInteger + Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsInteger + Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtLARGEINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt + Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt + Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt + Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataLeft = Token.LeftToken.Value.AsLargeInt;
                DataRight = DataLeft + Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataRight) ? DataRight : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsLargeInt + Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtFLOAT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                DataReal = Token.LeftToken.Value.AsDouble + Token.RightToken.Value.AsSmallInt;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtINTEGER:
                DataReal = Token.LeftToken.Value.AsDouble + Token.RightToken.Value.AsInteger;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtLARGEINT:
                DataRight = Token.RightToken.Value.AsLargeInt;
                DataReal = Token.LeftToken.Value.AsDouble + DataRight;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsDouble + Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                // With FLOAT on the left and CURRENCY on the right, the float is converted to
                // Currency and the sum is computed in Currency. That sum is then converted back
                // and stored as a FLOAT; this branch has no IsFinite check.
                Token.Value.AsDouble = (double)((Borland.Delphi.Currency)Token.LeftToken.Value.AsDouble + Token.RightToken.Value.AsCurrency);
                break;
            }
            break;

          case (int)TEDBDataType.dtCURRENCY:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency + (Borland.Delphi.Currency)Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency + (Borland.Delphi.Currency)Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency + (Borland.Delphi.Currency)Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                // This is the mirror of the FLOAT plus CURRENCY case: the arithmetic runs in
                // Currency and the result is stored as a double.
                Token.Value.AsDouble = (double)(Token.LeftToken.Value.AsCurrency + (Borland.Delphi.Currency)Token.RightToken.Value.AsDouble);
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency + Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          // Date arithmetic: a year-month interval keeps the result a DATE. A day-time interval
          // first turns the date into a timestamp and yields a TIMESTAMP. Each call passes the
          // interval token's SubType along with the interval value.
          case (int)TEDBDataType.dtDATE:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                Token.Value.AsDate = edbdatetime.Units.edbdatetime.AddYearMonthIntervalToDate (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsYearMonthInterval, Token.RightToken.SubType);
                break;
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.AddDayTimeIntervalToTimeStamp (edbdatetime.Units.edbdatetime.DateToTimeStamp (Token.LeftToken.Value.AsDate), Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtTIME:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                // A TIME plus a day-time interval stays a TIME. There is no case here for a TIME
                // plus a year-month interval.
                Token.Value.AsTime = edbdatetime.Units.edbdatetime.AddDayTimeIntervalToTime (Token.LeftToken.Value.AsTime, Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtTIMESTAMP:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.AddYearMonthIntervalToTimeStamp (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsYearMonthInterval, Token.RightToken.SubType);
                break;
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.AddDayTimeIntervalToTimeStamp (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            // Two intervals are added as plain numbers, and the right side is read through the
            // left side's interval accessor.
            Token.Value.AsYearMonthInterval = Token.LeftToken.Value.AsYearMonthInterval + Token.RightToken.Value.AsYearMonthInterval;
            break;

          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.LeftToken.Value.AsDayTimeInterval + Token.RightToken.Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// Three-valued AND with short-circuit evaluation. A FALSE left side gives FALSE without
    /// evaluating the right side. A TRUE left side gives the right side's value, or NULL when the
    /// right side is NULL. A NULL left side gives FALSE only when the right side is FALSE; NULL AND
    /// TRUE and NULL AND NULL both give NULL.
    /// </summary>
    internal void EvaluateAND (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      if (Token.LeftToken.Value.Null) {
        EvaluateNextToken (Token.RightToken);
        // With NULL on the left, only FALSE on the right can settle the result, so a NULL or TRUE
        // right side leaves the result unknown.
        if (Token.RightToken.Value.Null || Token.RightToken.Value.AsBoolean) {
          Token.Value.Null = true;
        } else {
          Token.Value.AsBoolean = Token.RightToken.Value.AsBoolean;
        }
      } else if (Token.LeftToken.Value.AsBoolean) {
        // The left side is TRUE here, so the result is whatever the right side holds.
        EvaluateNextToken (Token.RightToken);
        if (Token.RightToken.Value.Null) {
          Token.Value.Null = true;
        } else {
          Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean && Token.RightToken.Value.AsBoolean ? true : false;
        }
      } else {
        // The left side is FALSE, so the right operand is never evaluated.
        Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean;
      }
    }

    /// <summary>
    /// Divides the left operand by the right. NULL on either side gives NULL, and so does a zero
    /// divisor, which each branch checks before dividing, so division by zero never raises. Any
    /// pair of integer or float types yields a FLOAT, so 7 / 2 gives 3.5. CURRENCY with an integer
    /// type stays CURRENCY, while CURRENCY with FLOAT is stored as a double.
    /// </summary>
    internal void EvaluateDIV (TEDBExprToken Token) {
      double DataReal;
      double DataLeft;
      double DataRight;

      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                // Each zero test reads the divisor through the same accessor the division then
                // uses, so the value tested is the value divided by.
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  // Both sides are cast to double before dividing, so 7 / 2 gives 3.5 rather than
                  // the integer 3.
                  DataReal = (double)Token.LeftToken.Value.AsSmallInt / (double)Token.RightToken.Value.AsSmallInt;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = (double)Token.LeftToken.Value.AsSmallInt / (double)Token.RightToken.Value.AsInteger;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataRight = (double)Token.RightToken.Value.AsLargeInt;
                  DataReal = Token.LeftToken.Value.AsSmallInt / DataRight;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtFLOAT:
                if (Token.RightToken.Value.AsDouble == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = Token.LeftToken.Value.AsSmallInt / Token.RightToken.Value.AsDouble;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtCURRENCY:
                if (Token.RightToken.Value.AsCurrency == (Borland.Delphi.Currency)0) {
                  Token.Value.Null = true;
                } else {
                  // The SMALLINT is converted to Currency, the division runs in Currency, and the
                  // result is stored as CURRENCY.
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)((Borland.Delphi.Currency)Token.LeftToken.Value.AsSmallInt / Token.RightToken.Value.AsCurrency);
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtINTEGER:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = (double)Token.LeftToken.Value.AsInteger / (double)Token.RightToken.Value.AsSmallInt;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = (double)Token.LeftToken.Value.AsInteger / (double)Token.RightToken.Value.AsInteger;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataRight = (double)Token.RightToken.Value.AsLargeInt;
                  DataReal = Token.LeftToken.Value.AsInteger / DataRight;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtFLOAT:
                if (Token.RightToken.Value.AsDouble == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = Token.LeftToken.Value.AsInteger / Token.RightToken.Value.AsDouble;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtCURRENCY:
                if (Token.RightToken.Value.AsCurrency == (Borland.Delphi.Currency)0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)((Borland.Delphi.Currency)Token.LeftToken.Value.AsInteger / Token.RightToken.Value.AsCurrency);
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtLARGEINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataLeft = Token.LeftToken.Value.AsLargeInt;
                  DataReal = DataLeft / Token.RightToken.Value.AsSmallInt;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  DataLeft = Token.LeftToken.Value.AsLargeInt;
                  DataReal = DataLeft / Token.RightToken.Value.AsInteger;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataLeft = Token.LeftToken.Value.AsLargeInt;
                  DataRight = Token.RightToken.Value.AsLargeInt;
                  DataReal = DataLeft / DataRight;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtFLOAT:
                if (Token.RightToken.Value.AsDouble == 0) {
                  Token.Value.Null = true;
                } else {
                  DataLeft = Token.LeftToken.Value.AsLargeInt;
                  DataReal = DataLeft / Token.RightToken.Value.AsDouble;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtCURRENCY:
                if (Token.RightToken.Value.AsCurrency == (Borland.Delphi.Currency)0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)((Borland.Delphi.Currency)Token.LeftToken.Value.AsLargeInt / Token.RightToken.Value.AsCurrency);
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtFLOAT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = Token.LeftToken.Value.AsDouble / Token.RightToken.Value.AsSmallInt;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = Token.LeftToken.Value.AsDouble / Token.RightToken.Value.AsInteger;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  DataRight = (double)Token.RightToken.Value.AsLargeInt;
                  DataReal = Token.LeftToken.Value.AsDouble / DataRight;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtFLOAT:
                if (Token.RightToken.Value.AsDouble == 0) {
                  Token.Value.Null = true;
                } else {
                  DataReal = Token.LeftToken.Value.AsDouble / Token.RightToken.Value.AsDouble;
                  Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                }
                break;
              case (int)TEDBDataType.dtCURRENCY:
                if (Token.RightToken.Value.AsCurrency == (Borland.Delphi.Currency)0) {
                  Token.Value.Null = true;
                } else {
                  // The float is converted to Currency and divided by the Currency divisor, and
                  // the quotient is stored through AsDouble.
                  Token.Value.AsDouble = (Borland.Delphi.Currency)Token.LeftToken.Value.AsDouble / Token.RightToken.Value.AsCurrency;
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtCURRENCY:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)(Token.LeftToken.Value.AsCurrency / (Borland.Delphi.Currency)Token.RightToken.Value.AsSmallInt);
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)(Token.LeftToken.Value.AsCurrency / (Borland.Delphi.Currency)Token.RightToken.Value.AsInteger);
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)(Token.LeftToken.Value.AsCurrency / (Borland.Delphi.Currency)Token.RightToken.Value.AsLargeInt);
                }
                break;
              case (int)TEDBDataType.dtFLOAT:
                if (Token.RightToken.Value.AsDouble == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsDouble = (Borland.Delphi.Currency)Token.LeftToken.Value.AsCurrency / (Borland.Delphi.Currency)Token.RightToken.Value.AsDouble;
                }
                break;
              case (int)TEDBDataType.dtCURRENCY:
                if (Token.RightToken.Value.AsCurrency == (Borland.Delphi.Currency)0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsCurrency = (Borland.Delphi.Currency)(Token.LeftToken.Value.AsCurrency / Token.RightToken.Value.AsCurrency);
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            // An interval divided by an interval of the same kind divides the stored interval
            // numbers directly. The right side is read through the left side's accessor.
            Token.Value.AsYearMonthInterval = Token.LeftToken.Value.AsYearMonthInterval / Token.RightToken.Value.AsYearMonthInterval;
            break;

          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.LeftToken.Value.AsDayTimeInterval / Token.RightToken.Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// Equality through TEDBValue.Compare, which these handlers read as 0 for equal values.
    /// PartialLength comes from the operator token and the collation comes from the left operand,
    /// so text is compared under the left side's collation. NULL on either side gives NULL, not
    /// FALSE.
    /// </summary>
    internal void EvaluateEQ (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        Token.Value.AsBoolean = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation) == 0;
      }
    }

    /// <summary>
    /// Greater-or-equal tests the Compare result for exactly 1 or 0. The comparison handlers read
    /// Compare's result only as -1, 0 or 1.
    /// </summary>
    internal void EvaluateGE (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        int Comparison = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation);
        Token.Value.AsBoolean = Comparison == 1 || Comparison == 0 ? true : false;
      }
    }

    /// <summary>
    /// Greater-than is TRUE only when Compare returns 1; NULL on either side gives NULL.
    /// </summary>
    internal void EvaluateGT (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        Token.Value.AsBoolean = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation) == 1;
      }
    }

    /// <summary>
    /// Less-or-equal accepts a Compare result of -1 or 0.
    /// </summary>
    internal void EvaluateLE (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        int Comparison = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation);
        Token.Value.AsBoolean = Comparison == -1 || Comparison == 0 ? true : false;
      }
    }

    /// <summary>
    /// Less-than is TRUE only when Compare returns -1.
    /// </summary>
    internal void EvaluateLT (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        Token.Value.AsBoolean = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation) == -1;
      }
    }

    /// <summary>
    /// Remainder for integer types and intervals only: FLOAT and CURRENCY operands match no case
    /// and leave Token.Value unassigned. A zero divisor gives NULL. The C# % operator keeps the
    /// sign of the dividend, so -7 MOD 3 gives -1 and 7 MOD -3 gives 1. Result types widen as in
    /// ADD: two SMALLINTs give an INTEGER, and a LARGEINT on either side gives a LARGEINT.
    /// </summary>
    internal void EvaluateMOD (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt % Token.RightToken.Value.AsSmallInt;
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt % Token.RightToken.Value.AsInteger;
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt % Token.RightToken.Value.AsLargeInt;
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtINTEGER:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsInteger = Token.LeftToken.Value.AsInteger % Token.RightToken.Value.AsSmallInt;
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsInteger = Token.LeftToken.Value.AsInteger % Token.RightToken.Value.AsInteger;
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger % Token.RightToken.Value.AsLargeInt;
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtLARGEINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                if (Token.RightToken.Value.AsSmallInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt % Token.RightToken.Value.AsSmallInt;
                }
                break;
              case (int)TEDBDataType.dtINTEGER:
                if (Token.RightToken.Value.AsInteger == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt % Token.RightToken.Value.AsInteger;
                }
                break;
              case (int)TEDBDataType.dtLARGEINT:
                if (Token.RightToken.Value.AsLargeInt == 0) {
                  Token.Value.Null = true;
                } else {
                  Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt % Token.RightToken.Value.AsLargeInt;
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            // The interval remainder reads the right side through the left side's interval
            // accessor, both in the zero test and in the % operation.
            if (Token.RightToken.Value.AsYearMonthInterval == 0) {
              Token.Value.Null = true;
            } else {
              Token.Value.AsYearMonthInterval = Token.LeftToken.Value.AsYearMonthInterval % Token.RightToken.Value.AsYearMonthInterval;
            }
            break;

          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            if (Token.RightToken.Value.AsDayTimeInterval == 0) {
              Token.Value.Null = true;
            } else {
              Token.Value.AsDayTimeInterval = Token.LeftToken.Value.AsDayTimeInterval % Token.RightToken.Value.AsDayTimeInterval;
            }
            break;
        }
      }
    }

    /// <summary>
    /// Multiplies two operands with the same NULL handling and type widening as ADD. SMALLINT times
    /// SMALLINT is stored as an INTEGER, and any LARGEINT operand gives a LARGEINT. FLOAT results
    /// are checked with double.IsFinite, and FLOAT mixed with CURRENCY is computed in Currency and
    /// stored as a double. There are no cases for date or time types here.
    /// </summary>
    internal void EvaluateMUL (TEDBExprToken Token) {
      double DataReal;
      double DataLeft;
      double DataRight;

      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                // The product of two SMALLINTs is computed as an int, so 300 * 300 = 90000 is
                // stored as an INTEGER within the 32-bit range.
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt * Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt * Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt * Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsSmallInt * Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsSmallInt * Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtINTEGER:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger * Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger * Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger * Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsInteger * Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsInteger * Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtLARGEINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt * Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt * Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt * Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataLeft = Token.LeftToken.Value.AsLargeInt;
                DataReal = DataLeft * Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsLargeInt * Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtFLOAT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                DataReal = Token.LeftToken.Value.AsDouble * Token.RightToken.Value.AsSmallInt;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtINTEGER:
                DataReal = Token.LeftToken.Value.AsDouble * Token.RightToken.Value.AsInteger;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtLARGEINT:
                DataRight = Token.RightToken.Value.AsLargeInt;
                DataReal = Token.LeftToken.Value.AsDouble * DataRight;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsDouble * Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsDouble = (double)((Borland.Delphi.Currency)Token.LeftToken.Value.AsDouble * Token.RightToken.Value.AsCurrency);
                break;
            }
            break;

          case (int)TEDBDataType.dtCURRENCY:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency * (Borland.Delphi.Currency)Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency * (Borland.Delphi.Currency)Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency * (Borland.Delphi.Currency)Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                Token.Value.AsDouble = (double)(Token.LeftToken.Value.AsCurrency * (Borland.Delphi.Currency)Token.RightToken.Value.AsDouble);
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency * Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = Token.LeftToken.Value.AsYearMonthInterval * Token.RightToken.Value.AsYearMonthInterval;
            break;

          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.LeftToken.Value.AsDayTimeInterval * Token.RightToken.Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// Inequality is TRUE when Compare returns anything other than 0, using the left operand's
    /// collation. NULL on either side gives NULL.
    /// </summary>
    internal void EvaluateNE (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        Token.Value.AsBoolean = Token.LeftToken.Value.Compare (Token.RightToken.Value, Token.PartialLength, false, Token.LeftToken.Collation) != 0;
      }
    }

    /// <summary>
    /// Unary minus uses LeftToken only and never reads RightToken. Each numeric and interval type
    /// is negated through its own accessor, so the result keeps the operand's type. Other types
    /// leave Token.Value unassigned.
    /// </summary>
    internal void EvaluateNEGATE (TEDBExprToken Token) {
      double DataReal;

      EvaluateNextToken (Token.LeftToken);
      if (Token.LeftToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            // The negation is computed as an int, and the cast back to Int16 keeps the result a
            // SMALLINT.
            Token.Value.AsSmallInt = (Int16)(-Token.LeftToken.Value.AsSmallInt);
            break;
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = -Token.LeftToken.Value.AsInteger;
            break;
          case (int)TEDBDataType.dtLARGEINT:
            Token.Value.AsLargeInt = -Token.LeftToken.Value.AsLargeInt;
            break;
          case (int)TEDBDataType.dtFLOAT:
            DataReal = -Token.LeftToken.Value.AsDouble;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtCURRENCY:
            Token.Value.AsCurrency = -Token.LeftToken.Value.AsCurrency;
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = -Token.LeftToken.Value.AsYearMonthInterval;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = -Token.LeftToken.Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// Logical NOT on LeftToken: NULL stays NULL, and any other value has its boolean flipped.
    /// </summary>
    internal void EvaluateNOT (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      if (Token.LeftToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        Token.Value.AsBoolean = !Token.LeftToken.Value.AsBoolean;
      }
    }

    /// <summary>
    /// Three-valued OR with short-circuit evaluation, the mirror of EvaluateAND. A TRUE left side
    /// gives TRUE without evaluating the right side. A FALSE left side gives the right side's
    /// value, or NULL when the right side is NULL. A NULL left side gives TRUE only when the right
    /// side is TRUE; NULL OR FALSE and NULL OR NULL both give NULL.
    /// </summary>
    internal void EvaluateOR (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      // With NULL on the left, only TRUE on the right can decide the result.
      if (Token.LeftToken.Value.Null) {
        EvaluateNextToken (Token.RightToken);
        if (Token.RightToken.Value.Null || !Token.RightToken.Value.AsBoolean) {
          Token.Value.Null = true;
        } else {
          Token.Value.AsBoolean = Token.RightToken.Value.AsBoolean;
        }
      } else if (!Token.LeftToken.Value.AsBoolean) {
        EvaluateNextToken (Token.RightToken);
        if (Token.RightToken.Value.Null) {
          Token.Value.Null = true;
        } else {
          Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean || Token.RightToken.Value.AsBoolean ? true : false;
        }
      } else {
        // The left side is TRUE, so the right operand is never evaluated.
        Token.Value.AsBoolean = Token.LeftToken.Value.AsBoolean;
      }
    }

    /// <summary>
    /// Subtracts the right operand from the left, using the same numeric widening and overflow
    /// checks as ADD. DATE minus DATE, TIME minus TIME and TIMESTAMP minus TIMESTAMP give a
    /// day-time interval. Subtracting an interval keeps the left type, except that a DATE minus a
    /// day-time interval becomes a TIMESTAMP.
    /// </summary>
    internal void EvaluateSUB (TEDBExprToken Token) {
      double DataReal;
      double DataLeft;
      double DataRight;

      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt - Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsSmallInt - Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsSmallInt - Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsSmallInt - Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsSmallInt - Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtINTEGER:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger - Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsInteger = Token.LeftToken.Value.AsInteger - Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsInteger - Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsInteger - Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsInteger - Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtLARGEINT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt - Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt - Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.LeftToken.Value.AsLargeInt - Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataLeft = Token.LeftToken.Value.AsLargeInt;
                DataReal = DataLeft - Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = (Borland.Delphi.Currency)Token.LeftToken.Value.AsLargeInt - Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtFLOAT:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                DataReal = Token.LeftToken.Value.AsDouble - Token.RightToken.Value.AsSmallInt;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtINTEGER:
                DataReal = Token.LeftToken.Value.AsDouble - Token.RightToken.Value.AsInteger;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtLARGEINT:
                DataRight = Token.RightToken.Value.AsLargeInt;
                DataReal = Token.LeftToken.Value.AsDouble - DataRight;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtFLOAT:
                DataReal = Token.LeftToken.Value.AsDouble - Token.RightToken.Value.AsDouble;
                Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsDouble = (double)((Borland.Delphi.Currency)Token.LeftToken.Value.AsDouble - Token.RightToken.Value.AsCurrency);
                break;
            }
            break;

          case (int)TEDBDataType.dtCURRENCY:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtSMALLINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency - (Borland.Delphi.Currency)Token.RightToken.Value.AsSmallInt;
                break;
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency - (Borland.Delphi.Currency)Token.RightToken.Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency - (Borland.Delphi.Currency)Token.RightToken.Value.AsLargeInt;
                break;
              case (int)TEDBDataType.dtFLOAT:
                Token.Value.AsDouble = (double)(Token.LeftToken.Value.AsCurrency - (Borland.Delphi.Currency)Token.RightToken.Value.AsDouble);
                break;
              case (int)TEDBDataType.dtCURRENCY:
                Token.Value.AsCurrency = Token.LeftToken.Value.AsCurrency - Token.RightToken.Value.AsCurrency;
                break;
            }
            break;

          case (int)TEDBDataType.dtDATE:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtDATE:
                // Differences between two dates, times or timestamps pass Token.SubType, the
                // result's own subtype. The interval cases pass the interval operand's SubType
                // instead.
                Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractDateFromDateAsDayTimeInterval (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsDate, Token.SubType);
                break;
              case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                Token.Value.AsDate = edbdatetime.Units.edbdatetime.SubtractYearMonthIntervalFromDate (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsYearMonthInterval, Token.RightToken.SubType);
                break;
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.SubtractDayTimeIntervalFromTimeStamp (edbdatetime.Units.edbdatetime.DateToTimeStamp (Token.LeftToken.Value.AsDate), Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtTIME:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtTIME:
                Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractTimeFromTimeAsDayTimeInterval (Token.LeftToken.Value.AsTime, Token.RightToken.Value.AsTime, Token.SubType);
                break;
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                Token.Value.AsTime = edbdatetime.Units.edbdatetime.SubtractDayTimeIntervalFromTime (Token.LeftToken.Value.AsTime, Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtTIMESTAMP:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtTIMESTAMP:
                Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsTimeStamp, Token.SubType);
                break;
              case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.SubtractYearMonthIntervalFromTimeStamp (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsYearMonthInterval, Token.RightToken.SubType);
                break;
              case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.SubtractDayTimeIntervalFromTimeStamp (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsDayTimeInterval, Token.RightToken.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = Token.LeftToken.Value.AsYearMonthInterval - Token.RightToken.Value.AsYearMonthInterval;
            break;

          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.LeftToken.Value.AsDayTimeInterval - Token.RightToken.Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// Subtraction that yields an interval, where the token's own DataType, set before evaluation,
    /// chooses the kind of interval. DATE minus DATE and TIMESTAMP minus TIMESTAMP can give either
    /// a year-month or a day-time interval. TIME minus TIME gives a day-time interval. Pairs of
    /// unlike operand types have no case.
    /// </summary>
    internal void EvaluateSUBINTERVAL (TEDBExprToken Token) {
      EvaluateNextToken (Token.LeftToken);
      EvaluateNextToken (Token.RightToken);
      if (Token.LeftToken.Value.Null || Token.RightToken.Value.Null) {
        Token.Value.Null = true;
      } else {
        switch (Token.LeftToken.DataType) {
          case (int)TEDBDataType.dtDATE:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtDATE:
                // Only the two interval types have cases, so any other result type leaves
                // Token.Value unassigned.
                switch (Token.DataType) {
                  case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                    Token.Value.AsYearMonthInterval = edbdatetime.Units.edbdatetime.SubtractDateFromDateAsYearMonthInterval (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsDate, Token.SubType);
                    break;
                  case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                    Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractDateFromDateAsDayTimeInterval (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsDate, Token.SubType);
                    break;
                }
                break;
            }
            break;

          case (int)TEDBDataType.dtTIME:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtTIME:
                Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractTimeFromTimeAsDayTimeInterval (Token.LeftToken.Value.AsTime, Token.RightToken.Value.AsTime, Token.SubType);
                break;
            }
            break;

          case (int)TEDBDataType.dtTIMESTAMP:
            switch (Token.RightToken.DataType) {
              case (int)TEDBDataType.dtTIMESTAMP:
                switch (Token.DataType) {
                  case (int)TEDBDataType.dtYEARMONTHINTERVAL:
                    Token.Value.AsYearMonthInterval = edbdatetime.Units.edbdatetime.SubtractDateFromDateAsYearMonthInterval (Token.LeftToken.Value.AsDate, Token.RightToken.Value.AsDate, Token.SubType);
                    break;
                  case (int)TEDBDataType.dtDAYTIMEINTERVAL:
                    Token.Value.AsDayTimeInterval = edbdatetime.Units.edbdatetime.SubtractTimeStampFromTimeStampAsDayTimeInterval (Token.LeftToken.Value.AsTimeStamp, Token.RightToken.Value.AsTimeStamp, Token.SubType);
                    break;
                }
                break;
            }
            break;
        }
      }
    }

    // Extensions...
    internal void EvaluateBETWEEN (TEDBExprToken Token) {
      // BETWEEN: ArgumentTokens[0] is the tested value, and [1] and [2] are the lower and upper
      // bounds, both inclusive. A NULL tested value gives NULL without evaluating the bounds, and
      // a NULL bound gives NULL. For 5 BETWEEN 1 AND 10, the first Compare gives 1 and the second
      // gives -1, so the result is TRUE. 5 BETWEEN 10 AND 1 is FALSE because the bounds are never
      // swapped.
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateNextToken (Token.ArgumentTokens[2]);
        if (Token.ArgumentTokens[1].Value.Null || Token.ArgumentTokens[2].Value.Null) {
          Token.Value.Null = true;
        } else {
          // The lower bound is checked first, and the upper comparison runs only when the value is
          // at or above it.
          int Left = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
          if (Left == 1 || Left == 0) {
            int Right = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[2].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
            if (Right == -1 || Right == 0) {
              Token.Value.AsBoolean = true;
            } else {
              Token.Value.AsBoolean = false;
            }
          } else {
            Token.Value.AsBoolean = false;
          }
        }
      }
    }

    /// <summary>
    /// CONTAINS evaluates the tested value first, and a NULL there gives NULL. Otherwise the search
    /// argument is evaluated and EvaluateContainsText sets the result; that hook is empty in this
    /// class.
    /// </summary>
    internal void EvaluateCONTAINS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateContainsText (Token.ArgumentTokens[0], Token.ArgumentTokens[1], Token);
      }
    }

    /// <summary>
    /// IN: a NULL tested value gives NULL. When ArgumentTokens[1] is a query token, it is evaluated
    /// and EvaluateInQuery sets the result. Otherwise arguments 1 onward form a list, and each
    /// entry is evaluated in turn until one compares equal.
    /// </summary>
    internal void EvaluateIN (TEDBExprToken Token) {
      int I;
      int C;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else if ((Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttQUERY)) {
        // The query token is evaluated before the hook reads it.
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateInQuery (Token.ArgumentTokens[0], Token.PartialLength, Token.ArgumentTokens[1], Token);
      } else {
        // The result starts FALSE, so a list with no match, or with only NULL entries, ends FALSE
        // rather than NULL; 5 IN (1, NULL) gives FALSE.
        Token.Value.AsBoolean = false;
        C = 1;
        int LastIndex = Token.NumArguments - 1;
        I = C;
        if (I <= LastIndex) for(;;) {
          // The loop breaks at the first match, so entries after it are never evaluated.
          EvaluateNextToken (Token.ArgumentTokens[I]);
          // NULL entries are skipped rather than compared.
          if (!Token.ArgumentTokens[I].Value.Null 
            && Token.ArgumentTokens[0].Value.Compare (Token.ArgumentTokens[I].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation) == 0) {
            Token.Value.AsBoolean = true;
            break;
          }
          if (I == LastIndex) break; ++I;
        }
      }
    }

    /// <summary>
    /// IS NOT NULL yields TRUE or FALSE, never NULL. ArgumentTokens[1] is evaluated as well, but
    /// only argument 0 decides the result.
    /// </summary>
    internal void EvaluateISNOTNULL (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsBoolean = true;
      } else {
        Token.Value.AsBoolean = false;
      }
    }

    /// <summary>
    /// IS NULL mirrors IS NOT NULL: argument 1 is evaluated but does not affect the result.
    /// </summary>
    internal void EvaluateISNULL (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsBoolean = true;
      } else {
        Token.Value.AsBoolean = false;
      }
    }

    /// <summary>
    /// LIKE: ArgumentTokens[0] is the text, [1] the pattern and an optional [2] the escape string.
    /// The text is tested for NULL before the pattern is evaluated. Matching goes through
    /// LikeString under the text's collation.
    /// </summary>
    internal void EvaluateLIKE (TEDBExprToken Token) {
      char Escape;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        // Only the first character of the escape argument is used. With only two arguments, the
        // escape is the character '\0'.
        if (Token.NumArguments == 3) {
          EvaluateNextToken (Token.ArgumentTokens[2]);
          Escape = Token.ArgumentTokens[2].Value.AsString[0];
        } else {
          Escape = '\0';
        }
        // The pattern's NULL test comes after the escape has been read; a NULL pattern gives NULL.
        if (Token.ArgumentTokens[1].Value.Null) {
          Token.Value.Null = true;
        } else {
          if (edbstring.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString, Escape)) {
            Token.Value.AsBoolean = true;
          } else {
            Token.Value.AsBoolean = false;
          }
        }
      }
    }

    /// <summary>
    /// NOT BETWEEN uses the same evaluation order and NULL rules as EvaluateBETWEEN, with the
    /// outcome reversed. So 5 NOT BETWEEN 10 AND 1 is TRUE, because the bounds are not swapped.
    /// </summary>
    internal void EvaluateNOTBETWEEN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateNextToken (Token.ArgumentTokens[2]);
        if (Token.ArgumentTokens[1].Value.Null || Token.ArgumentTokens[2].Value.Null) {
          Token.Value.Null = true;
        } else {
          int Left = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
          if (Left == 1 || Left == 0) {
            int Right = Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[2].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation);
            if (Right == -1 || Right == 0) {
              Token.Value.AsBoolean = false;
            } else {
              Token.Value.AsBoolean = true;
            }
          } else {
            Token.Value.AsBoolean = true;
          }
        }
      }
    }

    /// <summary>
    /// NOT CONTAINS lets EvaluateContainsText set the result and then flips Token.Value.AsBoolean.
    /// </summary>
    internal void EvaluateNOTCONTAINS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateContainsText (Token.ArgumentTokens[0], Token.ArgumentTokens[1], Token);
        Token.Value.AsBoolean = !Token.Value.AsBoolean;
      }
    }

    /// <summary>
    /// NOT IN over a query token flips the result from EvaluateInQuery. For a list, every entry is
    /// evaluated first, and if all are NULL the result is FALSE. Otherwise the result starts TRUE
    /// and turns FALSE at the first non-NULL entry that compares equal. So 5 NOT IN (1, NULL) gives
    /// TRUE, 5 NOT IN (NULL, NULL) gives FALSE and 1 NOT IN (1, NULL) gives FALSE.
    /// </summary>
    internal void EvaluateNOTIN (TEDBExprToken Token) {
      int I;
      int C;
      bool null_list;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttQUERY) {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        EvaluateInQuery (Token.ArgumentTokens[0], Token.PartialLength, Token.ArgumentTokens[1], Token);
        Token.Value.AsBoolean = !Token.Value.AsBoolean;
      } else {
        // null_list stays true only if every list entry evaluates to NULL.
        null_list = true;
        C = 1;
        int LastIndex = Token.NumArguments - 1;
        I = C;
        if (I <= LastIndex) for(;;) {
          EvaluateNextToken (Token.ArgumentTokens[I]);
          if (!Token.ArgumentTokens[I].Value.Null)
            null_list = false;
          if (I == LastIndex) break; ++I;
        }
        // The second pass compares the values already computed in the first pass, so no entry is
        // evaluated twice.
        if (!null_list) {
          Token.Value.AsBoolean = true;
          C = 1;
          int LastCompareIndex = Token.NumArguments - 1;
          I = C;
          if (I <= LastCompareIndex) for(;;) {
            if (!Token.ArgumentTokens[I].Value.Null 
              && Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[I].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation) == 0) {
              Token.Value.AsBoolean = false;
              break;
            }
            if (I == LastCompareIndex) break; ++I;
          }
        } else {
          Token.Value.AsBoolean = false;
        }
      }
    }

    /// <summary>
    /// NOT LIKE uses the same argument layout, escape handling and NULL checks as EvaluateLIKE,
    /// with the LikeString outcome inverted.
    /// </summary>
    internal void EvaluateNOTLIKE (TEDBExprToken Token) {
      char Escape;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Null = true;
      } else {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        if (Token.NumArguments == 3) {
          EvaluateNextToken (Token.ArgumentTokens[2]);
          Escape = Token.ArgumentTokens[2].Value.AsString[0];
        } else {
          Escape = '\0';
        }
        if (Token.ArgumentTokens[1].Value.Null) {
          Token.Value.Null = true;
        } else {
          if (edbstring.Units.edbstring.LikeString(Token.ArgumentTokens[0].Collation, Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString, Escape)) {
            Token.Value.AsBoolean = false;
          } else {
            Token.Value.AsBoolean = true;
          }
        }
      }
    }

    // Functions...
    internal void EvaluateABS (TEDBExprToken Token) {
      double DataReal;

      // ABS: a NULL argument gives NULL; otherwise the absolute value keeps the argument's type.
      // SMALLINT goes through int and is cast back to Int16. Types with no case fall into the
      // empty default and leave Token.Value unassigned.
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            Token.Value.AsSmallInt = (Int16)System.Math.Abs((int)Token.ArgumentTokens[0].Value.AsSmallInt);
            break;
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = System.Math.Abs(Token.ArgumentTokens[0].Value.AsInteger);
            break;
          case (int)TEDBDataType.dtLARGEINT:
            Token.Value.AsLargeInt = System.Math.Abs(Token.ArgumentTokens[0].Value.AsLargeInt);
            break;
          case (int)TEDBDataType.dtFLOAT:
            DataReal = System.Math.Abs(Token.ArgumentTokens[0].Value.AsDouble);
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtCURRENCY:
            // CURRENCY takes its absolute value through a double and is converted back to Currency
            // after the same IsFinite guard used for FLOAT.
            DataReal = System.Math.Abs((double)Token.ArgumentTokens[0].Value.AsCurrency);
            Token.Value.AsCurrency = (Borland.Delphi.Currency)(double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ());
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = System.Math.Abs(Token.ArgumentTokens[0].Value.AsYearMonthInterval);
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = System.Math.Abs(Token.ArgumentTokens[0].Value.AsDayTimeInterval);
            break;
          default:
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// ACOS catches any exception thrown by ArcCos and sets the result to NULL instead of letting
    /// it propagate; ASIN below does the same.
    /// </summary>
    internal void EvaluateACOS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = edbmath.Units.edbmath.ArcCos(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateASIN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = edbmath.Units.edbmath.ArcSin(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// ATAN calls ArcTan with no try block, so any exception it throws reaches the caller.
    /// </summary>
    internal void EvaluateATAN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = Borland.Delphi.Units.System.ArcTan(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// ATAN2 evaluates both arguments before checking them, and NULL in either one gives NULL.
    /// </summary>
    internal void EvaluateATAN2 (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[0].Value.Null && !Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsDouble = edbmath.Units.edbmath.ArcTan2(Token.ArgumentTokens[0].Value.AsDouble, Token.ArgumentTokens[1].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// AVG divides the value in ArgumentTokens[1] by the count in ArgumentTokens[2], read as an
    /// integer; argument 0 is not evaluated here. The result keeps the dividend's type, so integer
    /// types use integer division. A dividend of 7 with a count of 2 gives 3 as an INTEGER but 3.5
    /// as a FLOAT. A count of zero gives 0 of that type rather than NULL, and a NULL dividend gives
    /// NULL.
    /// </summary>
    internal void EvaluateAVG (TEDBExprToken Token) {
      double DataReal;

      EvaluateNextToken (Token.ArgumentTokens[1]);
      EvaluateNextToken (Token.ArgumentTokens[2]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        switch (Token.ArgumentTokens[1].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              // The SMALLINT branch reads the dividend through AsInteger and casts the quotient
              // down to Int16.
              Token.Value.AsSmallInt = (Int16)(Token.ArgumentTokens[1].Value.AsInteger / Token.ArgumentTokens[2].Value.AsInteger);
            } else {
              Token.Value.AsSmallInt = 0;
            }
            break;
          case (int)TEDBDataType.dtINTEGER:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              Token.Value.AsInteger = Token.ArgumentTokens[1].Value.AsInteger / Token.ArgumentTokens[2].Value.AsInteger;
            } else {
              Token.Value.AsInteger = 0;
            }
            break;
          case (int)TEDBDataType.dtLARGEINT:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              Token.Value.AsLargeInt = Token.ArgumentTokens[1].Value.AsLargeInt / Token.ArgumentTokens[2].Value.AsInteger;
            } else {
              Token.Value.AsLargeInt = 0;
            }
            break;
          case (int)TEDBDataType.dtFLOAT:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              DataReal = Token.ArgumentTokens[1].Value.AsDouble / Token.ArgumentTokens[2].Value.AsInteger;
              Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            } else {
              Token.Value.AsDouble = 0f;
            }
            break;
          case (int)TEDBDataType.dtCURRENCY:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              Token.Value.AsCurrency = (Borland.Delphi.Currency)(Token.ArgumentTokens[1].Value.AsCurrency / (Borland.Delphi.Currency)Token.ArgumentTokens[2].Value.AsInteger);
            } else {
              Token.Value.AsCurrency = (Borland.Delphi.Currency)0;
            }
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              Token.Value.AsYearMonthInterval = Token.ArgumentTokens[1].Value.AsYearMonthInterval / Token.ArgumentTokens[2].Value.AsInteger;
            } else {
              Token.Value.AsYearMonthInterval = 0;
            }
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            if (Token.ArgumentTokens[2].Value.AsInteger != 0) {
              Token.Value.AsDayTimeInterval = Token.ArgumentTokens[1].Value.AsDayTimeInterval / Token.ArgumentTokens[2].Value.AsInteger;
            } else {
              Token.Value.AsDayTimeInterval = 0;
            }
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// BOF, EOF, SENSITIVE and ROWCOUNT each pass their own token to EvaluateCursorAttribute, which
    /// is empty in this class.
    /// </summary>
    internal void EvaluateBOF (TEDBExprToken Token) {
      EvaluateCursorAttribute (Token);
    }

    /// <summary>
    /// CAST copies the argument into the token's own value object with Assign. GetValue created
    /// that object with the token's DataType, SubType, Length, Scale and Collation. A NULL argument
    /// gives NULL.
    /// </summary>
    internal void EvaluateCAST (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.Assign (Token.ArgumentTokens[0].Value, false);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// CEILING and FLOOR read the argument as a double and store a LARGEINT, so CEILING of 2.1
    /// gives 3 and FLOOR of -2.1 gives -3.
    /// </summary>
    internal void EvaluateCEILING (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsLargeInt = edbmath.Units.edbmath.Ceil(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// COALESCE starts NULL and evaluates arguments from left to right, copying the first non-NULL
    /// value and stopping there, so later arguments are never evaluated. If every argument is NULL,
    /// or there are none, the result stays NULL.
    /// </summary>
    internal void EvaluateCOALESCE (TEDBExprToken Token) {
      int I;

      Token.Value.Null = true;
      I = 0 ;
      int LastIndex = Token.NumArguments - 1;
      if (I <= LastIndex) for(;;) {
        EvaluateNextToken (Token.ArgumentTokens[I]);
        if (!Token.ArgumentTokens[I].Value.Null) {
          Token.Value.Assign (Token.ArgumentTokens[I].Value, false);
          break;
        }
        if (I == LastIndex) break; ++I;
      }
    }

    /// <summary>
    /// CONCAT joins two strings, but a NULL in either argument gives an empty string rather than
    /// NULL. The second argument is not evaluated when the first is NULL.
    /// </summary>
    internal void EvaluateCONCAT (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken (Token.ArgumentTokens[1]);
        if (!Token.ArgumentTokens[1].Value.Null) {
          Token.Value.AsString = Token.ArgumentTokens[0].Value.AsString + Token.ArgumentTokens[1].Value.AsString;
        } else {
          Token.Value.AsString = "";
        }
      } else {
        Token.Value.AsString = "";
      }
    }

    internal void EvaluateCOS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = Borland.Delphi.Units.System.Cos(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// COT catches any exception from Cotan and sets the result to NULL, while COS above calls Cos
    /// with no try block.
    /// </summary>
    internal void EvaluateCOT (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = edbmath.Units.edbmath.Cotan(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// COUNT accumulates in Token.Value across repeated evaluations of the same token, adding 1 per
    /// call. COUNT(*) is recognized as a column reference named "*" and counted without evaluating
    /// anything. Otherwise only non-NULL arguments are counted. The count lasts until Reset frees
    /// the token's value, after which GetValue creates a new one.
    /// </summary>
    internal void EvaluateCOUNT (TEDBExprToken Token) {
      if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF && edbstring.Units.edbstring.SameString(Token.ArgumentTokens[0].Name, "*")) {
        Token.Value.AsInteger = Token.Value.AsInteger + 1;
      } else {
        EvaluateNextToken (Token.ArgumentTokens[0]);
        if (!Token.ArgumentTokens[0].Value.Null) {
          Token.Value.AsInteger = Token.Value.AsInteger + 1;
        } else if (Token.Value.Null) {
          // A NULL argument on a counter that is still NULL sets it to 0, so counting only NULLs
          // ends at 0 rather than NULL.
          Token.Value.AsInteger = 0;
        }
      }
    }

    /// <summary>
    /// CURDATE, CURTIME and CURTIMESTAMP pass true to the edbdatetime helper when the token has
    /// exactly one argument and false otherwise. That argument is never evaluated.
    /// </summary>
    internal void EvaluateCURDATE (TEDBExprToken Token) {
      if (Token.NumArguments == 1) {
        Token.Value.AsDate = edbdatetime.Units.edbdatetime.CurrentDate(true);
      } else {
        Token.Value.AsDate = edbdatetime.Units.edbdatetime.CurrentDate(false);
      }
    }

    /// <summary>
    /// CURGUID stores the string returned by GUIDAsString and evaluates no arguments.
    /// </summary>
    internal void EvaluateCURGUID (TEDBExprToken Token) {
      Token.Value.AsString = edbstring.Units.edbstring.GUIDAsString();
    }

    internal void EvaluateCURTIME (TEDBExprToken Token) {
      if (Token.NumArguments == 1) {
        Token.Value.AsTime = edbdatetime.Units.edbdatetime.CurrentTime(true);
      } else {
        Token.Value.AsTime = edbdatetime.Units.edbdatetime.CurrentTime(false);
      }
    }

    internal void EvaluateCURTIMESTAMP (TEDBExprToken Token) {
      if (Token.NumArguments == 1) {
        Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.CurrentTimeStamp(true);
      } else {
        Token.Value.AsTimeStamp = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
      }
    }

    /// <summary>
    /// CURUSER is left entirely to the EvaluateCurrentUser hook.
    /// </summary>
    internal void EvaluateCURUSER (TEDBExprToken Token) {
      EvaluateCurrentUser (Token);
    }

    /// <summary>
    /// DEGREES and RADIANS convert through the edbmath helpers, and a NULL argument gives NULL.
    /// </summary>
    internal void EvaluateDEGREES (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = edbmath.Units.edbmath.RadToDeg(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEOF (TEDBExprToken Token) {
      EvaluateCursorAttribute (Token);
    }

    /// <summary>
    /// ERRORCODE and ERRORMSG both pass their token to EvaluateError, which is empty in this class.
    /// </summary>
    internal void EvaluateERRORCODE (TEDBExprToken Token) {
      EvaluateError (Token);
    }

    internal void EvaluateERRORMSG (TEDBExprToken Token) {
      EvaluateError (Token);
    }

    /// <summary>
    /// EXISTS evaluates its query token, then EvaluateExistsQuery, empty in this class, sets the
    /// result. This method applies no NULL handling of its own.
    /// </summary>
    internal void EvaluateEXISTS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateExistsQuery (Token.ArgumentTokens[0], Token);
    }

    /// <summary>
    /// EXP catches any exception from Exp and sets the result to NULL.
    /// </summary>
    internal void EvaluateEXP (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = Borland.Delphi.Units.System.Exp(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// EXTRACT DAY parses a DATE or TIMESTAMP through AsDate and takes its Day. A day-time interval
    /// is split by ParseDayTimeInterval, using the argument's SubType, and gives its Days part.
    /// Other types match no case and leave Token.Value unassigned, and a NULL argument gives NULL.
    /// </summary>
    internal void EvaluateEXTRACTDAY (TEDBExprToken Token) {
      TEDBParsedDate ParsedDate;
      TEDBParsedDayTimeInterval ParsedDayTimeInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedDate = edbdatetime.Units.edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate);
            Token.Value.AsInteger = ParsedDate.Day;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            ParsedDayTimeInterval = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Token.ArgumentTokens[0].Value.AsDayTimeInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = ParsedDayTimeInterval.Days;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// DAYOFWEEK, DAYOFYEAR and WEEK have no type switch: every argument is read through AsDate and
    /// passed to the matching ISO helper in edbdatetime.
    /// </summary>
    internal void EvaluateEXTRACTDAYOFWEEK (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsInteger = edbdatetime.Units.edbdatetime.ISODayOfWeek(Token.ArgumentTokens[0].Value.AsDate);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTDAYOFYEAR (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsInteger = edbdatetime.Units.edbdatetime.ISODayOfYear(Token.ArgumentTokens[0].Value.AsDate);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// EXTRACT HOUR reads DATE, TIME and TIMESTAMP arguments through AsTime and parses them with
    /// ParseTime. A day-time interval gives its Hours part, cast to int. MINUTE, SECOND and MSECOND
    /// below follow the same layout with their own fields.
    /// </summary>
    internal void EvaluateEXTRACTHOUR (TEDBExprToken Token) {
      TEDBParsedTime ParsedTime;
      TEDBParsedDayTimeInterval ParsedDayTimeInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIME:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedTime = edbdatetime.Units.edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime);
            Token.Value.AsInteger = ParsedTime.Hour;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            ParsedDayTimeInterval = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Token.ArgumentTokens[0].Value.AsDayTimeInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = (int)ParsedDayTimeInterval.Hours;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTMINUTE (TEDBExprToken Token) {
      TEDBParsedTime ParsedTime;
      TEDBParsedDayTimeInterval ParsedDayTimeInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIME:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedTime = edbdatetime.Units.edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime);
            Token.Value.AsInteger = ParsedTime.Minute;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            ParsedDayTimeInterval = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Token.ArgumentTokens[0].Value.AsDayTimeInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = (int)ParsedDayTimeInterval.Minutes;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// EXTRACT MONTH takes Month from a parsed DATE or TIMESTAMP, and the Months part from a
    /// year-month interval parsed with the argument's SubType. YEAR below does the same with Year
    /// and Years.
    /// </summary>
    internal void EvaluateEXTRACTMONTH (TEDBExprToken Token) {
      TEDBParsedDate ParsedDate;
      TEDBParsedYearMonthInterval ParsedYearMonthInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedDate = edbdatetime.Units.edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate);
            Token.Value.AsInteger = ParsedDate.Month;
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            ParsedYearMonthInterval = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Token.ArgumentTokens[0].Value.AsYearMonthInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = ParsedYearMonthInterval.Months;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTMSECOND (TEDBExprToken Token) {
      TEDBParsedTime ParsedTime;
      TEDBParsedDayTimeInterval ParsedDayTimeInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIME:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedTime = edbdatetime.Units.edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime);
            Token.Value.AsInteger = ParsedTime.MSecond;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            ParsedDayTimeInterval = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Token.ArgumentTokens[0].Value.AsDayTimeInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = (int)ParsedDayTimeInterval.MSeconds;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTSECOND (TEDBExprToken Token) {
      TEDBParsedTime ParsedTime;
      TEDBParsedDayTimeInterval ParsedDayTimeInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIME:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedTime = edbdatetime.Units.edbdatetime.ParseTime(Token.ArgumentTokens[0].Value.AsTime);
            Token.Value.AsInteger = ParsedTime.Second;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            ParsedDayTimeInterval = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Token.ArgumentTokens[0].Value.AsDayTimeInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = (int)ParsedDayTimeInterval.Seconds;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTWEEK (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsInteger = edbdatetime.Units.edbdatetime.ISOWeekNumber(Token.ArgumentTokens[0].Value.AsDate);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateEXTRACTYEAR (TEDBExprToken Token) {
      TEDBParsedDate ParsedDate;
      TEDBParsedYearMonthInterval ParsedYearMonthInterval;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtDATE:
          case (int)TEDBDataType.dtTIMESTAMP:
            ParsedDate = edbdatetime.Units.edbdatetime.ParseDate(Token.ArgumentTokens[0].Value.AsDate);
            Token.Value.AsInteger = ParsedDate.Year;
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            ParsedYearMonthInterval = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Token.ArgumentTokens[0].Value.AsYearMonthInterval, Token.ArgumentTokens[0].SubType);
            Token.Value.AsInteger = ParsedYearMonthInterval.Years;
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateFLOOR (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsLargeInt = edbmath.Units.edbmath.Floor(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// ICASE: ArgumentTokens[0] holds the conditions and ArgumentTokens[1] holds the results at
    /// matching indices. Conditions are evaluated in order. The first one that reads TRUE, or the
    /// first entry whose operator is toDEFAULT, picks the result at the same index and ends the
    /// loop. Only that chosen result is evaluated, and a NULL result gives NULL. If nothing matches
    /// and there is no default, Token.Value is not assigned.
    /// </summary>
    internal void EvaluateICASE (TEDBExprToken Token) {
      int I;

      I = 0 ;
      // The number of entries comes from the condition list, so the result list must have at least
      // as many entries.
      int LastIndex = Token.ArgumentTokens[0].NumArguments - 1;
      if (I <= LastIndex) for(;;) {
        // A toDEFAULT entry is taken without evaluating its condition.
        if (Token.ArgumentTokens[0].ArgumentTokens[I].TokenOperator != TEDBTokenOperator.toDEFAULT) {
          EvaluateNextToken(Token.ArgumentTokens[0].ArgumentTokens[I]);
          if (Token.ArgumentTokens[0].ArgumentTokens[I].Value.AsBoolean) {
            EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[I]);
            if (!Token.ArgumentTokens[1].ArgumentTokens[I].Value.Null) {
              Token.Value.Assign(Token.ArgumentTokens[1].ArgumentTokens[I].Value, false);
            } else {
              Token.Value.Null = true;
            }
            break;
          }
        } else {
          EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[I]);
          if (!Token.ArgumentTokens[1].ArgumentTokens[I].Value.Null) {
            Token.Value.Assign(Token.ArgumentTokens[1].ArgumentTokens[I].Value, false);
          } else {
            Token.Value.Null = true;
          }
          break;
        }
        if (I == LastIndex) break; ++I;
      }
    }

    /// <summary>
    /// IIF reads argument 0 as a boolean. Argument 1 is the TRUE branch and argument 2 the other
    /// branch. Only the chosen branch is evaluated, and a NULL branch gives NULL.
    /// </summary>
    internal void EvaluateIIF (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.AsBoolean) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        if (!Token.ArgumentTokens[1].Value.Null) {
          Token.Value.Assign(Token.ArgumentTokens[1].Value, false);
        } else {
          Token.Value.Null = true;
        }
      } else {
        EvaluateNextToken(Token.ArgumentTokens[2]);
        if (!Token.ArgumentTokens[2].Value.Null) {
          Token.Value.Assign(Token.ArgumentTokens[2].Value, false);
        } else {
          Token.Value.Null = true;
        }
      }
    }

    /// <summary>
    /// IFNULL here takes three arguments. When argument 0 is NULL the result is argument 1;
    /// otherwise it is argument 2, not argument 0 itself. Only the chosen branch is evaluated, and
    /// a NULL there gives NULL.
    /// </summary>
    internal void EvaluateIFNULL (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        if (!Token.ArgumentTokens[1].Value.Null) {
          Token.Value.Assign(Token.ArgumentTokens[1].Value, false);
        } else {
          Token.Value.Null = true;
        }
      } else {
        EvaluateNextToken(Token.ArgumentTokens[2]);
        if (!Token.ArgumentTokens[2].Value.Null) {
          Token.Value.Assign(Token.ArgumentTokens[2].Value, false);
        } else {
          Token.Value.Null = true;
        }
      }
    }

    /// <summary>
    /// LEFT takes the first N characters through CopyString, starting at position 1. A negative N
    /// becomes 0, and an N past the end is clipped, so LEFT('HELLO', 3) gives 'HEL' and LEFT('HI',
    /// 5) gives 'HI'. A NULL string gives NULL.
    /// </summary>
    internal void EvaluateLEFT (TEDBExprToken Token) {
      int NumChars;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        NumChars = Token.ArgumentTokens[1].Value.AsInteger;
        if (NumChars < 0) {
          NumChars = 0;
        }
        Token.Value.AsString = CopyString(Token.ArgumentTokens[0].Value.AsString, 1, NumChars);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// LENGTH uses the value's Length property and gives 0, not NULL, for a NULL argument.
    /// </summary>
    internal void EvaluateLENGTH (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsInteger = Token.ArgumentTokens[0].Value.Length;
      } else {
        Token.Value.AsInteger = 0;
      }
    }

    internal void EvaluateSENSITIVE (TEDBExprToken Token) {
      EvaluateCursorAttribute (Token);
    }

    /// <summary>
    /// LOG and LOG10 below catch any exception from their math call and set the result to NULL.
    /// </summary>
    internal void EvaluateLOG (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = Borland.Delphi.Units.System.Ln(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateLOG10 (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        try {
          Token.Value.AsDouble = edbmath.Units.edbmath.Log10(Token.ArgumentTokens[0].Value.AsDouble);
        } catch { 
          Token.Value.Null = true;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// LOWER and UPPER pass the argument's collation to the edbstring case functions, and a NULL
    /// argument gives NULL.
    /// </summary>
    internal void EvaluateLOWER (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.LowerString(Token.ArgumentTokens[0].Collation, Token.ArgumentTokens[0].Value.AsString);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// MAX keeps a running maximum in Token.Value across evaluations of the same token. The first
    /// non-NULL argument is copied in, and later ones replace it only when Compare returns 1. NULL
    /// arguments are ignored, so the result stays NULL until a non-NULL value arrives. Compare gets
    /// a partial length of 0 and the argument's collation.
    /// </summary>
    internal void EvaluateMAX (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        if (Token.Value.Null || Token.ArgumentTokens[0].Value.Compare(Token.Value, 0, false, Token.ArgumentTokens[0].Collation) == 1) {
          Token.Value.Assign(Token.ArgumentTokens[0].Value);
        }
      }
    }

    /// <summary>
    /// MIN works like MAX but replaces the held value when Compare returns -1.
    /// </summary>
    internal void EvaluateMIN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        if (Token.Value.Null || Token.ArgumentTokens[0].Value.Compare(Token.Value, 0, false, Token.ArgumentTokens[0].Collation) == -1) {
          Token.Value.Assign(Token.ArgumentTokens[0].Value);
        }
      }
    }

    /// <summary>
    /// NULLIF gives NULL only when both arguments are non-NULL and compare equal. In every other
    /// case, including a NULL in either argument, the result is assigned from argument 0.
    /// </summary>
    internal void EvaluateNULLIF (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!(Token.ArgumentTokens[0].Value.Null || Token.ArgumentTokens[1].Value.Null)
        && Token.ArgumentTokens[0].Value.Compare(Token.ArgumentTokens[1].Value, Token.PartialLength, false, Token.ArgumentTokens[0].Collation) == 0) {
        Token.Value.Null = true;
      } else {
        Token.Value.Assign(Token.ArgumentTokens[0].Value);
      }
    }

    /// <summary>
    /// OCCURS and POS below evaluate both arguments but check only argument 1 for NULL, giving 0 in
    /// that case. Argument 0 is passed first to the edbstring helper.
    /// </summary>
    internal void EvaluateOCCURS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsInteger = edbstring.Units.edbstring.Occurs(Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString);
      } else {
        Token.Value.AsInteger = 0;
      }
    }

    /// <summary>
    /// PI takes no arguments and stores the double constant for pi.
    /// </summary>
    internal void EvaluatePI (TEDBExprToken Token) {
      Token.Value.AsDouble = 3.141592653589793;
    }

    internal void EvaluatePOS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsInteger = edbstring.Units.edbstring.StringPos(Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString);
      } else {
        Token.Value.AsInteger = 0;
      }
    }

    /// <summary>
    /// POWER gives NULL if either argument is NULL. It calls Power with no try block, so any
    /// exception it throws propagates.
    /// </summary>
    internal void EvaluatePOWER (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[0].Value.Null && !Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsDouble = edbmath.Units.edbmath.Power(Token.ArgumentTokens[0].Value.AsDouble, Token.ArgumentTokens[1].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateRADIANS (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = edbmath.Units.edbmath.DegToRad(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// RAND with one non-NULL argument stores the result of Random(n) as a double. With a NULL
    /// argument or no argument, it stores Random().
    /// </summary>
    internal void EvaluateRAND (TEDBExprToken Token) {
      if (Token.NumArguments == 1) {
        EvaluateNextToken (Token.ArgumentTokens[0]);
        if (!Token.ArgumentTokens[0].Value.Null) {
          Token.Value.AsDouble = Borland.Delphi.Units.System.Random(Token.ArgumentTokens[0].Value.AsInteger);
        } else {
          Token.Value.AsDouble = Borland.Delphi.Units.System.Random();
        }
      } else {
        Token.Value.AsDouble = Borland.Delphi.Units.System.Random();
      }
    }

    /// <summary>
    /// REPEAT clamps a negative count to 0 before calling Replicate, and a NULL string gives NULL.
    /// </summary>
    internal void EvaluateREPEATSTR (TEDBExprToken Token) {
      int RepeatCount;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        RepeatCount = Token.ArgumentTokens[1].Value.AsInteger;
        if (RepeatCount < 0) {
          RepeatCount = 0;
        }
        Token.Value.AsString = edbstring.Units.edbstring.Replicate(Token.ArgumentTokens[0].Value.AsString, RepeatCount);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// REPLACE evaluates all three arguments but checks only argument 2 for NULL. ReplaceString
    /// receives argument 2 first, then arguments 0 and 1, with false as its last parameter.
    /// </summary>
    internal void EvaluateREPLACE (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      EvaluateNextToken (Token.ArgumentTokens[2]);
      if (!Token.ArgumentTokens[2].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.ReplaceString(Token.ArgumentTokens[2].Value.AsString, Token.ArgumentTokens[0].Value.AsString, Token.ArgumentTokens[1].Value.AsString, false);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// RIGHT clamps a negative count to 0 and takes the trailing characters through RCopy; a NULL
    /// string gives NULL.
    /// </summary>
    internal void EvaluateRIGHT (TEDBExprToken Token) {
      int NumChars;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        NumChars = Token.ArgumentTokens[1].Value.AsInteger;
        if (NumChars < 0) {
          NumChars = 0;
        }
        Token.Value.AsString = edbstring.Units.edbstring.RCopy(Token.ArgumentTokens[0].Value.AsString, NumChars);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// ROUND takes the number of places from argument 1 when the token has two arguments, and uses
    /// 0 otherwise. Integer types are copied unchanged, whatever the places. FLOAT goes through
    /// RoundFloat and CURRENCY through RoundCurr. Other types leave Token.Value unassigned.
    /// </summary>
    internal void EvaluateROUND (TEDBExprToken Token) {
      int Places;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Places = 0;
        if (Token.NumArguments == 2) {
          EvaluateNextToken (Token.ArgumentTokens[1]);
          Places = Token.ArgumentTokens[1].Value.AsInteger;
        }
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            Token.Value.AsSmallInt = Token.ArgumentTokens[0].Value.AsSmallInt;
            break;
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = Token.ArgumentTokens[0].Value.AsInteger;
            break;
          case (int)TEDBDataType.dtLARGEINT:
            Token.Value.AsLargeInt = Token.ArgumentTokens[0].Value.AsLargeInt;
            break;
          case (int)TEDBDataType.dtFLOAT:
            Token.Value.AsDouble = edbmath.Units.edbmath.RoundFloat(Token.ArgumentTokens[0].Value.AsDouble, Places);
            break;
          case (int)TEDBDataType.dtCURRENCY:
            Token.Value.AsCurrency = edbmath.Units.edbmath.RoundCurr(Token.ArgumentTokens[0].Value.AsCurrency, Places);
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateROWCOUNT (TEDBExprToken Token) {
      EvaluateCursorAttribute (Token);
    }

    /// <summary>
    /// ROWSAFFECTED goes to the statement-attribute hook rather than the cursor-attribute hook.
    /// </summary>
    internal void EvaluateROWSAFFECTED (TEDBExprToken Token) {
      EvaluateStatementAttribute (Token);
    }

    /// <summary>
    /// RUNSUM adds argument 1 to the running total in Token.Value on each evaluation, picking the
    /// accessor from the argument's type. SMALLINT and INTEGER both add through AsInteger. NULL
    /// arguments leave the total unchanged, and argument 0 is not evaluated here.
    /// </summary>
    internal void EvaluateRUNSUM (TEDBExprToken Token) {
      double DataReal;

      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        switch (Token.ArgumentTokens[1].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = Token.Value.AsInteger + Token.ArgumentTokens[1].Value.AsInteger;
            break;
          case (int)TEDBDataType.dtLARGEINT:
            Token.Value.AsLargeInt = Token.Value.AsLargeInt + Token.ArgumentTokens[1].Value.AsLargeInt;
            break;
          case (int)TEDBDataType.dtFLOAT:
            DataReal = Token.Value.AsDouble + Token.ArgumentTokens[1].Value.AsDouble;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtCURRENCY:
            Token.Value.AsCurrency = Token.Value.AsCurrency + Token.ArgumentTokens[1].Value.AsCurrency;
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = Token.Value.AsYearMonthInterval + Token.ArgumentTokens[1].Value.AsYearMonthInterval;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.Value.AsDayTimeInterval + Token.ArgumentTokens[1].Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// SIGN reads any argument as a double and stores -1, 0 or 1 as an INTEGER. A NaN matches none
    /// of the three tests and leaves Token.Value unassigned.
    /// </summary>
    internal void EvaluateSIGN (TEDBExprToken Token) {
      double CondReal;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        CondReal = Token.ArgumentTokens[0].Value.AsDouble;
        if (CondReal < 0) {
          Token.Value.AsInteger = -1;
        } else if (CondReal == 0) {
          Token.Value.AsInteger = 0;
        } else if (CondReal > 0) {
          Token.Value.AsInteger = 1;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// SIN and SQRT below call their math function with no try block, so any exception it throws
    /// propagates.
    /// </summary>
    internal void EvaluateSIN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = Borland.Delphi.Units.System.Sin(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateSQRT (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = Borland.Delphi.Units.System.Sqrt(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// STDDEV computes sqrt((Q - S*S/N) / (N - 1)), with S in argument 1, Q in argument 2 and N,
    /// read as an integer, in argument 3; argument 0 is not evaluated. For values 2, 4 and 6: S =
    /// 12, Q = 56 and N = 3, so 144 / 3 = 48, 56 - 48 = 8, 8 / 2 = 4, and the result is 2. An N of
    /// 0 makes the S*S/N term 0, and an N of 1 gives 0.
    /// </summary>
    internal void EvaluateSTDDEV (TEDBExprToken Token) {
      double DataReal;
      double DataReal2;

      EvaluateNextToken (Token.ArgumentTokens[1]);
      EvaluateNextToken (Token.ArgumentTokens[2]);
      EvaluateNextToken (Token.ArgumentTokens[3]);
      // A NULL S or Q gives NULL; N is not tested for NULL.
      if (!Token.ArgumentTokens[1].Value.Null && !Token.ArgumentTokens[2].Value.Null) {
        DataReal = 0;
        switch (Token.ArgumentTokens[1].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
          case (int)TEDBDataType.dtINTEGER:
            if (Token.ArgumentTokens[3].Value.AsInteger != 0) {
              double TempVal = Token.ArgumentTokens[1].Value.AsInteger;
              DataReal2 = TempVal * TempVal;
              DataReal = DataReal2 / Token.ArgumentTokens[3].Value.AsInteger;
              DataReal = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            } else {
              DataReal = 0;
            }
            break;
          case (int)TEDBDataType.dtLARGEINT:
            if (Token.ArgumentTokens[3].Value.AsInteger != 0) {
              double TempVal = Token.ArgumentTokens[1].Value.AsLargeInt;
              DataReal2 = TempVal * TempVal;
              DataReal = DataReal2 / Token.ArgumentTokens[3].Value.AsInteger;
              DataReal = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            } else {
              DataReal = 0;
            }
            break;
          case (int)TEDBDataType.dtFLOAT:
            if (Token.ArgumentTokens[3].Value.AsInteger != 0) {
              double TempVal = Token.ArgumentTokens[1].Value.AsDouble;
              DataReal2 = TempVal * TempVal;
              DataReal = DataReal2 / Token.ArgumentTokens[3].Value.AsInteger;
              DataReal = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            } else {
              DataReal = 0;
            }
            break;
          case (int)TEDBDataType.dtCURRENCY:
            if (Token.ArgumentTokens[3].Value.AsInteger != 0) {
              double TempVal = (double)Token.ArgumentTokens[1].Value.AsCurrency;
              DataReal2 = TempVal * TempVal;
              DataReal = DataReal2 / Token.ArgumentTokens[3].Value.AsInteger;
              DataReal = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            } else {
              DataReal = 0;
            }
            break;
        }
        // Q is read as a double here, whatever its declared type, and S*S/N is subtracted from it.
        DataReal = Token.ArgumentTokens[2].Value.AsDouble - DataReal;
        DataReal = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
        // When N - 1 is zero, the result is 0 rather than a division by zero.
        if (Token.ArgumentTokens[3].Value.AsInteger - 1 != 0) {
          DataReal2 = DataReal / (Token.ArgumentTokens[3].Value.AsInteger - 1);
          Token.Value.AsDouble = Borland.Delphi.Units.System.Sqrt(DataReal2);
        } else {
          Token.Value.AsDouble = 0;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// SUBSTRING raises a start below 1 to 1. Without a third argument, the count runs to the end
    /// of the string, so SUBSTRING('HELLO', 2) takes 5 - 2 + 1 = 4 characters, 'ELLO'. A negative
    /// count becomes 0, and CopyString clips counts that run past the end. A start past the end
    /// gives ''.
    /// </summary>
    internal void EvaluateSUBSTRING (TEDBExprToken Token) {
      int NumChars;
      int FirstChar;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        EvaluateNextToken(Token.ArgumentTokens[1]);
        FirstChar = Token.ArgumentTokens[1].Value.AsInteger;
        if (FirstChar <= 0) {
          FirstChar = 1;
        }
        NumChars = Token.ArgumentTokens[0].Value.Length - FirstChar + 1;
        if (Token.NumArguments == 3) {
          EvaluateNextToken (Token.ArgumentTokens[2]);
          NumChars = Token.ArgumentTokens[2].Value.AsInteger;
        }
        if (NumChars < 0) {
          NumChars = 0;
        }
        Token.Value.AsString = CopyString(Token.ArgumentTokens[0].Value.AsString, FirstChar, NumChars);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// SUM accumulates into Token.Value on each evaluation, choosing the branch from the token's
    /// own result type rather than the argument's, so SMALLINT and INTEGER results add through
    /// AsInteger. NULL arguments are skipped and leave the running total as it was.
    /// </summary>
    internal void EvaluateSUM (TEDBExprToken Token) {
      double DataReal;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.DataType) {
          case (int)TEDBDataType.dtSMALLINT:
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = Token.Value.AsInteger + Token.ArgumentTokens[0].Value.AsInteger;
            break;
          case (int)TEDBDataType.dtLARGEINT:
            // Under a LARGEINT result, the inner switch picks the accessor from the argument's
            // type; only INTEGER and LARGEINT arguments have cases.
            switch (Token.ArgumentTokens[0].DataType) {
              case (int)TEDBDataType.dtINTEGER:
                Token.Value.AsLargeInt = Token.Value.AsLargeInt + Token.ArgumentTokens[0].Value.AsInteger;
                break;
              case (int)TEDBDataType.dtLARGEINT:
                Token.Value.AsLargeInt = Token.Value.AsLargeInt + Token.ArgumentTokens[0].Value.AsLargeInt;
                break;
            }
            break;
          case (int)TEDBDataType.dtFLOAT:
            DataReal = Token.Value.AsDouble + Token.ArgumentTokens[0].Value.AsDouble;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtCURRENCY:
            Token.Value.AsCurrency = Token.Value.AsCurrency + Token.ArgumentTokens[0].Value.AsCurrency;
            break;
          case (int)TEDBDataType.dtYEARMONTHINTERVAL:
            Token.Value.AsYearMonthInterval = Token.Value.AsYearMonthInterval + Token.ArgumentTokens[0].Value.AsYearMonthInterval;
            break;
          case (int)TEDBDataType.dtDAYTIMEINTERVAL:
            Token.Value.AsDayTimeInterval = Token.Value.AsDayTimeInterval + Token.ArgumentTokens[0].Value.AsDayTimeInterval;
            break;
        }
      }
    }

    /// <summary>
    /// SUMSQUARE adds the square of each non-NULL argument to a running FLOAT total in Token.Value.
    /// INTEGER, LARGEINT and CURRENCY values are converted to double before squaring, so 100000
    /// squared gives 1e10 without integer overflow. The SMALLINT square is computed as an int,
    /// where even 32767 * 32767 fits.
    /// </summary>
    internal void EvaluateSUMSQUARE (TEDBExprToken Token) {
      double DataReal;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            DataReal = Token.Value.AsDouble + Token.ArgumentTokens[0].Value.AsSmallInt * Token.ArgumentTokens[0].Value.AsSmallInt;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtINTEGER:
            DataReal = Token.Value.AsDouble + (double)Token.ArgumentTokens[0].Value.AsInteger * (double)Token.ArgumentTokens[0].Value.AsInteger;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtLARGEINT:
            DataReal = Token.Value.AsDouble + (double)Token.ArgumentTokens[0].Value.AsLargeInt * (double)Token.ArgumentTokens[0].Value.AsLargeInt;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtFLOAT:
            DataReal = Token.Value.AsDouble + Token.ArgumentTokens[0].Value.AsDouble * Token.ArgumentTokens[0].Value.AsDouble;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
          case (int)TEDBDataType.dtCURRENCY:
            DataReal = Token.Value.AsDouble + (double)Token.ArgumentTokens[0].Value.AsCurrency * (double)Token.ArgumentTokens[0].Value.AsCurrency;
            Token.Value.AsDouble = double.IsFinite(DataReal) ? DataReal : throw new System.OverflowException ();
            break;
        }
      }
    }

    internal void EvaluateTAN (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsDouble = edbmath.Units.edbmath.Tan(Token.ArgumentTokens[0].Value.AsDouble);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// TRIM BOTH takes its trim character from the first character of argument 0 and its text from
    /// argument 1. Only the text is checked for NULL. LEADING and TRAILING below work the same way
    /// through LTrimString and RTrimString.
    /// </summary>
    internal void EvaluateTRIMBOTH (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.AllTrimString(Token.ArgumentTokens[1].Value.AsString, Token.ArgumentTokens[0].Value.AsString[0]);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateTRIMLEADING (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.LTrimString(Token.ArgumentTokens[1].Value.AsString, Token.ArgumentTokens[0].Value.AsString[0]);
      } else {
        Token.Value.Null = true;
      }
    }

    internal void EvaluateTRIMTRAILING (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      EvaluateNextToken (Token.ArgumentTokens[1]);
      if (!Token.ArgumentTokens[1].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.RTrimString(Token.ArgumentTokens[1].Value.AsString, Token.ArgumentTokens[0].Value.AsString[0]);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// TRUNCATE follows ROUND's layout: integer types are copied unchanged, FLOAT goes through
    /// TruncateFloat and CURRENCY through TruncateCurr.
    /// </summary>
    internal void EvaluateTRUNCATE (TEDBExprToken Token) {
      int Places;

      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Places = 0;
        if (Token.NumArguments == 2) {
          EvaluateNextToken (Token.ArgumentTokens[1]);
          Places = Token.ArgumentTokens[1].Value.AsInteger;
        }
        switch (Token.ArgumentTokens[0].DataType) {
          case (int)TEDBDataType.dtSMALLINT:
            Token.Value.AsSmallInt = Token.ArgumentTokens[0].Value.AsSmallInt;
            break;
          case (int)TEDBDataType.dtINTEGER:
            Token.Value.AsInteger = Token.ArgumentTokens[0].Value.AsInteger;
            break;
          case (int)TEDBDataType.dtLARGEINT:
            Token.Value.AsLargeInt = Token.ArgumentTokens[0].Value.AsLargeInt;
            break;
          case (int)TEDBDataType.dtFLOAT:
            Token.Value.AsDouble = edbmath.Units.edbmath.TruncateFloat(Token.ArgumentTokens[0].Value.AsDouble, Places);
            break;
          case (int)TEDBDataType.dtCURRENCY:
            Token.Value.AsCurrency = edbmath.Units.edbmath.TruncateCurr(Token.ArgumentTokens[0].Value.AsCurrency, Places);
            break;
        }
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// A user-defined function is left entirely to the EvaluateFuncRef hook.
    /// </summary>
    internal void EvaluateUDF (TEDBExprToken Token) {
      EvaluateFuncRef (Token);
    }

    internal void EvaluateUPPER (TEDBExprToken Token) {
      EvaluateNextToken (Token.ArgumentTokens[0]);
      if (!Token.ArgumentTokens[0].Value.Null) {
        Token.Value.AsString = edbstring.Units.edbstring.UpperString(Token.ArgumentTokens[0].Collation, Token.ArgumentTokens[0].Value.AsString);
      } else {
        Token.Value.Null = true;
      }
    }

    /// <summary>
    /// Takes Count characters starting at the 1-based Index, clipped to fit the string. A null
    /// string or a start past the end gives '', a start below 1 becomes 1, and a count that runs
    /// past the end is cut down. For 'HELLO' with Index 2 and Count 10, Count becomes 5 - 2 + 1 = 4
    /// and Substring(1, 4) returns 'ELLO'. These clips keep String.Substring from throwing.
    /// </summary>
    private static string CopyString (string Value, int Index, int Count) {
      if (Value == null) {
        return "";
      }
      if (Index < 1) {
        Index = 1;
      }
      if (Index > Value.Length || Count <= 0) {
        return "";
      }
      if (Count > Value.Length - Index + 1) {
        Count = Value.Length - Index + 1;
      }
      return Value.Substring(Index - 1, Count);
    }


    /// <summary>
    /// Factory for the value objects that GetValue attaches to tokens; it is virtual so a subclass
    /// can supply another TEDBValue kind.
    /// </summary>
    protected internal virtual TEDBValue CreateContainedValue() {
      TEDBValue Result = new TEDBContainedValue ();
      return Result;
    }

    /// <summary>
    /// Creates a token's value only when it has none, so repeated evaluations reuse the same value
    /// object; the accumulating functions such as COUNT, SUM, MAX and RUNSUM rely on this. The new
    /// value takes the token's type, subtype, length, scale and collation. A constant token is
    /// loaded once here, either as NULL or from its TokenConstant text through AsString.
    /// </summary>
    protected internal virtual void GetValue (TEDBExprToken Token) {
      if (Token.Value == null) {
        Token.Value = CreateContainedValue();
        TEDBValue NewValue = (TEDBValue)Token.Value;
        NewValue.DataType = Token.DataType;
        NewValue.SubType = Token.SubType;
        NewValue.Length = Token.Length;
        NewValue.Scale = Token.Scale;
        NewValue.Collation = Token.Collation;
        if (Token.TokenType == TEDBTokenType.ttCONST) {
          if (Token.NullConstant) {
            Token.Value.Null = true;
          } else {
            Token.Value.AsString = Token.TokenConstant;
          }
        }
      }
    }

    /// <summary>
    /// Central dispatch. GetValue always runs first, so every handler can write to Token.Value.
    /// Operator and function tokens index their table by the offset of TokenOperator from that
    /// table's first operator. Query and table-reference tokens go to their hooks. Any other token
    /// type, such as a constant or a column reference, keeps the value it already holds.
    /// </summary>
    protected internal void EvaluateNextToken (TEDBExprToken Token) {
      GetValue(Token);
      switch (Token.TokenType) {
        case TEDBTokenType.ttBINARY:
        case TEDBTokenType.ttUNARY:
          // This subtraction relies on the binary and unary operators forming one block in the
          // enum that starts at toADD and follows the table's order. An operator outside that
          // block would index outside the 16 slots.
          FOperatorsTable[(int)Token.TokenOperator - (int)TEDBTokenOperator.toADD].Invoke (Token);
          break;
        case TEDBTokenType.ttEXTBINARY:
          FExtOperatorsTable[(int)Token.TokenOperator - (int)TEDBTokenOperator.toBETWEEN].Invoke (Token);
          break;
        case TEDBTokenType.ttFUNCREF:
          FFunctionsTable[(int)Token.TokenOperator - (int)TEDBTokenOperator.toABORTED].Invoke (Token);
          break;
        case TEDBTokenType.ttQUERY:
          EvaluateQuery (Token);
          break;
        case TEDBTokenType.ttTABLEREF:
          EvaluateTableRef (Token);
          break;
      }
    }

    /// <summary>
    /// Empty in this class, so a query token keeps whatever value GetValue gave it unless a
    /// subclass overrides this hook.
    /// </summary>
    protected internal virtual void EvaluateQuery (TEDBExprToken Token) {
    }

    /// <summary>
    /// Empty here; a table-reference token keeps its current value unless a subclass fills it.
    /// </summary>
    protected internal virtual void EvaluateTableRef (TEDBExprToken Token) {
    }

    /// <summary>
    /// Reached through the UDF entry in the function table; empty in this class.
    /// </summary>
    protected internal virtual void EvaluateFuncRef (TEDBExprToken Token) {
    }

    /// <summary>
    /// Result hook for IN and NOT IN over a subquery. The caller evaluates QueryToken before
    /// calling it and reads ResultToken.Value afterward, and NOT IN flips that value.
    /// </summary>
    protected internal virtual void EvaluateInQuery (TEDBExprToken ValueToken, int PartialLength, TEDBExprToken QueryToken, TEDBExprToken ResultToken) {
    }

    /// <summary>
    /// Result hook for EXISTS, called after the query token has been evaluated; empty here.
    /// </summary>
    protected internal virtual void EvaluateExistsQuery (TEDBExprToken QueryToken, TEDBExprToken ResultToken) {
    }

    /// <summary>
    /// Result hook for CONTAINS and NOT CONTAINS. NOT CONTAINS inverts whatever this leaves in
    /// ResultToken.Value.
    /// </summary>
    protected internal virtual void EvaluateContainsText (TEDBExprToken ColumnToken, TEDBExprToken ValueToken, TEDBExprToken ResultToken) {
    }

    protected internal virtual void EvaluateError (TEDBExprToken Token) {
    }

    /// <summary>
    /// ABORTED yields FALSE in this class; subclasses can override it.
    /// </summary>
    protected internal virtual void EvaluateABORTED (TEDBExprToken Token) {
      Token.Value.AsBoolean = false;
    }

    protected internal virtual void EvaluateCursorAttribute (TEDBExprToken Token) {
    }

    protected internal virtual void EvaluateStatementAttribute (TEDBExprToken Token) {
    }

    protected internal virtual void EvaluateCurrentUser (TEDBExprToken Token) {
    }

    /// <summary>
    /// Per-token hook that InitializeNextToken calls after a token's children have been visited; it
    /// is empty here.
    /// </summary>
    protected internal virtual void InitializeValue (TEDBExprToken Token) {
    }

    /// <summary>
    /// Walks the tree depth-first: left child, right child, then each non-null argument.
    /// InitializeValue is called on a token only after all its children, so a node's hook always
    /// sees its subtree already initialized.
    /// </summary>
    protected internal virtual void InitializeNextToken (TEDBExprToken Token) {
      int I;

      if (Token.LeftToken != null) {
        InitializeNextToken(Token.LeftToken);
      }
      if (Token.RightToken != null) {
        InitializeNextToken(Token.RightToken);
      }
      if (Token.NumArguments > 0) {
        I = 0 ;
        int LastIndex = Token.NumArguments - 1;
        if (I <= LastIndex) for(;;) {
          if (Token.ArgumentTokens[I] != null) {
            InitializeNextToken(Token.ArgumentTokens[I]);
          }
          if (I == LastIndex) break; ++I;
        }
      }
      InitializeValue(Token);
    }

    /// <summary>
    /// Same walk as InitializeNextToken, but it frees values, children before their parent. After a
    /// reset, the next evaluation recreates every value through GetValue, so accumulated totals
    /// start over and constants are reloaded from their text.
    /// </summary>
    protected internal virtual void ResetNextToken (TEDBExprToken Token) {
      int I;

      if (Token.LeftToken != null) {
        ResetNextToken(Token.LeftToken);
      }
      if (Token.RightToken != null) {
        ResetNextToken(Token.RightToken);
      }
      if (Token.NumArguments > 0) {
        I = 0 ;
        int LastIndex = Token.NumArguments - 1;
        if (I <= LastIndex) for(;;) {
          if (Token.ArgumentTokens[I] != null) {
            ResetNextToken(Token.ArgumentTokens[I]);
          }
          if (I == LastIndex) break; ++I;
        }
      }
      FreeValue(Token); 
    }

    /// <summary>
    /// Detaches the value from the token first, so the token never points at a freed object. The
    /// value is then freed only when Token.OwnsValue is set; a value the token does not own is just
    /// unlinked.
    /// </summary>
    protected internal virtual void FreeValue (TEDBExprToken Token) {
      TEDBValue Value;

      if (Token.Value != null) {
        Value = (TEDBValue)Token.Value;
        Token.Value = null;
        if (Token.OwnsValue) {
          object TempObj = Value;
          edbcommon.Units.edbcommon.FreeAndNil(ref TempObj);
          Value = TempObj as TEDBValue;
        }
      }
    }

    /// <summary>
    /// Delegate tables filled by the Build methods in the constructor. Each array size must equal
    /// the number of slots its Build method fills and the length of its operator block in the enum.
    /// </summary>
    internal TEDBOperatorEvaluator[] FOperatorsTable = new TEDBOperatorEvaluator[16];
    internal TEDBOperatorEvaluator[] FExtOperatorsTable = new TEDBOperatorEvaluator[10];
    internal TEDBFunctionEvaluator[] FFunctionsTable = new TEDBFunctionEvaluator[76];

    /// <summary>
    /// Forces the class constructor of edbeval.Units.edbeval to run before this class is first
    /// used.
    /// </summary>
    static TEDBExprEvaluator() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor (typeof(edbeval.Units.edbeval).TypeHandle);
    }

    /// <summary>
    /// Creates the value stack and fills all three dispatch tables, which every Evaluate call
    /// reads.
    /// </summary>
    public TEDBExprEvaluator() {
      FValueStack = new TEDBValues ();
      BuildOperatorsTable();
      BuildExtOperatorsTable();
      BuildFunctionsTable();
    }

    /// <summary>
    /// Frees FValueStack once and marks the evaluator disposed. Token values are not touched here;
    /// Reset is what releases them.
    /// </summary>
    public virtual void Dispose() {
      if (!Disposed_) {
        object TempObj = FValueStack;
        edbcommon.Units.edbcommon.FreeAndNil(ref TempObj);
        FValueStack = TempObj as TEDBValues;
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Initialize, Evaluate and Reset all do nothing when given a null token.
    /// </summary>
    public void Initialize (TEDBExprToken Token) {
      if (Token != null) {
        InitializeNextToken(Token);
      }
    }
    
    /// <summary>
    /// Each call re-runs the whole tree, so the accumulating functions add the current row again on
    /// every call.
    /// </summary>
    public virtual void Evaluate (TEDBExprToken Token) {
      if (Token != null) {
        EvaluateNextToken(Token);
      }
    }

    public void Reset (TEDBExprToken Token) {
      if (Token != null) {
        ResetNextToken(Token);
      }
    }

    /// <summary>
    /// Moves the token's value onto FValueStack and clears Token.Value, so the next evaluation
    /// builds a fresh value through GetValue while the old one waits. A token with no value pushes
    /// nothing.
    /// </summary>
    public void Push (TEDBExprToken Token) {
      if (Token.Value != null) {
        FValueStack.Add((TEDBValue)Token.Value);
        // Clearing the reference leaves the stack as the only holder of the parked value until Pop
        // takes it back.
        Token.Value = null;
      }
    }

    /// <summary>
    /// Discards the token's current value, freeing it only when the token owns it, then restores
    /// the most recently pushed value. Values come back in the reverse order of Push calls, so Push
    /// and Pop pairs must nest. With an empty stack, the token is left with no value and the next
    /// GetValue creates a new one.
    /// </summary>
    public void Pop (TEDBExprToken Token) {
      TEDBValues Values;

      if (Token.OwnsValue) {
        TEDBValue Value = (TEDBValue)Token.Value;
        Token.Value = null;
        object TempObj = Value;
        edbcommon.Units.edbcommon.FreeAndNil(ref TempObj);
        Value = TempObj as TEDBValue;
      } else {
        Token.Value = null;
      }
      // Takes the last item and then deletes it, so the stack shrinks by one with each restore.
      if (FValueStack.Count > 0) {
        Values = FValueStack;
        Token.Value = (TEDBValue)Values.Items[Values.Count - 1];
        Values.Delete(Values.Count - 1);
      }
    }

    /// <summary>
    /// Free and the members below forward to Borland.Delphi.TObjectHelper, passing this instance or
    /// the metaclass as Self.
    /// </summary>
    public void Free () {
      Borland.Delphi.TObjectHelper.Free(this);
    }

    [return: TAliasType (typeof (Borland.Delphi.g))]
    public Borland.Delphi.g ClassType () {
      return Borland.Delphi.TObjectHelper.ClassType(this);
    }

    /// <summary>
    /// The static class-level helpers take the metaclass instance as Self and pass it, with their
    /// other arguments, straight to TObjectHelper.
    /// </summary>
    [Borland.Delphi.TMethodAttribute (4)]
    public static string ClassName (TEDBExprEvaluatorMeta Self) {
      return Borland.Delphi.TObjectHelper.ClassName (Self);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    public static bool ClassNameIs (TEDBExprEvaluatorMeta Self, [System.Runtime.InteropServices.In] string Name) {
      return Borland.Delphi.TObjectHelper.ClassNameIs (Self, Name);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    [return: TAliasType (typeof (Borland.Delphi.g))]
    public static Borland.Delphi.g ClassParent (TEDBExprEvaluatorMeta Self) {
      return Borland.Delphi.TObjectHelper.ClassParent (Self);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    public static System.Type ClassInfo (TEDBExprEvaluatorMeta Self) {
      return Borland.Delphi.TObjectHelper.ClassInfo (Self);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    public static bool InheritsFrom (TEDBExprEvaluatorMeta Self, Borland.Delphi.g AClass) {
      return Borland.Delphi.TObjectHelper.InheritsFrom (Self, AClass);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    public static MemberInfo MethodAddress (TEDBExprEvaluatorMeta Self, [System.Runtime.InteropServices.In] string AName) {
      return Borland.Delphi.TObjectHelper.MethodAddress (Self, AName);
    }

    [Borland.Delphi.TMethodAttribute (4)]
    public static string MethodName (TEDBExprEvaluatorMeta Self, MemberInfo ACode) {
      return Borland.Delphi.TObjectHelper.MethodName (Self, ACode);
    }

    /// <summary>
    /// FieldAddress and Dispatch pass this instance and their arguments through to TObjectHelper.
    /// </summary>
    public object FieldAddress ([System.Runtime.InteropServices.In] string AName) {
      return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch (ref object Message) {
      Borland.Delphi.TObjectHelper.Dispatch (this, ref Message);
    }

    /// <summary>
    /// Metaclass for the evaluator: it holds this class's type handle, exposes one shared Instance,
    /// and builds new evaluators in CreateInstance.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class TEDBExprEvaluatorMeta : Borland.Delphi.g {
      /// <summary>
      /// Assigned once by the static constructor below.
      /// </summary>
      public static TEDBExprEvaluatorMeta Instance;

      public TEDBExprEvaluatorMeta ()
      {
        // Ties this metaclass object to the TEDBExprEvaluator type.
        FInstanceTypeHandle = typeof(TEDBExprEvaluator).TypeHandle;
      }

      /// <summary>
      /// Creates the shared Instance and makes sure the evaluator's own static constructor has run.
      /// </summary>
      static TEDBExprEvaluatorMeta()
      {
        Instance = new TEDBExprEvaluator.TEDBExprEvaluatorMeta();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExprEvaluator).TypeHandle);
      }

      /// <summary>
      /// Returns a new evaluator as an object; its constructor builds the dispatch tables, so the
      /// instance can evaluate right away.
      /// </summary>
      public virtual object CreateInstance()
      {
        object Result = new TEDBExprEvaluator ();
        return Result;
      }
    }

  }
}
