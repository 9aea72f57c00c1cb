/*
 * Runs procedural SQL blocks and fills catalog objects from parsed tokens. EvaluateBlock calls
 * EvaluateDeclarations to push and evaluate each declared cursor, statement and variable. It then
 * runs the block's statements, recursing into nested blocks. It turns RAISE results into
 * EEDBException. It catches EEDBException into FCurException, which EvaluateError later reads.
 * PopDeclarations undoes the pushes in reverse order in a finally block. The remaining methods
 * read query, cursor and statement attributes, or copy evaluated clause values into database,
 * user, role, job, collation and column objects.
 */
using edberror.Units;
using edbconfig.Units;
using edbstring.Units;
using edbfunc.Units;
using edbexpr.Units;
using edbengine.Units;
using edbeval.Units;
using edbvalue.Units;
using edbcommon.Units;
using Borland.Delphi;
using Borland.Delphi.Units;
using System;
using System.Runtime.InteropServices;

namespace edblocal
{
	public partial class TEDBDatabaseEvaluator : edbeval.TEDBExprEvaluator
	{
		/// <summary>
		/// Calls Pop on each argument token from last to first; when NumArguments is zero nothing
		/// happens.
		/// </summary>
		protected internal void PopParams(edbexpr.TEDBExprToken Token)
		{
			for (int index = Token.NumArguments - 1; index >= 0; index--)
			{
				Pop(Token.ArgumentTokens[index]);
			}
		}

		/// <summary>
		/// Evaluates declarations in source order; PopDeclarations later walks the same list in
		/// reverse so each Pop matches its Push.
		/// </summary>
		protected internal void EvaluateDeclarations(edbexpr.TEDBExprToken Token)
		{
			for (int index = 0; index < Token.NumArguments; index++)
			{
				EvaluateDeclaration(Token.ArgumentTokens[index]);
			}
		}

		protected internal void EvaluateDeclaration(edbexpr.TEDBExprToken Token)
		{
			// Argument 0 holds the declared items; the token type of its first item picks the
			// branch for all of them, and argument 2 holds an optional variable default.
			edbexpr.TEDBExprToken declared = Token.ArgumentTokens[0];
			switch (declared.ArgumentTokens[0].TokenType)
			{
				case edbexpr.TEDBTokenType.ttCURSOR:
				{
					// The cursor's statement is its argument 1; it is pushed and evaluated so that
					// its Value becomes the TEDBStatementValue configured below.
					edbexpr.TEDBExprToken cursorToken = declared.ArgumentTokens[0];
					edbexpr.TEDBExprToken statementToken = cursorToken.ArgumentTokens[1];
					Push(statementToken);
					EvaluateNextToken(statementToken);
					TEDBStatementValue statement = statementToken.Value as TEDBStatementValue;
					// TokenID 0 or 1 asks for a live result and 2 for a non-live one; any other ID
					// leaves WantLiveResult as it was.
					switch (cursorToken.TokenID)
					{
						case 0:
						case 1:
						{
							statement.WantLiveResult = true;
							break;
						}

						case 2:
						{
							statement.WantLiveResult = false;
							break;
						}
					}
					break;
				}

				case edbexpr.TEDBTokenType.ttSTATEMENT:
				{
					for (int index = 0; index < declared.NumArguments; index++)
					{
						Push(declared.ArgumentTokens[index]);
						EvaluateNextToken(declared.ArgumentTokens[index]);
					}
					break;
				}

				case edbexpr.TEDBTokenType.ttVARIABLE:
				{
					// The default is evaluated once and then assigned into every variable, so two
					// variables declared together with one default get the same value from a
					// single evaluation.
					edbexpr.TEDBExprToken defaultToken = Token.ArgumentTokens[2];
					if (defaultToken != null)
					{
						EvaluateNextToken(defaultToken);
						for (int index = 0; index < declared.NumArguments; index++)
						{
							Push(declared.ArgumentTokens[index]);
							EvaluateNextToken(declared.ArgumentTokens[index]);
							declared.ArgumentTokens[index].Value.Assign(defaultToken.Value);
						}
					}
					else
					{
						for (int index = 0; index < declared.NumArguments; index++)
						{
							Push(declared.ArgumentTokens[index]);
							EvaluateNextToken(declared.ArgumentTokens[index]);
							// Without a default, each variable starts as null after its own
							// evaluation.
							declared.ArgumentTokens[index].Value.Null = true;
						}
					}
					break;
				}
			}
		}

