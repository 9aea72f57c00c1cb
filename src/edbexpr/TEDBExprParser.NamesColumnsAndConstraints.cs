/*
 * Parses the naming, column-definition and constraint parts of statements into TEDBExprToken
 * trees, reading from the parser's shared current-token position and moving it forward as tokens
 * are consumed. Each name parser checks that the current token is a symbol, builds a token of the
 * matching type that keeps that text in Name, and advances past it. Clause parsers return null
 * when their leading keyword is absent, so callers can tell whether a clause was given. Larger
 * clauses append fixed runs of argument slots, with null placeholders, so consumers can read them
 * by position. Methods that build their own token free it and record the exception before
 * rethrowing, while methods that only append to a caller's token leave cleanup to that caller.
 */
namespace edbexpr
{
    #region Using Directives

    using System;
    using Borland.Data;
    using Borland.Data.Schema;
    using Borland.Data.Common;
    using Borland.Data.Provider;
    using edbcomps;
    using edbcmnut;
    using edbdmbut;
    using edbcoms;
    using edbcomut;
    using edbcrypt;
    using edbdmbex;
    using edbdufunc;
    using edbengine;
    using edbexsut;
    using edbexval;
    using edbexpr;
    using edbfoundut;
    using edbhsut;
    using edbinifile;
    using edbperfproc;
    using edbpgdmut;
    using edbpgson;
    using edbpgsut3;
    using edbprinttext;
    using edbservprot;
    using edbsum;
    using edbtempfile;
    using edbtempstream;
    using edburlut;
    using edbustubs;
    using edbutt;

    #endregion Using Directives

    // Class declarations.

    /// <summary>
    /// TEDBExprParser declaration.
    /// </summary>

