/*
 * Turns the object-kind keyword after a CREATE or DROP verb into one dynamic-statement token for
 * the statement. Each method first moves past the verb, then tests keywords in a fixed order. On
 * the first match it allocates a token typed ttDYNSTATEMENT with operator toCREATE or toDROP, and
 * sets TokenID to a number for the object kind. The two methods use the same number for the same
 * kind. Arguments are then filled inline or by a Parse* helper for that kind. If anything throws
 * after allocation, the partly built token tree is freed with FreeTokens and the exception is
 * rethrown, so a caller gets either a finished token or an exception.
 */
namespace Evberel.TelriTia.Data.Engine
{

	using System;
	
	public partial class TEDBExprParser
	{
		
		/// <summary>
		/// Builds a CREATE token. TokenID by kind: DATABASE 1, FUNCTION 2, INDEX 3, JOB 4, STORE 5,
		/// MIGRATOR 6, PROCEDURE 7, ROLE 8, TABLE and TEMPORARY TABLE 9, TEXT FILTER 10, TEXT INDEX
		/// 11, TRIGGER 12, USER 13, VIEW 14, WORD GENERATOR 15, MODULE 16. ParseDROP uses the same
		/// numbers, so code that reads the result can branch on TokenID for either verb.
		/// </summary>
		internal TEDBExprToken ParseCREATE(TEDBParseOptions ParseOptions)
		{
			// Only the TABLE branch assigns this; it records whether the TEMPORARY form was used.
			bool isTemporary;
			TEDBExprToken token = null;
			// Steps past the leading verb so that the SkipSymbol tests below look at the
			// object-kind word.
			NextToken();
			if (SkipSymbol("DATABASE"))
			{
				token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
				try
				{
					// The helper receives the token already tagged and adds its own arguments to
					// it.
					token.TokenID = 1;
					ParseDatabase(token, ParseOptions);
				}
				catch (Exception)
				{
					// Frees the token and anything already attached to it before rethrowing. The
					// bare throw keeps the original exception and stack trace.
					Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
					throw;
				}
			}
			else
			{
				if (SkipSymbol("USER"))
				{
					token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
					try
					{
						token.TokenID = 13;
						ParseUser(token, ParseOptions);
					}
					catch (Exception)
					{
						Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
						throw;
					}
				}
				else
				{
					if (SkipSymbol("ROLE"))
					{
						token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
						try
						{
							token.TokenID = 8;
							ParseRole(token, ParseOptions);
						}
						catch (Exception)
						{
							Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
							throw;
						}
					}
					else
					{
						if (SkipSymbol("JOB"))
						{
							token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
							try
							{
								token.TokenID = 4;
								ParseJob(token, ParseOptions);
							}
							catch (Exception)
							{
								Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
								throw;
							}
						}
						else
						{
							if (SkipSymbol("MODULE"))
							{
								token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
								try
								{
									token.TokenID = 16;
									// MODULE arguments are positional: [0] module name, [1] PATH
									// value, [2] DESCRIPTION value or null. PATH is required;
									// DESCRIPTION is optional.
									token.AddArgument(ParseModuleName());
									ErrorIfNotSkipSymbol("PATH");
									token.AddArgument(ParseValue(0));
									if (SkipSymbol("DESCRIPTION"))
									{
										token.AddArgument(ParseValue(0));
									}
									else
									{
										// The null placeholder keeps the argument count at three,
										// so readers can index by position whether or not
										// DESCRIPTION was given.
										token.AddArgument(null);
									}
								}
								catch (Exception)
								{
									Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
									throw;
								}
							}
							else
							{
								if (SkipSymbol("WORD"))
								{
									token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
									try
									{
										token.TokenID = 15;
										// WORD must be followed by GENERATOR. The layout is [0]
										// generator name, [1] module name, [2] description or
										// null.
										ErrorIfNotSkipSymbol("GENERATOR");
										token.AddArgument(ParseWordGeneratorName());
										ErrorIfNotSkipSymbol("MODULE");
										token.AddArgument(ParseModuleName());
										if (SkipSymbol("DESCRIPTION"))
										{
											token.AddArgument(ParseValue(0));
										}
										else
										{
											token.AddArgument(null);
										}
									}
									catch (Exception)
									{
										Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
										throw;
									}
								}
								else
								{
									if (SkipSymbol("MIGRATOR"))
									{
										token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
										try
										{
											token.TokenID = 6;
											// MIGRATOR uses the same three-slot layout as WORD
											// GENERATOR: name, module, then description or null.
											token.AddArgument(ParseMigratorName());
											ErrorIfNotSkipSymbol("MODULE");
											token.AddArgument(ParseModuleName());
											if (SkipSymbol("DESCRIPTION"))
											{
												token.AddArgument(ParseValue(0));
											}
											else
											{
												token.AddArgument(null);
											}
										}
										catch (Exception)
										{
											Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
											throw;
										}
									}
									else
									{
										// CheckSymbol only tests the current word and does not
										// consume it. This lets the branch below tell TEMPORARY
										// TABLE from a plain TABLE before consuming either.
										if (CheckSymbol("TEMPORARY") || CheckSymbol("TABLE"))
										{
											if (SkipSymbol("TEMPORARY"))
											{
												// TEMPORARY is accepted only when TABLE follows it.
												// Because the token is allocated after this check, a
												// failure here leaves nothing to free.
												ErrorIfNotSkipSymbol("TABLE");
												token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
												token.TokenID = 9;
												isTemporary = true;
											}
											else
											{
												// The check above established that the current word
												// is TABLE, so it is consumed directly here.
												NextToken();
												token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
												token.TokenID = 9;
												isTemporary = false;
											}
											try
											{
												// The mask clears only bit 1024 of ParseOptions for
												// the table-name parse. For example, options 1030
												// become 6, while 6 stays 6. The full options still
												// go to ParseTableCreate below.
												token.AddArgument(ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~1024), ""));
												if (isTemporary)
												{
													// Argument 0 is the table-name token just added.
													// Setting its TokenID to 1 is how the temporary form
													// is carried in the result.
													token.ArgumentTokens[0].TokenID = 1;
												}
												ParseTableCreate(token, ParseOptions);
												// Any table extensions are parsed after the column
												// and constraint body, so they must follow it in the
												// statement text.
												ParseTableExtensions(token);
											}
											catch (Exception)
											{
												Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
												throw;
											}
										}
										else
										{
											if (SkipSymbol("VIEW"))
											{
												token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
												try
												{
													token.TokenID = 14;
													ParseView(token, ParseOptions);
												}
												catch (Exception)
												{
													Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
													throw;
												}
											}
											else
											{
												if (SkipSymbol("INDEX"))
												{
													token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
													try
													{
														token.TokenID = 3;
														ParseIndex(token, ParseOptions);
													}
													catch (Exception)
													{
														Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
														throw;
													}
												}
												else
												{
													// TEXT starts two different kinds. Once it is
													// consumed, only INDEX or FILTER may follow.
													if (SkipSymbol("TEXT"))
													{
														if (SkipSymbol("INDEX"))
														{
															token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
															try
															{
																token.TokenID = 11;
																ParseTextIndex(token, ParseOptions);
															}
															catch (Exception)
															{
																Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																throw;
															}
														}
														else
														{
															if (SkipSymbol("FILTER"))
															{
																token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
																try
																{
																	// Text filter layout: [0] filter name, [1] TYPE
																	// value, [2] module name, [3] description or null.
																	// TYPE and MODULE are required, in that order.
																	token.TokenID = 10;
																	token.AddArgument(ParseTextFilterName());
																	ErrorIfNotSkipSymbol("TYPE");
																	token.AddArgument(ParseValue(0));
																	ErrorIfNotSkipSymbol("MODULE");
																	token.AddArgument(ParseModuleName());
																	if (SkipSymbol("DESCRIPTION"))
																	{
																		token.AddArgument(ParseValue(0));
																	}
																	else
																	{
																		token.AddArgument(null);
																	}
																}
																catch (Exception)
																{
																	Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																	throw;
																}
															}
															else
															{
																// No token has been allocated on this path, so there
																// is nothing to free.
																ExpectedExpression("INDEX, FILTER");
															}
														}
													}
													else
													{
														if (SkipSymbol("TRIGGER"))
														{
															token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
															try
															{
																token.TokenID = 12;
																ParseTrigger(token, ParseOptions);
															}
															catch (Exception)
															{
																Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																throw;
															}
														}
														else
														{
															if (SkipSymbol("FUNCTION"))
															{
																token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
																try
																{
																	token.TokenID = 2;
																	ParseFunction(token, ParseOptions);
																}
																catch (Exception)
																{
																	Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																	throw;
																}
															}
															else
															{
																if (SkipSymbol("PROCEDURE"))
																{
																	token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
																	try
																	{
																		token.TokenID = 7;
																		ParseProcedure(token, ParseOptions);
																	}
																	catch (Exception)
																	{
																		Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																		throw;
																	}
																}
																else
																{
																	if (SkipSymbol("STORE"))
																	{
																		token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCREATE);
																		try
																		{
																			token.TokenID = 5;
																			ParseStore(token, ParseOptions);
																		}
																		catch (Exception)
																		{
																			Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																			throw;
																		}
																	}
																	else
																	{
																		// This is reached when no keyword matched. The
																		// message lists every kind this method accepts.
																		ExpectedExpression("DATABASE, USER, ROLE, MODULE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, TEMPORARY, VIEW, INDEX, TEXT INDEX, TRIGGER, FUNCTION, PROCEDURE, STORE");
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// The result is null only when ExpectedExpression returns instead of throwing.
			return token;
		}

		
		/// <summary>
		/// Builds a DROP token with the same TokenID numbers as ParseCREATE. Most branches store
		/// only the object name. There is no TEMPORARY form, and TEXT accepts only FILTER.
		/// </summary>
		internal TEDBExprToken ParseDROP(TEDBParseOptions ParseOptions)
		{
			// Holds the marker token for an optional KEEP CONTENTS clause.
			TEDBExprToken clause;
			TEDBExprToken token = null;
			NextToken();
			if (SkipSymbol("DATABASE"))
			{
				token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
				try
				{
					token.TokenID = 1;
					token.AddArgument(ParseDatabaseName());
					// KEEP CONTENTS is optional, but KEEP alone is an error. If present, argument
					// 1 is a ttCLAUSE/toNONE marker; otherwise it is null. For example, DROP
					// DATABASE x KEEP CONTENTS gives [name, marker], and DROP DATABASE x gives
					// [name, null].
					if (SkipSymbol("KEEP"))
					{
						ErrorIfNotSkipSymbol("CONTENTS");
						clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						token.AddArgument(clause);
					}
					else
					{
						token.AddArgument(null);
					}
				}
				catch (Exception)
				{
					Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
					throw;
				}
			}
			else
			{
				if (SkipSymbol("USER"))
				{
					token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
					try
					{
						token.TokenID = 13;
						token.AddArgument(ParseUserName());
					}
					catch (Exception)
					{
						Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
						throw;
					}
				}
				else
				{
					if (SkipSymbol("ROLE"))
					{
						token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
						try
						{
							token.TokenID = 8;
							token.AddArgument(ParseRoleName());
						}
						catch (Exception)
						{
							Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
							throw;
						}
					}
					else
					{
						if (SkipSymbol("JOB"))
						{
							token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
							try
							{
								token.TokenID = 4;
								token.AddArgument(ParseJobName());
							}
							catch (Exception)
							{
								Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
								throw;
							}
						}
						else
						{
							if (SkipSymbol("MODULE"))
							{
								token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
								try
								{
									token.TokenID = 16;
									token.AddArgument(ParseModuleName());
								}
								catch (Exception)
								{
									Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
									throw;
								}
							}
							else
							{
								if (SkipSymbol("TEXT"))
								{
									// Unlike CREATE, both words are consumed before the token is
									// allocated. An error here therefore leaves nothing to free.
									ErrorIfNotSkipSymbol("FILTER");
									token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
									try
									{
										token.TokenID = 10;
										token.AddArgument(ParseTextFilterName());
									}
									catch (Exception)
									{
										Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
										throw;
									}
								}
								else
								{
									if (SkipSymbol("WORD"))
									{
										// Same pattern as TEXT FILTER: GENERATOR is required, and
										// the check comes before allocation.
										ErrorIfNotSkipSymbol("GENERATOR");
										token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
										try
										{
											token.TokenID = 15;
											token.AddArgument(ParseWordGeneratorName());
										}
										catch (Exception)
										{
											Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
											throw;
										}
									}
									else
									{
										if (SkipSymbol("MIGRATOR"))
										{
											token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
											try
											{
												token.TokenID = 6;
												token.AddArgument(ParseMigratorName());
											}
											catch (Exception)
											{
												Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
												throw;
											}
										}
										else
										{
											// Only the plain TABLE form is accepted; a TEMPORARY
											// keyword falls through to the error at the end.
											if (SkipSymbol("TABLE"))
											{
												token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
												try
												{
													token.TokenID = 9;
													// As in CREATE, bit 1024 is cleared only for the
													// table-name parse.
													token.AddArgument(ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~1024), ""));
												}
												catch (Exception)
												{
													Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
													throw;
												}
											}
											else
											{
												if (SkipSymbol("VIEW"))
												{
													token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
													try
													{
														token.TokenID = 14;
														token.AddArgument(ParseViewName());
													}
													catch (Exception)
													{
														Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
														throw;
													}
												}
												else
												{
													if (SkipSymbol("INDEX"))
													{
														token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
														try
														{
															token.TokenID = 3;
															token.AddArgument(ParseIndexName());
															// The form is DROP INDEX name FROM table, so
															// argument 0 is the index name and argument 1 is the
															// table.
															ErrorIfNotSkipSymbol("FROM");
															token.AddArgument(ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~1024), ""));
															// Five nulls fill slots 2 through 6, so the list has
															// seven entries before ParseIndexExtensions runs.
															// Any arguments that method adds come after them.
															token.AddArgument(null);
															token.AddArgument(null);
															token.AddArgument(null);
															token.AddArgument(null);
															token.AddArgument(null);
															ParseIndexExtensions(token);
														}
														catch (Exception)
														{
															Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
															throw;
														}
													}
													else
													{
														if (SkipSymbol("TRIGGER"))
														{
															token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
															try
															{
																token.TokenID = 12;
																token.AddArgument(ParseTriggerName());
																ErrorIfNotSkipSymbol("FROM");
																// The trigger layout is [0] trigger name, [1] null,
																// [2] table name. The null keeps the table at slot
																// 2.
																token.AddArgument(null);
																token.AddArgument(ParseTableName((TEDBParseOptions) (((int) ParseOptions) & ~1024), ""));
															}
															catch (Exception)
															{
																Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																throw;
															}
														}
														else
														{
															if (SkipSymbol("FUNCTION"))
															{
																token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
																try
																{
																	token.TokenID = 2;
																	token.AddArgument(ParseFunctionName());
																}
																catch (Exception)
																{
																	Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																	throw;
																}
															}
															else
															{
																if (SkipSymbol("PROCEDURE"))
																{
																	token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
																	try
																	{
																		token.TokenID = 7;
																		token.AddArgument(ParseProcedureName());
																	}
																	catch (Exception)
																	{
																		Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																		throw;
																	}
																}
																else
																{
																	if (SkipSymbol("STORE"))
																	{
																		token = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDROP);
																		try
																		{
																			token.TokenID = 5;
																			token.AddArgument(ParseStoreName());
																			// STORE takes the same optional KEEP CONTENTS clause
																			// as DATABASE: a marker token or null in argument 1.
																			if (SkipSymbol("KEEP"))
																			{
																				ErrorIfNotSkipSymbol("CONTENTS");
																				clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
																				token.AddArgument(clause);
																			}
																			else
																			{
																				token.AddArgument(null);
																			}
																		}
																		catch (Exception)
																		{
																			Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref token);
																			throw;
																		}
																	}
																	else
																	{
																		// This list leaves out TEMPORARY and TEXT INDEX,
																		// because DROP does not accept them.
																		ExpectedExpression("DATABASE, USER, ROLE, MODULE, TEXT FILTER, WORD GENERATOR, JOB, TABLE, VIEW, INDEX, TRIGGER, FUNCTION, PROCEDURE, STORE");
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// As in ParseCREATE, the result is null only if ExpectedExpression returns instead of
			// throwing.
			return token;
		}
	}
}
