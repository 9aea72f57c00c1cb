/*
 * Holds the modules registered in a configuration and describes the table that stores them.
 * TEDBModules is bound to a config only, with no catalog, so each TEDBModule it creates receives
 * just Config. The nested class gf keeps one static instance in yr and names the backing table
 * "Modules". It builds that table's five columns and its single Name index, and creates
 * collections through sp. Items are read back by position through a typed indexer exposed as
 * Module.
 */
using System;
using edbcommon;

namespace edbconfig
{
    public class TEDBModules : TEDBConfigObjects
    {
        /// <summary>
        /// The as cast yields null when the object at Index is not a TEDBModule.
        /// </summary>
        internal TEDBModule GetModule(int Index)
        {
            TEDBModule result = Objects[Index] as TEDBModule;
            return result;
        }

        protected internal override string GetTypeName()
        {
            string result = "module";
            return result;
        }

        /// <summary>
        /// New modules are tied to this collection's Config; unlike the catalog collections, no
        /// catalog is passed.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject()
        {
            TEDBConfigObject result = new TEDBModule(Config);
            return result;
        }

        public TEDBModules(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBModules()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gf: TEDBConfigObjects.dv
        {
            public static gf yr;
            /// <summary>
            /// Creates the shared instance in yr and forces the class constructor of TEDBModules to
            /// run, so the outer type is ready whenever this helper is used.
            /// </summary>
            static gf()
            {
                yr = new gf();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBModules).TypeHandle);
            }
            public gf()
            {
                FInstanceTypeHandle = typeof(TEDBModules).TypeHandle;
                FClassParent = TEDBConfigObjects.dv.wh;
            }

            public override string GetTableName()
            {
                string result = "Modules";
                return result;
            }

            /// <summary>
            /// Sets the blob block size and the row, index and blob buffer sizes. It then adds the
            /// columns Name, Description, Version, ModuleName and Type before the one index that
            /// refers to them by position.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TableToUse.BlobBlockSize = 128;
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                TEDBColumn ColumnObject;
                TEDBIndex IndexObject;
                TEDBIndexColumn IndexColumn;

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Name";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Description";
                ColumnObject.DataType = 3;
                ColumnObject.SubType = 150;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Version";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 15;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                // ModuleName gets Length 255, far more than the 40 of Name, and ignores case like
                // the other DataType 1 columns here.
                ColumnObject.Name = "ModuleName";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 255;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Type";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 30;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                IndexObject = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexObject.Name = "Name";
                IndexObject.IndexType = 0;

                // The index takes its column by position through TableToUse.Columns[1]. The column
                // order above must stay as it is for this index to keep covering the same column.
                IndexColumn = IndexObject.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexObject.IndexColumns.Add(IndexColumn);

                TableToUse.Indexes.Add(IndexObject);
            }
            public override object sp(TEDBConfig OwnerConfig)
            {
                object result = new TEDBModules(OwnerConfig);
                return result;
            }
            public virtual object sp()
            {
                object result = new TEDBModules();
                return result;
            }
        }

        /// <summary>
        /// IndexerName makes other .NET languages see this indexer as a property named Module, and
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Module")]
        [System.ComponentModel.Browsable(false)]
        public TEDBModule this[int Index]
        {
            get
            {
                TEDBModule result = GetModule(Index);
                return result;
            }
        }
    }
}
