using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;


namespace Evberel.TelriTia.Data.Engine
{
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbexpr")]
public partial class TEDBExprValidater: Object 
	{
		/// <summary>
		/// The checks below fill the three dispatch tables by position, so the position of each
		/// entry must match the code used to look it up. Each table array must already be allocated
		/// and large enough before its Build method runs.
		/// </summary>
		internal TEDBCompiledExpr FLastExpr;
		internal TEDBCompiledExpr FExpr;
		internal bool FStandardNullBehavior;
		internal int FRequiredDataType;
		internal int FRequiredSubType;
		internal bool FTransformBooleans;
		internal TEDBTokenOperator FParamOperator;
		internal int FParamNum;
		/// <summary>
		/// Positions not assigned here, such as 20 to 27, 30, 31, 34 and 62, are left at their
		/// default null. A lookup at those positions finds no validator.
		/// </summary>
		internal void BuildFunctionsTable()
		{
			this.FFunctionsTable[0] = this.ValidateABORTED;
			this.FFunctionsTable[1] = this.ValidateABS;
			this.FFunctionsTable[2] = this.ValidateACOS;
			this.FFunctionsTable[3] = this.ValidateASIN;
			this.FFunctionsTable[4] = this.ValidateATAN;
			this.FFunctionsTable[5] = this.ValidateATAN2;
			this.FFunctionsTable[6] = this.ValidateAVG;
			this.FFunctionsTable[7] = this.ValidateBOF;
			this.FFunctionsTable[8] = this.ValidateCARDINALITY;
			this.FFunctionsTable[9] = this.ValidateCASEOPTION;
			this.FFunctionsTable[10] = this.ValidateCASERESULT;
			this.FFunctionsTable[11] = this.ValidateCAST;
			this.FFunctionsTable[12] = this.ValidateCEILING;
			this.FFunctionsTable[13] = this.ValidateCOALESCE;
			// Positions 14 and 15 are assigned out of order. Only the position matters, not the
			// order of the statements.
			this.FFunctionsTable[15] = this.ValidateCOLNAME;
			this.FFunctionsTable[14] = this.ValidateCOLCOUNT;
			this.FFunctionsTable[16] = this.ValidateCONCAT;
			this.FFunctionsTable[17] = this.ValidateCOS;
			this.FFunctionsTable[18] = this.ValidateCOT;
			this.FFunctionsTable[19] = this.ValidateCOUNT;
			this.FFunctionsTable[28] = this.ValidateDEGREES;
			this.FFunctionsTable[29] = this.ValidateEOF;
			this.FFunctionsTable[32] = this.ValidateEXISTS;
			this.FFunctionsTable[33] = this.ValidateEXP;
			this.FFunctionsTable[35] = this.ValidateEXTRACTDAY;
			this.FFunctionsTable[36] = this.ValidateEXTRACTDAYOFWEEK;
			this.FFunctionsTable[37] = this.ValidateEXTRACTDAYOFYEAR;
			this.FFunctionsTable[38] = this.ValidateEXTRACTHOUR;
			this.FFunctionsTable[39] = this.ValidateEXTRACTMINUTE;
			this.FFunctionsTable[40] = this.ValidateEXTRACTMONTH;
			this.FFunctionsTable[41] = this.ValidateEXTRACTMSECOND;
			this.FFunctionsTable[42] = this.ValidateEXTRACTSECOND;
			this.FFunctionsTable[43] = this.ValidateEXTRACTWEEK;
			this.FFunctionsTable[44] = this.ValidateEXTRACTYEAR;
			this.FFunctionsTable[45] = this.ValidateFLOOR;
			this.FFunctionsTable[46] = this.ValidateICASE;
			this.FFunctionsTable[47] = this.ValidateIFNULL;
			this.FFunctionsTable[48] = this.ValidateIIF;
			this.FFunctionsTable[49] = this.ValidateINTRANS;
			this.FFunctionsTable[50] = this.ValidateLASTIDENTITY;
			this.FFunctionsTable[51] = this.ValidateLEFT;
			this.FFunctionsTable[52] = this.ValidateLENGTH;
			this.FFunctionsTable[53] = this.ValidateLIST;
			this.FFunctionsTable[54] = this.ValidateLOADINGUPDATES;
			this.FFunctionsTable[55] = this.ValidateLOG;
			this.FFunctionsTable[56] = this.ValidateLOG10;
			this.FFunctionsTable[57] = this.ValidateLOWER;
			this.FFunctionsTable[58] = this.ValidateMAX;
			this.FFunctionsTable[59] = this.ValidateMIN;
			this.FFunctionsTable[60] = this.ValidateNULLIF;
			this.FFunctionsTable[61] = this.ValidateOCCURS;
			this.FFunctionsTable[63] = this.ValidatePI;
			this.FFunctionsTable[64] = this.ValidatePOS;
			this.FFunctionsTable[65] = this.ValidatePOWER;
			this.FFunctionsTable[66] = this.ValidateQUOTEDSTR;
			this.FFunctionsTable[67] = this.ValidateRADIANS;
			this.FFunctionsTable[68] = this.ValidateRAND;
			this.FFunctionsTable[69] = this.ValidateREPEATSTR;
			this.FFunctionsTable[70] = this.ValidateREPLACE;
			this.FFunctionsTable[71] = this.ValidateRIGHT;
			this.FFunctionsTable[72] = this.ValidateROUND;
			this.FFunctionsTable[73] = this.ValidateROWCOUNT;
			this.FFunctionsTable[74] = this.ValidateROWSAFFECTED;
			this.FFunctionsTable[75] = this.ValidateRUNSUM;
			this.FFunctionsTable[76] = this.ValidateSENSITIVE;
			this.FFunctionsTable[77] = this.ValidateSIGN;
			this.FFunctionsTable[78] = this.ValidateSIN;
			this.FFunctionsTable[79] = this.ValidateSQRT;
			this.FFunctionsTable[80] = this.ValidateSTDDEV;
			this.FFunctionsTable[81] = this.ValidateSTMTRESULT;
			this.FFunctionsTable[82] = this.ValidateSUBSTRING;
			this.FFunctionsTable[83] = this.ValidateSUM;
			this.FFunctionsTable[84] = this.ValidateSUMSQUARE;
			this.FFunctionsTable[85] = this.ValidateTAN;
			// Four adjacent positions, 86 to 89, share the TRIM validator. Changing ValidateTRIM
			// changes all four.
			this.FFunctionsTable[86] = this.ValidateTRIM;
			this.FFunctionsTable[87] = this.ValidateTRIM;
			this.FFunctionsTable[88] = this.ValidateTRIM;
			this.FFunctionsTable[89] = this.ValidateTRIM;
			this.FFunctionsTable[90] = this.ValidateTRUNCATE;
			this.FFunctionsTable[91] = this.ValidateUDF;
			this.FFunctionsTable[92] = this.ValidateUPPER;
		}

