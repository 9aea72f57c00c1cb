/*
 * Provides an ordered collection of TEDBConstraintColumn entries owned by a constraint, with a
 * typed indexer over the base Objects list. New entries share the collection's config and catalog,
 * and CheckForDuplicate returns false for every pair. Its nested class-reference type also lays
 * out the table named ConstraintColumns: three columns TableName, ConstraintName and ColumnName,
 * each of data type 1, length 40 and ignoring case, with one single-column index on each.
 */
using System;

namespace edbconfig
{
  [Borland.Delphi.TUnitName("edbconfig")]
  public class TEDBConstraintColumns : TEDBCatalogObjects
  {
    internal TEDBConstraintColumn GetConstraintColumn(int Index)
    {
      TEDBConstraintColumn a;
      // Returns null when the stored object is not a TEDBConstraintColumn.
      a = ((Objects[Index]) as TEDBConstraintColumn);
      return a;
    }
    
    protected internal override System.String GetTypeName()
    {
      System.String a = null;
      a = "constraint column";
      return a;
    }
    
    protected internal override TEDBConfigObject CreateObject()
    {
      TEDBConfigObject a;
      // New entries share this collection's config and catalog.
      a = new TEDBConstraintColumn(Config, Catalog);
      return a;
    }
    
    protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
    {
      // Returns false for any pair of objects.
      bool a = false;
      return a;
    }
    
    [System.Runtime.CompilerServices.IndexerName("ConstraintColumn")]
    [System.ComponentModel.Browsable(false)]
    public TEDBConstraintColumn this[int Index]
    {
      get
      {
        TEDBConstraintColumn a;
        a = GetConstraintColumn(Index);
        return a;
      }
    }
    
    static TEDBConstraintColumns()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBConstraintColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base (OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBConstraintColumns(TEDBConfig OwnerConfig)
            : base (OwnerConfig)
    {
    }

    public TEDBConstraintColumns()
            : base ()
    {
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    
    [System.CLSCompliant(false)]
    public class TEDBConstraintColumnsClass : TEDBCatalogObjects.du
    {
      public static TEDBConstraintColumns.TEDBConstraintColumnsClass ClassInstance;
      
      public TEDBConstraintColumnsClass()
               : base ()
      {
        FInstanceTypeHandle = typeof(TEDBConstraintColumns).TypeHandle;
        FClassParent = edbconfig.TEDBCatalogObjects.du.wg;
      }
      
      static TEDBConstraintColumnsClass()
      {
        ClassInstance = new TEDBConstraintColumns.TEDBConstraintColumnsClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraintColumns).TypeHandle);
      }
      
      public override System.String GetTableName()
      {
        System.String a = null;
        a = "ConstraintColumns";
        return a;
      }
      
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        TEDBColumn a = null;
        TEDBIndex b = null;
        TEDBIndexColumn c = null;
        // Block and buffer sizes are set before any column or index is added.
        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        // Columns are added in the order TableName, ConstraintName, ColumnName; the indexes below
        // pick them by the positions 1, 2 and 3, so reordering here changes which column each
        // index covers.
        a = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        a.Name = "TableName";
        a.DataType = 1;
        a.Length = 40;
        a.IgnoreCase = true;
        TableToUse.Columns.Add(a);
        a = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        a.Name = "ConstraintName";
        a.DataType = 1;
        a.Length = 40;
        a.IgnoreCase = true;
        TableToUse.Columns.Add(a);
        a = (TableToUse.Columns.GetNewObject() as TEDBColumn);
        a.Name = "ColumnName";
        a.DataType = 1;
        a.Length = 40;
        a.IgnoreCase = true;
        TableToUse.Columns.Add(a);
        // Each index has IndexType 0 and one column, and takes the name of that column.
        b = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
        b.Name = "TableName";
        b.IndexType = 0;
        c = (b.IndexColumns.GetNewObject() as TEDBIndexColumn);
        c.SourceColumn = TableToUse.Columns[1];
        b.IndexColumns.Add(c);
        TableToUse.Indexes.Add(b);
        b = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
        b.Name = "ConstraintName";
        b.IndexType = 0;
        c = (b.IndexColumns.GetNewObject() as TEDBIndexColumn);
        c.SourceColumn = TableToUse.Columns[2];
        b.IndexColumns.Add(c);
        TableToUse.Indexes.Add(b);
        b = (TableToUse.Indexes.GetNewObject() as TEDBIndex);
        b.Name = "ColumnName";
        b.IndexType = 0;
        c = (b.IndexColumns.GetNewObject() as TEDBIndexColumn);
        c.SourceColumn = TableToUse.Columns[3];
        b.IndexColumns.Add(c);
        TableToUse.Indexes.Add(b);
      }
      
      /// <summary>
      /// Each sp overload builds a new collection through the matching constructor.
      /// </summary>
      public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        System.Object a = new TEDBConstraintColumns(OwnerConfig, OwnerCatalog);
        return a;
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig)
      {
        System.Object a = new TEDBConstraintColumns(OwnerConfig);
        return a;
      }
      
      public virtual System.Object sp()
      {
        System.Object a = new TEDBConstraintColumns();
        return a;
      }
    }
  }
}
