/*
 * Turns the expression text held by FExpr into tokens and builds small parsed pieces from them.
 * NextToken scans from the one-based position FPos, stores the token kind in FToken and leaves
 * FPos just past the token. The Check, Skip, Peek and ErrorIf helpers test that stored kind and
 * text, and they advance only by calling NextToken again. The keyword lookups map the current
 * token text to an operator through sorted keyword arrays, and the error helpers build "Missing"
 * or "Expected ... but instead found" messages from the token position. ParseDataType,
 * ParseColumnRef and ParseFormatting consume tokens in sequence and record what they read as
 * arguments on expression tokens, using null to keep unused slots in place.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;


namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Scans one token starting at FPos, stores its kind in FToken and returns it. Kinds are the
		/// control characters #1 symbol, #3 string, #4 quoted identifier, #5 parameter, #6 integer,
		/// #7 float, #8 hex string and #0 end. Any other single character comes back as itself, so
		/// the two ranges must not overlap.
		/// </summary>
		protected internal virtual char NextToken()
		{
			// FPos is one-based, so the current character is always Expression[FPos - 1], and FPos
			// beyond ExpressionLength means the input is used up.
			char result = '\0';
			if (FPos <= FExpr.ExpressionLength)
			{
				// Comments are skipped before the length check is repeated, because a trailing
				// comment can use up the rest of the input, and the call must then return the end
				// kind.
				SkipComments();
				if (FPos <= FExpr.ExpressionLength)
				{
					// The token start is recorded after skipping, so error messages and
					// GetNewExprToken point at the token itself rather than at a comment before
					// it.
					SetTokenPos();
					if (edbstring.IsAlpha(FExpr.Expression[FPos - 1]))
					{
						// An X or x directly followed by a quote starts a hex string such as
						// X'0AFF'. Any other word that starts with X is read as an ordinary symbol
						// by the else branch below.
						if ((FExpr.Expression[FPos - 1] == 'X') || (FExpr.Expression[FPos - 1] == 'x'))
						{
							CheckForLineTermAndIncrement();
							if ((FPos <= FExpr.ExpressionLength) && (FExpr.Expression[FPos - 1] == '\''))
							{
								// The token position is moved to the opening quote, so the hex
								// string's recorded position leaves out the X prefix.
								SetTokenPos();
								CheckForLineTermAndIncrement();
								while (true)
								{
									if (FPos <= FExpr.ExpressionLength)
									{
										// Unlike plain strings, a hex string has no doubled-quote
										// escape, so the first quote after the opening one closes
										// it.
										if (FExpr.Expression[FPos - 1] == '\'')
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
										// Reaching the end of input before a closing quote is
										// reported through ExpectedToken as a missing quote.
										ExpectedToken('\'');
									}
								}
								result = '\u0008';
							}
							else
							{
								// Here the X did not start a hex string. The X has already been
								// stepped over, so the rest of the word is collected as a symbol.
								while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsAlphaNumeric(FExpr.Expression[FPos - 1])))
									FPos++;
								result = '\u0001';
							}
						}
						else
						{
							// The first letter is taken without a test, and then letters and
							// digits follow. So "abc12" is one symbol, while "12abc" is scanned as
							// a number first.
							FPos++;
							while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsAlphaNumeric(FExpr.Expression[FPos - 1])))
								FPos++;
							result = '\u0001';
						}
					}
					else if (FExpr.Expression[FPos - 1] == '#')
					{
						// A parameter is '#' followed by digits, as in "#12". A lone '#' with no
						// digits still gives kind #5, covering only the '#'.
						FPos++;
						while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsNumeric(FExpr.Expression[FPos - 1])))
							FPos++;
						result = '\u0005';
					}
					else if (FExpr.Expression[FPos - 1] == '\'')
					{
						CheckForLineTermAndIncrement();
						while (true)
						{
							if (FPos <= FExpr.ExpressionLength)
							{
								// Two quotes in a row stand for one quote inside the string, so
								// 'it''s' is a single string token. Only a quote that is not
								// followed by another quote ends the string.
								if (FExpr.Expression[FPos - 1] == '\'')
								{
									CheckForLineTermAndIncrement();
									if ((FPos <= FExpr.ExpressionLength) && (FExpr.Expression[FPos - 1] == '\''))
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
						result = '\u0003';
					}
					else if (FExpr.Expression[FPos - 1] == '"')
					{
						// A double-quoted name may not span lines. A line feed or carriage return
						// inside it is reported as a missing closing double quote.
						bool LiteralClosed = false;
						FPos++;
						while (!LiteralClosed)
						{
							if (FPos <= FExpr.ExpressionLength)
							{
								switch (FExpr.Expression[FPos - 1])
								{
									case (char)(10):
									case (char)(13):
										SetTokenPos();
										ExpectedToken('"');
										break;
									case '\"':
										{
											FPos++;
											if ((FPos > FExpr.ExpressionLength) || (FExpr.Expression[FPos - 1] != '\"'))
												LiteralClosed = true;
											break;
										} // case
								} // switch
								if (!LiteralClosed)
									FPos++;
							}
							else
							{
								SetTokenPos();
								ExpectedToken('"');
							}
						}
						result = '\u0004';
					}
					else if (edbstring.IsNumeric(FExpr.Expression[FPos - 1]))
					{
						// A number starts as the integer kind. The loop below turns it into the
						// float kind only if it goes on with '.', an exponent character or a sign.
						FPos++;
						while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsNumeric(FExpr.Expression[FPos - 1])))
							FPos++;
						result = '\u0006';
						while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsNumeric(FExpr.Expression[FPos - 1])
								|| (FExpr.Expression[FPos - 1] == '.')
								|| (edbstring.IsExponent(FExpr.Expression[FPos - 1]))
								|| (edbstring.IsSign(FExpr.Expression[FPos - 1]))))
						{
							// A sign belongs to the number only right after an exponent character.
							// For "1.5e-3" every character is taken and the kind is #7. For "3-2"
							// the loop stops at '-' and leaves the integer token "3", so the minus
							// is scanned as its own token. The lookback always lands inside the
							// token, because at least one digit was consumed first.
							if ((edbstring.IsSign(FExpr.Expression[FPos - 1])) && (!(edbstring.IsExponent(FExpr.Expression[FPos - 1 - 1]))))
								break;
							result = '\u0007';
							FPos++;
						}
					}
					else if ((FExpr.Expression[FPos - 1] == '.') && (FPos + 1 <= FExpr.ExpressionLength) && (edbstring.IsNumeric(FExpr.Expression[FPos + 1 - 1])))
					{
						// A dot starts a float only when a digit follows, as in ".5". A lone dot,
						// as in the qualifier "t.col", falls through and is returned as the
						// character '.'. This loop accepts no second '.'.
						FPos++;
						result = '\u0007';
						while ((FPos <= FExpr.ExpressionLength) && (edbstring.IsNumeric(FExpr.Expression[FPos - 1])
								|| (edbstring.IsExponent(FExpr.Expression[FPos - 1])) || (edbstring.IsSign(FExpr.Expression[FPos - 1]))))
						{
							if ((edbstring.IsSign(FExpr.Expression[FPos - 1])) && (!(edbstring.IsExponent(FExpr.Expression[FPos - 1 - 1]))))
								break;
							FPos++;
						}
					}
					else
					{
						// Every other character, such as '(', ',', '[' or '*', is its own token
						// kind, so callers test it directly with CheckToken('(').
						result = FExpr.Expression[FPos - 1];
						FPos++;
					}
				}
				else
				{
					SetTokenPos();
					result = '\0';
				}
			}
			else
			{
				// Once the input is used up, every later call keeps returning the end kind #0 with
				// the token position set at the end.
				SetTokenPos();
				result = '\0';
			}
			// The kind is kept in FToken so the Check and Skip helpers can test the current token
			// without scanning again.
			FToken = result;
			return result;
		}

		protected internal bool TokenIsSymbol()
		{
			int ifLocal1;
			// Plain identifiers (#1) and double-quoted names (#4) both count as symbols here.
			// CheckSymbol matches only #1, so a quoted name such as "SELECT" never matches a
			// keyword through it.
			if ((FToken == '\u0001') || (FToken == '\u0004'))
				ifLocal1 = 1;
			else
				ifLocal1 = 0;
			return ifLocal1 != 0;
		}

		protected internal TEDBTokenOperator LookupFunctionKeyword()
		{
			int FHalf, FLower, FUpper;
			int Result;
			TEDBTokenOperator LookupResult = TEDBTokenOperator.toNONE;
			string LookupString = TokenAsString;
			FLower = 0;
			// This is a binary search over EDB_FUNCTION_KEYWORDS, which must be sorted in
			// CompareString order, with FFunctionsLookupTable holding each keyword's operator at
			// the same index. For five keywords the first probe is index 2. If that keyword sorts
			// before the token, the search goes on in 3..4. An empty array or a miss gives toNONE.
			FUpper = edbconsts.EDB_FUNCTION_KEYWORDS.Length - 1;
			if (FLower <= FUpper)
			{
				do
				{
					FHalf = (FLower + FUpper) / 2;
					Result = ((int)(edbstring.CompareString(edbconsts.EDB_FUNCTION_KEYWORDS[FHalf], LookupString)));
					if (Result == -1)
						FLower = FHalf + 1;
					else if (Result == 0)
					{
						LookupResult = FFunctionsLookupTable[FHalf];
						break;
					}
					else if (Result == 1)
						FUpper = FHalf - 1;
				} while (!(FLower > FUpper)); // FLower <= FUpper
			}
			return LookupResult;
		}

		protected internal TEDBTokenOperator LookupStatementKeyword()
		{
			int FHalf, FLower, FUpper;
			int Result;
			TEDBTokenOperator LookupResult = TEDBTokenOperator.toNONE;
			string LookupString = TokenAsString;
			FLower = 0;
			// This is the same search as LookupFunctionKeyword, over the statement keywords and
			// the parallel FStatementsLookupTable.
			FUpper = edbconsts.EDB_STATEMENT_KEYWORDS.Length - 1;
			if (FLower <= FUpper)
			{
				do
				{
					FHalf = (FLower + FUpper) / 2;
					Result = ((int)(edbstring.CompareString(edbconsts.EDB_STATEMENT_KEYWORDS[FHalf], LookupString)));
					if (Result == -1)
						FLower = FHalf + 1;
					else if (Result == 0)
					{
						LookupResult = FStatementsLookupTable[FHalf];
						break;
					}
					else if (Result == 1)
						FUpper = FHalf - 1;
				} while (!(FLower > FUpper)); // FLower <= FUpper
			}
			return LookupResult;
		}

		protected internal TEDBTokenOperator LookupControlKeyword()
		{
			int FHalf, FLower, FUpper;
			int Result;
			TEDBTokenOperator LookupResult = TEDBTokenOperator.toNONE;
			string LookupString = TokenAsString;
			FLower = 0;
			// This is the same search over the control keywords and FControlsLookupTable. The
			// three lookups differ only in these arrays.
			FUpper = edbconsts.EDB_CONTROL_KEYWORDS.Length - 1;
			if (FLower <= FUpper)
			{
				do
				{
					FHalf = (FLower + FUpper) / 2;
					Result = ((int)(edbstring.CompareString(edbconsts.EDB_CONTROL_KEYWORDS[FHalf], LookupString)));
					if (Result == -1)
						FLower = FHalf + 1;
					else if (Result == 0)
					{
						LookupResult = FControlsLookupTable[FHalf];
						break;
					}
					else if (Result == 1)
						FUpper = FHalf - 1;
				} while (!(FLower > FUpper)); // FLower <= FUpper
			}
			return LookupResult;
		}

		protected internal bool TokenIsString()
		{
			// Only the single-quoted kind #3 counts here. Hex strings (#8) and quoted names (#4)
			// do not.
			bool result = (FToken == '\u0003');
			return result;
		}

		protected internal bool CheckSymbol(string Value)
		{
			int ifLocal1;
			if ((FToken == '\u0001') && edbstring.SameString(TokenAsString, Value))
				ifLocal1 = 1;
			else
				ifLocal1 = 0;
			bool result = (ifLocal1 != 0);
			return result;
		}

		protected internal bool CheckTokenString(string Value)
		{
			int ifLocal1;
			if ((FToken == '\u0003') && edbstring.SameString(TokenAsString, Value))
				ifLocal1 = 1;
			else
				ifLocal1 = 0;
			bool result = (ifLocal1 != 0);
			return result;
		}

		protected internal bool CheckToken(char Value)
		{
			bool result = (FToken == Value);
			return result;
		}

		protected internal bool PeekToken(char Value)
		{
			bool result;
			// RestorePosition runs in the finally block even if scanning reports an error, so a
			// look-ahead never moves the scan position. This lets callers choose between grammar
			// branches without consuming input, as ParseColumnRef does with PeekToken('[').
			SavePosition();
			try
			{
				NextToken();
				result = CheckToken(Value);
			} 
			finally
			{
				RestorePosition();
			}
			return result;
		}

		protected internal bool PeekSymbol(string Value)
		{
			bool result;
			SavePosition();
			try
			{
				NextToken();
				result = CheckSymbol(Value);
			} 
			finally
			{
				RestorePosition();
			}
			return result;
		}

		protected internal void ErrorIfNotToken(char Value)
		{
			// The message is worded from the expected character. ErrorIfNotSymbol instead passes
			// the expected word to ExpectedExpression.
			if (!CheckToken(Value))
				ExpectedToken(Value);
		}

		protected internal void ErrorIfNotSymbol(string Value)
		{
			if (!CheckSymbol(Value))
				ExpectedExpression(Value);
		}

		protected internal bool SkipToken(char Value)
		{
			bool result = false;
			// The token is consumed only on a match. So a chain such as SkipSymbol("BOOLEAN") ||
			// SkipSymbol("BOOL") tries the alternatives in order and stops at the first match.
			if (CheckToken(Value))
			{
				result = true;
				NextToken();
			}
			return result;
		}

		protected internal bool SkipSymbol(string Value)
		{
			bool result = false;
			if (CheckSymbol(Value))
			{
				result = true;
				NextToken();
			}
			return result;
		}

		protected internal void ErrorIfNotSkipToken(char Value)
		{
			ErrorIfNotToken(Value);
			NextToken();
		}

		protected internal void ErrorIfNotSkipSymbol(string Value)
		{
			ErrorIfNotSymbol(Value);
			NextToken();
		}

		protected internal void ExpectedToken(char Expected)
		{
			// When the error position is past the end or sits on a line feed, there is no token to
			// quote, so the message only names what is missing. Otherwise it also quotes the
			// current token.
			if ((FTokenPos > FExpr.ExpressionLength) || (edbstring.IsLineFeed(FExpr.Expression[FTokenPos - 1])))
				ExpressionError(edbstring.FormatString("Missing %s", new string[] { Borland.Delphi.Units.System.atn(Expected) }), FLine, Column);
			else
				ExpressionError(edbstring.FormatString("Expected %s but instead found %s", new string[] { Borland.Delphi.Units.System.atn(Expected), TokenAsLiteral }), 
					FLine, Column);
		}
		// ExpectedToken

		protected internal void AddExpected(ref string Expected, string NewExpected)
		{
			// Alternatives are joined with ", " for messages. Starting empty, adding "FROM" gives
			// "FROM", and then adding "WHERE" gives "FROM, WHERE".
			if (Borland.Delphi.Units.System.asp(Expected, "") == 0)
				Expected = NewExpected;
			else
				Expected = Expected + "," + " " + NewExpected;
		}

		protected internal void ExpectedExpression(string Expected)
		{
			// This works like ExpectedToken but takes a word or list such as "data type", and it
			// has no line-feed test.
			if (FTokenPos > FExpr.ExpressionLength)
				ExpressionError(edbstring.FormatString("Missing %s", new string[] { Expected }), FLine, Column);
			else
				ExpressionError(edbstring.FormatString("Expected %s but instead found %s", new string[] { Expected, TokenAsLiteral }), FLine, Column);
		}
		// ExpectedExpression

		protected internal void InvalidExpr(string ErrorMsg)
		{
			ExpressionError(edbstring.FormatString("Invalid expression %s found, %s", new string[] { TokenAsLiteral, ErrorMsg }), FLine, Column);
		}

		protected internal TEDBExprToken GetNewExprToken(TEDBTokenType TypeOfToken, TEDBTokenOperator Operator = TEDBTokenOperator.toNONE)
		{
			TEDBExprToken result;
			result = new TEDBExprToken();
			result.TokenType = TypeOfToken;
			result.TokenOperator = Operator;
			// Control tokens take their line from ControlLine, and all others take it from the
			// current token. Column and expression position are read at the moment of the call, so
			// the call must come before NextToken moves past the token it describes.
			if (result.TokenType == TEDBTokenType.ttCONTROL)
				result.Line = ControlLine;
			else
				result.Line = TokenLine;
			result.Col = Column;
			result.ExprPos = TokenPos;
			return result;
		}

		protected internal bool ParseDataType(TEDBExprToken Token, TEDBParseOptions ParseOptions, bool IgnoreMissing = false, bool RequireLength = false)
		{
			bool result = true;
			TEDBExprToken TokenExpr;
			// The current token text is stored before anything is consumed, so the result keeps
			// the first word of the type, such as "DOUBLE" for DOUBLE PRECISION.
			Token.TokenConstant = TokenAsString;
			if (SkipSymbol("BOOLEAN") || SkipSymbol("BOOL"))
			{
				Token.DataType = TEDBFieldType.ftBoolean;
			}
			else if (SkipSymbol("SMALLINT"))
			{
				Token.DataType = TEDBFieldType.ftSmallInt;
			}
			else if (SkipSymbol("INTEGER") || SkipSymbol("INT"))
			{
				Token.DataType = TEDBFieldType.ftInteger;
			}
			else if (SkipSymbol("BIGINT"))
			{
				Token.DataType = TEDBFieldType.ftLargeInt;
			}
			else if (SkipSymbol("DECIMAL") || SkipSymbol("NUMERIC"))
			{
				// DECIMAL(10,2) adds two arguments, DECIMAL(10) adds one, and plain DECIMAL adds
				// two nulls.
				if (SkipToken('('))
				{
					Token.Parentheses = true;
					Token.AddArgument(ParseValue(0));
					if (!CheckToken(')'))
					{
						ErrorIfNotSkipToken(',');
						Token.AddArgument(ParseValue(0));
					}
					ErrorIfNotSkipToken(')');
				}
				else
				{
					Token.AddArgument(null);
					Token.AddArgument(null);
				}
				Token.DataType = TEDBFieldType.ftBCD;
			}
			else if (SkipSymbol("FLOAT"))
			{
				// FLOAT takes the same optional pair in parentheses but adds no arguments when
				// they are absent.
				if (SkipToken('('))
				{
					Token.Parentheses = true;
					Token.AddArgument(ParseValue(0));
					if (!CheckToken(')'))
					{
						ErrorIfNotSkipToken(',');
						Token.AddArgument(ParseValue(0));
					}
					ErrorIfNotSkipToken(')');
				}
				Token.DataType = TEDBFieldType.ftFloat;
			}
			else if (SkipSymbol("DOUBLE"))
			{
				ErrorIfNotSkipSymbol("PRECISION");
				Token.DataType = TEDBFieldType.ftFloat;
			}
			else if (CheckSymbol("CHARACTER") || CheckSymbol("CHAR") || CheckSymbol("VARCHAR"))
			{
				// The word was checked with CheckSymbol above and is only consumed here, so this
				// branch knows which of the three words began the type. For string types, argument
				// 0 is the length and argument 1 is the collation.
				if (SkipSymbol("CHARACTER"))
				{
					if (SkipSymbol("VARYING"))
					{
						Token.DataType = TEDBFieldType.ftString;
						Token.SubType = ((int)(TEDBStringTypes.stVariable));
					}
					else if (SkipSymbol("LARGE"))
					{
						ErrorIfNotSkipSymbol("OBJECT");
						Token.DataType = TEDBFieldType.ftMemo;
						Token.SubType = ((int)(TEDBMemoTypes.mtClob));
					}
					else
					{
						Token.DataType = TEDBFieldType.ftString;
						Token.SubType = (int)(TEDBStringTypes.stFixed);
					}
				}
				else if (SkipSymbol("CHAR"))
				{
					Token.DataType = TEDBFieldType.ftString;
					if (SkipSymbol("VARYING"))
						Token.SubType = ((int)(TEDBStringTypes.stVariable));
					else
						Token.SubType = (int)(TEDBStringTypes.stFixed);
				}
				else if (SkipSymbol("VARCHAR"))
				{
					Token.DataType = TEDBFieldType.ftString;
					Token.SubType = ((int)(TEDBStringTypes.stVariable));
				}
				// CHARACTER LARGE OBJECT takes no length, so it gets only a null length slot
				// before the collation.
				if (Token.DataType != TEDBFieldType.ftMemo)
				{
					if (SkipToken('('))
					{
						Token.Parentheses = true;
						Token.AddArgument(ParseValue((TEDBParseOptions)0));
						ErrorIfNotSkipToken(')');
					}
					else if (Token.SubType == (int)(TEDBStringTypes.stFixed))
					{
						TokenExpr = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
						Token.AddArgument(TokenExpr);
						TokenExpr.TokenConstant = edbstring.IntToString(1);
						TokenExpr.DataType = TEDBFieldType.ftInteger;
					}
					else if (RequireLength)
						ErrorIfNotSkipToken('(');
					else
						Token.AddArgument(null);
				}
				else
				{
					Token.AddArgument(null);
				}
				// The collation slot always follows the length slot and is null when no COLLATE
				// clause is given.
				if (SkipSymbol("COLLATE"))
				{
					Token.AddArgument(ParseCollationRef());
				}
				else
					Token.AddArgument(null);
			}
			else if (SkipSymbol("GUID"))
			{
				Token.DataType = TEDBFieldType.ftString;
				Token.SubType = ((int)(TEDBStringTypes.stGUID));
				// GUID has no length, so a null length slot keeps its collation at the same index
				// as for the other string types.
				Token.AddArgument(null);
				if (SkipSymbol("COLLATE"))
					Token.AddArgument(ParseCollationRef());
				else
					Token.AddArgument(null);
			}
			else if (CheckSymbol("BYTE") || CheckSymbol("VARBYTE"))
			{
				// Byte arrays follow the string rules for length, including the default of 1 for
				// the fixed kind, but they get no collation slot.
				Token.DataType = TEDBFieldType.ftByteArray;
				if (SkipSymbol("BYTE"))
				{
					if (SkipSymbol("VARYING"))
						Token.SubType = ((int)(TEDBByteArrayTypes.baVariable));
					else
						Token.SubType = (int)(TEDBByteArrayTypes.baFixed);
				}
				else if (SkipSymbol("VARBYTE"))
					Token.SubType = ((int)(TEDBByteArrayTypes.baVariable));

				if (SkipToken('('))
				{
					Token.Parentheses = true;
					Token.AddArgument(ParseValue((TEDBParseOptions)0));
					ErrorIfNotSkipToken(')');
				}
				else if (Token.SubType == (int)(TEDBByteArrayTypes.baFixed))
				{
					TokenExpr = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
					Token.AddArgument(TokenExpr);
					TokenExpr.TokenConstant = edbstring.IntToString(1);
					TokenExpr.DataType = TEDBFieldType.ftInteger;
				}
				else if (RequireLength)
				{
					ErrorIfNotSkipToken('(');
				}
				else
					Token.AddArgument(null);
			}
			else if (SkipSymbol("BINARY"))
			{
				// BINARY LARGE OBJECT and BLOB give a memo with no subtype set and no arguments.
				// CLOB, by contrast, gets the clob subtype, a null length and a collation slot.
				ErrorIfNotSkipSymbol("LARGE");
				ErrorIfNotSkipSymbol("OBJECT");
				Token.DataType = TEDBFieldType.ftMemo;
			}
			else if (SkipSymbol("BLOB"))
			{
				Token.DataType = TEDBFieldType.ftMemo;
			}
			else if (SkipSymbol("CLOB"))
			{
				Token.DataType = TEDBFieldType.ftMemo;
				Token.SubType = ((int)(TEDBMemoTypes.mtClob));
				Token.AddArgument(null);
				if (SkipSymbol("COLLATE"))
					Token.AddArgument(ParseCollationRef());

				else
					Token.AddArgument(null);

			}
			else if (SkipSymbol("DATE"))
			{
				Token.DataType = TEDBFieldType.ftDate;
			}
			else if (SkipSymbol("TIME"))
			{
				Token.DataType = TEDBFieldType.ftTime;
			}
			else if (SkipSymbol("TIMESTAMP"))
			{
				Token.DataType = TEDBFieldType.ftDateTime;
			}
			else if (SkipSymbol("INTERVAL"))
			{
				// An interval names a leading field and may add TO and a later field, and the pair
				// picks the subtype. For example, DAY TO SECOND gives diDayToSecond. MONTH takes
				// no TO, so in "MONTH TO DAY" the type ends at MONTH and TO is left as the next
				// token.
				if (SkipSymbol("YEAR"))
				{
					Token.DataType = TEDBFieldType.ftYearMonthInterval;
					if (SkipSymbol("TO"))
					{
						ErrorIfNotSkipSymbol("MONTH");
						Token.SubType = ((int)(TEDBYearMonthIntervalTypes.yiYearToMonth));
					}
					else
						Token.SubType = ((int)(TEDBYearMonthIntervalTypes.yiYear));
				}
				else if (SkipSymbol("MONTH"))
				{
					Token.DataType = TEDBFieldType.ftYearMonthInterval;
					Token.SubType = ((int)(TEDBYearMonthIntervalTypes.yiMonth));
				}
				else if (SkipSymbol("DAY"))
				{
					Token.DataType = TEDBFieldType.ftDayTimeInterval;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("HOUR"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diDayToHour));
						}
						else if (SkipSymbol("MINUTE"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diDayToMinute));
						}
						else if (SkipSymbol("SECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diDayToSecond));
						}
						else if (SkipSymbol("MSECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diDayToMSecond));
						}
						else
						{
							ExpectedExpression("HOUR, MINUTE, SECOND, MSECOND");
						}
					}
					else
					{
						Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diDay));
					}
				}
				else if (SkipSymbol("HOUR"))
				{
					Token.DataType = TEDBFieldType.ftDayTimeInterval;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("MINUTE"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diHourToMinute));
						}
						else if (SkipSymbol("SECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diHourToSecond));
						}
						else if (SkipSymbol("MSECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diHourToMSecond));
						}
						else
						{
							ExpectedExpression("MINUTE, SECOND, MSECOND");
						}
					}
					else
					{
						Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diHour));
					}
				}
				else if (SkipSymbol("MINUTE"))
				{
					Token.DataType = TEDBFieldType.ftDayTimeInterval;
					if (SkipSymbol("TO"))
					{
						if (SkipSymbol("SECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diMinuteToSecond));
						}
						else if (SkipSymbol("MSECOND"))
						{
							Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diMinuteToMSecond));
						}
						else
						{
							ExpectedExpression("SECOND, MSECOND");
						}
					}
					else
					{
						Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diMinute));
					}
				}
				else if (SkipSymbol("SECOND"))
				{
					Token.DataType = TEDBFieldType.ftDayTimeInterval;
					if (SkipSymbol("TO"))
					{
						ErrorIfNotSkipSymbol("MSECOND");
						Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diSecondToMSecond));
					}
					else
					{
						Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diSecond));
					}
				}
				else if (SkipSymbol("MSECOND"))
				{
					Token.DataType = TEDBFieldType.ftDayTimeInterval;
					Token.SubType = ((int)(TEDBDayTimeIntervalTypes.diMSecond));
				}
				else
				{
					ExpectedExpression("YEAR, MONTH, DAY, HOUR, MINUTE, SECOND, MSECOND");
				}
			} 
			else
				if (!IgnoreMissing)
					ExpectedExpression("data type");
				else
					result = false;
			return result;
		}
		// ParseDataType

		protected internal TEDBExprToken ParseColumnRef(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result;
			TEDBExprToken Token;
			// The token is created before the name is consumed, so it records the position of the
			// name.
			Token = GetNewExprToken(TEDBTokenType.ttCOLUMNREF, TEDBTokenOperator.toNONE);
			try
			{
				Token.Name = TokenAsString;
				NextToken();
				if (CheckToken('.'))
				{
					// In "t.col", poAllowTableQualifier stores "t" as SourceName. Without that
					// option the qualifier is an error unless FExpr.IsRemoteColumn() is true, and
					// in that case the qualifier is dropped.
					if ((ParseOptions & TEDBParseOptions.poAllowTableQualifier) == (TEDBParseOptions)0)
					{
						if (!FExpr.IsRemoteColumn())
							InvalidExpr("table qualifier not allowed");
					}
					else
						Token.SourceName = Token.Name;
					
					Token.Name = "";
					NextToken();
					if (TokenIsSymbol() || CheckToken('*'))
					{
						if (CheckToken('*'))
						{
							// "t.*" needs poAllowAllColumns and may not be followed by a
							// subscript. The '*' is then kept as the column name.
							if (((ParseOptions & TEDBParseOptions.poAllowAllColumns) == (TEDBParseOptions)0) || PeekToken('['))
							{
								InvalidExpr("columns wildcard (*) not allowed");
							}
						}
						Token.Name = TokenAsString;
						NextToken();
					}
					else
						ExpectedExpression("column name");
				}
				if (SkipToken('['))
				{
					// A subscript such as col[2] is wrapped in a clause token that becomes the
					// column's first argument. Without one, a null fills that slot, so the slot is
					// present either way. The result variable holds this clause only until the
					// column token replaces it before returning.
					result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Token.AddArgument(result);
					// The subscript must be a single expression.
					result.AddArgument(ParsePlusMinus(ParseOptions));
					ErrorIfNotSkipToken(']');
				}
				else
					Token.AddArgument(null);
				ParseColumnOptions(Token, ParseOptions);
			} 
			catch (Exception E)
			{
				// On any error the partly built token is released with FreeTokens and the
				// exception is rethrown, so the caller never receives a half-filled token.
				Borland.Delphi.Units.System.aps = E;
				edbexpr.FreeTokens(ref Token);
				throw;
			}
			result = Token;
			return result;
		}
		// ParseColumnRef

		protected internal void ParseFormatting(TEDBExprToken Token)
		{
			TEDBExprToken TempToken;

			// DATEFORMAT
			if (SkipSymbol("DATE"))
			{
				ErrorIfNotSkipSymbol("FORMAT");
				Token.AddArgument(ParseValue((TEDBParseOptions)0));
			}
			else
			{
				Token.AddArgument(null);
			}

			// TIMEFORMAT
			if (SkipSymbol("TIME"))
			{
				ErrorIfNotSkipSymbol("FORMAT");
				TempToken = ParseValue((TEDBParseOptions)0);
				Token.AddArgument(TempToken);
				// The AM and PM literals are attached to the time format value as two arguments,
				// or as two nulls when they are not given. Once AM LITERAL is used, PM LITERAL
				// must follow.
				if (SkipSymbol("AM"))
				{
					ErrorIfNotSkipSymbol("LITERAL");
					TempToken.AddArgument(ParseValue((TEDBParseOptions)0));

					ErrorIfNotSkipSymbol("PM");
					ErrorIfNotSkipSymbol("LITERAL");
					TempToken.AddArgument(ParseValue((TEDBParseOptions)0));
				}
				else
				{
					TempToken.AddArgument(null);
					TempToken.AddArgument(null);
				}
			}
			else
			{
				Token.AddArgument(null);
			}

			// DECIMAL SEPARATOR
			if (SkipSymbol("DECIMAL"))
			{
				ErrorIfNotSkipSymbol("CHAR");
				Token.AddArgument(ParseValue((TEDBParseOptions)0));
			}
			else
			{
				Token.AddArgument(null);
			}

			// BOOLEAN
			if (SkipSymbol("BOOLEAN"))
			{
				ErrorIfNotSkipSymbol("TRUE");
				ErrorIfNotSkipSymbol("LITERAL");
				// The true and false literals are kept together in one clause token, true first.
				TempToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Token.AddArgument(TempToken);
				TempToken.AddArgument(ParseValue((TEDBParseOptions)0));
				ErrorIfNotSkipSymbol("FALSE");
				ErrorIfNotSkipSymbol("LITERAL");
				TempToken.AddArgument(ParseValue((TEDBParseOptions)0));
			}
			else
			{
				Token.AddArgument(null);
			}
		}

	}



}
