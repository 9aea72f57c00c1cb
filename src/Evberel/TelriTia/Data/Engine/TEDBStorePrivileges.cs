/*
 * Describes the StorePrivileges table and creates TEDBStorePrivileges objects. The nested lv
 * class, held as aij, returns the table name and creates objects through xg. It lays out the same
 * four string columns and two indexes as the DatabasePrivileges describer, under a different table
 * name. First use of lv runs this class's type initializer, which runs edbconfig's, so edbconfig
 * is initialised before BuildTable calls GetMinBlockSize.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    public class TEDBStorePrivileges : TEDBPrivileges
    {
        public TEDBStorePrivileges(TEDBConfig OwnerConfig)
            : base(OwnerConfig)
        { }
        public TEDBStorePrivileges()
        { }

        /// <summary>
        /// Forces edbconfig's type initializer; later calls find it done and return.
        /// </summary>
        static TEDBStorePrivileges()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class lv : ey
        {
            /// <summary>
            /// By the time this body runs, aij has been created by its field initializer; the body
            /// then forces the outer class's initializer.
            /// </summary>
            static lv()
            {
                RuntimeHelpers.RunClassConstructor(typeof(TEDBStorePrivileges).TypeHandle);
            }
            /// <summary>
            /// Takes FClassParent from ey.abo, the same value the DatabasePrivileges describer
            /// uses, and stores the handle of the type xg builds.
            /// </summary>
            public lv()
            {
                FInstanceTypeHandle = typeof(TEDBStorePrivileges).TypeHandle;
                FClassParent = ey.abo;
            }

            public static lv aij = new lv();

            public override String GetTableName()
            {
                String TableName;

                TableName = "StorePrivileges";
                return TableName;
            }
            /// <summary>
            /// Adds Name, Privilege, GrantedTo and GrantedBy in that order, so they sit at
            /// positions 1 to 4. The indexes below use 1 and 3, leaving Privilege and GrantedBy
            /// unindexed. Moving a column changes these positions.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TEDBColumn Column;
                TEDBIndex Index;
                TEDBIndexColumn IndexColumn;

                // Only the blob block size varies, with the catalog's character set; the three
                // buffer limits are constants.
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


                // Privilege is shorter than the other three columns, length 15 against 40.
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
            /// <summary>
            /// Gives the config to the base constructor of the new object.
            /// </summary>
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;

                Result = new TEDBStorePrivileges(OwnerConfig);
                return Result;
            }
            /// <summary>
            /// Overload with no config, using the parameterless constructor.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;

                Result = new TEDBStorePrivileges();
                return Result;
            }
        }
    }
}
