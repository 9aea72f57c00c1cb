/*
 * Represents a database trigger in the catalog: its action time and type codes, the update column
 * list, an optional condition expression and a routine body, plus lists of the old-row columns,
 * new-row columns, functions and procedures those expressions reference. CheckForRowColumn binds
 * row tokens, and ColumnFound, FunctionFound and ProcedureFound add entries to the reference
 * lists. SetupExpressionReferences sorts and deduplicates those lists. The dependency methods call
 * Compile before they read the lists. GetSQL builds the shared statement text used by GetCreateSQL
 * and BuildAlterSQL, and GetAlterSQL only returns what BuildAlterSQL last cached. Save and Load
 * use the same field order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

using Borland.Delphi;

using static Borland.Delphi.Units.System;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBTrigger : TEDBCatalogObject {
/// <summary>
/// Enabled state. FOldEnabled holds a snapshot taken by SaveEnabled for RestoreEnabled. Neither
/// field is saved, loaded, assigned or compared here.
/// </summary>
internal bool FEnabled;
 internal bool FOldEnabled;
 /// <summary>
 /// Action time code: 1 Before, 2 After, 3 Error, 4 Instead Of. Validate accepts only 1 to 4.
 /// </summary>
 internal int FActionTime;
 /// <summary>
 /// Action type code: 1 Insert, 2 Update, 3 Delete, 4 All, 5 Load Update. Validate accepts only 1
 /// to 5.
 /// </summary>
 internal int FActionType;
 /// <summary>
 /// Column list used only when the action type is 2 (Update), both in the generated OF clause and
 /// in Save and Load.
 /// </summary>
 internal TEDBTriggerColumns FTriggerColumns;
 internal TEDBTriggerExpr FConditionExpr;
 internal TEDBTriggerRoutine FDefinition;
 /// <summary>
 /// Reference lists filled from expression tokens. They may hold duplicates until
 /// SetupExpressionReferences sorts and deduplicates them.
 /// </summary>
 internal TEDBSelectedColumns FReferencedOldRowColumns;
 internal TEDBSelectedColumns FReferencedNewRowColumns;
 internal TEDBSelectedFunctions FReferencedFunctions;
 internal TEDBSelectedProcedures FReferencedProcedures;
 /// <summary>
 /// Position tracking values, stored and exposed only, with no logic in this class.
 /// </summary>
 internal bool FPositionChanged;
 internal int FOldPosition;
 /// <summary>
 /// Stamped with the current ConfigVersion in the constructor and whenever Modified is set true,
 /// then persisted after the routine.
 /// </summary>
 internal Currency FRoutineVersion;
 /// <summary>
 /// Cached alter, create or drop statement written by BuildAlterSQL and read back by GetAlterSQL.
 /// </summary>
 internal string FAlterSQL;

/// <summary>
/// Marks the trigger modified only when the code actually changes, so assigning the same value
/// leaves Modified and RoutineVersion untouched.
/// </summary>
internal void SetActionTime(int Value) {
    if (Value != FActionTime) {
      FActionTime = Value; Modified = true;
}
}

/// <summary>
/// Any code outside 1 to 4 leaves the result at its default of null.
/// </summary>
internal string GetActionTimeName() {
    string isResult = default;
      switch (FActionTime) {
 case 1:
 isResult = "Before"; break;
   case 2:
 isResult = "After"; break;
   case 3:
 isResult = "Error"; break;
   case 4:
 isResult = "Instead Of"; break;
   }
    return isResult;
}

internal void SetActionType(int Value) {
    if (Value != FActionType) {
      FActionType = Value; Modified = true;
}
}

/// <summary>
/// Code 0 and any other unlisted code fall through with a null result.
/// </summary>
internal string GetActionTypeName() {
    string isResult = default;
      switch (FActionType) {
 case 4:
 isResult = "All"; break;
   case 1:
 isResult = "Insert"; break;
   case 2:
 isResult = "Update"; break;
   case 3:
 isResult = "Delete"; break;
   case 5:
 isResult = "Load Update"; break;
 case 0:
break;
 }
    return isResult;
}

/// <summary>
/// Every time the trigger is flagged modified, the routine version is restamped with the current
/// config version.
/// </summary>
protected internal override void SetModified(bool Value) {
    base.SetModified(Value);
      if (Value) {
      FRoutineVersion = ConfigVersion;
}
}

/// <summary>
/// These setters pass the flag on only to the trigger column collection, not to the reference
/// lists.
/// </summary>
protected internal override void SetSystemObject(bool Value) {
    base.SetSystemObject(Value);
      FTriggerColumns.SetSystemObject(Value);
}

protected internal override void SetTemporary(bool Value) {
    base.SetTemporary(Value);
      FTriggerColumns.SetTemporary(Value);
}

protected internal override void SetTemporaryForSession(bool Value) {
    base.SetTemporaryForSession(Value);
      FTriggerColumns.SetTemporaryForSession(Value);
}

protected internal override string GetTypeName() {
    string isResult = default;
    isResult = "trigger";
    return isResult;
}

protected internal virtual void TriggerActionTimeError() {
    ValidateError("The trigger action time is invalid", 0, 0);
}

protected internal virtual void TriggerActionTypeError() {
    ValidateError("The trigger action type is invalid", 0, 0);
}

/// <summary>
/// Always retypes the token as a row column reference. Then, by action type, it points SourceToken
/// at a child of the definition's second argument token: index 0 for OldRow and index 1 for NewRow.
/// </summary>
protected internal void CheckForRowColumn(TEDBExprToken Token) {
    Token.TokenType = TEDBTokenType.ttROWCOLUMNREF;
    TEDBExprToken OutToken;
    TEDBExprToken PrefaceToken;
            
      // Insert (1) can bind only NewRow and Delete (3) only OldRow. Update, All and Load Update
      // (2, 4, 5) bind both. For example, a Delete trigger naming NewRow keeps the new token type
      // but gets no SourceToken.
      switch (FActionType) {
 case 1:
 {
  if (edbstring.SameString("NewRow" , Token.SourceName)) {
      OutToken = FDefinition.Tokens.ArgumentTokens[1];
          Token.SourceToken = OutToken.ArgumentTokens[1];
}
    }
break;
 case 3:
 {
  if (edbstring.SameString("OldRow" , Token.SourceName)) {
      OutToken = FDefinition.Tokens.ArgumentTokens[1];
          Token.SourceToken = OutToken.ArgumentTokens[0];
}
    }
break;
 case 2:
 case 4:
 case 5:
 {
  if (edbstring.SameString("OldRow" , Token.SourceName)) {
      PrefaceToken = FDefinition.Tokens.ArgumentTokens[1];
          Token.SourceToken = PrefaceToken.ArgumentTokens[0];
      }
        else {
if (edbstring.SameString("NewRow" , Token.SourceName)) {
      OutToken = FDefinition.Tokens.ArgumentTokens[1];
          Token.SourceToken = OutToken.ArgumentTokens[1];
}
    }
}
break;
}
}

/// <summary>
/// Takes the column from the owning table, two parents up, at the token's Position. TokenID 0 of
/// the bound source sends it to the old-row list and 1 to the new-row list. Any other ID records
/// nothing.
/// </summary>
protected internal void ColumnFound(TEDBExprToken Token) {
    if (Token.TokenType == TEDBTokenType.ttROWCOLUMNREF) {
        TEDBColumn c = (Parent.Parent as TEDBVirtualTable).Columns[Token.Position];
          switch (Token.SourceToken.TokenID) {
 case 0:
 {
          FReferencedOldRowColumns.Add(c);
        }
break;
 case 1:
 {
          FReferencedNewRowColumns.Add(c);
        }
break;
}
}
}

/// <summary>
/// Only tokens whose operator is a user-defined function are recorded. The function is looked up by
/// name in the catalog's default schema.
/// </summary>
protected internal void FunctionFound(TEDBExprToken Token) {
    if (Token.TokenOperator == TEDBTokenOperator.toUDF) {
      FReferencedFunctions.Add(Catalog.DefaultSchema.Functions.FindByName(
    Token.Name, true));
}
}

/// <summary>
/// Unlike FunctionFound, there is no operator check, so every token passed here is looked up as a
/// procedure by name.
/// </summary>
protected internal void ProcedureFound(TEDBExprToken Token) {
    FReferencedProcedures.Add(Catalog.DefaultSchema.Procedures.FindByName(
    Token.Name, true));
}

/// <summary>
/// Dependencies are reported against the grandparent, the table the trigger belongs to.
/// </summary>
protected internal override TEDBConfigObject GetDependencyParentObject() {
    TEDBConfigObject outResult = Parent.Parent;
    return outResult;
}

/// <summary>
/// Compiles the definition, and the condition if it is non-empty, before reading the lists. Column
/// targets are matched against the trigger columns and both row lists; routine targets are matched
/// against the function and procedure lists.
/// </summary>
protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) {
    Compile();
      if (TargetObject is TEDBColumn) {
      FTriggerColumns.AddDependenciesToObject(TargetObject);
          FReferencedOldRowColumns.AddDependenciesToObject(TargetObject);
          FReferencedNewRowColumns.AddDependenciesToObject(TargetObject);
}

    if (TargetObject is TEDBRoutine) {
      FReferencedFunctions.AddDependenciesToObject(TargetObject);
          FReferencedProcedures.AddDependenciesToObject(TargetObject);
      }
}

/// <summary>
/// Follows the same compile-then-dispatch pattern as AddDependenciesToObject, passing NewID through
/// to each matching list.
/// </summary>
protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID) {
    Compile();
      if (TargetObject is TEDBColumn) {
      FTriggerColumns.ResetDependenciesToObject(TargetObject, NewID);
FReferencedOldRowColumns.ResetDependenciesToObject(TargetObject, NewID);
          FReferencedNewRowColumns.ResetDependenciesToObject(TargetObject, NewID);
      }
        if (TargetObject is TEDBRoutine) {
        FReferencedFunctions.ResetDependenciesToObject(TargetObject, NewID);
            FReferencedProcedures.ResetDependenciesToObject(TargetObject, NewID);
      }
}

/// <summary>
/// Rewrites symbol names of the matching token type in the condition (when non-empty) and in the
/// definition. Each rewrite sets Modified, which restamps RoutineVersion.
/// </summary>
protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, string NewName) {
    Compile();
      // Because && binds before ||, this reads as (target is a column and its ID is in the old-row
      // list) or its ID is in the new-row list.
      if (TargetObject is TEDBColumn &&
      FReferencedOldRowColumns.FindByID(TargetObject.ID, false) != null ||
      FReferencedNewRowColumns.FindByID(TargetObject.ID, false) != null) {
      if (asp(FConditionExpr.Expression, "") != 0) {
  FConditionExpr.RenameSymbols(TEDBTokenType.ttROWCOLUMNREF, TargetObject.Name
    ,
    NewName);
}
  FDefinition.RenameSymbols(TEDBTokenType.ttROWCOLUMNREF, TargetObject.Name, NewName);
          Modified = true;
}

    // Functions and procedures are checked separately, so a routine ID found in both lists is
    // renamed under both token types.
    if (TargetObject is TEDBRoutine) {
      if (FReferencedFunctions.FindByID(TargetObject.ID, false) != null) {
      if (asp(FConditionExpr.Expression, "") != 0) {
  FConditionExpr.RenameSymbols(TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName);
}
  FDefinition.RenameSymbols(TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName);
              Modified = true;
}
    if (FReferencedProcedures.FindByID(TargetObject.ID, false) != null) {
      if (asp(FConditionExpr.Expression, "") != 0) {
  FConditionExpr.RenameSymbols(TEDBTokenType.ttPROCREF, TargetObject.Name, NewName);
}
  FDefinition.RenameSymbols(TEDBTokenType.ttPROCREF, TargetObject.Name, NewName);
              Modified = true;
      }
}
}

/// <summary>
/// Sorts each list by ID before removing duplicates. For example, old-row references to columns
/// with IDs 3, 1 and 3 end up as 1, 3.
/// </summary>
protected internal void SetupExpressionReferences() {
    TEDBSelectedColumns locals;
    TEDBSelectedFunctions functions;
    TEDBSelectedProcedures procedures;
    {
          			locals = FReferencedOldRowColumns; locals.SortByID(); locals.RemoveDuplicates(); 
        }
  {
          			locals = FReferencedNewRowColumns; locals.SortByID(); locals.RemoveDuplicates(); 
        }
  {
          			functions = FReferencedFunctions; functions.SortByID(); functions.RemoveDuplicates(); 
        }
  {
          			procedures = FReferencedProcedures; procedures.SortByID(); procedures.RemoveDuplicates(); 
        }
}

/// <summary>
/// Empties all four reference lists. Trigger columns and expressions are left alone.
/// </summary>
protected internal void ClearExpressionReferences() {
    FReferencedOldRowColumns.Clear();
      FReferencedNewRowColumns.Clear();
      FReferencedFunctions.Clear();
      FReferencedProcedures.Clear();
}

/// <summary>
/// Builds the statement body without a leading verb. Name and table are double-quoted, and time and
/// type are upper-cased. For example, time 2 and type 1 on table Orders gives TRIGGER "T" AFTER
/// INSERT ON "Orders", followed by the WHEN, body and optional DESCRIPTION lines.
/// </summary>
protected internal string GetSQL(
   [DefaultParameterValue(false)]
bool IncludeExtensions
) {
    string outResult = default;
      outResult = "TRIGGER " + edbstring.QuotedString(Name, '"') + " " + edbstring.UpperCaseString(ActionTimeName) +
      " " + edbstring.UpperCaseString(ActionTypeName);
      // The OF column clause appears only for Update triggers, and only when the column SQL is
      // non-empty.
      if (FActionType == 2) {
      string TempSQL = (FTriggerColumns as TEDBConfigObjects).GetCreateSQL(true, false, false);
          if (asp(TempSQL, "") != 0) {
      outResult += " OF " + TempSQL;
}
    }
  // Assumes the grandparent is a TEDBVirtualTable, as ColumnFound does.
  outResult += " ON " + edbstring.QuotedString((Parent.Parent as TEDBVirtualTable).Name, '"');
      if (asp(FConditionExpr.Expression, "") != 0) {
      outResult += "\r\n" +
      "WHEN " + TrimCatalogExpression(FConditionExpr.Expression);
}
  // Trims the definition text and passes it through edbstring.Extract with a line-break delimiter
  // before it is appended on its own line.
  string Keyword = TrimCatalogExpression(FDefinition.Expression);
      edbstring.Extract(ref Keyword, "\r\n");
      outResult += "\r\n" +
      Keyword;
      // GetCreateSQL passes true here. The alter path passes false and adds the description
      // separately through GetExtensionsAlterSQL.
      if (IncludeExtensions && asp(Description, "") != 0) {
      outResult += "\r\n" +
      "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
}
    return outResult;
}

/// <summary>
/// Emits a DESCRIPTION clause only when the target's description differs from this one. Otherwise
/// the result stays at its default.
/// </summary>
protected internal string GetExtensionsAlterSQL(TEDBTrigger TargetTrigger) {
    string outResult = default;
      if (asp(TargetTrigger.Description , Description ) != 0) {
      outResult += "\r\n" +
      "DESCRIPTION " + edbstring.QuotedString(TrimCatalogExpression(TargetTrigger.Description)
    , '\'');
}
    return outResult;
}

/// <summary>
/// Operation 0 caches create SQL, 1 caches alter SQL against TargetObject, and 2 caches drop SQL.
/// Any other code leaves FAlterSQL as it was.
/// </summary>
protected internal override void BuildAlterSQL(int OperationType
   ,
    [DefaultParameterValue(null)]
TEDBConfigObject TargetObject, [DefaultParameterValue('!'), In]
char StatementTerminator) {
    switch (OperationType) {
 case 0:
 {
        FAlterSQL = GetCreateSQL(true, false, false);
      }
break;
 case 1:
 {
        // Compares without IDs. An identical target yields an empty statement; otherwise the
        // statement is ALTER plus the target's SQL and any changed description.
        if (!Compare(TargetObject, false)) {
    FAlterSQL = "ALTER " + (TargetObject as TEDBTrigger).GetSQL(false) + GetExtensionsAlterSQL(
      TargetObject as TEDBTrigger);
}
    else {
    FAlterSQL = "";
}
      }
break;
 case 2:
 {
        FAlterSQL = GetDropSQL(true, false);
      }
break;
 }
}

/// <summary>
/// Sums the base size with every owned collection and expression.
/// </summary>
protected internal override int GetMemorySize() {
    int outResult = default;
      outResult = base.GetMemorySize();
      outResult += FTriggerColumns.MemorySize;
      outResult += FConditionExpr.MemorySize;
      outResult += FDefinition.MemorySize;
      outResult += FReferencedOldRowColumns.MemorySize;
      outResult += FReferencedNewRowColumns.MemorySize;
      outResult += FReferencedFunctions.MemorySize;
      outResult += FReferencedProcedures.MemorySize;
      return outResult;
}

/// <summary>
/// Unlike the size, the count adds only the trigger columns to the base count.
/// </summary>
protected internal override int GetMemoryCount() {
    int outResult = default;
      outResult = base.GetMemoryCount();
      outResult += FTriggerColumns.MemoryCount;
      return outResult;
}

/// <summary>
/// Starts enabled and creates all owned collections and expressions. The lists are parented to this
/// trigger, and the expressions receive the owner catalog.
/// </summary>
public TEDBTrigger(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
: base(OwnerConfig, OwnerCatalog) {
      FEnabled = true;
      FTriggerColumns = new TEDBTriggerColumns(OwnerConfig, OwnerCatalog);
          FTriggerColumns.Parent = this;

          FConditionExpr = new TEDBTriggerExpr(this as TEDBConfigObject);
          FConditionExpr.Catalog = OwnerCatalog;

          FDefinition = new TEDBTriggerRoutine(this as TEDBConfigObject);
          FDefinition.Catalog = OwnerCatalog;

          FReferencedOldRowColumns = new TEDBSelectedColumns(OwnerConfig);
          FReferencedOldRowColumns.Parent = this;

          FReferencedNewRowColumns = new TEDBSelectedColumns(OwnerConfig);
          FReferencedNewRowColumns.Parent = this;

          FReferencedFunctions = new TEDBSelectedFunctions(OwnerConfig);
          FReferencedFunctions.Parent = this;

          FReferencedProcedures = new TEDBSelectedProcedures(OwnerConfig);
FReferencedProcedures.Parent = this;

// The initial routine version is the config version at construction. Load keeps it when the stream
// predates routine versions.
FRoutineVersion = ConfigVersion;    
      }

/// <summary>
/// Frees owned objects in reverse creation order before the base. The Disposed_ flag makes a second
/// call do nothing.
/// </summary>
public override void Dispose() {
    if (!Disposed_) {
object dispResult1 = FReferencedProcedures; edbcommon.FreeAndNil(ref
          dispResult1); FReferencedProcedures = dispResult1 as TEDBSelectedProcedures;
          object dispResult2 = FReferencedFunctions; edbcommon.FreeAndNil(ref
          dispResult2); FReferencedFunctions = dispResult2 as TEDBSelectedFunctions;
          object dispResult3 = FReferencedNewRowColumns; edbcommon.FreeAndNil(ref
          dispResult3); FReferencedNewRowColumns = dispResult3 as TEDBSelectedColumns;
          object dispResult4 = FReferencedOldRowColumns; edbcommon.FreeAndNil(ref
          dispResult4); FReferencedOldRowColumns = dispResult4 as TEDBSelectedColumns;
          object dispResult5 = FDefinition; edbcommon.FreeAndNil(ref dispResult5);
          FDefinition = dispResult5 as TEDBTriggerRoutine; object dispResult6 = FConditionExpr;
          edbcommon.FreeAndNil(ref dispResult6); FConditionExpr = dispResult6 as TEDBTriggerExpr;
          object dispResult7 = FTriggerColumns; edbcommon.FreeAndNil(ref dispResult7);
          FTriggerColumns = dispResult7 as TEDBTriggerColumns; base.Dispose();
          Disposed_ = true;
}
}

    /// <summary>
    /// Setting Enabled writes the field directly and does not set Modified.
    /// </summary>
    [Browsable(false)]
    public bool Enabled {
      get {
      bool outResult = FEnabled;
      return outResult;
}
      set {
      FEnabled = value;
}
}

    [Browsable(false)]
    public int ActionTime {
      get {
      int outResult = FActionTime;
      return outResult;
}
      set {
      SetActionTime(value);
}
}

    /// <summary>
/// The name of the action time for this trigger (Before, After, Instead Of or
    /// Error)
/// </summary>
    [Browsable(false)]
    public string ActionTimeName {
      get {
      string outResult = GetActionTimeName();
      return outResult;
}
    }

    [Browsable(false)]
    public int ActionType {
      get {
      int outResult = FActionType;
      return outResult;
}
      set {
      SetActionType(value);
}
}

    /// <summary>
/// The name of the action type for this trigger (Insert, Update, Delete, All or Load Update)
/// </summary>
    [Browsable(false)]
    public string ActionTypeName {
      get {
      string outResult = GetActionTypeName();
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBTriggerColumns TriggerColumns {
      get {
      TEDBTriggerColumns outResult = FTriggerColumns;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBTriggerExpr ConditionExpr {
      get {
      TEDBTriggerExpr outResult = FConditionExpr;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBTriggerRoutine Definition {
      get {
      TEDBTriggerRoutine outResult = FDefinition;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBSelectedColumns ReferencedOldRowColumns {
      get {
      TEDBSelectedColumns outResult = FReferencedOldRowColumns;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBSelectedColumns ReferencedNewRowColumns {
      get {
      TEDBSelectedColumns outResult = FReferencedNewRowColumns;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBSelectedFunctions ReferencedFunctions {
      get {
      TEDBSelectedFunctions outResult = FReferencedFunctions;
      return outResult;
}
    }

    [Browsable(false)]
    public TEDBSelectedProcedures ReferencedProcedures {
      get {
      TEDBSelectedProcedures outResult = FReferencedProcedures;
      return outResult;
}
    }

    [Browsable(false)]
    public bool PositionChanged {
      get {
      bool outResult = FPositionChanged;
      return outResult;
}
      set {
      FPositionChanged = value;
}
}

    [Browsable(false)]
    public int OldPosition {
      get {
      int outResult = FOldPosition;
      return outResult;
}
      set {
      FOldPosition = value;
}
}

    [Browsable(false)]
    public Currency RoutineVersion {
      get {
      Currency outResult = FRoutineVersion;
      return outResult;
}
    }

    /// <summary>
    /// Pairs with RestoreEnabled to undo a temporary change to Enabled. Restoring without saving
    /// first uses whatever FOldEnabled held, false at construction.
    /// </summary>
    public void SaveEnabled() {
    FOldEnabled = FEnabled;
}

public void RestoreEnabled() {
    FEnabled = FOldEnabled;
}

/// <summary>
/// Resets the base and the trigger columns; the other owned objects are untouched.
/// </summary>
public override void Reset() {
    base.Reset();
      FTriggerColumns.Reset();
}

/// <summary>
/// Copies action codes, columns, both expressions, all reference lists and the routine version only
/// when the source is a trigger. Enabled and position values are not copied.
/// </summary>
public override void Assign(TEDBConfigObject FromObject,
   [DefaultParameterValue(true)]
bool CopyReferences) {
    base.Assign(FromObject, CopyReferences);
      if (FromObject is TEDBTrigger) {
      FActionTime = (FromObject as TEDBTrigger).FActionTime;
          FActionType = (FromObject as TEDBTrigger).FActionType;
          FTriggerColumns.Assign((FromObject as TEDBTrigger).FTriggerColumns as TEDBConfigObject
    , CopyReferences);
          FConditionExpr.Assign((FromObject as TEDBTrigger).FConditionExpr as TEDBExpr,
          CopyReferences); FDefinition.Assign((FromObject as TEDBTrigger).FDefinition as TEDBExpr,
          CopyReferences); FReferencedOldRowColumns.Assign((FromObject as TEDBTrigger).
          FReferencedOldRowColumns as TEDBConfigObject, CopyReferences); FReferencedNewRowColumns.Assign((
          FromObject as TEDBTrigger).FReferencedNewRowColumns as TEDBConfigObject, CopyReferences);
          FReferencedFunctions.Assign((FromObject as TEDBTrigger).FReferencedFunctions as TEDBConfigObject
          , CopyReferences); FReferencedProcedures.Assign((FromObject as TEDBTrigger).FReferencedProcedures as TEDBConfigObject
          , CopyReferences); FRoutineVersion = (FromObject as TEDBTrigger).FRoutineVersion;
}
}

/// <summary>
/// Triggers are equal when the base matches and the codes, trigger columns, condition and
/// definition match. Reference lists, Enabled and RoutineVersion are ignored, and CompareID reaches
/// only the column comparison.
/// </summary>
public override bool Compare(TEDBConfigObject ObjectToCompare,
   [DefaultParameterValue(true)]
bool CompareID) {
    bool outResult = default;
      outResult = base.Compare(ObjectToCompare, CompareID);
      if (outResult && ObjectToCompare is TEDBTrigger) {
      if ((FActionTime != (ObjectToCompare as TEDBTrigger).FActionTime) ||
      (FActionType != (ObjectToCompare as TEDBTrigger).FActionType) ||
      (!FTriggerColumns.Compare((ObjectToCompare as TEDBTrigger).FTriggerColumns as TEDBConfigObject
    , CompareID)) ||
      (!FConditionExpr.Compare((ObjectToCompare as TEDBTrigger).FConditionExpr as TEDBExpr)) ||
      (!FDefinition.Compare((ObjectToCompare as TEDBTrigger).FDefinition as TEDBExpr))) {
      outResult = false;
}
    }
  return outResult;
}

/// <summary>
/// The write order must match Load: base, time, type, update-only columns, condition, definition,
/// routine version. CRCOnly is passed only to the base and the columns.
/// </summary>
public override void Save(TEDBMemoryStream Stream,
   [DefaultParameterValue(false)]
bool CRCOnly) {
    base.Save(Stream, CRCOnly);
      Stream.WriteInteger(FActionTime);
      Stream.WriteInteger(FActionType);
      // Columns are written only for Update triggers, so Load must read the type first to know
      // whether they follow.
      if (FActionType == 2) {
      FTriggerColumns.Save(Stream, CRCOnly);
}
    FConditionExpr.Save(Stream);
      FDefinition.Save(Stream);
      Stream.WriteCurrency(FRoutineVersion);
}

/// <summary>
/// Reads fields in the order Save writes them. The column block is read only when the type just
/// read is 2.
/// </summary>
public override void Load(TEDBMemoryStream Stream) {
    base.Load(Stream);
      FActionTime = Stream.ReadInteger();
      FActionType = Stream.ReadInteger();
      if (FActionType == 2) {
      (FTriggerColumns as TEDBConfigObjects).Load(Stream);
}
    (FConditionExpr as TEDBCompiledExpr).Load(Stream);
      (FDefinition as TEDBCompiledExpr).Load(Stream);
      // Streams with a ConfigVersion below 2.04 carry no routine version, so the value from
      // construction is kept.
      if (ConfigVersion >= (Currency)2.04) {
      FRoutineVersion = Stream.ReadCurrency();
}
}

/// <summary>
/// Raises an error for an action time outside 1 to 4 or an action type outside 1 to 5. With time 5,
/// only the time error is raised.
/// </summary>
public override void Validate() {
    base.Validate();
      int testVar = FActionTime;
      if (testVar < 1 || testVar >= 5) {
 TriggerActionTimeError();
}
    int testVar2 = FActionType;
      if (testVar2 < 1 || testVar2 >= 6) {
TriggerActionTypeError();
}
}

public override void Compile() {
    FDefinition.Compile();
      if (asp(FConditionExpr.Expression, "") != 0) {
      FConditionExpr.Compile();
}
}

public override void Decompile() {
    FDefinition.Decompile();
      if (asp(FConditionExpr.Expression, "") != 0) {
      FConditionExpr.Decompile();
}
}

/// ------------------------------------------------------------------------
/// <summary>
/// Builds a SQL statement to recreate the trigger
/// </summary>
/// ------------------------------------------------------------------------
public override string GetCreateSQL(
   [DefaultParameterValue(true)]
bool IncludeDependentObjects,
   [DefaultParameterValue(false)]
bool DependentObjectsOnly,
   [DefaultParameterValue(false)]
bool Restricted) {
    string outResult = default;
      outResult = "CREATE " + GetSQL(true);
      return outResult;
}

/// ------------------------------------------------------------------------
/// <summary>
/// Returns the SQL statement built to alter the trigger
/// </summary>
/// ------------------------------------------------------------------------
public override string GetAlterSQL() {
    string outResult = default;
      outResult = FAlterSQL;
      return outResult;
}

/// ------------------------------------------------------------------------
/// <summary>
/// Builds a SQL statement to drop the trigger
/// </summary>
/// ------------------------------------------------------------------------
public override string GetDropSQL(
   [DefaultParameterValue(true)]
bool IncludeDependentObjects,
   [DefaultParameterValue(false)]
bool DependentObjectsOnly) {
    // Uses the parent's name for the FROM clause, for example DROP TRIGGER "T" FROM "Orders".
    string outResult = default;
      outResult = "DROP TRIGGER " + edbstring.QuotedString(Name, '"') + " FROM " + edbstring.QuotedString(
      ParentName, '"');
      return outResult;
}
}
}
