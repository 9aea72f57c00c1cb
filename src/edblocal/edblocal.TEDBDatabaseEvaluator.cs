/*
 * Runs parsed statement tokens that create or drop database objects, run dynamic SQL, export a
 * table, and move or change rows through an open cursor. Each method reads its operands from
 * Token.ArgumentTokens at fixed positions, where a null slot means an optional clause was left
 * out. Create methods call Begin on the current database manager or its session manager, configure
 * the new object, then call End; if any step after Begin throws, they call the matching Cancel and
 * rethrow. In the create and drop methods, a failure that reaches the outer handler is stored in
 * ahy, passed to HandleException with an integer code for that statement, and rethrown. DELETE,
 * FETCH and EXECUTE take a TEDBStatementValue from a source token's value and work on its
 * ResultCursor and ResultCursorRow.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using edbcommon.Units;
using edbconfig.Units;
using edbcursor.Units;
using edberror.Units;
using edbexpr.Units;
using edbfile.Units;
using edbstring.Units;
using edbeval;
using edblocal;
using System;
using System.Runtime.CompilerServices;

namespace edblocal {
	public partial class TEDBDatabaseEvaluator : edbeval.TEDBExprEvaluator {

		/// <summary>
		/// Argument layout: [0] is the table name, and TokenID 1 marks a temporary table. [1] is an
		/// optional query source, and when it is present the columns come from the query. [2] is
		/// the column list. [3] to [10] are optional clauses that set the description, user
		/// version, encryption, index page size, blob block size and the row, index and blob buffer
		/// sizes. The method always returns null.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATETABLE(edbexpr.TEDBExprToken Token) {
			bool StartUp = default;
			edbconfig.TEDBBaseTable Table;
			int i;
			TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Query;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				edbquery.TEDBQueryManager QueryManager;
				edbcursor.TEDBLocalCursor Cursor;
				edbexpr.TEDBExprToken TableSource, ColumnList;
				int LastIndex;
				edbexpr.TEDBExprToken exportToken;

				object QueryManagerObject;
				System.Exception Ex;
				try {
					// The same TokenID test appears again at the End call and in the Cancel
					// handler, so a temporary table is always finished or cancelled through the
					// temporary-table calls, and a normal table through the normal ones.
					if (Token.ArgumentTokens[0].TokenID == 1) {
						Table = DatabaseManager.BeginCreateTemporaryTable(Token.ArgumentTokens[0].Name, true);
					}
					else {

						Table = DatabaseManager.BeginCreateTable(Token.ArgumentTokens[0].Name);
					}
					try {
						if (Token.ArgumentTokens[1] != null) {
							TableSource = Token.ArgumentTokens[1];
							// For a query-backed table, the columns are built from the query's
							// result shape, and the column list that follows only renames them.
							DatabaseManager.Catalog.BuildResultTable(TableSource.ArgumentTokens[0], Table, true, false);
							ColumnList = Token.ArgumentTokens[2];
							{
								// Counted loop: if NumArguments is 0, LastIndex is -1 and the loop
								// is skipped. Otherwise LastIndex is raised by one and the
								// do-while runs i from 0 up to NumArguments - 1. For example, 3
								// names give LastIndex 2, raised to 3, so i takes 0, 1 and 2.
								LastIndex = ColumnList.NumArguments - 1;
								i = 0;
								if (i <= LastIndex) {
									LastIndex++;
									do {
										// Each name goes to the column one position past its list
										// index, so the first name renames Columns[1], not
										// Columns[0].
										Table.Columns[i + 1].Name = ColumnList.ArgumentTokens[i].ArgumentTokens[0].Name;
										i++;
									} while (!(i == LastIndex));
								}
							}
						}
						else
						{
							// System columns are created first, so the ADD entries below are
							// appended after them.
							Table.CreateSystemColumns();

							ColumnList = Token.ArgumentTokens[2];
							{
								LastIndex = ColumnList.NumArguments - 1;
								i = 0;
								if (i <= LastIndex) {
									LastIndex++;
									do {
										exportToken = ColumnList.ArgumentTokens[i];
										// Only entries whose operator is toADD are acted on.
										// Within those, the child token's type chooses between a
										// column, a constraint or a LIKE copy of another table,
										// and any other operator or type is passed over without
										// error.
										switch (exportToken.TokenOperator) {
										case edbexpr.TEDBTokenOperator.toADD:
											switch (exportToken.ArgumentTokens[0].TokenType) {
											case edbexpr.TEDBTokenType.ttCOLUMN:

												EvaluateTableColumnAdd(Table, exportToken.ArgumentTokens[0]);
												break;
											case edbexpr.TEDBTokenType.ttCONSTRAINT:

												EvaluateTableConstraintAdd(Table, exportToken.ArgumentTokens[0]);
												break;
											case edbexpr.TEDBTokenType.ttTABLE:

												EvaluateTableLike(Table, exportToken.ArgumentTokens[0]);
												break;
											}
											break;
										}
										i++;
									} while (!(i == LastIndex));
								}
							}
							Table.Compile();

							Table.Decompile();
							// Each optional clause token is evaluated before its Value is read;
							// without that call the Value would not hold the clause's result.
							if (Token.ArgumentTokens[3] != null) {
								EvaluateNextToken(Token.ArgumentTokens[3]);
								Table.Description = Token.ArgumentTokens[3].Value.AsString;
							}
							if (Token.ArgumentTokens[4] != null) {
								EvaluateNextToken(Token.ArgumentTokens[4]);
								Table.UserVersion = Token.ArgumentTokens[4].Value.AsCurrency;
							}
							if (Token.ArgumentTokens[5] != null) {
								EvaluateNextToken(Token.ArgumentTokens[5]);
								Table.Encrypted = Token.ArgumentTokens[5].Value.AsBoolean;
							}
							if (Token.ArgumentTokens[6] != null) {
								EvaluateNextToken(Token.ArgumentTokens[6]);
								Table.IndexPageSize = Token.ArgumentTokens[6].Value.AsInteger;
							}
							if (Token.ArgumentTokens[7] != null) {
								EvaluateNextToken(Token.ArgumentTokens[7]);
								Table.BlobBlockSize = Token.ArgumentTokens[7].Value.AsInteger;
							}
							if (Token.ArgumentTokens[8] != null) {
								EvaluateNextToken(Token.ArgumentTokens[8]);
								Table.MaxRowBufferSize = Token.ArgumentTokens[8].Value.AsInteger;
							}
							if (Token.ArgumentTokens[9] != null) {
								EvaluateNextToken(Token.ArgumentTokens[9]);
								Table.MaxIndexBufferSize = Token.ArgumentTokens[9].Value.AsInteger;
							}
							if (Token.ArgumentTokens[10] != null) {
								EvaluateNextToken(Token.ArgumentTokens[10]);
								Table.MaxBlobBufferSize = Token.ArgumentTokens[10].Value.AsInteger;
							}
							// The primary-key check and Validate run only on the explicit-column
							// path. A query-backed table skips both, and also skips the optional
							// clauses above.
							DatabaseManager.Catalog.CheckForPrimaryKeyConstraint(Table);

							Table.Validate();
						}
						if (Token.ArgumentTokens[0].TokenID == 1) {
							DatabaseManager.EndCreateTemporaryTable(Table);
						}
						else {

							DatabaseManager.EndCreateTable(Table);
						}
						// The query runs only after End has committed the table, with
						// NamedResultTable pointing at it. IncludeNamedResultRows is switched on
						// only when the query token's second argument is present.
						if (Token.ArgumentTokens[1] != null) {
							Query = Token.ArgumentTokens[1];
							QueryManager = new edbquery.TEDBQueryManager(this.FCurDatabaseManager, this, Query.ArgumentTokens[0]);
							try {
								QueryManager.NamedResultTable = Table;
								if (Query.ArgumentTokens[1] != null) {
									QueryManager.IncludeNamedResultRows = true;
								}
								QueryManager.Prepare();

								Cursor = null;

								// Cursor starts as null and is passed by ref together with
								// StartUp, whose default is false.
								QueryManager.Execute(false, "", false, ref Cursor, ref StartUp, true);
							}
							finally {
								// The manager is freed through an object-typed local because
								// FreeAndNil takes an object by ref. The result is cast back, so
								// QueryManager ends up null.
								QueryManagerObject = QueryManager;
								edbcommon.Units.edbcommon.FreeAndNil(ref QueryManagerObject);
								QueryManager = QueryManagerObject as edbquery.TEDBQueryManager;
							}
						}
					}
					catch (System.Exception InnerError) {
						// A non-Exception object thrown by other code arrives wrapped in
						// RuntimeWrappedException, so it is unwrapped before being stored in ahy.
						// After Cancel, the bare throw passes the same exception on to the outer
						// handler, which then reports it with code 120.
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						if (Token.ArgumentTokens[0].TokenID == 1) {
							DatabaseManager.CancelCreateTemporaryTable(Table);
						}
						else {

							DatabaseManager.CancelCreateTable(Table);
						}
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					// HandleException does not stop the exception here, because the rethrow that
					// follows still sends it to the caller.
					DatabaseManager.SessionManager.HandleException(Ex, 120);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// Argument layout: [0] is the filter name, [1] an expression for the filter type, [2] a
		/// module name, and [3] an optional description. The filter is set up between
		/// BeginCreateTextFilter and EndCreateTextFilter on the session manager.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATETEXTFILTER(edbexpr.TEDBExprToken Token) {
			edbconfig.TEDBTextFilter TextFilter;
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					TextFilter = SessionManager.BeginCreateTextFilter(Token.ArgumentTokens[0].Name);
					try {
						EvaluateNextToken(Token.ArgumentTokens[1]);
						TextFilter.FilterType = Token.ArgumentTokens[1].Value.AsString;
						// FindByName is called with true, and the result is cast with as, which
						// gives null when the object found is not a TEDBModule.
						TextFilter.Module = TextFilter.Config.Modules.FindByName(Token.ArgumentTokens[2].Name, true) as edbconfig.TEDBModule;

						// The module's type is checked against 200 before End is reached, so a
						// mismatch throws into the handler below, which cancels the filter.
						TextFilter.Module.CheckModuleType(200);

						if (Token.ArgumentTokens[3] != null) {
							EvaluateNextToken(Token.ArgumentTokens[3]);
							TextFilter.Description = Token.ArgumentTokens[3].Value.AsString;
						}
						SessionManager.EndCreateTextFilter(TextFilter);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						SessionManager.CancelCreateTextFilter(TextFilter);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 100);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// The index name is in [0] and the table name in [1]. BeginCreateIndex fills Table through
		/// the ref argument, and End and Cancel need both that table and the index.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATETEXTINDEX(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbconfig.TEDBIndex Index;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			edbconfig.TEDBBaseTable Table = default;
			{
				System.Exception Ex;
				try {
					Index = DatabaseManager.BeginCreateIndex(Token.ArgumentTokens[1].Name, ref Table, Token.ArgumentTokens[0].Name);
					try {
						// EvaluateTextIndex reads the rest of Token to configure the index before
						// it is committed.
						this.EvaluateTextIndex(Table, Index, Token);
						DatabaseManager.EndCreateIndex(Table, Index);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						DatabaseManager.CancelCreateIndex(Table, Index);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 140);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// The trigger name is in [0] and the table name in [2]. Table starts as null and is filled
		/// by BeginCreateTrigger through the ref argument.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATETRIGGER(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbconfig.TEDBTrigger Trigger;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			edbconfig.TEDBBaseTable Table = default;
			{
				System.Exception Ex;
				try {
					Trigger = DatabaseManager.BeginCreateTrigger(Token.ArgumentTokens[2].Name, ref Table, Token.ArgumentTokens[0].Name);
					try {
						this.EvaluateTrigger(Table, Trigger, Token);
						DatabaseManager.EndCreateTrigger(Table, Trigger);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						DatabaseManager.CancelCreateTrigger(Table, Trigger);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 150);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// The user is created on the session manager, and EvaluateUser applies the remaining
		/// clauses of Token before EndCreateUser commits them.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATEUSER(edbexpr.TEDBExprToken Token) {
			edbconfig.TEDBUser User;
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					User = SessionManager.BeginCreateUser(Token.ArgumentTokens[0].Name);
					try {
						this.EvaluateUser(User, Token);
						SessionManager.EndCreateUser(User);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						SessionManager.CancelCreateUser(User);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 60);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// EvaluateView fills in the view from Token between Begin and End. Any failure cancels the
		/// view and is then reported with code 130.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATEVIEW(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbconfig.TEDBView View;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				try {
					View = DatabaseManager.BeginCreateView(Token.ArgumentTokens[0].Name);
					try {
						EvaluateView(View, Token);
						DatabaseManager.EndCreateView(View);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						DatabaseManager.CancelCreateView(View);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 130);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// Argument layout: [0] is the generator name, [1] a module name, and [2] an optional
		/// description. The module must pass the type check with 300, in the same way a text
		/// filter's module is checked with 200.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateCREATEWORDGEN(edbexpr.TEDBExprToken Token) {
			edbconfig.TEDBWordGenerator WordGenerator;
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					WordGenerator = SessionManager.BeginCreateWordGenerator(Token.ArgumentTokens[0].Name);
					try {
						WordGenerator.Module = WordGenerator.Config.Modules.FindByName(Token.ArgumentTokens[1].Name, true) as edbconfig.TEDBModule;

						WordGenerator.Module.CheckModuleType(300);

						if (Token.ArgumentTokens[2] != null) {
							EvaluateNextToken(Token.ArgumentTokens[2]);
							WordGenerator.Description = Token.ArgumentTokens[2].Value.AsString;
						}
						SessionManager.EndCreateWordGenerator(WordGenerator);
					}
					catch (System.Exception InnerError) {
						object InnerObject = InnerError is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)InnerError).WrappedException : InnerError;
						Borland.Delphi.Units.System.ahy = InnerObject;
						SessionManager.CancelCreateWordGenerator(WordGenerator);
						throw;
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 110);
					throw;
				}
			}
			return Result;
		}

		/// <summary>
		/// The cursor's statement value is found through the named token's SourceToken, in its
		/// second argument. CheckCursorOpen is given the cursor name for its check.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateDELETE(edbexpr.TEDBExprToken Token) {
			TEDBStatementValue StatementValue;
			edbexpr.TEDBExprToken Result = null;
			StatementValue = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
			StatementValue.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name);
			StatementValue.ResultCursor.Delete(StatementValue.ResultCursorRow);
			// After the delete, the current row is read back into ResultCursorRow, so later reads
			// through the cursor see the row that is now current.
			StatementValue.ResultCursor.GetCurrentRow(StatementValue.ResultCursorRow, false);
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDISCONNECTSESSION(edbexpr.TEDBExprToken Token) {
			edbexpr.TEDBExprToken Result = null;
			EvaluateNextToken(Token.ArgumentTokens[0]);
			// The first argument is evaluated, and its integer value is passed as the session
			// number to disconnect.
			this.FCurDatabaseManager.SessionManager.DisconnectServerSession(Token.ArgumentTokens[0].Value.AsInteger);
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROP(edbexpr.TEDBExprToken Token) {
			// Dispatches through FDropStatementsTable using TokenID - 1, so TokenID 1 selects
			// entry 0 and TokenID 3 selects entry 2. TokenID must therefore be at least 1.
			edbexpr.TEDBExprToken Result = this.FDropStatementsTable[Token.TokenID - 1](Token);
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPDB(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					// Only whether the second argument is present is checked, and its value is
					// never read. Presence passes true to DropDatabase and absence passes false.
					if (Token.ArgumentTokens[1] != null) {
						SessionManager.DropDatabase(Token.ArgumentTokens[0].Name, true);
					}
					else {

						SessionManager.DropDatabase(Token.ArgumentTokens[0].Name, false);
					}
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 32);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPFUNC(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				// A single drop call with no Begin or Cancel step, so a failure is only reported
				// with code 162 and rethrown.
				try { DatabaseManager.DropFunction(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 162);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPINDEX(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				try {
					// The table name is in [1] and the index name in [0], the same positions that
					// CREATE TEXT INDEX uses.
					DatabaseManager.DropIndex(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name);
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 142);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPJOB(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				// Jobs are dropped by name through the session manager, not the database manager.
				try { SessionManager.DropJob(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 92);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPMIGRATOR(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					// Migrators are dropped at session level, and failures are reported with code
					// 115.
					SessionManager.DropMigrator(Token.ArgumentTokens[0].Name);
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 115);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPPROC(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				try {
					// Procedures are dropped from the current database, and failures are reported
					// with code 172.
					DatabaseManager.DropProcedure(Token.ArgumentTokens[0].Name);
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 172);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPROLE(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				// Roles are dropped at session level, and failures are reported with code 72.
				try { SessionManager.DropRole(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 72);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPTABLE(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				// The table is dropped by name only, and the drop itself makes no temporary-table
				// distinction.
				try { DatabaseManager.DropTable(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 122);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPTEXTFILTER(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				// Text filters are dropped at session level, with code 102.
				try { SessionManager.DropTextFilter(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 102);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPTRIGGER(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				// The table name is in [2] and the trigger name in [0], the same positions that
				// CREATE TRIGGER uses.
				try { DatabaseManager.DropTrigger(Token.ArgumentTokens[2].Name, Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 152);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPUSER(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				// Users are dropped at session level, with code 62.
				try { SessionManager.DropUser(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 62);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPVIEW(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			{
				System.Exception Ex;
				// Views are dropped from the current database, with code 132.
				try { DatabaseManager.DropView(Token.ArgumentTokens[0].Name); }
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					DatabaseManager.SessionManager.HandleException(Ex, 132);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateDROPWORDGEN(edbexpr.TEDBExprToken Token) {
			edblocal.TEDBLocalSessionManager SessionManager;
			edbexpr.TEDBExprToken Result = null;
			SessionManager = this.FCurDatabaseManager.SessionManager;
			{
				System.Exception Ex;
				try {
					// Word generators are dropped at session level, with code 112.
					SessionManager.DropWordGenerator(Token.ArgumentTokens[0].Name);
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					SessionManager.HandleException(Ex, 112);
					throw;
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateEXECUTE(edbexpr.TEDBExprToken Token) {
			TEDBStatementValue Statement;
			edbexpr.TEDBExprToken Result = null;
			// Here the statement value sits directly on SourceToken.Value, not in SourceToken's
			// second argument as it does for DELETE and FETCH. Execute is given the parameter
			// token [1] and the position of the statement name token.
			Statement = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;
			Statement.Execute(Token.ArgumentTokens[1], Token.ArgumentTokens[0].Line, Token.ArgumentTokens[0].Col);
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateEXECUTEIMMEDIATE(edbexpr.TEDBExprToken Token) {
			edbexpr.TEDBExprToken LeftmostToken;
			System.Exception Ex;
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken SourceToken;
			edbexpr.TEDBExprToken Result = null;
			// The leftmost token is taken before evaluation, so that error messages point to where
			// the SQL expression starts in the source.
			LeftmostToken = edbexpr.Units.edbexpr.GetLeftMostToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[0]);
			DatabaseManager = this.FCurDatabaseManager;
			SourceToken = Token.ArgumentTokens[0];
			// The expression is evaluated to a string and prepared as its own statement. An error
			// thrown by PrepareStatement is not reworded by the handler below.
			edblocal.TEDBLocalStatementManager Statement = DatabaseManager.PrepareStatement(SourceToken.Value.AsString, LeftmostToken.Line, LeftmostToken.Col) as edblocal.TEDBLocalStatementManager;

			edbcursor.TEDBCursor Cursor;
			object CursorObject, StatementObject;

			try {
				try {
					// The cursor returned by Execute is freed at once, so no result set outlives
					// this call.
					Cursor = Statement.Execute();
					CursorObject = Cursor;
					edbcommon.Units.edbcommon.FreeAndNil(ref CursorObject);
					Cursor = CursorObject as edbcursor.TEDBCursor;
				}
				catch (System.Exception Error) {
					Borland.Delphi.Units.System.ahy = Error;
					Ex = Error;
					if (Ex is edberror.EEDBException) {
						throw new edberror.EEDBException((Ex as edberror.EEDBException).ErrorCode, edbstring.Units.edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)", new string[] { edbstring.Units.edbstring.IntToString(LeftmostToken.Line), edbstring.Units.edbstring.IntToString(LeftmostToken.Col), (Ex as edberror.EEDBException).ErrorMsg }), LeftmostToken.Line, LeftmostToken.Col);
					}
					throw new edberror.EEDBException(900, edbstring.Units.edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)", new string[] { edbstring.Units.edbstring.IntToString(LeftmostToken.Line), edbstring.Units.edbstring.IntToString(LeftmostToken.Col), Ex.Message }), LeftmostToken.Line, LeftmostToken.Col);
				}
			}
			finally {
				// The prepared statement is freed on both success and failure.
				StatementObject = Statement;
				edbcommon.Units.edbcommon.FreeAndNil(ref StatementObject);
				Statement = StatementObject as edblocal.TEDBLocalStatementManager;
			}
			return Result;
		}

		/// <summary>
		/// Argument layout: [0] is the table name, [1] an always-evaluated string that is passed on
		/// with it, [2] an optional column list, and [3] to [10] optional format clauses. Each
		/// missing clause falls back to a default, then everything is passed to ExportTable in one
		/// call.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateEXPORTTABLE(edbexpr.TEDBExprToken Token) {
			int i, LastIndex;
			edbexpr.TEDBExprToken Columns;
			edblocal.TEDBLocalDatabaseManager DatabaseManager;
			edbexpr.TEDBExprToken Result = null;
			DatabaseManager = this.FCurDatabaseManager;
			string[] ColumnList = default;
			char Delimiter, Quoter;
			string DateFormat, TimeFormat, AMString, PMString;
			char DecimalSeparator;
			string TrueString, FalseString;
			bool IncludeHeader;
			int MaxRecords;
			edbexpr.TEDBExprToken dateTimeFormat, booleanFormat;
			System.Exception Ex;
			try {
				EvaluateNextToken(Token.ArgumentTokens[1]);
				if (Token.ArgumentTokens[2] != null) {
					Columns = Token.ArgumentTokens[2];
					{
						// A negative NumArguments is clamped to a zero-length array. If no list is
						// given, an empty array is passed to ExportTable.
						ColumnList = new string[Columns.NumArguments < 0 ? 0 : Columns.NumArguments];
						LastIndex = Columns.NumArguments - 1;
						i = 0;
						if (i <= LastIndex) {
							LastIndex++;
							do {
								ColumnList[i] = Columns.ArgumentTokens[i].Name;
								i++;
							} while (!(i == LastIndex));
						}
					}
				} else {
					ColumnList = new string[0];
				}
				if (Token.ArgumentTokens[3] != null) {
					EvaluateNextToken(Token.ArgumentTokens[3]);
					// Only the first character of the evaluated string is used, so ";;" gives ';'.
					// An empty string makes the index throw IndexOutOfRangeException, which is
					// then reported with code 127.
					Delimiter = Token.ArgumentTokens[3].Value.AsString[0];
				} else {
					Delimiter = ',';
				}
				if (Token.ArgumentTokens[4] != null) {
					EvaluateNextToken(Token.ArgumentTokens[4]);
					Quoter = Token.ArgumentTokens[4].Value.AsString[0];
				} else {
					Quoter = '\"';
				}
				if (Token.ArgumentTokens[5] != null) {
					EvaluateNextToken(Token.ArgumentTokens[5]);
					DateFormat = Token.ArgumentTokens[5].Value.AsString;
				} else {
					DateFormat = "yyyy-mm-dd";
				}
				if (Token.ArgumentTokens[6] != null) {
					EvaluateNextToken(Token.ArgumentTokens[6]);
					TimeFormat = Token.ArgumentTokens[6].Value.AsString;
					// The AM and PM strings are nested inside the time-format token, so they can
					// only be given together with a time format. Otherwise the defaults "AM" and
					// "PM" apply.
					dateTimeFormat = Token.ArgumentTokens[6];
					if (dateTimeFormat.ArgumentTokens[0] != null) {
						EvaluateNextToken(dateTimeFormat.ArgumentTokens[0]);
						AMString = dateTimeFormat.ArgumentTokens[0].Value.AsString;
					} else {
						AMString = "AM";
					}
					if (dateTimeFormat.ArgumentTokens[1] != null) {
						EvaluateNextToken(dateTimeFormat.ArgumentTokens[1]);
						PMString = dateTimeFormat.ArgumentTokens[1].Value.AsString;
					} else {
						PMString = "PM";
					}
				} else {
					TimeFormat = "hh:mm:ss.zzz n";
					AMString = "AM";
					PMString = "PM";
				}
				if (Token.ArgumentTokens[7] != null) {
					EvaluateNextToken(Token.ArgumentTokens[7]);
					DecimalSeparator = Token.ArgumentTokens[7].Value.AsString[0];
				} else {
					DecimalSeparator = '.';
				}
				if (Token.ArgumentTokens[8] != null) {
					// The TRUE and FALSE strings are children of one token, and each falls back to
					// its default on its own.
					booleanFormat = Token.ArgumentTokens[8];
					if (booleanFormat.ArgumentTokens[0] != null) {
						EvaluateNextToken(booleanFormat.ArgumentTokens[0]);
						TrueString = booleanFormat.ArgumentTokens[0].Value.AsString;
					} else {
						TrueString = "TRUE";
					}
					if (booleanFormat.ArgumentTokens[1] != null) {
						EvaluateNextToken(booleanFormat.ArgumentTokens[1]);
						FalseString = booleanFormat.ArgumentTokens[1].Value.AsString;
					} else {
						FalseString = "FALSE";
					}
				} else {
					TrueString = "TRUE";
					FalseString = "FALSE";
				}
				// The header flag depends only on whether the token is present.
				if (Token.ArgumentTokens[9] != null) {
					IncludeHeader = true;
				} else {
					IncludeHeader = false;
				}
				if (Token.ArgumentTokens[10] != null) {
					EvaluateNextToken(Token.ArgumentTokens[10]);
					MaxRecords = Token.ArgumentTokens[10].Value.AsInteger;
				} else {
					// -1 is passed when no record limit is given.
					MaxRecords = -1;
				}
				DatabaseManager.ExportTable(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Value.AsString, ColumnList, Delimiter, Quoter, DateFormat, TimeFormat, AMString, PMString, DecimalSeparator, TrueString, FalseString, IncludeHeader, MaxRecords);
			}
			catch (System.Exception Error) {
				Borland.Delphi.Units.System.ahy = Error;
				Ex = Error;
				DatabaseManager.SessionManager.HandleException(Ex, 127);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Argument layout: [0] is a seek token whose TokenID selects next, prior, first, last, an
		/// absolute sequence number, or a relative move. [1] names the cursor, and [2] is an
		/// optional INTO list. Any other TokenID leaves the cursor where it is.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateFETCH(edbexpr.TEDBExprToken Token) {
			TEDBStatementValue Statement;
			edbexpr.TEDBExprToken Assignment;
			int i, LastIndex;
			edbexpr.TEDBExprToken Result = null;
			Statement = Token.ArgumentTokens[1].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
			Statement.CheckCursorOpen(Token.ArgumentTokens[1].SourceToken.Name);
			int SequenceNumber;
			edbcursor.TEDBCursorColumn Column;
			edbexpr.TEDBExprToken SeekToken = Token.ArgumentTokens[0];
			switch (SeekToken.TokenID) {
			case 0:
				Statement.ResultCursor.Next();
				break;
			case 1:
				Statement.ResultCursor.Prior();
				break;
			case 2:
				Statement.ResultCursor.First();
				break;
			case 3:
				Statement.ResultCursor.Last();
				break;
			case 4:
				EvaluateNextToken(SeekToken.ArgumentTokens[0]);
				Statement.ResultCursor.SetToSequenceNumber(SeekToken.ArgumentTokens[0].Value.AsInteger);
				break;
			case 5:
				EvaluateNextToken(SeekToken.ArgumentTokens[0]);
				SequenceNumber = SeekToken.ArgumentTokens[0].Value.AsInteger;
				// A relative move takes one step at a time and stops early at BoF or EoF. For
				// example, -3 calls Prior at most 3 times, 2 calls Next at most twice, and 0 does
				// not move.
				if (SequenceNumber < 0) {
					for (i = 0; !(Statement.ResultCursor.BoF || i >= -SequenceNumber); i ++) {
						Statement.ResultCursor.Prior();
					}
				}
				else if (SequenceNumber > 0) {
					for (i = 0; !(Statement.ResultCursor.EoF || i >= SequenceNumber); i ++) {
						Statement.ResultCursor.Next();
					}
				}
				break;
			}
			// The current row is read into ResultCursorRow before the INTO assignments, so they
			// copy from the row just reached.
			Statement.ResultCursor.GetCurrentRow(Statement.ResultCursorRow, false);
			if (Token.ArgumentTokens[2] != null) {
				edbexpr.TEDBExprToken IntoListToken = Token.ArgumentTokens[2];
				{
					LastIndex = IntoListToken.NumArguments - 1;
					i = 0;
					if (i <= LastIndex) {
						LastIndex++;
						do {
							Assignment = IntoListToken.ArgumentTokens[i];
							// The target token is evaluated before values are assigned into it. A
							// named LeftToken picks the column by name; otherwise the column is
							// the one at the same position as the list entry.
							EvaluateNextToken(Assignment.RightToken);
							if (Assignment.LeftToken != null) {
								Column = Statement.ResultCursor.CursorColumns.FindByName(Assignment.LeftToken.Name, true) as edbcursor.TEDBCursorColumn;
							} else {
								Column = Statement.ResultCursor.CursorColumns[i];
							}
							// The value is read by the column's SourceColumn.Position in the row
							// buffer, not by the cursor column's own index.
							Assignment.RightToken.Value.Assign(Statement.ResultCursorRow.Values.Items[Column.SourceColumn.Position]);
							i ++;
						} while (!(i == LastIndex));
					}
				}
			}
			return Result;
		}

		protected internal edbexpr.TEDBExprToken EvaluateFOR(edbexpr.TEDBExprToken Token) {
			edbexpr.TEDBExprToken Result = null;
			return Result;
		}
	} // TEDBDatabaseEvaluator
} // edblocal
