/*
 * Keeps the configuration's list of text filters and defines the TextFilters table that stores
 * them. CheckForDuplicate treats two filters as the same only when both their name and filter type
 * match, and FindByType returns the first filter with a given type. The typed indexer casts
 * entries of the inherited Objects list, and CreateObject binds new filters to this list's Config.
 * The nested gs class names the table, lays out four columns and a name index, creates instances
 * through sp, and keeps one shared instance in ze.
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
    public class TEDBTextFilters : TEDBConfigObjects {
        /// <summary>
        /// Direct cast, so an entry that is not a TEDBTextFilter throws InvalidCastException.
        /// </summary>
        internal TEDBTextFilter GetTextFilter(int Index) {
            TEDBTextFilter Result = default(TEDBTextFilter);
            Result = ((TEDBTextFilter)(Objects[Index]));
            return Result;
        }
        
        protected internal override string GetTypeName() {
            string Result = "";
            Result = "text filter";
            return Result;
        }
        
        /// <summary>
        /// New filters are bound to this list's Config only.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject Result = default(TEDBConfigObject);
            Result = new TEDBTextFilter(Config);
            return Result;
        }
        
        /// <summary>
        /// Example: a new filter named X with type A against an existing X with type B gives false,
        /// so it is not reported as a duplicate here. The same name and the same type give true.
        /// Both objects are cast to TEDBTextFilter, so either being another type throws.
        /// </summary>
        protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject) {
            bool Result = false;
            Result = false;
            if ((edbstring.Units.edbstring.SameString(((TEDBTextFilter)(NewObject)).FName, ((TEDBTextFilter)(ExistingObject)).FName)) && (edbstring.Units.edbstring.SameString(((TEDBTextFilter)(NewObject)).FFilterType, ((TEDBTextFilter)(ExistingObject)).FFilterType))) {
                Result = true;
            }
            return Result;
        }
        
        [Browsable(false)]
        [IndexerName("TextFilter")]
        public TEDBTextFilter this[int Index] {
            get {
                TEDBTextFilter Result = default(TEDBTextFilter);
                Result = GetTextFilter(Index);
                return Result;
            }
        }
        
        /// <summary>
        /// Scans from index 0 and stops at the first filter whose FilterType matches SearchType
        /// through SameString. An empty list or no match returns null; with several matches, the
        /// lowest index wins.
        /// </summary>
        public TEDBTextFilter FindByType([In] string SearchType) {
            TEDBTextFilter Result = default(TEDBTextFilter);
            int I = 0;
            Result = null;
            for (I = 0; I <= (Count - 1); I++) {
                if (edbstring.Units.edbstring.SameString(this[I].FilterType, SearchType)) {
                    Result = this[I];
                    break;
                }
            }
            return Result;
        }
        
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class gs : TEDBConfigObjects.dv {
            
            public static TEDBTextFilters.gs ze;
            
            public gs() : 
                    base() {
                FInstanceTypeHandle = typeof(TEDBTextFilters).TypeHandle;
                FClassParent = TEDBConfigObjects.dv.wh;
            }
            
            public override string GetTableName() {
                string result = "";
                result = "TextFilters";
                return result;
            }
            
            /// <summary>
            /// Uses the same buffer sizes as the other tables, then adds four columns in order:
            /// Name (length 40), Description, Type (length 15) and ModuleName (length 255). All but
            /// Description have IgnoreCase set.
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
                ColumnToUse.Name = "Type";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 15;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = ((TEDBColumn)(TableToUse.Columns.GetNewObject()));
                ColumnToUse.Name = "ModuleName";
                ColumnToUse.DataType = 1;
                ColumnToUse.Length = 255;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                // The Name index takes its source by position 1 in Columns, so the order of the
                // columns above decides which column it covers.
                IndexToUse = ((TEDBIndex)(TableToUse.Indexes.GetNewObject()));
                IndexToUse.Name = "Name";
                IndexToUse.IndexType = 0;
                IndexColumn = ((TEDBIndexColumn)(IndexToUse.IndexColumns.GetNewObject()));
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexToUse.IndexColumns.Add(IndexColumn);
                TableToUse.Indexes.Add(IndexToUse);
            }
            
            /// <summary>
            /// Creates a list bound to the given configuration; the overload below creates one
            /// without it.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig) {
                object result = default(object);
                result = new TEDBTextFilters(OwnerConfig);
                return result;
            }
            
            public virtual object sp() {
                object result = default(object);
                result = new TEDBTextFilters();
                return result;
            }
            
            /// <summary>
            /// Creates the shared ze instance once, the first time gs is used.
            /// </summary>
            static gs() {
                ze = new TEDBTextFilters.gs();
            }
        }
        
        static TEDBTextFilters() {
        }

        public TEDBTextFilters(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        
        public TEDBTextFilters() : 
                base() {
        }
    }
}
