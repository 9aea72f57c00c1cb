/*
 * Holds the functions of one catalog, defines the Functions table, and keeps function names from
 * clashing with procedure names. CheckForDuplicateObject runs the inherited check against this
 * list and then against the sibling Procedures list of the parent TEDBSchema. FCheckingDuplicates
 * stops the two lists from calling each other back forever. A change to the list makes the parent
 * schema refresh its routines. The nested gx class names the table, lays out eleven columns and a
 * name index, and creates instances through sp.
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
    public class TEDBFunctions : TEDBPrivilegedCatalogObjects {
        /// <summary>
        /// Set only while CheckForDuplicateObject is running on this list, so a call that comes
        /// back from the Procedures list returns at once.
        /// </summary>
        internal bool FCheckingDuplicates;
        /// <summary>
        /// Direct cast, so an entry that is not a TEDBFunction throws InvalidCastException.
        /// </summary>
        internal TEDBFunction GetFunction(int Index) {
            TEDBFunction Result = default(TEDBFunction);
            Result = ((TEDBFunction)(Objects[Index]));
            return Result;
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "function";
            return Result;
        }
        
        /// <summary>
        /// New functions get no owning user (null) and the catalog this list belongs to.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBFunction(Config, null, Catalog);
            return Result;
        }
        
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBFunction(Config, OwnerUser, Catalog);
            return Result;
        }
        
        /// <summary>
        /// Trace for a new object X: the flag is false, so it is set and the inherited check runs
        /// against the functions. Procedures then checks X against the procedures and calls back
        /// here. The flag is now true, so that call returns without work. The finally block clears
        /// the flag even if a check throws, so later checks are not skipped.
        /// </summary>
        protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject) {
            if (!FCheckingDuplicates) {
                FCheckingDuplicates = true;
                try {
                    base.CheckForDuplicateObject(NewObject);
                    ((TEDBSchema)(Parent)).Procedures.CheckForDuplicateObject(NewObject);
                } finally {
                    FCheckingDuplicates = false;
                }
            }
        }
        
        /// <summary>
        /// Casts Parent to TEDBSchema, which throws InvalidCastException if the parent is another
        /// type. It then asks the schema to rebuild its routines after the function list changes.
        /// </summary>
        protected internal override void ObjectsChanged() {
            ((TEDBSchema)(Parent)).RefreshRoutines();
        }
        
        [Browsable(false)]
        [IndexerName("FunctionObject")]
        public TEDBFunction this[int Index] {
            get {
                TEDBFunction Result = default(TEDBFunction);
                Result = GetFunction(Index);
                return Result;
            }
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gx : TEDBPrivilegedCatalogObjects.eb {
            
            public static TEDBFunctions.gx zj;
            
            public gx() : 
                    base() {
                // Records TEDBFunctions as the type this helper creates; sp below builds that same
                // type.
                FInstanceTypeHandle = typeof(TEDBFunctions).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eb.wn;
            }
            
            public override string GetTableName() {
                string result = "";
                result = "Functions";
                return result;
            }
            
            /// <summary>
            /// Uses the same buffer sizes and leading Name and Description columns as the other
            /// tables built in these files. It then adds Implementation, Definition, ModuleName and
            /// NumParams, followed by Type, Collation, Length, Precision and Scale, for eleven
            /// columns in all.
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
                ColumnToUse.Name = "Implementation";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 15;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Definition";
                ColumnToUse.DataType = 3;
                ColumnToUse.SubType = 150;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "ModuleName";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 60;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "NumParams";
                ColumnToUse.DataType = 6;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Type";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 30;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Collation";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 40;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Length";
                ColumnToUse.DataType = 6;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Precision";
                ColumnToUse.DataType = 6;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "Scale";
                ColumnToUse.DataType = 6;
                TableToUse.Columns.Add(ColumnToUse);
                // The index source is chosen by position 1 in Columns, so inserting or reordering
                // columns above changes which column the Name index covers.
                IndexToUse = ((TEDBIndex)(TableToUse.Indexes.GetNewObject()));
                IndexToUse.Name = "Name";
                IndexToUse.IndexType = 0;
                IndexColumn = ((TEDBIndexColumn)(IndexToUse.IndexColumns.GetNewObject()));
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexToUse.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(IndexToUse);
            }
            
            /// <summary>
            /// Three overloads create a collection with config and catalog, with config only, or
            /// with neither; each passes its arguments to the matching constructor.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = default(object);
                result = new TEDBFunctions(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBFunctions(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBFunctions();
                return result;
            }
            
            /// <summary>
            /// Creates the single shared zj instance the first time the gx type is used.
            /// </summary>
            static gx() {
                zj = new TEDBFunctions.gx();
            }
        }
        
        static TEDBFunctions() {
        }

        public TEDBFunctions(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBFunctions(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBFunctions() : 
                base() {
        }
    }
}
