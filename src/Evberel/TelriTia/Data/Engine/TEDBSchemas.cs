/*
 * Provides a catalog's collection of schemas. It offers an indexed view that casts stored objects
 * to TEDBSchema, reports the type name "schema", and builds new TEDBSchema objects with or without
 * an owning user. The nested en class describes the "Schema" table behind the collection: buffer
 * sizes, two columns and a single-column index. Its xg method builds a TEDBSchemas for a given
 * config and catalog. The static constructors make sure edbconfig and TEDBSchemas are initialized
 * before they are used.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine {
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBSchemas : TEDBPrivilegedCatalogObjects {
        internal TEDBSchema GetSchema(int Index) {
            TEDBSchema RINRIDResult = default(TEDBSchema);
            // Because of the `as` cast, an entry at Index that is not a TEDBSchema gives null
            // instead of throwing.
            RINRIDResult = Objects[Index] as TEDBSchema;
            return RINRIDResult;
        }
        protected internal override string GetTypeName() {
            string RINRIDResult = default(string);
            RINRIDResult = "schema";
            return RINRIDResult;
        }
        protected internal override TEDBConfigObject CreateObject() {
            TEDBConfigObject RINRIDResult = default(TEDBConfigObject);
            // The owner user is null here, while the overload below passes the caller's user
            // through unchanged.
            RINRIDResult = new TEDBSchema(Config, null, Catalog);
            return RINRIDResult;
        }
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser) {
            TEDBConfigObject RINRIDResult = default(TEDBConfigObject);
            RINRIDResult = new TEDBSchema(Config, OwnerUser, Catalog);
            return RINRIDResult;
        }
        //property
        [IndexerName("SchemaObject")]
        [Browsable(false)]
        public TEDBSchema this[int Index] {
            get {
                TEDBSchema RINRIDResult = default(TEDBSchema);
                RINRIDResult = GetSchema(Index);
                return RINRIDResult;
            }
        }
        //class constructor

        static TEDBSchemas() {
            // This forces the edbconfig class constructor to run first, so its static state is
            // ready before any schema collection is used.
            RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }

        public TEDBSchemas(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog) {
        }

        [CLSCompliant(false)]
        [ComVisible(false)]
        public new class en : TEDBPrivilegedCatalogObjects.eo {
            public static en abd;
            //Constructor
            public en() : base() {
                FInstanceTypeHandle = typeof(TEDBSchemas).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
            }
            //Class Constructor
            static en() {
                // The shared abd instance is created once, on first use of en, and only then is
                // TEDBSchemas itself initialized.
                abd = new TEDBSchemas.en();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemas).TypeHandle);
            }

            //Virutal Method
            public override string GetTableName() {
                string RINRIDResult = default(string);
                RINRIDResult = "Schema";
                return RINRIDResult;
            }

            //Virutal Method
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse) {
                TEDBColumn ColumnToUse = null;
                TEDBIndex IndexToUse = null;
                TEDBIndexColumn IndexColumnToUse = null;
                // The blob block size is not fixed: it follows the minimum that edbconfig reports
                // for the catalog's character set.
                TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                ColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnToUse.Name = "Name";
                ColumnToUse.DataType = EDBDataType.dtString;
                // Schema names are capped at 40 characters and flagged to ignore case.
                ColumnToUse.Length = 40;
                ColumnToUse.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnToUse);
                ColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnToUse.Name = "Description";
                ColumnToUse.DataType = EDBDataType.dtBlob;
                ColumnToUse.SubType = TEDBDataSubType.stClob;
                TableToUse.Columns.Add(ColumnToUse);
                IndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexToUse.Name = "Name";
                IndexToUse.IndexType = TEDBIndexType.itNormal;
                IndexColumnToUse = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
                // Position 1 depends on the order in which the columns were added above.
                // Reordering those adds changes which column the index is built on.
                IndexColumnToUse.SourceColumn = TableToUse.Columns[1];
                IndexToUse.IndexColumns.Add(IndexColumnToUse);
                // The index is added to the table only after its column list has been filled.
                TableToUse.Indexes.Add(IndexToUse);
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object RINRIDResult = default(object);
                // Each call returns a new collection bound to the config and catalog that are
                // passed in.
                RINRIDResult = new TEDBSchemas(OwnerConfig, OwnerCatalog);
                return RINRIDResult;
            }
        }
    }
}
