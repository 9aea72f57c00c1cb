/*
 * Holds one table constraint in the catalog: a primary key (type 1), foreign key (2), unique (3)
 * or check (4) constraint, as GetTypeName names them. Related objects (enforcing index, target
 * table, target constraint) are stored as integer IDs and resolved on first access into cached
 * references, which ResetReferences clears so the next access looks them up again. The setters
 * mark the object Modified only when the stored value or ID changes. Save and Load write and read
 * a layout that depends on the type and must stay in step, and Validate, Compile and
 * ReferencesObject also branch on the constraint type.
 */
using System;

namespace edbconfig
{
  [Borland.Delphi.TUnitName("edbconfig")]
  public class TEDBConstraint : TEDBCatalogObject, System.IDisposable
  {
    /// <summary>
    /// Constraint kind code; 1 to 4 are the only values Validate accepts.
    /// </summary>
    internal int FConstraintType;
    internal TEDBConstraintColumns FConstraintColumns;
    internal TEDBIndex FEnforcingIndex;
    /// <summary>
    /// Persisted ID of the enforcing index; FEnforcingIndex only caches the object this ID resolves
    /// to.
    /// </summary>
    internal int FEnforcingIndexID;
    internal TEDBBaseTable FTargetTable;
    internal int FTargetTableID;
    internal TEDBTargetTableColumns FTargetTableColumns;
    internal TEDBConstraint FTargetTableConstraint;
    internal int FTargetTableConstraintID;
    /// <summary>
    /// Source-constraint entries, saved and checked for references only for types 1 and 3;
    /// RemoveSourceConstraint takes entries out of it.
    /// </summary>
    internal TEDBSourceConstraints FSourceConstraints;
    /// <summary>
    /// Foreign key actions; Validate allows only 0 and 4 for each of them.
    /// </summary>
    internal int FUpdateAction;
    internal int FDeleteAction;
    internal TEDBCheckExpr FCheckExpr;
    /// <summary>
    /// Set by Dispose so that a second call does nothing.
    /// </summary>
    protected internal bool Disposed_;
    
    internal void SetConstraintType(int Value)
    {
      // Only a real change marks the object Modified, so assigning the current value leaves it
      // unmodified.
      if (Value != FConstraintType)
      {
        FConstraintType = Value;
        Modified = true;
      }
    }
    
    internal TEDBIndex GetEnforcingIndex()
    {
      // Resolved on first access from the table two levels up the Parent chain, searched by the
      // stored ID; the result stays cached until ResetReferences clears it.
      if (FEnforcingIndex == null)
      {
        FEnforcingIndex = (((Parent.Parent as TEDBBaseTable).Indexes.FindByID(FEnforcingIndexID, true) as TEDBIndex));
      }
      TEDBIndex a;
      a = FEnforcingIndex;
      return a;
    }
    
    internal void SetEnforcingIndex(TEDBIndex Value)
    {
      FEnforcingIndex = Value;
      // Value must not be null, because its ID is read at once; the ID, which is what Save
      // persists, is updated and Modified set only when it differs.
      if (FEnforcingIndex.ID != FEnforcingIndexID)
      {
        FEnforcingIndexID = FEnforcingIndex.ID;
        Modified = true;
      }
    }
    
    internal TEDBSchema GetTargetSchema()
    {
      TEDBSchema a;
      // The target schema is always the schema of the table that owns this constraint, so target
      // tables are looked up there.
      a = (Parent.Parent as TEDBBaseTable).Schema;
      return a;
    }
    
    internal TEDBBaseTable GetTargetTable()
    {
      if (FTargetTable == null)
      {
        // Looked up by the stored ID among the target schema's tables and cached until
        // ResetReferences.
        FTargetTable = (TargetSchema.Tables.FindByID(FTargetTableID, true) as TEDBBaseTable);
      }
      TEDBBaseTable a;
      a = FTargetTable;
      return a;
    }
    
    internal void SetTargetTable(TEDBBaseTable Value)
    {
      FTargetTable = Value;
      if (FTargetTable.ID != FTargetTableID)
      {
        FTargetTableID = FTargetTable.ID;
        Modified = true;
      }
    }
    
    internal TEDBConstraint GetTargetTableConstraint()
    {
      if (FTargetTableConstraint == null)
      {
        // Resolved through TargetTable, so the target table must resolve first; with table ID 7
        // and constraint ID 12, constraint 12 is searched in table 7's constraints.
        FTargetTableConstraint = (TargetTable.Constraints.FindByID(FTargetTableConstraintID, true) as TEDBConstraint);
      }
      TEDBConstraint a;
      a = FTargetTableConstraint;
      return a;
    }
    
