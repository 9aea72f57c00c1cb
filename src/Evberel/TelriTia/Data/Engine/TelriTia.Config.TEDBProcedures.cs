/*
 * Holds a catalog's procedure objects and makes new TEDBProcedure items, with or without an owning
 * user. A duplicate check runs against this collection and then against the parent schema's
 * Functions collection, with a flag so that a nested call back into this instance returns at once.
 * Any change to the objects makes the parent schema refresh its routines. The nested class gives
 * the name and layout of the table that backs the collection and can build a new collection for a
 * given config and catalog.
 */
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Evberel.TelriTia.Data.Engine
{
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBProcedures : TEDBPrivilegedCatalogObjects
    {
        /// <summary>
        /// Set only while CheckForDuplicateObject runs, and cleared in its finally block even when
        /// a check throws.
        /// </summary>
        internal bool FCheckingDuplicates;
        
        internal TEDBProcedure GetProcedure(int Index)
        {
            // The as cast gives null instead of throwing when the stored item is not a
            // TEDBProcedure.
            TEDBProcedure result = Objects[Index] as TEDBProcedure;
            return result;
        }
        
        protected internal override string GetTypeName()
        {
            string result = "procedure";
            return result;
        }
        
        protected internal override TEDBConfigObject CreateObject()
        {
            // Passes null as the owner user; the overload below passes the given user instead.
            TEDBConfigObject result = new TEDBProcedure(Config, null, Catalog);
            return result;
        }
        
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
        {
            TEDBConfigObject result = new TEDBProcedure(Config, OwnerUser, Catalog);
            return result;
        }
        
        protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
        {
            // If the Functions check calls back into this collection, the nested call sees the
            // flag and returns at once instead of recursing.
            if (!FCheckingDuplicates)
            {
                FCheckingDuplicates = true;
                try
                {
                    // The base check runs first, then the same object is checked against the
                    // schema's functions, so a procedure cannot reuse a name taken in either
                    // collection.
                    base.CheckForDuplicateObject(NewObject);
                    (Parent as TEDBSchema).Functions.CheckForDuplicateObject(NewObject);
                }
                finally
                {
                    // Resetting here keeps the flag from staying set after an exception, which
                    // would skip every later duplicate check on this instance.
                    FCheckingDuplicates = false;
                }
            }
        }
        
        /// <summary>
        /// Assumes Parent is a TEDBSchema; the cast gives null otherwise.
        /// </summary>
        protected internal override void ObjectsChanged()
        {
            (Parent as TEDBSchema).RefreshRoutines();
        }
        
        /// <summary>
        /// The indexer delegates to GetProcedure, so it also gives null for items that are not
        /// procedures.
        /// </summary>
        [IndexerName("ProcedureObject")]
        [Browsable(false)]
        public TEDBProcedure this[int Index]
        {
            get
            {
                TEDBProcedure result = GetProcedure(Index);
                return result;
            }
        }
        /// <summary>
        /// Forces the edbconfig unit's class constructor to run before this type is used.
        /// </summary>
        static TEDBProcedures()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        
        public TEDBProcedures(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }
        
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gu : TEDBPrivilegedCatalogObjects.eo
        {
            public static gu adl;
            /// <summary>
            /// Creates the shared adl instance and then runs the TEDBProcedures class constructor,
            /// so that type and the edbconfig unit are set up as well.
            /// </summary>
            static gu()
            {
                adl = new gu();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBProcedures).TypeHandle);
            }
            
            public gu()
            {
                // Ties this descriptor to the TEDBProcedures type, with the parent descriptor
                // taken from the base collection's nested class.
                FInstanceTypeHandle = typeof(TEDBProcedures).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
            }
            
            public override string GetTableName()
            {
                string result = "Procedures";
                return result;
            }
            
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                // The blob block size follows the catalog's character set; the row, index and blob
                // buffer sizes are fixed.
                TableToUse.BlobBlockSize = Evberel.TelriTia.Data.Engine.Units.edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                // Columns are added in this order, and the index below refers to a column by its
                // position, so reordering or inserting columns changes which column it covers.
                TEDBColumn tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Name";
                tEDBColumn.DataType = 1;
                tEDBColumn.Length = 40;
                tEDBColumn.IgnoreCase = true;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Description";
                tEDBColumn.DataType = 3;
                tEDBColumn.SubType = 150;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Attributes";
                tEDBColumn.DataType = 3;
                tEDBColumn.SubType = 150;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Version";
                tEDBColumn.DataType = 9;
                tEDBColumn.Scale = 2;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Implementation";
                tEDBColumn.DataType = 1;
                tEDBColumn.Length = 15;
                tEDBColumn.IgnoreCase = true;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "Definition";
                tEDBColumn.DataType = 3;
                tEDBColumn.SubType = 150;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "ModuleName";
                tEDBColumn.DataType = 1;
                tEDBColumn.Length = 60;
                tEDBColumn.IgnoreCase = true;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "NumParams";
                tEDBColumn.DataType = 6;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "CreateSQL";
                tEDBColumn.DataType = 3;
                tEDBColumn.SubType = 150;
                // IgnoreCase is set on CreateSQL and DropSQL but not on Description, Attributes or
                // Definition, though all five use the same type and subtype.
                tEDBColumn.IgnoreCase = true;
                TableToUse.Columns.Add(tEDBColumn);
                tEDBColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
                tEDBColumn.Name = "DropSQL";
                tEDBColumn.DataType = 3;
                tEDBColumn.SubType = 150;
                tEDBColumn.IgnoreCase = true;
                TableToUse.Columns.Add(tEDBColumn);
                // Builds the table's one index, named Name, over the single column taken by
                // position from the list above.
                TEDBIndex tEDBIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                tEDBIndex.Name = "Name";
                tEDBIndex.IndexType = 0;
                TEDBIndexColumn tEDBIndexColumn = tEDBIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
                tEDBIndexColumn.SourceColumn = TableToUse.Columns[1];
                tEDBIndex.IndexColumns.Add(tEDBIndexColumn);
                TableToUse.Indexes.Add(tEDBIndex);
            }
            
            /// <summary>
            /// Returns the new collection typed as object, built from the same config and catalog
            /// passed in.
            /// </summary>
            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBProcedures(OwnerConfig, OwnerCatalog);
                return result;
            }
        }
    }
}
