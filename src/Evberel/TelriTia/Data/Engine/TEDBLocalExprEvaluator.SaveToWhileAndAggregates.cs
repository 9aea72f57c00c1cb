/*
 * Evaluates the procedural, administrative and aggregate tokens of a local SQL expression
 * evaluator, each method reading its operands from Token.ArgumentTokens and sharing state through
 * FContext. Administrative statements (saving updates, unpublishing, migrators, updates stores,
 * table verification, switching databases, starting transactions) hand their arguments to the
 * current database or session manager and report failures through HandleException before
 * rethrowing. Control statements (SET, WHILE, progress, status and log callbacks) run on the token
 * tree itself. Aggregates are called once per row and build their running result in Token.Value.
 * Declarations are pushed in order by EvaluateDeclarations and must be popped later, in reverse,
 * by PopDeclarations.
 */
using System;
using static Borland.Delphi.Units.System;
using Evberel.TelriTia.Data.Engine.Units;
using System.Text;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator
    {
        /// <summary>
        /// Reads the database name, updates name and destination from the names of arguments 0 to
        /// 2, an optional table list from argument 3, an optional description from 4, an optional
        /// compression value from 5, and a flag from whether argument 6 exists. It calls
        /// SaveDatabaseUpdates and logs the same values. Both the log event and the error handling
        /// use code 57. Result is never assigned, so the method always returns null.
        /// </summary>
        protected internal TEDBExprToken EvaluateSAVEDBUPDATES(TEDBExprToken Token)
        {
            int i;
            TEDBExprToken tokCur;
            int tmp;
            TEDBExprToken Result = null;
            // Taken before the try block so that the catch handler can still report through the
            // same session manager.
            var LocalSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            string[] LTableNames = default;
            StringBuilder LTables = null;
            try
            {
                // Builds the table list only for the log text; SaveDatabaseUpdates receives the
                // names as an array.
                LTables = new StringBuilder();
                try
                {
                    // Given a table list, sizes the name array to its argument count, and a
                    // negative count gives an empty array.
                    if (Token.ArgumentTokens[3] != null)
                    {
                        tokCur = Token.ArgumentTokens[3];
                        int LCount = tokCur.NumArguments;
                        string[] LOldNames = LTableNames;
                        var LLength = LCount;
                        if (LCount < 0)
                            LLength = 0;
                        string[] LNewNames = new string[LLength];
                        Array.Clear(LNewNames, 0, LLength);
                        if (LCount > 0 && LOldNames != null)
                        {
                            int LCopyCount;
                            if ((LCopyCount = LOldNames.Length) > LCount)
                                LCopyCount = LCount;
                            if (LCopyCount > 0)
                                Array.Copy(LOldNames, 0, LNewNames, 0, LCopyCount);
                        }
                        LTableNames = LNewNames;
                        i = 0;
                        // The loop runs from 0 to NumArguments - 1; with 3 tables tmp becomes 2,
                        // then 3 after the increment, so i takes 0, 1 and 2. With no arguments tmp
                        // is -1 and the loop is skipped.
                        tmp = tokCur.NumArguments - 1;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                // Table names are taken from the token names as written, not by
                                // evaluating the tokens.
                                LTableNames[i] = tokCur.ArgumentTokens[i].Name;
                                // Each name is added to the log text with ", " as its separator.
                                edbstring.AppendString(tokCur.ArgumentTokens[i].Name, LTables, ", ");
                                i++;
                            } while (i != tmp);
                        };
                    }
                    else
                    {
                        string[] LOldNames = LTableNames;
                        string[] LEmptyNames = new string[0];
                        if (LOldNames != null)
                        {
                            int LCopyCount;
                            if ((LCopyCount = LOldNames.Length) > 0)
                                LCopyCount = 0;
                            if (LCopyCount > 0)
                                Array.Copy(LOldNames, 0, LEmptyNames, 0, LCopyCount);
                        }
                        // With no table list, SaveDatabaseUpdates gets an empty array and the log
                        // text reads "All Tables".
                        LTableNames = LEmptyNames;
                        LTables.Append("All Tables");
                    };
                    string LDescription = null;
                    if (Token.ArgumentTokens[4] != null)
                    {
                        // The description is an expression, so it is evaluated before its string
                        // value is read; if absent it becomes the empty string.
                        EvaluateNextToken(Token.ArgumentTokens[4]);
                        LDescription = Token.ArgumentTokens[4].Value.AsString;
                    }
                    else
                    {
                        LDescription = "";
                    };
                    if (Token.ArgumentTokens[5] != null)
                    {
                        // The compression argument is evaluated and passed as an integer, and the
                        // log shows its string form.
                        EvaluateNextToken(Token.ArgumentTokens[5]);
                        LocalSessionManager.SaveDatabaseUpdates(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTableNames, true, LDescription, Token.ArgumentTokens[5].Value.AsInteger, Token.ArgumentTokens[6] != null);
                        LocalSessionManager.LogEvent(0, 57, 0, edbstring.FormatString("Database: %s Updates Name: %s Destination: %s Tables: %s Description: %s Compression: %s", new string[]{Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTables.ToString(), LDescription, Token.ArgumentTokens[5].Value.AsString}));
                    }
                    else
                    {
                        // Without a compression argument, 6 is passed and the log shows 6, so both
                        // branches log the value actually used.
                        LocalSessionManager.SaveDatabaseUpdates(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTableNames, true, LDescription, 6, Token.ArgumentTokens[6] != null);
                        LocalSessionManager.LogEvent(0, 57, 0, edbstring.FormatString("Database: %s Updates Name: %s Destination: %s Tables: %s Description: %s Compression: %s", new string[]{Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTables.ToString(), LDescription, edbstring.IntToString(6)}));
                    };
                }
                finally
                {
                    // Runs in the finally block, so the builder is released whether the save
                    // succeeds or throws.
                    object LTemp = LTables; edbcommon.FreeAndNil(ref LTemp); LTables = LTemp as StringBuilder;
                };
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                // Reports the failure under code 57 and then rethrows, so the caller still sees
                // the original exception.
                LocalSessionManager.HandleException(E, 57);
                throw;
            };

            return Result;
        }

        /// <summary>
        /// Runs each assignment in the argument list in order. Both sides are evaluated first, the
        /// left one so that its Value refers to the target's storage, and the right value is then
        /// copied into it. Later assignments in the same SET therefore see the results of earlier
        /// ones. Always returns null.
        /// </summary>
        protected internal TEDBExprToken EvaluateSET(TEDBExprToken Token)
        {
            TEDBExprToken tokSet;
            int i, tmp;
            TEDBExprToken Result = null;
            tmp = Token.NumArguments - 1;
            i = 0;
            if (tmp >= i)
            {
                tmp++;
                do
                {
                    tokSet = Token.ArgumentTokens[i];
                    EvaluateNextToken(tokSet.LeftToken);
                    EvaluateNextToken(tokSet.RightToken);
                    tokSet.LeftToken.Value.Assign(tokSet.RightToken.Value);
                    i++;
                } while (i != tmp);
            };
            return Result;
        }

        /// <summary>
        /// Evaluates the message expression and passes its string to the log message handler. If no
        /// handler is assigned, the argument is still evaluated and nothing else happens.
        /// </summary>
        protected internal TEDBExprToken EvaluateSETLOGMSG(TEDBExprToken Token)
        {
            TEDBExprToken Result = null;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (FContext.get_OnLogMessage() != null)
            {
                FContext.get_OnLogMessage()(Token.ArgumentTokens[0].Value.AsString);
            };
            return Result;
        }

        /// <summary>
        /// The USING clause goes to SetMigrator as a raw token. Failures are reported under code
        /// 50 and then rethrown.
        /// </summary>
        protected internal TEDBExprToken EvaluateSETMIGRATOR(TEDBExprToken Token)
        {
            var LocalSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try
            {
                LocalSessionManager.SetMigrator(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1]);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                LocalSessionManager.HandleException(E, 50);
                throw;
            };
            // Always returns null; the statement yields no value.
            return null;
        }

        /// <summary>
        /// Evaluates the progress expression and passes it as an integer to the progress handler
        /// together with a continue flag.
        /// </summary>
        protected internal TEDBExprToken EvaluateSETPROGRESS(TEDBExprToken Token)
        {
            var cont = default(bool);
            TEDBExprToken Result = null;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (FContext.get_OnProgress() != null)
            {
                // The flag starts true, so a handler that leaves it alone lets evaluation go on;
                // if the handler sets it false, FContext.Aborted becomes true. Without a handler
                // Aborted is left as it was.
                cont = true;
                FContext.get_OnProgress()(Token.ArgumentTokens[0].Value.AsInteger, ref cont);
                FContext.Aborted = !(cont);
            };
            return Result;
        }

        /// <summary>
        /// Evaluates the message and passes its string to the status message handler with true as
        /// the second argument. Does nothing past evaluation when no handler is set.
        /// </summary>
        protected internal TEDBExprToken EvaluateSETSTATUSMSG(TEDBExprToken Token)
        {
            TEDBExprToken Result = null;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (FContext.get_OnStatusMessage() != null)
            {
                FContext.get_OnStatusMessage()(Token.ArgumentTokens[0].Value.AsString, true);
            };
            return Result;
        }

        /// <summary>
        /// Builds the table array and the isolation level, then calls StartTransaction on the
        /// current database manager once.
        /// </summary>
        protected internal TEDBExprToken EvaluateSTARTTRANS(TEDBExprToken Token)
        {
            int i;
            TEDBExprToken tokCur;
            int tmp, LIsolationLevel;
            TEDBExprToken Result = null;
            string[] LTables = default;
            var dmLocal = FContext.CurrentDatabaseManager;
            if (Token.ArgumentTokens[0] != null)
            {
                tokCur = Token.ArgumentTokens[0];
                int LCount = tokCur.NumArguments;
                string[] LOldTables = LTables;
                var LLength = LCount;
                if (LCount < 0)
                    LLength = 0;
                string[] LNewTables = new string[LLength];
                Array.Clear(LNewTables, 0, LLength);
                if (LCount > 0 && LOldTables != null)
                {
                    int LCopyCount;
                    if ((LCopyCount = LOldTables.Length) > LCount)
                        LCopyCount = LCount;
                    if (LCopyCount > 0)
                        Array.Copy(LOldTables, 0, LNewTables, 0, LCopyCount);
                }
                LTables = LNewTables;
                i = 0;
                tmp = tokCur.NumArguments - 1;
                if (tmp >= i)
                {
                    tmp++;
                    do
                    {
                        // Unlike the save and unpublish statements, each table entry here is
                        // evaluated and its string value is used, so expressions are allowed in
                        // the list.
                        EvaluateNextToken(tokCur.ArgumentTokens[i]);
                        LTables[i] = tokCur.ArgumentTokens[i].Value.AsString;
                        i++;
                    } while (i != tmp);
                };
            }
            else
            {
                string[] LOldTables = LTables;
                string[] LEmptyTables = new string[0];
                if (LOldTables != null)
                {
                    int LCopyCount;
                    if ((LCopyCount = LOldTables.Length) > 0)
                        LCopyCount = 0;
                    if (LCopyCount > 0)
                        Array.Copy(LOldTables, 0, LEmptyTables, 0, LCopyCount);
                }
                // Without a table list an empty array is passed.
                LTables = LEmptyTables;
            };
            if (Token.ArgumentTokens[1] != null)
            {
                EvaluateNextToken(Token.ArgumentTokens[1]);
                LIsolationLevel = Token.ArgumentTokens[1].Value.AsInteger;
            }
            else
            {
                // -1 is passed when no isolation level is given; any given level is evaluated and
                // read as an integer.
                LIsolationLevel = -1;
            };
            dmLocal.StartTransaction(LTables, LIsolationLevel);
            return Result;
        }

        /// <summary>
        /// Gets the statement value through argument 0's SourceToken and unprepares it. Always
        /// returns null.
        /// </summary>
        protected internal TEDBExprToken EvaluateUNPREPARE(TEDBExprToken Token)
        {
            TEDBStatementValue sval;
            TEDBExprToken Result = null;
            sval = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;
            sval.UnPrepare();
            return Result;
        }

        /// <summary>
        /// Unpublishes the database named by argument 0 for the tables listed in argument 1, then
        /// logs the call; the log event and HandleException both use code 56.
        /// </summary>
        protected internal TEDBExprToken EvaluateUNPUBLISH(TEDBExprToken Token)
        {
            int i;
            TEDBExprToken tokCur;
            int tmp;
            TEDBExprToken Result = null;
            var LocalSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            string[] LTableNames = default;
            StringBuilder LTables = null;
            try
            {
                LTables = new StringBuilder();
                try
                {
                    if (Token.ArgumentTokens[1] != null)
                    {
                        // Sizes the name array to the list's argument count, and a negative count
                        // gives an empty array; names are copied as written, as in
                        // EvaluateSAVEDBUPDATES.
                        tokCur = Token.ArgumentTokens[1];
                        int LCount = tokCur.NumArguments;
                        string[] LOldNames = LTableNames;
                        int LLength = LCount;
                        if (LCount < 0)
                            LLength = 0;
                        string[] LNewNames = new string[LLength];
                        Array.Clear(LNewNames, 0, LLength);
                        if (LCount > 0 && LOldNames != null)
                        {
                            int LCopyCount;
                            if ((LCopyCount = LOldNames.Length) > LCount)
                                LCopyCount = LCount;
                            if (LCopyCount > 0)
                                Array.Copy(LOldNames, 0, LNewNames, 0, LCopyCount);
                        }
                        LTableNames = LNewNames;
                        i = 0;
                        tmp = tokCur.NumArguments - 1;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                LTableNames[i] = tokCur.ArgumentTokens[i].Name;
                                edbstring.AppendString(tokCur.ArgumentTokens[i].Name, LTables, ", ");
                                i++;
                            } while (i != tmp);
                        };
                    }
                    else
                    {
                        string[] LOldNames = LTableNames;
                        string[] LEmptyNames = new string[0];
                        if (LOldNames != null)
                        {
                            int LCopyCount;
                            if ((LCopyCount = LOldNames.Length) > 0)
                                LCopyCount = 0;
                            if (LCopyCount > 0)
                                Array.Copy(LOldNames, 0, LEmptyNames, 0, LCopyCount);
                        }
                        // With no list, an empty array is passed and the log says "All Tables".
                        LTableNames = LEmptyNames;
                        LTables.Append("All Tables");
                    };
                    LocalSessionManager.UnpublishDatabase(Token.ArgumentTokens[0].Name, LTableNames);
                    LocalSessionManager.LogEvent(0, 56, 0, edbstring.FormatString("Database: %s Tables: %s", new string[]{Token.ArgumentTokens[0].Name, LTables.ToString()}));
                }
                finally
                {
                    // Releases the log builder on both success and failure before the outer catch
                    // reports the error.
                    object LTemp = LTables; edbcommon.FreeAndNil(ref LTemp); LTables = LTemp as StringBuilder;
                };
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                LocalSessionManager.HandleException(E, 56);
                throw;
            };
            return Result;
        }

        /// <summary>
        /// Updates the current row of an open cursor. The statement value comes from the cursor
        /// declaration reached through argument 0's SourceToken, and argument 1 holds the column
        /// assignments.
        /// </summary>
        protected internal TEDBExprToken EvaluateUPDATECURSOR(TEDBExprToken Token)
        {
            TEDBExprToken tokSet;
            TEDBStatementValue sval;
            int i, tmp;
            TEDBExprToken Result = null;
            sval = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
            // Both checks run before the try block, so a cursor that is closed or not on a row
            // throws without Cancel being called; the name, line and column passed in are those of
            // the cursor and statement.
            sval.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
            sval.CheckCursorRow(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
            // Loads the current row into ResultCursorRow, which the assignments below change in
            // place.
            sval.ResultCursor.GetCurrentRow(sval.ResultCursorRow, true);
            try
            {
                TEDBCursorColumn LCColumn;
                TEDBExprToken tokCols = Token.ArgumentTokens[1];
                tmp = tokCols.NumArguments - 1;
                i = 0;
                if (tmp >= i)
                {
                    tmp++;
                    do
                    {
                        tokSet = tokCols.ArgumentTokens[i];
                        // The right side is evaluated before the left one; the left side's string
                        // value names the target column.
                        EvaluateNextToken(tokSet.RightToken);
                        EvaluateNextToken(tokSet.LeftToken);
                        // Looks the column up by name among the cursor's columns, and the value is
                        // written at the position of that column's source column in the row.
                        LCColumn = sval.ResultCursor.CursorColumns.FindByName((tokSet.LeftToken.Value.AsString), true) as TEDBCursorColumn;
                        sval.ResultCursorRow.Values.Items[LCColumn.SourceColumn.Position].Assign(tokSet.RightToken.Value);
                        i++;
                    } while (i != tmp);
                };
                // All assignments are applied to the row first and written back with a single
                // Update call.
                sval.ResultCursor.Update(sval.ResultCursorRow);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                // On any failure in the assignments or the Update, the row edit is cancelled
                // before the exception is rethrown.
                sval.ResultCursor.Cancel(sval.ResultCursorRow);
                throw;
            }

            return Result;
        }

        /// <summary>
        /// Sets the updates store to the name of argument 0, reporting failures under code 58
        /// before rethrowing. Always returns null.
        /// </summary>
        protected internal TEDBExprToken EvaluateUPDATESSTORE(TEDBExprToken Token)
        {
            var LocalSessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try
            {
                LocalSessionManager.SetUpdatesStore(Token.ArgumentTokens[0].Name);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                LocalSessionManager.HandleException(E, 58);
                throw;
            };
            return null;
        }

        /// <summary>
        /// Switches the evaluator's current database.
        /// </summary>
        protected internal TEDBExprToken EvaluateUSEDB(TEDBExprToken Token)
        {
            TEDBExprToken Result = null;
            // The manager is reset first, so the name comparison below is made against the reset
            // manager's database.
            FContext.ResetDatabaseManager();
            // A new database is opened only when a name is given and SameString finds it differs
            // from the current database's name; otherwise the reset manager stays current.
            if (Token.ArgumentTokens[0] != null && !(edbstring.SameString(Token.ArgumentTokens[0].Name, FContext.CurrentDatabaseManager.Database.Name)))
            {
                // Opens through the session manager of FContext.DatabaseManager with lock type
                // ltNone and makes the result current.
                FContext.SetCurrentDatabaseManager(FContext.DatabaseManager.SessionManager.OpenDatabase(Token.ArgumentTokens[0].Name, TEDBLockType.ltNone) as TEDBLocalDatabaseManager);
            };
            return Result;
        }

        /// <summary>
        /// Verifies the table named by argument 0 and passes whether argument 1 is present as a
        /// flag. The result goes to FContext.StatementResult, and failures are reported under code
        /// 119 and rethrown.
        /// </summary>
        protected internal TEDBExprToken EvaluateVERIFYTABLE(TEDBExprToken Token)
        {
            var dmLocal = FContext.CurrentDatabaseManager;
            try
            {
                FContext.StatementResult = dmLocal.VerifyTable(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1] != null);
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                dmLocal.SessionManager.HandleException(E, 119);
                throw;
            };
            return null;
        }

        protected internal TEDBExprToken EvaluateWHILE(TEDBExprToken Token)
        {
            TEDBExprToken Result = null;
            // The condition is evaluated once before the first pass; if that already stops
            // evaluation, the body never runs and null is returned.
            EvaluateExpression(Token.ArgumentTokens[0]);
            if (FContext.EvaluationState != TEDBEvaluationState.esStop)
            {
                // The loop reads the condition's value left by the last EvaluateExpression call,
                // so the condition must be evaluated again at the end of each pass.
                while (Token.ArgumentTokens[0].Value.AsBoolean)
                {
                    // Result holds the block's return; a stop state ends the loop at once and
                    // returns whatever the block gave.
                    Result = EvaluateBlock(Token.ArgumentTokens[1]);
                    if (FContext.EvaluationState == TEDBEvaluationState.esStop)
                    {
                        break;
                    };
                    // A non-null result from the block is a control signal. If it came from this
                    // loop, it is consumed here by clearing Result: ITERATE goes on to evaluate the
                    // condition again below, and any other signal ends the loop. A signal from
                    // another source ends the loop and is returned to the enclosing block.
                    if (Result != null)
                    {
                        if (object.Equals(Result.SourceToken, Token))
                        {
                            if (Result.TokenOperator == TEDBTokenOperator.toITERATE)
                            {
                                Result = null;
                            }
                            else
                            {
                                Result = null;
                                break;
                            };
                        }
                        else
                        {
                            break;
                        };
                    };
                    // Evaluating the condition again comes after the control-signal handling, so
                    // an ITERATE consumed above goes on to this check.
                    EvaluateExpression(Token.ArgumentTokens[0]);
                    if (FContext.EvaluationState == TEDBEvaluationState.esStop)
                    {
                        break;
                    };
                };
            };
            return Result;
        }

        /// <summary>
        /// Prepares a token's value before it is evaluated, by token type. USEDB control tokens
        /// switch the database, UDF function references and procedure references get their routine
        /// value and prepare it by name, queries are prepared unless their upper token is a table
        /// reference, and dynamic parameter references only get their value. Any other type or
        /// operator is left as it is.
        /// </summary>
        protected internal override void InitializeValue(TEDBExprToken Token)
        {
            switch (Token.TokenType)
            {
                case TEDBTokenType.ttCONTROL:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toUSEDB:
                            EvaluateUSEDB(Token);
                            break;
                    };
                    break;
                case TEDBTokenType.ttFUNCREF:
                    switch (Token.TokenOperator)
                    {
                        case TEDBTokenOperator.toUDF:
                            // GetValue must run first so that Token.Value holds the routine value
                            // that Prepare is then called on.
                            GetValue(Token);
                            (Token.Value as TEDBRoutineValue).Prepare(Token.Name);
                            break;
                    };
                    break;
                case TEDBTokenType.ttPROCREF:
                    GetValue(Token);
                    (Token.Value as TEDBRoutineValue).Prepare(Token.Name);
                    break;
                case TEDBTokenType.ttQUERY:
                    if (Token.UpperToken.TokenType != TEDBTokenType.ttTABLEREF)
                    {
                        GetValue(Token);
                        (Token.Value as TEDBQueryManagerValue).Prepare();
                    };
                    break;
                case TEDBTokenType.ttDYNPARAMREF:
                    GetValue(Token);
                    break;
            };
        }

        /// <summary>
        /// Parameters are evaluated before Execute so the routine runs with the current argument
        /// values.
        /// </summary>
        protected internal override void EvaluateFuncRef(TEDBExprToken Token)
        {
            EvaluateParams(Token);
            (Token.Value as TEDBRoutineValue).Execute(Token);
        }

        /// <summary>
        /// Runs a procedure reference the same way as a function reference: parameters first, then
        /// Execute.
        /// </summary>
        protected internal void EvaluateProcRef(TEDBExprToken Token)
        {
            EvaluateParams(Token);
            (Token.Value as TEDBRoutineValue).Execute(Token);
        }

        /// <summary>
        /// Adds one row to a running count kept in Token.Value.
        /// </summary>
        protected internal override void EvaluateCOUNT(TEDBExprToken Token)
        {
            // COUNT over a "*" column reference counts every row without evaluating anything, so
            // rows with null columns count too.
            if (Token.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF && edbstring.SameString(Token.ArgumentTokens[0].Name, "*"))
            {
                Token.Value.AsInteger = Token.Value.AsInteger + 1;
            }
            else
            {
                EvaluateNextToken(Token.ArgumentTokens[0]);
                // A non-null argument is counted when TokenID is 0, or, for any other TokenID,
                // only when AddValue accepts the value.
                if (!Token.ArgumentTokens[0].Value.Null)
                {
                    if (Token.TokenID == 0 || (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true))
                    {
                        Token.Value.AsInteger = Token.Value.AsInteger + 1;
                    };
                }
                else
                if (Token.Value.Null)
                {
                    // A null argument is not counted, but a count that is still null becomes 0, so
                    // a group whose arguments are all null yields 0 rather than null.
                    Token.Value.AsInteger = 0;
                };
            };
        }

        /// <summary>
        /// Builds a running string of non-null argument values; null arguments are skipped and the
        /// separator is not evaluated for them.
        /// </summary>
        protected internal override void EvaluateLIST(TEDBExprToken Token)
        {
            string LSep;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (!Token.ArgumentTokens[0].Value.Null)
            {
                // A second argument supplies the separator; otherwise "," is used.
                if (Token.NumArguments == 2)
                {
                    EvaluateNextToken(Token.ArgumentTokens[1]);
                    LSep = Token.ArgumentTokens[1].Value.AsString;
                }
                else
                {
                    LSep = ",";
                };
                // TokenID 0 always appends, and TokenID 1 appends only when AddValue accepts the
                // value. With default separator and values "a" then "b", the result goes from "a"
                // to "a,b".
                if (Token.TokenID == 0 || (Token.TokenID == 1 && (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true)))
                {
                    if (Token.Value.Null)
                    {
                        Token.Value.AsString = Token.ArgumentTokens[0].Value.AsString;
                    }
                    else
                    {
                        Token.Value.AsString = Token.Value.AsString + LSep + Token.ArgumentTokens[0].Value.AsString;
                    };
                }
                else
                if ((Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, Token.TokenID == 3))
                {
                    // For other cases AddValue is called with its second argument true only when
                    // TokenID is 3, and when it succeeds the whole string is rebuilt from the
                    // stored values with GetValuesAsString.
                    Token.Value.AsString = (Token.Value as TEDBAggregateFunctionReferenceValue).GetValuesAsString(LSep);
                };
            };
        }

        /// <summary>
        /// Keeps the largest non-null value in Token.Value. The first value accepted is stored
        /// because the result is still null; after that a value replaces it only when Compare,
        /// under the argument's collation, returns 1. Values equal to the current maximum leave it
        /// unchanged. When TokenID is not 0, only values that AddValue accepts are compared.
        /// </summary>
        protected internal override void EvaluateMAX(TEDBExprToken Token)
        {
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (!Token.ArgumentTokens[0].Value.Null)
            {
                if (Token.TokenID == 0 || (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true))
                {
                    if (Token.Value.Null || (Token.ArgumentTokens[0].Value.Compare(Token.Value, 0, false, Token.ArgumentTokens[0].Collation) == 1))
                    {
                        Token.Value.Assign(Token.ArgumentTokens[0].Value);
                    };
                };
            };
        }

        /// <summary>
        /// Mirror of EvaluateMAX: a value replaces the current result only when Compare returns -1,
        /// and the first accepted non-null value is taken because the result is still null.
        /// </summary>
        protected internal override void EvaluateMIN(TEDBExprToken Token)
        {
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (!Token.ArgumentTokens[0].Value.Null)
            {
                if (Token.TokenID == 0 || (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true))
                {
                    if (Token.Value.Null || (Token.ArgumentTokens[0].Value.Compare(Token.Value, 0, false, Token.ArgumentTokens[0].Collation) == -1))
                    {
                        Token.Value.Assign(Token.ArgumentTokens[0].Value);
                    };
                };
            };
        }

        /// <summary>
        /// Adds each accepted non-null argument to Token.Value, choosing the accessor by the
        /// token's data type code; a code not listed adds nothing.
        /// </summary>
        protected internal override void EvaluateSUM(TEDBExprToken Token)
        {
            double tmpd;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (!Token.ArgumentTokens[0].Value.Null)
            {
                if (Token.TokenID == 0 || (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true))
                {
                    switch (Token.DataType)
                    {
                        case 5:
                        case 6:
                            // Codes 5 and 6 both add through AsInteger.
                            Token.Value.AsInteger = Token.Value.AsInteger + Token.ArgumentTokens[0].Value.AsInteger;
                            break;
                        case 7:
                            // With result code 7 the argument's own code decides whether it is
                            // read through AsInteger or AsLargeInt; other argument codes add
                            // nothing.
                            switch (Token.ArgumentTokens[0].DataType)
                            {
                                case 6:
                                    Token.Value.AsLargeInt = Token.Value.AsLargeInt + Token.ArgumentTokens[0].Value.AsInteger;
                                    break;
                                case 7:
                                    Token.Value.AsLargeInt = Token.Value.AsLargeInt + Token.ArgumentTokens[0].Value.AsLargeInt;
                                    break;
                            };
                            break;
                        case 8:
                            // A double sum that becomes NaN or infinite throws OverflowException
                            // instead of being stored, so the running total never holds such a
                            // value.
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + Token.ArgumentTokens[0].Value.AsDouble) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                        case 9:
                            Token.Value.AsCurrency = Token.Value.AsCurrency + Token.ArgumentTokens[0].Value.AsCurrency;
                            break;
                        case 13:
                            Token.Value.AsYearMonthInterval = Token.Value.AsYearMonthInterval + Token.ArgumentTokens[0].Value.AsYearMonthInterval;
                            break;
                        case 14:
                            Token.Value.AsDayTimeInterval = Token.Value.AsDayTimeInterval + Token.ArgumentTokens[0].Value.AsDayTimeInterval;
                            break;
                    };
                };
            };
        }

        /// <summary>
        /// Adds the square of each accepted non-null argument to a double total, choosing the
        /// accessor by the argument's data type code; unlisted codes add nothing.
        /// </summary>
        protected internal override void EvaluateSUMSQUARE(TEDBExprToken Token)
        {
            double tmpd;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            if (!Token.ArgumentTokens[0].Value.Null)
            {
                if (Token.TokenID == 0 || (Token.Value as TEDBAggregateFunctionReferenceValue).AddValue(Token.ArgumentTokens[0].Value, true))
                {
                    switch (Token.ArgumentTokens[0].DataType)
                    {
                        case 5:
                            // For code 5 the two AsSmallInt values are multiplied before being
                            // added; an argument of 3 adds 9.0.
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + (Token.ArgumentTokens[0].Value.AsSmallInt * Token.ArgumentTokens[0].Value.AsSmallInt)) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                        case 6:
                            // The cast to double comes before the multiplication, so squares of
                            // large integers, such as 100000 giving 1e10, don't overflow integer
                            // arithmetic.
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + ((double)Token.ArgumentTokens[0].Value.AsInteger * Token.ArgumentTokens[0].Value.AsInteger)) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                        case 7:
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + ((double)Token.ArgumentTokens[0].Value.AsLargeInt * Token.ArgumentTokens[0].Value.AsLargeInt)) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                        case 8:
                            // As in EvaluateSUM, a total that turns NaN or infinite throws
                            // OverflowException.
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + (Token.ArgumentTokens[0].Value.AsDouble * Token.ArgumentTokens[0].Value.AsDouble)) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                        case 9:
                            Token.Value.AsDouble = !double.IsNaN(tmpd = Token.Value.AsDouble + ((double)((Token.ArgumentTokens[0].Value.AsCurrency)) * (double)(Token.ArgumentTokens[0].Value.AsCurrency))) && !double.IsInfinity(tmpd) ? tmpd : throw new OverflowException();
                            break;
                    };
                };
            };
        }

        /// <summary>
        /// Pushes each declaration in order; PopDeclarations must later undo them in reverse.
        /// </summary>
        protected internal void EvaluateDeclarations(TEDBExprToken Token)
        {
            int i;
            int tmp = Token.NumArguments - 1;
            i = 0;
            if (tmp >= i)
            {
                tmp++;
                do
                {
                    EvaluateDeclaration(Token.ArgumentTokens[i]);
                    i++;
                } while (i != tmp);
            };
        }

        /// <summary>
        /// Declares the names in argument 0 by the token type of its first argument. Each name's
        /// current value is saved with PushValue before its token is evaluated, so PopDeclaration
        /// can restore it.
        /// </summary>
        protected internal void EvaluateDeclaration(TEDBExprToken Token)
        {
            int i;
            int tmp;
            TEDBExprToken tokArray, tok, tokRow;
            TEDBExprToken tokNewVars;
            TEDBExprToken tokStmt;
            TEDBStatementValue sval;
            switch (Token.ArgumentTokens[0].ArgumentTokens[0].TokenType)
            {
                case TEDBTokenType.ttARRAY:
                    // For arrays, argument 2 is evaluated first when present, before any name is
                    // pushed.
                    tok = Token.ArgumentTokens[2];
                    if (tok != null)
                    {
                        EvaluateNextToken(tok);
                    };
                    tokRow = Token.ArgumentTokens[3];
                    // When argument 3 is present it is evaluated once, and its value is copied
                    // into every declared name; with two names and argument 3 evaluating to 5,
                    // both start as 5.
                    if (tokRow != null)
                    {
                        EvaluateNextToken(tokRow);
                        tokArray = Token.ArgumentTokens[0];
                        tmp = tokArray.NumArguments - 1;
                        i = 0;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                PushValue(tokArray.ArgumentTokens[i]);
                                EvaluateNextToken(tokArray.ArgumentTokens[i]);
                                tokArray.ArgumentTokens[i].Value.Assign(tokRow.Value);
                                i++;
                            } while (i != tmp);
                        };
                    }
                    else
                    {
                        tokArray = Token.ArgumentTokens[0];
                        tmp = tokArray.NumArguments - 1;
                        i = 0;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                PushValue(tokArray.ArgumentTokens[i]);
                                EvaluateNextToken(tokArray.ArgumentTokens[i]);
                                i++;
                            } while (i != tmp);
                        };
                    };
                    break;
                case TEDBTokenType.ttVARIABLE:
                    tokRow = Token.ArgumentTokens[3];
                    if (tokRow != null)
                    {
                        EvaluateNextToken(tokRow);
                        tokNewVars = Token.ArgumentTokens[0];
                        tmp = tokNewVars.NumArguments - 1;
                        i = 0;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                PushValue(tokNewVars.ArgumentTokens[i]);
                                EvaluateNextToken(tokNewVars.ArgumentTokens[i]);
                                tokNewVars.ArgumentTokens[i].Value.Assign(tokRow.Value);
                                i++;
                            } while (i != tmp);
                        };
                    }
                    else
                    {
                        tokNewVars = Token.ArgumentTokens[0];
                        tmp = tokNewVars.NumArguments - 1;
                        i = 0;
                        if (tmp >= i)
                        {
                            tmp++;
                            do
                            {
                                PushValue(tokNewVars.ArgumentTokens[i]);
                                EvaluateNextToken(tokNewVars.ArgumentTokens[i]);
                                // Variables without argument 3 are set to null explicitly, while
                                // arrays without it keep whatever evaluating the token produced.
                                tokNewVars.ArgumentTokens[i].Value.Null = true;
                                i++;
                            } while (i != tmp);
                        };
                    };
                    break;
                case TEDBTokenType.ttCURSOR:
                    // For cursors only the statement value in argument 1 of the statement token is
                    // pushed and evaluated.
                    tokStmt = Token.ArgumentTokens[0].ArgumentTokens[0];
                    PushValue(tokStmt.ArgumentTokens[1]);
                    EvaluateNextToken(tokStmt.ArgumentTokens[1]);
                    sval = tokStmt.ArgumentTokens[1].Value as TEDBStatementValue;
                    // TokenID 0 and 1 ask the statement for a live result and 2 does not; any
                    // other TokenID leaves WantLiveResult unchanged.
                    switch (tokStmt.TokenID)
                    {
                        case 0:
                        case 1:
                            sval.WantLiveResult = true;
                            break;
                        case 2:
                            sval.WantLiveResult = false;
                            break;
                    };
                    break;
                // Statement declarations push and evaluate each name in the list without assigning
                // anything.
                case TEDBTokenType.ttSTATEMENT:
                    tok = Token.ArgumentTokens[0];
                    tmp = tok.NumArguments - 1;
                    i = 0;
                    if (tmp >= i)
                    {
                        tmp++;
                        do
                        {
                            PushValue(tok.ArgumentTokens[i]);
                            EvaluateNextToken(tok.ArgumentTokens[i]);
                            i++;
                        } while (i != tmp);
                    };
                    break;
            };
        }

        /// <summary>
        /// Pops from the last declaration to the first, the reverse of EvaluateDeclarations, so
        /// values saved by PushValue come back in the reverse of the order they were pushed.
        /// </summary>
        protected internal void PopDeclarations(TEDBExprToken Token)
        {
            int i = Token.NumArguments - 1;
            if (i >= 0)
            {
                do
                {
                    PopDeclaration(Token.ArgumentTokens[i]);
                    i--;
                } while (i != -1);
            };
        }

        /// <summary>
        /// Undoes EvaluateDeclaration for one declaration, popping the names of array, variable and
        /// statement declarations in reverse order.
        /// </summary>
        protected internal void PopDeclaration(TEDBExprToken Token)
        {
            int i;
            TEDBExprToken tok, tokArray, tokStmt;
            switch (Token.ArgumentTokens[0].ArgumentTokens[0].TokenType)
            {
                case TEDBTokenType.ttARRAY:
                case TEDBTokenType.ttVARIABLE:
                    tokArray = Token.ArgumentTokens[0];
                    i = tokArray.NumArguments - 1;
                    if (i >= 0)
                    {
                        do
                        {
                            PopValue(tokArray.ArgumentTokens[i]);
                            i--;
                        } while (i != -1);
                    };
                    break;
                case TEDBTokenType.ttCURSOR:
                    tokStmt = Token.ArgumentTokens[0].ArgumentTokens[0];
                    // When the statement token has an argument 0, the current statement value is
                    // kept in it while argument 1 is popped with a null Value, then moved back
                    // into argument 1, and argument 0 is cleared again.
                    if (tokStmt.ArgumentTokens[0] != null)
                    {
                        tokStmt.ArgumentTokens[0].Value = tokStmt.ArgumentTokens[1].Value;
                        tokStmt.ArgumentTokens[1].Value = null;
                        PopValue(tokStmt.ArgumentTokens[1]);
                        tokStmt.ArgumentTokens[1].Value = tokStmt.ArgumentTokens[0].Value;
                        tokStmt.ArgumentTokens[0].Value = null;
                    }
                    else
                    {
                        // Otherwise argument 1 is popped directly.
                        PopValue(tokStmt.ArgumentTokens[1]);
                    };
                    break;
                case TEDBTokenType.ttSTATEMENT:
                    tok = Token.ArgumentTokens[0];
                    i = tok.NumArguments - 1;
                    if (i >= 0)
                    {
                        do
                        {
                            PopValue(tok.ArgumentTokens[i]);
                            i--;
                        } while (i != -1);
                    };
                    break;
            };
        }

        /// <summary>
        /// Throws a new EEDBException built from the error code, message, line and column stored in
        /// FContext.CurException; when there is none, the method returns without doing anything.
        /// </summary>
        protected internal void ReRaiseCurrentException()
        {
            if (FContext.CurException != null)
            {
                var LException = FContext.CurException;
                throw new EEDBException(LException.ErrorCode, LException.ErrorMsg, LException.ErrorLine, LException.ErrorColumn);
            };
        }
    }
}
