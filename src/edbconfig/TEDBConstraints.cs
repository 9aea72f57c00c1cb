/*
 * Holds a catalog's constraint objects and a list type for referenced tables. TEDBConstraints
 * creates TEDBConstraint items bound to its Config and Catalog. It counts a second constraint with
 * FConstraintType 1 as a duplicate, and it returns items through a typed indexer. Its nested class
 * gh describes the columns and indexes of the "Constraints" table. TEDBReferencedTables reports
 * that it does not own its entries, overrides SetModified and ObjectsChanged with empty bodies,
 * and can be sorted by lock slot or by ID and cleared of neighbouring equal IDs. Each nested class
 * keeps one static instance of itself and creates its outer type through sp overloads.
 */
using System;
using edbcommon;

namespace edbconfig
{
    public class TEDBConstraints : TEDBCatalogObjects
    {
        /// <summary>
        /// The as cast makes this return null, not throw, when the object stored at Index is not a
        /// TEDBConstraint.
        /// </summary>
        internal TEDBConstraint GetConstraint(int Index)
        {
            TEDBConstraint result = Objects[Index] as TEDBConstraint;
            return result;
        }

        protected internal override string GetTypeName()
        {
            string result = "constraint";
            return result;
        }

        /// <summary>
        /// Items made here share this collection's Config and Catalog, so a new constraint belongs
        /// to the same catalog as its siblings.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject()
        {
            TEDBConfigObject result = new TEDBConstraint(Config, Catalog);
            return result;
        }

        /// <summary>
        /// Widens the base duplicate rule: when the base finds no clash, two constraints that both
        /// have FConstraintType 1 still count as duplicates. Wherever this check guards additions,
        /// a collection can hold at most one such constraint. Both arguments are cast and read
        /// directly, so each must be a TEDBConstraint. Example: a new type 1 against an existing
        /// type 2 keeps the base result, while type 1 against type 1 returns true.
        /// </summary>
        protected internal override bool CheckForDuplicate(TEDBConfigObject NewObject, TEDBConfigObject ExistingObject)
        {
            bool  result = base.CheckForDuplicate(NewObject, ExistingObject);
            if (!result && ((NewObject as TEDBConstraint).FConstraintType == 1) && ((ExistingObject as TEDBConstraint).FConstraintType == 1))
            {
                result = true;
            }
            return result;
        }

