/*
 * Represents one column entry of a constraint, stored as a column ID and resolved on first access
 * into a cached TEDBColumn from the table four levels up the Parent chain. It saves and loads only
 * that ID after the base data, counts as equal to another entry only by column ID, and reports a
 * reference only to a column with the same ID. Validate rejects a column whose data type code is 3
 * with the BLOB column error.
 */
using System;

namespace edbconfig
{
  [Borland.Delphi.TUnitName("edbconfig")]
  public class TEDBConstraintColumn : TEDBCatalogObject
  {
    internal TEDBColumn FColumn;
    internal int FColumnID;
    
    internal TEDBColumn GetColumn()
    {
      if (FColumn == null)
      {
        // The ancestor four levels up must be a TEDBBaseTable; the ID is searched among its
        // columns, and the result stays cached until ResetReferences clears it.
        FColumn = (((Parent.Parent.Parent.Parent as TEDBBaseTable).Columns.FindByID(FColumnID, true) as TEDBColumn));
      }
      TEDBColumn a;
      a = FColumn;
      return a;
    }
    
    internal void SetColumn(TEDBColumn Value)
    {
      // Value must not be null; Modified is set only when the column ID changes.
      FColumn = Value;
      if (FColumn.ID != FColumnID)
      {
        FColumnID = FColumn.ID;
        Modified = true;
      }
    }
    
    protected internal int ColumnID
    {
      get
      {
        int a;
        a = FColumnID;
        return a;
      }
    }
    
    protected internal override System.String GetTypeName()
    {
      System.String a = null;
      a = "constraint column";
      return a;
    }
    
    protected internal override bool GetNameRequired()
    {
      // Entries are never required to have a name.
      bool a = false;
      return a;
    }
    
    protected internal virtual void BlobColumnError()
    {
      ValidateError("The BLOB column %s cannot be used in a foreign key constraint", 0, 0);
    }
    
    protected internal override void ResetReferences()
    {
      FColumn = null;
    }
    
    [System.ComponentModel.Browsable(false)]
    public TEDBColumn Column
    {
      get
      {
        TEDBColumn a;
        a = GetColumn();
        return a;
      }
      set
      {
        SetColumn(value);
      }
    }
    
    public override void Assign(TEDBConfigObject FromObject)
    {
      base.Assign(FromObject);
      if (FromObject is TEDBConstraintColumn)
      {
        FColumnID = (FromObject as TEDBConstraintColumn).FColumnID;
      }
    }
    
    public override bool Compare(TEDBConfigObject ObjectToCompare)
    {
      bool a = false;
      // The base comparison is skipped: two entries are equal exactly when both are constraint
      // columns with the same column ID.
      if (ObjectToCompare is TEDBConstraintColumn)
      {
        a = true;
        if (FColumnID != (ObjectToCompare as TEDBConstraintColumn).FColumnID)
        {
          a = false;
        }
      }
      return a;
    }
    
    public override void Save(edbcommon.TEDBMemoryStream Stream)
    {
      base.Save(Stream);
      Stream.WriteInteger(FColumnID);
    }
    
    public override void Load(edbcommon.TEDBMemoryStream Stream)
    {
      base.Load(Stream);
      FColumnID = Stream.ReadInteger();
    }
    
    public override void Validate()
    {
      base.Validate();
      // Resolves the column first, so the stored column ID must exist in the owning table.
      if (Column.DataType == 3)
        BlobColumnError();
    }
    
    public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
    {
      bool a = false;
      a = ObjectToCheck is TEDBColumn && FColumnID == ObjectToCheck.ID;
      return a;
    }
    
    static TEDBConstraintColumn()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBConstraintColumn(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base (OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBConstraintColumn(TEDBConfig OwnerConfig)
            : base (OwnerConfig)
    {
    }

    public TEDBConstraintColumn()
            : base ()
    {
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    
    [System.CLSCompliant(false)]
    public class TEDBConstraintColumnClass : TEDBCatalogObject.ep
    {
      public static TEDBConstraintColumn.TEDBConstraintColumnClass ClassInstance;
      
      public TEDBConstraintColumnClass()
               : base ()
      {
        FInstanceTypeHandle = typeof(TEDBConstraintColumn).TypeHandle;
        FClassParent = edbconfig.TEDBCatalogObject.ep.xb;
      }
      
      static TEDBConstraintColumnClass()
      {
        ClassInstance = new TEDBConstraintColumn.TEDBConstraintColumnClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraintColumn).TypeHandle);
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        System.Object a = new TEDBConstraintColumn(OwnerConfig, OwnerCatalog);
        return a;
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig)
      {
        System.Object a = new TEDBConstraintColumn(OwnerConfig);
        return a;
      }
      
      public virtual System.Object sp()
      {
        System.Object a = new TEDBConstraintColumn();
        return a;
      }
    }
  }
}
