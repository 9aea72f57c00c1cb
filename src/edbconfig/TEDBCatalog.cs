/*
 * Keeps one database's catalog and resolves names in parsed query tokens against it. The catalog
 * owns a schema collection, and the constructor seeds that collection with an information schema
 * and a default schema. It also tracks a version, the last handed-out ID and a modified flag,
 * which Save and Load stream in a fixed order. BindReference, FindVirtualTable and
 * GetVirtualTableForColumn fill tokens with IDs, positions and type details, raising on unknown
 * names unless told not to. ReturnsLiveResult and GetLiveSourceTable decide whether a query can
 * yield an updateable result. BuildLiveResultTable or BuildResultTable then builds the result
 * columns and hidden indexes.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.ComponentModel;
using edbstring;

namespace edbconfig {
[Borland.Delphi.TUnitName("edbconfig")]
public class TEDBCatalog : TEDBConfigObject, System.IDisposable {
		/// <summary>
		/// Last ID handed out by GetNextID. The constructor gives the catalog ID 1 and sets this to
		/// 2, so the first GetNextID call returns 3. Save, Load and Assign carry it; Compare
		/// ignores it.
		/// </summary>
		internal int FLastID;
		/// <summary>
		/// Written first by Save and read first by Load, where CheckEngineVersion validates it
		/// before anything else is read.
		/// </summary>
		internal Borland.Delphi.Currency FVersion;
		/// <summary>
		/// Set by SetVersion (only on a real change) and by GetNextID. Cleared by Save and Load.
		/// </summary>
		internal bool FModified;
		/// <summary>
		/// Owned by the catalog and freed in Dispose. Temporary flags set on the catalog are pushed
		/// down to it.
		/// </summary>
		internal TEDBSchemas FSchemas;
		/// <summary>
		/// Points into FSchemas. It is set only by CreateInformationSchema, which the constructor
		/// calls.
		/// </summary>
		internal TEDBSchema FInformationSchema;
		/// <summary>
		/// Points into FSchemas. It is the schema used for tokens without a source name, for
		/// routine parameter lookups and for lock-slot allocation.
		/// </summary>
		internal TEDBSchema FDefaultSchema;
		/// <summary>
		/// Makes Dispose free the schema collection only once.
		/// </summary>
		protected internal bool Disposed_ = false;
	/// <summary>
	/// Requires FSchemas to exist. The constructor runs this before CreateDefaultSchema, so the
	/// information schema is added to the collection first.
	/// </summary>
	internal void CreateInformationSchema ()
	{
		// GetNewObject only creates the schema. It becomes part of the catalog when Add runs after
		// its properties are set.
		FInformationSchema = FSchemas.GetNewObject() as TEDBSchema;
		TEDBSchema TheSchema = FInformationSchema;
		{
			TheSchema.SystemObject = true;
			TheSchema.Name = "Information";
			TheSchema.Description = "Information Schema";
		}
		FSchemas.Add(FInformationSchema);
	}
	/// <summary>
	/// Unlike the information schema, this one is not flagged as a system object.
	/// </summary>
	internal void CreateDefaultSchema ()
	{
		FDefaultSchema = FSchemas.GetNewObject() as TEDBSchema;
		TEDBSchema TheSchema = FDefaultSchema;
		{
			TheSchema.Name = "Default";
			TheSchema.Description = "Default Schema";
		}
		FSchemas.Add(FDefaultSchema);
	}
	internal TEDBDatabaseContainer GetDatabase ()
	{
		TEDBDatabaseContainer ztemp;
		// Yields null when the parent is not a database container.
		ztemp = Parent as TEDBDatabaseContainer;
		return ztemp;
	}
	internal void SetVersion (Borland.Delphi.Currency Value)
	{
		// Comparing first means that assigning the current version again leaves FModified
		// untouched.
		if (Value != FVersion) {
			FVersion = Value;
			FModified = true;
		}
	}
	/// <summary>
	/// True when each token in TokensToUse names, by column ID and in the same position, the
	/// matching index column with the same collation and direction. An explicit COLLATE is compared
	/// with the index; without it the column's own collation is. A DESC token requires a descending
	/// index column, and an ascending token requires an ascending one. Any token that is
	/// not a plain column reference fails the whole match.
	/// </summary>
	internal bool IndexColumnsMatch (edbexpr.TEDBExprToken QueryToken, TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, edbexpr.TEDBExprToken TokensToUse)
	{
		int I, ColumnNumber;
		edbexpr.TEDBExprToken Token;
		int J;
		bool Match;
		TEDBColumn TheColumn;
		bool HasCollation;
		bool HasDescending;
		Match = true;
		for (int stop = TokensToUse.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			{
				// Select list of the query. Tokens that point at a select item by position are
				// resolved through it.
				var SelectToken = QueryToken.ArgumentTokens[2];
				// Zero marks an unresolved column. The positional check below then fails the match
				// and stops the loop.
				ColumnNumber = 0;
				if (TokensToUse.ArgumentTokens[I].TokenType == edbexpr.TEDBTokenType.ttSELECTCOLUMN) {
					// The item's first argument holds the expression; only a plain column
					// reference yields a column ID.
					var ColumnToken = TokensToUse.ArgumentTokens[I].ArgumentTokens[0];
					if (ColumnToken.TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF) {
						ColumnNumber = ColumnToken.ID;
					}
				} else if (TokensToUse.ArgumentTokens[I].ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttSELECTCOLUMNREF) {
					// The referenced token's Position indexes the select list. For example, a
					// reference whose source has Position 1 reads the column from
					// SelectToken.ArgumentTokens[1].
					var ColumnToken = SelectToken.ArgumentTokens[TokensToUse.ArgumentTokens[I].ArgumentTokens[0].SourceToken.Position].ArgumentTokens[0];
					if (ColumnToken.TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF) {
						ColumnNumber = ColumnToken.ID;
					}
				}
				if ((ColumnNumber > 0) && (I < IndexToUse.IndexColumns.Count) && (IndexToUse.IndexColumns[I].SourceColumn.ID == ColumnNumber)) {
					HasCollation = false;
					HasDescending = false;
					Token = TokensToUse.ArgumentTokens[I];
					// COLLATE and DESC modifiers are argument tokens of the ordering item. The
					// first mismatch exits both this loop and the outer one.
					if (Token.NumArguments > 0) {
						for (int stop_ = Token.NumArguments - 1, J_ = 0; J_ <= stop_; J_++) {
							J = J_;
							switch (Token.ArgumentTokens[J].TokenOperator) {
								case edbexpr.TEDBTokenOperator.toCOLLATE: {
									HasCollation = true;
									if (IndexToUse.IndexColumns[I].Collation != Token.ArgumentTokens[J].ArgumentTokens[0].Collation) {
										Match = false;
									}
									break;
								}
								case edbexpr.TEDBTokenOperator.toDESC: {
									HasDescending = true;
									if (IndexToUse.IndexColumns[I].Descending != true) {
										Match = false;
									}
									break;
								}
							}
							if (Match != true) {
								break;
							}
						}
						if (Match != true) {
							break;
						}
					}
					// Direction must agree both ways. A token without DESC against a descending
					// index column is a mismatch, so ORDER BY A fails on an index on A DESC.
					if ((Match == true) && (HasDescending != true) && (IndexToUse.IndexColumns[I].Descending == true)) {
						Match = false;
					}
					// Without an explicit COLLATE, the column's own collation, found by ID in
					// ColumnsToUse, must equal the index column's collation.
					if ((Match == true) && (HasCollation != true)) {
						TheColumn = ColumnsToUse.FindByID(ColumnNumber, true) as TEDBColumn;
						if (IndexToUse.IndexColumns[I].Collation != TheColumn.Collation) {
							Match = false;
						}
					}
				} else {
					// An unresolved or misplaced column ends the scan. Zero tokens leave Match
					// true.
					Match = false;
					break;
				}
			}
		}
		return Match;
	}
	protected internal override bool GetModified ()
	{
		bool Result = false;
		Result = FModified;
		return Result;
	}
	protected internal override void SetModified (bool Value)
	{
		FModified = Value;
	}
	protected internal override void SetTemporary (bool Value)
	{
		base.SetTemporary(Value);
		// Pushed down after the base call so every schema shares the catalog's temporary flag.
		FSchemas.SetTemporary(Value);
	}
	protected internal override void SetTemporaryForSession (bool Value)
	{
		base.SetTemporaryForSession(Value);
		// Same propagation as SetTemporary, for the per-session flag.
		FSchemas.SetTemporaryForSession(Value);
	}
	protected internal override string GetTypeName ()
	{
		string Result = "";
		Result = "catalog";
		return Result;
	}
	/// <summary>
	/// Reports that the catalog needs no name.
	/// </summary>
	protected internal override bool GetNameRequired ()
	{
		bool Result = false;
		Result = false;
		return Result;
	}
	protected internal edbexpr.TEDBExprToken GetFunctionParamToken ([In] string FunctionName, int ParamNumber)
	{
		edbexpr.TEDBExprToken Result = null;
		TEDBFunction TheFunction;
		TEDBRoutineParam TheParam;
		TheFunction = FDefaultSchema.Functions.FindByName(FunctionName, false) as TEDBFunction;
		// Bounds check, e.g. a function with two params accepts ParamNumber 0 or 1 and returns
		// null for 2.
		if ((TheFunction != null) && (ParamNumber >= 0) && (ParamNumber < TheFunction.Params.Count)) {
			TheParam = TheFunction.Params[ParamNumber];
			Result = new edbexpr.TEDBExprToken();
			{
				var ParamToken = Result;
				ParamToken.Position = TheParam.Position;
				ParamToken.DataType = TheParam.DataType;
				ParamToken.SubType = TheParam.SubType;
				ParamToken.Length = TheParam.Length;
				ParamToken.Scale = TheParam.Scale;
				ParamToken.Collation = TheParam.Collation;
			}
		}
		return Result;
	}
	protected internal edbexpr.TEDBExprToken GetProcedureParamToken ([In] string ProcedureName, int ParamNumber)
	{
		edbexpr.TEDBExprToken Result = null;
		TEDBProcedure TheProcedure;
		TEDBRoutineParam TheParam;
		TheProcedure = FDefaultSchema.Procedures.FindByName(ProcedureName, false) as TEDBProcedure;
		if ((TheProcedure != null) && (ParamNumber >= 0) && (ParamNumber < TheProcedure.Params.Count)) {
			TheParam = TheProcedure.Params[ParamNumber];
			Result = new edbexpr.TEDBExprToken();
			{
				var ParamToken = Result;
				ParamToken.Position = TheParam.Position;
				ParamToken.DataType = TheParam.DataType;
				ParamToken.SubType = TheParam.SubType;
				ParamToken.Length = TheParam.Length;
				ParamToken.Scale = TheParam.Scale;
				ParamToken.Collation = TheParam.Collation;
			}
		}
		return Result;
	}
	protected internal TEDBSchema GetTokenSchema (edbexpr.TEDBExprToken Token, [Optional, DefaultParameterValue(true)] bool RaiseException)
	{
		TEDBSchema Result = null;
		if ((Token.SourceName ?? "") != "") {
			Result = FSchemas.FindByName(Token.SourceName, null, RaiseException) as TEDBSchema;
		} else {
			Result = FDefaultSchema;
		}
		return Result;
	}
	protected internal bool ColumnExists (edbexpr.TEDBExprToken ParentToken, edbexpr.TEDBExprToken Token, TEDBUser EffectiveUser)
	{
		bool Result = false;
		TEDBSchema TheSchema;
		TEDBVirtualTable TheTable;
		{
			edbexpr.TEDBTokenType TokenType = Token.TokenType;
			if (TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF) {
				TheSchema = GetTokenSchema(ParentToken, false);
				if (TheSchema != null) {
					TheTable = FindVirtualTable(TheSchema, ParentToken.Name, EffectiveUser, false, true);
					if ((TheTable != null) && (TheTable.Columns.FindByName(Token.Name, false) != null)) {
						Result = true;
					}
				}
			}
		}
		return Result;
	}
	protected internal TEDBVirtualTable GetVirtualTableForColumn (edbexpr.TEDBExprToken ColumnToken, TEDBUser EffectiveUser, [Optional, DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [In, Optional, DefaultParameterValue("")] string DefaultSchemaName, [In, Optional, DefaultParameterValue("")] string DefaultTableName)
	{
		TEDBVirtualTable Result = null;
		TEDBSchema TheSchema;
		string TableName;
		if ((ColumnToken.TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF) && (ColumnToken.SourceToken != null)) {
			TheSchema = GetTokenSchema(ColumnToken.SourceToken);
			TableName = ColumnToken.SourceToken.Name;
			Result = FindVirtualTable(TheSchema, TableName, EffectiveUser);
		} else if (((ColumnToken.SourceName ?? "") == "") && (DefaultTable != null)) {
			Result = DefaultTable;
		} else {
			if ((DefaultSchemaName ?? "") != "") {
				TheSchema = FSchemas.FindByName(DefaultSchemaName, true) as TEDBSchema;
			} else {
				TheSchema = FDefaultSchema;
			}
			// For example, a token qualified as NewRow with no source token resolves against
			// DefaultTableName, while one qualified as Orders resolves against a table named
			// Orders.
			if (((ColumnToken.SourceName ?? "") != "") && (edbstring.Units.edbstring.SameString(ColumnToken.SourceName, "OldRow") != true) && (edbstring.Units.edbstring.SameString(ColumnToken.SourceName, "NewRow") != true)) {
				TableName = ColumnToken.SourceName;
			} else {
				TableName = DefaultTableName;
			}
			Result = FindVirtualTable(TheSchema, TableName, EffectiveUser);
		}
		return Result;
	}
	protected internal void BindReference (edbexpr.TEDBExprToken Token, edbexpr.TEDBTokenType Expected, TEDBUser EffectiveUser, [Optional, DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [In, Optional, DefaultParameterValue("")] string DefaultSchemaName, [In, Optional, DefaultParameterValue("")] string DefaultTableName)
	{
		TEDBColumn TheColumn;
		TEDBVirtualTable TheTable;
		TEDBSchema TheSchema;
		TEDBFunction TheFunction;
		TEDBCollation TheCollation;
		TEDBView TheView;
		string CollationName = "";
		bool IgnoreCase = false;
		bool IgnoreAccent = false;
		bool IgnoreKana = false;
		bool IgnoreWidth = false;
		switch (Expected) {
			case edbexpr.TEDBTokenType.ttFUNCREF: {
				TheSchema = GetTokenSchema(Token);
				// A function token takes its type, length, scale and collation from the function's
				// result parameter.
				TheFunction = TheSchema.Functions.FindByName(Token.Name, EffectiveUser, true) as TEDBFunction;
				{
					var ResultParam = TheFunction.ResultParam;
					Token.DataType = ResultParam.DataType;
					Token.SubType = ResultParam.SubType;
					Token.Length = ResultParam.Length;
					Token.Scale = ResultParam.Scale;
					Token.Collation = ResultParam.Collation;
				}
				break;
			}
			case edbexpr.TEDBTokenType.ttPROCREF: {
				TheSchema = GetTokenSchema(Token);
				// Procedure references are only checked for existence. The token receives no ID or
				// type.
				TheSchema.Procedures.FindByName(Token.Name, EffectiveUser, true);
				break;
			}
			case edbexpr.TEDBTokenType.ttTABLEREF: {
				TheSchema = GetTokenSchema(Token);
				// A derived table (a subquery in FROM) becomes a temporary view named after the
				// token, built once per schema and reused on later binds. Its first argument holds
				// the subquery's tokens.
				if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toDERIVED) {
					TheView = TheSchema.TemporaryViews.FindByName(Token.Name, EffectiveUser, false) as TEDBView;
					if (TheView == null) {
						TheView = TheSchema.TemporaryViews.GetNewObject(EffectiveUser) as TEDBView;
						try {
							TheView.Temporary = true;
							TheView.Name = Token.Name;
							// The internal name is made unique within TemporaryViews, while Name
							// keeps the token's name for lookups.
							TheView.InternalName = TheSchema.TemporaryViews.GetUniqueName(TheView.Name);
							TheView.Parent = TheSchema.TemporaryViews;
							TheView.GrantOwnerPrivileges();
							TheView.Definition.Tokens = Token.ArgumentTokens[0];
							// Compile must run before ReturnsLiveResult and the table builders,
							// which read the compiled definition tokens.
							TheView.Compile();
							int LiveIndex = 0;
							// A subquery that passes the live-result checks becomes an updateable
							// view whose columns map to the base table. Any other subquery gets a
							// plain result table with hidden indexes.
							if (ReturnsLiveResult(TheView.Definition.Tokens, ref LiveIndex) == true) {
								BuildLiveResultTable(TheView.Definition.Tokens, TheView);
								TheView.Updateable = true;
							} else {
								BuildResultTable(TheView.Definition.Tokens, TheView);
								TheView.Updateable = false;
							}
							// Added only after every step has succeeded, so a failed build never
							// leaves a view in the collection.
							TheSchema.TemporaryViews.Add(TheView);
						} catch (Exception e) {
							Borland.Delphi.Units.System.ahy = (e is System.Runtime.CompilerServices.RuntimeWrappedException) ? ((System.Runtime.CompilerServices.RuntimeWrappedException) e).WrappedException : e;
							object ViewToFree = TheView;
							// The view never reached TemporaryViews, so it is freed here, and
							// throw rethrows the original exception.
							edbcommon.Units.edbcommon.FreeAndNil(ref ViewToFree);
							TheView = ViewToFree as TEDBView;
							throw;
						}
					} else {
						// A reused view gets the new subquery tokens but is not recompiled here.
						TheView.Definition.Tokens = Token.ArgumentTokens[0];
					}
					TheTable = TheView;
				} else {
					TheTable = FindVirtualTable(TheSchema, Token.Name, EffectiveUser);
				}
				// Both the view branch and the table branch give the token the resolved table's
				// ID.
				Token.ID = TheTable.ID;
				break;
			}
			case edbexpr.TEDBTokenType.ttCOLUMNREF: {
				TheTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName);
				// Updateable views bind to the underlying base column, so the token carries the
				// base column's ID and type. The definition is compiled first so its columns are
				// current.
				if (TheTable is TEDBView && ((TheTable as TEDBView).Updateable)) {
					(TheTable as TEDBView).Definition.Compile();
					TheColumn = ((TheTable as TEDBView).Columns.FindByName(Token.Name, true) as TEDBColumn).BaseColumn;
				} else {
					TheColumn = TheTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
				}
				Token.ID = TheColumn.ID;
				// A nonzero OriginPosition takes precedence over the column's own position.
				if (TheColumn.OriginPosition != 0) {
					Token.Position = TheColumn.OriginPosition;
				} else {
					Token.Position = TheColumn.Position;
				}
				{
					Token.DataType = TheColumn.DataType;
					Token.SubType = TheColumn.SubType;
					Token.Length = TheColumn.Length;
					Token.Scale = TheColumn.Scale;
					Token.Collation = TheColumn.Collation;
				}
				break;
			}
			case edbexpr.TEDBTokenType.ttROWCOLUMNREF: {
				// Same as a column reference but without view-to-base mapping or OriginPosition.
				TheTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName);
				TheColumn = TheTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
				Token.ID = TheColumn.ID;
				Token.Position = TheColumn.Position;
				{
					Token.DataType = TheColumn.DataType;
					Token.SubType = TheColumn.SubType;
					Token.Length = TheColumn.Length;
					Token.Scale = TheColumn.Scale;
					Token.Collation = TheColumn.Collation;
				}
				break;
			}
			case edbexpr.TEDBTokenType.ttCOLLATIONREF: {
				// Splits the collation name into a base name and four ignore flags. The base name
				// must exist in the configuration's collations, and its ID goes into the token.
				edbstring.Units.edbstring.ParseCollation(Token.Name, ref CollationName, ref IgnoreCase, ref IgnoreAccent, ref IgnoreKana, ref IgnoreWidth);
				TheCollation = Config.Collations.FindByName(CollationName, true) as TEDBCollation;
				Token.Collation = TheCollation.ID;
				Token.IgnoreCase = IgnoreCase;
				Token.IgnoreAccent = IgnoreAccent;
				Token.IgnoreKana = IgnoreKana;
				Token.IgnoreWidth = IgnoreWidth;
				break;
			}
		}
	}
	protected internal bool TextIndexExists (edbexpr.TEDBExprToken Token, TEDBUser EffectiveUser, [Optional, DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [In, Optional, DefaultParameterValue("")] string DefaultSchemaName, [In, Optional, DefaultParameterValue("")] string DefaultTableName)
	{
		bool Result = false;
		TEDBVirtualTable TheTable;
		TEDBColumn TheColumn;
		int IndexNumber;
		TheTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName);
		TheColumn = null;
		if (TheTable is TEDBView && ((TheTable as TEDBView).Updateable)) {
			{
				var ViewColumn = TheTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
				TheColumn = ViewColumn.BaseColumn;
			}
		} else if (TheTable is TEDBBaseTable) {
			TheColumn = TheTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
		}
		if (TheColumn != null) {
			// The column's grandparent is taken as the base table that owns the indexes. A result
			// of -1 means no text index covers the column with the token's collation.
			IndexNumber = (TheColumn.Parent.Parent as TEDBBaseTable).Indexes.GetTextIndexNumberForColumn(TheColumn.ID, Token.Collation, false);
			if (IndexNumber != -1) {
				Result = true;
			}
		}
		return Result;
	}
	protected internal void ExpandSelectColumnsForTable (TEDBVirtualTable VirtualTable, edbexpr.TEDBExprToken QueryToken, edbexpr.TEDBExprToken TableToken, edbexpr.TEDBExprToken Token, ref int InsertPos)
	{
		edbexpr.TEDBExprToken DummyToken;
		edbexpr.TEDBExprToken ColumnToken;
		int I;
		for (int stop = VirtualTable.Columns.Count - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			if (!VirtualTable.Columns[I].Hidden) {
				ColumnToken = new edbexpr.TEDBExprToken();
				Token.UpperToken.InsertArgument(InsertPos, ColumnToken);
				{
					// Each new item copies Token's settings, then takes its own position and a
					// fresh copy of Token's expression, renamed to the column.
					ColumnToken.Assign(Token);
					ColumnToken.Position = InsertPos;
				}
				InsertPos = InsertPos + 1;
				DummyToken = new edbexpr.TEDBExprToken();
				ColumnToken.ArgumentTokens[0] = DummyToken;
				DummyToken.Assign(Token.ArgumentTokens[0]);
				DummyToken.Name = VirtualTable.Columns[I].Name;
				// The table's correlation name, when present, wins as the qualifier, so an aliased
				// table yields alias-qualified columns.
				if ((TableToken.CorrelationName ?? "") != "") {
					DummyToken.SourceName = TableToken.CorrelationName;
				} else {
					DummyToken.SourceName = TableToken.Name;
				}
				DummyToken.SourceToken = TableToken;
				// Bound with no user and VirtualTable as the default table.
				BindReference(DummyToken, edbexpr.TEDBTokenType.ttCOLUMNREF, null, VirtualTable);
			}
		}
	}
	protected internal void ExpandInsertColumnsForTable (TEDBVirtualTable VirtualTable, edbexpr.TEDBExprToken TableToken, edbexpr.TEDBExprToken SetsToken)
	{
		edbexpr.TEDBExprToken DummyToken;
		int I;
		int J;
		edbexpr.TEDBExprToken ClauseToken;
		J = 0;
		for (int stop = VirtualTable.Columns.Count - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			if (!VirtualTable.Columns[I].Hidden) {
				if (J >= SetsToken.NumArguments) {
					ClauseToken = new edbexpr.TEDBExprToken();
					ClauseToken.TokenType = edbexpr.TEDBTokenType.ttCLAUSE;
					ClauseToken.TokenOperator = edbexpr.TEDBTokenOperator.toNONE;
					SetsToken.AddArgument(ClauseToken);
				} else {
					ClauseToken = SetsToken.ArgumentTokens[J];
				}
				DummyToken = new edbexpr.TEDBExprToken();
				ClauseToken.LeftToken = DummyToken;
				DummyToken.TokenType = edbexpr.TEDBTokenType.ttCOLUMNREF;
				DummyToken.Name = VirtualTable.Columns[I].Name;
				DummyToken.SourceToken = TableToken;
				BindReference(DummyToken, edbexpr.TEDBTokenType.ttCOLUMNREF, null, VirtualTable);
				J++;
			}
		}
	}
	protected internal TEDBVirtualTable GetLiveSourceTable (edbexpr.TEDBExprToken QueryToken)
	{
		TEDBVirtualTable Result = null;
		edbexpr.TEDBExprToken TableToken;
		TEDBCatalog TheCatalog;
		TEDBDatabaseContainer TheDatabase;
		TEDBSchema TheSchema;
		TableToken = QueryToken.ArgumentTokens[4];
		if ((TableToken.ArgumentTokens[0].DatabaseName ?? "") != "") {
			TheDatabase = Config.Databases.FindByName(TableToken.ArgumentTokens[0].DatabaseName, true) as TEDBDatabaseContainer;
			// Called when the named database's catalog has not been loaded.
			if (TheDatabase.Catalog == null) {
				TheDatabase.CatalogReadError();
			}
			if (!Equals(TheDatabase.Catalog, this)) {
				TheCatalog = TheDatabase.Catalog;
			} else {
				TheCatalog = TheDatabase.Catalog;
			}
		} else {
			TheCatalog = this;
		}
		if (Equals(TheCatalog, this)) {
			TheSchema = GetTokenSchema(TableToken.ArgumentTokens[0]);
			// Looked up with no user, raising on an unknown name, with temporary tables and views
			// included.
			Result = FindVirtualTable(TheSchema, TableToken.ArgumentTokens[0].Name, null, true);
			if (Result is TEDBView) {
				TEDBView TheView = Result as TEDBView;
				TheView.Definition.Compile();
				if (TheView.Updateable) {
					Result = GetLiveSourceTable(TheView.Definition.Tokens);
				}
			}
		} else {
			Result = TheCatalog.GetLiveSourceTable(QueryToken);
		}
		return Result;
	}
	static TEDBCatalog ()
	{
		// Makes sure the unit-level static initialization has run before this type is used.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig.Units.edbconfig).TypeHandle);
	}
	public TEDBCatalog (TEDBConfig OwnerConfig) : base(OwnerConfig)
	{
		FID = 1;
		FLastID = 2;
		FSchemas = new TEDBSchemas(OwnerConfig, this);
		CreateInformationSchema();
		CreateDefaultSchema();
	}
	/// <summary>
	/// Leaves every field at its default and creates no schemas. MetaClass.sp() uses this form.
	/// </summary>
	public TEDBCatalog ()
	{
	}
	public virtual void Dispose ()
	{
		if (!Disposed_) {
			object SchemasToFree = FSchemas;
			edbcommon.Units.edbcommon.FreeAndNil(ref SchemasToFree);
			FSchemas = SchemasToFree as TEDBSchemas;
			Disposed_ = true;
		}
	}
	[Browsable(false)]
	public Borland.Delphi.Currency Version
	{
		get {
			Borland.Delphi.Currency Result;
			Result = FVersion;
			return Result;
		}
		// Routed through SetVersion, so an unchanged version does not mark the catalog modified.
		set {
			SetVersion(value);
		}
	}
	[Browsable(false)]
	public TEDBDatabaseContainer Database
	{
		get {
			TEDBDatabaseContainer Result;
			Result = GetDatabase();
			return Result;
		}
	}
	[Browsable(false)]
	public TEDBSchemas Schemas
	{
		get {
			TEDBSchemas Result;
			Result = FSchemas;
			return Result;
		}
	}
	[Browsable(false)]
	public TEDBSchema InformationSchema
	{
		get {
			TEDBSchema Result;
			Result = FInformationSchema;
			return Result;
		}
	}
	[Browsable(false)]
	public TEDBSchema DefaultSchema
	{
		get {
			TEDBSchema Result;
			Result = FDefaultSchema;
			return Result;
		}
	}
	public override void Validate ()
	{
		base.Validate();
		// Validates the base object first, then every schema.
		FSchemas.Validate();
	}
	public override void Assign (TEDBConfigObject FromObject)
	{
		base.Assign(FromObject);
		if (FromObject is TEDBCatalog) {
			{
				var FromCatalog = FromObject as TEDBCatalog;
				FVersion = FromCatalog.FVersion;
				FLastID = FromCatalog.FLastID;
				FSchemas.Assign(FromCatalog.FSchemas);
			}
		}
	}
	public override bool Compare (TEDBConfigObject ObjectToCompare)
	{
		bool Result = false;
		Result = base.Compare(ObjectToCompare);
		if (Result && (ObjectToCompare is TEDBCatalog)) {
			Result = true;
			if ((FVersion != (ObjectToCompare as TEDBCatalog).FVersion) || (FSchemas.Compare((ObjectToCompare as TEDBCatalog).FSchemas) != true)) {
				Result = false;
			}
		}
		return Result;
	}
	public override void Save (edbcommon.TEDBMemoryStream Stream)
	{
		Stream.WriteCurrency(FVersion);
		Stream.WriteInteger(FLastID);
		FSchemas.Save(Stream);
		FModified = false;
	}
	public override void Load (edbcommon.TEDBMemoryStream Stream)
	{
		FVersion = Stream.ReadCurrency();
		CheckEngineVersion(FVersion);
		FLastID = Stream.ReadInteger();
		FSchemas.Load(Stream);
		FModified = false;
	}
	public int GetNextID ()
	{
		int Result = 0;
		FLastID = edbmath.Units.edbmath.WrapIncInteger(FLastID, 1);
		Result = FLastID;
		FModified = true;
		return Result;
	}
	public override int GetLockOffset (TEDBLockType LockType)
	{
		int Result = 0;
		switch (LockType) {
			case TEDBLockType.ltRead: {
				Result = 8193;
				break;
			}
			case TEDBLockType.ltWrite: {
				Result = 8193;
				break;
			}
			case TEDBLockType.ltTransaction: {
				Result = 8192;
				break;
			}
		}
		return Result;
	}
	public override int GetLockRange (TEDBLockType LockType)
	{
		int Result = 0;
		switch (LockType) {
			case TEDBLockType.ltRead: {
				Result = 4096;
				break;
			}
			case TEDBLockType.ltWrite: {
				Result = 4096;
				break;
			}
			case TEDBLockType.ltTransaction: {
				Result = 1;
				break;
			}
		}
		return Result;
	}
	public int GetNewRoutineLockSlot ()
	{
		int Result = 0;
		int I;
		TEDBRoutine TheRoutine;
		Result = 1;
		I = 0;
		while (I < FDefaultSchema.Routines.Count) {
			TheRoutine = FDefaultSchema.Routines[I];
			if (Result == TheRoutine.LockSlot) {
				Result++;
				I = 0;
			} else {
				I++;
			}
		}
		return Result;
	}
	public int GetNewVirtualTableLockSlot ()
	{
		int Result = 0;
		int I;
		TEDBVirtualTable TheTable;
		Result = 1;
		I = 0;
		while (I < FDefaultSchema.VirtualTables.Count) {
			TheTable = FDefaultSchema.VirtualTables[I];
			if (Result == TheTable.LockSlot) {
				Result++;
				I = 0;
			} else {
				I++;
			}
		}
		return Result;
	}
	public TEDBVirtualTable FindVirtualTable (TEDBSchema Schema, [In] string TableName, TEDBUser EffectiveUser, [Optional, DefaultParameterValue(true)] bool RaiseException, [Optional, DefaultParameterValue(true)] bool IncludeTemporary)
	{
		TEDBVirtualTable Result = null;
		if (IncludeTemporary) {
			Result = Schema.TemporaryTables.FindByName(TableName, null, false) as TEDBVirtualTable;
			if (Result == null) {
				Result = Schema.TemporaryViews.FindByName(TableName, null, false) as TEDBVirtualTable;
			}
		} else {
			Result = null;
		}
		if (Result == null) {
			Result = Schema.VirtualTables.FindByName(TableName, EffectiveUser, RaiseException) as TEDBVirtualTable;
		}
		return Result;
	}
	public TEDBBaseTable FindTable (TEDBSchema Schema, [In] string TableName, TEDBUser EffectiveUser, [Optional, DefaultParameterValue(true)] bool RaiseException, [Optional, DefaultParameterValue(true)] bool IncludeTemporary)
	{
		TEDBBaseTable Result = null;
		if (IncludeTemporary) {
			Result = Schema.TemporaryTables.FindByName(TableName, null, false) as TEDBBaseTable;
		} else {
			Result = null;
		}
		if (Result == null) {
			Result = Schema.Tables.FindByName(TableName, EffectiveUser, RaiseException) as TEDBBaseTable;
		}
		return Result;
	}
	public bool ReturnsLiveResult (edbexpr.TEDBExprToken QueryToken, ref int LiveIndex)
	{
		bool Result = false;
		int I;
		TEDBVirtualTable TheTable;
		bool Match;
		edbexpr.TEDBExprToken TestToken;
		edbexpr.TEDBExprToken Token;
		LiveIndex = -1;
		Match = true;
		TheTable = GetLiveSourceTable(QueryToken);
		// Not live when argument 1 carries an operator, the FROM list does not have exactly one
		// item, or a grouping or merge part (argument 6 or 8) is present.
		if ((QueryToken.ArgumentTokens[1].TokenOperator != edbexpr.TEDBTokenOperator.toNONE) || (QueryToken.ArgumentTokens[4].NumArguments != 1) || (QueryToken.ArgumentTokens[6] != null) || (QueryToken.ArgumentTokens[8] != null)) {
			Match = false;
		}
		if (Match) {
			switch (QueryToken.TokenOperator) {
				case edbexpr.TEDBTokenOperator.toCORRELATED:
				case edbexpr.TEDBTokenOperator.toUNCORRELATED: {
					// A correlated or uncorrelated subquery under IN or NOT IN must have a plain
					// column as its first select expression.
					switch (QueryToken.UpperToken.TokenOperator) {
						case edbexpr.TEDBTokenOperator.toIN:
						case edbexpr.TEDBTokenOperator.toNOTIN: {
							if (QueryToken.ArgumentTokens[2].ArgumentTokens[0].ArgumentTokens[0].TokenType != edbexpr.TEDBTokenType.ttCOLUMNREF) {
								Match = false;
							}
							break;
						}
					}
					break;
				}
			}
		}
		// DISTINCT needs an index of type 1 with the same column count whose columns match the
		// select list, checked with IndexColumnsMatch. That index becomes LiveIndex.
		if ((Match) && (QueryToken.ArgumentTokens[2].TokenOperator == edbexpr.TEDBTokenOperator.toDISTINCT)) {
			if (TheTable != null) {
				for (int stop = TheTable.Indexes.Count - 1, I_ = 0; I_ <= stop; I_++) {
					I = I_;
					if ((TheTable.Indexes[I].IndexType == 1) && (TheTable.Indexes[I].IndexColumns.Count == QueryToken.ArgumentTokens[2].NumArguments)) {
						if (IndexColumnsMatch(QueryToken, TheTable.Columns, TheTable.Indexes[I], QueryToken.ArgumentTokens[2])) {
							LiveIndex = I;
							break;
						}
					}
				}
				if (LiveIndex == -1) {
					Match = false;
				}
			} else {
				Match = false;
			}
		}
		if (Match) {
			TestToken = QueryToken.ArgumentTokens[2];
			for (int stop = TestToken.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
				I = I_;
				Token = TestToken.ArgumentTokens[I];
				// Any select expression containing an aggregate, a subquery or a function call
				// rules out a live result.
				if (edbexpr.Units.edbexpr.ContainsAggregates(Token.ArgumentTokens[0]) || edbexpr.Units.edbexpr.ContainsQueries(Token.ArgumentTokens[0]) || edbexpr.Units.edbexpr.ContainsFunctions(Token.ArgumentTokens[0])) {
					Match = false;
					break;
				}
			}
		}
		if ((Match) && (QueryToken.ArgumentTokens[5] != null)) {
			TestToken = QueryToken.ArgumentTokens[5];
			// Every WHERE argument is checked for correlated subqueries.
			for (int stop = TestToken.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
				I = I_;
				if (edbexpr.Units.edbexpr.ContainsCorrelatedQueries(TestToken.ArgumentTokens[I])) {
					Match = false;
					break;
				}
			}
		}
		if (Match) {
			// An ORDER BY needs an index, of any type except 4, that matches its items. The ORDER
			// BY index replaces any index chosen for DISTINCT.
			if (QueryToken.ArgumentTokens[9] != null) {
				LiveIndex = -1;
				if (TheTable != null) {
					for (int stop = TheTable.Indexes.Count - 1, I_ = 0; I_ <= stop; I_++) {
						I = I_;
						if ((TheTable.Indexes[I].IndexType == 4) == false) {
							if (IndexColumnsMatch(QueryToken, TheTable.Columns, TheTable.Indexes[I], QueryToken.ArgumentTokens[9])) {
								LiveIndex = I;
								break;
							}
						}
					}
					if (LiveIndex == -1) {
						Match = false;
					}
				} else {
					Match = false;
				}
			} else if (LiveIndex == -1) {
				if (TheTable != null) {
					// With neither DISTINCT nor ORDER BY, the type 1 index is used when one
					// exists, else index 0. A missing source table also leaves 0.
					LiveIndex = TheTable.Indexes.GetIndexNumberForType(1);
				}
				if (LiveIndex == -1) {
					LiveIndex = 0;
				}
			}
		}
		if (Match) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsGroupedResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		if (QueryToken.ArgumentTokens[6] != null) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsOrderedResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		if (QueryToken.ArgumentTokens[9] != null) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsDistinctResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		if ((QueryToken.ArgumentTokens[2].TokenOperator == edbexpr.TEDBTokenOperator.toDISTINCT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toEXCEPT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toINTERSECT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toUNION) || ((QueryToken.ArgumentTokens[8] != null) && ((QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toEXCEPT) || (QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toINTERSECT) || (QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toUNION)))) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsMergedResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		if (QueryToken.ArgumentTokens[8] != null) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsSingleRowResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		bool FoundAggregates;
		bool FoundColumns;
		edbexpr.TEDBExprToken Token;
		int I;
		edbexpr.TEDBExprToken SelectToken;
		FoundAggregates = false;
		FoundColumns = false;
		SelectToken = QueryToken.ArgumentTokens[2];
		for (int stop = SelectToken.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			Token = SelectToken.ArgumentTokens[I];
			if (edbexpr.Units.edbexpr.ContainsAggregates(Token.ArgumentTokens[0])) {
				FoundAggregates = true;
			} else if (edbexpr.Units.edbexpr.ContainsColumns(Token.ArgumentTokens[0])) {
				FoundColumns = true;
			}
		}
		if ((FoundAggregates == true) && (FoundColumns != true)) {
			Result = true;
		}
		return Result;
	}
	public bool ReturnsFunctionResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		edbexpr.TEDBExprToken WorkToken;
		TEDBVirtualTable TheTable;
		Result = false;
		TheTable = GetLiveSourceTable(QueryToken);
		if ((QueryToken.ArgumentTokens[2].NumArguments == 1) && (QueryToken.ArgumentTokens[4].NumArguments == 1)) {
			WorkToken = QueryToken.ArgumentTokens[2].ArgumentTokens[0].ArgumentTokens[0];
			if ((WorkToken.TokenType == edbexpr.TEDBTokenType.ttFUNCREF) && (WorkToken.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF)) {
				switch (WorkToken.TokenOperator) {
					case edbexpr.TEDBTokenOperator.toCOUNT: {
						if ((WorkToken.ArgumentTokens[0].Name ?? "") == "*") {
							Result = true;
						}
						break;
					}
					case edbexpr.TEDBTokenOperator.toMAX:
					case edbexpr.TEDBTokenOperator.toMIN: {
						if ((TheTable != null) && (TheTable.Indexes.GetIndexNumberForColumn(WorkToken.ArgumentTokens[0].ID, WorkToken.ArgumentTokens[0].Collation, false) != -1)) {
							Result = true;
						}
						break;
					}
				}
			}
		}
		return Result;
	}
	public bool ReturnsRangedResult (edbexpr.TEDBExprToken QueryToken)
	{
		bool Result = false;
		int I;
		edbexpr.TEDBExprToken Token;
		for (int stop = QueryToken.NumArguments - 1, I_ = 10; I_ <= stop; I_++) {
			I = I_;
			Token = QueryToken.ArgumentTokens[I];
			if (Token.TokenOperator == edbexpr.TEDBTokenOperator.toRANGE) {
				Result = true;
				break;
			}
		}
		return Result;
	}
	public void BuildResultIndex (TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, edbexpr.TEDBExprToken TokensToUse, int MaxColumns)
	{
		edbexpr.TEDBExprToken Token;
		int J;
		TEDBIndexColumn TheColumn;
		int I;
		for (int stop = edbmath.Units.edbmath.Min(TokensToUse.NumArguments, MaxColumns) - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			Token = TokensToUse.ArgumentTokens[I];
			if (Token.Hidden != true) {
				TheColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
				if (Token.TokenType == edbexpr.TEDBTokenType.ttSELECTCOLUMN) {
					TheColumn.SourceColumn = ColumnsToUse[I + 1];
				} else if (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttSELECTCOLUMNREF) {
					// A positional reference uses the position of the select item it points at,
					// plus the same shift of one.
					TheColumn.SourceColumn = ColumnsToUse[Token.ArgumentTokens[0].SourceToken.Position + 1];
				}
				// COLLATE sets the index column's collation and DESC makes it descending. Without
				// them the new column keeps its defaults.
				if (Token.NumArguments > 0) {
					for (int stop_ = Token.NumArguments - 1, J_ = 0; J_ <= stop_; J_++) {
						J = J_;
						switch (Token.ArgumentTokens[J].TokenOperator) {
							case edbexpr.TEDBTokenOperator.toCOLLATE: {
								TheColumn.Collation = Token.ArgumentTokens[J].ArgumentTokens[0].Collation;
								break;
							}
							case edbexpr.TEDBTokenOperator.toDESC: {
								TheColumn.Descending = true;
								break;
							}
						}
					}
				}
				IndexToUse.IndexColumns.Add(TheColumn);
			}
		}
	}
	public void BuildDefaultResultIndex (edbexpr.TEDBExprToken QueryToken, TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, edbexpr.TEDBExprToken TokensToUse)
	{
		edbexpr.TEDBExprToken Token;
		int I;
		int J;
		TEDBIndexColumn TheColumn;
		int IndexNo;
		TEDBVirtualTable TheTable;
		TheTable = GetLiveSourceTable(QueryToken);
		for (int stop = TokensToUse.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			Token = TokensToUse.ArgumentTokens[I];
			if ((Token.Hidden != true) && (Token.ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF)) {
				IndexNo = TheTable.Indexes.GetIndexNumberForType(1);
				if (IndexNo == -1) {
					IndexNo = 0;
				}
				TEDBIndex SourceIndex = TheTable.Indexes[IndexNo];
				for (int stop_ = SourceIndex.IndexColumns.Count - 1, J_ = 0; J_ <= stop_; J_++) {
					J = J_;
					if (SourceIndex.IndexColumns[J].SourceColumn.ID == Token.ArgumentTokens[0].ID) {
						TheColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
						TheColumn.SourceColumn = ColumnsToUse[I + 1];
						TheColumn.Descending = SourceIndex.IndexColumns[J].Descending;
						IndexToUse.IndexColumns.Add(TheColumn);
						break;
					}
				}
			}
		}
		// When no select item matched, the index falls back to ColumnsToUse[0] so it is never
		// empty.
		if (IndexToUse.IndexColumns.Count == 0) {
			TheColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
			TheColumn.SourceColumn = ColumnsToUse[0];
			IndexToUse.IndexColumns.Add(TheColumn);
		}
	}
	public void CheckForPrimaryKeyConstraint (TEDBBaseTable TableToUse)
	{
		if (TableToUse.Indexes.GetIndexNumberForType(1) == -1) {
			TableToUse.CreateSystemConstraint();
		}
	}
	public void BuildResultTable (edbexpr.TEDBExprToken QueryToken, TEDBVirtualTable TableToUse, [Optional, DefaultParameterValue(false)] bool IncludePrimaryKey, [Optional, DefaultParameterValue(true)] bool IncludeColumnOrigins)
	{
		TableToUse.CreateSystemColumns();
		int I;
		TEDBColumn TheColumn;
		edbexpr.TEDBExprToken SelectToken;
		TEDBIndex TheIndex;
		object IndexToFree;
		SelectToken = QueryToken.ArgumentTokens[2];
		for (int stop = SelectToken.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			TheColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
			TheColumn.Name = SelectToken.ArgumentTokens[I].CorrelationName;
			TheColumn.DataType = SelectToken.ArgumentTokens[I].DataType;
			TheColumn.SubType = SelectToken.ArgumentTokens[I].SubType;
			TheColumn.Length = SelectToken.ArgumentTokens[I].Length;
			TheColumn.Scale = SelectToken.ArgumentTokens[I].Scale;
			TheColumn.Collation = SelectToken.ArgumentTokens[I].Collation;
			TheColumn.Hidden = SelectToken.ArgumentTokens[I].Hidden;
			// Origins are recorded only for plain column references. The source token supplies the
			// database, schema and table when bound, and otherwise the first FROM item does.
			// SetOriginConstraintInfo runs after the origin is set.
			if ((IncludeColumnOrigins == true) && (SelectToken.ArgumentTokens[I].ArgumentTokens[0].TokenType == edbexpr.TEDBTokenType.ttCOLUMNREF)) {
				if (SelectToken.ArgumentTokens[I].ArgumentTokens[0].SourceToken != null) {
					edbexpr.TEDBExprToken TempToken = SelectToken.ArgumentTokens[I].ArgumentTokens[0];
					TheColumn.Origin = edbstring.Units.edbstring.BuildOrigin(TempToken.SourceToken.DatabaseName, TempToken.SourceToken.SourceName, TempToken.SourceToken.Name, TempToken.Name, "Default");
				} else {
					edbexpr.TEDBExprToken TempToken = QueryToken.ArgumentTokens[4].ArgumentTokens[0];
					TheColumn.Origin = edbstring.Units.edbstring.BuildOrigin(TempToken.DatabaseName, TempToken.SourceName, TempToken.Name, SelectToken.ArgumentTokens[I].ArgumentTokens[0].Name, "Default");
				}
				TheColumn.SetOriginConstraintInfo();
			}
			TableToUse.Columns.Add(TheColumn);
		}
		// Grouped queries get a __GroupBy index and, with ORDER BY, an __OrderBy index. They never
		// get a __Distinct index.
		if (QueryToken.ArgumentTokens[6] != null) {
			TheIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			{
				TheIndex.Hidden = true;
				TheIndex.Name = "__GroupBy";
				TheIndex.IndexType = 0;
				BuildResultIndex(TableToUse.Columns, TheIndex, QueryToken.ArgumentTokens[6], 256);
			}
			TableToUse.Indexes.Add(TheIndex);
			if (QueryToken.ArgumentTokens[9] != null) {
				TheIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				{
					TheIndex.Hidden = true;
					TheIndex.Name = "__OrderBy";
					TheIndex.IndexType = 0;
					BuildResultIndex(TableToUse.Columns, TheIndex, QueryToken.ArgumentTokens[9], 256);
				}
				TableToUse.Indexes.Add(TheIndex);
			}
		} else {
			if ((QueryToken.ArgumentTokens[2].TokenOperator == edbexpr.TEDBTokenOperator.toDISTINCT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toEXCEPT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toINTERSECT) || (QueryToken.ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toUNION) || ((QueryToken.ArgumentTokens[8] != null) && ((QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toEXCEPT) || (QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toINTERSECT) || (QueryToken.ArgumentTokens[8].ArgumentTokens[1].TokenOperator == edbexpr.TEDBTokenOperator.toUNION)))) {
				TheIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				{
					TheIndex.Hidden = true;
					TheIndex.Name = "__Distinct";
					TheIndex.IndexType = 0;
					// The __Distinct index covers at most the first four select items. When all of
					// them are hidden it has no columns and is freed instead of added.
					BuildResultIndex(TableToUse.Columns, TheIndex, QueryToken.ArgumentTokens[2], 4);
					if (TheIndex.IndexColumns.Count == 0) {
						IndexToFree = TheIndex;
						edbcommon.Units.edbcommon.FreeAndNil(ref IndexToFree);
						TheIndex = IndexToFree as TEDBIndex;
					} else {
						TableToUse.Indexes.Add(TheIndex);
					}
				}
			}
			// Without ORDER BY, the default order is derived from the source table's index. An
			// index that ends up empty is freed rather than added.
			if (QueryToken.ArgumentTokens[9] == null) {
				TheIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				{
					TheIndex.Hidden = true;
					TheIndex.Name = "__OrderBy";
					TheIndex.IndexType = 0;
					BuildDefaultResultIndex(QueryToken, TableToUse.Columns, TheIndex, QueryToken.ArgumentTokens[2]);
					if (TheIndex.IndexColumns.Count == 0) {
						IndexToFree = TheIndex;
						edbcommon.Units.edbcommon.FreeAndNil(ref IndexToFree);
						TheIndex = IndexToFree as TEDBIndex;
					} else {
						TableToUse.Indexes.Add(TheIndex);
					}
				}
			} else {
				TheIndex = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				{
					TheIndex.Hidden = true;
					TheIndex.Name = "__OrderBy";
					TheIndex.IndexType = 0;
					BuildResultIndex(TableToUse.Columns, TheIndex, QueryToken.ArgumentTokens[9], 256);
				}
				TableToUse.Indexes.Add(TheIndex);
			}
		}
		// Only base tables get an optional primary key constraint and a page size. Both happen
		// before the final validation.
		if (TableToUse is TEDBBaseTable) {
			if (IncludePrimaryKey) {
				CheckForPrimaryKeyConstraint(TableToUse as TEDBBaseTable);
			}
			(TableToUse as TEDBBaseTable).SetPageSize();
		}
		TableToUse.Validate();
	}
	public void BuildLiveResultTable (edbexpr.TEDBExprToken QueryToken, TEDBVirtualTable TableToUse)
	{
		TableToUse.CreateSystemColumns();
		TEDBColumn TheColumn;
		int I;
		edbexpr.TEDBExprToken SelectToken;
		TEDBColumn TheBaseColumn;
		TEDBVirtualTable LiveTable;
		LiveTable = GetLiveSourceTable(QueryToken);
		SelectToken = QueryToken.ArgumentTokens[2];
		for (int stop = SelectToken.NumArguments - 1, I_ = 0; I_ <= stop; I_++) {
			I = I_;
			// Computed items take their type from the select token and get no origin.
			if (SelectToken.ArgumentTokens[I].ArgumentTokens[0].TokenType != edbexpr.TEDBTokenType.ttCOLUMNREF) {
				TheColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
				TheColumn.Name = SelectToken.ArgumentTokens[I].CorrelationName;
				TheColumn.DataType = SelectToken.ArgumentTokens[I].DataType;
				TheColumn.SubType = SelectToken.ArgumentTokens[I].SubType;
				TheColumn.Length = SelectToken.ArgumentTokens[I].Length;
				TheColumn.Scale = SelectToken.ArgumentTokens[I].Scale;
				TheColumn.Collation = SelectToken.ArgumentTokens[I].Collation;
				TableToUse.Columns.Add(TheColumn);
			} else {
				// A column reference takes its type from the live table column at the token's
				// position. Hidden base columns are skipped, so the result can have fewer columns
				// than the select list.
				TheBaseColumn = LiveTable.Columns[SelectToken.ArgumentTokens[I].ArgumentTokens[0].Position];
				if (TheBaseColumn.Hidden != true) {
					TheColumn = TableToUse.Columns.GetNewObject() as TEDBColumn;
					TheColumn.Name = SelectToken.ArgumentTokens[I].CorrelationName;
					TheColumn.DataType = TheBaseColumn.DataType;
					TheColumn.SubType = TheBaseColumn.SubType;
					TheColumn.Length = TheBaseColumn.Length;
					TheColumn.Scale = TheBaseColumn.Scale;
					TheColumn.Collation = TheBaseColumn.Collation;
					// The origin is qualified by schema unless the table is in the default schema.
					// For example, Orders.Id in the default schema yields "Orders.Id".
					if (!Equals(LiveTable.Schema, TheColumn.Catalog.DefaultSchema)) {
						TheColumn.Origin = LiveTable.Schema.Name + "." + LiveTable.Name + "." + TheBaseColumn.Name;
					} else {
						TheColumn.Origin = LiveTable.Name + "." + TheBaseColumn.Name;
					}
					TheColumn.SetOriginConstraintInfo();
					TableToUse.Columns.Add(TheColumn);
				}
			}
		}
		TableToUse.Validate();
	}

	[System.CLSCompliant(false), ComVisible(false)]
	public class MetaClass : TEDBConfigObject.dw {
		public static TEDBCatalog.MetaClass Instance = new TEDBCatalog.MetaClass();
		public MetaClass()
		{
			FInstanceTypeHandle = typeof(TEDBCatalog).TypeHandle;
			FClassParent = TEDBConfigObject.dw.wi;
		}
		public override object sp (TEDBConfig OwnerConfig)
		{
			object Result;
			Result = new TEDBCatalog(OwnerConfig);
			return Result;
		}
		public virtual object sp ()
		{
			object Result;
			Result = new TEDBCatalog();
			return Result;
		}
		static MetaClass()
		{
			// Forces TEDBCatalog's static initialization before the metaclass is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalog).TypeHandle);
		}
	}
}

} // edbconfig
