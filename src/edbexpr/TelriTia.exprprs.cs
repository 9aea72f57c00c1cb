/*
 * Scans an expression's text into one-character token codes and provides the lookahead, matching
 * and error-reporting helpers that the rest of the partial parser class builds on, plus parsers
 * for data-type clauses and for column and parameter references. NextToken advances the scan from
 * the 1-based FPos, records where the token began and stores its code in FToken, which every
 * Check, Skip and Peek helper then tests. The Skip helpers consume a token only when it matches,
 * so parse routines chain them to choose a branch. The ErrorIf helpers report through
 * ExpressionError with the current line and column. Parse routines build TEDBExprToken objects
 * stamped with the current token's position and free them if parsing fails partway.
 */
using System;
using Borland.Delphi;
using edbexpr.Units;

namespace edbexpr
{
	using edbstring = global::edbstring.Units.edbstring;
	using edbexpr = global::edbexpr.Units.edbexpr;

	[Borland.Delphi.TUnitName("edbexpr")]public partial class TEDBExprParser
	{

		/// <summary>
		/// Token start position saved by MarkLiteral; GetLiteralString slices from here up to the
		/// current token's start.
		/// </summary>
		internal int FLiteralTokenPos;

		internal void MarkLiteral()
		{
			// Records where the current token starts, so a later GetLiteralString returns the
			// source text of every token from this one up to, but not including, whatever token is
			// current then.
			FLiteralTokenPos = FTokenPos;
		}
		
		internal string GetLiteralString()
		{
			// Delphi's Copy takes a 1-based start and a count, so with positions 5 and 12 this
			// yields the 7 characters beginning at position 5; if no token was read since
			// MarkLiteral the count is zero and the result is empty.
			return Borland.Delphi.Units.System.Copy(FExpr.Expression, FLiteralTokenPos, FTokenPos - FLiteralTokenPos);
		}

		protected internal char Token
		{
			get
			{ return FToken; }
			
		}
		
		protected internal int Pos
		{
			get
			{ return FPos; }
			
		}
		
		protected internal int TokenPos
		{
			get
			{ return FTokenPos; }
			
		}
		
		protected internal int TokenLine
		{
			get
			{ return FTokenLine; }
			
		}
		
		protected internal string TokenAsLiteral
		{
			get
			{ return GetTokenAsLiteral(); }
			
		}
		
		protected internal string TokenAsString
		{
			get
			{ return GetTokenAsString(); }
			
		}
		
		protected internal string LiteralString
		{
			get
			{ return GetLiteralString(); }
			
		}

		/// <summary>
		/// The error helpers below all funnel here, so messages carry the line and column passed
		/// in, normally FLine and Column at the current token.
		/// </summary>
		protected internal void ExpressionError(System.String Msg, int Line, int Col)
		{
			FExpr.ExpressionError(Msg, Line, Col);
		}
		
		protected internal virtual char NextToken()
		{
			char Result;
			if (FPos <= FExpr.ExpressionLength)
			{
				SkipComments();
				if (FPos <= FExpr.ExpressionLength)
				{
					// mark this spot
					SetTokenPos();
					// Indexing uses FPos-1 because FPos is 1-based while the string indexer is
					// 0-based.
					if (edbstring.IsAlpha(FExpr.Expression[FPos-1]))
					{
						// A leading X or x starts a byte-array literal only when a quote follows
						// at once, and for x'0A' the token position is moved to the quote;
						// otherwise the X begins an ordinary word such as Xname.
						if (FExpr.Expression[FPos-1] == 'X' || 
							FExpr.Expression[FPos-1] == 'x')
						{
							CheckForLineTermAndIncrement();
							if (FPos <= FExpr.ExpressionLength && 
								FExpr.Expression[FPos-1] == '\'')
							{
								SetTokenPos();
								CheckForLineTermAndIncrement();
								// Scans to the closing quote; unlike string literals, a doubled
								// quote is not treated as an escape here, so the first quote ends
								// the token.
								while (true)
								{
									if (FPos <= FExpr.ExpressionLength)
									{
										if (FExpr.Expression[FPos-1] == '\'')
										{
											CheckForLineTermAndIncrement();
											break;
										}
                                        else
                                           CheckForLineTermAndIncrement();
									}
									else
									{
										SetTokenPos();
										// Reaching the end without a closing quote is reported
										// through ExpectedToken at the end position; the loop has
										// no other exit for this case.
										ExpectedToken('\'');
									}
								}
								Result = '\u0008'; // byte array case
							}
							else
							{
								while (FPos <= FExpr.ExpressionLength && 
									edbstring.IsAlphaNumeric(FExpr.Expression[FPos-1]))
									FPos++;
								Result = '\u0001'; // symbol case
							}
						}
						else
						{
							// The first character is already known to be a letter, and only the
							// following ones may be letters or digits, so a word never begins with
							// a digit.
							FPos++;
							while (FPos <= FExpr.ExpressionLength && 
								edbstring.IsAlphaNumeric(FExpr.Expression[FPos-1]))
								FPos++;
							Result = '\u0001'; // symbol case
						}
					}
					else if (FExpr.Expression[FPos-1] == '#')
					{
						// '#' followed by any run of digits, including none, becomes the parameter
						// token; "#12" spans three characters.
						FPos++;
						while (FPos <= FExpr.ExpressionLength && 
							edbstring.IsNumeric(FExpr.Expression[FPos-1]))
							FPos++;
						Result = '\u0005'; // token param case
					}
					else if (FExpr.Expression[FPos-1] == '\'')
					{
						// Single-quoted literals advance with CheckForLineTermAndIncrement and
						// have no line-break check, unlike quoted identifiers below.
						CheckForLineTermAndIncrement();
						while (true)
						{
							if (FPos <= FExpr.ExpressionLength)
							{
								// Two quotes in a row stand for one quote inside the literal: in
								// 'it''s' the second quote is followed by a third, both are
								// consumed and scanning goes on; a quote followed by anything else
								// ends the literal.
								if (FExpr.Expression[FPos-1] == '\'')
								{
									CheckForLineTermAndIncrement();
									if (FPos <= FExpr.ExpressionLength && 
										FExpr.Expression[FPos-1] == '\'')
										CheckForLineTermAndIncrement();
									else
										break;
								}
								else
									CheckForLineTermAndIncrement();
							}
							else
							{
								SetTokenPos();
								ExpectedToken('\'');
							}
						}
						Result = '\u0003'; // string literal case
					}
					else if (FExpr.Expression[FPos-1] == '"')
					{
						FPos++;
						while (true)
						{
							if (FPos <= FExpr.ExpressionLength)
							{
								// A line break inside a quoted identifier is reported as a missing
								// closing double quote, and the position then moves past it.
								if (FExpr.Expression[FPos-1] == '\n' ||
									FExpr.Expression[FPos-1] == '\r')
								{
									SetTokenPos();
									ExpectedToken('"');
									FPos++;
								}
								else if (FExpr.Expression[FPos-1] == '"')
								{
									// A doubled "" stays part of the identifier, as with
									// single-quoted literals.
									FPos++;
									if (FPos <= FExpr.ExpressionLength && 
										FExpr.Expression[FPos-1] == '"')
										++FPos;
									else
										break;
								}
								else
									FPos++;
							}
							else
							{
								SetTokenPos();
								ExpectedToken('"');
							}
						}
						Result = '\u0004'; // quoted identifier case
					}
					else if (edbstring.IsNumeric(FExpr.Expression[FPos-1]))
					{
						// Digits alone give the integer code; the next loop switches to the
						// numeric code as soon as a '.', an exponent character or a permitted sign
						// follows.
						FPos++;
						while (FPos <= FExpr.ExpressionLength && 
							edbstring.IsNumeric(FExpr.Expression[FPos-1]))
							FPos++;
						Result = '\u0006'; // integer constant case
						while (FPos <= FExpr.ExpressionLength && 
							(edbstring.IsNumeric(FExpr.Expression[FPos-1]) || 
							FExpr.Expression[FPos-1] == '.' || 
							edbstring.IsExponent(FExpr.Expression[FPos-1]) || 
							edbstring.IsSign(FExpr.Expression[FPos-1])))
						{
							if (edbstring.IsSign(FExpr.Expression[FPos-1]) && 
								!edbstring.IsExponent(FExpr.Expression[FPos-1-1]))
								break;
							Result = '\u0007'; // numeric constant case
							FPos++;
						}
					}
					else if (FExpr.Expression[FPos-1] == '.' && 
						FPos + 1 <= FExpr.ExpressionLength && 
						edbstring.IsNumeric(FExpr.Expression[FPos + 1 - 1]))
					{
						// A '.' starts a number only when a digit follows, so ".5" is numeric
						// while a lone '.', as in a table qualifier, falls through to the
						// punctuation case; this loop accepts no second '.'.
						FPos++;
						Result = '\u0007'; // numeric constant case
						while (FPos <= FExpr.ExpressionLength && 
							(edbstring.IsNumeric(FExpr.Expression[FPos-1]) || 
							edbstring.IsExponent(FExpr.Expression[FPos-1]) || 
							edbstring.IsSign(FExpr.Expression[FPos-1])))
						{
							if (edbstring.IsSign(FExpr.Expression[FPos-1]) && 
								!edbstring.IsExponent(FExpr.Expression[FPos-1-1]))
								break;
							FPos++;
						}
					}
					else
					{
						// Any other character, such as '(' or ',', is its own token code, so
						// CheckToken('(') compares against the character directly.
						Result = FExpr.Expression[FPos-1];
						FPos++;
					}
				}
				else
				{
					SetTokenPos();
					Result = '\u0000';
				}
			}
			else
			{
				SetTokenPos();
				Result = '\u0000';
			}
			FToken = Result;
			return Result;
		}
		
		protected internal bool TokenIsSymbol()
		{
			// Quoted identifiers count as symbols here, so they are accepted wherever a name is,
			// but CheckSymbol and TokenIsFunction match only the unquoted word code.
			return 
				FToken == '\u0001' || 
				FToken == '\u0004';
		}
		
		/// <summary>
		/// Binary search of edbexpr.FUNCTION_NAMES between indices 0 and 70 using CompareString,
		/// which needs the names sorted in that comparison's order; a quoted identifier never
		/// counts as a function.
		/// </summary>
		protected internal bool TokenIsFunction()
		{
			bool Result = false;
			if (this.FToken == '\u0001')
			{
				string TokenStr = TokenAsString;
				int L = 0;
				int H = 70;
				do
				{
					int I = (L + H) / 2;
					int C = edbstring.CompareString(TokenStr, 
						edbexpr.FUNCTION_NAMES[I]);
					if (C == - 1)
						L = I + 1;
					else
					{
						if (C == 0)
						{
							Result = true;
							break;
						}
						else if (C == 1)
							H = I - 1;
					}
				}
				while (L <= H);
			}
			return Result;
		}

		protected internal bool TokenIsString()
		{
			return FToken == '\u0003';
		}
		
        /// <summary>
        /// Matches only unquoted words, comparing text with SameString, so a double-quoted
        /// identifier of the same spelling never matches a keyword.
        /// </summary>
        protected internal bool CheckSymbol(System.String Value)
		{
            return this.FToken == '\u0001' && edbstring.SameString(this.TokenAsString, Value);
		}
		
        protected internal bool CheckTokenString(System.String Value)
		{
            return this.FToken == '\u0003' && edbstring.SameString(this.TokenAsString, Value);
		}
		
		protected internal bool CheckToken(char Value)
		{
			return this.FToken == Value;
		}
		
		/// <summary>
		/// Lookahead: reads the next token and rewinds with RestorePosition in a finally block, so
		/// the scan position is put back even if NextToken raises an error.
		/// </summary>
		protected internal bool PeekToken(char Value)
		{
			bool Result;
			SavePosition();
			try
			{
				NextToken();
				Result = CheckToken(Value);
			}
			finally
			{
				RestorePosition();
			}
			return Result;
		}
		
        protected internal bool PeekSymbol(System.String Value)
		{
			bool Result;
			SavePosition();
			try
			{
				NextToken();
				Result = CheckSymbol(Value);
			}
			finally
			{
				RestorePosition();
			}
			return Result;
		}
		
		protected internal void ErrorIfNotToken(char Value)
		{
			if (!CheckToken(Value))
				ExpectedToken(Value);
		}
		
        protected internal void ErrorIfNotSymbol(System.String Value)
		{
			if (!CheckSymbol(Value))
				ExpectedExpression(Value);
		}
		
		/// <summary>
		/// Consumes the current token only when it matches, so callers can chain alternatives as
		/// ParseDataType does: a failed SkipSymbol leaves the token for the next test.
		/// </summary>
		protected internal bool SkipToken(char Value)
		{
			bool Result = false;
			if (CheckToken(Value))
			{
				Result = true;
				NextToken();
			}
			return Result;
		}
		
        protected internal bool SkipSymbol(System.String Value)
		{
			bool Result = false;
			if (CheckSymbol(Value))
			{
				Result = true;
				NextToken();
			}
			return Result;
		}
		
		/// <summary>
		/// On a mismatch the advance happens only if ExpectedToken returns.
		/// </summary>
		protected internal void ErrorIfNotSkipToken(char Value)
		{
			ErrorIfNotToken(Value);
			NextToken();
		}
		
        protected internal void ErrorIfNotSkipSymbol(System.String Value)
		{
			ErrorIfNotSymbol(Value);
			NextToken();
		}
		
		/// <summary>
		/// Gives the "Missing" form when the token starts past the end or on a line feed, which the
		/// unterminated-literal paths arrange by moving the token position there, and otherwise
		/// names the expected character and the current token's text.
		/// </summary>
		protected internal void ExpectedToken(char Expected)
		{
			if (this.FTokenPos > FExpr.ExpressionLength || 
				edbstring.IsLineFeed(FExpr.Expression[this.FTokenPos - 1]))
			{
				ExpressionError(edbstring.FormatString(
					"Missing %s", 
                    new string[] { Borland.Delphi.Units.System.CharToString(Expected) }), 
					FLine, Column);
			}
			else
			{
				ExpressionError(edbstring.FormatString(
					"Expected %s but instead found %s", 
                    new string[] { Borland.Delphi.Units.System.CharToString(Expected), TokenAsLiteral }), FLine, Column);
			}
		}
		
        /// <summary>
        /// Builds a comma-separated list: starting from "" and adding "HOUR" then "MINUTE" gives
        /// "HOUR, MINUTE".
        /// </summary>
        protected internal void AddExpected(ref System.String Expected, System.String NewExpected)
		{
			if (Borland.Delphi.Units.System.StringCompare(Expected, "") == 0)
				Expected = NewExpected;
			else
				Expected = Expected + "," + ' ' + NewExpected;
		}
		
        /// <summary>
        /// Unlike ExpectedToken, only a token position past the end selects the "Missing" form.
        /// </summary>
        protected internal void ExpectedExpression(System.String Expected)
		{
			if (FTokenPos > FExpr.ExpressionLength)
			{
				ExpressionError(edbstring.FormatString(
					"Missing %s", new string[] { Expected }), 
					FLine, Column);
			}
			else
			{
				ExpressionError(edbstring.FormatString(
					"Expected %s but instead found %s", 
                    new string[] { Expected, TokenAsLiteral }), FLine, Column);
			}
		}
		
        protected internal void InvalidExpr(System.String ErrorMsg)
		{
			ExpressionError(edbstring.FormatString(
				"Invalid expression %s found, %s", 
                new string[] { TokenAsLiteral, ErrorMsg }), FLine, Column);
		}
		
		/// <summary>
		/// Stamps the new token with the current token's line and column, so callers create it
		/// before calling NextToken to point at the token that began the construct.
		/// </summary>
		protected internal TEDBExprToken GetNewExprToken(TEDBTokenType TypeOfToken, 
			TEDBTokenOperator Operator)
		{
			TEDBExprToken Result = new TEDBExprToken();
			Result.TokenType = TypeOfToken;
			Result.TokenOperator = Operator;
			Result.Line = TokenLine;
			Result.Col = Column;
			return Result;
		}
		
		/// <summary>
		/// Consumes one data-type clause, setting the numeric DataType and SubType codes on Token
		/// and appending arguments in a fixed order; it returns false, having consumed nothing,
		/// only when no type keyword is present and IgnoreMissing is set.
		/// </summary>
		protected internal bool ParseDataType(TEDBExprToken Token, TEDBParseOptions ParseOptions, 
			[System.Runtime.InteropServices.DefaultParameterValue(false)] bool IgnoreMissing, 
			[System.Runtime.InteropServices.DefaultParameterValue(false)] bool RequireLength)
		{
			bool Result = true;
			if (SkipSymbol("BOOLEAN") || SkipSymbol("BOOL"))
				Token.DataType = 4;
			else if (SkipSymbol("SMALLINT"))
				Token.DataType = 5;
			else if (SkipSymbol("INTEGER") || SkipSymbol("INT"))
				Token.DataType = 6;
			else if (SkipSymbol("BIGINT"))
				Token.DataType = 7;
			else if (SkipSymbol("DECIMAL") || SkipSymbol("NUMERIC"))
			{
				// DECIMAL(10,2) adds two arguments, DECIMAL(10) only the precision, and bare
				// DECIMAL two nulls, so precision and scale keep fixed positions when both are
				// present.
				if (SkipToken('('))
				{
					Token.Parentheses = true;
					// token precision
					Token.AddArgument(ParseValue((TEDBParseOptions) 0));
					if (!CheckToken(')'))
					{
						ErrorIfNotSkipToken(',');
						// token scale
						Token.AddArgument(ParseValue((TEDBParseOptions) 0));
					}
					ErrorIfNotSkipToken(')');
				}
				else
				{
					// token precision
					Token.AddArgument(null);
					// token scale
					Token.AddArgument(null);
				}
				Token.DataType = 9;
			}
			else if (SkipSymbol("FLOAT"))
			{
				// Bare FLOAT adds no arguments, unlike bare DECIMAL.
				if (SkipToken('('))
				{
					Token.Parentheses = true;
					// token precision
					Token.AddArgument(ParseValue((TEDBParseOptions) 0));
					if (!CheckToken(')'))
					{
						ErrorIfNotSkipToken(',');
						// token scale
						Token.AddArgument(ParseValue((TEDBParseOptions) 0));
					}
					ErrorIfNotSkipToken(')');
				}
				Token.DataType = 8;
			}
			else if (SkipSymbol("DOUBLE"))
			{
				// DOUBLE must be followed by PRECISION and gets the same DataType as FLOAT.
				ErrorIfNotSkipSymbol("PRECISION");
				Token.DataType = 8;
			}
            else if (CheckSymbol("CHARACTER") || CheckSymbol("CHAR") || 
                CheckSymbol("VARCHAR"))
			{
                if (SkipSymbol("CHARACTER"))
				{
                    if (SkipSymbol("VARYING"))
					{
						Token.DataType = 1;
                        Token.SubType = 0;
					}
                    else if (SkipSymbol("LARGE"))
					{
						ErrorIfNotSkipSymbol("OBJECT");
						Token.DataType = 3;
						Token.SubType = 150;
					}
					else
					{
						Token.DataType = 1;
						// token fixed length
                        Token.SubType = 130;
					}
				}
				else if (SkipSymbol("CHAR"))
				{
					Token.DataType = 1;
                    if (SkipSymbol("VARYING"))
                        Token.SubType = 0;
					else
						Token.SubType = 130;
				}
				else if (SkipSymbol("VARCHAR"))
				{
					Token.DataType = 1;
                    Token.SubType = 0;
				}
				// Character types end with the length argument then the collation argument: CHAR
				// gives SubType 130 with a constant "1" length (DataType 6, as INTEGER) and a null
				// collation, while VARCHAR(20) COLLATE x gives the parsed 20 and
				// ParseCollationRef's result; CHARACTER LARGE OBJECT takes no parenthesised length
				// and gets a null one.
				if (Token.DataType != 3)
				{
					// When RequireLength is set and a varying type has no '(', ErrorIfNotSkipToken
					// reports it and no length argument is added if that call returns.
					if (SkipToken('('))
					{
						Token.Parentheses = true;
						// token length
						Token.AddArgument(ParseValue((TEDBParseOptions) 0));
						ErrorIfNotSkipToken(')');
					}
                    else if (Token.SubType == 130)
					{
						// token length
						TEDBExprToken token_length = 
							GetNewExprToken(TEDBTokenType.ttCONST, 
							TEDBTokenOperator.toNONE);
                        token_length.TokenConstant = "1";
						token_length.DataType = 6;
						Token.AddArgument(token_length);
					}
					else if (RequireLength)
						ErrorIfNotSkipToken('(');
					else
					{
						// token length
						Token.AddArgument(null);
					}
				}
				else
				{
					// token length
					Token.AddArgument(null);
				}
				if (SkipSymbol("COLLATE"))
					// token collation
					Token.AddArgument(ParseCollationRef());
				else
				{
					// token collation
					Token.AddArgument(null);
				}
			}
			else if (SkipSymbol("GUID"))
			{
				// GUID uses the character DataType with its own SubType and always a null length,
				// keeping the length-then-collation argument order.
				Token.DataType = 1;
				Token.SubType = 140;
				// token length
				Token.AddArgument(null);
				if (SkipSymbol("COLLATE"))
					// token collation
					Token.AddArgument(ParseCollationRef());
				else
				{
					// token collation
					Token.AddArgument(null);
				}
			}
            else if (CheckSymbol("BYTE") || CheckSymbol("VARBYTE"))
			{
				// Byte types mirror the character ones without collation: BYTE defaults to SubType
				// 130 with a constant length of "1", while BYTE VARYING or VARBYTE takes an
				// optional parenthesised length.
				Token.DataType = 2;
                if (SkipSymbol("BYTE"))
				{
                    if (SkipSymbol("VARYING"))
                        Token.SubType = 0;
					else
						Token.SubType = 130;
				}
                else if (SkipSymbol("VARBYTE"))
                    Token.SubType = 0;
				if (SkipToken('('))
				{
					Token.Parentheses = true;
					// token length
					Token.AddArgument(ParseValue((TEDBParseOptions) 0));
					ErrorIfNotSkipToken(')');
				}
                else if (Token.SubType == 130)
				{
					// token length
					TEDBExprToken token_length = 
						GetNewExprToken(TEDBTokenType.ttCONST, 
						TEDBTokenOperator.toNONE);
                    token_length.TokenConstant = "1";
					token_length.DataType = 6;
					Token.AddArgument(token_length);
				}
				else if (RequireLength)
					ErrorIfNotSkipToken('(');
				else
				{
					// token length
					Token.AddArgument(null);
				}
			}
			else if (SkipSymbol("BINARY"))
			{
				// BINARY LARGE OBJECT and BLOB give DataType 3 with no arguments and SubType left
				// as it was, whereas CLOB sets SubType 150 as CHARACTER LARGE OBJECT does and adds
				// length and collation arguments.
				ErrorIfNotSkipSymbol("LARGE");
				ErrorIfNotSkipSymbol("OBJECT");
				Token.DataType = 3;
			}
			else if (SkipSymbol("BLOB"))
			{
				Token.DataType = 3;
			}
			else if (SkipSymbol("CLOB"))
			{
				Token.DataType = 3;
				Token.SubType = 150;
				// token length
				Token.AddArgument(null);
				if (SkipSymbol("COLLATE"))
					// token collation
					Token.AddArgument(ParseCollationRef());
				else
				{
					// token collation
					Token.AddArgument(null);
				}
			}
			else if (SkipSymbol("DATE"))
				Token.DataType = 10;
			else if (SkipSymbol("TIME"))
				Token.DataType = 11;
			else if (SkipSymbol("TIMESTAMP"))
				Token.DataType = 12;
			else if (SkipSymbol("INTERVAL"))
			{
				// Each TO range's SubType is the sum of the single-unit SubTypes it covers: DAY TO
				// MINUTE is 128+64+32 = 224 and YEAR TO MONTH is 4+2 = 6; year-month forms use
				// DataType 13 and day-time forms DataType 14.
				if (SkipSymbol("YEAR"))
				{
					Token.DataType = 13;
					if (SkipSymbol("TO"))
					{
						ErrorIfNotSkipSymbol("MONTH");
						Token.SubType = 6;
					}
					else
						Token.SubType = 4;
				}
				else if (SkipSymbol("MONTH"))
				{
					Token.DataType = 13;
					Token.SubType = 2;
				}
				else if (SkipSymbol("DAY"))
				{
					Token.DataType = 14;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("HOUR"))
							Token.SubType = 192;
						else if (SkipSymbol("MINUTE"))
							Token.SubType = 224;
						else if (SkipSymbol("SECOND"))
							Token.SubType = 240;
						else if (SkipSymbol("MSECOND"))
							Token.SubType = 248;
						else
							ExpectedExpression(
					 "HOUR, MINUTE, SECOND, MSECOND");
					}
					else
						Token.SubType = 128;
				}
				else if (SkipSymbol("HOUR"))
				{
					Token.DataType = 14;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("MINUTE"))
							Token.SubType = 96;
						else if (SkipSymbol("SECOND"))
							Token.SubType = 112;
						else if (SkipSymbol("MSECOND"))
							Token.SubType = 120;
						else
							ExpectedExpression("MINUTE, SECOND, MSECOND");
					}
					else
						Token.SubType = 64;
				}
				else if (SkipSymbol("MINUTE"))
				{
					Token.DataType = 14;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("SECOND"))
							Token.SubType = 48;
						else if (SkipSymbol("MSECOND"))
							Token.SubType = 56;
						else
							ExpectedExpression("SECOND, MSECOND");
					}
					else
						Token.SubType = 32;
				}
				else if (SkipSymbol("SECOND"))
				{
					Token.DataType = 14;
					if (SkipSymbol("TO"))
					{
						ErrorIfNotSkipSymbol("MSECOND");
						Token.SubType = 24;
					}
					else
						Token.SubType = 16;
				}
				else if (SkipSymbol("MSECOND"))
				{
					Token.DataType = 14;
					Token.SubType = 8;
				}
				else
					ExpectedExpression(
			   "YEAR, MONTH, DAY, HOUR, MINUTE, SECOND, MSECOND");
			}
			else if (!IgnoreMissing)
				ExpectedExpression("data type");
			else
				Result = false;
			return Result;
		}
		
		protected internal TEDBExprToken ParseColumnRef(TEDBParseOptions ParseOptions)
		{
			
			// Reads a name optionally qualified as Source.Name: for t.c SourceName becomes "t" and
			// Name "c", and for t.* Name holds the wildcard; each form is allowed only when its
			// ParseOptions flag is set.
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttCOLUMNREF, 
				TEDBTokenOperator.toNONE);
			try
			{
				Result.Name = TokenAsString;
				NextToken();
				if (CheckToken('.'))
				{
					if ((ParseOptions & TEDBParseOptions.poAllowTableQualifier) == 
						(TEDBParseOptions) 0)
						InvalidExpr("table qualifier not allowed");
					Result.SourceName = Result.Name;
					Result.Name = "";
					NextToken();
					if (TokenIsSymbol() || CheckToken('*'))
					{
						if (CheckToken('*') && 
							(ParseOptions & TEDBParseOptions.poAllowAllColumns) == (TEDBParseOptions) 0)
							InvalidExpr("columns wildcard (*) not allowed");
						Result.Name = TokenAsString;
						NextToken();
					}
					else
						ExpectedExpression("column name");
				}
				ParseColumnOptions(Result, ParseOptions);
			}
			catch (System.Exception)
			{
				// On any error the partly built token is freed through FreeTokens and the
				// exception rethrown, so the caller never receives it.
				edbexpr.FreeTokens(ref Result);
				throw ;
			}
			return Result;
		}
		
		protected internal TEDBExprToken ParseParamRef(TEDBParseOptions ParseOptions)
		{
			
			// Same shape as ParseColumnRef without qualification: the current token's text becomes
			// the parameter name before column options are parsed.
			TEDBExprToken Result = GetNewExprToken(TEDBTokenType.ttPARAMREF, 
				TEDBTokenOperator.toNONE);
			try
			{
				Result.Name = TokenAsString;
				NextToken();
				ParseColumnOptions(Result, ParseOptions);
			}
			catch (System.Exception)
			{
				edbexpr.FreeTokens(ref Result);
				throw ;
			}
			return Result;
		}
	}
}
