/*
 * Describes the MigratorProcedures table, a single indexed Name column, and creates
 * TEDBMigratorProcedures objects. The nested lt class, kept as the static instance aih, returns
 * the table name and builds the layout into a table it is handed. It also creates objects through
 * xg, with or without a config. Initialising lt forces TEDBMigratorProcedures' type initializer,
 * which in turn forces edbconfig's.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBMigratorProcedures : TEDBConfigObjects
    {
        public TEDBMigratorProcedures(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBMigratorProcedures()
        { }

        /// <summary>
        /// Makes sure edbconfig is initialised whenever this class is; a repeated call has no
        /// effect.
        /// </summary>
        static TEDBMigratorProcedures()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class lt : eh
        {
            static lt()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBMigratorProcedures).TypeHandle);
            }
            /// <summary>
            /// Sets the handle of the type xg creates and takes FClassParent from eh.aax.
            /// </summary>
            public lt()
            {
                FInstanceTypeHandle = typeof(TEDBMigratorProcedures).TypeHandle;
                FClassParent = eh.aax;
            }

            public static lt aih = new lt();

            public override String GetTableName()
            {
                String TableName;

                TableName = "MigratorProcedures";
                return TableName;
            }
            /// <summary>
            /// Name is a case-insensitive string of length 40 and the only column, so the index
            /// below refers to it as position 1. Buffer limits are fixed at 4096, 8192 and 4096,
            /// and the blob block size follows the character set.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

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
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            /// <summary>
            /// Hands the config to the base constructor of the new object.
            /// </summary>
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBMigratorProcedures(OwnerConfig);
                return Result;
            }
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBMigratorProcedures();
                return Result;
            }
        }
    }
}
