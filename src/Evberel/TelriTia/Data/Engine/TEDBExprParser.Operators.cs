/*
 * Turns the token stream into an expression tree by recursive descent, with one method per
 * precedence level. ParseOr calls ParseAnd, which calls ParseNot, then ParseBinary,
 * ParsePlusMinus, ParseMultDiv, ParseUnary and finally ParseValue, whose parenthesised case loops
 * back into ParseOr. Every level reads the shared cursor through FToken, TokenAsString and the
 * Skip/Check helpers and advances it with NextToken, so the order of these calls is what gives the
 * tree its precedence. A TEDBParseOptions bit set travels down the calls and is narrowed at each
 * step to forbid constructs such as the columns wildcard, parameters or row values where they
 * can't appear. On any exception each method records the exception in aps, passes its partly built
 * tree to edbexpr.FreeTokens and rethrows.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
    public partial class TEDBExprParser {
        /// <summary>
        /// Parses one primary: a constant, column reference, dynamic parameter, parenthesised group
        /// or row value, subquery or function call. The kind code in FToken picks the case, the
        /// method returns a single new token, and it leaves the cursor on the token after what it
        /// consumed.
        /// </summary>
        protected internal TEDBExprToken ParseValue(TEDBParseOptions ParseOptions) {
            TEDBExprToken rowValue;
            TEDBTokenOperator functionOperator;
            // result starts null so the catch block can hand FreeTokens whatever has been built,
            // including nothing; charValue is only the out target for SQLStrToUnsignedChar.
            TEDBExprToken result = null;
            char charValue = default;
            try {
                switch (this.FToken) {
                    case '\u0006':
                        // The same text is tried against the integer, large-integer and float
                        // checks in that order, and the first that accepts it sets DataType 6, 7
                        // or 8. IsAnInteger is called with true as its second argument. Text that
                        // passes none of the checks reports "numeric constant" expected.
                        if (edbstring.IsAnInteger(this.TokenAsString, true)) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 6;
                            result.TokenConstant = this.TokenAsString;
                        }
                        else if (edbstring.IsALargeInt(this.TokenAsString)) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 7;
                            result.TokenConstant = this.TokenAsString;
                        }
                        else if (edbstring.IsAFloat(this.TokenAsString)) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 8;
                            result.TokenConstant = this.TokenAsString;
                        }
                        else this.ExpectedExpression("numeric constant");
                        this.NextToken();
                        break;
                    case '\u0007':
                        if (edbstring.IsAFloat(this.TokenAsString)) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 8;
                            result.TokenConstant = this.TokenAsString;
                        }
                        else this.ExpectedExpression("numeric constant");
                        this.NextToken();
                        break;
                    case '\u0005':
                        // Only text whose first character, taken with atb and compared through
                        // asp, matches "#" is read as a single-character constant.
                        // IsAnUnsignedChar must also accept the whole text before
                        // SQLStrToUnsignedChar reads it into charValue.
                        if (Borland.Delphi.Units.System.asp(Borland.Delphi.Units.System.atb(this.TokenAsString, 1, 1), "#") == 0) {
                            if (!edbstring.IsAnUnsignedChar(this.TokenAsString)) this.ExpectedExpression("character constant");
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            // Length is always 1 here, and TokenConstant holds atn of the decoded
                            // character rather than the source text of the token.
                            result.DataType = 1;
                            result.Length = 1;
                            edbstring.SQLStrToUnsignedChar(this.TokenAsString, ref charValue);
                            result.TokenConstant = Borland.Delphi.Units.System.atn(charValue);
                        }
                        else this.ExpectedExpression("character constant");
                        this.NextToken();
                        break;
                    case '\u0003':
                        // String literals keep their text unchanged, and their Length is the
                        // character count reported by edbstring.StringLength.
                        result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        result.DataType = 1;
                        result.Length = edbstring.StringLength(this.TokenAsString);
                        result.TokenConstant = this.TokenAsString;
                        this.NextToken();
                        break;
                    case '\u0008':
                        result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        result.DataType = 2;
                        // Length is half the token's character count, so a token of 10 characters
                        // gives Length 5.
                        result.Length = edbstring.StringLength(this.TokenAsString) / 2;
                        result.TokenConstant = this.TokenAsString;
                        this.NextToken();
                        break;
                    case '\u0004':
                        // ParseColumnRef gets the full option set and moves the cursor itself,
                        // which is why no NextToken follows here.
                        result = this.ParseColumnRef(ParseOptions);
                        break;
                    case '?':
                        // A dynamic parameter is only accepted when the caller passes
                        // poAllowParameters.
                        if ((ParseOptions & TEDBParseOptions.poAllowParameters) == 0) this.InvalidExpr("dynamic parameter references not allowed");
                        result = this.GetNewExprToken(TEDBTokenType.ttDYNPARAMREF, TEDBTokenOperator.toNONE);
                        this.NextToken();
                        break;
                    case '(':
                        this.NextToken();
                        // Containment is kept inside nested parentheses, "((", but dropped for a
                        // single level. The columns wildcard and query parameters are never
                        // allowed inside parentheses, and a forced row value applies to this
                        // group only, not to the parentheses inside it.
                        if (this.CheckToken('(')) result = this.ParseOr(ParseOptions & ~TEDBParseOptions.poAllowAllColumns & ~TEDBParseOptions.poAllowQueryParameters & ~TEDBParseOptions.poForceRowValues);
                        else result = this.ParseOr(ParseOptions & ~TEDBParseOptions.poAllowContains & ~TEDBParseOptions.poAllowAllColumns & ~TEDBParseOptions.poAllowQueryParameters & ~TEDBParseOptions.poForceRowValues);
                        // The inner expression is flagged as parenthesised. The flag is cleared
                        // below if the group becomes a row value, because the first expression is
                        // then only one item of the list.
                        result.Parentheses = true;
                        // A comma after the first expression, or poForceRowValues from the caller,
                        // turns the group into a ttROWVALUE whose arguments are the listed
                        // expressions. For example, "(a, b, c)" yields one row value with three
                        // arguments, and "(a)" under poForceRowValues yields one with a single
                        // argument. Row values need poAllowRowValues, otherwise InvalidExpr is
                        // raised.
                        if (this.CheckToken(',') || (ParseOptions & TEDBParseOptions.poForceRowValues) != 0) {
                            if ((ParseOptions & TEDBParseOptions.poAllowRowValues) == 0) this.InvalidExpr("row values not allowed");
                            rowValue = this.GetNewExprToken(TEDBTokenType.ttROWVALUE, TEDBTokenOperator.toNONE);
                            rowValue.DataType = 0;
                            // AssignPos copies the first element's position onto the row value
                            // before that element becomes its first argument.
                            rowValue.AssignPos(result);
                            rowValue.AddArgument(result);
                            result.Parentheses = false;
                            result = rowValue;
                            while (this.SkipToken(',')) result.AddArgument(this.ParseOr(ParseOptions & ~TEDBParseOptions.poAllowContains & ~TEDBParseOptions.poAllowAllColumns & ~TEDBParseOptions.poAllowQueryParameters & ~TEDBParseOptions.poForceRowValues));
                        }
                        // The closing parenthesis is required in both the single-expression form
                        // and the row-value form.
                        this.ErrorIfNotSkipToken(')');
                        // A parenthesised subtraction followed by an interval unit becomes an
                        // interval difference. The toSUB node is retyped in place to
                        // toSUBINTERVAL, with DataType 13 for the YEAR/MONTH units or 14 for DAY
                        // through MSECOND; for example, "(a - b) DAY TO SECOND" gives SubType 240.
                        // If no unit follows, or the operator is not toSUB, or the group is a row
                        // value, the node stays as parsed and no error is raised, whereas the
                        // INTERVAL constant below requires a unit.
                        if (result.TokenType != TEDBTokenType.ttROWVALUE && result.TokenOperator == TEDBTokenOperator.toSUB) {
                            // The YEAR/MONTH family uses SubType 4 for YEAR and 2 for MONTH, and
                            // YEAR TO MONTH gets their sum, 6. After YEAR TO, MONTH is the only
                            // accepted unit.
                            if (this.SkipSymbol("YEAR")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 13;
                                if (this.SkipSymbol("TO")) {
                                    this.ErrorIfNotSkipSymbol("MONTH");
                                    result.SubType = 6;
                                }
                                else result.SubType = 4;
                            }
                            else if (this.SkipSymbol("MONTH")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 13;
                                result.SubType = 2;
                            }
                            else if (this.SkipSymbol("DAY")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    if (this.SkipSymbol("HOUR")) result.SubType = 192;
                                    else if (this.SkipSymbol("MINUTE")) result.SubType = 224;
                                    else if (this.SkipSymbol("SECOND")) result.SubType = 240;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 248;
                                    else this.ExpectedExpression("HOUR, MINUTE, SECOND, MSECOND");
                                }
                                else result.SubType = 128;
                            }
                            else if (this.SkipSymbol("HOUR")) {
                                // HOUR alone is 64, and its ranges follow the same sum: HOUR TO
                                // MINUTE is 64 + 32 = 96, and HOUR TO SECOND is 64 + 32 + 16 =
                                // 112.
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    if (this.SkipSymbol("MINUTE")) result.SubType = 96;
                                    else if (this.SkipSymbol("SECOND")) result.SubType = 112;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 120;
                                    else this.ExpectedExpression("MINUTE, SECOND, MSECOND");
                                }
                                else result.SubType = 64;
                            }
                            else if (this.SkipSymbol("MINUTE")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    // MINUTE TO SECOND is 32 + 16 = 48, and MINUTE TO MSECOND adds
                                    // 8 for 56.
                                    if (this.SkipSymbol("SECOND")) result.SubType = 48;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 56;
                                    else this.ExpectedExpression("SECOND, MSECOND");
                                }
                                else result.SubType = 32;
                            }
                            else if (this.SkipSymbol("SECOND")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    // SECOND TO allows only MSECOND, giving 16 + 8 = 24.
                                    this.ErrorIfNotSkipSymbol("MSECOND");
                                    result.SubType = 24;
                                }
                                else result.SubType = 16;
                            }
                            else if (this.SkipSymbol("MSECOND")) {
                                result.TokenOperator = TEDBTokenOperator.toSUBINTERVAL;
                                result.DataType = 14;
                                result.SubType = 8;
                            }
                        }
                        break;
                    case '*':
                        // A bare '*' is rejected unless the caller kept poAllowAllColumns. Signs,
                        // parentheses and right-hand operand positions all clear that flag before
                        // ParseValue is reached.
                        if ((ParseOptions & TEDBParseOptions.poAllowAllColumns) == 0) this.InvalidExpr("columns wildcard (*) not allowed");
                        // The wildcard is built as a ttCOLUMNREF whose Name is the token text and
                        // whose two arguments are both null.
                        result = this.GetNewExprToken(TEDBTokenType.ttCOLUMNREF, TEDBTokenOperator.toNONE);
                        result.Name = this.TokenAsString;
                        result.AddArgument(null);
                        result.AddArgument(null);
                        this.NextToken();
                        break;
                    case '\u0001':
                        // Word tokens are matched with CheckSymbol, which only tests the current
                        // token, so each branch advances with NextToken itself. TRUE and FALSE
                        // both get DataType 4, the same code that every comparison and logical
                        // node below assigns.
                        if (this.CheckSymbol("TRUE")) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 4;
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("FALSE")) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 4;
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("NULL")) {
                            // NULL gets only its text here; no DataType is assigned to it.
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("NAN")) {
                            // NAN is typed like a float literal, with DataType 8.
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 8;
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("DATE")) {
                            // DATE, TIME and TIMESTAMP each consume the keyword and then require a
                            // string token, whose text and length become the constant. DataType
                            // 10, 11 or 12 records which keyword was used; the string's content is
                            // not checked here.
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 10;
                            this.NextToken();
                            if (!this.TokenIsString()) this.ExpectedExpression("date constant");
                            result.Length = edbstring.StringLength(this.TokenAsString);
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("TIME")) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 11;
                            this.NextToken();
                            if (!this.TokenIsString()) this.ExpectedExpression("time constant");
                            result.Length = edbstring.StringLength(this.TokenAsString);
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("TIMESTAMP")) {
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            result.DataType = 12;
                            this.NextToken();
                            if (!this.TokenIsString()) this.ExpectedExpression("timestamp constant");
                            result.Length = edbstring.StringLength(this.TokenAsString);
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                        }
                        else if (this.CheckSymbol("INTERVAL")) {
                            // An INTERVAL constant reads its string first and its unit second, so
                            // DataType and SubType are set only after the text. The unit and
                            // SubType rules match the parenthesised subtraction above, except that
                            // a missing unit is an error here.
                            result = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            this.NextToken();
                            if (!this.TokenIsString()) this.ExpectedExpression("interval constant");
                            result.Length = edbstring.StringLength(this.TokenAsString);
                            result.TokenConstant = this.TokenAsString;
                            this.NextToken();
                            if (this.SkipSymbol("YEAR")) {
                                result.DataType = 13;
                                if (this.SkipSymbol("TO")) {
                                    this.ErrorIfNotSkipSymbol("MONTH");
                                    result.SubType = 6;
                                }
                                else result.SubType = 4;
                            }
                            else if (this.SkipSymbol("MONTH")) {
                                result.DataType = 13;
                                result.SubType = 2;
                            }
                            else if (this.SkipSymbol("DAY")) {
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    if (this.SkipSymbol("HOUR")) result.SubType = 192;
                                    else if (this.SkipSymbol("MINUTE")) result.SubType = 224;
                                    else if (this.SkipSymbol("SECOND")) result.SubType = 240;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 248;
                                    else this.ExpectedExpression("HOUR, MINUTE, SECOND, MSECOND");
                                }
                                else result.SubType = 128;
                            }
                            else if (this.SkipSymbol("HOUR")) {
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    if (this.SkipSymbol("MINUTE")) result.SubType = 96;
                                    else if (this.SkipSymbol("SECOND")) result.SubType = 112;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 120;
                                    else this.ExpectedExpression("MINUTE, SECOND, MSECOND");
                                }
                                else result.SubType = 64;
                            }
                            else if (this.SkipSymbol("MINUTE")) {
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    if (this.SkipSymbol("SECOND")) result.SubType = 48;
                                    else if (this.SkipSymbol("MSECOND")) result.SubType = 56;
                                    else this.ExpectedExpression("SECOND, MSECOND");
                                }
                                else result.SubType = 32;
                            }
                            else if (this.SkipSymbol("SECOND")) {
                                result.DataType = 14;
                                if (this.SkipSymbol("TO")) {
                                    this.ErrorIfNotSkipSymbol("MSECOND");
                                    result.SubType = 24;
                                }
                                else result.SubType = 16;
                            }
                            else if (this.SkipSymbol("MSECOND")) {
                                result.DataType = 14;
                                result.SubType = 8;
                            }
                            else this.ExpectedExpression("YEAR, MONTH, DAY, HOUR, MINUTE, SECOND, MSECOND");
                        }
                        else if (this.CheckSymbol("SELECT") || this.CheckSymbol("TABLE")) {
                            // A subquery starting with SELECT or TABLE needs poAllowQueries.
                            // MarkLiteral is called before ParseQuery so that the LiteralString
                            // read afterwards can be stored as the subquery token's constant.
                            if ((ParseOptions & TEDBParseOptions.poAllowQueries) == 0) this.InvalidExpr("query expression not allowed");
                            this.MarkLiteral();
                            // Row values are never allowed at the top level of a subquery.
                            result = this.ParseQuery(ParseOptions & ~TEDBParseOptions.poAllowRowValues);
                            result.TokenConstant = this.LiteralString;
                        }
                        else {
                            // Any other word is first looked up as a function keyword. A match
                            // dispatches through FFunctionsTable at the operator's ordinal minus
                            // 17, so the operator with ordinal 17 uses slot 0. A word that is not
                            // a function keyword goes to ParseFuncColumnRef with the options
                            // unchanged.
                            functionOperator = this.LookupFunctionKeyword();
                            if (functionOperator != TEDBTokenOperator.toNONE) result = this.FFunctionsTable[(int)functionOperator - 17].Invoke(ParseOptions);
                            else result = this.ParseFuncColumnRef(ParseOptions);
                        }
                        break;
                    default:
                        // Any other token kind ends here with "expression" expected. This includes
                        // a sign met directly after a sign, as in "- -1", because ParseUnary hands
                        // the second '-' straight to ParseValue.
                        this.ExpectedExpression("expression");
                        break;
                }
            }
            catch (System.Exception ex) {
                // RuntimeWrappedException wraps a thrown object that does not derive from
                // System.Exception, so the wrapped object, not the wrapper, is what gets recorded
                // in aps.
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                // FreeTokens receives whatever tree result holds at the moment of failure. The
                // bare throw then rethrows the original exception with its stack trace.
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// A unary sign binds tighter than any binary operator. A sign disables the columns wildcard
        /// for its operand.
        /// </summary>
        protected internal TEDBExprToken ParseUnary(TEDBParseOptions ParseOptions) {
            TEDBExprToken operand;
            TEDBExprToken result = null;
            try {
                // A leading '+' adds no node: the parsed value itself is returned.
                if (this.SkipToken('+')) result = this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                else if (this.SkipToken('-')) {
                    result = this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    // A '-' in front of a constant is folded into the constant's text instead of
                    // building a node, so "-5" becomes a single ttCONST with TokenConstant "-5".
                    // If the constant had DataType 6 and the signed text passes neither
                    // IsAnInteger nor IsALargeInt, its DataType becomes 7.
                    if(result.TokenType == TEDBTokenType.ttCONST) {
                        result.TokenConstant = "-" + result.TokenConstant;
                        if(result.DataType == 6 && !edbstring.IsAnInteger(result.TokenConstant, true) && !edbstring.IsALargeInt(result.TokenConstant)) {
                            result.DataType = 7;
                        }
                    }
                    else {
                        // For anything else, such as a column or a parenthesised expression, a
                        // ttUNARY toNEGATE node wraps the operand as its LeftToken. No DataType is
                        // set on that node here.
                        operand = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttUNARY, TEDBTokenOperator.toNEGATE);
                        result.LeftToken = operand;
                    }
                }
                else result = this.ParseValue(ParseOptions);
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                // On failure, result may be null, the signed constant or the toNEGATE node, and
                // whichever it is goes to FreeTokens.
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Parses a left-associative chain of '*', '/' and MOD over ParseUnary operands, so "a / b
        /// * c" becomes MUL(DIV(a, b), c). Each new binary node copies its left operand's DataType.
        /// </summary>
        protected internal TEDBExprToken ParseMultDiv(TEDBParseOptions ParseOptions) {
            TEDBExprToken left;
            // The first operand is parsed before the try block, so if that parse fails nothing is
            // freed at this level; ParseUnary's own catch has already handled its tokens.
            TEDBExprToken result = this.ParseUnary(ParseOptions);
            try {
                while (true) {
                    if (this.SkipToken('*')) {
                        // CheckForAllColumns is given the left operand before it is combined. The
                        // right operand is parsed with poAllowAllColumns cleared, so ParseValue
                        // rejects a '*' that starts it. The '*' consumed by SkipToken here is the
                        // multiplication sign, not a wildcard.
                        this.CheckForAllColumns(result);
                        left = result;
                        // The new node is assigned to result before the right operand is parsed.
                        // If that parse fails, the catch block passes FreeTokens this node, which
                        // already holds the left operand.
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toMUL);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        result.RightToken = this.ParseUnary(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else if (this.SkipToken('/')) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toDIV);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        result.RightToken = this.ParseUnary(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else if (this.SkipSymbol("MOD")) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toMOD);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        result.RightToken = this.ParseUnary(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else break;
                }
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Works like ParseMultDiv one level up: '+' and '-' combine ParseMultDiv operands from
        /// left to right. So "a - b + c" is ADD(SUB(a, b), c), and "a + b * c" is ADD(a, MUL(b,
        /// c)).
        /// </summary>
        protected internal TEDBExprToken ParsePlusMinus(TEDBParseOptions ParseOptions) {
            TEDBExprToken left;
            TEDBExprToken result = this.ParseMultDiv(ParseOptions);
            try {
                while (true) {
                    if (this.SkipToken('+')) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toADD);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        result.RightToken = this.ParseMultDiv(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else if (this.SkipToken('-')) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toSUB);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        result.RightToken = this.ParseMultDiv(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else if (this.SkipToken('|')) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toADD);
                        result.DataType = left.DataType;
                        result.LeftToken = left;
                        this.ErrorIfNotSkipToken('|');
                        result.RightToken = this.ParseMultDiv(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else break;
                }
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                // On failure, result is either the operand chain built so far or the newest binary
                // node that already holds it, and either one goes to FreeTokens.
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Parses at most one comparison or predicate after a ParsePlusMinus operand. There is no
        /// loop, so in "a = b = c" only "a = b" is consumed and "= c" is left for the caller. Every
        /// node built here gets DataType 4, and each right-hand side is a full ParsePlusMinus
        /// expression, so "a + 1 &lt; b * 2" compares the two sums.
        /// </summary>
        protected internal TEDBExprToken ParseBinary(TEDBParseOptions ParseOptions) {
            TEDBExprToken left;
            TEDBExprToken result = this.ParsePlusMinus(ParseOptions);
            try {
                if (this.SkipToken('=')) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toEQ);
                    result.DataType = 4;
                    result.LeftToken = left;
                    result.RightToken = this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                }
                else if (this.SkipToken('<')) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toNONE);
                    result.DataType = 4;
                    result.LeftToken = left;
                    // '<' followed by '>' gives toNE, followed by '=' gives toLE, and otherwise
                    // gives toLT. The right operand is parsed only after the operator is settled.
                    if (this.SkipToken('>')) result.TokenOperator = TEDBTokenOperator.toNE;
                    else if (this.SkipToken('=')) result.TokenOperator = TEDBTokenOperator.toLE;
                    else result.TokenOperator = TEDBTokenOperator.toLT;
                    result.RightToken = this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                }
                else if (this.SkipToken('>')) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toNONE);
                    result.DataType = 4;
                    result.LeftToken = left;
                    // '>' followed by '<' is also read as toNE, next to '>=' and '>'.
                    if (this.SkipToken('<')) result.TokenOperator = TEDBTokenOperator.toNE;
                    else if (this.SkipToken('=')) result.TokenOperator = TEDBTokenOperator.toGE;
                    else result.TokenOperator = TEDBTokenOperator.toGT;
                    result.RightToken = this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                }
                else if (this.CheckSymbol("NOT")) {
                    // With poCheckForNotNull, a NOT followed by NULL is not treated as a negated
                    // predicate. The operand is returned as it is, aps is cleared, and NOT NULL
                    // stays at the cursor for the caller.
                    if ((ParseOptions & TEDBParseOptions.poCheckForNotNull) != 0 && this.PeekSymbol("NULL")) {
                        Borland.Delphi.Units.System.aps = null;
                        return result;
                    }
                    this.NextToken();
                    this.CheckForAllColumns(result);
                    left = result;
                    // NOT BETWEEN, NOT LIKE and NOT IN share one ttEXTBINARY node whose first
                    // argument is the left operand. The operator is picked from the next keyword,
                    // and any other word reports "BETWEEN, LIKE, IN" expected.
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNONE);
                    result.DataType = 4;
                    result.AddArgument(left);
                    if (this.SkipSymbol("BETWEEN")) {
                        result.TokenOperator = TEDBTokenOperator.toNOTBETWEEN;
                        result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                        this.ErrorIfNotSkipSymbol("AND");
                        result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                    }
                    else if (this.SkipSymbol("LIKE")) {
                        result.TokenOperator = TEDBTokenOperator.toNOTLIKE;
                        result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                        // An ESCAPE clause is parsed with ParseValue, so only a single value, not
                        // an arithmetic expression, can follow it; it becomes the third argument.
                        if (this.SkipSymbol("ESCAPE")) result.AddArgument(this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                    }
                    else if (this.SkipSymbol("IN")) {
                        result.TokenOperator = TEDBTokenOperator.toNOTIN;
                        this.ErrorIfNotSkipToken('(');
                        // An empty list "()" is accepted and leaves the node with only its left
                        // operand. Otherwise items are read, each as a ParsePlusMinus expression,
                        // until the closing parenthesis.
                        if (!this.SkipToken(')')) {
                            do result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns)); while (this.SkipToken(','));
                            this.ErrorIfNotSkipToken(')');
                        }
                    }
                    else this.ExpectedExpression("BETWEEN, LIKE, IN");
                }
                else if (this.SkipSymbol("LIKE")) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toLIKE);
                    result.DataType = 4;
                    result.AddArgument(left);
                    result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                    if (this.SkipSymbol("ESCAPE")) result.AddArgument(this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                }
                else if (this.SkipSymbol("BETWEEN")) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toBETWEEN);
                    result.DataType = 4;
                    result.AddArgument(left);
                    // BETWEEN reads the lower bound, requires AND, then reads the upper bound, so
                    // the arguments are operand, low, high. Both bounds come from ParsePlusMinus,
                    // so the AND here is never taken as a logical AND.
                    result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                    this.ErrorIfNotSkipSymbol("AND");
                    result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                }
                else if (this.SkipSymbol("IN")) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toIN);
                    result.DataType = 4;
                    result.AddArgument(left);
                    this.ErrorIfNotSkipToken('(');
                    // Uses the same list rules as NOT IN: "x IN (1, 2, 3)" gives four arguments, x
                    // followed by the three items, and "x IN ()" gives one.
                    if (!this.SkipToken(')')) {
                        do result.AddArgument(this.ParsePlusMinus(ParseOptions & ~TEDBParseOptions.poAllowAllColumns)); while (this.SkipToken(','));
                        this.ErrorIfNotSkipToken(')');
                    }
                }
                else if (this.SkipSymbol("IS")) {
                    this.CheckForAllColumns(result);
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNONE);
                    result.DataType = 4;
                    result.AddArgument(left);
                    // IS NULL and IS NOT NULL get a generated ttCONST with the text "NULL" as
                    // their second argument, so both have two arguments like the comparisons.
                    if (this.SkipSymbol("NULL")) {
                        result.TokenOperator = TEDBTokenOperator.toISNULL;
                        result.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
                        result.ArgumentTokens[1].TokenConstant = "NULL";
                    }
                    else if (this.SkipSymbol("NOT")) {
                        if (this.SkipSymbol("NULL")) {
                            result.TokenOperator = TEDBTokenOperator.toISNOTNULL;
                            result.AddArgument(this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
                            result.ArgumentTokens[1].TokenConstant = "NULL";
                        }
                        else this.ExpectedExpression("NULL");
                    }
                    else this.ExpectedExpression("NULL, NOT");
                }
                else if (this.CheckSymbol("CONTAINS")) {
                    // CONTAINS is checked before it is consumed, so the poAllowContains error is
                    // raised while the keyword is still the current token. "CONTAINS ANY" switches
                    // the operator to toCONTAINSANY.
                    this.CheckForAllColumns(result);
                    if ((ParseOptions & TEDBParseOptions.poAllowContains) == 0) this.InvalidExpr("CONTAINS and DOES NOT CONTAIN operators not allowed");
                    this.NextToken();
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toCONTAINS);
                    result.DataType = 4;
                    result.AddArgument(left);
                    if (this.SkipSymbol("ANY")) result.TokenOperator = TEDBTokenOperator.toCONTAINSANY;
                    // The search operand goes through ParseValue, so it is a single value rather
                    // than an arithmetic expression.
                    result.AddArgument(this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                }
                else if (this.SkipSymbol("DOES")) {
                    this.CheckForAllColumns(result);
                    // DOES must be followed by NOT and then CONTAIN, and an optional ANY selects
                    // toNOTCONTAINSANY.
                    this.ErrorIfNotSkipSymbol("NOT");
                    this.ErrorIfNotSkipSymbol("CONTAIN");
                    left = result;
                    result = this.GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNOTCONTAINS);
                    result.DataType = 4;
                    result.AddArgument(left);
                    if (this.SkipSymbol("ANY")) result.TokenOperator = TEDBTokenOperator.toNOTCONTAINSANY;
                    result.AddArgument(this.ParseValue(ParseOptions & ~TEDBParseOptions.poAllowAllColumns));
                }
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                // If a right operand fails, result is already the new node holding the left
                // operand and any arguments read so far, and that whole node goes to FreeTokens.
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Accepts at most one leading NOT, which wraps the following ParseBinary result in a
        /// ttUNARY toNOT node with DataType 4. NOT binds tighter than AND, so "NOT a AND b" is
        /// AND(NOT a, b).
        /// </summary>
        protected internal TEDBExprToken ParseNot(TEDBParseOptions ParseOptions) {
            TEDBExprToken result = null;
            try {
                if (this.SkipSymbol("NOT")) {
                    result = this.GetNewExprToken(TEDBTokenType.ttUNARY, TEDBTokenOperator.toNOT);
                    result.DataType = 4;
                    result.LeftToken = this.ParseBinary(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                }
                else result = this.ParseBinary(ParseOptions);
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Builds a left-associative AND tree over ParseNot operands, so "a AND b AND c" gives
        /// AND(AND(a, b), c). Because this level sits below OR, "a OR b AND c" parses as OR(a,
        /// AND(b, c)).
        /// </summary>
        protected internal TEDBExprToken ParseAnd(TEDBParseOptions ParseOptions) {
            TEDBExprToken left;
            TEDBExprToken result = this.ParseNot(ParseOptions);
            try {
                while (true) {
                    if (this.SkipSymbol("AND")) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toAND);
                        result.DataType = 4;
                        result.LeftToken = left;
                        result.RightToken = this.ParseNot(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else break;
                }
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Top of the precedence chain, and the level that parenthesised groups re-enter. It builds
        /// a left-associative OR tree, so "a OR b OR c" is OR(OR(a, b), c).
        /// </summary>
        protected internal TEDBExprToken ParseOr(TEDBParseOptions ParseOptions) {
            TEDBExprToken left;
            TEDBExprToken result = this.ParseAnd(ParseOptions);
            try {
                while (true) {
                    if (this.SkipSymbol("OR")) {
                        this.CheckForAllColumns(result);
                        left = result;
                        result = this.GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toOR);
                        result.DataType = 4;
                        result.LeftToken = left;
                        // As at every binary level, the right operand drops poAllowAllColumns
                        // while the first operand keeps the caller's options.
                        result.RightToken = this.ParseAnd(ParseOptions & ~TEDBParseOptions.poAllowAllColumns);
                    }
                    else break;
                }
            }
            catch (System.Exception ex) {
                object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
                Borland.Delphi.Units.System.aps = exceptionObject;
                edbexpr.FreeTokens(ref result);
                throw;
            }
            return result;
        }
    }
}
