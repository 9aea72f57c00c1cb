/*
 * Builds expression and query-clause token trees by recursive descent, with one method per
 * precedence level. ParseOr calls ParseAnd, which calls ParseNot, then ParseBinary for comparisons
 * and predicates, then ParsePlusMinus, ParseMultDiv and ParseUnary, which finally falls to
 * ParseValue. Every method reads the shared token stream through SkipToken, SkipSymbol,
 * CheckSymbol and NextToken, so the order of the calls decides which words get consumed. The
 * clause helpers reuse ParseOr with adjusted TEDBParseOptions flags to parse WHERE, HAVING and
 * JOIN conditions, select columns, GROUP BY and ORDER BY items, table references, set-operation
 * queries and plain named objects. Most methods pass any partly built result to FreeTokens on an
 * exception and then rethrow. Every operand after the first is parsed without poAllowAllColumns,
 * so an all-columns reference can only stand in a leading position.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using edbdatatype;
using edbstring;
using edbexpr;

namespace edbexpr
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Handles an optional leading sign before a single value. A plus sign is dropped and the
		/// value is returned as is. A minus sign wraps the value in a NEGATE token that takes its
		/// operand's data type. With no sign, the caller's options pass through unchanged, so only
		/// an unsigned value may still be an all-columns reference.
		/// </summary>
		protected internal TEDBExprToken ParseUnary(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = null;
			try
			{
				if (SkipToken('+'))
				{
					result = ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
				}
				else if (SkipToken('-'))
				{
					// The NEGATE token is assigned to result before its operand is parsed, so if
					// ParseValue fails the catch still frees it.
					result = GetNewExprToken(TEDBTokenType.ttUNARY, TEDBTokenOperator.toNEGATE);
					result.LeftToken = ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					result.DataType = result.LeftToken.DataType;
				}
				else
				{
					result = ParseValue(ParseOptions);
				}
			}
			catch (Exception ex)
			{
				// Unwraps a non-Exception object thrown through the runtime wrapper and records it
				// for the Delphi runtime. The partial result then goes to FreeTokens and the
				// exception is rethrown unchanged; the same cleanup appears in every try block
				// below.
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Parses a left-associative chain of *, / and MOD over unary operands. Each round makes
		/// the tree so far the left child of a new binary token, so 8 / 4 / 2 becomes DIV(DIV(8,
		/// 4), 2). The new token copies the data type of its left operand, not its right one.
		/// </summary>
		protected internal TEDBExprToken ParseMultDiv(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Argument;
			// The first operand is parsed outside the try: if it fails, nothing has been built at
			// this level, so there is nothing to free.
			TEDBExprToken result = ParseUnary(ParseOptions);
			try
			{
				while (true)
				{
					if (SkipToken('*'))
					{
						// The tree so far goes through CheckForAllColumns before it becomes an
						// operand, and the right side is parsed without poAllowAllColumns; every
						// binary branch below follows this order.
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toMUL);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						// If this right operand fails, result already holds the new MUL token with
						// its left child attached, so the catch frees the whole chain.
						result.RightToken = ParseUnary(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else if (SkipToken('/'))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toDIV);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						result.RightToken = ParseUnary(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else if (SkipSymbol("MOD"))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toMOD);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						result.RightToken = ParseUnary(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Runs the same loop one level up: + and - combine ParseMultDiv results. So 1 + 2 * 3
		/// gives ADD(1, MUL(2, 3)) and 5 - 2 - 1 gives SUB(SUB(5, 2), 1).
		/// </summary>
		protected internal TEDBExprToken ParsePlusMinus(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Argument;
			TEDBExprToken result = ParseMultDiv(ParseOptions);
			try
			{
				while (true)
				{
					if (SkipToken('+'))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toADD);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						result.RightToken = ParseMultDiv(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else if (SkipToken('-'))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toSUB);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						result.RightToken = ParseMultDiv(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else if (SkipToken('|'))
					{
						// A single bar must be followed by a second one. The pair || is stored as
						// an ADD token, the same operator as +. A lone bar fails in
						// ErrorIfNotSkipToken.
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toADD);
						result.DataType = Argument.DataType;
						result.LeftToken = Argument;
						ErrorIfNotSkipToken('|');
						result.RightToken = ParseMultDiv(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Adds at most one comparison or predicate after a PlusMinus operand; with no such
		/// operator, the operand comes back unchanged. Operands are parsed at PlusMinus level, so
		/// in a = b = c only a = b is consumed and the second = is left to the caller. Every token
		/// built here has Boolean data type. Plain comparisons fill LeftToken and RightToken, while
		/// the LIKE, BETWEEN, IN, IS, NOT and CONTAIN forms are EXTBINARY tokens whose operands are
		/// added in order with AddArgument, the left operand first.
		/// </summary>
		protected internal TEDBExprToken ParseBinary(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Argument;
			TEDBExprToken result = ParsePlusMinus(ParseOptions);
			try
			{
				if (SkipToken('='))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toEQ);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.LeftToken = Argument;
					result.RightToken = ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
				}
				else if (SkipToken('<'))
				{
					CheckForAllColumns(result);
					Argument = result;
					// The token is created with operator NONE, and the next character then chooses
					// the operator: < followed by > is NE, < followed by = is LE, and < alone is
					// LT.
					result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toNONE);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.LeftToken = Argument;
					if (SkipToken('>'))
					{
						result.TokenOperator = TEDBTokenOperator.toNE;
					}
					else if (SkipToken('='))
					{
						result.TokenOperator = TEDBTokenOperator.toLE;
					}
					else
					{
						result.TokenOperator = TEDBTokenOperator.toLT;
					}
					result.RightToken = ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
				}
				else if (SkipToken('>'))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toNONE);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.LeftToken = Argument;
					// Here >< is also read as NE, and >= as GE.
					if (SkipToken('<'))
					{
						result.TokenOperator = TEDBTokenOperator.toNE;
					}
					else if (SkipToken('='))
					{
						result.TokenOperator = TEDBTokenOperator.toGE;
					}
					else
					{
						result.TokenOperator = TEDBTokenOperator.toGT;
					}
					result.RightToken = ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
				}
				else if (SkipSymbol("NOT"))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNONE);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					if (SkipSymbol("BETWEEN"))
					{
						result.TokenOperator = TEDBTokenOperator.toNOTBETWEEN;
						// The bounds are parsed at PlusMinus level, so the AND between them is not
						// taken as a logical AND and is consumed here instead.
						result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						ErrorIfNotSkipSymbol("AND");
						result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
					}
					else if (SkipSymbol("LIKE"))
					{
						result.TokenOperator = TEDBTokenOperator.toNOTLIKE;
						result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						if (SkipSymbol("ESCAPE"))
						{
							// The ESCAPE operand goes through ParseValue, so it is a single value,
							// not an arithmetic expression.
							result.AddArgument(ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						}
					}
					else if (SkipSymbol("IN"))
					{
						result.TokenOperator = TEDBTokenOperator.toNOTIN;
						ErrorIfNotSkipToken('(');
						// The list needs at least one item; items are read while commas follow,
						// and then a closing parenthesis is required. For x NOT IN (1, 2, 3) the
						// arguments are x, 1, 2 and 3.
						do
						{
							result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						}
						while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
					else
					{
						ExpectedExpression("BETWEEN, LIKE, IN");
					}
				}
				else if (SkipSymbol("LIKE"))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toLIKE);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
					if (SkipSymbol("ESCAPE"))
					{
						result.AddArgument(ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
					}
				}
				else if (SkipSymbol("BETWEEN"))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toBETWEEN);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
					ErrorIfNotSkipSymbol("AND");
					result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
				}
				else if (SkipSymbol("IN"))
				{
					CheckForAllColumns(result);
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toIN);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					ErrorIfNotSkipToken('(');
					do
					{
						result.AddArgument(ParsePlusMinus(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
					}
					while (SkipToken(','));
					ErrorIfNotSkipToken(')');
				}
				else if (SkipSymbol("IS"))
				{
					CheckForAllColumns(result);
					Argument = result;
					// Both IS NULL and IS NOT NULL store the left operand plus a constant token
					// whose TokenConstant is set to NULL through ArgumentTokens[1].
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNONE);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					if (SkipSymbol("NULL"))
					{
						result.TokenOperator = TEDBTokenOperator.toISNULL;
						result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
						result.ArgumentTokens[1].TokenConstant = "NULL";
					}
					else if (SkipSymbol("NOT"))
					{
						if (SkipSymbol("NULL"))
						{
							result.TokenOperator = TEDBTokenOperator.toISNOTNULL;
							result.AddArgument(GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
							result.ArgumentTokens[1].TokenConstant = "NULL";
						}
						else
						{
							ExpectedExpression("NULL");
						}
					}
					else
					{
						ExpectedExpression("NULL, NOT");
					}
				}
				else if (CheckSymbol("CONTAINS"))
				{
					// CheckSymbol only looks at the keyword without consuming it, so the
					// poAllowContains test runs first and NextToken then moves past CONTAINS.
					// ParseWhere adds this flag to the caller's options.
					CheckForAllColumns(result);
					if ((ParseOptions & TEDBParseOptions.poAllowContains) == 0)
					{
						InvalidExpr("CONTAINS and DOES NOT CONTAIN operators not allowed");
					}
					NextToken();
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toCONTAINS);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					result.AddArgument(ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
				}
				else if (SkipSymbol("DOES"))
				{
					// DOES must be followed by NOT CONTAIN, and the operand after it is a single
					// value from ParseValue.
					CheckForAllColumns(result);
					ErrorIfNotSkipSymbol("NOT");
					ErrorIfNotSkipSymbol("CONTAIN");
					Argument = result;
					result = GetNewExprToken(TEDBTokenType.ttEXTBINARY, TEDBTokenOperator.toNOTCONTAINS);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.AddArgument(Argument);
					result.AddArgument(ParseValue(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// A leading NOT applies to a single ParseBinary result. So NOT a = b AND c negates only a
		/// = b, because the AND is handled a level higher in ParseAnd.
		/// </summary>
		protected internal TEDBExprToken ParseNot(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = null;
			try
			{
				if (SkipSymbol("NOT"))
				{
					result = GetNewExprToken(TEDBTokenType.ttUNARY, TEDBTokenOperator.toNOT);
					result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
					result.LeftToken = ParseBinary(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
				}
				else
				{
					result = ParseBinary(ParseOptions);
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Builds a left-associative AND over ParseNot results, so a AND b AND c becomes AND(AND(a,
		/// b), c). AND binds tighter than OR because ParseOr calls this method for each of its
		/// operands.
		/// </summary>
		protected internal TEDBExprToken ParseAnd(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Argument;
			TEDBExprToken result = ParseNot(ParseOptions);
			try
			{
				while (true)
				{
					if (SkipSymbol("AND"))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toAND);
						result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
						result.LeftToken = Argument;
						result.RightToken = ParseNot(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Top of the expression grammar and the entry point that the clause methods use. For
		/// example, a OR b AND c parses as OR(a, AND(b, c)).
		/// </summary>
		protected internal TEDBExprToken ParseOr(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Argument;
			TEDBExprToken result = ParseAnd(ParseOptions);
			try
			{
				while (true)
				{
					if (SkipSymbol("OR"))
					{
						CheckForAllColumns(result);
						Argument = result;
						result = GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toOR);
						result.DataType = edbdatatype.Units.edbdatatype.TEDBDataType.etBoolean;
						result.LeftToken = Argument;
						result.RightToken = ParseAnd(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns);
					}
					else
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Parses one select-list item with aggregates and all-columns references allowed and table
		/// qualifiers removed from the options, then reads an optional alias. The alias is stored
		/// on the caller's ColumnToken, not on the returned expression.
		/// </summary>
		protected internal TEDBExprToken ParseSelectColumn(TEDBExprToken ColumnToken, TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = ParseOr((ParseOptions | TEDBParseOptions.poAllowAggregates | TEDBParseOptions.poAllowAllColumns) & ~ TEDBParseOptions.poAllowTableQualifier);
			try
			{
				if (SkipSymbol("AS"))
				{
					// An explicit AS must be followed by a symbol, and CheckForAllColumns runs on
					// the item first.
					CheckForAllColumns(result);
					if (TokenIsSymbol())
					{
						ColumnToken.CorrelationName = TokenAsString;
						NextToken();
					}
					else
					{
						ExpectedExpression("column correlation name");
					}
				}
				else if (TokenIsSymbol() && !CheckSymbol("FROM"))
				{
					// Without AS, any following symbol other than FROM is taken as the alias. In
					// Price * 2 Total FROM t the alias is Total, while in Price FROM t the FROM
					// stays for the caller.
					ColumnToken.CorrelationName = TokenAsString;
					NextToken();
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Reads a table name with up to two dot qualifiers, shifting names left as each dot
		/// appears. A single name a gives Name a, and a.b.c gives DatabaseName a, SourceName b and
		/// Name c. The schema qualifier option is tested at the first dot and the database
		/// qualifier option at the second.
		/// </summary>
		protected internal TEDBExprToken ParseTableRef(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = null;
			try
			{
				if (TokenIsSymbol())
				{
					result = GetNewExprToken(TEDBTokenType.ttTABLEREF, TEDBTokenOperator.toNONE);
					result.Name = TokenAsString;
					NextToken();
					if (CheckToken('.'))
					{
						if ((ParseOptions & TEDBParseOptions.poAllowSchemaQualifier) == 0)
						{
							InvalidExpr("schema qualifier not allowed");
						}
						// The first part moves into SourceName, and Name stays empty until the
						// part after the dot is read.
						result.SourceName = result.Name;
						result.Name = "";
						NextToken();
						if (TokenIsSymbol())
						{
							result.Name = TokenAsString;
							NextToken();
							if (CheckToken('.'))
							{
								if ((ParseOptions & TEDBParseOptions.poAllowDatabaseQualifier) == 0)
								{
									InvalidExpr("database qualifier not allowed");
								}
								// A second dot shifts the names once more, so the first part
								// becomes the database name and the middle part the source name.
								result.DatabaseName = result.SourceName;
								result.SourceName = result.Name;
								result.Name = "";
								NextToken();
								if (TokenIsSymbol())
								{
									result.Name = TokenAsString;
									NextToken();
								}
								else
								{
									ExpectedExpression("table name");
								}
							}
							else if ((!edbstring.Units.edbstring.SameString(result.SourceName, "Information")) 
								&& (!edbstring.Units.edbstring.SameString(result.SourceName, "Default")))
							{
								// With exactly two parts, the first part is a database name unless
								// SameString matches it to Information or Default. So Sales.Orders
								// gives DatabaseName Sales, while Information.Tables keeps
								// SourceName Information.
								result.DatabaseName = result.SourceName;
								result.SourceName = "";
							}
						}
						else
						{
							ExpectedExpression("table name");
						}
					}
				}
				else
				{
					ExpectedExpression("table name");
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Reads an optional alias after a table reference or derived table, or requires one when
		/// Required is true. A bare symbol counts as the alias only if it is not one of the listed
		/// clause or join keywords, so in FROM t WHERE the word WHERE is not taken as an alias. The
		/// alias goes to Token.CorrelationName; nothing is returned.
		/// </summary>
		protected internal void ParseTableRefCorrelation(TEDBExprToken Token, [DefaultParameterValue(false)] bool Required)
		{
			if (SkipSymbol("AS"))
			{
				if (TokenIsSymbol())
				{
					Token.CorrelationName = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("table or query correlation name");
				}
			}
			else if (TokenIsSymbol()
			    && (!CheckSymbol("SET")) 
			    && (!CheckSymbol("LEFT")) 
			    && (!CheckSymbol("RIGHT")) 
			    && (!CheckSymbol("INNER"))
			    && (!CheckSymbol("JOIN")) 
			    && (!CheckSymbol("ON")) 
			    && (!CheckSymbol("WHERE")) 
			    && (!CheckSymbol("ORDER")) 
			    && (!CheckSymbol("GROUP"))
			    && (!CheckSymbol("HAVING")) 
			    && (!CheckSymbol("RANGE")) 
			    && (!CheckSymbol("NOJOINOPTIMIZE")) 
			    && (!CheckSymbol("JOINOPTIMIZECOSTS")) 
			    && (!CheckSymbol("UNION"))
			    && (!CheckSymbol("INTERSECT")) 
			    && (!CheckSymbol("EXCEPT")) 
			    && (!CheckSymbol("DESCRIPTION"))
			    && (!CheckSymbol("WITH")))
			{
				Token.CorrelationName = TokenAsString;
				NextToken();
			}
			else if (Required)
			{
				// When Required is set and no alias follows, ExpectedExpression is called with the
				// same message used for a missing name after AS.
				ExpectedExpression("table or query correlation name");
			}
		}

		/// <summary>
		/// Parses one FROM item: either a parenthesized SELECT used as a derived table, or a named
		/// table reference. Each form is followed by its alias.
		/// </summary>
		protected internal TEDBExprToken ParseFrom(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = null;
			try
			{
				if (SkipToken('('))
				{
					// The opening parenthesis must start a SELECT, and poAllowQueries is checked
					// before any token is built.
					if (CheckSymbol("SELECT"))
					{
						if ((ParseOptions & TEDBParseOptions.poAllowQueries) == 0)
						{
							InvalidExpr("query expression not allowed");
						}
						result = GetNewExprToken(TEDBTokenType.ttTABLEREF, TEDBTokenOperator.toDERIVED);
						// The inner query is parsed without poAllowTableQualifier. The derived
						// table must have an alias, and that alias also becomes its Name.
						result.AddArgument(ParseQuery(ParseOptions & ~ TEDBParseOptions.poAllowTableQualifier));
						result.Parentheses = true;
						ErrorIfNotSkipToken(')');
						ParseTableRefCorrelation(result, true);
						result.Name = result.CorrelationName;
					}
					else
					{
						ExpectedExpression("SELECT");
					}
				}
				else
				{
					result = ParseTableRef(ParseOptions);
					// The null argument gives a plain table reference the same single argument
					// slot that holds the query in the derived form.
					result.AddArgument(null);
					ParseTableRefCorrelation(result, false);
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Join conditions are plain ParseOr expressions that use the caller's options unchanged.
		/// </summary>
		protected internal TEDBExprToken ParseJoin(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = ParseOr(ParseOptions);
			return result;
		}

		protected internal TEDBExprToken ParseWhere(TEDBParseOptions ParseOptions)
		{
			// WHERE adds poAllowContains to the caller's options, which enables the CONTAINS
			// branch in ParseBinary.
			TEDBExprToken result = ParseOr(ParseOptions | TEDBParseOptions.poAllowContains);
			return result;
		}

		/// <summary>
		/// Wraps one GROUP BY expression in a SELECTCOLUMNREF token. The options are fixed here
		/// rather than taken from a caller: table qualifiers are allowed and collation references
		/// are not. ParseColumnOptions gets no extra flags, unlike in ParseOrderByColumn.
		/// </summary>
		protected internal TEDBExprToken ParseGroupByColumn()
		{
			// The wrapper is created before the try, so a failure in the expression or its options
			// frees it together with anything already added.
			TEDBExprToken result = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMNREF, TEDBTokenOperator.toNONE);
			try
			{
				result.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poNoCollationRef));
				ParseColumnOptions(result, 0);
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		protected internal TEDBExprToken ParseHaving(TEDBParseOptions ParseOptions)
		{
			// HAVING adds poAllowAggregates to the caller's options.
			TEDBExprToken result = ParseOr(ParseOptions | TEDBParseOptions.poAllowAggregates);
			return result;
		}

		/// <summary>
		/// Parses the query that follows a UNION, EXCEPT or INTERSECT keyword, with or without
		/// surrounding parentheses, and writes MergeOperator onto the query's ArgumentTokens[1]. In
		/// the parenthesized form the operator is set before the closing parenthesis is checked, so
		/// a missing ) still fails with the result freed.
		/// </summary>
		protected internal TEDBExprToken ParseMergeQuery(TEDBParseOptions ParseOptions, TEDBTokenOperator MergeOperator)
		{
			TEDBExprToken result = null;
			try
			{
				if (SkipToken('('))
				{
					result = ParseQuery(ParseOptions);
					result.Parentheses = true;
					result.ArgumentTokens[1].TokenOperator = MergeOperator;
					ErrorIfNotSkipToken(')');
				}
				else
				{
					result = ParseQuery(ParseOptions);
					result.ArgumentTokens[1].TokenOperator = MergeOperator;
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Maps the keyword and an optional ALL to one of six merge operators; for example, EXCEPT
		/// ALL gives EXCEPTALL. If the current token is none of the three keywords, nothing is
		/// consumed and null is returned.
		/// </summary>
		protected internal TEDBExprToken ParseMerge(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = null;
			try
			{
				if (SkipSymbol("UNION"))
				{
					if (SkipSymbol("ALL"))
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toUNIONALL);
					}
					else
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toUNION);
					}
				}
				else if (SkipSymbol("EXCEPT"))
				{
					if (SkipSymbol("ALL"))
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toEXCEPTALL);
					}
					else
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toEXCEPT);
					}
				}
				else if (SkipSymbol("INTERSECT"))
				{
					if (SkipSymbol("ALL"))
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toINTERSECTALL);
					}
					else
					{
						result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toINTERSECT);
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Works like ParseGroupByColumn, except that ParseColumnOptions may also accept a sort
		/// direction here.
		/// </summary>
		protected internal TEDBExprToken ParseOrderByColumn()
		{
			TEDBExprToken result = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMNREF, TEDBTokenOperator.toNONE);
			try
			{
				result.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poNoCollationRef));
				ParseColumnOptions(result, TEDBParseOptions.poAllowDirection);
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Builds a RANGE clause with exactly two arguments, both single values from ParseValue. An
		/// input of 1 TO 10 gives arguments 1 and 10, while a start value with no TO gives the
		/// start and null. Parsing begins at the first value.
		/// </summary>
		protected internal TEDBExprToken ParseRange(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toRANGE);
			try
			{
				result.AddArgument(ParseValue(ParseOptions));
				if (SkipSymbol("TO"))
				{
					result.AddArgument(ParseValue(ParseOptions));
				}
				else
				{
					result.AddArgument(null);
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Turns the current symbol into a named COLLATIONREF token. When the current token is not
		/// a symbol, ExpectedExpression is called and result is still null.
		/// </summary>
		protected internal TEDBExprToken ParseCollationRef()
		{
			TEDBExprToken result = null;
			try
			{
				if (TokenIsSymbol())
				{
					result = GetNewExprToken(TEDBTokenType.ttCOLLATIONREF, TEDBTokenOperator.toNONE);
					result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("collation name");
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Chooses between a function call and a column reference by peeking for ( after the
		/// current name, without consuming anything. A call needs poNoUDFs to be clear and takes a
		/// possibly empty, comma-separated list of full ParseOr expressions, so f() has no
		/// arguments and f(a + 1, b) has two. Anything else is handed to ParseColumnRef.
		/// </summary>
		protected internal TEDBExprToken ParseFuncColumnRef(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result;
			if (PeekToken('('))
			{
				// This check runs before the token exists, so a rejection leaves nothing to free.
				if ((ParseOptions & TEDBParseOptions.poNoUDFs) != 0)
				{
					InvalidExpr("user-defined function references not allowed");
				}
				result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toUDF);
				try
				{
					result.Name = TokenAsString;
					NextToken();
					ErrorIfNotSkipToken('(');
					if (!SkipToken(')'))
					{
						do
						{
							result.AddArgument(ParseOr(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						}
						while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
				}
				catch (Exception ex)
				{
					object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
					Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
					edbexpr.Units.edbexpr.FreeTokens(ref result);
					throw;
				}
			}
			else
			{
				result = ParseColumnRef(ParseOptions);
			}
			return result;
		}

		/// <summary>
		/// Reads a procedure name and an optional argument list. Unlike ParseFuncColumnRef, the
		/// parentheses may be absent, which gives a token with no arguments. The current token is
		/// used as the name without testing that it is a symbol.
		/// </summary>
		protected internal TEDBExprToken ParseProcRef(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken result = GetNewExprToken(TEDBTokenType.ttPROCREF, TEDBTokenOperator.toNONE);
			try
			{
				result.Name = TokenAsString;
				NextToken();
				if (SkipToken('('))
				{
					if (!SkipToken(')'))
					{
						do
						{
							result.AddArgument(ParseOr(ParseOptions & ~ TEDBParseOptions.poAllowAllColumns));
						}
						while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Follows the same pattern as ParseCollationRef to build a BACKUP token from the current
		/// symbol.
		/// </summary>
		protected internal TEDBExprToken ParseBackupName()
		{
			TEDBExprToken result = null;
			try
			{
				if (TokenIsSymbol())
				{
					result = GetNewExprToken(TEDBTokenType.ttBACKUP, TEDBTokenOperator.toNONE);
					result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("backup name");
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Follows the same pattern to build a DATABASE token; a non-symbol leads to
		/// ExpectedExpression with result still null.
		/// </summary>
		protected internal TEDBExprToken ParseDatabaseName()
		{
			TEDBExprToken result = null;
			try
			{
				if (TokenIsSymbol())
				{
					result = GetNewExprToken(TEDBTokenType.ttDATABASE, TEDBTokenOperator.toNONE);
					result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("database name");
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Follows the same pattern to build a TEXTFILTER token from the current symbol.
		/// </summary>
		protected internal TEDBExprToken ParseTextFilterName()
		{
			TEDBExprToken result = null;
			try
			{
				if (TokenIsSymbol())
				{
					result = GetNewExprToken(TEDBTokenType.ttTEXTFILTER, TEDBTokenOperator.toNONE);
					result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("text filter name");
				}
			}
			catch (Exception ex)
			{
				object E = (ex is RuntimeWrappedException) ? ((ex as RuntimeWrappedException).WrappedException) : ex;
				Borland.Delphi.Units.System.ObjectReferenceToAssignTo = E;
				edbexpr.Units.edbexpr.FreeTokens(ref result);
				throw;
			}
			return result;
		}
	}
}