        public TEDBConstraints(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBConstraints(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBConstraints()
        {
        }

        /// <summary>
        /// Carries the TEDBConstraints type handle, factory methods and the layout of the backing
        /// table, with one shared instance kept in yt.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gh: TEDBCatalogObjects.du
        {
            public static gh yt;
            /// <summary>
            /// Besides filling yt, forces the class constructor of TEDBConstraints to run, so the
            /// outer type is initialised as soon as this helper is first used.
            /// </summary>
            static gh()
            {
                yt = new gh();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBConstraints).TypeHandle);
            }
            public gh()
            {
                FInstanceTypeHandle = typeof(TEDBConstraints).TypeHandle;
                FClassParent = TEDBCatalogObjects.du.wg;
            }

            public override string GetTableName()
            {
                string result = "Constraints";
                return result;
            }

            /// <summary>
            /// Sets the blob block size and the row, index and blob buffer sizes, then adds ten
            /// columns and four single-column indexes. The columns must come first, because each
            /// index column takes its source from TableToUse.Columns by position.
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
                ColumnObject.Name = "TableName";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Name";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                // Description and CheckExpr use DataType 3 with SubType 150 and set no Length or
                // IgnoreCase, unlike the DataType 1 columns.
                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Description";
                ColumnObject.DataType = 3;
                ColumnObject.SubType = 150;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "Type";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 15;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "EnforcingIndex";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "TargetTable";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "TargetTableConstraint";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 40;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "UpdateAction";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 15;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "DeleteAction";
                ColumnObject.DataType = 1;
                ColumnObject.Length = 15;
                ColumnObject.IgnoreCase = true;
                TableToUse.Columns.Add(ColumnObject);

                ColumnObject = TableToUse.Columns.GetNewObject() as TEDBColumn;
                ColumnObject.Name = "CheckExpr";
                ColumnObject.DataType = 3;
                ColumnObject.SubType = 150;
                TableToUse.Columns.Add(ColumnObject);

                // Each index picks its column by position in TableToUse.Columns. Inserting or
                // reordering the column blocks above shifts which column the TableName, Name, Type
                // and TargetTable indexes cover.
                IndexObject = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexObject.Name = "TableName";
                IndexObject.IndexType = 0;

                IndexColumn = IndexObject.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[1];
                IndexObject.IndexColumns.Add(IndexColumn);

                TableToUse.Indexes.Add(IndexObject);

                IndexObject = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexObject.Name = "Name";
                IndexObject.IndexType = 0;

                IndexColumn = IndexObject.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[2];
                IndexObject.IndexColumns.Add(IndexColumn);

                TableToUse.Indexes.Add(IndexObject);

                IndexObject = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexObject.Name = "Type";
                IndexObject.IndexType = 0;

                IndexColumn = IndexObject.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[4];
                IndexObject.IndexColumns.Add(IndexColumn);

                TableToUse.Indexes.Add(IndexObject);

                IndexObject = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                IndexObject.Name = "TargetTable";
                IndexObject.IndexType = 0;

                IndexColumn = IndexObject.IndexColumns.GetNewObject() as TEDBIndexColumn;
                IndexColumn.SourceColumn = TableToUse.Columns[6];
                IndexObject.IndexColumns.Add(IndexColumn);

                TableToUse.Indexes.Add(IndexObject);
            }
            /// <summary>
            /// These overloads mirror the three TEDBConstraints constructors and return the new
            /// collection typed as object.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBConstraints(OwnerConfig, OwnerCatalog);
                return result;
            }
            public override object sp(TEDBConfig OwnerConfig)
            {
                object result = new TEDBConstraints(OwnerConfig);
                return result;
            }
            public virtual object sp()
            {
                object result = new TEDBConstraints();
                return result;
            }
        }

        /// <summary>
        /// IndexerName exposes this indexer to other .NET languages as a property named Constraint,
        /// and Browsable(false) hides it from designer property grids.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Constraint")]
        [System.ComponentModel.Browsable(false)]
        public TEDBConstraint this[int Index]
        {
            get
            {
                TEDBConstraint result = GetConstraint(Index);
                return result;
            }
        }
    }

    public class TEDBReferencedTables : TEDBBaseTables
    {
        protected internal override string GetTypeName()
        {
            string result = "referenced table";
            return result;
        }

        /// <summary>
        /// Empty override, so adding, deleting or sorting entries never marks this list as
        /// modified.
        /// </summary>
        protected internal override void SetModified(bool Value)
        {
        }

        /// <summary>
        /// Returns false, so the base collection treats the listed tables as not owned by this
        /// list.
        /// </summary>
        protected internal override bool GetOwnsObjects()
        {
            bool  result = false;
            return result;
        }

        /// <summary>
        /// Empty override, so changes to the list raise no change notification.
        /// </summary>
        protected internal override void ObjectsChanged()
        {
        }

        /// <summary>
        /// Reorders the entries with the ReferencedTableCompareLockSlot comparison from the
        /// edbconfig unit, wrapped in a TEDBConfigObjectsCompare.
        /// </summary>
        public void SortByLockSlot()
        {
            Sort(new TEDBConfigObjectsCompare(edbconfig.Units.edbconfig.ReferencedTableCompareLockSlot));
        }

        public void SortByID()
        {
            Sort(new TEDBConfigObjectsCompare(edbconfig.Units.edbconfig.ReferencedTableCompareID));
        }

        /// <summary>
        /// Deletes an entry when its ID equals the ID of the entry before it. It walks from the end
        /// down to index 1, so a deletion never shifts an entry still waiting to be checked. Only
        /// neighbours are compared, so equal IDs must already sit together. Example: IDs 3,5,5,5
        /// give Loop 3 deleting the last 5, Loop 2 deleting the next one, and Loop 1 keeping 5
        /// against 3, leaving 3,5. Lists of zero or one entry are left unchanged.
        /// </summary>
        public void RemoveDuplicates()
        {
            int Loop;
            Loop = Count - 1;
            if (Loop >= 1)
            {
                do {
                    if (Objects[Loop - 1].ID == Objects[Loop].ID)
                    {
                        Delete(Loop);
                    }
                    Loop--;
                } while (!(Loop == 0));
            }
        }

        public TEDBReferencedTables(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBReferencedTables(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBReferencedTables()
        {
        }

        /// <summary>
        /// Follows the same pattern as gh: one static instance in yu, the TEDBReferencedTables type
        /// handle, and factories for its three constructors.
        /// </summary>
        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class gi: TEDBBaseTables.ey
        {
            public static gi yu;
            static gi()
            {
                yu = new gi();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBReferencedTables).TypeHandle);
            }
            public gi()
            {
                FInstanceTypeHandle = typeof(TEDBReferencedTables).TypeHandle;
                FClassParent = TEDBBaseTables.ey.xk;
            }

            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
                return result;
            }
            public override object sp(TEDBConfig OwnerConfig)
            {
                object result = new TEDBReferencedTables(OwnerConfig);
                return result;
            }
            public virtual object sp()
            {
                object result = new TEDBReferencedTables();
                return result;
            }
        }
    }
}
