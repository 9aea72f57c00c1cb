/*
 * Provides a typed collection of TEDBTargetTableColumn entries held by a constraint for its target
 * table columns. It creates new entries with its own config and catalog, reports the same type
 * name as TEDBConstraintColumns, and its CheckForDuplicate returns false for every pair. Its
 * nested class-reference type holds one static ClassInstance and builds collections through the
 * matching constructors.
 */
using System;

namespace edbconfig
{
  [Borland.Delphi.TUnitName("edbconfig")]
  public class TEDBTargetTableColumns : TEDBCatalogObjects
  {
    internal TEDBTargetTableColumn GetTargetTableColumn(int Index)
    {
      TEDBTargetTableColumn a;
      // Returns null when the stored object is of another type.
      a = ((Objects[Index]) as TEDBTargetTableColumn);
      return a;
    }
    
    protected internal override System.String GetTypeName()
    {
      System.String a = null;
      // Same type name as the constraint column collection, so messages built from it read the
      // same for both.
      a = "constraint column";
      return a;
    }
    
    protected internal override TEDBConfigObject CreateObject()
    {
      TEDBConfigObject a;
      a = new TEDBTargetTableColumn(Config, Catalog);
      return a;
    }
    
    protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
    {
      bool a = false;
      return a;
    }
    
    [System.Runtime.CompilerServices.IndexerName("TargetTableColumn")]
    [System.ComponentModel.Browsable(false)]
    public TEDBTargetTableColumn this[int Index]
    {
      get
      {
        TEDBTargetTableColumn a;
        a = GetTargetTableColumn(Index);
        return a;
      }
    }
    
    static TEDBTargetTableColumns()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBTargetTableColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            : base (OwnerConfig, OwnerCatalog)
    {
    }

    public TEDBTargetTableColumns(TEDBConfig OwnerConfig)
            : base (OwnerConfig)
    {
    }

    public TEDBTargetTableColumns()
            : base ()
    {
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    
    [System.CLSCompliant(false)]
    public class TEDBTargetTableColumnsClass : TEDBCatalogObjects.du
    {
      public static TEDBTargetTableColumns.TEDBTargetTableColumnsClass ClassInstance;
      
      public TEDBTargetTableColumnsClass()
               : base ()
      {
        FInstanceTypeHandle = typeof(TEDBTargetTableColumns).TypeHandle;
        FClassParent = edbconfig.TEDBCatalogObjects.du.wg;
      }
      
      static TEDBTargetTableColumnsClass()
      {
        ClassInstance = new TEDBTargetTableColumns.TEDBTargetTableColumnsClass();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTargetTableColumns).TypeHandle);
      }
      
      /// <summary>
      /// Each sp overload mirrors one constructor of the collection.
      /// </summary>
      public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
      {
        System.Object a = new TEDBTargetTableColumns(OwnerConfig, OwnerCatalog);
        return a;
      }
      
      public override System.Object sp(TEDBConfig OwnerConfig)
      {
        System.Object a = new TEDBTargetTableColumns(OwnerConfig);
        return a;
      }
      
      public virtual System.Object sp()
      {
        System.Object a = new TEDBTargetTableColumns();
        return a;
      }
    }
  }
}
