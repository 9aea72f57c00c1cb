/*
 * Defines the catalog objects for views and temporary views (derived tables), the query expression
 * behind a view, check-constraint expressions, and word generators with their collection. Each
 * type pairs with a nested Meta class. That class's singleton Instance records the type handle and
 * parent meta object, and its sp overloads construct instances with the owners passed. A view owns
 * one TEDBViewDefinition, and saving, loading and copying a view handle its base data, then that
 * definition, then the WithCheck and Updateable flags. When a view's query has compiled, the
 * definition checks the parsed column list against the view's stored columns and, for an
 * updateable view, numbers its computed columns past the base table's columns. The view
 * collections check new names against other schema collections under a re-entry guard, and a word
 * generator finds its module by name on demand and caches it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edbexpr;

namespace edbconfig
{

/// <summary>
/// Collection of the views in a schema; Parent is cast to TEDBSchema and used directly, so the
/// collection must be owned by a schema.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBViews : TEDBPrivilegedCatalogObjects
{

/// <summary>
/// Meta object for TEDBViews: it names the backing catalog table, lays that table out, and its sp
/// overloads construct collections with both owners, only a config, or none.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBViews : TEDBPrivilegedCatalogObjects.eb
{

/// <summary>
/// Singleton set by the static constructor below; it stays null until that constructor has run.
/// </summary>
public static TEDBViews.MetaTEDBViews Instance = null;

    public MetaTEDBViews() 
    {
        FInstanceTypeHandle = typeof(TEDBViews).TypeHandle;
        FClassParent = TEDBPrivilegedCatalogObjects.eb.wn;
    }
    /// <summary>
    /// Creates the singleton, then forces TEDBViews' own static constructor to run, so the outer
    /// type's static setup is done once this meta object exists.
    /// </summary>
    static MetaTEDBViews() 
    {
        Instance = new TEDBViews.MetaTEDBViews();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBViews).TypeHandle);
    }

    public override string GetTableName()
    {

        string Result = "";
        Result = "Views";
        return Result;
    }

    /// <summary>
    /// Lays out the Views catalog table: buffer and blob block sizes first, then the columns Name
    /// (40-character string, case-insensitive), Description, Definition, Updateable and WithCheck,
    /// then a sortable index named Name on the column at Columns[1].
    /// </summary>
    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
    {

        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        TEDBColumn LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Name";
        LColumn.DataType = TEDBDataType.dtString;
        LColumn.Length = 40;
        LColumn.IgnoreCase = true;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Description";
        LColumn.DataType = TEDBDataType.dtFixedWidth;
        LColumn.SubType = 150;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Definition";
        LColumn.DataType = TEDBDataType.dtFixedWidth;
        LColumn.SubType = 150;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Updateable";
        LColumn.DataType = TEDBDataType.dtBoolean;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "WithCheck";
        LColumn.DataType = TEDBDataType.dtBoolean;
        TableToUse.Columns.Add(LColumn);
        TEDBIndex LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        LIndex.Name = "Name";
        LIndex.IndexType = TEDBIndexType.itSortable;
        TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        LIndexColumn.SourceColumn = TableToUse.Columns[1];
        LIndex.IndexColumns.Add(LIndexColumn);
        TableToUse.Indexes.Add(LIndex);
    }

    /// <summary>
    /// The sp overloads match the TEDBViews constructors one to one and return the new collection
    /// as an object.
    /// </summary>
    public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
    {

        object Result = null;
        Result = new TEDBViews(OwnerConfig,OwnerCatalog);
        return Result;
    }

    public override object sp(TEDBConfig OwnerConfig)
    {

        object Result = null;
        Result = new TEDBViews(OwnerConfig);
        return Result;
    }

    public virtual object sp()
    {

        object Result = null;
        Result = new TEDBViews();
        return Result;
    }

};
    /// <summary>
    /// Re-entry guard for CheckForDuplicateObject; true only while a check started by this
    /// collection is in progress.
    /// </summary>
    internal bool FCheckingDuplicates;
    /// <summary>
    /// Returns the object at Index cast to TEDBView; the as cast gives null, not an exception, when
    /// that slot holds another type.
    /// </summary>
    internal TEDBView GetView(int Index)
    {

        TEDBView Result = Objects[Index] as TEDBView;
        return Result;
    }

    protected internal override string GetTypeName()
    {

        string Result = "";
        Result = "view";
        return Result;
    }

    /// <summary>
    /// Both CreateObject overloads give a view bound to this collection's Config and Catalog; this
    /// one passes a null owner user.
    /// </summary>
    protected internal override TEDBConfigObject CreateObject()
    {

        TEDBConfigObject Result = null;
        Result = new TEDBView(Config,null,Catalog);
        return Result;
    }

    protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
    {

        TEDBConfigObject Result = null;
        Result = new TEDBView(Config,OwnerUser,Catalog);
        return Result;
    }

    /// <summary>
    /// Rejects a name already used by another view in this collection or by a table of the same
    /// schema. The flag stays set for the whole check, so a nested call that comes back into this
    /// collection returns at once instead of recursing. The finally block clears the flag even when
    /// a check throws, so later checks are not skipped.
    /// </summary>
    protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
    {

        if (!FCheckingDuplicates)
        {
            FCheckingDuplicates = true;
            try
            {
                base.CheckForDuplicateObject(NewObject);
                (Parent as TEDBSchema).Tables.CheckForDuplicateObject(NewObject);
            }
            finally
            {
                FCheckingDuplicates = false;
            }
        }
    }

    /// <summary>
    /// Any change to the view list asks the owning schema to refresh its virtual tables; if Parent
    /// is not a TEDBSchema the cast gives null and the call throws.
    /// </summary>
    protected internal override void ObjectsChanged()
    {

        (Parent as TEDBSchema).RefreshVirtualTables();
    }

    /// <summary>
    /// Read-only indexer, exposed to other .NET languages under the name View; it goes through
    /// GetView, so a non-view entry reads as null.
    /// </summary>
    [IndexerName("View"), Browsable(false)]
    public TEDBView this[int Index]
    {
        get
        {
            TEDBView Result = GetView(Index);
            return Result;
        }
    }

    /// <summary>
    /// Runs the class constructor of edbconfig.Units.edbconfig before this type is first used, so
    /// that static setup comes before any TEDBViews member runs.
    /// </summary>
    static TEDBViews()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    /// <summary>
    /// The constructors pass their owners straight to the base collection; TEDBViews adds no state
    /// of its own beyond the duplicate-check flag.
    /// </summary>
    public TEDBViews(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        : base(OwnerConfig,OwnerCatalog)
    {
    }

    public TEDBViews(TEDBConfig OwnerConfig)
        : base((TEDBConfig)(OwnerConfig))
    {
    }

    public TEDBViews()
        : base()
    {
    }

}

/// <summary>
/// A single view, or a derived table when Temporary; on top of the virtual-table data it carries
/// its query definition and the Updateable and WithCheck flags.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBView : TEDBVirtualTable
{

/// <summary>
/// Meta object for TEDBView; its five sp overloads mirror the five TEDBView constructors.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBView : TEDBVirtualTable.eh
{

public static TEDBView.MetaTEDBView Instance = null;

    public MetaTEDBView() 
    {
        FInstanceTypeHandle = typeof(TEDBView).TypeHandle;
        FClassParent = TEDBVirtualTable.eh.wt;
    }
    static MetaTEDBView() 
    {
        Instance = new TEDBView.MetaTEDBView();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBView).TypeHandle);
    }

    public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
    {

        object Result = null;
        Result = new TEDBView(OwnerConfig,OwnerUser,OwnerCatalog);
        return Result;
    }

    public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
    {

        object Result = null;
        Result = new TEDBView(OwnerConfig,OwnerCatalog);
        return Result;
    }

    public override object sp(TEDBConfig OwnerConfig)
    {

        object Result = null;
        Result = new TEDBView(OwnerConfig);
        return Result;
    }

    public override object sp(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
    {

        object Result = null;
        Result = new TEDBView(OwnerConfig,OwnerUser);
        return Result;
    }

    public virtual object sp()
    {

        object Result = null;
        Result = new TEDBView();
        return Result;
    }

};
    /// <summary>
    /// Query definition owned by this view; of the constructors shown, only the three-owner one
    /// creates it, and Dispose frees it.
    /// </summary>
    internal TEDBViewDefinition FDefinition;
    internal bool FWithCheck;
    internal bool FUpdateable;
    /// <summary>
    /// Marks the view modified only when the flag really changes, so setting Updateable to its
    /// current value leaves Modified untouched.
    /// </summary>
    internal void SetUpdateable(bool Value)
    {

        if (Value != FUpdateable)
        {
            FUpdateable = Value;
            Modified = true;
        }
    }

    /// <summary>
    /// Same rule as SetUpdateable: an unchanged WithCheck value does not set Modified.
    /// </summary>
    internal void SetWithCheck(bool Value)
    {

        if (Value != FWithCheck)
        {
            FWithCheck = Value;
            Modified = true;
        }
    }

    /// <summary>
    /// Temporary views report themselves as derived tables and stored ones as views, so the same
    /// class is named two ways.
    /// </summary>
    protected internal override string GetTypeName()
    {

        string Result = "";
        if (Temporary)
        {
            Result = "derived table";
        }
        else
        {
            Result = "view";
        }
        return Result;
    }

    /// <summary>
    /// Builds the definition with this view as its parent, then gives it the owning catalog.
    /// </summary>
    public TEDBView(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
        : base(OwnerConfig,OwnerUser,OwnerCatalog)
    {

        FDefinition = new TEDBViewDefinition(this);
        FDefinition.Catalog = OwnerCatalog;
    }

    /// <summary>
    /// Frees the definition before the base disposal and sets Disposed_ afterwards, so a second
    /// Dispose call does nothing. FreeAndNil takes a ref object, and a ref argument must have
    /// exactly the parameter's type, hence the temporary variable whose value is cast back into
    /// FDefinition.
    /// </summary>
    public override void Dispose()
    {

        if (Disposed_ == false)
        {
            {
        object TempObject_ = FDefinition;
                    edbcommon.Units.edbcommon.FreeAndNil(ref TempObject_);
        FDefinition = (TempObject_ as TEDBViewDefinition);
            };
            base.Dispose();
            Disposed_ = true;
        }
    }

    /// <summary>
    /// Read-only, so callers change the query through this object rather than by replacing it.
    /// </summary>
    [Browsable(false)]
    public TEDBViewDefinition Definition
    {
        get
        {
            TEDBViewDefinition Result = FDefinition;
            return Result;
        }
    }

    [Browsable(false)]
    public bool Updateable
    {
        get
        {
            bool Result = FUpdateable;
            return Result;
        }
        set
        {
            SetUpdateable(value);
        }
    }

    [Browsable(false)]
    public bool WithCheck
    {
        get
        {
            bool Result = FWithCheck;
            return Result;
        }
        set
        {
            SetWithCheck(value);
        }
    }

    /// <summary>
    /// Copies base data first, then, for a view source, the definition and both flags. The flags go
    /// straight into the fields, bypassing the setters, so these writes do not set Modified.
    /// </summary>
    public override void Assign(TEDBConfigObject FromObject)
    {

        base.Assign((TEDBConfigObject)(FromObject));
        if (FromObject is TEDBView)
        {
            FDefinition.Assign((TEDBExpr)((FromObject as TEDBView).FDefinition));
            FWithCheck = (FromObject as TEDBView).FWithCheck;
            FUpdateable = (FromObject as TEDBView).FUpdateable;
        }
    }

    /// <summary>
    /// The base comparison decides first; when it succeeds against another view, any difference in
    /// WithCheck, Updateable or the definition makes the result false. Against a non-view the base
    /// result stands.
    /// </summary>
    public override bool Compare(TEDBConfigObject ObjectToCompare)
    {

        bool Result = false;
        Result = base.Compare((TEDBConfigObject)(ObjectToCompare));
        if (Result && ObjectToCompare is TEDBView)
        {
            if (FWithCheck != (ObjectToCompare as TEDBView).FWithCheck || FUpdateable != (ObjectToCompare as TEDBView).FUpdateable || !FDefinition.Compare((TEDBExpr)((ObjectToCompare as TEDBView).FDefinition)))
            {
                Result = false;
            }
        }
        return Result;
    }

    /// <summary>
    /// Writes base data, the definition, then WithCheck and Updateable; Load reads in exactly this
    /// order, so both methods must change together or stored views will be read wrongly.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream)
    {

        base.Save(Stream);
        FDefinition.Save(Stream);
        Stream.WriteBoolean(FWithCheck);
        Stream.WriteBoolean(FUpdateable);
    }

    /// <summary>
    /// The flags are read straight into the fields, bypassing the setters, so these reads do not
    /// set Modified.
    /// </summary>
    public override void Load(TEDBMemoryStream Stream)
    {

        base.Load(Stream);
        FDefinition.Load(Stream);
        FWithCheck = Stream.ReadBoolean();
        FUpdateable = Stream.ReadBoolean();
    }

    /// <summary>
    /// Adds no view-specific checks; validation is left entirely to the base.
    /// </summary>
    public override void Validate()
    {

        base.Validate();
    }

    /// <summary>
    /// A stored view recompiles its definition; a temporary view skips recompiling and only runs
    /// ExpressionCompiled on the tokens the definition holds.
    /// </summary>
    public override void Compile()
    {

        if (!Temporary)
        {
            FDefinition.Recompile();
        }
        else
        {
            FDefinition.ExpressionCompiled();
        }
    }

    public override void Decompile()
    {

        if (!Temporary)
        {
            FDefinition.Decompile();
        }
    }

    /// <summary>
    /// Grants SELECT, INSERT, UPDATE and DELETE one at a time; GrantRestrictedPrivileges below
    /// grants the same four, so for views the two give the same result.
    /// </summary>
    public override void GrantAllPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
    {

        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priSELECT);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priINSERT);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priUPDATE);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priDELETE);
    }

    public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
    {

        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priSELECT);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priINSERT);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priUPDATE);
        GrantPrivilege(EffectiveUser,GrantTo,TEDBPrivilege.priDELETE);
    }

    /// <summary>
    /// Makes sure the edbconfig unit's static setup has run before TEDBView is used.
    /// </summary>
    static TEDBView()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBView(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        : base(OwnerConfig,OwnerCatalog)
    {
    }

    public TEDBView(TEDBConfig OwnerConfig)
        : base((TEDBConfig)(OwnerConfig))
    {
    }

    public TEDBView(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
        : base(OwnerConfig,OwnerUser)
    {
    }

    public TEDBView()
        : base()
    {
    }

}

/// <summary>
/// Query expression of a view; it adds the checks that tie the compiled query to the view's stored
/// columns.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBViewDefinition : TEDBCatalogQuery
{

/// <summary>
/// Meta object for the definition; its Instance uses new to hide the inherited Instance, and its
/// parent meta object is MetaTEDBCatalogQuery.Instance.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBViewDefinition : TEDBCatalogQuery.MetaTEDBCatalogQuery
{

public static new TEDBViewDefinition.MetaTEDBViewDefinition Instance = null;

    public MetaTEDBViewDefinition() 
    {
        FInstanceTypeHandle = typeof(TEDBViewDefinition).TypeHandle;
        FClassParent = TEDBCatalogQuery.MetaTEDBCatalogQuery.Instance;
    }
    static MetaTEDBViewDefinition() 
    {
        Instance = new TEDBViewDefinition.MetaTEDBViewDefinition();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBViewDefinition).TypeHandle);
    }

    public override object sp(TEDBConfigObject ParentObject)
    {

        object Result = null;
        Result = new TEDBViewDefinition(ParentObject);
        return Result;
    }

    public override object sp()
    {

        object Result = null;
        Result = new TEDBViewDefinition();
        return Result;
    }

};
    protected internal override string GetTypeName()
    {

        string Result = "";
        Result = "view";
        return Result;
    }

    /// <summary>
    /// Parent must be a TEDBView, since the cast result is dereferenced without a null check.
    /// </summary>
    protected internal override bool GetOwnsTokens()
    {

        bool Result = false;
        Result = (!((Parent as TEDBView).Temporary));
        return Result;
    }

    /// <summary>
    /// Raises the validation error through the parent view, with the fixed message and zero for
    /// both numeric arguments; the concatenated pieces form one sentence.
    /// </summary>
    protected internal virtual void ViewColumnsError()
    {

        (Parent as TEDBView).ValidateError("The view columns are no longer valid and " + "the view must be recreated" + "" + "" + "", 0, 0);
    }

    /// <summary>
    /// Does its work only when the view already has stored columns. Argument 2 of the parsed query
    /// is its column list and argument 4 its table reference, the same layout that
    /// DefaultSchemaName and DefaultTableName read.
    /// </summary>
    protected internal override void ExpressionCompiled()
    {

        int I = 0;
        int P = 0;
        int C = 0;
        if ((Parent as TEDBView).Columns.Count > 0)
        {
            TEDBExprToken LArgToken = Tokens;
            TEDBExprToken LColumnsToken = LArgToken.ArgumentTokens[2];
            {
                                // P counts the visible (non-hidden) expressions in the query's
                                // column list.
                                P = 0;
                int LLast = LColumnsToken.NumArguments - 1;
                I = 0;
                if (LLast >= I)
                {
                    do
                    {
                        if (!LColumnsToken.ArgumentTokens[I].Hidden)
                        {
                            P++;
                        }
                        ++I;
                    }
                    while (I != LLast + 1);
                }
            };
            TEDBView LViewTable = Parent as TEDBView;
            {
                                // C counts the view's non-hidden stored columns, over indexes 0 to
                                // Count - 1.
                                C = 0;
                int LLast = LViewTable.Columns.Count - 1;
                I = 0;
                if (LLast >= I)
                {
                    do
                    {
                        if (!LViewTable.Columns[I].Hidden)
                        {
                            C++;
                        }
                        ++I;
                    }
                    while (I != LLast + 1);
                }
            };
            // Differing counts mean the query no longer yields the view's columns. For example, if
            // the query now selects a, b and c, none hidden, while the view stored a and b, P is 3
            // and C is 2, and the error is raised.
            if (P != C)
            {
                ViewColumnsError();
            }
            else
            {
                // With equal counts, the first P column tokens are checked in order. Each visible
                // token must match view column I + 1 in name (compared with SameString), data
                // type, subtype, length, scale and collation, or the error is raised.
                int LLast = P - 1;
                I = 0;
                if (LLast >= I)
                {
                    do
                    {
                        TEDBExprToken LColumnToken = LColumnsToken.ArgumentTokens[I];
                        if (!LColumnToken.Hidden)
                        {
                            if (!edbstring.Units.edbstring.SameString(LColumnToken.CorrelationName, LViewTable.Columns[I + 1].Name) || LColumnToken.DataType != LViewTable.Columns[I + 1].DataType || LColumnToken.SubType != LViewTable.Columns[I + 1].SubType || LColumnToken.Length != LViewTable.Columns[I + 1].Length || LColumnToken.Scale != LViewTable.Columns[I + 1].Scale || LColumnToken.Collation != LViewTable.Columns[I + 1].Collation)
                            {
                                ViewColumnsError();
                            }
                        }
                        ++I;
                    }
                    while (I != LLast + 1);
                }
            };
            // For an updateable view, computed columns get origin positions numbered after the
            // base table's own columns.
            TEDBView LView = Parent as TEDBView;
            int LViewColumn = 0;
            TEDBSchema LTableSchema = null;
            TEDBVirtualTable LTable = null;
            if (LView.Updateable)
            {
                // The base table is found from the first argument of the table reference, first
                // resolving its schema and then looking the table up by name in it.
                TEDBExprToken LTableToken = LArgToken.ArgumentTokens[4];
                LTableSchema = LView.Catalog.GetTokenSchema(LTableToken.ArgumentTokens[0], true);
                LTable = LView.Catalog.FindVirtualTable(LTableSchema,LTableToken.ArgumentTokens[0].Name,null,true,true);
                // Numbering starts at the base table's column count. For example, with a
                // five-column base table and the list a, b + 1, c, d * 2, the two expressions that
                // are not plain column references get OriginPosition 5 and 6, while a and c are
                // skipped.
                LViewColumn = LTable.Columns.Count;
                LColumnsToken = LArgToken.ArgumentTokens[2];
                {
                                        I = 0;
                    int LLast = LColumnsToken.NumArguments - 1;
                    I = 0;
                    if (LLast >= I)
                    {
                        do
                        {
                            TEDBExprToken LColumnToken = LColumnsToken.ArgumentTokens[I];
                            // Hidden tokens and tokens whose first argument is a plain column
                            // reference are left alone; every other token takes the next position.
                            if (!LColumnToken.Hidden && LColumnToken.ArgumentTokens[0].TokenType != TEDBTokenType.ttCOLUMNREF)
                            {
                                LView.Columns[I + 1].OriginPosition = LViewColumn;
                                LViewColumn++;
                            }
                            ++I;
                        }
                        while (I != LLast + 1);
                    }
                };
            }
        }
    }

    static TEDBViewDefinition()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBViewDefinition(TEDBConfigObject ParentObject)
        : base(ParentObject)
    {
    }

    public TEDBViewDefinition()
        : base()
    {
    }

};

/// <summary>
/// Catalog expression holding a query; it takes its default schema and table from the parsed
/// query's table reference and parses with the config's parser.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBCatalogQuery : TEDBCatalogExpr
{

/// <summary>
/// Meta object for TEDBCatalogQuery; its sp overloads build a query with or without a parent
/// object.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBCatalogQuery : TEDBCatalogExpr.es
{

public static TEDBCatalogQuery.MetaTEDBCatalogQuery Instance = null;

    public MetaTEDBCatalogQuery() 
    {
        FInstanceTypeHandle = typeof(TEDBCatalogQuery).TypeHandle;
        FClassParent = TEDBCatalogExpr.es.xe;
    }
    static MetaTEDBCatalogQuery() 
    {
        Instance = new TEDBCatalogQuery.MetaTEDBCatalogQuery();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogQuery).TypeHandle);
    }

    public override object sp(TEDBConfigObject ParentObject)
    {

        object Result = null;
        Result = new TEDBCatalogQuery(ParentObject);
        return Result;
    }

    public override object sp()
    {

        object Result = null;
        Result = new TEDBCatalogQuery();
        return Result;
    }

};
protected internal override string GetTypeName()
{

    string Result = "";
    Result = "query";
    return Result;
}

/// <summary>
/// Reads the SourceName of the first argument of token 4, the query's table reference; Tokens must
/// already be parsed, or this lookup throws.
/// </summary>
protected internal override string DefaultSchemaName()
{

    string Result = "";
    edbexpr.TEDBExprToken LTableToken = Tokens.ArgumentTokens[4];
    string LSchemaName = LTableToken.ArgumentTokens[0].SourceName;
    Result = LSchemaName;
    return Result;
}

/// <summary>
/// Same token as DefaultSchemaName, but takes its Name instead of its SourceName.
/// </summary>
protected internal override string DefaultTableName()
{

    string Result = "";
    edbexpr.TEDBExprToken LTableToken = Tokens.ArgumentTokens[4];
    string LTableName = LTableToken.ArgumentTokens[0].Name;
    Result = LTableName;
    return Result;
}

/// <summary>
/// Uses the parser reached through the catalog's config: Initialize binds it to this expression
/// before ParseQuery, which here accepts queries and schema- or table-qualified names.
/// </summary>
protected internal override TEDBExprToken Parse()
{

    TEDBExprToken Result = null;
    TEDBExprParser LParser = FCatalog.Config.Parser;
    LParser.Initialize(this);
    TEDBExprToken LToken = (TEDBExprToken)(LParser.ParseQuery(TEDBParseOptions.poAllowQueries | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier));
    Result = LToken;
    return Result;
}

static TEDBCatalogQuery()
{
    RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
}

public TEDBCatalogQuery(TEDBConfigObject ParentObject)
    : base(ParentObject)
{
}

public TEDBCatalogQuery()
    : base()
{
}

}

/// <summary>
/// Collection of a schema's derived tables; it holds TEDBView objects just as TEDBViews does, and
/// its catalog table is named TemporaryViews.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBTemporaryViews : TEDBPrivilegedCatalogObjects
{

[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBTemporaryViews : TEDBPrivilegedCatalogObjects.eb
{

public static TEDBTemporaryViews.MetaTEDBTemporaryViews Instance = null;

    public MetaTEDBTemporaryViews() 
    {
        FInstanceTypeHandle = typeof(TEDBTemporaryViews).TypeHandle;
        FClassParent = TEDBPrivilegedCatalogObjects.eb.wn;
    }
    static MetaTEDBTemporaryViews() 
    {
        Instance = new TEDBTemporaryViews.MetaTEDBTemporaryViews();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBTemporaryViews).TypeHandle);
    }

    public override string GetTableName()
    {

        string Result = "";
        Result = "TemporaryViews";
        return Result;
    }

    /// <summary>
    /// Same layout as the Views table: the five view columns and a sortable index named Name.
    /// </summary>
    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
    {

        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        TEDBColumn LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Name";
        LColumn.DataType = TEDBDataType.dtString;
        LColumn.Length = 40;
        LColumn.IgnoreCase = true;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Description";
        LColumn.DataType = TEDBDataType.dtFixedWidth;
        LColumn.SubType = 150;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Definition";
        LColumn.DataType = TEDBDataType.dtFixedWidth;
        LColumn.SubType = 150;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Updateable";
        LColumn.DataType = TEDBDataType.dtBoolean;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "WithCheck";
        LColumn.DataType = TEDBDataType.dtBoolean;
        TableToUse.Columns.Add(LColumn);
        TEDBIndex LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        LIndex.Name = "Name";
        LIndex.IndexType = TEDBIndexType.itSortable;
        TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        LIndexColumn.SourceColumn = TableToUse.Columns[1];
        LIndex.IndexColumns.Add(LIndexColumn);
        TableToUse.Indexes.Add(LIndex);
    }

    public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
    {

        object Result = null;
        Result = new TEDBTemporaryViews(OwnerConfig,OwnerCatalog);
        return Result;
    }

    public override object sp(TEDBConfig OwnerConfig)
    {

        object Result = null;
        Result = new TEDBTemporaryViews(OwnerConfig);
        return Result;
    }

    public virtual object sp()
    {

        object Result = null;
        Result = new TEDBTemporaryViews();
        return Result;
    }

};
    /// <summary>
    /// Re-entry guard for this collection's CheckForDuplicateObject, kept apart from the flag in
    /// TEDBViews.
    /// </summary>
    internal bool FCheckingDuplicates;
    internal TEDBView GetView(int Index)
    {

        TEDBView Result = Objects[Index] as TEDBView;
        return Result;
    }

    protected internal override string GetTypeName()
    {

        string Result = "";
        Result = "derived table";
        return Result;
    }

    /// <summary>
    /// Empty override, so every request to change this collection's modified state is ignored.
    /// </summary>
    protected internal override void SetModified(bool Value)
    {
    }

    protected internal override TEDBConfigObject CreateObject()
    {

        TEDBConfigObject Result = null;
        Result = new TEDBView(Config,null,Catalog);
        return Result;
    }

    protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
    {

        TEDBConfigObject Result = null;
        Result = new TEDBView(Config,OwnerUser,Catalog);
        return Result;
    }

    /// <summary>
    /// A derived-table name must be unique among the derived tables themselves and the schema's
    /// tables, temporary tables and views. The check through Views goes on into Tables by itself; a
    /// call that comes back into this collection while the flag is set returns at once, and finally
    /// clears the flag even if a check throws.
    /// </summary>
    protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
    {

        if (!FCheckingDuplicates)
        {
            FCheckingDuplicates = true;
            try
            {
                base.CheckForDuplicateObject(NewObject);
                TEDBSchema LSchema = Parent as TEDBSchema;
                LSchema.Tables.CheckForDuplicateObject(NewObject);
                LSchema.TemporaryTables.CheckForDuplicateObject(NewObject);
                LSchema.Views.CheckForDuplicateObject(NewObject);
            }
            finally
            {
                FCheckingDuplicates = false;
            }
        }
    }

    [IndexerName("View"), Browsable(false)]
    public TEDBView this[int Index]
    {
        get
        {
            TEDBView Result = GetView(Index);
            return Result;
        }
    }

    static TEDBTemporaryViews()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBTemporaryViews(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
        : base(OwnerConfig,OwnerCatalog)
    {
    }

    public TEDBTemporaryViews(TEDBConfig OwnerConfig)
        : base((TEDBConfig)(OwnerConfig))
    {
    }

    public TEDBTemporaryViews()
        : base()
    {
    }

}

/// <summary>
/// Check constraint expression whose defaults come from the objects above it: the table three
/// Parent steps up and the schema five steps up.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBCheckExpr : TEDBCatalogExpr
{

/// <summary>
/// Meta object for TEDBCheckExpr; its sp overloads build an expression with or without a parent
/// object.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBCheckExpr : TEDBCatalogExpr.es
{

public static TEDBCheckExpr.MetaTEDBCheckExpr Instance = null;

    public MetaTEDBCheckExpr() 
    {
        FInstanceTypeHandle = typeof(TEDBCheckExpr).TypeHandle;
        FClassParent = TEDBCatalogExpr.es.xe;
    }
    static MetaTEDBCheckExpr() 
    {
        Instance = new TEDBCheckExpr.MetaTEDBCheckExpr();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBCheckExpr).TypeHandle);
    }

    public override object sp(TEDBConfigObject ParentObject)
    {

        object Result = null;
        Result = new TEDBCheckExpr(ParentObject);
        return Result;
    }

    public override object sp()
    {

        object Result = null;
        Result = new TEDBCheckExpr();
        return Result;
    }

};
    protected internal override string GetTypeName()
    {

        string Result;
        Result = "check constraint expression";
        return Result;
    }

    protected internal override string DefaultSchemaName()
    {

        string Result = "";
        // The owner chain must be at least five levels deep; if any Parent along it is null, the
        // Name access throws.
        string LSchemaName = Parent.Parent.Parent.Parent.Parent.Name;
        Result = LSchemaName;
        return Result;
    }

    protected internal override string DefaultTableName()
    {

        string Result = "";
        string LTableName = Parent.Parent.Parent.Name;
        Result = LTableName;
        return Result;
    }

    protected internal override TEDBBaseTable DefaultTable()
    {

        TEDBBaseTable Result = null;
        // The as cast returns null when the object three levels up is not a TEDBBaseTable, so
        // callers get null rather than an exception in that case.
        TEDBBaseTable LTable = Parent.Parent.Parent as TEDBBaseTable;
        Result = LTable;
        return Result;
    }

    static TEDBCheckExpr()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBCheckExpr(TEDBConfigObject ParentObject)
        : base(ParentObject)
    {
    }

    public TEDBCheckExpr()
        : base()
    {
    }

}

/// <summary>
/// Config object that refers to a module by name; only the module name is saved, loaded and copied,
/// while the module object is looked up on demand.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBWordGenerator : TEDBConfigObject
{

/// <summary>
/// Meta object for TEDBWordGenerator; its sp overloads build one with or without an owning config.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBWordGenerator : TEDBConfigObject.dw
{

public static TEDBWordGenerator.MetaTEDBWordGenerator Instance = null;

    public MetaTEDBWordGenerator() 
    {
        FInstanceTypeHandle = typeof(TEDBWordGenerator).TypeHandle;
        FClassParent = TEDBConfigObject.dw.wi;
    }
    static MetaTEDBWordGenerator() 
    {
        Instance = new TEDBWordGenerator.MetaTEDBWordGenerator();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBWordGenerator).TypeHandle);
    }

    public override object sp(TEDBConfig OwnerConfig)
    {

        object Result = null;
        Result = new TEDBWordGenerator(OwnerConfig);
        return Result;
    }

    public virtual object sp()
    {

        object Result = null;
        Result = new TEDBWordGenerator();
        return Result;
    }

};
    /// <summary>
    /// Persisted module name, and the key used to find FModule.
    /// </summary>
    internal string FModuleName;
    /// <summary>
    /// Cached module resolved from FModuleName; null until first looked up and again after
    /// ResetReferences.
    /// </summary>
    internal TEDBModule FModule;
    /// <summary>
    /// Looks the module up by name in the config's Modules only when nothing is cached, then
    /// returns the cached object. If the lookup yields nothing or not a TEDBModule, the as cast
    /// leaves null and the next call tries again.
    /// </summary>
    internal TEDBModule GetModule()
    {

        if (FModule == null)
        {
            FModule = Config.Modules.FindByName(FModuleName,true) as TEDBModule;
        }
        TEDBModule Result = FModule;
        return Result;
    }

    /// <summary>
    /// Value must not be null, since its Name is read. The module object is always cached, but
    /// Modified is set only when the name differs under SameString, so assigning the same module
    /// again leaves the entry unmodified.
    /// </summary>
    internal void SetModule(TEDBModule Value)
    {

        FModule = Value;
        if (!edbstring.Units.edbstring.SameString(FModule.Name, FModuleName))
        {
            FModuleName = FModule.Name;
            Modified = true;
        }
    }

    protected internal override string GetTypeName()
    {

        string Result = "";
        Result = "word generator";
        return Result;
    }

    /// <summary>
    /// Drops the cached module so the next Module read resolves FModuleName again.
    /// </summary>
    protected internal override void ResetReferences()
    {

        FModule = null;
    }

    [Browsable(false)]
    public TEDBModule Module
    {
        get
        {
            TEDBModule Result = GetModule();
            return Result;
        }
        set
        {
            SetModule(value);
        }
    }

    /// <summary>
    /// Read-only; the name changes only through the Module setter, Assign or Load.
    /// </summary>
    [Browsable(false)]
    public string ModuleName
    {
        get
        {
            string Result = FModuleName;
            return Result;
        }
    }

    /// <summary>
    /// Copies only the module name, not the cached module object.
    /// </summary>
    public override void Assign(TEDBConfigObject FromObject)
    {

        base.Assign((TEDBConfigObject)(FromObject));
        if (FromObject is TEDBWordGenerator)
        {
            FModuleName = (FromObject as TEDBWordGenerator).FModuleName;
        }
    }

    public override bool Compare(TEDBConfigObject ObjectToCompare)
    {

        // Starts false, so an object that is not a word generator compares unequal without calling
        // the base comparison.
        bool Result = false;
        // Like the view, this calls the base comparison, so two word generators are equal only
        // when the base data and their module names match.
        if (ObjectToCompare is TEDBWordGenerator)
        {
            Result = base.Compare((TEDBConfigObject)(ObjectToCompare));
            if (!edbstring.Units.edbstring.SameString(FModuleName, (ObjectToCompare as TEDBWordGenerator).FModuleName))
            {
                Result = false;
            }
        }
        return Result;
    }

    /// <summary>
    /// Writes the base data and then the module name, the order Load reads them back in; the cached
    /// module is not written.
    /// </summary>
    public override void Save(TEDBMemoryStream Stream)
    {

        base.Save(Stream);
        Stream.WriteString(FModuleName,0,false);
    }

    public override void Load(TEDBMemoryStream Stream)
    {

        base.Load(Stream);
        Stream.ReadString(ref FModuleName,false);
    }

    static TEDBWordGenerator()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBWordGenerator(TEDBConfig OwnerConfig)
        : base(OwnerConfig)
    {
    }

    public TEDBWordGenerator()
        : base()
    {
    }

};

/// <summary>
/// Config-level collection of word generators backed by the WordGenerators table.
/// </summary>
[TUnitName("edbconfig")]
public class TEDBWordGenerators : TEDBConfigObjects
{

/// <summary>
/// Meta object for TEDBWordGenerators; it names and lays out the backing table and builds
/// collections with or without a config.
/// </summary>
[ComVisible(false), CLSCompliant(false)]
public class MetaTEDBWordGenerators : TEDBConfigObjects.dv
{

public static TEDBWordGenerators.MetaTEDBWordGenerators Instance = null;

    public MetaTEDBWordGenerators() 
    {
        FInstanceTypeHandle = typeof(TEDBWordGenerators).TypeHandle;
        FClassParent = TEDBConfigObjects.dv.wh;
    }
    static MetaTEDBWordGenerators() 
    {
        Instance = new TEDBWordGenerators.MetaTEDBWordGenerators();
        RuntimeHelpers.RunClassConstructor(typeof(TEDBWordGenerators).TypeHandle);
    }

    public override string GetTableName()
    {

        string Result = "";
        Result = "WordGenerators";
        return Result;
    }

    /// <summary>
    /// Layout: Name (40 characters) and ModuleName (255 characters), both case-insensitive strings,
    /// with Description between them, plus a sortable index named Name.
    /// </summary>
    public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
    {

        TableToUse.BlobBlockSize = 128;
        TableToUse.MaxRowBufferSize = 4096;
        TableToUse.MaxIndexBufferSize = 8192;
        TableToUse.MaxBlobBufferSize = 4096;
        TEDBColumn LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Name";
        LColumn.DataType = TEDBDataType.dtString;
        LColumn.Length = 40;
        LColumn.IgnoreCase = true;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "Description";
        LColumn.DataType = TEDBDataType.dtFixedWidth;
        LColumn.SubType = 150;
        TableToUse.Columns.Add(LColumn);
        LColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
        LColumn.Name = "ModuleName";
        LColumn.DataType = TEDBDataType.dtString;
        LColumn.Length = 255;
        LColumn.IgnoreCase = true;
        TableToUse.Columns.Add(LColumn);
        TEDBIndex LIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
        LIndex.Name = "Name";
        LIndex.IndexType = TEDBIndexType.itSortable;
        TEDBIndexColumn LIndexColumn = LIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
        LIndexColumn.SourceColumn = TableToUse.Columns[1];
        LIndex.IndexColumns.Add(LIndexColumn);
        TableToUse.Indexes.Add(LIndex);
    }

    public override object sp(TEDBConfig OwnerConfig)
    {

        object Result = null;
        Result = new TEDBWordGenerators(OwnerConfig);
        return Result;
    }

    public virtual object sp()
    {

        object Result = null;
        Result = new TEDBWordGenerators();
        return Result;
    }

};
    internal TEDBWordGenerator GetWordGenerator(int Index)
    {

        TEDBWordGenerator Result = Objects[Index] as TEDBWordGenerator;
        return Result;
    }

    protected internal override string GetTypeName()
    {

        string Result = "";
        Result = "word generator";
        return Result;
    }

    /// <summary>
    /// Creates word generators with only the config as owner, unlike the view collections, which
    /// also pass a catalog and an owner user.
    /// </summary>
    protected internal override TEDBConfigObject CreateObject()
    {

        TEDBConfigObject Result = null;
        Result = new TEDBWordGenerator(Config);
        return Result;
    }

    /// <summary>
    /// Read-only indexer, exposed under the name WordGenerator; a non-generator entry reads as null
    /// through the as cast in GetWordGenerator.
    /// </summary>
    [IndexerName("WordGenerator"), Browsable(false)]
    public TEDBWordGenerator this[int Index]
    {
        get
        {
            TEDBWordGenerator Result = GetWordGenerator(Index);
            return Result;
        }
    }

    static TEDBWordGenerators()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
    }

    public TEDBWordGenerators(TEDBConfig OwnerConfig)
        : base((TEDBConfig)(OwnerConfig))
    {
    }

    public TEDBWordGenerators()
        : base()
    {
    }

}
}
