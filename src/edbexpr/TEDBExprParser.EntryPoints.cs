/*
 * Turns the text of a compiled expression into trees of TEDBExprToken: Initialize binds the
 * expression and reads its first token, ParseExpr parses one whole expression and rejects trailing
 * text, ParseQuery builds the tree for a SELECT or TABLE query, and ParseProcedure builds the tree
 * for a procedure definition. All of them share the scanner state (FExpr, FPos, the current token,
 * line counters), which Initialize sets, so Initialize comes before any parse call. Line and
 * Column report the scanner's current position. When ParseExpr or ParseQuery fail after building
 * part of a tree, they free that tree and rethrow the exception.
 */
namespace edbexpr
{
    using System;

    public partial class TEDBExprParser
    {
        /// <summary>
        /// Appends two arguments to Token: the procedure token P and the DESCRIPTION value or null.
        /// P's own arguments are laid out as parameters, three nulls, then either the EXTERNAL NAME
        /// module and a null, or a null and the routine body. Parameters are parsed with only
        /// poAllowOutParameters, not the caller's options, while the routine gets the caller's
        /// options plus poAllowCursorReturn.
        /// </summary>
        protected internal void ParseProcedure(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            TEDBExprToken P = default;
            P = ParseProcedureName();
            Token.AddArgument(P);
            // Marks the point before the parameter list; LiteralString is read only after the
            // parameters and routine or module name have been parsed.
            MarkLiteral();
            P.AddArgument(ParseParams((TEDBParseOptions.poAllowOutParameters)));
            // The three nulls keep the module name and the routine at fixed argument positions in
            // P whichever form follows.
            P.AddArgument(null);
            P.AddArgument(null);
            P.AddArgument(null);
            if (SkipSymbol("EXTERNAL"))
            {
                ErrorIfNotSkipSymbol("NAME");
                P.AddArgument(ParseModuleName());
                P.AddArgument(null);
            }
            else
            {
                P.AddArgument(null);
                P.AddArgument(ParseRoutine((ParseOptions | TEDBParseOptions.poAllowCursorReturn)));
            }

            // Builds the constant from the quoted name plus LiteralString, e.g. name P1 gives
            // PROCEDURE "P1" followed by a space and that text.
            Token.TokenConstant = ((((("PROCEDURE \"" + P.Name) + "\"") + " ") + LiteralString));
            if (SkipSymbol("DESCRIPTION"))
            {
                // The description is parsed with no options set, so it gets none of the flags
                // passed to this method.
                Token.AddArgument(ParseValue(default(TEDBParseOptions)));
            }
            else
            {
                Token.AddArgument(null);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBCompiledExpr Expr
        {
            get
            {
                TEDBCompiledExpr Result = default;
                Result = FExpr;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Line
        {
            get
            {
                // The line counter starts at 1 after Initialize.
                int Result = default;
                Result = FLine;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int Column
        {
            get
            {
                int Result = default;
                // The column is computed on each read by GetCol rather than kept in a field.
                Result = GetCol();
                return Result;
            }
        }

        /// <summary>
        /// Every position counter is 1-based. The current token is cleared to '\0' before
        /// NextToken, so the first token of the new text is already loaded when the first parse
        /// call starts.
        /// </summary>
        public void Initialize(TEDBCompiledExpr ExprToParse)
        {
            FExpr = ExprToParse;
            FToken = '\0';
            FPos = 1;
            FTokenPos = 1;
            FTokenLinePos = 1;
            FTokenLine = 1;
            FLine = 1;
            FLinePos = 1;
            NextToken();
        }

        public TEDBExprToken ParseExpr(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken Result = default;
            // Exceptions raised inside ParseOr are not caught here; only a failure in the
            // end-of-text check below frees Result.
            Result = ParseOr(ParseOptions);
            try
            {
                // Reports leftover text when FPos is still below the expression length, or when
                // FPos is past the end but the current token is not the '\0' end marker. When FPos
                // equals the length, no error is raised here.
                if ((FPos < FExpr.ExpressionLength || ((FPos > FExpr.ExpressionLength) && !CheckToken('\0'))))
                {
                    ExpectedExpression("end of expression");
                }
            }
            catch
            {
                // Frees the tree parsed so far before rethrowing, so the caller is not left
                // holding it.
                Units.edbexpr.FreeTokens(ref Result);
                throw;
            }

            return Result;
        }

        /// <summary>
        /// For SELECT, Result's arguments in order are an empty from clause, an empty where clause,
        /// the select clause, a null, the join clause, WHERE, GROUP BY, HAVING, the ParseMerge
        /// result and ORDER BY, with a null for each absent clause. RANGE, NOJOINOPTIMIZE and
        /// JOINOPTIMIZECOSTS are appended only when present, so their positions shift. For TABLE,
        /// Result holds only a select clause and a from clause.
        /// </summary>
        public TEDBExprToken ParseQuery(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken Result = default;
            TEDBExprToken JoinToken = default;
            TEDBExprToken FromClause = default;
            TEDBExprToken JoinClause = default;
            TEDBExprToken WhereClause = default;
            TEDBExprToken GroupByClause = default;
            TEDBExprToken OrderByClause = default;
            TEDBExprToken ParsedFrom = default;
            TEDBExprToken TempToken = default;
            TEDBExprToken CrossJoinToken = default;
            TEDBExprToken SelectClause = default;
            TEDBExprToken SelectColumnClause = default;
            TEDBExprToken CloseClause = default;
            if (SkipSymbol("SELECT"))
            {
                // The from and where clause tokens added next get no children in the code shown;
                // the FromClause and WhereClause variables are reused for other tokens later.
                Result = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
                FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Result.AddArgument(FromClause);
                WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                Result.AddArgument(WhereClause);
                try
                {
                    if (SkipSymbol("DISTINCT"))
                    {
                        // The DISTINCT or ALL operator sits on the select clause, which then takes
                        // one ttSELECTCOLUMN child per column.
                        SelectClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDISTINCT);
                        Result.AddArgument(SelectClause);
                    }
                    else
                    {
                        SelectClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toALL);
                        Result.AddArgument(SelectClause);
                        SkipSymbol("ALL");
                    }

                    do
                    {
                        SelectColumnClause = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMN, TEDBTokenOperator.toNONE);
                        SelectClause.AddArgument(SelectColumnClause);
                        // The column token is passed in as well as receiving the parsed result, so
                        // ParseSelectColumn can set properties on it.
                        SelectColumnClause.AddArgument(ParseSelectColumn(SelectColumnClause, ParseOptions));
                        // A bare * column copies its name into the column token's TokenConstant;
                        // other columns leave it unset here.
                        if (string.Compare(SelectColumnClause.ArgumentTokens[0].Name, "*", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            SelectColumnClause.TokenConstant = SelectColumnClause.ArgumentTokens[0].Name;
                        }
                    }
                    while (SkipToken(','));
                    Result.AddArgument(null);
                    // ErrorIfNotSymbol does not consume FROM; the NextToken call below moves past
                    // it after the join clause is added.
                    ErrorIfNotSymbol("FROM");
                    JoinToken = null;
                    JoinClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(JoinClause);
                    NextToken();
                    do
                    {
                        // TempToken keeps the table from the previous comma-separated item so a
                        // cross join can be linked from it.
                        TempToken = JoinToken;
                        JoinToken = ParseFrom(ParseOptions);
                        JoinClause.AddArgument(JoinToken);
                        FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        // Each table token gets a from clause and then a where clause appended;
                        // joins that follow are hung off that where clause.
                        JoinToken.AddArgument(FromClause);
                        WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        JoinToken.AddArgument(WhereClause);
                        if (TempToken != null)
                        {
                            CrossJoinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toCROSSJOIN);
                            // Index 2 of the previous item's table token is taken as its where
                            // clause. In FROM a JOIN b ON x, c the cross join to c hangs off a,
                            // not b, because TempToken is set only at each comma.
                            TempToken.ArgumentTokens[2].AddArgument(CrossJoinToken);
                            CrossJoinToken.TargetToken = JoinToken;
                        }

                        while (true)
                        {
                            // JOIN, INNER JOIN and LEFT [OUTER] JOIN follow the same steps: the
                            // join token goes into the current WhereClause, the new table is
                            // appended to the join clause, and the ON condition is parsed into the
                            // join token. WhereClause then moves to the new table, so FROM a JOIN
                            // b ON x LEFT JOIN c ON y puts the inner join in a's where clause and
                            // the left join in b's.
                            if (SkipSymbol("JOIN"))
                            {
                                CrossJoinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toINNERJOIN);
                                WhereClause.AddArgument(CrossJoinToken);
                                ParsedFrom = ParseFrom(ParseOptions);
                                JoinClause.AddArgument(ParsedFrom);
                                FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(FromClause);
                                WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(WhereClause);
                                CrossJoinToken.TargetToken = ParsedFrom;
                                ErrorIfNotSkipSymbol("ON");
                                CrossJoinToken.AddArgument(ParseJoin(ParseOptions));
                            }
                            else if (SkipSymbol("INNER"))
                            {
                                ErrorIfNotSkipSymbol("JOIN");
                                CrossJoinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toINNERJOIN);
                                WhereClause.AddArgument(CrossJoinToken);
                                ParsedFrom = ParseFrom(ParseOptions);
                                JoinClause.AddArgument(ParsedFrom);
                                FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(FromClause);
                                WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(WhereClause);
                                CrossJoinToken.TargetToken = ParsedFrom;
                                ErrorIfNotSkipSymbol("ON");
                                CrossJoinToken.AddArgument(ParseJoin(ParseOptions));
                            }
                            else if (SkipSymbol("LEFT"))
                            {
                                SkipSymbol("OUTER");
                                ErrorIfNotSkipSymbol("JOIN");
                                CrossJoinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toLEFTOUTERJOIN);
                                WhereClause.AddArgument(CrossJoinToken);
                                ParsedFrom = ParseFrom(ParseOptions);
                                JoinClause.AddArgument(ParsedFrom);
                                FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(FromClause);
                                WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(WhereClause);
                                CrossJoinToken.TargetToken = ParsedFrom;
                                ErrorIfNotSkipSymbol("ON");
                                CrossJoinToken.AddArgument(ParseJoin(ParseOptions));
                            }
                            else if (SkipSymbol("RIGHT"))
                            {
                                SkipSymbol("OUTER");
                                ErrorIfNotSkipSymbol("JOIN");
                                ParsedFrom = ParseFrom(ParseOptions);
                                // NumArguments - 1 is read before the insert, so it is the index
                                // of the current last table; after the insert that table is still
                                // last.
                                JoinClause.InsertArgument((JoinClause.NumArguments - 1), ParsedFrom);
                                FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(FromClause);
                                WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                ParsedFrom.AddArgument(WhereClause);
                                CrossJoinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toLEFTOUTERJOIN);
                                WhereClause.AddArgument(CrossJoinToken);
                                CrossJoinToken.TargetToken = JoinClause.ArgumentTokens[(JoinClause.NumArguments - 1)];
                                ErrorIfNotSkipSymbol("ON");
                                CrossJoinToken.AddArgument(ParseJoin(ParseOptions));
                                // Further joins chain off the displaced table's where clause,
                                // again taken from index 2, not off the newly inserted table.
                                WhereClause = CrossJoinToken.TargetToken.ArgumentTokens[2];
                            }
                            else if (CheckSymbol("FULL"))
                            {
                                InvalidExpr("FULL OUTER JOINs not supported");
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    while (SkipToken(','));
                    if (SkipSymbol("WHERE"))
                    {
                        WhereClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(WhereClause);
                        WhereClause.AddArgument(ParseWhere(ParseOptions));
                    }
                    else
                    {
                        Result.AddArgument(null);
                    }

                    if (SkipSymbol("GROUP"))
                    {
                        ErrorIfNotSkipSymbol("BY");
                        GroupByClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(GroupByClause);
                        do
                        {
                            GroupByClause.AddArgument(ParseGroupByColumn());
                        }
                        while (SkipToken(','));
                    }
                    else
                    {
                        Result.AddArgument(null);
                    }

                    if (SkipSymbol("HAVING"))
                    {
                        Result.AddArgument(ParseHaving(ParseOptions));
                    }
                    else
                    {
                        Result.AddArgument(null);
                    }

                    bool NoOrderBy = default;
                    // Remembers whether the caller itself disabled ORDER BY, so the flag set below
                    // for a set operation can be undone afterwards.
                    if (((ParseOptions & TEDBParseOptions.poNoOrderBy) != 0))
                    {
                        NoOrderBy = true;
                    }
                    else
                    {
                        NoOrderBy = false;
                    }

                    // When UNION, INTERSECT or EXCEPT follows, ParseMerge is called with
                    // poNoOrderBy, so the query it parses does not take the trailing ORDER BY. The
                    // clause is then parsed at this level for the combined result.
                    if ((CheckSymbol("UNION") || CheckSymbol("INTERSECT") || CheckSymbol("EXCEPT")))
                    {
                        ParseOptions |= TEDBParseOptions.poNoOrderBy;
                    }

                    Result.AddArgument(ParseMerge(ParseOptions));
                    if ((!NoOrderBy))
                    {
                        // Clears the flag only if this method added it; a caller's own poNoOrderBy
                        // stays set and the ORDER BY branch below is skipped.
                        ParseOptions &= ~(TEDBParseOptions.poNoOrderBy);
                    }

                    if (((ParseOptions & TEDBParseOptions.poNoOrderBy) == 0 && CheckSymbol("ORDER")))
                    {
                        // CheckSymbol left ORDER unconsumed, and ErrorIfNotSymbol does not consume
                        // BY, so each is skipped with NextToken.
                        NextToken();
                        ErrorIfNotSymbol("BY");
                        NextToken();
                        OrderByClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(OrderByClause);
                        do
                        {
                            OrderByClause.AddArgument(ParseOrderByColumn());
                        }
                        while (SkipToken(','));
                    }
                    else
                    {
                        Result.AddArgument(null);
                    }

                    if (SkipSymbol("RANGE"))
                    {
                        // Parameters are allowed in RANGE even when the caller's options do not
                        // include poAllowParameters.
                        Result.AddArgument(ParseRange((ParseOptions | TEDBParseOptions.poAllowParameters)));
                    }

                    if (SkipSymbol("NOJOINOPTIMIZE"))
                    {
                        CloseClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNOJOINOPTIMIZE);
                        Result.AddArgument(CloseClause);
                    }

                    if (SkipSymbol("JOINOPTIMIZECOSTS"))
                    {
                        CloseClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toJOINOPTIMIZECOSTS);
                        Result.AddArgument(CloseClause);
                    }
                }
                catch
                {
                    // Frees the partially built query tree before rethrowing, so a parse error
                    // does not hand back a half-built tree.
                    Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            }
            else if (SkipSymbol("TABLE"))
            {
                // TABLE name is stored as a query with one select column: a column reference named
                // *, taken from the single table parsed by ParseFrom.
                Result = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
                try
                {
                    SelectClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toALL);
                    Result.AddArgument(SelectClause);
                    SelectColumnClause = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMN, TEDBTokenOperator.toNONE);
                    SelectClause.AddArgument(SelectColumnClause);
                    TempToken = GetNewExprToken(TEDBTokenType.ttCOLUMNREF, TEDBTokenOperator.toNONE);
                    SelectColumnClause.AddArgument(TempToken);
                    TempToken.Name = "*";
                    FromClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(FromClause);
                    FromClause.AddArgument(ParseFrom(ParseOptions));
                }
                catch
                {
                    Units.edbexpr.FreeTokens(ref Result);
                    throw;
                }
            }
            else
            {
                // Neither SELECT nor TABLE was found, so no tree is built and Result is never
                // assigned.
                ExpectedExpression("SELECT, TABLE");
            }

            return Result;
        }
    }
}
