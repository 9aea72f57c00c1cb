/*
 * Parses administrative statements into expression-token trees: disabling triggers and jobs,
 * setting stores, the migrator and the information collation, backing up, restoring, comparing and
 * migrating databases, repairing, verifying, optimizing, importing and exporting tables, and
 * dropping server sessions. Each tree's root is a ttDYNSTATEMENT token carrying an operator value.
 * Each method steps past the current token, matches required words with ErrorIfNotSkipSymbol and
 * optional ones with SkipSymbol, and appends children to the root with AddArgument in a fixed slot
 * order. It appends null where an optional clause is absent, so a slot index has the same meaning
 * whatever the input. Optional clauses are each tried once in a fixed sequence, so they are
 * accepted only in that order. Every method guards the parsing done after its root exists with the
 * same handler, which stores the caught exception in Borland.Delphi.Units.System.aps, hands the
 * partial tree to edbexpr.FreeTokens and rethrows.
 */
namespace Evberel.TelriTia.Data.Engine {
    using System;

    public partial class TEDBExprParser {
        /// <summary>
        /// Bit value 1024 of TEDBParseOptions. Several methods clear it with ParseOptions &amp;
        /// ~NoVarRefParseOption before calling ParseTableName. For options 1032 (1024 | 8) the
        /// table name is parsed with 8, while options without that bit pass through unchanged.
        /// </summary>
        private const TEDBParseOptions NoVarRefParseOption = (TEDBParseOptions)1024;

