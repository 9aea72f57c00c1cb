/*
 * Runs parsed statement tokens for ALTER (table, text filter, text index, trigger, user, view,
 * word generator), BACKUP, CALL, CASE, CLOSE, COMMIT and CREATE against the current local database
 * manager and its session manager. Most handlers follow one shape: a Begin call on a manager
 * returns a working object, helpers copy the token's arguments onto it, then End commits it. If
 * anything throws, an inner catch calls the matching Cancel and rethrows, and an outer catch
 * passes the exception with an operation code to the session manager's HandleException before
 * rethrowing it again. Generic CREATE tokens are routed through a dispatch table indexed by token
 * id.
 */
#define VER160
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Classes;
using edbconfig;
using edbcs;
using edbcstypes;
using edbdfcstypes;
using edbeval;
using edbexpr;
using edbmodvcmds;
using edbstring;
namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBDatabaseEvaluator : TEDBExprEvaluator
	{
		/// <summary>
		/// Database manager every handler here works through; each handler reads SessionManager
		/// from it, so it must be set before any statement runs.
		/// </summary>
		internal TEDBLocalDatabaseManager FCurDatabaseManager;
		/// <summary>
		/// Handlers for CREATE statements, indexed by a token's TokenID minus one in
		/// EvaluateCREATE.
		/// </summary>
		internal TEDBStatementEvaluator[] FCreateStatementsTable;
		#region Protected

		#region Statement Handlers

		/// <summary>
		/// Applies every action in the action list (argument 2) to a maintenance copy of the table,
		/// then applies the optional table settings in arguments 3 to 10. Returns null.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERTABLE(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			string TempTableName;
			int I;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBBaseTable MaintenanceTable = default(TEDBBaseTable);
			TEDBBaseTable NewMaintenanceTable;
			TEDBColumn Column;
			TEDBConstraint Constraint;
			int NewPosition;
			DatabaseManager = FCurDatabaseManager;
			// Argument 0 carries the table name; it is read before the try so both catch paths can
			// rely on the locals set above.
			TempTableName = Token.ArgumentTokens[0].Name;
			try
			{
				// BeginAlterTable gives NewMaintenanceTable, and CreateMaintenanceTable builds the
				// object all actions edit; both are later handed to EndAlterTable or
				// CancelAlterTable together.
				NewMaintenanceTable = DatabaseManager.BeginAlterTable(TempTableName);
				MaintenanceTable = DatabaseManager.CreateMaintenanceTable(NewMaintenanceTable, false);
				try
				{
					{
						// Both flags start false and are raised only by the actions or options
						// below that need them; they stay on the maintenance table when it reaches
						// EndAlterTable.
						MaintenanceTable.AlterRequiresCopy = false;
						MaintenanceTable.AlterRequiresUpdate = false;
						TEDBExprToken AlterActions = Token.ArgumentTokens[2];
						// Inclusive upper bound, so an empty action list (NumArguments 0) gives -1
						// and the loop body never runs.
						int FORLIM = AlterActions.NumArguments - 1;
						for (I = 0; I <= FORLIM; I++)
						{
							TEDBExprToken AlterAction = AlterActions.ArgumentTokens[I];
							switch (AlterAction.TokenOperator)
							{
								case TEDBTokenOperator.toADD:
									// The target token's type decides between column and
									// constraint handling; any type other than ttCOLUMN is treated
									// as a constraint.
									if (AlterAction.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN)
									{
										EvaluateTableColumnAdd(MaintenanceTable, AlterAction.ArgumentTokens[0]);
									}
									else
									{
										EvaluateTableConstraintAdd(MaintenanceTable, AlterAction.ArgumentTokens[0]);
									}
									// Adding a column or constraint always marks the table as
									// needing a copy, whatever the helper did.
									MaintenanceTable.AlterRequiresCopy = true;
									break;
								case TEDBTokenOperator.toALTER:
									if (AlterAction.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN)
									{
										// FindByName is called with true, and its result is used
										// with no null check before CheckSystemObject.
										Column = MaintenanceTable.Columns.FindByName(AlterAction.ArgumentTokens[0].Name, true)
											as TEDBColumn;
										Column.CheckSystemObject();
										// A TokenOperator of zero sends the whole column token to
										// EvaluateTableColumnAlter; any other value selects one
										// targeted change in the switch below.
										if (AlterAction.ArgumentTokens[0].TokenOperator == 0)
										{
											EvaluateTableColumnAlter(MaintenanceTable, Column, AlterAction.ArgumentTokens[0]);
										}
										else
										{
											TEDBExprToken ColumnToken = AlterAction.ArgumentTokens[0];
											switch (ColumnToken.TokenOperator)
											{
												case TEDBTokenOperator.toMOVECOLUMN:
													// The new position is an expression (argument 6 of
													// the column token) and must be evaluated before its
													// Value is read.
													EvaluateNextToken(ColumnToken.ArgumentTokens[6]);
													NewPosition = ColumnToken.ArgumentTokens[6].Value.AsInteger;
													// Positions beyond the end are clamped to the column
													// count; for example, moving to 9 in a 5-column
													// table uses 5.
													if (NewPosition > MaintenanceTable.Columns.Count)
													{
														NewPosition = MaintenanceTable.Columns.Count;
													}
													// The column is removed from its current position
													// and re-inserted, and because the column order
													// changes the table is marked for a copy.
													MaintenanceTable.Columns.Delete(Column.Position);
													MaintenanceTable.Columns.Insert(NewPosition, Column);
													MaintenanceTable.AlterRequiresCopy = true;
													break;
												case TEDBTokenOperator.toSETDEFAULT:
													Column.Defaulted = true;
													// The default is stored as the raw constant text of
													// argument 2, not as an evaluated value.
													Column.DefaultExpr.Expression = ColumnToken.ArgumentTokens[2].TokenConstant;
													break;
												case TEDBTokenOperator.toDROPDEFAULT:
													Column.Defaulted = false;
													// Dropping the default clears both the flag and the
													// stored expression text.
													Column.DefaultExpr.Expression = "";
													break;
												case TEDBTokenOperator.toSETDESC:
													// A null description token leaves the description
													// unchanged.
													if (ColumnToken.ArgumentTokens[5] != null)
													{
														EvaluateNextToken(ColumnToken.ArgumentTokens[5]);
														Column.Description = ColumnToken.ArgumentTokens[5].Value.AsString;
													}
													break;
												// The new seed value comes from argument 7; this
												// raises AlterRequiresUpdate rather than
												// AlterRequiresCopy.
												case TEDBTokenOperator.toRESTARTIDENTITY:
													EvaluateNextToken(ColumnToken.ArgumentTokens[7]);
													Column.SeedValue = ColumnToken.ArgumentTokens[7].Value.AsInteger;
													Column.AlterRestartIdentity = true;
													MaintenanceTable.AlterRequiresUpdate = true;
													break;
											}
										}
									}
									else
									{
										// Constraints go through the same lookup-and-check as
										// columns. Their only targeted change handled here is the
										// description; any other nonzero operator falls through
										// the switch with no effect.
										Constraint = MaintenanceTable.Constraints.FindByName(
											AlterAction.ArgumentTokens[0].Name, true) as TEDBConstraint;
										Constraint.CheckSystemObject();
										if (AlterAction.ArgumentTokens[0].TokenOperator == 0)
										{
											EvaluateTableConstraintAlter(MaintenanceTable, Constraint, AlterAction.ArgumentTokens[0]);
										}
										else
										{
											TEDBExprToken ConstraintToken = AlterAction.ArgumentTokens[0];
											switch (ConstraintToken.TokenOperator)
											{
												case TEDBTokenOperator.toSETDESC:
													if (ConstraintToken.ArgumentTokens[5] != null)
													{
														EvaluateNextToken(ConstraintToken.ArgumentTokens[5]);
														Constraint.Description = ConstraintToken.ArgumentTokens[5].Value.AsString;
													}
													break;
											}
										}
									}
									break;
								// Dropping a column or constraint, like adding one, always marks
								// the table for a copy.
								case TEDBTokenOperator.toDROP:
									if (AlterAction.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN)
									{
										EvaluateTableColumnDrop(MaintenanceTable, AlterAction.ArgumentTokens[0]);
									}
									else
									{
										EvaluateTableConstraintDrop(MaintenanceTable, AlterAction.ArgumentTokens[0]);
									}
									MaintenanceTable.AlterRequiresCopy = true;
									break;
							}
						}
						MaintenanceTable.Compile();
						MaintenanceTable.Decompile();
						// Each table option is optional; a null argument leaves the current
						// setting. Encryption, index page size and blob block size also raise
						// AlterRequiresCopy, but description, user version and the three buffer
						// sizes do not.
						if (Token.ArgumentTokens[3] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[3]);
							MaintenanceTable.Description = Token.ArgumentTokens[3].Value.AsString;
						}
						if (Token.ArgumentTokens[4] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[4]);
							MaintenanceTable.UserVersion = Token.ArgumentTokens[4].Value.AsCurrency;
						}
						if (Token.ArgumentTokens[5] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[5]);
							MaintenanceTable.Encrypted = Token.ArgumentTokens[5].Value.AsBoolean;
							MaintenanceTable.AlterRequiresCopy = true;
						}
						if (Token.ArgumentTokens[6] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[6]);
							MaintenanceTable.IndexPageSize = Token.ArgumentTokens[6].Value.AsInteger;
							MaintenanceTable.AlterRequiresCopy = true;
						}
						if (Token.ArgumentTokens[7] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[7]);
							MaintenanceTable.BlobBlockSize = Token.ArgumentTokens[7].Value.AsInteger;
							MaintenanceTable.AlterRequiresCopy = true;
						}
						if (Token.ArgumentTokens[8] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[8]);
							MaintenanceTable.MaxRowBufferSize = Token.ArgumentTokens[8].Value.AsInteger;
						}
						if (Token.ArgumentTokens[9] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[9]);
							MaintenanceTable.MaxIndexBufferSize = Token.ArgumentTokens[9].Value.AsInteger;
						}
						if (Token.ArgumentTokens[10] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[10]);
							MaintenanceTable.MaxBlobBufferSize = Token.ArgumentTokens[10].Value.AsInteger;
						}
						// The catalog checks the primary key constraint on the finished
						// maintenance table before EndAlterTable takes it; a failure here still
						// reaches CancelAlterTable.
						DatabaseManager.Catalog.CheckForPrimaryKeyConstraint(MaintenanceTable);
						DatabaseManager.EndAlterTable(NewMaintenanceTable, ref MaintenanceTable);
					}
				}
				catch (Exception E)
				{
					// Cancel undoes the Begin/CreateMaintenanceTable pair, then the exception goes
					// on to the outer handler.
					DatabaseManager.CancelAlterTable(NewMaintenanceTable, ref MaintenanceTable);
					throw;
				}
			}
			catch (Exception E)
			{
				// Exceptions from Begin land here directly; those from later steps arrive after
				// the cancel. Either way they are reported as loAlterTable and rethrown unchanged.
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterTable);
				throw;
			}
			// Result is never assigned, so this handler returns null.
			return Result;
		}

		/// <summary>
		/// Changes only the description of the text filter named in argument 0; with no description
		/// token it still runs Begin and End.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERTEXTFILTER(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			TEDBTextFilter TextFilter;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				TextFilter = SessionManager.BeginAlterTextFilter(Token.ArgumentTokens[0].Name);
				try
				{
					if (Token.ArgumentTokens[3] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[3]);
						TextFilter.Description = Token.ArgumentTokens[3].Value.AsString;
					}
					SessionManager.EndAlterTextFilter(TextFilter);
				}
				catch (Exception E)
				{
					// Cancel releases the text filter taken by BeginAlterTextFilter.
					SessionManager.CancelAlterTextFilter(TextFilter);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterTextFilter);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Re-evaluates a text index definition on its table between BeginAlterIndex and
		/// EndAlterIndex.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERTEXTINDEX(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBIndex Index = default(TEDBIndex);
			TEDBLocalSessionManager SessionManager;
			TEDBBaseTable Table = default(TEDBBaseTable);
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				// Names from arguments 1 and 0 are passed in; BeginAlterIndex also fills Table by
				// reference for the helper and EndAlterIndex.
				Index = DatabaseManager.BeginAlterIndex(Token.ArgumentTokens[1].Name, ref Table,
					Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateTextIndex(Table, Index, Token);
					DatabaseManager.EndAlterIndex(Table, Index);
				}
				catch (Exception E)
				{
					// Unlike EvaluateCREATEINDEX, the cancel call here receives only the index.
					DatabaseManager.CancelAlterIndex(Index);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterTextIndex);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Same pattern as the text index handler, but for a trigger; the table name is taken from
		/// argument 2, not argument 1.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERTRIGGER(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBTrigger Trigger = default(TEDBTrigger);
			TEDBLocalSessionManager SessionManager;
			TEDBBaseTable Table = default(TEDBBaseTable);
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				Trigger = DatabaseManager.BeginAlterTrigger(Token.ArgumentTokens[2].Name, ref Table,
					Token.ArgumentTokens[0].Name);
				try
				{
					// EvaluateTrigger fills the trigger from the full statement token before
					// EndAlterTrigger stores it.
					EvaluateTrigger(Table, Trigger, Token);
					DatabaseManager.EndAlterTrigger(Table, Trigger);
				}
				catch (Exception E)
				{
					DatabaseManager.CancelAlterTrigger(Trigger);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterTrigger);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Alters the user named in argument 0 through the session manager; EvaluateUser applies
		/// the statement's settings.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERUSER(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBUser User = default(TEDBUser);
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				User = SessionManager.BeginAlterUser(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateUser(User, Token);
					SessionManager.EndAlterUser(User);
				}
				catch (Exception E)
				{
					SessionManager.CancelAlterUser(User);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterUser);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Alters the view named in argument 0 through the database manager with the same Begin,
		/// evaluate, End or Cancel steps.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERVIEW(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBView View = default(TEDBView);
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				View = DatabaseManager.BeginAlterView(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateView(View, Token);
					DatabaseManager.EndAlterView(View);
				}
				catch (Exception E)
				{
					DatabaseManager.CancelAlterView(View);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterView);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Changes only the description of the word generator named in argument 0; argument 2 is
		/// optional.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERWORDGEN(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBWordGenerator WordGenerator;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				WordGenerator = SessionManager.BeginAlterWordGenerator(Token.ArgumentTokens[0].Name);
				try
				{
					if (Token.ArgumentTokens[2] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[2]);
						WordGenerator.Description = Token.ArgumentTokens[2].Value.AsString;
					}
					SessionManager.EndAlterWordGenerator(WordGenerator);
				}
				catch (Exception E)
				{
					SessionManager.CancelAlterWordGenerator(WordGenerator);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loAlterWordGen);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Backs up the database named in argument 0 under the backup name in argument 1 to the
		/// path expression in argument 2, then writes a system log entry with the same details.
		/// </summary>
		protected internal TEDBExprToken EvaluateBACKUPDB(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			int I;
			TEDBExprToken TableList;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			// Starts as an empty array, so with no table list (argument 3 null) BackupDatabase
			// receives zero tables and the log reads "All Tables".
			string[] Tables = new string[]{};
			string Received, ReadAddress;
			string IncludedAddress;
			try
			{
				// The path is evaluated up front because both branches below read its value.
				EvaluateNextToken(Token.ArgumentTokens[2]);
				if (Token.ArgumentTokens[3] != null)
				{
					TableList = Token.ArgumentTokens[3];
					Tables = new string[TableList.NumArguments];
					Received = "";
					int FORLIM = TableList.NumArguments - 1;
					for (I = 0; I <= FORLIM; I++)
					{
						Tables[I] = TableList.ArgumentTokens[I].Name;
						// Besides filling the array, each name is appended to Received with ", "
						// as the separator for the log message.
						edbstring.Units.edbstring.AppendString(TableList.ArgumentTokens[I].Name, ref Received, ", ");
					}
				}
				else
				{
					Received = "All Tables";
				}
				// Argument 4 is an optional expression held in ReadAddress; it is passed to
				// BackupDatabase and logged as the description, empty when absent.
				if (Token.ArgumentTokens[4] != null)
				{
					EvaluateNextToken(Token.ArgumentTokens[4]);
					ReadAddress = Token.ArgumentTokens[4].Value.AsString;
				}
				else
				{
					ReadAddress = "";
				}
				// Argument 5 is an optional compression expression. When present its value is
				// passed and logged; when absent the fixed value 6 is passed and logged in its
				// place.
				if (Token.ArgumentTokens[5] != null)
				{
					EvaluateNextToken(Token.ArgumentTokens[5]);
					SessionManager.BackupDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name,
						Token.ArgumentTokens[2].Value.AsString, Tables, ReadAddress,
						Token.ArgumentTokens[5].Value.AsInteger, Token.ArgumentTokens[6] != null);
					// A non-null argument 6 is passed to BackupDatabase as true and logged as
					// "Yes"; otherwise false and "No".
					if (Token.ArgumentTokens[6] != null)
					{
						IncludedAddress = "Yes";
					}
					else
					{
						IncludedAddress = "No";
					}
					// LogEvent runs only after BackupDatabase returns, so a failed backup produces
					// no log entry, only the HandleException report.
					SessionManager.LogEvent(
						0, (int) TEDBSystemLogFileEvent.lgDatabaseBackup, 0,
						edbstring.Units.edbstring.FormatString("Database: %s Backup Name: %s Path: %s Tables: %s " +
						"Description: %s Compression: %s Catalog Included: %s",
							new string[]
							{
								Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Value.AsString,
								Received, ReadAddress, Token.ArgumentTokens[5].Value.AsString, IncludedAddress
							}));
				}
				else
				{
					SessionManager.BackupDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name,
						Token.ArgumentTokens[2].Value.AsString, Tables, ReadAddress, 6,
						Token.ArgumentTokens[6] != null);
					if (Token.ArgumentTokens[6] != null)
					{
						IncludedAddress = "Yes";
					}
					else
					{
						IncludedAddress = "No";
					}
					SessionManager.LogEvent(
						0, (int) TEDBSystemLogFileEvent.lgDatabaseBackup, 0,
						edbstring.Units.edbstring.FormatString("Database: %s Backup Name: %s Path: %s Tables: %s " +
						"Description: %s Compression: %s Catalog Included: %s",
							new string[]
							{
								Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Value.AsString,
								Received, ReadAddress,
								edbstring.Units.edbstring.IntToString(6), IncludedAddress
							}));
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loBackupDatabase);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Evaluates the path expression in argument 0 and sets it as the backups path through the
		/// session manager.
		/// </summary>
		protected internal TEDBExprToken EvaluateBACKUPSPATH(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				EvaluateNextToken(Token.ArgumentTokens[0]);
				SessionManager.SetBackupsPath(Token.ArgumentTokens[0].Value.AsString);
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loBackupsPath);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Evaluates the procedure reference in argument 0; the call's own result is not returned,
		/// so this returns null.
		/// </summary>
		protected internal TEDBExprToken EvaluateCALL(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			EvaluateProcRef(Token.ArgumentTokens[0]);
			return Result;
		}

		/// <summary>
		/// Argument 0 holds the condition tokens and argument 1 the blocks at the same indexes; the
		/// first true condition runs its block and ends the loop.
		/// </summary>
		protected internal TEDBExprToken EvaluateCASE(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			int I;
			TEDBExprToken ConditionTokens;
			ConditionTokens = Token.ArgumentTokens[0];
			int FORLIM = ConditionTokens.NumArguments - 1;
			for (I = 0; I <= FORLIM; I++)
			{
				// A null condition marks an unconditional branch: its block runs without a test,
				// and the loop does not break afterwards.
				if (ConditionTokens.ArgumentTokens[I] != null)
				{
					EvaluateNextToken(ConditionTokens.ArgumentTokens[I]);
					// For example, conditions false, true, true run only block 1, and its result
					// is what the method returns.
					if (ConditionTokens.ArgumentTokens[I].Value.AsBoolean)
					{
						TEDBExprToken BlockTokens = Token.ArgumentTokens[1];
						Result = EvaluateBlock(BlockTokens.ArgumentTokens[I]);
						break;
					}
				}
				else
				{
					TEDBExprToken BlockTokens = Token.ArgumentTokens[1];
					Result = EvaluateBlock(BlockTokens.ArgumentTokens[I]);
				}
			}
			return Result;
		}

		protected internal TEDBExprToken EvaluateCLOSE(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBStatementValue StatementValue;
			// The statement value comes from argument 1 of argument 0's source token and is cast
			// with as, so a value of any other type gives null here.
			StatementValue = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
			StatementValue.FreeResultCursor(true);
			return Result;
		}

		/// <summary>
		/// Commits on the current database manager. The first flag passed is false when argument 0
		/// is present and true when it is absent.
		/// </summary>
		protected internal TEDBExprToken EvaluateCOMMIT(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			if (Token.ArgumentTokens[0] != null)
			{
				FCurDatabaseManager.Commit(false, false);
			}
			else
			{
				FCurDatabaseManager.Commit(true, false);
			}
			return Result;
		}

		protected internal TEDBExprToken EvaluateCREATE(TEDBExprToken Token)
		{
			// TokenID is one-based: a token with id 1 runs handler 0. The chosen handler's result
			// becomes this method's result.
			TEDBExprToken Result = FCreateStatementsTable[Token.TokenID - 1].Invoke(Token);
			return Result;
		}

		/// <summary>
		/// Creates the database named in argument 0 through the session manager; EvaluateDatabase
		/// fills the container before EndCreateDatabase.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEDB(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			TEDBDatabaseContainer DatabaseContainer;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				DatabaseContainer = SessionManager.BeginCreateDatabase(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateDatabase(DatabaseContainer, Token);
					SessionManager.EndCreateDatabase(DatabaseContainer);
				}
				catch (Exception E)
				{
					SessionManager.CancelCreateDatabase(DatabaseContainer);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateDatabase);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates the function named in argument 0 through the database manager, with
		/// EvaluateFunction filling its definition.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEFUNC(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBFunction Func;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				Func = DatabaseManager.BeginCreateFunction(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateFunction(Func, Token);
					DatabaseManager.EndCreateFunction(Func);
				}
				catch (Exception E)
				{
					DatabaseManager.CancelCreateFunction(Func);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateFunc);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates an index on a table; BeginCreateIndex fills Table by reference for EvaluateIndex
		/// and EndCreateIndex.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEINDEX(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBIndex Index = default(TEDBIndex);
			TEDBLocalSessionManager SessionManager;
			TEDBBaseTable Table = default(TEDBBaseTable);
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				Index = DatabaseManager.BeginCreateIndex(Token.ArgumentTokens[1].Name, ref Table, Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateIndex(Table, Index, Token);
					DatabaseManager.EndCreateIndex(Table, Index);
				}
				catch (Exception E)
				{
					// The cancel call here receives both the table and the index.
					DatabaseManager.CancelCreateIndex(Table, Index);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateIndex);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates the job named in argument 0 through the session manager, with EvaluateJob
		/// filling its settings.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEJOB(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			TEDBJob Job;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				Job = SessionManager.BeginCreateJob(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateJob(Job, Token);
					SessionManager.EndCreateJob(Job);
				}
				catch (Exception E)
				{
					SessionManager.CancelCreateJob(Job);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateJob);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates a migrator bound to the module named in argument 1, with an optional description
		/// in argument 2.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEMIGRATOR(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			TEDBMigrator Migrator;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				Migrator = SessionManager.BeginCreateMigrator(Token.ArgumentTokens[0].Name);
				try
				{
					{
						// The module is looked up in the migrator's own configuration with
						// FindByName(..., true) and must then pass CheckModuleType with 400 before
						// the description is set.
						Migrator.Module = Migrator.Config.Modules.FindByName(Token.ArgumentTokens[1].Name, true)
							as TEDBModule;
						Migrator.Module.CheckModuleType(400);
						if (Token.ArgumentTokens[2] != null)
						{
							EvaluateNextToken(Token.ArgumentTokens[2]);
							Migrator.Description = Token.ArgumentTokens[2].Value.AsString;
						}
					}
					SessionManager.EndCreateMigrator(Migrator);
				}
				catch (Exception E)
				{
					SessionManager.CancelCreateMigrator(Migrator);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateMigrator);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates the procedure named in argument 0 through the database manager, with
		/// EvaluateProcedure filling its definition.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEPROC(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager DatabaseManager;
			TEDBProcedure Proc;
			TEDBLocalSessionManager SessionManager;
			SessionManager = FCurDatabaseManager.SessionManager;
			DatabaseManager = FCurDatabaseManager;
			try
			{
				Proc = DatabaseManager.BeginCreateProcedure(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateProcedure(Proc, Token);
					DatabaseManager.EndCreateProcedure(Proc);
				}
				catch (Exception E)
				{
					DatabaseManager.CancelCreateProcedure(Proc);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateProc);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates the role named in argument 0 through the session manager, with EvaluateRole
		/// filling its settings.
		/// </summary>
		protected internal TEDBExprToken EvaluateCREATEROLE(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager SessionManager;
			TEDBRole Role;
			SessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				Role = SessionManager.BeginCreateRole(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateRole(Role, Token);
					SessionManager.EndCreateRole(Role);
				}
				catch (Exception E)
				{
					SessionManager.CancelCreateRole(Role);
					throw;
				}
			}
			catch (Exception E)
			{
				SessionManager.HandleException(E, (int) TEDBLocalOperation.loCreateRole);
				throw;
			}
			return Result;
		}
		#endregion
		#endregion
	}
}
