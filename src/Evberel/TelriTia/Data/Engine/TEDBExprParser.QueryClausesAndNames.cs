/*
 * Recursive-descent routines that turn the current token stream into TEDBExprToken nodes. They
 * cover query clauses (select columns, FROM items, joins, WHERE, GROUP BY, HAVING, ORDER BY, RANGE
 * and set operations) and the single-identifier object names used by other statements. Each method
 * reads from the parser's shared cursor (TokenIsSymbol, CheckSymbol, TokenAsString, NextToken) and
 * leaves it on the first token it did not consume, so callers chain them in grammar order. Clause
 * bodies are handed to ParseOr, ParseValue or ParseQuery with a TEDBParseOptions mask that each
 * method widens or narrows to permit or forbid constructs. Methods that build a token inside try
 * store the caught exception in Borland.Delphi.Units.System.aps, free the partly built tree with
 * FreeTokens and rethrow.
 */
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Parses one select-list item into ColumnToken, which the caller supplies and keeps. The
		/// expression becomes its first argument, the expression's source text becomes its
		/// TokenConstant, and an optional alias becomes its CorrelationName.
		/// </summary>
		protected internal void ParseSelectColumn( TEDBExprToken ColumnToken, TEDBParseOptions ParseOptions)
		{
			// MarkLiteral is called just before the expression so that LiteralString, read after
			// ParseOr returns, covers this expression's text.
			MarkLiteral();
			// The caller's options are widened to permit aggregates, all-columns references and
			// query parameters. The bit with value 4 is then cleared from the combined mask, so it
			// stays off even if the caller had set it.
			ColumnToken.AddArgument(ParseOr((TEDBParseOptions)((uint)(ParseOptions |  ( TEDBParseOptions.poAllowAggregates |  TEDBParseOptions.poAllowAllColumns |  TEDBParseOptions.poAllowQueryParameters)) & ~ 4u)));
			ColumnToken.TokenConstant = LiteralString;
			// CheckForAllColumns runs only on the explicit AS path, and it checks the expression
			// that was just parsed.
			if(SkipSymbol("AS"))
			{
				CheckForAllColumns(ColumnToken.ArgumentTokens[0]);
				if(TokenIsSymbol())
				{
					ColumnToken.CorrelationName = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("column correlation name");
				}
			}
			else
			{
				// Without AS, a bare symbol is still taken as the alias unless it is one of the
				// listed words. For example, in "Price Total FROM" the alias is Total, while in
				// "Price FROM" no alias is set and FROM is left for the caller.
				if(TokenIsSymbol() && !(CheckSymbol("INTO") || CheckSymbol("FROM") || CheckSymbol("UNION") || CheckSymbol("INTERSECT") || CheckSymbol("EXCEPT")))
				{
					ColumnToken.CorrelationName = TokenAsString;
					NextToken();
				}
			}
		}
		/// <summary>
		/// Parses a table reference of one to three dotted names into a ttTABLEREF token and leaves
		/// the cursor after the last name. Whether qualifiers are allowed depends on
		/// poAllowSchemaQualifier and poAllowDatabaseQualifier in ParseOptions.
		/// </summary>
		protected internal TEDBExprToken ParseTableRef( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttTABLEREF, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
					// The dot is only tested here; the NextToken calls after the option checks
					// consume it. As each further name is read, the names already seen shift left:
					// Name moves to SourceName, and on a second dot SourceName moves to
					// DatabaseName.
					if(CheckToken('.'))
					{
						if((ParseOptions &  TEDBParseOptions.poAllowSchemaQualifier) == 0)
						{
							InvalidExpr("schema qualifier not allowed");
						}
						Result.SourceName = Result.Name;
						Result.Name = "";
						NextToken();
						if(TokenIsSymbol())
						{
							Result.Name = TokenAsString;
							NextToken();
							if(CheckToken('.'))
							{
								if((ParseOptions &  TEDBParseOptions.poAllowDatabaseQualifier) == 0)
								{
									InvalidExpr("database qualifier not allowed");
								}
								// Three parts, for example A.B.C, give DatabaseName A, SourceName
								// B and Name C.
								Result.DatabaseName = Result.SourceName;
								Result.SourceName = Result.Name;
								Result.Name = "";
								NextToken();
								if(TokenIsSymbol())
								{
									Result.Name = TokenAsString;
									NextToken();
								}
								else
								{
									ExpectedExpression("table name");
								}
							}
							else
							{
								// With two parts, the first part stays in SourceName only when
								// SameString matches it to "Information" or "Default". Any other
								// first part is moved to DatabaseName, so X.T gives DatabaseName
								// X, an empty SourceName and Name T.
								if(!(Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Result.SourceName, "Information") || Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Result.SourceName, "Default")))
								{
									Result.DatabaseName = Result.SourceName;
									Result.SourceName = "";
								}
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
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Reads an optional table or query alias into Token.CorrelationName. Required makes a
		/// missing alias an error, but an AS with no symbol after it is reported whether or not
		/// Required is set.
		/// </summary>
		protected internal void ParseTableRefCorrelation( TEDBExprToken Token,[System.Runtime.InteropServices.DefaultParameterValue(false)]bool Required)
		{
			if(SkipSymbol("AS"))
			{
				if(TokenIsSymbol())
				{
					Token.CorrelationName = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("table or query correlation name");
				}
			}
			else
			{
				// A bare symbol counts as an alias only when it is not one of the listed words.
				// For example, "Orders O WHERE" sets O, while "Orders WHERE" leaves
				// CorrelationName unset and WHERE unconsumed.
				if(TokenIsSymbol() && !(CheckSymbol("SET") || CheckSymbol("LEFT") || CheckSymbol("RIGHT") || CheckSymbol("INNER") || CheckSymbol("JOIN") || CheckSymbol("ON") || CheckSymbol("WHERE") || CheckSymbol("ORDER") || CheckSymbol("GROUP") || CheckSymbol("HAVING") || CheckSymbol("RANGE") || CheckSymbol("NOJOINOPTIMIZE") || CheckSymbol("JOINOPTIMIZECOSTS") || CheckSymbol("JOININDEXTHRESHHOLD") || CheckSymbol("UNION") || CheckSymbol("INTERSECT") || CheckSymbol("EXCEPT") || CheckSymbol("DESCRIPTION") || CheckSymbol("VERSION") || CheckSymbol("ATTRIBUTES") || CheckSymbol("WITH") || CheckSymbol("WITHOUT")))
				{
					Token.CorrelationName = TokenAsString;
					NextToken();
				}
				else
				{
					if(Required)
					{
						ExpectedExpression("table or query correlation name");
					}
				}
			}
		}
		/// <summary>
		/// Parses one FROM item, which is either a parenthesised SELECT forming a derived table or
		/// a plain table reference. The derived table must have an alias; for the plain table the
		/// alias is optional.
		/// </summary>
		protected internal TEDBExprToken ParseFrom( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(SkipToken('('))
				{
					// Only a query may follow an opening parenthesis here; any other token is
					// reported as expecting SELECT.
					if(CheckSymbol("SELECT"))
					{
						if((ParseOptions &  TEDBParseOptions.poAllowQueries) == 0)
						{
							InvalidExpr("query expression not allowed");
						}
						// The derived form uses the same ttTABLEREF type as a plain table and is
						// marked by the toDERIVED operator instead.
						Result = GetNewExprToken(TEDBTokenType.ttTABLEREF, TEDBTokenOperator.toDERIVED);
						MarkLiteral();
						// The inner query is parsed with the bits of 0x04100000 cleared from the
						// caller's options. Its text, bracketed by MarkLiteral and LiteralString,
						// becomes the derived table's TokenConstant.
						Result.AddArgument(ParseQuery((TEDBParseOptions)((uint)ParseOptions & ~ 0x04100000u)));
						Result.TokenConstant = LiteralString;
						Result.Parentheses = true;
						ErrorIfNotSkipToken(')');
						// The alias is passed as required and also becomes the token's Name, so
						// "(SELECT ...) Q" ends up named Q.
						ParseTableRefCorrelation(Result,  true);
						Result.Name = Result.CorrelationName;
					}
					else
					{
						ExpectedExpression("SELECT");
					}
				}
				else
				{
					// ParseTableRef reports the error itself when the current token is not a name.
					Result = ParseTableRef(ParseOptions);
					// The null argument gives a plain table reference the same single argument
					// slot that the derived form fills with its query.
					Result.AddArgument(null);
					ParseTableRefCorrelation(Result,  false);
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Join conditions are parsed as a general boolean expression with row values allowed in
		/// addition to the caller's options.
		/// </summary>
		protected internal TEDBExprToken ParseJoin( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = ParseOr(ParseOptions |  TEDBParseOptions.poAllowRowValues);
			return Result;
		}
		/// <summary>
		/// WHERE conditions add poAllowContains and poAllowRowValues to the caller's options.
		/// </summary>
		protected internal TEDBExprToken ParseWhere( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = ParseOr(ParseOptions |  ( TEDBParseOptions.poAllowContains |  TEDBParseOptions.poAllowRowValues));
			return Result;
		}
		/// <summary>
		/// Builds a ttSELECTCOLUMNREF for one GROUP BY entry. The expression options are fixed and
		/// ignore any caller settings: subqueries and table-qualified columns are allowed,
		/// collation references are not, and ParseColumnOptions receives no extra options.
		/// </summary>
		protected internal TEDBExprToken ParseGroupByColumn()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMNREF, TEDBTokenOperator.toNONE);
			try {
				Result.AddArgument(ParseOr(TEDBParseOptions.poAllowQueries |  TEDBParseOptions.poAllowTableQualifier |  TEDBParseOptions.poNoCollationRef));
				ParseColumnOptions(Result,  0);
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// HAVING adds aggregates and row values to the caller's options.
		/// </summary>
		protected internal TEDBExprToken ParseHaving( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = ParseOr(ParseOptions |  ( TEDBParseOptions.poAllowAggregates |  TEDBParseOptions.poAllowRowValues));
			return Result;
		}
		/// <summary>
		/// Parses the right-hand query of a set operation, with or without parentheses, and tags it
		/// with MergeOperator. ParseQuery receives the caller's options with the bits of 0x04000000
		/// cleared.
		/// </summary>
		protected internal TEDBExprToken ParseMergeQuery( TEDBParseOptions ParseOptions, TEDBTokenOperator MergeOperator)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(SkipToken('('))
				{
					MarkLiteral();
					Result = ParseQuery((TEDBParseOptions)((uint)ParseOptions & ~ 0x04000000u));
					Result.TokenConstant = LiteralString;
					Result.Parentheses = true;
					// The operator is stored on the second argument of the returned query token,
					// so ParseQuery must return a token with at least two arguments.
					Result.ArgumentTokens[1].TokenOperator = MergeOperator;
					ErrorIfNotSkipToken(')');
				}
				else
				{
					// The bare branch does the same work as the parenthesised one, except that it
					// does not set Parentheses and does not require a closing parenthesis.
					MarkLiteral();
					Result = ParseQuery((TEDBParseOptions)((uint)ParseOptions & ~ 0x04000000u));
					Result.TokenConstant = LiteralString;
					Result.ArgumentTokens[1].TokenOperator = MergeOperator;
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Returns null when the current token is not UNION, EXCEPT or INTERSECT, so callers must
		/// handle a null result. After the keyword, ALL selects the ALL variant. For example,
		/// "UNION ALL SELECT ..." yields a query tagged toUNIONALL, and "EXCEPT SELECT ..." yields
		/// one tagged toEXCEPT.
		/// </summary>
		protected internal TEDBExprToken ParseMerge( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(SkipSymbol("UNION"))
				{
					if(SkipSymbol("ALL"))
					{
						Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toUNIONALL);
					}
					else
					{
						Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toUNION);
					}
				}
				else
				{
					if(SkipSymbol("EXCEPT"))
					{
						if(SkipSymbol("ALL"))
						{
							Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toEXCEPTALL);
						}
						else
						{
							Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toEXCEPT);
						}
					}
					else
					{
						if(SkipSymbol("INTERSECT"))
						{
							if(SkipSymbol("ALL"))
							{
								Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toINTERSECTALL);
							}
							else
							{
								Result = ParseMergeQuery(ParseOptions, TEDBTokenOperator.toINTERSECT);
							}
						}
					}
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Builds the ORDER BY entry with the same fixed expression options as ParseGroupByColumn.
		/// The difference is that ParseColumnOptions receives poAllowDirection, so a sort direction
		/// may follow the expression.
		/// </summary>
		protected internal TEDBExprToken ParseOrderByColumn()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMNREF, TEDBTokenOperator.toNONE);
			try {
				Result.AddArgument(ParseOr(TEDBParseOptions.poAllowQueries |  TEDBParseOptions.poAllowTableQualifier |  TEDBParseOptions.poNoCollationRef));
				ParseColumnOptions(Result,  TEDBParseOptions.poAllowDirection);
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Builds a toRANGE clause token that always has two arguments: the start value, then
		/// either the end value after TO or null. For example, "1 TO 10" gives arguments 1 and 10,
		/// and "5" alone gives 5 and null.
		/// </summary>
		protected internal TEDBExprToken ParseRange( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toRANGE);
			try {
				// Both bounds are parsed by ParseValue with the caller's options unchanged.
				Result.AddArgument(ParseValue(ParseOptions));
				if(SkipSymbol("TO"))
				{
					Result.AddArgument(ParseValue(ParseOptions));
				}
				else
				{
					Result.AddArgument(null);
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Reads a single symbol as a ttCOLLATIONREF name; any other token is reported as a missing
		/// collation name.
		/// </summary>
		protected internal TEDBExprToken ParseCollationRef()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttCOLLATIONREF, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("collation name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Chooses between a user-defined function call and a column reference. When PeekToken
		/// reports an opening parenthesis, the current name is treated as a call; otherwise the
		/// whole job is passed to ParseColumnRef.
		/// </summary>
		protected internal TEDBExprToken ParseFuncColumnRef( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			if(PeekToken('('))
			{
				// With poNoUDFs set, any call form is an error here.
				if((ParseOptions &  TEDBParseOptions.poNoUDFs) != 0)
				{
					InvalidExpr("user-defined function references not allowed");
				}
				// The token is created before the try, so a failure while reading the name or
				// arguments frees it.
				Result = GetNewExprToken(TEDBTokenType.ttFUNCREF, TEDBTokenOperator.toUDF);
				try {
					Result.Name = TokenAsString;
					NextToken();
					ErrorIfNotSkipToken('(');
					// A parenthesis that closes at once gives a call with no arguments. Otherwise
					// comma-separated arguments are parsed until no comma follows, and then ")" is
					// required. Each argument is parsed with the bit of value 2 cleared from the
					// options.
					if(!SkipToken(')'))
					{
						do
						{
							Result.AddArgument(ParseOr((TEDBParseOptions)((uint)ParseOptions & ~ 2u)));
						}
						while(SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
				}
				catch (System.Exception E)
				{
					Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
					Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				Result = ParseColumnRef(ParseOptions);
			}
			return Result;
		}
		/// <summary>
		/// Builds a ttPROCREF from the current token without checking that it is a symbol. The
		/// argument list is optional: "P" and "P()" both yield no arguments, while "P(a, b)" yields
		/// two, each parsed with the bit of value 2 cleared.
		/// </summary>
		protected internal TEDBExprToken ParseProcRef( TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			Result = GetNewExprToken(TEDBTokenType.ttPROCREF, TEDBTokenOperator.toNONE);
			try {
				Result.Name = TokenAsString;
				NextToken();
				if(SkipToken('('))
				{
					if(!SkipToken(')'))
					{
						do
						{
							Result.AddArgument(ParseOr((TEDBParseOptions)((uint)ParseOptions & ~ 2u)));
						}
						while(SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// This and the name parsers that follow share one shape. Each accepts exactly one symbol,
		/// wraps it in a token of its own type with that text as Name, and advances. Any other
		/// token is reported through ExpectedExpression with a description of the name expected.
		/// Only one symbol is read, so a dot after it is left for the caller.
		/// </summary>
		protected internal TEDBExprToken ParseBackupName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttBACKUP, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("backup name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttDATABASE token.
		/// </summary>
		protected internal TEDBExprToken ParseDatabaseName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttDATABASE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("database name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttUPDATES token.
		/// </summary>
		protected internal TEDBExprToken ParseUpdatesName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttUPDATES, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("updates name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttTEXTFILTER token.
		/// </summary>
		protected internal TEDBExprToken ParseTextFilterName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttTEXTFILTER, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("text filter name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttWORDGEN token.
		/// </summary>
		protected internal TEDBExprToken ParseWordGeneratorName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttWORDGEN, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("word generator name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttMIGRATOR token.
		/// </summary>
		protected internal TEDBExprToken ParseMigratorName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttMIGRATOR, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("migrator name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttMODULE token.
		/// </summary>
		protected internal TEDBExprToken ParseModuleName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttMODULE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("module name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttJOB token.
		/// </summary>
		protected internal TEDBExprToken ParseJobName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttJOB, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("job name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttSTORE token.
		/// </summary>
		protected internal TEDBExprToken ParseStoreName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttSTORE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("store name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttFILE token; the name must pass TokenIsSymbol
		/// like the others.
		/// </summary>
		protected internal TEDBExprToken ParseFileName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttFILE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("file name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttUSER token.
		/// </summary>
		protected internal TEDBExprToken ParseUserName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttUSER, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("user name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Same single-symbol shape, producing a ttROLE token.
		/// </summary>
		protected internal TEDBExprToken ParseRoleName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttROLE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("role name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Produces one ttAUTHORIZATION token for either a user or a role name; nothing here tells
		/// the two apart.
		/// </summary>
		protected internal TEDBExprToken ParseAuthorizationName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttAUTHORIZATION, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("user or role name");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Accepts only the eleven keywords tested below and stores the keyword text as read in
		/// Name. Any other token, including other symbols, is reported together with the full list
		/// of accepted keywords.
		/// </summary>
		protected internal TEDBExprToken ParsePrivilegeName()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(CheckSymbol("SELECT") || CheckSymbol("INSERT") || CheckSymbol("UPDATE") || CheckSymbol("DELETE") ||  CheckSymbol("CREATE") || CheckSymbol("ALTER") || CheckSymbol("DROP") || CheckSymbol("MAINTAIN") ||  CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE);
					Result.Name = TokenAsString;
					NextToken();
				}
				else
				{
					ExpectedExpression("SELECT, INSERT, UPDATE, DELETE, CREATE, ALTER, DROP, MAINTAIN, BACKUP, RESTORE, EXECUTE");
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		/// <summary>
		/// Works like ParseTableRef but builds a ttTABLE token and starts DatabaseName at
		/// DefaultDatabaseName, which is empty unless a value is passed. Qualifiers overwrite it:
		/// "A.B.T" gives A and "X.T" gives X, while "T", "Information.T" and "Default.T" keep the
		/// default.
		/// </summary>
		protected internal TEDBExprToken ParseTableName( TEDBParseOptions ParseOptions,[System.Runtime.InteropServices.In][System.Runtime.InteropServices.DefaultParameterValue("")]string DefaultDatabaseName)
		{
			TEDBExprToken Result = default(TEDBExprToken);
			try {
				Result = null;
				if(TokenIsSymbol())
				{
					Result = GetNewExprToken(TEDBTokenType.ttTABLE, TEDBTokenOperator.toNONE);
					// This is set before any qualifier is read, so that a later qualifier can
					// replace it.
					Result.DatabaseName = DefaultDatabaseName;
					Result.Name = TokenAsString;
					NextToken();
					if(CheckToken('.'))
					{
						if((ParseOptions &  TEDBParseOptions.poAllowSchemaQualifier) == 0)
						{
							InvalidExpr("schema qualifier not allowed");
						}
						Result.SourceName = Result.Name;
						Result.Name = "";
						NextToken();
						if(TokenIsSymbol())
						{
							Result.Name = TokenAsString;
							NextToken();
							if(CheckToken('.'))
							{
								if((ParseOptions &  TEDBParseOptions.poAllowDatabaseQualifier) == 0)
								{
									InvalidExpr("database qualifier not allowed");
								}
								Result.DatabaseName = Result.SourceName;
								Result.SourceName = Result.Name;
								Result.Name = "";
								NextToken();
								if(TokenIsSymbol())
								{
									Result.Name = TokenAsString;
									NextToken();
								}
								else
								{
									ExpectedExpression("table name");
								}
							}
							else
							{
								if(!(Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Result.SourceName, "Information") || Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Result.SourceName, "Default")))
								{
									Result.DatabaseName = Result.SourceName;
									Result.SourceName = "";
								}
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
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = (E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E);
				Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
	}
}