    internal void SetTargetTableConstraint(TEDBConstraint Value)
    {
      FTargetTableConstraint = Value;
      if (FTargetTableConstraint.ID != FTargetTableConstraintID)
      {
        FTargetTableConstraintID = FTargetTableConstraint.ID;
        Modified = true;
      }
    }
    
    internal void SetUpdateAction(int Value)
    {
      if (Value != FUpdateAction)
      {
        FUpdateAction = Value;
        Modified = true;
      }
    }
    
    internal void SetDeleteAction(int Value)
    {
      if (Value != FDeleteAction)
      {
        FDeleteAction = Value;
        Modified = true;
      }
    }
    
    protected internal override void SetHidden(bool Value)
    {
      // Unlike the system and temporary flags below, a change to the hidden flag marks the object
      // Modified, and only when the value differs.
      if (Value != Hidden)
      {
        base.SetHidden(Value);
        Modified = true;
      }
    }
    
    protected internal override void SetSystemObject(bool Value)
    {
      // The flag is pushed down to the three child collections so they match their owner; the
      // check expression is not included.
      base.SetSystemObject(Value);
      FConstraintColumns.SetSystemObject(Value);
      FTargetTableColumns.SetSystemObject(Value);
      FSourceConstraints.SetSystemObject(Value);
    }
    
    protected internal override void SetTemporary(bool Value)
    {
      base.SetTemporary(Value);
      FConstraintColumns.SetTemporary(Value);
      FTargetTableColumns.SetTemporary(Value);
      FSourceConstraints.SetTemporary(Value);
    }
    
    protected internal override void SetTemporaryForSession(bool Value)
    {
      base.SetTemporaryForSession(Value);
      FConstraintColumns.SetTemporaryForSession(Value);
      FTargetTableColumns.SetTemporaryForSession(Value);
      FSourceConstraints.SetTemporaryForSession(Value);
    }
    
    protected internal override System.String GetTypeName()
    {
      System.String a = null;
      // Any type outside 1 to 4 leaves the result null.
      switch (FConstraintType)
      {
        case 1:
          a = "primary key constraint";
          break;
        case 2:
          a = "foreign key constraint";
          break;
        case 3:
          a = "unique constraint";
          break;
        case 4:
          a = "check constraint";
          break;
      }
      return a;
    }
    
    protected internal virtual void ConstraintTypeError()
    {
      ValidateError("The constraint type is invalid", 0, 0);
    }
    
    protected internal virtual void ConstraintActionError()
    {
      ValidateError(@"The constraint update or delete action is invalid or not supported", 0, 0);
    }
    
    protected internal override void ResetReferences()
    {
      // Only the cached objects are dropped; the IDs stay, so each getter resolves again on its
      // next call.
      FEnforcingIndex = null;
      FTargetTable = null;
      FTargetTableConstraint = null;
    }
    
    protected internal void CheckTargetTable(int TargetTableID)
    {
      // Fills in the target table ID only when none is set yet (0): with ID 0 and argument 5 the
      // ID becomes 5 and Modified is set; with ID 3 the call does nothing.
      if (FTargetTableID == 0)
      {
        FTargetTableID = TargetTableID;
        Modified = true;
      }
    }
    
