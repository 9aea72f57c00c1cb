/*
 * Turns procedural statements into expression-token trees: CASE, LOOP, REPEAT, WHILE, ITERATE,
 * LEAVE, RETRY, CALL, database selection, transactions, dynamic statement preparation and
 * execution, and cursor OPEN, CLOSE, FETCH, INSERT, UPDATE, DELETE and REFRESH. Every ParseX
 * method creates a ttCONTROL token for its operator and calls NextToken to step past the token it
 * was entered on. It then consumes the remaining syntax through the scanner helpers and
 * sub-parsers such as ParseOr, ParseBlock and ParseCursorRef. Children are attached with
 * AddArgument in a fixed positional order, with null or an empty clause filling optional slots so
 * argument indexes stay stable. Most methods free the partly built tree and rethrow on any
 * exception.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
  public partial class TEDBExprParser {
    /// <summary>
    /// Scanner state is read through these getters. The first five return the current token
    /// character and the position and line fields as they stand. The three string properties call
    /// their Get methods again on every read, so repeated reads redo that work.
    /// </summary>
    protected internal char Token { get { char result = FToken;  return result; } }
    protected internal int Pos { get { int result = FPos;  return result; } }
    protected internal int ControlLine { get { int result = FControlLine;  return result; } }
    protected internal int TokenPos { get { int result = FTokenPos;  return result; } }
    protected internal int TokenLine { get { int result = FTokenLine;  return result; } }
    protected internal string TokenAsLiteral { get { string result = GetTokenAsLiteral();  return result; } }
    protected internal string TokenAsString { get { string result = GetTokenAsString();  return result; } }
    protected internal string LiteralString { get { string result = GetLiteralString();  return result; } }

    /// <summary>
    /// Error reporting goes through FExpr, passing the message, line and column unchanged.
    /// </summary>
    protected internal void ExpressionError([System.Runtime.InteropServices.In] string Msg, int Line, int Col) {
      FExpr.ExpressionError(Msg, Line, Col);
    }

    /// <summary>
    /// Builds a CASE node with two clause arguments: [0] the conditions and [1] the blocks they
    /// select. The lists are kept parallel, so condition i pairs with block i.
    /// </summary>
    internal TEDBExprToken ParseCASE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken CaseExpr = default(TEDBExprToken);
      TEDBExprToken CmpToken = default(TEDBExprToken);
      string TargetLabel = "";
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCASE);
      try {
        NextToken();
        // Both clauses are created before any WHEN is read, so every later branch adds exactly one
        // entry to each list and their indexes stay aligned.
        result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASEOPTION));
        result.AddArgument(GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toCASERESULT));
        // A token other than WHEN here means a simple CASE with an operand, as in CASE x WHEN 1;
        // when WHEN follows directly it is a searched CASE and CmpToken stays null.
        if (!CheckSymbol("WHEN")) {
          CmpToken = ParseOr(ParseOptions);
        }
        else {
          CmpToken = null;
        }
        // Both forms must reach WHEN at this point, so a CASE with no WHEN branch is rejected.
        ErrorIfNotSkipSymbol("WHEN");
        // CmpToken is never attached to the result, only passed to CopyTokens, so this finally
        // frees it on success and on failure alike.
        try {
          do {
            if (CmpToken != null) {
              result.ArgumentTokens[0].AddArgument(GetNewExprToken(TEDBTokenType.ttBINARY, TEDBTokenOperator.toEQ));
              // The toEQ token just added is the last argument of clause 0, so it is fetched back
              // at index NumArguments - 1; when two WHENs were already parsed, that is index 2.
              CaseExpr = result.ArgumentTokens[0].ArgumentTokens[result.ArgumentTokens[0].NumArguments - 1];
              // The left side comes from CopyTokens rather than CmpToken itself, because CmpToken
              // serves every WHEN branch and is freed in the finally below.
              CaseExpr.LeftToken = Units.edbexpr.CopyTokens(CmpToken);
              CaseExpr.RightToken = ParseOr(ParseOptions);
            }
            else {
              // In the searched form, the WHEN expression is stored as the condition unchanged.
              result.ArgumentTokens[0].AddArgument(ParseOr(ParseOptions));
            }
            ErrorIfNotSkipSymbol("THEN");
            TargetLabel = ParseLabel();
            result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions, TargetLabel));
          } while (SkipSymbol("WHEN"));
          // ELSE adds a null condition so both lists keep the same length. For CASE x WHEN 1 THEN
          // b1 WHEN 2 THEN b2 ELSE b3 END CASE, clause 0 holds [x=1, x=2, null] and clause 1 holds
          // [b1, b2, b3].
          if (SkipSymbol("ELSE")) {
            result.ArgumentTokens[0].AddArgument(null);
            TargetLabel = ParseLabel();
            result.ArgumentTokens[1].AddArgument(ParseBlock(ParseOptions, TargetLabel));
          }
          // The statement must close with END followed by CASE, each checked as a separate symbol.
          ErrorIfNotSkipSymbol("END");
          ErrorIfNotSkipSymbol("CASE");
        }
        finally {
          Units.edbexpr.FreeTokens(ref CmpToken);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        // Objects that do not derive from Exception reach .NET code wrapped in
        // RuntimeWrappedException. This line takes the inner object in that case and the exception
        // itself otherwise, so aps receives what was actually thrown.
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        // The partly built tree is freed before rethrowing, and a bare throw keeps the original
        // stack trace, so the caller gets either a finished node or the exception.
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds a LOOP node whose one argument is the body. Its Name is set to LabelName, and any
    /// trailing name after END LOOP is checked against it.
    /// </summary>
    internal TEDBExprToken ParseLOOP(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      string TargetLabel = "";
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toLOOP);
      try {
        NextToken();
        result.Name = LabelName;
        TargetLabel = ParseLabel();
        result.AddArgument(ParseBlock(ParseOptions, TargetLabel));
        ErrorIfNotSkipSymbol("END");
        ErrorIfNotSkipSymbol("LOOP");
        // Unless the statement ends right after END LOOP, the next symbol must equal result.Name;
        // for a loop entered with LabelName "outer", END LOOP outer is accepted.
        if (!CheckToken(LineTerm())) {
          ErrorIfNotSkipSymbol(result.Name);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds a REPEAT node with two arguments in fixed order: [0] the body and [1] the UNTIL
    /// condition. The condition is written before END REPEAT and parsed with ParseOr.
    /// </summary>
    internal TEDBExprToken ParseREPEAT(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      string TargetLabel = "";
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toREPEAT);
      try {
        NextToken();
        result.Name = LabelName;
        TargetLabel = ParseLabel();
        result.AddArgument(ParseBlock(ParseOptions, TargetLabel));
        ErrorIfNotSkipSymbol("UNTIL");
        result.AddArgument(ParseOr(ParseOptions));
        ErrorIfNotSkipSymbol("END");
        ErrorIfNotSkipSymbol("REPEAT");
        // The trailing name follows the same rule as for LOOP: anything other than the line
        // terminator must be the symbol held in result.Name.
        if (!CheckToken(LineTerm())) {
          ErrorIfNotSkipSymbol(result.Name);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds a WHILE node with [0] the condition, parsed before DO, and [1] the body. The
    /// condition comes first here, the reverse of REPEAT's order.
    /// </summary>
    internal TEDBExprToken ParseWHILE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      string TargetLabel = "";
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toWHILE);
      try {
        NextToken();
        result.Name = LabelName;
        result.AddArgument(ParseOr(ParseOptions));
        ErrorIfNotSkipSymbol("DO");
        // The label is read after DO and handed to ParseBlock, in the same way as for the other
        // loops.
        TargetLabel = ParseLabel();
        result.AddArgument(ParseBlock(ParseOptions, TargetLabel));
        ErrorIfNotSkipSymbol("END");
        ErrorIfNotSkipSymbol("WHILE");
        if (!CheckToken(LineTerm())) {
          ErrorIfNotSkipSymbol(result.Name);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds an ITERATE node with no arguments. An optional symbol after the keyword is taken as
    /// the target name and stored in Name; otherwise Name is not set here.
    /// </summary>
    internal TEDBExprToken ParseITERATE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      bool Seen = false;
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toITERATE);
      try {
        NextToken();
        // Only a symbol is taken as a name; any other token is left unconsumed for the caller.
        Seen = TokenIsSymbol();
        if (Seen) {
          result.Name = TokenAsString;
          NextToken();
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// LEAVE is parsed exactly like ITERATE and differs only in its operator, toLEAVE.
    /// </summary>
    internal TEDBExprToken ParseLEAVE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      bool Seen = false;
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toLEAVE);
      try {
        NextToken();
        Seen = TokenIsSymbol();
        if (Seen) {
          result.Name = TokenAsString;
          NextToken();
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// RETRY is accepted only when poAllowRetry is set in the options. The check runs before any
    /// token is allocated, and the node carries no arguments.
    /// </summary>
    internal TEDBExprToken ParseRETRY(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      if ((ParseOptions & TEDBParseOptions.poAllowRetry) == 0) {
        InvalidExpr("exception handling statements and functions not allowed");
      }
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toRETRY);
      NextToken();
      return result;
    }

    /// <summary>
    /// CALL holds a single argument, the result of ParseProcRef.
    /// </summary>
    internal TEDBExprToken ParseCALL(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCALL);
      try {
        NextToken();
        result.AddArgument(ParseProcRef(ParseOptions));
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// USE is refused unless poAllowDatabaseUse is set. Argument 0 is the database name, or null
    /// when the statement ends right after the keyword, so consumers always find exactly one
    /// argument.
    /// </summary>
    internal TEDBExprToken ParseUSEDB(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      if ((ParseOptions & TEDBParseOptions.poAllowDatabaseUse) == 0) {
        InvalidExpr("database operations not allowed");
      }
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUSEDB);
      try {
        NextToken();
        if (!CheckToken(LineTerm())) {
          result.AddArgument(ParseDatabaseName());
        }
        else {
          result.AddArgument(null);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Parses START TRANSACTION [ON TABLES t1, t2, ...] [TIMEOUT n]. The node always gets two
    /// arguments: [0] the table list clause or null, and [1] the timeout or null.
    /// </summary>
    internal TEDBExprToken ParseSTARTTRANS(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken Temp = default(TEDBExprToken);
      TEDBExprToken TableList = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toSTARTTRANS);
      try {
        NextToken();
        ErrorIfNotSkipSymbol("TRANSACTION");
        // The ON TABLES list is optional; when it is absent, a null keeps the timeout at argument
        // 1.
        if (SkipSymbol("ON")) {
          ErrorIfNotSkipSymbol("TABLES");
          TableList = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
          // TableList is attached to result before its entries are parsed, so it is already part
          // of the tree handed to FreeTokens if an entry fails.
          result.AddArgument(TableList);
          do {
            Temp = ParsePlusMinus(ParseOptions);
            TableList.AddArgument(Temp);
            // With poConvertDynamic, a table given as a bare name, which parses as a column or
            // function reference, is rewritten in place into a constant. Its TokenConstant becomes
            // that name, DataType becomes 1, and Name and DatabaseName are emptied; ON TABLES
            // orders yields a constant holding orders.
            if ((ParseOptions & TEDBParseOptions.poConvertDynamic) != 0) {
              if ((Temp.TokenType == TEDBTokenType.ttCOLUMNREF) || (Temp.TokenType == TEDBTokenType.ttFUNCREF)) {
                Temp.TokenType = TEDBTokenType.ttCONST;
                Temp.TokenConstant = Temp.Name;
                Temp.DatabaseName = "";
                Temp.Name = "";
                Temp.DataType = 1;
              }
            }
          } while (SkipToken(','));
        }
        else {
          result.AddArgument(null);
        }
        if (SkipSymbol("TIMEOUT")) {
          // The timeout is parsed by ParseValue with no option flags (0) rather than the caller's
          // options.
          result.AddArgument(ParseValue(0));
        }
        else {
          result.AddArgument(null);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Parses COMMIT [WORK] [NO FLUSH]; WORK is optional and leaves no trace. Argument 0 is an
    /// empty clause token when NO FLUSH was given and null otherwise, so its presence alone carries
    /// the setting.
    /// </summary>
    internal TEDBExprToken ParseCOMMIT(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken Holder = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCOMMIT);
      try {
        NextToken();
        SkipSymbol("WORK");
        if (SkipSymbol("NO")) {
          // NO must be followed by FLUSH.
          ErrorIfNotSkipSymbol("FLUSH");
          Holder = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
          result.AddArgument(Holder);
        }
        else {
          result.AddArgument(null);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// ROLLBACK [WORK] produces a node with no arguments.
    /// </summary>
    internal TEDBExprToken ParseROLLBACK(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toROLLBACK);
      NextToken();
      SkipSymbol("WORK");
      return result;
    }

    /// <summary>
    /// Builds either an EXECUTE IMMEDIATE or an EXECUTE node with two arguments: [0] the statement
    /// and [1] the USING list.
    /// </summary>
    internal TEDBExprToken ParseEXECUTE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken UsingList = default(TEDBExprToken);
      bool Immediate = false;
      // The operator depends on whether IMMEDIATE follows, so the keyword is skipped and IMMEDIATE
      // is tested before the node exists. Nothing has been allocated if this part fails.
      NextToken();
      if (SkipSymbol("IMMEDIATE")) {
        result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toEXECUTEIMMEDIATE);
        Immediate = true;
      }
      else {
        result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toEXECUTE);
        Immediate = false;
      }
      try {
        if (Immediate) {
          // IMMEDIATE takes the statement text as an expression parsed with only
          // poAllowTableQualifier, dropping the caller's options. The plain form takes a statement
          // reference from ParseStatementRef.
          result.AddArgument(ParsePlusMinus(TEDBParseOptions.poAllowTableQualifier));
        }
        else {
          result.AddArgument(ParseStatementRef());
        }
        // The USING clause is always attached as argument 1 and stays empty when USING is absent,
        // so consumers can count its arguments instead of testing for null.
        UsingList = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(UsingList);
        if (SkipSymbol("USING")) {
          // USING values are parsed with the caller's options plus poAllowTableQualifier, one per
          // comma-separated item.
          UsingList.AddArgument(ParseOr(ParseOptions | TEDBParseOptions.poAllowTableQualifier));
          while (SkipToken(',')) {
            UsingList.AddArgument(ParseOr(ParseOptions | TEDBParseOptions.poAllowTableQualifier));
          }
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Parses PREPARE stmt FROM expr into [0] the statement reference and [1] the source
    /// expression. The source is parsed with only poAllowTableQualifier, as for EXECUTE IMMEDIATE's
    /// text.
    /// </summary>
    internal TEDBExprToken ParsePREPARE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toPREPARE);
      try {
        NextToken();
        result.AddArgument(ParseStatementRef());
        ErrorIfNotSkipSymbol("FROM");
        result.AddArgument(ParsePlusMinus(TEDBParseOptions.poAllowTableQualifier));
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// UNPREPARE takes one argument, the statement reference.
    /// </summary>
    internal TEDBExprToken ParseUNPREPARE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUNPREPARE);
      try {
        NextToken();
        result.AddArgument(ParseStatementRef());
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds OPEN with [0] the cursor and [1] the USING parameter list. The list is built the same
    /// way as for EXECUTE and is always present, even when empty.
    /// </summary>
    internal TEDBExprToken ParseOPEN(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken UsingList = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toOPEN);
      try {
        NextToken();
        result.AddArgument(ParseCursorRef());
        UsingList = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(UsingList);
        if (SkipSymbol("USING")) {
          UsingList.AddArgument(ParseOr(ParseOptions | TEDBParseOptions.poAllowTableQualifier));
          while (SkipToken(',')) {
            UsingList.AddArgument(ParseOr(ParseOptions | TEDBParseOptions.poAllowTableQualifier));
          }
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// CLOSE carries only the cursor reference.
    /// </summary>
    internal TEDBExprToken ParseCLOSE(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toCLOSE);
      try {
        NextToken();
        result.AddArgument(ParseCursorRef());
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds FETCH with [0] an orientation clause, [1] the cursor, and [2] either null or an item
    /// list. In the item list, each item pairs a LeftToken column from the optional parenthesised
    /// list with a RightToken INTO target.
    /// </summary>
    internal TEDBExprToken ParseFETCH(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken Item = default(TEDBExprToken);
      TEDBExprToken ItemOptions = default(TEDBExprToken);
      int I = 0;
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toFETCH);
      try {
        NextToken();
        ItemOptions = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(ItemOptions);
        // The orientation keyword is stored as TokenID: NEXT 1, PRIOR 2, FIRST 3, LAST 4, ABSOLUTE
        // 5, RELATIVE 6, and 0 when none is given.
        if (SkipSymbol("NEXT")) {
          ItemOptions.TokenID = 1;
        }
        else if (SkipSymbol("PRIOR")) {
          ItemOptions.TokenID = 2;
        }
        else if (SkipSymbol("FIRST")) {
          ItemOptions.TokenID = 3;
        }
        else if (SkipSymbol("LAST")) {
          ItemOptions.TokenID = 4;
        }
        else if (SkipSymbol("ABSOLUTE")) {
          ItemOptions.TokenID = 5;
          // ABSOLUTE and RELATIVE store the position as the orientation clause's only argument,
          // parsed with no option flags.
          ItemOptions.AddArgument(ParseValue(0));
        }
        else if (SkipSymbol("RELATIVE")) {
          ItemOptions.TokenID = 6;
          ItemOptions.AddArgument(ParseValue(0));
        }
        else {
          ItemOptions.TokenID = 0;
        }
        // FROM is required whether or not an orientation was given; FETCH FROM c leaves TokenID at
        // 0.
        ErrorIfNotSkipSymbol("FROM");
        result.AddArgument(ParseCursorRef());
        // The item list exists only when a column list or INTO follows; otherwise argument 2 is
        // null.
        if (CheckToken('(') || CheckSymbol("INTO")) {
          // ItemOptions is reused for the item list. The orientation clause stays reachable as
          // result.ArgumentTokens[0].
          ItemOptions = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
          result.AddArgument(ItemOptions);
          if (SkipToken('(')) {
            do {
              Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              ItemOptions.AddArgument(Item);
              Item.LeftToken = ParsePlusMinus(ParseOptions);
              // With poConvertDynamic, a column given as a column or function reference is
              // rewritten in place into a constant holding its name, with DataType 1 and Name
              // emptied.
              if ((ParseOptions & TEDBParseOptions.poConvertDynamic) != 0) {
                if ((Item.LeftToken.TokenType == TEDBTokenType.ttCOLUMNREF) || (Item.LeftToken.TokenType == TEDBTokenType.ttFUNCREF)) {
                  {
                    TEDBExprToken ColumnToken = Item.LeftToken;
                    ColumnToken.TokenType = TEDBTokenType.ttCONST;
                    ColumnToken.TokenConstant = ColumnToken.Name;
                    ColumnToken.Name = "";
                    ColumnToken.DataType = 1;
                  }
                }
              }
            } while (SkipToken(','));
            ErrorIfNotSkipToken(')');
          }
          // INTO is required once the list has started, including after a column list.
          ErrorIfNotSkipSymbol("INTO");
          I = 0;
          // INTO targets are paired with items by position, and extra targets create new items
          // that have no LeftToken. For FETCH FROM c (a, b) INTO x, y, z, items 0 and 1 get x and
          // y, and a third item holds only z.
          for (; ; ) {
            if (I >= ItemOptions.NumArguments) {
              Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
              ItemOptions.AddArgument(Item);
            }
            else {
              Item = ItemOptions.ArgumentTokens[I];
            }
            // Targets are parsed with ParseValue and the caller's options, whereas INSERT's values
            // go through ParseOr.
            Item.RightToken = ParseValue(ParseOptions);
            if (!SkipToken(',')) {
              break;
            }
            I++;
          }
        }
        else {
          result.AddArgument(null);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    internal TEDBExprToken ParseREFRESH(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toREFRESH);
      try {
        NextToken();
        result.AddArgument(ParseCursorRef());
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds INSERT INTO cursor [(columns)] VALUES (values) with [0] the cursor and [1] an item
    /// list that is always present. Each item pairs a column in LeftToken with a value in
    /// RightToken.
    /// </summary>
    internal TEDBExprToken ParseINSERTCURSOR(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken Item = default(TEDBExprToken);
      TEDBExprToken ItemOptions = default(TEDBExprToken);
      int I = 0;
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toINSERTCURSOR);
      try {
        NextToken();
        ErrorIfNotSkipSymbol("INTO");
        result.AddArgument(ParseCursorRef());
        ItemOptions = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(ItemOptions);
        // The column list is optional; SkipToken then consumes the '(' that CheckToken only looked
        // at.
        if (CheckToken('(')) {
          SkipToken('(');
          do {
            Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            ItemOptions.AddArgument(Item);
            Item.LeftToken = ParsePlusMinus(ParseOptions);
            // The poConvertDynamic rewrite matches FETCH's: a column or function reference becomes
            // a constant holding its name.
            if ((ParseOptions & TEDBParseOptions.poConvertDynamic) != 0) {
              if ((Item.LeftToken.TokenType == TEDBTokenType.ttCOLUMNREF) || (Item.LeftToken.TokenType == TEDBTokenType.ttFUNCREF)) {
                {
                  TEDBExprToken ColumnToken = Item.LeftToken;
                  ColumnToken.TokenType = TEDBTokenType.ttCONST;
                  ColumnToken.TokenConstant = ColumnToken.Name;
                  ColumnToken.Name = "";
                  ColumnToken.DataType = 1;
                }
              }
            }
          } while (SkipToken(','));
          ErrorIfNotSkipToken(')');
        }
        // VALUES and its opening parenthesis are required even when no column list was given.
        ErrorIfNotSkipSymbol("VALUES");
        ErrorIfNotSkipToken('(');
        I = 0;
        // Values are paired with columns by position, as in FETCH. INSERT INTO c VALUES (1, 2)
        // with no column list creates two items that have only RightToken set.
        for (; ; ) {
          if (I >= ItemOptions.NumArguments) {
            Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
            ItemOptions.AddArgument(Item);
          }
          else {
            Item = ItemOptions.ArgumentTokens[I];
          }
          Item.RightToken = ParseOr(ParseOptions);
          if (!SkipToken(',')) {
            break;
          }
          I++;
        }
        // The value list must close with ')'.
        ErrorIfNotSkipToken(')');
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Builds UPDATE cursor SET col = expr {, col = expr} with [0] the cursor and [1] a list
    /// holding one item per assignment. Each item has the target in LeftToken and the value in
    /// RightToken.
    /// </summary>
    internal TEDBExprToken ParseUPDATECURSOR(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      TEDBExprToken Item = default(TEDBExprToken);
      TEDBExprToken Holder = default(TEDBExprToken);
      TEDBExprToken ItemOptions = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toUPDATECURSOR);
      try {
        NextToken();
        result.AddArgument(ParseCursorRef());
        ItemOptions = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        result.AddArgument(ItemOptions);
        ErrorIfNotSkipSymbol("SET");
        // The first assignment is parsed outside the loop, so SET needs at least one.
        Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
        ItemOptions.AddArgument(Item);
        Item.LeftToken = ParsePlusMinus(ParseOptions);
        // As in FETCH and INSERT, with poConvertDynamic a column or function reference target is
        // rewritten in place into a constant holding its name.
        if ((ParseOptions & TEDBParseOptions.poConvertDynamic) != 0) {
          if ((Item.LeftToken.TokenType == TEDBTokenType.ttCOLUMNREF) || (Item.LeftToken.TokenType == TEDBTokenType.ttFUNCREF)) {
            Holder = Item.LeftToken;
            {
              TEDBExprToken ColumnToken = Holder;
              ColumnToken.TokenType = TEDBTokenType.ttCONST;
              ColumnToken.TokenConstant = ColumnToken.Name;
              ColumnToken.Name = "";
              ColumnToken.DataType = 1;
            }
          }
        }
        // Each target must be followed by '='; its value goes through ParseOr and may be any
        // expression.
        ErrorIfNotSkipToken('=');
        Item.RightToken = ParseOr(ParseOptions);
        // Each further assignment after a comma gets its own item; UPDATE c SET a = 1, b = 2
        // yields two items.
        while (SkipToken(',')) {
          Item = GetNewExprToken(TEDBTokenType.ttCLAUSE, TEDBTokenOperator.toNONE);
          ItemOptions.AddArgument(Item);
          Item.LeftToken = ParsePlusMinus(ParseOptions);
          if ((ParseOptions & TEDBParseOptions.poConvertDynamic) != 0) {
            if ((Item.LeftToken.TokenType == TEDBTokenType.ttCOLUMNREF) || (Item.LeftToken.TokenType == TEDBTokenType.ttFUNCREF)) {
              Holder = Item.LeftToken;
              {
                TEDBExprToken ColumnToken = Holder;
                ColumnToken.TokenType = TEDBTokenType.ttCONST;
                ColumnToken.TokenConstant = ColumnToken.Name;
                ColumnToken.Name = "";
                ColumnToken.DataType = 1;
              }
            }
          }
          ErrorIfNotSkipToken('=');
          Item.RightToken = ParseOr(ParseOptions);
        }
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }

    /// <summary>
    /// Parses DELETE FROM cursor into a node whose only argument is the cursor reference.
    /// </summary>
    internal TEDBExprToken ParseDELETECURSOR(TEDBParseOptions ParseOptions, [DefaultParameterValue(""), In] string LabelName) {
      TEDBExprToken result = default(TEDBExprToken);
      result = GetNewExprToken(TEDBTokenType.ttCONTROL, TEDBTokenOperator.toDELETECURSOR);
      try {
        NextToken();
        ErrorIfNotSkipSymbol("FROM");
        result.AddArgument(ParseCursorRef());
      }
      catch (System.Exception e) {
        object ExceptionObject;
        ExceptionObject = e is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)e).WrappedException : e;
        Borland.Delphi.Units.System.aps = ExceptionObject;
        Units.edbexpr.FreeTokens(ref result);
        throw;
      }
      return result;
    }
  }
}
