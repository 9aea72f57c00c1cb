using System;
using System.Runtime.InteropServices;
namespace Evberel.TelriTia.Data.Engine
{
using static global::Evberel.TelriTia.Data.Engine.Units.edbcommon;
using static global::Evberel.TelriTia.Data.Engine.Units.edbstring;
using static global::Evberel.TelriTia.Data.Engine.Units.edbexpr;

/*===========================================================================
*
* Unit: edbexpr
*
* This unit provides classes for abstracting a pre-parsed SQL expression
*
*==========================================================================*/
public partial class TEDBExprValidater
{
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateCALL
  //---------------------------------------------------------------------------
  internal void ValidateCALL(TEDBExprToken Token)
  {
    // The call is treated as local when it names its own parent routine. A local call is checked
    // against that routine's parameter list in the token tree. The catalog is not read and no
    // procedure reference is bound.
    int i;
    TEDBExprToken RoutineToken;
    int I_3;
    int Stop_1;
    TEDBExprToken ParamToken;
    // Stays false unless the called name matches the parent routine name, ignoring case as
    // SameString does elsewhere in this unit.
    bool Local = false;
    // Get the parent routine token
    RoutineToken = GetParentRoutineToken(Token);
    // Check whether to inline the routine
    if ((RoutineToken != null) && (SameString(Token.ArgumentTokens[0].Name, RoutineToken.Name)))
    {
      // Set the local flag
      Local = true;
    }
    // If the call is not local
    if (!Local)
    {
      // Begin reading the table-level catalog
      BeginReadTokenCatalog(Token.ArgumentTokens[0]);
      // Bind the function reference
      BindReference(Token.ArgumentTokens[0], TEDBTokenType.ttPROCREF);
    }
    // Validate all argument expressions
    for (i = 0, I_3 = Token.ArgumentTokens[0].NumArguments - 1, Stop_1 = I_3; i <= Stop_1; i++)
      ValidateNextToken(Token.ArgumentTokens[0].ArgumentTokens[i]);
    // If the call is local
    if (Local)
    {
      // Check the argument types
      for (i = 0, I_3 = Token.ArgumentTokens[0].NumArguments - 1, Stop_1 = I_3; i <= Stop_1; i++)
      {
        // A null parameter token means more arguments were given than the routine declares. Fewer
        // arguments are not detected here, because the loop runs only over the supplied arguments.
        ParamToken = GetRoutineParamToken(RoutineToken, i);
        if (ParamToken == null)
          InvalidToken(Token.ArgumentTokens[0].ArgumentTokens[i], "invalid number of parameters specified");
        else
          CheckArgumentTypes(Token.ArgumentTokens[0].ArgumentTokens[i], ParamToken);
      }
    }
    else
    {
      // Check the argument types
      for (i = 0; i < Token.ArgumentTokens[0].NumArguments; i++)
      {
        // For a catalog procedure, the parameter is looked up by procedure name and position. A
        // null result means the index is past the declared parameters.
        ParamToken = GetProcedureParamToken(Token.ArgumentTokens[0].Name, i);
        try
        {
          // If CheckArgumentTypes reports an error, the finally block still frees the parameter
          // token.
          if (ParamToken == null)
            InvalidToken(Token.ArgumentTokens[0].ArgumentTokens[i], "invalid number of parameters specified");
          else
            CheckArgumentTypes(Token.ArgumentTokens[0].ArgumentTokens[i], ParamToken);
        }
        finally
        {
          // Free the parameter token
          object ParamObject = ParamToken;
          // The parameter token from GetProcedureParamToken is freed here on every pass, even when
          // the type check reports an error, so each iteration owns and releases its own copy.
          // Tokens from the local branch above belong to the routine's tree and are never freed.
          FreeAndNil(ref ParamObject);
          ParamToken = ParamObject as TEDBExprToken;
        }
      }
    }
    // Procedure has been found
    ProcedureFound(Token.ArgumentTokens[0]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateEXECUTEIMMEDIATE
  //---------------------------------------------------------------------------
  internal void ValidateEXECUTEIMMEDIATE(TEDBExprToken Token)
  {
    // All argument lists here use NumArguments - 1 as the upper bound, so an empty list of 0
    // arguments skips the loop entirely.
    int I_2;
    int Stop_1;
    int i;
    // Validate the statement expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // Check the statement types
    CheckStringTypes(Token.ArgumentTokens[0]);
    // Validate the arguments expression
    for (i = 0, I_2 = Token.ArgumentTokens[1].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      ValidateNextToken(Token.ArgumentTokens[1].ArgumentTokens[i]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidatePREPARE
  //---------------------------------------------------------------------------
  internal void ValidatePREPARE(TEDBExprToken Token)
  {
    // Validate the statement reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // Validate the statement expression
    ValidateNextToken(Token.ArgumentTokens[1]);
    // Check the statement types
    CheckStringTypes(Token.ArgumentTokens[1]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateUNPREPARE
  //---------------------------------------------------------------------------
  internal void ValidateUNPREPARE(TEDBExprToken Token)
  {
    // Validate the statement reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateEXECUTE
  //---------------------------------------------------------------------------
  internal void ValidateEXECUTE(TEDBExprToken Token)
  {
    // The handle is validated before the arguments, so a bad handle is reported first.
    int I_2;
    int Stop_1;
    int i;
    // Validate the prepare handle expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // Validate the arguments expression
    for (i = 0, I_2 = Token.ArgumentTokens[1].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      ValidateNextToken(Token.ArgumentTokens[1].ArgumentTokens[i]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateOPEN
  //---------------------------------------------------------------------------
  internal void ValidateOPEN(TEDBExprToken Token)
  {
    // Same ordering as EXECUTE: the cursor reference first, then each argument.
    int I_2;
    int Stop_1;
    int i;
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // Validate the arguments expression
    for (i = 0, I_2 = Token.ArgumentTokens[1].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      ValidateNextToken(Token.ArgumentTokens[1].ArgumentTokens[i]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateCLOSE
  //---------------------------------------------------------------------------
  internal void ValidateCLOSE(TEDBExprToken Token)
  {
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateFETCH
  //---------------------------------------------------------------------------
  internal void ValidateFETCH(TEDBExprToken Token)
  {
    // FETCH argument slots: [0] is the fetch type, [1] is the cursor reference, and [2] is the
    // optional target list. A null [2] means there are no INTO targets.
    int I_2;
    int Stop_1;
    int i;
    TEDBExprToken AssignmentToken;
    // If the fetch type takes a number of rows
    switch (Token.ArgumentTokens[0].TokenID)
    {
      // Only these two fetch type token IDs carry a row count expression, which must be an
      // integer.
      case 5:
      case 6:
        // Validate the number rows expression
        ValidateNextToken(Token.ArgumentTokens[0].ArgumentTokens[0]);
        // Check the number row type
        CheckIntegerTypes(Token.ArgumentTokens[0].ArgumentTokens[0]);
        break;
    }
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[1]);
    // If target columns are defined
    if (Token.ArgumentTokens[2] != null)
    {
      // For each target column
      for (i = 0, I_2 = Token.ArgumentTokens[2].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      {
        // Each target is an assignment pair: an optional column name expression on the left and a
        // target on the right. A missing right side means there are fewer targets than columns.
        AssignmentToken = Token.ArgumentTokens[2].ArgumentTokens[i];
        // If the column index is defined
        if (AssignmentToken.LeftToken != null)
        {
          // Validate the column index expression
          ValidateNextToken(AssignmentToken.LeftToken);
          // Check the column index type
          CheckStringTypes(AssignmentToken.LeftToken);
        }
        // If the target is not defined
        if (AssignmentToken.RightToken == null)
          InvalidToken(AssignmentToken.LeftToken, "the number of FETCH target variables does not match the number of columns");
        // Validate the target expression
        ValidateNextToken(AssignmentToken.RightToken);
        // Validate the target
        ValidateTarget(AssignmentToken.RightToken, AssignmentToken.LeftToken);
      }
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateREFRESH
  //---------------------------------------------------------------------------
  internal void ValidateREFRESH(TEDBExprToken Token)
  {
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateINSERTCURSOR
  //---------------------------------------------------------------------------
  internal void ValidateINSERTCURSOR(TEDBExprToken Token)
  {
    // Same pairing as FETCH: an optional string column name on the left and a required value on
    // the right.
    TEDBExprToken AssignmentToken;
    int I_2;
    int Stop_1;
    int i;
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // If values are defined
    if (Token.ArgumentTokens[1] != null)
    {
      // For each insert value
      for (i = 0, I_2 = Token.ArgumentTokens[1].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      {
        AssignmentToken = Token.ArgumentTokens[1].ArgumentTokens[i];
        // If the column index is defined
        if (AssignmentToken.LeftToken != null)
        {
          // Validate the column index expression
          ValidateNextToken(AssignmentToken.LeftToken);
          // Check the column index type
          CheckStringTypes(AssignmentToken.LeftToken);
        }
        // If the value is not defined
        if (AssignmentToken.RightToken == null)
          InvalidToken(AssignmentToken.LeftToken, "the number of INSERT values does not match the number of columns");
        // Validate the value expression
        ValidateNextToken(AssignmentToken.RightToken);
      }
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateUPDATECURSOR
  //---------------------------------------------------------------------------
  internal void ValidateUPDATECURSOR(TEDBExprToken Token)
  {
    // Unlike INSERT, every assignment here must have a left column name expression, because it is
    // validated without a null check.
    TEDBExprToken AssignmentToken;
    int I_2;
    int Stop_1;
    int i;
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
    // If assignments are defined
    if (Token.ArgumentTokens[1] != null)
    {
      // For each assignment
      for (i = 0, I_2 = Token.ArgumentTokens[1].NumArguments - 1, Stop_1 = I_2; i <= Stop_1; i++)
      {
        AssignmentToken = Token.ArgumentTokens[1].ArgumentTokens[i];
        // Validate the column index expression
        ValidateNextToken(AssignmentToken.LeftToken);
        // Check the column index type
        CheckStringTypes(AssignmentToken.LeftToken);
        // Validate the value expression
        ValidateNextToken(AssignmentToken.RightToken);
      }
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateDELETECURSOR
  //---------------------------------------------------------------------------
  internal void ValidateDELETECURSOR(TEDBExprToken Token)
  {
    // Validate the cursor reference expression
    ValidateNextToken(Token.ArgumentTokens[0]);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.UnlockNextToken
  //---------------------------------------------------------------------------
  internal void UnlockNextToken(TEDBExprToken Token)
  {
    // Walks the same token shapes that validation visits, releasing catalog reads taken for
    // user-defined functions and unlocking queries. The function's arguments are unlocked before
    // the function itself.
    int i;
    int I_3;
    int Stop_1;
    // If the token is defined
    if (Token != null)
    {
      // Token types not listed here hold no locks and are skipped. A null token is ignored, so
      // absent operands are allowed.
      switch (Token.TokenType)
      {
        case TEDBTokenType.ttUNARY:
          // Unlock the operand
          UnlockNextToken(Token.LeftToken);
          break;
        case TEDBTokenType.ttBINARY:
          // Unlock left operand
          UnlockNextToken(Token.LeftToken);
          // Unlock right operand
          UnlockNextToken(Token.RightToken);
          break;
        case TEDBTokenType.ttEXTBINARY:
        case TEDBTokenType.ttROWVALUE:
          // For each argument
          for (i = 0, I_3 = Token.NumArguments - 1, Stop_1 = I_3; i <= Stop_1; i++)
            UnlockNextToken(Token.ArgumentTokens[i]);
          break;
        // Only user-defined functions began a catalog read, so only they end one. Built-in
        // functions are walked only for their arguments.
        case TEDBTokenType.ttFUNCREF:
          // For each argument
          for (i = 0, I_3 = Token.NumArguments - 1, Stop_1 = I_3; i <= Stop_1; i++)
            UnlockNextToken(Token.ArgumentTokens[i]);
          // If the function is user-defined
          if (Token.TokenOperator == TEDBTokenOperator.toUDF)
          {
            // Unlock it
            EndReadTokenCatalog(Token);
          }
          break;
        case TEDBTokenType.ttQUERY:
          // Unlock the query
          UnlockQuery(Token);
          break;
      }
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ValidateDataType
  //---------------------------------------------------------------------------
  internal void ValidateDataType(TEDBExprToken Token)
  {
    // Check type
    switch (Token.DataType)
    {
      // The length is parsed from the constant text and must not be zero. When no length argument
      // is given, Length keeps its prior value.
      case 1:
        // Subtype 140 ignores any length argument and always gets a fixed length of 38. The
        // collation is still bound for both subtypes.
        if (Token.SubType != 140)
        {
          // If a length is defined
          if (Token.ArgumentTokens[0] != null)
          {
            // Validate length argument
            CheckIntegerTypes(Token.ArgumentTokens[0]);
            // Set length
            Token.Length = StringToInt(Token.ArgumentTokens[0].TokenConstant);
            // Check length
            if (Token.Length == 0)
              InvalidToken(Token.ArgumentTokens[0], "an invalid length was specified");
          }
        }
        else
        {
          // Set type length
          Token.Length = 38;
        }
        // If a collation is defined
        if (Token.ArgumentTokens[1] != null)
        {
          // Bind the collation reference
          BindReference(Token.ArgumentTokens[1], TEDBTokenType.ttCOLLATIONREF);
          // Set type collation
          Token.Collation = Token.ArgumentTokens[1].Collation;
        }
        break;
      // Same length rule as the type above, but subtype 140 is fixed at 16, and no collation is
      // bound.
      case 2:
        if (Token.SubType != 140)
        {
          // If a length is defined
          if (Token.ArgumentTokens[0] != null)
          {
            // Validate length argument
            CheckIntegerTypes(Token.ArgumentTokens[0]);
            // Set length
            Token.Length = StringToInt(Token.ArgumentTokens[0].TokenConstant);
            // Check length
            if (Token.Length == 0)
              InvalidToken(Token.ArgumentTokens[0], "an invalid length was specified");
          }
        }
        else
        {
          // Set type length
          Token.Length = 16;
        }
        break;
      // Only the scale is read here. ArgumentTokens[0] is not examined for this type.
      case 9:
        // If a scale is defined
        if (Token.ArgumentTokens[1] != null)
        {
          // Validate scale argument
          CheckIntegerTypes(Token.ArgumentTokens[1]);
          // Set scale
          Token.Scale = StringToInt(Token.ArgumentTokens[1].TokenConstant);
        }
        break;
      // A collation is bound only for subtype 150. Other subtypes ignore ArgumentTokens[1].
      case 3:
        if (Token.SubType == 150)
        {
          // If a collation is defined
          if (Token.ArgumentTokens[1] != null)
          {
            // Bind the collation reference
            BindReference(Token.ArgumentTokens[1], TEDBTokenType.ttCOLLATIONREF);
            // Set type collation
            Token.Collation = Token.ArgumentTokens[1].Collation;
          }
        }
        break;
      // These types take no length, scale or collation, so nothing is checked for them.
      case 4:
      case 5:
      case 6:
      case 7:
      case 8:
      case 10:
      case 11:
      case 12:
      case 13:
      case 14:
        break;
      // Any data type number not listed above is rejected.
      default:
        // Invalid data type
        InvalidToken(Token, "an invalid or unknown data type was specified");
        break;
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ExpectedTypes
  //---------------------------------------------------------------------------
  internal void ExpectedTypes([In] TEDBExprToken Token, byte[] ExpectedDataTypes, byte[] ExpectedSubTypes)
  {
    TEDBExprToken LeftMostToken;
    // Errors are positioned at the left-most token, so the line and column point to where the
    // whole expression begins rather than to its operator.
    LeftMostToken = GetLeftMostToken(Token);
    // The expected list is built from the same bitmaps that CheckTypes tests, so the message names
    // every accepted type.
    FExpr.ExpressionError(FormatString("Expected %s but instead found %s", new string[] { GetTypeLiterals(ExpectedDataTypes, ExpectedSubTypes), FExpr.Build(Token, false, false, false) }),
      LeftMostToken.Line,
      LeftMostToken.Col);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ExpectedExpression
  //---------------------------------------------------------------------------
  internal void ExpectedExpression([In] TEDBExprToken Token, [In] string Expected)
  {
    TEDBExprToken LeftMostToken;
    LeftMostToken = GetLeftMostToken(Token);
    FExpr.ExpressionError(
      FormatString("Expected %s but instead found %s", new string[] { Expected, FExpr.Build(Token, false, false, false) }),
      LeftMostToken.Line,
      LeftMostToken.Col);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.ExpectedTokenTypes
  //---------------------------------------------------------------------------
  internal void ExpectedTokenTypes([In] TEDBExprToken Token, [In] params TEDBTokenType[] Expected)
  {
    TEDBExprToken LeftMostToken;
    LeftMostToken = GetLeftMostToken(Token);
    FExpr.ExpressionError(
      FormatString("Expected %s but instead found %s", new string[] { GetTokenTypeLiterals(Expected), FExpr.Build(Token, false, false, false) }),
      LeftMostToken.Line,
      LeftMostToken.Col);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.InvalidToken
  //---------------------------------------------------------------------------
  internal void InvalidToken(TEDBExprToken Token, [In] string ErrorMsg)
  {
    TEDBExprToken LeftMostToken;
    LeftMostToken = GetLeftMostToken(Token);
    // The message embeds the rebuilt expression text followed by the specific reason.
    FExpr.ExpressionError(FormatString("Invalid expression %s found, %s", new string[] { FExpr.Build(Token, false, false, false), ErrorMsg }), LeftMostToken.Line, LeftMostToken.Col);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckTypes
  //---------------------------------------------------------------------------
  internal void CheckTypes(TEDBExprToken Token, byte[] ValidDataTypes, byte[] ValidSubTypes)
  {
    // If the data types are invalid
    if (((ValidDataTypes[Token.DataType >> 3] & (1 << (Token.DataType & 7))) == 0) || ((ValidSubTypes[Token.SubType >> 3] & (1 << (Token.SubType & 7))) == 0))
      ExpectedTypes(Token, ValidDataTypes, ValidSubTypes);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckNotRowValue
  //---------------------------------------------------------------------------
  internal void CheckNotRowValue(TEDBExprToken Token)
  {
    // Used where only a scalar is allowed, so a parenthesised list of values is rejected.
    if (Token.TokenType == TEDBTokenType.ttROWVALUE)
      InvalidToken(Token, "row values not allowed");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.GetArgumentsToken
  //---------------------------------------------------------------------------
  internal TEDBExprToken GetArgumentsToken(TEDBExprToken Token)
  {
    // Returns the token whose ArgumentTokens hold the row members: the row value itself, or the
    // query's ArgumentTokens[2]. Any other token type gives null.
    TEDBExprToken Result;
    Result = null;
    // Other token types have no member list, so callers must first ensure the token is a row value
    // or a query before indexing the result.
    switch (Token.TokenType)
    {
      case TEDBTokenType.ttROWVALUE:
        Result = Token;
        break;
      case TEDBTokenType.ttQUERY:
        Result = Token.ArgumentTokens[2];
        break;
    }
    return Result;
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.GetNumArguments
  //---------------------------------------------------------------------------
  internal int GetNumArguments(TEDBExprToken Token)
  {
    int Result;
    // A query's member count is its select column count, not its own NumArguments.
    if (Token.TokenType == TEDBTokenType.ttQUERY)
      Result = GetSelectColumnCount(Token.ArgumentTokens[2]);
    else
      Result = Token.NumArguments;
    return Result;
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckBinaryRowValueTypes
  //---------------------------------------------------------------------------
  internal bool CheckBinaryRowValueTypes(TEDBTokenOperator Operator, int DataType, int SubType, TEDBExprToken LeftToken, TEDBExprToken RightToken)
  {
    // Returns true only when row values were compared member by member. A single-sided row value
    // is reported as an expected row value on the other side. When the counts differ, the loop
    // still runs over the left count.
    int I_2;
    int Stop_1;
    int i;
    bool Result = false;
    // If the left expression is a row value expression and the right expression is not
    if (RowValueTokenType(LeftToken) && (!RowValueTokenType(RightToken)))
      ExpectedExpression(RightToken, "row value");
    // If the right expression is a row value expression and the left expression is not
    if ((!RowValueTokenType(LeftToken)) && (RowValueTokenType(RightToken)))
      ExpectedExpression(LeftToken, "row value");
    // If the left expression is a row value expression
    if (RowValueTokenType(LeftToken))
    {
      // Row values are involved
      Result = true;
      // If the number of arguments on the right row value do not match the number of arguments on the left row value
      if (GetNumArguments(RightToken) != GetNumArguments(LeftToken))
        InvalidToken(GetArgumentsToken(RightToken), "invalid number of row value members specified");
      // For each row value member
      for (i = 0, I_2 = GetNumArguments(LeftToken) - 1, Stop_1 = I_2; i <= Stop_1; i++)
        // Check the binary types
        CheckBinaryTypes(Operator, DataType, SubType, GetArgumentsToken(LeftToken).ArgumentTokens[i], GetArgumentsToken(RightToken).ArgumentTokens[i]);
    }
    // False tells the caller that no row values are involved, so it should go on to check the
    // scalar types.
    return Result;
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckBinaryParamTypes
  //---------------------------------------------------------------------------
  internal void CheckBinaryParamTypes(TEDBExprToken LeftToken, TEDBExprToken RightToken)
  {
    // If the left operand is a dynamic parameter
    if (LeftToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
    {
      // If the right operand is also a dynamic parameter
      if (RightToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
        // Types cannot be inferred
        InvalidToken(LeftToken, "dynamic parameter type cannot be inferred");
      else
      {
        // Assign the type
        LeftToken.SourceToken.AssignType(RightToken);
        // Assign the source type
        AssignSourceType(LeftToken);
      }
    }
    else
      // If the right operand is a dynamic parameter
      if (RightToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
    {
      // If the left operand is also a dynamic parameter
      if (LeftToken.TokenType == TEDBTokenType.ttDYNPARAMREF)
        // Types cannot be inferred
        InvalidToken(RightToken, "dynamic parameter type cannot be inferred");
      else
      {
        // Assign the type
        RightToken.SourceToken.AssignType(LeftToken);
        // Assign the source type
        AssignSourceType(RightToken);
      }
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckArgumentRowValueTypes
  //---------------------------------------------------------------------------
  internal bool CheckArgumentRowValueTypes(TEDBExprToken Token, TEDBExprToken TargetToken)
  {
    // Mirrors CheckBinaryRowValueTypes for assignment: the target decides whether members are
    // compared. A row value assigned to a scalar target is reported as expecting an expression.
    int I_2;
    int Stop_1;
    int i;
    bool Result = false;
    // If the target expression is a row value expression and the value expression is not
    if (RowValueTokenType(TargetToken) && (!RowValueTokenType(Token)))
      ExpectedExpression(TargetToken, "row value");
    // If the value expression is a row value expression and the target expression is not
    if ((!RowValueTokenType(TargetToken)) && (RowValueTokenType(Token)))
      ExpectedExpression(Token, "expression");
    // If the target expression is a row value expression
    if (RowValueTokenType(TargetToken))
    {
      // Row values are involved
      Result = true;
      // If the number of arguments on the value row do not match the number of arguments on the target row value
      if (GetNumArguments(Token) != GetNumArguments(TargetToken))
        InvalidToken(GetArgumentsToken(Token), "invalid number of row value members specified");
      // For each row value member
      for (i = 0, I_2 = GetNumArguments(TargetToken) - 1, Stop_1 = I_2; i <= Stop_1; i++)
        // Check the argument types
        CheckArgumentTypes(GetArgumentsToken(Token).ArgumentTokens[i], GetArgumentsToken(TargetToken).ArgumentTokens[i]);
    }
    // False means the target is not a row value, so a scalar check still applies.
    return Result;
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckArgumentParamTypes
  //---------------------------------------------------------------------------
  internal void CheckArgumentParamTypes(TEDBExprToken Token, TEDBExprToken TargetToken)
  {
    // If the value operand is a dynamic parameter
    if (Token.TokenType == TEDBTokenType.ttDYNPARAMREF)
    {
      // Assign the type
      Token.SourceToken.AssignType(TargetToken);
      // Assign the source type
      AssignSourceType(Token);
    }
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.CheckNonBlobTypes
  //---------------------------------------------------------------------------
  internal void CheckNonBlobTypes(TEDBExprToken Token)
  {
    // Only data type 3 is rejected. All other types pass.
    if (Token.DataType == 3)
      InvalidToken(Token, "BLOB expressions not allowed");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetColumnSourceToken
  //---------------------------------------------------------------------------
  internal void SetColumnSourceToken(TEDBExprToken ColumnToken)
  {
    // Searches the enclosing queries for the column's source. A column with an empty source name
    // is matched against select list columns. Otherwise it is matched against correlation names,
    // or table names when there is no correlation name. After the outward search fails once,
    // Restrict restarts from the column's own query and matches the source name against select
    // list column names. A second failure ends the search.
    TEDBExprToken QueryToken;
    bool Restrict = false;
    TEDBExprToken SelectListToken;
    int I_4;
    int Stop_3;
    int I;
    // PriorQueryToken keeps the inner query, so it can be marked correlated once an enclosing
    // query exists.
    TEDBExprToken PriorQueryToken;
    TEDBExprToken FromListToken;
    int I_5;
    int Stop_4;
    // Get the parent query token
    QueryToken = GetParentQueryToken(ColumnToken);
    // If the parent query is defined
    if (QueryToken != null)
    {
      // Search for a possible source in each enclosing query
      do
      {
        // If the query has a select list
        if (QueryToken.ArgumentTokens[6] != null)
        {
          // If the source is the null string
          if (SameString(ColumnToken.SourceName, ""))
          {
            // Get the select list token
            SelectListToken = QueryToken.ArgumentTokens[6];
            // If the column is not '*'
            if (!SameString(ColumnToken.Name, "*"))
              // For each column in the current select list
              for (I = 0, I_4 = SelectListToken.NumArguments - 1, Stop_3 = I_4; I <= Stop_3; I++)
              {
                // If the select list column matches the column
                if (ColumnExists(SelectListToken.ArgumentTokens[I], ColumnToken))
                {
                  // Set the column source to the select column
                  ColumnToken.SourceToken = SelectListToken.ArgumentTokens[I];
                  // The first matching select column wins, so a later duplicate name is never
                  // chosen.
                  break;
                }
              }
            else
              ColumnToken.SourceToken = SelectListToken.ArgumentTokens[0];
          }
          else
            // If the query is a restrcited query
            if (Restrict)
          {
            // Get the select list token
            SelectListToken = QueryToken.ArgumentTokens[6];
            // For each column in the current select list
            for (I = 0, I_4 = SelectListToken.NumArguments - 1, Stop_3 = I_4; I <= Stop_3; I++)
            {
              // If the select list column matches the column
              if (SameString(SelectListToken.ArgumentTokens[I].Name, ColumnToken.SourceName))
              {
                // Set the column source to the select column
                ColumnToken.SourceToken = SelectListToken.ArgumentTokens[I];
                break;
              }
            }
          }
          else
          {
            // Get the from-list token
            FromListToken = QueryToken.ArgumentTokens[6];
            // For each token in the from-list
            for (I = 0, I_5 = FromListToken.NumArguments - 1, Stop_4 = I_5; I <= Stop_4; I++)
            {
              // If the token matches the source
              if (((!string.IsNullOrEmpty(FromListToken.ArgumentTokens[I].CorrelationName)) && (SameString(FromListToken.ArgumentTokens[I].CorrelationName, ColumnToken.SourceName))) || ((string.IsNullOrEmpty(FromListToken.ArgumentTokens[I].CorrelationName)) && (SameString(FromListToken.ArgumentTokens[I].Name, ColumnToken.SourceName))))
              {
                // Set the column source to the from-list token
                ColumnToken.SourceToken = FromListToken.ArgumentTokens[I];
                // A from-list entry with a correlation name is matched only by that name, never by
                // its table name.
                break;
              }
            }
          }
        }
        // If the column source has still not been found
        if (ColumnToken.SourceToken == null)
        {
          // Move outward to the enclosing query only when this query has an upper token, is not
          // directly under a CREATE, is not a derived table, and has no select list operator. Any
          // other case either follows the merge parent or falls back to the restricted search.
          if ((QueryToken.UpperToken != null) && ((QueryToken.UpperToken.UpperToken == null) || (QueryToken.UpperToken.UpperToken.TokenOperator != TEDBTokenOperator.toCREATE)) && (QueryToken.UpperToken.TokenOperator != TEDBTokenOperator.toDERIVED) && (QueryToken.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toNONE))
          {
            // Search in the enclosing query
            PriorQueryToken = QueryToken;
            // An inner query that finds its column in an enclosing query is marked correlated,
            // which changes the operator of the inner query token, not of the column.
            QueryToken = GetParentQueryToken(PriorQueryToken);
            // If the enclosing query is defined
            if (QueryToken != null)
              // Mark the inner query as correlated
              PriorQueryToken.TokenOperator = TEDBTokenOperator.toCORRELATED;
            // Else if the restrict flag has not been set
            else
              if (!Restrict)
            {
              // Set the restrict flag
              Restrict = true;
              // Search only in the current query
              QueryToken = GetParentQueryToken(ColumnToken);
            }
          }
          else
            // If a select list operator is defined
            if (QueryToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toNONE)
          {
            // Search in the previous query
            PriorQueryToken = QueryToken;
            QueryToken = GetMergeParentQueryToken(PriorQueryToken);
            // A query after a set operator, and each query it climbs past on the way (the
            // queries before it in the set operation, up to a subquery's first query), is run
            // again for each row of the enclosing query only when marked correlated
            if ((QueryToken != null) && (PriorQueryToken.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toSELECT))
              while (PriorQueryToken != QueryToken)
              {
                PriorQueryToken.TokenOperator = TEDBTokenOperator.toCORRELATED;
                PriorQueryToken = GetParentQueryToken(PriorQueryToken);
              }
          }
          else
            // If the restrict flag has not been set
            if (!Restrict)
          {
            // Set the restrict flag
            Restrict = true;
            // Search only in the current query
            QueryToken = GetParentQueryToken(ColumnToken);
          }
          else
            // Column source cannot be found
            QueryToken = null;
        }
        else
          // Column source found
          QueryToken = null;
      }
      while (!(QueryToken == null));
    }
    // If the source is defined but the column source could not be found
    if ((!string.IsNullOrEmpty(ColumnToken.SourceName)) && (ColumnToken.SourceToken == null))
      // Expected column reference
      ExpectedTokenTypes(ColumnToken, TEDBTokenType.ttCOLUMNREF);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetDynamicParamSourceToken
  //---------------------------------------------------------------------------
  internal void SetDynamicParamSourceToken(TEDBExprToken ParamToken)
  {
    // The generated parameter is inserted into the outer query's select list at Position, and
    // Position is then incremented. Position therefore counts the parameters inserted so far, and
    // each new one goes after the previous one. Names come from FParamNum: with FParamNum at 3,
    // the token is named "Parameter3" and the counter becomes 4.
    TEDBExprToken Token;
    TEDBExprToken SelectListToken;
    TEDBExprToken QueryToken;
    // Get the outer query token
    QueryToken = GetOuterQueryToken(ParamToken);
    // If the containing query is defined
    if (QueryToken != null)
    {
      // Get the query select list token
      SelectListToken = QueryToken.ArgumentTokens[0];
      // A list with no position yet (-1) holds no parameters, as ValidateINSERT does for its own.
      if (SelectListToken.Position == -1)
        SelectListToken.Position = 0;
      // Create a parameter token
      Token = new TEDBExprToken();
      // Set parameter type
      Token.TokenType = TEDBTokenType.ttDYNPARAM;
      // Set parameter operator
      Token.TokenOperator = FParamOperator;
      // Set parameter position
      Token.Position = SelectListToken.Position;
      // Set parameter name
      Token.Name = "Parameter" + IntToString(FParamNum);
      // Insert the parameter token into the select list
      SelectListToken.InsertArgument(SelectListToken.Position, Token);
      // Increment the select list length
      SelectListToken.Position = SelectListToken.Position + 1;
      // Set the parameter source
      ParamToken.SourceToken = Token;
      // Increment the parameter number
      FParamNum = FParamNum + 1;
    }
    // If the parameter source is undefined
    if (ParamToken.SourceToken == null)
      // Invalid paramter reference
      InvalidToken(ParamToken, "the referenced dynamic parameter does not exist");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetParamSourceToken
  //---------------------------------------------------------------------------
  internal void SetParamSourceToken(TEDBExprToken ParamToken, [DefaultParameterValue(false)] bool RaiseError)
  {
    // Parameters are matched by name in the parent routine's list at ArgumentTokens[0], and the
    // first match wins. Without a parent routine, the source stays unset. An error is reported
    // only when RaiseError is true, which lets callers probe for a name quietly.
    int i;
    int I_3;
    int Stop_2;
    TEDBExprToken Token;
    TEDBExprToken RoutineToken;
    // Get the parent routine token
    RoutineToken = GetParentRoutineToken(ParamToken);
    // If the routine is defined
    if (RoutineToken != null)
    {
      // Get the params token
      Token = RoutineToken.ArgumentTokens[0];
      // For each param in the params list
      for (i = 0, I_3 = Token.NumArguments - 1, Stop_2 = I_3; i <= Stop_2; i++)
      {
        // If the param name matches the param reference
        if (SameString(Token.ArgumentTokens[i].Name, ParamToken.Name))
        {
          // Set the param source
          ParamToken.SourceToken = Token.ArgumentTokens[i];
          break;
        }
      }
    }
    // If the source is undefined and error should be raised
    if (RaiseError && (ParamToken.SourceToken == null))
      // Invalid paramter reference
      InvalidToken(ParamToken, "the referenced parameter does not exist");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetVariableSourceToken
  //---------------------------------------------------------------------------
  internal void SetVariableSourceToken(TEDBExprToken VariableToken, [DefaultParameterValue(false)] bool RaiseError)
  {
    // Blocks are searched from the innermost outward, so a declaration in an inner block hides one
    // with the same name further out. Within a block, the first matching declaration ends the
    // search.
    int i;
    TEDBExprToken DeclarationToken;
    int I_4;
    int Stop_3;
    int I;
    // Set to null once the variable is found, which ends the outward walk.
    TEDBExprToken BlockToken;
    int I_5;
    int Stop_4;
    // Get the parent block token
    BlockToken = GetParentBlockToken(VariableToken);
    // If the block is defined
    if (BlockToken != null)
      // Search each enclosing block for the variable
      do
      {
        // For each variable declaration
        for (I = 0, I_4 = BlockToken.ArgumentTokens[0].NumArguments - 1, Stop_3 = I_4; I <= Stop_3; I++)
        {
          // Get the variable definition
          DeclarationToken = BlockToken.ArgumentTokens[0].ArgumentTokens[I].ArgumentTokens[0];
          // For each declaration
          for (i = 0, I_5 = DeclarationToken.NumArguments - 1, Stop_4 = I_5; i <= Stop_4; i++)
          {
            // If the declaration matches the variable
            if (SameString(DeclarationToken.ArgumentTokens[i].Name, VariableToken.Name))
            {
              // Check the declaration type
              switch (DeclarationToken.ArgumentTokens[i].TokenType)
              {
                // An array declaration matches with or without an index, and the presence of
                // ArgumentTokens[0] decides between element and whole-array reference.
                case TEDBTokenType.ttARRAY:
                  // If an index is defined
                  if (VariableToken.ArgumentTokens[0] != null)
                    // Array element reference
                    VariableToken.TokenType = TEDBTokenType.ttARRAYELEMENTREF;
                  else
                    // Array reference
                    VariableToken.TokenType = TEDBTokenType.ttARRAYREF;
                  // Set the variable source
                  VariableToken.SourceToken = DeclarationToken.ArgumentTokens[i];
                  break;
                // An indexed reference never matches a plain variable. The source stays null, so
                // the search continues in outer blocks and finally fails if nothing else matches.
                case TEDBTokenType.ttVARIABLE:
                  // If no index is defined
                  if (VariableToken.ArgumentTokens[0] == null)
                  {
                    // Variable reference
                    VariableToken.TokenType = TEDBTokenType.ttVARIABLEREF;
                    // Set the variable source
                    VariableToken.SourceToken = DeclarationToken.ArgumentTokens[i];
                  }
                  break;
              }
            }
            // If the source is defined
            if (VariableToken.SourceToken != null)
              break;
          }
          // If the source is defined
          if (VariableToken.SourceToken != null)
            break;
        }
        // If the source is undefined
        if (VariableToken.SourceToken == null)
        {
          // Get the block token
          BlockToken = GetParentBlockToken(BlockToken);
        }
        else
          // Stop the search
          BlockToken = null;
      }
      while (!(BlockToken == null));
    // If the source is undefined and error should be raised
    if (RaiseError && (VariableToken.SourceToken == null))
      // Invalid variable reference
      InvalidToken(VariableToken, "the referenced variable does not exist");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.AssignSourceType
  //---------------------------------------------------------------------------
  internal void AssignSourceType(TEDBExprToken Token)
  {
    // Assign the types
    Token.AssignType(Token.SourceToken);
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetCursorSourceToken
  //---------------------------------------------------------------------------
  internal void SetCursorSourceToken(TEDBExprToken CursorToken)
  {
    // Only declarations whose first argument is a cursor token are considered. Blocks are searched
    // innermost first, and an unresolved cursor is always an error, with no RaiseError option.
    TEDBExprToken DeclarationToken;
    int I_3;
    int Stop_2;
    int I;
    TEDBExprToken BlockToken;
    // Get the parent block token
    BlockToken = GetParentBlockToken(CursorToken);
    // If the block is defined
    if (BlockToken != null)
      // Search each enclosing block for the cursor
      do
      {
        // For each cursor declaration
        for (I = 0, I_3 = BlockToken.ArgumentTokens[0].NumArguments - 1, Stop_2 = I_3; I <= Stop_2; I++)
        {
          // Get the cursor definition
          DeclarationToken = BlockToken.ArgumentTokens[0].ArgumentTokens[I].ArgumentTokens[0];
          // If the declaration matches the cursor
          if ((DeclarationToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR) && (SameString(DeclarationToken.ArgumentTokens[0].Name, CursorToken.Name)))
          {
            // Set the cursor source
            CursorToken.SourceToken = DeclarationToken.ArgumentTokens[0];
            break;
          }
        }
        // If the source is undefined
        if (CursorToken.SourceToken == null)
        {
          // Get the block token
          BlockToken = GetParentBlockToken(BlockToken);
        }
        else
          // Stop the search
          BlockToken = null;
      }
      while (!(BlockToken == null));
    // If the cursor source has still not been found
    if (CursorToken.SourceToken == null)
      // Invalid cursor reference
      InvalidToken(CursorToken, "the referenced cursor does not exist");
  }
  //---------------------------------------------------------------------------
  // TEDBExprValidater.SetStatementSourceToken
  //---------------------------------------------------------------------------
  internal void SetStatementSourceToken(TEDBExprToken StatementToken)
  {
    // A statement name can resolve to the statement slot of a cursor declaration
    // (ArgumentTokens[1]) or to a standalone statement declaration. Within each declaration the
    // cursor form is tested first.
    TEDBExprToken DeclarationToken;
    int I_3;
    int Stop_2;
    int I;
    int I_4;
    int Stop_3;
    TEDBExprToken BlockToken;
    // Get the parent block token
    BlockToken = GetParentBlockToken(StatementToken);
    // If the block is defined
    if (BlockToken != null)
      // Search each enclosing block for the variable
      do
      {
        // For each variable declaration
        for (I = 0, I_3 = BlockToken.ArgumentTokens[0].NumArguments - 1, Stop_2 = I_3; I <= Stop_2; I++)
        {
          // Get the variable definition
          DeclarationToken = BlockToken.ArgumentTokens[0].ArgumentTokens[I].ArgumentTokens[0];
          // If the declaration is a cursor allocation that matches the statement
          if ((DeclarationToken.ArgumentTokens[0].TokenType == TEDBTokenType.ttCURSOR) && (SameString(DeclarationToken.ArgumentTokens[0].ArgumentTokens[1].Name, StatementToken.Name)))
          {
            // Set the statement source
            StatementToken.SourceToken = DeclarationToken.ArgumentTokens[0].ArgumentTokens[1];
            // Leaves only the declaration loop. The statement loop below is skipped on this pass
            // by the check that follows the break.
            break;
          }
          // For each prepare or procedure statement declaration
          for (I_4 = 0, I_3 = DeclarationToken.NumArguments - 1, Stop_3 = I_3; I_4 <= Stop_3; I_4++)
          {
            // If the declaration matches the statement
            if ((DeclarationToken.ArgumentTokens[I_4].TokenType == TEDBTokenType.ttSTATEMENT) && (SameString(DeclarationToken.ArgumentTokens[I_4].Name, StatementToken.Name)))
            {
              // Set the statement source
              StatementToken.SourceToken = DeclarationToken.ArgumentTokens[I_4];
              // A match here ends the inner loop, and the check below then ends the declaration
              // loop.
              break;
            }
          }
          // If the source is defined
          if (StatementToken.SourceToken != null)
            break;
        }
        // If the source is undefined
        if (StatementToken.SourceToken == null)
        {
          // Get the block token
          BlockToken = GetParentBlockToken(BlockToken);
        }
        else
          // Stop the search
          BlockToken = null;
      }
      while (!(BlockToken == null));
    // If the source has still not been found
    if (StatementToken.SourceToken == null)
      // Invalid statement reference
      InvalidToken(StatementToken, "the referenced statement does not exist");
  }
}
}
