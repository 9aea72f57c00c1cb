/*
 * Parses calls to aggregate, string, cast, trim and date-part functions into function-reference
 * tokens for the expression tree. Every method creates a ttFUNCREF token and calls NextToken once,
 * so the current token must be the function name. It then requires '(', parses the arguments
 * through ParsePlusMinus or another parse level and attaches them with AddArgument. Keyword
 * variants are stored in TokenID or TokenOperator, and the method ends by requiring ')'.
 * Aggregates are refused unless poAllowAggregates is set. If anything throws, the partly built
 * token and the arguments already attached are released through edbexpr.FreeTokens before the
 * exception is rethrown.
 */
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	///<summary>
	/// Purpose: This unit provides the classes and types to represent<para/>
	/// a parser for expressions<para/>
	/// </summary>
	public partial class TEDBExprParser
	{
		/* Parsers */
		#region TEDBExprParser.ParseSUM
		internal TEDBExprToken ParseSUM(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			// Aggregates are accepted only when the caller passes poAllowAggregates. The check
			// runs before any token is allocated, so there is nothing to free if InvalidExpr
			// raises.
			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			// The token is created outside the try block so the catch can always reach it and
			// release it with everything added to it so far.
			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSUM);
			try
			{
				// Consumes the function name, so the next token must be the opening parenthesis.
				NextToken();
				ErrorIfNotSkipToken('(');
				// A leading DISTINCT keyword is recorded on the token as TokenID 1. Otherwise
				// TokenID is left as GetNewExprToken set it.
				if (SkipSymbol("DISTINCT"))
					Result.TokenID = 1;
				// Only poAllowAllColumns is masked out for the argument, and every other flag
				// passes through. For example, options holding poAllowAggregates |
				// poAllowAllColumns reach ParsePlusMinus as poAllowAggregates alone.
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				// FreeTokens takes Result by reference and releases it together with any argument
				// already attached. The bare throw keeps the original exception and its stack.
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseRUNSUM
		/// <summary>
		/// Same shape as ParseSUM, including the aggregate check and the DISTINCT flag in TokenID;
		/// only the operator differs (toRUNSUM).
		/// </summary>
		internal TEDBExprToken ParseRUNSUM(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			// Built before the try block so the catch below can always free it.
			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRUNSUM);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				// DISTINCT sets TokenID to 1, exactly as in ParseSUM.
				if (SkipSymbol("DISTINCT"))
					Result.TokenID = 1;
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseAVG
		/// <summary>
		/// Same shape as ParseSUM but produces toAVG; DISTINCT is recorded as TokenID 1.
		/// </summary>
		internal TEDBExprToken ParseAVG(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toAVG);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				if (SkipSymbol("DISTINCT"))
					Result.TokenID = 1;
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseSTDDEV
		/// <summary>
		/// Same shape as ParseSUM but produces toSTDDEV; DISTINCT is recorded as TokenID 1.
		/// </summary>
		internal TEDBExprToken ParseSTDDEV(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSTDDEV);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				if (SkipSymbol("DISTINCT"))
					Result.TokenID = 1;
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseMIN
		/// <summary>
		/// Like ParseSUM but with no DISTINCT check, so exactly one argument is parsed and TokenID
		/// is never set here.
		/// </summary>
		internal TEDBExprToken ParseMIN(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toMIN);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				// With no SkipSymbol("DISTINCT") step, a DISTINCT after '(' is left for
				// ParsePlusMinus to deal with as the start of the argument.
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseMAX
		/// <summary>
		/// Mirrors ParseMIN with toMAX: no DISTINCT handling, and exactly one argument.
		/// </summary>
		internal TEDBExprToken ParseMAX(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toMAX);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseCOUNT
		/// <summary>
		/// COUNT is the only function in this group whose argument can keep poAllowAllColumns, and
		/// that depends on whether DISTINCT is present.
		/// </summary>
		internal TEDBExprToken ParseCOUNT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOUNT);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				// Both branches add exactly one argument; they differ only in the options passed
				// down.
				if (SkipSymbol("DISTINCT"))
				{
					Result.TokenID = 1;
					// With DISTINCT the caller's options pass unchanged, so poAllowAllColumns is
					// neither added nor removed. If the caller did not set it, COUNT(DISTINCT ...)
					// cannot use it.
					Result.AddArgument(ParsePlusMinus(ParseOptions));
				}
				else
				{
					// Without DISTINCT, poAllowAllColumns is forced on by OR. Options with only
					// poAllowAggregates arrive as poAllowAggregates | poAllowAllColumns.
					Result.AddArgument(ParsePlusMinus(ParseOptions | TEDBParseOptions.poAllowAllColumns));
				}
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseLIST
		/// <summary>
		/// TokenID combines two keywords: 1 means DISTINCT, 2 means ORDERED, and 3 means DISTINCT
		/// followed by ORDERED. A second argument is optional.
		/// </summary>
		internal TEDBExprToken ParseLIST(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0)
			{
				InvalidExpr("aggregate functions not allowed");
			}

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLIST);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				// ORDERED is only tested after DISTINCT in this order. With "ORDERED DISTINCT",
				// TokenID becomes 2 and the DISTINCT is left to ParsePlusMinus.
				if (SkipSymbol("DISTINCT"))
				{
					Result.TokenID = 1;
					if (SkipSymbol("ORDERED"))
						Result.TokenID = 3;
				}
				else if (SkipSymbol("ORDERED"))
				{
					Result.TokenID = 2;
				}
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				// The optional second argument is introduced by USING or a comma. Without either,
				// the token has one argument and the closing parenthesis is expected next.
				if (SkipSymbol("USING") || SkipToken(','))
					Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseLOWER
		/// <summary>
		/// The result type is fixed as dtCHAR on the token before the argument is parsed; exactly
		/// one argument is taken.
		/// </summary>
		internal TEDBExprToken ParseLOWER(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOWER);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseUPPER
		/// <summary>
		/// Same as ParseLOWER with toUPPER: one argument and a dtCHAR result.
		/// </summary>
		internal TEDBExprToken ParseUPPER(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toUPPER);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseLEFT
		/// <summary>
		/// Takes exactly two arguments. The separator may be the keyword FOR or a comma, and one of
		/// them is required.
		/// </summary>
		internal TEDBExprToken ParseLEFT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLEFT);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				// SkipSymbol is tried before SkipToken, so FOR wins. If neither matches,
				// ExpectedExpression reports the two accepted forms.
				if (!SkipSymbol("FOR") && !SkipToken(','))
					ExpectedExpression("FOR or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseRIGHT
		/// <summary>
		/// Same grammar as ParseLEFT with toRIGHT: two arguments separated by FOR or a comma,
		/// giving a dtCHAR result.
		/// </summary>
		internal TEDBExprToken ParseRIGHT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRIGHT);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("FOR") && !SkipToken(','))
					ExpectedExpression("FOR or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseREPEATSTR
		/// <summary>
		/// Same two-argument FOR-or-comma grammar as ParseLEFT, producing toREPEATSTR with a dtCHAR
		/// result.
		/// </summary>
		internal TEDBExprToken ParseREPEATSTR(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toREPEATSTR);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("FOR") && !SkipToken(','))
					ExpectedExpression("FOR or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseCONCAT
		/// <summary>
		/// Two arguments with a dtCHAR result; here the separator is WITH or a comma instead of
		/// FOR.
		/// </summary>
		internal TEDBExprToken ParseCONCAT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCONCAT);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("WITH") && !SkipToken(','))
					ExpectedExpression("WITH or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseLENGTH
		/// <summary>
		/// One argument, and unlike the string functions above, the result type is dtINTEGER.
		/// </summary>
		internal TEDBExprToken ParseLENGTH(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLENGTH);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtINTEGER;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseSUBSTRING
		/// <summary>
		/// Takes two or three arguments. The FROM (or comma) part is required and the FOR (or
		/// comma) part is optional.
		/// </summary>
		internal TEDBExprToken ParseSUBSTRING(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSUBSTRING);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("FROM") && !SkipToken(','))
					ExpectedExpression("FROM or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				// A second comma also counts as the optional FOR. "SUBSTRING(x FROM 2)" and
				// "SUBSTRING(x, 2)" give two arguments, while "SUBSTRING(x, 2, 3)" gives three.
				if (SkipSymbol("FOR") || SkipToken(','))
					Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseREPLACE
		/// <summary>
		/// Exactly three arguments in fixed order: the first, then WITH or a comma, the second,
		/// then IN or a comma, and the third.
		/// </summary>
		internal TEDBExprToken ParseREPLACE(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toREPLACE);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("WITH") && !SkipToken(','))
					ExpectedExpression("WITH or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				// This second separator is required, so two arguments followed by ')' are reported
				// as an error.
				if (!SkipSymbol("IN") && !SkipToken(','))
					ExpectedExpression("IN or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParsePOS
		/// <summary>
		/// Two arguments separated by IN or a comma, with a dtINTEGER result type.
		/// </summary>
		internal TEDBExprToken ParsePOS(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPOS);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtINTEGER;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("IN") && !SkipToken(','))
					ExpectedExpression("IN or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseOCCURS
		/// <summary>
		/// Same grammar as ParsePOS, giving toOCCURS and a dtINTEGER result.
		/// </summary>
		internal TEDBExprToken ParseOCCURS(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toOCCURS);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtINTEGER;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("IN") && !SkipToken(','))
					ExpectedExpression("IN or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseOPERATION
		/// <summary>
		/// Takes no arguments, and its parentheses are optional. If '(' follows the name, ')' must
		/// come right after it.
		/// </summary>
		internal TEDBExprToken ParseOPERATION(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toOPERATION);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				// When no '(' follows, the method returns after the name alone and leaves the next
				// token untouched.
				if (SkipToken('('))
					ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseCARDINALITY
		/// <summary>
		/// The single argument is parsed with ParseBinary rather than ParsePlusMinus. No DataType
		/// is assigned to the token here.
		/// </summary>
		internal TEDBExprToken ParseCARDINALITY(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCARDINALITY);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				// poAllowAllColumns is cleared for the argument, as in the other functions.
				Result.AddArgument(ParseBinary(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseCAST
		/// <summary>
		/// The argument is parsed with ParseOr, then a ttDATATYPE token is attached as the second
		/// argument. Formatting is parsed before the closing parenthesis.
		/// </summary>
		internal TEDBExprToken ParseCAST(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;
			TEDBExprToken TypeToken = null;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCAST);
			try
			{
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				// AS or a comma must separate the value from the target type.
				if (!SkipSymbol("AS") && !SkipToken(','))
					ExpectedExpression("AS or ,");
				TypeToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
				// The type token is attached before ParseDataType fills it in. If ParseDataType
				// throws, the catch frees it through Result.
				Result.AddArgument(TypeToken);
				ParseDataType(TypeToken, ParseOptions, false, false);
				// ParseFormatting works on Result, not on TypeToken, so anything it parses is
				// attached to the cast itself.
				ParseFormatting(Result);
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseTRIM
		/// <summary>
		/// The operator starts as toNONE and is chosen by a required LEADING, TRAILING or BOTH
		/// keyword. The token gets two arguments: first the value from ParseValue, then the
		/// expression after FROM or a comma.
		/// </summary>
		internal TEDBExprToken ParseTRIM(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNONE);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				ErrorIfNotSkipToken('(');
				// If no keyword matches, ExpectedExpression is called and the operator stays
				// toNONE.
				if (SkipSymbol("LEADING"))
					Result.TokenOperator = TEDBTokenOperator.toTRIMLEADING;
				else if (SkipSymbol("TRAILING"))
					Result.TokenOperator = TEDBTokenOperator.toTRIMTRAILING;
				else if (SkipSymbol("BOTH"))
					Result.TokenOperator = TEDBTokenOperator.toTRIMBOTH;
				else
					ExpectedExpression("LEADING, TRAILING, BOTH");
				// The first argument is parsed with ParseValue, which is narrower than the
				// ParsePlusMinus level used for the second argument.
				Result.AddArgument(ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				if (!SkipSymbol("FROM") && !SkipToken(','))
					ExpectedExpression("FROM or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseTRIMBOTH
		/// <summary>
		/// Gives the same two-argument shape as TRIM(BOTH ' ' FROM x) by adding a one-character
		/// space constant as argument 0. Only the parenthesised expression is parsed from the
		/// input.
		/// </summary>
		internal TEDBExprToken ParseTRIMBOTH(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;
			TEDBExprToken TrimToken;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMBOTH);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
				// Result has no arguments before this step, so the constant just added sits at
				// index 0 and is read back from there.
				TrimToken = Result.ArgumentTokens[0];
				TrimToken.DataType = TEDBDataType.dtCHAR;
				// Length 1 matches the single-space constant assigned on the next lines.
				TrimToken.Length = 1;
				TrimToken.TokenConstant = " ";
				ErrorIfNotSkipToken('(');
				// The real source expression becomes argument 1, after the constant.
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseTRIMLEADING
		/// <summary>
		/// Same construction as ParseTRIMBOTH with toTRIMLEADING: a space constant as argument 0,
		/// then the parsed expression as argument 1.
		/// </summary>
		internal TEDBExprToken ParseTRIMLEADING(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;
			TEDBExprToken TrimToken;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMLEADING);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
				TrimToken = Result.ArgumentTokens[0];
				TrimToken.DataType = TEDBDataType.dtCHAR;
				TrimToken.Length = 1;
				TrimToken.TokenConstant = " ";
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseTRIMTRAILING
		/// <summary>
		/// Same construction as ParseTRIMBOTH with toTRIMTRAILING: a space constant as argument 0,
		/// then the parsed expression as argument 1.
		/// </summary>
		internal TEDBExprToken ParseTRIMTRAILING(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;
			TEDBExprToken TrimToken;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMTRAILING);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtCHAR;
				Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
				TrimToken = Result.ArgumentTokens[0];
				TrimToken.DataType = TEDBDataType.dtCHAR;
				TrimToken.Length = 1;
				TrimToken.TokenConstant = " ";
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion

		#region TEDBExprParser.ParseEXTRACT
		/// <summary>
		/// Always produces an integer result. The operator is chosen by a required date-part
		/// keyword, and exactly one argument follows FROM or a comma.
		/// </summary>
		internal TEDBExprToken ParseEXTRACT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result;

			Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNONE);
			try
			{
				NextToken();
				Result.DataType = TEDBDataType.dtINTEGER;
				ErrorIfNotSkipToken('(');
				// Each accepted keyword maps to one toEXTRACT operator, and the keywords are
				// tested in the order written.
				if (SkipSymbol("YEAR"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTYEAR;
				else if (SkipSymbol("MONTH"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTMONTH;
				else if (SkipSymbol("WEEK"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTWEEK;
				else if (SkipSymbol("DAY"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTDAY;
				else if (SkipSymbol("DAYOFWEEK"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTDAYOFWEEK;
				else if (SkipSymbol("DAYOFYEAR"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTDAYOFYEAR;
				else if (SkipSymbol("HOUR"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTHOUR;
				else if (SkipSymbol("MINUTE"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTMINUTE;
				else if (SkipSymbol("SECOND"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTSECOND;
				else if (SkipSymbol("MSECOND"))
					Result.TokenOperator = TEDBTokenOperator.toEXTRACTMSECOND;
				else
					ExpectedExpression("YEAR, MONTH, WEEK, DAY, DAYOFWEEK, DAYOFYEAR, HOUR, MINUTE, SECOND, MSECOND");
				// The separator is checked even when no keyword matched above, which leaves the
				// operator as toNONE.
				if (!SkipSymbol("FROM") && !SkipToken(','))
					ExpectedExpression("FROM or ,");
				Result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
				ErrorIfNotSkipToken(')');
			}
			catch
			{
				edbexpr.FreeTokens(ref Result);
				throw;
			}

			return Result;
		}
		#endregion
	}
}
