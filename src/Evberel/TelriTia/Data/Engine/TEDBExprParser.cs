/*
 * Builds function-call nodes of an expression tree, one method per built-in function, each
 * returning a ttFUNCREF token whose operator identifies the function and whose arguments are the
 * parsed sub-expressions. Every method creates its token, calls NextToken once, and then reads its
 * arguments by calling back into the class's other parse levels. Most methods wrap the arguments
 * in '(' and ')' with ',' or keyword separators, while ICASE reads WHEN/THEN/ELSE/END keywords
 * instead. Numeric functions mostly read arguments through ParsePlusMinus, and IIF, IFNULL,
 * NULLIF, ICASE and COALESCE use ParseOr. Several methods fix the result's DataType before any
 * argument is read; on any exception the partly built tree is handed to FreeTokens and the
 * exception is rethrown.
 */
namespace Evberel.TelriTia.Data.Engine {
	public partial class TEDBExprParser : object {
		/// <summary>
		/// ABS(x) takes exactly one argument. No DataType is assigned here, so it stays as
		/// GetNewExprToken set it, unlike the ftFloat functions below.
		/// </summary>
		internal TEDBExprToken ParseABS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toABS);
			try {
				// Advances past the token current on entry, so the '(' check applies to the token
				// after it; every method here starts this way.
				NextToken();
				ErrorIfNotSkipToken('(');
				// Each argument is parsed with the caller's options. Only ParseExpr checks for
				// trailing input, so the inner parse stops at ',' or ')'.
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				// The partly built node, including any arguments already added, goes to FreeTokens
				// before the rethrow, so on failure the caller only sees the exception. The same
				// cleanup closes every method.
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Accepts ROUND(x), ROUND(x TO n) and ROUND(x, n), giving one or two arguments; DataType
		/// is left unset here.
		/// </summary>
		internal TEDBExprToken ParseROUND(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROUND);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				// SkipSymbol is tried first, and || short-circuits, so the comma is only tested
				// when the keyword TO is absent.
				if (SkipSymbol("TO")  ||  SkipToken(',')) {
					// The second argument goes through ParseValue, a different production from the
					// ParsePlusMinus used for the first.
					Result.AddArgument(ParseValue(ParseOptions));
				};
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseACOS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toACOS);
			try {
				NextToken();
				// The type is fixed to ftFloat before the argument is parsed, so it never depends
				// on the argument's type; the other ftFloat functions do the same.
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseASIN(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toASIN);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseATAN(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toATAN);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// ATAN2 needs exactly two arguments, and only a comma separates them, with no TO form as
		/// in POWER.
		/// </summary>
		internal TEDBExprToken ParseATAN2(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toATAN2);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(',');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseCEILING(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCEILING);
			try {
				NextToken();
				// CEILING and FLOOR report ftInteger whatever the argument's type.
				Result.DataType = TEDBFieldType.ftInteger;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseCOS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOS);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseCOT(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOT);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseDEGREES(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toDEGREES);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseEXP(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEXP);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseFLOOR(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toFLOOR);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftInteger;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// LOG and LOG10 share this one-argument shape and differ only in the operator stored on
		/// the token.
		/// </summary>
		internal TEDBExprToken ParseLOG(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOG);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseLOG10(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOG10);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// The parentheses are optional, so PI and PI() both give a node with zero arguments.
		/// Anything between them, as in PI(1), fails at the ')' check.
		/// </summary>
		internal TEDBExprToken ParsePI(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPI);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				if (SkipToken('(')) {
					ErrorIfNotSkipToken(')');
				};
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// POWER needs two arguments, separated by either TO or a comma.
		/// </summary>
		internal TEDBExprToken ParsePOWER(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPOWER);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				if (!SkipSymbol("TO")  &&  !SkipToken(',')) {
					// This branch runs only when neither separator was skipped; it reports that TO
					// or , was expected.
					ExpectedExpression("TO or ,");
				};
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// QUOTEDSTR reports ftString and takes a required first argument plus an optional second
		/// one after USING or a comma.
		/// </summary>
		internal TEDBExprToken ParseQUOTEDSTR(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toQUOTEDSTR);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftString;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				if (SkipSymbol("USING")  ||  SkipToken(',')) {
					Result.AddArgument(ParsePlusMinus(ParseOptions));
				};
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseRADIANS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRADIANS);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Accepts RAND, RAND(), RAND(x) and RAND(RANGE x), giving zero or one argument.
		/// </summary>
		internal TEDBExprToken ParseRAND(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRAND);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				if (SkipToken('(')) {
					// After RANGE the argument is mandatory, so RAND(RANGE) fails inside
					// ParsePlusMinus.
					if (SkipSymbol("RANGE")) {
						Result.AddArgument(ParsePlusMinus(ParseOptions));
					}
					else {
						// CheckToken only tests for ')' here, and the ErrorIfNotSkipToken below
						// consumes it; this lets RAND() end with no arguments.
						if (!CheckToken(')')) {
							Result.AddArgument(ParsePlusMinus(ParseOptions));
						};
					};
					ErrorIfNotSkipToken(')');
				};
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseSIGN(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSIGN);
			try {
				NextToken();
				// SIGN reports ftSmallInt rather than ftFloat.
				Result.DataType = TEDBFieldType.ftSmallInt;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseSIN(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSIN);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseSQRT(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSQRT);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		internal TEDBExprToken ParseTAN(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTAN);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftFloat;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Has the same grammar as ROUND: an optional second argument after TO or a comma, read
		/// with ParseValue, and no DataType is set.
		/// </summary>
		internal TEDBExprToken ParseTRUNCATE(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRUNCATE);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParsePlusMinus(ParseOptions));
				if (SkipSymbol("TO")  ||  SkipToken(',')) {
					Result.AddArgument(ParseValue(ParseOptions));
				};
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// INTRANS reports ftBoolean, and its parenthesised argument is optional, so INTRANS alone
		/// gives a node with zero arguments.
		/// </summary>
		internal TEDBExprToken ParseINTRANS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toINTRANS);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftBoolean;
				if (SkipToken('(')) {
					Result.AddArgument(ParsePlusMinus(ParseOptions));
					ErrorIfNotSkipToken(')');
				};
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// IIF(cond THEN|, a ELSE|, b) always has three arguments in the order condition,
		/// then-value, else-value. The caller's options are passed on to each of them.
		/// </summary>
		internal TEDBExprToken ParseIIF(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toIIF);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseOr(ParseOptions));
				// The two separators are checked independently, so mixed forms such as IIF(a THEN
				// b, c) are accepted.
				if (!SkipSymbol("THEN")  &&  !SkipToken(',')) {
					ExpectedExpression("THEN or ,");
				};
				Result.AddArgument(ParseOr(ParseOptions));
				if (!SkipSymbol("ELSE")  &&  !SkipToken(',')) {
					ExpectedExpression("ELSE or ,");
				};
				Result.AddArgument(ParseOr(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// IFNULL uses the same three-part THEN/ELSE grammar as IIF.
		/// </summary>
		internal TEDBExprToken ParseIFNULL(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toIFNULL);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseOr(ParseOptions));
				if (!SkipSymbol("THEN")  &&  !SkipToken(',')) {
					ExpectedExpression("THEN or ,");
				};
				Result.AddArgument(ParseOr(ParseOptions));
				if (!SkipSymbol("ELSE")  &&  !SkipToken(',')) {
					ExpectedExpression("ELSE or ,");
				};
				Result.AddArgument(ParseOr(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// NULLIF takes exactly two arguments separated only by a comma, both read through ParseOr.
		/// </summary>
		internal TEDBExprToken ParseNULLIF(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNULLIF);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseOr(ParseOptions));
				ErrorIfNotSkipToken(',');
				Result.AddArgument(ParseOr(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// EXISTS reports ftBoolean and reads its single argument through ParseValue rather than
		/// ParsePlusMinus or ParseOr.
		/// </summary>
		internal TEDBExprToken ParseEXISTS(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEXISTS);
			try {
				NextToken();
				Result.DataType = TEDBFieldType.ftBoolean;
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseValue(ParseOptions));
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// ICASE turns a CASE-style construct into two parallel lists, and it has no parentheses:
		/// it reads keywords up to END.
		/// </summary>
		internal TEDBExprToken ParseICASE(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toICASE);
			try {
				NextToken();
				// Argument 0 (toCASEOPTION) collects the conditions and argument 1 (toCASERESULT)
				// collects the results. Entry i of one list pairs with entry i of the other, so
				// both must grow in step.
				Result.AddArgument(GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCASEOPTION));
				Result.AddArgument(GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCASERESULT));
				TEDBExprToken ConditionExpr, TargetExpr;
				// If WHEN does not come first, a target expression is read, giving the simple form
				// that compares the target with each WHEN value. Otherwise TargetExpr stays null
				// and each WHEN holds a full condition.
				if (!CheckSymbol("WHEN")) {
					TargetExpr = ParseOr(ParseOptions);
				}
				else {
					TargetExpr = null;
				};
				// In the searched form this consumes the WHEN that CheckSymbol only tested. In the
				// simple form it requires WHEN right after the target.
				ErrorIfNotSkipSymbol("WHEN");
				try {
					// Each pass adds exactly one condition and one result, which keeps the two
					// lists the same length.
					do {
						if (TargetExpr != null) {
							// In the simple form each WHEN value becomes an EQ node. Its left
							// operand is a fresh copy of the target, so every condition owns its
							// own subtree and the original can be freed in the finally below.
							Result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toEQ));
							// The EQ node is fetched back as the last entry of the condition list
							// so that its operands can be filled in.
							ConditionExpr = Result.ArgumentTokens[0].ArgumentTokens[Result.ArgumentTokens[0].NumArguments - 1];
							ConditionExpr.LeftToken = Evberel.TelriTia.Data.Engine.Units.edbexpr.CopyTokens(TargetExpr);
							ConditionExpr.RightToken = ParseOr(ParseOptions);
						}
						else {
							Result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions));
						};
						ErrorIfNotSkipSymbol("THEN");
						Result.ArgumentTokens[1].AddArgument(ParseOr(ParseOptions));
					}
					while (SkipSymbol("WHEN"));
					// After the last WHEN a constant TRUE default is appended to the conditions.
					// Example: ICASE x WHEN 1 THEN 'a' WHEN 2 THEN 'b' END gives conditions [x=1,
					// x=2, TRUE] and results ['a', 'b', NULL], so n WHENs give n+1 entries in each
					// list.
					TEDBExprToken DefaultCaseExpr = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toDEFAULT);
					Result.ArgumentTokens[0].AddArgument(DefaultCaseExpr);
					// DefaultCaseExpr has already been added to the list, and its DataType and
					// constant are set on that same node afterwards.
					DefaultCaseExpr.DataType = TEDBFieldType.ftBoolean;
					DefaultCaseExpr.TokenConstant = "TRUE";
					if (SkipSymbol("ELSE")) {
						Result.ArgumentTokens[1].AddArgument(ParseOr(ParseOptions));
					}
					else {
						// Without ELSE a constant with TokenConstant "NULL" becomes the result
						// paired with the TRUE default.
						Result.ArgumentTokens[1].AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
						TEDBExprToken ElseConstantToken = Result.ArgumentTokens[1].ArgumentTokens[Result.ArgumentTokens[1].NumArguments - 1];
						ElseConstantToken.TokenConstant = "NULL";
					};
					ErrorIfNotSkipSymbol("END");
				}
				finally {
					// The target is released whether the WHEN/ELSE/END part succeeds or throws,
					// since each comparison built above holds its own copy.
					Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref TargetExpr);
				}
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// COALESCE takes one or more arguments with no upper limit; for example, COALESCE(a, b, c)
		/// gives three arguments in source order.
		/// </summary>
		internal TEDBExprToken ParseCOALESCE(TEDBParseOptions ParseOptions) {
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOALESCE);
			try {
				NextToken();
				ErrorIfNotSkipToken('(');
				Result.AddArgument(ParseOr(ParseOptions));
				// The loop stops at the first token that is not a comma, and ')' is then required.
				while (true) {
					if (!SkipToken(',')) {
						break;
					};
					Result.AddArgument(ParseOr(ParseOptions));
				};
				ErrorIfNotSkipToken(')');
			}
			catch {
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
	}
}
