namespace edbconfig {
    using System;
    using System.ComponentModel;

    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBVirtualTable : TEDBPrivilegedSchemaObject {
        /// <summary>
        /// Owned Object
        /// </summary>
        internal TEDBColumns FColumns;
        /// <summary>
        /// Owned Object
        /// </summary>
        internal TEDBSelectedColumns FSelectedColumns;
        /// <summary>
        /// Owned Object
        /// </summary>
        internal TEDBIndexes FIndexes;
        /// <summary>
        /// Owned Object
        /// </summary>
        internal TEDBTriggers FTriggers;
        /// <summary>
        /// Slot number used by GetLockOffset to place this table's locks; slot 1 yields the lowest
        /// offsets.
        /// </summary>
        internal int FLockSlot;
        internal void SetLockSlot(int Value) {
            // Only a changed slot marks the object modified.
            if (Value != FLockSlot) {
                FLockSlot = Value;
                Modified = true;
            }
        }
        protected internal override String GetTypeName() {
            String Result = "table or view";
            return Result;
        }
        protected internal override void SetSystemObject(bool Value) {
            // Flags reach columns, indexes and triggers after the privilege list handled by the
            // base.
            base.SetSystemObject(Value);
            FColumns.SetSystemObject(Value);
            FIndexes.SetSystemObject(Value);
            FTriggers.SetSystemObject(Value);
        }
        protected internal override void SetTemporary(bool Value) {
            base.SetTemporary(Value);
            FColumns.SetTemporary(Value);
            FIndexes.SetTemporary(Value);
            FTriggers.SetTemporary(Value);
        }
        protected internal override void SetTemporaryForSession(bool Value) {
            base.SetTemporaryForSession(Value);
            FColumns.SetTemporaryForSession(Value);
            FIndexes.SetTemporaryForSession(Value);
            FTriggers.SetTemporaryForSession(Value);
        }
        public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerUser, OwnerCatalog) {
            // Each owned collection is created with the same config and catalog and parented to
            // this table before use.
            FColumns = new TEDBColumns(OwnerConfig, OwnerCatalog);
            FColumns.Parent = this;
            FIndexes = new TEDBIndexes(OwnerConfig, OwnerCatalog);
            FIndexes.Parent = this;
            FTriggers = new TEDBTriggers(OwnerConfig, OwnerCatalog);
            FTriggers.Parent = this;
            FSelectedColumns = new TEDBSelectedColumns(OwnerConfig, OwnerCatalog);
            FSelectedColumns.Parent = this;
        }
        public override void Dispose() {
            // Frees the owned collections in reverse order of creation, then lets the base free
            // the privilege list; Disposed_ keeps a second call from freeing anything again.
            if ((!Disposed_)) {
                TEDBConfigObject TempObject;
                object TempVar;
                TempObject = FSelectedColumns;
                TempVar = TempObject;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                FSelectedColumns = TempVar as TEDBSelectedColumns;
                TempObject = FTriggers;
                TempVar = TempObject;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                FTriggers = TempVar as TEDBTriggers;
                TempObject = FIndexes;
                TempVar = TempObject;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                FIndexes = TempVar as TEDBIndexes;
                TempObject = FColumns;
                TempVar = TempObject;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempVar);
                FColumns = TempVar as TEDBColumns;
                base.Dispose();
                Disposed_ = true;
            }
        }
        [Browsable(false)]
        public TEDBColumns Columns {
            get {
                TEDBColumns Result = FColumns;
                return Result;
            }
        }
        [Browsable(false)]
        public TEDBSelectedColumns SelectedColumns {
            get {
                TEDBSelectedColumns Result = FSelectedColumns;
                return Result;
            }
        }
        [Browsable(false)]
        public TEDBIndexes Indexes {
            get {
                TEDBIndexes Result = FIndexes;
                return Result;
            }
        }
        [Browsable(false)]
        public TEDBTriggers Triggers {
            get {
                TEDBTriggers Result = FTriggers;
                return Result;
            }
        }
        [Browsable(false)]
        public int LockSlot {
            get {
                int Result = FLockSlot;
                return Result;
            }
            set {
                SetLockSlot(value);
            }
        }
        public void CreateSystemColumns() {
            TEDBColumn NewColumn;
            // The new column is filled in before Add, so the list receives a complete hidden row
            // ID column of unsigned huge-integer type.
            NewColumn = (FColumns.GetNewObject() as TEDBColumn);
            NewColumn.Hidden = true;
            NewColumn.Name = "__RowID";
            NewColumn.DataType = DBDataType.edtUHugeInt;
            FColumns.Add(NewColumn);
        }
        public override void Assign(TEDBConfigObject FromObject) {
            base.Assign(FromObject);
            if ((FromObject is TEDBVirtualTable)) {
                // Copies columns, indexes and triggers from another table after the base has
                // copied owner and privileges.
                FColumns.Assign((FromObject as TEDBVirtualTable).FColumns);
                FIndexes.Assign((FromObject as TEDBVirtualTable).FIndexes);
                FTriggers.Assign((FromObject as TEDBVirtualTable).FTriggers);
            }
        }
        public override bool Compare(TEDBConfigObject ObjectToCompare) {
            bool Result;
            Result = base.Compare(ObjectToCompare);
            if ((Result && (ObjectToCompare is TEDBVirtualTable))) {
                // Any difference in columns, indexes or triggers makes the tables unequal even
                // when the base comparison passed.
                if ((!FColumns.Compare((ObjectToCompare as TEDBVirtualTable).FColumns) || !FIndexes.Compare((ObjectToCompare as TEDBVirtualTable).FIndexes) || !FTriggers.Compare((ObjectToCompare as TEDBVirtualTable).FTriggers))) {
                    Result = false;
                }
            }
            return Result;
        }
        public override void Save(edbcommon.TEDBMemoryStream Stream) {
            // Layout after the base fields: columns, indexes, triggers, then the lock slot as an
            // integer; Load must read the same order.
            base.Save(Stream);
            FColumns.Save(Stream);
            FIndexes.Save(Stream);
            FTriggers.Save(Stream);
            Stream.WriteInteger(FLockSlot);
        }
        public override void Load(edbcommon.TEDBMemoryStream Stream) {
            base.Load(Stream);
            FColumns.Load(Stream);
            ((TEDBConfigObjects)FIndexes).Load(Stream);
            // Triggers are read only for catalogs above version 1.02; for older catalogs the
            // stream is read as columns, indexes, then the lock slot.
            if ((Catalog.Version > 1.02)) {
                ((TEDBConfigObjects)FTriggers).Load(Stream);
            }
            FLockSlot = Stream.ReadInteger();
        }
        public override void Validate() {
            base.Validate();
            FColumns.Validate();
            FIndexes.Validate();
            FTriggers.Validate();
        }
        public override void Compile() {
            // Only columns and triggers are compiled; indexes are left as they are.
            FColumns.Compile();
            FTriggers.Compile();
        }
        public override void Decompile() {
            FColumns.Decompile();
            FTriggers.Decompile();
        }
        public override int GetLockOffset(TEDBLockType LockType) {
            int Result;
            // Lock types not listed below get offset 0.
            Result = 0;
            switch (LockType) {
                case TEDBLockType.ltMetaData:
                case TEDBLockType.ltStructure:
                    // Metadata and structure locks share a 4096-wide block per slot: slot 1 starts
                    // at 12289, slot 2 at 12289 + 4096 = 16385.
                    Result = (12289 + ((FLockSlot - 1) << 12));
                    break;
                case TEDBLockType.ltData:
                case TEDBLockType.ltBlob:
                    // Data and blob locks use the same per-slot spacing from a higher base: slot 1
                    // at 16793601, slot 3 at 16793601 + 8192 = 16801793.
                    Result = (16793601 + ((FLockSlot - 1) << 12));
                    break;
                case TEDBLockType.ltTransaction:
                    // Transaction locks take one position per slot: slot 1 at 16789505, slot 4 at
                    // 16789508.
                    Result = (16789505 + (FLockSlot - 1));
                    break;
            }
            return Result;
        }
        public override int GetLockRange(TEDBLockType LockType) {
            int Result;
            Result = 0;
            switch (LockType) {
                case TEDBLockType.ltMetaData:
                case TEDBLockType.ltStructure:
                case TEDBLockType.ltData:
                case TEDBLockType.ltBlob:
                    // Matches the 4096 spacing between slots in GetLockOffset, so neighbouring
                    // slots do not overlap; transaction locks cover a single position.
                    Result = 4096;
                    break;
                case TEDBLockType.ltTransaction:
                    Result = 1;
                    break;
            }
            return Result;
        }
        public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject) {
            bool Result;
            // Columns are checked first; indexes are checked only if no column refers to the
            // object, and ReferencingObject is filled by whichever collection answers.
            Result = FColumns.ReferencesObject(ObjectToCheck, ref ReferencingObject);
            if ((!Result)) {
                Result = FIndexes.ReferencesObject(ObjectToCheck, ref ReferencingObject);
            }
            return Result;
        }
        public override void CheckDependencies() {
            TEDBSchema Schema;
            TEDBConfigObject DependentObject = null;
            // Only the default schema's virtual tables are searched; a table there that refers to
            // this one is passed to DependencyError.
            Schema = Catalog.DefaultSchema;
            if (((TEDBConfigObjects)Schema.VirtualTables).ReferencesObject(this, ref DependentObject)) {
                DependencyError(DependentObject);
            }
        }
        /// <summary>
        /// Does nothing at this level; subclasses may override it.
        /// </summary>
        public virtual void ResetFlags() {
        }
        public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : 
                base(OwnerConfig, OwnerCatalog) {
        }
        public TEDBVirtualTable(TEDBConfig OwnerConfig) : 
                base(OwnerConfig) {
        }
        public TEDBVirtualTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : 
                base(OwnerConfig, OwnerUser) {
        }
        public TEDBVirtualTable() {
        }
    }
}
