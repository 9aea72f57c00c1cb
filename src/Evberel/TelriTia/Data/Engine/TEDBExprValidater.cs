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

		//---------------------------------------------------------------------------
		// Type sets for CheckTypes: one bit per data type or subtype, 256 bits each.
		//---------------------------------------------------------------------------
		private static byte[] TypeSet(params int[] Values)
		{
			byte[] Result = new byte[32];
			for (int i = 0; i < Values.Length; i++)
				Result[Values[i] >> 3] |= (byte)(1 << (Values[i] & 7));
			return Result;
		}

		private static readonly byte[] NoSubTypes = TypeSet(0);
		private static readonly byte[] CharSubTypes = TypeSet(0, 130, 140);
		private static readonly byte[] LOBSubTypes = TypeSet(0, 130, 140, 150);
		private static readonly byte[] YearMonthSubTypes = TypeSet(0, 2, 4, 6);
		private static readonly byte[] DayTimeSubTypes = TypeSet(0, 8, 16, 24, 32, 48, 56, 64, 96, 112, 120, 128, 192, 224, 240, 248);
		private static readonly byte[] IntervalSubTypes = TypeSet(0, 2, 4, 6, 8, 16, 24, 32, 48, 56, 64, 96, 112, 120, 128, 192, 224, 240, 248);
		private static readonly byte[] AllSubTypes = AllTypeBits();

		// The NULL type (0) is in every set, so an untyped NULL passes any type check.
		private static readonly byte[] StringDataTypes = TypeSet(0, 1);
		private static readonly byte[] StringBlobDataTypes = TypeSet(0, 1, 3);
		private static readonly byte[] BytesDataTypes = TypeSet(0, 2, 3);
		private static readonly byte[] BooleanDataTypes = TypeSet(0, 4);
		private static readonly byte[] IntegerDataTypes = TypeSet(0, 5, 6, 7);
		private static readonly byte[] NumericDataTypes = TypeSet(0, 5, 6, 7, 8, 9);
		private static readonly byte[] NumericIntervalDataTypes = TypeSet(0, 5, 6, 7, 8, 9, 13, 14);
		private static readonly byte[] NumericDateTimeIntervalDataTypes = TypeSet(0, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
		private static readonly byte[] DateDataTypes = TypeSet(0, 10);
		private static readonly byte[] TimeDataTypes = TypeSet(0, 11);
		private static readonly byte[] DateTimeDataTypes = TypeSet(0, 10, 11, 12);
		private static readonly byte[] YearMonthDataTypes = TypeSet(0, 13);
		private static readonly byte[] DayTimeDataTypes = TypeSet(0, 14);
		private static readonly byte[] AllDataTypes = TypeSet(0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);

		private static byte[] AllTypeBits()
		{
			byte[] Result = new byte[32];
			for (int i = 0; i < Result.Length; i++)
				Result[i] = 0xFF;
			return Result;
		}

		internal void CheckStringTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, StringDataTypes, CharSubTypes);
		}

		/// <summary>
		/// Strings, CLOBs and BLOBs.
		/// </summary>
		internal void CheckStringBlobTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, StringBlobDataTypes, LOBSubTypes);
		}

		internal void CheckBooleanTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, BooleanDataTypes, NoSubTypes);
		}

		/// <summary>
		/// SMALLINT, INTEGER and BIGINT.
		/// </summary>
		internal void CheckIntegerTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, IntegerDataTypes, NoSubTypes);
		}

		/// <summary>
		/// The integers, FLOAT and DECIMAL.
		/// </summary>
		internal void CheckNumericTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, NumericDataTypes, NoSubTypes);
		}

		internal void CheckNumericIntervalTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, NumericIntervalDataTypes, IntervalSubTypes);
		}

		internal void CheckNumericDateTimeIntervalTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, NumericDateTimeIntervalDataTypes, IntervalSubTypes);
		}

		internal void CheckDateTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, DateDataTypes, NoSubTypes);
		}

		internal void CheckTimeTypes(TEDBExprToken Token)
		{
			CheckTypes(Token, TimeDataTypes, NoSubTypes);
		}

		/// <summary>
		/// The types that may be given where a value of TargetDataType is expected, as in an
		/// assignment, a parameter or a UNION column: strings take strings and CLOBs, the numeric
		/// types take each other, dates and times take timestamps, and so on.
		/// </summary>
		internal void GetArgumentTypes(int TargetDataType, int TargetSubType, out byte[] DataTypes, out byte[] SubTypes)
		{
			switch (TargetDataType)
			{
				case dtSTRING:
					DataTypes = StringBlobDataTypes;
					SubTypes = LOBSubTypes;
					break;
				case dtBYTES:
					DataTypes = BytesDataTypes;
					SubTypes = LOBSubTypes;
					break;
				case dtLOB:
					if (TargetSubType == stTEXT)
						DataTypes = StringBlobDataTypes;
					else
						DataTypes = BytesDataTypes;
					SubTypes = LOBSubTypes;
					break;
				case dtBOOLEAN:
					DataTypes = BooleanDataTypes;
					SubTypes = NoSubTypes;
					break;
				case dtSMALLINT:
				case dtINTEGER:
				case dtBIGINT:
				case dtFLOAT:
				case dtDECIMAL:
					DataTypes = NumericDataTypes;
					SubTypes = NoSubTypes;
					break;
				case dtDATE:
					DataTypes = TypeSet(0, 10, 12);
					SubTypes = NoSubTypes;
					break;
				case dtTIME:
					DataTypes = TypeSet(0, 11, 12);
					SubTypes = NoSubTypes;
					break;
				case dtTIMESTAMP:
					DataTypes = TypeSet(0, 10, 12);
					SubTypes = NoSubTypes;
					break;
				case dtYEARMONTHINTERVAL:
					DataTypes = YearMonthDataTypes;
					SubTypes = YearMonthSubTypes;
					break;
				case dtDAYTIMEINTERVAL:
					DataTypes = DayTimeDataTypes;
					SubTypes = DayTimeSubTypes;
					break;
				default:
					DataTypes = AllDataTypes;
					SubTypes = AllSubTypes;
					break;
			}
		}

		/// <summary>
		/// Checks that Token can be given where TargetToken's type is expected. Row values are
		/// compared member by member, and an untyped dynamic parameter takes the target's type.
		/// </summary>
		internal void CheckArgumentTypes(TEDBExprToken Token, TEDBExprToken TargetToken)
		{
			byte[] DataTypes;
			byte[] SubTypes;
			if (!CheckArgumentRowValueTypes(Token, TargetToken))
			{
				CheckArgumentParamTypes(Token, TargetToken);
				GetArgumentTypes(TargetToken.DataType, TargetToken.SubType, out DataTypes, out SubTypes);
				CheckTypes(Token, DataTypes, SubTypes);
			}
		}

		/// <summary>
		/// CAST accepts any source when the target or the source is character data, since the
		/// conversion then goes through text. Otherwise the source must be of a related type:
		/// numbers and booleans between each other, dates and times between each other, and an
		/// interval from a number or the same kind of interval.
		/// </summary>
		internal void CheckCastTypes(TEDBExprToken Token, TEDBExprToken TargetToken)
		{
			byte[] DataTypes;
			byte[] SubTypes;
			if ((Token.DataType == dtSTRING) || ((Token.DataType == dtLOB) && (Token.SubType == stTEXT)))
				return;
			switch (TargetToken.DataType)
			{
				case dtSTRING:
					return;
				case dtLOB:
					if (TargetToken.SubType == stTEXT)
						return;
					DataTypes = BytesDataTypes;
					SubTypes = LOBSubTypes;
					break;
				case dtBYTES:
					DataTypes = BytesDataTypes;
					SubTypes = LOBSubTypes;
					break;
				case dtBOOLEAN:
				case dtSMALLINT:
				case dtINTEGER:
				case dtBIGINT:
				case dtFLOAT:
				case dtDECIMAL:
					DataTypes = TypeSet(0, 4, 5, 6, 7, 8, 9);
					SubTypes = NoSubTypes;
					break;
				case dtDATE:
				case dtTIME:
				case dtTIMESTAMP:
					DataTypes = DateTimeDataTypes;
					SubTypes = NoSubTypes;
					break;
				case dtYEARMONTHINTERVAL:
					DataTypes = TypeSet(0, 5, 6, 7, 13);
					SubTypes = YearMonthSubTypes;
					break;
				case dtDAYTIMEINTERVAL:
					DataTypes = TypeSet(0, 5, 6, 7, 14);
					SubTypes = DayTimeSubTypes;
					break;
				default:
					DataTypes = AllDataTypes;
					SubTypes = AllSubTypes;
					break;
			}
			CheckTypes(Token, DataTypes, SubTypes);
		}

		/// <summary>
		/// The types that can be compared with a value of LeftDataType: the data types that
		/// GetArgumentTypes gives for it.
		/// </summary>
		internal byte[] GetComparableTypes(int LeftDataType, int LeftSubType)
		{
			byte[] DataTypes;
			byte[] SubTypes;
			GetArgumentTypes(LeftDataType, LeftSubType, out DataTypes, out SubTypes);
			return DataTypes;
		}

		/// <summary>
		/// Checks the operands of a binary operator. DataType and SubType are the result type
		/// worked out for the operator, 0 when GetBinaryResultDataType found no valid combination.
		/// AND and OR take booleans, the comparisons take two comparable values, and the
		/// arithmetic operators must have a result type unless one side is a NULL.
		/// </summary>
		internal void CheckBinaryTypes(TEDBTokenOperator Operator, int DataType, int SubType, TEDBExprToken LeftToken, TEDBExprToken RightToken)
		{
			CheckBinaryParamTypes(LeftToken, RightToken);
			switch (Operator)
			{
				case TEDBTokenOperator.toAND:
				case TEDBTokenOperator.toOR:
					CheckBooleanTypes(LeftToken);
					CheckBooleanTypes(RightToken);
					break;
				case TEDBTokenOperator.toEQ:
				case TEDBTokenOperator.toNE:
				case TEDBTokenOperator.toLT:
				case TEDBTokenOperator.toLE:
				case TEDBTokenOperator.toGT:
				case TEDBTokenOperator.toGE:
					CheckNonBlobTypes(LeftToken);
					CheckNonBlobTypes(RightToken);
					CheckTypes(RightToken, GetComparableTypes(LeftToken.DataType, LeftToken.SubType), AllSubTypes);
					break;
				default:
					if ((DataType == dtNONE) && (LeftToken.DataType != dtNONE) && (RightToken.DataType != dtNONE))
						InvalidToken(RightToken, "the operand types are not compatible with this operator");
					break;
			}
		}

		//---------------------------------------------------------------------------
		// TEDBExprValidater.Validate
		//---------------------------------------------------------------------------
		/// <summary>
		/// Validates the whole expression set by Initialize: routines, statements and queries by
		/// their own validators, any other expression as a value, which must then fit
		/// RequiredDataType when one is set.
		/// </summary>
		public void Validate()
		{
			TEDBExprToken Tokens = FExpr.Tokens;
			TEDBExprToken RequiredToken;
			if (Tokens == null)
				return;
			switch (Tokens.TokenType)
			{
				case TEDBTokenType.ttJOB:
				case TEDBTokenType.ttSCRIPT:
				case TEDBTokenType.ttFUNCTION:
				case TEDBTokenType.ttPROCEDURE:
				case TEDBTokenType.ttTRIGGER:
					ValidateRoutine(Tokens);
					break;
				case TEDBTokenType.ttDYNSTATEMENT:
					ValidateStatement(Tokens);
					break;
				case TEDBTokenType.ttQUERY:
					ValidateQuery(Tokens);
					break;
				default:
					ValidateNextToken(Tokens);
					// The root may have been rewritten in place by TransformBooleanExpr.
					Tokens = FExpr.Tokens;
					if (FRequiredDataType != dtNONE)
					{
						RequiredToken = new TEDBExprToken();
						try
						{
							RequiredToken.DataType = FRequiredDataType;
							RequiredToken.SubType = FRequiredSubType;
							CheckArgumentTypes(Tokens, RequiredToken);
						}
						finally
						{
							edbcommon.FreeAndNil(ref RequiredToken);
						}
					}
					break;
			}
		}

		//---------------------------------------------------------------------------
		// TEDBExprValidater.ValidateNextToken
		//---------------------------------------------------------------------------
		/// <summary>
		/// Validates one expression token and everything under it: references are bound to their
		/// sources, and every token gets its result type. A null token is ignored.
		/// </summary>
		internal void ValidateNextToken(TEDBExprToken Token)
		{
			int i;
			TEDBFunctionValidater FunctionValidater;
			if (Token == null)
				return;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttUNARY:
					ValidateUnary(Token);
					break;
				case TEDBTokenType.ttBINARY:
					ValidateBinary(Token);
					break;
				case TEDBTokenType.ttEXTBINARY:
					ValidateExtBinary(Token);
					break;
				case TEDBTokenType.ttROWVALUE:
					// A row value has no type of its own. Its members are scalar values.
					for (i = 0; i <= Token.NumArguments - 1; i++)
					{
						ValidateNextToken(Token.ArgumentTokens[i]);
						CheckNotRowValue(Token.ArgumentTokens[i]);
						CheckNotArrayReference(Token.ArgumentTokens[i]);
					}
					break;
				case TEDBTokenType.ttFUNCREF:
					// The table is indexed like the parser's, by the operator's ordinal minus
					// toABORTED. Functions without a validator (the CURRENT_ values, ERRORCODE,
					// ERRORMSG, OPERATION) were typed by the parser.
					FunctionValidater = null;
					if ((Token.TokenOperator >= TEDBTokenOperator.toABORTED) && (Token.TokenOperator <= TEDBTokenOperator.toUPPER))
						FunctionValidater = FFunctionsTable[(int)Token.TokenOperator - (int)TEDBTokenOperator.toABORTED];
					if (FunctionValidater != null)
						FunctionValidater(Token);
					FunctionFound(Token);
					break;
				case TEDBTokenType.ttCOLUMNREF:
				case TEDBTokenType.ttROWCOLUMNREF:
					ValidateColumnRef(Token);
					break;
				case TEDBTokenType.ttVARIABLEREF:
				case TEDBTokenType.ttARRAYREF:
				case TEDBTokenType.ttARRAYELEMENTREF:
				case TEDBTokenType.ttPARAMREF:
					ValidateVariableRef(Token);
					break;
				case TEDBTokenType.ttDYNPARAMREF:
					// The parameter is declared once, in the outer query. Its type comes later from
					// the context that uses it.
					if (Token.SourceToken == null)
						SetDynamicParamSourceToken(Token);
					AssignSourceType(Token);
					break;
				case TEDBTokenType.ttSELECTCOLUMNREF:
					if (Token.SourceToken != null)
						AssignSourceType(Token);
					else
						for (i = 0; i <= Token.NumArguments - 1; i++)
							ValidateNextToken(Token.ArgumentTokens[i]);
					break;
				case TEDBTokenType.ttCURSORREF:
					if (Token.SourceToken == null)
						SetCursorSourceToken(Token);
					break;
				case TEDBTokenType.ttSTATEMENTREF:
					if (Token.SourceToken == null)
						SetStatementSourceToken(Token);
					break;
				case TEDBTokenType.ttCOLLATIONREF:
					BindReference(Token, TEDBTokenType.ttCOLLATIONREF);
					break;
				case TEDBTokenType.ttQUERY:
					// A subquery is uncorrelated until one of its columns is found in an
					// enclosing query, which marks it correlated.
					if (Token.TokenOperator == TEDBTokenOperator.toNONE)
						Token.TokenOperator = TEDBTokenOperator.toUNCORRELATED;
					ValidateQuery(Token, true);
					// A subquery used as a value has the type of its first column.
					if (Token.ArgumentTokens[2].NumArguments > 0)
						Token.AssignType(Token.ArgumentTokens[2].ArgumentTokens[0]);
					break;
			}
		}

		/// <summary>
		/// NOT takes a boolean, NEGATE a number or an interval.
		/// </summary>
		internal void ValidateUnary(TEDBExprToken Token)
		{
			TEDBExprToken Operand = Token.LeftToken;
			ValidateNextToken(Operand);
			CheckNotRowValue(Operand);
			CheckNotArrayReference(Operand);
			if (Token.TokenOperator == TEDBTokenOperator.toNOT)
			{
				if (Operand.TokenType == TEDBTokenType.ttDYNPARAMREF)
				{
					Operand.SourceToken.DataType = dtBOOLEAN;
					AssignSourceType(Operand);
				}
				CheckBooleanTypes(Operand);
			}
			else
			{
				if (Operand.TokenType == TEDBTokenType.ttDYNPARAMREF)
				{
					Operand.SourceToken.DataType = dtFLOAT;
					AssignSourceType(Operand);
				}
				CheckNumericIntervalTypes(Operand);
				Token.AssignType(Operand);
			}
			Token.DataType = GetUnaryResultDataType(Token.TokenOperator, Operand.DataType);
			Token.SubType = GetUnaryResultSubType(Token.TokenOperator, Operand.DataType, Operand.SubType);
		}

		/// <summary>
		/// Comparisons and AND/OR give booleans. The arithmetic operators take their result type,
		/// subtype and collation from the GetBinaryResult functions; when one side is a NULL the
		/// other side's type is kept.
		/// </summary>
		internal void ValidateBinary(TEDBExprToken Token)
		{
			TEDBExprToken LeftToken = Token.LeftToken;
			TEDBExprToken RightToken = Token.RightToken;
			int DataType;
			int SubType;
			ValidateNextToken(LeftToken);
			ValidateNextToken(RightToken);
			CheckNotArrayReference(LeftToken);
			CheckNotArrayReference(RightToken);
			switch (Token.TokenOperator)
			{
				case TEDBTokenOperator.toEQ:
				case TEDBTokenOperator.toNE:
				case TEDBTokenOperator.toLT:
				case TEDBTokenOperator.toLE:
				case TEDBTokenOperator.toGT:
				case TEDBTokenOperator.toGE:
					if (!CheckBinaryRowValueTypes(Token.TokenOperator, dtBOOLEAN, stNONE, LeftToken, RightToken))
						CheckBinaryTypes(Token.TokenOperator, dtBOOLEAN, stNONE, LeftToken, RightToken);
					Token.DataType = dtBOOLEAN;
					Token.SubType = stNONE;
					break;
				case TEDBTokenOperator.toAND:
				case TEDBTokenOperator.toOR:
					CheckNotRowValue(LeftToken);
					CheckNotRowValue(RightToken);
					if (LeftToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
					{
						LeftToken.SourceToken.DataType = dtBOOLEAN;
						AssignSourceType(LeftToken);
					}
					if (RightToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
					{
						RightToken.SourceToken.DataType = dtBOOLEAN;
						AssignSourceType(RightToken);
					}
					CheckBinaryTypes(Token.TokenOperator, dtBOOLEAN, stNONE, LeftToken, RightToken);
					Token.DataType = dtBOOLEAN;
					Token.SubType = stNONE;
					break;
				case TEDBTokenOperator.toSUBINTERVAL:
					// (a - b) YEAR TO MONTH and the like: two dates, times or timestamps. The
					// parser has already set the interval type and subtype.
					CheckNotRowValue(LeftToken);
					CheckNotRowValue(RightToken);
					CheckBinaryParamTypes(LeftToken, RightToken);
					CheckTypes(LeftToken, DateTimeDataTypes, NoSubTypes);
					CheckTypes(RightToken, GetComparableTypes(LeftToken.DataType, LeftToken.SubType), NoSubTypes);
					break;
				default:
					CheckNotRowValue(LeftToken);
					CheckNotRowValue(RightToken);
					CheckBinaryParamTypes(LeftToken, RightToken);
					DataType = GetBinaryResultDataType(Token.TokenOperator, LeftToken.DataType, LeftToken.SubType, RightToken.DataType, RightToken.SubType);
					SubType = GetBinaryResultSubType(Token.TokenOperator, LeftToken.DataType, LeftToken.SubType, RightToken.DataType, RightToken.SubType);
					CheckBinaryTypes(Token.TokenOperator, DataType, SubType, LeftToken, RightToken);
					if (DataType == dtNONE)
					{
						// A NULL operand: the result keeps the other operand's type.
						if (LeftToken.DataType != dtNONE)
							Token.AssignType(LeftToken);
						else
							Token.AssignType(RightToken);
					}
					else
					{
						Token.DataType = DataType;
						Token.SubType = SubType;
						Token.Collation = GetBinaryResultCollation(Token.TokenOperator, LeftToken.DataType, LeftToken.SubType, LeftToken.Collation, RightToken.DataType, RightToken.SubType, RightToken.Collation);
						switch (DataType)
						{
							case dtSTRING:
							case dtBYTES:
								// Concatenation: the lengths add up.
								Token.Length = LeftToken.Length + RightToken.Length;
								break;
							case dtDECIMAL:
								Token.Scale = Math.Max(LeftToken.Scale, RightToken.Scale);
								break;
						}
					}
					break;
			}
		}

		/// <summary>
		/// BETWEEN, IN, LIKE, IS NULL and CONTAINS. The tested value is argument 0.
		/// </summary>
		internal void ValidateExtBinary(TEDBExprToken Token)
		{
			int i;
			TEDBExprToken ValueToken;
			for (i = 0; i <= Token.NumArguments - 1; i++)
			{
				ValidateNextToken(Token.ArgumentTokens[i]);
				if (Token.ArgumentTokens[i] != null)
					CheckNotArrayReference(Token.ArgumentTokens[i]);
			}
			ValueToken = Token.ArgumentTokens[0];
			switch (Token.TokenOperator)
			{
				case TEDBTokenOperator.toISNULL:
				case TEDBTokenOperator.toISNOTNULL:
					CheckNotRowValue(ValueToken);
					if (ValueToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
						InvalidToken(ValueToken, "dynamic parameter type cannot be inferred");
					break;
				case TEDBTokenOperator.toBETWEEN:
				case TEDBTokenOperator.toNOTBETWEEN:
					for (i = 1; i <= 2; i++)
						if (!CheckBinaryRowValueTypes(TEDBTokenOperator.toGE, dtBOOLEAN, stNONE, ValueToken, Token.ArgumentTokens[i]))
							CheckBinaryTypes(TEDBTokenOperator.toGE, dtBOOLEAN, stNONE, ValueToken, Token.ArgumentTokens[i]);
					break;
				case TEDBTokenOperator.toIN:
				case TEDBTokenOperator.toNOTIN:
					for (i = 1; i <= Token.NumArguments - 1; i++)
					{
						// A one-column subquery gives the list of values. A wider one is compared
						// as a row value.
						if (!CheckBinaryRowValueTypes(TEDBTokenOperator.toEQ, dtBOOLEAN, stNONE, ValueToken, Token.ArgumentTokens[i]))
							CheckBinaryTypes(TEDBTokenOperator.toEQ, dtBOOLEAN, stNONE, ValueToken, Token.ArgumentTokens[i]);
					}
					break;
				case TEDBTokenOperator.toLIKE:
				case TEDBTokenOperator.toNOTLIKE:
					CheckNotRowValue(ValueToken);
					for (i = 0; i <= Token.NumArguments - 1; i++)
						if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
						{
							Token.ArgumentTokens[i].SourceToken.DataType = dtSTRING;
							Token.ArgumentTokens[i].SourceToken.Length = 0;
							AssignSourceType(Token.ArgumentTokens[i]);
						}
					CheckStringBlobTypes(ValueToken);
					CheckStringTypes(Token.ArgumentTokens[1]);
					// The ESCAPE character.
					if (Token.NumArguments == 3)
						CheckStringTypes(Token.ArgumentTokens[2]);
					break;
				case TEDBTokenOperator.toCONTAINS:
				case TEDBTokenOperator.toCONTAINSANY:
				case TEDBTokenOperator.toNOTCONTAINS:
				case TEDBTokenOperator.toNOTCONTAINSANY:
					CheckNotRowValue(ValueToken);
					CheckTokenType(ValueToken, TEDBTokenType.ttCOLUMNREF);
					if (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF)
					{
						Token.ArgumentTokens[1].SourceToken.DataType = dtSTRING;
						Token.ArgumentTokens[1].SourceToken.Length = 0;
						AssignSourceType(Token.ArgumentTokens[1]);
					}
					CheckStringBlobTypes(ValueToken);
					CheckStringTypes(Token.ArgumentTokens[1]);
					break;
			}
			Token.DataType = dtBOOLEAN;
			Token.SubType = stNONE;
		}

		/// <summary>
		/// Binds the collation named after COLLATE (argument 1 of a column reference or of an
		/// ORDER BY entry) and puts it on Token.
		/// </summary>
		internal void ValidateColumnCollation(TEDBExprToken Token, TEDBExprToken OptionsToken)
		{
			TEDBExprToken CollationToken;
			if ((OptionsToken != null) && (OptionsToken.TokenOperator == TEDBTokenOperator.toCOLLATE))
			{
				CollationToken = OptionsToken.ArgumentTokens[0];
				BindReference(CollationToken, TEDBTokenType.ttCOLLATIONREF);
				Token.Collation = CollationToken.Collation;
				Token.IgnoreCase = CollationToken.IgnoreCase;
				Token.IgnoreAccent = CollationToken.IgnoreAccent;
				Token.IgnoreKana = CollationToken.IgnoreKana;
				Token.IgnoreWidth = CollationToken.IgnoreWidth;
			}
		}

		/// <summary>
		/// A name is looked for first as a column of the enclosing queries, then, outside any
		/// query column, as a variable or parameter of the enclosing routine, then as a row column
		/// of a trigger, and last as a column of the expression's own table, which BindReference
		/// reports when it does not exist.
		/// </summary>
		internal void ValidateColumnRef(TEDBExprToken Token)
		{
			TEDBExprToken IndexToken;
			bool RowReference = edbstring.SameString(Token.SourceName, "OldRow") || edbstring.SameString(Token.SourceName, "NewRow");
			if ((Token.TokenType == TEDBTokenType.ttCOLUMNREF) && (Token.SourceToken == null) && !RowReference && (edbexpr.GetParentQueryToken(Token) != null))
				SetColumnSourceToken(Token);
			// A * column stands for the rows of its table (as in COUNT(*)) and has no type.
			if (edbstring.SameString(Token.Name, "*"))
				return;
			if ((Token.TokenType == TEDBTokenType.ttCOLUMNREF) && (Token.SourceToken == null) && string.IsNullOrEmpty(Token.SourceName))
			{
				SetVariableSourceToken(Token, false);
				if (Token.SourceToken == null)
				{
					SetParamSourceToken(Token, false);
					if (Token.SourceToken != null)
						Token.TokenType = TEDBTokenType.ttPARAMREF;
				}
				if (Token.SourceToken != null)
				{
					ValidateVariableRef(Token);
					return;
				}
			}
			if ((Token.TokenType == TEDBTokenType.ttROWCOLUMNREF) || ((Token.SourceToken == null) && (edbexpr.GetParentQueryToken(Token) == null || RowReference)))
				CheckForRowColumn(Token);
			if (Token.TokenType == TEDBTokenType.ttROWCOLUMNREF)
				BindReference(Token, TEDBTokenType.ttROWCOLUMNREF);
			else
				BindReference(Token, TEDBTokenType.ttCOLUMNREF);
			ColumnFound(Token);
			// Argument 0 holds an array index, argument 1 the column options.
			if ((Token.NumArguments > 0) && (Token.ArgumentTokens[0] != null))
			{
				IndexToken = Token.ArgumentTokens[0].ArgumentTokens[0];
				ValidateNextToken(IndexToken);
				CheckIntegerTypes(IndexToken);
			}
			if (Token.NumArguments > 1)
				ValidateColumnCollation(Token, Token.ArgumentTokens[1]);
			if (FTransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// Variables and arrays are looked for in the enclosing blocks, then in the routine's
		/// parameters. An array element takes an integer index.
		/// </summary>
		internal void ValidateVariableRef(TEDBExprToken Token)
		{
			TEDBExprToken IndexToken;
			if (Token.SourceToken == null)
			{
				if (Token.TokenType != TEDBTokenType.ttPARAMREF)
					SetVariableSourceToken(Token, false);
				if (Token.SourceToken == null)
				{
					SetParamSourceToken(Token, false);
					if (Token.SourceToken == null)
						InvalidToken(Token, "the referenced variable does not exist");
					Token.TokenType = TEDBTokenType.ttPARAMREF;
				}
			}
			if ((Token.TokenType == TEDBTokenType.ttARRAYELEMENTREF) && (Token.NumArguments > 0) && (Token.ArgumentTokens[0] != null))
			{
				IndexToken = Token.ArgumentTokens[0].ArgumentTokens[0];
				ValidateNextToken(IndexToken);
				CheckNotRowValue(IndexToken);
				CheckIntegerTypes(IndexToken);
			}
			AssignSourceType(Token);
			if (FTransformBooleans)
				TransformBooleanExpr(Token);
		}

		//---------------------------------------------------------------------------
		// TEDBExprValidater.ValidateEXTRACT*
		//---------------------------------------------------------------------------
		/// <summary>
		/// Every EXTRACT form reads one date, time, timestamp or interval and gives an integer.
		/// An untyped dynamic parameter takes ParamDataType.
		/// </summary>
		internal void ValidateExtractArgument(TEDBExprToken Token, byte[] DataTypes, byte[] SubTypes, int ParamDataType)
		{
			TEDBExprToken Argument = Token.ArgumentTokens[0];
			ValidateNextToken(Argument);
			CheckNotRowValue(Argument);
			CheckNotArrayReference(Argument);
			if (Argument.TokenType == TEDBTokenType.ttDYNPARAMREF)
			{
				Argument.SourceToken.DataType = ParamDataType;
				AssignSourceType(Argument);
			}
			CheckTypes(Argument, DataTypes, SubTypes);
			Token.DataType = dtINTEGER;
		}

		internal void ValidateEXTRACTYEAR(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12, 13), YearMonthSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTMONTH(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12, 13), YearMonthSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTWEEK(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12), NoSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTDAYOFWEEK(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12), NoSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTDAYOFYEAR(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12), NoSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTDAY(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 10, 12, 14), DayTimeSubTypes, dtDATE);
		}

		internal void ValidateEXTRACTHOUR(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 11, 12, 14), DayTimeSubTypes, dtTIME);
		}

		internal void ValidateEXTRACTMINUTE(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 11, 12, 14), DayTimeSubTypes, dtTIME);
		}

		internal void ValidateEXTRACTSECOND(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 11, 12, 14), DayTimeSubTypes, dtTIME);
		}

		internal void ValidateEXTRACTMSECOND(TEDBExprToken Token)
		{
			ValidateExtractArgument(Token, TypeSet(0, 11, 12, 14), DayTimeSubTypes, dtTIME);
		}

		//---------------------------------------------------------------------------
		// TEDBExprValidater.ValidateUPDATE / ValidateDELETE
		//---------------------------------------------------------------------------
		/// <summary>
		/// Binds the single target table of an UPDATE or DELETE (argument 6 of the statement's
		/// query) and gives it position 0.
		/// </summary>
		internal void ValidateTargetTable(TEDBExprToken QueryToken)
		{
			TEDBExprToken TableToken = QueryToken.ArgumentTokens[6].ArgumentTokens[0];
			TableToken.Position = 0;
			BeginReadTokenCatalog(TableToken);
			BindReference(TableToken, TEDBTokenType.ttTABLEREF);
			TableFound(TableToken);
		}

		/// <summary>
		/// Validates the WHERE clause (argument 7) of a query or statement and spreads its
		/// conditions over the table filters.
		/// </summary>
		internal void ValidateWhere(TEDBExprToken QueryToken)
		{
			TEDBExprToken WhereToken = QueryToken.ArgumentTokens[7];
			int i;
			if (WhereToken != null)
			{
				for (i = 0; i <= WhereToken.NumArguments - 1; i++)
				{
					ValidateNextToken(WhereToken.ArgumentTokens[i]);
					CheckNotRowValue(WhereToken.ArgumentTokens[i]);
					CheckBooleanTypes(WhereToken.ArgumentTokens[i]);
				}
			}
		}

		/// <summary>
		/// UPDATE: argument 2 of the query holds the SET targets, argument 3 the values, in the
		/// same order, argument 6 the table and argument 7 the WHERE clause.
		/// </summary>
		internal void ValidateUPDATE(TEDBExprToken Token)
		{
			TEDBExprToken QueryToken = Token.ArgumentTokens[0];
			TEDBExprToken TargetsToken = QueryToken.ArgumentTokens[2];
			TEDBExprToken ValuesToken = QueryToken.ArgumentTokens[3];
			TEDBExprToken TargetToken;
			int i;
			ValidateTargetTable(QueryToken);
			for (i = 0; i <= TargetsToken.NumArguments - 1; i++)
			{
				TargetToken = TargetsToken.ArgumentTokens[i];
				ValidateNextToken(TargetToken);
				if (TargetToken.TokenType == TEDBTokenType.ttROWVALUE)
					CheckRowValueTokenTypes(TargetToken, TEDBTokenType.ttCOLUMNREF);
				else
					CheckTokenType(TargetToken, TEDBTokenType.ttCOLUMNREF);
				ValidateNextToken(ValuesToken.ArgumentTokens[i]);
				CheckArgumentTypes(ValuesToken.ArgumentTokens[i], TargetToken);
			}
			ValidateWhere(QueryToken);
			if (QueryToken.ArgumentTokens[7] != null)
				ReduceWhere(QueryToken);
			ConsolidateWhere(QueryToken);
		}

		/// <summary>
		/// DELETE: argument 6 of the query holds the table and argument 7 the WHERE clause.
		/// </summary>
		internal void ValidateDELETE(TEDBExprToken Token)
		{
			TEDBExprToken QueryToken = Token.ArgumentTokens[0];
			ValidateTargetTable(QueryToken);
			ValidateWhere(QueryToken);
			if (QueryToken.ArgumentTokens[7] != null)
				ReduceWhere(QueryToken);
			ConsolidateWhere(QueryToken);
		}

		//---------------------------------------------------------------------------
		// TEDBExprValidater.ValidateQuery
		//---------------------------------------------------------------------------
		/// <summary>
		/// Frame of ValidateQuery shared with its nested procedures vv and vw.
		/// </summary>
		internal class p
		{
			internal TEDBExprToken Token;
			internal bool FoundAggregates;
			internal bool FoundColumns;
			internal TEDBExprToken TempColumnToken;
		}

		/// <summary>
		/// A query validated on its own: a SELECT statement, a derived table, the query of an
		/// INSERT or of CREATE TABLE AS.
		/// </summary>
		internal void ValidateQuery(TEDBExprToken Token)
		{
			ValidateQuery(Token, false);
		}

		/// <summary>
		/// Validates a SELECT. Query arguments: 0 the dynamic parameters, 1 the set operation of
		/// the query, 2 the select list, 5 INTO, 6 FROM, 7 WHERE, 8 GROUP BY, 9 HAVING, 10 the
		/// next query of a set operation, 11 ORDER BY, then RANGE and the join hints. A query on
		/// its own is marked toSELECT in argument 1, so it is run by a query manager. A subquery
		/// in an expression keeps toNONE, with or without a set operation.
		/// </summary>
		internal void ValidateQuery(TEDBExprToken Token, bool SubQuery)
		{
			p Frame = new p();
			TEDBExprToken ListToken = Token.ArgumentTokens[2];
			TEDBExprToken FromToken = Token.ArgumentTokens[6];
			TEDBExprToken TableToken;
			TEDBExprToken JoinsToken;
			TEDBExprToken ColumnToken;
			TEDBExprToken ExprToken;
			TEDBExprToken MergeToken;
			TEDBExprToken ItemToken;
			int i;
			int j;
			int InsertPos;
			Frame.Token = Token;
			if (!SubQuery)
			{
				if (Token.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toNONE)
					Token.ArgumentTokens[1].TokenOperator = TEDBTokenOperator.toSELECT;
				if (!SubQuery && (Token.TokenOperator == TEDBTokenOperator.toNONE))
					Token.TokenOperator = TEDBTokenOperator.toSELECT;
			}
			// FROM: every table is bound before any column can be looked for in it. A derived
			// table's query is validated first, since its select list becomes the table.
			if (FromToken != null)
			{
				for (i = 0; i <= FromToken.NumArguments - 1; i++)
				{
					TableToken = FromToken.ArgumentTokens[i];
					TableToken.Position = i;
					CheckForDuplicateTableCorrelationName(Token, TableToken);
					BeginReadTokenCatalog(TableToken);
					if (TableToken.TokenOperator == TEDBTokenOperator.toDERIVED)
						ValidateQuery(TableToken.ArgumentTokens[0], false);
					BindReference(TableToken, TEDBTokenType.ttTABLEREF);
					TableFound(TableToken);
				}
				for (i = 0; i <= FromToken.NumArguments - 1; i++)
				{
					JoinsToken = FromToken.ArgumentTokens[i].ArgumentTokens[2];
					for (j = 0; j <= JoinsToken.NumArguments - 1; j++)
						for (InsertPos = 0; InsertPos <= JoinsToken.ArgumentTokens[j].NumArguments - 1; InsertPos++)
						{
							ExprToken = JoinsToken.ArgumentTokens[j].ArgumentTokens[InsertPos];
							ValidateNextToken(ExprToken);
							CheckBooleanTypes(ExprToken);
						}
				}
			}
			// The * columns are expanded into one column per table column.
			i = 0;
			while (i < ListToken.NumArguments)
			{
				ColumnToken = ListToken.ArgumentTokens[i];
				ExprToken = ColumnToken.ArgumentTokens[0];
				if ((ExprToken.TokenType == TEDBTokenType.ttCOLUMNREF) && edbstring.SameString(ExprToken.Name, "*"))
				{
					if (FromToken == null)
						InvalidToken(ExprToken, "FROM clause required for any column references");
					TableToken = null;
					if (!string.IsNullOrEmpty(ExprToken.SourceName))
					{
						TableToken = edbexpr.GetTableTokenByName(Token, ExprToken.SourceName);
						if (TableToken == null)
							ExpectedTokenTypes(ExprToken, TEDBTokenType.ttTABLEREF);
					}
					InsertPos = i;
					ExpandAllSelectColumns(Token, TableToken, ColumnToken, ref InsertPos);
					if ((i < ListToken.NumArguments) && object.Equals(ListToken.ArgumentTokens[i], ColumnToken))
						i++;
					else
						i = InsertPos;
				}
				else
					i++;
			}
			// Each select column takes its expression's type at once, so that an aggregate's hidden
			// argument matched to it in a later column reads that type.
			for (i = 0; i <= ListToken.NumArguments - 1; i++)
			{
				ListToken.ArgumentTokens[i].Position = i;
				ValidateNextToken(ListToken.ArgumentTokens[i].ArgumentTokens[0]);
				ListToken.ArgumentTokens[i].AssignType(ListToken.ArgumentTokens[i].ArgumentTokens[0]);
			}
			vv(this, ref Frame);
			vw(this, ref Frame);
			// INTO: the targets are variables or parameters of the routine, one per column.
			if (Token.ArgumentTokens[5] != null)
			{
				ItemToken = Token.ArgumentTokens[5];
				if (ItemToken.NumArguments != GetSelectColumnCount(ListToken))
					InvalidToken(ItemToken.ArgumentTokens[0], "the number of INTO targets does not match the number of columns");
				for (i = 0; i <= ItemToken.NumArguments - 1; i++)
				{
					ExprToken = ItemToken.ArgumentTokens[i];
					if (ExprToken.TokenType == TEDBTokenType.ttCOLUMNREF)
						ExprToken.TokenType = TEDBTokenType.ttVARIABLEREF;
					ValidateNextToken(ExprToken);
					ValidateTarget(ExprToken, null);
					CheckArgumentTypes(ListToken.ArgumentTokens[i], ExprToken);
				}
			}
			ValidateWhere(Token);
			// GROUP BY and ORDER BY entries refer to select columns, which are added as hidden
			// columns when needed. ORDER BY also takes column numbers.
			if (Token.ArgumentTokens[8] != null)
			{
				ItemToken = Token.ArgumentTokens[8];
				for (i = 0; i <= ItemToken.NumArguments - 1; i++)
					ValidateOrderByColumn(Token, ItemToken.ArgumentTokens[i], false);
			}
			// HAVING is evaluated on the result rows, so its aggregates, columns and subqueries
			// become references to select columns.
			if (Token.ArgumentTokens[9] != null)
			{
				ValidateHavingToken(Token, Token.ArgumentTokens[9]);
				ValidateNextToken(Token.ArgumentTokens[9]);
				CheckNotRowValue(Token.ArgumentTokens[9]);
				CheckBooleanTypes(Token.ArgumentTokens[9]);
			}
			// UNION, INTERSECT and EXCEPT: the next query must have as many columns, of types that
			// fit this query's.
			MergeToken = Token.ArgumentTokens[10];
			if (MergeToken != null)
			{
				ValidateQuery(MergeToken, true);
				if (GetSelectColumnCount(MergeToken.ArgumentTokens[2]) != GetSelectColumnCount(ListToken))
					InvalidToken(MergeToken.ArgumentTokens[2].ArgumentTokens[0], "the number of columns in the set operation does not match");
				for (i = 0; i <= ListToken.NumArguments - 1; i++)
					if (!ListToken.ArgumentTokens[i].Hidden)
						CheckArgumentTypes(MergeToken.ArgumentTokens[2].ArgumentTokens[i], ListToken.ArgumentTokens[i]);
			}
			if (Token.ArgumentTokens[11] != null)
			{
				ItemToken = Token.ArgumentTokens[11];
				for (i = 0; i <= ItemToken.NumArguments - 1; i++)
					ValidateOrderByColumn(Token, ItemToken.ArgumentTokens[i], true);
			}
			// RANGE and the join optimizer hints follow the fixed arguments.
			for (i = 12; i <= Token.NumArguments - 1; i++)
			{
				ItemToken = Token.ArgumentTokens[i];
				switch (ItemToken.TokenOperator)
				{
					case TEDBTokenOperator.toRANGE:
						for (j = 0; j <= ItemToken.NumArguments - 1; j++)
							if (ItemToken.ArgumentTokens[j] != null)
							{
								ValidateNextToken(ItemToken.ArgumentTokens[j]);
								CheckIntegerTypes(ItemToken.ArgumentTokens[j]);
							}
						break;
					case TEDBTokenOperator.toJOININDEXTHRESHHOLD:
						ValidateNextToken(ItemToken.ArgumentTokens[0]);
						CheckNumericTypes(ItemToken.ArgumentTokens[0]);
						break;
				}
			}
			// The joins and WHERE conditions are spread over the tables, so each table filters
			// its own rows before the joins.
			if (FromToken != null)
			{
				FlipRightOuterJoins(Token);
				ReduceJoins(Token);
				if (Token.ArgumentTokens[7] != null)
					ReduceWhere(Token);
				ConsolidateWhere(Token);
				for (i = FromToken.NumArguments - 1; i >= 0; i--)
					PushJoins(Token, FromToken.ArgumentTokens[i]);
				edbexpr.SetTablePositions(Token, true);
			}
		}

		/// <summary>
		/// A right outer join is turned around into a left outer join from its target table.
		/// </summary>
		internal void FlipRightOuterJoins(TEDBExprToken QueryToken)
		{
			TEDBExprToken FromToken = QueryToken.ArgumentTokens[6];
			TEDBExprToken JoinsToken;
			TEDBExprToken TargetToken;
			int i;
			int j;
			bool Found;
			do
			{
				Found = false;
				for (i = 0; (i <= FromToken.NumArguments - 1) && !Found; i++)
				{
					JoinsToken = FromToken.ArgumentTokens[i].ArgumentTokens[2];
					for (j = 0; j <= JoinsToken.NumArguments - 1; j++)
						if (JoinsToken.ArgumentTokens[j].TokenOperator == TEDBTokenOperator.toRIGHTOUTERJOIN)
						{
							TargetToken = JoinsToken.ArgumentTokens[j].TargetToken;
							Found = edbexpr.FlipJoins(QueryToken, TEDBTokenOperator.toRIGHTOUTERJOIN, TargetToken, false);
							break;
						}
				}
			} while (Found);
		}

		/// <summary>
		/// A GROUP BY or ORDER BY entry: argument 0 is the expression, which becomes a reference
		/// to a select column, argument 1 the collation. An ORDER BY integer constant n stands for
		/// the n-th select column.
		/// </summary>
		internal void ValidateOrderByColumn(TEDBExprToken QueryToken, TEDBExprToken ItemToken, bool AllowColumnNumbers)
		{
			TEDBExprToken ListToken = QueryToken.ArgumentTokens[2];
			TEDBExprToken ExprToken = ItemToken.ArgumentTokens[0];
			int ColumnNumber;
			int i;
			if (AllowColumnNumbers && (ExprToken.TokenType == TEDBTokenType.ttCONST) && (ExprToken.DataType >= dtSMALLINT) && (ExprToken.DataType <= dtBIGINT))
			{
				ColumnNumber = edbstring.StringToInt(ExprToken.TokenConstant);
				for (i = 0; i <= ListToken.NumArguments - 1; i++)
					if (!ListToken.ArgumentTokens[i].Hidden)
					{
						ColumnNumber--;
						if (ColumnNumber == 0)
						{
							AssignSelectColumnSourceToken(ExprToken, ListToken.ArgumentTokens[i], false);
							break;
						}
					}
				if (ExprToken.TokenType != TEDBTokenType.ttSELECTCOLUMNREF)
					InvalidToken(ExprToken, "an invalid column number was specified");
			}
			else
				SetSelectColumnSourceToken(QueryToken, ExprToken, true, false, false);
			ItemToken.AssignType(ItemToken.ArgumentTokens[0]);
			if (ItemToken.NumArguments > 1)
				ValidateColumnCollation(ItemToken, ItemToken.ArgumentTokens[1]);
		}

		/// <summary>
		/// Turns the aggregates and the column references of a HAVING expression that are not
		/// inside an aggregate into references to select columns. A subquery, or an EXISTS with
		/// its subquery, becomes one too, so that it runs on the rows of each group; so does an IN
		/// or NOT IN with its subquery as a whole, as IN reads the subquery's rows. Its aggregates
		/// then get select columns of their own after it, as those of any select column do.
		/// </summary>
		internal void ValidateHavingToken(TEDBExprToken QueryToken, TEDBExprToken Token)
		{
			int i;
			if (Token == null)
				return;
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttFUNCREF:
					switch (Token.TokenOperator)
					{
						case TEDBTokenOperator.toAVG:
						case TEDBTokenOperator.toCOUNT:
						case TEDBTokenOperator.toLIST:
						case TEDBTokenOperator.toMAX:
						case TEDBTokenOperator.toMIN:
						case TEDBTokenOperator.toRUNSUM:
						case TEDBTokenOperator.toSTDDEV:
						case TEDBTokenOperator.toSUM:
						case TEDBTokenOperator.toSUMSQUARE:
							SetSelectColumnSourceToken(QueryToken, Token, true, true, false);
							break;
						case TEDBTokenOperator.toEXISTS:
							SetSelectColumnSourceToken(QueryToken, Token, false, true, false);
							break;
						default:
							for (i = 0; i <= Token.NumArguments - 1; i++)
								ValidateHavingToken(QueryToken, Token.ArgumentTokens[i]);
							break;
					}
					break;
				case TEDBTokenType.ttCOLUMNREF:
					SetSelectColumnSourceToken(QueryToken, Token, true, true, false);
					break;
				case TEDBTokenType.ttQUERY:
					SetSelectColumnSourceToken(QueryToken, Token, false, true, false);
					break;
				case TEDBTokenType.ttUNARY:
					ValidateHavingToken(QueryToken, Token.LeftToken);
					break;
				case TEDBTokenType.ttBINARY:
					ValidateHavingToken(QueryToken, Token.LeftToken);
					ValidateHavingToken(QueryToken, Token.RightToken);
					break;
				case TEDBTokenType.ttEXTBINARY:
				case TEDBTokenType.ttROWVALUE:
					if (((Token.TokenOperator == TEDBTokenOperator.toIN) || (Token.TokenOperator == TEDBTokenOperator.toNOTIN)) && edbexpr.ContainsQueries(Token))
						SetSelectColumnSourceToken(QueryToken, Token, false, true, false);
					else
						for (i = 0; i <= Token.NumArguments - 1; i++)
							ValidateHavingToken(QueryToken, Token.ArgumentTokens[i]);
					break;
			}
		}

		/// <summary>
		/// Names a select column that has no AS name: a column reference keeps its column name,
		/// any other expression is named by its text, cut to the 40 characters that the catalog takes
		/// in a name and made a valid identifier. A name already used by an earlier column
		/// gets a number, as in ID and ID_1, so the result columns stay unique; the name is cut
		/// so that with its number it stays within the 40 characters.
		/// </summary>
		internal void AssignSelectColumnCorrelationName(TEDBExprToken Token)
		{
			TEDBExprToken ListToken = Token.UpperToken;
			TEDBExprToken ExprToken = Token.ArgumentTokens[0];
			string BaseName;
			string Name;
			int Counter;
			bool Duplicate;
			int i;
			if (string.IsNullOrEmpty(Token.CorrelationName))
			{
				switch (ExprToken.TokenType)
				{
					case TEDBTokenType.ttCOLUMNREF:
					case TEDBTokenType.ttROWCOLUMNREF:
					case TEDBTokenType.ttVARIABLEREF:
					case TEDBTokenType.ttPARAMREF:
						Name = ExprToken.Name;
						break;
					default:
						Name = (Token.TokenConstant ?? "").Trim();
						if (string.IsNullOrEmpty(Name))
							Name = FExpr.Build(ExprToken, false, false, false);
						Name = edbstring.RTrimString(edbstring.MakeValidIdentifier(Borland.Delphi.Units.System.Copy(Name, 1, 40)));
						break;
				}
				Token.CorrelationName = Name;
			}
			if (ListToken != null)
			{
				BaseName = Token.CorrelationName;
				Counter = 0;
				do
				{
					Duplicate = false;
					for (i = 0; i <= ListToken.NumArguments - 1; i++)
					{
						if (object.Equals(ListToken.ArgumentTokens[i], Token))
							break;
						if (edbstring.SameString(ListToken.ArgumentTokens[i].CorrelationName, Token.CorrelationName))
						{
							Duplicate = true;
							Counter++;
							Token.CorrelationName = Borland.Delphi.Units.System.Copy(BaseName, 1, 39 - edbstring.IntToString(Counter).Length) + "_" + edbstring.IntToString(Counter);
							break;
						}
					}
				} while (Duplicate);
			}
		}
	}
}