		internal void BuildStatementsTable()
		{
			// Positions 0 and 5 share ValidateCREATEALTER, 9 and 25 share ValidateSESSION, and 13
			// and 18 share ValidateIMPORTEXPORTTABLE. Any other position not assigned here stays
			// null.
			this.FStatementsTable[0] = this.ValidateCREATEALTER;
			this.FStatementsTable[1] = this.ValidateBACKUPDB;
			this.FStatementsTable[3] = this.ValidateCOMPAREDB;
			this.FStatementsTable[5] = this.ValidateCREATEALTER;
			this.FStatementsTable[6] = this.ValidateDELETE;
			this.FStatementsTable[9] = this.ValidateSESSION;
			this.FStatementsTable[13] = this.ValidateIMPORTEXPORTTABLE;
			this.FStatementsTable[18] = this.ValidateIMPORTEXPORTTABLE;
			this.FStatementsTable[20] = this.ValidateINSERT;
			this.FStatementsTable[22] = this.ValidateMIGRATEDB;
			this.FStatementsTable[25] = this.ValidateSESSION;
			this.FStatementsTable[29] = this.ValidateRESET;
			this.FStatementsTable[34] = this.ValidateSAVEDBUPDATES;
			this.FStatementsTable[39] = this.ValidateUPDATE;
		}

