/*
 * Describes the MigratorViews table and creates TEDBMigratorViews objects. The nested lr class,
 * stored in aif, names the table and creates objects through xg. It gives the table one
 * case-insensitive string column, Name, of length 40, with a single-column index. Touching lr
 * forces TEDBMigratorViews' type initializer, and that forces edbconfig's before BuildTable calls
 * GetMinBlockSize.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBMigratorViews : TEDBConfigObjects
    {
        public TEDBMigratorViews(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBMigratorViews()
        { }

        static TEDBMigratorViews()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class lr : eh
        {
            /// <summary>
            /// The field initializer for aif has run before this body, so the instance is built
            /// first and the outer initializer is forced after.
            /// </summary>
            static lr()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBMigratorViews).TypeHandle);
            }
            /// <summary>
            /// Stores the handle of TEDBMigratorViews and sets FClassParent from eh.aax.
            /// </summary>
            public lr()
            {
                FInstanceTypeHandle = typeof(TEDBMigratorViews).TypeHandle;
                FClassParent = eh.aax;
            }

            public static lr aif = new lr();

            public override String GetTableName()
            {
                String TableName;

                TableName = "MigratorViews";
                return TableName;
            }
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

                // Blob block size is taken from the catalog's character set; the other three
                // limits are constants.
                TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;

                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "Name";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);

                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "Name";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                // Position 1 is Name, the column just added.
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBMigratorViews(OwnerConfig);
                return Result;
            }
            /// <summary>
            /// Creates an object without an owning config.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBMigratorViews();
                return Result;
            }
        }
    }
}
