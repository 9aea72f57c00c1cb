/*
 * Models SQL views and derived tables in the catalog configuration. TEDBView holds a query
 * definition, check and updateable flags, and lists of the tables and functions the query
 * references, and it produces CREATE, ALTER and DROP statements for itself. Compiling a view runs
 * its TEDBViewDefinition, whose parser callbacks send each table and function token back to the
 * view's reference lists. Its ExpressionCompiled step rebuilds the view's columns and indexes when
 * the query's result shape or updateability changes. Temporary views, whose type name is "derived
 * table", skip definition compilation and collect no references. TEDBTemporaryViews stores
 * temporary views and checks each new name against the schema's tables, temporary tables and
 * views.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
    /// <summary>
    /// A catalog view whose shape comes from a compiled query. Its reference lists are rebuilt on
    /// each compile and are then used to propagate dependency, ID and rename changes from the
    /// tables and functions it uses.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBView : TEDBVirtualTable
    {
        /// <summary>
        /// The query text and compiled tokens of the view. The three-argument constructor creates
        /// it and binds it to the owning catalog, and Compile, Save, Load and the rename path all
        /// work through it.
        /// </summary>
        internal TEDBViewDefinition FDefinition;

        /// <summary>
        /// Changed through SetWithCheck, which marks the view modified only on a real change.
        /// Assign and Load write the field directly and do not mark the view modified.
        /// </summary>
        internal bool FWithCheck;

        /// <summary>
        /// Set during compilation by ExpressionCompiled, according to whether the catalog reports a
        /// live result. CheckIndexable reads it to refuse indexes on updateable views.
        /// </summary>
        internal bool FUpdateable;

        /// <summary>
        /// Filled by TableFound with one entry per table token while the definition compiles, then
        /// sorted and deduplicated in SetupExpressionReferences.
        /// </summary>
        internal TEDBReferencedVirtualTables FReferencedTables;

        /// <summary>
        /// Filled by FunctionFound with one entry per UDF token, then sorted and deduplicated in
        /// the same way as the table list.
        /// </summary>
        internal TEDBSelectedFunctions FReferencedFunctions;

        /// <summary>
        /// Holds the last statement built by BuildAlterSQL and is returned unchanged by
        /// GetAlterSQL. Operation 1 leaves it empty when the views compare equal and no indexes
        /// need re-creating.
        /// </summary>
        internal string FAlterSQL;

        /// <summary>
        /// Keeps one shared instance in aeb and records TEDBView's type handle with eu.abk as its
        /// parent. Each xg overload builds a TEDBView through the constructor with the same
        /// parameters.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class hk : eu
        {
            public static hk aeb;

            public hk()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBView).TypeHandle;
                FClassParent = eu.abk;
            }

            /// <summary>
            /// Creates the shared instance first, then forces TEDBView's static constructor to run,
            /// so the view type is initialized before the instance is used.
            /// </summary>
            static hk()
            {
                aeb = new hk();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                    typeof(Evberel.TelriTia.Data.Engine.TEDBView).TypeHandle
                );
            }


            public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBView(OwnerConfig, OwnerUser, OwnerCatalog);
                return result;
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBView(OwnerConfig, OwnerCatalog);
                return result;
            }

            public override object xg(TEDBConfig OwnerConfig)
            {
                object result = new TEDBView(OwnerConfig);
                return result;
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBUser OwnerUser)
            {
                object result = new TEDBView(OwnerConfig, OwnerUser);
                return result;
            }

            public virtual object xg()
            {
                object result = new TEDBView();
                return result;
            }
        }


        /// <summary>
        /// Assigns and sets Modified only when the value differs, so setting the same value twice
        /// leaves the modified state as it was.
        /// </summary>
        internal void SetUpdateable(bool Value)
        {
            if (Value != FUpdateable)
            {
                FUpdateable = Value;
                Modified = true;
            }
        }

        internal void SetWithCheck(bool Value)
        {
            if (Value != FWithCheck)
            {
                FWithCheck = Value;
                Modified = true;
            }
        }

        /// <summary>
        /// Temporary views report "derived table" and stored ones report "view". That text feeds
        /// messages such as the duplicate-object error.
        /// </summary>
        protected internal override string GetTypeName()
        {
            string result;
            if (Temporary)
            {
                result = "derived table";
            }
            else
            {
                result = "view";
            }

            return result;
        }

        /// <summary>
        /// Sorts each reference list by ID and then drops repeated entries. This is needed because
        /// TableFound and FunctionFound add an entry for every occurrence, so a query naming one
        /// table three times would otherwise list it three times.
        /// </summary>
        protected internal void SetupExpressionReferences()
        {
            TEDBReferencedVirtualTables tables = FReferencedTables;
            tables.SortByID();
            tables.RemoveDuplicates();
            TEDBSelectedFunctions functions = FReferencedFunctions;
            functions.SortByID();
            functions.RemoveDuplicates();
        }

        /// <summary>
        /// Empties both reference lists when the definition's compiled form is discarded, so stale
        /// references do not survive into the next compile.
        /// </summary>
        protected internal void ClearExpressionReferences()
        {
            FReferencedTables.Clear();
            FReferencedFunctions.Clear();
        }

        /// <summary>
        /// Compiles first so that both reference lists reflect the current query text before they
        /// are used. It then forwards only to the list that matches the target's kind: virtual
        /// tables go to the table list and functions to the function list.
        /// </summary>
        protected internal override void AddDependenciesToObject(TEDBConfigObject TargetObject)
        {
            base.AddDependenciesToObject(TargetObject);
            Compile();
            if (TargetObject is TEDBVirtualTable)
            {
                FReferencedTables.AddDependenciesToObject(TargetObject);
            }

            if (TargetObject is TEDBFunction)
            {
                FReferencedFunctions.AddDependenciesToObject(TargetObject);
            }
        }

        /// <summary>
        /// Recompiles for the same reason as AddDependenciesToObject, then lets the matching
        /// reference list record NewID for the target.
        /// </summary>
        protected internal override void ResetDependenciesToObject(TEDBConfigObject TargetObject, int NewID)
        {
            base.ResetDependenciesToObject(TargetObject, NewID);
            Compile();
            if (TargetObject is TEDBVirtualTable)
            {
                FReferencedTables.ResetDependenciesToObject(TargetObject, NewID);
            }

            if (TargetObject is TEDBFunction)
            {
                FReferencedFunctions.ResetDependenciesToObject(TargetObject, NewID);
            }
        }

        /// <summary>
        /// Recompiles, then rewrites the query text only when the target really appears in the
        /// matching reference list. Table targets rename ttTABLEREF symbols and function targets
        /// rename ttFUNCREF symbols, and either rewrite marks the view modified.
        /// </summary>
        protected internal override void RenameDependenciesToObject(TEDBConfigObject TargetObject,
            [In] string NewName)
        {
            base.RenameDependenciesToObject(TargetObject, NewName);
            Compile();
            if (TargetObject is TEDBVirtualTable && FReferencedTables.FindByID(TargetObject.ID, false) != null)
            {
                FDefinition.RenameSymbols(TEDBTokenType.ttTABLEREF, TargetObject.Name, NewName);
                Modified = true;
            }

            if (TargetObject is TEDBFunction && FReferencedFunctions.FindByID(TargetObject.ID, false) != null)
            {
                FDefinition.RenameSymbols(TEDBTokenType.ttFUNCREF, TargetObject.Name, NewName);
                Modified = true;
            }
        }

        /// <summary>
        /// Builds the body shared by CREATE and ALTER. For a view named Orders it starts with VIEW
        /// "Orders" AS, a CRLF and the trimmed expression. With IncludeExtensions, each optional
        /// clause goes on its own line.
        /// </summary>
        protected internal string GetSQL([DefaultParameterValue(false)] bool IncludeExtensions)
        {
            string result = "VIEW " + edbstring.QuotedString(Name, '"') + " AS" + "\r\n" +
                            TrimCatalogExpression(FDefinition.Expression);
            if (IncludeExtensions)
            {
                if (FWithCheck)
                {
                    result = result + "\r\n" + "WITH CHECK OPTION";
                }

                // DESCRIPTION and ATTRIBUTES are emitted only when the asp comparison with "" is
                // nonzero, while VERSION is always emitted once extensions are requested.
                if (Borland.Delphi.Units.System.asp(Description, "") != 0)
                {
                    result = result + "\r\n" + "DESCRIPTION " +
                             edbstring.QuotedString(TrimCatalogExpression(Description), '\'');
                }

                result = result + "\r\n" + "VERSION " + edbstring.DecimalToSQLStr(UserVersion, 2);
                if (Borland.Delphi.Units.System.asp(Attributes, "") != 0)
                {
                    result = result + "\r\n" + "ATTRIBUTES " +
                             edbstring.QuotedString(TrimCatalogExpression(Attributes), '\'');
                }
            }

            return result;
        }

        /// <summary>
        /// Returns only the clauses whose values differ between this view and TargetView, each
        /// beginning with a CRLF. The values come from TargetView, so the result moves this view
        /// toward the target. It starts from null and returns null when nothing differs.
        /// </summary>
        protected internal string GetExtensionsAlterSQL(TEDBView TargetView)
        {
            string sql = default(string);

            // The check option is the one clause that can be switched off, so a change from on to
            // off emits WITHOUT CHECK OPTION instead of omitting the clause.
            if (TargetView.WithCheck != WithCheck)
            {
                if (TargetView.WithCheck)
                {
                    sql = sql + "\r\n" + "WITH CHECK OPTION";
                }
                else
                {
                    sql = sql + "\r\n" + "WITHOUT CHECK OPTION";
                }
            }

            if (Borland.Delphi.Units.System.asp(TargetView.Description, Description) != 0)
            {
                sql = sql + "\r\n" + "DESCRIPTION " +
                    edbstring.QuotedString(TrimCatalogExpression(TargetView.Description), '\'');
            }

            if (TargetView.UserVersion != UserVersion)
            {
                sql = sql + "\r\n" + "VERSION " + edbstring.DecimalToSQLStr(TargetView.UserVersion, 2);
            }

            if (Borland.Delphi.Units.System.asp(TargetView.Attributes, Attributes) != 0)
            {
                sql = sql + "\r\n" + "ATTRIBUTES " +
                    edbstring.QuotedString(TrimCatalogExpression(TargetView.Attributes), '\'');
            }

            return sql;
        }

        /// <summary>
        /// Fills FAlterSQL for an operation code: 0 stores the CREATE statement, 1 the changes
        /// needed to turn this view into TargetObject, and 2 the DROP statement. Any other code
        /// leaves FAlterSQL as it was. Case 1 casts TargetObject to TEDBView without a type check.
        /// </summary>
        protected internal override void BuildAlterSQL(int OperationType,
            [DefaultParameterValue(null)] TEDBConfigObject TargetObject,
            [In] [DefaultParameterValue('!')] char StatementTerminator)
        {
            switch (OperationType)
            {
                case 0:
                    FAlterSQL = GetCreateSQL(true, false, false);
                    break;
                case 1:
                    // IDs are left out of the comparison, so two views that differ only in ID
                    // produce no ALTER statement.
                    if (!Compare(TargetObject, false))
                    {
                        FAlterSQL = "ALTER " + ((TEDBView) TargetObject).GetSQL(false) +
                                    GetExtensionsAlterSQL((TEDBView) TargetObject);
                    }
                    else
                    {
                        FAlterSQL = "";
                    }

                    // A changed query expression can make ExpressionCompiled clear the view's
                    // indexes, so the target's visible indexes are appended as CREATE statements
                    // after any ALTER text.
                    if (Borland.Delphi.Units.System.asp(((TEDBView) TargetObject).Definition.Expression, FDefinition.Expression) != 0)
                    {
                        int firstIndex = 0;
                        int lastIndex = ((TEDBView) TargetObject).Indexes.Count - 1;
                        int i = firstIndex;
                        // Loop bounds follow an inclusive-range pattern. With 3 indexes, lastIndex
                        // becomes 2, is raised to 3, and i runs over 0, 1 and 2. With no indexes,
                        // lastIndex is -1 and the loop is skipped.
                        if (lastIndex >= i)
                        {
                            lastIndex++;
                            do
                            {
                                if (!((TEDBView) TargetObject).Indexes[i].Hidden)
                                {
                                    // A separator made of the statement terminator and a blank
                                    // line is placed only between statements, so the first CREATE
                                    // INDEX is not preceded by a terminator when there is no ALTER
                                    // text.
                                    if (Borland.Delphi.Units.System.asp(FAlterSQL, "") != 0)
                                    {
                                        FAlterSQL = FAlterSQL + Borland.Delphi.Units.System.atn(StatementTerminator) + "\r\n" + "\r\n";
                                    }

                                    FAlterSQL = FAlterSQL +
                                                ((TEDBView) TargetObject).Indexes[i].GetCreateSQL(true, false, false);
                                }

                                i++;
                            } while (i != lastIndex);
                        }
                    }

                    break;
                case 2:
                    FAlterSQL = GetDropSQL(true, false);
                    break;
            }
        }

        /// <summary>
        /// Adds the sizes of the definition and both reference lists to the base size, so all three
        /// objects must exist when this is called.
        /// </summary>
        protected internal override int GetMemorySize()
        {
            int result = base.GetMemorySize();
            result += FDefinition.MemorySize;
            result += FReferencedTables.MemorySize;
            result += FReferencedFunctions.MemorySize;
            return result;
        }

        /// <summary>
        /// Always throws error 902. For a view named Orders the message reads: An error occurred
        /// with the view Orders (You cannot create an index on an updateable view).
        /// </summary>
        protected internal virtual void IndexableError()
        {
            int errorCode = 902;
            string formatString = "An error occurred with the view %s (%s)";
            string[] array = new string[2];
            array[0] = Name;
            array[1] = "You cannot create an index on an updateable view";
            throw new EEDBException(errorCode, edbstring.FormatString(formatString, array));
        }

        /// <summary>
        /// Creates the definition tied to the owning catalog and the two reference lists with this
        /// view as their parent. The other constructors only pass their arguments to the base
        /// class.
        /// </summary>
        public TEDBView(TEDBConfig OwnerConfig, TEDBUser OwnerUser, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerUser,
            OwnerCatalog)
        {
            FDefinition = new TEDBViewDefinition(this);
            FDefinition.Catalog = OwnerCatalog;
            FReferencedTables = new TEDBReferencedVirtualTables(OwnerConfig);
            FReferencedTables.Parent = this;
            FReferencedFunctions = new TEDBSelectedFunctions(OwnerConfig);
            FReferencedFunctions.Parent = this;
        }

        /// <summary>
        /// Frees the reference lists and then the definition before the base cleanup. Each field is
        /// copied to a local because FreeAndNil takes an object reference, and the cast back stores
        /// the freed result. Disposed_ makes a second call do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (!Disposed_)
            {
                object tables = FReferencedTables;
                edbcommon.FreeAndNil(ref tables);
                FReferencedTables = tables as TEDBReferencedVirtualTables;
                object functions = FReferencedFunctions;
                edbcommon.FreeAndNil(ref functions);
                FReferencedFunctions = functions as TEDBSelectedFunctions;
                object definition = FDefinition;
                edbcommon.FreeAndNil(ref definition);
                FDefinition = definition as TEDBViewDefinition;
                base.Dispose();
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBViewDefinition Definition
        {
            get
            {
                TEDBViewDefinition result = FDefinition;
                return result;
            }
        }

        [Browsable(false)]
        public bool Updateable
        {
            get
            {
                bool result = FUpdateable;
                return result;
            }
            set { SetUpdateable(value); }
        }

        [Browsable(false)]
        public bool WithCheck
        {
            get
            {
                bool result = FWithCheck;
                return result;
            }
            set { SetWithCheck(value); }
        }

        [Browsable(false)]
        public TEDBReferencedVirtualTables ReferencedTables
        {
            get
            {
                TEDBReferencedVirtualTables result = FReferencedTables;
                return result;
            }
        }

        [Browsable(false)]
        public TEDBSelectedFunctions ReferencedFunctions
        {
            get
            {
                TEDBSelectedFunctions result = FReferencedFunctions;
                return result;
            }
        }

        /// <summary>
        /// Copies the definition and both flags only when the source is a TEDBView. The reference
        /// lists are not copied here and are rebuilt by the next compile.
        /// </summary>
        public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
        {
            base.Assign(FromObject, CopyReferences);
            if (FromObject is TEDBView)
            {
                FDefinition.Assign(((TEDBView) FromObject).FDefinition, CopyReferences);
                FWithCheck = ((TEDBView) FromObject).FWithCheck;
                FUpdateable = ((TEDBView) FromObject).FUpdateable;
            }
        }

        /// <summary>
        /// Views are equal only when the base comparison passes and the check flag, the updateable
        /// flag and the definition all match. A non-view argument is judged by the base comparison
        /// alone.
        /// </summary>
        public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
        {
            bool result = base.Compare(ObjectToCompare, CompareID);
            if (result && ObjectToCompare is TEDBView)
            {
                if (FWithCheck != ((TEDBView) ObjectToCompare).FWithCheck ||
                    FUpdateable != ((TEDBView) ObjectToCompare).FUpdateable ||
                    !FDefinition.Compare(((TEDBView) ObjectToCompare).FDefinition))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the base data, the definition, then WithCheck and Updateable. Load must read in
        /// exactly this order. CRCOnly is passed only to the base save.
        /// </summary>
        public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
        {
            base.Save(Stream, CRCOnly);
            ((TEDBCompiledExpr) FDefinition).Save(Stream);
            Stream.WriteBoolean(FWithCheck);
            Stream.WriteBoolean(FUpdateable);
        }

        /// <summary>
        /// Mirrors Save field for field. Any change to the order or set of fields in Save must be
        /// made here as well, or later fields will read the wrong bytes.
        /// </summary>
        public override void Load(TEDBMemoryStream Stream)
        {
            base.Load(Stream);
            ((TEDBCompiledExpr) FDefinition).Load(Stream);
            FWithCheck = Stream.ReadBoolean();
            FUpdateable = Stream.ReadBoolean();
        }

        public override void Validate()
        {
            base.Validate();
        }

        /// <summary>
        /// Stored views compile their definition and then call Unlock on it. Temporary views skip
        /// that step and call ExpressionCompiled directly, so their column shape is still checked
        /// but no references are collected.
        /// </summary>
        public override void Compile()
        {
            if (!Temporary)
            {
                TEDBViewDefinition definition = FDefinition;
                definition.Compile();
                ((TEDBCatalogExpr) definition).Unlock();
            }
            else
            {
                FDefinition.ExpressionCompiled();
            }
        }

        /// <summary>
        /// Skipped for temporary views, in the same way as Compile.
        /// </summary>
        public override void Decompile()
        {
            if (!Temporary)
            {
                FDefinition.Decompile();
            }
        }

        /// <summary>
        /// Called for each table token during compilation. Derived-table tokens and temporary views
        /// are ignored. Otherwise the token's schema is resolved through the catalog that owns the
        /// token, and the virtual table is looked up by name and added.
        /// </summary>
        public void TableFound(TEDBExprToken Token)
        {
            if (!Temporary && Token.TokenOperator != TEDBTokenOperator.toDERIVED)
            {
                TEDBSchema SchemaForToken = FDefinition.GetCatalogForToken(Token).GetTokenSchema(Token, true);
                FReferencedTables.Add(SchemaForToken.VirtualTables.FindByName(Token.Name, null, true));
            }
        }

        /// <summary>
        /// Adds only user-defined function tokens. Token.Position is used as the index into the
        /// default schema's function list.
        /// </summary>
        public void FunctionFound(TEDBExprToken Token)
        {
            if (!Temporary && Token.TokenOperator == TEDBTokenOperator.toUDF)
            {
                FReferencedFunctions.Add(Catalog.DefaultSchema.Functions[Token.Position]);
            }
        }

        /// <summary>
        /// Grants privilege codes 0 through 6, seven calls in all. GrantRestrictedPrivileges grants
        /// only the first four of them.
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
        /// Grants privilege codes 0 through 3.
        /// </summary>
        public override void GrantRestrictedPrivileges(TEDBUser EffectiveUser, TEDBAuthorization GrantTo)
        {
            GrantPrivilege(EffectiveUser, GrantTo, 0);
            GrantPrivilege(EffectiveUser, GrantTo, 1);
            GrantPrivilege(EffectiveUser, GrantTo, 2);
            GrantPrivilege(EffectiveUser, GrantTo, 3);
        }

        /// <summary>
        /// Ignores all three flags and always returns CREATE followed by the full GetSQL text with
        /// extensions.
        /// </summary>
        public override string GetCreateSQL([DefaultParameterValue(true)] bool IncludeDependentObjects,
            [DefaultParameterValue(false)] bool DependentObjectsOnly,
            [DefaultParameterValue(false)] bool Restricted)
        {
            string result = "CREATE " + GetSQL(true);
            return result;
        }

        /// <summary>
        /// Returns whatever the last BuildAlterSQL call stored, so BuildAlterSQL must run first for
        /// the result to be current.
        /// </summary>
        public override string GetAlterSQL()
        {
            string result = FAlterSQL;
            return result;
        }

        /// <summary>
        /// The dependent-object flags are ignored. The result is DROP VIEW with the quoted name,
        /// for example DROP VIEW "Orders".
        /// </summary>
        public override string GetDropSQL([DefaultParameterValue(true)] bool IncludeDependentObjects,
            [DefaultParameterValue(false)] bool DependentObjectsOnly)
        {
            string result = "DROP VIEW " + edbstring.QuotedString(Name, '"');
            return result;
        }

        /// <summary>
        /// Copies each visible index of this view onto ResultTable. Columns are matched by name in
        /// the result table, and collation and sort direction are carried over. Each index is
        /// checked against the page size before it is added.
        /// </summary>
        public void CreateResultTableIndexes(TEDBBaseTable ResultTable)
        {
            TEDBIndex newIndex;
            TEDBColumn resultColumn;

            int endIndex = Indexes.Count - 1;
            int i = 0;
            if (endIndex >= i)
            {
                endIndex++;

                do
                {
                    if (!Indexes[i].Hidden)
                    {
                        newIndex = ResultTable.Indexes.GetNewObject() as TEDBIndex;

                        try
                        {
                            newIndex.Name = Indexes[i].Name;
                            int endIndex2 = Indexes[i].IndexColumns.Count - 1;
                            int j = 0;
                            if (endIndex2 >= j)
                            {
                                endIndex2++;

                                do
                                {
                                    // Looks up the result column with the same name as the view
                                    // index's source column. The index column then points at the
                                    // result table's own column object instead of the view's.
                                    resultColumn = ResultTable.Columns.FindByName(Indexes[i].IndexColumns[j].SourceColumn.Name, true) as TEDBColumn;
                                    TEDBIndexColumn newIndexColumn = newIndex.IndexColumns.GetNewObject() as TEDBIndexColumn;
                                    newIndexColumn.SourceColumn = resultColumn;
                                    // Collation is copied only when the view's index column
                                    // overrides the default, so columns left on the default keep
                                    // the new index column's own default.
                                    if (!Indexes[i].IndexColumns[j].DefaultCollation)
                                    {
                                        newIndexColumn.Collation = Indexes[i].IndexColumns[j].Collation;
                                    }

                                    newIndexColumn.Descending = Indexes[i].IndexColumns[j].Descending;
                                    newIndex.IndexColumns.Add(newIndexColumn);
                                    j++;
                                } while (j != endIndex2);
                            }

                            // Checked before Add, so an index that fails the page-size check is
                            // freed in the handler below and never appears in ResultTable's index
                            // list.
                            ResultTable.CheckPageSize(newIndex);
                            ResultTable.Indexes.Add(newIndex);
                        }
                        catch (Exception ex)
                        {
                            // The exception is unwrapped when it is a RuntimeWrappedException, and
                            // the unwrapped object is stored in aps. The half-built index is freed
                            // before the original exception is rethrown.
                            object exceptionObject = ex is RuntimeWrappedException
                                ? ((RuntimeWrappedException) ex).WrappedException
                                : ex;
                            Borland.Delphi.Units.System.aps = exceptionObject;
                            object indexToFree = newIndex;
                            edbcommon.FreeAndNil(ref indexToFree);
                            newIndex = indexToFree as TEDBIndex;
                            throw;
                        }
                    }

                    i++;
                } while (i != endIndex);
            }
        }

        /// <summary>
        /// Raises the indexable error only for updateable views. Other views pass silently.
        /// </summary>
        public override void CheckIndexable()
        {
            if (FUpdateable)
            {
                IndexableError();
            }
        }

        /// <summary>
        /// Forces the edbconfig unit's static constructor to run before TEDBView is used.
        /// </summary>
        static TEDBView()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle
            );
        }

        public TEDBView(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig, OwnerCatalog)
        {
        }

        public TEDBView(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBView(TEDBConfig OwnerConfig, TEDBUser OwnerUser) : base(OwnerConfig, OwnerUser)
        {
        }

        public TEDBView()
        {
        }
    }

    /// <summary>
    /// The query behind a view. It sends parser callbacks to the parent view and, after
    /// compilation, reconciles the parent's columns with the query's select list. Parent must be a
    /// TEDBView, because each override casts it without checking.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBViewDefinition : TEDBCatalogQuery
    {
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class hl : TEDBCatalogQuery.hm
        {
            public static hl aec;

            public hl()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBViewDefinition).TypeHandle;
                FClassParent = TEDBCatalogQuery.hm.aed;
            }

            static hl()
            {
                aec = new hl();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                    typeof(Evberel.TelriTia.Data.Engine.TEDBViewDefinition).TypeHandle
                );
            }


            public override object xg(TEDBConfigObject ParentObject)
            {
                object result = new TEDBViewDefinition(ParentObject);
                return result;
            }

            public override object xg()
            {
                object result = new TEDBViewDefinition();
                return result;
            }
        }


        /// <summary>
        /// Combines the parent's name with "view", so a definition under Orders reports "Orders
        /// view".
        /// </summary>
        protected internal override string GetTypeName()
        {
            string result = Parent.Name + " " + "view";
            return result;
        }

        /// <summary>
        /// The definition owns its tokens only for stored views. For a temporary parent this
        /// returns false.
        /// </summary>
        protected internal override bool GetOwnsTokens()
        {
            bool result = !((TEDBView) Parent).Temporary;
            return result;
        }

        /// <summary>
        /// Decides whether the parent's columns still match the query and rebuilds them if not. A
        /// rebuild happens when updateability changed, when the visible select arguments and
        /// visible columns differ in count, or when a visible argument differs from its column in
        /// name, type, subtype, length, scale or collation. Origin positions are reassigned every
        /// time.
        /// </summary>
        protected internal override void ExpressionCompiled()
        {
            ((TEDBView) Parent).SetupExpressionReferences();
            int livePosition = 0;
            bool rebuild = false;
            // Asks the catalog whether the compiled query returns a live result. The answer
            // decides both whether a rebuild is needed and which kind of result table is built.
            bool aIsUpdateable = Catalog.ReturnsLiveResult(Tokens, ref livePosition);
            if (aIsUpdateable != ((TEDBView) Parent).Updateable)
            {
                rebuild = true;
            }
            else
            {
                int i;
                // The third argument token of the compiled query is used as the select list, and
                // only its visible arguments are counted.
                TEDBExprToken aSelectList = Tokens.ArgumentTokens[2];
                int aNumArguments = 0;
                int lastArgument = aSelectList.NumArguments - 1;
                i = 0;
                if (lastArgument >= i)
                {
                    lastArgument++;
                    do
                    {
                        if (!aSelectList.ArgumentTokens[i].Hidden)
                        {
                            aNumArguments++;
                        }

                        i++;
                    } while (i != lastArgument);
                }

                TEDBView aParent = ((TEDBView) Parent);
                int colCount = 0;
                int lastColumn = aParent.Columns.Count - 1;
                i = 0;
                if (lastColumn >= i)
                {
                    lastColumn++;
                    do
                    {
                        if (!aParent.Columns[i].Hidden)
                        {
                            colCount++;
                        }

                        i++;
                    } while (i != lastColumn);
                }

                // For example, 3 visible select arguments against 4 visible columns forces a
                // rebuild, and the per-argument comparison is skipped.
                if (aNumArguments != colCount)
                {
                    rebuild = true;
                }
                else
                {
                    int lastCompared = aNumArguments - 1;
                    i = 0;
                    TEDBExprToken aArgument;
                    if (lastCompared >= i)
                    {
                        lastCompared++;

                        do
                        {
                            aArgument = aSelectList.ArgumentTokens[i];
                            // Each visible argument is compared with column i + 1 of the parent.
                            // The first mismatch sets rebuild and ends the loop.
                            if (!aArgument.Hidden &&
                                (!edbstring.SameString(aArgument.CorrelationName, aParent.Columns[i + 1].Name) ||
                                 aArgument.DataType != aParent.Columns[i + 1].DataType ||
                                 aArgument.SubType != aParent.Columns[i + 1].SubType ||
                                 aArgument.Length != aParent.Columns[i + 1].Length ||
                                 aArgument.Scale != aParent.Columns[i + 1].Scale ||
                                 aArgument.Collation != aParent.Columns[i + 1].Collation))
                            {
                                rebuild = true;
                                break;
                            }

                            i++;
                        } while (i != lastCompared);
                    }
                }
            }

            if (rebuild)
            {
                // The catalog's modified flag is saved and restored in finally, so rebuilding the
                // view's columns and indexes does not leave the catalog marked modified, even when
                // the build throws.
                bool modified = Catalog.Modified;
                try
                {
                    TEDBView aView = ((TEDBView) Parent);
                    aView.Columns.Clear();
                    aView.Indexes.Clear();
                    // Columns and indexes are cleared first, then rebuilt either as a live result
                    // table or as a regular one. Updateable is set to match, which marks the view
                    // modified through SetUpdateable when the value changes.
                    if (aIsUpdateable)
                    {
                        Catalog.BuildLiveResultTable(Tokens, (TEDBView) Parent);
                        ((TEDBView) Parent).Updateable = true;
                    }
                    else
                    {
                        Catalog.BuildResultTable(Tokens, (TEDBView) Parent, false, true);
                        ((TEDBView) Parent).Updateable = false;
                    }
                }
                finally
                {
                    Catalog.Modified = modified;
                }
            }

            int tokenPosition = 0;
            // Runs on every compile, with or without a rebuild, starting from token position 0.
            Catalog.AssignViewOriginPositions((TEDBView) Parent, ref tokenPosition);
        }

        /// <summary>
        /// Clears the parent's reference lists when the compiled form is discarded.
        /// </summary>
        protected internal override void ExpressionDecompiled()
        {
            ((TEDBView) Parent).ClearExpressionReferences();
        }

        /// <summary>
        /// Forwards to the parent view, which decides whether to record the table.
        /// </summary>
        protected internal override void TableFound(TEDBExprToken Token)
        {
            ((TEDBView) Parent).TableFound(Token);
        }

        /// <summary>
        /// Forwards to the parent view, which keeps only UDF tokens.
        /// </summary>
        protected internal override void FunctionFound(TEDBExprToken Token)
        {
            ((TEDBView) Parent).FunctionFound(Token);
        }

        static TEDBViewDefinition()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle
            );
        }

        public TEDBViewDefinition(TEDBConfigObject ParentObject) : base(ParentObject)
        {
        }

        public TEDBViewDefinition()
        {
        }
    }

    /// <summary>
    /// A catalog expression parsed as a query, with table and schema qualifiers allowed.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBCatalogQuery : TEDBCatalogExpr
    {
        [ComVisible(false)]
        [CLSCompliant(false)]
        public class hm : TEDBCatalogExpr.ff
        {
            public static hm aed;

            public hm()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBCatalogQuery).TypeHandle;
                FClassParent = TEDBCatalogExpr.ff.abv;
            }

            static hm()
            {
                aed = new hm();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                    typeof(Evberel.TelriTia.Data.Engine.TEDBCatalogQuery).TypeHandle
                );
            }


            public override object xg(TEDBConfigObject ParentObject)
            {
                object result = new TEDBCatalogQuery(ParentObject);
                return result;
            }

            public override object xg()
            {
                object result = new TEDBCatalogQuery();
                return result;
            }
        }


        protected internal override string GetTypeName()
        {
            string result = "query";
            return result;
        }

        /// <summary>
        /// Uses the parser shared through the catalog's config. It is initialized with this
        /// expression before ParseQuery, and the resulting root token is returned.
        /// </summary>
        protected internal override TEDBExprToken Parse()
        {
            TEDBExprParser parser = FCatalog.Config.Parser;
            parser.Initialize(this);
            TEDBExprToken result =
                parser.ParseQuery(TEDBParseOptions.poAllowQueries | TEDBParseOptions.poAllowSchemaQualifier |
                                  TEDBParseOptions.poAllowTableQualifier);
            return result;
        }

        static TEDBCatalogQuery()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle
            );
        }

        public TEDBCatalogQuery(TEDBConfigObject ParentObject) : base(ParentObject)
        {
        }

        public TEDBCatalogQuery()
        {
        }
    }

    /// <summary>
    /// A reference list whose entries are read back as virtual tables.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBReferencedVirtualTables : TEDBSelectedConfigObjects
    {
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class hn : TEDBSelectedConfigObjects.fs
        {
            public static hn aee;

            public hn()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBReferencedVirtualTables).TypeHandle;
                FClassParent = TEDBSelectedConfigObjects.fs.aci;
            }

            static hn()
            {
                aee = new hn();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                    typeof(Evberel.TelriTia.Data.Engine.TEDBReferencedVirtualTables).TypeHandle
                );
            }


            public override object xg(TEDBConfig OwnerConfig)
            {
                object result = new TEDBReferencedVirtualTables(OwnerConfig);
                return result;
            }

            public virtual object xg()
            {
                object result = new TEDBReferencedVirtualTables();
                return result;
            }
        }


        /// <summary>
        /// Returns null when the entry at Index is not a TEDBVirtualTable.
        /// </summary>
        internal TEDBVirtualTable GetVirtualTable(int Index)
        {
            TEDBVirtualTable result = Objects[Index] as TEDBVirtualTable;
            return result;
        }

        [IndexerName("VirtualTableObject")]
        [Browsable(false)]
        public TEDBVirtualTable this[int Index]
        {
            get
            {
                TEDBVirtualTable result = GetVirtualTable(Index);
                return result;
            }
        }

        static TEDBReferencedVirtualTables()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle
            );
        }

        public TEDBReferencedVirtualTables(TEDBConfig OwnerConfig) : base(OwnerConfig)
        {
        }

        public TEDBReferencedVirtualTables()
        {
        }
    }

    /// <summary>
    /// The collection that holds temporary views for a schema. New names are checked for clashes
    /// across the schema's other table and view collections.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBTemporaryViews : TEDBPrivilegedCatalogObjects
    {
        /// <summary>
        /// Reentrancy guard for CheckForDuplicateObject. The finally block resets it even when a
        /// duplicate error is thrown.
        /// </summary>
        internal bool FCheckingDuplicates;

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class ho : TEDBPrivilegedCatalogObjects.eo
        {
            public static ho aef;

            public ho()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBTemporaryViews).TypeHandle;
                FClassParent = TEDBPrivilegedCatalogObjects.eo.abe;
            }

            static ho()
            {
                aef = new ho();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                    typeof(Evberel.TelriTia.Data.Engine.TEDBTemporaryViews).TypeHandle
                );
            }


            public override string GetTableName()
            {
                string result = "TemporaryViews";
                return result;
            }

            /// <summary>
            /// Describes the backing table for this collection: fixed buffer sizes, a block size
            /// taken from the catalog's character set, four columns named Name, Description,
            /// Definition and Updateable, and one index named Name with a single index column.
            /// </summary>
            public override void BuildTable(TEDBCatalog CatalogToUse, TEDBBaseTable TableToUse)
            {
                TableToUse.BlobBlockSize = edbconfig.GetMinBlockSize(CatalogToUse.ConfigCharacterSet);
                TableToUse.MaxRowBufferSize = 4096;
                TableToUse.MaxIndexBufferSize = 8192;
                TableToUse.MaxBlobBufferSize = 4096;
                TEDBColumn column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                column.Name = "Name";
                column.DataType = 1;
                column.Length = 40;
                column.IgnoreCase = true;
                TableToUse.Columns.Add(column);
                column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                column.Name = "Description";
                column.DataType = 3;
                column.SubType = 150;
                TableToUse.Columns.Add(column);
                column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                column.Name = "Definition";
                column.DataType = 3;
                column.SubType = 150;
                TableToUse.Columns.Add(column);
                column = TableToUse.Columns.GetNewObject() as TEDBColumn;
                column.Name = "Updateable";
                column.DataType = 4;
                TableToUse.Columns.Add(column);
                TEDBIndex index = TableToUse.Indexes.GetNewObject() as TEDBIndex;
                index.Name = "Name";
                index.IndexType = 0;
                TEDBIndexColumn indexColumn = index.IndexColumns.GetNewObject() as TEDBIndexColumn;
                indexColumn.SourceColumn = TableToUse.Columns[1];
                index.IndexColumns.Add(indexColumn);
                TableToUse.Indexes.Add(index);
            }

            public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
            {
                object result = new TEDBTemporaryViews(OwnerConfig, OwnerCatalog);
                return result;
            }
        }


        protected internal override string GetTypeName()
        {
            string result = "derived table";
            return result;
        }

        /// <summary>
        /// The override has no body, so setting the modified state on this collection has no
        /// effect.
        /// </summary>
        protected internal override void SetModified(bool Value)
        {
        }

        /// <summary>
        /// New entries are TEDBView objects bound to this collection's config and catalog, with no
        /// owning user.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject()
        {
            TEDBConfigObject result = new TEDBView(Config, (TEDBUser) null, Catalog);
            return result;
        }

        /// <summary>
        /// Same as the parameterless CreateObject, but records OwnerUser as the owner.
        /// </summary>
        protected internal override TEDBConfigObject CreateObject(TEDBUser OwnerUser)
        {
            TEDBConfigObject result = new TEDBView(Config, OwnerUser, Catalog);
            return result;
        }

        /// <summary>
        /// Always throws error 400. For an existing derived table named Orders the message reads:
        /// The derived table Orders already exists.
        /// </summary>
        protected internal override void DuplicateObjectError(TEDBConfigObject ExistingObject)
        {
            int errorCode = 400;
            string formatString = "The %s %s already exists";
            string[] array = new string[2];
            array[0] = ExistingObject.TypeName;
            array[1] = ExistingObject.InternalName;
            throw new EEDBException(errorCode, edbstring.FormatString(formatString, array));
        }

        /// <summary>
        /// Runs the base check, then asks the parent schema's tables, temporary tables and views to
        /// check the new name. While this runs, the flag makes any nested call back into this
        /// method return at once instead of recursing. Parent is assumed to be a TEDBSchema.
        /// </summary>
        protected internal override void CheckForDuplicateObject(TEDBConfigObject NewObject)
        {
            if (!FCheckingDuplicates)
            {
                FCheckingDuplicates = true;
                try
                {
                    base.CheckForDuplicateObject(NewObject);
                    TEDBSchema schema = Parent as TEDBSchema;
                    schema.Tables.CheckForDuplicateObject(NewObject);
                    schema.TemporaryTables.CheckForDuplicateObject(NewObject);
                    schema.Views.CheckForDuplicateObject(NewObject);
                }
                finally
                {
                    FCheckingDuplicates = false;
                }
            }
        }

        [IndexerName("View")]
        [Browsable(false)]
        public TEDBView this[int Index]
        {
            get
            {
                TEDBView result = GetView(Index);
                return result;
            }
        }

        /// <summary>
        /// Returns null when the entry at Index is not a TEDBView.
        /// </summary>
        internal TEDBView GetView(int Index)
        {
            TEDBView result = Objects[Index] as TEDBView;
            return result;
        }

        static TEDBTemporaryViews()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle
            );
        }

        public TEDBTemporaryViews(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig,
            OwnerCatalog)
        {
        }
    }
}
