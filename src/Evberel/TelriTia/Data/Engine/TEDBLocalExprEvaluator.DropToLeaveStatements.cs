/*
 * Runs the statement-level part of the local evaluator's SQL and procedure language: DROP, EMPTY
 * TABLE, ENABLE, EXECUTE, EXPORT/IMPORT TABLE, FETCH, GRANT, IF, INSERT into a cursor, and the
 * ITERATE/LEAVE markers. Each handler reads its operands from fixed slots of Token.ArgumentTokens
 * and evaluates optional expression slots with EvaluateNextToken before use. It then forwards the
 * work to the current database manager or its session manager, both taken from FContext. Most
 * handlers catch a failure, pass it to HandleException with their own fixed code, and rethrow the
 * original exception. Handlers return null unless they carry a control-flow token back to the
 * caller.
 */
using System;

namespace Evberel.TelriTia.Data.Engine
{
	public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator
	{
		/// <summary>
		/// Drops the object named in argument 0. This method shows the pattern most handlers in
		/// this file share: they take the manager from FContext once, before the try, so the catch
		/// block reports on the same manager. A bare throw follows HandleException, so the caller
		/// still receives the original exception and its stack trace.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPTABLE(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				LDatabaseManager.DropTable(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 122);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Text filters are removed through the session manager, not the database manager, so only
		/// the session manager is kept in the local variable.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPTEXTFILTER(TEDBExprToken Token)
		{
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				LSessionManager.DropTextFilter(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 102);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// The drop call takes argument 2 first and argument 0 second, which is the reverse of the
		/// token's slot order. Keep that order if the grammar's slots change.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPTRIGGER(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				LDatabaseManager.DropTrigger(Token.ArgumentTokens[2].Name, Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 152);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Follows the same pattern as the other drop handlers, with the user name in argument 0
		/// and its own error code for HandleException.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPUSER(TEDBExprToken Token)
		{
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				LSessionManager.DropUser(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 62);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// The view name in argument 0 is passed as it stands; the database manager does the
		/// removal.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPVIEW(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				LDatabaseManager.DropView(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 132);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Word generators, like text filters and users, are dropped through the session manager.
		/// </summary>
		protected internal TEDBExprToken EvaluateDROPWORDGEN(TEDBExprToken Token)
		{
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				LSessionManager.DropWordGenerator(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 112);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Argument 1 is an optional clause, and only whether it is present matters. A non-null
		/// token becomes true for EmptyTable's second parameter, and its value is never evaluated.
		/// </summary>
		protected internal TEDBExprToken EvaluateEMPTYTABLE(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				LDatabaseManager.EmptyTable(Token.ArgumentTokens[0].Name, (Token.ArgumentTokens[1] != null));
			}
			catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 129);
                throw;
			}
			return RETURN;
		}
		/// <summary>
		/// Sends ENABLE on to a sub-handler chosen from FEnableStatementsTable by the token's
		/// TokenID. The index is shifted down by one, so TokenID 1 selects entry 0. The table must
		/// therefore have an entry for every TokenID the parser can give an ENABLE token.
		/// </summary>
		protected internal TEDBExprToken EvaluateENABLE(TEDBExprToken Token)
		{
			TEDBExprToken RETURN = FEnableStatementsTable[Token.TokenID - 1].Invoke(Token);
			return RETURN;
		}
		/// <summary>
		/// A null argument 0 means no job was named, so every job is enabled. Otherwise only the
		/// named job is enabled.
		/// </summary>
		protected internal TEDBExprToken EvaluateENABLEJOB(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				if (Token.ArgumentTokens[0] == null)
					LDatabaseManager.SessionManager.EngineManager.EnableJobs();
				else
					LDatabaseManager.SessionManager.EngineManager.EnableJob(Token.ArgumentTokens[0].Name);
				// Runs after either branch, so the session's jobs table is reset whether one job
				// or all jobs were enabled.
				LDatabaseManager.SessionManager.ResetJobsTable();
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 96);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Argument 2 names the object that holds the triggers, and argument 0 names a trigger.
		/// When argument 0 is null, every trigger on that object is enabled.
		/// </summary>
		protected internal TEDBExprToken EvaluateENABLETRIGGER(TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				if (Token.ArgumentTokens[0] == null)
					LDatabaseManager.EnableTriggers(Token.ArgumentTokens[2].Name);
				else
					LDatabaseManager.EnableTrigger(Token.ArgumentTokens[2].Name, Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 155);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Runs a statement held in a procedure variable. The parameter list in argument 1 is
		/// evaluated first, so its values are ready before Execute reads them. The source position
		/// of argument 0 goes along with the call, so errors can point at the EXECUTE site.
		/// </summary>
		protected internal TEDBExprToken EvaluateEXECUTE(TEDBExprToken Token)
		{
			TEDBStatementValue LStatementValue;
			TEDBExprToken RETURN = null;
			EvaluateParams(Token.ArgumentTokens[1]);
			LStatementValue = (Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue);
			LStatementValue.Execute(Token.ArgumentTokens[1], Token.ArgumentTokens[0].Line, Token.ArgumentTokens[0].Col);
			return RETURN;
		}
		/// <summary>
		/// Builds a statement from the string value of argument 0 and runs it at once. The leftmost
		/// token of the command expression is looked up before evaluation, and its Line and Col
		/// become the position given in any error. Input parameters are copied into the prepared
		/// statement, it executes, output parameters are copied back, and the result cursor is
		/// freed straight away.
		/// </summary>
		protected internal TEDBExprToken EvaluateEXECUTEIMMEDIATE(TEDBExprToken Token)
		{
			TEDBExprToken LLeftMostToken;
			Exception LException;
			TEDBLocalDatabaseManager LDatabaseManager;
			TEDBExprToken LCommand;
			TEDBLocalStatementManager LStatementManager = null;
			TEDBCursor LCursor = null;
			object LCursorObject;
			object LStatementManagerObject;
			TEDBExprToken RETURN = null;
			LLeftMostToken = Evberel.TelriTia.Data.Engine.Units.edbexpr.GetLeftMostToken(Token.ArgumentTokens[0]);
			EvaluateNextToken(Token.ArgumentTokens[0]);
			EvaluateParams(Token.ArgumentTokens[1]);
			LDatabaseManager = FContext.CurrentDatabaseManager;
			LCommand = Token.ArgumentTokens[0];
            // PrepareStatement is called outside the try/finally. If preparation throws, no
            // statement manager exists and the finally block does not run for it.
            LStatementManager = (LDatabaseManager.PrepareStatement(LCommand.Value.AsString, LLeftMostToken.Line, LLeftMostToken.Col) as TEDBLocalStatementManager);
			try
			{
				try
				{
					// Output parameters are read only after Execute returns. If execution throws,
					// the output variables keep the values they had before.
					AssignInputParams(Token.ArgumentTokens[1], LStatementManager.ParamValues);
					LCursor = LStatementManager.Execute();
					AssignOutputParams(Token.ArgumentTokens[1], LStatementManager.ParamValues);
					LCursorObject = LCursor;
					// FreeAndNil works through an object reference, so the cursor is boxed into an
					// object variable and cast back afterwards.
					Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LCursorObject);
					LCursor = (LCursorObject as TEDBCursor);
				}
				catch (Exception E)
				{
                    LException = E;
                    if (LException is EEDBException)
						throw new EEDBException((LException as EEDBException).ErrorCode,
                            Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)",
                                new string[] { 
                                    Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(LLeftMostToken.Line),
                                    Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(LLeftMostToken.Col),
								    (LException as EEDBException).ErrorMsg
							    }),
                            LLeftMostToken.Line,
                            LLeftMostToken.Col);
					throw new EEDBException(900,
                        Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)",
                            new string[] { 
                                Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(LLeftMostToken.Line),
                                Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(LLeftMostToken.Col),
				                LException.Message
			                }),
                        LLeftMostToken.Line,
                        LLeftMostToken.Col);
				}
			}
			finally
			{
				// Frees the prepared statement on success and on failure alike, so a failed
				// immediate execution does not leave it held.
				LStatementManagerObject = LStatementManager;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LStatementManagerObject);
				LStatementManager = (LStatementManagerObject as TEDBLocalStatementManager);
			}
			return RETURN;
		}
		/// <summary>
		/// Exports a table to a file, with formatting options taken from token slots 5 to 12 or
		/// from their defaults. Slot 0 gives the source and table names, slots 1 and 2 give further
		/// names, slot 3 is an optional field list, and slot 4's TokenID is the file type. Each
		/// option slot is evaluated with EvaluateNextToken before it is read.
		/// </summary>
		protected internal TEDBExprToken EvaluateEXPORTTABLE(TEDBExprToken Token)
		{
			int LFieldIndex;
			TEDBExprToken LFields;
			string[] LFieldNames = null;
			int LFileType;
			char LDelimiter;
			char LEscapeChar;
			string LDateFormat;
			string LTimeFormat;
			string LAMString;
			string LPMString;
			char LDecimalSeparator;
			string LTrueString;
			string LFalseString;
			bool LFixedFormat;
			int LOptions;
			TEDBLocalDatabaseManager LDatabaseManager;
			TEDBExprToken LFormatToken;
			Exception LException;
			TEDBExprToken RETURN = null;
			try
			{
				// asp compares strings and returns nonzero when they differ, so a non-empty
				// database name makes the statement open that database with an exclusive lock and
				// make it current.
				if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[0].DatabaseName, "") != 0)
					FContext.SetCurrentDatabaseManager(FContext.CurrentDatabaseManager.SessionManager.OpenDatabase(Token.ArgumentTokens[0].DatabaseName, TEDBLockType.ltExclusive) as TEDBLocalDatabaseManager);
				// The inner finally always calls ResetDatabaseManager, so a database switch made
				// above is undone even when the export fails.
				try
				{
					LDatabaseManager = FContext.CurrentDatabaseManager;
					if (Token.ArgumentTokens[3] != null)
					{
						LFields = Token.ArgumentTokens[3];
						// A missing field list gives an empty array rather than null. The zero
						// guard keeps a negative NumArguments from reaching the array constructor.
						LFieldNames = new string[LFields.NumArguments < 0 ? 0 : LFields.NumArguments];
						for (LFieldIndex = 0; LFieldIndex <= LFields.NumArguments - 1; LFieldIndex++)
							LFieldNames[LFieldIndex] = (string)LFields.ArgumentTokens[LFieldIndex].Name;
					}
					else
						LFieldNames = new string[0];
					LFileType = (int)Token.ArgumentTokens[4].TokenID;
					if (Token.ArgumentTokens[5] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[5]);
						// An empty delimiter string gives '\0'. A longer string gives only its
						// first character, so ";;" exports with ';'.
						LDelimiter = (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[5].Value.AsString, "") != 0 ? Token.ArgumentTokens[5].Value.AsString[0] : '\0');
					}
					else
						LDelimiter = ',';
					if (Token.ArgumentTokens[6] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[6]);
						// The escape character follows the delimiter's rule: first character, '\0'
						// when empty, '"' when the clause is absent.
						LEscapeChar = (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[6].Value.AsString, "") != 0 ? Token.ArgumentTokens[6].Value.AsString[0] : '\0');
					}
					else
						LEscapeChar = '"';
					if (Token.ArgumentTokens[7] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[7]);
						LDateFormat = (string)Token.ArgumentTokens[7].Value.AsString;
					}
					else
						LDateFormat = "yyyy-mm-dd";
					if (Token.ArgumentTokens[8] != null)
					{
						// The time-format token also holds the optional AM and PM strings in its
						// own argument slots 0 and 1. These are read only when a time format is
						// given; otherwise all three take defaults.
						EvaluateNextToken(Token.ArgumentTokens[8]);
						LTimeFormat = (string)Token.ArgumentTokens[8].Value.AsString;
						LFormatToken = Token.ArgumentTokens[8];
						if (LFormatToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[0]);
							LAMString = (string)LFormatToken.ArgumentTokens[0].Value.AsString;
						}
						else
							LAMString = "AM";
						if (LFormatToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[1]);
							LPMString = (string)LFormatToken.ArgumentTokens[1].Value.AsString;
						}
						else
							LPMString = "PM";
					}
					else
					{
						LTimeFormat = "hh:mm:ss.zzz";
						LAMString = "AM";
						LPMString = "PM";
					}
					if (Token.ArgumentTokens[9] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[9]);
						// Unlike the delimiter, the decimal separator is read with no empty-string
						// check, so an empty value reaches the indexer directly.
						LDecimalSeparator = (char)Token.ArgumentTokens[9].Value.AsString[0];
					}
					else
						LDecimalSeparator = '.';
					if (Token.ArgumentTokens[10] != null)
					{
						// Slot 10 holds the optional TRUE and FALSE spellings in its two
						// sub-slots. Either sub-slot may be left out and take its default.
						LFormatToken = Token.ArgumentTokens[10];
						if (LFormatToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[0]);
							LTrueString = (string)LFormatToken.ArgumentTokens[0].Value.AsString;
						}
						else
							LTrueString = "TRUE";
						if (LFormatToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[1]);
							LFalseString = (string)LFormatToken.ArgumentTokens[1].Value.AsString;
						}
						else
							LFalseString = "FALSE";
					}
					else
					{
						LTrueString = "TRUE";
						LFalseString = "FALSE";
					}
					// Fixed format depends only on whether slot 11 is present; the token's value
					// is not evaluated.
					if (Token.ArgumentTokens[11] != null)
						LFixedFormat = true;
					else
						LFixedFormat = false;
					if (Token.ArgumentTokens[12] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[12]);
						LOptions = Token.ArgumentTokens[12].Value.AsInteger;
					}
					else
						LOptions = -1;
					// Token.TokenID is passed alongside the file type from slot 4, so ExportTable
					// receives both the statement token's id and the chosen format.
					LDatabaseManager.ExportTable(Token.ArgumentTokens[0].SourceName, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LFieldNames, Token.TokenID, LFileType, LDelimiter, LEscapeChar, LDateFormat, LTimeFormat, LAMString, LPMString, LDecimalSeparator, LTrueString, LFalseString, LFixedFormat, LOptions);
				}
				finally
				{
					FContext.ResetDatabaseManager();
				}
			}
			catch (Exception E)
			{
                // The catch sits outside the inner finally, so CurrentDatabaseManager here is the
                // one restored by ResetDatabaseManager, not the database opened for the export.
                LException = E;
                FContext.CurrentDatabaseManager.SessionManager.HandleException(LException, 127);
                throw;
			}
			return RETURN;
		}
		/// <summary>
		/// Moves a procedure cursor and copies the current row into variables. The cursor's
		/// statement value is stored in argument 1 of the cursor declaration token, reached through
		/// SourceToken. CheckCursorOpen runs before any movement.
		/// </summary>
		protected internal TEDBExprToken EvaluateFETCH(TEDBExprToken Token)
		{
			TEDBExprToken LColumn;
			TEDBStatementValue LStatementValue;
			int I;
			TEDBCursorColumn LCursorColumn;
			TEDBExprToken RETURN = null;
			LStatementValue = (Token.ArgumentTokens[1].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue);
			LStatementValue.CheckCursorOpen(Token.ArgumentTokens[1].SourceToken.Name, Token.Line, Token.Col);
			// The fetch direction comes from the TokenID of argument 0: 1 next, 2 prior, 3 first,
			// 4 last, 5 absolute row, 6 relative move. Any other id leaves the cursor where it is,
			// and the current row is still read.
			switch (Token.ArgumentTokens[0].TokenID)
			{
				case 1:
					LStatementValue.ResultCursor.Next();
					break;
				case 2:
					LStatementValue.ResultCursor.Prior();
					break;
				case 3:
					LStatementValue.ResultCursor.First();
					break;
				case 4:
					LStatementValue.ResultCursor.Last();
					break;
				// Absolute positioning passes the evaluated row expression to SetToSequenceNumber
				// as it stands.
				case 5:
				{
					TEDBExprToken LRowToken = Token.ArgumentTokens[0];
					EvaluateNextToken(LRowToken.ArgumentTokens[0]);
					LStatementValue.ResultCursor.SetToSequenceNumber(LRowToken.ArgumentTokens[0].Value.AsInteger);
				}
					break;
				case 6:
				{
					TEDBExprToken LRowToken = Token.ArgumentTokens[0];
					EvaluateNextToken(LRowToken.ArgumentTokens[0]);
					// A relative move takes one step at a time and stops early at BoF or EoF. For
					// example, a delta of -3 from the second row calls Prior until BoF is reached,
					// without error. A delta of 0 does not move.
					int LDelta = LRowToken.ArgumentTokens[0].Value.AsInteger;
					if (LDelta < 0)
					{
						for (I = 0; !(LStatementValue.ResultCursor.BoF) && (I < -LDelta); I++)
							LStatementValue.ResultCursor.Prior();
					}
					else if (LDelta > 0)
					{
						for (I = 0; !(LStatementValue.ResultCursor.EoF) && (I < LDelta); I++)
							LStatementValue.ResultCursor.Next();
					}
				}
					break;
			}
			// The current row is copied into the shared ResultCursorRow buffer, and the column
			// assignments below read from that buffer.
			LStatementValue.ResultCursor.GetCurrentRow(LStatementValue.ResultCursorRow, false);
			if (Token.ArgumentTokens[2] != null)
			{
				TEDBExprToken LColumnsToken = Token.ArgumentTokens[2];
				for (I = 0; I <= LColumnsToken.NumArguments - 1; I++)
				{
					LColumn = LColumnsToken.ArgumentTokens[I];
					// A target with no variable (RightToken) is passed to CursorColumnsError,
					// which takes the cursor name, the "FETCH" keyword and the statement position.
					if (LColumn.RightToken == null)
						LStatementValue.CursorColumnsError(Token.ArgumentTokens[1].SourceToken.Name, "FETCH", Token.Line, Token.Col);
                    EvaluateNextToken(LColumn.RightToken);
                    // A column name in LeftToken is matched by name with FindByName. Without a
                    // name, the I-th target takes the I-th cursor column, so unnamed targets map
                    // by position.
                    if (LColumn.LeftToken != null)
					{
						EvaluateNextToken(LColumn.LeftToken);
						LCursorColumn = (LStatementValue.ResultCursor.CursorColumns.FindByName(LColumn.LeftToken.Value.AsString, true) as TEDBCursorColumn);
					}
					else
						LCursorColumn = LStatementValue.ResultCursor.CursorColumns[I];
					// Row values are indexed by the column's SourceColumn.Position, not by its
					// place in CursorColumns. This lets named targets appear in any order.
					LColumn.RightToken.Value.Assign(LStatementValue.ResultCursorRow.Values.Items[LCursorColumn.SourceColumn.Position]);
				}
			}
			return RETURN;
		}
		/// <summary>
		/// Sets the session's files store to the name in argument 0, through the session manager.
		/// </summary>
		protected internal TEDBExprToken EvaluateFILESSTORE(TEDBExprToken Token)
		{
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				LSessionManager.SetFilesStore(Token.ArgumentTokens[0].Name);
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 400);
                throw;
            }
			return RETURN;
		}
		protected internal TEDBExprToken EvaluateFOR(TEDBExprToken Token)
		{
			TEDBExprToken RETURN = null;
			return RETURN;
		}
		/// <summary>
		/// Grants each privilege named in argument 0 to each grantee in argument 2, on the object
		/// named in argument 1. Privilege names become numbers through GetPrivilegeNumber. The
		/// object's TokenType picks the target: databases and stores go through the session
		/// manager, and tables, views, procedures and functions go through the database manager.
		/// </summary>
		protected internal TEDBExprToken EvaluateGRANTPRIVILEGES(TEDBExprToken Token)
		{
			int I;
			int J;
			int PrivilegeNumber;
			TEDBLocalDatabaseManager LDatabaseManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LDatabaseManager = FContext.CurrentDatabaseManager;
			try
            {
				// Privileges form the outer loop and grantees the inner loop. If one grant throws,
				// the loop stops, and the grants already issued before it are not revisited here.
				for (I = 0; I <= Token.ArgumentTokens[0].NumArguments - 1; I++)
                {
					PrivilegeNumber = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetPrivilegeNumber(Token.ArgumentTokens[0].ArgumentTokens[I].Name);
					for (J = 0; J <= Token.ArgumentTokens[2].NumArguments - 1; J++)
                    {
						// A TokenType outside the six cases below matches no branch, so no grant
						// call is made for it.
						switch (Token.ArgumentTokens[1].TokenType)
						{
							case TEDBTokenType.ttDATABASE:
								LDatabaseManager.SessionManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedConfigObjectType.otDatabase, PrivilegeNumber);
								break;
							case TEDBTokenType.ttSTORE:
								LDatabaseManager.SessionManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedConfigObjectType.otStore, PrivilegeNumber);
								break;
							case TEDBTokenType.ttTABLE:
								LDatabaseManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otTable, PrivilegeNumber);
								break;
							case TEDBTokenType.ttVIEW:
								LDatabaseManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otView, PrivilegeNumber);
								break;
							case TEDBTokenType.ttPROCEDURE:
								LDatabaseManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otProcedure, PrivilegeNumber);
								break;
							case TEDBTokenType.ttFUNCTION:
								LDatabaseManager.GrantPrivilege(Token.ArgumentTokens[2].ArgumentTokens[J].Name, (string)Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otFunction, PrivilegeNumber);
								break;
						}
					}
				}
			}
            catch (Exception E)
            {
                LException = E;
                LDatabaseManager.SessionManager.HandleException(LException, 80);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Argument 0 lists roles and argument 1 lists grantees. GrantRole takes the grantee first,
		/// so every grantee receives every role.
		/// </summary>
		protected internal TEDBExprToken EvaluateGRANTROLES(TEDBExprToken Token)
		{
			int I;
			int J;
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				for (I = 0; I <= Token.ArgumentTokens[0].NumArguments - 1; I++)
                {
					for (J = 0; J <= Token.ArgumentTokens[1].NumArguments - 1; J++)
						LSessionManager.GrantRole(Token.ArgumentTokens[1].ArgumentTokens[J].Name, Token.ArgumentTokens[0].ArgumentTokens[I].Name);
				}
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 82);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Argument 0 holds the conditions and argument 1 holds the blocks at matching indexes. The
		/// first true condition runs its block and ends the statement. A null condition marks a
		/// block that runs without a test. For example, with conditions [false, true, null], only
		/// block 1 runs. With conditions [false, false, null], block 2 runs.
		/// </summary>
		protected internal TEDBExprToken EvaluateIF(TEDBExprToken Token)
		{
			TEDBExprToken LExprToken;
			int I;
			TEDBExprToken RETURN = null;
			LExprToken = Token.ArgumentTokens[0];
			for (I = 0; I <= LExprToken.NumArguments - 1; I++)
            {
				if (LExprToken.ArgumentTokens[I] != null)
                {
					EvaluateExpression(LExprToken.ArgumentTokens[I]);
					// A stop state after evaluating a condition ends the IF at once, so no block
					// runs.
					if (FContext.EvaluationState == TEDBEvaluationState.esStop)
						break;
					else if (LExprToken.ArgumentTokens[I].Value.AsBoolean)
                    {
						TEDBExprToken LBlockToken = Token.ArgumentTokens[1];
						// The block's result is returned as is, so an ITERATE or LEAVE token
						// raised inside the block reaches the enclosing construct.
						RETURN = EvaluateBlock(LBlockToken.ArgumentTokens[I]);
						break;
					}
				}
				else
                {
					TEDBExprToken LBlockToken = Token.ArgumentTokens[1];
					RETURN = EvaluateBlock(LBlockToken.ArgumentTokens[I]);
					// After an untested block the loop only breaks on a stop state. Otherwise it
					// moves on to the next index.
					if (FContext.EvaluationState == TEDBEvaluationState.esStop)
						break;
				}
			}
			return RETURN;
		}
		/// <summary>
		/// Works as the mirror of EvaluateEXPORTTABLE. It uses the same slot layout, the same
		/// defaults and the same exclusive database switch, but calls ImportTable and reports
		/// failures with its own error code.
		/// </summary>
		protected internal TEDBExprToken EvaluateIMPORTTABLE(TEDBExprToken Token)
		{
			int LFieldIndex;
			TEDBExprToken LFields;
			string[] LFieldNames = null;
			int LFileType;
			char LDelimiter;
			char LEscapeChar;
			string LDateFormat;
			string LTimeFormat;
			string LAMString;
			string LPMString;
			char LDecimalSeparator;
			string LTrueString;
			string LFalseString;
			bool LFixedFormat;
			int LOptions;
			TEDBLocalDatabaseManager LDatabaseManager;
			TEDBExprToken LFormatToken;
			Exception LException;
			TEDBExprToken RETURN = null;
			try
			{
				// A non-empty database name opens that database exclusively and makes it current
				// for the import. ResetDatabaseManager in the inner finally restores the previous
				// one.
				if (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[0].DatabaseName, "") != 0)
					FContext.SetCurrentDatabaseManager(FContext.CurrentDatabaseManager.SessionManager.OpenDatabase(Token.ArgumentTokens[0].DatabaseName, TEDBLockType.ltExclusive) as TEDBLocalDatabaseManager);
				try
				{
					LDatabaseManager = FContext.CurrentDatabaseManager;
					if (Token.ArgumentTokens[3] != null)
					{
						LFields = Token.ArgumentTokens[3];
						LFieldNames = new string[LFields.NumArguments < 0 ? 0 : LFields.NumArguments];
						for (LFieldIndex = 0; LFieldIndex <= LFields.NumArguments - 1; LFieldIndex++)
							LFieldNames[LFieldIndex] = (string)LFields.ArgumentTokens[LFieldIndex].Name;
					}
					else
						LFieldNames = new string[0];
					LFileType = (int)Token.ArgumentTokens[4].TokenID;
					if (Token.ArgumentTokens[5] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[5]);
						// As on export, an empty delimiter string becomes '\0' and an absent
						// clause becomes ','.
						LDelimiter = (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[5].Value.AsString, "") != 0 ? Token.ArgumentTokens[5].Value.AsString[0] : '\0');
					}
					else
						LDelimiter = ',';
					if (Token.ArgumentTokens[6] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[6]);
						LEscapeChar = (Borland.Delphi.Units.System.asp(Token.ArgumentTokens[6].Value.AsString, "") != 0 ? Token.ArgumentTokens[6].Value.AsString[0] : '\0');
					}
					else
						LEscapeChar = '"';
					if (Token.ArgumentTokens[7] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[7]);
						LDateFormat = (string)Token.ArgumentTokens[7].Value.AsString;
					}
					else
						LDateFormat = "yyyy-mm-dd";
					if (Token.ArgumentTokens[8] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[8]);
						LTimeFormat = (string)Token.ArgumentTokens[8].Value.AsString;
						LFormatToken = Token.ArgumentTokens[8];
						if (LFormatToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[0]);
							LAMString = (string)LFormatToken.ArgumentTokens[0].Value.AsString;
						}
						else
							LAMString = "AM";
						if (LFormatToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[1]);
							LPMString = (string)LFormatToken.ArgumentTokens[1].Value.AsString;
						}
						else
							LPMString = "PM";
					}
					else
					{
						LTimeFormat = "hh:mm:ss.zzz";
						LAMString = "AM";
						LPMString = "PM";
					}
					// The decimal separator is the first character of the value, with no
					// empty-string check.
					if (Token.ArgumentTokens[9] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[9]);
						LDecimalSeparator = (char)Token.ArgumentTokens[9].Value.AsString[0];
					}
					else
						LDecimalSeparator = '.';
					if (Token.ArgumentTokens[10] != null)
					{
						LFormatToken = Token.ArgumentTokens[10];
						if (LFormatToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[0]);
							LTrueString = (string)LFormatToken.ArgumentTokens[0].Value.AsString;
						}
						else
							LTrueString = "TRUE";
						if (LFormatToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(LFormatToken.ArgumentTokens[1]);
							LFalseString = (string)LFormatToken.ArgumentTokens[1].Value.AsString;
						}
						else
							LFalseString = "FALSE";
					}
					else
					{
						LTrueString = "TRUE";
						LFalseString = "FALSE";
					}
					if (Token.ArgumentTokens[11] != null)
						LFixedFormat = true;
					else
						LFixedFormat = false;
					if (Token.ArgumentTokens[12] != null)
					{
						EvaluateNextToken(Token.ArgumentTokens[12]);
						LOptions = Token.ArgumentTokens[12].Value.AsInteger;
					}
					else
						LOptions = -1;
					// Token.TokenID is passed together with the file type from slot 4.
					LDatabaseManager.ImportTable(Token.ArgumentTokens[0].SourceName, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LFieldNames, Token.TokenID, LFileType, LDelimiter, LEscapeChar, LDateFormat, LTimeFormat, LAMString, LPMString, LDecimalSeparator, LTrueString, LFalseString, LFixedFormat, LOptions);
				}
				finally
				{
					FContext.ResetDatabaseManager();
				}
			}
			catch (Exception E)
			{
                // Reports through the manager restored by the inner finally, not through the
                // database opened for the import.
                LException = E;
                FContext.CurrentDatabaseManager.SessionManager.HandleException(LException, 126);
                throw;
			}
			return RETURN;
		}
		/// <summary>
		/// Sets the session's information collation. When no name is given, an empty string is
		/// passed instead of null.
		/// </summary>
		protected internal TEDBExprToken EvaluateINFOCOLLATE(TEDBExprToken Token)
		{
			TEDBLocalSessionManager LSessionManager;
            Exception LException;
			TEDBExprToken RETURN = null;
			LSessionManager = FContext.CurrentDatabaseManager.SessionManager;
			try
            {
				if (Token.ArgumentTokens[0] != null)
					LSessionManager.SetInformationCollation(Token.ArgumentTokens[0].Name);
				else
					LSessionManager.SetInformationCollation("");
			}
            catch (Exception E)
            {
                LException = E;
                LSessionManager.HandleException(LException, 10);
                throw;
            }
			return RETURN;
		}
		/// <summary>
		/// Adds a row to a procedure cursor from variables or expressions. The shared row buffer is
		/// initialized first, so columns not listed do not keep values from an earlier FETCH.
		/// </summary>
		protected internal TEDBExprToken EvaluateINSERTCURSOR(TEDBExprToken Token)
		{
			TEDBExprToken LColumn;
			TEDBStatementValue LStatementValue;
			int I;
			TEDBCursorColumn LCursorColumn;
			TEDBExprToken RETURN = null;
			LStatementValue = (Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue);
			LStatementValue.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
			LStatementValue.ResultCursorRow.Initialize();
			TEDBExprToken LColumnsToken = Token.ArgumentTokens[1];
			for (I = 0; I <= LColumnsToken.NumArguments - 1; I++)
			{
				LColumn = LColumnsToken.ArgumentTokens[I];
				// Targets with no value expression go to CursorColumnsError with the "INSERT"
				// keyword, as FETCH does for targets with no variable.
				if (LColumn.RightToken == null)
					LStatementValue.CursorColumnsError(Token.ArgumentTokens[0].SourceToken.Name, "INSERT", Token.Line, Token.Col);
                EvaluateNextToken(LColumn.RightToken);
                // Named columns are found with FindByName. Unnamed entries map by position to the
                // I-th cursor column.
                if (LColumn.LeftToken != null)
				{
					EvaluateNextToken(LColumn.LeftToken);
					LCursorColumn = (LStatementValue.ResultCursor.CursorColumns.FindByName(LColumn.LeftToken.Value.AsString, true) as TEDBCursorColumn);
				}
				else
					LCursorColumn = LStatementValue.ResultCursor.CursorColumns[I];
				// Copies in the opposite direction to FETCH: the evaluated expression value goes
				// into the row buffer at the column's SourceColumn.Position.
				LStatementValue.ResultCursorRow.Values.Items[LCursorColumn.SourceColumn.Position].Assign(LColumn.RightToken.Value);
			}
			// The row is inserted only after all listed columns are filled.
			LStatementValue.ResultCursor.Insert(LStatementValue.ResultCursorRow);
			return RETURN;
		}
		/// <summary>
		/// Returns the ITERATE token itself instead of null. The non-null result passes back
		/// through EvaluateBlock and EvaluateIF, so an enclosing construct can see it and act on
		/// it.
		/// </summary>
		protected internal TEDBExprToken EvaluateITERATE(TEDBExprToken Token)
		{
			TEDBExprToken RETURN = Token;
			return RETURN;
		}
		/// <summary>
		/// Like ITERATE, it returns the token so that a LEAVE raised inside nested blocks reaches
		/// the construct it names.
		/// </summary>
		protected internal TEDBExprToken EvaluateLEAVE(TEDBExprToken Token)
		{
			TEDBExprToken RETURN = Token;
			return RETURN;
		}
	}
}