    public partial class TEDBExprParser
    {
        /// <summary>
        /// Reads one symbol as a word generator name and returns a ttWORDGEN token holding it. If
        /// the current token is not a symbol, ExpectedExpression reports the error and Result is
        /// still null on that path.
        /// </summary>
        protected internal TEDBExprToken ParseWordGeneratorName()
        {
            TEDBExprToken Result = default;
            try
            {
                // TokenIsSymbol only inspects the current token; the NextToken call after Name is
                // set is what consumes it, so the position moves only once a token exists.
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttWORDGEN, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("word generator name");
                }
            }
            catch (System.Exception E)
            {
                // The failure is stored in the shared Exception variable, taking the wrapped
                // object when the thrown value is a RuntimeWrappedException, so later code sees
                // the underlying error rather than the wrapper.
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                // Releases whatever Result holds before the error leaves this method, and receives
                // it by reference so it can also work on the variable itself. Result is still null
                // when the failure comes before GetNewExprToken.
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                // A bare throw rethrows the same exception with its stack intact, so callers get
                // the original error after cleanup.
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Same shape as the other name parsers, but the token type is ttMIGRATOR and the error
        /// text asks for a migrator name.
        /// </summary>
        protected internal TEDBExprToken ParseMigratorName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttMIGRATOR, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("migrator name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttMODULE token from the current symbol and advances past it.
        /// </summary>
        protected internal TEDBExprToken ParseModuleName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttMODULE, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("module name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttJOB token from the current symbol and advances past it.
        /// </summary>
        protected internal TEDBExprToken ParseJobName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttJOB, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("job name");
                }
            }
            catch (System.Exception E)
            {
                // Same cleanup as in the word generator parser: record the unwrapped exception,
                // free the partial token, rethrow.
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttUSER token. Users and roles are kept apart here, while ParseAuthorizationName
        /// accepts either one under a single token type.
        /// </summary>
        protected internal TEDBExprToken ParseUserName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttUSER, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("user name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttROLE token from the current symbol.
        /// </summary>
        protected internal TEDBExprToken ParseRoleName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttROLE, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("role name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Accepts any symbol as a grantee name and tags it ttAUTHORIZATION. Nothing here checks
        /// whether the name belongs to a user or a role, which is why the error text names both.
        /// </summary>
        protected internal TEDBExprToken ParseAuthorizationName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttAUTHORIZATION, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("user or role name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Unlike the other name parsers, this one accepts only a fixed set of eleven keywords, not
        /// any symbol.
        /// </summary>
        protected internal TEDBExprToken ParsePrivilegeName()
        {
            TEDBExprToken Result = default;
            try
            {
                // Each CheckSymbol tests the current token without consuming it; only the
                // NextToken below advances, so the token is consumed once whichever keyword
                // matched. Name keeps the text as TokenAsString returns it, not a normalized
                // keyword.
                if (CheckSymbol("SELECT") || CheckSymbol("INSERT") || CheckSymbol("UPDATE") || CheckSymbol("DELETE") || CheckSymbol("CREATE") || CheckSymbol("ALTER") || CheckSymbol("DROP") || CheckSymbol("MAINTAIN") || CheckSymbol("BACKUP") || CheckSymbol("RESTORE") || CheckSymbol("EXECUTE"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttPRIVILEGE, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    // The error lists the same eleven keywords as the test above, so a keyword
                    // added to one should also be added to the other.
                    ExpectedExpression("SELECT, INSERT, UPDATE, DELETE, CREATE, ALTER, DROP, MAINTAIN, BACKUP, RESTORE, EXECUTE");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Reads an optional database qualifier and a table name. With "db1.orders", Name is first
        /// "db1"; the dot moves it to DatabaseName, and "orders" becomes Name. With plain "orders",
        /// DatabaseName stays DefaultDatabaseName, which is empty unless the caller passes one.
        /// </summary>
        protected internal TEDBExprToken ParseTableName(TEDBParseOptions ParseOptions, [System.Runtime.InteropServices.DefaultParameterValue("")] string DefaultDatabaseName)
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttTABLE, TEDBTokenOperator.toNONE);
                    // The default is set before the qualifier check so an unqualified name still
                    // gets a database, and a qualifier seen later overwrites it.
                    Result.DatabaseName = DefaultDatabaseName;
                    Result.Name = TokenAsString;
                    NextToken();
                    // On a dot the name read so far becomes the database name and is cleared. The
                    // name that follows is then read into Name.
                    if (CheckToken('.'))
                    {
                        // CheckToken only looks at the dot. The NextToken further down consumes
                        // it, so it must come before the second TokenIsSymbol test.
                        Result.DatabaseName = Result.Name;
                        Result.Name = "";
                        // The qualifier is rejected only after the dot is seen, so callers that
                        // clear poAllowSchemaQualifier, such as the REFERENCES targets in
                        // ParseConstraint, get an error for "db1.orders" rather than a silent
                        // parse. If the error is raised, Result is freed by the handler below.
                        if ((ParseOptions & TEDBParseOptions.poAllowSchemaQualifier) == 0)
                        {
                            InvalidExpr("schema qualifier not allowed");
                        }
                        NextToken();
                        if (TokenIsSymbol())
                        {
                            Result.Name = TokenAsString;
                            NextToken();
                        }
                        else
                        {
                            ExpectedExpression("table name");
                        }
                    }
                }
                else
                {
                    ExpectedExpression("table name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Appends the optional table settings to Token as positional slots. DESCRIPTION, VERSION,
        /// ENCRYPTED or UNENCRYPTED, INDEX PAGE SIZE and BLOB BLOCK SIZE must come in that order,
        /// and each absent one adds a null. The three MAX ... BUFFER SIZE settings may follow in
        /// any order. There is no handler here, so anything already appended stays on Token when a
        /// parse fails.
        /// </summary>
        protected internal void ParseTableExtensions(TEDBExprToken Token)
        {
            if (SkipSymbol("DESCRIPTION"))
            {
                Token.AddArgument(ParseValue(default(TEDBParseOptions)));
            }
            else
            {
                // The null keeps the slot count fixed, so the VERSION value lands in the same
                // position whether or not DESCRIPTION was written.
                Token.AddArgument(null);
            }
            if (SkipSymbol("VERSION"))
            {
                Token.AddArgument(ParseValue(default(TEDBParseOptions)));
            }
            else
            {
                Token.AddArgument(null);
            }
            if (SkipSymbol("ENCRYPTED"))
            {
                // The flag is stored as a constant token whose text is "TRUE" or "FALSE". Both
                // branches use the same DataType, so only TokenConstant tells them apart.
                TEDBExprToken flagToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                flagToken.DataType = 4;
                flagToken.TokenConstant = "TRUE";
                Token.AddArgument(flagToken);
            }
            else if (SkipSymbol("UNENCRYPTED"))
            {
                TEDBExprToken flagToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                flagToken.DataType = 4;
                flagToken.TokenConstant = "FALSE";
                Token.AddArgument(flagToken);
            }
            else
            {
                Token.AddArgument(null);
            }
            if (SkipSymbol("INDEX"))
            {
                // Once INDEX is consumed, PAGE and SIZE are mandatory, and ErrorIfNotSkipSymbol
                // reports the first one missing.
                ErrorIfNotSkipSymbol("PAGE");
                ErrorIfNotSkipSymbol("SIZE");
                Token.AddArgument(ParseValue(default(TEDBParseOptions)));
            }
            else
            {
                Token.AddArgument(null);
            }
            if (SkipSymbol("BLOB"))
            {
                ErrorIfNotSkipSymbol("BLOCK");
                ErrorIfNotSkipSymbol("SIZE");
                Token.AddArgument(ParseValue(default(TEDBParseOptions)));
            }
            else
            {
                Token.AddArgument(null);
            }
            // These three nulls are the placeholders for MAX ROW, MAX INDEX and MAX BLOB. The loop
            // below addresses them as ArgumentTokens[8], [9] and [10], which holds when Token
            // carried three arguments on entry, so that the five slots above are 3 to 7.
            Token.AddArgument(null);
            Token.AddArgument(null);
            Token.AddArgument(null);
            string expectedSymbols = "";
            // The loop runs while at least one MAX slot is still empty and the next word is MAX.
            // Once all three are filled it stops without consuming a further MAX. Example: "MAX
            // INDEX BUFFER SIZE 20 MAX ROW BUFFER SIZE 10" fills slot 9, then slot 8, then ends at
            // the first word that is not MAX.
            while ((Token.ArgumentTokens[8] is null || Token.ArgumentTokens[9] is null || Token.ArgumentTokens[10] is null) && SkipSymbol("MAX"))
            {
                // The null check comes first, so a repeated "MAX ROW" is not consumed once slot 8
                // is filled. It falls through to the INDEX and BLOB tests and, if neither matches,
                // to the error branch.
                if (Token.ArgumentTokens[8] is null && SkipSymbol("ROW"))
                {
                    ErrorIfNotSkipSymbol("BUFFER");
                    ErrorIfNotSkipSymbol("SIZE");
                    Token.ArgumentTokens[8] = ParseValue(default(TEDBParseOptions));
                }
                else if (Token.ArgumentTokens[9] is null && SkipSymbol("INDEX"))
                {
                    ErrorIfNotSkipSymbol("BUFFER");
                    ErrorIfNotSkipSymbol("SIZE");
                    Token.ArgumentTokens[9] = ParseValue(default(TEDBParseOptions));
                }
                else if (Token.ArgumentTokens[10] is null && SkipSymbol("BLOB"))
                {
                    ErrorIfNotSkipSymbol("BUFFER");
                    ErrorIfNotSkipSymbol("SIZE");
                    Token.ArgumentTokens[10] = ParseValue(default(TEDBParseOptions));
                }
                else
                {
                    // Reached after MAX is consumed but no unfilled kind follows. The else-if
                    // chain names only the first empty slot, so with ROW filled and INDEX and BLOB
                    // empty, the message asks for INDEX alone.
                    expectedSymbols = "";
                    if (Token.ArgumentTokens[8] is null)
                    {
                        AddExpected(ref expectedSymbols, "ROW");
                    }
                    else if (Token.ArgumentTokens[9] is null)
                    {
                        AddExpected(ref expectedSymbols, "INDEX");
                    }
                    else if (Token.ArgumentTokens[10] is null)
                    {
                        AddExpected(ref expectedSymbols, "BLOB");
                    }
                    // The error is raised only when a name was added. Because the loop condition
                    // guarantees an empty slot, one branch above always supplies one.
                    if (string.CompareOrdinal(expectedSymbols, "") != 0)
                    {
                        ExpectedExpression(expectedSymbols);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a ttVIEW token from the current symbol. Unlike ParseTableName, it takes no
        /// database qualifier.
        /// </summary>
        protected internal TEDBExprToken ParseViewName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttVIEW, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("view name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttPROCEDURE token from the current symbol and advances.
        /// </summary>
        protected internal TEDBExprToken ParseProcedureName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttPROCEDURE, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("procedure name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttFUNCTION token from the current symbol and advances.
        /// </summary>
        protected internal TEDBExprToken ParseFunctionName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttFUNCTION, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("function name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Reads one unqualified column name as a ttCOLUMN token. ParseColumnNames calls it for
        /// each entry in a parenthesised list.
        /// </summary>
        protected internal TEDBExprToken ParseColumnName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCOLUMN, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("column name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Returns null when there is no COMPRESSION keyword, otherwise a ttCLAUSE token whose
        /// single argument is the value that follows.
        /// </summary>
        protected internal TEDBExprToken ParseColumnCompress()
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("COMPRESSION"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(ParseValue(default(TEDBParseOptions)));
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// With RequiresClause true, the DEFAULT keyword must be present or null is returned. With
        /// false, the value is parsed directly, for callers that have already consumed the keyword
        /// or use no keyword at all.
        /// </summary>
        protected internal TEDBExprToken ParseColumnDefault([System.Runtime.InteropServices.DefaultParameterValue(true)] bool RequiresClause)
        {
            TEDBExprToken Result = default;
            try
            {
                if (!RequiresClause || SkipSymbol("DEFAULT"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDEFAULT);
                    // MarkLiteral has to run before the value is parsed and LiteralString must be
                    // read after it, because the pair brackets the parsed expression. The text
                    // kept in TokenConstant depends on that order. This parser uses ParsePlusMinus
                    // rather than ParseOr, so it takes a narrower expression than the generated,
                    // computed and check clauses.
                    MarkLiteral();
                    Result.AddArgument(ParsePlusMinus(default(TEDBParseOptions)));
                    Result.TokenConstant = LiteralString;
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Returns a bare ttCLAUSE token with no arguments when NOT NULL is present, and null
        /// otherwise; the token's presence is the whole meaning. A NOT without a following NULL is
        /// an error, not a null result.
        /// </summary>
        protected internal TEDBExprToken ParseColumnRequired()
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("NOT"))
                {
                    ErrorIfNotSkipSymbol("NULL");
                    Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Returns null without GENERATED. Otherwise it returns one of three clause kinds: ALWAYS
        /// AS IDENTITY (toIDENTITY), ALWAYS AS expression (toGENERATED) or BY DEFAULT AS IDENTITY
        /// (toDEFAULTIDENTITY).
        /// </summary>
        protected internal TEDBExprToken ParseColumnGenerate()
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("GENERATED"))
                {
                    if (SkipSymbol("ALWAYS"))
                    {
                        ErrorIfNotSkipSymbol("AS");
                        // After ALWAYS AS, the word IDENTITY picks the identity form; any other
                        // token is taken as the start of the generated expression.
                        if (SkipSymbol("IDENTITY"))
                        {
                            Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIDENTITY);
                            // The argument count depends on the form. "(START WITH 1, INCREMENT BY
                            // 5)" adds two values, "(START WITH 1)" adds only the start value, and
                            // no parentheses adds two nulls.
                            if (SkipToken('('))
                            {
                                ErrorIfNotSkipSymbol("START");
                                ErrorIfNotSkipSymbol("WITH");
                                Result.AddArgument(ParseValue(default(TEDBParseOptions)));
                                // A closing parenthesis right after the start value skips the
                                // INCREMENT part. Anything else must be a comma followed by
                                // INCREMENT BY.
                                if (!CheckToken(')'))
                                {
                                    ErrorIfNotSkipToken(',');
                                    ErrorIfNotSkipSymbol("INCREMENT");
                                    ErrorIfNotSkipSymbol("BY");
                                    Result.AddArgument(ParseValue(default(TEDBParseOptions)));
                                }
                                ErrorIfNotSkipToken(')');
                            }
                            else
                            {
                                Result.AddArgument(null);
                                Result.AddArgument(null);
                            }
                        }
                        else
                        {
                            Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toGENERATED);
                            // The generated expression is bracketed by MarkLiteral and
                            // LiteralString in the same way as a default, so its text is kept in
                            // TokenConstant next to the parsed tree.
                            MarkLiteral();
                            Result.AddArgument(ParseOr(default(TEDBParseOptions)));
                            Result.TokenConstant = LiteralString;
                        }
                    }
                    else if (SkipSymbol("BY"))
                    {
                        // BY must be followed by DEFAULT AS IDENTITY exactly. There is no
                        // expression form here, unlike after ALWAYS.
                        ErrorIfNotSkipSymbol("DEFAULT");
                        ErrorIfNotSkipSymbol("AS");
                        ErrorIfNotSkipSymbol("IDENTITY");
                        Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDEFAULTIDENTITY);
                        // The optional START WITH and INCREMENT BY list follows the same rules and
                        // argument counts as the ALWAYS AS IDENTITY branch.
                        if (SkipToken('('))
                        {
                            ErrorIfNotSkipSymbol("START");
                            ErrorIfNotSkipSymbol("WITH");
                            Result.AddArgument(ParseValue(default(TEDBParseOptions)));
                            if (!CheckToken(')'))
                            {
                                ErrorIfNotSkipToken(',');
                                ErrorIfNotSkipSymbol("INCREMENT");
                                ErrorIfNotSkipSymbol("BY");
                                Result.AddArgument(ParseValue(default(TEDBParseOptions)));
                            }
                            ErrorIfNotSkipToken(')');
                        }
                        else
                        {
                            Result.AddArgument(null);
                            Result.AddArgument(null);
                        }
                    }
                    else
                    {
                        // GENERATED followed by neither ALWAYS nor BY is reported here, and Result
                        // is still null on this path.
                        ExpectedExpression("ALWAYS, BY");
                    }
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Returns null without COMPUTED. COMPUTED must be followed by ALWAYS AS and an expression,
        /// which becomes the single argument of a toCOMPUTED clause, with its text kept in
        /// TokenConstant.
        /// </summary>
        protected internal TEDBExprToken ParseColumnCompute()
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("COMPUTED"))
                {
                    if (SkipSymbol("ALWAYS"))
                    {
                        ErrorIfNotSkipSymbol("AS");
                        Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCOMPUTED);
                        MarkLiteral();
                        Result.AddArgument(ParseOr(default(TEDBParseOptions)));
                        Result.TokenConstant = LiteralString;
                    }
                    else
                    {
                        ExpectedExpression("ALWAYS");
                    }
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses a parenthesised, comma-separated list of column names into a ttCLAUSE token, one
        /// argument per column. poColumnsNotAllowed returns null without reading anything.
        /// poColumnsRequired makes the list mandatory. Otherwise the list is read only when the
        /// current token is an opening parenthesis, and null is returned when it is not.
        /// </summary>
        protected internal TEDBExprToken ParseColumnNames(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken Result = default;
            try
            {
                if ((ParseOptions & TEDBParseOptions.poColumnsNotAllowed) == 0)
                {
                    // When poColumnsRequired is set, the clause is created even if no parenthesis
                    // follows, so the ErrorIfNotSkipToken below reports the missing one.
                    if ((ParseOptions & TEDBParseOptions.poColumnsRequired) != 0 || ((ParseOptions & TEDBParseOptions.poColumnsRequired) == 0 && CheckToken('(')))
                    {
                        Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        ErrorIfNotSkipToken('(');
                        // The do-while reads at least one name, so an empty "()" is reported as a
                        // missing column name. The list ends at the first token after a name that
                        // is not a comma.
                        do
                        {
                            Result.AddArgument(ParseColumnName());
                        }
                        while (SkipToken(','));
                        ErrorIfNotSkipToken(')');
                    }
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Appends exactly one argument for a single referential action: a clause token for
        /// CASCADE, SET NULL, SET DEFAULT or RESTRICT, and null for NO ACTION. Null therefore means
        /// "no action", the same as an omitted rule.
        /// </summary>
        protected internal void ParseReferenceRule(TEDBExprToken ConstraintToken)
        {
            if (SkipSymbol("CASCADE"))
            {
                ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASCADE));
            }
            else if (SkipSymbol("SET"))
            {
                if (SkipSymbol("NULL"))
                {
                    ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toSETNULL));
                }
                else if (SkipSymbol("DEFAULT"))
                {
                    ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toSETDEFAULT));
                }
                else
                {
                    // SET must be followed by NULL or DEFAULT. The error fires after SET has
                    // already been consumed.
                    ExpectedExpression("NULL, DEFAULT");
                }
            }
            else if (SkipSymbol("RESTRICT"))
            {
                ConstraintToken.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toRESTRICT));
            }
            else if (SkipSymbol("NO"))
            {
                ErrorIfNotSkipSymbol("ACTION");
                ConstraintToken.AddArgument(null);
            }
            else
            {
                ExpectedExpression("CASCADE, SET, RESTRICT, NO");
            }
        }

        /// <summary>
        /// Adds two argument slots, the update rule first and the delete rule second, on every path
        /// that completes without error. "ON DELETE CASCADE" gives null then CASCADE. "ON UPDATE
        /// CASCADE ON DELETE RESTRICT" gives CASCADE then RESTRICT. Omitting both gives two nulls.
        /// </summary>
        protected internal void ParseReferenceRules(TEDBExprToken ConstraintToken)
        {
            if (SkipSymbol("ON"))
            {
                if (SkipSymbol("UPDATE"))
                {
                    ParseReferenceRule(ConstraintToken);
                    // After an update rule, a second ON must introduce DELETE. A further ON UPDATE
                    // is an error, not a replacement.
                    if (SkipSymbol("ON"))
                    {
                        if (SkipSymbol("DELETE"))
                        {
                            ParseReferenceRule(ConstraintToken);
                        }
                        else
                        {
                            ExpectedExpression("DELETE");
                        }
                    }
                    else
                    {
                        ConstraintToken.AddArgument(null);
                    }
                }
                else if (SkipSymbol("DELETE"))
                {
                    // The null is added before the delete rule is parsed so the update slot stays
                    // first. This branch looks no further, so a later "ON UPDATE" is left to the
                    // caller.
                    ConstraintToken.AddArgument(null);
                    ParseReferenceRule(ConstraintToken);
                }
                else
                {
                    ExpectedExpression("UPDATE, DELETE");
                }
            }
            else
            {
                ConstraintToken.AddArgument(null);
                ConstraintToken.AddArgument(null);
            }
        }

        /// <summary>
        /// Reads a constraint name as a ttCONSTRAINT token with no operator and no arguments.
        /// ParseConstraint builds the same token type itself, adds the operator and arguments, and
        /// does not call this method.
        /// </summary>
        protected internal TEDBExprToken ParseConstraintName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("constraint name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Parses one constraint, with an optional CONSTRAINT name, into a ttCONSTRAINT token. Its
        /// operator gives the kind, and each branch appends exactly five arguments so consumers can
        /// read them by position. Column lists go through ParseColumnNames with the caller's
        /// options, so the same code serves constraints with and without column lists.
        /// </summary>
        protected internal TEDBExprToken ParseConstraint(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("CONSTRAINT"))
                {
                    if (TokenIsSymbol())
                    {
                        Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT, TEDBTokenOperator.toNONE);
                        Result.Name = TokenAsString;
                        NextToken();
                    }
                    else
                    {
                        ExpectedExpression("constraint name");
                    }
                }
                else
                {
                    // Without the CONSTRAINT keyword, the token is created unnamed here so the
                    // branches below always have a token to fill.
                    Result = GetNewExprToken(TEDBTokenType.ttCONSTRAINT, TEDBTokenOperator.toNONE);
                }
                if (SkipSymbol("PRIMARY"))
                {
                    ErrorIfNotSkipSymbol("KEY");
                    Result.TokenOperator = TEDBTokenOperator.toPRIMARYKEY;
                    // For PRIMARY KEY and UNIQUE, slot 0 holds the column list, which may be null
                    // when the options forbid or omit it, and slots 1 to 4 are placeholders
                    // matching the referenced table, referenced columns and the two rules of a
                    // foreign key.
                    Result.AddArgument(ParseColumnNames(ParseOptions));
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                }
                else if (SkipSymbol("UNIQUE"))
                {
                    Result.TokenOperator = TEDBTokenOperator.toUNIQUE;
                    Result.AddArgument(ParseColumnNames(ParseOptions));
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                }
                else if (SkipSymbol("FOREIGN"))
                {
                    ErrorIfNotSkipSymbol("KEY");
                    Result.TokenOperator = TEDBTokenOperator.toFOREIGNKEY;
                    Result.AddArgument(ParseColumnNames(ParseOptions));
                    ErrorIfNotSkipSymbol("REFERENCES");
                    // The referenced table is read with the schema qualifier option cleared and an
                    // empty default database, so "REFERENCES db1.t" is rejected. The referenced
                    // column list is mandatory through poColumnsRequired.
                    Result.AddArgument(ParseTableName(ParseOptions & ~TEDBParseOptions.poAllowSchemaQualifier, ""));
                    Result.AddArgument(ParseColumnNames(ParseOptions | TEDBParseOptions.poColumnsRequired));
                    // ParseReferenceRules fills slots 3 and 4 with the update and delete rules,
                    // bringing the count to five.
                    ParseReferenceRules(Result);
                }
                else if ((ParseOptions & TEDBParseOptions.poColumnsRequired) == 0 && SkipSymbol("REFERENCES"))
                {
                    Result.TokenOperator = TEDBTokenOperator.toFOREIGNKEY;
                    Result.AddArgument(null);
                    Result.AddArgument(ParseTableName(ParseOptions & ~TEDBParseOptions.poAllowSchemaQualifier, ""));
                    Result.AddArgument(ParseColumnNames(ParseOptions | TEDBParseOptions.poColumnsRequired));
                    ParseReferenceRules(Result);
                }
                else if (SkipSymbol("CHECK"))
                {
                    Result.TokenOperator = TEDBTokenOperator.toCHECK;
                    // The check condition is bracketed by MarkLiteral and LiteralString, so its
                    // text ends up in TokenConstant. Slots 1 to 4 are padded with nulls.
                    MarkLiteral();
                    Result.AddArgument(ParseOr(default(TEDBParseOptions)));
                    Result.TokenConstant = LiteralString;
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                    Result.AddArgument(null);
                }
                else
                {
                    // No constraint keyword matched. Any name read earlier is in Result, which the
                    // handler frees if this call throws.
                    ExpectedExpression("PRIMARY, UNIQUE, FOREIGN, REFERENCES, CHECK");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds a ttINDEX token from the current symbol and advances.
        /// </summary>
        protected internal TEDBExprToken ParseIndexName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttINDEX, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("index name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Appends up to two clause tokens to Token: a COLLATE clause when poNoCollationRef is
        /// clear, then an ASC or DESC clause when poAllowDirection is set. Because COLLATE is tried
        /// first, "COLLATE x DESC" is accepted but "DESC COLLATE x" leaves COLLATE unread.
        /// </summary>
        protected internal void ParseColumnOptions(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            TEDBExprToken clauseToken;
            if ((ParseOptions & TEDBParseOptions.poNoCollationRef) == 0 && SkipSymbol("COLLATE"))
            {
                clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCOLLATE);
                // The clause is attached to Token before its collation is parsed, so if
                // ParseCollationRef fails, the clause is already on Token for the caller to
                // release.
                Token.AddArgument(clauseToken);
                clauseToken.AddArgument(ParseCollationRef());
            }
            if ((ParseOptions & TEDBParseOptions.poAllowDirection) != 0)
            {
                // Each pair of spellings is tested short form first. SkipSymbol consumes only on a
                // match, so at most one direction word is taken.
                if (SkipSymbol("ASC") || SkipSymbol("ASCENDING"))
                {
                    clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toASC);
                    Token.AddArgument(clauseToken);
                }
                else if (SkipSymbol("DESC") || SkipSymbol("DESCENDING"))
                {
                    clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDESC);
                    Token.AddArgument(clauseToken);
                }
            }
        }

        /// <summary>
        /// Builds a ttTRIGGER token from the current symbol and advances.
        /// </summary>
        protected internal TEDBExprToken ParseTriggerName()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttTRIGGER, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("trigger name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Returns null without WHEN, otherwise a clause whose argument is the condition and whose
        /// TokenConstant holds its text. Unlike the other expression clauses here, it passes the
        /// caller's ParseOptions on to ParseOr instead of the defaults.
        /// </summary>
        protected internal TEDBExprToken ParseTriggerCondition(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken Result = default;
            try
            {
                if (SkipSymbol("WHEN"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    MarkLiteral();
                    Result.AddArgument(ParseOr(ParseOptions));
                    Result.TokenConstant = LiteralString;
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Reads a cursor name as a ttCURSORREF token, following the same symbol check, consume and
        /// error path as the name parsers above.
        /// </summary>
        protected internal TEDBExprToken ParseCursorRef()
        {
            TEDBExprToken Result = default;
            try
            {
                if (TokenIsSymbol())
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCURSORREF, TEDBTokenOperator.toNONE);
                    Result.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("cursor name");
                }
            }
            catch (System.Exception E)
            {
                Borland.Delphi.Units.System.Exception = E is System.Runtime.CompilerServices.RuntimeWrappedException wrappedException ? wrappedException.WrappedException : E;
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }

    }
}
