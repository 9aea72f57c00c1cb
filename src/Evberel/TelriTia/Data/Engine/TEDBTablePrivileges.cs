/*
 * Defines the layout of the "TablePrivileges" table as four case-insensitive string columns plus
 * two single-column indexes. A nested class object, created once by its static constructor and
 * kept in aja, does the work. It supplies the table name, fills a table passed in by the caller
 * with columns and indexes, and creates instances of the outer class through xg. Creating that
 * object also triggers the outer class's static constructor, which in turn runs edbconfig's static
 * initialization.
 */
namespace Evberel.TelriTia.Data.Engine
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using Borland.Delphi;
  using Evberel.TelriTia.Data.Engine.Units;

  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
  public class TEDBTablePrivileges : TEDBPrivileges
  {
    [System.CLSCompliant(false)]
    [ComVisible(false)]
    public class mm : TEDBPrivileges.ey
    {
      /// <summary>
      /// Holds the single shared instance, assigned in the static constructor below.
      /// </summary>
      public static new TEDBTablePrivileges.mm aja=null;
      public mm()
      {
        // Records the outer type's handle and takes TEDBPrivileges.ey.abo as the parent class
        // entry.
        this.FInstanceTypeHandle = typeof(TEDBTablePrivileges).TypeHandle;
        this.FClassParent = TEDBPrivileges.ey.abo;
      }

      static mm()
      {
        #region UnitObject creation and Main Code execution
        TEDBTablePrivileges.mm.aja = new TEDBTablePrivileges.mm();
        // Ensures the outer class's static constructor, and through it edbconfig's, has run before
        // the shared instance is used.
        RuntimeHelpers.RunClassConstructor(typeof(TEDBTablePrivileges).TypeHandle);
        #endregion
      }

      public override string GetTableName()
      {
        string Result = "TablePrivileges";
        return Result;
      }

      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        // The blob block size depends on the catalog's configured character set rather than being
        // fixed.
        TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        // Each column is obtained from GetNewObject, configured, then added, so the order of these
        // Add calls fixes each column's position in Columns.
        TEDBColumn tmpColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        tmpColumn.Name = "Name";
        tmpColumn.DataType = EDBDataType.dtString;
        tmpColumn.Length = 40;
        tmpColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tmpColumn);
        tmpColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        tmpColumn.Name = "Privilege";
        tmpColumn.DataType = EDBDataType.dtString;
        tmpColumn.Length = 15;
        tmpColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tmpColumn);
        tmpColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        tmpColumn.Name = "GrantedTo";
        tmpColumn.DataType = EDBDataType.dtString;
        tmpColumn.Length = 40;
        tmpColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tmpColumn);
        tmpColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        tmpColumn.Name = "GrantedBy";
        tmpColumn.DataType = EDBDataType.dtString;
        tmpColumn.Length = 40;
        tmpColumn.IgnoreCase = true;
        TableToUse.Columns.Add(tmpColumn);
        TEDBIndex tmpIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        tmpIndex.Name = "Name";
        tmpIndex.IndexType = TEDBIndexType.itNormal;
        TEDBIndexColumn tmpIndexColumn = tmpIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        // The source column is chosen by position in Columns, so reordering the column Add calls
        // above changes which column this index covers.
        tmpIndexColumn.SourceColumn = TableToUse.Columns[1];
        tmpIndex.IndexColumns.Add(tmpIndexColumn);
        TableToUse.Indexes.Add(tmpIndex);
        tmpIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        tmpIndex.Name = "GrantedTo";
        tmpIndex.IndexType = TEDBIndexType.itNormal;
        tmpIndexColumn = tmpIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        tmpIndexColumn.SourceColumn = TableToUse.Columns[3];
        tmpIndex.IndexColumns.Add(tmpIndexColumn);
        TableToUse.Indexes.Add(tmpIndex);
      }

      /// <summary>
      /// Creates an instance bound to the given configuration, while the overload below creates one
      /// without a configuration.
      /// </summary>
      public override object xg(TEDBConfig OwnerConfig)
      {
        object Result = new TEDBTablePrivileges(OwnerConfig);
        return Result;
      }

      public virtual object xg()
      {
        object Result = new TEDBTablePrivileges();
        return Result;
      }
    }

    public TEDBTablePrivileges(TEDBConfig OwnerConfig)
      : base(OwnerConfig)
    {
    }

    public TEDBTablePrivileges()
    {
    }

    /// <summary>
    /// Makes sure edbconfig's static initialization has run before any member of this class is
    /// used.
    /// </summary>
    static TEDBTablePrivileges()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }
  }
}
