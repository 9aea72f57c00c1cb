/*
 * Carries out one statement kind per method for the local evaluator. Each method receives a parsed
 * token whose ArgumentTokens hold the statement's operands, and most pass those names on to the
 * current database manager or its session manager. The administrative statements wrap that call in
 * a try/catch that reports the exception through SessionManager.HandleException with a
 * per-statement code and then rethrows it; those that log an event use the same code for LogEvent.
 * A null return means normal completion, while LOOP and REPEAT return a non-null token only to
 * pass on a signal owned by an outer construct. RENAME and RESET choose a more specific handler
 * from dispatch tables by TokenID.
 */
using System;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator {


        /// <summary>
        /// Argument 3 is the optional table list. Its names are collected both into vNames for
        /// LoadDatabaseUpdates and into vTablesAsString for the log text. For a list of Orders and
        /// Items, vNames is {"Orders","Items"}, and each name goes through AppendString with ", "
        /// as the separator. With no list, vNames is empty and the log says All Tables.
        /// </summary>
        protected internal TEDBExprToken EvaluateLOADDBUPDATES(TEDBExprToken Token) {
            int vLastIndex;
            TEDBExprToken vExprToken;
            int vCounter;
            TEDBLocalSessionManager vSessionManager;


            // tryResult is never assigned, so every path that does not throw returns null, which
            // tells an enclosing block there is no control signal to act on.
            TEDBExprToken tryResult = null;

            // Assigned before the try so the catch block can use it to report a failure.
            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            string[] vNames = null;
            StringBuilder vTablesAsString = null;
            try {
                vTablesAsString = new StringBuilder();
                try {
                    if (Token.ArgumentTokens[3] != null) {
                        vExprToken = Token.ArgumentTokens[3];
                        // Array.Resize on a null array creates a new one of the given length, so
                        // vNames gets exactly NumArguments slots, one per listed name.
                        Array.Resize<string>(ref vNames, vExprToken.NumArguments);
                        for (vCounter = 0, vLastIndex = vExprToken.NumArguments - 1; vCounter <= vLastIndex; ++vCounter) {
                            vNames[vCounter] = vExprToken.ArgumentTokens[vCounter].Name;
                            edbstring.AppendString(vExprToken.ArgumentTokens[vCounter].Name, vTablesAsString, ", ");
                        }
                    } else {
                        // An empty array, not null, is handed on when no table list is given.
                        Array.Resize<string>(ref vNames, 0);
                        vTablesAsString.Append("All Tables");
                    }
                    // Arguments 4 and 5 are optional clauses; only their presence is passed on, as
                    // the two booleans.
                    vSessionManager.LoadDatabaseUpdates(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, vNames, Token.ArgumentTokens[4] != null, Token.ArgumentTokens[5] != null);
                    // Runs only after LoadDatabaseUpdates returns, so a failed load reaches
                    // HandleException with the same code 59 instead of being logged.
                    vSessionManager.LogEvent(0, 59, 0, edbstring.FormatString("Database: %s Updates Name: %s Destination: %s Tables: %s", new string[] { Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, vTablesAsString.ToString() }));
                } finally {
                    // FreeAndNil takes a ref object parameter, so a StringBuilder variable cannot
                    // be passed to it directly; the object local carries the builder in, and the
                    // as cast copies back whatever FreeAndNil leaves there.
                    object vObject = vTablesAsString;
                    edbcommon.FreeAndNil(ref vObject);
                    vTablesAsString = vObject as StringBuilder;
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                // throw; then rethrows the original exception with its stack trace, so the caller
                // still sees the failure after it has been reported.
                vSessionManager.HandleException(unhandledExceptionTemp, 59);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Argument 0 is an expression, so it is evaluated first and its string value becomes the
        /// logged message. The token's own TokenID is passed as LogEvent's first argument, where
        /// the other statements here pass 0.
        /// </summary>
        protected internal TEDBExprToken EvaluateLOGEVENT(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                EvaluateNextToken(Token.ArgumentTokens[0]);
                vSessionManager.LogEvent(Token.TokenID, 500, 0, Token.ArgumentTokens[0].Value.AsString);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 500);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Runs the body block until an esStop evaluation state or a non-null result ends it. A
        /// result whose SourceToken is this LOOP token is aimed at this loop: toITERATE restarts
        /// the body, and any other operator ends the loop and is consumed, so null is returned. A
        /// result owned by another token ends this loop and is returned unchanged. For example,
        /// when an inner LOOP's body returns a token owned by the outer LOOP, the inner loop
        /// returns it and the outer loop then consumes it.
        /// </summary>
        protected internal TEDBExprToken EvaluateLOOP(TEDBExprToken Token) {
            TEDBExprToken Result;

            while (true) {
                Result = EvaluateBlock((Token.ArgumentTokens[0]));
                // Tested before Result, so a stop request wins even if the body also returned a
                // signal; whatever the body returned is passed up.
                if (FContext.EvaluationState == TEDBEvaluationState.esStop) {
                    break;
                }
                // A null result means the body finished normally, so the loop runs it again.
                if (Result != null) {
                    if (Result.SourceToken == Token) {
                        if (Result.TokenOperator == TEDBTokenOperator.toITERATE) {
                            continue;
                        } else {
                            // The signal is consumed here so enclosing code does not see it.
                            Result = null;
                            break;
                        }
                    } else {
                        // The signal belongs to an outer construct, so it leaves this loop
                        // unchanged.
                        break;
                    }
                }
            }
            return Result;
        }

        protected internal TEDBExprToken EvaluateMIGRATEDB(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // Argument 0 is evaluated before Migrate reads its Name. Argument 1 is passed as
                // the token itself, and argument 2 only as a present/absent flag.
                EvaluateNextToken(Token.ArgumentTokens[0]);
                vDatabaseManager.Migrate(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1], Token.ArgumentTokens[2] != null);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 54);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// The statement object lives in the Value of argument 1 of the token that argument 0
        /// refers to through SourceToken. The parameters in argument 1 are evaluated first so that
        /// Execute sees their values, together with the Line and Col of argument 0. No try/catch
        /// wraps this, so failures reach the caller without HandleException.
        /// </summary>
        protected internal TEDBExprToken EvaluateOPEN(TEDBExprToken Token) {
            TEDBStatementValue vStatement;
            TEDBExprToken tryResult = null;

            EvaluateParams(Token.ArgumentTokens[1]);

            vStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
            vStatement.Execute(Token.ArgumentTokens[1], Token.ArgumentTokens[0].Line, Token.ArgumentTokens[0].Col);

            return tryResult;
        }

        protected internal TEDBExprToken EvaluateOPTIMIZETABLE(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;
            bool vDeleted;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // vDeleted is true when the optional argument 2 is absent, so that clause turns it
                // off.
                vDeleted = Token.ArgumentTokens[2] == null;
                if (Token.ArgumentTokens[1] != null) {
                    vDatabaseManager.OptimizeTable(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, vDeleted);
                } else {
                    // Argument 1 is optional; without it, an empty string is passed in its place.
                    vDatabaseManager.OptimizeTable(Token.ArgumentTokens[0].Name, "", vDeleted);
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 125);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Unlike OPEN and REFRESH, the statement is taken directly from the Value of argument 0's
        /// SourceToken. Argument 1 is an expression that yields the SQL text, so it is evaluated
        /// before its string value is read. The Line and Col passed to Prepare come from the
        /// left-most token of that expression, as found by GetLeftMostToken.
        /// </summary>
        protected internal TEDBExprToken EvaluatePREPARE(TEDBExprToken Token) {
            TEDBExprToken vLeftMostToken;
            TEDBStatementValue vStatement;
            TEDBExprToken vSQLExprToken;
            TEDBExprToken tryResult = null;

            EvaluateNextToken(Token.ArgumentTokens[1]);

            vStatement = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;
            vLeftMostToken = edbexpr.GetLeftMostToken(Token.ArgumentTokens[1]);
            vSQLExprToken = Token.ArgumentTokens[1];
            vStatement.Prepare(vSQLExprToken.Value.AsString, vLeftMostToken.Line, vLeftMostToken.Col);

            return tryResult;
        }

        /// <summary>
        /// Uses the same list and log steps as LOADDBUPDATES, with argument 1 as the table list and
        /// code 55 for both LogEvent and HandleException.
        /// </summary>
        protected internal TEDBExprToken EvaluatePUBLISH(TEDBExprToken Token) {
            int vLastIndex;
            TEDBExprToken vExprToken;
            int vCounter;
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            string[] vNames = null;
            StringBuilder vTablesAsString = null;
            int vBehavior;
            try {
                vTablesAsString = new StringBuilder();
                try {
                    if (Token.ArgumentTokens[1] != null) {
                        vExprToken = Token.ArgumentTokens[1];
                        Array.Resize<string>(ref vNames, vExprToken.NumArguments);
                        for (vCounter = 0, vLastIndex = vExprToken.NumArguments - 1; vCounter <= vLastIndex; ++vCounter) {
                            vNames[vCounter] = vExprToken.ArgumentTokens[vCounter].Name;
                            edbstring.AppendString(vExprToken.ArgumentTokens[vCounter].Name, vTablesAsString, ", ");
                        }
                    } else {
                        Array.Resize<string>(ref vNames, 0);
                        vTablesAsString.Append("All Tables");
                    }
                    // With a list present, the behavior value is the TokenID the parser set on the
                    // list token itself; without one it is 0.
                    if (Token.ArgumentTokens[1] != null) {
                        vBehavior = Token.ArgumentTokens[1].TokenID;
                    } else {
                        vBehavior = 0;
                    }
                    vSessionManager.PublishDatabase(Token.ArgumentTokens[0].Name, vNames, vBehavior);
                    vSessionManager.LogEvent(0, 55, 0, edbstring.FormatString("Database: %s Tables: %s", new string[] { Token.ArgumentTokens[0].Name, vTablesAsString.ToString() }));
                } finally {
                    object vObject = vTablesAsString;
                    edbcommon.FreeAndNil(ref vObject);
                    vTablesAsString = vObject as StringBuilder;
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 55);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Returns the token itself, not null, so the caller receives it as a signal. LOOP and
        /// REPEAT in this file stop and pass such a token upward unless its SourceToken is the
        /// loop.
        /// </summary>
        protected internal TEDBExprToken EvaluateRAISE(TEDBExprToken Token) {
            TEDBExprToken Result;

            Result = Token;
            return Result;
        }

        protected internal TEDBExprToken EvaluateREFRESH(TEDBExprToken Token) {
            TEDBStatementValue vStatement;
            TEDBExprToken tryResult = null;

            // Finds the statement the same way OPEN does.
            vStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
            // Runs before ResultCursor is used, and receives the declared name from SourceToken
            // and this token's position.
            vStatement.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
            vStatement.ResultCursor.Refresh();

            return tryResult;
        }

        protected internal TEDBExprToken EvaluateREMOVESESSION(TEDBExprToken Token) {
            TEDBExprToken tryResult = null;

            // The session identifier is an expression, so it is evaluated first and then read as
            // an integer. No handler wraps the call.
            EvaluateNextToken(Token.ArgumentTokens[0]);

            FContext.CurrentDatabaseManager.SessionManager.RemoveServerSession(Token.ArgumentTokens[0].Value.AsInteger);

            return tryResult;
        }

        /// <summary>
        /// Dispatches on TokenID through FRenameStatementsTable, which is indexed from zero:
        /// TokenID 1 selects entry 0 and TokenID 4 selects entry 3. The entries must stay in the
        /// order of the TokenID values given to each RENAME form, and the chosen handler's result
        /// is returned as is.
        /// </summary>
        protected internal TEDBExprToken EvaluateRENAME(TEDBExprToken Token) {
            TEDBExprToken Result;
            Result = FRenameStatementsTable[Token.TokenID - 1].Invoke(Token);
            return Result;
        }

        /// <summary>
        /// Passes arguments 0 and 1 in order. Database, job, migrator, module, role, store, store
        /// file, text filter, user and word generator renames go to the session manager, while
        /// function, index, procedure, table, trigger and view renames go to the database manager.
        /// </summary>
        protected internal TEDBExprToken EvaluateRENAMEDB(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 35);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// The rename goes through the database manager, but the failure is still reported through
        /// its SessionManager.
        /// </summary>
        protected internal TEDBExprToken EvaluateRENAMEFUNC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                vDatabaseManager.RenameFunction(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 163);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEINDEX(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // RenameIndex gets argument 1 first, then 0, then 2. The token order and the
                // method's parameter order differ, so keep this mapping if either side changes.
                vDatabaseManager.RenameIndex(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[2].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 143);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEJOB(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameJob(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 95);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEMIGRATOR(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameMigrator(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 117);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEMODULE(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameModule(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 23);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEPROC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                vDatabaseManager.RenameProcedure(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 173);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEROLE(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameRole(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 73);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMESTORE(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameStore(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 423);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMETABLE(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                vDatabaseManager.RenameTable(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 128);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMETEXTFILTER(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameTextFilter(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 103);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMETRIGGER(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // Arguments 2, 0 and 3 are passed in that order; argument 1 is not read here.
                vDatabaseManager.RenameTrigger(Token.ArgumentTokens[2].Name, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[3].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 154);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEUSER(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameUser(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 63);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEVIEW(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                vDatabaseManager.RenameView(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 134);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEWORDGEN(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                vSessionManager.RenameWordGenerator(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 113);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRENAMEFILE(TEDBExprToken Token) {
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                // RenameStoreFile receives argument 1, then 0, then 2, the same reordering as
                // RENAMEINDEX.
                vSessionManager.RenameStoreFile(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[2].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 411);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateREPAIRTABLE(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // The only statement here that stores a value in FContext.StatementResult, namely
                // whatever RepairTable returns. Argument 1 is passed only as a present/absent
                // flag.
                FContext.StatementResult = vDatabaseManager.RepairTable(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1] != null);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 124);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Runs the body at least once, then evaluates the condition in argument 1 and repeats
        /// while it is false. Body signals are handled as in LOOP. For example, a body that always
        /// returns null, with a condition that first becomes true on the third pass, gives three
        /// body runs and a null result.
        /// </summary>
        protected internal TEDBExprToken EvaluateREPEAT(TEDBExprToken Token) {
            TEDBExprToken Result;

            do {
                Result = EvaluateBlock((Token.ArgumentTokens[0]));
                if (FContext.EvaluationState == TEDBEvaluationState.esStop) {
                    break;
                }
                if (Result != null) {
                    if (Result.SourceToken == Token) {
                        if (Result.TokenOperator == TEDBTokenOperator.toITERATE) {
                            // Goes on to evaluate the UNTIL condition below, not to the top of
                            // the body.
                            Result = null;
                        } else {
                            // Any other signal owned by this loop is consumed and ends the loop
                            // without testing the condition.
                            Result = null;
                            break;
                        }
                    } else {
                        // A signal for an outer construct skips the condition and is returned
                        // unchanged.
                        break;
                    }
                }
                // The condition is evaluated again on every pass, and the while test reads its
                // Value afterwards.
                EvaluateExpression(Token.ArgumentTokens[1]);
                // A stop raised while evaluating the condition ends the loop without reading the
                // condition's Value.
                if (FContext.EvaluationState == TEDBEvaluationState.esStop) {
                    break;
                }
            } while (!(Token.ArgumentTokens[1].Value.AsBoolean));

            return Result;
        }

        protected internal TEDBExprToken EvaluateRESET(TEDBExprToken Token) {
            TEDBExprToken Result;
            // Uses the same zero-based TokenID dispatch as RENAME, through FResetStatementsTable.
            Result = FResetStatementsTable[Token.TokenID - 1].Invoke(Token);
            return Result;
        }

        protected internal TEDBExprToken EvaluateRESETSESSIONSTATS(TEDBExprToken Token) {
            TEDBExprToken tryResult = null;

            // Same steps as REMOVESESSION: an evaluated integer selects the server session, and no
            // handler wraps the call.
            EvaluateNextToken(Token.ArgumentTokens[0]);

            FContext.CurrentDatabaseManager.SessionManager.ResetServerSessionStatistics(Token.ArgumentTokens[0].Value.AsInteger);

            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRESETJOB(TEDBExprToken Token) {
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // Argument 0's Name is passed as is, without evaluation.
                vDatabaseManager.SessionManager.ResetJob(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 98);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Uses the same table-list steps as LOADDBUPDATES, with arguments 4, 5 and 6 passed to
        /// RestoreDatabase as booleans. Only flags 4 and 6 are logged, as Yes or No in the Catalog
        /// Included and Published Tables Reset slots. The logging runs after RestoreDatabase
        /// returns, so a failed restore reaches HandleException with code 53 instead of the log.
        /// </summary>
        protected internal TEDBExprToken EvaluateRESTOREDB(TEDBExprToken Token) {
            int vLastIndex;
            TEDBExprToken vExprToken;
            int vCounter;
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            string[] vNames = null;
            StringBuilder vTablesAsString = null;
            string vAssignment = null;
            string vAssignment2;
            try {
                vTablesAsString = new StringBuilder();
                try {
                    if (Token.ArgumentTokens[3] != null) {
                        vExprToken = Token.ArgumentTokens[3];
                        Array.Resize<string>(ref vNames, vExprToken.NumArguments);
                        for (vCounter = 0, vLastIndex = vExprToken.NumArguments - 1; vCounter <= vLastIndex; ++vCounter) {
                            vNames[vCounter] = vExprToken.ArgumentTokens[vCounter].Name;
                            edbstring.AppendString(vExprToken.ArgumentTokens[vCounter].Name, vTablesAsString, ", ");
                        }
                    } else {
                        Array.Resize<string>(ref vNames, 0);
                        vTablesAsString.Append("All Tables");
                    }
                    vSessionManager.RestoreDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, vNames, Token.ArgumentTokens[4] != null, Token.ArgumentTokens[5] != null, Token.ArgumentTokens[6] != null);
                    if (Token.ArgumentTokens[4] != null) {
                        vAssignment = "Yes";
                    } else {
                        vAssignment = "No";
                    }
                    if (Token.ArgumentTokens[6] != null) {
                        vAssignment2 = "Yes";
                    } else {
                        vAssignment2 = "No";
                    }
                    vSessionManager.LogEvent(0, 53, 0, edbstring.FormatString("Database: %s Backup Name: %s Destination: %s Tables: %s Catalog Included: %s Published Tables Reset: %s", new string[] { Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, vTablesAsString.ToString(), vAssignment, vAssignment2 }));
                } finally {
                    object vObject = vTablesAsString;
                    edbcommon.FreeAndNil(ref vObject);
                    vTablesAsString = vObject as StringBuilder;
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 53);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateRETRY(TEDBExprToken Token) {
            TEDBExprToken Result;

            // Like RAISE, returns its own token so the caller sees a non-null signal.
            Result = Token;
            return Result;
        }

        /// <summary>
        /// Looks up the number for each privilege name in argument 0 once. It then revokes that
        /// privilege from every name in argument 2 on the object named by argument 1, so two
        /// privileges and three names make six calls.
        /// </summary>
        protected internal TEDBExprToken EvaluateREVOKEPRIVILEGES(TEDBExprToken Token) {
            int vCounter;
            int vCounter2;
            int vPrivilegeNumber;
            TEDBLocalDatabaseManager vDatabaseManager;


            TEDBExprToken tryResult = null;

            vDatabaseManager = FContext.CurrentDatabaseManager;
            try {
                // If a later call throws, revocations already made stay made; this method does not
                // undo them before HandleException runs.
                for (vCounter = 0; vCounter < Token.ArgumentTokens[0].NumArguments; ++vCounter) {
                    vPrivilegeNumber = edbconfig.GetPrivilegeNumber(Token.ArgumentTokens[0].ArgumentTokens[vCounter].Name);
                    for (vCounter2 = 0; vCounter2 < Token.ArgumentTokens[2].NumArguments; ++vCounter2) {
                        // Database and store objects go to the session manager with config object
                        // types. Tables, views, procedures and functions go to the database
                        // manager with catalog object types. Any other TokenType matches no case
                        // and is skipped without error.
                        switch (Token.ArgumentTokens[1].TokenType) {
                        case TEDBTokenType.ttDATABASE:
                            vDatabaseManager.SessionManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedConfigObjectType.otDatabase, vPrivilegeNumber);
                            break;
                        case TEDBTokenType.ttSTORE:
                            vDatabaseManager.SessionManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedConfigObjectType.otStore, vPrivilegeNumber);
                            break;
                        case TEDBTokenType.ttTABLE:
                            vDatabaseManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otTable, vPrivilegeNumber);
                            break;
                        case TEDBTokenType.ttVIEW:
                            vDatabaseManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otView, vPrivilegeNumber);
                            break;
                        case TEDBTokenType.ttPROCEDURE:
                            vDatabaseManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otProcedure, vPrivilegeNumber);
                            break;
                        case TEDBTokenType.ttFUNCTION:
                            vDatabaseManager.RevokePrivilege(Token.ArgumentTokens[2].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[1].Name, TEDBPrivilegedCatalogObjectType.otFunction, vPrivilegeNumber);
                            break;
                        }
                    }
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vDatabaseManager.SessionManager.HandleException(unhandledExceptionTemp, 81);
                throw;
            }
            return tryResult;
        }

        /// <summary>
        /// Revokes every pair from the two lists, passing each name in argument 1 first and each
        /// name in argument 0 second to RevokeRole. Two names in argument 0 and three in argument 1
        /// make six calls, and an empty list on either side makes none.
        /// </summary>
        protected internal TEDBExprToken EvaluateREVOKEROLES(TEDBExprToken Token) {
            int vCounter;
            int vCounter2;
            TEDBLocalSessionManager vSessionManager;


            TEDBExprToken tryResult = null;

            vSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                for (vCounter = 0; vCounter < Token.ArgumentTokens[0].NumArguments; ++vCounter) {
                    for (vCounter2 = 0; vCounter2 < Token.ArgumentTokens[1].NumArguments; ++vCounter2) {
                        vSessionManager.RevokeRole(Token.ArgumentTokens[1].ArgumentTokens[vCounter2].Name, Token.ArgumentTokens[0].ArgumentTokens[vCounter].Name);
                    }
                }
            } catch (Exception e) {
                Exception unhandledExceptionTemp = e;
                vSessionManager.HandleException(unhandledExceptionTemp, 83);
                throw;
            }
            return tryResult;
        }

        protected internal TEDBExprToken EvaluateROLLBACK(TEDBExprToken Token) {
            TEDBExprToken tryResult = null;

            // No handler wraps the rollback, so errors go straight to the caller.
            FContext.CurrentDatabaseManager.Rollback();

            return tryResult;
        }
    }
}
