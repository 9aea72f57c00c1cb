/*
 * Parses the routine and object-definition parts of the SQL grammar into trees of TEDBExprToken:
 * parameter lists, RETURNS, labelled BEGIN…END blocks, and CREATE-style bodies for databases,
 * users, jobs, triggers, indexes, text indexes, views and functions. Each parser reads from the
 * shared token cursor (CheckSymbol, SkipSymbol, NextToken) and appends child tokens in a fixed
 * slot order, adding null for absent optional parts so that consumers can find each part by
 * position. Routine bodies come from ParseBlock, which calls ParseControl for statements and
 * itself for nested BEGIN blocks. Job, trigger, view and function parsers call MarkLiteral before
 * parsing, so LiteralString holds the source text that is then stored in the token's
 * TokenConstant.
 */
using System;
using System.Runtime.CompilerServices;

namespace edbexpr
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Builds one ttPARAM token. An optional mode word comes first: none or IN gives toINPUT,
		/// OUT gives toOUTPUT, INOUT gives toINPUTOUTPUT. OUT and INOUT are rejected unless
		/// poAllowOutParameters is set. A symbol naming the parameter must follow.
		/// </summary>
		protected internal TEDBExprToken ParseParam(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = null;

			try
			{
				if (CheckSymbol("IN"))
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUT);
					NextToken();
				}
				else if (CheckSymbol("OUT"))
				{
					if ((int)(ParseOptions & TEDBParseOptions.poAllowOutParameters) == 0)
					{
						InvalidExpr("output parameters not allowed");
					}
					tmpResult = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toOUTPUT);
					NextToken();
				}
				else if (CheckSymbol("INOUT"))
				{
					if ((int)(ParseOptions & TEDBParseOptions.poAllowOutParameters) == 0)
					{
						InvalidExpr("output parameters not allowed");
					}
					tmpResult = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUTOUTPUT);
					NextToken();
				}
				else
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUT);
				}
				if (TokenIsSymbol())
				{
					tmpResult.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("parameter name");
				}
			}
			catch (Exception E)
			{
				// On failure the partially built token goes to FreeTokens and the original
				// exception is rethrown, so the caller never receives a half-filled token. Every
				// parser with a try block in this file follows the same pattern.
				object _E2 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E2;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Always returns a ttCLAUSE, even under poNoParameters or when no '(' follows; in those
		/// cases the clause has no arguments. Each parameter token gets two children: [0] its
		/// ttDATATYPE and [1] a DESCRIPTION value or null. Example: "(IN A INTEGER, OUT B
		/// VARCHAR(10) DESCRIPTION 'x')" yields two ttPARAM children, and the second has a non-null
		/// description slot.
		/// </summary>
		protected internal TEDBExprToken ParseParams(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);
			TEDBExprToken Token = default(TEDBExprToken), SubToken = default(TEDBExprToken);

			tmpResult = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);

			Token = null;

			SubToken = null;

			try
			{
				if ((int)(ParseOptions & TEDBParseOptions.poNoParameters) == 0)
				{
					if (SkipToken('('))
					{
						// An immediate ')' gives an empty list, so "()" is accepted.
						if (!CheckToken(')'))
						{
							do
							{
								Token = ParseParam(ParseOptions);
								tmpResult.AddArgument(Token);
								// The datatype token is attached to the parameter before
								// ParseDataType fills it. If parsing fails, it is already inside
								// the tree that FreeTokens receives.
								SubToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
								Token.AddArgument(SubToken);
								ParseDataType(SubToken, ParseOptions, false, false);
								if (SkipSymbol("DESCRIPTION"))
								{
									Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
								}
								else
								{
									Token.AddArgument(null);
								}
							} while (SkipToken(','));
						}
						ErrorIfNotSkipToken(')');
					}
				}
			}
			catch (Exception E)
			{
				object _E2 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E2;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Produces a clause holding a single toRESULT parameter named "Result", whose only child
		/// is the parsed return datatype. This matches the shape ParseParams builds, so a return
		/// value can be handled like a parameter.
		/// </summary>
		protected internal TEDBExprToken ParseReturns(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);
			TEDBExprToken Token = default(TEDBExprToken), SubToken = default(TEDBExprToken);

			tmpResult = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);

			try
			{
				Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toRESULT);
				Token.Name = "Result";
				tmpResult.AddArgument(Token);
				SubToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
				Token.AddArgument(SubToken);
				ParseDataType(SubToken, ParseOptions, false, false);
			}
			catch (Exception E)
			{
				object _E2 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E2;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Returns a clause with exactly seven argument slots, one per entry of SHORT_DAYNAMES. A
		/// named day fills slot I-1 with a constant holding that name, and unnamed days stay null.
		/// Example: "WED, MON" fills the two slots whose SHORT_DAYNAMES entries match and leaves
		/// five null.
		/// </summary>
		protected internal TEDBExprToken ParseDays()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			int I = 0;
			bool DayFound = false;

			tmpResult = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);

			try
			{
				// Pre-filling seven nulls lets the loop below index ArgumentTokens directly by day
				// position, and lets a non-null slot detect a repeated day.
				I = 7;
				do
				{
					tmpResult.AddArgument(null);
				--I;} while (!(I == 0));

				do
				{
					DayFound = false;
					I = 1;
					do
					{
						if (CheckSymbol(edbconfig.Units.edbconfig.SHORT_DAYNAMES[I - 1]))
						{
							DayFound = true;
							if (tmpResult.ArgumentTokens[I - 1] == null)
							{
								tmpResult.ArgumentTokens[I - 1] = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
								tmpResult.ArgumentTokens[I - 1].TokenConstant = edbconfig.Units.edbconfig.SHORT_DAYNAMES[I - 1];
							}
							else
							{
								InvalidExpr("duplicate day specified");
							}
							NextToken();
							break;
						}
					++I;} while (!(I == 8));
					if (!DayFound)
					{
						InvalidExpr("at least one day must be specified");
					}
				} while (SkipToken(','));
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Parses a single day name into a constant whose TokenConstant is its 1-based position in
		/// SHORT_DAYNAMES as a string. For example, a match on the third entry gives "3". The
		/// DataType is set to 6, the same value ParseJob uses for its ordinal constant.
		/// </summary>
		protected internal TEDBExprToken ParseDay()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			int I = 0;
			bool DayFound = false;

			tmpResult = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);

			try
			{
				tmpResult.DataType = 6;
				DayFound = false;
				I = 1;
				do
				{
					if (CheckSymbol(edbconfig.Units.edbconfig.SHORT_DAYNAMES[I - 1]))
					{
						DayFound = true;
						tmpResult.TokenConstant = edbstring.Units.edbstring.IntToString(I);
						NextToken();
						break;
					}
				++I;} while (!(I == 8));
				if (!DayFound)
				{
					InvalidExpr("a day must be specified");
				}
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Same scheme as ParseDays, with twelve slots indexed by SHORT_MONTHNAMES. Duplicate
		/// months and empty entries are reported as errors, and unlisted months stay null.
		/// </summary>
		protected internal TEDBExprToken ParseMonths()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			int I = 0;
			bool MonthFound = false;

			tmpResult = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);

			try
			{
				I = 12;
				do
				{
					tmpResult.AddArgument(null);
				--I;} while (!(I == 0));

				do
				{
					MonthFound = false;
					I = 1;
					do
					{
						if (CheckSymbol(edbconfig.Units.edbconfig.SHORT_MONTHNAMES[I - 1]))
						{
							MonthFound = true;
							if (tmpResult.ArgumentTokens[I - 1] == null)
							{
								tmpResult.ArgumentTokens[I - 1] = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
								tmpResult.ArgumentTokens[I - 1].TokenConstant = edbconfig.Units.edbconfig.SHORT_MONTHNAMES[I - 1];
							}
							else
							{
								InvalidExpr("duplicate month specified");
							}
							NextToken();
							break;
						}
					++I;} while (!(I == 13));
					if (!MonthFound)
					{
						InvalidExpr("at least one month must be specified");
					}
				} while (SkipToken(','));
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Returns the statement terminator character of the expression being parsed, which block
		/// and statement parsers require after each statement.
		/// </summary>
		protected internal char LineTerm()
		{
			char tmpResult = FExpr.LineTerm;

			return tmpResult;
		}

		/// <summary>
		/// Returns "" without consuming anything when the current token is one of the statement
		/// keywords listed, since such a token starts a statement rather than a label. Otherwise it
		/// reads "name:" and requires a BEGIN, LOOP, REPEAT, WHILE or FOR to follow, because only
		/// those statements can carry a label.
		/// </summary>
		protected internal string ParseLabel()
		{
			string tmpResult = "";

			if (!CheckSymbol("BEGIN") && !CheckSymbol("DECLARE") && !CheckSymbol("RAISE") && !CheckSymbol("SET") && !CheckSymbol("ABORT") && !CheckSymbol("IF") && !CheckSymbol("CASE") && !CheckSymbol("ITERATE") && !CheckSymbol("LEAVE") && !CheckSymbol("LOOP") && !CheckSymbol("REPEAT") && !CheckSymbol("WHILE") && !CheckSymbol("FOR") && !CheckSymbol("USE") && !CheckSymbol("OPEN") && !CheckSymbol("CLOSE") && !CheckSymbol("FETCH") && !CheckSymbol("CALL") && !CheckSymbol("PREPARE") && !CheckSymbol("EXECUTE") && !CheckSymbol("UNPREPARE") && !CheckSymbol("INSERT") && !CheckSymbol("UPDATE") && !CheckSymbol("DELETE"))
			{
				if (TokenIsSymbol())
				{
					tmpResult = TokenAsString;
					NextToken();
					ErrorIfNotSkipToken(':');
					if (!CheckSymbol("BEGIN") && !CheckSymbol("LOOP") && !CheckSymbol("REPEAT") && !CheckSymbol("WHILE") && !CheckSymbol("FOR"))
					{
						ExpectedExpression("BEGIN, LOOP, REPEAT, WHILE, FOR");
					}
				}
				else
				{
					ExpectedExpression("label name");
				}
			}

			return tmpResult;
		}

		/// <summary>
		/// Result arguments are always four slots: [0] DECLARE clause, [1] statement clause, [2]
		/// RETURN control or null, [3] EXCEPTION clause or null. With poRequireNamedBlock the block
		/// must start with BEGIN, is marked toNAMED, and must end with END. Without that option, no
		/// BEGIN or END is consumed, and the block is a statement list that stops at the keyword
		/// closing the enclosing construct.
		/// </summary>
		protected internal TEDBExprToken ParseBlock(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			TEDBParseOptions SubOptions = default(TEDBParseOptions);

			TEDBExprToken BlockClause = default(TEDBExprToken), DeclareClause = default(TEDBExprToken), ExceptionClause = default(TEDBExprToken), ReturnToken = default(TEDBExprToken);

			string _Label;
			// The label is read before the try block, and before BEGIN is consumed. A label in
			// front of BEGIN therefore names the block instead of being handed to a statement.
			_Label = ParseLabel();

			if ((int)(ParseOptions & TEDBParseOptions.poRequireNamedBlock) != 0)
			{
				ErrorIfNotSkipSymbol("BEGIN");
				tmpResult = GetNewExprToken(TEDBTokenType.ttBLOCK, TEDBTokenOperator.toNAMED);
			}
			else
			{
				tmpResult = GetNewExprToken(TEDBTokenType.ttBLOCK, TEDBTokenOperator.toNONE);
			}

			DeclareClause = null;

			BlockClause = null;

			ReturnToken = null;

			ExceptionClause = null;

			try
			{
				if (tmpResult.TokenOperator == TEDBTokenOperator.toNAMED)
				{
					tmpResult.Name = _Label;
					// Clearing the label after it is stored on the named block means the
					// statements inside receive "" rather than the block's label. In an unnamed
					// block, every ParseControl call in the statement loop is passed the label.
					_Label = "";
				}
				DeclareClause = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
				tmpResult.AddArgument(DeclareClause);
				if (tmpResult.TokenOperator == TEDBTokenOperator.toNAMED)
				{
					// DECLARE statements are accepted only at the start of a named block, before
					// any other statement. Each one is parsed with declarations allowed and a line
					// terminator required.
					while (CheckSymbol("DECLARE"))
					{
						DeclareClause.AddArgument(ParseControl(ParseOptions | TEDBParseOptions.poAllowDeclarations | TEDBParseOptions.poRequireLineTerm, ""));
					}
				}
				BlockClause = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
				tmpResult.AddArgument(BlockClause);
				if (tmpResult.TokenOperator == TEDBTokenOperator.toNAMED)
				{
					// Nested statements always need a line terminator, and the mask clears certain
					// option bits so they do not carry into the statements. Nested BEGIN blocks
					// get poRequireNamedBlock back explicitly.
					SubOptions = (TEDBParseOptions)((uint)(ParseOptions | TEDBParseOptions.poRequireLineTerm) & ~1081344u);
					while (!CheckSymbol("END") && !CheckSymbol("EXCEPTION") && !CheckSymbol("RETURN"))
					{
						if (CheckSymbol("BEGIN"))
						{
							BlockClause.AddArgument(ParseBlock(SubOptions | TEDBParseOptions.poRequireNamedBlock));
						}
						else
						{
							BlockClause.AddArgument(ParseControl(SubOptions, _Label));
						}
					}
				}
				else
				{
					SubOptions = (TEDBParseOptions)((uint)(ParseOptions | TEDBParseOptions.poRequireLineTerm) & ~1212416u);
					// An unnamed block clears a different set of bits and also stops at ELSEIF,
					// ELSE, WHEN and UNTIL. Those keywords are left unconsumed for the caller that
					// owns them.
					while (!CheckSymbol("END") && !CheckSymbol("EXCEPTION") && !CheckSymbol("ELSEIF") && !CheckSymbol("ELSE") && !CheckSymbol("WHEN") && !CheckSymbol("UNTIL") && !CheckSymbol("RETURN"))
					{
						if (CheckSymbol("BEGIN"))
						{
							BlockClause.AddArgument(ParseBlock(SubOptions | TEDBParseOptions.poRequireNamedBlock));
						}
						else
						{
							BlockClause.AddArgument(ParseControl(SubOptions, _Label));
						}
					}
				}
				// RETURN is only legal when the caller passed poRequireReturn, as ParseFunction
				// does. The returned expression is parsed with ParseOr and must be followed by the
				// line terminator.
				if (CheckSymbol("RETURN"))
				{
					if ((int)(ParseOptions & TEDBParseOptions.poRequireReturn) == 0)
					{
						InvalidExpr("RETURN statement not allowed");
					}
					NextToken();
					ReturnToken = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toRETURN);
					tmpResult.AddArgument(ReturnToken);
					ReturnToken.AddArgument(ParseOr(ParseOptions));
					ErrorIfNotSkipToken(LineTerm());
				}
				else
				{
					tmpResult.AddArgument(null);
				}
				if (CheckSymbol("EXCEPTION"))
				{
					NextToken();
					ExceptionClause = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
					tmpResult.AddArgument(ExceptionClause);
					// Handlers in the EXCEPTION section are parsed with poAllowExceptionHandling
					// added to the options of the statement section. They stop at the same keyword
					// set as an unnamed block.
					SubOptions = (TEDBParseOptions)((uint)SubOptions | (uint)TEDBParseOptions.poAllowExceptionHandling);
					while (!CheckSymbol("END") && !CheckSymbol("EXCEPTION") && !CheckSymbol("ELSEIF") && !CheckSymbol("ELSE") && !CheckSymbol("WHEN") && !CheckSymbol("UNTIL") && !CheckSymbol("RETURN"))
					{
						if (CheckSymbol("BEGIN"))
						{
							ExceptionClause.AddArgument(ParseBlock(SubOptions | TEDBParseOptions.poRequireNamedBlock));
						}
						else
						{
							ExceptionClause.AddArgument(ParseControl(SubOptions, _Label));
						}
					}
				}
				else
				{
					tmpResult.AddArgument(null);
				}
				if (tmpResult.TokenOperator == TEDBTokenOperator.toNAMED)
				{
					ErrorIfNotSkipSymbol("END");
					// After END, a nested block needs the line terminator. A top-level routine
					// with poCheckEndRoutine instead requires that no text remains: FTokenPos at
					// or before ExpressionLength means trailing input, which is reported as an
					// error.
					if ((int)(ParseOptions & TEDBParseOptions.poRequireLineTerm) != 0)
					{
						ErrorIfNotSkipToken(LineTerm());
					}
					else if ((int)(ParseOptions & TEDBParseOptions.poCheckEndRoutine) != 0)
					{
						if (FTokenPos <= FExpr.ExpressionLength)
						{
							ExpectedExpression("end of expression");
						}
					}
				}
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Reads a bare symbol into a ttVARIABLE token. The ref variant below builds a
		/// ttVARIABLEREF and also parses column options after the name.
		/// </summary>
		protected internal TEDBExprToken ParseVariableName()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = null;

			try
			{
				if (TokenIsSymbol())
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttVARIABLE, TEDBTokenOperator.toNONE);
					tmpResult.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("variable name");
				}
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		protected internal TEDBExprToken ParseVariableRef(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = null;

			try
			{
				if (TokenIsSymbol())
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttVARIABLEREF, TEDBTokenOperator.toNONE);
					tmpResult.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("variable name");
				}
				ParseColumnOptions(tmpResult, ParseOptions);
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// Statement name and statement reference differ only in the token type produced,
		/// ttSTATEMENT versus ttSTATEMENTREF.
		/// </summary>
		protected internal TEDBExprToken ParseStatementName()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = null;

			try
			{
				if (TokenIsSymbol())
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttSTATEMENT, TEDBTokenOperator.toNONE);
					tmpResult.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("statement name");
				}
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		protected internal TEDBExprToken ParseStatementRef()
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = null;

			try
			{
				if (TokenIsSymbol())
				{
					tmpResult = GetNewExprToken(TEDBTokenType.ttSTATEMENTREF, TEDBTokenOperator.toNONE);
					tmpResult.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("statement name");
				}
			}
			catch (Exception E)
			{
				object _E3 = E is RuntimeWrappedException ? ((RuntimeWrappedException) E).WrappedException : E; Borland.Delphi.Units.System.ahy= _E3;
				edbexpr.Units.edbexpr.FreeTokens(ref tmpResult);
				throw;
			}

			return tmpResult;
		}

		/// <summary>
		/// A routine body is a block that must be named, so it always begins with BEGIN and ends
		/// with END.
		/// </summary>
		protected internal TEDBExprToken ParseRoutine(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken tmpResult = default(TEDBExprToken);

			tmpResult = ParseBlock(ParseOptions | TEDBParseOptions.poRequireNamedBlock);

			return tmpResult;
		}

		/// <summary>
		/// Appends four slots to Token: the database name, then the PATH value or null for IN
		/// MEMORY, then a constant "TRUE" for ENCRYPTED CATALOG or null, then the DESCRIPTION value
		/// or null.
		/// </summary>
		protected internal void ParseDatabase(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			Token.AddArgument(ParseDatabaseName());
			if (SkipSymbol("PATH"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				ErrorIfNotSkipSymbol("IN");
				ErrorIfNotSkipSymbol("MEMORY");
				Token.AddArgument(null);
			}
			if (SkipSymbol("ENCRYPTED"))
			{
				ErrorIfNotSkipSymbol("CATALOG");
				TEDBExprToken EncryptedToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				EncryptedToken.TokenConstant = "TRUE";
				Token.AddArgument(EncryptedToken);
			}
			else
			{
				Token.AddArgument(null);
			}
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// Appends the user name, the PASSWORD value and the DESCRIPTION value or null. PASSWORD is
		/// mandatory.
		/// </summary>
		protected internal void ParseUser(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			Token.AddArgument(ParseUserName());
			ErrorIfNotSkipSymbol("PASSWORD");
			Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// Token slots, in order: job name, run-as user, FROM value, TO value, recurrence clause,
		/// five schedule slots, BETWEEN value, AND value, CATEGORY or null, DESCRIPTION or null.
		/// The five schedule slots are interval, days, day-of-month, ordinal day and months. The
		/// recurrence clause's TokenID selects the kind: 0 ONCE, 1 DAILY, 2 WEEKLY, 3 MONTHLY, 4
		/// EVERY n DAYS, 5 EVERY n WEEKS.
		/// </summary>
		protected internal void ParseJob(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken JobToken = default(TEDBExprToken), SubToken = default(TEDBExprToken), RecurrenceToken = default(TEDBExprToken);

			JobToken = ParseJobName();
			Token.AddArgument(JobToken);
			ErrorIfNotSkipSymbol("RUN");
			ErrorIfNotSkipSymbol("AS");
			Token.AddArgument(ParseUserName());
			ErrorIfNotSkipSymbol("FROM");
			Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			ErrorIfNotSkipSymbol("TO");
			Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			RecurrenceToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(RecurrenceToken);
			if (SkipSymbol("ONCE"))
			{
				RecurrenceToken.TokenID = 0;
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
			}
			else if (SkipSymbol("DAILY"))
			{
				RecurrenceToken.TokenID = 1;
				// Every branch adds exactly five schedule slots, counting the interval that EVERY
				// adds before its sub-branch. This keeps the BETWEEN and later slots at fixed
				// positions.
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
			}
			else if (SkipSymbol("WEEKLY"))
			{
				RecurrenceToken.TokenID = 2;
				Token.AddArgument(null);
				ErrorIfNotSkipSymbol("ON");
				Token.AddArgument(ParseDays());
				Token.AddArgument(null);
				Token.AddArgument(null);
				Token.AddArgument(null);
			}
			else if (SkipSymbol("MONTHLY"))
			{
				RecurrenceToken.TokenID = 3;
				Token.AddArgument(null);
				Token.AddArgument(null);
				ErrorIfNotSkipSymbol("ON");
				// MONTHLY takes either "DAY n", which fills day-of-month, or an ordinal and a
				// weekday, which fills the ordinal slot. Example: "ON SECOND TUE OF JAN" produces
				// an ordinal constant "2" whose child is ParseDay's weekday constant, followed by
				// the months clause.
				if (SkipSymbol("DAY"))
				{
					Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
					Token.AddArgument(null);
				}
				else
				{
					Token.AddArgument(null);
					SubToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					SubToken.DataType = 6;
					Token.AddArgument(SubToken);
					if (SkipSymbol("FIRST"))
					{
						SubToken.TokenConstant = edbstring.Units.edbstring.IntToString(1);
					}
					else if (SkipSymbol("SECOND"))
					{
						SubToken.TokenConstant = edbstring.Units.edbstring.IntToString(2);
					}
					else if (SkipSymbol("THIRD"))
					{
						SubToken.TokenConstant = edbstring.Units.edbstring.IntToString(3);
					}
					else if (SkipSymbol("FOURTH"))
					{
						SubToken.TokenConstant = edbstring.Units.edbstring.IntToString(4);
					}
					else if (SkipSymbol("LAST"))
					{
						// LAST is encoded as 5, after FIRST to FOURTH (1–4). If none of these
						// words appears, the ordinal constant keeps whatever GetNewExprToken gave
						// it.
						SubToken.TokenConstant = edbstring.Units.edbstring.IntToString(5);
					}
					SubToken.AddArgument(ParseDay());
				}
				ErrorIfNotSkipSymbol("OF");
				Token.AddArgument(ParseMonths());
			}
			else if (SkipSymbol("EVERY"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
				if (SkipSymbol("DAYS"))
				{
					RecurrenceToken.TokenID = 4;
					Token.AddArgument(null);
					Token.AddArgument(null);
					Token.AddArgument(null);
					Token.AddArgument(null);
				}
				else if (SkipSymbol("WEEKS"))
				{
					RecurrenceToken.TokenID = 5;
					ErrorIfNotSkipSymbol("ON");
					Token.AddArgument(ParseDays());
					Token.AddArgument(null);
					Token.AddArgument(null);
					Token.AddArgument(null);
				}
				else
				{
					ExpectedExpression("DAYS, WEEKS");
				}
			}
			else
			{
				ExpectedExpression("ONCE, DAILY, WEEKLY, MONTHLY, EVERY");
			}
			ErrorIfNotSkipSymbol("BETWEEN");
			Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			ErrorIfNotSkipSymbol("AND");
			Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			if (SkipSymbol("CATEGORY"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
			// The job routine takes no parameters, so an empty params clause is stored. It is
			// followed by four null slots and then the body, which is parsed with
			// poAllowDatabaseUse.
			JobToken.AddArgument(ParseParams(TEDBParseOptions.poNoParameters));
			JobToken.AddArgument(null);
			JobToken.AddArgument(null);
			JobToken.AddArgument(null);
			JobToken.AddArgument(null);
			// MarkLiteral is called just before the body, so LiteralString is the body source. It
			// is prefixed with JOB and the quoted job name plus CR LF to form TokenConstant.
			MarkLiteral();
			JobToken.AddArgument(ParseRoutine(ParseOptions | TEDBParseOptions.poAllowDatabaseUse));
			Token.TokenConstant = "JOB \"" + JobToken.Name + "\"" + "\r" + "\n" + LiteralString;
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// Sets TriggerToken.TokenOperator from BEFORE or AFTER combined with INSERT, UPDATE or
		/// DELETE. It then appends to Token the optional column list, the table, the trigger
		/// condition and the DESCRIPTION value.
		/// </summary>
		protected internal void ParseTrigger(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken TriggerToken = default(TEDBExprToken), ColumnToken = default(TEDBExprToken), RowsToken = default(TEDBExprToken), SubToken = default(TEDBExprToken);

			TriggerToken = ParseTriggerName();
			Token.AddArgument(TriggerToken);
			if (SkipSymbol("BEFORE"))
			{
				if (SkipSymbol("INSERT"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toBEFOREINSERT;
				}
				else if (SkipSymbol("UPDATE"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toBEFOREUPDATE;
				}
				else if (SkipSymbol("DELETE"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toBEFOREDELETE;
				}
				else
				{
					ExpectedExpression("INSERT, UPDATE, DELETE");
				}
			}
			else if (SkipSymbol("AFTER"))
			{
				if (SkipSymbol("INSERT"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toAFTERINSERT;
				}
				else if (SkipSymbol("UPDATE"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toAFTERUPDATE;
				}
				else if (SkipSymbol("DELETE"))
				{
					TriggerToken.TokenOperator = TEDBTokenOperator.toAFTERDELETE;
				}
				else
				{
					ExpectedExpression("INSERT, UPDATE, DELETE");
				}
			}
			else
			{
				ExpectedExpression("BEFORE, AFTER");
			}
			switch (TriggerToken.TokenOperator)
			{
				case TEDBTokenOperator.toAFTERUPDATE:
				case TEDBTokenOperator.toBEFOREUPDATE:
				{
					// Only UPDATE triggers accept "OF col, ...". The break inside the if leaves
					// the switch after the column clause is added, so the null below is added only
					// when OF is absent. Other trigger kinds always add null.
					if (SkipSymbol("OF"))
					{
						SubToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						Token.AddArgument(SubToken);
						do
						{
							ColumnToken = ParseColumnName();
							SubToken.AddArgument(ColumnToken);
						} while (SkipToken(','));
						break;
					}

					Token.AddArgument(null);
				}
				break;

				default:
				Token.AddArgument(null);
				break;
			}
			ErrorIfNotSkipSymbol("ON");
			// The table name is parsed with bit 512 of the options cleared.
			Token.AddArgument(ParseTableName((TEDBParseOptions)((uint)ParseOptions & ~512u), ""));
			Token.AddArgument(ParseTriggerCondition(ParseOptions));
			TriggerToken.AddArgument(ParseParams(TEDBParseOptions.poNoParameters));
			// The rows clause holds two ttROW tokens with TokenID 0 and 1, giving the body two row
			// references. It is followed by three null slots and then the routine.
			RowsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			TriggerToken.AddArgument(RowsToken);
			SubToken = GetNewExprToken(TEDBTokenType.ttROW, TEDBTokenOperator.toNONE);
			SubToken.TokenID = 0;
			RowsToken.AddArgument(SubToken);
			SubToken = GetNewExprToken(TEDBTokenType.ttROW, TEDBTokenOperator.toNONE);
			SubToken.TokenID = 1;
			RowsToken.AddArgument(SubToken);
			TriggerToken.AddArgument(null);
			TriggerToken.AddArgument(null);
			TriggerToken.AddArgument(null);
			MarkLiteral();
			TriggerToken.AddArgument(ParseRoutine(ParseOptions));
			// TokenConstant is TRIGGER, the quoted trigger name, CR LF and the body source
			// captured since MarkLiteral.
			Token.TokenConstant = "TRIGGER \"" + TriggerToken.Name + "\"" + "\r" + "\n" + LiteralString;
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// Appends the index name, the table, a clause of one or more columns (each may carry a
		/// sort direction through poAllowDirection), and the DESCRIPTION value or null.
		/// </summary>
		protected internal void ParseIndex(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken ColumnToken = default(TEDBExprToken), ColumnsToken = default(TEDBExprToken);

			Token.AddArgument(ParseIndexName());
			ErrorIfNotSkipSymbol("ON");
			Token.AddArgument(ParseTableName((TEDBParseOptions)((uint)ParseOptions & ~512u), ""));
			ErrorIfNotSkipToken('(');
			ColumnsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnsToken);
			do
			{
				ColumnToken = ParseColumnName();
				ColumnsToken.AddArgument(ColumnToken);
				ParseColumnOptions(ColumnToken, TEDBParseOptions.poAllowDirection);
			} while (SkipToken(','));
			ErrorIfNotSkipToken(')');
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// A text index takes exactly one column with no column options. Four optional parts follow
		/// in fixed order, each adding a value or null: DESCRIPTION, INDEXED WORD LENGTH, FILTER
		/// TYPE COLUMN and WORD GENERATOR.
		/// </summary>
		protected internal void ParseTextIndex(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken ColumnToken = default(TEDBExprToken), ColumnsToken = default(TEDBExprToken);

			Token.AddArgument(ParseIndexName());
			ErrorIfNotSkipSymbol("ON");
			Token.AddArgument(ParseTableName((TEDBParseOptions)((uint)ParseOptions & ~512u), ""));
			ErrorIfNotSkipToken('(');
			ColumnsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
			Token.AddArgument(ColumnsToken);
			ColumnToken = ParseColumnName();
			ColumnsToken.AddArgument(ColumnToken);
			ParseColumnOptions(ColumnToken, (TEDBParseOptions) 0u);
			ErrorIfNotSkipToken(')');
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
			if (SkipSymbol("INDEXED"))
			{
				ErrorIfNotSkipSymbol("WORD");
				ErrorIfNotSkipSymbol("LENGTH");
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
			if (SkipSymbol("FILTER"))
			{
				ErrorIfNotSkipSymbol("TYPE");
				ErrorIfNotSkipSymbol("COLUMN");
				Token.AddArgument(ParseColumnName());
			}
			else
			{
				Token.AddArgument(null);
			}
			if (SkipSymbol("WORD"))
			{
				ErrorIfNotSkipSymbol("GENERATOR");
				Token.AddArgument(ParseWordGeneratorName());
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// The view's query is parsed with bit 256 of the options cleared, and its source text
		/// becomes TokenConstant. WITH CHECK OPTION adds an empty clause as a flag, otherwise null.
		/// A DESCRIPTION slot follows.
		/// </summary>
		protected internal void ParseView(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			Token.AddArgument(ParseViewName());
			ErrorIfNotSkipSymbol("AS");
			MarkLiteral();
			Token.AddArgument(ParseQuery((TEDBParseOptions)((uint)ParseOptions & ~256u)));
			Token.TokenConstant = LiteralString;
			if (SkipSymbol("WITH"))
			{
				ErrorIfNotSkipSymbol("CHECK");
				ErrorIfNotSkipSymbol("OPTION");
				Token.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
			}
			else
			{
				Token.AddArgument(null);
			}
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

		/// <summary>
		/// FunctionToken slots: params, null, returns, null, external module name or null, routine
		/// body or null. Exactly one of the last two is set. Because MarkLiteral precedes the
		/// parameter list, the stored literal covers the parameters, RETURNS and the body or
		/// EXTERNAL clause.
		/// </summary>
		protected internal void ParseFunction(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken FunctionToken = default(TEDBExprToken);

			FunctionToken = ParseFunctionName();
			Token.AddArgument(FunctionToken);
			MarkLiteral();
			FunctionToken.AddArgument(ParseParams((TEDBParseOptions) 0u));
			FunctionToken.AddArgument(null);
			ErrorIfNotSkipSymbol("RETURNS");
			FunctionToken.AddArgument(ParseReturns((TEDBParseOptions) 0u));
			FunctionToken.AddArgument(null);
			if (SkipSymbol("EXTERNAL"))
			{
				ErrorIfNotSkipSymbol("NAME");
				FunctionToken.AddArgument(ParseModuleName());
				FunctionToken.AddArgument(null);
			}
			else
			{
				FunctionToken.AddArgument(null);
				// A function body is parsed with poRequireReturn, which ParseBlock needs in order
				// to accept a RETURN statement.
				FunctionToken.AddArgument(ParseRoutine(ParseOptions | TEDBParseOptions.poRequireReturn));
			}
			Token.TokenConstant = "FUNCTION \"" + FunctionToken.Name + "\"" + " " + LiteralString;
			if (SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue((TEDBParseOptions) 0u));
			}
			else
			{
				Token.AddArgument(null);
			}
		}
	}
}
