/*
 * Describes the DatabasePrivileges table to the engine's catalog code and creates objects of this
 * class. The nested lu class, held as the static instance aii, returns the table name, fills a
 * given table with four string columns and two indexes, and builds new objects through xg, with or
 * without an owning config. First use of lu forces this class's type initializer, which forces
 * edbconfig's, so edbconfig is ready before BuildTable calls GetMinBlockSize.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBDatabasePrivileges : TEDBPrivileges
    {
        public TEDBDatabasePrivileges(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBDatabasePrivileges()
        { }

        /// <summary>
        /// Runs edbconfig's type initializer if it has not yet run; a second call does nothing.
        /// </summary>
        static TEDBDatabasePrivileges()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class lu : ey
        {
            /// <summary>
            /// In C# the initializer of aii runs before this body, so the shared lu instance
            /// already exists when the outer class's initializer is forced here.
            /// </summary>
            static lu()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabasePrivileges).TypeHandle);
            }
            public lu()
            {
                FInstanceTypeHandle = typeof(TEDBDatabasePrivileges).TypeHandle;
                FClassParent = ey.abo;
            }

            public static lu aii = new lu();

            public override String GetTableName()
            {
                String TableName;

                TableName = "DatabasePrivileges";
                return TableName;
            }
            /// <summary>
            /// Columns go in first, and the indexes then pick them by position, counting from 1 in
            /// order of addition: Name 1, Privilege 2, GrantedTo 3, GrantedBy 4. Inserting or
            /// moving a column shifts these positions, so the index numbers below must move with
            /// it.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

                // Blob block size follows the catalog's character set; the index buffer limit is
                // twice the row and blob limits, 8192 against 4096.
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


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "Privilege";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 15;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "GrantedTo";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                Column.Name = "GrantedBy";
                Column.DataType = EDBDataType.dtString;
                Column.Length = 40;
                Column.IgnoreCase = true;
                TableToUse.Columns.Add(Column);


                // Only Name and GrantedTo are indexed; Privilege and GrantedBy have none.
                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "Name";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);


                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "GrantedTo";
                Index.IndexType = TEDBIndexType.itNormal;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[3];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBDatabasePrivileges(OwnerConfig);
                return Result;
            }
            /// <summary>
            /// Overload without a config; the object is built through the parameterless
            /// constructor.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBDatabasePrivileges();
                return Result;
            }
        }
    }
}
