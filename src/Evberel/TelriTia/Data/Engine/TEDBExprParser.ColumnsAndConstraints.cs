/*
 * Parses the option, column and constraint clauses of data-definition statements into
 * TEDBExprToken trees, reading keywords with SkipSymbol, which consumes an optional keyword, and
 * ErrorIfNotSkipSymbol, which demands one. Optional clauses that are absent still push a null
 * argument, so each clause keeps a fixed argument position that later code can read by index.
 * Methods that build and return a token free their partial result with FreeTokens and rethrow on
 * any exception. Expression clauses call MarkLiteral before parsing and then copy LiteralString
 * into TokenConstant, so the token also keeps the captured source text of the expression.
 */
using System;
using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Appends table options to Token in a fixed order: description, version, read-only flag,
		/// encryption flag, index page size, BLOB block size, publish block size, publish
		/// compression, four MAX buffer sizes, attributes and the no-backup flag. Each option takes
		/// one slot and is null when absent. The keywords must appear in this order, except that
		/// the MAX clauses may come in any order.
		/// </summary>
		protected internal void ParseTableExtensions(TEDBExprToken Token)
		{
			if(SkipSymbol("DESCRIPTION"))
			{
				Token.AddArgument(ParseValue(0));
			}
			else
			{
				Token.AddArgument(null);
			}
			if(SkipSymbol("VERSION"))
			{
				Token.AddArgument(ParseValue(0));
			}
			else
			{
				Token.AddArgument(null);
			}
			// READONLY and READWRITE become boolean constants TRUE and FALSE, so an explicit
			// READWRITE stays distinct from an absent option, which is stored as null.
			if(SkipSymbol("READONLY"))
			{
				TEDBExprToken TrueToken = GetNewExprToken(TEDBTokenType.ttCONST);
				TrueToken.DataType = TEDBDataType.dtBOOLEAN;
				TrueToken.TokenConstant = "TRUE";
				Token.AddArgument(TrueToken);
			}
			else if(SkipSymbol("READWRITE"))
			{
				TEDBExprToken FalseToken = GetNewExprToken(TEDBTokenType.ttCONST);
				FalseToken.DataType = TEDBDataType.dtBOOLEAN;
				FalseToken.TokenConstant = "FALSE";
				Token.AddArgument(FalseToken);
			}
			else
			{
				Token.AddArgument(null);
			}
			if(SkipSymbol("ENCRYPTED"))
			{
				TEDBExprToken TrueToken = GetNewExprToken(TEDBTokenType.ttCONST);
				TrueToken.DataType = TEDBDataType.dtBOOLEAN;
				TrueToken.TokenConstant = "TRUE";
				Token.AddArgument(TrueToken);
			}
			else if(SkipSymbol("UNENCRYPTED"))
			{
				TEDBExprToken FalseToken = GetNewExprToken(TEDBTokenType.ttCONST);
				FalseToken.DataType = TEDBDataType.dtBOOLEAN;
				FalseToken.TokenConstant = "FALSE";
				Token.AddArgument(FalseToken);
			}
			else
			{
				Token.AddArgument(null);
			}
			if(SkipSymbol("INDEX"))
			{
				ErrorIfNotSkipSymbol("PAGE");
				ErrorIfNotSkipSymbol("SIZE");
				Token.AddArgument(ParseValue(0));
			}
			else
			{
				Token.AddArgument(null);
			}
			if(SkipSymbol("BLOB"))
			{
				ErrorIfNotSkipSymbol("BLOCK");
				ErrorIfNotSkipSymbol("SIZE");
				Token.AddArgument(ParseValue(0));
			}
			else
			{
				Token.AddArgument(null);
			}
			// Both PUBLISH forms fill the same two slots: block size, then compression. PUBLISH
			// BLOCK SIZE may be followed by PUBLISH COMPRESSION. A lone PUBLISH COMPRESSION stores
			// null for the block size.
			if(SkipSymbol("PUBLISH"))
			{
				if(SkipSymbol("BLOCK"))
				{
					ErrorIfNotSkipSymbol("SIZE");
					Token.AddArgument(ParseValue(0));
					if(SkipSymbol("PUBLISH"))
					{
						ErrorIfNotSkipSymbol("COMPRESSION");
						Token.AddArgument(ParseValue(0));
					}
					else
					{
						Token.AddArgument(null);
					}
				}
				else if(SkipSymbol("COMPRESSION"))
				{
					Token.AddArgument(null);
					Token.AddArgument(ParseValue(0));
				}
				else
				{
					ExpectedExpression("BLOCK, COMPRESSION");
				}
			}
			else
			{
				Token.AddArgument(null);
				Token.AddArgument(null);
			}
			// These four nulls reserve the MAX buffer slots that the loop below fills in place.
			// The loop reads them as indexes 12 to 15, which matches only when Token already holds
			// four arguments on entry, because the eight slots above then end at index 11.
			Token.AddArgument(null);
			Token.AddArgument(null);
			Token.AddArgument(null);
			Token.AddArgument(null);
			string ExpectedString = "";
			// Each MAX clause fills one still-empty slot, and the loop stops when no MAX follows
			// or all four slots are set. For example, "MAX INDEX BUFFER SIZE 4096 MAX ROW BUFFER
			// SIZE 8192" sets slot 13 and then slot 12.
			while((Token.ArgumentTokens[12] == null
				|| Token.ArgumentTokens[13] == null
				|| Token.ArgumentTokens[14] == null
				|| Token.ArgumentTokens[15] == null)
				&& SkipSymbol("MAX"))
			{
				if(Token.ArgumentTokens[12] == null && SkipSymbol("ROW"))
				{
					ErrorIfNotSkipSymbol("BUFFER");
					ErrorIfNotSkipSymbol("SIZE");
					Token.SetArgument(12, ParseValue(0));
				}
				else if(Token.ArgumentTokens[13] == null && SkipSymbol("INDEX"))
				{
					ErrorIfNotSkipSymbol("BUFFER");
					ErrorIfNotSkipSymbol("SIZE");
					Token.SetArgument(13, ParseValue(0));
				}
				else if(Token.ArgumentTokens[14] == null && SkipSymbol("BLOB"))
				{
					ErrorIfNotSkipSymbol("BUFFER");
					ErrorIfNotSkipSymbol("SIZE");
					Token.SetArgument(14, ParseValue(0));
				}
				else if(Token.ArgumentTokens[15] == null && SkipSymbol("PUBLISH"))
				{
					ErrorIfNotSkipSymbol("BUFFER");
					ErrorIfNotSkipSymbol("SIZE");
					Token.SetArgument(15, ParseValue(0));
				}
				else
				{
					// Reached when MAX is followed by a name whose slot is already filled, or by
					// an unknown name. Only the first still-empty slot is named in the error. For
					// example, a second MAX INDEX while ROW is unset reports ROW.
					ExpectedString = "";
					if(Token.ArgumentTokens[12] == null)
						AddExpected(ref ExpectedString, "ROW");
					else if(Token.ArgumentTokens[13] == null)
						AddExpected(ref ExpectedString, "INDEX");
					else if(Token.ArgumentTokens[14] == null)
						AddExpected(ref ExpectedString, "BLOB");
					else if(Token.ArgumentTokens[15] == null)
						AddExpected(ref ExpectedString, "PUBLISH");
					if(String.Compare(ExpectedString, "", StringComparison.Ordinal) != 0)
						ExpectedExpression(ExpectedString);
				}
			}
			if(SkipSymbol("ATTRIBUTES"))
			{
				Token.AddArgument(ParseValue(0));
			}
			else
			{
				Token.AddArgument(null);
			}
			// NO BACKUP FILES stores a TRUE constant. Without it the slot is null, and there is no
			// explicit FALSE form.
			if (SkipSymbol("NO"))
			{
				ErrorIfNotSkipSymbol("BACKUP");
				ErrorIfNotSkipSymbol("FILES");
				TEDBExprToken TrueToken = GetNewExprToken(TEDBTokenType.ttCONST);
				TrueToken.DataType = TEDBDataType.dtBOOLEAN;
				TrueToken.TokenConstant = "TRUE";
				Token.AddArgument(TrueToken);
			}
			else
			{
				Token.AddArgument(null);
			}
		}
		/// <summary>
		/// Turns the current symbol into a ttVIEW token carrying its text and advances past it. Any
		/// other token is reported as a missing view name.
		/// </summary>
		protected internal TEDBExprToken ParseViewName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttVIEW);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("view name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttPROCEDURE token.
		/// </summary>
		protected internal TEDBExprToken ParseProcedureName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttPROCEDURE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("procedure name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttFUNCTION token.
		/// </summary>
		protected internal TEDBExprToken ParseFunctionName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttFUNCTION);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("function name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttCOLUMN token. ParseColumnNames calls it for
		/// each entry in a list.
		/// </summary>
		protected internal TEDBExprToken ParseColumnName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttCOLUMN);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("column name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Returns null when no COMPRESSION keyword follows. Otherwise returns a clause whose only
		/// argument is the parsed value.
		/// </summary>
		protected internal TEDBExprToken ParseColumnCompress()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("COMPRESSION"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttCLAUSE);
					Result.AddArgument(ParseValue(0));
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// With RequiresClause false, the value is parsed without a leading DEFAULT keyword, so a
		/// non-null result is always returned. The value is parsed at the ParsePlusMinus level
		/// rather than as a full ParseOr expression.
		/// </summary>
		protected internal TEDBExprToken ParseColumnDefault(bool RequiresClause = true)
		{
			TEDBExprToken Result = null;
			try
			{
				if(RequiresClause == false || SkipSymbol("DEFAULT"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDEFAULT);
					MarkLiteral();
					Result.AddArgument(ParsePlusMinus(0));
					// A default whose parsed type is dtNULL has X prefixed to its captured text,
					// so its TokenConstant never equals that of a non-null default.
					if(Result.ArgumentTokens[0].DataType == TEDBDataType.dtNULL)
					{
						Result.TokenConstant = "X" + LiteralString;
					}
					else
					{
						Result.TokenConstant = LiteralString;
					}
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Returns null unless NOT follows, and NOT must then be followed by NULL. The clause
		/// always has two slots, error code and error message, which are either both set by ERROR
		/// CODE ... MESSAGE ... or both null.
		/// </summary>
		protected internal TEDBExprToken ParseColumnRequired()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("NOT"))
				{
					ErrorIfNotSkipSymbol("NULL");
					Result = GetNewExprToken(TEDBTokenType.ttCLAUSE);
					if(SkipSymbol("ERROR"))
					{
						ErrorIfNotSkipSymbol("CODE");
						Result.AddArgument(ParseValue(0));
						ErrorIfNotSkipSymbol("MESSAGE");
						Result.AddArgument(ParseValue(0));
					}
					else
					{
						Result.AddArgument(null);
						Result.AddArgument(null);
					}
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Produces one of three clause operators: toIDENTITY for GENERATED ALWAYS AS IDENTITY,
		/// toGENERATED for GENERATED ALWAYS AS followed by an expression, and toDEFAULTIDENTITY for
		/// GENERATED BY DEFAULT AS IDENTITY. Returns null when GENERATED is absent.
		/// </summary>
		protected internal TEDBExprToken ParseColumnGenerate()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("GENERATED"))
				{
					if(SkipSymbol("ALWAYS"))
					{
						ErrorIfNotSkipSymbol("AS");
						if(SkipSymbol("IDENTITY"))
						{
							Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIDENTITY);
							// Without parentheses, the start and increment slots are both null.
							// With parentheses and no INCREMENT BY, only the start value is added,
							// so the token then has one argument rather than two.
							if(SkipToken('('))
							{
								ErrorIfNotSkipSymbol("START");
								ErrorIfNotSkipSymbol("WITH");
								Result.AddArgument(ParseValue(0));
								if(CheckToken(')') == false)
								{
									ErrorIfNotSkipToken(',');
									ErrorIfNotSkipSymbol("INCREMENT");
									ErrorIfNotSkipSymbol("BY");
									Result.AddArgument(ParseValue(0));
								}
								ErrorIfNotSkipToken(')');
							}
							else
							{
								Result.AddArgument(null);
								Result.AddArgument(null);
							}
						}
						else
						{
							// Any word after AS other than IDENTITY is parsed as an expression
							// with poCheckForNotNull, and its source text is kept in
							// TokenConstant.
							Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toGENERATED);
							MarkLiteral();
							Result.AddArgument(ParseOr(TEDBParseOptions.poCheckForNotNull));
							Result.TokenConstant = LiteralString;
						}
					}
					else if(SkipSymbol("BY"))
					{
						ErrorIfNotSkipSymbol("DEFAULT");
						ErrorIfNotSkipSymbol("AS");
						ErrorIfNotSkipSymbol("IDENTITY");
						Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDEFAULTIDENTITY);
						// Parses identity options with the same grammar and slot layout as the
						// ALWAYS AS IDENTITY branch above.
						if(SkipToken('('))
						{
							ErrorIfNotSkipSymbol("START");
							ErrorIfNotSkipSymbol("WITH");
							Result.AddArgument(ParseValue(0));
							if(CheckToken(')') == false)
							{
								ErrorIfNotSkipToken(',');
								ErrorIfNotSkipSymbol("INCREMENT");
								ErrorIfNotSkipSymbol("BY");
								Result.AddArgument(ParseValue(0));
							}
							ErrorIfNotSkipToken(')');
						}
						else
						{
							Result.AddArgument(null);
							Result.AddArgument(null);
						}
					}
					else
					ExpectedExpression("ALWAYS, BY");
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// COMPUTED ALWAYS AS parses its expression like GENERATED ALWAYS AS, but adds poNoUDFs to
		/// the options. Returns null when COMPUTED is absent.
		/// </summary>
		protected internal TEDBExprToken ParseColumnCompute()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("COMPUTED"))
				{
					if(SkipSymbol("ALWAYS"))
					{
						ErrorIfNotSkipSymbol("AS");
						Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCOMPUTED);
						MarkLiteral();
						Result.AddArgument(ParseOr(TEDBParseOptions.poNoUDFs | TEDBParseOptions.poCheckForNotNull));
						Result.TokenConstant = LiteralString;
					}
					else
					ExpectedExpression("ALWAYS");
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Returns the parsed value token itself, not a clause wrapper, or null when DESCRIPTION is
		/// absent.
		/// </summary>
		protected internal TEDBExprToken ParseColumnDescription()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("DESCRIPTION"))
				{
					Result = ParseValue(0);
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Under poColumnsNotAllowed, always returns null without reading anything. Under
		/// poColumnsRequired, a parenthesized list must follow. Otherwise a list is parsed only if
		/// the next token is '('. The list holds at least one name, so "(A, B)" yields a clause
		/// with two column arguments.
		/// </summary>
		protected internal TEDBExprToken ParseColumnNames(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			try
			{
				if((ParseOptions & TEDBParseOptions.poColumnsNotAllowed) == 0)
				{
					if((ParseOptions & TEDBParseOptions.poColumnsRequired) != 0
						|| ((ParseOptions & TEDBParseOptions.poColumnsRequired) == 0 && CheckToken('(')))
					{
						Result = GetNewExprToken(TEDBTokenType.ttCLAUSE);
						ErrorIfNotSkipToken('(');
						do
						{
							Result.AddArgument(ParseColumnName());
						}
						while(SkipToken(',') == true);
						ErrorIfNotSkipToken(')');
					}
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Adds exactly one argument to ConstraintToken: a CASCADE, SET NULL, SET DEFAULT or
		/// RESTRICT clause. NO ACTION adds null, the same value an omitted rule gets.
		/// </summary>
		protected internal void ParseReferenceRule(TEDBExprToken ConstraintToken)
		{
			if(SkipSymbol("CASCADE"))
			{
				ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASCADE));
			}
			else if(SkipSymbol("SET"))
			{
				if(SkipSymbol("NULL"))
				{
					ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toSETNULL));
				}
				else if(SkipSymbol("DEFAULT"))
				{
					ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toSETDEFAULT));
				}
				else
					ExpectedExpression("NULL, DEFAULT");
			}
			else if(SkipSymbol("RESTRICT"))
			{
				ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toRESTRICT));
			}
			else if(SkipSymbol("NO"))
			{
				ErrorIfNotSkipSymbol("ACTION");
				ConstraintToken.AddArgument(null);
			}
			else
				ExpectedExpression("CASCADE, SET, RESTRICT, NO");
		}
		/// <summary>
		/// Always adds two slots, the update rule and then the delete rule. ON UPDATE may be
		/// followed by ON DELETE, but not the reverse. For example, "ON DELETE CASCADE" yields null
		/// for update and CASCADE for delete.
		/// </summary>
		protected internal void ParseReferenceRules(TEDBExprToken ConstraintToken)
		{
			if(SkipSymbol("ON"))
			{
				if(SkipSymbol("UPDATE"))
				{
					ParseReferenceRule(ConstraintToken);
					if(SkipSymbol("ON"))
					{
						if(SkipSymbol("DELETE"))
						{
							ParseReferenceRule(ConstraintToken);
						}
						else
							ExpectedExpression("DELETE");
					}
					else
					{
						ConstraintToken.AddArgument(null);
					}
				}
				else if(SkipSymbol("DELETE"))
				{
					ConstraintToken.AddArgument(null);
					ParseReferenceRule(ConstraintToken);
				}
				else
					ExpectedExpression("UPDATE, DELETE");
			}
			else
			{
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
			}
		}
		protected internal TEDBExprToken ParseConstraintName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("constraint name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// With CONSTRAINT, a name must follow. Without it, an unnamed ttCONSTRAINT token is
		/// created. Either way the constraint body is then parsed into the token.
		/// </summary>
		protected internal TEDBExprToken ParseConstraint(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("CONSTRAINT"))
				{
					if(TokenIsSymbol())
					{
						Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT);
						Result.Name = TokenAsString;
						NextToken();
					}
					else
						ExpectedExpression("constraint name");
				}
				else
				{
					Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT);
				}
				ParseConstraintOptions(Result, ParseOptions);
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Every branch sets TokenOperator and adds exactly five arguments: the local column list,
		/// then either the referenced table, referenced columns, update rule and delete rule, or
		/// four nulls for kinds with no reference part.
		/// </summary>
		protected internal void ParseConstraintOptions(TEDBExprToken ConstraintToken, TEDBParseOptions ParseOptions)
		{
			if(SkipSymbol("PRIMARY"))
			{
				ErrorIfNotSkipSymbol("KEY");
				ConstraintToken.TokenOperator = TEDBTokenOperator.toPRIMARYKEY;
				ConstraintToken.AddArgument(ParseColumnNames(ParseOptions));
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
			}
			else if(SkipSymbol("UNIQUE"))
			{
				ConstraintToken.TokenOperator = TEDBTokenOperator.toUNIQUE;
				ConstraintToken.AddArgument(ParseColumnNames(ParseOptions));
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
			}
			else if(SkipSymbol("FOREIGN"))
			{
				ErrorIfNotSkipSymbol("KEY");
				ConstraintToken.TokenOperator = TEDBTokenOperator.toFOREIGNKEY;
				ConstraintToken.AddArgument(ParseColumnNames(ParseOptions));
				ErrorIfNotSkipSymbol("REFERENCES");
				// The referenced column list is always required, even where the local constraint
				// forbids a column list.
				ConstraintToken.AddArgument(ParseTableName(ParseOptions,""));
				ConstraintToken.AddArgument(ParseColumnNames((ParseOptions | TEDBParseOptions.poColumnsRequired) & ~TEDBParseOptions.poColumnsNotAllowed));
				ParseReferenceRules(ConstraintToken);
			}
			else if((ParseOptions & TEDBParseOptions.poColumnsRequired) == 0 && SkipSymbol("REFERENCES"))
			{
				ConstraintToken.TokenOperator = TEDBTokenOperator.toFOREIGNKEY;
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(ParseTableName(ParseOptions,""));
				ConstraintToken.AddArgument(ParseColumnNames((ParseOptions | TEDBParseOptions.poColumnsRequired) & ~TEDBParseOptions.poColumnsNotAllowed));
				ParseReferenceRules(ConstraintToken);
			}
			else if(SkipSymbol("CHECK"))
			{
				// The CHECK expression is parsed with no options, and its source text is kept in
				// TokenConstant.
				ConstraintToken.TokenOperator = TEDBTokenOperator.toCHECK;
				MarkLiteral();
				ConstraintToken.AddArgument(ParseOr(0));
				ConstraintToken.TokenConstant = LiteralString;
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
				ConstraintToken.AddArgument(null);
			}
			else
				ExpectedExpression("PRIMARY, UNIQUE, FOREIGN, REFERENCES, CHECK");
		}
		/// <summary>
		/// Returns null when ERROR is absent. Once ERROR is read, both CODE and MESSAGE are
		/// mandatory and fill two slots in that order.
		/// </summary>
		protected internal TEDBExprToken ParseConstraintError()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("ERROR"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttCLAUSE);
					ErrorIfNotSkipSymbol("CODE");
					Result.AddArgument(ParseValue(0));
					ErrorIfNotSkipSymbol("MESSAGE");
					Result.AddArgument(ParseValue(0));
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Like ParseColumnDescription, returns the value token directly, or null.
		/// </summary>
		protected internal TEDBExprToken ParseConstraintDescription()
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("DESCRIPTION"))
				{
					Result = ParseValue(0);
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttINDEX token.
		/// </summary>
		protected internal TEDBExprToken ParseIndexName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttINDEX);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("index name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Always adds a collation slot, which is null when COLLATE is absent or poNoCollationRef
		/// is set. A direction slot is added only under poAllowDirection, so the number of added
		/// arguments is one or two depending on the flags. ASC and ASCENDING are synonyms, as are
		/// DESC and DESCENDING.
		/// </summary>
		protected internal void ParseColumnOptions(TEDBExprToken Token, TEDBParseOptions ParseOptions)
		{
			if((ParseOptions & TEDBParseOptions.poNoCollationRef) == 0 && SkipSymbol("COLLATE"))
			{
				TEDBExprToken CollateToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCOLLATE);
				Token.AddArgument(CollateToken);
				CollateToken.AddArgument(ParseCollationRef());
			}
			else
			{
				Token.AddArgument(null);
			}
			if((ParseOptions & TEDBParseOptions.poAllowDirection) != 0)
			{
				if(SkipSymbol("ASC") || SkipSymbol("ASCENDING"))
				{
					TEDBExprToken DirectionToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toASC);
					Token.AddArgument(DirectionToken);
				}
				else if(SkipSymbol("DESC") || SkipSymbol("DESCENDING"))
				{
					TEDBExprToken DirectionToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDESC);
					Token.AddArgument(DirectionToken);
				}
				else
				{
					Token.AddArgument(null);
				}
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttTRIGGER token.
		/// </summary>
		protected internal TEDBExprToken ParseTriggerName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttTRIGGER);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("trigger name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Returns null when WHEN is absent. Otherwise the condition is parsed with the caller's
		/// options, and its source text is kept in TokenConstant.
		/// </summary>
		protected internal TEDBExprToken ParseTriggerCondition(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			try
			{
				if(SkipSymbol("WHEN"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttCLAUSE);
					MarkLiteral();
					Result.AddArgument(ParseOr(ParseOptions));
					Result.TokenConstant = LiteralString;
				}
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttCURSORREF token.
		/// </summary>
		protected internal TEDBExprToken ParseCursorRef()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttCURSORREF);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("cursor name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
		/// <summary>
		/// Same pattern as ParseViewName, producing a ttPARAM token.
		/// </summary>
		protected internal TEDBExprToken ParseParamName()
		{
			TEDBExprToken Result = null;
			try
			{
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttPARAM);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
					ExpectedExpression("parameter name");
				return Result;
			}
			catch
			{
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
		}
	}
}
