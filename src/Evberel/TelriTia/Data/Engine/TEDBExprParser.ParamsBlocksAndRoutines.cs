/*
 * Turns the parameter lists, return types, schedule day and month lists, labels, statement blocks,
 * variable and statement references, and the DATABASE, USER, ROLE and JOB definition bodies of the
 * SQL/PSM dialect into TEDBExprToken trees, reading from the shared token stream of the partial
 * TEDBExprParser. Each method checks the current token with CheckSymbol or TokenIsSymbol and moves
 * on with NextToken or the Skip/ErrorIfNotSkip helpers. Arguments are placed by position: optional
 * parts that are absent still get a null argument, so every token of a given kind has the same
 * argument layout. Methods that create their own root token free it and rethrow on failure, while
 * the DATABASE, USER, ROLE and JOB methods append to a token the caller owns. ParseBlock calls
 * itself for nested BEGIN blocks and calls ParseControl for every other statement.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBExprParser
    {
        /// <summary>
        /// Reads one parameter: an optional mode keyword and then a name. A missing keyword means
        /// input, so "x" and "IN x" give the same token. The data type is left to the caller,
        /// ParseParams.
        /// </summary>
        protected internal TEDBExprToken ParseParam(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            Token = null;
            try
            {
                // Mode keywords are only checked here, so the keyword must come before the name,
                // as in "OUT total".
                if (CheckSymbol("IN"))
                {
                    Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUT);
                    NextToken();
                }
                else if (CheckSymbol("OUT"))
                {
                    // OUT and INOUT are rejected unless the caller passed poAllowOutParameters. A
                    // bare name or IN is accepted under any options.
                    if ((ParseOptions & TEDBParseOptions.poAllowOutParameters) == 0)
                        InvalidExpr("output parameters not allowed");
                    Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toOUTPUT);
                    NextToken();
                }
                else if (CheckSymbol("INOUT"))
                {
                    if ((ParseOptions & TEDBParseOptions.poAllowOutParameters) == 0)
                        InvalidExpr("output parameters not allowed");
                    Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUTOUTPUT);
                    NextToken();
                }
                else
                    Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toINPUT);
                // Whatever the mode, a symbol must follow it, and that symbol becomes the
                // parameter name.
                if (TokenIsSymbol())
                {
                    Token.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("parameter name");
                }
                result = Token;
                return result;
            }
            catch (Exception E)
            {
                // On failure the caught exception is stored in Borland.Delphi.Units.System.aps,
                // with a RuntimeWrappedException unwrapped to its inner object. The token built so
                // far is then passed to edbexpr.FreeTokens and the exception is rethrown. The
                // other catch blocks below follow the same pattern.
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref Token);
                throw;
            }
        }

        /// <summary>
        /// Builds a clause whose arguments are the parameters in source order. Each parameter token
        /// carries two arguments: its data type token, then its DESCRIPTION value or null.
        /// </summary>
        protected internal TEDBExprToken ParseParams(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            TEDBExprToken DataTypeToken;
            TEDBExprToken ParamTokensToken;
            // The clause is created before the opening parenthesis is checked. With
            // poNoParameters, or with no '(' at the current position, the method returns it empty.
            ParamTokensToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            try
            {
                if (((ParseOptions & TEDBParseOptions.poNoParameters) == 0) && SkipToken('('))
                {
                    // "()" is allowed and gives an empty clause. Otherwise at least one parameter
                    // is required before the closing ')'.
                    if (!CheckToken(')'))
                    {
                        do
                        {
                            // The parameter is attached to the clause before its data type is
                            // parsed. If parsing fails later, it is still reachable from the
                            // clause that the catch block passes to FreeTokens.
                            Token = ParseParam(ParseOptions);
                            ParamTokensToken.AddArgument(Token);
                            // The data type token is added before ParseDataType fills it in, so it
                            // is always argument 0 of the parameter and DESCRIPTION is always
                            // argument 1.
                            DataTypeToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
                            Token.AddArgument(DataTypeToken);
                            ParseDataType(DataTypeToken, ParseOptions, false, false);
                            // DESCRIPTION is parsed with no parse options, whatever options the
                            // caller passed.
                            if (SkipSymbol("DESCRIPTION"))
                                Token.AddArgument(ParseValue((TEDBParseOptions)0));
                            else
                                Token.AddArgument(null);
                        }
                        while (SkipToken(','));
                    }
                    // Reached both after an empty "()" and after the last comma-separated
                    // parameter.
                    ErrorIfNotSkipToken(')');
                }
                result = ParamTokensToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref ParamTokensToken);
                throw;
            }
        }

        /// <summary>
        /// Models a RETURNS clause as a clause holding one toRESULT parameter named "Result" whose
        /// only argument is its data type. The return value can then be handled like an output
        /// parameter.
        /// </summary>
        protected internal TEDBExprToken ParseReturns(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            TEDBExprToken DataTypeToken;
            TEDBExprToken ReturnsToken;
            ReturnsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            try
            {
                // The name is fixed in code, so the source text carries no name for the return
                // value.
                Token = GetNewExprToken(TEDBTokenType.ttPARAM, TEDBTokenOperator.toRESULT);
                Token.Name = "Result";
                ReturnsToken.AddArgument(Token);
                DataTypeToken = GetNewExprToken(TEDBTokenType.ttDATATYPE, TEDBTokenOperator.toNONE);
                Token.AddArgument(DataTypeToken);
                ParseDataType(DataTypeToken, ParseOptions, false, false);
                result = ReturnsToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref ReturnsToken);
                throw;
            }
        }

        /// <summary>
        /// Parses a comma-separated list of day names into a clause with one slot per entry of
        /// edbconfig.SHORT_DAYNAMES. Slots are indexed by position in that table, not by position
        /// in the text.
        /// </summary>
        protected internal TEDBExprToken ParseDays()
        {
            TEDBExprToken result;
            Int32 Counter;
            bool DayRead;
            TEDBExprToken DaysToken;
            DaysToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            try
            {
                // Seven null slots are created up front so SetArgument can fill any slot in any
                // order. Days that are not named stay null.
                for (Counter = 7; Counter >= 1; Counter--)
                    DaysToken.AddArgument(null);
                do
                {
                    DayRead = false;
                    // Each list item is compared with the seven names in table order. For example,
                    // naming SHORT_DAYNAMES[2] and then SHORT_DAYNAMES[0] fills slots 2 and 0 and
                    // leaves the other five null.
                    for (Counter = 1; Counter <= 7; Counter++)
                        if (CheckSymbol(edbconfig.SHORT_DAYNAMES[Counter - 1]))
                        {
                            DayRead = true;
                            // A non-null slot means the day was already named earlier in the same
                            // list, so a repeat is reported as a duplicate.
                            if (DaysToken.ArgumentTokens[Counter - 1] == null)
                            {
                                DaysToken.SetArgument(Counter - 1, GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
                                DaysToken.ArgumentTokens[Counter - 1].TokenConstant = edbconfig.SHORT_DAYNAMES[Counter - 1];
                            }
                            else
                                InvalidExpr("duplicate day specified");

                            // The token is consumed only once a name has matched. The break stops
                            // the scan so the next list item starts a fresh search.
                            NextToken();
                            break;
                        }
                    // A comma must be followed by a known day name, so an empty list or a trailing
                    // comma is reported.
                    if (!DayRead)
                        InvalidExpr("at least one day must be specified");
                }
                while (SkipToken(','));
                result = DaysToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref DaysToken);
                throw;
            }
        }

        /// <summary>
        /// Reads exactly one day name and stores its 1-based position in SHORT_DAYNAMES as a string
        /// constant. The third name in the table gives "3".
        /// </summary>
        protected internal TEDBExprToken ParseDay()
        {
            TEDBExprToken result;
            Int32 Counter;
            bool DayRead;
            TEDBExprToken DayToken;
            DayToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
            try
            {
                DayToken.DataType = 6;
                DayRead = false;
                for (Counter = 1; Counter <= 7; Counter++)
                    if (CheckSymbol(edbconfig.SHORT_DAYNAMES[Counter - 1]))
                    {
                        DayRead = true;
                        // Unlike ParseDays, this stores the number rather than the name itself.
                        DayToken.TokenConstant = edbstring.IntToString(Counter);
                        NextToken();
                        break;
                    }
                if (!DayRead)
                    InvalidExpr("a day must be specified");
                result = DayToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref DayToken);
                throw;
            }
        }

        /// <summary>
        /// Works like ParseDays but uses the twelve names in edbconfig.SHORT_MONTHNAMES, with a
        /// fixed 12-slot clause.
        /// </summary>
        protected internal TEDBExprToken ParseMonths()
        {
            TEDBExprToken result;
            Int32 Counter;
            bool MonthRead;
            TEDBExprToken MonthsToken;
            MonthsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            try
            {
                // Months that are not named stay null, so slot i tells whether SHORT_MONTHNAMES[i]
                // was listed.
                for (Counter = 12; Counter >= 1; Counter--)
                    MonthsToken.AddArgument(null);
                do
                {
                    MonthRead = false;
                    for (Counter = 1; Counter <= 12; Counter++)
                        if (CheckSymbol(edbconfig.SHORT_MONTHNAMES[Counter - 1]))
                        {
                            MonthRead = true;
                            if (MonthsToken.ArgumentTokens[Counter - 1] == null)
                            {
                                MonthsToken.SetArgument(Counter - 1, GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE));
                                MonthsToken.ArgumentTokens[Counter - 1].TokenConstant = edbconfig.SHORT_MONTHNAMES[Counter - 1];
                            }
                            else
                                InvalidExpr("duplicate month specified");

                            NextToken();
                            break;
                        }
                    if (!MonthRead)
                        InvalidExpr("at least one month must be specified");
                }
                while (SkipToken(','));
                result = MonthsToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref MonthsToken);
                throw;
            }
        }

        /// <summary>
        /// Supplies the statement terminator character configured on FExpr. Callers check for it
        /// with ErrorIfNotSkipToken.
        /// </summary>
        protected internal char LineTerm()
        {
            char result;
            result = FExpr.LineTerm;
            return result;
        }

        /// <summary>
        /// Returns the label in front of a statement, or an empty string when there is none.
        /// </summary>
        protected internal String ParseLabel()
        {
            String result = "";
            // A statement keyword at the current position means the statement has no label. In
            // that case nothing is consumed and the empty result tells the caller to go straight
            // to the statement.
            if (CheckSymbol("BEGIN") || CheckSymbol("END") || CheckSymbol("DECLARE") || CheckSymbol("RAISE") || CheckSymbol("RETRY") || CheckSymbol("SET") || CheckSymbol("LOG") || CheckSymbol("ABORT") || CheckSymbol("IF") || CheckSymbol("ELSE") || CheckSymbol("CASE") || CheckSymbol("ITERATE") || CheckSymbol("LEAVE") || CheckSymbol("RETURN") || CheckSymbol("LOOP") || CheckSymbol("REPEAT") || CheckSymbol("WHILE") || CheckSymbol("FOR") || CheckSymbol("USE") || CheckSymbol("START") || CheckSymbol("ROLLBACK") || CheckSymbol("COMMIT") || CheckSymbol("OPEN") || CheckSymbol("CLOSE") || CheckSymbol("REFRESH") || CheckSymbol("FETCH") || CheckSymbol("CALL") || CheckSymbol("PREPARE") || CheckSymbol("EXECUTE") || CheckSymbol("UNPREPARE") || CheckSymbol("INSERT") || CheckSymbol("UPDATE") || CheckSymbol("DELETE"))
                return result;
            // Any other symbol is taken as a label. It must be followed by ':', as in "outer:
            // LOOP".
            if (TokenIsSymbol())
            {
                result = TokenAsString;
                NextToken();
                ErrorIfNotSkipToken(':');
                // After the colon only a labelled construct may follow. The keyword is left in the
                // stream for the caller to parse.
                if (!CheckSymbol("BEGIN") && !CheckSymbol("LOOP") && !CheckSymbol("REPEAT") && !CheckSymbol("WHILE") && !CheckSymbol("FOR"))
                    ExpectedExpression("BEGIN, LOOP, REPEAT, WHILE, FOR");
            }
            else
            {
                ExpectedExpression("label name");
            }
            return result;
        }

        /// <summary>
        /// Builds a block token with four arguments in fixed order: declarations clause, statements
        /// clause, RETURN control or null, and FINALLY/EXCEPTION clause or null. A named block
        /// consumes its own BEGIN and END. An unnamed block, used for bodies inside other
        /// statements, stops at a keyword the enclosing construct owns.
        /// </summary>
        protected internal TEDBExprToken ParseBlock(TEDBParseOptions ParseOptions, [In,DefaultParameterValue("")] String LabelName)
        {
            TEDBExprToken result;
            TEDBParseOptions BlockParseOptions;
            TEDBExprToken SubToken;
            TEDBExprToken DeclareToken;
            TEDBExprToken BlockToken;
            TEDBExprToken ReturnToken;
            TEDBExprToken FinallyExceptionToken;
            String StatementLabel;
            // Only callers that set poRequireNamedBlock get a toNAMED block. Without it the
            // current token is not checked for BEGIN, so the enclosing statement is expected to
            // have consumed its own keyword.
            if ((ParseOptions & TEDBParseOptions.poRequireNamedBlock) != 0)
            {
                ErrorIfNotSkipSymbol("BEGIN");
                BlockToken = GetNewExprToken(TEDBTokenType.ttBLOCK, TEDBTokenOperator.toNAMED);
            }
            else
                BlockToken = GetNewExprToken(TEDBTokenType.ttBLOCK, TEDBTokenOperator.toNONE);
            try
            {
                if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED)
                    BlockToken.Name = LabelName;
                // The declarations clause is always present. For an unnamed block it stays empty,
                // because DECLARE is only parsed when the block is named.
                DeclareToken = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
                BlockToken.AddArgument(DeclareToken);
                // DECLARE statements are read only at the top of a named block, each with
                // poAllowDeclarations and a required line terminator. Once another keyword
                // appears, later statements go through the normal path without
                // poAllowDeclarations.
                if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED)
                    while (CheckSymbol("DECLARE"))
                        DeclareToken.AddArgument(ParseControl(ParseOptions | TEDBParseOptions.poAllowDeclarations | TEDBParseOptions.poRequireLineTerm, ""));
                SubToken = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
                BlockToken.AddArgument(SubToken);
                if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED)
                {
                    // Nested statements always require a line terminator, and the bits in the mask
                    // are cleared from the options they inherit. The named and unnamed branches
                    // clear different masks.
                    BlockParseOptions = (TEDBParseOptions)((uint)(ParseOptions | TEDBParseOptions.poRequireLineTerm) & ~2162688u);
                    // A named block's body ends only at END, FINALLY, EXCEPTION or RETURN.
                    while (!CheckSymbol("END") && !CheckSymbol("FINALLY") && !CheckSymbol("EXCEPTION") && !CheckSymbol("RETURN"))
                    {
                        // A labelled BEGIN becomes a nested named block that keeps the label as
                        // its Name. Any other statement, labelled or not, goes to ParseControl.
                        StatementLabel = ParseLabel();
                        if (CheckSymbol("BEGIN"))
                            SubToken.AddArgument(ParseBlock(BlockParseOptions | TEDBParseOptions.poRequireNamedBlock, StatementLabel));
                        else
                            SubToken.AddArgument(ParseControl(BlockParseOptions, StatementLabel));
                    }
                }
                else
                {
                    BlockParseOptions = (TEDBParseOptions)((uint)(ParseOptions | TEDBParseOptions.poRequireLineTerm) & ~2424832u);
                    // An unnamed block also stops at ELSEIF, ELSE, WHEN and UNTIL. These let it
                    // serve as the body of IF, CASE or REPEAT and hand the keyword back to the
                    // caller.
                    while (!CheckSymbol("END") && !CheckSymbol("FINALLY") && !CheckSymbol("EXCEPTION") && !CheckSymbol("ELSEIF") && !CheckSymbol("ELSE") && !CheckSymbol("WHEN") && !CheckSymbol("UNTIL") && !CheckSymbol("RETURN"))
                    {
                        StatementLabel = ParseLabel();
                        if (CheckSymbol("BEGIN"))
                            SubToken.AddArgument(ParseBlock(BlockParseOptions | TEDBParseOptions.poRequireNamedBlock, StatementLabel));
                        else
                            SubToken.AddArgument(ParseControl(BlockParseOptions, StatementLabel));
                    }
                }
                // MarkControlLine is called at the point where the body has ended, before the
                // optional RETURN, FINALLY or EXCEPTION parts are checked.
                MarkControlLine();
                if (CheckSymbol("RETURN"))
                {
                    // The test uses the caller's ParseOptions, not BlockParseOptions. RETURN is
                    // accepted wherever the caller set poRequireReturn.
                    if ((ParseOptions & TEDBParseOptions.poRequireReturn) == 0)
                        InvalidExpr("RETURN statement not allowed");
                    NextToken();
                    ReturnToken = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toRETURN);
                    BlockToken.AddArgument(ReturnToken);
                    // The returned expression is parsed by ParseOr with the caller's options and
                    // must end with the line terminator.
                    ReturnToken.AddArgument(ParseOr(ParseOptions));
                    ErrorIfNotSkipToken(LineTerm());
                }
                else
                    BlockToken.AddArgument(null);
                // At most one of FINALLY and EXCEPTION is parsed, and both share argument 3. The
                // clause's TokenID tells which one it is.
                if (CheckSymbol("FINALLY"))
                {
                    NextToken();
                    FinallyExceptionToken = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
                    // TokenID 0 marks a FINALLY section. Its statements are parsed with the same
                    // options as the block body.
                    FinallyExceptionToken.TokenID = 0;
                    BlockToken.AddArgument(FinallyExceptionToken);
                    while (!CheckSymbol("END") && !CheckSymbol("FINALLY") && !CheckSymbol("EXCEPTION") && !CheckSymbol("ELSEIF") && !CheckSymbol("ELSE") && !CheckSymbol("WHEN") && !CheckSymbol("UNTIL") && !CheckSymbol("RETURN"))
                    {
                        StatementLabel = ParseLabel();
                        if (CheckSymbol("BEGIN"))
                            FinallyExceptionToken.AddArgument(ParseBlock(BlockParseOptions | TEDBParseOptions.poRequireNamedBlock, StatementLabel));
                        else
                            FinallyExceptionToken.AddArgument(ParseControl(BlockParseOptions, StatementLabel));
                    }
                }
                else if (CheckSymbol("EXCEPTION"))
                {
                    NextToken();
                    FinallyExceptionToken = GetNewExprToken(TEDBTokenType.ttBLOCKCLAUSE, TEDBTokenOperator.toNONE);
                    // TokenID 1 marks an EXCEPTION section.
                    FinallyExceptionToken.TokenID = 1;
                    BlockToken.AddArgument(FinallyExceptionToken);
                    // poAllowExceptionHandling is added only to the options used inside the
                    // EXCEPTION section, including any nested blocks there.
                    BlockParseOptions = BlockParseOptions | TEDBParseOptions.poAllowExceptionHandling;
                    while (!CheckSymbol("END") && !CheckSymbol("EXCEPTION") && !CheckSymbol("ELSEIF") && !CheckSymbol("ELSE") && !CheckSymbol("WHEN") && !CheckSymbol("UNTIL") && !CheckSymbol("RETURN"))
                    {
                        StatementLabel = ParseLabel();
                        if (CheckSymbol("BEGIN"))
                            FinallyExceptionToken.AddArgument(ParseBlock(BlockParseOptions | TEDBParseOptions.poRequireNamedBlock, StatementLabel));
                        else
                            FinallyExceptionToken.AddArgument(ParseControl(BlockParseOptions, StatementLabel));
                    }
                }
                else
                    BlockToken.AddArgument(null);
                // Only a named block consumes END. For an unnamed block the enclosing statement
                // consumes its own closing keywords.
                if (BlockToken.TokenOperator == TEDBTokenOperator.toNAMED)
                {
                    ErrorIfNotSkipSymbol("END");
                    // A nested named block needs the line terminator after END. A top-level
                    // routine without poRequireLineTerm may instead be checked with
                    // poCheckEndRoutine, which reports any text left past END before
                    // FExpr.ExpressionLength.
                    if ((ParseOptions & TEDBParseOptions.poRequireLineTerm) != 0)
                        ErrorIfNotSkipToken(LineTerm());
                    else if (((ParseOptions & TEDBParseOptions.poCheckEndRoutine) != 0) && (FTokenPos <= FExpr.ExpressionLength))
                        ExpectedExpression("end of expression");
                }
                result = BlockToken;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref BlockToken);
                throw;
            }
        }

        /// <summary>
        /// Reads a bare symbol as a ttVARIABLE name token with no arguments, as used where a
        /// variable is being named rather than read.
        /// </summary>
        protected internal TEDBExprToken ParseVariableName()
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            Token = null;
            try
            {
                if (TokenIsSymbol())
                {
                    Token = GetNewExprToken(TEDBTokenType.ttVARIABLE, TEDBTokenOperator.toNONE);
                    Token.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("variable name");
                }
                result = Token;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref Token);
                throw;
            }
        }

        /// <summary>
        /// Reads a variable reference. If '[' follows the name, the token becomes ttARRAYELEMENTREF
        /// and argument 0 is a clause holding the index expression. Otherwise argument 0 is null,
        /// so callers always find one argument at index 0.
        /// </summary>
        protected internal TEDBExprToken ParseVariableRef(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken result;
            TEDBExprToken ArgumentsToken;
            TEDBExprToken Token;
            Token = null;
            try
            {
                if (TokenIsSymbol())
                {
                    Token = GetNewExprToken(TEDBTokenType.ttVARIABLEREF, TEDBTokenOperator.toNONE);
                    Token.Name = TokenAsString;
                    NextToken();
                    if (SkipToken('['))
                    {
                        Token.TokenType = TEDBTokenType.ttARRAYELEMENTREF;
                        ArgumentsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        Token.AddArgument(ArgumentsToken);
                        // The index is parsed by ParsePlusMinus with the bit in the mask removed
                        // from the options, and it must be closed by ']'.
                        ArgumentsToken.AddArgument(ParsePlusMinus((TEDBParseOptions)((uint)ParseOptions & ~2u)));
                        ErrorIfNotSkipToken(']');
                    }
                    else
                        Token.AddArgument(null);
                }
                else
                {
                    ExpectedExpression("variable name");
                }
                // Column options are parsed on the reference whether or not it is an array
                // element.
                ParseColumnOptions(Token, ParseOptions);
                result = Token;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref Token);
                throw;
            }
        }

        /// <summary>
        /// Reads a symbol as a ttSTATEMENT name token, with the same shape as ParseVariableName.
        /// </summary>
        protected internal TEDBExprToken ParseStatementName()
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            Token = null;
            try
            {
                if (TokenIsSymbol())
                {
                    Token = GetNewExprToken(TEDBTokenType.ttSTATEMENT, TEDBTokenOperator.toNONE);
                    Token.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("statement name");
                }
                result = Token;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref Token);
                throw;
            }
        }

        /// <summary>
        /// Reads a symbol as a ttSTATEMENTREF token with no arguments.
        /// </summary>
        protected internal TEDBExprToken ParseStatementRef()
        {
            TEDBExprToken result;
            TEDBExprToken Token;
            Token = null;
            try
            {
                if (TokenIsSymbol())
                {
                    Token = GetNewExprToken(TEDBTokenType.ttSTATEMENTREF, TEDBTokenOperator.toNONE);
                    Token.Name = TokenAsString;
                    NextToken();
                }
                else
                {
                    ExpectedExpression("statement name");
                }
                result = Token;
                return result;
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E is RuntimeWrappedException ? ((RuntimeWrappedException)E).WrappedException : E;
                edbexpr.FreeTokens(ref Token);
                throw;
            }
        }

        /// <summary>
        /// A routine body is always parsed as a named block with an empty label, so it must start
        /// with BEGIN and end with END, and it may hold DECLARE statements.
        /// </summary>
        protected internal TEDBExprToken ParseRoutine(TEDBParseOptions ParseOptions)
        {
            TEDBExprToken result;
            result = ParseBlock(ParseOptions | TEDBParseOptions.poRequireNamedBlock, "");
            return result;
        }

        /// <summary>
        /// Appends five arguments to the caller's Token in fixed order: name, PATH value or null
        /// for IN MEMORY, catalog encryption constant or null, DESCRIPTION or null, and ATTRIBUTES
        /// or null.
        /// </summary>
        protected internal void ParseDatabase(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            TEDBExprToken ConstantToken;

            Token.AddArgument(ParseDatabaseName());
            // The location is mandatory: either PATH with a value, or the two words IN MEMORY,
            // which leave the path slot null.
            if (SkipSymbol("PATH"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
            {
                ErrorIfNotSkipSymbol("IN");
                ErrorIfNotSkipSymbol("MEMORY");
                Token.AddArgument(null);
            }
            // ENCRYPTED CATALOG and UNENCRYPTED CATALOG both become a constant with DataType 4,
            // holding "TRUE" or "FALSE". Omitting both leaves the slot null, which is distinct
            // from "FALSE".
            if (SkipSymbol("ENCRYPTED"))
            {
                ErrorIfNotSkipSymbol("CATALOG");
                ConstantToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                ConstantToken.DataType = 4;
                ConstantToken.TokenConstant = "TRUE";
                Token.AddArgument(ConstantToken);
            }
            else if (SkipSymbol("UNENCRYPTED"))
            {
                ErrorIfNotSkipSymbol("CATALOG");
                ConstantToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                ConstantToken.DataType = 4;
                ConstantToken.TokenConstant = "FALSE";
                Token.AddArgument(ConstantToken);
            }
            else
                Token.AddArgument(null);
            // DESCRIPTION and ATTRIBUTES may only appear in this order. Each is parsed with no
            // parse options.
            if (SkipSymbol("DESCRIPTION"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            if (SkipSymbol("ATTRIBUTES"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
        }

        /// <summary>
        /// Appends four arguments: user name, the required PASSWORD value, DESCRIPTION or null, and
        /// ATTRIBUTES or null.
        /// </summary>
        protected internal void ParseUser(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            Token.AddArgument(ParseUserName());
            ErrorIfNotSkipSymbol("PASSWORD");
            Token.AddArgument(ParseValue((TEDBParseOptions)0));
            if (SkipSymbol("DESCRIPTION"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            if (SkipSymbol("ATTRIBUTES"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
        }

        /// <summary>
        /// Appends three arguments: role name, DESCRIPTION or null, and ATTRIBUTES or null.
        /// </summary>
        protected internal void ParseRole(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            Token.AddArgument(ParseRoleName());
            if (SkipSymbol("DESCRIPTION"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            if (SkipSymbol("ATTRIBUTES"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
        }

        /// <summary>
        /// Appends a job definition to the caller's Token in this order: job name, RUN AS user,
        /// FROM and TO values, schedule clause, five schedule slots, BETWEEN and AND values,
        /// CATEGORY, DESCRIPTION, VERSION and ATTRIBUTES. The routine body itself hangs off the job
        /// name token.
        /// </summary>
        protected internal void ParseJob(TEDBExprToken Token, TEDBParseOptions ParseOptions)
        {
            TEDBExprToken JobNameToken;
            TEDBExprToken ScheduleToken;
            TEDBExprToken MonthsToken;
            // The name token is kept in a local because it later receives the parameter clause,
            // four null slots and the routine body.
            JobNameToken = ParseJobName();
            Token.AddArgument(JobNameToken);
            ErrorIfNotSkipSymbol("RUN");
            ErrorIfNotSkipSymbol("AS");
            Token.AddArgument(ParseUserName());
            ErrorIfNotSkipSymbol("FROM");
            Token.AddArgument(ParseValue((TEDBParseOptions)0));
            ErrorIfNotSkipSymbol("TO");
            Token.AddArgument(ParseValue((TEDBParseOptions)0));
            // The schedule kind is stored only in this clause's TokenID. The five arguments that
            // follow are always present as interval, day list, day of month, week-of-month
            // constant and month list, with null where a schedule kind does not use a slot.
            ScheduleToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            Token.AddArgument(ScheduleToken);
            // ONCE uses none of the five slots.
            if (SkipSymbol("ONCE"))
            {
                ScheduleToken.TokenID = 0;
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
            }
            else if (SkipSymbol("HOURLY"))
            {
                // HOURLY and DAILY share the same layout and differ only in TokenID. The day list
                // after ON is optional, and a null day slot means no days were named.
                ScheduleToken.TokenID = 6;
                Token.AddArgument(null);
                if (SkipSymbol("ON"))
                    Token.AddArgument(ParseDays());
                else
                    Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
            }
            else if (SkipSymbol("DAILY"))
            {
                ScheduleToken.TokenID = 1;
                Token.AddArgument(null);
                if (SkipSymbol("ON"))
                    Token.AddArgument(ParseDays());
                else
                    Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
            }
            else if (SkipSymbol("WEEKLY"))
            {
                // WEEKLY requires ON and a day list.
                ScheduleToken.TokenID = 2;
                Token.AddArgument(null);
                ErrorIfNotSkipSymbol("ON");
                Token.AddArgument(ParseDays());
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
            }
            else if (SkipSymbol("MONTHLY"))
            {
                // MONTHLY leaves the interval and day-list slots null. It then fills either the
                // day-of-month slot or the week-of-month slot, and always fills the month list.
                ScheduleToken.TokenID = 3;
                Token.AddArgument(null);
                Token.AddArgument(null);
                ErrorIfNotSkipSymbol("ON");
                // With DAY, the day number is parsed as a value into slot 2 and slot 3 stays null.
                if (SkipSymbol("DAY"))
                {
                    Token.AddArgument(ParseValue((TEDBParseOptions)0));
                    Token.AddArgument(null);
                }
                else
                {
                    Token.AddArgument(null);
                    // Without DAY, slot 3 is a constant with DataType 6 holding the week number:
                    // FIRST gives "1", SECOND "2", THIRD "3", FOURTH "4" and LAST "5". Its single
                    // argument is the day from ParseDay, so "LAST" followed by the fifth day name
                    // gives constant "5" with an argument holding "5".
                    MonthsToken = GetNewExprToken(TEDBTokenType.ttCONST, TEDBTokenOperator.toNONE);
                    MonthsToken.DataType = 6;
                    Token.AddArgument(MonthsToken);
                    if (SkipSymbol("FIRST"))
                        MonthsToken.TokenConstant = edbstring.IntToString(1);
                    else if (SkipSymbol("SECOND"))
                        MonthsToken.TokenConstant = edbstring.IntToString(2);
                    else if (SkipSymbol("THIRD"))
                        MonthsToken.TokenConstant = edbstring.IntToString(3);
                    else if (SkipSymbol("FOURTH"))
                        MonthsToken.TokenConstant = edbstring.IntToString(4);
                    else if (SkipSymbol("LAST"))
                        MonthsToken.TokenConstant = edbstring.IntToString(5);
                    MonthsToken.AddArgument(ParseDay());
                }
                // Every MONTHLY form ends with OF and a month list.
                ErrorIfNotSkipSymbol("OF");
                Token.AddArgument(ParseMonths());
            }
            else if (SkipSymbol("EVERY"))
            {
                // For EVERY, the count is parsed into the interval slot before the unit keyword is
                // read. The unit then picks the TokenID and the layout of the remaining four
                // slots.
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
                if (SkipSymbol("MINUTES"))
                {
                    // MINUTES and HOURS take an optional ON day list. DAYS takes none, and WEEKS
                    // requires one.
                    ScheduleToken.TokenID = 8;
                    if (SkipSymbol("ON"))
                        Token.AddArgument(ParseDays());
                    else
                        Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                }
                else if (SkipSymbol("HOURS"))
                {
                    ScheduleToken.TokenID = 7;
                    if (SkipSymbol("ON"))
                        Token.AddArgument(ParseDays());
                    else
                        Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                }
                else if (SkipSymbol("DAYS"))
                {
                    ScheduleToken.TokenID = 4;
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                }
                else if (SkipSymbol("WEEKS"))
                {
                    ScheduleToken.TokenID = 5;
                    ErrorIfNotSkipSymbol("ON");
                    Token.AddArgument(ParseDays());
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                    Token.AddArgument(null);
                }
                else
                    ExpectedExpression("DAYS, WEEKS");
            }
            else if (SkipSymbol("AT"))
            {
                // AT SERVER START uses none of the five slots.
                ScheduleToken.TokenID = 9;
                ErrorIfNotSkipSymbol("SERVER");
                ErrorIfNotSkipSymbol("START");
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
                Token.AddArgument(null);
            }
            else
                ExpectedExpression("ONCE, HOURLY, DAILY, WEEKLY, MONTHLY, EVERY, AT SERVER START");
            // BETWEEN and AND are required for every schedule kind.
            ErrorIfNotSkipSymbol("BETWEEN");
            Token.AddArgument(ParseValue((TEDBParseOptions)0));
            ErrorIfNotSkipSymbol("AND");
            Token.AddArgument(ParseValue((TEDBParseOptions)0));
            if (SkipSymbol("CATEGORY"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            // Jobs never take parameters: with poNoParameters, ParseParams returns an empty clause
            // without looking for '('. The four nulls after it keep the name token's arguments in
            // their fixed positions.
            JobNameToken.AddArgument(ParseParams(TEDBParseOptions.poNoParameters));
            JobNameToken.AddArgument(null);
            JobNameToken.AddArgument(null);
            JobNameToken.AddArgument(null);
            JobNameToken.AddArgument(null);
            // MarkLiteral is called just before the routine is parsed and LiteralString is read
            // right after. The stored text therefore reflects what LiteralString holds once the
            // body is parsed.
            MarkLiteral();
            // The body is parsed with poAllowDatabaseUse added to the caller's options.
            JobNameToken.AddArgument(ParseRoutine(ParseOptions | TEDBParseOptions.poAllowDatabaseUse));
            // The constant is built as JOB, the name in double quotes, a CR LF pair and the
            // literal text. A job named Nightly gives "JOB \"Nightly\"\r\n" followed by that text.
            Token.TokenConstant = "JOB \"" + JobNameToken.Name + "\"" + "\r\n" + LiteralString;
            // DESCRIPTION, VERSION and ATTRIBUTES come after the routine body, only in this order.
            // Each absent one adds a null.
            if (SkipSymbol("DESCRIPTION"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            if (SkipSymbol("VERSION"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
            if (SkipSymbol("ATTRIBUTES"))
                Token.AddArgument(ParseValue((TEDBParseOptions)0));
            else
                Token.AddArgument(null);
        }
    }
}
