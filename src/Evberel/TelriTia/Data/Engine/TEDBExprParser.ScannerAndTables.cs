/*
 * Scans the expression text in FExpr with a 1-based position FPos, counting lines and line starts
 * so that GetCol can report a token's column. SkipComments, SkipBlanks and
 * CheckForLineTermAndIncrement move FPos forward; each of \n, \r and \r\n counts as one line
 * break. SetTokenPos records where a token begins, and the token text methods pass atb a start and
 * length measured from there to FPos. A stack of marks lets GetLiteralString return the text
 * between a nested mark and the current token, and a single save slot lets the scanner step back.
 * The Build methods fill three keyword-to-operator lookup tables and three
 * operator-to-parse-method tables.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// The scanner reads only Expression and ExpressionLength from this object.
		/// </summary>
		internal TEDBCompiledExpr FExpr;
		internal char FToken;   // current token type
		/// <summary>
		/// 1-based: the character at FPos is FExpr.Expression[FPos-1], and FPos = ExpressionLength
		/// + 1 means the whole text has been consumed.
		/// </summary>
		internal int FPos;      // current character pos
		/// <summary>
		/// Set from FPos by SetTokenPos, so a token's text runs from FTokenPos up to, but not
		/// including, FPos.
		/// </summary>
		internal int FTokenPos; // current token's starting string pos

		// line control parameters
		internal int FTokenLinePos; 
		/// <summary>
		/// FTokenLine and FTokenLinePos copy FLine and FLinePos when the token starts, so the
		/// column and line of an error refer to the token's start even after scanning has passed
		/// more line breaks.
		/// </summary>
		internal int FTokenLine;
		/// <summary>
		/// Goes up by one for each line break, in IncLine.
		/// </summary>
		internal int FLine;     
		/// <summary>
		/// Position of the first character of the current line; IncLine sets it to FPos after the
		/// break has been consumed.
		/// </summary>
		internal int FLinePos;  
		/// <summary>
		/// Line of the control statement being parsed; GetNewExprToken gives it to control tokens.
		/// </summary>
		internal int FControlLine;
		/// <summary>
		/// Start positions set by MarkLiteral. Marks nest (a query inside a select column marks
		/// again), so each GetLiteralString takes back the latest mark.
		/// </summary>
		internal int[] FLiteralStack;
		/// <summary>
		/// Number of marks held, which is also the next free slot in FLiteralStack.
		/// </summary>
		internal int FLiteralStackIndex;
		/// <summary>
		///  Save position buffer
		/// </summary>
		internal char FSaveToken;
		internal int FSavePos;
		internal int FSaveTokenPos;
		internal int FSaveTokenLinePos;
		internal int FSaveTokenLine;
		internal int FSaveLine;
		internal int FSaveLinePos;
		
		/// <summary>
		/// Copies the token and line state into the single save slot and overwrites any earlier
		/// save, so saves do not nest; FLiteralStack and FControlLine are not saved.
		/// </summary>
		internal void SavePosition()
		{
			// save current token type
			FSaveToken = FToken;
	
			// save current character pos
			FSavePos = FPos;
			FSaveTokenPos = FTokenPos;
			
			// line control parameters
			FSaveTokenLinePos = FTokenLinePos;
			FSaveTokenLine = FTokenLine;
			FSaveLine = FLine;
			FSaveLinePos = FLinePos;
		}
		
		/// <summary>
		/// Returns to the state of the last SavePosition, and scanning goes on from the saved token
		/// as if nothing since had been read; a second call returns to the same point.
		/// </summary>
		internal void RestorePosition()
		{
			FToken = FSaveToken;
			FPos = FSavePos;
			FTokenPos = FSaveTokenPos;

			FTokenLinePos = FSaveTokenLinePos;
			FTokenLine = FSaveTokenLine;
			FLine = FSaveLine;
			FLinePos = FSaveLinePos;
		}
		
		/// <summary>
		/// Returns the 1-based column of the current token: a line that starts at 10 and a token at
		/// 14 give 14 - 10 + 1 = 5.
		/// </summary>
		internal int GetCol()
		{
			// A token position past the end, as SkipComments sets for an unterminated block
			// comment, is clamped to the last character: with length 20 and the line starting at
			// 15, the column is 20 - 15 + 1 = 6.
			if (FTokenPos > FExpr.ExpressionLength)
			{
				// When the line itself starts past the end, for example after a final line break,
				// the column is 1.
				if (FTokenLinePos > FExpr.ExpressionLength)
					return 1;
				else
					return (FExpr.ExpressionLength - FTokenLinePos + 1);
			}
			else
				return (FTokenPos - FTokenLinePos + 1);
		}
		
		/// <summary>
		/// Called after FPos has moved past the break, so the new FLinePos is the first character
		/// of the next line.
		/// </summary>
		internal void IncLine()
		{
			FLine = FLine + 1;
			FLinePos = FPos;
		}
		
		/// <summary>
		/// Consumes one character, or a whole line break. It reads the character at FPos without a
		/// bounds check, so FPos must be at most ExpressionLength. For "a\r\nb" with FPos at the \r
		/// (2), FPos ends at 4 and FLinePos becomes 4, the position of b.
		/// </summary>
		internal void CheckForLineTermAndIncrement()
		{
			if (FExpr.Expression[FPos-1] == '\n')
			{
				FPos = FPos + 1;
				IncLine();
			} 
			else if (FExpr.Expression[FPos-1] == '\r')
			{
				FPos = FPos + 1;
				// The bounds check stops a \r that is the very last character from reading past
				// the text.
				if (FPos <= FExpr.ExpressionLength && FExpr.Expression[FPos-1] == '\n')
					FPos = FPos + 1;
				IncLine();
			}
			else
				FPos = FPos + 1;
		}

		/// <summary>
		/// Steps through CheckForLineTermAndIncrement, not a plain increment, so line breaks among
		/// the skipped characters are still counted.
		/// </summary>
		internal void SkipBlanks()
		{
			while (FPos <= FExpr.ExpressionLength && 
				edbstring.IsNonPrintable(FExpr.Expression[FPos-1]))
			   CheckForLineTermAndIncrement();
		}
		
		internal void SkipComments()
		{
			// Repeats until neither a blank nor a comment start follows, so blanks, line comments
			// and block comments in any mix are skipped in one call.
			while (true)
			{
				SkipBlanks();
				if (FPos <= FExpr.ExpressionLength && 
					FExpr.Expression[FPos-1] == '-' && 
					FPos + 1 <= FExpr.ExpressionLength && 
					FExpr.Expression[FPos + 1 - 1] == '-')
				{
					// A line comment is skipped up to, but not including, the first character that
					// edbstring.IsLineFeed accepts; that character is left in place and FLine is
					// not changed here.
					FPos = FPos + 2;
					while (FPos <= FExpr.ExpressionLength && 
						!edbstring.IsLineFeed(FExpr.Expression[FPos-1]))
						FPos = FPos + 1;
				}
				else if (FPos <= FExpr.ExpressionLength && 
					FExpr.Expression[FPos-1] == '/' && 
					FPos + 1 <= FExpr.ExpressionLength && 
					FExpr.Expression[FPos + 1 - 1] == '*')
				{
					FPos = FPos + 2;
					while (FPos <= FExpr.ExpressionLength && 
						(FExpr.Expression[FPos-1] != '*' || 
						(FExpr.Expression[FPos-1] == '*' && 
						FPos + 1 <= FExpr.ExpressionLength && 
						FExpr.Expression[FPos + 1 - 1] != '/')))
						CheckForLineTermAndIncrement();
					// A * as the very last character also ends the loop, so the comment counts as
					// closed only when both * and / are present.
					if (FPos <= FExpr.ExpressionLength && 
						FExpr.Expression[FPos-1] == '*' && 
						FPos + 1 <= FExpr.ExpressionLength && 
						FExpr.Expression[FPos + 1 - 1] == '/')
						FPos = FPos + 2;
					else
					{
						// For an unterminated comment the token position is moved to FPos, which
						// is then past the end, so the error from ExpectedToken('/') points at the
						// end of the text through GetCol's clamping.
						FTokenPos = FPos;
						FTokenLinePos = FLinePos;
						FTokenLine = FLine;
						ExpectedToken('/');
					}					
				}
				else
					break;
			}
		}
		
		/// <summary>
		/// Passes atb the token's start and its length FPos - FTokenPos, which is the raw span with
		/// any enclosing quotes kept, unlike GetTokenAsString.
		/// </summary>
		internal string GetTokenAsLiteral()
		{
			int Len = FPos - FTokenPos;
			int Pos = FTokenPos;

			return Borland.Delphi.Units.System.atb(FExpr.Expression, Pos, Len);
		}
		
		internal string GetTokenAsString()
		{
			int Len;
			int Pos;
			// For these three token types the first and last characters are dropped: a token at
			// positions 5 to 8, with FPos at 9, gives start 6 and length 9 - 5 - 2 = 2.
			if (this.FToken == '\u0004' || this.FToken == '\u0003'  || this.FToken == '\u0008')
			{
				Len = FPos - FTokenPos - 2;
				Pos = FTokenPos + 1;
			}
			else
			{
				Len = FPos - FTokenPos;
				Pos = FTokenPos;
			}
            string Str = Borland.Delphi.Units.System.atb(FExpr.Expression, Pos, Len);
			// String literals collapse doubled single quotes, quoted identifiers doubled double
			// quotes.
			if (this.FToken == '\u0003')
				Str = edbstring.ConvertQuotes('\'', Str);
			else if (this.FToken == '\u0004')
                Str = edbstring.ConvertQuotes('"', Str);
			return Str;
		}
		
		internal void CheckForAllColumns(TEDBExprToken Token)
		{
            // Raises an error through InvalidExpr when the token is a column reference whose name
            // matches "*" by edbstring.SameString; any other token passes.
            if (Token.TokenType == TEDBTokenType.ttCOLUMNREF && edbstring.SameString(Token.Name, "*"))
				InvalidExpr("columns wildcard (*) not allowed");
		}
		
		internal void SetLiteralStackCapacity(int Capacity)
		{
			// System.Array.Resize keeps the existing marks, and for a null array it creates a new
			// one of the given size.
			System.Array.Resize(ref FLiteralStack, Capacity);
		}

		internal void MarkLiteral()
		{
			// When every slot is in use the capacity doubles, so the fifth mark on a stack of 4
			// grows it to 8.
			if (FLiteralStackIndex >= FLiteralStack.Length)
				SetLiteralStackCapacity(FLiteralStack.Length * 2);
			// The mark is the start of the current token, so the literal returned later begins
			// with that token.
			FLiteralStack[FLiteralStackIndex] = FTokenPos;
			FLiteralStackIndex++;
		}
		
		/// <summary>
		/// Pops the latest mark and passes atb that mark as the start and FTokenPos minus the mark
		/// as the length. This is the text from the marked token up to, but not including, the
		/// current token: a mark at 8 with the current token at 20 gives length 12.
		/// </summary>
		internal string GetLiteralString()
		{
			// With no mark left, nothing is popped and position 1, the start of the expression, is
			// used instead.
			int LiteralTokenPos = 1;
			if (FLiteralStackIndex > 0)
			{
				FLiteralStackIndex--;
				LiteralTokenPos = FLiteralStack[FLiteralStackIndex];
			}
			return Borland.Delphi.Units.System.atb(FExpr.Expression, LiteralTokenPos, FTokenPos - LiteralTokenPos);
		}
		
		/// <summary>
		/// Records the current position and line as the start of a token; GetCol, the token text
		/// methods and MarkLiteral all read these values.
		/// </summary>
		internal void SetTokenPos()
		{
			FTokenPos = FPos;
			FTokenLinePos = FLinePos;
			FTokenLine = FLine;
		}

		/// <summary>
		/// Takes the line of the current token, so the line recorded depends on which token has
		/// been read when this is called.
		/// </summary>
		internal void MarkControlLine()
		{
			FControlLine = FTokenLine;
		}

		/// <summary>
		/// One operator per entry of EDB_FUNCTION_KEYWORDS, index for index. Synonyms such as CEIL
		/// and CEILING, or LCASE and LOWER, give the same operator.
		/// </summary>
		internal void BuildFunctionsLookupTable()
		{
			// The index here is the keyword's position, and it differs from the FFunctionsTable
			// slot: toTRIMBOTH is at 3 here, while slot 3 of FFunctionsTable holds ParseASIN.
			// Several operators appear more than once, such as toCEILING at 12 and 13 and toLENGTH
			// at 14, 15 and 45. The table needs at least 88 entries.
			FFunctionsLookupTable[0] = TEDBTokenOperator.toABORTED;
			FFunctionsLookupTable[1] = TEDBTokenOperator.toABS;
			FFunctionsLookupTable[2] = TEDBTokenOperator.toACOS;
			FFunctionsLookupTable[3] = TEDBTokenOperator.toTRIMBOTH;
			FFunctionsLookupTable[4] = TEDBTokenOperator.toASIN;
			FFunctionsLookupTable[5] = TEDBTokenOperator.toATAN;
			FFunctionsLookupTable[6] = TEDBTokenOperator.toATAN2;
			FFunctionsLookupTable[7] = TEDBTokenOperator.toAVG;
			FFunctionsLookupTable[8] = TEDBTokenOperator.toBOF;
			FFunctionsLookupTable[9] = TEDBTokenOperator.toCARDINALITY;
			FFunctionsLookupTable[10] = TEDBTokenOperator.toICASE;
			FFunctionsLookupTable[11] = TEDBTokenOperator.toCAST;
			FFunctionsLookupTable[12] = TEDBTokenOperator.toCEILING;
			FFunctionsLookupTable[13] = TEDBTokenOperator.toCEILING;
			FFunctionsLookupTable[14] = TEDBTokenOperator.toLENGTH;
			FFunctionsLookupTable[15] = TEDBTokenOperator.toLENGTH;
			FFunctionsLookupTable[16] = TEDBTokenOperator.toCOALESCE;
			FFunctionsLookupTable[17] = TEDBTokenOperator.toCOLCOUNT;
			FFunctionsLookupTable[18] = TEDBTokenOperator.toCOLNAME;
			FFunctionsLookupTable[19] = TEDBTokenOperator.toCONCAT;
			FFunctionsLookupTable[20] = TEDBTokenOperator.toCOS;
			FFunctionsLookupTable[21] = TEDBTokenOperator.toCOT;
			FFunctionsLookupTable[22] = TEDBTokenOperator.toCOUNT;
			FFunctionsLookupTable[23] = TEDBTokenOperator.toCURCOMPUTER;
			FFunctionsLookupTable[24] = TEDBTokenOperator.toCURDATABASE;
			FFunctionsLookupTable[25] = TEDBTokenOperator.toCURDATE;
			FFunctionsLookupTable[26] = TEDBTokenOperator.toCURGUID;
			FFunctionsLookupTable[27] = TEDBTokenOperator.toCURTIME;
			FFunctionsLookupTable[28] = TEDBTokenOperator.toCURTIMESTAMP;
			FFunctionsLookupTable[29] = TEDBTokenOperator.toCURUSER;
			FFunctionsLookupTable[30] = TEDBTokenOperator.toCURVERSION;
			FFunctionsLookupTable[31] = TEDBTokenOperator.toDEGREES;
			FFunctionsLookupTable[32] = TEDBTokenOperator.toEOF;
			FFunctionsLookupTable[33] = TEDBTokenOperator.toERRORCODE;
			FFunctionsLookupTable[34] = TEDBTokenOperator.toERRORMSG;
			FFunctionsLookupTable[35] = TEDBTokenOperator.toEXISTS;
			FFunctionsLookupTable[36] = TEDBTokenOperator.toEXP;
			FFunctionsLookupTable[37] = TEDBTokenOperator.toEXTRACT;
			FFunctionsLookupTable[38] = TEDBTokenOperator.toFLOOR;
			FFunctionsLookupTable[39] = TEDBTokenOperator.toIIF;
			FFunctionsLookupTable[40] = TEDBTokenOperator.toIFNULL;
			FFunctionsLookupTable[41] = TEDBTokenOperator.toINTRANS;
			FFunctionsLookupTable[42] = TEDBTokenOperator.toLASTIDENTITY;
			FFunctionsLookupTable[43] = TEDBTokenOperator.toLOWER;
			FFunctionsLookupTable[44] = TEDBTokenOperator.toLEFT;
			FFunctionsLookupTable[45] = TEDBTokenOperator.toLENGTH;
			FFunctionsLookupTable[46] = TEDBTokenOperator.toLIST;
			FFunctionsLookupTable[47] = TEDBTokenOperator.toLOG;
			FFunctionsLookupTable[48] = TEDBTokenOperator.toLOADINGUPDATES;
			FFunctionsLookupTable[49] = TEDBTokenOperator.toLOG;
			FFunctionsLookupTable[50] = TEDBTokenOperator.toLOG10;
			FFunctionsLookupTable[51] = TEDBTokenOperator.toLOWER;
			FFunctionsLookupTable[52] = TEDBTokenOperator.toTRIMLEADING;
			FFunctionsLookupTable[53] = TEDBTokenOperator.toMAX;
			FFunctionsLookupTable[54] = TEDBTokenOperator.toMIN;
			FFunctionsLookupTable[55] = TEDBTokenOperator.toNULLIF;
			FFunctionsLookupTable[56] = TEDBTokenOperator.toOCCURS;
			FFunctionsLookupTable[57] = TEDBTokenOperator.toOPERATION;
			FFunctionsLookupTable[58] = TEDBTokenOperator.toPI;
			FFunctionsLookupTable[59] = TEDBTokenOperator.toPOS;
			FFunctionsLookupTable[60] = TEDBTokenOperator.toPOS;
			FFunctionsLookupTable[61] = TEDBTokenOperator.toPOWER;
			FFunctionsLookupTable[62] = TEDBTokenOperator.toQUOTEDSTR;
			FFunctionsLookupTable[63] = TEDBTokenOperator.toRADIANS;
			FFunctionsLookupTable[64] = TEDBTokenOperator.toRAND;
			FFunctionsLookupTable[65] = TEDBTokenOperator.toREPEATSTR;
			FFunctionsLookupTable[66] = TEDBTokenOperator.toREPLACE;
			FFunctionsLookupTable[67] = TEDBTokenOperator.toRIGHT;
			FFunctionsLookupTable[68] = TEDBTokenOperator.toROUND;
			FFunctionsLookupTable[69] = TEDBTokenOperator.toROWCOUNT;
			FFunctionsLookupTable[70] = TEDBTokenOperator.toROWSAFFECTED;
			FFunctionsLookupTable[71] = TEDBTokenOperator.toTRIMTRAILING;
			FFunctionsLookupTable[72] = TEDBTokenOperator.toRUNSUM;
			FFunctionsLookupTable[73] = TEDBTokenOperator.toSENSITIVE;
			FFunctionsLookupTable[74] = TEDBTokenOperator.toSIGN;
			FFunctionsLookupTable[75] = TEDBTokenOperator.toSIN;
			FFunctionsLookupTable[76] = TEDBTokenOperator.toSQRT;
			FFunctionsLookupTable[77] = TEDBTokenOperator.toSTDDEV;
			FFunctionsLookupTable[78] = TEDBTokenOperator.toSTMTRESULT;
			FFunctionsLookupTable[79] = TEDBTokenOperator.toSUBSTRING;
			FFunctionsLookupTable[80] = TEDBTokenOperator.toSUBSTRING;
			FFunctionsLookupTable[81] = TEDBTokenOperator.toSUM;
			FFunctionsLookupTable[82] = TEDBTokenOperator.toTAN;
			FFunctionsLookupTable[83] = TEDBTokenOperator.toTRIM;
			FFunctionsLookupTable[84] = TEDBTokenOperator.toTRUNCATE;
			FFunctionsLookupTable[85] = TEDBTokenOperator.toTRUNCATE;
			FFunctionsLookupTable[86] = TEDBTokenOperator.toUPPER;
			FFunctionsLookupTable[87] = TEDBTokenOperator.toUPPER;
		}

		/// <summary>
		/// Indexed by the operator's ordinal minus toABORTED (17). Operators with no parser of
		/// their own (CASE options and results, the EXTRACT parts, SUMSQUARE, UDF) stay null.
		/// </summary>
		internal void BuildFunctionsTable()
		{
			// Slots 9, 10, 35 to 44 (after EXTRACT at 34), 84 and 91 are never assigned. The
			// highest assigned slot is 92, so the array needs at least 93 entries.
			FFunctionsTable[0] = ParseABORTED;
			FFunctionsTable[1] = ParseABS;
			FFunctionsTable[2] = ParseACOS;
			FFunctionsTable[3] = ParseASIN;
			FFunctionsTable[4] = ParseATAN;
			FFunctionsTable[5] = ParseATAN2;
			FFunctionsTable[6] = ParseAVG;
			FFunctionsTable[7] = ParseBOF;
			FFunctionsTable[8] = ParseCARDINALITY;
			FFunctionsTable[11] = ParseCAST;
			FFunctionsTable[12] = ParseCEILING;
			FFunctionsTable[13] = ParseCOALESCE;
			FFunctionsTable[14] = ParseCOLCOUNT;
			FFunctionsTable[15] = ParseCOLNAME;
			FFunctionsTable[16] = ParseCONCAT;
			FFunctionsTable[17] = ParseCOS;
			FFunctionsTable[18] = ParseCOT;
			FFunctionsTable[19] = ParseCOUNT;
			FFunctionsTable[20] = ParseCURCOMPUTER;
			FFunctionsTable[21] = ParseCURDATABASE;
			FFunctionsTable[22] = ParseCURDATE;
			FFunctionsTable[23] = ParseCURGUID;
			FFunctionsTable[24] = ParseCURTIME;
			FFunctionsTable[25] = ParseCURTIMESTAMP;
			FFunctionsTable[26] = ParseCURUSER;
			FFunctionsTable[27] = ParseCURVERSION;
			FFunctionsTable[28] = ParseDEGREES;
			FFunctionsTable[29] = ParseEOF;
			FFunctionsTable[30] = ParseERRORCODE;
			FFunctionsTable[31] = ParseERRORMSG;
			FFunctionsTable[32] = ParseEXISTS;
			FFunctionsTable[33] = ParseEXP;
			FFunctionsTable[34] = ParseEXTRACT;
			FFunctionsTable[45] = ParseFLOOR;
			FFunctionsTable[46] = ParseICASE;
			FFunctionsTable[47] = ParseIFNULL;
			FFunctionsTable[48] = ParseIIF;
			FFunctionsTable[49] = ParseINTRANS;
			FFunctionsTable[50] = ParseLASTIDENTITY;
			FFunctionsTable[51] = ParseLEFT;
			FFunctionsTable[52] = ParseLENGTH;
			FFunctionsTable[53] = ParseLIST;
			FFunctionsTable[54] = ParseLOADINGUPDATES;
			FFunctionsTable[55] = ParseLOG;
			FFunctionsTable[56] = ParseLOG10;
			FFunctionsTable[57] = ParseLOWER;
			FFunctionsTable[58] = ParseMAX;
			FFunctionsTable[59] = ParseMIN;
			FFunctionsTable[60] = ParseNULLIF;
			FFunctionsTable[61] = ParseOCCURS;
			FFunctionsTable[62] = ParseOPERATION;
			FFunctionsTable[63] = ParsePI;
			FFunctionsTable[64] = ParsePOS;
			FFunctionsTable[65] = ParsePOWER;
			FFunctionsTable[66] = ParseQUOTEDSTR;
			FFunctionsTable[67] = ParseRADIANS;
			FFunctionsTable[68] = ParseRAND;
			FFunctionsTable[69] = ParseREPEATSTR;
			FFunctionsTable[70] = ParseREPLACE;
			FFunctionsTable[71] = ParseRIGHT;
			FFunctionsTable[72] = ParseROUND;
			FFunctionsTable[73] = ParseROWCOUNT;
			FFunctionsTable[74] = ParseROWSAFFECTED;
			FFunctionsTable[75] = ParseRUNSUM;
			FFunctionsTable[76] = ParseSENSITIVE;
			FFunctionsTable[77] = ParseSIGN;
			FFunctionsTable[78] = ParseSIN;
			FFunctionsTable[79] = ParseSQRT;
			FFunctionsTable[80] = ParseSTDDEV;
			FFunctionsTable[81] = ParseSTMTRESULT;
			FFunctionsTable[82] = ParseSUBSTRING;
			FFunctionsTable[83] = ParseSUM;
			FFunctionsTable[85] = ParseTAN;
			FFunctionsTable[86] = ParseTRIM;
			FFunctionsTable[87] = ParseTRIMBOTH;
			FFunctionsTable[88] = ParseTRIMLEADING;
			FFunctionsTable[89] = ParseTRIMTRAILING;
			FFunctionsTable[90] = ParseTRUNCATE;
			FFunctionsTable[92] = ParseUPPER;
		}

		/// <summary>
		/// One operator per entry of EDB_STATEMENT_KEYWORDS. TABLE starts a query like SELECT, and
		/// SET leads to the SET ... STORE statements.
		/// </summary>
		internal void BuildStatementsLookupTable()
		{
			// As in the function tables, this index is the keyword's position and differs from the
			// FStatementsTable slot: toCREATE is at 4 here, but ParseCREATE is in slot 5. Indexes
			// 26 and 28 both give toSELECT, and the table needs at least 32 entries.
			FStatementsLookupTable[0] = TEDBTokenOperator.toALTER;
			FStatementsLookupTable[1] = TEDBTokenOperator.toBACKUPDB;
			FStatementsLookupTable[2] = TEDBTokenOperator.toCOMPAREDB;
			FStatementsLookupTable[3] = TEDBTokenOperator.toCOPYFILE;
			FStatementsLookupTable[4] = TEDBTokenOperator.toCREATE;
			FStatementsLookupTable[5] = TEDBTokenOperator.toDELETE;
			FStatementsLookupTable[6] = TEDBTokenOperator.toDISABLE;
			FStatementsLookupTable[7] = TEDBTokenOperator.toDISCONNECTSESSION;
			FStatementsLookupTable[8] = TEDBTokenOperator.toDROP;
			FStatementsLookupTable[9] = TEDBTokenOperator.toEMPTYTABLE;
			FStatementsLookupTable[10] = TEDBTokenOperator.toENABLE;
			FStatementsLookupTable[11] = TEDBTokenOperator.toEXPORTTABLE;
			FStatementsLookupTable[12] = TEDBTokenOperator.toGRANT;
			FStatementsLookupTable[13] = TEDBTokenOperator.toIMPORTTABLE;
			FStatementsLookupTable[14] = TEDBTokenOperator.toINSERT;
			FStatementsLookupTable[15] = TEDBTokenOperator.toLOADDBUPDATES;
			FStatementsLookupTable[16] = TEDBTokenOperator.toMIGRATEDB;
			FStatementsLookupTable[17] = TEDBTokenOperator.toOPTIMIZETABLE;
			FStatementsLookupTable[18] = TEDBTokenOperator.toPUBLISH;
			FStatementsLookupTable[19] = TEDBTokenOperator.toREMOVESESSION;
			FStatementsLookupTable[20] = TEDBTokenOperator.toRENAME;
			FStatementsLookupTable[21] = TEDBTokenOperator.toREPAIRTABLE;
			FStatementsLookupTable[22] = TEDBTokenOperator.toRESET;
			FStatementsLookupTable[23] = TEDBTokenOperator.toRESTOREDB;
			FStatementsLookupTable[24] = TEDBTokenOperator.toREVOKE;
			FStatementsLookupTable[25] = TEDBTokenOperator.toSAVEDBUPDATES;
			FStatementsLookupTable[26] = TEDBTokenOperator.toSELECT;
			FStatementsLookupTable[27] = TEDBTokenOperator.toSETDYN;
			FStatementsLookupTable[28] = TEDBTokenOperator.toSELECT;
			FStatementsLookupTable[29] = TEDBTokenOperator.toUNPUBLISH;
			FStatementsLookupTable[30] = TEDBTokenOperator.toUPDATE;
			FStatementsLookupTable[31] = TEDBTokenOperator.toVERIFYTABLE;
		}

		/// <summary>
		/// Indexed by the operator's ordinal minus toALTER (207). Operators that only come out of
		/// another statement's parser (GRANT ROLES, RENAME FILE, SET BACKUPS STORE...) stay null.
		/// </summary>
		internal void BuildStatementsTable()
		{
			// Slots 2, 7, 14, 16, 17, 19, 27, 32, 33, 37 and 40 are never assigned. The highest
			// assigned slot is 41, so the array needs at least 42 entries.
			FStatementsTable[0] = ParseALTER;
			FStatementsTable[1] = ParseBACKUPDB;
			FStatementsTable[3] = ParseCOMPAREDB;
			FStatementsTable[4] = ParseCOPYFILE;
			FStatementsTable[5] = ParseCREATE;
			FStatementsTable[6] = ParseDELETE;
			FStatementsTable[8] = ParseDISABLE;
			FStatementsTable[9] = ParseDISCONNECTSESSION;
			FStatementsTable[10] = ParseDROP;
			FStatementsTable[11] = ParseEMPTYTABLE;
			FStatementsTable[12] = ParseENABLE;
			FStatementsTable[13] = ParseEXPORTTABLE;
			FStatementsTable[15] = ParseGRANT;
			FStatementsTable[18] = ParseIMPORTTABLE;
			FStatementsTable[20] = ParseINSERT;
			FStatementsTable[21] = ParseLOADDBUPDATES;
			FStatementsTable[22] = ParseMIGRATEDB;
			FStatementsTable[23] = ParseOPTIMIZETABLE;
			FStatementsTable[24] = ParsePUBLISH;
			FStatementsTable[25] = ParseREMOVESESSION;
			FStatementsTable[26] = ParseRENAME;
			FStatementsTable[28] = ParseREPAIRTABLE;
			FStatementsTable[29] = ParseRESET;
			FStatementsTable[30] = ParseRESTOREDB;
			FStatementsTable[31] = ParseREVOKE;
			FStatementsTable[34] = ParseSAVEDBUPDATES;
			FStatementsTable[35] = ParseSELECT;
			FStatementsTable[36] = ParseSETDYN;
			FStatementsTable[38] = ParseUNPUBLISH;
			FStatementsTable[39] = ParseUPDATE;
			FStatementsTable[41] = ParseVERIFYTABLE;
		}

		/// <summary>
		/// One operator per entry of EDB_CONTROL_KEYWORDS. DELETE, INSERT and UPDATE are the
		/// cursor forms here, and LOG is LOG EVENT.
		/// </summary>
		internal void BuildControlsLookupTable()
		{
			// Indexes run from 0 to 27. From FETCH on they no longer match the FControlsTable
			// slots: toFETCH is at 8 here, but ParseFETCH is in slot 9.
			FControlsLookupTable[0] = TEDBTokenOperator.toABORT;
			FControlsLookupTable[1] = TEDBTokenOperator.toCALL;
			FControlsLookupTable[2] = TEDBTokenOperator.toCASE;
			FControlsLookupTable[3] = TEDBTokenOperator.toCLOSE;
			FControlsLookupTable[4] = TEDBTokenOperator.toCOMMIT;
			FControlsLookupTable[5] = TEDBTokenOperator.toDECLARE;
			FControlsLookupTable[6] = TEDBTokenOperator.toDELETECURSOR;
			FControlsLookupTable[7] = TEDBTokenOperator.toEXECUTE;
			FControlsLookupTable[8] = TEDBTokenOperator.toFETCH;
			FControlsLookupTable[9] = TEDBTokenOperator.toIF;
			FControlsLookupTable[10] = TEDBTokenOperator.toINSERTCURSOR;
			FControlsLookupTable[11] = TEDBTokenOperator.toITERATE;
			FControlsLookupTable[12] = TEDBTokenOperator.toLEAVE;
			FControlsLookupTable[13] = TEDBTokenOperator.toLOGEVENT;
			FControlsLookupTable[14] = TEDBTokenOperator.toLOOP;
			FControlsLookupTable[15] = TEDBTokenOperator.toOPEN;
			FControlsLookupTable[16] = TEDBTokenOperator.toPREPARE;
			FControlsLookupTable[17] = TEDBTokenOperator.toRAISE;
			FControlsLookupTable[18] = TEDBTokenOperator.toREFRESH;
			FControlsLookupTable[19] = TEDBTokenOperator.toREPEAT;
			FControlsLookupTable[20] = TEDBTokenOperator.toRETRY;
			FControlsLookupTable[21] = TEDBTokenOperator.toROLLBACK;
			FControlsLookupTable[22] = TEDBTokenOperator.toSET;
			FControlsLookupTable[23] = TEDBTokenOperator.toSTARTTRANS;
			FControlsLookupTable[24] = TEDBTokenOperator.toUNPREPARE;
			FControlsLookupTable[25] = TEDBTokenOperator.toUPDATECURSOR;
			FControlsLookupTable[26] = TEDBTokenOperator.toUSEDB;
			FControlsLookupTable[27] = TEDBTokenOperator.toWHILE;
		}

		/// <summary>
		/// Indexed by the operator's ordinal minus toABORT (173). RETURN, EXECUTE IMMEDIATE and the
		/// SET forms are parsed inside other controls and stay null.
		/// </summary>
		internal void BuildControlsTable()
		{
			// Slots 8, 10, 23 and 26 to 28 are never assigned. The highest assigned slot is 33, so
			// the array needs at least 34 entries.
			FControlsTable[0] = ParseABORT;
			FControlsTable[1] = ParseCALL;
			FControlsTable[2] = ParseCASE;
			FControlsTable[3] = ParseCLOSE;
			FControlsTable[4] = ParseCOMMIT;
			FControlsTable[5] = ParseDECLARE;
			FControlsTable[6] = ParseDELETECURSOR;
			FControlsTable[7] = ParseEXECUTE;
			FControlsTable[9] = ParseFETCH;
			FControlsTable[11] = ParseIF;
			FControlsTable[12] = ParseINSERTCURSOR;
			FControlsTable[13] = ParseITERATE;
			FControlsTable[14] = ParseLEAVE;
			FControlsTable[15] = ParseLOGEVENT;
			FControlsTable[16] = ParseLOOP;
			FControlsTable[17] = ParseOPEN;
			FControlsTable[18] = ParsePREPARE;
			FControlsTable[19] = ParseRAISE;
			FControlsTable[20] = ParseREFRESH;
			FControlsTable[21] = ParseREPEAT;
			FControlsTable[22] = ParseRETRY;
			FControlsTable[24] = ParseROLLBACK;
			FControlsTable[25] = ParseSET;
			FControlsTable[29] = ParseSTARTTRANS;
			FControlsTable[30] = ParseUNPREPARE;
			FControlsTable[31] = ParseUPDATECURSOR;
			FControlsTable[32] = ParseUSEDB;
			FControlsTable[33] = ParseWHILE;
		}
	}
}
