/*
 * Builds filter expressions over the rows of a local cursor's table, and keeps the OLD row values
 * of trigger rows for a virtual table manager. A filter expression is parsed with CONTAINS allowed
 * and validated to a boolean. Its column references are bound to the cursor's source columns.
 * During optimization each comparison, IS NULL, LIKE, BETWEEN, IN or CONTAINS token that an index
 * can serve gets an index number and name, and optionally a row count and cost; Optimize then
 * passes the root token's type to the owning filter. TEDBTriggerState must have Initialize called
 * for each trigger row before its OLD values are read. Each call fetches the row, copies only the
 * columns that triggers reference as OLD, and puts the row back.
 */
using Borland.Delphi;
using System.ComponentModel;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
  /// <summary>
  /// How an optimized LIKE is counted and filtered, kept in the token's TokenID: 1 looks the
  /// pattern up directly in the index, any other value walks the index unoptimized.
  /// </summary>
  public enum TEDBLikeIndexOptimization
  {
    /// <summary>
    /// Taken when the pattern has a collation locale, contains '_', or contains '%' that
    /// EndsWithWildCard does not accept as ending the pattern; counting then uses CountUnoptimized.
    /// </summary>
    likUnoptimized = 0,
    /// <summary>
    /// Taken only with collation locale 0, no '_' in the pattern, and either no '%' or a trailing
    /// wildcard, for example 'Smi%'.
    /// </summary>
    likStartingWildcard = 1
  }

  /// <summary>
  /// How an optimized CONTAINS on a text index is counted and filtered, kept in the token's
  /// TokenID: 1 looks the words up directly in the index, any other value walks the index
  /// unoptimized.
  /// </summary>
  public enum TEDBTextIndexOptimization
  {
    /// <summary>
    /// Taken when the search word list has wildcard words, or has ending-wildcard words under a
    /// collation with a nonzero locale.
    /// </summary>
    tiwUnoptimized = 0,
    /// <summary>
    /// Taken when the word list has no wildcard words, and any ending-wildcard words occur only
    /// with collation locale 0; counting then uses CountOptimizedContains with that list.
    /// </summary>
    tiwStartingWildcard = 1
  }

  /// <summary>
  /// Filter expression evaluated against the rows of the table of a cursor. Tokens that can be optimized
  /// by an index get OptimizeName, OptimizeType and OptimizeNumber assigned. If CostOptimization is true,
  /// OptimizeCount and OptimizeCost are also calculated. When no index can be used (OptimizeName = ''),
  /// OptimizeHintName holds the column or expression that an index could be built on, this is usefull
  /// when listing optimization suggestions after execution.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBFilterExpr : TEDBCatalogExpr
  {
    /// <summary>
    /// Owning filter, set once by the constructor; every cursor, evaluator, index and table lookup
    /// in this class goes through it.
    /// </summary>
    internal TEDBExprFilter FFilter;

    /// <summary>
    /// The base receives the catalog reached through the filter's cursor, table manager and
    /// database manager, so OwnerFilter and that whole chain must be non-null before the body runs.
    /// </summary>
    public TEDBFilterExpr(TEDBExprFilter OwnerFilter)
      : base((TEDBConfigObject)OwnerFilter.Cursor.TableManager.DatabaseManager.Catalog)
    {
      FFilter = OwnerFilter;
    }

    /// <summary>
    /// Filter that owns this expression.
    /// </summary>
    [Browsable(false)]
    public TEDBExprFilter Filter
    {
      get
      {
        TEDBExprFilter Result = FFilter;
        return Result;
      }
    }

    // return "filter expression"
    protected internal override string GetTypeName()
    {
      string Result = "filter expression";
      return Result;
    }

    // parse the filter expression (CONTAINS is allowed)
    protected internal override TEDBExprToken Parse()
    {
      // The parser comes from the session manager and is pointed at this expression by Initialize,
      // which must precede ParseExpr.
      TEDBExprParser Parser = FFilter.Cursor.TableManager.DatabaseManager.SessionManager.Parser;
      Parser.Initialize(this);
      TEDBExprToken Result = Parser.ParseExpr(TEDBParseOptions.poAllowContains);
      return Result;
    }

    // validate the filter expression for compatability and bind tokens, outputs boolean result
    protected internal override void Validate()
    {
      TEDBExprValidater Validater = FFilter.Cursor.TableManager.DatabaseManager.SessionManager.Validater;
      Validater.Initialize(this);
      // A filter must produce a boolean result, so validation demands TYPE_BOOL, and
      // TransformBooleans lets the validator convert boolean tokens into that form.
      Validater.RequiredDataType = edbtype.TYPE_BOOL;
      Validater.RequiredSubType = edbtype.SUBTYPE_UNKNOWN;
      Validater.TransformBooleans = true;
      Validater.Validate();
    }

    // mark the expression as needing to be compiled again
    protected internal override void ExpressionChanged()
    {
      Compiled = false;
    }

    // return the default table name to reference column names with
    protected internal override string DefaultTableName(TEDBExprToken Token)
    {
      // Unqualified column names resolve against the name of the cursor's virtual table, the same
      // name GetRowTableName reports.
      string Result = FFilter.Cursor.TableManager.VirtualTable.Name;
      return Result;
    }

    // bind column references to the source columns of the cursor
    protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
    {
      // Only column references are bound here; every other expected token type is left to the base
      // implementation.
      if (Expected != TEDBTokenType.ttCOLUMNREF)
        base.BindReference(Token, Expected);
      else
      {
        TEDBColumn Column;
        TEDBLocalCursor Cursor = FFilter.Cursor;
        // The name is looked up among the cursor columns, but the token takes its attributes from
        // that column's SourceColumn. Position therefore indexes the underlying table row, not the
        // cursor's column order.
        Column = (Cursor.CursorColumns.FindByName(Token.Name, true) as TEDBCursorColumn).SourceColumn;
        Token.Position = Column.Position;
        Token.DataType = Column.DataType;
        Token.SubType = Column.SubType;
        Token.Length = Column.Length;
        Token.Scale = Column.Scale;
        Token.Collation = Column.Collation;
      }
    }

    // return row size of data row for cost based optimization
    protected internal override int GetRowSize()
    {
      // Row size and row count come from the table manager and feed the cost estimates. The
      // CONTAINSANY cost below also calls GetRowSize directly.
      int Result = FFilter.Cursor.TableManager.RowSize;
      return Result;
    }

    // return row count of data table for cost based optimization
    protected internal override int GetRowCount()
    {
      int Result = FFilter.Cursor.TableManager.RowCount;
      return Result;
    }

    // return table name for logging of optimization
    protected internal override string GetRowTableName()
    {
      string Result = FFilter.Cursor.TableManager.VirtualTable.Name;
      return Result;
    }

    // set optimization for each token if applicable (index optimizable)
    protected internal override void SetOptimization(TEDBExprToken Token)
    {
      // The context returned by NewContext is handed back to RestoreContext in the finally block,
      // so the evaluator's context is restored even when evaluating or counting throws.
      TEDBLocalExprEvaluator Evaluator = FFilter.Evaluator;
      TEDBEvaluatorContext ExprContext = Evaluator.NewContext(FFilter.Cursor.TableManager.Context);
      try
      {
        // No row is bound during optimization, so only column-free tokens and subqueries can be
        // evaluated here.
        Evaluator.Context.CurrentRowValues = null;

        // A token without column references is a constant. It is evaluated once here, so its Value
        // is set before the AND check below reads it.
        if (!edbexpr.ContainsColumns(Token))
        {
          Evaluator.Evaluate(Token);

          // a constant expression that evaluates to FALSE within an AND clears the optimization of the token
          if (Token.UpperToken != null && Token.UpperToken.TokenOperator == TEDBTokenOperator.toAND && !Token.Value.AsBoolean)
          {
            // For "Name = 'X' AND 1 = 2", the constant 1 = 2 evaluates to FALSE. That token
            // becomes a row scan with no index name, hint or number, and with cost optimization it
            // also gets a count and cost of 0.
            Token.OptimizeType = (int)TEDBOptimizeType.otRowScan;
            Token.OptimizeName = "";
            Token.OptimizeHintName = "";
            Token.OptimizeNumber = -1;
            if (CostOptimization)
            {
              Token.OptimizeCount = 0;
              Token.OptimizeCost = 0;
            }
          }
        }
        else
        {
          int I;
          switch (Token.TokenType)
          {
            // binary conditionals
            case TEDBTokenType.ttBINARY:
              switch (Token.TokenOperator)
              {
                case TEDBTokenOperator.toGT:
                case TEDBTokenOperator.toGE:
                case TEDBTokenOperator.toLT:
                case TEDBTokenOperator.toLE:
                case TEDBTokenOperator.toEQ:
                case TEDBTokenOperator.toNE:
                  // A correlated subquery on the right is skipped, because this pass evaluates the
                  // right side only once and with no current row.
                  if ((Token.RightToken.TokenType != TEDBTokenType.ttQUERY) || (Token.RightToken.TokenOperator != TEDBTokenOperator.toCORRELATED))
                  {
                    // The left side must consist only of column references to be matched against
                    // an index. GetIndexNumberForToken returns -1 when no index fits, and then the
                    // left side's built text is stored as the hint.
                    if (edbexpr.ContainsAllColumnReferences(Token.LeftToken))
                    {
                      Token.OptimizeNumber = FFilter.GetIndexNumberForToken(Token.LeftToken);
                      if (Token.OptimizeNumber != -1)
                      {
                        TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                        Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                        // OptimizeName joins the evaluator's current table name and the active
                        // index name, for example "Customer.ByName".
                        Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                        if (CostOptimization)
                        {
                          // The right side is evaluated first so that its Value is available when
                          // CountOptimized counts matching index entries; GetCostForCount then
                          // turns that count into a cost.
                          Evaluator.Evaluate(Token.RightToken);
                          Token.OptimizeCount = IndexNavigator.CountOptimized(Token);
                          Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                        }
                      }
                      else
                        Token.OptimizeHintName = this.Build(Token.LeftToken, false, false, false);
                    }
                  }
                  break;
              }
              break;

            // extended binary conditional tokens
            case TEDBTokenType.ttEXTBINARY:
              switch (Token.TokenOperator)
              {
                case TEDBTokenOperator.toISNULL:
                case TEDBTokenOperator.toISNOTNULL:
                  // IS NULL and IS NOT NULL are matched on their first argument; the second
                  // argument is evaluated only when a count is needed.
                  if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
                  {
                    Token.OptimizeNumber = FFilter.GetIndexNumberForToken(Token.ArgumentTokens[0]);
                    if (Token.OptimizeNumber != -1)
                    {
                      TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                      Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                      Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                      if (CostOptimization)
                      {
                        Evaluator.Evaluate(Token.ArgumentTokens[1]);
                        Token.OptimizeCount = IndexNavigator.CountOptimized(Token);
                        Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                      }
                    }
                    else
                      Token.OptimizeHintName = this.Build(Token.ArgumentTokens[0], false, false, false);
                  }
                  break;

                case TEDBTokenOperator.toLIKE:
                case TEDBTokenOperator.toNOTLIKE:
                  if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
                  {
                    Token.OptimizeNumber = FFilter.GetIndexNumberForToken(Token.ArgumentTokens[0]);
                    if (Token.OptimizeNumber != -1)
                    {
                      TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                      Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                      Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                      if (CostOptimization)
                      {
                        // ClearLocaleFlags strips flags from the collation, and only a result of 0
                        // allows the direct pattern lookup below.
                        int CollationLocaleID = Token.ArgumentTokens[0].Collation;
                        edbenv.ClearLocaleFlags(ref CollationLocaleID);
                        char SubValue;
                        // With three arguments, the first character of the third argument's
                        // constant is passed to EndsWithWildCard; with two arguments '\0' is
                        // passed.
                        if (Token.NumArguments == 3)
                          SubValue = Token.ArgumentTokens[2].TokenConstant[0];
                        else
                          SubValue = '\0';

                        // The pattern must be evaluated before its string is tested; a StringPos
                        // of 0 is taken as the character being absent.
                        Evaluator.Evaluate(Token.ArgumentTokens[1]);
                        if ((CollationLocaleID == 0) && (edbstring.StringPos("_", Token.ArgumentTokens[1].Value.AsString) == 0) &&
                          ((edbstring.StringPos("%", Token.ArgumentTokens[1].Value.AsString) == 0) || (edbstring.EndsWithWildCard(Token.ArgumentTokens[1].Value.AsString, '%', SubValue))))
                        {
                          // For 'Smi%' under collation 0 there is no '_' and the pattern ends in
                          // '%', so this branch is taken. 'S_ith' contains '_' and goes to the
                          // unoptimized branch. TokenID records the choice so that filtering later
                          // follows the same route as the count.
                          Token.TokenID = (int)TEDBLikeIndexOptimization.likStartingWildcard;
                          // PartialLength is reset to 0 in both branches before counting.
                          Token.PartialLength = 0;
                          Token.OptimizeCount = IndexNavigator.CountOptimized(Token);
                        }
                        else
                        {
                          Token.TokenID = (int)TEDBLikeIndexOptimization.likUnoptimized;
                          Token.PartialLength = 0;
                          Token.OptimizeCount = IndexNavigator.CountUnoptimized(Token);
                        }
                        Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                      }
                    }
                    else
                      Token.OptimizeHintName = this.Build(Token.ArgumentTokens[0], false, false, false);
                  }
                  break;

                // Both bounds, arguments 1 and 2, are evaluated before CountOptimized reads them.
                case TEDBTokenOperator.toBETWEEN:
                case TEDBTokenOperator.toNOTBETWEEN:
                  if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
                  {
                    Token.OptimizeNumber = FFilter.GetIndexNumberForToken(Token.ArgumentTokens[0]);
                    if (Token.OptimizeNumber != -1)
                    {
                      TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                      Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                      Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                      if (CostOptimization)
                      {
                        Evaluator.Evaluate(Token.ArgumentTokens[1]);
                        Evaluator.Evaluate(Token.ArgumentTokens[2]);
                        Token.OptimizeCount = IndexNavigator.CountOptimized(Token);
                        Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                      }
                    }
                    else
                      Token.OptimizeHintName = this.Build(Token.ArgumentTokens[0], false, false, false);
                  }
                  break;

                case TEDBTokenOperator.toIN:
                case TEDBTokenOperator.toNOTIN:
                  // Only a plain value list, or no list, is index-matched. When the second
                  // argument is a subquery, the else branch still evaluates it once, so its result
                  // is ready when rows are filtered.
                  if ((Token.NumArguments == 1) || ((Token.NumArguments > 1) && (Token.ArgumentTokens[1].TokenType != TEDBTokenType.ttQUERY)))
                  {
                    if (edbexpr.ContainsAllColumnReferences(Token.ArgumentTokens[0]))
                    {
                      Token.OptimizeNumber = FFilter.GetIndexNumberForToken(Token.ArgumentTokens[0]);
                      if (Token.OptimizeNumber != -1)
                      {
                        TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                        Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                        Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                        if (CostOptimization)
                        {
                          // Every list element is evaluated: for IN (1, 2, 3) NumArguments is 4,
                          // and arguments 1 to 3 are evaluated.
                          for (I = 1; I <= Token.NumArguments - 1; I++)
                            Evaluator.Evaluate(Token.ArgumentTokens[I]);
                          // IN counts by direct lookups in the index, while NOT IN walks the index
                          // unoptimized.
                          if (Token.TokenOperator == TEDBTokenOperator.toIN)
                            Token.OptimizeCount = IndexNavigator.CountOptimized(Token);
                          else
                            Token.OptimizeCount = IndexNavigator.CountUnoptimized(Token);
                          Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                        }
                      }
                      else
                        Token.OptimizeHintName = this.Build(Token.ArgumentTokens[0], false, false, false);
                    }
                  }
                  else
                    if (Token.NumArguments > 1)
                      Evaluator.Evaluate(Token.ArgumentTokens[1]);
                  break;

                case TEDBTokenOperator.toCONTAINS:
                case TEDBTokenOperator.toCONTAINSANY:
                case TEDBTokenOperator.toNOTCONTAINS:
                case TEDBTokenOperator.toNOTCONTAINSANY:
                  // CONTAINS looks for a text index on its first argument, with no check that it
                  // is made only of column references.
                  Token.OptimizeNumber = FFilter.GetTextIndexNumberForToken(Token.ArgumentTokens[0]);
                  if (Token.OptimizeNumber != -1)
                  {
                    TEDBFilterIndexNavigator IndexNavigator = FFilter.GetIndexNavigator(Token.OptimizeNumber);
                    Token.OptimizeType = (int)TEDBOptimizeType.otIndexScan;
                    Token.OptimizeName = Evaluator.Context.CurrentTable.Name + '.' + IndexNavigator.IndexManager.ActiveIndex.Name;
                    if (CostOptimization)
                    {
                      Evaluator.Evaluate(Token.ArgumentTokens[1]);
                      int CollationLocaleID = Token.ArgumentTokens[0].Collation;
                      edbenv.ClearLocaleFlags(ref CollationLocaleID);
                      TEDBIndex Index = IndexNavigator.IndexManager.ActiveIndex;
                      // The search string is split into words by the active text index; the list
                      // is freed in the finally block whichever count runs.
                      TEDBWordList SearchList = Index.BuildWordList(Token.ArgumentTokens[1].Value.AsString, true);
                      try
                      {
                        // Example: a search with no wildcard words takes the direct branch under
                        // any collation, but one with an ending wildcard takes it only when the
                        // cleared collation locale is 0.
                        if ((SearchList.ContainsWildcardWords() == false) && ((SearchList.ContainsEndingWildcardWords() == false) || (CollationLocaleID == 0)))
                        {
                          Token.TokenID = (int)TEDBTextIndexOptimization.tiwStartingWildcard;
                          Token.OptimizeCount = IndexNavigator.CountOptimizedContains(Token, SearchList);
                        }
                        else
                        {
                          Token.TokenID = (int)TEDBTextIndexOptimization.tiwUnoptimized;
                          Token.OptimizeCount = IndexNavigator.CountUnoptimized(Token);
                        }
                        Token.OptimizeCost = IndexNavigator.IndexManager.GetCostForCount(Token.OptimizeCount);
                      }
                      finally
                      {
                        // FreeAndNil takes an object reference, so the list goes through a local
                        // object and the cleared result is cast back.
                        object O = SearchList;
                        edbcommon.FreeAndNil(ref O);
                        SearchList = O as TEDBWordList;
                      }
                      // The ANY variants add the row size for every counted row to the cost: a
                      // count of 50 with a row size of 200 adds 10000.
                      if ((Token.TokenOperator == TEDBTokenOperator.toCONTAINSANY) || (Token.TokenOperator == TEDBTokenOperator.toNOTCONTAINSANY))
                        Token.OptimizeCost = Token.OptimizeCost + (Token.OptimizeCount * this.GetRowSize());
                    }
                  }
                  else
                    Token.OptimizeHintName = this.Build(Token.ArgumentTokens[0], false, false, false);
                  break;
              }
              break;

            // function references can contain sub-queries within their parms and needs to be evaluated
            case TEDBTokenType.ttFUNCREF:
              // Function arguments are scanned for subqueries, which are evaluated once here; null
              // argument slots are skipped.
              for (I = 0; I <= Token.NumArguments - 1; I++)
              {
                if ((Token.ArgumentTokens[I] != null) && (Token.ArgumentTokens[I].TokenType == TEDBTokenType.ttQUERY))
                  Evaluator.Evaluate(Token.ArgumentTokens[I]);
              }
              break;

            // unary operator that may contain sub-queries needs to be evaluated
            case TEDBTokenType.ttUNARY:
              // Only a unary operator whose operand is a subquery needs evaluating; other operands
              // are left for row-by-row evaluation.
              if (Token.LeftToken.TokenType == TEDBTokenType.ttQUERY)
                Evaluator.Evaluate(Token.LeftToken);
              break;
          }
        }
      }
      finally
      {
        Evaluator.RestoreContext(ExprContext);
      }
    }

    /// <summary>
    /// Optimize the expression and pass its optimization type on to the filter.
    /// </summary>
    public override void Optimize()
    {
      // After the base pass, the OptimizeType of the root token Tokens is passed to the filter.
      base.Optimize();
      FFilter.SetOptimizeType(Tokens.OptimizeType);
    }

    /// <summary>
    /// Class-reference object for TEDBFilterExpr, whose CreateInstance builds a new filter
    /// expression for the given owner filter.
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    public class FilterExprMeta : TEDBCatalogExpr.ff
    {
      public static TEDBFilterExpr.FilterExprMeta Instance = new TEDBFilterExpr.FilterExprMeta();

      public FilterExprMeta()
      {
        FInstanceTypeHandle = typeof(TEDBFilterExpr).TypeHandle;
        FClassParent = TEDBCatalogExpr.ff.abv;
      }

      public virtual object CreateInstance(TEDBExprFilter OwnerFilter)
      {
        object Result = new TEDBFilterExpr(OwnerFilter);
        return Result;
      }
    }
  }

  /// <summary>
  /// Filter expression that only owns its tokens when CopyTokens is set.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBQueryFilterExpr : TEDBFilterExpr
  {
    /// <summary>
    /// False unless CopyTokens is set, so by default this expression does not own its tokens.
    /// </summary>
    internal bool FCopyTokens;

    public TEDBQueryFilterExpr(TEDBExprFilter OwnerFilter)
       : base(OwnerFilter)
    {
    }

    /// <summary>
    /// The ownership answer reported to the base class is exactly the current CopyTokens value.
    /// </summary>
    protected internal override bool GetOwnsTokens()
    {
      bool Result = FCopyTokens;
      return Result;
    }

    /// <summary>
    /// Set or return CopyTokens.
    /// </summary>
    [Browsable(false)]
    public bool CopyTokens
    {
      get
      {
        bool Result = FCopyTokens;
        return Result;
      }
      set
      {
        FCopyTokens = value;
      }
    }

    [ComVisible(false), CLSCompliant(false)]
    public class QueryFilterExprMeta : TEDBFilterExpr.FilterExprMeta
    {
      /// <summary>
      /// Declared with new so that this class's Instance hides the inherited one, and the parent
      /// link set below points at the base Instance.
      /// </summary>
      public static new TEDBQueryFilterExpr.QueryFilterExprMeta Instance = new TEDBQueryFilterExpr.QueryFilterExprMeta();

      public QueryFilterExprMeta()
      {
        FInstanceTypeHandle = typeof(TEDBQueryFilterExpr).TypeHandle;
        FClassParent = TEDBFilterExpr.FilterExprMeta.Instance;
      }

      /// <summary>
      /// Overrides the base factory so that class-reference creation yields a TEDBQueryFilterExpr.
      /// </summary>
      public override object CreateInstance(TEDBExprFilter OwnerFilter)
      {
        object Result = new TEDBQueryFilterExpr(OwnerFilter);
        return Result;
      }
    }
  }

  /// <summary>
  /// Virtual value for references to row columns.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBRowVariableValue : TEDBReferenceValue
  {
    /// <summary>
    /// Token given to the constructor; it is not reassigned in this class.
    /// </summary>
    internal TEDBExprToken FToken;
    /// <summary>
    /// Row values, set only through RowValues and not by the constructor.
    /// </summary>
    internal TEDBRowValues FRowValues;

    public TEDBRowVariableValue(int CharacterSetToUse, TEDBExprToken Token)
      : base(CharacterSetToUse)
    {
      FToken = Token;
    }

    [Browsable(false)]
    public TEDBRowValues RowValues
    {
      get
      {
        TEDBRowValues Result = FRowValues;
        return Result;
      }
      set
      {
        FRowValues = value;
      }
    }

    protected internal override TEDBValue GetValue()
    {
      TEDBValue Result = null;
      return Result;
    }

    [CLSCompliant(false), ComVisible(false)]
    public class RowVariableValueMeta : TEDBReferenceValue.mz
    {
      public static TEDBRowVariableValue.RowVariableValueMeta Instance = new TEDBRowVariableValue.RowVariableValueMeta();

      public RowVariableValueMeta()
      {
        FInstanceTypeHandle = typeof(TEDBRowVariableValue).TypeHandle;
        FClassParent = TEDBReferenceValue.mz.ajn;
      }

      /// <summary>
      /// Builds a new TEDBRowVariableValue from the given character set and token.
      /// </summary>
      public virtual object xg(int CharacterSetToUse, TEDBExprToken Token)
      {
        object Result = new TEDBRowVariableValue(CharacterSetToUse, Token);
        return Result;
      }
    }
  }

  /// <summary>
  /// Trigger state manages the state of the old row values of a trigger row.
  /// The state is set up in Initialize by copying column values from the trigger row values to the
  /// old row values. Only column values referenced from a trigger in OLD will ever be copied. Only
  /// those column values will ever be set in execution, all others will remain at their default values.
  /// </summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
  public class TEDBTriggerState : System.IDisposable
  {
    /// <summary>
    /// Both row-value sets use the session character set and the virtual table's columns. The old
    /// row is created here and attached at once, while the trigger row values stay without a row
    /// until Initialize.
    /// </summary>
    public TEDBTriggerState(TEDBVirtualTableManager Owner)
    {
      FVirtualTableManager = Owner;
      FTriggerRowValues = new TEDBRowsetRowValues(FVirtualTableManager.DatabaseManager.SessionManager.Settings.CharacterSet, FVirtualTableManager.VirtualTable.Columns, true);
      FOldRow = FVirtualTableManager.CreateNewRow();
      FOldRowValues = new TEDBRowsetRowValues(FVirtualTableManager.DatabaseManager.SessionManager.Settings.CharacterSet, FVirtualTableManager.VirtualTable.Columns, true);
      FOldRowValues.Row = FOldRow;
    }

    /// <summary>
    /// Manager that supplies the rows, the column list and the trigger list.
    /// </summary>
    internal TEDBVirtualTableManager FVirtualTableManager;

    /// <summary>
    /// Row representing OLD values.
    /// </summary>
    [Browsable(false)]
    public TEDBRowsetRow OldRow
    {
      get
      {
        TEDBRowsetRow Result = FOldRow;
        return Result;
      }
    }

    /// <summary>
    /// Created by the constructor and reused for every trigger row; Initialize resets it each time.
    /// </summary>
    internal TEDBRowsetRow FOldRow;

    /// <summary>
    /// Row values of old row.
    /// </summary>
    [Browsable(false)]
    public TEDBRowsetRowValues OldRowValues
    {
      get
      {
        TEDBRowsetRowValues Result = FOldRowValues;
        return Result;
      }
    }

    internal TEDBRowsetRowValues FOldRowValues;

    /// <summary>
    /// Row representing the active trigger row.
    /// </summary>
    [Browsable(false)]
    public TEDBRowsetRow TriggerRow
    {
      get
      {
        TEDBRowsetRow Result = FTriggerRow;
        return Result;
      }
    }

    /// <summary>
    /// Null until the first Initialize; afterwards it refers to the row most recently fetched and
    /// already put back.
    /// </summary>
    internal TEDBRowsetRow FTriggerRow;

    /// <summary>
    /// Row values for active trigger row.
    /// </summary>
    [Browsable(false)]
    public TEDBRowsetRowValues TriggerRowValues
    {
      get
      {
        TEDBRowsetRowValues Result = FTriggerRowValues;
        return Result;
      }
    }

    internal TEDBRowsetRowValues FTriggerRowValues;

    /// <summary>
    /// True once the trigger state has been disposed.
    /// </summary>
    protected internal bool Disposed_;

    /// <summary>
    /// Called to force the trigger state to obtain the proper row and sync the state with the old values.
    /// </summary>
    public void Initialize(int ExistingRowNumber)
    {
      // Initialize fetches the trigger row, resets the OLD state, copies the referenced columns
      // and returns the row, in that order.
      TEDBVirtualTableManager Manager = FVirtualTableManager;
      // The fetched row is always returned by PutRow in the finally block, even if copying throws.
      FTriggerRow = Manager.GetRow(ExistingRowNumber, 0);
      try
      {
        FTriggerRowValues.Row = FTriggerRow;
        // Resetting the old row and clearing its values keeps an earlier trigger row's values from
        // remaining in columns that this row does not copy.
        FOldRow.Initialize();
        ((TEDBRowValues)FOldRowValues).Clear();

        TEDBTrigger Trigger;
        // Every trigger's OLD column references are copied. A column referenced by two triggers is
        // copied twice with the same value.
        for (int Ti = 0; Ti <= Manager.VirtualTable.Triggers.Count - 1; Ti++)
        {
          Trigger = Manager.VirtualTable.Triggers[Ti];
          for (int Ri = 0; Ri <= Trigger.ReferencedOldRowColumns.Count - 1; Ri++)
            trigstatecopy(this, Trigger.ReferencedOldRowColumns[Ri]);
        }
      }
      finally
      {
        Manager.PutRow(FTriggerRow);
      }
    }

    /// <summary>
    /// Frees the old row values, the old row and the trigger row values, but not the trigger row.
    /// Disposed_ makes any later call do nothing.
    /// </summary>
    public virtual void Dispose()
    {
      if (!Disposed_)
      {
        object O = FOldRowValues;
        edbcommon.FreeAndNil(ref O);
        FOldRowValues = O as TEDBRowsetRowValues;
        O = FOldRow;
        edbcommon.FreeAndNil(ref O);
        FOldRow = O as TEDBRowsetRow;
        O = FTriggerRowValues;
        edbcommon.FreeAndNil(ref O);
        FTriggerRowValues = O as TEDBRowsetRowValues;
        Disposed_ = true;
      }
    }

    /// <summary>
    /// Free and the members below delegate object-model services to TObjectHelper.
    /// </summary>
    public void Free() => TObjectHelper.Free(this);
    [return: TAliasType(typeof(Borland.Delphi.g))] public Borland.Delphi.g ClassType() => TObjectHelper.ClassType(this);
    [CLSCompliant(false), ComVisible(false)]
    public class TriggerStateMeta : Borland.Delphi.g
    {
      /// <summary>
      /// Class-reference object for TEDBTriggerState; CreateInstance builds a new trigger state for
      /// the given owner.
      /// </summary>
      public TriggerStateMeta() => FInstanceTypeHandle = typeof(TEDBTriggerState).TypeHandle;
      public static TEDBTriggerState.TriggerStateMeta Instance = new TEDBTriggerState.TriggerStateMeta();
      public virtual Object CreateInstance(TEDBVirtualTableManager Owner) => new TEDBTriggerState(Owner);
    }

    /// <summary>
    /// These static members take the class-reference object as Self and forward it to
    /// TObjectHelper.
    /// </summary>
    [TMethod(4u)]
    public static String ClassName(TriggerStateMeta Self) => TObjectHelper.ClassName(Self);
    [TMethod(4u)] public static bool ClassNameIs(TriggerStateMeta Self, [In()] string Name) => TObjectHelper.ClassNameIs(Self, Name);
    [TMethod(4u)] [return: TAliasType(typeof(Borland.Delphi.g))] public static Borland.Delphi.g ClassParent(TriggerStateMeta Self) => TObjectHelper.ClassParent(Self);
    [TMethod(4u)] public static Type ClassInfo(TriggerStateMeta Self) => TObjectHelper.ClassInfo(Self);
    [TMethod(4u)] public static bool InheritsFrom(TriggerStateMeta Self, Borland.Delphi.g AClass) => TObjectHelper.InheritsFrom(Self, AClass);
    [TMethod(4u)] public static MemberInfo MethodAddress(TriggerStateMeta Self, [In()] string AName) => TObjectHelper.MethodAddress(Self, AName);
    [TMethod(4u)] public static String MethodName(TriggerStateMeta Self, MemberInfo ACode) => TObjectHelper.MethodName(Self, ACode);
    public Object FieldAddress([In] string AName) => TObjectHelper.FieldAddress(this, AName);
    public void Dispatch(ref Object Message) => TObjectHelper.Dispatch(this, ref Message);
    /// <summary>
    /// A computed column has no stored value to copy, so its referenced columns are copied instead,
    /// recursing through computed columns that reference other computed ones. For a computed Total
    /// referencing Qty and Price, the values at Qty's and Price's positions are copied. A stored
    /// column is copied by Position from the trigger row values into the old row values.
    /// </summary>
    static private void trigstatecopy([In] TEDBTriggerState Self, TEDBColumn AColumn)
    {
      if (AColumn.Computed)
      {
        for (int I = 0; I <= AColumn.ReferencedColumns.Count - 1; I++)
          trigstatecopy(Self, AColumn.ReferencedColumns[I]);
      }
      else
        Self.FOldRowValues.Items[AColumn.Position].Assign(Self.FTriggerRowValues.Items[AColumn.Position]);
    }
  }
}