        /// <summary>
        /// Builds a toDISABLE root for one of four forms, chosen by the word after the current
        /// token. TRIGGER and TRIGGERS give TokenID 12 and three slots: trigger name or null, a
        /// null, and the table name. JOB and JOBS give TokenID 4 and one slot: the job name or
        /// null. When none of the four words follows, Result is still null at the return, so null
        /// comes back unless ExpectedExpression raises.
        /// </summary>
        internal TEDBExprToken ParseDISABLE(TEDBParseOptions ParseOptions) {
            // Moves off the current token so the checks below start at the word after it.
            this.NextToken();
            TEDBExprToken Result = default;
            if (this.SkipSymbol("TRIGGER")) {
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISABLE);
                try {
                    Result.TokenID = 12;
                    // Slot 0 holds the trigger name. It is parsed before ON is checked, so the
                    // name must come right after TRIGGER.
                    Result.AddArgument(this.ParseTriggerName());
                    this.ErrorIfNotSkipSymbol("ON");
                    // Slot 1 is null in both trigger forms. It is appended only after ON is
                    // matched, so a missing ON leaves the root with one argument when it reaches
                    // FreeTokens.
                    Result.AddArgument(null);
                    // Slot 2 holds the table name, parsed with NoVarRefParseOption cleared from
                    // the caller's options and an empty string as the second argument.
                    Result.AddArgument(this.ParseTableName(ParseOptions & ~NoVarRefParseOption, ""));
                } catch (Exception E) {
                    // E2 is the object inside a RuntimeWrappedException when E is one, and E
                    // itself otherwise. It is stored in aps, the partly filled Result is passed by
                    // reference to FreeTokens, and throw; rethrows E with its original stack
                    // trace.
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("TRIGGERS")) {
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISABLE);
                try {
                    Result.TokenID = 12;
                    // TRIGGERS names no single trigger, so slot 0 is null. The ON table part then
                    // matches the TRIGGER form slot for slot, keeping the table in slot 2.
                    Result.AddArgument(null);
                    this.ErrorIfNotSkipSymbol("ON");
                    Result.AddArgument(null);
                    Result.AddArgument(this.ParseTableName(ParseOptions & ~NoVarRefParseOption, ""));
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("JOB")) {
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISABLE);
                try {
                    // TokenID 4 here against 12 in the trigger forms lets the job and trigger
                    // forms share toDISABLE yet stay distinguishable.
                    Result.TokenID = 4;
                    Result.AddArgument(this.ParseJobName());
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("JOBS")) {
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISABLE);
                try {
                    Result.TokenID = 4;
                    // JOBS takes no name. Its only slot is null, standing where JOB puts the job
                    // name.
                    Result.AddArgument(null);
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else {
                this.ExpectedExpression("TRIGGER, TRIGGERS, JOB, JOBS");
            }
            return Result;
        }

        /// <summary>
        /// Parses five SET forms. BACKUPS, FILES and UPDATES STORE TO give toBACKUPSSTORE,
        /// toFILESSTORE and toUPDATESSTORE roots whose only slot is the store name. MIGRATOR TO
        /// gives toSETMIGRATOR with the migrator name and a USING parameter clause. INFORMATION
        /// COLLATE TO gives toINFOCOLLATE with a collation reference or null. The fixed keywords
        /// are matched before each root is created, so a missing STORE or TO fails with nothing to
        /// free.
        /// </summary>
        internal TEDBExprToken ParseSETDYN(TEDBParseOptions ParseOptions) {
            TEDBExprToken LTokenValue = default;
            TEDBExprToken LToken = default;
            // Result starts null, which is what is returned if no recognised word follows and
            // ExpectedExpression does not raise.
            TEDBExprToken Result = null;
            this.NextToken();
            if (this.SkipSymbol("BACKUPS")) {
                this.ErrorIfNotSkipSymbol("STORE");
                this.ErrorIfNotSkipSymbol("TO");
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toBACKUPSSTORE);
                try {
                    Result.AddArgument(this.ParseStoreName());
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("FILES")) {
                this.ErrorIfNotSkipSymbol("STORE");
                this.ErrorIfNotSkipSymbol("TO");
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toFILESSTORE);
                try {
                    Result.AddArgument(this.ParseStoreName());
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("MIGRATOR")) {
                this.ErrorIfNotSkipSymbol("TO");
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toSETMIGRATOR);
                try {
                    Result.AddArgument(this.ParseMigratorName());
                    // Slot 1 is a clause token created before USING is looked for, so it is
                    // present even without USING and then has no children.
                    LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LToken);
                    // USING A = 1, B = 2 gives two child clause tokens under LToken, each with the
                    // parameter name as LeftToken and the parsed value as RightToken. The first
                    // pair is parsed outside the loop, so USING must be followed by at least one
                    // pair.
                    if (this.SkipSymbol("USING")) {
                        LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        // Each pair is attached to LToken before its name and value are parsed, so
                        // a failure partway through still leaves it reachable from Result for
                        // FreeTokens.
                        LToken.AddArgument(LTokenValue);
                        LTokenValue.LeftToken = this.ParseParamName();
                        this.ErrorIfNotSkipToken('=');
                        LTokenValue.RightToken = this.ParseValue(0);
                        // A comma after a value starts another pair, and any other token ends the
                        // list.
                        while (this.SkipToken(',')) {
                            LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                            LToken.AddArgument(LTokenValue);
                            LTokenValue.LeftToken = this.ParseParamName();
                            this.ErrorIfNotSkipToken('=');
                            LTokenValue.RightToken = this.ParseValue(0);
                        }
                    }
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("UPDATES")) {
                this.ErrorIfNotSkipSymbol("STORE");
                this.ErrorIfNotSkipSymbol("TO");
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toUPDATESSTORE);
                try {
                    Result.AddArgument(this.ParseStoreName());
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else if (this.SkipSymbol("INFORMATION")) {
                this.ErrorIfNotSkipSymbol("COLLATE");
                this.ErrorIfNotSkipSymbol("TO");
                Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toINFOCOLLATE);
                try {
                    // When the token after TO is a symbol, it is parsed as the collation
                    // reference. Otherwise slot 0 is null and that token is left unread.
                    if (this.TokenIsSymbol()) {
                        Result.AddArgument(this.ParseCollationRef());
                    } else {
                        Result.AddArgument(null);
                    }
                } catch (Exception E) {
                    object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                    Borland.Delphi.Units.System.aps = E2;
                    Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            } else {
                this.ExpectedExpression("BACKUPS, FILES, UPDATES");
            }
            return Result;
        }

        /// <summary>
        /// Parses DATABASE db AS backup TO STORE store, then optional TABLES, DESCRIPTION,
        /// COMPRESSION, INCLUDE CATALOG [ONLY] and EXCLUDE PUBLISHED UPDATES, in that order. The
        /// root always ends with nine slots: database, backup name, store, table list, description,
        /// compression, catalog flag, only flag and exclude flag. For example, ending the statement
        /// with INCLUDE CATALOG ONLY gives null slots 3 to 5, TRUE constants in slots 6 and 7, and
        /// a null slot 8.
        /// </summary>
        internal TEDBExprToken ParseBACKUPDB(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            TEDBExprToken LTokenValue = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("DATABASE");
            // The root is created only after DATABASE is matched, so a missing DATABASE fails
            // before anything needs freeing.
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toBACKUPDB);
            try {
                Result.AddArgument(this.ParseDatabaseName());
                this.ErrorIfNotSkipSymbol("AS");
                Result.AddArgument(this.ParseBackupName());
                this.ErrorIfNotSkipSymbol("TO");
                this.ErrorIfNotSkipSymbol("STORE");
                Result.AddArgument(this.ParseStoreName());
                // TABLES takes one or more comma-separated names. Each is parsed with options 0
                // and the Name of the database token in slot 0, unlike the single-table
                // statements, which pass an empty string.
                if (this.SkipSymbol("TABLES")) {
                    LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LToken);
                    do {
                        LToken.AddArgument(this.ParseTableName(0, Result.ArgumentTokens[0].Name));
                    } while (this.SkipToken(','));
                } else {
                    // LToken is null here so the INCLUDE branch below can tell whether a TABLES
                    // list was given.
                    LToken = null;
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("DESCRIPTION")) {
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("COMPRESSION")) {
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("INCLUDE")) {
                    this.ErrorIfNotSkipSymbol("CATALOG");
                    // Flags are ttCONST tokens whose TokenConstant is the text TRUE. An absent
                    // flag is a null slot rather than a FALSE constant.
                    LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                    LTokenValue.TokenConstant = "TRUE";
                    Result.AddArgument(LTokenValue);
                    // ONLY is accepted only when no TABLES list was parsed. With TABLES present,
                    // ONLY is checked without being skipped and reported through InvalidExpr, and
                    // slot 7 is null.
                    if (LToken == null) {
                        if (this.SkipSymbol("ONLY")) {
                            LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            LTokenValue.TokenConstant = "TRUE";
                            Result.AddArgument(LTokenValue);
                        } else {
                            Result.AddArgument(null);
                        }
                    } else {
                        if (this.CheckSymbol("ONLY")) {
                            this.InvalidExpr("the ONLY clause can only be specified when the TABLES clause is not specified");
                        }

                        Result.AddArgument(null);
                    }
                } else {
                    // Without INCLUDE, both the catalog and only slots are null, which keeps the
                    // exclude flag in slot 8.
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("EXCLUDE")) {
                    this.ErrorIfNotSkipSymbol("PUBLISHED");
                    this.ErrorIfNotSkipSymbol("UPDATES");
                    // The exclude flag is a TRUE constant built the same way as the catalog flag.
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                    LStatement.TokenConstant = "TRUE";
                    Result.AddArgument(LStatement);
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses DATABASE db FROM backup IN STORE store, with optional TABLES and INCLUDE CATALOG
        /// [ONLY] [RESET PUBLISHED TABLES]. The root always ends with seven slots: database,
        /// backup, store, table list or null, catalog flag, only flag and reset flag. RESET is
        /// looked for only inside the INCLUDE branch, so it is accepted only after INCLUDE CATALOG.
        /// TABLES and ONLY are handled as in the backup parser.
        /// </summary>
        internal TEDBExprToken ParseRESTOREDB(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            TEDBExprToken LTokenValue = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("DATABASE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toRESTOREDB);
            try {
                Result.AddArgument(this.ParseDatabaseName());
                this.ErrorIfNotSkipSymbol("FROM");
                Result.AddArgument(this.ParseBackupName());
                this.ErrorIfNotSkipSymbol("IN");
                this.ErrorIfNotSkipSymbol("STORE");
                Result.AddArgument(this.ParseStoreName());
                if (this.SkipSymbol("TABLES")) {
                    LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LToken);
                    do {
                        LToken.AddArgument(this.ParseTableName(0, Result.ArgumentTokens[0].Name));
                    } while (this.SkipToken(','));
                } else {
                    LToken = null;
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("INCLUDE")) {
                    this.ErrorIfNotSkipSymbol("CATALOG");
                    LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                    LTokenValue.TokenConstant = "TRUE";
                    Result.AddArgument(LTokenValue);
                    if (LToken == null) {
                        if (this.SkipSymbol("ONLY")) {
                            LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                            LTokenValue.TokenConstant = "TRUE";
                            Result.AddArgument(LTokenValue);
                        } else {
                            Result.AddArgument(null);
                        }
                    } else {
                        if (this.CheckSymbol("ONLY")) {
                            this.InvalidExpr("the ONLY clause can only be specified when the TABLES clause is not specified");
                        }

                        Result.AddArgument(null);
                    }
                    // RESET PUBLISHED TABLES puts a TRUE constant in slot 6. For example, INCLUDE
                    // CATALOG RESET PUBLISHED TABLES gives TRUE in slot 4, null in slot 5 and TRUE
                    // in slot 6.
                    if (this.SkipSymbol("RESET")) {
                        this.ErrorIfNotSkipSymbol("PUBLISHED");
                        this.ErrorIfNotSkipSymbol("TABLES");
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                        LStatement.TokenConstant = "TRUE";
                        Result.AddArgument(LStatement);
                    } else {
                        Result.AddArgument(null);
                    }
                } else {
                    // These three nulls match the three slots the INCLUDE branch always adds, so
                    // the count stays at seven either way.
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses DATABASE a TO b [STATEMENT TERM CHAR value] into a toCOMPAREDB root with three
        /// slots: the two database names in the order written, then the terminator value or null.
        /// </summary>
        internal TEDBExprToken ParseCOMPAREDB(TEDBParseOptions ParseOptions) {
            this.NextToken();
            this.ErrorIfNotSkipSymbol("DATABASE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toCOMPAREDB);
            try {
                Result.AddArgument(this.ParseDatabaseName());
                this.ErrorIfNotSkipSymbol("TO");
                Result.AddArgument(this.ParseDatabaseName());
                if (this.SkipSymbol("STATEMENT")) {
                    this.ErrorIfNotSkipSymbol("TERM");
                    this.ErrorIfNotSkipSymbol("CHAR");
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses DATABASE FROM migrator [USING name = value, ...] [WITH [NO] DATA] into a
        /// toMIGRATEDB root with three slots: migrator name, parameter clause and data clause. FROM
        /// is expected directly after DATABASE. The parameter clause is always present and holds
        /// one child per name = value pair, built the same way as for the SET MIGRATOR form.
        /// </summary>
        internal TEDBExprToken ParseMIGRATEDB(TEDBParseOptions ParseOptions) {
            TEDBExprToken LTokenValue = default;
            TEDBExprToken LToken = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("DATABASE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toMIGRATEDB);
            try {
                this.ErrorIfNotSkipSymbol("FROM");
                Result.AddArgument(this.ParseMigratorName());
                LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Result.AddArgument(LToken);
                if (this.SkipSymbol("USING")) {
                    LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    LToken.AddArgument(LTokenValue);
                    LTokenValue.LeftToken = this.ParseParamName();
                    this.ErrorIfNotSkipToken('=');
                    LTokenValue.RightToken = this.ParseValue(0);
                    while (this.SkipToken(',')) {
                        LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        LToken.AddArgument(LTokenValue);
                        LTokenValue.LeftToken = this.ParseParamName();
                        this.ErrorIfNotSkipToken('=');
                        LTokenValue.RightToken = this.ParseValue(0);
                    }
                }
                // WITH DATA puts an argument-less clause token in slot 2 as a flag. WITH NO DATA
                // and a missing WITH both leave slot 2 null, so only the explicit WITH DATA form
                // sets it.
                if (this.SkipSymbol("WITH")) {
                    if (this.SkipSymbol("NO")) {
                        this.ErrorIfNotSkipSymbol("DATA");
                        Result.AddArgument(null);
                    } else {
                        this.ErrorIfNotSkipSymbol("DATA");
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                    }
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses TABLE name [STRUCTURE ONLY] [STATISTICS] into a toREPAIRTABLE root with three
        /// slots. After the table name comes one argument-less clause token or null per option, so
        /// each flag is read from whether its slot is non-null. STATISTICS is tested after
        /// STRUCTURE ONLY and so must follow it.
        /// </summary>
        internal TEDBExprToken ParseREPAIRTABLE(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("TABLE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREPAIRTABLE);
            try {
                // The table name is parsed with NoVarRefParseOption cleared, as in the trigger
                // forms of the disable parser.
                Result.AddArgument(this.ParseTableName(ParseOptions & ~NoVarRefParseOption, ""));
                if (this.SkipSymbol("STRUCTURE")) {
                    this.ErrorIfNotSkipSymbol("ONLY");
                    LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LToken);
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("STATISTICS")) {
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Works like the repair parser without STATISTICS, giving two slots: the table name, then
        /// a clause token when STRUCTURE ONLY is given or null otherwise.
        /// </summary>
        internal TEDBExprToken ParseVERIFYTABLE(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("TABLE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toVERIFYTABLE);
            try {
                Result.AddArgument(this.ParseTableName(ParseOptions & ~NoVarRefParseOption, ""));
                if (this.SkipSymbol("STRUCTURE")) {
                    this.ErrorIfNotSkipSymbol("ONLY");
                    LToken = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LToken);
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses TABLE name [USING index] [NO BACKUP FILES] into three slots: the table, the index
        /// name or null, and a TRUE constant or null for NO BACKUP FILES. USING is tested first, so
        /// the two options are accepted only in that order.
        /// </summary>
        internal TEDBExprToken ParseOPTIMIZETABLE(TEDBParseOptions ParseOptions) {
            TEDBExprToken LTokenValue = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("TABLE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toOPTIMIZETABLE);
            try {
                Result.AddArgument(this.ParseTableName(ParseOptions & ~NoVarRefParseOption, ""));
                if (this.SkipSymbol("USING")) {
                    Result.AddArgument(this.ParseIndexName());
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("NO")) {
                    this.ErrorIfNotSkipSymbol("BACKUP");
                    this.ErrorIfNotSkipSymbol("FILES");
                    LTokenValue = this.GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                    // Unlike the flag constants in the backup and restore parsers, this one also
                    // has DataType set to 4.
                    LTokenValue.DataType = 4;
                    LTokenValue.TokenConstant = "TRUE";
                    Result.AddArgument(LTokenValue);
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses TABLE name FROM file IN STORE store and its options into a toIMPORTTABLE root.
        /// The file format lives in the root's own TokenID rather than in a slot: 0 for DELIMITED,
        /// which is also the default, and 1 for XML. Slots run in a fixed order: table, file,
        /// store, column list or null, encoding clause, delimiter character or null, quote
        /// character or null. Anything ParseFormatting adds follows, then the USE HEADERS clause or
        /// null, then the MAX ROWS expression or null.
        /// </summary>
        internal TEDBExprToken ParseIMPORTTABLE(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("TABLE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toIMPORTTABLE);
            try {
                // The table name gets the caller's ParseOptions unchanged, unlike the repair,
                // verify and optimize parsers, which clear NoVarRefParseOption.
                Result.AddArgument(this.ParseTableName(ParseOptions, ""));
                this.ErrorIfNotSkipSymbol("FROM");
                Result.AddArgument(this.ParseFileName());
                this.ErrorIfNotSkipSymbol("IN");
                this.ErrorIfNotSkipSymbol("STORE");
                Result.AddArgument(this.ParseStoreName());
                // A parenthesised list (a, b, c) becomes a clause token in slot 3 with one child
                // per column. At least one column is required, and the closing parenthesis must
                // follow the last one.
                if (this.SkipToken('(')) {
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                    do {
                        LToken = this.ParseColumnName();
                        LStatement.AddArgument(LToken);
                    } while (this.SkipToken(','));
                    this.ErrorIfNotSkipToken(')');
                } else {
                    Result.AddArgument(null);
                }
                // TokenID is set before the encoding and delimiter tests because the delimiter
                // test reads it.
                if (this.SkipSymbol("FORMAT")) {
                    if (this.SkipSymbol("DELIMITED")) {
                        Result.TokenID = 0;
                    } else if (this.SkipSymbol("XML")) {
                        Result.TokenID = 1;
                    } else {
                        this.ExpectedExpression("DELIMITED, XML");
                    }
                } else {
                    Result.TokenID = 0;
                }
                // Slot 4 is always an encoding clause whose TokenID is -1 for AUTO, 0 for ANSI and
                // 1 for UNICODE. With no ENCODING clause it is still created, with -1, the same as
                // AUTO.
                if (this.SkipSymbol("ENCODING")) {
                    if (this.SkipSymbol("AUTO")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = -1;
                    } else if (this.SkipSymbol("ANSI")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = 0;
                    } else if (this.SkipSymbol("UNICODE")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = 1;
                    } else {
                        this.ExpectedExpression("AUTO, ANSI, UNICODE");
                    }
                } else {
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                    LStatement.TokenID = -1;
                }
                // DELIMITER is tested only when TokenID is 0. Because && stops early, after FORMAT
                // XML the word DELIMITER is not skipped here and slot 5 is null. With FORMAT
                // DELIMITED DELIMITER CHAR ';' the parsed value goes into slot 5.
                if ((Result.TokenID == 0) && this.SkipSymbol("DELIMITER")) {
                    this.ErrorIfNotSkipSymbol("CHAR");
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("QUOTE")) {
                    this.ErrorIfNotSkipSymbol("CHAR");
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                // ParseFormatting receives Result after the quote slot and before the headers
                // test, so any arguments it appends land between those two, and any words it reads
                // must appear at that point in the statement.
                this.ParseFormatting(Result);
                if (this.SkipSymbol("USE")) {
                    this.ErrorIfNotSkipSymbol("HEADERS");
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("MAX")) {
                    this.ErrorIfNotSkipSymbol("ROWS");
                    // The row count is parsed through ParseUnary(0) rather than ParseValue.
                    Result.AddArgument(this.ParseUnary(0));
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses TABLE name TO file IN STORE store into a toEXPORTTABLE root, mirroring the import
        /// parser. It keeps the same column list, the format in TokenID, and the same encoding,
        /// delimiter, quote and formatting slots in the same order, with INCLUDE HEADERS in place
        /// of USE HEADERS before the MAX ROWS slot.
        /// </summary>
        internal TEDBExprToken ParseEXPORTTABLE(TEDBParseOptions ParseOptions) {
            TEDBExprToken LToken = default;
            TEDBExprToken LStatement = default;
            this.NextToken();
            this.ErrorIfNotSkipSymbol("TABLE");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toEXPORTTABLE);
            try {
                Result.AddArgument(this.ParseTableName(ParseOptions, ""));
                this.ErrorIfNotSkipSymbol("TO");
                Result.AddArgument(this.ParseFileName());
                this.ErrorIfNotSkipSymbol("IN");
                this.ErrorIfNotSkipSymbol("STORE");
                Result.AddArgument(this.ParseStoreName());
                if (this.SkipToken('(')) {
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                    do {
                        LToken = this.ParseColumnName();
                        LStatement.AddArgument(LToken);
                    } while (this.SkipToken(','));
                    this.ErrorIfNotSkipToken(')');
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("FORMAT")) {
                    if (this.SkipSymbol("DELIMITED")) {
                        Result.TokenID = 0;
                    } else if (this.SkipSymbol("XML")) {
                        Result.TokenID = 1;
                    } else {
                        this.ExpectedExpression("DELIMITED, XML");
                    }
                } else {
                    Result.TokenID = 0;
                }
                if (this.SkipSymbol("ENCODING")) {
                    if (this.SkipSymbol("AUTO")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = -1;
                    } else if (this.SkipSymbol("ANSI")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = 0;
                    } else if (this.SkipSymbol("UNICODE")) {
                        LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(LStatement);
                        LStatement.TokenID = 1;
                    } else {
                        this.ExpectedExpression("AUTO, ANSI, UNICODE");
                    }
                } else {
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                    LStatement.TokenID = -1;
                }
                if ((Result.TokenID == 0) && this.SkipSymbol("DELIMITER")) {
                    this.ErrorIfNotSkipSymbol("CHAR");
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("QUOTE")) {
                    this.ErrorIfNotSkipSymbol("CHAR");
                    Result.AddArgument(this.ParseValue(0));
                } else {
                    Result.AddArgument(null);
                }
                this.ParseFormatting(Result);
                // Export spells the headers option INCLUDE HEADERS where import uses USE HEADERS.
                // Both store an argument-less clause token as the flag.
                if (this.SkipSymbol("INCLUDE")) {
                    this.ErrorIfNotSkipSymbol("HEADERS");
                    LStatement = this.GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(LStatement);
                } else {
                    Result.AddArgument(null);
                }
                if (this.SkipSymbol("MAX")) {
                    this.ErrorIfNotSkipSymbol("ROWS");
                    Result.AddArgument(this.ParseUnary(0));
                } else {
                    Result.AddArgument(null);
                }
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Requires SERVER SESSION after the current token and stores one expression, parsed by
        /// ParseValue(0), as the only slot of a toDISCONNECTSESSION root.
        /// </summary>
        internal TEDBExprToken ParseDISCONNECTSESSION(TEDBParseOptions ParseOptions) {
            this.NextToken();
            this.ErrorIfNotSkipSymbol("SERVER");
            this.ErrorIfNotSkipSymbol("SESSION");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toDISCONNECTSESSION);
            try {
                Result.AddArgument(this.ParseValue(0));
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Built like the disconnect parser but with the toREMOVESESSION operator, so the two trees
        /// differ only in the root's operator value.
        /// </summary>
        internal TEDBExprToken ParseREMOVESESSION(TEDBParseOptions ParseOptions) {
            this.NextToken();
            this.ErrorIfNotSkipSymbol("SERVER");
            this.ErrorIfNotSkipSymbol("SESSION");
            TEDBExprToken Result = this.GetNewExprToken(TEDBTokenType.ttDYNSTATEMENT, TEDBTokenOperator.toREMOVESESSION);
            try {
                Result.AddArgument(this.ParseValue(0));
            } catch (Exception E) {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
                Borland.Delphi.Units.System.aps = E2;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }
    }
}
