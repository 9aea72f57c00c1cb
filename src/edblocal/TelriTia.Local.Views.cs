/*
 * Presents a view as a virtual table by forwarding table work to the result table manager of the
 * view's query manager. InternalOpen compiles the view, then creates and prepares a
 * TEDBViewQueryManager that asks for a live, optionally constrained result, and opens its result
 * table manager. InternalClose closes and frees that manager and drops temporary views from the
 * schema. Between those two calls FQueryManager must be set, since the row, index, blob, lock and
 * batch methods all go through FQueryManager.ResultTableManager. Cursors come from executing the
 * query.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;

// Summary:
//     TelriTia View Manager
namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBViewManager : TEDBVirtualTableManager
    {
        /// <summary>
        /// FView is the managed schema object cast to a view. FQueryManager exists from
        /// InternalOpen until InternalClose.
        /// </summary>
        internal edbconfig.TEDBView FView;
        internal TEDBViewQueryManager FQueryManager;

        protected internal TEDBViewQueryManager QueryManager
        {
            get
            {
                edblocal.TEDBViewQueryManager Result;
                Result = this.FQueryManager;
                return Result;
            }
        }

        /// <summary>
        /// The rowset, index, blob and replication managers returned here belong to the result
        /// table manager.
        /// </summary>
        protected internal override TEDBRowsetManager RowsetManager()
        {
            edblocal.TEDBRowsetManager Result;
            Result = this.FQueryManager.ResultTableManager.RowsetManager();
            return Result;
        }

        protected internal override TEDBIndexManager IndexManager()
        {
            edblocal.TEDBIndexManager Result;
            Result = this.FQueryManager.ResultTableManager.IndexManager();
            return Result;
        }

        protected internal override TEDBBlobManager BlobManager()
        {
            edblocal.TEDBBlobManager Result;
            Result = this.FQueryManager.ResultTableManager.BlobManager();
            return Result;
        }

        protected internal override TEDBReplicationManager ReplicationManager()
        {
            edblocal.TEDBReplicationManager Result;
            Result = this.FQueryManager.ResultTableManager.ReplicationManager();
            return Result;
        }

        protected internal override int GetRowCount()
        {
            int Result;
            Result = this.FQueryManager.ResultTableManager.RowCount;
            return Result;
        }

        protected internal override int GetPhysicalRowCount()
        {
            int Result;
            Result = this.FQueryManager.ResultTableManager.PhysicalRowCount;
            return Result;
        }

        protected internal override int GetRowSize()
        {
            int Result;
            Result = this.FQueryManager.ResultTableManager.RowSize;
            return Result;
        }

        protected internal override int GetUpdateCounter()
        {
            int Result;
            Result = this.FQueryManager.ResultTableManager.UpdateCounter;
            return Result;
        }

        /// <summary>
        /// Batch size is the Capacity of the result's rowset manager.
        /// </summary>
        protected internal override int GetBatchSize()
        {
            int Result;
            Result = this.FQueryManager.ResultTableManager.RowsetManager().Capacity;
            return Result;
        }

        protected internal override bool GetEncrypted()
        {
            bool Result;
            Result = this.FQueryManager.ResultTableManager.Encrypted;
            return Result;
        }

        /// <summary>
        /// Columns and indexes come from the result table manager's VirtualTable, so they describe
        /// the query result.
        /// </summary>
        protected internal override edbconfig.TEDBColumns GetColumns()
        {
            edbconfig.TEDBColumns Result;
            Result = this.FQueryManager.ResultTableManager.VirtualTable.Columns;
            return Result;
        }

        protected internal override edbconfig.TEDBIndexes GetIndexes()
        {
            edbconfig.TEDBIndexes Result;
            Result = this.FQueryManager.ResultTableManager.VirtualTable.Indexes;
            return Result;
        }

        /// <summary>
        /// Each call executes the query and returns the cursor Execute hands back. OpenExclusive
        /// and IndexedAccess are not passed on, and the empty flag Execute reports is discarded.
        /// </summary>
        protected internal override TEDBLocalCursor CreateCursor([System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool IndexedAccess)
        {
            TEDBLocalCursor Result;
            edblocal.TEDBLocalCursor FilteredCursor;
            bool ResultTableManagerEmpty;

            FilteredCursor = null;
            ResultTableManagerEmpty = false;
            FQueryManager.Execute(true, CursorName, OpenReadOnly, ref FilteredCursor, ref ResultTableManagerEmpty, false);
            Result = FilteredCursor;
            return Result;
        }

        /// <summary>
        /// The evaluator belongs to the database manager, and FreeEvaluator below is empty and
        /// leaves it alone.
        /// </summary>
        protected internal override TEDBDatabaseEvaluator CreateEvaluator()
        {
            TEDBDatabaseEvaluator Result;
            Result = this.DatabaseManager.Evaluator;
            return Result;
        }

        protected internal override void FreeEvaluator()
        {
        }

        /// <summary>
        /// Compile runs before the query manager is created, and that constructor reads the view
        /// definition's tokens. Prepare runs after the Want flags are set and before the result
        /// table manager is opened.
        /// </summary>
        protected internal override void InternalOpen()
        {
            this.FView.Compile();
            this.FQueryManager = new TEDBViewQueryManager(this);
            this.FQueryManager.WantLiveResult = true;
            // A view declared WithCheck asks for a constrained result.
            this.FQueryManager.WantConstrained = this.FView.WithCheck;
            this.FQueryManager.Prepare();
            this.FQueryManager.OpenResultTableManager(true);
        }

        protected internal override void InternalReset()
        {
            // Temporary views skip resetting the evaluator with the view's tokens.
            if (!this.FView.Temporary)
            {
                this.Evaluator.Reset(this.FView.Definition.Tokens);
            }
        }

        protected internal override void InternalClose()
        {
            object TempObj;

            if (this.FQueryManager != null)
            {
                this.FQueryManager.CloseResultTableManager();
                TempObj = this.FQueryManager;
                edbcommon.Units.edbcommon.FreeAndNil(ref TempObj);
                this.FQueryManager = (TempObj as TEDBViewQueryManager);
            }
            this.FView.Decompile();
            // A temporary view is removed from the default schema's temporary views, and
            // FreeAfterClose is set on this manager.
            if (this.FView.Temporary)
            {
                this.DatabaseManager.Catalog.DefaultSchema.TemporaryViews.Remove(this.FView);
                this.FreeAfterClose = true;
            }
        }

        /// <summary>
        /// Insert, update and delete are forwarded unchanged, including the ref numbers and
        /// counters the result table manager fills in.
        /// </summary>
        protected internal override void InsertRow(edbrow.TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool KeepExistingValues)
        {
            FQueryManager.ResultTableManager.InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, KeepExistingValues);
        }

        protected internal override void UpdateRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
        {
            FQueryManager.ResultTableManager.UpdateRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
        }

        protected internal override void DeleteRow(edbrow.TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
        {
            FQueryManager.ResultTableManager.DeleteRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
        }
        static TEDBViewManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBViewManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage)
        {
            FView = SchemaObjectToManage as edbconfig.TEDBView;
        }    // Create()

        [System.ComponentModel.Browsable(false)]
        public edbconfig.TEDBView View
        {
            get
            {
                edbconfig.TEDBView Result;
                Result = this.FView;
                return Result;
            }
        }

        public override bool CheckForChanges([System.Runtime.InteropServices.DefaultParameterValue(false)] bool ManualRefresh)
        {
            bool Result;
            // Change detection, batching, locking and row access all go to the result table
            // manager with the same arguments.
            Result = FQueryManager.ResultTableManager.CheckForChanges(ManualRefresh);
            return Result;
        }

        public override void BeginBatchUpdate()
        {
            FQueryManager.ResultTableManager.BeginBatchUpdate();
        }

        public override void FlushBatchUpdate()
        {
            FQueryManager.ResultTableManager.FlushBatchUpdate();
        }

        public override void EndBatchUpdate()
        {
            FQueryManager.ResultTableManager.EndBatchUpdate();
        }

        public override void AbortBatchUpdate()
        {
            FQueryManager.ResultTableManager.AbortBatchUpdate();
        }

        public override void Flush()
        {
            FQueryManager.ResultTableManager.Flush();
        }

        public override void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool SkipRowModifiedCheck, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool ForceRowModifiedCheck)
        {
            FQueryManager.ResultTableManager.Refresh(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck);
        }

        public override void LockAndRefresh(int RowNumber, int RowVersion, int RowUpdateCounter, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool SkipRowModifiedCheck, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool ForceRowModifiedCheck)
        {
            FQueryManager.ResultTableManager.LockAndRefresh(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck);
        }

        public override void CheckLockVisibility(int LockedRowNumber, int RowNumber)
        {
            FQueryManager.ResultTableManager.CheckLockVisibility(LockedRowNumber, RowNumber);
        }

        public override void Unlock(int RowNumber, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool IncludeTransaction)
        {
            FQueryManager.ResultTableManager.Unlock(RowNumber, IncludeTransaction);
        }

        public override void UnlockAll()
        {
            FQueryManager.ResultTableManager.UnlockAll();
        }

        public override TEDBRowsetRow CreateNewRow()
        {
            TEDBRowsetRow Result;
            Result = FQueryManager.ResultTableManager.CreateNewRow();
            return Result;
        }

        public override TEDBRowsetRow GetRow(int RowNumber, int Direction)
        {
            TEDBRowsetRow Result;
            Result = FQueryManager.ResultTableManager.GetRow(RowNumber, Direction);
            return Result;
        }

        public override void PutRow(TEDBRowsetRow Row)
        {
            FQueryManager.ResultTableManager.PutRow(Row);
        }

        public override bool CreateIndex(int IndexNumber, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool CreateEmpty)
        {
            bool Result;
            Result = FQueryManager.ResultTableManager.CreateIndex(IndexNumber, CreateEmpty);
            return Result;
        }

        public override void AlterIndex(int IndexNumber)
        {
            FQueryManager.ResultTableManager.AlterIndex(IndexNumber);
        }

        public override void DropIndex(int IndexNumber)
        {
            FQueryManager.ResultTableManager.DropIndex(IndexNumber);
        }

        public override void Empty()
        {
            // Empty is the only forwarding method that also calls the base implementation, and it
            // does so before emptying the result table manager.
            base.Empty();
            FQueryManager.ResultTableManager.Empty();
        }

        public override void ReadBlobStream(int RowVersion, int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, bool Decompress)
        {
            // Blob and replication streams pass through the result table manager, with block
            // numbers and compressed sizes returned via ref.
            FQueryManager.ResultTableManager.ReadBlobStream(RowVersion, BlockNumber, BlobStream, Decompress);
        }

        public override void WriteBlobStream(int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
        {
            FQueryManager.ResultTableManager.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
        }

        public override void ReadReplicationStream(int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, bool Decompress)
        {
            FQueryManager.ResultTableManager.ReadReplicationStream(BlockNumber, ReplicationStream, Decompress);
        }

        public override void WriteReplicationStream(ref int BlockNumber, edbcommon.TEDBMemoryStream ReplicationStream, int ReplicationCompression, ref int CompressedSize)
        {
            FQueryManager.ResultTableManager.WriteReplicationStream(ref BlockNumber, ReplicationStream, ReplicationCompression, ref CompressedSize);
        }

        #region Metadata
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class mp : TEDBVirtualTableManager.ma
        {
            public static TEDBViewManager.mp aez;
            public mp() 
                : base()
            {
                // Points this metadata at TEDBViewManager and takes aek from the virtual table
                // manager metadata as parent.
                this.FInstanceTypeHandle = typeof(TEDBViewManager).TypeHandle;
                this.FClassParent = edblocal.TEDBVirtualTableManager.ma.aek;
            }    // Create()
            static mp()
            {
                // Creates the shared instance in aez, then runs TEDBViewManager's static
                // constructor.
                aez = new TEDBViewManager.mp();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewManager).TypeHandle);
            }

            /// <summary>
            /// Returns a new view manager for the given owners and schema object, typed as object.
            /// </summary>
            public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
            {
                object Result;
                Result = new TEDBViewManager(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage);
                return Result;
            }
        } // mp (class)
        #endregion
    }    // TEDBViewManager (class)
}    // edblocal namespace
