/*
 * Represents a stored table in the catalog. It extends TEDBVirtualTable with storage sizes, buffer
 * limits, encryption, publishing settings and a list of owned constraints, and keeps these in step
 * with persistence, validation and generated SQL. Setters align or clamp values and raise
 * Modified. Save and Load write and read the fields in one shared order, gated by ConfigVersion,
 * and Validate enforces the minimums and alignment the setters assume. The constraint methods link
 * this table with the tables its constraints point to or are pointed at from, using
 * FProcessingConstraintTables to stop recursion across tables. BuildAlterSQL must run before
 * GetAlterSQL, which only returns the text cached in FAlterSQL.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
    using LoadTableClassType = TEDBConfigObjects.eh;

    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBBaseTable : TEDBVirtualTable
    {

        /// <summary>
        /// Helper paired with TEDBBaseTable, derived from TEDBVirtualTable.eu. Each xg overload
        /// builds a TEDBBaseTable through the constructor with the same parameter list, so code
        /// that holds only this helper can create table instances.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        new public class et : TEDBVirtualTable.eu
        {
            /// <summary>
            /// Single shared instance, created by the static constructor below.
            /// </summary>
            public static TEDBBaseTable.et abj;
            public et()
            {
                // Records TEDBBaseTable as the instance type this helper creates, and sets
                // FClassParent to TEDBVirtualTable.eu.abk.
                FInstanceTypeHandle = typeof(TEDBBaseTable).TypeHandle;
                FClassParent = TEDBVirtualTable.eu.abk;
            }
            static et()
            {
                // abj is created first, and then TEDBBaseTable's static constructor is forced to
                // run. As a result, the outer type's static setup (which in turn runs edbconfig's)
                // has completed before abj is used.
                abj = new TEDBBaseTable.et();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTable).TypeHandle);
            }
            /// <summary>
            /// Returns a new table from the three-argument constructor. That is the only overload
            /// whose constructor creates FConstraints and sets the default sizes.
            /// </summary>
            public override System.Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
            {
                System.Object Result;
                Result = new TEDBBaseTable(OwnerConfig, OwnerUser, OwnerCatalog);
                return Result;
            }
            public override System.Object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                System.Object Result;
                Result = new TEDBBaseTable(OwnerConfig, OwnerCatalog);
                return Result;
            }
            public override System.Object xg(TEDBConfig OwnerConfig)
            {
                System.Object Result;
                Result = new TEDBBaseTable(OwnerConfig);
                return Result;
            }
            public override System.Object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
            {
                System.Object Result;
                Result = new TEDBBaseTable(OwnerConfig, OwnerUser);
                return Result;
            }
            /// <summary>
            /// Unlike the other overloads, this one is declared virtual rather than override, and
            /// it uses the parameterless constructor.
            /// </summary>
            public virtual System.Object xg()
            {
                System.Object Result;
                Result = new TEDBBaseTable();
                return Result;
            }
        }

        /// <summary>
        /// Checksum assigned by SetCheckSum or AssignCheckSum. It is loaded, compared and written
        /// only in full (non-CRC) saves.
        /// </summary>
        internal uint FCheckSum;
        internal bool FEncrypted;
        /// <summary>
        /// Rowset row size, aligned with BlockOffset(..., 8). Validate recomputes it from the
        /// columns every time it runs.
        /// </summary>
        internal int FRowsetRowSize;
        internal int FIndexPageSize;
        internal int FBlobBlockSize;
        internal int FPublishBlockSize;
        /// <summary>
        /// Constraints owned by this table. They are created by the three-argument constructor and
        /// freed in Dispose.
        /// </summary>
        internal TEDBConstraints FConstraints;
        /// <summary>
        /// Tables linked through constraints. The list is created lazily by GetConstraintTables and
        /// filled by SetupConstraintTables.
        /// </summary>
        internal TEDBReferencedTables FConstraintTables;
        internal bool FConstraintTablesSet;
        internal bool FIsTargetOfForeignKey;
        /// <summary>
        /// Re-entry guard shared by SetupConstraintTables, ResetConstraintTables and
        /// DependsUponTable. While it is true, those methods skip their work, which ends recursion
        /// when constraints form a cycle between tables.
        /// </summary>
        internal bool FProcessingConstraintTables;
        /// <summary>
        /// Buffer limits in bytes. The setters clamp them, and Validate checks them, against 4096
        /// (8192 for the index buffer).
        /// </summary>
        internal int FMaxRowBufferSize;
        internal int FMaxIndexBufferSize;
        internal int FMaxBlobBufferSize;
        internal int FMaxPublishBufferSize;
        internal int FPublishCompression;
        internal bool FPublished;
        /// <summary>
        /// Set together with FPublishID by SetPublished. Switching publishing on stores a timestamp
        /// and a fresh GUID string; switching it off stores zero and an empty string.
        /// </summary>
        internal long FPublishedOn;
        internal string FPublishID;
        internal int FPublishType;
        internal TEDBLoadTableMethod FTableLoadMethod;
        /// <summary>
        /// Holds at most one handler. Add replaces the stored delegate through set_TableLoadMethod,
        /// and remove sets it to null whatever delegate is passed. Both run under a lock on this
        /// object.
        /// </summary>
        [Browsable(false)]
        public event TEDBLoadTableMethod TableLoadMethod
        {
            add { lock (this) { set_TableLoadMethod(value); } }
            remove { lock (this) { set_TableLoadMethod(null); } }
        }
        /// <summary>
        /// Object whose BuildTable fills in the table definition during DynamicallyCreate, so it
        /// has to be assigned before that runs.
        /// </summary>
        internal TEDBConfigObjects.eh FTableLoadClass;
        internal bool FTableLoaded;
        internal bool FAlwaysLoadTable;
        internal bool FNonCatalogTableLoad;
        internal bool FAdminOnly;
        /// <summary>
        /// Batch position values. This class only stores them and exposes them through properties,
        /// with no checks and no Modified flag.
        /// </summary>
        internal long FBatchOffset;
        internal long FBatchSize;
        internal long FBatchPos;
        internal long FBatchTimeStamp;
        internal bool FDelayedConstraintCheck;
        internal bool FAlteringConstraint;
        /// <summary>
        /// Alteration flags. ResetReferences sets this back to zero, and GetAlterState computes a
        /// value of this type by comparing two tables.
        /// </summary>
        internal TEDBAlterStates FAlterState;
        internal bool FAlterBackupFiles;
        internal bool FLoadingUpdates;
        internal TEDBStringsList FUpdatePublishIDs;
        internal bool FResultSet;
        internal bool FSuppressCreateWarning;
        /// <summary>
        /// Both this and FTableDifference are created lazily by their Get methods. BuildAlterSQL
        /// uses them to work out how two versions of the table differ.
        /// </summary>
        internal TEDBBaseTableObjects FTableObjects;
        internal TEDBBaseTableDifference FTableDifference;
        /// <summary>
        /// Text cached by BuildAlterSQL and returned as-is by GetAlterSQL.
        /// </summary>
        internal string FAlterSQL;

        /// <summary>
        /// Only this constructor creates FConstraints and FUpdatePublishIDs and sets the default
        /// sizes. The other constructors pass straight to the base constructor.
        /// </summary>
        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerUser, OwnerCatalog)
        {
            FConstraints = new TEDBConstraints(OwnerConfig, OwnerCatalog);
            FConstraints.Parent = this;
            // FColumns is created by the base constructor. The row size is aligned to 8, like the
            // other size fields.
            FRowsetRowSize = edbcommon.BlockOffset(FColumns.RowsetRowSize, 8);
            // Page and block sizes start at the defaults edbconfig gives for the configured
            // character set.
            FIndexPageSize = edbconfig.GetDefaultPageSize(ConfigCharacterSet);
            FBlobBlockSize = edbconfig.GetDefaultBlockSize(ConfigCharacterSet);
            FPublishBlockSize = edbconfig.GetDefaultPublishBlockSize(ConfigCharacterSet);
            // Defaults are 32768 bytes for the row, BLOB and publish buffers and 65536 for the
            // index buffer. All are above the 4096 and 8192 floors the setters and Validate apply.
            FMaxRowBufferSize = 0x8000;
            FMaxIndexBufferSize = 0x10000;
            FMaxBlobBufferSize = 0x8000;
            FMaxPublishBufferSize = 0x8000;
            FPublishCompression = 0;
            FPublishType = 0;
            FUpdatePublishIDs = new TEDBStringsList();
        }

        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBBaseTable(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : base(OwnerConfig, OwnerUser)
        {
        }

        public TEDBBaseTable()
        {
        }

        public override void Dispose()
        {
            // Disposed_ turns repeated calls into no-ops. Each owned object is passed to
            // FreeAndNil through an object local, and the local is written back to the field.
            // Owned parts are released first and base.Dispose runs last.
            if (!Disposed_)
            {
                object a;
                a = FTableDifference;
                edbcommon.FreeAndNil(ref a);
                FTableDifference = a as TEDBBaseTableDifference;
                a = FTableObjects;
                edbcommon.FreeAndNil(ref a);
                FTableObjects = a as TEDBBaseTableObjects;
                a = FUpdatePublishIDs;
                edbcommon.FreeAndNil(ref a);
                FUpdatePublishIDs = a as TEDBStringsList;
                a = FConstraintTables;
                edbcommon.FreeAndNil(ref a);
                FConstraintTables = a as TEDBReferencedTables;
                a = FConstraints;
                edbcommon.FreeAndNil(ref a);
                FConstraints = a as TEDBConstraints;
                base.Dispose();
                Disposed_ = true;
            }
        }

        internal bool GetHasConstraintTables()
        {
            bool Result;
            // True only when the list has been created and holds at least one table. Unlike
            // ConstraintTables, this check never creates the list.
            Result = FConstraintTables != null && FConstraintTables.Count > 0;
            return Result;
        }

        internal TEDBReferencedTables GetConstraintTables()
        {
            TEDBReferencedTables Result;
            // The list is created on first use with this table as Parent, so callers of
            // ConstraintTables never receive null.
            if (FConstraintTables == null)
            {
                FConstraintTables = new TEDBReferencedTables(Config, Catalog);
                FConstraintTables.Parent = this;
            }
            Result = FConstraintTables;
            return Result;
        }

        internal TEDBBaseTableObjects GetTableObjects()
        {
            TEDBBaseTableObjects Result;
            // Created on first use. ResetReferences only clears this list, and Dispose frees it.
            if (FTableObjects == null)
            {
                FTableObjects = new TEDBBaseTableObjects(Config, this);
            }
            Result = FTableObjects;
            return Result;
        }

        internal TEDBBaseTableDifference GetTableDifference()
        {
            TEDBBaseTableDifference Result;
            if (FTableDifference == null)
            {
                FTableDifference = new TEDBBaseTableDifference(Config);
            }
            Result = FTableDifference;
            return Result;
        }

        internal void SetEncrypted(bool Value)
        {
            // These setters act only when the value changes, and then set Modified so the change
            // is persisted.
            if (Value != FEncrypted)
            {
                FEncrypted = Value;
                Modified = true;
            }
        }

        internal void SetRowsetRowSize(int Value)
        {
            // The change test compares the raw Value, while the stored value is aligned to 8. A
            // Value that differs from the field only before alignment therefore still sets
            // Modified.
            if (Value != FRowsetRowSize)
            {
                FRowsetRowSize = edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetIndexPageSize(int Value)
        {
            if (Value != FIndexPageSize)
            {
                FIndexPageSize = edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetBlobBlockSize(int Value)
        {
            if (Value != FBlobBlockSize)
            {
                FBlobBlockSize = edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetPublishBlockSize(int Value)
        {
            if (Value != FPublishBlockSize)
            {
                FPublishBlockSize = edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetMaxRowBufferSize(int Value)
        {
            if (Value != FMaxRowBufferSize)
            {
                // Values under 4096 are raised to 4096 rather than rejected; for example, Value
                // 1000 stores 4096. The change test runs before clamping.
                if (Value < 0x1000)
                {
                    Value = 0x1000;
                }
                FMaxRowBufferSize = Value;
                Modified = true;
            }
        }

        internal void SetMaxIndexBufferSize(int Value)
        {
            if (Value != FMaxIndexBufferSize)
            {
                // Same clamping with a floor of 8192: Value 5000 stores 8192, and Value 20000 is
                // stored as given.
                if (Value < 0x2000)
                {
                    Value = 0x2000;
                }
                FMaxIndexBufferSize = Value;
                Modified = true;
            }
        }

        internal void SetMaxBlobBufferSize(int Value)
        {
            if (Value != FMaxBlobBufferSize)
            {
                if (Value < 0x1000)
                {
                    Value = 0x1000;
                }
                FMaxBlobBufferSize = Value;
                Modified = true;
            }
        }

        internal void SetMaxPublishBufferSize(int Value)
        {
            if (Value != FMaxPublishBufferSize)
            {
                if (Value < 0x1000)
                {
                    Value = 0x1000;
                }
                FMaxPublishBufferSize = Value;
                Modified = true;
            }
        }

        internal void SetPublishCompression(int Value)
        {
            // No range check is made here. Validate reports values outside 0 to 9 through
            // InvalidPublishCompressionError.
            if (Value != FPublishCompression)
            {
                FPublishCompression = Value;
                Modified = true;
            }
        }

        internal void SetPublished(bool Value)
        {
            if (Value != FPublished)
            {
                FPublished = Value;
                // Publishing stamps the current time and generates a new GUID string ID. Turning
                // it off clears both, so PublishedOn and PublishID always reflect the current
                // state.
                if (FPublished)
                {
                    FPublishedOn = edbdatetime.CurrentTimeStamp(false);
                    FPublishID = edbstring.GUIDAsString();
                }
                else
                {
                    FPublishedOn = 0;
                    FPublishID = "";
                }
                Modified = true;
            }
        }

        internal void SetPublishType(int Value)
        {
            if (Value != FPublishType)
            {
                FPublishType = Value;
                Modified = true;
            }
        }

        protected internal override void DynamicallyCreate()
        {
            // Builds a table at run time in a fixed order: system columns, then the hidden key
            // constraint, which reads Columns[0] and so needs the columns to exist. Default
            // privileges come next, with privilege 0 revoked from the public role for AdminOnly
            // tables and granted otherwise.
            CreateSystemColumns();
            CreateSystemConstraint();
            GrantDefaultPrivileges();
            if (FAdminOnly)
                RevokePrivilege(Config.PublicRole, 0);
            else
                GrantPrivilege(Config.SystemUser, Config.PublicRole, 0);
            // BuildTable fills in the definition before Validate checks it, and the base step runs
            // last.
            FTableLoadClass.BuildTable(Catalog, this);
            Validate();
            base.DynamicallyCreate();
        }

        protected internal override void SetSystemObject(bool Value)
        {
            // The system flag is pushed down to the columns, indexes and constraints so every part
            // matches the table. The two temporary setters below do the same for their flags.
            base.SetSystemObject(Value);
            FColumns.SetSystemObject(Value);
            FIndexes.SetSystemObject(Value);
            FConstraints.SetSystemObject(Value);
        }

        protected internal override void SetTemporary(bool Value)
        {
            base.SetTemporary(Value);
            FColumns.SetTemporary(Value);
            FIndexes.SetTemporary(Value);
            FConstraints.SetTemporary(Value);
        }

        protected internal override void SetTemporaryForSession(bool Value)
        {
            base.SetTemporaryForSession(Value);
            FColumns.SetTemporaryForSession(Value);
            FIndexes.SetTemporaryForSession(Value);
            FConstraints.SetTemporaryForSession(Value);
        }

        protected internal override string GetTypeName()
        {
            string Result;
            // Maintenance suppresses the temporary wording, so a temporary table under maintenance
            // reports plain "table".
            if ((Temporary || TemporaryForSession) && !Maintenance)
            {
                Result = "temporary table";
            }
            else
            {
                Result = "table";
            }
            return Result;
        }

        protected internal override void ResetReferences()
        {
            // Clears the maintenance and alteration flags so the next alteration starts from a
            // clean state. AlterBackupFiles goes back to true, and the table objects list is
            // emptied if it was built.
            base.ResetReferences();
            FMaintaining = false;
            FDelayedConstraintCheck = false;
            FAlteringConstraint = false;
            FAlterState = 0;
            FAlterBackupFiles = true;
            if (FTableObjects != null)
            {
                FTableObjects.Clear();
            }
        }

        /// <summary>
        /// For each type 2 constraint, checks its target table against this table's ID, then asks
        /// that target to check its own key constraints against this table. Loops in this class use
        /// stop = Count - 1 with do/while (i++ != stop): they visit indexes 0 through stop and skip
        /// entirely when the list is empty.
        /// </summary>
        protected internal void CheckTargetConstraints()
        {
            int i;
            int stop;
            TEDBConstraint Constraint;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FConstraints[i];
                        if (Constraint.ConstraintType == 2)
                        {
                            Constraint.CheckTargetTable(ID);
                            Constraint.TargetTable.CheckSourceConstraints(this);
                        }
                    }
                    while (i++ != stop);
                }
            }
        }

        /// <summary>
        /// Runs on the target side. For every type 1 or 3 constraint, each source constraint
        /// referencing it is checked against SourceTable's ID; other constraint types are skipped.
        /// </summary>
        protected internal void CheckSourceConstraints(TEDBBaseTable SourceTable)
        {
            int i;
            int stop;
            int j;
            int count;
            TEDBConstraint Constraint;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FConstraints[i];
                        switch (Constraint.ConstraintType)
                        {
                            case 1:
                            case 3:
                                {
                                    count = Constraint.SourceConstraints.Count - 1;
                                    j = 0;
                                    if (count >= j)
                                    {
                                        do
                                        {
                                            Constraint.SourceConstraints[j].CheckSourceTable(SourceTable.ID);
                                        }
                                        while (j++ != count);
                                    }
                                }
                                break;
                            default:
                                {
                                }
                                break;
                        }
                    }
                    while (i++ != stop);
                }
            }
        }

        /// <summary>
        /// Joins the target column names with commas, without spaces (for two columns ID and Code
        /// this gives "ID,Code"), and reports them through ValidateError. The method is virtual, so
        /// a subclass may report differently.
        /// </summary>
        protected internal virtual void TargetConstraintError(TEDBTargetTableColumns TargetColumns)
        {
            int i;
            int stop;
            string ColumnNames;
            ColumnNames = "";
            {
                stop = TargetColumns.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        if (i == 0)
                        {
                            ColumnNames = ColumnNames + TargetColumns[i].TargetColumn.Name;
                        }
                        else
                        {
                            ColumnNames = string.Concat(ColumnNames, ",", TargetColumns[i].TargetColumn.Name);
                        }
                    }
                    while (i++ != stop);
                }
            }
            ValidateError(edbstring.FormatString("No candidate keys exist in the %s table for the foreign key columns [%s]", new string[] { Name, ColumnNames }), 0, 0);
        }

        protected internal void CheckPageSize(TEDBIndex NewIndex)
        {
            // Grows the index page size when a new index needs larger pages and never shrinks it.
            // The index's required size is aligned using the character-set default page size as
            // the block, then compared with the current value by Max.
            FIndexPageSize = edbmath.Max(FIndexPageSize, edbcommon.BlockOffset(NewIndex.IndexColumns.RequiredPageSize, edbconfig.GetDefaultPageSize(NewIndex.ConfigCharacterSet)));
        }

        /// <summary>
        /// After a column's collation changes, copies it onto every index column sourced from that
        /// column, in indexes of type 1, 2 or 3. Index columns in other index types keep their
        /// collation.
        /// </summary>
        protected internal void UpdateConstraintCollations(TEDBColumn Column)
        {
            int i;
            int stop;
            int j;
            int stop2;
            TEDBIndex Constraint;
            TEDBIndexColumn IndexCol;
            {
                stop = FIndexes.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FIndexes[i];
                        switch (Constraint.IndexType)
                        {
                            case 1:
                            case 2:
                            case 3:
                                {
                                    stop2 = Constraint.IndexColumns.Count - 1;
                                    j = 0;
                                    if (stop2 >= j)
                                    {
                                        do
                                        {
                                            IndexCol = Constraint.IndexColumns[j];
                                            if (IndexCol.SourceColumnID == Column.ID)
                                            {
                                                IndexCol.Collation = Column.Collation;
                                            }
                                        }
                                        while (j++ != stop2);
                                    }
                                }
                                break;
                            default:
                                {
                                }
                                break;
                        }
                    }
                    while (i++ != stop);
                }
            }
        }

        protected internal virtual void InvalidPublishCompressionError()
        {
            // The message includes the stored compression value; for a stored 12 it reads "The
            // compression 12 is invalid".
            ValidateError(edbstring.FormatString("The compression %s is invalid", new string[] { edbstring.IntToString(FPublishCompression) }), 0, 0);
        }

        protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
        {
            // While FMaintaining is set, dependencies come from the temporary copy with the same
            // ID in Schema.TemporaryTables, covering its columns, indexes, triggers and
            // constraints. Otherwise the base handles the table and the constraints are added
            // here.
            if (FMaintaining)
            {
                TEDBBaseTable TempTable = Schema.TemporaryTables.FindByID(ID, true) as TEDBBaseTable;
                ((TEDBConfigObjects)(TempTable.Columns)).AddDependenciesToObject(TargetObject);
                ((TEDBConfigObjects)(TempTable.Indexes)).AddDependenciesToObject(TargetObject);
                ((TEDBConfigObjects)(TempTable.Triggers)).AddDependenciesToObject(TargetObject);
                ((TEDBConfigObjects)(TempTable.Constraints)).AddDependenciesToObject(TargetObject);
            }
            else
            {
                base.AddDependenciesToObject(TargetObject);
                ((TEDBConfigObjects)(Constraints)).AddDependenciesToObject(TargetObject);
            }
        }

        protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
        {
            TEDBBaseTable TempTable;
            // The base runs first. The same update is then applied to the parts of the maintenance
            // copy, or of this table when it is not maintaining.
            base.ResetDependenciesToObject(TargetObject, NewID);
            if (FMaintaining)
            {
                TempTable = Schema.TemporaryTables.FindByID(ID, true) as TEDBBaseTable;
            }
            else
            {
                TempTable = this;
            }
            ((TEDBConfigObjects)(TempTable.Columns)).ResetDependenciesToObject(TargetObject, NewID);
            ((TEDBConfigObjects)(TempTable.Indexes)).ResetDependenciesToObject(TargetObject, NewID);
            ((TEDBConfigObjects)(TempTable.Constraints)).ResetDependenciesToObject(TargetObject, NewID);
            ((TEDBConfigObjects)(TempTable.Triggers)).ResetDependenciesToObject(TargetObject, NewID);
        }

        protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject, string NewName)
        {
            TEDBBaseTable TempTable;
            // Same pattern as ResetDependenciesToObject: base first, then columns, indexes,
            // constraints and triggers of the maintenance copy or of this table.
            base.RenameDependenciesToObject(TargetObject, NewName);
            if (FMaintaining)
            {
                TempTable = Schema.TemporaryTables.FindByID(ID, true) as TEDBBaseTable;
            }
            else
            {
                TempTable = this;
            }
            ((TEDBConfigObjects)(TempTable.Columns)).RenameDependenciesToObject(TargetObject, NewName);
            ((TEDBConfigObjects)(TempTable.Indexes)).RenameDependenciesToObject(TargetObject, NewName);
            ((TEDBConfigObjects)(TempTable.Constraints)).RenameDependenciesToObject(TargetObject, NewName);
            ((TEDBConfigObjects)(TempTable.Triggers)).RenameDependenciesToObject(TargetObject, NewName);
        }

        /// <summary>
        /// Emits one clause per table option that differs between this table and TargetTable, each
        /// on its own line and carrying TargetTable's value. Equal options produce nothing, so an
        /// unchanged table gives an empty string. If only IndexPageSize differs, with TargetTable
        /// at 8192, the result is CRLF followed by "INDEX PAGE SIZE 8192".
        /// </summary>
        protected internal string GetExtensionsAlterSQL(TEDBBaseTable TargetTable)
        {
            string Result;
            Result = "";
            // Coalescing makes a null and an empty description count as equal, so no spurious
            // DESCRIPTION clause is emitted. Attributes below are compared the same way.
            if ((TargetTable.Description ?? "") != (Description ?? ""))
            {
                Result = string.Concat(Result, "\r\nDESCRIPTION ", edbstring.QuotedString(TrimCatalogExpression(TargetTable.Description), '\''));
            }
            if (TargetTable.UserVersion != UserVersion)
            {
                Result = string.Concat(Result, "\r\nVERSION ", edbstring.DecimalToSQLStr(TargetTable.UserVersion, 2));
            }
            if (TargetTable.ReadOnly != ReadOnly)
            {
                if (TargetTable.ReadOnly)
                {
                    Result = Result + "\r\nREADONLY";
                }
                else
                {
                    Result = Result + "\r\nREADWRITE";
                }
            }
            if (TargetTable.Encrypted != Encrypted)
            {
                if (TargetTable.Encrypted)
                {
                    Result = Result + "\r\nENCRYPTED";
                }
                else
                {
                    Result = Result + "\r\nUNENCRYPTED";
                }
            }
            if (TargetTable.IndexPageSize != IndexPageSize)
            {
                Result = string.Concat(Result, "\r\nINDEX PAGE SIZE ", edbstring.IntToString(TargetTable.IndexPageSize));
            }
            if (TargetTable.BlobBlockSize != BlobBlockSize)
            {
                Result = string.Concat(Result, "\r\nBLOB BLOCK SIZE ", edbstring.IntToString(TargetTable.BlobBlockSize));
            }
            if (TargetTable.PublishBlockSize != PublishBlockSize)
            {
                Result = string.Concat(Result, "\r\nPUBLISH BLOCK SIZE ", edbstring.IntToString(TargetTable.PublishBlockSize));
            }
            if (TargetTable.PublishCompression != PublishCompression)
            {
                Result = string.Concat(Result, "\r\nPUBLISH COMPRESSION ", edbstring.IntToString(TargetTable.PublishCompression));
            }
            if (TargetTable.MaxRowBufferSize != MaxRowBufferSize)
            {
                Result = string.Concat(Result, "\r\nMAX ROW BUFFER SIZE ", edbstring.IntToString(TargetTable.MaxRowBufferSize));
            }
            if (TargetTable.MaxIndexBufferSize != MaxIndexBufferSize)
            {
                Result = string.Concat(Result, "\r\nMAX INDEX BUFFER SIZE ", edbstring.IntToString(TargetTable.MaxIndexBufferSize));
            }
            if (TargetTable.MaxBlobBufferSize != MaxBlobBufferSize)
            {
                Result = string.Concat(Result, "\r\nMAX BLOB BUFFER SIZE ", edbstring.IntToString(TargetTable.MaxBlobBufferSize));
            }
            if (TargetTable.MaxPublishBufferSize != MaxPublishBufferSize)
            {
                Result = string.Concat(Result, "\r\nMAX PUBLISH BUFFER SIZE ", edbstring.IntToString(TargetTable.MaxPublishBufferSize));
            }
            if ((TargetTable.Attributes ?? "") != (Attributes ?? ""))
            {
                Result = string.Concat(Result, "\r\nATTRIBUTES ", edbstring.QuotedString(TrimCatalogExpression(TargetTable.Attributes), '\''));
            }
            return Result;
        }

        /// <summary>
        /// Fills FAlterSQL for GetAlterSQL. OperationType 0 produces the CREATE TABLE followed by
        /// each index's and trigger's create SQL; 1 produces the statements that turn this table
        /// into TargetObject; 2 produces DROP TABLE. Statements are joined by StatementTerminator
        /// plus a blank line.
        /// </summary>
        protected internal override void BuildAlterSQL(int OperationType, TEDBConfigObject TargetObject = null, char StatementTerminator = '!')
        {
            int i;
            int stop;
            TEDBConfigObject.ei LastGroup;
            int j;
            int stop2;
            string ExtensionSQL;
            switch (OperationType)
            {
                case 0:
                    {
                        FAlterSQL = GetCreateSQL();
                        stop = Indexes.Count - 1;
                        i = 0;
                        if (stop >= i)
                        {
                            do
                            {
                                ExtensionSQL = Indexes[i].GetCreateSQL(true, false, false);
                                // Indexes whose create SQL is empty are skipped, so no empty
                                // statement is joined in.
                                if (!string.IsNullOrEmpty(ExtensionSQL))
                                {
                                    FAlterSQL = "" + FAlterSQL + StatementTerminator + "\r\n" + "\r\n" + ExtensionSQL;
                                }
                            }
                            while (i++ != stop);
                        }
                        stop2 = Triggers.Count - 1;
                        j = 0;
                        if (stop2 >= j)
                        {
                            do
                            {
                                FAlterSQL = "" + FAlterSQL + StatementTerminator + "\r\n" + "\r\n" + Triggers[j].GetCreateSQL(true, false, false);
                            }
                            while (j++ != stop2);
                        }
                    }
                    break;
                case 1:
                    {
                        FAlterSQL = "";
                        // TableDifference compares this table's object list with the target's and
                        // exposes the changed parts in order.
                        TableDifference.Build(TableObjects, (TargetObject as TEDBBaseTable).TableObjects, StatementTerminator);
                        LastGroup = null;
                        {
                            stop = TableDifference.Count - 1;
                            i = 0;
                            if (stop >= i)
                            {
                                do
                                {
                                    if (TableDifference[i] is TEDBColumn || TableDifference[i] is TEDBConstraint)
                                    {
                                        // Consecutive column and constraint changes share one
                                        // ALTER TABLE. A new statement opens only when the
                                        // previous item's class is neither TEDBColumn.fb.abr nor
                                        // TEDBConstraint.ft.acj; otherwise a comma continues the
                                        // open statement. For the differences [column, constraint,
                                        // index], the result is one ALTER TABLE holding both
                                        // clauses separated by a comma, then the terminator and
                                        // the index's own statement.
                                        if (LastGroup == null || (!object.Equals(LastGroup, TEDBColumn.fb.abr) && !object.Equals(LastGroup, TEDBConstraint.ft.acj)))
                                        {
                                            if (FAlterSQL != "")
                                            {
                                                FAlterSQL = "" + FAlterSQL + StatementTerminator + "\r\n" + "\r\n";
                                            }
                                            FAlterSQL = "" + FAlterSQL + "ALTER TABLE " + edbstring.QuotedString(Name, '"');
                                        }
                                        else
                                        {
                                            FAlterSQL = string.Concat(FAlterSQL, ",");
                                        }
                                        FAlterSQL = "" + FAlterSQL + "\r\n" + TableDifference[i].GetAlterSQL();
                                    }
                                    else
                                    {
                                        // Any other kind of object gets a stand-alone statement,
                                        // separated from what came before by the terminator.
                                        if (FAlterSQL != "")
                                        {
                                            FAlterSQL = "" + FAlterSQL + StatementTerminator + "\r\n" + "\r\n";
                                        }
                                        FAlterSQL = string.Concat(FAlterSQL, TableDifference[i].GetAlterSQL());
                                    }
                                    // LastGroup drives the grouping test for the next item and for
                                    // the option clauses added below.
                                    LastGroup = TableDifference[i].ClassType() as TEDBConfigObject.ei;
                                }
                                while (i++ != stop);
                            }
                        }
                        ExtensionSQL = GetExtensionsAlterSQL(TargetObject as TEDBBaseTable);
                        // Option clauses join an open ALTER TABLE directly, without a comma, when
                        // the last item was a column or constraint. Otherwise they start a new
                        // ALTER TABLE on this table's name.
                        if (ExtensionSQL != "")
                        {
                            if (LastGroup == null || (!object.Equals(LastGroup, TEDBColumn.fb.abr) && !object.Equals(LastGroup, TEDBConstraint.ft.acj)))
                            {
                                if (FAlterSQL != "")
                                {
                                    FAlterSQL = "" + FAlterSQL + StatementTerminator + "\r\n" + "\r\n";
                                }
                                FAlterSQL = "" + FAlterSQL + "ALTER TABLE " + edbstring.QuotedString(Name, '"');
                            }
                            FAlterSQL = string.Concat(FAlterSQL, ExtensionSQL);
                        }
                        // The closing terminator is appended only when some statement was built,
                        // so an unchanged table yields an empty string.
                        if (FAlterSQL != "")
                        {
                            FAlterSQL = string.Concat(FAlterSQL, StatementTerminator.ToString());
                        }
                    }
                    break;
                case 2:
                    {
                        FAlterSQL = GetDropSQL(true, false);
                    }
                    break;
            }
        }

        protected internal override int GetMemorySize()
        {
            int Result;
            // Adds the owned constraints, the constraint tables when that list exists, and the
            // publish ID string to the base size.
            Result = base.GetMemorySize() + FConstraints.MemorySize;
            if (FConstraintTables != null)
            {
                Result += FConstraintTables.MemorySize;
            }
            Result += edbstring.StringSize(FPublishID);
            return Result;
        }

        protected internal override int GetMemoryCount()
        {
            int Result;
            // Adds the constraint count to the base count; the constraint tables list is not
            // counted.
            Result = base.GetMemoryCount() + FConstraints.MemoryCount;
            return Result;
        }

        [Browsable(false)]
        public uint CheckSum
        {
            get
            {
                uint Result;
                Result = FCheckSum;
                return Result;
            }
        }
        /// <summary>
        /// Writes to this and the following size and option properties go through the Set methods,
        /// so alignment, clamping and Modified apply to every assignment.
        /// </summary>
        [Browsable(false)]
        public bool Encrypted
        {
            get
            {
                bool Result;
                Result = FEncrypted;
                return Result;
            }

            set
            {
                SetEncrypted(value);
            }
        }
        [Browsable(false)]
        public int RowsetRowSize
        {
            get
            {
                int Result;
                Result = FRowsetRowSize;
                return Result;
            }

            set
            {
                SetRowsetRowSize(value);
            }
        }
        [Browsable(false)]
        public int IndexPageSize
        {
            get
            {
                int Result;
                Result = FIndexPageSize;
                return Result;
            }

            set
            {
                SetIndexPageSize(value);
            }
        }
        [Browsable(false)]
        public int BlobBlockSize
        {
            get
            {
                int Result;
                Result = FBlobBlockSize;
                return Result;
            }

            set
            {
                SetBlobBlockSize(value);
            }
        }
        [Browsable(false)]
        public int PublishBlockSize
        {
            get
            {
                int Result;
                Result = FPublishBlockSize;
                return Result;
            }

            set
            {
                SetPublishBlockSize(value);
            }
        }
        [Browsable(false)]
        public int MaxRowBufferSize
        {
            get
            {
                int Result;
                Result = FMaxRowBufferSize;
                return Result;
            }

            set
            {
                SetMaxRowBufferSize(value);
            }
        }
        [Browsable(false)]
        public int MaxIndexBufferSize
        {
            get
            {
                int Result;
                Result = FMaxIndexBufferSize;
                return Result;
            }

            set
            {
                SetMaxIndexBufferSize(value);
            }
        }
        [Browsable(false)]
        public int MaxBlobBufferSize
        {
            get
            {
                int Result;
                Result = FMaxBlobBufferSize;
                return Result;
            }

            set
            {
                SetMaxBlobBufferSize(value);
            }
        }
        [Browsable(false)]
        public int MaxPublishBufferSize
        {
            get
            {
                int Result;
                Result = FMaxPublishBufferSize;
                return Result;
            }

            set
            {
                SetMaxPublishBufferSize(value);
            }
        }
        [Browsable(false)]
        public int PublishCompression
        {
            get
            {
                int Result;
                Result = FPublishCompression;
                return Result;
            }

            set
            {
                SetPublishCompression(value);
            }
        }
        [Browsable(false)]
        public TEDBConstraints Constraints
        {
            get
            {
                TEDBConstraints Result;
                Result = FConstraints;
                return Result;
            }
        }
        [Browsable(false)]
        public bool ConstraintTablesSet
        {
            get
            {
                bool Result;
                Result = FConstraintTablesSet;
                return Result;
            }
        }
        [Browsable(false)]
        public bool HasConstraintTables
        {
            get
            {
                bool Result;
                Result = GetHasConstraintTables();
                return Result;
            }
        }
        [Browsable(false)]
        public TEDBReferencedTables ConstraintTables
        {
            get
            {
                TEDBReferencedTables Result;
                Result = GetConstraintTables();
                return Result;
            }
        }
        [Browsable(false)]
        public bool IsTargetOfForeignKey
        {
            get
            {
                bool Result;
                Result = FIsTargetOfForeignKey;
                return Result;
            }
        }

        /// <summary>
        /// Setting IsPublished goes through SetPublished, which regenerates or clears PublishedOn
        /// and PublishID together.
        /// </summary>
        [Browsable(false)]
        public bool IsPublished
        {
            get
            {
                bool Result;
                Result = FPublished;
                return Result;
            }

            set
            {
                SetPublished(value);
            }
        }
        [Browsable(false)]
        public long PublishedOn
        {
            get
            {
                long Result;
                Result = FPublishedOn;
                return Result;
            }
        }
        [Browsable(false)]
        public string PublishID
        {
            get
            {
                string Result;
                Result = FPublishID;
                return Result;
            }
        }

        [Browsable(false)]
        public int PublishType
        {
            get
            {
                int Result;
                Result = FPublishType;
                return Result;
            }

            set
            {
                SetPublishType(value);
            }
        }

        /// <summary>
        /// Accessor pair behind the TableLoadMethod event. Synchronized locks on the instance, the
        /// same object the event's lock statements use.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBLoadTableMethod get_TableLoadMethod()
        {
            TEDBLoadTableMethod result = FTableLoadMethod;
            return result;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_TableLoadMethod(TEDBLoadTableMethod Value)
        {
            FTableLoadMethod = Value;
        }

        /// <summary>
        /// Stored as given, with no Modified flag. DynamicallyCreate calls BuildTable on it.
        /// </summary>
        [Browsable(false)]
        [TAliasType(typeof(LoadTableClassType))]
        public LoadTableClassType TableLoadClass
        {
            [return: TAliasType(typeof(LoadTableClassType))]
            get
            {
                LoadTableClassType Result = FTableLoadClass;
                return Result;
            }

            [param: TAliasType(typeof(LoadTableClassType))]
            set
            {
                FTableLoadClass = value;
            }
        }

        /// <summary>
        /// This and the other flag and batch properties below store their value as given, without
        /// validation or setting Modified.
        /// </summary>
        [Browsable(false)]
        public bool TableLoaded
        {
            get
            {
                bool Result;
                Result = FTableLoaded;
                return Result;
            }

            set
            {
                FTableLoaded = value;
            }
        }

        [Browsable(false)]
        public bool AlwaysLoadTable
        {
            get
            {
                bool Result;
                Result = FAlwaysLoadTable;
                return Result;
            }

            set
            {
                FAlwaysLoadTable = value;
            }
        }

        [Browsable(false)]
        public bool NonCatalogTableLoad
        {
            get
            {
                bool Result;
                Result = FNonCatalogTableLoad;
                return Result;
            }

            set
            {
                FNonCatalogTableLoad = value;
            }
        }

        [Browsable(false)]
        public bool AdminOnly
        {
            get
            {
                bool Result;
                Result = FAdminOnly;
                return Result;
            }

            set
            {
                FAdminOnly = value;
            }
        }

        [Browsable(false)]
        public long BatchOffset
        {
            get
            {
                long Result;
                Result = FBatchOffset;
                return Result;
            }

            set
            {
                FBatchOffset = value;
            }
        }
        [Browsable(false)]
        public long BatchSize
        {
            get
            {
                long Result;
                Result = FBatchSize;
                return Result;
            }

            set
            {
                FBatchSize = value;
            }
        }
        [Browsable(false)]
        public long BatchPos
        {
            get
            {
                long Result;
                Result = FBatchPos;
                return Result;
            }

            set
            {
                FBatchPos = value;
            }
        }
        [Browsable(false)]
        public long BatchTimeStamp
        {
            get
            {
                long Result;
                Result = FBatchTimeStamp;
                return Result;
            }

            set
            {
                FBatchTimeStamp = value;
            }
        }
        [Browsable(false)]
        public bool DelayedConstraintCheck
        {
            get
            {
                bool Result;
                Result = FDelayedConstraintCheck;
                return Result;
            }

            set
            {
                FDelayedConstraintCheck = value;
            }
        }
        [Browsable(false)]
        public bool AlteringConstraint
        {
            get
            {
                bool Result;
                Result = FAlteringConstraint;
                return Result;
            }

            set
            {
                FAlteringConstraint = value;
            }
        }
        [Browsable(false)]
        public TEDBAlterStates AlterState
        {
            get
            {
                TEDBAlterStates Result;
                Result = FAlterState;
                return Result;
            }

            set
            {
                FAlterState = value;
            }
        }
        [Browsable(false)]
        public bool AlterBackupFiles
        {
            get
            {
                bool Result;
                Result = FAlterBackupFiles;
                return Result;
            }

            set
            {
                FAlterBackupFiles = value;
            }
        }
        [Browsable(false)]
        public bool ResultSet
        {
            get
            {
                bool Result;
                Result = FResultSet;
                return Result;
            }

            set
            {
                FResultSet = value;
            }
        }
        [Browsable(false)]
        public bool SuppressCreateWarning
        {
            get
            {
                bool Result;
                Result = FSuppressCreateWarning;
                return Result;
            }

            set
            {
                FSuppressCreateWarning = value;
            }
        }

        [Browsable(false)]
        public bool LoadingUpdates
        {
            get
            {
                bool Result;
                Result = FLoadingUpdates;
                return Result;
            }

            set
            {
                FLoadingUpdates = value;
            }
        }

        /// <summary>
        /// List created by the three-argument constructor and freed in Dispose. This class only
        /// creates and releases it.
        /// </summary>
        [Browsable(false)]
        public TEDBStringsList UpdatePublishIDs
        {
            get
            {
                TEDBStringsList Result;
                Result = FUpdatePublishIDs;
                return Result;
            }
        }

        /// <summary>
        /// This and TableDifference create their object on first access, through GetTableObjects
        /// and GetTableDifference.
        /// </summary>
        [Browsable(false)]
        public TEDBBaseTableObjects TableObjects
        {
            get
            {
                TEDBBaseTableObjects Result;
                Result = GetTableObjects();
                return Result;
            }
        }

        [Browsable(false)]
        public TEDBBaseTableDifference TableDifference
        {
            get
            {
                TEDBBaseTableDifference Result;
                Result = GetTableDifference();
                return Result;
            }
        }

        public override void Reset()
        {
            // Base reset first, then the owned constraints.
            base.Reset();
            FConstraints.Reset();
        }

        public override void Assign(TEDBConfigObject FromObject, bool CopyReferences = true)
        {
            // After the base copy, copies storage, buffer and publish settings from another base
            // table, and assigns constraints with the same CopyReferences flag. A FromObject of
            // another type gets only the base copy.
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBBaseTable)
            {
                FEncrypted = (FromObject as TEDBBaseTable).FEncrypted;
                FRowsetRowSize = (FromObject as TEDBBaseTable).FRowsetRowSize;
                FIndexPageSize = (FromObject as TEDBBaseTable).FIndexPageSize;
                FBlobBlockSize = (FromObject as TEDBBaseTable).FBlobBlockSize;
                FPublishBlockSize = (FromObject as TEDBBaseTable).FPublishBlockSize;
                FConstraints.Assign((FromObject as TEDBBaseTable).FConstraints, CopyReferences);
                FMaxRowBufferSize = (FromObject as TEDBBaseTable).FMaxRowBufferSize;
                FMaxIndexBufferSize = (FromObject as TEDBBaseTable).FMaxIndexBufferSize;
                FMaxBlobBufferSize = (FromObject as TEDBBaseTable).FMaxBlobBufferSize;
                FMaxPublishBufferSize = (FromObject as TEDBBaseTable).FMaxPublishBufferSize;
                FPublishCompression = (FromObject as TEDBBaseTable).FPublishCompression;
                FPublished = (FromObject as TEDBBaseTable).FPublished;
                FPublishedOn = (FromObject as TEDBBaseTable).FPublishedOn;
                FPublishID = (FromObject as TEDBBaseTable).FPublishID;
                FPublishType = (FromObject as TEDBBaseTable).FPublishType;
            }
        }

        public override bool Compare(TEDBConfigObject ObjectToCompare, bool CompareID = true)
        {
            bool Result;
            // Only refines a positive base result. For another base table it also requires equal
            // checksum, encryption, row, page and block sizes, and row, index and BLOB buffer
            // limits, plus matching constraints, with CompareID passed on.
            Result = base.Compare(ObjectToCompare, CompareID);
            if (Result)
            {
                if (ObjectToCompare is TEDBBaseTable)
                {
                    if (FCheckSum != (ObjectToCompare as TEDBBaseTable).FCheckSum || FEncrypted != (ObjectToCompare as TEDBBaseTable).FEncrypted || FRowsetRowSize != (ObjectToCompare as TEDBBaseTable).FRowsetRowSize || FIndexPageSize != (ObjectToCompare as TEDBBaseTable).FIndexPageSize || FBlobBlockSize != (ObjectToCompare as TEDBBaseTable).FBlobBlockSize || FPublishBlockSize != (ObjectToCompare as TEDBBaseTable).FPublishBlockSize || !FConstraints.Compare((ObjectToCompare as TEDBBaseTable).FConstraints, CompareID) || FMaxRowBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxRowBufferSize || FMaxIndexBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxIndexBufferSize || FMaxBlobBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxBlobBufferSize)
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        public override void Save(TEDBMemoryStream Stream, bool CRCOnly = false)
        {
            // CRCOnly writes a reduced set (encryption, sizes, compression, published flag) for
            // checksum calculation. The full branch must keep its field order in step with Load,
            // which reads the same fields in the same sequence.
            base.Save(Stream, CRCOnly);
            if (CRCOnly)
            {
                Stream.WriteBoolean(FEncrypted);
                Stream.WriteInteger(FRowsetRowSize);
                Stream.WriteInteger(FIndexPageSize);
                Stream.WriteInteger(FBlobBlockSize);
                Stream.WriteInteger(FPublishBlockSize);
                Stream.WriteInteger(FPublishCompression);
                Stream.WriteBoolean(FPublished);
            }
            else
            {
                Stream.WriteLongWord(FCheckSum);
                Stream.WriteBoolean(FEncrypted);
                Stream.WriteInteger(FRowsetRowSize);
                Stream.WriteInteger(FIndexPageSize);
                Stream.WriteInteger(FBlobBlockSize);
                Stream.WriteInteger(FPublishBlockSize);
                ((TEDBConfigObjects)FConstraints).Save(Stream, CRCOnly);
                Stream.WriteInteger(FMaxRowBufferSize);
                Stream.WriteInteger(FMaxIndexBufferSize);
                Stream.WriteInteger(FMaxBlobBufferSize);
                Stream.WriteInteger(FMaxPublishBufferSize);
                Stream.WriteInteger(FPublishCompression);
                Stream.WriteBoolean(FPublished);
                Stream.WriteLargeInt(FPublishedOn);
                Stream.WriteString(FPublishID, 0, false, 0);
                Stream.WriteInteger(FPublishType);
            }
        }

        public override void Load(TEDBMemoryStream Stream)
        {
            // Reads the layout Save writes, with blocks gated by ConfigVersion so older catalogs
            // still load. Fields absent from an older stream keep whatever value they already had.
            base.Load(Stream);
            FCheckSum = Stream.ReadLongWord();
            // Streams older than version 2.04 store the user version here, between the checksum
            // and the encryption flag.
            if (ConfigVersion < (Currency)2.04)
            {
                FUserVersion = Stream.ReadCurrency();
            }
            FEncrypted = Stream.ReadBoolean();
            FRowsetRowSize = Stream.ReadInteger();
            FIndexPageSize = Stream.ReadInteger();
            FBlobBlockSize = Stream.ReadInteger();
            if (ConfigVersion >= (Currency)2d)
            {
                FPublishBlockSize = Stream.ReadInteger();
            }
            ((TEDBConfigObjects)FConstraints).Load(Stream);
            // Streams older than 1.03 store the triggers inside the table record, right after the
            // constraints.
            if (ConfigVersion < (Currency)1.03)
            {
                ((TEDBConfigObjects)Triggers).Load(Stream);
            }
            // The comparison is strict, so a version 1.04 stream has no buffer limits and the
            // current values stay.
            if (ConfigVersion > (Currency)1.04)
            {
                FMaxRowBufferSize = Stream.ReadInteger();
                FMaxIndexBufferSize = Stream.ReadInteger();
                FMaxBlobBufferSize = Stream.ReadInteger();
            }
            if (ConfigVersion >= (Currency)2d)
            {
                FMaxPublishBufferSize = Stream.ReadInteger();
                FPublishCompression = Stream.ReadInteger();
                FPublished = Stream.ReadBoolean();
                FPublishedOn = Stream.ReadLargeInt();
                Stream.ReadString(ref FPublishID, false, 0);
            }
            if (ConfigVersion >= (Currency)2.04)
            {
                FPublishType = Stream.ReadInteger();
            }
        }

        public override void Validate()
        {
            // Validates the constraints, then cross-checks the foreign key targets unless
            // maintaining or in maintenance. After that, each size is checked against its
            // character-set minimum and for alignment to 8, buffers against 4096 (8192 for
            // indexes), and compression must lie in 0 to 9.
            base.Validate();
            ((TEDBConfigObjects)FConstraints).Validate();
            if (!FMaintaining && !FMaintenance)
            {
                CheckTargetConstraints();
            }
            // The rowset size is always overwritten with the value derived from the current
            // columns.
            FRowsetRowSize = edbcommon.BlockOffset(FColumns.RowsetRowSize, 8);
            if (FIndexPageSize < edbconfig.GetMinPageSize(ConfigCharacterSet))
            {
                ValidateError(edbstring.FormatString("The index page size is below the minimum of %s", new string[] { edbstring.IntToString(edbconfig.GetMinPageSize(ConfigCharacterSet)) }), 0, 0);
            }
            // The error message treats this as the multiple-of-8 test, so a page size of 4100 is
            // reported while 4096 passes. The BLOB and publish block checks below follow the same
            // pattern.
            if (FIndexPageSize != edbcommon.BlockOffset(FIndexPageSize, 8))
            {
                ValidateError(edbstring.FormatString("The index page size must be a multiple of %s", new string[] { edbstring.IntToString(8) }), 0, 0);
            }
            if (FBlobBlockSize < edbconfig.GetMinBlockSize(ConfigCharacterSet))
            {
                ValidateError(edbstring.FormatString("The BLOB block size is below the minimum of %s", new string[] { edbstring.IntToString(edbconfig.GetMinBlockSize(ConfigCharacterSet)) }), 0, 0);
            }
            if (FBlobBlockSize != edbcommon.BlockOffset(FBlobBlockSize, 8))
            {
                ValidateError(edbstring.FormatString("The BLOB block size must be a multiple of %s", new string[] { edbstring.IntToString(8) }), 0, 0);
            }
            if (FPublishBlockSize < edbconfig.GetMinPublishBlockSize(ConfigCharacterSet))
            {
                ValidateError(edbstring.FormatString("The published updates log block size is below the minimum of %s", new string[] { edbstring.IntToString(edbconfig.GetMinPublishBlockSize(ConfigCharacterSet)) }), 0, 0);
            }
            if (FPublishBlockSize != edbcommon.BlockOffset(FPublishBlockSize, 8))
            {
                ValidateError(edbstring.FormatString("The published updates log block size must be a multiple of %s", new string[] { edbstring.IntToString(8) }), 0, 0);
            }
            if (FMaxRowBufferSize < 0x1000)
            {
                ValidateError(edbstring.FormatString("The row buffer size is below the minimum of %s", new string[] { edbstring.IntToString(0x1000) }), 0, 0);
            }
            if (FMaxIndexBufferSize < 0x2000)
            {
                ValidateError(edbstring.FormatString("The index buffer size is below the minimum of %s", new string[] { edbstring.IntToString(0x2000) }), 0, 0);
            }
            if (FMaxBlobBufferSize < 0x1000)
            {
                ValidateError(edbstring.FormatString("The BLOB buffer size is below the minimum of %s", new string[] { edbstring.IntToString(0x1000) }), 0, 0);
            }
            if (FMaxPublishBufferSize < 0x1000)
            {
                ValidateError(edbstring.FormatString("The published updates log buffer size is below the minimum of %s", new string[] { edbstring.IntToString(0x1000) }), 0, 0);
            }
            if (FPublishCompression < 0 || FPublishCompression > 9)
            {
                InvalidPublishCompressionError();
            }
        }

        /// <summary>
        /// Rebuilds ConstraintTables from scratch. For type 1 or 3 constraints, adds the table of
        /// each source constraint and sets IsTargetOfForeignKey if any exist; for type 2
        /// constraints, adds the target table. References are reset along the way.
        /// </summary>
        public void SetupConstraintTables()
        {
            int i;
            int stop;
            int j;
            int count;
            TEDBConstraint Constraint;
            // Does nothing once ConstraintTablesSet is true or while already processing. The
            // finally clears the guard even if a step throws.
            if (!FConstraintTablesSet && !FProcessingConstraintTables)
            {
                FProcessingConstraintTables = true;
                try
                {
                    FIsTargetOfForeignKey = false;
                    if (FConstraintTables != null)
                    {
                        FConstraintTables.Clear();
                    }
                    {
                        stop = FConstraints.Count - 1;
                        i = 0;
                        if (stop >= i)
                        {
                            do
                            {
                                Constraint = FConstraints[i];
                                Constraint.ResetReferences();
                                switch (Constraint.ConstraintType)
                                {
                                    case 3:
                                    case 1:
                                        {
                                            if (!FIsTargetOfForeignKey)
                                            {
                                                // Once true, it stays true for the remaining
                                                // constraints.
                                                FIsTargetOfForeignKey = Constraint.SourceConstraints.Count > 0;
                                            }
                                            count = Constraint.SourceConstraints.Count - 1;
                                            j = 0;
                                            if (count >= j)
                                            {
                                                do
                                                {
                                                    Constraint.SourceConstraints[j].ResetReferences();
                                                    Constraint.SourceConstraints[j].SourceTableConstraint.ResetReferences();
                                                    ConstraintTables.Add(Constraint.SourceConstraints[j].SourceTable);
                                                }
                                                while (j++ != count);
                                            }
                                        }
                                        break;
                                    case 2:
                                        {
                                            ConstraintTables.Add(Constraint.TargetTable);
                                        }
                                        break;
                                    default:
                                        {
                                        }
                                        break;
                                }
                            }
                            while (i++ != stop);
                        }
                    }
                    // The list exists only if a table was added or it was built before. The same
                    // table can be added once per constraint linking to it, so the list is sorted
                    // by lock slot and RemoveDuplicates is applied.
                    if (FConstraintTables != null)
                    {
                        TEDBReferencedTables ReferencedTables;
                        ReferencedTables = FConstraintTables;
                        ReferencedTables.SortByLockSlot();
                        ReferencedTables.RemoveDuplicates();
                    }
                }
                finally
                {
                    FProcessingConstraintTables = false;
                }
            }
        }

        /// <summary>
        /// Undoes SetupConstraintTables: clears the list and the target flag, and resets references
        /// on all constraints and on the source constraints of types 1 and 3. Unlike setup, it runs
        /// even when ConstraintTablesSet is already true.
        /// </summary>
        public void ResetConstraintTables()
        {
            int i;
            int stop;
            int j;
            int count;
            TEDBConstraint Constraint;
            if (!FProcessingConstraintTables)
            {
                FProcessingConstraintTables = true;
                try
                {
                    try
                    {
                        FIsTargetOfForeignKey = false;
                        if (FConstraintTables != null)
                        {
                            FConstraintTables.Clear();
                        }
                        {
                            stop = FConstraints.Count - 1;
                            i = 0;
                            if (stop >= i)
                            {
                                do
                                {
                                    Constraint = FConstraints[i];
                                    Constraint.ResetReferences();
                                    switch (Constraint.ConstraintType)
                                    {
                                        case 1:
                                        case 3:
                                            {
                                                count = Constraint.SourceConstraints.Count - 1;
                                                j = 0;
                                                if (count >= j)
                                                {
                                                    do
                                                    {
                                                        Constraint.SourceConstraints[j].ResetReferences();
                                                    }
                                                    while (j++ != count);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                            }
                                            break;
                                    }
                                }
                                while (i++ != stop);
                            }
                        }
                    }
                    finally
                    {
                        // ConstraintTablesSet is cleared by this inner finally even when resetting
                        // references throws.
                        FConstraintTablesSet = false;
                    }
                }
                finally
                {
                    FProcessingConstraintTables = false;
                }
            }
        }

        /// <summary>
        /// Adds the hidden system key only when no constraint has type 1, the type
        /// CreateSystemConstraint itself assigns. Calling this again after the key exists adds
        /// nothing.
        /// </summary>
        public void CheckForPrimaryKeyConstraint()
        {
            int i;
            int stop;
            bool HasPrimaryKey = false;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        if (FConstraints[i].ConstraintType == 1)
                        {
                            HasPrimaryKey = true;
                            break;
                        }
                    }
                    while (i++ != stop);
                }
            }
            if (!HasPrimaryKey)
            {
                CreateSystemConstraint();
            }
        }

        /// <summary>
        /// Adds a hidden type 1 constraint named __PrimaryKey on the first column. Unless Altering,
        /// it also adds a hidden type 1 index of the same name on that column and links the two
        /// through OwnerConstraint and EnforcingIndex. With Altering, no index is created or linked
        /// here.
        /// </summary>
        public void CreateSystemConstraint(bool Altering = false)
        {
            TEDBConstraint NewConstraint;
            TEDBIndex NewIndex;
            TEDBConstraintColumn ConstraintCol;
            TEDBIndexColumn NewIndexCol;
            NewConstraint = FConstraints.GetNewObject() as TEDBConstraint;
            NewConstraint.Hidden = true;
            NewConstraint.ConstraintType = 1;
            NewConstraint.Name = "__PrimaryKey";
            ConstraintCol = NewConstraint.ConstraintColumns.GetNewObject() as TEDBConstraintColumn;
            // Requires at least one column, since Columns[0] is taken as the key column.
            ConstraintCol.Column = Columns[0];
            NewConstraint.ConstraintColumns.Add(ConstraintCol);
            FConstraints.Add(NewConstraint);
            if (!Altering)
            {
                NewIndex = FIndexes.GetNewObject() as TEDBIndex;
                NewIndex.Hidden = true;
                NewIndex.Name = "__PrimaryKey";
                NewIndex.IndexType = 1;
                NewIndex.OwnerConstraint = NewConstraint;
                NewIndexCol = NewIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
                NewIndexCol.SourceColumn = Columns[0];
                NewIndex.IndexColumns.Add(NewIndexCol);
                FIndexes.Add(NewIndex);
                NewConstraint.EnforcingIndex = NewIndex;
            }
        }

        /// <summary>
        /// Removes the first hidden constraint named __PrimaryKey and returns true, or returns
        /// false if there is none. Unless Altering, its enforcing index is deleted from Indexes and
        /// freed first. This matches CreateSystemConstraint, which creates that index only when not
        /// altering.
        /// </summary>
        public bool RemoveSystemConstraint(bool Altering = false)
        {
            int i;
            int stop;
            bool Result;
            TEDBIndex OldIndex;
            TEDBConstraint Constraint;
            Result = false;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FConstraints[i];
                        if (Constraint.Hidden && edbstring.SameString(Constraint.Name, "__PrimaryKey"))
                        {
                            if (!Altering)
                            {
                                OldIndex = Constraint.EnforcingIndex;
                                Indexes.Delete(OldIndex.Position);
                                {
                                    object a1;
                                    a1 = OldIndex;
                                    edbcommon.FreeAndNil(ref a1);
                                    OldIndex = a1 as TEDBIndex;
                                }
                            }
                            FConstraints.Delete(Constraint.Position);
                            {
                                object a0;
                                a0 = Constraint;
                                edbcommon.FreeAndNil(ref a0);
                                Constraint = a0 as TEDBConstraint;
                            }
                            Result = true;
                            // Stops at once, because the constraint list has just changed and the
                            // loop bound no longer matches it.
                            break;
                        }
                    }
                    while (i++ != stop);
                }
            }
            return Result;
        }

        public override void Compile()
        {
            base.Compile();
            FConstraints.Compile();
        }

        public override void Decompile()
        {
            base.Decompile();
            FConstraints.Decompile();
        }

        public void DecompileDependentViews()
        {
            int i;
            int stop;
            UpdateDependencies();
            stop = Dependencies.Count - 1;
            i = 0;
            if (stop >= i)
            {
                do
                {
                    if (Dependencies[i] is TEDBView)
                    {
                        Dependencies[i].Decompile();
                    }
                }
                while (i++ != stop);
            }
        }

        public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
        {
            {
                // Grants all seven privilege codes, 0 through 6, in ascending order.
                GrantPrivilege(EffectiveUser, GrantTo, 0);
                GrantPrivilege(EffectiveUser, GrantTo, 1);
                GrantPrivilege(EffectiveUser, GrantTo, 2);
                GrantPrivilege(EffectiveUser, GrantTo, 3);
                GrantPrivilege(EffectiveUser, GrantTo, 4);
                GrantPrivilege(EffectiveUser, GrantTo, 5);
                GrantPrivilege(EffectiveUser, GrantTo, 6);
            }
        }

        public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
        {
            {
                // Code 0 is always granted. Codes 1 to 3 are added only when this table is not a
                // system object.
                GrantPrivilege(EffectiveUser, GrantTo, 0);
                if (!SystemObject)
                {
                    GrantPrivilege(EffectiveUser, GrantTo, 1);
                    GrantPrivilege(EffectiveUser, GrantTo, 2);
                    GrantPrivilege(EffectiveUser, GrantTo, 3);
                }
            }
        }

        /// <summary>
        /// Finds a type 1 or 3 constraint whose columns match TargetColumns position by position,
        /// in both ID and data type. Order matters: a key on (A, B) matches neither target columns
        /// (B, A) nor (A, B, C). If none matches, TargetConstraintError is called, and null is
        /// returned if that call returns.
        /// </summary>
        public TEDBConstraint GetConstraintForColumns(TEDBTargetTableColumns TargetColumns)
        {
            int i;
            int stop;
            int j;
            int count;
            bool Matches;
            TEDBConstraint Result;
            TEDBConstraint Constraint;
            Result = null;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FConstraints[i];
                        if (Constraint.ConstraintType == 1 || Constraint.ConstraintType == 3)
                        {
                            Matches = Constraint.ConstraintColumns.Count == TargetColumns.Count;
                            if (Matches)
                            {
                                count = Constraint.ConstraintColumns.Count - 1;
                                j = 0;
                                if (count >= j)
                                {
                                    do
                                    {
                                        if (Constraint.ConstraintColumns[j].Column.ID != TargetColumns[j].TargetColumn.ID || Constraint.ConstraintColumns[j].Column.DataType != TargetColumns[j].TargetColumn.DataType)
                                        {
                                            Matches = false;
                                            break;
                                        }
                                    }
                                    while (j++ != count);
                                }
                            }
                            if (Matches)
                            {
                                Result = FConstraints[i];
                                break;
                            }
                        }
                    }
                    while (i++ != stop);
                }
            }
            if (Result == null)
            {
                TargetConstraintError(TargetColumns);
            }
            return Result;
        }

        /// <summary>
        /// Both checksum methods set Modified so the new value is saved. SetCheckSum takes the
        /// value from the inherited CRC32.
        /// </summary>
        public void AssignCheckSum(uint NewCheckSum)
        {
            FCheckSum = NewCheckSum;
            Modified = true;
        }

        public void SetCheckSum()
        {
            FCheckSum = CRC32;
            Modified = true;
        }

        /// <summary>
        /// For every type 2 constraint, marks the target table as AlteringConstraint, then tells
        /// the target's constraint to remove this source constraint.
        /// </summary>
        public void RemoveSourceConstraints()
        {
            int i;
            int stop;
            TEDBConstraint Constraint;
            {
                stop = FConstraints.Count - 1;
                i = 0;
                if (stop >= i)
                {
                    do
                    {
                        Constraint = FConstraints[i];
                        if (Constraint.ConstraintType == 2)
                        {
                            Constraint.TargetTable.AlteringConstraint = true;
                            Constraint.TargetTableConstraint.RemoveSourceConstraint(FConstraints[i]);
                        }
                    }
                    while (i++ != stop);
                }
            }
        }

        public override bool DependencyExists(TEDBConfigObject SourceObject, bool OrderedOnly = false)
        {
            bool Result;
            // The constraints are consulted only when the base finds no dependency.
            Result = base.DependencyExists(SourceObject, OrderedOnly);
            if (!Result)
            {
                Result = FConstraints.DependencyExists(SourceObject, OrderedOnly);
            }
            return Result;
        }

        /// <summary>
        /// Follows type 2 constraints through their target tables recursively. Returns true on
        /// reaching TableToCheck, or on a constraint that targets this table itself. For A
        /// referencing B and B referencing C, A.DependsUponTable(C) finds B is neither C nor A,
        /// recurses into B, whose constraint targets C, and returns true. The processing flag makes
        /// a table already on the path return false, which ends cycles.
        /// </summary>
        public bool DependsUponTable(TEDBBaseTable TableToCheck)
        {
            int i;
            int stop;
            bool Result;
            TEDBConstraint Constraint;
            Result = false;
            if (!FProcessingConstraintTables)
            {
                FProcessingConstraintTables = true;
                try
                {
                    {
                        stop = FConstraints.Count - 1;
                        i = 0;
                        if (stop >= i)
                        {
                            do
                            {
                                Constraint = FConstraints[i];
                                if (Constraint.ConstraintType == 2)
                                {
                                    if (object.Equals(Constraint.TargetTable, TableToCheck))
                                    {
                                        Result = true;
                                    }
                                    else if (object.Equals(Constraint.TargetTable, this))
                                    {
                                        Result = true;
                                    }
                                    else
                                    {
                                        Result = Constraint.TargetTable.DependsUponTable(TableToCheck);
                                    }
                                    if (Result)
                                    {
                                        break;
                                    }
                                }
                            }
                            while (i++ != stop);
                        }
                    }
                }
                finally
                {
                    FProcessingConstraintTables = false;
                }
            }
            return Result;
        }

        /// <summary>
        /// Compares this table's settings with OldTable's to decide what must be rebuilt. A change
        /// of encryption alone returns a full rebuild; otherwise flags accumulate for any
        /// result-set index and for changed page size, BLOB block size, publish block size or
        /// compression. If only BlobBlockSize changed, the result is asRebuild | asRebuildRows.
        /// </summary>
        public TEDBAlterStates GetAlterState(TEDBBaseTable OldTable)
        {
            TEDBAlterStates Result;
            int i;
            int stop;
            Result = 0;
            {
                if (FEncrypted != OldTable.Encrypted)
                {
                    Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildAll;
                }
                else
                {
                    {
                        stop = Indexes.Count - 1;
                        i = 0;
                        if (stop >= i)
                        {
                            do
                            {
                                if (Indexes[i].ResultSetIndex)
                                {
                                    Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asIndexesDropped;
                                }
                            }
                            while (i++ != stop);
                        }
                    }
                    if (FIndexPageSize != OldTable.IndexPageSize)
                    {
                        Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildIndexes | TEDBAlterStates.asRebuildAllIndexes;
                    }
                    if (FBlobBlockSize != OldTable.BlobBlockSize)
                    {
                        Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildRows;
                    }
                    if (FPublishBlockSize != OldTable.PublishBlockSize || FPublishCompression != OldTable.PublishCompression)
                    {
                        Result |= TEDBAlterStates.asRebuild | TEDBAlterStates.asRebuildUpdates;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Gives a published table a new GUID string ID and sets Modified. An unpublished table is
        /// left unchanged.
        /// </summary>
        public void ResetPublishID()
        {
            if (FPublished)
            {
                FPublishID = edbstring.GUIDAsString();
                Modified = true;
            }
        }

        /// <summary>
        /// Builds the full CREATE TABLE: quoted name, column list, and the constraints after a
        /// comma when there are any, then the option clauses. Version, read mode, encryption,
        /// sizes, compression and buffer limits are always written; description and attributes only
        /// when not empty. The three flags are passed only to the constraints.
        /// </summary>
        public override string GetCreateSQL(bool IncludeDependentObjects = true, bool DependentObjectsOnly = false, bool Restricted = false)
        {
            string ExtensionSQL;
            string Result;
            Result = "CREATE TABLE " + edbstring.QuotedString(Name, '"');
            Result = string.Concat(Result, "\r\n", "(");
            Result = Result + "\r\n" + Columns.GetCreateSQL(true, false, false);
            ExtensionSQL = FConstraints.GetCreateSQL(IncludeDependentObjects, DependentObjectsOnly, Restricted);
            if (!string.IsNullOrEmpty(ExtensionSQL))
            {
                Result = string.Concat(Result, ",", "\r\n", ExtensionSQL);
            }
            Result = string.Concat(Result, "\r\n", ")");
            if (!string.IsNullOrEmpty(Description))
            {
                Result = string.Concat(Result, "\r\n", "DESCRIPTION ", edbstring.QuotedString(TrimCatalogExpression(Description), '\''));
            }
            Result = string.Concat(Result, "\r\n", "VERSION ", edbstring.DecimalToSQLStr(UserVersion, 2));

            if (ReadOnly)
            {
                Result = Result + "\r\nREADONLY";
            }
            else
            {
                Result = Result + "\r\nREADWRITE";
            }
            if (Encrypted)
            {
                Result = Result + "\r\nENCRYPTED";
            }
            else
            {
                Result = Result + "\r\nUNENCRYPTED";
            }
            Result = string.Concat(Result, "\r\n", "INDEX PAGE SIZE ", edbstring.IntToString(FIndexPageSize));
            Result = string.Concat(Result, "\r\n", "BLOB BLOCK SIZE ", edbstring.IntToString(BlobBlockSize));
            Result = string.Concat(Result, "\r\n", "PUBLISH BLOCK SIZE ", edbstring.IntToString(PublishBlockSize));
            Result = string.Concat(Result, "\r\n", "PUBLISH COMPRESSION ", edbstring.IntToString(PublishCompression));
            Result = string.Concat(Result, "\r\n", "MAX ROW BUFFER SIZE ", edbstring.IntToString(MaxRowBufferSize));
            Result = string.Concat(Result, "\r\n", "MAX INDEX BUFFER SIZE ", edbstring.IntToString(MaxIndexBufferSize));
            Result = string.Concat(Result, "\r\n", "MAX BLOB BUFFER SIZE ", edbstring.IntToString(MaxBlobBufferSize));
            Result = string.Concat(Result, "\r\n", "MAX PUBLISH BUFFER SIZE ", edbstring.IntToString(MaxPublishBufferSize));
            if (!string.IsNullOrEmpty(Attributes))
            {
                Result = string.Concat(Result, "\r\n", "ATTRIBUTES ", edbstring.QuotedString(TrimCatalogExpression(Attributes), '\''));
            }
            return Result;
        }

        /// <summary>
        /// When HasMutualDependencies is set, returns an ALTER TABLE carrying only the dependent
        /// constraints (DependentObjectsOnly true); otherwise returns an empty string.
        /// </summary>
        public override string GetPostCreateSQL()
        {
            string Result;
            if (HasMutualDependencies)
            {
                Result = "ALTER TABLE " + edbstring.QuotedString(Name, '"') + "\r\n" + FConstraints.GetCreateSQL(true, true, false);
            }
            else
            {
                Result = "";
            }
            return Result;
        }

        /// <summary>
        /// Returns the text from the last BuildAlterSQL call, which must have run first; nothing is
        /// rebuilt here.
        /// </summary>
        public override string GetAlterSQL()
        {
            string Result;
            Result = FAlterSQL;
            return Result;
        }

        /// <summary>
        /// Counterpart of GetPostCreateSQL: when HasMutualDependencies is set, drops the dependent
        /// constraints in an ALTER TABLE ahead of the table itself.
        /// </summary>
        public override string GetPreDropSQL()
        {
            string Result;
            if (HasMutualDependencies)
            {
                Result = "ALTER TABLE " + edbstring.QuotedString(Name, '"') + "\r\n" + FConstraints.GetDropSQL(true, true);
            }
            else
            {
                Result = "";
            }
            return Result;
        }

        public override string GetDropSQL(bool IncludeDependentObjects = true, bool DependentObjectsOnly = false)
        {
            string Result;
            Result = "DROP TABLE " + edbstring.QuotedString(Name, '"');
            return Result;
        }
        /// <summary>
        /// Runs edbconfig's static setup before any TEDBBaseTable member is used.
        /// </summary>
        static TEDBBaseTable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
        }
    }
}
