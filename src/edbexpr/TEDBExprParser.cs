/*
 * Turns the token the scanner is on into one expression-tree node of type TEDBExprToken. This is
 * the leaf level of a recursive-descent parser and covers constants, parameter markers, column
 * references, parenthesised subexpressions and a long list of keyword functions. ParseValue
 * dispatches on the token kind in FToken, reads its text from TokenAsString and advances with
 * NextToken, SkipToken and SkipSymbol, leaving the scanner on the first token after the value.
 * Argument subexpressions come from ParseOr or ParsePlusMinus, and a few single-value arguments
 * come from ParseValue itself, so these methods call each other recursively. Bits in
 * TEDBParseOptions decide whether parameters, wildcards, queries, aggregates and exception
 * functions are accepted, and most nested calls pass the options on with poNoRootCheck cleared. If
 * anything throws, the partly built node is freed before the exception moves on.
 */
namespace edbexpr{
#region TEDBExprParser
public partial class TEDBExprParser{
	/// <summary>
	/// Returns a new node that the caller owns; FToken and TokenAsString must describe the current
	/// token on entry. CheckSymbol tests the current token without consuming it, since each use is
	/// followed by NextToken or by a parser that reads the keyword itself. SkipSymbol and SkipToken
	/// consume the token only when it matches, which is why optional clauses can be probed one
	/// after another.
	/// </summary>
	protected internal TEDBExprToken ParseValue(TEDBParseOptions ParseOptions){
		// bothTrimChar, leadingTrimChar and trailingTrimChar are only aliases for argument 0 of
		// result, taken after it is in the list; they are not freed separately.
		TEDBExprToken argToken, eqToken, bothTrimChar, leadingTrimChar, trailingTrimChar;
		// Starting at null matters because the catch block frees whatever result refers to, and
		// before any node is made there is nothing to free.
		TEDBExprToken result = null;
		TEDBExprToken caseOperand;
		// Receives the character that SQLStrToUnsignedChar decodes from a '#' token.
		char charValue=default(char);
		try {
			// FToken holds the current token's kind code; each case either builds a node from the
			// token or hands it to a more specific parser.
			switch (FToken){
			// The text is classified in a fixed order (integer, then large integer, then float),
			// and the first test that passes sets DataType. Text accepted by IsAnInteger is
			// therefore never typed LARGEINT, even if IsALargeInt would also accept it. Text that
			// none of the three accepts is reported as a missing numeric constant.
			case '\u0006':
				if (edbstring.Units.edbstring.IsAnInteger(TokenAsString, true)){
result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkINTEGER;
					result.TokenConstant = TokenAsString;
				} else if (edbstring.Units.edbstring.IsALargeInt(TokenAsString)){
result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkLARGEINT;
					result.TokenConstant = TokenAsString;
				} else if (edbstring.Units.edbstring.IsAFloat(TokenAsString)){
result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkFLOAT;
					result.TokenConstant = TokenAsString;
				} else {
ExpectedExpression("numeric constant");
				}
				// NextToken comes after the constant is stored because TokenAsString changes once
				// the scanner moves on.
				NextToken();
				break;
			// For this token kind only the float test applies; there is no integer or
			// large-integer path.
			case '\u0007':
				if (edbstring.Units.edbstring.IsAFloat(TokenAsString)){
result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkFLOAT;
					result.TokenConstant = TokenAsString;
				} else {
ExpectedExpression("numeric constant");
				}
				NextToken();
				break;
			case '\u0005':
				// Only text starting with '#' is taken as a character constant. The IsNullOrEmpty
				// test comes first so that indexing [0] never runs on an empty string.
				if (!string.IsNullOrEmpty(TokenAsString) && TokenAsString[0] == '#'){
if (!edbstring.Units.edbstring.IsAnUnsignedChar(TokenAsString)){
ExpectedExpression("character constant");
					}
					// The decoded value is a single character, so Length is fixed at 1.
					// TokenConstant holds that character as a one-character string rather than the
					// '#' text.
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkSTRING;
					result.Length = 1;
					edbstring.Units.edbstring.SQLStrToUnsignedChar(TokenAsString, ref charValue);
					result.TokenConstant = charValue.ToString();
				} else {
ExpectedExpression("character constant");
				}
				NextToken();
				break;
			// String constants keep the text as scanned, and Length is whatever StringLength
			// reports for it.
			case '\u0003':
				result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				result.DataType = TEDBKeyword.edkSTRING;
				result.Length = edbstring.Units.edbstring.StringLength(TokenAsString);
				result.TokenConstant = TokenAsString;
				NextToken();
				break;
			case '\u0008':
				result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
				result.DataType = TEDBKeyword.edkBLOB;
				// Length is half the text length, using integer division: 8 characters give Length
				// 4, and 7 characters give 3.
				result.Length = edbstring.Units.edbstring.StringLength(TokenAsString) / 2;
				result.TokenConstant = TokenAsString;
				NextToken();
				break;
			case '\u0004':
				// No NextToken here, because ParseColumnRef takes over starting from the current
				// token.
				result = ParseColumnRef(ParseOptions);
				break;
			case '?':
				// A '?' marker is accepted only when the caller set poAllowParameters. The node
				// built is a bare ttDYNPARAMREF with no name or constant.
				if ((ParseOptions & TEDBParseOptions.poAllowParameters) == 0){
InvalidExpr("dynamic parameter references not allowed");
				}
				result = GetNewExprToken(TEDBTokenType.ttDYNPARAMREF, TEDBTokenOperator.toNONE);
				NextToken();
				break;
			case '(':
				// The '(' is consumed first, then the inner expression is parsed at the ParseOr
				// level, so everything up to the matching ')' belongs to it. Parentheses records
				// that the grouping was written.
				NextToken();
				result = ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck);
				result.Parentheses = true;
				ErrorIfNotSkipToken(')');
				// A parenthesised subtraction may be followed by an interval qualifier, which
				// rewrites the same node into toSUBINTERVAL with an interval DataType and SubType.
				// For example, (a - b) DAY TO SECOND gives toSUBINTERVAL, edkTIMEINTERVAL and
				// qesDayToSecond, and (a - b) YEAR gives edkYEARINTERVAL and qesYear. With no
				// qualifier keyword the node stays a plain toSUB, and other operators are not
				// checked at all.
				if (result.TokenOperator == TEDBTokenOperator.toSUB){
					if (SkipSymbol("YEAR")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkYEARINTERVAL;
						// After YEAR TO, MONTH is the only accepted end field;
						// ErrorIfNotSkipSymbol reports anything else.
						if (SkipSymbol("TO")){
							ErrorIfNotSkipSymbol("MONTH");
							result.SubType = TEDBCodes.qesYearMonth;
						} else {
							result.SubType = TEDBCodes.qesYear;
						}
					} else if (SkipSymbol("MONTH")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkYEARINTERVAL;
						result.SubType = TEDBCodes.qesMonth;
					} else if (SkipSymbol("DAY")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("HOUR")){
								result.SubType = TEDBCodes.qesDayToHour;
							} else if (SkipSymbol("MINUTE")){
								result.SubType = TEDBCodes.qesDayToMinute;
							} else if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesDayToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesDayToMSecond;
							} else {
								ExpectedExpression("HOUR, MINUTE, SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesDay;
						}
					} else if (SkipSymbol("HOUR")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("MINUTE")){
								result.SubType = TEDBCodes.qesHourToMinute;
							} else if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesHourToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesHourToMSecond;
							} else {
								ExpectedExpression("MINUTE, SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesHour;
						}
					} else if (SkipSymbol("MINUTE")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesMinuteToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesMinuteToMSecond;
							} else {
								ExpectedExpression("SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesMinute;
						}
					} else if (SkipSymbol("SECOND")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							ErrorIfNotSkipSymbol("MSECOND");
							result.SubType = TEDBCodes.qesSecondToMSecond;
						} else {
							result.SubType = TEDBCodes.qesSecond;
						}
					} else if (SkipSymbol("MSECOND")){
						result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						result.SubType = TEDBCodes.qesMSecond;
					}
				}
				break;
			case '*':
				// The wildcard is rejected unless poAllowAllColumns is set. It becomes a column
				// reference whose Name is the '*' text itself.
				if ((ParseOptions & TEDBParseOptions.poAllowAllColumns) == 0){
InvalidExpr("columns wildcard (*) not allowed");
				}
				result = GetNewExprToken(TEDBTokenType.ttCOLUMNREF, TEDBTokenOperator.toNONE);
				result.Name = TokenAsString;
				NextToken();
				break;
			// For this token kind the text is compared with keywords in a fixed order, and the
			// first match builds the node. Text that matches none of them is parsed as a function
			// or column reference at the end.
			case '\u0001':
				// CheckSymbol leaves SELECT or TABLE in place so that, once poAllowQueries has
				// been checked, ParseQuery reads the query from its first keyword.
				if (CheckSymbol("SELECT") || CheckSymbol("TABLE")){
					if ((ParseOptions & TEDBParseOptions.poAllowQueries) == 0){
InvalidExpr("query expression not allowed");
					}
					result = ParseQuery(ParseOptions);
				} else if (CheckSymbol("DATE")){
					// DATE, TIME and TIMESTAMP literals consume the keyword, then store the next
					// token's text and its StringLength as the constant. That token's kind is not
					// checked here, and a second NextToken moves past it.
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkDATE;
					NextToken();
					result.Length = edbstring.Units.edbstring.StringLength(TokenAsString);
					result.TokenConstant = TokenAsString;
					NextToken();
				} else if (CheckSymbol("TIME")){
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkTIME;
					NextToken();
					result.Length = edbstring.Units.edbstring.StringLength(TokenAsString);
					result.TokenConstant = TokenAsString;
					NextToken();
				} else if (CheckSymbol("TIMESTAMP")){
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkTIMESTAMP;
					NextToken();
					result.Length = edbstring.Units.edbstring.StringLength(TokenAsString);
					result.TokenConstant = TokenAsString;
					NextToken();
				} else if (CheckSymbol("INTERVAL")){
					// An INTERVAL literal stores the token after the keyword as its text and its
					// StringLength as Length, then requires a qualifier that sets both DataType
					// and SubType. For example, a literal followed by DAY TO HOUR ends with
					// edkTIMEINTERVAL and qesDayToHour, and one followed by MONTH ends with
					// edkYEARINTERVAL and qesMonth.
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					NextToken();
					result.Length = edbstring.Units.edbstring.StringLength(TokenAsString);
					result.TokenConstant = TokenAsString;
					NextToken();
					// The field names and ranges are the same as after a parenthesised
					// subtraction, but here a qualifier is required, and only DataType and SubType
					// change, since this node is a constant.
					if (SkipSymbol("YEAR")){
						result.DataType = TEDBKeyword.edkYEARINTERVAL;
						if (SkipSymbol("TO")){
							ErrorIfNotSkipSymbol("MONTH");
							result.SubType = TEDBCodes.qesYearMonth;
						} else {
							result.SubType = TEDBCodes.qesYear;
						}
					} else if (SkipSymbol("MONTH")){
						result.DataType = TEDBKeyword.edkYEARINTERVAL;
						result.SubType = TEDBCodes.qesMonth;
					} else if (SkipSymbol("DAY")){
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("HOUR")){
								result.SubType = TEDBCodes.qesDayToHour;
							} else if (SkipSymbol("MINUTE")){
								result.SubType = TEDBCodes.qesDayToMinute;
							} else if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesDayToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesDayToMSecond;
							} else {
								ExpectedExpression("HOUR, MINUTE, SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesDay;
						}
					} else if (SkipSymbol("HOUR")){
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("MINUTE")){
								result.SubType = TEDBCodes.qesHourToMinute;
							} else if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesHourToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesHourToMSecond;
							} else {
								ExpectedExpression("MINUTE, SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesHour;
						}
					} else if (SkipSymbol("MINUTE")){
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							if (SkipSymbol("SECOND")){
								result.SubType = TEDBCodes.qesMinuteToSecond;
							} else if (SkipSymbol("MSECOND")){
								result.SubType = TEDBCodes.qesMinuteToMSecond;
							} else {
								ExpectedExpression("SECOND, MSECOND");
							}
						} else {
							result.SubType = TEDBCodes.qesMinute;
						}
					} else if (SkipSymbol("SECOND")){
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						if (SkipSymbol("TO")){
							ErrorIfNotSkipSymbol("MSECOND");
							result.SubType = TEDBCodes.qesSecondToMSecond;
						} else {
							result.SubType = TEDBCodes.qesSecond;
						}
					} else if (SkipSymbol("MSECOND")){
						result.DataType = TEDBKeyword.edkTIMEINTERVAL;
						result.SubType = TEDBCodes.qesMSecond;
					} else {
						ExpectedExpression("YEAR, MONTH, DAY, HOUR, MINUTE, SECOND, MSECOND");
					}
				} else if (CheckSymbol("SUM") || CheckSymbol("RUNSUM") || CheckSymbol("AVG") || CheckSymbol("STDDEV") || CheckSymbol("MIN") || CheckSymbol("MAX") || CheckSymbol("COUNT")){
					if ((ParseOptions & TEDBParseOptions.poAllowAggregates) == 0){
InvalidExpr("aggregate functions not allowed");
					}
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, edbexpr.Units.edbexpr.GetOperatorForAggregate(TokenAsString));
					NextToken();
					ErrorIfNotSkipToken('(');
					// COUNT gets poAllowAllColumns added, which is the flag the '*' case checks,
					// so COUNT(*) parses. The other aggregates get the caller's options with only
					// poNoRootCheck cleared, so whether a bare '*' is accepted there depends on
					// what the caller allowed.
					if (result.TokenOperator == TEDBTokenOperator.toCOUNT){
result.AddArgument(ParsePlusMinus(ParseOptions | TEDBParseOptions.poAllowAllColumns));
					} else {
result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					}
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LOWER") || SkipSymbol("LCASE")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOWER);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("UPPER") || SkipSymbol("UCASE")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toUPPER);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LEFT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLEFT);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					// Either the keyword or a comma separates the arguments, so LEFT(s FOR 3) and
					// LEFT(s, 3) give the same two-argument node.
					if (!SkipSymbol("FOR") && !SkipToken(',')){
ExpectedExpression("FOR or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("RIGHT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRIGHT);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("FOR") && !SkipToken(',')){
ExpectedExpression("FOR or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("REPEAT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toREPEATSTR);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("FOR") && !SkipToken(',')){
ExpectedExpression("FOR or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CONCAT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCONCAT);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("WITH") && !SkipToken(',')){
ExpectedExpression("WITH or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CHARACTER_LENGTH") || SkipSymbol("CHAR_LENGTH")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLENGTH);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LENGTH")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLENGTH);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("SUBSTRING") || SkipSymbol("SUBSTR")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSUBSTRING);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("FROM") && !SkipToken(',')){
ExpectedExpression("FROM or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (SkipSymbol("FOR") || SkipToken(',')){
						result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					}
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("REPLACE")){
					// REPLACE takes three arguments in the order written, each separator being
					// either its keyword (WITH, then IN) or a comma.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toREPLACE);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("WITH") && !SkipToken(',')){
ExpectedExpression("WITH or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("IN") && !SkipToken(',')){
ExpectedExpression("IN or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("POS") || SkipSymbol("POSITION")){
					// POS, POSITION and OCCURS take two arguments separated by IN or a comma, and
					// are typed INTEGER.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPOS);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("IN") && !SkipToken(',')){
ExpectedExpression("IN or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("OCCURS")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toOCCURS);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("IN") && !SkipToken(',')){
ExpectedExpression("IN or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CAST")){
					// CAST leaves DataType unset here. Its first argument goes through ParseOr, so
					// it may be a full condition. The target type is a ttDATATYPE node that is
					// added to result before ParseDataType fills it, so it already belongs to
					// result's tree while the type is parsed.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCAST);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("AS") && !SkipToken(',')){
ExpectedExpression("AS or ,");
					}
					argToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
					result.AddArgument(argToken);
					ParseDataType(argToken, ParseOptions, false, false);
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("TRIM")){
					// The operator starts as toNONE and is replaced according to the mode keyword,
					// which is required. The trim character is parsed by ParseValue, so it is a
					// single value such as a string constant rather than an operator expression.
					// It becomes argument 0 and the source becomes argument 1.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkSTRING;
					ErrorIfNotSkipToken('(');
					if (SkipSymbol("LEADING")){
						result.TokenOperator = TEDBTokenOperator.toTRIMLEADING;
					} else if (SkipSymbol("TRAILING")){
						result.TokenOperator = TEDBTokenOperator.toTRIMTRAILING;
					} else if (SkipSymbol("BOTH")){
						result.TokenOperator = TEDBTokenOperator.toTRIMBOTH;
					} else {
						ExpectedExpression("LEADING, TRAILING, BOTH");
					}
					result.AddArgument(ParseValue(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("FROM") && !SkipToken(',')){
ExpectedExpression("FROM or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ALLTRIM")){
					// ALLTRIM, LTRIM and RTRIM create a one-space string constant as argument 0,
					// so ALLTRIM(s) has the same shape as TRIM(BOTH ' ' FROM s), with the source
					// as argument 1.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMBOTH);
					result.DataType = TEDBKeyword.edkSTRING;
					result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
					bothTrimChar = result.ArgumentTokens[0];
					bothTrimChar.DataType = TEDBKeyword.edkSTRING;
					bothTrimChar.Length = 1;
					bothTrimChar.TokenConstant = " ";
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LTRIM")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMLEADING);
					result.DataType = TEDBKeyword.edkSTRING;
					result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
					leadingTrimChar = result.ArgumentTokens[0];
					leadingTrimChar.DataType = TEDBKeyword.edkSTRING;
					leadingTrimChar.Length = 1;
					leadingTrimChar.TokenConstant = " ";
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("RTRIM")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRIMTRAILING);
					result.DataType = TEDBKeyword.edkSTRING;
					result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
					trailingTrimChar = result.ArgumentTokens[0];
					trailingTrimChar.DataType = TEDBKeyword.edkSTRING;
					trailingTrimChar.Length = 1;
					trailingTrimChar.TokenConstant = " ";
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("EXTRACT")){
					// EXTRACT requires a part keyword before FROM or a comma. The part chooses the
					// operator, and the result is typed INTEGER whichever part is named.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					if (SkipSymbol("YEAR")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTYEAR;
					} else if (SkipSymbol("MONTH")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTMONTH;
					} else if (SkipSymbol("WEEK")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTWEEK;
					} else if (SkipSymbol("DAY")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTDAY;
					} else if (SkipSymbol("DAYOFWEEK")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTDAYOFWEEK;
					} else if (SkipSymbol("DAYOFYEAR")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTDAYOFYEAR;
					} else if (SkipSymbol("HOUR")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTHOUR;
					} else if (SkipSymbol("MINUTE")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTMINUTE;
					} else if (SkipSymbol("SECOND")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTSECOND;
					} else if (SkipSymbol("MSECOND")){
						result.TokenOperator = TEDBTokenOperator.toEXTRACTMSECOND;
					} else {
						ExpectedExpression("YEAR, MONTH, WEEK, DAY, DAYOFWEEK, DAYOFYEAR, HOUR, MINUTE, SECOND, MSECOND");
					}
					if (!SkipSymbol("FROM") && !SkipToken(',')){
ExpectedExpression("FROM or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ABS")){
					// ABS, ROUND and TRUNCATE leave DataType unset here.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toABS);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ROUND")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROUND);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					// The optional precision goes through ParseValue rather than ParsePlusMinus,
					// so it is a single value. ROUND(x TO 2) and ROUND(x, 2) give two arguments,
					// and ROUND(x) gives one.
					if (SkipSymbol("TO") || SkipToken(',')){
						result.AddArgument(ParseValue(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					}
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ACOS")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toACOS);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ASIN")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toASIN);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ATAN")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toATAN);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ATAN2")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toATAN2);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(',');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CEILING") || SkipSymbol("CEIL")){
					// CEILING/CEIL and FLOOR are typed LARGEINT, while the trigonometric,
					// logarithmic, exponential and power functions here are typed FLOAT.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCEILING);
					result.DataType = TEDBKeyword.edkLARGEINT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("COS")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOS);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("COT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOT);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("DEGREES")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toDEGREES);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("EXP")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEXP);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("FLOOR")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toFLOOR);
					result.DataType = TEDBKeyword.edkLARGEINT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LOG")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOG);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("LOG10")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toLOG10);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("PI")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPI);
					result.DataType = TEDBKeyword.edkFLOAT;
					// Parentheses after PI are optional and must be empty, so PI and PI() build
					// the same node with no arguments.
					if (SkipToken('(')){
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("POWER")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toPOWER);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("TO") && !SkipToken(',')){
ExpectedExpression("TO or ,");
					}
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("RADIANS")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRADIANS);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("RAND")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toRAND);
					result.DataType = TEDBKeyword.edkFLOAT;
					// RAND accepts no parentheses, empty ones, one argument, or one argument after
					// RANGE. The node ends with zero or one argument, and RANGE leaves no mark of
					// its own on it.
					if (SkipToken('(')){
						if (SkipSymbol("RANGE")){
							result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
						} else if (!CheckToken(')')){
							result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
						}
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("SIGN")){
					// SIGN is typed INTEGER, unlike the FLOAT functions around it.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSIGN);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("SIN")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSIN);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("SQRT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSQRT);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("TAN")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTAN);
					result.DataType = TEDBKeyword.edkFLOAT;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("TRUNCATE") || SkipSymbol("TRUNC")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toTRUNCATE);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (SkipSymbol("TO") || SkipToken(',')){
						result.AddArgument(ParseValue(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					}
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("IF")){
					// IF takes three arguments: the condition, the then-value and the else-value.
					// Each is parsed through ParseOr with the caller's options passed unchanged,
					// unlike IFNULL and the other functions, which clear poNoRootCheck.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toIIF);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseOr(ParseOptions));
					if (!SkipSymbol("THEN") && !SkipToken(',')){
ExpectedExpression("THEN or ,");
					}
					result.AddArgument(ParseOr(ParseOptions));
					if (!SkipSymbol("ELSE") && !SkipToken(',')){
ExpectedExpression("ELSE or ,");
					}
					result.AddArgument(ParseOr(ParseOptions));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("IFNULL")){
					// IFNULL stores its three arguments in written order, separated by THEN and
					// ELSE or by commas.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toIFNULL);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("THEN") && !SkipToken(',')){
ExpectedExpression("THEN or ,");
					}
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					if (!SkipSymbol("ELSE") && !SkipToken(',')){
ExpectedExpression("ELSE or ,");
					}
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("NULLIF")){
					// NULLIF accepts only a comma between its two arguments.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toNULLIF);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(',');
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("EXISTS")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEXISTS);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					ErrorIfNotSkipToken('(');
					// The EXISTS argument goes through ParseValue, so EXISTS(SELECT ...) reaches
					// the query branch above and needs poAllowQueries.
					result.AddArgument(ParseValue(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CASE")){
					// CASE builds a toICASE node whose argument 0 collects conditions and argument
					// 1 collects results, matched by position. For example, CASE x WHEN 1 THEN 'a'
					// WHEN 2 THEN 'b' END gives conditions [x = 1, x = 2, TRUE] and results ['a',
					// 'b', NULL].
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toICASE);
					result.AddArgument(GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCASEOPTION));
					result.AddArgument(GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCASERESULT));
					// An operand is present when the token after CASE is not WHEN; without one,
					// each WHEN holds a full condition.
					if (!CheckSymbol("WHEN")){
						caseOperand = ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck);
					} else {
						caseOperand = null;
					}
					ErrorIfNotSkipSymbol("WHEN");
					// The finally block frees caseOperand on both success and failure, since the
					// tree keeps only copies of it.
					try {
						do {
							if (caseOperand!= null){
								// With an operand, each WHEN adds a toEQ node to the conditions
								// list and then fills it in, reaching it as the list's last
								// argument.
								result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toEQ));
								eqToken = result.ArgumentTokens[0].ArgumentTokens[result.ArgumentTokens[0].NumArguments - 1];
// Each comparison gets its own copy from CopyTokens, so no two conditions share the operand's
// tree.
eqToken.LeftToken = edbexpr.Units.edbexpr.CopyTokens(caseOperand);
								eqToken.RightToken = ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck);
							} else {
								result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
							}
							ErrorIfNotSkipSymbol("THEN");
							// Exactly one result is added per WHEN, which keeps both lists the
							// same length.
							result.ArgumentTokens[1].AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
						} while (SkipSymbol("WHEN"));
						// A TRUE constant with operator toDEFAULT closes the conditions list. It
						// is paired with the ELSE result, or with a NULL constant when ELSE is
						// missing, so the two lists stay equal in length.
						argToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toDEFAULT);
						result.ArgumentTokens[0].AddArgument(argToken);
						argToken.DataType = TEDBKeyword.edkBOOLEAN;
						argToken.TokenConstant = "TRUE";
						if (SkipSymbol("ELSE")){
							result.ArgumentTokens[1].AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
						} else {
							// The NULL constant gets no DataType, matching the plain NULL literal
							// further down.
							result.ArgumentTokens[1].AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
							TEDBExprToken nullToken = result.ArgumentTokens[1].ArgumentTokens[result.ArgumentTokens[1].NumArguments - 1];
							nullToken.TokenConstant = "NULL";
						}
						ErrorIfNotSkipSymbol("END");
					} finally {
						edbexpr.Units.edbexpr.FreeTokens(ref caseOperand);
					}
				} else if (SkipSymbol("COALESCE")){
					// COALESCE takes one or more arguments, and the loop keeps parsing while a
					// comma follows. COALESCE(a) gives one argument and COALESCE(a, b, c) gives
					// three.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCOALESCE);
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					while (true) {
						if (!SkipToken(',')){
							break;
						}
						result.AddArgument(ParseOr(ParseOptions & ~TEDBParseOptions.poNoRootCheck));
					}
					ErrorIfNotSkipToken(')');
				} else if (CheckSymbol("ERRORCODE")){
					// CheckSymbol leaves ERRORCODE in place while poAllowExceptionHandling is
					// tested, and NextToken then consumes it; empty parentheses are optional.
					// ERRORMSG below follows the same pattern.
					if ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) == 0){
InvalidExpr("exception handling statements and functions not allowed");
					}
					NextToken();
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toERRORCODE);
					result.DataType = TEDBKeyword.edkINTEGER;
					if (SkipToken('(')){
						ErrorIfNotSkipToken(')');
					}
				} else if (CheckSymbol("ERRORMSG")){
					if ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) == 0){
InvalidExpr("exception handling statements and functions not allowed");
					}
					NextToken();
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toERRORMSG);
					result.DataType = TEDBKeyword.edkSTRING;
					if (SkipToken('(')){
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("BOF")){
					// BOF, EOF, ROWCOUNT and SENSITIVE take as their one argument a cursor
					// reference from ParseCursorRef, not an expression.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toBOF);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseCursorRef());
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("EOF")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toEOF);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseCursorRef());
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ROWCOUNT")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROWCOUNT);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseCursorRef());
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("SENSITIVE")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toSENSITIVE);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					ErrorIfNotSkipToken('(');
					result.AddArgument(ParseCursorRef());
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("ROWSAFFECTED")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toROWSAFFECTED);
					result.DataType = TEDBKeyword.edkINTEGER;
					ErrorIfNotSkipToken('(');
					// ROWSAFFECTED takes a statement reference instead of a cursor reference.
					result.AddArgument(ParseStatementRef());
					ErrorIfNotSkipToken(')');
				} else if (SkipSymbol("CURRENT_DATE")){
					// The optional parentheses may hold UTC, which is stored as a constant
					// argument with text "UTC" and no DataType. The node therefore has one
					// argument when UTC is given and none otherwise; CURRENT_TIME and
					// CURRENT_TIMESTAMP repeat this pattern.
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURDATE);
					result.DataType = TEDBKeyword.edkDATE;
					if (SkipToken('(')){
						if (SkipSymbol("UTC")){
							argToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
							result.AddArgument(argToken);
							argToken.TokenConstant = "UTC";
						}
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("CURRENT_TIME")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURTIME);
					result.DataType = TEDBKeyword.edkTIME;
					if (SkipToken('(')){
						if (SkipSymbol("UTC")){
							argToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
							result.AddArgument(argToken);
							argToken.TokenConstant = "UTC";
						}
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("CURRENT_TIMESTAMP")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURTIMESTAMP);
					result.DataType = TEDBKeyword.edkTIMESTAMP;
					if (SkipToken('(')){
						if (SkipSymbol("UTC")){
							argToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
							result.AddArgument(argToken);
							argToken.TokenConstant = "UTC";
						}
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("CURRENT_GUID")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURGUID);
					result.DataType = TEDBKeyword.edkSTRING;
					// Besides being typed STRING, the GUID node carries SubType qesUUID.
					result.SubType = TEDBCodes.qesUUID;
					if (SkipToken('(')){
						ErrorIfNotSkipToken(')');
					}
				} else if (SkipSymbol("CURRENT_USER")){
					result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toCURUSER);
					result.DataType = TEDBKeyword.edkSTRING;
					if (SkipToken('(')){
						ErrorIfNotSkipToken(')');
					}
				} else if (CheckSymbol("TRUE")){
					// TRUE and FALSE keep the token text as their constant and are typed BOOLEAN,
					// while NULL below gets no DataType.
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					result.TokenConstant = TokenAsString;
					NextToken();
				} else if (CheckSymbol("FALSE")){
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.DataType = TEDBKeyword.edkBOOLEAN;
					result.TokenConstant = TokenAsString;
					NextToken();
				} else if (CheckSymbol("NULL")){
					result = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					result.TokenConstant = TokenAsString;
					NextToken();
				} else {
					// Any other keyword or name is handed to ParseFuncColumnRef with the unchanged
					// options, with the scanner still on that token.
					result = ParseFuncColumnRef(ParseOptions);
				}
				break;
			default:
				// Any other token kind leaves result null and is reported as a missing expression.
				ExpectedExpression("expression");
				break;
			}
		} catch {
			edbexpr.Units.edbexpr.FreeTokens(ref result);
			throw;
		}
		return result;
	}
};//TEDBExprParser
#endregion
}
