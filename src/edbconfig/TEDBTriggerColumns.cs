/*
 * Holds the trigger columns of one trigger and makes new entries as TEDBTriggerColumn, which share
 * the list's config and catalog. The nested fp type also names the TriggerColumns table and lays
 * it out on a given TEDBBaseTable. That layout has three text-length columns, each with its own
 * single-column index. The sp overloads of fp create instances of this list through the matching
 * constructors.
 */
namespace edbconfig
{
    using System;
    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using edbcommon;
    using static edbcommon.Units.edbcommon;
    using static edbconfig.Units.edbconfig;
    using static edbstring.Units.edbstring;
    
    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBTriggerColumns : TEDBCatalogObjects
    {
        /// <summary>
        /// The as-cast returns null for an entry of another type; index range checking is left to
        /// Objects.
        /// </summary>
        internal TEDBTriggerColumn GetTriggerColumn(System.Int32 Index) {
            TEDBTriggerColumn result = Objects[Index] as TEDBTriggerColumn;
            return result;
        }
        
        protected internal override System.String GetTypeName() {
            String result = "trigger column";
            return result;
        }
        
        /// <summary>
        /// New entries get this list's Config and Catalog, the same pair TEDBTrigger passes when it
        /// creates the list.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject result = new TEDBTriggerColumn(Config, Catalog);
            return result;
        }
        
        /// <summary>
        /// Returns false for every pair, even two entries with the same column ID, so this check
        /// never reports a duplicate.
        /// </summary>
        protected internal override System.Boolean CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject) {
            bool result = false;
            return result;
        }
        
        /// <summary>
        /// Read-only; entries are added through the base collection's methods.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("TriggerColumn")]
        [System.ComponentModel.Browsable(false)]
        public TEDBTriggerColumn this[System.Int32 Index] {
            get {
                TEDBTriggerColumn result = GetTriggerColumn(Index);
                return result;
            }
        }
        
        static TEDBTriggerColumns() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }
        
        public TEDBTriggerColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog)
        {
        }
        
        public TEDBTriggerColumns(TEDBConfig OwnerConfig) : 
                base(OwnerConfig)
        {
        }
        
        public TEDBTriggerColumns()
        {
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class fp : TEDBCatalogObjects.du
        {
            
            public fp() : 
                    base()
            {
                FInstanceTypeHandle = typeof(TEDBTriggerColumns).TypeHandle;
                FClassParent = TEDBCatalogObjects.du.wg;
            }
            /// <summary>
            /// The single shared instance, which the static constructor assigns before running this
            /// list type's static constructor.
            /// </summary>
            public static TEDBTriggerColumns.fp yb;
            
            static fp()
            {
                TEDBTriggerColumns.fp.yb = new TEDBTriggerColumns.fp();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBTriggerColumns).TypeHandle);
            }
            
            /// <summary>
            /// Name of the table whose structure BuildTable defines.
            /// </summary>
            public override System.String GetTableName()
            {
                String result = "TriggerColumns";
                return result;
            }
            
            /// <summary>
            /// Sets the block and buffer sizes on TableToUse first, then adds three columns in the
            /// order TableName, TriggerName and ColumnName. Each column has DataType 1, Length 40
            /// and IgnoreCase true, and each is taken from GetNewObject, filled, then added. One
            /// index is then built per column in the same way.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TableToUse.BlobBlockSize = 128;
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                TEDBColumn _Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                _Column.Name = "TableName";
                _Column.DataType = 1;
                _Column.Length = 40;
                _Column.IgnoreCase = true;
                TableToUse.Columns.Add(_Column);
                _Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                _Column.Name = "TriggerName";
                _Column.DataType = 1;
                _Column.Length = 40;
                _Column.IgnoreCase = true;
                TableToUse.Columns.Add(_Column);
                _Column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                _Column.Name = "ColumnName";
                _Column.DataType = 1;
                _Column.Length = 40;
                _Column.IgnoreCase = true;
                TableToUse.Columns.Add(_Column);
                TEDBIndex Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "TableName";
                Index.IndexType = 0;
                TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                // Each index picks its source column by position (1, 2, then 3) and not by name.
                // Inserting or reordering columns above therefore changes what each index covers.
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "TriggerName";
                Index.IndexType = 0;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[2];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
                Index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                Index.Name = "ColumnName";
                Index.IndexType = 0;
                IndexColumn = Index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[3];
                Index.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(Index);
            }
            
            /// <summary>
            /// Each sp overload calls the list constructor with the same arguments and returns the
            /// result as Object.
            /// </summary>
            public override System.Object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                Object result = new TEDBTriggerColumns(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override System.Object sp(TEDBConfig OwnerConfig)
            {
                Object result = new TEDBTriggerColumns(OwnerConfig);
                return result;
            }
            
            public virtual System.Object sp()
            {
                Object result = new TEDBTriggerColumns();
                return result;
            }
        }
    }
}
