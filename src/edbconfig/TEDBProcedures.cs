/*
 * Holds the procedures of one catalog, defines the Procedures table, and keeps procedure names
 * from clashing with function names. CheckForDuplicateObject checks a new object against this list
 * and then against the Functions list of the parent TEDBSchema. FCheckingDuplicates prevents
 * endless calls back and forth between the two lists. A change to the list makes the parent schema
 * refresh its routines. The nested gu class names the table, lays out six columns and a name
 * index, and creates instances through sp.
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
    public class TEDBProcedures : TEDBPrivilegedCatalogObjects {
        /// <summary>
        /// True only during CheckForDuplicateObject on this list; a nested call coming back from
        /// TEDBFunctions sees it and returns at once.
        /// </summary>
        internal bool FCheckingDuplicates;
        /// <summary>
        /// Direct cast, so an entry that is not a TEDBProcedure throws InvalidCastException.
        /// </summary>
        internal TEDBProcedure GetProcedure(int Index) {
            TEDBProcedure Result = default(TEDBProcedure);
            Result = ((TEDBProcedure)(Objects[Index]));
            return Result;
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "procedure";
            return Result;
        }
        
        /// <summary>
        /// Passes null as the owning user together with this list's Catalog; the overload below
        /// passes the given user instead.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBProcedure(Config, null, Catalog);
            return Result;
        }
        
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBProcedure(Config, OwnerUser, Catalog);
            return Result;
        }
        
        /// <summary>
        /// Trace for a new object P: the flag goes true and the inherited check runs against the
        /// procedures. Functions then checks P against the functions and calls back here, where the
        /// true flag makes the call return without work. The finally block resets the flag whether
        /// or not a check throws.
        /// </summary>
        protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject) {
            if (!FCheckingDuplicates) {
                FCheckingDuplicates = true;
                try {
                    base.CheckForDuplicateObject(NewObject);
                    ((TEDBSchema)(Parent)).Functions.CheckForDuplicateObject(NewObject);
                } finally {
                    FCheckingDuplicates = false;
                }
            }
        }
        
        /// <summary>
        /// Parent must be a TEDBSchema or the cast throws InvalidCastException; the schema rebuilds
        /// its routines after the procedure list changes.
        /// </summary>
        protected internal override void ObjectsChanged() {
            ((TEDBSchema)(Parent)).RefreshRoutines();
        }
        
        [Browsable(false)]
        [IndexerName("ProcedureObject")]
        public TEDBProcedure this[int Index] {
            get {
                TEDBProcedure Result = default(TEDBProcedure);
                Result = GetProcedure(Index);
                return Result;
            }
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gu : TEDBPrivilegedCatalogObjects.eb {
            
            public static TEDBProcedures.gu zg;
            
            public gu() : 
                    base() {
                // Records TEDBProcedures as the type created by this helper; FClassParent is the
                // same entry TEDBFunctions.gx uses.
                FInstanceTypeHandle = typeof(TEDBProcedures).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eb.wn;
            }
            
            public override string GetTableName() {
                string result = "";
                result = "Procedures";
                return result;
            }
            
            /// <summary>
            /// Uses the same buffer sizes and first six columns as TEDBFunctions, Name through
            /// NumParams. It leaves out the Type, Collation, Length, Precision and Scale columns
            /// that the function table adds.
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
                // As in the other tables, the Name index takes its source column by position 1 in
                // Columns, so the column order above matters.
                IndexToUse = ((TEDBIndex)(TableToUse.Indexes.GetNewObject()));
                IndexToUse.Name = "Name";
                IndexToUse.IndexType = 0;
                IndexColumn = ((TEDBIndexColumn)(IndexToUse.IndexColumns.GetNewObject()));
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexToUse.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(IndexToUse);
            }
            
            /// <summary>
            /// The three sp overloads mirror the three constructors: config and catalog, config
            /// only, or no arguments.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = default(object);
                result = new TEDBProcedures(OwnerConfig, OwnerCatalog);
                return result;
            }
            
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBProcedures(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBProcedures();
                return result;
            }
            
            /// <summary>
            /// Creates the shared zg instance once, the first time gu is used.
            /// </summary>
            static gu() {
                zg = new TEDBProcedures.gu();
            }
        }
        
        static TEDBProcedures() {
        }

        public TEDBProcedures(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        
        public TEDBProcedures(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBProcedures() : 
                base() {
        }
    }
}
