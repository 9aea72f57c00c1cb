/*
 * Holds a table's configuration on top of the virtual table base: version numbers, encryption
 * flag, page, block and buffer sizes, publishing state, constraints and the set of tables those
 * constraints tie it to. Setters change a field only when the value differs and then mark the
 * object Modified; block sizes pass through BlockOffset with 8 and buffer sizes are raised to a
 * floor. Assign, Compare, Save and Load extend the base versions with the same core fields in one
 * fixed order, and Load's tail depends on the catalog version. SetupConstraintTables walks the
 * constraints, recursing into target tables, to rebuild the referenced-table list; Validate checks
 * constraint links and enforces minimum sizes.
 */
using System;

using Borland.Delphi;

namespace edbconfig
{

    [Borland.Delphi.TUnitName("edbconfig")]
    public class TEDBBaseTable: TEDBVirtualTable
    {
        /// <summary>
        /// Starts at 1 in the three-argument constructor; SetVersion replaces it and IncVersion
        /// adds one, both marking the object Modified.
        /// </summary>
        internal int FVersion;
        /// <summary>
        /// Currency value that also starts at 1; it is saved, loaded, copied and compared together
        /// with FVersion.
        /// </summary>
        internal Borland.Delphi.Currency FUserVersion;
        internal bool FEncrypted;
        /// <summary>
        /// Validate overwrites this from the columns' RowsetRowSize passed through BlockOffset with
        /// 8, so a value written through the property lasts only until the next Validate.
        /// </summary>
        internal int FRowsetRowSize;
        internal int FIndexPageSize;
        internal int FBlobBlockSize;
        internal int FReplicationBlockSize;
        /// <summary>
        /// Created and parented to this table only in the three-argument constructor, and freed in
        /// Dispose; CheckTargetConstraints, SetupConstraintTables and GetConstraintForColumns all
        /// walk this list.
        /// </summary>
        internal TEDBConstraints FConstraints;
        /// <summary>
        /// Rebuilt from empty on each SetupConstraintTables run; it holds the tables reached
        /// through this table's constraints.
        /// </summary>
        internal TEDBReferencedTables FConstraintTables;
        /// <summary>
        /// Set only by SetupConstraintTables: true once any type 1 or type 3 constraint has at
        /// least one source constraint.
        /// </summary>
        internal bool FTargetOfForeignKey;
        /// <summary>
        /// Reentrancy guard for SetupConstraintTables, so that tables referring to each other end
        /// the recursion instead of looping.
        /// </summary>
        internal bool FProcessingConstraintTables;
        internal int FMaxRowBufferSize;
        internal int FMaxIndexBufferSize;
        internal int FMaxBlobBufferSize;
        internal int FMaxReplicationBufferSize;
        internal int FPublishType;
        /// <summary>
        /// Set by SetPublishType to the current time stamp when the type becomes nonzero, and to 0
        /// when it goes back to 0.
        /// </summary>
        internal long FPublishedOn;
        /// <summary>
        /// Single handler slot behind the TableLoadMethod event, read and written through the
        /// synchronized get_ and set_ methods.
        /// </summary>
        internal TEDBLoadTableMethod FTableLoadMethod;
        internal TEDBConfigObjects.dv FTableLoadClass;
        internal bool FTableLoaded;
        internal bool FAlwaysLoadTable;
        internal long FBackupOffset;
        internal long FBackupSize;
        /// <summary>
        /// While true, ReferencesObject inspects the table with the same ID among the schema's
        /// temporary tables instead of this object.
        /// </summary>
        internal bool FAltering;
        internal bool FAlteringConstraint;
        /// <summary>
        /// Kept at zero or above by DecAlterExclusiveCount; ResetFlags puts it back to zero.
        /// </summary>
        internal int FAlterExclusiveCount;
        internal bool FAlterRequiresCopy;
        internal bool FAlterRequiresUpdate;
        internal bool FResultSet;
        /// <summary>
        /// Assigning the current value does nothing, so Modified is raised only by a real change;
        /// the setters below follow the same pattern.
        /// </summary>
        internal void SetVersion(int Value)
        {
            if (Value != FVersion)
            {
                FVersion = Value;
                Modified = true;
            }
        }

        internal void SetUserVersion(Borland.Delphi.Currency Value)
        {
            if (Value != FUserVersion)
            {
                FUserVersion = Value;
                Modified = true;
            }
        }

