using System;
using System.Reflection;
using System.ComponentModel;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBIndexLevel : System.IDisposable
    {
        /// <summary>
        /// Class-reference companion: the static instance alc is built once by the static
        /// constructor, and xg builds a TEDBIndexLevel from the same two arguments the public
        /// constructor takes.
        /// </summary>
        [System.CLSCompliant(false)]
        public new class op : Borland.Delphi.g
        {
            /// <summary>
            /// Single shared instance, assigned in the static constructor below before any static
            /// member of op is reached.
            /// </summary>
            public static TEDBIndexLevel.op alc;
            /// <summary>
            /// Returns the new level typed as object, so callers that hold only the class reference
            /// must cast the result.
            /// </summary>
            public virtual System.Object xg(int CharacterSetToUse, TEDBIndex OwnerIndex)
            {
                System.Object result= null;
                result = new TEDBIndexLevel(CharacterSetToUse, OwnerIndex);
                return result;
            }
            public op() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBIndexLevel).TypeHandle;
            }
            static op()
            {
                alc = new TEDBIndexLevel.op();
            }
        }
                /// <summary>
                /// Page currently attached to this level; null means the level has no page and FKey
                /// is not positioned.
                /// </summary>
                internal TEDBIndexPage FPage;
                /// <summary>
                /// Created in the constructor and owned by this level; Dispose releases it.
                /// </summary>
                internal TEDBIndexKey FKey;
                /// <summary>
                /// Guards Dispose so the key is released at most once, however many times Dispose
                /// is called.
                /// </summary>
                protected internal bool Disposed_;
                /// <summary>
                /// Always passes the page on to the key, including null, so the key never keeps a
                /// page the level has dropped. First is called only for a non-null page, which puts
                /// the key on that page's first entry each time a page is attached.
                /// </summary>
                internal void SetPage(TEDBIndexPage Value)
                {
                    this.FPage = Value;
                    this.FKey.IndexPage = this.FPage;
                    if (this.FPage != null)
                        this.FKey.First();
                }
                /// <summary>
                /// The character set and owning index go straight to the key, so every key this
                /// level reads uses the index's collation context.
                /// </summary>
                public TEDBIndexLevel (int CharacterSetToUse, TEDBIndex OwnerIndex) : base()
                {
                    this.FKey = new TEDBIndexKey(CharacterSetToUse, OwnerIndex);
                }
                /// <summary>
                /// Passes FKey to edbcommon.FreeAndNil by reference and writes the returned
                /// reference back into FKey. The page is not released here because the level does
                /// not create it.
                /// </summary>
                public virtual void Dispose()
                {
                    if (!Disposed_)
                    {
                        {
                            var tmpvar0 = this.FKey as Object;
                            edbcommon.FreeAndNil( ref tmpvar0);
                            this.FKey = tmpvar0 as TEDBIndexKey;
                        }
                        Disposed_ = true;
                    }
                }
                /// <summary>
                /// Reads the field directly; the setter goes through SetPage so the key is kept in
                /// step with the page.
                /// </summary>
                [Browsable(false)]
                public TEDBIndexPage Page
                {
                    get
                    {
                        TEDBIndexPage result = default(TEDBIndexPage);
                        result = FPage;
                        return result;
                    }
                    set
                    {
                        SetPage( value);
                    }
                }
                /// <summary>
                /// Read-only: the key object is fixed for the level's lifetime, and only its page
                /// changes.
                /// </summary>
                [Browsable(false)]
                public TEDBIndexKey Key
                {
                    get
                    {
                        TEDBIndexKey result = default(TEDBIndexKey);
                        result = FKey;
                        return result;
                    }
                }
                /// <summary>
                /// This member and the static helpers below pass the call to
                /// Borland.Delphi.TObjectHelper with this instance or the given class reference.
                /// </summary>
                public Borland.Delphi.g ClassType() { return Borland.Delphi.TObjectHelper.ClassType(this); }
                public static string ClassName(TEDBIndexLevel.op Self)
                {
                    return Borland.Delphi.TObjectHelper.ClassName(Self);
                }
                public static bool ClassNameIs(TEDBIndexLevel.op Self, string Name)
                {
                    return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
                }
                public static Borland.Delphi.g ClassParent(TEDBIndexLevel.op Self)
                {
                    return Borland.Delphi.TObjectHelper.ClassParent(Self);
                }
                public static Type ClassInfo(TEDBIndexLevel.op Self)
                {
                    return Borland.Delphi.TObjectHelper.ClassInfo(Self);
                }
                public static bool InheritsFrom(TEDBIndexLevel.op Self, Borland.Delphi.g AClass)
                {
                    return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
                }
                public static MemberInfo MethodAddress(TEDBIndexLevel.op Self, string AName)
                {
                    return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
                }
                public static string MethodName(TEDBIndexLevel.op Self, MemberInfo ACode)
                {
                    return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
                }
                public object FieldAddress(string AName)
                {
                    return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
                }
                public void Dispatch(ref object Message)
                {
                    Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
                }
                public void Free() { Borland.Delphi.TObjectHelper.Free(this);}
    }
    /// <summary>
    /// Index key values that own and build their own value objects, one per index column, typed
    /// after that column's source data or as text words.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBContainedIndexKeyValues : TEDBIndexKeyValues
    {
        [System.CLSCompliant(false)]
        public new class oq : TEDBIndexKeyValues.os
        {
            public static TEDBContainedIndexKeyValues.oq ald;
            public override System.Object xg(int CharacterSetToUse, TEDBIndex Owner)
            {
                System.Object result= null;
                result = new TEDBContainedIndexKeyValues(CharacterSetToUse, Owner);
                return result;
            }
            public oq() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBContainedIndexKeyValues).TypeHandle;
                this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues.os.ale;
            }
            static oq()
            {
                ald = new TEDBContainedIndexKeyValues.oq();
            }
        }
                /// <summary>
                /// Returning true marks the values created by CreateValueObject as owned by this
                /// collection.
                /// </summary>
                protected internal override bool GetOwnsValues()
                {
                    bool result = false;
                    result = true;
                    return result;
                }
                /// <summary>
                /// Builds the value object for one key position. Truncation errors are switched
                /// off, so values longer than the declared length do not raise errors through this
                /// path.
                /// </summary>
                protected internal override TEDBValue CreateValueObject(int Position)
                {
                    TEDBValue result = default(TEDBValue);
                    result = new TEDBContainedIndexKeyValue(CharacterSet);
                    ((result as Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValue)).RaiseTruncationErrors = false;
                    // For a non-text index, each key value copies type, subtype, length and scale
                    // from the table column behind that index position, so keys compare like the
                    // stored data.
                    if (OwnerIndex.IndexType != TEDBIndexType.itText)
                    {
                        TEDBColumn SourceColumn= OwnerIndex.IndexColumns[Position].SourceColumn;
                        result.DataType = SourceColumn.DataType;
                        result.SubType = SourceColumn.SubType;
                        result.Length = SourceColumn.Length;
                        result.Scale = SourceColumn.Scale;
                    }
                    else
                    {
                        // A text index keys on single words, so every position is a CHAR whose
                        // length is the index's TextWordLength. For example, a word length of 30
                        // gives CHAR values of length 30 whatever the source column type.
                        result.DataType = edbtype.TYPE_CHAR;
                        result.Length = OwnerIndex.TextWordLength;
                    }
                    // Collation always comes from the index column, not the source column, in both
                    // branches.
                    result.Collation = OwnerIndex.IndexColumns[Position].Collation;
                    return result;
                }
                /// <summary>
                /// The base constructor has already stored Owner, so OwnerIndex is valid when
                /// CreateValueObject runs here. With three index columns, _stop is 2 and positions
                /// 0, 1 and 2 each get one value. With no columns, nothing is added.
                /// </summary>
                public TEDBContainedIndexKeyValues(int CharacterSetToUse, TEDBIndex Owner) : base(CharacterSetToUse, Owner)
                {
                    {
                        System.Int32 _stop = Owner.IndexColumns.Count-1;
                        for (int Position = 0; Position <= _stop; Position ++)
                            Add(CreateValueObject(Position));
                    }
                }
                public override void Dispose()
                {
                    if (!Disposed_)
                    {
                        // Resets the count to the index's column count before base disposal, so
                        // base.Dispose sees one entry per index column even after Assign has
                        // changed the count.
                        SetCount(OwnerIndex.IndexColumns.Count);
                        base.Dispose();
                        Disposed_ = true;
                    }
                }
                public override void Assign(TEDBValues FromValues)
                {
                    // Matches the count to the source before copying, so base.Assign can work
                    // position by position over equal-sized collections.
                    SetCount(FromValues.Count);
                    base.Assign(FromValues);
                }
    }
    /// <summary>
    /// Key values tied to one index, giving the base key class per-column collation and sort
    /// direction plus a row ID kept with the key.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBIndexKeyValues : Evberel.TelriTia.Data.Engine.TEDBKeyValues
    {
        [System.CLSCompliant(false)]
        public new class os : Evberel.TelriTia.Data.Engine.TEDBKeyValues.jp
        {
            public static Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues.os ale;
            public virtual System.Object xg(int CharacterSetToUse, TEDBIndex Owner)
            {
                System.Object result= null;
                result = new TEDBIndexKeyValues(CharacterSetToUse, Owner);
                return result;
            }
            public os() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBIndexKeyValues).TypeHandle;
                this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBKeyValues.jp.agd;
            }
            static os()
            {
                ale = new Evberel.TelriTia.Data.Engine.TEDBIndexKeyValues.os();
            }
        }
                /// <summary>
                /// Index whose columns supply collation and direction. It is set once in the
                /// constructor and is never null-checked in this class.
                /// </summary>
                internal TEDBIndex FOwnerIndex;
                internal int FRowID;
                /// <summary>
                /// Index is a key position and must be a valid index into FOwnerIndex.IndexColumns.
                /// </summary>
                protected internal override int GetColumnCollation(int Index)
                {
                    int result = 0;
                    result = FOwnerIndex.IndexColumns[Index].Collation;
                    return result;
                }
                /// <summary>
                /// Index is a key position and must be valid for the index's columns. The result
                /// reports whether that position sorts descending.
                /// </summary>
                protected internal override bool GetColumnDescending(int Index)
                {
                    bool result = false;
                    result = FOwnerIndex.IndexColumns[Index].Descending;
                    return result;
                }
                /// <summary>
                /// The row ID is stored here rather than in the values, so comparisons can tell
                /// apart keys whose column values are equal.
                /// </summary>
                protected internal override int GetRowID()
                {
                    int result = 0;
                    result = FRowID;
                    return result;
                }
                protected internal override void SetRowID(int Value)
                {
                    FRowID = Value;
                }
                /// <summary>
                /// The owning index is not passed on to the base class; only this class and its
                /// subclasses keep it.
                /// </summary>
                public TEDBIndexKeyValues(int CharacterSetToUse, TEDBIndex Owner) : base(CharacterSetToUse)
                {
                    FOwnerIndex = Owner;
                }
                [Browsable(false)]
                public TEDBIndex OwnerIndex
                {
                    get
                    {
                        TEDBIndex result = default(TEDBIndex);
                        result = FOwnerIndex;
                        return result;
                    }
                }
                public override void Clear()
                {
                    base.Clear();
                    // The row ID is reset after the base clear so a cleared key carries no row ID,
                    // leaving it at 0.
                    FRowID = 0;
                }
    }
    /// <summary>
    /// Contained value type used for index key positions. It differs from its base only by working
    /// to the declared length.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBContainedIndexKeyValue : Evberel.TelriTia.Data.Engine.TEDBContainedValue
    {
        [System.CLSCompliant(false)]
        public new class ot : Evberel.TelriTia.Data.Engine.TEDBContainedValue.ds
        {
            public static Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValue.ot alf;
            public override System.Object xg(int CharacterSetToUse)
            {
                System.Object result= null;
                result = new TEDBContainedIndexKeyValue(CharacterSetToUse);
                return result;
            }
            public ot() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBContainedIndexKeyValue).TypeHandle;
                this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBContainedValue.ds.aai;
            }
            static ot()
            {
                alf = new Evberel.TelriTia.Data.Engine.TEDBContainedIndexKeyValue.ot();
            }
        }
                /// <summary>
                /// True makes this value respect the Length set by
                /// TEDBContainedIndexKeyValues.CreateValueObject, such as a text index's word
                /// length.
                /// </summary>
                protected internal override bool UseDefinedLength()
                {
                    bool result = false;
                    result = true;
                    return result;
                }
                public TEDBContainedIndexKeyValue(int CharacterSetToUse) : base(CharacterSetToUse)
                {
                }
    }
    /// <summary>
    /// Table manager for a view. It runs the view's query as a live result and then delegates
    /// storage, rows, locks, indexes, batches and streams to the table manager beneath it.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBViewManager : Evberel.TelriTia.Data.Engine.TEDBVirtualTableManager
    {
        [System.CLSCompliant(false)]
        public new class ou : Evberel.TelriTia.Data.Engine.TEDBVirtualTableManager.nl
        {
            public static Evberel.TelriTia.Data.Engine.TEDBViewManager.ou alg;
            public override System.Object xg(Evberel.TelriTia.Data.Engine.TEDBLocalDatabaseManager OwnerDatabaseManager, Evberel.TelriTia.Data.Engine.TEDBPrivilegedSchemaObject SchemaObjectToManage)
            {
                System.Object result= null;
                result = new TEDBViewManager(OwnerDatabaseManager, SchemaObjectToManage);
                return result;
            }
            public ou() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBViewManager).TypeHandle;
                this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBVirtualTableManager.nl.ajz;
            }
            static ou()
            {
                alg = new Evberel.TelriTia.Data.Engine.TEDBViewManager.ou();
            }
        }
                /// <summary>
                /// View being managed, taken from the schema object in the constructor; null if
                /// that object is not a TEDBView.
                /// </summary>
                internal TEDBView FView;
                /// <summary>
                /// Created in InternalOpen and freed in InternalClose; InternalReset checks it for
                /// null before use.
                /// </summary>
                internal TEDBViewQueryManager FQueryManager;
                /// <summary>
                /// Table manager that receives nearly every delegated call below. It is set only by
                /// SetBaseTableManager during InternalInitialize and cleared by InternalReset, so
                /// those calls need the manager to be initialized.
                /// </summary>
                internal TEDBVirtualTableManager FBaseTableManager;
                /// <summary>
                /// Follows nested views down to real storage. If view A selects from view B, which
                /// selects from a table, the loop moves from B's manager to the table's manager and
                /// stops at TEDBTableManager.
                /// </summary>
                internal void SetBaseTableManager()
                {
                    FBaseTableManager = FQueryManager.ResultTableManager;
                    // Stops at a real table. A result manager that is neither a table nor a view
                    // manager, including null, ends the loop and stays in FBaseTableManager as it
                    // is.
                    while (!(FBaseTableManager is  TEDBTableManager))
                        if (FBaseTableManager is TEDBViewManager)
                            FBaseTableManager = ((FBaseTableManager as Evberel.TelriTia.Data.Engine.TEDBViewManager)).QueryManager.ResultTableManager;
                        else
                            break;
                }
                protected internal TEDBViewQueryManager QueryManager
                {
                    get
                    {
                        TEDBViewQueryManager result = default(TEDBViewQueryManager);
                        result = FQueryManager;
                        return result;
                    }
                }
                /// <summary>
                /// This and the accessors that follow return the base table manager's own parts and
                /// figures. The view therefore reports the row count, row size and columns of the
                /// table beneath it, not of its query.
                /// </summary>
                protected internal override TEDBRowsetManager RowsetManager()
                {
                    TEDBRowsetManager result = default(TEDBRowsetManager);
                    result = FBaseTableManager.RowsetManager();
                    return result;
                }
                protected internal override TEDBIndexManager IndexManager()
                {
                    TEDBIndexManager result = default(TEDBIndexManager);
                    result = FBaseTableManager.IndexManager();
                    return result;
                }
                protected internal override TEDBBlobManager BlobManager()
                {
                    TEDBBlobManager result = default(TEDBBlobManager);
                    result = FBaseTableManager.BlobManager();
                    return result;
                }
                protected internal override TEDBPublishedUpdatesManager PublishedUpdatesManager()
                {
                    TEDBPublishedUpdatesManager result = default(TEDBPublishedUpdatesManager);
                    result = FBaseTableManager.PublishedUpdatesManager();
                    return result;
                }
                protected internal override int GetRowCount()
                {
                    int result = 0;
                    result = FBaseTableManager.RowCount;
                    return result;
                }
                protected internal override int GetPhysicalRowCount()
                {
                    int result = 0;
                    result = FBaseTableManager.PhysicalRowCount;
                    return result;
                }
                protected internal override int GetRowSize()
                {
                    int result = 0;
                    result = FBaseTableManager.RowSize;
                    return result;
                }
                protected internal override int GetUpdateCounter()
                {
                    int result = 0;
                    result = FBaseTableManager.UpdateCounter;
                    return result;
                }
                /// <summary>
                /// Batch size is worked out from the base rowset manager's maximum buffer count
                /// instead of being stored.
                /// </summary>
                protected internal override int GetBatchSize()
                {
                    int result = 0;
                    result = FBaseTableManager.RowsetManager().CalculateMaxBufferCount();
                    return result;
                }
                protected internal override bool GetEncrypted()
                {
                    bool result = false;
                    result = FBaseTableManager.Encrypted;
                    return result;
                }
                protected internal override TEDBColumns GetColumns()
                {
                    TEDBColumns result = default(TEDBColumns);
                    result = FBaseTableManager.VirtualTable.Columns;
                    return result;
                }
                /// <summary>
                /// Indexes come from the base table's virtual table, so a view exposes that table's
                /// indexes.
                /// </summary>
                protected internal override TEDBIndexes GetIndexes()
                {
                    TEDBIndexes result = default(TEDBIndexes);
                    result = FBaseTableManager.VirtualTable.Indexes;
                    return result;
                }
                /// <summary>
                /// Builds a cursor by running the view's query, not by opening the base table
                /// directly.
                /// </summary>
                protected internal override TEDBLocalCursor CreateCursor(string CursorName, bool OpenReadOnly = false, bool OpenExclusive = false, bool IndexedAccess = false)
                {
                    TEDBLocalCursor result = default(TEDBLocalCursor);
                    // The query runs as the configured system user. The caller's user is pushed
                    // first and popped in the outer finally, so it comes back even when Execute
                    // fails.
                    SessionManager.PushCurrentUser();
                    SessionManager.SetCurrentUser(SessionManager.Config.SystemUser);
                    try
                    {
                        // The evaluator context is restored in the inner finally, before the user
                        // is popped, so the two are undone in reverse order of setup.
                        TEDBEvaluatorContext SaveContext= Evaluator.NewContext(Context);
                        try
                        {
                            TEDBLocalCursor NewResultCursor= null;
                            bool ResultConstrained= default(bool);
                            // Execute fills NewResultCursor by reference. ResultConstrained is
                            // received and not used here.
                            FQueryManager.Execute(true, CursorName, OpenReadOnly, IndexedAccess, ref NewResultCursor, ref ResultConstrained, false);
                            // A new filter layer goes on top of the query's cursor before it is
                            // handed back.
                            NewResultCursor.NewFilterLayer();
                            result = NewResultCursor;
                        }
                        finally
                        {
                            Evaluator.RestoreContext(SaveContext);
                        }
                    }
                    finally
                    {
                        SessionManager.PopCurrentUser();
                    }
                    return result;
                }
                /// <summary>
                /// Runs first in the lifecycle: the view must be compiled before the query manager
                /// is built, because that constructor reads the view's definition tokens.
                /// </summary>
                protected internal override void InternalOpen()
                {
                    SessionManager.PushCurrentUser();
                    SessionManager.SetCurrentUser(SessionManager.Config.SystemUser);
                    try
                    {
                        FView.Compile();
                        TEDBEvaluatorContext SaveContext= Evaluator.NewContext(Context);
                        try
                        {
                            {
                                // Stores the new query manager and configures it in one step. A
                                // live result is always requested, and WithCheck on the view
                                // becomes the constrained setting.
                                TEDBViewQueryManager with0 = FQueryManager = new TEDBViewQueryManager(this);
                                with0.WantLiveResult = true;
                                with0.WantConstrained = FView.WithCheck;
                            }
                        }
                        finally
                        {
                            Evaluator.RestoreContext(SaveContext);
                        }
                    }
                    finally
                    {
                        SessionManager.PopCurrentUser();
                    }
                }
                /// <summary>
                /// Needs the query manager from InternalOpen. It prepares the query, opens its
                /// result table manager and then resolves FBaseTableManager, all as the system
                /// user.
                /// </summary>
                protected internal override void InternalInitialize()
                {
                    SessionManager.PushCurrentUser();
                    SessionManager.SetCurrentUser(SessionManager.Config.SystemUser);
                    try
                    {
                        TEDBEvaluatorContext SaveContext= Evaluator.NewContext(Context);
                        try
                        {
                            {
                                TEDBViewQueryManager with1 = FQueryManager;
                                // Prepare, then open, then resolve: SetBaseTableManager reads
                                // ResultTableManager, which exists only after
                                // OpenResultTableManager.
                                with1.Prepare();
                                with1.OpenResultTableManager(true);
                                SetBaseTableManager();
                            }
                        }
                        finally
                        {
                            Evaluator.RestoreContext(SaveContext);
                        }
                    }
                    finally
                    {
                        SessionManager.PopCurrentUser();
                    }
                }
                /// <summary>
                /// Undoes InternalInitialize. Evaluator state for the view's tokens is reset only
                /// for non-temporary views.
                /// </summary>
                protected internal override void InternalReset()
                {
                    if (!FView.Temporary)
                        Evaluator.Reset(FView.Definition.Tokens);
                    // Cleared before the result table is closed, so no delegated call can reach a
                    // manager that is being closed.
                    FBaseTableManager = null;
                    if (FQueryManager != null)
                        FQueryManager.CloseResultTableManager();
                }
                protected internal override void InternalClose()
                {
                    if (FQueryManager != null)
                    {
                        var tmpvar0 = FQueryManager as Object;
                        edbcommon.FreeAndNil( ref tmpvar0);
                        FQueryManager = tmpvar0 as TEDBViewQueryManager;
                    }
                    FView.Decompile();
                }
                /// <summary>
                /// Row changes go straight to the base table; no view condition is checked here.
                /// </summary>
                protected internal override void InsertRow(TEDBRowValues NewRowValues, ref int NewRowNumber, ref int NewRowVersion, ref int NewRowUpdateCounter, bool KeepExistingValues = false)
                {
                    FBaseTableManager.InsertRow(NewRowValues, ref NewRowNumber, ref NewRowVersion, ref NewRowUpdateCounter, KeepExistingValues);
                }
                protected internal override void UpdateRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
                {
                    FBaseTableManager.UpdateRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
                }
                protected internal override void DeleteRow(TEDBRowValues ExistingRowValues, int ExistingRowNumber, int ExistingRowVersion, ref int ExistingRowUpdateCounter)
                {
                    FBaseTableManager.DeleteRow(ExistingRowValues, ExistingRowNumber, ExistingRowVersion, ref ExistingRowUpdateCounter);
                }
                public TEDBViewManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, SchemaObjectToManage)
                {
                    this.FView = SchemaObjectToManage as TEDBView;
                }
                [Browsable(false)]
                public TEDBView View
                {
                    get
                    {
                        TEDBView result = default(TEDBView);
                        result = FView;
                        return result;
                    }
                }
                /// <summary>
                /// Change detection, batch control, flushing, refresh and locking all pass through
                /// unchanged to the base table manager.
                /// </summary>
                public override bool CheckForChanges(bool ManualRefresh = false)
                {
                    bool result = false;
                    result = FBaseTableManager.CheckForChanges(ManualRefresh);
                    return result;
                }
                public override void BeginBatchUpdate()
                {
                    FBaseTableManager.BeginBatchUpdate();
                }
                public override void FlushBatchUpdate()
                {
                    FBaseTableManager.FlushBatchUpdate();
                }
                public override void EndBatchUpdate()
                {
                    FBaseTableManager.EndBatchUpdate();
                }
                public override void AbortBatchUpdate()
                {
                    FBaseTableManager.AbortBatchUpdate();
                }
                public override void Flush()
                {
                    FBaseTableManager.Flush();
                }
                public override void Refresh(int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false)
                {
                    FBaseTableManager.Refresh(RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck);
                }
                public override bool LockAndRefresh(object RowOwner, int RowNumber, int RowVersion, int RowUpdateCounter, bool SkipRowModifiedCheck = false, bool ForceRowModifiedCheck = false, bool KeepTransactionLock = true)
                {
                    bool result = false;
                    result = FBaseTableManager.LockAndRefresh(RowOwner, RowNumber, RowVersion, RowUpdateCounter, SkipRowModifiedCheck, ForceRowModifiedCheck, KeepTransactionLock);
                    return result;
                }
                public override void CheckLockVisibility(int LockedRowNumber, int RowNumber)
                {
                    FBaseTableManager.CheckLockVisibility(LockedRowNumber, RowNumber);
                }
                public override void Unlock(int RowNumber)
                {
                    FBaseTableManager.Unlock(RowNumber);
                }
                public override void UnlockAll(object LockOwner = null)
                {
                    FBaseTableManager.UnlockAll(LockOwner);
                }
                public override TEDBRowsetRow CreateNewRow()
                {
                    TEDBRowsetRow result = default(TEDBRowsetRow);
                    result = FBaseTableManager.CreateNewRow();
                    return result;
                }
                public override TEDBRowsetRow GetRow(int RowNumber, int Direction)
                {
                    TEDBRowsetRow result = default(TEDBRowsetRow);
                    result = FBaseTableManager.GetRow(RowNumber, Direction);
                    return result;
                }
                public override void PutRow(TEDBRowsetRow Row)
                {
                    FBaseTableManager.PutRow(Row);
                }
                /// <summary>
                /// Index creation and the alter/drop index calls act on the base table's indexes.
                /// </summary>
                public override bool CreateIndex(int IndexNumber, bool CreateEmpty = false)
                {
                    bool result = false;
                    result = FBaseTableManager.CreateIndex(IndexNumber, CreateEmpty);
                    return result;
                }
                public override void BeginAlterIndex(int IndexNumber)
                {
                    FBaseTableManager.BeginAlterIndex(IndexNumber);
                }
                public override bool EndAlterIndex(int IndexNumber, bool RemoveDuplicateRows = false)
                {
                    bool result = false;
                    result = FBaseTableManager.EndAlterIndex(IndexNumber, RemoveDuplicateRows);
                    return result;
                }
                public override void CancelAlterIndex(int IndexNumber)
                {
                    FBaseTableManager.CancelAlterIndex(IndexNumber);
                }
                public override bool DropIndex(int IndexNumber, bool CreateBackup = true)
                {
                    bool result = false;
                    result = FBaseTableManager.DropIndex(IndexNumber, CreateBackup);
                    return result;
                }
                /// <summary>
                /// The base class gets the first say. The base table is emptied only when
                /// base.Empty returns true, and false skips it.
                /// </summary>
                public override bool Empty(bool IgnoreConstraints = false)
                {
                    bool result = false;
                    result = base.Empty(IgnoreConstraints);
                    if (result)
                        result = FBaseTableManager.Empty(IgnoreConstraints);
                    return result;
                }
                /// <summary>
                /// Blob and published-updates streams are read and written through the base table,
                /// using its block numbers.
                /// </summary>
                public override void ReadBlobStream(int RowVersion, int BlockNumber, TEDBMemoryStream BlobStream, bool Decompress)
                {
                    FBaseTableManager.ReadBlobStream(RowVersion, BlockNumber, BlobStream, Decompress);
                }
                public override void WriteBlobStream(int RowVersion, ref int BlockNumber, TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
                {
                    FBaseTableManager.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
                }
                public override void ReadPublishedUpdatesStream(ref int BlockNumber, TEDBMemoryStream PublishedUpdatesStream, bool Decompress)
                {
                    FBaseTableManager.ReadPublishedUpdatesStream(ref BlockNumber, PublishedUpdatesStream, Decompress);
                }
                public override void WritePublishedUpdatesStream(TEDBMemoryStream PublishedUpdatesStream, int PublishedUpdatesCompression)
                {
                    FBaseTableManager.WritePublishedUpdatesStream(PublishedUpdatesStream, PublishedUpdatesCompression);
                }
    }
    /// <summary>
    /// Query manager that runs a view's definition and builds cursors over the result, bound to one
    /// TEDBViewManager.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBViewQueryManager : Evberel.TelriTia.Data.Engine.TEDBQueryManager
    {
        [System.CLSCompliant(false)]
        public new class ov : Evberel.TelriTia.Data.Engine.TEDBQueryManager.oe
        {
            public static Evberel.TelriTia.Data.Engine.TEDBViewQueryManager.ov alh;
            public virtual System.Object xg(TEDBViewManager OwnerViewManager)
            {
                System.Object result= null;
                result = new TEDBViewQueryManager(OwnerViewManager);
                return result;
            }
            public ov() : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBViewQueryManager).TypeHandle;
                this.FClassParent = Evberel.TelriTia.Data.Engine.TEDBQueryManager.oe.aks;
            }
            static ov()
            {
                alh = new Evberel.TelriTia.Data.Engine.TEDBViewQueryManager.ov();
            }
        }
                /// <summary>
                /// Owning view manager, used for result indexes and as the table manager of
                /// non-live result cursors.
                /// </summary>
                internal TEDBViewManager FViewManager;
                /// <summary>
                /// Result table indexes are defined by the view, not worked out by the query
                /// manager.
                /// </summary>
                protected internal override void CreateResultTableIndexes(TEDBBaseTable ResultTable)
                {
                    FViewManager.View.CreateResultTableIndexes( ResultTable);
                }
                /// <summary>
                /// Returns null when no result table manager is open. Otherwise there are three
                /// cases: a live result, an indexed or ranged result, or a plain cursor.
                /// </summary>
                protected internal override TEDBLocalCursor CreateResultCursor(string ResultCursorName, bool OpenReadOnly, bool IndexedAccess)
                {
                    TEDBLocalCursor result = default(TEDBLocalCursor);
                    result = null;
                    if (ResultTableManager != null)
                        if (LiveResult)
                        {
                            // Live result: the base class builds the cursor, and the view manager
                            // is registered on it.
                            result = base.CreateResultCursor( ResultCursorName, OpenReadOnly, IndexedAccess);
                            result.AddViewManager(FViewManager);
                        }
                        else if (IndexedAccess || FRangedResult)
                        {
                            // Indexed access or a ranged result: an indexed cursor is opened on
                            // the view manager under the view's name and set to the query's result
                            // index.
                            result = (new TEDBIndexedLocalCursor(FViewManager, FViewManager.View.Name, true, false));
                            try
                            {
                                {
                                    TEDBIndexedLocalCursor with0 = result as Evberel.TelriTia.Data.Engine.TEDBIndexedLocalCursor;
                                    with0.QueryManager = this;
                                    // FResultIndex must name an index of the result, which
                                    // CreateResultTableIndexes defined from the view.
                                    with0.ActiveIndex = FResultIndex;
                                    with0.MapDefaultTableColumns();
                                }
                            }
                            catch
                            {
                                // If setup fails, the new cursor is freed through FreeAndNil and
                                // the exception is rethrown, so the caller never gets a
                                // half-set-up cursor.
                                var tmpvar0 = result as Object;
                                edbcommon.FreeAndNil( ref tmpvar0);
                                result = tmpvar0 as TEDBLocalCursor;
                                throw; 
                            }
                        }
                        else
                        {
                            // Non-live, unindexed and unranged: a plain cursor on the view
                            // manager, with the same free-and-rethrow handling on failure.
                            result = (new TEDBLocalCursor(FViewManager, FViewManager.View.Name, true, false));
                            try
                            {
                                result.QueryManager = this;
                                result.MapDefaultTableColumns();
                            }
                            catch
                            {
                                var tmpvar0 = result as Object;
                                edbcommon.FreeAndNil( ref tmpvar0);
                                result = tmpvar0 as TEDBLocalCursor;
                                throw; 
                            }
                        }
                    return result;
                }
                /// <summary>
                /// The query text is the view's definition tokens, and the evaluator is the owning
                /// view manager's. The view must already be compiled when this runs, as
                /// InternalOpen ensures.
                /// </summary>
                public TEDBViewQueryManager (TEDBViewManager OwnerViewManager) : base(OwnerViewManager.Evaluator, OwnerViewManager.View.Definition.Tokens)
                {
                    FViewManager = OwnerViewManager;
                }
                [Browsable(false)]
                public TEDBViewManager ViewManager
                {
                    get
                    {
                        TEDBViewManager result = default(TEDBViewManager);
                        result = FViewManager;
                        return result;
                    }
                }
    }
}
