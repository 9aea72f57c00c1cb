/*
 * Turns access-control, publishing, update-file, file-copy and procedural-control statements into
 * expression-token trees for the parser's current token stream. Each method starts at a leading
 * keyword, moves through the remaining keywords with NextToken, SkipSymbol and the ErrorIfNot
 * helpers, and appends child tokens to a root statement or control token in a fixed order.
 * Optional parts that are absent usually get a null argument, so later parts keep the same index.
 * Once the root token exists, any exception frees the partly built tree through
 * edbexpr.FreeTokens, stores the unwrapped exception in Borland.Delphi.Units.System.aps, and
 * rethrows.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi.Units;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBExprParser
	{
		/// <summary>
		/// Parses GRANT into one of two shapes. If a privilege keyword follows GRANT, the result is
		/// toGRANTPRIVILEGES with arguments [privilege list, object name, grantee list]. Any other
		/// token is read as the start of a role list, and the result is toGRANTROLES with arguments
		/// [role list, user list].
		/// </summary>
		internal TEDBExprToken ParseGRANT(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			// CheckSymbol only tests the current token and does not consume it. ALL is consumed
			// below by SkipSymbol, and the other privilege names are consumed by
			// ParsePrivilegeName.
			if (CheckSymbol("ALL") || CheckSymbol("SELECT") || CheckSymbol("INSERT") || CheckSymbol("UPDATE") || CheckSymbol("DELETE") || CheckSymbol("CREATE") || CheckSymbol("ALTER") || CheckSymbol("DROP") || CheckSymbol("MAINTAIN") || CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
			{
				Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toGRANTPRIVILEGES);
				try
				{
					TEDBExprToken tempToken1 = Result;
					// Argument 0 is an empty clause that collects the privileges, so the code
					// below can reach it as Result.ArgumentTokens[0].
					tempToken1.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					if (SkipSymbol("ALL"))
					{
						ErrorIfNotSkipSymbol("PRIVILEGES");
						// ALL PRIVILEGES is stored as a single ttPRIVILEGE child named "ALL" in
						// place of a list. It is the clause's first child, so it sits at
						// ArgumentTokens[0].ArgumentTokens[0].
						Result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE));
						Result.ArgumentTokens[0].ArgumentTokens[0].Name = "ALL";
					}
					else
					{
						// Reads one privilege and then repeats while a comma follows. For example,
						// SELECT, INSERT, UPDATE adds three children to clause 0.
						do
						{
							Result.ArgumentTokens[0].AddArgument(ParsePrivilegeName());
						} while (!(!SkipToken(',')));
					}
					ErrorIfNotSkipSymbol("ON");
					if (SkipSymbol("DATABASE"))
					{
						Result.AddArgument(ParseDatabaseName());
					}
					else
					{
						if (SkipSymbol("STORE"))
						{
							Result.AddArgument(ParseStoreName());
						}
						else
						{
							if (SkipSymbol("TABLE"))
							{
								// Removes poAllowTableQualifier from the caller's options and
								// passes an empty string as the second argument to ParseTableName.
								Result.AddArgument(ParseTableName(ParseOptions & ~TEDBParseOptions.poAllowTableQualifier, ""));
							}
							else
							{
								if (SkipSymbol("VIEW"))
								{
									Result.AddArgument(ParseViewName());
								}
								else
								{
									if (SkipSymbol("PROCEDURE"))
									{
										Result.AddArgument(ParseProcedureName());
									}
									else
									{
										if (SkipSymbol("FUNCTION"))
										{
											Result.AddArgument(ParseFunctionName());
										}
										else
										{
											// Reached when ON is followed by none of the six
											// object keywords. The message lists the keywords that
											// are accepted.
											ExpectedExpression("DATABASE, STORE, TABLE, VIEW, PROCEDURE, FUNCTION");
										}
									}
								}
							}
						}
					}
					ErrorIfNotSkipSymbol("TO");
					// Argument 2 is a clause that holds the comma-separated authorization names
					// after TO.
					TEDBExprToken tempToken2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken2);
					TEDBExprToken token = tempToken2;
					do
					{
						token.AddArgument(ParseAuthorizationName());
					} while (!(!SkipToken(',')));
				}
				catch (Exception E)
				{
					// Exceptions thrown as non-Exception objects reach C# wrapped in
					// RuntimeWrappedException, so the inner object is taken out before it is
					// stored in aps.
					object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject1;
					// Frees the whole partial tree through the ref parameter, so the caller never
					// receives a half-built token.
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				// Role form: argument 0 collects role names and argument 1 collects user names
				// after TO. Both are comma-separated lists with at least one entry each.
				Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toGRANTROLES);
				try
				{
					TEDBExprToken tempToken3 = Result;
					tempToken3.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					do
					{
						Result.ArgumentTokens[0].AddArgument(ParseRoleName());
					} while (!(!SkipToken(',')));
					ErrorIfNotSkipSymbol("TO");
					TEDBExprToken tempToken4 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken4);
					TEDBExprToken token = tempToken4;
					do
					{
						token.AddArgument(ParseUserName());
					} while (!(!SkipToken(',')));
				}
				catch (Exception E)
				{
					object tempObject2 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject2;
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Parses RESET SERVER SESSION STATISTICS or RESET JOB. Both produce a toRESET statement
		/// with one argument, and its TokenID tells the two forms apart.
		/// </summary>
		internal TEDBExprToken ParseRESET(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			if (SkipSymbol("SERVER"))
			{
				// These keyword checks run before Result is created, so a failure here leaves
				// nothing to free.
				ErrorIfNotSkipSymbol("SESSION");
				ErrorIfNotSkipSymbol("STATISTICS");
				Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRESET);
				try
				{
					// TokenID 17 marks the server-session-statistics form, and 4 marks the job
					// form set below. The single argument is the value parsed with no parse
					// options.
					Result.TokenID = 17;
					TEDBParseOptions tempVar1 = 0;
					Result.AddArgument(ParseValue(tempVar1));
				}
				catch (Exception E)
				{
					object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject1;
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				if (SkipSymbol("JOB"))
				{
					Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRESET);
					try
					{
						Result.TokenID = 4;
						Result.AddArgument(ParseJobName());
					}
					catch (Exception E)
					{
						object tempObject2 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
						Borland.Delphi.Units.System.aps = tempObject2;
						edbexpr.FreeTokens(ref Result);
						throw;
					}
				}
				else
				{
					// No branch creates a token here, so Result is still null at this point.
					ExpectedExpression("SERVER SESSION STATISTICS, JOB");
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Mirrors ParseGRANT with FROM in place of TO. Privilege revokes become toREVOKEPRIVILEGES
		/// [privileges, object, authorization names], and role revokes become toREVOKEROLES [roles,
		/// users].
		/// </summary>
		internal TEDBExprToken ParseREVOKE(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			if (CheckSymbol("ALL") || CheckSymbol("SELECT") || CheckSymbol("INSERT") || CheckSymbol("UPDATE") || CheckSymbol("DELETE") || CheckSymbol("CREATE") || CheckSymbol("ALTER") || CheckSymbol("DROP") || CheckSymbol("MAINTAIN") || CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
			{
				Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREVOKEPRIVILEGES);
				try
				{
					TEDBExprToken tempToken1 = Result;
					tempToken1.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					// ALL must be followed by PRIVILEGES and is stored as one privilege token
					// named "ALL" under clause 0.
					if (SkipSymbol("ALL"))
					{
						ErrorIfNotSkipSymbol("PRIVILEGES");
						Result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE));
						Result.ArgumentTokens[0].ArgumentTokens[0].Name = "ALL";
					}
					else
					{
						do
						{
							Result.ArgumentTokens[0].AddArgument(ParsePrivilegeName());
						} while (!(!SkipToken(',')));
					}
					ErrorIfNotSkipSymbol("ON");
					if (SkipSymbol("DATABASE"))
					{
						Result.AddArgument(ParseDatabaseName());
					}
					else
					{
						if (SkipSymbol("STORE"))
						{
							Result.AddArgument(ParseStoreName());
						}
						else
						{
							if (SkipSymbol("TABLE"))
							{
								// Clears poAllowTableQualifier for the table name, the same way
								// GRANT does.
								Result.AddArgument(ParseTableName(ParseOptions & ~TEDBParseOptions.poAllowTableQualifier, ""));
							}
							else
							{
								if (SkipSymbol("VIEW"))
								{
									Result.AddArgument(ParseViewName());
								}
								else
								{
									if (SkipSymbol("PROCEDURE"))
									{
										Result.AddArgument(ParseProcedureName());
									}
									else
									{
										if (SkipSymbol("FUNCTION"))
										{
											Result.AddArgument(ParseFunctionName());
										}
										else
										{
											ExpectedExpression("DATABASE, STORE, TABLE, VIEW, PROCEDURE, FUNCTION");
										}
									}
								}
							}
						}
					}
					// Only FROM introduces the target names in REVOKE, and TO is rejected here.
					ErrorIfNotSkipSymbol("FROM");
					TEDBExprToken tempToken2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken2);
					TEDBExprToken token = tempToken2;
					do
					{
						token.AddArgument(ParseAuthorizationName());
					} while (!(!SkipToken(',')));
				}
				catch (Exception E)
				{
					object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject1;
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				// The role form is chosen for any token that is not a privilege keyword.
				// ParseRoleName then does the validation of that token.
				Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREVOKEROLES);
				try
				{
					TEDBExprToken tempToken3 = Result;
					tempToken3.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
					do
					{
						Result.ArgumentTokens[0].AddArgument(ParseRoleName());
					} while (!(!SkipToken(',')));
					ErrorIfNotSkipSymbol("FROM");
					TEDBExprToken tempToken4 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken4);
					TEDBExprToken token = tempToken4;
					do
					{
						token.AddArgument(ParseUserName());
					} while (!(!SkipToken(',')));
				}
				catch (Exception E)
				{
					object tempObject2 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject2;
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Builds toPUBLISH with three fixed slots: [database name, TABLES clause or null, BY
		/// clause or null].
		/// </summary>
		internal TEDBExprToken ParsePUBLISH(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toPUBLISH);
			try
			{
				// DATABASE is checked inside the try because Result already exists, so a missing
				// keyword frees the new token.
				ErrorIfNotSkipSymbol("DATABASE");
				Result.AddArgument(ParseDatabaseName());
				if (SkipSymbol("TABLES"))
				{
					TEDBExprToken tempToken1 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken1);
					TEDBExprToken token = tempToken1;
					do
					{
						// Argument 0 is the database just parsed, and its Name is passed to
						// ParseTableName for each listed table. For example, TABLES a, b adds two
						// table tokens.
						token.AddArgument(ParseTableName(0, Result.ArgumentTokens[0].Name));
					} while (!(!SkipToken(',')));
				}
				else
				{
					Result.AddArgument(null);
				}
				if (SkipSymbol("BY"))
				{
					TEDBExprToken tempToken2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken2);
					TEDBExprToken token = tempToken2;
					// The BY clause records the publish granularity in TokenID: 0 for COLUMN and 1
					// for ROW.
					if (SkipSymbol("COLUMN"))
					{
						token.TokenID = 0;
					}
					else
					{
						if (SkipSymbol("ROW"))
						{
							token.TokenID = 1;
						}
						else
						{
							ExpectedExpression("COLUMN, ROW");
						}
					}
				}
				else
				{
					// A null placeholder keeps slot 2 present whether or not BY appears, so the
					// argument count stays at three.
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Same as PUBLISH without the BY clause. The result is toUNPUBLISH [database name, TABLES
		/// clause or null].
		/// </summary>
		internal TEDBExprToken ParseUNPUBLISH(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toUNPUBLISH);
			try
			{
				ErrorIfNotSkipSymbol("DATABASE");
				Result.AddArgument(ParseDatabaseName());
				if (SkipSymbol("TABLES"))
				{
					TEDBExprToken tempToken1 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken1);
					TEDBExprToken token = tempToken1;
					do
					{
						token.AddArgument(ParseTableName(0, Result.ArgumentTokens[0].Name));
					} while (!(!SkipToken(',')));
				}
				else
				{
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Builds toSAVEDBUPDATES with seven slots: database, updates name, store, tables or null,
		/// description or null, compression or null, and an IF NOT EMPTY marker or null.
		/// </summary>
		internal TEDBExprToken ParseSAVEDBUPDATES(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			// After NextToken leaves the leading keyword, UPDATES must follow. This check comes
			// before the root token exists.
			ErrorIfNotSkipSymbol("UPDATES");
			Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toSAVEDBUPDATES);
			try
			{
				ErrorIfNotSkipSymbol("FOR");
				ErrorIfNotSkipSymbol("DATABASE");
				Result.AddArgument(ParseDatabaseName());
				ErrorIfNotSkipSymbol("AS");
				Result.AddArgument(ParseUpdatesName());
				ErrorIfNotSkipSymbol("TO");
				ErrorIfNotSkipSymbol("STORE");
				Result.AddArgument(ParseStoreName());
				if (SkipSymbol("TABLES"))
				{
					TEDBExprToken tempToken1 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken1);
					TEDBExprToken token = tempToken1;
					do
					{
						// Table names use the database name from argument 0, the same way PUBLISH
						// does.
						token.AddArgument(ParseTableName(0, Result.ArgumentTokens[0].Name));
					} while (!(!SkipToken(',')));
				}
				else
				{
					Result.AddArgument(null);
				}
				if (SkipSymbol("DESCRIPTION"))
				{
					// DESCRIPTION and COMPRESSION values are each parsed with empty options.
					TEDBParseOptions tempVar2 = 0;
					Result.AddArgument(ParseValue(tempVar2));
				}
				else
				{
					Result.AddArgument(null);
				}
				if (SkipSymbol("COMPRESSION"))
				{
					TEDBParseOptions tempVar3 = 0;
					Result.AddArgument(ParseValue(tempVar3));
				}
				else
				{
					Result.AddArgument(null);
				}
				if (SkipSymbol("IF"))
				{
					ErrorIfNotSkipSymbol("NOT");
					ErrorIfNotSkipSymbol("EMPTY");
					// IF NOT EMPTY carries no data. The presence of an empty clause, as opposed to
					// null, in slot 6 is the flag.
					Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				}
				else
				{
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Builds toLOADDBUPDATES with six slots: database, updates name, store, tables or null, an
		/// IGNORE MISSING UPDATES marker or null, and a DISABLE TRIGGERS marker or null.
		/// </summary>
		internal TEDBExprToken ParseLOADDBUPDATES(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			ErrorIfNotSkipSymbol("UPDATES");
			Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toLOADDBUPDATES);
			try
			{
				ErrorIfNotSkipSymbol("FOR");
				ErrorIfNotSkipSymbol("DATABASE");
				Result.AddArgument(ParseDatabaseName());
				// The keywords differ from the save form: FROM names the updates and IN STORE
				// names the store.
				ErrorIfNotSkipSymbol("FROM");
				Result.AddArgument(ParseUpdatesName());
				ErrorIfNotSkipSymbol("IN");
				ErrorIfNotSkipSymbol("STORE");
				Result.AddArgument(ParseStoreName());
				if (SkipSymbol("TABLES"))
				{
					TEDBExprToken tempToken1 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
					Result.AddArgument(tempToken1);
					TEDBExprToken token = tempToken1;
					do
					{
						token.AddArgument(ParseTableName(0, Result.ArgumentTokens[0].Name));
					} while (!(!SkipToken(',')));
				}
				else
				{
					Result.AddArgument(null);
				}
				// The optional clauses are checked in a fixed order. IGNORE MISSING UPDATES has to
				// come before DISABLE TRIGGERS for both to be recognized.
				if (SkipSymbol("IGNORE"))
				{
					ErrorIfNotSkipSymbol("MISSING");
					ErrorIfNotSkipSymbol("UPDATES");
					// An empty clause token acts as a boolean flag, and null means the option was
					// not given.
					Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				}
				else
				{
					Result.AddArgument(null);
				}
				if (SkipSymbol("DISABLE"))
				{
					ErrorIfNotSkipSymbol("TRIGGERS");
					Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
				}
				else
				{
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Builds toCOPYFILE with four slots: [source file, source store, target file, target store
		/// or null].
		/// </summary>
		internal TEDBExprToken ParseCOPYFILE(TEDBParseOptions ParseOptions)
		{
			TEDBExprToken Result = null;
			NextToken();
			ErrorIfNotSkipSymbol("FILE");
			Result = GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCOPYFILE);
			try
			{
				Result.AddArgument(ParseFileName());
				ErrorIfNotSkipSymbol("IN");
				ErrorIfNotSkipSymbol("STORE");
				Result.AddArgument(ParseStoreName());
				ErrorIfNotSkipSymbol("TO");
				Result.AddArgument(ParseFileName());
				// The target store is optional. When IN is missing, slot 3 is null.
				if (SkipSymbol("IN"))
				{
					ErrorIfNotSkipSymbol("STORE");
					Result.AddArgument(ParseStoreName());
				}
				else
				{
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Parses DECLARE in three forms. A cursor gives one ttCURSOR variable holding a return
		/// marker and a statement name. STATEMENT gives a list of variables retyped as ttSTATEMENT.
		/// Otherwise a typed variable list is followed by a data type, an array size or null, and a
		/// default or null as further Result arguments.
		/// </summary>
		internal TEDBExprToken ParseDECLARE(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			// Declarations are rejected unless the caller set poAllowDeclarations. The check runs
			// before any token is allocated.
			if ((ParseOptions & TEDBParseOptions.poAllowDeclarations) == 0)
			{
				InvalidExpr("declarations not allowed");
			}
			Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toDECLARE);
			try
			{
				NextToken();
				TEDBExprToken tempToken1 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				Result.AddArgument(tempToken1);
				TEDBExprToken token = tempToken1;
				// token2 keeps the first variable so the cursor branch can change its type and add
				// children to it.
				TEDBExprToken tempToken2 = ParseVariableName();
				token.AddArgument(tempToken2);
				TEDBExprToken token2 = tempToken2;
				// Uses CheckSymbol so the sensitivity keyword, or CURSOR itself, stays in place
				// for the SkipSymbol chain below.
				if (CheckSymbol("CURSOR") || CheckSymbol("SENSITIVE") || CheckSymbol("INSENSITIVE") || CheckSymbol("ASENSITIVE"))
				{
					token2.TokenType = TEDBTokenType.ttCURSOR;
					if (SkipSymbol("SENSITIVE"))
					{
						token2.TokenID = 1;
					}
					else
					{
						if (SkipSymbol("INSENSITIVE"))
						{
							token2.TokenID = 2;
						}
						else
						{
							if (SkipSymbol("ASENSITIVE"))
							{
								token2.TokenID = 0;
							}
							else
							{
								// A bare CURSOR, with no sensitivity keyword, gets TokenID 1, the
								// same value as SENSITIVE. INSENSITIVE gives 2 and ASENSITIVE
								// gives 0.
								token2.TokenID = 1;
							}
						}
					}
					ErrorIfNotSkipSymbol("CURSOR");
					// WITH RETURN needs poAllowCursorReturn. The option is tested before WITH is
					// consumed, and the marker added is an empty ttSTATEMENT token.
					if (CheckSymbol("WITH"))
					{
						if ((ParseOptions & TEDBParseOptions.poAllowCursorReturn) == 0)
						{
							InvalidExpr("result cursor declarations not allowed");
						}
						NextToken();
						ErrorIfNotSkipSymbol("RETURN");
						TEDBExprToken tempToken3 = GetNewExprToken(TEDBTokenType.ttSTATEMENT, TEDBTokenOperator.toNONE);
						token2.AddArgument(tempToken3);
					}
					else
					{
						if (SkipSymbol("WITHOUT"))
						{
							ErrorIfNotSkipSymbol("RETURN");
							// WITHOUT RETURN and no return clause both add null, so the statement
							// name below is always argument 1 of the cursor token.
							token2.AddArgument(null);
						}
						else
						{
							token2.AddArgument(null);
						}
					}
					ErrorIfNotSkipSymbol("FOR");
					token2.AddArgument(ParseStatementName());
				}
				else
				{
					// The comma list applies only to non-cursor declarations, so a cursor
					// declaration always names exactly one variable.
					while (SkipToken(','))
					{
						token.AddArgument(ParseVariableName());
					}
					if (SkipSymbol("STATEMENT"))
					{
						int tempVar1 = 0;
						int tempVar2 = token.NumArguments - 1;
						int I = tempVar1;
						if (I <= tempVar2)
						{
							tempVar2++;
							do
							{
								token.ArgumentTokens[I].TokenType = TEDBTokenType.ttSTATEMENT;
								I++;
							} while (I != tempVar2);
						}
					}
					else
					{
						// The data type becomes Result argument 1, right after the variable
						// clause. ParseDataType fills in this token directly.
						TEDBExprToken tempToken4 = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
						Result.AddArgument(tempToken4);
						TEDBExprToken DataType = tempToken4;
						ParseDataType(DataType, ParseOptions, false, false);
						if (SkipSymbol("ARRAY"))
						{
							int tempVar1 = 0;
							int tempVar2 = token.NumArguments - 1;
							int I = tempVar1;
							if (I <= tempVar2)
							{
								tempVar2++;
								do
								{
									// ARRAY retypes every declared variable as ttARRAY after the
									// element type has been parsed. The size expression between
									// the brackets then becomes argument 2.
									token.ArgumentTokens[I].TokenType = TEDBTokenType.ttARRAY;
									I++;
								} while (I != tempVar2);
							}
							ErrorIfNotSkipToken('[');
							TEDBParseOptions tempVar4 = 0;
							Result.AddArgument(ParseValue(tempVar4));
							ErrorIfNotSkipToken(']');
						}
						else
						{
							Result.AddArgument(null);
						}
						if (SkipSymbol("DEFAULT"))
						{
							// The default value is parsed as a full OR-level expression with the
							// caller's options and stored as argument 3, or null when absent.
							Result.AddArgument(ParseOr(ParseOptions));
						}
						else
						{
							Result.AddArgument(null);
						}
					}
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// Produces toRAISE with two slots. RAISE ERROR CODE x MESSAGE y fills them with the code
		/// and message expressions, and a bare RAISE leaves both null.
		/// </summary>
		internal TEDBExprToken ParseRAISE(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			// A RAISE that is not followed by ERROR is allowed only when poAllowExceptionHandling
			// is set. The RAISE ERROR form is accepted under any options.
			if (!PeekSymbol("ERROR") && (~ParseOptions & TEDBParseOptions.poAllowExceptionHandling) != 0)
			{
				InvalidExpr("exception handling statements and functions not allowed");
			}
			Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toRAISE);
			try
			{
				NextToken();
				if (SkipSymbol("ERROR"))
				{
					ErrorIfNotSkipSymbol("CODE");
					// Code and message are parsed at the plus/minus level, so an expression such
					// as 1000 + n is accepted for the code.
					Result.AddArgument(ParsePlusMinus(ParseOptions));
					ErrorIfNotSkipSymbol("MESSAGE");
					Result.AddArgument(ParsePlusMinus(ParseOptions));
				}
				else
				{
					Result.AddArgument(null);
					Result.AddArgument(null);
				}
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// The first keyword after SET picks the form. LOG MESSAGE TO, PROGRESS TO and STATUS
		/// MESSAGE TO each take one binary-level expression. Anything else is read as a
		/// comma-separated list of target = value assignments, one clause per assignment.
		/// </summary>
		internal TEDBExprToken ParseSET(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			NextToken();
			if (SkipSymbol("LOG"))
			{
				ErrorIfNotSkipSymbol("MESSAGE");
				ErrorIfNotSkipSymbol("TO");
				Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSETLOGMSG);
				try
				{
					TEDBExprToken tempToken2 = Result;
					tempToken2.AddArgument(ParseBinary(ParseOptions));
				}
				catch (Exception E)
				{
					object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = tempObject1;
					edbexpr.FreeTokens(ref Result);
					throw;
				}
			}
			else
			{
				if (SkipSymbol("PROGRESS"))
				{
					ErrorIfNotSkipSymbol("TO");
					Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSETPROGRESS);
					try
					{
						TEDBExprToken tempToken4 = Result;
						tempToken4.AddArgument(ParseBinary(ParseOptions));
					}
					catch (Exception E)
					{
						object tempObject2 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
						Borland.Delphi.Units.System.aps = tempObject2;
						edbexpr.FreeTokens(ref Result);
						throw;
					}
				}
				else
				{
					if (SkipSymbol("STATUS"))
					{
						ErrorIfNotSkipSymbol("MESSAGE");
						ErrorIfNotSkipSymbol("TO");
						Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSETSTATUSMSG);
						try
						{
							TEDBExprToken tempToken6 = Result;
							tempToken6.AddArgument(ParseBinary(ParseOptions));
						}
						catch (Exception E)
						{
							object tempObject3 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
							Borland.Delphi.Units.System.aps = tempObject3;
							edbexpr.FreeTokens(ref Result);
							throw;
						}
					}
					else
					{
						// Plain SET does not consume a keyword here. The current token is already
						// the first assignment target.
						Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSET);
						try
						{
							TEDBExprToken tempToken8 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
							Result.AddArgument(tempToken8);
							TEDBExprToken token = tempToken8;
							// Assignment targets are parsed with only poAllowTableQualifier and
							// ignore the caller's options. Values use the caller's options.
							TEDBParseOptions tempVar9 = TEDBParseOptions.poAllowTableQualifier;
							token.LeftToken = ParseValue(tempVar9);
							ErrorIfNotSkipToken('=');
							token.RightToken = ParseOr(ParseOptions);
							// Each extra assignment gets its own clause. For example, SET a = 1, b
							// = 2 gives Result two clauses, with a/1 and b/2 as their left and
							// right tokens.
							while (SkipToken(','))
							{
								TEDBExprToken tempToken10 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
								Result.AddArgument(tempToken10);
								TEDBExprToken token1 = tempToken10;
								TEDBParseOptions tempVar11 = TEDBParseOptions.poAllowTableQualifier;
								token1.LeftToken = ParseValue(tempVar11);
								ErrorIfNotSkipToken('=');
								token1.RightToken = ParseOr(ParseOptions);
							}
						}
						catch (Exception E)
						{
							object tempObject4 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
							Borland.Delphi.Units.System.aps = tempObject4;
							edbexpr.FreeTokens(ref Result);
							throw;
						}
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Produces toLOGEVENT whose TokenID gives the severity: 0 for INFORMATION, 1 for WARNING
		/// and 2 for ERROR. The single argument is the message expression.
		/// </summary>
		internal TEDBExprToken ParseLOGEVENT(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toLOGEVENT);
			try
			{
				NextToken();
				if (SkipSymbol("INFORMATION"))
				{
					ErrorIfNotSkipSymbol("EVENT");
					Result.TokenID = 0;
				}
				else
				{
					if (SkipSymbol("WARNING"))
					{
						ErrorIfNotSkipSymbol("EVENT");
						Result.TokenID = 1;
					}
					else
					{
						// If none of the three severity keywords appears, TokenID stays as
						// GetNewExprToken set it, and parsing goes straight to the message.
						if (SkipSymbol("ERROR"))
						{
							ErrorIfNotSkipSymbol("EVENT");
							Result.TokenID = 2;
						}
					}
				}
				TEDBExprToken tempToken1 = Result;
				tempToken1.AddArgument(ParseBinary(ParseOptions));
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
		
		/// <summary>
		/// ABORT has no arguments. The method creates the control token and moves past the keyword.
		/// </summary>
		internal TEDBExprToken ParseABORT(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toABORT);
			NextToken();
			return Result;
		}
		
		/// <summary>
		/// Builds toIF with two parallel clauses. Argument 0 holds the conditions and argument 1
		/// holds the blocks, and entries at the same index belong together. For IF a THEN x ELSEIF
		/// b THEN y ELSE z END IF, the conditions are [a, b, null] and the blocks are [x, y, z].
		/// </summary>
		internal TEDBExprToken ParseIF(TEDBParseOptions ParseOptions, string LabelName = "")
		{
			TEDBExprToken Result = null;
			Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toIF);
			try
			{
				NextToken();
				TEDBExprToken tempToken1 = Result;
				tempToken1.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIFOPTION));
				TEDBExprToken tempToken2 = Result;
				tempToken2.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIFRESULT));
				do
				{
					// Each pass reads one condition, requires THEN, and reads the block. ELSEIF
					// starts another pass.
					Result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions));
					ErrorIfNotSkipSymbol("THEN");
					// ParseLabel runs before every block, and its result is passed to ParseBlock
					// for that block.
					string newLabel = ParseLabel();
					Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions, newLabel));
				} while (!(!SkipSymbol("ELSEIF")));
				if (SkipSymbol("ELSE"))
				{
					// The ELSE block is paired with a null condition, so both clauses stay the
					// same length.
					Result.ArgumentTokens[0].AddArgument(null);
					string newLabel = ParseLabel();
					Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions, newLabel));
				}
				// The statement must end with the two words END IF, which are consumed here.
				ErrorIfNotSkipSymbol("END");
				ErrorIfNotSkipSymbol("IF");
			}
			catch (Exception E)
			{
				object tempObject1 = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
				Borland.Delphi.Units.System.aps = tempObject1;
				edbexpr.FreeTokens(ref Result);
				throw;
			}
			return Result;
		}
	}
}
