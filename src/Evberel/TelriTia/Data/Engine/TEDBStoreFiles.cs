/*
 * Describes the Files table and creates TEDBStoreFiles objects; unlike the other tables here, the
 * class derives from TEDBPrivilegedConfigObjects and its describer from ep. The nested lw class,
 * held as aik, returns the table name and creates objects through xg. It builds four columns,
 * Name, CreatedOn, ModifiedOn and Size, with an index on each of the first three. Its static
 * constructor forces TEDBStoreFiles' initializer, which forces edbconfig's.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
  public class TEDBStoreFiles : TEDBPrivilegedConfigObjects
  {
    public TEDBStoreFiles(TEDBConfig OwnerConfig)
      :base(OwnerConfig)
    {}
    public TEDBStoreFiles()
    {}

    static TEDBStoreFiles()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
    }

    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class lw : ep
    {
      static lw()
      {
        RuntimeHelpers.RunClassConstructor(typeof(TEDBStoreFiles).TypeHandle);
      }
      /// <summary>
      /// Takes FClassParent from ep.abf, where the other describers use eh.aax or ey.abo.
      /// </summary>
      public lw()
      {
        FInstanceTypeHandle = typeof(TEDBStoreFiles).TypeHandle;
        FClassParent = ep.abf;
      }

      public static lw aik = new lw();

      /// <summary>
      /// The table is named Files, not StoreFiles.
      /// </summary>
      public override String GetTableName()
      {
        String TableName;

        TableName = "Files";
        return TableName;
      }
      public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
      {
        TEDBColumn Column;
        TEDBIndex Index;
        TEDBIndexColumn IndexColumn;

        // Buffer limits match the other tables: 4096 for rows and blobs, 8192 for indexes.
        TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;

        // Name has length 255, where the name columns of the other tables here use 40.
        Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
        Column.Name = "Name";
        Column.DataType = EDBDataType.dtString;
        Column.Length = 255;
        Column.IgnoreCase = true;
        TableToUse.Columns.Add(Column);


        // Date-time columns get no Length or IgnoreCase; only the string column sets them.
        Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
        Column.Name = "CreatedOn";
        Column.DataType = EDBDataType.dtDateTime;
        TableToUse.Columns.Add(Column);


        Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
        Column.Name = "ModifiedOn";
        Column.DataType = EDBDataType.dtDateTime;
        TableToUse.Columns.Add(Column);


        Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
        Column.Name = "Size";
        // Size is stored as a 64-bit integer.
        Column.DataType = EDBDataType.dtInt64;
        TableToUse.Columns.Add(Column);


        // Indexes pick columns by position in order of addition: Name 1, CreatedOn 2, ModifiedOn
        // 3. Size, at position 4, has no index.
        Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        Index.Name = "Name";
        Index.IndexType = TEDBIndexType.itNormal;
        IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
        IndexColumn.SourceColumn = TableToUse.Columns[1];
        Index.IndexColumns.Add(IndexColumn);
        TableToUse.Indexes.Add(Index);


        Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        Index.Name = "CreatedOn";
        Index.IndexType = TEDBIndexType.itNormal;
        IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
        IndexColumn.SourceColumn = TableToUse.Columns[2];
        Index.IndexColumns.Add(IndexColumn);
        TableToUse.Indexes.Add(Index);


        Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        Index.Name = "ModifiedOn";
        Index.IndexType = TEDBIndexType.itNormal;
        IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
        IndexColumn.SourceColumn = TableToUse.Columns[3];
        Index.IndexColumns.Add(IndexColumn);
        TableToUse.Indexes.Add(Index);
      }
      /// <summary>
      /// Creates an object bound to the given config.
      /// </summary>
      public override System.Object xg(TEDBConfig OwnerConfig)
      {
        System.Object Result;

        Result = new TEDBStoreFiles(OwnerConfig);
        return Result;
      }
      /// <summary>
      /// Creates one with no config.
      /// </summary>
      public virtual System.Object xg()
      {
        System.Object Result;

        Result = new TEDBStoreFiles();
        return Result;
      }
    }
  }
}