		internal void BuildControlsTable()
		{
			// Position 0 and positions 4, 5, 10 and 24 get no control validator and stay null.
			this.FControlsTable[1] = this.ValidateCALL;
			this.FControlsTable[2] = this.ValidateCASE;
			this.FControlsTable[3] = this.ValidateCLOSE;
			this.FControlsTable[6] = this.ValidateDELETECURSOR;
			this.FControlsTable[7] = this.ValidateEXECUTE;
			this.FControlsTable[8] = this.ValidateEXECUTEIMMEDIATE;
			this.FControlsTable[9] = this.ValidateFETCH;
			this.FControlsTable[11] = this.ValidateIF;
			this.FControlsTable[12] = this.ValidateINSERTCURSOR;
			this.FControlsTable[13] = this.ValidateITERATE;
			this.FControlsTable[14] = this.ValidateLEAVE;
			this.FControlsTable[15] = this.ValidateLOGEVENT;
			this.FControlsTable[16] = this.ValidateLOOP;
			this.FControlsTable[17] = this.ValidateOPEN;
			this.FControlsTable[18] = this.ValidatePREPARE;
			this.FControlsTable[19] = this.ValidateRAISE;
			this.FControlsTable[20] = this.ValidateREFRESH;
			this.FControlsTable[21] = this.ValidateREPEAT;
			this.FControlsTable[22] = this.ValidateRETRY;
			this.FControlsTable[23] = this.ValidateRETURN;
			this.FControlsTable[25] = this.ValidateSET;
			this.FControlsTable[26] = this.ValidateSETLOGMSG;
			this.FControlsTable[27] = this.ValidateSETPROGRESS;
			this.FControlsTable[28] = this.ValidateSETSTATUSMSG;
			this.FControlsTable[29] = this.ValidateSTARTTRANS;
			this.FControlsTable[30] = this.ValidateUNPREPARE;
			this.FControlsTable[31] = this.ValidateUPDATECURSOR;
			this.FControlsTable[32] = this.ValidateUSEDB;
			this.FControlsTable[33] = this.ValidateWHILE;
		}


		/// <summary>
		/// Joins literals with ", ". The first literal gets no separator, so an empty builder means
		/// nothing has been added yet.
		/// </summary>
		internal void AddLiteral(StringBuilder ExistingLiteral, [In] string NewLiteral)
		{
			if ((ExistingLiteral.Length > 0))
			{
				ExistingLiteral.Append(',');
				ExistingLiteral.Append(' ');
			}
			ExistingLiteral.Append(NewLiteral);
		}

