/*
 * Validates and types function-call tokens in an expression tree: numeric and string functions,
 * conditional expressions, cursor and statement attribute functions, user-defined function calls
 * and INSERT statements. Most validators follow the same order: validate each argument with
 * ValidateNextToken, reject row values and array references, give any dynamic parameter argument a
 * data type on its SourceToken and propagate it with AssignSourceType, then run the type checks.
 * The type must be set before the checks, because a dynamic parameter gets its type only in these
 * methods. The result type goes on Token.DataType, either as a fixed type or copied from an
 * argument with AssignType. When TransformBooleans is set, several validators then pass the token
 * to TransformBooleanExpr.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Net.Sockets;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine;
	using Evberel.TelriTia.Data.Engine.Units;
	using Evberel;
	using Evberel.TelriTia;
	
	#region Type TEDBExprValidater
	public partial class TEDBExprValidater
	{
		/// <summary>
		/// Checks the single argument as numeric and always types the result INTEGER, whatever the
		/// argument's numeric type; for example FLOOR(2.7) yields an INTEGER token.
		/// </summary>
		internal void ValidateFLOOR(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			// A dynamic parameter is typed FLOAT here so that it already has a numeric type when
			// CheckNumericTypes runs below.
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFLOAT;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			CheckNumericTypes(Token.ArgumentTokens[0]);
			Token.DataType = TEDBDataType.dtINTEGER;
		}

		/// <summary>
		/// Takes no arguments; the result is always FLOAT.
		/// </summary>
		internal void ValidatePI(TEDBExprToken Token)
		{
			Token.DataType = TEDBDataType.dtFLOAT;
		}

		/// <summary>
		/// Each operand is validated, given a type if it is a dynamic parameter, and checked as
		/// numeric on its own; the result is FLOAT even when both operands are integers.
		/// </summary>
		internal void ValidatePOWER(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[1]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFLOAT;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			if ( Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtFLOAT;
				AssignSourceType(Token.ArgumentTokens[1]);
			}
			CheckNumericTypes(Token.ArgumentTokens[0]);
			CheckNumericTypes(Token.ArgumentTokens[1]);
			Token.DataType = TEDBDataType.dtFLOAT;
		}

		/// <summary>
		/// The first argument must be a string and sets the result type; an optional second
		/// argument must be a one-character string constant.
		/// </summary>
		internal void ValidateQUOTEDSTR(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			if ( Token.NumArguments == 2 )
			{
				ValidateNextToken(Token.ArgumentTokens[1]);
				CheckNotRowValue(Token.ArgumentTokens[1]);
				CheckNotArrayReference(Token.ArgumentTokens[1]);
			}
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtSTRING;
				// The parameter is given length 0 along with the STRING type before its type is
				// propagated.
				Token.ArgumentTokens[0].SourceToken.Length = 0;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			// The NumArguments test keeps the second argument from being read when only one was
			// supplied.
			if ( (Token.NumArguments == 2) && (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF) )
			{
				Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtSTRING;
				Token.ArgumentTokens[1].SourceToken.Length = 0;
				AssignSourceType(Token.ArgumentTokens[1]);
			}
			CheckStringTypes(Token.ArgumentTokens[0]);
			if ( Token.NumArguments == 2 )
			{
				// A dynamic parameter is exempt from the constant check; any other second argument
				// must be a ttCONST token.
				if ( Token.ArgumentTokens[1].TokenType != TEDBTokenType.ttDYNPARAMREF )
					CheckTokenType( Token.ArgumentTokens[1], new TEDBTokenType[]{ TEDBTokenType.ttCONST } );
				CheckStringTypes(Token.ArgumentTokens[1]);
				// The constant's string length must be exactly 1; a two-character constant such as
				// 'ab' is rejected.
				if ( edbstring.StringLength( Token.ArgumentTokens[1].TokenConstant ) != 1 )
					InvalidToken(Token.ArgumentTokens[1], "only a single character allowed");
			}
			// The result copies the first argument's type, and AdjustCharType is then applied to
			// it.
			Token.AssignType(Token.ArgumentTokens[0]);
			Token.AdjustCharType();
		}

		/// <summary>
		/// With one argument, that argument must be an integer and the result takes its type; with
		/// any other count no argument is examined and the result is FLOAT.
		/// </summary>
		internal void ValidateRAND(TEDBExprToken Token)
		{
			if ( Token.NumArguments == 1 )
			{
				ValidateNextToken(Token.ArgumentTokens[0]);
				CheckNotRowValue(Token.ArgumentTokens[0]);
				CheckNotArrayReference(Token.ArgumentTokens[0]);
				if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
				{
					Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtINTEGER;
					AssignSourceType(Token.ArgumentTokens[0]);
				}
				CheckIntegerTypes(Token.ArgumentTokens[0]);
				Token.AssignType(Token.ArgumentTokens[0]);
			}
			else
				Token.DataType = TEDBDataType.dtFLOAT;
		}

		/// <summary>
		/// The argument must be numeric; the result is INTEGER, for example SIGN(-3.5) yields an
		/// INTEGER token.
		/// </summary>
		internal void ValidateSIGN(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFLOAT;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			CheckNumericTypes(Token.ArgumentTokens[0]);
			Token.DataType = TEDBDataType.dtINTEGER;
		}

		/// <summary>
		/// The first argument must be numeric and gives the result its type; an optional second
		/// argument must be an integer.
		/// </summary>
		internal void ValidateTRUNCATE(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			if ( Token.NumArguments == 2 )
			{
				ValidateNextToken(Token.ArgumentTokens[1]);
				CheckNotRowValue(Token.ArgumentTokens[1]);
				CheckNotArrayReference(Token.ArgumentTokens[1]);
			}
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtFLOAT;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			// This branch is guarded by a null test on the second argument rather than by
			// NumArguments, unlike the other optional-argument checks in this method.
			if ( (Token.ArgumentTokens[1] != null) && (Token.ArgumentTokens[1].TokenType == TEDBTokenType.ttDYNPARAMREF) )
			{
				Token.ArgumentTokens[1].SourceToken.DataType = TEDBDataType.dtINTEGER;
				AssignSourceType(Token.ArgumentTokens[1]);
			}
			CheckNumericTypes(Token.ArgumentTokens[0]);
			if ( Token.NumArguments == 2 )
				CheckIntegerTypes(Token.ArgumentTokens[1]);
			Token.AssignType(Token.ArgumentTokens[0]);
		}

		/// <summary>
		/// All three arguments are validated before ValidateMultipleExpressions is called with 1,
		/// the same starting value IIF uses; NULLIF, CASERESULT and COALESCE pass 0.
		/// </summary>
		internal void ValidateIFNULL(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			ValidateNextToken(Token.ArgumentTokens[2]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[1]);
			CheckNotRowValue(Token.ArgumentTokens[2]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			CheckNotArrayReference(Token.ArgumentTokens[2]);
			ValidateMultipleExpressions(1, Token);
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// The first argument is the condition and must be BOOLEAN, and a dynamic parameter in that
		/// position is typed BOOLEAN. The remaining arguments go to ValidateMultipleExpressions
		/// with 1.
		/// </summary>
		internal void ValidateIIF(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			ValidateNextToken(Token.ArgumentTokens[2]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[1]);
			CheckNotRowValue(Token.ArgumentTokens[2]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			CheckNotArrayReference(Token.ArgumentTokens[2]);
			if ( Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttDYNPARAMREF )
			{
				Token.ArgumentTokens[0].SourceToken.DataType = TEDBDataType.dtBOOLEAN;
				AssignSourceType(Token.ArgumentTokens[0]);
			}
			CheckBooleanTypes(Token.ArgumentTokens[0]);
			ValidateMultipleExpressions(1, Token);
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// The argument is optional; when one is present it must be a string. No result type is set
		/// here.
		/// </summary>
		internal void ValidateINTRANS(TEDBExprToken Token)
		{
			if ( Token.NumArguments == 1 )
			{
				ValidateNextToken(Token.ArgumentTokens[0]);
				CheckNotRowValue(Token.ArgumentTokens[0]);
				CheckNotArrayReference(Token.ArgumentTokens[0]);
				CheckStringTypes(Token.ArgumentTokens[0]);
			}
		}

		/// <summary>
		/// Both arguments are validated, then handed together to ValidateMultipleExpressions
		/// starting at 0. Only the first argument is checked for a row value.
		/// </summary>
		internal void ValidateNULLIF(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			ValidateMultipleExpressions(0, Token);
		}

		/// <summary>
		/// The only argument must be a query token; the result is always BOOLEAN.
		/// </summary>
		internal void ValidateEXISTS(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttQUERY });
			Token.DataType = TEDBDataType.dtBOOLEAN;
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// The result copies the type of the second argument; no type check is made on the first
		/// argument here.
		/// </summary>
		internal void ValidateICASE(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			CheckNotRowValue(Token.ArgumentTokens[0]);
			CheckNotRowValue(Token.ArgumentTokens[1]);
			CheckNotArrayReference(Token.ArgumentTokens[0]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			Token.AssignType(Token.ArgumentTokens[1]);
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// Every argument must be BOOLEAN, and each dynamic parameter is typed BOOLEAN before its
		/// check. With zero arguments the loop body never runs.
		/// </summary>
		internal void ValidateCASEOPTION(TEDBExprToken Token)
		{
			for (int LoopTemp1 = 0, LoopTemp2 = Token.NumArguments - 1; LoopTemp1 <= LoopTemp2; LoopTemp1 += 1)
			{
				int i = LoopTemp1;
				ValidateNextToken(Token.ArgumentTokens[i]);
				CheckNotRowValue(Token.ArgumentTokens[i]);
				CheckNotArrayReference(Token.ArgumentTokens[i]);
				if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
				{
					Token.ArgumentTokens[i].SourceToken.DataType = TEDBDataType.dtBOOLEAN;
					AssignSourceType(Token.ArgumentTokens[i]);
				}
				CheckBooleanTypes(Token.ArgumentTokens[i]);
			}
		}

		/// <summary>
		/// Every argument is validated first, then ValidateMultipleExpressions is called on all of
		/// them starting at 0.
		/// </summary>
		internal void ValidateCASERESULT(TEDBExprToken Token)
		{
			for (int LoopTemp1 = 0, LoopTemp2 = Token.NumArguments - 1; LoopTemp1 <= LoopTemp2; LoopTemp1 += 1)
			{
				int i = LoopTemp1;
				ValidateNextToken(Token.ArgumentTokens[i]);
				CheckNotRowValue(Token.ArgumentTokens[i]);
				CheckNotArrayReference(Token.ArgumentTokens[i]);
			}
			ValidateMultipleExpressions(0, Token);
		}

		internal void ValidateCOALESCE(TEDBExprToken Token)
		{
			// A single argument is reported through InvalidToken before any argument is validated.
			if (Token.NumArguments == 1)
				InvalidToken(Token, "the COALESCE function must contain more than one argument");
			for (int LoopTemp1 = 0, LoopTemp2 = Token.NumArguments - 1; LoopTemp1 <= LoopTemp2; LoopTemp1 += 1)
			{
				int i = LoopTemp1;
				ValidateNextToken(Token.ArgumentTokens[i]);
				CheckNotRowValue(Token.ArgumentTokens[i]);
				CheckNotArrayReference(Token.ArgumentTokens[i]);
			}
			ValidateMultipleExpressions(0, Token);
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// The argument must be a cursor reference; no result type is set here.
		/// </summary>
		internal void ValidateCOLCOUNT(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
		}

		/// <summary>
		/// The first argument must be a cursor reference and the second an integer; unlike the
		/// first, the second is also checked for row values and array references.
		/// </summary>
		internal void ValidateCOLNAME(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			ValidateNextToken(Token.ArgumentTokens[1]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
			CheckNotRowValue(Token.ArgumentTokens[1]);
			CheckNotArrayReference(Token.ArgumentTokens[1]);
			CheckIntegerTypes(Token.ArgumentTokens[1]);
		}

		/// <summary>
		/// Accepts only a cursor reference argument.
		/// </summary>
		internal void ValidateBOF(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
		}

		/// <summary>
		/// Accepts only a cursor reference argument.
		/// </summary>
		internal void ValidateEOF(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
		}

		/// <summary>
		/// Accepts only a cursor reference argument.
		/// </summary>
		internal void ValidateROWCOUNT(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
		}

		/// <summary>
		/// Accepts only a cursor reference argument.
		/// </summary>
		internal void ValidateSENSITIVE(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttCURSORREF });
		}

		/// <summary>
		/// The argument must be a statement reference rather than a cursor reference.
		/// </summary>
		internal void ValidateROWSAFFECTED(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttSTATEMENTREF });
		}

		/// <summary>
		/// The argument must be a statement reference.
		/// </summary>
		internal void ValidateSTMTRESULT(TEDBExprToken Token)
		{
			ValidateNextToken(Token.ArgumentTokens[0]);
			CheckTokenType(Token.ArgumentTokens[0], new TEDBTokenType[]{ TEDBTokenType.ttSTATEMENTREF });
		}

		/// <summary>
		/// No arguments are examined; the token is only passed to TransformBooleanExpr when that
		/// option is on.
		/// </summary>
		internal void ValidateABORTED(TEDBExprToken Token)
		{
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// No arguments are examined; the token is only passed to TransformBooleanExpr when that
		/// option is on.
		/// </summary>
		internal void ValidateLOADINGUPDATES(TEDBExprToken Token)
		{
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		/// <summary>
		/// When the call names the routine whose body encloses it (compared with SameString), the
		/// catalog lookup is skipped. The result type and the parameters then come from that parent
		/// routine token. Otherwise the name is bound through the catalog as a ttFUNCREF and
		/// parameters come from GetFunctionParamToken.
		/// </summary>
		internal void ValidateUDF(TEDBExprToken Token)
		{
			int i = 0;
			TEDBExprToken ParentToken = null;
			TEDBExprToken ParameterToken = null;
			bool LookupReference = false;
			ParentToken = edbexpr.GetParentRoutineToken(Token);
			if ((ParentToken != null) && edbstring.SameString(Token.Name, ParentToken.Name))
				LookupReference = true;
			if (!LookupReference)
			{
				BeginReadTokenCatalog(Token);
				BindReference(Token, TEDBTokenType.ttFUNCREF);
			}
			else
			{
				// The result takes DataType, SubType, Length, Scale and Collation from the parent
				// routine's ArgumentTokens[2].ArgumentTokens[0], and Position is set to 0.
				Token.DataType = ParentToken.ArgumentTokens[2].ArgumentTokens[0].DataType;
				Token.SubType = ParentToken.ArgumentTokens[2].ArgumentTokens[0].SubType;
				Token.Length = ParentToken.ArgumentTokens[2].ArgumentTokens[0].Length;
				Token.Scale = ParentToken.ArgumentTokens[2].ArgumentTokens[0].Scale;
				Token.Collation = ParentToken.ArgumentTokens[2].ArgumentTokens[0].Collation;
				Token.Position = 0;
			}
			// All arguments are validated before any of them is matched to a parameter, so their
			// types are known for CheckArgumentTypes.
			for (int LoopTemp1 = 0, LoopTemp2 = Token.NumArguments - 1; LoopTemp1 <= LoopTemp2; LoopTemp1 += 1)
			{
				i = LoopTemp1;
				ValidateNextToken(Token.ArgumentTokens[i]);
				CheckNotRowValue(Token.ArgumentTokens[i]);
				CheckNotArrayReference(Token.ArgumentTokens[i]);
			}
			if (LookupReference)
			{
				for (int LoopTemp3 = 0, LoopTemp4 = Token.NumArguments - 1; LoopTemp3 <= LoopTemp4; LoopTemp3 += 1)
				{
					i = LoopTemp3;
					ParameterToken = GetRoutineParamToken(ParentToken, i);
					// A null parameter token at index i means the call passes more arguments than
					// the routine declares; for example, a third argument to a two-parameter
					// routine is rejected.
					if (ParameterToken == null)
						InvalidToken(Token.ArgumentTokens[i], "invalid number of parameters specified");
					else
					{
						if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
						{
							// A dynamic parameter argument takes the declared parameter's full
							// type through AssignType.
							Token.ArgumentTokens[i].SourceToken.AssignType(ParameterToken);
							AssignSourceType(Token.ArgumentTokens[i]);
						}
						CheckArgumentTypes(Token.ArgumentTokens[i], ParameterToken);
					}
				}
			}
			else
			{
				for (int LoopTemp5 = 0, LoopTemp6 = Token.NumArguments - 1; LoopTemp5 <= LoopTemp6; LoopTemp5 += 1)
				{
					i = LoopTemp5;
					ParameterToken = GetFunctionParamToken(Token.Name, i);
					// Each parameter token from GetFunctionParamToken is freed in the finally
					// block after its argument is checked, even when InvalidToken is raised.
					// Tokens from GetRoutineParamToken are not freed here.
					try
					{
						if (ParameterToken == null)
							InvalidToken(Token.ArgumentTokens[i], "invalid number of parameters specified");
						else
						{
							if (Token.ArgumentTokens[i].TokenType == TEDBTokenType.ttDYNPARAMREF)
							{
								Token.ArgumentTokens[i].SourceToken.AssignType(ParameterToken);
								AssignSourceType(Token.ArgumentTokens[i]);
							}
							CheckArgumentTypes(Token.ArgumentTokens[i], ParameterToken);
						}
					}
					finally
					{
						{
							object tempObject2 = ParameterToken;
							edbcommon.FreeAndNil(ref tempObject2);
							ParameterToken = (TEDBExprToken)tempObject2;
						}
					}
				}
			}
			if (TransformBooleans)
				TransformBooleanExpr(Token);
		}

		internal void ValidateINSERT(TEDBExprToken Token)
		{
			// The INSERT token's first argument holds the statement parts by position: [0] a row
			// value, [2] the column list, [3] the VALUES rows, [4] a query, which is null when
			// VALUES is used, and [6] the table.
			TEDBExprToken ddlStatement = Token.ArgumentTokens[0];
			int i;
			int j;
			TEDBExprToken RowValueToken = ddlStatement.ArgumentTokens[0];
			// A row value Position of -1 is replaced by 0.
			if (RowValueToken.Position == -1)
				RowValueToken.Position = 0;
			// The table is bound before the columns so that the column list can be expanded or
			// validated against it.
			BeginReadTokenCatalog(ddlStatement.ArgumentTokens[6].ArgumentTokens[0]);
			BindReference(ddlStatement.ArgumentTokens[6].ArgumentTokens[0], TEDBTokenType.ttTABLEREF);
			// An empty column list is filled by ExpandAllInsertColumns from the bound table.
			if (ddlStatement.ArgumentTokens[2].NumArguments == 0)
				ExpandAllInsertColumns(ddlStatement.ArgumentTokens[6].ArgumentTokens[0], ddlStatement.ArgumentTokens[2]);
			else
			{
				for (int LoopTemp1 = 0, LoopTemp2 = ddlStatement.ArgumentTokens[2].NumArguments - 1; LoopTemp1 <= LoopTemp2; LoopTemp1 += 1)
				{
					i = LoopTemp1;
					ValidateNextToken(ddlStatement.ArgumentTokens[2].ArgumentTokens[i]);
				}
			}
			if (ddlStatement.ArgumentTokens[4] == null)
			{
				// While the VALUES rows are validated, FParamOperator is toINPUTOUTPUT; the
				// finally block resets it to toINPUT even when validation fails.
				FParamOperator = TEDBTokenOperator.toINPUTOUTPUT;
				try
				{
					for (int LoopTemp3 = 0, LoopTemp4 = ddlStatement.ArgumentTokens[3].NumArguments - 1; LoopTemp3 <= LoopTemp4; LoopTemp3 += 1)
					{
						i = LoopTemp3;
						// Each VALUES entry must be a row value with one value per column; for
						// example, a two-value row against three columns is rejected. Each value
						// is then type-checked against the column at the same position.
						CheckTokenType(ddlStatement.ArgumentTokens[3].ArgumentTokens[i], new TEDBTokenType[]{ TEDBTokenType.ttROWVALUE });
						ValidateNextToken(ddlStatement.ArgumentTokens[3].ArgumentTokens[i]);
						if (ddlStatement.ArgumentTokens[3].ArgumentTokens[i].NumArguments != ddlStatement.ArgumentTokens[2].NumArguments)
							InvalidToken(ddlStatement.ArgumentTokens[3].ArgumentTokens[i], "the number of INSERT values does not match the number of columns");
						for (int LoopTemp5 = 0, LoopTemp6 = ddlStatement.ArgumentTokens[3].ArgumentTokens[i].NumArguments - 1; LoopTemp5 <= LoopTemp6; LoopTemp5 += 1)
						{
							j = LoopTemp5;
							CheckArgumentTypes(ddlStatement.ArgumentTokens[3].ArgumentTokens[i].ArgumentTokens[j], ddlStatement.ArgumentTokens[2].ArgumentTokens[j]);
						}
					}
				}
				finally
				{
					FParamOperator = TEDBTokenOperator.toINPUT;
				}
			}
			else
			{
				// The query is validated first, then its argument count must equal the column
				// count. Each item of its ArgumentTokens[2] is type-checked against the column at
				// the same position.
				ValidateQuery(ddlStatement.ArgumentTokens[4]);
				if (GetNumArguments(ddlStatement.ArgumentTokens[4]) != ddlStatement.ArgumentTokens[2].NumArguments)
					InvalidToken(ddlStatement.ArgumentTokens[4].ArgumentTokens[2], "the number of INSERT values does not match the number of columns");
				for (int LoopTemp7 = 0, LoopTemp8 = ddlStatement.ArgumentTokens[2].NumArguments - 1; LoopTemp7 <= LoopTemp8; LoopTemp7 += 1)
				{
					j = LoopTemp7;
					CheckArgumentTypes(ddlStatement.ArgumentTokens[4].ArgumentTokens[2].ArgumentTokens[j], ddlStatement.ArgumentTokens[2].ArgumentTokens[j]);
				}
			}
		}
	}
	#endregion
}
