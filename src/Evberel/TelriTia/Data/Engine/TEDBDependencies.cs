/*
 * Describes the Dependencies table to the engine's catalog code and creates TEDBDependencies
 * objects. The nested lx class, held as the static instance ail, returns the table name and
 * creates objects through xg. It also fills a given table with eight case-insensitive string
 * columns: ParentName, ParentType, Name and Type, followed by the same four with a Dependent
 * prefix, plus one single-column index per column. Type initializers chain from lx to
 * TEDBDependencies to edbconfig, so edbconfig is set up before BuildTable uses it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBDependencies : TEDBConfigObjects
    {
        public TEDBDependencies(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBDependencies()
        { }

        /// <summary>
        /// Forces edbconfig's type initializer ahead of any use of this class; RunClassConstructor
        /// skips it if it has already run.
        /// </summary>
        static TEDBDependencies()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        /// <summary>
        /// Derives from eh rather than the ey used by the privilege tables' describers, and takes
        /// its FClassParent from eh.aax; it is marked non-CLS-compliant and hidden from COM.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class lx : eh
        {
            /// <summary>
            /// Makes the outer class's type initializer, and through it edbconfig's, run before lx
            /// is used; ail has already been created by its field initializer at this point.
            /// </summary>
            static lx()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBDependencies).TypeHandle);
            }
            /// <summary>
            /// Stores the handle of TEDBDependencies, the type that both xg overloads create.
            /// </summary>
            public lx()
            {
                FInstanceTypeHandle = typeof(TEDBDependencies).TypeHandle;
                FClassParent = eh.aax;
            }

            public static lx ail = new lx();

            public override String GetTableName()
            {
                String TableName;

                TableName = "Dependencies";
                return TableName;
            }
            /// <summary>
            /// Fixes buffer limits, adds eight columns, then adds eight indexes. Each index takes
            /// its column by position, counting from 1 in order of addition, and is named after the
            /// column it covers, so ParentName is position 1 and DependentType position 8. Adding
            /// or reordering columns shifts every later position.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

                // The blob block size depends on the catalog's character set; the row, index and
                // blob limits are fixed at 4096, 8192 and 4096.
                TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;

                // Name columns here have length 40 and type columns 15; all eight ignore case.
                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "ParentName";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "ParentType";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 15;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "Name";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "Type";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 15;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "DependentParentName";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "DependentParentType";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 15;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "DependentName";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                // Declared with length 40, unlike ParentType, Type and DependentParentType at 15.
                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "DependentType";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                // Index on ParentName at position 1; each following index steps one position on,
                // ending with DependentType at 8.
                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "ParentName";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "ParentType";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[2];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "Name";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[3];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "Type";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[4];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                // DependentParentName is the fifth column added, so this index uses position 5;
                // the Dependent group fills positions 5 to 8.
                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "DependentParentName";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[5];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "DependentParentType";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[6];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "DependentName";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[7];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "DependentType";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[8];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            /// <summary>
            /// Creates an object tied to the given config through the base constructor.
            /// </summary>
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBDependencies(OwnerConfig);
                return Result;
            }
            /// <summary>
            /// Creates an object without an owning config, via the parameterless constructor.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBDependencies();
                return Result;
            }
        }
    }
}
