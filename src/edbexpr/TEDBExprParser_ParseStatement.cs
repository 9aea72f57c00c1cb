/*
 * Parses one complete statement from the current token stream into a tree of TEDBExprToken nodes
 * and returns its root. The leading keyword picks a branch. Each branch builds a ttDYNSTATEMENT
 * root whose TokenOperator, and for CREATE, ALTER and DROP its TokenID, identify the statement.
 * The branch then fills the root's ArgumentTokens in a fixed positional order, adding null for
 * omitted optional parts so later readers can index slots directly. Sub-parts go to sibling
 * parsers such as ParseQuery, ParseTableName, ParseDataType and ParseConstraint, which all advance
 * the same token position. Afterwards a line terminator and the end of input are checked, and any
 * exception frees the partial tree before it is rethrown.
 */
using System;
using System.Runtime.CompilerServices;
using unit_System = Borland.Delphi.Units.System;
using unit_edbexpr = edbexpr.Units.edbexpr;

namespace edbexpr {
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Returns the root token of the parsed statement. For SELECT or TABLE the tree comes
		/// straight from ParseQuery; every other branch returns a ttDYNSTATEMENT token whose
		/// TokenOperator names the statement kind. Failures are reported through InvalidExpr and
		/// ExpectedExpression, and any exception raised while parsing reaches the catch block at
		/// the end of this method.
		/// </summary>
		public TEDBExprToken ParseStatement(TEDBParseOptions ParseOptions)
		{
			// Starts as null so that a failure before any root token exists hands FreeTokens a
			// null reference; after that point it hands over the partial tree instead.
			TEDBExprToken FExprToken = null;
			// These locals are reused across branches for quite different roles. For example,
			// LDeclareToken holds column-list entries in INSERT and the element list in CREATE
			// TABLE, so read each one by the branch it is in, not by its name.
			TEDBExprToken LQueryToken, LWhereToken, LDeclareToken, LAssignToken, LColumnToken, LColDefToken, LConstToken;
			TEDBExprToken LSelectToken, LFromToken, LTableToken, LJoinToken;
			string LParentName;
			try
			{
				// CheckSymbol only tests the keyword here without consuming it, leaving SELECT or
				// TABLE in place for ParseQuery.
				if (CheckSymbol("SELECT") || CheckSymbol("TABLE"))
				{
					// Queries are refused unless the caller set poAllowQueries. The bit test runs
					// before any token is created, so a refused query leaves nothing to free.
					if ((ParseOptions & TEDBParseOptions.poAllowQueries) == 0)
						InvalidExpr("query expression not allowed");
					FExprToken = ParseQuery(ParseOptions);
				}
				else if (SkipSymbol("INSERT"))
				{
					ErrorIfNotSkipSymbol("INTO");
					// The root holds one ttQUERY token, and this skeleton is shared with UPDATE
					// and DELETE. Its arguments are, in order: a declare clause [0], a select
					// clause [1], the column/value clause [2], a null slot [3] that INSERT ...
					// SELECT later fills with the source query, and the FROM clause [4] holding
					// the target table. Unlike UPDATE and DELETE, no WHERE slot is appended.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toINSERT);
					LQueryToken = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
					FExprToken.AddArgument(LQueryToken);
					LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LDeclareToken);
					LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LSelectToken);
					LColumnToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LColumnToken);
					LQueryToken.AddArgument(null);
					LFromToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LFromToken);
					// After whatever ParseTableRef produced, the target table reference gets three
					// more children: a null, an empty constant clause and an empty join clause,
					// the same tail UPDATE and DELETE add. No correlation name is parsed for
					// INSERT.
					LTableToken = ParseTableRef(ParseOptions);
					LFromToken.AddArgument(LTableToken);
					LTableToken.AddArgument(null);
					LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LConstToken);
					LJoinToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LJoinToken);
					// Optional column list. Each name becomes its own ttCLAUSE entry in the column
					// clause with only LeftToken set. The VALUES loop below later fills RightToken
					// of the entry at the same position.
					if (CheckToken('('))
					{
						SkipToken('(');
						do
						{
							LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							LColumnToken.AddArgument(LDeclareToken);
							// Column references here always use poAllowTableQualifier alone, not
							// the caller's ParseOptions.
							LDeclareToken.LeftToken = ParseColumnRef(TEDBParseOptions.poAllowTableQualifier);
						} while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
					if (SkipSymbol("VALUES"))
					{
						ErrorIfNotSkipToken('(');
						// Values pair with column entries by position. Example: INSERT INTO t (a,
						// b) VALUES (1, 2, 3) sets RightToken of entries 0 and 1 to 1 and 2, then
						// creates a third entry with RightToken 3 and no LeftToken. With no column
						// list, every value creates a fresh entry. Fewer values than columns leave
						// the trailing entries' RightToken unset.
						for (int i = 0; ; i++)
						{
							if (i < LColumnToken.NumArguments)
								LDeclareToken = LColumnToken.ArgumentTokens[i];
							else
							{
								LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
								LColumnToken.AddArgument(LDeclareToken);
							}
							// Values are full OR-level expressions and may contain parameters,
							// since poAllowParameters is added to the caller's options.
							LDeclareToken.RightToken = ParseOr(ParseOptions | TEDBParseOptions.poAllowParameters);
							// The loop ends only when a closing parenthesis follows a value.
							// Anything other than a comma or ')' at that point is reported by
							// ErrorIfNotSkipToken.
							if (!SkipToken(','))
							{
								ErrorIfNotSkipToken(')');
								break;
							}
						}
						// Only the VALUES form appends this second, null root argument; the INSERT
						// ... SELECT form leaves the root holding just the query token.
						FExprToken.AddArgument(null);
					}
					else if (CheckToken('(') || CheckSymbol("SELECT"))
					{
						// The source query replaces the null at query slot 3 and may not carry
						// ORDER BY (poNoOrderBy). When it was wrapped in parentheses, the
						// Parentheses flag records that before the closing ')' is demanded.
						if (SkipToken('('))
						{
							LQueryToken.ArgumentTokens[3] = ParseQuery(ParseOptions | TEDBParseOptions.poNoOrderBy);
							LQueryToken.ArgumentTokens[3].Parentheses = true;
							ErrorIfNotSkipToken(')');
						}
						else
							LQueryToken.ArgumentTokens[3] = ParseQuery(ParseOptions | TEDBParseOptions.poNoOrderBy);
					}
					else
						ExpectedExpression("VALUES, SELECT");
				}
				else if (SkipSymbol("UPDATE"))
				{
					// UPDATE reuses the INSERT skeleton with two differences. First,
					// ParseTableRefCorrelation runs right after the table reference, so a
					// correlation written after the table name is consumed before SET is required.
					// Second, query slot 5 receives the WHERE clause or null.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toUPDATE);
					LQueryToken = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
					FExprToken.AddArgument(LQueryToken);
					LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LDeclareToken);
					LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LSelectToken);
					LColumnToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LColumnToken);
					LQueryToken.AddArgument(null);
					LFromToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LFromToken);
					LTableToken = ParseTableRef(ParseOptions);
					LFromToken.AddArgument(LTableToken);
					ParseTableRefCorrelation(LTableToken, false);
					LTableToken.AddArgument(null);
					LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LConstToken);
					LJoinToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LJoinToken);
					// The first SET assignment is mandatory, and the while loop below adds any
					// further comma-separated ones. Each assignment is a ttCLAUSE in the column
					// clause, with the column reference on LeftToken and the OR-level value
					// expression, parameters allowed, on RightToken.
					ErrorIfNotSkipSymbol("SET");
					LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LColumnToken.AddArgument(LDeclareToken);
					LDeclareToken.LeftToken = ParseColumnRef(TEDBParseOptions.poAllowTableQualifier);
					ErrorIfNotSkipToken('=');
					LDeclareToken.RightToken = ParseOr(ParseOptions | TEDBParseOptions.poAllowParameters);
					while (SkipToken(','))
					{
						LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						LColumnToken.AddArgument(LDeclareToken);
						LDeclareToken.LeftToken = ParseColumnRef(TEDBParseOptions.poAllowTableQualifier);
						ErrorIfNotSkipToken('=');
						LDeclareToken.RightToken = ParseOr(ParseOptions | TEDBParseOptions.poAllowParameters);
					}
					// The WHERE condition, when present, is wrapped in its own ttCLAUSE. Either
					// way the query token ends with six arguments, null at slot 5 meaning no
					// WHERE.
					if (SkipSymbol("WHERE"))
					{
						LWhereToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						LQueryToken.AddArgument(LWhereToken);
						LWhereToken.AddArgument(ParseWhere(ParseOptions));
					}
					else
						LQueryToken.AddArgument(null);
				}
				else if (SkipSymbol("DELETE"))
				{
					// DELETE FROM differs from UPDATE in having null instead of a column clause at
					// query slot 2 and no SET list. The table reference still accepts a
					// correlation, and the query token again ends with a WHERE clause or null.
					ErrorIfNotSkipSymbol("FROM");
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDELETE);
					LQueryToken = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
					FExprToken.AddArgument(LQueryToken);
					LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LDeclareToken);
					LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LSelectToken);
					LQueryToken.AddArgument(null);
					LQueryToken.AddArgument(null);
					LFromToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LQueryToken.AddArgument(LFromToken);
					LTableToken = ParseTableRef(ParseOptions);
					LFromToken.AddArgument(LTableToken);
					ParseTableRefCorrelation(LTableToken, false);
					LTableToken.AddArgument(null);
					LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LConstToken);
					LJoinToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					LTableToken.AddArgument(LJoinToken);
					if (SkipSymbol("WHERE"))
					{
						LWhereToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						LQueryToken.AddArgument(LWhereToken);
						LWhereToken.AddArgument(ParseWhere(ParseOptions));
					}
					else
						LQueryToken.AddArgument(null);
				}
				else if (SkipSymbol("CREATE"))
				{
					// Each object kind below gets a fixed TokenID, and the same kind uses the same
					// value under CREATE, ALTER and DROP (DATABASE is 1 and TABLE is 11 in all
					// three). The statement is therefore identified by TokenOperator plus TokenID.
					// The per-kind arguments are built either inline or by a dedicated parser such
					// as ParseDatabase or ParseUser.
					if (SkipSymbol("DATABASE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 1;
						ParseDatabase(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("USER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 15;
						ParseUser(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("ROLE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 8;
						// CREATE ROLE yields [name, description]; the description slot is null
						// when no DESCRIPTION clause follows.
						FExprToken.AddArgument(ParseRoleName());
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("JOB"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 4;
						ParseJob(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("WORD"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 17;
						// WORD must be followed by GENERATOR. The result is [name, module,
						// description or null], the same three slots that CREATE MIGRATOR builds
						// below.
						ErrorIfNotSkipSymbol("GENERATOR");
						FExprToken.AddArgument(ParseWordGeneratorName());
						ErrorIfNotSkipSymbol("MODULE");
						FExprToken.AddArgument(ParseModuleName());
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("MIGRATOR"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 5;
						FExprToken.AddArgument(ParseMigratorName());
						ErrorIfNotSkipSymbol("MODULE");
						FExprToken.AddArgument(ParseModuleName());
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (CheckSymbol("TEMPORARY") || CheckSymbol("TABLE"))
					{
						// CheckSymbol left TEMPORARY or TABLE unconsumed. The TEMPORARY path skips
						// it and then demands TABLE, while the plain path steps over TABLE with
						// NextToken. Both parse the name with poColumnsOnly cleared, but only the
						// temporary path sets TokenID 1 on the table-name token.
						if (SkipSymbol("TEMPORARY"))
						{
							ErrorIfNotSkipSymbol("TABLE");
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
							FExprToken.TokenID = 11;
							FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
							FExprToken.ArgumentTokens[0].TokenID = 1;
						}
						else
						{
							NextToken();
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
							FExprToken.TokenID = 11;
							FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
						}
						// Root layout for CREATE TABLE: [0] table name; [1] null until a bare
						// column-name list or the AS form puts a clause there for the source
						// query; [2] the element clause, holding one toADD entry per column,
						// constraint or LIKE item. ParseTableExtensions appends whatever follows
						// the definition.
						FExprToken.AddArgument(null);
						LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LDeclareToken);
						// Without AS, an element list in parentheses is required. LColDefToken
						// stays null unless the list turns out to be a bare column-name list,
						// which is what later allows AS to follow it.
						if (!CheckSymbol("AS"))
						{
							LColDefToken = null;
							ErrorIfNotSkipToken('(');
							do
							{
								// Table-level constraints and LIKE are only recognised while slot
								// 1 is still null, that is, in an ordinary definition list. The
								// continue jumps to the while condition, so the element must still
								// be followed by a comma or the closing parenthesis.
								if (FExprToken.ArgumentTokens[1] == null && (CheckSymbol("CONSTRAINT") || CheckSymbol("PRIMARY") || CheckSymbol("UNIQUE") ||
									CheckSymbol("FOREIGN") || CheckSymbol("CHECK")))
								{
									LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
									LDeclareToken.AddArgument(LSelectToken);
									// Table constraints are parsed with poColumnsRequired added.
									// The trailing DESCRIPTION value, or null, is appended to the
									// constraint token itself, not to the toADD wrapper.
									LConstToken = ParseConstraint(ParseOptions | TEDBParseOptions.poColumnsRequired);
									LSelectToken.AddArgument(LConstToken);
									if (SkipSymbol("DESCRIPTION"))
										LConstToken.AddArgument(ParseValue(0));
									else
										LConstToken.AddArgument(null);
									continue;
								}
								else if (FExprToken.ArgumentTokens[1] == null && SkipSymbol("LIKE"))
								{
									// LIKE names another table whose token receives three option
									// slots: IDENTITY [0], DEFAULTS [1] and GENERATED [2], each
									// set to an empty clause when included. The loop runs while
									// any slot is still null and the next keyword is INCLUDING or
									// EXCLUDING. EXCLUDING consumes its option word but sets
									// nothing, so that slot stays null.
									LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
									LDeclareToken.AddArgument(LSelectToken);
									LConstToken = ParseTableName(ParseOptions, "");
									LSelectToken.AddArgument(LConstToken);
									LConstToken.AddArgument(null);
									LConstToken.AddArgument(null);
									LConstToken.AddArgument(null);
									while ((LConstToken.ArgumentTokens[0] == null || LConstToken.ArgumentTokens[1] == null || LConstToken.ArgumentTokens[2] == null) &&
										(CheckSymbol("INCLUDING") || CheckSymbol("EXCLUDING")))
									{
										if (SkipSymbol("INCLUDING"))
										{
											// Each option is included at most once, because a slot
											// that is already set is passed over in this chain.
											// Example: INCLUDING IDENTITY INCLUDING IDENTITY sets
											// slot 0 first. The second IDENTITY then matches
											// nothing, and the else branch builds an
											// expected-keyword list naming DEFAULTS, the first
											// slot still null, for ExpectedExpression.
											if (LConstToken.ArgumentTokens[0] == null && SkipSymbol("IDENTITY"))
											{
												LAssignToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
												LConstToken.ArgumentTokens[0] = LAssignToken;
											}
											else if (LConstToken.ArgumentTokens[1] == null && SkipSymbol("DEFAULTS"))
											{
												LAssignToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
												LConstToken.ArgumentTokens[1] = LAssignToken;
											}
											else if (LConstToken.ArgumentTokens[2] == null && SkipSymbol("GENERATED"))
											{
												LAssignToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
												LConstToken.ArgumentTokens[2] = LAssignToken;
											}
											else
											{
												LParentName = "";
												if (LConstToken.ArgumentTokens[0] == null)
													AddExpected(ref LParentName, "IDENTITY");
												else if (LConstToken.ArgumentTokens[1] == null)
													AddExpected(ref LParentName, "DEFAULTS");
												else if (LConstToken.ArgumentTokens[2] == null)
													AddExpected(ref LParentName, "GENERATED");
												if (unit_System.akv(LParentName, "") != 0)
													ExpectedExpression(LParentName);
											}
										}
										else if (SkipSymbol("EXCLUDING"))
										{
											// EXCLUDING accepts any of the three option words,
											// even one already included, and records nothing. An
											// unknown word gets the same expected-list handling as
											// under INCLUDING.
											if (!SkipSymbol("IDENTITY") && !SkipSymbol("DEFAULTS") && !SkipSymbol("GENERATED"))
											{
												LParentName = "";
												if (LConstToken.ArgumentTokens[0] == null)
													AddExpected(ref LParentName, "IDENTITY");
												else if (LConstToken.ArgumentTokens[1] == null)
													AddExpected(ref LParentName, "DEFAULTS");
												else if (LConstToken.ArgumentTokens[2] == null)
													AddExpected(ref LParentName, "GENERATED");
												if (unit_System.akv(LParentName, "") != 0)
													ExpectedExpression(LParentName);
											}
										}
									}
								}
								else
								{
									// Any other element is a column, and its name token becomes
									// the toADD entry's child. Once slot 1 has been set, later
									// columns are names only, with no type or attributes.
									LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toADD);
									LDeclareToken.AddArgument(LSelectToken);
									LAssignToken = ParseColumnName();
									LSelectToken.AddArgument(LAssignToken);
									if (FExprToken.ArgumentTokens[1] == null)
									{
										// A bare column-name list is detected from its first
										// element alone: if it is the only entry so far and a
										// comma directly follows, slot 1 gets a new clause and the
										// list switches to names only. Example: (a, b) AS SELECT
										// ... leaves columns a and b without arguments, while (a
										// INTEGER, b ...) parses a full definition for a.
										if (LDeclareToken.NumArguments == 1 && CheckToken(','))
										{
											LColDefToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
											FExprToken.ArgumentTokens[1] = LColDefToken;
										}
										else
										{
											// A full column definition appends, in order: [0] data
											// type, [1] compression, [2] the GENERATED, COMPUTED
											// or default specification, [3] required setting, [4]
											// a clause of inline constraints or null, [5]
											// description or null. ALTER TABLE below builds the
											// same first six slots, so the order must stay
											// aligned.
											LConstToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
											LAssignToken.AddArgument(LConstToken);
											ParseDataType(LConstToken, ParseOptions, false, true);
											LAssignToken.AddArgument(ParseColumnCompress());
											if (CheckSymbol("GENERATED"))
												LAssignToken.AddArgument(ParseColumnGenerate());
											else if (CheckSymbol("COMPUTED"))
												LAssignToken.AddArgument(ParseColumnCompute());
											else
												LAssignToken.AddArgument(ParseColumnDefault(true));
											LAssignToken.AddArgument(ParseColumnRequired());
											// Inline constraints are parsed only while the next
											// token is none of the attribute keywords or list
											// terminators named here. A column without constraints
											// therefore gets null at slot 4 rather than an empty
											// clause. Column-level constraints drop
											// poColumnsRequired and add poStrictQualifier.
											if (!CheckSymbol("DESCRIPTION") && !CheckSymbol("VERSION") && !CheckSymbol("ENCRYPTED") &&
												!CheckSymbol("INDEX") && !CheckSymbol("BLOB") && !CheckSymbol("MAX") &&
												!CheckToken(',') && !CheckToken(')') && !CheckToken(LineTerm()) && !CheckToken('\0'))
											{
												LWhereToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
												LAssignToken.AddArgument(LWhereToken);
												while (!CheckSymbol("DESCRIPTION") && !CheckSymbol("VERSION") && !CheckSymbol("ENCRYPTED") &&
													!CheckSymbol("INDEX") && !CheckSymbol("BLOB") && !CheckSymbol("MAX") &&
													!CheckToken(',') && !CheckToken(')') && !CheckToken(LineTerm()) && !CheckToken('\0'))
													LWhereToken.AddArgument(ParseConstraint((ParseOptions & ~TEDBParseOptions.poColumnsRequired) | TEDBParseOptions.poStrictQualifier));
											}
											else
												LAssignToken.AddArgument(null);
											if (SkipSymbol("DESCRIPTION"))
												LAssignToken.AddArgument(ParseValue(0));
											else
												LAssignToken.AddArgument(null);
										}
									}
								}
							} while (SkipToken(','));
							ErrorIfNotSkipToken(')');
						}
						else
						{
							LColDefToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							FExprToken.ArgumentTokens[1] = LColDefToken;
						}
						// AS is only taken when LColDefToken exists: after a bare column-name
						// list, or when AS came straight after the table name. The source query
						// may not use ORDER BY or a global qualifier. WITH is mandatory and is
						// followed by NO DATA, giving a null second argument, or DATA, giving an
						// empty clause.
						if ((LColDefToken != null) && SkipSymbol("AS"))
						{
							if (SkipToken('('))
							{
								LQueryToken = ParseQuery((ParseOptions | TEDBParseOptions.poNoOrderBy) & ~TEDBParseOptions.poAllowGlobalQualifier);
								LQueryToken.Parentheses = true;
								LColDefToken.AddArgument(LQueryToken);
								ErrorIfNotSkipToken(')');
							}
							else
							{
								LQueryToken = ParseQuery((ParseOptions | TEDBParseOptions.poNoOrderBy) & ~TEDBParseOptions.poAllowGlobalQualifier);
								LColDefToken.AddArgument(LQueryToken);
							}
							ErrorIfNotSkipSymbol("WITH");
							if (SkipSymbol("NO"))
							{
								ErrorIfNotSkipSymbol("DATA");
								LColDefToken.AddArgument(null);
							}
							else
							{
								ErrorIfNotSkipSymbol("DATA");
								LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
								LColDefToken.AddArgument(LDeclareToken);
							}
						}
						// Extensions are parsed for every CREATE TABLE form, after the definition
						// and any AS query.
						ParseTableExtensions(FExprToken);
					}
					else if (SkipSymbol("VIEW"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 16;
						ParseView(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("INDEX"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 3;
						ParseIndex(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("TEXT"))
					{
						if (SkipSymbol("INDEX"))
						{
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
							FExprToken.TokenID = 13;
							ParseTextIndex(FExprToken, ParseOptions);
						}
						else if (SkipSymbol("FILTER"))
						{
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
							FExprToken.TokenID = 12;
							FExprToken.AddArgument(ParseTextFilterName());
							ErrorIfNotSkipSymbol("TYPE");
							FExprToken.AddArgument(ParseValue(0));
							ErrorIfNotSkipSymbol("MODULE");
							FExprToken.AddArgument(ParseModuleName());
							if (SkipSymbol("DESCRIPTION"))
								FExprToken.AddArgument(ParseValue(0));
							else
								FExprToken.AddArgument(null);
						}
						else
							ExpectedExpression("INDEX, FILTER");
					}
					else if (SkipSymbol("TRIGGER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 14;
						ParseTrigger(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("FUNCTION"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 2;
						ParseFunction(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("PROCEDURE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						FExprToken.TokenID = 6;
						ParseProcedure(FExprToken, ParseOptions);
					}
					else
						ExpectedExpression("DATABASE, USER, ROLE, TEXTFILTER, WORDGENERATOR, JOB, TABLE, TEMPORARY, VIEW, INDEX, TEXT INDEX, TRIGGER, FUNCTION, PROCEDURE");
				}
				else if (SkipSymbol("DROP"))
				{
					if (SkipSymbol("DATABASE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 1;
						FExprToken.AddArgument(ParseDatabaseName());
						if (SkipSymbol("KEEP"))
						{
							ErrorIfNotSkipSymbol("CONTENTS");
							LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							FExprToken.AddArgument(LDeclareToken);
						}
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("USER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 15;
						FExprToken.AddArgument(ParseUserName());
					}
					else if (SkipSymbol("ROLE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 8;
						FExprToken.AddArgument(ParseRoleName());
					}
					else if (SkipSymbol("JOB"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 4;
						FExprToken.AddArgument(ParseJobName());
					}
					else if (SkipSymbol("TEXT"))
					{
						ErrorIfNotSkipSymbol("FILTER");
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 12;
						FExprToken.AddArgument(ParseTextFilterName());
					}
					else if (SkipSymbol("WORD"))
					{
						ErrorIfNotSkipSymbol("GENERATOR");
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 17;
						FExprToken.AddArgument(ParseWordGeneratorName());
					}
					else if (SkipSymbol("MIGRATOR"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 5;
						FExprToken.AddArgument(ParseMigratorName());
					}
					else if (SkipSymbol("TABLE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 11;
						FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					}
					else if (SkipSymbol("VIEW"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 16;
						FExprToken.AddArgument(ParseViewName());
					}
					else if (SkipSymbol("INDEX"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 3;
						FExprToken.AddArgument(ParseIndexName());
						ErrorIfNotSkipSymbol("FROM");
						FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					}
					else if (SkipSymbol("TRIGGER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 14;
						FExprToken.AddArgument(ParseTriggerName());
						ErrorIfNotSkipSymbol("FROM");
						FExprToken.AddArgument(null);
						FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					}
					else if (SkipSymbol("FUNCTION"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 2;
						FExprToken.AddArgument(ParseFunctionName());
					}
					else if (SkipSymbol("PROCEDURE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						FExprToken.TokenID = 6;
						FExprToken.AddArgument(ParseProcedureName());
					}
					else
						ExpectedExpression("DATABASE, USER, ROLE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, VIEW, INDEX, TRIGGER, FUNCTION, PROCEDURE");
				}
				else if (SkipSymbol("ALTER"))
				{
					// ALTER uses the same object kinds and TokenIDs as CREATE. DATABASE, USER,
					// JOB, VIEW, INDEX, TEXT INDEX, TRIGGER, FUNCTION and PROCEDURE share their
					// CREATE parser, which receives a root whose operator is already toALTER.
					if (SkipSymbol("DATABASE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 1;
						ParseDatabase(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("USER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 15;
						ParseUser(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("ROLE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 8;
						FExprToken.AddArgument(ParseRoleName());
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("JOB"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 4;
						ParseJob(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("TEXT"))
					{
						if (SkipSymbol("INDEX"))
						{
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
							FExprToken.TokenID = 13;
							ParseTextIndex(FExprToken, ParseOptions);
						}
						else if (SkipSymbol("FILTER"))
						{
							FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
							FExprToken.TokenID = 12;
							FExprToken.AddArgument(ParseTextFilterName());
							// Only the description can change here. The two nulls occupy the TYPE
							// and MODULE positions of CREATE TEXT FILTER, so the description sits
							// at slot 3 in both forms.
							FExprToken.AddArgument(null);
							FExprToken.AddArgument(null);
							if (SkipSymbol("DESCRIPTION"))
								FExprToken.AddArgument(ParseValue(0));
							else
								FExprToken.AddArgument(null);
						}
						else
							ExpectedExpression("INDEX, FILTER");
					}
					else if (SkipSymbol("WORD"))
					{
						ErrorIfNotSkipSymbol("GENERATOR");
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 17;
						FExprToken.AddArgument(ParseWordGeneratorName());
						// The null occupies the MODULE position, so the description keeps slot 2,
						// as in CREATE WORD GENERATOR; ALTER MIGRATOR below does the same.
						FExprToken.AddArgument(null);
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("MIGRATOR"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 5;
						FExprToken.AddArgument(ParseMigratorName());
						FExprToken.AddArgument(null);
						if (SkipSymbol("DESCRIPTION"))
							FExprToken.AddArgument(ParseValue(0));
						else
							FExprToken.AddArgument(null);
					}
					else if (SkipSymbol("TABLE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 11;
						// The root layout matches CREATE TABLE: [0] table name, [1] null, [2] a
						// clause with one entry per comma-separated ADD, ALTER or DROP item. Each
						// entry carries its action as TokenOperator.
						FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
						FExprToken.AddArgument(null);
						LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LDeclareToken);
						// LFound is false only on the first pass, so ALTER TABLE name may be
						// followed by no action at all, for example only by extensions. After a
						// comma, one of ADD, ALTER or DROP must come next.
						bool LFound = false;
						while (true)
						{
							if (CheckSymbol("ADD") || CheckSymbol("ALTER") || CheckSymbol("DROP"))
							{
								LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
								LDeclareToken.AddArgument(LSelectToken);
								if (SkipSymbol("ADD"))
									LSelectToken.TokenOperator = TEDBTokenOperator.toADD;
								else if (SkipSymbol("ALTER"))
									LSelectToken.TokenOperator = TEDBTokenOperator.toALTER;
								else if (SkipSymbol("DROP"))
									LSelectToken.TokenOperator = TEDBTokenOperator.toDROP;
								// Constraint items: ADD, or ALTER followed by AS, parse a full
								// constraint with poColumnsRequired plus an optional description.
								// Plain ALTER CONSTRAINT only sets a description: the name token
								// gets operator toSETDESC, five nulls and then the value. DROP
								// needs just CONSTRAINT and the name.
								if (CheckSymbol("CONSTRAINT") || CheckSymbol("PRIMARY") || CheckSymbol("UNIQUE") ||
									CheckSymbol("FOREIGN") || CheckSymbol("CHECK"))
								{
									if (LSelectToken.TokenOperator == TEDBTokenOperator.toADD ||
										((LSelectToken.TokenOperator == TEDBTokenOperator.toALTER) && SkipSymbol("AS")))
									{
										LConstToken = ParseConstraint(ParseOptions | TEDBParseOptions.poColumnsRequired);
										LSelectToken.AddArgument(LConstToken);
										if (SkipSymbol("DESCRIPTION"))
											LConstToken.AddArgument(ParseValue(0));
										else
											LConstToken.AddArgument(null);
									}
									else if (LSelectToken.TokenOperator == TEDBTokenOperator.toALTER)
									{
										ErrorIfNotSkipSymbol("CONSTRAINT");
										LConstToken = ParseConstraintName();
										LSelectToken.AddArgument(LConstToken);
										ErrorIfNotSkipSymbol("DESCRIPTION");
										LConstToken.TokenOperator = TEDBTokenOperator.toSETDESC;
										LConstToken.AddArgument(null);
										LConstToken.AddArgument(null);
										LConstToken.AddArgument(null);
										LConstToken.AddArgument(null);
										LConstToken.AddArgument(null);
										LConstToken.AddArgument(ParseValue(0));
									}
									else if (LSelectToken.TokenOperator == TEDBTokenOperator.toDROP)
									{
										ErrorIfNotSkipSymbol("CONSTRAINT");
										LConstToken = ParseConstraintName();
										LSelectToken.AddArgument(LConstToken);
									}
								}
								else
								{
									// The COLUMN keyword is optional. Each recognised column form
									// here gives the column token eight arguments. Sub-forms put
									// their value in the slot the full definition uses: SET
									// default at 2, DESCRIPTION at 5, MOVE TO position at 6 (the
									// ADD ... AT slot), and RESTART WITH value at 7.
									SkipSymbol("COLUMN");
									LAssignToken = ParseColumnName();
									LSelectToken.AddArgument(LAssignToken);
									if (LSelectToken.TokenOperator == TEDBTokenOperator.toADD ||
										((LSelectToken.TokenOperator == TEDBTokenOperator.toALTER) && SkipSymbol("AS")))
									{
										LConstToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
										LAssignToken.AddArgument(LConstToken);
										ParseDataType(LConstToken, ParseOptions, false, true);
										LAssignToken.AddArgument(ParseColumnCompress());
										if (CheckSymbol("GENERATED"))
											LAssignToken.AddArgument(ParseColumnGenerate());
										else if (CheckSymbol("COMPUTED"))
											LAssignToken.AddArgument(ParseColumnCompute());
										else
											LAssignToken.AddArgument(ParseColumnDefault(true));
										LAssignToken.AddArgument(ParseColumnRequired());
										// This inline-constraint stop set adds AT, which
										// introduces the ADD position, and leaves out ')', since
										// ALTER TABLE items are not enclosed in parentheses.
										if (!CheckSymbol("DESCRIPTION") && !CheckSymbol("AT") && !CheckSymbol("VERSION") && !CheckSymbol("ENCRYPTED") &&
											!CheckSymbol("INDEX") && !CheckSymbol("BLOB") && !CheckSymbol("MAX") &&
											!CheckToken(',') && !CheckToken(LineTerm()) && !CheckToken('\0'))
										{
											LWhereToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
											LAssignToken.AddArgument(LWhereToken);
											while (!CheckSymbol("DESCRIPTION") && !CheckSymbol("AT") && !CheckSymbol("VERSION") && !CheckSymbol("ENCRYPTED") &&
												!CheckSymbol("INDEX") && !CheckSymbol("BLOB") && !CheckSymbol("MAX") &&
												!CheckToken(',') && !CheckToken(LineTerm()) && !CheckToken('\0'))
												LWhereToken.AddArgument(ParseConstraint((ParseOptions & ~TEDBParseOptions.poColumnsRequired) | TEDBParseOptions.poStrictQualifier));
										}
										else
											LAssignToken.AddArgument(null);
										if (SkipSymbol("DESCRIPTION"))
											LAssignToken.AddArgument(ParseValue(0));
										else
											LAssignToken.AddArgument(null);
										// AT with a position value is accepted only for ADD; for
										// ALTER ... AS, slot 6 is null. Slot 7 is null on this
										// path either way.
										if (LSelectToken.TokenOperator == TEDBTokenOperator.toADD)
										{
											if (SkipSymbol("AT"))
												LAssignToken.AddArgument(ParseValue(0));
											else
												LAssignToken.AddArgument(null);
										}
										else
											LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
									}
									else if (LSelectToken.TokenOperator == TEDBTokenOperator.toALTER)
									{
										// Without AS, ALTER COLUMN takes one sub-command. The two
										// leading nulls occupy the data-type and compression
										// slots, and the sub-command sets the column token's
										// TokenOperator.
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										if (SkipSymbol("MOVE"))
										{
											ErrorIfNotSkipSymbol("TO");
											LAssignToken.TokenOperator = TEDBTokenOperator.toMOVECOLUMN;
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(ParseValue(0));
											LAssignToken.AddArgument(null);
										}
										else if (SkipSymbol("SET"))
										{
											LAssignToken.TokenOperator = TEDBTokenOperator.toSETDEFAULT;
											LAssignToken.AddArgument(ParseColumnDefault(false));
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
										}
										else if (SkipSymbol("DROP"))
										{
											ErrorIfNotSkipSymbol("DEFAULT");
											LAssignToken.TokenOperator = TEDBTokenOperator.toDROPDEFAULT;
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
										}
										else if (SkipSymbol("DESCRIPTION"))
										{
											LAssignToken.TokenOperator = TEDBTokenOperator.toSETDESC;
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(ParseValue(0));
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
										}
										else if (SkipSymbol("RESTART"))
										{
											ErrorIfNotSkipSymbol("WITH");
											LAssignToken.TokenOperator = TEDBTokenOperator.toRESTARTIDENTITY;
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(null);
											LAssignToken.AddArgument(ParseValue(0));
										}
										else
											ExpectedExpression("SET, DROP, MOVE, DESCRIPTION, RESTART");
									}
									else if (LSelectToken.TokenOperator == TEDBTokenOperator.toDROP)
									{
										// DROP COLUMN gets eight nulls so its shape matches the
										// other column tokens built under ALTER TABLE.
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
										LAssignToken.AddArgument(null);
									}
								}
							}
							else if (LFound)
								ExpectedExpression("ADD, ALTER, DROP");
							// The loop ends at the first point where no comma follows; table
							// extensions are parsed after that.
							if (!SkipToken(','))
								break;
							LFound = true;
						}
						ParseTableExtensions(FExprToken);
					}
					else if (SkipSymbol("VIEW"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 16;
						ParseView(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("INDEX"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 3;
						ParseIndex(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("TRIGGER"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 14;
						ParseTrigger(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("FUNCTION"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 2;
						ParseFunction(FExprToken, ParseOptions);
					}
					else if (SkipSymbol("PROCEDURE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toALTER);
						FExprToken.TokenID = 6;
						ParseProcedure(FExprToken, ParseOptions);
					}
					else
						ExpectedExpression("DATABASE, USER, ROLE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, VIEW, INDEX, TRIGGER, FUNCTION, PROCEDURE");
				}
				else if (SkipSymbol("SET"))
				{
					// SET is accepted only as SET BACKUPS PATH TO followed by one value.
					ErrorIfNotSkipSymbol("BACKUPS");
					ErrorIfNotSkipSymbol("PATH");
					ErrorIfNotSkipSymbol("TO");
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toBACKUPSPATH);
					FExprToken.AddArgument(ParseValue(0));
				}
				else if (SkipSymbol("BACKUP"))
				{
					ErrorIfNotSkipSymbol("DATABASE");
					// Root layout: [0] database, [1] backup name, [2] location value after TO, [3]
					// table list or null, [4] description or null, [5] compression or null, [6] a
					// ttCONST token with constant "TRUE" when INCLUDE CATALOG is present, else
					// null. Each optional clause is tested once in this order, so the clauses must
					// be written in that order.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toBACKUPDB);
					FExprToken.AddArgument(ParseDatabaseName());
					ErrorIfNotSkipSymbol("AS");
					FExprToken.AddArgument(ParseBackupName());
					ErrorIfNotSkipSymbol("TO");
					FExprToken.AddArgument(ParseValue(0));
					if (SkipSymbol("TABLES"))
					{
						LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LDeclareToken);
						// Listed tables are parsed with no options, and each receives the Name of
						// the database token at slot 0 as ParseTableName's second argument.
						do LDeclareToken.AddArgument(ParseTableName((TEDBParseOptions)0, FExprToken.ArgumentTokens[0].Name));
						while (SkipToken(','));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DESCRIPTION"))
						FExprToken.AddArgument(ParseValue(0));
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("COMPRESSION"))
						FExprToken.AddArgument(ParseValue(0));
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("INCLUDE"))
					{
						ErrorIfNotSkipSymbol("CATALOG");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
						LConstToken.TokenConstant = "TRUE";
						FExprToken.AddArgument(LConstToken);
					}
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("RESTORE"))
				{
					ErrorIfNotSkipSymbol("DATABASE");
					// RESTORE takes the backup name after FROM and its location after IN, and
					// keeps only the table list and the INCLUDE CATALOG flag. Layout: [0]
					// database, [1] backup, [2] location, [3] tables or null, [4] catalog constant
					// or null.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRESTOREDB);
					FExprToken.AddArgument(ParseDatabaseName());
					ErrorIfNotSkipSymbol("FROM");
					FExprToken.AddArgument(ParseBackupName());
					ErrorIfNotSkipSymbol("IN");
					FExprToken.AddArgument(ParseValue(0));
					if (SkipSymbol("TABLES"))
					{
						LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LDeclareToken);
						do LDeclareToken.AddArgument(ParseTableName((TEDBParseOptions)0, FExprToken.ArgumentTokens[0].Name));
						while (SkipToken(','));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("INCLUDE"))
					{
						ErrorIfNotSkipSymbol("CATALOG");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
						LConstToken.TokenConstant = "TRUE";
						FExprToken.AddArgument(LConstToken);
					}
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("MIGRATE"))
				{
					ErrorIfNotSkipSymbol("DATABASE");
					// FROM is required after DATABASE. Layout: [0] migrator name; [1] a parameter
					// clause that is always present but stays empty without USING; [2] an empty
					// clause for WITH DATA. Both WITH NO DATA and a missing WITH clause give null
					// at [2].
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toMIGRATEDB);
					ErrorIfNotSkipSymbol("FROM");
					FExprToken.AddArgument(ParseMigratorName());
					LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					FExprToken.AddArgument(LDeclareToken);
					if (SkipSymbol("USING"))
					{
						LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						LDeclareToken.AddArgument(LSelectToken);
						// Each USING entry is a ttCLAUSE whose LeftToken is a parameter reference
						// and whose RightToken is the assigned value; entries are comma-separated.
						LSelectToken.LeftToken = ParseParamRef(0);
						ErrorIfNotSkipToken('=');
						LSelectToken.RightToken = ParseValue(0);
						while (SkipToken(','))
						{
							LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							LDeclareToken.AddArgument(LSelectToken);
							LSelectToken.LeftToken = ParseParamRef(0);
							ErrorIfNotSkipToken('=');
							LSelectToken.RightToken = ParseValue(0);
						}
					}
					if (SkipSymbol("WITH"))
					{
						if (SkipSymbol("NO"))
						{
							ErrorIfNotSkipSymbol("DATA");
							FExprToken.AddArgument(null);
						}
						else
						{
							ErrorIfNotSkipSymbol("DATA");
							LDeclareToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							FExprToken.AddArgument(LDeclareToken);
						}
					}
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("REPAIR"))
				{
					ErrorIfNotSkipSymbol("TABLE");
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREPAIRTABLE);
					// As in the other table-name statements, poColumnsOnly is stripped from the
					// options before the name is parsed.
					FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
				}
				else if (SkipSymbol("OPTIMIZE"))
				{
					ErrorIfNotSkipSymbol("TABLE");
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toOPTIMIZETABLE);
					FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					// OPTIMIZE TABLE adds the index name after USING at slot 1, or null.
					if (SkipSymbol("USING"))
						FExprToken.AddArgument(ParseIndexName());
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("IMPORT"))
				{
					ErrorIfNotSkipSymbol("TABLE");
					// Root layout has eleven arguments: [0] table, [1] source value, [2] column
					// list, [3] DELIMITER CHAR, [4] QUOTE CHAR, [5] DATE FORMAT, [6] TIME FORMAT,
					// [7] DECIMAL CHAR, [8] BOOLEAN literal pair, [9] USE HEADERS flag, [10] MAX
					// ROWS; each is null when absent. Each option is tested once in this order, so
					// an option written out of order is left for the end-of-input check.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toIMPORTTABLE);
					FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					ErrorIfNotSkipSymbol("FROM");
					FExprToken.AddArgument(ParseValue(0));
					if (SkipToken('('))
					{
						LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LSelectToken);
						do
						{
							LColumnToken = ParseColumnName();
							LSelectToken.AddArgument(LColumnToken);
						} while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DELIMITER"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("QUOTE"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DATE"))
					{
						ErrorIfNotSkipSymbol("FORMAT");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("TIME"))
					{
						ErrorIfNotSkipSymbol("FORMAT");
						// The TIME FORMAT value token itself gets two children: the AM and PM
						// literals when AM LITERAL ... PM LITERAL follows, otherwise two nulls. AM
						// requires the PM part as well.
						LConstToken = ParseValue(0);
						FExprToken.AddArgument(LConstToken);
						if (SkipSymbol("AM"))
						{
							ErrorIfNotSkipSymbol("LITERAL");
							LConstToken.AddArgument(ParseValue(0));
							ErrorIfNotSkipSymbol("PM");
							ErrorIfNotSkipSymbol("LITERAL");
							LConstToken.AddArgument(ParseValue(0));
						}
						else
						{
							LConstToken.AddArgument(null);
							LConstToken.AddArgument(null);
						}
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DECIMAL"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("BOOLEAN"))
					{
						ErrorIfNotSkipSymbol("TRUE");
						ErrorIfNotSkipSymbol("LITERAL");
						// BOOLEAN requires both literals, TRUE LITERAL value and then FALSE
						// LITERAL value, held in that order by one clause.
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						LConstToken.AddArgument(ParseValue(0));
						ErrorIfNotSkipSymbol("FALSE");
						ErrorIfNotSkipSymbol("LITERAL");
						LConstToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("USE"))
					{
						ErrorIfNotSkipSymbol("HEADERS");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("MAX"))
					{
						ErrorIfNotSkipSymbol("ROWS");
						// MAX ROWS is read with ParseUnary, while the other option values here use
						// ParseValue.
						FExprToken.AddArgument(ParseUnary(0));
					}
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("EXPORT"))
				{
					ErrorIfNotSkipSymbol("TABLE");
					// EXPORT builds the same eleven-slot layout as IMPORT, with TO instead of FROM
					// before the target value and INCLUDE HEADERS instead of USE HEADERS at slot
					// 9.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toEXPORTTABLE);
					FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
					ErrorIfNotSkipSymbol("TO");
					FExprToken.AddArgument(ParseValue(0));
					if (SkipToken('('))
					{
						LSelectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LSelectToken);
						do
						{
							LColumnToken = ParseColumnName();
							LSelectToken.AddArgument(LColumnToken);
						} while (SkipToken(','));
						ErrorIfNotSkipToken(')');
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DELIMITER"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("QUOTE"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DATE"))
					{
						ErrorIfNotSkipSymbol("FORMAT");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("TIME"))
					{
						ErrorIfNotSkipSymbol("FORMAT");
						LConstToken = ParseValue(0);
						FExprToken.AddArgument(LConstToken);
						if (SkipSymbol("AM"))
						{
							ErrorIfNotSkipSymbol("LITERAL");
							LConstToken.AddArgument(ParseValue(0));
							ErrorIfNotSkipSymbol("PM");
							ErrorIfNotSkipSymbol("LITERAL");
							LConstToken.AddArgument(ParseValue(0));
						}
						else
						{
							LConstToken.AddArgument(null);
							LConstToken.AddArgument(null);
						}
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("DECIMAL"))
					{
						ErrorIfNotSkipSymbol("CHAR");
						FExprToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("BOOLEAN"))
					{
						ErrorIfNotSkipSymbol("TRUE");
						ErrorIfNotSkipSymbol("LITERAL");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						LConstToken.AddArgument(ParseValue(0));
						ErrorIfNotSkipSymbol("FALSE");
						ErrorIfNotSkipSymbol("LITERAL");
						LConstToken.AddArgument(ParseValue(0));
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("INCLUDE"))
					{
						ErrorIfNotSkipSymbol("HEADERS");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
					}
					else
						FExprToken.AddArgument(null);
					if (SkipSymbol("MAX"))
					{
						ErrorIfNotSkipSymbol("ROWS");
						FExprToken.AddArgument(ParseUnary(0));
					}
					else
						FExprToken.AddArgument(null);
				}
				else if (SkipSymbol("DISCONNECT"))
				{
					ErrorIfNotSkipSymbol("SERVER");
					ErrorIfNotSkipSymbol("SESSION");
					// DISCONNECT and REMOVE both require SERVER SESSION and take one value; only
					// their TokenOperator differs.
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISCONNECTSESSION);
					FExprToken.AddArgument(ParseValue(0));
				}
				else if (SkipSymbol("REMOVE"))
				{
					ErrorIfNotSkipSymbol("SERVER");
					ErrorIfNotSkipSymbol("SESSION");
					FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREMOVESESSION);
					FExprToken.AddArgument(ParseValue(0));
				}
				else if (SkipSymbol("GRANT"))
				{
					// A privilege keyword (or ALL) selects the privileges form; anything else is
					// read as a list of role names granted to users. Privileges layout: [0]
					// privilege clause, [1] the object token parsed after ON, [2] a clause of
					// authorization names after TO.
					if (CheckSymbol("ALL") || CheckSymbol("SELECT")  || CheckSymbol("INSERT")  || CheckSymbol("UPDATE") ||
						CheckSymbol("DELETE") || CheckSymbol("CREATE") || CheckSymbol("ALTER")  || CheckSymbol("DROP") ||
						CheckSymbol("MAINTAIN") || CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toGRANTPRIVILEGES);
						LTableToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LTableToken);
						if (SkipSymbol("ALL"))
						{
							ErrorIfNotSkipSymbol("PRIVILEGES");
							// ALL PRIVILEGES becomes a single ttPRIVILEGE token named "ALL"
							// instead of a list of privilege names.
							LTableToken.AddArgument(GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE));
							LTableToken.ArgumentTokens[0].Name = "ALL";
						}
						else
						{
							do LTableToken.AddArgument(ParsePrivilegeName());
							while (SkipToken(','));
						}
						ErrorIfNotSkipSymbol("ON");
						// The object keyword after ON chooses which name parser runs, and no other
						// marker of the object kind is added to the root here. Table names have
						// poColumnsOnly cleared.
						if (SkipSymbol("DATABASE"))
							FExprToken.AddArgument(ParseDatabaseName());
						else if (SkipSymbol("TABLE"))
							FExprToken.AddArgument(ParseTableName((TEDBParseOptions)((int)ParseOptions & ~(int)TEDBParseOptions.poColumnsOnly), ""));
						else if (SkipSymbol("VIEW"))
							FExprToken.AddArgument(ParseViewName());
						else if (SkipSymbol("PROCEDURE"))
							FExprToken.AddArgument(ParseProcedureName());
						else if (SkipSymbol("FUNCTION"))
							FExprToken.AddArgument(ParseFunctionName());
						else
							ExpectedExpression("DATABASE, TABLE, VIEW, PROCEDURE, FUNCTION");
						ErrorIfNotSkipSymbol("TO");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						do LConstToken.AddArgument(ParseAuthorizationName());
						while (SkipToken(','));
					}
					else
					{
						// Roles layout: [0] a clause of role names, [1] a clause of user names
						// after TO. Both lists are comma-separated and need at least one name;
						// recipients here are parsed with ParseUserName instead of
						// ParseAuthorizationName.
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toGRANTROLES);
						LTableToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LTableToken);
						do LTableToken.AddArgument(ParseRoleName());
						while (SkipToken(','));
						ErrorIfNotSkipSymbol("TO");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						do LConstToken.AddArgument(ParseUserName());
						while (SkipToken(','));
					}
				}
				else if (SkipSymbol("REVOKE"))
				{
					if (CheckSymbol("ALL") || CheckSymbol("SELECT")  || CheckSymbol("INSERT")  || CheckSymbol("UPDATE") ||
						CheckSymbol("DELETE") || CheckSymbol("CREATE") || CheckSymbol("ALTER")  || CheckSymbol("DROP") ||
						CheckSymbol("MAINTAIN") || CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
					{
						// REVOKE builds the same two layouts as GRANT, with FROM in place of TO
						// and toREVOKEPRIVILEGES or toREVOKEROLES as the operator.
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREVOKEPRIVILEGES);
						LTableToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LTableToken);
						if (SkipSymbol("ALL"))
						{
							ErrorIfNotSkipSymbol("PRIVILEGES");
							LTableToken.AddArgument(GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE));
							LTableToken.ArgumentTokens[0].Name = "ALL";
						}
						else
						{
							do LTableToken.AddArgument(ParsePrivilegeName());
							while (SkipToken(','));
						}
						ErrorIfNotSkipSymbol("ON");
						if (SkipSymbol("DATABASE"))
							FExprToken.AddArgument(ParseDatabaseName());
						else if (SkipSymbol("TABLE"))
							FExprToken.AddArgument(ParseTableName(ParseOptions, ""));
						else if (SkipSymbol("VIEW"))
							FExprToken.AddArgument(ParseViewName());
						else if (SkipSymbol("PROCEDURE"))
							FExprToken.AddArgument(ParseProcedureName());
						else if (SkipSymbol("FUNCTION"))
							FExprToken.AddArgument(ParseFunctionName());
						else
							ExpectedExpression("DATABASE, TABLE, VIEW, PROCEDURE, FUNCTION");
						ErrorIfNotSkipSymbol("FROM");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						do LConstToken.AddArgument(ParseAuthorizationName());
						while (SkipToken(','));
					}
					else
					{
						FExprToken = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREVOKEROLES);
						LTableToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LTableToken);
						do LTableToken.AddArgument(ParseRoleName());
						while (SkipToken(','));
						ErrorIfNotSkipSymbol("FROM");
						LConstToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						FExprToken.AddArgument(LConstToken);
						do LConstToken.AddArgument(ParseUserName());
						while (SkipToken(','));
					}
				}
				else
					ExpectedExpression("INSERT, UPDATE, DELETE, CREATE, ALTER, DROP, GRANT, REVOKE, BACKUP, RESTORE, REPAIR, OPTIMIZE, IMPORT, EXPORT, DISCONNECT, REMOVE");
				// A line terminator after the statement is mandatory when poRequireLineTerm is set
				// and optional otherwise. With the flag clear, a statement parses the same with or
				// without the trailing terminator.
				if ((ParseOptions & TEDBParseOptions.poRequireLineTerm) != 0)
					ErrorIfNotSkipToken(LineTerm());
				else
					SkipToken(LineTerm());
				// If FTokenPos is still within FExpr.ExpressionLength, text remains after the
				// statement and is reported as a missing end of expression, as with a second
				// statement written after the first without a separate call.
				if (FTokenPos <= FExpr.ExpressionLength)
					ExpectedExpression("end of expression");
			}
			catch (Exception E)
			{
				// The caught exception is stored in unit_System.ahy, unwrapped from
				// RuntimeWrappedException when a non-Exception object was thrown. The partial tree
				// rooted at FExprToken is then released through FreeTokens. The bare throw
				// rethrows the original exception with its stack trace, so the caller never
				// receives a partly built tree.
				unit_System.ahy = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				unit_edbexpr.FreeTokens(ref FExprToken);
				throw;
			}

			return FExprToken;
		}

	}
}
