/*
 * Runs parsed CREATE, DELETE, DISABLE, DISCONNECT and DROP statements against the current database
 * manager or its session manager. Most CREATE methods use the same three steps: a Begin call
 * returns a pending object, the statement's argument tokens fill it in, and an End call commits
 * it. If anything fails after the Begin call, the matching Cancel call discards the pending
 * object. The exception then reaches an outer catch, which passes it to HandleException with a
 * fixed number for that statement and rethrows it. Arguments are read by position from
 * Token.ArgumentTokens, and an optional argument is null when absent. Expression arguments are
 * passed to EvaluateNextToken before their Value is read.
 */
using System;
using System.Text;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;


#region [ ClassFactory ]

namespace Evberel.TelriTia.Data.Engine {
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator {
        #region [ Methods ]
        /// <summary>
        /// Creates a job named by the first argument. EvaluateJob fills the pending job from the
        /// whole statement token before EndCreateJob commits it. The method always returns null.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEJOB(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            TEDBJob LJob;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                // If BeginCreateJob itself throws, nothing is pending, so the inner Cancel is
                // skipped and only the outer handler runs.
                LJob = ASessionManager.BeginCreateJob(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateJob(LJob, Token);
                    ASessionManager.EndCreateJob(LJob);
                } catch (Exception) {
                    // The pending job is cancelled before the rethrow, so the outer catch still
                    // sees the same exception and calls HandleException once, whichever step
                    // failed.
                    ASessionManager.CancelCreateJob(LJob);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                // The bare throw after HandleException keeps the original exception and its stack
                // trace for the caller.
                ASessionManager.HandleException(E, 90);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a migrator. Argument 0 is its name, argument 1 names a module from the
        /// migrator's configuration, and argument 2 is an optional description expression.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEMIGRATOR(TEDBExprToken Token) {
            TEDBMigrator ATable;
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ATable = ASessionManager.BeginCreateMigrator(Token.ArgumentTokens[0].Name);
                try {
                    // The module is attached and then checked with CheckModuleType(400) before the
                    // commit, so a module that fails the check goes to CancelCreateMigrator.
                    ATable.Module = ATable.Config.Modules.FindByName(Token.ArgumentTokens[1].Name, true) as TEDBModule;
                    ATable.Module.CheckModuleType(400);
                    // The description expression is evaluated first so that its Value holds a
                    // result, which is then read as a string.
                    if (Token.ArgumentTokens[2] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[2]);
                        ATable.Description = Token.ArgumentTokens[2].Value.AsString;
                    }
                    ASessionManager.EndCreateMigrator(ATable);
                } catch (Exception) {
                    ASessionManager.CancelCreateMigrator(ATable);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 114);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a module named by argument 0. Argument 1 is an optional path expression and
        /// argument 2 an optional description, each evaluated before use. ModuleType is then
        /// inspected before EndCreateModule.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEMODULE(TEDBExprToken Token) {
            TEDBModule AModule;
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                AModule = ASessionManager.BeginCreateModule(Token.ArgumentTokens[0].Name);
                try {
                    if (Token.ArgumentTokens[1] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[1]);
                        AModule.Path = Token.ArgumentTokens[1].Value.AsString;
                    }
                    if (Token.ArgumentTokens[2] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[2]);
                        AModule.Description = Token.ArgumentTokens[2].Value.AsString;
                    }
                    // Two ModuleType values get an error from ModuleError. For 0 the message says
                    // the module at Path is not valid, and for 10 it says the module does not
                    // exist. Any other value goes straight on to EndCreateModule.
                    switch (AModule.ModuleType) {
                        case 0:
                            // FormatString puts AModule.Path in place of %s; for example, a path
                            // of "lib.dll" gives "The module lib.dll is not a valid TelriTia
                            // module".
                            ASessionManager.ModuleError(AModule, edbstring.FormatString("The module %s is not a valid TelriTia module", new string[] { AModule.Path }));
                            break;
                        case 10:
                            ASessionManager.ModuleError(AModule, edbstring.FormatString("The module %s does not exist", new string[] { AModule.Path }));
                            break;
                    }
                    ASessionManager.EndCreateModule(AModule);
                } catch (Exception) {
                    ASessionManager.CancelCreateModule(AModule);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 20);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a procedure. Begin, End and Cancel are called on the database manager itself,
        /// but failures still go through the session manager's HandleException with 170.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEPROC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            TEDBProcedure AProcedure;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                AProcedure = ADatabase.BeginCreateProcedure(Token.ArgumentTokens[0].Name);
                try {
                    // EvaluateProcedure receives the whole statement token and reads the remaining
                    // arguments from it.
                    EvaluateProcedure(AProcedure, Token);
                    ADatabase.EndCreateProcedure(AProcedure);
                } catch (Exception) {
                    ADatabase.CancelCreateProcedure(AProcedure);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 170);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a role named by argument 0. EvaluateRole fills it from the statement token, and
        /// any failure cancels it before HandleException runs with 70.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEROLE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            TEDBRole ARole;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ARole = ASessionManager.BeginCreateRole(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateRole(ARole, Token);
                    ASessionManager.EndCreateRole(ARole);
                } catch (Exception) {
                    ASessionManager.CancelCreateRole(ARole);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 70);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a store named by argument 0. EvaluateStore fills it, and any failure cancels it
        /// before HandleException runs with 420.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATESTORE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            TEDBStore AStore;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                AStore = ASessionManager.BeginCreateStore(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateStore(AStore, Token);
                    ASessionManager.EndCreateStore(AStore);
                } catch (Exception) {
                    ASessionManager.CancelCreateStore(AStore);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 420);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a base or temporary table from one of three sources: a query in argument 1,
        /// updates in argument 2, or explicit definitions in argument 3 plus options in arguments 4
        /// to 16. The table is committed first, and then rows are loaded for the query and updates
        /// sources. Because that loading sits in the same try, a load failure also reaches the
        /// matching Cancel call.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATETABLE(TEDBExprToken Token) {
            // LLoadTable is passed by ref to the query manager's Execute, and its value is not
            // read again here.
            bool LLoadTable = default(bool);
            string[] LTableNames = default(string[]);
            TEDBBaseTable ATable;
            int I;
            TEDBLocalDatabaseManager ADatabase;
            int C1;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                // A TokenID of 1 on the name token selects a temporary table. The same test is
                // repeated at commit and cancel, so Begin, End and Cancel always come from the
                // same pair.
                if (Token.ArgumentTokens[0].TokenID == 1) {
                    ATable = ADatabase.BeginCreateTemporaryTable(Token.ArgumentTokens[0].Name, true);
                } else {
                    ATable = ADatabase.BeginCreateTable(Token.ArgumentTokens[0].Name);
                }
                try {
                    if (Token.ArgumentTokens[1] != null) {
                        TEDBExprToken LLikeToken;
                        TEDBExprToken LColumnListToken;
                        LLikeToken = Token.ArgumentTokens[1];
                        // The query token's first argument is passed to BuildResultTable, which
                        // gives the new table the query's result columns. The true and false flags
                        // are passed through unchanged.
                        ADatabase.Catalog.BuildResultTable(LLikeToken.ArgumentTokens[0], ATable, true, false);
                        // With a query source, argument 3 holds a list of new column names. Each
                        // entry's first argument renames a column offset by one, so list entry 0
                        // renames Columns[1].
                        LColumnListToken = Token.ArgumentTokens[3];
                        C1 = LColumnListToken.NumArguments - 1;
                        I = 0;
                        if (C1 >= I) {
                            C1++;
                            do {
                                // For a list (A, B), this sets Columns[1].Name to "A" and
                                // Columns[2].Name to "B". Columns[0] is left as BuildResultTable
                                // made it.
                                ATable.Columns[I + 1].Name = LColumnListToken.ArgumentTokens[I].ArgumentTokens[0].Name;
                                I = I + 1;
                            } while (I != C1);
                        }
                    } else if (Token.ArgumentTokens[2] != null) {
                        // With an updates source, the catalog builds the table's columns, and no
                        // options or definitions are applied.
                        ADatabase.Catalog.BuildUpdatesTable(ATable);
                    } else {
                        // With explicit definitions, system columns are created before the user's
                        // definitions are added. Options are read only on this path.
                        ATable.CreateSystemColumns();
                        if (Token.ArgumentTokens[4] != null) {
                            // Each option is evaluated and then converted to its property's type.
                            // UserVersion is read as currency, ReadOnly and Encrypted as booleans,
                            // the size and compression options as integers, and Attributes as a
                            // string.
                            EvaluateNextToken(Token.ArgumentTokens[4]);
                            ATable.Description = Token.ArgumentTokens[4].Value.AsString;
                        }
                        if (Token.ArgumentTokens[5] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[5]);
                            ATable.UserVersion = Token.ArgumentTokens[5].Value.AsCurrency;
                        }
                        if (Token.ArgumentTokens[6] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[6]);
                            ATable.ReadOnly = Token.ArgumentTokens[6].Value.AsBoolean;
                        }
                        if (Token.ArgumentTokens[7] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[7]);
                            ATable.Encrypted = Token.ArgumentTokens[7].Value.AsBoolean;
                        }
                        if (Token.ArgumentTokens[8] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[8]);
                            ATable.IndexPageSize = Token.ArgumentTokens[8].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[9] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[9]);
                            ATable.BlobBlockSize = Token.ArgumentTokens[9].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[10] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[10]);
                            ATable.PublishBlockSize = Token.ArgumentTokens[10].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[11] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[11]);
                            ATable.PublishCompression = Token.ArgumentTokens[11].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[12] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[12]);
                            ATable.MaxRowBufferSize = Token.ArgumentTokens[12].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[13] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[13]);
                            ATable.MaxIndexBufferSize = Token.ArgumentTokens[13].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[14] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[14]);
                            ATable.MaxBlobBufferSize = Token.ArgumentTokens[14].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[15] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[15]);
                            ATable.MaxPublishBufferSize = Token.ArgumentTokens[15].Value.AsInteger;
                        }
                        if (Token.ArgumentTokens[16] != null) {
                            EvaluateNextToken(Token.ArgumentTokens[16]);
                            ATable.Attributes = Token.ArgumentTokens[16].Value.AsString;
                        }
                        TEDBExprToken LDefinitionListToken;
                        // Argument 3 is the definition list and is walked with the same inclusive
                        // loop pattern, so an empty list adds nothing.
                        LDefinitionListToken = Token.ArgumentTokens[3];
                        int C2;
                        C2 = LDefinitionListToken.NumArguments - 1;
                        I = 0;
                        if (C2 >= I) {
                            C2++;
                            do {
                                TEDBExprToken LDefinitionToken;
                                LDefinitionToken = LDefinitionListToken.ArgumentTokens[I];
                                // Only toADD entries do anything. A column, a constraint or a LIKE
                                // table is added depending on the entry's first argument. Other
                                // operators and token types are passed over without error.
                                switch (LDefinitionToken.TokenOperator) {
                                    case TEDBTokenOperator.toADD:
                                        switch (LDefinitionToken.ArgumentTokens[0].TokenType) {
                                            case TEDBTokenType.ttCOLUMN:
                                                EvaluateTableColumnAdd(ATable, LDefinitionToken.ArgumentTokens[0], false);
                                                break;
                                            case TEDBTokenType.ttCONSTRAINT:
                                                EvaluateTableConstraintAdd(ATable, LDefinitionToken.ArgumentTokens[0], false);
                                                break;
                                            case TEDBTokenType.ttTABLE:
                                                EvaluateTableLike(ATable, LDefinitionToken.ArgumentTokens[0]);
                                                break;
                                        }
                                        break;
                                }
                                I = I + 1;
                            } while (I != C2);
                        }
                        ATable.Compile();
                        ATable.Decompile();
                        ATable.CheckForPrimaryKeyConstraint();
                        ATable.Validate();
                    }
                    // The table is committed before any data is loaded, so the query and updates
                    // paths below write into a table that already exists.
                    if (Token.ArgumentTokens[0].TokenID == 1) {
                        ADatabase.EndCreateTemporaryTable(ATable);
                    } else {
                        ADatabase.EndCreateTable(ATable);
                    }
                    // With a query source, a query manager runs the SELECT (the query token's
                    // first argument) with the new table as its named result table.
                    if (Token.ArgumentTokens[1] != null) {
                        TEDBExprToken LSelectToken;
                        TEDBQueryManager LQueryManager = default(TEDBQueryManager);
                        LSelectToken = Token.ArgumentTokens[1];
                        try {
                            LQueryManager = new TEDBQueryManager(this, LSelectToken.ArgumentTokens[0]);
                            LQueryManager.NamedResultTable = ATable;
                            // Result rows are included in the named table only when the query
                            // token has a second argument.
                            if (LSelectToken.ArgumentTokens[1] != null) {
                                LQueryManager.IncludeNamedResultRows = true;
                            }
                            LQueryManager.Prepare();
                            TEDBLocalCursor aSpecificCursor = null;
                            // Execute gets a fresh null cursor by ref alongside LLoadTable, and
                            // neither is used after the call returns.
                            LQueryManager.Execute(false, "", false, false, ref aSpecificCursor, ref LLoadTable, true);
                        } finally {
                            // The manager is freed in finally, so it is released even when Prepare
                            // or Execute throws. FreeAndNil takes an object-typed ref, so the
                            // manager goes through TEMP and the cleared reference is copied back.
                            object TEMP = LQueryManager;
                            edbcommon.FreeAndNil(ref TEMP);
                            LQueryManager = TEMP as TEDBQueryManager;
                        }
                    } else if (Token.ArgumentTokens[2] != null) {
                        TEDBExprToken LUpdatesSourceToken;
                        LUpdatesSourceToken = Token.ArgumentTokens[2];
                        // When the updates source has a second argument, the updates are loaded
                        // from the names in arguments 1 and 2, with null as the third value.
                        if (LUpdatesSourceToken.ArgumentTokens[1] != null) {
                            ADatabase.LoadUpdatesIntoTable(LUpdatesSourceToken.ArgumentTokens[1].Name, LUpdatesSourceToken.ArgumentTokens[2].Name, null, ATable);
                        } else {
                            // Otherwise the requested table names are joined with ", " into the
                            // builder; for example, tables Customers and Orders give "Customers,
                            // Orders".
                            StringBuilder LRequestedUpdatesSB = new StringBuilder();
                            try {
                                if (LUpdatesSourceToken.ArgumentTokens[0] != null) {
                                    TEDBExprToken LNameListToken;
                                    LNameListToken = LUpdatesSourceToken.ArgumentTokens[0];
                                    // LTableNames starts null, and Array.Resize allocates one slot
                                    // per listed name. Math.Max keeps the length at zero or above.
                                    Array.Resize(ref LTableNames, Math.Max(LNameListToken.NumArguments, 0));
                                    int C3;
                                    C3 = LNameListToken.NumArguments - 1;
                                    I = 0;
                                    if (C3 >= I) {
                                        C3++;
                                        do {
                                            LTableNames[I] = LNameListToken.ArgumentTokens[I].Name;
                                            edbstring.AppendString(LNameListToken.ArgumentTokens[I].Name, LRequestedUpdatesSB, ", ");
                                            I = I + 1;
                                        } while (I != C3);
                                    }
                                } else {
                                    // With no name list, an empty array is passed on and the
                                    // builder text reads "All Tables".
                                    Array.Resize(ref LTableNames, 0);
                                    LRequestedUpdatesSB.Append("All Tables");
                                }
                                ADatabase.LoadPublishedUpdatesIntoTable(LTableNames, ATable);
                            } finally {
                                object TEMP = LRequestedUpdatesSB;
                                edbcommon.FreeAndNil(ref TEMP);
                                LRequestedUpdatesSB = TEMP as StringBuilder;
                            }
                        }
                    }
                } catch (Exception) {
                    // The same TokenID test picks the Cancel call that matches the Begin call used
                    // above.
                    if (Token.ArgumentTokens[0].TokenID == 1) {
                        ADatabase.CancelCreateTemporaryTable(ATable);
                    } else {
                        ADatabase.CancelCreateTable(ATable);
                    }
                    throw;
                }
            } catch (Exception e) {
                E = e;
                // Table creation failures of every kind, whether in the build, commit or load
                // phase, reach HandleException with 120.
                ADatabase.SessionManager.HandleException(E, 120);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a text filter named by argument 0. Argument 1 is a required filter-type
        /// expression, evaluated without a null check. Argument 2 names a module, which is checked
        /// with CheckModuleType(200), and argument 3 is an optional description.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATETEXTFILTER(TEDBExprToken Token) {
            TEDBTextFilter ATable;
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ATable = ASessionManager.BeginCreateTextFilter(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateNextToken(Token.ArgumentTokens[1]);
                    ATable.FilterType = Token.ArgumentTokens[1].Value.AsString;
                    ATable.Module = ATable.Config.Modules.FindByName(Token.ArgumentTokens[2].Name, true) as TEDBModule;
                    ATable.Module.CheckModuleType(200);
                    if (Token.ArgumentTokens[3] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[3]);
                        ATable.Description = Token.ArgumentTokens[3].Value.AsString;
                    }
                    ASessionManager.EndCreateTextFilter(ATable);
                } catch (Exception) {
                    ASessionManager.CancelCreateTextFilter(ATable);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 100);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a text index named by argument 0 on the table named by argument 1.
        /// BeginCreateIndex sets ATableSchema through the ref parameter, and that schema is passed
        /// to EvaluateTextIndex, EndCreateIndex and CancelCreateIndex.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATETEXTINDEX(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            TEDBIndex AIndex;
            bool LShowReferences;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            // ATableSchema is given a default value so that it can be passed by ref before
            // BeginCreateIndex assigns it.
            TEDBVirtualTable ATableSchema = default(TEDBVirtualTable);
            try {
                // References are shown at commit only when argument 7 is absent; for example, a
                // statement whose argument 7 is present commits with false.
                LShowReferences = Token.ArgumentTokens[7] == null;
                AIndex = ADatabase.BeginCreateIndex(Token.ArgumentTokens[1].Name, ref ATableSchema, Token.ArgumentTokens[0].Name);
                try {
                    EvaluateTextIndex(ATableSchema, AIndex, Token);
                    ADatabase.EndCreateIndex(ATableSchema, AIndex, LShowReferences);
                } catch (Exception) {
                    ADatabase.CancelCreateIndex(ATableSchema, AIndex);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 140);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a trigger named by argument 0 on the table named by argument 2.
        /// BeginCreateTrigger returns the table through ATable, which the evaluate, End and Cancel
        /// calls then share.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATETRIGGER(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            TEDBTrigger ATrigger;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            TEDBBaseTable ATable = default(TEDBBaseTable);
            try {
                ATrigger = ADatabase.BeginCreateTrigger(Token.ArgumentTokens[2].Name, ref ATable, Token.ArgumentTokens[0].Name);
                try {
                    EvaluateTrigger(ATable, ATrigger, Token);
                    ADatabase.EndCreateTrigger(ATable, ATrigger);
                } catch (Exception) {
                    ADatabase.CancelCreateTrigger(ATable, ATrigger);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 150);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a user named by argument 0. EvaluateUser fills it, and any failure cancels it
        /// before HandleException runs with 60.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEUSER(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            TEDBUser AUser;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                AUser = ASessionManager.BeginCreateUser(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateUser(AUser, Token);
                    ASessionManager.EndCreateUser(AUser);
                } catch (Exception) {
                    ASessionManager.CancelCreateUser(AUser);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 60);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a view named by argument 0 through the database manager. EvaluateView fills it
        /// from the statement token, and failures go through HandleException with 130.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEVIEW(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            TEDBView AView;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                AView = ADatabase.BeginCreateView(Token.ArgumentTokens[0].Name);
                try {
                    EvaluateView(AView, Token);
                    ADatabase.EndCreateView(AView);
                } catch (Exception) {
                    ADatabase.CancelCreateView(AView);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 130);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Creates a word generator named by argument 0. The module named by argument 1 is attached
        /// and checked with CheckModuleType(300), and argument 2 is an optional description
        /// expression.
        /// </summary>
        protected internal TEDBExprToken EvaluateCREATEWORDGEN(TEDBExprToken Token) {
            TEDBWordGenerator ATable;
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ATable = ASessionManager.BeginCreateWordGenerator(Token.ArgumentTokens[0].Name);
                try {
                    ATable.Module = ATable.Config.Modules.FindByName(Token.ArgumentTokens[1].Name, true) as TEDBModule;
                    ATable.Module.CheckModuleType(300);
                    if (Token.ArgumentTokens[2] != null) {
                        EvaluateNextToken(Token.ArgumentTokens[2]);
                        ATable.Description = Token.ArgumentTokens[2].Value.AsString;
                    }
                    ASessionManager.EndCreateWordGenerator(ATable);
                } catch (Exception) {
                    ASessionManager.CancelCreateWordGenerator(ATable);
                    throw;
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 110);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Deletes the current row of a cursor. The cursor's statement value is found through
        /// argument 0's SourceToken and that token's second argument. There is no try/catch, so
        /// failures go straight to the caller without HandleException.
        /// </summary>
        protected internal TEDBExprToken EvaluateDELETECURSOR(TEDBExprToken Token) {
            TEDBStatementValue ARow;
            TEDBExprToken Result = null;
            ARow = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
            // Both checks receive the cursor name and the statement's line and column for their
            // error reports. The cursor must be open and on a row before the delete.
            ARow.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
            ARow.CheckCursorRow(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
            ARow.ResultCursor.Delete(ARow.ResultCursorRow);
            // After the delete, the current row is re-read into ResultCursorRow so the buffer no
            // longer holds the deleted row.
            ARow.ResultCursor.GetCurrentRow(ARow.ResultCursorRow, false);
            return Result;
        }


        /// <summary>
        /// Deletes a file from a store. DeleteStoreFile receives argument 1's name first and
        /// argument 0's name second, and failures go through HandleException with 412.
        /// </summary>
        protected internal TEDBExprToken EvaluateDELETEFILE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ASessionManager.DeleteStoreFile(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 412);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Dispatches to a DISABLE handler through FDisableStatementsTable at index TokenID minus
        /// 1, so TokenID 1 uses entry 0. The handler's result is returned unchanged.
        /// </summary>
        protected internal TEDBExprToken EvaluateDISABLE(TEDBExprToken Token) {
            TEDBExprToken Result = FDisableStatementsTable[Token.TokenID - 1](Token);
            return Result;
        }


        /// <summary>
        /// Disables every job when argument 0 is absent, otherwise only the named job. The
        /// session's jobs table is reset in both cases after the engine call succeeds.
        /// </summary>
        protected internal TEDBExprToken EvaluateDISABLEJOB(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                if (Token.ArgumentTokens[0] == null) {
                    ADatabase.SessionManager.EngineManager.DisableJobs();
                } else {
                    ADatabase.SessionManager.EngineManager.DisableJob(Token.ArgumentTokens[0].Name);
                }
                ADatabase.SessionManager.ResetJobsTable();
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 97);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Disables every trigger on the table named by argument 2 when argument 0 is absent,
        /// otherwise only the trigger named by argument 0.
        /// </summary>
        protected internal TEDBExprToken EvaluateDISABLETRIGGER(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                if (Token.ArgumentTokens[0] == null) {
                    ADatabase.DisableTriggers(Token.ArgumentTokens[2].Name);
                } else {
                    ADatabase.DisableTrigger(Token.ArgumentTokens[2].Name, Token.ArgumentTokens[0].Name);
                }
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 156);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Evaluates argument 0 and passes its integer value to DisconnectServerSession. No
        /// HandleException wrapper is used here.
        /// </summary>
        protected internal TEDBExprToken EvaluateDISCONNECTSESSION(TEDBExprToken Token) {
            TEDBExprToken Result = null;
            EvaluateNextToken(Token.ArgumentTokens[0]);
            FContext.CurrentDatabaseManager.SessionManager.DisconnectServerSession(Token.ArgumentTokens[0].Value.AsInteger);
            return Result;
        }


        /// <summary>
        /// Dispatches to a DROP handler through FDropStatementsTable at index TokenID minus 1 and
        /// returns that handler's result.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROP(TEDBExprToken Token) {
            TEDBExprToken Result = FDropStatementsTable[Token.TokenID - 1](Token);
            return Result;
        }


        /// <summary>
        /// Drops the database named by argument 0. The flag passed to DropDatabase is true only
        /// when argument 1 is present.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPDB(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                if (Token.ArgumentTokens[1] != null) {
                    ASessionManager.DropDatabase(Token.ArgumentTokens[0].Name, true);
                } else {
                    ASessionManager.DropDatabase(Token.ArgumentTokens[0].Name, false);
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 32);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the function named by argument 0 through the database manager, with failures
        /// reported under 162.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPFUNC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                ADatabase.DropFunction(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 162);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the index named by argument 0 from the table named by argument 1. As in index
        /// creation, references are shown only when argument 7 is absent.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPINDEX(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            bool LShowReferences;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                LShowReferences = Token.ArgumentTokens[7] == null;
                ADatabase.DropIndex(Token.ArgumentTokens[1].Name, Token.ArgumentTokens[0].Name, LShowReferences);
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 142);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the job named by argument 0 through the session manager, with failures reported
        /// under 92.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPJOB(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ASessionManager.DropJob(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 92);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the migrator named by argument 0, with failures reported under 116.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPMIGRATOR(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ASessionManager.DropMigrator(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 116);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the module named by argument 0, with failures reported under 22.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPMODULE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ASessionManager.DropModule(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 22);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the procedure named by argument 0 through the database manager, with failures
        /// reported under 172.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPPROC(TEDBExprToken Token) {
            TEDBLocalDatabaseManager ADatabase;
            Exception E;
            TEDBExprToken Result = null;
            ADatabase = FContext.CurrentDatabaseManager;
            try {
                ADatabase.DropProcedure(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ADatabase.SessionManager.HandleException(E, 172);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the role named by argument 0, with failures reported under 72.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPROLE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                ASessionManager.DropRole(Token.ArgumentTokens[0].Name);
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 72);
                throw;
            }
            return Result;
        }


        /// <summary>
        /// Drops the store named by argument 0. The flag passed to DropStore is true only when
        /// argument 1 is present, and failures are reported under 422.
        /// </summary>
        protected internal TEDBExprToken EvaluateDROPSTORE(TEDBExprToken Token) {
            TEDBLocalSessionManager ASessionManager;
            Exception E;
            TEDBExprToken Result = null;
            ASessionManager = FContext.CurrentDatabaseManager.SessionManager;
            try {
                if (Token.ArgumentTokens[1] != null) {
                    ASessionManager.DropStore(Token.ArgumentTokens[0].Name, true);
                } else {
                    ASessionManager.DropStore(Token.ArgumentTokens[0].Name, false);
                }
            } catch (Exception e) {
                E = e;
                ASessionManager.HandleException(E, 422);
                throw;
            }
            return Result;
        }
        #endregion
    }
}
#endregion