		protected internal void PopDeclarations(edbexpr.TEDBExprToken Token)
		{
			for (int index = Token.NumArguments - 1; index >= 0; index--)
			{
				PopDeclaration(Token.ArgumentTokens[index]);
			}
		}

		/// <summary>
		/// Mirrors EvaluateDeclaration: a cursor pops only its statement token, while statements
		/// and variables are popped from last to first; an unlisted type pops nothing, as nothing
		/// was pushed.
		/// </summary>
		protected internal void PopDeclaration(edbexpr.TEDBExprToken Token)
		{
			edbexpr.TEDBExprToken declared = Token.ArgumentTokens[0];
			switch (declared.ArgumentTokens[0].TokenType)
			{
				case edbexpr.TEDBTokenType.ttCURSOR:
				{
					Pop(declared.ArgumentTokens[0].ArgumentTokens[1]);
					break;
				}

				case edbexpr.TEDBTokenType.ttSTATEMENT:
				case edbexpr.TEDBTokenType.ttVARIABLE:
				{
					for (int index = declared.NumArguments - 1; index >= 0; index--)
					{
						Pop(declared.ArgumentTokens[index]);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Arguments are 0 declarations, 1 statements, 2 optional return clause and 3 optional
		/// exception handler. A non-null result means control is leaving; if its SourceToken is
		/// this block it is consumed here and null is returned, so the caller carries on.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateBlock(edbexpr.TEDBExprToken Token)
		{
			edbexpr.TEDBExprToken Result = null;
			// Declarations are evaluated before the try, so a failure while declaring does not
			// reach the finally that pops them.
			EvaluateDeclarations(Token.ArgumentTokens[0]);
			try
			{
				try
				{
					edbexpr.TEDBExprToken statements = Token.ArgumentTokens[1];
					for (int index = 0; index < statements.NumArguments; index++)
					{
						edbexpr.TEDBExprToken statement = statements.ArgumentTokens[index];
						// Nested blocks recurse so that their own declarations are pushed and
						// popped within their scope.
						if (statement.TokenType == edbexpr.TEDBTokenType.ttBLOCK)
						{
							Result = EvaluateBlock(statement);
						}
						else
						{
							Result = EvaluateStatement(statement);
						}
						// The first non-null result stops the remaining statements of this block.
						if (Result != null)
						{
							if (object.Equals(Result.SourceToken, Token))
							{
								Result = null;
							}
							break;
						}
					}
					// A RAISE with an error code is evaluated and thrown inside the inner try, so
					// this block's own handler can catch it; a RAISE without a code is returned
					// unchanged.
					if (Result != null && Result.TokenOperator == edbexpr.TEDBTokenOperator.toRAISE && Result.ArgumentTokens[0] != null)
					{
						EvaluateNextToken(Result.ArgumentTokens[0]);
						EvaluateNextToken(Result.ArgumentTokens[1]);
						throw new edberror.EEDBException(Result.ArgumentTokens[0].Value.AsInteger, Result.ArgumentTokens[1].Value.AsString);
					}
					// The return clause runs only when the block finished without a leaving
					// result; its value is copied into argument 2, argument 0 of the enclosing
					// UpperToken.
					if (Result == null && Token.ArgumentTokens[2] != null)
					{
						EvaluateReturn(Token.ArgumentTokens[2]);
						Token.UpperToken.ArgumentTokens[2].ArgumentTokens[0].Value.Assign(Token.ArgumentTokens[2].ArgumentTokens[0].Value);
					}
				}
				catch (edberror.EEDBException error)
				{
					// Storing the exception lets ERRORCODE and ERRORMSG in EvaluateError report
					// it; nothing here clears it afterwards.
					FCurException = error;
					edbexpr.TEDBExprToken handler = Token.ArgumentTokens[3];
					if (handler == null)
					{
						// With no handler the original exception propagates unchanged, after the
						// finally pops the declarations.
						throw;
					}
					for (int index = 0; index < handler.NumArguments; index++)
					{
						// Handler statements go through EvaluateStatement one by one, and the
						// first non-null result stops the handler as in the main body.
						Result = EvaluateStatement(handler.ArgumentTokens[index]);
						if (Result != null)
						{
							if (object.Equals(Result.SourceToken, Token))
							{
								Result = null;
							}
							break;
						}
					}
					if (Result != null && Result.TokenOperator == edbexpr.TEDBTokenOperator.toRAISE)
					{
						// A bare RAISE rethrows the caught exception; a RAISE with a code throws a
						// new one from inside the catch, so this handler does not catch it again.
						if (Result.ArgumentTokens[0] == null)
						{
							throw;
						}
						EvaluateNextToken(Result.ArgumentTokens[0]);
						EvaluateNextToken(Result.ArgumentTokens[1]);
						throw new edberror.EEDBException(Result.ArgumentTokens[0].Value.AsInteger, Result.ArgumentTokens[1].Value.AsString);
					}
				}
			}
			finally
			{
				// Runs on normal completion, on a consumed or returned result, and on any
				// exception thrown after the declarations succeeded.
				PopDeclarations(Token.ArgumentTokens[0]);
			}
			return Result;
		}

		protected internal void EvaluateReturn(edbexpr.TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
		}

		protected internal void EvaluateReturns(edbexpr.TEDBExprToken Token)
		{
			// A missing returns clause is allowed and does nothing.
			if (Token != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[0]);
			}
		}

		/// <summary>
		/// With UseStack true the token is pushed before evaluation and must later be balanced by
		/// PopReturnStatement; a null token does nothing in either method.
		/// </summary>
		protected internal void EvaluateReturnStatement(edbexpr.TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool UseStack)
		{
			if (Token != null)
			{
				if (UseStack)
				{
					Push(Token);
				}
				EvaluateNextToken(Token);
			}
		}

		protected internal void PopReturnStatement(edbexpr.TEDBExprToken Token)
		{
			if (Token != null)
			{
				Pop(Token);
			}
		}

		protected internal void EvaluateRoutine(edbexpr.TEDBExprToken Token)
		{
			// The routine body block is argument 5; ResetDatabase runs only if the block returns
			// rather than throws.
			EvaluateBlock(Token.ArgumentTokens[5]);
			ResetDatabase();
		}

		protected internal override void EvaluateQuery(edbexpr.TEDBExprToken Token)
		{
			(Token.Value as TEDBQueryManagerValue).Execute();
		}

		protected internal override void EvaluateTableRef(edbexpr.TEDBExprToken Token)
		{
			(Token.Value as TEDBCursorValue).Open();
		}

		protected internal override void EvaluateInQuery(edbexpr.TEDBExprToken ValueToken, int PartialLength, edbexpr.TEDBExprToken QueryToken, edbexpr.TEDBExprToken ResultToken)
		{
			// Prepares the subquery search, places the tested value in the first search slot, then
			// asks the result cursor to locate it using PartialLength and the value's IgnoreCase
			// flag.
			TEDBQueryValue query = QueryToken.Value as TEDBQueryValue;
			query.CreateSubQuerySearch();
			query.SubQueryValues.Items[0].Assign(ValueToken.Value);
			ResultToken.Value.AsBoolean = query.ResultCursor.Locate(query.SubQueryColumns, (edbvalue.TEDBValues) query.SubQueryValues, PartialLength, ValueToken.IgnoreCase);
		}

		protected internal override void EvaluateExistsQuery(edbexpr.TEDBExprToken QueryToken, edbexpr.TEDBExprToken ResultToken)
		{
			TEDBQueryValue query = QueryToken.Value as TEDBQueryValue;
			// Without a result cursor EXISTS is false; otherwise it is true when the cursor holds
			// at least one row.
			if (query.ResultCursor != null)
			{
				ResultToken.Value.AsBoolean = query.ResultCursor.RowCount > 0;
			}
			else
			{
				ResultToken.Value.AsBoolean = false;
			}
		}

		protected internal override void EvaluateError(edbexpr.TEDBExprToken Token)
		{
			switch (Token.TokenOperator)
			{
				// Reports the last exception caught by a block handler, or 0 and an empty string
				// when none has been caught.
				case edbexpr.TEDBTokenOperator.toERRORCODE:
				{
					if (FCurException != null)
					{
						Token.Value.AsInteger = FCurException.ErrorCode;
					}
					else
					{
						Token.Value.AsInteger = 0;
					}
					break;
				}

				case edbexpr.TEDBTokenOperator.toERRORMSG:
				{
					if (FCurException != null)
					{
						Token.Value.AsString = FCurException.ErrorMsg;
					}
					else
					{
						Token.Value.AsString = "";
					}
					break;
				}
			}
		}

		protected internal override void EvaluateABORTED(edbexpr.TEDBExprToken Token)
		{
			// Reflects the context's Aborted flag at the moment of evaluation.
			Token.Value.AsBoolean = FContext.Aborted;
		}

		protected internal override void EvaluateCursorAttribute(edbexpr.TEDBExprToken Token)
		{
			// After evaluation, argument 0's SourceToken is the cursor declaration, whose argument
			// 1 is the statement token evaluated in EvaluateDeclaration.
			EvaluateNextToken(Token.ArgumentTokens[0]);
			TEDBStatementValue statement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
			statement.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name);
			switch (Token.TokenOperator)
			{
				case edbexpr.TEDBTokenOperator.toBOF:
				{
					Token.Value.AsBoolean = statement.ResultCursor.BoF;
					break;
				}

				case edbexpr.TEDBTokenOperator.toEOF:
				{
					Token.Value.AsBoolean = statement.ResultCursor.EoF;
					break;
				}

				case edbexpr.TEDBTokenOperator.toROWCOUNT:
				{
					Token.Value.AsInteger = statement.ResultCursor.RowCount;
					break;
				}

				// SENSITIVE reports whether the statement manager produced a live result, the
				// setting WantLiveResult requested at declaration.
				case edbexpr.TEDBTokenOperator.toSENSITIVE:
				{
					Token.Value.AsBoolean = statement.StatementManager.LiveResult;
					break;
				}
			}
		}

		protected internal override void EvaluateStatementAttribute(edbexpr.TEDBExprToken Token)
		{
			EvaluateNextToken(Token.ArgumentTokens[0]);
			// Statement attributes read the statement directly from the SourceToken's value; only
			// ROWSAFFECTED sets a result, and other operators leave Token.Value untouched.
			TEDBStatementValue statement = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;
			statement.CheckStatementPrepared(Token.Line, Token.Col);
			if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toROWSAFFECTED)
			{
				Token.Value.AsInteger = statement.StatementManager.AffectedRowCount;
			}
		}

		protected internal override void EvaluateCurrentUser(edbexpr.TEDBExprToken Token)
		{
			Token.Value.AsString = FCurDatabaseManager.SessionManager.GetCurrentUserName();
		}

		protected internal virtual edbconfig.TEDBVirtualTable GetTableRef(edbexpr.TEDBExprToken ColumnToken)
		{
			// A schema name on the column's source selects that schema; an empty one falls back to
			// the catalog default before the table is looked up by name.
			edbconfig.TEDBCatalog catalog = FCurDatabaseManager.Catalog;
			edbconfig.TEDBSchema schema;
			if (!string.IsNullOrEmpty(ColumnToken.SourceToken.SourceName))
			{
				schema = catalog.Schemas.FindByName(ColumnToken.SourceToken.SourceName, true) as edbconfig.TEDBSchema;
			}
			else
			{
				schema = catalog.DefaultSchema;
			}
			return catalog.FindVirtualTable(schema, ColumnToken.SourceToken.Name, null, true, true);
		}

		protected internal override void EvaluateContainsText(edbexpr.TEDBExprToken ColumnToken, edbexpr.TEDBExprToken ValueToken, edbexpr.TEDBExprToken ResultToken)
		{
			// The result stays false unless the column belongs to a base table with a text index
			// for the column's collation. Otherwise every search word must be found in the row's
			// words; for example with search words "red car" and row text "a red bike", "red" sets
			// true, then "car" misses, sets false and stops. An empty search list leaves false.
			ResultToken.Value.AsBoolean = false;
			edbconfig.TEDBVirtualTable table = GetTableRef(ColumnToken);
			edbconfig.TEDBColumn column = (table.Columns.FindByName(ColumnToken.Name, true) as edbconfig.TEDBColumn).BaseColumn;
			edbconfig.TEDBBaseTable baseTable = column.Parent.Parent as edbconfig.TEDBBaseTable;
			if (baseTable != null)
			{
				int indexNumber = baseTable.Indexes.GetTextIndexNumberForColumn(column.ID, ColumnToken.Collation, false);
				if (indexNumber != -1)
				{
					edbconfig.TEDBIndex textIndex = baseTable.Indexes[indexNumber];
					// Both word lists come from the same text index, the row list with the flag
					// false and the search list with true; each search word's PartialLength is
					// passed to Search.
					edbstring.TEDBWordList rowWords = textIndex.BuildWordList(GetRowValue(ColumnToken).AsString, false);
					try
					{
						edbstring.TEDBWordList searchWords = textIndex.BuildWordList(ValueToken.Value.AsString, true);
						try
						{
							for (int index = 0; index < searchWords.NumWords; index++)
							{
								edbstring.TEDBWord word = searchWords.Words[index];
								if (!rowWords.Search(word.Value, word.PartialLength))
								{
									ResultToken.Value.AsBoolean = false;
									break;
								}
								ResultToken.Value.AsBoolean = true;
							}
						}
						finally
						{
							// The search list is freed first and the row list after it, each in
							// its own finally, so both are released even when searching throws.
							object searchList = searchWords;
							edbcommon.Units.edbcommon.FreeAndNil(ref searchList);
						}
					}
					finally
					{
						object rowList = rowWords;
						edbcommon.Units.edbcommon.FreeAndNil(ref rowList);
					}
				}
			}
		}

		protected internal void EvaluateDatabase(edbconfig.TEDBDatabaseContainer Database, edbexpr.TEDBExprToken Token)
		{
			// A path argument makes an on-disk database at the evaluated path; without it the
			// database is in memory with an empty path.
			if (Token.ArgumentTokens[1] != null)
			{
				Database.InMemory = false;
				EvaluateNextToken(Token.ArgumentTokens[1]);
				Database.Path = Token.ArgumentTokens[1].Value.AsString;
			}
			else
			{
				Database.InMemory = true;
				Database.Path = "";
			}
			if (Token.ArgumentTokens[2] != null)
			{
				// Only the presence of argument 2 matters; no value is evaluated for encryption.
				Database.EncryptedCatalog = true;
			}
			else
			{
				Database.EncryptedCatalog = false;
			}
			if (Token.ArgumentTokens[3] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[3]);
				Database.Description = Token.ArgumentTokens[3].Value.AsString;
			}
			else
			{
				Database.Description = "";
			}
		}

