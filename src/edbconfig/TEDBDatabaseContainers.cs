/*
 * Keeps the configuration's list of database containers and defines the table that stores them.
 * The typed indexer and GetDatabase cast each entry of the inherited Objects list to
 * TEDBDatabaseContainer. The CreateObject overloads make new entries bound to this list's Config,
 * with or without an owning user. The nested gy class names the backing table "Databases", lays
 * out its columns and name index in BuildTable, and creates collection instances through sp; its
 * single shared instance lives in zk.
 */
namespace edbconfig {
    using Borland.Delphi;
    using Borland.Delphi.System;
    using Borland.Delphi.Classes;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using edbstring.Units;
    using edbcomponent.Units;
    using edbcommon;
    using edbconfig.Units;
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBDatabaseContainers : TEDBPrivilegedConfigObjects {
        /// <summary>
        /// An entry of another type makes the cast throw InvalidCastException; the index is passed
        /// to Objects unchecked.
        /// </summary>
        internal TEDBDatabaseContainer GetDatabase(int Index) {
            TEDBDatabaseContainer Result = default(TEDBDatabaseContainer);
            Result = ((TEDBDatabaseContainer)(Objects[Index]));
            return Result;
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "database";
            return Result;
        }
        
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBDatabaseContainer(Config);
            return Result;
        }
        
        /// <summary>
        /// Same as the overload above, but also passes the owning user to the new container.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBDatabaseContainer(Config, OwnerUser);
            return Result;
        }
        
        [Browsable(false)]
        [IndexerName("Database")]
        public TEDBDatabaseContainer this[int Index] {
            get {
                TEDBDatabaseContainer Result = default(TEDBDatabaseContainer);
                Result = GetDatabase(Index);
                return Result;
            }
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gy : TEDBPrivilegedConfigObjects.ec {
            
            public static TEDBDatabaseContainers.gy zk;
            
            public gy() : 
                    base() {
                FInstanceTypeHandle = typeof(TEDBDatabaseContainers).TypeHandle;
                FClassParent = TEDBPrivilegedConfigObjects.ec.wo;
            }
            
            public override string GetTableName() {
                string result = "";
                result = "Databases";
                return result;
            }
            
            /// <summary>
            /// Fixes the blob block size and the row, index and blob buffer sizes first, then adds
            /// five columns in this order: Name, Description, Path, InMemory, EncryptedCatalog.
            /// Name and Path have Length 40 and 255 and IgnoreCase set.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
                TEDBColumn ColumnToUse = default(TEDBColumn);
                TEDBIndex IndexToUse = default(TEDBIndex);
                TEDBIndexColumn IndexColumn = default(TEDBIndexColumn);
                TableToUse.BlobBlockSize = 128;
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Name";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 40;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Description";
                ColumnToUse.DataType = 3;
                ColumnToUse.SubType = 150;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Path";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 255;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "InMemory";
                ColumnToUse.DataType = 4;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "EncryptedCatalog";
                ColumnToUse.DataType = 4;
                TableToUse.Columns.Add(ColumnToUse);
                // Adds one index called Name with IndexType 0. Its single column is taken from
                // Columns by position 1, so it depends on the order in which the columns above
                // were added.
                IndexToUse = ((TEDBIndex)(TableToUse.Indexes.GetNewObject()));
                IndexToUse.Name = "Name";
                IndexToUse.IndexType = 0;
                IndexColumn = ((TEDBIndexColumn)(IndexToUse.IndexColumns.GetNewObject()));
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexToUse.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(IndexToUse);
            }
            
            /// <summary>
            /// Creates a collection bound to the given configuration; the parameterless overload
            /// below creates one without it.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBDatabaseContainers(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBDatabaseContainers();
                return result;
            }
            
            /// <summary>
            /// Runs before zk is first used, so every caller shares this one gy instance.
            /// </summary>
            static gy() {
                zk = new TEDBDatabaseContainers.gy();
            }
        }
        
        static TEDBDatabaseContainers() {
        }

        public TEDBDatabaseContainers(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBDatabaseContainers() : 
                base() {
        }
    }
}
