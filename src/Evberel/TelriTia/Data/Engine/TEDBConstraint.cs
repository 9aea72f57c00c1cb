/*
 * Models one table constraint in the catalog: a primary key (type 1), foreign key (2), unique (3)
 * or check (4), with the sub-objects each kind needs. SetConstraintType, Assign and Load create
 * the collections for the current type, and Assign and Load also free those of the other types.
 * Related objects (enforcing index, target table, target constraint) are stored as integer IDs.
 * They are resolved lazily into cached references, which ResetReferences clears. Save writes the
 * same field order that Load reads back. The class also emits CREATE, ALTER and DROP SQL
 * fragments, tracks dependencies and computes alter states.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine {
/// <summary>
/// TEDBConstraint Is An Object That Defines A Database Structural Constraint.
/// </summary>
[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
public class TEDBConstraint : TEDBCatalogObject {
  
  /// <summary>
  /// Class-reference object for TEDBConstraint: the constructor records TEDBConstraint's type
  /// handle and sets fc.abs as its parent, and xg builds a new TEDBConstraint for a given config
  /// and catalog.
  /// </summary>
  [CLSCompliant(false)]
  [ComVisible(false)]
  public class ft : TEDBCatalogObject.fc {
    public static TEDBConstraint.ft acj;
    
    public ft() {
      FInstanceTypeHandle = typeof(TEDBConstraint).TypeHandle;
      FClassParent = TEDBCatalogObject.fc.abs;
    }
    
    /// <summary>
    /// Creates the single shared instance in acj, then forces TEDBConstraint's own static
    /// constructor to run so that class is initialised as well.
    /// </summary>
    static ft() {
      ft.acj = new ft();
      RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraint).TypeHandle);
    }
    
    public override System.Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
      object  Result = new TEDBConstraint(OwnerConfig, OwnerCatalog);
      return Result;
    }
    
  }
  
  /// <summary>
  /// Constraint kind: 1 primary key, 2 foreign key, 3 unique, 4 check; Validate rejects any other
  /// value.
  /// </summary>
  internal int FConstraintType;

  /// <summary>
  /// Key columns, used by primary key, unique and foreign key constraints; the foreign key frees
  /// below leave it alone for types 1 and 3, and the primary/unique frees leave it alone for type
  /// 2.
  /// </summary>
  internal TEDBConstraintColumns FConstraintColumns;

  /// <summary>
  /// Cached enforcing index object; only FEnforcingIndexID is saved, and GetEnforcingIndex fills
  /// this cache from the owning table's indexes on first use.
  /// </summary>
  internal TEDBIndex FEnforcingIndex;

  internal int FEnforcingIndexID;

  /// <summary>
  /// Cached referenced table for a foreign key, resolved from FTargetTableID by GetTargetTable and
  /// cleared by ResetReferences.
  /// </summary>
  internal TEDBBaseTable FTargetTable;

  internal int FTargetTableID;

  /// <summary>
  /// Referenced columns in the target table; only created for foreign keys.
  /// </summary>
  internal TEDBTargetTableColumns FTargetTableColumns;

  /// <summary>
  /// Cached referenced constraint in the target table, resolved from FTargetTableConstraintID.
  /// </summary>
  internal TEDBConstraint FTargetTableConstraint;

  internal int FTargetTableConstraintID;

  /// <summary>
  /// List of constraints elsewhere that point at this primary or unique key; created only for types
  /// 1 and 3.
  /// </summary>
  internal TEDBSourceConstraints FSourceConstraints;

  /// <summary>
  /// Foreign key update action code: 0 No Action, 1 Cascade, 2 Set Null, 3 Set Default, 4 Restrict
  /// (see GetCreateActionName); Validate accepts only 0 and 4.
  /// </summary>
  internal int FUpdateAction;

  internal int FDeleteAction;

  /// <summary>
  /// Check constraint expression plus the columns and functions it references; these three exist
  /// only for type 4.
  /// </summary>
  internal TEDBCheckExpr FCheckExpr;

  internal TEDBSelectedColumns FReferencedCheckColumns;

  internal TEDBSelectedFunctions FReferencedCheckFunctions;

  /// <summary>
  /// Optional custom error code; when nonzero, GetSQL emits an ERROR CODE ... MESSAGE clause.
  /// </summary>
  internal int FErrorCode;

  internal string FErrorMessage;

  /// <summary>
  /// Set to true by GetAlterState; readable and writable through Altered.
  /// </summary>
  internal bool FAltered;

  /// <summary>
  /// SQL text produced by BuildAlterSQL and returned unchanged by GetAlterSQL.
  /// </summary>
  internal string FAlterSQL;

  /// <summary>
  /// Only acts on a real change. It creates the collections the new type needs, reusing any already
  /// present, and marks the object modified. Collections of the previous type are not freed here.
  /// </summary>
  internal void SetConstraintType(int Value) {
    if (Value != FConstraintType) {
      FConstraintType = Value;
      switch (FConstraintType) {
        case 1 : 
        case 3 : 
          CreatePrimaryUniqueObjects();
          break;
        case 2 : 
          CreateForeignObjects();
          break;
        case 4 : 
          CreateCheckObjects();
          break;
      }
      Modified = true;
    }
  }
  
  /// <summary>
  /// Lowercase descriptive name used in messages; returns null for an unknown type, since no case
  /// matches.
  /// </summary>
  internal string GetConstraintTypeName() {
    string  Result = default(string);
    switch (FConstraintType) {
      case 1 : 
        Result = "primary key constraint";
        break;
      case 2 : 
        Result = "foreign key constraint";
        break;
      case 3 : 
        Result = "unique constraint";
        break;
      case 4 : 
        Result = "check constraint";
        break;
    }
    return Result;
  }
  
  internal TEDBIndex GetEnforcingIndex() {
    TEDBIndex  Result = default(TEDBIndex);
    if (FEnforcingIndex == null) {
      // Parent.Parent is treated as the owning base table; its index list is searched by the
      // stored ID and the result is cached until ResetReferences.
      FEnforcingIndex = ((TEDBBaseTable)(Parent.Parent)).Indexes.FindByID(FEnforcingIndexID, true) as TEDBIndex;
    }
    Result = FEnforcingIndex;
    return Result;
  }
  
  internal bool GetEnforcingIndexSet() {
    bool  Result = default(bool);
    // A zero ID means no enforcing index has been assigned.
    Result = FEnforcingIndexID != 0;
    return Result;
  }
  
  /// <summary>
  /// Caches the object even when the ID is unchanged, but marks the constraint modified only when
  /// the ID differs.
  /// </summary>
  internal void SetEnforcingIndex(TEDBIndex Value) {
    FEnforcingIndex = Value;
    if (FEnforcingIndex.ID != FEnforcingIndexID) {
      FEnforcingIndexID = FEnforcingIndex.ID;
      Modified = true;
    }
  }
  
  internal TEDBSchema GetTargetSchema() {
    TEDBSchema  Result = default(TEDBSchema);
    // Target tables are looked up in the owning table's schema, so foreign keys resolve within
    // that schema only.
    Result = ((TEDBBaseTable)(Parent.Parent)).Schema;
    return Result;
  }
  
  internal TEDBBaseTable GetTargetTable() {
    TEDBBaseTable  Result = default(TEDBBaseTable);
    if (FTargetTable == null) {
      // Finds the table by ID in the regular table list. If that table is in maintenance, the
      // lookup is repeated in the temporary tables with the same ID, so the maintenance copy is
      // used instead.
      FTargetTable = TargetSchema.Tables.FindByID(FTargetTableID, true) as TEDBBaseTable;
      if (FTargetTable.Maintaining) {
        FTargetTable = TargetSchema.TemporaryTables.FindByID(FTargetTableID, true) as TEDBBaseTable;
      }
    }
    Result = FTargetTable;
    return Result;
  }
  
  internal void SetTargetTable(TEDBBaseTable Value) {
    // Raises TargetTableError when exactly one of the two tables is session-temporary. The error
    // is skipped if either table is both session-temporary and under maintenance. For example, a
    // temporary table in maintenance may reference a normal table.
    if (Value.TemporaryForSession != ((TEDBBaseTable)(Parent.Parent)).TemporaryForSession) {
      if (! Value.TemporaryForSession || ! Value.Maintenance) {
        if (! ((TEDBBaseTable)(Parent.Parent)).TemporaryForSession || ! ((TEDBBaseTable)(Parent.Parent)).Maintenance) {
          TargetTableError();
        }
      }
    }
    // The reference is cached even when TargetTableError returns without throwing; the ID, and the
    // modified flag, change only when the new table's ID differs.
    FTargetTable = Value;
    if (FTargetTable.ID != FTargetTableID) {
      FTargetTableID = FTargetTable.ID;
      Modified = true;
    }
  }
  
  internal TEDBConstraint GetTargetTableConstraint() {
    TEDBConstraint  Result = default(TEDBConstraint);
    if (FTargetTableConstraint == null) {
      FTargetTableConstraint = TargetTable.Constraints.FindByID(FTargetTableConstraintID, true) as TEDBConstraint;
    }
    Result = FTargetTableConstraint;
    return Result;
  }
  
  /// <summary>
  /// Same pattern as SetEnforcingIndex: cache the object, then update the stored ID and modified
  /// flag only on a new ID.
  /// </summary>
  internal void SetTargetTableConstraint(TEDBConstraint Value) {
    FTargetTableConstraint = Value;
    if (FTargetTableConstraint.ID != FTargetTableConstraintID) {
      FTargetTableConstraintID = FTargetTableConstraint.ID;
      Modified = true;
    }
  }
  
  internal void SetUpdateAction(int Value) {
    if (Value != FUpdateAction) {
      FUpdateAction = Value;
      Modified = true;
    }
  }
  
  internal void SetDeleteAction(int Value) {
    if (Value != FDeleteAction) {
      FDeleteAction = Value;
      Modified = true;
    }
  }
  
  internal void SetErrorCode(int Value) {
    if (Value != FErrorCode) {
      FErrorCode = Value;
      Modified = true;
    }
  }
  
  internal void SetErrorMessage([In]string Value) {
    // asp returns nonzero when the two strings differ, so equal messages leave the modified flag
    // untouched.
    if (Borland.Delphi.Units.System.asp(Value, FErrorMessage) != 0) {
      FErrorMessage = Value;
      Modified = true;
    }
  }
  
  /// <summary>
  /// Idempotent: each collection is built only if missing and parented to this constraint so it can
  /// reach the owning table.
  /// </summary>
  internal void CreatePrimaryUniqueObjects() {
    if (FConstraintColumns == null) {
      FConstraintColumns = new TEDBConstraintColumns(Config, Catalog);
      FConstraintColumns.Parent = this;
    }
    if (FSourceConstraints == null) {
      FSourceConstraints = new TEDBSourceConstraints(Config, Catalog);
      FSourceConstraints.Parent = this;
    }
  }
  
  internal void FreePrimaryUniqueObjects() {
    object  TempObject = default(object);
    // Foreign keys share FConstraintColumns, so when the current type is 2 the columns survive and
    // only the source constraint list is freed.
    if (FConstraintType != 2) {
      TempObject = FConstraintColumns;
      // FreeAndNil works through an object variable, so the field is copied out, freed, and the
      // cast result is written back as null.
      edbcommon.FreeAndNil(ref TempObject);
      FConstraintColumns = TempObject as TEDBConstraintColumns;
    }
    TempObject = FSourceConstraints;
    edbcommon.FreeAndNil(ref TempObject);
    FSourceConstraints = TempObject as TEDBSourceConstraints;
  }
  
  internal void CreateForeignObjects() {
    if (FConstraintColumns == null) {
      FConstraintColumns = new TEDBConstraintColumns(Config, Catalog);
      FConstraintColumns.Parent = this;
    }
    if (FTargetTableColumns == null) {
      FTargetTableColumns = new TEDBTargetTableColumns(Config, Catalog);
      FTargetTableColumns.Parent = this;
    }
  }
  
  internal void FreeForeignObjects() {
    object  TempObject = default(object);
    // Primary and unique keys keep their constraint columns; every other type, including check,
    // has them freed together with the target columns.
    switch (FConstraintType) {
      case 1 : 
        break;
      case 3 : 
        break;
      default: 
        TempObject = FConstraintColumns;
        edbcommon.FreeAndNil(ref TempObject);
        FConstraintColumns = TempObject as TEDBConstraintColumns;
        break;
    }
    TempObject = FTargetTableColumns;
    edbcommon.FreeAndNil(ref TempObject);
    FTargetTableColumns = TempObject as TEDBTargetTableColumns;
  }
  
  internal void CreateCheckObjects() {
    if (FCheckExpr == null) {
      // The check expression is created with this constraint as owner, and then given the catalog;
      // the column and function lists are parented to this constraint.
      FCheckExpr = new TEDBCheckExpr(this);
      FCheckExpr.Catalog = Catalog;
    }
    if (FReferencedCheckColumns == null) {
      FReferencedCheckColumns = new TEDBSelectedColumns(Config);
      FReferencedCheckColumns.Parent = this;
    }
    if (FReferencedCheckFunctions == null) {
      FReferencedCheckFunctions = new TEDBSelectedFunctions(Config);
      FReferencedCheckFunctions.Parent = this;
    }
  }
  
  internal void FreeCheckObjects() {
    object  TempObject = default(object);
    // Frees the three check objects in reverse order of creation, leaving each field null.
    TempObject = FReferencedCheckFunctions;
    edbcommon.FreeAndNil(ref TempObject);
    FReferencedCheckFunctions = TempObject as TEDBSelectedFunctions;
    TempObject = FReferencedCheckColumns;
    edbcommon.FreeAndNil(ref TempObject);
    FReferencedCheckColumns = TempObject as TEDBSelectedColumns;
    TempObject = FCheckExpr;
    edbcommon.FreeAndNil(ref TempObject);
    FCheckExpr = TempObject as TEDBCheckExpr;
  }
  
  protected internal override string GetTypeName() {
    string  Result = default(string);
    Result = "constraint";
    return Result;
  }
  
  protected internal virtual void ConstraintTypeError() {
    ValidateError("The constraint type is invalid", 0, 0);
  }
  
  protected internal virtual void ConstraintActionError() {
    ValidateError("The constraint update or delete action is invalid or not supported", 0, 0);
  }
  
  protected internal void TargetTableError() {
    ValidateError("Foreign keys cannot be established between temporary tables and non-temporary tables", 0, 0);
  }
  
  /// <summary>
  /// Called for column tokens of the check expression; only tokens without a SourceToken are
  /// recorded, using Token.Position as the index into the owning table's columns.
  /// </summary>
  protected internal void ColumnFound(TEDBExprToken Token) {
    if (Token.SourceToken == null) {
      FReferencedCheckColumns.Add(((TEDBBaseTable)(Parent.Parent)).Columns[Token.Position]);
    }
  }
  
  /// <summary>
  /// Only user-defined function tokens are recorded, indexed by Token.Position into the catalog's
  /// default schema functions.
  /// </summary>
  protected internal void FunctionFound(TEDBExprToken Token) {
    if (Token.TokenOperator == TEDBTokenOperator.toUDF) {
      FReferencedCheckFunctions.Add(Catalog.DefaultSchema.Functions[Token.Position]);
    }
  }
  
  /// <summary>
  /// Skips unchanged values so an identical Hidden setting does not mark the object modified.
  /// </summary>
  protected internal override void SetHidden(bool Value) {
    if (Value != Hidden) {
      base.SetHidden(Value);
      Modified = true;
    }
  }
  
  /// <summary>
  /// Propagates the flag to the child collections of the current type. Check constraints have no
  /// propagation here, and the child collections must exist for types 1 to 3.
  /// </summary>
  protected internal override void SetSystemObject(bool Value) {
    base.SetSystemObject(Value);
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FConstraintColumns.SetSystemObject(Value);
        FSourceConstraints.SetSystemObject(Value);
        break;
      case 2 : 
        FConstraintColumns.SetSystemObject(Value);
        FTargetTableColumns.SetSystemObject(Value);
        break;
    }
  }
  
  /// <summary>
  /// Same propagation pattern as SetSystemObject, for the Temporary flag.
  /// </summary>
  protected internal override void SetTemporary(bool Value) {
    base.SetTemporary(Value);
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FConstraintColumns.SetTemporary(Value);
        FSourceConstraints.SetTemporary(Value);
        break;
      case 2 : 
        FConstraintColumns.SetTemporary(Value);
        FTargetTableColumns.SetTemporary(Value);
        break;
    }
  }
  
  /// <summary>
  /// Same propagation pattern as SetSystemObject, for the session-temporary flag.
  /// </summary>
  protected internal override void SetTemporaryForSession(bool Value) {
    base.SetTemporaryForSession(Value);
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FConstraintColumns.SetTemporaryForSession(Value);
        FSourceConstraints.SetTemporaryForSession(Value);
        break;
      case 2 : 
        FConstraintColumns.SetTemporaryForSession(Value);
        FTargetTableColumns.SetTemporaryForSession(Value);
        break;
    }
  }
  
  /// <summary>
  /// Drops every cached object reference; the next access of EnforcingIndex, TargetTable or
  /// TargetTableConstraint looks it up again by ID.
  /// </summary>
  protected internal override void ResetReferences() {
    base.ResetReferences();
    FEnforcingIndex = null;
    FTargetTable = null;
    FTargetTableConstraint = null;
  }
  
  protected internal override void SetDependencies() {
    TEDBSchema  TempSchema = default(TEDBSchema);
    // Dependencies are registered by asking the default schema's virtual tables to add their
    // dependencies to this constraint.
    TempSchema = Catalog.DefaultSchema;
    TempSchema.VirtualTables.AddDependenciesToObject(this);
  }
  
  protected internal override TEDBConfigObject GetDependencyParentObject() {
    TEDBConfigObject  Result = default(TEDBConfigObject);
    // For dependency purposes the constraint belongs to the object two levels up, the owning
    // table.
    Result = Parent.Parent;
    return Result;
  }
  
  protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject) {
    // Compile runs first; it only does anything for check constraints.
    Compile();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        // Primary and unique keys depend on their enforcing index when its ID matches, and also on
        // whatever their columns depend on.
        if (TargetObject is TEDBIndex && FEnforcingIndexID == TargetObject.ID) {
          TargetObject.Dependencies.Add(this);
        }
        FConstraintColumns.AddDependenciesToObject(TargetObject);
        break;
      case 2 : 
        // A foreign key depends on a matching enforcing index, target table or target constraint,
        // checked by both type and ID, plus its column dependencies.
        if (TargetObject is TEDBIndex && FEnforcingIndexID == TargetObject.ID || TargetObject is TEDBBaseTable && FTargetTableID == TargetObject.ID || TargetObject is TEDBConstraint && FTargetTableConstraintID == TargetObject.ID) {
          TargetObject.Dependencies.Add(this);
        }
        FConstraintColumns.AddDependenciesToObject(TargetObject);
        break;
      case 4 : 
        // Check constraints forward only column and function targets to their referenced lists.
        if (TargetObject is TEDBColumn) {
          FReferencedCheckColumns.AddDependenciesToObject(TargetObject);
        }
        if (TargetObject is TEDBFunction) {
          FReferencedCheckFunctions.AddDependenciesToObject(TargetObject);
        }
        break;
    }
  }
  
  /// <summary>
  /// Rewrites stored IDs that point at TargetObject to NewID after that object is renumbered; the
  /// child collections are updated too.
  /// </summary>
  protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID) {
    Compile();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        if (TargetObject is TEDBIndex && FEnforcingIndexID == TargetObject.ID) {
          FEnforcingIndexID = NewID;
        }
        FConstraintColumns.ResetDependenciesToObject(TargetObject, NewID);
        FSourceConstraints.ResetDependenciesToObject(TargetObject, NewID);
        break;
      case 2 : 
        // The else-if chain remaps at most one of the three foreign key IDs per call, chosen by
        // the target's type.
        if (TargetObject is TEDBIndex && FEnforcingIndexID == TargetObject.ID) {
          FEnforcingIndexID = NewID;
        }
        else  if (TargetObject is TEDBBaseTable && FTargetTableID == TargetObject.ID) {
          FTargetTableID = NewID;
        }
        else  if (TargetObject is TEDBConstraint && FTargetTableConstraintID == TargetObject.ID) {
          FTargetTableConstraintID = NewID;
        }
        FConstraintColumns.ResetDependenciesToObject(TargetObject, NewID);
        FTargetTableColumns.ResetDependenciesToObject(TargetObject, NewID);
        break;
      case 4 : 
        if (TargetObject is TEDBColumn) {
          FReferencedCheckColumns.ResetDependenciesToObject(TargetObject, NewID);
        }
        if (TargetObject is TEDBFunction) {
          FReferencedCheckFunctions.ResetDependenciesToObject(TargetObject, NewID);
        }
        break;
    }
  }
  
  protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, [In]string NewName) {
    Compile();
    // Only check constraints embed names in text. If the renamed column or function is referenced,
    // its symbols in the expression are rewritten from the old to the new name.
    if (FConstraintType == 4) {
      if (TargetObject is TEDBColumn && FReferencedCheckColumns.FindByID(TargetObject.ID, false) != null) {
        FCheckExpr.RenameSymbols(TEDBTokenType.ttCOLUMNREF, TargetObject.Name, NewName);
        Modified = true;
      }
      if (TargetObject is TEDBFunction && FReferencedCheckFunctions.FindByID(TargetObject.ID, false) != null) {
        FCheckExpr.RenameSymbols(TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName);
        Modified = true;
      }
    }
  }
  
  protected internal void CheckTargetTable(int TargetTableID) {
    // Fills in the target table ID only when none is set yet (0); an existing ID is never
    // overwritten.
    if (FTargetTableID == 0) {
      FTargetTableID = TargetTableID;
      Modified = true;
    }
  }
  
  protected internal void SetupCheckExpressionReferences() {
    TEDBSelectedColumns  TempColumns = default(TEDBSelectedColumns);
    TEDBSelectedFunctions  TempFunctions = default(TEDBSelectedFunctions);
    // Sorting by ID before RemoveDuplicates lets repeated references collapse, e.g. a column used
    // twice in the expression ends up listed once.
    TempColumns = FReferencedCheckColumns;
    TempColumns.SortByID();
    TempColumns.RemoveDuplicates();
    TempFunctions = FReferencedCheckFunctions;
    TempFunctions.SortByID();
    TempFunctions.RemoveDuplicates();
  }
  
  /// <summary>
  /// Empties both reference lists, e.g. before the expression is parsed again.
  /// </summary>
  protected internal void ClearCheckExpressionReferences() {
    FReferencedCheckColumns.Clear();
    FReferencedCheckFunctions.Clear();
  }
  
  /// <summary>
  /// Builds the constraint body after the name. Example foreign key: FOREIGN KEY ("A") REFERENCES
  /// "T" ("B"), then a new line with "ON UPDATE NO ACTION ON DELETE RESTRICT". A check constraint
  /// gives CHECK followed by the expression text. Error and description clauses follow when set.
  /// </summary>
  protected internal string GetSQL([DefaultParameterValue(false), In ]bool IncludeExtensions) {
    string  Result = default(string);
    Result = edbstring.UpperCaseString(GetCreateConstraintTypeName());
    // Every type except check lists its key columns in parentheses.
    if (FConstraintType != 4) {
      Result = string.Concat(Result, " (", FConstraintColumns.GetCreateSQL(true, false, false), ")");
    }
    switch (FConstraintType) {
      case 2 : 
        // Resolves TargetTable through the cache or lookup, and turns the action codes into
        // uppercase words; an unknown code yields an empty word.
        Result = string.Concat(Result, " REFERENCES ", edbstring.QuotedString(TargetTable.Name, '"'), " (", FTargetTableColumns.GetCreateSQL(true, false, false), ")", "\r\n", "   ON UPDATE ", edbstring.UpperCaseString(GetCreateActionName(FUpdateAction)), " ON DELETE ", edbstring.UpperCaseString(GetCreateActionName(FDeleteAction)));
        break;
      case 4 : 
        Result = string.Concat(Result, " ", FCheckExpr.Expression);
        break;
    }
    if (FErrorCode != 0) {
      Result = string.Concat(Result, "\r\n", "ERROR CODE ", edbstring.IntToString(FErrorCode));
      Result = string.Concat(Result, " MESSAGE ", edbstring.QuotedString(TrimCatalogExpression(FErrorMessage), '\''));
    }
    // The description clause is emitted only when extensions are requested and the description is
    // non-empty.
    if (IncludeExtensions && Borland.Delphi.Units.System.asp(Description, "") != 0) {
      Result = string.Concat(Result, "\r\n", "DESCRIPTION ", edbstring.QuotedString(TrimCatalogExpression(Description), '\''));
    }
    return Result;
  }
  
  protected internal string GetExtensionsAlterSQL(TEDBConstraint TargetConstraint) {
    string  Result = default(string);
    // Emits a DESCRIPTION clause only when the target's description differs; otherwise the result
    // stays null.
    if (Borland.Delphi.Units.System.asp(TargetConstraint.Description, Description) != 0) {
      Result = string.Concat(Result, "\r\n", "DESCRIPTION ", edbstring.QuotedString(TrimCatalogExpression(TargetConstraint.Description), '\''));
    }
    return Result;
  }
  
  /// <summary>
  /// OperationType 0 builds ADD, 1 builds ALTER against TargetObject, and 2 builds DROP. The result
  /// is stored in FAlterSQL for GetAlterSQL to return. Other values leave FAlterSQL unchanged.
  /// </summary>
  protected internal override void BuildAlterSQL(int OperationType, [DefaultParameterValue(null), In ]TEDBConfigObject TargetObject, [DefaultParameterValue('!'), In ]char StatementTerminator) {
    switch (OperationType) {
      case 0 : 
        FAlterSQL = string.Concat("ADD ", GetCreateSQL(true, false, false));
        break;
      case 1 : 
        // Compares without IDs; identical definitions produce an empty alter string.
        if (! Compare(TargetObject, false)) {
          // A primary key whose name changed is renamed first, and then altered under the new name
          // using the target's definition.
          if (FConstraintType == 1 && ! edbstring.SameString(Name, TargetObject.Name)) {
            FAlterSQL = string.Concat("RENAME CONSTRAINT ", edbstring.QuotedString(Name, '"'), " TO ", edbstring.QuotedString(((TEDBConstraint)(TargetObject)).Name, '"'), ",", "\r\n", "ALTER CONSTRAINT ", edbstring.QuotedString(((TEDBConstraint)(TargetObject)).Name, '"'), " AS ", ((TEDBConstraint)(TargetObject)).GetSQL(false), GetExtensionsAlterSQL(((TEDBConstraint)(TargetObject))));
          }
          else {
            FAlterSQL = string.Concat("ALTER CONSTRAINT ", edbstring.QuotedString(Name, '"'), " AS ", ((TEDBConstraint)(TargetObject)).GetSQL(false), GetExtensionsAlterSQL(((TEDBConstraint)(TargetObject))));
          }
        } else {
          FAlterSQL = "";
        }
        break;
      case 2 : 
        // DROP text for the constraint, built with dependent objects included.
        FAlterSQL = GetDropSQL(true, false);
        break;
    }
  }
  
  /// <summary>
  /// Sums the base size, the child collections of the current type, and the error message string
  /// size.
  /// </summary>
  protected internal override int GetMemorySize() {
    int  Result = default(int);
    Result = base.GetMemorySize();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        Result = Result + FConstraintColumns.MemorySize;
        Result = Result + FSourceConstraints.MemorySize;
        break;
      case 2 : 
        Result = Result + FConstraintColumns.MemorySize;
        Result = Result + FTargetTableColumns.MemorySize;
        break;
      case 4 : 
        Result = Result + FCheckExpr.MemorySize;
        Result = Result + FReferencedCheckColumns.MemorySize;
        Result = Result + FReferencedCheckFunctions.MemorySize;
        break;
    }
    Result = Result + edbstring.StringSize(FErrorMessage);
    return Result;
  }
  
  /// <summary>
  /// Counts include children only for key types; check constraint objects add nothing to the count.
  /// </summary>
  protected internal override int GetMemoryCount() {
    int  Result = default(int);
    Result = base.GetMemoryCount();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        Result = Result + FConstraintColumns.MemoryCount;
        Result = Result + FSourceConstraints.MemoryCount;
        break;
      case 2 : 
        Result = Result + FConstraintColumns.MemoryCount;
        Result = Result + FTargetTableColumns.MemoryCount;
        break;
    }
    return Result;
  }
  
  public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true), In ]bool CopyReferences) {
    base.Assign(FromObject, CopyReferences);
    // Sets the type directly, bypassing SetConstraintType, then frees the other types' collections
    // and creates its own before copying. The order matters: for type 2, FreePrimaryUniqueObjects
    // keeps the shared column list.
    if (FromObject is TEDBConstraint) {
      FConstraintType = ((TEDBConstraint)(FromObject)).FConstraintType;
      switch (FConstraintType) {
        case 1 : 
        case 3 : 
          FreeForeignObjects();
          FreeCheckObjects();
          CreatePrimaryUniqueObjects();
          FConstraintColumns.Assign(((TEDBConstraint)(FromObject)).FConstraintColumns, CopyReferences);
          FEnforcingIndexID = ((TEDBConstraint)(FromObject)).FEnforcingIndexID;
          FSourceConstraints.Assign(((TEDBConstraint)(FromObject)).FSourceConstraints, CopyReferences);
          break;
        case 2 : 
          FreePrimaryUniqueObjects();
          FreeCheckObjects();
          CreateForeignObjects();
          FConstraintColumns.Assign(((TEDBConstraint)(FromObject)).FConstraintColumns, CopyReferences);
          FEnforcingIndexID = ((TEDBConstraint)(FromObject)).FEnforcingIndexID;
          FTargetTableID = ((TEDBConstraint)(FromObject)).FTargetTableID;
          FTargetTableColumns.Assign(((TEDBConstraint)(FromObject)).FTargetTableColumns, CopyReferences);
          FTargetTableConstraintID = ((TEDBConstraint)(FromObject)).FTargetTableConstraintID;
          FUpdateAction = ((TEDBConstraint)(FromObject)).FUpdateAction;
          FDeleteAction = ((TEDBConstraint)(FromObject)).FDeleteAction;
          break;
        case 4 : 
          FreePrimaryUniqueObjects();
          FreeForeignObjects();
          CreateCheckObjects();
          FCheckExpr.Assign(((TEDBConstraint)(FromObject)).FCheckExpr, CopyReferences);
          break;
      }
      // Error code and message are copied for every constraint type.
      FErrorCode = ((TEDBConstraint)(FromObject)).FErrorCode;
      FErrorMessage = ((TEDBConstraint)(FromObject)).FErrorMessage;
    }
  }
  
  public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true), In ]bool CompareID) {
    bool  Result = default(bool);
    Result = base.Compare(ObjectToCompare, CompareID);
    if (Result && ObjectToCompare is TEDBConstraint) {
      // Type, error code and error message (via SameString) must match before any type-specific
      // comparison runs.
      if (FConstraintType != ((TEDBConstraint)(ObjectToCompare)).FConstraintType || FErrorCode != ((TEDBConstraint)(ObjectToCompare)).FErrorCode || ! edbstring.SameString(FErrorMessage, ((TEDBConstraint)(ObjectToCompare)).FErrorMessage)) {
        Result = false;
      }
      else {
        switch (FConstraintType) {
          case 1 : 
          case 3 : 
            // Enforcing index IDs are compared only when CompareID is true, so structurally equal
            // keys in different catalogs can still match.
            if (! FConstraintColumns.Compare(((TEDBConstraint)(ObjectToCompare)).FConstraintColumns, CompareID) || (CompareID && FEnforcingIndexID != ((TEDBConstraint)(ObjectToCompare)).FEnforcingIndexID)) {
              Result = false;
            }
            break;
          case 2 : 
            // When CompareID is false, target tables are compared by name, through TargetTable
            // lookups on both objects, instead of by ID. Actions are always compared.
            if (! FConstraintColumns.Compare(((TEDBConstraint)(ObjectToCompare)).FConstraintColumns, CompareID) || (CompareID && FEnforcingIndexID != ((TEDBConstraint)(ObjectToCompare)).FEnforcingIndexID) || (CompareID && FTargetTableID != ((TEDBConstraint)(ObjectToCompare)).FTargetTableID) || (! CompareID && ! edbstring.SameString(TargetTable.Name, ((TEDBConstraint)(ObjectToCompare)).TargetTable.Name)) || ! FTargetTableColumns.Compare(((TEDBConstraint)(ObjectToCompare)).FTargetTableColumns, CompareID) || (CompareID && FTargetTableConstraintID != ((TEDBConstraint)(ObjectToCompare)).FTargetTableConstraintID) || FUpdateAction != ((TEDBConstraint)(ObjectToCompare)).FUpdateAction || FDeleteAction != ((TEDBConstraint)(ObjectToCompare)).FDeleteAction) {
              Result = false;
            }
            break;
          case 4 : 
            if (! FCheckExpr.Compare(((TEDBConstraint)(ObjectToCompare)).FCheckExpr)) {
              Result = false;
            }
            break;
        }
      }
    }
    return Result;
  }
  
  public override bool Same(TEDBConfigObject ObjectToCompare) {
    bool  Result = default(bool);
    if (ObjectToCompare is TEDBConstraint) {
      // Different types are never the same; any two primary keys count as the same regardless of
      // name; other types defer to the base comparison.
      if (FConstraintType != ((TEDBConstraint)(ObjectToCompare)).FConstraintType) {
        Result = false;
      }
      else  if (FConstraintType == 1) {
        Result = true;
      }
      else {
        Result = base.Same(ObjectToCompare);
      }
    }
    else {
      Result = false;
    }
    return Result;
  }
  
  public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false), In ]bool CRCOnly) {
    base.Save(Stream, CRCOnly);
    // The type is written first so Load can build the right collections before reading the
    // type-specific data that follows.
    Stream.WriteInteger(FConstraintType);
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FConstraintColumns.Save(Stream, CRCOnly);
        Stream.WriteInteger(FEnforcingIndexID);
        FSourceConstraints.Save(Stream, CRCOnly);
        break;
      case 2 : 
        FConstraintColumns.Save(Stream, CRCOnly);
        Stream.WriteInteger(FEnforcingIndexID);
        Stream.WriteInteger(FTargetTableID);
        FTargetTableColumns.Save(Stream, CRCOnly);
        Stream.WriteInteger(FTargetTableConstraintID);
        Stream.WriteInteger(FUpdateAction);
        Stream.WriteInteger(FDeleteAction);
        break;
      case 4 : 
        FCheckExpr.Save(Stream);
        break;
    }
    Stream.WriteInteger(FErrorCode);
    Stream.WriteString(FErrorMessage, 0, false, 0);
  }
  
  /// <summary>
  /// Reads fields in exactly the order Save writes them. It frees the other types' collections and
  /// creates the needed ones before their Load calls.
  /// </summary>
  public override void Load(TEDBMemoryStream Stream) {
    base.Load(Stream);
    FConstraintType = Stream.ReadInteger();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FreeForeignObjects();
        FreeCheckObjects();
        CreatePrimaryUniqueObjects();
        FConstraintColumns.Load(Stream);
        FEnforcingIndexID = Stream.ReadInteger();
        FSourceConstraints.Load(Stream);
        break;
      case 2 : 
        FreePrimaryUniqueObjects();
        FreeCheckObjects();
        CreateForeignObjects();
        FConstraintColumns.Load(Stream);
        FEnforcingIndexID = Stream.ReadInteger();
        FTargetTableID = Stream.ReadInteger();
        FTargetTableColumns.Load(Stream);
        FTargetTableConstraintID = Stream.ReadInteger();
        FUpdateAction = Stream.ReadInteger();
        FDeleteAction = Stream.ReadInteger();
        break;
      case 4 : 
        FreePrimaryUniqueObjects();
        FreeForeignObjects();
        CreateCheckObjects();
        FCheckExpr.Load(Stream);
        break;
    }
    // Error code and message are read only for configuration version 2.04 or later; older stored
    // data ends after the type-specific part.
    if (ConfigVersion >= (Currency)2.04) {
      FErrorCode = Stream.ReadInteger();
      Stream.ReadString(ref FErrorMessage, false, 0);
    }
  }
  
  public override void Validate() {
    base.Validate();
    // Rejects any constraint type outside 1 to 4.
    switch (FConstraintType) {
      case 1 : 
      case 2 : 
      case 3 : 
      case 4 : 
        break;
      default: 
        ConstraintTypeError();
        break;
    }
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FSourceConstraints.Validate();
        break;
    }
    // Foreign keys accept only update and delete actions 0 (No Action) and 4 (Restrict); the
    // others raise ConstraintActionError.
    if (FConstraintType == 2) {
      switch (FUpdateAction) {
        case 0 : 
        case 4 : 
          break;
        default: 
          ConstraintActionError();
          break;
      }
      switch (FDeleteAction) {
        case 0 : 
        case 4 : 
          break;
        default: 
          ConstraintActionError();
          break;
      }
    }
  }
  
  /// <summary>
  /// Resets the child collections of key constraints; check objects are not reset here.
  /// </summary>
  public override void Reset() {
    base.Reset();
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        FConstraintColumns.Reset();
        FSourceConstraints.Reset();
        break;
      case 2 : 
        FConstraintColumns.Reset();
        FTargetTableColumns.Reset();
        break;
    }
  }
  
  public override void Compile() {
    if (FConstraintType == 4) {
      FCheckExpr.Compile();
    }
  }
  
  public override void Decompile() {
    if (FConstraintType == 4) {
      FCheckExpr.Decompile();
    }
  }
  
  /// <summary>
  /// Linear search of SourceConstraints for the entry whose SourceTableConstraint has Value's ID.
  /// It deletes that entry by its Position, frees it, and stops at the first match. If none
  /// matches, it reports ObjectIDNotFoundError.
  /// </summary>
  public void RemoveSourceConstraint(TEDBConstraint Value) {
    int  Index = default(int);
    bool  Found = default(bool);
    Found = false;
    for (Index = 0; Index <= SourceConstraints.Count - 1; Index += 1) {
      if (SourceConstraints[Index].SourceTableConstraint.ID == Value.ID) {
        TEDBSourceConstraint  TempSourceConstraint = default(TEDBSourceConstraint);
        object  TempObject = default(object);
        TempSourceConstraint = SourceConstraints[Index];
        SourceConstraints.Delete(TempSourceConstraint.Position);
        TempObject = TempSourceConstraint;
        edbcommon.FreeAndNil(ref TempObject);
        Found = true;
        break;
      }
    }
    if (! Found) {
      SourceConstraints.ObjectIDNotFoundError(Value.ID);
    }
  }
  
  /// <summary>
  /// Changing a constraint's type through ALTER is rejected with a validation error.
  /// </summary>
  public void CheckConstraintTypeAlter(int NewConstraintType) {
    if (FConstraintType != NewConstraintType) {
      ValidateError("You cannot alter the constraint type", 0, 0);
    }
  }
  
  /// <summary>
  /// Always includes asConstraintsAltered. Changed key columns add the rebuild, index rebuild and
  /// key-altered flags. For foreign keys with the same columns, a changed target, target columns,
  /// target constraint or action adds only asKeyConstraintAltered. A changed check expression adds
  /// asCheckConstraintAltered.
  /// </summary>
  public TEDBAlterStates GetAlterState(TEDBConstraint OldConstraint) {
    TEDBAlterStates  Result = default(TEDBAlterStates);
    FAltered = true;
    Result = TEDBAlterStates.asConstraintsAltered;
    switch (FConstraintType) {
      case 1 : 
      case 3 : 
        if (! FConstraintColumns.Compare(OldConstraint.FConstraintColumns, true)) {
          Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asKeyConstraintAltered;
        }
        break;
      case 2 : 
        if (! FConstraintColumns.Compare(OldConstraint.FConstraintColumns, true)) {
          Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asKeyConstraintAltered;
        }
        else  if (FTargetTableID != OldConstraint.FTargetTableID || ! FTargetTableColumns.Compare(OldConstraint.FTargetTableColumns, true) || FTargetTableConstraintID != OldConstraint.FTargetTableConstraintID || FUpdateAction != OldConstraint.FUpdateAction || FDeleteAction != OldConstraint.FDeleteAction) {
          Result |= TEDBAlterStates.asKeyConstraintAltered;
        }
        break;
      case 4 : 
        if (! FCheckExpr.Compare(OldConstraint.FCheckExpr)) {
          Result |= TEDBAlterStates.asCheckConstraintAltered;
        }
        break;
    }
    return Result;
  }
  
  /// <summary>
  /// Maps the action code to its SQL words; unknown codes give an empty string.
  /// </summary>
  public string GetCreateActionName(int Action) {
    string  Result = default(string);
    switch (Action) {
      case 0 : 
        Result = "No Action";
        break;
      case 1 : 
        Result = "Cascade";
        break;
      case 2 : 
        Result = "Set Null";
        break;
      case 3 : 
        Result = "Set Default";
        break;
      case 4 : 
        Result = "Restrict";
        break;
      default: 
        Result = "";
        break;
    }
    return Result;
  }
  
  /// <summary>
  /// Mixed-case SQL keyword for the type, uppercased by GetSQL; returns null for an unknown type.
  /// </summary>
  public string GetCreateConstraintTypeName() {
    string  Result = default(string);
    switch (FConstraintType) {
      case 1 : 
        Result = "Primary Key";
        break;
      case 2 : 
        Result = "Foreign Key";
        break;
      case 3 : 
        Result = "Unique";
        break;
      case 4 : 
        Result = "Check";
        break;
    }
    return Result;
  }
  
  /// <summary>
  /// With DependentObjectsOnly, only foreign keys produce text, as ADD CONSTRAINT. Otherwise
  /// non-foreign keys always produce CONSTRAINT text, and foreign keys only when
  /// IncludeDependentObjects is true. The condition parses as (Include and type 2) or not type 2.
  /// </summary>
  public override string GetCreateSQL([DefaultParameterValue(true), In ]bool IncludeDependentObjects, [DefaultParameterValue(false), In ]bool DependentObjectsOnly, [DefaultParameterValue(false), In ]bool Restricted) {
    string  Result = default(string);
    if (DependentObjectsOnly) {
      if (FConstraintType == 2) {
        Result = "ADD CONSTRAINT " + edbstring.QuotedString(Name, '"') + " " + GetSQL(true);
      } else {
        Result = "";
      }
    } else if (IncludeDependentObjects && FConstraintType == 2 || FConstraintType != 2) {
      Result = "CONSTRAINT " + edbstring.QuotedString(Name, '"') + " " + GetSQL(true);
    } else {
      Result = "";
    }
    return Result;
  }
  
  public override string GetAlterSQL() {
    string  Result = default(string);
    Result = FAlterSQL;
    return Result;
  }
  
  /// <summary>
  /// Same selection rules as GetCreateSQL; the returned text is DROP CONSTRAINT in every branch
  /// that produces output.
  /// </summary>
  public override string GetDropSQL([DefaultParameterValue(true), In ]bool IncludeDependentObjects, [DefaultParameterValue(false), In ]bool DependentObjectsOnly) {
    string  Result = default(string);
    if (DependentObjectsOnly) {
      if (FConstraintType == 2) {
        Result = "DROP CONSTRAINT " + edbstring.QuotedString(Name, '"');
      } else {
        Result = "";
      }
    } else if (IncludeDependentObjects && FConstraintType == 2 || FConstraintType != 2) {
      Result = "DROP CONSTRAINT " + edbstring.QuotedString(Name, '"');
    } else {
      Result = "";
    }
    return Result;
  }
  
  [Browsable(false)]
  public int ConstraintType {
    get {
      int  Result = default(int);
      Result = FConstraintType;
      return Result;
    }
    // Goes through SetConstraintType so the needed collections exist for the new type.
    set {
      SetConstraintType(value);
    }
  }
  
  [Browsable(false)]
  public string ConstraintTypeName {
    get {
      string  Result = default(string);
      Result = GetConstraintTypeName();
      return Result;
    }
  }
  
  [Browsable(false)]
  public TEDBConstraintColumns ConstraintColumns {
    get {
      TEDBConstraintColumns  Result = default(TEDBConstraintColumns);
      Result = FConstraintColumns;
      return Result;
    }
  }
  
  [Browsable(false)]
  public TEDBIndex EnforcingIndex {
    get {
      TEDBIndex  Result = default(TEDBIndex);
      Result = GetEnforcingIndex();
      return Result;
    }
    set {
      SetEnforcingIndex(value);
    }
  }
  
  [Browsable(false)]
  public bool EnforcingIndexSet {
    get {
      bool  Result = default(bool);
      Result = GetEnforcingIndexSet();
      return Result;
    }
  }
  
  [Browsable(false)]
  public TEDBSchema TargetSchema {
    get {
      TEDBSchema  Result = default(TEDBSchema);
      Result = GetTargetSchema();
      return Result;
    }
  }
  
  /// <summary>
  /// Reading resolves lazily by ID; writing goes through SetTargetTable with its temporary-table
  /// check.
  /// </summary>
  [Browsable(false)]
  public TEDBBaseTable TargetTable {
    get {
      TEDBBaseTable  Result = default(TEDBBaseTable);
      Result = GetTargetTable();
      return Result;
    }
    set {
      SetTargetTable(value);
    }
  }
  
  [Browsable(false)]
  public TEDBTargetTableColumns TargetTableColumns {
    get {
      TEDBTargetTableColumns  Result = default(TEDBTargetTableColumns);
      Result = FTargetTableColumns;
      return Result;
    }
  }
  
  [Browsable(false)]
  public TEDBConstraint TargetTableConstraint {
    get {
      TEDBConstraint  Result = default(TEDBConstraint);
      Result = GetTargetTableConstraint();
      return Result;
    }
    set {
      SetTargetTableConstraint(value);
    }
  }
  
  [Browsable(false)]
  public TEDBSourceConstraints SourceConstraints {
    get {
      TEDBSourceConstraints  Result = default(TEDBSourceConstraints);
      Result = FSourceConstraints;
      return Result;
    }
  }
  
  [Browsable(false)]
  public int UpdateAction {
    get {
      int  Result = default(int);
      Result = FUpdateAction;
      return Result;
    }
    set {
      SetUpdateAction(value);
    }
  }
  
  [Browsable(false)]
  public int DeleteAction {
    get {
      int  Result = default(int);
      Result = FDeleteAction;
      return Result;
    }
    set {
      SetDeleteAction(value);
    }
  }
  
  [Browsable(false)]
  public TEDBCheckExpr CheckExpr {
    get {
      TEDBCheckExpr  Result = default(TEDBCheckExpr);
      Result = FCheckExpr;
      return Result;
    }
  }
  
  [Browsable(false)]
  public int ErrorCode {
    get {
      int  Result = default(int);
      Result = FErrorCode;
      return Result;
    }
    set {
      SetErrorCode(value);
    }
  }
  
  [Browsable(false)]
  public string ErrorMessage {
    get {
      string  Result = default(string);
      Result = FErrorMessage;
      return Result;
    }
    set {
      SetErrorMessage(value);
    }
  }
  
  [Browsable(false)]
  public bool Altered {
    get {
      bool  Result = default(bool);
      Result = FAltered;
      return Result;
    }
    set {
      FAltered = value;
    }
  }
  
  /// <summary>
  /// Forces edbconfig's static initialisation before this class is used.
  /// </summary>
  static TEDBConstraint() {
    RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
  }
  
  #region Constructors &  Destructors
  public TEDBConstraint(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) {
  }
  
  /// <summary>
  /// The Disposed_ guard makes repeat calls do nothing. All three free routines run before the base
  /// Dispose, whatever the constraint type.
  /// </summary>
  public override void Dispose() {
    if (!Disposed_) {
      FreeCheckObjects();
      FreeForeignObjects();
      FreePrimaryUniqueObjects();
      base.Dispose();
      Disposed_ = true;
    }
  }
  #endregion
}

}
