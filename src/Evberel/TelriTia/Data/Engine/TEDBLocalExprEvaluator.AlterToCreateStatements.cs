/*
 * Runs parsed ALTER statements and a set of other statements (BACKUP, CALL, CASE, CLOSE, COMMIT,
 * COMPARE, COPY FILE, CREATE) against the current database manager or its session manager. Most
 * ALTER and CREATE handlers follow one shape: a Begin call returns the object to edit, the token's
 * argument slots are applied to it, and an End call commits. If anything after Begin throws, the
 * matching Cancel runs. An outer catch then stores the exception in
 * Borland.Delphi.Units.System.aps, passes it to HandleException with a per-statement number, and
 * rethrows. Argument slots are positional, and a null slot means the clause was omitted.
 */
using System;
using System.Text;
using Borland.Delphi.Units;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine {
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator {
        /// <summary>
        /// Alters a procedure named by slot 0 through the database manager, and EvaluateProcedure
        /// applies the rest of the token. Returns null in every case. If BeginAlterProcedure itself
        /// throws, there is no procedure to cancel, so only the outer catch runs.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERPROC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager LManager;
            TEDBProcedure LProcedure;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            try {
                LProcedure = LManager.BeginAlterProcedure(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateProcedure(LProcedure, Token);
                    LManager.EndAlterProcedure(LProcedure);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    // Stores the caught exception in the shared aps field before cleanup, so it is
                    // recorded even if CancelAlterProcedure throws in turn.
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterProcedure(LProcedure);
                    // The rethrow carries the original exception to the outer catch, so a failure
                    // while altering runs Cancel first and HandleException second.
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                // HandleException does not absorb the error, because the next line rethrows it to
                // the caller either way.
                LManager.SessionManager.HandleException(E, 171);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Same Begin/Evaluate/End/Cancel sequence as the procedure case, but roles belong to the
        /// session manager, so every call, including HandleException, goes directly to it.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERROLE(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBRole LRole;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LRole = LManager.BeginAlterRole(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateRole(LRole, Token);
                    LManager.EndAlterRole(LRole);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterRole(LRole);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 71);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters the store named by slot 0 through the session manager. EvaluateStore applies the
        /// remaining slots, and any failure after BeginAlterStore cancels the pending change before
        /// the error is reported with its own number.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERSTORE(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBStore LStore;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LStore = LManager.BeginAlterStore(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateStore(LStore, Token);
                    LManager.EndAlterStore(LStore);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterStore(LStore);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 421);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Applies an ALTER TABLE to a maintenance table built from the target rather than to the
        /// target itself. Slot 0 names the table, slots 4 to 16 carry optional table properties,
        /// slot 17 is a presence flag, and slot 3 lists the column and constraint actions.
        /// EndAlterTable receives both tables, and on any failure CancelAlterTable receives both.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERTABLE(TEDBExprToken Token) {
            int I;
            int Stop;
            TEDBExprToken LTokenOptions;
            TEDBLocalDatabaseManager LManager;
            TEDBBaseTable LAlterTable;
            TEDBBaseTable LMaintenanceTable;
            TEDBColumn LColumn;
            TEDBConstraint LConstraint;
            int LPosition;
            TEDBExprToken LTokenOptions0;
            TEDBExprToken LTokenOptions1;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            try {
                LAlterTable = LManager.BeginAlterTable(Token.ArgumentTokens[0].Name);
                // If BeginAlterTable or CreateMaintenanceTable throws, the inner try has not
                // started yet, so CancelAlterTable is not called and only HandleException runs.
                LMaintenanceTable = LManager.CreateMaintenanceTable(LAlterTable);
                // Maintaining is set on the original table, not the copy, before any property or
                // action is applied.
                LAlterTable.Maintaining = true;
                try {
                    // Starts the copy with no alteration flags. The full state is assigned once
                    // all property slots have been applied.
                    LMaintenanceTable.AlterState = default(TEDBAlterStates);
                    // Each property slot is evaluated only when present, and its value is then
                    // read from the token. An absent slot leaves the maintenance table's current
                    // value in place.
                    if (Token.ArgumentTokens[4] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[4]);
                        LMaintenanceTable.Description = Token.ArgumentTokens[4].Value.AsString;
                    }
                    if (Token.ArgumentTokens[5] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[5]);
                        // UserVersion is read as a currency value, unlike the integer size and
                        // buffer settings that follow.
                        LMaintenanceTable.UserVersion = Token.ArgumentTokens[5].Value.AsCurrency;
                    }
                    if (Token.ArgumentTokens[6] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[6]);
                        LMaintenanceTable.ReadOnly = Token.ArgumentTokens[6].Value.AsBoolean;
                    }
                    if (Token.ArgumentTokens[7] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[7]);
                        LMaintenanceTable.Encrypted = Token.ArgumentTokens[7].Value.AsBoolean;
                    }
                    if (Token.ArgumentTokens[8] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[8]);
                        LMaintenanceTable.IndexPageSize = Token.ArgumentTokens[8].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[9] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[9]);
                        LMaintenanceTable.BlobBlockSize = Token.ArgumentTokens[9].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[10] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[10]);
                        LMaintenanceTable.PublishBlockSize = Token.ArgumentTokens[10].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[11] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[11]);
                        LMaintenanceTable.PublishCompression = Token.ArgumentTokens[11].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[12] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[12]);
                        LMaintenanceTable.MaxRowBufferSize = Token.ArgumentTokens[12].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[13] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[13]);
                        LMaintenanceTable.MaxIndexBufferSize = Token.ArgumentTokens[13].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[14] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[14]);
                        LMaintenanceTable.MaxBlobBufferSize = Token.ArgumentTokens[14].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[15] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[15]);
                        LMaintenanceTable.MaxPublishBufferSize = Token.ArgumentTokens[15].Value.AsInteger;
                    }
                    if (Token.ArgumentTokens[16] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[16]);
                        LMaintenanceTable.Attributes = Token.ArgumentTokens[16].Value.AsString;
                    }
                    // Backup files are altered unless slot 17 is present, so supplying that clause
                    // turns AlterBackupFiles off.
                    LMaintenanceTable.AlterBackupFiles = Token.ArgumentTokens[17] == null;
                    // GetAlterState compares the copy with the original after the property
                    // changes. It must run before the action loop, because moves and identity
                    // restarts OR their flags onto this result; assigning it later would wipe
                    // those flags out.
                    LMaintenanceTable.AlterState = LMaintenanceTable.GetAlterState(LAlterTable);
                    LTokenOptions0 = Token.ArgumentTokens[3];
                    // Walks the actions in slot 3 in order, so later actions see the effects of
                    // earlier ones on the maintenance table. Each action's first argument is a
                    // column when its type is ttCOLUMN and a constraint otherwise. Operators other
                    // than ADD, ALTER, RENAME and DROP do nothing.
                    for (I = 0, Stop = LTokenOptions0.NumArguments - 1; I <= Stop; I++) {
                        LTokenOptions = LTokenOptions0.ArgumentTokens[I];
                        switch (LTokenOptions.TokenOperator) {
                        case TEDBTokenOperator.toADD:
                            if (LTokenOptions.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN) {
                                EvaluateTableColumnAdd(LMaintenanceTable, LTokenOptions.ArgumentTokens[0], true);
                            } else {
                                EvaluateTableConstraintAdd(LMaintenanceTable, LTokenOptions.ArgumentTokens[0], true);
                            }
                            break;
                        case TEDBTokenOperator.toALTER:
                            if (LTokenOptions.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN) {
                                // CheckSystemObject runs before any change. If it throws, this
                                // action applies nothing and the whole alter goes to the cancel
                                // path.
                                LColumn = LMaintenanceTable.Columns.FindByName(LTokenOptions.ArgumentTokens[0].Name, true) as TEDBColumn;
                                LColumn.CheckSystemObject();
                                // A full column definition leaves the operator unset (toNONE);
                                // single-property changes carry their own operator.
                                if (LTokenOptions.ArgumentTokens[0].TokenOperator == TEDBTokenOperator.toNONE) {
                                    EvaluateTableColumnAlter(LMaintenanceTable, LColumn, LTokenOptions.ArgumentTokens[0]);
                                } else {
                                    LTokenOptions1 = LTokenOptions.ArgumentTokens[0];
                                    switch (LTokenOptions1.TokenOperator) {
                                    case TEDBTokenOperator.toMOVECOLUMN:
                                        // The target position is clamped to the last column
                                        // position, so an oversized value moves the column to the end.
                                        EvaluateNextToken(LTokenOptions1.ArgumentTokens[6]);
                                        LPosition = LTokenOptions1.ArgumentTokens[6].Value.AsInteger;
                                        // Negative targets are not clamped. Example: with 5
                                        // columns (positions 0 to 4), a target of 9 becomes 4.
                                        if (LPosition > LMaintenanceTable.Columns.Count - 1) {
                                            LPosition = LMaintenanceTable.Columns.Count - 1;
                                        }
                                        // Moving a column to the position it already holds changes
                                        // nothing and adds no rebuild flags.
                                        if (LColumn.Position != LPosition) {
                                            if (LColumn.Position > LPosition) {
                                                // Moving towards the front: with the column at 3 and
                                                // a target of 1, it is deleted at 3 and inserted at
                                                // 1, and the columns that were at 1 and 2 shift to 2
                                                // and 3.
                                                LMaintenanceTable.Columns.Delete(LColumn.Position);
                                                LMaintenanceTable.Columns.Insert(LPosition, LColumn);
                                            } else {
                                                // Moving towards the back: after deleting the column,
                                                // inserting at the target leaves it at the requested
                                                // position. Example: a column at 1 with target 4 is
                                                // deleted from 1 and inserted at 4.
                                                LMaintenanceTable.Columns.Delete(LColumn.Position);
                                                LMaintenanceTable.Columns.Insert(LPosition, LColumn);
                                            }
                                            // Flags are ORed rather than assigned, so the state
                                            // computed from the property changes and from earlier
                                            // actions is kept.
                                            LMaintenanceTable.AlterState |= (TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildRows) | TEDBAlterStates.asColumnsAltered;
                                        }
                                        break;
                                    case TEDBTokenOperator.toSETDEFAULT:
                                        LColumn.Defaulted = true;
                                        // The default is stored as the constant text of slot 2
                                        // without being evaluated here, unlike descriptions and
                                        // seeds, which go through EvaluateNextToken.
                                        LColumn.DefaultExpr.Expression = LTokenOptions1.ArgumentTokens[2].TokenConstant;
                                        break;
                                    case TEDBTokenOperator.toDROPDEFAULT:
                                        // Only the Defaulted flag is cleared. The stored default
                                        // expression is left as it is.
                                        LColumn.Defaulted = false;
                                        break;
                                    case TEDBTokenOperator.toSETDESC:
                                        // A SET DESCRIPTION with no value in slot 5 leaves the
                                        // column description unchanged.
                                        if (LTokenOptions1.ArgumentTokens[5] != null) {
                                            EvaluateNextToken(LTokenOptions1.ArgumentTokens[5]);
                                            LColumn.Description = LTokenOptions1.ArgumentTokens[5].Value.AsString;
                                        }
                                        break;
                                    case TEDBTokenOperator.toRESTARTIDENTITY:
                                        // The new seed comes from slot 7 as an integer. The column
                                        // is marked for an identity restart and the table state
                                        // gains asIdentityColumnsAltered. Column operators not
                                        // listed in this switch do nothing.
                                        EvaluateNextToken(LTokenOptions1.ArgumentTokens[7]);
                                        LColumn.SeedValue = LTokenOptions1.ArgumentTokens[7].Value.AsInteger;
                                        LColumn.AlterRestartIdentity = true;
                                        LMaintenanceTable.AlterState |= TEDBAlterStates.asIdentityColumnsAltered;
                                        break;
                                    }
                                }
                            } else {
                                // Constraints are looked up and checked just as columns are. Every
                                // operator except SET DESCRIPTION is handed whole to
                                // EvaluateTableConstraintAlter.
                                LConstraint = LMaintenanceTable.Constraints.FindByName(LTokenOptions.ArgumentTokens[0].Name, true) as TEDBConstraint;
                                LConstraint.CheckSystemObject();
                                if (LTokenOptions.ArgumentTokens[0].TokenOperator != TEDBTokenOperator.toSETDESC) {
                                    EvaluateTableConstraintAlter(LMaintenanceTable, LConstraint, LTokenOptions.ArgumentTokens[0]);
                                } else {
                                    LTokenOptions1 = LTokenOptions.ArgumentTokens[0];
                                    switch (LTokenOptions1.TokenOperator) {
                                    case TEDBTokenOperator.toSETDESC:
                                        // For constraints the description sits in slot 6, not slot
                                        // 5 as for columns. An absent slot leaves the description
                                        // unchanged.
                                        if (LTokenOptions1.ArgumentTokens[6] != null) {
                                            EvaluateNextToken(LTokenOptions1.ArgumentTokens[6]);
                                            LConstraint.Description = LTokenOptions1.ArgumentTokens[6].Value.AsString;
                                        }
                                        break;
                                    } // end switch
                                }
                            }
                            break;
                        case TEDBTokenOperator.toRENAME:
                            if (LTokenOptions.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN) {
                                // Renames and drops, like adds, only branch on whether the target
                                // is a column or a constraint, and delegate all the work.
                                EvaluateTableColumnRename(LMaintenanceTable, LTokenOptions.ArgumentTokens[0]);
                            } else {
                                EvaluateTableConstraintRename(LMaintenanceTable, LTokenOptions.ArgumentTokens[0]);
                            }
                            break;
                        case TEDBTokenOperator.toDROP:
                            if (LTokenOptions.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMN) {
                                EvaluateTableColumnDrop(LMaintenanceTable, LTokenOptions.ArgumentTokens[0]);
                            } else {
                                EvaluateTableConstraintDrop(LMaintenanceTable, LTokenOptions.ArgumentTokens[0]);
                            }
                            break;
                        }
                    }
                    LMaintenanceTable.Decompile();
                    LMaintenanceTable.Compile();
                    // The maintenance table is passed by reference, so EndAlterTable or
                    // CancelAlterTable may replace or clear the local variable.
                    LManager.EndAlterTable(LAlterTable, ref LMaintenanceTable);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterTable(LAlterTable, ref LMaintenanceTable);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 121);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters only the description of the text filter named by slot 0. When slot 3 is absent,
        /// the filter is ended without any change applied.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERTEXTFILTER(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBTextFilter LTextFilter;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LTextFilter = LManager.BeginAlterTextFilter(Token.ArgumentTokens[0].Name);
                try {
                    if (Token.ArgumentTokens[3] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[3]);
                        LTextFilter.Description = Token.ArgumentTokens[3].Value.AsString;
                    }
                    LManager.EndAlterTextFilter(LTextFilter);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterTextFilter(LTextFilter);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 101);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters a text index named by slot 0 on the table named by slot 1. BeginAlterIndex fills
        /// LTable through its ref parameter. Edits go to a fresh index object from the table's
        /// index list, initialised by Assign from the current index, and EndAlterIndex receives the
        /// original, the edited copy, and the fill flag.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERTEXTINDEX(TEDBExprToken Token) {
            TEDBIndex LIndex;
            TEDBLocalDatabaseManager LManager;
            bool LFillIndex;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            // Both locals start as default outside the try, so CancelAlterIndex can be called with
            // them even when GetNewObject fails. In that case the maintenance index is still null.
            TEDBVirtualTable LTable = default;
            TEDBIndex LMaintenanceIndex = default;
            try {
                // The index is filled after the alter unless slot 7 is present. The flag is read
                // before BeginAlterIndex is called.
                LFillIndex = Token.ArgumentTokens[7] == null;
                LIndex = LManager.BeginAlterIndex(Token.ArgumentTokens[1].Name, ref LTable, Token.ArgumentTokens[0].Name);
                try {
                    LIndex.AlterState = default(TEDBAlterStates);
                    LMaintenanceIndex = LTable.Indexes.GetNewObject() as TEDBIndex;
                    LMaintenanceIndex.Assign(LIndex, true);
                    EvaluateTextIndex(LTable, LMaintenanceIndex, Token);
                    // The copy's flags come from comparing it with the unchanged original index
                    // after EvaluateTextIndex has applied the token.
                    LMaintenanceIndex.AlterState = LMaintenanceIndex.GetAlterState(LIndex);
                    LManager.EndAlterIndex(LTable, LIndex, ref LMaintenanceIndex, LFillIndex);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterIndex(LTable, LIndex, ref LMaintenanceIndex);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 141);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters the trigger named by slot 0 on the table named by slot 2. BeginAlterTrigger
        /// supplies the table through its ref parameter, and the same table and trigger pair is
        /// passed to End or Cancel.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERTRIGGER(TEDBExprToken Token) {
            TEDBLocalDatabaseManager LManager;
            TEDBTrigger LTrigger;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            TEDBBaseTable LTable = default;
            try {
                LTrigger = LManager.BeginAlterTrigger(Token.ArgumentTokens[2].Name, ref LTable, Token.ArgumentTokens[0].Name);
                try {
                    EvaluateTrigger(LTable, LTrigger, Token);
                    LManager.EndAlterTrigger(LTable, LTrigger);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterTrigger(LTable, LTrigger);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 151);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters the user named by slot 0 on the session manager. EvaluateUser applies the token,
        /// and any failure after BeginAlterUser cancels the change before it is reported.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERUSER(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBUser LUser;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LUser = LManager.BeginAlterUser(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateUser(LUser, Token);
                    LManager.EndAlterUser(LUser);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterUser(LUser);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 61);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Alters the view named by slot 0 through the database manager. Failures in EvaluateView
        /// or EndAlterView cancel the view change and are reported through the session manager.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERVIEW(TEDBExprToken Token) {
            TEDBLocalDatabaseManager LManager;
            TEDBView LView;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            try {
                LView = LManager.BeginAlterView(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateView(LView, Token);
                    LManager.EndAlterView(LView);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterView(LView);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 131);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Like the text filter case, this changes only the description, taken here from slot 2.
        /// Without that slot the word generator is ended unchanged.
        /// </summary>
        protected internal TEDBExprToken EvaluateALTERWORDGEN(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBWordGenerator LWordGenerator;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LWordGenerator = LManager.BeginAlterWordGenerator(Token.ArgumentTokens[0].Name);
                try {
                    if (Token.ArgumentTokens[2] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[2]);
                        LWordGenerator.Description = Token.ArgumentTokens[2].Value.AsString;
                    }
                    LManager.EndAlterWordGenerator(LWordGenerator);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelAlterWordGenerator(LWordGenerator);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 111);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Backs up a database and logs the event. Slot 0 names the database, slot 1 the backup and
        /// slot 2 the destination. Slot 3 lists tables, slot 4 holds the description and slot 5 the
        /// compression, while slots 6, 7 and 8 are presence flags. There is no Begin/Cancel pair:
        /// failures go straight to HandleException, and the table list builder is released in every
        /// case.
        /// </summary>
        protected internal TEDBExprToken EvaluateBACKUPDB(TEDBExprToken Token) {
            int I;
            int Stop;
            string[] LTables;
            TEDBExprToken LTokenOptions;
            StringBuilder LTableList;
            object LTableListObject;
            string LDescription;
            string LCatalog;
            string LPublished;
            TEDBLocalSessionManager LManager;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            LTables = null;
            try {
                LTableList = new StringBuilder();
                try {
                    if (Token.ArgumentTokens[3] != null) {
                        LTokenOptions = Token.ArgumentTokens[3];
                        // Resizing the null array creates one with a slot for each listed table.
                        // The same names are also appended, separated by ", ", to the text used in
                        // the log message.
                        Array.Resize(ref LTables, LTokenOptions.NumArguments);
                        for (I = 0, Stop = LTokenOptions.NumArguments - 1; I <= Stop; I++) {
                            LTables[I] = LTokenOptions.ArgumentTokens[I].Name;
                            edbstring.AppendString(LTokenOptions.ArgumentTokens[I].Name, LTableList, ", ");
                        }
                    } else {
                        // With no table list, an empty array is passed and the log records "All
                        // Tables" instead of names.
                        Array.Resize(ref LTables, 0);
                        LTableList.Append("All Tables");
                    }
                    if (Token.ArgumentTokens[4] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[4]);
                        LDescription = Token.ArgumentTokens[4].Value.AsString;
                    } else {
                        LDescription = "";
                    }
                    if (Token.ArgumentTokens[5] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[5]);
                        // Slot 8 is passed negated: its presence passes false, and the log then
                        // reports "Published Updates Excluded: Yes".
                        LManager.BackupDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTables, LDescription, Token.ArgumentTokens[5].Value.AsInteger, Token.ArgumentTokens[6] != null, Token.ArgumentTokens[7] != null, Token.ArgumentTokens[8] == null);
                        if (Token.ArgumentTokens[6] != null) {
                            LCatalog = "Yes";
                        } else {
                            LCatalog = "No";
                        }
                        if (Token.ArgumentTokens[8] != null) {
                            LPublished = "Yes";
                        } else {
                            LPublished = "No";
                        }
                        // The event is logged only after BackupDatabase returns, so a failed
                        // backup reaches HandleException without this log entry. The compression
                        // text is the evaluated slot 5 value.
                        LManager.LogEvent(0, 51, 0, edbstring.FormatString("Database: %s Backup Name: %s Destination: %s Tables: %s Description: %s Compression: %s Catalog Included: %s Published Updates Excluded: %s", new string[] {Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTableList.ToString(), LDescription, Token.ArgumentTokens[5].Value.AsString, LCatalog, LPublished}));
                    } else {
                        // Without a compression clause the value 6 is passed. The log formats the
                        // same number with IntToString, so both branches report the compression
                        // actually used.
                        LManager.BackupDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTables, LDescription, 0x00000006, Token.ArgumentTokens[6] != null, Token.ArgumentTokens[7] != null, Token.ArgumentTokens[8] == null);
                        if (Token.ArgumentTokens[6] != null) {
                            LCatalog = "Yes";
                        } else {
                            LCatalog = "No";
                        }
                        if (Token.ArgumentTokens[8] != null) {
                            LPublished = "Yes";
                        } else {
                            LPublished = "No";
                        }
                        LManager.LogEvent(0, 51, 0, edbstring.FormatString("Database: %s Backup Name: %s Destination: %s Tables: %s Description: %s Compression: %s Catalog Included: %s Published Updates Excluded: %s", new string[] {Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, Token.ArgumentTokens[2].Name, LTableList.ToString(), LDescription, edbstring.IntToString(6), LCatalog, LPublished}));
                    }
                } finally {
                    // FreeAndNil takes an object by reference, so the builder goes through an
                    // object variable and is cast back afterwards, leaving LTableList null.
                    LTableListObject = LTableList;
                    edbcommon.FreeAndNil(ref LTableListObject);
                    LTableList = LTableListObject as StringBuilder;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 51);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Sets the backups store to the name in slot 0. Any failure is reported with its own
        /// number and rethrown.
        /// </summary>
        protected internal TEDBExprToken EvaluateBACKUPSSTORE(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LManager.SetBackupsStore(Token.ArgumentTokens[0].Name);
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 52);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Evaluates the procedure reference in slot 0. Whatever that produces is not returned, so
        /// CALL always yields null.
        /// </summary>
        protected internal TEDBExprToken EvaluateCALL(TEDBExprToken Token) {
            TEDBExprToken Result = null;
            EvaluateProcRef(Token.ArgumentTokens[0]);
            return Result;
        }
        /// <summary>
        /// Slot 0 holds the conditions and slot 1 the blocks at matching positions. The first true
        /// condition runs its block and ends the loop. A null condition runs its block without a
        /// test. The result is the value of the block that ran, or null. Example: conditions
        /// [false, true, null] run block 1 only; [false, false, null] run block 2.
        /// </summary>
        protected internal TEDBExprToken EvaluateCASE(TEDBExprToken Token) {
            int I;
            int Stop;
            TEDBExprToken LTokenOptions;
            TEDBExprToken Result = null;
            LTokenOptions = Token.ArgumentTokens[0];
            for (I = 0, Stop = LTokenOptions.NumArguments - 1; I <= Stop; I++) {
                if (LTokenOptions.ArgumentTokens[I] != null) {
                    EvaluateExpression(LTokenOptions.ArgumentTokens[I]);
                    // A condition whose evaluation sets the state to esStop ends the CASE without
                    // running any block.
                    if (FContext.EvaluationState == TEDBEvaluationState.esStop) {
                        break;
                    }
                    if (LTokenOptions.ArgumentTokens[I].Value.AsBoolean) {
                        TEDBExprToken tmp = Token.ArgumentTokens[1];
                        Result = EvaluateBlock(tmp.ArgumentTokens[I]);
                        break;
                    }
                } else {
                    TEDBExprToken tmp1 = Token.ArgumentTokens[1];
                    Result = EvaluateBlock(tmp1.ArgumentTokens[I]);
                    // After an unconditional block the loop continues unless the state is esStop,
                    // so any later slots are still visited.
                    if (FContext.EvaluationState == TEDBEvaluationState.esStop) {
                        break;
                    }
                }
            }
            return Result;
        }
        protected internal TEDBExprToken EvaluateCLOSE(TEDBExprToken Token) {
            TEDBStatementValue LStatement;
            TEDBExprToken Result = null;
            // The statement value is taken from slot 1 of the token that slot 0's SourceToken
            // points to. Its result cursor is freed by passing true to FreeResultCursor.
            LStatement = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
            LStatement.FreeResultCursor(true);
            return Result;
        }
        protected internal TEDBExprToken EvaluateCOMMIT(TEDBExprToken Token) {
            TEDBExprToken Result = null;
            // Commit's first argument is false when slot 0 is present and true when it is absent.
            // The second argument is always false.
            if (Token.ArgumentTokens[0] != null) {
                FContext.CurrentDatabaseManager.Commit(false, false);
            } else {
                FContext.CurrentDatabaseManager.Commit(true, false);
            }
            return Result;
        }
        protected internal TEDBExprToken EvaluateCOMPAREDB(TEDBExprToken Token) {
            char LReportType;
            TEDBLocalSessionManager LManager;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                if (Token.ArgumentTokens[2] != null) {
                    EvaluateNextToken(Token.ArgumentTokens[2]);
                    // The report type is the first character of the evaluated slot 2 string.
                    // Without that slot '!' is passed instead.
                    LReportType = Token.ArgumentTokens[2].Value.AsString[0];
                } else {
                    LReportType = '!';
                }
                LManager.CompareDatabase(Token.ArgumentTokens[0].Name, Token.ArgumentTokens[1].Name, LReportType);
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 36);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// CopyStoreFile receives slot 1 before slot 0, then slot 2. Slot 3 is passed when present
        /// and an empty string otherwise.
        /// </summary>
        protected internal TEDBExprToken EvaluateCOPYFILE(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                if (Token.ArgumentTokens[3] != null) {
                    LManager.CopyStoreFile(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[2].Name, Token.ArgumentTokens[3].Name);
                } else {
                    LManager.CopyStoreFile(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name, Token.ArgumentTokens[2].Name, "");
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 410);
                throw;
            }
            return Result;
        }
        protected internal TEDBExprToken EvaluateCREATE(TEDBExprToken Token) {
            // Dispatches through FCreateStatementsTable by TokenID minus one, so TokenID 1 uses
            // entry 0. The handler's result is returned as is.
            TEDBExprToken Result = FCreateStatementsTable[Token.TokenID - 1](Token);
            return Result;
        }
        /// <summary>
        /// Creates the database named by slot 0. EvaluateDatabase fills the new container, and any
        /// failure after BeginCreateDatabase cancels the creation before it is reported and
        /// rethrown.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEDB(TEDBExprToken Token) {
            TEDBLocalSessionManager LManager;
            TEDBDatabaseContainer LDatabase;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                LDatabase = LManager.BeginCreateDatabase(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateDatabase(LDatabase, Token);
                    LManager.EndCreateDatabase(LDatabase);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelCreateDatabase(LDatabase);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.HandleException(E, 30);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Creates a function through the database manager. EvaluateFunction fills it from the
        /// token, and a failure cancels the pending function before the session manager reports the
        /// error.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEFUNC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager LManager;
            TEDBFunction LFunction;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            try {
                LFunction = LManager.BeginCreateFunction(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateFunction(LFunction, Token);
                    LManager.EndCreateFunction(LFunction);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelCreateFunction(LFunction);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 160);
                throw;
            }
            return Result;
        }
        /// <summary>
        /// Creates an index named by slot 0 on the table named by slot 1, which BeginCreateIndex
        /// supplies through its ref parameter. Unlike the text index alter, EvaluateIndex fills the
        /// new index directly, with no separate copy. The index is filled unless slot 7 is present.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEINDEX(TEDBExprToken Token) {
            TEDBLocalDatabaseManager LManager;
            TEDBIndex LIndex;
            bool LFillIndex;
            Exception E;
            TEDBExprToken Result = null;
            LManager = FContext.CurrentDatabaseManager;
            TEDBVirtualTable LTable = default;
            try {
                LFillIndex = Token.ArgumentTokens[7] == null;
                LIndex = LManager.BeginCreateIndex(Token.ArgumentTokens[1].Name, ref LTable, Token.ArgumentTokens[0].Name);
                try {
                    EvaluateIndex(LTable, LIndex, Token);
                    LManager.EndCreateIndex(LTable, LIndex, LFillIndex);
                } catch (Exception E2) {
                    Exception E1 = E2;
                    Borland.Delphi.Units.System.aps = E1;
                    LManager.CancelCreateIndex(LTable, LIndex);
                    throw;
                }
            } catch (Exception E3) {
                Exception E1 = E3;
                Borland.Delphi.Units.System.aps = E1;
                E = E1;
                LManager.SessionManager.HandleException(E, 140);
                throw;
            }
            return Result;
        }
    }
}
