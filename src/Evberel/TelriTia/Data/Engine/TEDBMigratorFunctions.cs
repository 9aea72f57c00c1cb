/*
 * Describes the one-column MigratorFunctions table and creates TEDBMigratorFunctions objects. The
 * nested ls class, held as aig, names the table and builds objects through xg. It lays the table
 * out as a single case-insensitive string column, Name, of length 40, with an index on it. Its
 * static constructor forces TEDBMigratorFunctions' type initializer, which forces edbconfig's.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBMigratorFunctions : TEDBConfigObjects
    {
        public TEDBMigratorFunctions(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBMigratorFunctions()
        { }

        static TEDBMigratorFunctions()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class ls : eh
        {
            /// <summary>
            /// aig's initializer runs before this body, so the shared instance exists before the
            /// outer class is initialised.
            /// </summary>
            static ls()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBMigratorFunctions).TypeHandle);
            }
            /// <summary>
            /// Records TEDBMigratorFunctions as the created type and takes FClassParent from
            /// eh.aax.
            /// </summary>
            public ls()
            {
                FInstanceTypeHandle = typeof(TEDBMigratorFunctions).TypeHandle;
                FClassParent = eh.aax;
            }

            public static ls aig = new ls();

            public override String GetTableName()
            {
                String TableName;

                TableName = "MigratorFunctions";
                return TableName;
            }
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

                // The blob block size depends on the catalog's character set; the index buffer
                // limit is twice the row and blob limits.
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
                // Position 1 refers to Name, the only column.
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBMigratorFunctions(OwnerConfig);
                return Result;
            }
            /// <summary>
            /// Overload that creates an object with no owning config.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBMigratorFunctions();
                return Result;
            }
        }
    }
}
