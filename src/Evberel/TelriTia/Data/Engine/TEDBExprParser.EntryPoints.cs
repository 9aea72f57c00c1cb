/*
 * Turns the current expression text into trees of TEDBExprToken nodes for store definitions,
 * queries, control-flow lines, whole statements and routine headers. Each entry point reads
 * keywords with SkipSymbol or CheckSymbol and attaches child tokens with AddArgument. Initialize
 * must run first: it binds the TEDBCompiledExpr, resets the 1-based position counters and primes
 * the first token, which every parse method then consumes. Most entry points keep a fixed number
 * of argument slots and put null in the slot of each absent optional clause, so later stages can
 * read parts by position. On an exception the partly built tree is passed to
 * Units.edbexpr.FreeTokens and the exception is rethrown.
 */
namespace Evberel.TelriTia.Data.Engine {
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  public partial class TEDBExprParser
  {
    /// <summary>
    /// Appends the store name, then fourteen slots in the same order for LOCAL and REMOTE (path,
    /// address, host, port, service, user, password, real store, signature, encrypted, encryption
    /// password, compression, timeout, ping), then description and attributes, so a completed parse
    /// gives seventeen arguments. LOCAL fills only the path slot; REMOTE leaves the path null and
    /// fills the rest from its clauses. ParseOptions is not read in this method; every value is
    /// parsed with options 0.
    /// </summary>
    protected internal void ParseStore(
        TEDBExprToken Token,
      TEDBParseOptions ParseOptions) 
    {
      // The store name is argument 0 in both the LOCAL and the REMOTE form.
      Token.AddArgument(ParseStoreName());
      ErrorIfNotSkipSymbol(
          @"AS");
      // LOCAL takes only a PATH value; the thirteen nulls that follow hold the remote-only slots,
      // so the positions match the REMOTE branch.
      if (SkipSymbol(@"LOCAL"))
      {
        ErrorIfNotSkipSymbol(
            @"PATH");
        Token.AddArgument(ParseValue(
              0));
        
        //Address
        Token.AddArgument(
          null);
        //Host
        Token.AddArgument(
          null);
        //Port
        Token.AddArgument(
          null);
        //Service
        Token.AddArgument(
          null);
        //Username
        Token.AddArgument(
          null);
        //Password
        Token.AddArgument(
          null);
        //RealStore
        Token.AddArgument(
          null);
        //Signature
        Token.AddArgument(
          null);
        //Encrypted
        Token.AddArgument(
          null);
        //EncryptionPassword
        Token.AddArgument(
          null);
        //Compression
        Token.AddArgument(
          null);
        //TimeoutValue
        Token.AddArgument(
          null);
            //pingTimeoutValue
          Token.AddArgument(
              null);
      }
      else
      {
        if (SkipSymbol(@"REMOTE"))
        {
          //Path
          Token.AddArgument(
            null);
          // ADDRESS and HOST are alternatives: whichever one is given fills its own slot and the
          // other gets null, with address always placed before host.
          if (SkipSymbol(
              @"ADDRESS"))
          {
            Token.AddArgument(ParseValue(
                  0));
            
            //Host
            Token.AddArgument(
              null);
          }
          else
          {
            if (SkipSymbol(
                @"HOST"))
            {
              //Address
              Token.AddArgument(
                null);
              Token.AddArgument(ParseValue(
                    0));
              
            }
            else
            {
              ExpectedExpression(
                  @"ADDRESS, HOST");
            }
          }
          // PORT and SERVICE work the same way: one value plus one null, with port placed before
          // service.
          if (SkipSymbol(
              @"PORT"))
          {
            Token.AddArgument(ParseValue(
                  0));
            
            //Service
            Token.AddArgument(
              null);
          }
          else
          {
            if (SkipSymbol(
                @"SERVICE"))
            {
              //Port
              Token.AddArgument(
                null);
              Token.AddArgument(ParseValue(
                    0));
              
            }
            else
            {
              ExpectedExpression(
                  @"PORT, SERVICE");
            }
          }
          // USER and PASSWORD are both required and must come in this order; the user name goes
          // through ParseUserName rather than ParseValue.
          ErrorIfNotSkipSymbol(
              @"USER");
          Token.AddArgument(ParseUserName());
          ErrorIfNotSkipSymbol(
              @"PASSWORD");
          Token.AddArgument(ParseValue(
                0));
          
          // STORE fills the real-store slot and is required; SIGNATURE is optional, and null
          // stands in for it when absent.
          ErrorIfNotSkipSymbol(
              @"STORE");
          Token.AddArgument(ParseStoreName());
          if (SkipSymbol(
              @"SIGNATURE"))
          {
            Token.AddArgument(ParseValue(
                  0));
            
          }
          else
          {
            Token.AddArgument(
              null);
          }
          // Records whether a password came with ENCRYPTED WITH PASSWORD, so the separate
          // ENCRYPTION PASSWORD clause is read only when it did not. Either way, exactly two slots
          // are filled: plain ENCRYPTED gives a clause marker plus null (or a later ENCRYPTION
          // PASSWORD value), and neither clause gives null, null.
          bool 
          encrypted = false;
          if (SkipSymbol(
              @"ENCRYPTED"))
          {
            // A bare ttCLAUSE token with no arguments serves as the encrypted marker in its slot.
            Token.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE));
            if (SkipSymbol(
                @"WITH"))
            {
              ErrorIfNotSkipSymbol(
                  @"PASSWORD");
              Token.AddArgument(ParseValue(
                    0));
              
              //Encrypted
              encrypted = true;
            }
          }
          else
          {
            Token.AddArgument(
              null);
          }
          if (!encrypted)
          {
            if (SkipSymbol(
                @"ENCRYPTION"))
            {
              ErrorIfNotSkipSymbol(
                  @"PASSWORD");
              Token.AddArgument(ParseValue(
                    0));
              
            }
            else
            {
              Token.AddArgument(
                null);
            }
          }
          if (SkipSymbol(
              @"COMPRESSION"))
          {
            Token.AddArgument(ParseValue(
                  0));
            
          }
          else
          {
            Token.AddArgument(
              null);
          }
          if (SkipSymbol(
              @"TIMEOUT"))
          {
            Token.AddArgument(ParseValue(
                  0));
            
          }
          else
          {
            Token.AddArgument(
              null);
          }
                // PING fills the last of the fourteen slots, which lines up with pingTimeoutValue
                // in the LOCAL branch.
                if (SkipSymbol(
                    @"PING"))
                {
                    Token.AddArgument(ParseValue(
                        0));

                }
                else
                {
                    Token.AddArgument(
                      null);
                }
            }
        else
        {
          ExpectedExpression(
              @"LOCAL, REMOTE");
        }
      }
      // DESCRIPTION and ATTRIBUTES are read after either branch, and each fills its own slot or
      // gets null.
      if (SkipSymbol(
          @"DESCRIPTION"))
      {
        Token.AddArgument(ParseValue(
              0));
        
      }
      else
      {
        Token.AddArgument(
          null);
      }
      if (SkipSymbol(
          @"ATTRIBUTES"))
      {
        Token.AddArgument(ParseValue(
              0));
        
      }
      else
      {
        Token.AddArgument(
          null);
      }
    }
    /// <summary>
    /// Lookup tables hold TEDBTokenOperator values, and the matching tables hold parser delegates;
    /// ParseControl and ParseStatement call into FControlsTable and FStatementsTable by keyword.
    /// </summary>
    internal TEDBTokenOperator[] FFunctionsLookupTable =
        new TEDBTokenOperator[
        125-38+1];
    internal TEDBFunctionParser[] FFunctionsTable =
        new TEDBFunctionParser[
        158-66+1];
    internal TEDBTokenOperator[] FStatementsLookupTable =
        new TEDBTokenOperator[
        101-70+1];
    internal TEDBStatementParser[] FStatementsTable =
        new TEDBStatementParser[
        207-166+1];
    internal TEDBTokenOperator[] FControlsLookupTable =
        new TEDBTokenOperator[
        115-88+1];
    internal TEDBControlParser[] FControlsTable =
        new TEDBControlParser[
        207-174+1];
    /// <summary>
    /// Fills the lookup and dispatch tables once per instance; ParseControl and ParseStatement
    /// index FControlsTable and FStatementsTable, so they rely on this having run.
    /// </summary>
    public TEDBExprParser() 
    {
      BuildFunctionsLookupTable();
      BuildFunctionsTable();
      BuildStatementsLookupTable();
      BuildStatementsTable();
      BuildControlsLookupTable();
      BuildControlsTable();
    }
    /// <summary>
    /// Browsable(false) hides these read-only state properties from design-time property grids.
    /// </summary>
    [Browsable(
        false)]
    public TEDBCompiledExpr Expr
    {
      get
      {
        TEDBCompiledExpr result = FExpr;
        return result;
      }
    }
    [Browsable(
        false)]
    public int Line
    {
      get
      {
        int result = FLine;
        return result;
      }
    }
    [Browsable(
        false)]
    public int Column
    {
      get
      {
        // Column is computed by GetCol on every read, unlike Line, which returns the stored FLine.
        int result = GetCol();
        return result;
      }
    }
    /// <summary>
    /// Must be called before any Parse method. It binds the expression, resets every position and
    /// line counter to 1 (they are 1-based), sets the literal stack index to 0 with a capacity of
    /// 16, and calls NextToken so a current token is ready.
    /// </summary>
    public void Initialize(
        TEDBCompiledExpr ExprToParse) 
    {
      FExpr = ExprToParse;
      FToken = '\0';
      FPos = 1;
      FTokenPos = 1;
      FTokenLinePos = 1;
      FTokenLine = 1;
      FLine = 1;
      FLinePos = 1;
      SetLiteralStackCapacity(
          16);
      FLiteralStackIndex = 0;
      NextToken();
    }
    public TEDBExprToken ParseExpr(
        TEDBParseOptions ParseOptions) 
    {
      // After ParseOr returns, leftover input is rejected. FPos below the expression length means
      // text remains, and FPos past the end is accepted only when the current token is '\0'.
      TEDBExprToken result = ParseOr(ParseOptions);
      try
      {
        if (FPos < FExpr.ExpressionLength ||
            FPos > FExpr.ExpressionLength && 
            !CheckToken(
                '\0'))
        {
          ExpectedExpression(
              @"end of expression");
        }
        return result;
      }
      catch (Exception)
      {
        // Frees the partly built tree before rethrowing, so a failed parse does not hand allocated
        // tokens back to the caller.
        Units.edbexpr.FreeTokens(
            ref result);
        throw;
      }
    }
    /// <summary>
    /// Both SELECT and TABLE build a ttQUERY token whose first twelve arguments sit at fixed
    /// positions: 0 select, 1 select expression, 2 DISTINCT/ALL column list, 3 and 4 null, 5 INTO,
    /// 6 FROM, 7 WHERE, 8 GROUP BY, 9 HAVING, 10 merge (null for TABLE), 11 ORDER BY. RANGE and the
    /// join hints are appended after slot 11 only when present, so their positions vary.
    /// </summary>
    public TEDBExprToken ParseQuery(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken);
      if (SkipSymbol(
          @"SELECT"))
      {
        result = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
        TEDBExprToken 
        selectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(selectToken);
        TEDBExprToken 
        selectExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(selectExprToken);
        try
        {
          TEDBExprToken 
          token;
          TEDBExprToken 
          columnToken;
          // The DISTINCT or ALL clause token becomes the parent of every select column; ALL is the
          // default, and the ALL keyword itself is optional.
          if (SkipSymbol(
              @"DISTINCT"))
          {
            token = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toDISTINCT);
            result.AddArgument(token);
          }
          else
          {
            token = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toALL);
            result.AddArgument(token);
            SkipSymbol(
                @"ALL");
          }
          // The loop repeats while a comma follows; !(!SkipToken(',')) is simply SkipToken(',').
          // The same pattern ends every list loop below.
          do
          {
            columnToken = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMN, TEDBTokenOperator.toNONE);
            token.AddArgument(columnToken);
            ParseSelectColumn(
                columnToken,
              ParseOptions);
            // For a star column, the "*" name of its first argument is also copied into the column
            // token's TokenConstant.
            if (string.CompareOrdinal(columnToken.ArgumentTokens[0].Name, 
                  @"*") == 0)
            {
              columnToken.TokenConstant = columnToken.ArgumentTokens[0].Name;
            }
            
          } while (!(!SkipToken(
                ',')));
          // Slots 3 and 4 stay null in both query forms.
          result.AddArgument(null);
          result.AddArgument(null);
          if (CheckSymbol(
              @"INTO"))
          {
            // INTO is accepted only when the caller passes poAllowInto; its targets are parsed
            // with poAllowParameters regardless of the caller's options.
            if ((ParseOptions & TEDBParseOptions.poAllowInto) == 
                  0)
            {
              InvalidExpr(
                  @"INTO clause not allowed");
            }
            // INTO was only checked, not consumed, so NextToken steps past it once the permission
            // test has passed.
            NextToken();
            TEDBExprToken 
            intoToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            result.AddArgument(intoToken);
            do
            {
              intoToken.AddArgument(ParseValue(TEDBParseOptions.poAllowParameters));
              
            } while (!(!SkipToken(
                  ',')));
          }
          else
          {
            result.AddArgument(null);
          }
          if (CheckSymbol(
              @"FROM"))
          {
            // Tracks the previous comma-separated table so that a CROSSJOIN token can link it to
            // the next one.
            TEDBExprToken 
            prevFromToken = null;
            TEDBExprToken 
            fromToken = null;
            TEDBExprToken 
            fromClauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            result.AddArgument(fromClauseToken);
            // FROM is consumed only after its clause token has been placed in slot 6.
            NextToken();
            do
            {
              TEDBExprToken 
              joinToken;
              TEDBExprToken 
              nextJoinToken;
              TEDBExprToken 
              clauseToken;
              prevFromToken = fromToken;
              fromToken = ParseFrom(ParseOptions);
              fromClauseToken.AddArgument(fromToken);
              // Every table token gets two extra arguments: a clause token and a join-expression
              // clause that collects the joins leading out of that table.
              clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              fromToken.AddArgument(clauseToken);
              TEDBExprToken 
              joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              fromToken.AddArgument(joinExprToken);
              if (prevFromToken != null)
              {
                joinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toCROSSJOIN);
                // The cross join is attached to argument 2 of the previous comma-level table, and
                // its TargetToken points at the new table.
                prevFromToken.ArgumentTokens[2].
                    AddArgument(joinToken);
                joinToken.TargetToken = fromToken;
              }
              // Explicit joins form a chain: each one is added to the current join-expression
              // clause, and joinExprToken then moves to the joined table. So A JOIN B JOIN C links
              // A to B and B to C, while every joined table is also listed in the FROM clause.
              while (true)
              {
                if (SkipSymbol(
                    @"JOIN"))
                {
                  joinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toINNERJOIN);
                  joinExprToken.AddArgument(joinToken);
                  nextJoinToken = ParseFrom(ParseOptions);
                  fromClauseToken.AddArgument(nextJoinToken);
                  clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                  nextJoinToken.AddArgument(clauseToken);
                  joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                  nextJoinToken.AddArgument(joinExprToken);
                  joinToken.TargetToken = nextJoinToken;
                  ErrorIfNotSkipSymbol(
                      @"ON");
                  joinToken.AddArgument(ParseJoin(ParseOptions));
                }
                else
                {
                  if (SkipSymbol(
                      @"INNER"))
                  {
                    ErrorIfNotSkipSymbol(
                        @"JOIN");
                    joinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toINNERJOIN);
                    joinExprToken.AddArgument(joinToken);
                    nextJoinToken = ParseFrom(ParseOptions);
                    fromClauseToken.AddArgument(nextJoinToken);
                    clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    nextJoinToken.AddArgument(clauseToken);
                    joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                    nextJoinToken.AddArgument(joinExprToken);
                    joinToken.TargetToken = nextJoinToken;
                    ErrorIfNotSkipSymbol(
                        @"ON");
                    joinToken.AddArgument(ParseJoin(ParseOptions));
                  }
                  else
                  {
                    if (SkipSymbol(
                        @"LEFT"))
                    {
                      // OUTER is optional after LEFT or RIGHT; JOIN and then ON are required.
                      SkipSymbol(
                          @"OUTER");
                      ErrorIfNotSkipSymbol(
                          @"JOIN");
                      joinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toLEFTOUTERJOIN);
                      joinExprToken.AddArgument(joinToken);
                      nextJoinToken = ParseFrom(ParseOptions);
                      fromClauseToken.AddArgument(nextJoinToken);
                      clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                      nextJoinToken.AddArgument(clauseToken);
                      joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                      nextJoinToken.AddArgument(joinExprToken);
                      joinToken.TargetToken = nextJoinToken;
                      ErrorIfNotSkipSymbol(
                          @"ON");
                      joinToken.AddArgument(ParseJoin(ParseOptions));
                    }
                    else
                    {
                      if (SkipSymbol(
                          @"RIGHT"))
                      {
                        SkipSymbol(
                            @"OUTER");
                        ErrorIfNotSkipSymbol(
                            @"JOIN");
                        joinToken = GetNewExprToken(TEDBTokenType.ttJOIN, TEDBTokenOperator.toRIGHTOUTERJOIN);
                        joinExprToken.AddArgument(joinToken);
                        nextJoinToken = ParseFrom(ParseOptions);
                        fromClauseToken.AddArgument(nextJoinToken);
                        clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        nextJoinToken.AddArgument(clauseToken);
                        joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
                        nextJoinToken.AddArgument(joinExprToken);
                        joinToken.TargetToken = nextJoinToken;
                        ErrorIfNotSkipSymbol(
                            @"ON");
                        joinToken.AddArgument(ParseJoin(ParseOptions));
                      }
                      else
                      {
                        // FULL is rejected outright. Any other symbol is left unconsumed and ends
                        // the join chain for this table.
                        if (CheckSymbol(
                            @"FULL"))
                        {
                          InvalidExpr(
                              @"FULL OUTER JOINs not supported");
                        }
                        else
                        {
                          break;
                        }
                      }
                    }
                  }
                }
              }
            } while (!(!SkipToken(
                  ',')));
            TEDBExprToken 
            whereToken;
            // WHERE, GROUP BY and HAVING fill slots 7, 8 and 9 in that order, each with null when
            // the clause is absent.
            if (SkipSymbol(
                @"WHERE"))
            {
              whereToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              result.AddArgument(whereToken);
              whereToken.AddArgument(ParseWhere(ParseOptions));
            }
            else
            {
              result.AddArgument(null);
            }
            TEDBExprToken 
            groupByToken;
            if (SkipSymbol(
                @"GROUP"))
            {
              ErrorIfNotSkipSymbol(
                  @"BY");
              groupByToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              result.AddArgument(groupByToken);
              do
              {
                groupByToken.AddArgument(ParseGroupByColumn());
              } while (!(!SkipToken(
                    ',')));
            }
            else
            {
              result.AddArgument(null);
            }
            if (SkipSymbol(
                @"HAVING"))
            {
              result.AddArgument(ParseHaving(ParseOptions));
            }
            else
            {
              result.AddArgument(null);
            }
            TEDBExprToken 
            orderByToken;
            TEDBExprToken 
            noJoinOptimizeToken;
            TEDBExprToken 
            joinOptimizeCostsToken;
            TEDBExprToken 
            joinIndexThreshholdToken;
            bool 
            noOrderBy;
            // Remembers whether the caller itself passed poNoOrderBy, because the flag may be
            // added for a moment below.
            if ((ParseOptions & TEDBParseOptions.poNoOrderBy) != 
                  0)
            {
              noOrderBy = true;
            }
            else
            {
              noOrderBy = false;
            }
            // When UNION, INTERSECT or EXCEPT follows, ParseMerge gets poNoOrderBy added.
            // Afterwards the flag is cleared again unless the caller had set it, so this query can
            // still read an ORDER BY that follows the merged part.
            if (CheckSymbol(
                  @"UNION") || 
                CheckSymbol(
                  @"INTERSECT") || 
                CheckSymbol(
                  @"EXCEPT"))
            {
              ParseOptions |= TEDBParseOptions.poNoOrderBy;
            }
            result.AddArgument(ParseMerge(ParseOptions));
            if (!noOrderBy)
            {
              ParseOptions = ParseOptions & ~TEDBParseOptions.poNoOrderBy;
            }
            // ORDER BY is read here only when poNoOrderBy is clear; otherwise slot 11 is null and
            // any ORDER text is left unconsumed.
            if ((ParseOptions & TEDBParseOptions.poNoOrderBy) == 
                  0 && 
                CheckSymbol(
                  @"ORDER"))
            {
              // CheckSymbol does not consume, so NextToken steps past ORDER and, after the check,
              // past BY.
              NextToken();
              ErrorIfNotSymbol(
                  @"BY");
              NextToken();
              orderByToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              result.AddArgument(orderByToken);
              do
              {
                orderByToken.AddArgument(ParseOrderByColumn());
              } while (!(!SkipToken(
                    ',')));
            }
            else
            {
              result.AddArgument(null);
            }
            if (CheckSymbol(
                @"RANGE"))
            {
              // RANGE is refused under poNoRange; otherwise it is parsed with parameters allowed
              // on top of the caller's options.
              if ((ParseOptions & TEDBParseOptions.poNoRange) != 
                    0)
              {
                InvalidExpr(
                    @"RANGE clause not allowed");
              }
              NextToken();
              result.AddArgument(ParseRange(
                    ParseOptions | TEDBParseOptions.poAllowParameters));
              
            }
            // The three hints are optional and are appended only in this fixed order.
            // JOININDEXTHRESHHOLD also carries a value parsed with the caller's options.
            if (SkipSymbol(
                @"NOJOINOPTIMIZE"))
            {
              noJoinOptimizeToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNOJOINOPTIMIZE);
              result.AddArgument(noJoinOptimizeToken);
            }
            if (SkipSymbol(
                @"JOINOPTIMIZECOSTS"))
            {
              joinOptimizeCostsToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toJOINOPTIMIZECOSTS);
              result.AddArgument(joinOptimizeCostsToken);
            }
            if (SkipSymbol(
                @"JOININDEXTHRESHHOLD"))
            {
              joinIndexThreshholdToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toJOININDEXTHRESHHOLD);
              result.AddArgument(joinIndexThreshholdToken);
              joinIndexThreshholdToken.AddArgument(ParseValue(
                    ParseOptions));
              
            }
          }
          else
          {
            // Without FROM, slots 6 to 9 are null, the merge still fills slot 10, and ORDER BY is
            // not parsed, so slot 11 is null.
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            if (CheckSymbol(
                  @"UNION") || 
                CheckSymbol(
                  @"INTERSECT") || 
                CheckSymbol(
                  @"EXCEPT"))
            {
              ParseOptions |= TEDBParseOptions.poNoOrderBy;
            }
            result.AddArgument(ParseMerge(ParseOptions));
            result.AddArgument(null);
          }
          return result;
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        // Builds the same twelve slots as SELECT, with an ALL clause holding a single "*" column
        // reference whose two arguments are null, over one table.
        if (SkipSymbol(
            @"TABLE"))
        {
          result = GetNewExprToken(TEDBTokenType.ttQUERY, TEDBTokenOperator.toNONE);
          try
          {
            TEDBExprToken 
            selectToken;
            TEDBExprToken 
            selectExprToken;
            TEDBExprToken 
            token;
            TEDBExprToken 
            columnToken;
            TEDBExprToken 
            columnRefToken;
            TEDBExprToken 
            fromClauseToken;
            TEDBExprToken 
            fromToken;
            TEDBExprToken 
            clauseToken;
            TEDBExprToken 
            joinExprToken;
            selectToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            result.AddArgument(selectToken);
            selectExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            result.AddArgument(selectExprToken);
            token = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toALL);
            result.AddArgument(token);
            columnToken = GetNewExprToken(TEDBTokenType.ttSELECTCOLUMN, TEDBTokenOperator.toNONE);
            token.AddArgument(columnToken);
            columnRefToken = GetNewExprToken(TEDBTokenType.ttCOLUMNREF, TEDBTokenOperator.toNONE);
            columnToken.AddArgument(columnRefToken);
            columnRefToken.Name = 
                  @"*";
            columnRefToken.AddArgument(null);
            columnRefToken.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            fromClauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            result.AddArgument(fromClauseToken);
            // Only one table is read, with no joins, WHERE or merge clauses, so slots 7 to 11 are
            // null.
            fromToken = ParseFrom(ParseOptions);
            fromClauseToken.AddArgument(fromToken);
            clauseToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            fromToken.AddArgument(clauseToken);
            joinExprToken = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            fromToken.AddArgument(joinExprToken);
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
            result.AddArgument(null);
          }
          catch (Exception)
          {
            Units.edbexpr.FreeTokens(
                ref result);
            throw;
          }
        }
        else
        {
          ExpectedExpression(
              @"SELECT, TABLE");
        }
      }
      return result;
    }
    /// <summary>
    /// MarkControlLine runs before the keyword lookup. The keyword's byte value minus a fixed
    /// offset then selects the delegate in FControlsTable, which receives the options and
    /// LabelName. An unknown keyword produces the expected-keyword message, whose list names RAISE
    /// only when poAllowExceptionHandling is set. Under poRequireLineTerm, the terminator returned
    /// by LineTerm must follow.
    /// </summary>
    public TEDBExprToken ParseControl(
        TEDBParseOptions ParseOptions,
      [InAttribute()]
      [DefaultParameterValue(@"")] string LabelName)
    {
      // Starts as null, so the catch block has a defined value to pass to FreeTokens when the
      // failure comes before any token exists.
      TEDBExprToken result = null;
      TEDBTokenOperator 
      keyword = default(TEDBTokenOperator);
      try
      {
        MarkControlLine();
        keyword = LookupControlKeyword();
        // toNONE is what the lookup yields when the current word is not a control keyword.
        if ((byte)keyword != (byte)TEDBTokenOperator.toNONE)
        {
          result = FControlsTable[(byte)keyword-
                  173]
                (ParseOptions, LabelName);
        }
        else
        {
          if ((ParseOptions & TEDBParseOptions.poAllowExceptionHandling) != 
                0)
          {
            ExpectedExpression(
                @"BEGIN, DECLARE, RAISE, SET, LOG, ABORT, IF, CASE, LOOP, REPEAT, WHILE, ITERATE, LEAVE, USE, START, COMMIT, ROLLBACK, PREPARE, EXECUTE, UNPREPARE, OPEN, CLOSE, FETCH, INSERT, UPDATE, DELETE");
          }
          else
          {
            ExpectedExpression(
                @"BEGIN, DECLARE, SET, LOG, ABORT, IF, CASE, LOOP, REPEAT, WHILE, ITERATE, LEAVE, USE, START, COMMIT, ROLLBACK, PREPARE, EXECUTE, UNPREPARE, OPEN, CLOSE, FETCH, INSERT, UPDATE, DELETE");
          }
        }
        if ((ParseOptions & TEDBParseOptions.poRequireLineTerm) != 
                0)
        {
          ErrorIfNotSkipToken(
              LineTerm());
        }
      }
      catch (Exception)
      {
        Units.edbexpr.FreeTokens(
            ref result);
        throw;
      }
      return result;

    }
    /// <summary>
    /// Dispatches through FStatementsTable in the same way ParseControl does, then handles the
    /// terminator: it is required under poRequireLineTerm and otherwise skipped if present. Any
    /// token starting at or before the end of the text afterwards is reported as an expected end of
    /// expression, so one call accepts one statement.
    /// </summary>
    public TEDBExprToken ParseStatement(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = null;
      TEDBTokenOperator 
      keyword = default(TEDBTokenOperator);
      try
      {
        keyword = LookupStatementKeyword();
        if ((byte)keyword != (byte)TEDBTokenOperator.toNONE)
        {
          result = 
              FStatementsTable[(byte)keyword-
                  207]
                (ParseOptions);
        }
        else
        {
          ExpectedExpression(
              @"SELECT, INSERT, UPDATE, DELETE, CREATE, ALTER, DROP, GRANT, REVOKE, BACKUP, RESTORE, COMPARE, SET BACKUPS, MIGRATE, REPAIR, VERIFY, OPTIMIZE, IMPORT, EXPORT, DISCONNECT, REMOVE, PUBLISH, UNPUBLISH, SAVE, LOAD, SET UPDATES, COPY FILE, RENAME FILE, DELETE FILE");
        }
        if ((ParseOptions & TEDBParseOptions.poRequireLineTerm) != 
              0)
        {
          ErrorIfNotSkipToken(
              LineTerm());
        }
        else
        {
          SkipToken(
              LineTerm());
        }
        // Uses FTokenPos, where ParseExpr uses FPos, to decide whether input remains.
        if (FTokenPos <= FExpr.ExpressionLength)
        {
          ExpectedExpression(
              @"end of expression");
        }
      }
      catch (Exception)
      {
        Units.edbexpr.FreeTokens(
            ref result);
        throw;
      }
      return result;
    }
    /// <summary>
    /// Each routine-header parser adds six arguments in matching slots: 0 parameters, 4 external
    /// module name, 5 routine body, with unused slots null. A function also fills slot 2 from
    /// RETURNS and passes poRequireReturn to ParseRoutine. EXTERNAL NAME replaces the body, so
    /// exactly one of slots 4 and 5 is set.
    /// </summary>
    public TEDBExprToken ParseFunctionRoutine(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken);
      if (SkipSymbol(
          @"FUNCTION"))
      {
        result = ParseFunctionName();
        try
        {
          // Parameters are parsed with poAllowOutParameters alone, not with the caller's options.
          result.AddArgument(ParseParams(
                TEDBParseOptions.poAllowOutParameters));
          
          result.AddArgument(null);
          ErrorIfNotSkipSymbol(
              @"RETURNS");
          result.AddArgument(ParseReturns(
                0));
          
          result.AddArgument(null);
          if (SkipSymbol(
              @"EXTERNAL"))
          {
            ErrorIfNotSkipSymbol(
                @"NAME");
            result.AddArgument(ParseModuleName());
            result.AddArgument(null);
          }
          else
          {
            result.AddArgument(null);
            result.AddArgument(ParseRoutine(ParseOptions | TEDBParseOptions.poRequireReturn));
            
          }
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        ExpectedExpression(
            @"FUNCTION");
      }
      return result;
    }
    /// <summary>
    /// Laid out like a function, but no RETURNS clause is read, slot 2 stays null and ParseRoutine
    /// does not get poRequireReturn.
    /// </summary>
    public TEDBExprToken ParseProcedureRoutine(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken);
      if (SkipSymbol(
          @"PROCEDURE"))
      {
        result = ParseProcedureName();
        try
        {
          result.AddArgument(ParseParams(
                TEDBParseOptions.poAllowOutParameters));
          
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          if (SkipSymbol(
              @"EXTERNAL"))
          {
            ErrorIfNotSkipSymbol(
                @"NAME");
            result.AddArgument(ParseModuleName());
            result.AddArgument(null);
          }
          else
          {
            result.AddArgument(null);
            result.AddArgument(ParseRoutine(ParseOptions));
            
          }
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        ExpectedExpression(
            @"PROCEDURE");
      }
      return result;
    }
    /// <summary>
    /// Has no name parser: it starts from a bare ttSCRIPT token, allows out parameters, has no
    /// EXTERNAL form, and puts its body in slot 5.
    /// </summary>
    public TEDBExprToken ParseScriptRoutine(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken);
      if (SkipSymbol(
          @"SCRIPT"))
      {
        result = GetNewExprToken(TEDBTokenType.ttSCRIPT, TEDBTokenOperator.toNONE);
        try
        {
          result.AddArgument(ParseParams(
                TEDBParseOptions.poAllowOutParameters));
          
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(ParseRoutine(ParseOptions));
          
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        ExpectedExpression(
            @"SCRIPT");
      }
      return result;
    }
    /// <summary>
    /// Reads a job name, then parameters under poNoParameters. There is no EXTERNAL form, and the
    /// body goes in slot 5.
    /// </summary>
    public TEDBExprToken ParseJobRoutine(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken);
      if (SkipSymbol(
          @"JOB"))
      {
        result = ParseJobName();
        try
        {
          result.AddArgument(ParseParams(
                TEDBParseOptions.poNoParameters));
          
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(ParseRoutine(ParseOptions));
          
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        ExpectedExpression(
            @"JOB");
      }
      return result;
    }
    /// <summary>
    /// Laid out like a job, except that slot 1 holds a clause with two ttROWVARIABLE tokens,
    /// TokenID 0 and then 1.
    /// </summary>
    public TEDBExprToken ParseTriggerRoutine(
        TEDBParseOptions ParseOptions) 
    {
      TEDBExprToken result = default(TEDBExprToken), 
          parameters;
      TEDBExprToken 
      rowVarToken;
      if (SkipSymbol(
          @"TRIGGER"))
      {
        result = ParseTriggerName();
        try
        {
          result.AddArgument(ParseParams(
                TEDBParseOptions.poNoParameters));
          
          parameters = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
          result.AddArgument(parameters);
          rowVarToken = GetNewExprToken(TEDBTokenType.ttROWVARIABLE, TEDBTokenOperator.toNONE);
          rowVarToken.TokenID = 0;
          parameters.AddArgument(rowVarToken);
          rowVarToken = GetNewExprToken(TEDBTokenType.ttROWVARIABLE, TEDBTokenOperator.toNONE);
          rowVarToken.TokenID = 1;
          parameters.AddArgument(rowVarToken);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(null);
          result.AddArgument(ParseRoutine(ParseOptions));
          
        }
        catch (Exception)
        {
          Units.edbexpr.FreeTokens(
              ref result);
          throw;
        }
      }
      else
      {
        ExpectedExpression(
            @"TRIGGER");
      }
      return result;
    }

    /// <summary>
    /// Frame of ParseTrigger shared with its nested ParseTriggerType: the trigger token whose
    /// event is being read.
    /// </summary>
    internal class o
    {
      internal TEDBExprToken TriggerToken;
    }
    /// <summary>
    /// Reads the trigger event after BEFORE, AFTER, ERROR or INSTEAD OF into TriggerToken.TokenID.
    /// </summary>
    protected internal void ParseTriggerEvent(
        ref TEDBExprToken TriggerToken)
    {
      // The frame object carries the token into the static ParseTriggerType, which gets the parser
      // as Self. Copying Frame.TriggerToken back afterwards makes the ref argument reflect the
      // frame.
      o Frame = new o();
      Frame.TriggerToken = TriggerToken;
      ParseTriggerType(ref Frame, this);
      TriggerToken = Frame.TriggerToken;
    }
    /// <summary>
    /// Maps the event keyword to a TokenID: INSERT 1, UPDATE 2, DELETE 3, ALL 4, LOAD UPDATE 5.
    /// LOAD must be followed by UPDATE. Any other word reports the expected list and leaves TokenID
    /// as it was.
    /// </summary>
    private static void ParseTriggerType(
        [InAttribute()]
      ref o Frame,
      [InAttribute()]
      TEDBExprParser Self)
    {
      if (Self.SkipSymbol(
          @"ALL"))
      {
        Frame.TriggerToken.TokenID = 4;
      }
      else
      {
        if (Self.SkipSymbol(
            @"INSERT"))
        {
          Frame.TriggerToken.TokenID = 1;
        }
        else
        {
          if (Self.SkipSymbol(
              @"UPDATE"))
          {
            Frame.TriggerToken.TokenID = 2;
          }
          else
          {
            if (Self.SkipSymbol(
                @"DELETE"))
            {
              Frame.TriggerToken.TokenID = 3;
            }
            else
            {
              if (Self.SkipSymbol(
                  @"LOAD"))
              {
                Self.ErrorIfNotSkipSymbol(
                    @"UPDATE");
                Frame.TriggerToken.TokenID = 5;
              }
              else
              {
                Self.ExpectedExpression(
                    @"ALL, INSERT, UPDATE, DELETE, LOAD UPDATE");
              }
            }
          }
        }
      }
    }

  }
}