		/// <summary>
		/// Builds text such as "Char, GUID or VarChar expression" from the data-type flags and
		/// subtype flags. Subtype flags only matter under the data types that test them (1, 2, 3,
		/// 13, 14). The same subtype value gives different words under different data types; for
		/// example, 130 reads "Char" under type 1 and "Byte" under type 2. If nothing matches, the
		/// result is " expression" with a leading space.
		/// </summary>
		internal string GetTypeLiterals(byte[] ExpectedDataTypes, byte[] ExpectedSubTypes)
		{
			string result = default(string);
			StringBuilder Text = default(StringBuilder);
			int i = 0;
			int OrPos = 0;
			Text = new System.Text.StringBuilder();
			try
			{
				i = 0;
				// Every match increments i. The "or" step below relies on i being the exact number
				// of literals added.
				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 0, 32))
				{
					this.AddLiteral(Text, "NULL");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 1, 32))
				{
					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 130, 32))
					{
						this.AddLiteral(Text, "Char");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 140, 32))
					{
						this.AddLiteral(Text, "GUID");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 0, 32))
					{
						this.AddLiteral(Text, "VarChar");
						i++;
					}
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 2, 32))
				{
					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 130, 32))
					{
						this.AddLiteral(Text, "Byte");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 140, 32))
					{
						this.AddLiteral(Text, "GUID");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 0, 32))
					{
						this.AddLiteral(Text, "VarByte");
						i++;
					}
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 3, 32))
				{
					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 150, 32))
					{
						this.AddLiteral(Text, "CLOB");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 0, 32))
					{
						this.AddLiteral(Text, "BLOB");
						i++;
					}
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 4, 32))
				{
					this.AddLiteral(Text, "Boolean");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 5, 32))
				{
					this.AddLiteral(Text, "SmallInt");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 6, 32))
				{
					this.AddLiteral(Text, "Integer");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 7, 32))
				{
					this.AddLiteral(Text, "BigInt");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 8, 32))
				{
					this.AddLiteral(Text, "Float");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 9, 32))
				{
					this.AddLiteral(Text, "Decimal");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 10, 32))
				{
					this.AddLiteral(Text, "Date");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 11, 32))
				{
					this.AddLiteral(Text, "Time");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 12, 32))
				{
					this.AddLiteral(Text, "Timestamp");
					i++;
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 13, 32))
				{
					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 4, 32))
					{
						this.AddLiteral(Text, "Interval Year");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 6, 32))
					{
						this.AddLiteral(Text, "Interval Year To Month");
						i++;
					}
				}

				if (Borland.Delphi.Units.System.arw(ExpectedDataTypes, 14, 32))
				{
					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 128, 32))
					{
						this.AddLiteral(Text, "Interval Day");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 192, 32))
					{
						this.AddLiteral(Text, "Interval Day To Hour");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 224, 32))
					{
						this.AddLiteral(Text, "Interval Day To Minute");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 240, 32))
					{
						this.AddLiteral(Text, "Interval Day To Second");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 248, 32))
					{
						this.AddLiteral(Text, "Interval Day To MSecond");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 64, 32))
					{
						this.AddLiteral(Text, "Interval Hour");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 96, 32))
					{
						this.AddLiteral(Text, "Interval Hour To Minute");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 112, 32))
					{
						this.AddLiteral(Text, "Interval Hour To Second");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 120, 32))
					{
						this.AddLiteral(Text, "Interval Hour To MSecond");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 32, 32))
					{
						this.AddLiteral(Text, "Interval Minute");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 48, 32))
					{
						this.AddLiteral(Text, "Interval Minute To Second");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 56, 32))
					{
						this.AddLiteral(Text, "Interval Minute To MSecond");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 16, 32))
					{
						this.AddLiteral(Text, "Interval Second");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 24, 32))
					{
						this.AddLiteral(Text, "Interval Second To MSecond");
						i++;
					}

					if (Borland.Delphi.Units.System.arw(ExpectedSubTypes, 8, 32))
					{
						this.AddLiteral(Text, "Interval MSecond");
						i++;
					}
				}


				// Worked example with three literals. "Char, GUID, VarChar" has its last comma at
				// position 11. Length 11 keeps that comma, and the text after ", " is appended
				// back, giving "Char, GUID, or VarChar expression". With two literals, "Char,
				// GUID" is cut to "Char" and gives "Char or GUID expression".
				result = Text.ToString();
				OrPos = edbstring.RPos(",", result);
				// With one literal there is no comma, so the text is left as it is. The second
				// test protects the cut from a missing comma.
				if (((i > 1) && (OrPos > 0)))
				{
					if ((i > 2))
					{
						Text.Length = OrPos;
					}
					else
					{
						// With exactly two literals, the comma is dropped by cutting one character
						// shorter.
						Text.Length = (OrPos - 1);
					}
					Text.Append(' ');
					Text.Append("or");
					Text.Append(' ');
					// OrPos + 2 skips the comma and the space that AddLiteral inserted. The
					// remainder is read from the text saved before the cut, not from the shortened
					// builder.
					Text.Append(Borland.Delphi.Units.System.atb(result, (OrPos + 2), (edbstring.StringLength(result))));
				}
				Text.Append(' ');
				Text.Append("expression");
				result = Text.ToString();
			}
			finally
			{
				// The builder is released even if an append throws. Its contents were copied into
				// result before this point.
				object TextObject = Text;
				edbcommon.FreeAndNil(ref TextObject);
				Text = TextObject as StringBuilder;
			}
			return result;
		}

		/// <summary>
		/// This is the token-kind counterpart of GetTypeLiterals. Here OrPos counts the literals
		/// added, and i is later reused as the comma position. A null or empty array skips the loop
		/// and yields " expression".
		/// </summary>
		internal string GetTokenTypeLiterals([In] params TEDBTokenType[] ExpectedTokenTypes)
		{
			string result = default(string);
			StringBuilder Text = default(StringBuilder);
			int i = 0;
			int OrPos = 0;
			Text = new System.Text.StringBuilder();
			try
			{
				OrPos = 0;
				int FirstIndex = 0;
				int LastIndex = (ExpectedTokenTypes != null ? ExpectedTokenTypes.Length : 0) - 1;
				i = FirstIndex;
				// The guard is needed because the do/while body runs at least once. Without it, an
				// empty array would be indexed at 0.
				if (i <= LastIndex)
					do
					{
						// Token types not listed in this switch add no text and are not counted.
						// Three kinds all produce "column name", so the same words can appear
						// twice in one message.
						switch (ExpectedTokenTypes[i])
						{
							case TEDBTokenType.ttUNARY: 
								this.AddLiteral(Text, "unary operator");
								OrPos++;
								break;

							case TEDBTokenType.ttBINARY: 
								this.AddLiteral(Text, "binary operator");
								OrPos++;
								break;

							case TEDBTokenType.ttEXTBINARY: 
								this.AddLiteral(Text, "extended binary operator");
								OrPos++;
								break;

							case TEDBTokenType.ttROWVALUE: 
								this.AddLiteral(Text, "row value");
								OrPos++;
								break;

							case TEDBTokenType.ttFUNCREF: 
								this.AddLiteral(Text, "function name");
								OrPos++;
								break;

							case TEDBTokenType.ttTABLEREF: 
								this.AddLiteral(Text, "table name");
								OrPos++;
								break;

							case TEDBTokenType.ttCOLUMNREF: 
								this.AddLiteral(Text, "column name");
								OrPos++;
								break;

							case TEDBTokenType.ttLINKEDCOLUMNREF: 
								this.AddLiteral(Text, "column name");
								OrPos++;
								break;

							case TEDBTokenType.ttSTATEMENTREF: 
								this.AddLiteral(Text, "statement name");
								OrPos++;
								break;

							case TEDBTokenType.ttCURSORREF: 
								this.AddLiteral(Text, "cursor name");
								OrPos++;
								break;

							case TEDBTokenType.ttROWCOLUMNREF: 
								this.AddLiteral(Text, "column name");
								OrPos++;
								break;

							case TEDBTokenType.ttPARAMREF: 
								this.AddLiteral(Text, "parameter name");
								OrPos++;
								break;

							case TEDBTokenType.ttARRAYREF: 
								this.AddLiteral(Text, "array variable name");
								OrPos++;
								break;

							case TEDBTokenType.ttARRAYELEMENTREF: 
								this.AddLiteral(Text, "array variable element name");
								OrPos++;
								break;

							case TEDBTokenType.ttVARIABLEREF: 
								this.AddLiteral(Text, "variable name");
								OrPos++;
								break;

							case TEDBTokenType.ttCONST: 
								this.AddLiteral(Text, "constant value");
								OrPos++;
								break;

							case TEDBTokenType.ttQUERY: 
								this.AddLiteral(Text, "query");
								OrPos++;
								break;
						}
					} while (i++ != LastIndex);
				result = Text.ToString();
				i = edbstring.RPos(",", result);
				// This uses the same "or" placement as GetTypeLiterals. Three or more literals
				// keep the last comma ("a, b, or c"); exactly two drop it ("a or b").
				if (((OrPos > 1) && (i > 0)))
				{
					if ((OrPos > 2))
					{
						Text.Length = i;
					}
					else
					{
						Text.Length = (i - 1);
					}
					Text.Append(' ');
					Text.Append("or");
					Text.Append(' ');
					Text.Append(Borland.Delphi.Units.System.atb(result, (i + 2), (edbstring.StringLength(result))));
				}
				Text.Append(' ');
				Text.Append("expression");
				result = Text.ToString();
			}
			finally
			{
				object TextObject = Text;
				edbcommon.FreeAndNil(ref TextObject);
				Text = TextObject as StringBuilder;
			}
			return result;
		}

		/// <summary>
		/// Gives the result type of a unary operator. NOT always gives 4, which GetTypeLiterals
		/// labels "Boolean". NEGATE keeps the operand's type unchanged. Any other operator gives 0,
		/// which GetTypeLiterals labels "NULL".
		/// </summary>
		internal int GetUnaryResultDataType(TEDBTokenOperator Operator, int LeftDataType)
		{
			int result = default(int);
			result = 0;
			switch (Operator)
			{
				case TEDBTokenOperator.toNOT: 
					result = 4;
					break;

				case TEDBTokenOperator.toNEGATE: 
					result = LeftDataType;
					break;
			}
			return result;
		}



	}
}
