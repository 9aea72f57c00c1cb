/*
 * Parses one procedural statement into a token tree. The leading keyword picks a branch, and each
 * branch builds a ttCONTROL token whose operator names the statement. That token's arguments hold
 * clauses, expressions and blocks in fixed positions, with null filling any optional part that is
 * absent. Nested parts come from the parser's other methods: ParseOr for expressions, ParseBlock
 * for bodies, and ParseCursorRef or ParseStatementRef for names. Flags in TEDBParseOptions gate
 * declarations, result cursors, exception handling and database use. On any exception the partly
 * built tree is freed before the exception propagates.
 */
namespace edbexpr
{
	#region Using directives
	
	using db;
	using Borland.Delphi;
	using Borland.Delphi.System;
	using System.Runtime.InteropServices;
	
	#endregion
	
	public partial class TEDBExprParser
	{
        /// <summary>
        /// Returns a new token tree owned by the caller. LabelName is stored only by LOOP, REPEAT
        /// and WHILE, which then also accept it again after their closing keywords.
        /// </summary>
        public TEDBExprToken ParseControl(TEDBParseOptions ParseOptions, [In, DefaultParameterValue("")] string LabelName)
        {
            // Result starts null so the catch handler can call FreeTokens even when the failure
            // happens before any token has been allocated.
            TEDBExprToken Result = default(TEDBExprToken);
            try
            {
                TEDBExprToken Clause = default(TEDBExprToken);
                int Index = default(int);
                TEDBExprToken DataType = default(TEDBExprToken);
                TEDBExprToken Statement = default(TEDBExprToken);
                TEDBExprToken Expr2 = default(TEDBExprToken);
                TEDBExprToken Expr = default(TEDBExprToken);
                TEDBExprToken VarRef = default(TEDBExprToken);
                TEDBExprToken FetchClause = default(TEDBExprToken);
                // DECLARE is only checked here, not consumed, so a permission failure is reported
                // while still positioned on the keyword; NextToken then skips it explicitly. USE
                // follows the same pattern.
                if (CheckSymbol("DECLARE"))
                {
                    if ((ParseOptions & TEDBParseOptions.poAllowDeclarations) == 0) InvalidExpr("declarations not allowed");
                    NextToken(); //DECLARE
                    // For variables the arguments become [names clause, data type, default or
                    // null]. For statements and cursors only the names clause is added.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toDECLARE);
                    Clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(Clause);
                    Expr2 = ParseVariableName();
                    Clause.AddArgument(Expr2);
                    // The cursor form is recognised by CURSOR itself or by any of the three
                    // sensitivity keywords that may precede it.
                    if (CheckSymbol("CURSOR") || CheckSymbol("SENSITIVE") || CheckSymbol("INSENSITIVE") ||
                        CheckSymbol("ASENSITIVE"))
                    {
                        // The declared name is retyped as a cursor token, and only one name is
                        // accepted because the comma loop lives in the other branch. TokenID
                        // encodes sensitivity: 1 for sensitive, 2 for insensitive and 0 for
                        // asensitive. A bare CURSOR gets 1.
                        Expr2.TokenType = TEDBTokenType.ttCURSOR;
                        if (SkipSymbol("SENSITIVE"))
                            Expr2.TokenID = 1;
                        else if (SkipSymbol("INSENSITIVE"))
                            Expr2.TokenID = 2;
                        else if (SkipSymbol("ASENSITIVE"))
                            Expr2.TokenID = 0;
                        else
                            Expr2.TokenID = 1; // default is sensitive
                        ErrorIfNotSkipSymbol("CURSOR");
                        // The cursor token's first argument records the return option: an empty
                        // clause for WITH RETURN, and null for WITHOUT RETURN or when the option
                        // is omitted. Its second argument is the statement name after FOR.
                        if (CheckSymbol("WITH"))
                        {
                            if ((ParseOptions & TEDBParseOptions.poAllowCursorReturn) == 0)
                                InvalidExpr("result cursor declarations not allowed");
                            NextToken();
                            ErrorIfNotSkipSymbol("RETURN");
                            Statement = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                            Expr2.AddArgument(Statement);
                        }
                        else if (SkipSymbol("WITHOUT"))
                        {
                            ErrorIfNotSkipSymbol("RETURN");
                            Expr2.AddArgument(null);
                        }
                        else
                            Expr2.AddArgument(null);
                        ErrorIfNotSkipSymbol("FOR");
                        Expr2.AddArgument(ParseStatementName());
                    }
                    else
                    {
                        // Example: DECLARE a, b, c INTEGER appends three names to Clause, and all
                        // of them share the single data type parsed below.
                        while (SkipToken(','))
                            Clause.AddArgument(ParseVariableName());
                        if (SkipSymbol("STATEMENT"))
                        {
                            // STATEMENT retypes every name in the list. DECLARE s1, s2 STATEMENT
                            // therefore yields two ttSTATEMENT tokens and no data type argument.
                            for (Index = 0; Index <= Clause.NumArguments - 1; Index++)
                                Clause.ArgumentTokens[Index].TokenType = TEDBTokenType.ttSTATEMENT;
                        }
                        else
                        {
                            // DataType is attached to Result before ParseDataType fills it in. If
                            // parsing the type throws, the catch handler frees it along with the
                            // rest of the tree.
                            DataType = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
                            Result.AddArgument(DataType);
                            ParseDataType(DataType, ParseOptions, false, false);
                            // The null keeps the default expression in the third argument slot
                            // whether or not DEFAULT was written.
                            if (SkipSymbol("DEFAULT"))
                                Result.AddArgument(ParseOr(ParseOptions));
                            else
                                Result.AddArgument(null);
                        }
                    }
                }
                else if (CheckSymbol("RAISE"))
                {
                    // RAISE ERROR is accepted regardless of options, while a bare RAISE needs
                    // poAllowExceptionHandling. PeekSymbol has to look past RAISE because RAISE
                    // has not been consumed yet.
                    if ((!PeekSymbol("ERROR")) && ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) == 0))
                        InvalidExpr("exception handling statements and functions not allowed");
                    NextToken(); // RAISE
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toRAISE);
                    if (SkipSymbol("ERROR"))
                    {
                        ErrorIfNotSkipSymbol("CODE");
                        // The code comes first and the message second, each parsed with
                        // ParseBinary using the caller's options.
                        Result.AddArgument(ParseBinary(ParseOptions));
                        ErrorIfNotSkipSymbol("MESSAGE");
                        Result.AddArgument(ParseBinary(ParseOptions));
                    }
                    else
                    {
                        // A bare RAISE still gets two null arguments, so every RAISE token has the
                        // same two-slot layout.
                        Result.AddArgument(null);
                        Result.AddArgument(null);
                    }
                }
                else if (SkipSymbol("SET"))
                {
                    // Each assignment becomes its own clause, with the target in LeftToken and the
                    // value in RightToken. SET a = 1, b = 2 yields two clauses under Result.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSET);
                    Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(Expr2);
                    // The target is parsed with only poAllowTableQualifier rather than the
                    // caller's options, while the value on the right uses the caller's options.
                    Expr2.LeftToken = ParseValue(TEDBParseOptions.poAllowTableQualifier);
                    ErrorIfNotSkipToken('=');
                    Expr2.RightToken = ParseOr(ParseOptions);
                    while (SkipToken(','))
                    {
                        Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Expr2);
                        Expr2.LeftToken = ParseValue(TEDBParseOptions.poAllowTableQualifier);
                        ErrorIfNotSkipToken('=');
                        Expr2.RightToken = ParseOr(ParseOptions);
                    }
                    // parse if statement
                }
                else if (SkipSymbol("IF"))
                {
                    // Conditions collect under argument 0 and blocks under argument 1 as parallel
                    // lists, where the same index pairs a condition with its block.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toIF);
                    Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIFOPTION));
                    Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toIFRESULT));
                    // Example: IF a THEN x ELSEIF b THEN y ELSE z END IF gives conditions [a, b,
                    // null] and blocks [x, y, z].
                    do
                    {
                        Result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions));
                        ErrorIfNotSkipSymbol("THEN");
                        Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions));
                    } while (SkipSymbol("ELSEIF"));
                    if (SkipSymbol("ELSE"))
                    {
                        // A null condition marks the ELSE branch. It can only be appended after
                        // the ELSEIF loop, so it is always the last pair.
                        Result.ArgumentTokens[0].AddArgument(null);
                        Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions));
                    }
                    ErrorIfNotSkipSymbol("END");
                    ErrorIfNotSkipSymbol("IF");
                    // parse case statement
                }
                else if (SkipSymbol("CASE"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCASE);
                    Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASEOPTION));
                    Result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASERESULT));
                    // A simple CASE has an operand before the first WHEN. A searched CASE goes
                    // straight to WHEN and leaves Expr null.
                    if (!CheckSymbol("WHEN"))
                        Expr = ParseOr(ParseOptions);
                    else
                        Expr = null;
                    ErrorIfNotSkipSymbol("WHEN");
                    try
                    {
                        do
                        {
                            if (Expr != null)
                            {
                                // In a simple CASE each WHEN value is wrapped in an EQ comparison
                                // against the operand. CASE v WHEN 1 THEN x WHEN 2 THEN y gives
                                // the options [v = 1, v = 2].
                                Result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttBINARY,
                                                                                     TEDBTokenOperator.toEQ));
                                // VarRef is reused here as a handle to the EQ token just appended,
                                // which is always the last option.
                                VarRef = Result.ArgumentTokens[0].ArgumentTokens[Result.ArgumentTokens[0].NumArguments - 1];
                                // Each EQ receives its own copy of the operand. The original Expr
                                // is never attached to the tree, so the finally block must free
                                // it.
                                VarRef.LeftToken = edbexpr.Units.edbexpr.CopyTokens(Expr);
                                VarRef.RightToken = ParseOr(ParseOptions);
                            }
                            else
                                Result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions));
                            ErrorIfNotSkipSymbol("THEN");
                            Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions));
                        } while (SkipSymbol("WHEN"));
                        if (SkipSymbol("ELSE"))
                        {
                            Result.ArgumentTokens[0].AddArgument(null);
                            Result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions));
                        }
                        ErrorIfNotSkipSymbol("END");
                        ErrorIfNotSkipSymbol("CASE");
                    }
                    finally
                    {
                        // This runs on both success and failure. In a searched CASE, Expr is null.
                        edbexpr.Units.edbexpr.FreeTokens(ref Expr);
                    }
                    // parse loop statement
                }
                else if (SkipSymbol("LOOP"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toLOOP);
                    // The label is kept on the token. After END LOOP, anything other than a line
                    // terminator must be that same label, for example END LOOP L1 when LabelName
                    // is L1.
                    Result.Name = LabelName;
                    Result.AddArgument(ParseBlock(ParseOptions));
                    ErrorIfNotSkipSymbol("END");
                    ErrorIfNotSkipSymbol("LOOP");
                    if ( !CheckToken(LineTerm()))
                        ErrorIfNotSkipSymbol(Result.Name);
                    // parse repeat statement
                }
                else if (SkipSymbol("REPEAT"))
                {
                    // REPEAT's arguments are [body, UNTIL condition]. The condition follows the
                    // body in the source, and the label check matches the one for LOOP.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toREPEAT);
                    Result.Name = LabelName;
                    Result.AddArgument(ParseBlock(ParseOptions));
                    ErrorIfNotSkipSymbol("UNTIL");
                    Result.AddArgument(ParseOr(ParseOptions));
                    ErrorIfNotSkipSymbol("END");
                    ErrorIfNotSkipSymbol("REPEAT");
                    if ( !CheckToken(LineTerm()))
                        ErrorIfNotSkipSymbol(Result.Name);
                    // parse while statement
                }
                else if (SkipSymbol("WHILE"))
                {
                    // WHILE's arguments are [condition, body], with the condition parsed before
                    // DO.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toWHILE);
                    Result.Name = LabelName;
                    Result.AddArgument(ParseOr(ParseOptions));
                    ErrorIfNotSkipSymbol("DO");
                    Result.AddArgument(ParseBlock(ParseOptions));
                    ErrorIfNotSkipSymbol("END");
                    ErrorIfNotSkipSymbol("WHILE");
                    if (!CheckToken(LineTerm()))
                        ErrorIfNotSkipSymbol(Result.Name);
                    // parse iterate statement
                }
                else if (SkipSymbol("ITERATE"))
                {
                    // ITERATE takes no arguments. Its optional target label goes into Name and
                    // stays empty when the next token is not a symbol.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toITERATE);
                    // The target label is optional. When present, the symbol is read and
                    // consumed here.
                    if (TokenIsSymbol())
                    {
                        Result.Name = TokenAsString;
                        NextToken();
                    }
                    // parse leave statement
                }
                else if (SkipSymbol("LEAVE"))
                {
                    // LEAVE has the same shape as ITERATE: no arguments and an optional label in
                    // Name.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toLEAVE);
                    // As with ITERATE, the label is read and consumed here.
                    if (TokenIsSymbol())
                    {
                        Result.Name = TokenAsString;
                        NextToken();
                    }
                    // parse call statement
                }
                else if (SkipSymbol("CALL"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCALL);
                    // CALL has one argument, the procedure reference, parsed with the caller's
                    // options.
                    Result.AddArgument(ParseProcRef(ParseOptions));
                    // parse use statement
                }
                else if (CheckSymbol("USE"))
                {
                    // The permission check runs while still on USE, before NextToken consumes it.
                    if ((ParseOptions & TEDBParseOptions.poAllowDatabaseUse) == 0)
                        InvalidExpr("database operations not allowed");
                    NextToken(); // USE
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUSEDB);
                    // A USE followed directly by the line terminator gets a null database argument
                    // instead of a name.
                    if (!CheckToken(LineTerm()))
                        Result.AddArgument(ParseDatabaseName());
                    else
                        Result.AddArgument(null);
                    // parse start transaction statement
                }
                else if (SkipSymbol("START"))
                {
                    // START must be followed by TRANSACTION. No other form is recognised.
                    ErrorIfNotSkipSymbol("TRANSACTION");
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSTARTTRANS);
                    if (SkipSymbol("ON"))
                    {
                        ErrorIfNotSkipSymbol("TABLES");
                        Clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Clause);
                        // ON TABLES t1, t2 yields a clause holding two table names. Table names
                        // are parsed with default options and an empty second argument. Without ON
                        // the argument is null.
                        do
                        {
                            Clause.AddArgument(ParseTableName(default(TEDBParseOptions), ""));
                        } while (SkipToken(','));
                    }
                    else
                        Result.AddArgument(null);
                    // parse commit statement
                }
                else if (SkipSymbol("COMMIT"))
                {
                    // WORK is an optional noise word here and after ROLLBACK. Its absence raises
                    // no error.
                    SkipSymbol("WORK");
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCOMMIT);
                    if (SkipSymbol("NO"))
                    {
                        ErrorIfNotSkipSymbol("FLUSH");
                        // NO FLUSH is recorded only as the presence of an empty clause. A plain
                        // COMMIT gets null instead, so consumers test the argument for null.
                        Statement = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Statement);
                    }
                    else
                        Result.AddArgument(null);
                    // parse rollback statement
                }
                else if (SkipSymbol("ROLLBACK"))
                {
                    // ROLLBACK produces a token with no arguments.
                    SkipSymbol("WORK");
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toROLLBACK);
                    // parse execute statement
                }
                else if (SkipSymbol("EXECUTE"))
                {
                    if (SkipSymbol("IMMEDIATE"))
                    {
                        Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toEXECUTEIMMEDIATE);
                        // The statement text is parsed by ParsePlusMinus with default options, so
                        // the caller's permission flags are not passed down.
                        Result.AddArgument(ParsePlusMinus(default(TEDBParseOptions)));
                    }
                    else
                    {
                        Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toEXECUTE);
                        Result.AddArgument(ParseStatementRef());
                        // The USING clause is always added, even when empty. EXECUTE therefore
                        // always has exactly two arguments: the statement reference and the
                        // parameter list.
                        Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Expr2);
                        if (SkipSymbol("USING"))
                        {
                            Expr2.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier));
                            while (SkipToken(','))
                                Expr2.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier));
                        }
                    }
                    // parse prepare statement
                }
                else if (SkipSymbol("PREPARE"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toPREPARE);
                    Result.AddArgument(ParseStatementRef());
                    ErrorIfNotSkipSymbol("FROM");
                    // PREPARE's arguments are [statement reference, source expression]. The source
                    // is parsed with default options, as in EXECUTE IMMEDIATE.
                    Result.AddArgument(ParsePlusMinus(default(TEDBParseOptions)));
                    // parse unprepare statement
                }
                else if (SkipSymbol("UNPREPARE"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUNPREPARE);
                    Result.AddArgument(ParseStatementRef());
                    // parse open statement
                }
                else if (SkipSymbol("OPEN"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toOPEN);
                    // OPEN mirrors EXECUTE: its arguments are [cursor, USING values clause], and
                    // the clause is empty when USING is absent.
                    Result.AddArgument(ParseCursorRef());
                    Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(Expr2);
                    if (SkipSymbol("USING"))
                    {
                        Expr2.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier));
                        while (SkipToken(','))
                            Expr2.AddArgument(ParseOr(TEDBParseOptions.poAllowTableQualifier));
                    }
                    // parse close statement
                }
                else if (SkipSymbol("CLOSE"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCLOSE);
                    Result.AddArgument(ParseCursorRef());
                    // parse fetch statement
                }
                else if (SkipSymbol("FETCH"))
                {
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toFETCH);
                    FetchClause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(FetchClause);
                    // TokenID holds the fetch orientation: 0 NEXT, 1 PRIOR, 2 FIRST, 3 LAST, 4
                    // ABSOLUTE, 5 RELATIVE. Omitting the orientation gives 0, the same as NEXT.
                    if (SkipSymbol("NEXT"))
                        FetchClause.TokenID = 0;
                    else if (SkipSymbol("PRIOR"))
                        FetchClause.TokenID = 1;
                    else if (SkipSymbol("FIRST"))
                        FetchClause.TokenID = 2;
                    else if (SkipSymbol("LAST"))
                        FetchClause.TokenID = 3;
                    else if (SkipSymbol("ABSOLUTE"))
                    {
                        FetchClause.TokenID = 4;
                        // ABSOLUTE and RELATIVE carry their position value as the single argument
                        // of FetchClause. The other orientations have no argument.
                        FetchClause.AddArgument(ParseValue(default(TEDBParseOptions)));
                    }
                    else if (SkipSymbol("RELATIVE"))
                    {
                        FetchClause.TokenID = 5;
                        FetchClause.AddArgument(ParseValue(default(TEDBParseOptions)));
                    }
                    else
                        FetchClause.TokenID = 0;
                    ErrorIfNotSkipSymbol("FROM");
                    Result.AddArgument(ParseCursorRef());
                    // FETCH's arguments are [orientation clause, cursor, target clause]. The third
                    // argument is null when neither a column list nor INTO follows the cursor.
                    if(CheckToken('(') || CheckSymbol("INTO"))
                    {
                        Clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Result.AddArgument(Clause);
                        if(SkipToken('('))
                        {                            
                            do
                            {
                                Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                                Clause.AddArgument(Expr2);
                                // Each listed column gets its own pair clause, and for now only
                                // the LeftToken is set.
                                Expr2.LeftToken = ParseColumnName();
					        } while(SkipToken(','));
					        ErrorIfNotSkipToken(')');                            
                        }
                        ErrorIfNotSkipSymbol("INTO");
                        // Variables are paired with column clauses by position. Index first walks
                        // the existing clauses filling RightToken, and past their end it creates
                        // clauses that hold only a variable. For example, (a, b) INTO x, y, z
                        // gives the pairs (a, x), (b, y) and (none, z).
                        Index = 0;
                        while(true)
                        {
					        if(Index >= Clause.NumArguments)
                            {
						        Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						        Clause.AddArgument(Expr2);
                            }
                            else
						        Expr2 = Clause.ArgumentTokens[Index];
                            Expr2.RightToken = ParseVariableRef(ParseOptions);
					        // The loop ends when no comma follows the variable. Index advances
					        // only after a comma, so it always points at the next slot.
					        if( !SkipToken(','))
						        break;
					        Index = Index + 1;
				        }                        
                    }
                    else
				        Result.AddArgument(null);
                // parse insert statement
                }
                else if (SkipSymbol("INSERT"))
                {
                    // INSERT's arguments are [cursor, pairs clause]. INTO is mandatory, and the
                    // target is parsed as a cursor reference.
                    ErrorIfNotSkipSymbol("INTO");
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toINSERT);
                    Result.AddArgument(ParseCursorRef());
                    Clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(Clause);
                    if(CheckToken('('))
                    {
                        SkipToken('(');
				        do{
				            Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                            Clause.AddArgument(Expr2);
                            Expr2.LeftToken = ParseColumnName();
					    } while(SkipToken(','));
					    ErrorIfNotSkipToken(')');
                    }
                    ErrorIfNotSkipSymbol("VALUES");
                    ErrorIfNotSkipToken('(');
                    // Values pair with columns in the same way as FETCH INTO. (a, b) VALUES (1, 2)
                    // gives (a, 1) and (b, 2), and without a column list each clause holds only a
                    // value.
                    Index = 0;
                    while(true)
                    {
					    if(Index >= Clause.NumArguments)
                        {
						    Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
						    Clause.AddArgument(Expr2);
                        }
                        else
						    Expr2 = Clause.ArgumentTokens[Index];
                        Expr2.RightToken = ParseOr(ParseOptions);
					    if( !SkipToken(','))
						    break;
					    Index = Index + 1;
				    }
                    ErrorIfNotSkipToken(')');
                    // parse update statement
                }
                else if(SkipSymbol("UPDATE"))
                {
                    // UPDATE's arguments are [cursor, clause of column = value pairs]. SET must be
                    // followed by at least one assignment.
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUPDATE);
                    Result.AddArgument(ParseCursorRef());
                    Clause = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Result.AddArgument(Clause);
                    ErrorIfNotSkipSymbol("SET");
                    Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    Clause.AddArgument(Expr2);
			        Expr2.LeftToken = ParseColumnName();
			        ErrorIfNotSkipToken('=');
			        Expr2.RightToken = ParseOr(ParseOptions);
			        while(SkipToken(','))
                    {
				        Expr2 = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
				        Clause.AddArgument(Expr2);
				        Expr2.LeftToken = ParseColumnName();
				        ErrorIfNotSkipToken('=');
				        Expr2.RightToken =  ParseOr(ParseOptions);
			        }
                    // parse delete statement
                }
                else if(SkipSymbol("DELETE"))
                {
                    // DELETE FROM takes a single argument, the cursor reference.
                    ErrorIfNotSkipSymbol("FROM");
                    Result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toDELETE);
                    Result.AddArgument(ParseCursorRef());
                }
                else if((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) != 0)
                    ExpectedExpression("BEGIN, DECLARE, RAISE, SET, ABORT, IF, CASE, LOOP, REPEAT, WHILE, ITERATE, LEAVE, " + "USE, START, COMMIT, ROLLBACK, PREPARE, EXECUTE, UNPREPARE, OPEN, CLOSE, FETCH, INSERT, UPDATE, DELETE");
                else
                    ExpectedExpression("BEGIN, DECLARE, SET, ABORT, IF, CASE, LOOP, REPEAT, WHILE, ITERATE, LEAVE, " + "USE, START, COMMIT, ROLLBACK, PREPARE, EXECUTE, UNPREPARE, OPEN, CLOSE, FETCH, INSERT, UPDATE, DELETE");
                // The terminator check comes after the branch chain, so it applies to every
                // statement form, but only when poRequireLineTerm is set.
                if ((ParseOptions & TEDBParseOptions.poRequireLineTerm) != 0)
                    ErrorIfNotSkipToken(LineTerm());
            }
            catch (System.Exception)
            {
                // Clauses are attached to Result before their contents are parsed, so freeing
                // Result also releases the partial subtrees. The exception is then rethrown
                // unchanged.
                edbexpr.Units.edbexpr.FreeTokens(ref Result);
                throw;
            }
            return Result;
        }
    }
}