        internal void SetEncrypted(bool Value)
        {
            if (Value != FEncrypted)
            {
                FEncrypted = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// The stored size is what BlockOffset returns for the value and 8, so it can differ from
        /// the value passed in; Validate uses the same call to require a multiple of 8. No minimum
        /// is applied here, only in Validate. SetIndexPageSize, SetBlobBlockSize and
        /// SetReplicationBlockSize work the same way.
        /// </summary>
        internal void SetRowsetRowSize(int Value)
        {
            if (Value != FRowsetRowSize)
            {
                FRowsetRowSize = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetIndexPageSize(int Value)
        {
            if (Value != FIndexPageSize)
            {
                FIndexPageSize = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetBlobBlockSize(int Value)
        {
            if (Value != FBlobBlockSize)
            {
                FBlobBlockSize = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        internal void SetReplicationBlockSize(int Value)
        {
            if (Value != FReplicationBlockSize)
            {
                FReplicationBlockSize = edbcommon.Units.edbcommon.BlockOffset(Value, 8);
                Modified = true;
            }
        }

        /// <summary>
        /// The change test runs before the floor: passing 1000 stores 4096 and sets Modified, even
        /// when the field already held 4096. The floor of 4096 is the same minimum Validate checks
        /// for the row buffer.
        /// </summary>
        internal void SetMaxRowBufferSize(int Value)
        {
            if (Value != FMaxRowBufferSize)
            {
                if (Value < 4096)
                {
                    Value = 4096;
                }
                FMaxRowBufferSize = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Same pattern with a floor of 8192, the index buffer minimum in Validate; passing 5000
        /// stores 8192.
        /// </summary>
        internal void SetMaxIndexBufferSize(int Value)
        {
            if (Value != FMaxIndexBufferSize)
            {
                if (Value < 8192)
                {
                    Value = 8192;
                }
                FMaxIndexBufferSize = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Floor of 4096, matching Validate's BLOB buffer minimum.
        /// </summary>
        internal void SetMaxBlobBufferSize(int Value)
        {
            if (Value != FMaxBlobBufferSize)
            {
                if (Value < 4096)
                {
                    Value = 4096;
                }
                FMaxBlobBufferSize = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Floor of 4096, matching Validate's replication buffer minimum.
        /// </summary>
        internal void SetMaxReplicationBufferSize(int Value)
        {
            if (Value != FMaxReplicationBufferSize)
            {
                if (Value < 4096)
                {
                    Value = 4096;
                }
                FMaxReplicationBufferSize = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Any change to a nonzero type takes a fresh time stamp, including a change from one
        /// nonzero type to another; returning to 0 clears the stamp.
        /// </summary>
        internal void SetPublishType(int Value)
        {
            if (Value != FPublishType)
            {
                FPublishType = Value;
                if (FPublishType != 0)
                {
                    FPublishedOn = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
                }
                else
                {
                    FPublishedOn = 0;
                }
                Modified = true;
            }
        }

        /// <summary>
        /// Sets the flag on the base object and then on the columns, indexes and constraints, so
        /// the whole table carries one setting; SetTemporary and SetTemporaryForSession below do
        /// the same.
        /// </summary>
        protected internal override void SetSystemObject(bool Value)
        {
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

        /// <summary>
        /// Returns "temporary table" when either temporary flag is set, otherwise "table".
        /// </summary>
        protected internal override string GetTypeName()
        {
            string Result = default(string);
            if (Temporary || TemporaryForSession)
            {
                Result = "temporary table";
            }
            else
            {
                Result = "table";
            }
            return Result;
        }

        /// <summary>
        /// For each type 2 constraint, first has it check its target table against this table's ID,
        /// then asks that target table to run CheckSourceConstraints with this table, so both ends
        /// of each link are checked. Constraints of other types are skipped.
        /// </summary>
        protected internal void CheckTargetConstraints()
        {
            int Index = default(int);
            TEDBConstraint LConstraint = default(TEDBConstraint);
            int Counter = default(int);
            int stop = default(int);
            // Counter starts at Index, which is 0, and stop is raised by one, so the do-while
            // covers positions 0 through Count-1 and is skipped entirely when Count is 0; the
            // other loops in this class use the same shape.
            stop = FConstraints.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LConstraint = FConstraints[Counter];
                    if (LConstraint.ConstraintType == 2)
                    {
                        LConstraint.CheckTargetTable(ID);
                        LConstraint.TargetTable.CheckSourceConstraints(this);
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
        }

        /// <summary>
        /// Runs on the referenced table: every source constraint attached to each of its type 1 or
        /// type 3 constraints is told to check SourceTable's ID. Constraints of other types and
        /// those without source constraints are passed over.
        /// </summary>
        protected internal void CheckSourceConstraints(TEDBBaseTable SourceTable)
        {
            int Index = default(int);
            int ConstraintCounter = default(int);
            int Counter = default(int);
            int stop = default(int);
            int stop_ = default(int);
            TEDBConstraint LConstraint = default(TEDBConstraint);
            stop = FConstraints.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LConstraint = FConstraints[Counter];
                    if (LConstraint.ConstraintType == 1 || LConstraint.ConstraintType == 3)
                    {
                        stop_ = LConstraint.SourceConstraints.Count - 1;
                        ConstraintCounter = Index;
                        if (stop_ >= ConstraintCounter)
                        {
                            stop_++;
                            do
                            {
                                LConstraint.SourceConstraints[ConstraintCounter].CheckSourceTable(SourceTable.ID);
                                ConstraintCounter = ConstraintCounter + 1;
                            } while (ConstraintCounter != stop_);
                        }
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
        }

        /// <summary>
        /// Joins the target column names with commas and no spaces, so columns A and B give "A,B",
        /// and passes a message naming this table and that list to ValidateError; an empty list
        /// leaves the brackets empty. Being virtual, a subclass can replace the report.
        /// </summary>
        protected internal virtual void TargetConstraintError(TEDBTargetTableColumns TargetColumns)
        {
            int Counter = default(int);
            string ColumnList = "";
            int stop = default(int);
            int Index = default(int);
            stop = TargetColumns.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    if (Counter == 0)
                    {
                        ColumnList = ColumnList + TargetColumns[Counter].Name;
                    }
                    else
                    {
                        ColumnList = ColumnList + "," + TargetColumns[Counter].Name;
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
            ValidateError(edbstring.Units.edbstring.FormatString("No candidate keys exist in the %s table for the foreign key columns [%s]", new string[] {Name, ColumnList}), 0, 0);
        }

        /// <summary>
        /// Raises FIndexPageSize to fit every index: each index's required page size goes through
        /// BlockOffset with 8192 and the larger of that and the current size is kept. With no
        /// indexes nothing changes. Unlike SetIndexPageSize, this writes the field directly and
        /// does not set Modified.
        /// </summary>
        protected internal void SetPageSize()
        {
            int Index = default(int);
            int Counter = default(int);
            int stop = default(int);
            TEDBIndex LIndex = default(TEDBIndex);
            stop = FIndexes.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LIndex = FIndexes[Counter];
                    // With FIndexPageSize at 8192 and an index whose BlockOffset result is 16384,
                    // the size becomes 16384; a later index needing less leaves it at 16384, since
                    // the size never shrinks here.
                    FIndexPageSize = edbmath.Units.edbmath.Max(FIndexPageSize, edbcommon.Units.edbcommon.BlockOffset(LIndex.IndexColumns.RequiredPageSize, 8192));
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
        }

        /// <summary>
        /// Copies Column's collation into each index column whose SourceColumnID equals Column's
        /// ID, but only in indexes whose IndexType is 1, 2 or 3; index columns in other index types
        /// keep their collation.
        /// </summary>
        protected internal void UpdateConstraintCollations(TEDBColumn Column)
        {
            int Index = default(int);
            TEDBIndexColumn LIndexColumn = default(TEDBIndexColumn);
            int ColumnCounter = default(int);
            TEDBIndex LIndex = default(TEDBIndex);
            int Counter = default(int);
            int stop = default(int);
            int stop_ = default(int);
            stop = FIndexes.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LIndex = FIndexes[Counter];
                    if (LIndex.IndexType >= 1 && LIndex.IndexType < 4)
                    {
                        stop_ = LIndex.IndexColumns.Count - 1;
                        ColumnCounter = Index;
                        if (stop_ >= ColumnCounter)
                        {
                            stop_++;
                            do
                            {
                                LIndexColumn = LIndex.IndexColumns[ColumnCounter];
                                if (LIndexColumn.SourceColumnID == Column.ID)
                                {
                                    LIndexColumn.Collation = Column.Collation;
                                }
                                ColumnCounter = ColumnCounter + 1;
                            } while (ColumnCounter != stop_);
                        }
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
        }

        /// <summary>
        /// Only this constructor creates the constraint and referenced-table collections and sets
        /// defaults: version 1, index page 8192, BLOB and replication blocks 1024, index buffer
        /// 65536 and the other three buffers 32768. The rowset row size is derived from the
        /// columns' size through BlockOffset with 8.
        /// </summary>
        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog): base(OwnerConfig, OwnerUser, OwnerCatalog)
        {
            FVersion = 1;
            FUserVersion = (Borland.Delphi.Currency)1;
            FConstraints = new TEDBConstraints(OwnerConfig, OwnerCatalog);
            FConstraints.Parent = this;
            FConstraintTables = new TEDBReferencedTables(OwnerConfig, OwnerCatalog);
            FConstraintTables.Parent = this;
            FRowsetRowSize = edbcommon.Units.edbcommon.BlockOffset(FColumns.RowsetRowSize, 8);
            FIndexPageSize = 8192;
            FBlobBlockSize = 1024;
            FReplicationBlockSize = 1024;
            FMaxRowBufferSize = 32768;
            FMaxIndexBufferSize = 65536;
            FMaxBlobBufferSize = 32768;
            FMaxReplicationBufferSize = 32768;
        }
        /// <summary>
        /// The Disposed_ check makes a second call do nothing. The referenced-table list is freed
        /// before the constraints, and both before base.Dispose; FreeAndNil takes an object by
        /// reference, so each field goes through a local and gets back whatever the local holds
        /// afterwards.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                object local_0 = FConstraintTables;
                edbcommon.Units.edbcommon.FreeAndNil(ref local_0);
                FConstraintTables = local_0 as TEDBReferencedTables;
                object local_1 = FConstraints;
                edbcommon.Units.edbcommon.FreeAndNil(ref local_1);
                FConstraints = local_1 as TEDBConstraints;
                base.Dispose();
                Disposed_ = true;
            }
        }

        /// <summary>
        /// Reads return the field; writes go through SetVersion, so writing the current value does
        /// not raise Modified. The sized properties below follow the same split.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Version
        {
            get
            {
                int Result = default(int);
                Result = FVersion;
                return Result;
            }
            set
            {
                SetVersion(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Borland.Delphi.Currency UserVersion
        {
            get
            {
                Borland.Delphi.Currency Result = default(Borland.Delphi.Currency);
                Result = FUserVersion;
                return Result;
            }
            set
            {
                SetUserVersion(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool Encrypted
        {
            get
            {
                bool Result = default(bool);
                Result = FEncrypted;
                return Result;
            }
            set
            {
                SetEncrypted(value);
            }
        }

        /// <summary>
        /// Validate recomputes this value from the columns, replacing whatever was written here.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int RowsetRowSize
        {
            get
            {
                int Result = default(int);
                Result = FRowsetRowSize;
                return Result;
            }
            set
            {
                SetRowsetRowSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int IndexPageSize
        {
            get
            {
                int Result = default(int);
                Result = FIndexPageSize;
                return Result;
            }
            set
            {
                SetIndexPageSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int BlobBlockSize
        {
            get
            {
                int Result = default(int);
                Result = FBlobBlockSize;
                return Result;
            }
            set
            {
                SetBlobBlockSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int ReplicationBlockSize
        {
            get
            {
                int Result = default(int);
                Result = FReplicationBlockSize;
                return Result;
            }
            set
            {
                SetReplicationBlockSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int MaxRowBufferSize
        {
            get
            {
                int Result = default(int);
                Result = FMaxRowBufferSize;
                return Result;
            }
            set
            {
                SetMaxRowBufferSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int MaxIndexBufferSize
        {
            get
            {
                int Result = default(int);
                Result = FMaxIndexBufferSize;
                return Result;
            }
            set
            {
                SetMaxIndexBufferSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int MaxBlobBufferSize
        {
            get
            {
                int Result = default(int);
                Result = FMaxBlobBufferSize;
                return Result;
            }
            set
            {
                SetMaxBlobBufferSize(value);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int MaxReplicationBufferSize
        {
            get
            {
                int Result = default(int);
                Result = FMaxReplicationBufferSize;
                return Result;
            }
            set
            {
                SetMaxReplicationBufferSize(value);
            }
        }

        /// <summary>
        /// Read-only access to the live collection; constraints are changed through it, and the
        /// collection itself cannot be swapped out.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBConstraints Constraints
        {
            get
            {
                TEDBConstraints Result = default(TEDBConstraints);
                Result = FConstraints;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBReferencedTables ConstraintTables
        {
            get
            {
                TEDBReferencedTables Result = default(TEDBReferencedTables);
                Result = FConstraintTables;
                return Result;
            }
        }

        /// <summary>
        /// Reflects the last SetupConstraintTables run; it is not recomputed when read.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool TargetOfForeignKey
        {
            get
            {
                bool Result = default(bool);
                Result = FTargetOfForeignKey;
                return Result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public int PublishType
        {
            get
            {
                int Result = default(int);
                Result = FPublishType;
                return Result;
            }
            set
            {
                SetPublishType(value);
            }
        }

        /// <summary>
        /// Read-only; only SetPublishType changes the value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public long PublishedOn
        {
            get
            {
                long Result = default(long);
                Result = FPublishedOn;
                return Result;
            }
        }

        /// <summary>
        /// Synchronized locks on this instance, so this getter, the setter below and the event
        /// accessors that call them run one at a time per table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public TEDBLoadTableMethod get_TableLoadMethod()
        {
            TEDBLoadTableMethod Result = default(TEDBLoadTableMethod);
            Result = FTableLoadMethod;
            return Result;
        }


        [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void set_TableLoadMethod(TEDBLoadTableMethod Value)
        {
            FTableLoadMethod = Value;
        }

        /// <summary>
        /// The add accessor replaces the stored handler instead of combining it, and remove clears
        /// it when it matches. Only the most recently added handler is kept.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public event TEDBLoadTableMethod
            TableLoadMethod
        {
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_TableLoadMethod(value);
            }
            [System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if (get_TableLoadMethod() == value)
                {
                    set_TableLoadMethod(null);
                }
            }
        }

        [Borland.Delphi.TAliasType(typeof(TEDBConfigObjects.dv))]
        [System.ComponentModel.Browsable(false)]
        public TEDBConfigObjects.dv TableLoadClass
        {
            [return:Borland.Delphi.TAliasType(typeof(TEDBConfigObjects.dv))]
            get
            {
                TEDBConfigObjects.dv Result = FTableLoadClass;
                return Result;
            }
            [param:Borland.Delphi.TAliasType(typeof(TEDBConfigObjects.dv))]
            set
            {
                FTableLoadClass = value;
            }
        }

        /// <summary>
        /// TableLoaded, AlwaysLoadTable, BackupOffset and BackupSize are stored as given; this
        /// class checks none of them, and none is part of Save, Load, Assign or Compare.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool TableLoaded
        {
            get
            {
                bool Result = default(bool);
                Result = FTableLoaded;
                return Result;
            }
            set
            {
                FTableLoaded = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AlwaysLoadTable
        {
            get
            {
                bool Result = default(bool);
                Result = FAlwaysLoadTable;
                return Result;
            }
            set
            {
                FAlwaysLoadTable = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public long BackupOffset
        {
            get
            {
                long Result = default(long);
                Result = FBackupOffset;
                return Result;
            }
            set
            {
                FBackupOffset = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public long BackupSize
        {
            get
            {
                long Result = default(long);
                Result = FBackupSize;
                return Result;
            }
            set
            {
                FBackupSize = value;
            }
        }

        /// <summary>
        /// Altering, AlteringConstraint, AlterRequiresCopy and AlterRequiresUpdate are plain flags
        /// that ResetFlags clears together with AlterExclusiveCount.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Altering
        {
            get
            {
                bool Result = default(bool);
                Result = FAltering;
                return Result;
            }
            set
            {
                FAltering = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AlteringConstraint
        {
            get
            {
                bool Result = default(bool);
                Result = FAlteringConstraint;
                return Result;
            }
            set
            {
                FAlteringConstraint = value;
            }
        }

        /// <summary>
        /// The setter accepts any value; IncAlterExclusiveCount and DecAlterExclusiveCount change
        /// the count by one, and the decrement stops at zero.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int AlterExclusiveCount
        {
            get
            {
                int Result = default(int);
                Result = FAlterExclusiveCount;
                return Result;
            }
            set
            {
                FAlterExclusiveCount = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AlterRequiresCopy
        {
            get
            {
                bool Result = default(bool);
                Result = FAlterRequiresCopy;
                return Result;
            }
            set
            {
                FAlterRequiresCopy = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AlterRequiresUpdate
        {
            get
            {
                bool Result = default(bool);
                Result = FAlterRequiresUpdate;
                return Result;
            }
            set
            {
                FAlterRequiresUpdate = value;
            }
        }

        /// <summary>
        /// Not cleared by ResetFlags, unlike the alter flags.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ResultSet
        {
            get
            {
                bool Result = default(bool);
                Result = FResultSet;
                return Result;
            }
            set
            {
                FResultSet = value;
            }
        }

        /// <summary>
        /// Copies the base state first and then, only when the source is also a TEDBBaseTable, the
        /// version numbers, encryption flag, three sizes, constraints through their own Assign and
        /// three buffer sizes; from any other source type only the base part is taken.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject)
        {
            base.Assign(FromObject);
            if (FromObject is TEDBBaseTable)
            {
                FVersion = (FromObject as TEDBBaseTable).FVersion;
                FUserVersion = (FromObject as TEDBBaseTable).FUserVersion;
                FEncrypted = (FromObject as TEDBBaseTable).FEncrypted;
                FRowsetRowSize = (FromObject as TEDBBaseTable).FRowsetRowSize;
                FIndexPageSize = (FromObject as TEDBBaseTable).FIndexPageSize;
                FBlobBlockSize = (FromObject as TEDBBaseTable).FBlobBlockSize;
                FConstraints.Assign(((FromObject as TEDBBaseTable).FConstraints as TEDBConfigObject));
                FMaxRowBufferSize = (FromObject as TEDBBaseTable).FMaxRowBufferSize;
                FMaxIndexBufferSize = (FromObject as TEDBBaseTable).FMaxIndexBufferSize;
                FMaxBlobBufferSize = (FromObject as TEDBBaseTable).FMaxBlobBufferSize;
            }
        }

        /// <summary>
        /// Starts from the base comparison and, when that holds and the other object is a
        /// TEDBBaseTable, also requires the same fields Assign copies, with constraints compared
        /// through their own Compare. For any other object type the base result stands.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare)
        {
            bool Result = default(bool);
            Result = base.Compare(ObjectToCompare);
            if (Result && ObjectToCompare is TEDBBaseTable)
            {
                if (FVersion != (ObjectToCompare as TEDBBaseTable).FVersion || FUserVersion != (ObjectToCompare as TEDBBaseTable).FUserVersion || FEncrypted != (ObjectToCompare as TEDBBaseTable).FEncrypted || FRowsetRowSize != (ObjectToCompare as TEDBBaseTable).FRowsetRowSize || FIndexPageSize != (ObjectToCompare as TEDBBaseTable).FIndexPageSize || FBlobBlockSize != (ObjectToCompare as TEDBBaseTable).FBlobBlockSize || !FConstraints.Compare(((ObjectToCompare as TEDBBaseTable).FConstraints as TEDBConfigObject)) || FMaxRowBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxRowBufferSize || FMaxIndexBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxIndexBufferSize || FMaxBlobBufferSize != (ObjectToCompare as TEDBBaseTable).FMaxBlobBufferSize)
                {
                    Result = false;
                }
            }
            return Result;
        }

        /// <summary>
        /// The write order after the base data must stay in step with Load: version, user version,
        /// encryption flag, rowset row size, index page size, BLOB block size, constraints, then
        /// the row, index and BLOB buffer sizes.
        /// </summary>
        public override void Save(edbcommon.TEDBMemoryStream Stream)
        {
            base.Save(Stream);
            Stream.WriteInteger(FVersion);
            Stream.WriteCurrency(FUserVersion);
            Stream.WriteBoolean(FEncrypted);
            Stream.WriteInteger(FRowsetRowSize);
            Stream.WriteInteger(FIndexPageSize);
            Stream.WriteInteger(FBlobBlockSize);
            FConstraints.Save(Stream);
            Stream.WriteInteger(FMaxRowBufferSize);
            Stream.WriteInteger(FMaxIndexBufferSize);
            Stream.WriteInteger(FMaxBlobBufferSize);
        }

        /// <summary>
        /// Reads the fields in Save's order; which trailing parts are present depends on the
        /// catalog's version.
        /// </summary>
        public override void Load(edbcommon.TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            FVersion = Stream.ReadInteger();
            FUserVersion = Stream.ReadCurrency();
            FEncrypted = Stream.ReadBoolean();
            FRowsetRowSize = Stream.ReadInteger();
            FIndexPageSize = Stream.ReadInteger();
            FBlobBlockSize = Stream.ReadInteger();
            FConstraints.Load(Stream);
            // Streams of catalogs below version 1.03 carry trigger data after the constraints;
            // reading it into Triggers keeps the following reads aligned.
            if (Catalog.Version < (Borland.Delphi.Currency)1.03)
            {
                Triggers.Load(Stream);
            }
            // Buffer sizes are read only for catalog versions above 1.04; at 1.04 or below the
            // three fields keep the values they had before Load, such as the constructor defaults.
            // At 1.03 and 1.04 neither triggers nor buffer sizes are read.
            if (Catalog.Version > (Borland.Delphi.Currency)1.04)
            {
                FMaxRowBufferSize = Stream.ReadInteger();
                FMaxIndexBufferSize = Stream.ReadInteger();
                FMaxBlobBufferSize = Stream.ReadInteger();
            }
        }

        /// <summary>
        /// Order matters: base and constraint validation run first, then the links to target tables
        /// are checked, then the rowset row size is recomputed from the columns before the size
        /// limits are tested.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            FConstraints.Validate();
            CheckTargetConstraints();
            FRowsetRowSize = edbcommon.Units.edbcommon.BlockOffset(FColumns.RowsetRowSize, 8);
            // Minimums are index page 2048, BLOB and replication blocks 128, row, BLOB and
            // replication buffers 4096, and index buffer 8192; each failure goes to ValidateError
            // with the limit in the message.
            if (FIndexPageSize < 2048)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The index page size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(2048)}), 0, 0);
            }
            // A size counts as a multiple of 8 when BlockOffset with 8 returns it unchanged.
            if (FIndexPageSize != edbcommon.Units.edbcommon.BlockOffset(FIndexPageSize, 8))
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The index page size must be a multiple of %s", new string[] {edbstring.Units.edbstring.IntToString(8)}), 0, 0);
            }
            if (FBlobBlockSize < 128)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The BLOB block size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(128)}), 0, 0);
            }
            if (FBlobBlockSize != edbcommon.Units.edbcommon.BlockOffset(FBlobBlockSize, 8))
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The BLOB block size must be a multiple of %s", new string[] {edbstring.Units.edbstring.IntToString(8)}), 0, 0);
            }
            if (FReplicationBlockSize < 128)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The replication log block size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(128)}), 0, 0);
            }
            if (FReplicationBlockSize != edbcommon.Units.edbcommon.BlockOffset(FReplicationBlockSize, 8))
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The replication log block size must be a multiple of %s", new string[] {edbstring.Units.edbstring.IntToString(8)}), 0, 0);
            }
            if (FMaxRowBufferSize < 4096)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The row buffer size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(4096)}), 0, 0);
            }
            if (FMaxIndexBufferSize < 8192)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The index buffer size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(8192)}), 0, 0);
            }
            if (FMaxBlobBufferSize < 4096)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The BLOB buffer size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(4096)}), 0, 0);
            }
            if (FMaxReplicationBufferSize < 4096)
            {
                ValidateError(edbstring.Units.edbstring.FormatString("The replication log buffer size is below the minimum of %s", new string[] {edbstring.Units.edbstring.IntToString(4096)}), 0, 0);
            }
        }

        /// <summary>
        /// Rebuilds FConstraintTables and FTargetOfForeignKey from the current constraints and, for
        /// each type 2 constraint, recurses into the target table so its list is rebuilt too. A
        /// call that comes in while this table is already rebuilding returns at once: if A targets
        /// B and B targets A, A's rebuild calls B's, and B's call back into A stops there.
        /// </summary>
        public void SetupConstraintTables()
        {
            if (!FProcessingConstraintTables)
            {
                FProcessingConstraintTables = true;
                try
                {
                    FTargetOfForeignKey = false;
                    TEDBConstraint LConstraint = default(TEDBConstraint);
                    int ConstraintCounter = default(int);
                    int stop = default(int);
                    int stop_ = default(int);
                    int Index = default(int);
                    TEDBReferencedTables LTables = FConstraintTables;
                    // Clearing first lets tables that are no longer referenced drop out of the
                    // list.
                    LTables.Clear();
                    stop = FConstraints.Count - 1;
                    Index = 0;
                    if (stop >= Index)
                    {
                        stop++;
                        do
                        {
                            LConstraint = FConstraints[Index];
                            // Each constraint's references are reset before its linked tables are
                            // read from it.
                            LConstraint.ResetReferences();
                            switch (LConstraint.ConstraintType)
                            {
                                case 1:
                                case 3:
                                    if (!FTargetOfForeignKey)
                                    {
                                        // Once true the flag stays true for the rest of the walk;
                                        // it becomes true when any type 1 or type 3 constraint has
                                        // a source constraint.
                                        FTargetOfForeignKey = LConstraint.SourceConstraints.Count > 0;
                                    }
                                    stop_ = LConstraint.SourceConstraints.Count - 1;
                                    ConstraintCounter = 0;
                                    if (stop_ >= ConstraintCounter)
                                    {
                                        stop_++;
                                        do
                                        {
                                            LConstraint.SourceConstraints[ConstraintCounter].ResetReferences();
                                            LTables.Add(LConstraint.SourceConstraints[ConstraintCounter].SourceTable);
                                            ConstraintCounter = ConstraintCounter + 1;
                                        } while (ConstraintCounter != stop_);
                                    }
                                    break;
                                case 2:
                                    LTables.Add(LConstraint.TargetTable);
                                    // A constraint targeting its own table is added to the list
                                    // but not recursed into.
                                    if (!System.Object.Equals(LConstraint.TargetTable, this))
                                    {
                                        LConstraint.TargetTable.SetupConstraintTables();
                                    }
                                    break;
                            }
                            Index = Index + 1;
                        } while (Index != stop);
                    }
                    // The same table can be added by several constraints, so the collected list is
                    // sorted by lock slot and then RemoveDuplicates is applied.
                    LTables.SortByLockSlot();
                    LTables.RemoveDuplicates();
                }
                finally
                {
                    // Clearing the guard in finally means an exception during the walk does not
                    // leave this table refusing later rebuilds.
                    FProcessingConstraintTables = false;
                }
            }
        }

        /// <summary>
        /// Adds a hidden type 1 constraint and a hidden type 1 index, both named "__PrimaryKey" and
        /// both built on Columns[0], makes the constraint the index's owner and the index the
        /// constraint's enforcing index. The table must have at least one column. Nothing checks
        /// for an existing pair, so each call adds another; RemoveSystemConstraint removes one pair
        /// per call.
        /// </summary>
        public void CreateSystemConstraint()
        {
            TEDBConstraint LPrimaryKey = FConstraints.GetNewObject() as TEDBConstraint;
            LPrimaryKey.Hidden = true;
            LPrimaryKey.ConstraintType = 1;
            LPrimaryKey.Name = "__PrimaryKey";
            TEDBIndex LPrimaryKeyIndex = default(TEDBIndex);
            TEDBConstraintColumn LPrimaryKeyColumn = LPrimaryKey.ConstraintColumns.GetNewObject() as TEDBConstraintColumn;
            LPrimaryKeyColumn.Column = Columns[0];
            LPrimaryKey.ConstraintColumns.Add(LPrimaryKeyColumn);
            FConstraints.Add(LPrimaryKey);
            LPrimaryKeyIndex = FIndexes.GetNewObject() as TEDBIndex;
            LPrimaryKeyIndex.Hidden = true;
            LPrimaryKeyIndex.Name = "__PrimaryKey";
            LPrimaryKeyIndex.IndexType = 1;
            LPrimaryKeyIndex.OwnerConstraint = LPrimaryKey;
            TEDBIndexColumn LPrimaryKeyIndexColumn = LPrimaryKeyIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
            LPrimaryKeyIndexColumn.SourceColumn = Columns[0];
            LPrimaryKeyIndex.IndexColumns.Add(LPrimaryKeyIndexColumn);
            FIndexes.Add(LPrimaryKeyIndex);
            LPrimaryKey.EnforcingIndex = LPrimaryKeyIndex;
        }

        /// <summary>
        /// Finds the first hidden constraint whose name matches "__PrimaryKey" by SameString,
        /// deletes its enforcing index from Indexes by position and frees it, then deletes and
        /// frees the constraint and stops. If nothing matches, nothing changes.
        /// </summary>
        public void RemoveSystemConstraint()
        {
            int Counter = default(int);
            int stop = default(int);
            int Index = default(int);
            TEDBConstraint LPrimaryKey = default(TEDBConstraint);
            TEDBIndex LPrimaryKeyIndex = default(TEDBIndex);
            stop = FConstraints.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LPrimaryKey = FConstraints[Counter];
                    if (LPrimaryKey.Hidden && edbstring.Units.edbstring.SameString(LPrimaryKey.Name, "__PrimaryKey"))
                    {
                        // The index is read from the constraint and removed first, because once
                        // the constraint is freed its EnforcingIndex can no longer be reached.
                        LPrimaryKeyIndex = LPrimaryKey.EnforcingIndex;
                        Indexes.Delete(LPrimaryKeyIndex.Position);
                        object local_0 = LPrimaryKeyIndex;
                        edbcommon.Units.edbcommon.FreeAndNil(ref local_0);
                        LPrimaryKeyIndex = local_0 as TEDBIndex;
                        FConstraints.Delete(LPrimaryKey.Position);
                        object local_1 = LPrimaryKey;
                        edbcommon.Units.edbcommon.FreeAndNil(ref local_1);
                        LPrimaryKey = local_1 as TEDBConstraint;
                        break;
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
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

        /// <summary>
        /// Grants privilege codes 0 through 6, one call each.
        /// </summary>
        public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
        {
            GrantPrivilege(EffectiveUser, GrantTo, 0);
            GrantPrivilege(EffectiveUser, GrantTo, 1);
            GrantPrivilege(EffectiveUser, GrantTo, 2);
            GrantPrivilege(EffectiveUser, GrantTo, 3);
            GrantPrivilege(EffectiveUser, GrantTo, 4);
            GrantPrivilege(EffectiveUser, GrantTo, 5);
            GrantPrivilege(EffectiveUser, GrantTo, 6);
        }

        /// <summary>
        /// Grants only codes 0 through 3, the first four of the seven that GrantAllPrivileges
        /// gives.
        /// </summary>
        public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
        {
            GrantPrivilege(EffectiveUser, GrantTo, 0);
            GrantPrivilege(EffectiveUser, GrantTo, 1);
            GrantPrivilege(EffectiveUser, GrantTo, 2);
            GrantPrivilege(EffectiveUser, GrantTo, 3);
        }

        /// <summary>
        /// Returns the first type 1 or type 3 constraint whose columns match TargetColumns one for
        /// one and in order, by column ID and data type. Order counts: a constraint on (A, B) does
        /// not match targets (B, A). A constraint with a different column count is skipped without
        /// comparing columns. When nothing matches, TargetConstraintError reports it and, if that
        /// call returns, null comes back.
        /// </summary>
        public TEDBConstraint GetConstraintForColumns(TEDBTargetTableColumns TargetColumns)
        {
            int Index = default(int);
            TEDBConstraint LConstraint = default(TEDBConstraint);
            TEDBConstraint Result = default(TEDBConstraint);
            bool LFoundConstraint = default(bool);
            int ColumnCounter = default(int);
            int Counter = default(int);
            int stop = default(int);
            int stop_ = default(int);
            Result = null;
            stop = FConstraints.Count - 1;
            Counter = Index;
            if (stop >= Counter)
            {
                stop++;
                do
                {
                    LConstraint = FConstraints[Counter];
                    if (LConstraint.ConstraintType == 1 || LConstraint.ConstraintType == 3)
                    {
                        if (LConstraint.ConstraintColumns.Count != TargetColumns.Count)
                        {
                            LFoundConstraint = false;
                        }
                        else
                        {
                            LFoundConstraint = true;
                            stop_ = LConstraint.ConstraintColumns.Count - 1;
                            ColumnCounter = Index;
                            if (stop_ >= ColumnCounter)
                            {
                                stop_++;
                                do
                                {
                                    // One differing ID or data type rejects this constraint and
                                    // leaves the inner loop early.
                                    if (LConstraint.ConstraintColumns[ColumnCounter].Column.ID != TargetColumns[ColumnCounter].TargetColumn.ID || LConstraint.ConstraintColumns[ColumnCounter].Column.DataType != TargetColumns[ColumnCounter].TargetColumn.DataType)
                                    {
                                        LFoundConstraint = false;
                                        break;
                                    }
                                    ColumnCounter = ColumnCounter + 1;
                                } while (ColumnCounter != stop_);
                            }
                        }
                        if (LFoundConstraint)
                        {
                            Result = FConstraints[Counter];
                            break;
                        }
                    }
                    Counter = Counter + 1;
                } while (Counter != stop);
            }
            if (Result == null)
            {
                TargetConstraintError(TargetColumns);
            }
            return Result;
        }

        /// <summary>
        /// Adds one without going through SetVersion, so Modified is set on every call; version 3
        /// becomes 4.
        /// </summary>
        public void IncVersion()
        {
            FVersion++;
            Modified = true;
        }

        /// <summary>
        /// While the table is being altered, the check runs on the table with the same ID found by
        /// FindByID(ID, true) in the schema's temporary tables instead of on this object. Columns
        /// are checked first, then indexes, then constraints, and the first collection that reports
        /// a reference ends the search; ReferencingObject is passed by reference to each collection
        /// in turn.
        /// </summary>
        public override bool ReferencesObject(TEDBConfigObject ObjectToCheck, ref TEDBConfigObject ReferencingObject)
        {
            bool Result = default(bool);
            TEDBBaseTable LBaseTable = default(TEDBBaseTable);
            if (FAltering)
            {
                LBaseTable = Schema.TemporaryTables.FindByID(ID, true) as TEDBBaseTable;
            }
            else
            {
                LBaseTable = this;
            }
            Result = LBaseTable.Columns.ReferencesObject(ObjectToCheck, ref ReferencingObject);
            if (!Result)
            {
                Result = LBaseTable.Indexes.ReferencesObject(ObjectToCheck, ref ReferencingObject);
                // Constraints are not searched when the object being checked is this table itself.
                if (!Result && !System.Object.Equals(ObjectToCheck, this))
                {
                    Result = LBaseTable.Constraints.ReferencesObject(ObjectToCheck, ref ReferencingObject);
                }
            }
            return Result;
        }

        /// <summary>
        /// Adds one with no upper bound; DecAlterExclusiveCount takes it back.
        /// </summary>
        public void IncAlterExclusiveCount()
        {
            FAlterExclusiveCount++;
        }

        /// <summary>
        /// A call when the count is already 0 does nothing, so the count never goes negative.
        /// </summary>
        public void DecAlterExclusiveCount()
        {
            if (FAlterExclusiveCount > 0)
            {
                FAlterExclusiveCount--;
            }
        }

        /// <summary>
        /// Clears only the alter state: Altering, AlteringConstraint, the exclusive count and both
        /// Requires flags. TableLoaded, ResultSet and the backup values are left as they are.
        /// </summary>
        public override void ResetFlags()
        {
            FAltering = false;
            FAlteringConstraint = false;
            FAlterExclusiveCount = 0;
            FAlterRequiresCopy = false;
            FAlterRequiresUpdate = false;
        }

        /// <summary>
        /// Forces the class constructor of edbconfig.Units.edbconfig to run before this type is
        /// first used.
        /// </summary>
        static TEDBBaseTable()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
        }

        /// <summary>
        /// This and the constructors below only pass their arguments to the base; unlike the
        /// three-argument one, they create no constraint collections and set no fields of this
        /// class.
        /// </summary>
        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog): base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBBaseTable(TEDBConfig OwnerConfig): base(OwnerConfig)
        {
        }

        public TEDBBaseTable(TEDBConfig OwnerConfig, TEDBUser OwnerUser): base(OwnerConfig, OwnerUser)
        {
        }

        public TEDBBaseTable(): base()
        {
        }

        /// <summary>
        /// Class reference for TEDBBaseTable: one Instance is made in the static constructor, and
        /// each sp overload builds a new TEDBBaseTable through the constructor with the same
        /// parameters and returns it as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false), System.CLSCompliant(false)]
        public class MetaClass : TEDBVirtualTable.eh
        {
            public static TEDBBaseTable.MetaClass Instance;
            public MetaClass()
            {
                // Records TEDBBaseTable as the type this class reference stands for.
                FInstanceTypeHandle = typeof(TEDBBaseTable).TypeHandle;
                FClassParent = TEDBVirtualTable.eh.wt;
            }

            static MetaClass()
            {
                Instance = new TEDBBaseTable.MetaClass();
                // Also forces TEDBBaseTable's own class constructor, which in turn runs the
                // edbconfig unit's.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBBaseTable).TypeHandle);
            }

            /// <summary>
            /// Only this overload yields a table whose constraint collections and default sizes are
            /// set up by this class.
            /// </summary>
            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
            {
                object Result = default(object);
                Result = new TEDBBaseTable(OwnerConfig, OwnerUser, OwnerCatalog);
                return Result;
            }

            public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object Result = default(object);
                Result = new TEDBBaseTable(OwnerConfig, OwnerCatalog);
                return Result;
            }

            public override object sp(TEDBConfig OwnerConfig)
            {
                object Result = default(object);
                Result = new TEDBBaseTable(OwnerConfig);
                return Result;
            }

            public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
            {
                object Result = default(object);
                Result = new TEDBBaseTable(OwnerConfig, OwnerUser);
                return Result;
            }

            /// <summary>
            /// Declared virtual rather than override, unlike the other sp overloads.
            /// </summary>
            public virtual object sp()
            {
                object Result = default(object);
                Result = new TEDBBaseTable();
                return Result;
            }
        }
    }
}