		protected internal void EvaluateUser(edbconfig.TEDBUser User, edbexpr.TEDBExprToken Token)
		{
			// The password argument is always evaluated, while the description is optional and
			// otherwise cleared.
			EvaluateNextToken(Token.ArgumentTokens[1]);
			User.Password = Token.ArgumentTokens[1].Value.AsString;
			if (Token.ArgumentTokens[2] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[2]);
				User.Description = Token.ArgumentTokens[2].Value.AsString;
			}
			else
			{
				User.Description = "";
			}
		}

		protected internal void EvaluateRole(edbconfig.TEDBRole Role, edbexpr.TEDBExprToken Token)
		{
			if (Token.ArgumentTokens[1] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[1]);
				Role.Description = Token.ArgumentTokens[1].Value.AsString;
			}
			else
			{
				Role.Description = "";
			}
		}

		protected internal void EvaluateJob(edbconfig.TEDBJob Job, edbexpr.TEDBExprToken Token)
		{
			Job.Definition.OriginalCatalog = FCurDatabaseManager.SessionManager.Config.ConfigDatabase.Catalog;
			Job.Definition.Expression = Token.TokenConstant;
			Job.Compile();
			try
			{
				Job.RunUser = Job.Config.Users.FindByName(Token.ArgumentTokens[1].Name, true) as edbconfig.TEDBUser;
				EvaluateNextToken(Token.ArgumentTokens[2]);
				// Interval, all seven day flags, DayNumber, DayOfWeek and DayOfMonth are reset
				// before the run type sets only the ones it uses, so a weekly job redefined as
				// interval-based keeps no chosen days.
				Job.Interval = 0;
				Job.StartDate = Token.ArgumentTokens[2].Value.AsDate;
				EvaluateNextToken(Token.ArgumentTokens[3]);
				Job.EndDate = Token.ArgumentTokens[3].Value.AsDate;
				for (int day = 1; day <= 7; day++)
				{
					Job[day] = false;
				}
				Job.DayNumber = 0;
				Job.DayOfWeek = 0;
				Job.DayOfMonth = 0;
				switch (Token.ArgumentTokens[4].TokenID)
				{
					case 0:
					{
						Job.RunType = 0;
						break;
					}

					case 1:
					{
						Job.RunType = 1;
						break;
					}

					case 2:
					{
						Job.RunType = 2;
						edbexpr.TEDBExprToken days = Token.ArgumentTokens[6];
						for (int day = 1; day <= 7; day++)
						{
							// Argument 6 holds seven day slots; a non-null slot marks that day,
							// for example slots 0 and 2 set Job[1] and Job[3].
							Job[day] = days.ArgumentTokens[day - 1] != null;
						}
						break;
					}

					case 3:
					{
						Job.RunType = 3;
						// Argument 7 gives a plain day number; otherwise argument 8 gives the day
						// of month and its own argument 0 the day of week. Argument 9 then holds
						// twelve month slots.
						if (Token.ArgumentTokens[7] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[7]);
							Job.DayNumber = Token.ArgumentTokens[7].Value.AsInteger;
						}
						else
						{
							EvaluateNextToken(Token.ArgumentTokens[8]);
							Job.DayOfMonth = Token.ArgumentTokens[8].Value.AsInteger;
							edbexpr.TEDBExprToken dayOfMonthToken = Token.ArgumentTokens[8];
							EvaluateNextToken(dayOfMonthToken.ArgumentTokens[0]);
							Job.DayOfWeek = dayOfMonthToken.ArgumentTokens[0].Value.AsInteger;
						}
						edbexpr.TEDBExprToken months = Token.ArgumentTokens[9];
						for (int month = 1; month <= 12; month++)
						{
							Job.set_Months(month, months.ArgumentTokens[month - 1] != null);
						}
						break;
					}

					case 4:
					{
						Job.RunType = 4;
						// Run types 4 and 5 both read their interval from argument 5.
						EvaluateNextToken(Token.ArgumentTokens[5]);
						Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						break;
					}

					case 5:
					{
						Job.RunType = 5;
						EvaluateNextToken(Token.ArgumentTokens[5]);
						Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						break;
					}
				}
				// Start and end times are evaluated for every run type.
				EvaluateNextToken(Token.ArgumentTokens[10]);
				Job.StartTime = Token.ArgumentTokens[10].Value.AsTime;
				EvaluateNextToken(Token.ArgumentTokens[11]);
				Job.EndTime = Token.ArgumentTokens[11].Value.AsTime;
				if (Token.ArgumentTokens[12] != null)
				{
					EvaluateNextToken(Token.ArgumentTokens[12]);
					Job.RunCategory = Token.ArgumentTokens[12].Value.AsString;
				}
				else
				{
					Job.RunCategory = "";
				}
				if (Token.ArgumentTokens[13] != null)
				{
					EvaluateNextToken(Token.ArgumentTokens[13]);
					Job.Description = Token.ArgumentTokens[13].Value.AsString;
				}
				else
				{
					Job.Description = "";
				}
			}
			finally
			{
				Job.Decompile();
			}
		}

		protected internal void EvaluateCollation(edbexpr.TEDBExprToken Token)
		{
			string collationName = default;
			bool ignoreCase = default;
			bool ignoreAccent = default;
			bool ignoreKana = default;
			bool ignoreWidth = default;
			// Token.Name is split into a collation name and four ignore flags; the name is looked
			// up in the configuration and its ID stored on the token.
			edbstring.Units.edbstring.ParseCollation(Token.Name, ref collationName, ref ignoreCase, ref ignoreAccent, ref ignoreKana, ref ignoreWidth);
			edbconfig.TEDBCollation collation = FCurDatabaseManager.SessionManager.Config.Collations.FindByName(collationName, true) as edbconfig.TEDBCollation;
			Token.Collation = collation.ID;
			Token.IgnoreCase = ignoreCase;
			Token.IgnoreAccent = ignoreAccent;
			Token.IgnoreKana = ignoreKana;
			Token.IgnoreWidth = ignoreWidth;
		}

		/// <summary>
		/// Copies the token's parsed attributes onto Column. Argument 1 holds compression, 2 the
		/// value clause, 3 the required marker and 5 the description. Properties without a clause
		/// are left as Column already had them.
		/// </summary>
		protected internal void EvaluateColumn(edbconfig.TEDBColumn Column, edbexpr.TEDBExprToken Token)
		{
			Column.Name = Token.Name;
			Column.DataType = Token.DataType;
			Column.SubType = Token.SubType;
			Column.Length = Token.Length;
			Column.Scale = Token.Scale;
			Column.Collation = Token.Collation;
			if (Token.ArgumentTokens[1] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[0]);
				Column.BlobCompression = Token.ArgumentTokens[1].ArgumentTokens[0].Value.AsInteger;
			}
			if (Token.ArgumentTokens[2] != null)
			{
				edbexpr.TEDBExprToken valueClause = Token.ArgumentTokens[2];
				switch (valueClause.TokenOperator)
				{
					case edbexpr.TEDBTokenOperator.toDEFAULT:
					{
						Column.Defaulted = true;
						// Default, generated and computed expressions are stored as the clause's
						// TokenConstant text and not evaluated here.
						Column.DefaultExpr.Expression = valueClause.TokenConstant;
						break;
					}

					case edbexpr.TEDBTokenOperator.toGENERATED:
					{
						Column.Generated = true;
						Column.GenerateExpr.Expression = valueClause.TokenConstant;
						Column.ReadOnly = true;
						break;
					}

					case edbexpr.TEDBTokenOperator.toDEFAULTIDENTITY:
					case edbexpr.TEDBTokenOperator.toIDENTITY:
					{
						// DEFAULT IDENTITY keeps the column writable, while plain IDENTITY makes
						// it read-only; seed and increment are each optional.
						Column.Identity = true;
						if (valueClause.TokenOperator == edbexpr.TEDBTokenOperator.toDEFAULTIDENTITY)
						{
							Column.DefaultIdentity = true;
						}
						else
						{
							Column.ReadOnly = true;
						}
						if (valueClause.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(valueClause.ArgumentTokens[0]);
							Column.SeedValue = valueClause.ArgumentTokens[0].Value.AsInteger;
						}
						if (valueClause.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(valueClause.ArgumentTokens[1]);
							Column.IncrementValue = valueClause.ArgumentTokens[1].Value.AsInteger;
						}
						break;
					}

					case edbexpr.TEDBTokenOperator.toCOMPUTED:
					{
						Column.Computed = true;
						Column.ComputeExpr.Expression = valueClause.TokenConstant;
						Column.ReadOnly = true;
						break;
					}
				}
			}
			if (Token.ArgumentTokens[3] != null)
			{
				Column.Required = true;
			}
			if (Token.ArgumentTokens[5] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[5]);
				Column.Description = Token.ArgumentTokens[5].Value.AsString;
			}
		}
	}
}
