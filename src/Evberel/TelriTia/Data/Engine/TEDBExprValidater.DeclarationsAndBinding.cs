/*
 * Validates the declarations, blocks and routines of a parsed token tree, checks select lists and
 * binds references, and passes catalog lookups to the compiled expression set by Initialize.
 * ValidateRoutine checks parameters and the return type, then calls ValidateBlock, which runs
 * ValidateDeclarations before recursing into sections and handlers. ValidateDeclarations assigns
 * types in one pass and runs the duplicate checks in a second pass. Each duplicate check scans a
 * declaration list only up to the token being checked, so of two clashing names the later one is
 * reported. Initialize and Unlock must be called in pairs; Unlock restores the previously active
 * expression.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
public partial class TEDBExprValidater
{
    /// <summary>
    /// Calls ValidateSelectColumn for every entry of the column list held in slot 2 of the query
    /// token in Frame, passing the query token as the parent. The loop bound i is NumArguments - 1,
    /// so an empty column list gives i = -1 and the loop body never runs.
    /// </summary>
    private static void vv([In] TEDBExprValidater Self, [In] ref p Frame)
    {
                  int i;

                  TEDBExprToken vNextToken;
                  int vk = 0;
                  i = Frame.Token.ArgumentTokens[2].NumArguments - 1;
                  vNextToken = Frame.Token.ArgumentTokens[2];
                  if (i >= vk)
                  {
                      do
                      {
                          Self.ValidateSelectColumn(Frame.Token, vNextToken.ArgumentTokens[vk]);
                          vk++;
                      } while (vk <= i);
                  }
    }

    /// <summary>
    /// Scans the select list in slot 2 for aggregate and plain column use, then enforces the clause
    /// rules named in its messages. A column whose expression contains aggregates counts only as
    /// aggregate, even if it also contains column references. TempColumnToken keeps the last
    /// plain-column expression, so errors point at that column. For example, COUNT(*) plus a bare
    /// column sets both flags, which is an error when slot 8 is null. A bare column alone is an
    /// error only when slot 6 is null.
    /// </summary>
    private static void vw([In] TEDBExprValidater Self, [In] ref p Frame)
    {
                  int i;

                  TEDBExprToken vNextToken;
                  int vk = 0;
                  i = Frame.Token.ArgumentTokens[2].NumArguments - 1;
                  vNextToken = Frame.Token.ArgumentTokens[2];
                  // The flags live in Frame rather than in locals, so they are reset here before
                  // each scan.
                  Frame.FoundAggregates = false;
                  Frame.FoundColumns = false;
                  Frame.TempColumnToken = null;
                  vNextToken = Frame.Token.ArgumentTokens[2];
                  if (i >= vk)
                  {
                    do {
                      if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsAggregates(vNextToken.ArgumentTokens[vk].ArgumentTokens[0])) {
                          Frame.FoundAggregates = true;
                      } else {
                          if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsColumns(vNextToken.ArgumentTokens[vk].ArgumentTokens[0])) {
                              Frame.FoundColumns = true;
                              Frame.TempColumnToken = vNextToken.ArgumentTokens[vk].ArgumentTokens[0];
                          }
                      }
                      vk++;
                    } while (vk <= i);
                  }
                  // Slot 6 is the clause the message calls FROM; any plain column reference needs
                  // it.
                  if (Frame.FoundColumns && Frame.Token.ArgumentTokens[6] == null)
                  {
                    Self.InvalidToken(Evberel.TelriTia.Data.Engine.Units.edbexpr.GetColumnToken(Frame.TempColumnToken, null), "FROM clause required for any column references");
                  }
                  // Mixing aggregates with plain columns requires slot 8, the clause the message
                  // calls GROUP BY.
                  if (Frame.FoundAggregates && Frame.FoundColumns && Frame.Token.ArgumentTokens[8] == null)
                  {
                    Self.InvalidToken(Evberel.TelriTia.Data.Engine.Units.edbexpr.GetColumnToken(Frame.TempColumnToken, null), "GROUP BY clause required for any column references");
                  }
                }

    /// <summary>
    /// Reports ParamToken when an earlier entry in the parameter list has the same name under
    /// SameString. With a null list, the list is taken from slot 0 of the enclosing routine. If
    /// there is no enclosing routine, nothing is checked.
    /// </summary>
    internal void CheckForDuplicateParam(TEDBExprToken ParamsToken, TEDBExprToken ParamToken)
    {
      if (ParamsToken == null)
      {
	ParamsToken = Evberel.TelriTia.Data.Engine.Units.edbexpr.GetParentRoutineToken(ParamToken);
	if (ParamsToken != null)
	{
	  ParamsToken = ParamsToken.ArgumentTokens[0];
	}
      }
      if (ParamsToken != null)
      {
	// The loop stops on reaching ParamToken itself, so only earlier parameters are compared. A
	// local variable is not in the list, so it is compared against every parameter.
	for (int i = 0; i <= ParamsToken.NumArguments - 1; i++)
	{
	  if (ParamsToken.ArgumentTokens[i]  !=  ParamToken)
	  {
	    if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(ParamsToken.ArgumentTokens[i].Name, ParamToken.Name))
	    {
	      InvalidToken(ParamToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate variable declaration %s found", new string[] { ParamToken.Name }));
	    }
	  }
	  else
	  {
	    break;
	  }
	}
      }
    }

    /// <summary>
    /// Walks a declaration list and compares CursorToken by name with each cursor declared before
    /// it. The walk ends on reaching CursorToken, so a clash is reported on the second declaration.
    /// Declarations of other kinds are skipped.
    /// </summary>
    internal void CheckForDuplicateCursor(TEDBExprToken DeclarationsToken, TEDBExprToken CursorToken)
    {
      for (int i = 0; i <= DeclarationsToken.NumArguments - 1; i++)
      {
	TEDBExprToken vCompoundToken;
	vCompoundToken = DeclarationsToken.ArgumentTokens[i].ArgumentTokens[0];
	if (vCompoundToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
	{
	  if (vCompoundToken.ArgumentTokens[0]  !=  CursorToken)
	  {
	    if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(CursorToken.Name, vCompoundToken.ArgumentTokens[0].Name))
	    {
	      InvalidToken(CursorToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate cursor declaration %s found", new string[] { CursorToken.Name }));
	    }
	  }
	  else
	  {
	    break;
	  }
	}
      }
    }

    /// <summary>
    /// Allows only one cursor per declaration list to have slot 0 set, the kind the message calls a
    /// result cursor. No name comparison is made: any earlier cursor with slot 0 set makes
    /// CursorToken invalid, provided CursorToken also has slot 0 set.
    /// </summary>
    internal void CheckForDuplicateCursorReturn(TEDBExprToken DeclarationsToken, TEDBExprToken CursorToken)
    {
      for (int i = 0; i <= DeclarationsToken.NumArguments - 1; i++)
      {
    TEDBExprToken vCompoundToken;
    vCompoundToken = DeclarationsToken.ArgumentTokens[i].ArgumentTokens[0];
	if (vCompoundToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
	{
	  if (vCompoundToken.ArgumentTokens[0]  !=  CursorToken)
	  {
	    if (CursorToken.ArgumentTokens[0] != null && vCompoundToken.ArgumentTokens[0].ArgumentTokens[0] != null)
	    {
	      InvalidToken(CursorToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate result cursor declaration %s found", new string[] { CursorToken.Name }));
	    }
	  }
	  else
	  {
	    break;
	  }
	}
      }
    }

    /// <summary>
    /// Checks a statement name against the statement names attached to earlier cursors (slot 1 of
    /// each cursor) and against statement lists. This means cursors and standalone statements share
    /// one namespace.
    /// </summary>
    internal void CheckForDuplicateStatement(TEDBExprToken DeclarationsToken, TEDBExprToken StatementToken)
    {
      for (int i = 0; i <= DeclarationsToken.NumArguments - 1; i++)
      {
    TEDBExprToken vCompoundToken;
    vCompoundToken = DeclarationsToken.ArgumentTokens[i].ArgumentTokens[0];
	if (vCompoundToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR)
	{
	  if (vCompoundToken.ArgumentTokens[0].ArgumentTokens[1] != StatementToken)
	  {
	    if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(StatementToken.Name, vCompoundToken.ArgumentTokens[0].ArgumentTokens[1].Name))
	    {
	      InvalidToken(StatementToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate statement declaration %s found", new string[] { StatementToken.Name }));
	    }
	  }
	  else
	  {
	    // Reaching the cursor that owns StatementToken ends the scan; later declarations are not
	    // compared.
	    break;
	  }
	}
	else if (vCompoundToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttSTATEMENT)
	{
	  for (int k = 0; k <= vCompoundToken.NumArguments - 1; k++)
	  {
	    if (vCompoundToken.ArgumentTokens[k]  !=  StatementToken)
	    {
	      if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(StatementToken.Name, vCompoundToken.ArgumentTokens[k].Name))
	      {
		InvalidToken(StatementToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate statement declaration %s found", new string[] { StatementToken.Name }));
	      }
	    }
	    else
	    {
	      // Reaching StatementToken inside a statement list leaves the whole method, so later
	      // declarations are never examined.
	      return;
	    }
	  }
	}
      }
    }

    /// <summary>
    /// Runs two passes over the declaration list; each entry's kind comes from the token type of
    /// the first name in its name list (slot 0). Pass one validates the types and initial values of
    /// variables and arrays and assigns the declared type to every name. Pass two runs the
    /// duplicate checks, so cursors and statements are checked only there.
    /// </summary>
    internal void ValidateDeclarations(TEDBExprToken Token)
    {
      for (int i = 0; i <= Token.NumArguments - 1; i++)
      {
    TEDBExprToken vDecl;
    vDecl = Token.ArgumentTokens[i];
	switch (vDecl.ArgumentTokens[0].ArgumentTokens[0].TokenType)
	{
	// Array entries use slot 1 for the element type, slot 2 for an optional size, and slot 3 for
	// an optional initial expression.
	case TEDBTokenType.ttARRAY:
	  ValidateDataType(vDecl.ArgumentTokens[1]);
	  if (vDecl.ArgumentTokens[2] != null)
	  {
	    // The size must be a constant of an integer type.
	    CheckTokenType(vDecl.ArgumentTokens[2], new TEDBTokenType[] { TEDBTokenType.ttCONST });
	    CheckIntegerTypes(vDecl.ArgumentTokens[2]);
	  }
	  TEDBExprToken vArrayNextToken;
	  vArrayNextToken = vDecl.ArgumentTokens[3];
	  if (vArrayNextToken != null)
	  {
	    ValidateNextToken(vArrayNextToken);
	  }
	  TEDBExprToken vArrayListToken;
	  vArrayListToken = vDecl.ArgumentTokens[0];
	  for (int k = 0; k <= vArrayListToken.NumArguments - 1; k++)
	  {
	    // Every name in the list receives the same declared type. The initial expression is then
	    // checked against each name, so `x, y INTEGER DEFAULT 1` checks 1 against x and against y.
	    vArrayListToken.ArgumentTokens[k].AssignType(Token.ArgumentTokens[i].ArgumentTokens[1]);
	    if (vArrayNextToken != null)
	    {
	      CheckArgumentTypes(vArrayNextToken, vArrayListToken.ArgumentTokens[k]);
	    }
	  }
	  break;
	case TEDBTokenType.ttVARIABLE:
	  ValidateDataType(vDecl.ArgumentTokens[1]);
	  vArrayNextToken = vDecl.ArgumentTokens[3];
	  if (vArrayNextToken != null)
	  {
	    ValidateNextToken(vArrayNextToken);
	  }
	  vArrayListToken = vDecl.ArgumentTokens[0];
	  for (int k = 0; k <= vArrayListToken.NumArguments - 1; k++)
	  {
	    vArrayListToken.ArgumentTokens[k].AssignType(Token.ArgumentTokens[i].ArgumentTokens[1]);
	    if (vArrayNextToken != null)
	    {
	      CheckArgumentTypes(vArrayNextToken, vArrayListToken.ArgumentTokens[k]);
	    }
	  }
	  break;
	}
      }
      // Second pass: each declared name is checked against earlier declarations in this list and
      // against the enclosing routine's parameters.
      for (int i = 0; i <= Token.NumArguments - 1; i++)
      {
    TEDBExprToken vDecl;
    TEDBExprToken vDeclListToken;
    int DeclListTokenNumArgsIndex;
    TEDBExprToken vStmtListToken;
    int StmtListTokenNumArgsIndex;
    vDecl = Token.ArgumentTokens[i];
	switch (vDecl.ArgumentTokens[0].ArgumentTokens[0].TokenType)
	{
	case TEDBTokenType.ttARRAY:
    vDeclListToken = vDecl.ArgumentTokens[0];
    for (DeclListTokenNumArgsIndex = 0; DeclListTokenNumArgsIndex <= vDeclListToken.NumArguments - 1; DeclListTokenNumArgsIndex++)
    {
      CheckForDuplicateVariable(Token, vDeclListToken.ArgumentTokens[DeclListTokenNumArgsIndex]);
      CheckForDuplicateParam(null, vDeclListToken.ArgumentTokens[DeclListTokenNumArgsIndex]);
    }
	  break;
	case TEDBTokenType.ttCURSOR:
    TEDBExprToken vCursorToken;
    vCursorToken = vDecl.ArgumentTokens[0].ArgumentTokens[0];
	  CheckForDuplicateCursor(Token, vCursorToken);
	  CheckForDuplicateCursorReturn(Token, vCursorToken);
	  CheckForDuplicateStatement(Token, vCursorToken.ArgumentTokens[1]);
	  // A cursor with slot 0 set is registered in slot 3 of the enclosing routine. Slot 3 is
	  // filled with a statement reference to the cursor's statement token (slot 1). If slot 3 is
	  // already filled, the cursor is reported as a duplicate result cursor.
	  if (vCursorToken.ArgumentTokens[0] != null)
	  {
	    TEDBExprToken vRoutineToken;
	    vRoutineToken = Evberel.TelriTia.Data.Engine.Units.edbexpr.GetParentRoutineToken(Token);
	    if (vRoutineToken != null)
	    {
	      if (vRoutineToken.ArgumentTokens[3] != null)
	      {
		InvalidToken(vCursorToken, Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("duplicate result cursor declaration %s found", new string[] { vCursorToken.Name }));
	      }
	      else
	      {
		vRoutineToken.SetArgument(3, new TEDBExprToken());
		TEDBExprToken vResultToken;
		vResultToken = vRoutineToken.ArgumentTokens[3];
		vResultToken.TokenType = TEDBTokenType.ttSTATEMENTREF;
		vResultToken.SourceToken = vCursorToken.ArgumentTokens[1];
	      }
	    }
	  }
	  break;
	case TEDBTokenType.ttSTATEMENT:
    vStmtListToken = vDecl.ArgumentTokens[0];
    for (StmtListTokenNumArgsIndex = 0; StmtListTokenNumArgsIndex <= vStmtListToken.NumArguments - 1; StmtListTokenNumArgsIndex++)
    {
      CheckForDuplicateStatement(Token, vStmtListToken.ArgumentTokens[StmtListTokenNumArgsIndex]);
    }
	  break;
	case TEDBTokenType.ttVARIABLE:
    vDeclListToken = vDecl.ArgumentTokens[0];
    for (DeclListTokenNumArgsIndex = 0; DeclListTokenNumArgsIndex <= vDeclListToken.NumArguments - 1; DeclListTokenNumArgsIndex++)
    {
      CheckForDuplicateVariable(Token, vDeclListToken.ArgumentTokens[DeclListTokenNumArgsIndex]);
      CheckForDuplicateParam(null, vDeclListToken.ArgumentTokens[DeclListTokenNumArgsIndex]);
    }
	  break;
	}
      }
    }

    /// <summary>
    /// Declarations (slot 0) are validated first, so declared names already carry their types
    /// before any section statement is checked. Slot 1 holds the section list, slot 2 an optional
    /// single control token, and slot 3 an optional handler list. Nested blocks in the section and
    /// handler lists recurse; every other entry goes to ValidateControl.
    /// </summary>
    internal void ValidateBlock(TEDBExprToken Token)
    {
      ValidateDeclarations(Token.ArgumentTokens[0]);
      for (int i = 0; i <= Token.ArgumentTokens[1].NumArguments - 1; i++)
      {
    TEDBExprToken vSectionListToken = Token.ArgumentTokens[1];
	if (vSectionListToken.ArgumentTokens[i].TokenType == TEDBTokenType.ttBLOCK)
	{
	  ValidateBlock(vSectionListToken.ArgumentTokens[i]);
	}
	else
	{
	  ValidateControl(vSectionListToken.ArgumentTokens[i]);
	}
      }
      if (Token.ArgumentTokens[2] != null)
      {
	ValidateControl(Token.ArgumentTokens[2]);
      }
      if (Token.ArgumentTokens[3] != null)
      {
	for (int i = 0; i <= Token.ArgumentTokens[3].NumArguments - 1; i++)
	{
	  TEDBExprToken vHandlerListToken;
	  vHandlerListToken = Token.ArgumentTokens[3];
	  if (vHandlerListToken.ArgumentTokens[i].TokenType == TEDBTokenType.ttBLOCK)
	  {
	    ValidateBlock(vHandlerListToken.ArgumentTokens[i]);
	  }
	  else
	  {
	    ValidateControl(vHandlerListToken.ArgumentTokens[i]);
	  }
	}
      }
    }

    /// <summary>
    /// Parameters are validated first, then the optional return declaration in slot 2, whose own
    /// type is assigned from its slot 0. The body in slot 5 is validated only when slot 4 is null.
    /// When there is a return declaration and the body's slot 2 is filled, the first argument of
    /// the body's slot 2 must match the return type.
    /// </summary>
    internal void ValidateRoutine(TEDBExprToken Token)
    {
      ValidateParams(Token.ArgumentTokens[0]);
      if (Token.ArgumentTokens[2] != null)
      {
	TEDBExprToken vReturnDeclToken;
	vReturnDeclToken = Token.ArgumentTokens[2].ArgumentTokens[0];
	ValidateDataType(vReturnDeclToken.ArgumentTokens[0]);
	vReturnDeclToken.AssignType(vReturnDeclToken.ArgumentTokens[0]);
      }
      if (Token.ArgumentTokens[4] == null)
      {
	ValidateBlock(Token.ArgumentTokens[5]);
	if (Token.ArgumentTokens[2] != null)
	{
	  if (Token.ArgumentTokens[5].ArgumentTokens[2] != null)
	  {
	    CheckArgumentTypes(Token.ArgumentTokens[5].ArgumentTokens[2].ArgumentTokens[0], Token.ArgumentTokens[2].ArgumentTokens[0]);
	  }
	}
      }
    }
    /// <summary>
    /// Fixed-size lookup tables created with each instance; any index into them must stay below 93,
    /// 42 and 34 respectively. The constructor calls the three Build methods after setting the null
    /// behaviour.
    /// </summary>
    internal TEDBFunctionValidater[] FFunctionsTable = new TEDBFunctionValidater[93];
    internal TEDBStatementValidater[] FStatementsTable = new TEDBStatementValidater[42];
    internal TEDBControlValidater[] FControlsTable = new TEDBControlValidater[34];

  public TEDBExprValidater([DefaultParameterValue(true)] bool UseStandardNullBehavior)
  {
    FStandardNullBehavior = UseStandardNullBehavior;
    BuildFunctionsTable();
    BuildStatementsTable();
    BuildControlsTable();
  }

  [Browsable(false)]
  public TEDBCompiledExpr Expr
  {
    get
    {
      return FExpr;
    }
  }

  [Browsable(false)]
  public int RequiredDataType
  {
    get
    {
      return FRequiredDataType;
    }
    set
    {
      FRequiredDataType = value;
    }
  }

  [Browsable(false)]
  public int RequiredSubType
  {
    get
    {
      return FRequiredSubType;
    }
    set
    {
      FRequiredSubType = value;
    }
  }

  [Browsable(false)]
  public bool TransformBooleans
  {
    get
    {
      return FTransformBooleans;
    }
    set
    {
      FTransformBooleans = value;
    }
  }

  [Browsable(false)]
  public TEDBTokenOperator ParamOperator
  {
    get
    {
      return FParamOperator;
    }
    set
    {
      FParamOperator = value;
    }
  }

  [Browsable(false)]
  public int ParamNum
  {
    get
    {
      return FParamNum;
    }
  }
    /// <summary>
    /// Makes ExprToValidate the active expression and keeps the previous one in FLastExpr for
    /// Unlock. It also resets ParamOperator, ParamNum and TransformBooleans to their defaults;
    /// RequiredDataType and RequiredSubType are left unchanged.
    /// </summary>
    public void Initialize(TEDBCompiledExpr ExprToValidate)
    {
        // Only one previous expression is remembered. For example, after Initialize(A) and then
        // Initialize(B), a first Unlock restores A, and a second Unlock still leaves A active.
        FLastExpr = FExpr;
        FExpr = ExprToValidate;
        FParamOperator = TEDBTokenOperator.toINPUT;
        FParamNum = 1;
        FTransformBooleans = false;
    }

    /// <summary>
    /// Chooses the unlock path from the root token type: routine-like roots, dynamic statements,
    /// and everything else.
    /// </summary>
    public void Unlock()
    {
        try
        {
            if (FExpr.Tokens != null)
            {
                switch (FExpr.Tokens.TokenType)
                {
                    case TEDBTokenType.ttJOB:
                    case TEDBTokenType.ttSCRIPT:
                    case TEDBTokenType.ttFUNCTION:
                    case TEDBTokenType.ttPROCEDURE:
                    case TEDBTokenType.ttTRIGGER:
                        UnlockRoutine(FExpr.Tokens);
                        break;
                    case TEDBTokenType.ttDYNSTATEMENT:
                        UnlockStatement(FExpr.Tokens);
                        break;
                    default:
                        UnlockNextToken(FExpr.Tokens);
                        break;
                }
            }
        }
        finally
        {
            // Runs even when an unlock call throws, so the previous expression is always restored.
            FExpr = FLastExpr;
        }
    }

    /// <summary>
    /// These members forward to the active compiled expression, so they need Initialize to have
    /// been called first.
    /// </summary>
    internal string DefaultSchemaName(TEDBExprToken Token)
    {
        return FExpr.DefaultSchemaName(Token);
    }

    internal string DefaultTableName(TEDBExprToken Token)
    {
        return FExpr.DefaultTableName(Token);
    }

    internal void UseDatabase(TEDBExprToken Token)
    {
        FExpr.UseDatabase(Token);
    }

    internal void UnlockDatabase(TEDBExprToken Token)
    {
        FExpr.UnlockDatabase(Token);
    }

    internal void ExpandAllSelectColumns(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token,
      ref int InsertPos)
    {
        FExpr.ExpandAllSelectColumns(QueryToken, TableToken, Token, ref  InsertPos);
    }

    internal void ExpandAllInsertColumns(TEDBExprToken TableToken, TEDBExprToken SetToken)
    {
        FExpr.ExpandAllInsertColumns(TableToken, SetToken);
    }

    internal void BeginReadTokenCatalog(TEDBExprToken Token)
    {
        FExpr.BeginReadTokenCatalog(Token);
    }

    internal void EndReadTokenCatalog(TEDBExprToken Token)
    {
        FExpr.EndReadTokenCatalog(Token);
    }

    internal TEDBExprToken GetFunctionParamToken([In] string FunctionName, int ParamNumber)
    {
        return FExpr.GetFunctionParamToken(FunctionName, ParamNumber);
    }

    internal TEDBExprToken GetProcedureParamToken([In] string ProcedureName, int ParamNumber)
    {
        return FExpr.GetProcedureParamToken(ProcedureName, ParamNumber);
    }

    internal bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token)
    {
        return FExpr.ColumnExists(ParentToken, Token);
    }

    /// <summary>
    /// If the token is a column reference with no source token and all three asp comparisons return
    /// 0, the token is retyped to ttNONE. Outside any query it must then bind as an array, array
    /// element or variable reference; inside a query it must bind as Expected. Every other token is
    /// checked against Expected. In all cases FExpr.BindReference runs last.
    /// </summary>
    internal void BindReference(TEDBExprToken Token, TEDBTokenType Expected)
    {
        if (
            (Token.TokenType == TEDBTokenType.ttCOLUMNREF) && (Token.SourceToken == null) &&
            (Borland.Delphi.Units.System.asp(Token.SourceName, "") == 0) && (Borland.Delphi.Units.System.asp(DefaultSchemaName(Token), "") == 0) &&
            (Borland.Delphi.Units.System.asp(DefaultTableName(Token), "") == 0))
        {
            Token.TokenType = TEDBTokenType.ttNONE;
            if (Evberel.TelriTia.Data.Engine.Units.edbexpr.GetParentQueryToken(Token) == null)
            {
                CheckTokenType(Token, new TEDBTokenType[] { TEDBTokenType.ttARRAYREF, TEDBTokenType.ttARRAYELEMENTREF,
                  TEDBTokenType.ttVARIABLEREF });
            }
            else
            {
                CheckTokenType(Token, new TEDBTokenType[] { Expected });
            }
        }
        else
        {
            CheckTokenType(Token, new TEDBTokenType[] { Expected });
        }
        FExpr.BindReference(Token, Expected);
    }

    internal virtual bool TextIndexExists(TEDBExprToken Token)
    {
        return FExpr.TextIndexExists(Token);
    }
    /// <summary>
    /// FExpr may retype the token. A row-column reference that is still left without a source token
    /// afterwards is rejected.
    /// </summary>
    internal void CheckForRowColumn(TEDBExprToken Token)
    {
      FExpr.CheckForRowColumn(Token);
      if (Token.TokenType == TEDBTokenType.ttROWCOLUMNREF && Token.SourceToken == null)
      {
	InvalidToken(Token, "the column reference must be prefaced with a row identifier");
      }
    }
    internal void TableFound(TEDBExprToken Token)
    {
      FExpr.TableFound(Token);
    }
    internal void ColumnFound(TEDBExprToken Token)
    {
      FExpr.ColumnFound(Token);
    }
    internal void FunctionFound(TEDBExprToken Token)
    {
      FExpr.FunctionFound(Token);
    }
    internal void ProcedureFound(TEDBExprToken Token)
    {
      FExpr.ProcedureFound(Token);
    }
    /// <summary>
    /// Free, ClassType and the static class members below all forward to TObjectHelper.
    /// </summary>
    public void Free()
    {
        TObjectHelper.Free(this);
    }

    [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public Borland.Delphi.g ClassType()
    {
        return TObjectHelper.ClassType(this);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static string ClassName(TEDBExprValidater.fj Self)
    {
        return TObjectHelper.ClassName(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool ClassNameIs(TEDBExprValidater.fj Self, [In] string Name)
    {
        return TObjectHelper.ClassNameIs(Self, Name);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
    public static Borland.Delphi.g ClassParent(TEDBExprValidater.fj Self)
    {
        return TObjectHelper.ClassParent(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static Type ClassInfo(TEDBExprValidater.fj Self)
    {
        return TObjectHelper.ClassInfo(Self);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static bool InheritsFrom(TEDBExprValidater.fj Self, Borland.Delphi.g AClass)
    {
        return TObjectHelper.InheritsFrom(Self, AClass);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static System.Reflection.MemberInfo MethodAddress(TEDBExprValidater.fj Self, [In] string AName)
    {
        return TObjectHelper.MethodAddress(Self, AName);
    }

    [Borland.Delphi.TMethodAttribute(4u)]
    public static string MethodName(TEDBExprValidater.fj Self, System.Reflection.MemberInfo ACode)
    {
        return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName)
    {
        return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
        TObjectHelper.Dispatch(this, ref Message);
    }

    /// <summary>
    /// Holds the type handle of TEDBExprValidater. Its xg method constructs a new validater with
    /// the given null behaviour.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class fj : Borland.Delphi.g
    {
        public static TEDBExprValidater.fj abz;

        public fj(): base()
        {
            FInstanceTypeHandle = typeof(TEDBExprValidater).TypeHandle;
        }

        /// <summary>
        /// Creates the shared abz instance and then forces the class constructor of
        /// TEDBExprValidater to run.
        /// </summary>
        static fj()
        {
            TEDBExprValidater.fj.abz = new TEDBExprValidater.fj();
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBExprValidater).TypeHandle);
        }

        public virtual object xg([DefaultParameterValue(true)] bool UseStandardNullBehavior)
        {
            object result = new TEDBExprValidater(UseStandardNullBehavior);
            return result;
        }
    }

    /// <summary>
    /// Forces the static constructor of edbexpr to run before this class is used.
    /// </summary>
    static TEDBExprValidater()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbexpr).TypeHandle);
    }
}
}