    public TEDBConstraint(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base (OwnerConfig, OwnerCatalog)
    {
      // Each child collection gets this constraint as Parent; the column lookup in
      // TEDBConstraintColumn climbs that chain to reach the table.
      FConstraintColumns = (new TEDBConstraintColumns(OwnerConfig, OwnerCatalog));
      FConstraintColumns.Parent = this;
      FTargetTableColumns = (new TEDBTargetTableColumns(OwnerConfig, OwnerCatalog));
      FTargetTableColumns.Parent = this;
      FSourceConstraints = (new TEDBSourceConstraints(OwnerConfig, OwnerCatalog));
      FSourceConstraints.Parent = this;
      FCheckExpr = (new TEDBCheckExpr(this));
      FCheckExpr.Catalog = Catalog;
      // Both actions start at 0, a value Validate accepts.
      FUpdateAction = 0;
      FDeleteAction = 0;
    }
    
    public virtual void Dispose()
    {
      // Children are freed in the reverse order of their creation, and FreeAndNil leaves each
      // field null.
      if (!Disposed_)
      {
        System.Object a = FCheckExpr;
        edbcommon.Units.edbcommon.FreeAndNil(ref a);
        FCheckExpr = a as TEDBCheckExpr;
        System.Object b = FSourceConstraints;
        edbcommon.Units.edbcommon.FreeAndNil(ref b);
        FSourceConstraints = b as TEDBSourceConstraints;
        System.Object c = FTargetTableColumns;
        edbcommon.Units.edbcommon.FreeAndNil(ref c);
        FTargetTableColumns = c as TEDBTargetTableColumns;
        System.Object d = FConstraintColumns;
        edbcommon.Units.edbcommon.FreeAndNil(ref d);
        FConstraintColumns = d as TEDBConstraintColumns;
        Disposed_ = true;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public int ConstraintType
    {
      get
      {
        int a;
        a = FConstraintType;
        return a;
      }
      set
      {
        SetConstraintType(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBConstraintColumns ConstraintColumns
    {
      get
      {
        TEDBConstraintColumns a;
        a = FConstraintColumns;
        return a;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBIndex EnforcingIndex
    {
      get
      {
        TEDBIndex a;
        a = GetEnforcingIndex();
        return a;
      }
      set
      {
        SetEnforcingIndex(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBSchema TargetSchema
    {
      get
      {
        TEDBSchema a;
        a = GetTargetSchema();
        return a;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBBaseTable TargetTable
    {
      get
      {
        TEDBBaseTable a;
        a = GetTargetTable();
        return a;
      }
      set
      {
        SetTargetTable(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBTargetTableColumns TargetTableColumns
    {
      get
      {
        TEDBTargetTableColumns a;
        a = FTargetTableColumns;
        return a;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBConstraint TargetTableConstraint
    {
      get
      {
        TEDBConstraint a;
        a = GetTargetTableConstraint();
        return a;
      }
      set
      {
        SetTargetTableConstraint(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBSourceConstraints SourceConstraints
    {
      get
      {
        TEDBSourceConstraints a;
        a = FSourceConstraints;
        return a;
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public int UpdateAction
    {
      get
      {
        int a;
        a = FUpdateAction;
        return a;
      }
      set
      {
        SetUpdateAction(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public int DeleteAction
    {
      get
      {
        int a;
        a = FDeleteAction;
        return a;
      }
      set
      {
        SetDeleteAction(value);
      }
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBCheckExpr CheckExpr
    {
      get
      {
        TEDBCheckExpr a;
        a = FCheckExpr;
        return a;
      }
    }
    
    public override void Assign(TEDBConfigObject FromObject)
    {
      base.Assign(FromObject);
      // Copies only when the source is also a constraint; referenced objects are copied as IDs,
      // while the child collections and the check expression copy through their own Assign.
      if (FromObject is TEDBConstraint)
      {
        FConstraintType = (FromObject as TEDBConstraint).FConstraintType;
        FConstraintColumns.Assign(((edbconfig.TEDBConfigObject) ((FromObject as TEDBConstraint).FConstraintColumns)));
        FEnforcingIndexID = (FromObject as TEDBConstraint).FEnforcingIndexID;
        FTargetTableID = (FromObject as TEDBConstraint).FTargetTableID;
        FTargetTableColumns.Assign(((edbconfig.TEDBConfigObject) ((FromObject as TEDBConstraint).FTargetTableColumns)));
        FTargetTableConstraintID = (FromObject as TEDBConstraint).FTargetTableConstraintID;
        FSourceConstraints.Assign(((edbconfig.TEDBConfigObject) ((FromObject as TEDBConstraint).FSourceConstraints)));
        FUpdateAction = (FromObject as TEDBConstraint).FUpdateAction;
        FDeleteAction = (FromObject as TEDBConstraint).FDeleteAction;
        FCheckExpr.Assign(((edbexpr.TEDBExpr) ((FromObject as TEDBConstraint).FCheckExpr)));
      }
    }
    
    public override bool Compare(TEDBConfigObject ObjectToCompare)
    {
      bool a = false;
      a = base.Compare(ObjectToCompare);
      // Stops at once if the base comparison fails; the source constraints are not part of the
      // comparison.
      if (a && ObjectToCompare is TEDBConstraint)
      {
        if (FConstraintType != (ObjectToCompare as TEDBConstraint).FConstraintType || !FConstraintColumns.Compare(((edbconfig.TEDBConfigObject) ((ObjectToCompare as TEDBConstraint).FConstraintColumns))) || FEnforcingIndexID != (ObjectToCompare as TEDBConstraint).FEnforcingIndexID || FTargetTableID != (ObjectToCompare as TEDBConstraint).FTargetTableID || !FTargetTableColumns.Compare(((edbconfig.TEDBConfigObject) ((ObjectToCompare as TEDBConstraint).FTargetTableColumns))) || FTargetTableConstraintID != (ObjectToCompare as TEDBConstraint).FTargetTableConstraintID || FUpdateAction != (ObjectToCompare as TEDBConstraint).FUpdateAction || FDeleteAction != (ObjectToCompare as TEDBConstraint).FDeleteAction || !FCheckExpr.Compare(((edbexpr.TEDBExpr) ((ObjectToCompare as TEDBConstraint).FCheckExpr))))
        {
          a = false;
        }
      }
      return a;
    }
    
    public override void Save(edbcommon.TEDBMemoryStream Stream)
    {
      base.Save(Stream);
      Stream.WriteInteger(FConstraintType);
      // Layout per type: 1 and 3 write the columns, the enforcing index ID and the source
      // constraints; 2 writes the columns, enforcing index ID, target table ID, target columns,
      // target constraint ID, update action and delete action; 4 writes the check expression. Any
      // other type writes nothing after the type integer.
      switch (FConstraintType)
      {
        case 1:
        case 3:
          FConstraintColumns.Save(Stream);
          Stream.WriteInteger(FEnforcingIndexID);
          FSourceConstraints.Save(Stream);
          break;
        case 2:
          FConstraintColumns.Save(Stream);
          Stream.WriteInteger(FEnforcingIndexID);
          Stream.WriteInteger(FTargetTableID);
          FTargetTableColumns.Save(Stream);
          Stream.WriteInteger(FTargetTableConstraintID);
          Stream.WriteInteger(FUpdateAction);
          Stream.WriteInteger(FDeleteAction);
          break;
        case 4:
          FCheckExpr.Save(Stream);
          break;
      }
    }
    
    public override void Load(edbcommon.TEDBMemoryStream Stream)
    {
      base.Load(Stream);
      FConstraintType = Stream.ReadInteger();
      // Reads in exactly the order Save writes for the same type; changing one side without the
      // other misreads every later field in the stream.
      switch (FConstraintType)
      {
        case 1:
        case 3:
          FConstraintColumns.Load(Stream);
          FEnforcingIndexID = Stream.ReadInteger();
          FSourceConstraints.Load(Stream);
          break;
        case 2:
          FConstraintColumns.Load(Stream);
          FEnforcingIndexID = Stream.ReadInteger();
          FTargetTableID = Stream.ReadInteger();
          FTargetTableColumns.Load(Stream);
          FTargetTableConstraintID = Stream.ReadInteger();
          FUpdateAction = Stream.ReadInteger();
          FDeleteAction = Stream.ReadInteger();
          break;
        case 4:
          FCheckExpr.Load(Stream);
          break;
      }
    }
    
    public override void Validate()
    {
      int a = 0;
      base.Validate();
      // Types 1 to 4 pass; any other value raises the type error through ValidateError.
      switch (FConstraintType)
      {
        case 1:
        case 2:
        case 3:
        case 4:
          break;
        default:
          ConstraintTypeError();
          break;
      }
      // Only foreign keys carry actions, and each of update and delete must be 0 or 4; an update
      // action of 1, for example, raises the action error.
      if (FConstraintType == 2)
      {
        a = FUpdateAction;
        if (a != 0 && a != 4)
          ConstraintActionError();
        a = FDeleteAction;
        if (a != 0 && a != 4)
          ConstraintActionError();
      }
    }
    
    public override void Compile()
    {
      // Only check constraints have an expression to recompile; for other types this does nothing.
      if (FConstraintType == 4) {FCheckExpr.Recompile();}
    }
    
    public override void Decompile()
    {
      if (FConstraintType == 4) {FCheckExpr.Decompile();}
    }
    
    public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
    {
      bool a = false;
      // A check constraint and any unknown type report no reference. Types 1 and 3 count hits in
      // the constraint columns or source constraints; type 2 tries the constraint columns, the
      // target table ID, the target constraint ID and then the target columns, stopping at the
      // first hit.
      switch (FConstraintType)
      {
        case 1:
        case 3:
          a = ((TEDBConfigObjects) (FConstraintColumns)).ReferencesObject(ObjectToCheck, ref ReferencingObject);
          if (!a)
            a = ((TEDBConfigObjects) (FSourceConstraints)).ReferencesObject(ObjectToCheck, ref ReferencingObject);
          break;
        case 2:
          a = ((TEDBConfigObjects) (FConstraintColumns)).ReferencesObject(ObjectToCheck, ref ReferencingObject);
          if (!a)
            a = ObjectToCheck is TEDBBaseTable && FTargetTableID == ObjectToCheck.ID;
          if (!a)
            a = ObjectToCheck is TEDBConstraint && FTargetTableConstraintID == ObjectToCheck.ID;
          if (!a)
            a = ((TEDBConfigObjects) (FTargetTableColumns)).ReferencesObject(ObjectToCheck, ref ReferencingObject);
          break;
      }
      // On a hit, this constraint becomes the reported referencing object and replaces whatever
      // the child collection set.
      if (a)
        ReferencingObject = this;
      return a;
    }
    
    public override void CheckDependencies()
    {
      TEDBSchema a = null;
      TEDBConfigObject b = null;
      // A virtual table in the catalog's default schema that references this constraint blocks it,
      // and DependencyError receives that referencing object.
      a = Catalog.DefaultSchema;
      if (((TEDBConfigObjects) a.VirtualTables).ReferencesObject(this, ref b))
        DependencyError(b);
    }
    
    public void RemoveSourceConstraint(TEDBConstraint Value)
    {
      TEDBSourceConstraint a = null;
      System.Int32 b = 0;
      System.Int32 d = 0;
      // Walks indexes 0 to Count-1 and removes and frees only the first entry whose source table
      // constraint has Value's ID; an empty list skips the loop. With 3 entries and a match at
      // index 1, that entry is deleted by its Position and the loop ends.
      d = SourceConstraints.Count - 1;
      b = 0;
      if (d >= b)
      {
        d++;
        do
        {
          if (SourceConstraints[b].SourceTableConstraint.ID == Value.ID)
          {
            a = SourceConstraints[b];
            SourceConstraints.Delete(a.Position);
            System.Object c = a;
            edbcommon.Units.edbcommon.FreeAndNil(ref c);
            a = c as TEDBSourceConstraint;
            // The list has just shrunk, so the loop ends here rather than go on with shifted
            // indexes.
            break;
          }
          b++;
        } while (b != d);
      }
    }
    
    public bool CheckAlterCopy(TEDBConstraint OldConstraint)
    {
      bool a = true;
      // Returns true when the definitions match; unlike Compare, it skips the base comparison, the
      // enforcing index ID and the source constraints.
      if (FConstraintType != OldConstraint.FConstraintType || !FConstraintColumns.Compare(OldConstraint.FConstraintColumns) || FTargetTableID != OldConstraint.FTargetTableID || !FTargetTableColumns.Compare(OldConstraint.FTargetTableColumns) || FTargetTableConstraintID != OldConstraint.FTargetTableConstraintID || FUpdateAction != OldConstraint.FUpdateAction || FDeleteAction != OldConstraint.FDeleteAction || !FCheckExpr.Compare(OldConstraint.FCheckExpr))
      {
        a = false;
      }
      return a;
    }
    
    static TEDBConstraint()
    {
      // Forces the unit's class constructor to run before this type is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBConstraint(TEDBConfig OwnerConfig)
            : base (OwnerConfig)
    {
    }

    public TEDBConstraint()
            : base ()
    {
    }
    
    /// <summary>
    /// Class-reference object for TEDBConstraint: one static ClassInstance whose sp overloads each
    /// create a constraint through the matching constructor.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    
    [System.CLSCompliant(false)]
    public class TEDBConstraintClass : TEDBCatalogObject.ep
    {
      public static TEDBConstraint.TEDBConstraintClass ClassInstance;
      
      public TEDBConstraintClass()
               : base ()
      {
        FInstanceTypeHandle = typeof(TEDBConstraint).TypeHandle;
        FClassParent = edbconfig.TEDBCatalogObject.ep.xb;
      }
      
      static TEDBConstraintClass()
      {
        ClassInstance = new TEDBConstraint.TEDBConstraintClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraint).TypeHandle);
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        System.Object a = new TEDBConstraint(OwnerConfig, OwnerCatalog);
        return a;
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig)
      {
        System.Object a = new TEDBConstraint(OwnerConfig);
        return a;
      }
      
      public virtual System.Object sp()
      {
        System.Object a = new TEDBConstraint();
        return a;
      }
    }
  }
}
