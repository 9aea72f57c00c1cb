/*
 * Catalog-bound configuration objects and compiled expressions. TEDBCatalogObject takes its
 * version, modified flag and new IDs from the catalog that owns it. TEDBCatalogExpr parses,
 * validates, binds and rebuilds expression text through the Parser, Validater and Builder held by
 * its catalog's Config. It can also switch its current catalog for a while when a token names
 * another database. TEDBColumnExpr uses the owning TEDBColumns' parser, validater and builder when
 * it has no catalog, and TEDBGeneratedColumnExpr passes compile events on to its parent column.
 * Because those parser, validater and builder objects are shared, every use calls Initialize
 * first, and each Build calls ClearExpr after reading the literal.
 */
namespace Evberel.TelriTia.Data.Engine {
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBCatalogObject : TEDBConfigObject {
        /// <summary>
        /// Owning catalog, which may be null. Every getter below tests it and falls back to zero,
        /// false or doing nothing, so an object without a catalog still works.
        /// </summary>
        internal TEDBCatalog FCatalog;
        /// <summary>
        /// Reports the owning catalog's version, so every object in one catalog reports the same
        /// value. An object with no catalog reports 0.
        /// </summary>
        protected internal override Borland.Delphi.Currency GetConfigVersion() {
            Borland.Delphi.Currency result;
            if (FCatalog != null) {
                result = FCatalog.Version;
            } else {
                result = (Borland.Delphi.Currency)0d;
            }
            return result;
        }
        /// <summary>
        /// Modified is not stored on the object. It is read from the catalog, so marking any one
        /// object modified shows up as modified on all its siblings.
        /// </summary>
        protected internal override bool GetModified() {
            bool result;
            if (FCatalog != null) {
                result = FCatalog.Modified;
            } else {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The flag only reaches the catalog when the object has a parent and is not a system,
        /// temporary or session-temporary object. In every other case the call does nothing, so
        /// such objects never mark the catalog as changed.
        /// </summary>
        protected internal override void SetModified(bool Value) {
            if (FCatalog != null && FParent != null && !FSystemObject && !FTemporary && !FTemporaryForSession) {
                FCatalog.Modified = Value;
            }
        }
        /// <summary>
        /// An ID is drawn only while FID is 0, so repeated calls keep the first ID and use up no
        /// more catalog numbers. With no catalog, FID stays 0.
        /// </summary>
        protected internal override void AssignID() {
            if (FCatalog != null && FID == 0) {
                FID = FCatalog.GetNextID();
            }
        }
        /// <summary>
        /// The config goes to the base constructor and the catalog is kept here. The catalog may be
        /// null, which the null checks above allow for.
        /// </summary>
        public TEDBCatalogObject(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) : base(OwnerConfig) {
            FCatalog = OwnerCatalog;
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBCatalog Catalog {
            get {
                TEDBCatalog result = FCatalog;
                return result;
            }
        }
        /// <summary>
        /// Forces the edbconfig unit class's static constructor to run before this type is used.
        /// </summary>
        static TEDBCatalogObject() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class fc : TEDBConfigObject.ei {
            /// <summary>
            /// Shared instance, created once in the static constructor below.
            /// </summary>
            public static TEDBCatalogObject.fc abs;
            public fc() {
                FInstanceTypeHandle = typeof(TEDBCatalogObject).TypeHandle;
                FClassParent = TEDBConfigObject.ei.aay;
            }
            static fc() {
                // abs is assigned before the described type's class constructor is forced, so it is
                // already set when that constructor runs.
                abs = new TEDBCatalogObject.fc();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogObject).TypeHandle);
            }
            /// <summary>
            /// Creates a TEDBCatalogObject from the given config and catalog and returns it typed
            /// as object, so callers cast the result.
            /// </summary>
            public virtual object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog) {
                object result = new TEDBCatalogObject(OwnerConfig, OwnerCatalog);
                return result;
            }
        }
    }
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBGeneratedColumnExpr : TEDBColumnExpr {
        /// <summary>
        /// For a parent named Total this gives "Total generated column expression".
        /// </summary>
        protected internal override string GetTypeName() {
            string result = string.Concat(Parent.Name, " ", "generated column expression");
            return result;
        }
        /// <summary>
        /// Always uses the catalog's Config parser and has no fallback to the columns parser, so
        /// Catalog must be non-null here. It passes the default options value rather than the
        /// poNoUDFs used by TEDBColumnExpr.Parse.
        /// </summary>
        protected internal override TEDBExprToken Parse() {
            TEDBExprParser parser = Catalog.Config.Parser;
            parser.Initialize(this);
            TEDBExprToken result = parser.ParseExpr(default(TEDBParseOptions));
            return result;
        }
        /// <summary>
        /// After a successful compile the parent column sets up its references. Parent is expected
        /// to be a TEDBColumn here and in the three methods below.
        /// </summary>
        protected internal override void ExpressionCompiled() {
            (Parent as TEDBColumn).SetupExpressionReferences();
        }
        protected internal override void ExpressionDecompiled() {
            (Parent as TEDBColumn).ClearExpressionReferences();
        }
        /// <summary>
        /// Each column reference met while compiling is handed to the parent column.
        /// </summary>
        protected internal override void ColumnFound(TEDBExprToken Token) {
            (Parent as TEDBColumn).ColumnFound(Token);
        }
        /// <summary>
        /// Each function reference met while compiling is handed to the parent column in the same
        /// way.
        /// </summary>
        protected internal override void FunctionFound(TEDBExprToken Token) {
            (Parent as TEDBColumn).FunctionFound(Token);
        }
        static TEDBGeneratedColumnExpr() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        public TEDBGeneratedColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject) {
        }
        public TEDBGeneratedColumnExpr() {
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class TEDBGeneratedColumnExprMeta : TEDBColumnExpr.fe {
            /// <summary>
            /// Shared instance, set by the static constructor before it forces
            /// TEDBGeneratedColumnExpr's class constructor.
            /// </summary>
            public static TEDBGeneratedColumnExpr.TEDBGeneratedColumnExprMeta Instance;
            public TEDBGeneratedColumnExprMeta() {
                FInstanceTypeHandle = typeof(TEDBGeneratedColumnExpr).TypeHandle;
                // FClassParent points at TEDBColumnExpr.fe.abu, whose own FClassParent is
                // TEDBCatalogExpr.ff.abv, which in turn points at TEDBCompiledExpr.fg.abw. The
                // chain of these instances follows the class inheritance.
                FClassParent = TEDBColumnExpr.fe.abu;
            }
            static TEDBGeneratedColumnExprMeta() {
                Instance = new TEDBGeneratedColumnExpr.TEDBGeneratedColumnExprMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBGeneratedColumnExpr).TypeHandle);
            }
            /// <summary>
            /// Creates a generated column expression attached to the given parent.
            /// </summary>
            public override object xg(TEDBConfigObject ParentObject) {
                object result = new TEDBGeneratedColumnExpr(ParentObject);
                return result;
            }
            /// <summary>
            /// Creates one with no parent or catalog, which must be set before use.
            /// </summary>
            public override object xg() {
                object result = new TEDBGeneratedColumnExpr();
                return result;
            }
        }
    }
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBColumnExpr : TEDBCatalogExpr {
        /// <summary>
        /// Only the parameterized constructor sets this to true, so an instance from the
        /// parameterless constructor starts with it false. GetOwnsTokens reports this value.
        /// </summary>
        internal bool FOwnsExprTokens;
        protected internal override bool GetOwnsTokens() {
            bool result = FOwnsExprTokens;
            return result;
        }
        /// <summary>
        /// For a parent named Price this gives "Price column expression".
        /// </summary>
        protected internal override string GetTypeName() {
            string result = string.Concat(Parent.Name, " ", "column expression");
            return result;
        }
        /// <summary>
        /// With a catalog, the default schema is the name of the object five Parent steps up from
        /// the expression. With no catalog it is the fixed name "Default".
        /// </summary>
        protected internal override string DefaultSchemaName(TEDBExprToken Token) {
            string result;
            if (Catalog == null) {
                result = "Default";
            } else {
                result = Parent.Parent.Parent.Parent.Parent.Name;
            }
            return result;
        }
        /// <summary>
        /// With a catalog, the default table is the name of the object three Parent steps up, the
        /// same object DefaultTable casts. With no catalog it is an empty string.
        /// </summary>
        protected internal override string DefaultTableName(TEDBExprToken Token) {
            string result;
            if (Catalog == null) {
                result = "";
            } else {
                result = Parent.Parent.Parent.Name;
            }
            return result;
        }
        /// <summary>
        /// Unlike the two name methods, this does not test Catalog. The result is null when the
        /// ancestor three steps up is not a TEDBVirtualTable.
        /// </summary>
        protected internal override TEDBVirtualTable DefaultTable() {
            TEDBVirtualTable result = Parent.Parent.Parent as TEDBVirtualTable;
            return result;
        }
        /// <summary>
        /// Both branches disallow user-defined functions. They differ only in which parser they
        /// use: the owning TEDBColumns' parser when there is no catalog, otherwise the catalog
        /// Config's parser.
        /// </summary>
        protected internal override TEDBExprToken Parse() {
            TEDBExprParser columnsParser, catalogParser;
            TEDBExprToken result;
            if (Catalog == null) {
                columnsParser = (Parent.Parent as TEDBColumns).Parser;
                columnsParser.Initialize(this);
                result = columnsParser.ParseExpr(TEDBParseOptions.poNoUDFs);
            } else {
                catalogParser = Catalog.Config.Parser;
                catalogParser.Initialize(this);
                result = catalogParser.ParseExpr(TEDBParseOptions.poNoUDFs);
            }
            return result;
        }
        /// <summary>
        /// With no catalog, only ttCOLUMNREF tokens are bound, by looking the name up among the
        /// sibling columns and copying their position and type details onto the token. Other token
        /// types are left as they are. With a catalog, binding goes to the catalog-based base
        /// method.
        /// </summary>
        protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected) {
            if (Catalog == null) {
                TEDBColumn column;
                try {
                    TEDBTokenType tokenType = Token.TokenType;
                    if (tokenType == TEDBTokenType.ttCOLUMNREF) {
                        column = (Parent.Parent as TEDBColumns).FindByName(Token.Name, true) as TEDBColumn;
                        // The column's OriginPosition is used when it is non-zero. For example,
                        // OriginPosition 3 with Position 5 gives the token position 3, while
                        // OriginPosition 0 gives 5.
                        if (column.OriginPosition != 0) {
                            Token.Position = column.OriginPosition;
                        } else {
                            Token.Position = column.Position;
                        }
                        Token.DataType = column.DataType;
                        Token.SubType = column.SubType;
                        Token.Length = column.Length;
                        Token.Scale = column.Scale;
                        Token.Collation = column.Collation;
                    }
                } catch (System.Exception e) {
                    Borland.Delphi.Units.System.aps = e;
                    ExpressionError(e.Message, Token.Line, Token.Col);
                    Borland.Delphi.Units.System.aps = null;
                }
            } else {
                base.BindReference(Token, Expected);
            }
        }
        /// <summary>
        /// The required data type and subtype come from the parent column, so the expression's
        /// result is checked against that column's type. Only the source of the validater depends
        /// on whether a catalog is set.
        /// </summary>
        protected internal override void Validate() {
            if (Catalog == null) {
                TEDBExprValidater columnsValidater = (Parent.Parent as TEDBColumns).Validater;
                columnsValidater.Initialize(this);
                columnsValidater.RequiredDataType = (Parent as TEDBColumn).DataType;
                columnsValidater.RequiredSubType = (Parent as TEDBColumn).SubType;
                columnsValidater.Validate();
            } else {
                TEDBExprValidater catalogValidater = Catalog.Config.Validater;
                catalogValidater.Initialize(this);
                catalogValidater.RequiredDataType = (Parent as TEDBColumn).DataType;
                catalogValidater.RequiredSubType = (Parent as TEDBColumn).SubType;
                catalogValidater.Validate();
            }
        }
        /// <summary>
        /// An expression with no catalog always counts as a remote column. With a catalog the base
        /// class decides.
        /// </summary>
        protected internal override bool IsRemoteColumn() {
            bool result;
            if (Catalog == null) {
                result = true;
            } else {
                result = base.IsRemoteColumn();
            }
            return result;
        }
        [System.ComponentModel.Browsable(false)]
        public bool OwnsExprTokens {
            get {
                bool result = FOwnsExprTokens;
                return result;
            }
            set {
                FOwnsExprTokens = value;
            }
        }
        /// <summary>
        /// Expressions created with a parent own their tokens by default, and OwnsExprTokens can
        /// change that afterwards.
        /// </summary>
        public TEDBColumnExpr(TEDBConfigObject ParentObject) : base(ParentObject) {
            FOwnsExprTokens = true;
        }
        /// <summary>
        /// IndentationLevel -1 together with no line breaks gives single-line text. Without a
        /// catalog, and with the owning columns' Builder null, the method returns null.
        /// </summary>
        public override string Build([System.Runtime.InteropServices.DefaultParameterValue(null)] TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Plan, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool PlanCosts, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool ShowParameterValues) {
            TEDBExprBuilder catalogBuilder, columnsBuilder;
            string result = null;
            if (Catalog == null) {
                if ((Parent.Parent as TEDBColumns).Builder != null) {
                    columnsBuilder = (Parent.Parent as TEDBColumns).Builder;
                    columnsBuilder.IndentationLevel = -1;
                    columnsBuilder.IncludeLineBreaks = false;
                    columnsBuilder.IncludePlan = Plan;
                    columnsBuilder.IncludePlanCosts = PlanCosts;
                    columnsBuilder.IncludeParameterValues = ShowParameterValues;
                    // A null Token means the whole compiled Tokens tree is rebuilt. Otherwise only
                    // the given subtree is.
                    if (Token == null) {
                        columnsBuilder.BuildExpr(Tokens);
                    } else {
                        columnsBuilder.BuildExpr(Token);
                    }
                    result = columnsBuilder.ExpressionLiteral;
                    // Clearing after reading the literal leaves the shared builder empty for its
                    // next user.
                    columnsBuilder.ClearExpr();
                }
            } else {
                catalogBuilder = Catalog.Config.Builder;
                catalogBuilder.IndentationLevel = -1;
                catalogBuilder.IncludeLineBreaks = false;
                catalogBuilder.IncludePlan = Plan;
                catalogBuilder.IncludePlanCosts = PlanCosts;
                catalogBuilder.IncludeParameterValues = ShowParameterValues;
                if (Token == null) {
                    catalogBuilder.BuildExpr(Tokens);
                } else {
                    catalogBuilder.BuildExpr(Token);
                }
                result = catalogBuilder.ExpressionLiteral;
                catalogBuilder.ClearExpr();
            }
            return result;
        }
        /// <summary>
        /// Forces the edbconfig unit class's static constructor to run first.
        /// </summary>
        static TEDBColumnExpr() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        public TEDBColumnExpr() {
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class fe : TEDBCatalogExpr.ff {
            /// <summary>
            /// Shared instance, created in the static constructor below.
            /// </summary>
            public static TEDBColumnExpr.fe abu;
            public fe() {
                FInstanceTypeHandle = typeof(TEDBColumnExpr).TypeHandle;
                FClassParent = TEDBCatalogExpr.ff.abv;
            }
            static fe() {
                abu = new TEDBColumnExpr.fe();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBColumnExpr).TypeHandle);
            }
            /// <summary>
            /// Creates a column expression attached to the given parent, with OwnsExprTokens set to
            /// true.
            /// </summary>
            public override object xg(TEDBConfigObject ParentObject) {
                object result = new TEDBColumnExpr(ParentObject);
                return result;
            }
            public override object xg() {
                object result = new TEDBColumnExpr();
                return result;
            }
        }
    }
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
    public class TEDBCatalogExpr : TEDBCompiledExpr {
        /// <summary>
        /// Current catalog for resolving names. UseDatabase can switch it to another database's
        /// catalog, and ResetCatalog switches it back.
        /// </summary>
        internal TEDBCatalog FCatalog;
        /// <summary>
        /// First catalog passed to SetCatalog while this field was still null. Later SetCatalog
        /// calls leave it unchanged.
        /// </summary>
        internal TEDBCatalog FOriginalCatalog;
        internal TEDBConfigObject FParent;
        /// <summary>
        /// User passed to the catalog's ColumnExists, BindReference, UnbindReference and
        /// TextIndexExists calls.
        /// </summary>
        internal TEDBUser FEffectiveUser;
        /// <summary>
        /// Example: SetCatalog(A) and then SetCatalog(B) leave FCatalog as B and FOriginalCatalog
        /// as A, so a later ResetCatalog goes back to A.
        /// </summary>
        internal void SetCatalog(TEDBCatalog Value) {
            FCatalog = Value;
            if (FOriginalCatalog == null) {
                FOriginalCatalog = FCatalog;
            }
        }
        internal void ResetCatalog() {
            FCatalog = FOriginalCatalog;
        }
        protected internal override string GetTypeName() {
            string result = "expression";
            return result;
        }
        /// <summary>
        /// Resets first so that a catalog switched by an earlier UseDatabase does not carry over.
        /// Schema and table qualifiers are both allowed in references.
        /// </summary>
        protected internal override TEDBExprToken Parse() {
            ResetCatalog();
            TEDBExprParser parser = FCatalog.Config.Parser;
            parser.Initialize(this);
            TEDBExprToken result = parser.ParseExpr(TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier);
            return result;
        }
        /// <summary>
        /// A required type of zero leaves the result type unconstrained. TEDBColumnExpr replaces
        /// this method with a column-specific check.
        /// </summary>
        protected internal override void Validate() {
            ResetCatalog();
            TEDBExprValidater validater = FCatalog.Config.Validater;
            validater.Initialize(this);
            validater.RequiredDataType = 0;
            validater.RequiredSubType = 0;
            try {
                validater.Validate();
            } catch (System.Exception e) {
                Borland.Delphi.Units.System.aps = e;
                validater.Initialize(this);
                validater.Unlock();
                throw;
            }
        }
        /// <summary>
        /// A changed expression also marks its parent object as modified.
        /// </summary>
        protected internal override void ExpressionChanged() {
            base.ExpressionChanged();
            if (FParent != null) {
                FParent.Modified = true;
            }
        }
        /// <summary>
        /// Picks the database in this order: the token's own DatabaseName, then its SourceToken's
        /// DatabaseName, then DefaultDatabaseName (only when there is no SourceToken), then the
        /// current catalog's database. A token with a SourceToken but no database name anywhere
        /// therefore skips DefaultDatabaseName.
        /// </summary>
        protected internal TEDBCatalog GetCatalogForToken(TEDBExprToken Token) {
            TEDBDatabaseContainer database;
            if (!string.IsNullOrEmpty(Token.DatabaseName)) {
                database = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
            } else if (Token.SourceToken != null && !string.IsNullOrEmpty(Token.SourceToken.DatabaseName)) {
                database = FCatalog.Config.Databases.FindByName(Token.SourceToken.DatabaseName, true) as TEDBDatabaseContainer;
            } else if (Token.SourceToken == null && !string.IsNullOrEmpty(DefaultDatabaseName(Token))) {
                database = FCatalog.Config.Databases.FindByName(DefaultDatabaseName(Token), true) as TEDBDatabaseContainer;
            } else {
                database = FCatalog.Database;
            }
            TEDBCatalog result = database.Catalog;
            return result;
        }
        /// <summary>
        /// Opens a catalog read only when the token names a database other than the current one,
        /// and sets DatabaseOpen so that EndReadTokenCatalog knows to close it.
        /// </summary>
        protected internal override void BeginReadTokenCatalog(TEDBExprToken Token) {
            if (!string.IsNullOrEmpty(Token.DatabaseName)) {
                TEDBDatabaseContainer database = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
                if (!object.Equals(database, FCatalog.Database)) {
                    FCatalog.Config.DoBeginReadCatalog(database);
                    Token.DatabaseOpen = true;
                }
            }
        }
        /// <summary>
        /// DoEndReadCatalog runs only when the matching begin set DatabaseOpen. The flag is cleared
        /// in every case where the token names a database.
        /// </summary>
        protected internal override void EndReadTokenCatalog(TEDBExprToken Token) {
            if (!string.IsNullOrEmpty(Token.DatabaseName)) {
                TEDBDatabaseContainer database = FCatalog.Config.Databases.FindByName(Token.DatabaseName, true) as TEDBDatabaseContainer;
                if (Token.DatabaseOpen) {
                    FCatalog.Config.DoEndReadCatalog(database);
                }
                Token.DatabaseOpen = false;
            }
        }
        /// <summary>
        /// Switches FCatalog to the named database's catalog and begins a read when that catalog
        /// differs from the current one. A null token resets to the original catalog instead.
        /// </summary>
        protected internal override void UseDatabase(TEDBExprToken Token) {
            try {
                if (Token != null) {
                    TEDBDatabaseContainer database = FCatalog.Config.Databases.FindByName(Token.Name, true) as TEDBDatabaseContainer;
                    if (!object.Equals(database.Catalog, FCatalog)) {
                        FCatalog.Config.DoBeginReadCatalog(database);
                    }
                    FCatalog = database.Catalog;
                    Token.DatabaseOpen = true;
                } else {
                    ResetCatalog();
                }
            } catch (System.Exception e) {
                Borland.Delphi.Units.System.aps = e;
                ExpressionError(e.Message, Token.Line, Token.Col);
                Borland.Delphi.Units.System.aps = null;
            }
        }
        /// <summary>
        /// Ends the read only when the token is marked open and the database's catalog differs from
        /// the current FCatalog. It then sets FCatalog to that catalog and clears the flag. A null
        /// token resets to the original catalog.
        /// </summary>
        protected internal override void UnlockDatabase(TEDBExprToken Token) {
            try {
                if (Token != null) {
                    TEDBDatabaseContainer database = FCatalog.Config.Databases.FindByName(Token.Name, true) as TEDBDatabaseContainer;
                    if (Token.DatabaseOpen && !object.Equals(database.Catalog, FCatalog)) {
                        FCatalog.Config.DoEndReadCatalog(database);
                    }
                    FCatalog = database.Catalog;
                    Token.DatabaseOpen = false;
                } else {
                    ResetCatalog();
                }
            } catch (System.Exception e) {
                Borland.Delphi.Units.System.aps = e;
                ExpressionError(e.Message, Token.Line, Token.Col);
                Borland.Delphi.Units.System.aps = null;
            }
        }
        /// <summary>
        /// Resolved in the current FCatalog, which may be a catalog switched in by UseDatabase.
        /// </summary>
        protected internal override TEDBExprToken GetFunctionParamToken([System.Runtime.InteropServices.In] string FunctionName, int ParamNumber) {
            TEDBExprToken result = FCatalog.GetFunctionParamToken(FunctionName, ParamNumber);
            return result;
        }
        protected internal override TEDBExprToken GetProcedureParamToken([System.Runtime.InteropServices.In] string ProcedureName, int ParamNumber) {
            TEDBExprToken result = FCatalog.GetProcedureParamToken(ProcedureName, ParamNumber);
            return result;
        }
        /// <summary>
        /// The column is looked up in the catalog chosen for the parent token, checked as the
        /// effective user.
        /// </summary>
        protected internal override bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token) {
            bool result = GetCatalogForToken(ParentToken).ColumnExists(ParentToken, Token, FEffectiveUser);
            return result;
        }
        /// <summary>
        /// The base expression has no default table. TEDBColumnExpr overrides this with the table
        /// that owns the column.
        /// </summary>
        protected internal virtual TEDBVirtualTable DefaultTable() {
            TEDBVirtualTable result = null;
            return result;
        }
        /// <summary>
        /// The three default hooks are passed on, so unqualified names in column expressions
        /// resolve against the owning table and schema.
        /// </summary>
        protected internal override void BindReference(TEDBExprToken Token, TEDBTokenType Expected) {
            try {
                GetCatalogForToken(Token).BindReference(Token, Expected, FEffectiveUser, DefaultTable(), DefaultSchemaName(Token), DefaultTableName(Token));
            } catch (System.Exception e) {
                Borland.Delphi.Units.System.aps = e;
                ExpressionError(e.Message, Token.Line, Token.Col);
                Borland.Delphi.Units.System.aps = null;
            }
        }
        /// <summary>
        /// Only derived table references are unbound, and only while a catalog is set. Every other
        /// token type is ignored.
        /// </summary>
        protected internal override void UnbindReference(TEDBExprToken Token) {
            if (Token.TokenType == TEDBTokenType.ttTABLEREF && Token.TokenOperator == TEDBTokenOperator.toDERIVED) {
                try {
                    if (FCatalog != null) {
                        GetCatalogForToken(Token).UnbindReference(Token, FEffectiveUser);
                    }
                } catch (System.Exception e) {
                    Borland.Delphi.Units.System.aps = e;
                    ExpressionError(e.Message, Token.Line, Token.Col);
                    Borland.Delphi.Units.System.aps = null;
                }
            }
        }
        /// <summary>
        /// If the lookup raises, the error is reported through ExpressionError and the result stays
        /// false.
        /// </summary>
        protected internal override bool TextIndexExists(TEDBExprToken Token) {
            bool result = false;
            try {
                result = GetCatalogForToken(Token).TextIndexExists(Token, FEffectiveUser, DefaultTable(), DefaultSchemaName(Token), DefaultTableName(Token));
            } catch (System.Exception e) {
                Borland.Delphi.Units.System.aps = e;
                ExpressionError(e.Message, Token.Line, Token.Col);
                Borland.Delphi.Units.System.aps = null;
            }
            return result;
        }
        /// <summary>
        /// The entry at InsertPos is deleted from the parent token first, and Token is freed in the
        /// finally block whatever happens, so the caller must not use Token afterwards. A non-null
        /// TableToken expands one table. Otherwise every table reference in QueryToken is expanded.
        /// </summary>
        protected internal override void ExpandAllSelectColumns(TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token, ref int InsertPos) {
            Token.UpperToken.DeleteArgument(InsertPos);
            TEDBExprToken tablesToken;
            TEDBExprToken tableRefToken;
            TEDBCatalog catalog;
            TEDBSchema schema;
            TEDBVirtualTable table;
            TEDBExprToken tokenToFree;
            try {
                if (TableToken != null) {
                    catalog = GetCatalogForToken(TableToken);
                    schema = catalog.GetTokenSchema(TableToken, true);
                    table = catalog.FindVirtualTable(schema, TableToken.Name, null, true, true);
                    catalog.ExpandSelectColumnsForTable(table, QueryToken, TableToken, Token, ref InsertPos);
                } else {
                    // Each argument of QueryToken's argument 6 is handled as a table reference.
                    // InsertPos is passed by ref to every call, so the position one table leaves
                    // is where the next table starts.
                    tablesToken = QueryToken.ArgumentTokens[6];
                    int tableCount = tablesToken.NumArguments;
                    for (int i = 0; i < tableCount; i++) {
                        tableRefToken = tablesToken.ArgumentTokens[i];
                        catalog = GetCatalogForToken(tableRefToken);
                        schema = catalog.GetTokenSchema(tableRefToken, true);
                        table = catalog.FindVirtualTable(schema, tableRefToken.Name, null, true, true);
                        catalog.ExpandSelectColumnsForTable(table, QueryToken, tableRefToken, Token, ref InsertPos);
                    }
                }
            } finally {
                tokenToFree = Token;
                Evberel.TelriTia.Data.Engine.Units.edbexpr.FreeTokens(ref tokenToFree);
            }
        }
        /// <summary>
        /// Resolves the table's catalog, schema and virtual table the same way the select expansion
        /// does, then lets the catalog fill in SetToken.
        /// </summary>
        protected internal override void ExpandAllInsertColumns(TEDBExprToken TableToken, TEDBExprToken SetToken) {
            TEDBCatalog catalog = GetCatalogForToken(TableToken);
            TEDBSchema schema = catalog.GetTokenSchema(TableToken, true);
            TEDBVirtualTable table = catalog.FindVirtualTable(schema, TableToken.Name, null, true, true);
            catalog.ExpandInsertColumnsForTable(table, TableToken, SetToken);
        }
        /// <summary>
        /// Only the parent is stored. The catalog must be set through Catalog before Parse,
        /// Validate, Build or Unlock, all of which read FCatalog.Config.
        /// </summary>
        public TEDBCatalogExpr(TEDBConfigObject ParentObject) {
            FParent = ParentObject;
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBCatalog Catalog {
            get {
                TEDBCatalog result = FCatalog;
                return result;
            }
            set {
                SetCatalog(value);
            }
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBCatalog OriginalCatalog {
            get {
                TEDBCatalog result = FOriginalCatalog;
                return result;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBConfigObject Parent {
            get {
                TEDBConfigObject result = FParent;
                return result;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public TEDBUser EffectiveUser {
            get {
                TEDBUser result = FEffectiveUser;
                return result;
            }
            set {
                FEffectiveUser = value;
            }
        }
        /// <summary>
        /// Uses the current catalog's shared builder with single-line settings, then clears it
        /// after reading the literal.
        /// </summary>
        public override string Build([System.Runtime.InteropServices.DefaultParameterValue(null)] TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Plan, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool PlanCosts, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool ShowParameterValues) {
            TEDBExprBuilder builder = FCatalog.Config.Builder;
            builder.IndentationLevel = -1;
            builder.IncludeLineBreaks = false;
            builder.IncludePlan = Plan;
            builder.IncludePlanCosts = PlanCosts;
            builder.IncludeParameterValues = ShowParameterValues;
            if (Token == null) {
                builder.BuildExpr(Tokens);
            } else {
                builder.BuildExpr(Token);
            }
            string result = builder.ExpressionLiteral;
            builder.ClearExpr();
            return result;
        }
        /// <summary>
        /// Resets to the original catalog so that the same Config validater that validated the
        /// expression is the one unlocked.
        /// </summary>
        public override void Unlock() {
            ResetCatalog();
            TEDBExprValidater validater = FCatalog.Config.Validater;
            validater.Initialize(this);
            validater.Unlock();
        }
        /// <summary>
        /// Forces the edbconfig unit class's static constructor to run first.
        /// </summary>
        static TEDBCatalogExpr() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
        }
        public TEDBCatalogExpr() {
        }
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class ff : TEDBCompiledExpr.fg {
            /// <summary>
            /// Shared instance, created in the static constructor below.
            /// </summary>
            public static TEDBCatalogExpr.ff abv;
            public ff() {
                FInstanceTypeHandle = typeof(TEDBCatalogExpr).TypeHandle;
                FClassParent = TEDBCompiledExpr.fg.abw;
            }
            static ff() {
                abv = new TEDBCatalogExpr.ff();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogExpr).TypeHandle);
            }
            /// <summary>
            /// Creates a catalog expression attached to the given parent, with no catalog set yet.
            /// </summary>
            public override object xg(TEDBConfigObject ParentObject) {
                object result = new TEDBCatalogExpr(ParentObject);
                return result;
            }
            public override object xg() {
                object result = new TEDBCatalogExpr();
                return result;
            }
        }
    }
}
